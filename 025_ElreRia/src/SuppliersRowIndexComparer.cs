namespace ElreRia
{
    using System.Collections.Generic;

    public class SuppliersRowIndexComparer : IComparer<ProdLibDataset.SuppliersRow>
    {
        public int Compare(ProdLibDataset.SuppliersRow x, ProdLibDataset.SuppliersRow y)
        {
            // Ascending by stored Index only; equal Index values compare equal.
            return x.Index.CompareTo(y.Index);
        }
    }
}
