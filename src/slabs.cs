/*
 * Three Revit commands, for slabs, shallow foundations and deep foundations, that share one
 * pattern: take the UIApplication from commandData, reach the active UIDocument and its Document,
 * and return Succeeded. TransactionMode.Manual leaves any model change to transactions the command
 * opens itself; none is opened here, so the model is left as it was.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Attributes;
using System.Windows.Forms;


namespace DradaTec
{
    [Transaction(TransactionMode.Manual)]

    public class slabs : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            //Defining the current space
            Autodesk.Revit.UI.UIApplication currentAPP = commandData.Application;
            Autodesk.Revit.UI.UIDocument currentUI = currentAPP.ActiveUIDocument;
            // ActiveUIDocument is null when no project is open, so reading Document from it would
            // then throw.
            Document currentRvtDoc = currentUI.Document;

            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class shallow_foundations : IExternalCommand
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

    [Transaction(TransactionMode.Manual)]
    public class deep_foundations : IExternalCommand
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
