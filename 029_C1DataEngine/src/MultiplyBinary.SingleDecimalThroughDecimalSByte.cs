/*
 * Multiplies two input columns element by element into a typed result array, with one Op overload
 * for each combination of left, right and result element types: a Single column times a decimal
 * column, and a decimal column times a long, Int32, Int16 or SByte column. Each overload fills the
 * first count slots of res from the same slots of col1 and col2. When _allowNull is set, each
 * input column whose AllowNull flag is on supplies its NullValue as a sentinel. Any row where an
 * input equals its sentinel gets the result column's NullValue instead of a product. The decimal
 * operand is first converted to Single, to long or to the other column's integer type, the
 * multiplication runs in that type, and the product is then cast to the result element type. The
 * column descriptors are only read, and only res is written.
 */
using System;

namespace C1.DataEngine
{

  /// <summary>
  /// Every overload follows one pattern: _columns[0] describes the left input, _columns[1] the
  /// right input and _resultColumn the output. All three are read once before the row loop. The
  /// arrays must each hold at least count elements or indexing throws IndexOutOfRangeException. A
  /// count of zero or less writes nothing.
  /// </summary>
  [SmartAssembly.Attributes.DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
  internal class MultiplyBinary: BinaryOperation
  { // MultiplyBinary
    /// <summary>
    /// The decimal is converted to Single, keeping about 7 significant digits, and multiplied in
    /// float arithmetic. The float product is then truncated toward zero. Example: 2.5f and 4m give
    /// 4f, then 10f, then 10; 2.5f and 3.9m give about 9.75f, stored as 9.
    /// </summary>
    internal override void Op(Single[] col1, decimal[] col2, Int32[] res, Int32 count)  {
      // With _allowNull off, the else branch multiplies every row with no sentinel comparison at
      // all.
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        // A column that does not allow nulls gets a zero placeholder here. Short-circuit
        // evaluation below means the placeholder is never compared, so a real zero in that column
        // is still multiplied normally.
        Single v1 = a1? _columns[0].NullValue.floatValue: (Single)0;
        decimal v2 = a2? _columns[1].NullValue.decimalValue: (decimal)0;
        // The result sentinel is fetched once and copied into every null row.
        Int32 v = _resultColumn.NullValue.intValue;
        for (int i=0; i<count; i++) {
          // && binds tighter than ||, so this reads (a1 && match1) || (a2 && match2): a sentinel
          // in either input makes the row null. Matching is exact ==. The decimal sentinel is
          // compared as a decimal, before any conversion to float, so 1.0m and 1m both match a
          // sentinel of 1m.
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int32)(col1[i] * (Single)((Single)col2[i]));
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int32)(col1[i] * (Single)((Single)col2[i]));
    } // Op Single decimal Int32
    /// <summary>
    /// The same float product as the Int32 overload, converted straight to Int16. In an unchecked
    /// context a float outside Int16 range gives an unspecified value rather than an exception.
    /// Example: 100f and 3m give 300, which fits.
    /// </summary>
    internal override void Op(Single[] col1, decimal[] col2, Int16[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        Single v1 = a1? _columns[0].NullValue.floatValue: (Single)0;
        decimal v2 = a2? _columns[1].NullValue.decimalValue: (decimal)0;
        Int16 v = _resultColumn.NullValue.shortValue;
        for (int i=0; i<count; i++) {
          // Each operand is tested against its own column's sentinel independently, so a
          // null-marked left value suppresses the product even when the right value is ordinary.
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int16)(col1[i] * (Single)((Single)col2[i]));
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int16)(col1[i] * (Single)((Single)col2[i]));
    } // Op Single decimal Int16
    /// <summary>
    /// The float product is converted straight to SByte, whose range is -128 to 127. Example: 4f
    /// and 10m give 40 unchanged. 20f and 10m give 200, which is outside that range, so the stored
    /// value is not 200.
    /// </summary>
    internal override void Op(Single[] col1, decimal[] col2, SByte[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        Single v1 = a1? _columns[0].NullValue.floatValue: (Single)0;
        decimal v2 = a2? _columns[1].NullValue.decimalValue: (decimal)0;
        SByte v = _resultColumn.NullValue.sbyteValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (SByte)(col1[i] * (Single)((Single)col2[i]));
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (SByte)(col1[i] * (Single)((Single)col2[i]));
    } // Op Single decimal SByte
    /// <summary>
    /// A Byte result holds only 0 to 255. A product such as -1.5f times 2m, which is -3, falls
    /// outside that range, and so does anything from 256 up.
    /// </summary>
    internal override void Op(Single[] col1, decimal[] col2, Byte[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        Single v1 = a1? _columns[0].NullValue.floatValue: (Single)0;
        decimal v2 = a2? _columns[1].NullValue.decimalValue: (decimal)0;
        Byte v = _resultColumn.NullValue.byteValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Byte)(col1[i] * (Single)((Single)col2[i]));
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Byte)(col1[i] * (Single)((Single)col2[i]));
    } // Op Single decimal Byte
    /// <summary>
    /// The float product goes through ushort before becoming a char, so the stored char is the
    /// UTF-16 code unit with that number. Example: 6.5f and 10m give 65f, then 65, then 'A'.
    /// </summary>
    internal override void Op(Single[] col1, decimal[] col2, Char[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        Single v1 = a1? _columns[0].NullValue.floatValue: (Single)0;
        decimal v2 = a2? _columns[1].NullValue.decimalValue: (decimal)0;
        char v = _resultColumn.NullValue.charValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (char)(ushort)(col1[i] * (Single)((Single)col2[i]));
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (char)(ushort)(col1[i] * (Single)((Single)col2[i]));
    } // Op Single decimal Char
    /// <summary>
    /// The float product is widened to double without change, but the multiplication itself ran in
    /// float. The result therefore carries float precision, not double precision.
    /// </summary>
    internal override void Op(Single[] col1, decimal[] col2, Double[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        Single v1 = a1? _columns[0].NullValue.floatValue: (Single)0;
        decimal v2 = a2? _columns[1].NullValue.decimalValue: (decimal)0;
        Double v = _resultColumn.NullValue.doubleValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = col1[i] * (Single)((Single)col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = col1[i] * (Single)((Single)col2[i]);
    } // Op Single decimal Double
    /// <summary>
    /// The outer cast has no effect on a value that is already float. A product beyond float range
    /// comes out as positive or negative infinity rather than throwing.
    /// </summary>
    internal override void Op(Single[] col1, decimal[] col2, Single[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        Single v1 = a1? _columns[0].NullValue.floatValue: (Single)0;
        decimal v2 = a2? _columns[1].NullValue.decimalValue: (decimal)0;
        Single v = _resultColumn.NullValue.floatValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Single)(col1[i] * (Single)((Single)col2[i]));
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Single)(col1[i] * (Single)((Single)col2[i]));
    } // Op Single decimal Single
    /// <summary>
    /// The float product is converted back to decimal, which keeps at most 7 significant digits.
    /// This conversion throws OverflowException when the product is NaN, infinity, or beyond
    /// decimal's range, so such rows stop the whole loop.
    /// </summary>
    internal override void Op(Single[] col1, decimal[] col2, decimal[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        Single v1 = a1? _columns[0].NullValue.floatValue: (Single)0;
        decimal v2 = a2? _columns[1].NullValue.decimalValue: (decimal)0;
        decimal v = _resultColumn.NullValue.decimalValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (decimal)(Single)(col1[i] * (Single)((Single)col2[i]));
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (decimal)(Single)(col1[i] * (Single)((Single)col2[i]));
    } // Op Single decimal decimal
    /// <summary>
    /// (long) on a decimal drops the fraction toward zero and throws OverflowException when the
    /// decimal is outside long range, whatever the checked context. The multiply then runs in
    /// 64-bit arithmetic. Example: 2.9m and 3 give 2 * 3 = 6; -2.9m and 3 give -6.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, long[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        long v2 = a2? _columns[1].NullValue.longValue: (long)0;
        long v = _resultColumn.NullValue.longValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (long)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (long)col1[i] * col2[i];
    } // Op decimal long long
    /// <summary>
    /// The product is formed in long and then cast to Int32. In an unchecked context only the low
    /// 32 bits survive. Example: 3m and 1,000,000,000 give 3,000,000,000, stored as -1,294,967,296.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, Int32[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        long v2 = a2? _columns[1].NullValue.longValue: (long)0;
        Int32 v = _resultColumn.NullValue.intValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int32)((long)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int32)((long)col1[i] * col2[i]);
    } // Op decimal long Int32
    /// <summary>
    /// Same long product, cut to Int16. Unchecked, only the low 16 bits are kept. Example: 700m and
    /// 100 give 70,000, stored as 4,464.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, Int16[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        long v2 = a2? _columns[1].NullValue.longValue: (long)0;
        Int16 v = _resultColumn.NullValue.shortValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int16)((long)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int16)((long)col1[i] * col2[i]);
    } // Op decimal long Int16
    /// <summary>
    /// The long product is cut to SByte, keeping the low 8 bits when unchecked. Example: 13m and 10
    /// give 130, stored as -126.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, SByte[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        long v2 = a2? _columns[1].NullValue.longValue: (long)0;
        SByte v = _resultColumn.NullValue.sbyteValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (SByte)((long)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (SByte)((long)col1[i] * col2[i]);
    } // Op decimal long SByte
    /// <summary>
    /// The long product is cut to Byte, keeping the low 8 bits when unchecked. Example: -1m and 1
    /// give -1, stored as 255.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, Byte[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        long v2 = a2? _columns[1].NullValue.longValue: (long)0;
        Byte v = _resultColumn.NullValue.byteValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Byte)((long)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Byte)((long)col1[i] * col2[i]);
    } // Op decimal long Byte
    /// <summary>
    /// The long product is converted to char, keeping the low 16 bits as an unsigned code unit when
    /// unchecked. Example: -1m and 1 give -1, stored as U+FFFF.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, Char[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        long v2 = a2? _columns[1].NullValue.longValue: (long)0;
        char v = _resultColumn.NullValue.charValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (char)((long)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (char)((long)col1[i] * col2[i]);
    } // Op decimal long Char
    /// <summary>
    /// The long product is widened implicitly to double. Magnitudes above 2^53 may round to the
    /// nearest representable double.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, Double[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        long v2 = a2? _columns[1].NullValue.longValue: (long)0;
        Double v = _resultColumn.NullValue.doubleValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (long)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (long)col1[i] * col2[i];
    } // Op decimal long Double
    /// <summary>
    /// The long product is converted to float, which has a 24-bit significand. Example: 16,777,217
    /// is stored as 16,777,216.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, Single[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        long v2 = a2? _columns[1].NullValue.longValue: (long)0;
        Single v = _resultColumn.NullValue.floatValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Single)((long)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Single)((long)col1[i] * col2[i]);
    } // Op decimal long Single
    /// <summary>
    /// The long product converts to decimal exactly, but the fraction of col1 was already dropped.
    /// Example: 2.5m and 4 give 8, not 10.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, decimal[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        long v2 = a2? _columns[1].NullValue.longValue: (long)0;
        decimal v = _resultColumn.NullValue.decimalValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (decimal)((long)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (decimal)((long)col1[i] * col2[i]);
    } // Op decimal long decimal
    /// <summary>
    /// Unlike the other Int32-column overloads, col1 is converted to long here, so col1's range
    /// limit is long's. col2 is widened to long too, so the multiply runs in 64 bits. Example:
    /// 50,000m and 50,000 give 2,500,000,000.
    /// </summary>
    internal override void Op(decimal[] col1, Int32[] col2, long[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int32 v2 = a2? _columns[1].NullValue.intValue: (Int32)0;
        long v = _resultColumn.NullValue.longValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (long)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (long)col1[i] * col2[i];
    } // Op decimal Int32 long
    /// <summary>
    /// (Int32) on the decimal truncates toward zero and throws OverflowException for values outside
    /// Int32 range. The multiply runs in 32-bit arithmetic, so an unchecked overflow wraps.
    /// </summary>
    internal override void Op(decimal[] col1, Int32[] col2, Int32[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int32 v2 = a2? _columns[1].NullValue.intValue: (Int32)0;
        Int32 v = _resultColumn.NullValue.intValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int32)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int32)col1[i] * col2[i];
    } // Op decimal Int32 Int32
    /// <summary>
    /// The Int32 product is cut to Int16. Unchecked, 300m and 200 give 60,000, stored as -5,536.
    /// </summary>
    internal override void Op(decimal[] col1, Int32[] col2, Int16[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int32 v2 = a2? _columns[1].NullValue.intValue: (Int32)0;
        Int16 v = _resultColumn.NullValue.shortValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int16)((Int32)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int16)((Int32)col1[i] * col2[i]);
    } // Op decimal Int32 Int16
    /// <summary>
    /// The Int32 product keeps its low 8 bits as a signed byte when unchecked. Example: 16m and 10
    /// give 160, stored as -96.
    /// </summary>
    internal override void Op(decimal[] col1, Int32[] col2, SByte[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int32 v2 = a2? _columns[1].NullValue.intValue: (Int32)0;
        SByte v = _resultColumn.NullValue.sbyteValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (SByte)((Int32)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (SByte)((Int32)col1[i] * col2[i]);
    } // Op decimal Int32 SByte
    /// <summary>
    /// The Int32 product keeps its low 8 bits as an unsigned byte when unchecked. Example: 3m and
    /// -2 give -6, stored as 250.
    /// </summary>
    internal override void Op(decimal[] col1, Int32[] col2, Byte[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int32 v2 = a2? _columns[1].NullValue.intValue: (Int32)0;
        Byte v = _resultColumn.NullValue.byteValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Byte)((Int32)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Byte)((Int32)col1[i] * col2[i]);
    } // Op decimal Int32 Byte
    /// <summary>
    /// The Int32 product is converted to a char code unit, keeping the low 16 bits when unchecked.
    /// Example: 13m and 5 give 65, stored as 'A'.
    /// </summary>
    internal override void Op(decimal[] col1, Int32[] col2, Char[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int32 v2 = a2? _columns[1].NullValue.intValue: (Int32)0;
        char v = _resultColumn.NullValue.charValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (char)((Int32)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (char)((Int32)col1[i] * col2[i]);
    } // Op decimal Int32 Char
    /// <summary>
    /// The multiply runs in Int32 and only the finished product is widened to double, so the value
    /// is limited to Int32's range. Example: 3.7m and 4 give 3 * 4 = 12, stored as 12.0.
    /// </summary>
    internal override void Op(decimal[] col1, Int32[] col2, Double[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int32 v2 = a2? _columns[1].NullValue.intValue: (Int32)0;
        Double v = _resultColumn.NullValue.doubleValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int32)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int32)col1[i] * col2[i];
    } // Op decimal Int32 Double
    /// <summary>
    /// The Int32 product is converted implicitly to float. Magnitudes above 16,777,216 may lose
    /// their lowest digits.
    /// </summary>
    internal override void Op(decimal[] col1, Int32[] col2, Single[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int32 v2 = a2? _columns[1].NullValue.intValue: (Int32)0;
        Single v = _resultColumn.NullValue.floatValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int32)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int32)col1[i] * col2[i];
    } // Op decimal Int32 Single
    /// <summary>
    /// The Int32 product converts to decimal exactly. The decimal's fraction was already truncated,
    /// so 1.5m and 3 give 3, not 4.5.
    /// </summary>
    internal override void Op(decimal[] col1, Int32[] col2, decimal[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int32 v2 = a2? _columns[1].NullValue.intValue: (Int32)0;
        decimal v = _resultColumn.NullValue.decimalValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (decimal)((Int32)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (decimal)((Int32)col1[i] * col2[i]);
    } // Op decimal Int32 decimal
    /// <summary>
    /// col1 is converted to Int16, throwing OverflowException outside -32,768 to 32,767. Int16
    /// times Int16 is computed in int. The largest magnitude, -32,768 times -32,768 =
    /// 1,073,741,824, fits in int, so the widened long result is exact.
    /// </summary>
    internal override void Op(decimal[] col1, Int16[] col2, long[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int16 v2 = a2? _columns[1].NullValue.shortValue: (Int16)0;
        long v = _resultColumn.NullValue.longValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int16)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int16)col1[i] * col2[i];
    } // Op decimal Int16 long
    /// <summary>
    /// For the reason traced in the long overload, an Int16 times Int16 product always fits in
    /// Int32, so this result is never wrapped.
    /// </summary>
    internal override void Op(decimal[] col1, Int16[] col2, Int32[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int16 v2 = a2? _columns[1].NullValue.shortValue: (Int16)0;
        Int32 v = _resultColumn.NullValue.intValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int16)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int16)col1[i] * col2[i];
    } // Op decimal Int16 Int32
    /// <summary>
    /// The int product is cut back to Int16. Unchecked, 300m and 200 give 60,000, stored as -5,536;
    /// results within -32,768 to 32,767 keep their value.
    /// </summary>
    internal override void Op(decimal[] col1, Int16[] col2, Int16[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int16 v2 = a2? _columns[1].NullValue.shortValue: (Int16)0;
        Int16 v = _resultColumn.NullValue.shortValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int16)((Int16)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int16)((Int16)col1[i] * col2[i]);
    } // Op decimal Int16 Int16
    /// <summary>
    /// The int product keeps its low 8 bits as a signed byte when unchecked. Example: 20m and 10
    /// give 200, stored as -56.
    /// </summary>
    internal override void Op(decimal[] col1, Int16[] col2, SByte[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int16 v2 = a2? _columns[1].NullValue.shortValue: (Int16)0;
        SByte v = _resultColumn.NullValue.sbyteValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (SByte)((Int16)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (SByte)((Int16)col1[i] * col2[i]);
    } // Op decimal Int16 SByte
    /// <summary>
    /// The int product keeps its low 8 bits as an unsigned byte when unchecked. Example: 16m and 16
    /// give 256, stored as 0.
    /// </summary>
    internal override void Op(decimal[] col1, Int16[] col2, Byte[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int16 v2 = a2? _columns[1].NullValue.shortValue: (Int16)0;
        Byte v = _resultColumn.NullValue.byteValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Byte)((Int16)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Byte)((Int16)col1[i] * col2[i]);
    } // Op decimal Int16 Byte
    /// <summary>
    /// The int product becomes a char code unit, keeping the low 16 bits when unchecked. Example:
    /// -1m and 1 give U+FFFF.
    /// </summary>
    internal override void Op(decimal[] col1, Int16[] col2, Char[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int16 v2 = a2? _columns[1].NullValue.shortValue: (Int16)0;
        char v = _resultColumn.NullValue.charValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (char)((Int16)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (char)((Int16)col1[i] * col2[i]);
    } // Op decimal Int16 Char
    /// <summary>
    /// The int product is at most 1,073,741,824 in magnitude, so widening to double is always
    /// exact.
    /// </summary>
    internal override void Op(decimal[] col1, Int16[] col2, Double[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int16 v2 = a2? _columns[1].NullValue.shortValue: (Int16)0;
        Double v = _resultColumn.NullValue.doubleValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int16)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int16)col1[i] * col2[i];
    } // Op decimal Int16 Double
    /// <summary>
    /// The int product converts implicitly to float. Magnitudes above 16,777,216 can round,
    /// although 1,073,741,824 itself is exactly representable.
    /// </summary>
    internal override void Op(decimal[] col1, Int16[] col2, Single[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int16 v2 = a2? _columns[1].NullValue.shortValue: (Int16)0;
        Single v = _resultColumn.NullValue.floatValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int16)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int16)col1[i] * col2[i];
    } // Op decimal Int16 Single
    /// <summary>
    /// The int product converts to decimal exactly, but the fraction of col1 is lost first.
    /// Example: 7.9m and 2 give 14.
    /// </summary>
    internal override void Op(decimal[] col1, Int16[] col2, decimal[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        Int16 v2 = a2? _columns[1].NullValue.shortValue: (Int16)0;
        decimal v = _resultColumn.NullValue.decimalValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (decimal)((Int16)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (decimal)((Int16)col1[i] * col2[i]);
    } // Op decimal Int16 decimal
    /// <summary>
    /// col1 is converted to SByte, throwing OverflowException outside -128 to 127. The SByte
    /// operands multiply in int, so the product lies between -16,256 and 16,384 before widening to
    /// long.
    /// </summary>
    internal override void Op(decimal[] col1, SByte[] col2, long[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        SByte v2 = a2? _columns[1].NullValue.sbyteValue: (SByte)0;
        long v = _resultColumn.NullValue.longValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (SByte)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (SByte)col1[i] * col2[i];
    } // Op decimal SByte long
    /// <summary>
    /// The SByte times SByte product is already int and is stored without any cast, so it never
    /// wraps.
    /// </summary>
    internal override void Op(decimal[] col1, SByte[] col2, Int32[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        SByte v2 = a2? _columns[1].NullValue.sbyteValue: (SByte)0;
        Int32 v = _resultColumn.NullValue.intValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (SByte)col1[i] * col2[i];
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (SByte)col1[i] * col2[i];
    } // Op decimal SByte Int32
    /// <summary>
    /// Products lie between -16,256 and 16,384, which fits in Int16, so the outer cast never
    /// changes the value.
    /// </summary>
    internal override void Op(decimal[] col1, SByte[] col2, Int16[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        SByte v2 = a2? _columns[1].NullValue.sbyteValue: (SByte)0;
        Int16 v = _resultColumn.NullValue.shortValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Int16)((SByte)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Int16)((SByte)col1[i] * col2[i]);
    } // Op decimal SByte Int16
    /// <summary>
    /// The int product is cut back to SByte. Unchecked, 16m and 10 give 160, stored as -96;
    /// products within -128 to 127 keep their value.
    /// </summary>
    internal override void Op(decimal[] col1, SByte[] col2, SByte[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        SByte v2 = a2? _columns[1].NullValue.sbyteValue: (SByte)0;
        SByte v = _resultColumn.NullValue.sbyteValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (SByte)((SByte)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (SByte)((SByte)col1[i] * col2[i]);
    } // Op decimal SByte SByte
    /// <summary>
    /// The int product keeps its low 8 bits as an unsigned byte when unchecked. Example: 3m and -2
    /// give -6, stored as 250.
    /// </summary>
    internal override void Op(decimal[] col1, SByte[] col2, Byte[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        SByte v2 = a2? _columns[1].NullValue.sbyteValue: (SByte)0;
        Byte v = _resultColumn.NullValue.byteValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (Byte)((SByte)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (Byte)((SByte)col1[i] * col2[i]);
    } // Op decimal SByte Byte
    /// <summary>
    /// The int product becomes a char code unit. Products from 0 to 16,384 are kept as they are.
    /// Negative products wrap when unchecked: -6 is stored as U+FFFA.
    /// </summary>
    internal override void Op(decimal[] col1, SByte[] col2, Char[] res, Int32 count)  {
      if (_allowNull) {
        bool a1 = _columns[0].AllowNull;
        bool a2 = _columns[1].AllowNull;
        decimal v1 = a1? _columns[0].NullValue.decimalValue: (decimal)0;
        SByte v2 = a2? _columns[1].NullValue.sbyteValue: (SByte)0;
        char v = _resultColumn.NullValue.charValue;
        for (int i=0; i<count; i++) {
          if (a1 && (v1 == col1[i]) || a2 && (v2 == col2[i]))
            res[i] = v;
          else
            res[i] = (char)((SByte)col1[i] * col2[i]);
        }
      } else
        for (int i=0; i<count; i++)
          res[i] = (char)((SByte)col1[i] * col2[i]);
    } // Op decimal SByte Char
  } // MultiplyBinary
}
