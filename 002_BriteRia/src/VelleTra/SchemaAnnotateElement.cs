/*
 * Stores an annotation record on a Revit element through extensible storage: a type, a name, a
 * supplier guid and a list of related element ids. The Schema property returns the schema
 * registered under SchemaGuid. If none exists yet, it builds that schema with vendor-only read and
 * write access. Load and Save map each property to the field of the same purpose, using the names
 * declared at the top.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelleTra
{
    public class SchemaAnnotateElement : SchemaBase
    {
        #region Fields

        /// <summary>
        /// These names must match the fields built in Schema and the fields read and written in
        /// Load and Save.
        /// </summary>
        private static string FIELD_TYPE = "type";
        private static string FIELD_NAME = "name";
        private static string FIELD_RELATED_IDS = "ids";
        private static string FIELD_SUPPLIER_GUID = "supplier_guid";

        #endregion // Fields

        #region Members

        public string Type { get; set; } = "";
        public string Name { get; set; } = "";
        public string SupplierGuid { get; set; } = "";
        public IList<int> RelatedElementsIds { get; set; } = new List<int>();

        #endregion // Members

        #region Constructor/Deconstructor

        public SchemaAnnotateElement() : base()
        {
        }
        public SchemaAnnotateElement(string type, string name, string supplierGuid)
        {
            this.Type = type;
            this.Name = name;
            this.SupplierGuid = supplierGuid;
        }
        #endregion // Constructor/Deconstructor

        #region overrides

        /// <summary>
        /// Built from a fixed string on each call. A registered schema with this guid keeps its
        /// fields, so changing the field set needs a new guid.
        /// </summary>
        public override Guid SchemaGuid { get { return new Guid("{C0D7B56F-A69F-4D6B-A9AE-A2093A9FEA05}"); } }

        protected override Schema Schema
        {
            get
            {
                Schema schema = Schema.Lookup(SchemaGuid);
                if (schema == null)
                {
                    SchemaBuilder schemaBuilder = new SchemaBuilder(this.SchemaGuid);
                    schemaBuilder.SetReadAccessLevel(AccessLevel.Vendor);
                    schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
                    schemaBuilder.SetSchemaName(this.GetType().Name);
                    // The vendor id from SchemaBase is applied only when Revit accepts it as
                    // valid.
                    if (SchemaBuilder.VendorIdIsValid(_vendorId))
                    {
                        schemaBuilder.SetVendorId(_vendorId);
                    }

                    schemaBuilder.AddSimpleField(FIELD_TYPE, typeof(string));
                    schemaBuilder.AddSimpleField(FIELD_NAME, typeof(string));
                    schemaBuilder.AddArrayField(FIELD_RELATED_IDS, typeof(int));
                    schemaBuilder.AddSimpleField(FIELD_SUPPLIER_GUID, typeof(string));

                    schema = schemaBuilder.Finish();
                }
                return schema;
            }
        }

        /// <summary>
        /// Compares Name, Type and SupplierGuid only; RelatedElementsIds is ignored, so records
        /// with different id lists still count as equal.
        /// </summary>
        public override bool Equals(SchemaBase otherBase)
        {
            var other = otherBase as SchemaAnnotateElement;
            if (other != null &&
                this.Name == other.Name &&
                this.Type == other.Type &&
                this.SupplierGuid == other.SupplierGuid)
            {
                return true;
            }
            return false;
        }

        public override void Load(Entity entity, Element element)
        {
            this.Type = entity.Get<string>(FIELD_TYPE);
            this.Name = entity.Get<string>(FIELD_NAME);
            // Replaces the default empty list with the list stored in the entity.
            this.RelatedElementsIds = entity.Get<IList<int>>(FIELD_RELATED_IDS);
            this.SupplierGuid = entity.Get<string>(FIELD_SUPPLIER_GUID);
        }

        public override void Save(Entity entity)
        {
            entity.Set<string>(FIELD_TYPE, this.Type);
            entity.Set<string>(FIELD_NAME, this.Name);
            entity.Set<IList<int>>(FIELD_RELATED_IDS, this.RelatedElementsIds);
            entity.Set<string>(FIELD_SUPPLIER_GUID, this.SupplierGuid);
        }

        #endregion
    }
}
