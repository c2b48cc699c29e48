using System.Linq;
using Autodesk.Revit.UI;
using AdWindows = Autodesk.Windows;

namespace BriteRia.RevitAddInUtility
{
    /// <summary>
    /// Builds buttons on a temporary tab and panel of the add-in, meant for a panel of one of Revit's own
    /// tabs. Revit's add-in API gives no access to its own tabs, so MoveItems moves them there through
    /// Revit's ribbon (AdWindows).
    /// </summary>
    public class MoveItemsToSystemPanel
    {
        private readonly UIControlledApplication _app;
        private string _tabName;
        private RibbonPanel _panel;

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
            _panel.AddItem(data);
        }

        /// <summary>
        /// Moves the temporary tab's buttons into the panel panelId of Revit's tab tabId and drops the
        /// temporary tab. Where Revit has no such panel, the buttons stay where they were made.
        /// </summary>
        public void MoveItems(string tabId, string panelId)
        {
            AdWindows.RibbonControl ribbon = AdWindows.ComponentManager.Ribbon;
            AdWindows.RibbonTab temporaryTab = ribbon.Tabs.FirstOrDefault(t => t.Id == _tabName);
            AdWindows.RibbonPanel panel = ribbon.Tabs.Where(t => t.Id == tabId).SelectMany(t => t.Panels).FirstOrDefault(p => p.Source.Id == panelId);
            if (temporaryTab == null || panel == null)
                return;

            foreach (AdWindows.RibbonPanel temporaryPanel in temporaryTab.Panels)
            {
                foreach (AdWindows.RibbonItem item in temporaryPanel.Source.Items.ToList())
                {
                    temporaryPanel.Source.Items.Remove(item);
                    panel.Source.Items.Add(item);
                }
            }
            ribbon.Tabs.Remove(temporaryTab);
        }
    }
}
