#pragma warning disable 1591

namespace ElreRia {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class UserSettings : global::System.Data.DataSet {
        
        private SinglesDataTable tableSingles;
        
        private GroupsDataTable tableGroups;
        
        private SupplierGUIDDataTable tableSupplierGUID;
        
        private global::System.Data.DataRelation relationGroups_SupplierGUID;
        
        public UserSettings() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        public SinglesDataTable Singles {
            get {
                return this.tableSingles;
            }
        }
        
        public GroupsDataTable Groups {
            get {
                return this.tableGroups;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            UserSettings cln = ((UserSettings)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableSingles = ((SinglesDataTable)(base.Tables["Singles"]));
            if ((this.tableSingles != null)) {
                this.tableSingles.InitVars();
            }
            this.tableGroups = ((GroupsDataTable)(base.Tables["Groups"]));
            if ((this.tableGroups != null)) {
                this.tableGroups.InitVars();
            }
            this.tableSupplierGUID = ((SupplierGUIDDataTable)(base.Tables["SupplierGUID"]));
            if ((this.tableSupplierGUID != null)) {
                this.tableSupplierGUID.InitVars();
            }
            this.relationGroups_SupplierGUID = this.Relations["Groups_SupplierGUID"];
        }
        
        private void InitClass() {
            this.DataSetName = "UserSettings";
            this.Prefix = "";
            this.EnforceConstraints = true;
            this.tableSingles = new SinglesDataTable();
            base.Tables.Add(this.tableSingles);
            this.tableGroups = new GroupsDataTable();
            base.Tables.Add(this.tableGroups);
            this.tableSupplierGUID = new SupplierGUIDDataTable();
            base.Tables.Add(this.tableSupplierGUID);
            this.relationGroups_SupplierGUID = new global::System.Data.DataRelation("Groups_SupplierGUID", new global::System.Data.DataColumn[] {
                        this.tableGroups.Groups_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableSupplierGUID.Groups_IdColumn}, false);
            this.relationGroups_SupplierGUID.Nested = true;
            this.Relations.Add(this.relationGroups_SupplierGUID);
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class SinglesDataTable : global::System.Data.TypedTableBase<SinglesRow> {
            
            private global::System.Data.DataColumn columnShowTutorial;
            
            private global::System.Data.DataColumn columnReOpenUIAfterInsert;
            
            private global::System.Data.DataColumn columnUseProxy;
            
            private global::System.Data.DataColumn columnProxyServerAndPort;
            
            private global::System.Data.DataColumn columnProxyUsername;
            
            private global::System.Data.DataColumn columnProxyPassword;
            
            private global::System.Data.DataColumn columnInformAboutSoftwareUpdatesAutomatically;
            
            private global::System.Data.DataColumn columnInformAboutLibraryUpdatesAutomatically;
            
            private global::System.Data.DataColumn columnShowUpdateLibrariesPromptInLibraryManager2;
            
            private global::System.Data.DataColumn columnShowLibraryUpdatesPrompt;
            
            private global::System.Data.DataColumn columnShowSoftwareUpdatesPrompt;
            
            private global::System.Data.DataColumn columnArchiCADFolderPath;
            
            private global::System.Data.DataColumn columnArchiCADVersion;
            
            public SinglesDataTable() {
                this.TableName = "Singles";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn ShowTutorialColumn {
                get {
                    return this.columnShowTutorial;
                }
            }
            
            public global::System.Data.DataColumn ReOpenUIAfterInsertColumn {
                get {
                    return this.columnReOpenUIAfterInsert;
                }
            }
            
            public global::System.Data.DataColumn UseProxyColumn {
                get {
                    return this.columnUseProxy;
                }
            }
            
            public global::System.Data.DataColumn ProxyServerAndPortColumn {
                get {
                    return this.columnProxyServerAndPort;
                }
            }
            
            public global::System.Data.DataColumn ProxyUsernameColumn {
                get {
                    return this.columnProxyUsername;
                }
            }
            
            public global::System.Data.DataColumn ProxyPasswordColumn {
                get {
                    return this.columnProxyPassword;
                }
            }
            
            public global::System.Data.DataColumn InformAboutSoftwareUpdatesAutomaticallyColumn {
                get {
                    return this.columnInformAboutSoftwareUpdatesAutomatically;
                }
            }
            
            public global::System.Data.DataColumn InformAboutLibraryUpdatesAutomaticallyColumn {
                get {
                    return this.columnInformAboutLibraryUpdatesAutomatically;
                }
            }
            
            public global::System.Data.DataColumn ShowUpdateLibrariesPromptInLibraryManager2Column {
                get {
                    return this.columnShowUpdateLibrariesPromptInLibraryManager2;
                }
            }
            
            public SinglesRow this[int index] {
                get {
                    return ((SinglesRow)(this.Rows[index]));
                }
            }
            
            public SinglesRow AddSinglesRow(bool ShowTutorial, bool ReOpenUIAfterInsert, bool UseProxy, string ProxyServerAndPort, string ProxyUsername, string ProxyPassword, bool InformAboutSoftwareUpdatesAutomatically, bool InformAboutLibraryUpdatesAutomatically, bool ShowUpdateLibrariesPromptInLibraryManager2, bool ShowLibraryUpdatesPrompt, bool ShowSoftwareUpdatesPrompt, string ArchiCADFolderPath, string ArchiCADVersion) {
                SinglesRow rowSinglesRow = ((SinglesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ShowTutorial, ReOpenUIAfterInsert, UseProxy, ProxyServerAndPort, ProxyUsername, ProxyPassword, InformAboutSoftwareUpdatesAutomatically, InformAboutLibraryUpdatesAutomatically, ShowUpdateLibrariesPromptInLibraryManager2, ShowLibraryUpdatesPrompt, ShowSoftwareUpdatesPrompt, ArchiCADFolderPath, ArchiCADVersion};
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
                this.columnShowTutorial = base.Columns["ShowTutorial"];
                this.columnReOpenUIAfterInsert = base.Columns["ReOpenUIAfterInsert"];
                this.columnUseProxy = base.Columns["UseProxy"];
                this.columnProxyServerAndPort = base.Columns["ProxyServerAndPort"];
                this.columnProxyUsername = base.Columns["ProxyUsername"];
                this.columnProxyPassword = base.Columns["ProxyPassword"];
                this.columnInformAboutSoftwareUpdatesAutomatically = base.Columns["InformAboutSoftwareUpdatesAutomatically"];
                this.columnInformAboutLibraryUpdatesAutomatically = base.Columns["InformAboutLibraryUpdatesAutomatically"];
                this.columnShowUpdateLibrariesPromptInLibraryManager2 = base.Columns["ShowUpdateLibrariesPromptInLibraryManager2"];
                this.columnShowLibraryUpdatesPrompt = base.Columns["ShowLibraryUpdatesPrompt"];
                this.columnShowSoftwareUpdatesPrompt = base.Columns["ShowSoftwareUpdatesPrompt"];
                this.columnArchiCADFolderPath = base.Columns["ArchiCADFolderPath"];
                this.columnArchiCADVersion = base.Columns["ArchiCADVersion"];
            }
            
            private void InitClass() {
                this.columnShowTutorial = new global::System.Data.DataColumn("ShowTutorial", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShowTutorial);
                this.columnReOpenUIAfterInsert = new global::System.Data.DataColumn("ReOpenUIAfterInsert", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReOpenUIAfterInsert);
                this.columnUseProxy = new global::System.Data.DataColumn("UseProxy", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseProxy);
                this.columnProxyServerAndPort = new global::System.Data.DataColumn("ProxyServerAndPort", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProxyServerAndPort);
                this.columnProxyUsername = new global::System.Data.DataColumn("ProxyUsername", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProxyUsername);
                this.columnProxyPassword = new global::System.Data.DataColumn("ProxyPassword", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProxyPassword);
                this.columnInformAboutSoftwareUpdatesAutomatically = new global::System.Data.DataColumn("InformAboutSoftwareUpdatesAutomatically", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInformAboutSoftwareUpdatesAutomatically);
                this.columnInformAboutLibraryUpdatesAutomatically = new global::System.Data.DataColumn("InformAboutLibraryUpdatesAutomatically", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInformAboutLibraryUpdatesAutomatically);
                this.columnShowUpdateLibrariesPromptInLibraryManager2 = new global::System.Data.DataColumn("ShowUpdateLibrariesPromptInLibraryManager2", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShowUpdateLibrariesPromptInLibraryManager2);
                this.columnShowLibraryUpdatesPrompt = new global::System.Data.DataColumn("ShowLibraryUpdatesPrompt", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShowLibraryUpdatesPrompt);
                this.columnShowSoftwareUpdatesPrompt = new global::System.Data.DataColumn("ShowSoftwareUpdatesPrompt", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShowSoftwareUpdatesPrompt);
                this.columnArchiCADFolderPath = new global::System.Data.DataColumn("ArchiCADFolderPath", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnArchiCADFolderPath);
                this.columnArchiCADVersion = new global::System.Data.DataColumn("ArchiCADVersion", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnArchiCADVersion);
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
            
            public bool ShowTutorial {
                get {
                    try {
                        return ((bool)(this[this.tableSingles.ShowTutorialColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ShowTutorial\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.ShowTutorialColumn] = value;
                }
            }
            
            public bool ReOpenUIAfterInsert {
                get {
                    try {
                        return ((bool)(this[this.tableSingles.ReOpenUIAfterInsertColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReOpenUIAfterInsert\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.ReOpenUIAfterInsertColumn] = value;
                }
            }
            
            public bool UseProxy {
                get {
                    try {
                        return ((bool)(this[this.tableSingles.UseProxyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UseProxy\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.UseProxyColumn] = value;
                }
            }
            
            public string ProxyServerAndPort {
                get {
                    try {
                        return ((string)(this[this.tableSingles.ProxyServerAndPortColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProxyServerAndPort\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.ProxyServerAndPortColumn] = value;
                }
            }
            
            public string ProxyUsername {
                get {
                    try {
                        return ((string)(this[this.tableSingles.ProxyUsernameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProxyUsername\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.ProxyUsernameColumn] = value;
                }
            }
            
            public string ProxyPassword {
                get {
                    try {
                        return ((string)(this[this.tableSingles.ProxyPasswordColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProxyPassword\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.ProxyPasswordColumn] = value;
                }
            }
            
            public bool InformAboutSoftwareUpdatesAutomatically {
                get {
                    try {
                        return ((bool)(this[this.tableSingles.InformAboutSoftwareUpdatesAutomaticallyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'InformAboutSoftwareUpdatesAutomatically\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.InformAboutSoftwareUpdatesAutomaticallyColumn] = value;
                }
            }
            
            public bool InformAboutLibraryUpdatesAutomatically {
                get {
                    try {
                        return ((bool)(this[this.tableSingles.InformAboutLibraryUpdatesAutomaticallyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'InformAboutLibraryUpdatesAutomatically\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.InformAboutLibraryUpdatesAutomaticallyColumn] = value;
                }
            }
            
            public bool ShowUpdateLibrariesPromptInLibraryManager2 {
                get {
                    try {
                        return ((bool)(this[this.tableSingles.ShowUpdateLibrariesPromptInLibraryManager2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ShowUpdateLibrariesPromptInLibraryManager2\' in table \'Singles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSingles.ShowUpdateLibrariesPromptInLibraryManager2Column] = value;
                }
            }
            
            public bool IsShowTutorialNull() {
                return this.IsNull(this.tableSingles.ShowTutorialColumn);
            }
            
            public bool IsReOpenUIAfterInsertNull() {
                return this.IsNull(this.tableSingles.ReOpenUIAfterInsertColumn);
            }
            
            public bool IsUseProxyNull() {
                return this.IsNull(this.tableSingles.UseProxyColumn);
            }
            
            public bool IsProxyServerAndPortNull() {
                return this.IsNull(this.tableSingles.ProxyServerAndPortColumn);
            }
            
            public bool IsProxyUsernameNull() {
                return this.IsNull(this.tableSingles.ProxyUsernameColumn);
            }
            
            public bool IsProxyPasswordNull() {
                return this.IsNull(this.tableSingles.ProxyPasswordColumn);
            }
            
            public bool IsInformAboutSoftwareUpdatesAutomaticallyNull() {
                return this.IsNull(this.tableSingles.InformAboutSoftwareUpdatesAutomaticallyColumn);
            }
            
            public bool IsInformAboutLibraryUpdatesAutomaticallyNull() {
                return this.IsNull(this.tableSingles.InformAboutLibraryUpdatesAutomaticallyColumn);
            }
            
            public bool IsShowUpdateLibrariesPromptInLibraryManager2Null() {
                return this.IsNull(this.tableSingles.ShowUpdateLibrariesPromptInLibraryManager2Column);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class GroupsDataTable : global::System.Data.TypedTableBase<GroupsRow> {
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnGroups_Id;
            
            public GroupsDataTable() {
                this.TableName = "Groups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn Groups_IdColumn {
                get {
                    return this.columnGroups_Id;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public GroupsRow this[int index] {
                get {
                    return ((GroupsRow)(this.Rows[index]));
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                GroupsDataTable cln = ((GroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new GroupsDataTable();
            }
            
            internal void InitVars() {
                this.columnName = base.Columns["Name"];
                this.columnGroups_Id = base.Columns["Groups_Id"];
            }
            
            private void InitClass() {
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnGroups_Id = new global::System.Data.DataColumn("Groups_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnGroups_Id);
                this.columnGroups_Id.AutoIncrement = true;
                this.columnGroups_Id.AutoIncrementSeed = -1;
                this.columnGroups_Id.AutoIncrementStep = -1;
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGroups_Id}, true));
                this.columnGroups_Id.AllowDBNull = false;
                this.columnGroups_Id.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new GroupsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(GroupsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class GroupsRow : global::System.Data.DataRow {
            
            private GroupsDataTable tableGroups;
            
            internal GroupsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableGroups = ((GroupsDataTable)(this.Table));
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableGroups.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Groups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGroups.NameColumn] = value;
                }
            }
            
            public SupplierGUIDRow[] GetSupplierGUIDRows() {
                if ((this.Table.ChildRelations["Groups_SupplierGUID"] == null)) {
                    return new SupplierGUIDRow[0];
                }
                else {
                    return ((SupplierGUIDRow[])(base.GetChildRows(this.Table.ChildRelations["Groups_SupplierGUID"])));
                }
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class SupplierGUIDDataTable : global::System.Data.TypedTableBase<SupplierGUIDRow> {
            
            private global::System.Data.DataColumn columnSupplierGUID_Column;
            
            private global::System.Data.DataColumn columnGroups_Id;
            
            public SupplierGUIDDataTable() {
                this.TableName = "SupplierGUID";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn SupplierGUID_ColumnColumn {
                get {
                    return this.columnSupplierGUID_Column;
                }
            }
            
            public global::System.Data.DataColumn Groups_IdColumn {
                get {
                    return this.columnGroups_Id;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                SupplierGUIDDataTable cln = ((SupplierGUIDDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new SupplierGUIDDataTable();
            }
            
            internal void InitVars() {
                this.columnSupplierGUID_Column = base.Columns["SupplierGUID_Column"];
                this.columnGroups_Id = base.Columns["Groups_Id"];
            }
            
            private void InitClass() {
                this.columnSupplierGUID_Column = new global::System.Data.DataColumn("SupplierGUID_Column", typeof(string), null, global::System.Data.MappingType.SimpleContent);
                base.Columns.Add(this.columnSupplierGUID_Column);
                this.columnGroups_Id = new global::System.Data.DataColumn("Groups_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnGroups_Id);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SupplierGUIDRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SupplierGUIDRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SupplierGUIDRow : global::System.Data.DataRow {
            
            private SupplierGUIDDataTable tableSupplierGUID;
            
            internal SupplierGUIDRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSupplierGUID = ((SupplierGUIDDataTable)(this.Table));
            }
            
            public string SupplierGUID_Column {
                get {
                    try {
                        return ((string)(this[this.tableSupplierGUID.SupplierGUID_ColumnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SupplierGUID_Column\' in table \'SupplierGUID\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplierGUID.SupplierGUID_ColumnColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
