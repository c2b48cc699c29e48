namespace VelleTra
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;

    /// <summary>
    /// Base for Entity Schema
    /// To implement:
    ///     Guid SchemaGuid
    ///     protected Schema Schema
    ///     void Save(Entity)
    ///     void Load(Entity, Element)
    ///     bool Equals(SchemaBase)
    /// </summary>
    public abstract class SchemaBase : IEquatable<SchemaBase>
    {
        public static string _vendorId { get; } = "com.solritia";

        /// <summary>
        /// Schema GUID
        /// </summary>
        public abstract Guid SchemaGuid { get; }

         /// <summary>
         /// Derived classes supply the Schema and the field mapping.
         /// </summary>
         protected SchemaBase()
         {
         }

        /// <summary>
        /// Schema instance
        /// </summary>
        protected abstract Schema Schema { get; }

        /// <summary>
        /// Fills in the entity with the values froms the class fields
        /// </summary>
        /// <param name="entity"></param>
        public abstract void Save(Entity entity);

        /// <summary>
        /// Fills in the class fields with the values froms the entity
        /// </summary>
        public abstract void Load(Entity entity, Element element);

        /// <summary>
        /// Saves this entity in an element's schema
        /// </summary>
        /// <returns>Was saving successful</returns>
        public bool Save(Element element)
        {
            // An element that fails IsElementCompatible is left untouched.
            if (IsElementCompatible(element))
            {
                // A new entity replaces any entity of this schema already on the element.
                var entity = new Entity(Schema);
                Save(entity);
                element.SetEntity(entity);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Load entity from the element's schema
        /// </summary>
        /// <param name="element"></param>
        /// <returns>Was loading successful</returns>
        public bool Load(Element element)
        {
            var entity = element.GetEntity(Schema);

            // GetEntity gives back an invalid entity when the element has none, so IsValid is also
            // checked.
            if (entity != null && entity.IsValid())
            {
                Load(entity, element);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if the given element has an entity schema applied
        /// </summary>
        /// <param name="element">Check element</param>
        /// <returns>Has an entity schema applied</returns>
        public bool HasEntity(Element element)
        {
            var entity = element.GetEntity(Schema);
            if (entity != null && entity.IsValid())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Find all elements with this schema and matching these conditions.
        /// </summary>
        /// <param name="doc">Document to search in</param>
        /// <param name="type">Filter by Element class</param>
        /// <param name="namePrefix">Filter by name prefix (case insensitive)</param>
        /// <returns>A list of matching element</returns>
        public IList<Element> FindElements(Document doc, Type type = null, string namePrefix = null)
        {
            // Lowered once here and compared with the lowered element names to make the match
            // case-insensitive.
            if (namePrefix != null)
            {
                namePrefix = namePrefix.ToLower();
            }

            var res = new List<Element>();
            var elements = FindAllElementsWithThisSchema(doc, type);

            // A shallow copy is reused as scratch: each element is loaded into it and compared
            // with this instance, so this instance is never overwritten.
            var compareTo = (this.MemberwiseClone() as SchemaBase);
            foreach (var e in elements)
            {
                if (namePrefix == null || e.Name.ToLower().StartsWith(namePrefix))
                {
                    // The outcome of Load is not checked, but the schema filter already makes sure
                    // each element has the entity.
                    compareTo.Load(e);
                    if (compareTo.Equals(this))
                    {
                        res.Add(e);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Find all elements in the doc with an entity of this schema
        /// </summary>
        /// <param name="doc">Document to find elements in</param>
        /// <param name="type">Optionally, find elements only of this type</param>
        /// <returns>List of elements found</returns>
        protected IList<Element> FindAllElementsWithThisSchema(Document doc, Type type = null)
        {
            var collector = new FilteredElementCollector(doc);
            if (type != null)
            {
                collector.OfClass(type);
            }

            // The filter matches on the schema GUID, so SchemaGuid must be the GUID of Schema.
            var schemaFilter = new ExtensibleStorageFilter(SchemaGuid);
            collector.WherePasses(schemaFilter);

            return collector.ToElements();
        }

        /// <summary>
        /// Get the element's type element
        /// </summary>
        /// <param name="elem">Element to find type for</param>
        /// <returns>The element's type element</returns>
        public static Element GetTypeElement(Element elem)
        {
            Element res = null;

            if (elem is FamilyInstance)
            {
                res = (elem as FamilyInstance).Symbol;
            }
            else if (elem is Wall)
            {
                res = (elem as Wall).WallType;
            }
            else if (elem is Floor)
            {
                res = (elem as Floor).FloorType;
            }
            else if (elem is RoofBase)
            {
                res = (elem as RoofBase).RoofType;
            }
            else
            {
                // For other element types the element id read from ELEM_TYPE_PARAM is used, and the
                // result is null when the element has no such parameter.
                var baip = BuiltInParameter.ELEM_TYPE_PARAM;
                var prop = elem.get_Parameter(baip);
                if (prop != null)
                {
                    var typeElementId = prop.AsElementId();
                    res = elem.Document.GetElement(typeElementId);
                }
            }

            return res;
        }

        /// <summary>
        /// Check if the element is compatible with this entity's schema
        /// </summary>
        /// <param name="elem">Element to Check</param>
        /// <returns>Is element compatinle with this entity's schema</returns>
        public virtual bool IsElementCompatible(Element elem)
        {
            // Every element is accepted by default; override to restrict Save.
            return true;
        }

        public abstract bool Equals(SchemaBase other);
    }
}
