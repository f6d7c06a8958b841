/*
 * Divides one column by another element by element: the first column holds SByte or Byte values,
 * the second holds Double, Single, Decimal, Int64 or Int32 values, and each quotient is converted
 * to the element type of the result array. Each Op overload handles one combination of left, right
 * and result types, and all share one shape. When the inherited _allowNull flag is set, the
 * overload reads the null sentinels of _columns[0], _columns[1] and _resultColumn once, then
 * writes the result sentinel wherever either input holds its own sentinel. Otherwise every pair is
 * divided directly. Only the first count entries of each array are read or written, so all three
 * arrays must hold at least count items.
 */
using System;
using Microsoft.AnalysisServices.AdomdClient;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
	/// <summary>
	/// Each override fills res in place and returns nothing. It allocates no arrays, so the caller
	/// owns and sizes all three.
	/// </summary>
	[DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class DivBinary : BinaryOperation
	{
		#region overrides
		/// <summary>
		/// The SByte is promoted to Double, so this is floating-point division and a zero divisor
		/// yields infinity or NaN rather than an exception. The cast to Int16 then drops the
		/// fraction toward zero: 7 / 2.0 = 3.5 becomes 3, and -7 / 2.0 = -3.5 becomes -3. In an
		/// unchecked context, converting an infinite, NaN or out-of-range quotient to an integer
		/// type gives an unspecified value.
		/// </summary>
		internal override void Op(SByte[] col1, Double[] col2, Int16[] res, int count)
		{
			// _allowNull is tested once per call rather than per element. When the operation as a
			// whole does not track nulls, the loop without sentinel comparisons runs.
			if (_allowNull)
			{
				// Each input column is tested separately. A column whose AllowNull is false never
				// has its values compared with a sentinel, because the short-circuit && skips the
				// comparison.
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				// The zero stored when the column does not allow nulls is only a placeholder: with
				// n1 false, the comparison against v1 is never evaluated.
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Double v2 = n2 ? _columns[1].NullValue.doubleValue : (Double)0;
				// The result sentinel comes from the NullValue field that matches the res element
				// type, here shortValue. Each overload reads the field for its own result type.
				Int16 vr = _resultColumn.NullValue.shortValue;

				// The loop is bounded by count, not by the array lengths. A count of zero or less
				// writes nothing.
				for (int i = 0; i < count; i++)
				{
					// A row is null in the output when either operand equals its column's
					// sentinel. For example, with a left sentinel of -128, a row holding -128 gets
					// vr whatever the divisor is. The division for that row is skipped, so a zero
					// divisor there does no arithmetic at all.
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
			else
			{
				// Without null tracking, every row is divided, including rows whose values would
				// otherwise count as sentinels.
				for (int i = 0; i < count; i++)
					res[i] = (Int16)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Quotients outside -128..127 do not fit SByte. For example, 100 / 0.5 = 200.0 converts to
		/// an unspecified value in an unchecked context, and a checked build throws
		/// OverflowException.
		/// </summary>
		internal override void Op(SByte[] col1, Double[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Double v2 = n2 ? _columns[1].NullValue.doubleValue : (Double)0;
				SByte vr = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (SByte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Negative quotients such as -6 / 3.0 = -2.0 lie outside the Byte range 0..255. Their
		/// conversion follows the same unchecked or checked rule as the SByte result.
		/// </summary>
		internal override void Op(SByte[] col1, Double[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Double v2 = n2 ? _columns[1].NullValue.doubleValue : (Double)0;
				Byte vr = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The truncated quotient is stored as the Char with that numeric code, so 65 / 1.0 stores
		/// 'A'.
		/// </summary>
		internal override void Op(SByte[] col1, Double[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Double v2 = n2 ? _columns[1].NullValue.doubleValue : (Double)0;
				Char vr = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The outer cast is an identity conversion, because SByte divided by Double already yields
		/// a Double at full precision. A zero divisor stores positive or negative infinity, or NaN
		/// for 0 / 0.0.
		/// </summary>
		internal override void Op(SByte[] col1, Double[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Double v2 = n2 ? _columns[1].NullValue.doubleValue : (Double)0;
				Double vr = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Double)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Division runs in Double and is then rounded to the nearest Single, so a quotient such as
		/// 1 / 3.0 loses the digits beyond Single precision.
		/// </summary>
		internal override void Op(SByte[] col1, Double[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Double v2 = n2 ? _columns[1].NullValue.doubleValue : (Double)0;
				Single vr = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Single)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Single)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The explicit Double-to-Decimal conversion throws OverflowException when the quotient is
		/// NaN or infinite, which a zero divisor produces in any non-null row. It also throws when
		/// the magnitude exceeds Decimal's range.
		/// </summary>
		internal override void Op(SByte[] col1, Double[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Double v2 = n2 ? _columns[1].NullValue.doubleValue : (Double)0;
				Decimal vr = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Decimal)(Double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Decimal)(Double)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Here the SByte is promoted to Single, so the division runs in single precision. For
		/// example, 10 / 4.0f = 2.5f becomes 2 after truncation.
		/// </summary>
		internal override void Op(SByte[] col1, Single[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Single v2 = n2 ? _columns[1].NullValue.floatValue : (Single)0;
				Int64 vr = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int64)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int64)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Works like the Int64 variant but reads the result sentinel from intValue. A quotient
		/// like -9 / 2f = -4.5f truncates to -4.
		/// </summary>
		internal override void Op(SByte[] col1, Single[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Single v2 = n2 ? _columns[1].NullValue.floatValue : (Single)0;
				Int32 vr = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int32)(col1[i] / col2[i]);
			}
		}

		internal override void Op(SByte[] col1, Single[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				// The sentinel test uses exact equality, so a value matches only if it is
				// numerically equal to the sentinel. 0.0f and -0.0f count as equal.
				Single v2 = n2 ? _columns[1].NullValue.floatValue : (Single)0;
				Int16 vr = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int16)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Any quotient beyond -128..127, such as 127 / 0.5f = 254f, does not fit the SByte result.
		/// </summary>
		internal override void Op(SByte[] col1, Single[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Single v2 = n2 ? _columns[1].NullValue.floatValue : (Single)0;
				SByte vr = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (SByte)(col1[i] / col2[i]);
			}
		}

		internal override void Op(SByte[] col1, Single[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Single v2 = n2 ? _columns[1].NullValue.floatValue : (Single)0;
				Byte vr = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Byte)(col1[i] / col2[i]);
			}
		}

		internal override void Op(SByte[] col1, Single[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Single v2 = n2 ? _columns[1].NullValue.floatValue : (Single)0;
				Char vr = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Unlike the Double-operand overloads, the quotient here is a Single widened implicitly to
		/// Double. res therefore holds only Single precision: 1 / 3f is stored as
		/// 0.3333333432674408, not 0.3333333333333333.
		/// </summary>
		internal override void Op(SByte[] col1, Single[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Single v2 = n2 ? _columns[1].NullValue.floatValue : (Single)0;
				Double vr = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// The cast is an identity conversion, since SByte divided by Single already yields Single.
		/// A zero divisor stores infinity or NaN.
		/// </summary>
		internal override void Op(SByte[] col1, Single[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Single v2 = n2 ? _columns[1].NullValue.floatValue : (Single)0;
				Single vr = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Single)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Single)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The inner Single cast changes nothing, because the quotient is already Single. The
		/// Single-to-Decimal conversion throws OverflowException for NaN, infinity or out-of-range
		/// values, so a zero divisor in a non-null row throws.
		/// </summary>
		internal override void Op(SByte[] col1, Single[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Single v2 = n2 ? _columns[1].NullValue.floatValue : (Single)0;
				Decimal vr = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Decimal)(Single)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Decimal)(Single)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The SByte converts implicitly to Decimal, so the division uses decimal arithmetic and a
		/// zero divisor throws DivideByZeroException. The conversion to Int64 truncates toward
		/// zero: -7 / 2m = -3.5m gives -3.
		/// </summary>
		internal override void Op(SByte[] col1, Decimal[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Decimal v2 = n2 ? _columns[1].NullValue.decimalValue : (Decimal)0;
				Int64 vr = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int64)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int64)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Decimal-to-integer conversions are always range-checked, so an out-of-range quotient
		/// throws OverflowException whatever the build's arithmetic setting. For Int32 that needs a
		/// magnitude above about 2.1 billion, e.g. 100 / 0.00000001m = 10000000000.
		/// </summary>
		internal override void Op(SByte[] col1, Decimal[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Decimal v2 = n2 ? _columns[1].NullValue.decimalValue : (Decimal)0;
				Int32 vr = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int32)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// For Int16 the limit is -32768..32767, so 127 / 0.001m = 127000 throws OverflowException.
		/// </summary>
		internal override void Op(SByte[] col1, Decimal[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Decimal v2 = n2 ? _columns[1].NullValue.decimalValue : (Decimal)0;
				Int16 vr = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int16)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Even 127 / 0.5m = 254 exceeds the SByte range and throws OverflowException.
		/// </summary>
		internal override void Op(SByte[] col1, Decimal[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Decimal v2 = n2 ? _columns[1].NullValue.decimalValue : (Decimal)0;
				SByte vr = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (SByte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// A negative quotient such as -1 / 1m lies outside 0..255 and throws OverflowException.
		/// </summary>
		internal override void Op(SByte[] col1, Decimal[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Decimal v2 = n2 ? _columns[1].NullValue.decimalValue : (Decimal)0;
				Byte vr = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Decimal-to-Char conversion also truncates and checks the range 0..65535, so a negative
		/// quotient throws OverflowException.
		/// </summary>
		internal override void Op(SByte[] col1, Decimal[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Decimal v2 = n2 ? _columns[1].NullValue.decimalValue : (Decimal)0;
				Char vr = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The decimal quotient is converted to the nearest Double, so digits beyond Double
		/// precision are lost. For example, 1 / 3m = 0.3333333333333333333333333333m becomes
		/// 0.3333333333333333.
		/// </summary>
		internal override void Op(SByte[] col1, Decimal[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Decimal v2 = n2 ? _columns[1].NullValue.decimalValue : (Decimal)0;
				Double vr = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Double)(col1[i] / col2[i]);
			}
		}

		internal override void Op(SByte[] col1, Decimal[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Decimal v2 = n2 ? _columns[1].NullValue.decimalValue : (Decimal)0;
				Single vr = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Single)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Single)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The cast is an identity conversion. The quotient keeps Decimal precision, rounding when
		/// the exact result has more digits.
		/// </summary>
		internal override void Op(SByte[] col1, Decimal[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				SByte v1 = n1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Decimal v2 = n2 ? _columns[1].NullValue.decimalValue : (Decimal)0;
				Decimal vr = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The casts bind to col1[i] alone: the byte is widened through UInt64 to Int64, then
		/// divided as a 64-bit signed integer. The quotient truncates toward zero (7 / -2L = -3),
		/// and a zero divisor throws DivideByZeroException. Because the dividend is at most 255,
		/// the quotient's magnitude never exceeds 255.
		/// </summary>
		internal override void Op(Byte[] col1, Int64[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int64 v2 = n2 ? _columns[1].NullValue.longValue : (Int64)0;
				Int64 vr = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int64)(UInt64)col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int64)(UInt64)col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Narrowing to Int32 keeps every value, because the quotient lies within -255..255.
		/// </summary>
		internal override void Op(Byte[] col1, Int64[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int64 v2 = n2 ? _columns[1].NullValue.longValue : (Int64)0;
				Int32 vr = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int32)((Int64)(UInt64)col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int32)((Int64)(UInt64)col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The -255..255 quotient also fits Int16, so this narrowing keeps every value.
		/// </summary>
		internal override void Op(Byte[] col1, Int64[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int64 v2 = n2 ? _columns[1].NullValue.longValue : (Int64)0;
				Int16 vr = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int16)((Int64)(UInt64)col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int16)((Int64)(UInt64)col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Quotients from 128 to 255, or from -255 to -129, fall outside SByte. In an unchecked
		/// context the low eight bits are kept, so 200 / 1L stores -56.
		/// </summary>
		internal override void Op(Byte[] col1, Int64[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int64 v2 = n2 ? _columns[1].NullValue.longValue : (Int64)0;
				SByte vr = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (SByte)((Int64)(UInt64)col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (SByte)((Int64)(UInt64)col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Negative quotients wrap in an unchecked context, so 5 / -1L = -5 is stored as 251. A
		/// checked build throws OverflowException instead.
		/// </summary>
		internal override void Op(Byte[] col1, Int64[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int64 v2 = n2 ? _columns[1].NullValue.longValue : (Int64)0;
				Byte vr = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Byte)((Int64)(UInt64)col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Byte)((Int64)(UInt64)col1[i] / col2[i]);
			}
		}

		internal override void Op(Byte[] col1, Int64[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int64 v2 = n2 ? _columns[1].NullValue.longValue : (Int64)0;
				Char vr = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Char)((Int64)(UInt64)col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Char)((Int64)(UInt64)col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Integer division happens first and only the truncated quotient is converted, so 7 / 2L
		/// stores 3.0, not 3.5.
		/// </summary>
		internal override void Op(Byte[] col1, Int64[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int64 v2 = n2 ? _columns[1].NullValue.longValue : (Int64)0;
				Double vr = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Double)((Int64)(UInt64)col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Double)((Int64)(UInt64)col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The same integer quotient is converted to Single. Every value in -255..255 is
		/// represented exactly.
		/// </summary>
		internal override void Op(Byte[] col1, Int64[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int64 v2 = n2 ? _columns[1].NullValue.longValue : (Int64)0;
				Single vr = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Single)((Int64)(UInt64)col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Single)((Int64)(UInt64)col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Converting a long to Decimal is exact, so res holds the integer quotient unchanged.
		/// </summary>
		internal override void Op(Byte[] col1, Int64[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int64 v2 = n2 ? _columns[1].NullValue.longValue : (Int64)0;
				Decimal vr = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Decimal)((Int64)(UInt64)col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Decimal)((Int64)(UInt64)col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The byte is promoted to Int32 and divided with 32-bit integer division before widening
		/// to Int64. The quotient truncates toward zero, and a zero divisor throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(Byte[] col1, Int32[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int32 v2 = n2 ? _columns[1].NullValue.intValue : (Int32)0;
				Int64 vr = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int64)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int64)(col1[i] / col2[i]);
			}
		}

		internal override void Op(Byte[] col1, Int32[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int32 v2 = n2 ? _columns[1].NullValue.intValue : (Int32)0;
				Int32 vr = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int32)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient magnitude is at most 255, so it always fits Int16.
		/// </summary>
		internal override void Op(Byte[] col1, Int32[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int32 v2 = n2 ? _columns[1].NullValue.intValue : (Int32)0;
				Int16 vr = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Int16)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 255 / 2 = 127 fits SByte, but 255 / 1 = 255 becomes -1 in an unchecked context.
		/// </summary>
		internal override void Op(Byte[] col1, Int32[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int32 v2 = n2 ? _columns[1].NullValue.intValue : (Int32)0;
				SByte vr = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (SByte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// A positive divisor keeps the quotient within 0..255. A negative divisor produces a
		/// negative quotient that wraps in an unchecked context, so 10 / -3 = -3 becomes 253.
		/// </summary>
		internal override void Op(Byte[] col1, Int32[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int32 v2 = n2 ? _columns[1].NullValue.intValue : (Int32)0;
				Byte vr = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Byte)(col1[i] / col2[i]);
			}
		}

		internal override void Op(Byte[] col1, Int32[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int32 v2 = n2 ? _columns[1].NullValue.intValue : (Int32)0;
				Char vr = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// As with the Int64 divisor, the fraction is lost before conversion, so 255 / 2 stores
		/// 127.0.
		/// </summary>
		internal override void Op(Byte[] col1, Int32[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool n1 = _columns[0].AllowNull; bool n2 = _columns[1].AllowNull;
				Byte v1 = n1 ? _columns[0].NullValue.byteValue : (Byte)0;
				Int32 v2 = n2 ? _columns[1].NullValue.intValue : (Int32)0;
				Double vr = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((n1 && v1 == col1[i]) || (n2 && v2 == col2[i]))
						res[i] = vr;
					else
						res[i] = (Double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (Double)(col1[i] / col2[i]);
			}
		}
		#endregion

	}
}
