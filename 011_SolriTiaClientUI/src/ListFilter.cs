/*
 * Comparers that order supplier dataset category rows and item rows by their Index column, plus a
 * holder for one category row and its item rows, with a comparer that orders those holders by the
 * category's Index. The row comparers place a row with a null Index before any row that has one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolriTia.ClientUI
{
	public class CategoriesRowComparer : IComparer<ElreRia.SupplierDataset.CategoriesRow>
	{
		public int Compare(ElreRia.SupplierDataset.CategoriesRow x, ElreRia.SupplierDataset.CategoriesRow y)
		{
			if (x == null || y == null)
			{
				return 0;
			}

			// When both Index values are null the rows count as equal, so the result stays consistent
			// when x and y are swapped.
			if (x.IsIndexNull())
			{
				return y.IsIndexNull() ? 0 : -1;
			}
			if (y.IsIndexNull())
			{
				return 1;
			}
			return x.Index.CompareTo(y.Index);
		}
	}

	/// <summary>
	/// Follows the same rules as CategoriesRowComparer. A null row compares equal to anything, a
	/// null Index sorts first, and two null Indexes tie.
	/// </summary>
	public class ItemsRowComparer : IComparer<ElreRia.SupplierDataset.ItemsRow>
	{
		public int Compare(ElreRia.SupplierDataset.ItemsRow x, ElreRia.SupplierDataset.ItemsRow y)
		{
			if (x == null || y == null)
			{
				return 0;
			}

			if (x.IsIndexNull())
			{
				return y.IsIndexNull() ? 0 : -1;
			}
			if (y.IsIndexNull())
			{
				return 1;
			}
			return x.Index.CompareTo(y.Index);
		}
	}

	public class CategoryWithItems
	{
		public ElreRia.SupplierDataset.CategoriesRow CategoriesRow { get; set; }
		private List<ElreRia.SupplierDataset.ItemsRow> _itemsRows = new List<ElreRia.SupplierDataset.ItemsRow>();
		public List<ElreRia.SupplierDataset.ItemsRow> ItemsRows { get { return _itemsRows; } set { _itemsRows = value; } }

	}

	public class CategoryWithItemsCategoriesIndexComparer : IComparer<CategoryWithItems>
	{
		/// <summary>
		/// Unlike the row comparers, this reads Index directly without checking for null, so both
		/// holders need a CategoriesRow with a non-null Index.
		/// </summary>
		public int Compare(CategoryWithItems x, CategoryWithItems y)
		{
			return x.CategoriesRow.Index.CompareTo(y.CategoriesRow.Index);
		}
	}
}
