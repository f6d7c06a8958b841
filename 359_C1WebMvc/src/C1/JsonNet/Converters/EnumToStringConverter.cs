using System;
using C1.Web.Mvc.Localization;

namespace C1.JsonNet.Converters
{
    /// <summary>
    /// Provides a way to serialize or deserialize Enum to or from Json. When serialize, it outputs a string for the Enum value; when deserialize, it reads an integer and converts it to the corresponding value.
    /// </summary>
    public class EnumToStringConverter : JsonConverter
    {
        /// <summary>
        /// Determines whether the string be returned must be camel case.
        /// </summary>
        public bool CamelCaseText { get; set; }

        public EnumToStringConverter()
        {
            // Text is camel-cased by default.
            CamelCaseText = true;
        }

        /// <summary>
        /// Determines whether EnumToStringConverter can convert a given Enum value.
        /// </summary>
        /// <param name="objectType">The Enum type in C#</param>
        /// <returns>True if EnumToStringConverter can convert a given value; false otherwise.</returns>
        /// <remarks>EnumToStringConverter can convert Enum value</remarks>
        public override bool CanConvert(Type objectType)
        {
            if (typeof(Enum).IsAssignableFrom(objectType))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads a current reading Json value as an Enum object.
        /// </summary>
        /// <param name="reader">A Json reader which is reading a Json formatted data.</param>
        /// <param name="objectType">The Enum type in C# corresponding to Json value.</param>
        /// <param name="existingValue">Not used.</param>
        /// <returns>A <see cref="Enum"/> object corresponding to Json value.</returns>
        /// <remarks>Only an integer value is converted; for other values null is returned.</remarks>

        protected override object ReadJson(JsonReader reader, Type objectType, object existingValue)
        {
            // Reading expects the integer form, not the string this converter writes, so a
            // non-integer token yields null.
            return JsonUtility.GetEnumValue(reader.Current, objectType);
        }

        /// <summary>
        /// writes the specified value as Json.
        /// </summary>
        /// <param name="value">Value to covert, can never be null.</param>
        /// <param name="writer">A Json writer which is writing a Json formatted data.</param>
        protected override void WriteJson(JsonWriter writer, object value)
        {
            var enumVal = value as Enum;
            if (enumVal == null)
            {
                throw new FormatException(Resources.ConverterInvalidTypeOfValue);
            }
            // The text is written through WriteValue with converters enabled, so it is quoted like
            // any other string.
            writer.WriteValue(enumVal.ToString(CamelCaseText), true);
        }
    }
}
