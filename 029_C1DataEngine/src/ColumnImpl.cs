using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Dynamic;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

namespace C1.DataEngine
{
    partial class ColumnImpl : IColumn
    {
        /// <summary>
        /// Points at item 0, past the header. It is valid only while a BeginRead or BeginWrite hold
        /// is open, and only until the next remap.
        /// </summary>
#if REPEATED_MEMBER
        public unsafe byte* PtrRead { get { return ptrRead + hlen; } }
#endif
#if REPEATED_MEMBER
        private unsafe byte* ptrRead = null;
#endif

        /// <summary>
        /// Counts the open BeginRead and BeginWrite calls. The view pointer is taken when the count
        /// goes from zero to one and released when it returns to zero.
        /// </summary>
#if REPEATED_MEMBER
        private int readRefCount;
#endif
        /// <summary>
        /// Counts the holds forwarded to the source column, so that EndRead and EndWrite release
        /// the source no more times than it was taken.
        /// </summary>
#if REPEATED_MEMBER
        private int readRefCountSrc;
#endif
#if REPEATED_MEMBER
        private MemoryMappedFile _mmf;
#endif
#if REPEATED_MEMBER
        internal MemoryMappedViewAccessor _view;
#endif
#if REPEATED_MEMBER
        private string _filename;
#endif
#if REPEATED_MEMBER
        private string _name;
#endif
#if REPEATED_MEMBER
        private Header _header;
#endif

#if REPEATED_MEMBER
        private Type _type;
#endif
#if REPEATED_MEMBER
        private Type _displayType;
#endif
#if REPEATED_MEMBER
        private string _table;
#endif
#if REPEATED_MEMBER
        private int _itemSize;
#endif
#if REPEATED_MEMBER
        internal long _count;
#endif
#if REPEATED_MEMBER
        private BaseIndex _index;
#endif
#if REPEATED_MEMBER
        private bool _isIntegerType;
#endif
#if REPEATED_MEMBER
        private bool _isFloatType;
#endif
#if REPEATED_MEMBER
        private Metadata.ColumnInfo _info;
#endif
#if REPEATED_MEMBER
        private ColumnImpl _source;
#endif
#if REPEATED_MEMBER
        private bool _autoResize = true;
#endif
#if REPEATED_MEMBER
        private bool _isDisposed;
#endif
#if REPEATED_MEMBER
        private Metadata _meta;
#endif

        #region Internal

        // Prepare for reading, force loading in memory when you need fastest read access,
        // as the operating system loads some portions of the column data lazily.
#if REPEATED_MEMBER
        public void Prepare()
        {
            BeginRead();
            // The byte buffer holds 100000 items of this column's size. The count passed to
            // ReadArray is in bytes.
            byte[] buf = new byte[100000 * _itemSize];
            long pos = 0;
            while (pos < Count)
            {
                int c = (int)Math.Min(100000, Count - pos);
                ReadArray(pos, buf, c * _itemSize);
                pos += c;
            }
            EndRead();
        }
#endif

#if REPEATED_MEMBER
        private static Type ColumnTypeToType(ColumnType type)
        {
            switch (type)
            {
                case ColumnType.decimalType: return typeof(decimal);
                case ColumnType.byteType: return typeof(byte);
                case ColumnType.charType: return typeof(char);
                case ColumnType.doubleType: return typeof(double);
                case ColumnType.floatType: return typeof(float);
                case ColumnType.intType: return typeof(int);
                case ColumnType.shortType: return typeof(short);
                default: return typeof(long);
            }
        }
#endif
#if REPEATED_MEMBER
        private static ColumnType TypeToColumnType(Type type)
        {
            if (type == typeof(byte))
                return ColumnType.byteType;
            if (type == typeof(char))
                return ColumnType.charType;
            if (type == typeof(double))
                return ColumnType.doubleType;
            if (type == typeof(float))
                return ColumnType.floatType;
            if (type == typeof(int))
                return ColumnType.intType;
            if (type == typeof(short))
                return ColumnType.shortType;
            if (type == typeof(decimal))
                return ColumnType.decimalType;
            return ColumnType.longType;
        }
#endif
        /// <summary>
        /// These numbers are stored in column headers, so existing values must not be renumbered.
        /// Any unknown code maps back to long.
        /// </summary>
#if REPEATED_MEMBER
        private enum ColumnType
        {
            longType = 0,
            intType = 1,
            shortType = 2,
            byteType = 3,
            charType = 4,
            doubleType = 5,
            floatType = 6,
            decimalType = 7
        }
#endif
#if REPEATED_MEMBER
        public static string GenerateName()
        {
            return Guid.NewGuid().ToString();
        }
#endif
        public static string GenerateName(string table)
        {
            return new ColumnId(GenerateName(), table).FullName;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Returns the live column registered under the name, or builds a new one. An empty name
        /// always builds a new column with a generated name. A live column that is closed or has
        /// another capacity is resized, not replaced.
        /// </summary>
#if REPEATED_MEMBER
        public static ColumnImpl Get(Metadata meta, string name, Type displayType, string table, long capacity, ColumnImpl sourceColumn = null)
        {
            ColumnImpl column = null;
            string fullName = string.IsNullOrEmpty(name) ? string.Empty : new ColumnId(name, table).FullName;
            bool retry = true;
            while (retry)
            {
                retry = false;
                lock (meta.ShortRefs)
                {
                    // The short weak reference is dead but the name is still registered. The long
                    // reference tracks resurrection, so if it is still alive the object is waiting
                    // for its finalizer. It is disposed here and its finalizer suppressed, then a
                    // full collection runs and the lookup starts over.
                    if (meta.ShortRefs.ContainsKey(fullName) && !meta.ShortRefs[fullName].IsAlive)
                    {
                        retry = true;
                        // LongRefs is expected to hold every name that ShortRefs holds, because
                        // both are written together when a column is registered.
                        if (meta.LongRefs[fullName].IsAlive)
                        {
                            ColumnImpl tmp = meta.LongRefs[fullName].Target as ColumnImpl;
                            Remove(tmp);
                            GC.SuppressFinalize(tmp);
                        }
                    }
                    else if (meta.ShortRefs.ContainsKey(fullName) && meta.ShortRefs[fullName].IsAlive)
                    {
                        column = meta.ShortRefs[fullName].Target as ColumnImpl;
                        if (column.IsClosed || column.Capacity != capacity)
                            column.Resize(capacity);
                    }
                    else
                    {
                        column = new ColumnImpl(meta, name, displayType, table, capacity, sourceColumn);
                    }
                }
                // The collection runs outside the lock, so a finalizer that calls Dispose can take
                // the lock without deadlocking.
                if (retry)
                    GC.Collect();
            }
            return column;
        }
#endif
        /// <summary>
        /// A full name with an empty table part is looked up as a column without a table.
        /// </summary>
#if REPEATED_MEMBER
        public static ColumnImpl Get(Metadata meta, string fullName, Type displayType, long capacity, ColumnImpl sourceColumn = null)
        {
            var colName = new ColumnId(fullName);
            var tableName = colName.Table == String.Empty ? null : colName.Table;
            return Get(meta, colName.Name, displayType, tableName, capacity, sourceColumn);
        }
#endif
        /// <summary>
        /// Opens the column described by the metadata entry and reuses a live instance where one
        /// exists. It returns a live column registered under the same file name, compared without
        /// case, even when the full name differs.
        /// </summary>
#if REPEATED_MEMBER
        public static ColumnImpl Get(Metadata.ColumnInfo column)
        {
            bool retry = true;
            while (retry)
            {
                retry = false;
                lock (column.Meta.ShortRefs)
                {
                    if (column.Meta.ShortRefs.ContainsKey(column.FullName) && column.Meta.ShortRefs[column.FullName].IsAlive)
                    {
                        return column.Meta.ShortRefs[column.FullName].Target as ColumnImpl;
                    }
                    else if (column.Meta.ShortRefs.ContainsKey(column.FullName) && !column.Meta.ShortRefs[column.FullName].IsAlive)
                    {
                        retry = true;
                        if (column.Meta.LongRefs[column.FullName].IsAlive)
                        {
                            ColumnImpl tmp = column.Meta.LongRefs[column.FullName].Target as ColumnImpl;
                            Remove(tmp);
                            GC.SuppressFinalize(tmp);
                        }
                    }
                    else
                    {
                        bool bfound = false;
                        // Get a new instance of this column might be passing the same file. This happens when calling ds.ReloadColumn(col, col.Fullname+"ext");
                        foreach (WeakReference weakr in column.Meta.ShortRefs.Values)
                        {
                            // A dead entry anywhere in the registry may still hold this file
                            // mapped. Any dead entry for the same file name is cleared before the
                            // file is opened again.
                            if (!weakr.IsAlive)
                                bfound = true;
                            else
                            {
                                ColumnImpl c = weakr.Target as ColumnImpl;
                                if (string.Compare(column.Filename, c.Filename, true) == 0)
                                    return c;
                            }
                        }

                        if (bfound)
                        {
                            Metadata.ColumnInfo[] srcColumns = column.Meta.GetColumnInfoByFilename(column.Filename);
                            for (int j = 0; j < srcColumns.Length && !retry; j++)
                            {
                                // The loop stops at the first dead entry it clears, because
                                // clearing one entry forces a full collection and a fresh scan.
                                if (column.Meta.ShortRefs.ContainsKey(srcColumns[j].FullName) && !column.Meta.ShortRefs[srcColumns[j].FullName].IsAlive)
                                {
                                    retry = true;
                                    if (column.Meta.LongRefs[srcColumns[j].FullName].IsAlive)
                                    {
                                        ColumnImpl tmp = column.Meta.LongRefs[srcColumns[j].FullName].Target as ColumnImpl;
                                        Remove(tmp);
                                        GC.SuppressFinalize(tmp);
                                    }
                                }
                            }
                        }
                    }
                    // Only a column whose file exists is opened from disk. Otherwise an empty
                    // column is built with the recorded display type.
                    if (!retry)
                    {
                        // Column file do not exist, return a new empty column
                        if (!File.Exists(column.Filename))
                            return new ColumnImpl(column.Meta, column.Name, Type.GetType(column.DisplayType, false), column.Parent, 0, null);

                        Type displayType = Type.GetType(column.DisplayType, false);
                        // A char column whose operation is String or UniqueString holds string
                        // data, so it is opened as a StringColumn.
                        if (displayType == typeof(char) && (string.Compare(column.Operation, "UniqueString", true) == 0 || string.Compare(column.Operation, "String", true) == 0))
                            return new StringColumn(column);
                        return new ColumnImpl(column);
                    }
                }
                // This point is reached only when a dead entry was cleared. The collection lets
                // pending finalizers run before the registry is searched again.
                GC.Collect();
            }
            return null;
        }
#endif
        /// <summary>
        /// The flag is checked a second time inside the lock, because the finalizer and an explicit
        /// call can race. Both registry entries are removed so that a later Get builds a fresh
        /// instance.
        /// </summary>
#if REPEATED_MEMBER
        internal void Dispose()
        {
            if (_isDisposed)
                return;

            string fullName;
            lock (_meta.ShortRefs)
            {
                if (_isDisposed)
                    return;

                fullName = new ColumnId(this).FullName;
                Close();
                if (_meta.ShortRefs.ContainsKey(fullName))
                    _meta.ShortRefs.Remove(fullName);
                if (_meta.LongRefs.ContainsKey(fullName))
                    _meta.LongRefs.Remove(fullName);
                _isDisposed = true;
            }
        }
#endif
#if REPEATED_MEMBER
        public static void Remove(ColumnImpl column)
        {
            if (column == null) return;
            column.Dispose();
        }
#endif
#if REPEATED_MEMBER
        public Metadata Meta { get { return _meta; } }
#endif
#if REPEATED_MEMBER
        public string Filename { get { return _filename; } }
#endif

        #endregion Constructors

        #region ** IColumn

#if REPEATED_MEMBER
        public bool IsIntegerType { get { return _isIntegerType; } }
#endif
#if REPEATED_MEMBER
        public bool IsFloatType { get { return _isFloatType; } }
#endif

        /// <summary>
        /// Files are placed at DataPath\table\name.data. A null table still produces the path, but
        /// only a column with a table gets a file.
        /// </summary>
#if REPEATED_MEMBER
        public static string GetFileName(Metadata meta, string name, string tableName)
        {
            string fn = tableName + "\\" + name + "." + "data";
            return Path.Combine(meta.DataPath, fn);
        }
#endif
#if REPEATED_MEMBER
        public string GetFileName(string name, string tableName)
        {
            return GetFileName(Meta, name, tableName);
        }
#endif
        /// <summary>
        /// Creates and registers a new column. It throws if a live column with the same non-empty
        /// name already exists. All registry updates happen under the ShortRefs lock so that Get
        /// and this constructor see the same state.
        /// </summary>
#if REPEATED_MEMBER
        public unsafe ColumnImpl(Metadata meta, string name, Type displayType, string table, long capacity, ColumnImpl sourceColumn = null)
        {
            lock (meta.ShortRefs)
            {
                _meta = meta;
                var id = new ColumnId(name, table);
                string fullName = id.FullName;
                if (!string.IsNullOrEmpty(name) && _meta.ShortRefs.ContainsKey(fullName) && _meta.ShortRefs[fullName].IsAlive)
                {
                    throw new Exception("A column with this name has been already created. Use ColumnImpl.Get() method instead.");
                }
                else
                {
                    if (string.IsNullOrEmpty(name))
                    {
                        name = GenerateName();
                        fullName = new ColumnId(name, table).FullName;
                    }
                    else if (string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(id.Table))
                    {
                        name = id.Name;
                        table = id.Table;
                    }

                    _displayType = displayType;
                    _type = GetTypeFromDisplayType(_displayType);
                    _isIntegerType = Utils.IsInteger(_type);
                    _isFloatType = Utils.IsFloat(_type);
                    _name = name;
                    _table = table;

                    // Marshal.SizeOf reports char as one byte under default marshalling, but each
                    // char is stored in two bytes.
                    _itemSize = _type == typeof(char) ? 2 : Marshal.SizeOf(_type);
                    if (!string.IsNullOrEmpty(_table))
                    {
                        _filename = GetFileName(name, table);
                        string dir = System.IO.Path.GetDirectoryName(_filename);
                        if (!System.IO.Directory.Exists(dir))
                            System.IO.Directory.CreateDirectory(dir);
                    }

                    // The first Resize creates or opens the mapping. When the caller asked for
                    // zero and nothing exists yet, room for the default first block of 1000 items
                    // is mapped, because ResizeCountStrategy(0) gives 1000.
                    Resize(capacity);
                    if (capacity == 0 && Capacity == 0)
                        Resize(ResizeCapacityStrategy());

                    // The header is read even for a new column, so an existing file keeps its
                    // count and null settings. The type code is then overwritten from the display
                    // type.
                    _view.Read(0, out _header);
                    _header.Type = (int)TypeToColumnType(_type);

                    _count = _header.Count;
                    
                    // Only table-bound, file-backed columns write the header back at this point.
                    if (_table != null)
                    _view.Write(0, ref _header);                    

                    _info = _meta.GetColumnInfo(FullName);
                    if (_info == null)
                        _info = _meta.Add(this, "", null, "", "");
                    // The long reference tracks resurrection and the short one does not. Get uses
                    // that difference to find instances that have been collected but not yet
                    // finalized.
                    _meta.LongRefs[fullName] = new WeakReference(this, true);
                    _meta.ShortRefs[fullName] = new WeakReference(this);
                }
            }

            // A string column stores 64-bit keys and keeps the text in a separate source column,
            // which is created here when none is given.
            if (typeof(string) == displayType)
            {
                // Automatically create a string column for this column
                if (sourceColumn == null)
                    sourceColumn = new StringColumn(_meta, name + GenerateName(), displayType, table, capacity, true, false, null);
                _info.Source = sourceColumn.FullName;
            }
            _source = sourceColumn;
            // An index already registered for this column is reused, and a new one is created only
            // when none is found.
            _index = Find.Index(this);
            if (_index == null)
                _index = new Index(this);
        }
#endif
        /// <summary>
        /// Opens an existing portable ColumnImpl from file
        /// </summary>
        /// <param name="column"></param>
#if REPEATED_MEMBER
        public unsafe ColumnImpl(Metadata.ColumnInfo column)
        {
            lock (column.Meta.ShortRefs)
            {
                _meta = column.Meta;
                if (!System.IO.File.Exists(column.Filename))
                    throw new Exception("A column with this name has not been persisted, use another constructor.");

                _name = column.Name;
                _filename = column.Filename;
                _table = column.Parent;
                // Resize(0) maps the existing file at its full length, so the header and every
                // item are reachable.
                Resize(0);
                _view.Read(0, out _header);
                _count = _header.Count;
                _type = ColumnTypeToType((ColumnType)_header.Type);
                _displayType = Type.GetType(column.DisplayType, false);
                if (_displayType == null)
                    _displayType = _type;
                _isIntegerType = Utils.IsInteger(_type);
                _isFloatType = Utils.IsFloat(_type);
                _itemSize = Utils.GetTypeSize(_type);
                _meta.LongRefs[column.FullName] = new WeakReference(this, true);
                _meta.ShortRefs[column.FullName] = new WeakReference(this);
                _info = column;
            }


            // The source column is looked up after the lock is released.
            if (!string.IsNullOrEmpty(_info.Source))
                _source = _meta.FindByFullname(column.Source);

            _index = Find.Index(this);
            if (_index == null)
                _index = new Index(this);
        }
#endif
#if REPEATED_MEMBER
        public void Open()
        {
            Resize(0);
        }
#endif

        #endregion ** IColumn

        #region ** public interface
        /// <summary>
        /// Get if this column object has been disposed
        /// </summary>
#if REPEATED_MEMBER
        internal bool IsDisposed { get { return _isDisposed; } }
#endif
        /// <summary>
        /// Get column name
        /// </summary>
#if REPEATED_MEMBER
        public string Name { get { return _name; } }
#endif
        /// <summary>
        /// Get column full name
        /// </summary>
#if REPEATED_MEMBER
        public string FullName { get { return string.Format("{0}.{1}", (_table != null ? _table : ""), _name); } }
#endif

        /// <summary>
        /// Get or set metadata extra information associated 
        /// </summary>
#if REPEATED_MEMBER
        public Metadata.ColumnInfo Info { get { return _info; } set { _info = value; } }
#endif

        /// <summary>
        /// Get or set the source column from where this column is derived
        /// </summary>
#if REPEATED_MEMBER
        public ColumnImpl Source { get { return _source; } set { _source = value; } }
#endif

        /// <summary>
        /// Get column's internal data type
        /// </summary>
#if REPEATED_MEMBER
        public Type Type { get { return _type; } }
#endif
        /// <summary>
        /// Get column's display type 
        /// When the column display type is different from its internal storage, this property gets the display type
        /// </summary>
#if REPEATED_MEMBER
        public Type DisplayType { get { return _displayType; } }
#endif
        /// <summary>
        /// Get the number of items not indexed by the index
        /// </summary>
#if REPEATED_MEMBER
        public long UnindexedValues { get { return _count - Index.Count; } }
#endif

        /// <summary>
        /// Get true if the channel has been closed
        /// </summary>
#if REPEATED_MEMBER
        public bool IsClosed { get { return _mmf == null || _view == null; } }
#endif
        /// <summary>
        /// Get number of values stored in the column
        /// </summary>
#if REPEATED_MEMBER
        public long Count
        {
            get
            {
                return _count;
            }
            // Writes the count straight into the header at offset 0, so it persists without
            // rewriting the other header fields.
            set
            {
                _count = value;
                _header.Count = _count;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        internal bool AllowNull
        {
            get { return _header.AllowNull; }
            // The header is rewritten only when the value changes.
            set
            {
                if (_header.AllowNull != value)
                {
                    _header.AllowNull = value;
                    _view.Write(0, ref _header);
                }
            }
        }
#endif
#if REPEATED_MEMBER
        internal any NullValue
        {
            get { return _header.NullValue; }
            set
            {
                if (_header.NullValue != value)
                {
                    _header.NullValue = value;
                    _view.Write(0, ref _header);
                }
            }
        }
#endif
        /// <summary>
        /// Get parent table
        /// </summary>
#if REPEATED_MEMBER
        public string Table { get { return _table; } }
#endif
        /// <summary>
        /// Get or set column associated index
        /// </summary>
#if REPEATED_MEMBER
        public BaseIndex Index
        {
            get { return _index; }
            set { _index = value; }
        }
#endif
        /// <summary>
        /// Get column size in bytes
        /// </summary>
#if REPEATED_MEMBER
        public long Size { get { return Count * _itemSize; } }
#endif
        /// <summary>
        /// Get column capacity in bytes
        /// </summary>
#if REPEATED_MEMBER
        public long Capacity { get { return _view.Capacity - hlen; } }
#endif
        /// <summary>
        /// Get item size in bytes
        /// </summary>
#if REPEATED_MEMBER
        public int ItemSize { get { return _itemSize; } }
#endif

        /// <summary>
        /// Same as BeginRead. It reopens a closed column, takes the view pointer on the first hold,
        /// and forwards one hold to the source.
        /// </summary>
#if REPEATED_MEMBER
        public virtual unsafe void BeginWrite()
        {
            lock (this)
            {
                if (IsClosed)
                    Open();

                readRefCount++;

                if (ptrRead == null)
                    _view.SafeMemoryMappedViewHandle.AcquirePointer(ref ptrRead);

                if (_source != null)
                {
                    readRefCountSrc++;
                    _source.BeginWrite();
                }
            }
        }
#endif
#if REPEATED_MEMBER
        public virtual unsafe void EndWrite()
        {
            lock (this)
            {
                // A call with no open hold leaves the counter at zero, so it never goes negative.
                if (readRefCount != 0)
                {
                    readRefCount--;
                    if (readRefCount == 0)
                    {
                        if (ptrRead != null && _view != null)
                            _view.SafeMemoryMappedViewHandle.ReleasePointer();
                        ptrRead = null;
                    }
                }
                if (_source != null && readRefCountSrc != 0)
                {
                    readRefCountSrc--;
                    _source.EndWrite();
                }
            }
        }
#endif
#if REPEATED_MEMBER
        public virtual unsafe void BeginRead()
        {
            lock (this)
            {
                if (IsClosed)
                    Open();

                readRefCount++;

                if (ptrRead == null)
                    _view.SafeMemoryMappedViewHandle.AcquirePointer(ref ptrRead);

                if (_source != null)
                {
                    readRefCountSrc++;
                    _source.BeginRead();
                }
            }
        }
#endif
#if REPEATED_MEMBER
        public virtual unsafe void EndRead()
        {
            lock (this)
            {
                if (readRefCount != 0)
                {
                    readRefCount--;
                    if (readRefCount == 0)
                    {
                        if (ptrRead != null && _view != null)
                            _view.SafeMemoryMappedViewHandle.ReleasePointer();
                        ptrRead = null;
                    }
                }
                if (_source != null && readRefCountSrc != 0)
                {
                    readRefCountSrc--;
                    _source.EndRead();
                }
            }
        }
#endif
        /// <summary>
        /// The End calls each release one hold. The pointer is then released directly in case more
        /// holds were open, and the view is flushed before it is disposed. All counters return to
        /// zero, so the column can be reopened with no holds.
        /// </summary>
#if REPEATED_MEMBER
        public virtual unsafe void Close()
        {
            lock (this)
            {
                EndRead();
                EndWrite();
                if (_view != null)
                {
                    if (ptrRead != null)
                        _view.SafeMemoryMappedViewHandle.ReleasePointer();
                    _view.Flush();
                    _view.Dispose();
                    _view = null;
                }
                if (_mmf != null)
                {
                    _mmf.Dispose();
                    _mmf = null;
                }
                ptrRead = null;
                readRefCount = 0;
                readRefCountSrc = 0;
            }
        }
#endif
        /// <summary>
        /// Grows the mapping so it holds at least capacity bytes of items after the header; a
        /// request that already fits returns at once. Every raw pointer taken before this call
        /// points into the old view and must not be used after it.
        /// </summary>
#if REPEATED_MEMBER
        public virtual void Resize(long capacity)
        {
            if (_view != null && capacity <= Capacity)
                return;

            // The hold count is saved before Close resets it, so that any BeginRead or BeginWrite
            // still open is restored on the new view at the end.
            int refCount = readRefCount;
            // The requested capacity covers items only, so the header size is added to get the
            // full mapping length.
            capacity += hlen;

            ColumnImpl tmp = null;
            // A column without a file lives in named shared memory, and once the last handle
            // to that mapping is closed its contents are gone. The items are copied to a
            // temporary column first and copied back after the new mapping exists. The
            // temporary column is made before the lock, as Get locks the registry first.
            if (_view != null && string.IsNullOrEmpty(_filename) && this.Count > 0)
                tmp = ColumnImpl.Get(_meta, null, DisplayType, Capacity, Source);
            lock (this)
            {
                if (tmp != null)
                    CopyTo(tmp);
                Close();
                // The mapping name comes from the file path with both kinds of separator replaced
                // by '|'. This gives a file-less column the same name each time it is remapped.
                string mappedName = GetFileName(_name, _table).Replace("\\", "|").Replace("/", "|");
                // Any mapping longer than 1000 bytes gets 10000 spare bytes so that small appends
                // do not remap every time. For example, a request of 8000 bytes plus the header
                // maps 18000 bytes plus the header.
                if (capacity > 1000)
                    capacity += 10000;
                if (!string.IsNullOrEmpty(_filename))
                {
                    FileInfo fi = new FileInfo(_filename);
                    // An existing file is never mapped shorter than its length. This is why
                    // Resize(0) maps the whole persisted column.
                    if (fi.Exists)
                        capacity = Math.Max(capacity, fi.Length);
                    _mmf = MemoryMappedFile.CreateFromFile(_filename, FileMode.OpenOrCreate, mappedName, capacity);
                }
                else
                {
                    if (_view != null)
                        capacity = Math.Max(capacity, _view.Capacity);
                    _mmf = MemoryMappedFile.CreateOrOpen(mappedName, capacity);
                }
                _view = _mmf.CreateViewAccessor(0, capacity, MemoryMappedFileAccess.ReadWrite);
                if (tmp != null)
                {
                    tmp.CopyTo(this);
                    Remove(tmp);
                }
            }
            if (Index != null)
                Index.Open();
            // BeginWrite takes the pointer again on the new view and also restores a hold on the
            // source, which Close released. The saved count replaces the single hold BeginWrite
            // just added.
            if (refCount > 0)
            {
                BeginWrite();
                readRefCount = refCount;
            }
        }
#endif

        #endregion **  public

        #region ** ADO.NET

        /// <summary>
        /// Only the stored count is reset. The item bytes stay in the mapping.
        /// </summary>
#if REPEATED_MEMBER
        public void Clear()
        {
            lock (this)
            {
                Count = 0;
            }
        }
#endif
#if REPEATED_MEMBER
        public void CopyTo(ColumnImpl dst)
        {
            CopyTo(dst, 0, 0, Count);
        }
#endif
        /// <summary>
        /// Checks the stored item against the null marker for the storage type the display type
        /// maps to. String and DateTime items are compared as longs, Guid items as decimals, and
        /// bool items as bytes.
        /// </summary>
#if REPEATED_MEMBER
        public bool IsDBNull(long offset)
        {
            if (!AllowNull)
                return false;
            var type = DisplayType;
            if (type == typeof(long)) { long buf; Read(offset, out buf); return buf == NullValue.longValue; }
            if (type == typeof(int)) { int buf; Read(offset, out buf); return buf == NullValue.intValue; }
            if (type == typeof(short)) { short buf; Read(offset, out buf); return buf == NullValue.shortValue; }
            if (type == typeof(byte)) { byte buf; Read(offset, out buf); return buf == NullValue.byteValue; }
            if (type == typeof(char)) { char buf; Read(offset, out buf); return buf == NullValue.charValue; }
            if (type == typeof(float)) { float buf; Read(offset, out buf); return buf == NullValue.floatValue; }
            if (type == typeof(decimal)) { decimal buf; Read(offset, out buf); return buf == NullValue.decimalValue; }
            if (type == typeof(string)) { long buf; Read(offset, out buf); return buf == NullValue.longValue; }
            if (type == typeof(DateTime)) { long buf; Read(offset, out buf); return buf == NullValue.longValue; }
            if (type == typeof(Guid)) { decimal buf; Read(offset, out buf); return buf == NullValue.decimalValue; }
            if (type == typeof(bool)) { byte buf; Read(offset, out buf); return buf == NullValue.byteValue; }
            double d; Read(offset, out d); return d == NullValue.doubleValue;
        }
#endif
        /// <summary>
        /// Boxes the item as the display type, or returns null for a nulled item. DateTime is
        /// rebuilt from ticks, Guid from its decimal form, bool is true for any non-zero byte, and
        /// a string is read from the source by its key.
        /// </summary>
#if REPEATED_MEMBER
        public object Read(long offset)
        {
            var type = DisplayType;
            if (type == typeof(long)) { long buf; Read(offset, out buf); return AllowNull && buf == NullValue.longValue ? null : (object)buf; }
            if (type == typeof(int)) { int buf; Read(offset, out buf); return AllowNull && buf == NullValue.intValue ? null : (object)buf; }
            if (type == typeof(short)) { short buf; Read(offset, out buf); return AllowNull && buf == NullValue.shortValue ? null : (object)buf; }
            if (type == typeof(byte)) { byte buf; Read(offset, out buf); return AllowNull && buf == NullValue.byteValue ? null : (object)buf; }
            if (type == typeof(char)) { char buf; Read(offset, out buf); return AllowNull && buf == NullValue.charValue ? null : (object)buf; }
            if (type == typeof(float))
            { float buf; Read(offset, out buf); return AllowNull && buf == NullValue.floatValue ? null : (object)buf; }
            if (type == typeof(decimal))
            { decimal buf; Read(offset, out buf); return AllowNull && buf == NullValue.decimalValue ? null : (object)buf; }
            if (type == typeof(string))
            { long buf; string b; Read(offset, out buf); return AllowNull && buf == NullValue.longValue ? null : (object)_source.Read(buf, out b); }
            if (type == typeof(DateTime)) { long buf; Read(offset, out buf); return AllowNull && buf == NullValue.longValue ? null : (object)new DateTime(buf); }
            if (type == typeof(Guid)) { decimal buf; Read(offset, out buf); return AllowNull && buf == NullValue.decimalValue ? null : (object)Utils.DecimalToGuid(buf); }
            if (type == typeof(bool)) { sbyte buf; Read(offset, out buf); return AllowNull && buf == NullValue.sbyteValue ? null : (object)(buf == 0 ? false : true); }
            double d; Read(offset, out d); return AllowNull && d == NullValue.doubleValue ? null : (object)d;
        }
#endif

        #region Datetime

        /// <summary>
        /// The temporary array matches buf in length, but only count items are converted.
        /// </summary>
#if REPEATED_MEMBER
        public void ReadArray(long offset, DateTime[] buf, int count)
        {
            var tmp = new long[buf.Length];
            ReadArray(offset, tmp, count);
            for (int i = 0; i < count; i++)
                buf[i] = new DateTime(tmp[i]);
        }
#endif
#if REPEATED_MEMBER
        public void WriteArray(long offset, DateTime[] buf, int count)
        {
            var tmp = new long[buf.Length];
            for (int i = 0; i < count; i++)
                tmp[i] = buf[i].Ticks;
            WriteArray(offset, tmp, count);
        }
#endif
#if REPEATED_MEMBER
        public System.DateTime Read(long offset, out DateTime value)
        {
            long buf;
            Read(offset, out buf);
            value = new DateTime(buf);
            return value;
        }
#endif
#if REPEATED_MEMBER
        public void Write(long offset, DateTime value)
        {
            Write(offset, value.Ticks);
        }
#endif
        #endregion

        #region Guid

#if REPEATED_MEMBER
        public void ReadArray(long offset, Guid[] buf, int count)
        {
            var tmp = new decimal[buf.Length];
            ReadArray(offset, tmp, count);
            for (int i = 0; i < count; i++)
                buf[i] = Utils.DecimalToGuid(tmp[i]);
        }
#endif
#if REPEATED_MEMBER
        public void WriteArray(long offset, Guid[] buf, int count)
        {
            var tmp = new decimal[buf.Length];
            for (int i = 0; i < count; i++)
                tmp[i] = Utils.GuidToDecimal(buf[i]);
            WriteArray(offset, tmp, count);
        }
#endif
#if REPEATED_MEMBER
        public System.Guid Read(long offset, out Guid value)
        {
            decimal buf;
            Read(offset, out buf);
            value = Utils.DecimalToGuid(buf);
            return value;
        }
#endif
#if REPEATED_MEMBER
        public void Write(long offset, Guid value)
        {
            Write(offset, Utils.GuidToDecimal(value));
        }
#endif
        #endregion

        #region Boolean
                
#if REPEATED_MEMBER
        public void ReadArray(long offset, bool[] buf, int count)
        {
            var tmp = new byte[buf.Length];
            ReadArray(offset, tmp, count);
            for (int i = 0; i < count; i++)
                buf[i] = tmp[i] == 0 ? false : true;
        }
#endif
#if REPEATED_MEMBER
        public void WriteArray(long offset, bool[] buf, int count)
        {
            var tmp = new byte[buf.Length];
            for (int i = 0; i < count; i++)
                tmp[i] = buf[i] ? (byte)1 : (byte)0;
            WriteArray(offset, tmp, count);
        }
#endif
#if REPEATED_MEMBER
        public bool Read(long offset, out bool value)
        {
            byte buf;
            Read(offset, out buf);
            value = buf == 0 ? false : true;
            return value;
        }
#endif
#if REPEATED_MEMBER
        public void Write(long offset, bool value)
        {
            Write(offset, value ? (byte)1 : (byte)0);
        }
#endif
        #endregion

        #region String
        /// <summary>
        /// The stored long is a key into the source column unless it equals the null marker.
        /// </summary>
#if REPEATED_MEMBER
        public virtual string Read(long offset, out string value)
        {
            long buf;
            Read(offset, out buf);
            value = AllowNull && buf == NullValue.longValue ? null : _source.Read(buf, out value);
            return value;
        }
#endif
#if REPEATED_MEMBER
        public virtual void ReadArray(long offset, string[] buf, int count)
        {
            _source.ReadArray(this, offset, buf, count);
        }
#endif
#if REPEATED_MEMBER
        public virtual void ReadArray(ColumnImpl filterOids, long offset, string[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValue = filterOids.NullValue.longValue;
            for (int i = 0; i < count; i++)
            {
                long filterOid;
                filterOid = filterOids.Read(offset + i, out filterOid);
                buf[i] = allowNull && nullValue == filterOid ? null : Read(filterOid, out buf[i]);
            }
        }
#endif
        /// <summary>
        /// The source write returns the key stored in this column. A null string with AllowNull
        /// stores the null marker instead.
        /// </summary>
#if REPEATED_MEMBER
        public virtual long Write(long offset, string value)
        {
            long buf = AllowNull && value == null ? NullValue.longValue : _source.Write(offset, value);
            Write(offset, buf);
            return buf;
        }
#endif
#if REPEATED_MEMBER
        public virtual void WriteArray(long offset, string[] buf, int count)
        {
            for (int i = 0; i < count; i++)
                Write(offset + i, buf[i]);
        }
#endif
        #endregion

        #endregion ** ADO.NET

        #region ** internals
        /// <summary>
        /// Returns the item count to grow to. An empty column gets 1000 items, a column below 50
        /// million items doubles, and a larger column grows by 20 percent. A newItems value larger
        /// than the step is used instead. For example, 10 gives 20, 100000000 gives 120000000, and
        /// (10, 500) gives 510.
        /// </summary>
#if REPEATED_MEMBER
        public static long ResizeCountStrategy(long currentCount, long newItems=0)
        {
            long increment;
            if (currentCount <= 0)
                increment = 1000;
            else if (currentCount < 50000000)
                increment = currentCount;
            else
                increment = currentCount * 20 / 100;

            return currentCount + Math.Max(increment, newItems);
        }
#endif
        /// <summary>
        /// Converts the grown count into item bytes, without the header. For example, a long column
        /// of 1000 items asks for 16000 bytes.
        /// </summary>
#if REPEATED_MEMBER
        public static long ResizeCapacityStrategy(ColumnImpl column, long newItems = 0)
        {
            long newCount = ResizeCountStrategy(column.Count, newItems);
            return newCount * Utils.GetTypeSize(column.Type);
        }
#endif
#if REPEATED_MEMBER
        public long ResizeCapacityStrategy(long newItems=0)
        {
            return ResizeCapacityStrategy(this, newItems);
        }
#endif
        /// <summary>
        /// The finalizer removes the column from the registry and unmaps it.
        /// </summary>
#if REPEATED_MEMBER
        ~ColumnImpl() { 
            Remove(this);
        }
#endif
        #endregion

        /// <summary>
        /// Byte offset of the first item in every view. PtrRead and every item pointer add this
        /// offset.
        /// </summary>
#if REPEATED_MEMBER
        private static readonly int hlen = Marshal.SizeOf(typeof(Header));
#endif

        /// <summary>
        /// Persisted layout at the start of every column: Count must stay the first field, because
        /// the item-writing methods update only offset 0 through _view.Write(0, _count). hlen is
        /// the marshalled size of this struct, and items start right after it.
        /// </summary>
#if REPEATED_MEMBER
        private struct Header
        {
            public long Count;
            public int Type;
            public bool AllowNull;
            /// <summary>
            /// Compared against stored items only when AllowNull is set. Readers take the member
            /// that matches the column type.
            /// </summary>
            public any NullValue;

            public Header(long count, int type, bool allowNull, any nullValue)
            {
                this.Count = count;
                this.Type = type;
                this.AllowNull = allowNull;
                this.NullValue = nullValue;
            }
        }
#endif

        /// <summary>
        /// Storage types: string keys and DateTime ticks are stored as long, bool as byte, and Guid
        /// as a 16-byte decimal.
        /// </summary>
#if REPEATED_MEMBER
        private Type GetTypeFromDisplayType(Type displayType)
        {
            if (displayType == typeof(string))
                return typeof(long);
            if (displayType == typeof(bool))
                return typeof(byte);
            if (displayType == typeof(Guid))
                return typeof(decimal);
            if (displayType == typeof(DateTime))
                return typeof(long);
            return displayType;
        }
#endif

        #region array read/write
#if REPEATED_MEMBER
        public unsafe void ReadArray(long offset, long[] buf, int count)
        {
            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(source), buf, 0, count);
        }
#endif
        /// <summary>
        /// filterOids is a long column of row positions. Item i of the result is this column's
        /// value at position filterOids[offset + i].
        /// </summary>
#if REPEATED_MEMBER
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, long[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValueF = filterOids.NullValue.longValue;
            long nullValue = NullValue.longValue;
            long* ptrFilter = (long*)(filterOids.PtrRead + offset * 8);

            long* s = (long*)(ptrRead + hlen);
            // When the filter column allows nulls, its null marker gives this column's null value
            // instead of a lookup.
            if (allowNull)
                for (int i = 0; i < count; i++)
                {
                    // s is typed to the element, so adding the position steps whole items, not
                    // bytes.
                    buf[i] = nullValueF == *ptrFilter ? nullValue : *(long*)(s + *ptrFilter);
                    ptrFilter++;
                }
            else
                for (int i = 0; i < count; i++)
                    buf[i] = *(long*)(s + *ptrFilter++);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(long offset, long[] buf, int count)
        {
           ReadAsArray(null, offset, buf, count);
        }
#endif
        /// <summary>
        /// Reads items of any storage type and converts them to long. Floating values are truncated
        /// toward zero, and decimals outside the long range throw OverflowException.
        /// </summary>
#if REPEATED_MEMBER
        public void ReadAsArray(ColumnImpl filterOids, long offset, long[] buf, int count)
        {
            if (Type == typeof(long))
            {
                ReadArray(filterOids, offset, buf, count);
            }
            else if (Type == typeof(int))
            {
                int[] b = new int[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(short))
            {
                short[] b = new short[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] b = new sbyte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] b = new byte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(char))
            {
                char[] b = new char[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(double))
            {
                double[] b = new double[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (long)b[i];
            }
            else if (Type == typeof(float))
            {
                float[] b = new float[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (long)b[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] b = new decimal[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (long)b[i];
            }
        }
#endif
        /// <summary>
        /// Copies count longs to the given item position, growing the mapping first when
        /// auto-resize is on. Count advances only when the write goes past the current end.
        /// </summary>
#if REPEATED_MEMBER
        public unsafe void WriteArray(long offset, long[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));

            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(source), count);

            // Marshal.Copy counts longs, but Count is kept in items, so the count is converted
            // when an item is wider than a long. For example, four longs into a 16-byte column
            // make 2 items.
            if (_itemSize != 8)
                count = count / (_itemSize / 8);
            // A write that ends at or before the current end leaves Count unchanged. Writing past
            // the end raises it to offset + count, so any gap is counted as items.
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe long Read(long offset, out long value)
        {
            // The address is scaled by 8 no matter what _itemSize is, so this overload assumes
            // 8-byte items.
            long* p = (long*)((byte*)ptrRead + hlen + offset * 8);
            value = *p;
            return value;
        }
#endif
#if REPEATED_MEMBER
        public unsafe void Write(long offset, long value)
        {
            // The single-item check uses >=, so growth starts when the last free slot is about to
            // be used. The growth covers every item up to offset.
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));

            long* p = (long*)((byte*)ptrRead + hlen + offset * 8);

            *p = value;

            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(long offset, int[] buf, int count)
        {
            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(source), buf, 0, count);
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, int[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValueF = filterOids.NullValue.longValue;
            int nullValue = NullValue.intValue;
            long* ptrFilter = (long*)(filterOids.PtrRead + offset * 8);

            int* s = (int*)(ptrRead + hlen);
            if (allowNull)
                for (int i = 0; i < count; i++)
                {
                    buf[i] = nullValueF == *ptrFilter ? nullValue : *(int*)(s + *ptrFilter);
                    ptrFilter++;
                }
            else
                for (int i = 0; i < count; i++)
                    buf[i] = *(int*)(s + *ptrFilter++);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(long offset, int[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }
#endif
        /// <summary>
        /// Narrowing from long uses unchecked casts, which keep the low bits. For example, a long
        /// value of 4294967297 reads as 1, while a decimal cast out of range throws.
        /// </summary>
#if REPEATED_MEMBER
        public void ReadAsArray(ColumnImpl filterOids, long offset, int[] buf, int count)
        {
            if (Type == typeof(int))
            {
                ReadArray(filterOids, offset, buf, count);
            }
            else if (Type == typeof(long))
            {
                long[] b = new long[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (int)b[i];
                return;
            }
            else if (Type == typeof(short))
            {
                short[] b = new short[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] b = new sbyte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] b = new byte[count];
                ReadArray(filterOids, offset, b, count);
               for (int i = 0; i < count; i++)
                   buf[i] = b[i];
            }
            else if (Type == typeof(char))
            {
                char[] b = new char[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(double))
            {
                double[] b = new double[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (int)b[i];
            }
            else if (Type == typeof(float))
            {
                float[] b = new float[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (int)b[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] b = new decimal[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (int)b[i];
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void WriteArray(long offset, int[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));

            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(source), count);

            if (_itemSize != 4)
                count = count / (_itemSize / 4);
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe int Read(long offset, out int value)
        {
            int* p = (int*)((byte*)ptrRead + hlen + offset * 4);
            value = *p;
            return value;
        }
#endif
#if REPEATED_MEMBER
        public unsafe void Write(long offset, int value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));

            int* p = (int*)((byte*)ptrRead + hlen + offset * 4);

            *p = value;

            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(long offset, short[] buf, int count)
        {
            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(source), buf, 0, count);
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, short[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValueF = filterOids.NullValue.longValue;
            short nullValue = NullValue.shortValue;
            long* ptrFilter = (long*)(filterOids.PtrRead + offset * 8);

            short* s = (short*)(ptrRead + hlen);
            if (allowNull)
                for (int i = 0; i < count; i++)
                {
                    buf[i] = nullValueF == *ptrFilter ? nullValue : *(short*)(s + *ptrFilter);
                    ptrFilter++;
                }
            else
                for (int i = 0; i < count; i++)
                    buf[i] = *(short*)(s + *ptrFilter++);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(long offset, short[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(ColumnImpl filterOids, long offset, short[] buf, int count)
        {
            if (Type == typeof(short))
            {
                ReadArray(filterOids, offset, buf, count);
            }
            else if (Type == typeof(long))
            {
                long[] b = new long[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)b[i];
                return;
            }
            else if (Type == typeof(int))
            {
                int[] b = new int[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)b[i];
                return;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] b = new sbyte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] b = new byte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(char))
            {
                char[] b = new char[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short) b[i];
            }
            else if (Type == typeof(double))
            {
                double[] b = new double[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)b[i];
            }
            else if (Type == typeof(float))
            {
                float[] b = new float[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)b[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] b = new decimal[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)b[i];
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void WriteArray(long offset, short[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));

            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(source), count);

            if (_itemSize != 2)
                count = count / (_itemSize / 2);
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe short Read(long offset, out short value)
        {
            short* p = (short*)((byte*)ptrRead + hlen + offset * 2);
            value = *p;
            return value;
        }
#endif
#if REPEATED_MEMBER
        public unsafe void Write(long offset, short value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));

            short* p = (short*)((byte*)ptrRead + hlen + offset * 2);
            *p = value;

            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
        /// <summary>
        /// Items are one byte, so offset needs no scaling.
        /// </summary>
#if REPEATED_MEMBER
        public unsafe void ReadArray(long offset, sbyte[] buf, int count)
        {
            sbyte* p = (sbyte*)(ptrRead + hlen + offset);
            for (int i = 0; i < count; i++)
                buf[i] = p[i];
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, sbyte[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValueF = filterOids.NullValue.longValue;
            sbyte nullValue = NullValue.sbyteValue;
            long* ptrFilter = (long*)(filterOids.PtrRead + offset * 8);

            sbyte* s = (sbyte*)(ptrRead + hlen);
            if (allowNull)
                for (int i = 0; i < count; i++)
                {
                    buf[i] = nullValueF == *ptrFilter ? nullValue : *(sbyte*)(s + *ptrFilter);
                    ptrFilter++;
                }
            else
                for (int i = 0; i < count; i++)
                    buf[i] = *(sbyte*)(s + *ptrFilter++);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(long offset, sbyte[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(ColumnImpl filterOids, long offset, sbyte[] buf, int count)
        {
            if (Type == typeof(sbyte))
            {
                ReadArray(filterOids, offset, buf, count);
            }
            else if (Type == typeof(long))
            {
                long[] b = new long[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)b[i];
                return;
            }
            else if (Type == typeof(int))
            {
                int[] b = new int[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)b[i];
                return;
            }
            else if (Type == typeof(short))
            {
                short[] b = new short[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)b[i];
                return;
            }
            else if (Type == typeof(byte))
            {
                byte[] b = new byte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)b[i];
            }
            else if (Type == typeof(char))
            {
                char[] b = new char[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)b[i];
            }
            else if (Type == typeof(double))
            {
                double[] b = new double[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)b[i];
            }
            else if (Type == typeof(float))
            {
                float[] b = new float[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)b[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] b = new decimal[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (sbyte)b[i];
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void WriteArray(long offset, sbyte[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));

            sbyte* p = (sbyte*)(ptrRead + hlen + offset);
            for (int i = 0; i < count; i++)
            { *p = buf[i]; p++; }

            if (_itemSize != 1)
                count = count / (_itemSize / 1);
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe sbyte Read(long offset, out sbyte value)
        {
            sbyte* p = (sbyte*)(ptrRead + hlen + offset);
            value = *p;
            return value;
        }
#endif
#if REPEATED_MEMBER
        public unsafe void Write(long offset, sbyte value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));

            sbyte* p = (sbyte*)(ptrRead + hlen + offset);
            *p = value;

            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(long offset, byte[] buf, int count)
        {
            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(source), buf, 0, count);
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, byte[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValueF = filterOids.NullValue.longValue;
            byte nullValue = NullValue.byteValue;
            long* ptrFilter = (long*)(filterOids.PtrRead + offset * 8);

            byte* s = ptrRead + hlen;
            if (allowNull)
                for (int i = 0; i < count; i++)
                {
                    buf[i] = nullValueF == *ptrFilter ? nullValue : *(byte*)(s + *ptrFilter);
                    ptrFilter++;
                }
            else
                for (int i = 0; i < count; i++)
                    buf[i] = *(byte*)(s + *ptrFilter++);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(long offset, byte[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(ColumnImpl filterOids, long offset, byte[] buf, int count)
        {
            if (Type == typeof(byte))
            {
                ReadArray(filterOids, offset, buf, count);
            }
            else if (Type == typeof(long))
            {
                long[] b = new long[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)b[i];
                return;
            }
            else if (Type == typeof(int))
            {
                int[] b = new int[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)b[i];
                return;
            }
            else if (Type == typeof(short))
            {
                short[] b = new short[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)b[i];
                return;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] b = new sbyte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)b[i];
            }
            else if (Type == typeof(char))
            {
                char[] b = new char[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)b[i];
            }
            else if (Type == typeof(double))
            {
                double[] b = new double[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)b[i];
            }
            else if (Type == typeof(float))
            {
                float[] b = new float[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)b[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] b = new decimal[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)b[i];
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void WriteArray(long offset, byte[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));

            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(source), count);

            if (_itemSize != 1)
                count = count / (_itemSize / 1);
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe byte Read(long offset, out byte value)
        {
            byte* p = (byte*)(ptrRead + hlen + offset);
            value = *p;
            return value;
        }
#endif
#if REPEATED_MEMBER
        public unsafe void Write(long offset, byte value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));

            byte* p = ptrRead + hlen + offset;
            *p = value;

            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif

#if REPEATED_MEMBER
        public unsafe void ReadArray(long offset, char[] buf, int count)
        {
            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(source), buf, 0, count);
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, char[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValueF = filterOids.NullValue.longValue;
            char nullValue = NullValue.charValue;
            long* ptrFilter = (long*)(filterOids.PtrRead + offset * 8);

            char* s = (char*)(ptrRead + hlen);
            if (allowNull)
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (char)(nullValueF == *ptrFilter ? nullValue : *(ushort*)(s + *ptrFilter));
                    ptrFilter++;
                }
            else
                for (int i = 0; i < count; i++)
                    buf[i] = (char)(*(ushort*)(s + *ptrFilter++));
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(long offset, char[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(ColumnImpl filterOids, long offset, char[] buf, int count)
        {
            if (Type == typeof(char))
            {
                ReadArray(filterOids, offset, buf, count);
            }
            else if (Type == typeof(long))
            {
                long[] b = new long[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)b[i];
                return;
            }
            else if (Type == typeof(int))
            {
                int[] b = new int[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)b[i];
                return;
            }
            else if (Type == typeof(short))
            {
                short[] b = new short[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)b[i];
                return;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] b = new sbyte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)b[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] b = new byte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)b[i];
            }
            else if (Type == typeof(double))
            {
                double[] b = new double[count];
                ReadArray(filterOids, offset, b, count);
                // A double is cast through ushort so the value keeps its 16-bit code.
                for (int i = 0; i < count; i++)
                    buf[i] = (char)(ushort)b[i];
            }
            else if (Type == typeof(float))
            {
                float[] b = new float[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)(ushort)b[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] b = new decimal[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)b[i];
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void WriteArray(long offset, char[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));

            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(source), count);

            if (_itemSize != 2)
                count = count / (_itemSize / 2);
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe char Read(long offset, out char value)
        {
            char* p = (char*)(ptrRead + hlen + offset * 2);
            value = *p;
            return value;
        }
#endif
#if REPEATED_MEMBER
        public unsafe void Write(long offset, char value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));

            char* p = (char*)(ptrRead + hlen + offset * 2);
            *p = value;

            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(long offset, double[] buf, int count)
        {
            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(source), buf, 0, count);
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, double[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValueF = filterOids.NullValue.longValue;
            double nullValue = NullValue.doubleValue;
            long* ptrFilter = (long*)(filterOids.PtrRead + offset * 8);

            double* s = (double*)(ptrRead + hlen);
            if (allowNull)
                for (int i = 0; i < count; i++)
                {
                    buf[i] = nullValueF == *ptrFilter ? nullValue : *(double*)(s + *ptrFilter);
                    ptrFilter++;
                }
            else
                for (int i = 0; i < count; i++)
                    buf[i] = *(double*)(s + *ptrFilter++);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(long offset, double[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(ColumnImpl filterOids, long offset, double[] buf, int count)
        {
            if (Type == typeof(double))
            {
                ReadArray(filterOids, offset, buf, count);
            }
            else if (Type == typeof(long))
            {
                long[] b = new long[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(int))
            {
                int[] b = new int[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(short))
            {
                short[] b = new short[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] b = new sbyte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] b = new byte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(char))
            {
                char[] b = new char[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(float))
            {
                float[] b = new float[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] b = new decimal[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (double)b[i];
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void WriteArray(long offset, double[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));

            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(source), count);

            if (_itemSize != 8)
                count = count / (_itemSize / 8);
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe double Read(long offset, out double value)
        {
            double* p = (double*)((byte*)ptrRead + hlen + offset * 8);
            value = *p;
            return value;
        }
#endif
#if REPEATED_MEMBER
        public unsafe void Write(long offset, double value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));

            double* p = (double*)((byte*)ptrRead + hlen + offset * 8);
            *p = value;

            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif

#if REPEATED_MEMBER
        public unsafe void ReadArray(long offset, float[] buf, int count)
        {
            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(source), buf, 0, count);
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, float[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValueF = filterOids.NullValue.longValue;
            float nullValue = NullValue.floatValue;
            long* ptrFilter = (long*)(filterOids.PtrRead + offset * 8);

            float* s = (float*)(ptrRead + hlen);
            if (allowNull)
                for (int i = 0; i < count; i++)
                {
                    buf[i] = nullValueF == *ptrFilter ? nullValue : *(float*)(s + *ptrFilter);
                    ptrFilter++;
                }
            else
                for (int i = 0; i < count; i++)
                    buf[i] = *(float*)(s + *ptrFilter++);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(long offset, float[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(ColumnImpl filterOids, long offset, float[] buf, int count)
        {
            if (Type == typeof(float))
            {
                ReadArray(filterOids, offset, buf, count);
            }
            else if (Type == typeof(long))
            {
                long[] b = new long[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(int))
            {
                int[] b = new int[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(short))
            {
                short[] b = new short[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] b = new sbyte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] b = new byte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(char))
            {
                char[] b = new char[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(double))
            {
                double[] b = new double[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)b[i];
            }
            else if (Type == typeof(decimal))
            {
                decimal[] b = new decimal[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)b[i];
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void WriteArray(long offset, float[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));

            byte* source = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(source), count);

            if (_itemSize != 4)
                count = count / (_itemSize / 4);
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe float Read(long offset, out float value)
        {
            float* p = (float*)((byte*)ptrRead + hlen + offset * 4);
            value = *p;
            return value;
        }
#endif
#if REPEATED_MEMBER
        public unsafe void Write(long offset, float value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));

            float* p = (float*)((byte*)ptrRead + hlen + offset * 4);
            *p = value;

            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
        /// <summary>
        /// Marshal.Copy has no decimal overload, so decimals are copied one by one, 16 bytes each.
        /// </summary>
#if REPEATED_MEMBER
        public unsafe void ReadArray(long offset, decimal[] buf, int count)
        {
            decimal* p = (decimal*)(ptrRead + hlen + (offset * 16));
            for (int i = 0; i < count; i++)
                buf[i] = *(decimal*)(p + i);
        }
#endif
#if REPEATED_MEMBER
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, decimal[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValueF = filterOids.NullValue.longValue;
            decimal nullValue = NullValue.decimalValue;
            long* ptrFilter = (long*)(filterOids.PtrRead + offset * 8);

            decimal* s = (decimal*)(ptrRead + hlen);
            if (allowNull)
                for (int i = 0; i < count; i++)
                {
                    buf[i] = nullValueF == *ptrFilter ? nullValue : *(decimal*)(s + *ptrFilter);
                    ptrFilter++;
                }
            else
                for (int i = 0; i < count; i++)
                    buf[i] = *(decimal*)(s + *ptrFilter++);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(long offset, decimal[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }
#endif
#if REPEATED_MEMBER
        public void ReadAsArray(ColumnImpl filterOids, long offset, decimal[] buf, int count)
        {
            if (Type == typeof(decimal))
            {
                ReadArray(filterOids, offset, buf, count);
            }
            else if (Type == typeof(long))
            {
                long[] b = new long[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(int))
            {
                int[] b = new int[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(short))
            {
                short[] b = new short[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
                return;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte[] b = new sbyte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(byte))
            {
                byte[] b = new byte[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(char))
            {
                char[] b = new char[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = b[i];
            }
            else if (Type == typeof(double))
            {
                double[] b = new double[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)b[i];
            }
            else if (Type == typeof(float))
            {
                float[] b = new float[count];
                ReadArray(filterOids, offset, b, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)b[i];
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void WriteArray(long offset, decimal[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));

            decimal* p = (decimal*)(ptrRead + hlen + (offset * 16));
            for (int i = 0; i < count; i++)
            { *p = buf[i]; p++; }

            if (_itemSize != 16)
                count = count / (_itemSize / 16);
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe decimal Read(long offset, out decimal value)
        {
            decimal* p = (decimal*)(ptrRead + hlen + offset * 16);
            value = *p;
            return value;
        }
#endif
#if REPEATED_MEMBER
        public unsafe void Write(long offset, decimal value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));

            decimal* p = (decimal*)(ptrRead + hlen + offset * 16);
            *p = value;

            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endif

        /// <summary>
        /// Fills only the member of each any that matches the storage type. The other members keep
        /// whatever they held.
        /// </summary>
#if REPEATED_MEMBER
        public unsafe void ReadAsArray(long offset, any[] buf, int count)
        {
            if (count == 0) return;
            if (Type == typeof(long))
            {
                long* p = (long*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    buf[i].longValue = *p++;
            }
            else if (Type == typeof(int))
            {
                int* p = (int*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    buf[i].intValue = *p++;
            }
            else if (Type == typeof(short))
            {
                short* p = (short*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    buf[i].shortValue = *p++;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte* p = (sbyte*)(PtrRead + offset);
                for (int i = 0; i < count; i++)
                    buf[i].sbyteValue = *p++;
            }
            else if (Type == typeof(byte))
            {
                byte* p = PtrRead + offset;
                for (int i = 0; i < count; i++)
                    buf[i].byteValue = *p++;
            }
            else if (Type == typeof(char))
            {
                char* p = (char*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    buf[i].charValue = *p++;
            }
            else if (Type == typeof(double))
            {
                double* p = (double*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    buf[i].doubleValue = *p++;
            }
            else if (Type == typeof(float))
            {
                float* p = (float*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    buf[i].floatValue = *p++;
            }
            else if (Type == typeof(decimal))
            {
                decimal* p = (decimal*)(PtrRead + offset * 16);
                for (int i = 0; i < count; i++)
                    buf[i].decimalValue = *p++;
            }
        }
#endif
#if REPEATED_MEMBER
        public unsafe void WriteAsArray(long offset, any[] buf, int count)
        {
            if (count == 0) return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }
            if (Type == typeof(long))
            {
                long* p = (long*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    *p++ = buf[i].longValue;
            }
            else if (Type == typeof(int))
            {
                int* p = (int*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    *p++ = buf[i].intValue;
            }
            else if (Type == typeof(short))
            {
                short* p = (short*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    *p++ = buf[i].shortValue;
            }
            else if (Type == typeof(sbyte))
            {
                sbyte* p = (sbyte*)(PtrRead + offset);
                for (int i = 0; i < count; i++)
                    *p++ = buf[i].sbyteValue;
            }
            else if (Type == typeof(byte))
            {
                byte* p = PtrRead + offset;
                for (int i = 0; i < count; i++)
                    *p++ = buf[i].byteValue;
            }
            else if (Type == typeof(char))
            {
                char* p = (char*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    *p++ = buf[i].charValue;
            }
            else if (Type == typeof(double))
            {
                double* p = (double*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    *p++ = buf[i].doubleValue;
            }
            else if (Type == typeof(float))
            {
                float* p = (float*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    *p++ = buf[i].floatValue;
            }
            else if (Type == typeof(decimal))
            {
                decimal* p = (decimal*)(PtrRead + offset * 16);
                for (int i = 0; i < count; i++)
                    *p++ = buf[i].decimalValue;
            }
            var dc = offset + count - _count;
            if (dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }
#endif

        #endregion

        #region CopyTo
        /// <summary>
        /// Copies count items directly between the mapped views, under a read hold on this column
        /// and a write hold on dst. dst gets this column's full Count, whatever offsets were given.
        /// </summary>
#if REPEATED_MEMBER
        public virtual unsafe void CopyTo(ColumnImpl dst, long offsetFrom, long offsetTo, long count)
        {
            BeginRead();
            dst.BeginWrite();

            if (Type == typeof(long))
                Utils.Copy((long*)(this.PtrRead + offsetFrom * 8), (long*)(dst.PtrRead + offsetTo * 8), count);
            else if (Type == typeof(int))
                Utils.Copy((int*)(this.PtrRead + offsetFrom * 4), (int*)(dst.PtrRead + offsetTo * 4), count);
            else if (Type == typeof(short))
                Utils.Copy((short*)(this.PtrRead + offsetFrom * 2), (short*)(dst.PtrRead + offsetTo * 2), count);
            else if (Type == typeof(sbyte))
                Utils.Copy((sbyte*)(this.PtrRead + offsetFrom), (sbyte*)(dst.PtrRead + offsetTo), count);
            else if (Type == typeof(byte))
                Utils.Copy(this.PtrRead + offsetFrom, dst.PtrRead + offsetTo, count);
            else if (Type == typeof(char))
                Utils.Copy((char*)(this.PtrRead + offsetFrom * 2), (char*)(dst.PtrRead + offsetTo * 2), count);
            else if (Type == typeof(double))
                Utils.Copy((double*)(this.PtrRead + offsetFrom * 8), (double*)(dst.PtrRead + offsetTo * 8), count);
            else if (Type == typeof(float))
                Utils.Copy((float*)(this.PtrRead + offsetFrom * 4), (float*)(dst.PtrRead + offsetTo * 4), count);
            else if (Type == typeof(decimal))
                Utils.Copy((decimal*)(this.PtrRead + offsetFrom * 16), (decimal*)(dst.PtrRead + offsetTo * 16), count);
            dst.Count = Count;


            dst.EndWrite();
            EndRead();
        }
#endif
        #endregion Copy
    }
}
