using System;

namespace C1.Olap
{
	/// <summary>
	/// return Tally.
	/// </summary>
	internal class C1OlapTally
	{
        // members
		double _sum;
		double _sum2;
		double _max;
		double _min;
		double _first;
		double _last;
		/// <summary>
		/// Total weight of the numeric values; a weight of 1 per value makes this a plain count.
		/// </summary>
		double _cnt;
		/// <summary>
		/// Count of non-null values, including those that are not numeric; Subtotal.Count reports
		/// this.
		/// </summary>
		double _cntAll;

        #region ** object model
        
        /// <summary>
        /// Add value.
        /// </summary>
		internal void AddValue(object value, object weight)
		{
			if (value == null || value == DBNull.Value) return;

            // count all values (don't count nulls)
            _cntAll++;

			// coerce value to double now (and ignore non-numeric values)
			var val = CoerceDouble(value);
			if (double.IsNaN(val)) 
                return;

            // coerce weight to double now
            double wgt = CoerceDouble(weight);
            // A missing or non-numeric weight counts as 1.
            if (double.IsNaN(wgt))
                wgt = 1.0;

			// count stats
			if (_cnt == 0)
			{
				_max = _min = val;
				_first = val;
			}
			if (val < _min) _min = val;
			if (val > _max) _max = val;
			_last = val;

			// calculate totals
            double v = wgt * val;
			_sum += v;
			// Each squared value is weighted once, giving the usual weighted variance.
			_sum2 += v * val;
            _cnt += wgt;
		}
        /// <summary>
        /// Add tally value.
        /// </summary>
        internal void AddTally(C1OlapTally value)
        {
            // A tally with no values keeps _min and _max at 0, so an empty side does not take part
            // in the Min, Max, First and Last merge.
            if (value._cnt == 0)
            {
                _cntAll += value._cntAll;
                return;
            }
            if (_cnt == 0)
            {
                _first = value._first;
                _max = value._max;
                _min = value._min;
            }
            _last = value._last;
            _sum +=  value._sum;
            _sum2 += value._sum2;
            _max = Math.Max(_max, value._max);
            _min = Math.Min(_min, value._min);
            _cnt += value._cnt;
            _cntAll += value._cntAll;
        }

		/// <summary>
		/// Gets the current value of the subtotal aggregate.
		/// </summary>
		public double GetAggregate(Subtotal aggregate)
		{
			switch (aggregate)
			{
				case Subtotal.First:
					return _first;
				case Subtotal.Last:
					return _last;
				case Subtotal.Sum:
					return _sum;
                case Subtotal.Count:
                    // Count includes values that are not numeric, while Average divides by the
                    // weight total.
                    return _cntAll;
				case Subtotal.Average:
					return (_cnt > 0) ? _sum /_cnt: 0.0;
				case Subtotal.Max:
					return _max;
				case Subtotal.Min:
					return _min;
				case Subtotal.VarP:
					if (_cnt > 1)
					{
                        var avg = _sum / _cnt;
						// Population variance as E[x²] − mean². For 2 and 4: 20/2 − 3² = 1.
						// Rounding can make the result slightly negative, so it is kept at 0 or more.
						return Math.Max(0, (_sum2 / _cnt) - (avg * avg));
					}
					return 0;
				case Subtotal.Var:
					// Sample variance scales by n/(n−1). For 2 and 4: 1·2/1 = 2.
					return (_cnt > 1) 
                        ? GetAggregate(Subtotal.VarP) * _cnt / (_cnt - 1)
                        : 0;
				case Subtotal.Std:
					// VarP is never negative, so this does not give NaN.
					return Math.Sqrt(GetAggregate(Subtotal.Var));
				case Subtotal.StdP:
					return Math.Sqrt(GetAggregate(Subtotal.VarP));
			}
			throw new ArgumentException("Bad function parameter on Tally.GetValue()");
		}
		#endregion

		#region ** static methods
        // Value types that can be coerced to double.
		internal static double CoerceDouble(object value)
		{
			if (value == null || value == DBNull.Value) 
                return double.NaN;
			if (value is double) return (double)value;
			if (value is int) return (int)value;
			if (value is uint) return (uint)value;
			if (value is short) return (short)value;
			if (value is ushort) return (ushort)value;
			if (value is long) return (long)value;
			if (value is ulong) return (ulong)value;
			if (value is decimal) return (double)(decimal)value;
			if (value is byte) return (byte)value;
			if (value is sbyte) return (sbyte)value;
            // Dates count as ticks, so Sum and Average of dates are in ticks.
            if (value is DateTime) return ((DateTime)value).Ticks;
            // Strings are never parsed, so numeric text is excluded from the sums.
            if (value is string) return double.NaN; // avoid parsing strings

            // non-double, not int, etc... try to convert to double
            double d;
            // Float is not listed, so it goes through ToString and TryParse in the current
            // culture.
            return double.TryParse(value.ToString(), out d) ? d : double.NaN;
		}
		#endregion
	}
}
