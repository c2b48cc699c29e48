// Plain stand-in for the AutoCAD host program's .NET API, written from this project's calls (015): a
// drawing database that holds the objects added to it (block references, registered application names)
// with their extended data, and transactions that close what they opened and, when aborted, erase what
// was added under them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }

    public enum DxfCode
    {
        ExtendedDataAsciiString = 1000,
        ExtendedDataRegAppName = 1001
    }

    public struct ObjectId
    {
        private static readonly Dictionary<IntPtr, DBObject> objects = new Dictionary<IntPtr, DBObject>();
        private static long lastId;
        private readonly IntPtr _ptr;

        private ObjectId(IntPtr ptr)
        {
            _ptr = ptr;
        }

        public bool IsValid
        {
            get { lock (objects) return _ptr != IntPtr.Zero && objects.ContainsKey(_ptr); }
        }

        internal DBObject Object
        {
            get
            {
                lock (objects)
                {
                    DBObject obj;
                    if (!objects.TryGetValue(_ptr, out obj))
                        throw new InvalidOperationException("No object has the id " + _ptr);
                    return obj;
                }
            }
        }

        internal static ObjectId Register(DBObject obj)
        {
            lock (objects)
            {
                var id = new ObjectId(new IntPtr(++lastId));
                objects.Add(id._ptr, obj);
                return id;
            }
        }
    }

    public class DBObject
    {
        private List<TypedValue> _xdata;
        internal bool open = true;
        internal bool erased;

        public ObjectId ObjectId { get; internal set; }

        /// <summary>True while the object is new or opened by a transaction that has not ended.</summary>
        public bool IsReadEnabled
        {
            get { return open; }
        }

        /// <summary>Read and write access are not told apart here, so there is nothing to upgrade.</summary>
        public void UpgradeOpen()
        {
        }

        /// <summary>The extended data last set, handed back in a new buffer (null when none was set).</summary>
        public ResultBuffer XData
        {
            get { return _xdata == null ? null : new ResultBuffer(_xdata.ToArray()); }
            set { _xdata = value == null ? null : new List<TypedValue>(value.values); }
        }
    }

    public class BlockReference : DBObject
    {
        /// <summary>Host side.</summary>
        public BlockReference(string blockName)
        {
            BlockName = blockName;
        }

        public string BlockName { get; }
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject dbObject)
        {
            DBObject = dbObject;
        }

        public DBObject DBObject { get; }
    }

    public class Database
    {
        /// <summary>Host side: a database with an empty registered application table.</summary>
        public Database()
        {
            TransactionManager = new TransactionManager();
            RegAppTableId = Add(new RegAppTable(this));
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId RegAppTableId { get; }

        public event ObjectEventHandler ObjectAppended;

        /// <summary>Host side: adds an object, as the host's own commands do, and raises ObjectAppended.</summary>
        public ObjectId Add(DBObject obj)
        {
            obj.ObjectId = ObjectId.Register(obj);
            TransactionManager.Top?.created.Add(obj);
            ObjectAppended?.Invoke(this, new ObjectEventArgs(obj));
            return obj.ObjectId;
        }
    }

    public class TransactionManager
    {
        private readonly List<Transaction> _open = new List<Transaction>();

        public Transaction StartTransaction()
        {
            var transaction = new Transaction(this);
            _open.Add(transaction);
            return transaction;
        }

        internal Transaction Top
        {
            get { return _open.Count > 0 ? _open[_open.Count - 1] : null; }
        }

        internal void End(Transaction transaction)
        {
            _open.Remove(transaction);
        }
    }

    /// <summary>Closes the objects it opened when it ends. Objects added to the database while it was the
    /// top transaction are erased when it is aborted or disposed without Commit; on Commit they pass to
    /// the transaction around it, if any.</summary>
    public class Transaction : IDisposable
    {
        private readonly TransactionManager _manager;
        private readonly List<DBObject> _opened = new List<DBObject>();
        internal readonly List<DBObject> created = new List<DBObject>();
        private bool _ended;

        internal Transaction(TransactionManager manager)
        {
            _manager = manager;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return GetObject(id, mode, false);
        }

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            DBObject obj = id.Object;
            if (obj.erased && !openErased)
                throw new InvalidOperationException("The object is erased");
            obj.open = true;
            _opened.Add(obj);
            return obj;
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (add)
                _opened.Add(obj);
        }

        public void Commit()
        {
            End(true);
        }

        public void Dispose()
        {
            End(false);
        }

        private void End(bool commit)
        {
            if (_ended)
                return;
            _ended = true;
            _manager.End(this);
            foreach (DBObject obj in _opened)
                obj.open = false;
            if (!commit)
                created.ForEach(obj => obj.erased = true);
            else
                _manager.Top?.created.AddRange(created);
        }
    }

    public class RegAppTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public class RegAppTable : DBObject
    {
        private readonly Database _database;
        private readonly List<RegAppTableRecord> _records = new List<RegAppTableRecord>();

        internal RegAppTable(Database database)
        {
            _database = database;
        }

        public bool Has(string name)
        {
            return _records.Any(r => !r.erased && r.Name == name);
        }

        public ObjectId Add(RegAppTableRecord record)
        {
            _records.Add(record);
            return _database.Add(record);
        }
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value)
        {
            TypeCode = typeCode;
            Value = value;
        }

        public int TypeCode { get; }
        public object Value { get; }
    }

    public class ResultBuffer : IEnumerable, IDisposable
    {
        internal readonly TypedValue[] values;

        public ResultBuffer(params TypedValue[] values)
        {
            this.values = values;
        }

        public ResultBufferEnumerator GetEnumerator()
        {
            return new ResultBufferEnumerator(values);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ResultBufferEnumerator : IEnumerator
    {
        private readonly TypedValue[] _values;
        private int _index = -1;

        internal ResultBufferEnumerator(TypedValue[] values)
        {
            _values = values;
        }

        public TypedValue Current
        {
            get { return _values[_index]; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            return ++_index < _values.Length;
        }

        public void Reset()
        {
            _index = -1;
        }
    }
}
