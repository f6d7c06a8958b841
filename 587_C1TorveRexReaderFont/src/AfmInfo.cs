/*
 * Declares a static string-keyed AfmInfo table and a per-instance font name.
 */
using System.Collections.Generic;

namespace C1.TorveRex.Reader.Font
{
    internal partial class AfmInfo
    {
        private static Dictionary<string, AfmInfo> s_Infos;
        private string _fontName;
    }
}
