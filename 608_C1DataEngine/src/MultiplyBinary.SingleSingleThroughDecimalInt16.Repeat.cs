/*
 * Multiplies two typed column arrays element by element into a typed result array, with one Op
 * overload for each combination of left, right and result element types. When _allowNull is set,
 * each overload reads the null sentinels of both input columns and of the result column. A row
 * whose left or right value equals its column's sentinel then gets the result sentinel instead of
 * a product. Operands are first brought to a working type, which is float, Int64, Int32 or Int16
 * depending on the overload. They are multiplied there and the product is cast to the result type,
 * so the working type sets precision and overflow behaviour. Every loop tests _cancelled before
 * each row and stops early once it is set, leaving the remaining slots of res as they were.
 */
using System;
using System.Reflection;

namespace C1.DataEngine
{
	/// <summary>
	/// These overloads override BinaryOperation hooks, and the caller reaches one through the
	/// static types of the three arrays. Each overload expects col1, col2 and res to hold at least
	/// count elements; otherwise indexing throws IndexOutOfRangeException.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// float × float into decimal: the product is formed in float and then converted. Explicit
		/// float-to-decimal conversion throws OverflowException for NaN, infinity or a magnitude
		/// beyond decimal's range. So 1e30f × 1e30f, which is infinity in float, ends the call with
		/// an exception.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				// The nullable flags and sentinels are read once per call, not once per row.
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull; 
				// The fallback 0 is used only when a column is not nullable. The && in the row
				// test then skips the comparison, so a real 0 is never taken for null.
				var nol_val = nol ? _columns[0].NullValue.floatValue : 0; var nor_val = nor ?_columns[1].NullValue.floatValue : 0;
				var rv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// && binds tighter than ||, so a row is null when either side is nullable and
					// matches its sentinel. A genuine value equal to the sentinel is also treated
					// as null.
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Decimal)((col1[i]) * (col2[i]));
				}
			}
			else
			{
				// This path runs when _allowNull is false: it does no sentinel comparisons and
				// multiplies every row.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)((col1[i]) * (col2[i]));
			}
		}
		/// <summary>
		/// float × decimal into long: the decimal operand is converted to float before multiplying,
		/// so digits beyond float precision are lost first. The float product is then truncated
		/// toward zero, e.g. 2.5f × 3m = 7.5f → 7.
		/// </summary>
		internal override void Op(float[] col1, Decimal[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				// nor_val is typed decimal because the ternary's branches are decimal and 0. It is
				// compared exactly against the raw col2 value before any float conversion, so
				// float rounding does not affect sentinel matching.
				var nol_val = nol ? _columns[0].NullValue.floatValue : 0; var nor_val = nor ? _columns[1].NullValue.decimalValue : 0;
				var rv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int64)((col1[i]) * (float)((Decimal)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)((col1[i]) * (float)((Decimal)col2[i]));
			}
		}
		/// <summary>
		/// Same float product as the Int64 overload, truncated toward zero into int, e.g. -1.5f ×
		/// 3m = -4.5f → -4.
		/// </summary>
		internal override void Op(float[] col1, Decimal[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.floatValue : 0; var nor_val = nor ? _columns[1].NullValue.decimalValue : 0;
				var rv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int32)((col1[i]) * (float)((Decimal)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)((col1[i]) * (float)((Decimal)col2[i]));
			}
		}
		/// <summary>
		/// Truncates the float product into short, e.g. 100.25f × 2m = 200.5f → 200.
		/// </summary>
		internal override void Op(float[] col1, Decimal[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.floatValue : 0; var nor_val = nor ? _columns[1].NullValue.decimalValue : 0;
				var rv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int16)((col1[i]) * (float)((Decimal)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)((col1[i]) * (float)((Decimal)col2[i]));
			}
		}
		/// <summary>
		/// Truncates the float product into sbyte, e.g. 0.75f × 4m = 3f → 3.
		/// </summary>
		internal override void Op(float[] col1, Decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.floatValue : 0; var nor_val = nor ? _columns[1].NullValue.decimalValue : 0;
				var rv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (sbyte)((col1[i]) * (float)((Decimal)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((col1[i]) * (float)((Decimal)col2[i]));
			}
		}
		/// <summary>
		/// Truncates the float product into byte, e.g. 12.75f × 2m = 25.5f → 25.
		/// </summary>
		internal override void Op(float[] col1, Decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.floatValue : 0; var nor_val = nor ? _columns[1].NullValue.decimalValue : 0;
				var rv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (byte)((col1[i]) * (float)((Decimal)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((col1[i]) * (float)((Decimal)col2[i]));
			}
		}
		/// <summary>
		/// The truncated float product becomes a UTF-16 code unit, e.g. 32.5f × 2m = 65f → 'A'.
		/// </summary>
		internal override void Op(float[] col1, Decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.floatValue : 0; var nor_val = nor ? _columns[1].NullValue.decimalValue : 0;
				var rv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (char)((col1[i]) * (float)((Decimal)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((col1[i]) * (float)((Decimal)col2[i]));
			}
		}
		/// <summary>
		/// The product is still computed in float and only then widened. The double therefore
		/// carries float precision, not a value computed in double.
		/// </summary>
		internal override void Op(float[] col1, Decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.floatValue : 0; var nor_val = nor ? _columns[1].NullValue.decimalValue : 0;
				var rv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = ((col1[i]) * (float)((Decimal)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((col1[i]) * (float)((Decimal)col2[i]));
			}
		}
		/// <summary>
		/// The product is already float, so the outer cast leaves the value unchanged.
		/// </summary>
		internal override void Op(float[] col1, Decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.floatValue : 0; var nor_val = nor ? _columns[1].NullValue.decimalValue : 0;
				var rv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (float)((col1[i]) * (float)((Decimal)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((col1[i]) * (float)((Decimal)col2[i]));
			}
		}
		/// <summary>
		/// The float product goes back to decimal with the same OverflowException cases as the
		/// float × float overload. Digits of col2 dropped by the float conversion are not
		/// recovered.
		/// </summary>
		internal override void Op(float[] col1, Decimal[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.floatValue : 0; var nor_val = nor ? _columns[1].NullValue.decimalValue : 0;
				var rv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Decimal)((col1[i]) * (float)((Decimal)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)((col1[i]) * (float)((Decimal)col2[i]));
			}
		}
		/// <summary>
		/// decimal × long into long: the left decimal is truncated toward zero to long (2.9m → 2,
		/// -2.9m → -2), so 2.9m × 3 gives 6, not 8.7. Decimal-to-long conversion throws
		/// OverflowException when the decimal is outside long's range, whether or not the context
		/// is checked. The long × long product wraps at 64 bits in an unchecked context.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				// nol_val stays decimal and is compared with col1 before truncation, so a 2.5m
				// sentinel does not match a row holding 2m.
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.longValue : 0;
				var rv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int64)((Int64)col1[i] * (Int64)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)((Int64)col1[i] * (Int64)col2[i]);
			}
		}
		/// <summary>
		/// The 64-bit product is cast to int, keeping its low 32 bits in an unchecked context:
		/// 65536 × 65536 = 4294967296 → 0.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.longValue : 0;
				var rv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int32)((Int64)col1[i] * (Int64)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)((Int64)col1[i] * (Int64)col2[i]);
			}
		}
		/// <summary>
		/// Keeps the low 16 bits of the 64-bit product: 300 × 300 = 90000 → 24464.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.longValue : 0;
				var rv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int16)((Int64)col1[i] * (Int64)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)((Int64)col1[i] * (Int64)col2[i]);
			}
		}
		/// <summary>
		/// Keeps the low 8 bits as a signed value: 20 × 10 = 200 → -56.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.longValue : 0;
				var rv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (sbyte)((Int64)col1[i] * (Int64)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((Int64)col1[i] * (Int64)col2[i]);
			}
		}
		/// <summary>
		/// Keeps the low 8 bits as an unsigned value: 30 × 10 = 300 → 44.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.longValue : 0;
				var rv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (byte)((Int64)col1[i] * (Int64)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((Int64)col1[i] * (Int64)col2[i]);
			}
		}
		/// <summary>
		/// Keeps the low 16 bits as an unsigned code unit: 1000 × 70 = 70000 → 4464.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.longValue : 0;
				var rv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (char)((Int64)col1[i] * (Int64)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((Int64)col1[i] * (Int64)col2[i]);
			}
		}
		/// <summary>
		/// The long product is implicitly converted to double. Magnitudes above 2^53 may round, and
		/// any 64-bit wrap happens before the conversion.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.longValue : 0;
				var rv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = ((Int64)col1[i] * (Int64)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((Int64)col1[i] * (Int64)col2[i]);
			}
		}
		/// <summary>
		/// The long product is rounded to float, which is exact only up to 2^24: 97 × 172961 =
		/// 16777217 → 16777216.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.longValue : 0;
				var rv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (float)((Int64)col1[i] * (Int64)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((Int64)col1[i] * (Int64)col2[i]);
			}
		}
		/// <summary>
		/// The long product converts to decimal exactly, so only the dropped fraction of col1 and
		/// any 64-bit wrap change the result: 2.5m × 4 gives 8, not 10.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.longValue : 0;
				var rv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Decimal)((Int64)col1[i] * (Int64)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)((Int64)col1[i] * (Int64)col2[i]);
			}
		}
		/// <summary>
		/// decimal × int into long: both operands are taken to Int64, so the product is formed in
		/// 64 bits. 100000 × 100000 gives 10000000000, and the decimal range check for col1 is
		/// long's range.
		/// </summary>
		internal override void Op(Decimal[] col1, Int32[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				// nor_val is an int sentinel and is compared directly with col2, with no
				// conversion.
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.intValue : 0;
				var rv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int64)((Int64)col1[i] * (Int64)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)((Int64)col1[i] * (Int64)col2[i]);
			}
		}
		/// <summary>
		/// col1 is truncated to int, throwing OverflowException outside int's range (e.g.
		/// 3000000000m). The int × int product wraps at 32 bits in an unchecked context: 65536 ×
		/// 65536 → 0.
		/// </summary>
		internal override void Op(Decimal[] col1, Int32[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.intValue : 0;
				var rv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int32)((Int32)col1[i] * (Int32)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)((Int32)col1[i] * (Int32)col2[i]);
			}
		}
		/// <summary>
		/// The 32-bit product is narrowed to its low 16 bits: 200 × 200 = 40000 → -25536.
		/// </summary>
		internal override void Op(Decimal[] col1, Int32[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.intValue : 0;
				var rv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int16)((Int32)col1[i] * (Int32)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)((Int32)col1[i] * (Int32)col2[i]);
			}
		}
		/// <summary>
		/// Low 8 bits, signed: 16 × 16 = 256 → 0.
		/// </summary>
		internal override void Op(Decimal[] col1, Int32[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.intValue : 0;
				var rv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (sbyte)((Int32)col1[i] * (Int32)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((Int32)col1[i] * (Int32)col2[i]);
			}
		}
		/// <summary>
		/// Low 8 bits, unsigned: 16 × 17 = 272 → 16.
		/// </summary>
		internal override void Op(Decimal[] col1, Int32[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.intValue : 0;
				var rv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (byte)((Int32)col1[i] * (Int32)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((Int32)col1[i] * (Int32)col2[i]);
			}
		}
		/// <summary>
		/// The fraction of col1 is dropped before multiplying: 1.9m × 65 → 1 × 65 = 65 → 'A'.
		/// </summary>
		internal override void Op(Decimal[] col1, Int32[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.intValue : 0;
				var rv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (char)((Int32)col1[i] * (Int32)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((Int32)col1[i] * (Int32)col2[i]);
			}
		}
		/// <summary>
		/// The product is an int, possibly wrapped, and is then converted exactly to double. 100000
		/// × 100000 gives 1410065408 in an unchecked context, not 10000000000.
		/// </summary>
		internal override void Op(Decimal[] col1, Int32[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.intValue : 0;
				var rv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = ((Int32)col1[i] * (Int32)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((Int32)col1[i] * (Int32)col2[i]);
			}
		}
		/// <summary>
		/// The 32-bit product is rounded to float, exact only up to 2^24 in magnitude.
		/// </summary>
		internal override void Op(Decimal[] col1, Int32[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.intValue : 0;
				var rv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (float)((Int32)col1[i] * (Int32)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((Int32)col1[i] * (Int32)col2[i]);
			}
		}
		/// <summary>
		/// The 32-bit product converts exactly to decimal, so only truncation and wrapping matter:
		/// 7.99m × 2 → 7 × 2 = 14.
		/// </summary>
		internal override void Op(Decimal[] col1, Int32[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.intValue : 0;
				var rv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Decimal)((Int32)col1[i] * (Int32)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)((Int32)col1[i] * (Int32)col2[i]);
			}
		}
		/// <summary>
		/// decimal × short into long: col1 is truncated to short, throwing OverflowException
		/// outside -32768..32767 (e.g. 40000m). Two shorts are promoted to int before multiplying,
		/// and the largest possible product, (-32768)² = 1073741824, fits in int. So this overload
		/// and the Int32 one give exact products.
		/// </summary>
		internal override void Op(Decimal[] col1, Int16[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				// nor_val is a short sentinel and is compared directly with each short in col2.
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.shortValue : 0;
				var rv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int64)((Int16)col1[i] * (Int16)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)((Int16)col1[i] * (Int16)col2[i]);
			}
		}
		/// <summary>
		/// The int product of two shorts needs no narrowing here, so every result is exact.
		/// </summary>
		internal override void Op(Decimal[] col1, Int16[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.shortValue : 0;
				var rv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int32)((Int16)col1[i] * (Int16)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)((Int16)col1[i] * (Int16)col2[i]);
			}
		}
		/// <summary>
		/// The int product is narrowed to its low 16 bits: 300 × 300 = 90000 → 24464.
		/// </summary>
		internal override void Op(Decimal[] col1, Int16[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.shortValue : 0;
				var rv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (Int16)((Int16)col1[i] * (Int16)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)((Int16)col1[i] * (Int16)col2[i]);
			}
		}
		/// <summary>
		/// Low 8 bits, signed: 12 × 11 = 132 → -124.
		/// </summary>
		internal override void Op(Decimal[] col1, Int16[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.shortValue : 0;
				var rv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (sbyte)((Int16)col1[i] * (Int16)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((Int16)col1[i] * (Int16)col2[i]);
			}
		}
		/// <summary>
		/// Low 8 bits, unsigned, after truncating toward zero: -1.5m × 3 → -1 × 3 = -3 → 253.
		/// </summary>
		internal override void Op(Decimal[] col1, Int16[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.shortValue : 0;
				var rv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (byte)((Int16)col1[i] * (Int16)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((Int16)col1[i] * (Int16)col2[i]);
			}
		}
		internal override void Op(Decimal[] col1, Int16[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.shortValue : 0;
				var rv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = (char)((Int16)col1[i] * (Int16)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((Int16)col1[i] * (Int16)col2[i]);
			}
		}
		/// <summary>
		/// Every short × short product fits exactly in double, so only the truncation of col1
		/// changes the value: -7.5m × 2 → -7 × 2 = -14.
		/// </summary>
		internal override void Op(Decimal[] col1, Int16[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var nol = _columns[0].AllowNull; var nor = _columns[1].AllowNull;
				var nol_val = nol ? _columns[0].NullValue.decimalValue : 0; var nor_val = nor ? _columns[1].NullValue.shortValue : 0;
				var rv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nol && nol_val == col1[i] || nor && nor_val == col2[i])
						res[i] = rv;
					else
						res[i] = ((Int16)col1[i] * (Int16)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((Int16)col1[i] * (Int16)col2[i]);
			}
		}
	}
}
