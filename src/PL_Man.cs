/*
 * Four Revit commands that each launch a separate desktop executable from a folder under Program
 * Files and report success without reading or changing the model. Each builds the path from
 * Environment.SpecialFolder.ProgramFiles, fills in Process.StartInfo and calls Start, so the tool
 * runs alongside Revit rather than inside the command. If the executable is missing, Start throws
 * and the exception leaves Execute before Succeeded is returned.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System;
using System.Diagnostics;
using Autodesk.Revit.Attributes;

namespace DradaTec
{
    [Transaction(TransactionMode.Manual)]

    public class PL_Man:IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Success is returned once plman returns; nothing checks whether the launched program
            // ran correctly.
            plman();
            return Result.Succeeded;
        }
        private void plman()
        {
                string Folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                string appname = Folder + @"\TALDELOR\PLCoreMan.exe";

                  Process app = new Process();
                  app.StartInfo.FileName = appname;
                  app.Start();
                  // Dispose only releases this Process object's handle; the started program keeps
                  // running.
                  app.Dispose();
            return;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class PL_Gen:IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            string Folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            string appname = Folder + @"\TALDELOR\PLGEN.exe";

            Process app = new Process();
            app.StartInfo.FileName = appname;
            // The runas verb asks Windows for elevation and only works with UseShellExecute set to
            // true; if the user declines the prompt, Start throws.
            app.StartInfo.Verb = "runas";
            app.StartInfo.UseShellExecute = true;
            app.Start();

            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class PL_Post:IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            string Folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            string appname = Folder + @"\TALDELOR\PLPOST.exe";

            Process app = new Process();
            app.StartInfo.FileName = appname;
            app.Start();

            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class PL_Design:IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
                string Folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                // PLDesign sits in its own subfolder under TALDELOR, unlike the other tools.
                string appname = Folder + @"\TALDELOR\PLDesign\PLDesign.exe";

            Process app = new Process();
            app.StartInfo.FileName = appname;
            app.Start();

            return Result.Succeeded;
        }
    }
}
