/*
 * Revit command that opens the FoundationOnly settings window with this command's data and returns
 * Succeeded at once.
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
    public class trials2 : IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            FoundationOnly Settings = new FoundationOnly();
            Settings.LoadData(commandData, message, elements);
      
            // Show is modeless, so the command ends while the window stays open.
            Settings.Show();
            return Result.Succeeded;
        }
    }

}
