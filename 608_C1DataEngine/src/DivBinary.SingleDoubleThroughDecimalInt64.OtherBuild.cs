/*
 * Divides two columns element by element and writes each quotient into a result array of another
 * numeric type, one method per mix of operand and result types. Each method fills indices 0 to
 * count - 1 and reads three members it shares with the base operation: HandleNulls picks the path,
 * Operands and Result supply the null markers, and Cancelled can end the loop early. When an input
 * matches its operand's null marker, the output at that index gets the result's null marker. Float
 * and double pairs divide in floating point before the cast. Decimal and long pairs truncate the
 * decimal to long and then divide as integers.
 */
namespace C1.DataEngine {
  using System.Runtime.CompilerServices;

  /// <summary>
  /// Holds the division kernels for a binary array operation. Every method here follows one
  /// pattern. In the null-aware path, the null markers are read once before the loop and each index
  /// is then checked against them. In the plain path, the result array is written straight from the
  /// division with no marker checks.
  /// </summary>
  internal class DivBinary:BinaryArrayOperation {
    /// <summary>
    /// The float is widened to double and the division runs in double. The quotient is then cast to
    /// sbyte, which drops the fraction toward zero: 7f / 2.0 gives 3.5 and stores 3, while -7f /
    /// 2.0 gives -3. Dividing by zero does not throw. It yields infinity or NaN, and in an
    /// unchecked context casting that, or any quotient outside -128..127, gives an unspecified
    /// value.
    /// </summary>
    internal override void ComputeFloatDoubleToSByte(float[] col1, double[] col2, sbyte[] res, int count) {
      // Only this branch knows about null markers. With HandleNulls false, every element is
      // divided as it stands, so a marker value is treated as an ordinary number.
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        // The 0 is a placeholder for an operand that cannot be null. The comparison below tests
        // nullable1 first, so the placeholder is never compared with data and a genuine 0 is not
        // mistaken for null.
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        double null2 = nullable2? Operands[1].NullValue.DoubleValue:0D;
        // The result marker is read once, outside the loop. Every null output gets the same value,
        // whatever the operands held.
        sbyte nullResult = Result.NullValue.SByteValue;
        int i = 0;
        while (i < count) {
          // Cancellation is polled before each element. On return, indices from i onward keep
          // whatever res already held, so the caller must not treat a cancelled result as
          // complete.
          if (Cancelled) return;
          // An index yields null when either operand equals its own marker, so one null side is
          // enough. The test is plain ==, so a NaN float or double marker never matches any
          // element, because NaN compares unequal to everything, including itself.
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (sbyte)(col1[i]/col2[i]);
          i++;
        }
      } else {
        // The fast path folds the cancellation check into the loop condition. It stops at the same
        // point the null-aware loop would, leaving the rest of res untouched.
        for (int i = 0; i < count && (!Cancelled); i++) {
          // Here no element is recognised as null, so a stored marker value is divided like any
          // other number. For example, a marker of -1 divided by 2.0 gives -0.5 and stores 0.
          res[i] = (sbyte)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// This is the same double division as the sbyte variant. Truncation to byte maps 9f / 2.0 =
    /// 4.5 to 4. Negative or NaN quotients, and any above 255, have no defined byte value in an
    /// unchecked context.
    /// </summary>
    internal override void ComputeFloatDoubleToByte(float[] col1, double[] col2, byte[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        double null2 = nullable2? Operands[1].NullValue.DoubleValue:0D;
        byte nullResult = Result.NullValue.ByteValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (byte)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (byte)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// The quotient goes to ushort first and then to char, so the stored character is the UTF-16
    /// code unit of the truncated quotient. For example, 130f / 2.0 = 65 becomes 'A'.
    /// </summary>
    internal override void ComputeFloatDoubleToChar(float[] col1, double[] col2, char[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        double null2 = nullable2? Operands[1].NullValue.DoubleValue:0D;
        char nullResult = Result.NullValue.CharValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (char)(ushort)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (char)(ushort)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// The cast to double does nothing here, because float / double is already computed in double.
    /// Division by zero stores positive or negative infinity, or NaN for 0 / 0.
    /// </summary>
    internal override void ComputeFloatDoubleToDouble(float[] col1, double[] col2, double[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        double null2 = nullable2? Operands[1].NullValue.DoubleValue:0D;
        double nullResult = Result.NullValue.DoubleValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (double)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (double)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// The double quotient is narrowed to float and rounded to the nearest float. A quotient beyond
    /// float range becomes infinity rather than throwing.
    /// </summary>
    internal override void ComputeFloatDoubleToFloat(float[] col1, double[] col2, float[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        double null2 = nullable2? Operands[1].NullValue.DoubleValue:0D;
        float nullResult = Result.NullValue.FloatValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (float)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (float)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// Converting a double to decimal throws OverflowException when the value is NaN, infinite or
    /// outside decimal range. A zero divisor therefore makes this method throw, unless that index
    /// is first caught as null, whereas the integral variants above just store a value.
    /// </summary>
    internal override void ComputeFloatDoubleToDecimal(float[] col1, double[] col2, decimal[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        double null2 = nullable2? Operands[1].NullValue.DoubleValue:0D;
        decimal nullResult = Result.NullValue.DecimalValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (decimal)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          // The same rule holds on the fast path. A single zero in col2 aborts the whole loop with
          // an exception, leaving earlier indices written and later ones untouched.
          res[i] = (decimal)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// Both operands are floats, so the division uses float arithmetic with no widening to double.
    /// The quotient is then truncated to long. For example, 10f / 4f = 2.5 stores 2.
    /// </summary>
    internal override void ComputeFloatFloatToLong(float[] col1, float[] col2, long[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        float null2 = nullable2? Operands[1].NullValue.FloatValue:0F;
        long nullResult = Result.NullValue.LongValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (long)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (long)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// The float quotient is truncated toward zero into int. A NaN, infinite or out-of-range
    /// quotient has an unspecified int value in an unchecked context.
    /// </summary>
    internal override void ComputeFloatFloatToInt(float[] col1, float[] col2, int[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        float null2 = nullable2? Operands[1].NullValue.FloatValue:0F;
        int nullResult = Result.NullValue.IntValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (int)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (int)(col1[i]/col2[i]);
        }
      }
    }
    internal override void ComputeFloatFloatToShort(float[] col1, float[] col2, short[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        float null2 = nullable2? Operands[1].NullValue.FloatValue:0F;
        short nullResult = Result.NullValue.ShortValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (short)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (short)(col1[i]/col2[i]);
        }
      }
    }
    internal override void ComputeFloatFloatToSByte(float[] col1, float[] col2, sbyte[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        float null2 = nullable2? Operands[1].NullValue.FloatValue:0F;
        sbyte nullResult = Result.NullValue.SByteValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (sbyte)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (sbyte)(col1[i]/col2[i]);
        }
      }
    }
    internal override void ComputeFloatFloatToByte(float[] col1, float[] col2, byte[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        float null2 = nullable2? Operands[1].NullValue.FloatValue:0F;
        byte nullResult = Result.NullValue.ByteValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (byte)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (byte)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// As in the float/double char variant, the truncated quotient passes through ushort, so 130f /
    /// 2f stores 'A' (code 65).
    /// </summary>
    internal override void ComputeFloatFloatToChar(float[] col1, float[] col2, char[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        float null2 = nullable2? Operands[1].NullValue.FloatValue:0F;
        char nullResult = Result.NullValue.CharValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (char)(ushort)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (char)(ushort)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// The division is done on two floats and only its result is widened. The stored double
    /// therefore has float precision: 1f / 3f keeps about seven significant digits, not the fifteen
    /// or so a double division would give.
    /// </summary>
    internal override void ComputeFloatFloatToDouble(float[] col1, float[] col2, double[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        float null2 = nullable2? Operands[1].NullValue.FloatValue:0F;
        double nullResult = Result.NullValue.DoubleValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (double)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (double)(col1[i]/col2[i]);
        }
      }
    }
    internal override void ComputeFloatFloatToFloat(float[] col1, float[] col2, float[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        float null2 = nullable2? Operands[1].NullValue.FloatValue:0F;
        float nullResult = Result.NullValue.FloatValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (float)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (float)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// A zero divisor gives a float infinity, and the cast to decimal then throws
    /// OverflowException. The same holds for a NaN quotient.
    /// </summary>
    internal override void ComputeFloatFloatToDecimal(float[] col1, float[] col2, decimal[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        float null2 = nullable2? Operands[1].NullValue.FloatValue:0F;
        decimal nullResult = Result.NullValue.DecimalValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (decimal)(col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (decimal)(col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// Each decimal divisor is converted to float before dividing. This rounds it to float
    /// precision, so 0.1m becomes the nearest float to 0.1. The division and truncation to long
    /// then run in float.
    /// </summary>
    internal override void ComputeFloatDecimalToLong(float[] col1, decimal[] col2, long[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        // decimal.Zero plays the same placeholder role as 0F. It is only compared when nullable2
        // is true.
        decimal null2 = nullable2? Operands[1].NullValue.DecimalValue:decimal.Zero;
        long nullResult = Result.NullValue.LongValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          // The null test compares col2[i] as a decimal with the decimal marker, before any
          // conversion to float. A marker that differs from an element only beyond float precision
          // is still told apart.
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (long)(col1[i]/(float)col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (long)(col1[i]/(float)col2[i]);
        }
      }
    }
    /// <summary>
    /// A decimal divisor of zero becomes 0f, so the float division gives infinity or NaN rather
    /// than throwing. The cast to int then yields an unspecified value.
    /// </summary>
    internal override void ComputeFloatDecimalToInt(float[] col1, decimal[] col2, int[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        decimal null2 = nullable2? Operands[1].NullValue.DecimalValue:decimal.Zero;
        int nullResult = Result.NullValue.IntValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (int)(col1[i]/(float)col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (int)(col1[i]/(float)col2[i]);
        }
      }
    }
    internal override void ComputeFloatDecimalToShort(float[] col1, decimal[] col2, short[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        decimal null2 = nullable2? Operands[1].NullValue.DecimalValue:decimal.Zero;
        short nullResult = Result.NullValue.ShortValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (short)(col1[i]/(float)col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (short)(col1[i]/(float)col2[i]);
        }
      }
    }
    internal override void ComputeFloatDecimalToSByte(float[] col1, decimal[] col2, sbyte[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        decimal null2 = nullable2? Operands[1].NullValue.DecimalValue:decimal.Zero;
        sbyte nullResult = Result.NullValue.SByteValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (sbyte)(col1[i]/(float)col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (sbyte)(col1[i]/(float)col2[i]);
        }
      }
    }
    internal override void ComputeFloatDecimalToByte(float[] col1, decimal[] col2, byte[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        decimal null2 = nullable2? Operands[1].NullValue.DecimalValue:decimal.Zero;
        byte nullResult = Result.NullValue.ByteValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (byte)(col1[i]/(float)col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (byte)(col1[i]/(float)col2[i]);
        }
      }
    }
    /// <summary>
    /// The decimal divisor is narrowed to float, the quotient is truncated through ushort into
    /// char. For example, 200f / 2.5m = 80 stores 'P'.
    /// </summary>
    internal override void ComputeFloatDecimalToChar(float[] col1, decimal[] col2, char[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        decimal null2 = nullable2? Operands[1].NullValue.DecimalValue:decimal.Zero;
        char nullResult = Result.NullValue.CharValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (char)(ushort)(col1[i]/(float)col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (char)(ushort)(col1[i]/(float)col2[i]);
        }
      }
    }
    internal override void ComputeFloatDecimalToDouble(float[] col1, decimal[] col2, double[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        decimal null2 = nullable2? Operands[1].NullValue.DecimalValue:decimal.Zero;
        double nullResult = Result.NullValue.DoubleValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (double)(col1[i]/(float)col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (double)(col1[i]/(float)col2[i]);
        }
      }
    }
    /// <summary>
    /// The inner cast already produces a float result, so the outer cast does nothing. Division by
    /// a decimal zero stores infinity or NaN.
    /// </summary>
    internal override void ComputeFloatDecimalToFloat(float[] col1, decimal[] col2, float[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        decimal null2 = nullable2? Operands[1].NullValue.DecimalValue:decimal.Zero;
        float nullResult = Result.NullValue.FloatValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (float)(col1[i]/(float)col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (float)(col1[i]/(float)col2[i]);
        }
      }
    }
    /// <summary>
    /// The quotient is computed in float from the float-rounded divisor and then converted to
    /// decimal. It carries float precision, and a zero divisor throws OverflowException at that
    /// conversion.
    /// </summary>
    internal override void ComputeFloatDecimalToDecimal(float[] col1, decimal[] col2, decimal[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        float null1 = nullable1? Operands[0].NullValue.FloatValue:0F;
        decimal null2 = nullable2? Operands[1].NullValue.DecimalValue:decimal.Zero;
        decimal nullResult = Result.NullValue.DecimalValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (decimal)(col1[i]/(float)col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (decimal)(col1[i]/(float)col2[i]);
        }
      }
    }
    /// <summary>
    /// The decimal is cast to long first, which drops its fraction toward zero and throws
    /// OverflowException if it is outside long range. The division is then integer division. For
    /// example, 7.9m and 2 give 7 / 2 = 3. A zero divisor throws DivideByZeroException unless that
    /// index was already taken as null.
    /// </summary>
    internal override void ComputeDecimalLongToLong(decimal[] col1, long[] col2, long[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        decimal null1 = nullable1? Operands[0].NullValue.DecimalValue:decimal.Zero;
        long null2 = nullable2? Operands[1].NullValue.LongValue:0L;
        long nullResult = Result.NullValue.LongValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (long)col1[i]/col2[i];
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (long)col1[i]/col2[i];
        }
      }
    }
    /// <summary>
    /// The integer quotient is computed in long and then narrowed to int. In an unchecked context
    /// this keeps only the low 32 bits, so a quotient above int.MaxValue wraps to a different
    /// number rather than throwing.
    /// </summary>
    internal override void ComputeDecimalLongToInt(decimal[] col1, long[] col2, int[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        decimal null1 = nullable1? Operands[0].NullValue.DecimalValue:decimal.Zero;
        long null2 = nullable2? Operands[1].NullValue.LongValue:0L;
        int nullResult = Result.NullValue.IntValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (int)((long)col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (int)((long)col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// As with int, the long quotient is narrowed by keeping its low 16 bits. For example, 70000m /
    /// 1 stores 4464 in an unchecked context.
    /// </summary>
    internal override void ComputeDecimalLongToShort(decimal[] col1, long[] col2, short[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        decimal null1 = nullable1? Operands[0].NullValue.DecimalValue:decimal.Zero;
        long null2 = nullable2? Operands[1].NullValue.LongValue:0L;
        short nullResult = Result.NullValue.ShortValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (short)((long)col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (short)((long)col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// Narrowing to sbyte keeps the low 8 bits, so 200m / 1 stores -56 and 7.5m / 2 stores 3.
    /// </summary>
    internal override void ComputeDecimalLongToSByte(decimal[] col1, long[] col2, sbyte[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        decimal null1 = nullable1? Operands[0].NullValue.DecimalValue:decimal.Zero;
        long null2 = nullable2? Operands[1].NullValue.LongValue:0L;
        sbyte nullResult = Result.NullValue.SByteValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (sbyte)((long)col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (sbyte)((long)col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// The long quotient is narrowed to byte by keeping the low 8 bits, so 300m / 1 stores 44 and
    /// -1m / 1 stores 255 in an unchecked context.
    /// </summary>
    internal override void Combine(decimal[] col1, long[] col2, byte[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        decimal null1 = nullable1? Operands[0].NullValue.DecimalValue:decimal.Zero;
        long null2 = nullable2? Operands[1].NullValue.LongValue:0L;
        byte nullResult = Result.NullValue.ByteValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (byte)((long)col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (byte)((long)col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// This variant casts the long quotient straight to char, with no ushort step, keeping its low
    /// 16 bits as a UTF-16 code unit. For example, 131m / 2 = 65 stores 'A'.
    /// </summary>
    internal override void Combine(decimal[] col1, long[] col2, char[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        decimal null1 = nullable1? Operands[0].NullValue.DecimalValue:decimal.Zero;
        long null2 = nullable2? Operands[1].NullValue.LongValue:0L;
        char nullResult = Result.NullValue.CharValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (char)((long)col1[i]/col2[i]);
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (char)((long)col1[i]/col2[i]);
        }
      }
    }
    /// <summary>
    /// The division is still integer division on long values, and only its result is widened to
    /// double. The fraction is therefore lost: 7m and 2 store 3.0, not 3.5. A zero divisor throws
    /// DivideByZeroException instead of producing infinity.
    /// </summary>
    internal override void Combine(decimal[] col1, long[] col2, double[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        decimal null1 = nullable1? Operands[0].NullValue.DecimalValue:decimal.Zero;
        long null2 = nullable2? Operands[1].NullValue.LongValue:0L;
        double nullResult = Result.NullValue.DoubleValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (long)col1[i]/col2[i];
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          res[i] = (long)col1[i]/col2[i];
        }
      }
    }
    /// <summary>
    /// This works as the double variant does: integer division first, then an implicit
    /// long-to-float conversion. 7m and 2 store 3f, and a quotient above 2^24 may lose low digits
    /// when rounded to float.
    /// </summary>
    internal override void Combine(decimal[] col1, long[] col2, float[] res, int count) {
      if (HandleNulls) {
        bool nullable1 = Operands[0].AllowNull;
        bool nullable2 = Operands[1].AllowNull;
        decimal null1 = nullable1? Operands[0].NullValue.DecimalValue:decimal.Zero;
        long null2 = nullable2? Operands[1].NullValue.LongValue:0L;
        float nullResult = Result.NullValue.FloatValue;
        int i = 0;
        while (i < count) {
          if (Cancelled) return;
          if ((nullable1 && null1 == col1[i])||(nullable2 && null2 == col2[i]))
            res[i] = nullResult;
          else
            res[i] = (long)col1[i]/col2[i];
          i++;
        }
      } else {
        for (int i = 0; i < count && (!Cancelled); i++) {
          // The fast path matches the null-aware one. A decimal outside long range or a zero
          // divisor throws here, and indices already written keep their values.
          res[i] = (long)col1[i]/col2[i];
        }
      }
    }
  }
}
