/*
 * Exports the beams of each level to a Beams.txt file in that level's folder. beams_method walks
 * Str.LevelList and builds the folder name from the level's main floor id and elevation. It then
 * makes two passes over every structural beam: the first counts beams whose Reference Level text
 * matches the floor's Level text, and the second writes one record per matching beam. Each record
 * holds the analytical end points and section sizes in metres, an index into the level's MatID
 * list, a justification code, the Comments text and two closing flag lines. The indexes come from
 * MatID as material_method fills it; with an empty list every index is 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using System.IO;
using Autodesk.Revit.DB.Structure;

namespace DradaTec
{
    /// <summary>
    /// ReadOnly mode means the model cannot be modified during the command; all output goes to text
    /// files.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class beams : IExternalCommand
    {
        /// <summary>
        /// Runs the export with IncludeOW false, so each record ends with 0, and reports success
        /// whenever beams_method returns without throwing.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            beams_method(commandData, false);
            return Result.Succeeded;
        }
        /// <summary>
        /// IncludeOW only selects the last line of each beam record: -1 when true, 0 when false.
        /// </summary>
        public static void beams_method(ExternalCommandData cd, bool IncludeOW)
        {
            Str.Log.AddLine("Beams method started");
            Autodesk.Revit.UI.UIApplication rvtApp = cd.Application;
            Autodesk.Revit.UI.UIDocument rvtUIDoc = rvtApp.ActiveUIDocument;
            Autodesk.Revit.DB.Document rvtDoc = rvtUIDoc.Document;
            Str.Log.AddLine("Project data collected");

            ElementClassFilter levelReferenceFilter = new ElementClassFilter(typeof(Level));
            FilteredElementCollector LevelFc = new FilteredElementCollector(rvtDoc);
            LevelFc.WherePasses(levelReferenceFilter);

            // Selects every element whose structural type is Beam. Both passes below iterate this
            // same collector, so they see the same beams in the same order.
            ElementStructuralTypeFilter FrameStructType= new ElementStructuralTypeFilter(Autodesk.Revit.DB.Structure.StructuralType.Beam);
            FilteredElementCollector FrameFC = new FilteredElementCollector(rvtDoc);
            FrameFC.WherePasses(FrameStructType);

            ElementClassFilter floorReferenceFilter = new ElementClassFilter(typeof(Floor));
            FilteredElementCollector FloorFc = new FilteredElementCollector(rvtDoc);
            FloorFc.WherePasses(floorReferenceFilter);

            ElementClassFilter materialPropertySetFilter = new ElementClassFilter(typeof(PropertySetElement));
            FilteredElementCollector MaterialPropertySetFc = new FilteredElementCollector(rvtDoc);
            MaterialPropertySetFc.WherePasses(materialPropertySetFilter);



            Str.Log.AddLine("Floors, Beams and levels filter applied");

            int i = 0;
            // Str.LevelList sets the order in which level folders are written, and each level's
            // main floor supplies the id used in the folder name.
            foreach (Str.levelclass fc in Str.LevelList)
            {

                Floor f = fc.MainFloor();
                i = i + 1;
                Str.Log.AddLine("Loop starting point for floor order (" + i + ") and coded with the value : " + f.Id.ToString()+ "\r\n at the level:"+fc.elevation);
                string id = f.Id.ToString();
                string directoryfloor = "";

                // An elevation of exactly 0 selects the Raft_Floor_ID_ folder name. The load case
                // and material exports use the same naming, so all files for a level land in one
                // folder.
                if(fc.elevation==0)
                {
                    directoryfloor = directory.dir + "\\Raft_Floor_ID_" + id;
                }
                else
                {
                    directoryfloor = directory.dir + "\\Floor_ID_" + id;

                }
                int count = 0;
                // The folder must already exist or the constructor throws; an existing Beams.txt
                // is overwritten.
                StreamWriter sw = new StreamWriter(directoryfloor + "\\Beams.txt");

                ParameterMap pm = f.ParametersMap;
                Str.Log.AddLine("Counting the number of beams in each floor loop!");
                // Only the floor's parameter named Level is used. A beam matches when its
                // Reference Level parameter shows the same display text, e.g. a floor on Level 2
                // and a beam referenced to Level 2; a beam without that parameter never matches.
                foreach (Parameter p in pm)
                {
                    if (p.Definition.Name == "Level")
                    {
                        foreach (Element e in FrameFC)
                        {
                            var frame = e as FamilyInstance;
                            ParameterMap frpm = frame.ParametersMap;
                            foreach (Parameter frpmp in frpm)
                            {
                                if (frpmp.Definition.Name == "Reference Level")
                                {
                                    if (p.AsValueString() == frpmp.AsValueString())
                                    {
                                        count = count + 1;
                                    }
                                }
                            }
                        }
                    }
                }
                Str.Log.AddLine("Found : " + count+"Beams");
                // The count is the first line of the file and must equal the number of records
                // that follow. That holds only while this pass and the writing pass below use
                // identical matching.
                sw.WriteLine(count);
                Str.Log.AddLine("Start looping For beam data");

                foreach (Parameter p in pm)
                {
                    if (p.Definition.Name == "Level")
                    {
                        foreach (Element e in FrameFC)
                        {
                            var frame = e as FamilyInstance;
                            ParameterMap frpm = frame.ParametersMap;
                            foreach (Parameter frpmp in frpm)
                            {
                                if (frpmp.Definition.Name == "Reference Level")
                                {
                                    if (p.AsValueString() == frpmp.AsValueString())
                                    {
                                        //get the analytical model of the beam/frame object
                                        AnalyticalModel aModel = e.GetAnalyticalModel();

                                        //gets the curves
                                        IList<Autodesk.Revit.DB.Curve> aCurves = aModel.GetCurves(AnalyticalCurveType.ActiveCurves);

                                        //loop to get the start end end points of each beam object/curve
                                        Str.Log.AddLine("get end points for beam ojbect");
                                        // Each active analytical curve adds four lines: start X,
                                        // start Y, end X, end Y, converted from feet to metres. A
                                        // curve from (10, 0) to (20, 0) ft writes 3.048, 0, 6.096,
                                        // 0. A beam with more than one curve writes more than four
                                        // coordinate lines, and Z is never written.
                                        foreach (Autodesk.Revit.DB.Curve aCurve in aCurves)
                                        {
                                            XYZ startPoint = aCurve.GetEndPoint(0);
                                            // Invariant culture keeps a dot as the decimal
                                            // separator whatever the machine's locale.
                                            sw.WriteLine((startPoint.X * .3048).ToString(CultureInfo.InvariantCulture));
                                            sw.WriteLine((startPoint.Y * .3048).ToString(CultureInfo.InvariantCulture));
                                            XYZ endPoint = aCurve.GetEndPoint(1);
                                            sw.WriteLine((endPoint.X * .3048).ToString(CultureInfo.InvariantCulture));
                                            sw.WriteLine((endPoint.Y * .3048).ToString(CultureInfo.InvariantCulture));
                                        }

                                        // IndexOf gives the first position of this material in the
                                        // level's MatID list, or -1 when absent. Adding 1 makes
                                        // the result 1-based, so an absent material writes 0.
                                        ElementId matID = frame.StructuralMaterialId;
                                        //find the material
                                        sw.WriteLine((fc.MatID.IndexOf(matID)+1).ToString());

                                        // h and b are read from the beam's type, so every beam of
                                        // one type writes the same size.
                                        IList<Parameter> sizepara = frame.Symbol.GetOrderedParameters();

                                        // Justification values 0 (top) and 3 (bottom) write -2
                                        // and -1; any other value (centre, origin) writes 0.
                                        foreach (Parameter frpmp1 in frpm)
                                        {
                                            // The record gets one justification line per matching
                                            // parameter. If the beam has no such parameter the
                                            // line is missing and every later line of the record
                                            // shifts up.
                                            if (frpmp1.Definition.Name == "z Justification")
                                            {
                                                Str.Log.AddLine(" add justification for the beam, current beam justification is :" + frpmp1.AsInteger());
                                                if (frpmp1.AsInteger() == 0)
                                                    sw.WriteLine("-2");
                                                else if (frpmp1.AsInteger() == 3)
                                                    sw.WriteLine("-1");
                                                else
                                                    sw.WriteLine("0");
                                            }
                                        }
                                        // A constant 0 follows the justification line in every
                                        // record.
                                        sw.WriteLine("0");
                                        IList<Parameter> Paralist = e.GetOrderedParameters();
                                        foreach (Parameter pq in Paralist)
                                        {
                                            // An unset or empty Comments value writes 6; otherwise
                                            // the text is written as it stands.
                                            if (pq.Definition.Name.ToString() == "Comments")
                                            {
                                                if (!pq.HasValue || String.IsNullOrEmpty(pq.AsString()))
                                                {
                                                    sw.WriteLine("6");
                                                }
                                                else
                                                {
                                                    sw.WriteLine(pq.AsString());
                                                }
                                            }

                                        }

                                        foreach (Parameter sz in sizepara)
                                        {
                                            // h and then b are written in metres, e.g. an h of
                                            // 1.64042 ft writes about 0.5. A missing parameter
                                            // writes no line.
                                            if (sz.Definition.Name == "h")
                                            {
                                                sw.WriteLine((sz.AsDouble() * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                // The log line uses the current culture, unlike the
                                                // file line above.
                                                Str.Log.AddLine("FOUND h and = "+ (sz.AsDouble()*0.3048).ToString());

                                            }
                                        }
                                        
                                        foreach (Parameter sz in sizepara)
                                        {

                                            if (sz.Definition.Name == "b")
                                            {
                                                sw.WriteLine((sz.AsDouble() * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                Str.Log.AddLine("FOUND B and = " + (sz.AsDouble() * 0.3048).ToString());
                                            }
                                        }


                                        // Every record closes with -1 and then the IncludeOW flag
                                        // line.
                                        sw.WriteLine("-1");
                                        if (IncludeOW)
                                        {
                                            sw.WriteLine("-1");
                                        }
                                        else
                                        {
                                            sw.WriteLine("0");
                                        }

                                    }
                                }
                            }

                        }
                    }
                }

                // Closing flushes the buffered lines to Beams.txt before the next level's file is
                // opened.
                sw.Close();
                Str.Log.AddLine("Close beam file");
            }

        }
    }
}
