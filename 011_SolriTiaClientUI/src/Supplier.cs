namespace SolriTia.ClientUI
{
    /// <summary>
    /// A supplier as the OpenCADExpress action uses it: its GUID, its licensor and the path of the
    /// program it opens, as the Suppliers row carries them.
    /// </summary>
    public class Supplier
    {
        public string SupplierGUID;
        public string Licensor;
        public string Path;

        public static implicit operator Supplier(ElreRia.SolriTiaDataset.SuppliersRow row)
        {
            if (row == null)
                return null;
            return new Supplier
            {
                SupplierGUID = row.GUID,
                Licensor = row.Table.Columns.Contains("Licensor") ? row["Licensor"] as string : null,
                Path = row.Table.Columns.Contains("Path") ? row["Path"] as string : null
            };
        }
    }
}
