/*
 * Parses the bytes of a shapefile's .shp stream into geometry objects and pairs each one with the
 * attribute row at the same position in an optional .dbf stream. Read buffers the whole shp
 * stream, and ShapeFileHeader.Parse checks the 100-byte header and sets the start offset.
 * ShapeRecord.ReadRecord then decodes records one after another, with each subclass moving a
 * shared offset through the buffer by ref. Integers and doubles are read in an explicit byte
 * order, and the bytes are reversed when that order differs from the machine's. Polygon records
 * are split into rings and grouped into polygons by the ring orientation that Determine finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides functionality for reading spatial data from shp files.
    /// </summary>
    public static class ShapeReader
    {
        /// <summary>
        /// Byte size of a 32-bit integer in the record layout. It is used with DoubleSize in the
        /// size arithmetic of ReadCount and in the count of content bytes that come before the
        /// point arrays.
        /// </summary>
        private const int IntSize = 4;

        private const int DoubleSize = 8;

        /// <summary>
        /// Reads spatial data from the specified shp stream.
        /// </summary>
        /// <param name="shpStream">
        /// The shp stream.
        /// </param>
        /// <param name="dbfStream">
        /// The dbf stream.
        /// </param>
        /// <returns>
        /// The spatial data collection.
        /// </returns>
        public static IEnumerable<GeoGeometryRecord> Read(Stream shpStream, Stream dbfStream)
        {
            // A missing shp stream gives an empty result, not an exception.
            if (shpStream == null)
                return Enumerable.Empty<GeoGeometryRecord>();

            IEnumerable<GeoGeometry> shpEnumerable;
            // ReadShpFile parses every record eagerly, so bad content throws here and is caught.
            // Only the conversion of records to geometry waits until the caller enumerates the
            // result.
            try
            {
                shpEnumerable = ReadShpStream(shpStream);
            }
            catch (Exception)
            {
                // invalid content, tread as empty
                return Enumerable.Empty<GeoGeometryRecord>();
            }

            // With no attributes, each non-null geometry gets a null data adapter.
            if (dbfStream == null)
            {
                return shpEnumerable.Where(x => x != null).Select(x => new GeoGeometryRecord(x, null));
            }

            IList<IDbfRecord> dbfRecords;
            try
            {
                // The dbf stream is disposed here after its rows are copied into a list. The shp
                // stream is left open for the caller.
                using (dbfStream)
                {
                    using (var dbfReader = new global::DbfReader(dbfStream))
                    {
                        dbfRecords = dbfReader.EnumerateRecords().ToList();
                    }
                }
            }
            catch (Exception)
            {
                // invalid content, return shp records without dbf records
                return shpEnumerable.Where(x => x != null).Select(x => new GeoGeometryRecord(x, null));
            }

            // Geometries and rows are matched by position i, which is counted before null
            // geometries are filtered out, so a Null record still uses up a row. Example: with
            // three shp records where the second is Null and two dbf rows, record 0 gets row 0 and
            // record 1 is dropped. Record 2 gets no row because 2 exceeds Count - 1 = 1. Extra dbf
            // rows are ignored.
            return shpEnumerable.Select((s, i) =>
            {
                // dbf records are optional
                var d = i <= dbfRecords.Count - 1 ? new RecordDataAdapter(dbfRecords[i]) : null;
                return s == null ? null : new GeoGeometryRecord(s, d);
            }).Where(r => r != null);
        }

        private static IEnumerable<GeoGeometry> ReadShpStream(Stream shp)
        {
            // The whole stream is buffered so that records can be decoded by offset.
            byte[] shpBuffer = ReadAllBytes(shp);
            return ReadShpFile(shpBuffer);
        }

        private static IEnumerable<GeoGeometry> ReadShpFile(byte[] buffer)
        {
            int offset;
            // When Parse succeeds it leaves offset at 100, where the first record header starts.
            var header = ShapeFileHeader.Parse(buffer, out offset);
            if (header == null)
            {
                throw new Exception("Shapefile has invalid content.");
            }
            if (header.ShapeType == ShapeType.Null)
            {
                return Enumerable.Empty<GeoGeometry>();
            }
            // A MultiPatch header makes the whole read throw, and Read turns that into an empty
            // result.
            if(header.ShapeType == ShapeType.MultiPatch)
            {
                throw new Exception("MultiPatch decoding is not supported.");
            }

            var shapes = new List<ShapeRecord>();
            // Each ReadRecord call moves offset forward by one record. Reading stops once offset
            // reaches the end of the buffer, and a truncated last record makes BitConverter or
            // Array.Reverse throw.
            while (offset < buffer.Length)
            {
                var shape = ShapeRecord.ReadRecord(buffer, ref offset);
                if (shape != null)
                {
                    shapes.Add(shape);
                }
            }
            // Null geometries from Null and MultiPatch records are kept here, so the positions in
            // the result stay aligned with the attribute rows that are paired with them by index.
            // Read drops them after pairing.
            return shapes.Select(x => x.ToGeometry());
        }

        /// <summary>
        /// Decodes a double at offset in the given byte order and moves offset forward by eight.
        /// When that order differs from the machine's, the eight bytes are reversed in place in
        /// buffer. The buffer is therefore changed, and the same position can't be decoded again
        /// with the same result.
        /// </summary>
        private static double ReadDouble(byte[] buffer, ref int offset, ByteOrder byteOrder)
        {
            if (BitConverter.IsLittleEndian ^ (byteOrder == ByteOrder.LittleEndian))
            {
                Array.Reverse(buffer, offset, sizeof(double));
            }
            var i = BitConverter.ToDouble(buffer, offset);
            offset += sizeof(double);
            return i;
        }

        /// <summary>
        /// Works the same as ReadDouble but for four bytes, and it also reverses them in place when
        /// the byte orders differ.
        /// </summary>
        private static int ReadInt(byte[] buffer, ref int offset, ByteOrder byteOrder)
        {
            if (BitConverter.IsLittleEndian ^ (byteOrder == ByteOrder.LittleEndian))
            {
                Array.Reverse(buffer, offset, sizeof(int));
            }
            var i = BitConverter.ToInt32(buffer, offset);
            offset += sizeof(int);
            return i;
        }

        /// <summary>
        /// Reads a little-endian count and throws when it is negative or when count items of
        /// itemSize bytes would not fit in the bytes left. Example: with 100 bytes left and
        /// itemSize 16, any count above 6 throws. This keeps the later list sizes and offset jumps
        /// inside the buffer.
        /// </summary>
        private static int ReadCount(byte[] buffer, ref int offset, int itemSize)
        {
            var count = ReadInt(buffer, ref offset, ByteOrder.LittleEndian);
            if (count < 0 || count > (buffer.Length - offset) / itemSize)
            {
                throw new Exception("Shapefile has invalid content.");
            }
            return count;
        }

        /// <summary>
        /// Decodes count points from the separate coordinate arrays of a record into
        /// PointShapeRecord objects of pointType, and leaves offset after the last array it read.
        /// contentRead is the number of content bytes before the X/Y array. contentLength is the
        /// record length from the record header in 16-bit words, which is why it is doubled.
        /// </summary>
        private static List<PointShapeRecord> ReadPoints(byte[] buffer, ref int offset, ShapeType pointType, int count, int contentRead, int contentLength)
        {
            // All X and Y pairs come first. Z and M values follow in separate arrays, each after a
            // two-value range. M is optional after Z, so the record length decides.
            var xyOffset = offset;
            offset += count * 2 * DoubleSize;
            var zOffset = -1;
            if (pointType == ShapeType.PointZ)
            {
                // Skips the 16-byte Z range (min and max) to reach the Z values.
                zOffset = offset + 2 * DoubleSize;
                offset = zOffset + count * DoubleSize;
            }
            var mOffset = -1;
            // For PointZ, M is read only when the record's byte length covers the bytes already
            // used plus an M range and count M values. Example: a PolyLineZ with one part and two
            // points has contentRead 48, its X/Y and Z data take 32 + 32 = 64 bytes, and M needs
            // (2 + 2) * 8 = 32 bytes. So M is read only when ContentLength is at least 72 words.
            if (pointType == ShapeType.PointM ||
                (pointType == ShapeType.PointZ && contentLength * 2 >= contentRead + (offset - xyOffset) + (count + 2) * DoubleSize))
            {
                mOffset = offset + 2 * DoubleSize;
                offset = mOffset + count * DoubleSize;
            }
            // NaN fills M when there is no M array. Its bytes are put in little-endian order so
            // that ReadDouble, which decodes the item buffer as little-endian, gets NaN back on
            // any machine.
            var noData = BitConverter.GetBytes(double.NaN);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(noData);
            }
            var points = new List<PointShapeRecord>(count);
            // Scratch buffer reused for each point and laid out the way
            // PointShapeRecord.ReadContent expects: X and Y, then Z for PointZ, then M. Because
            // the bytes are copied here, the reversal done on big-endian machines touches only
            // this copy and not the file buffer.
            var item = new byte[4 * DoubleSize];
            // M goes after Z for PointZ (byte 24) and right after Y otherwise (byte 16). For plain
            // Point the M slot is filled but never read.
            var mTarget = zOffset >= 0 ? 3 * DoubleSize : 2 * DoubleSize;
            for (int i = 0; i < count; i++)
            {
                Buffer.BlockCopy(buffer, xyOffset + i * 2 * DoubleSize, item, 0, 2 * DoubleSize);
                if (zOffset >= 0)
                {
                    Buffer.BlockCopy(buffer, zOffset + i * DoubleSize, item, 2 * DoubleSize, DoubleSize);
                }
                if (mOffset >= 0)
                {
                    Buffer.BlockCopy(buffer, mOffset + i * DoubleSize, item, mTarget, DoubleSize);
                }
                else
                {
                    Buffer.BlockCopy(noData, 0, item, mTarget, DoubleSize);
                }
                var itemOffset = 0;
                var point = new PointShapeRecord(pointType);
                point.ReadContent(item, ref itemOffset);
                points.Add(point);
            }
            return points;
        }

        /// <summary>
        /// Copies the stream from its current position into a byte array in 65535-byte chunks until
        /// Read returns 0.
        /// </summary>
        private static byte[] ReadAllBytes(Stream input)
        {
            var buffer = new byte[65535];
            using (var ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, 65535)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Classifies a ring by the turn direction at its left-most, then lowest, vertex. The ring
        /// is convex at that vertex, so the sign of the cross product there matches the orientation
        /// of the whole ring. A positive value is a counter-clockwise turn (Interior), a negative
        /// value a clockwise turn (Exterior), and zero is Degenerate.
        /// </summary>
        private static RingOrientation Determine(IList<GeoPoint> points)
        {
            // Drops repeated consecutive points, including a closing point equal to the first, so
            // the neighbours of the extreme vertex differ from it.
            points = ExtractVertices(points).ToList();
            int n = points.Count;

            if (n < 3) //at least 3 distinct vertex to determine an orientation
            {
                return RingOrientation.Degenerate;
            }

            // Find the left-most, then lowest vertex of the ring, i.e.
            // a vertex has the minimum x, when x is the same minimum y
            var mark = points.Select((p, i) => new { Point = p, Index = i })
                .Where(pi => pi.Index < n) // NOTE: pi.Index always < n, so this is pointless
                .Aggregate(
                    new { Index = -1, X = double.NaN, Y = double.NaN },
                    (p, pi) =>
                    {
                        // The seed with Index -1 is replaced by the first point. Ties on X keep
                        // the lower Y, and a point with equal X and Y keeps the earlier index.
                        if (p.Index == -1 ||
                            pi.Point.X < p.X ||
                            (pi.Point.X == p.X && pi.Point.Y < p.Y))
                        {
                            return new
                            {
                                Index = pi.Index,
                                X = pi.Point.X,
                                Y = pi.Point.Y
                            };
                        }
                        return p;
                    });

            // `a` = extreme vertex, `b` = next vertex, `mini` = previous vertex of `a`
            // The sign of the cross product of the two edges at the extreme vertex gives the orientation
            var mini = (n + mark.Index - 1) % n;
            // mini, a and b wrap around modulo n, so a equals mark.Index. Example: for the
            // clockwise square (0,0), (0,1), (1,1), (1,0), the mark is index 0, mini is 3 and b is
            // 1. Then det = (0 - 1) * (1 - 0) - (0 - 0) * (0 - 0) = -1, which gives Exterior.
            var a = (mini + 1) % n;
            var b = (mini + 2) % n;

            // Cross product to determine order
            var det = (points[a].X - points[mini].X) * (points[b].Y - points[a].Y) -
                      (points[b].X - points[a].X) * (points[a].Y - points[mini].Y);

            return det > 0 ? RingOrientation.Interior :
                   det < 0 ? RingOrientation.Exterior :
                   RingOrientation.Degenerate;
        }

        /// <summary>
        /// Yields each point that differs in X or Y from the point before it, and the first point
        /// is compared with the last. The list needs at least one point because the last element is
        /// read first. Example: (0,0), (0,1), (0,1), (1,0), (0,0) yields (0,1), (1,0), (0,0); the
        /// first point is dropped because it matches the last.
        /// </summary>
        private static IEnumerable<GeoPoint> ExtractVertices(IList<GeoPoint> points)
        {
            var last = points[points.Count - 1];
            foreach (var p in points)
            {
                if (last == null || p.X != last.X || p.Y != last.Y)
                {
                    yield return p;
                }
                last = p;
            }
        }

        /// <summary>
        /// Reads the fixed 100-byte file header. A null result means the buffer is too short or has
        /// the wrong file code.
        /// </summary>
        private class ShapeFileHeader
        {
            private const int FileCode = 9994;
            private const int HeaderSize = 100;

            public static ShapeFileHeader Parse(byte[] buffer, out int offset)
            {
                offset = 0;
                if (buffer == null || buffer.Length < HeaderSize)
                {
                    return null;
                }
                // The file code is big-endian, and any value other than 9994 rejects the buffer.
                var fileCode = ReadInt(buffer, ref offset, ByteOrder.BigEndian);
                if (fileCode!= FileCode)
                {
                    return null;
                }

                offset += 20; // 20-byte unused 
                // Object initializer members are evaluated in the order written, which follows the
                // header layout. That order is a big-endian file length, then a little-endian
                // version, the shape type and eight doubles (the X/Y, then Z, then M ranges),
                // ending at offset 100.
                return (new ShapeFileHeader
                {
                    FileLength = ReadInt(buffer, ref offset, ByteOrder.BigEndian),
                    Version = ReadInt(buffer, ref offset, ByteOrder.LittleEndian),
                    ShapeType = (ShapeType)ReadInt(buffer, ref offset, ByteOrder.LittleEndian),
                    MinX = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian),
                    MinY = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian),
                    MaxX = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian),
                    MaxY = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian),
                    MinZ = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian),
                    MaxZ = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian),
                    MinM = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian),
                    MaxM = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian)
                });
            }

            public int FileLength { get; private set; }

            public int Version { get; private set; }

            public ShapeType ShapeType { get; private set; }

            public double MinX { get; private set; }

            public double MaxX { get; private set; }

            public double MinY { get; private set; }

            public double MaxY { get; private set; }

            public double MinZ { get; private set; }

            public double MaxZ { get; private set; }

            public double MinM { get; private set; }

            public double MaxM { get; private set; }
        }

        /// <summary>
        /// Base class for one decoded record. ReadRecord reads the big-endian record number and
        /// length and the little-endian shape type, builds the matching subclass, and lets that
        /// subclass's ReadContent read the body from offset.
        /// </summary>
        private abstract class ShapeRecord
        {
            public static ShapeRecord ReadRecord(byte[] buffer, ref int offset)
            {
                var recordNumber = ReadInt(buffer, ref offset, ByteOrder.BigEndian);
                var contentLength = ReadInt(buffer, ref offset, ByteOrder.BigEndian);
                // The type is taken from each record rather than the file header, so every record
                // is decoded by its own type.
                var shapeRecord = Instantiate((ShapeType)ReadInt(buffer, ref offset, ByteOrder.LittleEndian));
                shapeRecord.RecordNumber = recordNumber;
                shapeRecord.ContentLength = contentLength;
                shapeRecord.ReadContent(buffer, ref offset);
                return shapeRecord;
            }

            /// <summary>
            /// Picks the subclass for a shape type. Unknown codes fall back to NullShapeRecord,
            /// which reads nothing more and gives no geometry.
            /// </summary>
            private static ShapeRecord Instantiate(ShapeType type)
            {
                switch (type)
                {
                    case ShapeType.Null:
                        return new NullShapeRecord();
                    case ShapeType.Point:
                    case ShapeType.PointM:
                    case ShapeType.PointZ:
                        return new PointShapeRecord(type);
                    case ShapeType.PolyLine:
                    case ShapeType.PolyLineM:
                    case ShapeType.PolyLineZ:
                        return new PolylineShapeRecord(type);
                    case ShapeType.Polygon:
                    case ShapeType.PolygonM:
                    case ShapeType.PolygonZ:
                        return new DbfReader(type);
                    case ShapeType.MultiPoint:
                    case ShapeType.MultiPointM:
                    case ShapeType.MultiPointZ:
                        return new MultiPointShapeRecord(type);
                    case ShapeType.MultiPatch:
                        return new DbfRecord();
                    default:
                        return new NullShapeRecord();
                }
            }

            public abstract GeoGeometry ToGeometry();

            public abstract void ReadContent(byte[] buffer, ref int offset);

            protected ShapeRecord(ShapeType type)
            {
                ShapeType = type;
            }

            protected int RecordNumber { get; private set; }

            /// <summary>
            /// Record length in 16-bit words from the record header. ReadPoints uses it to find out
            /// whether M values are present.
            /// </summary>
            protected int ContentLength { get; private set; }

            protected ShapeType ShapeType { get; private set; }
        }

        private class NullShapeRecord : ShapeRecord
        {
            public NullShapeRecord() : base(ShapeType.Null)
            {
            }

            public override GeoGeometry ToGeometry()
            {
                return null;
            }

            public override void ReadContent(byte[] buffer, ref int offset)
            {
                // A Null record holds only the four-byte shape type, and it has already been read
                // in ReadRecord, so nothing is left to read.
            }
        }

        /// <summary>
        /// A single point, also used as the element type of multi-point, polyline and polygon
        /// records, where ReadPoints gives it a repacked buffer. Z and M stay null unless the type
        /// carries them.
        /// </summary>
        private class PointShapeRecord : ShapeRecord
        {
            public PointShapeRecord(ShapeType type) : base(type)
            {

            }

            private double X { get; set; }

            private double Y { get; set; }

            private double? Z { get; set; }

            private double? M { get; set; }

            public override GeoGeometry ToGeometry()
            {
                return new GeoPoint(X, Y, Z, M);
            }

            public override void ReadContent(byte[] buffer, ref int offset)
            {
                X = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian);
                Y = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian);
                // PointZ stores M after Z, and PointM stores M right after Y. Plain Point reads
                // only X and Y.
                switch (ShapeType)
                {
                    case ShapeType.PointZ:
                        Z = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian);
                        M = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian);
                        break;
                    case ShapeType.PointM:
                        M = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the four-double bounding box that opens multi-point, polyline and polygon content,
        /// in the order MinX, MinY, MaxX, MaxY.
        /// </summary>
        private abstract class BoundingBoxShapeRecord : ShapeRecord
        {
            protected BoundingBoxShapeRecord(ShapeType type) : base(type)
            {
            }

            protected double MinX { get; set; }

            protected double MinY { get; set; }

            protected double MaxX { get; set; }

            protected double MaxY { get; set; }

            public override void ReadContent(byte[] buffer, ref int offset)
            {
                MinX = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian);
                MinY = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian);
                MaxX = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian);
                MaxY = ReadDouble(buffer, ref offset, ByteOrder.LittleEndian);
            }
        }

        private abstract class PolyShapeRecord : BoundingBoxShapeRecord
        {
            protected PolyShapeRecord(ShapeType type) : base(type)
            {
            }

            protected int PointCount { get; private set; }

            protected IList<int> Parts { get; private set; }

            protected int PartCount { get; private set; }

            protected IList<PointShapeRecord> Points { get; private set; }

            public override void ReadContent(byte[] buffer, ref int offset)
            {
                base.ReadContent(buffer, ref offset);

                // Both counts are read before the part index array. PointCount is checked against
                // 16 bytes per point, the X/Y size alone, because the Z and M arrays are optional.
                PartCount = ReadCount(buffer, ref offset, IntSize);
                PointCount = ReadCount(buffer, ref offset, 2 * DoubleSize);

                var parts = new List<int>(PartCount);
                for (int i = 0; i < PartCount; i++)
                {
                    parts.Add(ReadInt(buffer, ref offset, ByteOrder.LittleEndian));
                }
                Parts = parts;

                // The content read so far is the shape type (4 bytes), the box (32), the two
                // counts (8) and 4 bytes for each part index. ReadPoints needs this total to check
                // for M values.
                Points = ReadPoints(buffer, ref offset, GetPointType(ShapeType), PointCount,
                    sizeof(int) + 4 * DoubleSize + 2 * IntSize + PartCount * IntSize, ContentLength);
            }

            /// <summary>
            /// Maps a shape family to the point type whose layout ReadPoints and PointShapeRecord
            /// use. Null, Point, PointZ, MultiPatch and unknown codes have no mapping and throw.
            /// </summary>
            internal static ShapeType GetPointType(ShapeType type)
            {
                switch (type)
                {
                    case ShapeType.MultiPoint:
                    case ShapeType.PolyLine:
                    case ShapeType.Polygon:
                        return ShapeType.Point;
                    case ShapeType.PointM:
                    case ShapeType.MultiPointM:
                    case ShapeType.PolyLineM:
                    case ShapeType.PolygonM:
                        return ShapeType.PointM;
                    case ShapeType.MultiPointZ:
                    case ShapeType.PolyLineZ:
                    case ShapeType.PolygonZ:
                        return ShapeType.PointZ;
                    default:
                        throw new Exception("Shapefile has invalid content.");
                }
            }
        }

        private class MultiPointShapeRecord : BoundingBoxShapeRecord
        {
            public MultiPointShapeRecord(ShapeType type) : base(type)
            {
            }

            private IList<PointShapeRecord> Points { get; set; }

            public override GeoGeometry ToGeometry()
            {
                return new GeoMultiPoint(Points.Select(x => x.ToGeometry() as GeoPoint).Where(x => x != null));
            }

            public override void ReadContent(byte[] buffer, ref int offset)
            {
                base.ReadContent(buffer, ref offset);

                // Here the content read so far is the shape type and the count (8 bytes) plus the
                // 32-byte box.
                var count = ReadCount(buffer, ref offset, 2 * DoubleSize);
                Points = ReadPoints(buffer, ref offset,
                    PolyShapeRecord.GetPointType(ShapeType),
                    count, 2 * IntSize + 4 * DoubleSize, ContentLength);
            }
        }

        private class PolylineShapeRecord : PolyShapeRecord
        {
            public PolylineShapeRecord(ShapeType type) : base(type)
            {
            }

            public override GeoGeometry ToGeometry()
            {
                // Part boundaries are not used here: the points of every part are joined, in file
                // order, into one line string.
                return new GeoLineString(Points.Select(x => x.ToGeometry()).Cast<GeoPoint>());
            }
        }

        /// <summary>
        /// Polygon record: Parts holds the start index of each ring in Points, and ToGeometry
        /// groups the rings into polygons.
        /// </summary>
        private class DbfReader : PolyShapeRecord
        {
            public DbfReader(ShapeType type) : base(type)
            {
            }

            public override GeoGeometry ToGeometry()
            {
                // Polygon part can be Exterior or Interior ring
                // To determine geometry clockwise/counterclockwise order of part point and go along the order
                // A ring with exterior orientation starts a new group, a ring with interior orientation joins the current group
                // Rings without a determinable orientation are skipped

                var breaks = new Queue<int>(Parts.Concat(new [] { Points.Count }));
                // Keys each point by the first break above its index, which is the start of the
                // next part or Points.Count. Breaks already passed are dequeued, so indices must
                // come in rising order, as GroupBy gives them when it walks the source. Example:
                // Parts {0, 5} with 9 points gives breaks 0, 5, 9, so indices 0-4 get key 5 and
                // indices 5-8 get key 9.
                Func<int, int> getGroupId = (i) => {
                    while (i >= breaks.Peek())
                    {
                        breaks.Dequeue();
                    }
                    return breaks.Peek();
                };

                var rings = Points.Select((p, i) => new { Point = p, Index = i })
                    .GroupBy(x => getGroupId(x.Index), x => x.Point)
                    .Select(ring => ring.AsEnumerable());

                // Each list holds one exterior ring followed by its holes. The lists stay in the
                // order in which their exterior rings appear.
                var stack = new Queue<List<GeoLinearRing>>(); //each in list is interior, the first one is the exterior
                List<GeoLinearRing> current = null;

                foreach (var ring in rings)
                {
                    var points = ring.Select(x => x.ToGeometry()).Cast<GeoPoint>().ToList();
                    var geoRing = new GeoLinearRing(points);
                    // The orientation is computed from the same point list that forms the ring;
                    // duplicates are removed only inside Determine.
                    var o = Determine(points);
                    if (o == RingOrientation.Exterior)
                    {
                        current = new List<GeoLinearRing> { geoRing };
                        stack.Enqueue(current);
                    }
                    else if (o == RingOrientation.Interior && stack.Count > 0)
                    {
                        // An interior ring joins the last exterior ring seen. Interior rings met
                        // before any exterior ring are not added, and Degenerate rings match
                        // neither branch and are dropped.
                        current.Add(geoRing);
                    }
                }

                // Exactly one group gives a polygon. None or several give a multipolygon, which is
                // empty when no exterior ring was found.
                return stack.Count == 1
                    ? new GeoPolygon(stack.Peek())
                    : new GeoMultiPolygon(stack.Select(x => new GeoPolygon(x)));
            }
        }

        /// <summary>
        /// MultiPatch record: ToGeometry returns null, and ReadContent does not parse the body but
        /// moves offset forward by ContentLength times four bytes.
        /// </summary>
        private class DbfRecord : ShapeRecord
        {
            public DbfRecord() : base(ShapeType.MultiPatch)
            {

            }

            public override GeoGeometry ToGeometry()
            {
                return null;
            }

            public override void ReadContent(byte[] buffer, ref int offset)
            {
                offset += ContentLength * sizeof(int);
            }
        }

        /// <summary>
        /// Shape type codes as stored in the file header and in each record, so the numbers have to
        /// match the file format.
        /// </summary>
        private enum ShapeType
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
            MultiPatch = 31
        }

        /// <summary>
        /// The byte order a value is stored in; the file header uses both orders.
        /// </summary>
        private enum ByteOrder
        {
            LittleEndian,
            BigEndian
        }

        /// <summary>
        /// Result of Determine: Exterior for a clockwise ring, Interior for a counter-clockwise
        /// ring, and Degenerate when no turn direction can be found.
        /// </summary>
        private enum RingOrientation
        {
            Exterior,
            Interior,
            Degenerate
        }
    }
}
