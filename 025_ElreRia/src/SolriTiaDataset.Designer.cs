#pragma warning disable 1591

namespace ElreRia {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class SolriTiaDataset : global::System.Data.DataSet {
        
        private SuppliersDataTable tableSuppliers;
        
        private UnitsDataTable tableUnits;
        
        private PropertyTypesDataTable tablePropertyTypes;
        
        private SinglesDataTable tableSingles;
        
        private PropertyTypeTranslationsDataTable tablePropertyTypeTranslations;
        
        public SolriTiaDataset() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        public SuppliersDataTable Suppliers {
            get {
                return this.tableSuppliers;
            }
        }
        
        public UnitsDataTable Units {
            get {
                return this.tableUnits;
            }
        }
        
        public PropertyTypesDataTable PropertyTypes {
            get {
                return this.tablePropertyTypes;
            }
        }
        
        public SinglesDataTable Singles {
            get {
                return this.tableSingles;
            }
        }
        
        public PropertyTypeTranslationsDataTable PropertyTypeTranslations {
            get {
                return this.tablePropertyTypeTranslations;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            SolriTiaDataset cln = ((SolriTiaDataset)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableSuppliers = ((SuppliersDataTable)(base.Tables["Suppliers"]));
            if ((this.tableSuppliers != null)) {
                this.tableSuppliers.InitVars();
            }
            this.tableUnits = ((UnitsDataTable)(base.Tables["Units"]));
            if ((this.tableUnits != null)) {
                this.tableUnits.InitVars();
            }
            this.tablePropertyTypes = ((PropertyTypesDataTable)(base.Tables["PropertyTypes"]));
            if ((this.tablePropertyTypes != null)) {
                this.tablePropertyTypes.InitVars();
            }
            this.tableSingles = ((SinglesDataTable)(base.Tables["Singles"]));
            if ((this.tableSingles != null)) {
                this.tableSingles.InitVars();
            }
            this.tablePropertyTypeTranslations = ((PropertyTypeTranslationsDataTable)(base.Tables["PropertyTypeTranslations"]));
            if ((this.tablePropertyTypeTranslations != null)) {
                this.tablePropertyTypeTranslations.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "SolriTiaDataset";
            this.Prefix = "";
            this.EnforceConstraints = true;
            this.tableSuppliers = new SuppliersDataTable();
            base.Tables.Add(this.tableSuppliers);
            this.tableUnits = new UnitsDataTable();
            base.Tables.Add(this.tableUnits);
            this.tablePropertyTypes = new PropertyTypesDataTable();
            base.Tables.Add(this.tablePropertyTypes);
            this.tableSingles = new SinglesDataTable();
            base.Tables.Add(this.tableSingles);
            this.tablePropertyTypeTranslations = new PropertyTypeTranslationsDataTable();
            base.Tables.Add(this.tablePropertyTypeTranslations);
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class SuppliersDataTable : global::System.Data.TypedTableBase<SuppliersRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnIndex;
            
            private global::System.Data.DataColumn columnCategory;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnPreInstalled;
            
            private global::System.Data.DataColumn columnLogoAsString;
            
            private global::System.Data.DataColumn columnCADPlatforms;
            
            private global::System.Data.DataColumn columnDatabaseDate;
            
            private global::System.Data.DataColumn columnLongDescription;
            
            private global::System.Data.DataColumn columnSupplierHyperlink;
            
            private global::System.Data.DataColumn columnEULAFileGUID;
            
            private global::System.Data.DataColumn columnMinSoftwareVersion;
            
            private global::System.Data.DataColumn columnLanguages;
            
            private global::System.Data.DataColumn columnFiletypes;
            
            private global::System.Data.DataColumn columnAddress;
            
            private global::System.Data.DataColumn columnEmail;
            
            private global::System.Data.DataColumn columnTelephone;
            
            private global::System.Data.DataColumn columnCountry;
            
            private global::System.Data.DataColumn columnTags;
            
            private global::System.Data.DataColumn columnRegion;
            
            private global::System.Data.DataColumn columnIsReleased;
            
            private global::System.Data.DataColumn columnVersion;
            
            private global::System.Data.DataColumn columnBuildUpState;
            
            private global::System.Data.DataColumn columnSolriTiaPlatforms;
            
            private global::System.Data.DataColumn columnReleaseDate;
            
            private global::System.Data.DataColumn columnNote;
            
            public SuppliersDataTable() {
                this.TableName = "Suppliers";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public global::System.Data.DataColumn CategoryColumn {
                get {
                    return this.columnCategory;
                }
            }
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn PreInstalledColumn {
                get {
                    return this.columnPreInstalled;
                }
            }
            
            public global::System.Data.DataColumn LogoAsStringColumn {
                get {
                    return this.columnLogoAsString;
                }
            }
            
            public global::System.Data.DataColumn CADPlatformsColumn {
                get {
                    return this.columnCADPlatforms;
                }
            }
            
            public global::System.Data.DataColumn DatabaseDateColumn {
                get {
                    return this.columnDatabaseDate;
                }
            }
            
            public global::System.Data.DataColumn LongDescriptionColumn {
                get {
                    return this.columnLongDescription;
                }
            }
            
            public global::System.Data.DataColumn SupplierHyperlinkColumn {
                get {
                    return this.columnSupplierHyperlink;
                }
            }
            
            public global::System.Data.DataColumn EULAFileGUIDColumn {
                get {
                    return this.columnEULAFileGUID;
                }
            }
            
            public global::System.Data.DataColumn LanguagesColumn {
                get {
                    return this.columnLanguages;
                }
            }
            
            public global::System.Data.DataColumn TagsColumn {
                get {
                    return this.columnTags;
                }
            }
            
            public global::System.Data.DataColumn IsReleasedColumn {
                get {
                    return this.columnIsReleased;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public SuppliersRow AddSuppliersRow(string GUID, string Name, int Index, string Category, string Description, bool PreInstalled, string LogoAsString, int CADPlatforms, string DatabaseDate, string LongDescription, string SupplierHyperlink, string EULAFileGUID, string MinSoftwareVersion, string Languages, string Filetypes, string Address, string Email, string Telephone, string Country, int Tags, string Region, bool IsReleased, string Version, int BuildUpState, int SolriTiaPlatforms, string ReleaseDate, string Note) {
                SuppliersRow rowSuppliersRow = ((SuppliersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        GUID, Name, Index, Category, Description, PreInstalled, LogoAsString, CADPlatforms, DatabaseDate, LongDescription, SupplierHyperlink, EULAFileGUID, MinSoftwareVersion, Languages, Filetypes, Address, Email, Telephone, Country, Tags, Region, IsReleased, Version, BuildUpState, SolriTiaPlatforms, ReleaseDate, Note};
                rowSuppliersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSuppliersRow);
                return rowSuppliersRow;
            }
            
            public SuppliersRow FindByGUID(string GUID) {
                return ((SuppliersRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                SuppliersDataTable cln = ((SuppliersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new SuppliersDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnIndex = base.Columns["Index"];
                this.columnCategory = base.Columns["Category"];
                this.columnDescription = base.Columns["Description"];
                this.columnPreInstalled = base.Columns["PreInstalled"];
                this.columnLogoAsString = base.Columns["LogoAsString"];
                this.columnCADPlatforms = base.Columns["CADPlatforms"];
                this.columnDatabaseDate = base.Columns["DatabaseDate"];
                this.columnLongDescription = base.Columns["LongDescription"];
                this.columnSupplierHyperlink = base.Columns["SupplierHyperlink"];
                this.columnEULAFileGUID = base.Columns["EULAFileGUID"];
                this.columnMinSoftwareVersion = base.Columns["MinSoftwareVersion"];
                this.columnLanguages = base.Columns["Languages"];
                this.columnFiletypes = base.Columns["Filetypes"];
                this.columnAddress = base.Columns["Address"];
                this.columnEmail = base.Columns["Email"];
                this.columnTelephone = base.Columns["Telephone"];
                this.columnCountry = base.Columns["Country"];
                this.columnTags = base.Columns["Tags"];
                this.columnRegion = base.Columns["Region"];
                this.columnIsReleased = base.Columns["IsReleased"];
                this.columnVersion = base.Columns["Version"];
                this.columnBuildUpState = base.Columns["BuildUpState"];
                this.columnSolriTiaPlatforms = base.Columns["SolriTiaPlatforms"];
                this.columnReleaseDate = base.Columns["ReleaseDate"];
                this.columnNote = base.Columns["Note"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnCategory = new global::System.Data.DataColumn("Category", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategory);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnPreInstalled = new global::System.Data.DataColumn("PreInstalled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPreInstalled);
                this.columnLogoAsString = new global::System.Data.DataColumn("LogoAsString", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogoAsString);
                this.columnCADPlatforms = new global::System.Data.DataColumn("CADPlatforms", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCADPlatforms);
                this.columnDatabaseDate = new global::System.Data.DataColumn("DatabaseDate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDatabaseDate);
                this.columnLongDescription = new global::System.Data.DataColumn("LongDescription", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLongDescription);
                this.columnSupplierHyperlink = new global::System.Data.DataColumn("SupplierHyperlink", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSupplierHyperlink);
                this.columnEULAFileGUID = new global::System.Data.DataColumn("EULAFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEULAFileGUID);
                this.columnMinSoftwareVersion = new global::System.Data.DataColumn("MinSoftwareVersion", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMinSoftwareVersion);
                this.columnLanguages = new global::System.Data.DataColumn("Languages", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguages);
                this.columnFiletypes = new global::System.Data.DataColumn("Filetypes", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFiletypes);
                this.columnAddress = new global::System.Data.DataColumn("Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddress);
                this.columnEmail = new global::System.Data.DataColumn("Email", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmail);
                this.columnTelephone = new global::System.Data.DataColumn("Telephone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTelephone);
                this.columnCountry = new global::System.Data.DataColumn("Country", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCountry);
                this.columnTags = new global::System.Data.DataColumn("Tags", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTags);
                this.columnRegion = new global::System.Data.DataColumn("Region", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRegion);
                this.columnIsReleased = new global::System.Data.DataColumn("IsReleased", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsReleased);
                this.columnVersion = new global::System.Data.DataColumn("Version", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVersion);
                this.columnBuildUpState = new global::System.Data.DataColumn("BuildUpState", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBuildUpState);
                this.columnSolriTiaPlatforms = new global::System.Data.DataColumn("SolriTiaPlatforms", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSolriTiaPlatforms);
                this.columnReleaseDate = new global::System.Data.DataColumn("ReleaseDate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReleaseDate);
                this.columnNote = new global::System.Data.DataColumn("Note", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNote);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SuppliersRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SuppliersRow);
            }
            
            public void RemoveSuppliersRow(SuppliersRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SuppliersRow : global::System.Data.DataRow {
            
            private SuppliersDataTable tableSuppliers;
            
            internal SuppliersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSuppliers = ((SuppliersDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableSuppliers.GUIDColumn]));
                }
                set {
                    this[this.tableSuppliers.GUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableSuppliers.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.NameColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableSuppliers.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.IndexColumn] = value;
                }
            }
            
            public string Category {
                get {
                    try {
                        return ((string)(this[this.tableSuppliers.CategoryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Category\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.CategoryColumn] = value;
                }
            }
            
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableSuppliers.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.DescriptionColumn] = value;
                }
            }
            
            public bool PreInstalled {
                get {
                    try {
                        return ((bool)(this[this.tableSuppliers.PreInstalledColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PreInstalled\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.PreInstalledColumn] = value;
                }
            }
            
            public string LogoAsString {
                get {
                    try {
                        return ((string)(this[this.tableSuppliers.LogoAsStringColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LogoAsString\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.LogoAsStringColumn] = value;
                }
            }
            
            public int CADPlatforms {
                get {
                    try {
                        return ((int)(this[this.tableSuppliers.CADPlatformsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CADPlatforms\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.CADPlatformsColumn] = value;
                }
            }
            
            public string DatabaseDate {
                get {
                    try {
                        return ((string)(this[this.tableSuppliers.DatabaseDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DatabaseDate\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.DatabaseDateColumn] = value;
                }
            }
            
            public string LongDescription {
                get {
                    try {
                        return ((string)(this[this.tableSuppliers.LongDescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LongDescription\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.LongDescriptionColumn] = value;
                }
            }
            
            public string SupplierHyperlink {
                get {
                    try {
                        return ((string)(this[this.tableSuppliers.SupplierHyperlinkColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SupplierHyperlink\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.SupplierHyperlinkColumn] = value;
                }
            }
            
            public string EULAFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableSuppliers.EULAFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EULAFileGUID\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.EULAFileGUIDColumn] = value;
                }
            }
            
            public string Languages {
                get {
                    try {
                        return ((string)(this[this.tableSuppliers.LanguagesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Languages\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.LanguagesColumn] = value;
                }
            }
            
            public int Tags {
                get {
                    try {
                        return ((int)(this[this.tableSuppliers.TagsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Tags\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.TagsColumn] = value;
                }
            }
            
            public bool IsReleased {
                get {
                    try {
                        return ((bool)(this[this.tableSuppliers.IsReleasedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsReleased\' in table \'Suppliers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSuppliers.IsReleasedColumn] = value;
                }
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableSuppliers.NameColumn);
            }
            
            public bool IsCategoryNull() {
                return this.IsNull(this.tableSuppliers.CategoryColumn);
            }
            
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableSuppliers.DescriptionColumn);
            }
            
            public bool IsPreInstalledNull() {
                return this.IsNull(this.tableSuppliers.PreInstalledColumn);
            }
            
            public bool IsCADPlatformsNull() {
                return this.IsNull(this.tableSuppliers.CADPlatformsColumn);
            }
            
            public bool IsDatabaseDateNull() {
                return this.IsNull(this.tableSuppliers.DatabaseDateColumn);
            }
            
            public bool IsLongDescriptionNull() {
                return this.IsNull(this.tableSuppliers.LongDescriptionColumn);
            }
            
            public bool IsSupplierHyperlinkNull() {
                return this.IsNull(this.tableSuppliers.SupplierHyperlinkColumn);
            }
            
            public bool IsTagsNull() {
                return this.IsNull(this.tableSuppliers.TagsColumn);
            }
            
            public bool IsIsReleasedNull() {
                return this.IsNull(this.tableSuppliers.IsReleasedColumn);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class UnitsDataTable : global::System.Data.TypedTableBase<UnitsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnFactor;
            
            public UnitsDataTable() {
                this.TableName = "Units";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn FactorColumn {
                get {
                    return this.columnFactor;
                }
            }
            
            public UnitsRow FindByGUID(string GUID) {
                return ((UnitsRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                UnitsDataTable cln = ((UnitsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new UnitsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnFactor = base.Columns["Factor"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnFactor = new global::System.Data.DataColumn("Factor", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFactor);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UnitsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UnitsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class UnitsRow : global::System.Data.DataRow {
            
            private UnitsDataTable tableUnits;
            
            internal UnitsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUnits = ((UnitsDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableUnits.GUIDColumn]));
                }
                set {
                    this[this.tableUnits.GUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableUnits.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Units\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnits.NameColumn] = value;
                }
            }
            
            public string Factor {
                get {
                    try {
                        return ((string)(this[this.tableUnits.FactorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Factor\' in table \'Units\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUnits.FactorColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PropertyTypesDataTable : global::System.Data.TypedTableBase<PropertyTypesRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnIndex;
            
            public PropertyTypesDataTable() {
                this.TableName = "PropertyTypes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                PropertyTypesDataTable cln = ((PropertyTypesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new PropertyTypesDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnIndex = base.Columns["Index"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PropertyTypesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PropertyTypesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PropertyTypesRow : global::System.Data.DataRow {
            
            private PropertyTypesDataTable tablePropertyTypes;
            
            internal PropertyTypesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePropertyTypes = ((PropertyTypesDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tablePropertyTypes.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'PropertyTypes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyTypes.GUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePropertyTypes.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'PropertyTypes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyTypes.NameColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tablePropertyTypes.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'PropertyTypes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyTypes.IndexColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class SinglesDataTable : global::System.Data.TypedTableBase<SinglesRow> {
            
            private global::System.Data.DataColumn columnURLTroubleshooting;
            
            private global::System.Data.DataColumn columnURLPrivacyPolicy;
            
            public SinglesDataTable() {
                this.TableName = "Singles";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn URLTroubleshootingColumn {
                get {
                    return this.columnURLTroubleshooting;
                }
            }
            
            public global::System.Data.DataColumn URLPrivacyPolicyColumn {
                get {
                    return this.columnURLPrivacyPolicy;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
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
                this.columnURLTroubleshooting = base.Columns["URLTroubleshooting"];
                this.columnURLPrivacyPolicy = base.Columns["URLPrivacyPolicy"];
            }
            
            private void InitClass() {
                this.columnURLTroubleshooting = new global::System.Data.DataColumn("URLTroubleshooting", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnURLTroubleshooting);
                this.columnURLPrivacyPolicy = new global::System.Data.DataColumn("URLPrivacyPolicy", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnURLPrivacyPolicy);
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
            
            public string URLTroubleshooting {
                get {
                    try {
                        return ((string)(this[this.tableSingles.URLTroubleshootingColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'URLTroubleshooting\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.URLTroubleshootingColumn] = value;
                }
            }
            
            public string URLPrivacyPolicy {
                get {
                    try {
                        return ((string)(this[this.tableSingles.URLPrivacyPolicyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'URLPrivacyPolicy\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.URLPrivacyPolicyColumn] = value;
                }
            }
            
            public bool IsURLTroubleshootingNull() {
                return this.IsNull(this.tableSingles.URLTroubleshootingColumn);
            }
            
            public bool IsURLPrivacyPolicyNull() {
                return this.IsNull(this.tableSingles.URLPrivacyPolicyColumn);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PropertyTypeTranslationsDataTable : global::System.Data.TypedTableBase<PropertyTypeTranslationsRow> {
            
            private global::System.Data.DataColumn columnPropertyTypeGUID;
            
            private global::System.Data.DataColumn columnLanguageName;
            
            private global::System.Data.DataColumn columnTranslation;
            
            public PropertyTypeTranslationsDataTable() {
                this.TableName = "PropertyTypeTranslations";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn PropertyTypeGUIDColumn {
                get {
                    return this.columnPropertyTypeGUID;
                }
            }
            
            public global::System.Data.DataColumn LanguageNameColumn {
                get {
                    return this.columnLanguageName;
                }
            }
            
            public global::System.Data.DataColumn TranslationColumn {
                get {
                    return this.columnTranslation;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                PropertyTypeTranslationsDataTable cln = ((PropertyTypeTranslationsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new PropertyTypeTranslationsDataTable();
            }
            
            internal void InitVars() {
                this.columnPropertyTypeGUID = base.Columns["PropertyTypeGUID"];
                this.columnLanguageName = base.Columns["LanguageName"];
                this.columnTranslation = base.Columns["Translation"];
            }
            
            private void InitClass() {
                this.columnPropertyTypeGUID = new global::System.Data.DataColumn("PropertyTypeGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPropertyTypeGUID);
                this.columnLanguageName = new global::System.Data.DataColumn("LanguageName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguageName);
                this.columnTranslation = new global::System.Data.DataColumn("Translation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTranslation);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PropertyTypeTranslationsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PropertyTypeTranslationsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PropertyTypeTranslationsRow : global::System.Data.DataRow {
            
            private PropertyTypeTranslationsDataTable tablePropertyTypeTranslations;
            
            internal PropertyTypeTranslationsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePropertyTypeTranslations = ((PropertyTypeTranslationsDataTable)(this.Table));
            }
            
            public string PropertyTypeGUID {
                get {
                    try {
                        return ((string)(this[this.tablePropertyTypeTranslations.PropertyTypeGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PropertyTypeGUID\' in table \'PropertyTypeTranslations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyTypeTranslations.PropertyTypeGUIDColumn] = value;
                }
            }
            
            public string LanguageName {
                get {
                    try {
                        return ((string)(this[this.tablePropertyTypeTranslations.LanguageNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LanguageName\' in table \'PropertyTypeTranslations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyTypeTranslations.LanguageNameColumn] = value;
                }
            }
            
            public string Translation {
                get {
                    try {
                        return ((string)(this[this.tablePropertyTypeTranslations.TranslationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Translation\' in table \'PropertyTypeTranslations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyTypeTranslations.TranslationColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
