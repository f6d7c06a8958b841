/*
 * Subtracts a second column from a first, row by row: the first column holds long values, and the
 * second holds sbyte, byte, char, double or float values. The difference goes into a result array
 * of a numeric or char type, and the result array's type selects the overload. Every overload uses
 * the same pattern. When _ntest is set, it reads each operand's AllowNull flag and NullValue
 * sentinel, plus the result's NullValue, and writes that result sentinel for any row where an
 * operand equals its sentinel. Otherwise it subtracts every row without checks. Each loop stops
 * early once _break turns true.
 */
namespace C1.DataEngine
{
	#region ** SubtractBinary for LONG column

	/// <summary>
	/// Subtract two operands.
	/// </summary>
	class SubtractBinary : BinaryOperation
	{
		#region ** long - sbyte

		/// <summary>
		/// Widens each sbyte to long, subtracts in long, then converts the long difference to
		/// double; e.g. 5 - (-3) = 8 gives 8.0. Longs beyond 2^53 in magnitude may round in the
		/// double result.
		/// </summary>
		internal override void Combine(long[] col1, sbyte[] col2, double[] res, int count)
		{
			// With _ntest false the sentinel comparisons are skipped entirely, so a row holding a
			// null marker is subtracted like any other value.
			if (_ntest)
			{
				// Flags and sentinels are read once before the loop; da and db default to 0 when
				// null is not allowed, but those defaults are never compared because each test is
				// guarded by its flag.
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				sbyte	db = bnull ? _op[1].NullValue.SByteValue : (sbyte)0;
				// Null rows receive the result column's own sentinel, not either operand's
				// sentinel.
				double	rx = _res.NullValue.DoubleValue;

				// _break is checked before every row, so a stop request leaves res from the
				// current index onward unwritten.
				for (int i = 0; i < count && !_break; i++)
				{
					// && binds tighter than ||, so a row is null if the first operand is nullable
					// and equals its sentinel, or the second is nullable and equals its own; e.g.
					// with da = -1 and col1[i] = -1, res[i] gets rx and no difference is computed.
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				// Unchecked path: every row up to count, or until _break, is subtracted.
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Same as the double overload, but the long difference converts to float, which keeps
		/// about 24 bits of precision: 16777217 - 0 is stored as 16777216f.
		/// </summary>
		internal override void Combine(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				sbyte	db = bnull ? _op[1].NullValue.SByteValue : (sbyte)0;
				float	rx = _res.NullValue.SingleValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// The long difference converts to decimal exactly, since decimal covers the whole long
		/// range: 10 - (-128) gives 138m.
		/// </summary>
		internal override void Combine(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				sbyte	db = bnull ? _op[1].NullValue.SByteValue : (sbyte)0;
				decimal	rx = _res.NullValue.DecimalValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		#endregion

		#region ** long - byte

		/// <summary>
		/// byte widens to long and the result stays long, so no conversion follows the subtraction:
		/// 1000 - 255 = 745.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, long[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				byte	db = bnull ? _op[1].NullValue.ByteValue : (byte)0;
				long	rx = _res.NullValue.Int64Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// The explicit (int) cast narrows the long difference; in an unchecked context only the
		/// low 32 bits remain, so 4294967306 - 10 = 4294967296 stores 0.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, int[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				byte	db = bnull ? _op[1].NullValue.ByteValue : (byte)0;
				int		rx = _res.NullValue.Int32Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// (short) keeps the low 16 bits in an unchecked context: 70000 - 0 = 70000 stores 4464.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, short[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				byte	db = bnull ? _op[1].NullValue.ByteValue : (byte)0;
				short	rx = _res.NullValue.Int16Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// (sbyte) keeps the low 8 bits read as signed in an unchecked context: 300 - 0 stores 44,
		/// while 100 - 228 = -128 fits as is.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				byte	db = bnull ? _op[1].NullValue.ByteValue : (byte)0;
				sbyte rx = _res.NullValue.SByteValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// (byte) keeps the low 8 bits in an unchecked context: 5 - 10 = -5 stores 251.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, byte[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				byte	db = bnull ? _op[1].NullValue.ByteValue : (byte)0;
				byte rx = _res.NullValue.ByteValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The difference becomes a UTF-16 code unit through its low 16 bits: 70 - 5 = 65 stores
		/// 'A'.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, char[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				byte	db = bnull ? _op[1].NullValue.ByteValue : (byte)0;
				char rx = _res.NullValue.CharValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// byte widens to long before subtracting, then the long result converts to double: 0 - 200
		/// gives -200.0.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, double[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				byte	db = bnull ? _op[1].NullValue.ByteValue : (byte)0;
				double	rx = _res.NullValue.DoubleValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// As in the double overload, but the long difference is stored as float: 300 - 44 gives
		/// 256f.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, float[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				byte	db = bnull ? _op[1].NullValue.ByteValue : (byte)0;
				float	rx = _res.NullValue.SingleValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Exact conversion to decimal: -5 - 255 gives -260m.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				byte	db = bnull ? _op[1].NullValue.ByteValue : (byte)0;
				decimal	rx = _res.NullValue.DecimalValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		#endregion

		#region ** long - char

		/// <summary>
		/// char widens to its 16-bit code value as a long: 100 - 'A' (65) = 35.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, long[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				// The char sentinel is compared by code value against each col2 entry.
				char	db = bnull ? _op[1].NullValue.CharValue : (char)0;
				long	rx = _res.NullValue.Int64Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// (int) narrows in an unchecked context to the low 32 bits; char codes range 0 to 65535,
		/// so only large col1 values push the difference outside int.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, int[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				char	db = bnull ? _op[1].NullValue.CharValue : (char)0;
				int		rx = _res.NullValue.Int32Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// (short) narrows in an unchecked context: 0 - 'a' (97) = -97 fits, while 40000 - 0 stores
		/// -25536.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, short[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				char	db = bnull ? _op[1].NullValue.CharValue : (char)0;
				short	rx = _res.NullValue.Int16Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// (sbyte) narrows in an unchecked context: 200 - ' ' (32) = 168 stores -88.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				char	db = bnull ? _op[1].NullValue.CharValue : (char)0;
				sbyte	rx = _res.NullValue.SByteValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// (byte) narrows in an unchecked context: 0 - 'a' (97) = -97 stores 159.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, byte[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				char	db = bnull ? _op[1].NullValue.CharValue : (char)0;
				byte	rx = _res.NullValue.ByteValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Only the low 16 bits of the difference become the char: 219 - 'z' (122) = 97 stores 'a'.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, char[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				char	db = bnull ? _op[1].NullValue.CharValue : (char)0;
				char	rx = _res.NullValue.CharValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The char code widens to long, and the long difference then converts to double: 65 - 'A'
		/// gives 0.0.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, double[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				char	db = bnull ? _op[1].NullValue.CharValue : (char)0;
				double	rx = _res.NullValue.DoubleValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Float result of the long difference: 1000 - '0' (48) gives 952f.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, float[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				char	db = bnull ? _op[1].NullValue.CharValue : (char)0;
				float	rx = _res.NullValue.SingleValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// The decimal result is exact for any long difference: 48 - '0' gives 0m.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, decimal[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				char	db = bnull ? _op[1].NullValue.CharValue : (char)0;
				decimal	rx = _res.NullValue.DecimalValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		#endregion

		#region ** long - double

		/// <summary>
		/// Here col1[i] converts to double before subtracting, so the arithmetic is done in double;
		/// the (long) cast truncates toward zero: 10 - 2.5 = 7.5 stores 7, and 10 - 12.5 = -2.5
		/// stores -2.
		/// </summary>
		internal override void Combine(long[] col1, double[] col2, long[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				// db is compared with == against each double, so a row counts as null only on an
				// exact value match; a NaN sentinel would never match any row.
				double	db = bnull ? _op[1].NullValue.DoubleValue : 0;
				long	rx = _res.NullValue.Int64Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The double difference is truncated toward zero into int: 3 - 0.25 = 2.75 stores 2.
		/// Values outside int's range give an unspecified result in an unchecked context.
		/// </summary>
		internal override void Combine(long[] col1, double[] col2, int[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				double	db = bnull ? _op[1].NullValue.DoubleValue : 0;
				int		rx = _res.NullValue.Int32Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// (short) truncates the double difference toward zero: -1 - 0.5 = -1.5 stores -1.
		/// </summary>
		internal override void Combine(long[] col1, double[] col2, short[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				double	db = bnull ? _op[1].NullValue.DoubleValue : 0;
				short	rx = _res.NullValue.Int16Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// (sbyte) truncates the double difference toward zero: 100 - 0.9 = 99.1 stores 99.
		/// </summary>
		internal override void Combine(long[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				double	db = bnull ? _op[1].NullValue.DoubleValue : 0;
				sbyte rx = _res.NullValue.SByteValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// (byte) truncates toward zero: 255 - 0.5 = 254.5 stores 254; negative differences lie
		/// outside byte's range.
		/// </summary>
		internal override void Combine(long[] col1, double[] col2, byte[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				double	db = bnull ? _op[1].NullValue.DoubleValue : 0;
				byte rx = _res.NullValue.ByteValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The double difference is truncated to a char code: 66 - 0.5 = 65.5 stores 'A'.
		/// </summary>
		internal override void Compute(long[] col1, double[] col2, char[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				double	db = bnull ? _op[1].NullValue.DoubleValue : 0;
				char	rx = _res.NullValue.CharValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// No narrowing is applied: the long converts to double and the double difference is
		/// stored. Longs beyond 2^53 may round before subtracting, e.g. 9007199254740993 becomes
		/// 9007199254740992.
		/// </summary>
		internal override void Compute(long[] col1, double[] col2, double[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				double	db = bnull ? _op[1].NullValue.DoubleValue : 0;
				double	rx = _res.NullValue.DoubleValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// The double difference narrows to float: 1 - 0.1 = 0.9 is stored as the nearest float.
		/// </summary>
		internal override void Compute(long[] col1, double[] col2, float[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				double	db = bnull ? _op[1].NullValue.DoubleValue : 0;
				float	rx = _res.NullValue.SingleValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The double difference converts to decimal. NaN, infinities or magnitudes beyond
		/// decimal's range make the (decimal) cast throw OverflowException, leaving the earlier
		/// rows already written.
		/// </summary>
		internal override void Compute(long[] col1, double[] col2, decimal[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				double	db = bnull ? _op[1].NullValue.DoubleValue : 0;
				decimal	rx = _res.NullValue.DecimalValue;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}

		#endregion

		#region ** long - float

		/// <summary>
		/// col1[i] converts to float, so longs beyond 2^24 in magnitude may lose precision before
		/// subtracting; the (long) cast then truncates toward zero: 7 - 0.5f = 6.5 stores 6.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, long[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				// The float sentinel is compared exactly with each col2 entry.
				float	db = bnull ? _op[1].NullValue.SingleValue : 0;
				long	rx = _res.NullValue.Int64Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The float difference is truncated toward zero into int: 20 - 0.75f = 19.25 stores 19.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, int[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				float	db = bnull ? _op[1].NullValue.SingleValue : 0;
				int		rx = _res.NullValue.Int32Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The float difference is truncated toward zero into short: -3 - 0.5f = -3.5 stores -3.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, short[] res, int count)
		{
			if (_ntest)
			{
				bool	anull = _op[0].AllowNull;
				bool	bnull = _op[1].AllowNull;
				long	da = anull ? _op[0].NullValue.Int64Value : 0;
				float	db = bnull ? _op[1].NullValue.SingleValue : 0;
				short	rx = _res.NullValue.Int16Value;

				for (int i = 0; i < count && !_break; i++)
				{
					if (anull && da == col1[i] || bnull && db == col2[i])
					{ res[i] = rx; continue; }

					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		#endregion
	}

	#endregion
}
