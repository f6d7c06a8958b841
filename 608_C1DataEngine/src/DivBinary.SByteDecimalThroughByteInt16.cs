namespace C1.DataEngine
{ 
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class DivBinary : BinaryOperation
    {

		/// <summary>
		/// All arrays must hold at least count items, or the loop throws IndexOutOfRangeException.
		/// Rows at or past count are never written. If _cancelled turns true, the loop stops, and
		/// the rows from that point on keep whatever res held before.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
		{
			// When _allowNull is false, the null markers are never read, and every row is divided
			// as it stands.
			if (_allowNull)
			{
				// These flags are read once, before the loop, so each row only compares against
				// locals and does not go back to the column objects.
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				// The 0 used when a column has no null marker is never compared. The row test
				// checks the column's own flag before comparing, so a real 0 in that column is
				// still divided.
				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double n2 = c2allowNull ? _columns[1].NullValue.doubleValue : 0; ;
				// Rows whose input matches a null marker get this value in place of a quotient.
				double c = _resultColumn.NullValue.doubleValue;

				// The loop checks _cancelled before each row, so cancellation can stop it partway
				// through the column.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// && binds tighter than ||, so this reads (c1 has nulls and matches) or (c2
					// has nulls and matches). A null in either operand gives a null result. If a
					// double null marker is NaN, it never equals anything, NaN included, so no row
					// would match it.
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				// This path has no null check, so a marker value stored in either column is
				// divided like any other number.
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double n2 = c2allowNull ? _columns[1].NullValue.doubleValue : 0; ;
				float c = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double n2 = c2allowNull ? _columns[1].NullValue.doubleValue : 0; ;
				decimal c = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
#endif
		/// <summary>
		/// sbyte divided by float is computed in float. The cast to long then drops the fraction
		/// toward zero, for example -7 / 2f = -3.5, which becomes -3.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float n2 = c2allowNull ? _columns[1].NullValue.floatValue : 0; ;
				long c = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float n2 = c2allowNull ? _columns[1].NullValue.floatValue : 0; ;
				int c = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float n2 = c2allowNull ? _columns[1].NullValue.floatValue : 0; ;
				short c = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float n2 = c2allowNull ? _columns[1].NullValue.floatValue : 0; ;
				sbyte c = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float n2 = c2allowNull ? _columns[1].NullValue.floatValue : 0; ;
				byte c = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float n2 = c2allowNull ? _columns[1].NullValue.floatValue : 0; ;
				char c = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float n2 = c2allowNull ? _columns[1].NullValue.floatValue : 0; ;
				double c = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float n2 = c2allowNull ? _columns[1].NullValue.floatValue : 0; ;
				float c = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float n2 = c2allowNull ? _columns[1].NullValue.floatValue : 0; ;
				decimal c = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal n2 = c2allowNull ? _columns[1].NullValue.decimalValue : 0; ;
				long c = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A row is a null only when the full decimal value matches the marker exactly.
					// The division then runs in decimal and the cast truncates the quotient
					// toward zero.
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal n2 = c2allowNull ? _columns[1].NullValue.decimalValue : 0; ;
				int c = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal n2 = c2allowNull ? _columns[1].NullValue.decimalValue : 0; ;
				short c = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal n2 = c2allowNull ? _columns[1].NullValue.decimalValue : 0; ;
				sbyte c = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
#endif
		internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal n2 = c2allowNull ? _columns[1].NullValue.decimalValue : 0; ;
				byte c = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
		internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal n2 = c2allowNull ? _columns[1].NullValue.decimalValue : 0; ;
				char c = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
		internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal n2 = c2allowNull ? _columns[1].NullValue.decimalValue : 0; ;
				double c = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}
		internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal n2 = c2allowNull ? _columns[1].NullValue.decimalValue : 0; ;
				float c = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
		internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				sbyte n1 = c1allowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal n2 = c2allowNull ? _columns[1].NullValue.decimalValue : 0; ;
				decimal c = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// byte divided by long: the byte goes through ulong to long, so the division is 64-bit
		/// signed. For example 200 / -3L = -66, truncated toward zero.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				long n2 = c2allowNull ? _columns[1].NullValue.longValue : 0; ;
				long c = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (long)((long)(ulong)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((long)(ulong)col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				long n2 = c2allowNull ? _columns[1].NullValue.longValue : 0; ;
				int c = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (int)((long)(ulong)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((long)(ulong)col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				long n2 = c2allowNull ? _columns[1].NullValue.longValue : 0; ;
				short c = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (short)((long)(ulong)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((long)(ulong)col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				long n2 = c2allowNull ? _columns[1].NullValue.longValue : 0; ;
				sbyte c = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (sbyte)((long)(ulong)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((long)(ulong)col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				long n2 = c2allowNull ? _columns[1].NullValue.longValue : 0; ;
				byte c = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (byte)((long)(ulong)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((long)(ulong)col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				long n2 = c2allowNull ? _columns[1].NullValue.longValue : 0; ;
				char c = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (char)((long)(ulong)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((long)(ulong)col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				long n2 = c2allowNull ? _columns[1].NullValue.longValue : 0; ;
				double c = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (long)((long)(ulong)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((long)(ulong)col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				long n2 = c2allowNull ? _columns[1].NullValue.longValue : 0; ;
				float c = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (long)((long)(ulong)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((long)(ulong)col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				long n2 = c2allowNull ? _columns[1].NullValue.longValue : 0; ;
				decimal c = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (decimal)((long)(ulong)col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)((long)(ulong)col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// byte divided by int is 32-bit integer division. A zero divisor throws
		/// DivideByZeroException, and quotients truncate toward zero.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				int n2 = c2allowNull ? _columns[1].NullValue.intValue : 0; ;
				long c = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				int n2 = c2allowNull ? _columns[1].NullValue.intValue : 0; ;
				int c = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				int n2 = c2allowNull ? _columns[1].NullValue.intValue : 0; ;
				short c = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				// This row's null test matches the other overloads. The byte null marker only has
				// to equal col1[i] once promoted to int.
				int n2 = c2allowNull ? _columns[1].NullValue.intValue : 0;
				sbyte c = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				int n2 = c2allowNull ? _columns[1].NullValue.intValue : 0; ;
				byte c = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				int n2 = c2allowNull ? _columns[1].NullValue.intValue : 0; ;
				char c = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				int n2 = c2allowNull ? _columns[1].NullValue.intValue : 0; ;
				double c = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
		internal override void Op(byte[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				int n2 = c2allowNull ? _columns[1].NullValue.intValue : 0; ;
				float c = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
		internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				int n2 = c2allowNull ? _columns[1].NullValue.intValue : 0; ;
				decimal c = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// byte divided by short: both operands promote to int, so this is 32-bit integer division.
		/// A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				// The (short)0 keeps both branches of the conditional typed as short. The value is
				// still only compared when the column has a null marker.
				short n2 = c2allowNull ? _columns[1].NullValue.shortValue : (short)0;
				long c = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				short n2 = c2allowNull ? _columns[1].NullValue.shortValue : (short)0;
				int c = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
		internal override void Op(byte[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1allowNull = _columns[0].AllowNull;
				bool c2allowNull = _columns[1].AllowNull;

				byte n1 = c1allowNull ? _columns[0].NullValue.byteValue : (byte)0;
				short n2 = c2allowNull ? _columns[1].NullValue.shortValue : (short)0;
				short c = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1allowNull && n1 == col1[i] || c2allowNull && n2 == col2[i])
						res[i] = c;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
	}
}
