using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using C1.DataEngine;
using static C1.DataEngine.Metadata;

/// <summary>
/// Class <c>StringColumn</c> provide offset readers for storage with index/offset support,
/// index storage must be a binary as long
/// source column can be be null
/// </summary>
internal class StringColumn : ColumnImpl
{
    /// <summary>
    /// Companion column of cumulative end offsets, one long per string; entry i is the char offset
    /// just past string i, so string i spans from entry i-1 (or 0) to entry i.
    /// </summary>
    internal ColumnImpl Sources;
    /// <summary>
    /// Maps each stored key to its position; used only when _unique is set. Keys are upper-cased
    /// with _culture unless _caseSensitive.
    /// </summary>
    Dictionary<string, long> indices;
    bool _unique;
    bool _caseSensitive;
    CultureInfo _culture;
    static Regex propertiesRegex;

    public StringColumn(ColumnInfo info) : base(info)
    { //file based constructor
        indices = new Dictionary<string, long>();
        _culture = CultureInfo.InvariantCulture;
        // The column is indexed only when its operation is "UniqueString"; every other operation
        // stores duplicates.
        _unique = Info.Operation == "UniqueString";
        ColumnInfo sourcesInfo = Meta.GetColumnInfo(Info.Operation, new string[] { info.FullName });
        Sources = ColumnImpl.Get(sourcesInfo);

        if (!string.IsNullOrEmpty(Info.OperationProperties))
        {
            try
            {
                // Expects text such as "caseSensitive: true, culture: en-US"; if it doesn't match,
                // or parsing throws, the defaults stay as they are: case-insensitive and invariant
                // culture.
                Match match = propertiesRegex.Match(Info.OperationProperties);
                if (match.Success && match.Groups.Count == 3 && match.Groups[1].Success && match.Groups[2].Success)
                {
                    _caseSensitive = bool.Parse(match.Groups[1].Value);
                    _culture = new CultureInfo(match.Groups[2].Value);
                }
            }
            catch { }
        }
    }

    static StringColumn()
    {
        propertiesRegex = new Regex("caseSensitive: (true|false),\\sculture:\\s(.*)", RegexOptions.IgnoreCase);
    }

    private void InitIndex()
    {
        // Built lazily and only once; a non-empty dictionary is taken as already filled from the
        // existing rows.
        if (_unique && indices.Keys.Count == 0)
        {
            BeginRead();
            for (long position = 0; position < Sources.Count; position++)
            {
                string key;
                key = Read(position, out key);
                // Keys are folded with the same culture as in Write and FindIndex, so "abc" and
                // "ABC" share one entry.
                if (!_caseSensitive)
                    key = key.ToUpper(_culture);
                // On duplicate stored values the later position wins.
                indices[key] = position;
            }
            EndRead();
        }
    }

    public bool IsIndexed
    {
        get
        {
            return _unique;
        }
    }

    public bool CaseSensitive
    {
        get
        {
            return _caseSensitive;
        }
    }

    public CultureInfo Culture
    {
        get
        {
            return _culture;
        }
    }

    /// <summary>
    /// Returns the row position of key, or -1 when absent. Indexed columns use the dictionary;
    /// others do a linear scan over the offsets.
    /// </summary>
    public unsafe long FindIndex(string key)
    {
        if (_unique)
        {
            InitIndex();

            if (!_caseSensitive)
                key = key.ToUpper(_culture);

            if (!indices.ContainsKey(key))
                return -1;
            return indices[key];
        }

        // Lengths are compared first, so only strings of equal length are compared char by char.
        int len = key.Length;
        BeginRead();
        long lastPosition = 0;
        // Case-insensitive matching accepts a char if it equals either the lower or the upper form
        // at that index, comparing one char at a time.
        string upper = _caseSensitive ? null : key.ToUpper(_culture);
        string lower = _caseSensitive ? null : key.ToLower(_culture);
        long* start = (long*)Sources.PtrRead;

        for (long* position = start; position < start + Sources.Count; position++)
        {
            if ((*position - lastPosition) == len)
            {
                // Offsets count chars, so the byte address is offset * 2.
                char* pos = (char*)((long)this.PtrRead + (long)(lastPosition * 2L));
                bool found = true;
                if (_caseSensitive)
                {
                    for (int j = 0; j < len; j++)
                    {
                        if (pos[j] != key[j])
                        {
                            found = false;
                            break;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < len; j++)
                    {
                        if (pos[j] != lower[j] && pos[j] != upper[j])
                        {
                            found = false;
                            break;
                        }
                    }
                }
                if (found)
                {
                    //if key found then return calculate relative position
                    EndRead();
                    // Pointer difference counts longs, so this is the row index.
                    return (position - start);
                }
            }
            // The end of this string is the start of the next one.
            lastPosition = *position;
        }
        EndRead();
        return -1;
    }

    #region override

    public override void Close()
    {
        lock (this)
        {
            base.Close();

            if (Sources != null)
            {
                Sources.Close();
            }
        }
    }

    public override void Resize(long value)
    {
        lock (this)
        {
            base.Resize(value);
            if (Sources != null)
            {
                Sources.Resize(value);
            }
        }
    }

    /// <summary>
    /// Get index as String, concerns Offsets mechanism
    /// </summary>
    /// <param name="index">long index. -1 gives a null value</param>
    /// <param name="value">The result String value that will be got</param>
    /// <returns>the String value that was read</returns>
    public override String Read(long index, out String value)
    {
        if (index == -1)
        {
            value = default(String);
            return value;
        }

        long offset;
        offset = Sources.Read(index, out offset);

        long prevOffset;
        // Row 0 has no previous entry; its string starts at offset 0.
        prevOffset = (index == 0) ? 0 : Sources.Read(index - 1, out prevOffset);

        // String length in chars; for example, offsets 5 and 12 give a 7-char string starting at
        // char 5.
        int offsetInt = (int)(offset - prevOffset);
        char[] res = new char[offsetInt];

        ReadArray(prevOffset, res, offsetInt);
        value = new String(res);
        return value;
    }

    public override unsafe void ReadArray(long position, string[] dest, int readLen)
    {
        long* src = (long*)((long)Sources.PtrRead + position * 8L);
        // position is a row index; the preceding entry, or 0 for row 0, gives the start offset of
        // the first string.
        long prevOffset = position == 0 ? 0 : *(src - 1);
        char* ptr = (char*)PtrRead;
        int n = 0;
        while (n < readLen)
        {
            int offset = (int)(*src - prevOffset);
            dest[n] = new String((char*)((long)ptr + prevOffset * 2L), 0, offset);
            prevOffset += offset;
            n++;
            src++;
        }
    }

    public override unsafe void ReadArray(ColumnImpl index, long position, string[] dest, int readLen)
    {
        if (index == null)
        {
            ReadArray(position, dest, readLen);
            return;
        }
        bool allowNullIdx = index.AllowNull;
        long idxNull = index.NullValue.CompareValue;
        long* src = (long*)((long)index.PtrRead + position * 8L);
        char* ptr = (char*)PtrRead;
        for (int j = 0; j < readLen; j++)
        {
            // Rows whose index equals the index column's null marker come out as null and are not
            // looked up.
            if (allowNullIdx && idxNull == *src)
            {
                dest[j] = null;
                src++;
                continue;
            }
            long* src2 = (long*)((long)Sources.PtrRead + *src * 8L);
            long prevOffset = *src == 0 ? 0 : *(src2 - 1);
            src++;
            dest[j] = new String((char*)((long)ptr + prevOffset * 2L), 0, (int)(*src2 - prevOffset));
        }
    }

    /// <summary>
    /// Write index as long with String value
    /// </summary>
    /// <param name="index">long index, replaced by the next free index</param>
    /// <param name="value">The String value that will be wriiten</param>
    /// <returns>the final long index, concerns Offsets mechanism</returns>
    public override long Write(long index, String value)
    {
        // The key is computed even when not indexed, so value must not be null whenever
        // _caseSensitive is false.
        string key = _caseSensitive ? value : value.ToUpper(_culture);
        // With a unique index, an existing equal value returns its old position and nothing is
        // appended.
        if (_unique && indices.ContainsKey(key))
            return indices[key];

        // The index argument is ignored; values are always appended at the end.
        index = Sources.Count;
        char[] chars = value.ToCharArray();

        long prevOffset;
        prevOffset = (index > 0) ? Sources.Read(index - 1, out prevOffset) : 0;
        long offset = prevOffset + chars.Length;

        // The offset is written before the chars so that Sources.Count grows to include the new
        // row.
        Sources.Write(index, offset);
        WriteArray(prevOffset, chars, chars.Length);

        if (_unique)
            indices[key] = index;
        return index;
    }

    public override unsafe void WriteArray(long position, string[] src, int writeLen)
    {
        long* dest = (long*)((long)Sources.PtrRead + position * 8L);
        long prevOffset = position == 0 ? 0 : *(dest - 1);
        long len;
        int i = 0;
        while (i < writeLen)
        {
            char[] chars = src[i].ToCharArray();
            WriteArray(prevOffset, chars, chars.Length);
            prevOffset += chars.Length;
            *dest = prevOffset;
            i++;
            dest++;
        }
        // Count grows to the new end when the rows written reach past the old Count.
        len = position + writeLen;
        if (len > Sources.Count)
        {
            Sources.Count = len;
        }
    }

    public override void BeginWrite()
    {
        base.BeginWrite();
        if (Sources != null)
            Sources.BeginWrite();
        // The index is filled after Sources is open, because InitIndex reads through it.
        InitIndex();
    }

    public override void EndWrite()
    {
        base.EndWrite();
        if (Sources != null)
            Sources.EndWrite();
    }

    public override void BeginRead()
    {
        base.BeginRead();
        if (Sources != null)
            Sources.BeginRead();
    }

    public override void EndRead()
    {
        base.EndRead();
        if (Sources != null)
            Sources.EndRead();
    }
    #endregion

    #region public methods

    /// <summary>
    /// Creates a string column from an index column, reading each value of this column at the given indices
    /// </summary>
    /// <param name="converted">index column whose values point into this column</param>
    /// <param name="resultColumn"> generated column path and name as string</param>
    public ColumnImpl CopyColumn(ColumnImpl converted, string resultColumn)
    {
        // The destination has the same display type and capacity as this column.
        StringColumn destination = Get(converted.Meta, resultColumn, this.DisplayType, this.Capacity, this) as StringColumn;
        converted.BeginRead();
        BeginRead();
        destination.BeginWrite();
        long position = 0L;
        long[] sourceBuffer = new long[100000];
        string[] buffer = new string[100000];
        while (position < converted.Count)
        {
            int length = (int)Math.Min(100000L, converted.Count - position);
            converted.ReadArray(position, sourceBuffer, length);
            for (int j = 0; j < length; j++)
            {
                // Each index read from converted is resolved to its string here; an index of -1
                // yields null.
                this.Read(sourceBuffer[j], out buffer[j]);
            }
            destination.WriteArray(position, buffer, length);
            position += length;
        }
        destination.EndWrite();
        EndRead();
        converted.EndRead();
        return destination;
    }

    /// <summary>
    /// Copy this column to  destination column from some position to another position
    /// </summary>
    /// <param name="destination">destination column with the same interface like the source one</param>
    /// <param name="srcIndex">start index in this column from which the values will be copied</param>
    /// <param name="destIndex">start index at the destination column to where the values will be copied</param>
    /// <param name="length">length of items that will be copied</param>
    public virtual void CopyTo(StringColumn destination, long srcIndex, long destIndex, long length)
    {
        // The length is clamped so reading never runs past the end of this column. Copying goes in
        // chunks of 100000 rows.
        length = Math.Min(length, this.Count - srcIndex);
        this.BeginRead();
        destination.BeginWrite();
        string[] buffer = new string[100000];
        long position = 0L;
        while (position < length)
        {
            int buflen = (int)Math.Min(100000L, length - position);
            this.ReadArray(srcIndex + position, buffer, buflen);
            destination.WriteArray(destIndex + position, buffer, buflen);
            position += buflen;
        }
        destination.EndWrite();
        this.EndRead();
    }

    #endregion
}
