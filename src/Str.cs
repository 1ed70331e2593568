using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace DradaTec
{
    /// <summary>
    /// What the export steps share: the log, the levels with their floors, drops and loads, the
    /// load cases and materials (this file), and the floors' nodes and vertical links
    /// (Str_Assembly.cs). Lengths stay in feet inside and are written in metres.
    /// </summary>
    public static partial class Str
    {
        public static List<levelclass> LevelList = new List<levelclass>();
        public static List<string> LoadCases = new List<string>();
        public static List<string> MatGroup = new List<string>();
        public static bool SoilExist;

        /// <summary>
        /// Clears all the export only appends to, so a second export in the same session starts
        /// clean. The log is left as it is: Dir_Method loads it next.
        /// </summary>
        public static void Start()
        {
            LevelList.Clear();
            LoadCases.Clear();
            MatGroup.Clear();
            SoilExist = false;
            floorsList.Clear();
            FloorsArray = new floor[0];
            FloorNodeList.Clear();
            LinkList.Clear();
            AsmLinkList.Clear();
            AsmNodeList.Clear();
            WallCounts.Clear();
            NodeCount = 0;
            LinkCount = 0;
        }

        /// <summary>
        /// The export log, Log.txt in the folder Load is given. Lines before the first Load are
        /// dropped. After UnLoad a line opens the file again and is added at its end.
        /// </summary>
        public static class Log
        {
            private static string path;
            private static StreamWriter writer;

            public static void Load(string folder)
            {
                UnLoad();
                path = folder + "\\Log.txt";
                writer = new StreamWriter(path);
                writer.AutoFlush = true;
            }

            public static void AddLine(string text)
            {
                if (path == null) return;
                if (writer == null)
                {
                    writer = new StreamWriter(path, true);
                    writer.AutoFlush = true;
                }
                writer.WriteLine(text);
            }

            public static void AddLines(string[] lines)
            {
                foreach (string line in lines) AddLine(line);
            }

            public static void UnLoad()
            {
                if (writer != null) writer.Close();
                writer = null;
            }
        }

        /// <summary>
        /// One model level: its floors, the main floor and the drops among them, and its loads.
        /// </summary>
        public class levelclass
        {
            public string Name;
            /// <summary>Level.Elevation, in feet like the model's Z values it is compared with.</summary>
            public double elevation;
            public List<Floor> floorsCollector = new List<Floor>();
            /// <summary>The main floor's closed loops. A loop that a drop fills is left empty, so it is no opening.</summary>
            public List<Curve[]> MainContours = new List<Curve[]>();
            public Floor[] DropsList = new Floor[0];
            /// <summary>In step with DropsList: 1 for a drop lying above the main floor, else 0.</summary>
            public List<int> DropsDirection = new List<int>();
            /// <summary>The level's load cases in addLoadCase order; patch and column load values follow it.</summary>
            public List<string> LoadCaseNames = new List<string>();
            public List<AreaLoad> AreaLoads = new List<AreaLoad>();
            public List<PatchLoad> patchloads = new List<PatchLoad>();
            public List<PointLoad> PointLoads = new List<PointLoad>();
            public List<ColumnLoad> ColumnLoads = new List<ColumnLoad>();
            public List<ElementId> MatID = new List<ElementId>();
            private Floor[] ranked = new Floor[0];

            public levelclass(Level level)
            {
                Name = level.Name;
                elevation = level.Elevation;
            }

            /// <summary>
            /// Ranks the level's floors by the area of their largest loop: the largest floor is the
            /// main floor, the others are its drops.
            /// </summary>
            public void SaveDrops()
            {
                ranked = floorsCollector.OrderByDescending(f => Loops(f).Max(l => Area(l))).ToArray();
                DropsList = ranked.Skip(1).ToArray();
                DropsDirection = DropsList.Select(d => Z(d) > Z(ranked[0]) + 0.001 ? 1 : 0).ToList();
                MainContours = Loops(ranked[0]);
                for (int k = 1; k < MainContours.Count; k++)
                {
                    Curve[] loop = MainContours[k];
                    if (DropsList.Any(d => Loops(d).Any(l => l.Length == loop.Length && loop.All(c => l.Any(e => (e.GetEndPoint(0) - c.GetEndPoint(0)).GetLength() < 0.001)))))
                    {
                        MainContours[k] = new Curve[0];
                    }
                }
            }

            /// <summary>The floor of the given rank by size: 1, the default, is the main floor.</summary>
            public Floor MainFloor(int rank = 1)
            {
                return ranked[rank - 1];
            }

            public void addLoadCase(string name)
            {
                if (!LoadCaseNames.Contains(name)) LoadCaseNames.Add(name);
            }

            /// <summary>
            /// One patch per loaded outline: area loads on the same points share a patch, which sums
            /// each load case's Z load in Slab.txt's units (/3048). A load is counted once however
            /// often it was added.
            /// </summary>
            public void CreateAreaLoads()
            {
                patchloads = new List<PatchLoad>();
                foreach (AreaLoad a in AreaLoads.GroupBy(x => x.Id.IntegerValue).Select(g => g.First()))
                {
                    XYZ[] points = Enumerable.Range(0, a.NumRefPoints).Select(k => a.GetRefPoint(k) * 0.3048).ToArray();
                    PatchLoad patch = patchloads.FirstOrDefault(p => p.Points.Length == points.Length && p.Points.Zip(points, (u, v) => (u - v).GetLength() < 1e-3).All(b => b));
                    if (patch == null)
                    {
                        patch = new PatchLoad(points, LoadCaseNames.Count);
                        patchloads.Add(patch);
                    }
                    patch.Values[LoadCaseNames.IndexOf(a.LoadCaseName)] += a.ForceVector1.Z / 3048;
                }
            }

            /// <summary>
            /// One column load per loaded point: point loads at the same point share it, which sums
            /// each load case's Z force in t (/32800.8398, as the columns' point loads). A load is
            /// counted once however often it was added.
            /// </summary>
            public void CreateColumnLoads()
            {
                ColumnLoads = new List<ColumnLoad>();
                foreach (PointLoad p in PointLoads.GroupBy(x => x.Id.IntegerValue).Select(g => g.First()))
                {
                    XYZ pos = p.Point * 0.3048;
                    ColumnLoad load = ColumnLoads.FirstOrDefault(c => (c.Pos - pos).GetLength() < 1e-3);
                    if (load == null)
                    {
                        load = new ColumnLoad(pos, LoadCaseNames.Count);
                        ColumnLoads.Add(load);
                    }
                    load.Values[LoadCaseNames.IndexOf(p.LoadCaseName)] += p.ForceVector.Z / 32800.8398;
                }
            }

            /// <summary>
            /// The floor's raw analytical curves in closed loops, as floors.cs groups them: a curve
            /// ends its loop where the next one does not start within 0.001 ft of its end.
            /// </summary>
            private static List<Curve[]> Loops(Floor f)
            {
                IList<Curve> curves = f.GetAnalyticalModel().GetCurves(AnalyticalCurveType.RawCurves);
                List<Curve[]> loops = new List<Curve[]>();
                List<Curve> loop = new List<Curve>();
                for (int k = 0; k < curves.Count; k++)
                {
                    loop.Add(curves[k]);
                    if (k == curves.Count - 1 || (curves[k].GetEndPoint(1) - curves[k + 1].GetEndPoint(0)).GetLength() >= 0.001)
                    {
                        loops.Add(loop.ToArray());
                        loop = new List<Curve>();
                    }
                }
                return loops;
            }

            /// <summary>Enclosed area: the shoelace sum over the end points, plus each arc's segment.</summary>
            private static double Area(Curve[] loop)
            {
                double area = 0;
                foreach (Curve c in loop)
                {
                    XYZ p = c.GetEndPoint(0);
                    XYZ q = c.GetEndPoint(1);
                    area += p.X * q.Y - q.X * p.Y;
                    Arc arc = c as Arc;
                    if (arc != null)
                    {
                        double sweep = c.GetEndParameter(1) - c.GetEndParameter(0);
                        area += arc.Normal.Z * arc.Radius * arc.Radius * (sweep - Math.Sin(sweep));
                    }
                }
                return Math.Abs(area) / 2;
            }

            private static double Z(Floor f)
            {
                return f.GetAnalyticalModel().GetCurves(AnalyticalCurveType.RawCurves)[0].GetEndPoint(0).Z;
            }
        }

        /// <summary>
        /// A Load Patch.txt record: the point count, X and Y (m) of each point, then one value per
        /// load case, one a line.
        /// </summary>
        public class PatchLoad
        {
            public XYZ[] Points;
            public double[] Values;

            public PatchLoad(XYZ[] points, int cases)
            {
                Points = points;
                Values = new double[cases];
            }

            public override string ToString()
            {
                string text = Points.Length + "\r\n";
                foreach (XYZ p in Points) text += p.X.ToString(CultureInfo.InvariantCulture) + "\r\n" + p.Y.ToString(CultureInfo.InvariantCulture) + "\r\n";
                foreach (double v in Values) text += v.ToString(CultureInfo.InvariantCulture) + "\r\n";
                return text;
            }
        }

        /// <summary>
        /// A Column load.txt record: X and Y (m) of the point, then one value per load case, one a
        /// line.
        /// </summary>
        public class ColumnLoad
        {
            public XYZ Pos;
            public double[] Values;

            public ColumnLoad(XYZ pos, int cases)
            {
                Pos = pos;
                Values = new double[cases];
            }

            public override string ToString()
            {
                string text = Pos.X.ToString(CultureInfo.InvariantCulture) + "\r\n" + Pos.Y.ToString(CultureInfo.InvariantCulture) + "\r\n";
                foreach (double v in Values) text += v.ToString(CultureInfo.InvariantCulture) + "\r\n";
                return text;
            }
        }
    }
}
