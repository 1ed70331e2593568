// Plain stand-in for the Revit 2020 structural API (a CAD host that can't be had here): analytical
// models, loads, and the reinforcement the imports create.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural = 0, Beam = 1, Brace = 2, Column = 3, Footing = 4 }
    /// <summary>ActualCurves is not in Revit 2020; walls.cs asks for it, and it answers as ActiveCurves.</summary>
    public enum AnalyticalCurveType { RawCurves, ActiveCurves, ActualCurves }
    public enum RebarStyle { Standard }
    public enum RebarHookOrientation { Right }

    public class AnalyticalModel : Element
    {
        public readonly List<Curve> Curves = new List<Curve>();
        /// <summary>
        /// The type is ignored here and all stored curves are returned, whereas Revit returns the
        /// curves of the requested type.
        /// </summary>
        public IList<Curve> GetCurves(AnalyticalCurveType type) { return Curves.ToList(); }
        public Curve GetCurve() { return Curves[0]; }
    }

    public class LoadCase : Element { }

    public class LoadBase : Element
    {
        public AnalyticalModel HostElement { get; set; }
        public ElementId HostElementId { get { return HostElement == null ? ElementId.InvalidElementId : HostElement.Id; } }
        public string LoadCaseName { get; set; }
    }

    public class AreaLoad : LoadBase
    {
        public readonly List<XYZ> RefPoints = new List<XYZ>();
        public int NumRefPoints { get { return RefPoints.Count; } }
        public XYZ GetRefPoint(int index) { return RefPoints[index]; }
        public XYZ ForceVector1 { get; set; }
    }

    public class PointLoad : LoadBase
    {
        public XYZ Point { get; set; }
        public XYZ ForceVector { get; set; }
        public XYZ MomentVector { get; set; }
    }

    public class LineLoad : LoadBase { }

    public class RebarBarType : ElementType
    {
        private double barDiameter = 0.04;
        public static RebarBarType Create(Document doc)
        {
            doc.RequireTransaction();
            return doc.Add(new RebarBarType { Name = "Bar Type" });
        }
        /// <summary>Like Revit 2020, a diameter must be above 0 and at most 1 ft.</summary>
        public double BarDiameter
        {
            get { return barDiameter; }
            set
            {
                if (!(value > 0 && value <= 1)) throw new ArgumentOutOfRangeException("value", "The bar diameter must be above 0 and at most 1 ft.");
                barDiameter = value;
            }
        }
    }

    public class RebarHookType : ElementType
    {
        public double Angle { get; private set; }
        /// <summary>
        /// The multiplier is ignored in this stub, whereas Revit uses it for the hook's straight
        /// extension.
        /// </summary>
        public static RebarHookType Create(Document doc, double angle, double multiplier)
        {
            doc.RequireTransaction();
            return doc.Add(new RebarHookType { Name = "Hook", Angle = angle });
        }
    }

    public class RebarCoverType : ElementType
    {
        public double CoverDistance { get; set; }
        public static RebarCoverType Create(Document doc, string name, double coverDistance)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("The name is empty.");
            if (doc.Elements.OfType<RebarCoverType>().Any(c => c.Name == name)) throw new ArgumentException("The name is already in use.");
            if (coverDistance < 0) throw new ArgumentOutOfRangeException("coverDistance");
            doc.RequireTransaction();
            return doc.Add(new RebarCoverType { Name = name, CoverDistance = coverDistance });
        }
    }

    public class Rebar : Element
    {
        public Element Host { get; private set; }
        public RebarBarType BarType { get; private set; }
        public XYZ Normal { get; private set; }
        public IList<Curve> Curves { get; private set; }

        /// <summary>
        /// Style, hook types, hook orientations and both shape flags are ignored here, whereas
        /// Revit uses them to shape and hook the bar.
        /// </summary>
        public static Rebar CreateFromCurves(Document doc, RebarStyle style, RebarBarType barType, RebarHookType startHook,
            RebarHookType endHook, Element host, XYZ norm, IList<Curve> curves, RebarHookOrientation startHookOrient,
            RebarHookOrientation endHookOrient, bool useExistingShapeIfPossible, bool createNewShape)
        {
            if (barType == null || host == null || norm == null || curves == null || curves.Count == 0)
                throw new ArgumentNullException();
            doc.RequireTransaction();
            return doc.Add(new Rebar { Name = "Rebar", Host = host, BarType = barType, Normal = norm, Curves = curves.ToList() });
        }
    }

    public class AreaReinforcementType : ElementType
    {
        public static ElementId CreateDefaultAreaReinforcementType(Document doc)
        {
            doc.RequireTransaction();
            return doc.Add(new AreaReinforcementType { Name = "Area Reinforcement" }).Id;
        }
    }

    public class AreaReinforcement : Element
    {
        public Element Host { get; private set; }
        public IList<Curve> Curves { get; private set; }
        public XYZ MajorDirection { get; private set; }

        /// <summary>
        /// The hook type id is only checked for null in this stub, whereas Revit applies it to the
        /// reinforcement.
        /// </summary>
        public static AreaReinforcement Create(Document doc, Element hostElement, IList<Curve> curveArray, XYZ majorDirection,
            ElementId areaReinforcementTypeId, ElementId rebarBarTypeId, ElementId rebarHookTypeId)
        {
            if (hostElement == null || curveArray == null || majorDirection == null || areaReinforcementTypeId == null
                || rebarBarTypeId == null || rebarHookTypeId == null)
                throw new ArgumentNullException();
            doc.RequireTransaction();
            AreaReinforcement area = new AreaReinforcement
            {
                Name = "Area Reinforcement", Host = hostElement, Curves = curveArray.ToList(), MajorDirection = majorDirection,
                TypeId = areaReinforcementTypeId,
            };
            foreach (string layer in new[] { "Top Major", "Top Minor", "Bottom Major", "Bottom Minor" })
            {
                area.AddParameter(layer + " Direction", StorageType.Integer, 1);
                area.AddParameter(layer + " Bar Type", StorageType.ElementId, rebarBarTypeId);
                area.AddParameter(layer + " Spacing", StorageType.Double, 1.0);
            }
            area.AddParameter("Additional Top Cover Offset", StorageType.Double, 0.0);
            area.AddParameter("Additional Bottom Cover Offset", StorageType.Double, 0.0);
            return doc.Add(area);
        }
    }
}
