/*
 * Exports walls level by level into text files for an analysis model. For each entry of
 * Str.LevelList it takes the level's main floor and counts walls that have an analytical model and
 * whose Base Constraint name equals that floor's Level name. It then writes the count and one
 * geometry record per matching wall to Wall supports-1.txt in a per-floor folder under
 * directory.dir, registering each wall with the Str.FloorsArray entry of the same index. Next it
 * extends that folder's Nodes.txt and calls the Str storage routines; after all levels it writes
 * ASM.txt and the connection file.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;

//To Map Walls into ETABS

namespace DradaTec
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]

    public class walls : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The second argument reaches Str.WriteConFile as n1Pile at the very end of the
            // export.
            wallsupports_method(commandData, "something");
            return Result.Succeeded;
        }

        /// <summary>
        /// Relies on Str.LevelList, Str.FloorsArray and directory.dir being prepared beforehand,
        /// with one existing folder per level that already holds Nodes.txt, because StreamWriter
        /// and File.ReadAllLines do not create missing folders or files.
        /// </summary>
        public static void wallsupports_method(ExternalCommandData cd, string n1Pile)
        {
            //Defining the current space
            Str.Log.AddLine("Wall method started");
            Autodesk.Revit.UI.UIApplication currentAPP = cd.Application;
            Autodesk.Revit.UI.UIDocument currentUI = currentAPP.ActiveUIDocument;
            Document currentRvtDoc = currentUI.Document;
            Str.Log.AddLine("Wall data collected");

            #region Getting Elements Objects (Loads, Wall Types, and Works)

            //Start of LINE element collection.   
            ElementClassFilter lineFilter = new ElementClassFilter(typeof(LineLoad));
            // Each foreach over a collector walks the document's matching elements again; the wall
            // collector is walked twice per level.
            FilteredElementCollector col_Lineloads = new FilteredElementCollector(currentRvtDoc);
            col_Lineloads.WherePasses(lineFilter);

            //Start of wall element collection.   
            ElementClassFilter wallFilter = new ElementClassFilter(typeof(Wall));
            FilteredElementCollector col_walls = new FilteredElementCollector(currentRvtDoc);
            col_walls.WherePasses(wallFilter);

            //Start of floor element collection.   
            ElementClassFilter floorFilter = new ElementClassFilter(typeof(Autodesk.Revit.DB.Floor));
            FilteredElementCollector col_floors = new FilteredElementCollector(currentRvtDoc);
            col_floors.WherePasses(floorFilter);

            //Revealing Stiffness Property
            ElementClassFilter materialfilter = new ElementClassFilter(typeof(Material));
            FilteredElementCollector col_materials = new FilteredElementCollector(currentRvtDoc);
            col_materials.WherePasses(materialfilter);

            // PropertySetElement holds the structural asset that a material points to through
            // StructuralAssetId; it is searched below for the stiffness values.
            ElementClassFilter materialparameterfilter = new ElementClassFilter(typeof(PropertySetElement));
            FilteredElementCollector col_materialstiffness = new FilteredElementCollector(currentRvtDoc);
            col_materialstiffness.WherePasses(materialparameterfilter);
            #endregion

            Str.Log.AddLine("Floors, Wall filter applied");
            //Write down Walls Supports

            int l = 0;//Checking for the first floor for file conflict
            // Becomes true once any level sits at elevation 0 and is never reset, so it tells
            // WriteConFile whether a raft floor was exported.
            bool raftflag = false;

            //******* Start of For loop construction for every floor and/or raft
            foreach (var current_level in Str.LevelList)
            {
                Floor mfloor = current_level.MainFloor();
                // l is the 1-based position of this level, used later as l - 1 to reach the
                // Str.FloorsArray entry, so FloorsArray must be ordered like LevelList.
                l++;
                Str.Log.AddLine("Loop starting point for floor order (" + l + ") and coded with the value : " + mfloor.Id + "\r\n at level :at the level:" + current_level.elevation);
                string floorId = Convert.ToString(mfloor.Id);
                string filePath = "";
                // A level at elevation exactly 0 is treated as the raft and gets the
                // Raft_Floor_ID_ folder; any other level uses Floor_ID_, both suffixed with the
                // main floor's element id, e.g. id 12345 gives Floor_ID_12345.
                if (current_level.elevation == 0)
                {
                    filePath = @"" + directory.dir + "\\Raft_Floor_ID_" + floorId;
                    raftflag = true;
                }
                else filePath = @"" + directory.dir + "\\Floor_ID_" + floorId;
                int wallCount = 0;
                // Opened once per level and overwritten each run; the first line is the wall
                // count, followed by the wall records, and the writer is closed only at the end of
                // the level.
                StreamWriter wallsupport = new StreamWriter(filePath + "\\Wall supports-1.txt");
                Str.Log.AddLine("the file is created and the text is OK");
                var parDictionary = mfloor.ParametersMap;
                Str.Log.AddLine("the parameterMap loaded");
                //Looping to collect only the base constrains for the proposed floor
                foreach (Parameter parameter in parDictionary)
                {
                    // Parameters are matched by displayed name, so only a floor parameter named
                    // Level triggers the count and the export for this floor.
                    if (parameter.Definition.Name == "Level")//Get exact floor base constrain
                    {
                        Str.Log.AddLine("chosen floor string value: " + parameter.AsValueString() + " and id value is :"+ parameter.Id);
                        //Looping in walls
                        foreach (Element currentWall in col_walls)
                        {
                            ParameterSet wallParameters = currentWall.Parameters;//call wall parameters
                            foreach (Parameter wallParameter in wallParameters)//looping in wall parameters
                            {
                                if (wallParameter.Definition.Name == "Base Constraint")
                                {
                                    try
                                    {
                                        var base3_1 = Convert.ToString(wallParameter.Id);
                                        Str.Log.AddLine("BASE constrain string value is :" + wallParameter.AsValueString() + " and ID value is :" + wallParameter.Id);
                                        int base3 = Convert.ToInt32(base3_1);
                                        Str.Log.AddLine("ok 4");

                                        base3++;//base constrain wall count
                                        // Walls without an analytical model are left out of the
                                        // count.
                                        if (currentWall.GetAnalyticalModel() != null)//only stick analytical objects
                                        {
                                            // Level and wall base are compared by their display
                                            // strings, so two levels with the same name would
                                            // match each other's walls.
                                            if (parameter.AsValueString() == wallParameter.AsValueString())//checking if the current floor is the same as the wall floor
                                            {
                                                Str.Log.AddLine("Matching happend and the current count is: " + wallCount);
                                                wallCount++; //Wall count

                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure for one wall shows a message box, and the loop
                                        // goes on with the next parameter.
                                        MessageBox.Show(ex.ToString());
                                    }

                                }
                            }
                            // Logs the running count after each wall, so the log shows where
                            // matches happened.
                            Str.Log.AddLine(Convert.ToString(wallCount));
                        }
                        Str.Log.AddLine("Count Ended for one slab");
                        // The count is the file's first line, ahead of every wall record.
                        wallsupport.WriteLine(wallCount);
                        Str.Log.AddLine("Count written: " + wallCount);

                        //The lineloads filtering is here
                        Str.Log.AddLine("OK 1 - for load");
                        ParameterMap parMap = new ParameterMap();
                        Str.Log.AddLine("OK 2 - for load");

                        // Second pass over the same walls; for each whose Base Constraint matches,
                        // it gathers stiffness, then writes the geometry record. A wall without an
                        // analytical model fails at the geometry step and is skipped there.
                        foreach (Element currentWall in col_walls.ToElements())
                        //Another loop to collect wall geometry coordinates maybe
                        {
                            // The collector was filtered to Wall, so this cast yields a Wall;
                            // Width is in Revit's internal feet.
                            Wall wall1 = currentWall as Wall;
                            double width = wall1.Width;
                            Str.Log.AddLine("entered the actual geometry extractor for the walls");
                            ParameterSet wallParameters = currentWall.Parameters;//call wall parameters

                            foreach (Parameter wallParameter in wallParameters)//looping in wall parameters
                            {
                                if (wallParameter.Definition.Name == "Base Constraint")
                                {
                                    var base1 = wallParameter.AsValueString();
                                    var base2 = Convert.ToInt32(wallParameter.AsDouble());
                                    base2++;

                                    Str.Log.AddLine(parameter.AsValueString() + " ---- " + wallParameter.AsValueString());
                                    if (parameter.AsValueString() == wallParameter.AsValueString())//Checking that its the same floor to proceed with writing
                                    {
                                        /***** This part gets the stiffness for the walls to be sent to the Etabs aainalytical object ********/
                                        var young_modulus = 0.0;
                                        // Both moduli stay 0.0 when no material of the wall leads
                                        // to a structural asset with these parameters; when
                                        // several do, the last one found wins.
                                        var shear_modulus = 0.0;

                                        //This is to get the material id and to filter it
                                        foreach (ElementId Material in currentWall.GetMaterialIds(false))//From material ids to material composition.
                                        {
                                            // The wall's own materials (GetMaterialIds(false)
                                            // excludes paint) are each looked up in col_materials
                                            // to reach the structural asset id.
                                            foreach (Autodesk.Revit.DB.Material currentMaterial in col_materials)
                                            {
                                                if (currentMaterial.Id == Material)//We filtered here
                                                {
                                                    var propertyid = currentMaterial.StructuralAssetId;//good . we have the propert id now 
                                                    foreach (var materialproperty in col_materialstiffness)
                                                    {
                                                        if (materialproperty.Id == propertyid)
                                                        {
                                                            var materialparameter = materialproperty.Parameters;
                                                            foreach (Parameter prm in materialparameter)
                                                            {
                                                                if (prm.Definition.Name == "Young modulus") young_modulus = prm.AsDouble()/3048;
                                                            }
                                                            foreach (Parameter prm in materialparameter)
                                                            {
                                                                if (prm.Definition.Name == "Shear modulus") shear_modulus = prm.AsDouble()/3048;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        /******* Stiffness is collected and stored correctly now ******/

                                        //LineLoad Checking
                                        Str.Log.AddLine("OK 3- for load");
                                        // Line loads are only matched to the wall's analytical
                                        // model by host id and logged; nothing from them is
                                        // written to the files.
                                        foreach (Element lineload in col_Lineloads)
                                        {
                                            LineLoad load = lineload as LineLoad;
                                            Str.Log.AddLine("OK 4 - for load");
                                            try
                                            {
                                                if (load.HostElementId == currentWall.GetAnalyticalModelId())
                                                {
                                                    Str.Log.AddLine("OK 5 - for load");
                                                    Str.Log.AddLine("Found Line Load");
                                                    Str.Log.AddLine("Line load Host ID = :" + load.HostElementId);
                                                    Str.Log.AddLine("Current Wall Analytical Object ID =  \r\n (wall1.GetAnalyticalModel().Id) =  " + currentWall.GetAnalyticalModelId());
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                MessageBox.Show(ex.ToString());
                                            }
                                        }

                                        Str.Log.AddLine("OK 1 - for width");
                                        try 
                                        {
                                            //To verify the if the proposed composition reached here
                                            Str.Log.AddLine("found match");
                                            Options o = new Options();//Must use geometry other that container of curve points
                                            Str.Log.AddLine("1 ");
                                            AnalyticalModel analyticalModel = currentWall.GetAnalyticalModel();
                                            Str.Log.AddLine(" 2");
                                            GeometryElement analyticalGeometry = analyticalModel.get_Geometry(o);
                                            Str.Log.AddLine(" 3");
                                            // The first actual analytical curve is taken as the
                                            // wall's axis line; if it is not a Line, top is null
                                            // and WallOffset throws, so the wall is skipped before
                                            // anything is written for it.
                                            IList<Curve> curves = analyticalModel.GetCurves(AnalyticalCurveType.ActualCurves);
                                            Str.Log.AddLine(" 4");
                                            GeometryElement wallGeometry = currentWall.get_Geometry(o);
                                            Str.Log.AddLine("Geometry Loaded");
                                            Line top = curves[0] as Line;
                                            #region Wall offset function
                                            XYZ[] WallPoints;
                                            // WallOffset turns the axis line and width into four
                                            // corner points of the wall footprint, still in feet.
                                            DradaTec.walls.WallOffset(top, width, out WallPoints);
                                            Str.Log.AddLine(WallPoints[0].ToString() + "----------\r\n" + WallPoints[1].ToString() + "-------" + WallPoints[2].ToString());
                                            #endregion
                                            var SpecialHeight = "";
                                            //Filtering the special height
                                            foreach (Parameter param in wallParameters)//looping in wall parameters
                                            {
                                                if (param.Definition.Name == "Unconnected Height")//Get exact floor base constrain
                                                {
                                                    // Unconnected Height is converted from feet to
                                                    // metres and formatted with the current culture,
                                                    // unlike the invariant-culture values written to the
                                                    // file; it is kept for Str.Wall.
                                                    SpecialHeight = (param.AsDouble() * 0.3048).ToString();
                                                }
                                            }

                                            //Writing Wall Record1
                                            wallsupport.WriteLine("ID");
                                            // Record layout after the ID and 0 lines: for each of
                                            // the four corners, X and Y in metres and a 0, then
                                            // the unconnected height, two 0 lines and the Comments
                                            // code; for a 10 ft corner X the line is 3.048.
                                            wallsupport.WriteLine("0");
                                            foreach (var pnt in WallPoints)
                                            {
                                                // InvariantCulture keeps a dot as the decimal
                                                // separator whatever the Windows locale.
                                                wallsupport.WriteLine((pnt.X * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                wallsupport.WriteLine((pnt.Y * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                wallsupport.WriteLine("0");
                                                Str.Log.AddLine("jack Bot");
                                            }

                                            //Getting the eccentricity of the local axes
                                            var wallEccentricity = 5;
                                            // Eccentricity defaults to 5 and is replaced only by a
                                            // whole number typed into the wall's Comments, e.g.
                                            // "3" gives 3, while "3.5" or "abc" leave 5.
                                            foreach (Parameter param in wallParameters)
                                            {
                                                if (param.Definition.Name == "Comments")
                                                {

                                                    if (param.HasValue == false || string.IsNullOrEmpty(param.AsString()))
                                                    {
                                                        wallEccentricity = 5;
                                                    }
                                                    else if (!int.TryParse(param.AsString(), out wallEccentricity)) wallEccentricity = 5;
                                                }
                                            }

                                            // Adds the wall to this level's floor object with
                                            // endpoints converted to metres, width and corner
                                            // points as they are, the height string, both moduli
                                            // and the eccentricity; this list later drives
                                            // RecordWallCount, WallConstruct and WriteFile.
                                            Str.FloorsArray[l - 1].Addwall(new Str.Wall(top.GetEndPoint(0) * 0.3048, top.GetEndPoint(1) * 0.3048, width, SpecialHeight, WallPoints, young_modulus, shear_modulus, wallEccentricity));

                                            foreach (Parameter param in wallParameters)
                                            {
                                                if (param.Definition.Name == "Unconnected Height")
                                                {
                                                    wallsupport.WriteLine((param.AsDouble() * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                }
                                            }

                                            // Two fixed zero lines sit between the height and the
                                            // Comments code in every record.
                                            wallsupport.WriteLine("0");
                                            wallsupport.WriteLine("0");
                                            
                                            //Writing the designation of the surface to be either walla or Slab according to the local Z Axis comment
                                            foreach (Parameter param in wallParameters)
                                            {
                                                // Same rule as the eccentricity: "5" when Comments
                                                // is empty or not a whole number, otherwise that number.
                                                if (param.Definition.Name == "Comments")
                                                {

                                                    if (param.HasValue == false || string.IsNullOrEmpty(param.AsString()))
                                                    {
                                                        wallsupport.WriteLine("5");
                                                    }
                                                    else wallsupport.WriteLine(wallEccentricity);
                                                }
                                            }


                                        }
                                        catch (Exception ex) { Str.Log.AddLine("Wall Connectivity proble: " + ex.ToString()); }



                                    }
                                }
                            }
                        }
                    }
                }

                Str.Log.AddLine("End of floor!");

                Str.Log.AddLine("Start reading the current Node file recored at the columns section");
                // Nodes.txt must already exist for this floor; its lines are kept in order and the
                // nodes from Str.FloorNodeList are appended after them, so the file is rewritten
                // as old content plus new nodes.
                var existingTextNodeFile = File.ReadAllLines(filePath + "\\Nodes.txt");
                Str.Log.AddLines(existingTextNodeFile);
                Str.Log.AddLine("End reading current node file");
                List<string> NodeCompleteFile = new List<string>();
                Str.Log.AddLine("Start floor wall construction");
                // Called after the existing file is read and before Str.FloorNodeList is copied,
                // so the appended lines come from the list as this call leaves it.
                Str.ConstructFloorNodesForWalls();
                Str.Log.AddLine("Floor wall construction is ended");
                NodeCompleteFile.AddRange(existingTextNodeFile);
                // Each node is written by its ToString, one per line.
                for (int i = 0; i < Str.FloorNodeList.Count; i++)
                {
                    Str.Log.AddLine("adding node line");
                    NodeCompleteFile.Add(Str.FloorNodeList[i].ToString());
                }
                File.WriteAllLines(filePath + "\\Nodes.txt", NodeCompleteFile);

                //Function to Record Wall Number after all walls were recored
                Str.RecordWallCount(Str.FloorsArray[l - 1].WallList.Count);

                //Start construction over the floor object list
                Str.FloorsArray[l - 1].WallConstruct();

                //Write Wall section file
                Str.FloorsArray[l - 1].WriteFile(Str.FloorsArray[l - 1]);
                //Writing the text file for the floor Walls
                Str.StoreFloorWalls();

                // Stored after the floor's walls, so the node store sees the state left by
                // WallConstruct.
                Str.StoreFloorNodes();

                // Closing flushes the count and the wall records to disk; until then the
                // StreamWriter buffers them.
                wallsupport.Close();
            }
            //******* End of For loop construction for every floor and/or raft

            //Start Writing Asm File
            Str.AssignNodesToLinkObjects(out var ListingAsmArray);//this is to assign the nodes to the asm list

            // ASM.txt sits directly under directory.dir and is overwritten each run; the loop runs
            // over Str.AsmLinkList.Count while reading ListingAsmArray, so that array must hold at
            // least as many entries.
            StreamWriter asm_record = new StreamWriter(directory.dir + "\\ASM.txt");
            for (int i1 = 0; i1 < Str.AsmLinkList.Count; i1++)
            {
                asm_record.WriteLine(ListingAsmArray[i1].ToString());
                Str.Log.AddLine(ListingAsmArray[i1] + "-" + ListingAsmArray[i1].TopNode + "-" + ListingAsmArray[i1].BotNode);
            }
            Str.Log.AddLine("Asm file Written");
            // Closing flushes ASM.txt; WriteConFile then writes the connection file from
            // directory.dir, the raft flag and n1Pile.
            asm_record.Close();
            //*** End Asm File Writing System

            #region Writing Pile Supports

            Str.WriteConFile(directory.dir, raftflag, n1Pile);

            #endregion

        }
        /// <summary>
        /// Builds the four corners of a rectangle of the given width centred on the line. With
        /// start (xt1, yt1) and end (a, b), cosa and sina form the unit vector from end to start,
        /// and (sina, -cosa) is perpendicular to it; half the width is added along it at each end.
        /// Example: start (0,0), end (10,0) and width 2 give cosa -1, sina 0 and corners (10,1),
        /// (0,1), (0,-1), (10,-1). Z is always 0; a zero-length line gives a zero divisor and NaN
        /// corners.
        /// </summary>
        private static void WallOffset(Line top, double width, out XYZ[] Points)
        {
            #region Wall offset function
            double aa, bb, a, b;//These are the final variable names to use in the array cell
            double xt1 = top.GetEndPoint(0).X;
            a = top.GetEndPoint(1).X;
            double yt1 = top.GetEndPoint(0).Y;
            b = top.GetEndPoint(1).Y;
            // Corners 0 and 1 lie on one side of the line and 2 and 3 on the other, so taking them
            // in index order walks round the outline.
            Points = new XYZ[4];
            //Points may be only 4 
            double p1_x, p2_x, p2_y, p1_y;
            double deltax = xt1 - a;
            double deltay = yt1 - b;
            double cosa = deltax / Math.Sqrt(Math.Pow(deltax, 2) + Math.Pow(deltay, 2));
            double sina = deltay / Math.Sqrt(Math.Pow(deltax, 2) + Math.Pow(deltay, 2));
            p1_x = (a) + sina * width / 2;
            p2_x = (a) - sina * width / 2;
            p1_y = (b) - cosa * width / 2;
            p2_y = (b) + cosa * width / 2;
            Points[0] = new XYZ(p1_x, p1_y, 0);
            Points[3] = new XYZ(p2_x, p2_y, 0);
            p2_x = (xt1) + sina * width / 2;
            p1_x = (xt1) - sina * width / 2;
            p2_y = (yt1) - cosa * width / 2;
            p1_y = (yt1) + cosa * width / 2;
            Points[2] = new XYZ(p1_x, p1_y, 0);
            Points[1] = new XYZ(p2_x, p2_y, 0);
            #endregion
        }
    }
}
