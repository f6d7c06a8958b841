namespace C1.Web.Wijmo.ExportService.Grid.Models.Converters
{
	#region Using Directive

	using System;
	using Newtonsoft.Json;
	using System.Web.UI.WebControls;

	#endregion

	/// <summary>
	/// Converts border style such as "solid" to System.Web.UI.WebControl.BorderStyle.Solid.
	/// </summary>
	internal class BorderStyleJsonConverter : JsonConverter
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
			return (typeof(Nullable<BorderStyle>) == objectType);
		}
		#endregion Public

		#endregion Static

		#region Non-Static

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
			throw new NotSupportedException("BorderStyleJsonConverter should only be used while deserializing.");
		}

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
		/// /// <exception cref="JsonSerializationException"></exception>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.String)
			{
				return null;
			}
			var str = reader.Value as string;
			if (string.IsNullOrEmpty(str))
			{
				return null;
			}
			BorderStyle bs;
			return Enum.TryParse(str, true, out bs) ? bs : BorderStyle.None;
		}

		#endregion Public
		#endregion Non-Static
	}
}
