using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.Chart.Palettes
{
	public class ExtendedPalette
	{
        #region Utility methods
        /// <summary>
        /// Creates brushes of the palette colors stored in clrs.
        /// </summary>
        /// <returns>A list of brushes.</returns>
        protected static List<Brush> CreateBrushes(IList<int> clrs)
        {
            int count = clrs.Count;
            List<Brush> bs = new List<Brush>(count);
            for (int i = 0; i < count; i++)
            {
                // Alpha is forced to 255, so any alpha bits in the stored value are ignored. For
                // example, 0x00FF0000 still gives opaque red.
                Color clr = Color.FromArgb(255, Color.FromArgb(clrs[i]));
                bs.Add(new SolidBrush(clr));
            }
            return bs;
        }
        /// <summary>
        /// Returns the brushes of the palette colors stored in clrs.
        /// A new brushes list is created and added into brushes dictionary, if the brushes for given palette type are not found.
        /// </summary>
        /// <returns>The list of brushes.</returns>
        protected static IList<Brush> GetBrushes(Dictionary<string, IList<int>> clrs, Dictionary<string, IList<Brush>> brushes, string key)
        {
            // Brushes are built once per key and cached in the given dictionary. A key missing
            // from clrs throws KeyNotFoundException, and a key cached as null is rebuilt.
            IList<Brush> bs;
            brushes.TryGetValue(key, out bs);
            if (bs == null)
            {
                bs = brushes[key] = CreateBrushes(clrs[key]);
            }
            return bs;
        }
        #endregion
    }
}
