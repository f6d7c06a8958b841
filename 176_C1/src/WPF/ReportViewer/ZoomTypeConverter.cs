/*
 * Converts between the zoom combo's items (zoom factors or view modes) and the strings shown in
 * its editable text. ConvertTo formats an item through ZoomConverter and remembers each produced
 * string together with its item, so ConvertFrom can map shown text back to that exact item. Any
 * other text is parsed as a whole-number percentage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Globalization;

namespace C1.WPF.ReportViewer
{
    internal class ZoomTypeConverter : TypeConverter
    {
        /// <summary>
        /// Maps each converted result back to the item it came from. Entries are added on every
        /// successful ConvertTo and are never removed.
        /// </summary>
        private Dictionary<object, object> _cache = new Dictionary<object, object>();

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                ZoomConverter zoomConverter = new ZoomConverter();
                var result = zoomConverter.Convert(value, destinationType, null, null);
                if (result != null)
                {
                    // A later item that produces the same result replaces the earlier mapping.
                    _cache[result] = value;
                    return result;
                }                
            }
            return null;
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
            {
                string str = value.ToString().Trim();
                object result;
                // A hit occurs when the trimmed text equals a string that ConvertTo produced, and
                // it returns the original item, such as a ViewMode value.
                if (_cache.TryGetValue(str, out result))
                {
                    return result;
                }

                if (str.EndsWith("%"))
                {
                    str = str.Substring(0, str.Length - 1);
                }
                
                int zoom;
                // NumberStyles.None accepts digits only, with no sign, spaces, separators or
                // decimal point. For example, "150%" becomes 150 and returns 1.5, while "12.5%"
                // fails to parse.
                if (int.TryParse(str, NumberStyles.None, CultureInfo.InvariantCulture, out zoom))
                {
                    return 1.0 * zoom / 100;
                }
            }
            // Null or unparsable input falls back to a zoom of 1.0.
            return 1.0;
        }
    }
}
