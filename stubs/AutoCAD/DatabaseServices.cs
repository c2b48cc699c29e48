// Plain stand-in for the AutoCAD host program's .NET API, written from this project's calls (015): a
// drawing database that holds the objects added to it (blocks, block references, registered application
// names) with their extended data, and transactions that close what they opened and, when aborted, erase
// what was added under them. It reads no drawing files: DxfIn and ReadDwgFile only check that the file is
// there, so a drawing read in stays empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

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

        public Database Database { get; internal set; }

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

        /// <summary>The named application's part of the extended data: its name entry and the values up to
        /// the next application name (null when it has none).</summary>
        public ResultBuffer GetXDataForApplication(string applicationName)
        {
            TypedValue[] values = (_xdata ?? new List<TypedValue>())
                .SkipWhile(v => v.TypeCode != (int)DxfCode.ExtendedDataRegAppName || !Equals(v.Value, applicationName))
                .TakeWhile((v, i) => i == 0 || v.TypeCode != (int)DxfCode.ExtendedDataRegAppName).ToArray();
            return values.Length == 0 ? null : new ResultBuffer(values);
        }

        /// <summary>A copy that is in no database yet, with the same values and extended data.</summary>
        internal virtual DBObject Copy()
        {
            var copy = (DBObject)MemberwiseClone();
            copy.ObjectId = new ObjectId();
            copy.Database = null;
            copy.open = true;
            copy.erased = false;
            copy._xdata = _xdata == null ? null : new List<TypedValue>(_xdata);
            return copy;
        }
    }

    public class Entity : DBObject
    {
        internal ObjectId ownerId;

        /// <summary>The name of the block (or space) that holds the entity; null while it is in none.</summary>
        public string BlockName
        {
            get { return ownerId.IsValid ? ((SymbolTableRecord)ownerId.Object).Name : null; }
        }
    }

    public class BlockReference : Entity
    {
        private DynamicBlockReferencePropertyCollection _properties = new DynamicBlockReferencePropertyCollection();

        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
        }

        public ObjectId BlockTableRecord { get; }
        public Point3d Position { get; set; }

        /// <summary>Radians about the Z axis.</summary>
        public double Rotation { get; set; }

        public void TransformBy(Matrix3d transform)
        {
            Position = Position.TransformBy(transform);
            Rotation += transform.RotationAboutZ;
        }

        /// <summary>A reference starts with no dynamic properties; it is dynamic once one is added.</summary>
        public DynamicBlockReferencePropertyCollection DynamicBlockReferencePropertyCollection
        {
            get { return _properties; }
        }

        public bool IsDynamicBlock
        {
            get { return _properties.Count > 0; }
        }

        /// <summary>The copy has the position, rotation and extended data, but no dynamic properties.</summary>
        internal override DBObject Copy()
        {
            var copy = (BlockReference)base.Copy();
            copy._properties = new DynamicBlockReferencePropertyCollection();
            return copy;
        }
    }

    public class DynamicBlockReferenceProperty
    {
        public DynamicBlockReferenceProperty(string propertyName, object value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        public string PropertyName { get; }
        public object Value { get; set; }
    }

    public class DynamicBlockReferencePropertyCollection : List<DynamicBlockReferenceProperty>
    {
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

    public class Database : IDisposable
    {
        /// <summary>Every database starts with a block table holding the model space, and an empty
        /// registered application table; the two flags are not used.</summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager();
            var blockTable = new BlockTable();
            BlockTableId = AddObject(blockTable);
            CurrentSpaceId = blockTable.Add(new BlockTableRecord { Name = "*Model_Space" });
            RegAppTableId = AddObject(new RegAppTable());
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId CurrentSpaceId { get; }
        public ObjectId RegAppTableId { get; }

        public event ObjectEventHandler ObjectAppended;

        public void DxfIn(string fileName, string logFilename)
        {
            CheckFile(fileName);
        }

        public void ReadDwgFile(string fileName, FileShare fileSharing, bool allowCPConversion, string password)
        {
            CheckFile(fileName);
        }

        /// <summary>Defines a block of that name holding copies of the model space of the given database,
        /// and returns its id. A block that already has the name is kept as it is.</summary>
        public ObjectId Insert(string blockName, Database dataBase, bool preserveSourceDatabase)
        {
            var blockTable = (BlockTable)BlockTableId.Object;
            if (blockTable.Has(blockName))
                return blockTable[blockName];

            var block = new BlockTableRecord { Name = blockName };
            blockTable.Add(block);
            foreach (ObjectId id in (BlockTableRecord)dataBase.CurrentSpaceId.Object)
                block.AppendEntity((Entity)id.Object.Copy());
            return block.ObjectId;
        }

        /// <summary>The stand-in holds nothing outside managed memory, so there is nothing to release.</summary>
        public void Dispose()
        {
        }

        internal ObjectId AddObject(DBObject obj)
        {
            obj.Database = this;
            obj.ObjectId = ObjectId.Register(obj);
            TransactionManager.Top?.created.Add(obj);
            ObjectAppended?.Invoke(this, new ObjectEventArgs(obj));
            return obj.ObjectId;
        }

        private static void CheckFile(string fileName)
        {
            if (!File.Exists(fileName))
                throw new InvalidOperationException("Cannot read " + fileName);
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

    public class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public class SymbolTable : DBObject
    {
        private readonly List<SymbolTableRecord> _records = new List<SymbolTableRecord>();

        public bool Has(string name)
        {
            return Find(name) != null;
        }

        public ObjectId this[string name]
        {
            get
            {
                SymbolTableRecord record = Find(name);
                if (record == null)
                    throw new InvalidOperationException("No record is named " + name);
                return record.ObjectId;
            }
        }

        public ObjectId Add(SymbolTableRecord record)
        {
            _records.Add(record);
            return Database.AddObject(record);
        }

        private SymbolTableRecord Find(string name)
        {
            return _records.FirstOrDefault(r => !r.erased && r.Name == name);
        }
    }

    public class RegAppTable : SymbolTable
    {
    }

    public class RegAppTableRecord : SymbolTableRecord
    {
    }

    public class BlockTable : SymbolTable
    {
    }

    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        private readonly List<Entity> _entities = new List<Entity>();

        public ObjectId AppendEntity(Entity entity)
        {
            entity.ownerId = ObjectId;
            _entities.Add(entity);
            return Database.AddObject(entity);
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
