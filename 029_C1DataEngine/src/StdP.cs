namespace C1.DataEngine
{
    using SmartAssembly.Attributes;
    using System;
    using System.Reflection;

    /// <summary>
    /// Population standard deviation: the square root of VarP's population variance.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class StdP : VarP
	{
        public StdP(ColumnImpl column, ColumnImpl groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
            _name = "StdP";
		}

        public StdP(ColumnImpl column, MultiColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            _name = "StdP";
        }

#if REPEATED_MEMBER
        public StdP()
        {
            _name = "StdP";
        }
#endif

        /// <summary>
        /// The all-null group returns the null marker directly; otherwise the root is truncated to
        /// the column type, so a variance of 8 gives 2.
        /// </summary>
#if REPEATED_MEMBER
        internal override long ResultAccumulator(long acc)
        {
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.longValue : (long)Math.Sqrt(base.ResultAccumulator(acc));
        }
#endif
#if REPEATED_MEMBER
        internal override int ResultAccumulator(int acc)
        {
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.intValue : (int)Math.Sqrt(base.ResultAccumulator(acc));
        }
#endif
#if REPEATED_MEMBER
        internal override short ResultAccumulator(short acc)
        {
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.shortValue : (short)Math.Sqrt(base.ResultAccumulator(acc));
        }
#endif
#if REPEATED_MEMBER
        internal override sbyte ResultAccumulator(sbyte acc)
        {
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.sbyteValue : (sbyte)Math.Sqrt(base.ResultAccumulator(acc));
        }
#endif
#if REPEATED_MEMBER
        internal override byte ResultAccumulator(byte acc)
        {
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.byteValue : (byte)Math.Sqrt(base.ResultAccumulator(acc));
        }
#endif
#if REPEATED_MEMBER
        internal override char ResultAccumulator(char acc)
        {
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.charValue : (char)Math.Sqrt(base.ResultAccumulator(acc));
        }
#endif
#if REPEATED_MEMBER
        internal override double ResultAccumulator(double acc)
        {
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.doubleValue : (double)Math.Sqrt(base.ResultAccumulator(acc));
        }
#endif
#if REPEATED_MEMBER
        internal override float ResultAccumulator(float acc)
        {
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.floatValue : (float)Math.Sqrt(base.ResultAccumulator(acc));
        }
#endif
#if REPEATED_MEMBER
        internal override decimal ResultAccumulator(decimal acc)
        {
            // Decimal is rooted through double, so the result carries only double precision.
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.decimalValue : (decimal)((double)Math.Sqrt((double)base.ResultAccumulator(acc)));
        }
#endif
    }
}
