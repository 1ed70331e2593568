// Plain stand-in for Revit's model files (a CAD host that can't be had here): opens a plain text
// model file into a Document and describes elements for the host's report.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitStandIn
{
    public static class Model
    {
        /// <summary>Opens a model file (layout: README, "The model file"): one element a line,
        /// `kind key=value ...`, lengths in feet; an element refers by id to elements above it.</summary>
        public static Document Open(string path)
        {
            // Reads lines of plain text, unlike Revit, which opens its own model files through
            // Application.OpenDocumentFile; any error while loading a line is rethrown as a
            // FormatException carrying the path and line number.
            Document document = new Document();
            int number = 0;
            foreach (string text in File.ReadAllLines(path))
            {
                number++;
                string line = text.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try { Load(document, new Line(line)); }
                catch (Exception e) { throw new FormatException(path + ":" + number + ": " + e.Message, e); }
            }
            return document;
        }

        /// <summary>One line for the host's report of an element a command added.</summary>
        public static string Describe(Element element)
        {
            string text = element.GetType().Name + " " + element.Id + " \"" + element.Name + "\"";
            Rebar rebar = element as Rebar;
            AreaReinforcement area = element as AreaReinforcement;
            LocationCurve location = element.Location as LocationCurve;
            if (rebar != null) text += ", host " + rebar.Host.Id + ", bar type " + rebar.BarType.Id + Curves(rebar.Curves);
            else if (area != null) text += ", host " + area.Host.Id + Curves(area.Curves);
            else if (location != null) text += Curves(new[] { location.Curve });
            else if (element is AnalyticalModel) text += Curves(((AnalyticalModel)element).Curves);
            RebarBarType barType = element as RebarBarType;
            if (barType != null) text += ", diameter " + Number(barType.BarDiameter);
            if (element.ParameterList.Count > 0)
                text += ", parameters: " + string.Join(", ", element.ParameterList.Select(p =>
                    p.Definition.Name + " = " + (p.StorageType == StorageType.Double ? Number(p.AsDouble()) : p.AsValueString())));
            return text;
        }

        private static string Curves(IEnumerable<Curve> curves)
        {
            return ", curves: " + string.Join("; ", curves.Select(c => c is Arc
                ? "arc " + Point(c.GetEndPoint(0)) + " " + Point(((Arc)c).Evaluate(c.GetEndParameter(1) / 2)) + " " + Point(c.GetEndPoint(1))
                : "line " + Point(c.GetEndPoint(0)) + " " + Point(c.GetEndPoint(1))));
        }

        private static string Point(XYZ p) { return "(" + Number(p.X) + ", " + Number(p.Y) + ", " + Number(p.Z) + ")"; }
        private static string Number(double v) { return Math.Round(v, 4).ToString(CultureInfo.InvariantCulture); }

        private static void Load(Document doc, Line l)
        {
            switch (l.Kind)
            {
                case "level":
                    doc.Add(new Level { Id = l.Id, Name = l.Text("name"), Elevation = l.Number("elevation") });
                    break;
                case "asset":
                    PropertySetElement asset = new PropertySetElement { Id = l.Id, Name = l.Text("name") };
                    asset.AddParameter("Property Set Name", StorageType.String, l.Text("name"));
                    asset.AddParameter("Young modulus", StorageType.Double, l.Number("young"));
                    asset.AddParameter("Poisson ratio", StorageType.Double, l.Number("poisson"));
                    asset.AddParameter("Unit weight", StorageType.Double, l.Number("unitweight"));
                    asset.AddParameter("Shear modulus", StorageType.Double, l.Number("shear"));
                    doc.Add(asset);
                    break;
                case "material":
                    doc.Add(new Material { Id = l.Id, Name = l.Text("name"), StructuralAssetId = l.Has("asset") ? l.Ref<PropertySetElement>(doc, "asset").Id : ElementId.InvalidElementId });
                    break;
                case "floortype":
                    FloorType floorType = new FloorType { Id = l.Id, Name = l.Text("name"), Category = new Category("Floors") };
                    floorType.AddParameter("Default Thickness", StorageType.Double, l.Number("thickness"));
                    doc.Add(floorType);
                    break;
                case "floor":
                    LoadFloor(doc, l);
                    break;
                case "beamtype":
                    FamilySymbol beamType = new FamilySymbol { Id = l.Id, Name = l.Text("name"), Category = new Category("Structural Framing") };
                    beamType.AddParameter("b", StorageType.Double, l.Number("b"));
                    beamType.AddParameter("h", StorageType.Double, l.Number("h"));
                    doc.Add(beamType);
                    break;
                case "beam":
                    Level beamLevel = l.Ref<Level>(doc, "level");
                    FamilySymbol symbol = l.Ref<FamilySymbol>(doc, "type");
                    Autodesk.Revit.DB.Line axis = Autodesk.Revit.DB.Line.CreateBound(l.Point("from"), l.Point("to"));
                    FamilyInstance beam = Structural(doc, l, new FamilyInstance
                    {
                        Name = symbol.Name, Symbol = symbol, TypeId = symbol.Id, StructuralType = StructuralType.Beam,
                        Category = new Category("Structural Framing"), Location = new LocationCurve(axis),
                    }, axis);
                    beam.AddParameter("Reference Level", StorageType.ElementId, beamLevel.Id, beamLevel.Name);
                    beam.AddParameter("z Justification", StorageType.Integer, (int)l.Number("zjust", 0));
                    beam.AddParameter("Comments", StorageType.String, l.Text("comments", null));
                    break;
                case "column":
                    LoadColumn(doc, l);
                    break;
                case "wall":
                    Level wallBase = l.Ref<Level>(doc, "base");
                    XYZ from = l.Point("from"), to = l.Point("to");
                    Autodesk.Revit.DB.Line wallLine = Autodesk.Revit.DB.Line.CreateBound(
                        new XYZ(from.X, from.Y, wallBase.Elevation), new XYZ(to.X, to.Y, wallBase.Elevation));
                    Wall wall = Structural(doc, l, new Wall
                    {
                        Name = l.Text("name", "Wall"), Width = l.Number("width"), Category = new Category("Walls"),
                        Location = new LocationCurve(wallLine),
                    }, wallLine);
                    wall.AddParameter("Base Constraint", StorageType.ElementId, wallBase.Id, wallBase.Name);
                    wall.AddParameter("Unconnected Height", StorageType.Double, l.Number("height"));
                    wall.AddParameter("Comments", StorageType.String, l.Text("comments", null));
                    break;
                case "loadcase":
                    doc.Add(new LoadCase { Id = l.Id, Name = l.Text("name") });
                    break;
                case "areaload":
                    AreaLoad area = Load(doc, l, new AreaLoad { ForceVector1 = l.Point("force") });
                    area.RefPoints.AddRange(l.Points("points"));
                    break;
                case "pointload":
                    Load(doc, l, new PointLoad { Point = l.Point("at"), ForceVector = l.Point("force"), MomentVector = l.Point("moment", "0,0,0") });
                    break;
                case "lineload":
                    Load(doc, l, new LineLoad());
                    break;
                case "masstype":
                    FamilySymbol massType = new FamilySymbol { Id = l.Id, Name = l.Text("name"), Category = new Category("Mass") };
                    massType.AddParameter("Y", StorageType.Double, l.Number("y"));
                    massType.AddParameter("P Ratio", StorageType.Double, l.Number("pratio"));
                    doc.Add(massType);
                    break;
                case "mass":
                    FamilySymbol ofType = l.Ref<FamilySymbol>(doc, "type");
                    FamilyInstance mass = new FamilyInstance
                    {
                        Id = l.Id, Name = ofType.Name, Symbol = ofType, TypeId = ofType.Id, Category = new Category("Mass"),
                        StructuralType = StructuralType.NonStructural,
                    };
                    mass.AddParameter("Height", StorageType.Double, l.Number("height"));
                    mass.AddParameter("Offset from Host", StorageType.Double, l.Number("offset", 0));
                    doc.Add(mass);
                    break;
                case "family":
                    doc.Add(new Family { Id = l.Id, Name = l.Text("name") });
                    break;
                case "familysymbol":
                    Family family = l.Ref<Family>(doc, "family");
                    FamilySymbol familySymbol = new FamilySymbol { Id = l.Id, Name = l.Text("name"), Category = family.Category, Family = family };
                    familySymbol.AddParameter("Strands", StorageType.String, l.Text("strands", null));
                    family.SymbolIds.Add(doc.Add(familySymbol).Id);
                    break;
                default:
                    throw new FormatException("unknown kind " + l.Kind);
            }
        }

        /// <summary>A floor: its loops (outline and openings) at its level, one after another, are
        /// its analytical model's curves.</summary>
        private static void LoadFloor(Document doc, Line l)
        {
            Level level = l.Ref<Level>(doc, "level");
            FloorType type = l.Ref<FloorType>(doc, "type");
            Floor floor = new Floor { Id = l.Id, Name = type.Name, FloorType = type, TypeId = type.Id, Category = new Category("Floors") };
            floor.MaterialIds.Add(l.Ref<Material>(doc, "material").Id);
            floor.AddParameter("Level", StorageType.ElementId, level.Id, level.Name);
            // Thickness is copied from the type once, at load, so it won't follow later edits to
            // the type's Default Thickness, whereas in Revit a floor's thickness comes from its
            // type.
            floor.AddParameter("Thickness", StorageType.Double, type.ParameterList.First(p => p.Definition.Name == "Default Thickness").AsDouble());
            floor.AddParameter("Comments", StorageType.String, l.Text("comments", null));
            doc.Add(floor);
            floor.AnalyticalModel = doc.Add(new AnalyticalModel { Id = l.Ref("model"), Name = "Analytical Floor" });
            foreach (string loop in l.All("loop"))
                floor.AnalyticalModel.Curves.AddRange(Loop(loop, level.Elevation));
        }

        /// <summary>The closed loop through the points "x,y x,y ~x,y ..."; a point with ~ lies on an
        /// arc from the point before it to the point after it.</summary>
        private static IEnumerable<Curve> Loop(string text, double z)
        {
            string[] items = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            List<XYZ> corners = new List<XYZ>();
            Dictionary<int, XYZ> arcs = new Dictionary<int, XYZ>();
            foreach (string item in items)
            {
                XYZ p = Point(item.TrimStart('~'), z);
                if (item.StartsWith("~")) arcs[corners.Count - 1] = p; else corners.Add(p);
            }
            for (int i = 0; i < corners.Count; i++)
            {
                XYZ a = corners[i], b = corners[(i + 1) % corners.Count];
                yield return arcs.ContainsKey(i) ? (Curve)Arc.Create(a, b, arcs[i]) : Autodesk.Revit.DB.Line.CreateBound(a, b);
            }
        }

        /// <summary>A column from its base level to its top level at a plan point, rectangular
        /// (b along X, h along Y) or circular (d), with the solid built from the section; with
        /// instance=1, as a column joined to nothing, that solid stays in its family's instance and
        /// get_Geometry holds no solid.</summary>
        private static void LoadColumn(Document doc, Line l)
        {
            Level bottomLevel = l.Ref<Level>(doc, "base"), topLevel = l.Ref<Level>(doc, "top");
            XYZ at = l.Point("at");
            double bottom = bottomLevel.Elevation, top = topLevel.Elevation, height = top - bottom;
            Autodesk.Revit.DB.Line axis = Autodesk.Revit.DB.Line.CreateBound(new XYZ(at.X, at.Y, bottom), new XYZ(at.X, at.Y, top));
            FamilyInstance column = new FamilyInstance
            {
                StructuralType = StructuralType.Column, Category = new Category("Structural Columns"),
            };
            List<Face> faces = new List<Face>();
            if (l.Has("d"))
            {
                double r = l.Number("d") / 2;
                column.Name = l.Text("name", "Round " + l.Text("d"));
                Func<double, List<Curve>> circle = z => new List<Curve>
                {
                    Arc.Create(new XYZ(at.X + r, at.Y, z), new XYZ(at.X - r, at.Y, z), new XYZ(at.X, at.Y + r, z)),
                    Arc.Create(new XYZ(at.X - r, at.Y, z), new XYZ(at.X + r, at.Y, z), new XYZ(at.X, at.Y - r, z)),
                };
                faces.Add(new PlanarFace(new XYZ(0, 0, 1), new[] { circle(top) }));
                faces.Add(new PlanarFace(new XYZ(0, 0, -1), new[] { circle(bottom) }));
                faces.Add(new RuledFace(true, new[] { circle(top), circle(bottom) }));
                column.Solid = new Solid(Math.PI * r * r * height, faces);
            }
            else
            {
                double b = l.Number("b"), h = l.Number("h");
                column.Name = l.Text("name", l.Text("b") + " x " + l.Text("h"));
                XYZ[] corner = new[] { new XYZ(-b / 2, -h / 2, 0), new XYZ(b / 2, -h / 2, 0), new XYZ(b / 2, h / 2, 0), new XYZ(-b / 2, h / 2, 0) }
                    .Select(c => c + new XYZ(at.X, at.Y, 0)).ToArray();
                Func<int, double, XYZ> p = (i, z) => new XYZ(corner[i % 4].X, corner[i % 4].Y, z);
                Func<IEnumerable<XYZ>, List<Curve>> polygon = pts =>
                {
                    XYZ[] a = pts.ToArray();
                    return a.Select((q, i) => (Curve)Autodesk.Revit.DB.Line.CreateBound(q, a[(i + 1) % a.Length])).ToList();
                };
                faces.Add(new PlanarFace(new XYZ(0, 0, 1), new[] { polygon(Enumerable.Range(0, 4).Select(i => p(i, top))) }));
                faces.Add(new PlanarFace(new XYZ(0, 0, -1), new[] { polygon(Enumerable.Range(0, 4).Reverse().Select(i => p(i, bottom))) }));
                XYZ[] sides = { new XYZ(0, -1, 0), new XYZ(1, 0, 0), new XYZ(0, 1, 0), new XYZ(-1, 0, 0) };
                for (int i = 0; i < 4; i++)
                    faces.Add(new PlanarFace(sides[i], new[] { polygon(new[] { p(i, bottom), p(i + 1, bottom), p(i + 1, top), p(i, top) }) }));
                column.Solid = new Solid(b * h * height, faces);
            }
            if (l.Has("instance")) column.Solid = null;
            Structural(doc, l, column, axis);
            column.AddParameter("Base Level", StorageType.ElementId, bottomLevel.Id, bottomLevel.Name);
            column.AddParameter("Top Level", StorageType.ElementId, topLevel.Id, topLevel.Name);
        }

        /// <summary>Adds a beam, column or wall with its material and its analytical model along the axis.</summary>
        private static T Structural<T>(Document doc, Line l, T element, Curve axis) where T : Element
        {
            // Element ids come from the file's id= value here, whereas Revit assigns ids itself
            // when it creates elements.
            element.Id = l.Id;
            ElementId material = l.Ref<Material>(doc, "material").Id;
            element.MaterialIds.Add(material);
            FamilyInstance instance = element as FamilyInstance;
            if (instance != null) instance.StructuralMaterialId = material;
            doc.Add(element);
            // Here the loader adds the analytical model as a separate element, with its id taken
            // from model=, whereas in Revit 2020 the host creates a structural element's
            // analytical model itself.
            element.AnalyticalModel = doc.Add(new AnalyticalModel { Id = l.Ref("model"), Name = "Analytical " + element.Category.Name });
            element.AnalyticalModel.Curves.Add(axis);
            return element;
        }

        /// <summary>Adds a load of a load case, hosted on an analytical model (host=) or not.</summary>
        private static T Load<T>(Document doc, Line l, T load) where T : LoadBase
        {
            load.Id = l.Id;
            load.Name = typeof(T).Name;
            load.LoadCaseName = l.Ref<LoadCase>(doc, "case").Name;
            if (l.Has("host")) load.HostElement = l.Ref<AnalyticalModel>(doc, "host");
            return doc.Add(load);
        }

        private static XYZ Point(string text, double z = 0)
        {
            double[] v = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new XYZ(v[0], v[1], v.Length > 2 ? v[2] : z);
        }

        /// <summary>One line of the model file: a kind, then key=value pairs (a value with spaces in
        /// double quotes; a key may repeat).</summary>
        private class Line
        {
            private readonly List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            public readonly string Kind;

            public Line(string text)
            {
                Kind = text.Split(' ')[0];
                foreach (Match m in Regex.Matches(text.Substring(Kind.Length), "\\s*([A-Za-z]+)=(\"([^\"]*)\"|\\S*)"))
                    pairs.Add(new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[3].Success ? m.Groups[3].Value : m.Groups[2].Value));
            }

            public bool Has(string key) { return pairs.Any(p => p.Key == key); }
            public IEnumerable<string> All(string key) { return pairs.Where(p => p.Key == key).Select(p => p.Value); }
            public string Text(string key)
            {
                if (!Has(key)) throw new FormatException("missing " + key + "=");
                return All(key).First();
            }
            public string Text(string key, string otherwise) { return Has(key) ? Text(key) : otherwise; }
            public double Number(string key) { return double.Parse(Text(key), CultureInfo.InvariantCulture); }
            public double Number(string key, double otherwise) { return Has(key) ? Number(key) : otherwise; }
            public XYZ Point(string key, string otherwise = null) { return Model.Point(Text(key, otherwise) ?? Text(key)); }
            public IEnumerable<XYZ> Points(string key)
            {
                return Text(key).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => Model.Point(s));
            }
            public ElementId Id { get { return Ref("id"); } }
            public ElementId Ref(string key) { return new ElementId(int.Parse(Text(key), CultureInfo.InvariantCulture)); }
            public T Ref<T>(Document doc, string key) where T : Element
            {
                T element = doc.GetElement(Ref(key)) as T;
                if (element == null) throw new FormatException(key + "=" + Text(key) + " is no " + typeof(T).Name + " above");
                return element;
            }
        }
    }
}
