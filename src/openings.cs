/*
 * Read-only command that resolves the active UI document and its Document and returns Succeeded;
 * with TransactionMode.ReadOnly, Revit refuses any transaction opened during Execute, so it cannot
 * modify the model.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;


namespace DradaTec
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class openings : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, 
            ref string message, ElementSet elements)
        {
            //Defining the current space
            Autodesk.Revit.UI.UIApplication currentAPP = commandData.Application;
            Autodesk.Revit.UI.UIDocument currentUI = currentAPP.ActiveUIDocument;
            Document currentRvtDoc = currentUI.Document;

            return Result.Succeeded;
        }
    }
}
