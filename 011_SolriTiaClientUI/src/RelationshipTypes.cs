namespace SolriTia.ClientUI
{
    /// <summary>Relationship types of the supplier data's attachments.</summary>
    internal static class RelationshipTypes
    {
        public const string rel_htmlattachment_html = "rel_htmlattachment_html";
    }
}
