namespace C1.Web.Wijmo.ExportService.Grid.Models.Converters
{
	#region Using Directive

	using System;
	using Newtonsoft.Json;
	using System.Web.UI.WebControls;

	#endregion

	/// <summary>
	/// Converts vertical align such as "text-top" and "bottom" to System.Web.UI.WebControls.VerticalAlign.
	/// </summary>
	internal class VerticalAlignJsonConverter : JsonConverter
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
			return typeof(Nullable<VerticalAlign>) == objectType;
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
			str = str.Trim().ToLower();
			VerticalAlign align;
			switch (str)
			{
				case "text-top":
				case "top":
					align = VerticalAlign.Top;
					break;
				case "middle":
					align = VerticalAlign.Middle;
					break;
				default:
					align = VerticalAlign.Bottom;
					break;
			}
			return align;
		}


		/// <summary>
		/// Writes the JSON representation of the object.
		/// </summary>
		/// <param name="writer">The <see cref="T:Newtonsoft.Json.JsonWriter"/> to write to.</param><param name="value">The value.</param><param name="serializer">The calling serializer.</param>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException("VerticalAlignJsonConverter should only be used while deserializing.");
		}

		#endregion
		#endregion
	}
}
