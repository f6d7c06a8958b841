/*
 * Orders values with nulls placed first or last, then falls back to Comparer.Default, comparing
 * int arrays by their comma-joined text.
 */
namespace C1.Web.Mvc
{
using System;
using System.Collections;
using System.Collections.Generic;

internal class SupportNullsFistComparer<T> : IComparer<T>
{
    bool sortNullsFirst;
    public SupportNullsFistComparer(bool sortNullsFirst)
    {
        this.sortNullsFirst = sortNullsFirst;
    }
    public int Compare(T x, T y)
    {
        // With sortNullsFirst true, sortFirst is -1, so a null x returns -1 and ranks before any
        // value; two nulls reach Comparer.Default and compare equal.
        int sortFirst = sortNullsFirst ? -1 : 1;
        if (x != null && y == null)
            return -1 * sortFirst;
        else if (x == null && y != null)
            return 1 * sortFirst;

        if (x != null && y != null)
        {
            Type xType = x.GetType();
            Type yType = y.GetType();
            // Example: [1,2] against [1,10] compares "1,2" with "1,10" as strings, so [1,10] sorts
            // first.
            if (xType.IsArray && yType.IsArray && xType.GetElementType() == typeof(int) && yType.GetElementType() == typeof(int))
            {
                string xString = string.Join(",", (int[])(x as Array));
                string yString = string.Join(",", (int[])(y as Array));
                return Comparer.Default.Compare(xString, yString);
            }
        }
        return Comparer.Default.Compare(x, y); 
    }
}
}
