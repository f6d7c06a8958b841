/*
 * Orders rows held as any[] arrays column by column: the first column whose values differ decides
 * the result. The column type, taken from the ColumnImpl array at construction, picks which field
 * of each any is compared. Int64 columns that have a non-null StringIndexComparer are compared
 * through it instead of numerically.
 */
using System;
using System.Collections.Generic;
using C1.DataEngine;

namespace C1.DataEngine
{
	partial class AnyComparer : IComparer<any[]>
    {
		/// <summary>
		/// Both arrays are indexed by column position, so stringComparers needs an entry, possibly
		/// null, for every column.
		/// </summary>
		public AnyComparer(ColumnImpl[] columns, StringIndexComparer[] stringComparers)
        {
			_types = new Type[columns.Length];
			_comparers = stringComparers;
			for (int i = 0; i < _types.Length; i++)
				_types[i] = columns[i].Type;
		}

		#region IComparer<any[]> Members

		public int Compare(any[] x, any[] y)
		{
			// The loop runs over x.Length, so rows must not be longer than the column list.
			// Example with two Int32 columns: x = {1, 5} and y = {1, 3} tie on the first column
			// and return 1 on the second.
			for (int i = 0; i < x.Length; i++)
			{
				if (_types[i] == typeof(Int64))
				{
					if (_comparers[i] != null)
					{
						int result = _comparers[i].Compare(x[i].longValue, y[i].longValue);
						if (result != 0)
							return result;
					}
					else
					{
						if (x[i].longValue > y[i].longValue)
							return 1;
						if (x[i].longValue < y[i].longValue)
							return -1;
					}
				}
				else if (_types[i] == typeof(Int32))
				{
					if (x[i].intValue > y[i].intValue)
						return 1;
					if (x[i].intValue < y[i].intValue)
						return -1;
				}
				else if (_types[i] == typeof(Int16))
				{
					if (x[i].shortValue > y[i].shortValue)
						return 1;
					if (x[i].shortValue < y[i].shortValue)
						return -1;
				}
				else if (_types[i] == typeof(SByte))
				{
					if (x[i].sbyteValue > y[i].sbyteValue)
						return 1;
					if (x[i].sbyteValue < y[i].sbyteValue)
						return -1;
				}
				else if (_types[i] == typeof(Byte))
				{
					if (x[i].byteValue > y[i].byteValue)
						return 1;
					if (x[i].byteValue < y[i].byteValue)
						return -1;
				}
				else if (_types[i] == typeof(Char))
				{
					if (x[i].charValue > y[i].charValue)
						return 1;
					if (x[i].charValue < y[i].charValue)
						return -1;
				}
				else if (_types[i] == typeof(Double))
				{
					// A NaN on either side fails both tests, so it counts as equal here and the
					// next column decides.
					if (x[i].doubleValue > y[i].doubleValue)
						return 1;
					if (x[i].doubleValue < y[i].doubleValue)
						return -1;
				}
				else if (_types[i] == typeof(Single))
				{
					if (x[i].floatValue > y[i].floatValue)
						return 1;
					if (x[i].floatValue < y[i].floatValue)
						return -1;
				}
				else if (_types[i] == typeof(Decimal))
				{
					if (x[i].decimalValue > y[i].decimalValue)
						return 1;
					if (x[i].decimalValue < y[i].decimalValue)
						return -1;
				}
			}

			// Reached when every column ties. A column whose type matches none of the branches is
			// skipped and so also counts as a tie.
			return 0;
		}

		#endregion
    }
}
