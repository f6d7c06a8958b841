/*
 * Accumulates data items for one aggregate function in a grid and computes the result on demand.
 * Tally adds one item to running totals chosen by the function, skipping null, DBNull and items
 * that do not coerce to a finite number. Value then derives the aggregate from those totals. Sum
 * and count are shared by several functions, so results hold when Tally and Value use the same
 * function. As a struct, a copy accumulates apart from the original.
 */
using System.Collections.Generic;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
	[System.Reflection.Obfuscation(Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal struct GridTally
	{
		private decimal _sum, _cnt;
		private decimal? _max, _min;
		private double _sum2;
		/// <summary>
		/// Distinct items for CountDistinct, kept by their string form.
		/// </summary>
		private HashSet<string> _values;

		private bool TryConvertToDecimal(object value, out decimal decimalValue)
		{
			double doubleValue = 0;
			return TryConvertToDecimal(value, out doubleValue, out decimalValue);
		}
			
		private bool TryConvertToDecimal(object value, out double doubleValue, out decimal decimalValue)
		{
			doubleValue = Types.CoerceDouble(value);
			decimalValue = 0;
			if (double.IsNaN(doubleValue) || double.IsInfinity(doubleValue))
				return false;
			// An explicit double-to-decimal conversion throws OverflowException for finite values
			// beyond decimal's range.
			decimalValue = (decimal)doubleValue;
			return true;
		}

		public void Tally(AggregateEnum function, object data)
		{
			if (data == null || data == System.DBNull.Value)
				return;
			double doubleValue;
			decimal decimalValue;
			switch (function)
			{
				case AggregateEnum.Sum:
					if (!TryConvertToDecimal(data, out decimalValue))
						return;
					_sum += decimalValue;
					break;
				case AggregateEnum.Count:
					++_cnt;
					break;
				case AggregateEnum.CountDistinct:
					if (_values == null)
						_values = new HashSet<string>();
					// Distinctness is by ToString, so items with the same text, such as 1 and "1",
					// count once.
					string value = data.ToString();
					if (!_values.Contains(value))
						_values.Add(value);
					break;
				case AggregateEnum.Average:
					if (!TryConvertToDecimal(data, out decimalValue))
						return;
					_sum += decimalValue;
					++_cnt;
					break;
				case AggregateEnum.Max:
					if (!TryConvertToDecimal(data, out decimalValue))
						return;
					// A null bound means nothing has been tallied yet, so the first value is taken
					// as is.
					if (!_max.HasValue || decimalValue > _max)
						_max = decimalValue;
					break;
				case AggregateEnum.Min:
					if (!TryConvertToDecimal(data, out decimalValue))
						return;
					if (!_min.HasValue || decimalValue < _min)
						_min = decimalValue;
					break;
				case AggregateEnum.Std:
				case AggregateEnum.Var:
				case AggregateEnum.StdPop:
				case AggregateEnum.VarPop:
					if (!TryConvertToDecimal(data, out doubleValue, out decimalValue))
						return;
					_sum += decimalValue;
					// Squares are summed as double, so the variance mixes double and decimal
					// precision.
					_sum2 += doubleValue * doubleValue;
					++_cnt;
					break;
			}
		}

		public decimal Value(AggregateEnum function)
		{
			switch (function)
			{
				case AggregateEnum.Sum:
					return _sum;
				case AggregateEnum.Count:
					return _cnt;
				case AggregateEnum.CountDistinct:
					return _values == null ? 0 : _values.Count;
				case AggregateEnum.Average:
					return _cnt == 0 ? 0 : _sum / _cnt;
				case AggregateEnum.Max:
					return _max == null ? 0 : _max.Value;
				case AggregateEnum.Min:
					return _min == null ? 0 : _min.Value;
				case AggregateEnum.VarPop:
					// Population variance is the mean of squares minus the squared mean. Example
					// 1, 2, 3: sum 6, sum2 14, cnt 3, avg 2, 14/3 - 4 ≈ 0.667; the clamp at 0
					// absorbs a small negative from rounding.
					if (_cnt <= 1)
						return 0;
					decimal avg = _sum / _cnt;
					return System.Math.Max(0m, (decimal)_sum2 / _cnt - avg * avg);
				case AggregateEnum.StdPop:
					if (_cnt <= 1)
						return 0;
					double varp = (double)Value(AggregateEnum.VarPop);
					return (decimal)System.Math.Sqrt(varp);
				case AggregateEnum.Var:
					if (_cnt <= 1)
						return 0;
					decimal varpop = Value(AggregateEnum.VarPop);
					// Sample variance rescales by n/(n-1): 0.667 * 3 / 2 = 1 for 1, 2, 3, so Std
					// is 1.
					return varpop * _cnt / (_cnt - 1);
				case AggregateEnum.Std:
					if (_cnt <= 1)
						return 0;
					double var = (double)Value(AggregateEnum.Var);
					return (decimal)System.Math.Sqrt(var);
			}
			// Functions not handled above yield 0.
			return 0;
		}
	}
}
