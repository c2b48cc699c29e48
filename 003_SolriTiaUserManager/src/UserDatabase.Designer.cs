#pragma warning disable 1591

namespace SolriTia.UserManager {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class UserDatabase : global::System.Data.DataSet {
        
        private CurrentUserDataTable tableCurrentUser;
        
        private UsersDataTable tableUsers;
        
        private AuthenticationRequestsDataTable tableAuthenticationRequests;
        
        public UserDatabase() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        public CurrentUserDataTable CurrentUser {
            get {
                return this.tableCurrentUser;
            }
        }
        
        public UsersDataTable Users {
            get {
                return this.tableUsers;
            }
        }
        
        public AuthenticationRequestsDataTable AuthenticationRequests {
            get {
                return this.tableAuthenticationRequests;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            UserDatabase cln = ((UserDatabase)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableCurrentUser = ((CurrentUserDataTable)(base.Tables["CurrentUser"]));
            if ((this.tableCurrentUser != null)) {
                this.tableCurrentUser.InitVars();
            }
            this.tableUsers = ((UsersDataTable)(base.Tables["Users"]));
            if ((this.tableUsers != null)) {
                this.tableUsers.InitVars();
            }
            this.tableAuthenticationRequests = ((AuthenticationRequestsDataTable)(base.Tables["AuthenticationRequests"]));
            if ((this.tableAuthenticationRequests != null)) {
                this.tableAuthenticationRequests.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "UserDatabase";
            this.Prefix = "";
            this.EnforceConstraints = true;
            this.tableCurrentUser = new CurrentUserDataTable();
            base.Tables.Add(this.tableCurrentUser);
            this.tableUsers = new UsersDataTable();
            base.Tables.Add(this.tableUsers);
            this.tableAuthenticationRequests = new AuthenticationRequestsDataTable();
            base.Tables.Add(this.tableAuthenticationRequests);
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CurrentUserDataTable : global::System.Data.TypedTableBase<CurrentUserRow> {
            
            private global::System.Data.DataColumn columnUserGUID;
            
            public CurrentUserDataTable() {
                this.TableName = "CurrentUser";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn UserGUIDColumn {
                get {
                    return this.columnUserGUID;
                }
            }
            
            public CurrentUserRow this[int index] {
                get {
                    return ((CurrentUserRow)(this.Rows[index]));
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                CurrentUserDataTable cln = ((CurrentUserDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new CurrentUserDataTable();
            }
            
            internal void InitVars() {
                this.columnUserGUID = base.Columns["UserGUID"];
            }
            
            private void InitClass() {
                this.columnUserGUID = new global::System.Data.DataColumn("UserGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserGUID);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CurrentUserRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(CurrentUserRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class UsersDataTable : global::System.Data.TypedTableBase<UsersRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnEmail;
            
            public UsersDataTable() {
                this.TableName = "Users";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn EmailColumn {
                get {
                    return this.columnEmail;
                }
            }
            
            public UsersRow FindByGUID(string GUID) {
                return ((UsersRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                UsersDataTable cln = ((UsersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new UsersDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnEmail = base.Columns["Email"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnEmail = new global::System.Data.DataColumn("Email", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmail);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("UsersKey1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UsersRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UsersRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class AuthenticationRequestsDataTable : global::System.Data.TypedTableBase<AuthenticationRequestsRow> {
            
            private global::System.Data.DataColumn columnUserGUID;
            
            private global::System.Data.DataColumn columnHostID;
            
            private global::System.Data.DataColumn columnAuthenticationCode;
            
            public AuthenticationRequestsDataTable() {
                this.TableName = "AuthenticationRequests";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn UserGUIDColumn {
                get {
                    return this.columnUserGUID;
                }
            }
            
            public global::System.Data.DataColumn HostIDColumn {
                get {
                    return this.columnHostID;
                }
            }
            
            public global::System.Data.DataColumn AuthenticationCodeColumn {
                get {
                    return this.columnAuthenticationCode;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                AuthenticationRequestsDataTable cln = ((AuthenticationRequestsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new AuthenticationRequestsDataTable();
            }
            
            internal void InitVars() {
                this.columnUserGUID = base.Columns["UserGUID"];
                this.columnHostID = base.Columns["HostID"];
                this.columnAuthenticationCode = base.Columns["AuthenticationCode"];
            }
            
            private void InitClass() {
                this.columnUserGUID = new global::System.Data.DataColumn("UserGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserGUID);
                this.columnHostID = new global::System.Data.DataColumn("HostID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHostID);
                this.columnAuthenticationCode = new global::System.Data.DataColumn("AuthenticationCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAuthenticationCode);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AuthenticationRequestsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AuthenticationRequestsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CurrentUserRow : global::System.Data.DataRow {
            
            private CurrentUserDataTable tableCurrentUser;
            
            internal CurrentUserRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCurrentUser = ((CurrentUserDataTable)(this.Table));
            }
            
            public string UserGUID {
                get {
                    try {
                        return ((string)(this[this.tableCurrentUser.UserGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserGUID\' in table \'CurrentUser\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCurrentUser.UserGUIDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class UsersRow : global::System.Data.DataRow {
            
            private UsersDataTable tableUsers;
            
            internal UsersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUsers = ((UsersDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableUsers.GUIDColumn]));
                }
                set {
                    this[this.tableUsers.GUIDColumn] = value;
                }
            }
            
            public string Email {
                get {
                    try {
                        return ((string)(this[this.tableUsers.EmailColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Email\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.EmailColumn] = value;
                }
            }
            
            public bool IsEmailNull() {
                return this.IsNull(this.tableUsers.EmailColumn);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AuthenticationRequestsRow : global::System.Data.DataRow {
            
            private AuthenticationRequestsDataTable tableAuthenticationRequests;
            
            internal AuthenticationRequestsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAuthenticationRequests = ((AuthenticationRequestsDataTable)(this.Table));
            }
            
            public string UserGUID {
                get {
                    try {
                        return ((string)(this[this.tableAuthenticationRequests.UserGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserGUID\' in table \'AuthenticationRequests\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAuthenticationRequests.UserGUIDColumn] = value;
                }
            }
            
            public string HostID {
                get {
                    try {
                        return ((string)(this[this.tableAuthenticationRequests.HostIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HostID\' in table \'AuthenticationRequests\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAuthenticationRequests.HostIDColumn] = value;
                }
            }
            
            public string AuthenticationCode {
                get {
                    try {
                        return ((string)(this[this.tableAuthenticationRequests.AuthenticationCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AuthenticationCode\' in table \'AuthenticationRequests\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAuthenticationRequests.AuthenticationCodeColumn] = value;
                }
            }
        }
    }
}
