/*
 * Computes the sample standard deviation as the square root of the result Var produces, with one
 * ResultAccumulator override for each numeric storage type. Each override returns the result
 * column's null value when nulls are allowed and vnc equals cnt. Otherwise it takes Math.Sqrt of
 * Var's value and casts it back to the storage type.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Calculate standard deviation, (n-1)-divide.
    /// </summary>
    class Std : Var
    {
        /// <summary>
        /// Constructor with column and group column.
        /// </summary>
        /// <param name="column">The column to associated with.</param>
        /// <param name="groupBy">The column will be grouped by.</param>
        public Std(ColumnImpl column, IColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            // Set after the Var constructor has assigned "Var", so the name kept is "Std".
            this._name = "Std";
        }

        /// <summary>
        /// Dummy constructor for serialization
        /// </summary>
        public Std()
        {
            this._name = "Std";
        }
    
        internal override long ResultAccumulator(long acc)
        {
            // Checked before calling Var, which returns the null value in the same case, so the
            // null value itself is never passed through Math.Sqrt.
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.longValue;
            // The cast truncates toward zero: a variance of 10 gives Math.Sqrt 3.16, stored as 3.
            return (long)Math.Sqrt(base.ResultAccumulator(acc));
        }

        internal override int ResultAccumulator(int acc)
        {
            if (this._allowNull && vnc == cnt)
                return _resultColumn.NullValue.intValue;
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
            // Math.Sqrt takes only double, so the decimal goes through double and the result keeps
            // only double precision.
            return (decimal)Math.Sqrt((double)base.ResultAccumulator(acc));
        }
    }
}
