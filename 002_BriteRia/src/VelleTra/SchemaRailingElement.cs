/*
 * Stores four railing offsets on a Revit element through extensible storage, each as a string
 * field. Save writes every value with invariant-culture formatting, and Load parses it back with
 * the same culture, so a stored 0.25 reads the same under any system locale. The Schema property
 * registers the four fields under a fixed guid with vendor-only access on first use.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using System.Globalization;

namespace VelleTra
{
    public class SchemaRailingElement : SchemaBase
    {
        #region Fields

        private static string FIELD_PATH_OFFSET = "path_offset";
        private static string FIELD_BEG_OFFSET = "beg_offset";
        private static string FIELD_END_OFFSET = "end_offset";
        private static string FIELD_Z_OFFSET = "z_offset";
        
        #endregion // Fields

        #region Constructor/Deconstructor

        public SchemaRailingElement() : base()
        {
        }
        /// <summary>
        /// ZOffset is not a parameter here and keeps its default of 0.
        /// </summary>
        public SchemaRailingElement(double pathOffset, double begOffset, double endOffset)
        {
            this.PathOffset = pathOffset;
            this.BegOffset = begOffset;
            this.EndOffset = endOffset;
        }
        #endregion // Constructor/Deconstructor

        #region Members
        public double PathOffset { get; set; }
        public double BegOffset { get; set; }
        public double EndOffset { get; set; }
        public double ZOffset { get; set; }
        #endregion // Members


        #region overrides

        public override Guid SchemaGuid { get { return new Guid("{AF7E155F-0A9B-43C7-88BE-8198CB2B0435}"); } }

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

                    // The fields are strings, not doubles, which is why Load and Save convert with
                    // an invariant culture.
                    schemaBuilder.AddSimpleField(FIELD_PATH_OFFSET, typeof(string));
                    schemaBuilder.AddSimpleField(FIELD_BEG_OFFSET, typeof(string));
                    schemaBuilder.AddSimpleField(FIELD_END_OFFSET, typeof(string));
                    schemaBuilder.AddSimpleField(FIELD_Z_OFFSET, typeof(string));

                    schema = schemaBuilder.Finish();
                }
                return schema;
            }
        }

        /// <summary>
        /// Uses exact == on all four doubles, so values that differ only in the last bits are
        /// unequal; e.g. 0.1 + 0.2 does not equal 0.3.
        /// </summary>
        public override bool Equals(SchemaBase otherBase)
        {
            var other = otherBase as SchemaRailingElement;
            if (other != null &&
                this.PathOffset == other.PathOffset &&
                this.BegOffset == other.BegOffset &&
                this.EndOffset == other.EndOffset &&
                this.ZOffset == other.ZOffset)
            {
                return true;
            }
            return false;
        }

        public override void Load(Entity entity, Element element)
        {
            // A string that is not a number in invariant format makes double.Parse throw, and the
            // properties assigned before it remain updated.
            this.PathOffset = double.Parse( entity.Get<string>(FIELD_PATH_OFFSET), CultureInfo.InvariantCulture);
            this.BegOffset = double.Parse(entity.Get<string>(FIELD_BEG_OFFSET), CultureInfo.InvariantCulture);
            this.EndOffset = double.Parse(entity.Get<string>(FIELD_END_OFFSET), CultureInfo.InvariantCulture);
            this.ZOffset = double.Parse(entity.Get<string>(FIELD_Z_OFFSET), CultureInfo.InvariantCulture);
        }

        public override void Save(Entity entity)
        {
            // Invariant formatting always uses a dot, e.g. 1.5 is stored as "1.5" even under a
            // comma-decimal locale.
            entity.Set<string>(FIELD_PATH_OFFSET, this.PathOffset.ToString(CultureInfo.InvariantCulture));
            entity.Set<string>(FIELD_BEG_OFFSET, this.BegOffset.ToString(CultureInfo.InvariantCulture));
            entity.Set<string>(FIELD_END_OFFSET, this.EndOffset.ToString(CultureInfo.InvariantCulture));
            entity.Set<string>(FIELD_Z_OFFSET, this.ZOffset.ToString(CultureInfo.InvariantCulture));
        }

        #endregion
    }
}
