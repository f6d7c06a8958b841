/*
 * Shows decimal values as currency text and parses edited text back into decimal or nullable
 * decimal, using the culture the binding supplies.
 */
namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class MoneyColumnConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Decimal)
            {
                // Formats with "C" and the binding culture's NumberFormat, so the currency symbol,
                // separators and decimal digits all come from that culture.
                return ((decimal)value).ToString("C", culture.NumberFormat);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            string sValue = value.ToString();
            if (targetType.Equals(typeof(decimal)))
            {
                // NumberStyles.Any accepts currency symbols, group separators and parentheses.
                // Under en-US, "$1,234.50" parses to 1234.50, while blank text gives 0. Text that
                // cannot be parsed throws.
                return string.IsNullOrWhiteSpace(sValue)  ? new Decimal(0) :  Decimal.Parse(sValue, System.Globalization.NumberStyles.Any, culture.NumberFormat);
            }
            else if (targetType.Equals(typeof(Nullable<decimal>)))
            {
                // For a nullable target, blank text becomes null instead of 0.
                return string.IsNullOrWhiteSpace(sValue) ? new Nullable<Decimal>() : Decimal.Parse(sValue, System.Globalization.NumberStyles.Any, culture.NumberFormat);
            }
            return value;
        }
    }
}
