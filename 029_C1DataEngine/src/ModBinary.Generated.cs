/*
 * Computes the element-wise remainder of two input columns into a result column, with one Op
 * overload for each pairing of left, right and result element types. Each overload visits indices
 * 0 to count-1. It takes col1[i] % col2[i] in double arithmetic when the left column holds doubles
 * and in float arithmetic when it holds floats, then converts to the result type. When _allowNull
 * is set, each overload first reads the null values of _columns[0], _columns[1] and _resultColumn.
 * Any row where an input equals its column's null value gets the result column's null value
 * instead of a remainder. Callers own and supply all three arrays, and the class declares no
 * fields.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Every method is an Op override that fills res from col1 and col2 for one type pairing. All
	/// of them read the inherited _allowNull, _columns and _resultColumn, and none changes them.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ModBinary : BinaryOperation
	{


		/// <summary>
		/// Double left, float right, byte result. The float divisor widens exactly to double, so
		/// the remainder is taken in double precision and the byte cast truncates it toward zero:
		/// 7.5 % 2f gives 1.5, stored as 1. Only indices below count are read or written, so a
		/// count of 0 leaves res untouched. Each array must hold at least count elements.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			// With null handling on, rows holding a null value are filled rather than computed.
			// With it off, the plain loop below computes every row.
			if (_allowNull)
			{
				// Column flags and null values are read once per call, outside the loop, so the
				// loop body only indexes arrays.
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				// When a column does not allow nulls, its placeholder 0 is never compared, because
				// && stops on the false flag. A real zero in the data is therefore not mistaken
				// for a null.
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				// Result null value, in the result column's own element type, written wherever
				// either input is null.
				var resVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					// The test is exact ==: col1[i] is checked against the left null value and
					// col2[i] against the right one, and either match is enough. NaN compares
					// unequal to everything, including itself.
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (byte) ((double) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				// No null checks here, so each row from 0 to count-1 gets a remainder, including
				// rows holding a column's null value.
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) ((double) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Same as the byte overload except the truncated remainder is stored as a UTF-16 code
		/// unit. For example, 65.9 % 100f gives 65.9, which becomes the char with code 65.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				// charValue is the result column's null value when output is char.
				var resVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (char) ((double) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) ((double) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Double result keeps the full remainder without truncation. The remainder takes the
		/// dividend's sign, so -7.5 % 2f gives -1.5. A zero divisor gives NaN, which is stored as
		/// is.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				var resVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (double) ((double) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double) ((double) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Float result: the remainder is computed in double and rounded once, at the end, to the
		/// nearest float.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				var resVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (float) ((double) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) ((double) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Decimal result: the double remainder is converted with an explicit decimal cast. That
		/// cast throws OverflowException for NaN, infinity or values beyond decimal's range, so a
		/// zero divisor on a computed row raises an exception instead of filling res.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				// Rows matching either input's null value skip the cast entirely, so null rows
				// never reach the decimal conversion.
				var resVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (decimal) ((double) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) ((double) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Double left, decimal right, long result. Unlike the float-divisor overloads, the decimal
		/// divisor needs an explicit double cast before %, which can round it. The remainder is
		/// then taken on that double and truncated toward zero: 10.0 % 3m gives 1.0, stored as 1.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				// The right-hand null value is read as a decimal, so the test against col2[i] uses
				// decimal equality, where trailing zeros do not matter: 1.0m equals 1.00m.
				var val2 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				var resVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (long) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
		}
		/// <summary>
		/// Int result from the same double remainder. The cast truncates toward zero and keeps the
		/// dividend's sign: -7.5 % 2m gives -1.5, stored as -1.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				var resVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (int) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
		}
		/// <summary>
		/// Short result: 100.25 % 7m gives 2.25, and the short cast keeps 2.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				var resVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (short) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
		}
		/// <summary>
		/// Sbyte result: a negative dividend keeps its sign through % and the cast, so -9.0 % 4m
		/// gives -1.0, stored as -1.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				var resVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (sbyte) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
		}
		/// <summary>
		/// Byte result: 9.0 % 4m gives 1.0, stored as 1.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				var resVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (byte) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
		}
		/// <summary>
		/// Char result from the truncated double remainder. For example, 200.0 % 150m gives 50.0,
		/// which becomes code 50, the character '2'.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				var resVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (char) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
		}
		/// <summary>
		/// Double result, exact only up to the double rounding of the decimal divisor. 1.0 % 0.3m
		/// uses 0.3 as a double, so the stored value is about 0.10000000000000003 rather than
		/// exactly 0.1.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				var resVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (double) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
		}
		/// <summary>
		/// Float result: the double remainder is rounded to float after the division, not before.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				var resVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (float) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
		}
		/// <summary>
		/// Decimal in and decimal out, but the arithmetic still passes through double, so the
		/// result is a decimal converted back from the double remainder, not an exact decimal
		/// remainder. A zero divisor on a computed row throws OverflowException in that conversion.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.doubleValue : 0.0d;
				var val2 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				// The result column's null value is a decimal, matching res.
				var resVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (decimal) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) ((double) (col1[i]) % (double) (col2[i]));
				}
			}
		}
		/// <summary>
		/// Float left, long right, long result. The remainder is taken in float: the long divisor
		/// converts implicitly to float, which is exact only up to 2^24, so 16777217 is treated as
		/// 16777216. The float remainder is then truncated to long.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				// Each null value is read in its own column's type, so col1[i] and col2[i] are
				// compared without any conversion.
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				var resVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (long) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Int result: 7.5f % 3L gives 1.5f, stored as 1.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				var resVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (int) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Short result, computed in float and truncated toward zero like the long and int
		/// overloads.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				var resVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (short) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Sbyte result: -7.5f % 3L gives -1.5f, stored as -1, since the sign follows the dividend.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				var resVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (sbyte) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Byte result: 10.5f % 4L gives 2.5f, stored as 2.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				var resVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (byte) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Char result: the float remainder is truncated and stored as a UTF-16 code unit.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				var resVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (char) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Double result with no cast in the expression. The float remainder is widened to double
		/// only after it is computed, so it carries float precision: 0.1f % 1L stores about
		/// 0.100000001490116, not 0.1.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				var resVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// The outer float cast changes nothing, since the remainder is already float.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				var resVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (float) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Decimal result from a float remainder: 2.5f % 2L stores 0.5m. Converting NaN to decimal
		/// throws OverflowException, so a zero divisor on a computed row fails the call.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				var resVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (decimal) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Float left, int right: the int divisor converts implicitly to float, exact for
		/// magnitudes up to 2^24. The remainder is truncated to long, so 10.5f % 4 gives 2.5f,
		/// stored as 2.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				// The right-hand null value is an intValue because col2 holds ints.
				var val2 = allowNull1 ? _columns[1].NullValue.intValue : 0;
				var resVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (long) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Int result from a float remainder: 9.75f % 4 gives 1.75f, stored as 1.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.intValue : 0;
				var resVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (int) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Short result: float remainder truncated toward zero.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.intValue : 0;
				var resVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (short) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Sbyte result: -9.75f % 4 gives -1.75f, stored as -1.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.intValue : 0;
				var resVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (sbyte) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Byte result: float remainder truncated toward zero.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.intValue : 0;
				var resVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (byte) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Char result: the truncated float remainder becomes a UTF-16 code unit.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.intValue : 0;
				var resVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (char) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Double result carrying float precision, since the widening happens after the float
		/// remainder.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.intValue : 0;
				var resVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Float result: the remainder is already float, so the cast changes nothing.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.intValue : 0;
				var resVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (float) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Decimal result: a NaN from a zero divisor on a computed row makes the decimal cast throw
		/// OverflowException.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.intValue : 0;
				var resVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (decimal) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Float left, short right: every short converts exactly to float, so only the dividend's
		/// float precision affects the remainder. 12.5f % 5 gives 2.5f, stored as 2.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				// The right-hand null value is read as shortValue to match col2's element type.
				var val2 = allowNull1 ? _columns[1].NullValue.shortValue : 0;
				var resVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (long) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Int result from the float remainder, truncated toward zero.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.shortValue : 0;
				var resVal = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (int) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Short in and short out, but the remainder is still computed in float and truncated:
		/// 12.5f % 5 gives 2.5f, stored as 2.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.shortValue : 0;
				var resVal = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (short) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Sbyte result: the sign follows the dividend, so -12.5f % 5 gives -2.5f, stored as -2.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.shortValue : 0;
				var resVal = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (sbyte) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Byte result: float remainder truncated toward zero.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.shortValue : 0;
				var resVal = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (byte) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Char result: the truncated remainder is stored as a code unit.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.shortValue : 0;
				var resVal = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (char) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Double result: the float remainder is widened after the %, so the stored value carries
		/// float precision.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.shortValue : 0;
				var resVal = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Float result: the cast changes nothing because the expression is already float.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.shortValue : 0;
				var resVal = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (float) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Decimal result: null rows skip the decimal conversion, while a computed NaN from a zero
		/// divisor throws OverflowException.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				var val2 = allowNull1 ? _columns[1].NullValue.shortValue : 0;
				var resVal = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (decimal) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
		/// <summary>
		/// Float left, sbyte right, long result. Sbyte divisors from -128 to 127 convert exactly to
		/// float, and the sign follows the dividend: 9.5f % -4 gives 1.5f, stored as 1.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allowNull0 = _columns[0].AllowNull;
				var allowNull1 = _columns[1].AllowNull;
				var val1 = allowNull0 ? _columns[0].NullValue.floatValue : 0;
				// The right-hand null value is read as sbyteValue to match col2.
				var val2 = allowNull1 ? _columns[1].NullValue.sbyteValue : 0;
				var resVal = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// A row is null if either input matches its own column's null value, and the
					// result column's longValue is then written.
					if (allowNull0 && val1 == col1[i]
						|| allowNull1 && val2 == col2[i])
						res[i] = resVal;
					else
						res[i] = (long) ((float) (col1[i]) % (col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					// Without null handling, every row gets the truncated float remainder.
					res[i] = (long) ((float) (col1[i]) % (col2[i]));
				}
			}
		}
	}
}
