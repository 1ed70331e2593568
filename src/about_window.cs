/*
 * Revit external command that opens the ABOUT_US window and reports success straight away.
 */
using System.Xml.Serialization;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;
using TaldeLor_Revit_Link;
using System.Windows.Forms;
using System.Windows.Controls;

namespace DradaTec
{
    [Transaction(TransactionMode.ReadOnly), Regeneration(RegenerationOption.Manual)]
    public class about_window : IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            TALDELOR_Directory d = new TALDELOR_Directory();
            ABOUT_US p = new ABOUT_US();
            // Show is modeless, so Execute returns Succeeded while the window stays open.
            p.Show();
            return Result.Succeeded;
        }
    }
}
