#pragma warning disable 1591
namespace BriteRia {
    /// <summary>
    ///The library data kept in a placed family instance's "ProdLibData" parameter: the item and the tab
    ///to open it in, the user's property values and the CAD levels' door openings.
    ///</summary>
    public partial class FamilyInstanceData : global::System.Data.DataSet {
        
        private SinglesDataTable tableSingles;
        
        private CustomPropertyValuesDataTable tableCustomPropertyValues;
        
        private LevelOpeningsDataTable tableLevelOpenings;
        
        public FamilyInstanceData() {
            this.DataSetName = "FamilyInstanceData";
            this.tableSingles = new SinglesDataTable();
            base.Tables.Add(this.tableSingles);
            this.tableCustomPropertyValues = new CustomPropertyValuesDataTable();
            base.Tables.Add(this.tableCustomPropertyValues);
            this.tableLevelOpenings = new LevelOpeningsDataTable();
            base.Tables.Add(this.tableLevelOpenings);
        }
        
        public SinglesDataTable Singles {
            get {
                return this.tableSingles;
            }
        }
        
        public CustomPropertyValuesDataTable CustomPropertyValues {
            get {
                return this.tableCustomPropertyValues;
            }
        }
        
        public LevelOpeningsDataTable LevelOpenings {
            get {
                return this.tableLevelOpenings;
            }
        }
        
        public partial class SinglesDataTable : global::System.Data.TypedTableBase<SinglesRow> {
            
            public SinglesDataTable() {
                this.TableName = "Singles";
                this.Columns.Add(new global::System.Data.DataColumn("ItemGUID", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("EditIn", typeof(string)));
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public SinglesRow this[int index] {
                get {
                    return ((SinglesRow)(this.Rows[index]));
                }
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SinglesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SinglesRow);
            }
        }
        
        public partial class SinglesRow : global::System.Data.DataRow {
            
            internal SinglesRow(global::System.Data.DataRowBuilder rb) : base(rb) {
            }
            
            public string ItemGUID {
                get {
                    return ((string)(this["ItemGUID"]));
                }
            }
            
            public string EditIn {
                get {
                    return this.IsNull("EditIn") ? "" : ((string)(this["EditIn"]));
                }
            }
        }
        
        public partial class CustomPropertyValuesDataTable : global::System.Data.TypedTableBase<CustomPropertyValuesRow> {
            
            public CustomPropertyValuesDataTable() {
                this.TableName = "CustomPropertyValues";
                this.Columns.Add(new global::System.Data.DataColumn("PropertyName", typeof(string)));
                this.Columns.Add(new global::System.Data.DataColumn("Value", typeof(string)));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CustomPropertyValuesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(CustomPropertyValuesRow);
            }
        }
        
        public partial class CustomPropertyValuesRow : global::System.Data.DataRow {
            
            internal CustomPropertyValuesRow(global::System.Data.DataRowBuilder rb) : base(rb) {
            }
            
            public string PropertyName {
                get {
                    return ((string)(this["PropertyName"]));
                }
            }
            
            public string Value {
                get {
                    return ((string)(this["Value"]));
                }
            }
            
            public bool IsValueNull() {
                return this.IsNull("Value");
            }
        }
        
        public partial class LevelOpeningsDataTable : global::System.Data.TypedTableBase<LevelOpeningsRow> {
            
            public LevelOpeningsDataTable() {
                this.TableName = "LevelOpenings";
                this.Columns.Add(new global::System.Data.DataColumn("Index", typeof(int)));
                this.Columns.Add(new global::System.Data.DataColumn("Front", typeof(bool)));
                this.Columns.Add(new global::System.Data.DataColumn("Rear", typeof(bool)));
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
            
            public int Index {
                get {
                    return ((int)(this["Index"]));
                }
            }
            
            public bool Front {
                get {
                    return ((bool)(this["Front"]));
                }
            }
            
            public bool Rear {
                get {
                    return ((bool)(this["Rear"]));
                }
            }
        }
    }
}
#pragma warning restore 1591
