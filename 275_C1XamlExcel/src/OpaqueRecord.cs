/*
 * Keeps the records of a BIFF book or sheet as raw code and byte pairs, so record types the
 * library does not parse survive a read and save round trip. OpaqueRecordList.Read appends each
 * record from a BiffReader together with the CONTINUE records after it. Save writes the records
 * back through a BiffWriter and then drops those flagged Internal. The Add overloads insert new
 * records and split large buffers into several records. A shared _currentIndex works as a cursor
 * for CurrentRecord, PeekNextRecord, NextRecord and DeleteRecord, and Add moves it to the
 * insertion point; two COM interfaces for interop are declared as well.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.IO;
using System.Collections.ObjectModel;


namespace C1.Xaml.Excel
{
    // list of "opaque" records.
    // the semantics of some operations are designed to facilitate processing
    // of MS Excel files.
    internal class OpaqueRecordList : Collection<OpaqueRecord>
    {
        // list of records used when reading/writing files
        List<OpaqueRecord> _used;

        // current record index
        internal int _currentIndex;

        // ctor
        internal OpaqueRecordList()
        {
            // _used starts empty; GetNextIndex adds each link record it finds here and nothing in
            // this class removes one, so it lasts as long as the list.
            _used = new List<OpaqueRecord>();
        }

        // make Collection a little easier to work with by
        // simplifying the indexer
        new public OpaqueRecord this[int index]
        {
            // Same behavior as the base indexer, so an out-of-range index throws
            // ArgumentOutOfRangeException.
            get { return base[index]; }
            set { base[index] = value; }
        }

        // read all records in a book or sheet
        // preserves unknown record types
        internal void Read(BiffReader br)
        {
            // int.MaxValue as the limit means every CONTINUE record that follows is taken.
            Read(br, int.MaxValue);
        }
        /// <summary>
        /// Expects the reader to be positioned on a record; maxContinue caps how many CONTINUE
        /// records are appended, and the reader is left on the last record it consumed.
        /// </summary>
        internal void Read(BiffReader br, int maxContinue)
        {
            // add the current record and all CONTINUE records
            this.Add(new OpaqueRecord(br));
            // A BOF next means a new substream begins: the two records added last are dropped and
            // the reader skips ahead.
            if (br.PeekCode() == BiffCode.BOF)
            {
                // remove last two EOF records (sheet EOF, book EOF)
                int i = Math.Max(0, this.Count - 2);
                this.RemoveAt(i);
                this.RemoveAt(i);
                // Reads and discards records until the current one is an EOF, so nothing from the
                // following substream is kept.
                while (br.Code != BiffCode.EOF)
                {
                    br.Read();
                }
            }
            else
            {
                int continueCount = 0;
                // Each CONTINUE is stored as its own record right after its parent; with
                // maxContinue of 2, two are added and a third stays unread for the caller, while 0
                // or 1 still takes one.
                while (br.PeekCode() == BiffCode.CONTINUE)
                {
                    br.Read();
                    this.Add(new OpaqueRecord(br));
                    ++continueCount;
                    if (continueCount >= maxContinue)
                    {
                        return;
                    }
                }
            }
        }

        // save all records created/read via Read() method
        internal void Save(BiffWriter bw)
        {
            // Each stored record is written separately with its own code, so a payload split into
            // CONTINUE records is written back as the same sequence.
            foreach (OpaqueRecord r in this)
            {
                bw.Open(r.Code);
                bw.Write(r.Buffer);
                bw.Close();
            }

            // remove all internal records after save
            for (int i = 0; i < this.Count; )
            {
                OpaqueRecord r = this[i];
                if (r.Internal)
                {
                    this.RemoveAt(i);
                }
                else
                {
                    i++;
                }                
            }
        }

        // get a reference to the current record
        internal OpaqueRecord CurrentRecord
        {
            get
            {
                // Returns null instead of throwing when the cursor is negative or past the end.
                return (_currentIndex < 0 || _currentIndex >= this.Count)
                    ? null : this[_currentIndex];
            }
        }

        // peek ahead into next record
        internal OpaqueRecord PeekNextRecord
        {
            get
            {
                // Null when the cursor is on the last record or beyond it.
                return (_currentIndex + 1) >= this.Count ? null : this[_currentIndex + 1];
            }
        }

        // advance to next record, return it
        internal OpaqueRecord NextRecord()
        { 
            // The cursor moves even past the end; CurrentRecord then returns null and the index
            // stays out of range until it is set again.
            _currentIndex++;
            return this.CurrentRecord;
        }

        // delete a record (needed to handle annotations easily)
        internal void DeleteRecord(int index)
        {
            // The record and every CONTINUE directly after it go together; with codes X, CONTINUE,
            // CONTINUE, Y and index 0, only Y remains.
            this.RemoveAt(index);
            while (index < this.Count)
            {
                if (this[index].Code != BiffCode.CONTINUE)
                    break;
                this.RemoveAt(index);
            }

            // preserve _currentIndex
            if (_currentIndex >= this.Count)
                _currentIndex = this.Count - 1;
        }

        /// <summary>
        /// Walks backward from the cursor, removing continuation records, and stops at the record
        /// they belong to, which is then removed as well; the cursor ends at the start of the
        /// removed run, so the record that followed becomes CurrentRecord and is returned, or null
        /// at the end.
        /// </summary>
        internal OpaqueRecord DeleteRecord()
        {
            int i = _currentIndex;
            for (; i > 0; i--)
            {
                // A drawing record preceded by one with the same code counts as a continuation of
                // it, so it is removed and the walk goes on backward.
                if ((i > 0 && this[i].Code == BiffCode.MSODRAWINGGROUP && this[i - 1].Code == BiffCode.MSODRAWINGGROUP)
                    || (i > 0 && this[i].Code == BiffCode.MSODRAWINGEX && this[i - 1].Code == BiffCode.MSODRAWINGEX))
                {
                    // consecutive drawing records are removed as well
                }
                else if (this[i].Code == BiffCode.CONTINUE && i + 1 < Count)
                {
                    byte[] buffer = this[i].Buffer;
                    // Reads the first four buffer bytes as a little-endian 32-bit value; bytes 0F
                    // 00 04 F0 give 0xF004000F.
                    UInt32 recType = ((UInt32)buffer[3] << 24) + ((UInt32)buffer[2] << 16) + ((UInt32)buffer[1] << 8) + buffer[0];
                    // A CONTINUE with the first value followed by OBJ, or with the second followed
                    // by TXO, stops the walk; that CONTINUE is the last record removed and the OBJ
                    // or TXO after it stays.
                    if (this[i + 1].Code == BiffCode.OBJ && recType == 0xF004000F)
                        break;
                    if (this[i + 1].Code == BiffCode.TXO && recType == 0xF00D0000)
                        break;
                }
                else if (this[i].Code != BiffCode.CONTINUE)
                {
                    // The first record that is neither a CONTINUE nor a repeated drawing record
                    // ends the walk and is itself removed below.
                    break;
                }
                RemoveAt(i);
            }
            _currentIndex = i;
            RemoveAt(_currentIndex);

            return this.CurrentRecord;
        }

        /// <summary>
        /// Finds linkRecord by reference and returns its index, noting it in _used; with no link,
        /// or a link not in the list, Count is returned and the new record goes at the end.
        /// </summary>
        internal int GetNextIndex(OpaqueRecord linkRecord)
        {
            int nextIndex = this.Count;

            // If we don't have record to insert in the right place, we will insert it at the end(but before EOF).
            if (linkRecord == null)
            {
                return nextIndex;
            }

            for (int i = 0; i < this.Count; i++)
            {
                OpaqueRecord r = this[i];
                if (linkRecord != null)
                {

                    if (r != linkRecord)
                    {
                        continue;
                    }
                    if (!_used.Contains(r))
                    {
                        _used.Add(r);
                    }
                    nextIndex = i;
                    break;
                }
                if (r.Code == BiffCode.BOOKEXT)
                {
                    nextIndex = i;
                    break;
                }
                else if (r.Code == BiffCode.TXO && !_used.Contains(r))
                {

                    nextIndex = i;
                    break;
                }
                else if (r.Code == BiffCode.NOTE)
                {
                    nextIndex = i;
                    break;
                }                
            }
            return nextIndex;
        }



        // Adds a specified code records list.
        internal void Add(BiffCode code, byte[] buffer, BiffCode nextCode)
        {
            OpaqueRecord r = null;
            // Inserts before the first record whose code equals nextCode; if none matches, r stays
            // null and the record is appended.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Code == nextCode)
                {
                    r = this[i];
                    break;
                }
            }
            Add(code, buffer, r);
        }

        // This method should take CODE(BiffCode), BYTE[] size and 
        // the OpaqueRecord next to which we should put new record.
        internal void Add(BiffCode code, byte[] buffer, OpaqueRecord linkRecord)
        {

            // Inserting at the link record's index pushes it one place right, so new records land
            // just before it.
            int nextIndex = GetNextIndex(linkRecord);

            // After insertion CurrentRecord is the first record inserted.
            _currentIndex = nextIndex;
            // A buffer of up to 8224 bytes is inserted as a single record.
            if (buffer.Length <= 8224)
            {
                var o = new OpaqueRecord(code, buffer);
                this.Insert(nextIndex, o);
            }
            else
            {
                int length = buffer.Length;
                // Larger buffers are cut into pieces; 20000 bytes of an ordinary code give 8224,
                // 8224 and 3552 bytes, the first under the given code and the rest as CONTINUE.
                while (length > 0)
                {
                    using (MemoryStream excelMemoryStream = new MemoryStream())
                    {
                        using (BinaryWriter wr = new BinaryWriter(excelMemoryStream))
                        {
                            int bufferSize = Math.Min(8224, length);

                            // insert CONTINUE records header if we got MSODRAWINGEX in a few group
                            if (length != buffer.Length && code == BiffCode.MSODRAWINGEX)
                            {
                                wr.Write((ushort)0x0866);
                                wr.Write((UInt32)0);     //--- optional
                                wr.Write((UInt32)0);     //--- optional
                                wr.Write((UInt16)0);    //--- shape
                                wr.Write((UInt16)0x0006); //--- group
                                bufferSize = Math.Min(8210, length);
                            }

                            // copy buffer into records portions
                            byte[] newbuffer = new byte[bufferSize];
                            // buffer.Length - length is the count already consumed, so each piece
                            // starts where the previous one ended.
                            Array.Copy(buffer, buffer.Length - length, newbuffer, 0, newbuffer.Length);
                            wr.Write(newbuffer);

                            var o = new OpaqueRecord(code, excelMemoryStream.ToArray());
                            this.Insert(nextIndex, o);
                            // Advancing nextIndex keeps the pieces in order ahead of the link
                            // record.
                            nextIndex++;

                            // Chooses the next piece's code: length is reduced only afterwards, so
                            // for MSODRAWINGGROUP the test fails on the first pass and the first
                            // two pieces keep that code; other codes switch to CONTINUE after the
                            // first piece, except MSODRAWINGEX, which every piece keeps.
                            if ((buffer.Length - length) > 0 || code != BiffCode.MSODRAWINGGROUP)
                            {
                                code = code !=BiffCode.MSODRAWINGEX ? BiffCode.CONTINUE : code;
                            }
                            
                            length -= bufferSize;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Copies the record references into a new list, so the OpaqueRecord objects are shared;
        /// the copy gets a cursor of 0 and an empty _used.
        /// </summary>
        public object Clone()
        {
            OpaqueRecordList l = new OpaqueRecordList();
            foreach(OpaqueRecord r in this)
            {
                l.Add(r);
            }
            return l;
        }

        /// <summary>
        /// Joins the buffer at index with those of the CONTINUE records right after it; an
        /// 8224-byte record followed by a 100-byte CONTINUE yields 8324 bytes. The first record is
        /// read unconditionally, so index must be valid.
        /// </summary>
        public byte[] GetBuffer(int index)
        {
            byte[] result;
            using (MemoryStream excelMemoryStream = new MemoryStream())
            {
                do
                {
                    byte[] buffer = this[index].Buffer;
                    excelMemoryStream.Write(buffer, 0, buffer.Length);
                    index++;
                } while (index < this.Count && this[index].Code == BiffCode.CONTINUE);
                result = excelMemoryStream.ToArray();
            }
            return result;
        }
    }

    // represents any record in a BIFF file
    // allows the library to preserve unknown record types
    internal class OpaqueRecord
    {
        // read/write record code
        public readonly BiffCode Code;

        // record data (for one or more records)
        public readonly byte[] Buffer;

        // true if the record was created by the library rather than read from a file
        public readonly bool Internal;

        /// <summary>
        /// Each constructor assigns a new ShapeCollection created with a null argument.
        /// </summary>
        public readonly ShapeCollection Shapes;

        /// <summary>
        /// For records built in memory; Internal is true, so Save removes the record after writing
        /// it, and the buffer array is stored as given, not copied.
        /// </summary>
        internal OpaqueRecord(BiffCode code, byte[] buffer)
        {
            this.Internal = true;
            this.Code = code;
            this.Buffer = buffer;
            this.Shapes = new ShapeCollection(null);
        }

        /// <summary>
        /// Takes the code and a buffer copy of the reader's current record; Internal is false, so
        /// the record stays in the list after Save.
        /// </summary>
        public OpaqueRecord(BiffReader br)
        {
            this.Internal = false;
            this.Code = br.Code;
            this.Buffer = br.CopyBuffer();
            this.Shapes = new ShapeCollection(null);
        }
    }

    // some COM interfaces that were not defined
    // (or not accessible) in .NET
    [Guid("0000000a-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    internal interface ILockBytes
    {
        /// <summary>
        /// With ComImport and InterfaceIsIUnknown, the declaration order of these methods maps them
        /// to vtable slots, so adding, removing or reordering one sends calls to the wrong native
        /// method.
        /// </summary>
        void ReadAt([In, MarshalAs(UnmanagedType.U8)] long ulOffset, [Out] IntPtr pv, [In, MarshalAs(UnmanagedType.U4)] int cb, out int pcbRead);
        void WriteAt([In, MarshalAs(UnmanagedType.U8)] long ulOffset, IntPtr pv, [In, MarshalAs(UnmanagedType.U4)] int cb, out int pcbWritten);
        void Flush();
        void SetSize([In, MarshalAs(UnmanagedType.U8)] long cb);
        void LockRegion([In, MarshalAs(UnmanagedType.U8)] long libOffset, [In, MarshalAs(UnmanagedType.U8)] long cb, [In, MarshalAs(UnmanagedType.U4)] int dwLockType);
        void UnlockRegion([In, MarshalAs(UnmanagedType.U8)] long libOffset, [In, MarshalAs(UnmanagedType.U8)] long cb, [In, MarshalAs(UnmanagedType.U4)] int dwLockType);
        void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, [In, MarshalAs(UnmanagedType.U4)] int grfStatFlag);
    }
    /// <summary>
    /// Declaration order again maps the methods to vtable slots, so the sequence below must stay as
    /// it is.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000000b-0000-0000-C000-000000000046")]
    internal interface UCOMIStorage
    {
        // signatures with IStream
        int CreateStream(
            [MarshalAs(UnmanagedType.LPWStr)] string wcsName,
            int grfMode,
            int reserved1,
            int reserved2,
            out IStream stream);
        int OpenStream(
            [MarshalAs(UnmanagedType.LPWStr)] string wcsName,
            IntPtr reserved1,
            int grfMode,
            int reserved2,
            out IStream stream);

        int CreateStorage(
            [MarshalAs(UnmanagedType.LPWStr)] string wcsName,
            int grfMode,
            int reserved1,
            int reserved2,
            out UCOMIStorage stg);
        int OpenStorage(
            [MarshalAs(UnmanagedType.LPWStr)] string wcsName,
            IntPtr prty,
            int grfMode,
            IntPtr snbExclude,
            int reserved,
            out UCOMIStorage stg);

        int CopyTo(int ciidExclude, IntPtr rgiidExclude, IntPtr snbExclude, UCOMIStorage stg);
        int MoveElementTo(
            [MarshalAs(UnmanagedType.LPWStr)] string wcsName,
            IntPtr pstgDest,
            [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName,
            int grfFlags);
        int Commit(int grfCommitFlags);
    }
}
