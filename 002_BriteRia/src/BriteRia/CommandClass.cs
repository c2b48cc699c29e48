/*
 * Revit external command that runs with manual transaction and regeneration modes and forwards its
 * command data, message and element set unchanged to the inherited ExecuteImpl, returning whatever
 * result that base implementation produces.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Visual;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using BIM.IFC.Export.UI;
using Microsoft.Win32;
using SolriTia.IPCCommon;
using ElreRia;
using VeldeVo;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;


namespace BriteRia
{
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]

	public class CommandClass : AbstractCommandClassForSupplier
	{
		public override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        return base.ExecuteImpl(commandData, ref message, elements);
    }
	}
}
