/*
 * Computes the population standard deviation as the square root of the result VarP produces, with
 * one ResultAccumulator override for each numeric storage type. When nulls are allowed and vnc
 * equals cnt, each override returns the result column's null value before VarP is consulted.
 * Otherwise it takes the square root of VarP's value and casts it back to the storage type.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Calculate standard deviation, n-divide.
    /// </summary>
    class StdP : VarP
    {
        /// <summary>
        /// Constructor with column and group column.
        /// </summary>
        /// <param name="column">The column to associated with.</param>
        /// <param name="groupBy">The column will be grouped by.</param>
        public StdP(ColumnImpl column, IColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            // Assigned after the VarP constructor has run, so this name replaces any name that
            // constructor set.
            this._name = "StdP";

        }

        /// <summary>
        /// Dummy constructor for serialization
        /// </summary>
        public StdP()
        {
            this._name = "StdP";
        }
    
        internal override long ResultAccumulator(long acc)
        {
            // Returning early keeps the null value itself from being square-rooted.
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.longValue;
            return (long)Math.Sqrt(base.ResultAccumulator(acc));
        }

        internal override int ResultAccumulator(int acc)
        {
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.intValue;
            // Integer storage types truncate: a population variance of 8 gives 2.83, stored as 2.
            return (int)Math.Sqrt(base.ResultAccumulator(acc));
        }

        internal override short ResultAccumulator(short acc)
        {
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.shortValue;
            return (short)Math.Sqrt(base.ResultAccumulator(acc));
        }

        internal override sbyte ResultAccumulator(sbyte acc)
        {
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.sbyteValue;
            return (sbyte)Math.Sqrt(base.ResultAccumulator(acc));
        }

        internal override byte ResultAccumulator(byte acc)
        {
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.byteValue;
            return (byte)Math.Sqrt(base.ResultAccumulator(acc));
        }

        internal override char ResultAccumulator(char acc)
        {
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.charValue;
            // A char result is converted to double for Math.Sqrt and cast back, so it is treated
            // as its numeric code.
            return (char)Math.Sqrt(base.ResultAccumulator(acc));
        }


        internal override double ResultAccumulator(double acc)
        {
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.doubleValue;
            return Math.Sqrt(base.ResultAccumulator(acc));
        }

        internal override float ResultAccumulator(float acc)
        {
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.floatValue;
            return (float)Math.Sqrt(base.ResultAccumulator(acc));
        }

        internal override decimal ResultAccumulator(decimal acc)
        {
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.decimalValue;
            // Goes through double because Math.Sqrt takes only double, so the result carries
            // double precision, not decimal precision.
            return (decimal)Math.Sqrt((double)base.ResultAccumulator(acc));
        }

    }
}
