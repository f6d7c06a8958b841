/*
 * Holds raw BIFF records, each one either read from a stream with its CONTINUE follow-ups or
 * inserted as an internal record, and writes all of them back on Save. OpaqueParser shares the
 * _currentIndex cursor, moving it with NextRecord and removing consumed records with DeleteRecord.
 * Both delete methods also drop the CONTINUE records linked to a record, so a record and its
 * continuations leave together. Add splits large buffers into chunks and inserts them before a
 * link record, which GetNextIndex finds by reference and remembers in _used.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.ZenraFen
{
    class OpaqueRecordList : Collection<OpaqueRecord>
    {
        List<OpaqueRecord> _used; // records already used as insertion links
        /// <summary>
        /// The cursor may equal Count after NextRecord, in which case CurrentRecord is null.
        /// OpaqueParser also changes it directly after RemoveAt.
        /// </summary>
        internal int _currentIndex;

        internal OpaqueRecordList()
        {
            _used = new List<OpaqueRecord>();
        }

        public new OpaqueRecord this[int index]
        {
            get { return base[index]; }
            set { base[index] = value; }
        }

        internal void Read(BiffReader br)
        {
            Read(br, int.MaxValue);
        }

        /// <summary>
        /// Adds the current record, then up to maxContinue CONTINUE records that follow it. If a
        /// BOF comes next, the record just added and the one before it (if any) are removed, and
        /// the reader skips to EOF. For example, with Count 1 only that record is removed.
        /// </summary>
        internal void Read(BiffReader br, int maxContinue)
        {
            Add(new OpaqueRecord(br));
            if (br.PeekCode() == BiffCode.BOF)
            {
                // fix wrong MsoDrawingGroup detected before BOF
                var s = Math.Max(0, Count - 2);
                RemoveAt(s);
                if (s < Count)
                    RemoveAt(s);
                while (br.Code != BiffCode.EOF)
                {
                    br.Read();
                }
                return;
            }

            int i = 0;
            while (br.PeekCode() == BiffCode.CONTINUE)
            {
                br.Read();
                Add(new OpaqueRecord(br));
                i++;
                if (i >= maxContinue)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Writes every record in list order, then removes the internal ones, so after a save only
        /// records read from the file remain.
        /// </summary>
        internal void Save(BiffWriter bw)
        {
            foreach (OpaqueRecord v in this)
            {
                bw.Open(v.Code);
                bw.Write(v.Buffer);
                bw.Close();
            }

            for (int i = 0; i < Count; )
            {
                if (this[i].Internal)
                {
                    RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        internal OpaqueRecord CurrentRecord
        {
            get
            {
                if (_currentIndex < 0 || _currentIndex >= Count) return null;
                return this[_currentIndex];
            }
        }

        internal OpaqueRecord PeekNextRecord
        {
            get
            {
                if (_currentIndex + 1 >= Count) return null;
                return this[_currentIndex + 1];
            }
        }

        /// <summary>
        /// May move past the last record, returning null.
        /// </summary>
        internal OpaqueRecord NextRecord()
        {
            _currentIndex++;
            return CurrentRecord;
        }

        /// <summary>
        /// Removes the record at index and the CONTINUE records right after it, then clamps the
        /// cursor to the last index. [TXO, CONT, CONT, X] with index 0 becomes [X].
        /// </summary>
        internal void DeleteRecord(int index)
        {
            RemoveAt(index);
            while (index < base.Count && this[index].Code == BiffCode.CONTINUE)
            {
                RemoveAt(index);
            }
            if (_currentIndex >= Count)
            {
                _currentIndex = Count - 1;
            }
        }

        /// <summary>
        /// Walks back from the cursor. It drops the later record of each adjacent MSODRAWINGGROUP
        /// or MSODRAWINGEX pair, and CONTINUE records, except a CONTINUE whose first four bytes
        /// mark the OBJ or TXO after it. The walk stops at the first other record, which is
        /// removed. The cursor is left on that index, and the record that slid into place is
        /// returned.
        /// </summary>
        internal OpaqueRecord DeleteRecord()
        {
            int index = this._currentIndex;
            for (; index > 0; index--)
            {
                if (index > 0
                    && (this[index].Code == BiffCode.MSODRAWINGGROUP && this[index - 1].Code == BiffCode.MSODRAWINGGROUP
                        || this[index].Code == BiffCode.MSODRAWINGEX && this[index - 1].Code == BiffCode.MSODRAWINGEX
                        ))
                {
                    RemoveAt(index);
                    continue;
                }
                if (this[index].Code == BiffCode.CONTINUE && index + 1 < Count && this[index].Buffer.Length >= 4)
                {
                    var buf = this[index].Buffer;
                    var opt = (uint)((buf[3] << 24) + (buf[2] << 16) + (buf[1] << 8) + buf[0]);
                    if (this[index + 1].Code == BiffCode.OBJ && opt == 0xF004000F
                        || (this[index + 1].Code == BiffCode.TXO && opt == 0xF00D0000))
                    {
                        break;
                    }
                }
                if (this[index].Code != BiffCode.CONTINUE)
                {
                    break;
                }
                RemoveAt(index);
            }
            _currentIndex = index;
            RemoveAt(_currentIndex);
            return CurrentRecord;
        }

        /// <summary>
        /// Finds linkRecord by reference and returns its index, marking it used. Returns Count when
        /// linkRecord is null or absent, so the insert becomes an append.
        /// </summary>
        internal int GetNextIndex(OpaqueRecord linkRecord)
        {
            int c = Count;
            if (linkRecord == null)
            {
                return c;
            }
            for (int i = 0; i < c; i++)
            {
                OpaqueRecord record = this[i];
                if (!ReferenceEquals(record, linkRecord))
                {
                    continue;
                }
                if (!_used.Contains(record))
                {
                    _used.Add(record);
                }
                c = i;
                break;
            }
            return c;
        }

        /// <summary>
        /// Inserts before the first record carrying nextCode, or appends when there is none.
        /// </summary>
        internal void Add(BiffCode code, byte[] buffer, BiffCode nextCode)
        {
            OpaqueRecord record = null;
            for (int i = 0; i < Count; i++)
            {
                OpaqueRecord r = this[i];
                if (r.Code == nextCode)
                {
                    record = r;
                    break;
                }
            }
            Add(code, buffer, record);
        }

        /// <summary>
        /// Inserts at the link's index and moves the cursor there. A buffer of up to 0x2020 bytes
        /// becomes one internal record; a larger one is split into chunks. A 20000-byte MSODRAWING
        /// gives MSODRAWING 8224, CONTINUE 8224 and CONTINUE 3552. MSODRAWINGGROUP keeps its code
        /// for the first two chunks. MSODRAWINGEX keeps its code throughout, and each later chunk
        /// carries a 14-byte prefix plus at most 0x2012 data bytes.
        /// </summary>
        internal void Add(BiffCode code, byte[] buffer, OpaqueRecord linkRecord)
        {
            int index = GetNextIndex(linkRecord);
            _currentIndex = index;
            if (buffer.Length <= 0x2020)
            {
                var rec = new OpaqueRecord(code, buffer);
                Insert(index, rec);
            }
            else
            {
                int count = buffer.Length;
                while (count > 0)
                {
                    using (var ms = new MemoryStream())
                    {
                        using (var bw = new BinaryWriter(ms))
                        {
                            int size = Math.Min(0x2020, count);
                            if (count != buffer.Length && code == BiffCode.MSODRAWINGEX)
                            {
                                bw.Write((ushort)0x0866);
                                bw.Write((int)0);
                                bw.Write((int)0);
                                bw.Write((ushort)0x0000);
                                bw.Write((ushort)0x0006);
                                size = Math.Min(0x2012, count);
                            }
                            var buf = new byte[size];
                            Array.Copy(buffer, buffer.Length - count, buf, 0, buf.Length);
                            bw.Write(buf);
                            var r = new OpaqueRecord(code, ms.ToArray());
                            Insert(index, r);
                            index++;
                            if (buffer.Length - count > 0 || code != BiffCode.MSODRAWINGGROUP)
                            {
                                code = code == BiffCode.MSODRAWINGEX ? code : BiffCode.CONTINUE;
                            }
                            count -= size;
                        }
                    }
                }   
            }
        }

        /// <summary>
        /// The new list holds the same record objects; its cursor and used list start fresh.
        /// </summary>
        public object Clone()
        {
            var ret = new OpaqueRecordList();
            foreach (var record in this)
            {
                ret.Add(record);
            }
            return ret;
        }

        /// <summary>
        /// Concatenates the record at index with the CONTINUE records that follow it; index must be
        /// in range.
        /// </summary>
        public byte[] GetBuffer(int index)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                do
                {
                    var bi = this[index].Buffer;
                    ms.Write(bi, 0, bi.Length);
                    index++;
                } while (index < Count && this[index].Code == BiffCode.CONTINUE);
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// A record's code and buffer are readonly fields. Internal marks records built in code, which
    /// Save removes afterwards, and Shapes collects the shapes registered while this record was
    /// parsed.
    /// </summary>
    class OpaqueRecord
    {
        public readonly BiffCode Code;
        public readonly byte[] Buffer;
        public readonly bool Internal;
        public readonly ShapeCollection Shapes;

        internal OpaqueRecord(BiffCode code, byte[] buffer)
        {
            Internal = true;
            Code = code;
            Buffer = buffer;
            Shapes = new ShapeCollection(null);
        }

        public OpaqueRecord(BiffReader br)
        {
            Internal = false;
            Code = br.Code;
            Buffer = br.CopyBuffer();
            Shapes = new ShapeCollection(null);
        }
    }
}
