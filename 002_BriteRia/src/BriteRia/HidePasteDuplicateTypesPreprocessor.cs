/*
 * Failure preprocessor that deletes each CannotCopyDuplicates warning raised in a transaction and
 * leaves every other failure in place for Revit's usual handling.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BriteRia
{
  internal class HidePasteDuplicateTypesPreprocessor : IFailuresPreprocessor
  {
    public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
    {
      IList<FailureMessageAccessor> failMessages = failuresAccessor.GetFailureMessages();

      foreach (FailureMessageAccessor failure in failMessages)
      {
        // check failure definition ids 
        // against ones to dismiss
        FailureDefinitionId fid = failure.GetFailureDefinitionId();
        if (fid == BuiltInFailures.CopyPasteFailures.CannotCopyDuplicates)
        {
          failuresAccessor.DeleteWarning(failure);
        }
      }
      // Continue is returned whether or not anything was deleted.
      return FailureProcessingResult.Continue;
    }
  }
}
