#if CLR45  && !Java && !MOBILE
using System.Reflection;
#endif

namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class Last : GroupOperation
    {
        public Last( ColumnImpl column, ColumnImpl groupBy, 
            string resultColumn ) : base( column, groupBy, resultColumn )
        {
            _name = "Last";
        }
		public Last(ColumnImpl column, MultiColumn groupBy,
			string resultColumn) : base(column, groupBy, resultColumn)
        {
            _name = "Last";
        }
#if REPEATED_MEMBER
        public Last()
        {
            _name = "Last";
        }
#endif

#if REPEATED_MEMBER
		internal override long Accumulate(long acc, long[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
        internal override  unsafe long Accumulate(long acc, long* values, long count)
        {
            acc = values[count > 0 ? count - 1 : 0];

            if (_allowNull)
            {
                long* p = values;
                values += count -1;
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
        }
#endif

#if REPEATED_MEMBER
		internal override long Accumulate(long acc, int[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe long Accumulate(long acc, int* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				int* p = values;
                values += count - 1;
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override long Accumulate(long acc, short[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe long Accumulate(long acc, short* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				short* p = values;
                values += count - 1;
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override long Accumulate(long acc, sbyte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe long Accumulate(long acc, sbyte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				sbyte* p = values;
                values += count - 1;
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override long Accumulate(long acc, byte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe long Accumulate(long acc, byte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				byte* p = values;
				values += count - 1;
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override long Accumulate(long acc, char[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe long Accumulate(long acc, char* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				char* p = values;
                values += count - 1;
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override long Accumulate(long acc, double[] values, int offset, int count)
		{
			acc = (long)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (long)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe long Accumulate(long acc, double* values, long count)
		{
			acc = (long)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				double* p = values;
                values += count - 1;
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (long)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override long Accumulate(long acc, float[] values, int offset, int count)
		{
			acc = (long)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (long)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe long Accumulate(long acc, float* values, long count)
		{
			acc = (long)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				float* p = values;
                values += count - 1;
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (long)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override long Accumulate(long acc, decimal[] values, int offset, int count)
		{
			acc = (long)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (long)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe long Accumulate(long acc, decimal* values, long count)
		{
			acc = (long)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				decimal* p = values;
                values += count - 1;
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                long nullOutVal = (long)_resultColumn.NullValue.longValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (long)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, long[] values, int offset, int count)
		{
			acc = (int)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (int)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
        internal override  unsafe int Accumulate(int acc, long* values, long count)
        {
            acc = (int)values[count > 0 ? count - 1 : 0];

            if (_allowNull)
            {
                long* p = values;
                values += count -1;
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (int)*values;
				}
			}
			
			return acc;
        }
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, int[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                int nullOutVal = _resultColumn.NullValue.intValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe int Accumulate(int acc, int* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				int* p = values;
                values += count - 1;
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                int nullOutVal = _resultColumn.NullValue.intValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, short[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe int Accumulate(int acc, short* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				short* p = values;
                values += count - 1;
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, sbyte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe int Accumulate(int acc, sbyte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				sbyte* p = values;
                values += count - 1;
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, byte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe int Accumulate(int acc, byte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				byte* p = values;
				values += count - 1;
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, char[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe int Accumulate(int acc, char* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				char* p = values;
                values += count - 1;
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, double[] values, int offset, int count)
		{
			acc = (int)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (int)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe int Accumulate(int acc, double* values, long count)
		{
			acc = (int)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				double* p = values;
                values += count - 1;
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (int)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, float[] values, int offset, int count)
		{
			acc = (int)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (int)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe int Accumulate(int acc, float* values, long count)
		{
			acc = (int)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				float* p = values;
                values += count - 1;
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (int)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, decimal[] values, int offset, int count)
		{
			acc = (int)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (int)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe int Accumulate(int acc, decimal* values, long count)
		{
			acc = (int)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				decimal* p = values;
                values += count - 1;
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                int nullOutVal = _resultColumn.NullValue.intValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (int)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, long[] values, int offset, int count)
		{
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (short)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
        internal override  unsafe short Accumulate(short acc, long* values, long count)
        {
            acc = (short)values[count > 0 ? count - 1 : 0];

            if (_allowNull)
            {
                long* p = values;
                values += count -1;
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (short)*values;
				}
			}
			
			return acc;
        }
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, int[] values, int offset, int count)
		{
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (short)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe short Accumulate(short acc, int* values, long count)
		{
			acc = (short)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				int* p = values;
                values += count - 1;
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (short)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, short[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe short Accumulate(short acc, short* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				short* p = values;
                values += count - 1;
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, sbyte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe short Accumulate(short acc, sbyte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				sbyte* p = values;
                values += count - 1;
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, byte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe short Accumulate(short acc, byte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				byte* p = values;
				values += count - 1;
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, char[] values, int offset, int count)
		{
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (short)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe short Accumulate(short acc, char* values, long count)
		{
			acc = (short)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				char* p = values;
                values += count - 1;
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (short)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, double[] values, int offset, int count)
		{
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (short)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe short Accumulate(short acc, double* values, long count)
		{
			acc = (short)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				double* p = values;
                values += count - 1;
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (short)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, float[] values, int offset, int count)
		{
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (short)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe short Accumulate(short acc, float* values, long count)
		{
			acc = (short)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				float* p = values;
                values += count - 1;
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (short)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, decimal[] values, int offset, int count)
		{
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (short)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe short Accumulate(short acc, decimal* values, long count)
		{
			acc = (short)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				decimal* p = values;
                values += count - 1;
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                short nullOutVal = _resultColumn.NullValue.shortValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (short)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, long[] values, int offset, int count)
		{
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (sbyte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
        internal override  unsafe sbyte Accumulate(sbyte acc, long* values, long count)
        {
            acc = (sbyte)values[count > 0 ? count - 1 : 0];

            if (_allowNull)
            {
                long* p = values;
                values += count -1;
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (sbyte)*values;
				}
			}
			
			return acc;
        }
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, int[] values, int offset, int count)
		{
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (sbyte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe sbyte Accumulate(sbyte acc, int* values, long count)
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				int* p = values;
                values += count - 1;
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (sbyte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, short[] values, int offset, int count)
		{
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (sbyte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe sbyte Accumulate(sbyte acc, short* values, long count)
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				short* p = values;
                values += count - 1;
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (sbyte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, sbyte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe sbyte Accumulate(sbyte acc, sbyte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				sbyte* p = values;
                values += count - 1;
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, byte[] values, int offset, int count)
		{
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (sbyte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe sbyte Accumulate(sbyte acc, byte* values, long count)
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				byte* p = values;
				values += count - 1;
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (sbyte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, char[] values, int offset, int count)
		{
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (sbyte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe sbyte Accumulate(sbyte acc, char* values, long count)
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				char* p = values;
                values += count - 1;
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (sbyte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, double[] values, int offset, int count)
		{
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (sbyte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe sbyte Accumulate(sbyte acc, double* values, long count)
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				double* p = values;
                values += count - 1;
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (sbyte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, float[] values, int offset, int count)
		{
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (sbyte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe sbyte Accumulate(sbyte acc, float* values, long count)
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				float* p = values;
                values += count - 1;
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (sbyte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, decimal[] values, int offset, int count)
		{
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (sbyte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe sbyte Accumulate(sbyte acc, decimal* values, long count)
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				decimal* p = values;
                values += count - 1;
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                sbyte nullOutVal = _resultColumn.NullValue.sbyteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (sbyte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, long[] values, int offset, int count)
		{
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (byte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
        internal override  unsafe byte Accumulate(byte acc, long* values, long count)
        {
            acc = (byte)values[count > 0 ? count - 1 : 0];

            if (_allowNull)
            {
                long* p = values;
                values += count -1;
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (byte)*values;
				}
			}
			
			return acc;
        }
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, int[] values, int offset, int count)
		{
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (byte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe byte Accumulate(byte acc, int* values, long count)
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				int* p = values;
                values += count - 1;
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (byte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, short[] values, int offset, int count)
		{
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (byte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe byte Accumulate(byte acc, short* values, long count)
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				short* p = values;
                values += count - 1;
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (byte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, sbyte[] values, int offset, int count)
		{
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (byte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe byte Accumulate(byte acc, sbyte* values, long count)
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				sbyte* p = values;
                values += count - 1;
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (byte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, byte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe byte Accumulate(byte acc, byte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				byte* p = values;
				values += count - 1;
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, char[] values, int offset, int count)
		{
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (byte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe byte Accumulate(byte acc, char* values, long count)
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				char* p = values;
                values += count - 1;
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (byte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, double[] values, int offset, int count)
		{
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (byte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe byte Accumulate(byte acc, double* values, long count)
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				double* p = values;
                values += count - 1;
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (byte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, float[] values, int offset, int count)
		{
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (byte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe byte Accumulate(byte acc, float* values, long count)
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				float* p = values;
                values += count - 1;
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (byte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, decimal[] values, int offset, int count)
		{
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (byte)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe byte Accumulate(byte acc, decimal* values, long count)
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				decimal* p = values;
                values += count - 1;
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                byte nullOutVal = _resultColumn.NullValue.byteValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (byte)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, long[] values, int offset, int count)
		{
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (char)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
        internal override  unsafe char Accumulate(char acc, long* values, long count)
        {
            acc = (char)values[count > 0 ? count - 1 : 0];

            if (_allowNull)
            {
                long* p = values;
                values += count -1;
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (char)*values;
				}
			}
			
			return acc;
        }
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, int[] values, int offset, int count)
		{
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                char nullOutVal = _resultColumn.NullValue.charValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (char)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe char Accumulate(char acc, int* values, long count)
		{
			acc = (char)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				int* p = values;
                values += count - 1;
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                char nullOutVal = _resultColumn.NullValue.charValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (char)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, short[] values, int offset, int count)
		{
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (char)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe char Accumulate(char acc, short* values, long count)
		{
			acc = (char)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				short* p = values;
                values += count - 1;
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (char)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, sbyte[] values, int offset, int count)
		{
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (char)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe char Accumulate(char acc, sbyte* values, long count)
		{
			acc = (char)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				sbyte* p = values;
                values += count - 1;
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (char)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, byte[] values, int offset, int count)
		{
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (char)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe char Accumulate(char acc, byte* values, long count)
		{
			acc = (char)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				byte* p = values;
				values += count - 1;
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (char)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, char[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe char Accumulate(char acc, char* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				char* p = values;
                values += count - 1;
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, double[] values, int offset, int count)
		{
			acc = (char)(ushort)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (char)(ushort)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe char Accumulate(char acc, double* values, long count)
		{
			acc = (char)(ushort)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				double* p = values;
                values += count - 1;
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (char)(ushort)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, float[] values, int offset, int count)
		{
			acc = (char)(ushort)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (char)(ushort)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe char Accumulate(char acc, float* values, long count)
		{
			acc = (char)(ushort)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				float* p = values;
                values += count - 1;
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (char)(ushort)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, decimal[] values, int offset, int count)
		{
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (char)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe char Accumulate(char acc, decimal* values, long count)
		{
			acc = (char)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				decimal* p = values;
                values += count - 1;
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                char nullOutVal = _resultColumn.NullValue.charValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (char)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, long[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
        internal override  unsafe double Accumulate(double acc, long* values, long count)
        {
            acc = values[count > 0 ? count - 1 : 0];

            if (_allowNull)
            {
                long* p = values;
                values += count -1;
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
        }
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, int[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe double Accumulate(double acc, int* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				int* p = values;
                values += count - 1;
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, short[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe double Accumulate(double acc, short* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				short* p = values;
                values += count - 1;
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, sbyte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe double Accumulate(double acc, sbyte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				sbyte* p = values;
                values += count - 1;
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, byte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe double Accumulate(double acc, byte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				byte* p = values;
				values += count - 1;
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, char[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe double Accumulate(double acc, char* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				char* p = values;
                values += count - 1;
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, double[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe double Accumulate(double acc, double* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				double* p = values;
                values += count - 1;
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, float[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe double Accumulate(double acc, float* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				float* p = values;
                values += count - 1;
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, decimal[] values, int offset, int count)
		{
			acc = (double)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (double)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe double Accumulate(double acc, decimal* values, long count)
		{
			acc = (double)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				decimal* p = values;
                values += count - 1;
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                double nullOutVal = _resultColumn.NullValue.doubleValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (double)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, long[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
        internal override  unsafe float Accumulate(float acc, long* values, long count)
        {
            acc = values[count > 0 ? count - 1 : 0];

            if (_allowNull)
            {
                long* p = values;
                values += count -1;
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
        }
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, int[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe float Accumulate(float acc, int* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				int* p = values;
                values += count - 1;
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, short[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe float Accumulate(float acc, short* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				short* p = values;
                values += count - 1;
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, sbyte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe float Accumulate(float acc, sbyte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				sbyte* p = values;
                values += count - 1;
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, byte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe float Accumulate(float acc, byte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				byte* p = values;
				values += count - 1;
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, char[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe float Accumulate(float acc, char* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				char* p = values;
                values += count - 1;
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, double[] values, int offset, int count)
		{
			acc = (float)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (float)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe float Accumulate(float acc, double* values, long count)
		{
			acc = (float)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				double* p = values;
                values += count - 1;
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (float)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, float[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe float Accumulate(float acc, float* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				float* p = values;
                values += count - 1;
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, decimal[] values, int offset, int count)
		{
			acc = (float)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (float)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe float Accumulate(float acc, decimal* values, long count)
		{
			acc = (float)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				decimal* p = values;
                values += count - 1;
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                float nullOutVal = _resultColumn.NullValue.floatValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (float)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, long[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe decimal Accumulate(decimal acc, long* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				long* p = values;
                values += count - 1;
				long nullval = _allowNull ? _column.NullValue.longValue : (long)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, int[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe decimal Accumulate(decimal acc, int* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				int* p = values;
                values += count - 1;
				int nullval = _allowNull ? _column.NullValue.intValue : 0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, short[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe decimal Accumulate(decimal acc, short* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				short* p = values;
                values += count - 1;
				short nullval = _allowNull ? _column.NullValue.shortValue : (short)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, sbyte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe decimal Accumulate(decimal acc, sbyte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				sbyte* p = values;
                values += count - 1;
				sbyte nullval = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe decimal Accumulate(decimal acc, byte* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				byte* p = values;
				values += count - 1;
				byte nullval = _allowNull ? _column.NullValue.byteValue : (byte)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, char[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe decimal Accumulate(decimal acc, char* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				char* p = values;
                values += count - 1;
				char nullval = _allowNull ? _column.NullValue.charValue : (char)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, double[] values, int offset, int count)
		{
			acc = (decimal)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (decimal)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe decimal Accumulate(decimal acc, double* values, long count)
		{
			acc = (decimal)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				double* p = values;
                values += count - 1;
				double nullval = _allowNull ? _column.NullValue.doubleValue : (double)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (decimal)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, float[] values, int offset, int count)
		{
			acc = (decimal)values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return (decimal)values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe decimal Accumulate(decimal acc, float* values, long count)
		{
			acc = (decimal)values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				float* p = values;
                values += count - 1;
				float nullval = _allowNull ? _column.NullValue.floatValue : (float)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return (decimal)*values;
				}
			}
			
			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
		{
			acc = values[offset + (count > 0 ? count - 1 : 0)];
		
			if (_allowNull)
			{
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
				for (int j = count - 1; j >= 0; j--)
				{
					if (nullval == values[offset + j])
						_curGroupNullsCount++;
					else
                        return values[offset + j];
				}
			}
			
			return acc;
		}
#endif
#if REPEATED_MEMBER
		internal override unsafe decimal Accumulate(decimal acc, decimal* values, long count)
		{
			acc = values[count > 0 ? count - 1 : 0];

			if (_allowNull)
			{
				decimal* p = values;
                values += count - 1;
				decimal nullval = _allowNull ? _column.NullValue.decimalValue : (decimal)0;
                decimal nullOutVal = _resultColumn.NullValue.decimalValue;
                for (; values >= p; values--)
				{
                    if (nullval == *values)
						_curGroupNullsCount++;
					else
                        return *values;
				}
			}
			
			return acc;
		}
#endif
    }
}
