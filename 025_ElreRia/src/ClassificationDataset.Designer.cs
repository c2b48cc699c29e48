#pragma warning disable 1591

namespace ElreRia {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ClassificationDataset : global::System.Data.DataSet {
        
        private ClassificationValuesDataTable tableClassificationValues;
        
        public ClassificationDataset() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        public ClassificationValuesDataTable ClassificationValues {
            get {
                return this.tableClassificationValues;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            ClassificationDataset cln = ((ClassificationDataset)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableClassificationValues = ((ClassificationValuesDataTable)(base.Tables["ClassificationValues"]));
            if ((this.tableClassificationValues != null)) {
                this.tableClassificationValues.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "ClassificationDataset";
            this.Prefix = "";
            this.EnforceConstraints = true;
            this.tableClassificationValues = new ClassificationValuesDataTable();
            base.Tables.Add(this.tableClassificationValues);
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ClassificationValuesDataTable : global::System.Data.TypedTableBase<ClassificationValuesRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnParentGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnImage;
            
            public ClassificationValuesDataTable() {
                this.TableName = "ClassificationValues";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn ParentGUIDColumn {
                get {
                    return this.columnParentGUID;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn ImageColumn {
                get {
                    return this.columnImage;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                ClassificationValuesDataTable cln = ((ClassificationValuesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ClassificationValuesDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnParentGUID = base.Columns["ParentGUID"];
                this.columnName = base.Columns["Name"];
                this.columnImage = base.Columns["Image"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnParentGUID = new global::System.Data.DataColumn("ParentGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnImage = new global::System.Data.DataColumn("Image", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImage);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ClassificationValuesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ClassificationValuesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ClassificationValuesRow : global::System.Data.DataRow {
            
            private ClassificationValuesDataTable tableClassificationValues;
            
            internal ClassificationValuesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableClassificationValues = ((ClassificationValuesDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableClassificationValues.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'ClassificationValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableClassificationValues.GUIDColumn] = value;
                }
            }
            
            public string ParentGUID {
                get {
                    try {
                        return ((string)(this[this.tableClassificationValues.ParentGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentGUID\' in table \'ClassificationValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableClassificationValues.ParentGUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableClassificationValues.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'ClassificationValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableClassificationValues.NameColumn] = value;
                }
            }
            
            public string Image {
                get {
                    try {
                        return ((string)(this[this.tableClassificationValues.ImageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Image\' in table \'ClassificationValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableClassificationValues.ImageColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
