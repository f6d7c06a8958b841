using System.Reflection;
using SmartAssembly.Attributes;
namespace C1.DataEngine
{
	// The binary operation that carries out arithmetic mod of two columns
#if REPEATED_MEMBER
	[DoNotObfuscateType]
#endif
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	partial class ModBinary : BinaryOperation
	{
		/// <summary>
		/// The constructor used when both operand columns and the result column name are known up
		/// front. The base class keeps the two operand columns and the result column.
		/// </summary>
		public ModBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
			:base(column1, column2, resultColumn)
		{
			// The operation name is set here because the base constructor does not set it. Each
			// constructor assigns it separately.
			_name  = "ModBinary";
		}

		/// <summary>
		/// The parameterless constructor leaves the columns unset. They must be supplied before any
		/// Op overload runs, because every overload reads _columns[0], _columns[1] and
		/// _resultColumn when null checking is on.
		/// </summary>
		public ModBinary()
		{
			_name = "ModBinary";
		}
		#region for smart column operations
		#region for Long columns
		/// <summary>
		/// Each Op overload fills res[0..count) with col1[i] % col2[i] computed in 64-bit
		/// arithmetic, then narrows or widens the result to the result array's type. All three
		/// arrays must hold at least count elements. When count is zero or negative, nothing is
		/// written.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// The null-aware path is taken only when _allowNull is set. Otherwise every row is
			// computed, and a value equal to a column's null marker is treated as an ordinary
			// number.
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				// A column's null marker is compared only when that column allows nulls. The 0
				// placeholder is never compared, because the acn and bcn flags short-circuit the
				// check first. So a real 0 in a non-nullable column is not mistaken for null.
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				long bcnv = bcn ? (long)_columns[1].NullValue.longValue : 0;
				// The result column's own marker is written for null rows. It can differ from both
				// input markers.
				long nullv = _resultColumn.NullValue.longValue;
				// The loop re-reads _cancelled on every row, so cancellation stops the loop part
				// way through. Rows from the stopping point up to count keep whatever res held
				// before the call.
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    // If either side holds its marker, the row becomes null and the division is
                    // skipped. So a marker value in col2 is never used as a divisor.
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)((long)col1[i]%(long)col2[i]);
			}
		}
		/// <summary>
		/// For an int result the long remainder is cast down. In an unchecked context the upper 32
		/// bits are dropped: a remainder of 4294967297 (2^32 + 1) stores as 1. A remainder fits
		/// without loss whenever |col2| is at most 2^31.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				long bcnv = bcn ? (long)_columns[1].NullValue.longValue : 0;
				int nullv = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (int)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (int)((long)col1[i]%(long)col2[i]);
			}

		}
		/// <summary>
		/// For a short result only the low 16 bits survive in an unchecked context. For example, a
		/// remainder of 70000 stores as 4464.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				long bcnv = bcn ? (long)_columns[1].NullValue.longValue : 0;
				short nullv = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (short)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (short)((long)col1[i]%(long)col2[i]);
			}
		}
		/// <summary>
		/// For an sbyte result only the low 8 bits survive in an unchecked context. For example, a
		/// remainder of 200 stores as -56.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				long bcnv = bcn ? (long)_columns[1].NullValue.longValue : 0;
				sbyte nullv = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (sbyte)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)((long)col1[i]%(long)col2[i]);
			}
		}
		/// <summary>
		/// For a byte result the low 8 bits are kept as unsigned. A negative remainder such as -1
		/// stores as 255 in an unchecked context, and 300 stores as 44.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				long bcnv = bcn ? (long)_columns[1].NullValue.longValue : 0;
				byte nullv = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (byte)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (byte)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				long bcnv = bcn ? (long)_columns[1].NullValue.longValue : 0;
				char nullv = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (char)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (char)((long)col1[i]%(long)col2[i]);
			}
		}
		/// <summary>
		/// For a double result the long remainder converts implicitly. The remainder is exact in
		/// long before the conversion, but values above 2^53 in magnitude may round.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				long bcnv = bcn ? (long)_columns[1].NullValue.longValue : 0;
				double nullv = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(long)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(long)col2[i];
			}
		}
		/// <summary>
		/// For a float result the implicit conversion keeps 24 bits of precision. For example, a
		/// remainder of 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				long bcnv = bcn ? (long)_columns[1].NullValue.longValue : 0;
				float nullv = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(long)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(long)col2[i];
			}
		}
		/// <summary>
		/// For a decimal result the implicit conversion from long is exact for every long value.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				long bcnv = bcn ? (long)_columns[1].NullValue.longValue : 0;
				decimal nullv = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(long)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(long)col2[i];
			}
		}

		#endregion
		#region for Int columns
		/// <summary>
		/// In the int-divisor group, col2's marker is read as an int and compared against the int
		/// elements directly. The remainder is still computed in long here, because col2 is cast to
		/// long.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				int bcnv = bcn ? (int)_columns[1].NullValue.intValue : 0;
				long nullv = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)((long)col1[i]%(long)col2[i]);
			}
		}
		/// <summary>
		/// In this overload col2 is cast to int, but long % int still promotes the divisor to long.
		/// So the arithmetic is identical to the long-divisor overloads, and only the final (int)
		/// narrowing differs.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				int bcnv = bcn ? (int)_columns[1].NullValue.intValue : 0;
				int nullv = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    // For example, col1 = 10000000000 and col2 = 7 gives 10000000000 % 7 = 3 in
                    // long, which fits in int unchanged.
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (int)((long)col1[i]%(int)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (int)((long)col1[i]%(int)col2[i]);
			}

		}
		/// <summary>
		/// The (int) cast on col2 does not narrow anything, since col2 is already int. The
		/// remainder is bounded by |col2|, so it fits in short only when |col2| is at most 32768.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				int bcnv = bcn ? (int)_columns[1].NullValue.intValue : 0;
				short nullv = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (short)((long)col1[i]%(int)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (short)((long)col1[i]%(int)col2[i]);
			}
		}
		internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				int bcnv = bcn ? (int)_columns[1].NullValue.intValue : 0;
				sbyte nullv = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (sbyte)((long)col1[i]%(int)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)((long)col1[i]%(int)col2[i]);
			}
		}
		internal override void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				int bcnv = bcn ? (int)_columns[1].NullValue.intValue : 0;
				byte nullv = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (byte)((long)col1[i]%(int)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (byte)((long)col1[i]%(int)col2[i]);
			}
		}
		internal override void Op(long[] col1, int[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				int bcnv = bcn ? (int)_columns[1].NullValue.intValue : 0;
				char nullv = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (char)((long)col1[i]%(int)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (char)((long)col1[i]%(int)col2[i]);
			}
		}
		/// <summary>
		/// The double, float and decimal results in this group follow the same conversion rules as
		/// the long-divisor group above.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				int bcnv = bcn ? (int)_columns[1].NullValue.intValue : 0;
				double nullv = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(int)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(int)col2[i];
			}
		}
		internal override void Op(long[] col1, int[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				int bcnv = bcn ? (int)_columns[1].NullValue.intValue : 0;
				float nullv = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(int)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(int)col2[i];
			}
		}
		internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				int bcnv = bcn ? (int)_columns[1].NullValue.intValue : 0;
				decimal nullv = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(int)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(int)col2[i];
			}
		}

		#endregion
		#region for Short columns
		/// <summary>
		/// In the short-divisor group, col2's marker is a short. The (short)0 placeholder exists
		/// only to make the conditional expression type-check. Every remainder fits in 16 bits of
		/// magnitude, because |col2| is at most 32768.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				short bcnv = bcn ? (short)_columns[1].NullValue.shortValue : (short)0;
				long nullv = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, short[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				short bcnv = bcn ? (short)_columns[1].NullValue.shortValue : (short)0;
				int nullv = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (int)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (int)((long)col1[i]%(long)col2[i]);
			}

		}
		/// <summary>
		/// With a short divisor the remainder lies between -32767 and 32767, so the short cast
		/// never loses bits.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				short bcnv = bcn ? (short)_columns[1].NullValue.shortValue : (short)0;
				short nullv = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (short)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (short)((long)col1[i]%(long)col2[i]);
			}
		}
		/// <summary>
		/// Even with a short divisor, an sbyte result keeps only the low 8 bits. For example, 1000
		/// % 3000 = 1000 stores as -24 in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				short bcnv = bcn ? (short)_columns[1].NullValue.shortValue : (short)0;
				sbyte nullv = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (sbyte)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				short bcnv = bcn ? (short)_columns[1].NullValue.shortValue : (short)0;
				byte nullv = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (byte)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (byte)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				short bcnv = bcn ? (short)_columns[1].NullValue.shortValue : (short)0;
				char nullv = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (char)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (char)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				short bcnv = bcn ? (short)_columns[1].NullValue.shortValue : (short)0;
				double nullv = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(long)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(long)col2[i];
			}
		}
		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				short bcnv = bcn ? (short)_columns[1].NullValue.shortValue : (short)0;
				float nullv = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(long)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(long)col2[i];
			}
		}
		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				short bcnv = bcn ? (short)_columns[1].NullValue.shortValue : (short)0;
				decimal nullv = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(long)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(long)col2[i];
			}
		}

		#endregion
		#region for Sbyte columns
		/// <summary>
		/// In the sbyte-divisor group |col2| is at most 128. So every remainder lies between -127
		/// and 127 and fits in sbyte, short and int without loss.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				sbyte bcnv = bcn ? (sbyte)_columns[1].NullValue.sbyteValue : (sbyte)0;
				long nullv = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				sbyte bcnv = bcn ? (sbyte)_columns[1].NullValue.sbyteValue : (sbyte)0;
				int nullv = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (int)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (int)((long)col1[i]%(long)col2[i]);
			}

		}
		internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				sbyte bcnv = bcn ? (sbyte)_columns[1].NullValue.sbyteValue : (sbyte)0;
				short nullv = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (short)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (short)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				sbyte bcnv = bcn ? (sbyte)_columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nullv = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (sbyte)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)((long)col1[i]%(long)col2[i]);
			}
		}
		/// <summary>
		/// Narrowing to byte still wraps negative remainders here. For example, -5 % 7 = -5 stores
		/// as 251 in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				sbyte bcnv = bcn ? (sbyte)_columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nullv = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (byte)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (byte)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				sbyte bcnv = bcn ? (sbyte)_columns[1].NullValue.sbyteValue : (sbyte)0;
				char nullv = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (char)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (char)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				sbyte bcnv = bcn ? (sbyte)_columns[1].NullValue.sbyteValue : (sbyte)0;
				double nullv = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(long)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(long)col2[i];
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				sbyte bcnv = bcn ? (sbyte)_columns[1].NullValue.sbyteValue : (sbyte)0;
				float nullv = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(long)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(long)col2[i];
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				sbyte bcnv = bcn ? (sbyte)_columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nullv = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(long)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(long)col2[i];
			}
		}
		#endregion
		#region for byte columns
		/// <summary>
		/// In the byte-divisor group col2 is unsigned, from 0 to 255. The remainder's sign still
		/// comes from col1, so negative results are possible.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				// The byte marker is widened for the comparison with col2[i], so the match is by
				// numeric value.
				byte bcnv = bcn ? (byte)_columns[1].NullValue.byteValue : (byte)0;
				long nullv = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, byte[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				byte bcnv = bcn ? (byte)_columns[1].NullValue.byteValue : (byte)0;
				int nullv = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (int)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (int)((long)col1[i]%(long)col2[i]);
			}

		}
		internal override void Op(long[] col1, byte[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				byte bcnv = bcn ? (byte)_columns[1].NullValue.byteValue : (byte)0;
				short nullv = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (short)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (short)((long)col1[i]%(long)col2[i]);
			}
		}
		/// <summary>
		/// With a byte divisor the remainder lies between -254 and 254. An sbyte result keeps only
		/// the low 8 bits: 200 stores as -56.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				byte bcnv = bcn ? (byte)_columns[1].NullValue.byteValue : (byte)0;
				sbyte nullv = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (sbyte)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (sbyte)((long)col1[i]%(long)col2[i]);
			}
		}
		/// <summary>
		/// Non-negative remainders from a byte divisor are at most 254 and fit in byte unchanged.
		/// Negative ones wrap, so -3 stores as 253.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				byte bcnv = bcn ? (byte)_columns[1].NullValue.byteValue : (byte)0;
				byte nullv = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (byte)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (byte)((long)col1[i]%(long)col2[i]);
			}
		}
		internal override void Op(long[] col1, byte[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				byte bcnv = bcn ? (byte)_columns[1].NullValue.byteValue : (byte)0;
				char nullv = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (char)((long)col1[i]%(long)col2[i]);
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (char)((long)col1[i]%(long)col2[i]);
			}
		}
		/// <summary>
		/// This is the last result type handled for byte divisors in this class.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				//null checking
				bool acn = _columns[0].AllowNull;
				bool bcn = _columns[1].AllowNull;
				long acnv = acn ? (long)_columns[0].NullValue.longValue : 0;
				byte bcnv = bcn ? (byte)_columns[1].NullValue.byteValue : (byte)0;
				double nullv = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; ++i)
				{
                    if ((acn && acnv == col1[i]) || (bcn && bcnv == col2[i]))
						res[i] = nullv;
					else
						res[i] = (long)col1[i]%(long)col2[i];
				}
			}
			else
			{
				for(int i=0; i < count && !_cancelled; ++i)
					res[i] = (long)col1[i]%(long)col2[i];
			}
		}
		#endregion
		#endregion
	}//end of class ModBinary
}//end of namespace C1.DataEngine
