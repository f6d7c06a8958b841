/*
 * Reads and writes data values through a new serializer built from the shared data settings, not
 * through the calling serializer.
 */
using Newtonsoft.Json;
using System;

namespace C1.Web.Api.DataEngine.Serialization
{
	internal class DataConverter : JsonConverter
	{
		
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{

			// Because the serializer is built for each call, the outer serializer's settings and
			// converters do not apply to this value.
			JsonSerializer ser = JsonSerializer.Create(JsonSerializationHelper.DataJsonSettings);
			ser.Serialize(writer, value);
		}

		public override bool CanConvert(Type objectType)
		{
			return true;
		}

		public override bool CanWrite => true;

		public override bool CanRead => true;

		public override object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
		{

			JsonSerializer ser = JsonSerializer.Create(JsonSerializationHelper.DataJsonSettings);
			return ser.Deserialize(reader, objectType);
		}

	}
}
