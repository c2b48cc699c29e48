/*
 * Keeps a supplier database reference on a Revit element or type through extensible storage. The
 * reference is a type string plus the insert arguments serialized to JSON. The inner class holds
 * insert data copied from an insert request, and its Equals decides both the outer Equals and
 * EqualsSchemaOfElement. Two factory methods build the material and supplier item variants.
 * IsElementCompatible then limits, by the Type string, which Revit elements each variant fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ElreRia;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Web.Script.Serialization;

namespace VelleTra
{
    public class SchemaDbObject : SchemaBase
    {
        #region Fields

        /// <summary>
        /// Type is compared as a string, so these values must equal what was saved; TypeItems
        /// follows the full name of the items data table type.
        /// </summary>
        public static string TypeMaterials = "ElreRia.MaterialsDataSet+MaterialsDataTable";
        public static string TypeItems = typeof(SupplierDataset.ItemsDataTable).FullName;

        private static string FIELD_TYPE = "type";
        private static string FIELD_INSERT_ARGS = "insert_args";

        #endregion // Fields

        #region Inner classes
        public class SchemaInsertRequestEventArgs
        {
            public string SupplierGuid { get; set; } = "";
            public string ItemGuid { get; set; } = "";
            public string InternalItemGuid { get; set; } = "";
            public bool Editable { get; set; } = false;
            public string AttachementName { get; set; } = "";
            public Dictionary<string, string> PropertyValues { get; set; }

            /// <summary>
            /// ItemGuid keeps the external guid. InternalItemGuid takes the mapped guid when
            /// MapExternalGuid succeeds and otherwise stays equal to ItemGuid.
            /// </summary>
            public void Set(InsertRequestEventArgs e)
            {
                SupplierGuid = e.SupplierGUID;
                InternalItemGuid = ItemGuid = e.ItemGUID;
                string internalItemGuid = ItemGuid;
                if(SystemExtension.MapExternalGuid(SupplierGuid, ref internalItemGuid))
                {
                    InternalItemGuid = internalItemGuid;
                }
                Editable = e.UpdateModeEnabled;
                AttachementName = e.AttachementName;

                // Keys are property names, so two infos with the same PropertyName make Add throw.
                PropertyValues = new Dictionary<string, string>();
                foreach (var pb in e.PropertyValueInfos)
                {
                    PropertyValues.Add(pb.Value.PropertyName, pb.Value.FinalValue);
                }
            }

            /// <summary>
            /// Compares supplier, item guid, attachment name and property values; InternalItemGuid
            /// and Editable are ignored.
            /// </summary>
            public bool Equals(SchemaInsertRequestEventArgs other)
            {
                if(SupplierGuid == other.SupplierGuid &&
                    ItemGuid == other.ItemGuid &&
                    AttachementName == other.AttachementName)
                {
                    // Two null dictionaries count as equal; one null and one set falls through to
                    // false.
                    if(PropertyValues != null && other.PropertyValues != null)
                    {
                        // SequenceEqual follows enumeration order, so the same pairs added in a
                        // different order can compare unequal.
                        if (PropertyValues.SequenceEqual(other.PropertyValues))
                        {
                            return true;
                        }
                    }
                    else if(PropertyValues == null && other.PropertyValues == null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion

        #region Static metods
        public static SchemaDbObject CreateMaterialSchema(string materialGuid, string cutHatchId, string surfHatchId, string appearanceId, string lpSerialized,
            bool? nonThermal)
        {
            var e = new SchemaDbObject();
            e.Type = SchemaDbObject.TypeMaterials;
            e.InsertArgs.ItemGuid = materialGuid;
            // PropertyValues stays null when every optional argument is null. For example, only
            // nonThermal false gives a dictionary holding NonThermal = False.
            if (cutHatchId != null || surfHatchId != null || appearanceId != null || lpSerialized != null || nonThermal != null)
            {
                e.InsertArgs.PropertyValues = new Dictionary<string, string>();
            }
            if (cutHatchId != null)
            {
                e.InsertArgs.PropertyValues.Add("CutHatchId", cutHatchId);
            }
            if (surfHatchId != null)
            {
                e.InsertArgs.PropertyValues.Add("SurfHatchId", surfHatchId);
            }
            if (appearanceId != null)
            {
                e.InsertArgs.PropertyValues.Add("AppearanceId", appearanceId);
            }
            if(lpSerialized != null)
            {
                e.InsertArgs.PropertyValues.Add("LayoutPattern", lpSerialized);
            }
            if(nonThermal != null)
            {
                e.InsertArgs.PropertyValues.Add("NonThermal", nonThermal.Value.ToString());
            }
            return e;
        }
        public static SchemaDbObject CreateSupplierItemSchema(InsertRequestEventArgs insert)
        {
            var e = new SchemaDbObject();
            e.Type = SchemaDbObject.TypeItems;
            e.InsertArgs.Set(insert);
            return e;
        }
        #endregion

        #region Members

        public string Type { get; private set; } = "";
        public SchemaInsertRequestEventArgs InsertArgs { get; private set; } = new SchemaInsertRequestEventArgs();

        #endregion // Members

        #region Properties

        /// <summary>
        /// These guard with ?. because Load replaces InsertArgs with whatever the deserializer
        /// returns.
        /// </summary>
        public string SupplierGuid { get { return InsertArgs?.SupplierGuid; } }
        public string ItemGuid { get { return InsertArgs?.ItemGuid; } }
        public string RepresentorGuid { get { return InsertArgs?.InternalItemGuid; } }
        public bool IsItemEditable
        {
            get
            {
                if(InsertArgs != null && InsertArgs.Editable)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion // Properties

        #region Methods
        /// <summary>
        /// Material records fit only Material elements. Item records fit family instances and
        /// symbols, walls, floors and roofs with their types, and groups. Any other Type string
        /// fits nothing.
        /// </summary>
        public override bool IsElementCompatible(Element elem)
        {
            if (this.Type == TypeMaterials && elem is Material)
            {
                return true;
            }
            if (this.Type == TypeItems)
            {
                if (elem is FamilyInstance || elem is FamilySymbol)
                    return true;
                if (elem is Wall || elem is WallType)
                    return true;
                if (elem is Floor || elem is FloorType)
                    return true;
                if (elem is RoofBase || elem is RoofType)
                    return true;
                if (elem is Group)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Loads the element's stored record into a new object and compares with Equals, which
        /// looks only at the insert arguments, not at Type.
        /// </summary>
        public bool EqualsSchemaOfElement(Element elem)
        {
            var otherSchema = new SchemaDbObject();
            otherSchema.Load(elem);
            return otherSchema.Equals(this);
        }
        #endregion

        #region overrides

        public override Guid SchemaGuid { get { return new Guid("{31A102BD-1761-43D4-BCF9-AB8E5996A252}"); } }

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
                    if (SchemaBuilder.VendorIdIsValid(_vendorId))
                    {
                        schemaBuilder.SetVendorId(_vendorId);
                    }

                    schemaBuilder.AddSimpleField(FIELD_TYPE, typeof(string));
                    schemaBuilder.AddSimpleField(FIELD_INSERT_ARGS, typeof(string));

                    schema = schemaBuilder.Finish();
                }
                return schema;
            }
        }

        public override void Save(Entity entity)
        {
            entity.Set<string>(FIELD_TYPE, this.Type);

            var pi = new JavaScriptSerializer();
            // JavaScriptSerializer writes the public properties of InsertArgs, so a property added
            // to the inner class is stored as well.
            string str = pi.Serialize(InsertArgs);
            entity.Set<string>(FIELD_INSERT_ARGS, str);
        }

        public override void Load(Entity entity, Element element)
        {
            this.Type = entity.Get<string>(FIELD_TYPE);

            var pi = new JavaScriptSerializer();
            var str = entity.Get<string>(FIELD_INSERT_ARGS);
            // Replaces InsertArgs entirely with the deserialized object.
            this.InsertArgs = pi.Deserialize<SchemaInsertRequestEventArgs>(str);
        }

        public override bool Equals(SchemaBase otherBase)
        {
            SchemaDbObject other = otherBase as SchemaDbObject;
            if (other != null && InsertArgs.Equals(other.InsertArgs))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
