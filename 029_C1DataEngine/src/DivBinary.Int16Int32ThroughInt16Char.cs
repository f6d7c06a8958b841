/*
 * Divides a column of short values by a second column of int, short, sbyte, byte or char values,
 * row by row for the first count rows, and writes each quotient into a result array supplied by
 * the caller. Each overload covers one pairing of divisor type and result type, and all of them
 * have the same shape. When _allowNull is set, the null markers of both input columns and of the
 * result column are read once before the loop. A row then gets the result marker if either operand
 * equals its column's marker, and the quotient otherwise. When _allowNull is clear, every row is
 * divided with no checks. The division is integer division on operands promoted to int, and the
 * quotient is converted to the result type afterwards, so fractions are dropped even for double,
 * float and decimal results.
 */
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Data.Common;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// DivBinary computes col1 / col2 per row. The array types passed in select the overload. The
    /// null-aware branches read the inherited _allowNull flag, the two entries of _columns (first
    /// operand, then second operand) and _resultColumn, so those must be set before any Op call.
    /// </summary>
    [DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class DivBinary : BinaryOperation
	{
		#region Implementation


		#region int32

		#region short

		/// <summary>
		/// Divides short by int into int. col1[i] is widened to int and the quotient truncates
		/// toward zero, e.g. -7 / 2 gives -3. Because this is integer division, a zero divisor in a
		/// row that is not caught by the null test throws DivideByZeroException.
		/// </summary>
		internal override void Op(short[] col1, int[] col2,
			int[] res, int count)
		{
			// _allowNull picks between the marker-checking loop and the plain loop. With it false,
			// no marker is read and every row is divided.
			if (_allowNull)
			{
				// Each column's AllowNull flag is read once. When a1null is false, the &&
				// short-circuits and a1v, left at 0, is never compared, so a real 0 in col1 is not
				// mistaken for null.
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				int a2v = a2null ? this._columns[1].NullValue.intValue : (int)0;
				// Rows caught by the null test receive this marker instead of a quotient. It is
				// taken from the result column, so its type matches res.
				int nullValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{		
					// A row counts as null if either operand equals its own column's marker. For
					// example, if the second column's marker is 0, a row with col2[i] = 0 gets
					// nullValue and never reaches the division.
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						// continue skips the division, so a marker value is never used as an
						// operand.
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				// Every one of the first count rows is divided. col1, col2 and res must each hold
				// at least count elements, or indexing throws IndexOutOfRangeException.
				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The int quotient is narrowed to short by an explicit cast, e.g. 300 / 7 = 42 is stored
		/// as (short)42. The null path is the same as in the int-result overload, with the marker
		/// read as shortValue.
		/// </summary>
		internal override void Op(short[] col1, int[] col2,
			short[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				int a2v = a2null ? this._columns[1].NullValue.intValue : (int)0;
				short nullValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient is computed in int and then cast to sbyte. Only quotients within -128..127
		/// are held exactly, e.g. 250 / 2 = 125 fits, while 1000 / 2 = 500 lies outside that range.
		/// </summary>
		internal override void Op(short[] col1, int[] col2,
			sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				int a2v = a2null ? this._columns[1].NullValue.intValue : (int)0;
				sbyte nullValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The byte result holds quotients in 0..255 exactly. For example, 510 / 2 = 255 is the
		/// largest that fits, and a negative quotient such as -9 / 3 = -3 lies outside that range.
		/// </summary>
		internal override void Op(short[] col1, int[] col2,
			byte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				int a2v = a2null ? this._columns[1].NullValue.intValue : (int)0;
				byte nullValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The int quotient is cast to char, a UTF-16 code unit in 0..65535, e.g. 130 / 2 = 65 is
		/// stored as code unit 65. Null rows get the result column's char marker.
		/// </summary>
		internal override void Op(short[] col1, int[] col2,
			char[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				int a2v = a2null ? this._columns[1].NullValue.intValue : (int)0;
				char nullValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Although res is double, the division is done on integers before the implicit conversion,
		/// so 7 / 2 stores 3.0, not 3.5.
		/// </summary>
		internal override void Op(short[] col1, int[] col2,
			double[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				int a2v = a2null ? this._columns[1].NullValue.intValue : (int)0;
				double nullValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Same order as the double overload, so 7 / 2 stores 3f. Any quotient of a short by an int
		/// has a magnitude of at most 32768, which float represents exactly.
		/// </summary>
		internal override void Op(short[] col1, int[] col2,
			float[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				int a2v = a2null ? this._columns[1].NullValue.intValue : (int)0;
				float nullValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The (decimal) cast applies to the int quotient that has already been truncated, so -7 /
		/// 2 stores -3m. The cast does not make the division decimal.
		/// </summary>
		internal override void Op(short[] col1, int[] col2,
			decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				int a2v = a2null ? this._columns[1].NullValue.intValue : (int)0;
				decimal nullValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
		#endregion
		#endregion

		#region int16

		#region short

		/// <summary>
		/// Both shorts are promoted to int for the division, and the int quotient is widened to
		/// long, which holds every possible quotient, e.g. -32768 / -1 = 32768.
		/// </summary>
		internal override void Op(short[] col1, short[] col2,
			long[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				// Both markers are typed short, matching col1 and col2, so each comparison is
				// between values of the same type.
				short a2v = a2null ? this._columns[1].NullValue.shortValue : (short)0;
				long nullValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Same as the long overload except for the result width. int also holds every
		/// short-by-short quotient, including 32768.
		/// </summary>
		internal override void Op(short[] col1, short[] col2,
			int[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				short a2v = a2null ? this._columns[1].NullValue.shortValue : (short)0;
				int nullValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The narrowed quotient falls outside -32768..32767 only for -32768 / -1. Every other pair
		/// of short values stays within range, e.g. -32768 / 2 = -16384.
		/// </summary>
		internal override void Op(short[] col1, short[] col2,
			short[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				short a2v = a2null ? this._columns[1].NullValue.shortValue : (short)0;
				short nullValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Truncation happens before narrowing, so 255 / 2 = 127 is the largest positive quotient
		/// that sbyte holds exactly, and 256 / 2 = 128 is not.
		/// </summary>
		internal override void Op(short[] col1, short[] col2,
			sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				short a2v = a2null ? this._columns[1].NullValue.shortValue : (short)0;
				sbyte nullValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Example trace with no nulls: col1 = {10, -4}, col2 = {3, 2} gives int quotients {3, -2}.
		/// Only 3 lies in byte's 0..255 range.
		/// </summary>
		internal override void Op(short[] col1, short[] col2,
			byte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				short a2v = a2null ? this._columns[1].NullValue.shortValue : (short)0;
				byte nullValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The cast to char happens per row after the int division. With the null path active,
		/// nullValue is read once as charValue before the loop.
		/// </summary>
		internal override void Op(short[] col1, short[] col2,
			char[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				short a2v = a2null ? this._columns[1].NullValue.shortValue : (short)0;
				char nullValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Dividing two shorts is integer division even here, so 1 / 3 stores 0.0 and -5 / 2 stores
		/// -2.0.
		/// </summary>
		internal override void Op(short[] col1, short[] col2,
			double[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				short a2v = a2null ? this._columns[1].NullValue.shortValue : (short)0;
				double nullValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The int quotient converts implicitly to float. A quotient of two shorts has a magnitude
		/// of at most 32768, so no precision is lost.
		/// </summary>
		internal override void Op(short[] col1, short[] col2,
			float[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				short a2v = a2null ? this._columns[1].NullValue.shortValue : (short)0;
				float nullValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The decimal result is the truncated int quotient, e.g. 10 / 4 stores 2m, not 2.5m.
		/// </summary>
		internal override void Op(short[] col1, short[] col2,
			decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				short a2v = a2null ? this._columns[1].NullValue.shortValue : (short)0;
				decimal nullValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
		#endregion
		#endregion

		#region sbyte

		#region short

		/// <summary>
		/// The sbyte divisor is sign-extended to int, so 100 / -4 gives -25, stored as -25L.
		/// Divisors range over -128..127.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2,
			long[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				// The second column's marker is read as sbyte, so it compares directly with col2
				// values.
				sbyte a2v = a2null ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				long nullValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Same flow as the long overload with an int result, which holds every short-by-sbyte
		/// quotient, e.g. -32768 / -1 = 32768.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2,
			int[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				sbyte a2v = a2null ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				int nullValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// With an sbyte divisor, the quotient's magnitude never exceeds |col1[i]|, so only -32768
		/// / -1 falls outside short. For example, 1000 / -8 = -125.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2,
			short[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				sbyte a2v = a2null ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				short nullValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrowing to sbyte keeps quotients in -128..127 exact, e.g. 1270 / 10 = 127 and -1280 /
		/// 10 = -128.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2,
			sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				sbyte a2v = a2null ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Example: 200 / -1 = -200, which lies outside byte's 0..255 range, while 200 / 1 = 200
		/// fits.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2,
			byte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				sbyte a2v = a2null ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nullValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// A negative sbyte divisor makes the quotient negative whenever col1[i] is positive, e.g.
		/// 6 / -2 = -3, which lies outside char's 0..65535 range.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2,
			char[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				sbyte a2v = a2null ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				char nullValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The integer quotient is converted to double after truncation, so 9 / -2 stores -4.0.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2,
			double[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				sbyte a2v = a2null ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				double nullValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Same as the double overload with a float result. Each quotient is within ±32768 and
		/// therefore exact in float.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2,
			float[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				sbyte a2v = a2null ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				float nullValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The decimal value comes from the already truncated int quotient, e.g. 5 / -3 stores -1m.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2,
			decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				sbyte a2v = a2null ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nullValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
		#endregion
		#endregion

		#region byte

		#region short

		/// <summary>
		/// The byte divisor is zero-extended to int, so divisors run from 0 to 255 and are never
		/// negative. The sign of the quotient follows col1 alone, e.g. -200 / 8 = -25.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2,
			long[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				// The marker is read as byte, matching col2's element type. It is compared only
				// when the second column allows nulls.
				byte a2v = a2null ? this._columns[1].NullValue.byteValue : (byte)0;
				long nullValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// A short divided by a value in 1..255 yields a quotient in -32768..32767, which int
		/// holds.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2,
			int[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				byte a2v = a2null ? this._columns[1].NullValue.byteValue : (byte)0;
				int nullValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Because the byte divisor is never negative, every quotient from a nonzero divisor lies
		/// within short's range, e.g. -32768 / 1 stays -32768.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2,
			short[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				byte a2v = a2null ? this._columns[1].NullValue.byteValue : (byte)0;
				short nullValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Example: 500 / 4 = 125 fits in sbyte, but 500 / 2 = 250 lies outside -128..127.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2,
			sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				byte a2v = a2null ? this._columns[1].NullValue.byteValue : (byte)0;
				sbyte nullValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Both col2 and res are bytes, yet the division still happens in int, e.g. 300 / 2 = 150
		/// is computed and then cast to byte.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2,
			byte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				byte a2v = a2null ? this._columns[1].NullValue.byteValue : (byte)0;
				byte nullValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// A negative col1[i] with a byte divisor yields a negative quotient, e.g. -10 / 5 = -2,
		/// which lies outside char's range.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2,
			char[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				byte a2v = a2null ? this._columns[1].NullValue.byteValue : (byte)0;
				char nullValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The integer quotient is converted after truncation, so 7 / 4 stores 1.0.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2,
			double[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				byte a2v = a2null ? this._columns[1].NullValue.byteValue : (byte)0;
				double nullValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Same truncate-then-convert order as the double overload. Quotients stay within ±32768
		/// and are exact in float.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2,
			float[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				byte a2v = a2null ? this._columns[1].NullValue.byteValue : (byte)0;
				float nullValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The decimal cast applies after integer division, so 255 / 100 stores 2m.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2,
			decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				byte a2v = a2null ? this._columns[1].NullValue.byteValue : (byte)0;
				decimal nullValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
		#endregion
		#endregion

		#region char

		#region short

		/// <summary>
		/// char promotes to int as an unsigned value in 0..65535, so col2 acts as a non-negative
		/// divisor, e.g. 1000 / (char)40 = 25, stored as 25L.
		/// </summary>
		internal override void Op(short[] col1, char[] col2,
			long[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				// The char-typed marker is compared with col2[i] as UTF-16 code units. When a2null
				// is false it stays (char)0 and is never compared.
				char a2v = a2null ? this._columns[1].NullValue.charValue : (char)0;
				long nullValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// With a non-negative char divisor, every quotient from a nonzero divisor lies within
		/// -32768..32767, so int holds it.
		/// </summary>
		internal override void Op(short[] col1, char[] col2,
			int[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				char a2v = a2null ? this._columns[1].NullValue.charValue : (char)0;
				int nullValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Since the divisor is never negative, narrowing to short keeps every quotient from a
		/// nonzero divisor exact, e.g. -32768 / (char)1 = -32768.
		/// </summary>
		internal override void Op(short[] col1, char[] col2,
			short[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				char a2v = a2null ? this._columns[1].NullValue.charValue : (char)0;
				short nullValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Example: 3000 / (char)30 = 100 fits in sbyte, while 3000 / (char)10 = 300 does not.
		/// </summary>
		internal override void Op(short[] col1, char[] col2,
			sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				char a2v = a2null ? this._columns[1].NullValue.charValue : (char)0;
				sbyte nullValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Quotients in 0..255 are exact in byte. A negative numerator such as -50 / (char)5 = -5
		/// lies outside that range.
		/// </summary>
		internal override void Op(short[] col1, char[] col2,
			byte[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				char a2v = a2null ? this._columns[1].NullValue.charValue : (char)0;
				byte nullValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient of a short by a char is cast back to char per row, e.g. 97 / (char)1 = 97.
		/// Null rows get the result column's char marker.
		/// </summary>
		internal override void Op(short[] col1, char[] col2,
			char[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				char a2v = a2null ? this._columns[1].NullValue.charValue : (char)0;
				char nullValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Integer division runs first, so 9 / (char)2 stores 4.0. Null rows receive the double
		/// marker from the result column.
		/// </summary>
		internal override void Op(short[] col1, char[] col2,
			double[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				char a2v = a2null ? this._columns[1].NullValue.charValue : (char)0;
				double nullValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Same integer-then-convert order as the double overload, e.g. -9 / (char)2 = -4 stores
		/// -4f. This is the last overload in the char-divisor group.
		/// </summary>
		internal override void Op(short[] col1, char[] col2,
			float[] res, int count)
		{
			if (_allowNull)
			{
				bool a1null = this._columns[0].AllowNull;
				bool a2null = this._columns[1].AllowNull;
				short a1v = a1null ? this._columns[0].NullValue.shortValue : (short)0;
				char a2v = a2null ? this._columns[1].NullValue.charValue : (char)0;
				float nullValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{		
					if ((a1null && (a1v == col1[i])) || (a2null && (a2v == col2[i])))
					{
						res[i] = nullValue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{

				for (int i = 0; i < count; ++i)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}
		#endregion
		#endregion

		#endregion
	}
}
