/*
 * Orders supplier rows by their Index column, with no checks for a null row or a null Index.
 */
namespace ElreRia
{
    using System.Collections.Generic;

    public class SuppliersRowIndexComparer : IComparer<SolriTiaDataset.SuppliersRow>
    {
        public int Compare(SolriTiaDataset.SuppliersRow x, SolriTiaDataset.SuppliersRow y)
        {
            return x.Index.CompareTo(y.Index);
        }
    }
}
