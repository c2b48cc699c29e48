/*
 * Dockable Revit pane that shows one tab per generated supplier panel and routes the panels'
 * events to Revit. RefreshContent and the static handlers write to the tab control of
 * ApplicationClass.MainDockableWindow, not to the instance they run on. A search replaces all tabs
 * with a single Search Results tab. Clearing the search restores the supplier tabs only while that
 * single tab is showing. Command events look up a Revit command by name and post it.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using ProdL = MelsaZa;
using VeldeVo;
using System.Collections.Generic;
using System;

namespace BriteRia
{
    /// <summary>
    /// Interaction logic for ManagerPanel_Shared.xaml
    /// </summary>
    public partial class ManagerPanel_Shared : Page, IDockablePaneProvider
    {
        public UIApplication _uiApp;

        public ManagerPanel_Shared(UIApplication app)
        {
            _uiApp = app;
            InitializeComponent();
        }
        
        /// <summary>
        /// When changed is true, each panel shows a restart warning; otherwise any warning is
        /// hidden.
        /// </summary>
        public void RefreshContent(bool changed = false)
        {
            List<ProdL.SupplierList> panels = null;
            panels = ProdL.Generator.GeneratePanels(ProdL.PanelSettings.ThemeColors.kRevit, ConstsAndEnums.CADSoftware.Revit);
            // A null result returns before the clear, so the current tabs stay in place.
            if (panels == null) { return; }

            ApplicationClass.MainDockableWindow._tcSuppliersTab.Items.Clear();
            

            foreach (var item in panels)
            {
                AddEventTriggers(item);

                if (changed)
                {
                    item.ShowWarning("ProdLib-ribbon content has changed. You must restart Revit for these changes to take effect.");
                }
                else
                {
                    item.HideWarning();
                }

                TabItem titem = new TabItem();
                titem.Header = item.Settings.Name;
                titem.Content = item;
                ApplicationClass.MainDockableWindow._tcSuppliersTab.Items.Add(titem);
            }
            // Reselects the tab named by ActiveTabName and falls back to the first tab when no
            // panel has that name.
            int index = panels.FindIndex(x => x.Settings.Name == ProdL.Generator.ActiveTabName);
            if (index == -1) { index = 0; }
            ApplicationClass.MainDockableWindow._tcSuppliersTab.SelectedIndex = index;
        }

        /// <summary>
        /// Each generated panel, including the search results panel, gets the same three handlers,
        /// so commands and searches work from any tab.
        /// </summary>
        private static void AddEventTriggers(ProdL.SupplierList panel)
        {
            panel.CADCommandCalled += DockingPanel_CADCommandCalled;
            panel.SearchControl.SearchCommandCalled += DockingPanel_SearchCommandCalled;
            panel.SearchControl.ClearSearchCommandCalled += DockingPanel_ClearSearchCommandCalled;
        }

        private static void DockingPanel_SearchCommandCalled(object sender, ProdL.SearchCommandCalledEventArgs e)
        {
            // An empty search text does nothing and keeps the current tabs.
            if(e.CommandArgs != "")
            {
                ApplicationClass.MainDockableWindow._tcSuppliersTab.Items.Clear();
                var panel = ProdL.Generator.GenerateSearchResults(ProdL.PanelSettings.ThemeColors.kRevit, ConstsAndEnums.CADSoftware.Revit);
                AddEventTriggers(panel);

                TabItem titem = new TabItem();
                titem.Header = "Search Results";
                titem.Content = panel;
                ApplicationClass.MainDockableWindow._tcSuppliersTab.Items.Add(titem);

                //When done, switch to results tab. Caused Access exception if not async
                ApplicationClass.MainDockableWindow.Dispatcher.BeginInvoke(new Action(() => 
                {
                    ApplicationClass.MainDockableWindow._tcSuppliersTab.SelectedIndex = 0;
                }));
            }
        }
        private static void DockingPanel_ClearSearchCommandCalled(object sender, ProdL.ClearSearchCommandCalledEventArgs e)
        {
            // The header text must match the one given to the results tab in the search handler;
            // otherwise clearing leaves the results shown.
            if(ApplicationClass.MainDockableWindow._tcSuppliersTab.Items.Count == 1 &&
                ((TabItem)ApplicationClass.MainDockableWindow._tcSuppliersTab.Items[0]).Header.ToString() == "Search Results")
            {
                ApplicationClass.MainDockableWindow.RefreshContent();
            }
        }

        private static void DockingPanel_CADCommandCalled(object sender, ProdL.CADCommandCalledEventArgs e)
        {
            if (e.CommandArgs != "")
            {
                // LookupCommandId yields null for an unknown name, and CanPostCommand is checked
                // so PostCommand is only called when Revit accepts the command. The posted command
                // runs after control returns to Revit.
                RevitCommandId commandId = RevitCommandId.LookupCommandId(e.CommandArgs);

                if (commandId != null && ApplicationClass.MainDockableWindow._uiApp.CanPostCommand(commandId))
                {
                    ApplicationClass.MainDockableWindow._uiApp.PostCommand(commandId);
                }
            }
        }

        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this as FrameworkElement;

            // On first display the pane docks as a tab behind the Project Browser.
            data.InitialState = new DockablePaneState();
            data.InitialState.DockPosition = DockPosition.Tabbed;
            data.InitialState.TabBehind = DockablePanes.BuiltInDockablePanes.ProjectBrowser;
        }

        private void Active_Loaded(object sender, RoutedEventArgs e)
        {
            this.RefreshContent();
        }
    }
}
