/*
 * Public entry point that reads a shapefile, and optionally its dBase attributes, from streams or
 * byte arrays. The stream overloads load everything into memory and then call the byte-array
 * overload, which passes the work to ShapeFileReader.
 */
using System.IO;
using System.Windows;
using System.Collections.Generic;

namespace C1.Silverlight.Maps
{
    public static class ShapeReader
    {
        public static Dictionary<C1VectorItemBase, C1ShapeAttributes> Read(Stream stream)
        {
            return Read(stream, null);
        }

        public static Dictionary<C1VectorItemBase, C1ShapeAttributes> Read(Stream stream, Stream dbfStream)
        {
            // A null or empty main stream gives an empty result without reading the attribute
            // stream at all.
            if (stream == null || stream.Length == 0)
            {
                return new Dictionary<C1VectorItemBase, C1ShapeAttributes>();
            }
            var entryBuffer = new byte[stream.Length];
            ReadAll(stream, entryBuffer);
            byte[] dbfbytes = null;
            // A missing or empty attribute stream is passed on as null.
            if (dbfStream != null && dbfStream.Length != 0)
            {
                dbfbytes = new byte[dbfStream.Length];
                ReadAll(dbfStream, dbfbytes);
            }
            return Read(entryBuffer, dbfbytes);
        }

        public static Dictionary<C1VectorItemBase, C1ShapeAttributes> Read(byte[] content)
        {
            return Read(content, null);
        }
        public static Dictionary<C1VectorItemBase, C1ShapeAttributes> Read(byte[] content, byte[] dbfContent)
        {
            ShapeFileReader reader = new ShapeFileReader();
            return reader.Reader(content, dbfContent);
        }

        private static void ReadAll(Stream source, byte[] buffer)
        {
            int offset = 0;
            // Stream.Read may return fewer bytes than requested, so reading repeats until the
            // buffer is full; if the stream ends early, the rest of the buffer stays zero.
            while (offset < buffer.Length)
            {
                int n = source.Read(buffer, offset, buffer.Length - offset);
                if (n <= 0)
                {
                    break;
                }
                offset += n;
            }
        }
    }
}
