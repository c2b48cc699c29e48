// Plain stand-in for the ZwCAD host program's .NET API, written from this project's calls (018 ObteNor):
// the application with its documents, idle event, system variables and version, and the COM application
// object whose menu groups the plug-in reaches through `dynamic`. The host example program fills in what
// a running host would (documents, version, variables) and raises Idle.
using System;
using System.Collections;
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZwSoft.ZwCAD.ApplicationServices
{
    public static class Application
    {
        private static readonly Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static Windows.Window MainWindow { get; } = new Windows.Window();

        /// <summary>Host side: set by the host example.</summary>
        public static Version Version { get; set; }

        /// <summary>The COM application object, used through `dynamic`.</summary>
        public static object ZcadApplication { get; } = new Interop.ComApplication();

        public static event EventHandler Idle;

        /// <summary>The value last set, or null.</summary>
        public static object GetSystemVariable(string name)
        {
            object value;
            variables.TryGetValue(name, out value);
            return value;
        }

        public static void SetSystemVariable(string name, object value)
        {
            variables[name] = value;
        }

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

        public event EventHandler<DocumentCollectionEventArgs> DocumentActivated;
        public event EventHandler<DocumentCollectionEventArgs> DocumentToBeDestroyed;

        /// <summary>Host side: opens a document and makes it the active one.</summary>
        public void Add(Document document)
        {
            _documents.Add(document);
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

namespace ZwSoft.ZwCAD.Windows
{
    public class Window
    {
        /// <summary>Host side: the host's main window handle (none by default).</summary>
        public IntPtr Handle { get; set; }
    }
}

namespace ZwSoft.ZwCAD.Interop
{
    public class ComApplication
    {
        public MenuGroups MenuGroups { get; } = new MenuGroups();
    }

    /// <summary>The loaded menu groups. A group keeps the file it was loaded from; the stand-in does not
    /// read the file, so the group's name and menus are what the host sets on it.</summary>
    public class MenuGroups : IEnumerable
    {
        private readonly List<MenuGroup> _groups = new List<MenuGroup>();

        public MenuGroup Load(string menuFileName)
        {
            var group = new MenuGroup(this, menuFileName);
            _groups.Add(group);
            return group;
        }

        public IEnumerator GetEnumerator()
        {
            return _groups.ToArray().GetEnumerator();
        }

        internal void Remove(MenuGroup group)
        {
            _groups.Remove(group);
        }
    }

    public class MenuGroup
    {
        private readonly MenuGroups _owner;

        internal MenuGroup(MenuGroups owner, string menuFileName)
        {
            _owner = owner;
            MenuFileName = menuFileName;
        }

        public string MenuFileName { get; }
        public string Name { get; set; }
        public ItemList Menus { get; } = new ItemList();

        public void Unload()
        {
            _owner.Remove(this);
        }
    }

    /// <summary>Menus of a group, or items of a menu, counted and read by index from 0.</summary>
    public class ItemList : List<object>
    {
        public object Item(int index)
        {
            return this[index];
        }
    }
}
