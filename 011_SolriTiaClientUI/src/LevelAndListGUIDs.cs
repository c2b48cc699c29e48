/*
 * Pairs an integer level with a list GUID string. Both are stored as given and can be changed
 * afterwards.
 */
using ElreRia;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SolriTia.ClientUI
{
	public class LevelAndListGUIDs
	{
		public LevelAndListGUIDs(int level, string listguid)
		{
			Level = level;
			ListGUID = listguid;
		}
		public int Level { get; set; }
		public string ListGUID { get; set; }
	}
}
