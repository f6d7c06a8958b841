/*
 * Stores one fixed-width field per column in a memory-mapped region. A 12-byte header holds the
 * item count as a 64-bit value at offset 0 and a stored-type code as a 32-bit value at offset 8,
 * and items follow packed from offset 12. Columns with a table map a file under DataFullPath,
 * while columns without one use a named map with no file. A static registry of weak references
 * keyed by full name lets Get return the live object for a name, clear dead entries, or construct
 * a new column, and the finalizer unregisters. Typed reads and writes go through a raw pointer, so
 * they must sit between BeginRead or BeginWrite and the matching End call, and a write past
 * capacity reopens a larger map.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace C1.DataEngine
{
    /// <summary>
    /// Column stores one data field of a particular type. The type is declared during object creation.
    /// Internally the column data are stored in a memory mapped file, therefore the total size of a table
    /// is limited only by the hard drive size.
    /// </summary>
    internal class Column : IColumn
    {
        /// <summary>
        /// The numeric value of each member is what the header stores at offset 8, so reordering or
        /// inserting members changes how existing column files are read back.
        /// </summary>
        private enum ColumnType {
            longType,
            intType,
            shortType,
            byteType,
            charType,
            doubleType,
            floatType,
            decimalType
        };

        /// <summary>
        /// Converts the stored column type id to the type of values kept in the column.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static Type ColumnTypeToType(ColumnType type)
        {
            // Any code outside the listed cases, including longType itself, yields long.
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

        /// <summary>
        /// Inverse of ColumnTypeToType. Long and any type not listed map to longType, so such a
        /// column is read back later as long.
        /// </summary>
        private static ColumnType TypeToColumnType(Type type)
        {
            if (type == typeof(byte)) return ColumnType.byteType;
            if (type == typeof(char)) return ColumnType.charType;
            if (type == typeof(double)) return ColumnType.doubleType;
            if (type == typeof(float)) return ColumnType.floatType;
            if (type == typeof(int)) return ColumnType.intType;
            if (type == typeof(short)) return ColumnType.shortType;
            if (type == typeof(decimal)) return ColumnType.decimalType;
            return ColumnType.longType;
        }

        /// <summary>
        /// A fresh GUID string serves as the name of an anonymous column, so each one gets its own
        /// registry key and its own map name.
        /// </summary>
        public static string GenerateName()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Same as above but qualified with the table, giving the full-name form that the registry
        /// uses as a key.
        /// </summary>
        public static string GenerateName(string table)
        {
            return new ColumnId(GenerateName(), table).FullName;
        }

        /// <summary>
        /// Returns the registered live column for name and table, or constructs a new one. When a
        /// dead registry entry is found it is cleared, a collection runs and the lookup starts
        /// again, so the name can be reused. An empty name looks up the empty key and normally
        /// falls through to the constructor, which generates a GUID name.
        /// </summary>
        public static Column Get(string name, Type displayType, string table, long capacity, Column sourceColumn = null)
        {
            Column column = null;
            string columnFullName = string.IsNullOrEmpty(name) ? string.Empty : new ColumnId(name, table).FullName;

            // Repeats until a pass ends without meeting a dead entry for this key.
            bool tryAgain = true;
            while (tryAgain)
            {
                tryAgain = false;
                lock (_columns)
                {
                    // remove killed columns
                    if (_columns.ContainsKey(columnFullName) && !_columns[columnFullName].IsAlive)
                    {
                        // The short weak reference is dead, but the long one, which tracks
                        // resurrection, may still reach the object before its finalizer runs, so
                        // it is closed and unregistered here. If the long one is dead too, the
                        // entry stays until the finalizer's Remove deletes it, and the loop keeps
                        // retrying until then.
                        tryAgain = true;
                        if (_columns2[columnFullName].IsAlive)
                        {
                            Column c2 = ((_columns2[columnFullName]).Target as Column);
                            Remove(c2);
                            // Remove deletes entries by name, so a later finalizer run could
                            // unregister a new column that has taken this name by then;
                            // suppressing finalization stops that second Remove.
                            GC.SuppressFinalize(c2);
                        }
                    }
                    else if (_columns.ContainsKey(columnFullName) && _columns[columnFullName].IsAlive)
                    {
                        // Resize only grows. A live column that is open and already at least as
                        // large as capacity is returned unchanged, while a closed one is reopened.
                        column = _columns[columnFullName].Target as Column;
                        // resize if required
                        if (column.IsClosed || column.Capacity != capacity)
                            column.Resize(capacity);
                    }
                    else column = new Column(name, displayType, table, capacity, sourceColumn);
                }
                // The collection runs after the lock is released, so finalizers that call Remove,
                // which takes the same lock, are not kept waiting on this thread.
                if (tryAgain)
                    GC.Collect();
            }

            return column;
        }

        /// <summary>
        /// Splits a full name through ColumnId. An empty table part becomes null, which the
        /// constructor treats as a column with no file.
        /// </summary>
        public static Column Get(string fullName, Type displayType, long capacity, Column sourceColumn = null)
        {
            ColumnId columnId = new ColumnId(fullName);
            string table = columnId.Table == string.Empty ? null : columnId.Table;
            return Get(columnId.Name, displayType, table, capacity, sourceColumn);
        }

        /// <summary>
        /// Create new column object or return existing (already opened) object with the same name
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public static Column Get(Metadata.ColumnInfo column)
        {
            // Resolves metadata to a column object in three steps under the lock. It first takes a
            // live column registered under the full name, then any live column whose file name
            // matches, which may be registered under another name, and otherwise opens a new
            // object from the data file. Dead entries found on the way are cleared and the lookup
            // repeats after a collection, so an old map over the same file is disposed before a
            // new one opens it.
            bool tryAgain = true;
            while (tryAgain)
            {
                tryAgain = false;
                lock (_columns)
                {
                    if (_columns.ContainsKey(column.FullName) && _columns[column.FullName].IsAlive)
                        // return existing
                        return _columns[column.FullName].Target as Column;

                    if (_columns.ContainsKey(column.FullName) && !_columns[column.FullName].IsAlive)
                    {
                        // remove killed columns
                        tryAgain = true;
                        if (_columns2[column.FullName].IsAlive)
                        {
                            Column c2 = ((_columns2[column.FullName]).Target as Column);
                            Remove(c2);
                            GC.SuppressFinalize(c2);
                        }
                    }
                    else   // search by filename
                    {
                        // Set when any registry entry is dead, whatever its name; only the dead
                        // entries tied to this file are cleared below.
                        bool hasKilled = false;
                        foreach (WeakReference w in _columns.Values)
                        {
                            if (!w.IsAlive)
                                hasKilled = true;
                            else
                            {
                                Column c = w.Target as Column;
                                // The comparison ignores letter case, so paths that differ only in
                                // case count as the same file.
                                if (string.Compare(column.Filename, c.Filename, true) == 0)
                                    return c; // this is our column
                            }
                        }

                        // if there are killed columns, allow them to free resources
                        if (hasKilled)
                        {
                            // Every metadata entry that shares this file is checked, and the loop
                            // stops at the first one with a dead registry entry. That column is
                            // closed and removed, and the outer loop runs again.
                            Metadata.ColumnInfo[] cols = Metadata.GetColumnInfoByFilename(column.Filename);
                            for (int i = 0; i < cols.Length && !tryAgain; i++)
                            {
                                string colFullName = cols[i].FullName;
                                if (_columns.ContainsKey(colFullName) && !_columns[colFullName].IsAlive)
                                {
                                    // remove killed columns
                                    tryAgain = true;
                                    if (_columns2[colFullName].IsAlive)
                                    {
                                        Column c2 = ((_columns2[colFullName]).Target as Column);
                                        Remove(c2);
                                        GC.SuppressFinalize(c2);
                                    }
                                }
                            }
                        }
                    }
                }
                // Collect with the lock released, then repeat the whole lookup.
                if (tryAgain)
                    GC.Collect();
            }

            // Metadata without a data file gives an empty, unregistered column with no file. If
            // its display type name does not load, long is used.
            if (!File.Exists(column.Filename)) // some fake column mentioned in the metadata but without data file
                return new Column(column.Name, Type.GetType(column.DisplayType, false) ?? typeof(long), column.Parent, 0);

            // A char-typed column whose metadata operation is String or UniqueString, compared
            // case-insensitively, holds text and is opened as a StringColumn. Any other column
            // gets the header-driven constructor below.
            Type type = Type.GetType(column.DisplayType, false);
            if (type == typeof(char) &&        // string column
                (string.Compare(column.Operation, "UniqueString", true) == 0 ||
                 string.Compare(column.Operation, "String", true) == 0))
            {
                return new StringColumn(column);
            }

            return new Column(column);
        }

        /// <summary>
        /// Closes all opened column objects.
        /// </summary>
        public static void CloseAll()
        {
            // Walks the long weak references, so columns that are unreachable but not yet
            // finalized are closed too. Entries stay registered, and a later Get reopens a closed
            // column through Resize.
            lock (_columns)
                foreach (WeakReference w in _columns2.Values)
                    if (w.IsAlive)
                        (w.Target as Column).Close();
        }

        /// <summary>
        /// Closes all opened columns and clear static column lists.
        /// </summary>
        public static void ClearAll()
        {
            // Columns are closed before the lists are emptied. After that, existing Column objects
            // are no longer found by Get, and a Get for the same name constructs a new object.
            CloseAll();
            lock (_columns)
            {
                _columns.Clear();
                _columns2.Clear();
            }
        }

        /// <summary>
        /// Closes and dereferences column
        /// </summary>
        /// <param name="column"></param>
        public static void Remove(Column column)
        {
            // A null column is ignored.
            if (column == null)
                return;
            // Under the registry lock the column is closed, which flushes and disposes its view
            // and map, and then both weak entries for its full name are dropped. The key is
            // rebuilt through ColumnId, so it has to match the key the column was registered
            // under.
            lock (_columns)
            {
                // close column first, dispose it!
                column.Close();
                // remove it from column lists
                string columnFullName = new ColumnId(column).FullName;
                if (_columns.ContainsKey(columnFullName))
                    _columns.Remove(columnFullName);
                if (_columns2.ContainsKey(columnFullName))
                    _columns2.Remove(columnFullName);
            }
        }

        /// <summary>
        /// Header layout: bytes 0 to 7 hold the item count and bytes 8 to 11 the stored-type code,
        /// so item i starts at byte 12 + i * item size.
        /// </summary>
        private const int hlen = 12; // header length
        /// <summary>
        /// Base of the view, header included, acquired from the view's handle. It is null whenever
        /// no Begin call holds it, and a Resize replaces the view, so an address taken from it
        /// before a resize is no longer valid.
        /// </summary>
        private unsafe byte* ptrRead;
        /// <summary>
        /// Nesting depth of Begin calls, shared by the read pair and the write pair.
        /// </summary>
        private int readRefCount;

        private MemoryMappedFile _mmf;
        /// <summary>
        /// Accessor over the whole map. Header fields are read and written through it, while item
        /// data goes through ptrRead.
        /// </summary>
        internal MemoryMappedViewAccessor _view;
        /// <summary>
        /// Path of the backing file, or null when the column has no table and lives in a named map
        /// without a file.
        /// </summary>
        private string _filename;
        private string _name;
        /// <summary>
        /// Stored item type, one of the eight ColumnType types; it sets the stride of every pointer
        /// access.
        /// </summary>
        private Type _type;
        /// <summary>
        /// Type callers work with; it differs from _type where GetTypeFromDisplayType maps it, such
        /// as string to long.
        /// </summary>
        private Type _displayType;
        private string _table;
        /// <summary>
        /// Bytes per stored item, used for item offsets and capacity checks.
        /// </summary>
        private int _itemSize;
        /// <summary>
        /// Never changed in this class, so writes that run past capacity always grow the map.
        /// </summary>
        private bool _autoResize = true;
        /// <summary>
        /// Cached copy of the header count. Every change is written back to offset 0, so a reopened
        /// file keeps it.
        /// </summary>
        internal long _count;
        private BaseIndex _index;
        private bool _isIntegerType;
        private bool _isFloatType;
        private Metadata.ColumnInfo _info;
        /// <summary>
        /// Begin and End calls are forwarded to this column, and string reads and writes go through
        /// it.
        /// </summary>
        private Column _source; // column with source values
        /// <summary>
        /// Registry of short weak references keyed by full name; a dead entry means the object is
        /// no longer reachable.
        /// </summary>
        public static Dictionary<string, WeakReference> _columns = new Dictionary<string, WeakReference>();
        /// <summary>
        /// Parallel registry for the same keys holding resurrection-tracking references. These
        /// still reach an object whose finalizer has not run yet, so Get can close it early.
        /// </summary>
        public static Dictionary<string, WeakReference> _columns2 = new Dictionary<string, WeakReference>();

        /// <summary>
        /// Base directory for data files; GetFileName builds file paths relative to it.
        /// </summary>
        public static string DataFullPath = "";

        /// <summary>
        /// Address of item 0, just past the header; it is only meaningful between a Begin call and
        /// its End call.
        /// </summary>
        public unsafe byte* PtrRead
        {
            get { return ptrRead + hlen; }
        }

        public string Filename
        {
            get { return _filename; }
        }

        /// <summary>
        /// Indicates whether or not the column contains an integer values.
        /// </summary>
        public bool IsIntegerType { get { return _isIntegerType; } }
        /// <summary>
        /// Indicates whether or not the column contains floating point values.
        /// </summary>
        public bool IsFloatType { get { return _isFloatType; } }

        /// <summary>
        /// Check if data with given name and table exists
        /// </summary>
        /// <param name="name"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static bool Exists(string name, string tableName)
        {
            // True when the data file for this name and table is present on disk.
            return File.Exists(GetFileName(name, tableName));
        }

        /// <summary>
        /// Given column name and table name, returns file name to store the data.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static string GetFileName(string name, string tableName)
        {
            // Joins the table, a backslash, the name and the .data extension, then prefixes
            // DataFullPath. For table T and name c the relative part is T\c.data.
            string s;
            s = String.Format("{0}{3}{1}.{2}", tableName, name, "data", "\\");
            return Path.Combine(DataFullPath, s);
        }

        /// <summary>
        /// Create new column with random ID stored into table
        /// </summary>
        /// <param name="displayType"></param>
        /// <param name="table">Table object the column belongs to, or NULL</param>
        /// <param name="capacity"></param>
        public unsafe Column(string name, Type displayType, string table, long capacity, Column sourceColumn = null)
        {
            // Builds and registers a new column under the registry lock, and throws if a live
            // column with the same name and table exists. The map is opened at once, so the header
            // count of an existing file is picked up. For a string display type a source column is
            // then created or attached, and the index is found or created last.
            lock (_columns)
            {
                ColumnId id = new ColumnId(name, table);
                string columnFullName = id.FullName;
                if (!string.IsNullOrEmpty(name) &&
                    _columns.ContainsKey(columnFullName) && _columns[columnFullName].IsAlive)
                    throw new Exception("A column with this name has been already created. Use Column.Get() method instead.");

                // An empty name gets a GUID name, and the registry key is rebuilt from it.
                if (string.IsNullOrEmpty(name))
                {
                    name = GenerateName();
                    columnFullName = new ColumnId(name, table).FullName;
                }
                else
                    if (string.IsNullOrEmpty(table) &&
                        !string.IsNullOrEmpty(id.Table))
                    {
                        // No table was passed but ColumnId found one inside name, so its separate
                        // name and table parts are used instead.
                        name = id.Name;
                        table = id.Table;
                    }

                _displayType = displayType;
                // Stored type derived from the display type; for example, a DateTime column stores
                // ticks as long.
                _type = GetTypeFromDisplayType(_displayType);
                _isIntegerType = Utils.IsInteger(_type);
                _isFloatType = Utils.IsFloat(_type);

                _name = name;
                _table = table;
                // char is sized 2 by hand because Marshal.SizeOf reports the marshalled size,
                // which is 1 byte for char. Other types use Marshal.SizeOf, such as 16 for
                // decimal.
                _itemSize = _type == typeof(char) ? 2 : Marshal.SizeOf(_type);
                // Only columns with a table get a file, and its directory is created when missing.
                if (!string.IsNullOrEmpty(_table))
                {
                    _filename = Column.GetFileName(name, table);
                    string dir = Path.GetDirectoryName(_filename);
                    if (!Directory.Exists(dir))
                        Directory.CreateDirectory(dir);
                }

                // With nothing mapped yet, Resize always creates the map. When the request is 0
                // and Capacity stays 0, the column grows to the default of 1000 items: for long
                // that is 8000 bytes, which Resize raises to 8012 with the header and then 18012
                // with its slack.
                Resize(capacity);
                if (capacity == 0 && this.Capacity == 0)
                   Resize(ResizeCapacityStrategy(0));
                // A file that already existed keeps its count in the header, while a new file or
                // map starts zero-filled, so its count is 0.
                _count = _view.ReadInt64(0);
                // Only file-backed columns record the type code, which the metadata constructor
                // reads back.
                if (_table != null)
                    _view.Write(8, (int)TypeToColumnType(_type));

                // Reuses the metadata entry for this full name, or adds one when none exists.
                _info = Metadata.GetColumnInfo(FullName) ??
                        Metadata.Add(this, "", null, "", "");

                // Both registries get the same key; the argument true makes this reference track
                // resurrection.
                _columns2[columnFullName] = new WeakReference(this, true);
                _columns[columnFullName] = new WeakReference(this);
                // end of lock
            }

            // Runs outside the lock: a string column needs a source column that holds the text.
            // Without one, a StringColumn named after this name plus a GUID is created in the same
            // table, and its full name is saved in metadata so the pair can be reopened together.
            if(displayType == typeof(string))
            {
                if(sourceColumn == null)
                    sourceColumn = new StringColumn(name + GenerateName(), displayType, table, capacity, true, false, null);
                _info.Source = sourceColumn.FullName;
            }
            _source = sourceColumn;

            // Uses an index found by Find.Index for this column if there is one, and otherwise
            // creates one.
            _index = Find.Index(this);

            if (_index == null)
                _index = new Index(this);
        }

        /// <summary>
        /// Opens a persisted column described by metadata and registers it, throwing when the data
        /// file is absent. The stored type comes from the header code, not from metadata.
        /// </summary>
        public unsafe Column(Metadata.ColumnInfo column)
        {
            lock (_columns)
            {
                // column should exist
                if (!File.Exists(column.Filename))
                    throw new Exception("A column with this name has not been persisted, use another constructor.");

                _name = column.Name;
                _filename = column.Filename;
                _table = column.Parent;

                // With no view yet, Resize(0) maps at least the whole existing file, so every
                // stored item is reachable.
                Resize(0);
                _count = _view.ReadInt64(0);
                _type = ColumnTypeToType((ColumnType)_view.ReadInt32(8));

                // If the display type name does not load, the stored type is used instead.
                _displayType = Type.GetType(column.DisplayType, false);
                if (_displayType == null)
                    _displayType = _type;// can't load user defined type. Then char, for strings

                _isIntegerType = Utils.IsInteger(_type);
                _isFloatType = Utils.IsFloat(_type);
                // Item size comes from Utils.GetTypeSize here, not from Marshal.SizeOf as in the
                // other constructor.
                _itemSize = Utils.GetTypeSize(_type);
                _columns2[column.FullName] = new WeakReference(this, true);
                _columns[column.FullName] = new WeakReference(this);
                // end of lock
                _info = column;
            }

            // The source column is looked up by the full name recorded in metadata, and only when
            // one is recorded.
            if(!string.IsNullOrEmpty(_info.Source))
                _source = Metadata.FindByFullname(column.Source);
            _index = Find.Index(this);
            if (_index == null)
                _index = new Index(this);
        }

        /// <summary>
        /// Reopens a closed column; for a file-backed column the new map covers at least the whole
        /// file. On an open column this returns at once, because Capacity is never below 0.
        /// </summary>
        public void Open()
        {
            Resize(0);
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string FullName
        {
            get
            {
                // A null table gives a leading dot, as in .c for name c.
                return string.Format("{0}.{1}", _table != null ? _table : "", _name);
            }
        }

        public Metadata.ColumnInfo Info
        {
            get { return _info; }
            set { _info = value; }
        }

        public Column Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        /// <summary>
        /// Type of values stored in the column
        /// </summary>
        public Type Type
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// Type of values user deals with (returns or writes)
        /// </summary>
        public Type DisplayType
        {
            get
            {
                return _displayType;
            }
        }

        /// <summary>
        /// Number of values not yet covered by the index
        /// </summary>
        public long UnindexedValues
        {
            // Items added since the index last covered the column, counted from Index.Count.
            get { return _count - Index.Count; }
        }

        /// <summary>
        /// Is the column closed?
        /// </summary>
        public bool IsClosed
        {
            // The column counts as closed as soon as the view is gone; Close with dispose false
            // drops the view but keeps the map.
            get { return _mmf == null || _view == null; }
        }

        /// <summary>
        /// Number of items (NOT nulls) stored in the column.
        /// </summary>
        public long Count
        {
            get
            {
                return _count;
            }
            // Updates the cache and the header together, so an open view is required.
            set
            {
                _count = value;
                _view.Write(0, _count);
            }
        }


        public string Table
        {
            get
            {
                return _table;
            }
        }

        public BaseIndex Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        /// <summary>
        /// Size in bytes, occupied by the column data
        /// </summary>
        public long Size
        {
            // Bytes taken by stored items; for example, 100 decimal items take 1600 bytes.
            get { return Count * _itemSize; }
        }

        /// <summary>
        /// Column capacity in bytes, i.e. size of the underlying column file
        /// </summary>
        public long Capacity
        {
            // Bytes available for items: the view size minus the 12-byte header.
            get { return _view.Capacity - hlen; }
        }

        public int ItemSize { get { return _itemSize; } }

        /// <summary>
        /// Make sure contents of the file are presented
        /// in RAM (memory mapping is lazy, we require it to be physically present)
        /// </summary>
        public void Prepare()
        {
            // Reads every stored item through a scratch buffer in chunks of 100,000 items, so that
            // each page of the map is touched. For 250,000 items the chunks are 100,000, 100,000
            // and 50,000. The byte overload is called with a byte count, so it works for any
            // stored type.
            const int N = 100000;
            BeginRead(false);
            byte[] buf = new byte[N * _itemSize];
            long offset = 0;
            while (offset < Count)
            {
                int n = (int)Math.Min(N, Count - offset);
                ReadArray(offset, buf, n * _itemSize);
                offset += n;
            }
            EndRead(false);
        }

        /// <summary>
        /// Acquires the raw pointer for writing, opening the column first if it is closed. With
        /// force false, nested calls only add to the count; force true resets the count to 1 and
        /// acquires again even if a pointer is held. The held pointer is released before a new one
        /// is acquired, keeping the handle's acquire and release calls paired, and the same call is
        /// passed on to the source column.
        /// </summary>
        public virtual unsafe void BeginWrite(bool force = true)
        {
            if (IsClosed)
                Open();

            if (readRefCount++ > 0 && !force) return;
            if (force)
                readRefCount = 1;
            
            // release existing
            if (ptrRead != null)
                _view.SafeMemoryMappedViewHandle.ReleasePointer();
            ptrRead= null;
            _view.SafeMemoryMappedViewHandle.AcquirePointer(ref ptrRead);
            if (_source != null)
                _source.BeginWrite(force);
        }

        /// <summary>
        /// Ends a BeginWrite. If no pointer is held, the count is just reset. With force false the
        /// pointer stays until the count falls to 0, while force true releases it at once and
        /// zeroes the count. The source column gets the same call.
        /// </summary>
        public virtual unsafe void EndWrite(bool force = true)
        {
           if (ptrRead == null)
           {
               if (readRefCount != 0)
                   readRefCount = 0;
               return;
           }

            if (--readRefCount > 0 && !force) return;

            if (force)
                readRefCount = 0;
            if (ptrRead != null && _view != null)
                _view.SafeMemoryMappedViewHandle.ReleasePointer();
            ptrRead = null;
            if (_source != null)
                _source.EndWrite(force);
        }

        /// <summary>
        /// Same steps as BeginWrite, on the same counter and pointer, so read and write brackets
        /// can be nested in any mix.
        /// </summary>
        public virtual unsafe void BeginRead(bool force = true)
        {
            if (IsClosed)
                Open();

            if (readRefCount++ > 0 && !force) return;
            if (force)
                readRefCount = 1;

            // release existing
            if (ptrRead != null)
                _view.SafeMemoryMappedViewHandle.ReleasePointer();
            ptrRead = null;
            _view.SafeMemoryMappedViewHandle.AcquirePointer(ref ptrRead);
            if (_source != null)
                _source.BeginRead(force);
        }

        /// <summary>
        /// Same steps as EndWrite, sharing its counter and pointer.
        /// </summary>
        public virtual unsafe void EndRead(bool force = true)
        {
            if (ptrRead == null)
            {
                if (readRefCount != 0)
                    readRefCount = 0;
                return;
            }

            if (--readRefCount > 0 && !force) return;

            if (force)
                readRefCount = 0;
            if (ptrRead != null && _view != null)
                _view.SafeMemoryMappedViewHandle.ReleasePointer();
            ptrRead = null;
            if (_source != null)
                _source.EndRead(force);
        }

        /// <summary>
        /// The forced End calls run first, so no acquired pointer outlives the view. Flush pushes
        /// mapped pages to the file before the view is disposed, and with dispose false the map
        /// itself stays open.
        /// </summary>
        public void Close(bool dispose = true)
        {
            // release pointer anyway
            EndRead(true);
            EndWrite(true);

            if (_view != null)
            {
                _view.Flush();
                _view.Dispose();
                _view = null;
            }

            if (dispose && _mmf != null)
            {
                 _mmf.Dispose();
                 _mmf = null;
            }
        }

        /// <summary>
        /// Grows the mapped region to hold at least capacity bytes of items. It never shrinks, and
        /// it returns at once when the open view is already big enough. The map is closed and
        /// opened again, so every earlier pointer becomes invalid; if a pointer was held, a new one
        /// is acquired and the nesting count restored at the end.
        /// </summary>
        public void Resize(long capacity)
        {
            if (_view != null && capacity <= Capacity)
                return;

            // Saved here because the Close below zeroes the count.
            int tmpRefCount = readRefCount;
            capacity += hlen;

            // A column without a file keeps its data only in its named map, which Close disposes.
            // Its items are first copied into a temporary column and copied back after the new map
            // is opened.
            Column tmp = null;
            // don't delete data file, store data in another one
            if (_view != null && string.IsNullOrEmpty(_filename) && Count > 0)
            {
                tmp = Get(null, DisplayType, Capacity, Source);
                CopyTo(tmp);
            }

            Close();

            // The map name is derived from the file path, with both slash kinds replaced by |, so
            // the name contains no path separators.
            string map = GetFileName(_name, _table);
            map = map.Replace("\\", "|").Replace("/", "|");
            // Requests over 1000 bytes get 10,000 bytes of slack: a request of 8000 becomes 8012
            // with the header and then 18012.
            if (capacity > 1000) capacity += 10000;
            if (!string.IsNullOrEmpty(_filename))
            {
                // A file-backed map is never smaller than the existing file, so no stored data is
                // cut off.
                FileInfo info = new FileInfo(_filename);
                if (info.Exists)
                    capacity = Math.Max(capacity, info.Length);
                _mmf = MemoryMappedFile.CreateFromFile(_filename, FileMode.OpenOrCreate, map, capacity);
            }
            else
            {
                if (_view != null)
                    capacity = Math.Max(capacity, _view.Capacity);
                // Without a file, the map is created by name, or opened if a map with that name
                // still exists.
                _mmf = MemoryMappedFile.CreateOrOpen(map, capacity);
            }
            // A single view covers the whole map, header included.
            _view = _mmf.CreateViewAccessor(0, capacity, MemoryMappedFileAccess.ReadWrite);
            
            // Data saved from the old in-memory map is copied back, and the temporary column is
            // closed and unregistered.
            if (tmp != null)
            {
                tmp.CopyTo(this);
                Remove(tmp);
            }

            // The index is reopened after the column's own map.
            if (Index != null)
                Index.Open();
            // A forced BeginWrite acquires a pointer on the new view, and then the nesting depth
            // saved above is restored.
            if (tmpRefCount != 0)
            {
                BeginWrite();
                readRefCount = tmpRefCount;
            }
        }

        /// <summary>
        /// Remove all items
        /// </summary>
        public void Clear()
        {
            // Only the count is reset, in both the cache and the header; item bytes and capacity
            // stay as they were.
            Count = 0;
        }

        /// <summary>
        /// Copy column contents to another column
        /// </summary>
        /// <param name="dst"></param>
        public void CopyTo(Column dst)
        {
            // Copies all Count items to the same positions in dst.
            CopyTo(dst, 0, 0, Count);
        }

        /// <summary>
        /// Returns column element of type object at the specified index, the column type can be Long, Int, Float, Double, Decimal, or Byte.
        /// </summary>
        /// <param name="offset"> index of an element</param>
        /// <returns></returns>
        public object Read(long offset)
        {
            // Boxes one item chosen by the display type. Each listed type calls its own Read
            // overload, and any other display type, double included, is read as double.
            if (DisplayType == typeof(long))
            { long buf; return Read(offset, out buf); }

            if (DisplayType == typeof(int))
            { int buf; return Read(offset, out buf); }

            if (DisplayType == typeof(short))
            { short buf; return Read(offset, out buf); }

            if (DisplayType == typeof(byte))
            { byte buf; return Read(offset, out buf); }

            if (DisplayType == typeof(char))
            { char buf; return Read(offset, out buf); }

            if (DisplayType == typeof(float))
            { float buf; return Read(offset, out buf); }

            if (DisplayType == typeof(decimal))
            { decimal buf; return Read(offset, out buf); }

            if (DisplayType == typeof(string))
            { string buf; return Read(offset, out buf); }

            if (DisplayType == typeof(DateTime))
            { DateTime buf; return Read(offset, out buf); }

            if (DisplayType == typeof(Guid))
            { Guid buf; return Read(offset, out buf); }

            if (DisplayType == typeof(bool))
            { bool buf; return Read(offset, out buf); }

            double buf1; return Read(offset, out buf1);
        }

        #region Array read/write overrides
        
        /// <summary>
        /// DateTime items are read as longs and rebuilt from ticks. The scratch array is sized to
        /// buf, so count must not exceed buf.Length.
        /// </summary>
        public void ReadArray(long offset, DateTime[] buf, int count)
        {
            long[] ldata = new long[buf.Length];
            ReadArray(offset, ldata, count);
            for (int i = 0; i < count; i++)
                buf[i] = new DateTime(ldata[i]);
        }

        /// <summary>
        /// Each DateTime is stored as its tick count in the long column.
        /// </summary>
        public void WriteArray(long offset, DateTime[] buf, int count)
        {
            long[] ldata = new long[buf.Length];
            for (int i = 0; i < count; i++)
                ldata[i] = buf[i].Ticks;
            WriteArray(offset, ldata, count);
        }

        public DateTime Read(long offset, out DateTime value)
        {
            long ldata;
            Read(offset, out ldata);
            value = new DateTime(ldata);
            return value;
        }

        public void Write(long offset, DateTime value)
        {
            Write(offset, value.Ticks);
        }

        /// <summary>
        /// Guid items are stored as 16-byte decimals and converted back through
        /// Utils.DecimalToGuid.
        /// </summary>
        public void ReadArray(long offset, Guid[] buf, int count)
        {
            decimal[] ldata = new decimal[buf.Length];
            ReadArray(offset, ldata, count);
            for (int i = 0; i < count; i++)
                buf[i] = Utils.DecimalToGuid(ldata[i]);
        }

        /// <summary>
        /// Each Guid is packed into a decimal by Utils.GuidToDecimal before it is written.
        /// </summary>
        public void WriteArray(long offset, Guid[] buf, int count)
        {
            decimal[] ldata = new decimal[buf.Length];
            for (int i = 0; i < count; i++)
                ldata[i] = Utils.GuidToDecimal(buf[i]);
            WriteArray(offset, ldata, count);
        }

        public Guid Read(long offset, out Guid value)
        {
            decimal ldata;
            Read(offset, out ldata);
            value = Utils.DecimalToGuid(ldata);
            return value;
        }

        public void Write(long offset, Guid value)
        {
            Write(offset, Utils.GuidToDecimal(value));
        }

        /// <summary>
        /// Bools are stored one per byte, and any nonzero byte reads as true.
        /// </summary>
        public void ReadArray(long offset, bool[] buf, int count)
        {
            byte[] ldata = new byte[buf.Length];
            ReadArray(offset, ldata, count);
            for (int i = 0; i < count; i++)
                buf[i] = ldata[i] != 0;
        }

        /// <summary>
        /// true is written as 1 and false as 0.
        /// </summary>
        public void WriteArray(long offset, bool[] buf, int count)
        {
            byte[] ldata = new byte[buf.Length];
            for (int i = 0; i < count; i++)
                ldata[i] = buf[i] ? (byte)1 : (byte)0;
            WriteArray(offset, ldata, count);
        }

        /// <summary>
        /// Any nonzero stored byte gives true.
        /// </summary>
        public bool Read(long offset, out bool value)
        {
            byte ldata;
            ldata = Read(offset, out ldata);
            value = ldata != 0;
            return value;
        }

        /// <summary>
        /// Stores 1 for true and 0 for false in a single byte.
        /// </summary>
        public void Write(long offset, bool value)
        {
            Write(offset, value ? (byte)1 : (byte)0);
        }

        /// <summary>
        /// The item at offset holds a position in the source column, stored as a long; the text is
        /// read from the source at that position.
        /// </summary>
        public virtual string Read(long offset, out string value)
        {
            long i;
            i = Read(offset, out i);
            return _source.Read(i, out value);
        }

        /// <summary>
        /// Delegated to the source column, which is given this column so it can resolve positions.
        /// </summary>
        public virtual void ReadArray(long offset, string[] buf, int count)
        {
            _source.ReadArray(this, offset, buf, count);
        }

        /// <summary>
        /// With filterOids, output slot i reads the row number stored at item offset + i of
        /// filterOids and then the string of that row. For example, filter items 5 and 2 give the
        /// strings of rows 5 and 2.
        /// </summary>
        public virtual void ReadArray(Column filterOids, long offset, string[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }
            // read strings for rows defined by filterOids
            for (int i = 0; i < count; i++)
            {
                long o;
                o = filterOids.Read(offset + i, out o);
                buf[i] = Read(o, out buf[i]);
            }
        }

        /// <summary>
        /// The text goes to the source first, and the position it returns is stored here as a long
        /// at offset. The row offset is returned, not the source position.
        /// </summary>
        public virtual long Write(long offset, string value)
        {
            long tableOffset = _source.Write(offset, value);
            Write(offset, tableOffset);
            return offset;
        }

        /// <summary>
        /// Writes one string at a time, so each write may grow the column.
        /// </summary>
        public virtual void WriteArray(long offset, string[] buf, int count)
        {
            for (int i = 0; i < count; i++)
                Write(offset + i, buf[i]);
        }

        #endregion

        /// <summary>
        /// Target item count after growth. An empty column gets 1000 items, a column below
        /// 50,000,000 items doubles and a larger one gains 20 percent, but newItems wins when it is
        /// larger. Examples: 0 gives 1000, 3000 gives 6000, 60,000,000 gives 72,000,000, and 10
        /// with newItems 500 gives 510.
        /// </summary>
        public static long ResizeCountStrategy(long currentCount, long newItems = 0)
        {
            long add;
            if (currentCount <= 0)
                add = 1000;
            else if (currentCount < 50000000)
                add = currentCount;
            else
                add = currentCount * 20 / 100;
            return currentCount +  Math.Max(add, newItems);
        }

        /// <summary>
        /// Turns that target count into bytes with the stored type's size; for example, 2000 int
        /// items give 8000 bytes.
        /// </summary>
        public static long ResizeCapacityStrategy(Column column, long newItems = 0)
        {
            long count = ResizeCountStrategy(column.Count, newItems);
            return count * Utils.GetTypeSize(column.Type);
        }

        /// <summary>
        /// Intelligent expansion of the underlying memory mapped file, as we know the column size in advance.
        /// </summary>
        /// <returns></returns>
        public long ResizeCapacityStrategy(long newItems = 0)
        {
            // Growth target in bytes for this column, which the write methods pass to Resize.
            return ResizeCapacityStrategy(this, newItems);
        }

        /// <summary>
        /// Runs on the finalizer thread and takes the registry lock through Remove. Get suppresses
        /// it for objects it has already removed.
        /// </summary>
        ~Column() // finalizer
        {
            Column.Remove(this);
        }

        /// <summary>
        /// string values are stored as long positions in the source column, bool as one byte, Guid
        /// as a 16-byte decimal and DateTime as long ticks; every other type is stored as given.
        /// </summary>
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


#region Long read

        /// <summary>
        /// Bulk copy of count longs starting at item offset. A pointer must be held, and offset +
        /// count must lie within the mapped items.
        /// </summary>
        public unsafe void ReadArray(long offset, long[] buf, int count)
        {
            byte* ptr = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gathers by row number: filterOids is a long column whose items offset to offset + count
        /// - 1 name the rows to read, and its pointer must be held too. For example, filter items 7
        /// and 2 fill buf with items 7 and 2.
        /// </summary>
        public unsafe void ReadArray(Column filterOids, long offset, long[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            long* pOids = (long*)(filterOids.PtrRead + (offset * 8));
            long* ptr = (long*)(ptrRead + hlen);
            // pointer arithmetics works automatically
            for (int i = 0; i < count; i++)
                buf[i] = ptr[* pOids++];
        }

        public void ReadAsArray(long offset, long[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Reads items of any stored type into longs with C# casts, so 2.9 becomes 2. Non-long
        /// types go through a scratch array of count items, and a type not listed leaves buf
        /// untouched.
        /// </summary>
        public void ReadAsArray(Column filterOids, long offset, long[] buf, int count)
        {
            if (Type == typeof(long))
            {
                ReadArray(filterOids, offset, buf, count);
                return;
            }

            if (Type == typeof(int))
            {
                int[] val = new int[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (long)val[i];
                return;
            }

            if (Type == typeof(short))
            {
                short[] val = new short[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (long)val[i];
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] val = new byte[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (long)val[i];
                return;
            }

            if (Type == typeof(char))
            {
                char[] val = new char[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = val[i];
                return;
            }

            if (Type == typeof(double))
            {
                double[] val = new double[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (long)val[i];
                return;
            }

            if (Type == typeof(float))
            {
                float[] val = new float[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (long)val[i];
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] val = new decimal[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (long)val[i];
                return;
            }
        }

        public unsafe void WriteArray(long offset, long[] buf, int count)
        {
            // Zero items is a no-op.
            if (count == 0)
                return;
            // The resize request is in items: every item up to the end of the write, which
            // ResizeCapacityStrategy adds to Count, and it at least doubles below 50,000,000
            // items.
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            // The destination address is computed only after any Resize, because Resize replaces
            // the view.
            byte* ptr = ptrRead + hlen + (offset * _itemSize);

            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            
            // correct for column._itemSize
            if (_itemSize != 8)
                count /= _itemSize / 8;

            // Count grows only when the write reaches past it. With Count 10, five items written
            // at offset 8 raise it to 13, while a write at offsets 0 to 4 leaves it at 10.
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Single read at an 8-byte stride, the layout of a long column.
        /// </summary>
        public unsafe long Read(long offset, out long value)
        {
            long* ptr = (long*)(ptrRead + hlen + (offset * 8));
            value = ptr[0];
            return value;
        }

        /// <summary>
        /// Grows first when item offset does not fit, with newItems being the gap past Count: with
        /// Count 1000, a write at offset 1000 asks for 1000 + max(1000, 1) = 2000 items. Afterwards
        /// Count becomes offset + 1 if that is larger.
        /// </summary>
        public unsafe void Write(long offset, long value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            long* ptr = (long*)(ptrRead + hlen + (offset * 8));
            ptr[0] = value;
            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

#endregion

#region Int read

        /// <summary>
        /// Bulk copy of count ints from item offset into buf, under the same preconditions as the
        /// long overload.
        /// </summary>
        public unsafe void ReadArray(long offset, int[] buf, int count)
        {
            byte* ptr = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Same gather as the long overload, reading 4-byte items at the row numbers held in
        /// filterOids.
        /// </summary>
        public unsafe void ReadArray(Column filterOids, long offset, int[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }
            long* pOids = (long*)(filterOids.PtrRead + (offset * 8));
            int* ptr = (int*)(ptrRead + hlen);
            // pointer arithmetics works automatically
            for (int i = 0; i < count; i++)
                buf[i] = ptr[* pOids++];
        }

        public void ReadAsArray(long offset, int[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casts each stored value to int. Under the default unchecked context a long outside int
        /// range keeps its low 32 bits, while a decimal outside that range throws
        /// OverflowException.
        /// </summary>
        public void ReadAsArray(Column filterOids, long offset, int[] buf, int count)
        {
            if (Type == typeof(int))
            {
                ReadArray(filterOids, offset, buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] val = new long[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (int)val[i];
                return;
            }

            if (Type == typeof(short))
            {
                short[] val = new short[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (int)val[i];
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] val = new byte[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (int)val[i];
                return;
            }

            if (Type == typeof(char))
            {
                char[] val = new char[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = val[i];
                return;
            }

            if (Type == typeof(double))
            {
                double[] val = new double[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (int)val[i];
                return;
            }

            if (Type == typeof(float))
            {
                float[] val = new float[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (int)val[i];
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] val = new decimal[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (int)val[i];
                return;
            }
        }

        /// <summary>
        /// Same steps as the long WriteArray, for 4-byte items.
        /// </summary>
        public unsafe void WriteArray(long offset, int[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ptrRead + hlen + (offset * _itemSize);

            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            // correct for column._itemSize
            if (_itemSize != 4)
                count /= _itemSize / 4;

            // Count becomes offset + count when that is larger than the current Count.
            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Reads 4 bytes at item offset.
        /// </summary>
        public unsafe int Read(long offset, out int value)
        {
            int* ptr = (int*)(ptrRead + hlen + (offset * 4));
            value = ptr[0];
            return value;
        }

        /// <summary>
        /// Same growth and count rules as the long Write, at a 4-byte stride.
        /// </summary>
        public unsafe void Write(long offset, int value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            int* ptr = (int*)(ptrRead + hlen + (offset * 4));
            ptr[0] = value;
            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

#endregion

#region Short read

        /// <summary>
        /// Bulk copy of count shorts from item offset; a pointer must be held.
        /// </summary>
        public unsafe void ReadArray(long offset, short[] buf, int count)
        {
            byte* ptr = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gathers 2-byte items at the row numbers held in filterOids.
        /// </summary>
        public unsafe void ReadArray(Column filterOids, long offset, short[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            long* pOids = (long*)(filterOids.PtrRead + (offset * 8));
            short* ptr = (short*)(ptrRead + hlen);
            // pointer arithmetics works automatically
            for (int i = 0; i < count; i++)
                buf[i] = ptr[*pOids++];
        }

        public void ReadAsArray(long offset, short[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casts to short; in the default unchecked context a char above 32767 becomes negative,
        /// for example 40000 gives -25536.
        /// </summary>
        public void ReadAsArray(Column filterOids, long offset, short[] buf, int count)
        {
            if (Type == typeof(short))
            {
                ReadArray(filterOids, offset, buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] val = new long[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)val[i];
                return;
            }

            if (Type == typeof(int))
            {
                int[] val = new int[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)val[i];
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] val = new byte[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)val[i];
                return;
            }

            if (Type == typeof(char))
            {
                char[] val = new char[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)val[i];
                return;
            }

            if (Type == typeof(double))
            {
                double[] val = new double[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)val[i];
                return;
            }

            if (Type == typeof(float))
            {
                float[] val = new float[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)val[i];
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] val = new decimal[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (short)val[i];
                return;
            }
        }

        /// <summary>
        /// Same steps as the long WriteArray, for 2-byte items.
        /// </summary>
        public unsafe void WriteArray(long offset, short[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ptrRead + hlen + (offset * _itemSize);

            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            // correct for column._itemSize
            if (_itemSize != 2)
                count /= _itemSize / 2;

            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Reads 2 bytes at item offset.
        /// </summary>
        public unsafe short Read(long offset, out short value)
        {
            short* ptr = (short*)(ptrRead + hlen + (offset * 2));
            value = ptr[0];
            return value;
        }

        /// <summary>
        /// Same growth and count rules as the long Write, at a 2-byte stride.
        /// </summary>
        public unsafe void Write(long offset, short value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            short* ptr = (short*)(ptrRead + hlen + (offset * 2));
            ptr[0] = value;
            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

#endregion

#region Byte read

        /// <summary>
        /// For a byte column the item count and the byte count coincide.
        /// </summary>
        public unsafe void ReadArray(long offset, byte[] buf, int count)
        {
            byte* ptr = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gathers single bytes at the row numbers held in filterOids.
        /// </summary>
        public unsafe void ReadArray(Column filterOids, long offset, byte[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            long* pOids = (long*)(filterOids.PtrRead + (offset * 8));
            byte* ptr = (byte*)(ptrRead + hlen);
            // pointer arithmetics works automatically
            for (int i = 0; i < count; i++)
                buf[i] = ptr[*pOids++];
        }

         public void ReadAsArray(long offset, byte[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casts each stored value to byte; wider integers keep only their low 8 bits in the
        /// default unchecked context.
        /// </summary>
        public void ReadAsArray(Column filterOids, long offset, byte[] buf, int count)
        {
            if (Type == typeof(byte))
            {
                ReadArray(filterOids, offset, buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] val = new long[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)val[i];
                return;
            }

            if (Type == typeof(int))
            {
                int[] val = new int[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)val[i];
                return;
            }

            if (Type == typeof(short))
            {
                short[] val = new short[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)val[i];
                return;
            }

            if (Type == typeof(char))
            {
                char[] val = new char[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)val[i];
                return;
            }

            if (Type == typeof(double))
            {
                double[] val = new double[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)val[i];
                return;
            }

            if (Type == typeof(float))
            {
                float[] val = new float[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)val[i];
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] val = new decimal[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (byte)val[i];
                return;
            }
        }

        /// <summary>
        /// Same steps as the long WriteArray, for 1-byte items.
        /// </summary>
        public unsafe void WriteArray(long offset, byte[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ptrRead + hlen + (offset * _itemSize);

            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            // correct for column._itemSize
            if (_itemSize != 1)
                count /= _itemSize / 1;

            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// The offset is used directly as a byte offset.
        /// </summary>
        public unsafe byte Read(long offset, out byte value)
        {
            byte* ptr = ptrRead + hlen + offset;
            value = ptr[0];
            return value;
        }

        /// <summary>
        /// Same growth and count rules as the long Write, at a 1-byte stride.
        /// </summary>
        public unsafe void Write(long offset, byte value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            byte* ptr = ptrRead + hlen + offset;
            ptr[0] = value;
            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

#endregion

#region Char read
        /// <summary>
        /// Marshal.Copy moves 2 bytes per char, matching the hand-set item size of char columns.
        /// </summary>
        public unsafe void ReadArray(long offset, char[] buf, int count)
        {
            byte* ptr = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gathers 2-byte chars at the row numbers held in filterOids.
        /// </summary>
        public unsafe void ReadArray(Column filterOids, long offset, char[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            long* pOids = (long*)(filterOids.PtrRead + (offset * 8));
            char* ptr = (char*)(ptrRead + hlen);
            // pointer arithmetics works automatically
            for (int i = 0; i < count; i++)
                buf[i] = (char)ptr[* pOids++];
        }

        public void ReadAsArray(long offset, char[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casts each stored value to char; numbers outside 0 to 65535 wrap in the default
        /// unchecked context.
        /// </summary>
        public void ReadAsArray(Column filterOids, long offset, char[] buf, int count)
        {
            if (Type == typeof(char))
            {
                ReadArray(filterOids, offset, buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] val = new long[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)val[i];
                return;
            }

            if (Type == typeof(int))
            {
                int[] val = new int[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)val[i];
                return;
            }

            if (Type == typeof(short))
            {
                short[] val = new short[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)val[i];
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] val = new byte[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)val[i];
                return;
            }

            if (Type == typeof(double))
            {
                double[] val = new double[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)val[i];
                return;
            }

            if (Type == typeof(float))
            {
                float[] val = new float[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)val[i];
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] val = new decimal[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (char)val[i];
                return;
            }
        }

        /// <summary>
        /// Same steps as the long WriteArray, for 2-byte chars.
        /// </summary>
        public unsafe void WriteArray(long offset, char[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ptrRead + hlen + (offset * _itemSize);

            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            // correct for column._itemSize
            if (_itemSize != 2)
                count /= _itemSize / 2;

            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Reads one 2-byte char at item offset.
        /// </summary>
        public unsafe char Read(long offset, out char value)
        {
            char* ptr = (char*)(ptrRead + hlen + (offset * 2));
            value = ptr[0];
            return value;
        }

        /// <summary>
        /// Same growth and count rules as the long Write, at a 2-byte stride.
        /// </summary>
        public unsafe void Write(long offset, char value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            char* ptr = (char*)(ptrRead + hlen + (offset * 2));
            ptr[0] = value;
            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

#endregion

#region Double read

        /// <summary>
        /// Bulk copy of count doubles from item offset; a pointer must be held.
        /// </summary>
        public unsafe void ReadArray(long offset, double[] buf, int count)
        {
            byte* ptr = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gathers 8-byte doubles at the row numbers held in filterOids.
        /// </summary>
        public unsafe void ReadArray(Column filterOids, long offset, double[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            long* pOids = (long*)(filterOids.PtrRead + (offset * 8));
            double* ptr = (double*)(ptrRead + hlen);
            // pointer arithmetics works automatically
            for (int i = 0; i < count; i++)
                buf[i] = ptr[*pOids++];
        }

        public void ReadAsArray(long offset, double[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Converts each stored value to double; a long above 2^53 may lose its lowest digits.
        /// </summary>
        public void ReadAsArray(Column filterOids, long offset, double[] buf, int count)
        {
            if (Type == typeof(double))
            {
                ReadArray(filterOids, offset, buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] val = new long[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (double)val[i];
                return;
            }

            if (Type == typeof(int))
            {
                int[] val = new int[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (double)val[i];
                return;
            }

            if (Type == typeof(short))
            {
                short[] val = new short[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (double)val[i];
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] val = new byte[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (double)val[i];
                return;
            }

            if (Type == typeof(char))
            {
                char[] val = new char[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (double)val[i];
                return;
            }

            if (Type == typeof(float))
            {
                float[] val = new float[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (double)val[i];
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] val = new decimal[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (double)val[i];
                return;
            }
        }

        /// <summary>
        /// Same steps as the long WriteArray, for 8-byte doubles.
        /// </summary>
        public unsafe void WriteArray(long offset, double[] buf, int count)
        {
            if (count == 0)
                   return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ptrRead + hlen + (offset * _itemSize);

            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            // correct for column._itemSize
            if (_itemSize != 8)
                count /= _itemSize / 8;

            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Reads 8 bytes at item offset.
        /// </summary>
        public unsafe double Read(long offset, out double value)
        {
            double* ptr = (double*)(ptrRead + hlen + (offset * 8));
            value = ptr[0];
            return value;
        }

        /// <summary>
        /// Same growth and count rules as the long Write, at an 8-byte stride.
        /// </summary>
        public unsafe void Write(long offset, double value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            double* ptr = (double*)(ptrRead + hlen + (offset * 8));
            ptr[0] = value;
            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

#endregion

#region Float read

        /// <summary>
        /// Bulk copy of count floats from item offset; a pointer must be held.
        /// </summary>
        public unsafe void ReadArray(long offset, float[] buf, int count)
        {
            byte* ptr = ptrRead + hlen + (offset * _itemSize);
            Marshal.Copy(new IntPtr(ptr), buf, 0, count);
        }

        /// <summary>
        /// Gathers 4-byte floats at the row numbers held in filterOids.
        /// </summary>
        public unsafe void ReadArray(Column filterOids, long offset, float[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            long* pOids = (long*)(filterOids.PtrRead + (offset * 8));
            float* ptr = (float*)(ptrRead + hlen);
            // pointer arithmetics works automatically
            for (int i = 0; i < count; i++)
                buf[i] = ptr[*pOids++];
        }

        public void ReadAsArray(long offset, float[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Converts each stored value to float; an integer above 2^24 may lose precision.
        /// </summary>
        public void ReadAsArray(Column filterOids, long offset, float[] buf, int count)
        {
            if (Type == typeof(float))
            {
                ReadArray(filterOids, offset, buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] val = new long[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)val[i];
                return;
            }

            if (Type == typeof(int))
            {
                int[] val = new int[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)val[i];
                return;
            }

            if (Type == typeof(short))
            {
                short[] val = new short[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)val[i];
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] val = new byte[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)val[i];
                return;
            }

            if (Type == typeof(char))
            {
                char[] val = new char[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)val[i];
                return;
            }

            if (Type == typeof(double))
            {
                double[] val = new double[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)val[i];
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] val = new decimal[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (float)val[i];
                return;
            }
        }

        /// <summary>
        /// Same steps as the long WriteArray, for 4-byte floats.
        /// </summary>
        public unsafe void WriteArray(long offset, float[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            byte* ptr = ptrRead + hlen + (offset * _itemSize);

            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            // correct for column._itemSize
            if (_itemSize != 4)
                count /= _itemSize / 4;

            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Reads 4 bytes at item offset.
        /// </summary>
        public unsafe float Read(long offset, out float value)
        {
            float* ptr = (float*)(ptrRead + hlen + (offset * 4));
            value = ptr[0];
            return value;
        }

        /// <summary>
        /// Same growth and count rules as the long Write, at a 4-byte stride.
        /// </summary>
        public unsafe void Write(long offset, float value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            float* ptr = (float*)(ptrRead + hlen + (offset * 4));
            ptr[0] = value;
            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

#endregion

#region Decimal read

        /// <summary>
        /// Marshal.Copy has no decimal overload, so items are copied one by one at a 16-byte
        /// stride.
        /// </summary>
        public unsafe void ReadArray(long offset, decimal[] buf, int count)
        {
            decimal* ptr = (decimal*)(ptrRead + hlen + (offset * 16));
            for (int i = 0; i < count; i++)
                buf[i] = ptr[i];
        }

        /// <summary>
        /// Gathers 16-byte decimals at the row numbers held in filterOids.
        /// </summary>
        public unsafe void ReadArray(Column filterOids, long offset, decimal[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            long* pOids = (long*)(filterOids.PtrRead + (offset * 8));
            decimal* ptr = (decimal*)(ptrRead + hlen);
            // pointer arithmetics works automatically
            for (int i = 0; i < count; i++)
                buf[i] = ptr[*pOids++];
        }

        public void ReadAsArray(long offset, decimal[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Converts each stored value to decimal; a double or float outside decimal range, or a
        /// NaN, throws OverflowException.
        /// </summary>
        public void ReadAsArray(Column filterOids, long offset, decimal[] buf, int count)
        {
            if (Type == typeof(decimal))
            {
                ReadArray(filterOids, offset, buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] val = new long[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)val[i];
                return;
            }

            if (Type == typeof(int))
            {
                int[] val = new int[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)val[i];
                return;
            }

            if (Type == typeof(short))
            {
                short[] val = new short[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)val[i];
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] val = new byte[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)val[i];
                return;
            }

            if (Type == typeof(char))
            {
                char[] val = new char[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)val[i];
                return;
            }

            if (Type == typeof(double))
            {
                double[] val = new double[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)val[i];
                return;
            }

            if (Type == typeof(float))
            {
                float[] val = new float[count];
                ReadArray(filterOids, offset, val, count);
                for (int i = 0; i < count; i++)
                    buf[i] = (decimal)val[i];
                return;
            }
        }

        /// <summary>
        /// Written item by item at a 16-byte stride, for the same reason as ReadArray.
        /// </summary>
        public unsafe void WriteArray(long offset, decimal[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
                Resize(ResizeCapacityStrategy(offset + count));
            decimal* ptr = (decimal*)(ptrRead + hlen + (offset * 16));
            for (int i = 0; i < count; i++)
                *ptr++ = buf[i];
            // correct for column._itemSize
            if (_itemSize != 16)
                count /= _itemSize / 16;

            long newCount = offset + count - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Reads 16 bytes at item offset.
        /// </summary>
        public unsafe decimal Read(long offset, out decimal value)
        {
            decimal* ptr = (decimal*)(ptrRead + hlen + (offset * 16));
            value = ptr[0];
            return value;
        }

        /// <summary>
        /// Same growth and count rules as the long Write, at a 16-byte stride.
        /// </summary>
        public unsafe void Write(long offset, decimal value)
        {
            if (_autoResize && (offset + 1) * _itemSize >= Capacity)
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            decimal* ptr = (decimal*)(ptrRead + hlen + (offset * 16));
            ptr[0] = value;
            long newCount = offset + 1 - _count;
            if (newCount > 0)
            {
                _count += newCount;
                _view.Write(0, _count);
            }
        }
#endregion

#region unified
        /// <summary>
        /// Read standard values from column to zero index of any[] buf.
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="buf"></param>
        /// <param name="count"></param>
        public unsafe void ReadAsArray(long offset, any[] buf, int count)
        {
            // Reading neither resizes nor checks capacity, and a stored type not listed leaves buf
            // untouched.
            if (count == 0)
                return;
            if (Type == typeof(long))
            {
                long* ptr = (long*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    buf[i].longValue = *ptr++;
                return;
            }

            if (Type == typeof(int))
            {
                int* ptr = (int*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    buf[i].intValue = *ptr++;
                return;
            }

            if (Type == typeof(short))
            {
                short* ptr = (short*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    buf[i].shortValue = *ptr++;
                return;
            }

            if (Type == typeof(byte))
            {
                byte* ptr = (byte*)(PtrRead + offset);
                for (int i = 0; i < count; i++)
                    buf[i].byteValue = *ptr++;
                return;
            }

            if (Type == typeof(char))
            {
                char* ptr = (char*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    buf[i].charValue = *ptr++;
                return;
            }

            if (Type == typeof(double))
            {
                double* ptr = (double*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    buf[i].doubleValue = *ptr++;
                return;
            }

            if (Type == typeof(float))
            {
                float* ptr = (float*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    buf[i].floatValue = *ptr++;
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal* ptr = (decimal*)(PtrRead + offset * 16);
                for (int i = 0; i < count; i++)
                    buf[i].decimalValue = *ptr++;
                return;
            }
        }

        /// <summary>
        /// Grows the map first if needed, then writes the field of each any value that matches the
        /// stored type, at that type's stride. Count is not changed here, so the caller must set
        /// it.
        /// </summary>
        public unsafe void WriteAsArray(long offset, any[] buf, int count)
        {
            if (count == 0)
                return;
            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }
            if (Type == typeof(long))
            {
                long* ptr = (long*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    *ptr++ = buf[i].longValue;
                return;
            }

            if (Type == typeof(int))
            {
                int* ptr = (int*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    *ptr++ = buf[i].intValue;
                return;
            }

            if (Type == typeof(short))
            {
                short* ptr = (short*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    *ptr++ = buf[i].shortValue;
                return;
            }

            if (Type == typeof(byte))
            {
                byte* ptr = (byte*)(PtrRead + offset);
                for (int i = 0; i < count; i++)
                    *ptr++ = buf[i].byteValue;
                return;
            }

            if (Type == typeof(char))
            {
                char* ptr = (char*)(PtrRead + offset * 2);
                for (int i = 0; i < count; i++)
                    *ptr++ = buf[i].charValue;
                return;
            }

            if (Type == typeof(double))
            {
                double* ptr = (double*)(PtrRead + offset * 8);
                for (int i = 0; i < count; i++)
                    *ptr++ = buf[i].doubleValue;
                return;
            }

            if (Type == typeof(float))
            {
                float* ptr = (float*)(PtrRead + offset * 4);
                for (int i = 0; i < count; i++)
                    *ptr++ = buf[i].floatValue;
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal* ptr = (decimal*)(PtrRead + offset * 16);
                for (int i = 0; i < count; i++)
                    *ptr++ = buf[i].decimalValue;
                return;
            }
        }

        #endregion

        /// <summary>
        /// Copies count items from offsetFrom in this column to offsetTo in dst, with the stride
        /// set by this column's stored type, so dst must share that type and already have the room;
        /// nothing is resized. The non-forced Begin and End calls nest inside any bracket the
        /// caller already holds.
        /// </summary>
        public virtual unsafe void CopyTo(Column dst, long offsetFrom, long offsetTo, long count)
        {
            BeginRead(false);
            dst.BeginWrite(false);

            if (Type == typeof(long))
                Utils.Copy((long*)(PtrRead + offsetFrom * 8), (long*)(dst.PtrRead + offsetTo * 8), count);
            else if (Type == typeof(int))
                Utils.Copy((int*)(PtrRead + offsetFrom * 4), (int*)(dst.PtrRead + offsetTo * 4), count);
            else if (Type == typeof(short))
                Utils.Copy((short*)(PtrRead + offsetFrom * 2), (short*)(dst.PtrRead + offsetTo * 2), count);
            else if (Type == typeof(byte))
                Utils.Copy((byte*)(PtrRead + offsetFrom), (byte*)(dst.PtrRead + offsetTo), count);
            else if (Type == typeof(char))
                Utils.Copy((char*)(PtrRead + offsetFrom * 2), (char*)(dst.PtrRead + offsetTo * 2), count);
            else if (Type == typeof(double))
                Utils.Copy((double*)(PtrRead + offsetFrom * 8), (double*)(dst.PtrRead + offsetTo * 8), count);
            else if (Type == typeof(float))
                Utils.Copy((float*)(PtrRead + offsetFrom * 4), (float*)(dst.PtrRead + offsetTo * 4), count);
            else if (Type == typeof(decimal))
                Utils.Copy((decimal*)(PtrRead + offsetFrom * 16), (decimal*)(dst.PtrRead + offsetTo * 16), count);

            // dst takes this column's full Count, not offsetTo + count.
            dst.Count = Count;
            // Non-forced End calls only undo the nesting added above, leaving the caller's own
            // pointers in place.
            dst.EndWrite(false);
            EndRead(false);
        } 
    }
}
