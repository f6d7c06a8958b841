/*
 * Converts System.Drawing PointF and Point values to and from a JSON object with x and y members.
 * WriteJson emits the object as raw text built from the coordinates, and ReadJson rebuilds the
 * point from a dictionary the reader has already parsed, keyed by "x" and "y".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using C1.Web.Mvc.Localization;

namespace C1.JsonNet.Converters
{
    /// <summary>
    /// A JsonConverter for PointF/Point.
    /// </summary>
    /// <remarks>
    /// It can serialize PointF/Point to Json and deserialize Json to PointF/Point.
    /// </remarks>
    internal class C1PointConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Only the two exact types are claimed, so Nullable<PointF> or Nullable<Point> is not
            // handled here.
            return objectType == typeof(PointF) || objectType == typeof(Point);
        }

        protected override void WriteJson(JsonWriter writer, object value)
        {
            if (value is PointF)
            {
                var point = (PointF)value;
                // The invariant culture keeps '.' as the decimal mark, so PointF(1.5, 2) becomes
                // {"x":1.5,"y":2} under any current culture; doubled braces are literal braces.
                writer.WriteRawValue(string.Format(CultureInfo.InvariantCulture, "{{\"x\":{0},\"y\":{1}}}", point.X, point.Y));
            }
            else if (value is Point)
            {
                var point = (Point)value;
                writer.WriteRawValue(string.Format("{{\"x\":{0},\"y\":{1}}}", point.X, point.Y));
            }
            else
            {
                throw new FormatException(Resources.ConverterInvalidTypeOfValue);
            }
        }

        protected override object ReadJson(JsonReader reader, Type objectType, object existedValue)
        {
            var dict = reader.Current as IDictionary;
            if (dict != null)
            {
                if (objectType == typeof(PointF))
                {
                    return new PointF(float.Parse(dict["x"].ToString()), float.Parse(dict["y"].ToString()));
                }
                else if (objectType == typeof(Point))
                {
                    return new Point((int)dict["x"], (int)dict["y"]);
                }
            }
            // Reached when the current token is not a dictionary or the requested type is neither
            // point type.
            throw new FormatException(Resources.ConverterInvalidTypeOfValue);
        }
    }
}
