namespace C1.DataEngine
{
    using SmartAssembly.Attributes;
    using System;
    using System.Reflection;

    /// <summary>
    /// Sample standard deviation: the square root of the sample variance from Var.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class Std : Var
    {
		public Std(ColumnImpl column, ColumnImpl groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
            _name = "Std";
		}

        public Std(ColumnImpl column, MultiColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            _name = "Std";
        }

#if REPEATED_MEMBER
        public Std()
        {
            _name = "Std";
        }
#endif

        /// <summary>
        /// The all-null check runs first so the null marker is returned as is and never passed
        /// through Math.Sqrt. Integer results are truncated, so a variance of 2 gives 1.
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
            // Decimal goes through double for Math.Sqrt, so precision beyond double is lost.
            return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.decimalValue : (decimal)((double)Math.Sqrt((double)base.ResultAccumulator(acc)));
        }
#endif
	}
}
