/*
 * Revit command that shows the StagesOfConstruction window, loaded through LoadData, and returns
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
    public class trials6 : IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            StagesOfConstruction Settings = new StagesOfConstruction();
            Settings.LoadData(commandData, message, elements);

            // Show does not block, so Execute returns while the window stays open.
            Settings.Show();
            return Result.Succeeded;
        }
    }
}
