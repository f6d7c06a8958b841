// Written from its callers (C1OlapChart.ReadXml, C1OlapPrintDocument.ReadXml): reads the attributes of a saved view's
// element, each with the default that stands when the attribute is missing or unreadable.
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace C1.Win.Olap
{
    internal static class XmlHelper
    {
        // the enum value named by the attribute, or defaultValue
        public static object GetEnumAttribute(XmlReader xr, string name, Enum defaultValue)
        {
            string value = xr.GetAttribute(name);
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    return Enum.Parse(defaultValue.GetType(), value, true);
                }
                catch (ArgumentException)
                {
                }
            }
            return defaultValue;
        }

        // the attribute read as a boolean, or defaultValue
        public static bool GetBoolAttribute(XmlReader xr, string name, bool defaultValue)
        {
            bool result;
            string value = xr.GetAttribute(name);
            return value != null && bool.TryParse(value, out result) ? result : defaultValue;
        }

        // the attribute's text, or defaultValue when it is missing
        public static string GetStringAttribute(XmlReader xr, string name, string defaultValue)
        {
            return xr.GetAttribute(name) ?? defaultValue;
        }

        // the attribute read as an integer, or defaultValue
        public static int GetIntAttribute(XmlReader xr, string name, int defaultValue)
        {
            int result;
            string value = xr.GetAttribute(name);
            return value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        // the font saved as the attributes name + "Name", "Size" (invariant) and "Style" (C1OlapPrintDocument's
        // SaveHeaderFooter writes FontName, FontSize, FontStyle); what is missing is the print document's Arial 9
        public static Font GetFontAttribute(XmlReader xr, string name)
        {
            float size;
            string fontName = GetStringAttribute(xr, name + "Name", "Arial");
            string sizeText = xr.GetAttribute(name + "Size");
            if (sizeText == null || !float.TryParse(sizeText, NumberStyles.Float, CultureInfo.InvariantCulture, out size) || size <= 0)
                size = 9;
            FontStyle style = (FontStyle)GetEnumAttribute(xr, name + "Style", FontStyle.Regular);
            return new Font(fontName, size, style);
        }
    }
}
