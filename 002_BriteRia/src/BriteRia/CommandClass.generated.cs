/*
 * Declares 94 command types, CommandClass8 through CommandClass101, numbered without gaps. Each
 * one inherits everything from CommandClass and adds no members, so the types differ only by name.
 * Each is marked with Revit's Transaction and Regeneration attributes, both set to Manual. Any
 * work done when one of them runs comes from CommandClass and is identical for every number. Revit
 * identifies an external command by its full class name, so each type gives a separate name that a
 * manifest entry or ribbon button can refer to.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BriteRia
{
    /// <summary>
    /// With TransactionMode.Manual, Revit does not wrap the command in a transaction of its own.
    /// Any change to the document must happen inside a Transaction that the command code starts and
    /// commits itself. A modification made outside one is rejected by Revit with an exception.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass8 : CommandClass
    {
    }
    /// <summary>
    /// With RegenerationOption.Manual, the model is not rebuilt automatically after each API call.
    /// Code that reads geometry or parameters after a change may need to call Document.Regenerate
    /// first to see the updated values.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass9 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass10 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass11 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass12 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass13 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass14 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass15 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass16 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass17 : CommandClass
    {
    }
    /// <summary>
    /// Each class carries the two attributes on its own declaration. Changing the mode on one class
    /// therefore alters only that command and leaves every other number as it is.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass18 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass19 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass20 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass21 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass22 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass23 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass24 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass25 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass26 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass27 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass28 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass29 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass30 : CommandClass
    {
    }
    /// <summary>
    /// A new command in this series is added as another empty subclass with the next number and the
    /// same two attributes. Without the Transaction attribute, Revit does not run a class as an
    /// external command.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass31 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass32 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass33 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass34 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass35 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass36 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass37 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass38 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass39 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass40 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass41 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass42 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass43 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass44 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass45 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass46 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass47 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass48 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass49 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass50 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass51 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass52 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass53 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass54 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass55 : CommandClass
    {
    }
    /// <summary>
    /// None of these types overrides anything, so running any two of them gives the same behaviour.
    /// The only way a command could act on its own number is code in CommandClass that checks the
    /// runtime type, since the subclasses hold no state or methods.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass56 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass57 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass58 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass59 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass60 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass61 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass62 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass63 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass64 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass65 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass66 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass67 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass68 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass69 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass70 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass71 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass72 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass73 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass74 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass75 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass76 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass77 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass78 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass79 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass80 : CommandClass
    {
    }
    /// <summary>
    /// Renaming or removing one of these classes changes the full name Revit looks for. Any
    /// registration that refers to the old name then no longer resolves to a type when Revit loads
    /// the add-in.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass81 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass82 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass83 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass84 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass85 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass86 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass87 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass88 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass89 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass90 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass91 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass92 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass93 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass94 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass95 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass96 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass97 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass98 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass99 : CommandClass
    {
    }
    /// <summary>
    /// Every type here is public, which Revit requires in order to create an instance of an
    /// external command from its class name. Making one internal would stop that command from
    /// loading even though it still compiles.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass100 : CommandClass
    {
    }
    /// <summary>
    /// CommandClass101 is the last type in the series, so the next number to add is 102.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClass101 : CommandClass
    {
    }

}
