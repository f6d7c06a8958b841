using System;

namespace C1.DataEngine
{
  internal class Operation : BaseOperation
  {
    private const int BLOCK_SIZE = 100000;

    public Operation(ColumnImpl[] columns, string resultColumn) : base(columns, resultColumn)
    {
    }

    public Operation()
    {
    }

    public static IOperation Deserialize(C1.DataEngine.Metadata.ColumnInfo info)
    {
      return Utils.GetOperation(info, new Type[] { typeof(ColumnImpl[]), typeof(string) }, new object[] { Utils.GetColumns(info.Meta, info.OperationColumns), info.FullName });
    }
#if !silverlight

    internal override void process()
    {
      var maxType = Utils.GetMaxType(_columns);
      if (_columns.Length == 0) return;
      if (maxType == typeof(long))
      {
        if (_resultColumn.Type == typeof(long)) process(new long[_columns.Length][], new long[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(int)) process(new long[_columns.Length][], new int[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(short)) process(new long[_columns.Length][], new short[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(sbyte)) process(new long[_columns.Length][], new sbyte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(byte)) process(new long[_columns.Length][], new byte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(char)) process(new long[_columns.Length][], new char[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(double)) process(new long[_columns.Length][], new double[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(float)) process(new long[_columns.Length][], new float[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(decimal)) process(new long[_columns.Length][], new decimal[BLOCK_SIZE]);
      }
      else if (maxType == typeof(int))
      {
        if (_resultColumn.Type == typeof(long)) process(new int[_columns.Length][], new long[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(int)) process(new int[_columns.Length][], new int[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(short)) process(new int[_columns.Length][], new short[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(sbyte)) process(new int[_columns.Length][], new sbyte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(byte)) process(new int[_columns.Length][], new byte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(char)) process(new int[_columns.Length][], new char[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(double)) process(new int[_columns.Length][], new double[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(float)) process(new int[_columns.Length][], new float[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(decimal)) process(new int[_columns.Length][], new decimal[BLOCK_SIZE]);
      }
      else if (maxType == typeof(short))
      {
        if (_resultColumn.Type == typeof(long)) process(new short[_columns.Length][], new long[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(int)) process(new short[_columns.Length][], new int[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(short)) process(new short[_columns.Length][], new short[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(sbyte)) process(new short[_columns.Length][], new sbyte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(byte)) process(new short[_columns.Length][], new byte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(char)) process(new short[_columns.Length][], new char[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(double)) process(new short[_columns.Length][], new double[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(float)) process(new short[_columns.Length][], new float[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(decimal)) process(new short[_columns.Length][], new decimal[BLOCK_SIZE]);
      }
      else if (maxType == typeof(sbyte))
      {
        if (_resultColumn.Type == typeof(long)) process(new sbyte[_columns.Length][], new long[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(int)) process(new sbyte[_columns.Length][], new int[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(short)) process(new sbyte[_columns.Length][], new short[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(sbyte)) process(new sbyte[_columns.Length][], new sbyte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(byte)) process(new sbyte[_columns.Length][], new byte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(char)) process(new sbyte[_columns.Length][], new char[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(double)) process(new sbyte[_columns.Length][], new double[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(float)) process(new sbyte[_columns.Length][], new float[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(decimal)) process(new sbyte[_columns.Length][], new decimal[BLOCK_SIZE]);
      }
      else if (maxType == typeof(byte))
      {
        if (_resultColumn.Type == typeof(long)) process(new byte[_columns.Length][], new long[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(int)) process(new byte[_columns.Length][], new int[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(short)) process(new byte[_columns.Length][], new short[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(sbyte)) process(new byte[_columns.Length][], new sbyte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(byte)) process(new byte[_columns.Length][], new byte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(char)) process(new byte[_columns.Length][], new char[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(double)) process(new byte[_columns.Length][], new double[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(float)) process(new byte[_columns.Length][], new float[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(decimal)) process(new byte[_columns.Length][], new decimal[BLOCK_SIZE]);
      }
      else if (maxType == typeof(char))
      {
        if (_resultColumn.Type == typeof(long)) process(new char[_columns.Length][], new long[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(int)) process(new char[_columns.Length][], new int[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(short)) process(new char[_columns.Length][], new short[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(sbyte)) process(new char[_columns.Length][], new sbyte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(byte)) process(new char[_columns.Length][], new byte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(char)) process(new char[_columns.Length][], new char[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(double)) process(new char[_columns.Length][], new double[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(float)) process(new char[_columns.Length][], new float[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(decimal)) process(new char[_columns.Length][], new decimal[BLOCK_SIZE]);
      }
      else if (maxType == typeof(double))
      {
        if (_resultColumn.Type == typeof(long)) process(new double[_columns.Length][], new long[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(int)) process(new double[_columns.Length][], new int[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(short)) process(new double[_columns.Length][], new short[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(sbyte)) process(new double[_columns.Length][], new sbyte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(byte)) process(new double[_columns.Length][], new byte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(char)) process(new double[_columns.Length][], new char[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(double)) process(new double[_columns.Length][], new double[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(float)) process(new double[_columns.Length][], new float[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(decimal)) process(new double[_columns.Length][], new decimal[BLOCK_SIZE]);
      }
      else if (maxType == typeof(float))
      {
        if (_resultColumn.Type == typeof(long)) process(new float[_columns.Length][], new long[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(int)) process(new float[_columns.Length][], new int[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(short)) process(new float[_columns.Length][], new short[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(sbyte)) process(new float[_columns.Length][], new sbyte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(byte)) process(new float[_columns.Length][], new byte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(char)) process(new float[_columns.Length][], new char[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(double)) process(new float[_columns.Length][], new double[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(float)) process(new float[_columns.Length][], new float[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(decimal)) process(new float[_columns.Length][], new decimal[BLOCK_SIZE]);
      }
      else if (maxType == typeof(decimal))
      {
        if (_resultColumn.Type == typeof(long)) process(new decimal[_columns.Length][], new long[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(int)) process(new decimal[_columns.Length][], new int[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(short)) process(new decimal[_columns.Length][], new short[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(sbyte)) process(new decimal[_columns.Length][], new sbyte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(byte)) process(new decimal[_columns.Length][], new byte[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(char)) process(new decimal[_columns.Length][], new char[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(double)) process(new decimal[_columns.Length][], new double[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(float)) process(new decimal[_columns.Length][], new float[BLOCK_SIZE]);
        else if (_resultColumn.Type == typeof(decimal)) process(new decimal[_columns.Length][], new decimal[BLOCK_SIZE]);
      }
    }

    private void process(long[][] cols, long[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new long[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(long[][] values, long[] res, int count)
    {
    }
    private void process(long[][] cols, int[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new long[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(long[][] values, int[] res, int count)
    {
    }
    private void process(long[][] cols, short[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new long[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(long[][] values, short[] res, int count)
    {
    }
    private void process(long[][] cols, sbyte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new long[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(long[][] values, sbyte[] res, int count)
    {
    }
    private void process(long[][] cols, byte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new long[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(long[][] values, byte[] res, int count)
    {
    }
    private void process(long[][] cols, char[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new long[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(long[][] values, char[] res, int count)
    {
    }
    private void process(long[][] cols, double[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new long[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(long[][] values, double[] res, int count)
    {
    }
    private void process(long[][] cols, float[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new long[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(long[][] values, float[] res, int count)
    {
    }
    private void process(long[][] cols, decimal[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new long[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(long[][] values, decimal[] res, int count)
    {
    }
    private void process(int[][] cols, long[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new int[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(int[][] values, long[] res, int count)
    {
    }
    private void process(int[][] cols, int[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new int[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(int[][] values, int[] res, int count)
    {
    }
    private void process(int[][] cols, short[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new int[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(int[][] values, short[] res, int count)
    {
    }
    private void process(int[][] cols, sbyte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new int[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(int[][] values, sbyte[] res, int count)
    {
    }
    private void process(int[][] cols, byte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new int[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(int[][] values, byte[] res, int count)
    {
    }
    private void process(int[][] cols, char[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new int[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(int[][] values, char[] res, int count)
    {
    }
    private void process(int[][] cols, double[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new int[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(int[][] values, double[] res, int count)
    {
    }
    private void process(int[][] cols, float[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new int[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(int[][] values, float[] res, int count)
    {
    }
    private void process(int[][] cols, decimal[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new int[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(int[][] values, decimal[] res, int count)
    {
    }
    private void process(short[][] cols, long[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new short[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(short[][] values, long[] res, int count)
    {
    }
    private void process(short[][] cols, int[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new short[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(short[][] values, int[] res, int count)
    {
    }
    private void process(short[][] cols, short[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new short[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(short[][] values, short[] res, int count)
    {
    }
    private void process(short[][] cols, sbyte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new short[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(short[][] values, sbyte[] res, int count)
    {
    }
    private void process(short[][] cols, byte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new short[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(short[][] values, byte[] res, int count)
    {
    }
    private void process(short[][] cols, char[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new short[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(short[][] values, char[] res, int count)
    {
    }
    private void process(short[][] cols, double[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new short[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(short[][] values, double[] res, int count)
    {
    }
    private void process(short[][] cols, float[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new short[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(short[][] values, float[] res, int count)
    {
    }
    private void process(short[][] cols, decimal[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new short[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(short[][] values, decimal[] res, int count)
    {
    }
    private void process(sbyte[][] cols, long[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new sbyte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(sbyte[][] values, long[] res, int count)
    {
    }
    private void process(sbyte[][] cols, int[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new sbyte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(sbyte[][] values, int[] res, int count)
    {
    }
    private void process(sbyte[][] cols, short[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new sbyte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(sbyte[][] values, short[] res, int count)
    {
    }
    private void process(sbyte[][] cols, sbyte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new sbyte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(sbyte[][] values, sbyte[] res, int count)
    {
    }
    private void process(sbyte[][] cols, byte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new sbyte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(sbyte[][] values, byte[] res, int count)
    {
    }
    private void process(sbyte[][] cols, char[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new sbyte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(sbyte[][] values, char[] res, int count)
    {
    }
    private void process(sbyte[][] cols, double[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new sbyte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(sbyte[][] values, double[] res, int count)
    {
    }
    private void process(sbyte[][] cols, float[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new sbyte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(sbyte[][] values, float[] res, int count)
    {
    }
    private void process(sbyte[][] cols, decimal[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new sbyte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(sbyte[][] values, decimal[] res, int count)
    {
    }
    private void process(byte[][] cols, long[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new byte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(byte[][] values, long[] res, int count)
    {
    }
    private void process(byte[][] cols, int[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new byte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(byte[][] values, int[] res, int count)
    {
    }
    private void process(byte[][] cols, short[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new byte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(byte[][] values, short[] res, int count)
    {
    }
    private void process(byte[][] cols, sbyte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new byte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(byte[][] values, sbyte[] res, int count)
    {
    }
    private void process(byte[][] cols, byte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new byte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(byte[][] values, byte[] res, int count)
    {
    }
    private void process(byte[][] cols, char[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new byte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(byte[][] values, char[] res, int count)
    {
    }
    private void process(byte[][] cols, double[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new byte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(byte[][] values, double[] res, int count)
    {
    }
    private void process(byte[][] cols, float[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new byte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(byte[][] values, float[] res, int count)
    {
    }
    private void process(byte[][] cols, decimal[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new byte[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(byte[][] values, decimal[] res, int count)
    {
    }
    private void process(char[][] cols, long[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new char[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(char[][] values, long[] res, int count)
    {
    }
    private void process(char[][] cols, int[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new char[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(char[][] values, int[] res, int count)
    {
    }
    private void process(char[][] cols, short[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new char[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(char[][] values, short[] res, int count)
    {
    }
    private void process(char[][] cols, sbyte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new char[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(char[][] values, sbyte[] res, int count)
    {
    }
    private void process(char[][] cols, byte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new char[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(char[][] values, byte[] res, int count)
    {
    }
    private void process(char[][] cols, char[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new char[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(char[][] values, char[] res, int count)
    {
    }
    private void process(char[][] cols, double[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new char[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(char[][] values, double[] res, int count)
    {
    }
    private void process(char[][] cols, float[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new char[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(char[][] values, float[] res, int count)
    {
    }
    private void process(char[][] cols, decimal[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new char[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(char[][] values, decimal[] res, int count)
    {
    }
    private void process(double[][] cols, long[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new double[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(double[][] values, long[] res, int count)
    {
    }
    private void process(double[][] cols, int[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new double[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(double[][] values, int[] res, int count)
    {
    }
    private void process(double[][] cols, short[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new double[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(double[][] values, short[] res, int count)
    {
    }
    private void process(double[][] cols, sbyte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new double[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(double[][] values, sbyte[] res, int count)
    {
    }
    private void process(double[][] cols, byte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new double[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(double[][] values, byte[] res, int count)
    {
    }
    private void process(double[][] cols, char[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new double[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(double[][] values, char[] res, int count)
    {
    }
    private void process(double[][] cols, double[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new double[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(double[][] values, double[] res, int count)
    {
    }
    private void process(double[][] cols, float[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new double[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(double[][] values, float[] res, int count)
    {
    }
    private void process(double[][] cols, decimal[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new double[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(double[][] values, decimal[] res, int count)
    {
    }
    private void process(float[][] cols, long[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new float[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(float[][] values, long[] res, int count)
    {
    }
    private void process(float[][] cols, int[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new float[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(float[][] values, int[] res, int count)
    {
    }
    private void process(float[][] cols, short[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new float[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(float[][] values, short[] res, int count)
    {
    }
    private void process(float[][] cols, sbyte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new float[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(float[][] values, sbyte[] res, int count)
    {
    }
    private void process(float[][] cols, byte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new float[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(float[][] values, byte[] res, int count)
    {
    }
    private void process(float[][] cols, char[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new float[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(float[][] values, char[] res, int count)
    {
    }
    private void process(float[][] cols, double[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new float[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(float[][] values, double[] res, int count)
    {
    }
    private void process(float[][] cols, float[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new float[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(float[][] values, float[] res, int count)
    {
    }
    private void process(float[][] cols, decimal[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new float[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(float[][] values, decimal[] res, int count)
    {
    }
    private void process(decimal[][] cols, long[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new decimal[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(decimal[][] values, long[] res, int count)
    {
    }
    private void process(decimal[][] cols, int[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new decimal[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(decimal[][] values, int[] res, int count)
    {
    }
    private void process(decimal[][] cols, short[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new decimal[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(decimal[][] values, short[] res, int count)
    {
    }
    private void process(decimal[][] cols, sbyte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new decimal[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(decimal[][] values, sbyte[] res, int count)
    {
    }
    private void process(decimal[][] cols, byte[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new decimal[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(decimal[][] values, byte[] res, int count)
    {
    }
    private void process(decimal[][] cols, char[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new decimal[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(decimal[][] values, char[] res, int count)
    {
    }
    private void process(decimal[][] cols, double[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new decimal[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(decimal[][] values, double[] res, int count)
    {
    }
    private void process(decimal[][] cols, float[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new decimal[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(decimal[][] values, float[] res, int count)
    {
    }
    private void process(decimal[][] cols, decimal[] res)
    {
      var isFilter = _filterOids != null;
      var startPositions = new long[_columns.Length];
      for (int i = 0; i < _columns.Length; i++)
      {
        cols[i] = new decimal[BLOCK_SIZE];
        startPositions[i] = isFilter || _columns[i].Count == _range.Length ? 0 : _range.StartPosition;
      }
      long resultOid = 0;
      while (resultOid < _resLength && !_cancelled)
      {
        int count = (int)Math.Min((_resLength - resultOid), (long)BLOCK_SIZE);
        for (int i = 0; i < _columns.Length; i++)
        {
          if (!isFilter || _columns[i].Count == _filterOids.Count)
            _columns[i].ReadAsArray(resultOid + startPositions[i], cols[i], count);
          else
            _columns[i].ReadAsArray(_filterOids, resultOid, cols[i], count);
        }
        Op(cols, res, count);
        _resultColumn.WriteArray(resultOid, res, count);
        resultOid += count;
      }
    }
    internal virtual void Op(decimal[][] values, decimal[] res, int count)
    {
    }
#endif
  }
}
