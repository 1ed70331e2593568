/*
 * Revit command that opens the TallBuildingWizard1 window, loaded with this command's data, and
 * returns Succeeded without waiting.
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
    public class trials1 : IExternalCommand
    {
 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            TALDELOR_Directory d = new TALDELOR_Directory();
            TallBuildingWizard1 InitalSettings = new TallBuildingWizard1();
            // LoadData runs before Show, so the window receives the command data before it
            // appears.
            InitalSettings.LoadData(commandData, message, elements);
            InitalSettings.Show();
            return Result.Succeeded;
        }
    }
}
