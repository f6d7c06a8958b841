using System;
using Newtonsoft.Json;

namespace C1.Web.Wijmo.ExportService.Grid.Models.Converters
{
	/// <summary>
	/// Converts an object with ExportSource properties .
	/// </summary>
	public class ExportSourceJsonConverter : JsonConverter
	{
		/// <summary>
		/// Determines whether this instance can convert the specified object type.
		/// </summary>
		/// <param name="objectType">Type of the object.</param>
		/// <returns>
		/// <c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanConvert(Type objectType)
		{
			return typeof(ExportSource).IsAssignableFrom(objectType);
		}

		#region Public
		/// <summary>
		/// Gets a value indicating whether this <see cref="T:Newtonsoft.Json.JsonConverter"/> can write JSON.
		/// </summary>
		/// <returns>true if this <see cref="T:Newtonsoft.Json.JsonConverter"/> can write JSON; otherwise, false.
		/// </returns>
		public override bool CanWrite => false;

		/// <summary>
		/// Writes the JSON representation of the object.
		/// </summary>
		/// <param name="writer">The <see cref="T:Newtonsoft.Json.JsonWriter"/> to write to.</param><param name="value">The value.</param><param name="serializer">The calling serializer.</param>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException("ExportSourceJsonConverter should only be used while deserializing.");
		}

		/// <summary>
		/// Reads the JSON representation of the object.
		/// </summary>
		/// <param name="reader">The Newtonsoft.Json.JsonReader to read from.</param>
		/// <param name="objectType">Type of the object.</param>
		/// <param name="existingValue">The existing value of object being read.</param>
		/// <param name="serializer">The calling serializer.</param>
		/// <returns>
		/// The object value.
		/// </returns>
		/// <exception cref="JsonSerializationException"></exception>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
			JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;

			var source = new ExportSource();
			serializer.Populate(reader, source);
			ExportSourceRunner.Run(source);

			return source;
		}
		#endregion Public
	}

}
