/*
 * Holds one static map from strings to single characters, shared by the whole class.
 */
using System.Collections.Generic;

namespace C1.Silverlight.ReportViewer
{
    internal partial class AdobeGlyphList
    {
        /// <summary>
        /// Static, so every instance reads the same map.
        /// </summary>
        private static Dictionary<string, char> nameCharMap;
    }
}
