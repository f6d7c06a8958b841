// Written from its caller (C1WebScheduleRenderer, which sends the culture of the schedule to its client script; no part
// holds it): a culture as the ASP.NET AJAX client reads it (name, number and date formats), as JSON (the web framework's JsonHelper).
namespace C1.Web.UI.Controls.MisaVia.Render
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    internal class ClientCultureInfo
    {
        readonly CultureInfo _culture;

        public ClientCultureInfo(CultureInfo culture)
        {
            _culture = culture ?? CultureInfo.CurrentCulture;
        }

        /// <summary>{"name":…,"numberFormat":{…},"dateTimeFormat":{…}}: the formats' properties of text, numbers, flags and lists.</summary>
        public static string SerializedCulture(ClientCultureInfo info)
        {
            var value = new Dictionary<string, object>
            {
                { "name", info._culture.Name },
                { "numberFormat", Properties(info._culture.NumberFormat) },
                { "dateTimeFormat", Properties(info._culture.DateTimeFormat) }
            };
            return C1.Web.UI.Utils.Json.JsonHelper.ObjectToString(value, null);
        }

        static Dictionary<string, object> Properties(object format)
        {
            var values = new Dictionary<string, object>();
            foreach (var p in format.GetType().GetProperties())
            {
                var type = p.PropertyType;
                if (p.GetIndexParameters().Length == 0 && (type == typeof(string) || type == typeof(int) || type == typeof(bool)
                    || type == typeof(string[]) || type == typeof(int[]) || type.IsEnum))
                {
                    var v = p.GetValue(format, null);
                    values[p.Name] = type.IsEnum ? (object)Convert.ToInt32(v) : v;
                }
            }
            return values;
        }
    }
}
