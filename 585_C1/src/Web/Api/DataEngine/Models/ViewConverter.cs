/*
 * Turns a View that arrives as a JSON string into nested dictionaries, ArrayLists and plain
 * values; writing passes the value back to the serializer unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace C1.Web.Api.DataEngine.Models
{
    class ViewConverter : JsonConverter
	{
        public override bool CanConvert(Type objectType)
		{
            if (objectType.IsAssignableFrom(typeof(string)))
            {
                return true;
            }
			return false;
		}

        public override object ReadJson(JsonReader reader, Type objectType, 
			object existingValue, JsonSerializer serializer)
		{
			// reader.Value holds the string token's text, which is parsed again as JSON, so
			// "{\"rowFields\":{\"items\":[\"A\"]}}" becomes a dictionary whose items entry is an
			// ArrayList.
			return ToObject(JToken.Parse(reader.Value.ToString()));

		}
       
        // a JSON object as a dictionary, an array as an ArrayList, a value as itself (JavaScriptSerializer's shapes)
        static object ToObject(JToken token)
        {
            if (token is JObject o)
                return o.Properties().ToDictionary(p => p.Name, p => ToObject(p.Value));
            if (token is JArray a)
                return new ArrayList(a.Select(ToObject).ToList());
            // Anything that is neither an object nor an array reaches here as a JValue, whose
            // Value is the string, number, bool or null.
            return ((JValue)token).Value;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value);
		}
	}
}
