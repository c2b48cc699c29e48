using System;
using Autodesk.Revit.DB;

namespace RevitUtils
{
	/// <summary>
	/// The parameter types the plug-in creates, turned into the Revit API's ParameterType of the same name.
	/// </summary>
	public static class ParamTypeWrapper
	{
		public enum ParamType { Text }

		public static object ConvertToAPI(ParamType type)
		{
			return Enum.Parse(typeof(ParameterType), type.ToString());
		}
	}
}
