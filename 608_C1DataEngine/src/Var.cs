/*
 * Turns the population variance that VarP produces into the sample variance by scaling it by cnt /
 * (cnt - 1), with one override for each numeric storage type. When nulls are allowed, vnc is
 * subtracted from cnt first. If the two are equal, the result column's null value is returned
 * instead. A count of zero or one gives 0. Std derives from this class and takes the square root
 * of these results.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Calculate variance of dataset, (n-1)-divide.
    /// </summary>
    class Var : VarP
    {
        /// <summary>
        /// Constructor with column and group column.
        /// </summary>
        /// <param name="column">The column to associated with.</param>
        /// <param name="groupBy">The column will be grouped by.</param>
        public Var(ColumnImpl column, IColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            // Overwrites the name set by the VarP constructor, and Std in turn overwrites it after
            // this runs.
            this._name = "Var";

        }

        /// <summary>
        /// Dummy constructor for serialization
        /// </summary>
        public Var()
        {
            this._name = "Var";
        }
        internal override long ResultAccumulator(long acc)
        {
            // This local copy shadows the field, so the adjustment for vnc below does not change
            // the stored count.
            long cnt = this.cnt;

            if (this._allowNull)
            {
                if (vnc == cnt)
                    return _resultColumn.NullValue.longValue;
                // Only the remaining values count toward the divisor: cnt 5 with vnc 1 becomes 4.
                cnt -= vnc;
            }

            // Multiplying before dividing keeps integer precision: a VarP result of 2 with cnt 4
            // gives 2 * 4 / 3 = 8 / 3 = 2 in long arithmetic. With one value or none, the divisor
            // cnt - 1 would be 0 or negative, so 0 is returned instead.
            return cnt <= 1 ? 0 : base.ResultAccumulator(acc) * cnt / (cnt - 1);
        }

        internal override int ResultAccumulator(int acc)
        {
            long cnt = this.cnt;

            if (this._allowNull)
            {
                if (vnc == cnt)
                    return _resultColumn.NullValue.intValue;
                cnt -= vnc;
            }

            // int times long is computed as long and then cast back, and the short, sbyte, byte
            // and char overloads work the same way.
            return cnt <= 1 ? 0 : (int)(base.ResultAccumulator(acc) * cnt / (cnt - 1));
        }

        internal override short ResultAccumulator(short acc)
        {
            long cnt = this.cnt;

            if (this._allowNull)
            {
                if (vnc == cnt)
                    return _resultColumn.NullValue.shortValue;
                cnt -= vnc;
            }

            return cnt <= 1 ? (short)0 : (short)(base.ResultAccumulator(acc) * cnt / (cnt - 1));
        }

        internal override sbyte ResultAccumulator(sbyte acc)
        {
            long cnt = this.cnt;

            if (this._allowNull)
            {
                if (vnc == cnt)
                    return _resultColumn.NullValue.sbyteValue;
                cnt -= vnc;
            }

            return cnt <= 1 ? (sbyte)0 : (sbyte)(base.ResultAccumulator(acc) * cnt / (cnt - 1));
        }

        internal override byte ResultAccumulator(byte acc)
        {
            long cnt = this.cnt;

            if (this._allowNull)
            {
                if (vnc == cnt)
                    return _resultColumn.NullValue.byteValue;
                cnt -= vnc;
            }

            return cnt <= 1 ? (byte)0 : (byte)(base.ResultAccumulator(acc) * cnt / (cnt - 1));
        }

        internal override char ResultAccumulator(char acc)
        {
            long cnt = this.cnt;

            if (this._allowNull)
            {
                if (vnc == cnt)
                    return _resultColumn.NullValue.charValue;
                cnt -= vnc;
            }

            return cnt <= 1 ? (char)0 : (char)(base.ResultAccumulator(acc) * cnt / (cnt - 1));
        }

        internal override double ResultAccumulator(double acc)
        {
            long cnt = this.cnt;

            if (this._allowNull)
            {
                if (vnc == cnt)
                    return _resultColumn.NullValue.doubleValue;
                cnt -= vnc;
            }

            // In floating point the same inputs keep the fraction: 2.0 * 4 / 3 gives about 2.67.
            return cnt <= 1 ? 0.0 : base.ResultAccumulator(acc) * cnt / (cnt - 1);
        }

        internal override float ResultAccumulator(float acc)
        {
            long cnt = this.cnt;

            if (this._allowNull)
            {
                if (vnc == cnt)
                    return _resultColumn.NullValue.floatValue;
                cnt -= vnc;
            }

            return cnt <= 1 ? 0f : (float)(base.ResultAccumulator(acc) * cnt / (cnt - 1));
        }

        internal override decimal ResultAccumulator(decimal acc)
        {
            long cnt = this.cnt;

            if (this._allowNull)
            {
                if (vnc == cnt)
                    return _resultColumn.NullValue.decimalValue;
                cnt -= vnc;
            }

            // Decimal arithmetic keeps the fraction to decimal precision, instead of the
            // truncation the integer overloads apply.
            return cnt <= 1 ? 0 : base.ResultAccumulator(acc) * cnt / (cnt - 1);
        }
    }
}
