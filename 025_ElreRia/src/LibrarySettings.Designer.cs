#pragma warning disable 1591

namespace ElreRia {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class LibrarySettings : global::System.Data.DataSet {
        
        private LibrariesDataTable tableLibraries;
        
        public LibrarySettings() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        public LibrariesDataTable Libraries {
            get {
                return this.tableLibraries;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            LibrarySettings cln = ((LibrarySettings)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableLibraries = ((LibrariesDataTable)(base.Tables["Libraries"]));
            if ((this.tableLibraries != null)) {
                this.tableLibraries.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "LibrarySettings";
            this.Prefix = "";
            this.EnforceConstraints = true;
            this.tableLibraries = new LibrariesDataTable();
            base.Tables.Add(this.tableLibraries);
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class LibrariesDataTable : global::System.Data.TypedTableBase<LibrariesRow> {
            
            private global::System.Data.DataColumn columnSupplierGUID;
            
            private global::System.Data.DataColumn columnLocalization;
            
            private global::System.Data.DataColumn columnSelectedTab1;
            
            private global::System.Data.DataColumn columnSelectedTab2;
            
            public LibrariesDataTable() {
                this.TableName = "Libraries";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn SupplierGUIDColumn {
                get {
                    return this.columnSupplierGUID;
                }
            }
            
            public global::System.Data.DataColumn LocalizationColumn {
                get {
                    return this.columnLocalization;
                }
            }
            
            public global::System.Data.DataColumn SelectedTab1Column {
                get {
                    return this.columnSelectedTab1;
                }
            }
            
            public global::System.Data.DataColumn SelectedTab2Column {
                get {
                    return this.columnSelectedTab2;
                }
            }
            
            public LibrariesRow AddLibrariesRow(string SupplierGUID, string Localization, int SelectedTab1, int SelectedTab2) {
                LibrariesRow rowLibrariesRow = ((LibrariesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        SupplierGUID, Localization, SelectedTab1, SelectedTab2};
                rowLibrariesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowLibrariesRow);
                return rowLibrariesRow;
            }
            
            public LibrariesRow FindBySupplierGUID(string SupplierGUID) {
                return ((LibrariesRow)(this.Rows.Find(new object[] {
                            SupplierGUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                LibrariesDataTable cln = ((LibrariesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new LibrariesDataTable();
            }
            
            internal void InitVars() {
                this.columnSupplierGUID = base.Columns["SupplierGUID"];
                this.columnLocalization = base.Columns["Localization"];
                this.columnSelectedTab1 = base.Columns["SelectedTab1"];
                this.columnSelectedTab2 = base.Columns["SelectedTab2"];
            }
            
            private void InitClass() {
                this.columnSupplierGUID = new global::System.Data.DataColumn("SupplierGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSupplierGUID);
                this.columnLocalization = new global::System.Data.DataColumn("Localization", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLocalization);
                this.columnSelectedTab1 = new global::System.Data.DataColumn("SelectedTab1", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelectedTab1);
                this.columnSelectedTab2 = new global::System.Data.DataColumn("SelectedTab2", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelectedTab2);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSupplierGUID}, true));
                this.columnSupplierGUID.AllowDBNull = false;
                this.columnSupplierGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new LibrariesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(LibrariesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class LibrariesRow : global::System.Data.DataRow {
            
            private LibrariesDataTable tableLibraries;
            
            internal LibrariesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableLibraries = ((LibrariesDataTable)(this.Table));
            }
            
            public string SupplierGUID {
                get {
                    return ((string)(this[this.tableLibraries.SupplierGUIDColumn]));
                }
                set {
                    this[this.tableLibraries.SupplierGUIDColumn] = value;
                }
            }
            
            public string Localization {
                get {
                    try {
                        return ((string)(this[this.tableLibraries.LocalizationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Localization\' in table \'Libraries\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLibraries.LocalizationColumn] = value;
                }
            }
            
            public int SelectedTab1 {
                get {
                    try {
                        return ((int)(this[this.tableLibraries.SelectedTab1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SelectedTab1\' in table \'Libraries\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLibraries.SelectedTab1Column] = value;
                }
            }
            
            public int SelectedTab2 {
                get {
                    try {
                        return ((int)(this[this.tableLibraries.SelectedTab2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SelectedTab2\' in table \'Libraries\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLibraries.SelectedTab2Column] = value;
                }
            }
            
            public bool IsLocalizationNull() {
                return this.IsNull(this.tableLibraries.LocalizationColumn);
            }
            
            public bool IsSelectedTab2Null() {
                return this.IsNull(this.tableLibraries.SelectedTab2Column);
            }
        }
    }
}

#pragma warning restore 1591
