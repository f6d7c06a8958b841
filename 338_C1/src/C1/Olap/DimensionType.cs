/*
 * Internal categories of dimension kinds, from Dimension and Measure through Currency.
 */
using System;

namespace C1.Olap
{
    internal enum DimensionType
    {
        Dimension,
        Measure,
        Kpi,
        NameSet,
        Attribute,
        Folder,
        Hierarchy,
        Date,
        Currency
    }
}
