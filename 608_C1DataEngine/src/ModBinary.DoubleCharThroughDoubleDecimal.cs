namespace C1.DataEngine
{
    using System.Reflection;
    using SmartAssembly.Attributes;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
	internal partial class ModBinary : BinaryOperation
	{
		/// <summary>
		/// This overload computes the remainder of a double col1 by an sbyte col2 into char. col2
		/// widens to double, so % follows floating-point rules. The result keeps col1's sign: -7.5
		/// % 2 = -1.5. A zero divisor gives NaN rather than DivideByZeroException.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				// Flags and markers are read once, before the loop. Changes to them while the loop
				// runs are not seen.
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				sbyte n2 = nc2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				// The result marker is read regardless of the input flags. It is written only
				// where an input matches its own marker. A zero divisor does not produce the
				// marker.
				char nr = this._resultColumn.NullValue.charValue;
				// _cancelled is read before every row. Once it is set, rows from that index up to
				// count - 1 keep whatever res already held. A count of zero or less writes
				// nothing. A count above the length of any of the three arrays throws
				// IndexOutOfRangeException.
				for (var i = 0; i < count && !_cancelled; i++)
				{
					// && binds tighter than ||, so each marker is tested only when its own column
					// allows null. The 0 loaded for a column without nulls is never compared. ==
					// is exact: a row counts as null only when it equals the marker, and a NaN
					// marker never equals anything, NaN included.
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
			else
			{
				// Without nulls, every row is computed, including rows whose value equals a
				// column's marker.
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
		}
#endif
		/// <summary>
		/// The remainder stays in double. A zero divisor therefore stores NaN in res, not the
		/// result marker.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				sbyte n2 = nc2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				double nr = this._resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				sbyte n2 = nc2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				float nr = this._resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				sbyte n2 = nc2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nr = this._resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
#endif
		/// <summary>
		/// (long) truncates toward zero. For example, 9.75 % 4 = 1.75 is stored as 1, and -9.75 % 4
		/// = -1.75 is stored as -1. A byte divisor is never negative, so the sign comes from col1
		/// alone.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(double[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				byte n2 = nc2 ? this._columns[1].NullValue.byteValue : (byte)0;
				long nr = this._resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(double[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				byte n2 = nc2 ? this._columns[1].NullValue.byteValue : (byte)0;
				int nr = this._resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
#endif
		/// <summary>
		/// The result is truncated toward zero to short. A byte divisor keeps the remainder's
		/// magnitude below 255.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(double[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				byte n2 = nc2 ? this._columns[1].NullValue.byteValue : (byte)0;
				short nr = this._resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
#endif
		/// <summary>
		/// The result is truncated toward zero to sbyte. For example, -5.5 % 3 = -2.5 is stored as
		/// -2.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				byte n2 = nc2 ? this._columns[1].NullValue.byteValue : (byte)0;
				sbyte nr = this._resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				byte n2 = nc2 ? this._columns[1].NullValue.byteValue : (byte)0;
				byte nr = this._resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
#endif
		/// <summary>
		/// This overload has the same char conversion as the sbyte-divisor case: the byte divisor
		/// widens to double and the result goes through ushort.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(double[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				byte n2 = nc2 ? this._columns[1].NullValue.byteValue : (byte)0;
				char nr = this._resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(double[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				byte n2 = nc2 ? this._columns[1].NullValue.byteValue : (byte)0;
				double nr = this._resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(double[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				byte n2 = nc2 ? this._columns[1].NullValue.byteValue : (byte)0;
				float nr = this._resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
		}
#endif
		/// <summary>
		/// The remainder of a byte divisor stays below 255 in magnitude. Only NaN from a zero
		/// divisor or an infinite col1 can make the decimal conversion throw.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				byte n2 = nc2 ? this._columns[1].NullValue.byteValue : (byte)0;
				decimal nr = this._resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
#endif
		/// <summary>
		/// col2's code unit widens to double. For example, 200.0 % 'A' is 200 % 65 = 5.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				// '\0' is loaded only when col2 disallows null, and then nc2 keeps it out of the
				// test.
				char n2 = nc2 ? this._columns[1].NullValue.charValue : '\0';
				long nr = this._resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				char n2 = nc2 ? this._columns[1].NullValue.charValue : '\0';
				int nr = this._resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				char n2 = nc2 ? this._columns[1].NullValue.charValue : '\0';
				short nr = this._resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				char n2 = nc2 ? this._columns[1].NullValue.charValue : '\0';
				sbyte nr = this._resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				char n2 = nc2 ? this._columns[1].NullValue.charValue : '\0';
				byte nr = this._resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				char n2 = nc2 ? this._columns[1].NullValue.charValue : '\0';
				char nr = this._resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				char n2 = nc2 ? this._columns[1].NullValue.charValue : '\0';
				double nr = this._resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				char n2 = nc2 ? this._columns[1].NullValue.charValue : '\0';
				float nr = this._resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// As with the other decimal results, NaN from a zero code unit ('\0') throws
		/// OverflowException at that row.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				char n2 = nc2 ? this._columns[1].NullValue.charValue : '\0';
				decimal nr = this._resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Both inputs are double, so both marker tests compare double with double.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				double n2 = nc2 ? this._columns[1].NullValue.doubleValue : 0;
				long nr = this._resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				double n2 = nc2 ? this._columns[1].NullValue.doubleValue : 0;
				int nr = this._resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				double n2 = nc2 ? this._columns[1].NullValue.doubleValue : 0;
				short nr = this._resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				double n2 = nc2 ? this._columns[1].NullValue.doubleValue : 0;
				sbyte nr = this._resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				double n2 = nc2 ? this._columns[1].NullValue.doubleValue : 0;
				byte nr = this._resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Negative remainders, such as -7.5 % 2 = -1.5, are truncated before being taken as a code
		/// unit.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				double n2 = nc2 ? this._columns[1].NullValue.doubleValue : 0;
				char nr = this._resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				double n2 = nc2 ? this._columns[1].NullValue.doubleValue : 0;
				double nr = this._resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				double n2 = nc2 ? this._columns[1].NullValue.doubleValue : 0;
				float nr = this._resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					// With a double divisor the remainder can exceed float's range of about
					// 3.4e38. Such values become infinity.
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Converting to decimal throws OverflowException for NaN and for magnitudes above
		/// decimal's range of about 7.9e28. With a double divisor the remainder can exceed that.
		/// For example, 1e30 % 3e29 leaves about 1e29, which throws.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				double n2 = nc2 ? this._columns[1].NullValue.doubleValue : 0;
				decimal nr = this._resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// col2 widens from float to double and keeps the float's rounding. For example, 1.0 % 0.1f
		/// divides by 0.100000001490116. The result is about 0.0999999866, not 0.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				// The col2 marker is compared as float against float values, so the test matches
				// exactly the stored float.
				float n2 = nc2 ? this._columns[1].NullValue.floatValue : 0;
				long nr = this._resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				float n2 = nc2 ? this._columns[1].NullValue.floatValue : 0;
				int nr = this._resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				float n2 = nc2 ? this._columns[1].NullValue.floatValue : 0;
				short nr = this._resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				float n2 = nc2 ? this._columns[1].NullValue.floatValue : 0;
				sbyte nr = this._resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				float n2 = nc2 ? this._columns[1].NullValue.floatValue : 0;
				byte nr = this._resultColumn.NullValue.byteValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				float n2 = nc2 ? this._columns[1].NullValue.floatValue : 0;
				char nr = this._resultColumn.NullValue.charValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// The float divisor widens exactly to double, so the double result carries the float's
		/// rounding of col2 and no further rounding.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				float n2 = nc2 ? this._columns[1].NullValue.floatValue : 0;
				double nr = this._resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				float n2 = nc2 ? this._columns[1].NullValue.floatValue : 0;
				float nr = this._resultColumn.NullValue.floatValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				float n2 = nc2 ? this._columns[1].NullValue.floatValue : 0;
				decimal nr = this._resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// This overload computes the remainder by a decimal column into long. The division itself
		/// runs in double.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				decimal n2 = nc2 ? this._columns[1].NullValue.decimalValue : 0;
				long nr = this._resultColumn.NullValue.longValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (long)(col1[i] % (double)col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] % (double)col2[i]);
				}
			}
		}
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				decimal n2 = nc2 ? this._columns[1].NullValue.decimalValue : 0;
				int nr = this._resultColumn.NullValue.intValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (int)(col1[i] % (double)col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % (double)col2[i]);
				}
			}
		}
		/// <summary>
		/// The remainder is truncated toward zero to short after col2 has been converted from
		/// decimal to double.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = this._columns[0].AllowNull, nc2 = this._columns[1].AllowNull;
				double n1 = nc1 ? this._columns[0].NullValue.doubleValue : 0;
				decimal n2 = nc2 ? this._columns[1].NullValue.decimalValue : 0;
				short nr = this._resultColumn.NullValue.shortValue;
				for (var i = 0; i < count && !_cancelled; i++)
				{
					if (nc1 && n1 == col1[i] || nc2 && n2 == col2[i])
						res[i] = nr;
					else
						res[i] = (short)(col1[i] % (double)col2[i]);
				}
			}
			else
			{
				for (var i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % (double)col2[i]);
				}
			}
		}
    }
}
