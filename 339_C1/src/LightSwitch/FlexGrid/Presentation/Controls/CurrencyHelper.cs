namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Finds the culture that formats a currency given by its ISO code (written from MoneyProperties, its
    /// caller): the first specific culture whose region uses that currency, as a writable copy.
    /// </summary>
    internal static class CurrencyHelper
    {
        public static CultureInfo CultureInfoFromCurrencyISO(string isoCurrencySymbol)
        {
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                if (culture.LCID == CultureInfo.InvariantCulture.LCID)
                {
                    continue;
                }
                RegionInfo region;
                try
                {
                    region = new RegionInfo(culture.Name);
                }
                catch (ArgumentException)
                {
                    continue;
                }
                if (string.Equals(region.ISOCurrencySymbol, isoCurrencySymbol, StringComparison.OrdinalIgnoreCase))
                {
                    return (CultureInfo)culture.Clone();
                }
            }
            // no region uses the code: the current culture's format with the code as the symbol
            CultureInfo info = (CultureInfo)CultureInfo.CurrentUICulture.Clone();
            info.NumberFormat.CurrencySymbol = isoCurrencySymbol;
            return info;
        }
    }
}
