/*
 * Describes one template page: its name, page type, layout, node GUID, a map of modules, and three
 * attribute groups for layout, components and grid. The full constructor builds empty attribute
 * groups. Each group's own constructor then creates its dictionaries and sub-objects, so a page
 * made that way has no null attribute containers. The parameterless constructor leaves everything
 * null.
 */
namespace SolriTia.TemplateEngine.Models
{
    using System.Collections.Generic;

    public class TemplatePageDefinition
    {
        public string Name { get; set; }
        public string pageType { get; set; }
        public string layout { get; set; }
        public string nodeGUID { get; set; }
        public Dictionary<string, string> modules { get; set; }
        public LayoutAttributes layoutAttributes { get; set; }
        public ComponentAttributes componentAttributes { get; set; }
        public GridAttributes gridAttributes { get; set; }

        /// <summary>
        /// Leaves every member null, including the three attribute groups. Code reading such an
        /// instance has to check layoutAttributes, componentAttributes and gridAttributes for null
        /// before descending into them.
        /// </summary>
        public TemplatePageDefinition() { }
        public TemplatePageDefinition(
            string pagetype,
            string layout,
            string nodeguid,
            Dictionary<string, string> modules
            )
        {
            // Name is not set here and stays null. modules keeps the caller's own dictionary, so
            // later changes the caller makes to it show up in this page.
            this.pageType = pagetype;
            this.layout = layout;
            this.nodeGUID = nodeguid;
            this.modules = modules;
            this.layoutAttributes = new LayoutAttributes();
            this.componentAttributes = new ComponentAttributes();
            this.gridAttributes = new GridAttributes();
        }


        public class LayoutAttributes
        {
            public General general {get; set;}
            public Cell cell {get; set;}
            public LayoutAttributes()
            {
                this.general = new General();
                this.cell = new Cell();
            }

            public class General
            {
                /// <summary>
                /// Each key maps to a list of attribute/value pairs, so one key can hold several
                /// pairs, repeats included, in insertion order.
                /// </summary>
                public Dictionary<string, List<LayoutAttribute>> attributes { get; set; }
                public General()
                {

                    this.attributes = new Dictionary<string, List<LayoutAttribute>>();
                }

            }
            public class Cell
            {
                /// <summary>
                /// Two-level map: the outer key selects an inner string-to-string map of settings.
                /// ComponentAttributes below uses the same shape.
                /// </summary>
                public Dictionary<string, Dictionary<string, string>> attributes { get; set; }
                public Cell()
                {
                    this.attributes = new Dictionary<string, Dictionary<string, string>>();
                }
            }
        }

        public class LayoutAttribute
        {
            public string attribute { get; set; }
            public string value { get; set; }
            public LayoutAttribute() { }
            /// <summary>
            /// The first argument, named attributes, is stored in the singular attribute property.
            /// </summary>
            public LayoutAttribute(string attributes, string value)
            {
                this.attribute = attributes;
                this.value = value;
            }
        }

        public class ComponentAttributes
        {
            public Dictionary<string, Dictionary<string, string>> attributes { get; set; }
            public ComponentAttributes()
            {
                this.attributes = new Dictionary<string, Dictionary<string, string>>();
            }
        }

        public class GridAttributes
        {
            public Display display { get; set; }
            public Grid grid { get; set; }
            /// <summary>
            /// display and grid start with all their flags false, because bools default to false,
            /// and components starts empty.
            /// </summary>
            public Dictionary<string, Component> components { get; set; }
            public GridAttributes()
            {
                this.display = new Display();
                this.grid = new Grid();
                this.components = new Dictionary<string, Component>();
            }

            public class Component
            {
                public string textField { get; set; }
                /// <summary>
                /// imageIndex is a string, not a number, so any index arithmetic has to parse it
                /// first.
                /// </summary>
                public string imageIndex { get; set; }
            }

            public class Display
            {
                public bool description { get; set; }
                public bool arrows { get; set; }
            }

            public class Grid
            {
                public bool description { get; set; }
                public bool icon { get; set; }
            }
        }
    }
}
