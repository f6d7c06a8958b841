/*
 * One cache entry: the built item, its source HTML and its RTL flag.
 */
using C1.Framework;
using C1.Framework.Html;

namespace C1.Win.GaldaZo
{
    internal class CachedItem
    {
        public ComboHtmlItem Item { get; set; }

        public bool IsDefaulItemRtlMode { get; set; }

        public string Html { get; set; }
    }
}
