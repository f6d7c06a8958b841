/*
 * Accumulates a running aggregate over a series of cell values for one AggregateEnum function and
 * reports it as a decimal. Tally is called once per value, and Value is read afterwards with the
 * same function. Sum, Average and the variance functions share _sum and _cnt, so using several
 * functions on one instance mixes their totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.BrateTra
{
	internal struct GridTally
	{
		private decimal _sum;

		private decimal _cnt;

		private decimal? _max;

		private decimal? _min;

		/// <summary>
		/// The running sum of squared values, kept as a double, used by the variance functions.
		/// </summary>
		private double _sum2;

		/// <summary>
		/// Created on the first CountDistinct value; null means no value has been seen yet.
		/// </summary>
		private HashSet<string> _values;

		private bool TryConvertToDecimal(object value, out decimal decimalValue)
		{
			double doubleValue = 0;
			return TryConvertToDecimal(value, out doubleValue, out decimalValue);
		}

		private bool TryConvertToDecimal(object value, out double doubleValue, out decimal decimalValue)
		{
			// A NaN or infinite result rejects the value, so the numeric functions skip it; a
			// finite double outside decimal's range makes the cast throw OverflowException.
			doubleValue = C1.Win.BrateTra.Util.Types.CoerceDouble(value);
			decimalValue = default(decimal);
            if (double.IsNaN(doubleValue) || double.IsInfinity(doubleValue))
            {
                return false;
            }
			decimalValue = (decimal)doubleValue;
			return true;
		}

		public void Tally(AggregateEnum function, object data)
		{
			// Null and DBNull values are ignored by every function, including Count.
			if (null != data && DBNull.Value != data)
			{
				switch (function)
				{
					case AggregateEnum.Count:
					_cnt++;
					break;

					case AggregateEnum.CountDistinct:
					{
						if (null == _values)
						{
							_values = new HashSet<string>();
						}
						// Distinct values are compared by their ToString text, so the integer 1
						// and the string "1" count only once.
						string key = data.ToString();
						if (!_values.Contains(key))
						{
							_values.Add(key);
						}
					}
					break;

					case AggregateEnum.Sum:
					{
						decimal value = 0;
						if (TryConvertToDecimal(data, out value))
						{
							_sum += value;
						}
					}
					break;

					case AggregateEnum.Average:
					{
						decimal value = 0;
						if (TryConvertToDecimal(data, out value))
						{
							_sum += value;
							_cnt++;
						}
					}
					break;

					case AggregateEnum.Max:
					{
						decimal value = 0;
						if (TryConvertToDecimal(data, out value) && (null == _max || (value > _max)))
						{
							_max = value;
						}
					}
					break;

					case AggregateEnum.Min:
					{
						decimal value = 0;
						if (TryConvertToDecimal(data, out value) && (null == _min || (value < _min)))
						{
							_min = value;
						}
					}
					break;

					case AggregateEnum.Var:
					case AggregateEnum.VarPop:
					case AggregateEnum.Std:
					case AggregateEnum.StdPop:
					{
						double doubleValue = 0;
						decimal decimalValue = 0;
						if (TryConvertToDecimal(data, out doubleValue, out decimalValue))
						{
							_sum += decimalValue;
							_sum2 += doubleValue * doubleValue;
							_cnt++;
						}
					}
					break;
				}
			}
		}

		public decimal Value(AggregateEnum function)
		{
			switch (function)
			{
				case AggregateEnum.Count:
				return _cnt;

				case AggregateEnum.CountDistinct:
				return null == _values ? 0 : _values.Count;

				case AggregateEnum.Sum:
				return _sum;

				case AggregateEnum.Average:
				return (_cnt != 0) ? (_sum / _cnt) : 0;

				case AggregateEnum.Max:
				// Max and Min return 0 when no numeric value was tallied.
				return _max == null ? 0 : _max.Value;

				case AggregateEnum.Min:
				return _min == null ? 0 : _min.Value;

					case AggregateEnum.VarPop:
					{
						// Fewer than two values give 0 for all four spread functions. For the
						// values 2 and 4: sum 6, squares 20, count 2 and mean 3, so VarPop = 10 -
						// 9 = 1, Var = 1*2/1 = 2, StdPop = 1 and Std is about 1.414.
						if (_cnt <= 1)
            {
							return 0;
            }

						decimal avg = _sum / _cnt;
            // The result is clamped at zero because rounding in the double sum of squares can make
            // the difference slightly negative.
            return Math.Max(0m, (decimal)_sum2 / (decimal)_cnt - avg * avg);
					}

					case AggregateEnum.StdPop:
					{
						if (_cnt <= 1)
            {
							return 0;
            }

            return (decimal)Math.Sqrt((double)Value(AggregateEnum.VarPop));
					}

					case AggregateEnum.Var:
					{
						if (_cnt <= 1)
            {
							return 0;
            }

            return Value(AggregateEnum.VarPop) * _cnt / (_cnt - 1);
					}

					case AggregateEnum.Std:
					{
						if (_cnt <= 1)
            {
							return 0;
            }

            return (decimal)Math.Sqrt((double)Value(AggregateEnum.Var));
					}

				default :
				return 0;
			}
		}
	}
}
