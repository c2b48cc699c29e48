// Plain stand-in for the AutoCAD host program's .NET API, written from this project's calls (015): the
// document's command-line editor, which 015 only names.
namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
    }
}
