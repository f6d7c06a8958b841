/*
 * Stores a column of fixed-size values in a memory-mapped view whose first hlen bytes hold a
 * Header with the item count, storage type code and null settings. Columns are registered per
 * Metadata in two weak-reference maps keyed by full name. The Get overloads return a live
 * registered column, or dispose entries whose objects await finalization and retry after a
 * collection, or build a new column. Callers wrap pointer access in BeginRead/BeginWrite and
 * EndRead/EndWrite, which reference-count one acquired view pointer and forward to any source
 * column. Display types string, bool, Guid and DateTime are stored as long, byte, decimal and long
 * and converted on read and write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace C1.DataEngine
{
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType()]
    partial class ColumnImpl : IColumn
    {
        /// <summary>
        /// Start of the item data: the acquired view pointer moved past the Header. It is
        /// meaningful only while ptrRead is held by a BeginRead or BeginWrite that has no matching
        /// End call yet, because ptrRead is null otherwise.
        /// </summary>
        public unsafe byte* PtrRead
        {
            get { return ptrRead + hlen; }
        }

        /// <summary>
        /// Storage type code kept in Header.Type. The numeric value of each member is what a
        /// persisted file records, so reordering the members changes how existing files are read.
        /// </summary>
        enum ColumnType
        {
            longType,
            intType,
            shortType,
            byteType,
            charType,
            doubleType,
            floatType,
            decimalType,
        }

        /// <summary>
        /// Maps a header type code back to a CLR type. Any code not listed, including longType,
        /// yields Int64.
        /// </summary>
        static Type ColumnTypeToType(ColumnType type)
        {
            switch (type)
            {
                case ColumnType.decimalType: return typeof(decimal);
                case ColumnType.byteType: return typeof(byte);
                case ColumnType.charType: return typeof(char);
                case ColumnType.doubleType: return typeof(Double);
                case ColumnType.floatType: return typeof(float);
                case ColumnType.intType: return typeof(Int32);
                case ColumnType.shortType: return typeof(Int16);
                default: return typeof(Int64);
            }
        }

        /// <summary>
        /// Inverse of ColumnTypeToType. Types without their own code, such as sbyte, fall back to
        /// longType.
        /// </summary>
        static ColumnType TypeToColumnType(Type type)
        {
            if (type == typeof(byte)) return ColumnType.byteType;
            if (type == typeof(char)) return ColumnType.charType;
            if (type == typeof(double)) return ColumnType.doubleType;
            if (type == typeof(float)) return ColumnType.floatType;
            if (type == typeof(Int32)) return ColumnType.intType;
            if (type == typeof(Int16)) return ColumnType.shortType;
            if (type == typeof(decimal)) return ColumnType.decimalType;
            return ColumnType.longType;
        }

        /// <summary>
        /// A new GUID string, used for anonymous column names and for the uniquely named companion
        /// string columns.
        /// </summary>
        public static string GenerateName()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Builds the full name from table and name. When name is null, a GUID name is generated
        /// first.
        /// </summary>
        public static string GenerateName(string table, string name = null)
        {
            return new ColumnId(name ?? GenerateName(), table).FullName;
        }

        /// <summary>
        /// Returns the registered column for name and table, or creates one. A registered column
        /// that is closed or sized differently is passed to Resize, which only grows. If an entry's
        /// short weak reference is dead but its long one is alive, the object is awaiting
        /// finalization. It is disposed and its finalizer suppressed, then the loop forces a
        /// collection and looks again.
        /// </summary>
        public static ColumnImpl Get(Metadata meta, string name, Type displayType, string table, long capacity, ColumnImpl sourceColumn = null)
        {
            ColumnImpl c = null;
            bool retry = true;
            // Registry key. An empty name gives string.Empty, and the constructor then generates a
            // GUID name and registers the column under that name instead.
            string s = string.IsNullOrEmpty(name) ? string.Empty : new ColumnId(name, table).FullName;
            while (retry)
            {
                retry = false;
                lock (meta.ShortRefs)
                {
                    // Dead short reference: the column was collected or is pending finalization.
                    // In the second case the long reference, which tracks resurrection, still
                    // reaches it, so it is disposed here to drop both registry entries before the
                    // retry.
                    if (meta.ShortRefs.ContainsKey(s) && !meta.ShortRefs[s].IsAlive)
                    {
                        retry = true;
                        if (meta.LongRefs[s].IsAlive)
                        {
                            ColumnImpl dead = meta.LongRefs[s].Target as ColumnImpl;
                            Remove(dead);
                            // Disposal is already done here, and the finalizer would otherwise
                            // call Remove again.
                            GC.SuppressFinalize(dead);
                        }
                    }
                    else if (meta.ShortRefs.ContainsKey(s) && meta.ShortRefs[s].IsAlive)
                    {
                        c = meta.ShortRefs[s].Target as ColumnImpl;
                        // A closed column has no view, so Resize reopens it. Because Resize only
                        // grows, a smaller capacity leaves the column as it is.
                        if (c.IsClosed || c.Capacity != capacity) c.Resize(capacity);
                    }
                    else
                    {
                        c = new ColumnImpl(meta, name, displayType, table, capacity, sourceColumn);
                    }
                    // Returning inside the lock hands the column back before another thread that
                    // takes the registry lock can dispose or replace the entry.
                    if (!retry) return c;
                }
                // Collects after the lock is released, then the loop checks the registry again.
                if (retry) GC.Collect();
            }
            return null;
        }

        /// <summary>
        /// Splits a full name into table and name. An empty table part becomes null, which the
        /// other overload treats as a column without a table.
        /// </summary>
        public static ColumnImpl Get(Metadata meta, string fullName, Type displayType, long capacity, ColumnImpl sourceColumn = null)
        {
            ColumnId fn = new ColumnId(fullName);
            string table = fn.Table == String.Empty ? null : fn.Table;
            return Get(meta, fn.Name, displayType, table, capacity, sourceColumn);
        }

        /// <summary>
        /// Resolves metadata info to a column in this order. First, a live registered instance by
        /// full name. Second, a live instance backed by the same file, compared case-insensitively.
        /// Third, a newly opened persisted column, or an empty one when the file does not exist
        /// yet. Dead registry entries found along the way are disposed, and the lookup repeats
        /// after a collection.
        /// </summary>
        public static ColumnImpl Get(Metadata.ColumnInfo column)
        {
            bool retry = true;
            while (retry) // strong refs could have been GC'ed now we have a lock on meta.ShortRefs
            {
                retry = false;
                lock (column.Meta.ShortRefs)
                {
                    if (column.Meta.ShortRefs.ContainsKey(column.FullName) && column.Meta.ShortRefs[column.FullName].IsAlive)
                        return column.Meta.ShortRefs[column.FullName].Target as ColumnImpl;

                    if (column.Meta.ShortRefs.ContainsKey(column.FullName) && !column.Meta.ShortRefs[column.FullName].IsAlive)
                    {
                        retry = true;
                        if (column.Meta.LongRefs[column.FullName].IsAlive)
                        {
                            ColumnImpl dead = column.Meta.LongRefs[column.FullName].Target as ColumnImpl;
                            Remove(dead);
                            GC.SuppressFinalize(dead);
                        }
                    }
                    else
                    {
                        // Records whether the file-name scan skipped any dead reference. If it
                        // did, stale entries registered under other full names for the same file
                        // are cleared before retrying.
                        bool removed = false;
                        foreach (var wr in column.Meta.ShortRefs.Values)
                        {
                            if (!wr.IsAlive)
                            {
                                removed = true;  // column could be in the meta with this same file name but other tablename
                                continue;
                            }
                            ColumnImpl col = wr.Target as ColumnImpl;
                            if (string.Compare(column.Filename, col.Filename, true) == 0)
                                return col;
                        }

                        if (removed)
                        {
                            // Every metadata entry backed by this file. The first one with a dead
                            // short reference triggers a retry, and it is disposed if its long
                            // reference still reaches it.
                            Metadata.ColumnInfo[] colInfo = column.Meta.GetColumnInfoByFilename(column.Filename);
                            for (int i = 0; i < colInfo.Length && !retry; i++)
                                if (column.Meta.ShortRefs.ContainsKey(colInfo[i].FullName) && !column.Meta.ShortRefs[colInfo[i].FullName].IsAlive)
                                {
                                    retry = true;
                                    if (column.Meta.LongRefs[colInfo[i].FullName].IsAlive)
                                    {
                                        ColumnImpl dead = column.Meta.LongRefs[colInfo[i].FullName].Target as ColumnImpl;
                                        Remove(dead);
                                        GC.SuppressFinalize(dead);
                                    }
                                }
                        }
                    }


                    if (!retry)
                    {
                        // The column has metadata but no file yet. It is built with zero capacity,
                        // its display type falls back to long when the type name cannot be
                        // resolved, and its source is looked up by full name.
                        if (!File.Exists(column.Filename))    // Load pending persist column
                            return new ColumnImpl(column.Meta, column.Name, Type.GetType(column.DisplayType, false) ?? typeof(long), column.Parent, 0, 
                                                 string.IsNullOrEmpty(column.Source) ? null : column.Meta.FindByFullname(column.Source));
                            
                        Type displayType = Type.GetType(column.DisplayType, false);

                        // A char column produced by a String or UniqueString operation holds
                        // string data, so it is reopened as a StringColumn.
                        if (displayType == typeof(char) &&
                            (string.Compare(column.Operation, "UniqueString", true) == 0 || string.Compare(column.Operation, "String", true) == 0))
                            return new StringColumn(column);

                        return new ColumnImpl(column);
                    }
                }
                if (retry) GC.Collect();
            }
            return null;
        }

        /// <summary>
        /// _isDisposed is checked again inside the lock, so when two threads race here the column
        /// is closed only once. Both registry entries are removed under the full name built from
        /// this column.
        /// </summary>
        internal void Dispose()
        {
            if (_isDisposed) return;
            lock (_meta.ShortRefs)
            {
                if (_isDisposed) return;
                string s = new ColumnId(this).FullName;
                Close();
                if (_meta.ShortRefs.ContainsKey(s)) _meta.ShortRefs.Remove(s);
                if (_meta.LongRefs.ContainsKey(s)) _meta.LongRefs.Remove(s);
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Wrapper that accepts null, used by the registry code and by the finalizer.
        /// </summary>
        public static void Remove(ColumnImpl column)
        {
            if (column == null) return;
            column.Dispose();
        }

        #region Public Interface

        public Metadata Meta
        {
            get { return _meta; }
        }

        public string Filename
        {
            get { return _filename; }
        }

        public bool IsIntegerType
        {
            get { return _isIntegerType; }
        }

        public bool IsFloatType
        {
            get { return _isFloatType; }
        }
        #endregion

        /// <summary>
        /// Data file path: name plus ".data" under meta.DataPath, inside a subfolder named after
        /// the table when one is given. For name "a" and table "t" this gives DataPath/t/a.data.
        /// </summary>
        public static string GetFileName(Metadata meta, string name, string tableName)
        {
            string fileName = string.Format("{0}.{1}", name, "data");
            if (!string.IsNullOrEmpty(tableName))
            {
                return Path.Combine(meta.DataPath, tableName, fileName);
            }
            else
            {
                return Path.Combine(meta.DataPath, fileName);
            }
        }

        public string GetFileName(string name, string tableName)
        {
            return GetFileName(Meta, name, tableName);
        }

        #region Constructors
        /// <summary>
        /// Creates a column and registers it, and throws if a live column with the same non-empty
        /// full name exists. Under the ShortRefs lock it settles name and table, types and item
        /// size, maps the storage, syncs the header, and records metadata and weak references. The
        /// source and index are set up afterwards, outside the lock.
        /// </summary>
        public unsafe ColumnImpl(Metadata meta, string name, Type displayType, string table, long capacity, ColumnImpl sourceColumn = null)
        {
            lock (meta.ShortRefs)
            {
                _meta = meta;
                ColumnId fullId = new ColumnId(name, table);
                string s = fullId.FullName;

                if (!string.IsNullOrEmpty(name) && _meta.ShortRefs.ContainsKey(s) && _meta.ShortRefs[s].IsAlive)
                    throw new Exception("A column with this name has been already created. Use ColumnImpl.Get() method instead.");
                // An empty name gets a GUID. When no table is passed and the name carries its own
                // table part, the name is split so _name and _table hold the two parts.
                if (string.IsNullOrEmpty(name))
                {
                    name = GenerateName();
                    s = new ColumnId(name, table).FullName;
                }
                else if (string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(fullId.Table))
                {
                    name = fullId.Name;
                    table = fullId.Table;
                }

                _displayType = displayType;
                _type = GetTypeFromDisplayType(_displayType);
                _isIntegerType = Utils.IsInteger(_type);
                _isFloatType = Utils.IsFloat(_type);
                _name = name;
                _table = table;
                // char is fixed at 2 bytes here; other types take their size from Utils.SizeOf.
                _itemSize = _type == typeof(char) ? 2 : Utils.SizeOf(_type);

                // Only columns with a table get a data file path at this point, and its folder is
                // created if it is missing. Temporary columns have no file name yet.
                if (!string.IsNullOrEmpty(_table))
                {
                    _filename = GetFileName(name, table);
                    string dir = Path.GetDirectoryName(_filename);
                    if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                }

                // Maps at least capacity bytes of item space. An existing file that is larger
                // keeps its current length.
                Resize(capacity);

                // If the mapping still offers no room for items, grow to the default. With Count
                // 0, ResizeCountStrategy gives 1000 items, which is 8000 bytes for a long column.
                if (capacity == 0 && Capacity == 0)
                    Resize(ResizeCapacityStrategy(0));

                // Reads the header already in the mapping, so a reopened file keeps its Count and
                // null settings. The type code is then overwritten from the display type.
                _view.Read(0, out _header);
                _header.Type = (int)TypeToColumnType(_type);
                _count = _header.Count;
                if (_table != null) // null for temp columns
                {
                    _view.Write(0, ref _header);
                }

                // Reuses the existing metadata for this full name, or adds a new entry.
                _info = _meta.GetColumnInfo(FullName) ?? _meta.Add(this);

                // The long reference tracks resurrection. This lets Get tell a column awaiting
                // finalization (long alive, short dead) from a live one.
                _meta.LongRefs[s] = new WeakReference(this, true);
                _meta.ShortRefs[s] = new WeakReference(this);
            }

            // String values are stored as long indexes into a companion StringColumn. When none is
            // given, one named name@GUID is created, and its full name is saved in the metadata so
            // that reopening finds it.
            if (typeof(string) == displayType)
            {
                if (sourceColumn == null) 
                    sourceColumn = new StringColumn(_meta, name + "@" + GenerateName(), displayType, table, capacity);
                _info.Source = sourceColumn.FullName;
            }

            _source = sourceColumn;
            // Reuses an index already found for this column; otherwise builds a new one.
            _index = Find.Index(this);
            if (_index == null)
                _index = new Index(this);
        }

        /// <summary>
        /// Opens a column whose file already exists, and throws if it does not. The storage type
        /// comes from the header's type code, and the display type from the metadata type name,
        /// falling back to the storage type. The source column is looked up by its recorded full
        /// name.
        /// </summary>
        public unsafe ColumnImpl(Metadata.ColumnInfo column)
        {
            lock (column.Meta.ShortRefs)
            {
                _meta = column.Meta;

                if (!File.Exists(column.Filename))
                    throw new Exception("A column with this name has not been persisted, use another constructor.");

                _name = column.Name;
                _filename = column.Filename;
                _table = column.Parent;

                // Capacity 0 maps the file at its existing length.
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

            if (!string.IsNullOrEmpty(_info.Source))
                _source = _meta.FindByFullname(column.Source);

            _index = Find.Index(this);
            if (_index == null)
                _index = new Index(this);
        }

        /// <summary>
        /// Maps a closed column again at its current file length. For an open column, Resize(0)
        /// returns at once.
        /// </summary>
        public void Open()
        {
            Resize(0);
        }
        #endregion

        #region internal
        internal bool IsDisposed
        {
            get { return _isDisposed; }
        }
        #endregion

        #region interface IColumn

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Joins table and name as "table.name", or gives either part alone when the other is
        /// empty. Table "t" and name "a" give "t.a".
        /// </summary>
        public string FullName
        {
            get
            {
                if (string.IsNullOrEmpty(_table))
                    return _name;
                else if (string.IsNullOrEmpty(_name))
                    return _table;
                else
                    return string.Format("{0}.{1}", _table, _name);
            }
        }

        public Metadata.ColumnInfo Info
        {
            get { return _info; }
            set { _info = value; }
        }
        public ColumnImpl Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public Type Type
        {
            get { return _type; }
        }

        public Type DisplayType
        {
            get { return _displayType; }
        }

        /// <summary>
        /// Items written but not yet in the index: Count 120 with 100 indexed gives 20.
        /// </summary>
        public long UnindexedValues
        {
            get { return _count - Index.Count; }
        }

        /// <summary>
        /// True when either the mapping or its view is missing, as after Close.
        /// </summary>
        public bool IsClosed
        {
            get { return _mmf == null || _view == null; }
        }

        /// <summary>
        /// The setter updates the cached header and writes the count at view offset 0, where
        /// Header.Count lies.
        /// </summary>
        public long Count
        {
            get { return _count; }
            set
            {
                _count = value;
                _header.Count = _count;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Writes the whole header back only when the flag actually changes, so repeated sets cost
        /// no view write.
        /// </summary>
        internal bool AllowNull
        {
            get { return _header.AllowNull; }
            set
            {
                if (_header.AllowNull != value)
                {
                    _header.AllowNull = value;
                    _view.Write(0, ref _header);
                }
            }
        }
        /// <summary>
        /// Sentinel compared with stored values to mean null when AllowNull is set. A change is
        /// written through to the header.
        /// </summary>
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

        public string Table
        {
            get { return _table; }
        }

        public BaseIndex Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public IIndex IIndex
        {
            get { return _index; }
        }

        /// <summary>
        /// Bytes used by items: Count 10 with 8-byte items gives 80.
        /// </summary>
        public long Size
        {
            get { return Count * _itemSize; }
        }

        /// <summary>
        /// View capacity minus the header, which is the room left for items.
        /// </summary>
        public long Capacity            // In bytes
        {
            get { return _view.Capacity - hlen; }
        }

        public int ItemSize            // In bytes
        {
            get { return _itemSize; }
        }

        /// <summary>
        /// Reads every item in chunks of 100000 into a scratch buffer that is then discarded,
        /// touching each mapped page. With Count 250000 it reads 100000, 100000 and 50000 items.
        /// </summary>
        public void Prepare()           // Loads the entire column into memory
        {
            BeginRead();
            byte[] dummy = new byte[100000 * _itemSize];
            long offset = 0;
            while (offset < Count)
            {
                int c = (int)Math.Min(100000, Count - offset);
                ReadArray(offset, dummy, c * _itemSize);
                offset += c;
            }
            EndRead();
        }

        /// <summary>
        /// Shares readRefCount with BeginRead. The first call opens a closed column and acquires
        /// the view pointer; later calls only increase the count. A source column is entered too,
        /// counted separately in readRefCountSrc so that End calls release it the same number of
        /// times.
        /// </summary>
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

        /// <summary>
        /// Releases the view pointer when the count returns to zero. A call made when the count is
        /// already zero does nothing to this column.
        /// </summary>
        public virtual unsafe void EndWrite()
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
                    _source.EndWrite();
                }
            }
        }

        /// <summary>
        /// Same counting as BeginWrite; reads and writes share one counter, so any Begin call pairs
        /// with any End call.
        /// </summary>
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

        /// <summary>
        /// Mirrors EndWrite on the shared counter.
        /// </summary>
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

        /// <summary>
        /// EndRead and EndWrite each drop one reference. If references remain, the pointer is still
        /// held, so it is released once more directly before the view is flushed and disposed. The
        /// counters and the pointer are then reset, which leaves IsClosed true.
        /// </summary>
        public virtual unsafe void Close()
        {
            lock (this)
            {
                EndRead();      // ensure ReleasePointer called
                EndWrite();
                if (_view != null)
                {
                    if (ptrRead != null)
                    {
                        _view.SafeMemoryMappedViewHandle.ReleasePointer();
                    }

                    if (!_view.SafeMemoryMappedViewHandle.IsClosed)
                    {
                        // Flush writes changed pages to the backing storage before the view is
                        // released.
                        _view.Flush();
                        _view.Dispose();
                    }

                    _view = null;
                }

                if (_mmf != null)
                {
                    _mmf.Dispose();  // When in memory should really be the final cleanup.
                    _mmf = null;
                }
                ptrRead = null;
                readRefCount = 0;
                readRefCountSrc = 0;
            }
        }

        /// <summary>
        /// Grows the mapping to hold capacity item bytes plus the header; a request not above the
        /// current Capacity returns at once. A temporary in-memory column that holds items is first
        /// copied to a helper column, because closing its mapping discards the data, and is copied
        /// back after remapping. A reference count held before the call is restored afterwards, so
        /// ptrRead is acquired again for callers still inside a Begin/End pair.
        /// </summary>
        public virtual void Resize(long capacity)    // This only extends the current capacity
        {
            if (_view != null && capacity <= Capacity) return;

            int rrc = readRefCount;
            capacity += hlen;
            ColumnImpl col = null;
            // Made before the lock, as Get locks the registry first and then this column.
            if (_view != null && string.IsNullOrEmpty(_filename) && Count > 0)
                col = Get(_meta, null, DisplayType, Capacity, Source);
            lock (this)
            {
                if (col != null)
                    CopyTo(col);

                Close();

                // On Windows, the mapping name is the file path with its separators turned into
                // '|'. Elsewhere no name is used and a temporary column is given a file path, so
                // its data lives in a file.
                string map = GetFileName(_name, _table).Replace("\\", "|").Replace("/", "|");
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    map = null;
                    if (string.IsNullOrEmpty(_filename))
                    {
                        _filename = GetFileName(_name, _table);
                    }
                }
                // Above 1000 bytes, 10000 bytes of slack are added so that small later growth
                // needs no remap. A request of 20000 item bytes becomes 20000 + hlen + 10000.
                if (capacity > 1000) capacity += 10000;        // Some extra room for resizing
                if (!string.IsNullOrEmpty(_filename))
                {
                    FileInfo fi = new FileInfo(_filename);
                    // CreateFromFile rejects a capacity smaller than the file's length, so an
                    // existing file is mapped at least at its full size. This is also how
                    // Resize(0) maps a file as it is.
                    if (fi.Exists) capacity = Math.Max(capacity, fi.Length);    // we can not create a map view with size 0.                

                    _mmf = MemoryMappedFile.CreateFromFile(_filename, FileMode.OpenOrCreate, map, capacity);
                }
                else
                {
                    if (_view != null) capacity = Math.Max(capacity, _view.Capacity);
                    // No file: a mapping held only in memory, named on Windows, whose contents
                    // last until it is disposed.
                    _mmf = MemoryMappedFile.CreateOrOpen(map, capacity);
                }
                _view = _mmf.CreateViewAccessor(0, capacity, MemoryMappedFileAccess.ReadWrite);
                // Restores the saved items, then drops the helper column.
                if (col != null) { col.CopyTo(this); Remove(col); }
            }
            // Reopens the index after the remap.
            if (Index != null)
                Index.Open();

            // BeginWrite acquires the pointer again, sets the count to 1 and enters the source
            // again. The saved count then replaces that count.
            if (rrc != 0)
            {
                BeginWrite();
                readRefCount = rrc;
            }
        }

        /// <summary>
        /// Resets only the item count; the mapped bytes and the capacity are kept.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                Count = 0;
            }
        }

        /// <summary>
        /// Copies all Count items to dst, starting at item 0 in both columns.
        /// </summary>
        public void CopyTo(ColumnImpl dst)
        {
            CopyTo(dst, 0, 0, Count);
        }

        /// <summary>
        /// Reads the raw stored value for DisplayType and compares it with the matching NullValue
        /// member. string and DateTime compare the stored long, Guid the decimal, bool the byte,
        /// and unlisted types a double.
        /// </summary>
        public bool IsDBNull(long offset)
        {
            if (this.AllowNull == false) return false;

            var type = this.DisplayType;

            if (type == typeof(Int64))
            {
                Int64 value; this.Read(offset, out value);
                return value == this.NullValue.longValue;
            }
            else if (type == typeof(Int32))
            {
                Int32 value; this.Read(offset, out value);
                return value == this.NullValue.intValue;
            }
            else if (type == typeof(Int16))
            {
                Int16 value; this.Read(offset, out value);
                return value == this.NullValue.shortValue;
            }
            else if (type == typeof(byte))
            {
                byte value; this.Read(offset, out value);
                return value == this.NullValue.byteValue;
            }
            else if (type == typeof(char))
            {
                char value; this.Read(offset, out value);
                return value == this.NullValue.charValue;
            }
            else if (type == typeof(float))
            {
                float value; this.Read(offset, out value);
                return value == this.NullValue.floatValue;
            }
            else if (type == typeof(decimal))
            {
                decimal value; this.Read(offset, out value);
                return value == this.NullValue.decimalValue;
            }
            else if (type == typeof(string))
            {
                long value; this.Read(offset, out value);
                return value == this.NullValue.longValue;
            }
            else if (type == typeof(DateTime))
            {
                long value; this.Read(offset, out value);
                return value == this.NullValue.longValue;
            }  
            else if (type == typeof(Guid))
            {
                decimal value; this.Read(offset, out value);
                return value == this.NullValue.decimalValue;
            }
            else if (type == typeof(bool))
            {
                byte value; this.Read(offset, out value);
                return value == this.NullValue.byteValue;
            }
            else
            {
                double value; this.Read(offset, out value);
                return value == this.NullValue.doubleValue;
            }
        }

        /// <summary>
        /// Returns a boxed value decoded from DisplayType. string indexes are resolved through the
        /// source column, DateTime is built from ticks, Guid from its decimal form, and bool is
        /// true for any nonzero value. Returns null when AllowNull is set and the stored value
        /// equals the sentinel.
        /// </summary>
        public object Read(long offset)
        {
            var type = this.DisplayType;

            if (type == typeof(Int64))
            {
                Int64 value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.longValue) return null;
                return value;
            }
            else if (type == typeof(Int32))
            {
                Int32 value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.intValue) return null;
                return value;
            }
            else if (type == typeof(Int16))
            {
                Int16 value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.shortValue) return null;
                return value;
            }
            else if (type == typeof(byte))
            {
                byte value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.byteValue) return null;
                return value;
            }
            else if (type == typeof(char))
            {
                char value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.charValue) return null;
                return value;
            }
            else if (type == typeof(float))
            {
                float value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.floatValue) return null;
                return value;
            }
            else if (type == typeof(decimal))
            {
                decimal value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.decimalValue) return null;
                return value;
            }
            else if (type == typeof(string))
            {
                long index; this.Read(offset, out index);
                if (AllowNull == true && index == NullValue.longValue) return null; 
                string value; return this._source.Read(index, out value);
            }
            else if (type == typeof(DateTime))
            {
                long value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.longValue) return null;
                return new DateTime(value);
            }
            else if (type == typeof(Guid))
            {
                decimal value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.decimalValue) return null;
                return Utils.DecimalToGuid(value);
            }
            else if (type == typeof(bool))
            {
                sbyte value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.sbyteValue) return null;
                return value == 0 ? false : true;
            }
            else
            {
                double value; this.Read(offset, out value);
                if (AllowNull == true && value == NullValue.doubleValue) return null;
                return value;
            }
        }

        #region DateTime
        /// <summary>
        /// DateTime values are stored as Ticks in long items. The scratch array matches buf's
        /// length, and count items are converted.
        /// </summary>
        public void ReadArray(long offset, DateTime[] buf, int count)
        {
            long[] abuf = new long[buf.Length];
            ReadArray(offset, abuf, count);
            for (int i = 0; i < count; i++)
                buf[i] = new DateTime(abuf[i]);
        }

        public void WriteArray(long offset, DateTime[] buf, int count)
        {
            long[] abuf = new long[buf.Length];
            for (int i = 0; i < count; i++)
                abuf[i] = buf[i].Ticks;
            WriteArray(offset, abuf, count);
        }

        public DateTime Read(long offset, out DateTime value)
        {
            long v;
            Read(offset, out v);
            value = new DateTime(v);
            return value;
        }

        public void Write(long offset, DateTime value)
        {
            Write(offset, value.Ticks);
        }
        #endregion

        #region Guid
        /// <summary>
        /// Guid values are held as 16-byte decimals through Utils.GuidToDecimal and
        /// Utils.DecimalToGuid.
        /// </summary>
        public void ReadArray(long offset, Guid[] buf, int count)
        {
            decimal[] abuf = new decimal[buf.Length];
            ReadArray(offset, abuf, count);
            for (int i = 0; i < count; i++)
                buf[i] = Utils.DecimalToGuid(abuf[i]);
        }

        public void WriteArray(long offset, Guid[] buf, int count)
        {
            decimal[] abuf = new decimal[buf.Length];
            for (int i = 0; i < count; i++)
                abuf[i] = Utils.GuidToDecimal(buf[i]);
            WriteArray(offset, abuf, count);
        }

        public Guid Read(long offset, out Guid value)
        {
            decimal v;
            Read(offset, out v);
            value = Utils.DecimalToGuid(v);
            return value;
        }

        public void Write(long offset, Guid value)
        {
            Write(offset, Utils.GuidToDecimal(value));
        }

        #endregion

        #region Bool
        /// <summary>
        /// bool is stored as one byte, 1 for true and 0 for false; any nonzero byte reads as true.
        /// </summary>
        public void ReadArray(long offset, bool[] buf, int count)
        {
            byte[] abuf = new byte[buf.Length];
            ReadArray(offset, abuf, count);
            for (int i = 0; i < count; i++)
                buf[i] = abuf[i] == 0 ? false : true;
        }

        public void WriteArray(long offset, bool[] buf, int count)
        {
            byte[] abuf = new byte[buf.Length];
            for (int i = 0; i < count; i++)
                abuf[i] = buf[i] == true ? (byte)1 : (byte)0;
            WriteArray(offset, abuf, count);
        }

        public bool Read(long offset, out bool value)
        {
            byte v;
            v = Read(offset, out v);
            value = v == 0 ? false : true;
            return value;
        }

        public void Write(long offset, bool value)
        {
            Write(offset, value == true ? (byte)1 : (byte)0);
        }
        #endregion

        #region String

        /// <summary>
        /// Reads the long index at offset and resolves it through the source column, or returns
        /// null when the index equals the null sentinel.
        /// </summary>
        public virtual string Read(long offset, out String value)    // Only usable is the string is a key (contiguous values)
        {
            long index;
            index = Read(offset, out index);
            value = (this.AllowNull == true && index == NullValue.longValue) ? null : this._source.Read(index, out value);
            return value;
        }

        public virtual void ReadArray(long offset, String[] buf, int count)
        {
            _source.ReadArray(this, offset, buf, count);
        }

        /// <summary>
        /// filterOids holds row numbers. Item i is the string at the row stored at
        /// filterOids[offset + i], or null where that row number equals the null sentinel of
        /// filterOids.
        /// </summary>
        public virtual void ReadArray(ColumnImpl filterOids, long offset, String[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
            }
            else
            {
                bool isNullAllowed = filterOids.AllowNull;
                long nullValue = filterOids.NullValue.longValue;
                long oid;
                for (int i = 0; i < count; i++)
                {
                    oid = filterOids.Read(offset + i, out oid);
                    buf[i] = isNullAllowed == true && nullValue == oid ? null : this.Read(oid, out buf[i]);
                }
            }
        }

        /// <summary>
        /// The source column stores the string and returns its index, and that index is what this
        /// column keeps at offset. With AllowNull, a null string stores the sentinel instead.
        /// </summary>
        public virtual long Write(long offset, string value)
        {
            long index = (this.AllowNull == true && value == null) ? NullValue.longValue : _source.Write(offset, value);
            this.Write(offset, index);
            return index;
        }

        /// <summary>
        /// Writes one string at a time, because each one must pass through the source column.
        /// </summary>
        public virtual void WriteArray(long offset, string[] buf, int count)
        {
            for (int i = 0; i < count; i++)
                Write(offset + i, buf[i]);
        }
        #endregion
        #endregion

        #region ResizeStrategy
        /// <summary>
        /// New item count after growth. It doubles below 50,000,000 items, adds 20% above that,
        /// starts at 1000 when empty, and never adds less than newItems. Count 10 gives 20, Count
        /// 100,000,000 gives 120,000,000, and Count 10 with newItems 500 gives 510.
        /// </summary>
        public static long ResizeCountStrategy(long currentCount, long newItems = 0)
        {
            long increase;
            if (currentCount <= 0)
                increase = 1000;
            else if (currentCount < 50000000)
                increase = currentCount;
            else increase = currentCount * 20 / 100;
            return currentCount + Math.Max(increase, newItems);
        }
        /// <summary>
        /// Turns the grown item count into bytes using the storage type's size: 20 long items give
        /// 160.
        /// </summary>
        public static long ResizeCapacityStrategy(ColumnImpl column, long newItems = 0)
        {
            long count = ResizeCountStrategy(column.Count, newItems);
            return count * Utils.GetTypeSize(column.Type);
        }
        public long ResizeCapacityStrategy(long newItems = 0)
        {
            return ResizeCapacityStrategy(this, newItems);
        }
        #endregion

        #region private
        /// <summary>
        /// Header size in bytes, set once in the static constructor. Item data starts this far into
        /// the view.
        /// </summary>
        static readonly int hlen;

        /// <summary>
        /// Base of the acquired view, header included. It is null while no Begin call holds it.
        /// </summary>
        unsafe byte* ptrRead = null;
        /// <summary>
        /// Number of Begin calls without a matching End call, shared by reads and writes.
        /// </summary>
        int readRefCount = 0;
        /// <summary>
        /// Number of Begin calls forwarded to _source, so that End calls forward no more than that.
        /// </summary>
        int readRefCountSrc = 0;
        MemoryMappedFile _mmf = null;
        MemoryMappedViewAccessor _view = null;
        long _count = 0;
        BaseIndex _index = null;
        Metadata.ColumnInfo _info = null;
        ColumnImpl _source = null;
        /// <summary>
        /// When true, single and array writes grow the mapping before writing past Capacity.
        /// </summary>
        bool _autoResize = true;
        bool _isDisposed = false;
        Metadata _meta = null;
        /// <summary>
        /// In-memory copy of the header at view offset 0; the setters write it back.
        /// </summary>
        Header _header;
        string _name;
        string _table;
        string _filename;
        Type _displayType;
        Type _type;
        bool _isIntegerType;
        bool _isFloatType;
        /// <summary>
        /// Bytes per stored item, used to turn item offsets into byte offsets.
        /// </summary>
        int _itemSize;

        /// <summary>
        /// The finalizer unregisters and closes the column through Remove.
        /// </summary>
        ~ColumnImpl()
        {
            ColumnImpl.Remove(this);
        }

        /// <summary>
        /// Storage type for a display type. string indexes and DateTime ticks are stored as Int64,
        /// bool as byte and Guid as decimal; other types are stored as themselves.
        /// </summary>
        Type GetTypeFromDisplayType(Type displayType)
        {
            if (displayType == typeof(string))
                return typeof(Int64);
            if (displayType == typeof(bool))
                return typeof(byte);
            if (displayType == typeof(Guid))
                return typeof(decimal);
            if (displayType == typeof(DateTime))
                return typeof(Int64);
            return displayType;
        }
        #endregion
    }

}
