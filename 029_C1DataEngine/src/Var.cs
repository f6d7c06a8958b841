namespace C1.DataEngine
{
    using SmartAssembly.Attributes;
    using System.Reflection;

    /// <summary>
    /// Sample variance: takes the population variance from VarP and rescales it by count / (count -
    /// 1), where count is the number of non-null rows in the current group.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class Var: VarP
    {
		public Var(ColumnImpl column, ColumnImpl groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
            _name = "Var";
		}
        public Var(ColumnImpl column, MultiColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            _name = "Var";
        }
#if REPEATED_MEMBER
        public Var()
        {
            _name = "Var";
        }
#endif

        /// <summary>
        /// Example: values 2 and 4 give VarP 1; with count 2 the result is 1 * 2 / 1 = 2. A group
        /// with zero or one non-null value returns 0.
        /// </summary>
#if REPEATED_MEMBER
        internal override long ResultAccumulator(long acc)
        {
            long count = _curGroupLen;

            // When nulls are allowed, a group made only of nulls yields the result column's null
            // marker, and nulls are left out of the count.
            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.longValue;

                count = _curGroupLen - _curGroupNullsCount;
            }
            // The multiply comes before the divide so integer truncation happens once, at the end.
            return count <= 1 ? 0 : base.ResultAccumulator(acc) * count / (count - 1);
        }
#endif
#if REPEATED_MEMBER
        internal override int ResultAccumulator(int acc)
        {
            long count = _curGroupLen;

            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.intValue;

                count = _curGroupLen - _curGroupNullsCount;
            }
            // The product is computed in long before narrowing back to int, so the intermediate
            // value * count does not overflow int.
            return (int)(count > 1 ? (long)(ulong)base.ResultAccumulator(acc) * (long)(ulong)count / (long)(ulong)(count - 1) : 0);
        }
#endif
#if REPEATED_MEMBER
        internal override short ResultAccumulator(short acc)
        {
            long count = _curGroupLen;

            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.shortValue;

                count = _curGroupLen - _curGroupNullsCount;
            }
            return (short)(count > 1 ? (long)(ulong)base.ResultAccumulator(acc) * (long)(ulong)count / (long)(ulong)(count - 1) : 0);
        }
#endif
#if REPEATED_MEMBER
        internal override sbyte ResultAccumulator(sbyte acc)
        {
            long count = _curGroupLen;

            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.sbyteValue;

                count = _curGroupLen - _curGroupNullsCount;
            }
            return (sbyte)(count > 1 ? (long)(ulong)base.ResultAccumulator(acc) * (long)(ulong)count / (long)(ulong)(count - 1) : 0);
        }
#endif
#if REPEATED_MEMBER
        internal override byte ResultAccumulator(byte acc)
        {
            long count = _curGroupLen;

            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.byteValue;

                count = _curGroupLen - _curGroupNullsCount;
            }
            return (byte)(count > 1 ? (long)(ulong)base.ResultAccumulator(acc) * (long)(ulong)count / (long)(ulong)(count - 1) : 0);
        }
#endif
#if REPEATED_MEMBER
        internal override char ResultAccumulator(char acc)
        {
            long count = _curGroupLen;

            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.charValue;

                count = _curGroupLen - _curGroupNullsCount;
            }
            return (char)(count > 1 ? (long)(ulong)base.ResultAccumulator(acc) * (long)(ulong)count / (long)(ulong)(count - 1) : 0);
        }
#endif
#if REPEATED_MEMBER
        internal override double ResultAccumulator(double acc)
        {
            long count = _curGroupLen;

            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.doubleValue;

                count = _curGroupLen - _curGroupNullsCount;
            }
            // For floating types the count check still guards division by zero, which here would
            // give infinity or NaN rather than throw.
            return (double)(count > 1 ? base.ResultAccumulator(acc) * count / (count - 1) : 0.0);
        }
#endif
#if REPEATED_MEMBER
        internal override float ResultAccumulator(float acc)
        {
            long count = _curGroupLen;

            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.floatValue;

                count = _curGroupLen - _curGroupNullsCount;
            }
            return (float)(count > 1 ? base.ResultAccumulator(acc) * count / (count - 1) : 0.0f);
        }
#endif
#if REPEATED_MEMBER
        internal override decimal ResultAccumulator(decimal acc)
        {
            long count = _curGroupLen;

            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.decimalValue;

                count = _curGroupLen - _curGroupNullsCount;
            }
            // Decimal arithmetic keeps the n / (n - 1) scaling exact to decimal precision.
            return count <= 1 ? 0.0M : base.ResultAccumulator(acc) * (decimal)count / (decimal)(count - 1);
        }
#endif
    }
}
