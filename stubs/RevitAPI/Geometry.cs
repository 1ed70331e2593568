// Plain stand-in for the Revit 2020 geometry API (a CAD host that can't be had here): points,
// lines, arcs and the plain solids the model's columns are built from.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Immutable points and vectors, bounded lines and three-point arcs, and solids whose faces
    /// hold loops of edges around curves, each keeping the values it was built with.
    /// </summary>
    public class XYZ
    {
        public XYZ() : this(0, 0, 0) { }
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        public double GetLength() { return Math.Sqrt(X * X + Y * Y + Z * Z); }
        public double DotProduct(XYZ o) { return X * o.X + Y * o.Y + Z * o.Z; }
        public XYZ CrossProduct(XYZ o) { return new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X); }
        public XYZ Normalize() { return this / GetLength(); }
        public double DistanceTo(XYZ o) { return (this - o).GetLength(); }
        public static XYZ operator +(XYZ a, XYZ b) { return new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static XYZ operator -(XYZ a, XYZ b) { return new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static XYZ operator *(XYZ a, double f) { return new XYZ(a.X * f, a.Y * f, a.Z * f); }
        public static XYZ operator /(XYZ a, double f) { return new XYZ(a.X / f, a.Y / f, a.Z / f); }
        public override string ToString() { return "(" + X + ", " + Y + ", " + Z + ")"; }
    }

    public class UV
    {
        public UV(double u, double v) { U = u; V = v; }
        public double U { get; private set; }
        public double V { get; private set; }
    }

    public class GeometryObject { }

    public abstract class Curve : GeometryObject
    {
        /// <summary>Revit's shortest curve, about 1/32 inch.</summary>
        public const double ShortCurveTolerance = 0.00256;
        public abstract XYZ GetEndPoint(int index);
        public abstract double GetEndParameter(int index);
        public abstract double Length { get; }
        /// <summary>
        /// Returns the exact Length, whereas Revit's ApproximateLength is a quicker estimate.
        /// </summary>
        public double ApproximateLength { get { return Length; } }
        public abstract bool IsCyclic { get; }
        public abstract double Period { get; }
    }

    public class Line : Curve
    {
        private readonly XYZ p0, p1;
        private Line(XYZ p0, XYZ p1) { this.p0 = p0; this.p1 = p1; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
                throw new ArgumentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, endpoint2);
        }

        public override XYZ GetEndPoint(int index) { return index == 0 ? p0 : p1; }
        public override double GetEndParameter(int index) { return index == 0 ? 0 : Length; }
        public override double Length { get { return p0.DistanceTo(p1); } }
        public override bool IsCyclic { get { return false; } }
        public override double Period { get { throw new InvalidOperationException("The curve is not cyclic."); } }
        public override string ToString() { return "Line " + p0 + " - " + p1; }
    }

    public class Arc : Curve
    {
        private readonly XYZ p0, p1, xAxis, yAxis;
        private readonly double sweep;

        private Arc(XYZ center, double radius, XYZ p0, XYZ p1, XYZ xAxis, XYZ yAxis, double sweep)
        {
            Center = center; Radius = radius; this.p0 = p0; this.p1 = p1;
            this.xAxis = xAxis; this.yAxis = yAxis; this.sweep = sweep;
        }

        /// <summary>The arc from end0 to end1 that passes through pointOnArc.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end0 - pointOnArc, b = end1 - pointOnArc;
            XYZ n = a.CrossProduct(b);
            double n2 = n.DotProduct(n);
            if (n2 < 1e-18 || end0.DistanceTo(end1) < ShortCurveTolerance)
                throw new ArgumentException("The points do not define an arc.");
            XYZ center = pointOnArc + (b * a.DotProduct(a) - a * b.DotProduct(b)).CrossProduct(n) / (2 * n2);
            double radius = center.DistanceTo(end0);
            XYZ normal = n.Normalize() * -1;
            XYZ x = (end0 - center).Normalize();
            XYZ y = normal.CrossProduct(x);
            Func<XYZ, double> angle = p =>
            {
                double t = Math.Atan2((p - center).DotProduct(y), (p - center).DotProduct(x));
                return t < 0 ? t + 2 * Math.PI : t;
            };
            return new Arc(center, radius, end0, end1, x, y, angle(end1));
        }

        public XYZ Center { get; private set; }
        public double Radius { get; private set; }
        public XYZ Normal { get { return xAxis.CrossProduct(yAxis); } }
        public override XYZ GetEndPoint(int index) { return index == 0 ? p0 : p1; }
        public override double GetEndParameter(int index) { return index == 0 ? 0 : sweep; }
        public override double Length { get { return Radius * sweep; } }
        public override bool IsCyclic { get { return true; } }
        public override double Period { get { return 2 * Math.PI; } }
        /// <summary>The point at the given angle from the start.</summary>
        public XYZ Evaluate(double angle)
        {
            // In Revit, Evaluate belongs to Curve and takes a parameter plus a normalized flag;
            // here only Arc has it, and it takes an angle in radians from end0.
            return Center + xAxis * (Radius * Math.Cos(angle)) + yAxis * (Radius * Math.Sin(angle));
        }
        public override string ToString() { return "Arc " + p0 + " - " + p1 + " centre " + Center + " r " + Radius; }
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;
        internal GeometryElement(IEnumerable<GeometryObject> objects) { this.objects = objects.ToList(); }
        public IEnumerator<GeometryObject> GetEnumerator() { return objects.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Solid : GeometryObject
    {
        /// <summary>
        /// Volume is the number passed in, whereas Revit computes a solid's volume from its
        /// geometry.
        /// </summary>
        public Solid(double volume, IEnumerable<Face> faces) { Volume = volume; Faces = new FaceArray(faces); }
        public double Volume { get; private set; }
        public FaceArray Faces { get; private set; }
    }

    public class FaceArray : IEnumerable
    {
        private readonly List<Face> faces;
        internal FaceArray(IEnumerable<Face> faces) { this.faces = faces.ToList(); }
        public int Size { get { return faces.Count; } }
        public IEnumerator GetEnumerator() { return faces.GetEnumerator(); }
    }

    public abstract class Face : GeometryObject
    {
        private readonly XYZ normal;
        private readonly bool cyclic;
        protected Face(XYZ normal, bool cyclic, IEnumerable<IEnumerable<Curve>> loops)
        {
            this.normal = normal; this.cyclic = cyclic;
            // Each face wraps its curves in Edge objects of its own, so faces that meet share no
            // Edge, unlike Revit, where neighbouring faces share their edges.
            EdgeLoops = new EdgeArrayArray(loops.Select(l => new EdgeArray(l.Select(c => new Edge(c)))));
        }
        public bool get_IsCyclic(int direction) { return cyclic && direction == 0; }
        /// <summary>
        /// Ignores the point and returns the stored normal, so every RuledFace reports (1, 0, 0),
        /// whereas Revit evaluates the normal at the point given.
        /// </summary>
        public XYZ ComputeNormal(UV point) { return normal; }
        public EdgeArrayArray EdgeLoops { get; private set; }
    }

    public class PlanarFace : Face
    {
        public PlanarFace(XYZ normal, IEnumerable<IEnumerable<Curve>> loops) : base(normal, false, loops) { }
    }

    /// <summary>A ruled side face; a cylinder's is cyclic.</summary>
    public class RuledFace : Face
    {
        public RuledFace(bool cyclic, IEnumerable<IEnumerable<Curve>> loops) : base(new XYZ(1, 0, 0), cyclic, loops) { }
    }

    public class Edge : GeometryObject
    {
        private readonly Curve curve;
        internal Edge(Curve curve) { this.curve = curve; }
        public Curve AsCurve() { return curve; }
    }

    public class EdgeArray : IEnumerable
    {
        private readonly List<Edge> edges;
        internal EdgeArray(IEnumerable<Edge> edges) { this.edges = edges.ToList(); }
        public int Size { get { return edges.Count; } }
        public Edge this[int index] { get { return edges[index]; } }
        public IEnumerator GetEnumerator() { return edges.GetEnumerator(); }
    }

    public class EdgeArrayArray : IEnumerable
    {
        private readonly List<EdgeArray> loops;
        internal EdgeArrayArray(IEnumerable<EdgeArray> loops) { this.loops = loops.ToList(); }
        public int Size { get { return loops.Count; } }
        public EdgeArray this[int index] { get { return loops[index]; } }
        public IEnumerator GetEnumerator() { return loops.GetEnumerator(); }
    }
}
