/*
 * Parses the records of a shapefile main file into map vector items and pairs each one with a row
 * of attributes from the matching dBase content. Reader drops the fixed file header, then
 * GetShapeElements walks the records with an offset that GetShapeElement advances by reference.
 * The polygon and polyline parsers read each record body into a ShapeElement, whose Read splits it
 * into one vector item per part. Record headers are big-endian and are byte-swapped with
 * ConvertBigToLittle, while record bodies are read with BitConverter in the machine's byte order.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

namespace C1.Silverlight.Maps
{
    internal class ShapeFileReader
    {
        private const int FileHeaderLength = 100;

        public Dictionary<C1VectorItemBase, C1ShapeAttributes> Reader(byte[] content, byte[] dbfContent)
        {
            var result = new Dictionary<C1VectorItemBase, C1ShapeAttributes>();
            var bytes = ShapeUtil.GetBytes(content, FileHeaderLength, content.Length - FileHeaderLength);
            var shapeElements = this.GetShapeElements(bytes, dbfContent);

            if (shapeElements != null && shapeElements.Count > 0)
            {
                var tempResult = new List<C1VectorItemBase>();
                foreach (var item in shapeElements)
                {
                    // Every vector item produced from one shape shares the same attributes object,
                    // or null when that shape had none.
                    tempResult = item.Key.Read();
                    foreach (var vectorItem in tempResult)
                    {
                        result.Add(vectorItem, item.Value);
                    }
                }
            }
            return result;
        }

        public Dictionary<ShapeElement, C1ShapeAttributes> GetShapeElements(byte[] content, byte[] dbfContent)
        {
            var shapeElements = new Dictionary<ShapeElement, C1ShapeAttributes>();
            var dbfReader = new DBaseReader(dbfContent);
            int startIndex = 0;
            int count = 0;
            // startIndex is passed by reference, so each call consumes one whole record; the loop
            // ends when the offset reaches or passes the end of the content.
            while (content.Length > startIndex)
            {
                var shapeElement = this.GetShapeElement(content, ref startIndex);
                if (shapeElement != null)
                {
                    C1ShapeAttributes attribute = null;
                    // Attributes are matched to records by position; once the dBase rows run out,
                    // later shapes get null.
                    if (count < dbfReader.Attributes.Count)
                    {
                        attribute = dbfReader.Attributes[count];
                        count += 1;
                    }
                    shapeElements.Add(shapeElement, attribute);
                }
                else
                {
                    // A record that yields no element still uses up a position, so the shapes that
                    // follow stay aligned with their own rows.
                    count += 1;
                }
            }
            return shapeElements;
        }

        public ShapeElement GetShapeElement(byte[] content, ref int startIndex)
        {
            //Record header
            this.ConvertBigToLittle(BitConverter.ToInt32(content, startIndex));
            startIndex = startIndex + 4;
            // The record length counts 16-bit words, so 48 means 96 bytes; a negative length, or
            // one longer than what is left, is replaced by the remaining byte count.
            int contentLength = this.ConvertBigToLittle(BitConverter.ToInt32(content, startIndex));
            startIndex = startIndex + 4;
            int remaining = content.Length - startIndex;
            int length = (contentLength < 0 || contentLength > remaining / 2) ? remaining : 2 * contentLength;

            //Extract the recordcontent
            var recordContent = ShapeUtil.GetBytes(content, startIndex, length);
            startIndex = startIndex + length;
            // The first four bytes of the body hold the shape type; null shapes and any type
            // outside the polygon and polyline families give null.
            var shapeType = ShapeUtil.GetShapeType(BitConverter.ToInt32(recordContent, 0));
            switch (shapeType)
            {
                case ShapeFileType.NullShape:
                    return null;
                case ShapeFileType.Polygon:
                case ShapeFileType.PolygonZ:
                case ShapeFileType.PolygonM:
                    return this.GetShapePolygon(recordContent);
                case ShapeFileType.PolyLine:
                case ShapeFileType.PolyLineZ:
                case ShapeFileType.PolyLineM:
                    return this.GetShapePolyLine(recordContent);
                default:
                    return null;
            }
        }

        public ShapePolygon GetShapePolygon(byte[] recordContent)
        {
            ShapePolygon shapeFileLine = new ShapePolygon();
            // Body layout: shape type at byte 0, four bounding-box doubles at bytes 4 to 35, part
            // count at 36, point count at 40, then one Int32 start index per part beginning at 44.
            var contentBuildedByDouble = new double[4];
            for (int j = 0; j < 4; j++)
            {
                contentBuildedByDouble[j] = BitConverter.ToDouble(recordContent, 4 + 8 * j);
            }
            shapeFileLine.Box.SetValue(contentBuildedByDouble);
            shapeFileLine.NumParts = BitConverter.ToInt32(recordContent, 36);
            shapeFileLine.NumPoints = BitConverter.ToInt32(recordContent, 40);
            int index = 0;
            for (index = 0; index < shapeFileLine.NumParts; index++)
            {
                shapeFileLine.Parts.Add(BitConverter.ToInt32(recordContent, 44 + index * 4));
            }
            // Points follow the part indices as pairs of doubles, 16 bytes each; with 2 parts they
            // start at byte 52, and the first double of each pair becomes X and the second becomes
            // Y.
            var pointIndex = 44 + shapeFileLine.NumParts * 4;
            for (int pointCount = 0; pointCount < shapeFileLine.NumPoints; pointCount++)
            {
                var lat = BitConverter.ToDouble(recordContent, pointIndex + pointCount * 16);
                var lng = BitConverter.ToDouble(recordContent, pointIndex + pointCount * 16 + 8);
                shapeFileLine.Points.Add(new Point(lat, lng));
            }
            return shapeFileLine;
        }

        /// <summary>
        /// Reads the same layout as GetShapePolygon but builds a ShapePolyline, so its Read yields
        /// open lines instead of closed rings.
        /// </summary>
        public ShapePolyline GetShapePolyLine(byte[] recordContent)
        {
            ShapePolyline shapeFileLine = new ShapePolyline();

            var contentBuildedByDouble = new double[4];
            for (int j = 0; j < 4; j++)
            {
                contentBuildedByDouble[j] = BitConverter.ToDouble(recordContent, 4 + 8 * j);
            }
            shapeFileLine.Box.SetValue(contentBuildedByDouble);
            shapeFileLine.NumParts = BitConverter.ToInt32(recordContent, 36);
            shapeFileLine.NumPoints = BitConverter.ToInt32(recordContent, 40);
            int index = 0;
            for (index = 0; index < shapeFileLine.NumParts; index++)
            {
                shapeFileLine.Parts.Add(BitConverter.ToInt32(recordContent, 44 + index * 4));
            }
            var pointIndex = 44 + shapeFileLine.NumParts * 4;
            for (int pointCount = 0; pointCount < shapeFileLine.NumPoints; pointCount++)
            {
                var lat = BitConverter.ToDouble(recordContent, pointIndex + pointCount * 16);
                var lng = BitConverter.ToDouble(recordContent, pointIndex + pointCount * 16 + 8);
                shapeFileLine.Points.Add(new Point(lat, lng));
            }
            return shapeFileLine;
        }

        /// <summary>
        /// Appends the items of target to source in place and returns that same source list.
        /// </summary>
        public List<C1VectorItemBase> Contact(List<C1VectorItemBase> source, List<C1VectorItemBase> target)
        {
            foreach (var element in target)
            {
                source.Add(element);
            }
            return source;
        }

        /// <summary>
        /// Reverses the byte order of a 32-bit value; the bytes 00 00 00 32 read on a little-endian
        /// machine give 0x32000000, which swaps to 50. A swapped value above Int32.MaxValue makes
        /// Convert.ToInt32 throw OverflowException.
        /// </summary>
        public Int32 ConvertBigToLittle(Int32 code)
        {
            UInt32 big = (UInt32)code;
            UInt32 big1 = big << 24;
            UInt32 big2 = (big << 8) & 0x00ff0000;
            UInt32 big3 = (big >> 8) & 0x0000ff00;
            UInt32 big4 = (big >> 24);
            return Convert.ToInt32(big1 | big2 | big3 | big4);
        }

        /// <summary>
        /// Copies the range [start, end) with the same bounds checks as the polyline version and
        /// closes it like the polygon version, repeating the first point after the last when the
        /// two differ.
        /// </summary>
        public PointCollection GetPoints(List<Point> points, int start, int end)
        {
            var collections = new PointCollection();
            for (int i = start; i < points.Count && i < end; i++)
            {
                if (i >= 0)
                {
                    collections.Add(points[i]);
                    if (i == end - 1 && (points[i].X != points[start].X || points[i].Y != points[start].Y))
                    {
                        collections.Add(points[start]);
                    }
                }
            }
            return collections;
        }
    }
}
