using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

namespace C1.DataEngine
{
    /// <summary>
    /// Column of strings stored as one packed char array plus a companion offsets column holding,
    /// per row, the end position of that row's text. For example, "ab" and "c" give chars "abc" and
    /// offsets 2, 3.
    /// </summary>
    internal partial class StringColumn : ColumnImpl
    {
        private Dictionary<string, long> _dict;
#if REPEATED_MEMBER
        private bool _caseSensitive;
#endif
#if REPEATED_MEMBER
        private bool _unique;
#endif

        private ColumnImpl _offsets;
#if REPEATED_MEMBER
        private CultureInfo _culture;
#endif

        /// <summary>
        /// Parses the operation properties, such as "caseSensitive: true, culture: en-US". The
        /// match ignores case.
        /// </summary>
#if REPEATED_MEMBER
        static Regex regex = new Regex(@"caseSensitive: (true|false),\sculture:\s(.*)", RegexOptions.IgnoreCase);
#endif

        /// <summary>
        /// Defaults are case-insensitive with the invariant culture. A column whose operation is
        /// "UniqueString" deduplicates on write.
        /// </summary>
#if REPEATED_MEMBER
        public StringColumn(Metadata.ColumnInfo column)
            : base(column)
        {
            _dict = new Dictionary<string, Int64>();
            _culture = CultureInfo.InvariantCulture;
            _unique = (Info.Operation == "UniqueString");

            var oi = Meta.GetColumnInfo(Info.Operation, new string[] { column.FullName });
            // The offsets column is looked up through the same operation name with this column as
            // its source.
            _offsets = Get(oi);

            if (!string.IsNullOrEmpty(Info.OperationProperties))
            {
                // Malformed properties or an unknown culture name are swallowed. The defaults then
                // stay in force.
                try
                {
                    var m = regex.Match(Info.OperationProperties);
                    if (m.Success && m.Groups.Count == 3)
                    {
                        if (m.Groups[1].Success && m.Groups[2].Success)
                        {
                            _caseSensitive = Boolean.Parse(m.Groups[1].Value);
                            _culture = new CultureInfo(m.Groups[2].Value);
                        }
                    }
                }
                catch
                {

                }
            }
        }
#endif

        /// <summary>
        /// Builds the lookup lazily, only for unique columns and only while it is empty. A
        /// case-insensitive key is the text upper-cased in the column culture. If two rows share a
        /// key, the later row index wins.
        /// </summary>
#if REPEATED_MEMBER
        private void InitDictionary()
        {
            if (!_unique) return;
            if (_dict.Keys.Count == 0)
            {
                BeginRead();

                for (long i = 0; i < _offsets.Count; i++)
                {
                    string s;
                    s = Read(i, out s);
                    if (!_caseSensitive) s = s.ToUpper(_culture);
                    _dict[s] = i;
                }

                EndRead();
            }
        }
#endif

#if REPEATED_MEMBER
        public bool Unique { get { return _unique; } }
#endif

#if REPEATED_MEMBER
        public bool CaseSensitive { get { return _caseSensitive; } }
#endif

#if REPEATED_MEMBER
        public CultureInfo Culture { get { return _culture; } }
#endif

        /// <summary>
        /// Returns the row index of the first match, or -1. Unique columns answer from the
        /// dictionary. Others scan every row, comparing lengths first and then characters.
        /// </summary>
#if REPEATED_MEMBER
        public long Find(string value)
        {
            if (_unique)
            {
                InitDictionary();

                if (!_caseSensitive) value = value.ToUpper(_culture);

                if (!_dict.ContainsKey(value))
                    return -1;

                return _dict[(string)value];
            }
            else
            {
                int vlen = value.Length;
                BeginRead();

                long i = 0;
                // Case-insensitive scanning accepts each char if it equals either the upper or the
                // lower form of the sought char in the column culture.
                string vUpper = _caseSensitive ? null : value.ToUpper(_culture);
                string vLower = _caseSensitive ? null : value.ToLower(_culture);

                unsafe
                {
                    long* offsets = (long*)_offsets.PtrRead;
                    long* p = offsets;
                    long* max = p + _offsets.Count;

                    while (p < max)
                    {
                        // The row length is its end offset minus the previous row's end. Here i
                        // tracks that previous end, starting at 0.
                        if (*p - i == vlen)
                        {
                            // Offsets count chars, so the byte address is twice the offset.
                            char* s = (char*)(PtrRead + i * 2);
                            bool f = true;

                            if (_caseSensitive)
                            {
                                for (int z = 0; z < vlen; z++)
                                {
                                    if (s[z] != value[z])
                                    {
                                        f = false;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                for (int z = 0; z < vlen; z++)
                                {
                                    if (s[z] != vLower[z] && s[z] != vUpper[z])
                                    {
                                        f = false;
                                        break;
                                    }
                                }
                            }

                            if (f)
                            {
                                EndRead();
                                // Distance from the start of the offsets array is the row index.
                                return p - offsets;
                            }
                        }

                        i = *p;
                        p++;
                    }
                }

                EndRead();
                return -1;
            }
        }
#endif

        /// <summary>
        /// Closes the offsets column together with the chars, under the same lock.
        /// </summary>
#if REPEATED_MEMBER
        public override void Close()
        {
            lock (this)
            {                
                base.Close();
                
                if (_offsets != null)
                    _offsets.Close();                
            }
        }
#endif

        /// <summary>
        /// The offsets column is resized with the same capacity value as the chars.
        /// </summary>
#if REPEATED_MEMBER
        public override void Resize(long capacity)
        {
            lock (this)
            {
                base.Resize(capacity);
                if (_offsets != null)
                {
                    _offsets.Resize(capacity);
                }
            }
        }
#endif

        /// <summary>
        /// Row -1 reads as null. Row 0 starts at char 0; any other row starts at the previous row's
        /// end offset.
        /// </summary>
#if REPEATED_MEMBER
        public override string Read(Int64 offset, out string value)
        {
            if (offset == -1)
                return (value = null);

            Int64 i2 = _offsets.Read(offset, out i2);
            Int64 i1 = (offset == 0) ? 0 : _offsets.Read(offset - 1, out i1);
            int length = (int)(i2 - i1);

            char[] c = new char[length];
            ReadArray(i1, c, length);
            return (value = new String(c));
        }
#endif

        /// <summary>
        /// Reads count consecutive rows from offset. Each string starts where the previous one
        /// ended.
        /// </summary>
#if REPEATED_MEMBER
        public override unsafe void ReadArray(long offset, string[] buf, int count)
        {
            long* poff = (long*)(_offsets.PtrRead + offset * 8);
            long i1 = offset == 0 ? 0 : *(poff - 1);

            char* p = (char*)PtrRead;

            for (int i = 0; i < count; i++)
            {
                int length = (int)(*poff - i1);
                buf[i] = new string(p + i1, 0, length);
                i1 += length;
                poff++;
            }
        }
#endif

        /// <summary>
        /// Reads rows through an index column. An index equal to the filter's null value yields
        /// null, and that entry's index is still consumed from poids.
        /// </summary>
#if REPEATED_MEMBER
        public override unsafe void ReadArray(ColumnImpl filterOids, long offset, string[] buf, int count)
        {
            if (filterOids == null)
            {
                ReadArray(offset, buf, count);
                return;
            }

            bool allowNull = filterOids.AllowNull;
            long nullValue = filterOids.NullValue.longValue;

            long* poids = (long*)(filterOids.PtrRead + offset * 8);

            char* p = (char*)PtrRead;

            for (int i = 0; i < count; i++)
            {
                if (allowNull && nullValue == *poids)
                {
                    buf[i] = null;
                }
                else
                {
                    long* poff = (long*)(_offsets.PtrRead + *poids * 8);
                    long i1 = *poids == 0 ? 0 : *(poff - 1);
                    buf[i] = new string(p + i1, 0, (int)(*poff - i1));

                }
                poids++;
            }
        }
#endif

        /// <summary>
        /// Always appends at the end, whatever offset is passed. A unique column returns the
        /// existing row for an equal key (case folded per culture) instead of storing a duplicate.
        /// </summary>
#if REPEATED_MEMBER
        public override long Write(Int64 offset, string value)
        {
            string cvalue = _caseSensitive ? value : value.ToUpper(_culture);

            if (_unique && _dict.ContainsKey(cvalue))
                return _dict[cvalue];

            offset = _offsets.Count;

            char[] c = value.ToCharArray();
            
            // The new row starts at the previous row's end, or at 0 for the first row.
            Int64 i1 = (offset > 0) ? _offsets.Read(offset - 1, out i1) : 0;
            Int64 i2 = i1 + c.Length;

            _offsets.Write(offset, i2);
            WriteArray(i1, c, c.Length);

            if (_unique)
                _dict[cvalue] = offset;
            
            return offset;
        }
#endif

        /// <summary>
        /// Writes count strings starting at row offset, storing each cumulative end offset directly
        /// into the offsets memory.
        /// </summary>
#if REPEATED_MEMBER
        public override unsafe void WriteArray(long offset, string[] buf, int count)
        {
            long* poff = (long*)(_offsets.PtrRead + offset * 8);
            long i1 = offset == 0 ? 0 : *(poff - 1);

            for (int i = 0; i < count; i++)
            {
                char[] c = buf[i].ToCharArray();

                WriteArray(i1, c, c.Length);

                i1 += c.Length;
                *poff = i1;
                poff++;
            }

            long count2 = offset + count;
            if (count2 > _offsets.Count)
                _offsets.Count = count2;
        }
#endif

#if REPEATED_MEMBER
        public override void BeginWrite()
        {
            base.BeginWrite();
            if (_offsets != null)
                _offsets.BeginWrite();
            // The lookup is filled before writing, so Write can detect duplicates already stored.
            InitDictionary();
        }
#endif

#if REPEATED_MEMBER
        public override void EndWrite()
        {
            base.EndWrite();
            if (_offsets != null)
                _offsets.EndWrite();
        }
#endif

#if REPEATED_MEMBER
        public override void BeginRead()
        {
            base.BeginRead();
            if (_offsets != null)
                _offsets.BeginRead();
        }
#endif

#if REPEATED_MEMBER
        public override void EndRead()
        {
            base.EndRead();
            if (_offsets != null)
                _offsets.EndRead();
        }
#endif

        /// <summary>
        /// Copies the rows listed in oids into a new string column, in chunks of 100000. An index
        /// of -1 becomes an empty string.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnImpl GetFilteredColumn(ColumnImpl oids, string resultName)
        {
            var result = ColumnImpl.Get(oids.Meta, resultName, DisplayType, Capacity, this) as StringColumn;

            oids.BeginRead();
            BeginRead();
            result.BeginWrite();

            long i = 0;
            long[] ids = new long[100000];
            string[] buf = new string[100000];

            while (i < oids.Count)
            {
                int count = (int)Math.Min(100000, oids.Count - i);
                oids.ReadArray(i, ids, count);
                for (int j = 0; j < count; j++)
                {
                    Read(ids[j], out buf[j]);
                    if (buf[j] == null) buf[j] = string.Empty;
                }
                result.WriteArray(i, buf, count);
                i += count;
            }

            result.EndWrite();
            EndRead();
            oids.EndRead();

            return result;
        }
#endif

        /// <summary>
        /// count is clamped so it never reads past the end of this column.
        /// </summary>
#if REPEATED_MEMBER
        public virtual void CopyTo(StringColumn dst, long offsetFrom, long offsetTo, long count)
        {
            count = Math.Min(count, Count - offsetFrom);

            BeginRead();
            dst.BeginWrite();

            string[] buf = new string[100000];
            long i = 0;

            while (i < count)
            {
                int partCount = (int)Math.Min(100000, count - i);
                ReadArray(offsetFrom + i, buf, partCount);
                dst.WriteArray(offsetTo + i, buf, partCount);
                i += partCount;
            }

            dst.EndWrite();
            EndRead();
        }
#endif

    }
}
