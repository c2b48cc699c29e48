/*
 * Orders installed supplier rows by ascending Index, so a row with Index 2 sorts before one with
 * Index 5.
 */
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace ElreRia
{
    public class InstalledSuppliersRowIndexComparer : IComparer<InstalledSuppliersDataset.InstalledSuppliersRow>
    {
        public int Compare(InstalledSuppliersDataset.InstalledSuppliersRow x, InstalledSuppliersDataset.InstalledSuppliersRow y)
        {
            return x.Index.CompareTo(y.Index);
        }
    }
}
