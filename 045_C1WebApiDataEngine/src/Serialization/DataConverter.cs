/*
 * Serializes and deserializes data values with a new serializer built from DataJsonSettings,
 * ignoring the serializer passed in. As a result, null and default-valued members are kept
 * whatever the outer settings say.
 */
using System;
using Newtonsoft.Json;

namespace C1.Web.Api.DataEngine.Serialization
{
    internal class DataConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var serilizer = JsonSerializer.Create(JsonSerializationHelper.DataJsonSettings);
            serilizer.Serialize(writer, value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var serilizer = JsonSerializer.Create(JsonSerializationHelper.DataJsonSettings);
            return serilizer.Deserialize(reader, objectType);
        }

        /// <summary>
        /// Accepts every type, so it applies wherever it is attached.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override bool CanWrite
        {
            get { return true;  }
        }

        public override bool CanRead
        {
            get { return true;  }
        }
    }
}
