namespace ElreRia
{
    public class ClientContext
    {
        /// <summary>
        /// Public fields with no defaults, so each is null until assigned.
        /// </summary>
        public string _supplierGuid;
        public string _itemGuid;
        public string _localization;
    }
}
