/*
 * Parses a shapefile from one stream into geometry objects and, when a second stream holds a DBF
 * table, pairs each geometry with the attribute row at the same position. The shape stream is read
 * fully into a byte array and its 100-byte header is checked. Records are then decoded one after
 * another by a factory that picks a record class from each record's shape type; each class reads
 * its own content and later turns itself into a point, line string, polygon, multipolygon or
 * multipoint. Every read advances one shared position index through the array, so reads must
 * follow the file layout exactly. Failures while parsing give an empty result, or geometry without
 * attributes, rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace C1.FlexMap
{
    /// <summary>
    /// Shape file parser.
    /// </summary>
    /// <remarks>
    /// 1, http://www.esri.com/library/whitepapers/pdfs/shapefile.pdf
    /// </remarks>
    public static class ShapeReader
    {
        /// <summary>
        /// Byte sizes of the two field kinds in the format; the offsets worked out below are sums
        /// of these.
        /// </summary>
        private const int IntSize = 4;
        private const int DoubleSize = 8;

        /// <summary>
        /// Reads data from two streams and returns enumeration of GeoGeometry defined by shp stream.
        /// </summary>
        public static IEnumerable<GeoGeometryRecord> Read(Stream shpStream, Stream dbfStream)
        {
            if (shpStream == null)
                return Enumerable.Empty<GeoGeometryRecord>();

            IEnumerable<GeoGeometry> ret;
            try
            {
                // All records are parsed here, inside the try. DecodeSpatial returns a deferred
                // Select, though, so ToGeoGeometry runs only when the caller enumerates, and an
                // exception from it is not caught here. Each enumeration builds new geometry
                // objects.
                ret = DecodeSpatial(shpStream);
            }
            catch (Exception)
            {
                return Enumerable.Empty<GeoGeometryRecord>();
            }


            // Without attributes, the null geometries that come from Null records are simply
            // filtered out.
            if (dbfStream == null)
                return ret.Where(x => x != null).Select(x => new GeoGeometryRecord(x, null));

            IList<IDbfRecord> dbfRecords;
            try
            {
                // The DBF stream and its reader are disposed here even when reading fails; the
                // shape stream is left open for the caller.
                using (dbfStream)
                    using (var reader = new DbfReader(dbfStream))
                        dbfRecords = reader.ReadRecords().ToList();
            }
            catch (Exception)
            {
                // A DBF read failure still returns the shapes, only without attribute data.
                return ret.Where(x => x != null).Select(x => new GeoGeometryRecord(x, null));
            }

            // Rows are matched to shapes by position. Null shapes are still in place here, so each
            // row stays with its own shape; they are dropped after pairing. Shapes beyond the last
            // row get null data.
            return ret.Select((s, i) =>
                                       {
                                           // Example: three shapes and two rows give rows 0 and 1
                                           // to shapes 0 and 1 and null data to shape 2. Rows
                                           // beyond the shape count are ignored.
                                           var dbfData = i <= dbfRecords.Count - 1 ? new DbfRecordData(dbfRecords[i]) : null;
                                           return s == null ? null : new GeoGeometryRecord(s, dbfData);
                                       }).Where(r => r != null);
        }

        private static IEnumerable<GeoGeometry> DecodeSpatial(Stream stream)
        {
            return DecodeSpatial(ToBytes(stream));
        }


        /// <summary>
        /// Throws on a bad header or a MultiPatch file. It returns an empty sequence for a file
        /// whose header type is Null.
        /// </summary>
        private static IEnumerable<GeoGeometry> DecodeSpatial(byte[] data)
        {
            int position;
            // After a valid header, position is 100, where the first record starts.
            var header = ShapefileHeader.Decode(data, out position);
            if (header == null)
                throw new Exception("Shapefile has invalid content.");

            if (header.ShapeType == EsriShapeType.Null)
                return Enumerable.Empty<GeoGeometry>();

            if (header.ShapeType == EsriShapeType.MultiPatch)
                throw new Exception("MultiPatch decoding is not supported.");

            var records = new List<EsriShapeRecord>();
            // Records are read up to the end of the byte array, not up to the header's FileLength.
            // A truncated last record makes ReadInt or ReadDouble throw, and Read turns that into
            // an empty result.
            while (position < data.Length)
            {
                var record = EsriShapeRecord.Decode(data, ref position);
                if (record != null)
                {
                    records.Add(record);
                }
            }

            // Null and MultiPatch records map to null geometry and are kept here, so positions stay
            // aligned with the attribute rows; Read drops them after pairing.
            return records.Select(x => x.ToGeoGeometry());
        }

        private enum ByteOrder
        {
            LittleEndian,
            BigEndian,
        }

        /// <summary>
        /// Holds the values of the fixed 100-byte file header.
        /// </summary>
        private class ShapefileHeader
        {
            public int FileLength { get; private set; }
            public int Version { get; private set; }
            public EsriShapeType ShapeType { get; private set; }
            public double MinX { get; private set; }
            public double MaxX { get; private set; }
            public double MinY { get; private set; }
            public double MaxY { get; private set; }
            public double MinZ { get; private set; }
            public double MaxZ { get; private set; }
            public double MinM { get; private set; }
            public double MaxM { get; private set; }

            private const int EsriShapefileCode = 9994;
            private const int EsriHeaderLength = 100;


            /// <summary>
            /// Returns null, and Read then gives an empty result, when the array is shorter than
            /// 100 bytes or the leading code does not match.
            /// </summary>
            public static ShapefileHeader Decode(byte[] data, out int position)
            {
                position = 0;
                if (data == null || data.Length < EsriHeaderLength)
                    return null;
                // The leading code and FileLength are big-endian, while everything after them is
                // little-endian, because the format mixes byte orders.
                var code = ReadInt(data, ref position, ByteOrder.BigEndian);
                if (code != EsriShapefileCode)
                    return null;

                // Skips the five integers between the code and FileLength, so FileLength is read
                // at byte 24.
                position += 5 * IntSize;
                // Bounds are read in file order Xmin, Ymin, Xmax, Ymax, Zmin, Zmax, Mmin, Mmax,
                // which is not the order the properties are declared in. Position ends at 4 + 20 +
                // 4 + 4 + 4 + 8 * 8 = 100.
                return new ShapefileHeader
                {
                    FileLength = ReadInt(data, ref position, ByteOrder.BigEndian),
                    Version = ReadInt(data, ref position, ByteOrder.LittleEndian),
                    ShapeType = (EsriShapeType) ReadInt(data, ref position, ByteOrder.LittleEndian),
                    MinX = ReadDouble(data, ref position, ByteOrder.LittleEndian),
                    MinY = ReadDouble(data, ref position, ByteOrder.LittleEndian),
                    MaxX = ReadDouble(data, ref position, ByteOrder.LittleEndian),
                    MaxY = ReadDouble(data, ref position, ByteOrder.LittleEndian),
                    MinZ = ReadDouble(data, ref position, ByteOrder.LittleEndian),
                    MaxZ = ReadDouble(data, ref position, ByteOrder.LittleEndian),
                    MinM = ReadDouble(data, ref position, ByteOrder.LittleEndian),
                    MaxM = ReadDouble(data, ref position, ByteOrder.LittleEndian)
                };
            }
        }

        /// <summary>
        /// Base of all record kinds. Decode reads the 8-byte record header and the shape type,
        /// builds the matching subclass, then lets that subclass read its content from the current
        /// position.
        /// </summary>
        private abstract class EsriShapeRecord
        {
            protected int RecordNumber { get; private set; }
            protected int ContentLength { get; private set; }
            protected EsriShapeType Type { get; private set; }

            public abstract GeoGeometry ToGeoGeometry();
            public abstract void DecodeContent(byte[] data, ref int position);

            public static EsriShapeRecord Decode(byte[] data, ref int position)
            {
                var recordNum = ReadInt(data, ref position, ByteOrder.BigEndian);
                // ContentLength counts 16-bit words, which is why ReadPoints doubles it before
                // comparing it with byte counts.
                var contentLength = ReadInt(data, ref position, ByteOrder.BigEndian);
                var shapeType = (EsriShapeType) ReadInt(data, ref position, ByteOrder.LittleEndian);
                EsriShapeRecord record = CreateRecord(shapeType);
                record.RecordNumber = recordNum;
                // ContentLength must be set before DecodeContent, because vertex reading uses it
                // to decide whether M values are present.
                record.ContentLength = contentLength;
                record.DecodeContent(data, ref position);
                return record;
            }

            /// <summary>
            /// Type codes not listed fall back to a Null record and so yield a null geometry.
            /// </summary>
            private static EsriShapeRecord CreateRecord(EsriShapeType type)
            {
                switch (type)
                {
                    case EsriShapeType.Null:
                        return new EsriNullRecord();
                    case EsriShapeType.Point:
                    case EsriShapeType.PointZ:
                    case EsriShapeType.PointM:
                        return new EsriPointRecord(type);
                    case EsriShapeType.PolyLine:
                    case EsriShapeType.PolyLineZ:
                    case EsriShapeType.PolyLineM:
                        return new EsriPolyLineRecord(type);
                    case EsriShapeType.Polygon:
                    case EsriShapeType.PolygonZ:
                    case EsriShapeType.PolygonM:
                        return new EsriPolygonRecord(type);
                    case EsriShapeType.MultiPoint:
                    case EsriShapeType.MultiPointZ:
                    case EsriShapeType.MultiPointM:
                        return new EsriMultiPointRecord(type);
                    case EsriShapeType.MultiPatch:
                        return new EsriMultiPatchRecord();
                    default:
                        return new EsriNullRecord();
                }
            }

            protected EsriShapeRecord(EsriShapeType type)
            {
                Type = type;
            }
        }

        private enum EsriShapeType
        {
            Null = 0,
            Point = 1,
            PolyLine = 3,
            Polygon = 5,
            MultiPoint = 8,
            PointZ = 11,
            PolyLineZ = 13,
            PolygonZ = 15,
            MultiPointZ = 18,
            PointM = 21,
            PolyLineM = 23,
            PolygonM = 25,
            MultiPointM = 28,
            MultiPatch = 31,
        }

        private class EsriNullRecord : EsriShapeRecord
        {
            public EsriNullRecord()
                : base(EsriShapeType.Null)
            {
            }

            public override GeoGeometry ToGeoGeometry()
            {
                return null;
            }

            public override void DecodeContent(byte[] data, ref int position)
            {
                // A Null record holds only the shape type int, which Decode already consumed.
            }
        }

        /// <summary>
        /// Used both for point records in the file and, through ReadPoints, for every vertex of
        /// multipoint, line and polygon records. Z and M stay null when the type does not carry
        /// them.
        /// </summary>
        private class EsriPointRecord : EsriShapeRecord
        {
            private double X { get; set; }
            private double Y { get; set; }
            private double? Z { get; set; }
            private double? M { get; set; }

            public EsriPointRecord(EsriShapeType type)
                : base(type)
            {
            }

            public override GeoGeometry ToGeoGeometry()
            {
                return new GeoPoint(X, Y, Z, M);
            }

            public override void DecodeContent(byte[] data, ref int position)
            {
                X = ReadDouble(data, ref position, ByteOrder.LittleEndian);
                Y = ReadDouble(data, ref position, ByteOrder.LittleEndian);
                // Point reads only X and Y; PointM adds M; PointZ adds Z and then M. ReadPoints
                // packs its item buffer in this same order.
                switch (Type)
                {
                    case EsriShapeType.PointM:
                        M = ReadDouble(data, ref position, ByteOrder.LittleEndian);
                        break;

                    case EsriShapeType.PointZ:
                        Z = ReadDouble(data, ref position, ByteOrder.LittleEndian);
                        M = ReadDouble(data, ref position, ByteOrder.LittleEndian);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the 32-byte bounding box that opens multipoint, line and polygon content, in Xmin,
        /// Ymin, Xmax, Ymax order.
        /// </summary>
        private abstract class EsriBoundedRecord : EsriShapeRecord
        {
            protected double MinX { get; set; }
            protected double MaxX { get; set; }
            protected double MinY { get; set; }
            protected double MaxY { get; set; }

            protected EsriBoundedRecord(EsriShapeType type)
                : base(type)
            {
            }

            public override void DecodeContent(byte[] data, ref int position)
            {
                MinX = ReadDouble(data, ref position, ByteOrder.LittleEndian);
                MinY = ReadDouble(data, ref position, ByteOrder.LittleEndian);
                MaxX = ReadDouble(data, ref position, ByteOrder.LittleEndian);
                MaxY = ReadDouble(data, ref position, ByteOrder.LittleEndian);
            }
        }

        private abstract class EsriCompositeRecord : EsriBoundedRecord
        {
            protected int NumParts { get; private set; }
            protected IList<int> Parts { get; private set; }
            protected int NumPoints { get; private set; }
            protected IList<EsriPointRecord> Points { get; private set; }

            protected EsriCompositeRecord(EsriShapeType type)
                : base(type)
            {
            }

            /// <summary>
            /// After the box, the content holds the part count, the point count, one start index
            /// per part, and then the point arrays.
            /// </summary>
            public override void DecodeContent(byte[] data, ref int position)
            {
                base.DecodeContent(data, ref position);
                NumParts = ReadInt(data, ref position, ByteOrder.LittleEndian);
                NumPoints = ReadInt(data, ref position, ByteOrder.LittleEndian);
                // Counts are checked against the bytes left before any list is sized, so a corrupt
                // count throws instead of allocating a huge list. NumParts is checked first, which
                // keeps NumParts * IntSize in the next check no larger than the remaining bytes,
                // so it cannot overflow.
                CheckCount(NumParts, data.Length - position, IntSize);
                CheckCount(NumPoints, data.Length - position - NumParts * IntSize, 2 * DoubleSize);
                var parts = new List<int>(NumParts);
                for (var i = 0; i < NumParts; i++)
                {
                    parts.Add(ReadInt(data, ref position, ByteOrder.LittleEndian));
                }

                Parts = parts;

                // contentRead is the bytes of content already consumed: shape type, box, the two
                // counts and the part indices. With 2 parts this is 4 + 32 + 8 + 8 = 52.
                Points = ReadPoints(data, ref position, ToPointType(Type), NumPoints,
                    IntSize + 4 * DoubleSize + 2 * IntSize + NumParts * IntSize, ContentLength);
            }

            /// <summary>
            /// Maps a container type to the type of its vertices. Types not listed, such as Point
            /// or PointZ, throw.
            /// </summary>
            internal static EsriShapeType ToPointType(EsriShapeType type)
            {
                switch (type)
                {
                    case EsriShapeType.PolyLine:
                    case EsriShapeType.Polygon:
                    case EsriShapeType.MultiPoint:
                        return EsriShapeType.Point;
                    case EsriShapeType.PolyLineZ:
                    case EsriShapeType.PolygonZ:
                    case EsriShapeType.MultiPointZ:
                        return EsriShapeType.PointZ;
                    case EsriShapeType.PointM:
                    case EsriShapeType.PolyLineM:
                    case EsriShapeType.PolygonM:
                    case EsriShapeType.MultiPointM:
                        return EsriShapeType.PointM;
                    default:
                        throw new Exception("Shapefile has invalid content.");
                }
            }
        }

        private class EsriMultiPointRecord : EsriBoundedRecord
        {
            private IList<EsriPointRecord> Points { get; set; }

            public EsriMultiPointRecord(EsriShapeType type)
                : base(type)
            {
            }

            public override GeoGeometry ToGeoGeometry()
            {
                return new GeoMultiPoint(Points.Select(x => x.ToGeoGeometry() as GeoPoint).Where(x => x != null));
            }

            public override void DecodeContent(byte[] data, ref int position)
            {
                base.DecodeContent(data, ref position);
                // Here contentRead is the shape type, the box and this count: 4 + 32 + 4 = 40
                // bytes.
                var pointCount = ReadInt(data, ref position, ByteOrder.LittleEndian);
                // 16 bytes for X and Y is the least a point takes.
                CheckCount(pointCount, data.Length - position, 2 * DoubleSize);
                Points = ReadPoints(data, ref position,
                    EsriCompositeRecord.ToPointType(Type),
                    pointCount, 2 * IntSize + 4 * DoubleSize, ContentLength);
            }
        }

        private class EsriPolyLineRecord : EsriCompositeRecord
        {
            public EsriPolyLineRecord(EsriShapeType type)
                : base(type)
            {
            }

            /// <summary>
            /// Points from all parts are joined into one line string; the Parts indices are not
            /// consulted here.
            /// </summary>
            public override GeoGeometry ToGeoGeometry()
            {
                return new GeoLineString(Points.Select(x => x.ToGeoGeometry()).Cast<GeoPoint>());
            }
        }

        private class EsriPolygonRecord : EsriCompositeRecord
        {
            public EsriPolygonRecord(EsriShapeType type)
                : base(type)
            {
            }

            public override GeoGeometry ToGeoGeometry()
            {
                // breaks holds each part's start index followed by the point count. getGroupId
                // drops every break at or below i and returns the next one, so a point's key is
                // the start of the following part. Example: Parts {0, 4} with 9 points gives
                // breaks {0, 4, 9}, so points 0 to 3 get key 4 and points 4 to 8 get key 9.
                var breaks = new Queue<int>(Parts.Concat(new[] { Points.Count }));
                Func<int, int> getGroupId = (i) =>
                                                {
                                                    while (i >= breaks.Peek())
                                                        breaks.Dequeue();
                                                    return breaks.Peek();
                                                };

                // getGroupId changes the queue, so grouping relies on GroupBy reading the points
                // once and in order. The query is deferred and runs in the foreach below.
                var rings = Points
                  .Select((p, i) => new { p, i })
                  .GroupBy(x => getGroupId(x.i), x => x.p)
                  .Select(ring => ring.AsEnumerable());
                var polygons = new Queue<List<GeoLinearRing>>();
                List<GeoLinearRing> linearRings = null;
                foreach (var item in rings)
                {
                    var points = item.Select(x => x.ToGeoGeometry()).Cast<GeoPoint>().ToList();
                    var ring = new GeoLinearRing(points);
                    // A clockwise ring starts a new polygon, and a counterclockwise ring is added
                    // as a hole to the latest one. A counterclockwise ring met before any
                    // clockwise ring is left out, and so is a collinear ring.
                    var orientation = DetermineOrientation(points);
                    if (orientation == Orientation.Clockwise)
                    {
                        linearRings = new List<GeoLinearRing> {ring};
                        polygons.Enqueue(linearRings);
                    }
                    else if (orientation == Orientation.Counterclockwise)
                    {
                        if (polygons.Count > 0)
                        {
                            linearRings.Add(ring);
                        }
                    }
                }

                GeoGeometry ret;
                // Exactly one outer ring gives a single polygon; zero or several give a
                // multipolygon.
                if (polygons.Count == 1)
                    ret = new GeoPolygon(polygons.Peek());
                else
                    ret = new GeoMultiPolygon(polygons.Select(x => new GeoPolygon(x)));

                return ret;
            }
        }

        private class EsriMultiPatchRecord : EsriShapeRecord
        {
            public EsriMultiPatchRecord()
                : base(EsriShapeType.MultiPatch)
            {
            }

            /// <summary>
            /// Yields no geometry. Files whose header type is MultiPatch are rejected earlier, in
            /// DecodeSpatial.
            /// </summary>
            public override GeoGeometry ToGeoGeometry()
            {
                return null;
            }

            public override void DecodeContent(byte[] data, ref int position)
            {
                position += ContentLength * IntSize;
            }
        }

        private enum Orientation
        {
            Clockwise,
            Counterclockwise,
            Collinear,
        }

        private static double ReadDouble(byte[] bytes, ref int position, ByteOrder byteOrder)
        {
            // The == binds tighter than ^, so bytes are swapped only when the host order differs
            // from the requested order. The swap happens in place, leaving those bytes in host
            // order in the source array, so they must not be read a second time.
            if (BitConverter.IsLittleEndian ^ byteOrder == ByteOrder.LittleEndian)
            {
                Array.Reverse(bytes, position, DoubleSize);
            }

            var ret = BitConverter.ToDouble(bytes, position);
            position += DoubleSize;
            return ret;
        }

        private static int ReadInt(byte[] bytes, ref int position, ByteOrder byteOrder)
        {
            // Same in-place swap as ReadDouble, over 4 bytes.
            if (BitConverter.IsLittleEndian ^ byteOrder == ByteOrder.LittleEndian)
            {
                Array.Reverse(bytes, position, IntSize);
            }

            var ret = BitConverter.ToInt32(bytes, position);
            position += IntSize;
            return ret;
        }

        private static void CheckCount(int count, int remaining, int itemSize)
        {
            // Dividing remaining by itemSize, instead of multiplying count, avoids overflow.
            // Example: 100 bytes left with 16-byte items allows at most 6.
            if (count < 0 || remaining < 0 || count > remaining / itemSize)
                throw new Exception("Shapefile has invalid content.");
        }

        private static List<EsriPointRecord> ReadPoints(byte[] data, ref int position, EsriShapeType pointType, int count, int contentRead, int contentLength)
        {
            // All X and Y pairs come first. Z and M values follow in separate arrays, each after a
            // two-value range. M is optional after Z, so the record length decides.
            var xyPosition = position;
            position += count * 2 * DoubleSize;
            var zPosition = -1;
            if (pointType == EsriShapeType.PointZ)
            {
                // The Z section skips its 16-byte range pair before the per-point values. Position
                // then moves past all Z values.
                zPosition = position + 2 * DoubleSize;
                position = zPosition + count * DoubleSize;
            }
            var mPosition = -1;
            // Example: PolyLineZ with 1 part and 2 points has contentRead 4 + 32 + 8 + 4 = 48,
            // plus 32 + 16 + 16 = 64 bytes of XY and Z. M takes (2 + 2) * 8 = 32 bytes, so it is
            // read only if contentLength is at least 72.
            if (pointType == EsriShapeType.PointM ||
                (pointType == EsriShapeType.PointZ && contentLength * 2 >= contentRead + (position - xyPosition) + (count + 2) * DoubleSize))
            {
                mPosition = position + 2 * DoubleSize;
                position = mPosition + count * DoubleSize;
            }
            // Missing M values become NaN. The bytes are put in little-endian order because the
            // vertex decoder reads them as little-endian.
            var noData = BitConverter.GetBytes(double.NaN);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(noData);
            }
            var points = new List<EsriPointRecord>(count);
            // One buffer is reused for every vertex, laid out as EsriPointRecord.DecodeContent
            // reads it: X, Y, then Z when present, then M at mTarget. For a plain Point the copied
            // M is never read.
            var item = new byte[4 * DoubleSize];
            var mTarget = zPosition >= 0 ? 3 * DoubleSize : 2 * DoubleSize;
            for (var i = 0; i < count; i++)
            {
                Buffer.BlockCopy(data, xyPosition + i * 2 * DoubleSize, item, 0, 2 * DoubleSize);
                if (zPosition >= 0)
                {
                    Buffer.BlockCopy(data, zPosition + i * DoubleSize, item, 2 * DoubleSize, DoubleSize);
                }
                Buffer.BlockCopy(mPosition >= 0 ? data : noData, mPosition >= 0 ? mPosition + i * DoubleSize : 0, item, mTarget, DoubleSize);
                var itemPosition = 0;
                var record = new EsriPointRecord(pointType);
                record.DecodeContent(item, ref itemPosition);
                points.Add(record);
            }
            return points;
        }

        private static byte[] ToBytes(Stream stream)
        {
            // Reads from the stream's current position to its end; the stream is neither rewound
            // nor closed.
            const int ChunkSize = 65535;
            var chunk = new byte[ChunkSize];
            var dataStream = new MemoryStream();
            int bytesRead;
            while ((bytesRead = stream.Read(chunk, 0, ChunkSize)) > 0)
            {
                dataStream.Write(chunk, 0, bytesRead);
            }

            return dataStream.ToArray();
        }

        // http://geomalgorithms.com/a01-_area.html
        // http://geomalgorithms.com/a03-_inclusion.html
        private static Orientation DetermineOrientation(IList<GeoPoint> points)
        {
            // Consecutive duplicates would give a zero-length edge at the chosen vertex, so they
            // are removed first. Fewer than three distinct points count as collinear.
            points = RemoveRunningDuplicates(points).ToList();
            var n = points.Count;
            if (n < 3)
                return Orientation.Collinear;

            // The vertex with the smallest X, taking the smallest Y among ties, lies on the convex
            // hull, so the turn at that vertex has the same sign as the whole ring's orientation.
            var startPoint = points
                .Select((p, i) => new { Point = p, Index = i })
                .Where(pi => pi.Index < n)
                .Aggregate(new { Index = -1, X = double.NaN, Y = double.NaN }, (a, pi) =>
                {
                    return (a.Index == -1 ||
                             (pi.Point.X < a.X ||
                              (pi.Point.X == a.X &&
                               pi.Point.Y < a.Y)))
                               ? new { Index = pi.Index, X = pi.Point.X, Y = pi.Point.Y }
                               : a;
                });

            // p, c and n1 are the previous, chosen and next vertices, wrapping around. Example:
            // (0,0), (0,1), (1,1), (1,0) picks index 0 and uses vertices 3, 0, 1. Then area =
            // (0-1)*(1-0) - (0-0)*(0-0) = -1, so the ring is clockwise.
            var p = (n + startPoint.Index - 1) % n;
            var c = (p + 1) % n;
            var n1 = (p + 2) % n;
            var area =
                ((points[c].X - points[p].X) * (points[n1].Y - points[c].Y)) -
                ((points[n1].X - points[c].X) * (points[c].Y - points[p].Y));
            // With Y pointing up, a positive cross product is a left turn, which means a
            // counterclockwise ring.
            if (area > 0)
                return Orientation.Counterclockwise;
            if (area < 0)
                return Orientation.Clockwise;
            return Orientation.Collinear;
        }

        private static IEnumerable<GeoPoint> RemoveRunningDuplicates(IList<GeoPoint> points)
        {
            // last starts at the final point, so in a ring whose first point repeats its last, the
            // first point is dropped. The list must not be empty, because points[Count - 1] is
            // read first. Only X and Y are compared.
            GeoPoint last = points[points.Count - 1];
            foreach (var point in points)
            {
                if (last == null || point.X != last.X || point.Y != last.Y)
                {
                    yield return point;
                }
                last = point;
            }
        }
    }
}
