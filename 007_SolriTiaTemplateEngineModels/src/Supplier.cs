/*
 * Describes a supplier by GUID, name and several plain strings, with CADPlatforms and
 * ProdLibPlatforms stored as long.
 */
namespace SolriTia.TemplateEngine.Models
{
    public class Supplier
    {
        public string GUID { get; set; }
        public string Name { get; set; }
        public string MinSoftwareVersion { get; set; }
        public string Languages { get; set; }
        public string Filetypes { get; set; }
        public long CADPlatforms { get; set; }
        public long ProdLibPlatforms { get; set; }
    }
}
