// Written from the callers (the Import methods of BehaviorOptions, Layout, Section and FieldBase, which read a C1Report
// definition (the report's legacy format) node by node, and BraneLia's property parsing): the legacy format keeps each
// property as a child element holding its text: numbers in invariant form, booleans as -1/0 or true/false, enums as
// their number or name, colours as an OLE colour number or an HTML name, pictures as a file name or base64 data.
// A missing or unreadable element gives the default.
using System;
using System.Drawing;
using System.Globalization;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.Legacy
{
    internal static class Utils
    {
        /// <summary>The text of the child element of that name, or null.</summary>
        static string Text(XmlNodeWrapperBase node, string name)
        {
            var child = node == null ? null : node.SelectSingleNode(name);
            return child == null ? null : child.GetInnerText();
        }

        public static string ReadString(XmlNodeWrapperBase node, string name, string def)
        {
            return Text(node, name) ?? def;
        }

        public static string ReadTag(XmlNodeWrapperBase node, string name, string def)
        {
            return ReadString(node, name, def);
        }

        public static int ReadInt(XmlNodeWrapperBase node, string name, int def)
        {
            int v;
            var s = Text(node, name);
            return s != null && int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def;
        }

        public static double ReadDouble(XmlNodeWrapperBase node, string name, double def)
        {
            double v;
            var s = Text(node, name);
            return s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def;
        }

        /// <summary>-1, 1 and "true" read as true; 0 and "false" as false.</summary>
        static bool? ParseBool(string s)
        {
            if (s == null)
                return null;
            s = s.Trim();
            int n;
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                return n != 0;
            bool b;
            return bool.TryParse(s, out b) ? b : (bool?)null;
        }

        public static bool ReadBool(XmlNodeWrapperBase node, string name, bool def)
        {
            return ParseBool(Text(node, name)) ?? def;
        }

        public static bool? ReadNullableBool(XmlNodeWrapperBase node, string name, bool? def)
        {
            var s = Text(node, name);
            return s == null ? def : ParseBool(s) ?? def;
        }

        /// <summary>Sets or clears the flag bits from a boolean element.</summary>
        public static void ReadFlag(ref int flags, int mask, XmlNodeWrapperBase node, string name, bool def)
        {
            if (ReadBool(node, name, def))
                flags |= mask;
            else
                flags &= ~mask;
        }

        public static T ReadEnum<T>(XmlNodeWrapperBase node, string name, T def) where T : struct
        {
            var s = Text(node, name);
            if (s == null)
                return def;
            s = s.Trim();
            int n;
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                return (T)Enum.ToObject(typeof(T), n);
            T v;
            return Enum.TryParse(s, true, out v) ? v : def;
        }

        /// <summary>The legacy CanGrow and CanShrink elements as one auto size behavior.</summary>
        public static AutoSizeBehavior ReadAutoHeight(XmlNodeWrapperBase node, AutoSizeBehavior def = AutoSizeBehavior.None)
        {
            bool grow = def == AutoSizeBehavior.CanGrow || def == AutoSizeBehavior.GrowAndShrink;
            bool shrink = def == AutoSizeBehavior.CanShrink || def == AutoSizeBehavior.GrowAndShrink;
            grow = ReadBool(node, "CanGrow", grow);
            shrink = ReadBool(node, "CanShrink", shrink);
            return grow ? (shrink ? AutoSizeBehavior.GrowAndShrink : AutoSizeBehavior.CanGrow) : (shrink ? AutoSizeBehavior.CanShrink : AutoSizeBehavior.None);
        }

        /// <summary>An OLE colour number (0x00BBGGRR) or an HTML colour ("#RRGGBB", a name).</summary>
        public static bool TryReadColor(string s, out Color c)
        {
            c = Color.Empty;
            if (string.IsNullOrEmpty(s))
                return false;
            s = s.Trim();
            long n;
            if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
            {
                c = ColorTranslator.FromOle(unchecked((int)n));
                return true;
            }
            try
            {
                c = ColorTranslator.FromHtml(s);
                return !c.IsEmpty;
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException)
            {
                return false;
            }
        }

        public static Color ReadColor(XmlNodeWrapperBase node, string name, Color def)
        {
            Color c;
            return TryReadColor(Text(node, name), out c) ? c : def;
        }

        /// <summary>A picture given as a file (relative to the report's folder) or as base64 data; the default when absent.</summary>
        public static PictureHolder ReadPictureHolder(XmlNodeWrapperBase node, string name, BraneLia report, PictureHolder def)
        {
            var s = Text(node, name);
            if (string.IsNullOrEmpty(s))
                return def;
            return PictureHolder.FromObject(s, BraneLia.GetActualBasePath(report));
        }
    }
}
