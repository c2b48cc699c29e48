/*
 * Palette set that follows document switching: before a document is deactivated or destroyed it
 * records whether the palette was visible, and on activation or creation it restores that state.
 */
using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;

namespace ProdLib_AcadExtension
{
	public class AutoHidePaletteSet : PaletteSet
	{
		private bool wasVisible;
		public AutoHidePaletteSet(string name)
			: this(name, name, Guid.NewGuid())
		{
		}
		public AutoHidePaletteSet(string name, Guid toolID)
			: this(name, name, toolID)
		{
		}
		public AutoHidePaletteSet(string name, string cmd, Guid toolID)
			: base(name, cmd, toolID)
		{
			var docs = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
			// An activation event with no document hides the palette but leaves the remembered
			// flag as it was.
			docs.DocumentActivated += (s, e) => Visible = (e.Document != null) && wasVisible;
			docs.DocumentCreated += (s, e) => Visible = wasVisible;
			docs.DocumentToBeDeactivated += (s, e) => wasVisible = Visible;
			docs.DocumentToBeDestroyed += (s, e) =>
			{
				wasVisible = Visible;
				// Closing the last open document hides the palette, while the flag saved just
				// above is kept for the next document.
				if (docs.Count == 1)
					Visible = false;
			};
		}
	}
}
