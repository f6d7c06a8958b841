using System;
using System.Text.RegularExpressions;
using C1.Web.Mvc.Localization;
namespace C1.JsonNet.Converters
{
    /// <summary>
    /// It defines how to serialize a function which is a string in .NET object to Json.
    /// </summary>
    /// <remarks>
    /// It converts a string to Json which will be formated like this: "/Function(string value)/".
    /// </remarks>
    public class FunctionConverter : JsonConverter
    {
        private const string STARTTEXT = "/Function(";
        private const string ENDTEXT = ")/";

        /// <summary>
        /// Determines whether the specified type can be convert to Json or not.
        /// </summary>
        /// <param name="objectType">The specified type to be converted.</param>
        /// <returns>Return true always.</returns>
        public override bool CanConvert(Type objectType)
        {
            // Accepts every type. Only null or a string avoids a FormatException when writing.
            return true;
        }

        /// <summary>
        /// Serializes the specified value.
        /// </summary>
        /// <param name="value">The value which must be a string.</param>
        /// <param name="writer">A JsonWriter which contains information how to write Json data.</param>
        protected override void WriteJson(JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteValue(null);
                return;
            }
            var funcStr = value as string;
            if (funcStr != null)
            {
                var str = funcStr;
                // Text that already contains "function(...)", or any text when JavaScript output
                // is enabled, goes out raw. Otherwise it is wrapped and quoted. For example, "f"
                // becomes "/Function(f)/".
                if (!new Regex(@"function\(.*?\)").IsMatch(str) && writer.JsonSetting.IsJavascriptFormat == false)
                {
                    str = STARTTEXT + str + ENDTEXT;
                    writer.WriteValue(str);
                }
                else
                {
                    writer.WriteRawValue(str);
                }

                return;
            }
            throw new FormatException(Resources.ConverterValueCanNotBeSerialized);
        }

        /// <summary>
        /// Deserializes Json value.
        /// </summary>
        /// <param name="reader">A Json reader which is reading a Json formatted data.</param>
        /// <param name="objectType">The type of the .NET object corresponding to Json value.</param>
        /// <param name="existingValue">Not used.</param>
        /// <returns>A .NET object corresponding to Json value.</returns>
        protected override object ReadJson(JsonReader reader, Type objectType, object existingValue)
        {
            var str = reader.Current as string;
            if (str != null)
            {
                // Unwrapping reverses the marker only when both ends match exactly. Other strings
                // are returned unchanged.
                if (str.StartsWith(STARTTEXT, StringComparison.Ordinal) && str.EndsWith(ENDTEXT, StringComparison.Ordinal))
                {
                    return str.Substring(STARTTEXT.Length, str.Length - STARTTEXT.Length - ENDTEXT.Length);
                }
                return str;
            }
            throw new FormatException(Resources.ConverterValueCanNotBeDeserialized);
        }
    }
}
