using System;
using System.Linq;

namespace C1.DataEngine
{
  /// <summary>
  /// Array of columns as a single IColumn-derived column.
  /// </summary>
  internal partial class MultiColumn : IColumn
  {
    ColumnImpl[] _columns;
    string _name;
    BaseIndex2 _index;

    //read buffered access
    any[] _bufferAny; //mutable value

    /// <summary>
    /// Create a multi-column.
    /// </summary>
#if REPEATED_MEMBER
    public MultiColumn(ColumnImpl[] columns)
    {
      _columns = columns;

      var names = new string[columns.Length];
      for (int ii = 0; ii < names.Length; ii++)
        names[ii] = columns[ii].Name;
      // Column names joined with '#' give the combined name, for example "a#b".
      _name = String.Join("#", names);

      // An existing cached index is reused; a new one is built only when the cache has none.
      _index = ColumnCache.GetProjection(this);
      if (_index == null)
        _index = new MultiColumnIndex(this);

      // Fixed buffer of 100000 cells allocated for every multi-column.
      _bufferAny = new any[100000];
    }
#endif

#if REPEATED_MEMBER
    internal Metadata Meta 
    { 
      get 
      {
        if (_columns != null && _columns.Length != 0)
          return _columns[0].Meta;
        else return null;
      }
    }
#endif

#if REPEATED_MEMBER
    public long Size
    {
      get
      {
        if (_columns == null || _columns.Length == 0)
          return 0;
        long res = 0;
        for (int ii = 0; ii < _columns.Length; ii++)
          res += _columns[ii].Size;
        return res;
      }
    }
#endif

#if REPEATED_MEMBER
    public long Count { get 
    {
      if (_columns == null || _columns.Length == 0)
        return 0;
      // Count is the shortest column's count, so only rows present in every column are covered.
      long count = _columns[0].Count;
      for (int ii = 1; ii < _columns.Length; ii++)
      {
        if (_columns[ii].Count < count)
          count = _columns[ii].Count;
      }
      return count;
    } }
#endif

#if REPEATED_MEMBER
    public string Name { get { return _name; } }
#endif
    /// <summary>
    /// The table of the first column qualifies the whole multi-column name.
    /// </summary>
#if REPEATED_MEMBER
    public string FullName { get { return String.Format("{0}.{1}", _columns != null && _columns.Length != 0 ? _columns[0].Table : "", _name); } }
#endif

#if REPEATED_MEMBER
    public ColumnImpl[] Columns { get { return _columns; } }
#endif

    /// <summary>
    /// Rows added since the index was built, for example 1200 rows against 1000 indexed gives 200.
    /// </summary>
#if REPEATED_MEMBER
    public long UnindexedValues { get { return Count - Index.Count; } }
#endif

#if REPEATED_MEMBER
    public BaseIndex2 Index { get { return _index; } internal set { _index = value; } }
#endif
    /// <summary>
    /// Included for compatibility with integration services.
    /// </summary>
#if REPEATED_MEMBER
    public IIndex IIndex { get { return _index; } }
#endif

#if REPEATED_MEMBER
    public void BeginRead()
    {
      for (int ii = 0; ii < _columns.Length; ii++)
        _columns[ii].BeginRead();
    }
#endif

#if REPEATED_MEMBER
    public void BeginWrite()
    {
      for (int ii = 0; ii < _columns.Length; ii++)
        _columns[ii].BeginWrite();
    }
#endif

#if REPEATED_MEMBER
    public void EndRead()
    {
      for (int ii = 0; ii < _columns.Length; ii++)
        _columns[ii].EndRead();
    }
#endif

#if REPEATED_MEMBER
    public void EndWrite()
    {
      for (int ii = 0; ii < _columns.Length; ii++)
        _columns[ii].EndWrite();
    }
#endif

#if REPEATED_MEMBER
    public void Open()
    {
      for (int ii = 0; ii < _columns.Length; ii++)
      {
        if (_columns[ii] != null)
          _columns[ii].Open();
      }
    }
#endif

#if REPEATED_MEMBER
    public void Close()
    {
      for (int ii = 0; ii < _columns.Length; ii++)
      {
        if (_columns[ii] != null)
          _columns[ii].Close();
      }
    }
#endif

#if REPEATED_MEMBER
    public unsafe void CopyTo(MultiColumn dest, long offsetFrom, long offsetTo, long count)
    {
      for (int ii = 0; ii < _columns.Length; ii++)
      {
        //prepare pointers
        var itemSize = _columns[ii].ItemSize;
        // Offsets are in rows and scaled to bytes per column, for example row 10 of an 8-byte
        // column starts at byte 80.
        var offsetSrc = offsetFrom * itemSize;
        var len = count * itemSize;
        var offsetDest = offsetTo * itemSize;

        //copy
        byte* pEnd = (byte*)_columns[ii].PtrRead + offsetSrc + len;

        byte* ptr = (byte*)_columns[ii].PtrRead + offsetSrc;
        byte* ptrDest = (byte*)dest.Columns[ii].PtrRead + offsetDest;
        // Copied byte by byte; the destination must have matching columns of the same item sizes
        // and room for count rows.
        while (ptr < pEnd)
        {
          *ptrDest = *ptr;
          ptr++;
          ptrDest++;
        }
      }
    }
#endif

#if REPEATED_MEMBER
    public unsafe void ReadArray(long offset, any[][] buf, int count)
    {
      // buf is indexed [row][column], and every row array needs at least one cell per column.
      if (_columns.Length == 0 || count == 0)
        return;

      for (int ii = 0; ii < _columns.Length; ii++)
      {
        // Column types outside these nine leave their cells unchanged.
        if (_columns[ii].Type == typeof(long))
        {
          long* d = (long*)((byte*) _columns[ii].PtrRead + offset * 8);
          for (int ss = 0; ss < count; ss++)
            buf[ss][ii].lng = *d++;
        }
        else if (_columns[ii].Type == typeof(int))
        {
          int* d = (int*)((byte*)_columns[ii].PtrRead + offset * 4);
          for (int ss = 0; ss < count; ss++)
            buf[ss][ii].integer = *d++;
        }
        else if (_columns[ii].Type == typeof(short))
        {
          short* d = (short*)((byte*)_columns[ii].PtrRead + offset * 2);
          for (int ss = 0; ss < count; ss++)
            buf[ss][ii].shrt = *d++;
        }
        else if (_columns[ii].Type == typeof(sbyte))
        {
          sbyte* d = (sbyte*)((byte*)_columns[ii].PtrRead + offset);
          for (int ss = 0; ss < count; ss++)
            buf[ss][ii].sbt = *d++;
        }
        else if (_columns[ii].Type == typeof(byte))
        {
          byte* d = (byte*)((byte*)_columns[ii].PtrRead + offset);
          for (int ss = 0; ss < count; ss++)
            buf[ss][ii].byt = *d++;
        }
        else if (_columns[ii].Type == typeof(char))
        {
          char* d = (char*)((byte*)_columns[ii].PtrRead + offset * 2);
          for (int ss = 0; ss < count; ss++)
            buf[ss][ii].chr = *d++;
        }
        else if (_columns[ii].Type == typeof(double))
        {
          double* d = (double*)((byte*)_columns[ii].PtrRead + offset * 8);
          for (int ss = 0; ss < count; ss++)
            buf[ss][ii].dbl = *d++;
        }
        else if (_columns[ii].Type == typeof(float))
        {
          float* d = (float*)((byte*)_columns[ii].PtrRead + offset * 4);
          for (int ss = 0; ss < count; ss++)
            buf[ss][ii].flt = *d++;
        }
        else if (_columns[ii].Type == typeof(decimal))
        {
          decimal* d = (decimal*)((byte*)_columns[ii].PtrRead + offset * 16);
          for (int ss = 0; ss < count; ss++)
            buf[ss][ii].dec = *d++;
        }
      }
    }
#endif

#if REPEATED_MEMBER
    public unsafe void ReadArray(long offset, any[][] buf, int count, long[] order)
    {
      if (_columns.Length == 0 || count == 0)
        return;

      for (int ii = 0; ii < _columns.Length; ii++)
      {
        if (_columns[ii].Type == typeof(long))
        {
          long* d = (long*)((byte*)_columns[ii].PtrRead + offset * 8);
          // order maps each source row to its target row in buf, so order needs count entries and
          // each must lie inside buf.
          for (int ss = 0; ss < count; ss++)
            buf[order[ss]][ii].lng = *d++;
        }
        else if (_columns[ii].Type == typeof(int))
        {
          int* d = (int*)((byte*)_columns[ii].PtrRead + offset * 4);
          for (int ss = 0; ss < count; ss++)
            buf[order[ss]][ii].integer = *d++;
        }
        else if (_columns[ii].Type == typeof(short))
        {
          short* d = (short*)((byte*)_columns[ii].PtrRead + offset * 2);
          for (int ss = 0; ss < count; ss++)
            buf[order[ss]][ii].shrt = *d++;
        }
        else if (_columns[ii].Type == typeof(sbyte))
        {
          sbyte* d = (sbyte*)((byte*)_columns[ii].PtrRead + offset);
          for (int ss = 0; ss < count; ss++)
            buf[order[ss]][ii].sbt = *d++;
        }
        else if (_columns[ii].Type == typeof(byte))
        {
          byte* d = (byte*)((byte*)_columns[ii].PtrRead + offset);
          for (int ss = 0; ss < count; ss++)
            buf[order[ss]][ii].byt = *d++;
        }
        else if (_columns[ii].Type == typeof(char))
        {
          char* d = (char*)((byte*)_columns[ii].PtrRead + offset * 2);
          for (int ss = 0; ss < count; ss++)
            buf[order[ss]][ii].chr = *d++;
        }
        else if (_columns[ii].Type == typeof(double))
        {
          double* d = (double*)((byte*)_columns[ii].PtrRead + offset * 8);
          for (int ss = 0; ss < count; ss++)
            buf[order[ss]][ii].dbl = *d++;
        }
        else if (_columns[ii].Type == typeof(float))
        {
          float* d = (float*)((byte*)_columns[ii].PtrRead + offset * 4);
          for (int ss = 0; ss < count; ss++)
            buf[order[ss]][ii].flt = *d++;
        }
        else if (_columns[ii].Type == typeof(decimal))
        {
          decimal* d = (decimal*)((byte*)_columns[ii].PtrRead + offset * 16);
          for (int ss = 0; ss < count; ss++)
            buf[order[ss]][ii].dec = *d++;
        }
      }
    }
#endif

#if REPEATED_MEMBER
    public unsafe void WriteArray(long offset, any[][] buf, int count)
    {
      if (_columns.Length == 0 || count == 0)
        return;

      for (int ii = 0; ii < _columns.Length; ii++)
      {
        if (_columns[ii].Type == typeof(long))
        {
          // Writes go through the read pointer, so the column must already have room for offset
          // plus count rows.
          long* d = (long*)((byte*)_columns[ii].PtrRead + offset * 8);
          for (int ss = 0; ss < count; ss++)
            *d++ = buf[ss][ii].lng;
        }
        if (_columns[ii].Type == typeof(int))
        {
          int* d = (int*)((byte*)_columns[ii].PtrRead + offset * 4);
          for (int ss = 0; ss < count; ss++)
            *d++ = buf[ss][ii].integer;
        }
        if (_columns[ii].Type == typeof(short))
        {
          short* d = (short*)((byte*)_columns[ii].PtrRead + offset * 2);
          for (int ss = 0; ss < count; ss++)
            *d++ = buf[ss][ii].shrt;
        }
        if (_columns[ii].Type == typeof(sbyte))
        {
          sbyte* d = (sbyte*)((byte*)_columns[ii].PtrRead + offset);
          for (int ss = 0; ss < count; ss++)
            *d++ = buf[ss][ii].sbt;
        }
        if (_columns[ii].Type == typeof(byte))
        {
          byte* d = (byte*)((byte*)_columns[ii].PtrRead + offset);
          for (int ss = 0; ss < count; ss++)
            *d++ = buf[ss][ii].byt;
        }
        if (_columns[ii].Type == typeof(char))
        {
          char* d = (char*)((byte*)_columns[ii].PtrRead + offset * 2);
          for (int ss = 0; ss < count; ss++)
            *d++ = buf[ss][ii].chr;
        }
        if (_columns[ii].Type == typeof(double))
        {
          double* d = (double*)((byte*)_columns[ii].PtrRead + offset * 8);
          for (int ss = 0; ss < count; ss++)
            *d++ = buf[ss][ii].dbl;
        }
        if (_columns[ii].Type == typeof(float))
        {
          float* d = (float*)((byte*)_columns[ii].PtrRead + offset * 4);
          for (int ss = 0; ss < count; ss++)
            *d++ = buf[ss][ii].flt;
        }
        if (_columns[ii].Type == typeof(decimal))
        {
          decimal* d = (decimal*)((byte*)_columns[ii].PtrRead + offset * 16);
          for (int ss = 0; ss < count; ss++)
            *d++ = buf[ss][ii].dec;
        }
      }
    }
#endif
  }
}
