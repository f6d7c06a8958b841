using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Compares brushes by color alone, so brushes of the same color count as equal.
    /// </summary>
    internal class SolidBrushComparer : IEqualityComparer<SolidBrush>
    {
        public bool Equals(SolidBrush x, SolidBrush y)
        {
            // two missing brushes are equal, one missing is not (joined from 090's copy; 374's exporter compares
            // every attribute of two styles as brushes)
            if (x == null && y == null)
                return true;
            if (x == null || y == null)
                return false;
            return x.Color == y.Color;
        }

        public int GetHashCode(SolidBrush obj)
        {
            // The hash is built from Color only, matching Equals.
            return new { obj.Color }.GetHashCode();
        }
    }
}
