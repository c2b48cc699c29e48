using System.Linq;

namespace ElreRia
{
    /// <summary>
    /// Extension interface for client-specific product card customizations
    /// This allows clients to customize the product card without modifying the library
    /// </summary>
    public interface IProductCardExtension
    {
        /// <summary>
        /// Create a product card HTML file as a replacement for XML
        /// </summary>
        /// <param name="ctx">Client context with product/version information</param>
        /// <param name="xmlFilePath">Path to the exported XML file from ProdLibrary</param>
        /// <param name="provider">Client data provider for accessing database (can be null)</param>
        /// <returns>Path to the HTML file (XML path with .xml replaced by .html), or null if extension decline to provide html file</returns>
        string CreateProductCard(ClientContext ctx, string xmlFilePath, IClientDataProvider provider);
    }
}
