/*
 * Runs a Revit external command that calls a fixed chain of export steps (directory setup, floors,
 * load cases, materials, beams, columns, walls) and writes a log line before and after each one.
 * All steps share the static Str log. Str.Start runs first, and Str.Log.UnLoad ends both the
 * success path and the failure path. After the walls step, five files in the TALDELOR_Directory
 * folder are replaced with copies from directory.dir. An exception from any step stops the chain,
 * so later steps and the copies are skipped and the command returns Failed.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using System.IO;
using Autodesk.Revit.DB.Structure;
using System.Windows.Media.Media3D;

namespace DradaTec
{
    /// <summary>
    /// With Manual mode, Revit opens no transaction around Execute, so any model changes made by
    /// the steps need their own transactions.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class update_all_data : IExternalCommand
    {

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            // This object is built outside the try block, so an exception from its constructor is
            // not logged by the handler below and leaves Execute.
            TALDELOR_Directory TALDELOR_Dir = new TALDELOR_Directory();

            try
            {
                // Start Provide Directories and Names Function
                Str.Start();

                // This runs after Str.Start and before every export step, and it gets the same
                // commandData that each later step receives.
                folders_files_dir.Dir_Method(commandData);
                // End Provide Directories and Names Function

                Str.Log.AddLine("Output Folders and Files Directory is Determined");
                Str.Log.AddLine("Starting point for loggin with :D ");
                #region floors
                Str.Log.AddLine("Starting floor method!");

                floors.floor_method(commandData, "1", false);
                Str.Log.AddLine("Ended Floor method");
                #endregion; // End floors;
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");


                #region loadcases;
                Str.Log.AddLine("Starting Load cases method");
                loadcases.loadcases_method(commandData);
                Str.Log.AddLine("Ended Load cases method");
                #endregion; // end of loadcases;
                Str.Log.AddLine("--------------------------------------------------------------------------------------------------------------------------------");


                #region materials.cs
                Str.Log.AddLine("Starting Material method");
                materials.material_method(commandData);
                Str.Log.AddLine("Ended Material method");
                #endregion //End materials property;
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");

                #region;Beam collector;To make a list;
                Str.Log.AddLine("Starting Beams method");
                beams.beams_method(commandData, false);
                Str.Log.AddLine("Ended Beams method");
                #endregion; // End description;
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");

                #region;Collecting Column lines, to make a list;
                Str.Log.AddLine("Starting Columns method");
                columns.columns_method(commandData);
                Str.Log.AddLine("Ended Columns method");
                #endregion; // End columns Decription
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");



                #region walls
                Str.Log.AddLine("Starting Walls method");
                // Str.clearfiles is called only here, after the columns step and just before the
                // walls step.
                Str.clearfiles();
                walls.wallsupports_method(commandData, "1");
                Str.Log.AddLine("Ended Walls method");
                #endregion // End walls;
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");
                #region; Support the Starting FUNCTION;

                Str.Log.AddLine("Done الحمد لله");
                Str.Log.UnLoad();

                // File.Delete throws no error when a file is absent. It clears each target first
                // because File.Copy without the overwrite flag throws if the destination already
                // exists. LCLIST has no extension, unlike the other four files.
                File.Delete(TALDELOR_Dir.Dir + @"\StructureVLConnectivity.txt");
                File.Delete(TALDELOR_Dir.Dir + @"\GenDirectories.txt");
                File.Delete(TALDELOR_Dir.Dir + @"\FloorsDirectories.txt");
                File.Delete(TALDELOR_Dir.Dir + @"\GenNames.txt");
                File.Delete(TALDELOR_Dir.Dir + @"\LCLIST");

                // A missing source file makes File.Copy throw FileNotFoundException, which goes to
                // the catch block. Any copies made before it stay in place.
                File.Copy(directory.dir + @"\StructureVLConnectivity.txt", TALDELOR_Dir.Dir + @"\StructureVLConnectivity.txt");
                File.Copy(directory.dir + @"\GenDirectories.txt", TALDELOR_Dir.Dir + @"\GenDirectories.txt");
                File.Copy(directory.dir + @"\FloorsDirectories.txt", TALDELOR_Dir.Dir + @"\FloorsDirectories.txt");
                File.Copy(directory.dir + @"\GenNames.txt", TALDELOR_Dir.Dir + @"\GenNames.txt");
                File.Copy(directory.dir + @"\LCLIST", TALDELOR_Dir.Dir + @"\LCLIST");

                // These two system sounds play only after every step and copy has finished.
                System.Media.SystemSounds.Beep.Play();
                System.Media.SystemSounds.Question.Play();


                #endregion;

                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (Exception e)
            {
                // e.ToString() writes the exception type, message and stack trace, so the log
                // shows which step threw.
                Str.Log.AddLine("exception happened " + e.ToString());
                Str.Log.AddLine("Unloading error happned, and cused the program to treminate");
                Str.Log.UnLoad();
                return Autodesk.Revit.UI.Result.Failed;
            }
        }
    }
}
