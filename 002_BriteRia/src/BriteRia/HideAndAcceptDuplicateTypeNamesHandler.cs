/*
 * On duplicate type names during a copy, keeps the destination's types without prompting.
 */
using Autodesk.Revit.DB;

namespace BriteRia
{
  internal class HideAndAcceptDuplicateTypeNamesHandler : IDuplicateTypeNamesHandler
  {
    public DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args)
    {
      return DuplicateTypeAction.UseDestinationTypes;
    }
  }
}
