/*
 * Turns the accumulator that Avg inherits from Sum into a per-group average. Each
 * ResultAccumulator overload divides the value passed in by the current group's row count, leaving
 * out null rows when nulls are allowed. The group fields it reads (_curGroupLen,
 * _curGroupNullsCount, _allowNull, _resultColumn) are not set here, so the overloads rely on them
 * describing the group just accumulated. The integral overloads use integer division, so their
 * averages are truncated toward zero.
 */
using System.Reflection;
using System;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class Avg : Sum
	{
        #region Constructors

        public Avg(ColumnImpl column, IColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            // Both constructors set the same name, so the aggregate reports as Avg however it was
            // built.
            _name = "Avg";
        }

        public Avg()
        {
            _name = "Avg";
        }

        #endregion
        /// <summary>
        /// Decimal source columns keep decimal precision; every other display type, integers
        /// included, is reported as double.
        /// </summary>
        public override Type GetResultDisplayType()
        {
            if (_column.DisplayType == typeof(decimal))
                return typeof(decimal);
            else
                return typeof(double);
        }

        internal override long ResultAccumulator(long acc)
        {
            // The divisor starts as all rows in the group; when nulls are allowed it drops to the
            // non-null rows, e.g. 5 rows with 2 nulls divides by 3.
            long groupLen = _curGroupLen;
            if (_allowNull)
            {
                // A group made only of nulls has no average, so the result column's null marker is
                // returned instead of a quotient.
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.longValue;
                groupLen = (_curGroupLen - _curGroupNullsCount);
            }
            // The zero check keeps an empty group from dividing by zero and yields 0; integer
            // division truncates, e.g. acc 7 over 2 rows gives 3.
            return groupLen > 0 ? acc / groupLen : 0;
        }

        internal override int ResultAccumulator(int acc)
        {
            long groupLen = _curGroupLen;
            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.intValue;
                groupLen = (_curGroupLen - _curGroupNullsCount);
            }
            // The quotient is computed as long and narrowed back to int; the short, sbyte, byte
            // and char overloads follow the same pattern.
            return (int)(groupLen > 0 ? acc / groupLen : 0);
        }

        internal override short ResultAccumulator(short acc)
        {
            long groupLen = _curGroupLen;
            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.shortValue;
                groupLen = (_curGroupLen - _curGroupNullsCount);
            }
            return (short)(groupLen > 0 ? acc / groupLen : 0);
        }

        internal override sbyte ResultAccumulator(sbyte acc)
        {
            long groupLen = _curGroupLen;
            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.sbyteValue;
                groupLen = (_curGroupLen - _curGroupNullsCount);
            }
            return (sbyte)(groupLen > 0 ? acc / groupLen : 0);
        }

        internal override byte ResultAccumulator(byte acc)
        {
            long groupLen = _curGroupLen;
            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.byteValue;
                groupLen = (_curGroupLen - _curGroupNullsCount);
            }
            return (byte)(groupLen > 0 ? acc / groupLen : 0);
        }

        internal override char ResultAccumulator(char acc)
        {
            long groupLen = _curGroupLen;
            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.charValue;
                groupLen = (_curGroupLen - _curGroupNullsCount);
            }
            return (char)(groupLen > 0 ? acc / groupLen : 0);
        }

        internal override double ResultAccumulator(double acc)
        {
            long groupLen = _curGroupLen;
            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.doubleValue;
                groupLen = (_curGroupLen - _curGroupNullsCount);
            }
            // Here acc is double, so the division is floating point, e.g. 7 over 2 rows gives 3.5
            // rather than 3.
            return (double)(groupLen > 0 ? acc / groupLen : 0);
        }

        internal override float ResultAccumulator(float acc)
        {
            long groupLen = _curGroupLen;
            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.floatValue;
                groupLen = (_curGroupLen - _curGroupNullsCount);
            }
            return (float)(groupLen > 0 ? acc / groupLen : 0);
        }

        internal override decimal ResultAccumulator(decimal acc)
        {
            long groupLen = _curGroupLen;
            if (_allowNull)
            {
                if (_curGroupNullsCount == _curGroupLen)
                    return _resultColumn.NullValue.decimalValue;
                groupLen = (_curGroupLen - _curGroupNullsCount);
            }
            // A decimal divided by a long count stays decimal, matching the decimal display type
            // chosen for decimal columns.
            return (groupLen > 0 ? acc / groupLen : 0);
        }
    }
}
