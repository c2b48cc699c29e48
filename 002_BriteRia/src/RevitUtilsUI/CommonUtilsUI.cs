/*
 * Shows a message box when a type name contains prohibited characters, then replaces them with
 * spaces through the ref parameter; a name without prohibited characters shows nothing.
 */
using System;
using RevitUtils;

namespace RevitUtilsUI
{
	public static class CommonUtilsUI
	{
		public static void ReplaceProhibitedCharactersInTypeName_ShowMessage(ref string typeName)
		{
			string prohibitedCharactersString = "";
			if (CommonUtils.TypeNameContainsProhibitedCharacters(typeName, out prohibitedCharactersString))
			{
				System.Windows.MessageBox.Show("Type name '" + typeName + "' contains illegal characters which will be replaced: " + prohibitedCharactersString);
				CommonUtils.ReplaceProhibitedCharactersInTypeName(ref typeName, ' ');
			}
		}
	}
}
