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
            return x.Color == y.Color;
        }

        public int GetHashCode(SolidBrush obj)
        {
            // The hash is built from Color only, matching Equals.
            return new { obj.Color }.GetHashCode();
        }
    }
}
