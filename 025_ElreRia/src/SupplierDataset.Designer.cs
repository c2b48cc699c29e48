#pragma warning disable 1591

namespace ElreRia {
    /// <summary>
    ///  Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class SupplierDataset : global::System.Data.DataSet {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void BindingValueListRowChangeEventHandler(object sender, BindingValueListRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void BindingValueListValueRowChangeEventHandler(object sender, BindingValueListValueRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void CADExtensionsRowChangeEventHandler(object sender, CADExtensionsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void CatalogPropertiesRowChangeEventHandler(object sender, CatalogPropertiesRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void CatalogsRowChangeEventHandler(object sender, CatalogsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void CategoriesRowChangeEventHandler(object sender, CategoriesRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ClassificationBindingsRowChangeEventHandler(object sender, ClassificationBindingsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ContactFieldsRowChangeEventHandler(object sender, ContactFieldsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ContactPageRowChangeEventHandler(object sender, ContactPageRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ContactsRowChangeEventHandler(object sender, ContactsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void FilesRowChangeEventHandler(object sender, FilesRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void FilterBindingRowChangeEventHandler(object sender, FilterBindingRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void FoldersRowChangeEventHandler(object sender, FoldersRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void GroupBindingsRowChangeEventHandler(object sender, GroupBindingsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void GroupsRowChangeEventHandler(object sender, GroupsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ItemExtensionsRowChangeEventHandler(object sender, ItemExtensionsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ItemsRowChangeEventHandler(object sender, ItemsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void LocalizationsRowChangeEventHandler(object sender, LocalizationsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void MaterialsRowChangeEventHandler(object sender, MaterialsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void OpenAttachmentBlacklistRowChangeEventHandler(object sender, OpenAttachmentBlacklistRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void OverriddenPropertyValuesRowChangeEventHandler(object sender, OverriddenPropertyValuesRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void OverriddenSubItemsRowChangeEventHandler(object sender, OverriddenSubItemsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void PagesRowChangeEventHandler(object sender, PagesRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ProductImagesRowChangeEventHandler(object sender, ProductImagesRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void PropertiesRowChangeEventHandler(object sender, PropertiesRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void PropertyValuesRowChangeEventHandler(object sender, PropertyValuesRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void SubItemsRowChangeEventHandler(object sender, SubItemsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void SupplierRowChangeEventHandler(object sender, SupplierRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void TranslationsRowChangeEventHandler(object sender, TranslationsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ValueListValuesRowChangeEventHandler(object sender, ValueListValuesRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ValueListsRowChangeEventHandler(object sender, ValueListsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void VersionHistoryRowChangeEventHandler(object sender, VersionHistoryRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ViewPropertiesRowChangeEventHandler(object sender, ViewPropertiesRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void ViewsRowChangeEventHandler(object sender, ViewsRowChangeEvent e);
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public delegate void WordsRowChangeEventHandler(object sender, WordsRowChangeEvent e);
        
        private BindingValueListDataTable tableBindingValueList;
        
        private BindingValueListValueDataTable tableBindingValueListValue;
        
        private CADExtensionsDataTable tableCADExtensions;
        
        private CategoriesDataTable tableCategories;
        
        private ContactFieldsDataTable tableContactFields;
        
        private ContactPageDataTable tableContactPage;
        
        private ContactsDataTable tableContacts;
        
        private FilesDataTable tableFiles;
        
        private FilterBindingDataTable tableFilterBinding;
        
        private FoldersDataTable tableFolders;
        
        private GroupBindingsDataTable tableGroupBindings;
        
        private GroupsDataTable tableGroups;
        
        private ItemsDataTable tableItems;
        
        private LocalizationsDataTable tableLocalizations;
        
        private MaterialsDataTable tableMaterials;
        
        private OpenAttachmentBlacklistDataTable tableOpenAttachmentBlacklist;
        
        private OverriddenPropertyValuesDataTable tableOverriddenPropertyValues;
        
        private OverriddenSubItemsDataTable tableOverriddenSubItems;
        
        private PagesDataTable tablePages;
        
        private ProductImagesDataTable tableProductImages;
        
        private PropertiesDataTable tableProperties;
        
        private PropertyValuesDataTable tablePropertyValues;
        
        private SubItemsDataTable tableSubItems;
        
        private SupplierDataTable tableSupplier;
        
        private TranslationsDataTable tableTranslations;
        
        private ValueListValuesDataTable tableValueListValues;
        
        private ValueListsDataTable tableValueLists;
        
        private VersionHistoryDataTable tableVersionHistory;
        
        private WordsDataTable tableWords;
        
        private AttachmentsDataTable tableAttachments;
        
        public SupplierDataset() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        public BindingValueListDataTable BindingValueList {
            get {
                return this.tableBindingValueList;
            }
        }
        
        public BindingValueListValueDataTable BindingValueListValue {
            get {
                return this.tableBindingValueListValue;
            }
        }
        
        public CADExtensionsDataTable CADExtensions {
            get {
                return this.tableCADExtensions;
            }
        }
        
        public CategoriesDataTable Categories {
            get {
                return this.tableCategories;
            }
        }
        
        public ContactFieldsDataTable ContactFields {
            get {
                return this.tableContactFields;
            }
        }
        
        public ContactPageDataTable ContactPage {
            get {
                return this.tableContactPage;
            }
        }
        
        public ContactsDataTable Contacts {
            get {
                return this.tableContacts;
            }
        }
        
        public FilesDataTable Files {
            get {
                return this.tableFiles;
            }
        }
        
        public FilterBindingDataTable FilterBinding {
            get {
                return this.tableFilterBinding;
            }
        }
        
        public FoldersDataTable Folders {
            get {
                return this.tableFolders;
            }
        }
        
        public GroupBindingsDataTable GroupBindings {
            get {
                return this.tableGroupBindings;
            }
        }
        
        public GroupsDataTable Groups {
            get {
                return this.tableGroups;
            }
        }
        
        public ItemsDataTable Items {
            get {
                return this.tableItems;
            }
        }
        
        public LocalizationsDataTable Localizations {
            get {
                return this.tableLocalizations;
            }
        }
        
        public MaterialsDataTable Materials {
            get {
                return this.tableMaterials;
            }
        }
        
        public OpenAttachmentBlacklistDataTable OpenAttachmentBlacklist {
            get {
                return this.tableOpenAttachmentBlacklist;
            }
        }
        
        public OverriddenPropertyValuesDataTable OverriddenPropertyValues {
            get {
                return this.tableOverriddenPropertyValues;
            }
        }
        
        public OverriddenSubItemsDataTable OverriddenSubItems {
            get {
                return this.tableOverriddenSubItems;
            }
        }
        
        public PagesDataTable Pages {
            get {
                return this.tablePages;
            }
        }
        
        public ProductImagesDataTable ProductImages {
            get {
                return this.tableProductImages;
            }
        }
        
        public PropertiesDataTable Properties {
            get {
                return this.tableProperties;
            }
        }
        
        public PropertyValuesDataTable PropertyValues {
            get {
                return this.tablePropertyValues;
            }
        }
        
        public SubItemsDataTable SubItems {
            get {
                return this.tableSubItems;
            }
        }
        
        public SupplierDataTable Supplier {
            get {
                return this.tableSupplier;
            }
        }
        
        public TranslationsDataTable Translations {
            get {
                return this.tableTranslations;
            }
        }
        
        public ValueListValuesDataTable ValueListValues {
            get {
                return this.tableValueListValues;
            }
        }
        
        public ValueListsDataTable ValueLists {
            get {
                return this.tableValueLists;
            }
        }
        
        public VersionHistoryDataTable VersionHistory {
            get {
                return this.tableVersionHistory;
            }
        }
        
        public WordsDataTable Words {
            get {
                return this.tableWords;
            }
        }
        
        public AttachmentsDataTable Attachments {
            get {
                return this.tableAttachments;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            SupplierDataset cln = ((SupplierDataset)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableBindingValueList = ((BindingValueListDataTable)(base.Tables["BindingValueList"]));
            if ((this.tableBindingValueList != null)) {
                this.tableBindingValueList.InitVars();
            }
            this.tableBindingValueListValue = ((BindingValueListValueDataTable)(base.Tables["BindingValueListValue"]));
            if ((this.tableBindingValueListValue != null)) {
                this.tableBindingValueListValue.InitVars();
            }
            this.tableCADExtensions = ((CADExtensionsDataTable)(base.Tables["CADExtensions"]));
            if ((this.tableCADExtensions != null)) {
                this.tableCADExtensions.InitVars();
            }
            this.tableCategories = ((CategoriesDataTable)(base.Tables["Categories"]));
            if ((this.tableCategories != null)) {
                this.tableCategories.InitVars();
            }
            this.tableContactFields = ((ContactFieldsDataTable)(base.Tables["ContactFields"]));
            if ((this.tableContactFields != null)) {
                this.tableContactFields.InitVars();
            }
            this.tableContactPage = ((ContactPageDataTable)(base.Tables["ContactPage"]));
            if ((this.tableContactPage != null)) {
                this.tableContactPage.InitVars();
            }
            this.tableContacts = ((ContactsDataTable)(base.Tables["Contacts"]));
            if ((this.tableContacts != null)) {
                this.tableContacts.InitVars();
            }
            this.tableFiles = ((FilesDataTable)(base.Tables["Files"]));
            if ((this.tableFiles != null)) {
                this.tableFiles.InitVars();
            }
            this.tableFilterBinding = ((FilterBindingDataTable)(base.Tables["FilterBinding"]));
            if ((this.tableFilterBinding != null)) {
                this.tableFilterBinding.InitVars();
            }
            this.tableFolders = ((FoldersDataTable)(base.Tables["Folders"]));
            if ((this.tableFolders != null)) {
                this.tableFolders.InitVars();
            }
            this.tableGroupBindings = ((GroupBindingsDataTable)(base.Tables["GroupBindings"]));
            if ((this.tableGroupBindings != null)) {
                this.tableGroupBindings.InitVars();
            }
            this.tableGroups = ((GroupsDataTable)(base.Tables["Groups"]));
            if ((this.tableGroups != null)) {
                this.tableGroups.InitVars();
            }
            this.tableItems = ((ItemsDataTable)(base.Tables["Items"]));
            if ((this.tableItems != null)) {
                this.tableItems.InitVars();
            }
            this.tableLocalizations = ((LocalizationsDataTable)(base.Tables["Localizations"]));
            if ((this.tableLocalizations != null)) {
                this.tableLocalizations.InitVars();
            }
            this.tableMaterials = ((MaterialsDataTable)(base.Tables["Materials"]));
            if ((this.tableMaterials != null)) {
                this.tableMaterials.InitVars();
            }
            this.tableOpenAttachmentBlacklist = ((OpenAttachmentBlacklistDataTable)(base.Tables["OpenAttachmentBlacklist"]));
            if ((this.tableOpenAttachmentBlacklist != null)) {
                this.tableOpenAttachmentBlacklist.InitVars();
            }
            this.tableOverriddenPropertyValues = ((OverriddenPropertyValuesDataTable)(base.Tables["OverriddenPropertyValues"]));
            if ((this.tableOverriddenPropertyValues != null)) {
                this.tableOverriddenPropertyValues.InitVars();
            }
            this.tableOverriddenSubItems = ((OverriddenSubItemsDataTable)(base.Tables["OverriddenSubItems"]));
            if ((this.tableOverriddenSubItems != null)) {
                this.tableOverriddenSubItems.InitVars();
            }
            this.tablePages = ((PagesDataTable)(base.Tables["Pages"]));
            if ((this.tablePages != null)) {
                this.tablePages.InitVars();
            }
            this.tableProductImages = ((ProductImagesDataTable)(base.Tables["ProductImages"]));
            if ((this.tableProductImages != null)) {
                this.tableProductImages.InitVars();
            }
            this.tableProperties = ((PropertiesDataTable)(base.Tables["Properties"]));
            if ((this.tableProperties != null)) {
                this.tableProperties.InitVars();
            }
            this.tablePropertyValues = ((PropertyValuesDataTable)(base.Tables["PropertyValues"]));
            if ((this.tablePropertyValues != null)) {
                this.tablePropertyValues.InitVars();
            }
            this.tableSubItems = ((SubItemsDataTable)(base.Tables["SubItems"]));
            if ((this.tableSubItems != null)) {
                this.tableSubItems.InitVars();
            }
            this.tableSupplier = ((SupplierDataTable)(base.Tables["Supplier"]));
            if ((this.tableSupplier != null)) {
                this.tableSupplier.InitVars();
            }
            this.tableTranslations = ((TranslationsDataTable)(base.Tables["Translations"]));
            if ((this.tableTranslations != null)) {
                this.tableTranslations.InitVars();
            }
            this.tableValueListValues = ((ValueListValuesDataTable)(base.Tables["ValueListValues"]));
            if ((this.tableValueListValues != null)) {
                this.tableValueListValues.InitVars();
            }
            this.tableValueLists = ((ValueListsDataTable)(base.Tables["ValueLists"]));
            if ((this.tableValueLists != null)) {
                this.tableValueLists.InitVars();
            }
            this.tableVersionHistory = ((VersionHistoryDataTable)(base.Tables["VersionHistory"]));
            if ((this.tableVersionHistory != null)) {
                this.tableVersionHistory.InitVars();
            }
            this.tableWords = ((WordsDataTable)(base.Tables["Words"]));
            if ((this.tableWords != null)) {
                this.tableWords.InitVars();
            }
            this.tableAttachments = ((AttachmentsDataTable)(base.Tables["Attachments"]));
            if ((this.tableAttachments != null)) {
                this.tableAttachments.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "SupplierDataset";
            this.Prefix = "";
            this.EnforceConstraints = true;
            this.tableBindingValueList = new BindingValueListDataTable();
            base.Tables.Add(this.tableBindingValueList);
            this.tableBindingValueListValue = new BindingValueListValueDataTable();
            base.Tables.Add(this.tableBindingValueListValue);
            this.tableCADExtensions = new CADExtensionsDataTable();
            base.Tables.Add(this.tableCADExtensions);
            this.tableCategories = new CategoriesDataTable();
            base.Tables.Add(this.tableCategories);
            this.tableContactFields = new ContactFieldsDataTable();
            base.Tables.Add(this.tableContactFields);
            this.tableContactPage = new ContactPageDataTable();
            base.Tables.Add(this.tableContactPage);
            this.tableContacts = new ContactsDataTable();
            base.Tables.Add(this.tableContacts);
            this.tableFiles = new FilesDataTable();
            base.Tables.Add(this.tableFiles);
            this.tableFilterBinding = new FilterBindingDataTable();
            base.Tables.Add(this.tableFilterBinding);
            this.tableFolders = new FoldersDataTable();
            base.Tables.Add(this.tableFolders);
            this.tableGroupBindings = new GroupBindingsDataTable();
            base.Tables.Add(this.tableGroupBindings);
            this.tableGroups = new GroupsDataTable();
            base.Tables.Add(this.tableGroups);
            this.tableItems = new ItemsDataTable();
            base.Tables.Add(this.tableItems);
            this.tableLocalizations = new LocalizationsDataTable();
            base.Tables.Add(this.tableLocalizations);
            this.tableMaterials = new MaterialsDataTable();
            base.Tables.Add(this.tableMaterials);
            this.tableOpenAttachmentBlacklist = new OpenAttachmentBlacklistDataTable();
            base.Tables.Add(this.tableOpenAttachmentBlacklist);
            this.tableOverriddenPropertyValues = new OverriddenPropertyValuesDataTable();
            base.Tables.Add(this.tableOverriddenPropertyValues);
            this.tableOverriddenSubItems = new OverriddenSubItemsDataTable();
            base.Tables.Add(this.tableOverriddenSubItems);
            this.tablePages = new PagesDataTable();
            base.Tables.Add(this.tablePages);
            this.tableProductImages = new ProductImagesDataTable();
            base.Tables.Add(this.tableProductImages);
            this.tableProperties = new PropertiesDataTable();
            base.Tables.Add(this.tableProperties);
            this.tablePropertyValues = new PropertyValuesDataTable();
            base.Tables.Add(this.tablePropertyValues);
            this.tableSubItems = new SubItemsDataTable();
            base.Tables.Add(this.tableSubItems);
            this.tableSupplier = new SupplierDataTable();
            base.Tables.Add(this.tableSupplier);
            this.tableTranslations = new TranslationsDataTable();
            base.Tables.Add(this.tableTranslations);
            this.tableValueListValues = new ValueListValuesDataTable();
            base.Tables.Add(this.tableValueListValues);
            this.tableValueLists = new ValueListsDataTable();
            base.Tables.Add(this.tableValueLists);
            this.tableVersionHistory = new VersionHistoryDataTable();
            base.Tables.Add(this.tableVersionHistory);
            this.tableWords = new WordsDataTable();
            base.Tables.Add(this.tableWords);
            this.tableAttachments = new AttachmentsDataTable();
            base.Tables.Add(this.tableAttachments);
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class BindingValueListDataTable : global::System.Data.TypedTableBase<BindingValueListRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnValueListGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnType;
            
            private global::System.Data.DataColumn columnData;
            
            private global::System.Data.DataColumn columnIndex;
            
            private global::System.Data.DataColumn columnLanguage;
            
            public BindingValueListDataTable() {
                this.TableName = "BindingValueList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn ValueListGUIDColumn {
                get {
                    return this.columnValueListGUID;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }
            
            public global::System.Data.DataColumn DataColumn {
                get {
                    return this.columnData;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public global::System.Data.DataColumn LanguageColumn {
                get {
                    return this.columnLanguage;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                BindingValueListDataTable cln = ((BindingValueListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new BindingValueListDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnValueListGUID = base.Columns["ValueListGUID"];
                this.columnName = base.Columns["Name"];
                this.columnType = base.Columns["Type"];
                this.columnData = base.Columns["Data"];
                this.columnIndex = base.Columns["Index"];
                this.columnLanguage = base.Columns["Language"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnValueListGUID = new global::System.Data.DataColumn("ValueListGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValueListGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnData = new global::System.Data.DataColumn("Data", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnData);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnLanguage = new global::System.Data.DataColumn("Language", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguage);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BindingValueListRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(BindingValueListRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class BindingValueListRow : global::System.Data.DataRow {
            
            private BindingValueListDataTable tableBindingValueList;
            
            internal BindingValueListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBindingValueList = ((BindingValueListDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueList.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'BindingValueList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueList.GUIDColumn] = value;
                }
            }
            
            public string ValueListGUID {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueList.ValueListGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValueListGUID\' in table \'BindingValueList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueList.ValueListGUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueList.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'BindingValueList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueList.NameColumn] = value;
                }
            }
            
            public string Type {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueList.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'BindingValueList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueList.TypeColumn] = value;
                }
            }
            
            public int Data {
                get {
                    try {
                        return ((int)(this[this.tableBindingValueList.DataColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Data\' in table \'BindingValueList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueList.DataColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableBindingValueList.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'BindingValueList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueList.IndexColumn] = value;
                }
            }
            
            public string Language {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueList.LanguageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Language\' in table \'BindingValueList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueList.LanguageColumn] = value;
                }
            }
            
            public bool IsValueListGUIDNull() {
                return this.IsNull(this.tableBindingValueList.ValueListGUIDColumn);
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableBindingValueList.NameColumn);
            }
            
            public bool IsTypeNull() {
                return this.IsNull(this.tableBindingValueList.TypeColumn);
            }
            
            public bool IsDataNull() {
                return this.IsNull(this.tableBindingValueList.DataColumn);
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tableBindingValueList.IndexColumn);
            }
            
            public bool IsLanguageNull() {
                return this.IsNull(this.tableBindingValueList.LanguageColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class BindingValueListRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class BindingValueListValueDataTable : global::System.Data.TypedTableBase<BindingValueListValueRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnValueListGUID;
            
            private global::System.Data.DataColumn columnValueListValueGUID;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnValue;
            
            private global::System.Data.DataColumn columnSubValueListGUID;
            
            private global::System.Data.DataColumn columnExcludeGUIDs;
            
            private global::System.Data.DataColumn columnIndex;
            
            private global::System.Data.DataColumn columnLanguage;
            
            public BindingValueListValueDataTable() {
                this.TableName = "BindingValueListValue";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn ValueListGUIDColumn {
                get {
                    return this.columnValueListGUID;
                }
            }
            
            public global::System.Data.DataColumn ValueListValueGUIDColumn {
                get {
                    return this.columnValueListValueGUID;
                }
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn ValueColumn {
                get {
                    return this.columnValue;
                }
            }
            
            public global::System.Data.DataColumn SubValueListGUIDColumn {
                get {
                    return this.columnSubValueListGUID;
                }
            }
            
            public global::System.Data.DataColumn ExcludeGUIDsColumn {
                get {
                    return this.columnExcludeGUIDs;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public global::System.Data.DataColumn LanguageColumn {
                get {
                    return this.columnLanguage;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                BindingValueListValueDataTable cln = ((BindingValueListValueDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new BindingValueListValueDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnValueListGUID = base.Columns["ValueListGUID"];
                this.columnValueListValueGUID = base.Columns["ValueListValueGUID"];
                this.columnDisplayName = base.Columns["DisplayName"];
                this.columnValue = base.Columns["Value"];
                this.columnSubValueListGUID = base.Columns["SubValueListGUID"];
                this.columnExcludeGUIDs = base.Columns["ExcludeGUIDs"];
                this.columnIndex = base.Columns["Index"];
                this.columnLanguage = base.Columns["Language"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnValueListGUID = new global::System.Data.DataColumn("ValueListGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValueListGUID);
                this.columnValueListValueGUID = new global::System.Data.DataColumn("ValueListValueGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValueListValueGUID);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnValue = new global::System.Data.DataColumn("Value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue);
                this.columnSubValueListGUID = new global::System.Data.DataColumn("SubValueListGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubValueListGUID);
                this.columnExcludeGUIDs = new global::System.Data.DataColumn("ExcludeGUIDs", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExcludeGUIDs);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnLanguage = new global::System.Data.DataColumn("Language", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguage);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BindingValueListValueRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(BindingValueListValueRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class BindingValueListValueRow : global::System.Data.DataRow {
            
            private BindingValueListValueDataTable tableBindingValueListValue;
            
            internal BindingValueListValueRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBindingValueListValue = ((BindingValueListValueDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueListValue.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'BindingValueListValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueListValue.GUIDColumn] = value;
                }
            }
            
            public string ValueListGUID {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueListValue.ValueListGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValueListGUID\' in table \'BindingValueListValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueListValue.ValueListGUIDColumn] = value;
                }
            }
            
            public string ValueListValueGUID {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueListValue.ValueListValueGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValueListValueGUID\' in table \'BindingValueListValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueListValue.ValueListValueGUIDColumn] = value;
                }
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueListValue.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'BindingValueListValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueListValue.DisplayNameColumn] = value;
                }
            }
            
            public string Value {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueListValue.ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Value\' in table \'BindingValueListValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueListValue.ValueColumn] = value;
                }
            }
            
            public string SubValueListGUID {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueListValue.SubValueListGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubValueListGUID\' in table \'BindingValueListValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueListValue.SubValueListGUIDColumn] = value;
                }
            }
            
            public string ExcludeGUIDs {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueListValue.ExcludeGUIDsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExcludeGUIDs\' in table \'BindingValueListValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueListValue.ExcludeGUIDsColumn] = value;
                }
            }
            
            public string Index {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueListValue.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'BindingValueListValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueListValue.IndexColumn] = value;
                }
            }
            
            public string Language {
                get {
                    try {
                        return ((string)(this[this.tableBindingValueListValue.LanguageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Language\' in table \'BindingValueListValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBindingValueListValue.LanguageColumn] = value;
                }
            }
            
            public bool IsValueListGUIDNull() {
                return this.IsNull(this.tableBindingValueListValue.ValueListGUIDColumn);
            }
            
            public bool IsValueListValueGUIDNull() {
                return this.IsNull(this.tableBindingValueListValue.ValueListValueGUIDColumn);
            }
            
            public bool IsDisplayNameNull() {
                return this.IsNull(this.tableBindingValueListValue.DisplayNameColumn);
            }
            
            public bool IsValueNull() {
                return this.IsNull(this.tableBindingValueListValue.ValueColumn);
            }
            
            public bool IsSubValueListGUIDNull() {
                return this.IsNull(this.tableBindingValueListValue.SubValueListGUIDColumn);
            }
            
            public bool IsExcludeGUIDsNull() {
                return this.IsNull(this.tableBindingValueListValue.ExcludeGUIDsColumn);
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tableBindingValueListValue.IndexColumn);
            }
            
            public bool IsLanguageNull() {
                return this.IsNull(this.tableBindingValueListValue.LanguageColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class BindingValueListValueRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CADExtensionsDataTable : global::System.Data.TypedTableBase<CADExtensionsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnFileGUID;
            
            private global::System.Data.DataColumn columnSoftwareVersion;
            
            public CADExtensionsDataTable() {
                this.TableName = "CADExtensions";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn FileGUIDColumn {
                get {
                    return this.columnFileGUID;
                }
            }
            
            public global::System.Data.DataColumn SoftwareVersionColumn {
                get {
                    return this.columnSoftwareVersion;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                CADExtensionsDataTable cln = ((CADExtensionsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new CADExtensionsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnFileGUID = base.Columns["FileGUID"];
                this.columnSoftwareVersion = base.Columns["SoftwareVersion"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnFileGUID = new global::System.Data.DataColumn("FileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileGUID);
                this.columnSoftwareVersion = new global::System.Data.DataColumn("SoftwareVersion", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSoftwareVersion);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CADExtensionsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(CADExtensionsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CADExtensionsRow : global::System.Data.DataRow {
            
            private CADExtensionsDataTable tableCADExtensions;
            
            internal CADExtensionsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCADExtensions = ((CADExtensionsDataTable)(this.Table));
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableCADExtensions.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'CADExtensions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCADExtensions.NameColumn] = value;
                }
            }
            
            public string FileGUID {
                get {
                    try {
                        return ((string)(this[this.tableCADExtensions.FileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FileGUID\' in table \'CADExtensions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCADExtensions.FileGUIDColumn] = value;
                }
            }
            
            public decimal SoftwareVersion {
                get {
                    try {
                        return ((decimal)(this[this.tableCADExtensions.SoftwareVersionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SoftwareVersion\' in table \'CADExtensions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCADExtensions.SoftwareVersionColumn] = value;
                }
            }
            
            public bool IsSoftwareVersionNull() {
                return this.IsNull(this.tableCADExtensions.SoftwareVersionColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CADExtensionsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CatalogPropertiesRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CatalogsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CategoriesDataTable : global::System.Data.TypedTableBase<CategoriesRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnParentCategoryGUID;
            
            private global::System.Data.DataColumn columnIndex;
            
            private global::System.Data.DataColumn columnCADPlatforms;
            
            private global::System.Data.DataColumn columnCADPlatformsUpdateEnabled;
            
            private global::System.Data.DataColumn columnHTMLFileGUID;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnDisablePropertyInheriting;
            
            private global::System.Data.DataColumn columnDisplaySubItemsAsPage;
            
            private global::System.Data.DataColumn columnIsDivider;
            
            private global::System.Data.DataColumn columnShowAttachments;
            
            private global::System.Data.DataColumn columnExcludeFromWebView;
            
            private global::System.Data.DataColumn columnExcludeFromNewUI;
            
            private global::System.Data.DataColumn columnExcludeFromLanguages;
            
            private global::System.Data.DataColumn columnHideInTreeView;
            
            private global::System.Data.DataColumn columnConfigurationSaveEnabled;
            
            private global::System.Data.DataColumn columnUsingTemplates;
            
            private global::System.Data.DataColumn columnTextInDXF;
            
            public CategoriesDataTable() {
                this.TableName = "Categories";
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
            
            public global::System.Data.DataColumn ParentCategoryGUIDColumn {
                get {
                    return this.columnParentCategoryGUID;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public global::System.Data.DataColumn CADPlatformsColumn {
                get {
                    return this.columnCADPlatforms;
                }
            }
            
            public global::System.Data.DataColumn CADPlatformsUpdateEnabledColumn {
                get {
                    return this.columnCADPlatformsUpdateEnabled;
                }
            }
            
            public global::System.Data.DataColumn HTMLFileGUIDColumn {
                get {
                    return this.columnHTMLFileGUID;
                }
            }
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn DisablePropertyInheritingColumn {
                get {
                    return this.columnDisablePropertyInheriting;
                }
            }
            
            public global::System.Data.DataColumn DisplaySubItemsAsPageColumn {
                get {
                    return this.columnDisplaySubItemsAsPage;
                }
            }
            
            public global::System.Data.DataColumn IsDividerColumn {
                get {
                    return this.columnIsDivider;
                }
            }
            
            public global::System.Data.DataColumn ShowAttachmentsColumn {
                get {
                    return this.columnShowAttachments;
                }
            }
            
            public global::System.Data.DataColumn ExcludeFromWebViewColumn {
                get {
                    return this.columnExcludeFromWebView;
                }
            }
            
            public global::System.Data.DataColumn ExcludeFromNewUIColumn {
                get {
                    return this.columnExcludeFromNewUI;
                }
            }
            
            public global::System.Data.DataColumn ExcludeFromLanguagesColumn {
                get {
                    return this.columnExcludeFromLanguages;
                }
            }
            
            public global::System.Data.DataColumn HideInTreeViewColumn {
                get {
                    return this.columnHideInTreeView;
                }
            }
            
            public global::System.Data.DataColumn ConfigurationSaveEnabledColumn {
                get {
                    return this.columnConfigurationSaveEnabled;
                }
            }
            
            public global::System.Data.DataColumn UsingTemplatesColumn {
                get {
                    return this.columnUsingTemplates;
                }
            }
            
            public global::System.Data.DataColumn TextInDXFColumn {
                get {
                    return this.columnTextInDXF;
                }
            }
            
            public CategoriesRow this[int index] {
                get {
                    return ((CategoriesRow)(this.Rows[index]));
                }
            }
            
            public void AddCategoriesRow(CategoriesRow row) {
                this.Rows.Add(row);
            }
            
            public CategoriesRow FindByGUID(string GUID) {
                return ((CategoriesRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                CategoriesDataTable cln = ((CategoriesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new CategoriesDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnParentCategoryGUID = base.Columns["ParentCategoryGUID"];
                this.columnIndex = base.Columns["Index"];
                this.columnCADPlatforms = base.Columns["CADPlatforms"];
                this.columnCADPlatformsUpdateEnabled = base.Columns["CADPlatformsUpdateEnabled"];
                this.columnHTMLFileGUID = base.Columns["HTMLFileGUID"];
                this.columnDescription = base.Columns["Description"];
                this.columnDisablePropertyInheriting = base.Columns["DisablePropertyInheriting"];
                this.columnDisplaySubItemsAsPage = base.Columns["DisplaySubItemsAsPage"];
                this.columnIsDivider = base.Columns["IsDivider"];
                this.columnShowAttachments = base.Columns["ShowAttachments"];
                this.columnExcludeFromWebView = base.Columns["ExcludeFromWebView"];
                this.columnExcludeFromNewUI = base.Columns["ExcludeFromNewUI"];
                this.columnExcludeFromLanguages = base.Columns["ExcludeFromLanguages"];
                this.columnHideInTreeView = base.Columns["HideInTreeView"];
                this.columnConfigurationSaveEnabled = base.Columns["ConfigurationSaveEnabled"];
                this.columnUsingTemplates = base.Columns["UsingTemplates"];
                this.columnTextInDXF = base.Columns["TextInDXF"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnParentCategoryGUID = new global::System.Data.DataColumn("ParentCategoryGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentCategoryGUID);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnCADPlatforms = new global::System.Data.DataColumn("CADPlatforms", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCADPlatforms);
                this.columnCADPlatformsUpdateEnabled = new global::System.Data.DataColumn("CADPlatformsUpdateEnabled", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCADPlatformsUpdateEnabled);
                this.columnHTMLFileGUID = new global::System.Data.DataColumn("HTMLFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTMLFileGUID);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnDisablePropertyInheriting = new global::System.Data.DataColumn("DisablePropertyInheriting", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisablePropertyInheriting);
                this.columnDisplaySubItemsAsPage = new global::System.Data.DataColumn("DisplaySubItemsAsPage", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplaySubItemsAsPage);
                this.columnIsDivider = new global::System.Data.DataColumn("IsDivider", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDivider);
                this.columnShowAttachments = new global::System.Data.DataColumn("ShowAttachments", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShowAttachments);
                this.columnExcludeFromWebView = new global::System.Data.DataColumn("ExcludeFromWebView", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExcludeFromWebView);
                this.columnExcludeFromNewUI = new global::System.Data.DataColumn("ExcludeFromNewUI", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExcludeFromNewUI);
                this.columnExcludeFromLanguages = new global::System.Data.DataColumn("ExcludeFromLanguages", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExcludeFromLanguages);
                this.columnHideInTreeView = new global::System.Data.DataColumn("HideInTreeView", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHideInTreeView);
                this.columnConfigurationSaveEnabled = new global::System.Data.DataColumn("ConfigurationSaveEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfigurationSaveEnabled);
                this.columnUsingTemplates = new global::System.Data.DataColumn("UsingTemplates", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUsingTemplates);
                this.columnTextInDXF = new global::System.Data.DataColumn("TextInDXF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTextInDXF);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CategoriesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(CategoriesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CategoriesRow : global::System.Data.DataRow {
            
            private CategoriesDataTable tableCategories;
            
            internal CategoriesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCategories = ((CategoriesDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableCategories.GUIDColumn]));
                }
                set {
                    this[this.tableCategories.GUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableCategories.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.NameColumn] = value;
                }
            }
            
            public string ParentCategoryGUID {
                get {
                    try {
                        return ((string)(this[this.tableCategories.ParentCategoryGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentCategoryGUID\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.ParentCategoryGUIDColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableCategories.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.IndexColumn] = value;
                }
            }
            
            public int CADPlatforms {
                get {
                    try {
                        return ((int)(this[this.tableCategories.CADPlatformsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CADPlatforms\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.CADPlatformsColumn] = value;
                }
            }
            
            public int CADPlatformsUpdateEnabled {
                get {
                    try {
                        return ((int)(this[this.tableCategories.CADPlatformsUpdateEnabledColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CADPlatformsUpdateEnabled\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.CADPlatformsUpdateEnabledColumn] = value;
                }
            }
            
            public string HTMLFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableCategories.HTMLFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HTMLFileGUID\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.HTMLFileGUIDColumn] = value;
                }
            }
            
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableCategories.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.DescriptionColumn] = value;
                }
            }
            
            public bool DisablePropertyInheriting {
                get {
                    try {
                        return ((bool)(this[this.tableCategories.DisablePropertyInheritingColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisablePropertyInheriting\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.DisablePropertyInheritingColumn] = value;
                }
            }
            
            public bool DisplaySubItemsAsPage {
                get {
                    try {
                        return ((bool)(this[this.tableCategories.DisplaySubItemsAsPageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplaySubItemsAsPage\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.DisplaySubItemsAsPageColumn] = value;
                }
            }
            
            public bool IsDivider {
                get {
                    try {
                        return ((bool)(this[this.tableCategories.IsDividerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsDivider\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.IsDividerColumn] = value;
                }
            }
            
            public bool ShowAttachments {
                get {
                    try {
                        return ((bool)(this[this.tableCategories.ShowAttachmentsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ShowAttachments\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.ShowAttachmentsColumn] = value;
                }
            }
            
            public bool ExcludeFromWebView {
                get {
                    try {
                        return ((bool)(this[this.tableCategories.ExcludeFromWebViewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExcludeFromWebView\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.ExcludeFromWebViewColumn] = value;
                }
            }
            
            public bool ExcludeFromNewUI {
                get {
                    try {
                        return ((bool)(this[this.tableCategories.ExcludeFromNewUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExcludeFromNewUI\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.ExcludeFromNewUIColumn] = value;
                }
            }
            
            public string ExcludeFromLanguages {
                get {
                    try {
                        return ((string)(this[this.tableCategories.ExcludeFromLanguagesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExcludeFromLanguages\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.ExcludeFromLanguagesColumn] = value;
                }
            }
            
            public bool HideInTreeView {
                get {
                    try {
                        return ((bool)(this[this.tableCategories.HideInTreeViewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HideInTreeView\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.HideInTreeViewColumn] = value;
                }
            }
            
            public bool ConfigurationSaveEnabled {
                get {
                    try {
                        return ((bool)(this[this.tableCategories.ConfigurationSaveEnabledColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConfigurationSaveEnabled\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.ConfigurationSaveEnabledColumn] = value;
                }
            }
            
            public bool UsingTemplates {
                get {
                    try {
                        return ((bool)(this[this.tableCategories.UsingTemplatesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UsingTemplates\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.UsingTemplatesColumn] = value;
                }
            }
            
            public string TextInDXF {
                get {
                    try {
                        return ((string)(this[this.tableCategories.TextInDXFColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TextInDXF\' in table \'Categories\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCategories.TextInDXFColumn] = value;
                }
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableCategories.NameColumn);
            }
            
            public bool IsParentCategoryGUIDNull() {
                return this.IsNull(this.tableCategories.ParentCategoryGUIDColumn);
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tableCategories.IndexColumn);
            }
            
            public bool IsCADPlatformsNull() {
                return this.IsNull(this.tableCategories.CADPlatformsColumn);
            }
            
            public bool IsCADPlatformsUpdateEnabledNull() {
                return this.IsNull(this.tableCategories.CADPlatformsUpdateEnabledColumn);
            }
            
            public bool IsHTMLFileGUIDNull() {
                return this.IsNull(this.tableCategories.HTMLFileGUIDColumn);
            }
            
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableCategories.DescriptionColumn);
            }
            
            public bool IsDisablePropertyInheritingNull() {
                return this.IsNull(this.tableCategories.DisablePropertyInheritingColumn);
            }
            
            public bool IsDisplaySubItemsAsPageNull() {
                return this.IsNull(this.tableCategories.DisplaySubItemsAsPageColumn);
            }
            
            public bool IsIsDividerNull() {
                return this.IsNull(this.tableCategories.IsDividerColumn);
            }
            
            public bool IsShowAttachmentsNull() {
                return this.IsNull(this.tableCategories.ShowAttachmentsColumn);
            }
            
            public bool IsExcludeFromWebViewNull() {
                return this.IsNull(this.tableCategories.ExcludeFromWebViewColumn);
            }
            
            public bool IsExcludeFromNewUINull() {
                return this.IsNull(this.tableCategories.ExcludeFromNewUIColumn);
            }
            
            public bool IsExcludeFromLanguagesNull() {
                return this.IsNull(this.tableCategories.ExcludeFromLanguagesColumn);
            }
            
            public bool IsHideInTreeViewNull() {
                return this.IsNull(this.tableCategories.HideInTreeViewColumn);
            }
            
            public bool IsConfigurationSaveEnabledNull() {
                return this.IsNull(this.tableCategories.ConfigurationSaveEnabledColumn);
            }
            
            public bool IsUsingTemplatesNull() {
                return this.IsNull(this.tableCategories.UsingTemplatesColumn);
            }
            
            public bool IsTextInDXFNull() {
                return this.IsNull(this.tableCategories.TextInDXFColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CategoriesRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ClassificationBindingsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ContactFieldsDataTable : global::System.Data.TypedTableBase<ContactFieldsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnContactGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnValue;
            
            private global::System.Data.DataColumn columnValueTypeGUID;
            
            private global::System.Data.DataColumn columnIcon;
            
            private global::System.Data.DataColumn columnIndex;
            
            public ContactFieldsDataTable() {
                this.TableName = "ContactFields";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn ContactGUIDColumn {
                get {
                    return this.columnContactGUID;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn ValueColumn {
                get {
                    return this.columnValue;
                }
            }
            
            public global::System.Data.DataColumn ValueTypeGUIDColumn {
                get {
                    return this.columnValueTypeGUID;
                }
            }
            
            public global::System.Data.DataColumn IconColumn {
                get {
                    return this.columnIcon;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                ContactFieldsDataTable cln = ((ContactFieldsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ContactFieldsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnContactGUID = base.Columns["ContactGUID"];
                this.columnName = base.Columns["Name"];
                this.columnValue = base.Columns["Value"];
                this.columnValueTypeGUID = base.Columns["ValueTypeGUID"];
                this.columnIcon = base.Columns["Icon"];
                this.columnIndex = base.Columns["Index"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnContactGUID = new global::System.Data.DataColumn("ContactGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnContactGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnValue = new global::System.Data.DataColumn("Value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue);
                this.columnValueTypeGUID = new global::System.Data.DataColumn("ValueTypeGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValueTypeGUID);
                this.columnIcon = new global::System.Data.DataColumn("Icon", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIcon);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ContactFieldsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ContactFieldsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ContactFieldsRow : global::System.Data.DataRow {
            
            private ContactFieldsDataTable tableContactFields;
            
            internal ContactFieldsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableContactFields = ((ContactFieldsDataTable)(this.Table));
            }
            
            public string ContactGUID {
                get {
                    try {
                        return ((string)(this[this.tableContactFields.ContactGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ContactGUID\' in table \'ContactFields\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContactFields.ContactGUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableContactFields.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'ContactFields\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContactFields.NameColumn] = value;
                }
            }
            
            public string Value {
                get {
                    try {
                        return ((string)(this[this.tableContactFields.ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Value\' in table \'ContactFields\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContactFields.ValueColumn] = value;
                }
            }
            
            public string ValueTypeGUID {
                get {
                    try {
                        return ((string)(this[this.tableContactFields.ValueTypeGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValueTypeGUID\' in table \'ContactFields\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContactFields.ValueTypeGUIDColumn] = value;
                }
            }
            
            public string Icon {
                get {
                    try {
                        return ((string)(this[this.tableContactFields.IconColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Icon\' in table \'ContactFields\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContactFields.IconColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableContactFields.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'ContactFields\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContactFields.IndexColumn] = value;
                }
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableContactFields.NameColumn);
            }
            
            public bool IsValueNull() {
                return this.IsNull(this.tableContactFields.ValueColumn);
            }
            
            public bool IsValueTypeGUIDNull() {
                return this.IsNull(this.tableContactFields.ValueTypeGUIDColumn);
            }
            
            public bool IsIconNull() {
                return this.IsNull(this.tableContactFields.IconColumn);
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tableContactFields.IndexColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ContactFieldsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ContactPageDataTable : global::System.Data.TypedTableBase<ContactPageRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnType;
            
            public ContactPageDataTable() {
                this.TableName = "ContactPage";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                ContactPageDataTable cln = ((ContactPageDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ContactPageDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnDescription = base.Columns["Description"];
                this.columnType = base.Columns["Type"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ContactPageRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ContactPageRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ContactPageRow : global::System.Data.DataRow {
            
            private ContactPageDataTable tableContactPage;
            
            internal ContactPageRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableContactPage = ((ContactPageDataTable)(this.Table));
            }
            
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableContactPage.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'ContactPage\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContactPage.DescriptionColumn] = value;
                }
            }
            
            public string Type {
                get {
                    try {
                        return ((string)(this[this.tableContactPage.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'ContactPage\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContactPage.TypeColumn] = value;
                }
            }
            
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableContactPage.DescriptionColumn);
            }
            
            public bool IsTypeNull() {
                return this.IsNull(this.tableContactPage.TypeColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ContactPageRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ContactsDataTable : global::System.Data.TypedTableBase<ContactsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnHeader;
            
            private global::System.Data.DataColumn columnLocalization;
            
            private global::System.Data.DataColumn columnIndex;
            
            public ContactsDataTable() {
                this.TableName = "Contacts";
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
            
            public global::System.Data.DataColumn HeaderColumn {
                get {
                    return this.columnHeader;
                }
            }
            
            public global::System.Data.DataColumn LocalizationColumn {
                get {
                    return this.columnLocalization;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                ContactsDataTable cln = ((ContactsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ContactsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnHeader = base.Columns["Header"];
                this.columnLocalization = base.Columns["Localization"];
                this.columnIndex = base.Columns["Index"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnHeader = new global::System.Data.DataColumn("Header", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeader);
                this.columnLocalization = new global::System.Data.DataColumn("Localization", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLocalization);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ContactsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ContactsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ContactsRow : global::System.Data.DataRow {
            
            private ContactsDataTable tableContacts;
            
            internal ContactsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableContacts = ((ContactsDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableContacts.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'Contacts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContacts.GUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableContacts.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Contacts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContacts.NameColumn] = value;
                }
            }
            
            public string Header {
                get {
                    try {
                        return ((string)(this[this.tableContacts.HeaderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Header\' in table \'Contacts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContacts.HeaderColumn] = value;
                }
            }
            
            public string Localization {
                get {
                    try {
                        return ((string)(this[this.tableContacts.LocalizationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Localization\' in table \'Contacts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContacts.LocalizationColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableContacts.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'Contacts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableContacts.IndexColumn] = value;
                }
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableContacts.NameColumn);
            }
            
            public bool IsHeaderNull() {
                return this.IsNull(this.tableContacts.HeaderColumn);
            }
            
            public bool IsLocalizationNull() {
                return this.IsNull(this.tableContacts.LocalizationColumn);
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tableContacts.IndexColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ContactsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class FilesDataTable : global::System.Data.TypedTableBase<FilesRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnFilename;
            
            private global::System.Data.DataColumn columnMD5Hash;
            
            private global::System.Data.DataColumn columnFileSize;
            
            private global::System.Data.DataColumn columnFolderGUID;
            
            public FilesDataTable() {
                this.TableName = "Files";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn FilenameColumn {
                get {
                    return this.columnFilename;
                }
            }
            
            public global::System.Data.DataColumn MD5HashColumn {
                get {
                    return this.columnMD5Hash;
                }
            }
            
            public global::System.Data.DataColumn FolderGUIDColumn {
                get {
                    return this.columnFolderGUID;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public FilesRow AddFilesRow(string GUID, string Filename, string MD5Hash, long FileSize, string FolderGUID) {
                FilesRow rowFilesRow = ((FilesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        GUID, Filename, MD5Hash, FileSize, FolderGUID};
                rowFilesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowFilesRow);
                return rowFilesRow;
            }
            
            public FilesRow FindByGUID(string GUID) {
                return ((FilesRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                FilesDataTable cln = ((FilesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new FilesDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnFilename = base.Columns["Filename"];
                this.columnMD5Hash = base.Columns["MD5Hash"];
                this.columnFileSize = base.Columns["FileSize"];
                this.columnFolderGUID = base.Columns["FolderGUID"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnFilename = new global::System.Data.DataColumn("Filename", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilename);
                this.columnMD5Hash = new global::System.Data.DataColumn("MD5Hash", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMD5Hash);
                this.columnFileSize = new global::System.Data.DataColumn("FileSize", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileSize);
                this.columnFolderGUID = new global::System.Data.DataColumn("FolderGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFolderGUID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FilesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(FilesRow);
            }
            
            public void RemoveFilesRow(FilesRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class FilesRow : global::System.Data.DataRow {
            
            private FilesDataTable tableFiles;
            
            internal FilesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFiles = ((FilesDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableFiles.GUIDColumn]));
                }
                set {
                    this[this.tableFiles.GUIDColumn] = value;
                }
            }
            
            public string Filename {
                get {
                    try {
                        return ((string)(this[this.tableFiles.FilenameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Filename\' in table \'Files\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFiles.FilenameColumn] = value;
                }
            }
            
            public string MD5Hash {
                get {
                    try {
                        return ((string)(this[this.tableFiles.MD5HashColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MD5Hash\' in table \'Files\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFiles.MD5HashColumn] = value;
                }
            }
            
            public string FolderGUID {
                get {
                    try {
                        return ((string)(this[this.tableFiles.FolderGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FolderGUID\' in table \'Files\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFiles.FolderGUIDColumn] = value;
                }
            }
            
            public bool IsFilenameNull() {
                return this.IsNull(this.tableFiles.FilenameColumn);
            }
            
            public bool IsFolderGUIDNull() {
                return this.IsNull(this.tableFiles.FolderGUIDColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class FilesRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class FilterBindingDataTable : global::System.Data.TypedTableBase<FilterBindingRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnTargetGUID;
            
            private global::System.Data.DataColumn columnBindingGUIDs;
            
            private global::System.Data.DataColumn columnHashCode;
            
            public FilterBindingDataTable() {
                this.TableName = "FilterBinding";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn TargetGUIDColumn {
                get {
                    return this.columnTargetGUID;
                }
            }
            
            public global::System.Data.DataColumn BindingGUIDsColumn {
                get {
                    return this.columnBindingGUIDs;
                }
            }
            
            public global::System.Data.DataColumn HashCodeColumn {
                get {
                    return this.columnHashCode;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                FilterBindingDataTable cln = ((FilterBindingDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new FilterBindingDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnTargetGUID = base.Columns["TargetGUID"];
                this.columnBindingGUIDs = base.Columns["BindingGUIDs"];
                this.columnHashCode = base.Columns["HashCode"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnTargetGUID = new global::System.Data.DataColumn("TargetGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTargetGUID);
                this.columnBindingGUIDs = new global::System.Data.DataColumn("BindingGUIDs", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBindingGUIDs);
                this.columnHashCode = new global::System.Data.DataColumn("HashCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHashCode);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FilterBindingRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(FilterBindingRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class FilterBindingRow : global::System.Data.DataRow {
            
            private FilterBindingDataTable tableFilterBinding;
            
            internal FilterBindingRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFilterBinding = ((FilterBindingDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableFilterBinding.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'FilterBinding\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterBinding.GUIDColumn] = value;
                }
            }
            
            public string TargetGUID {
                get {
                    try {
                        return ((string)(this[this.tableFilterBinding.TargetGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TargetGUID\' in table \'FilterBinding\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterBinding.TargetGUIDColumn] = value;
                }
            }
            
            public string BindingGUIDs {
                get {
                    try {
                        return ((string)(this[this.tableFilterBinding.BindingGUIDsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BindingGUIDs\' in table \'FilterBinding\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterBinding.BindingGUIDsColumn] = value;
                }
            }
            
            public string HashCode {
                get {
                    try {
                        return ((string)(this[this.tableFilterBinding.HashCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HashCode\' in table \'FilterBinding\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterBinding.HashCodeColumn] = value;
                }
            }
            
            public bool IsTargetGUIDNull() {
                return this.IsNull(this.tableFilterBinding.TargetGUIDColumn);
            }
            
            public bool IsBindingGUIDsNull() {
                return this.IsNull(this.tableFilterBinding.BindingGUIDsColumn);
            }
            
            public bool IsHashCodeNull() {
                return this.IsNull(this.tableFilterBinding.HashCodeColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class FilterBindingRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class FoldersDataTable : global::System.Data.TypedTableBase<FoldersRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnParentFolderGUID;
            
            public FoldersDataTable() {
                this.TableName = "Folders";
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
            
            public global::System.Data.DataColumn ParentFolderGUIDColumn {
                get {
                    return this.columnParentFolderGUID;
                }
            }
            
            public FoldersRow AddFoldersRow(string GUID, string Name, string ParentFolderGUID) {
                FoldersRow rowFoldersRow = ((FoldersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        GUID, Name, ParentFolderGUID};
                rowFoldersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowFoldersRow);
                return rowFoldersRow;
            }
            
            public FoldersRow FindByGUID(string GUID) {
                return ((FoldersRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                FoldersDataTable cln = ((FoldersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new FoldersDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnParentFolderGUID = base.Columns["ParentFolderGUID"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnParentFolderGUID = new global::System.Data.DataColumn("ParentFolderGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentFolderGUID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FoldersRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(FoldersRow);
            }
            
            public void RemoveFoldersRow(FoldersRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class FoldersRow : global::System.Data.DataRow {
            
            private FoldersDataTable tableFolders;
            
            internal FoldersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFolders = ((FoldersDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableFolders.GUIDColumn]));
                }
                set {
                    this[this.tableFolders.GUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableFolders.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Folders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFolders.NameColumn] = value;
                }
            }
            
            public string ParentFolderGUID {
                get {
                    try {
                        return ((string)(this[this.tableFolders.ParentFolderGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentFolderGUID\' in table \'Folders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFolders.ParentFolderGUIDColumn] = value;
                }
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableFolders.NameColumn);
            }
            
            public bool IsParentFolderGUIDNull() {
                return this.IsNull(this.tableFolders.ParentFolderGUIDColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class FoldersRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class GroupBindingsDataTable : global::System.Data.TypedTableBase<GroupBindingsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnGroupGUID;
            
            private global::System.Data.DataColumn columnItemGUID;
            
            public GroupBindingsDataTable() {
                this.TableName = "GroupBindings";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GroupGUIDColumn {
                get {
                    return this.columnGroupGUID;
                }
            }
            
            public global::System.Data.DataColumn ItemGUIDColumn {
                get {
                    return this.columnItemGUID;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                GroupBindingsDataTable cln = ((GroupBindingsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new GroupBindingsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnGroupGUID = base.Columns["GroupGUID"];
                this.columnItemGUID = base.Columns["ItemGUID"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnGroupGUID = new global::System.Data.DataColumn("GroupGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGroupGUID);
                this.columnItemGUID = new global::System.Data.DataColumn("ItemGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnItemGUID);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new GroupBindingsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(GroupBindingsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class GroupBindingsRow : global::System.Data.DataRow {
            
            private GroupBindingsDataTable tableGroupBindings;
            
            internal GroupBindingsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableGroupBindings = ((GroupBindingsDataTable)(this.Table));
            }
            
            public string GroupGUID {
                get {
                    try {
                        return ((string)(this[this.tableGroupBindings.GroupGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GroupGUID\' in table \'GroupBindings\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGroupBindings.GroupGUIDColumn] = value;
                }
            }
            
            public string ItemGUID {
                get {
                    try {
                        return ((string)(this[this.tableGroupBindings.ItemGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ItemGUID\' in table \'GroupBindings\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGroupBindings.ItemGUIDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class GroupBindingsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class GroupsDataTable : global::System.Data.TypedTableBase<GroupsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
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
            
            public GroupsRow FindByGUID(string GUID) {
                return ((GroupsRow)(this.Rows.Find(new object[] {
                            GUID})));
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
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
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
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class GroupsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ItemExtensionsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ItemsDataTable : global::System.Data.TypedTableBase<ItemsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnParentCategoryGUID;
            
            private global::System.Data.DataColumn columnHTMLFileGUID;
            
            private global::System.Data.DataColumn columnIndex;
            
            private global::System.Data.DataColumn columnCADPlatforms;
            
            private global::System.Data.DataColumn columnDescriptionFromStructuralLayers;
            
            private global::System.Data.DataColumn columnMaterialGUID;
            
            private global::System.Data.DataColumn columnUnitGUID;
            
            private global::System.Data.DataColumn columnFileNameFilter;
            
            private global::System.Data.DataColumn columnExcludeFromWebView;
            
            private global::System.Data.DataColumn columnExcludeFromLanguages;
            
            private global::System.Data.DataColumn columnTextInDXF;
            
            private global::System.Data.DataColumn columnThumbnailImageFileGUID;
            
            private global::System.Data.DataColumn columnHideInTreeView;
            
            private global::System.Data.DataColumn columnHugePreview;
            
            private global::System.Data.DataColumn columnConfigurationSaveEnabled;
            
            private global::System.Data.DataColumn columnUsingTemplates;
            
            private global::System.Data.DataColumn columnCADPlatformsUpdateEnabled;
            
            private global::System.Data.DataColumn columnExcludeFromNewUI;
            
            private global::System.Data.DataColumn columnIsDivider;
            
            public ItemsDataTable() {
                this.TableName = "Items";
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
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn ParentCategoryGUIDColumn {
                get {
                    return this.columnParentCategoryGUID;
                }
            }
            
            public global::System.Data.DataColumn HTMLFileGUIDColumn {
                get {
                    return this.columnHTMLFileGUID;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public global::System.Data.DataColumn CADPlatformsColumn {
                get {
                    return this.columnCADPlatforms;
                }
            }
            
            public global::System.Data.DataColumn DescriptionFromStructuralLayersColumn {
                get {
                    return this.columnDescriptionFromStructuralLayers;
                }
            }
            
            public global::System.Data.DataColumn MaterialGUIDColumn {
                get {
                    return this.columnMaterialGUID;
                }
            }
            
            public global::System.Data.DataColumn UnitGUIDColumn {
                get {
                    return this.columnUnitGUID;
                }
            }
            
            public global::System.Data.DataColumn FileNameFilterColumn {
                get {
                    return this.columnFileNameFilter;
                }
            }
            
            public global::System.Data.DataColumn ExcludeFromWebViewColumn {
                get {
                    return this.columnExcludeFromWebView;
                }
            }
            
            public global::System.Data.DataColumn ExcludeFromLanguagesColumn {
                get {
                    return this.columnExcludeFromLanguages;
                }
            }
            
            public global::System.Data.DataColumn TextInDXFColumn {
                get {
                    return this.columnTextInDXF;
                }
            }
            
            public global::System.Data.DataColumn HideInTreeViewColumn {
                get {
                    return this.columnHideInTreeView;
                }
            }
            
            public global::System.Data.DataColumn HugePreviewColumn {
                get {
                    return this.columnHugePreview;
                }
            }
            
            public global::System.Data.DataColumn ConfigurationSaveEnabledColumn {
                get {
                    return this.columnConfigurationSaveEnabled;
                }
            }
            
            public global::System.Data.DataColumn UsingTemplatesColumn {
                get {
                    return this.columnUsingTemplates;
                }
            }
            
            public global::System.Data.DataColumn CADPlatformsUpdateEnabledColumn {
                get {
                    return this.columnCADPlatformsUpdateEnabled;
                }
            }
            
            public global::System.Data.DataColumn ExcludeFromNewUIColumn {
                get {
                    return this.columnExcludeFromNewUI;
                }
            }
            
            public ItemsRow AddItemsRow(string GUID, string Name, string Description, string ParentCategoryGUID, string HTMLFileGUID, int Index, int CADPlatforms, bool DescriptionFromStructuralLayers, string MaterialGUID, string UnitGUID, string FileNameFilter, bool ExcludeFromWebView, string ExcludeFromLanguages, string TextInDXF, string ThumbnailImageFileGUID, bool HideInTreeView, bool HugePreview, bool ConfigurationSaveEnabled, bool UsingTemplates, int CADPlatformsUpdateEnabled, bool ExcludeFromNewUI, bool IsDivider) {
                ItemsRow rowItemsRow = ((ItemsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        GUID, Name, Description, ParentCategoryGUID, HTMLFileGUID, Index, CADPlatforms, DescriptionFromStructuralLayers, MaterialGUID, UnitGUID, FileNameFilter, ExcludeFromWebView, ExcludeFromLanguages, TextInDXF, ThumbnailImageFileGUID, HideInTreeView, HugePreview, ConfigurationSaveEnabled, UsingTemplates, CADPlatformsUpdateEnabled, ExcludeFromNewUI, IsDivider};
                rowItemsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowItemsRow);
                return rowItemsRow;
            }
            
            public ItemsRow FindByGUID(string GUID) {
                return ((ItemsRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                ItemsDataTable cln = ((ItemsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ItemsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnParentCategoryGUID = base.Columns["ParentCategoryGUID"];
                this.columnHTMLFileGUID = base.Columns["HTMLFileGUID"];
                this.columnIndex = base.Columns["Index"];
                this.columnCADPlatforms = base.Columns["CADPlatforms"];
                this.columnDescriptionFromStructuralLayers = base.Columns["DescriptionFromStructuralLayers"];
                this.columnMaterialGUID = base.Columns["MaterialGUID"];
                this.columnUnitGUID = base.Columns["UnitGUID"];
                this.columnFileNameFilter = base.Columns["FileNameFilter"];
                this.columnExcludeFromWebView = base.Columns["ExcludeFromWebView"];
                this.columnExcludeFromLanguages = base.Columns["ExcludeFromLanguages"];
                this.columnTextInDXF = base.Columns["TextInDXF"];
                this.columnThumbnailImageFileGUID = base.Columns["ThumbnailImageFileGUID"];
                this.columnHideInTreeView = base.Columns["HideInTreeView"];
                this.columnHugePreview = base.Columns["HugePreview"];
                this.columnConfigurationSaveEnabled = base.Columns["ConfigurationSaveEnabled"];
                this.columnUsingTemplates = base.Columns["UsingTemplates"];
                this.columnCADPlatformsUpdateEnabled = base.Columns["CADPlatformsUpdateEnabled"];
                this.columnExcludeFromNewUI = base.Columns["ExcludeFromNewUI"];
                this.columnIsDivider = base.Columns["IsDivider"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnParentCategoryGUID = new global::System.Data.DataColumn("ParentCategoryGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentCategoryGUID);
                this.columnHTMLFileGUID = new global::System.Data.DataColumn("HTMLFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTMLFileGUID);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnCADPlatforms = new global::System.Data.DataColumn("CADPlatforms", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCADPlatforms);
                this.columnDescriptionFromStructuralLayers = new global::System.Data.DataColumn("DescriptionFromStructuralLayers", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescriptionFromStructuralLayers);
                this.columnMaterialGUID = new global::System.Data.DataColumn("MaterialGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaterialGUID);
                this.columnUnitGUID = new global::System.Data.DataColumn("UnitGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnitGUID);
                this.columnFileNameFilter = new global::System.Data.DataColumn("FileNameFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileNameFilter);
                this.columnExcludeFromWebView = new global::System.Data.DataColumn("ExcludeFromWebView", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExcludeFromWebView);
                this.columnExcludeFromLanguages = new global::System.Data.DataColumn("ExcludeFromLanguages", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExcludeFromLanguages);
                this.columnTextInDXF = new global::System.Data.DataColumn("TextInDXF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTextInDXF);
                this.columnThumbnailImageFileGUID = new global::System.Data.DataColumn("ThumbnailImageFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnThumbnailImageFileGUID);
                this.columnHideInTreeView = new global::System.Data.DataColumn("HideInTreeView", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHideInTreeView);
                this.columnHugePreview = new global::System.Data.DataColumn("HugePreview", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHugePreview);
                this.columnConfigurationSaveEnabled = new global::System.Data.DataColumn("ConfigurationSaveEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfigurationSaveEnabled);
                this.columnUsingTemplates = new global::System.Data.DataColumn("UsingTemplates", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUsingTemplates);
                this.columnCADPlatformsUpdateEnabled = new global::System.Data.DataColumn("CADPlatformsUpdateEnabled", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCADPlatformsUpdateEnabled);
                this.columnExcludeFromNewUI = new global::System.Data.DataColumn("ExcludeFromNewUI", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExcludeFromNewUI);
                this.columnIsDivider = new global::System.Data.DataColumn("IsDivider", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDivider);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ItemsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ItemsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ItemsRow : global::System.Data.DataRow {
            
            private ItemsDataTable tableItems;
            
            internal ItemsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableItems = ((ItemsDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableItems.GUIDColumn]));
                }
                set {
                    this[this.tableItems.GUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableItems.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.NameColumn] = value;
                }
            }
            
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableItems.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.DescriptionColumn] = value;
                }
            }
            
            public string ParentCategoryGUID {
                get {
                    try {
                        return ((string)(this[this.tableItems.ParentCategoryGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentCategoryGUID\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.ParentCategoryGUIDColumn] = value;
                }
            }
            
            public string HTMLFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableItems.HTMLFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HTMLFileGUID\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.HTMLFileGUIDColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableItems.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.IndexColumn] = value;
                }
            }
            
            public int CADPlatforms {
                get {
                    try {
                        return ((int)(this[this.tableItems.CADPlatformsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CADPlatforms\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.CADPlatformsColumn] = value;
                }
            }
            
            public bool DescriptionFromStructuralLayers {
                get {
                    try {
                        return ((bool)(this[this.tableItems.DescriptionFromStructuralLayersColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DescriptionFromStructuralLayers\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.DescriptionFromStructuralLayersColumn] = value;
                }
            }
            
            public string MaterialGUID {
                get {
                    try {
                        return ((string)(this[this.tableItems.MaterialGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaterialGUID\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.MaterialGUIDColumn] = value;
                }
            }
            
            public string UnitGUID {
                get {
                    try {
                        return ((string)(this[this.tableItems.UnitGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UnitGUID\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.UnitGUIDColumn] = value;
                }
            }
            
            public string FileNameFilter {
                get {
                    try {
                        return ((string)(this[this.tableItems.FileNameFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FileNameFilter\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.FileNameFilterColumn] = value;
                }
            }
            
            public bool ExcludeFromWebView {
                get {
                    try {
                        return ((bool)(this[this.tableItems.ExcludeFromWebViewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExcludeFromWebView\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.ExcludeFromWebViewColumn] = value;
                }
            }
            
            public string ExcludeFromLanguages {
                get {
                    try {
                        return ((string)(this[this.tableItems.ExcludeFromLanguagesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExcludeFromLanguages\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.ExcludeFromLanguagesColumn] = value;
                }
            }
            
            public string TextInDXF {
                get {
                    try {
                        return ((string)(this[this.tableItems.TextInDXFColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TextInDXF\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.TextInDXFColumn] = value;
                }
            }
            
            public bool HideInTreeView {
                get {
                    try {
                        return ((bool)(this[this.tableItems.HideInTreeViewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HideInTreeView\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.HideInTreeViewColumn] = value;
                }
            }
            
            public bool HugePreview {
                get {
                    try {
                        return ((bool)(this[this.tableItems.HugePreviewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HugePreview\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.HugePreviewColumn] = value;
                }
            }
            
            public bool ConfigurationSaveEnabled {
                get {
                    try {
                        return ((bool)(this[this.tableItems.ConfigurationSaveEnabledColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConfigurationSaveEnabled\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.ConfigurationSaveEnabledColumn] = value;
                }
            }
            
            public bool UsingTemplates {
                get {
                    try {
                        return ((bool)(this[this.tableItems.UsingTemplatesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UsingTemplates\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.UsingTemplatesColumn] = value;
                }
            }
            
            public int CADPlatformsUpdateEnabled {
                get {
                    try {
                        return ((int)(this[this.tableItems.CADPlatformsUpdateEnabledColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CADPlatformsUpdateEnabled\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.CADPlatformsUpdateEnabledColumn] = value;
                }
            }
            
            public bool ExcludeFromNewUI {
                get {
                    try {
                        return ((bool)(this[this.tableItems.ExcludeFromNewUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExcludeFromNewUI\' in table \'Items\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableItems.ExcludeFromNewUIColumn] = value;
                }
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableItems.NameColumn);
            }
            
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableItems.DescriptionColumn);
            }
            
            public bool IsParentCategoryGUIDNull() {
                return this.IsNull(this.tableItems.ParentCategoryGUIDColumn);
            }
            
            public bool IsHTMLFileGUIDNull() {
                return this.IsNull(this.tableItems.HTMLFileGUIDColumn);
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tableItems.IndexColumn);
            }
            
            public bool IsCADPlatformsNull() {
                return this.IsNull(this.tableItems.CADPlatformsColumn);
            }
            
            public bool IsDescriptionFromStructuralLayersNull() {
                return this.IsNull(this.tableItems.DescriptionFromStructuralLayersColumn);
            }
            
            public bool IsMaterialGUIDNull() {
                return this.IsNull(this.tableItems.MaterialGUIDColumn);
            }
            
            public bool IsUnitGUIDNull() {
                return this.IsNull(this.tableItems.UnitGUIDColumn);
            }
            
            public bool IsFileNameFilterNull() {
                return this.IsNull(this.tableItems.FileNameFilterColumn);
            }
            
            public bool IsExcludeFromWebViewNull() {
                return this.IsNull(this.tableItems.ExcludeFromWebViewColumn);
            }
            
            public bool IsExcludeFromLanguagesNull() {
                return this.IsNull(this.tableItems.ExcludeFromLanguagesColumn);
            }
            
            public bool IsTextInDXFNull() {
                return this.IsNull(this.tableItems.TextInDXFColumn);
            }
            
            public bool IsHideInTreeViewNull() {
                return this.IsNull(this.tableItems.HideInTreeViewColumn);
            }
            
            public bool IsHugePreviewNull() {
                return this.IsNull(this.tableItems.HugePreviewColumn);
            }
            
            public bool IsConfigurationSaveEnabledNull() {
                return this.IsNull(this.tableItems.ConfigurationSaveEnabledColumn);
            }
            
            public bool IsUsingTemplatesNull() {
                return this.IsNull(this.tableItems.UsingTemplatesColumn);
            }
            
            public bool IsCADPlatformsUpdateEnabledNull() {
                return this.IsNull(this.tableItems.CADPlatformsUpdateEnabledColumn);
            }
            
            public bool IsExcludeFromNewUINull() {
                return this.IsNull(this.tableItems.ExcludeFromNewUIColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ItemsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class LocalizationsDataTable : global::System.Data.TypedTableBase<LocalizationsRow> {
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDefaultLanguage;
            
            private global::System.Data.DataColumn columnIsGlobal;
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnIsNative;
            
            private global::System.Data.DataColumn columnIsReleased;
            
            public LocalizationsDataTable() {
                this.TableName = "Localizations";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn DefaultLanguageColumn {
                get {
                    return this.columnDefaultLanguage;
                }
            }
            
            public global::System.Data.DataColumn IsGlobalColumn {
                get {
                    return this.columnIsGlobal;
                }
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn IsNativeColumn {
                get {
                    return this.columnIsNative;
                }
            }
            
            public global::System.Data.DataColumn IsReleasedColumn {
                get {
                    return this.columnIsReleased;
                }
            }
            
            public LocalizationsRow AddLocalizationsRow(string Name, string DisplayName, bool DefaultLanguage, bool IsGlobal, string GUID, bool IsNative, bool IsReleased) {
                LocalizationsRow rowLocalizationsRow = ((LocalizationsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Name, DisplayName, DefaultLanguage, IsGlobal, GUID, IsNative, IsReleased};
                rowLocalizationsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowLocalizationsRow);
                return rowLocalizationsRow;
            }
            
            public override global::System.Data.DataTable Clone() {
                LocalizationsDataTable cln = ((LocalizationsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new LocalizationsDataTable();
            }
            
            internal void InitVars() {
                this.columnName = base.Columns["Name"];
                this.columnDisplayName = base.Columns["DisplayName"];
                this.columnDefaultLanguage = base.Columns["DefaultLanguage"];
                this.columnIsGlobal = base.Columns["IsGlobal"];
                this.columnGUID = base.Columns["GUID"];
                this.columnIsNative = base.Columns["IsNative"];
                this.columnIsReleased = base.Columns["IsReleased"];
            }
            
            private void InitClass() {
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDefaultLanguage = new global::System.Data.DataColumn("DefaultLanguage", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultLanguage);
                this.columnIsGlobal = new global::System.Data.DataColumn("IsGlobal", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsGlobal);
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnIsNative = new global::System.Data.DataColumn("IsNative", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsNative);
                this.columnIsReleased = new global::System.Data.DataColumn("IsReleased", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsReleased);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new LocalizationsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(LocalizationsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class LocalizationsRow : global::System.Data.DataRow {
            
            private LocalizationsDataTable tableLocalizations;
            
            internal LocalizationsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableLocalizations = ((LocalizationsDataTable)(this.Table));
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableLocalizations.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Localizations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLocalizations.NameColumn] = value;
                }
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableLocalizations.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'Localizations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLocalizations.DisplayNameColumn] = value;
                }
            }
            
            public bool DefaultLanguage {
                get {
                    try {
                        return ((bool)(this[this.tableLocalizations.DefaultLanguageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultLanguage\' in table \'Localizations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLocalizations.DefaultLanguageColumn] = value;
                }
            }
            
            public bool IsGlobal {
                get {
                    try {
                        return ((bool)(this[this.tableLocalizations.IsGlobalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsGlobal\' in table \'Localizations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLocalizations.IsGlobalColumn] = value;
                }
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableLocalizations.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'Localizations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLocalizations.GUIDColumn] = value;
                }
            }
            
            public bool IsNative {
                get {
                    try {
                        return ((bool)(this[this.tableLocalizations.IsNativeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsNative\' in table \'Localizations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLocalizations.IsNativeColumn] = value;
                }
            }
            
            public bool IsReleased {
                get {
                    try {
                        return ((bool)(this[this.tableLocalizations.IsReleasedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsReleased\' in table \'Localizations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableLocalizations.IsReleasedColumn] = value;
                }
            }
            
            public bool IsDefaultLanguageNull() {
                return this.IsNull(this.tableLocalizations.DefaultLanguageColumn);
            }
            
            public bool IsIsGlobalNull() {
                return this.IsNull(this.tableLocalizations.IsGlobalColumn);
            }
            
            public bool IsGUIDNull() {
                return this.IsNull(this.tableLocalizations.GUIDColumn);
            }
            
            public bool IsIsReleasedNull() {
                return this.IsNull(this.tableLocalizations.IsReleasedColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class LocalizationsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class MaterialsDataTable : global::System.Data.TypedTableBase<MaterialsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnDensity;
            
            private global::System.Data.DataColumn columnColor;
            
            public MaterialsDataTable() {
                this.TableName = "Materials";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DensityColumn {
                get {
                    return this.columnDensity;
                }
            }
            
            public global::System.Data.DataColumn ColorColumn {
                get {
                    return this.columnColor;
                }
            }
            
            public MaterialsRow FindByGUID(string GUID) {
                return ((MaterialsRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                MaterialsDataTable cln = ((MaterialsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new MaterialsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnDensity = base.Columns["Density"];
                this.columnColor = base.Columns["Color"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDensity = new global::System.Data.DataColumn("Density", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDensity);
                this.columnColor = new global::System.Data.DataColumn("Color", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColor);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MaterialsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(MaterialsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class MaterialsRow : global::System.Data.DataRow {
            
            private MaterialsDataTable tableMaterials;
            
            internal MaterialsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableMaterials = ((MaterialsDataTable)(this.Table));
            }
            
            public double Density {
                get {
                    try {
                        return ((double)(this[this.tableMaterials.DensityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Density\' in table \'Materials\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMaterials.DensityColumn] = value;
                }
            }
            
            public string Color {
                get {
                    try {
                        return ((string)(this[this.tableMaterials.ColorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Color\' in table \'Materials\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMaterials.ColorColumn] = value;
                }
            }
            
            public bool IsDensityNull() {
                return this.IsNull(this.tableMaterials.DensityColumn);
            }
            
            public bool IsColorNull() {
                return this.IsNull(this.tableMaterials.ColorColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class MaterialsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class OpenAttachmentBlacklistDataTable : global::System.Data.TypedTableBase<OpenAttachmentBlacklistRow> {
            
            private global::System.Data.DataColumn columnExtension;
            
            private global::System.Data.DataColumn columnGUID;
            
            public OpenAttachmentBlacklistDataTable() {
                this.TableName = "OpenAttachmentBlacklist";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public OpenAttachmentBlacklistRow FindByExtension(string Extension) {
                return ((OpenAttachmentBlacklistRow)(this.Rows.Find(new object[] {
                            Extension})));
            }
            
            public override global::System.Data.DataTable Clone() {
                OpenAttachmentBlacklistDataTable cln = ((OpenAttachmentBlacklistDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new OpenAttachmentBlacklistDataTable();
            }
            
            internal void InitVars() {
                this.columnExtension = base.Columns["Extension"];
                this.columnGUID = base.Columns["GUID"];
            }
            
            private void InitClass() {
                this.columnExtension = new global::System.Data.DataColumn("Extension", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExtension);
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnExtension}, true));
                this.columnExtension.AllowDBNull = false;
                this.columnExtension.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OpenAttachmentBlacklistRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(OpenAttachmentBlacklistRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class OpenAttachmentBlacklistRow : global::System.Data.DataRow {
            
            private OpenAttachmentBlacklistDataTable tableOpenAttachmentBlacklist;
            
            internal OpenAttachmentBlacklistRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOpenAttachmentBlacklist = ((OpenAttachmentBlacklistDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableOpenAttachmentBlacklist.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'OpenAttachmentBlacklist\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOpenAttachmentBlacklist.GUIDColumn] = value;
                }
            }
            
            public bool IsGUIDNull() {
                return this.IsNull(this.tableOpenAttachmentBlacklist.GUIDColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class OpenAttachmentBlacklistRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class OverriddenPropertyValuesDataTable : global::System.Data.TypedTableBase<OverriddenPropertyValuesRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnParentGUID;
            
            private global::System.Data.DataColumn columnPropertyGUID;
            
            private global::System.Data.DataColumn columnValue;
            
            private global::System.Data.DataColumn columnNotInheriting;
            
            private global::System.Data.DataColumn columnLanguages;
            
            private global::System.Data.DataColumn columnHideProperty;
            
            private global::System.Data.DataColumn columnItemGUID;
            
            public OverriddenPropertyValuesDataTable() {
                this.TableName = "OverriddenPropertyValues";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn ParentGUIDColumn {
                get {
                    return this.columnParentGUID;
                }
            }
            
            public global::System.Data.DataColumn PropertyGUIDColumn {
                get {
                    return this.columnPropertyGUID;
                }
            }
            
            public global::System.Data.DataColumn ValueColumn {
                get {
                    return this.columnValue;
                }
            }
            
            public global::System.Data.DataColumn NotInheritingColumn {
                get {
                    return this.columnNotInheriting;
                }
            }
            
            public global::System.Data.DataColumn LanguagesColumn {
                get {
                    return this.columnLanguages;
                }
            }
            
            public global::System.Data.DataColumn HidePropertyColumn {
                get {
                    return this.columnHideProperty;
                }
            }
            
            public global::System.Data.DataColumn ItemGUIDColumn {
                get {
                    return this.columnItemGUID;
                }
            }
            
            public OverriddenPropertyValuesRow AddOverriddenPropertyValuesRow(string GUID, string ParentGUID, string PropertyGUID, string Value, bool NotInheriting, string Languages, bool HideProperty) {
                OverriddenPropertyValuesRow rowOverriddenPropertyValuesRow = ((OverriddenPropertyValuesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        GUID, ParentGUID, PropertyGUID, Value, NotInheriting, Languages, HideProperty};
                rowOverriddenPropertyValuesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowOverriddenPropertyValuesRow);
                return rowOverriddenPropertyValuesRow;
            }
            
            public override global::System.Data.DataTable Clone() {
                OverriddenPropertyValuesDataTable cln = ((OverriddenPropertyValuesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new OverriddenPropertyValuesDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnParentGUID = base.Columns["ParentGUID"];
                this.columnPropertyGUID = base.Columns["PropertyGUID"];
                this.columnValue = base.Columns["Value"];
                this.columnNotInheriting = base.Columns["NotInheriting"];
                this.columnLanguages = base.Columns["Languages"];
                this.columnHideProperty = base.Columns["HideProperty"];
                this.columnItemGUID = base.Columns["ItemGUID"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnParentGUID = new global::System.Data.DataColumn("ParentGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentGUID);
                this.columnPropertyGUID = new global::System.Data.DataColumn("PropertyGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPropertyGUID);
                this.columnValue = new global::System.Data.DataColumn("Value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue);
                this.columnNotInheriting = new global::System.Data.DataColumn("NotInheriting", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotInheriting);
                this.columnLanguages = new global::System.Data.DataColumn("Languages", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguages);
                this.columnHideProperty = new global::System.Data.DataColumn("HideProperty", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHideProperty);
                this.columnItemGUID = new global::System.Data.DataColumn("ItemGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnItemGUID);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OverriddenPropertyValuesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(OverriddenPropertyValuesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class OverriddenPropertyValuesRow : global::System.Data.DataRow {
            
            private OverriddenPropertyValuesDataTable tableOverriddenPropertyValues;
            
            internal OverriddenPropertyValuesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOverriddenPropertyValues = ((OverriddenPropertyValuesDataTable)(this.Table));
            }
            
            public string ParentGUID {
                get {
                    try {
                        return ((string)(this[this.tableOverriddenPropertyValues.ParentGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentGUID\' in table \'OverriddenPropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenPropertyValues.ParentGUIDColumn] = value;
                }
            }
            
            public string PropertyGUID {
                get {
                    try {
                        return ((string)(this[this.tableOverriddenPropertyValues.PropertyGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PropertyGUID\' in table \'OverriddenPropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenPropertyValues.PropertyGUIDColumn] = value;
                }
            }
            
            public string Value {
                get {
                    try {
                        return ((string)(this[this.tableOverriddenPropertyValues.ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Value\' in table \'OverriddenPropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenPropertyValues.ValueColumn] = value;
                }
            }
            
            public bool NotInheriting {
                get {
                    try {
                        return ((bool)(this[this.tableOverriddenPropertyValues.NotInheritingColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NotInheriting\' in table \'OverriddenPropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenPropertyValues.NotInheritingColumn] = value;
                }
            }
            
            public string Languages {
                get {
                    try {
                        return ((string)(this[this.tableOverriddenPropertyValues.LanguagesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Languages\' in table \'OverriddenPropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenPropertyValues.LanguagesColumn] = value;
                }
            }
            
            public bool HideProperty {
                get {
                    try {
                        return ((bool)(this[this.tableOverriddenPropertyValues.HidePropertyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HideProperty\' in table \'OverriddenPropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenPropertyValues.HidePropertyColumn] = value;
                }
            }
            
            public bool IsNotInheritingNull() {
                return this.IsNull(this.tableOverriddenPropertyValues.NotInheritingColumn);
            }
            
            public bool IsLanguagesNull() {
                return this.IsNull(this.tableOverriddenPropertyValues.LanguagesColumn);
            }
            
            public bool IsHidePropertyNull() {
                return this.IsNull(this.tableOverriddenPropertyValues.HidePropertyColumn);
            }
            
            public string ItemGUID {
                get {
                    try {
                        return ((string)(this[this.tableOverriddenPropertyValues.ItemGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ItemGUID\' in table \'OverriddenPropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenPropertyValues.ItemGUIDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class OverriddenPropertyValuesRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class OverriddenSubItemsDataTable : global::System.Data.TypedTableBase<OverriddenSubItemsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnSubItemGUID;
            
            private global::System.Data.DataColumn columnParentCategoryOrItemGUID;
            
            private global::System.Data.DataColumn columnOverriddenIndex;
            
            private global::System.Data.DataColumn columnOverriddenQuantity;
            
            private global::System.Data.DataColumn columnOverriddenMaterialGUID;
            
            public OverriddenSubItemsDataTable() {
                this.TableName = "OverriddenSubItems";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn SubItemGUIDColumn {
                get {
                    return this.columnSubItemGUID;
                }
            }
            
            public global::System.Data.DataColumn ParentCategoryOrItemGUIDColumn {
                get {
                    return this.columnParentCategoryOrItemGUID;
                }
            }
            
            public global::System.Data.DataColumn OverriddenIndexColumn {
                get {
                    return this.columnOverriddenIndex;
                }
            }
            
            public global::System.Data.DataColumn OverriddenQuantityColumn {
                get {
                    return this.columnOverriddenQuantity;
                }
            }
            
            public global::System.Data.DataColumn OverriddenMaterialGUIDColumn {
                get {
                    return this.columnOverriddenMaterialGUID;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                OverriddenSubItemsDataTable cln = ((OverriddenSubItemsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new OverriddenSubItemsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnSubItemGUID = base.Columns["SubItemGUID"];
                this.columnParentCategoryOrItemGUID = base.Columns["ParentCategoryOrItemGUID"];
                this.columnOverriddenIndex = base.Columns["OverriddenIndex"];
                this.columnOverriddenQuantity = base.Columns["OverriddenQuantity"];
                this.columnOverriddenMaterialGUID = base.Columns["OverriddenMaterialGUID"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnSubItemGUID = new global::System.Data.DataColumn("SubItemGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubItemGUID);
                this.columnParentCategoryOrItemGUID = new global::System.Data.DataColumn("ParentCategoryOrItemGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentCategoryOrItemGUID);
                this.columnOverriddenIndex = new global::System.Data.DataColumn("OverriddenIndex", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOverriddenIndex);
                this.columnOverriddenQuantity = new global::System.Data.DataColumn("OverriddenQuantity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOverriddenQuantity);
                this.columnOverriddenMaterialGUID = new global::System.Data.DataColumn("OverriddenMaterialGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOverriddenMaterialGUID);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OverriddenSubItemsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(OverriddenSubItemsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class OverriddenSubItemsRow : global::System.Data.DataRow {
            
            private OverriddenSubItemsDataTable tableOverriddenSubItems;
            
            internal OverriddenSubItemsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOverriddenSubItems = ((OverriddenSubItemsDataTable)(this.Table));
            }
            
            public string SubItemGUID {
                get {
                    try {
                        return ((string)(this[this.tableOverriddenSubItems.SubItemGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubItemGUID\' in table \'OverriddenSubItems\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenSubItems.SubItemGUIDColumn] = value;
                }
            }
            
            public string ParentCategoryOrItemGUID {
                get {
                    try {
                        return ((string)(this[this.tableOverriddenSubItems.ParentCategoryOrItemGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentCategoryOrItemGUID\' in table \'OverriddenSubItems\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenSubItems.ParentCategoryOrItemGUIDColumn] = value;
                }
            }
            
            public string OverriddenIndex {
                get {
                    try {
                        return ((string)(this[this.tableOverriddenSubItems.OverriddenIndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OverriddenIndex\' in table \'OverriddenSubItems\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenSubItems.OverriddenIndexColumn] = value;
                }
            }
            
            public string OverriddenQuantity {
                get {
                    try {
                        return ((string)(this[this.tableOverriddenSubItems.OverriddenQuantityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OverriddenQuantity\' in table \'OverriddenSubItems\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenSubItems.OverriddenQuantityColumn] = value;
                }
            }
            
            public string OverriddenMaterialGUID {
                get {
                    try {
                        return ((string)(this[this.tableOverriddenSubItems.OverriddenMaterialGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OverriddenMaterialGUID\' in table \'OverriddenSubItems\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOverriddenSubItems.OverriddenMaterialGUIDColumn] = value;
                }
            }
            
            public bool IsOverriddenIndexNull() {
                return this.IsNull(this.tableOverriddenSubItems.OverriddenIndexColumn);
            }
            
            public bool IsOverriddenQuantityNull() {
                return this.IsNull(this.tableOverriddenSubItems.OverriddenQuantityColumn);
            }
            
            public bool IsOverriddenMaterialGUIDNull() {
                return this.IsNull(this.tableOverriddenSubItems.OverriddenMaterialGUIDColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class OverriddenSubItemsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PagesDataTable : global::System.Data.TypedTableBase<PagesRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnIndex;
            
            private global::System.Data.DataColumn columnHTMLFileGUID;
            
            private global::System.Data.DataColumn columnImageFileGUID;
            
            private global::System.Data.DataColumn columnLanguages;
            
            private global::System.Data.DataColumn columnPlainBrowserInstance;
            
            private global::System.Data.DataColumn columnPlainInstanceUrl;
            
            private global::System.Data.DataColumn columnPlainInstanceHandler;
            
            public PagesDataTable() {
                this.TableName = "Pages";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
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
            
            public global::System.Data.DataColumn HTMLFileGUIDColumn {
                get {
                    return this.columnHTMLFileGUID;
                }
            }
            
            public global::System.Data.DataColumn ImageFileGUIDColumn {
                get {
                    return this.columnImageFileGUID;
                }
            }
            
            public global::System.Data.DataColumn LanguagesColumn {
                get {
                    return this.columnLanguages;
                }
            }
            
            public global::System.Data.DataColumn PlainBrowserInstanceColumn {
                get {
                    return this.columnPlainBrowserInstance;
                }
            }
            
            public global::System.Data.DataColumn PlainInstanceUrlColumn {
                get {
                    return this.columnPlainInstanceUrl;
                }
            }
            
            public global::System.Data.DataColumn PlainInstanceHandlerColumn {
                get {
                    return this.columnPlainInstanceHandler;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                PagesDataTable cln = ((PagesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new PagesDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnIndex = base.Columns["Index"];
                this.columnHTMLFileGUID = base.Columns["HTMLFileGUID"];
                this.columnImageFileGUID = base.Columns["ImageFileGUID"];
                this.columnLanguages = base.Columns["Languages"];
                this.columnPlainBrowserInstance = base.Columns["PlainBrowserInstance"];
                this.columnPlainInstanceUrl = base.Columns["PlainInstanceUrl"];
                this.columnPlainInstanceHandler = base.Columns["PlainInstanceHandler"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnHTMLFileGUID = new global::System.Data.DataColumn("HTMLFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTMLFileGUID);
                this.columnImageFileGUID = new global::System.Data.DataColumn("ImageFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImageFileGUID);
                this.columnLanguages = new global::System.Data.DataColumn("Languages", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguages);
                this.columnPlainBrowserInstance = new global::System.Data.DataColumn("PlainBrowserInstance", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlainBrowserInstance);
                this.columnPlainInstanceUrl = new global::System.Data.DataColumn("PlainInstanceUrl", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlainInstanceUrl);
                this.columnPlainInstanceHandler = new global::System.Data.DataColumn("PlainInstanceHandler", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlainInstanceHandler);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PagesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PagesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PagesRow : global::System.Data.DataRow {
            
            private PagesDataTable tablePages;
            
            internal PagesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePages = ((PagesDataTable)(this.Table));
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePages.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Pages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePages.NameColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tablePages.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'Pages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePages.IndexColumn] = value;
                }
            }
            
            public string HTMLFileGUID {
                get {
                    try {
                        return ((string)(this[this.tablePages.HTMLFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HTMLFileGUID\' in table \'Pages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePages.HTMLFileGUIDColumn] = value;
                }
            }
            
            public string ImageFileGUID {
                get {
                    try {
                        return ((string)(this[this.tablePages.ImageFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ImageFileGUID\' in table \'Pages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePages.ImageFileGUIDColumn] = value;
                }
            }
            
            public string Languages {
                get {
                    try {
                        return ((string)(this[this.tablePages.LanguagesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Languages\' in table \'Pages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePages.LanguagesColumn] = value;
                }
            }
            
            public bool PlainBrowserInstance {
                get {
                    try {
                        return ((bool)(this[this.tablePages.PlainBrowserInstanceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PlainBrowserInstance\' in table \'Pages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePages.PlainBrowserInstanceColumn] = value;
                }
            }
            
            public string PlainInstanceUrl {
                get {
                    try {
                        return ((string)(this[this.tablePages.PlainInstanceUrlColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PlainInstanceUrl\' in table \'Pages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePages.PlainInstanceUrlColumn] = value;
                }
            }
            
            public string PlainInstanceHandler {
                get {
                    try {
                        return ((string)(this[this.tablePages.PlainInstanceHandlerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PlainInstanceHandler\' in table \'Pages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePages.PlainInstanceHandlerColumn] = value;
                }
            }
            
            public bool IsLanguagesNull() {
                return this.IsNull(this.tablePages.LanguagesColumn);
            }
            
            public bool IsPlainBrowserInstanceNull() {
                return this.IsNull(this.tablePages.PlainBrowserInstanceColumn);
            }
            
            public bool IsPlainInstanceUrlNull() {
                return this.IsNull(this.tablePages.PlainInstanceUrlColumn);
            }
            
            public bool IsPlainInstanceHandlerNull() {
                return this.IsNull(this.tablePages.PlainInstanceHandlerColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class PagesRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ProductImagesDataTable : global::System.Data.TypedTableBase<ProductImagesRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnParentGUID;
            
            private global::System.Data.DataColumn columnImageFileGUID;
            
            private global::System.Data.DataColumn columnLanguage;
            
            private global::System.Data.DataColumn columnIsGalleryImage;
            
            private global::System.Data.DataColumn columnIsImage1;
            
            private global::System.Data.DataColumn columnIsImage2;
            
            private global::System.Data.DataColumn columnIsImage3;
            
            private global::System.Data.DataColumn columnIsImage4;
            
            private global::System.Data.DataColumn columnIsImage5;
            
            private global::System.Data.DataColumn columnIsImage6;
            
            public ProductImagesDataTable() {
                this.TableName = "ProductImages";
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
            
            public global::System.Data.DataColumn ImageFileGUIDColumn {
                get {
                    return this.columnImageFileGUID;
                }
            }
            
            public global::System.Data.DataColumn LanguageColumn {
                get {
                    return this.columnLanguage;
                }
            }
            
            public global::System.Data.DataColumn IsGalleryImageColumn {
                get {
                    return this.columnIsGalleryImage;
                }
            }
            
            public global::System.Data.DataColumn IsImage1Column {
                get {
                    return this.columnIsImage1;
                }
            }
            
            public global::System.Data.DataColumn IsImage2Column {
                get {
                    return this.columnIsImage2;
                }
            }
            
            public global::System.Data.DataColumn IsImage3Column {
                get {
                    return this.columnIsImage3;
                }
            }
            
            public global::System.Data.DataColumn IsImage4Column {
                get {
                    return this.columnIsImage4;
                }
            }
            
            public global::System.Data.DataColumn IsImage5Column {
                get {
                    return this.columnIsImage5;
                }
            }
            
            public global::System.Data.DataColumn IsImage6Column {
                get {
                    return this.columnIsImage6;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                ProductImagesDataTable cln = ((ProductImagesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ProductImagesDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnParentGUID = base.Columns["ParentGUID"];
                this.columnImageFileGUID = base.Columns["ImageFileGUID"];
                this.columnLanguage = base.Columns["Language"];
                this.columnIsGalleryImage = base.Columns["IsGalleryImage"];
                this.columnIsImage1 = base.Columns["IsImage1"];
                this.columnIsImage2 = base.Columns["IsImage2"];
                this.columnIsImage3 = base.Columns["IsImage3"];
                this.columnIsImage4 = base.Columns["IsImage4"];
                this.columnIsImage5 = base.Columns["IsImage5"];
                this.columnIsImage6 = base.Columns["IsImage6"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnParentGUID = new global::System.Data.DataColumn("ParentGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentGUID);
                this.columnImageFileGUID = new global::System.Data.DataColumn("ImageFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImageFileGUID);
                this.columnLanguage = new global::System.Data.DataColumn("Language", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguage);
                this.columnIsGalleryImage = new global::System.Data.DataColumn("IsGalleryImage", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsGalleryImage);
                this.columnIsImage1 = new global::System.Data.DataColumn("IsImage1", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsImage1);
                this.columnIsImage2 = new global::System.Data.DataColumn("IsImage2", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsImage2);
                this.columnIsImage3 = new global::System.Data.DataColumn("IsImage3", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsImage3);
                this.columnIsImage4 = new global::System.Data.DataColumn("IsImage4", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsImage4);
                this.columnIsImage5 = new global::System.Data.DataColumn("IsImage5", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsImage5);
                this.columnIsImage6 = new global::System.Data.DataColumn("IsImage6", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsImage6);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProductImagesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ProductImagesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ProductImagesRow : global::System.Data.DataRow {
            
            private ProductImagesDataTable tableProductImages;
            
            internal ProductImagesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProductImages = ((ProductImagesDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableProductImages.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.GUIDColumn] = value;
                }
            }
            
            public string ParentGUID {
                get {
                    try {
                        return ((string)(this[this.tableProductImages.ParentGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentGUID\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.ParentGUIDColumn] = value;
                }
            }
            
            public string ImageFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableProductImages.ImageFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ImageFileGUID\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.ImageFileGUIDColumn] = value;
                }
            }
            
            public string Language {
                get {
                    try {
                        return ((string)(this[this.tableProductImages.LanguageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Language\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.LanguageColumn] = value;
                }
            }
            
            public bool IsGalleryImage {
                get {
                    try {
                        return ((bool)(this[this.tableProductImages.IsGalleryImageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsGalleryImage\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.IsGalleryImageColumn] = value;
                }
            }
            
            public bool IsImage1 {
                get {
                    try {
                        return ((bool)(this[this.tableProductImages.IsImage1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsImage1\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.IsImage1Column] = value;
                }
            }
            
            public bool IsImage2 {
                get {
                    try {
                        return ((bool)(this[this.tableProductImages.IsImage2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsImage2\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.IsImage2Column] = value;
                }
            }
            
            public bool IsImage3 {
                get {
                    try {
                        return ((bool)(this[this.tableProductImages.IsImage3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsImage3\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.IsImage3Column] = value;
                }
            }
            
            public bool IsImage4 {
                get {
                    try {
                        return ((bool)(this[this.tableProductImages.IsImage4Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsImage4\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.IsImage4Column] = value;
                }
            }
            
            public bool IsImage5 {
                get {
                    try {
                        return ((bool)(this[this.tableProductImages.IsImage5Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsImage5\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.IsImage5Column] = value;
                }
            }
            
            public bool IsImage6 {
                get {
                    try {
                        return ((bool)(this[this.tableProductImages.IsImage6Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsImage6\' in table \'ProductImages\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProductImages.IsImage6Column] = value;
                }
            }
            
            public bool IsParentGUIDNull() {
                return this.IsNull(this.tableProductImages.ParentGUIDColumn);
            }
            
            public bool IsImageFileGUIDNull() {
                return this.IsNull(this.tableProductImages.ImageFileGUIDColumn);
            }
            
            public bool IsLanguageNull() {
                return this.IsNull(this.tableProductImages.LanguageColumn);
            }
            
            public bool IsIsGalleryImageNull() {
                return this.IsNull(this.tableProductImages.IsGalleryImageColumn);
            }
            
            public bool IsIsImage1Null() {
                return this.IsNull(this.tableProductImages.IsImage1Column);
            }
            
            public bool IsIsImage2Null() {
                return this.IsNull(this.tableProductImages.IsImage2Column);
            }
            
            public bool IsIsImage3Null() {
                return this.IsNull(this.tableProductImages.IsImage3Column);
            }
            
            public bool IsIsImage4Null() {
                return this.IsNull(this.tableProductImages.IsImage4Column);
            }
            
            public bool IsIsImage5Null() {
                return this.IsNull(this.tableProductImages.IsImage5Column);
            }
            
            public bool IsIsImage6Null() {
                return this.IsNull(this.tableProductImages.IsImage6Column);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ProductImagesRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PropertiesDataTable : global::System.Data.TypedTableBase<PropertiesRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnPropertyTypeGUID;
            
            private global::System.Data.DataColumn columnValueTypeGUID;
            
            private global::System.Data.DataColumn columnUnitGUID;
            
            private global::System.Data.DataColumn columnUnitTypeGUID;
            
            private global::System.Data.DataColumn columnAutoCADPropertyName;
            
            private global::System.Data.DataColumn columnRevitPropertyName;
            
            private global::System.Data.DataColumn columnSketchUpPropertyName;
            
            private global::System.Data.DataColumn columnTeklaPropertyName;
            
            private global::System.Data.DataColumn columnArchiCADPropertyName;
            
            public PropertiesDataTable() {
                this.TableName = "Properties";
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
            
            public global::System.Data.DataColumn PropertyTypeGUIDColumn {
                get {
                    return this.columnPropertyTypeGUID;
                }
            }
            
            public global::System.Data.DataColumn ValueTypeGUIDColumn {
                get {
                    return this.columnValueTypeGUID;
                }
            }
            
            public global::System.Data.DataColumn UnitGUIDColumn {
                get {
                    return this.columnUnitGUID;
                }
            }
            
            public global::System.Data.DataColumn UnitTypeGUIDColumn {
                get {
                    return this.columnUnitTypeGUID;
                }
            }
            
            public global::System.Data.DataColumn AutoCADPropertyNameColumn {
                get {
                    return this.columnAutoCADPropertyName;
                }
            }
            
            public global::System.Data.DataColumn RevitPropertyNameColumn {
                get {
                    return this.columnRevitPropertyName;
                }
            }
            
            public global::System.Data.DataColumn SketchUpPropertyNameColumn {
                get {
                    return this.columnSketchUpPropertyName;
                }
            }
            
            public global::System.Data.DataColumn TeklaPropertyNameColumn {
                get {
                    return this.columnTeklaPropertyName;
                }
            }
            
            public PropertiesRow AddPropertiesRow(string GUID, string Name, string Description, string PropertyTypeGUID, string ValueTypeGUID, string UnitGUID, string UnitTypeGUID, string AutoCADPropertyName, string RevitPropertyName, string SketchUpPropertyName, string TeklaPropertyName, string ArchiCADPropertyName) {
                PropertiesRow rowPropertiesRow = ((PropertiesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        GUID, Name, Description, PropertyTypeGUID, ValueTypeGUID, UnitGUID, UnitTypeGUID, AutoCADPropertyName, RevitPropertyName, SketchUpPropertyName, TeklaPropertyName, ArchiCADPropertyName};
                rowPropertiesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPropertiesRow);
                return rowPropertiesRow;
            }
            
            public PropertiesRow FindByGUID(string GUID) {
                return ((PropertiesRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                PropertiesDataTable cln = ((PropertiesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new PropertiesDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnDescription = base.Columns["Description"];
                this.columnPropertyTypeGUID = base.Columns["PropertyTypeGUID"];
                this.columnValueTypeGUID = base.Columns["ValueTypeGUID"];
                this.columnUnitGUID = base.Columns["UnitGUID"];
                this.columnUnitTypeGUID = base.Columns["UnitTypeGUID"];
                this.columnAutoCADPropertyName = base.Columns["AutoCADPropertyName"];
                this.columnRevitPropertyName = base.Columns["RevitPropertyName"];
                this.columnSketchUpPropertyName = base.Columns["SketchUpPropertyName"];
                this.columnTeklaPropertyName = base.Columns["TeklaPropertyName"];
                this.columnArchiCADPropertyName = base.Columns["ArchiCADPropertyName"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnPropertyTypeGUID = new global::System.Data.DataColumn("PropertyTypeGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPropertyTypeGUID);
                this.columnValueTypeGUID = new global::System.Data.DataColumn("ValueTypeGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValueTypeGUID);
                this.columnUnitGUID = new global::System.Data.DataColumn("UnitGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnitGUID);
                this.columnUnitTypeGUID = new global::System.Data.DataColumn("UnitTypeGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnitTypeGUID);
                this.columnAutoCADPropertyName = new global::System.Data.DataColumn("AutoCADPropertyName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoCADPropertyName);
                this.columnRevitPropertyName = new global::System.Data.DataColumn("RevitPropertyName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRevitPropertyName);
                this.columnSketchUpPropertyName = new global::System.Data.DataColumn("SketchUpPropertyName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSketchUpPropertyName);
                this.columnTeklaPropertyName = new global::System.Data.DataColumn("TeklaPropertyName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTeklaPropertyName);
                this.columnArchiCADPropertyName = new global::System.Data.DataColumn("ArchiCADPropertyName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnArchiCADPropertyName);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PropertiesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PropertiesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PropertiesRow : global::System.Data.DataRow {
            
            private PropertiesDataTable tableProperties;
            
            internal PropertiesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProperties = ((PropertiesDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableProperties.GUIDColumn]));
                }
                set {
                    this[this.tableProperties.GUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableProperties.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Properties\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProperties.NameColumn] = value;
                }
            }
            
            public string PropertyTypeGUID {
                get {
                    try {
                        return ((string)(this[this.tableProperties.PropertyTypeGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PropertyTypeGUID\' in table \'Properties\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProperties.PropertyTypeGUIDColumn] = value;
                }
            }
            
            public string ValueTypeGUID {
                get {
                    try {
                        return ((string)(this[this.tableProperties.ValueTypeGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValueTypeGUID\' in table \'Properties\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProperties.ValueTypeGUIDColumn] = value;
                }
            }
            
            public string UnitGUID {
                get {
                    try {
                        return ((string)(this[this.tableProperties.UnitGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UnitGUID\' in table \'Properties\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProperties.UnitGUIDColumn] = value;
                }
            }
            
            public string UnitTypeGUID {
                get {
                    try {
                        return ((string)(this[this.tableProperties.UnitTypeGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UnitTypeGUID\' in table \'Properties\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProperties.UnitTypeGUIDColumn] = value;
                }
            }
            
            public string AutoCADPropertyName {
                get {
                    try {
                        return ((string)(this[this.tableProperties.AutoCADPropertyNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AutoCADPropertyName\' in table \'Properties\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProperties.AutoCADPropertyNameColumn] = value;
                }
            }
            
            public string RevitPropertyName {
                get {
                    try {
                        return ((string)(this[this.tableProperties.RevitPropertyNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RevitPropertyName\' in table \'Properties\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProperties.RevitPropertyNameColumn] = value;
                }
            }
            
            public string SketchUpPropertyName {
                get {
                    try {
                        return ((string)(this[this.tableProperties.SketchUpPropertyNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SketchUpPropertyName\' in table \'Properties\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProperties.SketchUpPropertyNameColumn] = value;
                }
            }
            
            public string TeklaPropertyName {
                get {
                    try {
                        return ((string)(this[this.tableProperties.TeklaPropertyNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TeklaPropertyName\' in table \'Properties\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProperties.TeklaPropertyNameColumn] = value;
                }
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableProperties.NameColumn);
            }
            
            public bool IsPropertyTypeGUIDNull() {
                return this.IsNull(this.tableProperties.PropertyTypeGUIDColumn);
            }
            
            public bool IsValueTypeGUIDNull() {
                return this.IsNull(this.tableProperties.ValueTypeGUIDColumn);
            }
            
            public bool IsUnitGUIDNull() {
                return this.IsNull(this.tableProperties.UnitGUIDColumn);
            }
            
            public bool IsUnitTypeGUIDNull() {
                return this.IsNull(this.tableProperties.UnitTypeGUIDColumn);
            }
            
            public bool IsAutoCADPropertyNameNull() {
                return this.IsNull(this.tableProperties.AutoCADPropertyNameColumn);
            }
            
            public bool IsRevitPropertyNameNull() {
                return this.IsNull(this.tableProperties.RevitPropertyNameColumn);
            }
            
            public bool IsSketchUpPropertyNameNull() {
                return this.IsNull(this.tableProperties.SketchUpPropertyNameColumn);
            }
            
            public bool IsTeklaPropertyNameNull() {
                return this.IsNull(this.tableProperties.TeklaPropertyNameColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class PropertiesRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PropertyValuesDataTable : global::System.Data.TypedTableBase<PropertyValuesRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnParentGUID;
            
            private global::System.Data.DataColumn columnPropertyGUID;
            
            private global::System.Data.DataColumn columnValue;
            
            private global::System.Data.DataColumn columnUnitGUID;
            
            private global::System.Data.DataColumn columnUIEditingMode;
            
            private global::System.Data.DataColumn columnIndex;
            
            private global::System.Data.DataColumn columnCADPlatforms;
            
            private global::System.Data.DataColumn columnNotInheritable;
            
            private global::System.Data.DataColumn columnValueListGUID;
            
            private global::System.Data.DataColumn columnIsProjectProperty;
            
            private global::System.Data.DataColumn columnMinValue;
            
            private global::System.Data.DataColumn columnMaxValue;
            
            private global::System.Data.DataColumn columnDependingOnPropertyValueGUID;
            
            private global::System.Data.DataColumn columnAttachmentFilenamePattern;
            
            private global::System.Data.DataColumn columnBelongsToTableView;
            
            private global::System.Data.DataColumn columnPropertyNameVerticalAlignment;
            
            private global::System.Data.DataColumn columnIsAttachmentFilter;
            
            private global::System.Data.DataColumn columnToolTip;
            
            private global::System.Data.DataColumn columnDoNotSetCADParameter;
            
            private global::System.Data.DataColumn columnLanguages;
            
            public PropertyValuesDataTable() {
                this.TableName = "PropertyValues";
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
            
            public global::System.Data.DataColumn PropertyGUIDColumn {
                get {
                    return this.columnPropertyGUID;
                }
            }
            
            public global::System.Data.DataColumn ValueColumn {
                get {
                    return this.columnValue;
                }
            }
            
            public global::System.Data.DataColumn UnitGUIDColumn {
                get {
                    return this.columnUnitGUID;
                }
            }
            
            public global::System.Data.DataColumn UIEditingModeColumn {
                get {
                    return this.columnUIEditingMode;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public global::System.Data.DataColumn CADPlatformsColumn {
                get {
                    return this.columnCADPlatforms;
                }
            }
            
            public global::System.Data.DataColumn NotInheritableColumn {
                get {
                    return this.columnNotInheritable;
                }
            }
            
            public global::System.Data.DataColumn ValueListGUIDColumn {
                get {
                    return this.columnValueListGUID;
                }
            }
            
            public global::System.Data.DataColumn IsProjectPropertyColumn {
                get {
                    return this.columnIsProjectProperty;
                }
            }
            
            public global::System.Data.DataColumn MinValueColumn {
                get {
                    return this.columnMinValue;
                }
            }
            
            public global::System.Data.DataColumn MaxValueColumn {
                get {
                    return this.columnMaxValue;
                }
            }
            
            public global::System.Data.DataColumn DependingOnPropertyValueGUIDColumn {
                get {
                    return this.columnDependingOnPropertyValueGUID;
                }
            }
            
            public global::System.Data.DataColumn AttachmentFilenamePatternColumn {
                get {
                    return this.columnAttachmentFilenamePattern;
                }
            }
            
            public global::System.Data.DataColumn BelongsToTableViewColumn {
                get {
                    return this.columnBelongsToTableView;
                }
            }
            
            public global::System.Data.DataColumn PropertyNameVerticalAlignmentColumn {
                get {
                    return this.columnPropertyNameVerticalAlignment;
                }
            }
            
            public global::System.Data.DataColumn IsAttachmentFilterColumn {
                get {
                    return this.columnIsAttachmentFilter;
                }
            }
            
            public global::System.Data.DataColumn ToolTipColumn {
                get {
                    return this.columnToolTip;
                }
            }
            
            public global::System.Data.DataColumn DoNotSetCADParameterColumn {
                get {
                    return this.columnDoNotSetCADParameter;
                }
            }
            
            public global::System.Data.DataColumn LanguagesColumn {
                get {
                    return this.columnLanguages;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                PropertyValuesDataTable cln = ((PropertyValuesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new PropertyValuesDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnParentGUID = base.Columns["ParentGUID"];
                this.columnPropertyGUID = base.Columns["PropertyGUID"];
                this.columnValue = base.Columns["Value"];
                this.columnUnitGUID = base.Columns["UnitGUID"];
                this.columnUIEditingMode = base.Columns["UIEditingMode"];
                this.columnIndex = base.Columns["Index"];
                this.columnCADPlatforms = base.Columns["CADPlatforms"];
                this.columnNotInheritable = base.Columns["NotInheritable"];
                this.columnValueListGUID = base.Columns["ValueListGUID"];
                this.columnIsProjectProperty = base.Columns["IsProjectProperty"];
                this.columnMinValue = base.Columns["MinValue"];
                this.columnMaxValue = base.Columns["MaxValue"];
                this.columnDependingOnPropertyValueGUID = base.Columns["DependingOnPropertyValueGUID"];
                this.columnAttachmentFilenamePattern = base.Columns["AttachmentFilenamePattern"];
                this.columnBelongsToTableView = base.Columns["BelongsToTableView"];
                this.columnPropertyNameVerticalAlignment = base.Columns["PropertyNameVerticalAlignment"];
                this.columnIsAttachmentFilter = base.Columns["IsAttachmentFilter"];
                this.columnToolTip = base.Columns["ToolTip"];
                this.columnDoNotSetCADParameter = base.Columns["DoNotSetCADParameter"];
                this.columnLanguages = base.Columns["Languages"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnParentGUID = new global::System.Data.DataColumn("ParentGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentGUID);
                this.columnPropertyGUID = new global::System.Data.DataColumn("PropertyGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPropertyGUID);
                this.columnValue = new global::System.Data.DataColumn("Value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue);
                this.columnUnitGUID = new global::System.Data.DataColumn("UnitGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnitGUID);
                this.columnUIEditingMode = new global::System.Data.DataColumn("UIEditingMode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUIEditingMode);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnCADPlatforms = new global::System.Data.DataColumn("CADPlatforms", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCADPlatforms);
                this.columnNotInheritable = new global::System.Data.DataColumn("NotInheritable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotInheritable);
                this.columnValueListGUID = new global::System.Data.DataColumn("ValueListGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValueListGUID);
                this.columnIsProjectProperty = new global::System.Data.DataColumn("IsProjectProperty", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsProjectProperty);
                this.columnMinValue = new global::System.Data.DataColumn("MinValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMinValue);
                this.columnMaxValue = new global::System.Data.DataColumn("MaxValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxValue);
                this.columnDependingOnPropertyValueGUID = new global::System.Data.DataColumn("DependingOnPropertyValueGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDependingOnPropertyValueGUID);
                this.columnAttachmentFilenamePattern = new global::System.Data.DataColumn("AttachmentFilenamePattern", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttachmentFilenamePattern);
                this.columnBelongsToTableView = new global::System.Data.DataColumn("BelongsToTableView", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBelongsToTableView);
                this.columnPropertyNameVerticalAlignment = new global::System.Data.DataColumn("PropertyNameVerticalAlignment", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPropertyNameVerticalAlignment);
                this.columnIsAttachmentFilter = new global::System.Data.DataColumn("IsAttachmentFilter", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsAttachmentFilter);
                this.columnToolTip = new global::System.Data.DataColumn("ToolTip", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnToolTip);
                this.columnDoNotSetCADParameter = new global::System.Data.DataColumn("DoNotSetCADParameter", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDoNotSetCADParameter);
                this.columnLanguages = new global::System.Data.DataColumn("Languages", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguages);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PropertyValuesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PropertyValuesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PropertyValuesRow : global::System.Data.DataRow {
            
            private PropertyValuesDataTable tablePropertyValues;
            
            internal PropertyValuesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePropertyValues = ((PropertyValuesDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.GUIDColumn] = value;
                }
            }
            
            public string ParentGUID {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.ParentGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentGUID\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.ParentGUIDColumn] = value;
                }
            }
            
            public string PropertyGUID {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.PropertyGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PropertyGUID\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.PropertyGUIDColumn] = value;
                }
            }
            
            public string Value {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Value\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.ValueColumn] = value;
                }
            }
            
            public string UnitGUID {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.UnitGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UnitGUID\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.UnitGUIDColumn] = value;
                }
            }
            
            public int UIEditingMode {
                get {
                    try {
                        return ((int)(this[this.tablePropertyValues.UIEditingModeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UIEditingMode\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.UIEditingModeColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tablePropertyValues.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.IndexColumn] = value;
                }
            }
            
            public int CADPlatforms {
                get {
                    try {
                        return ((int)(this[this.tablePropertyValues.CADPlatformsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CADPlatforms\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.CADPlatformsColumn] = value;
                }
            }
            
            public bool NotInheritable {
                get {
                    try {
                        return ((bool)(this[this.tablePropertyValues.NotInheritableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NotInheritable\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.NotInheritableColumn] = value;
                }
            }
            
            public string ValueListGUID {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.ValueListGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValueListGUID\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.ValueListGUIDColumn] = value;
                }
            }
            
            public bool IsProjectProperty {
                get {
                    try {
                        return ((bool)(this[this.tablePropertyValues.IsProjectPropertyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsProjectProperty\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.IsProjectPropertyColumn] = value;
                }
            }
            
            public string MinValue {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.MinValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MinValue\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.MinValueColumn] = value;
                }
            }
            
            public string MaxValue {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.MaxValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxValue\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.MaxValueColumn] = value;
                }
            }
            
            public string DependingOnPropertyValueGUID {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.DependingOnPropertyValueGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DependingOnPropertyValueGUID\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.DependingOnPropertyValueGUIDColumn] = value;
                }
            }
            
            public string AttachmentFilenamePattern {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.AttachmentFilenamePatternColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttachmentFilenamePattern\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.AttachmentFilenamePatternColumn] = value;
                }
            }
            
            public bool BelongsToTableView {
                get {
                    try {
                        return ((bool)(this[this.tablePropertyValues.BelongsToTableViewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BelongsToTableView\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.BelongsToTableViewColumn] = value;
                }
            }
            
            public string PropertyNameVerticalAlignment {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.PropertyNameVerticalAlignmentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PropertyNameVerticalAlignment\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.PropertyNameVerticalAlignmentColumn] = value;
                }
            }
            
            public bool IsAttachmentFilter {
                get {
                    try {
                        return ((bool)(this[this.tablePropertyValues.IsAttachmentFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsAttachmentFilter\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.IsAttachmentFilterColumn] = value;
                }
            }
            
            public string ToolTip {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.ToolTipColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ToolTip\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.ToolTipColumn] = value;
                }
            }
            
            public bool DoNotSetCADParameter {
                get {
                    try {
                        return ((bool)(this[this.tablePropertyValues.DoNotSetCADParameterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DoNotSetCADParameter\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.DoNotSetCADParameterColumn] = value;
                }
            }
            
            public string Languages {
                get {
                    try {
                        return ((string)(this[this.tablePropertyValues.LanguagesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Languages\' in table \'PropertyValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePropertyValues.LanguagesColumn] = value;
                }
            }
            
            public bool IsParentGUIDNull() {
                return this.IsNull(this.tablePropertyValues.ParentGUIDColumn);
            }
            
            public bool IsPropertyGUIDNull() {
                return this.IsNull(this.tablePropertyValues.PropertyGUIDColumn);
            }
            
            public bool IsValueNull() {
                return this.IsNull(this.tablePropertyValues.ValueColumn);
            }
            
            public bool IsUnitGUIDNull() {
                return this.IsNull(this.tablePropertyValues.UnitGUIDColumn);
            }
            
            public bool IsUIEditingModeNull() {
                return this.IsNull(this.tablePropertyValues.UIEditingModeColumn);
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tablePropertyValues.IndexColumn);
            }
            
            public bool IsCADPlatformsNull() {
                return this.IsNull(this.tablePropertyValues.CADPlatformsColumn);
            }
            
            public bool IsNotInheritableNull() {
                return this.IsNull(this.tablePropertyValues.NotInheritableColumn);
            }
            
            public bool IsValueListGUIDNull() {
                return this.IsNull(this.tablePropertyValues.ValueListGUIDColumn);
            }
            
            public bool IsIsProjectPropertyNull() {
                return this.IsNull(this.tablePropertyValues.IsProjectPropertyColumn);
            }
            
            public bool IsMinValueNull() {
                return this.IsNull(this.tablePropertyValues.MinValueColumn);
            }
            
            public bool IsMaxValueNull() {
                return this.IsNull(this.tablePropertyValues.MaxValueColumn);
            }
            
            public bool IsDependingOnPropertyValueGUIDNull() {
                return this.IsNull(this.tablePropertyValues.DependingOnPropertyValueGUIDColumn);
            }
            
            public bool IsAttachmentFilenamePatternNull() {
                return this.IsNull(this.tablePropertyValues.AttachmentFilenamePatternColumn);
            }
            
            public bool IsBelongsToTableViewNull() {
                return this.IsNull(this.tablePropertyValues.BelongsToTableViewColumn);
            }
            
            public bool IsPropertyNameVerticalAlignmentNull() {
                return this.IsNull(this.tablePropertyValues.PropertyNameVerticalAlignmentColumn);
            }
            
            public bool IsIsAttachmentFilterNull() {
                return this.IsNull(this.tablePropertyValues.IsAttachmentFilterColumn);
            }
            
            public bool IsToolTipNull() {
                return this.IsNull(this.tablePropertyValues.ToolTipColumn);
            }
            
            public bool IsDoNotSetCADParameterNull() {
                return this.IsNull(this.tablePropertyValues.DoNotSetCADParameterColumn);
            }
            
            public bool IsLanguagesNull() {
                return this.IsNull(this.tablePropertyValues.LanguagesColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class PropertyValuesRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class SubItemsDataTable : global::System.Data.TypedTableBase<SubItemsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnParentGUID;
            
            private global::System.Data.DataColumn columnItemGUID;
            
            private global::System.Data.DataColumn columnIndex;
            
            private global::System.Data.DataColumn columnQuantity;
            
            public SubItemsDataTable() {
                this.TableName = "SubItems";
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
            
            public global::System.Data.DataColumn ItemGUIDColumn {
                get {
                    return this.columnItemGUID;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public global::System.Data.DataColumn QuantityColumn {
                get {
                    return this.columnQuantity;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                SubItemsDataTable cln = ((SubItemsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new SubItemsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnParentGUID = base.Columns["ParentGUID"];
                this.columnItemGUID = base.Columns["ItemGUID"];
                this.columnIndex = base.Columns["Index"];
                this.columnQuantity = base.Columns["Quantity"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnParentGUID = new global::System.Data.DataColumn("ParentGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentGUID);
                this.columnItemGUID = new global::System.Data.DataColumn("ItemGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnItemGUID);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnQuantity = new global::System.Data.DataColumn("Quantity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnQuantity);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SubItemsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SubItemsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SubItemsRow : global::System.Data.DataRow {
            
            private SubItemsDataTable tableSubItems;
            
            internal SubItemsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSubItems = ((SubItemsDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableSubItems.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'SubItems\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubItems.GUIDColumn] = value;
                }
            }
            
            public string ParentGUID {
                get {
                    try {
                        return ((string)(this[this.tableSubItems.ParentGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentGUID\' in table \'SubItems\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubItems.ParentGUIDColumn] = value;
                }
            }
            
            public string ItemGUID {
                get {
                    try {
                        return ((string)(this[this.tableSubItems.ItemGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ItemGUID\' in table \'SubItems\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubItems.ItemGUIDColumn] = value;
                }
            }
            
            public string Index {
                get {
                    try {
                        return ((string)(this[this.tableSubItems.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'SubItems\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubItems.IndexColumn] = value;
                }
            }
            
            public string Quantity {
                get {
                    try {
                        return ((string)(this[this.tableSubItems.QuantityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Quantity\' in table \'SubItems\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubItems.QuantityColumn] = value;
                }
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tableSubItems.IndexColumn);
            }
            
            public bool IsQuantityNull() {
                return this.IsNull(this.tableSubItems.QuantityColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class SubItemsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class SupplierDataTable : global::System.Data.TypedTableBase<SupplierRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnLogoImageFileGUID;
            
            private global::System.Data.DataColumn columnSmallLogoImageFileGUID;
            
            private global::System.Data.DataColumn columnIcoFileGUID;
            
            private global::System.Data.DataColumn columnDatabaseDate;
            
            private global::System.Data.DataColumn columnHTMLFileGUID;
            
            private global::System.Data.DataColumn columnInfoImageFileGUID;
            
            private global::System.Data.DataColumn columnOverriddeInfoPage;
            
            private global::System.Data.DataColumn columnFilteringOFFText;
            
            private global::System.Data.DataColumn columnAddress;
            
            private global::System.Data.DataColumn columnCompanyName;
            
            private global::System.Data.DataColumn columnContactPerson;
            
            private global::System.Data.DataColumn columnEmail;
            
            private global::System.Data.DataColumn columnTelephone;
            
            private global::System.Data.DataColumn columnFax;
            
            private global::System.Data.DataColumn columnFacebookLink;
            
            private global::System.Data.DataColumn columnLinkedinLink;
            
            private global::System.Data.DataColumn columnTwitterLink;
            
            private global::System.Data.DataColumn columnYoutubeLink;
            
            private global::System.Data.DataColumn columnSupplierHyperlink;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnIsReleased;
            
            private global::System.Data.DataColumn columnEnableBuildUp;
            
            private global::System.Data.DataColumn columnEnableTemplates;
            
            public SupplierDataTable() {
                this.TableName = "Supplier";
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
            
            public global::System.Data.DataColumn LogoImageFileGUIDColumn {
                get {
                    return this.columnLogoImageFileGUID;
                }
            }
            
            public global::System.Data.DataColumn SmallLogoImageFileGUIDColumn {
                get {
                    return this.columnSmallLogoImageFileGUID;
                }
            }
            
            public global::System.Data.DataColumn IcoFileGUIDColumn {
                get {
                    return this.columnIcoFileGUID;
                }
            }
            
            public global::System.Data.DataColumn DatabaseDateColumn {
                get {
                    return this.columnDatabaseDate;
                }
            }
            
            public global::System.Data.DataColumn HTMLFileGUIDColumn {
                get {
                    return this.columnHTMLFileGUID;
                }
            }
            
            public global::System.Data.DataColumn InfoImageFileGUIDColumn {
                get {
                    return this.columnInfoImageFileGUID;
                }
            }
            
            public global::System.Data.DataColumn OverriddeInfoPageColumn {
                get {
                    return this.columnOverriddeInfoPage;
                }
            }
            
            public global::System.Data.DataColumn FilteringOFFTextColumn {
                get {
                    return this.columnFilteringOFFText;
                }
            }
            
            public global::System.Data.DataColumn AddressColumn {
                get {
                    return this.columnAddress;
                }
            }
            
            public global::System.Data.DataColumn CompanyNameColumn {
                get {
                    return this.columnCompanyName;
                }
            }
            
            public global::System.Data.DataColumn ContactPersonColumn {
                get {
                    return this.columnContactPerson;
                }
            }
            
            public global::System.Data.DataColumn EmailColumn {
                get {
                    return this.columnEmail;
                }
            }
            
            public global::System.Data.DataColumn TelephoneColumn {
                get {
                    return this.columnTelephone;
                }
            }
            
            public global::System.Data.DataColumn FaxColumn {
                get {
                    return this.columnFax;
                }
            }
            
            public global::System.Data.DataColumn FacebookLinkColumn {
                get {
                    return this.columnFacebookLink;
                }
            }
            
            public global::System.Data.DataColumn LinkedinLinkColumn {
                get {
                    return this.columnLinkedinLink;
                }
            }
            
            public global::System.Data.DataColumn TwitterLinkColumn {
                get {
                    return this.columnTwitterLink;
                }
            }
            
            public global::System.Data.DataColumn YoutubeLinkColumn {
                get {
                    return this.columnYoutubeLink;
                }
            }
            
            public global::System.Data.DataColumn EnableBuildUpColumn {
                get {
                    return this.columnEnableBuildUp;
                }
            }
            
            public global::System.Data.DataColumn EnableTemplatesColumn {
                get {
                    return this.columnEnableTemplates;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public SupplierRow this[int index] {
                get {
                    return ((SupplierRow)(this.Rows[index]));
                }
            }
            
            public SupplierRow AddSupplierRow(string GUID, string Name, string LogoImageFileGUID, string SmallLogoImageFileGUID, string IcoFileGUID, string DatabaseDate, string HTMLFileGUID, string InfoImageFileGUID, string OverriddeInfoPage, string FilteringOFFText, string Address, string CompanyName, string ContactPerson, string Email, string Telephone, string Fax, string FacebookLink, string LinkedinLink, string TwitterLink, string YoutubeLink, string SupplierHyperlink, string Description, bool IsReleased, int EnableBuildUp, bool EnableTemplates) {
                SupplierRow rowSupplierRow = ((SupplierRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        GUID, Name, LogoImageFileGUID, SmallLogoImageFileGUID, IcoFileGUID, DatabaseDate, HTMLFileGUID, InfoImageFileGUID, OverriddeInfoPage, FilteringOFFText, Address, CompanyName, ContactPerson, Email, Telephone, Fax, FacebookLink, LinkedinLink, TwitterLink, YoutubeLink, SupplierHyperlink, Description, IsReleased, EnableBuildUp, EnableTemplates};
                rowSupplierRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSupplierRow);
                return rowSupplierRow;
            }
            
            public SupplierRow FindByGUID(string GUID) {
                return ((SupplierRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                SupplierDataTable cln = ((SupplierDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new SupplierDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
                this.columnLogoImageFileGUID = base.Columns["LogoImageFileGUID"];
                this.columnSmallLogoImageFileGUID = base.Columns["SmallLogoImageFileGUID"];
                this.columnIcoFileGUID = base.Columns["IcoFileGUID"];
                this.columnDatabaseDate = base.Columns["DatabaseDate"];
                this.columnHTMLFileGUID = base.Columns["HTMLFileGUID"];
                this.columnInfoImageFileGUID = base.Columns["InfoImageFileGUID"];
                this.columnOverriddeInfoPage = base.Columns["OverriddeInfoPage"];
                this.columnFilteringOFFText = base.Columns["FilteringOFFText"];
                this.columnAddress = base.Columns["Address"];
                this.columnCompanyName = base.Columns["CompanyName"];
                this.columnContactPerson = base.Columns["ContactPerson"];
                this.columnEmail = base.Columns["Email"];
                this.columnTelephone = base.Columns["Telephone"];
                this.columnFax = base.Columns["Fax"];
                this.columnFacebookLink = base.Columns["FacebookLink"];
                this.columnLinkedinLink = base.Columns["LinkedinLink"];
                this.columnTwitterLink = base.Columns["TwitterLink"];
                this.columnYoutubeLink = base.Columns["YoutubeLink"];
                this.columnSupplierHyperlink = base.Columns["SupplierHyperlink"];
                this.columnDescription = base.Columns["Description"];
                this.columnIsReleased = base.Columns["IsReleased"];
                this.columnEnableBuildUp = base.Columns["EnableBuildUp"];
                this.columnEnableTemplates = base.Columns["EnableTemplates"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnLogoImageFileGUID = new global::System.Data.DataColumn("LogoImageFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogoImageFileGUID);
                this.columnSmallLogoImageFileGUID = new global::System.Data.DataColumn("SmallLogoImageFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmallLogoImageFileGUID);
                this.columnIcoFileGUID = new global::System.Data.DataColumn("IcoFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIcoFileGUID);
                this.columnDatabaseDate = new global::System.Data.DataColumn("DatabaseDate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDatabaseDate);
                this.columnHTMLFileGUID = new global::System.Data.DataColumn("HTMLFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTMLFileGUID);
                this.columnInfoImageFileGUID = new global::System.Data.DataColumn("InfoImageFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInfoImageFileGUID);
                this.columnOverriddeInfoPage = new global::System.Data.DataColumn("OverriddeInfoPage", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOverriddeInfoPage);
                this.columnFilteringOFFText = new global::System.Data.DataColumn("FilteringOFFText", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilteringOFFText);
                this.columnAddress = new global::System.Data.DataColumn("Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddress);
                this.columnCompanyName = new global::System.Data.DataColumn("CompanyName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompanyName);
                this.columnContactPerson = new global::System.Data.DataColumn("ContactPerson", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnContactPerson);
                this.columnEmail = new global::System.Data.DataColumn("Email", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmail);
                this.columnTelephone = new global::System.Data.DataColumn("Telephone", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTelephone);
                this.columnFax = new global::System.Data.DataColumn("Fax", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFax);
                this.columnFacebookLink = new global::System.Data.DataColumn("FacebookLink", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFacebookLink);
                this.columnLinkedinLink = new global::System.Data.DataColumn("LinkedinLink", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLinkedinLink);
                this.columnTwitterLink = new global::System.Data.DataColumn("TwitterLink", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTwitterLink);
                this.columnYoutubeLink = new global::System.Data.DataColumn("YoutubeLink", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnYoutubeLink);
                this.columnSupplierHyperlink = new global::System.Data.DataColumn("SupplierHyperlink", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSupplierHyperlink);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnIsReleased = new global::System.Data.DataColumn("IsReleased", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsReleased);
                this.columnEnableBuildUp = new global::System.Data.DataColumn("EnableBuildUp", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnableBuildUp);
                this.columnEnableTemplates = new global::System.Data.DataColumn("EnableTemplates", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnableTemplates);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SupplierRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SupplierRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SupplierRow : global::System.Data.DataRow {
            
            private SupplierDataTable tableSupplier;
            
            internal SupplierRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSupplier = ((SupplierDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableSupplier.GUIDColumn]));
                }
                set {
                    this[this.tableSupplier.GUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.NameColumn] = value;
                }
            }
            
            public string LogoImageFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.LogoImageFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LogoImageFileGUID\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.LogoImageFileGUIDColumn] = value;
                }
            }
            
            public string SmallLogoImageFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.SmallLogoImageFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SmallLogoImageFileGUID\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.SmallLogoImageFileGUIDColumn] = value;
                }
            }
            
            public string IcoFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.IcoFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IcoFileGUID\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.IcoFileGUIDColumn] = value;
                }
            }
            
            public string DatabaseDate {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.DatabaseDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DatabaseDate\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.DatabaseDateColumn] = value;
                }
            }
            
            public string HTMLFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.HTMLFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HTMLFileGUID\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.HTMLFileGUIDColumn] = value;
                }
            }
            
            public string InfoImageFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.InfoImageFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'InfoImageFileGUID\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.InfoImageFileGUIDColumn] = value;
                }
            }
            
            public string OverriddeInfoPage {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.OverriddeInfoPageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OverriddeInfoPage\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.OverriddeInfoPageColumn] = value;
                }
            }
            
            public string FilteringOFFText {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.FilteringOFFTextColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilteringOFFText\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.FilteringOFFTextColumn] = value;
                }
            }
            
            public string Address {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.AddressColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Address\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.AddressColumn] = value;
                }
            }
            
            public string CompanyName {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.CompanyNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CompanyName\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.CompanyNameColumn] = value;
                }
            }
            
            public string ContactPerson {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.ContactPersonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ContactPerson\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.ContactPersonColumn] = value;
                }
            }
            
            public string Email {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.EmailColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Email\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.EmailColumn] = value;
                }
            }
            
            public string Telephone {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.TelephoneColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Telephone\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.TelephoneColumn] = value;
                }
            }
            
            public string Fax {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.FaxColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Fax\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.FaxColumn] = value;
                }
            }
            
            public string FacebookLink {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.FacebookLinkColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FacebookLink\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.FacebookLinkColumn] = value;
                }
            }
            
            public string LinkedinLink {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.LinkedinLinkColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LinkedinLink\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.LinkedinLinkColumn] = value;
                }
            }
            
            public string TwitterLink {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.TwitterLinkColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TwitterLink\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.TwitterLinkColumn] = value;
                }
            }
            
            public string YoutubeLink {
                get {
                    try {
                        return ((string)(this[this.tableSupplier.YoutubeLinkColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'YoutubeLink\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.YoutubeLinkColumn] = value;
                }
            }
            
            public int EnableBuildUp {
                get {
                    try {
                        return ((int)(this[this.tableSupplier.EnableBuildUpColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EnableBuildUp\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.EnableBuildUpColumn] = value;
                }
            }
            
            public bool EnableTemplates {
                get {
                    try {
                        return ((bool)(this[this.tableSupplier.EnableTemplatesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EnableTemplates\' in table \'Supplier\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupplier.EnableTemplatesColumn] = value;
                }
            }
            
            public bool IsIcoFileGUIDNull() {
                return this.IsNull(this.tableSupplier.IcoFileGUIDColumn);
            }
            
            public bool IsDatabaseDateNull() {
                return this.IsNull(this.tableSupplier.DatabaseDateColumn);
            }
            
            public bool IsInfoImageFileGUIDNull() {
                return this.IsNull(this.tableSupplier.InfoImageFileGUIDColumn);
            }
            
            public bool IsOverriddeInfoPageNull() {
                return this.IsNull(this.tableSupplier.OverriddeInfoPageColumn);
            }
            
            public bool IsFilteringOFFTextNull() {
                return this.IsNull(this.tableSupplier.FilteringOFFTextColumn);
            }
            
            public bool IsAddressNull() {
                return this.IsNull(this.tableSupplier.AddressColumn);
            }
            
            public bool IsCompanyNameNull() {
                return this.IsNull(this.tableSupplier.CompanyNameColumn);
            }
            
            public bool IsContactPersonNull() {
                return this.IsNull(this.tableSupplier.ContactPersonColumn);
            }
            
            public bool IsEmailNull() {
                return this.IsNull(this.tableSupplier.EmailColumn);
            }
            
            public bool IsTelephoneNull() {
                return this.IsNull(this.tableSupplier.TelephoneColumn);
            }
            
            public bool IsFaxNull() {
                return this.IsNull(this.tableSupplier.FaxColumn);
            }
            
            public bool IsFacebookLinkNull() {
                return this.IsNull(this.tableSupplier.FacebookLinkColumn);
            }
            
            public bool IsLinkedinLinkNull() {
                return this.IsNull(this.tableSupplier.LinkedinLinkColumn);
            }
            
            public bool IsTwitterLinkNull() {
                return this.IsNull(this.tableSupplier.TwitterLinkColumn);
            }
            
            public bool IsYoutubeLinkNull() {
                return this.IsNull(this.tableSupplier.YoutubeLinkColumn);
            }
            
            public bool IsEnableBuildUpNull() {
                return this.IsNull(this.tableSupplier.EnableBuildUpColumn);
            }
            
            public bool IsEnableTemplatesNull() {
                return this.IsNull(this.tableSupplier.EnableTemplatesColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class SupplierRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class TranslationsDataTable : global::System.Data.TypedTableBase<TranslationsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnWord;
            
            private global::System.Data.DataColumn columnTranslation;
            
            private global::System.Data.DataColumn columnLocalizationName;
            
            public TranslationsDataTable() {
                this.TableName = "Translations";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn WordColumn {
                get {
                    return this.columnWord;
                }
            }
            
            public global::System.Data.DataColumn TranslationColumn {
                get {
                    return this.columnTranslation;
                }
            }
            
            public global::System.Data.DataColumn LocalizationNameColumn {
                get {
                    return this.columnLocalizationName;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                TranslationsDataTable cln = ((TranslationsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new TranslationsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnWord = base.Columns["Word"];
                this.columnTranslation = base.Columns["Translation"];
                this.columnLocalizationName = base.Columns["LocalizationName"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnWord = new global::System.Data.DataColumn("Word", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWord);
                this.columnTranslation = new global::System.Data.DataColumn("Translation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTranslation);
                this.columnLocalizationName = new global::System.Data.DataColumn("LocalizationName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLocalizationName);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TranslationsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(TranslationsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TranslationsRow : global::System.Data.DataRow {
            
            private TranslationsDataTable tableTranslations;
            
            internal TranslationsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTranslations = ((TranslationsDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableTranslations.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'Translations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTranslations.GUIDColumn] = value;
                }
            }
            
            public string Word {
                get {
                    try {
                        return ((string)(this[this.tableTranslations.WordColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Word\' in table \'Translations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTranslations.WordColumn] = value;
                }
            }
            
            public string Translation {
                get {
                    try {
                        return ((string)(this[this.tableTranslations.TranslationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Translation\' in table \'Translations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTranslations.TranslationColumn] = value;
                }
            }
            
            public string LocalizationName {
                get {
                    try {
                        return ((string)(this[this.tableTranslations.LocalizationNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LocalizationName\' in table \'Translations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTranslations.LocalizationNameColumn] = value;
                }
            }
            
            public bool IsGUIDNull() {
                return this.IsNull(this.tableTranslations.GUIDColumn);
            }
            
            public bool IsTranslationNull() {
                return this.IsNull(this.tableTranslations.TranslationColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class TranslationsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ValueListValuesDataTable : global::System.Data.TypedTableBase<ValueListValuesRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnValueListGUID;
            
            private global::System.Data.DataColumn columnPropertyValueGUID;
            
            private global::System.Data.DataColumn columnValue;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDisplayedValue;
            
            private global::System.Data.DataColumn columnParameterValue;
            
            private global::System.Data.DataColumn columnData;
            
            private global::System.Data.DataColumn columnSubValueListGUID;
            
            private global::System.Data.DataColumn columnImageFileGUID;
            
            private global::System.Data.DataColumn columnIndex;
            
            public ValueListValuesDataTable() {
                this.TableName = "ValueListValues";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public global::System.Data.DataColumn ValueListGUIDColumn {
                get {
                    return this.columnValueListGUID;
                }
            }
            
            public global::System.Data.DataColumn PropertyValueGUIDColumn {
                get {
                    return this.columnPropertyValueGUID;
                }
            }
            
            public global::System.Data.DataColumn ValueColumn {
                get {
                    return this.columnValue;
                }
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn DisplayedValueColumn {
                get {
                    return this.columnDisplayedValue;
                }
            }
            
            public global::System.Data.DataColumn ParameterValueColumn {
                get {
                    return this.columnParameterValue;
                }
            }
            
            public global::System.Data.DataColumn DataColumn {
                get {
                    return this.columnData;
                }
            }
            
            public global::System.Data.DataColumn SubValueListGUIDColumn {
                get {
                    return this.columnSubValueListGUID;
                }
            }
            
            public global::System.Data.DataColumn ImageFileGUIDColumn {
                get {
                    return this.columnImageFileGUID;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                ValueListValuesDataTable cln = ((ValueListValuesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ValueListValuesDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnValueListGUID = base.Columns["ValueListGUID"];
                this.columnPropertyValueGUID = base.Columns["PropertyValueGUID"];
                this.columnValue = base.Columns["Value"];
                this.columnDisplayName = base.Columns["DisplayName"];
                this.columnDisplayedValue = base.Columns["DisplayedValue"];
                this.columnParameterValue = base.Columns["ParameterValue"];
                this.columnData = base.Columns["Data"];
                this.columnSubValueListGUID = base.Columns["SubValueListGUID"];
                this.columnImageFileGUID = base.Columns["ImageFileGUID"];
                this.columnIndex = base.Columns["Index"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnValueListGUID = new global::System.Data.DataColumn("ValueListGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValueListGUID);
                this.columnPropertyValueGUID = new global::System.Data.DataColumn("PropertyValueGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPropertyValueGUID);
                this.columnValue = new global::System.Data.DataColumn("Value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDisplayedValue = new global::System.Data.DataColumn("DisplayedValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayedValue);
                this.columnParameterValue = new global::System.Data.DataColumn("ParameterValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParameterValue);
                this.columnData = new global::System.Data.DataColumn("Data", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnData);
                this.columnSubValueListGUID = new global::System.Data.DataColumn("SubValueListGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubValueListGUID);
                this.columnImageFileGUID = new global::System.Data.DataColumn("ImageFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImageFileGUID);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ValueListValuesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ValueListValuesRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ValueListValuesRow : global::System.Data.DataRow {
            
            private ValueListValuesDataTable tableValueListValues;
            
            internal ValueListValuesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableValueListValues = ((ValueListValuesDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableValueListValues.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.GUIDColumn] = value;
                }
            }
            
            public string ValueListGUID {
                get {
                    try {
                        return ((string)(this[this.tableValueListValues.ValueListGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValueListGUID\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.ValueListGUIDColumn] = value;
                }
            }
            
            public string PropertyValueGUID {
                get {
                    try {
                        return ((string)(this[this.tableValueListValues.PropertyValueGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PropertyValueGUID\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.PropertyValueGUIDColumn] = value;
                }
            }
            
            public string Value {
                get {
                    try {
                        return ((string)(this[this.tableValueListValues.ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Value\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.ValueColumn] = value;
                }
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableValueListValues.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.DisplayNameColumn] = value;
                }
            }
            
            public string DisplayedValue {
                get {
                    try {
                        return ((string)(this[this.tableValueListValues.DisplayedValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayedValue\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.DisplayedValueColumn] = value;
                }
            }
            
            public string ParameterValue {
                get {
                    try {
                        return ((string)(this[this.tableValueListValues.ParameterValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParameterValue\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.ParameterValueColumn] = value;
                }
            }
            
            public string Data {
                get {
                    try {
                        return ((string)(this[this.tableValueListValues.DataColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Data\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.DataColumn] = value;
                }
            }
            
            public string SubValueListGUID {
                get {
                    try {
                        return ((string)(this[this.tableValueListValues.SubValueListGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubValueListGUID\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.SubValueListGUIDColumn] = value;
                }
            }
            
            public string ImageFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableValueListValues.ImageFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ImageFileGUID\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.ImageFileGUIDColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableValueListValues.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'ValueListValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueListValues.IndexColumn] = value;
                }
            }
            
            public bool IsValueListGUIDNull() {
                return this.IsNull(this.tableValueListValues.ValueListGUIDColumn);
            }
            
            public bool IsPropertyValueGUIDNull() {
                return this.IsNull(this.tableValueListValues.PropertyValueGUIDColumn);
            }
            
            public bool IsValueNull() {
                return this.IsNull(this.tableValueListValues.ValueColumn);
            }
            
            public bool IsDisplayNameNull() {
                return this.IsNull(this.tableValueListValues.DisplayNameColumn);
            }
            
            public bool IsDataNull() {
                return this.IsNull(this.tableValueListValues.DataColumn);
            }
            
            public bool IsSubValueListGUIDNull() {
                return this.IsNull(this.tableValueListValues.SubValueListGUIDColumn);
            }
            
            public bool IsImageFileGUIDNull() {
                return this.IsNull(this.tableValueListValues.ImageFileGUIDColumn);
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tableValueListValues.IndexColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ValueListValuesRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ValueListsDataTable : global::System.Data.TypedTableBase<ValueListsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnName;
            
            public ValueListsDataTable() {
                this.TableName = "ValueLists";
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
            
            public ValueListsRow FindByGUID(string GUID) {
                return ((ValueListsRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                ValueListsDataTable cln = ((ValueListsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ValueListsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnName = base.Columns["Name"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ValueListsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ValueListsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ValueListsRow : global::System.Data.DataRow {
            
            private ValueListsDataTable tableValueLists;
            
            internal ValueListsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableValueLists = ((ValueListsDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableValueLists.GUIDColumn]));
                }
                set {
                    this[this.tableValueLists.GUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableValueLists.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'ValueLists\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValueLists.NameColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ValueListsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class VersionHistoryDataTable : global::System.Data.TypedTableBase<VersionHistoryRow> {
            
            private global::System.Data.DataColumn columnDate;
            
            private global::System.Data.DataColumn columnNote;
            
            private global::System.Data.DataColumn columnSupplierGUID;
            
            public VersionHistoryDataTable() {
                this.TableName = "VersionHistory";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DateColumn {
                get {
                    return this.columnDate;
                }
            }
            
            public global::System.Data.DataColumn NoteColumn {
                get {
                    return this.columnNote;
                }
            }
            
            public global::System.Data.DataColumn SupplierGUIDColumn {
                get {
                    return this.columnSupplierGUID;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                VersionHistoryDataTable cln = ((VersionHistoryDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new VersionHistoryDataTable();
            }
            
            internal void InitVars() {
                this.columnDate = base.Columns["Date"];
                this.columnNote = base.Columns["Note"];
                this.columnSupplierGUID = base.Columns["SupplierGUID"];
            }
            
            private void InitClass() {
                this.columnDate = new global::System.Data.DataColumn("Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDate);
                this.columnNote = new global::System.Data.DataColumn("Note", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNote);
                this.columnSupplierGUID = new global::System.Data.DataColumn("SupplierGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSupplierGUID);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VersionHistoryRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VersionHistoryRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class VersionHistoryRow : global::System.Data.DataRow {
            
            private VersionHistoryDataTable tableVersionHistory;
            
            internal VersionHistoryRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVersionHistory = ((VersionHistoryDataTable)(this.Table));
            }
            
            public global::System.DateTime Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableVersionHistory.DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Date\' in table \'VersionHistory\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVersionHistory.DateColumn] = value;
                }
            }
            
            public string Note {
                get {
                    try {
                        return ((string)(this[this.tableVersionHistory.NoteColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Note\' in table \'VersionHistory\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVersionHistory.NoteColumn] = value;
                }
            }
            
            public string SupplierGUID {
                get {
                    try {
                        return ((string)(this[this.tableVersionHistory.SupplierGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SupplierGUID\' in table \'VersionHistory\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVersionHistory.SupplierGUIDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class VersionHistoryRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ViewPropertiesRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ViewsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class WordsDataTable : global::System.Data.TypedTableBase<WordsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            public WordsDataTable() {
                this.TableName = "Words";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn GUIDColumn {
                get {
                    return this.columnGUID;
                }
            }
            
            public override global::System.Data.DataTable Clone() {
                WordsDataTable cln = ((WordsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new WordsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WordsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(WordsRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class WordsRow : global::System.Data.DataRow {
            
            private WordsDataTable tableWords;
            
            internal WordsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableWords = ((WordsDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    try {
                        return ((string)(this[this.tableWords.GUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GUID\' in table \'Words\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWords.GUIDColumn] = value;
                }
            }
            
            public bool IsGUIDNull() {
                return this.IsNull(this.tableWords.GUIDColumn);
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class WordsRowChangeEvent : global::System.EventArgs {
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class AttachmentsDataTable : global::System.Data.TypedTableBase<AttachmentsRow> {
            
            private global::System.Data.DataColumn columnGUID;
            
            private global::System.Data.DataColumn columnParentGUID;
            
            private global::System.Data.DataColumn columnFileTypeGUID;
            
            private global::System.Data.DataColumn columnFileGUID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnAttachmentTypeGUID;
            
            private global::System.Data.DataColumn columnThumbnailImageFileGUID;
            
            private global::System.Data.DataColumn columnIndex;
            
            private global::System.Data.DataColumn columnSoftwareVersion;
            
            private global::System.Data.DataColumn columnLanguages;
            
            private global::System.Data.DataColumn columnStructuralTypes;
            
            private global::System.Data.DataColumn columnConnectToValues;
            
            private global::System.Data.DataColumn columnTextPositionInDXF;
            
            private global::System.Data.DataColumn columnFunctionalityText;
            
            private global::System.Data.DataColumn columnFunctionalityImageGUID;
            
            private global::System.Data.DataColumn columnRelationshipTypeGUID;
            
            public AttachmentsDataTable() {
                this.TableName = "Attachments";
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
            
            public global::System.Data.DataColumn FileTypeGUIDColumn {
                get {
                    return this.columnFileTypeGUID;
                }
            }
            
            public global::System.Data.DataColumn FileGUIDColumn {
                get {
                    return this.columnFileGUID;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn AttachmentTypeGUIDColumn {
                get {
                    return this.columnAttachmentTypeGUID;
                }
            }
            
            public global::System.Data.DataColumn ThumbnailImageFileGUIDColumn {
                get {
                    return this.columnThumbnailImageFileGUID;
                }
            }
            
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }
            
            public global::System.Data.DataColumn SoftwareVersionColumn {
                get {
                    return this.columnSoftwareVersion;
                }
            }
            
            public global::System.Data.DataColumn LanguagesColumn {
                get {
                    return this.columnLanguages;
                }
            }
            
            public global::System.Data.DataColumn StructuralTypesColumn {
                get {
                    return this.columnStructuralTypes;
                }
            }
            
            public global::System.Data.DataColumn ConnectToValuesColumn {
                get {
                    return this.columnConnectToValues;
                }
            }
            
            public global::System.Data.DataColumn TextPositionInDXFColumn {
                get {
                    return this.columnTextPositionInDXF;
                }
            }
            
            public global::System.Data.DataColumn FunctionalityTextColumn {
                get {
                    return this.columnFunctionalityText;
                }
            }
            
            public global::System.Data.DataColumn FunctionalityImageGUIDColumn {
                get {
                    return this.columnFunctionalityImageGUID;
                }
            }
            
            public global::System.Data.DataColumn RelationshipTypeGUIDColumn {
                get {
                    return this.columnRelationshipTypeGUID;
                }
            }
            
            public AttachmentsRow AddAttachmentsRow(string GUID, string ParentGUID, string FileTypeGUID, string FileGUID, string Name, string AttachmentTypeGUID, string ThumbnailImageFileGUID, int Index, decimal SoftwareVersion, string Languages, string StructuralTypes, string ConnectToValues, string TextPositionInDXF, string FunctionalityText, string FunctionalityImageGUID, string RelationshipTypeGUID) {
                AttachmentsRow rowAttachmentsRow = ((AttachmentsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        GUID, ParentGUID, FileTypeGUID, FileGUID, Name, AttachmentTypeGUID, ThumbnailImageFileGUID, Index, SoftwareVersion, Languages, StructuralTypes, ConnectToValues, TextPositionInDXF, FunctionalityText, FunctionalityImageGUID, RelationshipTypeGUID};
                rowAttachmentsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAttachmentsRow);
                return rowAttachmentsRow;
            }
            
            public AttachmentsRow FindByGUID(string GUID) {
                return ((AttachmentsRow)(this.Rows.Find(new object[] {
                            GUID})));
            }
            
            public override global::System.Data.DataTable Clone() {
                AttachmentsDataTable cln = ((AttachmentsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new AttachmentsDataTable();
            }
            
            internal void InitVars() {
                this.columnGUID = base.Columns["GUID"];
                this.columnParentGUID = base.Columns["ParentGUID"];
                this.columnFileTypeGUID = base.Columns["FileTypeGUID"];
                this.columnFileGUID = base.Columns["FileGUID"];
                this.columnName = base.Columns["Name"];
                this.columnAttachmentTypeGUID = base.Columns["AttachmentTypeGUID"];
                this.columnThumbnailImageFileGUID = base.Columns["ThumbnailImageFileGUID"];
                this.columnIndex = base.Columns["Index"];
                this.columnSoftwareVersion = base.Columns["SoftwareVersion"];
                this.columnLanguages = base.Columns["Languages"];
                this.columnStructuralTypes = base.Columns["StructuralTypes"];
                this.columnConnectToValues = base.Columns["ConnectToValues"];
                this.columnTextPositionInDXF = base.Columns["TextPositionInDXF"];
                this.columnFunctionalityText = base.Columns["FunctionalityText"];
                this.columnFunctionalityImageGUID = base.Columns["FunctionalityImageGUID"];
                this.columnRelationshipTypeGUID = base.Columns["RelationshipTypeGUID"];
            }
            
            private void InitClass() {
                this.columnGUID = new global::System.Data.DataColumn("GUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGUID);
                this.columnParentGUID = new global::System.Data.DataColumn("ParentGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentGUID);
                this.columnFileTypeGUID = new global::System.Data.DataColumn("FileTypeGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileTypeGUID);
                this.columnFileGUID = new global::System.Data.DataColumn("FileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileGUID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnAttachmentTypeGUID = new global::System.Data.DataColumn("AttachmentTypeGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttachmentTypeGUID);
                this.columnThumbnailImageFileGUID = new global::System.Data.DataColumn("ThumbnailImageFileGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnThumbnailImageFileGUID);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnSoftwareVersion = new global::System.Data.DataColumn("SoftwareVersion", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSoftwareVersion);
                this.columnLanguages = new global::System.Data.DataColumn("Languages", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguages);
                this.columnStructuralTypes = new global::System.Data.DataColumn("StructuralTypes", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStructuralTypes);
                this.columnConnectToValues = new global::System.Data.DataColumn("ConnectToValues", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConnectToValues);
                this.columnTextPositionInDXF = new global::System.Data.DataColumn("TextPositionInDXF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTextPositionInDXF);
                this.columnFunctionalityText = new global::System.Data.DataColumn("FunctionalityText", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFunctionalityText);
                this.columnFunctionalityImageGUID = new global::System.Data.DataColumn("FunctionalityImageGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFunctionalityImageGUID);
                this.columnRelationshipTypeGUID = new global::System.Data.DataColumn("RelationshipTypeGUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRelationshipTypeGUID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnGUID}, true));
                this.columnGUID.AllowDBNull = false;
                this.columnGUID.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AttachmentsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AttachmentsRow);
            }
            
            public void RemoveAttachmentsRow(AttachmentsRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AttachmentsRow : global::System.Data.DataRow {
            
            private AttachmentsDataTable tableAttachments;
            
            internal AttachmentsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAttachments = ((AttachmentsDataTable)(this.Table));
            }
            
            public string GUID {
                get {
                    return ((string)(this[this.tableAttachments.GUIDColumn]));
                }
                set {
                    this[this.tableAttachments.GUIDColumn] = value;
                }
            }
            
            public string ParentGUID {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.ParentGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentGUID\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.ParentGUIDColumn] = value;
                }
            }
            
            public string FileTypeGUID {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.FileTypeGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FileTypeGUID\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.FileTypeGUIDColumn] = value;
                }
            }
            
            public string FileGUID {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.FileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FileGUID\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.FileGUIDColumn] = value;
                }
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.NameColumn] = value;
                }
            }
            
            public string AttachmentTypeGUID {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.AttachmentTypeGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttachmentTypeGUID\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.AttachmentTypeGUIDColumn] = value;
                }
            }
            
            public string ThumbnailImageFileGUID {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.ThumbnailImageFileGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ThumbnailImageFileGUID\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.ThumbnailImageFileGUIDColumn] = value;
                }
            }
            
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableAttachments.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.IndexColumn] = value;
                }
            }
            
            public decimal SoftwareVersion {
                get {
                    try {
                        return ((decimal)(this[this.tableAttachments.SoftwareVersionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SoftwareVersion\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.SoftwareVersionColumn] = value;
                }
            }
            
            public string Languages {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.LanguagesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Languages\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.LanguagesColumn] = value;
                }
            }
            
            public string StructuralTypes {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.StructuralTypesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StructuralTypes\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.StructuralTypesColumn] = value;
                }
            }
            
            public string ConnectToValues {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.ConnectToValuesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConnectToValues\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.ConnectToValuesColumn] = value;
                }
            }
            
            public string TextPositionInDXF {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.TextPositionInDXFColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TextPositionInDXF\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.TextPositionInDXFColumn] = value;
                }
            }
            
            public string FunctionalityText {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.FunctionalityTextColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FunctionalityText\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.FunctionalityTextColumn] = value;
                }
            }
            
            public string FunctionalityImageGUID {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.FunctionalityImageGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FunctionalityImageGUID\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.FunctionalityImageGUIDColumn] = value;
                }
            }
            
            public string RelationshipTypeGUID {
                get {
                    try {
                        return ((string)(this[this.tableAttachments.RelationshipTypeGUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RelationshipTypeGUID\' in table \'Attachments\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAttachments.RelationshipTypeGUIDColumn] = value;
                }
            }
            
            public bool IsFileTypeGUIDNull() {
                return this.IsNull(this.tableAttachments.FileTypeGUIDColumn);
            }
            
            public bool IsFileGUIDNull() {
                return this.IsNull(this.tableAttachments.FileGUIDColumn);
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableAttachments.NameColumn);
            }
            
            public bool IsThumbnailImageFileGUIDNull() {
                return this.IsNull(this.tableAttachments.ThumbnailImageFileGUIDColumn);
            }
            
            public bool IsIndexNull() {
                return this.IsNull(this.tableAttachments.IndexColumn);
            }
            
            public bool IsSoftwareVersionNull() {
                return this.IsNull(this.tableAttachments.SoftwareVersionColumn);
            }
            
            public bool IsLanguagesNull() {
                return this.IsNull(this.tableAttachments.LanguagesColumn);
            }
            
            public bool IsConnectToValuesNull() {
                return this.IsNull(this.tableAttachments.ConnectToValuesColumn);
            }
            
            public bool IsTextPositionInDXFNull() {
                return this.IsNull(this.tableAttachments.TextPositionInDXFColumn);
            }
            
            public bool IsFunctionalityTextNull() {
                return this.IsNull(this.tableAttachments.FunctionalityTextColumn);
            }
            
            public bool IsFunctionalityImageGUIDNull() {
                return this.IsNull(this.tableAttachments.FunctionalityImageGUIDColumn);
            }
        }
    }
}

#pragma warning restore 1591
