using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace DradaTec
{
    /// <summary>
    /// The floors' nodes and the vertical links between them. Node and link numbers run on across
    /// floors from 1; positions are in metres, and a link end takes the stored node within 0.01 m.
    /// </summary>
    public static partial class Str
    {
        public static List<floor> floorsList = new List<floor>();
        public static floor[] FloorsArray = new floor[0];
        /// <summary>The current floor's new nodes, until StoreFloorNodes stores them.</summary>
        public static List<Node> FloorNodeList = new List<Node>();
        /// <summary>The current floor's column links, until StoreFloorColumns stores them.</summary>
        public static List<Link> LinkList = new List<Link>();
        public static List<Link> AsmLinkList = new List<Link>();
        private static List<Node> AsmNodeList = new List<Node>();
        /// <summary>The wall count of each floor the wall stage is through, in FloorsArray order.</summary>
        private static List<int> WallCounts = new List<int>();
        private static int NodeCount;
        private static int LinkCount;

        public static void UpdataNodeID(List<Node> nodes, out Node[] numbered)
        {
            foreach (Node n in nodes) n.ID = ++NodeCount;
            numbered = nodes.ToArray();
        }

        public static void updateColID(List<Link> links, out Link[] numbered)
        {
            foreach (Link k in links) k.ID = ++LinkCount;
            numbered = links.ToArray();
        }

        public static void StoreFloorNodes()
        {
            AsmNodeList.AddRange(FloorNodeList);
            FloorNodeList.Clear();
        }

        public static void StoreFloorColumns()
        {
            AsmLinkList.AddRange(LinkList);
            LinkList.Clear();
        }

        /// <summary>
        /// Readies the wall stage: deletes the export folder's files written after it (ASM.txt and
        /// the five lists) and starts again at the first floor. Nodes.txt and all written before
        /// stay.
        /// </summary>
        public static void clearfiles()
        {
            foreach (string name in new[] { "ASM.txt", "StructureVLConnectivity.txt", "GenDirectories.txt", "FloorsDirectories.txt", "GenNames.txt", "LCLIST" })
            {
                File.Delete(directory.dir + "\\" + name);
            }
            FloorNodeList.Clear();
            WallCounts.Clear();
        }

        /// <summary>
        /// Gives each wall of the wall stage's current floor a node at each end, at the floor's
        /// level. An end on a node already there (a column top, another wall's end) takes that
        /// node; the new ones, numbered on, go into FloorNodeList.
        /// </summary>
        public static void ConstructFloorNodesForWalls()
        {
            floor f = FloorsArray[WallCounts.Count];
            foreach (Wall w in f.WallList)
            {
                w.StartNode = WallNode(new XYZ(w.Start.X, w.Start.Y, f.Z * 0.3048));
                w.EndNode = WallNode(new XYZ(w.End.X, w.End.Y, f.Z * 0.3048));
            }
        }

        private static Node WallNode(XYZ pos)
        {
            Node node = FindNode(pos);
            if (node == null)
            {
                node = new Node(pos);
                node.ID = ++NodeCount;
                FloorNodeList.Add(node);
            }
            return node;
        }

        private static Node FindNode(XYZ pos)
        {
            return AsmNodeList.Concat(FloorNodeList).FirstOrDefault(n => (n.Pos - pos).GetLength() < 0.01);
        }

        public static void RecordWallCount(int count)
        {
            WallCounts.Add(count);
        }

        public static void StoreFloorWalls()
        {
            AsmLinkList.AddRange(FloorsArray[WallCounts.Count - 1].WallLinks);
        }

        /// <summary>
        /// Gives each stored link the numbers of the stored nodes at its ends, on any floor, or 0
        /// for an end on none; the wall stage is then through.
        /// </summary>
        public static void AssignNodesToLinkObjects(out Link[] links)
        {
            foreach (Link k in AsmLinkList)
            {
                Node top = FindNode(k.Top.Pos);
                Node bottom = FindNode(k.Bot.Pos);
                k.TopNode = top == null ? 0 : top.ID;
                k.BotNode = bottom == null ? 0 : bottom.ID;
            }
            links = AsmLinkList.ToArray();
            WallCounts.Clear();
        }

        /// <summary>
        /// Writes the five lists into dir. StructureVLConnectivity.txt: the link count, then for each
        /// link in ASM.txt order its top floor and its bottom floor (place in GenNames.txt from 1,
        /// 0 for no floor), then the piles under each link ending on no floor: 0 over a raft, else
        /// n1Pile as given. GenDirectories.txt and GenNames.txt: the floor count, then each floor's
        /// folder, or its name. FloorsDirectories.txt: the count of floors above the raft, then
        /// each one's folder and name. LCLIST: the load case count, then each case and a space.
        /// </summary>
        public static void WriteConFile(string dir, bool raft, string n1Pile)
        {
            StreamWriter con = new StreamWriter(dir + "\\StructureVLConnectivity.txt");
            con.WriteLine(AsmLinkList.Count);
            foreach (Link k in AsmLinkList)
            {
                con.WriteLine(FloorOf(k.Top.Pos));
                con.WriteLine(FloorOf(k.Bot.Pos));
            }
            con.WriteLine(raft ? "0" : n1Pile);
            con.Close();

            StreamWriter gen = new StreamWriter(dir + "\\GenDirectories.txt");
            StreamWriter names = new StreamWriter(dir + "\\GenNames.txt");
            gen.WriteLine(FloorsArray.Length);
            names.WriteLine(FloorsArray.Length);
            foreach (floor f in FloorsArray)
            {
                gen.WriteLine(f.Dir);
                names.WriteLine("Floor_ID_" + f.Id);
            }
            gen.Close();
            names.Close();

            floor[] upper = FloorsArray.Where(f => f.Z != 0).ToArray();
            StreamWriter floors = new StreamWriter(dir + "\\FloorsDirectories.txt");
            floors.WriteLine(upper.Length);
            foreach (floor f in upper)
            {
                floors.WriteLine(f.Dir);
                floors.WriteLine("Floor_ID_" + f.Id);
            }
            floors.Close();

            StreamWriter lclist = new StreamWriter(dir + "\\LCLIST");
            lclist.WriteLine(LoadCases.Count);
            foreach (string name in LoadCases) lclist.WriteLine(name + " ");
            lclist.Close();
        }

        private static int FloorOf(XYZ pos)
        {
            for (int k = 0; k < FloorsArray.Length; k++)
            {
                if (System.Math.Abs(FloorsArray[k].Z * 0.3048 - pos.Z) < 0.01) return k + 1;
            }
            return 0;
        }

        /// <summary>One level's record: its main floor's id, elevation (ft) and folder, and what stands on it.</summary>
        public class floor
        {
            public string Id;
            public double Z;
            public string Dir;
            public List<XYZ> ForcesPos = new List<XYZ>();
            public List<PointLoad> NodalForces = new List<PointLoad>();
            public List<PointLoad> NodalMoments = new List<PointLoad>();
            public List<Node> NodeList = new List<Node>();
            public List<Link> Links = new List<Link>();
            public List<Wall> WallList = new List<Wall>();
            public List<Link> WallLinks = new List<Link>();

            public floor(string id, double z, string dir)
            {
                Id = id;
                Z = z;
                Dir = dir;
            }

            public void AddNode(Node n)
            {
                NodeList.Add(n);
            }

            public void AddLink(Link k)
            {
                Links.Add(k);
            }

            public void Addwall(Wall w)
            {
                WallList.Add(w);
            }

            /// <summary>Builds two links for each wall, one up from each of its end nodes by its height, numbered on.</summary>
            public void WallConstruct()
            {
                WallLinks = new List<Link>();
                foreach (Wall w in WallList)
                {
                    foreach (Node bottom in new[] { w.StartNode, w.EndNode })
                    {
                        Link k = new Link(new Node(bottom.Pos + new XYZ(0, 0, w.Height)), bottom, w.G, w.E);
                        k.ID = ++LinkCount;
                        WallLinks.Add(k);
                    }
                }
            }

            /// <summary>
            /// Writes Wall support assembly.txt into f's folder: the wall count, then for each wall
            /// its start and end node numbers, length, thickness and height (m), E, G and
            /// eccentricity, one a line.
            /// </summary>
            public void WriteFile(floor f)
            {
                StreamWriter file = new StreamWriter(f.Dir + "\\Wall support assembly.txt");
                file.WriteLine(f.WallList.Count);
                foreach (Wall w in f.WallList)
                {
                    file.WriteLine(w.StartNode.ID);
                    file.WriteLine(w.EndNode.ID);
                    file.WriteLine((w.End - w.Start).GetLength().ToString(CultureInfo.InvariantCulture));
                    file.WriteLine(w.Thickness.ToString(CultureInfo.InvariantCulture));
                    file.WriteLine(w.Height.ToString(CultureInfo.InvariantCulture));
                    file.WriteLine(w.E.ToString(CultureInfo.InvariantCulture));
                    file.WriteLine(w.G.ToString(CultureInfo.InvariantCulture));
                    file.WriteLine(w.Eccentricity);
                }
                file.Close();
            }
        }

        /// <summary>
        /// A node; ToString is its Nodes.txt line: number, X, Y, Z (m), section type and length (m),
        /// which are -1 and 0 for a node without a section (the section is in Columns-1.txt).
        /// </summary>
        public class Node
        {
            public int ID;
            public XYZ Pos;
            public int Type = -1;
            public double Length;
            public List<PointLoadCase> PlList = new List<PointLoadCase>();
            public List<PointLoad> PLList = new List<PointLoad>();

            public Node(XYZ pos)
            {
                Pos = pos;
            }

            public Node(XYZ pos, XYZ[] section, int type, double length)
            {
                Pos = pos;
                Type = type;
                Length = length;
            }

            public override string ToString()
            {
                return ID + " " + Pos.X.ToString(CultureInfo.InvariantCulture) + " " + Pos.Y.ToString(CultureInfo.InvariantCulture) + " " + Pos.Z.ToString(CultureInfo.InvariantCulture) + " " + Type + " " + Length.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>A vertical link; ToString is its ASM.txt line: number, top node, bottom node, G, E.</summary>
        public class Link
        {
            public int ID;
            public Node Top;
            public Node Bot;
            public int TopNode;
            public int BotNode;
            public double G;
            public double E;

            public Link(Node top, Node bottom, double g, double e)
            {
                Top = top;
                Bot = bottom;
                G = g;
                E = e;
            }

            public override string ToString()
            {
                return ID + " " + TopNode + " " + BotNode + " " + G.ToString(CultureInfo.InvariantCulture) + " " + E.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>A wall standing on a floor: ends (m), thickness and height (m), E, G, eccentricity.</summary>
        public class Wall
        {
            public XYZ Start;
            public XYZ End;
            public double Thickness;
            public double Height;
            public double E;
            public double G;
            public int Eccentricity;
            public Node StartNode;
            public Node EndNode;

            /// <summary>width is in feet; height is the text walls.cs reads, in metres ("" gives 0).</summary>
            public Wall(XYZ start, XYZ end, double width, string height, XYZ[] corners, double e, double g, int eccentricity)
            {
                Start = start;
                End = end;
                Thickness = width * 0.3048;
                double.TryParse(height, out Height);
                E = e;
                G = g;
                Eccentricity = eccentricity;
            }
        }

        /// <summary>A hosted point load's force and moment, as columns.cs converts them, and its load case.</summary>
        public class PointLoadCase
        {
            public XYZ Force;
            public XYZ Moment;
            public string LoadCase;

            public PointLoadCase(XYZ force, XYZ moment, string loadCase)
            {
                Force = force;
                Moment = moment;
                LoadCase = loadCase;
            }
        }
    }
}
