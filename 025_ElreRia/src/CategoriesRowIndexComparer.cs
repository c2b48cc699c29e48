/*
 * Orders category rows by their Index column for sorting, placing rows whose Index is null ahead
 * of rows that have one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElreRia
{
    public class CategoriesRowIndexComparer : IComparer<SupplierDataset.CategoriesRow>
    {
        public int Compare(SupplierDataset.CategoriesRow x, SupplierDataset.CategoriesRow y)
        {
            // A null row on either side compares equal to the other row.
            if (x == null || y == null)
            {
                return 0;
            }

            if (x.IsIndexNull() && y.IsIndexNull())
            {
                return 0;
            }
            // If only x has a null Index and y's Index is 3, this returns -1, so x sorts first.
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
