using System;
using System.Xml.Serialization;

namespace C1.DataEngine
{
    /// <summary>
	/// The ModBinary class.
	/// </summary>
	internal class ModBinary : BinaryOperation
	{
		// return type: double
		// supports null: yes
		#region Float, Short -> Double

		/// <summary>
		/// The Op method for Short, Float parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, short[] col2,
			double[] res, int count)
		{
			// When the node allows no nulls, rows are computed without marker checks. A cell equal
			// to a field's marker is then treated as an ordinary number. Both loops test
			// cancellation before each row; once it is set, rows from that index on keep whatever
			// res held. col1, col2 and res must each hold at least count elements. A count of zero
			// or less writes nothing.
			if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// The remainder is computed in float and only widened on store, so the double
					// result keeps float precision. For example, 0.1f % 1 stores
					// 0.100000001490116..., not 0.1.
					res[i] = col1[i] % col2[i];
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			// The zero fallbacks are never compared. Each test below reads its marker only after
			// its own flag is true.
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			short nullValue2 = checkNull2 ? _fields[1].NullValue.Int16Value : (short)0;
			// The result marker is read once, before the loop. It is written for any row where
			// either input holds its marker, whatever the other input holds.
			double resNull = _node.NullValue.DoubleValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				// Float equality is exact, with -0 equal to 0. A NaN marker would never match a
				// cell, since NaN compares unequal to everything.
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					// A zero in col2 that is not its marker yields NaN here rather than an
					// exception.
					res[i] = col1[i] % col2[i];
				}
			}
		}
		#endregion

		// return type: Float
		// supports null: yes

		#region Float, Short -> Float
		/// <summary>
		/// The Op method for float, short -> float parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, short[] col2,
			float[] res, int count)
		{
            // This has the same split as the double overload. The float remainder is stored
            // unchanged, so nothing is widened or narrowed.
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// %
					res[i] = col1[i] % col2[i];
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			short nullValue2 = checkNull2 ? _fields[1].NullValue.Int16Value : (short)0;
			// The result marker is read as SingleValue to match the float result column.
			float resNull = _node.NullValue.SingleValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					// %
					res[i] = col1[i] % col2[i];
				}
			}
		}
		#endregion

		// return type: Decimal
		// supports null: yes
		#region Float, Short -> Decimal

		/// <summary>
		/// The Op method for float, short -> decimal parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, short[] col2,
			decimal[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// The remainder is computed in float and only then converted. A zero divisor
					// gives NaN instead of throwing, and converting NaN to decimal throws
					// OverflowException. A zero in col2 therefore ends the loop with the earlier
					// rows already written and the later rows untouched.
					res[i] = (decimal)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			short nullValue2 = checkNull2 ? _fields[1].NullValue.Int16Value : (short)0;
			// The decimal marker is assigned directly, so marker rows never pass through the
			// float-to-decimal conversion that can throw.
			decimal resNull = _node.NullValue.DecimalValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					// Here too, a zero divisor that is not col2's null marker reaches the decimal
					// conversion and throws OverflowException. Example: 7.5f % 2 = 1.5, stored as
					// 1.5m.
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int64
		// supports null: yes
		#region Float, SByte -> Int64

		/// <summary>
		/// The Op method for float, sbyte -> Int64 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, sbyte[] col2,
			long[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// The float remainder is truncated toward zero, and its sign follows col1:
					// 7.5f % 2 = 1.5 stores 1, and -7.5f % 2 = -1.5 stores -1. Without checked
					// arithmetic, NaN from a zero divisor converts to an unspecified value. Under
					// checked arithmetic it throws OverflowException.
					res[i] = (long)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			sbyte nullValue2 = checkNull2 ? _fields[1].NullValue.SByteValue : (sbyte)0;
			long resNull = _node.NullValue.Int64Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				// Marker rows are assigned directly and skip the truncating cast below.
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int32
		// supports null: yes
		#region Float, SByte -> Int32

		/// <summary>
		/// The Op method for float, sbyte -> Int32 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, sbyte[] col2,
			int[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// The remainder is truncated toward zero: 9.9f % 4 ≈ 1.9 stores 1. NaN from a
					// zero divisor follows the same unchecked or checked rule as the long
					// overload.
					res[i] = (int)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			sbyte nullValue2 = checkNull2 ? _fields[1].NullValue.SByteValue : (sbyte)0;
			int resNull = _node.NullValue.Int32Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int16
		// supports null: yes
		#region Float, SByte -> Int16

		/// <summary>
		/// The Op method for float, sbyte -> Int16 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, sbyte[] col2,
			short[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// The magnitude of the remainder is below the magnitude of col2, which is at
					// most 128. Finite results therefore always fit short. Only NaN, from a zero
					// divisor or an infinite col1, reaches the unspecified conversion.
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			sbyte nullValue2 = checkNull2 ? _fields[1].NullValue.SByteValue : (sbyte)0;
			short resNull = _node.NullValue.Int16Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: SByte
		// supports null: yes
		#region Float, SByte -> SByte

		/// <summary>
		/// The Op method for float, sbyte -> sbyte parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, sbyte[] col2,
			sbyte[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// Since |remainder| < |col2| ≤ 128, finite results truncate into sbyte's
					// range. For example, -200.5f % -128 = -72.5 stores -72.
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			sbyte nullValue2 = checkNull2 ? _fields[1].NullValue.SByteValue : (sbyte)0;
			sbyte resNull = _node.NullValue.SByteValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Byte
		// supports null: yes
		#region Float, SByte -> Byte

		/// <summary>
		/// The Op method for float, sbyte -> byte parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, sbyte[] col2,
			byte[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// A negative col1 gives a negative remainder, for example -3f % 5 = -3, which
					// is outside byte's range. Like NaN from a zero divisor, it converts to an
					// unspecified value, or throws under checked arithmetic.
					res[i] = (byte)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			sbyte nullValue2 = checkNull2 ? _fields[1].NullValue.SByteValue : (sbyte)0;
			byte resNull = _node.NullValue.ByteValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Char
		// supports null: yes
		#region Float, SByte -> Char

		/// <summary>
		/// The Op method for float, sbyte -> char parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, sbyte[] col2,
			char[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// The truncated remainder becomes a UTF-16 code unit, so 70.5f % 8 = 6.5
					// stores (char)6. Negative or NaN remainders fall outside char's range and
					// convert like the integer targets.
					res[i] = (char)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			sbyte nullValue2 = checkNull2 ? _fields[1].NullValue.SByteValue : (sbyte)0;
			char resNull = _node.NullValue.CharValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Double
		// supports null: yes
		#region Float, SByte -> Double

		/// <summary>
		/// The Op method for Float, Sbyte parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, sbyte[] col2,
			double[] res, int count)
		{
			if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// As in the short overload, the remainder carries float precision before
					// widening to double.
					res[i] = col1[i] % col2[i];
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			sbyte nullValue2 = checkNull2 ? _fields[1].NullValue.SByteValue : (sbyte)0;
			double resNull = _node.NullValue.DoubleValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
		#endregion

		// return type: Float
		// supports null: yes

		#region Float, SByte -> Float
		/// <summary>
		/// The Op method for float, sbyte -> float parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, sbyte[] col2,
			float[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// %
					res[i] = col1[i] % col2[i];
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			sbyte nullValue2 = checkNull2 ? _fields[1].NullValue.SByteValue : (sbyte)0;
			float resNull = _node.NullValue.SingleValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					// %
					res[i] = col1[i] % col2[i];
				}
			}
		}
		#endregion

		// return type: Decimal
		// supports null: yes
		#region Float, SByte -> Decimal

		/// <summary>
		/// The Op method for float, sbyte -> decimal parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, sbyte[] col2,
			decimal[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// Same conversion as the short overload: NaN from a zero sbyte divisor makes
					// the decimal cast throw OverflowException.
					res[i] = (decimal)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			sbyte nullValue2 = checkNull2 ? _fields[1].NullValue.SByteValue : (sbyte)0;
			decimal resNull = _node.NullValue.DecimalValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int64
		// supports null: yes
		#region Float, Byte -> Int64

		/// <summary>
		/// The Op method for float, byte -> Int64 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, byte[] col2,
			long[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// A byte divisor is never negative, so the remainder's sign always follows
					// col1. Zero is the only divisor that yields NaN.
					res[i] = (long)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			byte nullValue2 = checkNull2 ? _fields[1].NullValue.ByteValue : (byte)0;
			long resNull = _node.NullValue.Int64Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int32
		// supports null: yes
		#region Float, Byte -> Int32

		/// <summary>
		/// The Op method for float, byte -> Int32 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, byte[] col2,
			int[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// Truncation toward zero applies: 10.5f % 4 = 2.5 stores 2.
					res[i] = (int)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			byte nullValue2 = checkNull2 ? _fields[1].NullValue.ByteValue : (byte)0;
			int resNull = _node.NullValue.Int32Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int16
		// supports null: yes
		#region Float, Byte -> Int16

		/// <summary>
		/// The Op method for float, byte -> Int16 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, byte[] col2,
			short[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// Since |remainder| < col2 ≤ 255, finite results always fit short.
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			byte nullValue2 = checkNull2 ? _fields[1].NullValue.ByteValue : (byte)0;
			short resNull = _node.NullValue.Int16Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: SByte
		// supports null: yes
		#region Float, Byte -> SByte

		/// <summary>
		/// The Op method for float, byte -> sbyte parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, byte[] col2,
			sbyte[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// A byte divisor allows remainders up to just under 255, past sbyte's 127. For
					// example, 200f % 250 = 200 does not fit. It converts to an unspecified value,
					// or throws under checked arithmetic.
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			byte nullValue2 = checkNull2 ? _fields[1].NullValue.ByteValue : (byte)0;
			sbyte resNull = _node.NullValue.SByteValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Byte
		// supports null: yes
		#region Float, Byte -> Byte

		/// <summary>
		/// The Op method for float, byte -> byte parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, byte[] col2,
			byte[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// For a non-negative col1 the remainder is below col2, so it fits byte: 300.7f
					// % 255 = 45.7 stores 45. A negative col1 gives a negative remainder, which
					// does not fit.
					res[i] = (byte)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			byte nullValue2 = checkNull2 ? _fields[1].NullValue.ByteValue : (byte)0;
			byte resNull = _node.NullValue.ByteValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Char
		// supports null: yes
		#region Float, Byte -> Char

		/// <summary>
		/// The Op method for float, byte -> char parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, byte[] col2,
			char[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// The truncated remainder becomes a UTF-16 code unit. Negative remainders fall
					// outside char's range.
					res[i] = (char)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			byte nullValue2 = checkNull2 ? _fields[1].NullValue.ByteValue : (byte)0;
			char resNull = _node.NullValue.CharValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Double
		// supports null: yes
		#region Float, Byte -> Double

		/// <summary>
		/// The Op method for Float, Byte parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, byte[] col2,
			double[] res, int count)
		{
			if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// The remainder carries float precision before it is widened to double.
					res[i] = col1[i] % col2[i];
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			byte nullValue2 = checkNull2 ? _fields[1].NullValue.ByteValue : (byte)0;
			double resNull = _node.NullValue.DoubleValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
		#endregion

		// return type: Float
		// supports null: yes

		#region Float, Byte -> Float
		/// <summary>
		/// The Op method for float, byte -> float parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, byte[] col2,
			float[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// %
					res[i] = col1[i] % col2[i];
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			byte nullValue2 = checkNull2 ? _fields[1].NullValue.ByteValue : (byte)0;
			float resNull = _node.NullValue.SingleValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					// %
					res[i] = col1[i] % col2[i];
				}
			}
		}
		#endregion

		// return type: Decimal
		// supports null: yes
		#region Float, Byte -> Decimal

		/// <summary>
		/// The Op method for float, byte -> decimal parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, byte[] col2,
			decimal[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// A zero byte divisor gives NaN, and converting it to decimal throws
					// OverflowException.
					res[i] = (decimal)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			byte nullValue2 = checkNull2 ? _fields[1].NullValue.ByteValue : (byte)0;
			decimal resNull = _node.NullValue.DecimalValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int64
		// supports null: yes
		#region Float, Char -> Int64

		/// <summary>
		/// The Op method for float, char -> Int64 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, char[] col2,
			long[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// col2 is promoted to float by its numeric code, so each char acts as a
					// divisor from 0 to 65535. A '\0' cell divides by zero and yields NaN before
					// the cast.
					res[i] = (long)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			// When checkNull2 is false this '\0' is never compared, because the && stops first. It
			// does not make '\0' cells count as null.
			char nullValue2 = checkNull2 ? _fields[1].NullValue.CharValue : '\0';
			long resNull = _node.NullValue.Int64Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int32
		// supports null: yes
		#region Float, Char -> Int32

		/// <summary>
		/// The Op method for float, char -> Int32 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, char[] col2,
			int[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// A char divisor is at most 65535, so finite remainders always fit int.
					res[i] = (int)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			char nullValue2 = checkNull2 ? _fields[1].NullValue.CharValue : '\0';
			int resNull = _node.NullValue.Int32Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int16
		// supports null: yes
		#region Float, Char -> Int16

		/// <summary>
		/// The Op method for float, char -> Int16 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, char[] col2,
			short[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// Remainders can reach 65534, past short's 32767. For example, 40000f % 50000
					// = 40000 does not fit. It converts to an unspecified value, or throws under
					// checked arithmetic.
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			char nullValue2 = checkNull2 ? _fields[1].NullValue.CharValue : '\0';
			short resNull = _node.NullValue.Int16Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: SByte
		// supports null: yes
		#region Float, Char -> SByte

		/// <summary>
		/// The Op method for float, char -> sbyte parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, char[] col2,
			sbyte[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// Remainders above 127, for example 300f % 1000 = 300, do not fit sbyte and
					// convert to an unspecified value.
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			char nullValue2 = checkNull2 ? _fields[1].NullValue.CharValue : '\0';
			sbyte resNull = _node.NullValue.SByteValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Byte
		// supports null: yes
		#region Float, Char -> Byte

		/// <summary>
		/// The Op method for float, char -> byte parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, char[] col2,
			byte[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// Remainders above 255, for example 300f % 1000 = 300, do not fit byte and
					// convert to an unspecified value.
					res[i] = (byte)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			char nullValue2 = checkNull2 ? _fields[1].NullValue.CharValue : '\0';
			byte resNull = _node.NullValue.ByteValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Char
		// supports null: yes
		#region Float, Char -> Char

		/// <summary>
		/// The Op method for float, char -> char parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, char[] col2,
			char[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// For a non-negative finite col1 the remainder is below col2's code, so it
					// always fits char.
					res[i] = (char)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			char nullValue2 = checkNull2 ? _fields[1].NullValue.CharValue : '\0';
			char resNull = _node.NullValue.CharValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Double
		// supports null: yes
		#region Float, Char -> Double

		/// <summary>
		/// The Op method for Float, Char parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, char[] col2,
			double[] res, int count)
		{
			if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// The char divisor is promoted to float, so the remainder carries float
					// precision before widening to double.
					res[i] = col1[i] % col2[i];
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			char nullValue2 = checkNull2 ? _fields[1].NullValue.CharValue : '\0';
			double resNull = _node.NullValue.DoubleValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
		#endregion

		// return type: Float
		// supports null: yes

		#region Float, Char -> Float
		/// <summary>
		/// The Op method for float, char -> float parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, char[] col2,
			float[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// %
					res[i] = col1[i] % col2[i];
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			char nullValue2 = checkNull2 ? _fields[1].NullValue.CharValue : '\0';
			float resNull = _node.NullValue.SingleValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					// %
					res[i] = col1[i] % col2[i];
				}
			}
		}
		#endregion

		// return type: Decimal
		// supports null: yes
		#region Float, Char -> Decimal

		/// <summary>
		/// The Op method for float, char -> decimal parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, char[] col2,
			decimal[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// A '\0' divisor gives NaN, and converting it to decimal throws
					// OverflowException.
					res[i] = (decimal)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			char nullValue2 = checkNull2 ? _fields[1].NullValue.CharValue : '\0';
			decimal resNull = _node.NullValue.DecimalValue;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int64
		// supports null: yes
		#region Float, Double -> Int64

		/// <summary>
		/// The Op method for float, double -> Int64 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, double[] col2,
			long[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// col1 is widened to double, so this remainder is computed in double
					// precision, unlike the overloads with integral or char divisors.
					res[i] = (long)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			// nullValue1 stays float and is compared with the float cells. Only col2's marker is
			// read as a double.
			double nullValue2 = checkNull2 ? _fields[1].NullValue.DoubleValue : 0.0;
			long resNull = _node.NullValue.Int64Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				// The first test compares floats and the second compares doubles. Either match
				// writes the result marker.
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int32
		// supports null: yes
		#region Float, Double -> Int32

		/// <summary>
		/// The Op method for float, double -> Int32 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, double[] col2,
			int[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// A double remainder can exceed int's range when col1 is large and col2 is
					// larger. For example, 3e9f % 4e9 = 3e9 does not fit int.
					res[i] = (int)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			double nullValue2 = checkNull2 ? _fields[1].NullValue.DoubleValue : 0.0;
			int resNull = _node.NullValue.Int32Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		#endregion

		// return type: Int16
		// supports null: yes
		#region Float, Double -> Int16

		/// <summary>
		/// The Op method for float, double -> Int16 parameters
		/// </summary>
		/// <param name="col1">first parameter</param>
		/// <param name="col2">second parameter</param>
		/// <param name="res">results</param>
		/// <param name="count">Length of calculation</param>
		internal override void Op(float[] col1, double[] col2,
			short[] res, int count)
		{
            if (!_allowNull)
			{
				for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
				{
					// The remainder is computed in double. Finite values past short's range, for
					// example 40000f % 50000.0, do not fit.
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}

			// null checking is required from here
			bool checkNull1 = _fields[0].AllowNull;
			bool checkNull2 = _fields[1].AllowNull;
			float nullValue1 = checkNull1 ? _fields[0].NullValue.SingleValue : 0f;
			double nullValue2 = checkNull2 ? _fields[1].NullValue.DoubleValue : 0.0;
			short resNull = _node.NullValue.Int16Value;

			for (int i = 0; !_calcAllCheckCancelled && i < count; i++)
			{
				if ((checkNull1 && nullValue1 == col1[i]) || (checkNull2 && nullValue2 == col2[i]))
				{
					res[i] = resNull;
				}
				else
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
		#endregion
	}
}
