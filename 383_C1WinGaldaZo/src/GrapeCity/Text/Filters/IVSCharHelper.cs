#if !NO_FILTER
using System.Collections.Generic;

namespace C1.Win.GaldaZo.GrapeCity.Text.Filters
{
    internal static class IVSCharHelper
    {
        private static readonly Dictionary<int, int> IVD_Table;

        /// <summary>
        /// U+E0100 to U+E01EF
        /// </summary>
        private const int IVS_DECORATION_MIN = 0xE0100;

        /// <summary>
        /// up to U+E01EF
        /// </summary>
        private const int IVS_DECORATION_MAX = 0xE01EF;
    }
}
#endif
