#pragma warning disable 1591

namespace ElreRia {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class InstalledSuppliersDataset : global::System.Data.DataSet {
        
        private InstalledSuppliersDataTable tableInstalledSuppliers;
        
        public InstalledSuppliersDataset() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        public InstalledSuppliersDataTable InstalledSuppliers {
            get {
                return this.tableInstalledSuppliers;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            InstalledSuppliersDataset cln = ((InstalledSuppliersDataset)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableInstalledSuppliers = ((InstalledSuppliersDataTable)(base.Tables["InstalledSuppliers"]));
            if ((this.tableInstalledSuppliers != null)) {
                this.tableInstalledSuppliers.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "InstalledSuppliersDataset";
            this.Prefix = "";
            this.EnforceConstraints = true;
            this.tableInstalledSuppliers = new InstalledSuppliersDataTable();
            base.Tables.Add(this.tableInstalledSuppliers);
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class InstalledSuppliersDataTable : global::System.Data.TypedTableBase<InstalledSuppliersRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnSupplierGUID;
            
            private global::System.Data.DataColumn columnIndex;
            
            private global::System.Data.DataColumn columnDatabaseDate;
            
            private global::System.Data.DataColumn columnCADPlatforms;
            
            private global::System.Data.DataColumn columnIsNewUI;
            
            private global::System.Data.DataColumn columnCustomLibraryPath;
            
            private global::System.Data.DataColumn columnLogoFilePath;
            
            public InstalledSuppliersDataTable() {
                this.TableName = "InstalledSuppliers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn SupplierGUIDColumn {
                get {
                    return this.columnSupplierGUID;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public global::System.Data.DataColumn IsNewUIColumn {
                get {
                    return this.columnIsNewUI;
                }
            }
            
            public global::System.Data.DataColumn CustomLibraryPathColumn {
                get {
                    return this.columnCustomLibraryPath;
                }
            }
            
            public global::System.Data.DataColumn LogoFilePathColumn {
                get {
                    return this.columnLogoFilePath;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public InstalledSuppliersRow AddInstalledSuppliersRow(string GUID, string SupplierGUID, int Index, string DatabaseDate, int CADPlatforms, bool IsNewUI, string CustomLibraryPath, string LogoFilePath) {
                InstalledSuppliersRow rowInstalledSuppliersRow = ((InstalledSuppliersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        GUID, SupplierGUID, Index, DatabaseDate, CADPlatforms, IsNewUI, CustomLibraryPath, LogoFilePath};
                rowInstalledSuppliersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowInstalledSuppliersRow);
                return rowInstalledSuppliersRow;
            }
            
            public InstalledSuppliersRow FindByGUID(string GUID) {
                return ((InstalledSuppliersRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                InstalledSuppliersDataTable cln = ((InstalledSuppliersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new InstalledSuppliersDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnSupplierGUID = base.Columns["SupplierGUID"];
                this.columnIndex = base.Columns["Index"];
                this.columnDatabaseDate = base.Columns["DatabaseDate"];
                this.columnCADPlatforms = base.Columns["CADPlatforms"];
                this.columnIsNewUI = base.Columns["IsNewUI"];
                this.columnCustomLibraryPath = base.Columns["CustomLibraryPath"];
                this.columnLogoFilePath = base.Columns["LogoFilePath"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnSupplierGUID = new global::System.Data.DataColumn("SupplierGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSupplierGUID);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnDatabaseDate = new global::System.Data.DataColumn("DatabaseDate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDatabaseDate);
                this.columnCADPlatforms = new global::System.Data.DataColumn("CADPlatforms", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCADPlatforms);
                this.columnIsNewUI = new global::System.Data.DataColumn("IsNewUI", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsNewUI);
                this.columnCustomLibraryPath = new global::System.Data.DataColumn("CustomLibraryPath", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomLibraryPath);
                this.columnLogoFilePath = new global::System.Data.DataColumn("LogoFilePath", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogoFilePath);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new InstalledSuppliersRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(InstalledSuppliersRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class InstalledSuppliersRow : global::System.Data.DataRow {
            
            private InstalledSuppliersDataTable tableInstalledSuppliers;
            
            internal InstalledSuppliersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableInstalledSuppliers = ((InstalledSuppliersDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableInstalledSuppliers.GUIDColumn]));
                }
                set {
                    this[this.tableInstalledSuppliers.GUIDColumn] = value;
                }
            }
            
            public string SupplierGUID {
                get {
                    try {
                        return ((string)(this[this.tableInstalledSuppliers.SupplierGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SupplierGUID\' in table \'InstalledSuppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSuppliers.SupplierGUIDColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableInstalledSuppliers.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'InstalledSuppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSuppliers.IndexColumn] = value;
                }
            }
            
            public bool IsNewUI {
                get {
                    try {
                        return ((bool)(this[this.tableInstalledSuppliers.IsNewUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsNewUI\' in table \'InstalledSuppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSuppliers.IsNewUIColumn] = value;
                }
            }
            
            public string CustomLibraryPath {
                get {
                    try {
                        return ((string)(this[this.tableInstalledSuppliers.CustomLibraryPathColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomLibraryPath\' in table \'InstalledSuppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSuppliers.CustomLibraryPathColumn] = value;
                }
            }
            
            public string LogoFilePath {
                get {
                    try {
                        return ((string)(this[this.tableInstalledSuppliers.LogoFilePathColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LogoFilePath\' in table \'InstalledSuppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSuppliers.LogoFilePathColumn] = value;
                }
            }
            
            public bool IsSupplierGUIDNull() {
                return this.IsNull(this.tableInstalledSuppliers.SupplierGUIDColumn);
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tableInstalledSuppliers.IndexColumn);
            }
            
            public bool IsLogoFilePathNull() {
                return this.IsNull(this.tableInstalledSuppliers.LogoFilePathColumn);
            }
        }
    }
}

#pragma warning restore 1591
