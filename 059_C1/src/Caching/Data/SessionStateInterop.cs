/*
 * Gathers static helpers for a caching layer that keeps data in ASP.NET session state. One part
 * reaches non-public members of SessionStateModule through reflection handles that the static
 * constructor resolves once and every caller shares; it uses them to lock a session entry, read
 * its dictionary, remove it, and delete the temp files its cached entries point to. Another part
 * picks and deletes temp file names. Two nested Stream classes wrap a ZStream, one for writing
 * only and one for reading only. The rest is a binary format for DataSets, table rows and single
 * values, where each Write method needs its matching Read method called in the same order on the
 * same data.
 */
namespace Caching.Data
{
    using System.Collections;
    using System.Reflection;
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.IO;
    using System.Threading;
    using System.Data;
    using System.Globalization;
    using C1.C1Zip.ZLib;
    using C1.Web.Data;

    /// <summary>
    /// Holds only static members; the private constructor at the end stops instances from being
    /// created.
    /// </summary>
    internal sealed class SessionStateInterop
    {
        #region SessionState

        internal static PropertyInfo TimeoutProperty;
        internal static Type SessionStateModuleType;
        internal static FieldInfo ManagerField;
        internal static FieldInfo ConfigField;
        internal static FieldInfo IsCookielessField;
        internal static FieldInfo ConfigTimeoutField;
        internal static Type StoreType;
        internal static MethodInfo BeginGetExclusiveMethod;
        internal static MethodInfo EndGetExclusiveMethod;
        internal static MethodInfo SetMethod;
        internal static MethodInfo ReleaseExclusiveMethod;
        internal static MethodInfo RemoveMethod;
        internal static Type LockEntryType;
        internal static FieldInfo EntryDictField;
        internal static FieldInfo LockCookieField;
        internal static FieldInfo LockDateField;
        internal static FieldInfo LockedField;
        internal static Type DictionaryType;
        internal static PropertyInfo DictionaryItemProperty;
        internal static ConstructorInfo LockEntryConstructor;
        internal static ConstructorInfo DictionaryConstructor;
        /// <summary>
        /// Both flag sets include NonPublic because most of the lookups below name private fields
        /// and methods of System.Web types.
        /// </summary>
        private const BindingFlags InstanceFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const BindingFlags StaticFlags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Each lookup starts from the type found by an earlier one, so the order matters: the
        /// config type comes from the s_config field, the store type from the _mgr field, the lock
        /// entry type from EndGetExclusive's return type, and the dictionary type from the entry's
        /// dict field. A failed early lookup makes the later ones throw, and the type initializer
        /// then fails.
        /// </summary>
        static SessionStateInterop()
        {
            // Read from the context on each TryAcquireExclusive call and used as the age at which
            // a lock counts as stale.
            TimeoutProperty = typeof(HttpContext).GetProperty("Timeout", InstanceFlags);
            SessionStateModuleType = typeof(SessionStateModule);
            ManagerField = SessionStateModuleType.GetField("_mgr", InstanceFlags);
            // A static field, so it is looked up with StaticFlags, unlike the instance fields
            // around it.
            ConfigField = SessionStateModuleType.GetField("s_config", StaticFlags);
            IsCookielessField = ConfigField.FieldType.GetField("_isCookieless", InstanceFlags);
            ConfigTimeoutField = ConfigField.FieldType.GetField("_timeout", InstanceFlags);
            StoreType = ManagerField.FieldType;
            BeginGetExclusiveMethod = StoreType.GetMethod("BeginGetExclusive", InstanceFlags);
            EndGetExclusiveMethod = StoreType.GetMethod("EndGetExclusive", InstanceFlags);
            SetMethod = StoreType.GetMethod("Set", InstanceFlags);
            ReleaseExclusiveMethod = StoreType.GetMethod("ReleaseExclusive", InstanceFlags);
            RemoveMethod = StoreType.GetMethod("Remove", InstanceFlags);
            LockEntryType = EndGetExclusiveMethod.ReturnType;
            EntryDictField = LockEntryType.GetField("dict", InstanceFlags);
            LockCookieField = LockEntryType.GetField("lockCookie", InstanceFlags);
            LockDateField = LockEntryType.GetField("lockDate", InstanceFlags);
            LockedField = LockEntryType.GetField("locked", InstanceFlags);
            DictionaryType = EntryDictField.FieldType;
            // Picks the indexer that takes one string and returns object, so values can be read
            // from the session dictionary by key name.
            DictionaryItemProperty = DictionaryType.GetProperty("Item", InstanceFlags, null, typeof(object), new Type[]
			{typeof(string)}, null);
            // Matches a constructor with exactly these eight parameter types in this order; a
            // different signature leaves the handle null.
            LockEntryConstructor = LockEntryType.GetConstructor(InstanceFlags, null, new Type[]
			{DictionaryType, typeof(HttpStaticObjectsCollection), typeof(int), typeof(bool), typeof(int), typeof(bool), typeof(DateTime), typeof(int)}, null);
            DictionaryConstructor = DictionaryType.GetConstructor(InstanceFlags, null, new Type[]
			{}, null);
        }

        /// <summary>
        /// Returns the first SessionStateModule among the application's modules, and its private
        /// _mgr value as the store object that TryAcquireExclusive and RemoveItem expect. A null
        /// context or no such module gives false with both outputs null.
        /// </summary>
        internal static bool TryGetSessionModule(HttpContext context, out SessionStateModule module, out object manager)
        {
            if (context != null)
            {
                HttpModuleCollection modules = context.ApplicationInstance.Modules;
                for (int i = 0; i < modules.Count; i++)
                {
                    if (modules[i] is SessionStateModule)
                    {
                        module = (SessionStateModule)modules[i];
                        manager = ManagerField.GetValue(module);
                        return true;
                    }
                }
            }
            module = null;
            manager = null;
            return false;
        }

        /// <summary>
        /// On success, item is the session store's entry for id and dict its dictionary, which is
        /// never null on return. The caller later needs item for its lockCookie value, as
        /// RemoveItem does. A false result means no usable entry was obtained.
        /// </summary>
        internal static bool TryAcquireExclusive(string id, HttpContext context, object manager, out object item, out object dict)
        {
            item = null;
            dict = null;
            if (context == null || manager == null)
            {
                return false;
            }
            // Taken once before the loop, so every retry is measured against the same limit.
            TimeSpan timeout = ((TimeSpan)TimeoutProperty.GetValue(context, new object[] {}));
            bool locked = true;
            // Repeats until the entry's locked field reads false, either by waiting for it to
            // clear or by releasing a lock old enough to count as stale.
            while (locked)
            {
                // The begin call gets no callback or state; only an async result that is already
                // complete is accepted, so this method never waits on it.
                IAsyncResult result = (IAsyncResult)BeginGetExclusiveMethod.Invoke(manager, new object[] {id, null, null});
                if (!result.IsCompleted)
                {
                    return false;
                }
                item = EndGetExclusiveMethod.Invoke(manager, new object[] {result});
                if (item == null)
                {
                    return false;
                }
                // The locked flag, lock date and lock cookie are all read from the entry returned
                // by this round.
                locked = (bool)LockedField.GetValue(item);
                if (locked)
                {
                    DateTime lockDate = (DateTime)LockDateField.GetValue(item);
                    // Example: with a 90 s timeout and a lock date 100 s ago, 100 >= 90, so the
                    // lock is released with its own cookie and the loop tries again at once.
                    if (DateTime.Now.Subtract(lockDate) >= timeout)
                    {
                        int lockCookie = (int)LockCookieField.GetValue(item);
                        ReleaseExclusiveMethod.Invoke(manager, new object[] {id, lockCookie});
                    }
                    else
                    {
                        // A younger lock is polled every 70 ms, with no upper bound on the number
                        // of retries.
                        Thread.Sleep(70);
                    }
                }
            }
            // An entry without a dictionary gets a new empty one stored on it, so callers can
            // always read and write keys.
            dict = EntryDictField.GetValue(item);
            if (dict == null)
            {
                dict = DictionaryConstructor.Invoke(new object[] {});
                EntryDictField.SetValue(item, dict);
            }
            return true;
        }

        /// <summary>
        /// Removes the session entry for id. When item is null it first takes the lock itself and
        /// deletes temp files listed under CacheConstants.DiagramName; when item is given, it
        /// assumes the caller holds it and skips that cleanup.
        /// </summary>
        internal static void RemoveItem(string id, HttpContext context, object manager, object item)
        {
            object dict;
            if (item == null)
            {
                if (TryAcquireExclusive(id, context, manager, out item, out dict))
                {
                    // The value under this key is read as a Hashtable whose values are ArrayLists
                    // of CacheManager.CacheEntry; any other shape throws on the casts.
                    Hashtable entries = (Hashtable)DictionaryItemProperty.GetValue(dict, new object[] {CacheConstants.DiagramName});
                    if (entries != null)
                    {
                        foreach (ArrayList list in entries.Values)
                        {
                            foreach (CacheManager.CacheEntry entry in list)
                            {
                                // Only entries whose storage value is 0 have their fileName
                                // deleted; DeleteTempFile is given no list, so no list is updated.
                                if ((int)entry.storage == 0)
                                {
                                    DeleteTempFile(entry.fileName, null);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without the entry there is no lockCookie to pass to Remove, so nothing is
                    // removed.
                    return;
                }
            }
            {
                // Both paths arrive here with a non-null item, and its cookie is passed to the
                // store's Remove.
                int lockCookie = (int)LockCookieField.GetValue(item);
                RemoveMethod.Invoke(manager, new object[] {id, lockCookie});
            }
        }

        /// <summary>
        /// Returns a name for a file that did not exist when it was checked, and records it in
        /// tempFiles when that list is given. An empty directory means the system temp path; a null
        /// directory throws on Length.
        /// </summary>
        internal static string CreateTempFilePath(string directory, ArrayList tempFiles)
        {
            string path = directory.Length > 0 ? directory : Path.GetTempPath();
            // Adds a trailing backslash so the file name can be appended directly, for example
            // "C:\data" becomes "C:\data\".
            if (path[path.Length - 1] != '\\')
            {
                path = path + '\\';
            }
            string fileName;
            // The class-wide lock serializes name picking and the use of the shared Random, which
            // is not meant for concurrent calls.
            lock (typeof(SessionStateInterop))
            {
                do
                {
                    // The XOR result is written as eight lowercase hex digits; for example 0x1A2B
                    // gives "00001a2b" before the extension is appended.
                    fileName = path + (Environment.TickCount ^ TempNameRandom.Next()).ToString("x8", CultureInfo.InvariantCulture) + CacheConstants.TempFileExtension;
                }
                while (File.Exists(fileName));
            }
            if (tempFiles != null)
            {
                tempFiles.Add(fileName);
            }
            return fileName;
        }

        /// <summary>
        /// Errors from File.Delete are swallowed. The name is removed from tempFiles, first match
        /// only, only when the delete did not throw.
        /// </summary>
        internal static void DeleteTempFile(string fileName, ArrayList tempFiles)
        {
            try
            {
                File.Delete(fileName);
                if (tempFiles != null)
                {
                    for (int i = 0; i < tempFiles.Count; i++)
                    {
                        if ((string)tempFiles[i] == fileName)
                        {
                            tempFiles.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        internal static void DeleteTempFiles(ArrayList tempFiles)
        {
            if (tempFiles != null)
            {
                // Walks backwards so that RemoveAt does not shift the indexes still to be visited;
                // a file that fails to delete stays in the list.
                for (int i = tempFiles.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        File.Delete((string)tempFiles[i]);
                        tempFiles.RemoveAt(i);
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion
        #region --ZStream
        /// <summary>
        /// Write-only Stream that feeds written bytes through a ZStream and writes what it produces
        /// to baseStream in chunks of up to 16384 bytes. Close must be called to write the final
        /// bytes; after that further writes throw and Flush and Close do nothing.
        /// </summary>
        internal sealed class DeflateWriteStream : Stream
        {
            private Stream baseStream;
            private ZStream deflater;
            private byte[] outBuffer;
            private bool finished;
            /// <summary>
            /// One byte buffer reused by WriteByte so it does not allocate per byte.
            /// </summary>
            private byte[] singleByte = new byte[1];
            public DeflateWriteStream(Stream baseStream)
            {
                outBuffer = new byte[16384];
                this.baseStream = baseStream;
                deflater = new ZStream(false);
                deflater.IC = outBuffer;
                deflater.IE = outBuffer.Length;
                deflater.ID = 0;
                // Any result other than ZStream.HX stops construction with an exception.
                int result = deflater.kn(-1, -ZStream.I7);
                if (result != ZStream.HX)
                {
                    throw new System.Exception("Cannot initialize compressed stream");
                }
            }

            /// <summary>
            /// Read from the ZStream, not from baseStream, and cast to int.
            /// </summary>
            public int TotalBytesOut
            {
                get
                {
                    return (int)deflater.IK;
                }
            }

            public override bool CanRead
            {
                get
                {
                    return false;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return true;
                }
            }

            public override bool CanSeek
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Length and Position report baseStream's values, that is the written output, not the
            /// bytes passed to Write.
            /// </summary>
            public override long Length
            {
                get
                {
                    return baseStream.Length;
                }
            }

            public override long Position
            {
                get
                {
                    return baseStream.Position;
                }

                set
                {
                    throw new NotSupportedException("Seek not supported");
                }
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                throw new NotSupportedException("Seek not supported");
            }

            public override void SetLength(long value)
            {
                throw new NotSupportedException("SetLength not supported");
            }

            public override int Read(byte[] buf, int offset, int count)
            {
                throw new NotSupportedException("Read not supported");
            }

            /// <summary>
            /// No bytes are buffered between calls: each Write keeps calling ko until inflater
            /// input count IA reaches zero, and after each call writes outBuffer.Length minus IE
            /// bytes to baseStream and resets the ZStream's output fields to the start of
            /// outBuffer.
            /// </summary>
            public override void Write(byte[] buf, int offset, int count)
            {
                // The zero-length check comes first, so an empty write succeeds even after Close.
                if (count == 0)
                {
                    return;
                }
                if (finished)
                {
                    throw new System.Exception("Can't write data after call to Finish()");
                }
                deflater.I8 = buf;
                deflater.I9 = offset;
                deflater.IA = count;
                do
                {
                    if (deflater.ko(ZStream.HS) != ZStream.HX)
                    {
                        throw new ZStreamException("Error deflating: " + deflater.IG);
                    }
                    // Example: if IE is 16000 after the call, 16384 - 16000 = 384 bytes are
                    // written to baseStream.
                    int pending = outBuffer.Length - deflater.IE;
                    if (pending > 0)
                    {
                        baseStream.Write(outBuffer, 0, pending);
                        deflater.IE = outBuffer.Length;
                        deflater.IC = outBuffer;
                        deflater.ID = 0;
                    }
                }
                while (deflater.IA > 0);
            }

            public override void WriteByte(byte value)
            {
                // The one-byte buffer belongs to this instance, so WriteByte calls on different
                // streams do not share it.
                singleByte[0] = value;
                Write(singleByte, 0, 1);
            }

            /// <summary>
            /// Uses flush mode HU and pushes out everything it produces before flushing baseStream;
            /// after Close it does nothing.
            /// </summary>
            public override void Flush()
            {
                if (finished)
                {
                    return;
                }
                DeflatePending(ZStream.HU);
                baseStream.Flush();
            }

            /// <summary>
            /// Runs DeflatePending with HW, then kp, writes the last bytes from outBuffer, and
            /// closes baseStream; finished is set first so that a second Close returns at once.
            /// </summary>
            public override void Close()
            {
                if (finished)
                {
                    return;
                }
                DeflatePending(ZStream.HW);
                if (deflater.kp() != ZStream.HX)
                {
                    throw new ZStreamException("Error deflating: " + deflater.IG);
                }
                // outBuffer is not reset after DeflatePending, so this writes whatever is still
                // left in it.
                int pending = outBuffer.Length - deflater.IE;
                if (pending > 0)
                {
                    baseStream.Write(outBuffer, 0, pending);
                }
                finished = true;
                baseStream.Close();
            }

            /// <summary>
            /// Calls ko with the given mode until it returns HY, writing and resetting outBuffer
            /// after each round; any other result besides HX throws.
            /// </summary>
            private void DeflatePending(int flushMode)
            {
                while (true)
                {
                    int result = deflater.ko(flushMode);
                    if (result == ZStream.HY)
                    {
                        return;
                    }
                    if (result != ZStream.HX)
                    {
                        throw new ZStreamException("Error deflating: " + deflater.IG);
                    }
                    int pending = outBuffer.Length - deflater.IE;
                    if (pending > 0)
                    {
                        baseStream.Write(outBuffer, 0, pending);
                        deflater.IE = outBuffer.Length;
                        deflater.IC = outBuffer;
                        deflater.ID = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only Stream that pulls bytes from baseStream through a ZStream. A non-negative
        /// streamLength caps how many bytes of baseStream are read, counted from where baseStream
        /// was at construction; a negative one means no cap.
        /// </summary>
        internal sealed class InflateReadStream : Stream
        {
            /// <summary>
            /// Sets the size of the input buffer and so the most bytes taken from baseStream per
            /// refill.
            /// </summary>
            private const int BufferSize = 32768;
            private byte[] singleByte = new byte[1];
            private Stream baseStream;
            private ZStream inflater;
            private byte[] inBuffer;
            private bool endOfInput;
            private long streamLength;
            /// <summary>
            /// Kept so Position counts only the bytes read since this stream was created; it stays
            /// 0 when baseStream cannot report a position.
            /// </summary>
            private long startPosition;
            public InflateReadStream(Stream baseStream, long streamLength)
            {
                endOfInput = false;
                inBuffer = new byte[BufferSize];
                this.baseStream = baseStream;
                startPosition = 0L;
                this.streamLength = streamLength;
                try
                {
                    startPosition = baseStream.Position;
                }
                catch
                {
                }
                inflater = new ZStream(false);
                inflater.I9 = 0;
                inflater.IA = 0;
                inflater.I8 = inBuffer;
                int result = inflater.kh(-ZStream.I7);
                if (result != ZStream.HX)
                {
                    throw new System.Exception("Cannot initialize compressed stream");
                }
            }

            public override bool CanRead
            {
                get
                {
                    return true;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return false;
                }
            }

            public override bool CanSeek
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// A negative streamLength, meaning no cap, is reported as 0.
            /// </summary>
            public override long Length
            {
                get
                {
                    if (streamLength >= 0L)
                    {
                        return streamLength;
                    }
                    return 0L;
                }
            }

            public override long Position
            {
                get
                {
                    return baseStream.Position - startPosition;
                }

                set
                {
                    throw new NotSupportedException("Seek not supported.");
                }
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                throw new NotSupportedException("Seek not supported.");
            }

            /// <summary>
            /// Only changes the cap used by later reads; baseStream is not touched.
            /// </summary>
            public override void SetLength(long value)
            {
                streamLength = value;
            }

            /// <summary>
            /// Returns 0 at the end of input, and otherwise keeps looping until the ZStream's IE
            /// value has changed from count; the number returned is count minus IE.
            /// </summary>
            public override int Read(byte[] buf, int offset, int count)
            {
                if (count == 0)
                {
                    return 0;
                }
                inflater.IC = buf;
                inflater.ID = offset;
                inflater.IE = count;
                do
                {
                    int toRead;
                    // baseStream is read only when the ZStream has no input left, so one refill
                    // can serve several Read calls.
                    if (inflater.IA == 0 && !endOfInput)
                    {
                        toRead = Math.Min(count, inBuffer.Length);
                        if (streamLength >= 0L)
                        {
                            // Example: with a cap of 100, 80 bytes already read and count 4096,
                            // toRead becomes min(4096, 32768) = 4096, then min(4096, 100 - 80) =
                            // 20.
                            toRead = (int)Math.Min((long)toRead, streamLength - Position);
                        }
                        inflater.I9 = 0;
                        inflater.IA = baseStream.Read(inBuffer, 0, toRead);
                        // An empty read, including one cut to zero by the cap, marks the input as
                        // ended and no further refills happen.
                        if (inflater.IA == 0)
                        {
                            endOfInput = true;
                        }
                    }
                    int result = inflater.ki(ZStream.HS);
                    // After input has ended, an I4 result is reported as end of stream instead of
                    // an error.
                    if (endOfInput && result == ZStream.I4)
                    {
                        return 0;
                    }
                    if (result != ZStream.HX && result != ZStream.HY)
                    {
                        throw new ZStreamException("Error inflating: " + inflater.IG);
                    }
                    // Input has ended and IE has not changed from count, so 0 is returned rather
                    // than looping forever.
                    if (endOfInput && inflater.IE == count)
                    {
                        return 0;
                    }
                }
                while (inflater.IE == count);
                return count - inflater.IE;
            }

            public override void Write(byte[] buf, int offset, int count)
            {
                throw new NotSupportedException("Write not supported.");
            }

            public override void Flush()
            {
                baseStream.Flush();
            }

            public override void Close()
            {
                baseStream.Close();
            }

            /// <summary>
            /// Follows the Stream convention: the byte as 0 to 255, or -1 when Read returns 0.
            /// </summary>
            public override int ReadByte()
            {
                if (Read(singleByte, 0, 1) != 0)
                {
                    return singleByte[0];
                }
                return -1;
            }
        }
        #endregion

        #region DataSet serialization
        /// <summary>
        /// Writes an Int32 length and the schema as XML, then each table's rows in Tables order. A
        /// null DataSet is written as length 0 alone, which ReadDataSet turns back into null.
        /// </summary>
        internal static void WriteDataSet(DataSet dataSet, BinaryWriter writer)
        {
            if (dataSet != null)
            {
                // The clone is used so the XML carries the schema only; the row data follows in
                // binary through WriteTable.
                DataSet schema = dataSet.Clone();
                MemoryStream stream = new MemoryStream();
                schema.WriteXml(stream, XmlWriteMode.WriteSchema);
                stream.Close();
                byte[] bytes = stream.ToArray();
                writer.Write(bytes.Length);
                writer.Write(bytes);
                foreach (DataTable table in dataSet.Tables)
                {
                    WriteTable(table, writer);
                }
            }
            else
            {
                writer.Write(0);
            }
        }

        /// <summary>
        /// Reads what WriteDataSet wrote. The tables rebuilt from the XML schema are filled in
        /// their Tables order, which has to match the order they were written in.
        /// </summary>
        internal static DataSet ReadDataSet(BinaryReader reader)
        {
            DataSet dataSet = null;
            int length = reader.ReadInt32();
            if (length > 0)
            {
                dataSet = new DataSet();
                // Set before ReadXml so the rebuilt DataSet has the invariant locale.
                dataSet.Locale = CultureInfo.InvariantCulture;
                MemoryStream stream = new MemoryStream(reader.ReadBytes(length), false);
                dataSet.ReadXml(stream, XmlReadMode.ReadSchema);
                stream.Close();
                foreach (DataTable table in dataSet.Tables)
                {
                    ReadTable(table, reader);
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Only the current version of each row is written, and deleted rows are skipped. ReadTable
        /// adds the rows back, so they come in as Added with no original values.
        /// </summary>
        internal static void WriteTable(DataTable table, BinaryWriter writer)
        {
            DataColumnCollection columns = table.Columns;
            // Rows are counted in a separate pass first, because the count is written ahead of the
            // rows.
            int rowCount = 0;
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    rowCount++;
                }
            }
            writer.Write(rowCount);
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    WriteRowValues(row, DataRowVersion.Current, columns, writer);
                }
            }
        }

        internal static void ReadTable(DataTable table, BinaryReader reader)
        {
            int rowCount = reader.ReadInt32();
            DataColumnCollection columns = table.Columns;
            // One array is reused for every row; ReadRowValues resets every slot to DBNull before
            // filling it.
            object[] values = new object[columns.Count];
            for (int i = 0; i < rowCount; i++)
            {
                table.Rows.Add(ReadRowValues(values, columns, reader));
            }
        }

        /// <summary>
        /// Unlike WriteTable, keeps row states: each row is written as its state as an Int32
        /// followed by original and/or current values. Modified rows carry both versions, Deleted
        /// rows only the original, and Detached rows nothing after the state.
        /// </summary>
        internal static void WriteTableRows(DataTable table, BinaryWriter writer)
        {
            DataColumnCollection columns = table.Columns;
            writer.Write(table.Rows.Count);
            foreach (DataRow row in table.Rows)
            {
                writer.Write((int)row.RowState);
                switch (row.RowState)
                {
                    case DataRowState.Added:
                    case DataRowState.Unchanged:
                        WriteRowValues(row, DataRowVersion.Current, columns, writer);
                        break;
                    case DataRowState.Modified:
                        WriteRowValues(row, DataRowVersion.Original, columns, writer);
                        WriteRowValues(row, DataRowVersion.Current, columns, writer);
                        break;
                    case DataRowState.Deleted:
                        WriteRowValues(row, DataRowVersion.Original, columns, writer);
                        break;
                    case DataRowState.Detached:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows written by WriteTableRows so that each row ends up in its written
        /// state, with the original values in place where the state has them.
        /// </summary>
        internal static void ReadTableRows(DataTable table, BinaryReader reader)
        {
            int rowCount = reader.ReadInt32();
            DataColumnCollection columns = table.Columns;
            object[] values = new object[columns.Count];
            for (int i = 0; i < rowCount; i++)
            {
                DataRowState state = (DataRowState)reader.ReadInt32();
                if (state == DataRowState.Added)
                {
                    table.Rows.Add(ReadRowValues(values, columns, reader));
                }
                else
                {
                    // Rows other than Added are first added with their original values and then
                    // accepted, so those values become the row's original version.
                    DataRow row = table.NewRow();
                    row.ItemArray = ReadRowValues(values, columns, reader);
                    table.Rows.Add(row);
                    row.AcceptChanges();
                    if (state == DataRowState.Modified)
                    {
                        // Assigning the second set of values after AcceptChanges makes the row
                        // Modified, with both versions as written.
                        row.ItemArray = ReadRowValues(values, columns, reader);
                    }
                    else if (state == DataRowState.Deleted)
                    {
                        // Delete on an accepted row keeps it in the table as Deleted, with its
                        // original values.
                        row.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the columns whose value is not null or DBNull, each as its column index then
        /// its value, and ends with an end marker. Example: with 3 columns holding 5, DBNull and
        /// "a", the output is byte 0, Int32 5, byte 2, string "a", byte 255.
        /// </summary>
        private static void WriteRowValues(DataRow row, DataRowVersion version, DataColumnCollection columns, BinaryWriter writer)
        {
            int count = columns.Count;
            // With 255 columns or fewer, indexes 0 to 254 fit in a byte and can never equal the
            // 255 end marker; larger tables use Int32 indexes and -1. ReadRowValues makes the same
            // choice from its own column count, so both tables need the same number of columns.
            bool byteIndex = count <= EndMarkerByte;
            for (int i = 0; i < count; i++)
            {
                DataColumn column = columns[i];
                object value = row[column, version];
                if (value != null && !(value is DBNull))
                {
                    if (byteIndex)
                    {
                        writer.Write((byte)i);
                    }
                    else
                    {
                        writer.Write(i);
                    }
                    Type type = column.DataType;
                    if (type == typeof(int))
                    {
                        writer.Write((int)value);
                    }
                    else if (type == typeof(string))
                    {
                        writer.Write((string)value);
                    }
                    else if (type == typeof(double))
                    {
                        writer.Write((double)value);
                    }
                    else if (type == typeof(DateTime))
                    {
                        // Only the Ticks are stored; the reader builds the value back with the
                        // ticks constructor.
                        writer.Write(((DateTime)value).Ticks);
                    }
                    else if (type == typeof(bool))
                    {
                        writer.Write((bool)value);
                    }
                    else if (type == typeof(byte))
                    {
                        writer.Write((byte)value);
                    }
                    else if (type == typeof(char))
                    {
                        writer.Write((char)value);
                    }
                    else if (type == typeof(decimal))
                    {
                        writer.Write((decimal)value);
                    }
                    else if (type == typeof(short))
                    {
                        writer.Write((short)value);
                    }
                    else if (type == typeof(long))
                    {
                        writer.Write((long)value);
                    }
                    else if (type == typeof(float))
                    {
                        writer.Write((float)value);
                    }
                    else if (type == typeof(sbyte))
                    {
                        writer.Write((sbyte)value);
                    }
                    else if (type == typeof(TimeSpan))
                    {
                        writer.Write(((TimeSpan)value).Ticks);
                    }
                    else if (type == typeof(ushort))
                    {
                        writer.Write((ushort)value);
                    }
                    else if (type == typeof(uint))
                    {
                        writer.Write((uint)value);
                    }
                    else if (type == typeof(ulong))
                    {
                        writer.Write((ulong)value);
                    }
                    else if (type == typeof(byte[]))
                    {
                        // Byte arrays carry an Int32 length prefix so the reader knows how many
                        // bytes to take.
                        byte[] bytes = (byte[])value;
                        writer.Write(bytes.Length);
                        writer.Write(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        // Other types are stored as their ToString text; ReadRowValues turns it
                        // back through a constructor on the column type that takes one string, or
                        // keeps it as a string.
                        writer.Write(value.ToString());
                    }
                }
            }
            if (byteIndex)
            {
                writer.Write(EndMarkerByte);
            }
            else
            {
                writer.Write(EndMarkerInt);
            }
        }

        /// <summary>
        /// Fills values, indexed by column, from one row written by WriteRowValues, and returns
        /// that same array. The type branches must stay in step with the writer's, because each
        /// value is read by its column's DataType.
        /// </summary>
        private static object[] ReadRowValues(object[] values, DataColumnCollection columns, BinaryReader reader)
        {
            int i;
            for (i = 0; i < values.Length; i++)
            {
                values[i] = DBNull.Value;
            }
            bool byteIndex = columns.Count <= EndMarkerByte;
            while (true)
            {
                int index;
                if (byteIndex)
                {
                    byte marker = reader.ReadByte();
                    if (marker == EndMarkerByte)
                    {
                        break;
                    }
                    index = marker;
                }
                else
                {
                    index = reader.ReadInt32();
                    if (index == EndMarkerInt)
                    {
                        break;
                    }
                }
                // An index outside the columns throws here.
                Type type = columns[index].DataType;
                if (type == typeof(int))
                {
                    values[index] = reader.ReadInt32();
                }
                else if (type == typeof(string))
                {
                    values[index] = reader.ReadString();
                }
                else if (type == typeof(double))
                {
                    values[index] = reader.ReadDouble();
                }
                else if (type == typeof(DateTime))
                {
                    values[index] = new DateTime(reader.ReadInt64());
                }
                else if (type == typeof(bool))
                {
                    values[index] = reader.ReadBoolean();
                }
                else if (type == typeof(byte))
                {
                    values[index] = reader.ReadByte();
                }
                else if (type == typeof(char))
                {
                    values[index] = reader.ReadChar();
                }
                else if (type == typeof(decimal))
                {
                    values[index] = reader.ReadDecimal();
                }
                else if (type == typeof(short))
                {
                    values[index] = reader.ReadInt16();
                }
                else if (type == typeof(long))
                {
                    values[index] = reader.ReadInt64();
                }
                else if (type == typeof(float))
                {
                    values[index] = reader.ReadSingle();
                }
                else if (type == typeof(sbyte))
                {
                    values[index] = reader.ReadSByte();
                }
                else if (type == typeof(TimeSpan))
                {
                    values[index] = new TimeSpan(reader.ReadInt64());
                }
                else if (type == typeof(ushort))
                {
                    values[index] = reader.ReadUInt16();
                }
                else if (type == typeof(uint))
                {
                    values[index] = reader.ReadUInt32();
                }
                else if (type == typeof(ulong))
                {
                    values[index] = reader.ReadUInt64();
                }
                else if (type == typeof(byte[]))
                {
                    values[index] = reader.ReadBytes(reader.ReadInt32());
                }
                else
                {
                    string text = reader.ReadString();
                    Type columnType = type;
                    ConstructorInfo constructor = columnType.GetConstructor(new Type[]
					{typeof(string)});
                    if (constructor != null)
                    {
                        values[index] = constructor.Invoke(new object[] {text});
                    }
                    else
                    {
                        values[index] = text;
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Writes a one-byte SerializedKind tag, then the value in the same form ReadObject expects
        /// for that tag. Types are matched exactly with GetType, so derived types and other array
        /// types take the custom path at the end.
        /// </summary>
        internal static void WriteObject(object value, BinaryWriter writer)
        {
            if (value == null)
            {
                writer.Write((byte)SerializedKind.Null);
                return;
            }
            Type type = value.GetType();
            if (type == typeof(DBNull))
            {
                writer.Write((byte)SerializedKind.DBNull);
                return;
            }
            if (type == typeof(int))
            {
                writer.Write((byte)SerializedKind.Int32);
                writer.Write((int)value);
                return;
            }
            if (type == typeof(string))
            {
                writer.Write((byte)SerializedKind.String);
                writer.Write((string)value);
                return;
            }
            if (type == typeof(double))
            {
                writer.Write((byte)SerializedKind.Double);
                writer.Write((double)value);
                return;
            }
            if (type == typeof(DateTime))
            {
                writer.Write((byte)SerializedKind.DateTime);
                writer.Write(((DateTime)value).Ticks);
                return;
            }
            if (type == typeof(bool))
            {
                writer.Write((byte)SerializedKind.Boolean);
                writer.Write((bool)value);
                return;
            }
            if (type == typeof(byte))
            {
                writer.Write((byte)SerializedKind.Byte);
                writer.Write((byte)value);
                return;
            }
            if (type == typeof(char))
            {
                writer.Write((byte)SerializedKind.Char);
                writer.Write((char)value);
                return;
            }
            if (type == typeof(decimal))
            {
                writer.Write((byte)SerializedKind.Decimal);
                writer.Write((decimal)value);
                return;
            }
            if (type == typeof(short))
            {
                writer.Write((byte)SerializedKind.Int16);
                writer.Write((short)value);
                return;
            }
            if (type == typeof(long))
            {
                writer.Write((byte)SerializedKind.Int64);
                writer.Write((long)value);
                return;
            }
            if (type == typeof(float))
            {
                writer.Write((byte)SerializedKind.Single);
                writer.Write((float)value);
                return;
            }
            if (type == typeof(sbyte))
            {
                writer.Write((byte)SerializedKind.SByte);
                writer.Write((sbyte)value);
                return;
            }
            if (type == typeof(TimeSpan))
            {
                writer.Write((byte)SerializedKind.TimeSpan);
                writer.Write(((TimeSpan)value).Ticks);
                return;
            }
            if (type == typeof(ushort))
            {
                writer.Write((byte)SerializedKind.UInt16);
                writer.Write((ushort)value);
                return;
            }
            if (type == typeof(uint))
            {
                writer.Write((byte)SerializedKind.UInt32);
                writer.Write((uint)value);
                return;
            }
            if (type == typeof(ulong))
            {
                writer.Write((byte)SerializedKind.UInt64);
                writer.Write((ulong)value);
                return;
            }
            if (type == typeof(byte[]))
            {
                writer.Write((byte)SerializedKind.ByteArray);
                byte[] bytes = (byte[])value;
                writer.Write(bytes.Length);
                writer.Write(bytes, 0, bytes.Length);
                return;
            }
            // Each element is written with its own tag through a recursive call, so nested object
            // arrays and nulls inside the array are kept.
            if (type == typeof(object[]))
            {
                writer.Write((byte)SerializedKind.ObjectArray);
                Array array = (Array)value;
                writer.Write(array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    WriteObject(array.GetValue(i), writer);
                }
                return;
            }
            // Elements are written as raw Int32 values without tags, since they all share one
            // type.
            if (type == typeof(int[]))
            {
                writer.Write((byte)SerializedKind.Int32Array);
                int[] numbers = (int[])value;
                writer.Write(numbers.Length);
                for (int i = 0; i < numbers.Length; i++)
                {
                    writer.Write(numbers[i]);
                }
                return;
            }
            // Any other type is written as its assembly-qualified type name followed by its ToString text.
            // Reading it back needs Type.GetType to resolve that name, which throws if it cannot
            // be resolved, and it also needs a constructor taking one string; without that
            // constructor the text is returned instead.
            writer.Write((byte)SerializedKind.CustomObject);
            writer.Write(type.AssemblyQualifiedName);
            writer.Write(value.ToString());
        }

        /// <summary>
        /// Reads one value written by WriteObject, choosing how to read from the leading tag byte.
        /// </summary>
        internal static object ReadObject(BinaryReader reader)
        {
            switch ((SerializedKind)reader.ReadByte())
            {
                case SerializedKind.Null:
                    return null;
                case SerializedKind.DBNull:
                    return DBNull.Value;
                case SerializedKind.Int32:
                    return reader.ReadInt32();
                case SerializedKind.String:
                    return reader.ReadString();
                case SerializedKind.Double:
                    return reader.ReadDouble();
                case SerializedKind.DateTime:
                    return new DateTime(reader.ReadInt64());
                case SerializedKind.Boolean:
                    return reader.ReadBoolean();
                case SerializedKind.Byte:
                    return reader.ReadByte();
                case SerializedKind.Char:
                    return reader.ReadChar();
                case SerializedKind.Decimal:
                    return reader.ReadDecimal();
                case SerializedKind.Int16:
                    return reader.ReadInt16();
                case SerializedKind.Int64:
                    return reader.ReadInt64();
                case SerializedKind.Single:
                    return reader.ReadSingle();
                case SerializedKind.SByte:
                    return reader.ReadSByte();
                case SerializedKind.TimeSpan:
                    return new TimeSpan(reader.ReadInt64());
                case SerializedKind.UInt16:
                    return reader.ReadUInt16();
                case SerializedKind.UInt32:
                    return reader.ReadUInt32();
                case SerializedKind.UInt64:
                    return reader.ReadUInt64();
                case SerializedKind.ByteArray:
                    return reader.ReadBytes(reader.ReadInt32());
                // Array.CreateInstance with typeof(object) gives an object[], the same type
                // WriteObject matched.
                case SerializedKind.ObjectArray:
                    {
                        int length = reader.ReadInt32();
                        Array array = Array.CreateInstance(typeof(object), length);
                        for (int i = 0; i < length; i++)
                        {
                            array.SetValue(ReadObject(reader), i);
                        }
                        return array;
                    }
                case SerializedKind.Int32Array:
                    {
                        int length = reader.ReadInt32();
                        int[] numbers = (int[])System.Array.CreateInstance(typeof(int), length);
                        for (int i = 0; i < length; i++)
                        {
                            numbers[i] = reader.ReadInt32();
                        }
                        return numbers;
                    }
                case SerializedKind.CustomObject:
                    {
                        string typeName = reader.ReadString();
                        // Passing true makes an unknown type name throw rather than return null;
                        // the name is matched with case.
                        Type type = Type.GetType(typeName, true, false);
                        string text = reader.ReadString();
                        ConstructorInfo constructor = type.GetConstructor(new Type[]
						{typeof(string)});
                        if (constructor != null)
                        {
                            return constructor.Invoke(new object[] {text});
                        }
                        return text;
                    }
                // A tag byte outside the known kinds gives null, and none of its payload is read.
                default:
                    return null;
            }
        }
        #endregion

        /// <summary>
        /// Each kind's byte value is its position in this list, starting at 0, and that byte is
        /// what is stored; moving or inserting a member changes how data that is already stored is
        /// read.
        /// </summary>
        private enum SerializedKind : byte
        {
            Null,
            DBNull,
            Int32,
            String,
            Double,
            DateTime,
            Boolean,
            Byte,
            Char,
            Decimal,
            Int16,
            Int64,
            Single,
            SByte,
            TimeSpan,
            UInt16,
            UInt32,
            UInt64,
            ByteArray,
            ObjectArray,
            Int32Array,
            CustomObject
        }

        private const byte EndMarkerByte = 255;

        private const int EndMarkerInt = -1;

        /// <summary>
        /// Used only inside the lock in CreateTempFilePath.
        /// </summary>
        private static Random TempNameRandom = new Random();

        private SessionStateInterop()
        {
        }
    }
}
