/*
 * Stores one column of fixed-size values in a memory-mapped region. When a table is given the
 * region is a named file under the metadata data path; otherwise it is a named, non-persisted
 * mapping. A Header struct sits at offset 0 and the items are packed right after it. The static
 * Get overloads and the constructors look up and register instances in meta.ShortRefs, locking on
 * that dictionary. Raw reads and writes go through ptrRead, which BeginRead/BeginWrite acquire and
 * EndRead/EndWrite release by reference count. Writes past the end grow the mapping through Resize
 * and update the stored count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.MemoryMappedFiles;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;

namespace C1.DataEngine
{
    /// <summary>
    /// Instances register themselves in their Metadata's ShortRefs under their qualified full name,
    /// and Dispose removes them. A null value under a key makes both Get overloads loop until that
    /// entry is replaced or removed. Display types string, bool, Guid and DateTime are stored as
    /// long, byte, decimal and long. For string display, each stored long is an id that the Source
    /// column turns back into text.
    /// </summary>
    internal class ColumnImpl : IColumn
    {
        // ptr to begin of file

        unsafe private byte* ptrRead = null;
        /// <summary>
        /// Counts outstanding BeginRead and BeginWrite calls together, since both share this one
        /// counter. The view pointer is acquired when the first call arrives and released when the
        /// count drops back to zero.
        /// </summary>
        int readRefCount = 0;
        /// <summary>
        /// Records how many Begin calls were forwarded to _source. The End methods then forward
        /// only that many, so the source's own count stays balanced even if End is called more
        /// often than Begin.
        /// </summary>
        int readRefCountSrc = 0;

        /// <summary>
        /// ptrRead points at the start of the view, which is the header. This property skips hlen
        /// bytes so that item 0 lies at PtrRead. It is only meaningful while a BeginRead or
        /// BeginWrite is outstanding, because ptrRead is null otherwise.
        /// </summary>
        public unsafe byte* PtrRead
        {
            get
            {
                return ptrRead + hlen;
            }
        }


        // -----------------
        // ### private types

        // exact type, any enumerable number type is mapped to one of these.
        private enum ColumnType
        {
            /// <summary>
            /// These codes are written into the header's Type field and read back when an existing
            /// file is opened. Changing a value therefore changes how already persisted files are
            /// interpreted.
            /// </summary>
            longType = 0,
            intType = 1,
            shortType = 2,
            byteType = 3,
            charType = 4,
            doubleType = 5,
            floatType = 6,
            decimalType = 7,
        }


        /// <summary>
        /// The header is written at offset 0 with _view.Write(0, ref _header), and its marshalled
        /// size, hlen, is where item data begins. The Count setter and every typed write store a
        /// bare long at offset 0, so Count must stay the first field.
        /// </summary>
        struct Header
        {
            public long Count;
            public int Type;
            public bool AllowNull;
            public CellValue NullValue;

            public Header(long count, int type, bool allowNull, CellValue nullValue)
            {
                Count = count;
                Type = type;
                AllowNull = allowNull;
                NullValue = nullValue;
            }
       }


        // -------------------------
        // ### private class members


        static readonly int hlen;
        /// <summary>
        /// _mmf and _view are both null while the column is closed (see IsClosed). Resize recreates
        /// them, and Close disposes them.
        /// </summary>
        MemoryMappedFile _mmf;
        internal MemoryMappedViewAccessor _view;
        string _filename;
        string _name;
        /// <summary>
        /// This is the in-memory copy of the stored header. The AllowNull and NullValue setters
        /// write the whole struct back, while item writes update only _count and the long at offset
        /// 0.
        /// </summary>
        Header _header;
        /// <summary>
        /// _type is the storage type that decides the item layout and the branches of every typed
        /// read and write. _displayType is the type callers see; it can differ, as with string
        /// stored as long ids.
        /// </summary>
        Type _type;
        Type _displayType;
        string _table;
        /// <summary>
        /// Holds the bytes per stored item. The constructors set it from _type, with char forced to
        /// 2. Capacity checks and array offsets multiply item positions by it.
        /// </summary>
        int _itemSize;
        /// <summary>
        /// Holds the number of items in use. Typed writes raise it whenever they write past the end
        /// and mirror it to offset 0 of the view.
        /// </summary>
        internal long _count;
        BaseIndex _index;
        bool _isIntegerType;
        bool _isFloatType;
        Metadata.ColumnInfo _info;
        /// <summary>
        /// For a string display column, this is the column that turns stored long ids into strings.
        /// BeginRead, BeginWrite, EndRead and EndWrite are forwarded to it.
        /// </summary>
        ColumnImpl _source; 
        /// <summary>
        /// Nothing in this class sets this flag to false, so every typed write checks capacity and
        /// grows the mapping when needed.
        /// </summary>
        bool _autoResize = true;
        bool _isDisposed;
        Metadata _meta;

        /// <summary>
        /// Computes the header size once per process so that every offset calculation can add it
        /// cheaply.
        /// </summary>
        static ColumnImpl()
        {
            hlen = Utils.SizeOf(typeof(Header));
        }

        /// <summary>
        /// Any code without a case, including longType itself, maps to long.
        /// </summary>
        private static Type ColumnTypeToType(ColumnType type)
        {
            switch(type)
            {
                case ColumnType.decimalType:
                    return typeof(decimal);
                case ColumnType.byteType:
                    return typeof(byte);
                case ColumnType.charType:
                    return typeof(char);
                case ColumnType.doubleType:
                    return typeof(double);
                case ColumnType.floatType:
                    return typeof(float);
                case ColumnType.intType:
                    return typeof(int);
                case ColumnType.shortType:
                    return typeof(short);
            }
            return typeof(long);
        }

        /// <summary>
        /// Any type not tested here, sbyte included, is recorded as longType. A column stored with
        /// such a type therefore reopens as long.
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


        // ------------------------
        // ### public static members

        public static string GenerateName()
        {
            // A new GUID string gives unnamed columns, temporary copies and string source columns
            // a name that will not collide.
            return Guid.NewGuid().ToString();
        }

        public static string GenerateName(string table, string name = null)
        {
            // With no name supplied, a GUID becomes the column part of the qualified name inside
            // the given table.
            return new QualifiedName(name ?? GenerateName(), table).FullName;
        }
        
        // creates or gets a column.
        // the Metadata instance is cached for speed and exists for the lifetime of the column
        public static ColumnImpl Get(Metadata meta, string name, Type displayType, string table, long capacity, ColumnImpl sourceColumn = null)
        {
            // An empty or null name becomes the key "". If that key is absent, the constructor
            // generates a GUID name for the new column.
            ColumnImpl column = null;
            string fullName = string.IsNullOrEmpty(name) ? string.Empty : new QualifiedName(name, table).FullName;
            bool retry = true;
            while (retry)
            {
                retry = false;
                lock (meta.ShortRefs)
                {
                    // column with name may have already been created
                    if (meta.ShortRefs.ContainsKey(fullName) && meta.ShortRefs[fullName] == null)
                    {
                        // A null entry makes the loop release the lock and check again. It
                        // busy-waits until other code fills in or removes that entry.
                        retry = true;
                        continue;
                    }
                    else if (meta.ShortRefs.ContainsKey(fullName) && meta.ShortRefs[fullName] != null)
                    {
                        // A registered column is reused. Resize only ever grows, so a smaller
                        // requested capacity leaves the column as it is. A closed column has no
                        // view, so Resize reopens it even when the sizes match.
                        column = meta.ShortRefs[fullName];
                        if (column.IsClosed || column.Capacity != capacity)
                        {
                            column.Resize(capacity);
                        }
                    }
                    else
                    {
                        // The constructor adds itself to ShortRefs before it returns, so a later
                        // Get with the same name finds this instance.
                        column = new ColumnImpl(meta, name, displayType, table, capacity, sourceColumn);
                    }
                    // Leaves the loop after a hit or a creation. Only the null-entry case goes
                    // round again.
                    break;
                }
            }
            return column;
        }

        // creates or gets a column.
        // the Metadata instance is cached for speed and exists for the lifetime of the column
        public static ColumnImpl Get(Metadata meta, string fullName, Type displayType, long capacity, ColumnImpl sourceColumn = null)
        {
            // Splits a dotted full name with QualifiedName. An empty table part is passed on as
            // null, so the file name and qualified name are built without a table directory.
            var f = new QualifiedName(fullName);
            string t = (f.TableName == string.Empty) ? null : f.TableName;
            return Get(meta, f.ColumnName, displayType, t, capacity, sourceColumn);
        }

        // gets a Column, based on its ColumnInfo in a Metadata instance.
        // the Metadata instance is cached for speed and exists for the lifetime of the column
        public static ColumnImpl Get(Metadata.ColumnInfo column)
        {
            // Resolution goes in this order: a column registered under this full name; then any
            // loaded column mapped to the same file; then, if the file is missing, a new empty
            // column; then a StringColumn for char columns whose operation is String or
            // UniqueString; and otherwise a column reopened from the file.
            bool retry = true;
            while (retry)
            {
                retry = false;
                lock (column.Meta.ShortRefs)
                {
                    // if we have this column loaded, return it
                    if (column.Meta.ShortRefs.ContainsKey(column.FullName) && column.Meta.ShortRefs[column.FullName] != null)
						return column.Meta.ShortRefs[column.FullName];
                    else if (column.Meta.ShortRefs.ContainsKey(column.FullName) && column.Meta.ShortRefs[column.FullName] == null)
                    {
                        retry = true;
                        continue;
                    }
                    else
                    {
                        // look for an already loaded column (which may have different fullname)
                        bool found = false;
                        // Compares file names without regard to case. The same file can be
                        // registered under another full name, and that instance is returned rather
                        // than mapping the file twice. Any null entry seen on the way is
                        // remembered.
                        foreach (var c in column.Meta.ShortRefs.Values)
                        {
                            if (c != null && string.Compare(column.Filename, c.Filename, true) == 0)
                                return c;
                            else if (c == null)
                                found = true;
                        }
                        if (found)
                        {
                            // Only when some entry was null does the method check whether one of
                            // the names mapped to this file is that null entry. If so, it waits
                            // and tries again instead of opening the file concurrently.
                            var infos = column.Meta.GetColumnInfoByFilename(column.Filename);
                            for (int i = 0; i < infos.Length && !retry; i++)
                            {
                                if (column.Meta.ShortRefs.ContainsKey(infos[i].FullName))
                                {
                                    if (column.Meta.ShortRefs[infos[i].FullName] == null)
                                        retry = true;
                                }
                            }
                        }
                        if (!retry)
                        {
                            // With no file on disk, the column is created fresh with capacity 0,
                            // so the constructor applies the default capacity strategy. The
                            // metadata's source name is resolved if one is recorded.
                            if (!File.Exists(column.Filename))
                            {
                                return new ColumnImpl(column.Meta, column.Name, Type.GetType(column.DisplayType, false), column.Parent, 0L, 
                                    string.IsNullOrEmpty(column.Source) ? null : column.Meta.FindByFullname(column.Source));
                            }
                            // Type.GetType with throwOnError false returns null for an unknown
                            // display type name. Such a column then skips this branch and opens as
                            // a plain column.
                            if (Type.GetType(column.DisplayType, false) == typeof(char))
                            {
                                if (string.Compare(column.Operation, "UniqueString", true) == 0 || string.Compare(column.Operation, "String", true) == 0)
                                    return new StringColumn(column);
                            }
                            return new ColumnImpl(column);
                        }
                    }
                }
            }
            return null;
        }

        // Disposes a column in other way than a GC finalizer would.
        internal void Dispose()
        {
            // The flag is checked again inside the lock. Two racing Dispose calls then close and
            // unregister the column only once.
            if (_isDisposed) return;
            lock (_meta.ShortRefs)
            {
                if (_isDisposed) return;
                // The key is rebuilt from this instance. It matches the key the constructor used
                // when the column was registered under its own name and table.
                string name = new QualifiedName(this).FullName;
                // Close flushes and releases the mapping. The file on disk stays in place, so a
                // later Get(ColumnInfo) can reopen it.
                Close();
                if (_meta.ShortRefs.ContainsKey(name))
                {
                    _meta.ShortRefs.Remove(name);
                }
                _isDisposed = true;
            }
        }

        // Disposes a column in other way than a GC finalizer would.
        public static void Remove(ColumnImpl column)
        {
            // The null check makes this usable on optional references. The finalizer calls it too.
            if (column == null) return;
            column.Dispose();
        }


        // ---------------------
        // ### public properties

        public Metadata Meta { get { return _meta; } }

        public string Filename { get { return _filename; } }

        public bool IsIntegerType { get { return _isIntegerType; } }

        public bool IsFloatType { get { return _isFloatType; } }

        public static string GetFileName(Metadata meta, string name, string tableName)
        {
            
            // The file name is "<name>.data", placed in DataPath or in a subdirectory named after
            // the table. For example, name Price and table Sales give DataPath/Sales/Price.data.
            string fn = string.Format("{0}.{1}", name, "data");
            if (!string.IsNullOrEmpty(tableName))
                return Path.Combine(meta.DataPath, tableName, fn);
            else
                return Path.Combine(meta.DataPath, fn);
        }

        public string GetFileName(string name, string tableName)
        {
            return GetFileName(Meta, name, tableName);
        }


        // --------------------------
        // ### public member functions
        
        // constructors

        //  new, persist
        public ColumnImpl(Metadata meta, string name, Type displayType, string table, long capacity, ColumnImpl sourceColumn = null)
        {
            lock (meta.ShortRefs)
            {
                _meta = meta;
                var fullname = new QualifiedName(name, table);
                string c = fullname.FullName;

                // This check is skipped for unnamed columns, since they receive a fresh GUID name
                // below.
                if (!string.IsNullOrEmpty(name) && _meta.ShortRefs.ContainsKey(c) && _meta.ShortRefs[c] != null)
                    throw new Exception("A column with this name has been already created. Use ColumnImpl.Get() method instead.");

                // For an unnamed column the registration key c is recomputed so it matches the
                // generated name.
                if(string.IsNullOrEmpty(name))
                {
                    name = GenerateName();
                    c = new QualifiedName(name, table).FullName;
                }
                else if (string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(fullname.TableName))
                {
                    name = fullname.ColumnName;
                    table = fullname.TableName;
                }

                _displayType = displayType;
                // The storage type is derived from the display type. Integer and float flags and
                // the item size then follow from storage, not display.
                _type = GetTypeFromDisplayType(_displayType);
                _isIntegerType = Utils.IsInteger(_type);
                _isFloatType = Utils.IsFloat(_type);
                _name = name;
                _table = table;
                // Char gets an explicit 2-byte item size, the size of a UTF-16 code unit, rather
                // than whatever Utils.SizeOf returns for it.
                _itemSize = ((_type == typeof(char))? 2 : Utils.SizeOf(_type));
                // Only columns with a table get a file path. The rest keep _filename null, and
                // Resize then creates a named non-persisted mapping for them.
                if(!string.IsNullOrEmpty(_table))
                {
                    _filename = GetFileName(name, table);
                    string dirName = Path.GetDirectoryName(_filename);
                    if(!Directory.Exists(dirName))
                    {
                        Directory.CreateDirectory(dirName);
                    }
                }

                // open
                Resize(capacity);
                
                // A zero request that still leaves no item room after mapping falls back to
                // ResizeCapacityStrategy. With _count still 0 that gives 1000 items; for an int
                // column that is 1000 × 4 = 4000 bytes.
                if(capacity == 0 && Capacity == 0)
                {
                    // resize to default capacity strategy
                    Resize(ResizeCapacityStrategy());
                }

                // read header
                _view.Read(0, out _header);
                // The type code is always overwritten with the current storage type. It is written
                // back only for table columns, the ones backed by a file.
                _header.Type = (int)TypeToColumnType(_type);
                _count = _header.Count;
                if(_table != null) _view.Write(0, ref _header);

                // Reuses the metadata entry for this full name if there is one. Otherwise it
                // registers the column with empty operation and source fields.
                _info = _meta.GetColumnInfo(FullName);
                if(_info == null)
                    _info = _meta.Add(this, "", null, "", "");
                // From here on, Get calls for this key return this instance.
                _meta.ShortRefs[c] = this;
            }

            // string column needs a source stable column
            if (typeof(string) == displayType)
            {
                if (sourceColumn == null)
                    sourceColumn = new StringColumn(_meta, name + "@" + GenerateName(), displayType, table, capacity, true, false, (CultureInfo)null);
                _info.Source = sourceColumn.FullName;
            }
            _source = sourceColumn;
            // Prefers a cached index for this column and falls back to a DefaultIndex.
            _index = ColumnCache.Get(this);
            if(_index == null) _index = new DefaultIndex(this);
        }

        // 'existing persisted column' constructor
        public ColumnImpl(Metadata.ColumnInfo column)
        {
            // This constructor reopens a persisted column from its metadata entry and throws if
            // the file is missing.
            lock (column.Meta.ShortRefs)
            {
                _meta = column.Meta;
                if (!File.Exists(column.Filename))
                    throw new Exception("A column with this name has not been persisted, use another constructor.");

                _name = column.Name;
                _filename = column.Filename;
                _table = column.Parent;
                // open
                Resize(0);

                // read header
                _view.Read(0, out _header);
                _count = _header.Count;

                // Storage type comes from the file header. Display type comes from the metadata
                // string, falling back to storage type when that name cannot be resolved.
                _type = ColumnTypeToType((ColumnType)_header.Type);
                _displayType = Type.GetType(column.DisplayType, false);

                if (_displayType == null)
                    _displayType = _type;

                _isIntegerType = Utils.IsInteger(_type);
                _isFloatType = Utils.IsFloat(_type);
                // The item size comes from Utils.GetTypeSize, whereas the other constructor forces
                // 2 bytes for char.
                _itemSize = Utils.GetTypeSize(_type);

                // Registers under the metadata's full name so that Get(ColumnInfo) finds the
                // column directly next time.
                _meta.ShortRefs[column.FullName] = this;
                _info = column;
            }
            // The source is looked up only after the lock is released, through the metadata's
            // FindByFullname.
            if (!string.IsNullOrEmpty(_info.Source))
                _source = _meta.FindByFullname(column.Source);

            _index = ColumnCache.Get(this);
            if (_index == null) _index = new DefaultIndex(this);
        }

        public void Open()
        {
            // A closed column has no view, so Resize(0) does not return early. It remaps the
            // column at its current file size.
            Resize(0);
        }

        // internal properties

        internal bool IsDisposed { get { return _isDisposed; } }

        public string Name { get { return _name;  } }

        public string FullName {
            get
            {
                // With no table the full name is just the column name. With no column name it is
                // just the table name. Otherwise it is "table.name".
                if (string.IsNullOrEmpty(_table))
                    return _name;
                if (string.IsNullOrEmpty(_name))
                    return _table;
                return string.Format("{0}.{1}", _table, _name);
            }
        }

        public Metadata.ColumnInfo Info { 
            get { return _info; }
            set { _info = value; }
        }

        public ColumnImpl Source {
            get { return _source; }
            set { _source = value; }
        }
       
        public Type Type { get { return _type;  } }

        public Type DisplayType { get { return _displayType; } }

        /// <summary>
        /// Counts items appended since the index last covered the column, for example 0 right after
        /// indexing, then 5 after five more writes.
        /// </summary>
        public long UnindexedValues { get { return _count - Index.Count; } }

        /// <summary>
        /// Close sets both fields to null, and Resize sets them again.
        /// </summary>
        public bool IsClosed { get { return _mmf == null || _view == null; } }

        public long Count { 
            get { return _count;  } 
            // Writes the count straight to offset 0, which is the header's Count field, so the new
            // count is stored immediately.
            set { _count = value; _header.Count = _count; _view.Write(0, _count); } 
        }

        internal bool AllowNull {
            get { return _header.AllowNull; }
            // The whole header is rewritten only when the flag actually changes.
            set { 
                if(_header.AllowNull != value)
                {
                    _header.AllowNull = value;
                    _view.Write(0, ref _header);
                }
            }        
        }

        internal CellValue NullValue
        {
            get { return _header.NullValue; }
            // Compared with the CellValue != operator, so assigning an unchanged value writes
            // nothing.
            set
            {
                if (_header.NullValue != value)
                {
                    _header.NullValue = value;
                    _view.Write(0, ref _header);
                }
            }
        }

        public string Table { get { return _table;  } }

        public BaseIndex Index { get { return _index; } set { _index = value; } }
        public IIndex IIndex { get { return _index; } }

        /// <summary>
        /// Holds the bytes in use, for example 10 int items give 40.
        /// </summary>
        public long Size { get { return Count * _itemSize; } }

        /// <summary>
        /// Gives bytes, not items, available after the header. Capacity checks in the writes
        /// compare it with item position × _itemSize.
        /// </summary>
        public long Capacity { get { return _view.Capacity - hlen; } }

        public int ItemSize { get { return _itemSize; }  }
        
        /// <summary>
        /// Reads every item once in chunks of 100000 into a scratch buffer so that the mapped pages
        /// are loaded before sequential scans. For 250000 items the chunks are 100000, 100000 and
        /// 50000.
        /// </summary>
        public void Prepare()
        {
            // fault + prepare for sequential scanning
            BeginRead();

            byte[] buf = new byte[100000 * _itemSize];
            long offset = 0;
            while(offset < Count)
            {
                int count = (int)Math.Min(100000, (Count - offset));
                // The byte overload scales offset by _itemSize and copies count × _itemSize bytes,
                // so this works for every storage type.
                ReadArray(offset, buf, count * _itemSize);
                offset += count;
            }

            EndRead();
        }

        /// <summary>
        /// Reopens a closed column, then takes a reference. The pointer is acquired only on the
        /// first reference, and the call is forwarded to _source with the forward counted.
        /// </summary>
        public virtual unsafe void BeginWrite()
        {
            lock (this)
            {
                if (IsClosed) Open();
                readRefCount++;
                // AcquirePointer is called once per non-null period of ptrRead. That single
                // acquisition is what EndWrite, EndRead and Close each release only once.
                if (ptrRead == (byte*)0)
                {
                    _view.SafeMemoryMappedViewHandle.AcquirePointer(ref ptrRead);
                }
                if (_source != null)
                {
                    readRefCountSrc++;
                    _source.BeginWrite();
                }
            }
        }

        /// <summary>
        /// Extra EndWrite calls with a zero count do nothing to the pointer. The source is released
        /// only as many times as Begin calls reached it.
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
                        if (ptrRead != (byte*)0 && _view != null)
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
        /// This method is identical to BeginWrite and shares the same counter. Reads and writes
        /// both need ptrRead, and either kind of End call can release it.
        /// </summary>
        public virtual unsafe void BeginRead()
        {
            lock (this)
            {
                if (IsClosed) Open();
                readRefCount++;
                if (ptrRead == (byte*)0)
                {
                    _view.SafeMemoryMappedViewHandle.AcquirePointer(ref ptrRead);
                }
                if (_source != null)
                {
                    readRefCountSrc++;
                    _source.BeginRead();
                }
            }
        }

        /// <summary>
        /// This method mirrors EndWrite on the shared counter. The pointer goes away only when the
        /// last outstanding read or write ends.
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
                        if (ptrRead != (byte*)0 && _view != null)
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
        /// Drops one read and one write reference, then releases any pointer still held. Remaining
        /// references are discarded by resetting the counters, so the next Begin starts again from
        /// zero.
        /// </summary>
        public virtual unsafe void Close()
        {
            lock (this)
            {
                EndRead();
                EndWrite();
                if (_view != null)
                {
                    if(ptrRead != (byte*)0) _view.SafeMemoryMappedViewHandle.ReleasePointer();
                    // The view is flushed and disposed only while its handle is still open.
                    if(!_view.SafeMemoryMappedViewHandle.IsClosed)
                    {
                        _view.Flush();
                        _view.Dispose();
                    }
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


        public virtual void Resize(long capacity)
        {
            // Resize only grows. A request that already fits an open view is ignored, while a
            // closed column is always remapped.
            if (_view != null && capacity <= Capacity) return;
            // anything read-locked will stay read-locked after re-open
            int currReadRefCount = readRefCount;

            // From here on, capacity counts bytes including the header.
            capacity += hlen;

            ColumnImpl tmp = null;
            lock (this)
            {
                // ifSparse column, resizing must preserve content
                if (_view != null && string.IsNullOrEmpty(_filename) && Count > 0)
                {
                    tmp = Get(_meta, null, DisplayType, Capacity, Source);
                    CopyTo(tmp);
                }
                Close();
                string tname = GetFileName(_name, _table);
                // Path separators become '|' so that the whole path can be used as the map name,
                // for example DataPath/x.data becomes DataPath|x.data.
                tname = tname.Replace("\\", "|").Replace("/", "|");
                
                // Requests above 1000 bytes get 10000 extra bytes of slack. For example 4000 bytes
                // of items plus hlen becomes 14000 + hlen.
                if(capacity > 1000)
                {
                    capacity += 10000;
                }

                if(!string.IsNullOrEmpty(_filename))
                {
                    var fi = new System.IO.FileInfo(_filename);
                    // Never maps less than the existing file. This keeps every stored item, and it
                    // is why Resize(0) opens a file at its full size.
                    if (fi.Exists) capacity = Math.Max(capacity, fi.Length);
                    _mmf = MemoryMappedFile.CreateFromFile(_filename, FileMode.OpenOrCreate, tname, capacity);
                }
                else
                {
                    if (_view != null) capacity = Math.Max(capacity, _view.Capacity);
                    _mmf = MemoryMappedFile.CreateOrOpen(tname, capacity); 
                }
                
                // The view always starts at offset 0, so ptrRead points at the header.
                _view = _mmf.CreateViewAccessor(0, capacity, MemoryMappedFileAccess.ReadWrite);
                // copy existing column when resize is active
                if (tmp != null) { tmp.CopyTo(this); Remove(tmp); }
            }
            // The index is reopened after remapping.
            if (Index != null) Index.Open();

            // increase read ref count
            if (currReadRefCount > 0)
            {
                // BeginWrite acquires a pointer into the new view and forwards to _source.
                // Overwriting the counter afterwards restores the saved reference count instead of
                // adding one to it.
                BeginWrite();

                // we leave non-null column locked for reading even if we re-opened
                readRefCount = currReadRefCount;
            }
        }


        // empties a column
        public void Clear()
        {
            // Only the count is reset, both in memory and at offset 0. Item bytes stay in the
            // mapping and are overwritten by later writes.
            lock(this)
            {
                Count = 0;
            }
        }


        // copies this column to dst
        public void CopyTo(ColumnImpl dst)
        {
            // Copies items 0 to Count into dst at the same positions.
            CopyTo(dst, 0, 0, Count);
        }

        // read/write support

        public bool IsDBNull(long offset)
        {
            // Without AllowNull no value counts as null. Otherwise the raw stored value is read
            // according to display type and compared with the matching CellValue field.
            if (!AllowNull)
                return false;
            
            var type = DisplayType;
            long val0;
            int val1;
            short val2;
            byte val3;
            char val4;
            float val5;
            decimal val6;
            if (type == typeof(long))
            {
                Read(offset, out val0);
                return val0 == NullValue.LongValue;
            }
            else if (type == typeof(int))
            {
                Read(offset, out val1);
                return val1 == NullValue.IntValue;
            }
            else if (type == typeof(short))
            {
                Read(offset, out val2);
                return val2 == NullValue.ShortValue;
            }
            else if (type == typeof(byte))
            {
                Read(offset, out val3);
                return val3 == NullValue.ByteValue;
            }
            else if (type == typeof(char))
            {
                Read(offset, out val4);
                return val4 == NullValue.CharValue;
            }
            else if (type == typeof(float))
            {
                Read(offset, out val5);
                return val5 == NullValue.FloatValue;
            }
            else if (type == typeof(decimal))
            {
                Read(offset, out val6);
                return val6 == NullValue.DecimalValue;
            }
            else if (type == typeof(string))
            {
                // String display stores a long id, so null is detected on the id before any lookup
                // in _source.
                long defaultIndex;
                Read(offset, out defaultIndex);
                return defaultIndex == NullValue.LongValue;
            }
            else if (type == typeof(DateTime))
            {
                long val;
                Read(offset, out val);
                return val == NullValue.LongValue;
            }
            else if (type == typeof(Guid))
            {
                decimal val;
                Read(offset, out val);
                return val == NullValue.DecimalValue;
            }
            else if (type == typeof(bool))
            {
                byte val;
                Read(offset, out val);
                return val == NullValue.ByteValue;
            }
            else // double
            {
                // Any display type not listed above, sbyte included, is read as a double and
                // compared with DoubleValue.
                double val;
                Read(offset, out val);
                return val == NullValue.DoubleValue;
            }
        }        

        public object Read(long offset)
        {
            // Reads the raw value by display type and boxes it. When AllowNull is set and the
            // value equals the null marker it returns null; otherwise it returns the value
            // converted to the display type.
            var type = DisplayType;
            long val0;
            int val1;
            short val2;
            byte val3;
            char val4;
            float val5;
            decimal val6;
            if (type == typeof(long))
            {
                Read(offset, out val0);
                return (AllowNull && val0 == NullValue.LongValue) ? null : (object)val0;
            }
            else if (type == typeof(int))
            {
                Read(offset, out val1);
                return (AllowNull && val1 == NullValue.IntValue) ? null : (object)val1;
            }
            else if (type == typeof(short))
            {
                Read(offset, out val2);
                return (AllowNull && val2 == NullValue.ShortValue) ? null : (object)val2;
            }
            else if (type == typeof(byte))
            {
                Read(offset, out val3);
                return (AllowNull && val3 == NullValue.ByteValue) ? null : (object)val3;
            }
            else if (type == typeof(char))
            {
                Read(offset, out val4);
                return (AllowNull && val4 == NullValue.CharValue) ? null : (object)val4;
            }
            else if (type == typeof(float))
            {
                Read(offset, out val5);
                return (AllowNull && val5 == NullValue.FloatValue) ? null : (object)val5;
            }
            else if (type == typeof(decimal))
            {
                Read(offset, out val6);
                return (AllowNull && val6 == NullValue.DecimalValue) ? null : (object)val6;
            }
            else if (type == typeof(string))
            {
                long defaultIndex;
                Read(offset, out defaultIndex);
                string val;
                // A non-null id is resolved through _source, so a string column needs its source
                // open and readable.
                return (AllowNull && defaultIndex == NullValue.LongValue) ? null : _source.Read(defaultIndex, out val);
            }
            else if (type == typeof(DateTime))
            {
                long val;
                Read(offset, out val);
                return (AllowNull && val == NullValue.LongValue) ? null : (object)new DateTime(val);
            }
            else if (type == typeof(Guid))
            {
                decimal val;
                Read(offset, out val);
                return (AllowNull && val == NullValue.DecimalValue) ? null : (object)Utils.DecimalToGuid(val);
            }
            else if (type == typeof(bool))
            {
                // Bool values are read as a signed byte here and compared with SbyteValue. Any
                // nonzero byte becomes true.
                sbyte val;
                Read(offset, out val);
                return (AllowNull && val == NullValue.SbyteValue) ? null : (object)(val != 0);
            }
            else // double
            {
                double val;
                Read(offset, out val);
                return (AllowNull && val == NullValue.DoubleValue) ? null : (object)val;
            }
        }
        
        // read/write support for DateTime

        public void ReadArray(long offset, DateTime[] buf, int count)
        {
            // The temporary array is sized to buf, but only count ticks values are read and
            // converted.
            var tmpBuf = new long[buf.Length];
            ReadArray(offset, tmpBuf, count);
            for (int i = 0; i < count; i++)
            {
                buf[i] = new DateTime(tmpBuf[i]);
            }
        }

        public void WriteArray(long offset, DateTime[] buf, int count)
        {
            long[] tmpBuf = new long[buf.Length];
            for (int i = 0; i < count; i++)
            {
                // DateTime is stored as its Ticks, so Kind is not stored and reads come back with
                // Kind Unspecified.
                tmpBuf[i] = buf[i].Ticks;
            }
            WriteArray(offset, tmpBuf, count);
        }

        public DateTime Read(long offset, out DateTime value)
        {
            long tmpValue;
            Read(offset, out tmpValue);
            value = new DateTime(tmpValue);
            return value;
        }

        public void Write(long offset, DateTime value)
        {
            Write(offset, value.Ticks);
        }

        // read/write support for Guid

        public void ReadArray(long offset, Guid[] buf, int count)
        {
            // Guids travel through decimal, which is 16 bytes like a Guid, using
            // Utils.DecimalToGuid and GuidToDecimal in both directions.
            decimal[] tmpBuf = new decimal[buf.Length];
            ReadArray(offset, tmpBuf, count);
            for (int i = 0; i < count; i++)
            {
                buf[i] = Utils.DecimalToGuid(tmpBuf[i]);
            }
        }

        public void WriteArray(long offset, Guid[] buf, int count)
        {
            decimal[] tmpBuf = new decimal[buf.Length];
            for (int i = 0; i < count; i++)
            {
                tmpBuf[i] = Utils.GuidToDecimal(buf[i]);
            }
            WriteArray(offset, tmpBuf, count);
        }

        public Guid Read(long offset, out Guid value)
        {
            decimal tmpValue;
            Read(offset, out tmpValue);
            value = Utils.DecimalToGuid(tmpValue);
            return value;
        }

        public void Write(long offset, Guid value)
        {
            Write(offset, Utils.GuidToDecimal(value));
        }


        // read/write support for bool

        public void ReadArray(long offset, bool[] buf, int count)
        {
            // Bools are stored one byte each. Any nonzero byte reads as true.
            byte[] tmpBuf = new byte[buf.Length];
            ReadArray(offset, tmpBuf, count);
            for (int i = 0; i < count; i++)
            {
                buf[i] = (tmpBuf[i] != 0);
            }
        }

        public void WriteArray(long offset, bool[] buf, int count)
        {
            byte[] tmpBuf = new byte[buf.Length];
            for (int i = 0; i < count; i++)
            {
                // True is always written as 1 and false as 0.
                tmpBuf[i] = (byte)((buf[i] == true) ? 1 : 0);
            }
            WriteArray(offset, tmpBuf, count);
        }

        public bool Read(long offset, out bool value)
        {
            byte tmp;
            tmp = Read(offset, out tmp);
            value = (tmp == 0) ? false : true;
            return value;
        }

        public void Write(long offset, bool value)
        {
            Write(offset, (byte)((value == true) ? 1 : 0));
        }

        // read/write support for string

        public virtual string Read(long offset, out string value)
        {
            // A null id yields null only when AllowNull is set. Any other id is looked up in
            // _source.
            long defaultValue;
            defaultValue = Read(offset, out defaultValue);
            value = (AllowNull && defaultValue == NullValue.LongValue) ? null : _source.Read(defaultValue, out value);
            return value;
        }
        
        public virtual void ReadArray(long offset, string[] buf, int count)
        {
            // The source column reads the ids from this column itself and fills buf with the
            // strings.
            _source.ReadArray(this, offset, buf, count);            
        }

        /// <summary>
        /// filterOids holds row positions into this column. Each entry picks the row to read, and a
        /// null entry in an AllowNull filter yields a null string.
        /// </summary>
        public virtual void ReadArray(ColumnImpl filterOids, long offset, string[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }
            
            var fa = filterOids.AllowNull;
            var fv = filterOids.NullValue.LongValue;
            long fd;
            for (int i = 0; i < count; i++)
            {
                fd = filterOids.Read(offset + i, out fd);
                buf[i] = fa && fv == fd ? null : Read(fd, out buf[i]);
            }

        }

        public virtual long Write(long offset, string value)
        {
            // _source.Write receives the row offset and the text and returns the id that this
            // column stores. A null value with AllowNull stores the null marker and leaves the
            // source untouched.
            long defaultId = (AllowNull && value == null) ? NullValue.LongValue : _source.Write(offset, value);
            Write(offset, defaultId);
            return defaultId;
        }

        public virtual void WriteArray(long offset, string[] buf, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Write(offset + i, buf[i]);
            }
            
        }

        // capacity strategy: grow by max(20%, newItems), but with some safeguards for small/very large columns
        public static long ResizeCountStrategy(long currentCount, long newItems = 0)
        {
            // The grown count is currentCount plus the larger of a growth factor and newItems. For
            // example 0 becomes 1000, 10 becomes 20, 10 with newItems 50 becomes 60, and
            // 60,000,000 becomes 72,000,000. Below 50 million the column doubles; from 50 million
            // it grows by 20%.
            long factor;
            if (currentCount <= 0)
                factor = 1000;
            else
            {
                const long limit = 50000000;   // 50m ints = 200mb
                if (currentCount < limit)
                    factor = currentCount;      // grow double size
                else
                    factor = currentCount * 20 / 100;   // grow 20%
            }
            return currentCount + Math.Max(factor, newItems);
        }

        public static long ResizeCapacityStrategy(ColumnImpl column, long newItems = 0)
        {
            var newCount = ResizeCountStrategy(column.Count, newItems);
            // Turns the grown item count into bytes using the storage type size. For example an
            // int column with Count 1000 asks for 2000 × 4 = 8000 bytes.
            return newCount * Utils.GetTypeSize(column.Type);
        }

        public long ResizeCapacityStrategy(long newItems = 0)
        {
            return ResizeCapacityStrategy(this, newItems);
        }

        ~ColumnImpl()
        {
            // The finalizer runs Dispose, which takes the ShortRefs lock and flushes the mapping
            // on the finalizer thread.
            Remove(this);
        }

        private Type GetTypeFromDisplayType (Type displayType)
        {
            // These are the storage types for non-numeric display types: string ids and DateTime
            // ticks as long, bool as byte, Guid as decimal. Numeric types are stored as they are.
            if (displayType == typeof(string)) return typeof(long);
            else if (displayType == typeof(bool)) return typeof(byte);
            else if (displayType == typeof(Guid)) return typeof(decimal);
            else if (displayType == typeof(DateTime)) return typeof(long);
            else return displayType;
        }



        // ------------------------ typed read/write support ---------------

        #region read/write support

        public unsafe void ReadArray(long offset, long[] buf, int count)
        {
            // Copies count longs starting at item offset with no bounds test. The caller must be
            // inside BeginRead and must keep offset + count within the mapped items.
            Marshal.Copy(new IntPtr(ptrRead + hlen + offset * _itemSize), buf, 0, count);
        }

        // read masked by overlay 
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, long[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }
            
            var fa = filterOids.AllowNull;
            var fv = filterOids.NullValue.LongValue;
            var xv = NullValue.LongValue;

            long* src = (long*)(filterOids.PtrRead + offset * sizeof(long));
            long* dst = (long*)(ptrRead+hlen);
            if (fa)
            {
                for (int i = 0; i < count; i++, src++)
                    buf[i] = (fv == *src) ? xv : *(dst + *src);
            }
            else
            {
                for (int i = 0; i < count; i++)
                    buf[i] = *(dst + *src++);
            }
        }

        /// <summary>
        /// Passing a null filter falls back to a direct sequential read.
        /// </summary>
        public void ReadAsArray(long offset, long[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Dispatches on storage type. Mismatched types go through a temporary array and a C# cast,
        /// so doubles, floats and decimals are truncated toward zero, for example 2.9 becomes 2. A
        /// type matching no branch leaves buf untouched.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, long[] buf, int count)
        {
            if (Type == typeof(long))
            {
                ReadArray(filterOids, offset, (long[])buf, count); return;
            }

            if (Type == typeof(int))
            {
                int[] value = new int[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(short))
            {
                short[] value = new short[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(sbyte))
            {
                sbyte[] value = new sbyte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] value = new byte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(char))
            {
                char[] value = new char[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(double))
            {
                double[] value = new double[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (long)value[i];
                }
                return;
            }

            if (Type == typeof(float))
            {
                float[] value = new float[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (long)value[i];
                }
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] value = new decimal[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (long)value[i];
                }
                return;
            }
        }

        /// <summary>
        /// Zero-length writes return before any resize or count change.
        /// </summary>
        public unsafe void WriteArray(long offset, long[] buf, int count)
        {
            if (count == 0)
                return;

            // Grows when the end of the write, in bytes, exceeds Capacity, passing offset + count
            // as newItems. For example a long column with Count 1000, offset 1000 and count 500
            // grows to 1000 + max(1000, 1500) = 2500 items.
            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }

            // The pointer is computed after the possible Resize, because Resize remaps the view
            // and ptrRead then points into the new mapping.
            byte* ptr = ptrRead + hlen + offset * _itemSize;
            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            // Converts the count from longs to column items when the sizes differ. For example 3
            // longs written into a 4-byte column cover 6 items.
            if (_itemSize != sizeof(long))
                count = count * sizeof(long) / _itemSize;

            // The count only increases. Rewriting existing items leaves it alone, and writing past
            // the end sets it to the last written position + 1.
            var dc = offset + count - _count;
            if (dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }

        }

        public unsafe long Read(long offset, out long value)
        {
            // The stride here is always 8 bytes, whatever _itemSize is.
            long* ptr = (long*)(ptrRead + hlen + (offset * sizeof(long)));
            value = *ptr;
            return value;
        }

        public unsafe void Write(long offset, long value)
        {
            // The test uses >=, so a write landing in the last item slot also grows. newItems is
            // the gap beyond Count; for Count 1000 and offset 1000 it is 1, and the strategy gives
            // max(1000, 1) for 2000 items.
            if(_autoResize && (offset + 1) * _itemSize >= Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            }

            long* ptr = (long*)(ptrRead + hlen + (offset * sizeof(long)));
            *ptr = value;
            // Writing far past the end counts the skipped positions as items. For example Count 10
            // and offset 14 give Count 15.
            var dc = offset + 1 - _count;
            if(dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        public unsafe void ReadArray(long offset, int[] buf, int count)
        {
            // Copies ints from the view using the column's item size for the start offset.
            Marshal.Copy(new IntPtr(ptrRead + hlen + offset * _itemSize), buf, 0, count);
        }

        /// <summary>
        /// This is the same overlay lookup as the long version, with this column's items read as
        /// ints and IntValue used for null rows.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, int[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            var fa = filterOids.AllowNull;
            var fv = filterOids.NullValue.LongValue;
            var xv = NullValue.IntValue;

            long* src = (long*)(filterOids.PtrRead + offset * sizeof(long));
            int* dst = (int*)(ptrRead+hlen);
            if (fa)
            {
                for (int i = 0; i < count; i++, src++)
                    buf[i] = (fv == *src) ? xv : *(dst + *src);
            }
            else
            {
                for (int i = 0; i < count; i++)
                    buf[i] = *(dst + *src++);
            }
        }

        public void ReadAsArray(long offset, int[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casting long, double, float and decimal values to int keeps the low 32 bits of a long
        /// and truncates fractions. Smaller integer types and char widen without loss.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, int[] buf, int count)
        {
            if (Type == typeof(int))
            {
                ReadArray(filterOids, offset, (int[])buf, count); return;
            }

            if (Type == typeof(long))
            {
                long[] value = new long[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (int)value[i];
                }
                return;
            }

            if (Type == typeof(short))
            {
                short[] value = new short[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(sbyte))
            {
                sbyte[] value = new sbyte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] value = new byte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(char))
            {
                char[] value = new char[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(double))
            {
                double[] value = new double[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (int)value[i];
                }
                return;
            }

            if (Type == typeof(float))
            {
                float[] value = new float[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (int)value[i];
                }
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] value = new decimal[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (int)value[i];
                }
                return;
            }
        }

        /// <summary>
        /// This follows the long WriteArray pattern, with count converted from ints to column items
        /// when sizes differ.
        /// </summary>
        public unsafe void WriteArray(long offset, int[] buf, int count)
        {
            if (count == 0)
                return;

            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }

            byte* ptr = ptrRead + hlen + offset * _itemSize;
            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != sizeof(int))
                count = count * sizeof(int) / _itemSize;

            var dc = offset + count - _count;
            if (dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }

        }

        public unsafe int Read(long offset, out int value)
        {
            // The stride here is always 4 bytes.
            int* ptr = (int*)(ptrRead + hlen + (offset * sizeof(int)));
            value = *ptr;
            return value;
        }

        public unsafe void Write(long offset, int value)
        {
            // Grows before the pointer is taken, on the same >= test as the other single-item
            // writes.
            if(_autoResize && (offset + 1) * _itemSize >= Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            }

            int* ptr = (int*)(ptrRead + hlen + (offset * sizeof(int)));
            *ptr = value;
            var dc = offset + 1 - _count;
            if(dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }
        
        public unsafe void ReadArray(long offset, short[] buf, int count)
        {
            // Copies shorts from the view; the start offset is scaled by _itemSize.
            Marshal.Copy(new IntPtr(ptrRead + hlen + offset * _itemSize), buf, 0, count);
        }

        /// <summary>
        /// Uses the overlay lookup with ShortValue as the null result for null filter rows.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, short[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            var fa = filterOids.AllowNull;
            var fv = filterOids.NullValue.LongValue;
            var xv = NullValue.ShortValue;

            long* src = (long*)(filterOids.PtrRead + offset * sizeof(long));
            short* dst = (short*)(ptrRead + hlen);
            if (fa)
            {
                for (int i = 0; i < count; i++, src++)
                    buf[i] = (fv == *src) ? xv : *(dst + *src);
            }
            else
            {
                for (int i = 0; i < count; i++)
                    buf[i] = *(dst + *src++);
            }
        }

        public void ReadAsArray(long offset, short[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casting to short keeps the low 16 bits of integers and truncates floating and decimal
        /// values.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, short[] buf, int count)
        {
            if (Type == typeof(short))
            {
                ReadArray(filterOids, offset, (short[])buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] value = new long[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (short)value[i];
                }
                return;
            }

            if (Type == typeof(int))
            {
                int[] value = new int[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (short)value[i];
                }
                return;
            }

            if (Type == typeof(sbyte))
            {
                sbyte[] value = new sbyte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] value = new byte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(char))
            {
                char[] value = new char[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (short)value[i];
                }
                return;
            }

            if (Type == typeof(double))
            {
                double[] value = new double[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (short)value[i];
                }
                return;
            }

            if (Type == typeof(float))
            {
                float[] value = new float[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (short)value[i];
                }
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] value = new decimal[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (short)value[i];
                }
                return;
            }
        }

        /// <summary>
        /// Follows the same grow, copy and count-extension pattern, counting in shorts.
        /// </summary>
        public unsafe void WriteArray(long offset, short[] buf, int count)
        {
            if (count == 0)
                return;

            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }

            byte* ptr = ptrRead + hlen + offset * _itemSize;
            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != sizeof(short))
                count = count * sizeof(short) / _itemSize;
                       
            var dc = offset + count - _count;
            if (dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        public unsafe short Read(long offset, out short value)
        {
            // The stride here is always 2 bytes.
            short* ptr = (short*)(ptrRead + hlen + (offset * sizeof(short)));
            value = *ptr;
            return value;
        }

        public unsafe void Write(long offset, short value)
        {
            if(_autoResize && (offset + 1) * _itemSize >= Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            }

            short* ptr = (short*)(ptrRead + hlen + (offset * sizeof(short)));
            *ptr = value;
            var dc = offset + 1 - _count;
            if(dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Items are copied one by one because Marshal.Copy has no sbyte[] overload. The offset is
        /// used as a byte position without scaling by _itemSize.
        /// </summary>
        public unsafe void ReadArray(long offset, sbyte[] buf, int count)
        {
            sbyte* ptr = (sbyte*)(ptrRead + hlen + offset);
            for(int i = 0; i < count; ++i)
            {
                buf[i] = *ptr;
                ptr++;
            }
        }

        /// <summary>
        /// Uses the overlay lookup with SbyteValue as the null result.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, sbyte[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            var fa = filterOids.AllowNull;
            var fv = filterOids.NullValue.LongValue;
            var xv = NullValue.SbyteValue;

            long* src = (long*)(filterOids.PtrRead + offset * sizeof(long));
            sbyte* dst = (sbyte*)(ptrRead + hlen);
            if (fa)
            {
                for (int i = 0; i < count; i++, src++)
                    buf[i] = (fv == *src) ? xv : *(dst + *src);
            }
            else
            {
                for (int i = 0; i < count; i++)
                    buf[i] = *(dst + *src++);
            }
        }

        public void ReadAsArray(long offset, sbyte[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casting to sbyte keeps the low 8 bits of integers and truncates fractions.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, sbyte[] buf, int count)
        {
            if (Type == typeof(sbyte))
            {
                ReadArray(filterOids, offset, (sbyte[])buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] value = new long[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (sbyte)value[i];
                }
                return;
            }

            if (Type == typeof(int))
            {
                int[] value = new int[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (sbyte)value[i];
                }
                return;
            }

            if (Type == typeof(short))
            {
                short[] value = new short[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (sbyte)value[i];
                }
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] value = new byte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (sbyte)value[i];
                }
                return;
            }

            if (Type == typeof(char))
            {
                char[] value = new char[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (sbyte)value[i];
                }
                return;
            }

            if (Type == typeof(double))
            {
                double[] value = new double[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (sbyte)value[i];
                }
                return;
            }

            if (Type == typeof(float))
            {
                float[] value = new float[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (sbyte)value[i];
                }
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] value = new decimal[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (sbyte)value[i];
                }
                return;
            }
        }

        /// <summary>
        /// The byte loop runs before the count conversion. count /= _itemSize then turns bytes into
        /// items, for example 8 bytes into a 4-byte column give 2.
        /// </summary>
        public unsafe void WriteArray(long offset, sbyte[] buf, int count)
        {
            if (count == 0)
                return;

            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }

            sbyte* ptr = (sbyte*)(ptrRead + hlen + offset);
            for(int i = 0; i < count; ++i)
            {
                *ptr = buf[i];
                ptr++;
            }
            if (_itemSize != sizeof(sbyte))
                count /= _itemSize;
            
            var dc = offset + count - _count;
            if (dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        public unsafe sbyte Read(long offset, out sbyte value)
        {
            // The offset is a byte position, one byte per item.
            sbyte* ptr = (sbyte*)(ptrRead + hlen + offset);
            value = *ptr;
            return value;
        }

        public unsafe void Write(long offset, sbyte value)
        {
            // Grows on the same >= capacity test before the byte is written.
            if(_autoResize && (offset + 1) * _itemSize >= Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            }

            sbyte* ptr = (sbyte*)(ptrRead + hlen + offset);
            *ptr = value;
            var dc = offset + 1 - _count;
            if(dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        public unsafe void ReadArray(long offset, byte[] buf, int count)
        {
            // The offset is scaled by _itemSize, and count is a number of bytes. Prepare relies on
            // this when it passes count × _itemSize.
            Marshal.Copy(new IntPtr(ptrRead + hlen + offset * _itemSize), buf, 0, count);
        }

        /// <summary>
        /// Uses the overlay lookup with ByteValue as the null result. The dst pointer is already a
        /// byte pointer, so no cast is needed.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, byte[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            var fa = filterOids.AllowNull;
            var fv = filterOids.NullValue.LongValue;
            var xv = NullValue.ByteValue;

            long* src = (long*)(filterOids.PtrRead + offset * sizeof(long));
            byte* dst = (ptrRead + hlen);
            if (fa)
            {
                for (int i = 0; i < count; i++, src++)
                    buf[i] = (fv == *src) ? xv : *(dst + *src);
            }
            else
            {
                for (int i = 0; i < count; i++)
                    buf[i] = *(dst + *src++);
            }
        }

        public void ReadAsArray(long offset, byte[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Casting to byte keeps the low 8 bits, so -1 stored as int reads as 255.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, byte[] buf, int count)
        {
            if (Type == typeof(byte))
            {
                ReadArray(filterOids, offset, (byte[])buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] value = new long[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (byte)value[i];
                }
                return;
            }

            if (Type == typeof(int))
            {
                int[] value = new int[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (byte)value[i];
                }
                return;
            }

            if (Type == typeof(short))
            {
                short[] value = new short[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (byte)value[i];
                }
                return;
            }

            if (Type == typeof(sbyte))
            {
                sbyte[] value = new sbyte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (byte)value[i];
                }
                return;
            }

            if (Type == typeof(char))
            {
                char[] value = new char[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (byte)value[i];
                }
                return;
            }

            if (Type == typeof(double))
            {
                double[] value = new double[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (byte)value[i];
                }
                return;
            }

            if (Type == typeof(float))
            {
                float[] value = new float[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (byte)value[i];
                }
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] value = new decimal[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (byte)value[i];
                }
                return;
            }
        }

        /// <summary>
        /// count is in bytes and is divided by _itemSize to find how many items the write reached.
        /// </summary>
        public unsafe void WriteArray(long offset, byte[] buf, int count)
        {
            if (count == 0)
                return;

            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }

            byte* ptr = (ptrRead + hlen + offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != sizeof(byte))
                count /= _itemSize;
            
            var dc = offset + count - _count;
            if (dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        public unsafe byte Read(long offset, out byte value)
        {
            // The offset is a byte position, one byte per item.
            byte* ptr = (ptrRead + hlen + offset);
            value = *ptr;
            return value;
        }

        public unsafe void Write(long offset, byte value)
        {
            if(_autoResize && (offset + 1) * _itemSize >= Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            }

            byte* ptr = (ptrRead + hlen + offset);
            *ptr = value;
            var dc = offset + 1 - _count;
            if(dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        public unsafe void ReadArray(long offset, char[] buf, int count)
        {
            // Copies UTF-16 chars; the start offset is scaled by _itemSize.
            Marshal.Copy(new IntPtr(ptrRead + hlen + offset * _itemSize), buf, 0, count);
        }

        public unsafe void ReadArray(ColumnImpl filterOids, long offset, char[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            var fa = filterOids.AllowNull;
            var fv = filterOids.NullValue.LongValue;
            var xv = NullValue.CharValue;

            long* src = (long*)(filterOids.PtrRead + offset * sizeof(long));
            char* dst = (char*)(ptrRead + hlen);
            if (fa)
            {
                // The char pointer steps 2 bytes per row, and each code unit is read as ushort and
                // cast back to char. A null filter row gets CharValue.
                for (int i = 0; i < count; i++, src++)
                    buf[i] = (char)((fv == *src) ? xv : *(ushort*)(dst + *src));
            }
            else
            {
                for (int i = 0; i < count; i++)
                    buf[i] = (char)*(ushort*)(dst + *src++);
            }
        }

        public void ReadAsArray(long offset, char[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Numeric values cast to char become the code unit with those low 16 bits, for example 65
        /// becomes 'A'.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, char[] buf, int count)
        {
            if (Type == typeof(char))
            {
                ReadArray(filterOids, offset, (char[])buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] value = new long[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (char)value[i];
                }
                return;
            }

            if (Type == typeof(int))
            {
                int[] value = new int[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (char)value[i];
                }
                return;
            }

            if (Type == typeof(short))
            {
                short[] value = new short[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (char)value[i];
                }
                return;
            }

            if (Type == typeof(sbyte))
            {
                sbyte[] value = new sbyte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (char)value[i];
                }
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] value = new byte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (char)value[i];
                }
                return;
            }

            if (Type == typeof(double))
            {
                double[] value = new double[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (char)value[i];
                }
                return;
            }

            if (Type == typeof(float))
            {
                float[] value = new float[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (char)value[i];
                }
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] value = new decimal[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (char)value[i];
                }
                return;
            }
        }

        /// <summary>
        /// The literal 2 is the byte size of a char; it converts the written count into column
        /// items when sizes differ.
        /// </summary>
        public unsafe void WriteArray(long offset, char[] buf, int count)
        {
            if (count == 0)
                return;

            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }

            byte* ptr = (ptrRead + hlen + offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != 2 /* size of char */)
                count = count * 2 / _itemSize;
            
            var dc = offset + count - _count;
            if (dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        public unsafe char Read(long offset, out char value)
        {
            // The stride here is always 2 bytes, one UTF-16 code unit.
            char* ptr = (char*)(ptrRead + hlen + (offset * 2));
            value = *ptr;
            return value;
        }

        public unsafe void Write(long offset, char value)
        {
            if(_autoResize && (offset + 1) * _itemSize >= Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            }

            char* ptr = (char*)(ptrRead + hlen + (offset * 2));
            *ptr = value;
            var dc = offset + 1 - _count;
            if(dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Copies doubles; the start offset is scaled by _itemSize.
        /// </summary>
        public unsafe void ReadArray(long offset, double[] buf, int count)
        {
            Marshal.Copy(new IntPtr(ptrRead + hlen + offset * _itemSize), buf, 0, count);
        }

        /// <summary>
        /// Uses the overlay lookup with DoubleValue as the null result.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, double[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            var fa = filterOids.AllowNull;
            var fv = filterOids.NullValue.LongValue;
            var xv = NullValue.DoubleValue;

            long* src = (long*)(filterOids.PtrRead + offset * sizeof(long));
            double* dst = (double*)(ptrRead + hlen);
            if (fa)
            {
                for (int i = 0; i < count; i++, src++)
                    buf[i] = (fv == *src) ? xv : *(dst + *src);
            }
            else
            {
                for (int i = 0; i < count; i++)
                    buf[i] = *(dst + *src++);
            }
        }

        public void ReadAsArray(long offset, double[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Integer, char and float values widen to double. Decimal is converted with an explicit
        /// cast and can lose precision.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, double[] buf, int count)
        {
            if (Type == typeof(double))
            {
                ReadArray(filterOids, offset, (double[])buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] value = new long[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(int))
            {
                int[] value = new int[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(short))
            {
                short[] value = new short[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(sbyte))
            {
                sbyte[] value = new sbyte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] value = new byte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(char))
            {
                char[] value = new char[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(float))
            {
                float[] value = new float[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] value = new decimal[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (double)value[i];
                }
                return;
            }
        }

        /// <summary>
        /// Follows the same grow, copy and count-extension pattern, counting in 8-byte doubles.
        /// </summary>
        public unsafe void WriteArray(long offset, double[] buf, int count)
        {
            if (count == 0)
                return;

            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }

            byte* ptr = (ptrRead + hlen + offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != sizeof(double))
                count = count * sizeof(double) / _itemSize;
            
            var dc = offset + count - _count;
            if (dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        public unsafe double Read(long offset, out double value)
        {
            // The stride here is always 8 bytes.
            double* ptr = (double*)(ptrRead + hlen + (offset * 8));
            value = *ptr;
            return value;
        }

        public unsafe void Write(long offset, double value)
        {
            if(_autoResize && (offset + 1) * _itemSize >= Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            }

            double* ptr = (double*)(ptrRead + hlen + (offset * 8));
            *ptr = value;
            var dc = offset + 1 - _count;
            if(dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Copies floats; the start offset is scaled by _itemSize.
        /// </summary>
        public unsafe void ReadArray(long offset, float[] buf, int count)
        {
            Marshal.Copy(new IntPtr(ptrRead + hlen + offset * _itemSize), buf, 0, count);
        }

        /// <summary>
        /// Uses the overlay lookup with FloatValue as the null result.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, float[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            var fa = filterOids.AllowNull;
            var fv = filterOids.NullValue.LongValue;
            var xv = NullValue.FloatValue;

            long* src = (long*)(filterOids.PtrRead + offset * sizeof(long));
            float* dst = (float*)(ptrRead + hlen);
            if (fa)
            {
                for (int i = 0; i < count; i++, src++)
                    buf[i] = (fv == *src) ? xv : *(dst + *src);
            }
            else
            {
                for (int i = 0; i < count; i++)
                    buf[i] = *(dst + *src++);
            }
        }

        public void ReadAsArray(long offset, float[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Double and decimal values are narrowed to float and can lose precision. Integers convert
        /// implicitly.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, float[] buf, int count)
        {
            if (Type == typeof(float))
            {
                ReadArray(filterOids, offset, (float[])buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] value = new long[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(int))
            {
                int[] value = new int[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(short))
            {
                short[] value = new short[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(sbyte))
            {
                sbyte[] value = new sbyte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] value = new byte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(char))
            {
                char[] value = new char[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(double))
            {
                double[] value = new double[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (float)value[i];
                }
                return;
            }

            if (Type == typeof(decimal))
            {
                decimal[] value = new decimal[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (float)value[i];
                }
                return;
            }
        }

        /// <summary>
        /// Follows the same grow, copy and count-extension pattern, counting in 4-byte floats.
        /// </summary>
        public unsafe void WriteArray(long offset, float[] buf, int count)
        {
            if (count == 0)
                return;

            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }

            byte* ptr = (ptrRead + hlen + offset * _itemSize);
            Marshal.Copy(buf, 0, new IntPtr(ptr), count);
            if (_itemSize != sizeof(float))
                count = count * sizeof(float) / _itemSize;
            
            long dc = offset + count - _count;
            if (dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        public unsafe float Read(long offset, out float value)
        {
            // The stride here is always 4 bytes.
            float* ptr = (float*)(ptrRead + hlen + (offset * 4));
            value = *ptr;
            return value;
        }

        public unsafe void Write(long offset, float value)
        {
            if(_autoResize && (offset + 1) * _itemSize >= Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            }

            float* ptr = (float*)(ptrRead + hlen + (offset * 4));
            *ptr = value;
            var dc = offset + 1 - _count;
            if(dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        /// <summary>
        /// Decimals are read one by one because Marshal.Copy has no decimal[] overload. Each item
        /// is 16 bytes.
        /// </summary>
        public unsafe void ReadArray(long offset, decimal[] buf, int count)
        {
            decimal* ptr = (decimal*)(ptrRead + hlen + offset * 16L);
            for (int i = 0; i < count; ++i)
            {
                buf[i] = *(ptr + i);
            }
        }

        /// <summary>
        /// Uses the overlay lookup with DecimalValue as the null result.
        /// </summary>
        public unsafe void ReadArray(ColumnImpl filterOids, long offset, decimal[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            var fa = filterOids.AllowNull;
            var fv = filterOids.NullValue.LongValue;
            var xv = NullValue.DecimalValue;

            long* src = (long*)(filterOids.PtrRead + offset * sizeof(long));
            decimal* dst = (decimal*)(ptrRead + hlen);
            if (fa)
            {
                for (int i = 0; i < count; i++, src++)
                    buf[i] = (fv == *src) ? xv : *(dst + *src);
            }
            else
            {
                for (int i = 0; i < count; i++)
                    buf[i] = *(dst + *src++);
            }
        }

        public void ReadAsArray(long offset, decimal[] buf, int count)
        {
            ReadAsArray(null, offset, buf, count);
        }

        /// <summary>
        /// Conversion from double or float to decimal throws OverflowException for values outside
        /// decimal's range.
        /// </summary>
        public void ReadAsArray(ColumnImpl filterOids, long offset, decimal[] buf, int count)
        {
            if (Type == typeof(decimal))
            {
                ReadArray(filterOids, offset, (decimal[])buf, count);
                return;
            }

            if (Type == typeof(long))
            {
                long[] value = new long[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(int))
            {
                int[] value = new int[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(short))
            {
                short[] value = new short[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(sbyte))
            {
                sbyte[] value = new sbyte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(byte))
            {
                byte[] value = new byte[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(char))
            {
                char[] value = new char[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = value[i];
                }
                return;
            }

            if (Type == typeof(double))
            {
                double[] value = new double[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (decimal)value[i];
                }
                return;
            }

            if (Type == typeof(float))
            {
                float[] value = new float[count];
                ReadArray(filterOids, offset, value, count);
                for (int i = 0; i < count; i++)
                {
                    buf[i] = (decimal)value[i];
                }
                return;
            }
        }

        public unsafe void WriteArray(long offset, decimal[] buf, int count)
        {
            if (count == 0)
                return;

            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + count));
            }

            // The pointer is advanced by an explicit 16 bytes per decimal, matching the 16-byte
            // stride used by the decimal reads.
            decimal* ptr = (decimal*)(ptrRead + hlen + offset * 16L);
            for (int i = 0; i < count; ++i)
            {
                *ptr = buf[i]; ptr = (decimal*)((byte*)ptr + 16);
            }
            if (_itemSize != 16)
                count = count * 16 / _itemSize;
                            
            var dc = offset + count - _count;
            if (dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }

        public unsafe decimal Read(long offset, out decimal value)
        {
            // The stride here is always 16 bytes, the size of a decimal.
            decimal* ptr = (decimal*)(ptrRead + hlen + (offset * 16));
            value = *ptr;
            return value;
        }

        public unsafe void Write(long offset, decimal value)
        {
            if(_autoResize && (offset + 1) * _itemSize >= Capacity)
            {
                Resize(ResizeCapacityStrategy(offset + 1 - _count));
            }

            decimal* ptr = (decimal*)(ptrRead + hlen + (offset * 16));
            *ptr = value;
            var dc = offset + 1 - _count;
            if(dc > 0)
            {
                _count += dc;
                _view.Write(0, _count);
            }
        }
        
        /// <summary>
        /// Fills the CellValue field that matches the storage type, stepping by that type's size
        /// from PtrRead. A storage type matching no branch leaves buf unchanged.
        /// </summary>
        public unsafe void ReadAsArray(long offset, CellValue[] buf, int count)
        {
            if (count == 0)
                return;

            if (Type == typeof(long))
            {
                long* ptr = (long*)(PtrRead + offset * 8L);
                for (int i = 0; i < count; i++)
                {
                    buf[i].LongValue = *ptr++;
                }
            }
            else if (Type == typeof(int))
            {
                int* ptr = (int*)(PtrRead + offset * 4L);
                for (int i = 0; i < count; i++)
                {
                    buf[i].IntValue = *ptr++;
                }
            }
            else if (Type == typeof(short))
            {
                short* ptr = (short*)(PtrRead + offset * 2L);
                for (int i = 0; i < count; i++)
                {
                    buf[i].ShortValue = *ptr++;
                }
            }
            else if (Type == typeof(sbyte))
            {
                sbyte* ptr = (sbyte*)(PtrRead + offset);
                for (int i = 0; i < count; i++)
                {
                    buf[i].SbyteValue = *ptr++;
                }
            }
            else if (Type == typeof(byte))
            {
                byte* ptr = (byte*)(PtrRead + offset);
                for (int i = 0; i < count; i++)
                {
                    buf[i].ByteValue = *ptr++;
                }
            }
            else if (Type == typeof(char))
            {
                char* ptr = (char*)(PtrRead + offset * 2L);
                for (int i = 0; i < count; i++)
                {
                    buf[i].CharValue = *ptr++;
                }
            }
            else if (Type == typeof(double))
            {
                double* ptr = (double*)(PtrRead + offset * 8L);
                for (int i = 0; i < count; i++)
                {
                    buf[i].DoubleValue = *ptr++;
                }
            }
            else if (Type == typeof(float))
            {
                float* ptr = (float*)(PtrRead + offset * 4L);
                for (int i = 0; i < count; i++)
                {
                    buf[i].FloatValue = *ptr++;
                }
            }
            else if (Type == typeof(decimal))
            {
                decimal* ptr = (decimal*)(PtrRead + offset * 16L);
                for (int i = 0; i < count; i++)
                {
                    buf[i].DecimalValue = *ptr++;
                }
            }
        }

        /// <summary>
        /// Writes the matching CellValue field of each element by storage type. The count then
        /// extends to offset + count when that is beyond the current end.
        /// </summary>
        public unsafe void WriteAsArray(long offset, CellValue[] buf, int count)
        {
            if (count == 0)
                return;

            if (_autoResize && (offset + count) * _itemSize > Capacity)
            {
                // The growth request covers every item up to the end of the write.
                Resize(ResizeCapacityStrategy(offset + count));
            }
            {
                // The type is tested only after the capacity check, because Resize may remap the
                // view that PtrRead points into.
                if (Type == typeof(long))
                {
                    long* ptr = (long*)(PtrRead + offset * 8L);
                    for (int i = 0; i < count; i++)
                    {
                        *ptr++ = buf[i].LongValue;
                    }
                }
                else if (Type == typeof(int))
                {
                    int* ptr = (int*)(PtrRead + offset * 4L);
                    for (int i = 0; i < count; i++)
                    {
                        *ptr++ = buf[i].IntValue;
                    }
                }
                else if (Type == typeof(short))
                {
                    short* ptr = (short*)(PtrRead + offset * 2L);
                    for (int i = 0; i < count; i++)
                    {
                        *ptr++ = buf[i].ShortValue;
                    }
                }
                else if (Type == typeof(sbyte))
                {
                    sbyte* ptr = (sbyte*)(PtrRead + offset);
                    for (int i = 0; i < count; i++)
                    {
                        *ptr++ = buf[i].SbyteValue;
                    }
                }
                else if (Type == typeof(byte))
                {
                    byte* ptr = (byte*)(PtrRead + offset);
                    for (int i = 0; i < count; i++)
                    {
                        *ptr++ = buf[i].ByteValue;
                    }
                }
                else if (Type == typeof(char))
                {
                    char* ptr = (char*)(PtrRead + offset * 2L);
                    for (int i = 0; i < count; i++)
                    {
                        *ptr++ = buf[i].CharValue;
                    }
                }
                else if (Type == typeof(double))
                {
                    double* ptr = (double*)(PtrRead + offset * 8L);
                    for (int i = 0; i < count; i++)
                    {
                        *ptr++ = buf[i].DoubleValue;
                    }
                }
                else if (Type == typeof(float))
                {
                    float* ptr = (float*)(PtrRead + offset * 4L);
                    for (int i = 0; i < count; i++)
                    {
                        *ptr++ = buf[i].FloatValue;
                    }
                }
                else if (Type == typeof(decimal))
                {
                    decimal* ptr = (decimal*)(PtrRead + offset * 16L);
                    for (int i = 0; i < count; i++)
                    {
                        *ptr = buf[i].DecimalValue; ptr = (decimal*)((byte*)ptr + 16);
                    }
                }
                var dc = offset + count - _count;
                if (dc > 0)
                {
                    _count += dc;
                    _view.Write(0, _count);
                }
                return;
            }
        }
        
        // ------------------------- typed copy ------------------------

        public virtual unsafe void CopyTo(ColumnImpl dst, long offsetFrom, long offsetTo, long count)
        {            
            // Both columns are opened for access so that their pointers stay valid during the raw
            // copy. Items are copied by this column's storage type, so dst must have the same
            // layout and enough capacity.
            BeginRead();
            dst.BeginWrite();
            // handle from/to column types
            if (Type == typeof(long))
            {
                Utils.Copy((long*)(PtrRead + offsetFrom * 8L), (long*)(dst.PtrRead + offsetTo * 8), count);
            }
            else if (Type == typeof(int))
            {
                Utils.Copy((int*)(PtrRead + offsetFrom * 4L), (int*)(dst.PtrRead + offsetTo * 4), count);
            }
            else if (Type == typeof(short))
            {
                Utils.Copy((short*)(PtrRead + offsetFrom * 2L), (short*)(dst.PtrRead + offsetTo * 2), count);
            }
            else if (Type == typeof(sbyte))
            {
                Utils.Copy((sbyte*)(PtrRead + offsetFrom), (sbyte*)(dst.PtrRead + offsetTo), count);
            }
            else if (Type == typeof(byte))
            {
                Utils.Copy((byte*)(PtrRead + offsetFrom), (byte*)(dst.PtrRead + offsetTo), count);
            }
            else if (Type == typeof(char))
            {
                Utils.Copy((char*)(PtrRead + offsetFrom * 2L), (char*)(dst.PtrRead + offsetTo * 2), count);
            }
            else if (Type == typeof(double))
            {
                Utils.Copy((double*)(PtrRead + offsetFrom * 8L), (double*)(dst.PtrRead + offsetTo * 8), count);
            }
            else if (Type == typeof(float))
            {
                Utils.Copy((float*)(PtrRead + offsetFrom * 4L), (float*)(dst.PtrRead + offsetTo * 4), count);
            }
            else if (Type == typeof(decimal))
            {
                Utils.Copy((decimal*)(PtrRead + offsetFrom * 16L), (decimal*)(dst.PtrRead + offsetTo * 16), count);
            }
            // dst.Count is set to this column's whole Count, not to offsetTo + count, and is
            // written to dst's header.
            dst.Count = Count;
            // The references are released in reverse order of acquisition, dst first, so the
            // pointers taken at the start stay balanced.
            dst.EndWrite();
            EndRead();
        }
        #endregion
    }
}
