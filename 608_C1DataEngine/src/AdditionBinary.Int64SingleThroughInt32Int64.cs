namespace C1.DataEngine
{
  /// <summary>
  /// Adds two numeric columns row by row. There is one overload for each mix of first-column,
  /// second-column and result element types. Every overload has the same two branches: one that
  /// checks null markers and one that does not.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
#if REPEATED_MEMBER
  [global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
  internal partial class AdditionBinary : BinaryOperation
  {
    /// <summary>
    /// A byte widens through ulong to long with its value unchanged (200 stays 200), and the add
    /// runs in 64 bits. Converting the long sum to float rounds it, so 16777217 stores 16777216.
    /// </summary>
#if REPEATED_MEMBER
    internal override void Op(long[] col1, byte[] col2, float[] res, int count)
    {
      // The flag and, below, each column's flag and marker are copied once before the loop. A
      // change to them during the call does not affect the rows still to come.
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        // When a column does not allow null, its marker is 0 only to give the local a value. The
        // && in the row test short-circuits, so that 0 is never compared, and a real 0 in the data
        // is not taken as null.
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        byte nullvalue_1 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
        // The result marker is read whenever null handling is on, even if neither input column
        // allows null. So the result column must supply a value of this type.
        float resNullValue = _resultColumn.NullValue.floatValue;
        // count bounds the loop, not the array lengths, so every array must hold at least count
        // items. A count of zero or less writes nothing. The cancel flag is checked before each
        // row, and rows from the cancel point on keep whatever res held before.
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // A marker in either input alone makes the row null, and the sum is skipped for that
          // row, so marker values never enter the arithmetic.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (float)(col1[i] + (long)(ulong)col2[i]);
        }
      }
      else
      {
        // Without null handling every row is summed, including values that equal a column's
        // marker.
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (float)(col1[i] + (long)(ulong)col2[i]);
      }
    }
#endif

    /// <summary>
    /// Both operands promote to long, and the long sum converts to decimal exactly. An overflow of
    /// the long add happens before the conversion, so decimal range does not help there.
    /// </summary>
#if REPEATED_MEMBER
    internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        byte nullvalue_1 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
        decimal resNullValue = _resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }
#endif

    /// <summary>
    /// The overloads from here take a char second column. A char adds its UTF-16 code unit value,
    /// so 'A' adds 65.
    /// </summary>
#if REPEATED_MEMBER
    internal override void Op(long[] col1, char[] col2, long[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        char nullvalue_1 = c2AllowNull ? _columns[1].NullValue.charValue : (char)0;
        long resNullValue = _resultColumn.NullValue.longValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (long)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (long)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, char[] col2, int[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        char nullvalue_1 = c2AllowNull ? _columns[1].NullValue.charValue : (char)0;
        int resNullValue = _resultColumn.NullValue.intValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The long sum keeps only its low 32 bits: 4294967296 + 'A' stores 65.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (int)(col1[i] + (long)(ulong)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] + (long)(ulong)col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, char[] col2, short[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        char nullvalue_1 = c2AllowNull ? _columns[1].NullValue.charValue : (char)0;
        short resNullValue = _resultColumn.NullValue.shortValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // Only the low 16 bits survive: 39935 + 'A' is 40000, stored as -25536.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (short)(col1[i] + (long)(ulong)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] + (long)(ulong)col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        char nullvalue_1 = c2AllowNull ? _columns[1].NullValue.charValue : (char)0;
        sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // Only the low 8 bits survive, read as signed: 135 + 'A' is 200, stored as -56.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (sbyte)(col1[i] + (long)(ulong)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] + (long)(ulong)col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, char[] col2, byte[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        char nullvalue_1 = c2AllowNull ? _columns[1].NullValue.charValue : (char)0;
        byte resNullValue = _resultColumn.NullValue.byteValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // Only the low 8 bits survive: 300 + 'A' is 365, stored as 109.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (byte)(col1[i] + (long)(ulong)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] + (long)(ulong)col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, char[] col2, char[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        char nullvalue_1 = c2AllowNull ? _columns[1].NullValue.charValue : (char)0;
        char resNullValue = _resultColumn.NullValue.charValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // Only the low 16 bits survive as a code unit: 65536 + 'A' stores 'A'.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (char)(col1[i] + (long)(ulong)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] + (long)(ulong)col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, char[] col2, double[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        char nullvalue_1 = c2AllowNull ? _columns[1].NullValue.charValue : (char)0;
        double resNullValue = _resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The long sum converts to double exactly only up to 2^53 in magnitude. Past that it
          // rounds to the nearest double.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (double)(col1[i] + (long)(ulong)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (double)(col1[i] + (long)(ulong)col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, char[] col2, float[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        char nullvalue_1 = c2AllowNull ? _columns[1].NullValue.charValue : (char)0;
        float resNullValue = _resultColumn.NullValue.floatValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (float)(col1[i] + (long)(ulong)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (float)(col1[i] + (long)(ulong)col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        char nullvalue_1 = c2AllowNull ? _columns[1].NullValue.charValue : (char)0;
        decimal resNullValue = _resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }
#endif

    /// <summary>
    /// The overloads from here take a double second column. col1 is converted to double and the add
    /// runs in double arithmetic before the cast to the result type.
    /// </summary>
#if REPEATED_MEMBER
    internal override void Op(long[] col1, double[] col2, long[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        double nullvalue_1 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
        long resNullValue = _resultColumn.NullValue.longValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // A NaN marker never compares equal, not even to a NaN element, so with such a marker no
          // row of col2 is treated as null.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (long)(col1[i] + col2[i]);
        }
      }
      else
      {
        // col1 is converted to double for the add, so longs beyond 2^53 lose low bits.
        // 9007199254740993 + 0.0 becomes 9007199254740992 before the cast back to long.
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (long)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, double[] col2, int[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        double nullvalue_1 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
        int resNullValue = _resultColumn.NullValue.intValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The cast truncates the double sum toward zero: 2 + 0.7 stores 2, and -2 + -0.7 stores
          // -2. Sums must fit the int range, because outside it an unchecked conversion gives an
          // unspecified value.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (int)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, double[] col2, short[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        double nullvalue_1 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
        short resNullValue = _resultColumn.NullValue.shortValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // Truncation toward zero as in the int case applies here, and the sum must fit the short
          // range.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (short)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        double nullvalue_1 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
        sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, double[] col2, byte[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        double nullvalue_1 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
        byte resNullValue = _resultColumn.NullValue.byteValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The double sum is truncated toward zero. Sums outside 0 to 255 give an unspecified
          // value in an unchecked conversion.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, double[] col2, char[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        double nullvalue_1 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
        char resNullValue = _resultColumn.NullValue.charValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The double sum is truncated toward zero and stored as a code unit: 65 + 0.9 gives 'A'.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, double[] col2, double[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        double nullvalue_1 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
        double resNullValue = _resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (double)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (double)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, double[] col2, float[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        double nullvalue_1 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
        float resNullValue = _resultColumn.NullValue.floatValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (float)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (float)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        double nullvalue_1 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
        decimal resNullValue = _resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // Converting the double sum to decimal throws OverflowException when the sum is NaN,
          // infinite or beyond the decimal range. One such row aborts the call after the earlier
          // rows were written.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }
#endif

    /// <summary>
    /// The overloads from here take a float second column. col1 is converted to float and the add
    /// runs in float before the cast.
    /// </summary>
#if REPEATED_MEMBER
    internal override void Op(long[] col1, float[] col2, long[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        float nullvalue_1 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
        long resNullValue = _resultColumn.NullValue.longValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // Same as the double case: a NaN float marker matches no row.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (long)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (long)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, float[] col2, int[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        float nullvalue_1 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
        int resNullValue = _resultColumn.NullValue.intValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // col1 is first rounded to float, where integers above 16777216 are not all exact. The
          // float sum is then truncated toward zero, as in the double overloads.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (int)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, float[] col2, short[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        float nullvalue_1 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
        short resNullValue = _resultColumn.NullValue.shortValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (short)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        float nullvalue_1 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
        sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, float[] col2, byte[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        float nullvalue_1 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
        byte resNullValue = _resultColumn.NullValue.byteValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, float[] col2, char[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        float nullvalue_1 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
        char resNullValue = _resultColumn.NullValue.charValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, float[] col2, double[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        float nullvalue_1 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
        double resNullValue = _resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The add runs in float, so the sum is already rounded to float precision before it
          // widens to double. For example, 16777217 + 0f stores 16777216.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (double)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (double)(col1[i] + col2[i]);
      }
    }
#endif

#if REPEATED_MEMBER
    internal override void Op(long[] col1, float[] col2, float[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        float nullvalue_1 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
        float resNullValue = _resultColumn.NullValue.floatValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (float)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (float)(col1[i] + col2[i]);
      }
    }
#endif

    internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        float nullvalue_1 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
        decimal resNullValue = _resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The float sum goes to decimal under the same rule: a NaN, infinite or out-of-range sum
          // throws OverflowException and stops the call partway.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The overloads from here take a decimal second column. Each decimal is cut to a whole long
    /// before it is added.
    /// </summary>
    internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        decimal nullvalue_1 = c2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
        long resNullValue = _resultColumn.NullValue.longValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (long)(col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (long)(col1[i] + (long)col2[i]);
      }
    }

    internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        decimal nullvalue_1 = c2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
        int resNullValue = _resultColumn.NullValue.intValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The decimal is first truncated to a long, and then the long sum is cut to 32 bits, as
          // in the char overloads.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (int)(col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] + (long)col2[i]);
      }
    }

    internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        decimal nullvalue_1 = c2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
        short resNullValue = _resultColumn.NullValue.shortValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (short)(col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] + (long)col2[i]);
      }
    }

    internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        decimal nullvalue_1 = c2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
        sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (sbyte)(col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] + (long)col2[i]);
      }
    }

    internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        decimal nullvalue_1 = c2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
        byte resNullValue = _resultColumn.NullValue.byteValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (byte)(col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] + (long)col2[i]);
      }
    }

    internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        decimal nullvalue_1 = c2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
        char resNullValue = _resultColumn.NullValue.charValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (char)(col1[i] + (long)col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (char)(col1[i] + (long)col2[i]);
      }
    }

    internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        decimal nullvalue_1 = c2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
        double resNullValue = _resultColumn.NullValue.doubleValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The sum is formed in decimal before it converts to double, so 1 + 0.5m stores 1.5.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (double)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (double)(col1[i] + col2[i]);
      }
    }

    internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        decimal nullvalue_1 = c2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
        float resNullValue = _resultColumn.NullValue.floatValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (float)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (float)(col1[i] + col2[i]);
      }
    }

    internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        long nullvalue_0 = c1AllowNull ? _columns[0].NullValue.longValue : 0;
        decimal nullvalue_1 = c2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
        decimal resNullValue = _resultColumn.NullValue.decimalValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // Decimal equality ignores trailing zeros, so a col2 value of 1.00m matches a marker of
          // 1.0m.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        // The add runs in decimal here as well, so the decimal result keeps the col2 fraction:
        // 5 + 2.9m gives 7.9m.
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (decimal)(col1[i] + col2[i]);
      }
    }

    /// <summary>
    /// The overloads from here take an int first column and a long second column. Each marker is
    /// compared in its own column's type.
    /// </summary>
    internal override void Op(int[] col1, long[] col2, long[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        int nullvalue_0 = c1AllowNull ? _columns[0].NullValue.intValue : 0;
        long nullvalue_1 = c2AllowNull ? _columns[1].NullValue.longValue : 0;
        long resNullValue = _resultColumn.NullValue.longValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // col1 widens to long for the add, so int.MaxValue + 1L gives 2147483648 rather than
          // wrapping at 32 bits.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (long)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (long)(col1[i] + col2[i]);
      }
    }

    internal override void Op(int[] col1, long[] col2, int[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        int nullvalue_0 = c1AllowNull ? _columns[0].NullValue.intValue : 0;
        long nullvalue_1 = c2AllowNull ? _columns[1].NullValue.longValue : 0;
        int resNullValue = _resultColumn.NullValue.intValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The sum is a long, then cut to 32 bits: 2000000000 + 1000000000L is 3000000000, stored
          // as -1294967296.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (int)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (int)(col1[i] + col2[i]);
      }
    }

    internal override void Op(int[] col1, long[] col2, short[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        int nullvalue_0 = c1AllowNull ? _columns[0].NullValue.intValue : 0;
        long nullvalue_1 = c2AllowNull ? _columns[1].NullValue.longValue : 0;
        short resNullValue = _resultColumn.NullValue.shortValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The cast keeps the low 16 bits: 30000 + 10000L is 40000, stored as -25536.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (short)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (short)(col1[i] + col2[i]);
      }
    }

    internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        int nullvalue_0 = c1AllowNull ? _columns[0].NullValue.intValue : 0;
        long nullvalue_1 = c2AllowNull ? _columns[1].NullValue.longValue : 0;
        sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The cast keeps the low 8 bits, read as signed: 100 + 100L is 200, stored as -56.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (sbyte)(col1[i] + col2[i]);
      }
    }

    internal override void Op(int[] col1, long[] col2, byte[] res, int count)
    {
      var allowNull = _allowNull;
      if (allowNull)
      {
        bool c1AllowNull = _columns[0].AllowNull;
        bool c2AllowNull = _columns[1].AllowNull;
        int nullvalue_0 = c1AllowNull ? _columns[0].NullValue.intValue : 0;
        long nullvalue_1 = c2AllowNull ? _columns[1].NullValue.longValue : 0;
        byte resNullValue = _resultColumn.NullValue.byteValue;
        for (int i = 0; i < count && !_cancelled; i++)
        {
          // The cast keeps the low 8 bits: 200 + 100L is 300, stored as 44.
          if ((c1AllowNull && nullvalue_0 == col1[i]) || (c2AllowNull && nullvalue_1 == col2[i]))
            res[i] = resNullValue;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancelled; i++)
          res[i] = (byte)(col1[i] + col2[i]);
      }
    }
  }
}
