// Plain stand-in for the Revit API, written from the calls of this project's Revit plug-in (002):
// the host application, its documents, events and shared-parameter file, and the creation helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        private readonly Dictionary<string, DefinitionFile> _definitionFiles = new Dictionary<string, DefinitionFile>(StringComparer.OrdinalIgnoreCase);

        // Host side: the program that plays Revit creates the application with its version number.
        public Application(string versionNumber)
        {
            VersionNumber = versionNumber;
            Create = new Autodesk.Revit.Creation.Application();
        }

        public string VersionNumber { get; }

        // Host side: the documents open in this session and the one the user works in.
        public IList<Document> Documents { get; } = new List<Document>();
        public Document ActiveDocument { get; set; }

        public Autodesk.Revit.Creation.Application Create { get; }

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;
        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;

        public string SharedParametersFilename { get; set; } = "";

        /// <summary>
        /// The definitions created in a shared-parameter file are kept in memory for the session, per file
        /// name; the file must exist, but the stand-in writes nothing into it.
        /// </summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !File.Exists(SharedParametersFilename))
                return null;
            DefinitionFile file;
            if (!_definitionFiles.TryGetValue(SharedParametersFilename, out file))
            {
                file = new DefinitionFile();
                _definitionFiles.Add(SharedParametersFilename, file);
            }
            return file;
        }

        /// <summary>
        /// Hands back the document of this session opened under that path; the stand-in reads no model
        /// file, so any other path gives a new empty document.
        /// </summary>
        public Document OpenDocumentFile(string fileName)
        {
            return Documents.FirstOrDefault(d => string.Equals(d.PathName, fileName, StringComparison.OrdinalIgnoreCase))
                ?? new Document(this, fileName);
        }

        internal void RaiseDocumentChanged(ICollection<ElementId> addedIds)
        {
            DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(addedIds));
        }

        // State the UI objects share, since the plug-in makes new UIApplication objects on the same application.
        internal readonly Dictionary<DockablePaneId, DockablePane> DockablePanes = new Dictionary<DockablePaneId, DockablePane>();
        internal readonly List<RevitCommandId> PostedCommands = new List<RevitCommandId>();
    }

    public class ControlledApplication
    {
        internal ControlledApplication(Application application) { Application = application; }

        internal Application Application { get; }

        public string VersionNumber { get { return Application.VersionNumber; } }

        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;

        // Host side: raised once the host has started and loaded its add-ins. Each handler is called on its
        // own, so one that fails does not keep the next from running; the first failure is thrown after.
        public void RaiseApplicationInitialized()
        {
            Exception failure = null;
            foreach (Delegate handler in ApplicationInitialized?.GetInvocationList() ?? new Delegate[0])
            {
                try { ((EventHandler<ApplicationInitializedEventArgs>)handler)(Application, new ApplicationInitializedEventArgs()); }
                catch (Exception e) { failure = failure ?? e; }
            }
            if (failure != null) throw failure;
        }
    }
}

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        internal Application() { }

        public CategorySet NewCategorySet() { return new CategorySet(); }
        public TypeBinding NewTypeBinding(CategorySet categories) { return new TypeBinding(categories); }
        public InstanceBinding NewInstanceBinding(CategorySet categories) { return new InstanceBinding(categories); }
    }
}
