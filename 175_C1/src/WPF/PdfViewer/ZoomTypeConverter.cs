using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;
#if !WPF
using System.Windows.Markup;
#else
using System.Windows.Markup;
#endif

namespace C1.WPF.PdfViewer
{
    internal class ZoomTypeConverter : TypeConverter
    {
        private Dictionary<object, object> _cache = new Dictionary<object, object>();

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                PdfZoomConverter converter = new PdfZoomConverter();
                object result = converter.Convert(value, destinationType, null, null);
                if (result != null)
                {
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
                string valStr = value.ToString().Trim();
                object valOut;
                if (_cache.TryGetValue(valStr, out valOut))
                {
                    return valOut;
                }

                if (valStr.EndsWith("%"))
                {
                    valStr = valStr.Substring(0, valStr.Length - 1);
                }
                int zoomInteger;
                if (int.TryParse(valStr, NumberStyles.None, CultureInfo.InvariantCulture, out zoomInteger))
                {
                    return zoomInteger / 100d;
                }
            }
            return 1d;
        }
    }
}
