using System;
using System.ComponentModel;

namespace C1.FlexPivot.Internal
{
	/// <summary>
	/// Tally object, stores data for aggregate functions.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1FlexPivotTally
	{
		private double _sum;
		private double _sum2;
		private double _max;
		private double _min;
		private double _first;
		private double _last;
		private double _cnt;
		private double _cntAll;

		/// <summary>
		/// Method to calculate weight of data.
		/// </summary>
		/// <param name="value">Raw data.</param>
		public void AddValue(object value)
		{
			if (value == null || value == DBNull.Value)
			{
				return;
			}
			AddValue(value, 1);
		}

		/// <summary>
		/// Method to calculate weight of data.
		/// </summary>
		/// <param name="value">Raw data.</param>
		/// <param name="weight">The weight of data.</param>
		public void AddValue(object value, object weight)
		{
			if (value == null || value == DBNull.Value)
			{
				return;
			}
			// Every non-null value is counted, even one that cannot be converted, so Count can be
			// larger than the weighted count used by Average.
			_cntAll++;
			double d_value = CoerceDouble(value);
			if (double.IsNaN(d_value))
			{
				return;
			}

			double d_weight = CoerceDouble(weight);
			// A weight that cannot be converted, or is null, counts as 1.
			if (double.IsNaN(d_weight))
			{
				d_weight = 1;
			}

			// The first accepted value seeds min, max and first so that zero-initialised fields do
			// not leak in.
			if (_cnt == 0)
			{
				_max = _min = d_value;
				_first = d_value;
			}

			if (d_value < _min)
			{
				_min = d_value;
			}
			if (d_value > _max)
			{
				_max = d_value;
			}
			_last = d_value;

			// Weighted sums: e.g. value 3 with weight 2 adds 6 to the sum, 18 to the sum of
			// squares and 2 to the count.
			double d_value_2 = d_weight * d_value;
			_sum += d_value_2;
			_sum2 += d_value_2 * d_value;
			_cnt += d_weight;
		}

		/// <summary>
		/// Method to calculate weight of data.
		/// </summary>
		/// <param name="value">Raw data.</param>
		public void AddTally(C1FlexPivotTally value)
		{
			// An empty side keeps _min and _max at 0, so it does not take part in the Min, Max,
			// First and Last merge; a still-empty tally takes the other's values.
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
			_sum += value._sum;
			_sum2 += value._sum2;
			_max = Math.Max(_max, value._max);
			_min = Math.Min(_min, value._min);
			_cnt += value._cnt;
			_cntAll += value._cntAll;
		}

		/// <summary>
		/// To calculate the data after the weight.
		/// </summary>
		/// <param name="aggregate"><list type="Sum">Enumeration type of calculation.</list></param>
		/// <returns>Calculate data by Subtotal.</returns>
		public double GetAggregate(Subtotal aggregate)
		{
			switch (aggregate)
			{
				case Subtotal.First: return _first;
				case Subtotal.Last: return _last;
				case Subtotal.Sum: return _sum;
				// Count is the number of non-null inputs, not the sum of weights.
				case Subtotal.Count: return _cntAll;
				case Subtotal.Average: return (_cnt > 0) ? _sum / _cnt : 0;
				case Subtotal.Max: return _max;
				case Subtotal.Min: return _min;
				case Subtotal.VarP:
					if (_cnt > 1)
					{
						// Population variance equals the mean of the squares minus the square of
						// the mean, e.g. values 1 and 3 give 5 - 4 = 1.
						// Rounding can make the result slightly negative, so it is kept at 0 or more.
						double sum = _sum / _cnt;
						return Math.Max(0, _sum2 / _cnt - sum * sum);
					}
					return 0;
				case Subtotal.Var:
					if (_cnt > 1)
					{
						// The sample variance scales by n/(n-1); for 1 and 3 this gives 1 * 2 / 1
						// = 2.
						return GetAggregate(Subtotal.VarP) * _cnt / (_cnt - 1);
					}
					return 0;
				case Subtotal.Std:
					return Math.Sqrt(GetAggregate(Subtotal.Var));
				case Subtotal.StdP:
					return Math.Sqrt(GetAggregate(Subtotal.VarP));
				default:
					throw new ArgumentException("Bad function parameter on Tally.GetValue()");
			}
		}

		/// <summary>
		/// Converts a given value according to its type. For a DateTime value, <see cref="DateTime.Ticks"/> is used.
		/// </summary>
		/// <param name="value">A raw value of any known basic type.</param>
		/// <returns>On failure, <see cref="Double.NaN"/>. Otherwise, a double value suitable for aggregation within a <see cref="C1FlexPivotTally"/>.</returns>
		internal static double CoerceDouble(object value)
		{
			if (value == null || value == DBNull.Value)
			{
				return double.NaN;
			}
			else if (value is double)
			{
				return (double)value;
			}
			else if (value is int)
			{
				return (int)value;
			}
			else if (value is uint)
			{
				return (uint)value;
			}
			else if (value is short)
			{
				return (short)value;
			}
			else if (value is ushort)
			{
				return (ushort)value;
			}
			else if (value is long)
			{
				return (long)value;
			}
			else if (value is ulong)
			{
				return (ulong)value;
			}
			else if (value is decimal)
			{
				return (double)(decimal)value;
			}
			else if (value is byte)
			{
				return (byte)value;
			}
			else if (value is sbyte)
			{
				return (sbyte)value;
			}
			else if (value is DateTime)
			{
				// Dates are turned into ticks so they can be averaged or compared as numbers.
				return ((DateTime)value).Ticks;
			}
			else if (value is string)
			{
				return double.NaN;
			}
			double dValue;
			if (!double.TryParse(value.ToString(), out dValue))
			{
				return double.NaN;
			}
			return dValue;
		}
	}
}
