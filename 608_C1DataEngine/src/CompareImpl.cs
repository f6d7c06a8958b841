/*
 * Supplies comparers over stored keys and whole rows. TableValueComparer orders long keys by the
 * strings they point to in a StringColumn, using that column's case sensitivity and culture, and
 * can treat one chosen key as a missing value. CompositeRowComparer walks two rows of any values
 * position by position and returns the first nonzero result. At each long position it hands the
 * keys to a TableValueComparer when one is supplied, and otherwise compares the keys as numbers.
 */
using System;
using System.Collections.Generic;
using C1.DataEngine;

/// <summary>
/// Performs a comparison of two long which are index keys to pool of string.
/// </summary>
class TableValueComparer : Comparer<long>
{
    /// <summary>
    /// The case and culture settings below are read from this column once, at construction.
    /// </summary>
    private StringColumn Table2;
    private bool CaseSensitive;
    private System.Globalization.CultureInfo Culture;
    private bool UseNullRow;
    private long NullRow;

    /// <summary>
    /// Initializes the comparer with the string column and the key of the missing value.
    /// </summary>
    /// <param name="pool">StringColumn reference.</param>
    /// <param name="allowNone">Whether the specified index key is treated as a missing value.</param>
    /// <param name="noneKey">Specified index key that always compares as the lowest value.</param>
    public TableValueComparer(StringColumn pool, bool allowNone, long noneKey)
    {
        Table2 = pool;
        CaseSensitive = pool.CaseSensitive;
        // A null culture on the column falls back to the invariant culture.
        Culture = pool.Culture ?? System.Globalization.CultureInfo.InvariantCulture;
        UseNullRow = allowNone;
        NullRow = noneKey;
    }

    public override int Compare(long x, long y)
    {
      
        // Equal keys return 0 without reading the pool, which also makes the missing key equal to
        // itself.
        if (x == y) return 0;

        string strX, strY;
        // A specific key compares as a missing value.
        if (UseNullRow && x == NullRow)
            strX = null;
        else
            strX = Table2.Read(x, out strX);
        if (UseNullRow && y == NullRow)
            strY = null;
        else
            strY = Table2.Read(y, out strY);

        // string.Compare puts null before any string and treats two nulls as equal, so the missing
        // key sorts first. ignoreCase is the inverse of the column's CaseSensitive flag.
        return string.Compare(strX, strY, !CaseSensitive, Culture);
    }
}

/// <summary>
/// Compares two rows of any values using the column types captured at construction.
/// </summary>
class CompositeRowComparer : IComparer<any[]>
{
    private Type[] ColumnTypes;
    private TableValueComparer[] Comparers;

    /// <summary>
    /// Entries of compares may be null, and a null entry makes that long column compare by raw key
    /// value.
    /// </summary>
    public CompositeRowComparer(ColumnImpl[] cols, TableValueComparer[] compares)
    {
        ColumnTypes = new Type[cols.Length];
        Comparers = compares;
        for (int i = 0; i < ColumnTypes.Length; i++)
        {
            ColumnTypes[i] = cols[i].Type;
        }
    }

    public int Compare(any[] x, any[] y)
    {
        // The loop length comes from x, so y, the types and the comparers must be at least that
        // long. Example: types int, double with x = 3, 1.5 and y = 3, 2.0 gives equal ints, then
        // 1.5 < 2.0, so -1.
        for (int i = 0; i < x.Length; i++)
        {
            if (ColumnTypes[i] == typeof(long))
            {
                    if (Comparers[i] != null)
                    {
                        int res = Comparers[i].Compare(x[i].longValue, y[i].longValue);
                        if (res != 0)
                            return res;
                    }
                    else
                    {
                        // Without a comparer the key is compared as a number.
                        if (x[i].longValue > y[i].longValue) return 1;
                        if (x[i].longValue < y[i].longValue) return -1;
                    }
            }
            else if (ColumnTypes[i] == typeof(int))
            {
                if (x[i].intValue > y[i].intValue) return 1;
                if (x[i].intValue < y[i].intValue) return -1;
            }
            else if (ColumnTypes[i] == typeof(short))
            {
                if (x[i].shortValue > y[i].shortValue) return 1;
                if (x[i].shortValue < y[i].shortValue) return -1;
            }
            else if (ColumnTypes[i] == typeof(sbyte))
            {
                if (x[i].sbyteValue > y[i].sbyteValue) return 1;
                if (x[i].sbyteValue < y[i].sbyteValue) return -1;
            }
            else if (ColumnTypes[i] == typeof(byte))
            {
                if (x[i].byteValue > y[i].byteValue) return 1;
                if (x[i].byteValue < y[i].byteValue) return -1;
            }
            else if (ColumnTypes[i] == typeof(char))
            {
                if (x[i].charValue > y[i].charValue) return 1;
                if (x[i].charValue < y[i].charValue) return -1;
            }
            else if (ColumnTypes[i] == typeof(double))
            {
                // For double and float, NaN is neither greater nor less, so it compares equal and
                // the next column decides.
                if (x[i].doubleValue > y[i].doubleValue) return 1;
                if (x[i].doubleValue < y[i].doubleValue) return -1;
            }
            else if (ColumnTypes[i] == typeof(float))
            {
                if (x[i].floatValue > y[i].floatValue) return 1;
                if (x[i].floatValue < y[i].floatValue) return -1;
            }
            else if (ColumnTypes[i] == typeof(decimal))
            {
                if (x[i].decimalValue > y[i].decimalValue) return 1;
                if (x[i].decimalValue < y[i].decimalValue) return -1;
            }
        }

        // Reached when every position is equal or has a type not listed above, which is skipped.
        return 0;
    }
}
