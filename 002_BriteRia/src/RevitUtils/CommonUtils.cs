using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using ElreRia;

namespace RevitUtils
{
	/// <summary>
	/// Lookups and parameter writing shared by the insert code, and the reflection helpers of PickAccessor.
	/// </summary>
	public static class CommonUtils
	{
		// Characters Revit refuses in the name of a type.
		private static readonly char[] ProhibitedCharacters = { '\\', ':', '{', '}', '[', ']', '|', ';', '<', '>', '?', '`', '~' };

		public static object GetObjectFieldOrPropertyValue(object obj, string name, bool publicOnly)
		{
			if (obj == null)
				return null;
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (publicOnly ? 0 : BindingFlags.NonPublic);
			FieldInfo field = obj.GetType().GetField(name, flags);
			if (field != null)
				return field.GetValue(obj);
			PropertyInfo property = obj.GetType().GetProperty(name, flags);
			return property != null ? property.GetValue(obj, null) : null;
		}

		public static IntPtr PointerToIntPtr(Pointer pointer)
		{
			// IntPtr(void*) takes the boxed pointer as it is when invoked through reflection.
			return (IntPtr)typeof(IntPtr).GetConstructor(new Type[] { Type.GetType("System.Void*") }).Invoke(new object[] { pointer });
		}

		public static Element FindElementByName(Document doc, string name, Type type)
		{
			return new FilteredElementCollector(doc).OfClass(type).FirstOrDefault(e => e.Name == name);
		}

		public static bool TypeNameContainsProhibitedCharacters(string typeName, out string prohibitedCharacters)
		{
			prohibitedCharacters = new string(typeName.Where(c => ProhibitedCharacters.Contains(c)).Distinct().ToArray());
			return prohibitedCharacters.Length > 0;
		}

		public static void ReplaceProhibitedCharactersInTypeName(ref string typeName, char replacement)
		{
			foreach (char c in ProhibitedCharacters)
				typeName = typeName.Replace(c, replacement);
		}

		/// <summary>
		/// Sets the instance's parameters named by the values' Revit property names, except those already set
		/// on its type; each name set is added to setPropertyNames.
		/// </summary>
		public static void SetParametersValues(Document doc, SolriTiaDataset solritiadataset, FamilyInstance instance, InsertRequestEventArgs e, HashSet<string> setPropertyNames)
		{
			foreach (Parameter p in instance.Parameters)
			{
				PropertyValueInfo pvi = e.PropertyValueInfos.Values.FirstOrDefault(v => v.RevitPropertyName != "" && v.RevitPropertyName == p.Definition.Name);
				if (pvi != null && !setPropertyNames.Contains(pvi.RevitPropertyName) && SetParameterValue(p, pvi, doc, solritiadataset))
					setPropertyNames.Add(pvi.RevitPropertyName);
			}
		}

		/// <summary>
		/// Writes the final value as the parameter stores it: text as is, a number with a unit (UnitFactor
		/// units to the metre) in feet, an integer or yes/no as a number.
		/// </summary>
		public static bool SetParameterValue(Parameter parameter, PropertyValueInfo pvi, Document doc, SolriTiaDataset solritiadataset)
		{
			string value = pvi.FinalValue ?? "";
			double number;
			bool isNumber = double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			switch (parameter.StorageType)
			{
				case StorageType.String:
					return parameter.Set(value);
				case StorageType.Double:
					if (!isNumber)
						return false;
					return parameter.Set(pvi.UnitFactor > 0 ? number / pvi.UnitFactor / 0.3048 : number);
				case StorageType.Integer:
					bool yes;
					if (bool.TryParse(value, out yes))
						return parameter.Set(yes ? 1 : 0);
					return isNumber && parameter.Set((int)Math.Round(number));
				default:
					return false;
			}
		}
	}
}
