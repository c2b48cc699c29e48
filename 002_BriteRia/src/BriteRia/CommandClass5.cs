/*
 * Revit command with manual transactions; if ExecuteImpl runs on it, Substring(12) of its name
 * gives supplier index 5.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace BriteRia
{
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    public class CommandClass5 : CommandClass
    {
    }
}
