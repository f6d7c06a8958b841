/*
 * Holds the values for drawing a diamond: two horizontal and two vertical measures, padding and
 * color.
 */
using System.Drawing;

namespace C1.Win.CalviNix
{
    internal struct DiamondInfo
    {
        internal int Horz1;
        internal int Horz2;
        internal int Vert1;
        internal int Vert2;
        internal int Padding;
        internal Color Color;
    }
}
