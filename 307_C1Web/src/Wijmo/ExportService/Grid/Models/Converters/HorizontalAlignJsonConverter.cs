using System;
using Newtonsoft.Json;
using System.Web.UI.WebControls;

namespace C1.Web.Wijmo.ExportService.Grid.Models.Converters
{
	/// <summary>
	/// Converts horizontal text align such as "right" and "justify" to System.Web.UI.WebControls.HorizontalAlign.
	/// </summary>
	internal class HorizontalAlignJsonConverter : JsonConverter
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
			return typeof(Nullable<HorizontalAlign>) == objectType;
		}
		#endregion Public

		#endregion Static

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
			HorizontalAlign align;
			switch(str)
			{
				case "end":
				case "right":
					align = HorizontalAlign.Right;
					break;
				case "center":
					align = HorizontalAlign.Center;
					break;
				case "justify":
					align = HorizontalAlign.Justify;
					break;
				default:
					if(str.Contains("center"))
					{
						align = HorizontalAlign.Center;
					}
					else if (str.Contains("right"))
					{
						align = HorizontalAlign.Right;
					}
					else if (str.Contains("justify"))
					{
						align = HorizontalAlign.Justify;
					}
					else
					{
						//Since the default align of text is left, return it.
						align = HorizontalAlign.Left;
					}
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
			throw new NotSupportedException("HorizontalAlignJsonConverter should only be used while deserializing.");
		}

		#endregion
		#endregion
	}
}
