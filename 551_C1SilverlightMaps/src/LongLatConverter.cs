using System;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Windows;
using System.Globalization;

namespace C1.Silverlight.Maps
{
    /// <summary>
    /// Converts between a Point, whos X and Y correspond to Longitude and Latitude, into represenatations
    /// in a couple of string formats.
    /// </summary>
    /// <remarks>
    /// The Foramts supported are: SignedDegrees, DegressMinutes, and DegreesMinutesSeconds.
    /// Examples for all three for 41.141, 1.124 (Hospitalet de Llobregat, nr Barcelona):
    ///  - SignedDegrees: 41.141, 1.124
    ///  - DegreesMinutes: 41°8.460'N 1°7.440'E
    ///  - DegreesMinutesSeconds: 41°8'27.6"N 1°7'26.4"E
    ///  where we use the ° for degrees, ' for minutes and " for seconds.
    ///  Parsers are lenient with whitespace, the comma can be replaced by whitespace. The output of the
    ///  converter will separate with a comma and a space.     
    /// </remarks>
    public class LongLatConverter : TypeConverter
    {
        /// <summary>
        /// Format description of number.
        /// Exactly one capture group with the actual number.
        /// Captures at least one digit.
        /// May be preceded and followed by whitespace.
        /// </summary>
        private const string number = @"\s*(\d+(?:\.\d+)?)\s*";
        /// <summary>
        /// Format description of signed number.
        /// Exactly one capture group with the actual number.
        /// Captures at least one digit and optionally a minus sign.
        /// May be preceded and followed by whitespace.
        /// </summary>
        private const string signedNumber = @"\s*(-?\d+(?:\.\d+)?)\s*";
        /// <summary>
        /// Format description of degrees.
        /// Exactly one unmarked capture group with the actual number.
        /// Recognizes at least one digit followed by a degree sign °;
        /// May be preceded and followed by whitespace.
        /// </summary>
        private const string degrees = @"\s*(\d+(?:\.\d+)?)\s*°";
        /// <summary>
        /// Format description of minutes.
        /// Exactly one unmarked capture group with the actual number.
        /// Recognizes at least one digit followed by a minutes sign '.
        /// May be preceded and followed by whitespace.
        /// </summary>
        private const string minutes = @"\s*(\d+(?:\.\d+)?)\s*'";
        /// <summary>
        /// Format description of seconds.
        /// Exactly one unmarked capture group with the actual number.
        /// Recognizes at least one digit followed a seconds sign ".
        /// May be preceded and followed by whitespace.
        /// </summary>
        private const string seconds = @"\s*(\d+(?:\.\d+)?)\s*""";

        #region Regular expressions
        private static readonly Regex signedDegrees = new Regex(@"^\s*(-?\d+(?:\.\d+)?)\s*,?\s*(-?\d+(?:\.\d+)?)\s*$");
        private static readonly Regex degreesMinutes = new Regex(@"^\s*(\d+(?:\.\d+)?)\s*°\s*(\d+(?:\.\d+)?)\s*'(N|S)\s*(\d+(?:\.\d+)?)\s*°\s*(\d+(?:\.\d+)?)\s*'(E|W)\s*$");
        private static readonly Regex degreesMinutesSeconds = new Regex(@"^\s*(\d+(?:\.\d+)?)\s*°\s*(\d+(?:\.\d+)?)\s*'\s*(\d+(?:\.\d+)?)\s*""(N|S)\s*(\d+(?:\.\d+)?)\s*°\s*(\d+(?:\.\d+)?)\s*'\s*(\d+(?:\.\d+)?)\s*""(E|W)\s*$");
        #endregion

        /// <summary>
        /// Gets or sets the format to parse and create strings representing angles.
        /// </summary>
        public LongLatFormat Format { get; set; }

        /// <summary>
        /// Returns true if the a given type is handled by this converter.
        /// </summary>
        /// <param name="context">The context object.</param>
        /// <param name="sourceType">The given type.</param>
        /// <returns>True of string or Point</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || sourceType == typeof(Point);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Converts a string representation of a lat/long angle contents to a Point.
        /// </summary>
        /// <param name="context">The context object.</param>
        /// <param name="culture">The culture to use.</param>
        /// <param name="value">The given string to convert.</param>
        /// <returns>A Point composed of latitude and longitude.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is Point)
            {
                return value;
            }
            if (value is string)
            {
                return ConvertFromString(value as string);
            }
            throw new NotSupportedException();
        }

        public object ConvertFromString(string text)
        {
            Match match = signedDegrees.Match(text);

            if (match.Success)
            {
                return new Point(double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture), double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture));
            }

            match = degreesMinutes.Match(text);

            if (match.Success)
            {
                return DegreesMinutesSecondsToDecimal(
                    double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture),
                    double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture),
                    0,
                    match.Groups[3].Value == "N",

                    double.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture),
                    double.Parse(match.Groups[5].Value, CultureInfo.InvariantCulture),
                    0,
                    match.Groups[6].Value == "E");
            }

            match = degreesMinutesSeconds.Match(text);
            if (match.Success)
            {
                return DegreesMinutesSecondsToDecimal(
                    double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture),
                    double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture),
                    double.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture),
                    match.Groups[4].Value == "N",

                    double.Parse(match.Groups[5].Value, CultureInfo.InvariantCulture),
                    double.Parse(match.Groups[6].Value, CultureInfo.InvariantCulture),
                    double.Parse(match.Groups[7].Value, CultureInfo.InvariantCulture),
                    match.Groups[8].Value == "E");
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Converts a Point object to a string representation of a latitude / longitude pair.
        /// </summary>
        /// <param name="context">The context object.</param>
        /// <param name="culture">The culture to use.</param>
        /// <param name="value">The Point object representing a lat / long anle pair.</param>
        /// <param name="destinationType">Must be System.String.</param>
        /// <returns>A string representation of a lat / long angle.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string)) {
                return ConvertToString(value);
            }
            throw new NotSupportedException();
        }

        public string ConvertToString(object value) {
            if (!(value is Point))
            {
                throw new NotSupportedException();
            }
            var point = (Point)value;
            switch (Format)
            {
                case LongLatFormat.SignedDegrees:
                    return point.Y.ToString(CultureInfo.InvariantCulture) + ", " + point.X.ToString(CultureInfo.InvariantCulture);
                case LongLatFormat.DegreesMinutes:
                    return DecimalToDegreesMinutes(point.Y, 'S', 'N') + " " + DecimalToDegreesMinutes(point.X, 'W', 'E');
                case LongLatFormat.DegreesMinutesSeconds:
                    return DecimalToDegreesMinutesSeconds(point.Y, 'S', 'N') + " " + DecimalToDegreesMinutesSeconds(point.X, 'W', 'E');
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Converts the degrees, minutes and given parts of angle pair into a Point.
        /// </summary>
        private static Point DegreesMinutesSecondsToDecimal(double degrees, double minutes, double seconds, bool north, double degrees2, double minutes2, double seconds2, bool east)
        {
            return new Point((degrees2 + minutes2 / 60 + seconds2 / 3600) * (east ? 1 : -1), (degrees + minutes / 60 + seconds / 3600) * (north ? 1 : -1));
        }

        /// <summary>
        /// Converts a double to a string representation of degrees, in form of "degree°minute.fraction'".
        /// </summary>
        /// <param name="val">The double to convert.</param>
        /// <param name="negative">The character to append when the value is less than zero.</param>
        /// <param name="positive">The character to append when the value is zero or larger.</param>
        /// <returns>A string representing the value in degrees lat/long format.</returns>
        private static string DecimalToDegreesMinutes(double val, char negative, char positive)
        {
            int degrees = (int)Math.Abs(val);
            double minutes = (Math.Abs(val) - degrees) * 60;
            return degrees.ToString(CultureInfo.InvariantCulture) + "°" + minutes.ToString("F3", CultureInfo.InvariantCulture) +
                "'" + (val >= 0 ? positive : negative);
        }

        /// <summary>
        /// Converts a double to a string representation of degrees, in form of "degree°minute'second.fraction"".
        /// </summary>
        /// <param name="val">The double to convert.</param>
        /// <param name="negative">The character to append when the value is less than zero.</param>
        /// <param name="positive">The character to append when the value is zero or larger.</param>
        /// <returns>A string representing the value in degrees lat/long format.</returns>
        private static string DecimalToDegreesMinutesSeconds(double val, char negative, char positive)
        {
            int degrees = (int)Math.Abs(val);
            double minutes = (Math.Abs(val) - degrees) * 60;
            double seconds = (minutes - (int)minutes) * 60;
            return degrees.ToString(CultureInfo.InvariantCulture) + "°" + ((int)minutes).ToString(CultureInfo.InvariantCulture) +
                "'" + seconds.ToString("F2", CultureInfo.InvariantCulture) + "\"" +
                (val >= 0 ? positive : negative);
        }

    }
}
