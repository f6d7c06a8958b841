/*
 * Holds the money display settings read from an entity property's attributes and turns them into a
 * cached CultureInfo for formatting. Defaults apply first, then any matching attribute properties
 * override them. The CultureInfo property builds its culture once from these settings on first
 * access.
 */
namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    using System.Globalization;
    using Microsoft.LightSwitch.Model;
    
    public class MoneyProperties
    {
        private CultureInfo _info;

        public string CurrencySymbol { get; internal set; }

        public bool IsFormatted { get; internal set; }

        public bool IsGrouped { get; internal set; }

        public int? DecimalDigits { get; internal set; }

        public CurrencySymbolMode SymbolMode { get; internal set; }

        public MoneyProperties()
        {
            this.IsFormatted = true;
            this.IsGrouped = true;
            this.SymbolMode = CurrencySymbolMode.CurrencySymbol;
        }

        public MoneyProperties(IEntityPropertyDefinition d)
            : this()
        {
            foreach (var attribute in d.Attributes)
            {
                // Only the attribute with this class id is read. Its properties are matched by
                // name, and unrecognised names are ignored.
                if (attribute.Class.Id == "Microsoft.LightSwitch.Extensions:@MoneyProperties")
                {
                    Microsoft.LightSwitch.Model.Storage.Attribute att = (Microsoft.LightSwitch.Model.Storage.Attribute)attribute;
                    foreach (Microsoft.LightSwitch.Model.Storage.Property p in att.Properties)
                    {
                        // Both names write the same field, so whichever appears later wins.
                        if (p.Name == "IsoCurrencySymbol" || p.Name == "CurrencySymbol")
                        {
                            this.CurrencySymbol = p.Value;
                        }
                        else if (p.Name == "IsFormatted")
                        {
                            // Parse throws on text that is not a valid boolean, so a malformed
                            // attribute fails the constructor.
                            this.IsFormatted = System.Boolean.Parse(p.Value);
                        }
                        else if (p.Name == "IsGrouped")
                        {
                            this.IsGrouped = System.Boolean.Parse(p.Value);
                        }
                        else if (p.Name == "DecimalDigits")
                        {
                            this.DecimalDigits = System.Int32.Parse(p.Value);
                        }
                        else if (p.Name == "SymbolMode")
                        {
                            // Enum names are matched case-insensitively.
                            this.SymbolMode = (CurrencySymbolMode)System.Enum.Parse(typeof(CurrencySymbolMode), p.Value, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Can it be formatted
        /// </summary>
        /// <remarks>use to avoid to much processing when not needed</remarks>
        public bool CanFormat
        {
            get
            {
                return this.IsFormatted;
            }
        }

        public CultureInfo CultureInfo
        {
            get
            {
                // Built on first access and then cached. Settings changed after that first read do
                // not affect the returned culture.
                if (_info == null)
                {
                    if (this.SymbolMode == CurrencySymbolMode.ISOCurrencySymbol && !string.IsNullOrEmpty(this.CurrencySymbol))
                    {
                        // In ISO mode with a code present, the culture comes from the currency
                        // code. Otherwise the current UI culture is cloned, which gives a writable
                        // copy whose NumberFormat can be changed below.
                        _info = CurrencyHelper.CultureInfoFromCurrencyISO(this.CurrencySymbol);

                    }
                    else
                    {
                        _info = (CultureInfo)System.Globalization.CultureInfo.CurrentUICulture.Clone();
                    }

                    if (!this.IsGrouped)
                    {
                        // An empty group separator removes thousands grouping from currency
                        // output.
                        _info.NumberFormat.CurrencyGroupSeparator = string.Empty;
                    }

                    if (this.SymbolMode == CurrencySymbolMode.NoCurrencySymbol)
                    {
                        _info.NumberFormat.CurrencySymbol = string.Empty;
                    }
                    else if (this.SymbolMode == CurrencySymbolMode.CurrencySymbol && !string.IsNullOrEmpty(this.CurrencySymbol))
                    {
                        _info.NumberFormat.CurrencySymbol = this.CurrencySymbol;
                    }

                    if (this.DecimalDigits != null)
                    {
                        // With a symbol-first culture, DecimalDigits=3, grouping off and symbol
                        // "€", 1234.5m formatted with "C" gives "€1234.500".
                        _info.NumberFormat.CurrencyDecimalDigits = this.DecimalDigits.Value;
                    }
                }
                return _info;
            }
        }

    }
}
