// Plain stand-in for the Revit 2020 database API (a CAD host that can't be had here): an in-memory
// document of elements with named parameters, transactions and filtered collectors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class Binding { }
    /// <summary>
    /// This ElementSet has no members and holds nothing, unlike Revit's ElementSet, which stores
    /// elements and has Insert and Size.
    /// </summary>
    public class ElementSet { }

    public class Document
    {
        internal readonly List<Element> elements = new List<Element>();
        private int nextId = 1;
        /// <summary>Counts additions to the element table; a collector's iteration checks it.</summary>
        internal int Changes;

        public Document() { Create = new Creation.Document(this); }
        public Creation.Document Create { get; private set; }
        public IList<Element> Elements { get { return elements.AsReadOnly(); } }
        internal Transaction OpenTransaction;

        public Element GetElement(ElementId id)
        {
            return id == null ? null : elements.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// This Regenerate does nothing, unlike Revit's, which updates the model after changes.
        /// </summary>
        public void Regenerate() { }

        /// <summary>Adds an element, giving it the next free integer id unless it has one.</summary>
        public T Add<T>(T element) where T : Element
        {
            if (element.Id == null || element.Id.IntegerValue <= 0)
                element.Id = new ElementId(nextId);
            nextId = Math.Max(nextId, element.Id.IntegerValue + 1);
            element.Document = this;
            elements.Add(element);
            Changes++;
            return element;
        }

        /// <summary>Ends a command as Revit does: a transaction left open is rolled back, and unless
        /// the command succeeded, the elements it added (from index count on) are dropped.</summary>
        internal void EndCommand(int count, bool succeeded)
        {
            if (OpenTransaction != null) OpenTransaction.RollBack();
            if (!succeeded) elements.RemoveRange(count, elements.Count - count);
        }

        internal void RequireTransaction()
        {
            if (OpenTransaction == null)
                throw new InvalidOperationException("Modifying is forbidden because the document has no open transaction.");
        }
    }

    public class Transaction : IDisposable
    {
        private readonly Document document;
        private int started = -1;
        public Transaction(Document document) { this.document = document; }

        /// <summary>
        /// Start, Commit and RollBack return plain ints here, unlike Revit's, which return
        /// TransactionStatus values.
        /// </summary>
        public int Start(string name)
        {
            if (document.OpenTransaction != null) throw new InvalidOperationException("A transaction is already open.");
            started = document.elements.Count;
            document.OpenTransaction = this;
            return 1;
        }

        public int Commit()
        {
            if (started < 0) throw new InvalidOperationException("The transaction has not been started.");
            started = -1;
            document.OpenTransaction = null;
            return 3;
        }

        public int RollBack()
        {
            if (started < 0) throw new InvalidOperationException("The transaction has not been started.");
            // Only elements added since Start are removed, and changed parameter values stay;
            // Revit's rollback undoes every change made in the transaction.
            document.elements.RemoveRange(started, document.elements.Count - started);
            started = -1;
            document.OpenTransaction = null;
            return 4;
        }

        public void Dispose() { if (started >= 0) RollBack(); }
    }

    public class ElementId
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);
        public ElementId(int id) { IntegerValue = id; }
        public int IntegerValue { get; private set; }
        public static bool operator ==(ElementId a, ElementId b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.IntegerValue == b.IntegerValue;
        }
        public static bool operator !=(ElementId a, ElementId b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is ElementId && this == (ElementId)obj; }
        public override int GetHashCode() { return IntegerValue; }
        public override string ToString() { return IntegerValue.ToString(); }
    }

    public class Category
    {
        public Category(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class Definition
    {
        public Definition(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public class Parameter
    {
        private static int nextBuiltInId = -1000;
        private object value;
        private readonly string valueString;

        /// <summary>A parameter with a stored value; valueString, when given, is what AsValueString shows
        /// (a level parameter shows the level's name).</summary>
        public Parameter(string name, StorageType storage, object value, string valueString = null)
        {
            Definition = new Definition(name);
            StorageType = storage;
            this.value = value;
            this.valueString = valueString;
            Id = new ElementId(nextBuiltInId--);
        }

        public Definition Definition { get; private set; }
        public ElementId Id { get; private set; }
        public StorageType StorageType { get; private set; }
        public bool HasValue { get { return value != null; } }

        public double AsDouble() { return StorageType == StorageType.Double && value != null ? (double)value : 0; }
        public int AsInteger() { return StorageType == StorageType.Integer && value != null ? (int)value : 0; }
        public string AsString() { return StorageType == StorageType.String ? (string)value : null; }
        public ElementId AsElementId()
        {
            return StorageType == StorageType.ElementId && value != null ? (ElementId)value : ElementId.InvalidElementId;
        }
        public string AsValueString()
        {
            if (valueString != null) return valueString;
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// These setters do not check for an open transaction, unlike Revit, which throws when a
        /// parameter is modified outside one.
        /// </summary>
        public bool Set(double v) { return Store(StorageType.Double, v); }
        public bool Set(int v) { return Store(StorageType.Integer, v); }
        public bool Set(string v) { return Store(StorageType.String, v); }
        public bool Set(ElementId v) { return Store(StorageType.ElementId, v); }
        internal Parameter Copy() { return new Parameter(Definition.Name, StorageType, value, valueString); }

        private bool Store(StorageType storage, object v)
        {
            if (storage != StorageType && !(storage == StorageType.Integer && StorageType == StorageType.Double))
                throw new InvalidOperationException("The parameter " + Definition.Name + " does not store " + storage + ".");
            value = StorageType == StorageType.Double ? Convert.ToDouble(v) : v;
            return true;
        }
    }

    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> list;
        internal ParameterSet(List<Parameter> list) { this.list = list; }
        public int Size { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.ToList().GetEnumerator(); }
    }

    public class ParameterMap : IEnumerable
    {
        private readonly List<Parameter> list;
        public ParameterMap() { list = new List<Parameter>(); }
        internal ParameterMap(List<Parameter> list) { this.list = list; }
        public IEnumerator GetEnumerator() { return list.ToList().GetEnumerator(); }
    }

    public class Options { public Options() { } }

    public class Element
    {
        public readonly List<Parameter> ParameterList = new List<Parameter>();
        public readonly List<ElementId> MaterialIds = new List<ElementId>();

        public ElementId Id { get; internal set; }
        public string Name { get; set; }
        public Document Document { get; internal set; }
        public Category Category { get; set; }
        public Location Location { get; set; }
        public ElementId TypeId { get; set; }
        public AnalyticalModel AnalyticalModel { get; set; }
        /// <summary>The structural type the structural-type filter matches.</summary>
        public StructuralType StructuralType { get; set; }
        /// <summary>The solid get_Geometry returns (null: an empty geometry).</summary>
        public Solid Solid { get; set; }

        public Parameter AddParameter(string name, StorageType storage, object value, string valueString = null)
        {
            Parameter p = new Parameter(name, storage, value, valueString);
            ParameterList.Add(p);
            return p;
        }

        public ParameterSet Parameters { get { return new ParameterSet(ParameterList); } }
        public ParameterMap ParametersMap { get { return new ParameterMap(ParameterList); } }
        public IList<Parameter> GetOrderedParameters() { return ParameterList.ToList(); }
        /// <summary>
        /// returnPaintMaterials is ignored here, and all stored ids are returned; Revit returns
        /// either paint materials or the other materials, depending on that flag.
        /// </summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) { return MaterialIds.ToList(); }
        public ElementId GetTypeId() { return TypeId ?? ElementId.InvalidElementId; }
        public AnalyticalModel GetAnalyticalModel() { return AnalyticalModel; }
        public ElementId GetAnalyticalModelId() { return AnalyticalModel == null ? ElementId.InvalidElementId : AnalyticalModel.Id; }
        /// <summary>
        /// The options are ignored in this stub, unlike Revit, where they set detail level and view
        /// for the geometry.
        /// </summary>
        public GeometryElement get_Geometry(Options options)
        {
            return new GeometryElement(Solid == null ? new GeometryObject[0] : new GeometryObject[] { Solid });
        }
    }

    public class ElementType : Element { }
    public class FloorType : ElementType { }

    public class Level : Element { public double Elevation { get; set; } }
    public class Floor : Element { public FloorType FloorType { get; set; } }
    public class Wall : Element { public double Width { get; set; } }
    public class Opening : Element { }
    public class Material : Element { public ElementId StructuralAssetId { get; set; } }
    public class PropertySetElement : Element { }

    public class Family : Element
    {
        public readonly List<ElementId> SymbolIds = new List<ElementId>();
        /// <summary>Its types still in the document (a rolled-back duplicate is gone).</summary>
        public ISet<ElementId> GetFamilySymbolIds() { return new HashSet<ElementId>(SymbolIds.Where(id => Document.GetElement(id) != null)); }
    }

    public class FamilySymbol : ElementType
    {
        internal Family Family;
        public bool IsActive { get; private set; }
        public void Activate() { IsActive = true; }

        /// <summary>A new type of the same family, named name, with this type's parameter values.</summary>
        public ElementType Duplicate(string name)
        {
            Document.RequireTransaction();
            if (Family.GetFamilySymbolIds().Any(id => Document.GetElement(id).Name == name)) throw new ArgumentException("The name is already in use.");
            FamilySymbol copy = new FamilySymbol { Name = name, Category = Category, Family = Family };
            copy.ParameterList.AddRange(ParameterList.Select(p => p.Copy()));
            Family.SymbolIds.Add(Document.Add(copy).Id);
            return copy;
        }
    }

    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol { get; set; }
        public ElementId StructuralMaterialId { get; set; }
    }

    public class Location { }
    public class LocationCurve : Location
    {
        public LocationCurve(Curve curve) { Curve = curve; }
        public Curve Curve { get; set; }
    }

    public abstract class ElementFilter
    {
        internal abstract bool Passes(Element e);
    }

    public class ElementClassFilter : ElementFilter
    {
        private readonly Type type;
        public ElementClassFilter(Type type) { this.type = type; }
        internal override bool Passes(Element e) { return type.IsInstanceOfType(e); }
    }

    public class ElementStructuralTypeFilter : ElementFilter
    {
        private readonly StructuralType structuralType;
        public ElementStructuralTypeFilter(StructuralType structuralType) { this.structuralType = structuralType; }
        internal override bool Passes(Element e)
        {
            return (e is FamilyInstance || e is FamilySymbol) && e.StructuralType == structuralType;
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document document;
        private readonly List<ElementFilter> filters = new List<ElementFilter>();
        public FilteredElementCollector(Document document) { this.document = document; }

        public FilteredElementCollector WherePasses(ElementFilter filter) { filters.Add(filter); return this; }
        public FilteredElementCollector OfClass(Type type) { return WherePasses(new ElementClassFilter(type)); }

        private IEnumerable<Element> Matches()
        {
            // With no filter added, this stub matches every element, unlike Revit, which throws
            // when a collector with no filter is iterated or read.
            return document.elements.Where(e => filters.All(f => f.Passes(e))).ToList();
        }
        public ICollection<ElementId> ToElementIds() { return Matches().Select(e => e.Id).ToList(); }
        public IList<Element> ToElements() { return Matches().ToList(); }
        /// <summary>Like Revit, the iteration cannot go on to a next element once elements were added.</summary>
        public IEnumerator<Element> GetEnumerator()
        {
            int changes = document.Changes;
            foreach (Element e in Matches())
            {
                if (document.Changes != changes)
                    throw new InvalidOperationException("The iterator cannot proceed due to changes made to the Element table in Revit's database.");
                yield return e;
            }
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public class Document
    {
        private readonly DB.Document document;
        internal Document(DB.Document document) { this.document = document; }

        /// <summary>Places a structural framing instance of the symbol along the curve.</summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            document.RequireTransaction();
            FamilyInstance instance = new FamilyInstance
            {
                Name = symbol.Name,
                Symbol = symbol,
                TypeId = symbol.Id,
                Category = symbol.Category,
                StructuralType = structuralType,
                StructuralMaterialId = ElementId.InvalidElementId,
                Location = new LocationCurve(curve),
            };
            instance.AddParameter("Reference Level", StorageType.ElementId, level == null ? ElementId.InvalidElementId : level.Id, level == null ? "" : level.Name);
            instance.AddParameter("z Justification", StorageType.Integer, 2);
            instance.AddParameter("Comments", StorageType.String, null);
            document.Add(instance);
            // Revit gives structural framing an analytical model along its curve.
            instance.AnalyticalModel = document.Add(new AnalyticalModel { Name = "Analytical " + symbol.Name });
            instance.AnalyticalModel.Curves.Add(curve);
            return instance;
        }
    }
}
