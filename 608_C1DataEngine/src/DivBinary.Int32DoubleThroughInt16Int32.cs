using System;
using System.Data.Common;
using System.Reflection;
using System.Xml.Serialization;

namespace C1.DataEngine
{
	/// <summary>
	/// Each Op overload covers one combination of first, second and result column types. It divides
	/// col1[i] by col2[i] for the first count rows and writes res[i]. The operand types decide
	/// whether the division is integer, Single, Double or truncated Decimal. The result type
	/// decides only the final conversion.
	/// </summary>
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Char converts to its UTF-16 code as Int32, so this is integer division truncating toward
		/// zero. A '\0' divisor throws DivideByZeroException, and rows already written keep their
		/// values. In an unchecked context the Byte cast keeps only the low 8 bits, so 1000 over 2
		/// is 500 and is stored as 244.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Char[] col2, Byte[] res, Int32 count)
		{
			// With _allowNull off, no row is tested, and null markers are divided like any other
			// value. A zero marker in col2 then throws for integer divisors.
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// A column that does not allow nulls gets a placeholder here. The placeholder is
				// never compared, because allowNull1 is checked first.
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
				// The result marker is read once per call and written unchanged, whichever input
				// was null.
				Byte nullValueRes = _resultColumn.NullValue.byteValue;
				// count must not exceed the length of col1, col2 or res, or
				// IndexOutOfRangeException is thrown at the first row past the shortest array. A
				// count of zero or less writes nothing. _cancelled is checked before each row, and
				// rows from the cancelled one onward keep whatever res already held.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Null rows are tested before dividing, so a col2 null marker of zero never
					// reaches the division. When a column does not allow nulls, its flag
					// short-circuits the test and its placeholder marker is never compared.
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)(col1[i] / col2[i]);
			}
		}
#endif
		/// <summary>
		/// A Char result holds the low 16 bits of the Int32 quotient. A char code of 1 under col1
		/// 70000 stores 4464.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Char[] col2, Char[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
				Char nullValueRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)(col1[i] / col2[i]);
			}
		}
#endif
		/// <summary>
		/// Both operands are integers here, so the division truncates before the widening cast. A
		/// col1 of 7 over a col2 char code of 2 gives 3, which is stored as 3.0 and never as 3.5.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Char[] col2, Double[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
				Double nullValueRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Double)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Char[] col2, Single[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
				Single nullValueRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Single)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Single)(col1[i] / col2[i]);
			}
		}
#endif
		/// <summary>
		/// The integer quotient is already truncated before it is converted to Decimal. The
		/// conversion is exact, so 7 over a char code of 2 is stored as 3.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Char[] col2, Decimal[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
				Decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)(col1[i] / col2[i]);
			}
		}
#endif
		/// <summary>
		/// Int32 over Double promotes col1 to Double, and a zero divisor yields Infinity or NaN
		/// without an exception. In an unchecked context, casting NaN, Infinity or an out-of-range
		/// quotient to an integer type gives an unspecified value, not an error. The same holds for
		/// the integer and Char results of the Double and Single divisor overloads.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Double[] col2, Int64[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				// The Double null marker is compared with ==. If the marker is NaN it never
				// matches, because NaN equals nothing, so such rows are divided instead of being
				// treated as null.
				Double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0d;
				Int64 nullValueRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int64)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)(col1[i] / col2[i]);
			}
		}
#endif
		/// <summary>
		/// The cast truncates the fraction toward zero, so 7 over 2.0 is 3.5 and is stored as 3,
		/// and -7 over 2.0 is stored as -3.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Double[] col2, Int32[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0d;
				Int32 nullValueRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Double[] col2, Int16[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0d;
				Int16 nullValueRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Double[] col2, SByte[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0d;
				SByte nullValueRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)(col1[i] / col2[i]);
			}
		}
#endif
		/// <summary>
		/// A Double quotient outside 0 to 255 gives an unspecified byte in an unchecked context. A
		/// fraction truncates, so 255.9 is stored as 255.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Double[] col2, Byte[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0d;
				Byte nullValueRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Double[] col2, Char[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0d;
				Char nullValueRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Double[] col2, Double[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0d;
				Double nullValueRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Double)(col1[i] / col2[i]);
			}
		}
#endif
		/// <summary>
		/// The Double quotient is rounded to the nearest Single, so 1 over 3.0 is stored as
		/// 0.33333334f.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(Int32[] col1, Double[] col2, Single[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0d;
				Single nullValueRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Single)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Single)(col1[i] / col2[i]);
			}
		}
#endif
		/// <summary>
		/// Int32 over Double is a floating division, so a zero divisor gives Infinity, or NaN for 0
		/// over 0, instead of throwing. Converting Infinity or NaN to Decimal throws
		/// OverflowException, and so does any quotient beyond the Decimal range. Rows written
		/// before that exception keep their values.
		/// </summary>
		internal override void Op(Int32[] col1, Double[] col2, Decimal[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0d;
				Decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Int32 over Single promotes col1 to Single, which holds integers exactly only up to
		/// 16777216. A col1 of 16777217 becomes 16777216 before the division.
		/// </summary>
		internal override void Op(Int32[] col1, Single[] col2, Int64[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Single nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				Int64 nullValueRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int64)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Single[] col2, Int32[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Single nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				Int32 nullValueRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Single[] col2, Int16[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Single nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				Int16 nullValueRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Single[] col2, SByte[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Single nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				SByte nullValueRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Single[] col2, Byte[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Single nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				Byte nullValueRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Single[] col2, Char[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Single nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				Char nullValueRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The quotient is computed in Single and widened afterwards. 1 over 3f is stored as
		/// 0.3333333432674408, not as the Double nearest one third.
		/// </summary>
		internal override void Op(Int32[] col1, Single[] col2, Double[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Single nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				Double nullValueRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Double)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Single[] col2, Single[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Single nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				Single nullValueRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Single)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Single)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Single[] col2, Decimal[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Single nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				Decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The division is done in Decimal and the quotient is converted to the result type, so
		/// 7 / 2.9 gives about 2.41 before the conversion, and only a divisor of 0 throws
		/// DivideByZeroException. The same rules hold for every Decimal-divisor overload below.
		/// </summary>
		internal override void Op(Int32[] col1, Decimal[] col2, Int64[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				// Decimal equality compares by value, so a marker of 1.0 also matches a col2 of
				// 1.00.
				Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				Int64 nullValueRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int64)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Decimal[] col2, Int32[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				Int32 nullValueRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Decimal[] col2, Int16[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				Int16 nullValueRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Decimal[] col2, SByte[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				SByte nullValueRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Decimal[] col2, Byte[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				Byte nullValueRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Decimal[] col2, Char[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				Char nullValueRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The Decimal quotient is converted to Double, so 7 over a divisor of 2.5 gives 2.8.
		/// </summary>
		internal override void Op(Int32[] col1, Decimal[] col2, Double[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				Double nullValueRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Double)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Decimal[] col2, Single[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				Single nullValueRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Single)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Single)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int32[] col1, Decimal[] col2, Decimal[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int32 nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
				Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				Decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Int16 over Int64 promotes col1 to Int64 and uses long division. A zero divisor throws
		/// DivideByZeroException. The quotient's magnitude never exceeds that of col1, so the Int64
		/// result is exact.
		/// </summary>
		internal override void Op(Int16[] col1, Int64[] col2, Int64[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				Int64 nullValueRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int64)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// In an unchecked context the Int32 cast keeps the low 32 bits of the long quotient.
		/// Because the quotient's magnitude never exceeds Int16.MaxValue + 1, this cast never
		/// truncates here.
		/// </summary>
		internal override void Op(Int16[] col1, Int64[] col2, Int32[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				Int32 nullValueRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int16[] col1, Int64[] col2, Int16[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				Int16 nullValueRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// In an unchecked context the SByte cast keeps the low 8 bits, so a quotient of -300 is
		/// stored as -44 and 200 as -56.
		/// </summary>
		internal override void Op(Int16[] col1, Int64[] col2, SByte[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				SByte nullValueRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (SByte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int16[] col1, Int64[] col2, Byte[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				Byte nullValueRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int16[] col1, Int64[] col2, Char[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				Char nullValueRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int16[] col1, Int64[] col2, Double[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				Double nullValueRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Double)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The long quotient fits in Single exactly, because its magnitude never exceeds 32768.
		/// </summary>
		internal override void Op(Int16[] col1, Int64[] col2, Single[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				Single nullValueRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Single)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Single)(col1[i] / col2[i]);
			}
		}
		internal override void Op(Int16[] col1, Int64[] col2, Decimal[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int64 nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				Decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Int16 over Int32 divides in Int32, and widening the quotient to Int64 is exact.
		/// </summary>
		internal override void Op(Int16[] col1, Int32[] col2, Int64[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				Int64 nullValueRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int64)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Int32 results of Int16 over Int32 are exact, because Int16 promotes without loss and the
		/// quotient's magnitude never exceeds 32768.
		/// </summary>
		internal override void Op(Int16[] col1, Int32[] col2, Int32[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				Int32 nullValueRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int32)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Int16 over Int32 is int division. Int16.MinValue over -1 is 32768, and in an unchecked
		/// context the cast back to Int16 wraps it to -32768.
		/// </summary>
		internal override void Op(Int16[] col1, Int32[] col2, Int16[] res, Int32 count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				Int16 nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Int32 nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				Int16 nullValueRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && (nullValue1 == col1[i]))
					|| (allowNull2 && (nullValue2 == col2[i])))
						res[i] = nullValueRes;
					else
						res[i] = (Int16)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)(col1[i] / col2[i]);
			}
		}
	}
}
