/*
 * Shows an about window. The constructor stores a version string, and on load the window shows it
 * and fills the rich text box from an RTF licence file next to the running assembly. The OK button
 * closes the window, and clicking the link opens a web page with the system's default handler.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using VeldeVo;
using ElreRia;
using System.Diagnostics;

namespace SolriTia.ClientUI
{
	/// <summary>
	/// Interaction logic for AboutBox.xaml
	/// </summary>
	public partial class AboutBox
	{
		#region Constructor
		#region --AboutBox
		/// <summary>
		/// AboutBox() - Class Constructor
		/// </summary>
		public AboutBox(string version)
		{
			InitializeComponent();
			Version = version;
		}
		#endregion

		#endregion

		#region Members
		#region --Version (string)
		public string Version { get; set; }
		#endregion
		#endregion

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			TextBlock_Version.Text = Version;
			//load the eula file
			string eulafile = AssemblyDirectory + "\\EULA.rtf";
			// If the file is missing, the box keeps its designed content and no message is shown.
			if (File.Exists(eulafile))
			{
				//load the file into the Textbox
				TextRange range = new TextRange(RichTextBox_EULA.Document.ContentStart, RichTextBox_EULA.Document.ContentEnd);
				FileStream fstream = new FileStream(eulafile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				range.Load(fstream, System.Windows.DataFormats.Rtf);
				fstream.Close();
			}


		}

		#region AssemblyDirectory
		public static string AssemblyDirectory
		{
			get
			{
				string codeBase = Assembly.GetExecutingAssembly().CodeBase;
				return Path.GetDirectoryName(new Uri(codeBase).LocalPath);
			}
		}
		#endregion

		#region Button_OK_Click
		private void Button_OK_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		#endregion

		private void Link_SolriTia_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Process.Start("http://www.vendor.example");
		}
	}
}
