namespace SolriTia.ClientUI
{
    /// <summary>The command line of a program opened for a supplier's item.</summary>
    public static class ConfigHelper
    {
        public static string GenerateArgs(string supplierGUID, string itemGUID)
        {
            return "/supplier " + supplierGUID + " /item " + itemGUID;
        }
    }
}
