/*
 * Carries JavaScript function code through JSON. On write, text that contains function(...), or
 * any text written in JavaScript format, goes out raw. Other text is wrapped as /Function(text)/
 * and written as a string. On read that wrapper is stripped again.
 */
using System;
using System.Text.RegularExpressions;
using C1.Web.Mvc.Localization;

namespace C1.JsonNet.Converters
{
    public class FunctionConverter : JsonConverter
    {
        private const string STARTTEXT = "/Function(";
        private const string ENDTEXT = ")/";

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        protected override void WriteJson(JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteValue(null);
                return;
            }

            if (value is string)
            {
                string text = (string)value;

                // Example: myHandler is wrapped as /Function(myHandler)/, but function(e){...} is
                // emitted raw.
                Regex regex = new Regex("function\\(.*?\\)");
                if (!regex.IsMatch(text) && !writer.JsonSetting.IsJavascriptFormat)
                {
                    text = STARTTEXT + text + ENDTEXT;
                    writer.WriteValue(text);
                }
                else
                {
                    writer.WriteRawValue(text);
                }

                return;
            }

            throw new FormatException(Resources.ConverterValueCanNotBeSerialized);
        }

        protected override object ReadJson(JsonReader reader,
            Type objectType, object existingValue)
        {
            if (reader.Current is string)
            {
                string text = (string)reader.Current;
                if (text.StartsWith(STARTTEXT, StringComparison.Ordinal)
                    && text.EndsWith(ENDTEXT, StringComparison.Ordinal))
                {
                    // Example: /Function(myHandler)/ gives back myHandler. Strings without both
                    // markers come back unchanged, and non-strings throw.
                    return text.Substring(STARTTEXT.Length, text.Length - STARTTEXT.Length - ENDTEXT.Length);
                }
                return text;
            }

            throw new FormatException(Resources.ConverterValueCanNotBeDeserialized);
        }
    }
}
