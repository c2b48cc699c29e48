// Plain stand-in for the AutoCAD host program's .NET API, written from this project's calls (015): the
// application with its documents, main window, idle event and version. The host example program fills in
// what a running host would (documents, version, the command in progress) and raises Idle.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static Windows.Window MainWindow { get; } = new Windows.Window();

        /// <summary>Host side: set by the host example.</summary>
        public static Version Version { get; set; }

        public static event EventHandler Idle;

        /// <summary>Host side: the host has nothing to do.</summary>
        public static void RaiseIdle()
        {
            Idle?.Invoke(null, EventArgs.Empty);
        }
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    public class DocumentCollection
    {
        private readonly List<Document> _documents = new List<Document>();

        public Document MdiActiveDocument { get; private set; }

        public int Count
        {
            get { return _documents.Count; }
        }

        public event EventHandler<DocumentCollectionEventArgs> DocumentCreated;
        public event EventHandler<DocumentCollectionEventArgs> DocumentToBeDeactivated;
        public event EventHandler<DocumentCollectionEventArgs> DocumentActivated;
        public event EventHandler<DocumentCollectionEventArgs> DocumentToBeDestroyed;

        /// <summary>Host side: opens a document and makes it the active one.</summary>
        public void Add(Document document)
        {
            _documents.Add(document);
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(document));
            if (MdiActiveDocument != null)
                DocumentToBeDeactivated?.Invoke(this, new DocumentCollectionEventArgs(MdiActiveDocument));
            MdiActiveDocument = document;
            DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(document));
        }

        /// <summary>Host side: closes a document; the last one opened before it becomes active.</summary>
        public void Close(Document document)
        {
            DocumentToBeDestroyed?.Invoke(this, new DocumentCollectionEventArgs(document));
            _documents.Remove(document);
            if (MdiActiveDocument == document)
                MdiActiveDocument = _documents.Count > 0 ? _documents[_documents.Count - 1] : null;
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

        /// <summary>The name of the command the host is running, or null; set by the host example.</summary>
        public string CommandInProgress { get; set; }

        /// <summary>Host side: the strings sent to the command line, in order, for the host to run.</summary>
        public Queue<string> StringsToExecute { get; } = new Queue<string>();

        public DocumentLock LockDocument()
        {
            return new DocumentLock();
        }

        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            StringsToExecute.Enqueue(command);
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
