// Plain stand-in for the BricsCAD host program's .NET API, written from this project's calls (022): the
// application with its version, documents (which can be locked), idle event and COM application object
// (whose menu groups the plug-in reaches through `dynamic`). The host example program sets the version,
// opens the documents and raises Idle, as a running host would.
using System;
using System.Collections.Generic;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;

namespace Bricscad.ApplicationServices
{
    public static class Application
    {
        /// <summary>Host side: set by the host example, e.g. "21.0".</summary>
        public static string Version { get; set; }

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static Windows.Window MainWindow { get; } = new Windows.Window();

        /// <summary>The COM application object, used through `dynamic`.</summary>
        public static object AcadApplication { get; } = new BricscadApp.ComApplication();

        public static event EventHandler Idle;

        /// <summary>Host side: the host has nothing to do.</summary>
        public static void RaiseIdle()
        {
            Idle?.Invoke(null, EventArgs.Empty);
        }
    }

    public class DocumentCollection
    {
        private readonly List<Document> _documents = new List<Document>();

        public Document MdiActiveDocument { get; private set; }

        /// <summary>Host side: opens a document and makes it the active one.</summary>
        public void Add(Document document)
        {
            _documents.Add(document);
            MdiActiveDocument = document;
        }
    }

    public class Document
    {
        /// <summary>Host side.</summary>
        public Document(Database database)
        {
            Database = database;
        }

        public Database Database { get; }
        public Editor Editor { get; } = new Editor();

        public TransactionManager TransactionManager
        {
            get { return Database.TransactionManager; }
        }

        public DocumentLock LockDocument()
        {
            return new DocumentLock();
        }
    }

    /// <summary>The stand-in runs one command at a time, so a lock has nothing to hold off.</summary>
    public sealed class DocumentLock : IDisposable
    {
        internal DocumentLock()
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace Bricscad.Windows
{
    public class Window
    {
        /// <summary>Host side: the host's main window handle (none by default).</summary>
        public System.IntPtr Handle { get; set; }
    }
}
