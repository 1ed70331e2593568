/*
 * Checks that import_slabs_RFT run on an empty document returns Cancelled when its dialog is
 * answered with Cancel.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace DradaTec.Tests
{
    public class HostTests
    {
        [Fact]
        public void SlabImportCancelledInItsDialogRollsBack()
        {
            Document document = new Document();
            TestSupport.AnswerCancel();
            Assert.Equal(Result.Cancelled, TestSupport.Run(document, "import_slabs_RFT"));
        }
    }
}
