// Written from the caller (Layout's default paper size asks the report culture's locale for its paper size and
// country through GetLocaleInfoEx): the two locale values that caller reads, from .NET's culture data (the
// report runs where Windows' NLS API is absent, on Mono too). 266's C1.Util.Win.Win32 is internal to its assembly.
using System.Globalization;
using System.Text;

namespace C1.Win.FlexReport
{
    internal static class Win32
    {
        const uint LOCALE_SABBREVCTRYNAME = 0x7;
        const uint LOCALE_IPAPERSIZE = 0x100A;

        /// <summary>
        /// Writes the locale's value into the buffer and returns its length with the terminator, or 0 when the locale
        /// or the value is unknown: the paper size ("1" letter for the United States and Canada and the other
        /// non-metric regions, else "9" A4) and the country's three-letter Windows abbreviation.
        /// </summary>
        public static int GetLocaleInfoEx(string localeName, uint lcType, StringBuilder buffer, int size)
        {
            RegionInfo region;
            try
            {
                var culture = string.IsNullOrEmpty(localeName) ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo(localeName);
                if (culture.IsNeutralCulture || culture.Name.Length == 0)
                    return 0;
                region = new RegionInfo(culture.Name);
            }
            catch (System.ArgumentException)
            {
                return 0;
            }
            string value;
            switch (lcType)
            {
                case LOCALE_IPAPERSIZE: value = region.IsMetric ? "9" : "1"; break;
                case LOCALE_SABBREVCTRYNAME: value = region.ThreeLetterWindowsRegionName; break;
                default: return 0;
            }
            if (value.Length + 1 > size)
                return 0;
            buffer.Clear().Append(value);
            return value.Length + 1;
        }
    }
}
