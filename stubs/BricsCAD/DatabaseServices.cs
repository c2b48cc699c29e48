// Plain stand-in for the BricsCAD host program's .NET API (Teigha), written from this project's calls
// (022): a drawing database that holds the objects added to it (registered application names, blocks,
// block references and what the host adds) with their extended data, and transactions that, when
// aborted, erase what was added under them. It reads no drawing files: DxfIn and ReadDwgFile only check
// that the file is there, so a block read in from one is empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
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
        internal bool erased;

        public ObjectId ObjectId { get; internal set; }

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

        /// <summary>One application's extended data: its name and the values up to the next one's (null when none).</summary>
        public ResultBuffer GetXDataForApplication(string applicationName)
        {
            int start = _xdata == null ? -1 : _xdata.FindIndex(v => v.TypeCode == (int)DxfCode.ExtendedDataRegAppName && string.Equals((string)v.Value, applicationName, StringComparison.OrdinalIgnoreCase));
            if (start == -1)
                return null;
            int end = _xdata.FindIndex(start + 1, v => v.TypeCode == (int)DxfCode.ExtendedDataRegAppName);
            return new ResultBuffer(_xdata.GetRange(start, (end == -1 ? _xdata.Count : end) - start).ToArray());
        }
    }

    public class Entity : DBObject
    {
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
        }

        public ObjectId BlockTableRecord { get; }
        public Point3d Position { get; set; }
    }

    /// <summary>A block, or the model space: the entities appended to it.</summary>
    public class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        private readonly List<Entity> _entities = new List<Entity>();
        internal Database database;

        public string Name { get; set; }

        public ObjectId AppendEntity(Entity entity)
        {
            _entities.Add(entity);
            return database.Add(entity);
        }

        public IEnumerator<ObjectId> GetEnumerator()
        {
            return _entities.Where(e => !e.erased).Select(e => e.ObjectId).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Database : IDisposable
    {
        private readonly List<BlockTableRecord> _blocks = new List<BlockTableRecord>();

        /// <summary>Host side: a database with the model space and an empty registered application table.</summary>
        public Database()
        {
            TransactionManager = new TransactionManager();
            RegAppTableId = Add(new RegAppTable(this));
            CurrentSpaceId = AddBlock("*Model_Space");
        }

        /// <summary>The same database; the two flags are not used.</summary>
        public Database(bool buildDefaultDrawing, bool noDocument) : this()
        {
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId RegAppTableId { get; }
        public ObjectId CurrentSpaceId { get; }

        public void DxfIn(string fileName, string logFilename)
        {
            CheckFile(fileName);
        }

        public void ReadDwgFile(string fileName, FileShare fileSharing, bool allowCPConversion, string password)
        {
            CheckFile(fileName);
        }

        /// <summary>Defines a block of that name holding the model space of the given database (always empty
        /// here) and returns its id. A block that already has the name is kept as it is.</summary>
        public ObjectId Insert(string blockName, Database dataBase, bool preserveSourceDatabase)
        {
            BlockTableRecord block = _blocks.FirstOrDefault(b => !b.erased && b.Name == blockName);
            return block != null ? block.ObjectId : AddBlock(blockName);
        }

        /// <summary>The stand-in holds nothing outside managed memory, so there is nothing to release.</summary>
        public void Dispose()
        {
        }

        private ObjectId AddBlock(string name)
        {
            var block = new BlockTableRecord { Name = name, database = this };
            _blocks.Add(block);
            return Add(block);
        }

        private static void CheckFile(string fileName)
        {
            if (!File.Exists(fileName))
                throw new InvalidOperationException("Cannot read " + fileName);
        }

        /// <summary>Host side: adds an object, as the host's own commands do.</summary>
        public ObjectId Add(DBObject obj)
        {
            obj.ObjectId = ObjectId.Register(obj);
            TransactionManager.Top?.created.Add(obj);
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

    /// <summary>Objects added to the database while it is the top transaction are erased when it is
    /// disposed without Commit; on Commit they pass to the transaction around it, if any.</summary>
    public class Transaction : IDisposable
    {
        private readonly TransactionManager _manager;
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
            return obj;
        }

        /// <summary>The object was added to the database already, under this transaction.</summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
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

    public class ResultBuffer : IEnumerable<TypedValue>, IDisposable
    {
        internal readonly TypedValue[] values;

        public ResultBuffer(params TypedValue[] values)
        {
            this.values = values;
        }

        public IEnumerator<TypedValue> GetEnumerator()
        {
            return ((IEnumerable<TypedValue>)values).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
