/*
 * Writes, for each level in Str.LevelList, a folder of plain-text files that describe that level's
 * main floor slab: its outline and openings with arc bulges and division counts, its thickness,
 * its area loads per load case, its load patches, its drop panels and, at elevation zero, its soil
 * layers and soil support box. Execute calls floor_method, which builds element collectors over
 * the active document and then, for each level, chains the main floor's analytical curves into
 * closed contours and sorts them by area through CompareByArea and Area. It then writes
 * Opening.txt, Slab.txt, Load Patch.txt, Drops.txt and DropsCondition.txt in that order. getBulge
 * turns each arc into a signed bulge that both the writers and Area use, and Generate_SoilSupport
 * runs last for the ground level. Coordinates and thicknesses are converted from Revit's internal
 * feet to metres with 0.3048, and decimals are written with the invariant culture.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;

namespace DradaTec
{
    /// <summary>
    /// Revit external command. With TransactionMode.Manual, Revit opens no transaction around
    /// Execute, so any model change made during the export would have to open its own transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class floors : IExternalCommand
    {
        /// <summary>
        /// This function will write the floor files
        /// </summary>
        /// <param name="commandData">commandData provided by the USER</param>
        /// <param name="message">error messages</param>
        /// <param name="elements">generated elements</param>
        /// <returns></returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Runs the export with "1" as the soil division divisor and checkforload false, so
            // every Slab.txt gets "0" on its load flag line. Succeeded is returned whenever
            // floor_method comes back without throwing.
            floors.floor_method(commandData, "1", false);
            return Result.Succeeded;
        }

        /// <summary>
        /// filters floors of loadcases and levels
        /// </summary>
        /// <param name="cd"></param>
        /// <param name="N1Soil"></param>
        /// <param name="checkforload"></param>
        public static void floor_method(ExternalCommandData cd, string N1Soil, bool checkforload)
        {
            // Print project data ////////////////////////////////////////////////////
            Str.Log.AddLine("floor method started");
            // Needs a project open in the UI, because the document comes from ActiveUIDocument.
            // N1Soil is only parsed later, as a double divisor for the soil grid counts.
            // checkforload only picks the third header line of each Slab.txt.
            UIApplication uiapp = cd.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Autodesk.Revit.DB.Document doc = uidoc.Document;
            Str.Log.AddLine("Project data collected");
            /////////////////////////////////////////////////////////////////////////

            // Filtering code : this section of code is to filter elements in the revit project based on the RevitAPI
            // Floor area load filtering
            ElementClassFilter AreaLoads = new ElementClassFilter(typeof(AreaLoad));
            // Each collector is built once over the whole document and is then reused by every
            // pass of the level loop below. The area load and load case collectors are even walked
            // more than once per level.
            FilteredElementCollector AreaLoadCollection = new FilteredElementCollector(doc);
            AreaLoadCollection.WherePasses(AreaLoads);
            // floor class filtering
            ElementClassFilter Flo = new ElementClassFilter(typeof(Floor));
            FilteredElementCollector Floor_Collector = new FilteredElementCollector(doc);
            Floor_Collector.WherePasses(Flo);
            // Opening filtering
            ElementClassFilter Openning = new ElementClassFilter(typeof(Opening));
            FilteredElementCollector Openning_Collector = new FilteredElementCollector(doc);
            Openning_Collector.WherePasses(Openning);
            // Loadcase filtering
            ElementClassFilter LC = new ElementClassFilter(typeof(LoadCase));
            FilteredElementCollector LC_Collector = new FilteredElementCollector(doc);
            LC_Collector.WherePasses(LC);
            // level filtering
            ElementClassFilter LEL = new ElementClassFilter(typeof(Level));
            FilteredElementCollector LevelCollection = new FilteredElementCollector(doc);
            LevelCollection.WherePasses(LEL);
            // Non-structural element filtering
            ElementStructuralTypeFilter BM_Structural_Type_Collector = new ElementStructuralTypeFilter(StructuralType.NonStructural);
            // Keeps every element whose structural type is NonStructural. Generate_SoilSupport
            // searches this same set for mass elements and for their type elements, so both must
            // pass this filter to be found.
            FilteredElementCollector BM_Collector = new FilteredElementCollector(doc);
            BM_Collector.WherePasses(BM_Structural_Type_Collector);
            // Properties Filtering
            ElementClassFilter propertiesSetes = new ElementClassFilter(typeof(PropertySetElement));
            // The property set and material collectors exist only for the drop writer, which
            // follows each drop's material to its structural asset to read a "Young modulus"
            // parameter.
            FilteredElementCollector propertiesSetesCollector = new FilteredElementCollector(doc);
            propertiesSetesCollector.WherePasses(propertiesSetes);
            // Material Filtering
            ElementClassFilter materials = new ElementClassFilter(typeof(Material));
            FilteredElementCollector materialsCollector = new FilteredElementCollector(doc);
            materialsCollector.WherePasses(materials);
            Str.Log.AddLine("Floors, openings, loadcases filter applied");
            // End of Filtering Section

            string LTpakfolder = directory.dir;
            int index1 = 0;
            // The level objects are shared state: each pass adds load cases and area loads to its
            // level and asks it to build patch loads, so the per-level lists grow as this loop
            // runs.
            foreach(Str.levelclass level in Str.LevelList)
            {
                // The main floor's element Id names the output folder, and its analytical model
                // supplies both the contour curves and the host Id that area loads are matched
                // against.
                Floor mainFloor = level.MainFloor();
                // Stays 0 unless the floor type has a "Default Thickness" parameter. The drop
                // writer measures every drop's thickness difference from this value, so it must be
                // set first by the slab section.
                double floorThickness = 0;
                index1++;
                Str.Log.AddLine("Loop starting point for floor order (" + index1 + ") and coded with the value : " + mainFloor.Id + "\r\n at the level:" + level.elevation);
                string FolderName = mainFloor.Id.ToString();
                string subDirectory = "";
                // The raft folder name needs an elevation of exactly 0, while soil output further
                // down uses a tolerance of 0.00001. An elevation of 1e-9 therefore goes to a
                // Floor_ID_ folder that still receives the soil files.
                if (level.elevation==0)
                {
                    subDirectory = LTpakfolder + "\\Raft_Floor_ID_" + FolderName;
                }
                else
                {
                    subDirectory = LTpakfolder + "\\Floor_ID_" + FolderName;
                }
                // openingCurveCount counts every curve written to Opening.txt, and the
                // single-contour branch subtracts it from the outline count. outlineCurveCount and
                // slabCurveCount hold the outline's curve count.
                int openingCurveCount = 0;
                int outlineCurveCount = 0;
                int slabCurveCount = 0;
                int n4 = 0;

                //Load analytical model from current floor

                Str.Log.AddLine(" Loading analytical model!");
                AnalyticalModel Floor_Base1 = mainFloor.GetAnalyticalModel();

                //Load curves from analytical model
                Str.Log.AddLine("getting curves form analytical model");
                // RawCurves come back as one list covering the outline and every opening. The
                // chaining below only works if each loop's curves sit next to each other in
                // end-to-start order.
                IList<Curve> AnalyticalCurves1 = Floor_Base1.GetCurves(AnalyticalCurveType.RawCurves);
                Str.Log.AddLine("loaded " + AnalyticalCurves1.Count + " curve(s)!");

                // temporary contour and total contour list
                List<Curve> TempContour = new List<Curve>();
                List<Curve[]> TotalContour = new List<Curve[]>();

                Str.Log.AddLine("contours OK");
                // Curves are chained while each end point lies within 0.001 feet of the next
                // curve's start. A gap closes the current chain. For example, with a four-curve
                // outline followed by a four-curve opening, curves 0 to 2 chain, curve 3 fails to
                // meet curve 4 and closes contour one, curves 4 to 6 chain, and the last curve
                // closes contour two.
                for (int i1 = 0; i1 < AnalyticalCurves1.Count; i1++)
                {
                    Str.Log.AddLine("Enter the loop for curves");
                    // The last curve is tested against the start of the open chain rather than
                    // against a following curve. If it does not return there, nothing is added and
                    // only a log line records it.
                    if (i1 == AnalyticalCurves1.Count - 1)
                    {
                        Str.Log.AddLine("Last element check");
                        if ((AnalyticalCurves1[i1].GetEndPoint(1) - TempContour[0].GetEndPoint(0)).GetLength() < 0.001)
                        {
                            Str.Log.AddLine("Exited the loop correctly");
                            TempContour.Add(AnalyticalCurves1[i1]);
                            Str.Log.AddLine("Added Last element" + TempContour.Count);
                            TotalContour.Add(TempContour.ToArray());
                            Str.Log.AddLine("Contour added");
                            TempContour = new List<Curve>();
                            Str.Log.AddLine("Base controur updated and renewed");
                        }
                        else { Str.Log.AddLine("Error in last element, contact providor"); }
                    }
                    else if ((AnalyticalCurves1[i1].GetEndPoint(1) - AnalyticalCurves1[i1 + 1].GetEndPoint(0)).GetLength() < 0.001)
                    {
                        Str.Log.AddLine("Entered correctly");
                        TempContour.Add(AnalyticalCurves1[i1]);
                        Str.Log.AddLine("Added " + i1 + "th element the contour's new Count value is : " + TempContour.Count);
                    }
                    else
                    {
                        TempContour.Add(AnalyticalCurves1[i1]);
                        TotalContour.Add(TempContour.ToArray());
                        Str.Log.AddLine("Contour added");
                        TempContour = new List<Curve>();
                        Str.Log.AddLine("Base controur updated and renewed");
                    }
                }
                Str.Log.AddLine("Exit Loop!");
                int index2 = 0;
                string allInCountours = "";
                // Builds only a log summary of curves per contour. No output file uses this text.
                foreach (Curve[] i1 in TotalContour)
                {
                    index2++;
                    allInCountours += "in the " + index2 + "controur : " + i1.Length + " elements \r\n";
                }
                Str.Log.AddLine("section closed //// \r\n number of contours is " + TotalContour.Count + " and closed contours\r\n the number of elements in each contour as follows: \r\n" + allInCountours);
                // Sorted by descending enclosed area, so index 0 is the largest loop, taken as the
                // slab outline, and the rest are openings. The outline comes from TotalContour,
                // while openings are read from level.MainContours, so both lists are sorted the same
                // way.
                TotalContour.Sort(CompareByArea);
                level.MainContours.Sort(CompareByArea);

                ////////////////////////////////////////////////////////////////
                ////              START OF OPENING FILE !                    ///
                ////////////////////////////////////////////////////////////////
                if (TotalContour.Count != 1)
                {
                    Str.Log.AddLine("Entered the Opening file!");
                    StreamWriter OpeningData = new System.IO.StreamWriter(subDirectory + "\\Opening.txt");
                    int ncounter = 0;
                    // Counts the non-empty contours after index 0, which is the largest one and is
                    // taken as the outline. The write loop below skips the same index and the same
                    // empty arrays, so this header equals the number of opening records that
                    // follow.
                    for (int i1 = 1; i1 < level.MainContours.Count; i1++)
                    {
                        if (level.MainContours[i1].Length != 0)
                        {
                            ncounter++;
                            
                        }
                    }
                    OpeningData.WriteLine(ncounter);
                    int OpeningsNumber = 0;
                    Str.Log.AddLine("Entered the Loops for opening");
                    // OpeningsNumber only serves to skip the first, largest contour. After that it
                    // just counts the contours it has visited.
                    foreach (Curve[] x in level.MainContours)
                    {
                        if (OpeningsNumber == 0)
                        {
                            OpeningsNumber++;
                            continue;
                        }
                        if (x.Length != 0)
                        {
                            int nCounter3 = 0;
                            foreach (Curve y in x)
                            {
                                nCounter3++;
                            }
                            // Each opening record starts with its curve count and a "0", followed
                            // by one five-line block per curve.
                            OpeningData.WriteLine(x.Length);
                            OpeningData.WriteLine("0");
                            foreach (Curve y in x)
                            {
                                Str.Log.AddLine("Entered the reading loop for element : " + y);
                                openingCurveCount++;
                                // A cyclic curve is handled as an Arc. Its block is start X, start
                                // Y, the bulge, "0" and a division count. The bulge is asked for
                                // with type -1, so it has the opposite sign to the bulge the
                                // outline gets for the same geometry.
                                if (y.IsCyclic)
                                {
                                    Arc arc = (Arc)y;
                                    Str.Log.AddLine("found a Cyclic curve");
                                    OpeningData.WriteLine((y.GetEndPoint(0).X * 0.3048).ToString(CultureInfo.InvariantCulture));
                                    Str.Log.AddLine("starting point is : " + y.GetEndPoint(0) + " and ending point is :" + y.GetEndPoint(1));
                                    OpeningData.WriteLine((y.GetEndPoint(0).Y * 0.3048).ToString(CultureInfo.InvariantCulture));
                                    Str.Log.AddLine("period value is: " + y.Period + " and end parameter 1 is :" + y.GetEndParameter(0) + " and end parameter 2 is :" + y.GetEndParameter(1));
                                    double bulge = getBulge(y.GetEndParameter(0), y.GetEndParameter(1), y.Period, y.GetEndPoint(0), y.GetEndPoint(1), arc.Center, arc.Radius, -1);
                                    OpeningData.WriteLine(bulge.ToString(CultureInfo.InvariantCulture));
                                    OpeningData.WriteLine("0");
                                    // The division count comes from the floor's own "Comments"
                                    // parameter, read as a target segment length in metres. One
                                    // count line is written for each parameter of that name, so a
                                    // floor with no such parameter gets no count line for this
                                    // curve.
                                    foreach (Parameter p in mainFloor.GetOrderedParameters())
                                    {
                                        if (p.Definition.Name == "Comments")
                                        {
                                            if (!p.HasValue || string.IsNullOrEmpty(p.AsString()))
                                            {
                                                OpeningData.WriteLine("8");
                                            }
                                            else
                                            {
                                                double value1 = Convert.ToDouble(p.AsString());// retrieving the diameter value
                                                int csa = Convert.ToInt32(y.Length * 0.3048 / value1);
                                                OpeningData.WriteLine(Math.Max(csa, 8));
                                            }
                                        }
                                    }
                                    Str.Log.AddLine("Exited safely");
                                }
                                else
                                {
                                    // A non-cyclic curve writes only its start point, then "0" in
                                    // the bulge slot and another "0". Its end point is written as
                                    // the next curve's start.
                                    XYZ z = y.GetEndPoint(0);
                                    OpeningData.WriteLine((z.X * 0.3048).ToString(CultureInfo.InvariantCulture));
                                    OpeningData.WriteLine((z.Y * 0.3048).ToString(CultureInfo.InvariantCulture));
                                    OpeningData.WriteLine("0");
                                    OpeningData.WriteLine("0");
                                    foreach (Parameter p in mainFloor.GetOrderedParameters())
                                    {
                                        if (p.Definition.Name == "Comments")
                                        {
                                            if (!p.HasValue || string.IsNullOrEmpty(p.AsString()))
                                            { OpeningData.WriteLine("4"); }
                                            else
                                            {
                                                double Odiameter = Convert.ToDouble(p.AsString());
                                                // A 16.404 ft line, which is 5.0 m, with Comments
                                                // "0.5" gives 10 divisions. Straight lines are
                                                // floored at 1 division, arcs at 8, and an empty
                                                // Comments gives 4 for a line and 8 for an arc.
                                                int csa = Convert.ToInt32(y.Length * 0.3048 / Odiameter);
                                                OpeningData.WriteLine(Math.Max(csa, 1));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        OpeningsNumber++;
                    }
                    Str.Log.AddLine("Exited Loops for openings!");
                    OpeningData.Close();
                    Str.Log.AddLine("Closed the Openging file");

                    ////////////////////////////////////////////////////////////////
                    ////              END OF OPENING FILE !                    ///
                    ////////////////////////////////////////////////////////////////
                    ////////////////////////////////////////////////////////////////
                    ////              START OF SLAB FILE !                     ///
                    ////////////////////////////////////////////////////////////////
                    // Generate Slab file

                    Str.Log.AddLine("Staring slabs file!");
                    StreamWriter slab = new StreamWriter(subDirectory + "\\Slab.txt");
                    StreamWriter loadPatchFile = new StreamWriter(subDirectory + "\\Load Patch.txt");
                    // Type Parameters of Slab
                    IList<Parameter> thick = mainFloor.FloorType.GetOrderedParameters();
                    foreach (Parameter param in thick)
                    {

                        if (param.Definition.Name == "Default Thickness")
                        {
                            slab.WriteLine((param.AsDouble() * 0.3048).ToString(CultureInfo.InvariantCulture));
                            floorThickness = param.AsDouble() * 0.3048;
                            Str.Log.AddLine("default thickness is " + param.AsDouble() * 0.3048);
                        }
                    }

                    // Counts the curves of the largest contour. The loop below treats that contour
                    // as the slab outline.
                    foreach (Curve x in TotalContour[0])
                    {
                        outlineCurveCount++;
                    }
                    int n_SlabForloopCounter = 0;
                    // openingCurveCount is only raised inside the opening branch, but here slabCurveCount
                    // takes the full outline count, so the guard below never skips a curve.
                    slabCurveCount = outlineCurveCount;
                    // The header after the thickness is the curve count, a "0", and then the load
                    // flag: "1" when checkforload is set, otherwise "0".
                    slab.WriteLine(slabCurveCount);
                    slab.WriteLine("0");
                    if (checkforload)
                    {
                        slab.WriteLine("1");
                    }
                    else
                    {
                        slab.WriteLine("0");
                    }
                    Str.Log.AddLine("Entered the Loop for Slab");
                    // Writes one five-line block per outline curve, in the same layout as the
                    // opening blocks.
                    foreach (Curve x in TotalContour[0])
                    {
                        n_SlabForloopCounter++;
                        if (n_SlabForloopCounter > slabCurveCount)
                            continue;
                        if (x.IsCyclic)
                        {
                            Arc arc = (Arc)x;
                            Str.Log.AddLine("found a Cyclic curve");
                            slab.WriteLine((x.GetEndPoint(0).X * 0.3048).ToString(CultureInfo.InvariantCulture));
                            Str.Log.AddLine("starting point is : " + x.GetEndPoint(0) + " and ending point is :" + x.GetEndPoint(1));
                            slab.WriteLine((x.GetEndPoint(0).Y * 0.3048).ToString(CultureInfo.InvariantCulture));
                            Str.Log.AddLine("period value is: " + x.Period + " and end parameter 1 is :" + x.GetEndParameter(0) + " and end parameter 2 is :" + x.GetEndParameter(1));
                            // The outline uses type 1 in getBulge, so outline arcs and opening
                            // arcs are written with opposite bulge signs.
                            slab.WriteLine(getBulge(x.GetEndParameter(0), x.GetEndParameter(1), x.Period, x.GetEndPoint(0), x.GetEndPoint(1), arc.Center, arc.Radius, 1).ToString(CultureInfo.InvariantCulture));
                            slab.WriteLine("0");
                            foreach (Parameter p in mainFloor.GetOrderedParameters())
                            {
                                if (p.Definition.Name == "Comments")
                                {
                                    if (!p.HasValue || string.IsNullOrEmpty(p.AsString()))
                                    {
                                        slab.WriteLine("8");
                                    }
                                    else
                                    {
                                        double Odiameter = Convert.ToDouble(p.AsString());
                                        int csa = Convert.ToInt32(x.Length * 0.3048 / Odiameter);
                                        slab.WriteLine(Math.Max(csa, 8));
                                    }
                                }
                            }
                            Str.Log.AddLine("Exited safely");
                        }
                        else
                        {
                            XYZ p = x.GetEndPoint(0);
                            // The custom format writes plain fixed-point digits and never exponent
                            // notation, so near-zero coordinates such as 1e-10 come out as digits.
                            // The arc branch above uses the default format instead.
                            slab.WriteLine((p.X * 0.3048).ToString("0.#################", CultureInfo.InvariantCulture));
                            slab.WriteLine((p.Y * 0.3048).ToString("0.#################", CultureInfo.InvariantCulture));
                            slab.WriteLine("0");
                            slab.WriteLine("0");
                            foreach (Parameter pp in mainFloor.GetOrderedParameters())
                            {
                                if (pp.Definition.Name == "Comments")
                                {
                                    if (!pp.HasValue || string.IsNullOrEmpty(pp.AsString()))
                                    {
                                        slab.WriteLine("4");
                                    }
                                    else
                                    {
                                        double Odiameter = Convert.ToDouble(pp.AsString());
                                        int csa = Convert.ToInt32(x.Length * 0.3048 / Odiameter);
                                        slab.WriteLine(Math.Max(csa, 1));
                                    }
                                }
                            }
                        }
                    }
                    Str.Log.AddLine("Exited the Loop for Slab");

                    // Load wcasing of slab

                    List<AreaLoad> allAreaLoads = new List<AreaLoad>();
                    foreach (AreaLoad coll in AreaLoadCollection)
                    {
                        allAreaLoads.Add(coll);
                    }
                    Str.Log.AddLine("Area loads count is : " + allAreaLoads.Count);
                    // Registers each load case name on the level. This runs once per pass over a
                    // level.
                    foreach (LoadCase lc in LC_Collector)
                    {
                        level.addLoadCase(lc.Name);
                    }
                    // Only loads with no host element qualify, and only when the Z of their first
                    // reference point equals the level elevation exactly. A load drawn 1e-6 ft off
                    // the level is left out.
                    foreach (AreaLoad x in AreaLoadCollection)
                    {
                        if (x.HostElement != null) { continue; }
                        Str.Log.AddLine("elevation of current level is : " + level.elevation);
                        Str.Log.AddLine("elevation of current load is : " + x.GetRefPoint(0).Z);
                        if (x.GetRefPoint(0).Z == level.elevation)
                        {
                            level.AreaLoads.Add(x);
                        }
                    }
                    Str.Log.AddLine("area loads collected ! and count is :" + level.AreaLoads.Count);
                    // Load Patch.txt is always created. It stays empty when the level has no free
                    // area loads; otherwise it holds the patch count followed by each patch's
                    // ToString text from the level.
                    if (level.AreaLoads.Count != 0)
                    {
                        Str.Log.AddLine("area loads collected !");
                        level.CreateAreaLoads();
                        Str.Log.AddLine("area load patches created");
                        loadPatchFile.WriteLine(level.patchloads.Count);
                        Str.Log.AddLine("area loads count is " + level.patchloads.Count);
                        foreach (Str.PatchLoad pl in level.patchloads)
                        {
                            loadPatchFile.Write(pl.ToString());
                            Str.Log.AddLine(pl.ToString());
                        }
                        loadPatchFile.Close();
                    }
                    else { loadPatchFile.Close(); }
                    Str.Log.AddLine("pach load file closed");
                    // After the outline blocks, Slab.txt gets a "0", then at least one line per
                    // load case in collector order.
                    slab.WriteLine("0");
                    bool exists = false;
                    foreach (LoadCase lc in LC_Collector)
                    {
                        exists = false;
                        foreach (AreaLoad Al in allAreaLoads)
                        {
                            // Matching uses the analytical model's Id, not the floor's. Each
                            // matching load writes its own line and a case with no match writes
                            // "0". With two load cases and one hosted load on the first case, the
                            // lines are that load's value followed by "0".
                            if (Al.HostElementId == Floor_Base1.Id)
                                if (Al.LoadCaseName == lc.Name)
                                {
                                    // The Z component of the load's first force vector is divided
                                    // by 3048 before it is written.
                                    slab.WriteLine((Al.ForceVector1.Z / 3048).ToString(CultureInfo.InvariantCulture));
                                    Str.Log.AddLine("found area load");
                                    exists = true;
                                }
                        }
                        if (!exists)
                        {
                            slab.WriteLine("0");
                        }
                    }
                    slab.Close();
                    Str.Log.AddLine("Closed the Slab file!");

                }
                else
                {
                    // Single-contour branch: same Slab.txt and Load Patch.txt layout as above, but
                    // no Opening.txt is written.
                    Str.Log.AddLine("Staring slabs file!");
                    StreamWriter slab = new StreamWriter(subDirectory + "\\Slab.txt");
                    StreamWriter loadPatchFile = new StreamWriter(subDirectory + "\\Load Patch.txt");
                    // Type Parameters of Slab
                    IList<Parameter> thick = mainFloor.FloorType.GetOrderedParameters();
                    foreach (Parameter param in thick)
                    {

                        if (param.Definition.Name == "Default Thickness")
                        {
                            slab.WriteLine((param.AsDouble() * 0.3048).ToString(CultureInfo.InvariantCulture));
                            floorThickness = param.AsDouble() * 0.3048;
                            Str.Log.AddLine("default thickness is " + param.AsDouble() * 0.3048);
                        }
                    }

                    foreach (Curve x in TotalContour[0])
                    {
                        outlineCurveCount++;
                    }
                    int n_SlabForloopCounter = 0;
                    // openingCurveCount stays 0 in this branch, because it is only raised while writing
                    // openings, so every outline curve is written.
                    slabCurveCount = outlineCurveCount - openingCurveCount;
                    slab.WriteLine(slabCurveCount);
                    slab.WriteLine("0");
                    if (checkforload)
                    {
                        slab.WriteLine("1");
                    }
                    else
                    {
                        slab.WriteLine("0");
                    }
                    foreach (Curve x in TotalContour[0])
                    {
                        n_SlabForloopCounter++;
                        if (n_SlabForloopCounter > slabCurveCount)
                            continue;
                        if (x.IsCyclic)
                        {
                            Arc arc = (Arc)x;
                            Str.Log.AddLine("found a Cyclic curve");
                            slab.WriteLine((x.GetEndPoint(0).X * 0.3048).ToString(CultureInfo.InvariantCulture));
                            Str.Log.AddLine("starting point is : " + x.GetEndPoint(0) + " and ending point is :" + x.GetEndPoint(1));
                            slab.WriteLine((x.GetEndPoint(0).Y * 0.3048).ToString(CultureInfo.InvariantCulture));
                            Str.Log.AddLine("period value is: " + x.Period + " and end parameter 1 is :" + x.GetEndParameter(0) + " and end parameter 2 is :" + x.GetEndParameter(1));
                            slab.WriteLine(getBulge(x.GetEndParameter(0), x.GetEndParameter(1), x.Period, x.GetEndPoint(0), x.GetEndPoint(1), arc.Center, arc.Radius, 1).ToString(CultureInfo.InvariantCulture));
                            slab.WriteLine("0");
                            foreach (Parameter p in mainFloor.GetOrderedParameters())
                            {
                                if (p.Definition.Name == "Comments")
                                {
                                    if (!p.HasValue || string.IsNullOrEmpty(p.AsString()))
                                    {
                                        slab.WriteLine("8");
                                    }
                                    else
                                    {
                                        double Odiameter = Convert.ToDouble(p.AsString());
                                        int csa = Convert.ToInt32(x.Length * 0.3048 / Odiameter);
                                        slab.WriteLine(Math.Max(csa, 8));
                                    }
                                }
                            }
                            Str.Log.AddLine("Exited safely");
                        }
                        else
                        {
                            XYZ p = x.GetEndPoint(0);
                            slab.WriteLine((p.X * 0.3048).ToString("0.#################", CultureInfo.InvariantCulture));
                            slab.WriteLine((p.Y * 0.3048).ToString("0.#################", CultureInfo.InvariantCulture));
                            slab.WriteLine("0");
                            slab.WriteLine("0");
                            foreach (Parameter pp in mainFloor.GetOrderedParameters())
                            {
                                if (pp.Definition.Name == "Comments")
                                {
                                    if (!pp.HasValue || string.IsNullOrEmpty(pp.AsString()))
                                    {
                                        slab.WriteLine("4");
                                    }
                                    else
                                    {
                                        double Odiameter = Convert.ToDouble(pp.AsString());
                                        // For a straight line the distance between the end points
                                        // equals Length, so this count matches the one from the
                                        // multi-contour branch.
                                        XYZ chord = x.GetEndPoint(0) - x.GetEndPoint(1);
                                        int csa = Convert.ToInt32(chord.GetLength() * 0.3048 / Odiameter);
                                        slab.WriteLine(Math.Max(csa, 1));
                                    }
                                }
                            }
                        }
                    }
                    Str.Log.AddLine("Exited the Loop for Slab");
                    // Load wcasing of slab

                    List<AreaLoad> allAreaLoads = new List<AreaLoad>();
                    foreach (AreaLoad coll in AreaLoadCollection)
                    {
                        allAreaLoads.Add(coll);
                    }
                    Str.Log.AddLine("Area loads count is : " + allAreaLoads.Count);
                    foreach (LoadCase lc in LC_Collector)
                    {
                        level.addLoadCase(lc.Name);
                    }
                    foreach (AreaLoad x in AreaLoadCollection)
                    {
                        if (x.HostElement != null) { continue; }
                        Str.Log.AddLine("elevation of current level is : " + level.elevation);
                        Str.Log.AddLine("elevation of current load is : " + x.GetRefPoint(0).Z);
                        if (x.GetRefPoint(0).Z == level.elevation)
                        {
                            level.AreaLoads.Add(x);
                        }
                    }
                    Str.Log.AddLine("area loads collected ! and count is :" + level.AreaLoads.Count);
                    if (level.AreaLoads.Count != 0)
                    {
                        Str.Log.AddLine("area loads collected !");
                        level.CreateAreaLoads();
                        Str.Log.AddLine("area load patches created");
                        loadPatchFile.WriteLine(level.patchloads.Count);
                        Str.Log.AddLine("area loads count is " + level.patchloads.Count);
                        foreach (Str.PatchLoad pl in level.patchloads)
                        {
                            loadPatchFile.Write(pl.ToString());
                            Str.Log.AddLine(pl.ToString());
                        }
                        loadPatchFile.Close();
                    }
                    else { loadPatchFile.Close(); }
                    Str.Log.AddLine("pach load file closed");
                    slab.WriteLine("0");
                    bool exists = false;
                    foreach (LoadCase lc in LC_Collector)
                    {
                        exists = false;
                        foreach (AreaLoad Al in allAreaLoads)
                        {
                            if (Al.HostElementId == Floor_Base1.Id)
                                if (Al.LoadCaseName == lc.Name)
                                {
                                    slab.WriteLine((Al.ForceVector1.Z / 3048).ToString(CultureInfo.InvariantCulture));
                                    Str.Log.AddLine("found area load");
                                    exists = true;
                                }
                        }
                        if (!exists)
                        {
                            slab.WriteLine("0");
                        }
                    }
                    slab.Close();
                    Str.Log.AddLine("Closed the Slab file!");
                }
                Str.Log.AddLine("Drop file Created");
                // Both drop files are created for every level, even one without drops.
                StreamWriter drops = new StreamWriter(subDirectory + "\\Drops.txt");
                StreamWriter dropsCondition = new StreamWriter(subDirectory + "\\DropsCondition.txt");
                /////////////////////////////////////////////////////////////
                /// Generate Drops files
                string dropsText = "";
                string conditionsText = "";
                // With no drops, each file holds just "0".
                if (level.DropsList.Length == 0)
                {
                    Str.Log.AddLine("No Drops Found");
                    drops.WriteLine("0");
                    drops.Close();
                    dropsCondition.WriteLine("0");
                    dropsCondition.Close();
                    Str.Log.AddLine("File Closed");
                }
                else
                {
                    // Both texts start with the drop count. conditionsText then gets a 1-based
                    // drop number, the Young modulus lines and two condition flags for each drop.
                    dropsText += level.DropsList.Length + "\r\n";
                    conditionsText += level.DropsList.Length + "\r\n";
                    int indexDrop = 0;
                    int indexDrop2 = 1;
                    foreach (Floor y in level.DropsList)
                    {
                        conditionsText += indexDrop2 + "\r\n";
                        indexDrop2++;

                        // Follows the chain from material Id to Material, to its structural asset
                        // Id, to the PropertySetElement, and then to its "Young modulus"
                        // parameter. A drop with several such materials adds several lines and one
                        // with none adds no line, so the condition record lengths can vary.
                        foreach (ElementId id in y.GetMaterialIds(false))
                        {
                            foreach (Material m in materialsCollector)
                            {
                                if (m.Id == id)
                                {
                                    ElementId id_Asset = m.StructuralAssetId;
                                    foreach (PropertySetElement pse in propertiesSetesCollector)
                                    {
                                        if (pse.Id == id_Asset)
                                        {
                                            ParameterSet ps = pse.Parameters;
                                            foreach (Parameter p in ps)
                                            {
                                                if (p.Definition.Name == "Young modulus")
                                                {
                                                    // The raw parameter value divided by 3048 is
                                                    // written.
                                                    conditionsText += (p.AsDouble() / 3048).ToString(CultureInfo.InvariantCulture) + "\r\n";
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        Str.Log.AddLine("Drop found");
                        int XX = 0;
                        int YY = 0;
                        // Needs at least two analytical curves. XX and YY are the truncated
                        // lengths of the first two curves in feet, floored at 4: 10.6 gives 10 and
                        // 2.5 gives 4.
                        IList<Curve> Curves = y.GetAnalyticalModel().GetCurves(AnalyticalCurveType.RawCurves);
                        XX = Math.Max(4, (int)Curves[0].Length);
                        YY = Math.Max(4, (int)Curves[1].Length);
                        // Each drop vertex is "0" followed by the start point's X and Y in metres.
                        // A closing "0" follows the last vertex.
                        foreach (Curve cur in Curves)
                        {
                            dropsText += "0\r\n";
                            dropsText += (cur.GetEndPoint(0).X * 0.3048).ToString(CultureInfo.InvariantCulture) + "\r\n";
                            dropsText += (cur.GetEndPoint(0).Y * 0.3048).ToString(CultureInfo.InvariantCulture) + "\r\n";
                        }
                        dropsText += "0\r\n";
                        Str.Log.AddLine("exted drop coordinates and they are : " + dropsText);
                        IList<Parameter> param = y.FloorType.GetOrderedParameters();
                        foreach (Parameter p in param)
                        {
                            if (p.Definition.Name == "Default Thickness")
                            {
                                // Both branches write the same thickness difference and sign flag.
                                // They differ only in the final condition value, which is 2 when
                                // DropsDirection at this drop's index is 1 and 1 otherwise.
                                // DropsDirection must therefore have at least one entry per drop.
                                if (level.DropsDirection[indexDrop] == 1)
                                {
                                    // The absolute difference from the slab thickness is written.
                                    // With a 0.2 m slab and a 0.5 m drop it is 0.3 and the sign
                                    // flag is 1, while a 0.15 m drop gives 0.05 and -1. Equal
                                    // thicknesses give 0 and -1.
                                    dropsText += Math.Abs(-1 * (floorThickness - p.AsDouble() * 0.3048)).ToString(CultureInfo.InvariantCulture) + "\r\n";
                                    Str.Log.AddLine("found thickness = " + p.AsDouble() * 0.3048);
                                    if (floorThickness - p.AsDouble() * 0.3048 < 0)
                                        conditionsText += 1 + "\r\n";
                                    else
                                        conditionsText += -1 + "\r\n";

                                    conditionsText += 2 + "\r\n";
                                }
                                else
                                {
                                    dropsText += Math.Abs(-1 * (floorThickness - p.AsDouble() * 0.3048)).ToString(CultureInfo.InvariantCulture) + "\r\n";
                                    Str.Log.AddLine("found thickness = " + p.AsDouble() * 0.3048);
                                    if (floorThickness - p.AsDouble() * 0.3048 < 0)
                                        conditionsText += 1 + "\r\n";
                                    else
                                        conditionsText += -1 + "\r\n";

                                    conditionsText += 1 + "\r\n";
                                }
                            }
                        }
                        dropsText += XX + "\r\n";
                        dropsText += YY + "\r\n";
                        indexDrop++;
                    }
                    drops.Write(dropsText);
                    drops.Close();
                    dropsCondition.Write(conditionsText);
                    dropsCondition.Close();
                }
                // Only the level within 0.00001 of zero elevation gets soil files, written into
                // the same folder as its slab files.
                if (Math.Abs(level.elevation) < 0.00001)
                {
                    Str.Log.AddLine("found level 0");
                    Generate_SoilSupport(subDirectory, mainFloor, BM_Collector, N1Soil);
                }
            }
        }

        /// <summary>
        /// Sorts contours by descending enclosed area. Equal areas still return 1 and never 0, so
        /// the order between two equal loops is not defined.
        /// </summary>
        private static int CompareByArea(Curve[] x, Curve[] y)
        {
            if (Area(x) > Area(y))
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// Shoelace sum over each edge, (x0 - x1)(y0 + y1), halved and made absolute, in square
        /// feet. For the unit square (0,0), (1,0), (1,1), (0,1), the terms are 0, 0, 2 and 0,
        /// giving area 1. Arcs are replaced by 180 chords.
        /// </summary>
        private static double Area(Curve[] x)
        {
            double area = 0;
            foreach (Curve i in x)
            {
                if (!i.IsCyclic)
                {
                    area += (i.GetEndPoint(0).X - i.GetEndPoint(1).X) * (i.GetEndPoint(0).Y + i.GetEndPoint(1).Y);

                }
                else
                {
                    Arc arc = (Arc)i;
                    // A bulge is tan(sweep/4), so Atan(bulge)·4 is the sweep in radians, and
                    // dividing by 180 gives one chord step. For a quarter arc the bulge 0.4142
                    // gives a sweep of 1.5708 and a step of 0.008727.
                    double chordAngle = Math.Atan(getBulge(i.GetEndParameter(0), i.GetEndParameter(1), i.Period, i.GetEndPoint(0), i.GetEndPoint(1), arc.Center, arc.Radius, 1)) * 4 / 180;
                    for (int w = 0; w < 180; w++)
                    {
                        // The start angle is the Atan of the start point's offset from the centre,
                        // plus π when the start lies left of the centre, so the angle covers the
                        // full circle. A start directly above or below the centre divides by zero,
                        // and Atan of that infinity gives ±π/2.
                        double startAngle = ((i.GetEndPoint(0).X - arc.Center.X) >= 0 ? Math.Atan((i.GetEndPoint(0).Y - arc.Center.Y) / (i.GetEndPoint(0).X - arc.Center.X)) : (Math.PI + Math.Atan((i.GetEndPoint(0).Y - arc.Center.Y) / (i.GetEndPoint(0).X - arc.Center.X)))) + chordAngle * (w - 1);
                        double endAngle = ((i.GetEndPoint(0).X - arc.Center.X) >= 0 ? Math.Atan((i.GetEndPoint(0).Y - arc.Center.Y) / (i.GetEndPoint(0).X - arc.Center.X)) : (Math.PI + Math.Atan((i.GetEndPoint(0).Y - arc.Center.Y) / (i.GetEndPoint(0).X - arc.Center.X)))) + chordAngle * w;
                        double x0 = arc.Center.X + arc.Radius * Math.Cos(startAngle);
                        double y0 = arc.Center.Y + arc.Radius * Math.Sin(startAngle);
                        double x1 = arc.Center.X + arc.Radius * Math.Cos(endAngle);
                        double y1 = arc.Center.Y + arc.Radius * Math.Sin(endAngle);
                        area += (x0 - x1) * (y0 + y1);
                    }
                }
            }
            return Math.Abs(area) / 2;
        }
        /// <summary>
        /// Writes $Soil$ into folder r and, when mass elements exist, also Soil supports.txt. The
        /// grid extents come from the floor's analytical curves and the layers from masses found in
        /// fec. Both grid counts are divided by N1Soil parsed with the current culture.
        /// </summary>
        private static void Generate_SoilSupport(string r, Floor flo, FilteredElementCollector fec, string N1Soil)
        {

            Str.Log.AddLine("check 1 entered generate soil file");
            ICollection<ElementId> elementIds = new List<ElementId>();
            // The Id list is only used for a log count. The search below walks fec directly.
            elementIds = fec.ToElementIds();
            Str.Log.AddLine("collection count is :" + elementIds.Count);
            List<Element> allElements = new List<Element>();
            List<ElementId> Generic_ID = new List<ElementId>();
            List<ElementId> Generic_Type_ID = new List<ElementId>();
            // A soil layer is any element in the "Mass" category with a "Height" parameter.
            // Elements without a category are skipped before the name is read.
            foreach (Element e in fec)
            {
                if (e.Category == null)
                { continue; }
                if (e.Category.Name == "Mass")
                {
                    foreach (Parameter o in e.Parameters)
                    {
                        if (o.Definition.Name == "Height")
                        {
                            allElements.Add(e);
                            // Generic_ID and Generic_Type_ID grow together, so index i of one
                            // always pairs with index i of the other. The Id check keeps a mass
                            // from being listed twice if it has more than one "Height" parameter.
                            if (Generic_ID.Count == 0)
                            {
                                Generic_ID.Add(e.Id);
                                Generic_Type_ID.Add(e.GetTypeId());
                            }
                            else
                            {
                                bool add = true;
                                foreach (ElementId i in Generic_ID)
                                {
                                    if (i == e.Id)
                                    { add = false; }
                                }
                                if (add)
                                {
                                    Generic_ID.Add(e.Id);
                                    Generic_Type_ID.Add(e.GetTypeId());
                                }
                            }
                        }
                    }
                }
            }

            // Sets the shared Str.SoilExist flag only when at least one mass was found. With no
            // masses, only $Soil$ is written, holding a single default layer.
            if (Generic_ID.Count != 0)
            {
                Str.SoilExist = true;
                StreamWriter Soil = new StreamWriter(r + "\\$Soil$");
                StreamWriter SoilSupport = new StreamWriter(r + "\\Soil supports.txt");
                // Soil Support Scope
                IList<Curve> allCurves1 = flo.GetAnalyticalModel().GetCurves(AnalyticalCurveType.RawCurves);
                List<double> X = new List<double>();
                List<double> Y = new List<double>();
                foreach (Curve i in allCurves1)
                {
                    X.Add(i.GetEndPoint(0).X);
                    Y.Add(i.GetEndPoint(0).Y);
                }
                X.Sort();
                Y.Sort();
                double X1 = X[0] * 0.3048;
                double X2 = X[X.Count - 1] * 0.3048;
                double Y1 = Y[0] * 0.3048;
                double Y2 = Y[Y.Count - 1] * 0.3048;
                // Soil supports.txt holds one support: each of four corners as "0", X, Y, going
                // (X2,Y2), (X1,Y2), (X1,Y1), (X2,Y1), then "0", "-17" and the two grid counts.
                SoilSupport.WriteLine("1");

                // The int cast truncates only the width before dividing by N1Soil. A 12.7 m width
                // with N1Soil "1" gives 12, and with "2" gives 6.
                SoilSupport.WriteLine(
                    "0" + "\r\n" +
                    X2.ToString(CultureInfo.InvariantCulture) + "\r\n" +
                    Y2.ToString(CultureInfo.InvariantCulture) + "\r\n" +
                    "0" + "\r\n" +
                    X1.ToString(CultureInfo.InvariantCulture) + "\r\n" +
                    Y2.ToString(CultureInfo.InvariantCulture) + "\r\n" +
                    "0" + "\r\n" +
                    X1.ToString(CultureInfo.InvariantCulture) + "\r\n" +
                    Y1.ToString(CultureInfo.InvariantCulture) + "\r\n" +
                    "0" + "\r\n" +
                    X2.ToString(CultureInfo.InvariantCulture) + "\r\n" +
                    Y1.ToString(CultureInfo.InvariantCulture) + "\r\n" +
                    "0" + "\r\n" +
                    "-17" + "\r\n" +
                    ((int)(-X1 + X2) / Convert.ToDouble(N1Soil)).ToString(CultureInfo.InvariantCulture) + "\r\n" +
                    ((int)(-Y1 + Y2) / Convert.ToDouble(N1Soil)).ToString(CultureInfo.InvariantCulture) + "\r\n"
                    );

                // Soil Data output//////////
                string output = "";
                Str.Log.AddLine("check 2, Soil count is :" + Generic_ID.Count);
                double PSoil = 0;
                double YSoil = 0;
                double H = 0;
                double Offset = 0;
                List<layer> lyrs = new List<layer>();
                // H, Offset, YSoil and PSoil are declared outside this loop. A mass missing one of
                // these parameters therefore inherits the previous layer's value, or 0 for the
                // first layer.
                for (int i = 0; i < Generic_ID.Count; i++)
                {
                    foreach (Element el in fec)
                    {
                        if (el.Id == Generic_ID[i])
                        {
                            ParameterSet ps = el.Parameters;
                            foreach (Parameter p in ps)
                            {
                                if (p.Definition.Name == "Height")
                                {
                                    Str.Log.AddLine("check 3--");
                                    H = p.AsDouble() * 0.3048;
                                    Str.Log.AddLine("found h and elem ID is : " + el.Id);
                                }
                            }
                            foreach (Parameter p in ps)
                            {
                                if (p.Definition.Name == "Offset from Host")
                                {
                                    Str.Log.AddLine("check 3--");
                                    Offset = p.AsDouble() * 0.3048;
                                    Str.Log.AddLine("found o and elem ID is : " + el.Id);
                                }
                            }
                        }

                    }
                    foreach (Element el in fec)
                    {
                        if (el.Id == Generic_Type_ID[i])
                        {
                            ParameterSet ps = el.Parameters;
                            foreach (Parameter p in ps)
                            {
                                if (p.Definition.Name == "Y")
                                {
                                    // Y and P Ratio are read from the type's display strings and
                                    // parsed with the current culture, so the text must be a plain
                                    // number in that culture.
                                    YSoil = Convert.ToDouble(p.AsValueString());
                                    Str.Log.AddLine("found y and elem ID is : " + el.Id);
                                }
                            }
                            foreach (Parameter p in ps)
                            {
                                if (p.Definition.Name == "P Ratio")
                                {
                                    PSoil = Convert.ToDouble(p.AsValueString());
                                    Str.Log.AddLine("found p and elem Id is : " + el.Id);

                                }
                            }
                        }

                    }
                    lyrs.Add(new layer(YSoil, PSoil, H, Offset));
                }

                // Layers are ordered by absolute offset from host. Offsets -3, 0.5 and 1 come out
                // as 0.5, 1, -3.
                lyrs.Sort(compare);

                // Each layer's height in the array is replaced by the running total, so heights 2,
                // 3, 1.5 become depths 2, 5, 6.5. Only the array copy changes, and output is built
                // from it.
                double YY = 0;
                layer[] SoilArray = lyrs.ToArray();
                for (int i = 0; i < lyrs.Count; i++)
                {
                    YY += SoilArray[i].h;
                    SoilArray[i].h = YY;
                }
                foreach (layer l in SoilArray)
                {
                    output += l.ToString();
                }

                // The header is the layer count, 17, and then 1 for a single layer or 12 for
                // several. The next line holds the two grid counts, then one "h y p" line per
                // layer, and last the full width and depth in metres.
                if (lyrs.Count == 1)
                {
                    Soil.WriteLine(lyrs.Count + " " + 17 + " " + 1);
                }
                else
                {
                    Soil.WriteLine(lyrs.Count + " " + 17 + " " + 12);
                }
                Soil.WriteLine(((int)(-X1 + X2) / Convert.ToDouble(N1Soil)).ToString(CultureInfo.InvariantCulture) + " " + ((int)(-Y1 + Y2) / Convert.ToDouble(N1Soil)).ToString(CultureInfo.InvariantCulture));
                Str.Log.AddLine("check 3 for soils file");
                Str.Log.AddLine("file output :");
                Str.Log.AddLine(output);
                Str.Log.AddLine("End of output for soil");
                Soil.Write(output);
                Soil.WriteLine((-X1 + X2).ToString(CultureInfo.InvariantCulture) + " " + (-Y1 + Y2).ToString(CultureInfo.InvariantCulture));
                Soil.Close();
                SoilSupport.Close();
            }
            else
            {
                // No masses were found, so the layer loop below does not run and only the fixed
                // default layer is written. The header is therefore "1 17 1".
                StreamWriter Soil = new StreamWriter(r + "\\$Soil$");
                IList<Curve> allCurves1 = flo.GetAnalyticalModel().GetCurves(AnalyticalCurveType.RawCurves);
                List<double> X = new List<double>();
                List<double> Y = new List<double>();
                foreach (Curve i in allCurves1)
                {
                    X.Add(i.GetEndPoint(0).X);
                    Y.Add(i.GetEndPoint(0).Y);
                }
                X.Sort();
                Y.Sort();
                double X1 = X[0] * 0.3048;
                double X2 = X[X.Count - 1] * 0.3048;
                double Y1 = Y[0] * 0.3048;
                double Y2 = Y[Y.Count - 1] * 0.3048;
                string output = "";
                Str.Log.AddLine("check 2, Soil count is :" + Generic_ID.Count);
                double PSoil = 0;
                double YSoil = 0;
                double H = 0;
                double Offset = 0;
                List<layer> lyrs = new List<layer>();
                for (int i = 0; i < Generic_ID.Count; i++)
                {
                    foreach (Element el in fec)
                    {
                        if (el.Id == Generic_ID[i])
                        {
                            ParameterSet ps = el.Parameters;
                            foreach (Parameter p in ps)
                            {
                                if (p.Definition.Name == "Height")
                                {
                                    Str.Log.AddLine("check 3--");
                                    H = p.AsDouble() * 0.3048;
                                    Str.Log.AddLine("found h and elem ID is : " + el.Id);
                                }
                            }
                            foreach (Parameter p in ps)
                            {
                                if (p.Definition.Name == "Offset from Host")
                                {
                                    Str.Log.AddLine("check 3--");
                                    Offset = p.AsDouble() * 0.3048;
                                    Str.Log.AddLine("found o and elem ID is : " + el.Id);
                                }
                            }
                        }

                    }
                    foreach (Element el in fec)
                    {
                        if (el.Id == Generic_Type_ID[i])
                        {
                            ParameterSet ps = el.Parameters;
                            foreach (Parameter p in ps)
                            {
                                if (p.Definition.Name == "Y")
                                {
                                    YSoil = Convert.ToDouble(p.AsValueString());
                                    Str.Log.AddLine("found y and elem ID is : " + el.Id);
                                }
                            }
                            foreach (Parameter p in ps)
                            {
                                if (p.Definition.Name == "P Ratio")
                                {
                                    PSoil = Convert.ToDouble(p.AsValueString());
                                    Str.Log.AddLine("found p and elem Id is : " + el.Id);
                                }
                            }
                        }

                    }
                    lyrs.Add(new layer(YSoil, PSoil, H, Offset));
                }
                // The fixed layer is passed as y = 1500, p = 0.3, h = 100 and o = 0. After the
                // running sum its depth stays 100.
                lyrs.Add(new layer(1500, 0.3, 100, 0));

                double YY = 0;
                layer[] SoilArray = lyrs.ToArray();
                for (int i = 0; i < lyrs.Count; i++)
                {
                    YY += SoilArray[i].h;
                    SoilArray[i].h = YY;
                }
                foreach (layer l in SoilArray)
                {
                    output += l.ToString();
                }
                if (lyrs.Count == 1)
                {
                    Soil.WriteLine(lyrs.Count + " " + 17 + " " + 1);
                }
                else
                {
                    Soil.WriteLine(lyrs.Count + " " + 17 + " " + 12);
                }
                Soil.WriteLine(((int)(-X1 + X2) / Convert.ToDouble(N1Soil)).ToString(CultureInfo.InvariantCulture) + " " + ((int)(-Y1 + Y2) / Convert.ToDouble(N1Soil)).ToString(CultureInfo.InvariantCulture));
                Str.Log.AddLine("check 3 for soils file");
                Str.Log.AddLine("file output :");
                Str.Log.AddLine(output);
                Str.Log.AddLine("End of output for soil");
                Soil.Write(output);
                Soil.WriteLine((-X1 + X2).ToString(CultureInfo.InvariantCulture) + " " + (-Y1 + Y2).ToString(CultureInfo.InvariantCulture));
                Soil.Close();
            }
        }
        /// <summary>
        /// One soil layer. Its fields y, p, h and o are filled by the constructor in that order.
        /// After the running sum in Generate_SoilSupport, h holds a cumulative depth rather than a
        /// single thickness.
        /// </summary>
        private struct layer
        {
            public double y;
            public double p;
            public double h;
            public double o;
            public layer(double YoungsModolus, double poissonsRatio, double Height, double Offset)
            { y = YoungsModolus; p = poissonsRatio; h = Height; o = Offset; }
            /// <summary>
            /// Writes h, y and p separated by spaces and ended with CRLF. The offset o only affects
            /// sorting and is never written.
            /// </summary>
            public override string ToString()
            {
                return h.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture) + " " + p.ToString(CultureInfo.InvariantCulture) + "\r\n";
            }
        }
        /// <summary>
        /// Orders layers by ascending absolute offset. It never returns 0, so layers with equal
        /// offsets keep no defined order.
        /// </summary>
        private static int compare(layer x, layer y)
        {
            if (Math.Abs(x.o) < Math.Abs(y.o))
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// The below code snippet will return the bulge value the input will be also snippet of it 
        /// </summary>
        /// <param name="PARStart"></param>
        /// <param name="PAREnd"></param>
        /// <param name="Period"></param>
        /// <param name="Start"></param>
        /// <param name="End"></param>
        /// <param name="Center"></param>
        /// <param name="r"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static double getBulge(double PARStart, double PAREnd, double Period, XYZ Start, XYZ End, XYZ Center, double r, int type)
        {
            // Returns a bulge, the sagitta divided by half the chord, so that bulge =
            // tan(sweep/4), with its sign set by type and by which side of the Start→End line the
            // centre lies on. The ratio 2·(PAREnd − PARStart)/Period picks the case: 1 is a half
            // circle, above 1 a major arc, below 1 a minor arc.
            Str.Log.AddLine("parend = " + PAREnd + "/// parStart = " + PARStart + " /// period = " + Period);
            Str.Log.AddLine("choosing value : " + (2 * (PAREnd - PARStart) / Period));
            // Half circle within 1e-14: the centre lies on the chord, so the result is ±1 rounded
            // to five places. For start (1,0), end (-1,0), centre (0,0) and r = 1, the projection
            // is 0 and the bulge is 2·type·1/2 = type.
            if (Math.Abs(1-2 * (PAREnd - PARStart) / Period) < 0.00000000000001)
            {
                Str.Log.AddLine("parend = " + PAREnd + "/// parStart = " + PARStart + " /// period = " + Period);
                Str.Log.AddLine("(2 * (PAREnd - PARStart)) / Period > 1 ==> is true");
                // Signed distance from the centre to the line through Start and End, from the
                // two-point line formula divided by the chord length.
                double Projection = ((End.Y - Start.Y) * Center.X - (End.X - Start.X) * Center.Y + End.X * Start.Y - End.Y * Start.X) / Math.Abs((Start - End).GetLength());
                Str.Log.AddLine("projection = " + Projection + " and radius = " + r);
                double bulge = (2 * type * (Math.Abs(Projection) + r)) / Math.Abs((Start - End).GetLength());
                Str.Log.AddLine("internal Pulge = " + bulge);
                return Math.Round(bulge, 5);
            }
            else if ((2 * (PAREnd - PARStart)) / Period > 1)
            {
                Str.Log.AddLine("(2 * (PAREnd - PARStart)) / Period > 1 ==> is true");
                // Major arc: the sagitta is distance plus radius. A 270° arc with r = 1 and chord
                // √2 gives 2·(0.7071 + 1)/1.4142 = 2.4142, which is tan 67.5°.
                double Projection = ((End.Y - Start.Y) * Center.X - (End.X - Start.X) * Center.Y + End.X * Start.Y - End.Y * Start.X) / Math.Abs((Start - End).GetLength());
                Str.Log.AddLine("projection = " + Projection + " and radius = " + r);
                double bulge = (2 * type * Math.Sign(Projection) * (Math.Abs(Projection) + r)) / Math.Abs((Start - End).GetLength());
                Str.Log.AddLine("internal Pulge = " + bulge);
                return bulge;
            }
            else
            {
                Str.Log.AddLine("(2 * (PAREnd - PARStart)) / Period > 1 ==> is false");
                // Minor arc: the sagitta is radius minus distance, and |Projection| − r is
                // negative, which reverses the sign. For a quarter arc from (1,0) to (0,1) about
                // the origin, the projection is −0.7071 and the bulge is
                // 2·type·(−1)·(−0.2929)/1.4142 = 0.4142·type.
                double Projection = ((End.Y - Start.Y) * Center.X - (End.X - Start.X) * Center.Y + End.X * Start.Y - End.Y * Start.X) / Math.Abs((Start - End).GetLength());
                Str.Log.AddLine("projection = " + Projection + " and radius = " + r);
                double bulge = (2 * type * Math.Sign(Projection) * (Math.Abs(Projection) - r)) / Math.Abs((Start - End).GetLength());
                Str.Log.AddLine("internal Pulge = " + bulge);
                return bulge;
            }
        }
    }
}
