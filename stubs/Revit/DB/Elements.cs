// Plain stand-in for the Revit API, written from the calls of this project's Revit plug-in (002):
// elements keep their name, category, parameters and stored entities; types keep their layers and
// materials their colour and pattern. Each element is added to its document when it is created.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public class Element
    {
        private List<Parameter> _parameters = new List<Parameter>();
        private Dictionary<Definition, Parameter> _boundParameters = new Dictionary<Definition, Parameter>();
        private Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();

        /// <summary>
        /// Revit elements have no public constructors and come from creation methods. Here each
        /// constructor adds the element to its document at once, so an id is assigned during
        /// construction.
        /// </summary>
        protected Element(Document document)
        {
            document.Add(this);
        }

        public ElementId Id { get; internal set; }
        public Document Document { get; internal set; }
        public virtual string Name { get; set; } = "";

        // Host side sets the category of the elements it creates.
        public Category Category { get; set; }

        /// <summary>
        /// The element's own parameters, then one for each project parameter bound to its category
        /// (type bindings on types, instance bindings on the others).
        /// </summary>
        public ParameterSet Parameters
        {
            get
            {
                var all = new List<Parameter>(_parameters);
                foreach (var pair in Document.ParameterBindings.Bindings)
                {
                    var binding = pair.Value as ElementBinding;
                    if (binding == null || !binding.Categories.Contains(Category) || (binding is TypeBinding) != (this is ElementType))
                        continue;
                    Parameter bound;
                    if (!_boundParameters.TryGetValue(pair.Key, out bound))
                    {
                        // A bound project parameter here is always a String parameter with no
                        // value, whatever its definition says, whereas in Revit its storage type
                        // follows the definition.
                        bound = new Parameter(pair.Key, StorageType.String);
                        _boundParameters.Add(pair.Key, bound);
                    }
                    all.Add(bound);
                }
                return new ParameterSet(all);
            }
        }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            return Parameters.FirstOrDefault(p => (p.Definition as InternalDefinition)?.BuiltInParameter == parameterId);
        }

        public Parameter get_Parameter(Definition definition)
        {
            return Parameters.FirstOrDefault(p => p.Definition == definition);
        }

        internal void AddParameter(Parameter parameter) { _parameters.Add(parameter); }

        /// <summary>An element without an entity of that schema hands back an invalid entity.</summary>
        public Entity GetEntity(Schema schema)
        {
            Entity entity;
            return _entities.TryGetValue(schema.GUID, out entity) ? entity.Copy() : new Entity();
        }

        public void SetEntity(Entity entity) { _entities[entity.Schema.GUID] = entity.Copy(); }

        public bool DeleteEntity(Schema schema) { return _entities.Remove(schema.GUID); }

        internal bool HasEntity(Guid schemaGuid) { return _entities.ContainsKey(schemaGuid); }

        private static readonly ChangeType _addition = new ChangeType("ElementAddition");
        private static readonly ChangeType _deletion = new ChangeType("ElementDeletion");
        private static readonly ChangeType _geometry = new ChangeType("Geometry");

        public static ChangeType GetChangeTypeElementAddition() { return _addition; }
        public static ChangeType GetChangeTypeElementDeletion() { return _deletion; }
        public static ChangeType GetChangeTypeGeometry() { return _geometry; }

        /// <summary>A copy with the same values (parameters, entities, type data) under a new id and name.</summary>
        internal Element CopyInto(Document document, string name)
        {
            var copy = (Element)MemberwiseClone();
            copy._parameters = _parameters.Select(p => p.Copy()).ToList();
            copy._boundParameters = document == Document ? _boundParameters.ToDictionary(p => p.Key, p => p.Value.Copy()) : new Dictionary<Definition, Parameter>();
            copy._entities = _entities.ToDictionary(e => e.Key, e => e.Value.Copy());
            if (Category != null && document != Document)
                copy.Category = document.Settings.Categories[Category.BuiltInCategory];
            copy.Name = name;
            copy.CopyOwnValues();
            document.Add(copy);
            return copy;
        }

        internal virtual void CopyOwnValues() { }
    }

    public class ElementType : Element
    {
        protected ElementType(Document document) : base(document) { }

        public string FamilyName { get; set; } = "";

        /// <summary>
        /// No check on the name here, whereas Revit throws when another type already uses the name.
        /// </summary>
        public ElementType Duplicate(string name) { return (ElementType)CopyInto(Document, name); }
    }

    public class Family : Element
    {
        public Family(Document document) : base(document) { }

        public ISet<ElementId> GetFamilySymbolIds()
        {
            return new HashSet<ElementId>(Document.Elements.OfType<FamilySymbol>().Where(s => s.Family == this).Select(s => s.Id));
        }
    }

    public class FamilySymbol : ElementType
    {
        public FamilySymbol(Family family) : base(family.Document)
        {
            Family = family;
            FamilyName = family.Name;
        }

        internal Family Family { get; }
    }

    public class FamilyInstance : Element
    {
        public FamilyInstance(Document document, FamilySymbol symbol) : base(document)
        {
            Symbol = symbol;
            Name = symbol.Name;
            Category = symbol.Category;
        }

        public FamilySymbol Symbol { get; set; }
    }

    public class HostObjAttributes : ElementType
    {
        private CompoundStructure _structure;

        protected HostObjAttributes(Document document) : base(document) { }

        /// <summary>
        /// Only the list is copied here, so the returned structure shares layer objects with the
        /// stored one. Changing a layer's width or material on it changes the type's layer without
        /// a call to SetCompoundStructure, unlike Revit, whose structures are independent copies.
        /// </summary>
        public CompoundStructure GetCompoundStructure() { return _structure?.Copy(); }
        public void SetCompoundStructure(CompoundStructure structure) { _structure = structure?.Copy(); }
    }

    public enum WallKind { Basic }

    public class WallType : HostObjAttributes
    {
        public WallType(Document document) : base(document) { }
        public WallKind Kind { get; set; }
    }

    public class FloorType : HostObjAttributes
    {
        public FloorType(Document document) : base(document) { }
    }

    public class RoofType : HostObjAttributes
    {
        public RoofType(Document document) : base(document) { }
    }

    public class Wall : Element
    {
        public Wall(Document document) : base(document) { }
        public WallType WallType { get; set; }
    }

    public class Floor : Element
    {
        public Floor(Document document) : base(document) { }
        public FloorType FloorType { get; set; }
    }

    public class RoofBase : Element
    {
        public RoofBase(Document document) : base(document) { }
        public RoofType RoofType { get; set; }
    }

    public class Group : Element
    {
        public Group(Document document) : base(document) { }
    }

    public class Level : Element
    {
        public Level(Document document) : base(document) { }
        public double Elevation { get; set; }
    }

    public class View : Element
    {
        public View(Document document) : base(document) { }
    }

    public class ViewDrafting : View
    {
        public ViewDrafting(Document document) : base(document) { }
    }

    public class ViewSheet : View
    {
        public ViewSheet(Document document) : base(document) { }
    }

    public class ViewSchedule : View
    {
        public ViewSchedule(Document document) : base(document) { }

        public ScheduleDefinition Definition { get; private set; } = new ScheduleDefinition();

        internal override void CopyOwnValues() { Definition = Definition.Copy(); }
    }

    public class ScheduleFieldId
    {
        internal ScheduleFieldId(int index) { Index = index; }
        internal int Index { get; }
    }

    public class ScheduleField
    {
        internal ScheduleField(ElementId parameterId) { ParameterId = parameterId; }
        public ElementId ParameterId { get; }
    }

    public class ScheduleDefinition
    {
        private readonly List<ScheduleField> _fields = new List<ScheduleField>();

        internal ScheduleDefinition() { }

        // Host side: a column showing the parameter of that id.
        public ScheduleField AddField(ElementId parameterId)
        {
            var field = new ScheduleField(parameterId);
            _fields.Add(field);
            return field;
        }

        public IList<ScheduleFieldId> GetFieldOrder()
        {
            return Enumerable.Range(0, _fields.Count).Select(i => new ScheduleFieldId(i)).ToList();
        }

        public ScheduleField GetField(ScheduleFieldId id) { return _fields[id.Index]; }

        internal ScheduleDefinition Copy()
        {
            var copy = new ScheduleDefinition();
            // The copy shares the same field objects with the original schedule.
            copy._fields.AddRange(_fields);
            return copy;
        }
    }

    public class SharedParameterElement : Element
    {
        private readonly InternalDefinition _definition;

        public SharedParameterElement(Document document, InternalDefinition definition) : base(document)
        {
            _definition = definition;
            Name = definition.Name;
        }

        public InternalDefinition GetDefinition() { return _definition; }
    }

    public enum MaterialFunctionAssignment { Structure, Membrane }

    public class CompoundStructureLayer
    {
        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;
    }

    public class CompoundStructure
    {
        private List<CompoundStructureLayer> _layers = new List<CompoundStructureLayer>();

        public IList<CompoundStructureLayer> GetLayers() { return new List<CompoundStructureLayer>(_layers); }
        public void SetLayers(IList<CompoundStructureLayer> layers) { _layers = new List<CompoundStructureLayer>(layers); }

        internal CompoundStructure Copy() { return new CompoundStructure { _layers = new List<CompoundStructureLayer>(_layers) }; }
    }

    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }

    public class Material : Element
    {
        public Material(Document document) : base(document) { }

        public Color Color { get; set; }
        public ElementId SurfacePatternId { get; set; } = ElementId.InvalidElementId;

        /// <summary>
        /// No check on the name here, whereas Revit throws when another material already uses the
        /// name.
        /// </summary>
        public Material Duplicate(string name) { return (Material)CopyInto(Document, name); }
    }

    public enum FillPatternTarget { Drafting, Model }

    public enum FillPatternHostOrientation { ToHost }

    public class FillGrid
    {
        private List<double> _segments = new List<double>();

        public double Angle { get; set; }
        public double Offset { get; set; }
        public double Shift { get; set; }
        public UV Origin { get; set; } = UV.Zero;

        public IList<double> GetSegments() { return new List<double>(_segments); }
        public void SetSegments(IList<double> segments) { _segments = new List<double>(segments); }
    }

    public class FillPattern
    {
        private List<FillGrid> _grids = new List<FillGrid>();

        public FillPattern(string name, FillPatternTarget target, FillPatternHostOrientation hostOrientation)
        {
            Name = name;
            Target = target;
            HostOrientation = hostOrientation;
        }

        public string Name { get; }
        public FillPatternTarget Target { get; }
        public FillPatternHostOrientation HostOrientation { get; }

        /// <summary>A pattern without grid lines fills solid.</summary>
        public bool IsSolidFill { get { return _grids.Count == 0; } }

        public IList<FillGrid> GetFillGrids() { return new List<FillGrid>(_grids); }
        public void SetFillGrids(IList<FillGrid> grids) { _grids = new List<FillGrid>(grids); }
    }

    public class FillPatternElement : Element
    {
        private readonly FillPattern _pattern;

        private FillPatternElement(Document document, FillPattern pattern) : base(document)
        {
            _pattern = pattern;
            Name = pattern.Name;
        }

        public static FillPatternElement Create(Document document, FillPattern fillPattern)
        {
            return new FillPatternElement(document, fillPattern);
        }

        public FillPattern GetFillPattern() { return _pattern; }
    }
}
