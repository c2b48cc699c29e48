/*
 * Gives each "My libraries" ribbon button a Revit external command type of its own:
 * CommandClassCL1 to CommandClassCL101, 101 empty subclasses of CommandClass, each marked with
 * manual transaction and manual regeneration. None adds a member, so every one runs CommandClass's
 * behaviour unchanged. Only the class name differs from one to the next, and that name is all that
 * tells the shared code which button was pressed. A button can be bound only to a class that
 * exists, so a button whose number falls outside 1 to 101 would name no type here.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BriteRia
{
    // The command classes of the "My libraries" buttons: the number is the library's index (offset for the
    // centralized libraries), parsed back in AbstractCommandClassForSupplier.ExecuteImpl.
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL1 : CommandClass
    {
    }
    /// <summary>
    /// Revit makes a new instance of the class named by a button each time that button is pressed.
    /// A field put on one of these classes would therefore not outlive a single press, so any state
    /// must live in CommandClass or in statics.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL2 : CommandClass
    {
    }
    /// <summary>
    /// With TransactionMode.Manual, Revit opens no transaction around Execute. The inherited
    /// command must start and commit its own transactions, and a model change made outside one
    /// throws.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL3 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL4 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL5 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL6 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL7 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL8 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL9 : CommandClass
    {
    }
    /// <summary>
    /// The suffixes run from one to three digits (CL1, CL10, CL100). Code that reads the number
    /// back has to take the whole run of trailing digits, not a fixed width; otherwise CL10 and
    /// CL100 would read as CL1.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL10 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL11 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL12 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL13 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL14 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL15 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL16 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL17 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL18 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL19 : CommandClass
    {
    }
    /// <summary>
    /// Worked example: the button for library number 20 is bound to "BriteRia.CommandClassCL20".
    /// Pressing it runs CommandClass's code in an instance of this type, and the trailing "20" is
    /// the only thing that distinguishes this press from the other buttons.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL20 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL21 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL22 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL23 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL24 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL25 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL26 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL27 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL28 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL29 : CommandClass
    {
    }
    /// <summary>
    /// Renaming any of these classes, or moving them out of the BriteRia namespace, breaks the
    /// button whose data stores the old full name. It also changes the number that is read back
    /// from it.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL30 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL31 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL32 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL33 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL34 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL35 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL36 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL37 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL38 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL39 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL40 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL41 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL42 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL43 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL44 : CommandClass
    {
    }
    /// <summary>
    /// To support more libraries, add further classes in the same pattern: the next suffix, both
    /// attributes, an empty body, and CommandClass as the base. Skipping a number leaves that
    /// library without a command type.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL45 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL46 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL47 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL48 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL49 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL50 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL51 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL52 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL53 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL54 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL55 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL56 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL57 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL58 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL59 : CommandClass
    {
    }
    /// <summary>
    /// No CommandClassCL0 exists, so the smallest number a button can carry is 1.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL60 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL61 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL62 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL63 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL64 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL65 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL66 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL67 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL68 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL69 : CommandClass
    {
    }
    /// <summary>
    /// The bodies are empty on purpose so that all buttons behave alike. A member added to just one
    /// of these classes would change the behaviour of that one library's button only.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL70 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL71 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL72 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL73 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL74 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL75 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL76 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL77 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL78 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL79 : CommandClass
    {
    }
    /// <summary>
    /// The string a button stores is the full name, namespace included, for example
    /// "BriteRia.CommandClassCL80". It must match the declared name exactly, including case.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL80 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL81 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL82 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL83 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL84 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL85 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL86 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL87 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL88 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL89 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL90 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL91 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL92 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL93 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL94 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL95 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL96 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL97 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL98 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL99 : CommandClass
    {
    }
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL100 : CommandClass
    {
    }
    /// <summary>
    /// CommandClassCL101 is the last command type, so 101 is the largest number any "My libraries"
    /// button can carry.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandClassCL101 : CommandClass
    {
    }
}
