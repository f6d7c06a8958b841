/*
 * Reads a request's view, which arrives as a JSON string, into a string-keyed dictionary, and
 * writes it back out with the caller's serializer.
 */
using System;
using System.Web.Script.Serialization;
using C1.Web.Api.DataEngine.Serialization;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace C1.Web.Api.DataEngine.Models
{
    internal class ViewConverter : JsonConverter
    {
        /// <summary>
        /// True only for types a string can be assigned to, such as string or object.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            if (objectType.IsAssignableFrom(typeof(string)))
            {
                return true;
            }

            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jsSerilizer = new JavaScriptSerializer();
            // Takes the current token's value as text and parses that text with
            // JavaScriptSerializer.
            return jsSerilizer.Deserialize<Dictionary<string, object>>(reader.Value.ToString());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer,value);
        }
    }
}
