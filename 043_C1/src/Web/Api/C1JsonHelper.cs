/*
 * Wraps Json.NET to convert objects to and from JSON strings, streams and files, each time with a
 * new default JsonSerializer. Deserializing a stream first turns it into a UTF-8 string through
 * StreamToString and then uses the string overload.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace C1.Web.Api
{
    internal class C1JsonHelper
    {
        public static T Deserialize<T>(Stream stream)
        {
            return Deserialize<T>(StreamToString(stream));
        }

        public static T Deserialize<T>(string content)
        {
            using (var reader = new StringReader(content))
            {
                using (var jsonReader = new JsonTextReader(reader))
                {
                    var serializer = new JsonSerializer();
                    return serializer.Deserialize<T>(jsonReader);
                }
            }
        }

        /// <summary>
        /// A null type falls back to object, so JSON read without a target type comes back in
        /// Json.NET's own token form.
        /// </summary>
        public static object Deserialize(string content, System.Type type = null)
        {
            using (var reader = new StringReader(content))
            {
                using (var jsonReader = new JsonTextReader(reader))
                {
                    type = type ?? typeof (object);
                    var serializer = new JsonSerializer();
                    return serializer.Deserialize(jsonReader, type);
                }
            }
        }

        /// <summary>
        /// The writer leaves outputStream open when disposed, so it is returned from its start;
        /// the caller owns the returned stream.
        /// </summary>
        public static Stream Serialize<T>(T obj)
        {
            var outputStream = new MemoryStream();

            // UTF8Encoding(false) writes no byte-order mark, and 1024 is the writer's buffer size.
            using (var writer = new StreamWriter(outputStream, new UTF8Encoding(false), 1024, true))
            {
                using (var jsonWriter = new JsonTextWriter(writer))
                {
                    var serializer = new JsonSerializer();
                    serializer.Serialize(jsonWriter, obj);
                }
            }

            // The rewind happens only after both writers are disposed, so all buffered text has
            // already been flushed into the stream.
            outputStream.Position = 0;
            return outputStream;
        }

        public static void Serialize<T>(T obj, string path)
        {
            // File.Create replaces any existing file, and disposing the writers in turn closes the
            // file.
            using (var writeFile = File.Create(path))
            {
                using (var writer = new StreamWriter(writeFile))
                {
                    using (var jsonWriter = new JsonTextWriter(writer))
                    {
                        var serializer = new JsonSerializer();
                        serializer.Serialize(jsonWriter, obj);
                    }
                }
            }
        }

        public static string StreamToString(Stream stream)
        {
            // Disposing the StreamReader also closes the passed stream, so callers, including
            // Deserialize(Stream), cannot reuse it afterwards.
            stream.Position = 0;
            using (var sr = new StreamReader(stream, Encoding.UTF8))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
