/*
 * Lets the user reopen a placed library item in its supplier's library. The Edit command reads the
 * library schema from the selected element's type and finds the supplier row by the schema's
 * supplier GUID. It then creates that supplier's command class by reflection from the row's index
 * and runs it in place of itself. EditUtils puts the Edit button on the ribbon.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Resources;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ElreRia;
using VelleTra;

namespace BriteRia
{
    /// <summary>
    /// Edits the selected library item: runs the button command of the item's supplier, which opens the
    /// library window on the selection.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class EditCommandClass : AbstractCommandClassForSupplier
    {
        public override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            SetCommandEntryPoint(commandData);
            // Only the first selected element is used. With no active document, UIDoc is null, so
            // id stays null and the command ends in the check below.
            ElementId id = UIDoc?.Selection.GetElementIds().FirstOrDefault();
            Element selected = id == null ? null : UIDoc.Document.GetElement(id);
            Element type = selected == null ? null : SchemaBase.GetTypeElement(selected);
            SchemaDbObject schema = new SchemaDbObject();
            // Returns Cancelled rather than Failed in each of these cases: nothing is selected,
            // the element has no type, the schema does not load, or the item is not editable.
            if (type == null || !schema.Load(type) || !schema.IsItemEditable)
            {
                message = "Select an editable SolriTia item.";
                return Result.Cancelled;
            }

            SolriTiaDataset.SuppliersRow supplier = InsertEditTools.GetSolriTiaDataset()?.Suppliers.FirstOrDefault(row => row.GUID == schema.SupplierGuid);
            // Example: a supplier row with Index 3 gives "BriteRia.CommandClass3".
            // Assembly.GetType returns null when no such type exists, which leads to the Failed
            // result below.
            Type command = supplier == null ? null : GetType().Assembly.GetType("BriteRia.CommandClass" + supplier.Index);
            if (command == null)
            {
                message = "The library of the selected item is not installed.";
                return Result.Failed;
            }
            // The created command gets the same command data, message and elements, so its result
            // and message are what Revit sees. Activator needs a public parameterless constructor
            // on that type.
            return ((IExternalCommand)Activator.CreateInstance(command)).Execute(commandData, ref message, elements);
        }

        public void window_OnEditRequested(object sender, InsertRequestEventArgs e)
        {
            // Hands the library window's edit request on to OnInsertRequested, so an edit goes
            // through the same handling as an insert.
            OnInsertRequested(e);
        }
    }

    public static class EditUtils
    {
        /// <summary>
        /// Adds the Edit button on its own panel of the SolriTia tab.
        /// </summary>
        public static void CreateEditCommand(UIControlledApplication app, ResourceManager resMan, ContextualHelp help)
        {
            PushButtonCreator editButton = new PushButtonCreator("Edit", typeof(EditCommandClass).FullName);
            editButton.LongDescription = "Edit the selected SolriTia item in its library.";
            editButton.ContextualHelp = help;
            // The "as Bitmap" casts yield null when a resource is missing or is not a bitmap.
            editButton.ImageRes = resMan.GetObject("edit_command_16") as Bitmap;
            editButton.LargeImageRes = resMan.GetObject("edit_command_32") as Bitmap;
            editButton.ToolTipImageRes = resMan.GetObject("edit_command_tooltip") as Bitmap;
            // CreateRibbonPanel needs the "SolriTia" tab to exist already, so this must run after
            // that tab has been created.
            app.CreateRibbonPanel("SolriTia", "Edit").AddItem(editButton.CreateButtonData());
        }
    }
}
