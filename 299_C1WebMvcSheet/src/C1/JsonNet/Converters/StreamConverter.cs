// Moved out of C1.AspNetCore.Mvc.FlexSheet.mvc.cs as it stood, so that the MVC 5 build (062's files) compiles it too.
using System;
using System.IO;
using System.Reflection;
using C1.Web.Mvc.Localization;

namespace C1.JsonNet.Converters
{
    /// <summary>
    /// Converts a <see cref="Stream"/> object.
    /// </summary>
    public class StreamConverter : JsonConverter
    {
        /// <summary>
        /// Determines whether a is serializable.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>
        ///   <c>true</c> if [is serializable]; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanConvert(Type objectType)
        {
            // Any Stream subclass is accepted, so MemoryStream and FileStream values both go
            // through this converter.
            return typeof(Stream).GetTypeInfo().IsAssignableFrom(objectType.GetTypeInfo());
        }

        /// <summary>
        /// Writes object as JSON string format.
        /// </summary>
        /// <param name="writer">The JSON writer.</param>
        /// <param name="value">The value of <see cref="Stream"/>.</param>
        protected override void WriteJson(JsonWriter writer, object value)
        {
            // A null stream is written as a JSON null, which ReadJson turns back into a null
            // result.
            if (value == null)
            {
                writer.WriteValue(null);
                return;
            }

            if(value is Stream)
            {
                var stream = value as Stream;
                // The whole stream is written as one base64 string, so the JSON grows to about
                // four thirds of the byte count; 3 bytes become 4 characters.
                WriteStream(writer, stream);
                // Serializing consumes the stream: it is disposed right after writing, so a second
                // serialization of the same value will fail.
                stream.Dispose();
                return;
            }
            throw new FormatException(Resources.ConverterValueCanNotBeSerialized);
          
        }

        private static void WriteStream(JsonWriter writer, Stream stream)
        {
            // Rewinds first so that a stream already read, for example by an earlier copy, is
            // still encoded from its first byte; the stream must be seekable.
            stream.Seek(0, SeekOrigin.Begin);
            using (var r = new BinaryReader(stream))
            {
                // The length is cast to Int32, so a stream longer than Int32.MaxValue bytes throws
                // an OverflowException here instead of being truncated.
                var chars = Convert.ToBase64String(r.ReadBytes(Convert.ToInt32(stream.Length)));
                writer.WriteValue(chars);
            }
        }


        /// <summary>
        /// Converts object value from JSON string.
        /// </summary>
        /// <param name="reader">The JSON reader.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="existingValue">The existing value of object being read.</param>
        /// <returns>Returns <see cref="Stream"/> object.</returns>
        protected override object ReadJson(JsonReader reader, Type objectType, object existingValue)
        {
            // A JSON null maps back to a null stream, matching the null case in WriteJson.
            if (reader.Current == null)
            {
                return null;
            }
            if (reader.Current is string)
            {
                // The string must be valid base64 or Convert throws a FormatException; the bytes
                // are wrapped in a new MemoryStream positioned at zero.
                return new MemoryStream(Convert.FromBase64String((string)reader.Current));
            }
            // Any token other than null or a string, such as a number or an object, is rejected.
            throw new FormatException(Resources.ConverterValueCanNotBeDeserialized);
        }
    }
}
