/*
 * Stores variable-length strings as one run of characters in the column's own memory. A companion
 * offsets column holds the end position of each string, so string i runs from the previous end (or
 * 0) up to its own. Read, ReadArray and Find turn indices into text and back, and Write appends a
 * string and returns its index. For columns built by the UniqueString operation, a key-to-index
 * dictionary is filled by InitDictionary on BeginWrite or Find. It lets Write return the existing
 * index for a repeated value and lets Find look values up directly. Case-insensitive keys use the
 * culture's upper-case form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
    internal partial class StringColumn : ColumnImpl
    {
        #region StringColumn

        /// <summary>
        /// Matches property text such as caseSensitive: false, culture: fr-FR. IgnoreCase also lets
        /// True or FALSE through, which bool.Parse accepts too.
        /// </summary>
        private static readonly Regex regex = new Regex(
                @"caseSensitive: (true|false),\sculture:\s(.*)", RegexOptions.IgnoreCase);

        //string dictionary
        public StringColumn(Metadata.ColumnInfo column)
            : base(column)
        {
            // These defaults are set before any parsing. Missing or unparsable property text
            // therefore leaves the column case-insensitive (the bool default) with the invariant
            // culture.
            _dict = new Dictionary<string, Int64>();
            _culture = CultureInfo.InvariantCulture;

            //dictionary is initialized, so only if the operation is UniqueString that it needs the Dictionary initialized
            _unique = Info.Operation == "UniqueString";

            // The offsets column is looked up in metadata by this column's operation and its full
            // name.
            Metadata.ColumnInfo offsetsInfo = Meta.GetColumnInfo(Info.Operation, new string[] { column.FullName });
            _offsets = Get(offsetsInfo);

            if (!string.IsNullOrEmpty(Info.OperationProperties))
            {
                // Any exception from parsing is swallowed. Because _caseSensitive is assigned
                // before the culture, a bad culture name still leaves the parsed case flag in
                // place.
                try
                {
                    Match match = regex.Match(Info.OperationProperties);
                    if (match.Success && match.Groups.Count == 3 && match.Groups[1].Success && match.Groups[2].Success)
                    {
                        _caseSensitive = bool.Parse(match.Groups[1].Value);
                        _culture = new CultureInfo(match.Groups[2].Value);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Reads every stored string and maps its key to its index. In a case-insensitive column,
        /// "abc" and "ABC" share the key "ABC", and a later index overwrites an earlier one. An
        /// empty column leaves the dictionary empty, so the scan is tried again on the next call.
        /// </summary>
        private void InitDictionary()
        {
            //only initialize the dictionary once (i.e. Keys.Count == 0)
            if (_unique && _dict.Keys.Count == 0)
            {
                BeginRead();

                for (Int64 offset = 0; offset < _offsets.Count; offset++)
                {
                    string val;
                    Read(offset, out val);

                    if (!_caseSensitive)
                        val = _culture.TextInfo.ToUpper(val);
                    _dict[val] = offset;
                }

                EndRead();
            }
        }

        public bool Unique
        {
            get
            {
                return _unique;
            }
        }

        bool _caseSensitive;
        public bool CaseSensitive
        {
            get
            {
                return _caseSensitive;
            }
        }

        private CultureInfo _culture;
        public CultureInfo Culture
        {
            get
            {
                return _culture;
            }
        }


        /// <summary>
        /// Returns the index of the first stored string equal to value, or -1 if there is none.
        /// Unique columns answer from the dictionary. Other columns scan the offsets and skip any
        /// string whose length differs before comparing characters.
        /// </summary>
        public unsafe Int64 Find(string value)
        {
            if (_unique)
            {
                InitDictionary();
                if (!_caseSensitive)
                    value = value.ToUpper();
                return _dict.ContainsKey(value)
                    ? _dict[value]
                    : -1;
            }
            
            int valueLen = value.Length;
            BeginRead();

            Int64 begin = 0;
            Int64* offsets = (Int64*)_offsets.PtrRead;

            // A case-insensitive match accepts each stored character that equals the same position
            // in either the upper-case or lower-case form. So for value "Ab", a stored "aB"
            // matches.
            string valueUpper = _caseSensitive ? null : _culture.TextInfo.ToUpper(value);
            string valueLower = _caseSensitive ? null : _culture.TextInfo.ToLower(value);
            for (Int64* offEnd = offsets + _offsets.Count; offsets < offEnd; offsets++)
            {
                // *offsets is the end of the current string and begin is the end of the previous
                // one. With ends [2, 5], the second string has length 3 and starts at character 2.
                if (*offsets - begin == valueLen)
                {
                    char* ptr = (char*)this.PtrRead + begin;
                    bool isTheStr = true;

                    if (_caseSensitive)
                    {
                        for (int idx = 0; idx < valueLen; idx++)
                        {
                            if (ptr[idx] != value[idx])
                            {
                                isTheStr = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int idx = 0; idx < valueLen; idx++)
                        {
                            if (ptr[idx] != valueLower[idx] && ptr[idx] != valueUpper[idx])
                            {
                                isTheStr = false;
                                break;
                            }
                        }
                    }
                    if (isTheStr) return offsets - (Int64*)_offsets.PtrRead;
                }
                begin = *offsets;
            }

            EndRead();
            return -1;
        }

        /// <summary>
        /// Close and Resize both lock on the instance and forward the call to the offsets column;
        /// Resize gives it the same capacity.
        /// </summary>
        public override void Close()
        {
            lock (this)
            {
                base.Close();
                if (_offsets != null) _offsets.Close();
            }
        }

        public override void Resize(Int64 capacity)
        {
            lock (this)
            {
                base.Resize(capacity);
                if (_offsets != null) _offsets.Resize(capacity);
            }
        }

        /// <summary>
        /// Index -1 reads as null. Otherwise the length comes from two neighbouring ends: with ends
        /// [2, 5], index 1 reads characters 2 to 4.
        /// </summary>
        public override string Read(Int64 offset, out string value)
        {
            if (offset == -1)
                return value = null;

            Int64 end = _offsets.Read(offset, out end);
            Int64 begin = offset == 0 ? 0 : _offsets.Read(offset - 1, out begin);

            int len = (int)(end - begin);
            char[] arr = new char[len];
            ReadArray(begin, arr, len);
            return value = new string(arr);
        }

        /// <summary>
        /// Reads count consecutive strings starting at index offset, straight from the character
        /// memory and the offsets memory, moving begin forward by each length.
        /// </summary>
        public override unsafe void ReadArray(Int64 offset, string[] buf, int count)
        {
            Int64* offsets = (Int64*)_offsets.PtrRead + offset;
            Int64 begin = offset == 0 ? 0 : offsets[-1];
            char* chars = (char*)this.PtrRead;
            for (int i = 0; i < count; i++)
            {
                int len = (int)(offsets[i] - begin);
                buf[i] = new string(chars + begin, 0, len);
                begin += len;
            }
        }

        /// <summary>
        /// Here offset is a position in filterOids, whose entries are indices into this column.
        /// Each entry is resolved on its own, and filterOids' null sentinel gives a null string.
        /// </summary>
        public override unsafe void ReadArray(ColumnImpl filterOids, Int64 offset, string[] buf, int count)
        {
            if (filterOids == null)
                ReadArray(offset, buf, count);
            else
            {
                bool allowNull = filterOids.AllowNull;
                Int64 nullValue = allowNull ? filterOids.NullValue.longValue : 0;

                Int64* oidArr = (Int64*)filterOids.PtrRead + offset;
                char* chars = (char*)PtrRead;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull && nullValue == oidArr[i])
                    {
                        buf[i] = null;
                        continue;
                    }
                    Int64* offsets = (Int64*)_offsets.PtrRead + oidArr[i];
                    Int64 begin = oidArr[i] == 0 ? 0 : offsets[-1];
                    int len = (int)(offsets[0] - begin);
                    buf[i] = new string(chars + begin, 0, len);
                }
            }
        }

        /// <summary>
        /// The offset argument is not used: the value is always appended at the index equal to the
        /// offsets Count. In a unique column, a value whose key is already present returns the
        /// existing index, so "abc" written twice yields one index. With ends [2, 5], writing "xy"
        /// stores end 7 at index 2, puts its characters at 5 and 6, and returns 2.
        /// </summary>
        public override Int64 Write(Int64 offset, string value)
        {
            string keyVal = _caseSensitive ? value : _culture.TextInfo.ToUpper(value);
            if (_unique && _dict.ContainsKey(keyVal))
                return _dict[keyVal];
            offset = _offsets.Count;

            char[] arr = value.ToCharArray();
            Int64 begin = offset > 0 ? _offsets.Read(offset - 1, out begin) : 0;
            Int64 end = begin + arr.Length;
            _offsets.Write(offset, end);
            WriteArray(begin, arr, arr.Length);
            if (_unique)
                _dict[keyVal] = offset;
            return offset;
        }

        /// <summary>
        /// Writes count strings at consecutive indices starting from offset, each one beginning
        /// where the previous one ends. The new end positions go directly into the offsets memory.
        /// </summary>
        public override unsafe void WriteArray(Int64 offset, string[] buf, int count)
        {
            Int64* offsets = (Int64*)_offsets.PtrRead + offset;
            Int64 begin = offset == 0 ? 0 : offsets[-1];
            for (int i = 0; i < count; i++)
            {
                char[] arr = buf[i].ToCharArray();
                WriteArray(begin, arr, arr.Length);
                begin += arr.Length;
                offsets[i] = begin;
            }

            // This adds to Count the part that lies past the old end. For example, Count 10 with
            // offset 8 and count 5 gives 3 and makes Count 13.
            Int64 newCount = offset + count - _offsets.Count;
            if (newCount > 0)
                _offsets.Count += newCount;
        }


        /// <summary>
        /// InitDictionary runs after both columns are open, so a unique column's dictionary is
        /// loaded before any Write checks it for duplicates.
        /// </summary>
        public override void BeginWrite()
        {
            base.BeginWrite();
            if (_offsets != null)
                _offsets.BeginWrite();
            InitDictionary();
        }

        public override void EndWrite()
        {
            base.EndWrite();
            if (_offsets != null) _offsets.EndWrite();
        }

        public override void BeginRead()
        {
            base.BeginRead();
            if (_offsets != null) _offsets.BeginRead();
        }

        public override void EndRead()
        {
            base.EndRead();
            if (_offsets != null) _offsets.EndRead();
        }

        #endregion

        #region Copy

        /// <summary>
        /// Builds a new string column that holds, for each index read from oids in order, the
        /// string at that index. The work runs in chunks of 100000 entries. The sources are opened
        /// for reading and the result for writing, then all are closed in reverse order.
        /// </summary>
        public ColumnImpl GetFilteredColumn(ColumnImpl oids, string resultName)
        {
            StringColumn res = Get(oids.Meta, resultName, DisplayType, Capacity, this) as StringColumn;

            oids.BeginRead(); this.BeginRead(); res.BeginWrite();
            Int64 offset = 0;
            Int64[] oidArr = new Int64[100000];
            string[] resArr = new string[100000];
            while (offset < oids.Count)
            {
                int sz = (int)Math.Min(100000L, oids.Count - offset);
                oids.ReadArray(offset, oidArr, sz);
                for (int i = 0; i < sz; i++)
                {
                    Read(oidArr[i], out resArr[i]);
                    // Index -1 reads as null. It becomes an empty string here so that WriteArray
                    // can call ToCharArray on it.
                    if (resArr[i] == null) resArr[i] = string.Empty;
                }
                res.WriteArray(offset, resArr, sz);
                offset += sz;
            }
            res.EndWrite(); this.EndRead(); oids.EndRead();

            return res;
        }

        /// <summary>
        /// Copy the content of this object to the destination object
        /// </summary>
        /// <param name="dst">Destination object</param>
        /// <param name="offsetFrom">Offset of the first value to copy</param>
        /// <param name="offsetTo">Offset in the destination where copying starts</param>
        /// <param name="count">Number of values to copy</param>
        public virtual void CopyTo(StringColumn dst, Int64 offsetFrom, Int64 offsetTo, Int64 count)
        {
            // The count is clamped to what lies past offsetFrom. With Count 250000, offsetFrom
            // 200000 and count 100000, 50000 values are copied in one chunk.
            count = Math.Min(count, Count - offsetFrom);
            BeginRead(); dst.BeginWrite();

            string[] vals = new string[100000];

            Int64 cnt = 0;
            while (cnt < count)
            {
                int sz = (int)Math.Min(100000L, count - cnt);
                this.ReadArray(offsetFrom + cnt, vals, sz);
                dst.WriteArray(offsetTo + cnt, vals, sz);
                cnt += sz;
            }
            dst.EndWrite(); EndRead();
        }

        #endregion
    }
}
