/*
 * Element-wise addition kernels that pair a column of char values with a second column of short,
 * sbyte, byte, char, double or float values, and write into a result array of another numeric
 * type. Each Op override walks the first count positions, adds col1[i] and col2[i] with C#'s usual
 * promotion (int for integral pairs, the floating type otherwise), and converts the sum to the
 * result element type. All of them read state inherited from BinaryOperation. _allowNull picks
 * between a sentinel-aware loop and a plain loop. _columns[0] and _columns[1] describe the two
 * inputs, and _resultColumn supplies the value written when either input holds its column's null
 * sentinel.
 */
namespace C1.DataEngine
{
  /// <summary>
  /// Each combination of input and result types has its own Op overload, so the arithmetic runs
  /// directly on typed arrays. Which overload runs is fixed by the static types of the three arrays
  /// passed in.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), global::SmartAssembly.Attributes.DoNotObfuscateType]
  internal class AdditionBinary : BinaryOperation
  {
    /// <summary>
    /// Adds char and short pairs into bytes. Both operands promote to int, so the sum lies between
    /// -32768 and 98302 before the (byte) cast keeps only its low 8 bits in the default unchecked
    /// context. For example, 'A' (65) plus 200 is 265, which is stored as 9.
    /// </summary>
    internal override void Op (char[] col1, short[] col2, byte[] res, int count)
    {
      // _allowNull chooses the loop once per call rather than once per row. When it is false, no
      // input value is treated as null, so a sentinel value in either column is added like any
      // other number.
      if (_allowNull)
      {
        // Each input column's own flag decides whether that side is checked, and a column that
        // allows no nulls never sends a row to the null result.
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        // The (char)0 and (short)0 placeholders are never compared, because the && below
        // short-circuits when the flag is false. This means a genuine zero is not mistaken for
        // null.
        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.shortValue : (short)(0));
        // The result sentinel is read once before the loop, because any row with a null operand
        // writes it regardless of the other operand's value.
        var nvr = _resultColumn.NullValue.byteValue;

        // Rows 0 to count-1 are visited. col1, col2 and res must each hold at least count elements
        // or the indexer throws IndexOutOfRangeException. Elements of res past count are left
        // untouched, and a count of zero or less writes nothing.
        for (int i = 0; i < count; i++)
        {
          // Null propagates from either side. If col1[i] equals the first sentinel or col2[i]
          // equals the second, the sum is skipped and the result sentinel is stored, so a null
          // operand never reaches the arithmetic.
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        // Plain path: every row is summed and cast with no sentinel comparisons.
        for (int i = 0; i < count; i++)
        {
          res[i] = (byte)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// The same sums are cast to char, which keeps the low 16 bits in the default unchecked
    /// context. For example, 'A' (65) plus -66 gives -1, which is stored as 65535, and no exception
    /// is thrown.
    /// </summary>
    internal override void Op (char[] col1, short[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.shortValue : (short)(0));
        var nvr = _resultColumn.NullValue.charValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (char)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Widening to double is exact here, because the int sum lies between -32768 and 98302 and
    /// every such value is representable.
    /// </summary>
    internal override void Op (char[] col1, short[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.shortValue : (short)(0));
        var nvr = _resultColumn.NullValue.doubleValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// Float holds every integer up to 2^24 (16777216) exactly. The largest char plus short sum is
    /// 65535 + 32767 = 98302, so the implicit int-to-float conversion loses nothing.
    /// </summary>
    internal override void Op (char[] col1, short[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.shortValue : (short)(0));
        var nvr = _resultColumn.NullValue.floatValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// The int sum is converted to decimal explicitly, and since every int fits in decimal, this
    /// conversion is exact and cannot overflow.
    /// </summary>
    internal override void Op (char[] col1, short[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.shortValue : (short)(0));
        var nvr = _resultColumn.NullValue.decimalValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// char plus sbyte promotes to int and then widens implicitly to long, so no cast is needed and
    /// every sum from -128 to 65662 is stored unchanged.
    /// </summary>
    internal override void Op (char[] col1, sbyte[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.sbyteValue : (sbyte)(0));
        var nvr = _resultColumn.NullValue.longValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// The int sum is stored directly; with operands bounded by 0..65535 and -128..127 it cannot
    /// overflow int.
    /// </summary>
    internal override void Op (char[] col1, sbyte[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.sbyteValue : (sbyte)(0));
        var nvr = _resultColumn.NullValue.intValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// The (short) cast keeps the low 16 bits. For example, 40000 plus 10 is 40010, which exceeds
    /// 32767 and is stored as 40010 - 65536 = -25526.
    /// </summary>
    internal override void Op (char[] col1, sbyte[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.sbyteValue : (sbyte)(0));
        var nvr = _resultColumn.NullValue.shortValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (short)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (short)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Casting to sbyte keeps the low 8 bits as a signed value. For example, 'A' (65) plus 100 is
    /// 165, which is stored as 165 - 256 = -91.
    /// </summary>
    internal override void Op (char[] col1, sbyte[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.sbyteValue : (sbyte)(0));
        var nvr = _resultColumn.NullValue.sbyteValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// A negative sbyte can pull the sum below zero. For example, 10 plus -20 is -10, and the
    /// (byte) cast stores 246.
    /// </summary>
    internal override void Op (char[] col1, sbyte[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.sbyteValue : (sbyte)(0));
        var nvr = _resultColumn.NullValue.byteValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (byte)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// A char result holds sums from 0 to 65535 unchanged. Outside that range the cast wraps, so -5
    /// becomes 65531 and 65535 plus 1 becomes 0.
    /// </summary>
    internal override void Op (char[] col1, sbyte[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.sbyteValue : (sbyte)(0));
        var nvr = _resultColumn.NullValue.charValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (char)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// The int sum widens implicitly to double, and the conversion is exact because the sum lies
    /// within -128 to 65662.
    /// </summary>
    internal override void Op (char[] col1, sbyte[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.sbyteValue : (sbyte)(0));
        var nvr = _resultColumn.NullValue.doubleValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// Sums in this pairing reach at most 65662, far below 2^24, so each float result is exact.
    /// </summary>
    internal override void Op (char[] col1, sbyte[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.sbyteValue : (sbyte)(0));
        var nvr = _resultColumn.NullValue.floatValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// The sbyte sentinel and each sbyte element compare as ints, so the null test is exact
    /// equality. The int sum then converts exactly to decimal.
    /// </summary>
    internal override void Op (char[] col1, sbyte[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.sbyteValue : (sbyte)(0));
        var nvr = _resultColumn.NullValue.decimalValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// char plus byte promotes to int with a range of 0 to 65790 (65535 + 255), which widens to
    /// long unchanged.
    /// </summary>
    internal override void Op (char[] col1, byte[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.byteValue : (byte)(0));
        var nvr = _resultColumn.NullValue.longValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// Both operands are unsigned, so the int result is never negative and never exceeds 65790.
    /// </summary>
    internal override void Op (char[] col1, byte[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.byteValue : (byte)(0));
        var nvr = _resultColumn.NullValue.intValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// The (short) cast wraps sums above 32767. For example, 32760 plus 10 is 32770, which is
    /// stored as -32766.
    /// </summary>
    internal override void Op (char[] col1, byte[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.byteValue : (byte)(0));
        var nvr = _resultColumn.NullValue.shortValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (short)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (short)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Only sums from 0 to 127 survive the (sbyte) cast unchanged. For example, 'd' (100) plus 50
    /// is 150, which is stored as -106.
    /// </summary>
    internal override void Op (char[] col1, byte[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.byteValue : (byte)(0));
        var nvr = _resultColumn.NullValue.sbyteValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Casting to byte keeps the sum modulo 256. For example, 250 plus 10 is 260, which is stored
    /// as 4.
    /// </summary>
    internal override void Op (char[] col1, byte[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.byteValue : (byte)(0));
        var nvr = _resultColumn.NullValue.byteValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (byte)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Sums above 65535 wrap in the (char) cast. For example, 65530 plus 10 is 65540, which is
    /// stored as 4.
    /// </summary>
    internal override void Op (char[] col1, byte[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.byteValue : (byte)(0));
        var nvr = _resultColumn.NullValue.charValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (char)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// The non-negative int sum, at most 65790, converts exactly to double.
    /// </summary>
    internal override void Op (char[] col1, byte[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.byteValue : (byte)(0));
        var nvr = _resultColumn.NullValue.doubleValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// Each sum is at most 65790, well under 2^24, so every float result is exact.
    /// </summary>
    internal override void Op (char[] col1, byte[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.byteValue : (byte)(0));
        var nvr = _resultColumn.NullValue.floatValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// Decimal holds every sum here exactly, and null rows receive the decimal sentinel read from
    /// the result column.
    /// </summary>
    internal override void Op (char[] col1, byte[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.byteValue : (byte)(0));
        var nvr = _resultColumn.NullValue.decimalValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Two char columns add as ints, giving 0 to 131070 (65535 + 65535), which widens to long
    /// unchanged.
    /// </summary>
    internal override void Op (char[] col1, char[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.charValue : (char)(0));
        var nvr = _resultColumn.NullValue.longValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// The int result keeps the full range 0 to 131070 without wrapping, which a char result could
    /// not do.
    /// </summary>
    internal override void Op (char[] col1, char[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.charValue : (char)(0));
        var nvr = _resultColumn.NullValue.intValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// Sums above 32767 wrap. For example, 40000 plus 40000 is 80000, which is stored as 80000 -
    /// 65536 = 14464.
    /// </summary>
    internal override void Op (char[] col1, char[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.charValue : (char)(0));
        var nvr = _resultColumn.NullValue.shortValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (short)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (short)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// 'A' (65) plus 'B' (66) is 131, which the (sbyte) cast stores as 131 - 256 = -125.
    /// </summary>
    internal override void Op (char[] col1, char[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.charValue : (char)(0));
        var nvr = _resultColumn.NullValue.sbyteValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// The (byte) cast keeps the low 8 bits. For example, 'A' (65) plus 'B' (66) is 131 and fits
    /// unchanged, while 200 plus 100 is 300 and is stored as 44.
    /// </summary>
    internal override void Op (char[] col1, char[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.charValue : (char)(0));
        var nvr = _resultColumn.NullValue.byteValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (byte)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Adding two chars yields an int, so the explicit (char) cast is needed to store the result.
    /// For example, 60000 plus 10000 is 70000, which is stored as 4464.
    /// </summary>
    internal override void Op (char[] col1, char[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.charValue : (char)(0));
        var nvr = _resultColumn.NullValue.charValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (char)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Two chars sum to at most 131070, which double represents exactly.
    /// </summary>
    internal override void Op (char[] col1, char[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.charValue : (char)(0));
        var nvr = _resultColumn.NullValue.doubleValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// The largest sum, 131070, is below 2^24, so float stores every result exactly.
    /// </summary>
    internal override void Op (char[] col1, char[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.charValue : (char)(0));
        var nvr = _resultColumn.NullValue.floatValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// Both sentinels are char values compared against the raw chars, and the int sum converts
    /// exactly to decimal.
    /// </summary>
    internal override void Op (char[] col1, char[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.charValue : (char)(0));
        var nvr = _resultColumn.NullValue.decimalValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (decimal)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// With a double second column, the char promotes to double and the sum is a double. The (long)
    /// cast then truncates toward zero, so 65 + 2.9 = 67.9 becomes 67 and 65 + (-70.5) = -5.5
    /// becomes -5.
    /// </summary>
    internal override void Op (char[] col1, double[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        // The 0.0f placeholder widens to double, so nv1 is a double; as in the other overloads, it
        // is only compared when a1 is true.
        var nv1 = (a1? _columns[1].NullValue.doubleValue : 0.0f);
        var nvr = _resultColumn.NullValue.longValue;

        for (int i = 0; i < count; i++)
        {
          // Sentinel matching on the double side is exact equality, so a value that differs from
          // the sentinel by any amount counts as data and is added.
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (long)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (long)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// (int) truncates the double sum toward zero. For example, 'A' (65) plus 0.99 is 65.99, which
    /// is stored as 65.
    /// </summary>
    internal override void Op (char[] col1, double[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.doubleValue : 0.0f);
        var nvr = _resultColumn.NullValue.intValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (int)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (int)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// The fraction is dropped first, then the value is stored as short. For example, 10 plus 1.5
    /// is 11.5, which is stored as 11.
    /// </summary>
    internal override void Op (char[] col1, double[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.doubleValue : 0.0f);
        var nvr = _resultColumn.NullValue.shortValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (short)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (short)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Fractional sums lose their fraction. For example, 'A' (65) plus 1.75 is 66.75, which is
    /// stored as 66.
    /// </summary>
    internal override void Op (char[] col1, double[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.doubleValue : 0.0f);
        var nvr = _resultColumn.NullValue.sbyteValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (sbyte)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Sums from 0 to 255 truncate into byte. For example, 100 plus 0.6 is 100.6, which is stored
    /// as 100.
    /// </summary>
    internal override void Op (char[] col1, double[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.doubleValue : 0.0f);
        var nvr = _resultColumn.NullValue.byteValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (byte)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (byte)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// The double sum is truncated to a UTF-16 code unit. For example, 'A' (65) plus 1.2 is 66.2,
    /// which is stored as 'B' (66).
    /// </summary>
    internal override void Op (char[] col1, double[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.doubleValue : 0.0f);
        var nvr = _resultColumn.NullValue.charValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (char)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (char)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// No cast is needed, because char plus double is already double. The addition rounds at most
    /// once, and 65 + 0.25 is exactly 65.25.
    /// </summary>
    internal override void Op (char[] col1, double[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.doubleValue : 0.0f);
        var nvr = _resultColumn.NullValue.doubleValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = col1[i] + col2[i];
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = col1[i] + col2[i];
        }
      }
    }
    /// <summary>
    /// The sum is formed in double and then rounded to the nearest float, so a value like 65 + 0.1
    /// is rounded a second time when narrowed.
    /// </summary>
    internal override void Op (char[] col1, double[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.doubleValue : 0.0f);
        var nvr = _resultColumn.NullValue.floatValue;

        for (int i = 0; i < count; i++)
        {
          // The sentinel test runs on the unnarrowed inputs, so a null row gets the float sentinel
          // from the result column rather than a narrowed sum.
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (float)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (float)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// The double sum goes through decimal's explicit conversion from double. That conversion
    /// throws OverflowException for NaN, infinities or magnitudes beyond decimal's range, so such a
    /// sum on a non-null row ends the call partway through.
    /// </summary>
    internal override void Op (char[] col1, double[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.doubleValue : 0.0f);
        var nvr = _resultColumn.NullValue.decimalValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (decimal)(double)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (decimal)(double)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// With a float second column, the char promotes to float and the sum is computed in float
    /// precision before (long) truncates it toward zero. For example, 65 + 2.5f is 67.5f, which is
    /// stored as 67.
    /// </summary>
    internal override void Op (char[] col1, float[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        // The float sentinel is compared with the float elements by exact equality, and the 0.0f
        // placeholder goes unused when a1 is false.
        var nv1 = (a1? _columns[1].NullValue.floatValue : 0.0f);
        var nvr = _resultColumn.NullValue.longValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (long)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (long)(col1[i] + col2[i]);
        }
      }
    }
    /// <summary>
    /// Float arithmetic keeps 24 significant bits, so with large chars a small fraction can vanish
    /// before the (int) truncation. For example, 65535 + 0.001f rounds to 65535.0f and is stored as
    /// 65535.
    /// </summary>
    internal override void Op (char[] col1, float[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        var a0 = _columns[0].AllowNull;
        var a1 = _columns[1].AllowNull;

        var nv0 = (a0? _columns[0].NullValue.charValue : (char)(0));
        var nv1 = (a1? _columns[1].NullValue.floatValue : 0.0f);
        var nvr = _resultColumn.NullValue.intValue;

        for (int i = 0; i < count; i++)
        {
          if ((a0 && (nv0 == col1[i])) || 
               (a1 && (nv1 == col2[i])))
            res[i] = nvr;
          else
            res[i] = (int)(col1[i] + col2[i]);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          res[i] = (int)(col1[i] + col2[i]);
        }
      }
    }
  }
}
