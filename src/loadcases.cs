/*
 * Writes the document's load case names to text files and appends them to Str.LoadCases. When a
 * Stages.txt file exists under the TALDELOR_Directory path, its second line names a folder that
 * receives StagesLoadCases.txt, holding the count and then the names. Then, for each level in
 * Str.LevelList, an Lc.txt file with the same count-then-names layout goes to that level's folder,
 * so every level gets identical content.
 */
using System;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Attributes;
using System.IO;

namespace DradaTec
{
    [Transaction(TransactionMode.Manual)]
    public class loadcases : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            loadcases_method(commandData);
            return Result.Succeeded;
        }
        /// <summary>
        /// Str.LoadCases is appended to and not cleared here, so running this more than once adds
        /// the names again.
        /// </summary>
        public static void loadcases_method(ExternalCommandData cd)
        {

            TALDELOR_Directory dd = new TALDELOR_Directory();
            Str.Log.AddLine("LoadCase method started");
            Autodesk.Revit.UI.UIApplication rvtApp = cd.Application;
            Autodesk.Revit.UI.UIDocument rvtUIDoc = rvtApp.ActiveUIDocument;
            Autodesk.Revit.DB.Document rvtDoc = rvtUIDoc.Document;
            Str.Log.AddLine("Project data collected");
            ElementClassFilter floorReferenceFilter = new ElementClassFilter(typeof(Floor));
            FilteredElementCollector FloorFc = new FilteredElementCollector(rvtDoc);
            FloorFc.WherePasses(floorReferenceFilter);

            ElementClassFilter LoadCaseFilter = new ElementClassFilter(typeof(LoadCase));
            FilteredElementCollector LoadCaseFC = new FilteredElementCollector(rvtDoc);
            LoadCaseFC.WherePasses(LoadCaseFilter);
            Str.Log.AddLine("Floors, loadcases filter applied");
            string directoryfloor = directory.dir;
            int i = 0;

            // Stages.txt is read as two lines: a stage count and then a folder path.
            if (File.Exists(dd.Dir + "\\Stages.txt"))
            {
                Str.Log.AddLine("Adding loadcase names in the Stages folders");
                StreamReader stagesReader = new StreamReader(dd.Dir + "\\Stages.txt");
                int stagecount = 0;
                string StagesLocation;
                string stageline = stagesReader.ReadLine();
                StagesLocation = stagesReader.ReadLine();
                stagesReader.Close();
                // Convert.ToInt32 throws FormatException when the first line is not an integer; a
                // file with no lines yields null, which converts to 0.
                stagecount = Convert.ToInt32(stageline);

                // This removes any StagesLoadCases.txt under directory.dir, while the new file
                // below is written to the StagesLocation folder.
                if (File.Exists(directoryfloor + "\\StagesLoadCases.txt"))
                {
                    File.Delete(directoryfloor + "\\StagesLoadCases.txt");
                }


                // The count is written before the names, so the collector is walked twice, and
                // both walks see the same elements in the same order.
                StreamWriter sw = new StreamWriter((StagesLocation + "\\StagesLoadCases.txt"));
                int count = 0;
                foreach (LoadCase lc in LoadCaseFC)
                {
                    Str.LoadCases.Add(lc.Name);
                    count += 1;

                }
                sw.WriteLine(count.ToString());

                foreach (LoadCase lc in LoadCaseFC)
                {
                    sw.WriteLine(lc.Name);
                }
                sw.Close();
            }
            else
            {
                foreach (LoadCase lc in LoadCaseFC)
                {
                   
                    Str.LoadCases.Add(lc.Name);
                }
            }

            foreach (Str.levelclass fc in Str.LevelList)
            {

                Floor f = fc.MainFloor();
                i = i + 1;
                Str.Log.AddLine("Loop starting point for floor order (" + i + ") and coded with the value : " + f.Id.ToString() + "\r\n at the level:" + fc.elevation);
                string id = f.Id.ToString();
                string directory = "";
                // Same folder rule as the beam and material exports: elevation 0 uses
                // Raft_Floor_ID_, any other elevation uses Floor_ID_, followed by the main floor's
                // id.
                if (fc.elevation == 0)
                {
                    directory = directoryfloor + "\\Raft_Floor_ID_" + id;
                }
                else
                {
                    directory = directoryfloor + "\\Floor_ID_" + id;

                }
                int count = 0;
                Str.Log.AddLine("Counting LoadCases!");

                foreach (LoadCase lc in LoadCaseFC)
                {

                    count = count + 1;

                }
                Str.Log.AddLine("Opening LoadCases text file, for :" + count.ToString() + " load case");
                StreamWriter sw = new StreamWriter(directory + "\\Lc.txt");
                sw.WriteLine(count);
                foreach (LoadCase lc in LoadCaseFC)
                {

                    sw.WriteLine(lc.Name);
                    Str.Log.AddLine(lc.Name);
                }
                sw.Close();
                Str.Log.AddLine("Load case file Closed!");
            }

        }

    }
}
