/*
 * Holds two string-to-string maps, one for item presets and one for category presets, and the
 * constructor creates both empty.
 */
namespace SolriTia.TemplateEngine.Models
{
    using System.Collections.Generic;

    public class PagePresetDefinition
    {
        public Dictionary<string, string> itemPresets {get; set;} 
        public Dictionary<string, string> categoryPresets {get; set;}
        public PagePresetDefinition()
        {
            this.itemPresets = new Dictionary<string, string>();
            this.categoryPresets = new Dictionary<string, string>();
        }
    }
} 
