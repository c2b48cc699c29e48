/*
 * Holds one item with its property values, properties, value lists, value-list values, images and
 * property-value infos, plus two request flags in RS. Every list stays null until it is assigned.
 */
namespace SolriTia.TemplateEngine.Models
{
    using System.Collections.Generic;

    public class ItemTemplate
    {
        public ItemTemplate.RequestSpecification RS { get; set; }

        public Item Item { get; set; }
        public List<PropertyValue> PropertyValues { get; set; }
        public List<Property> Properties { get; set; }
        public List<ValueList> ValueLists { get; set; }
        public List<ValueListValue> ValueListValues { get; set; }
        public List<ProductImage> ProductImages { get; set; }
        public List<TE_PropertyValueInfo> PropertyValueInfos { get; set; }

        public class RequestSpecification
        {
            public bool PropertyValues { get; set; }
            public bool ProductImages { get; set; }
        }
    }
}
