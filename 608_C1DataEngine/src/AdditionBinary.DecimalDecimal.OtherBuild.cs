/*
 * Adds two decimal columns element by element and writes each sum, converted to the target element
 * type, into a result array of that type, with one method per target type. Each method reads the
 * first count elements of both inputs and fills the same positions of res. When isNull is set, a
 * row whose value in either null-allowing operand equals that operand's sentinel gets the output's
 * null value instead of a sum. Every loop checks abort before each row, so setting abort stops the
 * work and leaves later positions of res unchanged.
 */
namespace C1.DataEngine
{
  internal class AdditionBinary : BinaryOperation
  {
    /// <summary>
    /// Decimal-to-int conversion truncates toward zero: 2.7M + 1.6M = 4.3M becomes 4, and -2.7M +
    /// 0.2M = -2.5M becomes -2. A sum outside the int range throws OverflowException instead of
    /// wrapping.
    /// </summary>
    internal override void AddIntoInt32(decimal[] col1, decimal[] col2, int[] res, int count)
    {
      if (this.isNull)
      {
        // Sentinels are read once, before the loop. When an operand does not allow null, its 0M
        // placeholder is never compared, because the && short-circuits before the element is read.
        bool allowNull1 = this.operands[0].AllowNull;
        bool allowNull2 = this.operands[1].AllowNull;
        decimal num1 = allowNull1 ? this.operands[0].NullValue.i : 0M;
        decimal num2 = allowNull2 ? this.operands[1].NullValue.i : 0M;
        int b = this.@out.NullValue.b;
        for (int index = 0; index < count && !this.abort; ++index)
        {
          // A match in either operand is enough to make the whole row null. The comparison is by
          // decimal value, so a sentinel of 5M also matches 5.00M.
          if (allowNull1 && num1 == col1[index] || allowNull2 && num2 == col2[index])
            res[index] = b;
          else
            res[index] = (int) (col1[index] + col2[index]);
        }
      }
      else
      {
        // Without isNull there is no sentinel test, so sentinel values are added like ordinary
        // numbers.
        for (int index = 0; index < count && !this.abort; ++index)
          res[index] = (int) (col1[index] + col2[index]);
      }
    }

    /// <summary>
    /// Follows the same path as AddIntoInt32, but the truncated sum must fit in -32768..32767. For
    /// example, 32767.9M gives 32767, while 32768M throws OverflowException.
    /// </summary>
    internal override void AddIntoInt16(decimal[] col1, decimal[] col2, short[] res, int count)
    {
      if (this.isNull)
      {
        bool allowNull1 = this.operands[0].AllowNull;
        bool allowNull2 = this.operands[1].AllowNull;
        decimal num1 = allowNull1 ? this.operands[0].NullValue.i : 0M;
        decimal num2 = allowNull2 ? this.operands[1].NullValue.i : 0M;
        short c = this.@out.NullValue.c;
        for (int index = 0; index < count && !this.abort; ++index)
        {
          if (allowNull1 && num1 == col1[index] || allowNull2 && num2 == col2[index])
            res[index] = c;
          else
            res[index] = (short) (col1[index] + col2[index]);
        }
      }
      else
      {
        for (int index = 0; index < count && !this.abort; ++index)
          res[index] = (short) (col1[index] + col2[index]);
      }
    }

    /// <summary>
    /// The sbyte range is -128..127. For example, 100M + 27.5M = 127.5M gives 127, while 100M + 28M
    /// throws OverflowException.
    /// </summary>
    internal override void AddIntoSByte(decimal[] col1, decimal[] col2, sbyte[] res, int count)
    {
      if (this.isNull)
      {
        bool allowNull1 = this.operands[0].AllowNull;
        bool allowNull2 = this.operands[1].AllowNull;
        decimal num1 = allowNull1 ? this.operands[0].NullValue.i : 0M;
        decimal num2 = allowNull2 ? this.operands[1].NullValue.i : 0M;
        sbyte d = this.@out.NullValue.d;
        for (int index = 0; index < count && !this.abort; ++index)
        {
          if (allowNull1 && num1 == col1[index] || allowNull2 && num2 == col2[index])
            res[index] = d;
          else
            res[index] = (sbyte) (col1[index] + col2[index]);
        }
      }
      else
      {
        for (int index = 0; index < count && !this.abort; ++index)
          res[index] = (sbyte) (col1[index] + col2[index]);
      }
    }

    /// <summary>
    /// The byte range is 0..255. A sum of -0.5M truncates to 0 and is accepted, while 200M + 100M =
    /// 300M throws OverflowException.
    /// </summary>
    internal override void AddIntoByte(decimal[] col1, decimal[] col2, byte[] res, int count)
    {
      if (this.isNull)
      {
        bool allowNull1 = this.operands[0].AllowNull;
        bool allowNull2 = this.operands[1].AllowNull;
        decimal num1 = allowNull1 ? this.operands[0].NullValue.i : 0M;
        decimal num2 = allowNull2 ? this.operands[1].NullValue.i : 0M;
        byte e = this.@out.NullValue.e;
        for (int index = 0; index < count && !this.abort; ++index)
        {
          if (allowNull1 && num1 == col1[index] || allowNull2 && num2 == col2[index])
            res[index] = e;
          else
            res[index] = (byte) (col1[index] + col2[index]);
        }
      }
      else
      {
        for (int index = 0; index < count && !this.abort; ++index)
          res[index] = (byte) (col1[index] + col2[index]);
      }
    }

    /// <summary>
    /// The truncated sum becomes a UTF-16 code unit, so 60M + 5M gives 'A'. Sums that truncate
    /// below 0 or above 65535 throw OverflowException.
    /// </summary>
    internal override void AddIntoChar(decimal[] col1, decimal[] col2, char[] res, int count)
    {
      if (this.isNull)
      {
        bool allowNull1 = this.operands[0].AllowNull;
        bool allowNull2 = this.operands[1].AllowNull;
        decimal num1 = allowNull1 ? this.operands[0].NullValue.i : 0M;
        decimal num2 = allowNull2 ? this.operands[1].NullValue.i : 0M;
        char f = this.@out.NullValue.f;
        for (int index = 0; index < count && !this.abort; ++index)
        {
          if (allowNull1 && num1 == col1[index] || allowNull2 && num2 == col2[index])
            res[index] = f;
          else
            res[index] = (char) (col1[index] + col2[index]);
        }
      }
      else
      {
        for (int index = 0; index < count && !this.abort; ++index)
          res[index] = (char) (col1[index] + col2[index]);
      }
    }

    /// <summary>
    /// The decimal addition is exact, and only the final conversion to double may round. For
    /// example, 0.1M + 0.2M yields the double nearest 0.3.
    /// </summary>
    internal override void AddIntoDouble(decimal[] col1, decimal[] col2, double[] res, int count)
    {
      if (this.isNull)
      {
        bool allowNull1 = this.operands[0].AllowNull;
        bool allowNull2 = this.operands[1].AllowNull;
        decimal num1 = allowNull1 ? this.operands[0].NullValue.i : 0M;
        decimal num2 = allowNull2 ? this.operands[1].NullValue.i : 0M;
        double g = this.@out.NullValue.g;
        for (int index = 0; index < count && !this.abort; ++index)
        {
          if (allowNull1 && num1 == col1[index] || allowNull2 && num2 == col2[index])
            res[index] = g;
          else
            res[index] = (double) (col1[index] + col2[index]);
        }
      }
      else
      {
        for (int index = 0; index < count && !this.abort; ++index)
          res[index] = (double) (col1[index] + col2[index]);
      }
    }

    /// <summary>
    /// Works like the double path but rounds to float precision, about seven significant digits. No
    /// decimal sum is large enough to overflow float.
    /// </summary>
    internal override void AddIntoSingle(decimal[] col1, decimal[] col2, float[] res, int count)
    {
      if (this.isNull)
      {
        bool allowNull1 = this.operands[0].AllowNull;
        bool allowNull2 = this.operands[1].AllowNull;
        decimal num1 = allowNull1 ? this.operands[0].NullValue.i : 0M;
        decimal num2 = allowNull2 ? this.operands[1].NullValue.i : 0M;
        float h = this.@out.NullValue.h;
        for (int index = 0; index < count && !this.abort; ++index)
        {
          if (allowNull1 && num1 == col1[index] || allowNull2 && num2 == col2[index])
            res[index] = h;
          else
            res[index] = (float) (col1[index] + col2[index]);
        }
      }
      else
      {
        for (int index = 0; index < count && !this.abort; ++index)
          res[index] = (float) (col1[index] + col2[index]);
      }
    }

    /// <summary>
    /// No conversion is needed here, and the input sentinels and the output null value all come
    /// from NullValue.i. The only failure is the addition itself, which throws OverflowException
    /// when the sum exceeds about ±7.9e28.
    /// </summary>
    internal override void AddIntoDecimal(decimal[] col1, decimal[] col2, decimal[] res, int count)
    {
      if (this.isNull)
      {
        bool allowNull1 = this.operands[0].AllowNull;
        bool allowNull2 = this.operands[1].AllowNull;
        decimal num1 = allowNull1 ? this.operands[0].NullValue.i : 0M;
        decimal num2 = allowNull2 ? this.operands[1].NullValue.i : 0M;
        decimal i = this.@out.NullValue.i;
        for (int index = 0; index < count && !this.abort; ++index)
        {
          if (allowNull1 && num1 == col1[index] || allowNull2 && num2 == col2[index])
            res[index] = i;
          else
            res[index] = col1[index] + col2[index];
        }
      }
      else
      {
        for (int index = 0; index < count && !this.abort; ++index)
          res[index] = col1[index] + col2[index];
      }
    }
  }
}
