/*
 * Multiplies a decimal column by a double, float or decimal column row by row, with one overload
 * per result element type, and writes each product into the result array. Each overload reads the
 * null settings of both input columns and the result column from state shared on the class
 * (_columns, _resultColumn, _allowNull). It then runs one of two loops: one that writes the result
 * column's null marker where an input matches its column's marker, or a plain loop that multiplies
 * every row. Arithmetic runs in the second operand's type (double, float or decimal) before the
 * cast to the result type. Both loops test _cancelled before each row, so a cancellation stops
 * mid-array and leaves later entries of res unchanged.
 */
#pragma warning disable 1591 

using System;

namespace C1.DataEngine
{
	/// <summary>
	/// The Op overloads are chosen by the element types of the three arrays. Each indexes col1,
	/// col2 and res from 0 to count-1, so all three must hold at least count elements or indexing
	/// throws IndexOutOfRangeException. A zero or negative count runs no iterations and leaves res
	/// untouched.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class MultiplyBinary : BinaryOperation
	{
      
      /// <summary>
      /// col1[i] is converted to double before multiplying, so decimal digits beyond double
      /// precision are lost first. The double product is then cast to char, dropping the fraction:
      /// for example, 2.5m and 26.5 give 66.25, stored as 'B' (66).
      /// </summary>
      internal override void Op(decimal[] col1, double[] col2, char[] res, Int32 count)
      {
      // When an input column does not allow nulls, its marker is never read and val keeps the
      // type's default. The && in the row test short-circuits before that default is compared, so
      // a genuine zero is not taken for null.
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.doubleValue : default(double);

      //(char, decimal, double)

      if (_allowNull)
      {
         // A row is null if either operand exactly equals its own column's marker. Either match
         // alone is enough, and the result column's marker is then written instead of any product.
         var resNull = _resultColumn.NullValue.charValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((char)((double)col1[i] * col2[i]));
      }
      else
      {
         // With _allowNull false, no marker is checked, so marker values in the inputs are
         // multiplied like ordinary numbers even if an input column allows nulls.
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((char)((double)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// The product is computed in double and stored as is, so the outer cast has no effect. For
      /// example, 1.5m and 4.0 give 6.0.
      /// </summary>
      internal override void Op(decimal[] col1, double[] col2, double[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.doubleValue : default(double);

      //(double, decimal, double)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.doubleValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((double)((double)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((double)((double)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// The double product is narrowed to float, rounding to about seven significant digits. A
      /// product beyond float's range becomes infinity rather than throwing.
      /// </summary>
      internal override void Op(decimal[] col1, double[] col2, float[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.doubleValue : default(double);

      //(float, decimal, double)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.floatValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((float)((double)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((float)((double)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// Converting the double product back to decimal throws OverflowException when it is NaN,
      /// infinite or too large for decimal. That exception leaves the loop with earlier rows
      /// already written.
      /// </summary>
      internal override void Op(decimal[] col1, double[] col2, decimal[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.doubleValue : default(double);

      //(decimal, decimal, double)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.decimalValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((decimal)((double)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((decimal)((double)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// Both operands multiply as float, so the decimal is first rounded to float precision. For
      /// example, 123456789m becomes 123456792f, and multiplied by 1f it stores 123456792.
      /// </summary>
      internal override void Op(decimal[] col1, float[] col2, long[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      // The second column's marker is a float compared against float values, so both sides of that
      // test have the same precision.
      var val2 = checkNull2 ? _columns[1].NullValue.floatValue : default(float);

      //(int64, decimal, float)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.longValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((long)((float)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((long)((float)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// The cast truncates the float product toward zero. For example, 2.5m times -3f is -7.5f,
      /// stored as -7.
      /// </summary>
      internal override void Op(decimal[] col1, float[] col2, int[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.floatValue : default(float);

      //(int, decimal, float)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.intValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((int)((float)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((int)((float)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// This follows the same float path as the int overload, narrowed to short. For example, 0.5m
      /// times 7f is 3.5f, stored as 3.
      /// </summary>
      internal override void Op(decimal[] col1, float[] col2, short[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.floatValue : default(float);

      //(int16, decimal, float)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.shortValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((short)((float)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((short)((float)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// Truncation toward zero also applies to negatives. For example, -0.5m times 9f is -4.5f,
      /// stored as -4.
      /// </summary>
      internal override void Op(decimal[] col1, float[] col2, sbyte[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.floatValue : default(float);

      //(int8, decimal, float)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.sbyteValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((sbyte)((float)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((sbyte)((float)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// For example, 1.25m times 10f is 12.5f, stored as byte 12.
      /// </summary>
      internal override void Op(decimal[] col1, float[] col2, byte[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.floatValue : default(float);

      //(byte, decimal, float)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.byteValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((byte)((float)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((byte)((float)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// The float product is truncated to a character code. For example, 0.5m times 131f is 65.5f,
      /// stored as 'A' (65).
      /// </summary>
      internal override void Op(decimal[] col1, float[] col2, char[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.floatValue : default(float);

      //(char, decimal, float)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.charValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((char)((float)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((char)((float)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// The product is computed in float and only then widened to double, so the stored value has
      /// float precision. For example, 0.1m times 1f stores about 0.100000001490116, not 0.1.
      /// </summary>
      internal override void Op(decimal[] col1, float[] col2, double[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.floatValue : default(float);

      //(double, decimal, float)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.doubleValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((float)col1[i] * col2[i]);
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((float)col1[i] * col2[i]);
      }
      }

      /// <summary>
      /// The decimal is rounded to float, then one float multiply is done, so the outer cast
      /// changes nothing.
      /// </summary>
      internal override void Op(decimal[] col1, float[] col2, float[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.floatValue : default(float);

      //(float, decimal, float)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.floatValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((float)((float)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((float)((float)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// Converting a float to decimal keeps about seven significant digits. It throws
      /// OverflowException when the float product is NaN, infinite or outside decimal's range.
      /// </summary>
      internal override void Op(decimal[] col1, float[] col2, decimal[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.floatValue : default(float);

      //(decimal, decimal, float)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.decimalValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((decimal)((float)col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((decimal)((float)col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// Multiplication stays in decimal, so no binary rounding occurs. Decimal multiplication
      /// throws OverflowException if the product exceeds decimal's range. The explicit cast to long
      /// truncates toward zero and throws OverflowException when the truncated value does not fit.
      /// </summary>
      internal override void Op(decimal[] col1, decimal[] col2, long[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.decimalValue : default(decimal);

      //(int64, decimal, decimal)

      if (_allowNull)
      {
         // Decimal equality compares numeric value, not scale, so a marker of 0m also matches
         // 0.00m in either input.
         var resNull = _resultColumn.NullValue.longValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((long)(col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((long)(col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// For example, 1.5m times 2.5m is 3.75m, which the decimal-to-int cast truncates to 3.
      /// </summary>
      internal override void Op(decimal[] col1, decimal[] col2, int[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.decimalValue : default(decimal);

      //(int, decimal, decimal)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.intValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((int)(col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((int)(col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// Explicit decimal-to-short conversion checks range. For example, 300m times 200m is 60000m,
      /// which exceeds short and throws OverflowException, ending the loop at that row.
      /// </summary>
      internal override void Op(decimal[] col1, decimal[] col2, short[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.decimalValue : default(decimal);

      //(int16, decimal, decimal)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.shortValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((short)(col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((short)(col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// For example, -1.5m times 3m is -4.5m, stored as -4 because the cast truncates toward zero.
      /// </summary>
      internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.decimalValue : default(decimal);

      //(int8, decimal, decimal)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.sbyteValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((sbyte)(col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((sbyte)(col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// A product whose truncated value is negative or above 255 throws OverflowException. For
      /// example, -2m times 1m stops the loop at that row.
      /// </summary>
      internal override void Op(decimal[] col1, decimal[] col2, byte[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.decimalValue : default(decimal);

      //(byte, decimal, decimal)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.byteValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((byte)(col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((byte)(col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// Decimal-to-char conversion truncates and range-checks. For example, 65.9m becomes 'A',
      /// while a product outside 0 to 65535 throws OverflowException.
      /// </summary>
      internal override void Op(decimal[] col1, decimal[] col2, char[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.decimalValue : default(decimal);

      //(char, decimal, decimal)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.charValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((char)(col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((char)(col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// The exact decimal product is converted once to double, which may round but does not throw.
      /// The doubled cast has no further effect.
      /// </summary>
      internal override void Op(decimal[] col1, decimal[] col2, double[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.decimalValue : default(decimal);

      //(double, decimal, decimal)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.doubleValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((double)(double)(col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((double)(double)(col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// The decimal product is converted to float once, rounding to about seven significant
      /// digits. The repeated cast changes nothing.
      /// </summary>
      internal override void Op(decimal[] col1, decimal[] col2, float[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.decimalValue : default(decimal);

      //(float, decimal, decimal)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.floatValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = ((float)(float)(col1[i] * col2[i]));
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = ((float)(float)(col1[i] * col2[i]));
      }
      }

      /// <summary>
      /// The result stays in decimal, so values are carried with up to 28–29 significant digits.
      /// For example, 1.5m times 1.5m stores 2.25m. The cast is a no-op, and a product beyond
      /// decimal's range throws OverflowException.
      /// </summary>
      internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, Int32 count)
      {
      var checkNull1 = _columns[0].AllowNull;
      var checkNull2 = _columns[1].AllowNull;
      var val1 = checkNull1 ? _columns[0].NullValue.decimalValue : default(decimal);
      var val2 = checkNull2 ? _columns[1].NullValue.decimalValue : default(decimal);

      //(decimal, decimal, decimal)

      if (_allowNull)
      {
         var resNull = _resultColumn.NullValue.decimalValue;
         for (Int32 i = 0; i < count && !_cancelled; i++)
            if (checkNull1 && val1 == col1[i] || checkNull2 && val2 == col2[i])
               res[i] = resNull;
            else
               res[i] = (decimal)(col1[i] * col2[i]);
      }
      else
      {
         for (Int32 i = 0; i < count && !_cancelled; i++)
            res[i] = (decimal)(col1[i] * col2[i]);
      }
      }
	}
}
