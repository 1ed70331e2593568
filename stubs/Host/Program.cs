// Plain stand-in for the Revit host program (a CAD host that can't be had here). It does Revit's
// part for ribbon commands in one session and no more: it loads DradaTec.dll from the add-in
// folder, opens a model file once, and runs the command classes given (as PushButtonDatas name
// them) in order on that one document, in one process, so the add-in's statics live on from one
// command to the next as in Revit. For each it creates the class, calls Execute, and prints the
// result and each element the command added. It then keeps the message loop running while a window
// a command showed is open. It does not call LT_Pak_App.OnStartup: the ribbon icons need WPF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public static class Program
    {
        /// <summary>The add-in folder: %APPDATA%\Autodesk\Revit\Addins\2020\, as the add-in's directory class has it.</summary>
        public static string AddinFolder
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "Revit", "Addins", "2020");
            }
        }

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: RevitHost.exe <model file> <command class, e.g. DradaTec.trials5> [<command class> ...]");
                return 2;
            }
            Document document = RevitStandIn.Model.Open(args[0]);
            bool succeeded = true;
            foreach (string className in args.Skip(1))
            {
                string message;
                Result result = Run(document, className, out message);
                Console.WriteLine("Result: " + result + (string.IsNullOrEmpty(message) ? "" : " - " + message));
                succeeded &= result == Result.Succeeded;
            }
            while (Application.OpenForms.Count > 0)
                Application.Run(Application.OpenForms[0]);
            return succeeded ? 0 : 1;
        }

        /// <summary>Loads the add-in assembly (once) and returns the command type.</summary>
        public static Type CommandType(string className)
        {
            Assembly addin = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "DradaTec")
                ?? Assembly.LoadFrom(Path.Combine(AddinFolder, "DradaTec.dll"));
            Type type = addin.GetType(className, true);
            if (!typeof(IExternalCommand).IsAssignableFrom(type))
                throw new ArgumentException(className + " is not an external command.");
            return type;
        }

        /// <summary>Runs one command on the document as a ribbon button would, printing what it added;
        /// like Revit, it undoes what a command that throws or does not succeed added.</summary>
        public static Result Run(Document document, string className, out string message)
        {
            IExternalCommand command = (IExternalCommand)Activator.CreateInstance(CommandType(className));
            int count = document.Elements.Count;
            message = "";
            Result result;
            try { result = command.Execute(new ExternalCommandData(document), ref message, new ElementSet()); }
            catch { document.EndCommand(count, false); throw; }
            document.EndCommand(count, result == Result.Succeeded);
            foreach (Element added in document.Elements.Skip(count))
                Console.WriteLine("Added: " + RevitStandIn.Model.Describe(added));
            return result;
        }
    }
}
