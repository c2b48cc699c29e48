// Plain stand-in for the Revit API, written from the calls of this project's Revit plug-in (002):
// parameters store the value set on them; definitions, shared-parameter groups and the document's
// parameter bindings keep what is created or inserted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum StorageType { Integer, Double, String, ElementId }

    /// <summary>
    /// Only Text is defined in this stub; Revit's ParameterType also has numeric, yes/no and other
    /// kinds.
    /// </summary>
    public enum ParameterType { Text }

    public enum BuiltInParameterGroup { PG_DATA }

    public enum BuiltInParameter { ELEM_TYPE_PARAM }

    public class Parameter
    {
        private object _value;

        // Host side: a parameter of the element, which keeps it.
        public Parameter(Element element, Definition definition, StorageType storageType) : this(definition, storageType)
        {
            element.AddParameter(this);
        }

        internal Parameter(Definition definition, StorageType storageType)
        {
            Definition = definition;
            StorageType = storageType;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool HasValue { get { return _value != null; } }

        public string AsString() { return StorageType == StorageType.String ? (string)_value : null; }
        public double AsDouble() { return StorageType == StorageType.Double && _value != null ? (double)_value : 0; }
        public int AsInteger() { return StorageType == StorageType.Integer && _value != null ? (int)_value : 0; }
        public ElementId AsElementId() { return StorageType == StorageType.ElementId && _value != null ? (ElementId)_value : ElementId.InvalidElementId; }

        /// <summary>
        /// The number as invariant text (the stand-in has no display units); null for text and id parameters.
        /// </summary>
        public string AsValueString()
        {
            if (_value == null) return null;
            if (StorageType == StorageType.Double) return ((double)_value).ToString(CultureInfo.InvariantCulture);
            if (StorageType == StorageType.Integer) return ((int)_value).ToString(CultureInfo.InvariantCulture);
            // For an id parameter Revit gives the name of the element the id points to, where this
            // stub gives null.
            return null;
        }

        /// <summary>
        /// Each Set stores the value whenever the storage type matches, with no open transaction
        /// needed and no read-only check; Revit throws for a change outside a transaction and for a
        /// read-only parameter.
        /// </summary>
        public bool Set(string value) { return SetValue(StorageType.String, value); }
        public bool Set(double value) { return SetValue(StorageType.Double, value); }
        public bool Set(int value) { return SetValue(StorageType.Integer, value); }
        public bool Set(ElementId value) { return SetValue(StorageType.ElementId, value); }

        /// <summary>Reads the text as AsValueString writes it.</summary>
        public bool SetValueString(string valueString)
        {
            double d;
            int i;
            if (StorageType == StorageType.Double && double.TryParse(valueString, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return Set(d);
            if (StorageType == StorageType.Integer && int.TryParse(valueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                return Set(i);
            return false;
        }

        private bool SetValue(StorageType storageType, object value)
        {
            if (storageType != StorageType) return false;
            _value = value;
            return true;
        }

        internal Parameter Copy() { return new Parameter(Definition, StorageType) { _value = _value }; }
    }

    public class ParameterSet : IEnumerable<Parameter>
    {
        private readonly List<Parameter> _parameters;

        internal ParameterSet(List<Parameter> parameters) { _parameters = parameters; }

        public IEnumerator<Parameter> GetEnumerator() { return _parameters.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class Definition
    {
        protected Definition(string name) { Name = name; }
        public string Name { get; }
    }

    public class InternalDefinition : Definition
    {
        // Host side: the definition of a project parameter, or of a built-in one.
        public InternalDefinition(string name, ParameterType parameterType, BuiltInParameterGroup parameterGroup) : base(name)
        {
            ParameterType = parameterType;
            ParameterGroup = parameterGroup;
        }

        public InternalDefinition(BuiltInParameter builtInParameter) : base(builtInParameter.ToString())
        {
            BuiltInParameter = builtInParameter;
        }

        public ParameterType ParameterType { get; }
        public BuiltInParameterGroup ParameterGroup { get; }
        internal BuiltInParameter? BuiltInParameter { get; }
    }

    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(ExternalDefinitionCreationOptions options) : base(options.Name)
        {
            ParameterType = options.Type;
            Visible = options.Visible;
        }

        internal ParameterType ParameterType { get; }
        internal bool Visible { get; }
    }

    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ParameterType type)
        {
            Name = name;
            Type = type;
        }

        internal string Name { get; }
        internal ParameterType Type { get; }
        public bool Visible { get; set; } = true;
    }

    public class DefinitionFile
    {
        internal DefinitionFile() { }
        /// <summary>
        /// Groups and definitions made here live only in memory; Revit writes them to the shared
        /// parameter file the definition file was opened from.
        /// </summary>
        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }

    public class DefinitionGroups
    {
        private readonly List<DefinitionGroup> _groups = new List<DefinitionGroup>();

        internal DefinitionGroups() { }

        public DefinitionGroup Create(string name)
        {
            var group = new DefinitionGroup(name);
            _groups.Add(group);
            return group;
        }
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup(string name) { Name = name; }
        public string Name { get; }
        public Definitions Definitions { get; } = new Definitions();
    }

    public class Definitions
    {
        private readonly List<Definition> _definitions = new List<Definition>();

        internal Definitions() { }

        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            var definition = new ExternalDefinition(options);
            _definitions.Add(definition);
            return definition;
        }
    }

    public abstract class Binding { }

    public abstract class ElementBinding : Binding
    {
        internal ElementBinding(CategorySet categories) { Categories = categories; }
        public CategorySet Categories { get; }
    }

    public class InstanceBinding : ElementBinding
    {
        internal InstanceBinding(CategorySet categories) : base(categories) { }
    }

    public class TypeBinding : ElementBinding
    {
        internal TypeBinding(CategorySet categories) : base(categories) { }
    }

    /// <summary>
    /// The document's project parameters. A shared (external) definition inserted here is kept in the
    /// document as a SharedParameterElement, whose internal definition is the key from then on.
    /// </summary>
    public class BindingMap
    {
        private readonly Document _document;
        private readonly List<KeyValuePair<Definition, Binding>> _bindings = new List<KeyValuePair<Definition, Binding>>();

        internal BindingMap(Document document) { _document = document; }

        internal IEnumerable<KeyValuePair<Definition, Binding>> Bindings { get { return _bindings; } }

        public bool Contains(Definition definition) { return _bindings.Any(b => b.Key == definition); }

        public Binding this[Definition definition]
        {
            get { return _bindings.FirstOrDefault(b => b.Key == definition).Value; }
        }

        public bool Insert(Definition definition, Binding binding, BuiltInParameterGroup group)
        {
            var external = definition as ExternalDefinition;
            if (external != null)
                definition = new SharedParameterElement(_document, new InternalDefinition(external.Name, external.ParameterType, group)).GetDefinition();
            if (definition == null || Contains(definition)) return false;
            _bindings.Add(new KeyValuePair<Definition, Binding>(definition, binding));
            return true;
        }

        public bool ReInsert(Definition definition, Binding binding)
        {
            int index = _bindings.FindIndex(b => b.Key == definition);
            if (index < 0) return false;
            _bindings[index] = new KeyValuePair<Definition, Binding>(definition, binding);
            return true;
        }

        internal void Remove(Definition definition) { _bindings.RemoveAll(b => b.Key == definition); }
    }
}
