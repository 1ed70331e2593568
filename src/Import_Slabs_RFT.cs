/*
 * Reads a slab reinforcement text file chosen by the user and adds area reinforcement to Revit
 * floors whose "Level" parameter text matches a level name listed in the file. The first line
 * holds comma-separated level names, and each later line holds one number; a single running index
 * walks those numbers in a fixed order for each matching floor: four corner points, four layer
 * entries, then extra rectangles with their own corner points and layer entries. The last two
 * lines are read apart from that walk as the top and bottom cover values. Every model change,
 * including the new bar, hook, cover and area reinforcement types, happens inside one transaction,
 * which is committed at the end or rolled back when no file is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using System.Windows;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Binding = Autodesk.Revit.DB.Binding;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.DB.Visual;
namespace DradaTec
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so Execute must
    /// start and commit its own, as it does with trans.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public class import_slabs_RFT : IExternalCommand
    {
        /// <summary>
        /// Runs the whole import in a single pass and returns Cancelled only when the dialog yields
        /// no file. No exception is caught here, so a malformed line, a missing line or a failing
        /// API call ends the command with an exception before Commit is reached.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Autodesk.Revit.DB.Document doc = uiDoc.Document;
            // The class filter selects every Floor instance in the document; it is attached to the
            // collector at the WherePasses call and takes effect when the collector is enumerated
            // per level.
            ElementClassFilter SlabFilter = new ElementClassFilter(typeof(Floor));
            FilteredElementCollector SlabCollector = new FilteredElementCollector(doc);
            Autodesk.Revit.DB.Transaction trans = new Autodesk.Revit.DB.Transaction(doc);
            SlabCollector.WherePasses(SlabFilter);
            // The transaction is started before the file dialog is shown, which is why the cancel
            // path below must roll it back before returning.
            trans.Start("SLAB Transaction");
            string filePath = null;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Slect SLabs file";
            // The pattern "*.SRFMT*" also lists files whose extension continues after SRFMT.
            openFileDialog.Filter = "slab file (*.SRFMT*)|*.SRFMT*";
            openFileDialog.FilterIndex = 2;
            openFileDialog.RestoreDirectory = true;
            // Only a confirmed dialog sets filePath; closing or cancelling it leaves filePath null
            // and takes the early return.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                //Get the path of specified file
                filePath = openFileDialog.FileName;
            }
            if (filePath == null)
            {
                trans.RollBack();
                return Result.Cancelled;
            }

            //Read the contents of the file
            List<string> allStrings = File.ReadLines(filePath).ToList();
            // Used only as the hook angle for RebarHookType.Create, which takes radians, so the
            // created hook is a 180 degree bend.
            double pi = 3.14159265359;
            // Kept so the two cover values can be read from the last two lines no matter where the
            // running index stands.
            int totlength = allStrings.Count;

            // The single cursor into the file: every read is followed by an increment, so the
            // number and order of reads must match the file line for line, and reading past the
            // end throws an out-of-range exception.
            int allStringsindex = 0;

            string fstring = allStrings[allStringsindex];
            char[] delimiters = new[] { ',' };
            // RemoveEmptyEntries drops blank names, so "L1,,L2," yields two levels, "L1" and "L2".
            // Spaces are not trimmed and take part in the later match.
            string[] levelsinfile = fstring.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

            int numlevels = levelsinfile.Length;
            // Each level name is matched against every floor; a floor is processed once for every
            // listed name that equals its level text.
            for (int ilvl = 0; ilvl < levelsinfile.Length; ilvl++)
            {
                string currlvl = levelsinfile[ilvl];
                // The cursor is set back to the second line at the start of each level, so each
                // level reads its area count and its floor blocks starting from the same place in
                // the file.
                allStringsindex = 1;
                // This count includes the slab itself, and noofareas - 1 extra rectangles follow
                // each floor's slab block. Convert.ToInt16 throws on non-numeric text or on values
                // beyond 32767.
                int noofareas = Convert.ToInt16(allStrings[allStringsindex]);
                allStringsindex = allStringsindex + 1;
                // ToElements enumerates the collector again for each level. Floors are visited in
                // collector order, and each matching floor consumes its own block of lines, so the
                // blocks in the file must follow that order.
                foreach (Floor slabs in SlabCollector.ToElements())
                {
                    string levelofslab = null;
                    // If several parameters carry the name "Level", the last one wins; if none
                    // does, levelofslab stays null and the floor never matches.
                    foreach (Parameter paraminstancelevel in slabs.Parameters)
                    {
                        Definition definitionparamlevel = paraminstancelevel.Definition;

                        if (definitionparamlevel.Name == "Level")
                        {
                            // AsValueString gives the displayed text of the parameter, which is
                            // what the file's level names are compared against.
                            levelofslab = paraminstancelevel.AsValueString();
                        }
                    }

                    // The string comparison is exact and case-sensitive.
                    if (currlvl == levelofslab)
                    {
                        AnalyticalModel analyticalModel = slabs.GetAnalyticalModel();
                        // Only the active analytical curves are used both for the elevation and
                        // for the reinforcement boundary.
                        IList<Curve> AnalyticalModelCurve = analyticalModel.GetCurves(AnalyticalCurveType.ActiveCurves);
                        IList<Curve> profile = new List<Curve>();
                        XYZ point_e1;
                        double lvl = 0.0;
                        // After this loop lvl holds the Z of the end point of the last curve, and
                        // it becomes the elevation of every rectangle corner read for this floor.
                        foreach (Curve curve in AnalyticalModelCurve)
                        {
                            point_e1 = curve.GetEndPoint(1);
                            lvl = point_e1.Z;
                        }

                        double startX = 0.0; double startY = 0.0;
                        // o makes sure the start point is captured from the first curve only.
                        int o = 0;
                        foreach (Curve curve in AnalyticalModelCurve)
                        {
                            if (o == 0)
                            {
                                startX = curve.GetEndPoint(0).X;
                                startY = curve.GetEndPoint(0).Y;
                                o++;

                            }

                            double endx = curve.GetEndPoint(1).X;
                            double endy = curve.GetEndPoint(1).Y;

                            profile.Add(curve);
                            // The loop stops at the first curve that returns exactly to the first
                            // start point. For a square (0,0)→(10,0)→(10,10)→(0,10)→(0,0) the
                            // fourth curve ends at (0,0), so four curves are added and any later
                            // curves are left out of profile. The comparison is exact, so a
                            // rounding gap means no break and every curve is added.
                            if (endx - startX == 0.0 && endy - startY == 0.0)
                            {
                                break;
                            }
                        }


                        // Eight lines give x then y for each of four corners, in corner order 0 to
                        // 3.
                        double[] ppointsx = new double[4];
                        double[] ppointsy = new double[4];
                        ppointsx[0] = Convert.ToDouble(allStrings[allStringsindex]);
                        allStringsindex = allStringsindex + 1;
                        ppointsy[0] = Convert.ToDouble(allStrings[allStringsindex]);
                        allStringsindex = allStringsindex + 1;
                        ppointsx[1] = Convert.ToDouble(allStrings[allStringsindex]);
                        allStringsindex = allStringsindex + 1;
                        ppointsy[1] = Convert.ToDouble(allStrings[allStringsindex]);
                        allStringsindex = allStringsindex + 1;
                        ppointsx[2] = Convert.ToDouble(allStrings[allStringsindex]);
                        allStringsindex = allStringsindex + 1;
                        ppointsy[2] = Convert.ToDouble(allStrings[allStringsindex]);
                        allStringsindex = allStringsindex + 1;
                        ppointsx[3] = Convert.ToDouble(allStrings[allStringsindex]);
                        allStringsindex = allStringsindex + 1;
                        ppointsy[3] = Convert.ToDouble(allStrings[allStringsindex]);
                        allStringsindex = allStringsindex + 1;
                        // The corners take the analytical elevation lvl as Z, not any value from
                        // the file.
                        XYZ P0 = new XYZ(ppointsx[0], ppointsy[0], lvl);
                        XYZ P1 = new XYZ(ppointsx[1], ppointsy[1], lvl);
                        XYZ P2 = new XYZ(ppointsx[2], ppointsy[2], lvl);
                        XYZ P3 = new XYZ(ppointsx[3], ppointsy[3], lvl);


                        // Each of the four layers gets a diameter, a bar type id, a spacing and a
                        // presence flag that starts at 1 and drops to 0 when the file marks the
                        // layer absent.
                        double spacingt = 0.0; double spacingtt = 0.0;
                        double spacingb = 0.0; double spacingbb = 0.0;
                        double t1v = 0.0;
                        ElementId barType_t = null;
                        int barTypeexft = 1;
                        double t2v = 0.0;
                        ElementId barType_tt = null;
                        int barTypeexftt = 1;
                        double b1v = 0.0;
                        ElementId barType_b = null;
                        int barTypeexfb = 1;
                        double b2v = 0.0;
                        ElementId barType_bb = null;
                        int barTypeexfbb = 1;
                        // A layer entry starts with a flag line. Exactly 1.0 means present and is
                        // followed by a diameter line and a spacing line, so "1","0.05","0.5"
                        // moves the cursor by three; any other value such as "0" is the only line
                        // used and moves it by one. In this block the entries come as top major,
                        // bottom major, top minor, bottom minor.
                        if (Convert.ToDouble(allStrings[allStringsindex]) == 1.0)
                        {
                            allStringsindex = allStringsindex + 1;
                            t1v = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            // A new bar type is created for each present layer on each floor;
                            // existing types are never reused. Diameter and spacing are passed
                            // unconverted, so the file gives them in Revit's internal length unit.
                            RebarBarType rbType1 = RebarBarType.Create(doc);
                            rbType1.BarDiameter = t1v;
                            barType_t = rbType1.Id;
                            doc.Regenerate();
                            spacingt = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;

                        }
                        else
                        {
                            barTypeexft = 0;
                            // The reinforcement is still created with a bar type; this layer is
                            // switched off below.
                            barType_t = RebarBarType.Create(doc).Id;
                            allStringsindex = allStringsindex + 1;

                        }
                        // The second entry of this block is the bottom major layer.
                        if (Convert.ToDouble(allStrings[allStringsindex]) == 1.0)
                        {
                            allStringsindex = allStringsindex + 1;
                            b1v = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            RebarBarType rbType2 = RebarBarType.Create(doc);
                            rbType2.BarDiameter = b1v;
                            barType_b = rbType2.Id;
                            spacingb = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;

                        }
                        else
                        {
                            barTypeexfb = 0;
                            allStringsindex = allStringsindex + 1;

                        }
                        // The third entry of this block is the top minor layer.
                        if (Convert.ToDouble(allStrings[allStringsindex]) == 1.0)
                        {
                            allStringsindex = allStringsindex + 1;
                            t2v = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            RebarBarType rbType3 = RebarBarType.Create(doc);
                            rbType3.BarDiameter = t2v;
                            barType_tt = rbType3.Id;
                            spacingtt = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;

                        }
                        else
                        {
                            barTypeexftt = 0;
                            allStringsindex = allStringsindex + 1;

                        }
                        // The fourth entry of this block is the bottom minor layer.
                        if (Convert.ToDouble(allStrings[allStringsindex]) == 1.0)
                        {
                            allStringsindex = allStringsindex + 1;
                            b2v = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            RebarBarType rbType4 = RebarBarType.Create(doc);
                            rbType4.BarDiameter = b2v;
                            barType_bb = rbType4.Id;
                            spacingbb = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;

                        }

                        else
                        {
                            barTypeexfbb = 0;
                            allStringsindex = allStringsindex + 1;

                        }

                        // Major bars run along the global X axis.
                        XYZ direction = new XYZ(1, 0, 0);
                        // A fresh default area reinforcement type is created for every matching
                        // floor and is shared with that floor's extra rectangles.
                        ElementId rebarTypeId = AreaReinforcementType.CreateDefaultAreaReinforcementType(doc);

                        // A fresh hook type with a 180 degree angle and multiplier 1 is created
                        // for every matching floor and is also shared with the extra rectangles.
                        RebarHookType rebarHookType = RebarHookType.Create(doc, pi, 1);


                        // barType_t is never null here, because the absent branch above also
                        // creates a bar type; the slab is the host and profile is the boundary.
                        AreaReinforcement areaReinforcement = AreaReinforcement.Create(doc, slabs, profile, direction, rebarTypeId, barType_t, rebarHookType.Id);

                        // The top cover comes from the second-to-last line and the bottom cover
                        // from the last line, read directly by position, so the per-floor blocks
                        // must end before these two lines.
                        Double unformulacoverval = Convert.ToDouble(allStrings[totlength - 2]);
                        // A value of zero leaves the "TOP COVER" type neither created nor changed.
                        if (unformulacoverval != 0)
                        {
                            // These cover types keep fixed names: the first matching floor whose
                            // cover value is non-zero creates each, later ones reuse it.
                            RebarCoverType cover = new FilteredElementCollector(doc).OfClass(typeof(RebarCoverType)).FirstOrDefault(c => c.Name == "TOP COVER") as RebarCoverType ?? RebarCoverType.Create(doc, "TOP COVER", unformulacoverval);
                            // The distance is written even when the type already existed, so the
                            // last floor processed sets its final value.
                            cover.CoverDistance = unformulacoverval;
                        }

                        // Same rule as the top cover, using the last line and the "BOTTOM COVER"
                        // type.
                        Double bformulacoverval = Convert.ToDouble(allStrings[totlength - 1]);
                        if (bformulacoverval != 0)
                        {
                            RebarCoverType cover1 = new FilteredElementCollector(doc).OfClass(typeof(RebarCoverType)).FirstOrDefault(c => c.Name == "BOTTOM COVER") as RebarCoverType ?? RebarCoverType.Create(doc, "BOTTOM COVER", bformulacoverval);
                            cover1.CoverDistance = bformulacoverval;
                        }

                        // Top offset = top cover + this floor's top major diameter + a fixed
                        // constant; with cover 0.1 and diameter 0.05 it is 0.1565616798. If the
                        // top major layer is absent, t1v stays 0 and only cover and constant add
                        // up. It is applied to the extra rectangles only.
                        double ttcov = unformulacoverval + t1v + 0.006561679790026247;
                        // Same sum for the bottom offset, using the bottom cover and the bottom
                        // major diameter b1v.
                        double btcov = bformulacoverval + b1v + 0.006561679790026247;


                        // Each parameter is checked against the names of all four layers: present
                        // layers get their spacing and bar type, and absent layers get their
                        // direction turned off.
                        foreach (Parameter paraminstance in areaReinforcement.Parameters)
                        {
                            Definition definition = paraminstance.Definition;
                            string parameterName = definition.Name;

                            double value1 = paraminstance.AsDouble();

                            string svalue = paraminstance.AsValueString();

                            ElementId ivalue = paraminstance.AsElementId();

                            string ss12 = ivalue.ToString();

                            // The presence flag decides between writing this layer's values and
                            // switching the layer off.
                            if (barTypeexft == 1)
                            {
                                if (parameterName == "Top Major Spacing")
                                {
                                    paraminstance.Set(spacingt);
                                }
                                if (parameterName == "Top Major Bar Type")
                                {
                                    // After the bar type is assigned the document is regenerated
                                    // before the loop goes on to the next parameter.
                                    paraminstance.Set(barType_t);
                                    doc.Regenerate();
                                }
                            }
                            else
                            {
                                // For an absent layer this inner scan sets the matching direction
                                // parameter to 0, switching the layer off; it reruns for every
                                // outer parameter and writes the same value each time.
                                foreach (Parameter paraminstance2 in areaReinforcement.Parameters)
                                {
                                    Definition definition2 = paraminstance2.Definition;
                                    string parameterName2 = definition2.Name;
                                    if (parameterName2 == "Top Major Direction")
                                    {
                                        paraminstance2.Set(0);
                                    }

                                }
                            }

                            // Top minor layer, with the same present or switched-off handling.
                            if (barTypeexftt == 1)
                            {
                                if (parameterName == "Top Minor Spacing")
                                {
                                    paraminstance.Set(spacingtt);
                                }
                                if (parameterName == "Top Minor Bar Type")
                                {
                                    paraminstance.Set(barType_tt);
                                    doc.Regenerate();
                                }
                            }
                            else
                            {
                                foreach (Parameter paraminstance2 in areaReinforcement.Parameters)
                                {
                                    Definition definition2 = paraminstance2.Definition;
                                    string parameterName2 = definition2.Name;
                                    if (parameterName2 == "Top Minor Direction")
                                    {
                                        paraminstance2.Set(0);
                                    }
                                }
                            }

                            // Bottom major layer, with the same handling.
                            if (barTypeexfb == 1)
                            {
                                if (parameterName == "Bottom Major Spacing")
                                {
                                    paraminstance.Set(spacingb);
                                }
                                if (parameterName == "Bottom Major Bar Type")
                                {
                                    paraminstance.Set(barType_b);
                                    doc.Regenerate();
                                }
                            }
                            else
                            {
                                foreach (Parameter paraminstance2 in areaReinforcement.Parameters)
                                {
                                    Definition definition2 = paraminstance2.Definition;
                                    string parameterName2 = definition2.Name;
                                    if (parameterName2 == "Bottom Major Direction")
                                    {
                                        paraminstance2.Set(0);
                                    }

                                }
                            }

                            // Bottom minor layer, with the same handling.
                            if (barTypeexfbb == 1)
                            {
                                if (parameterName == "Bottom Minor Spacing")
                                {
                                    paraminstance.Set(spacingbb);
                                }
                                if (parameterName == "Bottom Minor Bar Type")
                                {
                                    paraminstance.Set(barType_bb);
                                    doc.Regenerate();
                                }
                            }

                            else
                            {
                                foreach (Parameter paraminstance2 in areaReinforcement.Parameters)
                                {
                                    Definition definition2 = paraminstance2.Definition;
                                    string parameterName2 = definition2.Name;
                                    if (parameterName2 == "Bottom Minor Direction")
                                    {
                                        paraminstance2.Set(0);
                                    }

                                }
                            }
                        }

                        // The count read for the level includes the slab's own block, so 3 gives
                        // two extra rectangles and 1 gives none; values below 1 also give none.
                        int noofextraregions = noofareas - 1;
                        // Each extra rectangle reads eight corner lines followed by four layer
                        // entries.
                        for (int w = 0; w < noofextraregions; w++)
                        {
                            double[] ppntsx = new double[4];
                            double[] ppntsy = new double[4];
                            ppntsx[0] = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            ppntsy[0] = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            ppntsx[1] = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            ppntsy[1] = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            ppntsx[2] = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            ppntsy[2] = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            ppntsx[3] = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            ppntsy[3] = Convert.ToDouble(allStrings[allStringsindex]);
                            allStringsindex = allStringsindex + 1;
                            XYZ p0 = new XYZ(ppntsx[0], ppntsy[0], lvl);
                            XYZ p1 = new XYZ(ppntsx[1], ppntsy[1], lvl);
                            XYZ p2 = new XYZ(ppntsx[2], ppntsy[2], lvl);
                            XYZ p3 = new XYZ(ppntsx[3], ppntsy[3], lvl);
                            IList<Curve> regionBoundary1 = new List<Curve>();

                            // The four lines close the loop p0→p1→p2→p3→p0, so the corners must be
                            // listed in order around the rectangle; Line.CreateBound throws when
                            // two consecutive corners coincide.
                            Line line1 = Line.CreateBound(p0, p1);
                            Line line2 = Line.CreateBound(p1, p2);
                            Line line3 = Line.CreateBound(p2, p3);
                            Line line4 = Line.CreateBound(p3, p0);
                            regionBoundary1.Add(line1); regionBoundary1.Add(line2); regionBoundary1.Add(line3); regionBoundary1.Add(line4);

                            double holespacingt = 0.0; double holespacingtt = 0.0;
                            double holespacingb = 0.0; double holespacingbb = 0.0;
                            double holet1v = 0.0;
                            ElementId holebarType_t = null;
                            int holebarTypeexft = 1;
                            double holet2v = 0.0;
                            ElementId holebarType_tt = null;
                            int holebarTypeexftt = 1;
                            double holeb1v = 0.0;
                            ElementId holebarType_b = null;
                            int holebarTypeexfb = 1;
                            double holeb2v = 0.0;
                            ElementId holebarType_bb = null;
                            int holebarTypeexfbb = 1;
                            // Layer entries here come in a different order from the slab block:
                            // top major, top minor, bottom major, bottom minor.
                            if (Convert.ToDouble(allStrings[allStringsindex]) == 1.0)
                            {
                                allStringsindex = allStringsindex + 1;
                                holet1v = Convert.ToDouble(allStrings[allStringsindex]);
                                allStringsindex = allStringsindex + 1;
                                RebarBarType rbType1 = RebarBarType.Create(doc);
                                rbType1.BarDiameter = holet1v;
                                holebarType_t = rbType1.Id;
                                doc.Regenerate();
                                holespacingt = Convert.ToDouble(allStrings[allStringsindex]);
                                allStringsindex = allStringsindex + 1;

                            }
                            else
                            {
                                holebarTypeexft = 0;
                                allStringsindex = allStringsindex + 1;

                            }
                            // The second entry here is the top minor layer.
                            if (Convert.ToDouble(allStrings[allStringsindex]) == 1.0)
                            {
                                allStringsindex = allStringsindex + 1;
                                holet2v = Convert.ToDouble(allStrings[allStringsindex]);
                                allStringsindex = allStringsindex + 1;
                                RebarBarType rbType2 = RebarBarType.Create(doc);
                                rbType2.BarDiameter = holet2v;
                                holebarType_tt = rbType2.Id;
                                holespacingtt = Convert.ToDouble(allStrings[allStringsindex]);
                                allStringsindex = allStringsindex + 1;

                            }
                            else
                            {
                                holebarTypeexftt = 0;
                                allStringsindex = allStringsindex + 1;

                            }
                            // The third entry here is the bottom major layer.
                            if (Convert.ToDouble(allStrings[allStringsindex]) == 1.0)
                            {
                                allStringsindex = allStringsindex + 1;
                                holeb1v = Convert.ToDouble(allStrings[allStringsindex]);
                                allStringsindex = allStringsindex + 1;
                                RebarBarType rbType3 = RebarBarType.Create(doc);
                                rbType3.BarDiameter = holeb1v;
                                holebarType_b = rbType3.Id;
                                holespacingb = Convert.ToDouble(allStrings[allStringsindex]);
                                allStringsindex = allStringsindex + 1;

                            }
                            else
                            {
                                holebarTypeexfb = 0;
                                allStringsindex = allStringsindex + 1;

                            }
                            // The fourth entry here is the bottom minor layer.
                            if (Convert.ToDouble(allStrings[allStringsindex]) == 1.0)
                            {
                                allStringsindex = allStringsindex + 1;
                                holeb2v = Convert.ToDouble(allStrings[allStringsindex]);
                                allStringsindex = allStringsindex + 1;
                                RebarBarType rbType4 = RebarBarType.Create(doc);
                                rbType4.BarDiameter = holeb2v;
                                holebarType_bb = rbType4.Id;
                                holespacingbb = Convert.ToDouble(allStrings[allStringsindex]);
                                allStringsindex = allStringsindex + 1;

                            }

                            else
                            {
                                holebarTypeexfbb = 0;
                                allStringsindex = allStringsindex + 1;

                            }

                            XYZ holedirection = new XYZ(1, 0, 0);

                            // Created with the slab block's top major bar type and with the type
                            // and hook created above; its top major bar type is replaced only when
                            // this rectangle's top major layer is present.
                            AreaReinforcement areaReinforcement1 = AreaReinforcement.Create(doc, slabs, regionBoundary1, holedirection, rebarTypeId, barType_t, rebarHookType.Id);

                            // The same layer handling as for the slab region, plus the two extra
                            // cover offsets.
                            foreach (Parameter paraminstance in areaReinforcement1.Parameters)
                            {
                                Definition definition = paraminstance.Definition;
                                string parameterName = definition.Name;

                                double value1 = paraminstance.AsDouble();

                                string svalue = paraminstance.AsValueString();

                                ElementId ivalue = paraminstance.AsElementId();

                                string ss12 = ivalue.ToString();

                                if (holebarTypeexft == 1)
                                {
                                    if (parameterName == "Top Major Spacing")
                                    {
                                        paraminstance.Set(holespacingt);
                                    }
                                    if (parameterName == "Top Major Bar Type")
                                    {
                                        paraminstance.Set(holebarType_t);
                                        doc.Regenerate();
                                    }
                                }
                                else
                                {
                                    foreach (Parameter paraminstance2 in areaReinforcement1.Parameters)
                                    {
                                        Definition definition2 = paraminstance2.Definition;
                                        string parameterName2 = definition2.Name;
                                        if (parameterName2 == "Top Major Direction")
                                        {
                                            paraminstance2.Set(0);
                                        }

                                    }
                                }

                                if (holebarTypeexftt == 1)
                                {
                                    if (parameterName == "Top Minor Spacing")
                                    {
                                        paraminstance.Set(holespacingtt);
                                    }
                                    if (parameterName == "Top Minor Bar Type")
                                    {
                                        paraminstance.Set(holebarType_tt);
                                        doc.Regenerate();
                                    }
                                }
                                else
                                {
                                    foreach (Parameter paraminstance2 in areaReinforcement1.Parameters)
                                    {
                                        Definition definition2 = paraminstance2.Definition;
                                        string parameterName2 = definition2.Name;
                                        if (parameterName2 == "Top Minor Direction")
                                        {
                                            paraminstance2.Set(0);
                                        }
                                    }
                                }

                                // Only the extra rectangles get this top offset, computed from the
                                // slab block's top major diameter.
                                if (parameterName == "Additional Top Cover Offset")
                                {
                                    paraminstance.Set(ttcov);
                                }
                                if (holebarTypeexfb == 1)
                                {
                                    if (parameterName == "Bottom Major Spacing")
                                    {
                                        paraminstance.Set(holespacingb);
                                    }
                                    if (parameterName == "Bottom Major Bar Type")
                                    {
                                        paraminstance.Set(holebarType_b);
                                        doc.Regenerate();
                                    }
                                }
                                else
                                {
                                    foreach (Parameter paraminstance2 in areaReinforcement1.Parameters)
                                    {
                                        Definition definition2 = paraminstance2.Definition;
                                        string parameterName2 = definition2.Name;
                                        if (parameterName2 == "Bottom Major Direction")
                                        {
                                            paraminstance2.Set(0);
                                        }

                                    }
                                }

                                if (holebarTypeexfbb == 1)
                                {
                                    if (parameterName == "Bottom Minor Spacing")
                                    {
                                        paraminstance.Set(holespacingbb);
                                    }
                                    if (parameterName == "Bottom Minor Bar Type")
                                    {
                                        paraminstance.Set(holebarType_bb);
                                        doc.Regenerate();
                                    }
                                }
                                else
                                {
                                    foreach (Parameter paraminstance2 in areaReinforcement1.Parameters)
                                    {
                                        Definition definition2 = paraminstance2.Definition;
                                        string parameterName2 = definition2.Name;
                                        if (parameterName2 == "Bottom Minor Direction")
                                        {
                                            paraminstance2.Set(0);
                                        }

                                    }
                                }

                                // Only the extra rectangles get this bottom offset, computed from
                                // the slab block's bottom major diameter.
                                if (parameterName == "Additional Bottom Cover Offset")
                                {
                                    paraminstance.Set(btcov);
                                }
                            }
                        }


                    }
                }
            }

            // Committing Transaction 
            trans.Commit();

            // Succeeded is also returned when no floor matched any level, in which case nothing
            // past the area count line and no cover line is read.
            return Result.Succeeded;
        }
    }
}
