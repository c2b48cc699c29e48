/*
 * Settings maps string keys to page records, each holding four margin values. The dictionary
 * starts empty, so entries can be added without further setup. SolriTiaUI_test is a window that
 * only loads its XAML.
 */
using Microsoft.Win32;
using MyLibrary;
using ElreRia;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace SolriTia.ClientUI
{
	public class Settings
	{
		public Dictionary<string, page> pages { get; set; } = new Dictionary<string, page>();
	}
	public class page
	{
		/// <summary>
		/// Leaves every margin at 0.
		/// </summary>
		public page() { }
		public page(double marginLeft, double marginTop, double marginRight, double marginBottom)
		{
			this.marginLeft = marginLeft;
			this.marginTop = marginTop;
			this.marginRight = marginRight;
			this.marginBottom = marginBottom;
		}
		public double marginLeft { get; set; }
		public double marginTop { get; set; }
		public double marginRight { get; set; }
		public double marginBottom { get; set; }
	}

	public partial class SolriTiaUI_test : Window
	{
		public SolriTiaUI_test()
		{ 
			InitializeComponent();
		}
	}
}
