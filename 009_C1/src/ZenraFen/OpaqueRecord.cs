/*
 * Keeps the BIFF records that the workbook holds as raw bytes, with a cursor used while
 * OpaqueParser consumes them and insertion logic for records added from code. A record read from a
 * file keeps its code and bytes. A record added from code is flagged Internal and removed after
 * the next Save writes it. Data longer than one record is stored as a first record followed by
 * CONTINUE records, and GetBuffer and both DeleteRecord methods treat such a run as one unit.
 */
namespace C1.ZenraFen
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;

    #region OpaqueRecordList
    /// <summary>
    /// Besides the records, it holds _currentIndex, a cursor that NextRecord, DeleteRecord and Add
    /// move, and _rctxs, the link records already used as insertion points.
    /// </summary>
    internal class OpaqueRecordList : Collection<OpaqueRecord>
    {
        private List<OpaqueRecord> _rctxs;
        internal int _currentIndex;

        internal OpaqueRecordList()
        {
            _rctxs = new List<OpaqueRecord>();
        }


        new public OpaqueRecord this[int index]
        {
            get
            {
                return ((Collection<OpaqueRecord>)this)[index];
            }
            set
            {
                ((Collection<OpaqueRecord>)this)[index] = value;
            }
        }

        internal void Read(BiffReader br)
        {
            Read(br, int.MaxValue);
        }
        /// <summary>
        /// Adds the record just read, then its following CONTINUE records, at most maxContinue of
        /// them. When a BOF follows instead, it removes the last two records and reads the embedded
        /// stream up to its EOF without keeping it.
        /// </summary>
        internal void Read(BiffReader br, int maxContinue)
        {
            base.Add(new OpaqueRecord(br));

            if (br.PeekCode() == BiffCode.BOF) //stream EOF implied
            {
                //remove last record
                int index = System.Math.Max(0, Count - 2);
                RemoveAt(index); //EOF rec
                RemoveAt(index); //last rec
                //read stream
                while (br.Code != BiffCode.EOF)
                    br.Read();
            }
            else
            {
                //read CONTINUE rec-s
                int cnt = 0;
                while (br.PeekCode() == BiffCode.CONTINUE)
                {
                    br.Read();
                    base.Add(new OpaqueRecord(br));
                    cnt++;
                    if (cnt >= maxContinue) break;
                }
            }
        }

        /// <summary>
        /// Writes each record as its own BIFF record in list order, then drops the Internal ones,
        /// so only records read from a file stay for the next save.
        /// </summary>
        internal void Save(BiffWriter bw)
        {
            foreach (OpaqueRecord rec in this)
            {
                bw.Open(rec.Code);
                bw.Write(rec.Buffer);
                bw.Close();
            }

            for (int i = 0; i < Count; )
            {
                if (this[i].Internal)
                    RemoveAt(i);
                else
                    i++;
            }
        }

        /// <summary>
        /// null when the cursor is before the start or past the end, which is what ends
        /// OpaqueParser's loop.
        /// </summary>
        internal OpaqueRecord CurrentRecord
        {
            get
            {
                if (_currentIndex < 0 || _currentIndex >= Count)
                    return null;
                return (this[_currentIndex]);
            }
        }

        /// <summary>
        /// The record after the cursor, or null when the cursor is on the last one.
        /// </summary>
        internal OpaqueRecord PeekNextRecord
        {
            get
            {
                if (_currentIndex + 1 >= Count)
                    return null;
                return (this[_currentIndex + 1]);
            }
        }
        internal OpaqueRecord NextRecord()
        {
            _currentIndex++;
            return CurrentRecord;
        }

        /// <summary>
        /// Removes the record at index and every CONTINUE record after it. The cursor is then
        /// clamped to the last record, or to -1 when the list is empty.
        /// </summary>
        internal void DeleteRecord(int index)
        {
            RemoveAt(index);
            while (index < Count)
            {
                if (this[index].Code != BiffCode.CONTINUE)
                    break;
                RemoveAt(index);
            }
            if (_currentIndex >= Count)
                _currentIndex = Count - 1;
        }

        /// <summary>
        /// Removes the current record and returns the one that moves into its place. Walking back,
        /// it first removes each CONTINUE record ahead of its owner and each record that repeats
        /// the MSODRAWINGGROUP or MSODRAWINGEX before it. It then removes the record where the walk
        /// stopped. With MSODRAWING at 5 and CONTINUE at 6 and 7, deleting at 7 removes 5 through
        /// 7.
        /// </summary>
        internal OpaqueRecord DeleteRecord()
        {
            int index = this._currentIndex;
            // if empty DrawinGroup is added to list remove that as well
            for (; index > 0; index--)
            {
                if (!(this[index].Code == BiffCode.MSODRAWINGGROUP && this[index - 1].Code == BiffCode.MSODRAWINGGROUP)
                    && !(this[index].Code == BiffCode.MSODRAWINGEX && this[index - 1].Code == BiffCode.MSODRAWINGEX))
                {
                    // A CONTINUE whose first four little-endian bytes are 4026793999 (0xF004000F)
                    // before an OBJ, or 4027383808 (0xF00D0000) before a TXO, stops the walk at
                    // itself. These are the values OpaqueParser uses to parse a CONTINUE as
                    // drawing data.
                    if (this[index].Code == BiffCode.CONTINUE && index + 1 < Count && this[index].Buffer.Length >= 4)
                    {
                        //ObjData continued
                        var data = this[index].Buffer;
                        var id = (((uint)data[3]) << 24) + (((uint)data[2]) << 16) + (((uint)data[1]) << 8) + (uint)data[0];
                        if (this[index + 1].Code == BiffCode.OBJ && id == 4026793999)
                        {
                            break;
                        }
                        if (this[index + 1].Code == BiffCode.TXO && id == 4027383808)
                        {
                            break;
                        }
                    }
                    if (this[index].Code != BiffCode.CONTINUE)
                        break;
                }
                RemoveAt(index);
            }
            this._currentIndex = index;
            RemoveAt(this._currentIndex);
            return CurrentRecord;
        }

        /// <summary>
        /// Insertion position for a record linked to linkRecord: the link record's index, which is
        /// also remembered in _rctxs. It is Count, so the record is appended, when linkRecord is
        /// null or not in the list.
        /// </summary>
        internal int GetNextIndex(OpaqueRecord linkRecord)
        {
            int pos = Count;
            if (linkRecord == null)
            {
                return pos;
            }
            for (int i = 0; i < pos; i++)
            {
                OpaqueRecord rec = this[i];
                if (linkRecord != null)
                {
                    if (rec == linkRecord)
                    {
                        if (!_rctxs.Contains(rec))
                        {
                            _rctxs.Add(rec);
                        }
                        pos = i;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                if (rec.Code == BiffCode.BOOKEXT)
                {
                    pos = i;
                    break;
                }
                if (rec.Code == BiffCode.TXO)
                {
                    if (_rctxs.Contains(rec)) // linkRecord is textbox;
                    {
                        continue;
                    }
                    else
                    {
                        pos = i;
                        break;
                    }
                }
                if (rec.Code == BiffCode.NOTE)
                {
                    pos = i;
                    break;
                }
            }
            return pos;
        }

        /// <summary>
        /// Inserts before the first record whose code is nextCode, or appends when there is none.
        /// </summary>
        internal void Add(BiffCode code, byte[] buffer, BiffCode nextCode)
        {
            OpaqueRecord next = null;
            for (int i = 0; i < Count; i++)
            {
                OpaqueRecord rec = this[i];
                if (rec.Code == nextCode)
                {
                    next = rec;
                    break;
                }
            }
            this.Add(code, buffer, next);
        }

        /// <summary>
        /// Moves the cursor to the insertion point. A buffer of up to 8224 bytes fits in one
        /// record; a longer one is split into 8224-byte chunks inserted in order. The first chunk
        /// keeps its code and later ones become CONTINUE, except that MSODRAWINGGROUP also keeps
        /// its code on the second chunk and MSODRAWINGEX keeps it on every chunk.
        /// </summary>
        internal void Add(BiffCode code, byte[] buffer, OpaqueRecord linkRecord)
        {

            int pos = GetNextIndex(linkRecord);
            _currentIndex = pos;

            //add rec
            if (buffer.Length <= 8224)
            {
                OpaqueRecord rec = new OpaqueRecord(code, buffer);
                this.Insert(pos, rec);
            }
            else
            {
                // A 20000-byte buffer with any other code gives chunks of 8224, 8224 and 3552
                // bytes.
                int len = buffer.Length;
                while (len > 0)
                {
                    using (var memory = new MemoryStream())
                    {
                        using (var writer = new System.IO.BinaryWriter(memory))
                        {
                            int c = System.Math.Min(8224, len);
                            // Each MSODRAWINGEX chunk after the first starts with a 14-byte prefix
                            // and carries 8210 data bytes, again 8224 in all.
                            if (len != buffer.Length && code == BiffCode.MSODRAWINGEX)
                            {
                                writer.Write((ushort)2150); // flags (rtHeader, 15, Recver Dec: 15 Recver Hex: 0xf Recin Dec: 134 Recin Hex: 0x86)
                                writer.Write(0); // umknown
                                writer.Write(0); // unknown
                                writer.Write((ushort)0); // ushort length = BitConverter.ToUInt16(headerAndData, 2);
                                writer.Write((ushort)6); // ushort type = BitConverter.ToUInt16(headerAndData, 4);
                                c = System.Math.Min(8210, len);
                            }
                            var data = new byte[c];
                            System.Array.Copy(buffer, buffer.Length - len, data, 0, data.Length);
                            writer.Write(data);
                            OpaqueRecord rec = new OpaqueRecord(code, memory.ToArray());
                            Insert(pos, rec);
                            ++pos;
                            // buffer.Length - len is zero only after the first chunk, which is
                            // what keeps MSODRAWINGGROUP on the second chunk.
                            if (buffer.Length - len > 0 || code != BiffCode.MSODRAWINGGROUP)
                                code = code != BiffCode.MSODRAWINGEX ? BiffCode.CONTINUE : code;
                            len -= c;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A new list holding the same record objects; its cursor starts at 0 and its set of used
        /// link records is empty.
        /// </summary>
        public object Clone()
        {
            OpaqueRecordList list = new OpaqueRecordList();
            foreach (OpaqueRecord rec in this)
            {
                list.Add(rec);
            }
            return list;
        }

        /// <summary>
        /// Concatenates the record at index with the CONTINUE records right after it, giving the
        /// full body of a continued record.
        /// </summary>
        public byte[] GetBuffer(int index)
        {
            using (var ms = new MemoryStream())
            {
                do
                {
                    var buffer = this[index].Buffer;
                    ms.Write(buffer, 0, buffer.Length);
                    index++;
                } while (index < Count && this[index].Code == BiffCode.CONTINUE);
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// One raw record: its code, its bytes, and the shapes OpaqueParser registered while parsing
    /// it.
    /// </summary>
    internal class OpaqueRecord
    {
        public readonly BiffCode Code;
        public readonly byte[] Buffer;
        /// <summary>
        /// true for records built from code and false for records read from a file; Save removes
        /// the true ones after writing them.
        /// </summary>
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
    #endregion

}
