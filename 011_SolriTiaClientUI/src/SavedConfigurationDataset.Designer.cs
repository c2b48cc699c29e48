#pragma warning disable 1591
namespace SolriTia.ClientUI {
    /// <summary>
    ///A saved configuration of an item (ObjectForScripting.saveConfiguration): the configuration, its
    ///property values and the CAD levels' door openings, written as one XML file.
    ///</summary>
    public partial class SavedConfigurationDataset : global::System.Data.DataSet {
        
        private ConfigurationsDataTable tableConfigurations;
        
        private PropertyValuesDataTable tablePropertyValues;
        
        private LevelOpeningsDataTable tableLevelOpenings;
        
        public SavedConfigurationDataset() {
            this.DataSetName = "SavedConfigurationDataset";
            this.tableConfigurations = new ConfigurationsDataTable();
            base.Tables.Add(this.tableConfigurations);
            this.tablePropertyValues = new PropertyValuesDataTable();
            base.Tables.Add(this.tablePropertyValues);
            this.tableLevelOpenings = new LevelOpeningsDataTable();
            base.Tables.Add(this.tableLevelOpenings);
        }
        
        public ConfigurationsDataTable Configurations {
            get {
                return this.tableConfigurations;
            }
        }
        
        public PropertyValuesDataTable PropertyValues {
            get {
                return this.tablePropertyValues;
            }
        }
        
        public LevelOpeningsDataTable LevelOpenings {
            get {
                return this.tableLevelOpenings;
            }
        }
        
        public partial class ConfigurationsDataTable : global::System.Data.TypedTableBase<ConfigurationsRow> {
            
            public ConfigurationsDataTable() {
                this.TableName = "Configurations";
                this.Columns.Add(new global::System.Data.DataColumn("GUID", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("SupplierGUID", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("ItemGUID", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("Description", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("Category", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("Screenshot", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("TargetEnvironment", typeof(string)));
            }
            
            public ConfigurationsRow AddConfigurationsRow(string GUID, string SupplierGUID, string ItemGUID, string Description, string Category, string Screenshot, string TargetEnvironment) {
                ConfigurationsRow rowConfigurationsRow = ((ConfigurationsRow)(this.NewRow()));
                rowConfigurationsRow.ItemArray = new object[] { GUID, SupplierGUID, ItemGUID, Description, Category, Screenshot, TargetEnvironment };
                this.Rows.Add(rowConfigurationsRow);
                return rowConfigurationsRow;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ConfigurationsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ConfigurationsRow);
            }
        }
        
        public partial class ConfigurationsRow : global::System.Data.DataRow {
            
            internal ConfigurationsRow(global::System.Data.DataRowBuilder rb) : base(rb) {
            }
            
            public string GUID {
                get {
                    return ((string)(this["GUID"]));
                }
                set {
                    this["GUID"] = value;
                }
            }
        }
        
        public partial class PropertyValuesDataTable : global::System.Data.TypedTableBase<PropertyValuesRow> {
            
            public PropertyValuesDataTable() {
                this.TableName = "PropertyValues";
                this.Columns.Add(new global::System.Data.DataColumn("GUID", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("ConfigurationGUID", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("PropertyName", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("Value", typeof(string)));
            }
            
            public PropertyValuesRow AddPropertyValuesRow(string GUID, string ConfigurationGUID, string PropertyName, string Value) {
                PropertyValuesRow rowPropertyValuesRow = ((PropertyValuesRow)(this.NewRow()));
                rowPropertyValuesRow.ItemArray = new object[] { GUID, ConfigurationGUID, PropertyName, Value };
                this.Rows.Add(rowPropertyValuesRow);
                return rowPropertyValuesRow;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PropertyValuesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PropertyValuesRow);
            }
        }
        
        public partial class PropertyValuesRow : global::System.Data.DataRow {
            
            internal PropertyValuesRow(global::System.Data.DataRowBuilder rb) : base(rb) {
            }
        }
        
        public partial class LevelOpeningsDataTable : global::System.Data.TypedTableBase<LevelOpeningsRow> {
            
            public LevelOpeningsDataTable() {
                this.TableName = "LevelOpenings";
                this.Columns.Add(new global::System.Data.DataColumn("Level", typeof(int)));
                this.Columns.Add(new global::System.Data.DataColumn("FrontDoor", typeof(bool)));
                this.Columns.Add(new global::System.Data.DataColumn("RearDoor", typeof(bool)));
            }
            
            public LevelOpeningsRow AddLevelOpeningsRow(int Level, bool FrontDoor, bool RearDoor) {
                LevelOpeningsRow rowLevelOpeningsRow = ((LevelOpeningsRow)(this.NewRow()));
                rowLevelOpeningsRow.ItemArray = new object[] { Level, FrontDoor, RearDoor };
                this.Rows.Add(rowLevelOpeningsRow);
                return rowLevelOpeningsRow;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new LevelOpeningsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(LevelOpeningsRow);
            }
        }
        
        public partial class LevelOpeningsRow : global::System.Data.DataRow {
            
            internal LevelOpeningsRow(global::System.Data.DataRowBuilder rb) : base(rb) {
            }
        }
    }
}
