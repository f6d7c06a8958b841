// Written from its caller (C1OlapChart.ReadXml): reads the attributes of a saved view's element, each with the
// default that stands when the attribute is missing or unreadable.
using System;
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
    }
}
