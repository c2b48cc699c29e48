/*
 * MyStackPanel raises OnChildrenChanged each time a visual child is added or removed, and
 * SomeStackPanel adds nothing to StackPanel.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using MyLibrary;
using System.Data.OleDb;
using System.CodeDom.Compiler;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Application = System.Windows.Forms.Application;
using TextBox = System.Windows.Controls.TextBox;
using MessageBox = System.Windows.MessageBox;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace SolriTia.ClientUI
{
	/// <summary>
	/// A stackpanel that has an eventhandler for when a child has been added (or removed)
	/// </summary>
	public class MyStackPanel : StackPanel
	{
		public event EventHandler OnChildrenChanged;


		protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
		{
			// The base call runs first, so the panel's children already show the change when
			// handlers run.
			base.OnVisualChildrenChanged(visualAdded, visualRemoved);
			if (OnChildrenChanged != null)
			{
				// The event passes null EventArgs, so handlers must not use their second argument.
				OnChildrenChanged(this, null);
			}
		}
	}
	public class SomeStackPanel : StackPanel
	{
		public SomeStackPanel()
		{

		}
	}
}
