/*
 * Adds two column arrays element by element into a result array whose element type may differ from
 * both operands, with a set of Op overloads each covering one pairing of operand and result
 * element types. Every overload has the same shape. When _allowNull is set, it reads once the null
 * sentinel of each operand column that allows nulls, plus the sentinel of _resultColumn, and
 * writes the result sentinel wherever either operand equals its own column's sentinel. When
 * _allowNull is not set, it sums every position without any sentinel checks. Each loop rereads
 * _cancelled before every element, and conversions to the result type follow C# casting rules, so
 * narrow results can truncate or wrap.
 */
namespace C1.DataEngine
{
	using SmartAssembly.Attributes;

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Int plus double into decimal: the sum is formed in double and then converted explicitly,
		/// and that conversion throws OverflowException for a NaN, infinite or out-of-range sum;
		/// rows written before the throwing row stay in res.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			// With _allowNull false no sentinel is compared at all, so a stored value that happens
			// to equal a sentinel is added like any other value.
			if (_allowNull)
			{
				// The per-column flags keep a non-nullable column's default sentinel out of the
				// test, so a real 0 in that column is never mistaken for null.
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				// The sentinels are read once before the loop rather than per row; a column that
				// does not allow nulls just gets the type's default here.
				int val1 = b1 ? _columns[0].NullValue.intValue : default;
				double val2 = b2 ? _columns[1].NullValue.doubleValue : default;
				// The result sentinel is read from _resultColumn whether or not either operand
				// column allows nulls, and it is what gets written for every null row.
				decimal val = _resultColumn.NullValue.decimalValue;
				// col1, col2 and res must each hold at least count elements; a count of zero or
				// less writes nothing; after cancellation, rows from the stopping index onward
				// keep whatever res held before.
				for (int i = 0; i < count && !_cancelled; i++)
					if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val; 
					else res[i] = (decimal)(col1[i] + col2[i]);
			}
			else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] + col2[i]);
        }
        /// <summary>
        /// Int plus float into long: the int is converted to float before adding, which may lose
        /// precision for ints above 2^24 in magnitude; the fraction is then dropped toward zero, so
        /// 1 + 2.7f stores 3, and sums outside long's range have no defined result in an unchecked
        /// context.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                // The float sentinel is matched with ==, under which -0f and 0f compare equal.
                float val2 = b2 ? _columns[1].NullValue.floatValue : default;
                long val = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (long)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] + col2[i]);
        }
        /// <summary>
        /// The float sum is truncated toward zero into int, so 2 + (-3.5f) gives -1.5f and stores
        /// -1.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                float val2 = b2 ? _columns[1].NullValue.floatValue : default;
                int val = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (int)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] + col2[i]);
        }
        /// <summary>
        /// The float sum keeps only its integral part as a short, so 100 + 0.9f stores 100; sums
        /// beyond short's range have no defined result in an unchecked context.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                float val2 = b2 ? _columns[1].NullValue.floatValue : default;
                // The result sentinel has the result array's element type, here short, independent
                // of either operand's type.
                short val = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (short)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + col2[i]);
        }
        /// <summary>
        /// Truncation is toward zero, so -1 + 0.5f gives -0.5f and stores 0 in the sbyte result.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                float val2 = b2 ? _columns[1].NullValue.floatValue : default;
                sbyte val = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (sbyte)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + col2[i]);
        }
        /// <summary>
        /// The integral part of the float sum becomes the byte, so 10 + 245.6f gives 255.6f and
        /// stores 255.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                float val2 = b2 ? _columns[1].NullValue.floatValue : default;
                byte val = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (byte)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + col2[i]);
        }
        /// <summary>
        /// The float sum is converted to a UTF-16 code unit, so 64 + 1.5f gives 65.5f and stores
        /// 'A' (65).
        /// </summary>
        internal override void Op(int[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                float val2 = b2 ? _columns[1].NullValue.floatValue : default;
                char val = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (char)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + col2[i]);
        }
        /// <summary>
        /// The addition is typed float and only then widened to double, so the stored value carries
        /// float precision rather than double precision.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                float val2 = b2 ? _columns[1].NullValue.floatValue : default;
                double val = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] + col2[i]);
        }
        /// <summary>
        /// The sum is already typed float, so the result matches the float addition directly; the
        /// result sentinel is the result column's floatValue.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                float val2 = b2 ? _columns[1].NullValue.floatValue : default;
                float val = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (float)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] + col2[i]);
        }
        /// <summary>
        /// Converting the float sum to decimal throws OverflowException when it is NaN, infinite or
        /// larger in magnitude than decimal allows.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                float val2 = b2 ? _columns[1].NullValue.floatValue : default;
                decimal val = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (decimal)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] + col2[i]);
        }
        /// <summary>
        /// The decimal operand is truncated to int before adding, so 1 + 2.9m adds 1 + 2 and stores
        /// 3; that cast throws OverflowException when col2 lies outside int's range, and the int
        /// sum is formed before widening to long, so int overflow happens first.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                // The sentinel is compared before truncation, so a col2 of 2.5m does not match a
                // sentinel of 2m even though it would truncate to 2.
                decimal val2 = b2 ? _columns[1].NullValue.decimalValue : default;
                long val = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = col1[i] + (int)col2[i];
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + (int)col2[i];
        }
        /// <summary>
        /// Truncation of the decimal is toward zero, so 5 + (-2.9m) adds 5 + (-2) and stores 3.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                decimal val2 = b2 ? _columns[1].NullValue.decimalValue : default;
                int val = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = col1[i] + (int)col2[i];
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + (int)col2[i];
        }
        /// <summary>
        /// The int sum is narrowed to short, keeping its low 16 bits in an unchecked context: 30000
        /// + 5000m gives 35000 and stores -30536.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                decimal val2 = b2 ? _columns[1].NullValue.decimalValue : default;
                short val = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (short)(col1[i] + (int)col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + (int)col2[i]);
        }
        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits in an unchecked context: 100 + 50m gives 150 and
        /// stores -106.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                decimal val2 = b2 ? _columns[1].NullValue.decimalValue : default;
                sbyte val = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (sbyte)(col1[i] + (int)col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + (int)col2[i]);
        }
        /// <summary>
        /// The decimal is truncated first and the int sum is then narrowed to byte: 250 + 10.5m
        /// adds 250 + 10 = 260 and stores 4.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                decimal val2 = b2 ? _columns[1].NullValue.decimalValue : default;
                byte val = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (byte)(col1[i] + (int)col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + (int)col2[i]);
        }
        /// <summary>
        /// The int sum becomes a UTF-16 code unit after truncating the decimal: 60 + 5.9m adds 60 +
        /// 5 and stores 'A'.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                decimal val2 = b2 ? _columns[1].NullValue.decimalValue : default;
                char val = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (char)(col1[i] + (int)col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + (int)col2[i]);
        }
        /// <summary>
        /// The sum is formed in decimal and then converted to double, so 1 + 2.5m stores 3.5.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                // Decimal equality is by value, so a col2 of 1.0m matches a sentinel of 1m despite
                // the different scale.
                decimal val2 = b2 ? _columns[1].NullValue.decimalValue : default;
                double val = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (double)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] + col2[i]);
        }
        /// <summary>
        /// Here the decimal operand is truncated to int before adding, so 1 + 2.5m stores 3f,
        /// unlike the double-result overload which keeps 3.5; the int sum is then converted to
        /// float.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                decimal val2 = b2 ? _columns[1].NullValue.decimalValue : default;
                float val = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = col1[i] + (int)col2[i];
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + (int)col2[i];
        }
        /// <summary>
        /// The int is widened to decimal and the sum is formed in decimal, so 1 + 2.5m stores 3.5.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
        {
            // Decimal addition throws OverflowException when the sum exceeds decimal's range,
            // whatever the checked context.
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                int val1 = b1 ? _columns[0].NullValue.intValue : default;
                decimal val2 = b2 ? _columns[1].NullValue.decimalValue : default;
                decimal val = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] + col2[i]);
        }
        /// <summary>
        /// Short plus long into long: the short is widened and the addition is done in long, which
        /// wraps on overflow in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                // The long sentinel is compared at full width, so only an exact 64-bit match marks
                // a row as null.
                long val2 = b2 ? _columns[1].NullValue.longValue : default;
                long val = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = col1[i] + col2[i];
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
        }
        /// <summary>
        /// The long sum is narrowed to int, keeping its low 32 bits: 1 + 4294967296 gives
        /// 4294967297 and stores 1.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                long val2 = b2 ? _columns[1].NullValue.longValue : default;
                int val = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (int)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] + col2[i]);
        }
        /// <summary>
        /// Narrowing keeps the low 16 bits, so 1 + 65536 gives 65537 and stores 1.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                long val2 = b2 ? _columns[1].NullValue.longValue : default;
                short val = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (short)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + col2[i]);
        }
        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits, so 100 + 100 gives 200 and stores -56.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                long val2 = b2 ? _columns[1].NullValue.longValue : default;
                sbyte val = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (sbyte)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + col2[i]);
        }
        /// <summary>
        /// Negative sums wrap into byte's range, so -1 + 0 stores 255.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                long val2 = b2 ? _columns[1].NullValue.longValue : default;
                byte val = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (byte)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + col2[i]);
        }
        internal override void Op(short[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                long val2 = b2 ? _columns[1].NullValue.longValue : default;
                char val = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (char)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + col2[i]);
        }
        /// <summary>
        /// The long sum is converted to double afterwards, which represents every integer exactly
        /// only up to 2^53 in magnitude.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                long val2 = b2 ? _columns[1].NullValue.longValue : default;
                double val = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = col1[i] + col2[i];
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
        }
        /// <summary>
        /// The long sum is converted to float, which represents every integer exactly only up to
        /// 2^24 in magnitude.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                long val2 = b2 ? _columns[1].NullValue.longValue : default;
                float val = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = col1[i] + col2[i];
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
        }
        /// <summary>
        /// Decimal holds every long exactly, but the long addition happens first, so an overflowing
        /// sum has already wrapped before it is widened.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                long val2 = b2 ? _columns[1].NullValue.longValue : default;
                decimal val = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] + col2[i]);
        }
        /// <summary>
        /// Short plus int is added in int and only then widened to long, so 32767 + 2147483647
        /// wraps to -2147450882 in an unchecked context instead of giving the true sum.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                int val2 = b2 ? _columns[1].NullValue.intValue : default;
                long val = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = col1[i] + col2[i];
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
        }
        /// <summary>
        /// The short is promoted to int and added in int; an overflowing sum wraps in an unchecked
        /// context.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                int val2 = b2 ? _columns[1].NullValue.intValue : default;
                int val = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = col1[i] + col2[i];
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
        }
        /// <summary>
        /// The int sum is narrowed to short, keeping its low 16 bits: 30000 + 5000 gives 35000 and
        /// stores -30536.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                int val2 = b2 ? _columns[1].NullValue.intValue : default;
                short val = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (short)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + col2[i]);
        }
        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits, so 0 + 128 stores -128.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                int val2 = b2 ? _columns[1].NullValue.intValue : default;
                sbyte val = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (sbyte)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + col2[i]);
        }
        /// <summary>
        /// Narrowing to byte keeps the low 8 bits, so 200 + 100 gives 300 and stores 44.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                int val2 = b2 ? _columns[1].NullValue.intValue : default;
                byte val = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (byte)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + col2[i]);
        }
        /// <summary>
        /// The low 16 bits of the int sum become the char, so 0 + 65601 stores 'A' (65).
        /// </summary>
        internal override void Op(short[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                int val2 = b2 ? _columns[1].NullValue.intValue : default;
                char val = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = (char)(col1[i] + col2[i]);
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + col2[i]);
        }
        /// <summary>
        /// Double holds every int exactly, so the stored value equals the int sum, which has
        /// already wrapped if the addition overflowed.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                int val2 = b2 ? _columns[1].NullValue.intValue : default;
                double val = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = col1[i] + col2[i];
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
        }
        /// <summary>
        /// The int sum is converted to float and may lose precision above 2^24 in magnitude.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
                short val1 = b1 ? _columns[0].NullValue.shortValue : default;
                int val2 = b2 ? _columns[1].NullValue.intValue : default;
                float val = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if (b1 && val1 == col1[i] || b2 && val2 == col2[i]) res[i] = val;
                    else res[i] = col1[i] + col2[i];
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
        }
    }
}
