/*
 * Runs the column, beam and slab reinforcement imports, the PT cable import and the result
 * imports, then checks the Rebar, AreaReinforcement and tendon FamilyInstance elements they add to
 * the document. Input places an input file in a new folder, copied from the test data or written
 * from given lines. Import queues the file-dialog answer and, when a log name is given, also
 * captures the RFT_mport window's first control text and requires it to equal the log written
 * beside the input. Line and Named then check curve end points and parameters of the elements
 * created.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using TaldeLor_Revit_Link;
using Xunit;

namespace DradaTec.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Metres to feet: M is about 3.2808, so 3 * M is about 9.8425 ft.
        /// </summary>
        private const double M = 1 / 0.3048;

        /// <summary>The input file in a fresh folder: a copy of data/name, or the given lines.</summary>
        private static string Input(string name, params string[] lines)
        {
            string file = Path.Combine(TestSupport.NewFolder("import"), name);
            // With no lines given, the named file is copied from tests/DradaTec.Tests/data;
            // otherwise the lines become the file's whole content.
            if (lines.Length == 0) File.Copy(Path.Combine(TestSupport.Repo, "tests", "DradaTec.Tests", "data", name), file);
            else File.WriteAllLines(file, lines);
            return file;
        }

        /// <summary>Runs an import with the input picked in its dialog; with a log name, returns what
        /// RFT_mport showed, checked against that log beside the input.</summary>
        private static string Import(Document document, string command, string input, string log = null)
        {
            string shown = null;
            TestSupport.AnswerFile(input);
            // The handler stores the window's text when RFT_mport is shown, so that text can be
            // compared after Run returns.
            if (log != null) TestSupport.AnswerWindow<RFT_mport>(w => shown = w.Controls[0].Text);
            Assert.Equal(Result.Succeeded, TestSupport.Run(document, command));
            // The log file sits in the input's folder, and its text must match what the window
            // showed exactly.
            if (log != null) Assert.Equal(File.ReadAllText(Path.Combine(Path.GetDirectoryName(input), log)), shown);
            return shown;
        }

        private static void Line(Curve c, double x0, double y0, double z0, double x1, double y1, double z1)
        {
            // Both sides are rounded to 4 places, so 3 * M, which is 9.84251968…, matches an end
            // point of 9.8425.
            Assert.Equal(new[] { x0, y0, z0, x1, y1, z1 }.Select(v => Math.Round(v, 4)),
                new[] { c.GetEndPoint(0).X, c.GetEndPoint(0).Y, c.GetEndPoint(0).Z, c.GetEndPoint(1).X, c.GetEndPoint(1).Y, c.GetEndPoint(1).Z }.Select(v => Math.Round(v, 4)));
        }

        private static Parameter Named(Element e, string name)
        {
            // When several parameters share a name, the last one is taken; Last throws if none
            // matches.
            return e.Parameters.Cast<Parameter>().Last(p => p.Definition.Name == name);
        }

        [Fact]
        public void ColumnImportReinforcesTheMatchingColumnAndTheWall()
        {
            Document document = TestSupport.OpenSample();
            string log = Import(document, "import_columns_RFT", Input("columns.TXT"), "Column LOG.txt");
            Assert.Contains("Matched Column has been found", log);
            Assert.Contains("Column No 0 doesnot has match in this model", log);

            Rebar[] bars = document.Elements.OfType<Rebar>().ToArray();
            // The column at (20, 20) m has none in the model; its bars are passed over.
            // Column 200 (Level 0 to 1 at (5, 5) m), not 220 above it: 2 vertical bars, then 4
            // levels (3 m / 0.9 m rounded up) of 2 stirrup legs. Wall 400: 1 vertical bar and 4 levels.
            Assert.Equal(Enumerable.Repeat(200, 10).Concat(Enumerable.Repeat(400, 5)), bars.Select(b => b.Host.Id.IntegerValue));
            // The first bar of column 200 runs vertically at (4.85, 4.85) m from 0 to 3 m.
            Line(bars[0].Curves[0], 4.85 * M, 4.85 * M, 0, 4.85 * M, 4.85 * M, 3 * M);
            // 16 mm in feet is 16/304.8, about 0.0525, and the check holds to 9 decimals.
            Assert.Equal(16 / 304.8, bars[0].BarType.BarDiameter, 9);
            // bars[9], the last stirrup leg, lies at 2.7 m, the fourth level after 0, 0.9 and 1.8
            // m.
            Line(bars[9].Curves[0], 5.18 * M, 5.18 * M, 2.7 * M, 4.82 * M, 5.18 * M, 2.7 * M);
            // Wall 400's vertical bar runs downward from 3 m to 0 at x = 10 m.
            Line(bars[10].Curves[0], 10 * M, 2.1 * M, 3 * M, 10 * M, 2.1 * M, 0);
            // The wall's last transverse bar lies at the same 2.7 m as the column's last stirrup
            // level.
            Line(bars[14].Curves[0], 10 * M, 2.1 * M, 2.7 * M, 10 * M, 5.9 * M, 2.7 * M);
        }

        [Fact]
        public void BeamImportSkipsAnUnmatchedBeamAndReinforcesTheNext()
        {
            // A second Level 2 beam 0.3 ft beside 310, also within B1's match tolerance.
            string model = Path.Combine(TestSupport.NewFolder("model"), "model.txt");
            // The extra beam 330 is appended after the sample's own lines, so beam 310 is met
            // first.
            File.WriteAllLines(model, File.ReadAllLines(Path.Combine(TestSupport.Repo, "stubs", "sample", "model.txt"))
                .Concat(new[] { "beam id=330 model=331 level=3 type=30 material=11 from=0,0.3,19.68503937007874 to=20,0.3,19.68503937007874" }));
            Document document = RevitStandIn.Model.Open(model);
            string log = Import(document, "import_beams_RFT", Input("beams.BRFMT"), "Beams LOG.txt");
            Assert.Contains("B0 didn't find matching Beam", log);
            Assert.Contains("RFT modeling for  B1 finished", log);

            // Beam 310 (Level 2, 20 ft along X, b 0.82 ft, h 1.64 ft, top at 19.685 ft), the first match.
            Rebar[] bars = document.Elements.OfType<Rebar>().ToArray();
            // Every bar lands on beam 310; none lands on the added beam 330.
            Assert.All(bars, b => Assert.Equal(310, b.Host.Id.IntegerValue));
            Rebar[] straight = bars.Where(b => b.Curves.Count == 1).ToArray();
            Rebar[] stirrups = bars.Where(b => b.Curves.Count == 4).ToArray();
            Assert.Equal(11, straight.Length);
            Assert.Equal(15 + 15 + 17, stirrups.Length);
            // No two stirrups share a starting X, so there are 47 distinct positions along the
            // beam.
            Assert.Equal(stirrups.Length, stirrups.Select(s => Math.Round(s.Curves[0].GetEndPoint(0).X, 4)).Distinct().Count());
            // The top is 19.685 ft (6 m), and 1.6404 ft is the 0.5 m depth. Adding 0.082, 0.0328
            // and half the 0.0525 bar gives about 18.1857 ft.
            double bottom = 19.68503937007874 - 1.6404199475065615 + 0.082 + 0.0328 + 0.0525 / 2;
            Line(straight[0].Curves[0], 0, -0.2691, bottom, 20, -0.2691, bottom);
            // straight[3] covers the middle third of the 20 ft beam, from 6.667 to 13.333 ft.
            Line(straight[3].Curves[0], 20 / 3.0, -0.2756, 19.5505, 40 / 3.0, -0.2756, 19.5505);
            // straight[10] runs back from the end at 20 ft past the two-thirds point by 60 bar
            // diameters: 20 − 6.667 − 3.15 = 10.183 ft.
            Line(straight[10].Curves[0], 20, 0.2691, 19.544, 20 - 20 / 3.0 - 60 * 0.0525, 0.2691, 19.544);
            // The first stirrup of each group of 15, 15 and 17 starts at X = 5, 0 and 19.76 ft.
            Assert.Equal(new[] { 5, 0, 19.76 }, new[] { stirrups[0], stirrups[15], stirrups[46] }.Select(s => Math.Round(s.Curves[0].GetEndPoint(0).X, 4)));
        }

        [Fact]
        public void SlabImportReinforcesTheFloorOutlineWithTheLayersGiven()
        {
            Document document = TestSupport.OpenSample();
            Import(document, "import_slabs_RFT", Input("slabs.SRFMT"));

            // Single requires exactly one area reinforcement, hosted by floor 130.
            AreaReinforcement area = document.Elements.OfType<AreaReinforcement>().Single();
            Assert.Equal(130, area.Host.Id.IntegerValue);
            Assert.IsType<Arc>(area.Curves[1]);
            // The reinforcement outline has 4 curves, and its second curve is an arc.
            Assert.Equal(4, area.Curves.Count);
            // 0.4921 ft is 0.15 m (0.15/0.3048), and 0.0525 ft is the 16 mm bar.
            Assert.Equal(0.4921, Named(area, "Bottom Major Spacing").AsDouble());
            Assert.Equal(0.0525, ((RebarBarType)document.GetElement(Named(area, "Bottom Major Bar Type").AsElementId())).BarDiameter);
            // The file gives the bottom major layer and no top major one.
            Assert.Equal(new[] { 0, 0, 1, 0 }, new[] { "Top Major", "Top Minor", "Bottom Major", "Bottom Minor" }.Select(l => Named(area, l + " Direction").AsInteger()));
            // The import adds two cover types, named and ordered as shown.
            Assert.Equal(new[] { "TOP COVER", "BOTTOM COVER" }, document.Elements.OfType<RebarCoverType>().Select(c => c.Name));
        }

        [Fact]
        public void PtCablesImportDrawsEachSegmentOfItsTemplateOnEveryFloorOfTheLevel()
        {
            Document document = TestSupport.OpenSample();
            string log = Import(document, "PT_CABLES", Input("cables.TXT"), "PTLOG.txt");
            Assert.Contains("modeling finished for Cable No \"C2\"", log);
            Assert.DoesNotContain("Importing will terminate", log);

            // Level 1 holds floor 110 (250 mm) and drop panel 120 (400 mm); each gets both cables. C1
            // is template 1 (3 arcs) then template 4 (a line), C2 template 13 (arc, line, arc);
            // heights are metres above the soffit, at 2.75 m for 110 and 2.6 m for 120.
            FamilyInstance[] pieces = document.Elements.OfType<FamilyInstance>().Where(f => f.Name.StartsWith("PT tendon")).ToArray();
            // The per-floor sequence is C1's three arcs and one line, then C2's arc, line and arc;
            // it repeats for the second floor.
            string[] cables = { "Arc", "Arc", "Arc", "Line", "Arc", "Line", "Arc" };
            Assert.Equal(cables.Concat(cables), pieces.Select(p => ((LocationCurve)p.Location).Curve.GetType().Name));
            Assert.All(pieces, p => Assert.Equal(1, Named(p, "z Justification").AsInteger()));
            // pieces[3] is C1's line from 8 to 10 m, dropping from 2.9 m to 2.85 m.
            Line(((LocationCurve)pieces[3].Location).Curve, 8 * M, 0, 2.9 * M, 10 * M, 0, 2.85 * M);
            Line(((LocationCurve)pieces[5].Location).Curve, 1.6 * M, 2 * M, 2.8 * M, 6.4 * M, 2 * M, 2.8 * M);
            // The same C2 line on drop panel 120 lies at 2.65 m, 0.15 m below floor 110's 2.8 m,
            // which matches the soffit heights of 2.75 m and 2.6 m.
            Line(((LocationCurve)pieces[12].Location).Curve, 1.6 * M, 2 * M, 2.65 * M, 6.4 * M, 2 * M, 2.65 * M);
            // Each cable's pieces show its own strand count.
            string[] strands = { "4", "4", "4", "4", "6", "6", "6" };
            Assert.Equal(strands.Concat(strands), pieces.Select(p => Named(p.Symbol, "Strands").AsString()));
        }

        [Fact]
        public void ResultImportsNoteTheirCallInRevitOutputOnTheDesktop()
        {
            // The Desktop output folder is created up front, and each command's note is then read
            // from it.
            string output = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Revit Output");
            Directory.CreateDirectory(output);
            foreach (string kind in new[] { "Beams", "Columns", "Slabs" })
            {
                // The command name is the lower-cased kind, so "Beams" runs import_beams_results.
                Assert.Equal(Result.Succeeded, TestSupport.Run(new Document(), "import_" + kind.ToLower() + "_results"));
                // The note file's whole content must be the one line naming the call, followed by
                // a newline.
                Assert.Equal("Import " + kind + " Result Class Called" + Environment.NewLine, File.ReadAllText(Path.Combine(output, "Import " + kind + " Results.txt")));
            }
        }

        [Fact]
        public void ColumnImportPutsAWallsBarsOnTheWallInAModelWithoutColumns()
        {
            string model = Path.Combine(TestSupport.NewFolder("model"), "model.txt");
            File.WriteAllLines(model, new[]
            {
                "level id=1 name=A elevation=0", "asset id=2 name=C young=1 poisson=0.2 unitweight=1 shear=1", "material id=3 name=C asset=2",
                "wall id=10 model=11 base=1 from=0,0 to=10,0 height=10 width=1 material=3",
            });
            Document document = RevitStandIn.Model.Open(model);
            // The given lines form the whole input file; the log it yields must match the window's
            // text.
            Import(document, "import_columns_RFT", Input("wall.TXT", "1", "1", "0", "0", "3", "0", "3", "0", "1", "1", "0", "12", "900", "10", "2", "0", "0", "3", "0"), "Column LOG.txt");

            // 1 vertical bar from 3 m down to 0, and transverse bars at 0, 0.9, 1.8 and 2.7 m.
            Rebar[] bars = document.Elements.OfType<Rebar>().ToArray();
            // All five bars are hosted by wall 10, the model's only host element.
            Assert.Equal(Enumerable.Repeat(10, 5), bars.Select(b => b.Host.Id.IntegerValue));
            Line(bars[0].Curves[0], 1 * M, 0, 3 * M, 1 * M, 0, 0);
            // bars[4], the fourth transverse bar, spans x = 0 to 3 m at a height of 2.7 m.
            Line(bars[4].Curves[0], 0, 0, 2.7 * M, 3 * M, 0, 2.7 * M);
        }

        [Fact]
        public void ColumnImportPassesOverAWallInAModelWithoutWalls()
        {
            string model = Path.Combine(TestSupport.NewFolder("model"), "model.txt");
            File.WriteAllLines(model, new[]
            {
                "level id=1 name=A elevation=0", "level id=2 name=B elevation=10", "asset id=3 name=C young=1 poisson=0.2 unitweight=1 shear=1",
                "material id=4 name=C asset=3", "column id=10 model=11 base=1 top=2 at=0,0 b=1 h=1 material=4",
            });
            Document document = RevitStandIn.Model.Open(model);
            // The lines hold two records: the first yields no bars in this model, and the second
            // produces the column's bars.
            Import(document, "import_columns_RFT", Input("wall.TXT", "2", "1", "1", "0", "3", "1", "3", "0", "1", "1", "0", "12", "900", "10", "2", "0", "0", "3", "0",
                "0", "0", "0", "3.048", "0", "0", "0", "1", "0.1", "0.1", "16", "3048", "8", "2", "-0.1", "-0.1", "0.1", "-0.1"), "Column LOG.txt");

            // The column's vertical bar and its one level of stirrups.
            Assert.Equal(new[] { 10, 10 }, document.Elements.OfType<Rebar>().Select(b => b.Host.Id.IntegerValue));
        }

        [Fact]
        public void PtCableThatCannotBeDrawnStopsTheImportKeepingTheCablesBefore()
        {
            Document document = TestSupport.OpenSample();
            // Three cables are listed for Level 2, with C2 between C1 and C3.
            string log = Import(document, "PT_CABLES", Input("cables.TXT", "\"Level 2\"", "\"3\"", "\"C1\"", "4", "4", "0,0,8,0", "0.15,0.1",
                "\"C2\"", "4", "7", "0,2,8,2", "0.1,0.1", "\"C3\"", "4", "4", "0,4,8,4", "0.15,0.1"), "PTLOG.txt");

            // C2 is a parabola with equal end heights: its three points are on a line, so no arc.
            Assert.Contains("Error in modling cable no \"C2\"", log);
            // Only one tendon piece remains, from C1; C3 after the failing C2 adds nothing.
            Assert.Single(document.Elements.OfType<FamilyInstance>().Where(f => f.Name.StartsWith("PT tendon")));
        }
    }
}
