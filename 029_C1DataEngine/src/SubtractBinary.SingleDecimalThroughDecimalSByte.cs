/*
 * Computes element-wise differences col1[i] - col2[i] over the first count entries of two parallel
 * operand arrays and writes them into a result array of the overload's element type. It covers
 * float minus decimal, and decimal minus long, int, short or sbyte. Every overload follows one
 * pattern: when the inherited _allowNull flag is set, it reads each column's null sentinel from
 * _columns[0], _columns[1] and _resultColumn once, then writes the result sentinel for any row
 * where an operand equals its column's sentinel; otherwise it computes every row. The
 * float-decimal overloads narrow the decimal to float and subtract in float. The decimal-integer
 * overloads first truncate the decimal to the integer operand's type, then subtract and convert to
 * the result type.
 */
namespace C1.DataEngine {
  using C1.Win.Localization;
  using System.Reflection;
  using System.ComponentModel.Design;
  using System.Security.Cryptography;

  /// <summary>
  /// Holds the subtraction kernels, chosen by overload resolution on the three array element types;
  /// in every overload the first array is the left operand and is checked against _columns[0], the
  /// second against _columns[1].
  /// </summary>
  [SmartAssembly.Attributes.DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class SubtractBinary : BinaryOperation
  {
    /// <summary>
    /// Subtracts in float and truncates toward zero into int: 5.7f and 2.2m give about 3.5, stored
    /// as 3, and -1.5f minus 0m stores -1. Differences outside int's range follow C#'s unchecked
    /// float-to-integer rule, where the value is unspecified. Only indexes below count are written,
    /// so a count of zero or less writes nothing and entries at or past count keep their old
    /// values.
    /// </summary>
    internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
    {
      // When _allowNull is false, no sentinel comparisons run and every row gets a computed
      // difference, even if a value equals a column's NullValue.
      if (_allowNull)
      {
        // Each operand column decides separately whether it has a sentinel; a column without one
        // is never matched.
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        // The zero fallbacks are never compared: the && in the row test short-circuits on a false
        // flag, so a real 0 in a non-nullable column still yields a difference.
        float null1 =allowNull1?_columns[0].NullValue.floatValue:(float)0.0;
        decimal null2 =allowNull2?_columns[1].NullValue.decimalValue:new decimal(0);
        // The result sentinel is read once outside the loop and copied into every null row.
        int nullResult =_resultColumn.NullValue.intValue;
        for (int i = 0; i<count;i++)
        {
          // One matching operand is enough to make the row null. The float test uses ==, so a NaN
          // sentinel would never match, and the decimal test ignores scale, so 1.0m matches a 1m
          // sentinel.
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(int)(col1[i]-(float)col2[i]);
        }
      }
      else
      {
        // Same arithmetic as the nullable branch, with no sentinel check.
        for(int i=0;i<count;i++)
          res[i]=(int)(col1[i]-(float)col2[i]);
      }
    }
    /// <summary>
    /// Same scheme with a short result: 100.9f - 0.5m gives 100.4f and stores 100, truncated toward
    /// zero.
    /// </summary>
    internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        float null1 =allowNull1?_columns[0].NullValue.floatValue:(float)0.0;
        decimal null2 =allowNull2?_columns[1].NullValue.decimalValue:new decimal(0);
        short nullResult =_resultColumn.NullValue.shortValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(short)(col1[i]-(float)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(short)(col1[i]-(float)col2[i]);
      }
    }
    /// <summary>
    /// Produces an sbyte per row; 10.25f - 3.5m is 6.75f, truncated to 6.
    /// </summary>
    internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        float null1 =allowNull1?_columns[0].NullValue.floatValue:(float)0.0;
        decimal null2 =allowNull2?_columns[1].NullValue.decimalValue:new decimal(0);
        sbyte nullResult =_resultColumn.NullValue.sbyteValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(sbyte)(col1[i]-(float)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(sbyte)(col1[i]-(float)col2[i]);
      }
    }
    /// <summary>
    /// Produces a byte per row; 200.0f - 55.5m gives 144.5f and stores 144.
    /// </summary>
    internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        float null1 =allowNull1?_columns[0].NullValue.floatValue:(float)0.0;
        decimal null2 =allowNull2?_columns[1].NullValue.decimalValue:new decimal(0);
        byte nullResult =_resultColumn.NullValue.byteValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(byte)(col1[i]-(float)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(byte)(col1[i]-(float)col2[i]);
      }
    }
    /// <summary>
    /// The difference is truncated to ushort and stored as a UTF-16 code unit, so 66.7f - 1m gives
    /// 65.7f, then 65, stored as 'A'.
    /// </summary>
    internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        float null1 =allowNull1?_columns[0].NullValue.floatValue:(float)0.0;
        decimal null2 =allowNull2?_columns[1].NullValue.decimalValue:new decimal(0);
        char nullResult =_resultColumn.NullValue.charValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(char)(ushort)(col1[i]-(float)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(char)(ushort)(col1[i]-(float)col2[i]);
      }
    }
    /// <summary>
    /// The float difference is widened to double after the subtraction, so the stored value has
    /// only float precision: 0.1f - 0m stores about 0.100000001490116, not 0.1.
    /// </summary>
    internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        float null1 =allowNull1?_columns[0].NullValue.floatValue:(float)0.0;
        decimal null2 =allowNull2?_columns[1].NullValue.decimalValue:new decimal(0);
        double nullResult =_resultColumn.NullValue.doubleValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =col1[i]-(float)col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=col1[i]-(float)col2[i];
      }
    }
    /// <summary>
    /// col2 is rounded to the nearest float before subtracting, so 0.1m becomes 0.1f. The outer
    /// (float) cast leaves the value as is, since float minus float is already float.
    /// </summary>
    internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        float null1 =allowNull1?_columns[0].NullValue.floatValue:(float)0.0;
        decimal null2 =allowNull2?_columns[1].NullValue.decimalValue:new decimal(0);
        float nullResult =_resultColumn.NullValue.floatValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(float)(col1[i]-(float)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(float)(col1[i]-(float)col2[i]);
      }
    }
    /// <summary>
    /// The float difference returns to decimal through C#'s float-to-decimal conversion, which
    /// keeps at most seven significant digits and throws OverflowException for NaN, infinity or a
    /// magnitude beyond decimal's range; 1.5f - 0.25m gives 1.25f and stores 1.25m.
    /// </summary>
    internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        float null1 =allowNull1?_columns[0].NullValue.floatValue:(float)0.0;
        decimal null2 =allowNull2?_columns[1].NullValue.decimalValue:new decimal(0);
        decimal nullResult =_resultColumn.NullValue.decimalValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(decimal)(float)(col1[i]-(float)col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(decimal)(float)(col1[i]-(float)col2[i]);
      }
    }
    /// <summary>
    /// Truncates col1 toward zero to long before subtracting, so 7.9m - 3L stores 4 and -7.9m - 3L
    /// stores -10. A decimal outside long's range makes the conversion throw OverflowException,
    /// leaving earlier rows of res already written.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        long null2 =allowNull2?_columns[1].NullValue.longValue:(long)0;
        long nullResult =_resultColumn.NullValue.longValue;
        for (int i = 0; i<count;i++)
        {
          // The sentinel test runs on the untruncated decimal, so a col1 of 7.9m matches only a
          // 7.9m sentinel, not 7m.
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(long)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(long)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// Subtracts in long, then keeps the low 32 bits in an unchecked context: 4294967297m - 0L
    /// gives 4294967297, stored as 1.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        long null2 =allowNull2?_columns[1].NullValue.longValue:(long)0;
        int nullResult =_resultColumn.NullValue.intValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(int)((long)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(int)((long)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// The long difference is narrowed to short: 40000m - 0L is 40000, whose low 16 bits give
    /// -25536 in an unchecked context.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        long null2 =allowNull2?_columns[1].NullValue.longValue:(long)0;
        short nullResult =_resultColumn.NullValue.shortValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(short)((long)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(short)((long)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Narrows the long difference to sbyte: 10.5m - 3L gives 10 - 3 = 7, while 130m - 0L stores
    /// -126 unchecked.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        long null2 =allowNull2?_columns[1].NullValue.longValue:(long)0;
        sbyte nullResult =_resultColumn.NullValue.sbyteValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(sbyte)((long)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(sbyte)((long)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Narrows the long difference to byte: 2m - 3L gives -1, stored as 255 unchecked.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        long null2 =allowNull2?_columns[1].NullValue.longValue:(long)0;
        byte nullResult =_resultColumn.NullValue.byteValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(byte)((long)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(byte)((long)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Narrows the long difference straight to a UTF-16 code unit: 100m - 35L gives 65, stored as
    /// 'A', and a difference of -1 becomes code unit 65535 unchecked.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        long null2 =allowNull2?_columns[1].NullValue.longValue:(long)0;
        char nullResult =_resultColumn.NullValue.charValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(char)((long)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(char)((long)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// The long difference is widened implicitly to double, which is exact only up to 2^53 in
    /// magnitude: 9007199254740993m - 0L stores 9007199254740992.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        long null2 =allowNull2?_columns[1].NullValue.longValue:(long)0;
        double nullResult =_resultColumn.NullValue.doubleValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(long)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(long)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// The long difference is widened implicitly to float, exact only up to 2^24: 16777217m - 0L
    /// stores 16777216.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        long null2 =allowNull2?_columns[1].NullValue.longValue:(long)0;
        float nullResult =_resultColumn.NullValue.floatValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(long)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(long)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// The long difference converts back to decimal exactly, but col1's fraction is already gone:
    /// 7.9m - 3L stores 4m, not 4.9m.
    /// </summary>
    internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        long null2 =allowNull2?_columns[1].NullValue.longValue:(long)0;
        decimal nullResult =_resultColumn.NullValue.decimalValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(decimal)((long)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(decimal)((long)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Truncates col1 to int, throwing OverflowException outside int's range, and subtracts in int
    /// before widening to long. The difference therefore wraps at 32 bits first: -2147483648m - 1
    /// gives 2147483647 in an unchecked context, not -2147483649.
    /// </summary>
    internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        int null2 =allowNull2?_columns[1].NullValue.intValue:(int)0;
        long nullResult =_resultColumn.NullValue.longValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(int)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(int)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// Truncation and subtraction both stay in int: 5.99m - 2 gives 5 - 2 and stores 3.
    /// </summary>
    internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        int null2 =allowNull2?_columns[1].NullValue.intValue:(int)0;
        int nullResult =_resultColumn.NullValue.intValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(int)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(int)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// The int difference is narrowed to short: 3.7m - 1 gives 2, and 32767m - -1 gives 32768, kept
    /// as -32768 unchecked.
    /// </summary>
    internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        int null2 =allowNull2?_columns[1].NullValue.intValue:(int)0;
        short nullResult =_resultColumn.NullValue.shortValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(short)((int)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(short)((int)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Narrows the int difference to sbyte: -2.5m - 1 gives -2 - 1 = -3, and 127m - -1 gives 128,
    /// stored as -128 unchecked.
    /// </summary>
    internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        int null2 =allowNull2?_columns[1].NullValue.intValue:(int)0;
        sbyte nullResult =_resultColumn.NullValue.sbyteValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(sbyte)((int)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(sbyte)((int)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Narrows the int difference to byte: 0m - 1 gives -1, stored as 255, and 300m - 0 keeps the
    /// low 8 bits, 44.
    /// </summary>
    internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        int null2 =allowNull2?_columns[1].NullValue.intValue:(int)0;
        byte nullResult =_resultColumn.NullValue.byteValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(byte)((int)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(byte)((int)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Narrows the int difference to a UTF-16 code unit: 97.4m - 0 gives 97, 'a', and 65536m - 0
    /// wraps to code unit 0.
    /// </summary>
    internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        int null2 =allowNull2?_columns[1].NullValue.intValue:(int)0;
        char nullResult =_resultColumn.NullValue.charValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(char)((int)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(char)((int)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Every int fits in a double, so the difference converts exactly; col1's fraction is dropped
    /// beforehand, so 1.5m - 1 stores 0.
    /// </summary>
    internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        int null2 =allowNull2?_columns[1].NullValue.intValue:(int)0;
        double nullResult =_resultColumn.NullValue.doubleValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(int)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(int)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// Widens the int difference implicitly to float, which rounds above 2^24: 16777217m - 0 stores
    /// 16777216.
    /// </summary>
    internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        int null2 =allowNull2?_columns[1].NullValue.intValue:(int)0;
        float nullResult =_resultColumn.NullValue.floatValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(int)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(int)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// Converts the int difference back to decimal exactly; -0.5m - 0 truncates col1 to 0 and
    /// stores 0m.
    /// </summary>
    internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        int null2 =allowNull2?_columns[1].NullValue.intValue:(int)0;
        decimal nullResult =_resultColumn.NullValue.decimalValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(decimal)((int)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(decimal)((int)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Truncates col1 to short, throwing OverflowException outside -32768..32767, so 40000m throws
    /// even though a long could hold the result. Both shorts are promoted to int before
    /// subtracting, so -32768 - 32767 gives -65535 without wrapping, then widens to long.
    /// </summary>
    internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        short null2 =allowNull2?_columns[1].NullValue.shortValue:(short)0;
        long nullResult =_resultColumn.NullValue.longValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(short)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(short)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// The difference of two promoted shorts always fits in int, so no wrapping occurs: 12.9m - 20
    /// gives 12 - 20 and stores -8.
    /// </summary>
    internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        short null2 =allowNull2?_columns[1].NullValue.shortValue:(short)0;
        int nullResult =_resultColumn.NullValue.intValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(short)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(short)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// The int difference is narrowed back to short: -32768m - 1 gives -32769, kept as 32767
    /// unchecked.
    /// </summary>
    internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        short null2 =allowNull2?_columns[1].NullValue.shortValue:(short)0;
        short nullResult =_resultColumn.NullValue.shortValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(short)((short)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(short)((short)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Narrows the int difference to sbyte: 50m - -80 gives 130, stored as -126 unchecked.
    /// </summary>
    internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        short null2 =allowNull2?_columns[1].NullValue.shortValue:(short)0;
        sbyte nullResult =_resultColumn.NullValue.sbyteValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(sbyte)((short)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(sbyte)((short)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Narrows the int difference to byte: 10m - 11 gives -1, stored as 255.
    /// </summary>
    internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        short null2 =allowNull2?_columns[1].NullValue.shortValue:(short)0;
        byte nullResult =_resultColumn.NullValue.byteValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(byte)((short)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(byte)((short)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// The int difference becomes a UTF-16 code unit: 72m - 0 gives 'H', and a negative difference
    /// wraps, so -1 gives code unit 65535.
    /// </summary>
    internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        short null2 =allowNull2?_columns[1].NullValue.shortValue:(short)0;
        char nullResult =_resultColumn.NullValue.charValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(char)((short)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(char)((short)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Stores the int difference as double exactly; 2.75m - -3 gives 2 + 3 = 5.
    /// </summary>
    internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        short null2 =allowNull2?_columns[1].NullValue.shortValue:(short)0;
        double nullResult =_resultColumn.NullValue.doubleValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(short)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(short)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// The difference lies within -65535..65535, well inside float's exact 2^24 limit, so the
    /// stored float is exact: 100.5m - 1 stores 99.
    /// </summary>
    internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        short null2 =allowNull2?_columns[1].NullValue.shortValue:(short)0;
        float nullResult =_resultColumn.NullValue.floatValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(short)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(short)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// Converts the difference back to decimal: -3.9m - 2 truncates col1 to -3 and stores -5m.
    /// </summary>
    internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        short null2 =allowNull2?_columns[1].NullValue.shortValue:(short)0;
        decimal nullResult =_resultColumn.NullValue.decimalValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(decimal)((short)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(decimal)((short)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Truncates col1 to sbyte, throwing OverflowException for values outside -128..127 such as
    /// 128m. Both sbytes are promoted to int, so the difference lies in -255..255 and widens to
    /// long unchanged: -128m - 127 stores -255.
    /// </summary>
    internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        sbyte null2 =allowNull2?_columns[1].NullValue.sbyteValue:(sbyte)0;
        long nullResult =_resultColumn.NullValue.longValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(sbyte)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(sbyte)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// Same promotion to int with no wrapping; 5.5m - -5 gives 5 + 5 and stores 10.
    /// </summary>
    internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        sbyte null2 =allowNull2?_columns[1].NullValue.sbyteValue:(sbyte)0;
        int nullResult =_resultColumn.NullValue.intValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(sbyte)col1[i]-col2[i];
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(sbyte)col1[i]-col2[i];
      }
    }
    /// <summary>
    /// Every sbyte difference, -255..255, fits in short, so the narrowing cast keeps the value:
    /// 127m - -128 stores 255.
    /// </summary>
    internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        sbyte null2 =allowNull2?_columns[1].NullValue.sbyteValue:(sbyte)0;
        short nullResult =_resultColumn.NullValue.shortValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(short)((sbyte)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(short)((sbyte)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Narrows the int difference to sbyte: 100m - -100 gives 200, stored as -56 unchecked.
    /// </summary>
    internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        sbyte null2 =allowNull2?_columns[1].NullValue.sbyteValue:(sbyte)0;
        sbyte nullResult =_resultColumn.NullValue.sbyteValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(sbyte)((sbyte)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(sbyte)((sbyte)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// Narrows the int difference to byte: -1m - 0 gives -1, stored as 255, while 127m - -128 gives
    /// 255 and is stored unchanged.
    /// </summary>
    internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        sbyte null2 =allowNull2?_columns[1].NullValue.sbyteValue:(sbyte)0;
        byte nullResult =_resultColumn.NullValue.byteValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(byte)((sbyte)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(byte)((sbyte)col1[i]-col2[i]);
      }
    }
    /// <summary>
    /// The difference becomes a UTF-16 code unit: 48m - 0 gives '0', and a negative difference
    /// wraps near the top of the range, so -255 gives code unit 65281.
    /// </summary>
    internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
    {
      if (_allowNull)
      {
        bool allowNull1 =_columns[0].AllowNull;
        bool allowNull2 =_columns[1].AllowNull;
        decimal null1 =allowNull1?_columns[0].NullValue.decimalValue:new decimal(0);
        sbyte null2 =allowNull2?_columns[1].NullValue.sbyteValue:(sbyte)0;
        char nullResult =_resultColumn.NullValue.charValue;
        for (int i = 0; i<count;i++)
        {
          if ((allowNull1 && (null1 == col1[i]) || allowNull2 && (null2 == col2[i])))
            res[i] =nullResult;
          else
            res[i] =(char)((sbyte)col1[i]-col2[i]);
        }
      }
      else
      {
        for(int i=0;i<count;i++)
          res[i]=(char)((sbyte)col1[i]-col2[i]);
      }
    }
  }
}
