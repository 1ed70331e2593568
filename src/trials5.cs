/*
 * Revit command that opens the Dynamics settings window with this command's data and returns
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
    public class trials5 : IExternalCommand
    {
 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            
            Dynamics Settings = new Dynamics();
            Settings.LoadData(commandData, message, elements);
            // Show is modeless; the command ends while the window remains open.
            Settings.Show();
            return Result.Succeeded;
        }
    }
}
