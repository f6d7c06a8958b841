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
            if (stream == null || stream.Length == 0)
            {
                return new Dictionary<C1VectorItemBase, C1ShapeAttributes>();
            }
            var entryBuffer = new byte[stream.Length];
            stream.Read(entryBuffer, 0, entryBuffer.Length);
            byte[] dbfbytes = null;
            if (dbfStream != null && dbfStream.Length != 0)
            {
                dbfbytes = new byte[dbfStream.Length];
                dbfStream.Read(dbfbytes, 0, dbfbytes.Length);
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
    }
}
