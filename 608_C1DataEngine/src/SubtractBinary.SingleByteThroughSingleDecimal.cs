namespace C1.DataEngine
{
    /// <summary>
    /// Subtracts the second column from the first, element by element, into a result array of the
    /// overload's type. Every overload has the same shape: a null-aware loop when _allowNull is
    /// set, otherwise a plain loop. Only the first count elements are touched, so count must not
    /// exceed the length of col1, col2 or res. A count of zero or less writes nothing.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class SubtractBinary: BinaryOperation
    {

		/// <summary>
		/// The byte operand is promoted to float, so the subtraction is done in float. The cast to
		/// int truncates toward zero: 3.7f - 1 = 2.7 gives 2, and 1.3f - 4 = -2.7 gives -2. In an
		/// unchecked context, a difference outside the int range gives an unspecified value rather
		/// than an exception.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, int[] res, int count)
		{

			// When this is false, the null markers are never consulted. A row that happens to hold
			// a marker value is then subtracted like any other row.
			if (_allowNull)
			{
				// Each input is tested against its own marker only if that column allows nulls.
				// The 0 placeholder read on the next line is therefore never compared.
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; byte v2 = a2 ? _columns[1].NullValue.byteValue : (byte)0;
				// The result marker is read once, before the loop. It is written as is, so it must
				// already be of the result column's type.
				int rn = _resultColumn.NullValue.intValue;
				// _cancelled is checked before each element. When it becomes set, the loop stops
				// and res keeps its earlier contents from that index on, so a cancelled call
				// leaves a partly filled result.
				for (var i = 0; i < count && !_cancelled; i++)
				{
					// The null test runs before the arithmetic, so a marker value never reaches
					// the subtraction or the narrowing cast. This matters most for decimal
					// results, where the conversion can throw on a marker-derived value. The test
					// is an exact == comparison, so only a value equal to the marker counts as
					// null. A null in either operand makes the row null.
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				// Without the null test, every row is computed, including rows that hold marker
				// values.
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, byte[] col2, short[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; byte v2 = a2 ? _columns[1].NullValue.byteValue : (byte)0;
				short rn = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; byte v2 = a2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte rn = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Casting a float to byte truncates toward zero. For example, 10.9f - 3 = 7.9 gives 7. A
		/// negative difference or one above 255 falls outside the byte range and gives an
		/// unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; byte v2 = a2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte rn = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The difference is truncated to a 16-bit unsigned value and then reinterpreted as a char
		/// code unit. For example, 70.5f - 5 = 65.5 gives 65, which is 'A'. Differences outside
		/// 0..65535 give an unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, char[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; byte v2 = a2 ? _columns[1].NullValue.byteValue : (byte)0;
				char rn = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The subtraction happens in float, and the result is widened to double only afterwards.
		/// The stored value therefore carries float rounding, not double precision. The same holds
		/// for the char and float overloads with a double result.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, double[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; byte v2 = a2 ? _columns[1].NullValue.byteValue : (byte)0;
				double rn = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = col1[i] - col2[i];
			}
		}

		internal override void Op(float[] col1, byte[] col2, float[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; byte v2 = a2 ? _columns[1].NullValue.byteValue : (byte)0;
				float rn = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Converting float to decimal throws OverflowException when the difference is NaN,
		/// infinite or beyond the decimal range. It also rounds to about seven significant digits.
		/// For example, 0.1f - 0 is stored as 0.1.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; byte v2 = a2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal rn = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// A char operand converts implicitly to its numeric code, so 'A' (65) subtracted from
		/// 100.5f gives 35.5. The cast to long then stores 35.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, long[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				// The char marker is compared as a code unit, not as text.
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; char v2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				long rn = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, char[] col2, int[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; char v2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				int rn = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, char[] col2, short[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; char v2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				short rn = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; char v2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				sbyte rn = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, char[] col2, byte[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; char v2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				byte rn = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, char[] col2, char[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; char v2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				char rn = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, char[] col2, double[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; char v2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				double rn = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = col1[i] - col2[i];
			}
		}

		internal override void Op(float[] col1, char[] col2, float[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; char v2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				float rn = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; char v2 = a2 ? _columns[1].NullValue.charValue : (char)0;
				decimal rn = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// With a double operand, col1[i] is widened to double and the subtraction runs in double.
		/// Only the final cast narrows.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, long[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				// The float marker of the first column is compared after widening to double. A
				// float value compares equal to its own widened form, so the test still matches
				// exactly.
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; double v2 = a2 ? _columns[1].NullValue.doubleValue : 0;
				long rn = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, double[] col2, int[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; double v2 = a2 ? _columns[1].NullValue.doubleValue : 0;
				int rn = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, double[] col2, short[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; double v2 = a2 ? _columns[1].NullValue.doubleValue : 0;
				short rn = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; double v2 = a2 ? _columns[1].NullValue.doubleValue : 0;
				sbyte rn = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, double[] col2, byte[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; double v2 = a2 ? _columns[1].NullValue.doubleValue : 0;
				byte rn = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, double[] col2, char[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; double v2 = a2 ? _columns[1].NullValue.doubleValue : 0;
				char rn = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, double[] col2, double[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; double v2 = a2 ? _columns[1].NullValue.doubleValue : 0;
				double rn = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The difference is computed in double and then rounded to the nearest float. Small
		/// differences between large operands can round differently than a pure float subtraction
		/// would.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, float[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; double v2 = a2 ? _columns[1].NullValue.doubleValue : 0;
				float rn = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Converting a double to decimal rounds to about fifteen significant digits. It throws
		/// OverflowException for NaN, infinity or out-of-range values. Null rows are filled before
		/// this conversion and never reach it.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; double v2 = a2 ? _columns[1].NullValue.doubleValue : 0;
				decimal rn = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, float[] col2, long[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; float v2 = a2 ? _columns[1].NullValue.floatValue : 0;
				long rn = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, float[] col2, int[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; float v2 = a2 ? _columns[1].NullValue.floatValue : 0;
				int rn = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, float[] col2, short[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; float v2 = a2 ? _columns[1].NullValue.floatValue : 0;
				short rn = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; float v2 = a2 ? _columns[1].NullValue.floatValue : 0;
				sbyte rn = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, float[] col2, byte[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; float v2 = a2 ? _columns[1].NullValue.floatValue : 0;
				byte rn = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, float[] col2, char[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; float v2 = a2 ? _columns[1].NullValue.floatValue : 0;
				char rn = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The float difference is widened to double after subtracting. For example, 0.1f - 0.2f
		/// keeps its float rounding error in the stored double.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, double[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; float v2 = a2 ? _columns[1].NullValue.floatValue : 0;
				double rn = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = col1[i] - col2[i];
			}
		}

		internal override void Op(float[] col1, float[] col2, float[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; float v2 = a2 ? _columns[1].NullValue.floatValue : 0;
				float rn = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
			}
		}

		internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; float v2 = a2 ? _columns[1].NullValue.floatValue : 0;
				decimal rn = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// C# has no implicit conversion between float and decimal, so each decimal is explicitly
		/// converted to float and the subtraction runs in float. That conversion rounds to the
		/// nearest float, so 0.123456789m takes part as roughly 0.1234568f.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				// Decimal equality is numeric, so 1.0m and 1.00m both match a marker of 1m. The
				// null test uses the decimal value before any float conversion, so precision lost
				// in the arithmetic does not affect it.
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; decimal v2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				long rn = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (long)(col1[i] - (float)(col2[i]));
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] - (float)(col2[i]));
			}
		}

		internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; decimal v2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				int rn = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (int)(col1[i] - (float)(col2[i]));
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - (float)(col2[i]));
			}
		}

		internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; decimal v2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				short rn = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (short)(col1[i] - (float)(col2[i]));
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - (float)(col2[i]));
			}
		}

		internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; decimal v2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				sbyte rn = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (sbyte)(col1[i] - (float)(col2[i]));
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - (float)(col2[i]));
			}
		}

		internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; decimal v2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				byte rn = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (byte)(col1[i] - (float)(col2[i]));
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - (float)(col2[i]));
			}
		}

		/// <summary>
		/// The decimal is converted to float and subtracted, then the result is truncated through
		/// ushort into a char code unit. For example, 66.9f - 1.5m = 65.4 gives 'A'.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; decimal v2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				char rn = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (char)(ushort)(col1[i] - (float)(col2[i]));
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (char)(ushort)(col1[i] - (float)(col2[i]));
			}
		}

		/// <summary>
		/// The subtraction is done entirely in float, after converting the decimal, and only then
		/// widened to double. The stored value has no more precision than a float.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; decimal v2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				double rn = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = col1[i] - (float)(col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = col1[i] - (float)(col2[i]);
			}
		}

		/// <summary>
		/// Both the conversion of col2[i] and the subtraction are in float. The outer (float) cast
		/// does not change the value.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
		{

			if (_allowNull)
			{
				bool a1 = _columns[0].AllowNull;
				bool a2 = _columns[1].AllowNull;
				float v1 = a1 ? _columns[0].NullValue.floatValue : 0; decimal v2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				float rn = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if ((a1 && v1 == col1[i]) || (a2 && v2 == col2[i])) res[i] = rn;
					else res[i] = (float)(col1[i] - (float)(col2[i]));
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - (float)(col2[i]));
			}
		}


    }
}
