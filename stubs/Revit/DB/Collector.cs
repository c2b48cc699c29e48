// Plain stand-in for the Revit API, written from the calls of this project's Revit plug-in (002):
// the collector enumerates the document's elements that pass the filters asked for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The stand-in has no view visibility and no view-owned elements: a collector for a view sees every
    /// element of the document, and every element counts as view independent.
    /// </summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _document;
        private readonly List<Func<Element, bool>> _filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document) { _document = document; }

        public FilteredElementCollector(Document document, ElementId viewId) : this(document) { }

        public FilteredElementCollector OfClass(Type type) { return WherePasses(new ElementClassFilter(type)); }

        public FilteredElementCollector OfCategoryId(ElementId categoryId)
        {
            _filters.Add(e => e.Category != null && e.Category.Id == categoryId);
            return this;
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            _filters.Add(filter.PassesElement);
            return this;
        }

        public FilteredElementCollector WhereElementIsNotElementType()
        {
            _filters.Add(e => !(e is ElementType));
            return this;
        }

        public FilteredElementCollector WhereElementIsViewIndependent() { return this; }

        public IList<Element> ToElements() { return this.ToList(); }

        public ICollection<ElementId> ToElementIds() { return this.Select(e => e.Id).ToList(); }

        public IEnumerator<Element> GetEnumerator()
        {
            // Iterating with no filter added lists every element of the document, whereas Revit
            // throws an exception when a collector with no filter applied is enumerated.
            return _document.Elements.Where(e => _filters.All(f => f(e))).ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class ElementFilter
    {
        internal abstract bool PassesElement(Element element);
    }

    public class ElementClassFilter : ElementFilter
    {
        private readonly Type _type;
        private readonly bool _inverted;

        public ElementClassFilter(Type type, bool inverted = false)
        {
            _type = type;
            _inverted = inverted;
        }

        internal override bool PassesElement(Element element) { return _type.IsInstanceOfType(element) != _inverted; }
    }

    public class ElementMulticlassFilter : ElementFilter
    {
        private readonly List<Type> _types;

        public ElementMulticlassFilter(IList<Type> types) { _types = new List<Type>(types); }

        internal override bool PassesElement(Element element) { return _types.Any(t => t.IsInstanceOfType(element)); }
    }

    public class FamilyInstanceFilter : ElementFilter
    {
        private readonly ElementId _familySymbolId;

        public FamilyInstanceFilter(Document document, ElementId familySymbolId) { _familySymbolId = familySymbolId; }

        internal override bool PassesElement(Element element)
        {
            var instance = element as FamilyInstance;
            return instance != null && instance.Symbol != null && instance.Symbol.Id == _familySymbolId;
        }
    }
}
