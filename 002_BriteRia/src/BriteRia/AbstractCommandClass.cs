/*
 * Base for the Revit external commands here: it keeps the ExternalCommandData and UIApplication
 * captured by SetCommandEntryPoint, hands out a UIDocument that falls back to the active one, and
 * declares the insert and CAD-extension hooks that subclasses implement. The static instance field
 * lets callbacks outside a command run reach the command that ran last.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ElreRia;
using MelsaZa;
using VeldeVo;

namespace BriteRia
{
    public abstract class AbstractCommandClass : IExternalCommand
    {
        public static AbstractCommandClass _currentCommandClassInstance = null;
        private UIDocument _uiDoc;

        public ExternalCommandData CommandData { get; private set; }
        public UIApplication UIApp { get; private set; }

        public UIDocument UIDoc 
        {
            get
            {
                try
                {
                    // A null _uiDoc makes the Document access throw, so the catch covers that case
                    // too, and both paths fall back to the active document.
                    if (_uiDoc.Document == null) _uiDoc = UIApp.ActiveUIDocument;
                }
                catch (Exception e)
                {
                    _uiDoc = UIApp.ActiveUIDocument;
                }
                return _uiDoc; 
            }
        }

        public InsertRequestEventArgs _insertInProgress;

        public abstract Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);

        /// <summary>
        /// A null cd keeps the earlier data and only refreshes the document; false means there is
        /// no active document.
        /// </summary>
        public bool SetCommandEntryPoint(ExternalCommandData cd = null)
        {
            if (cd != null)
            {
                CommandData = cd;
                UIApp = cd.Application;
            }
            if (UIApp != null) _uiDoc = UIApp.ActiveUIDocument;
            return _uiDoc != null;
        }

        public abstract void OnInsertRequested(InsertRequestEventArgs e);

        public abstract void AfterInsertRequested(List<ElementId> addedElements, InsertRequestEventArgs e);

        public abstract void OnCADEXtensionRequested(object sender, CADRequestEventArgs e);
    }
}
