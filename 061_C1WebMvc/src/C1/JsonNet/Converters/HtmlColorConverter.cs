/*
 * Maps Color to and from HTML color text through Utility. JsonWriter.WriteColor uses the shared
 * Instance.
 */
using System;
using System.Drawing;
using C1.Web.Mvc.Serialization;

namespace C1.JsonNet.Converters
{
    public class HtmlColorConverter : JsonConverter
    {
        private static readonly HtmlColorConverter _instance = new HtmlColorConverter();
        public static HtmlColorConverter Instance
        {
            get { return _instance; }
        }

        protected override void WriteJson(JsonWriter writer, object value)
        {
            writer.WriteValue(Utility.ColorToHtml((Color)value));
        }

        protected override object ReadJson(JsonReader reader, Type objectType,
            object existedValue)
        {
            string text = reader.ReadValue<string>();
            // Null or empty text reads as Color.Empty instead of being parsed.
            return string.IsNullOrEmpty(text) ? Color.Empty : Utility.ColorFromHtml(text);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Color);
        }
    }
}
