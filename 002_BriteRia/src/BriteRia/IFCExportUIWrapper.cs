/*
 * Sets the in-session IFC export configuration to use a given property-set file when that file
 * exists, then posts Revit's built-in IFC export command.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BIM.IFC.Export.UI;
using System;
using System.IO;

namespace BriteRia
{
  class IFCExportUIWrapper
  {
    public static bool DoIFCExport(UIApplication app, string psetsFilePath)
    {
      try
      {
        Document document = app.ActiveUIDocument.Document;
        IFCExportConfiguration exportConfiguration = IFCExportConfiguration.GetInSession();
        // When the file is missing, the configuration is used without changing its user-defined
        // property-set settings.
        if (File.Exists(psetsFilePath))
        {
          exportConfiguration.ExportUserDefinedPsets = true;
          exportConfiguration.ExportUserDefinedPsetsFileName = psetsFilePath;
        }

        Autodesk.Revit.UI.RevitCommandId exportCommand = Autodesk.Revit.UI.RevitCommandId.LookupCommandId("ID_EXPORT_IFC");
        // The posted command is queued and runs after control returns to Revit. A lookup or post
        // failure still yields true; only a thrown exception yields false.
        if (exportCommand != null && app.CanPostCommand(exportCommand))
        {
          app.PostCommand(exportCommand);
        }
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }
  }
}
