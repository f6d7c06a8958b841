/*
 * Computes element-wise remainders between two column arrays whose left operand is always an sbyte
 * column, with one Op overload for each pairing of right-operand type and result type. Every
 * overload takes the same path: if the shared _allowNull flag is set, it reads each input column's
 * AllowNull flag and null sentinel from _columns[0] and _columns[1], and the result sentinel from
 * _resultColumn, then writes that result sentinel wherever either operand equals its own column's
 * sentinel; otherwise it writes col1[i] % col2[i]. When _allowNull is false, no comparisons are
 * made and every row is divided. Before each element, each loop also checks the shared _cancelled
 * flag. The caller's static array types decide which overload runs.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Remainder operator over column arrays, built on the _columns, _resultColumn, _allowNull and
	/// _cancelled state shared through BinaryOperation. Every overload expects col1, col2 and res
	/// to hold at least count elements, reads only the first count of each, and writes only res.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// sbyte dividend, short divisor, long result: both operands promote to int, so the
		/// remainder is computed in int and then widened, and it cannot overflow. The sign follows
		/// the dividend, as C# remainder does, so -100 % 30 yields -10 and 100 % -30 yields 10.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
		{
			// The choice is made once per call, so the non-null loop below does no per-row
			// sentinel comparisons at all.
			if (_allowNull)
			{
				// Both flags and sentinels are read once, before the loop, rather than once per
				// row, so changes to the column objects during the loop are not seen.
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				// A column that disallows nulls gets a placeholder sentinel of zero that is never
				// compared, because && short-circuits on the false flag, so a genuine 0 in that
				// column is still treated as a value.
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue1 = (allowNull1 ? _columns[1].NullValue.shortValue : (short)0);
				// The result sentinel is read whether or not the inputs allow nulls, so
				// _resultColumn must supply a long NullValue whenever _allowNull is set.
				long nullResultColumn = _resultColumn.NullValue.longValue;
				// The loop ends at count or as soon as _cancelled turns true; every res entry from
				// that index onward keeps its earlier contents. A count of zero or less writes
				// nothing.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The null test runs before the remainder, so a row whose divisor holds the
					// null sentinel never reaches %, even when that sentinel is 0. A non-null row
					// with a zero divisor throws DivideByZeroException because the arithmetic is
					// integral.
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Every row is divided here, so a zero anywhere in the first count entries of
					// col2 throws DivideByZeroException, leaving res filled only up to that row.
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// Same as the long-result overload, except that the int remainder is stored as it is; for
		/// example 77 % 10 gives 7, and -77 % 10 gives -7.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue1 = (allowNull1 ? _columns[1].NullValue.shortValue : (short)0);
				// Requires _resultColumn to expose an int sentinel; that value replaces the result
				// whenever either operand is null.
				int nullResultColumn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// short result: the remainder's magnitude never exceeds the dividend's, and an sbyte
		/// dividend lies in -128..127, so narrowing the int remainder to short never changes its
		/// value. For example, -128 % 300 gives -128.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue1 = (allowNull1 ? _columns[1].NullValue.shortValue : (short)0);
				short nullResultColumn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A null operand on either side yields the short sentinel; any other row
					// yields the exact remainder cast to short.
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// sbyte result: for the same magnitude reason, every remainder of an sbyte dividend stays
		/// within -128..127, so the cast keeps the exact value; -128 % 5 gives -3.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue1 = (allowNull1 ? _columns[1].NullValue.shortValue : (short)0);
				sbyte nullResultColumn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Sentinel rows get the result column's sbyte sentinel, which may equal a real
					// remainder; the output alone cannot tell the two apart.
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// byte result: positive remainders are stored exactly. In the default unchecked context,
		/// negative ones keep only their low eight bits, so -7 % 4 = -3 is stored as 253.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue1 = (allowNull1 ? _columns[1].NullValue.shortValue : (short)0);
				byte nullResultColumn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The byte wrap applies only to computed rows; null rows receive the byte
					// sentinel unchanged.
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// char result: the int remainder becomes a UTF-16 code unit, so 100 % 30 = 10 is stored as
		/// code unit 10. In an unchecked context, -3 is stored as code unit 0xFFFD.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue1 = (allowNull1 ? _columns[1].NullValue.shortValue : (short)0);
				char nullResultColumn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// double result: the remainder is computed in int arithmetic and then converted, so a zero
		/// divisor still throws instead of giving NaN; for example 7 % 2 gives 1.0.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue1 = (allowNull1 ? _columns[1].NullValue.shortValue : (short)0);
				double nullResultColumn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Every finite int converts to double exactly, so computed rows carry no
					// rounding error.
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// float result: as for double, the remainder comes from int arithmetic; a value in
		/// -128..127 converts to float exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue1 = (allowNull1 ? _columns[1].NullValue.shortValue : (short)0);
				float nullResultColumn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A zero divisor in a row whose divisor column disallows nulls throws, because
					// the int % runs before the float conversion.
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// decimal result: the int remainder converts implicitly and exactly to decimal, and a zero
		/// divisor still raises DivideByZeroException from the int operation.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue1 = (allowNull1 ? _columns[1].NullValue.shortValue : (short)0);
				decimal nullResultColumn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// sbyte by sbyte into long: both operands promote to int, so even -128 % -1 evaluates to 0
		/// without the overflow that the same operation on int.MinValue would raise.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				// Both sentinels are sbyte here, and each is compared only against its own column;
				// a value equal to the other column's sentinel is not treated as null.
				sbyte nullValue1 = (allowNull1 ? _columns[1].NullValue.sbyteValue : (sbyte)0);
				long nullResultColumn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// sbyte by sbyte into int: the remainder fits the result directly; -9 % 4 gives -1 and 9 %
		/// -4 gives 1.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue1 = (allowNull1 ? _columns[1].NullValue.sbyteValue : (sbyte)0);
				int nullResultColumn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// short result from two sbyte columns: the remainder is bounded by the dividend, so the
		/// cast is lossless; 127 % -128 gives 127.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue1 = (allowNull1 ? _columns[1].NullValue.sbyteValue : (sbyte)0);
				short nullResultColumn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// sbyte result from sbyte operands: every remainder already fits in -128..127, so the cast
		/// back to sbyte keeps the value exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue1 = (allowNull1 ? _columns[1].NullValue.sbyteValue : (sbyte)0);
				sbyte nullResultColumn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Null rows take the result sentinel even when the other operand is a valid
					// value, because one null operand is enough to null the row.
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// byte result: negative remainders wrap in the default unchecked context, so -1 % 3 = -1
		/// is stored as 255, while 5 % 3 stays 2.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue1 = (allowNull1 ? _columns[1].NullValue.sbyteValue : (sbyte)0);
				byte nullResultColumn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// char result: non-negative remainders map to code units 0..127. In an unchecked context,
		/// negative ones land in the top of the range, so -1 becomes 0xFFFF.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue1 = (allowNull1 ? _columns[1].NullValue.sbyteValue : (sbyte)0);
				char nullResultColumn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// double result from sbyte operands: the remainder is integral first, so a zero divisor
		/// throws; -5 % 3 gives -2, stored as -2.0.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue1 = (allowNull1 ? _columns[1].NullValue.sbyteValue : (sbyte)0);
				double nullResultColumn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// float result: same int-first evaluation as the double overload; the small remainder
		/// converts to float without loss.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue1 = (allowNull1 ? _columns[1].NullValue.sbyteValue : (sbyte)0);
				float nullResultColumn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// decimal result from sbyte operands: the int remainder widens exactly; 100 % 7 gives 2,
		/// stored as 2m.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue1 = (allowNull1 ? _columns[1].NullValue.sbyteValue : (sbyte)0);
				decimal nullResultColumn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// sbyte by byte into long: the byte divisor is 0..255 and promotes to int alongside the
		/// dividend, so -128 % 200 gives -128 and 127 % 200 gives 127, because the divisor exceeds
		/// the dividend's magnitude.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				// The sbyte and byte sentinels are each compared after promotion to int, so the
				// comparison is numeric and never mixes up negative sbyte values with large byte
				// values.
				byte nullValue1 = (allowNull1 ? _columns[1].NullValue.byteValue : (byte)0);
				long nullResultColumn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// int result: the remainder is stored unchanged; a byte divisor of 0 in a non-null row
		/// throws DivideByZeroException.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue1 = (allowNull1 ? _columns[1].NullValue.byteValue : (byte)0);
				int nullResultColumn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// short result from sbyte by byte: the remainder never exceeds the dividend in magnitude,
		/// so the short cast is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue1 = (allowNull1 ? _columns[1].NullValue.byteValue : (byte)0);
				short nullResultColumn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// sbyte result: the byte divisor cannot raise the remainder above the dividend's
		/// magnitude, so every value stays within sbyte range; -100 % 30 gives -10.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue1 = (allowNull1 ? _columns[1].NullValue.byteValue : (byte)0);
				sbyte nullResultColumn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// byte result from sbyte by byte: negative dividends give negative remainders, which wrap
		/// in an unchecked context; -10 % 30 = -10 is stored as 246.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue1 = (allowNull1 ? _columns[1].NullValue.byteValue : (byte)0);
				byte nullResultColumn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Both the divisor sentinel and the result sentinel are bytes here, but they
					// are read from different columns and need not be equal.
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// char result: code unit from the int remainder, so 65 % 100 = 65 is stored as code unit
		/// 65, and a negative remainder becomes a code unit near 0xFFFF in an unchecked context.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue1 = (allowNull1 ? _columns[1].NullValue.byteValue : (byte)0);
				char nullResultColumn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// double result: remainder in int first, then converted exactly; a zero byte divisor
		/// throws instead of producing NaN.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue1 = (allowNull1 ? _columns[1].NullValue.byteValue : (byte)0);
				double nullResultColumn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// float result from sbyte by byte: the same int-first evaluation, and every remainder is a
		/// small integer that float represents exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue1 = (allowNull1 ? _columns[1].NullValue.byteValue : (byte)0);
				float nullResultColumn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// decimal result from sbyte by byte: the int remainder widens exactly to decimal; -50 % 7
		/// gives -1m.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue1 = (allowNull1 ? _columns[1].NullValue.byteValue : (byte)0);
				decimal nullResultColumn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// sbyte by char into long: the char divisor promotes to int as its code unit, so 100 % 'A'
		/// evaluates as 100 % 65 = 35; the divisor is never negative.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				// The char sentinel is compared by code unit, and a char column that disallows
				// nulls uses code unit 0 as an unused placeholder.
				char nullValue1 = (allowNull1 ? _columns[1].NullValue.charValue : (char)0);
				long nullResultColumn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// int result: the code-unit remainder is stored directly; a divisor of code unit 0 throws
		/// DivideByZeroException in a non-null row.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue1 = (allowNull1 ? _columns[1].NullValue.charValue : (char)0);
				int nullResultColumn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// short result from sbyte by char: the remainder's magnitude is bounded by the dividend,
		/// so the cast is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue1 = (allowNull1 ? _columns[1].NullValue.charValue : (char)0);
				short nullResultColumn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// sbyte result: because the dividend bounds the remainder, values stay in -128..127; -120
		/// % 'd' (100) gives -20.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue1 = (allowNull1 ? _columns[1].NullValue.charValue : (char)0);
				sbyte nullResultColumn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// byte result from sbyte by char: negative dividends wrap after the remainder in an
		/// unchecked context, so -20 becomes 236.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue1 = (allowNull1 ? _columns[1].NullValue.charValue : (char)0);
				byte nullResultColumn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// char result from sbyte by char: 120 % 50 stores code unit 20; negative remainders
		/// convert to code units near the top of the range in an unchecked context.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue1 = (allowNull1 ? _columns[1].NullValue.charValue : (char)0);
				char nullResultColumn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A null on either side yields the result column's char sentinel, which is
					// compared and copied by code unit only.
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// double result: the remainder comes from int arithmetic on the code unit, so it is
		/// integral and exact once converted.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue1 = (allowNull1 ? _columns[1].NullValue.charValue : (char)0);
				double nullResultColumn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// float result from sbyte by char: the int remainder converts to float without rounding,
		/// since it lies in -128..127.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue1 = (allowNull1 ? _columns[1].NullValue.charValue : (char)0);
				float nullResultColumn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// decimal result from sbyte by char: the int remainder is widened exactly, and a zero code
		/// unit divisor throws.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue1 = (allowNull1 ? _columns[1].NullValue.charValue : (char)0);
				decimal nullResultColumn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
	
		/// <summary>
		/// sbyte by double into long: the dividend promotes to double, so this is floating-point
		/// remainder and the cast truncates toward zero; 7 % 2.5 = 2.0 gives 2, and -7 % 2.5 = -2.0
		/// gives -2. A zero divisor produces NaN instead of throwing, and C# leaves NaN converted
		/// to an integral type unspecified in an unchecked context.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				// A double sentinel is matched with ==, so a NaN sentinel would never equal any
				// row, including NaN rows.
				double nullValue1 = (allowNull1 ? _columns[1].NullValue.doubleValue : (double)0);
				long nullResultColumn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// int result from sbyte by double: the floating remainder is truncated toward zero, so 5 %
		/// 1.5 = 0.5 gives 0, and -5 % 1.5 = -0.5 gives 0.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double nullValue1 = (allowNull1 ? _columns[1].NullValue.doubleValue : (double)0);
				int nullResultColumn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// short result: any finite remainder has a magnitude no larger than the dividend, so after
		/// truncation it lies in -128..127 and fits short; 100 % 0.75 = 0.25 gives 0.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double nullValue1 = (allowNull1 ? _columns[1].NullValue.doubleValue : (double)0);
				short nullResultColumn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// sbyte result: finite remainders truncate into -128..127, so the cast keeps the truncated
		/// value; -128 % 50.5 = -27.0 gives -27.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double nullValue1 = (allowNull1 ? _columns[1].NullValue.doubleValue : (double)0);
				sbyte nullResultColumn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// byte result from a double remainder: non-negative results truncate normally, 9 % 4.5
		/// giving 0. A negative result, such as -3.5, lies outside the byte range, and the language
		/// leaves its unchecked conversion unspecified instead of wrapping it.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double nullValue1 = (allowNull1 ? _columns[1].NullValue.doubleValue : (double)0);
				byte nullResultColumn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
	
		/// <summary>
		/// char result from a double remainder: the value passes through ushort before becoming a
		/// code unit, so 66 % 100.0 = 66.0 is stored as code unit 66, while negative or NaN results
		/// fall under the language's unspecified out-of-range conversion.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte nullValue0 = (allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double nullValue1 = (allowNull1 ? _columns[1].NullValue.doubleValue : (double)0);
				char nullResultColumn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Null rows take the char sentinel directly, bypassing the ushort conversion
					// used for computed rows.
					if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullResultColumn; else res[i] = (char)((ushort)(col1[i] % col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((ushort)(col1[i] % col2[i]));
				}
			}
		}
	}
}
