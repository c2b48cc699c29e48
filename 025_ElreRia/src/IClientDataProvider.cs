using System.Collections.Generic;

namespace ElreRia
{
    /// <summary>
    /// Interface for providing client-specific data to the product card
    /// The client application implements this interface so the library doesn't need
    /// to know about HealthProducts_DB objects
    /// </summary>
    public interface IClientDataProvider
    {
        /// <summary>
        /// Get the full path to an attachment file
        /// </summary>
        /// <param name="ctx">Client context with strategy/package</param>
        /// <param name="attachmentGuid">GUID of the attachment</param>
        /// <returns>Full path to the attachment file, or empty string if not found</returns>
        string GetAttachmentPath(ClientContext ctx, string attachmentGuid);

        /// <summary>
        /// Get localized translations for a text (using key mechanism)
        /// </summary>
        /// <param name="ctx">Client context with language/strategy info</param>
        /// <param name="text">Text to translate</param>
        /// <returns>Localized text (or original if no translation found)</returns>
        string GetLocalizedText(ClientContext ctx, string text);

        /// <summary>
        /// Get all localized translations as a dictionary
        /// Used by the product card pipeline to pre-translate all text nodes
        /// </summary>
        /// <param name="ctx">Client context with language/strategy info</param>
        /// <returns>Dictionary of original text -> translated text</returns>
        Dictionary<string, string> GetLocalizedTranslations(ClientContext ctx);

        /// <summary>
        /// Get property values with full info (key, attachments, etc.)
        /// </summary>
        /// <param name="ctx">Client context with product info</param>
        /// <returns>List of property groups, where each group contains PropertyValueInfo rows with other properties</returns>
        List<List<PropertyValueInfo>> GetPropertyValuesWithInfo(ClientContext ctx);

        /// <summary>
        /// Get GUIDs of visible attachments for the current strategy/version/package
        /// </summary>
        /// <param name="ctx">Client context with product info</param>
        /// <returns>List of attachment GUIDs that should be included</returns>
        List<string> GetVisibleAttachments(ClientContext ctx);
    }
}
