/*
 * Exports structural material properties for each level to a Materials.txt file in that level's
 * folder and records which beam materials were exported. For each level in Str.LevelList, it first
 * gathers the main floor's materials into one entry. It then walks the beams on the floor's level
 * with the same matching as the beam export, and adds one entry per beam whose material has a
 * structural asset, appending that beam's material id to the level's MatID in step with the
 * entries. Entry lines are property set name, Young modulus, Poisson ratio and unit weight, each
 * present only when found. Every entry also goes to Str.MatGroup, which is not cleared here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using System.IO;

namespace DradaTec
{
    /// <summary>
    /// ReadOnly mode means the model cannot be modified during the command; all output goes to text
    /// files.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class materials : IExternalCommand
    {
        /// <summary>
        /// Runs the export and reports success whenever material_method returns without throwing.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            material_method(commandData);
            return Result.Succeeded;
        }
        /// <summary>
        /// Writes Materials.txt for each floor: a count line, then entries of up to four lines
        /// each. Each matching beam's material that has a structural asset is also appended to
        /// fc.MatID, and the beam export later uses that list as an index.
        /// </summary>
        public static void material_method(ExternalCommandData cd)
        {
            Str.Log.AddLine("Material method started");
            Autodesk.Revit.UI.UIApplication rvtApp = cd.Application;
            Autodesk.Revit.UI.UIDocument rvtUIDoc = rvtApp.ActiveUIDocument;
            Autodesk.Revit.DB.Document rvtDoc = rvtUIDoc.Document;
            Str.Log.AddLine("Project data collected");

            ElementClassFilter materialReferenceFilter = new ElementClassFilter(typeof(Material));
            FilteredElementCollector MaterialFc = new FilteredElementCollector(rvtDoc);
            MaterialFc.WherePasses(materialReferenceFilter);

            ElementClassFilter floorReferenceFilter = new ElementClassFilter(typeof(Floor));
            FilteredElementCollector FloorFc = new FilteredElementCollector(rvtDoc);
            FloorFc.WherePasses(floorReferenceFilter);

            ElementClassFilter materialPropertySetFilter = new ElementClassFilter(typeof(PropertySetElement));
            FilteredElementCollector MaterialPropertySetFc = new FilteredElementCollector(rvtDoc);
            MaterialPropertySetFc.WherePasses(materialPropertySetFilter);

            ElementClassFilter materialClassFilter = new ElementClassFilter(typeof(Material));
            FilteredElementCollector MaterialClassFc = new FilteredElementCollector(rvtDoc);
            MaterialClassFc.WherePasses(materialClassFilter);

            // Same beam selection as the beam export, so the per-beam entries below follow the
            // order in which that export looks beams up.
            ElementStructuralTypeFilter FrameStructType = new ElementStructuralTypeFilter(Autodesk.Revit.DB.Structure.StructuralType.Beam);
            FilteredElementCollector FrameFC = new FilteredElementCollector(rvtDoc);
            FrameFC.WherePasses(FrameStructType);

            Str.Log.AddLine("Floors, material filter applied");
            string directoryroot = directory.dir;
            int i = 0;
            // materialEntry builds one entry at a time across the loops. It must be reset after each Add,
            // or lines from one entry carry into the next.
            string materialEntry = "";
            int PS_ID = 0;
            // matinfo is rebuilt for each level, but fc.MatID belongs to the level object and is
            // only appended to here, so running this twice repeats its ids.
            foreach (Str.levelclass fc in Str.LevelList)
            {
                List<string> matinfo = new List<string>();
                Floor f = fc.MainFloor();
                i = i + 1;
                Str.Log.AddLine("Loop starting point for floor order (" + i + ") and coded with the value : " + f.Id.ToString() + "\r\n at the level:" + fc.elevation);
                string id = f.Id.ToString();
                string directoryfloor = "";
                // Same folder rule as the other exports: elevation 0 uses Raft_Floor_ID_, any
                // other elevation uses Floor_ID_.
                if (fc.elevation == 0)
                {
                    directoryfloor = directoryroot + "\\Raft_Floor_ID_" + id;
                }
                else
                {
                    directoryfloor = directoryroot + "\\Floor_ID_" + id;

                }

                // GetMaterialIds(false) leaves out paint materials. All of the floor's materials
                // are concatenated into the single floor entry, so a floor with two structural
                // materials gives one entry of up to eight lines.
                foreach (ElementId matid in f.GetMaterialIds(false))
                {
                    // Each id is resolved by scanning all material elements. A material whose
                    // structural asset matches no property set adds nothing.
                    foreach (Material m in MaterialClassFc)
                    {
                        if (m.Id == matid)
                        {
                           
                            ElementId structmatid = m.StructuralAssetId;
                            foreach (PropertySetElement pse in MaterialPropertySetFc)
                            {
                                if (pse.Id == structmatid)
                                {
                                    ParameterSet pset = pse.Parameters;
                                    // Four separate passes fix the line order as name, Young
                                    // modulus, Poisson ratio, unit weight, whatever order the
                                    // parameters come in; a missing parameter simply drops its
                                    // line.
                                    foreach (Parameter p in pset)
                                    {
                                        if (p.Definition.Name == "Property Set Name")
                                        {
                                            materialEntry = materialEntry + p.AsString() + "\r\n";
                                        }

                                    }
                                    foreach (Parameter p in pset)
                                    {
                                        if (p.Definition.Name == "Young modulus")
                                        {
                                            // Divided by 3048, so a stored 30480 is written as 10.
                                            materialEntry = materialEntry + (p.AsDouble() / 3048).ToString(CultureInfo.InvariantCulture) + "\r\n";
                                        }

                                    }
                                    foreach (Parameter p in pset)
                                    {
                                        if (p.Definition.Name == "Poisson ratio")
                                        {
                                            // Poisson ratio is written unchanged.
                                            materialEntry = materialEntry + p.AsDouble().ToString(CultureInfo.InvariantCulture) + "\r\n";
                                        }

                                    }
                                    foreach (Parameter p in pset)
                                    {
                                        if (p.Definition.Name == "Unit weight")
                                        {
                                            // Unit weight is divided by 929.3286287, so a stored
                                            // 929.3286287 is written as 1.
                                            materialEntry = materialEntry + (p.AsDouble() / 929.3286287).ToString(CultureInfo.InvariantCulture) + "\r\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The floor entry is always the first item of matinfo, even when empty, so it sits
                // at position 0 and the beam entries start at 1.
                Str.MatGroup.Add(materialEntry);
                matinfo.Add(materialEntry);
                materialEntry = "";
                Str.Log.AddLine("Loop starting point for floor order (" + i + ") and coded with the value : " + f.Id.ToString() + "\r\n at the level:" + fc.elevation);
                int count = 0;

                ParameterMap pm = f.ParametersMap;
                Str.Log.AddLine("Counting the number of beams in each floor loop!");
                // Same level match as the beam export: the floor's Level text is compared with
                // each beam's Reference Level text.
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
                                        
                                        // The beam's material is found by id among all materials,
                                        // and its structural asset then decides whether an entry
                                        // is made.
                                        foreach(Material m in MaterialClassFc)
                                        {
                                            if(m.Id== frame.StructuralMaterialId)
                                            {
                                                // One entry is added per beam with a structural
                                                // asset, beside its entry below, duplicates included.
                                                // IndexOf in the beam export returns the first
                                                // position of a material; a beam without one gets -1
                                                // and writes 0, the floor's entry.
                                                ElementId structmatid = m.StructuralAssetId;
                                                foreach (PropertySetElement pse in MaterialPropertySetFc)
                                                {
                                                    if (pse.Id == structmatid)
                                                    {
                                                        ParameterSet pset = pse.Parameters;
                                                        foreach (Parameter p1 in pset)
                                                        {
                                                            if (p1.Definition.Name == "Property Set Name")
                                                            {
                                                                materialEntry = materialEntry + p1.AsString() + "\r\n";
                                                            }

                                                        }
                                                        foreach (Parameter p1 in pset)
                                                        {
                                                            if (p1.Definition.Name == "Young modulus")
                                                            {
                                                                materialEntry = materialEntry + (p1.AsDouble() / 3048).ToString(CultureInfo.InvariantCulture) + "\r\n";
                                                            }

                                                        }
                                                        foreach (Parameter p1 in pset)
                                                        {
                                                            if (p1.Definition.Name == "Poisson ratio")
                                                            {
                                                                materialEntry = materialEntry + p1.AsDouble().ToString(CultureInfo.InvariantCulture) + "\r\n";
                                                            }

                                                        }
                                                        foreach (Parameter p1 in pset)
                                                        {
                                                            if (p1.Definition.Name == "Unit weight")
                                                            {
                                                                materialEntry = materialEntry + (p1.AsDouble() / 929.3286287).ToString(CultureInfo.InvariantCulture) + "\r\n";
                                                            }
                                                        }
                                                        // MatID and matinfo grow together here, so MatID
                                                        // position k corresponds to matinfo position k + 1.
                                                        // Example: beams with materials M1, M2, M1 give
                                                        // MatID [M1, M2, M1] and matinfo [floor, M1, M2,
                                                        // M1]. The third beam's IndexOf(M1) is 0, so the
                                                        // beam export writes 1, the first M1 entry.
                                                        fc.MatID.Add(frame.StructuralMaterialId);
                                                        Str.MatGroup.Add(materialEntry);
                                                        matinfo.Add(materialEntry);
                                                        materialEntry = "";
                                                    }
                                                }
                                            }

                                        }

                                    }
                                }
                            }

                        }
                    }
                }

                materialEntry = "";

                // Overwrites any existing Materials.txt, and the folder must already exist.
                StreamWriter sw = new StreamWriter(directoryfloor + "\\Materials.txt");
                // The first line counts entries, not lines: a floor entry plus two beam entries
                // writes 3, even when the floor entry is empty.
                sw.WriteLine(matinfo.Count);
                foreach(string s in matinfo)
                {
                    // Write is used rather than WriteLine because each entry already ends with a
                    // line break, so an empty entry writes nothing.
                    sw.Write(s );

                }



                sw.Close();

                Str.Log.AddLine("Material added and file closed");
                PS_ID = PS_ID + 1;
            }
        }
    }
}
