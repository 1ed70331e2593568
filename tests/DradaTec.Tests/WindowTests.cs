/*
 * Drives three add-in windows through the test helpers: the About window, the wizard that three
 * commands open under different titles, and the construction stages window. Each test builds a
 * solver folder, runs a command, takes the window it shows modelessly, queues dialog answers
 * before each click, then checks the window's log and the files written to the export and solver
 * folders.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldeLor_Revit_Link;
using Xunit;

namespace DradaTec.Tests
{
    public class WindowTests
    {
        [Fact]
        public void AboutUsShowsNameAndVersionAndClosesFromItsButton()
        {
            TestSupport.SolverFolder();
            // The About command gets an empty Document rather than the sample model.
            Assert.Equal(Result.Succeeded, TestSupport.Run(new Document(), "about_window"));
            ABOUT_US about = TestSupport.Window<ABOUT_US>();
            // Control texts are joined with "|" in control order, so the Contains check also
            // requires name, title and version to sit in adjacent controls in that order.
            string text = string.Join("|", about.Controls.Cast<Control>().Select(c => c.Text));
            Assert.Contains("TALDELOR-Revit Link|Tall Building Package Link|Version 1.0.0.0", text);
            TestSupport.Click(about, "button1");
            Assert.True(about.IsDisposed);
        }

        [Theory]
        [InlineData("trials1", "Tall Building Wizard")]
        [InlineData("trials2", "Foundation Only")]
        [InlineData("trials3", "Whole Building")]
        public void WizardStepsRunInTurn(string command, string title)
        {
            string solver = TestSupport.SolverFolder(), dir = TestSupport.NewFolder("export");
            Assert.Equal(Result.Succeeded, TestSupport.Run(TestSupport.OpenSample(), command));
            using (TallBuildingWizard1 window = TestSupport.Window<TallBuildingWizard1>())
            {
                Assert.Equal(title, window.Text);
                // Answers are queued in the order button1's dialogs appear: first the folder
                // browser, then a message box.
                TestSupport.AnswerFolder(dir);
                TestSupport.AnswerMessage();
                TestSupport.Click(window, "button1");
                // The export folder's GenNames.txt must match the copy in the solver folder.
                Assert.Equal(File.ReadAllText(Path.Combine(dir, "GenNames.txt")), File.ReadAllText(Path.Combine(solver, "GenNames.txt")));
                TestSupport.Click(window, "button2");
                TestSupport.Click(window, "button4");
                // After the three clicks the window's log holds six entries.
                Assert.Equal(6, TestSupport.Log(window).Length);
            }
            Assert.Equal(3, Directory.GetFiles(dir, "*.gen", SearchOption.AllDirectories).Length);
            string log = File.ReadAllText(Path.Combine(solver, "run.log"));
            // Carriage returns are stripped so the pattern needs only \n: PLGEN.exe runs with the
            // two arguments /a and BEFiles, then Revit_Tbpak_Translator.exe, then TBPAK2.exe, each
            // run separated by a "====" line.
            Assert.Matches(@"PLGEN\.exe\narguments \(2\): \[/a\] \[BEFiles\][^=]*==== [^\n]* Revit_Tbpak_Translator\.exe[^=]*==== [^\n]* TBPAK2\.exe\n", log.Replace("\r", ""));
            Assert.DoesNotContain("$RUNCONTROL$", log);
        }

        [Fact]
        public void StagesExportsThePickedStage()
        {
            string solver = TestSupport.SolverFolder(), stages = TestSupport.NewFolder("stages");
            // Stages.txt holds the stage count 2, the stages folder, then a level name and a
            // number for each stage; listBox2 shows these as "Stage N: level".
            File.WriteAllLines(Path.Combine(solver, "Stages.txt"), new[] { "2", stages, "Level 1", "1", "Level 2", "2" });
            Assert.Equal(Result.Succeeded, TestSupport.Run(TestSupport.OpenSample(), "trials6"));
            using (StagesOfConstruction window = TestSupport.Window<StagesOfConstruction>())
            {
                ListBox list = (ListBox)window.Controls.Find("listBox2", true)[0];
                Assert.Equal(new object[] { "Stage 1: Level 1", "Stage 2: Level 2" }, list.Items.Cast<object>());
                list.SelectedIndex = 0;
                TestSupport.AnswerMessage();
                TestSupport.Click(window, "button1");
                Assert.Equal(new[] { "Stage 1 has been exported." }, TestSupport.Log(window));
            }
            // The path is built with a backslash, as the add-in writes it into CurrentStage.txt
            // and the stage's .txt file.
            string stage = stages + "\\Stage1";
            Assert.Equal(new[] { "1", stage }, File.ReadAllLines(Path.Combine(solver, "CurrentStage.txt")));
            Assert.Equal(new[] { "Floor_ID_110", "Overall Structure Files", "Raft_Floor_ID_100" }, Directory.GetDirectories(stage).Select(Path.GetFileName).OrderBy(d => d));
            Assert.Equal(new[] { "Stage1", "1", stage + "\\Floor_ID_110", "Floor_ID_110" }, File.ReadAllLines(stage + ".txt"));
            Assert.True(File.Exists(Path.Combine(stages, "StagesLoadCases.txt")));
            Assert.Equal("3", File.ReadAllText(Path.Combine(solver, "NumFloors.txt")).Trim());
            Assert.Equal(File.ReadAllText(Path.Combine(stage, "GenNames.txt")), File.ReadAllText(Path.Combine(solver, "GenNames.txt")));
        }
    }
}
