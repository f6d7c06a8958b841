/*
 * Orders row keys for sorting and indexing. StringIndexComparer treats each long key as a
 * reference into a StringColumn. It reads both strings and compares them using the column's case
 * and culture settings, turning the null marker into a null string. AnyComparer compares composite
 * keys held as arrays of any, one column at a time. For long columns that have a string comparer
 * it uses that comparer, so string columns sort by text rather than by key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization.Json;

using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    internal partial class StringIndexComparer : Comparer<long>
    {
        /// <summary>
        /// Case sensitivity and culture are copied from the column once, so each Compare call
        /// reuses them. A column with no culture uses the invariant culture.
        /// </summary>
        public StringIndexComparer(StringColumn column, bool allowNull, long nullValue)
        {
            this._column = column;
            this._caseSensitive = column.CaseSensitive;
            this._culture = column.Culture ?? CultureInfo.InvariantCulture;
            _allowNull = allowNull;
            _nullValue = nullValue;
        }

        public override int Compare(long x, long y)
        {
            // Equal keys refer to the same stored value, so they tie without reading the column.
            // This also makes two null markers equal.
            if (x == y)
                return 0;

            String xVal, yVal;
            // When nulls are allowed, the null marker is never read from the column. It becomes a
            // null string, which string.Compare orders before any non-null string.
            xVal = (_allowNull && x == _nullValue) ? null : _column.Read(x, out xVal);
            yVal = (_allowNull && y == _nullValue) ? null : _column.Read(y, out yVal);

            return string.Compare(xVal, yVal, !_caseSensitive, _culture);
        }
    }

    internal partial class AnyComparer : IComparer<any[]>
    {
        /// <summary>
        /// Positions in columns and stringComparers match positions in the compared keys. A null
        /// comparer entry means that long column is compared as a plain number.
        /// </summary>
        public AnyComparer(ColumnImpl[] columns, StringIndexComparer[] stringComparers)
        {
            _types = new Type[columns.Length];

            _comparers = stringComparers;

            for (var i = 0; i < _types.Length; i++)
            {
                _types[i] = columns[i].Type;
            }
        }
        /// <summary>
        /// Keys are compared lexicographically, and the first column that differs decides. For keys
        /// (1, 5) and (1, 7), column 0 ties and column 1 returns -1. Columns of a type not listed
        /// below add nothing to the result.
        /// </summary>
        public int Compare(any[] x, any[] y)
        {
            for (var i = 0; i < x.Length; i++)
            {
                if (_types[i] == typeof(long))
                {
                    if (_comparers[i] != null)
                    {
                        var compResult = _comparers[i].Compare(x[i].longValue, y[i].longValue);
                        if (compResult != 0)
                            return compResult;
                    }
                    else
                    {
                        if (x[i].longValue > y[i].longValue)
                            return 1;
                        if (x[i].longValue < y[i].longValue)
                            return -1;
                    }
                }
                else if (_types[i] == typeof(int))
                {
                    if (x[i].intValue > y[i].intValue)
                        return 1;
                    if (x[i].intValue < y[i].intValue)
                        return -1;
                }
                else if (_types[i] == typeof(short))
                {
                    if (x[i].shortValue > y[i].shortValue)
                        return 1;
                    if (x[i].shortValue < y[i].shortValue)
                        return -1;
                }
                else if (_types[i] == typeof(sbyte))
                {
                    if (x[i].sbyteValue > y[i].sbyteValue)
                        return 1;
                    if (x[i].sbyteValue < y[i].sbyteValue)
                        return -1;
                }
                else if (_types[i] == typeof(byte))
                {
                    if (x[i].byteValue > y[i].byteValue)
                        return 1;
                    if (x[i].byteValue < y[i].byteValue)
                        return -1;
                }
                else if (_types[i] == typeof(char))
                {
                    if (x[i].charValue > y[i].charValue)
                        return 1;
                    if (x[i].charValue < y[i].charValue)
                        return -1;
                }
                else if (_types[i] == typeof(double))
                {
                    // A NaN value makes both comparisons false, so it ties with any other value in
                    // this column.
                    if (x[i].doubleValue > y[i].doubleValue)
                        return 1;
                    if (x[i].doubleValue < y[i].doubleValue)
                        return -1;
                }
                else if (_types[i] == typeof(float))
                {
                    if (x[i].floatValue > y[i].floatValue)
                        return 1;
                    if (x[i].floatValue < y[i].floatValue)
                        return -1;
                }
                else if (_types[i] == typeof(decimal))
                {
                    if (x[i].decimalValue > y[i].decimalValue)
                        return 1;
                    if (x[i].decimalValue < y[i].decimalValue)
                        return -1;
                }
            }
            // Every column tied, so the keys are equal.
            return 0;
        }
    }
}
