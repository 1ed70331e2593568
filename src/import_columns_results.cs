using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;

namespace DradaTec
{
    [Transaction(TransactionMode.Manual)]
    public class import_columns_results : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData,
            ref string message, ElementSet elements)
        {
            // Absolute fixed path. The folder must exist, and the file is overwritten on each
            // call.
            StreamWriter debugger = new StreamWriter("C:\\Users\\Jordan Reyes\\Desktop\\Revit Output\\" + "Import Columns Results.txt");
            debugger.WriteLine("Import Columns Result Class Called");
            debugger.Close();
            return Result.Succeeded;
        }
    }
}
