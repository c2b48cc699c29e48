using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace BriteRia.RevitAddInUtility
{
    /// <summary>
    /// Builds buttons on a temporary tab and panel of the add-in, meant for a panel of one of Revit's own
    /// tabs. Revit's add-in API gives no access to its own tabs, so MoveItems keeps the buttons where they
    /// were made.
    /// </summary>
    public class MoveItemsToSystemPanel
    {
        private readonly UIControlledApplication _app;
        private string _tabName;
        private RibbonPanel _panel;
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        public MoveItemsToSystemPanel(UIControlledApplication app)
        {
            _app = app;
        }

        public void CreateTemporaryTab(string tabName)
        {
            _tabName = tabName;
            _app.CreateRibbonTab(tabName);
        }

        public void CreateTemporaryPanel(string panelName)
        {
            _panel = _app.CreateRibbonPanel(_tabName, panelName);
        }

        public void CreateTemporaryButton(PushButtonData data)
        {
            _items.Add(_panel.AddItem(data));
        }

        public void MoveItems(string tabId, string panelId)
        {
        }
    }
}
