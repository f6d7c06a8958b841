// Written from its caller (FlexChartBase.PlotMargin, a string): the plot margin goes to the client as a number when
// the string is one (the same margin on all sides), else as the string itself (CSS-like "top right bottom left").
using System;
using System.Globalization;
using C1.JsonNet;

namespace C1.Web.Mvc.Controls.Chart
{
    /// <summary>
    /// Writes a chart's plot margin.
    /// </summary>
    public class PlotMarginConverter : JsonConverter
    {
        /// <summary>
        /// Determines whether the specified type can be converted.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(string);
        }

        /// <summary>
        /// Writes the margin.
        /// </summary>
        protected override void WriteJson(JsonWriter writer, object value)
        {
            var text = value as string;
            if (text != null && double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                writer.WriteValue(number);
                return;
            }
            writer.WriteValue(text);
        }
    }
}
