/*
 * Subtracts a right column from a left column element by element, filling a caller-supplied result
 * array for one block of count rows. One Op overload exists for each pairing of right-operand
 * array type and result array type; in every overload shown the left operand is a long array, and
 * the difference is computed in long arithmetic before it is converted to the result element type.
 * When _nullWise is set, an overload reads the null markers once, then writes the result column's
 * NullValue wherever either operand equals its own marker. Each loop rechecks _cancel before every
 * element, so a cancelled run stops partway and leaves later result slots untouched.
 */
using System;

namespace C1.DataEngine
{
  /// <summary>
  /// Subtract operation on two data columns.
  /// </summary>
  internal class SubtractBinary : BinaryOperation
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SubtractBinary"/> class.
    /// </summary>
    /// <param name="column1">Left column operand.</param>
    /// <param name="column2">Right column operand.</param>
    /// <param name="resultColumn">Column name that will contain the result.</param>
    public SubtractBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
      : base(column1, column2, resultColumn)
    {
      // Passes the operands and result column name to BinaryOperation and only records the
      // operation name here. Op always computes the first array minus the second, so swapping the
      // operands negates every non-null result.
      _operationName = "SubtractBinary";
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SubtractBinary"/> class.
    /// </summary>
    public SubtractBinary()
    {
      // Records the same operation name as the operand constructor but hands no columns to the
      // base constructor.
      _operationName = "SubtractBinary";
    }


    /// <summary>
    /// Long minus long into long, with no cast. In an unchecked context the subtraction wraps
    /// silently, so long.MinValue - 1 yields long.MaxValue. Each index from 0 to count-1 is written
    /// at most once, so col1, col2 and res must each hold at least count elements.
    /// </summary>
    internal override void Op(long[] col1, long[] col2, long[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        // A marker is loaded only when that operand allows nulls; otherwise 0 is stored. The
        // short-circuit && in the test below means that 0 is never compared against data, so a
        // real 0 is not mistaken for null.
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        long nv2 = allownull2 ? _Ce[1].NullValue.Long : 0L;
        // The result marker is read without checking AllowNull on the result side, and it is
        // written into every slot where either operand holds its marker.
        long nvNull = _Cr.NullValue.Long;
        for (int i = 0; i < count && !_cancel; i++)
        {
          // Either operand being null makes the result null. With nv1 = -1 and col1[i] = -1,
          // res[i] gets nvNull whatever col2[i] holds. Because && binds tighter than ||, each
          // AllowNull flag guards only its own comparison.
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = col1[i] - col2[i];
          }
        }
      }
      else
      {
        // Without null propagation, marker values are subtracted like any other numbers.
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = col1[i] - col2[i];
        }
      }
    }
    /// <summary>
    /// Long minus long into int. The null tests run on the full long inputs before any narrowing.
    /// The long difference is then cast to int, which in an unchecked context keeps only the low 32
    /// bits, so 3000000000 - 0 becomes -1294967296.
    /// </summary>
    internal override void Op(long[] col1, long[] col2, int[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        long nv2 = allownull2 ? _Ce[1].NullValue.Long : 0L;
        // nvNull already has the result element type, so the null branch stores it with no
        // conversion inside the loop.
        int nvNull = _Cr.NullValue.Int;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (int)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (int)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus long into short. The cast keeps the low 16 bits when unchecked: 100 - 30 stays
    /// 70, but 40000 - 0 becomes -25536.
    /// </summary>
    internal override void Op(long[] col1, long[] col2, short[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        long nv2 = allownull2 ? _Ce[1].NullValue.Long : 0L;
        short nvNull = _Cr.NullValue.Short;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (short)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (short)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus long into sbyte. Only the low 8 bits survive an unchecked cast: 200 - 0 becomes
    /// -56, and -100 - 100 = -200 becomes 56.
    /// </summary>
    internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        long nv2 = allownull2 ? _Ce[1].NullValue.Long : 0L;
        sbyte nvNull = _Cr.NullValue.SByte;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (sbyte)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (sbyte)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus long into byte. Negative or large differences wrap modulo 256 when unchecked: 3 -
    /// 5 = -2 becomes 254, and 300 - 0 becomes 44.
    /// </summary>
    internal override void Op(long[] col1, long[] col2, byte[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        long nv2 = allownull2 ? _Ce[1].NullValue.Long : 0L;
        byte nvNull = _Cr.NullValue.Byte;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (byte)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (byte)(col1[i] - col2[i]);
        }
      }
    }
    internal override void Op(long[] col1, long[] col2, char[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        long nv2 = allownull2 ? _Ce[1].NullValue.Long : 0L;
        char nvNull = _Cr.NullValue.Char;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (char)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (char)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus long into double, using the implicit long-to-double conversion. Values up to 2^53
    /// in magnitude convert exactly; larger ones are rounded, so 9007199254740993 becomes
    /// 9007199254740992.0. The null branch stores the result column's Double marker.
    /// </summary>
    internal override void Op(long[] col1, long[] col2, double[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        long nv2 = allownull2 ? _Ce[1].NullValue.Long : 0L;
        double nvNull = _Cr.NullValue.Double;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = col1[i] - col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = col1[i] - col2[i];
        }
      }
    }
    /// <summary>
    /// Long minus long into float. The implicit conversion keeps 24 significant bits, so 16777217 -
    /// 0 is stored as 16777216f. The null marker comes from the result column's Float value.
    /// </summary>
    internal override void Op(long[] col1, long[] col2, float[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        long nv2 = allownull2 ? _Ce[1].NullValue.Long : 0L;
        float nvNull = _Cr.NullValue.Float;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = col1[i] - col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = col1[i] - col2[i];
        }
      }
    }
    /// <summary>
    /// Long minus long into decimal. Converting a long to decimal is exact, but the subtraction
    /// happens in long first, so any wrap occurs before the conversion and carries into the decimal
    /// result.
    /// </summary>
    internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        long nv2 = allownull2 ? _Ce[1].NullValue.Long : 0L;
        decimal nvNull = _Cr.NullValue.Decimal;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (decimal)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (decimal)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus int into long. col2[i] is widened to long before subtracting, so 0 - int.MinValue
    /// gives 2147483648 without wrapping. The right marker is read as an int through NullValue.Int
    /// and compared with the int values directly.
    /// </summary>
    internal override void Op(long[] col1, int[] col2, long[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        // The right-hand marker has the right operand's element type, so each column is tested
        // against a marker of its own width.
        int nv2 = allownull2 ? _Ce[1].NullValue.Int : 0;
        long nvNull = _Cr.NullValue.Long;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = col1[i] - col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = col1[i] - col2[i];
        }
      }
    }
    /// <summary>
    /// Long minus int into int. The long difference is narrowed when unchecked: 5 - int.MinValue =
    /// 2147483653 becomes -2147483643 after the int cast.
    /// </summary>
    internal override void Op(long[] col1, int[] col2, int[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        int nv2 = allownull2 ? _Ce[1].NullValue.Int : 0;
        int nvNull = _Cr.NullValue.Int;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (int)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (int)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus int into short. For example, 0 - 40000 = -40000 keeps its low 16 bits and becomes
    /// 25536.
    /// </summary>
    internal override void Op(long[] col1, int[] col2, short[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        int nv2 = allownull2 ? _Ce[1].NullValue.Int : 0;
        short nvNull = _Cr.NullValue.Short;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (short)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (short)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus int into sbyte. For example, 10 - 20 = -10 stays -10, while 0 - 130 = -130
    /// becomes 126 after the unchecked cast.
    /// </summary>
    internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        int nv2 = allownull2 ? _Ce[1].NullValue.Int : 0;
        sbyte nvNull = _Cr.NullValue.SByte;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (sbyte)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (sbyte)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus int into byte. For example, 0 - 1 = -1 becomes 255, and 7 - 2 stays 5.
    /// </summary>
    internal override void Op(long[] col1, int[] col2, byte[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        int nv2 = allownull2 ? _Ce[1].NullValue.Int : 0;
        byte nvNull = _Cr.NullValue.Byte;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (byte)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (byte)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus int into char. For example, 0 - (-66) = 66 is stored as 'B'; differences outside
    /// 0 to 65535 keep only their low 16 bits.
    /// </summary>
    internal override void Op(long[] col1, int[] col2, char[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        int nv2 = allownull2 ? _Ce[1].NullValue.Int : 0;
        char nvNull = _Cr.NullValue.Char;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (char)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (char)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus int into double. The int is widened to long, subtracted, and the long result is
    /// then converted to double, with the same rounding above 2^53 as the long-long case.
    /// </summary>
    internal override void Op(long[] col1, int[] col2, double[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        int nv2 = allownull2 ? _Ce[1].NullValue.Int : 0;
        double nvNull = _Cr.NullValue.Double;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = col1[i] - col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = col1[i] - col2[i];
        }
      }
    }
    /// <summary>
    /// Long minus int into float. The exact long difference is rounded to float's 24-bit
    /// significand, so 16777217 - 0 becomes 16777216f.
    /// </summary>
    internal override void Op(long[] col1, int[] col2, float[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        int nv2 = allownull2 ? _Ce[1].NullValue.Int : 0;
        float nvNull = _Cr.NullValue.Float;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = col1[i] - col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = col1[i] - col2[i];
        }
      }
    }
    /// <summary>
    /// Long minus int into decimal. The long difference converts exactly, and the result column's
    /// Decimal marker fills null slots.
    /// </summary>
    internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        int nv2 = allownull2 ? _Ce[1].NullValue.Int : 0;
        decimal nvNull = _Cr.NullValue.Decimal;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (decimal)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (decimal)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus short into long. The short values are widened before subtracting. The right
    /// marker is read through NullValue.Short and compared against the short values as they are.
    /// </summary>
    internal override void Op(long[] col1, short[] col2, long[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        // The explicit (short)0 cast is needed so that both branches of the conditional have type
        // short.
        short nv2 = allownull2 ? _Ce[1].NullValue.Short : (short)0;
        long nvNull = _Cr.NullValue.Long;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = col1[i] - col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = col1[i] - col2[i];
        }
      }
    }
    /// <summary>
    /// Long minus short into int. The difference is computed in long and narrowed, so 3000000000 -
    /// 0 becomes -1294967296 here as well.
    /// </summary>
    internal override void Op(long[] col1, short[] col2, int[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        short nv2 = allownull2 ? _Ce[1].NullValue.Short : (short)0;
        int nvNull = _Cr.NullValue.Int;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (int)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (int)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus short into short. The inputs fit in short but the difference may not: 32767 -
    /// (-1) = 32768 wraps to -32768 after the unchecked cast.
    /// </summary>
    internal override void Op(long[] col1, short[] col2, short[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        short nv2 = allownull2 ? _Ce[1].NullValue.Short : (short)0;
        short nvNull = _Cr.NullValue.Short;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (short)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (short)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus short into sbyte. For example, 0 - 200 = -200 becomes 56; only the low 8 bits
    /// remain.
    /// </summary>
    internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        short nv2 = allownull2 ? _Ce[1].NullValue.Short : (short)0;
        sbyte nvNull = _Cr.NullValue.SByte;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (sbyte)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (sbyte)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus short into byte. For example, 256 - 0 becomes 0, and 10 - 11 becomes 255.
    /// </summary>
    internal override void Op(long[] col1, short[] col2, byte[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        short nv2 = allownull2 ? _Ce[1].NullValue.Short : (short)0;
        byte nvNull = _Cr.NullValue.Byte;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (byte)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (byte)(col1[i] - col2[i]);
        }
      }
    }
    internal override void Op(long[] col1, short[] col2, char[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        short nv2 = allownull2 ? _Ce[1].NullValue.Short : (short)0;
        char nvNull = _Cr.NullValue.Char;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (char)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (char)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus short into double. The subtraction is exact in long, and only the final
    /// conversion can round, for results beyond 2^53 in magnitude.
    /// </summary>
    internal override void Op(long[] col1, short[] col2, double[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        short nv2 = allownull2 ? _Ce[1].NullValue.Short : (short)0;
        double nvNull = _Cr.NullValue.Double;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = col1[i] - col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = col1[i] - col2[i];
        }
      }
    }
    /// <summary>
    /// Long minus short into float. Results above 2^24 in magnitude may lose low-order digits in
    /// the conversion.
    /// </summary>
    internal override void Op(long[] col1, short[] col2, float[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        short nv2 = allownull2 ? _Ce[1].NullValue.Short : (short)0;
        float nvNull = _Cr.NullValue.Float;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = col1[i] - col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = col1[i] - col2[i];
        }
      }
    }
    /// <summary>
    /// Long minus short into decimal. The conversion is exact, and null slots get the result
    /// column's Decimal marker.
    /// </summary>
    internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        short nv2 = allownull2 ? _Ce[1].NullValue.Short : (short)0;
        decimal nvNull = _Cr.NullValue.Decimal;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (decimal)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (decimal)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus sbyte into long. The sbyte values are widened before subtracting. The right
    /// marker is read through NullValue.SByte, with a (sbyte)0 placeholder when nulls are not
    /// allowed.
    /// </summary>
    internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        sbyte nv2 = allownull2 ? _Ce[1].NullValue.SByte : (sbyte)0;
        long nvNull = _Cr.NullValue.Long;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = col1[i] - col2[i];
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = col1[i] - col2[i];
        }
      }
    }
    /// <summary>
    /// Long minus sbyte into int. For example, 5 - (-3) = 8 stays 8; only differences outside the
    /// int range are changed by the cast.
    /// </summary>
    internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        sbyte nv2 = allownull2 ? _Ce[1].NullValue.SByte : (sbyte)0;
        int nvNull = _Cr.NullValue.Int;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (int)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (int)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus sbyte into short. For example, 40000 - 0 becomes -25536 after keeping the low 16
    /// bits.
    /// </summary>
    internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        sbyte nv2 = allownull2 ? _Ce[1].NullValue.SByte : (sbyte)0;
        short nvNull = _Cr.NullValue.Short;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (short)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (short)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus sbyte into sbyte. Even sbyte-sized inputs can overflow: 127 - (-1) = 128 becomes
    /// -128 after the unchecked cast.
    /// </summary>
    internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        sbyte nv2 = allownull2 ? _Ce[1].NullValue.SByte : (sbyte)0;
        sbyte nvNull = _Cr.NullValue.SByte;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (sbyte)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (sbyte)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus sbyte into byte. For example, 0 - (-128) = 128 fits and stays 128, while -1 - 0
    /// becomes 255.
    /// </summary>
    internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        sbyte nv2 = allownull2 ? _Ce[1].NullValue.SByte : (sbyte)0;
        byte nvNull = _Cr.NullValue.Byte;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (byte)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (byte)(col1[i] - col2[i]);
        }
      }
    }
    /// <summary>
    /// Long minus sbyte into char. For example, 65 - (-1) = 66 is stored as 'B'. With _nullWise
    /// set, a null in either operand writes the result column's Char marker instead.
    /// </summary>
    internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
    {
      if (_nullWise)
      {
        bool allownull1 = _Ce[0].AllowNull;
        bool allownull2 = _Ce[1].AllowNull;
        long nv1 = allownull1 ? _Ce[0].NullValue.Long : 0L;
        sbyte nv2 = allownull2 ? _Ce[1].NullValue.SByte : (sbyte)0;
        char nvNull = _Cr.NullValue.Char;
        for (int i = 0; i < count && !_cancel; i++)
        {
          if (allownull1 && nv1 == col1[i] || allownull2 && nv2 == col2[i])
          {
            res[i] = nvNull;
          }
          else
          {
            res[i] = (char)(col1[i] - col2[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < count && !_cancel; i++)
        {
          res[i] = (char)(col1[i] - col2[i]);
        }
      }
    }
  }
}
