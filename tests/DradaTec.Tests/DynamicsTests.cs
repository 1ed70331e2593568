using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using TaldeLor_Revit_Link;
using Xunit;

namespace DradaTec.Tests
{
    /// <summary>The Dynamics window (trials5) on the sample model, with the solver stand-in.</summary>
    public class DynamicsTests
    {
        [Fact]
        public void ExportBEFilesAndStiffnessRunInTurn()
        {
            string solver = TestSupport.SolverFolder(), dir = TestSupport.NewFolder("export");
            // Stages.txt and $GPUCONTROL$ are seeded so the test can show that the steps remove
            // the first and overwrite the second: the TBPAK2 record later shows $GPUCONTROL$ as 1,
            // not 2.
            File.WriteAllText(Path.Combine(solver, "Stages.txt"), "1");
            File.WriteAllText(Path.Combine(solver, "$GPUCONTROL$"), "2");
            using (Dynamics window = Open())
            {
                Stiffness(window, dir);
                // Mass and damping only become available once the stiffness step has finished.
                Assert.True(Find<Button>(window, "MassDamping").Enabled);
            }
            Assert.False(File.Exists(Path.Combine(solver, "Stages.txt")));
            // Export leaves each list in the export folder, and a copy with the same text must sit
            // in the solver folder, where PLGEN and the later programs read them.
            foreach (string list in new[] { "StructureVLConnectivity.txt", "GenDirectories.txt", "FloorsDirectories.txt", "GenNames.txt", "LCLIST" })
                Assert.Equal(File.ReadAllText(Path.Combine(dir, list)), File.ReadAllText(Path.Combine(solver, list)));
            // One .gen per floor folder, named from GenNames.txt. Cutting dir.Length + 1
            // characters drops the export folder and its separator, so the paths compare as
            // relative paths with '/' separators.
            Assert.Equal(new[] { "Floor_ID_110/Floor_ID_110.gen", "Floor_ID_130/Floor_ID_130.gen", "Raft_Floor_ID_100/Floor_ID_100.gen" }, Directory.GetFiles(dir, "*.gen", SearchOption.AllDirectories).Select(f => f.Substring(dir.Length + 1)).OrderBy(f => f));
            string[] runs = Runs(solver);
            // Runs keeps the log order, so this also checks that the three programs ran in turn.
            Assert.Equal(new[] { "PLGEN.exe", "Revit_Tbpak_Translator.exe", "TBPAK2.exe" }, runs.Select(Name));
            Assert.Contains("arguments (2): [/a] [BEFiles]", runs[0]);
            Assert.Contains("--- $RUNCONTROL$\n2\n1\n2\n--- $GPUCONTROL$\n1\n--- $STIFFNESSCONTROL$\n1\n--- $BEAMSMODE$\n1\n", runs[2]);
            Assert.Equal(dir + "\\Dynamics\\", File.ReadAllText(Path.Combine(solver, "pathin2.txt")).Trim());
            Assert.True(Directory.Exists(Path.Combine(dir, "Dynamics")));
            // Only the last three messages are compared, so earlier messages of the flow don't
            // matter.
            Assert.Equal(new[] { "LogStarted", "Done", "Stiffness Matrix Ready!" }, TestSupport.Messages.Skip(TestSupport.Messages.Count - 3));
        }

        [Fact]
        public void MassMatricesGroundAccelerationsAndTimeHistories()
        {
            string solver = TestSupport.SolverFolder(), dir = TestSupport.NewFolder("export");
            using (Dynamics window = Open())
            {
                // Export resets $GPUCONTROL$ to 1 with the box ticked; the mass step writes it again.
                Find<CheckBox>(window, "checkBox1").Checked = true;
                // After the stiffness steps, the queued message answer serves the MassDamping
                // click.
                Stiffness(window, dir);
                TestSupport.AnswerMessage();
                TestSupport.Click(window, "MassDamping");

                Find<TextBox>(window, "NoOfSteps").Text = "3";
                Find<TextBox>(window, "TimeStep").Text = "0.01";
                Find<ComboBox>(window, "DirOfVib").SelectedIndex = 0;
                // Each record gets its own file answer and message answer, queued before its
                // TimeHistFile click.
                foreach (string name in new[] { "a.txt", "b.txt" })
                {
                    string record = Path.Combine(dir, name);
                    File.WriteAllLines(record, new[] { "0.1", "0.2", "0.3" });
                    TestSupport.AnswerFile(record);
                    TestSupport.AnswerMessage();
                    TestSupport.Click(window, "TimeHistFile");
                }
                Find<ListBox>(window, "EQList").SelectedIndex = 0;
                TestSupport.Click(window, "button8");
                TestSupport.AnswerMessage();
                TestSupport.Click(window, "TimeHist");

                // With no damping ratio typed, the modal run stops at its message.
                TestSupport.AnswerMessage();
                TestSupport.Click(window, "Modal_analysis");
                Assert.Equal("The Damping Ratio is Inaccurate.", TestSupport.Messages.Last());
                Find<TextBox>(window, "DampRatio").Text = "0.05";
                Find<ComboBox>(window, "DampTech").SelectedIndex = 0;
                TestSupport.AnswerMessage();
                TestSupport.Click(window, "Modal_analysis");
                TestSupport.AnswerMessage();
                TestSupport.Click(window, "button5");
            }
            // The first three runs are PLGEN, the translator and TBPAK2 from Stiffness, so they
            // are skipped.
            string[] runs = Runs(solver).Skip(3).ToArray();
            Assert.Equal(new[] { "Revit_Tbpak_Translator.exe", "FreeV1-1.exe", "FreeV2-1.exe", "FreeV2-2.exe", "FreeV3.exe" }, runs.Select(Name));
            // The translator's record shows $GPUCONTROL$ at 2 because the box was ticked, and no
            // $RUNCONTROL$ file was read.
            Assert.Contains("--- $GPUCONTROL$\n2\n--- $STIFFNESSCONTROL$\n1\n--- $BEAMSMODE$\n1\n", runs[1]);
            Assert.DoesNotContain("$RUNCONTROL$", runs[1]);
            string level = "0 0 0 1\n0 0 0 0\n0 0 0 0\n";
            // The file holds a header made from NoOfSteps and TimeStep, three 3-line blocks, then
            // the record's three values: 1 + 9 + 3 = 13 lines, the count checked for FreeV3 below.
            Assert.Equal("3 0.01\n" + level + level + level + "0.1\n0.2\n0.3\n", File.ReadAllText(Path.Combine(dir, "Dynamics", "TH-DAT_b.txt")).Replace("\r", ""));
            Assert.Contains("--- CurrentEQ\nb.txt\n", runs[2]);
            Assert.Contains("TH-DAT_b.txt (13 lines)\n3 0.01\n", runs[4]);
            // FreeV2-2 echoes DampingParameters in full, and its single line carries the typed
            // ratio 0.05.
            Assert.Contains("DampingParameters (1 lines)\n1 0.05\n", runs[3]);
        }

        [Fact]
        public void SaveAndLoadResultsCopyTheManifestFiles()
        {
            string solver = TestSupport.SolverFolder(), dir = TestSupport.NewFolder("export");
            string[] results = { "Modes.txt", "Displacements.Dead", "Displacements.Live", "Case Forces.Dead", "Case Forces.Live" };
            using (Dynamics window = Open())
            {
                Stiffness(window, dir);
                TestSupport.Click(window, "SaveResults");
                foreach (string result in results)
                {
                    Assert.Equal(File.ReadAllText(Path.Combine(solver, result)), File.ReadAllText(Path.Combine(dir, "Overall Structure Files", result)));
                    // The solver copies are deleted so that LoadResults alone must bring them
                    // back.
                    File.Delete(Path.Combine(solver, result));
                }
                TestSupport.AnswerFolder(dir);
                TestSupport.Click(window, "LoadResults");
            }
            foreach (string result in results)
                Assert.Equal(File.ReadAllText(Path.Combine(dir, "Overall Structure Files", result)), File.ReadAllText(Path.Combine(solver, result)));
        }

        [Fact]
        public void GpuBoxWritesBothControlFilesAndCpuInvSwapsInvExe()
        {
            string solver = TestSupport.SolverFolder();
            Func<string, string> read = name => File.ReadAllText(Path.Combine(solver, name)).Trim();
            File.WriteAllText(Path.Combine(solver, "inv.exe"), "gpu");
            File.WriteAllText(Path.Combine(solver, "inv-cpu.exe"), "cpu");
            using (Dynamics window = Open())
            {
                CheckBox gpu = Find<CheckBox>(window, "checkBox1");
                gpu.Checked = true;
                // Ticking the box writes 2 into both control files, and clearing it writes 1 into
                // both.
                Assert.Equal(new[] { "2", "2" }, new[] { read("$GPUCONTROL$"), read("$STIFFNESSCONTROL$") });
                gpu.Checked = false;
                Assert.Equal(new[] { "1", "1" }, new[] { read("$GPUCONTROL$"), read("$STIFFNESSCONTROL$") });

                // Run CPU inv is hidden in the window (Visible = false); shown here to run its swap.
                Find<Button>(window, "button6").Visible = true;
                TestSupport.Click(window, "button6");
                // The first click puts the CPU build in place as inv.exe, keeps the GPU build as
                // inv-gpu.exe and relabels the button.
                Assert.Equal(new[] { "Restore Defaults", "cpu", "gpu" }, new[] { Find<Button>(window, "button6").Text, read("inv.exe"), read("inv-gpu.exe") });
                TestSupport.Click(window, "button6");
                // The second click restores the GPU build and the first label.
                Assert.Equal(new[] { "Run CPU inv", "gpu" }, new[] { Find<Button>(window, "button6").Text, read("inv.exe") });
                File.Delete(Path.Combine(solver, "inv-cpu.exe"));
                TestSupport.AnswerMessage();
                // With inv-cpu.exe gone, the click shows a message, whose answer is queued first,
                // and leaves inv.exe untouched.
                TestSupport.Click(window, "button6");
                Assert.Equal("Required files does not exist, Contact Administrator", TestSupport.Messages.Last());
                Assert.Equal("gpu", read("inv.exe"));
            }
        }

        [Fact]
        public void ViewerAndMRDampersStartTheirPrograms()
        {
            string solver = TestSupport.SolverFolder();
            using (Dynamics window = Open())
            {
                TestSupport.Click(window, "button3");
                // The viewer runs from the OpenGL subfolder, so its own run.log and working
                // directory are there. WaitFor reads the log given the program name.
                Assert.Contains("working directory: " + Path.Combine(solver, "OpenGL"), TestSupport.WaitFor(Path.Combine(solver, "OpenGL", "run.log"), "OpenTK Form.exe"));
                Find<TabControl>(window, "tabControl1").SelectedIndex = 1;
                TestSupport.Click(window, "button7");
                // MRDampGui is on the second tab and starts with the solver folder as its working
                // directory.
                Assert.Contains("working directory: " + solver, TestSupport.WaitFor(Path.Combine(solver, "run.log"), "MRDampGui.exe"));
            }
        }

        [Fact]
        public void BrowseStoresTheSolverFolder()
        {
            string solver = TestSupport.SolverFolder(), other = TestSupport.NewFolder("solver");
            using (Dynamics window = Open())
            {
                TestSupport.AnswerFolder(other);
                TestSupport.Click(window, "Browse");
                // The chosen folder is stored in a file under the add-in's data directory.
                Assert.Equal(other, File.ReadAllText(directory.revitaddin_data_dir + "TALDELOR directory.txt"));
                TestSupport.AnswerCancel();
                TestSupport.Click(window, "Browse");
                // Cancelling the folder dialog leaves the stored folder as it was.
                Assert.Equal(other, File.ReadAllText(directory.revitaddin_data_dir + "TALDELOR directory.txt"));
                // Typing into the box puts the stored folder back.
                Find<TextBox>(window, "textBox1").Text = "typed";
                Assert.Equal(other, Find<TextBox>(window, "textBox1").Text);
            }
        }

        /// <summary>Shows the window as trials5 does, on the sample model.</summary>
        private static Dynamics Open()
        {
            // trials5 must succeed and leave exactly one Dynamics form open. Single fails if none
            // or several are open, and each test disposes its window with using.
            Assert.Equal(Result.Succeeded, TestSupport.Run(TestSupport.OpenSample(), "trials5"));
            return Application.OpenForms.OfType<Dynamics>().Single();
        }

        private static T Find<T>(Form window, string name) where T : Control
        {
            // The search runs through nested containers such as tabs and panels, and Single fails
            // unless exactly one control has the name.
            return (T)window.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks a button of the window, answering the dialogs queued before.</summary>
        /// <summary>Export Textfiles into dir, Create BEFILES, Extract Stiffness.</summary>
        private static void Stiffness(Form window, string dir)
        {
            // The answers are queued ahead of the clicks in the order their dialogs appear, the
            // folder first for the export.
            TestSupport.AnswerFolder(dir);
            TestSupport.AnswerMessage();
            TestSupport.AnswerMessage();
            TestSupport.Click(window, "button1");
            TestSupport.Click(window, "button2");
            TestSupport.AnswerMessage();
            TestSupport.Click(window, "button4");
        }

        /// <summary>The runs the solver programs logged, each from its program's name on.</summary>
        private static string[] Runs(string solver)
        {
            // Carriage returns are dropped so the assertions can use "\n". Splitting on the header
            // marker gives one string per run, and Substring(20) drops the 19-character timestamp
            // and its space, so each run starts with the program's file name.
            return File.ReadAllText(Path.Combine(solver, "run.log")).Replace("\r", "").Split(new[] { "==== " }, StringSplitOptions.RemoveEmptyEntries).Select(run => run.Substring(20)).ToArray();
        }

        /// <summary>
        /// This is the text up to the first newline, the program's file name, such as "PLGEN.exe".
        /// </summary>
        private static string Name(string run) { return run.Substring(0, run.IndexOf('\n')); }
    }
}
