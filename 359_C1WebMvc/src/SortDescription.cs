/*
 * Holds one sort key for the collection view: property, direction, null placement, and an optional
 * converter applied to each value before comparison.
 */
namespace C1.Web.Mvc
{
using System;

public class SortDescription
{
    internal Func<object, object> SortConverter { get; set; }

    public bool SortNullsFirst { get; set; }

    public CollectionViewSortNulls SortNulls { get; set; }

    private void Initialize()
    {
    }

    public bool Ascending
    {
        get;
        set;
    }

    public string Property
    {
        get;
        set;
    }
}
}
