using System;
using System.Web.UI;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using System.Globalization;
namespace C1.Web.UI.Utils.Json
{
    /// <summary>
    /// convert json string to object with hashtable or object  to json string 
    /// </summary>
    public sealed class JsonHelper
    {
        /// <summary>
        /// transform object to json string
        /// </summary>
        /// <param name="obj">object to transform</param>
        /// <param name="urlResolutionService">IUrlResolutionService service.</param>
        /// <returns>json string</returns>
        public static string ObjectToString(object obj, IUrlResolutionService urlResolutionService)
        {
            StringWriter writer = new StringWriter();
            JsonWriter jsonWriter = new JsonWriter(writer, urlResolutionService);
            jsonWriter.WriteValue(obj);
            System.Text.StringBuilder sb = writer.GetStringBuilder();
            return sb.ToString();
        }

        /// <summary>
        /// transform json string to hashtable
        /// </summary>
        /// <param name="s">json string to transform</param>
        /// <returns>hashtable</returns>
        public static Hashtable StringToObject(string s)
        {
            // Null or empty input returns null without reading.
            if (String.IsNullOrEmpty(s))
            {
                return null;
            }

            s = ConvertFromHexUnicode(s);

            TextReader reader = new StringReader(s);
            JsonReader jsonReader = new JsonReader(reader);

            object hashtableObj = jsonReader.ReadValue();

            // A top-level value that is not an object, such as an array or a string, gives null.
            Hashtable hashtable = hashtableObj as Hashtable;

            return hashtable;
        }

        internal static string ConvertFromHexUnicode(string result)
        {
            Regex reg = new Regex(@"\\(?:\\|[uU]([0-9A-F]{4}))", RegexOptions.IgnoreCase);

            result = reg.Replace(result, delegate(Match match)
                {
                    // An escaped backslash is kept as it is.
                    if (!match.Groups[1].Success)
                    {
                        return match.Value;
                    }
                    // For example, "00e9" parses to 233, which becomes 'é'.
                    char c = (char)int.Parse(match.Groups[1].Value, NumberStyles.HexNumber);
                    if (c == '"' || c == '\\')
                    {
                        return "\\" + c;
                    }
                    return c.ToString();
                });
            return result;
        }
    }
}
