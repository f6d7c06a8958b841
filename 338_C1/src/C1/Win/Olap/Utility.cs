/*
 * Reads typed values from attributes of an XmlReader's current element, returning the caller's
 * default when the attribute is absent, and builds a Font from three such attributes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
namespace C1.Win.Olap {
    internal static class XmlAttributeReader {
        internal static string ReadStringAttribute(XmlReader reader, string name, string defaultValue) {
            string s = reader.GetAttribute(name);
            if (s == null) {
                return defaultValue;
            }
            return s;
        }
        internal static bool ReadBoolAttribute(XmlReader reader, string name, bool defaultValue) {
            string s = reader.GetAttribute(name);
            if (s != null) {
                bool.TryParse(s, out defaultValue);
            }
            return defaultValue;
        }
        internal static int ReadIntAttribute(XmlReader reader, string name, int defaultValue) {
            string s = reader.GetAttribute(name);
            if (s != null) {
                int.TryParse(s, out defaultValue);
            }
            return defaultValue;
        }
        internal static float ReadFloatAttribute(XmlReader reader, string name, float defaultValue) {
            string s = reader.GetAttribute(name);
            if (s != null) {
                // Parsing uses the invariant culture, so "12.5" reads as 12.5 whatever the current
                // culture's decimal separator is.
                float.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out defaultValue);
            }
            return defaultValue;
        }
        internal static object ReadEnumAttribute(XmlReader reader, string name, object defaultValue) {
            string s = reader.GetAttribute(name);
            if (s != null) {
                // The enum type comes from the default's runtime type, so the default must be a
                // non-null enum value; matching ignores case, and an unparsable name keeps the
                // default.
                try {
                	defaultValue = Enum.Parse(defaultValue.GetType(), s, true);
                } catch {
                }
            }
            return defaultValue;
        }
        internal static Font ReadFontAttribute(XmlReader reader, string name) {
            // Reads the FontName, FontSize and FontStyle attributes, falling back to Arial, 10 and
            // Regular; FontStyle="Bold, Italic" yields Bold|Italic.
            string s = ReadStringAttribute(reader, "FontName", "Arial");
            float s0 = ReadFloatAttribute(reader, "FontSize", 10f);
            FontStyle s1 = (FontStyle)ReadEnumAttribute(reader, "FontStyle", FontStyle.Regular);
            return new Font(s, s0, s1);
        }
    }
    /// <summary>
    /// Handler signature for changes reported with CheckStateChangedEventArgs.
    /// </summary>
    internal delegate void OlapChangeHandler(object sender, CheckStateChangedEventArgs e);
}
