/*
 * Describes one map tile by column, row and zoom level, along with the screen rectangle, URI and
 * image it was rendered with, and converts its grid position to a geographic point or a quadkey
 * string.
 */
using C1.Win.Interop;
using System;
using System.Text;

namespace C1.FlexMap
{
    public class TileItem
    {
        public int Col { get; internal set;}
        public int Row { get; internal set; }

        public Rect Bounds { get; internal set; }

        public int ZoomLevel { get; internal set; }

        public string Uri { get; internal set; }

        public object Image { get; internal set; }

        public Point ToWorldPos()
        {
            // ns is the number of tiles per axis, 2^ZoomLevel; adding 0.5 to Col and Row takes the
            // tile's centre, so zoom 1, Col 0 gives longitude 0.5/2*360-180 = -90.
            float ns = 1 << ZoomLevel;
            double lon = (Col + 0.5) / ns * 360.0 - 180.0;
            double n = Math.PI - ((2.0 * Math.PI * (Row + 0.5)) / ns);
            // 0.5*(e^n - e^-n) is sinh(n), so this is the inverse Mercator latitude atan(sinh(n));
            // lower row numbers give more northern latitudes.
            double lat = 180.0 / Math.PI * Math.Atan(0.5 * (Math.Exp(n) - Math.Exp(-n)));
            return new Point(lon, lat);
        }

        public string ToQuadKey()
        {
            var builder = new StringBuilder();
            // Walks the bits from ZoomLevel-1 down to 0, one digit per level: Col's bit adds 1 and
            // Row's bit adds 2, so zoom 2, Col 3, Row 1 gives "13", and zoom 0 gives an empty
            // string.
            for (int i = ZoomLevel; i > 0; i--)
            {
                char digit = '0';
                int mask = 1 << (i - 1);
                if ((Col & mask) != 0)
                {
                    digit++;
                }
                if ((Row & mask) != 0)
                {
                    digit++;
                    digit++;
                }
                builder.Append(digit);
            }
            return builder.ToString();
        }
    }
}
