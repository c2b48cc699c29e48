/*
 * Data shapes for a supplier's content. supplierProperties gathers identity, contact and social
 * details, pages, version history, a group filter and filtering data. categoryOrItem builds a tree
 * of categories and items, with a depth on each node. ItemInformation carries the GUIDs needed to
 * load one node. Apart from constructors that store their arguments, the classes contain no logic.
 */
using System.Collections.Generic;
using MyLibrary;
using ElreRia;
using System.Windows.Controls;
using System.Windows;

namespace SolriTia.ClientUI
{
	public class supplierProperties
	{
		/// <summary>
		/// After this constructor, pages, versionHistory, filteringDropdownDatas, filteringBindings
		/// and groupFilter are all null, so callers must assign them before adding to them or
		/// reading them.
		/// </summary>
		public supplierProperties() { }

		public string supplierGUID { get; set; }
		public string name { get; set; }
		public string website { get; set; }

		public List<supplierPageProperties> pages { get; set; }
		public string webrootFolder { get; set; }
		public string frontpage { get; set; }
		public string logoPath { get; set; }
		public groupFilter groupFilter { get; set; }
		public List<versionNoteProperties> versionHistory { get; set; }

		public string companyName { get; set; }
		public string longDescription { get; set; }
		public string address { get; set; }
		public string fax { get; set; }
		public string phone { get; set; }
		public string email { get; set; }
		public string contactPerson { get; set; }
		public string facebook { get; set; }
		public string linkedIn { get; set; }
		public string twitter { get; set; }
		public string youtube { get; set; }

		public bool overrideInfoPage { get; set; }
		public string overridingPagePath { get; set; }

		public bool showTutorial { get; set; }

		public List<FilteringDropdownData> filteringDropdownDatas {get ; set; }
		public List<FilteringBinding> filteringBindings {get ; set; }

		public string supplierContacts {get ; set; }

		public string defaultLanguage { get; set; }
		public string globalLanguage { get; set; }
	}

	public class supplierPageProperties
	{
		/// <summary>
		/// supplierGuid is stored in supplierGUID, and plainInstanceUrl is kept whether or not
		/// plainBrowserInstance is true.
		/// </summary>
		public supplierPageProperties(string name, int index, string htmlFilePath, string iconPath, string supplierGuid, bool plainBrowserInstance, string plainInstanceUrl, bool isItemPage)
		{
			this.name = name;
			this.index = index;
			this.htmlFilePath = htmlFilePath;
			this.iconPath = iconPath;
			this.supplierGUID = supplierGuid;
			this.plainBrowserInstance = plainBrowserInstance;
			this.plainInstanceUrl = plainInstanceUrl;
			this.isItemPage = isItemPage;
		}
		public string name { get; set; }
		public int index { get; set; }
		public string htmlFilePath { get; set; }
		public string iconPath { get; set; }
		public string supplierGUID { get; set; }
		public bool isItemPage { get; set; }


		public bool plainBrowserInstance { get; set; }
		public string plainInstanceUrl { get; set; }
	}

	public class versionNoteProperties
	{
		public versionNoteProperties(string date, string note)
		{
			this.date = date;
			this.note = note;
		}
		public string date { get; set; }
		public string note { get; set; }
	}


	public class groupFilter
	{
		/// <summary>
		/// optionValues and optionNames are stored as two separate lists, and nothing checks that
		/// their lengths match, so code that pairs them by position has to guarantee this.
		/// </summary>
		public groupFilter(string name, string defaultOptionName, List<string> optionValues, List<string> optionNames)
		{
			this.name = name;
			this.defaultOptionName = defaultOptionName;
			this.optionValues = optionValues;
			this.optionNames = optionNames;
		}
		public string name { get; set; }
		public string defaultOptionName { get; set; }
		public List<string> optionValues { get; set; }
		public List<string> optionNames { get; set; }
	}

	public class categoryOrItem
	{
		/// <summary>
		/// children always starts as a new empty list, so tree-building code can add to it
		/// directly. The groupFilter list passed in is kept as the same instance. depth is stored
		/// as given and is not computed from any parent.
		/// </summary>
		public categoryOrItem(string GUID, string name, bool isItem, bool isDivider, bool hide, List<string> groupFilter, string htmlPath, int depth)
		{
			this.GUID = GUID;
			this.name = name;
			this.isItem = isItem;
			this.isDivider = isDivider;
			this.hide = hide;
			this.groupFilter = groupFilter;
			this.htmlPath = htmlPath;
			children = new List<categoryOrItem>();
			this.depth = depth;
		}
		public string GUID { get; set; }
		public string name { get; set; }
		public bool isItem { get; set; }
		public bool isDivider { get; set; }
		public bool hide { get; set; }
		public List<string> groupFilter { get; set; }
		public string htmlPath { get; set; }
		public List<categoryOrItem> children { get; set; }
		public int depth { get; set; }
	}


	public class ItemInformation
	{
		/// <summary>
		/// This class will help providing all the necesarry information for loading a category or an item loading
		/// </summary>
		/// <param name="nodeGuid"></param>
		/// <param name="htmlfileguid"></param>
		/// <param name="isCategory"></param>
		public ItemInformation(string nodeGuid, string htmlfileguid, bool isCategory)
		{
			// The chained assignment gives RepresentorGUID, SelectedItemGUID and NodeGUID the same
			// nodeGuid, so a caller that needs a different selected or representing item must
			// change those properties afterwards.
			RepresentorGUID = SelectedItemGUID = NodeGUID = nodeGuid;
			HTMLFileGUID = htmlfileguid;
			IsCategory = isCategory;
		}
		public string NodeGUID { get; set; }
		public string SelectedItemGUID { get; set; }
		public string RepresentorGUID { get; set; }
		public string HTMLFileGUID { get; set; }
		public bool IsCategory { get; set; }

	}
}
