using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.UI;
using TaldeLor_Revit_Link;
using Xunit;

namespace DradaTec.Tests
{
    public class SlipTests
    {
        // The sample's first level sits at elevation 0. Mono opens no data file by association, so
        // starting the .gen file throws: "Access denied" as it exists, but is no program (a wrong
        // path gives "Cannot find the specified file").
        [Fact]
        public void SingleFloorExportOpensTheRaftFloorsGenFile()
        {
            string dir = TestSupport.NewFolder("export");
            TestSupport.SolverFolder();
            TestSupport.AnswerFolder(dir);
            TestSupport.AnswerMessage();
            TestSupport.AnswerMessage();
            Exception e = Assert.ThrowsAny<Exception>(() => TestSupport.Run(TestSupport.OpenSample(), "trials4"));
            Assert.Equal("Access denied", e.Message);
            Assert.True(File.Exists(Path.Combine(dir, "Raft_Floor_ID_100", "Floor_ID_100.gen")));
        }

        [Fact]
        public void InaccurateDampingRatioStopsBeforeTheModalRun()
        {
            string solver = TestSupport.SolverFolder();
            directory.dir = TestSupport.NewFolder("export");
            Directory.CreateDirectory(Path.Combine(directory.dir, "Dynamics"));
            Assert.Equal(Result.Succeeded, TestSupport.Run(TestSupport.OpenSample(), "trials5"));
            using (Dynamics window = TestSupport.Window<Dynamics>())
            {
                window.Controls.Find("DampRatio", true)[0].Text = "1.5";
                window.Controls.Find("Modal_analysis", true)[0].Enabled = true;
                TestSupport.AnswerMessage();
                TestSupport.Click(window, "Modal_analysis");
                Assert.Equal("The Damping Ratio is Inaccurate.", TestSupport.Messages.Last());
                Assert.Empty(TestSupport.Log(window));
            }
            Assert.False(File.Exists(Path.Combine(solver, "run.log")));
        }
    }
}
