/*
 * Defines plain data records for a catalogue of nodes, items and categories and the properties
 * attached to them. Nodes, items and categories name their parent through ParentCategoryGUID.
 * Property values name their owner by ParentGUID and their Property by PropertyGUID. Value-list
 * values name a ValueList and a PropertyValue, and images name their owner by ParentGUID. All
 * links are GUID strings, not object references, so any joining is left to the code that reads the
 * records. A library template pairs a preset definition with a list of page definitions.
 */
namespace SolriTia.TemplateEngine.Models
{
    using System.Collections.Generic;
    using ElreRia;

    //
    // BASE
    //

    public class Node
    {
        /// <summary>
        /// Node carries the fields of both Item and Category: DisplaySubItemsAsPage and IsDivider,
        /// which Item lacks, and FilenameFilter, which Category lacks.
        /// </summary>
        public string GUID { get; set; }
        public string Name { get; set; }

        public string ParentCategoryGUID { get; set; }
        /// <summary>
        /// Index and CADPlatforms are non-nullable ints, so a record that never sets them reads 0.
        /// </summary>
        public int Index { get; set; }
        public int CADPlatforms { get; set; }
        public bool ExcludeFromWebView { get; set; }

        public string imagepath { get; set; }

        public string Filetypes { get; set; }

        public string TranslationsJSON { get; set; }

        public string HtmlFileGUID { get; set; }

        public bool DisplaySubItemsAsPage { get; set; }

        public bool IsDivider { get; set; }
        public string FilenameFilter { get; set; }
    }

    public class Item
    {
        public string GUID { get; set; }
        public string Name { get; set; }

        public string ParentCategoryGUID { get; set; }
        public int Index { get; set; }
        public int CADPlatforms { get; set; }
        public bool ExcludeFromWebView { get; set; }

        public string imagepath { get; set; }

        public string Filetypes { get; set; }

        public string TranslationsJSON { get; set; }

        /// <summary>
        /// Item spells this HTMLFileGUID, while Node and Category use HtmlFileGUID. A
        /// case-sensitive name mapping treats the two as different members.
        /// </summary>
        public string HTMLFileGUID { get; set; }
        public string FilenameFilter { get; set; }


    }

    /// <summary>
    /// Category has the same fields as Node except FilenameFilter.
    /// </summary>
    public class Category
    {
        public string GUID { get; set; }
        public string Name { get; set; }

        public string ParentCategoryGUID { get; set; }
        public int Index { get; set; }
        public int CADPlatforms { get; set; }
        public bool ExcludeFromWebView { get; set; }

        public string imagepath { get; set; }

        public string Filetypes { get; set; }

        public string TranslationsJSON { get; set; }

        public string HtmlFileGUID { get; set; }

        public bool DisplaySubItemsAsPage { get; set; }

        public bool IsDivider { get; set; }
    }


    //
    // PROPERTIES
    //
    public class Property
    {
        public string GUID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// A Property refers to its property type, value type, unit and unit type only by GUID
        /// strings, and keeps its AutoCAD and Revit property names as plain strings.
        /// </summary>
        public string PropertyTypeGUID { get; set; }
        public string ValueTypeGUID { get; set; }
        public string UnitGUID { get; set; }
        public string UnitTypeGUID { get; set; }
        public string AutoCADPropertyName { get; set; }
        public string RevitPropertyName { get; set; }
    }

    public class PropertyValue
    {
        public string GUID { get; set; }

        // Link
        public string ParentGUID { get; set; }
        public string PropertyGUID { get; set; }

        // Data
        public string Value { get; set; }
        public string UnitGUID { get; set; }
        /// <summary>
        /// Many data fields here are nullable (int?, bool?), so a record can leave them absent,
        /// which is distinct from 0 or false.
        /// </summary>
        public int? UIEditingMode { get; set; }
        public int? CADPlatforms { get; set; }
        public bool? NotInheritable { get; set; }
        public string ValueListGUID { get; set; }
        public bool? IsProjectProperty { get; set; }
        /// <summary>
        /// MinValue and MaxValue are strings, so a numeric range check has to parse them first.
        /// </summary>
        public string MinValue { get; set; }
        public string MaxValue { get; set; }

        public string DependingOnPropertyGUID { get; set; }

        public string AttachmentFilenamePattern { get; set; }

        public bool? BelongsToTableView { get; set; }

        public string PropertyName { get; set; }

        public string UnitName { get; set; }

        public string ValueTypeGUID { get; set; }

        public int? IndexOrder { get; set; }

        public string ToolTip { get; set; }

        public string PropertyGroup { get; set; }

        public bool? IsAttachmentFilter { get; set; }

        public string TranslationsJSON { get; set; }
        public string DependingOnPropertyValueGUID { get; set; }
    }

    public class TE_PropertyValueInfo
    {
        public string GUID { get; set; }
        public List<PropertyValueInfo> propertyValueInfos { get; set; }
    }


    public class ValueList
    {
        public string GUID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A value-list value belongs to a ValueList through ValueListGUID and can name another list
    /// through SubValueListGUID. Its IndexOrder is a plain int that defaults to 0, unlike the
    /// nullable IndexOrder on PropertyValue.
    /// </summary>
    public class ValueListValue
    {
        public string GUID { get; set; }

        // Link
        public string ValueListGUID { get; set; }
        public string PropertyValueGUID { get; set; }

        // Data
        public string Value { get; set; }
        public string DisplayName { get; set; }
        public string Data { get; set; }

        public string SubValueListGUID { get; set; }
        public string ImageFileGUID { get; set; }
        public string ImageFilePath { get; set; }
        public int IndexOrder { get; set; }
        public string TranslationsJSON { get; set; }

    }
    //
    // IMAGES
    //

    public class ProductImage
    {
        public string GUID { get; set; }

        // Link
        public string ParentGUID { get; set; }

        // Data
        public string Language { get; set; }
        /// <summary>
        /// IsGalleryImage and ImageNumber are non-nullable, so unset records read false and 0. The
        /// image can be named both by FilePath and by ImageFileGUID.
        /// </summary>
        public bool IsGalleryImage { get; set; }
        public int ImageNumber { get; set; }
        public string FilePath { get; set; }
        public string ImageFileGUID { get; set; }
    }


}

namespace SolriTia.TemplateEngine.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// The constructor fills both members, so a new template has an empty preset definition and an
    /// empty page list rather than nulls. The setters can still assign null later.
    /// </summary>
    public class LibraryTemplate
    {
        public PagePresetDefinition PagePresetDefinition { get; set; }

        public List<TemplatePageDefinition> TemplatePageDefinition { get; set; }
        public LibraryTemplate()
        {
            PagePresetDefinition = new PagePresetDefinition();
            TemplatePageDefinition = new List<TemplatePageDefinition>();
        }
    }
}
