using System;
using System.Linq;
using System.Text;
using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Encapsulates a map tile.
    /// </summary>
    public class TileItem {
        /// <summary>
        /// Gets the tile column in screen coordinates.
        /// </summary>
        public int Col { get; internal set; }
        /// <summary>
        /// Gets the tile row in screen coordinates.
        /// </summary>
        public int Row { get; internal set; }
        /// <summary>
        /// Gets the tile boundary.
        /// </summary>
        public Rect Bounds { get; internal set; }
        /// <summary>
        /// Gets the tile zoom level.
        /// </summary>
        public int ZoomLevel { get; internal set; }
        /// <summary>
        /// Gets the tile URL address.
        /// </summary>
        public string Uri { get; internal set; }
        /// <summary>
        /// Gets the tile image.
        /// </summary>
        public object Image { get; internal set; }

        /// <summary>
        /// This method is called by the shell to convert the tile coordinates to world coordinates.
        /// </summary>
        /// <returns>The <see cref="Point"/> in world coordinates that contains the <see cref="C1.FlexMap.TileItem.Row"/> and
        /// the <see cref="C1.FlexMap.TileItem.Col"/> tile item.</returns>
        public Point ToWorldPos() {
            // Tile centre to longitude and latitude by the inverse Web Mercator formula. Example:
            // zoom 1, col 0, row 0 gives lng -90 and lat about 66.5.
            float scale = (float)(1 << ZoomLevel);
            double lng = (Col + 0.5) / scale * 360 - 180;
            double n = Math.PI - 2 * Math.PI * (Row + 0.5) / scale;
            // 0.5*(e^n - e^-n) is sinh(n).
            double lat = (180 / Math.PI * Math.Atan(0.5 * (Math.Exp(n) - Math.Exp(-n))));
            return new Point(lng, lat);
        }

        /// <summary>
        /// This method is called by the shell to get the quadkey of the tile item.
        /// </summary>
        /// <returns>The <see cref="System.String"/> representation of the quadkey. The quadkey is a 
        /// string containing the quadtree location code of the tile item.</returns>
        public string ToQuadKey()
        {
            StringBuilder tileXYZ = new StringBuilder();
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
                tileXYZ.Append(digit);
            }
            return tileXYZ.ToString();
        }
    }
}
