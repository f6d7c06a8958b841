/*
 * Parses ESRI shapefile bytes into map vector items paired with dBase attribute rows. The static
 * ShapeReader entry points turn streams into byte arrays and hand them to a new ShapeFileReader.
 * That reader drops the 100-byte file header and walks the records one by one. Each polygon or
 * polyline record becomes a ShapePolygon or ShapePolyline, which takes the attribute row at its
 * position in the dBase file. Each element's Read then expands it into vector items, and every
 * item from one record shares that record's attributes. ShapeUtil supplies byte slicing, type
 * mapping and lenient parsers that turn bad text into defaults.
 */
namespace C1.Xaml.Maps
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using Windows.UI.Xaml.Media;
    using System.Text;
    using System.Linq;
    using Windows.Foundation;

    /// <summary>
    /// Class ShapeFileReader.
    /// </summary>
    internal class ShapeFileReader
    {
        /// <summary>
        /// In the shapefile format the main file header is a fixed 100 bytes, and records start
        /// right after it.
        /// </summary>
        private const int FileHeaderLength = 100;

        /// <summary>
        /// Readers the specified content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="dbfContent">Content of the DBF.</param>
        /// <returns>Dictionary&lt;C1VectorItemBase, C1ShapeAttributes&gt;.</returns>
        public Dictionary<C1VectorItemBase, C1ShapeAttributes> Reader(byte[] content, byte[] dbfContent)
        {
            Dictionary<C1VectorItemBase, C1ShapeAttributes> result = new Dictionary<C1VectorItemBase, C1ShapeAttributes>();
            // Math.Max keeps the length non-negative, so a file shorter than the header gives an
            // empty array and the result stays empty.
            byte[] dataContent = ShapeUtil.GetBytes(content, FileHeaderLength, Math.Max(0, content.Length - FileHeaderLength));
            Dictionary<ShapeElement, C1ShapeAttributes> shapeElements = this.GetShapeElements(dataContent, dbfContent);

            if (shapeElements != null && shapeElements.Count > 0)
            {
                foreach (KeyValuePair<ShapeElement, C1ShapeAttributes> item in shapeElements)
                {
                    // One element can yield several vector items, one per part, and all of them
                    // map to the same attribute object.
                    foreach (var elm in item.Key.Read())
                    {
                        result.Add(elm, item.Value);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the shape elements.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="dbfContent">Content of the DBF.</param>
        /// <returns>Dictionary&lt;ShapeElement, C1ShapeAttributes&gt;.</returns>
        public Dictionary<ShapeElement, C1ShapeAttributes> GetShapeElements(byte[] content, byte[] dbfContent)
        {
            Dictionary<ShapeElement, C1ShapeAttributes> results = new Dictionary<ShapeElement, C1ShapeAttributes>();
            DBaseReader dbfReader = new DBaseReader(dbfContent);
            int size = 0;

            // Attributes are matched to records purely by position in the dBase file.
            int index = 0;
            // The loop always ends, because GetShapeElement either advances size by at least the
            // 8-byte record header or sets it to content.Length.
            while (content.Length > size)
            {
                ShapeElement result = this.GetShapeElement(content, ref size);
                if (result != null)
                {
                    C1ShapeAttributes attribute = null;
                    if (index < dbfReader.Attributes.Count)
                    {
                        attribute = dbfReader.Attributes[index];
                        // The row counter only moves on while rows remain; once the dBase rows run
                        // out, later shapes get a null attribute.
                        index++;
                    }

                    results.Add(result, attribute);
                }
                else
                {
                    // A record that yields no element still uses up its row, so later shapes stay
                    // aligned. With records [polygon, null shape, polygon], the shapes get rows 0
                    // and 2.
                    index++;
                }
            }

            return results;
        }

        /// <summary>
        /// Gets the shape element.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="startIndex">The start index.</param>
        /// <returns>ShapeElement.</returns>
        public ShapeElement GetShapeElement(byte[] content, ref int startIndex)
        {
            // Fewer than 8 bytes cannot hold a record header. Setting startIndex to the end stops
            // the caller's loop.
            if (content.Length - startIndex < 8)
            {
                startIndex = content.Length;
                return null;
            }

            // Record header integers are big-endian. ConvertBigToLittle reverses the bytes that
            // BitConverter read in machine order, which is little-endian on common platforms.
            int recordNumber = this.ConvertBigToLittle(BitConverter.ToInt32(content, startIndex));
            startIndex = startIndex + 4;

            // The content length counts 16-bit words, not bytes.
            int contentLength = this.ConvertBigToLittle(BitConverter.ToInt32(content, startIndex));
            startIndex = startIndex + 4;
            int remaining = content.Length - startIndex;
            // A length of 60 words means 120 bytes. If only 100 bytes remain, 60 is more than 100
            // / 2, so the offset becomes 100 and the record takes the rest of the data. A negative
            // length does the same.
            int offset = (contentLength < 0 || contentLength > remaining / 2) ? remaining : 2 * contentLength;

            byte[] recordContent = ShapeUtil.GetBytes(content, startIndex, offset);
            startIndex = startIndex + offset;

            // The first 4 bytes of the record content hold the shape type. Without them nothing
            // can be parsed.
            if (recordContent.Length < 4)
            {
                return null;
            }

            // The type integer is little-endian and is cast without checking, so unknown values
            // reach the default path.
            ShapeFileType type = ShapeUtil.GetShapeType(BitConverter.ToInt32(recordContent, 0));
            switch (type)
            {
                case ShapeFileType.NullShape:
                    return null;
                case ShapeFileType.Polygon:
                case ShapeFileType.PolygonZ:
                case ShapeFileType.PolygonM:
                    // 44 bytes covers the 4-byte type, the 32-byte bounding box and the two 4-byte
                    // counts. Shorter records are dropped.
                    return recordContent.Length < 44 ? null : this.GetShapePolygon(recordContent);
                case ShapeFileType.PolyLine:
                case ShapeFileType.PolyLineM:
                case ShapeFileType.PolyLineZ:
                    return recordContent.Length < 44 ? null : this.GetShapePolyLine(recordContent);
            }

            // Any type not listed here, including point types, gives null, and the caller still
            // uses up an attribute row for it.
            return null;
        }

        /// <summary>
        /// Gets the shape polygon.
        /// </summary>
        /// <param name="recordContent">Content of the record.</param>
        /// <returns>ShapePolygon.</returns>
        public ShapePolygon GetShapePolygon(byte[] recordContent)
        {
            ShapePolygon result = new ShapePolygon();

            double[] envelope = new double[4];
            for (int i = 0; i < 4; i++)
            {
                // The bounding box is four little-endian doubles at bytes 4 to 35.
                envelope[i] = BitConverter.ToDouble(recordContent, 4 + 8 * i);
            }

            result.Box.SetValue(envelope);
            result.NumParts = BitConverter.ToInt32(recordContent, 36);
            // These counts come from the file, so the loops below also check them against the
            // bytes that are actually there.
            result.NumPoints = BitConverter.ToInt32(recordContent, 40);

            // Part i occupies bytes 44 + 4i to 48 + 4i, which the long arithmetic checks without
            // overflow. With a 52-byte record, parts 0 and 1 are read and the loop stops at part
            // 2.
            for (int i = 0; i < result.NumParts && 48L + i * 4L <= recordContent.Length; i++)
            {
                result.Parts.Add(BitConverter.ToInt32(recordContent, 44 + i * 4));
            }

            // Points start right after the part indices that were actually read. With one part
            // they start at byte 48.
            int offset = 44 + result.Parts.Count * 4;
            // Each point is a 16-byte x,y pair. Only NumPoints pairs are read, so any Z or M
            // values stored after them in PolygonZ or PolygonM records are ignored.
            for (int i = 0; i < result.NumPoints && offset + i * 16L + 16 <= recordContent.Length; i++)
            {
                double x = BitConverter.ToDouble(recordContent, offset + i * 16);
                double y = BitConverter.ToDouble(recordContent, offset + i * 16 + 8);
                result.Points.Add(new Point(x, y));
            }

            return result;
        }

        /// <summary>
        /// Gets the shape polyline.
        /// </summary>
        /// <param name="recordContent">Content of the record.</param>
        /// <returns>ShapePolyline.</returns>
        public ShapePolyline GetShapePolyLine(byte[] recordContent)
        {
            // Parses the same record layout as GetShapePolygon; only the element type returned
            // differs.
            ShapePolyline result = new ShapePolyline();

            double[] envelope = new double[4];
            for (int i = 0; i < 4; i++)
            {
                envelope[i] = BitConverter.ToDouble(recordContent, 4 + 8 * i);
            }

            result.Box.SetValue(envelope);
            result.NumParts = BitConverter.ToInt32(recordContent, 36);
            result.NumPoints = BitConverter.ToInt32(recordContent, 40);

            for (int i = 0; i < result.NumParts && 48L + i * 4L <= recordContent.Length; i++)
            {
                result.Parts.Add(BitConverter.ToInt32(recordContent, 44 + i * 4));
            }

            int offset = 44 + result.Parts.Count * 4;
            for (int i = 0; i < result.NumPoints && offset + i * 16L + 16 <= recordContent.Length; i++)
            {
                double x = BitConverter.ToDouble(recordContent, offset + i * 16);
                double y = BitConverter.ToDouble(recordContent, offset + i * 16 + 8);
                result.Points.Add(new Point(x, y));
            }

            return result;
        }

        /// <summary>
        /// Contacts the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The targat.</param>
        /// <returns>List&lt;C1VectorItemBase&gt;.</returns>
        public List<C1VectorItemBase> Contact(List<C1VectorItemBase> source, List<C1VectorItemBase> target)
        {
            // Appends target to source in place and returns that same source list.
            foreach (var item in target)
            {
                source.Add(item);
            }

            return source;
        }

        /// <summary>
        /// Converts the big to little.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>System.Int32.</returns>
        public int ConvertBigToLittle(int code)
        {
            // unchecked allows the final cast to int to wrap. Without it, a result with the high
            // bit set would throw in a checked context.
            unchecked
            {
                ulong number = 0;
                // Each mask moves one byte to its mirrored position. Bytes 00 00 00 0A read on a
                // little-endian machine give 0x0A000000, which becomes 10.
                number = ((((ulong)code) & 0xFF) << 24);
                number += ((((ulong)code) & 0xFF00) << 8);
                number += ((((ulong)code) & 0xFF0000) >> 8);
                number += ((((ulong)code) & 0xFF000000) >> 24);
                return (int)number;
            }
        }

        /// <summary>
        /// Create the point collection.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <returns>PointCollection.</returns>
        public PointCollection GetPoints(List<Point> points, int start, int end)
        {
            PointCollection results = new PointCollection();
            for (int i = start; i < points.Count && i < end; i++)
            {
                // Unlike ShapePolygon.GetPoints, negative indices are skipped one by one instead
                // of being clamped at the start, while the closing point is still taken from
                // Math.Max(start, 0).
                if (i >= 0)
                {
                    results.Add(points[i]);
                    if (i == (end - 1))
                    {
                        Point current = points[i];
                        Point start_point = points[Math.Max(start, 0)];
                        if (current.X != start_point.X || current.Y != start_point.Y)
                            results.Add(start_point);
                    }
                }
            }
            return results;
        }
    }

    /// <summary>
    /// Class ShapeReader.
    /// </summary>
    public static class ShapeReader
    {
        /// <summary>
        /// Reads the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>Dictionary&lt;C1VectorItemBase, C1ShapeAttributes&gt;.</returns>
        public static Dictionary<C1VectorItemBase, C1ShapeAttributes> Read(Stream stream)
        {
            return Read(stream, null);
        }

        /// <summary>
        /// Reads the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="dbfStream">The DBF stream.</param>
        /// <returns>Dictionary&lt;C1VectorItemBase, C1ShapeAttributes&gt;.</returns>
        public static Dictionary<C1VectorItemBase, C1ShapeAttributes> Read(Stream stream, Stream dbfStream)
        {
            // A null or empty stream gives an empty dictionary. Reading Length needs a stream that
            // supports seeking.
            if (stream == null || stream.Length == 0)
            {
                return new Dictionary<C1VectorItemBase, C1ShapeAttributes>();
            }
            // The buffer is sized to the whole stream, but reading starts at the current position.
            // Any bytes not filled stay zero.
            byte[] bytes = new byte[stream.Length];
            ReadFully(stream, bytes);

            byte[] dbfBytes = null;
            // Without a dBase stream, dbfBytes stays null and the attributes come only from what
            // DBaseReader makes of null.
            if (dbfStream != null && dbfStream.Length != 0)
            {
                dbfBytes = new byte[dbfStream.Length];
                ReadFully(dbfStream, dbfBytes);
            }

            return Read(bytes, dbfBytes);
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked for, so the loop keeps reading until the
        /// buffer is full or the stream returns nothing.
        /// </summary>
        private static void ReadFully(Stream source, byte[] buffer)
        {
            int total = 0;
            while (total < buffer.Length)
            {
                int read = source.Read(buffer, total, buffer.Length - total);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }
        }

        /// <summary>
        /// Reads the specified content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>Dictionary&lt;C1VectorItemBase, C1ShapeAttributes&gt;.</returns>
        public static  Dictionary<C1VectorItemBase, C1ShapeAttributes> Read(byte[] content)
        {
            return Read(content, null);
        }

        /// <summary>
        /// Reads the specified content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="dbfContent">Content of the DBF.</param>
        /// <returns>Dictionary&lt;C1VectorItemBase, C1ShapeAttributes&gt;.</returns>
        public static Dictionary<C1VectorItemBase, C1ShapeAttributes> Read(byte[] content, byte[] dbfContent)
        {
            // Each call uses a new reader, so calls share no state.
            ShapeFileReader reader = new ShapeFileReader();
            return reader.Reader(content, dbfContent);
        }
    }

    /// <summary>
    /// Shared helpers for slicing raw bytes, mapping shape types and turning dBase field text into
    /// typed values.
    /// </summary>
    internal static class ShapeUtil
    {
        /// <summary>
        /// Gets the bytes.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="length">The length.</param>
        /// <returns>System.Byte[].</returns>
        public static byte[] GetBytes(byte[] bytes, int startIndex, int length)
        {
            // The result always has the requested length. When the source runs out early, the
            // trailing bytes stay zero.
            byte[] result = new byte[length];
            int index = 0;

            for (int i = startIndex; i < bytes.Length && i < length + startIndex; i++)
            {
                result[index++] = bytes[i];
            }

            return result;
        }

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>ShapeFileType.</returns>
        public static ShapeFileType GetShapeType(int type)
        {
            return (ShapeFileType)type;
        }

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns>ShapeFileType.</returns>
        public static ShapeFileType GetShapeType(C1VectorItemBase vector)
        {
            // Vector items other than polygons and polylines map to NullShape.
            if (vector is C1VectorPolygon)
            {
                return ShapeFileType.Polygon;
            }
            else if (vector is C1VectorPolyline)
            {
                return ShapeFileType.PolyLine;
            }
            return ShapeFileType.NullShape;
        }

        /// <summary>
        /// Safes to int.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Int32.</returns>
        public static int SafeToInt(string value)
        {
            int r = 0;
            // TryParse sets r to its default when parsing fails, so bad text yields 0 and never
            // throws. The same holds for the parsers below.
            int.TryParse(value, out r);
            return r;
        }

        /// <summary>
        /// Safes to double.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Double.</returns>
        public static double SafeToDouble(string value)
        {
            double r = 0;
            // Parsing uses the current culture, so the decimal separator follows the machine's
            // settings.
            double.TryParse(value, out r);
            return r;
        }

        /// <summary>
        /// Safes to float.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Single.</returns>
        public static float SafeToFloat(string value)
        {
            float r = 0;
            float.TryParse(value, out r);
            return r;
        }

        /// <summary>
        /// Safes to string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.String.</returns>
        public static string SafeToString(string value)
        {
            if (value != null)
            {
                // Null becomes an empty string, and any other value has its leading and trailing
                // whitespace removed.
                return value.Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// Safes to datetime.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>DateTime.</returns>
        public static DateTime SafeToDateTime(string value)
        {
            DateTime r = new DateTime();
            // When parsing fails the result is DateTime.MinValue.
            DateTime.TryParse(value, out r);
            return r;
        }

        /// <summary>
        /// Safes to decimal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Decimal.</returns>
        public static decimal SafeToDecimal(string value)
        {
            decimal r = 0;
            decimal.TryParse(value, out r);
            return r;
        }

        /// <summary>
        /// Safes to logical.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Boolean.</returns>
        public static bool SafeToLogical(string value)
        {
            bool r = false;
            bool.TryParse(value, out r);
            return r;
        }
    }
}
