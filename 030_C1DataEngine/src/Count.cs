/*
 * Computes each group's row count instead of a value taken from the column. Its constructors pass
 * their arguments straight to GroupOperation and name the operation "Count". Every
 * ResultAccumulator override ignores the incoming accumulator and returns _curGroupLen converted
 * to the requested numeric type.
 */
using System;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
#pragma warning disable 1591

    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    class Count : GroupOperation
    {
        public Count(Column column, Column groupBy, Column resultColumn)
            : base(column, groupBy, resultColumn)
        {
            _name = "Count";
        }
        public Count(Column column, MultiColumn groupBy, Column resultColumn)
            : base(column, groupBy, resultColumn)
        {
            _name = "Count";
        }
        public Count(string column, string resultColumn)
            : base(column, resultColumn)
        {
            _name = "Count";
        }

        /// <summary>
        /// Reports long as the display type whatever the column's own type is, since the result is
        /// a count and not a column value.
        /// </summary>
        public override Type GetResultDisplayType() { return typeof(long); }

        /// <summary>
        /// The acc argument is ignored. For a group of 7 rows, every overload returns 7, cast to
        /// its own type.
        /// </summary>
        internal override long ResultAccumulator(long acc) { return _curGroupLen; }
        internal override int ResultAccumulator(int acc) { return (int)_curGroupLen; }
        internal override short ResultAccumulator(short acc) { return (short)_curGroupLen; }
        /// <summary>
        /// The narrower result types take _curGroupLen through an explicit cast, so a count too
        /// large for byte, short or char is not rejected here.
        /// </summary>
        internal override byte ResultAccumulator(byte acc) { return (byte)_curGroupLen; }
        internal override char ResultAccumulator(char acc) { return (char)_curGroupLen; }
        internal override double ResultAccumulator(double acc) { return (double)_curGroupLen; }
        internal override float ResultAccumulator(float acc) { return (float)_curGroupLen; }
        internal override decimal ResultAccumulator(decimal acc) { return (decimal)_curGroupLen; }
    }
}
