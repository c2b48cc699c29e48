/*
 * Plain data holders for filter dropdowns and their bindings. FilteringDropdownData pairs one
 * value list (BindingValueList) with its entries (BindingValueListValue), and FilteringBinding
 * ties a GUID to a string of binding GUIDs, a hash string and a target GUID. Every value is set
 * through a constructor and can be changed afterwards through public setters. Nothing here
 * validates, parses or links the values.
 */
using ElreRia;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Markup;

namespace SolriTia.ClientUI
{
	/// <summary>
	/// Holds one string key and one string value, stored exactly as given, including null.
	/// </summary>
	public class keyValuePairs
	{
		public keyValuePairs(string keys, string values)
		{
			this.keys = keys;
			this.values = values;
		}
		public string keys { get; set; }
		public string values { get; set; }
	}
	public class FilteringDropdownData
	{
		/// <summary>
		/// The parameterless constructor leaves Group and Values null, so Values must be assigned
		/// before anything is added to it.
		/// </summary>
		public FilteringDropdownData() { }
		public FilteringDropdownData(BindingValueList bdGroup, List<BindingValueListValue> bdValues)
		{
			Group = bdGroup;
			Values = bdValues;
		}
		public BindingValueList Group { get; set; }
		public List<BindingValueListValue> Values { get; set; }
	}

	public class FilteringBinding
	{
		/// <summary>
		/// BindingGUIDs is kept as one string, and this class never splits or parses it.
		/// </summary>
		public FilteringBinding(string gUID, string bindingGUIDs, string  hashCode, string targetGUID)
		{
			GUID = gUID;
			BindingGUIDs = bindingGUIDs;
			HashCode = hashCode;
			TargetGUID = targetGUID;
		}
		public string GUID { get; set; }
		public string BindingGUIDs { get; set; }
		public string HashCode { get; set; }
		public string TargetGUID { get; set; }
	}

	public class BindingValueListValue
	{
		/// <summary>
		/// Index is a string here, unlike the int index of BindingValueList, so sorting by it as
		/// text puts "10" before "9".
		/// </summary>
		public BindingValueListValue(
			string gUID,
			string value,
			string displayName,
			string index,
			string subValueListGUID,
			string excludeGUIDs,
			string valueListGUID,
			string valueListValueGUID,
			string language)
		{
			DisplayName = displayName;
			Index = index;
			SubValueListGUID = subValueListGUID;
			ExcludeGUIDs = excludeGUIDs;
			GUID = gUID;
			ValueListGUID = valueListGUID;
			ValueListValueGUID = valueListValueGUID;
			Value = value;
			Language = language;
		}
		public string Value { get; set; }
		public string DisplayName { get; set; }
		public string Index { get; set; }
		public string SubValueListGUID { get; set; }
		public string ExcludeGUIDs { get; set; }
		public string GUID { get; set; }
		public string ValueListGUID { get; set; }
		public string ValueListValueGUID { get; set; }
		public string Language { get; set; }
	}

	public class BindingValueList
	{
		/// <summary>
		/// The GUID parameter has the same name as the property, so the this. qualifier is what
		/// assigns the property instead of the parameter.
		/// </summary>
		public BindingValueList(string GUID, string name, string valueListGUID, int index, int data, string type, string language)
		{
			this.GUID = GUID;
			Name = name;
			ValueListGUID = valueListGUID;
			this.index = index;
			this.data = data;
			this.type = type;
			this.language = language;
		}
		public string GUID { get; set; }
		public string Name { get; set; }
		public string ValueListGUID { get; set; }
		public int index { get; set; }
		public int data { get; set; }
		public string type { get; set; }
		public string language {get; set;}
	}
}
