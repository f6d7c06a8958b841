/*
 * Caches style conversions so that each non-null source style is converted once by the supplied
 * delegate and later requests for an equal style reuse the stored result.
 */
using System;
using System.Collections.Generic;

namespace C1.Web.Api.Excel
{
    internal class CachedXLStyleConverter<TXLStyle, TCommonStyle>
    {
        internal TCommonStyle ConvertToCommonStyle(
            TXLStyle style, Func<TXLStyle, TCommonStyle> convert)
        {
            // A null style maps to default(TCommonStyle) and is never cached.
            if (style == null) return default(TCommonStyle);
            if (ConvertedStyles.ContainsKey(style)) return ConvertedStyles[style];
            TCommonStyle commonStyle = convert.Invoke(style);
            ConvertedStyles.Add(style, commonStyle);
            return commonStyle;
        }

        private Dictionary<TXLStyle, TCommonStyle> ConvertedStyles = new Dictionary<TXLStyle, TCommonStyle>();
    }
}
