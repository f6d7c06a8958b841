namespace C1.Web.Wijmo.ExportService.Grid.Models.Converters
{
	#region Using Directive

	using System;
	using Newtonsoft.Json;
	using System.Drawing;

	#endregion

	/// <summary>
	/// Converts size(both width and height values) of word to System.Drawing.SizeF.
	/// </summary>
	internal class SizeFJsonConverter : JsonConverter
	{
		#region Static

		#region Public

		/// <summary>
		/// Determines whether this instance can convert the specified object type.
		/// </summary>
		/// <param name="objectType">Type of the object.</param>
		/// <returns>
		/// 	<c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanConvert(Type objectType)
		{
			return typeof(SizeF) == objectType;
		}

		#endregion Public

		#endregion

		#region Non-Static

		#region Public

		/// <summary>
		/// Gets a value indicating whether this converter can write JSON.
		/// </summary>
		/// <returns>false</returns>
		public override bool CanWrite => false;

		/// <summary>
		/// Reads the JSON representation of the object.
		/// </summary>
		/// <param name="reader">The <see cref="T:Newtonsoft.Json.JsonReader"/> to read from.</param>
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
			if (reader.TokenType != JsonToken.StartObject)
			{
				return SizeF.Empty;
			}

			var width = 0f;
			var height = 0f;
			reader.Read();
			while (reader.TokenType == JsonToken.PropertyName)
			{
				var value = reader.Value.ToString();
				if (string.Equals(value, "width", StringComparison.OrdinalIgnoreCase))
				{
					reader.Read();
					width = serializer.Deserialize<float>(reader);
				}
				else if (string.Equals(value, "height", StringComparison.OrdinalIgnoreCase))
				{
					reader.Read();
					height = serializer.Deserialize<float>(reader);
				}
				reader.Read();
			}
			return new SizeF(width, height);
		}

		/// <summary>
		/// Writes the JSON representation of the object.
		/// </summary>
		/// <param name="writer">The <see cref="T:Newtonsoft.Json.JsonWriter"/> to write to.</param><param name="value">The value.</param><param name="serializer">The calling serializer.</param>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException("SizeFJsonConverter should only be used while deserializing.");
		}

		#endregion
		#endregion
	}
}
