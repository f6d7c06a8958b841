/*
 * Accumulates sum, count, min, max and sum of squares as values are passed to Add one at a time,
 * and GetResult derives average, variance and standard deviation from these totals on request.
 */
using System;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Computes running aggregates over a set of values.
	/// </summary>
	internal struct AggregateAccumulator
	{
		private decimal _s;
		private decimal _n;
		private decimal _c;
		private decimal _max;
		private decimal _min;
		private double _v;

		public void Add(object value)
		{
            if (value == null || value is DBNull)
                return;
			// Count includes values that convert to NaN, but _n, which Average and the variance
			// cases divide by, counts only the numeric ones.
			_c++;

			double d = C1.Win.BrateTra.Util.GridValues.ToDouble(value);
			if (double.IsNaN(d))
				return;

			decimal o = (decimal)d;
			if (_n == 0)
			{
				_min = _max = o;
			}

			_n++;
			_s += o;
			_v += d * d;
			if (o < _min)
			{
				_min = o;
			}

			if (o > _max)
			{
				_max = o;
			}
		}

		public decimal GetResult(AggregateEnum flags)
		{
			switch (flags)
			{
				case AggregateEnum.Sum:
					return _s;

				case AggregateEnum.Count:
					return _c;

				case AggregateEnum.Average:
					return _n != 0 ? _s / _n : 0;

				case AggregateEnum.Max:
					return _max;

				case AggregateEnum.Min:
					return _min;

				case AggregateEnum.VarPop: // variance
					if (_n <= 1)
						return 0;
					decimal average = _s/_n;
					// Population variance is the mean of squares minus the squared mean; for 1, 2,
					// 3 that is 14/3 − 4 ≈ 0.667, and Var scales it by 3/2 to 1.
					return (decimal)(_v/(double)_n - (double)(average*average));

				case AggregateEnum.StdPop:
					if (_n <= 1)
						return 0;
					return (decimal)Math.Sqrt((double)GetResult(AggregateEnum.VarPop));
				
				case AggregateEnum.Var:
					if (_n <= 1)
						return 0;
					return GetResult(AggregateEnum.VarPop)*_n/(_n - 1);

				case AggregateEnum.Std:
					if (_n <= 1)
						return 0;
					return (decimal)Math.Sqrt((double)GetResult(AggregateEnum.Var));

				default:
					return 0;
			}
		}
	}
}
