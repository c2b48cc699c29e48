/*
 * Selection filter for Revit pick operations that accepts only elements of one built-in category.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BriteRia
{
  public class ElementSelectionFilterByCategory : ISelectionFilter
  {
    private int _category;
    public ElementSelectionFilterByCategory(BuiltInCategory cat)
    {
      _category = (int)cat;
    }

    public bool AllowElement(Element elem)
    {
      // Elements without a category are rejected, and the integer id is compared with the stored
      // enum value.
      if (elem != null && elem.Category != null && elem.Category.Id.IntegerValue == _category)
      {
        return true;
      }
      return false;
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
      // References are never filtered.
      return true;
    }
  }
}
