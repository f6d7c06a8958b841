// Written for the build from its callers: PropertyAttribute takes a property's XML documentation summary as its
// description (GetSummary), and ObjectEditor leaves the date and time types to their own editors (IsDateTime).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using C1.WPF.Core;

namespace C1.WPF.PropertyGrid
{
    internal static class PropertyInfoEx
    {
        private static readonly Dictionary<Assembly, XDocument> _docs = new Dictionary<Assembly, XDocument>();

        /// <summary>
        /// True for the date and time types (DateTime, DateTimeOffset, TimeSpan), nullable or not.
        /// </summary>
        internal static bool IsDateTime(this Type type)
        {
            var t = type.GetNonNullableType();
            return t == typeof(DateTime) || t == typeof(DateTimeOffset) || t == typeof(TimeSpan);
        }

        /// <summary>
        /// The summary of the property in the XML documentation file beside its assembly; null when there is none.
        /// </summary>
        internal static string GetSummary(this PropertyInfo property)
        {
            var type = property.DeclaringType;
            if (type == null) return null;
            XDocument doc;
            lock (_docs)
            {
                if (!_docs.TryGetValue(type.Assembly, out doc))
                {
                    try
                    {
                        var path = Path.ChangeExtension(type.Assembly.Location, ".xml");
                        doc = File.Exists(path) ? XDocument.Load(path) : null;
                    }
                    catch
                    {
                        doc = null;
                    }
                    _docs[type.Assembly] = doc;
                }
            }
            if (doc == null) return null;
            var name = "P:" + type.FullName.Replace('+', '.') + "." + property.Name;
            var member = doc.Descendants("member").FirstOrDefault(m => (string)m.Attribute("name") == name);
            var summary = member?.Element("summary");
            return summary == null ? null : string.Join(" ", summary.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
