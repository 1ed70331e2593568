/*
 * Revit command that shows the WholeBuilding settings window, filled through LoadData, and returns
 * Succeeded immediately.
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
    public class trials3 : IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
 
            WholeBuilding Settings = new WholeBuilding();
            Settings.LoadData(commandData, message, elements);

            // The window is shown modelessly, so Execute returns while it stays open.
            Settings.Show();
            return Result.Succeeded;
        }
    }
}
