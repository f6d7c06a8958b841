/*
 * Writes enums as text rather than as a number, and reads them back through
 * JsonUtility.GetEnumValue. Any value that is not an Enum makes WriteJson throw FormatException.
 */
using System;
using C1.Web.Mvc.Localization;

namespace C1.JsonNet.Converters
{
    public class EnumToStringConverter : JsonConverter
    {
        /// <summary>
        /// Passed to the enum ToString overload when writing, and true from the constructor on.
        /// </summary>
        public bool CamelCaseText { get; set; }

        public EnumToStringConverter()
        {
            CamelCaseText = true;
        }

        public override bool CanConvert(Type objectType)
        {
      if (typeof(Enum).IsAssignableFrom(objectType))
      {
        return true;
      }

      return false;
        }

        protected override object ReadJson(JsonReader reader, Type objectType,
            object existingValue)
        {
            return JsonUtility.GetEnumValue(reader.Current, objectType);
        }

        protected override void WriteJson(JsonWriter writer, object value)
        {
            Enum enumValue = value as Enum;
            if (enumValue == null)
            {
                throw new FormatException(Resources.ConverterInvalidTypeOfValue);
            }

            writer.WriteValue(enumValue.ToString(CamelCaseText), true);
        }
    }
}
