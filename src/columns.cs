/*
 * Exports column data from the active Revit model, one level at a time, into text files and into
 * the shared static collections of Str. For each level in Str.LevelList it does three things: it
 * opens Columns-1.txt, Nodes.txt and Column load.txt in that floor's directory, it gathers
 * unhosted point loads lying at the level's elevation, and it writes the level's column loads. It
 * then finds the columns whose Top Level matches the floor's Level parameter and walks them twice.
 * The first pass reads material moduli, builds end nodes carrying hosted point loads, adds links
 * to the floor record and to Str.LinkList, and counts positive-volume solids; the second pass
 * writes one section record per such solid and adds a node to Str.FloorNodeList. After both
 * passes, node and column IDs are assigned through Str, the nodes are written out and Str stores
 * them, and each floor record goes into Str.floorsList, which becomes Str.FloorsArray at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using System.IO;
namespace DradaTec
{
    /// <summary>
    /// Revit runs the command under a read-only transaction; the model is only read here, and all
    /// output goes to files and to the static state in Str. Regeneration is manual.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class columns : IExternalCommand
    {
        /// <summary>
        /// Entry point Revit calls for the external command. message and elements are left
        /// untouched, and an exception thrown by columns_method propagates out of Execute rather
        /// than producing a failed result.
        /// </summary>
        public Result Execute(
ExternalCommandData commandData,
ref string message,
ElementSet elements)
        {
            columns_method(commandData);
            // Succeeded is returned unconditionally once columns_method completes.
            return Result.Succeeded;
        }
        /// <summary>
        /// Does all the export work for every level in Str.LevelList. Str.LevelList and
        /// directory.dir must be set before it runs, and each floor directory must already exist,
        /// since StreamWriter does not create missing folders.
        /// </summary>
        public static void columns_method(ExternalCommandData cd)
        {
            Str.Log.AddLine("Column method started");
            // Only the active document is read; every collector below runs against it.
            UIApplication revit = cd.Application;
            UIDocument uidoc = revit.ActiveUIDocument;
            Document doc = uidoc.Document;
            Str.Log.AddLine("Column data collected");
            // Every PointLoad in the model, hosted or not. The same collector is walked again for
            // each level and for each matching column, so loads are filtered inside those loops,
            // not here.
            ElementClassFilter Pointfilter = new ElementClassFilter(typeof(PointLoad));
            FilteredElementCollector PointCol = new FilteredElementCollector(doc);
            PointCol.WherePasses(Pointfilter);

            // Family instances whose structural type is Column; which floor a column belongs to is
            // decided later through its Top Level parameter.
            ElementStructuralTypeFilter Columnfilter = new ElementStructuralTypeFilter(StructuralType.Column);
            FilteredElementCollector ColumnCol = new FilteredElementCollector(doc);
            ColumnCol.WherePasses(Columnfilter);

            ElementClassFilter FloorsFilter = new ElementClassFilter(typeof(Floor));
            FilteredElementCollector FloorsCol = new FilteredElementCollector(doc);
            FloorsCol.WherePasses(FloorsFilter);

            // Materials and property set elements are gathered so that a column's material IDs can
            // be matched, by ID comparison in nested loops, to the structural asset that holds its
            // elastic moduli.
            ElementClassFilter MaterialFilter = new ElementClassFilter(typeof(Material));
            FilteredElementCollector MaterialCol = new FilteredElementCollector(doc);
            MaterialCol.WherePasses(MaterialFilter);

            ElementClassFilter PropertySetFilter = new ElementClassFilter(typeof(PropertySetElement));
            FilteredElementCollector PropertySetCol = new FilteredElementCollector(doc);
            PropertySetCol.WherePasses(PropertySetFilter);
            Str.Log.AddLine("Floors, Column filter applied");
            // Counts levels processed; it is used only in the log text.
            int SlabsCounter = 0;

            // One pass per level. Each pass creates its own floor record and three output files,
            // and adds to the static Str collections, which this method does not clear between
            // levels.
            foreach (Str.levelclass lvl in Str.LevelList)
            {
                // The main floor's ID names the output directory, and its Level parameter selects
                // the columns below.
                Floor floor = lvl.MainFloor();


                string FloorDirectory = "";
                // The ElementId text is used both in the folder name and as the floor record's ID.
                string FloorDirId = floor.Id.ToString();
                // A level at exactly elevation 0 is treated as the raft and gets the Raft_Floor_
                // prefix; every other level gets Floor_. For a floor with ID 1234 at elevation 0,
                // the folder is directory.dir followed by \Raft_Floor_ID_1234.
                if (lvl.elevation == 0)
                {
                    FloorDirectory = directory.dir + "\\Raft_Floor_ID_" + FloorDirId;
                }
                else
                {
                    FloorDirectory = directory.dir + "\\Floor_ID_" + FloorDirId;
                }
                // The floor record carries the floor ID, the elevation and the directory. It
                // collects this level's loose point loads, nodes and links, and is stored in
                // Str.floorsList once the level is done.
                Str.floor FloorRecord = new Str.floor(floor.Id.ToString(), lvl.elevation, FloorDirectory);
                SlabsCounter += 1;
                Str.Log.AddLine("Loop starting point for floor order (" + SlabsCounter + ") and coded with the value : " + floor.Id.ToString() + "\r\n" + "at the level:" + lvl.elevation);

                // Reset for each level, so each Columns-1.txt counts only its own floor's solids.
                int columnsCounter = 0;
                // The writers overwrite any existing files of the same names. Column load.txt is
                // closed right after the load section; the other two are closed only after the
                // Level parameter loop, so both exist, possibly empty, even when the floor has no
                // Level parameter.
                StreamWriter columnsFile = new StreamWriter(FloorDirectory + "\\Columns-1.txt");
                StreamWriter nodesFile = new StreamWriter(FloorDirectory + "\\Nodes.txt");
                StreamWriter columnLoadFile = new StreamWriter(FloorDirectory + "\\Column load.txt");

                    // Collects the point loads that belong to this level as loose loads, not as
                    // column-end loads.
                    foreach (Element e in PointCol)
                    {
                        PointLoad p = e as PointLoad;

                        // Only loads with no host element are taken here; loads hosted on a
                        // column's analytical model are picked up later at that column's ends.
                        if (p.HostElement == null)
                        {
                            // The elevation test is an exact floating-point comparison, so a load
                            // whose Z differs from lvl.elevation by any amount, however small, is
                            // skipped.
                            if (p.Point.Z == lvl.elevation)
                            {
                                // The load goes into the level's PointLoads list, which
                                // CreateColumnLoads uses next, and into the floor record.
                                lvl.PointLoads.Add(p);
                                Str.Log.AddLine("found Column Loads" + "\r\n" + "load : " + p.ForceVector.ToString() + "\r\n" + "LoadCase :" + p.LoadCaseName);
                                // The load position is stored scaled by 1/0.3048, and the same
                                // PointLoad object is added to both the nodal force list and the
                                // nodal moment list.
                                FloorRecord.ForcesPos.Add(p.Point / 0.3048);
                                FloorRecord.NodalForces.Add(p);
                                FloorRecord.NodalMoments.Add(p);
                                Str.Log.AddLine("forces added to floor object");
                            }
                        }
                    }

                    // Builds lvl.ColumnLoads from the PointLoads gathered above, so it must run
                    // after that loop and before the count below is written.
                    lvl.CreateColumnLoads();
                    Str.Log.AddLine("the count for the point loads in s is :" + lvl.PointLoads.Count.ToString());
                    // Column load.txt starts with the number of column loads, followed by each
                    // load's text. Write adds no line break, so any separation between records
                    // comes from ColumnLoad.ToString. With no loads, the file holds just 0.
                    columnLoadFile.WriteLine(lvl.ColumnLoads.Count.ToString());
                    foreach (Str.ColumnLoad col in lvl.ColumnLoads)
                    {
                        columnLoadFile.Write(col.ToString());
                    }
                    columnLoadFile.Close();

                    // The value string of the floor's Level parameter is the key for matching
                    // columns by their Top Level value.
                    ParameterMap params_floor = floor.ParametersMap;

                    foreach (Parameter par_floor in params_floor)
                    {
                        // Everything from here to the node output runs once for each floor
                        // parameter named Level; with no such parameter, this level gets no column
                        // records, nodes or links.
                        if (par_floor.Definition.Name == "Level")
                        {
                            // Set to the top Z of each matched column's analytical curve, in model
                            // units, so the last matched column's value is what remains.
                            double columnhight = 0;
                            Str.Log.AddLine("Start looping for elements in a floor");
                            // First pass over all columns: it reads moduli, builds the
                            // load-carrying end nodes and links, and counts the solids that the
                            // second pass will write.
                            foreach (Element clm_ in ColumnCol)
                            {
                                // Each column is cast to FamilyInstance for its parameter map and
                                // geometry, while the analytical model is read through the Element
                                // reference.
                                FamilyInstance clm = clm_ as FamilyInstance;
                                ParameterMap par_column = clm.ParametersMap;
                                foreach (Parameter par_col in par_column)
                                {

                                    if (par_col.Definition.Name == "Top Level")
                                    {
                                        // A column belongs to this floor when the display string
                                        // of its Top Level equals that of the floor's Level, so
                                        // the match is made on level name text, not on element ID.
                                        if (par_floor.AsValueString() == par_col.AsValueString())
                                        {
                                            // E and G stay 0 if none of the column's materials
                                            // leads to a structural asset with these parameters.
                                            // When several materials or assets match, the last one
                                            // read wins.
                                            double E = 0;
                                            double G = 0;
                                            // GetMaterialIds(false) gives the geometry materials,
                                            // not paint materials. Each one is found by a linear
                                            // search through all materials, and its structural
                                            // asset by a search through all property sets.
                                            foreach (ElementId id in clm_.GetMaterialIds(false))
                                            {
                                                foreach (Material mat in MaterialCol)
                                                {
                                                    if (mat.Id == id)
                                                    {
                                                        ElementId asset_id = mat.StructuralAssetId;
                                                        foreach (PropertySetElement prop in PropertySetCol)
                                                        {
                                                            if (prop.Id == asset_id)
                                                            {
                                                                ParameterSet pars = prop.Parameters;
                                                                foreach (Parameter par in pars)
                                                                {
                                                                    // Both moduli are read with AsDouble and divided by
                                                                    // 3048 before use.
                                                                    if (par.Definition.Name == "Young modulus")
                                                                        E = par.AsDouble() / 3048;

                                                                }
                                                                foreach (Parameter par in pars)
                                                                {
                                                                    if (par.Definition.Name == "Shear modulus")
                                                                        G = par.AsDouble() / 3048;
                                                                }

                                                            }
                                                        }
                                                    }
                                                }
                                            }//taking the young modulus and shear modulus for each column.

                                            // Default geometry options. Only Solid objects at the
                                            // top level of the element's geometry are examined, so
                                            // a solid nested inside a GeometryInstance is not seen
                                            // by this loop.
                                            Options geomOptions = new Options();
                                            GeometryElement geomElement = clm.get_Geometry(geomOptions);

                                            foreach (GeometryObject geomObj in geomElement)
                                            {
                                                if (geomObj is Solid)
                                                {
                                                    Solid geomsolid = geomObj as Solid;
                                                    // Zero-volume solids are skipped here exactly as in
                                                    // the second pass, which keeps the header count
                                                    // equal to the number of records written.
                                                    if (geomsolid.Volume > 0)
                                                    {
                                                        // Counted once for every solid the second pass
                                                        // writes a record for. This is the count written
                                                        // as the first line of Columns-1.txt.
                                                        columnsCounter++;
                                                        FaceArray faces = geomsolid.Faces;
                                                        // A solid counts as circular when any of its faces
                                                        // is cyclic in its first parametric direction, as a
                                                        // cylindrical side face is; the whole solid then
                                                        // goes through the circular branch.
                                                        bool circ = false;
                                                        foreach (Face face in faces)
                                                        {
                                                            if (face.get_IsCyclic(0))
                                                            {
                                                                circ = true;
                                                            }
                                                        }
                                                        // The faces are walked twice: first to classify the
                                                        // whole solid, then to build nodes from the faces
                                                        // that qualify.
                                                        foreach (Face face in faces)
                                                        {
                                                            if (circ)
                                                            {
                                                                UV center = new UV(0, 0);
                                                                XYZ normal = face.ComputeNormal(center);
                                                                // In the circular case, only a face whose normal at
                                                                // UV (0,0) has Z exactly 1 and which is not itself
                                                                // cyclic, meaning a flat face pointing straight up,
                                                                // produces nodes.
                                                                if (normal.Z == 1 && !face.get_IsCyclic(0))
                                                                {
                                                                    EdgeArrayArray loops = face.EdgeLoops;
                                                                    // The first edge of the flat face's first loop is
                                                                    // taken as the section circle and cast to Arc; its
                                                                    // Radius gives the section size.
                                                                    Edge ed = loops[0][0];
                                                                    Arc arc = (Arc)ed.AsCurve();
                                                                    // The analytical curve's start point becomes the
                                                                    // bottom node and its end point the top node.
                                                                    Curve curve = clm_.GetAnalyticalModel().GetCurve();

                                                                    // Both end nodes share a two-point section: the top
                                                                    // point, and that point moved one radius along X.
                                                                    // The third argument is 0 in every circular branch
                                                                    // and 1 in every rectangular one, and the last is
                                                                    // the analytical length in metres. For a top end at
                                                                    // (10, 20, 30) feet and a radius of 1 foot, the
                                                                    // points are (3.048, 6.096, 9.144) and (3.3528,
                                                                    // 6.096, 9.144).
                                                                    Str.Node bottomnode = new Str.Node(curve.GetEndPoint(0) * 0.3048, new XYZ[2] { curve.GetEndPoint(1) * 0.3048, curve.GetEndPoint(1) * 0.3048 + new XYZ(arc.Radius * 0.3048, 0, 0) }, 0, clm_.GetAnalyticalModel().GetCurve().ApproximateLength * 0.3048);
                                                                    Str.Node topnode = new Str.Node(curve.GetEndPoint(1) * 0.3048, new XYZ[2] { curve.GetEndPoint(1) * 0.3048, curve.GetEndPoint(1) * 0.3048 + new XYZ(arc.Radius * 0.3048, 0, 0) }, 0, clm_.GetAnalyticalModel().GetCurve().ApproximateLength * 0.3048);
                                                                    foreach (Element f in PointCol)
                                                                    {
                                                                        PointLoad p = f as PointLoad;
                                                                        // Only loads hosted on this column's analytical
                                                                        // model are split between its two ends.
                                                                        if (p.HostElementId == clm_.GetAnalyticalModel().Id)
                                                                        {

                                                                            Str.Log.AddLine("Found Point Load");
                                                                            Str.Log.AddLine("Point load Host ID = :" + p.HostElementId?.ToString());
                                                                            Str.Log.AddLine("Current Column Analytical Object ID \r\n (clm.GetAnalyticalModel().Id) = " + clm_.GetAnalyticalModel().Id?.ToString());

                                                                            // A load within 0.01 of the bottom node, in metres
                                                                            // after scaling, goes to the bottom node; every
                                                                            // other hosted load, wherever it sits on the column,
                                                                            // goes to the top node. With the bottom at (0,0,0)
                                                                            // m, a load at (0,0,0.005) m counts as bottom and
                                                                            // one at (0,0,0.02) m as top.
                                                                            if (((p.Point) * 0.3048 - bottomnode.Pos).GetLength() < 1e-2)
                                                                            {
                                                                                Str.Log.AddLine("point force added to bottom node");
                                                                                // Each node keeps both a PointLoadCase, with the
                                                                                // force divided by 32800.8398 and the moment passed
                                                                                // unscaled, and the raw PointLoad.
                                                                                bottomnode.PlList.Add(new Str.PointLoadCase(p.ForceVector / 32800.8398, p.MomentVector, p.LoadCaseName));
                                                                                bottomnode.PLList.Add(p);

                                                                            }
                                                                            else
                                                                            {
                                                                                Str.Log.AddLine("point force added to top node");
                                                                                topnode.PlList.Add(new Str.PointLoadCase(p.ForceVector / 32800.8398, p.MomentVector, p.LoadCaseName));
                                                                                topnode.PLList.Add(p);
                                                                            }
                                                                        }
                                                                    }
                                                                    // The top node is added to the floor record first,
                                                                    // so the last entry of NodeList is that top node
                                                                    // when the link is built. The bottom node is
                                                                    // referenced only by the link, and Link takes G
                                                                    // before E.
                                                                    FloorRecord.AddNode(topnode);
                                                                    FloorRecord.AddLink(new Str.Link(FloorRecord.NodeList[FloorRecord.NodeList.Count - 1], bottomnode, G, E));
                                                                }
                                                            }

                                                            else
                                                            {
                                                                UV center = new UV(0, 0);
                                                                XYZ normal = face.ComputeNormal(center);
                                                                XYZ pos = new XYZ();
                                                                Curve curve = clm_.GetAnalyticalModel().GetCurve();
                                                                List<XYZ> lsofpos = new List<XYZ>();
                                                                // Only faces whose normal has Z exactly 1, the
                                                                // upward flat faces, produce nodes. This face loop
                                                                // has no break, so every such face adds its own node
                                                                // and link.
                                                                if (normal.Z == 1)
                                                                {


                                                                    EdgeArrayArray loops = face.EdgeLoops;
                                                                    foreach (EdgeArray edgout in loops)
                                                                    {
                                                                        foreach (Edge ed in edgout)
                                                                        {
                                                                            Curve crv = ed.AsCurve();
                                                                            // Each edge contributes its start point, so a closed
                                                                            // loop of four edges gives each of the four corners
                                                                            // once, in metres.
                                                                            lsofpos.Add(crv.GetEndPoint(0) * 0.3048);

                                                                        }
                                                                    }
                                                                    // Both end nodes receive the same corner array and
                                                                    // the value 1 used by the rectangular branches.
                                                                    Str.Node bottomnode = new Str.Node(curve.GetEndPoint(0) * 0.3048, lsofpos.ToArray(), 1, curve.ApproximateLength * 0.3048);
                                                                    Str.Node topnode = new Str.Node(curve.GetEndPoint(1) * 0.3048, lsofpos.ToArray(), 1, curve.ApproximateLength * 0.3048);

                                                                    // Hosted loads are split between the ends by the
                                                                    // same 0.01 bottom test as in the circular branch.
                                                                    foreach (Element f in PointCol)
                                                                    {
                                                                        PointLoad p = f as PointLoad;

                                                                        if (p.HostElementId == clm_.GetAnalyticalModel().Id)
                                                                        {
                                                                            Str.Log.AddLine("Found Point Load");
                                                                            Str.Log.AddLine("Point load Host ID = :" + p.HostElementId?.ToString());
                                                                            Str.Log.AddLine("Current Column Analytical Object ID \r\n (clm.GetAnalyticalModel().Id) = " + clm_.GetAnalyticalModel().Id?.ToString());
                                                                            if (((p.Point) * 0.3048 - bottomnode.Pos).GetLength() < 1e-2)
                                                                            {
                                                                                Str.Log.AddLine("point force added to bottom node");
                                                                                bottomnode.PlList.Add(new Str.PointLoadCase(p.ForceVector / 32800.8398, p.MomentVector, p.LoadCaseName));
                                                                                bottomnode.PLList.Add(p);
                                                                            }
                                                                            else
                                                                            {
                                                                                Str.Log.AddLine("point force added to top node");
                                                                                topnode.PlList.Add(new Str.PointLoadCase(p.ForceVector / 32800.8398, p.MomentVector, p.LoadCaseName));
                                                                                topnode.PLList.Add(p);
                                                                            }
                                                                        }
                                                                    }
                                                                    FloorRecord.AddNode(topnode);
                                                                    FloorRecord.AddLink(new Str.Link(FloorRecord.NodeList[FloorRecord.NodeList.Count - 1], bottomnode, G, E));
                                                                }

                                                            }
                                                        }
                                                    }
                                                }
                                            }//get the actual length of each column and the properties of the material and the loads on the col analytical sgements.

                                            // After the face work, a second pair of nodes is built
                                            // from the analytical curve alone, without section
                                            // data. These nodes carry the column's hosted loads
                                            // into the shared Str.LinkList.
                                            AnalyticalModel a = clm_.GetAnalyticalModel();
                                            Curve curv = a.GetCurve();
                                            columnhight = curv.GetEndPoint(1).Z;
                                            // bottomnode2 and topnode2 take only positions, in
                                            // metres.
                                            Str.Node bottomnode2 = new Str.Node(curv.GetEndPoint(0) * 0.3048);
                                            Str.Node topnode2 = new Str.Node(curv.GetEndPoint(1) * 0.3048);


                                            foreach (Element e in PointCol)
                                            {
                                                PointLoad p = e as PointLoad;

                                                if (p.HostElementId == clm_.GetAnalyticalModel().Id)
                                                {

                                                    Str.Log.AddLine("Found Hosted Point Load" + " \r\n" + "Point load Host ID = :" + p.HostElementId?.ToString() + "\r\n" + "Current Column Analytical Object ID \r\n (clm.GetAnalyticalModel().Id) = " + clm_.GetAnalyticalModel().Id?.ToString());

                                                    Str.Log.AddLine("Point load Host ID = :" + p.HostElementId?.ToString());
                                                    Str.Log.AddLine("Current Column Analytical Object ID \r\n (clm.GetAnalyticalModel().Id) = " + clm_.GetAnalyticalModel().Id?.ToString());
                                                    // Logs whether the load lies at the bottom end,
                                                    // using the same 0.01 test as the assignment that
                                                    // follows.
                                                    if (((p.Point) * 0.3048 - bottomnode2.Pos).GetLength() < 1e-2)
                                                    {
                                                        Str.Log.AddLine(true.ToString());
                                                    }
                                                    else
                                                    {

                                                        Str.Log.AddLine(false.ToString());

                                                    }

                                                    if (((p.Point) * 0.3048 - bottomnode2.Pos).GetLength() < 1e-2)
                                                    {
                                                        Str.Log.AddLine("point force added to bottom node");
                                                        bottomnode2.PlList.Add(new Str.PointLoadCase(p.ForceVector / 32800.8398, p.MomentVector, p.LoadCaseName));
                                                        bottomnode2.PLList.Add(p);
                                                    }
                                                    else
                                                    {
                                                        Str.Log.AddLine("point force added to top node");
                                                        topnode2.PlList.Add(new Str.PointLoadCase(p.ForceVector / 32800.8398, p.MomentVector, p.LoadCaseName));
                                                        topnode2.PLList.Add(p);
                                                    }
                                                }
                                            }//adding the loads to the element nodes (column free ends)

                                            Str.Log.AddLine("Assign top node and bottom node");
                                            Str.Log.AddLine("Wait for it, top node is [ " + bottomnode2.ToString() + " ] And bottom node is [  " + topnode2.ToString() + "]");

                                            // Each match adds one link to the shared Str.LinkList
                                            // in collector order, with the top node first and G
                                            // before E; updateColID later works over this whole
                                            // list.
                                            Str.LinkList.Add(new Str.Link(topnode2, bottomnode2, G, E));

                                            Str.Log.AddLine("New link is addes - link text is: " + Str.LinkList[Str.LinkList.Count - 1].ToString());
                                            Str.Log.AddLine("Done that felt good!");

                                        }
                                    }
                                }
                            }

                            // Header of Columns-1.txt: the first-pass count of column solids with
                            // positive volume. One record per such solid follows.
                            columnsFile.WriteLine(columnsCounter);
                            Str.Log.AddLine("write the count of elements");

                            // The second pass repeats the same column, Top Level, solid and volume
                            // filters as the first, so it writes exactly columnsCounter records.
                            Str.Log.AddLine("Start looping for elements in a floor AGAIN");


                            foreach (Element clm_ in ColumnCol)

                            {
                                FamilyInstance clm = clm_ as FamilyInstance;
                                ParameterMap par_column = clm.ParametersMap;
                                foreach (Parameter par_col in par_column)
                                {

                                    if (par_col.Definition.Name == "Top Level")
                                    {
                                        if (par_floor.AsValueString() == par_col.AsValueString())
                                        {
                                            Options geomOptions = new Options();
                                            GeometryElement geomElement = clm.get_Geometry(geomOptions);

                                            foreach (GeometryObject geomObj in geomElement)
                                            {
                                                if (geomObj is Solid)
                                                {
                                                    Solid geomsolid = geomObj as Solid;
                                                    if (geomsolid.Volume > 0)
                                                    {

                                                        //this place is where the section is recorded in file
                                                        Str.Log.AddLine("Start a column sequince record");
                                                        // Each record starts with the line ID and a 0,
                                                        // followed by the section lines, then 0, the
                                                        // analytical length in metres, 0 and 0.
                                                        columnsFile.WriteLine("ID");
                                                        columnsFile.WriteLine(0);


                                                        //here I must test for the faces of that column in order to take the section
                                                        FaceArray faces = geomsolid.Faces;
                                                        // Same circular test as in the first pass.
                                                        bool circ = false;
                                                        foreach (Face face in faces)
                                                        {
                                                            if (face.get_IsCyclic(0))
                                                            {
                                                                circ = true;
                                                            }
                                                        }
                                                        foreach (Face face in faces)
                                                        {
                                                            Str.Log.AddLine("Test Column for section");
                                                            if (circ)
                                                            {
                                                                Str.Log.AddLine("found a circural column");
                                                                UV center = new UV(0, 0);
                                                                XYZ normal = face.ComputeNormal(center);
                                                                // Here a flat face pointing either up or down
                                                                // qualifies, and the break after the first one means
                                                                // only one face per solid is written. If no face
                                                                // qualifies, the record has no section lines.
                                                                if ((normal.Z == 1 || normal.Z == -1) && !face.get_IsCyclic(0))
                                                                {
                                                                    Str.Log.AddLine("going once only");
                                                                    EdgeArrayArray loops = face.EdgeLoops;
                                                                    Edge ed = loops[0][0];
                                                                    Arc arc = (Arc)ed.AsCurve();
                                                                    PlanarFace pface = (PlanarFace)face;

                                                                    // Circular section layout: six -x lines, the arc
                                                                    // centre X and Y, -x, the point one radius along X
                                                                    // from the centre, and a closing -x, twelve lines in
                                                                    // all. For a centre at (5, 2) feet with a radius of
                                                                    // 0.5 foot, it writes 1.524 and 0.6096, then 1.6764
                                                                    // and 0.6096.
                                                                    columnsFile.WriteLine("-x");
                                                                    columnsFile.WriteLine("-x");
                                                                    columnsFile.WriteLine("-x");
                                                                    columnsFile.WriteLine("-x");
                                                                    columnsFile.WriteLine("-x");
                                                                    columnsFile.WriteLine("-x");
                                                                    // Invariant culture keeps the decimal separator a
                                                                    // dot whatever the machine's locale.
                                                                    columnsFile.WriteLine((arc.Center.X * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                                    columnsFile.WriteLine((arc.Center.Y * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                                    columnsFile.WriteLine("-x");
                                                                    columnsFile.WriteLine((arc.Center.X * 0.3048 + arc.Radius * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                                    columnsFile.WriteLine((arc.Center.Y * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                                    columnsFile.WriteLine("-x");
                                                                    Curve curve = clm_.GetAnalyticalModel().GetCurve();
                                                                    Str.Node topnode = new Str.Node(curve.GetEndPoint(1) * 0.3048);
                                                                    Str.Log.AddLine("Assign top node as center of circular column");
                                                                    // The node added to Str.FloorNodeList has the same
                                                                    // form as the circular top node of the first pass:
                                                                    // top position, two-point section, 0, and length in
                                                                    // metres.
                                                                    Str.FloorNodeList.Add(new Str.Node(curve.GetEndPoint(1) * 0.3048, new XYZ[2] { curve.GetEndPoint(1) * 0.3048, curve.GetEndPoint(1) * 0.3048 + new XYZ(arc.Radius * 0.3048, 0, 0) }, 0, curve.ApproximateLength * 0.3048));
                                                                    Str.Log.AddLine(" floor node list is added with one node :" + Str.FloorNodeList[Str.FloorNodeList.Count - 1].ToString());
                                                                    break;
                                                                }

                                                            }
                                                            else //continue to rectnagular column
                                                            {
                                                                // Runs for each face until the first horizontal one;
                                                                // faces with other normals only produce a log line.
                                                                Str.Log.AddLine("Rectangle column found");
                                                                UV center = new UV(0, 0);
                                                                XYZ normal = face.ComputeNormal(center);
                                                                XYZ pos = new XYZ();


                                                                List<XYZ> lsofpos = new List<XYZ>();
                                                                // The first flat face pointing up or down supplies
                                                                // the corners and ends the face loop.
                                                                if ((normal.Z == 1 || normal.Z == -1))
                                                                {


                                                                    EdgeArrayArray loops = face.EdgeLoops;
                                                                    Str.Log.AddLine("Add column corners");
                                                                    foreach (EdgeArray edgout in loops)
                                                                    {
                                                                        foreach (Edge ed in edgout)
                                                                        {
                                                                            Curve crv = ed.AsCurve();
                                                                            XYZ P = crv.GetEndPoint(0);
                                                                            columnsFile.WriteLine((P.X * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                                            columnsFile.WriteLine((P.Y * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                                            // Each corner is written as three lines: X and Y in
                                                                            // metres, then a literal 0. A corner at (1, 2) feet
                                                                            // writes 0.3048, 0.6096 and 0. A four-edge outline
                                                                            // gives twelve lines, the same as the circular
                                                                            // layout; more loops or edges give more lines.
                                                                            columnsFile.WriteLine("0");
                                                                            lsofpos.Add(P * 0.3048);

                                                                        }
                                                                    }

                                                                    Curve curve = clm_.GetAnalyticalModel().GetCurve();
                                                                    // The floor node sits at the analytical curve's top
                                                                    // end, in metres, and carries the corners collected
                                                                    // above.
                                                                    XYZ topnode = curve.GetEndPoint(1) * 0.3048;
                                                                    Str.Log.AddLine("Assign top node as center of rectngular column");
                                                                    // The length goes in metres, as in the circular branch above.
                                                                    Str.FloorNodeList.Add(new Str.Node(topnode, lsofpos.ToArray(), 1, curve.ApproximateLength * 0.3048));
                                                                    Str.Log.AddLine(" floor node list is added with one node :" + Str.FloorNodeList[Str.FloorNodeList.Count - 1].ToString());
                                                                    break;
                                                                }

                                                            }
                                                        }

                                                        // Tail of the record: 0, the analytical length in
                                                        // metres, then two more 0 lines. A 10-foot column
                                                        // writes 3.048.
                                                        columnsFile.WriteLine("0");
                                                        AnalyticalModel a = clm_.GetAnalyticalModel();
                                                        Curve curv = a.GetCurve();
                                                        Str.Log.AddLine("Add hight to column property");
                                                        columnsFile.WriteLine((curv.ApproximateLength * 0.3048).ToString(CultureInfo.InvariantCulture));
                                                        columnsFile.WriteLine("0");
                                                        columnsFile.WriteLine("0");





                                                    }

                                                }
                                            }//in this discription I want to get the dimentios of column


                                        }
                                    }
                                }
                            }

                            Str.Log.AddLine("Start assinging the node ID to nodes in slab");
                            // UpdataNodeID turns Str.FloorNodeList into the array written to
                            // Nodes.txt, and updateColID does the same for Str.LinkList. Neither
                            // list is cleared in this method, so what each floor's output contains
                            // depends on how these Str methods treat entries left from earlier
                            // levels.
                            Str.UpdataNodeID(Str.FloorNodeList, out Str.Node[] ArrayOfNodes);//updata the column ID with nodes got from floors
                            Str.Log.AddLine("Assinging done");
                            Str.Log.AddLine("Start assinging the column ID");
                            Str.updateColID(Str.LinkList, out Str.Link[] ArrayOfLinks); //updata the column ID
                            Str.Log.AddLine("Assinging done");
                            Str.Log.AddLine("Start writing the output node text file:");
                            // Nodes.txt gets one line per node, holding its ToString text in the
                            // order of the returned array; the same text is mirrored to the log.
                            foreach (Str.Node nod in ArrayOfNodes)
                            {
                                nodesFile.WriteLine(nod.ToString());
                                Str.Log.AddLine(nod.ToString());

                            }
                            Str.Log.AddLine("End writing the output Node text file");

                            Str.Log.AddLine("start recording the floor Nodes to Asm Nodes");
                            // StoreFloorNodes and StoreFloorColumns run only after both ID updates
                            // and after Nodes.txt has been written.
                            Str.StoreFloorNodes();
                            Str.Log.AddLine("start recording the floor columns to Asm columns");
                            Str.StoreFloorColumns();
                            Str.Log.AddLine("End column updata");
                        }
                    }
                // Closing flushes the buffered column records and node lines to disk; until then
                // the files may be incomplete.
                columnsFile.Close();
                Str.Log.AddLine("Column file close  ");
                nodesFile.Close();
                Str.Log.AddLine("Node file close");

                // The floor record joins Str.floorsList only after its files are closed.
                Str.floorsList.Add(FloorRecord);
                Str.Log.AddLine("directroy for the current floor :" + FloorRecord.Dir + "    elevation  " + FloorRecord.Z);

            }
            // The array is rebuilt from the whole list, including any floors added to it before
            // this call.
            Str.FloorsArray = Str.floorsList.ToArray();


        }

        /// <summary>
        /// Comparison for sorting floors by descending elevation: it returns 1 when a is lower, so
        /// the higher floor comes first. For a.Z = 3 and b.Z = 6 it returns 1, so b sorts ahead of
        /// a; equal Z returns 0.
        /// </summary>
        private static int compar(Str.floor a, Str.floor b)
        {
            if (a.Z < b.Z) return 1;
            else if (a.Z > b.Z) return -1;
            else return 0;
        }
    }
}
