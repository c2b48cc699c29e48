/*
 * Bundles one category with its child categories, child items, and the property, value-list, image
 * and property-value-info records that belong with them, plus a nested set of request flags in RS.
 * Every list starts null, and nothing in this class creates them.
 */
namespace SolriTia.TemplateEngine.Models
{
    using System.Collections.Generic;

    public class CategoryTemplate
    {
        public CategoryTemplate.RequestSpecification RS { get; set; }

        public Category Category { get; set; }
        public List<Category> ChildCategories { get; set; }
        public List<Item> ChildItems { get; set; }
        public List<PropertyValue> PropertyValues { get; set; }
        public List<Property> Properties { get; set; }
        public List<ValueList> ValueLists { get; set; }
        public List<ValueListValue> ValueListValues { get; set; }
        public List<ProductImage> ProductImages { get; set; }
        public List<TE_PropertyValueInfo> PropertyValueInfos { get; set; }

        public class RequestSpecification
        {
            public bool ChildCategories { get; set; }
            public bool ChildItems { get; set; }
            public bool OwnPropertyValues { get; set; }
            public bool ChildItemPropertyValues { get; set; }
            public bool ChildCategoryPropertyValues { get; set; }
            public bool ProductImages { get; set; }

            /// <summary>
            /// True when at least one of the three property-value flags is set. The
            /// ChildCategories, ChildItems and ProductImages flags play no part in it.
            /// </summary>
            public bool AnyPropertyValues { get { return OwnPropertyValues || ChildItemPropertyValues || ChildCategoryPropertyValues; } }
        }
    }
}
