namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    /// <summary>
    /// Specifies the mode for currency when displaying or editing.
    /// </summary>
    public enum CurrencySymbolMode
    {
        /// <summary>
        /// Does not use currency symbol.
        /// </summary>
        NoCurrencySymbol,

        /// <summary>
        /// Uses current culture currency symbol.
        /// </summary>
        CurrencySymbol,

        /// <summary>
        /// Uses ISO currency symbol (USD, GBP, etc).
        /// </summary>
        ISOCurrencySymbol
    }
}
