// Plain stand-in for the Revit API, written from the calls of this project's Revit plug-in (002):
// a document holds the elements added to it, its categories and parameter bindings; element ids; the
// IFC export options keep what is handed to them; the updater registry runs the updaters whose triggers
// match the elements a commit adds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly SortedDictionary<int, Element> _elements = new SortedDictionary<int, Element>();
        private int _lastId;
        internal Transaction OpenTransaction;
        internal Autodesk.Revit.UI.UIDocument UIDocument;

        // Host side: a new, empty document of the application, found again under its path.
        public Document(Application application, string pathName)
        {
            Application = application;
            PathName = pathName ?? "";
            Settings = new Settings();
            ParameterBindings = new BindingMap(this);
            application.Documents.Add(this);
        }

        public Application Application { get; }
        public string PathName { get; }
        public Settings Settings { get; }
        public BindingMap ParameterBindings { get; }

        // Host side sets the view the user looks at.
        public View ActiveView { get; set; }

        internal IEnumerable<Element> Elements { get { return _elements.Values; } }

        /// <summary>
        /// Adding needs no open transaction here, whereas Revit throws when a document is changed
        /// outside a transaction. An open transaction only records the new id for its commit.
        /// </summary>
        internal void Add(Element element)
        {
            element.Id = new ElementId(++_lastId);
            element.Document = this;
            _elements.Add(element.Id.IntegerValue, element);
            OpenTransaction?.AddedIds.Add(element.Id);
        }

        public Element GetElement(ElementId id)
        {
            Element element;
            return id != null && _elements.TryGetValue(id.IntegerValue, out element) ? element : null;
        }

        /// <summary>
        /// Nothing is returned here, and dependent elements stay, whereas Revit's Delete removes
        /// dependent elements too and returns the ids of everything it deleted.
        /// </summary>
        public void Delete(ElementId id)
        {
            Element element = GetElement(id);
            if (element == null) return;
            _elements.Remove(id.IntegerValue);
            if (element is SharedParameterElement)
                ParameterBindings.Remove(((SharedParameterElement)element).GetDefinition());
        }

        /// <summary>
        /// The stand-in reads no family file: the family is named after the file and gets one type of
        /// the same name.
        /// </summary>
        public bool LoadFamily(string filename, out Family family)
        {
            family = null;
            if (!File.Exists(filename)) return false;
            string name = Path.GetFileNameWithoutExtension(filename);
            family = new Family(this) { Name = name };
            new FamilySymbol(family) { Name = name };
            return true;
        }

        /// <summary>
        /// The stand-in writes no IFC file, so it reports that nothing was exported.
        /// </summary>
        public bool Export(string folder, string name, IFCExportOptions options)
        {
            return false;
        }

        /// <summary>
        /// Returns nothing here, whereas Revit's Close returns a bool and refuses to close the
        /// document active in the user interface.
        /// </summary>
        public void Close()
        {
            Application.Documents.Remove(this);
            if (Application.ActiveDocument == this) Application.ActiveDocument = null;
        }
    }

    public class Settings
    {
        internal Settings() { }
        public Categories Categories { get; } = new Categories();
    }

    public class Categories
    {
        private readonly Dictionary<BuiltInCategory, Category> _categories = new Dictionary<BuiltInCategory, Category>();

        internal Categories() { }

        public Category this[BuiltInCategory category]
        {
            get
            {
                Category result;
                if (!_categories.TryGetValue(category, out result))
                {
                    result = new Category(category);
                    _categories.Add(category, result);
                }
                return result;
            }
        }
    }

    public class Category
    {
        internal Category(BuiltInCategory builtInCategory)
        {
            BuiltInCategory = builtInCategory;
            Id = new ElementId((int)builtInCategory);
        }

        internal BuiltInCategory BuiltInCategory { get; }
        public ElementId Id { get; }
    }

    public class CategorySet : IEnumerable<Category>
    {
        private readonly List<Category> _categories = new List<Category>();

        internal CategorySet() { }

        public bool Insert(Category category)
        {
            if (Contains(category)) return false;
            _categories.Add(category);
            return true;
        }

        public bool Contains(Category category)
        {
            return category != null && _categories.Any(c => c.Id == category.Id);
        }

        public IEnumerator<Category> GetEnumerator() { return _categories.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public enum BuiltInCategory
    {
        OST_Walls = -1001,
        OST_StructuralColumns = -1002,
        OST_StructuralFraming = -1003,
        OST_Floors = -1004,
        OST_Roofs = -1005,
    }

    public class ElementId
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);

        public ElementId(int id) { IntegerValue = id; }

        public int IntegerValue { get; }

        public static bool operator ==(ElementId a, ElementId b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.IntegerValue == b.IntegerValue;
        }

        public static bool operator !=(ElementId a, ElementId b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj as ElementId; }
        public override int GetHashCode() { return IntegerValue; }
        public override string ToString() { return IntegerValue.ToString(); }
    }

    /// <summary>
    /// Empty here, whereas Revit's ElementSet is an enumerable set with members such as Insert and
    /// Size.
    /// </summary>
    public class ElementSet { }

    public class IFCExportOptions
    {
        public IDictionary<string, string> Options { get; } = new Dictionary<string, string>();

        public void AddOption(string name, string value) { Options[name] = value; }
    }

    public class AddInId
    {
        public AddInId(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
        public override bool Equals(object obj) { return obj is AddInId && ((AddInId)obj).Guid == Guid; }
        public override int GetHashCode() { return Guid.GetHashCode(); }
    }

    public class UpdaterId
    {
        public UpdaterId(AddInId addInId, Guid guid)
        {
            AddInId = addInId;
            Guid = guid;
        }

        public AddInId AddInId { get; }
        public Guid Guid { get; }
        public override bool Equals(object obj) { var other = obj as UpdaterId; return other != null && Equals(other.AddInId, AddInId) && other.Guid == Guid; }
        public override int GetHashCode() { return Guid.GetHashCode(); }
    }

    public interface IUpdater
    {
        void Execute(UpdaterData data);
        UpdaterId GetUpdaterId();
        string GetUpdaterName();
        string GetAdditionalInformation();
        ChangePriority GetChangePriority();
    }

    public enum ChangePriority { FreeStandingComponents }

    public class UpdaterData
    {
        private readonly ICollection<ElementId> _addedIds;

        internal UpdaterData(ICollection<ElementId> addedIds) { _addedIds = addedIds; }

        public ICollection<ElementId> GetAddedElementIds() { return new List<ElementId>(_addedIds); }
    }

    public class ChangeType
    {
        internal ChangeType(string name) { Name = name; }
        internal string Name { get; }
    }

    /// <summary>
    /// Keeps the registered updaters and their triggers. The stand-in tracks the elements a transaction adds,
    /// so only addition triggers fire: a commit runs each updater with the added elements its filter passes.
    /// </summary>
    public static class UpdaterRegistry
    {
        private static readonly Dictionary<UpdaterId, IUpdater> _updaters = new Dictionary<UpdaterId, IUpdater>();
        private static readonly List<Tuple<UpdaterId, ElementFilter, ChangeType>> _triggers = new List<Tuple<UpdaterId, ElementFilter, ChangeType>>();

        /// <summary>
        /// Registering an id again replaces the earlier updater silently, whereas Revit throws when
        /// an updater with that id is already registered.
        /// </summary>
        public static void RegisterUpdater(IUpdater updater) { _updaters[updater.GetUpdaterId()] = updater; }

        public static void UnregisterUpdater(UpdaterId id)
        {
            _updaters.Remove(id);
            _triggers.RemoveAll(t => t.Item1.Equals(id));
        }

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change)
        {
            _triggers.Add(Tuple.Create(id, filter, change));
        }

        internal static void Execute(Document document, ICollection<ElementId> addedIds)
        {
            foreach (IUpdater updater in _updaters.Values.ToList())
            {
                var triggered = addedIds.Where(id => _triggers.Any(t => t.Item1.Equals(updater.GetUpdaterId())
                    && t.Item3 == Element.GetChangeTypeElementAddition() && t.Item2.PassesElement(document.GetElement(id)))).ToList();
                if (triggered.Count > 0)
                    updater.Execute(new UpdaterData(triggered));
            }
        }

        // Host side: whether an updater is registered, and its triggers.
        public static bool IsUpdaterRegistered(UpdaterId id) { return _updaters.ContainsKey(id); }
        public static IList<Tuple<UpdaterId, ElementFilter, ChangeType>> GetTriggers(UpdaterId id) { return _triggers.Where(t => t.Item1.Equals(id)).ToList(); }
    }
}
