/*
 * Converts Point and PointF to and from a JSON object with x and y members. WriteJson builds the
 * object text itself and emits it raw. ReadJson expects the reader's current value to be a
 * dictionary holding x and y.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using C1.Web.Mvc.Localization;

namespace C1.JsonNet.Converters
{
    internal class C1PointConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(PointF) || objectType == typeof(Point);
        }

        protected override void WriteJson(JsonWriter writer, object value)
        {
            if (value is PointF)
            {
                PointF point = (PointF)value;
                // Invariant culture keeps the decimal mark a dot, so PointF(1.5, 2) writes as
                // {"x":1.5,"y":2}.
                writer.WriteRawValue(string.Format(CultureInfo.InvariantCulture, "{{\"x\":{0},\"y\":{1}}}", point.X, point.Y));
                return;
            }

            if (value is Point)
            {
                Point point = (Point)value;
                writer.WriteRawValue(string.Format("{{\"x\":{0},\"y\":{1}}}", point.X, point.Y));
                return;
            }

            throw new FormatException(Resources.ConverterInvalidTypeOfValue);
        }

        protected override object ReadJson(JsonReader reader, Type objectType,
            object existedValue)
        {
            // Anything that is not a dictionary ends in the FormatException below, and so does a
            // dictionary read for some type other than the two points.
            IDictionary dict = reader.Current as IDictionary;

            if (dict != null)
            {
                if (objectType == typeof(PointF))
                {
                    return new PointF(
                        float.Parse(dict["x"].ToString(), CultureInfo.InvariantCulture),
                        float.Parse(dict["y"].ToString(), CultureInfo.InvariantCulture));
                }

                if (objectType == typeof(Point))
                {
                    // The entries are unboxed straight to int, with no parsing as in the PointF
                    // branch.
                    return new Point((int)dict["x"], (int)dict["y"]);
                }
            }

            throw new FormatException(Resources.ConverterInvalidTypeOfValue);
        }
    }
}
