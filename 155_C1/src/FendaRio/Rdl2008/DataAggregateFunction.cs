using System;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FenleVel.DataBinding;

namespace C1.FendaRio.Rdl2008
{
#pragma warning disable CS0618 // Type or member is obsolete
	/// <summary>
	/// Represents an abstract aggregate function.
	/// </summary>
	public abstract class DataAggregateFunction
	{
		/// <summary>
		/// Resets the function. For example, the sum function does a "sum = 0".
		/// </summary>
		public abstract void Reset();

		/// <summary>
		/// Iterates the value. Implement the function over this single value. For example, the sum function does "sum += v".
		/// </summary>
		/// <param name="v">Value to process.</param>
		public abstract void Iterate(object v);

		/// <summary>
		/// Finishes the computation and returns the result value.
		/// </summary>
		/// <returns>The value of the function.</returns>
		public abstract object Finish();

		/// <summary>
		/// Checks if the value is null.
		/// </summary>
		/// <param name="v"></param>
		/// <returns>true if value is null, false otherwise.</returns>
		static protected bool IsNull(object v)
		{
			return DatabindingUtils.IsNull(v);
		}

		/// <summary>
		/// Checks if the value is number.
		/// </summary>
		/// <param name="v"></param>
		/// <returns>true if value is number, false otherwise.</returns>
		static protected bool IsNumber(object v)
		{
			return C1.FenleVel.Utils.IsNumber(v);
		}

		/// <summary>
		/// Converts the value to number. Throws <see cref="ArgumentException"/> if value is not a number.
		/// </summary>
		/// <param name="v"></param>
		/// <returns>Number.</returns>
		static protected double AsNumber(object v)
		{
			return C1.FenleVel.Utils.AsNumber(v);
		}

		/// <summary>
		/// Gets the value when no data is present.
		/// </summary>
		/// <returns></returns>
		public virtual object GetEmptyValue()
		{
			return null;
		}
	}

	/// <summary>
	/// Implements the standard Sum aggregate function.
	/// <example>Returns the sum of the values.</example>
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public class SumAgg : DataAggregateFunction
	{
		double _value;

		/// <summary>
		/// See <see cref="DataAggregateFunction.Reset"/>.
		/// </summary>
		public override void Reset()
		{
			_value = 0;
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Iterate"/>.
		/// </summary>
		/// <param name="v"></param>
		public override void Iterate(object v)
		{
			if (!IsNull(v) &&
				 IsNumber(v))
			{
				// Null and non-numeric values are skipped, so an all-text column sums to 0.
				_value += AsNumber(v);
			}
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Finish"/>.
		/// </summary>
		/// <returns>Sum of the values.</returns>
		public override object Finish()
		{
			return _value;
		}
	}

	/// <summary>
	/// Implements the standard Average aggregate function.
	/// <example>Returns the average of the values.</example>
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public class AvgAgg : DataAggregateFunction
	{
		double _value;
		int _count;

		/// <summary>
		/// See <see cref="DataAggregateFunction.Reset"/>.
		/// </summary>
		public override void Reset()
		{
			_value = 0;
			_count = 0;
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Iterate"/>.
		/// </summary>
		/// <param name="v"></param>
		public override void Iterate(object v)
		{
			if (!IsNull(v) &&
				 IsNumber(v))
			{
				_count++;
				_value += AsNumber(v);
			}
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Finish"/>.
		/// </summary>
		/// <returns>Average of the values.</returns>
		public override object Finish()
		{
			// With no numeric values the average is null, not a division by zero; e.g. 2, 4 and
			// "x" give 3.
			if (_count != 0)
			{
				return _value / _count;
			}
			return null;
		}
	}

	/// <summary>
	/// Implements the standard Maximum aggregate function.
	/// <example>Returns the maximum of the values.</example>
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public class MaxAgg : DataAggregateFunction
	{
		object _value;

		/// <summary>
		/// See <see cref="DataAggregateFunction.Reset"/>.
		/// </summary>
		public override void Reset()
		{
			_value = null;
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Iterate"/>.
		/// </summary>
		/// <param name="v"></param>
		public override void Iterate(object v)
		{
			if (!IsNull(v))
			{
				// The first non-null value is taken as the starting maximum, so values of any
				// comparable type work, not only numbers.
				if (_value == null)
				{
					_value = v;
				}
				else if (C1.FenleVel.Utils.CompareObjects(v, _value) > 0)
				{
					_value = v;
				}
			}
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Finish"/>.
		/// </summary>
		/// <returns>Maximum of the values.</returns>
		public override object Finish()
		{
			return _value;
		}
	}

	/// <summary>
	/// Implements the standard Minimum aggregate function.
	/// <example>Returns the minimum of the values.</example>
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public class MinAgg : DataAggregateFunction
	{
		object _value;

		/// <summary>
		/// See <see cref="DataAggregateFunction.Reset"/>.
		/// </summary>
		public override void Reset()
		{
			_value = null;
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Iterate"/>.
		/// </summary>
		/// <param name="v"></param>
		public override void Iterate(object v)
		{
			if (!IsNull(v))
			{
				// Same pattern as MaxAgg: the first non-null value seeds the minimum.
				if (_value == null)
				{
					_value = v;
				}
				else if (C1.FenleVel.Utils.CompareObjects(v, _value) < 0)
				{
					_value = v;
				}
			}
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Finish"/>.
		/// </summary>
		/// <returns>Minimum of the values.</returns>
		public override object Finish()
		{
			return _value;
		}
	}

	/// <summary>
	/// Implements the standard Count aggregate function.
	/// <example>Returns the number of values.</example>
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public class CountAgg : DataAggregateFunction
	{
		int _count;

		/// <summary>
		/// See <see cref="DataAggregateFunction.Reset"/>.
		/// </summary>
		public override void Reset()
		{
			_count = 0;
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Iterate"/>.
		/// </summary>
		/// <param name="v"></param>
		public override void Iterate(object v)
		{
			// Counts any non-null value, numeric or not.
			if (!IsNull(v))
			{
				_count++;
			}
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Finish"/>.
		/// </summary>
		/// <returns>Number of values.</returns>
		public override object Finish()
		{
			return _count;
		}

		/// <summary>
		/// Gets the value when no data is present. In CountAgg's case return integer zero.
		/// </summary>
		/// <returns></returns>
		public override object GetEmptyValue()
		{
			return 0;
		}
	}

	/// <summary>
	/// Implements the standard CountDistinct aggregate function.
	/// <example>Returns the number of distinct values.</example>
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public class CountDistinctAgg : DataAggregateFunction
	{
		Dictionary<object, object> _processedValues;
		int _count;

		/// <summary>
		/// See <see cref="DataAggregateFunction.Reset"/>.
		/// </summary>
		public override void Reset()
		{
			_processedValues = new Dictionary<object, object>();
			_count = 0;
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Iterate"/>.
		/// </summary>
		/// <param name="v"></param>
		public override void Iterate(object v)
		{
			if (!IsNull(v))
			{
				// Equality follows the values' own Equals and GetHashCode, so 1 as int and 1 as
				// double count as two values.
				if (_processedValues.ContainsKey(v))
				{
					return;
				}
				_processedValues.Add(v, null);
				_count++;
			}
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Finish"/>.
		/// </summary>
		/// <returns>Number of distinct values.</returns>
		public override object Finish()
		{
			return _count;
		}

		/// <summary>
		/// Gets the value when no data is present. In CountDistinctAgg's case return integer zero.
		/// </summary>
		/// <returns></returns>
		public override object GetEmptyValue()
		{
			return 0;
		}
	}

	/// <summary>
	/// Base class for the variance and standard deviation aggregate functions.
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public abstract class VarStDevAgg : DataAggregateFunction
	{
		/// <summary>
		/// All values are kept because the mean must be known before squared deviations are summed,
		/// two passes in total.
		/// </summary>
		List<double> _values;

		/// <summary>
		/// See <see cref="DataAggregateFunction.Reset"/>.
		/// </summary>
		public override void Reset()
		{
			_values = new List<double>();
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Iterate"/>.
		/// </summary>
		/// <param name="v"></param>
		public override void Iterate(object v)
		{
			if (!IsNull(v) &&
				 IsNumber(v))
			{
				_values.Add(AsNumber(v));
			}
		}

		/// <summary>
		/// See <see cref="DataAggregateFunction.Finish"/>.
		/// </summary>
		/// <returns>The resulting value.</returns>
		public override object Finish()
		{
			if (_values.Count <= 0)
			{
				return null;
			}

			// E.g. 2, 4, 6: average 4, sumSquares 4+0+4 = 8; sample variance 8/2 = 4, population
			// 8/3.
			double average = 0;
			foreach (double d in _values)
			{
				average += d;
			}
			average /= _values.Count;

			double sumSquares = 0;
			foreach (double d in _values)
			{
				sumSquares += (d - average) * (d - average);
			}

			return this.Finish(average, sumSquares, _values.Count);
		}

		/// <summary>
		/// Called by <see cref="Finish"/>.
		/// </summary>
		/// <param name="average">Average value.</param>
		/// <param name="sumSquares">Sum of the squares.</param>
		/// <param name="valuesCount">Number of values.</param>
		/// <returns></returns>
		public abstract object Finish(double average, double sumSquares, int valuesCount);
	}

	/// <summary>
	/// Implements the standard StDev aggregate function.
	/// <example>Returns the sample standard deviation of a set of numerical data
	/// contained in a set of values.</example>
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public class StDevAgg : VarStDevAgg
	{
		/// <summary>
		///  See <see cref="VarStDevAgg.Finish(double, double, int)"/>.
		/// </summary>
		/// <param name="average">Ignored.</param>
		/// <param name="sumSquares"></param>
		/// <param name="valuesCount"></param>
		/// <returns></returns>
		public override object Finish(double average, double sumSquares, int valuesCount)
		{
			// Sample deviation divides by n-1, so fewer than two values has no result.
			if (valuesCount < 2)
			{
				return null;
			}
			return Math.Sqrt(sumSquares / (valuesCount - 1));
		}
	}

	/// <summary>
	/// Implements the standard StDevP aggregate function.
	/// <example>Returns the population standard deviation of a set of numerical data
	/// contained in a set of values.</example>
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public class StDevPAgg : VarStDevAgg
	{
		public override object Finish(double average, double sumSquares, int valuesCount)
		{
			// Finish already returned null for zero values, so valuesCount is at least 1 here.
			return Math.Sqrt(sumSquares / valuesCount);
		}
	}

	/// <summary>
	/// Implements the standard Var aggregate function.
	/// <example>Returns the sample variance of a set of numerical data contained in a set of values.</example>
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public class VarAgg : VarStDevAgg
	{
		/// <summary>
		///  See <see cref="VarStDevAgg.Finish(double, double, int)"/>.
		/// </summary>
		/// <param name="average">Ignored.</param>
		/// <param name="sumSquares"></param>
		/// <param name="valuesCount"></param>
		/// <returns></returns>
		public override object Finish(double average, double sumSquares, int valuesCount)
		{
			// Sample variance divides by n-1, so a single value gives null.
			if (valuesCount < 2)
			{
				return null;
			}
			return sumSquares / (valuesCount - 1);
		}
	}

	/// <summary>
	/// Implements the standard VarP aggregate function.
	/// <example>Returns the population variance of a set of numerical data contained in a set of values.</example>
	/// </summary>
	/// <seealso cref="DataAggregates">DataAggregates class.</seealso>
	public class VarPAgg : VarStDevAgg
	{
		public override object Finish(double average, double sumSquares, int valuesCount)
		{
			return sumSquares / (valuesCount);
		}
	}
#pragma warning restore CS0618 // Type or member is obsolete
}
