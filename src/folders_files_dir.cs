/*
 * Chooses the export folder and lays out per-level output folders for the active Revit model.
 * Execute only records the folder. Dir_Method records it, starts the log there, and groups every
 * floor under the level named by its Level parameter. It then appends each level to Str.LevelList
 * and creates a folder, an index file and "0" seed files for each one. Dir_Method_Stages does the
 * same from stage files in the TALDELOR_Directory folder, keeping only the lowest levels up to the
 * current stage and writing a stage summary. NumFloors_Check writes the model's total level count
 * to that same directory.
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
using System.Collections.Generic;
using System.Linq;

namespace DradaTec
{
    [Transaction(TransactionMode.ReadOnly), Regeneration(RegenerationOption.Manual)]
    public class folders_files_dir : IExternalCommand
    {





        /// <summary>
        /// As a command this only prompts for the output folder and keeps it, and it returns
        /// Succeeded whether or not one was picked.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            FolderBrowserDialog Folders = new FolderBrowserDialog();
            Folders.RootFolder = Environment.SpecialFolder.Desktop;
            Folders.ShowNewFolderButton = true;
            Folders.Description = "Get Exported Files Directory";
            Folders.ShowDialog();
            // On cancel SelectedPath stays empty; nothing is stored and no dialog is shown.
            if (Folders.SelectedPath == "")
            {
                return Result.Succeeded;
            }
            else
            {
                directory.dir = Folders.SelectedPath;
                directory.LatDir = directory.dir + "\\Overall Structure Files";
                TaskDialog output = new TaskDialog("Output Folders and Files");
                output.Title = "Output folders and files creation status";
                output.MainInstruction = "TALRIRA-BE";
                output.MainContent = "Output Folders and Files Directory is Determined";
                output.Show();
                return Result.Succeeded;
            }


        }

        /// <summary>
        /// Needs an active document, because it reads
        /// commandData.Application.ActiveUIDocument.Document. Its results go to the static
        /// directory paths and to Str.LevelList, which this method appends to and does not clear.
        /// </summary>
        public static void Dir_Method(ExternalCommandData commandData)
        {
            FolderBrowserDialog Folders = new FolderBrowserDialog();
            Folders.RootFolder = Environment.SpecialFolder.Desktop;
            Folders.ShowNewFolderButton = true;
            Folders.Description = "Get Exported Files Directory";
            Folders.ShowDialog();
            // On cancel the method returns with nothing set, no log started and no folders made;
            // Export carries on after it either way.
            if (Folders.SelectedPath == "")
            {
            }
            else
            {
                directory.dir = Folders.SelectedPath;
                directory.LatDir = directory.dir + "\\Overall Structure Files";
                // The log is loaded with the chosen folder before any AddLine call below.
                Str.Log.Load(Folders.SelectedPath);
                System.Windows.Forms.MessageBox.Show("LogStarted");
                UIApplication uiapp = commandData.Application;
                UIDocument uidoc = uiapp.ActiveUIDocument;
                Document doc = uidoc.Document;
                ElementClassFilter levelFilter = new ElementClassFilter(typeof(Autodesk.Revit.DB.Level));
                FilteredElementCollector levelCollector =
                new FilteredElementCollector(doc);
                levelCollector.WherePasses(levelFilter);

                //finding the floors
                ElementClassFilter floorFilter = new ElementClassFilter(typeof(Floor));
                FilteredElementCollector floorCollector =
                new FilteredElementCollector(doc);
                floorCollector.WherePasses(floorFilter);

                string projectfilepath;
                projectfilepath = directory.dir;
                // The lateral folder is made before any level folder; CreateDirectory is a no-op
                // if it already exists.
                System.IO.Directory.CreateDirectory(projectfilepath + "\\Overall Structure Files");


                Str.Log.AddLine("starting counting/collecting levels");
                Str.Log.AddLine("Lateral Folder created");

                // Levels are taken in collector order, not by elevation, so Str.LevelList and the
                // folder creation below follow that order.
                foreach (Autodesk.Revit.DB.Level level in levelCollector)
                {

                    Str.levelclass l = new Str.levelclass(level);
                    //each element is added to the floors of that lvl
                    foreach (Floor floor in floorCollector)
                    {
                        ParameterMap fl = floor.ParametersMap;
                        foreach (Parameter pf in fl)
                        {
                            // A floor is attached by comparing the display string of its parameter
                            // named Level with the level name. A floor with no such parameter
                            // joins no level, and each level scans all floors and all of their
                            // parameters.
                            if (pf.Definition.Name == "Level")
                            {
                                if (pf.AsValueString() == l.Name)
                                {
                                    l.floorsCollector.Add(floor);
                                }
                            }
                        }
                    }
                    // SaveDrops is called only once this level's floor list is complete.
                    l.SaveDrops();

                    Floor mainfloor = l.MainFloor();
                    Str.LevelList.Add(l);
                    Str.Log.AddLine("Level Added");
                }

                Str.Log.AddLine("Levels collecting ended, Level count = " + Str.LevelList.Count.ToString());
                int floor_no = 0;
                foreach (Str.levelclass r in Str.LevelList) //creating a folders for each level with his main floor
                {
                    Floor floor = r.MainFloor();
                    // The main floor's element id names the level folder and its index file.
                    string id = floor.Id.ToString();
                    string dir;
                    // Only elevation exactly 0 selects the Raft_ folder; the index file inside is
                    // still named Floor_ID_ plus the id.
                    if (r.elevation == 0)
                    {
                        dir = projectfilepath + "\\Raft_Floor_ID_" + id;
                    }
                    else
                    {
                        dir = projectfilepath + "\\Floor_ID_" + id;
                    }



                    System.IO.Directory.CreateDirectory(dir);
                    // Unlike folders_files, this index also lists Warping Wall and Drop, seventeen
                    // names in all.
                    StreamWriter create1 = new StreamWriter(dir + "\\Floor_ID_" + id + ".txt");

                    create1.WriteLine("Materials");
                    create1.WriteLine("Loadcases");
                    create1.WriteLine("Slab");
                    create1.WriteLine("Columns");
                    create1.WriteLine("Column load");
                    create1.WriteLine("Wall Support");
                    create1.WriteLine("Wall load");
                    create1.WriteLine("Soil Support");
                    create1.WriteLine("Warping Wall");
                    create1.WriteLine("Drop");
                    create1.WriteLine("Load Patch");
                    create1.WriteLine("Wall Support Assembly");
                    create1.WriteLine("Wall load assembly");
                    create1.WriteLine("Opening");
                    create1.WriteLine("Beam");
                    create1.WriteLine("AColumns");
                    create1.WriteLine("AWall Support");

                    create1.Close();
                    string text = "0";
                    // WriteAllText replaces any existing content, so each rerun resets these files
                    // to 0.
                    System.IO.File.WriteAllText(dir + "\\Lc.txt ", text);
                    System.IO.File.WriteAllText(dir + "\\Materials.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Columns.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Load Patch.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Soil supporst.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Soil supports.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Wall supports.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Wall support assembly.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Wall load.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Wall load assembly.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Column load.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Opening.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Beams.txt", text);
                    System.IO.File.WriteAllText(dir + "\\Slab.txt", text);

                    floor_no++;


                }

            }
        }

        /// <summary>
        /// Reads the stages from the TALDELOR_Directory folder instead of prompting.
        /// CurrentStage.txt gives the 1-based current stage on its first line and the output folder
        /// on its second. The method throws if either file is missing or a number line does not
        /// parse.
        /// </summary>
        public static void Dir_Method_Stages(ExternalCommandData commandData)
        {
            TALDELOR_Directory d = new TALDELOR_Directory();
            // Stages.txt layout: the stage count, a second line read into StagesDir, then a level
            // name line and a last-level index line for each stage.
            StreamReader sr = new StreamReader(d.Dir + "\\Stages.txt");
            int NumOfStages;
            string StagesDir;
            // The stage count sizes both arrays; a count of 0 reads no stage lines, and any
            // CurrentStage then fails the lookup below.
            NumOfStages = Convert.ToInt32(sr.ReadLine());
            StagesDir = sr.ReadLine();
            int counter = 0;
            int[] LastLevel;
            LastLevel = new int[NumOfStages];
            string[] LevelNames;
            LevelNames = new string[NumOfStages];
            // Each stage consumes two lines. If the file runs short, ReadLine returns null, and
            // Convert.ToInt32 turns that into 0.
            while (counter < NumOfStages)
            {
                LevelNames[counter] = sr.ReadLine();
                LastLevel[counter] = Convert.ToInt32(sr.ReadLine());
                counter++;
            }
            sr.Close();

            StreamReader sr1 = new StreamReader(d.Dir + "\\CurrentStage.txt");
            int CurrentStage;
            CurrentStage = Convert.ToInt32(sr1.ReadLine());
            string CurrentDir;
            CurrentDir = sr1.ReadLine();
            sr1.Close();
            int LastLvlIndex;
            // CurrentStage is 1-based, so stage 2 reads LastLevel[1]; a value of 0 or above
            // NumOfStages throws IndexOutOfRangeException.
            LastLvlIndex = LastLevel[CurrentStage - 1];
            // Unlike Dir_Method, the folder comes from CurrentStage.txt, so no dialog appears and
            // the path is not checked for empty.
            directory.dir = CurrentDir;
            directory.LatDir = directory.dir + "\\Overall Structure Files";
            Str.Log.Load(CurrentDir);
            System.Windows.Forms.MessageBox.Show("LogStarted");
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            ElementClassFilter levelFilter = new ElementClassFilter(typeof(Autodesk.Revit.DB.Level));
            FilteredElementCollector levelCollector =
            new FilteredElementCollector(doc);
            levelCollector.WherePasses(levelFilter);

            //finding the floors
            ElementClassFilter floorFilter = new ElementClassFilter(typeof(Floor));
            FilteredElementCollector floorCollector =
            new FilteredElementCollector(doc);
            floorCollector.WherePasses(floorFilter);

            string projectfilepath;
            projectfilepath = directory.dir;
            System.IO.Directory.CreateDirectory(projectfilepath + "\\Overall Structure Files");

            Str.Log.AddLine("starting counting/collecting levels");
            Str.Log.AddLine("Lateral Folder created");
            int LvlCounter = 0;
            List<Autodesk.Revit.DB.Level> LevelCollList = new List<Autodesk.Revit.DB.Level>();
            foreach (Autodesk.Revit.DB.Level level in levelCollector)
            {
                LevelCollList.Add(level);
            }

            List<Autodesk.Revit.DB.Level> orderedLevels = new List<Autodesk.Revit.DB.Level>();
            // Sorting by Elevation makes the cut below keep the lowest levels.
            orderedLevels = LevelCollList.OrderBy(x => x.Elevation).ToList();

            foreach (Autodesk.Revit.DB.Level level in orderedLevels)
            {
                LvlCounter++;
                // LvlCounter counts from 1 while LastLvlIndex is a 0-based index, so levels at
                // positions 0 to LastLvlIndex are kept; e.g. LastLvlIndex 3 keeps the four lowest
                // levels and skips the rest.
                if (LvlCounter <= LastLvlIndex + 1)
                {
                    Str.levelclass l = new Str.levelclass(level);
                    //each element is added to the floors of that lvl
                    foreach (Floor floor in floorCollector)
                    {

                        ParameterMap fl = floor.ParametersMap;
                        foreach (Parameter pf in fl)
                        {
                            if (pf.Definition.Name == "Level")
                            {
                                if (pf.AsValueString() == l.Name)
                                {
                                    l.floorsCollector.Add(floor);
                                }
                            }
                        }
                    }
                    l.SaveDrops();

                    Floor mainfloor = l.MainFloor();
                    Str.LevelList.Add(l);
                    Str.Log.AddLine("Level Added");
                }
            }


            Str.Log.AddLine("Levels collecting ended, Level count = " + Str.LevelList.Count.ToString());

            int floor_no = 0;
            foreach (Str.levelclass r in Str.LevelList) //creating a folders for each level with his main floor
            {

                Floor floor = r.MainFloor();
                string id = floor.Id.ToString();
                string dir;
                if (r.elevation == 0)
                {
                    dir = projectfilepath + "\\Raft_Floor_ID_" + id;
                }
                else
                {
                    dir = projectfilepath + "\\Floor_ID_" + id;
                }



                System.IO.Directory.CreateDirectory(dir);




                StreamWriter create1 = new StreamWriter(dir + "\\Floor_ID_" + id + ".txt");


                create1.WriteLine("Materials");
                create1.WriteLine("Loadcases");
                create1.WriteLine("Slab");
                create1.WriteLine("Columns");
                create1.WriteLine("Column load");
                create1.WriteLine("Wall Support");
                create1.WriteLine("Wall load");
                create1.WriteLine("Soil Support");
                create1.WriteLine("Warping Wall");
                create1.WriteLine("Drop");
                create1.WriteLine("Load Patch");
                create1.WriteLine("Wall Support Assembly");
                create1.WriteLine("Wall load assembly");
                create1.WriteLine("Opening");
                create1.WriteLine("Beam");
                create1.WriteLine("AColumns");
                create1.WriteLine("AWall Support");

                create1.Close();
                string text = "0";
                System.IO.File.WriteAllText(dir + "\\Lc.txt ", text);
                System.IO.File.WriteAllText(dir + "\\Materials.txt", text);
                System.IO.File.WriteAllText(dir + "\\Columns.txt", text);
                System.IO.File.WriteAllText(dir + "\\Load Patch.txt", text);
                System.IO.File.WriteAllText(dir + "\\Soil supports.txt", text);
                System.IO.File.WriteAllText(dir + "\\Wall supports.txt", text);
                System.IO.File.WriteAllText(dir + "\\Wall support assembly.txt", text);
                System.IO.File.WriteAllText(dir + "\\Wall load.txt", text);
                System.IO.File.WriteAllText(dir + "\\Wall load assembly.txt", text);
                System.IO.File.WriteAllText(dir + "\\Column load.txt", text);
                System.IO.File.WriteAllText(dir + "\\Opening.txt", text);
                System.IO.File.WriteAllText(dir + "\\Beams.txt", text);
                System.IO.File.WriteAllText(dir + "\\Slab.txt", text);

                floor_no++;


            }


            // The summary is written next to the output folder, not inside it: folder
            // C:\Out\Stage2 gives C:\Out\Stage2.txt, whose first two lines are the stage label and
            // LastLvlIndex.
            StreamWriter summary = new StreamWriter(projectfilepath + ".txt");

            summary.WriteLine("Stage" + CurrentStage.ToString());
            summary.WriteLine(LastLvlIndex.ToString());

            // Levels at elevation 0 are left out of the summary. Each other level adds two lines,
            // in Str.LevelList order: its full folder path, then its folder name.
            foreach (Str.levelclass r in Str.LevelList)
            {

                Floor floor = r.MainFloor();
                string id = floor.Id.ToString();
                string dir;
                if (r.elevation == 0)
                {
                }
                else
                {
                    dir = projectfilepath + "\\Floor_ID_" + id;
                    summary.WriteLine(projectfilepath + "\\Floor_ID_" + id);
                    summary.WriteLine("Floor_ID_" + id);
                }

            }
            summary.Close();

        }

        /// <summary>
        /// Parses the same stage files as Dir_Method_Stages, so it throws in the same cases, and it
        /// sets directory.dir but not LatDir. It then counts every Level in the model, ignoring the
        /// stage cut, and writes that count alone to NumFloors.txt in the TALDELOR_Directory
        /// folder.
        /// </summary>
        public static void NumFloors_Check(ExternalCommandData commandData)
        {
            TALDELOR_Directory d = new TALDELOR_Directory();
            StreamReader sr = new StreamReader(d.Dir + "\\Stages.txt");
            int NumOfStages;
            string StagesDir;
            NumOfStages = Convert.ToInt32(sr.ReadLine());
            StagesDir = sr.ReadLine();
            int counter = 0;
            int[] LastLevel;
            LastLevel = new int[NumOfStages];
            string[] LevelNames;
            LevelNames = new string[NumOfStages];
            while (counter < NumOfStages)
            {
                LevelNames[counter] = sr.ReadLine();
                LastLevel[counter] = Convert.ToInt32(sr.ReadLine());
                counter++;
            }
            sr.Close();

            StreamReader sr1 = new StreamReader(d.Dir + "\\CurrentStage.txt");
            int CurrentStage;
            CurrentStage = Convert.ToInt32(sr1.ReadLine());
            string CurrentDir;
            CurrentDir = sr1.ReadLine();
            sr1.Close();
            int LastLvlIndex;
            LastLvlIndex = LastLevel[CurrentStage - 1];

            directory.dir = CurrentDir;


            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            ElementClassFilter levelFilter = new ElementClassFilter(typeof(Autodesk.Revit.DB.Level));
            FilteredElementCollector levelCollector =
            new FilteredElementCollector(doc);
            levelCollector.WherePasses(levelFilter);

            //finding the floors
            ElementClassFilter floorFilter = new ElementClassFilter(typeof(Floor));
            FilteredElementCollector floorCollector =
            new FilteredElementCollector(doc);
            floorCollector.WherePasses(floorFilter);

            int LvlCounter = 0;
            foreach (Autodesk.Revit.DB.Level level in levelCollector)
            {
                LvlCounter++;
            }

            // The file is rewritten on each call and holds one line; e.g. a model with five levels
            // gives 5.
            StreamWriter sw = new StreamWriter(d.Dir + "\\NumFloors.txt");


            sw.WriteLine(LvlCounter);

            sw.Close();
        }

    }
}
