/*
 * A one-way converter that turns values into text according to DataType. The converter parameter,
 * when it is a string, is the format. Numbers default to "n2", dates to "d", other types use
 * ToString, and null stays null. ConvertBack is not supported.
 */
using System;
using Windows.UI.Xaml.Data;

namespace C1.UWP.Core
{
    internal class C1ValueConverter : IValueConverter
    {
        public C1ValueConverter(C1DataType dataType)
        {
            DataType = dataType;
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public C1DataType DataType { get; private set; }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value != null)
            {
                // A parameter that is not a string becomes null, so the default format is used.
                string format = parameter as string;

                switch (DataType)
                {
                    case C1DataType.Number:
                        return FormatNumber(value, format);
                    case C1DataType.Date:
                        // Date conversion requires the value to be a DateTime; the cast is outside
                        // FormatDate's catch.
                        return FormatDate((DateTime)value, format);
                }
                return value.ToString();
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotSupportedException();
        }

        private string FormatDate(DateTime date, string format)
        {

            var dt = date;
            try
            {
                if (string.IsNullOrWhiteSpace(format))
                {
                    return dt.ToString("d");
                }
                else
                {
                    return dt.ToString(format);
                }
            }
            catch
            {
            }
            // Reached when the format string is invalid, giving the default DateTime text.
            return date.ToString();
        }

        private string FormatNumber(object number, string format)
        {
            if (string.IsNullOrWhiteSpace(format)) format = "n2";

            try
            {
                // Integer formats (d, x) need a long and all others need a double. Any boxed
                // number is converted to it, so 5 with "n2" gives "5.00".
                if (format[0] == 'd' || format[0] == 'x' || format[0] == 'D' || format[0] == 'X')
                {
                    // Convert.ToInt64 rounds fractional values, so 3.7 with "d" gives "4". 255
                    // with "x2" gives "ff", and with "X" gives "FF".
                    var longVal = System.Convert.ToInt64(number);
                    return longVal.ToString(format);
                }
                else
                {
                    var dblVal = System.Convert.ToDouble(number);
                    return dblVal.ToString(format);
                }
            }
            catch
            {
                // Values that cannot be converted, overflow a long, or meet an invalid format fall
                // back to their own ToString.
                return number.ToString();
            }
        }
    }
}
