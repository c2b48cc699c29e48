#pragma warning disable 1591

namespace ElreRia {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ClientSettings : global::System.Data.DataSet {
        
        private SinglesDataTable tableSingles;
        
        public ClientSettings() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        public SinglesDataTable Singles {
            get {
                return this.tableSingles;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            ClientSettings cln = ((ClientSettings)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableSingles = ((SinglesDataTable)(base.Tables["Singles"]));
            if ((this.tableSingles != null)) {
                this.tableSingles.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "ClientSettings";
            this.Prefix = "";
            this.EnforceConstraints = true;
            this.tableSingles = new SinglesDataTable();
            base.Tables.Add(this.tableSingles);
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class SinglesDataTable : global::System.Data.TypedTableBase<SinglesRow> {
            
            private global::System.Data.DataColumn columnUseCentralizedDataPath;
            
            private global::System.Data.DataColumn columnCentralizedDataPath;
            
            public SinglesDataTable() {
                this.TableName = "Singles";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn UseCentralizedDataPathColumn {
                get {
                    return this.columnUseCentralizedDataPath;
                }
            }
            
            public global::System.Data.DataColumn CentralizedDataPathColumn {
                get {
                    return this.columnCentralizedDataPath;
                }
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
            
            public SinglesRow AddSinglesRow(bool UseCentralizedDataPath, string CentralizedDataPath) {
                SinglesRow rowSinglesRow = ((SinglesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        UseCentralizedDataPath, CentralizedDataPath};
                rowSinglesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSinglesRow);
                return rowSinglesRow;
            }
            
            public override global::System.Data.DataTable Clone() {
                SinglesDataTable cln = ((SinglesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new SinglesDataTable();
            }
            
            internal void InitVars() {
                this.columnUseCentralizedDataPath = base.Columns["UseCentralizedDataPath"];
                this.columnCentralizedDataPath = base.Columns["CentralizedDataPath"];
            }
            
            private void InitClass() {
                this.columnUseCentralizedDataPath = new global::System.Data.DataColumn("UseCentralizedDataPath", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseCentralizedDataPath);
                this.columnCentralizedDataPath = new global::System.Data.DataColumn("CentralizedDataPath", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCentralizedDataPath);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SinglesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SinglesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SinglesRow : global::System.Data.DataRow {
            
            private SinglesDataTable tableSingles;
            
            internal SinglesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSingles = ((SinglesDataTable)(this.Table));
            }
            
            public bool UseCentralizedDataPath {
                get {
                    try {
                        return ((bool)(this[this.tableSingles.UseCentralizedDataPathColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UseCentralizedDataPath\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.UseCentralizedDataPathColumn] = value;
                }
            }
            
            public string CentralizedDataPath {
                get {
                    try {
                        return ((string)(this[this.tableSingles.CentralizedDataPathColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CentralizedDataPath\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.CentralizedDataPathColumn] = value;
                }
            }
            
            public bool IsUseCentralizedDataPathNull() {
                return this.IsNull(this.tableSingles.UseCentralizedDataPathColumn);
            }
            
            public bool IsCentralizedDataPathNull() {
                return this.IsNull(this.tableSingles.CentralizedDataPathColumn);
            }
        }
    }
}

#pragma warning restore 1591
