/*
 * Revit command that runs the full export and then two external steps. Export resets Str, picks
 * the folder through folders_files_dir.Dir_Method, and runs the floor, load case, material, beam,
 * column and wall steps in that order. It then copies five generated files from the output folder
 * into the TALDELOR_Directory folder. Execute next runs PLGEN.exe from that folder and waits, and
 * finally starts the .gen file of the first level in Str.LevelList and waits for it.
 */
using System;
using System.IO;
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
    public class trials4 : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            TALDELOR_Directory d = new TALDELOR_Directory();
            // Export catches and logs its own exceptions; after a failed export the command
            // stops here and reports the failure, without running PLGEN.
            if (!Export(commandData, message, elements, false)) return Result.Failed;

            System.Diagnostics.Process plgen = new System.Diagnostics.Process();
            // PLGEN.exe runs from the TALDELOR_Directory folder, where Export has just placed the
            // copied files; WaitForExit keeps the .gen step from starting before PLGEN finishes.
            plgen.StartInfo.FileName = d.Dir + "\\PLGEN.exe";
            plgen.StartInfo.Arguments = "/a BEFiles";
            plgen.Start();
            plgen.WaitForExit();

            // Str.LevelList[0] is the first level Dir_Method added; indexing throws if the list is
            // empty.
            string id = Str.LevelList[0].MainFloor(1).Id.ToString();
            // With id 312 this gives "Floor_ID_312\Floor_ID_312", or "Raft_Floor_ID_312\Floor_ID_312"
            // for a level at elevation 0, whose folder folders_files_dir names so.
            string dir = (Str.LevelList[0].elevation == 0 ? "Raft_" : "") + "Floor_ID_" + id + "\\Floor_ID_" + id;
            System.Diagnostics.Process genProcess = new System.Diagnostics.Process();
            // The .gen path is relative to directory.dir, the folder chosen during Export.
            genProcess.StartInfo.FileName = directory.dir + "\\" + dir + ".gen";
            genProcess.Start();
            genProcess.WaitForExit();
            return Result.Succeeded;
        }

        /// <summary>
        /// IncludeOW is only passed to the floor and beam steps. Any exception is logged and
        /// swallowed, the remaining steps are skipped, and false is returned.
        /// </summary>
        private bool Export(ExternalCommandData commandData, string message, ElementSet elements, bool IncludeOW)
        {
            try
            {
                TALDELOR_Directory d = new TALDELOR_Directory();
                Str.Start();
                // Dir_Method chooses the output folder and loads the log, so it must run before
                // any AddLine call. It also fills Str.LevelList, which Execute indexes afterwards.
                folders_files_dir.Dir_Method(commandData);
                Str.Log.AddLine("Output Folders and Files Directory is Determined");
                Str.Log.AddLine("Starting point for loggin with :D ");
                Str.Log.AddLine("Starting floor method!");
                floors.floor_method(commandData, "1", IncludeOW);
                Str.Log.AddLine("Ended Floor method");
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");
                Str.Log.AddLine("Starting Load cases method");
                loadcases.loadcases_method(commandData);
                Str.Log.AddLine("Ended Load cases method");
                Str.Log.AddLine("--------------------------------------------------------------------------------------------------------------------------------");
                Str.Log.AddLine("Starting Material method");
                materials.material_method(commandData);
                Str.Log.AddLine("Ended Material method");
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");
                Str.Log.AddLine("Starting Beams method");
                beams.beams_method(commandData, IncludeOW);
                Str.Log.AddLine("Ended Beams method");
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");
                Str.Log.AddLine("Starting Columns method");
                columns.columns_method(commandData);
                Str.Log.AddLine("Ended Columns method");
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");
                Str.Log.AddLine("Starting Walls method");
                Str.clearfiles();
                walls.wallsupports_method(commandData, "1");
                Str.Log.AddLine("Ended Walls method");
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");
                Str.Log.AddLine("Done الحمد لله");
                Str.Log.UnLoad();
                // Each destination is deleted first because File.Copy without the overwrite flag
                // throws when the target exists; File.Delete does not throw for a missing file.
                System.IO.File.Delete(d.Dir + "\\StructureVLConnectivity.txt");
                System.IO.File.Delete(d.Dir + "\\GenDirectories.txt");
                System.IO.File.Delete(d.Dir + "\\FloorsDirectories.txt");
                System.IO.File.Delete(d.Dir + "\\GenNames.txt");
                System.IO.File.Delete(d.Dir + "\\LCLIST");
                // A missing source file throws here, and the catch turns that into a false result
                // after the folders and log have already been written.
                System.IO.File.Copy(directory.dir + "\\StructureVLConnectivity.txt", d.Dir + "\\StructureVLConnectivity.txt");
                System.IO.File.Copy(directory.dir + "\\GenDirectories.txt", d.Dir + "\\GenDirectories.txt");
                System.IO.File.Copy(directory.dir + "\\FloorsDirectories.txt", d.Dir + "\\FloorsDirectories.txt");
                System.IO.File.Copy(directory.dir + "\\GenNames.txt", d.Dir + "\\GenNames.txt");
                System.IO.File.Copy(directory.dir + "\\LCLIST", d.Dir + "\\LCLIST");

                // The Done box is modal, so Export, and PLGEN after it, wait until it is closed.
                System.Windows.Forms.MessageBox.Show("Done");
                return true;
            }
            catch (Exception e) { Str.Log.AddLine("exception happened " + e.ToString()); Str.Log.AddLine("Unloading error happned, and cused the program to treminate"); Str.Log.UnLoad(); return false; }
        }
    }
}
