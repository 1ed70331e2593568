/*
 * Revit command that asks for an export folder, stores it in directory, and builds the per-level
 * output folder tree. For each entry already in Str.LevelList it makes a folder named from that
 * level's MainFloor id. It writes an index text file of section names there, seeds a set of
 * section files with "0", and then shows a status dialog. Str.LevelList is not filled here, so it
 * must have been populated earlier; when it is empty, only the Overall Structure Files folder is
 * created before the dialog appears.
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
    public class folders_files : IExternalCommand
    {

    


      

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            FolderBrowserDialog Folders = new FolderBrowserDialog();
            Folders.RootFolder = Environment.SpecialFolder.Desktop;
            Folders.ShowNewFolderButton = true;
            Folders.Description = "Get Exported Files Directory";
            Folders.ShowDialog();
            // A cancelled dialog leaves SelectedPath empty, so the command ends early and
            // directory keeps its previous values; the ShowDialog result itself is not checked.
            if (Folders.SelectedPath == "")
            {
                return Result.Succeeded;
            }
            else
            {
                directory.dir = Folders.SelectedPath;
                // LatDir is always dir plus the Overall Structure Files subfolder, the same folder
                // that is created below.
                directory.LatDir = directory.dir + "\\Overall Structure Files";


                UIApplication uiapp = commandData.Application;
                UIDocument uidoc = uiapp.ActiveUIDocument;
                Document doc = uidoc.Document;


                //finding the floors
                ElementClassFilter floorFilter = new ElementClassFilter(typeof(Floor));
                FilteredElementCollector floorCollector =
                new FilteredElementCollector(doc);
                floorCollector.WherePasses(floorFilter);

                string projectfilepath;
                projectfilepath = directory.dir;
                // CreateDirectory does nothing when the folder already exists, so a rerun into the
                // same path reuses it.
                System.IO.Directory.CreateDirectory(projectfilepath + "\\Overall Structure Files");
                int floor_no = 0;
                foreach (Str.levelclass level in Str.LevelList) //creating a folders for each level with his main floor
                {

                    Floor mainFloor = level.MainFloor();
                    string id = mainFloor.Id.ToString();
                    string dir;
                    // Only a level at elevation exactly 0 gets the Raft_ prefix; e.g. main floor
                    // id 312 gives Raft_Floor_ID_312 there and Floor_ID_312 on any other level.
                    if (level.elevation == 0)
                    {
                        dir = projectfilepath + "\\Raft_Floor_ID_" + id;
                    }
                    else
                    {
                        dir = projectfilepath + "\\Floor_ID_" + id;
                    }


                    System.IO.Directory.CreateDirectory(dir);


                    // The index file sits inside the level folder and carries the same id, e.g.
                    // ...\Floor_ID_312.txt; it lists fifteen section names, one per line.
                    StreamWriter indexFile = new StreamWriter(dir + "\\Floor_ID_" + id + ".txt");


                    indexFile.WriteLine("Materials");
                    indexFile.WriteLine("Loadcases");
                    indexFile.WriteLine("Slab");
                    indexFile.WriteLine("Columns");
                    indexFile.WriteLine("Column load");
                    indexFile.WriteLine("Wall Support");
                    indexFile.WriteLine("Wall load");
                    indexFile.WriteLine("Soil Support");
                    indexFile.WriteLine("Load Patch");
                    indexFile.WriteLine("Wall Support Assembly");
                    indexFile.WriteLine("Wall load assembly");
                    indexFile.WriteLine("Opening");
                    indexFile.WriteLine("Beam");
                    indexFile.WriteLine("AColumns");
                    indexFile.WriteLine("AWall Support");

                    // Close flushes and releases the index file before the seed files are written
                    // beside it.
                    indexFile.Close();
                    string text = "0";
                    // WriteAllText overwrites, so a rerun resets every seed file to the single
                    // character 0.
                    System.IO.File.WriteAllText(dir + "\\Lc.txt ", text);
                    System.IO.File.WriteAllText(dir + "\\Materials.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Columns-1.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Load Patch.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Soil supports.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Wall supports-1.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Wall support assembly.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Wall load.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Wall load assembly.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Column load.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Opening.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Beams.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Slab.txt", text);

                    floor_no++;


                }
                TaskDialog output = new TaskDialog("Output Folders and Files");
                output.Title = "Output folders and files creation status";
                output.MainInstruction = "TALRIRA-BE";
                output.MainContent = "Output Folders and Files are Created";
                output.Show();

                return Result.Succeeded;
            }

        }

    }
}
