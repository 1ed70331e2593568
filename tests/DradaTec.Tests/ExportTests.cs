/*
 * Each test runs the update_all_data command on the sample model or on a small text model, writing
 * into a new export folder, and then checks the text files it wrote. These are the per-floor
 * folders (nodes, load patches, column loads, drops, beams) and the top-level lists (ASM,
 * connectivity, directories, names, LCLIST). Export sets up each run in order: a new solver folder
 * whose path goes into "TALDELOR directory.txt", then a new export folder, then queued answers for
 * the folder and message dialogs, and only then the command. Model writes model lines to a file
 * and opens it, and Numbers reduces an output file to rounded numbers for comparison.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace DradaTec.Tests
{
    public class ExportTests
    {
        private static readonly string[] Lists = { "StructureVLConnectivity.txt", "GenDirectories.txt", "FloorsDirectories.txt", "GenNames.txt", "LCLIST" };

        /// <summary>
        /// Two levels at 10 and 20 ft. On A: two drops listed before the main floor (one fills the
        /// main floor's second loop, one lies above it), a wall whose end carries the column above
        /// (its Comments no number), patch and point loads of two cases. On B: the column's top, a
        /// wall starting on it, and two beams: one centred of a material with no structural asset,
        /// one of C.
        /// </summary>
        private static readonly string[] RulesModel =
        {
            "level id=1 name=A elevation=10", "level id=2 name=B elevation=20",
            "asset id=3 name=C young=3048000 poisson=0.2 unitweight=929 shear=1524000", "material id=4 name=C asset=3", "material id=7 name=Plain",
            "floortype id=5 name=Slab thickness=1", "floortype id=6 name=Drop thickness=2",
            "floor id=10 model=11 level=1 type=6 material=4 loop=\"4,4 6,4 6,6 4,6\"",
            "floor id=12 model=13 level=1 type=6 material=4 loop=\"1,1,11 2,1,11 2,2,11 1,2,11\"",
            "floor id=14 model=15 level=1 type=5 material=4 loop=\"0,0 30,0 30,30 0,30\" loop=\"4,4 6,4 6,6 4,6\" loop=\"20,20 22,20 22,22 20,22\"",
            "floor id=16 model=17 level=2 type=5 material=4 loop=\"0,0 30,0 30,30 0,30\"",
            "column id=20 model=21 base=1 top=2 at=10,10 b=1 h=1 material=4",
            "beamtype id=8 name=B b=1 h=2",
            "beam id=22 model=23 level=2 type=8 material=7 from=0,0,20 to=10,0,20 zjust=1",
            "beam id=24 model=25 level=2 type=8 material=4 from=0,10,20 to=10,10,20",
            "wall id=30 model=31 base=1 from=10,10 to=10,20 height=10 width=1 material=4 comments=\"on grid B\"",
            "wall id=32 model=33 base=2 from=10,10 to=20,10 height=10 width=1 material=4",
            "loadcase id=40 name=Dead", "loadcase id=41 name=Live",
            "areaload id=50 case=41 force=0,0,-3048 points=\"0,0,10 5,0,10 5,5,10\"",
            "areaload id=51 case=40 force=0,0,-6096 points=\"0,0,10 5,0,10 5,5,10\"",
            "areaload id=52 case=40 force=0,0,-3048 points=\"10,0,10 15,0,10 15,5,10\"",
            "pointload id=60 case=41 at=5,5,10 force=0,0,-32800.8398",
            "pointload id=61 case=40 at=5,5,10 force=0,0,-65601.6796",
        };

        [Fact]
        public void UpdateAllDataExportsTheSampleModel()
        {
            string solver;
            string dir = Export(TestSupport.OpenSample(), out solver);
            string raft = Path.Combine(dir, "Raft_Floor_ID_100"), one = Path.Combine(dir, "Floor_ID_110"), two = Path.Combine(dir, "Floor_ID_130");
            // Skip(25) leaves only the last two numbers of Slab.txt under test.
            Assert.Equal(new double[] { -0.5, -0.2 }, Numbers(one, "Slab.txt").Skip(25));
            Assert.Equal(new double[] { 1, 4, 2, 2, 4, 2, 4, 4, 2, 4, 0, -0.3 }, Numbers(one, "Load Patch.txt"));
            Assert.Equal(new double[] { 1, 1, 1, -10.002, 0 }, Numbers(one, "Column load.txt"));
            Assert.Equal(new double[] { 1, 1, 3000000, 1, 1 }, Numbers(one, "DropsCondition.txt"));
            Assert.Equal("1", File.ReadLines(Path.Combine(one, "Opening.txt")).First());
            Assert.Equal(new double[] { 1, 5, 5, 3, 1, 3, 2, 1, 1, 3, 0, 3 }, Numbers(one, "Nodes.txt"));
            Assert.Equal(new double[] { 1, -0.15, 0 }, Numbers(two, "Load Patch.txt").Where((v, k) => k == 0 || k > 9));
            Assert.Equal(new double[] { 5, 10, 2, 0, -1, 0, 6, 10, 6, 0, -1, 0 }, Numbers(raft, "Nodes.txt"));
            Assert.Equal(new double[] { 1, 5, 6, 4, 0.2, 3, 3000000, 1250000, 5 }, Numbers(raft, "Wall support assembly.txt"));
            // Only the first five characters of each ASM line are compared; the rest of each line
            // is not checked.
            Assert.Equal(new[] { "1 1 0", "2 2 0", "3 3 1", "4 4 2", "5 0 5", "6 0 6" }, File.ReadLines(Path.Combine(dir, "ASM.txt")).Select(l => l.Substring(0, 5)));
            Assert.Equal(new double[] { 6, 2, 1, 2, 1, 3, 2, 3, 2, 2, 1, 2, 1, 0 }, Numbers(dir, "StructureVLConnectivity.txt"));
            // The expected paths join the export folder and the floor folder with a backslash, and
            // the first line is the count of folders that follow.
            Assert.Equal(new[] { "3", dir + "\\Raft_Floor_ID_100", dir + "\\Floor_ID_110", dir + "\\Floor_ID_130" }, File.ReadAllLines(Path.Combine(dir, "GenDirectories.txt")));
            Assert.Equal(new[] { "3", "Floor_ID_100", "Floor_ID_110", "Floor_ID_130" }, File.ReadAllLines(Path.Combine(dir, "GenNames.txt")));
            // Two entries follow the count, each as a path line and then a name line; the raft
            // folder is not among them.
            Assert.Equal(new[] { "2", dir + "\\Floor_ID_110", "Floor_ID_110", dir + "\\Floor_ID_130", "Floor_ID_130" }, File.ReadAllLines(Path.Combine(dir, "FloorsDirectories.txt")));
            // LCLIST as the Dynamics window reads it: the first line skipped, each case's last character dropped.
            string[] lclist = File.ReadAllLines(Path.Combine(dir, "LCLIST"));
            Assert.Equal(File.ReadLines(Path.Combine(one, "Lc.txt")), lclist.Take(1).Concat(lclist.Skip(1).Select(l => l.Remove(l.Length - 1))));
            // Every list must have the same text in the export folder and in the solver folder
            // named in "TALDELOR directory.txt".
            foreach (string list in Lists)
            {
                Assert.Equal(File.ReadAllText(Path.Combine(dir, list)), File.ReadAllText(Path.Combine(solver, list)));
            }
        }

        [Fact]
        public void StepCommandsAloneAfterASecondExportRewriteItsFiles()
        {
            string solver;
            // The first export uses its own freshly opened sample, so its ASM and GenNames files
            // serve as a baseline for the second export of another opening.
            string first = Export(TestSupport.OpenSample(), out solver);
            Document document = TestSupport.OpenSample();
            string dir = Export(document, out solver);
            Assert.Equal(File.ReadAllText(Path.Combine(first, "ASM.txt")), File.ReadAllText(Path.Combine(dir, "ASM.txt")));
            Assert.Equal(File.ReadAllText(Path.Combine(first, "GenNames.txt")), File.ReadAllText(Path.Combine(dir, "GenNames.txt")));
            // Snapshots every exported file except Log.txt, including those in subfolders, before
            // the step commands run.
            string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith("Log.txt")).ToArray();
            string[] before = files.Select(File.ReadAllText).ToArray();
            foreach (string step in new[] { "floors", "loadcases", "materials", "beams" })
            {
                Assert.Equal(Result.Succeeded, TestSupport.Run(document, step));
            }
            Assert.Equal(before, files.Select(File.ReadAllText));

            // folders_files writes only the folder skeleton, into a new folder picked through the
            // answered folder dialog.
            string skeleton = TestSupport.NewFolder("skeleton");
            TestSupport.AnswerFolder(skeleton);
            Assert.Equal(Result.Succeeded, TestSupport.Run(document, "folders_files"));
            // In the skeleton, the floor folder's Columns-1.txt holds just "0".
            Assert.Equal("0", File.ReadAllText(Path.Combine(skeleton, "Floor_ID_130", "Columns-1.txt")));
        }

        [Fact]
        public void MainFloorDropsAndLoadsPerLoadCase()
        {
            string solver;
            // Floor 14 in RulesModel is level A's main slab, listed after the two drops 10 and 12.
            string level = Path.Combine(Export(Model(RulesModel), out solver), "Floor_ID_14");
            // Only the loop no drop fills is an opening; the drop lying above gets direction code 2.
            Assert.Equal("1", File.ReadLines(Path.Combine(level, "Opening.txt")).First());
            Assert.Equal("2", File.ReadLines(Path.Combine(level, "Drops.txt")).First());
            Assert.Equal(new double[] { 2, 1, 1000, 1, 1, 2, 1000, 1, 2 }, Numbers(level, "DropsCondition.txt"));
            // Loads on one outline share a patch, and loads at one point a column load, with a value per case in Lc.txt order.
            Assert.Equal(new double[] { 2, 3, 0, 0, 1.524, 0, 1.524, 1.524, -2, -1, 3, 3.048, 0, 4.572, 0, 4.572, 1.524, -1, 0 }, Numbers(level, "Load Patch.txt"));
            // The two point loads at (5, 5) ft become one column load at 1.524, 1.524, with -2
            // from Dead -65601.6796 and -1 from Live -32800.8398.
            Assert.Equal(new double[] { 1, 1.524, 1.524, -2, -1 }, Numbers(level, "Column load.txt"));
        }

        [Fact]
        public void NodesAndLinksAreNumberedAcrossFloors()
        {
            string solver;
            Document document = Model(RulesModel);
            string dir = Export(document, out solver);
            // The column on B stands on A's wall node 2; B's wall starts on the column's top node 1.
            Assert.Equal(new double[] { 2, 3.048, 3.048, 3.048, -1, 0, 3, 3.048, 6.096, 3.048, -1, 0 }, Numbers(dir, "Floor_ID_14", "Nodes.txt"));
            Assert.Equal(new double[] { 1, 3.048, 3.048, 6.096, 1, 3.048, 4, 6.096, 3.048, 6.096, -1, 0 }, Numbers(dir, "Floor_ID_16", "Nodes.txt"));
            // A Comments text that is no number gives the wall record the default code 5.
            Assert.Equal("5", File.ReadLines(Path.Combine(dir, "Floor_ID_14", "Wall supports-1.txt")).Last());
            Assert.Equal(new[] { "1 1 2", "2 1 2", "3 0 3", "4 0 1", "5 0 4" }, File.ReadLines(Path.Combine(dir, "ASM.txt")).Select(l => l.Substring(0, 5)));
            // Without a raft the links ending on no floor stand on n1Pile piles; walls alone passes "something".
            Assert.Equal(new[] { "5", "2", "1", "2", "1", "2", "1", "0", "2", "0", "2", "1" }, File.ReadAllLines(Path.Combine(dir, "StructureVLConnectivity.txt")));
            Assert.Equal(Result.Succeeded, TestSupport.Run(document, "walls"));
            Assert.Equal("something", File.ReadLines(Path.Combine(dir, "StructureVLConnectivity.txt")).Last());
            // The centred beam writes justification 0 and, with no structural asset, the floor's
            // material 0; the other beam material 1, its entry in Materials.txt.
            string beams = Path.Combine(dir, "Floor_ID_16", "Beams.txt");
            // Beam type B's depth of 2 ft and width of 1 ft become 0.61 and 0.305, depth before
            // width. The centred beam on material Plain has justification 0 and material 0, and
            // beam 24 has justification 1 and material 1.
            Assert.Equal(new double[] { 2, 0, 0, 3.048, 0, 0, 0, 0, 6, 0.61, 0.305, -1, 0, 0, 3.048, 3.048, 3.048, 1, -2, 0, 6, 0.61, 0.305, -1, 0 }, Numbers(beams));
            // The first line of Materials.txt is the entry count, here 2.
            Assert.Equal("2", File.ReadLines(Path.Combine(dir, "Floor_ID_16", "Materials.txt")).First());
        }

        [Fact]
        public void WhereDecimalsAreWrittenWithCommasTheExportWritesTheSameFiles()
        {
            // The sample without its slab's Comments spacing, a text the user types in the culture's form.
            string[] sample = File.ReadAllLines(Path.Combine(TestSupport.Repo, "stubs", "sample", "model.txt")).Select(l => l.Replace(" comments=1.5", "")).ToArray();
            // Relative paths of all files under a folder, sorted and without Log.txt, so that two
            // export folders can be compared file by file.
            Func<string, string[]> files = d => Directory.GetFiles(d, "*", SearchOption.AllDirectories).Select(f => f.Substring(d.Length)).Where(f => !f.EndsWith("Log.txt")).OrderBy(f => f).ToArray();
            foreach (string[] model in new[] { sample, RulesModel })
            {
                string solver, comma;
                string dir = Export(Model(model), out solver);
                // The thread's culture is saved first and restored in finally, so that the de-DE
                // culture does not stay set after this test.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // de-DE formats decimals with a comma, and the export run under it must still
                // produce files identical to the first run.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try { comma = Export(Model(model), out solver); }
                finally { Thread.CurrentThread.CurrentCulture = culture; }
                Assert.Equal(files(dir), files(comma));
                foreach (string f in files(dir))
                {
                    // Some files embed their own export folder path (GenDirectories, for one), so
                    // the second folder's path is replaced with the first one's before the texts
                    // are compared.
                    Assert.Equal(File.ReadAllText(dir + f), File.ReadAllText(comma + f).Replace(comma, dir));
                }
            }
        }

        [Fact]
        public void AColumnWithoutASolidIsNotCounted()
        {
            string solver;
            // The added column at (20, 20) ft carries instance=1, and floor B's Columns-1.txt must
            // still count only 1 column.
            string dir = Export(Model(RulesModel.Concat(new[] { "column id=26 model=27 base=1 top=2 at=20,20 b=1 h=1 material=4 instance=1" }).ToArray()), out solver);
            Assert.Equal("1", File.ReadLines(Path.Combine(dir, "Floor_ID_16", "Columns-1.txt")).First());
        }

        [Fact]
        public void AFailureAfterTheLogIsUnloadedIsStillLogged()
        {
            // The solver path is set to a folder that does not exist, so update_all_data must
            // report Failed after logging.
            Directory.CreateDirectory(directory.revitaddin_data_dir);
            File.WriteAllText(directory.revitaddin_data_dir + "TALDELOR directory.txt", "/nonexistent/solver");
            string dir = TestSupport.NewFolder("export");
            TestSupport.AnswerFolder(dir);
            TestSupport.AnswerMessage();
            Assert.Equal(Result.Failed, TestSupport.Run(TestSupport.OpenSample(), "update_all_data"));
            string log = File.ReadAllText(Path.Combine(dir, "Log.txt"));
            // The log must contain "Done" before "exception happened"; if the assertion fails, its
            // message shows the log's last 300 characters.
            Assert.True(log.IndexOf("Done") < log.IndexOf("exception happened"), log.Substring(log.Length - 300));
            // The single floor export stops there too, without running PLGEN.
            TestSupport.AnswerFolder(dir);
            TestSupport.AnswerMessage();
            // trials4 on a new opening of the sample must also report Failed.
            Assert.Equal(Result.Failed, TestSupport.Run(TestSupport.OpenSample(), "trials4"));
        }

        /// <summary>Runs update_all_data into a new export folder, with a new solver folder.</summary>
        private static string Export(Document document, out string solver)
        {
            solver = TestSupport.NewFolder("solver");
            // The data folder is created first so that writing the directory file cannot fail
            // because the folder is missing.
            Directory.CreateDirectory(directory.revitaddin_data_dir);
            File.WriteAllText(directory.revitaddin_data_dir + "TALDELOR directory.txt", solver);
            string dir = TestSupport.NewFolder("export");
            // Answers are queued before the command runs: the folder dialog receives dir, and then
            // the message box is answered.
            TestSupport.AnswerFolder(dir);
            TestSupport.AnswerMessage();
            Assert.Equal(Result.Succeeded, TestSupport.Run(document, "update_all_data"));
            // Succeeded is not enough on its own: the run's Log.txt must also lack "exception
            // happened".
            Assert.DoesNotContain("exception happened", File.ReadAllText(Path.Combine(dir, "Log.txt")));
            return dir;
        }

        private static Document Model(string[] lines)
        {
            // Each model file goes into its own new folder, so models built in one test never
            // share a path.
            string path = Path.Combine(TestSupport.NewFolder("model"), "model.txt");
            File.WriteAllLines(path, lines);
            return RevitStandIn.Model.Open(path);
        }

        /// <summary>The file's numbers, rounded to 3 places.</summary>
        private static double[] Numbers(params string[] path)
        {
            // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the
            // gaps between runs of spaces or line breaks. double.Parse uses the current culture,
            // and each value is rounded to 3 places, so -10.0021 compares as -10.002.
            return File.ReadAllText(Path.Combine(path)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => Math.Round(double.Parse(s), 3)).ToArray();
        }
    }
}
