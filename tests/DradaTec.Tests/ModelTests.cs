/*
 * Runs the slab-import command on the sample model, feeding it a slab file through the file
 * dialog, then checks the area reinforcement it made: hosts, curves, a corner, two parameters and
 * the cover types.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;

namespace DradaTec.Tests
{
    public class ModelTests
    {
        [Fact]
        public void SlabImportReinforcesTheSampleFloorsOfItsLevel()
        {
            Document document = TestSupport.OpenSample();
            // The answer must be queued before Run, which starts the timer that hands it to the
            // command's file dialog; an unused answer fails the test.
            TestSupport.AnswerFile(Path.Combine(TestSupport.Repo, "stubs", "sample", "slabs.SRFMT"));
            Assert.Equal(Result.Succeeded, TestSupport.Run(document, "import_slabs_RFT"));

            AreaReinforcement[] areas = document.Elements.OfType<AreaReinforcement>().ToArray();
            // Level 1 has the slab with an opening (110) and the drop panel (120): each gets its
            // outline and one region.
            Assert.Equal(new[] { 110, 110, 120, 120 }, areas.Select(a => a.Host.Id.IntegerValue));
            // The first element, the slab's outline, has four curves.
            Assert.Equal(4, areas[0].Curves.Count);
            XYZ corner = areas[1].Curves[1].GetEndPoint(0);
            Assert.Equal(new[] { 4.92126, 1.64042, 9.84251968503937 }, new[] { corner.X, corner.Y, corner.Z });
            // First throws if the element has no parameter of that name, so a missing parameter
            // fails the test.
            double Value(AreaReinforcement a, string name) => a.Parameters.Cast<Parameter>().First(p => p.Definition.Name == name).AsDouble();
            Assert.Equal(0.4921, Value(areas[1], "Top Major Spacing"));
            Assert.Equal(0, areas[2].Parameters.Cast<Parameter>().First(p => p.Definition.Name == "Top Minor Direction").AsInteger());
            // Both floors have the file's covers: each cover type is made once.
            Assert.Equal(new[] { "TOP COVER", "BOTTOM COVER" }, document.Elements.OfType<RebarCoverType>().Select(c => c.Name));
        }
    }
}
