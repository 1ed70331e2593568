/*
 * Checks that each ribbon button command starts its external program. A copy of the test solver
 * executable is placed at the program's path under /TALDELOR and the command runs, then the test
 * waits for run.log there to contain the program's file name.
 */
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace DradaTec.Tests
{
    public class RibbonProgramTests
    {
        // Mono's ProgramFiles folder is empty, so %ProgramFiles%\TALDELOR is \TALDELOR from the root.
        [Theory]
        [InlineData("PL_Man", "PLCoreMan.exe")]
        [InlineData("PL_Gen", "PLGEN.exe")]
        [InlineData("PL_Post", "PLPOST.exe")]
        [InlineData("PL_Design", "PLDesign/PLDesign.exe")]
        public void ButtonStartsItsProgram(string command, string program)
        {
            string exe = Path.Combine("/TALDELOR", program);
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            File.Copy(TestSupport.SolverExe, exe, true);
            string log = Path.Combine(Path.GetDirectoryName(exe), "run.log");
            // An older run.log is deleted first, so a previous run cannot satisfy the check.
            File.Delete(log);

            Assert.Equal(Result.Succeeded, TestSupport.Run(new Document(), command));
            Assert.Contains(Path.GetFileName(program), TestSupport.WaitFor(log, Path.GetFileName(program)));
        }
    }
}
