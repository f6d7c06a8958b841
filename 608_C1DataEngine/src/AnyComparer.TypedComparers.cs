using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
	/// <summary>
	/// Comparer for any[] types of columns
	/// </summary>
	internal class AnyComparer : IComparer<any[]>
	{
		/// <summary>
		/// Column types are captured once here so Compare can pick the field of each any item
		/// without looking at the columns again.
		/// </summary>
		private Type[] _types;

		/// <summary>
		/// Indexed by key position, with a null entry meaning that long column is compared by its
		/// raw value.
		/// </summary>
		private StringIndexComparer[] _comparers;

		/// <summary>
		/// AnyComparer
		/// </summary>
		/// <param name="columns">Columns with the same order as the array items</param>
		/// <param name="stringComparers"></param>
		public AnyComparer(ColumnImpl[] columns, StringIndexComparer[] stringComparers)
		{
			_types = new Type[columns.Length];
			_comparers = stringComparers;
			for (int i = 0; i < _types.Length; i++)
			{
				_types[i] = columns[i].Type;
			}
		}

		/// <summary>
		/// Compare two any[] objects where each item is the same type as in the constructor.
		/// This helps making this a fast algorithm.
		/// </summary>
		/// <param name="x">First any array</param>
		/// <param name="y">Second any array</param>
		/// <returns>Comparison between x and y where -1 is when x is less than y,
		/// 0 when x is equal to y and 1 when x is greater than y</returns>
		// ReSharper disable once InconsistentNaming
		public int Compare(any[] x, any[] y)
		{
			// The loop runs over x.Length, so x and y must be the same length and no longer than
			// the column list given to the constructor.
			for (int i = 0; i < x.Length; i++)
			{
				if (_types[i] == typeof(long))
				{
					// A long key column that has a string comparer holds string indexes, so order
					// comes from the comparer and not from the numeric value.
					if (_comparers[i] != null)
					{
						int cx = _comparers[i].Compare(x[i].longValue, y[i].longValue);
						if (cx != 0)
						{
							return cx;
						}
					}
					else
					{
						// Only the sign of the result is used here: 1 when x is greater, -1 when
						// it is smaller, and the loop moves on to the next key on a tie.
						if (x[i].longValue > y[i].longValue)
						{
							return 1;
						}
						if (x[i].longValue < y[i].longValue)
						{
							return -1;
						}
					}
				}
				else if (_types[i] == typeof(int))
				{
					if (x[i].intValue > y[i].intValue)
					{
						return 1;
					}
					if (x[i].intValue < y[i].intValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(short))
				{
					if (x[i].shortValue > y[i].shortValue)
					{
						return 1;
					}
					if (x[i].shortValue < y[i].shortValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(sbyte))
				{
					if (x[i].sbyteValue > y[i].sbyteValue)
					{
						return 1;
					}
					if (x[i].sbyteValue < y[i].sbyteValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(byte))
				{
					if (x[i].byteValue > y[i].byteValue)
					{
						return 1;
					}
					if (x[i].byteValue < y[i].byteValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(char))
				{
					if (x[i].charValue > y[i].charValue)
					{
						return 1;
					}
					if (x[i].charValue < y[i].charValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(double))
				{
					// Comparisons with NaN are false both ways, so a NaN key counts as equal here
					// and the next key column decides.
					if (x[i].doubleValue > y[i].doubleValue)
					{
						return 1;
					}
					if (x[i].doubleValue < y[i].doubleValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(float))
				{
					if (x[i].floatValue > y[i].floatValue)
					{
						return 1;
					}
					if (x[i].floatValue < y[i].floatValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(decimal))
				{
					if (x[i].decimalValue > y[i].decimalValue)
					{
						return 1;
					}
					if (x[i].decimalValue < y[i].decimalValue)
					{
						return -1;
					}
				}
			}

			// they are equal :-)
			return 0;
		}
	}
}
