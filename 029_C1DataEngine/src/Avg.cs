using System;
using System.Reflection;
namespace C1.DataEngine
{
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class Avg : Sum
	{
		#region ctors

		/// <summary>
		/// Creates a new instance of the <see cref="Avg"/> class with a specified group by column.
		/// </summary>
		/// <param name="column">The column object that contains values to which the aggregate function will be applied.</param>
		/// <param name="groupBy">The column object that serves as the basis of the result set grouping.</param>
		/// <param name="resultColumn">The column that stores results.</param>
		public Avg(ColumnImpl column, ColumnImpl groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "Avg";
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Avg"/> class with a specified group by columns.
		/// </summary>
		/// <param name="column">The column object that contains values to which the aggregate function will be applied.</param>
		/// <param name="groupBy">An array of column objects that are used as the basis of the result set grouping.</param>
		/// <param name="resultColumn">The column that stores results.</param>
		public Avg(ColumnImpl column, MultiColumn groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "Avg";
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Avg"/> class without a group by set.
		/// </summary>
#if REPEATED_MEMBER
		public Avg() 
		{
			_name = "Avg";
		}
#endif

		#endregion

		#region results
#if REPEATED_MEMBER
		public override System.Type GetResultDisplayType()
		{
			if (_column.DisplayType == typeof(decimal))
				return typeof(decimal);
			return typeof(double);
		}
#endif

#if REPEATED_MEMBER
		internal override long ResultAccumulator(long acc)
		{
			long divisor = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.longValue;
				divisor = _curGroupLen - _curGroupNullsCount;
			}

			if (divisor <= 0)
				return 0;
			return (long)(acc / divisor);
		}
#endif

#if REPEATED_MEMBER
		internal override int ResultAccumulator(int acc)
		{
			long divisor = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.intValue;
				divisor = _curGroupLen - _curGroupNullsCount;
			}

			return (int)(divisor > 0 ? acc / divisor : 0);
		}
#endif

#if REPEATED_MEMBER
		internal override short ResultAccumulator(short acc)
		{
			long divisor = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.shortValue;
				divisor = _curGroupLen - _curGroupNullsCount;
			}

			return (short)(divisor > 0 ? acc / divisor : 0);
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte ResultAccumulator(sbyte acc)
		{
			long divisor = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.sbyteValue;
				divisor = _curGroupLen - _curGroupNullsCount;
			}

			return (sbyte)(divisor > 0 ? acc / divisor : 0);
		}
#endif

#if REPEATED_MEMBER
		internal override byte ResultAccumulator(byte acc)
		{
			long divisor = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.byteValue;
				divisor = _curGroupLen - _curGroupNullsCount;
			}

			return (byte)(divisor > 0 ? acc / divisor : 0);
		}
#endif

#if REPEATED_MEMBER
		internal override char ResultAccumulator(char acc)
		{
			long divisor = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.charValue;
				divisor = _curGroupLen - _curGroupNullsCount;
			}

			return (char)(divisor > 0 ? acc / divisor : 0);
		}
#endif

#if REPEATED_MEMBER
		internal override double ResultAccumulator(double acc)
		{
			long divisor = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.doubleValue;
				divisor = _curGroupLen - _curGroupNullsCount;
			}

			return (double)(divisor > 0 ? acc / divisor : 0.0);
		}
#endif

#if REPEATED_MEMBER
		internal override float ResultAccumulator(float acc)
		{
			long divisor = _curGroupLen;
			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.floatValue;
				divisor = _curGroupLen - _curGroupNullsCount;
			}

			return (float)(divisor > 0 ? acc / divisor : 0.0f);
		}
#endif

#if REPEATED_MEMBER
		internal override decimal ResultAccumulator(decimal acc)
		{
			long divisor = _curGroupLen;

			if (_allowNull)
			{
				if (_curGroupNullsCount == _curGroupLen)
					return _resultColumn.NullValue.decimalValue;
				divisor = _curGroupLen - _curGroupNullsCount;
			}

			if (divisor <= 0)
				return 0;
			return (acc / (decimal)divisor);
		}
#endif

		#endregion
	}
}
