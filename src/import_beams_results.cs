using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;

namespace DradaTec
{
    [Transaction(TransactionMode.Manual)]
    public class import_beams_results : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData,
            ref string message, ElementSet elements)
        {
            // The Revit Output folder on the user's desktop. The folder must exist, and the file
            // is overwritten on each call.
            StreamWriter debugger = new StreamWriter(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "\\Revit Output\\" + "Import Beams Results.txt");
            debugger.WriteLine("Import Beams Result Class Called");
            debugger.Close();
            return Result.Succeeded;
        }
    }
}
