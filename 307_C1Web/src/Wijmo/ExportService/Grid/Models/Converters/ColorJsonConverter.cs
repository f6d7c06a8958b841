namespace C1.Web.Wijmo.ExportService.Grid.Models.Converters
{
	#region Using Directive

	using System;
	using Newtonsoft.Json;
	using System.Drawing;
	using System.Globalization;
	using System.Linq;

	#endregion

	/// <summary>
	/// Converts color such as "red" to System.Drawing.Color.Red. It supports a HTML style argb string arg "#FFFF00" and a rgb(a) style string arg "rgba(255,255,0,0.1)"
	/// </summary>
	internal class ColorJsonConverter : JsonConverter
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
			return typeof(Color) == objectType;
		}

		#endregion Public

		#region Private

		/// <summary>
		/// Try to parse a rgba style string arg "rgba(255,255,0,0.1)"
		/// </summary>
		/// <param name="value"></param>
		/// <param name="color"></param>
		private static bool TryParseRgbaColorString(string value, out Color color)
		{
			color = Color.Empty;

			if (!value.StartsWith("rgb", StringComparison.InvariantCultureIgnoreCase))
				return false;

			var startIndex = value.IndexOf('(');
			if (startIndex == -1)
				return false;

			var endIndex = value.IndexOf(')');
			if (endIndex == -1 || endIndex < startIndex)
				return false;

			string substring;
			try
			{
				substring = value.Substring(startIndex + 1, endIndex - startIndex - 1);
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}

			var splited = substring.Split(',');
			if (splited.Length != 3 && splited.Length != 4)	// rgb or rgba
				return false;

			int[] rgb;
			int alpha = 255;
			try
			{
				rgb = splited.Take(3).Select(s =>
				{
					var num = int.Parse(s);
					num = Math.Max(0, Math.Min(255, num));
					return num;
				}).ToArray();

				if (splited.Length == 4)	// rgba
				{
					var opacity = double.Parse(splited[3], CultureInfo.InvariantCulture);
					alpha = (int)Math.Round(Math.Max(0d, Math.Min(1d, opacity)) * 255);
				}
			}
			catch (ArgumentNullException)
			{
				return false;
			}
			catch (FormatException)
			{
				return false;
			}
			catch (OverflowException)
			{
				return false;
			}

			color = Color.FromArgb(alpha, rgb[0], rgb[1], rgb[2]);
			return true;
		}

		#endregion Private

		#endregion Static

		#region Non-Static

		#region Public

		/// <summary>
		/// Gets a value indicating whether this <see cref="T:Newtonsoft.Json.JsonConverter"/> can write JSON.
		/// </summary>
		/// <returns>true if this <see cref="T:Newtonsoft.Json.JsonConverter"/> can write JSON; otherwise, false.
		/// </returns>
		public override bool CanWrite => false;

		#endregion Public

		#region Public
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
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
			JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.String)
				return null;
			var str = reader.Value as string;
			if (string.IsNullOrEmpty(str))
			{
				return null;
			}
			Color color;
			if (TryParseRgbaColorString(str, out color))
			{
				return color;
			}
			try
			{
				return ColorTranslator.FromHtml(str);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Writes the JSON representation of the object.
		/// </summary>
		/// <param name="writer">The <see cref="T:Newtonsoft.Json.JsonWriter"/> to write to.</param><param name="value">The value.</param><param name="serializer">The calling serializer.</param>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException("ColorJsonConverter should only be used while deserializing.");
		}

		#endregion Public

		#endregion Non-Static
	}
}
