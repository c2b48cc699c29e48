/*
 * Plain data holders for property values taken from SupplierDataset rows, plus comparers that
 * order those holders and folder, file and sub-item rows. PropertyValuesRawData copies a
 * PropertyValuesRow into plain fields, turning database nulls into null, false or an empty string
 * so later code need not test each column. PropertyValueInfo and PropertyValueWithFinalValue only
 * carry what their callers set. The comparers order by integer indexes or by name, and lists of
 * PropertyValueInfo are ordered by the type index of their first entry.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using static VeldeVo.ConstsAndEnums;

#endregion

namespace ElreRia
{
    #region PropertyValuesRawData

    /// <summary>
    /// Detached copy of one PropertyValuesRow whose fields can be read without the typed row's
    /// Is...Null checks.
    /// </summary>
    public class PropertyValuesRawData
    {
        #region Public vars

        public string GUID = "";

        public string ParentGUID = "";

        public string PropertyGUID = "";

        public string Value = "";

        public string UnitGUID = "";

        public int? UIEditingMode;

        public int? Index;

        public int? CADPlatforms;

        /// <summary>
        /// Declared nullable, but the row constructor stores only true or false here, never null.
        /// </summary>
        public bool? NotInheritable = false;

        public string ValueListGUID = "";

        public bool IsProjectProperty = false;

        public string MinValue = "";

        public string MaxValue = "";

        public string DependingOnPropertyValueGUID = "";

        public string AttachmentFilenamePattern = "";

        public bool BelongsToTableView = false;

        public string PropertyNameVerticalAlignment = "";

        public bool IsAttachmentFilter = false;

        public string ToolTip = "";

        public bool DoNotSetCADParameter = false;

        /// <summary>
        /// The only string field that gets an empty string rather than null when its column is
        /// null.
        /// </summary>
        public string Languages = "";

        #endregion

        #region Constructor

        /// <summary>
        /// Each nullable column is tested before its typed property is read, because a typed
        /// DataSet row property throws when its column is null. String columns map to null, int
        /// columns to null and bool columns to false; for example a row with IsProjectProperty null
        /// and BelongsToTableView true gives false and true. GUID is read with no test, so the row
        /// must have that column set.
        /// </summary>
        public PropertyValuesRawData(SupplierDataset.PropertyValuesRow row)
        {
            GUID = row.GUID;
            ParentGUID = (row.IsParentGUIDNull() ? null : row.ParentGUID);
            PropertyGUID = (row.IsPropertyGUIDNull() ? null : row.PropertyGUID);
            Value = (row.IsValueNull() ? null : row.Value);
            UnitGUID = (row.IsUnitGUIDNull() ? null : row.UnitGUID);
            UIEditingMode = (row.IsUIEditingModeNull() ? (int?) null : row.UIEditingMode);
            Index = (row.IsIndexNull() ? (int?) null : row.Index);
            CADPlatforms = (row.IsCADPlatformsNull() ? (int?) null : row.CADPlatforms);
            NotInheritable = (!row.IsNotInheritableNull() && row.NotInheritable);
            ValueListGUID = (row.IsValueListGUIDNull() ? null : row.ValueListGUID);
            IsProjectProperty = (!row.IsIsProjectPropertyNull() && row.IsProjectProperty);
            MinValue = (row.IsMinValueNull() ? null : row.MinValue);
            MaxValue = (row.IsMaxValueNull() ? null : row.MaxValue);
            DependingOnPropertyValueGUID = (row.IsDependingOnPropertyValueGUIDNull() ? null : row.DependingOnPropertyValueGUID);
            AttachmentFilenamePattern = (row.IsAttachmentFilenamePatternNull() ? null : row.AttachmentFilenamePattern);
            BelongsToTableView = (!row.IsBelongsToTableViewNull() && row.BelongsToTableView);
            PropertyNameVerticalAlignment = (row.IsPropertyNameVerticalAlignmentNull() ? null : row.PropertyNameVerticalAlignment);
            IsAttachmentFilter = (!row.IsIsAttachmentFilterNull() && row.IsAttachmentFilter);
            ToolTip = (row.IsToolTipNull() ? null : row.ToolTip);
            DoNotSetCADParameter = (!row.IsDoNotSetCADParameterNull() && row.DoNotSetCADParameter);
            Languages = (row.IsLanguagesNull() ? "" : row.Languages);
        }

        /// <summary>
        /// Keeps the field defaults: empty strings, null ints and false flags.
        /// </summary>
        public PropertyValuesRawData()
        {
        }

        #endregion
    }

    #endregion

    #region PropertyValueInfo

    /// <summary>
    /// Mutable bundle filled in by callers, holding the copied raw row together with unit, type,
    /// value and per-platform name data.
    /// </summary>
    public class PropertyValueInfo
    {
        #region Public vars

        public string PropertyGUID { get; set; }

        public string PropertyName { get; set; }

        public PropertyValuesRawData PropertyValueRow { get; set; }

        public string UnitName { get; set; }

        public double UnitFactor { get; set; }

        public string UnitGUID { get; set; }

        public string PropertyTypeName { get; set; }

        public string PropertyTypeGUID { get; set; }

        public int PropertyIndex { get; set; }

        public int PropertyTypeIndex { get; set; }

        public string FinalValue { get; set; }

        public CADSoftware CADPlatforms { get; set; }

        public string ValueTypeGUID { get; set; }

        public bool HideProperty { get; set; }

        public string ValueListGUID { get; set; }

        public bool IsValueOverridden { get; set; }

        public string AutoCADPropertyName { get; set; }

        public string RevitPropertyName { get; set; }

        public string SketchUpPropertyName { get; set; }

        public string TeklaPropertyName { get; set; }

        public bool BelongsToTableView { get; set; }

        public string OriginalValue { get; set; }

        public string OverriddenValue { get; set; }

        #endregion

        #region Constructor

        public PropertyValueInfo()
        {
        }

        #endregion
    }

    #endregion

    #region PropertyValueWithFinalValue

    /// <summary>
    /// Holds a reference to the typed row itself, not a copy, next to a value worked out by the
    /// caller.
    /// </summary>
    public class PropertyValueWithFinalValue
    {
        #region Public vars

        public SupplierDataset.PropertyValuesRow PropertyValueRow { get; set; }

        public string FinalValue { get; set; }

        #endregion

        #region Constructor

        public PropertyValueWithFinalValue()
        {
        }

        #endregion
    }

    #endregion

    #region PropertyValueInfoComparer

    public class PropertyValueInfoComparer : IComparer<PropertyValueInfo>
    {
        /// <summary>
        /// Ascending by PropertyIndex; equal indexes compare as 0, so their relative order depends
        /// on the sort that uses this comparer.
        /// </summary>
        public int Compare(PropertyValueInfo x, PropertyValueInfo y)
        {
            return x.PropertyIndex.CompareTo(y.PropertyIndex);
        }
    }

    #endregion

    #region PropertyTypeIndexComparer

    public class PropertyTypeIndexComparer : IComparer<List<PropertyValueInfo>>
    {
        /// <summary>
        /// Only the first entry of each list is looked at, so each list should hold entries that
        /// share one PropertyTypeIndex; First() throws on an empty list.
        /// </summary>
        public int Compare(List<PropertyValueInfo> x, List<PropertyValueInfo> y)
        {
            PropertyValueInfo propertyValue = x.First();
            PropertyValueInfo propertyValue2 = y.First();
            return propertyValue.PropertyTypeIndex.CompareTo(propertyValue2.PropertyTypeIndex);
        }
    }

    #endregion

    #region FoldersRowComparer

    public class FoldersRowComparer : IComparer<SupplierDataset.FoldersRow>
    {
        public int Compare(SupplierDataset.FoldersRow x, SupplierDataset.FoldersRow y)
        {
            // A null row compares as equal to any other row.
            if (x == null || y == null)
            {
                return 0;
            }

            // The Name null test runs on x first, so a row with no name sorts before a named one.
            if (x.IsNameNull())
            {
                return -1;
            }

            if (y.IsNameNull())
            {
                return 1;
            }

            // String.CompareTo uses the current culture, so names are ordered by culture rules
            // rather than by ordinal character codes.
            return x.Name.CompareTo(y.Name);
        }
    }

    #endregion

    #region FilesRowComparer

    public class FilesRowComparer : IComparer<SupplierDataset.FilesRow>
    {
        public int Compare(SupplierDataset.FilesRow x, SupplierDataset.FilesRow y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            // Same ordering as FoldersRowComparer, applied to Filename: a row with no filename
            // comes first.
            if (x.IsFilenameNull())
            {
                return -1;
            }

            if (y.IsFilenameNull())
            {
                return 1;
            }

            return x.Filename.CompareTo(y.Filename);
        }
    }

    #endregion

    #region SubItemIndexComparer

    public class SubItemIndexComparer : IComparer<SupplierDataset.SubItemsRow>
    {
        public int Compare(SupplierDataset.SubItemsRow x, SupplierDataset.SubItemsRow y)
        {
            // Ascending by the sub-item's Index column; equal indexes compare as 0.
            return x.Index.CompareTo(y.Index);
        }
    }

    #endregion
}
