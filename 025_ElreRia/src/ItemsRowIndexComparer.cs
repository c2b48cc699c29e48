/*
 * Orders item rows by their Index column, and puts rows whose Index is null before all rows that
 * have one.
 */
namespace ElreRia
{
    using System.Collections.Generic;

    public class ItemsRowIndexComparer : IComparer<SupplierDataset.ItemsRow>
    {
        public int Compare(SupplierDataset.ItemsRow x, SupplierDataset.ItemsRow y)
        {
            // A null row counts as equal to any other row, so the method returns 0 instead of
            // throwing.
            if (x == null || y == null)
            {
                return 0;
            }

            if (x.IsIndexNull() && y.IsIndexNull())
            {
                return 0;
            }

            if (x.IsIndexNull())
            {
                return -1;
            }

            if (y.IsIndexNull())
            {
                return 1;
            }

            return x.Index.CompareTo(y.Index);
        }
    }
}
