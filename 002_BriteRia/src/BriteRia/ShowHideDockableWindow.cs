/*
 * Toggles a registered Revit dockable pane, hiding it when shown and showing it otherwise;
 * ReadOnly transaction mode fits because the model is not changed.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace BriteRia
{
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.ReadOnly)]
    public class ShowHideDockableWindow : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The pane is found by this fixed GUID, which must equal the id it was registered
            // with; a null pane is skipped and the command still succeeds.
            DockablePaneId paneId = new DockablePaneId(new Guid("{D67C470F-57A2-464F-9EE6-2317EE1DD814}"));
            DockablePane dockablePane = commandData.Application.GetDockablePane(paneId);
            if (dockablePane != null)
            {
                if (dockablePane.IsShown()) dockablePane.Hide();
                else dockablePane.Show();
            }
            return Result.Succeeded;
        }
    }
}
