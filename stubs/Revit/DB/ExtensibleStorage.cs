// Plain stand-in for the Revit API, written from the calls of this project's Revit plug-in (002):
// schemas registered for the session, and entities that keep the field values set on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public, Vendor }

    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> _schemas = new Dictionary<Guid, Schema>();

        internal Schema(Guid guid) { GUID = guid; }

        public Guid GUID { get; }
        public string SchemaName { get; internal set; }
        public string VendorId { get; internal set; }
        public AccessLevel ReadAccessLevel { get; internal set; }
        public AccessLevel WriteAccessLevel { get; internal set; }
        internal IDictionary<string, Type> Fields { get; } = new Dictionary<string, Type>();

        public static Schema Lookup(Guid guid)
        {
            Schema schema;
            return _schemas.TryGetValue(guid, out schema) ? schema : null;
        }

        internal static void Register(Schema schema) { _schemas[schema.GUID] = schema; }
    }

    /// <summary>Fills a schema, which Finish registers for the session.</summary>
    public class SchemaBuilder
    {
        private readonly Schema _schema;

        public SchemaBuilder(Guid guid) { _schema = new Schema(guid); }

        public void SetReadAccessLevel(AccessLevel level) { _schema.ReadAccessLevel = level; }
        public void SetWriteAccessLevel(AccessLevel level) { _schema.WriteAccessLevel = level; }
        public void SetSchemaName(string name) { _schema.SchemaName = name; }
        public void SetVendorId(string vendorId) { _schema.VendorId = vendorId; }

        /// <summary>Any non-blank id without spaces is taken as valid.</summary>
        public static bool VendorIdIsValid(string vendorId)
        {
            return !string.IsNullOrEmpty(vendorId) && !vendorId.Any(char.IsWhiteSpace);
        }

        public void AddSimpleField(string fieldName, Type fieldType) { _schema.Fields[fieldName] = fieldType; }

        public void AddArrayField(string fieldName, Type fieldType) { _schema.Fields[fieldName] = typeof(IList<>).MakeGenericType(fieldType); }

        public Schema Finish()
        {
            Schema.Register(_schema);
            return _schema;
        }
    }

    public class Entity
    {
        private Dictionary<string, object> _values = new Dictionary<string, object>();

        internal Entity() { }

        public Entity(Schema schema) { Schema = schema; }

        internal Schema Schema { get; }

        public bool IsValid() { return Schema != null; }

        /// <summary>
        /// Any field name is stored here, with no check against the schema or the field's type;
        /// Revit throws an ArgumentException when the schema has no such field.
        /// </summary>
        public void Set<T>(string fieldName, T value) { _values[fieldName] = value; }

        public T Get<T>(string fieldName)
        {
            object value;
            // A name never set gives default(T) here, even one the schema lacks, where Revit
            // throws for a field the schema does not define.
            return _values.TryGetValue(fieldName, out value) ? (T)value : default(T);
        }

        internal Entity Copy()
        {
            var copy = (Entity)MemberwiseClone();
            copy._values = new Dictionary<string, object>(_values);
            return copy;
        }
    }

    public class ExtensibleStorageFilter : ElementFilter
    {
        private readonly Guid _schemaGuid;

        public ExtensibleStorageFilter(Guid schemaGuid) { _schemaGuid = schemaGuid; }

        internal override bool PassesElement(Element element) { return element.HasEntity(_schemaGuid); }
    }
}
