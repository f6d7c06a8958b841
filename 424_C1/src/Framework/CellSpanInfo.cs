/*
 * Holds how many rows and columns a grid cell spans.
 */
namespace C1.Framework
{
    internal struct CellSpanInfo
    {
        internal int RowSpan;
        internal int ColSpan;
    }
}
