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
            Assert.Equal(Result.Succeeded, TestSupport.Run(new Document(), "about_window"));
            ABOUT_US about = TestSupport.Window<ABOUT_US>();
            string text = string.Join("|", about.Controls.Cast<Control>().Select(c => c.Text));
            Assert.Contains("TALDELOR-Revit Link|Tall Building Package Link|Version 1.0.0.0", text);
            TestSupport.Click(about, "button1");
            Assert.True(about.IsDisposed);
        }
    }
}
