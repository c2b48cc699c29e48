/*
 * Orders supplier rows by Name or Category, ascending unless Descending is set. SortBy and
 * Descending can be changed between sorts.
 */
namespace ElreRia
{
    using System.Collections.Generic;

    public class SuppliersRowCustomComparer : IComparer<SolriTiaDataset.SuppliersRow>
    {
        public enum SortByProperty
        {
            Name,
            Category
        }

        /// <summary>
        /// Defaults to ascending by Name.
        /// </summary>
        public SuppliersRowCustomComparer()
        {
            this.Descending = false;
            this.SortBy = SortByProperty.Name;
        }

        public SortByProperty SortBy { get; set; }

        public bool Descending { get; set; }

        public int Compare(SolriTiaDataset.SuppliersRow x, SolriTiaDataset.SuppliersRow y)
        {
            // This changes the rows themselves: a null Category becomes an empty string before any
            // comparison, even when sorting by Name, so empty categories sort first.
            if (y.IsCategoryNull())
            {
                y.Category = string.Empty;
            }

            if (x.IsCategoryNull())
            {
                x.Category = string.Empty;
            }

            if (this.SortBy == SortByProperty.Name)
            {
                // Descending order comes from swapping the operands, not from negating the result.
                if (this.Descending == true)
                {
                    return y.Name.CompareTo(x.Name);
                }
                else
                {
                    return x.Name.CompareTo(y.Name);
                }
            }
            else if (this.SortBy == SortByProperty.Category)
            {
                if (this.Descending == true)
                {
                    return y.Category.CompareTo(x.Category);
                }
                else
                {
                    return x.Category.CompareTo(y.Category);
                }
            }

            // Reached only for a SortBy value outside the two named members, and treats the rows
            // as equal.
            return 0;
        }
    }
}
