/*
 * Converts geometry objects to and from well-known text (WKT) and well-known binary (WKB). The
 * public WkCoder methods only forward to two nested static classes: WkbDecoder handles bytes and
 * base64, and WktDecoder handles text. Decoding first resolves a WkType code, whose thousands
 * range picks the coordinate dimension (WkCoordinate). It then dispatches per geometry kind to
 * readers that build nested GeoGeometry objects recursively. The binary reader threads one
 * position index by ref through every helper, so bytes must be consumed in exact layout order.
 * Writers walk the shape tree and mirror the same layouts, with GetWkType deriving the type code
 * from the shape's Is3D and IsMeasured flags.
 */
namespace C1.FlexMap
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using SmartAssembly.Attributes;

    /// <summary>
    /// Provides methods for converting from and to Well-known-shape text and binary formats.
    /// </summary>
    public static class WkCoder
    {
        /// <summary>
        /// Converts Well-known-shape text representation to the GeoShape.
        /// </summary>
        /// <param name="shapeString">Well-known-shape text representation.</param>
        /// <returns>GeoShape object that was produced from well-known-shape text representation.</returns>
        public static GeoGeometry FromString(string shapeString)
        {
            // Leading and trailing whitespace is ignored, and the type keyword before the first
            // '(' must match a WkType member name.
            return WktDecoder.FromString(shapeString);
        }

        /// <summary> 
        /// Converts GeoShape to the Well-known-shape text representation.
        /// </summary>
        /// <param name="shape">GeoShape object.</param>
        /// <returns>Well-known-shape text representation that was produced from GeoShape.</returns>
        public static string ToString(GeoGeometry shape)
        {
            // Passes a null format, so coordinates are written in Double's default string form.
            return WktDecoder.ToString(shape, null);
        }

        /// <summary> 
        /// Converts GeoShape to the Well-known-shape text representation.
        /// </summary>
        /// <param name="shape">GeoShape object.</param>
        /// <param name="format">The format to use, or null to use default format.</param>
        /// <returns>Well-known-shape text representation that was produced from GeoShape.</returns>
        public static string ToString(GeoGeometry shape, string format)
        {
            return WktDecoder.ToString(shape, format);
        }

        /// <summary>
        /// Converts the well-known binary representation to the GeoShape.
        /// </summary>
        /// <param name="wkb">Well-known binary bytes.</param>
        /// <returns>GeoShape object that was produced from well-known binary representation.</returns>
        public static GeoGeometry FromByteArray(byte[] wkb)
        {
            return WkbDecoder.FromByteArray(wkb);
        }

        /// <summary>
        /// Converts the well-known binary base64 string representation to the GeoShape.
        /// </summary>
        /// <param name="wkb">Well-known-binary base64 string.</param>
        /// <returns>GeoShape object that was produced from well-known binary representation.</returns>
        public static GeoGeometry FromBase64String(string wkb)
        {
            return WkbDecoder.FromBase64String(wkb);
        }

        /// <summary>
        /// Converts the GeoShape to the well-known binary representation.
        /// </summary>
        /// <param name="shape">GeoShape object.</param>
        /// <param name="byteOrder">Byte order to use for encoding.</param>
        /// <returns>Well-known binary bytes that was produced from GeoShape.</returns>
        public static byte[] ToByteArray(GeoGeometry shape, WkbByteOrder byteOrder)
        {
            // byteOrder is written as the first byte of the shape and of every nested shape, and
            // all multi-byte values follow it.
            return WkbDecoder.ToByteArray(shape, byteOrder);
        }

        /// <summary>
        /// Converts GeoShape to the well-known-binary base64 string representation.
        /// </summary>
        /// <param name="shape">GeoShape object.</param>
        /// <param name="byteOrder">Byte order to use for encoding.</param>
        /// <returns>Well-known binary base64 string that was produced from GeoShape.</returns>
        public static string ToBase64String(GeoGeometry shape, WkbByteOrder byteOrder)
        {
            return WkbDecoder.ToBase64String(shape, byteOrder);
        }

        /// <summary>
        /// Derives the type code by adding offsets to the shape's base type value: +1000 when Is3D
        /// and +2000 when IsMeasured, so both together give +3000. Example: a measured 3D polygon
        /// with base value 3 becomes 3003, PolygonZM. The direct cast relies on the geometry type
        /// values matching WkType's base codes. Both the binary header and the WKT keyword come
        /// from this value.
        /// </summary>
        private static WkType GetWkType(this GeoGeometry shape)
        {
            var type = (WkType)shape.Type;
            if (shape.Is3D)
                type += 1000;
            if (shape.IsMeasured)
                type += 2000;
            return type;
        }

        /// <summary>
        /// Lays out a shape as one byte-order byte, a uint32 type code in that order, then the
        /// content. Collections hold a uint32 count followed by complete nested shapes, each with
        /// its own byte-order byte and type code. Lines and rings hold a count and bare coordinates
        /// with no nested headers.
        /// </summary>
        private static class WkbDecoder
        {
            /// <summary>
            /// Reading starts at offset 0 and stops after the first complete shape, because the
            /// final position is never compared with the array length.
            /// </summary>
            public static GeoGeometry FromByteArray(Byte[] wkb)
            {
                var position = 0;
                return ReadShape(wkb, ref position);
            }

            public static GeoGeometry FromBase64String(String wkb)
            {
                // Convert.FromBase64String throws FormatException on invalid base64 before any
                // geometry decoding starts.
                return FromByteArray(System.Convert.FromBase64String(wkb));
            }

            public static Byte[] ToByteArray(GeoGeometry shape, WkbByteOrder byteOrder)
            {
                return WriteShape(shape, byteOrder);
            }

            public static String ToBase64String(GeoGeometry shape, WkbByteOrder byteOrder)
            {
                // The base64 text encodes exactly the bytes ToByteArray produces, including the
                // chosen byte order.
                return System.Convert.ToBase64String(ToByteArray(shape, byteOrder));
            }

            /// <summary>
            /// Reads one header and dispatches on it. It is also called for each member of a
            /// collection, so position must point at a byte-order byte whenever this method is
            /// entered.
            /// </summary>
            private static GeoGeometry ReadShape(Byte[] wkb, ref Int32 position)
            {
                // The byte is cast without a range check. In ReadDouble and ReadUInt32 only the
                // value 1 compares equal to LittleEndian, so 0 and any other value are read as
                // big-endian.
                var byteOrder = (WkbByteOrder)wkb[position++];
                var type = (WkType)ReadUInt32(wkb, ref position, byteOrder);
                var coords = WkCoordinate.PlotXy;
                // Picks the dimension from the range of the code: above 3000 gives XYZM, above
                // 2000 XYM, above 1000 XYZ, otherwise XY. Example: 1003 (PolygonZ) fails the first
                // two tests and gets PlotXyz. Because PlotXy is 0, the |= here amounts to plain
                // assignment.
                if ((UInt32)type > 3000)
                    coords |= WkCoordinate.PlotXyzm;
                else if ((UInt32)type > 2000)
                    coords |= WkCoordinate.PlotXym;
                else if ((UInt32)type > 1000)
                    coords |= WkCoordinate.PlotXyz;
                // Curve and surface codes (8 to 14 and their Z/M variants), as well as any
                // unlisted number, reach the default branch and throw NotSupportedException.
                switch (type)
                {
                    case WkType.Point:
                    case WkType.PointZ:
                    case WkType.PointM:
                    case WkType.PointZM:
                        return ReadGeoPoint(wkb, ref position, byteOrder, coords);
                    case WkType.LineString:
                    case WkType.LineStringZ:
                    case WkType.LineStringM:
                    case WkType.LineStringZM:
                        return ReadGeoLineString(wkb, ref position, byteOrder, coords);
                    case WkType.Polygon:
                    case WkType.PolygonZ:
                    case WkType.PolygonM:
                    case WkType.PolygonZM:
                        return ReadGeoPolygon(wkb, ref position, byteOrder, coords);
                    case WkType.Triangle:
                    case WkType.TriangleZ:
                    case WkType.TriangleM:
                    case WkType.TriangleZM:
                        return ReadGeoTriangle(wkb, ref position, byteOrder, coords);
                    case WkType.PolyhedralSurface:
                    case WkType.PolyhedralSurfaceZ:
                    case WkType.PolyhedralSurfaceM:
                    case WkType.PolyhedralSurfaceZM:
                        return ReadGeoPolyhedralSurface(wkb, ref position, byteOrder, coords);
                    case WkType.Tin:
                    case WkType.TinZ:
                    case WkType.TinM:
                    case WkType.TinZM:
                        return ReadGeoTin(wkb, ref position, byteOrder, coords);
                    case WkType.MultiPoint:
                    case WkType.MultiPointZ:
                    case WkType.MultiPointM:
                    case WkType.MultiPointZM:
                        return ReadGeoMultiPoint(wkb, ref position, byteOrder, coords);
                    case WkType.MultiLineString:
                    case WkType.MultiLineStringZ:
                    case WkType.MultiLineStringM:
                    case WkType.MultiLineStringZM:
                        return ReadGeoMultiLineString(wkb, ref position, byteOrder, coords);
                    case WkType.MultiPolygon:
                    case WkType.MultiPolygonZ:
                    case WkType.MultiPolygonM:
                    case WkType.MultiPolygonZM:
                        return ReadMultiPolygon(wkb, ref position, byteOrder, coords);
                    case WkType.GeometryCollection:
                    case WkType.GeometryCollectionZ:
                    case WkType.GeometryCollectionM:
                    case WkType.GeometryCollectionZM:
                        return ReadGeometryCollection(wkb, ref position, byteOrder, coords);
                    default:
                        throw new NotSupportedException("Unknown geometry type.");
                }
            }

            private static GeoPoint ReadGeoPoint(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                return ReadShapePoint(wkb, ref position, byteOrder, coords);
            }

            private static GeoLine ReadGeoLineString(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                // The points array is filled eagerly by ReadShapePoints, so every coordinate has
                // been consumed before the line object is built.
                return new GeoLine(ReadShapePoints(wkb, ref position, byteOrder, coords));
            }

            private static GeoPolygon ReadGeoPolygon(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                // A polygon body is a ring count followed by each ring's point count and
                // coordinates, all sharing the dimension taken from this polygon's header.
                return new GeoPolygon(ReadLinearRings(wkb, ref position, byteOrder, coords));
            }

            private static GeoTriangle ReadGeoTriangle(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                return new GeoTriangle(ReadLinearRings(wkb, ref position, byteOrder, coords));
            }

            /// <summary>
            /// Members are read through ReadShape, which takes each member's dimension from that
            /// member's own header, so the coords passed in here go unused.
            /// </summary>
            private static GeoPolyhedralSurface ReadGeoPolyhedralSurface(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                return new GeoPolyhedralSurface(ReadShapeCollection<GeoPolygon>(wkb, ref position, byteOrder));
            }

            private static GeoTin ReadGeoTin(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                return new GeoTin(ReadShapeCollection<GeoTriangle>(wkb, ref position, byteOrder));
            }

            private static GeoMultiPoint ReadGeoMultiPoint(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                return new GeoMultiPoint(ReadShapeCollection<GeoPoint>(wkb, ref position, byteOrder));
            }

            private static GeoMultiLineString ReadGeoMultiLineString(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                return new GeoMultiLineString(ReadShapeCollection<GeoLineString>(wkb, ref position, byteOrder));
            }

            private static GeoMultiPolygon ReadMultiPolygon(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                return new GeoMultiPolygon(ReadShapeCollection<GeoPolygon>(wkb, ref position, byteOrder));
            }

            private static GeoGeometryCollection ReadGeometryCollection(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                return new GeoGeometryCollection(ReadShapeCollection<GeoGeometry>(wkb, ref position, byteOrder));
            }

            /// <summary>
            /// Reads X and Y, then Z and M only when the dimension calls for them, in that order.
            /// An XY point is 16 bytes, an XYZ or XYM point 24, and an XYZM point 32. Values that
            /// are not read stay null in the resulting GeoPoint.
            /// </summary>
            private static GeoPoint ReadShapePoint(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                var x = ReadDouble(wkb, ref position, byteOrder);
                var y = ReadDouble(wkb, ref position, byteOrder);
                double? z = null;
                // These are equality tests, not bit tests. PlotXyzm (3) is listed in each
                // condition explicitly.
                if (coords == WkCoordinate.PlotXyz || coords == WkCoordinate.PlotXyzm)
                    z = ReadDouble(wkb, ref position, byteOrder);
                double? m = null;
                if (coords == WkCoordinate.PlotXym || coords == WkCoordinate.PlotXyzm)
                    m = ReadDouble(wkb, ref position, byteOrder);
                return new GeoPoint(x, y, z, m);
            }

            private static IEnumerable<GeoPoint> ReadShapePoints(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                // The count is checked against the bytes left before the array is allocated. A
                // count that cannot fit therefore throws instead of sizing a large array.
                var length = ReadUInt32(wkb, ref position, byteOrder);
                // 16 bytes is the size of an XY point, the smallest a point can be.
                CheckCount(wkb, position, length, 16);
                var points = new GeoPoint[length];
                for (var i = 0; i < length; i++)
                {
                    points[i] = ReadShapePoint(wkb, ref position, byteOrder, coords);
                }
                return points;
            }

            private static IEnumerable<GeoLinearRing> ReadLinearRings(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder, WkCoordinate coords)
            {
                var length = ReadUInt32(wkb, ref position, byteOrder);
                // 4 bytes is the smallest possible ring: just its uint32 point count with no
                // points.
                CheckCount(wkb, position, length, 4);
                var linearRings = new GeoLinearRing[length];
                for (var i = 0; i < length; i++)
                {
                    linearRings[i] = new GeoLinearRing(ReadShapePoints(wkb, ref position, byteOrder, coords));
                }
                return linearRings;
            }

            private static IEnumerable<TShape> ReadShapeCollection<TShape>(Byte[] wkb, ref Int32 position, WkbByteOrder byteOrder)
                where TShape : GeoGeometry
            {
                var length = ReadUInt32(wkb, ref position, byteOrder);
                // 5 bytes is the smallest nested shape header: a byte-order byte plus the 4-byte
                // type code.
                CheckCount(wkb, position, length, 5);
                var shapes = new TShape[length];
                for (var i = 0; i < length; i++)
                {
                    // The cast throws InvalidCastException when a member's runtime type is not
                    // TShape, for example a point inside a multipolygon.
                    shapes[i] = (TShape)ReadShape(wkb, ref position);
                }
                return shapes;
            }

            /// <summary>
            /// Throws ArgumentException when count elements of at least minElementSize bytes cannot
            /// fit in what remains after position. Example: with 100 bytes left and a minimum of
            /// 16, integer division allows up to 6, so a count of 7 throws. It only bounds the
            /// count; running out of bytes later still fails inside the read helpers.
            /// </summary>
            private static void CheckCount(Byte[] wkb, Int32 position, UInt32 count, Int32 minElementSize)
            {
                if (count > (UInt32)((wkb.Length - position) / minElementSize))
                    throw new ArgumentException("Element count exceeds the available data.", "wkb");
            }

            private static Double ReadDouble(Byte[] bytes, ref Int32 position, WkbByteOrder byteOrder)
            {
                // Since == binds tighter than ^, the bytes are reversed exactly when the host's
                // endianness differs from the declared order. Example: a little-endian host
                // reading big-endian data gives true ^ false, so the 8 bytes are flipped before
                // BitConverter reads them.
                if (BitConverter.IsLittleEndian ^ byteOrder == WkbByteOrder.LittleEndian)
                {
                    Array.Reverse(bytes, position, 8);
                }
                var d = BitConverter.ToDouble(bytes, position);
                // Advancing after the read leaves position on the next unread byte. This is why
                // every reader takes position by ref and must be called in layout order.
                position += 8;
                return d;
            }

            private static UInt32 ReadUInt32(Byte[] bytes, ref Int32 position, WkbByteOrder byteOrder)
            {
                // This uses the same host-versus-declared test as ReadDouble, applied to the 4
                // bytes of a count or type code.
                if (BitConverter.IsLittleEndian ^ byteOrder == WkbByteOrder.LittleEndian)
                {
                    Array.Reverse(bytes, position, 4);
                }
                var ui = BitConverter.ToUInt32(bytes, position);
                position += 4;
                return ui;
            }

            #region Writer

            /// <summary>
            /// Builds the header (byte order, then the GetWkType code in that order) followed by
            /// the content. Each collection member goes through this method too, so every nested
            /// shape repeats its own header.
            /// </summary>
            private static Byte[] WriteShape(GeoGeometry shape, WkbByteOrder byteOrder)
            {
                var bytes = new List<Byte> { (Byte)byteOrder };
                // The header's Z/M part comes from Is3D and IsMeasured, while WritePoint emits Z
                // and M according to whether they have values. The two must agree, or a reader
                // would take the wrong number of doubles per point.
                bytes.AddRange(Convert((UInt32)shape.GetWkType(), byteOrder));
                bytes.AddRange(WriteShapeContent(shape, byteOrder));
                return bytes.ToArray();
            }

            private static IEnumerable<Byte> WriteShapeContent(GeoGeometry shape, WkbByteOrder byteOrder)
            {
                // Dispatches on the base type only; the dimension is already in the header. Ten
                // kinds have writers, and the rest throw NotSupportedException.
                switch (shape.Type)
                {
                    case GeoGeometryType.Point:
                        return WriteGeoPoint((GeoPoint)shape, byteOrder);
                    case GeoGeometryType.LineString:
                        return WriteGeoLineString((GeoLineString)shape, byteOrder);
                    case GeoGeometryType.Polygon:
                        return WriteGeoPolygon((GeoPolygon) shape, byteOrder);
                    case GeoGeometryType.Triangle:
                        return WriteGeoTriangle((GeoTriangle)shape, byteOrder);
                    case GeoGeometryType.PolyhedralSurface:
                        return WriteGeoPolyhedralSurface((GeoPolyhedralSurface)shape, byteOrder);
                    case GeoGeometryType.Tin:
                        return WriteGeoTin((GeoTin)shape, byteOrder);
                    case GeoGeometryType.MultiPoint:
                        return WriteGeoMultiPoint((GeoMultiPoint)shape, byteOrder);
                    case GeoGeometryType.MultiLineString:
                        return WriteGeoMultiLineString((GeoMultiLineString)shape, byteOrder);
                    case GeoGeometryType.MultiPolygon:
                        return WriteGeoMultiPolygon((GeoMultiPolygon)shape, byteOrder);
                    case GeoGeometryType.GeometryCollection:
                        return WriteGeoGeometryCollection((GeoGeometryCollection)shape, byteOrder);
                    default:
                        throw new NotSupportedException(string.Format("'{0}' type is not supported", shape.Type));
                }
            }

            private static IEnumerable<Byte> WriteGeoPoint(GeoPoint point, WkbByteOrder byteOrder)
            {
                return WritePoint(point, byteOrder);
            }

            private static IEnumerable<Byte> WriteGeoLineString(GeoLineString lineString, WkbByteOrder byteOrder)
            {
                return WritePoints(lineString.Points, byteOrder);
            }

            private static IEnumerable<Byte> WriteGeoPolygon(GeoPolygon polygon, WkbByteOrder byteOrder)
            {
                return WriteLinearRings(polygon.Rings, byteOrder);
            }

            private static IEnumerable<Byte> WriteGeoTriangle(GeoTriangle triangle, WkbByteOrder byteOrder)
            {
                return WriteLinearRings(triangle.Rings, byteOrder);
            }

            private static IEnumerable<Byte> WriteGeoPolyhedralSurface(GeoPolyhedralSurface polyhedralSurface, WkbByteOrder byteOrder)
            {
                return WriteShapeCollection(polyhedralSurface.Polygons, byteOrder);
            }

            private static IEnumerable<Byte> WriteGeoTin(GeoTin tin, WkbByteOrder byteOrder)
            {
                // TIN triangles come from the Polygons property and are written as complete nested
                // shapes with their own headers.
                return WriteShapeCollection(tin.Polygons, byteOrder);
            }

            private static IEnumerable<Byte> WriteGeoMultiPoint(GeoMultiPoint multiPoint, WkbByteOrder byteOrder)
            {
                return WriteShapeCollection(multiPoint.Points, byteOrder);
            }

            private static IEnumerable<Byte> WriteGeoMultiLineString(GeoMultiLineString multiLineString, WkbByteOrder byteOrder)
            {
                return WriteShapeCollection(multiLineString.Lines, byteOrder);
            }

            private static IEnumerable<Byte> WriteGeoMultiPolygon(GeoMultiPolygon multiPolygon, WkbByteOrder byteOrder)
            {
                return WriteShapeCollection(multiPolygon.Polygons, byteOrder);
            }

            private static IEnumerable<Byte> WriteGeoGeometryCollection(GeoGeometryCollection geometryCollection, WkbByteOrder byteOrder)
            {
                return WriteShapeCollection(geometryCollection.Geometries, byteOrder);
            }

            /// <summary>
            /// Writes X and Y, then Z and M when present, in the same order ReadShapePoint consumes
            /// them. Nothing marks a missing Z or M, so the header code alone tells a reader how
            /// many doubles follow.
            /// </summary>
            private static IEnumerable<Byte> WritePoint(GeoPoint point, WkbByteOrder byteOrder)
            {
                var bytes = new List<Byte>();
                bytes.AddRange(Convert(point.X, byteOrder));
                bytes.AddRange(Convert(point.Y, byteOrder));
                if (point.Z.HasValue)
                    bytes.AddRange(Convert(point.Z.Value, byteOrder));
                if (point.M.HasValue)
                    bytes.AddRange(Convert(point.M.Value, byteOrder));
                return bytes;
            }

            private static IEnumerable<Byte> WritePoints(IEnumerable<GeoPoint> points, WkbByteOrder byteOrder)
            {
                var bytes = new List<Byte>();
                // An existing array is reused, so the sequence is enumerated once for both the
                // count and the content.
                var geoPoints = points as GeoPoint[] ?? points.ToArray();
                // This count prefix is the first thing ReadShapePoints reads back, and CheckCount
                // validates it against the remaining bytes.
                bytes.AddRange(Convert((UInt32)geoPoints.Count(), byteOrder));
                foreach (var point in geoPoints)
                {
                    bytes.AddRange(WritePoint(point, byteOrder));
                }
                return bytes;
            }

            private static IEnumerable<Byte> WriteLinearRings(IEnumerable<GeoLinearRing> rings, WkbByteOrder byteOrder)
            {
                var bytes = new List<Byte>();
                var shapeRings = rings as GeoLinearRing[] ?? rings.ToArray();
                // The ring count comes first, then each ring as its own point count plus
                // coordinates, matching ReadLinearRings.
                bytes.AddRange(Convert((UInt32)shapeRings.Count(), byteOrder));
                foreach (var ring in shapeRings)
                {
                    bytes.AddRange(WritePoints(ring.Points, byteOrder));
                }
                return bytes;
            }

            private static IEnumerable<Byte> WriteShapeCollection<TShape>(IEnumerable<TShape> shapes, WkbByteOrder byteOrder)
                where TShape : GeoGeometry
            {
                var bytes = new List<Byte>();
                var shapeRings = shapes as TShape[] ?? shapes.ToArray();
                // The member count precedes the members, and each member is a full shape produced
                // by WriteShape.
                bytes.AddRange(Convert((UInt32)shapeRings.Count(), byteOrder));
                foreach (var shape in shapeRings)
                {
                    bytes.AddRange(WriteShape(shape, byteOrder));
                }
                return bytes;
            }

            /// <summary>
            /// BitConverter.GetBytes yields host order, and the bytes are reversed when that
            /// differs from the requested encoding. This is the same XOR test the readers use.
            /// Example: writing BigEndian on a little-endian host reverses the 8 bytes of each
            /// double.
            /// </summary>
            private static IEnumerable<Byte> Convert(double value, WkbByteOrder encoding)
            {
                var bytes = BitConverter.GetBytes(value);
                return BitConverter.IsLittleEndian ^ encoding == WkbByteOrder.LittleEndian ? bytes.Reverse().ToArray() : bytes;
            }

            private static IEnumerable<Byte> Convert(uint value, WkbByteOrder encoding)
            {
                var bytes = BitConverter.GetBytes(value);
                return BitConverter.IsLittleEndian ^ encoding == WkbByteOrder.LittleEndian ? bytes.Reverse().ToArray() : bytes;
            }

            #endregion
        }
        /// <summary>
        /// Reading trims the input and takes the type keyword before the first '('. The body is
        /// then handled with UnEscape, which removes one enclosing pair of parentheses, and Split,
        /// which breaks only at separators outside parentheses. Writing rebuilds the same nesting
        /// with Escape and joins parts with commas and no spaces.
        /// </summary>
        private static class WktDecoder
        {
            private const char LeftGroupSeparator = '(';
            private const char RightGroupSeparator = ')';

            public static GeoGeometry FromString(String shapeString)
            {
                // Trim puts the keyword at index 0, which both GetGeometryType and Skip depend on.
                var wkt = shapeString.Trim();
                WkCoordinate coords;
                var type = GetGeometryType(wkt, out coords);
                // Skips as many characters as the enum name has. Example: "POINTZ (1 2 3)" skips
                // the 6 characters of "PointZ" and TrimStart leaves "(1 2 3)". This works only
                // when the keyword is written exactly as the enum name, with no inner spaces.
                var body = Skip(wkt, type.ToString().Length).TrimStart();

                switch (type)
                {
                    case WkType.Point:
                    case WkType.PointZ:
                    case WkType.PointM:
                    case WkType.PointZM:
                        return ReadWktPoint(body, coords);
                    case WkType.LineString:
                    case WkType.LineStringZ:
                    case WkType.LineStringM:
                    case WkType.LineStringZM:
                        return ReadWktLineString(body, coords);
                    case WkType.Polygon:
                    case WkType.PolygonZ:
                    case WkType.PolygonM:
                    case WkType.PolygonZM:
                        return ReadWktPolygon(body, coords);
                    case WkType.Triangle:
                    case WkType.TriangleZ:
                    case WkType.TriangleM:
                    case WkType.TriangleZM:
                        return ReadWktTriangle(body, coords);
                    case WkType.PolyhedralSurface:
                    case WkType.PolyhedralSurfaceZ:
                    case WkType.PolyhedralSurfaceM:
                    case WkType.PolyhedralSurfaceZM:
                        return ReadWktPolyhedralSurface(body, coords);
                    case WkType.Tin:
                    case WkType.TinZ:
                    case WkType.TinM:
                    case WkType.TinZM:
                        return ReadWktTin(body, coords);
                    case WkType.MultiPoint:
                    case WkType.MultiPointZ:
                    case WkType.MultiPointM:
                    case WkType.MultiPointZM:
                        return ReadWktMultiPoint(body, coords);
                    case WkType.MultiLineString:
                    case WkType.MultiLineStringZ:
                    case WkType.MultiLineStringM:
                    case WkType.MultiLineStringZM:
                        return ReadWktMultiLineString(body, coords);
                    case WkType.MultiPolygon:
                    case WkType.MultiPolygonZ:
                    case WkType.MultiPolygonM:
                    case WkType.MultiPolygonZM:
                        return ReadWktMultiPolygon(body, coords);
                    case WkType.GeometryCollection:
                    case WkType.GeometryCollectionZ:
                    case WkType.GeometryCollectionM:
                    case WkType.GeometryCollectionZM:
                        // Collection members carry their own keywords, so no dimension is passed
                        // on. Each member is parsed again by FromString.
                        return ReadWktGeometryCollection(body);
                    default:
                        // Curve and surface keywords parse into WkType values but have no reader,
                        // so they land here.
                        throw new NotSupportedException("type");
                }
            }

            /// <summary>
            /// Dispatches on the base type. Every writer prefixes the upper-case keyword from
            /// GetWktTypeString, so text written for a collection member can be read back alone by
            /// FromString.
            /// </summary>
            public static String ToString(GeoGeometry shape, String format)
            {
                switch (shape.Type)
                {
                    case GeoGeometryType.Point:
                        return WriteGeoPoint((GeoPoint)shape, format);
                    case GeoGeometryType.LineString:
                        return WriteGeoLineString((GeoLineString)shape, format);
                    case GeoGeometryType.Polygon:
                        return WriteGeoPolygon((GeoPolygon) shape, format);
                    case GeoGeometryType.Triangle:
                        return WriteGeoTriangle((GeoTriangle)shape, format);
                    case GeoGeometryType.PolyhedralSurface:
                        return WriteGeoPolyhedralSurface((GeoPolyhedralSurface)shape, format);
                    case GeoGeometryType.Tin:
                        return WriteGeoTin((GeoTin)shape, format);
                    case GeoGeometryType.MultiPoint:
                        return WriteGeoMultiPoint((GeoMultiPoint)shape, format);
                    case GeoGeometryType.MultiLineString:
                        return WriteGeoMultiLineString((GeoMultiLineString)shape, format);
                    case GeoGeometryType.MultiPolygon:
                        return WriteGeoMultiPolygon((GeoMultiPolygon)shape, format);
                    case GeoGeometryType.GeometryCollection:
                        return WriteGeoGeometryCollection((GeoGeometryCollection)shape, format);
                    default:
                        throw new NotSupportedException("type");
                }
            }

            /// <summary>
            /// Splits on spaces; because Split trims the start of each remainder, a run of spaces
            /// counts as one separator. For XYZ the third value is Z; for XYM the third value is M;
            /// for XYZM the third and fourth are Z and M. A missing value defaults to 0, so "10 20"
            /// with PlotXyz gives (10, 20, 0, null). Extra values are ignored, and fewer than two
            /// throw IndexOutOfRangeException.
            /// </summary>
            private static GeoPoint ReadPoint(String wktPoint, WkCoordinate plot)
            {
                // Invariant culture makes '.' the decimal point whatever the current culture is.
                // Double.Parse throws FormatException on non-numeric text.
                Func<string, double> toDouble = s => Double.Parse(s, CultureInfo.InvariantCulture);
                //Ex:
                //10 20
                //10 20 30
                //10 20 30 40
                var coords = Split(wktPoint.Trim(), ' ');
                var x = toDouble(coords[0]);
                var y = toDouble(coords[1]);
                double? z = null;
                if (plot == WkCoordinate.PlotXyz || plot == WkCoordinate.PlotXyzm)
                    z = coords.Length > 2 ? toDouble(coords[2]) : 0;
                double? m = null;
                if (plot == WkCoordinate.PlotXym)
                    m = coords.Length > 2 ? toDouble(coords[2]) : 0;
                if (plot == WkCoordinate.PlotXyzm)
                    m = coords.Length > 3 ? toDouble(coords[3]) : 0;
                return new GeoPoint(x, y, z, m);
            }

            /// <summary>
            /// Returns a lazy sequence in which each point is parsed only when enumerated, so a
            /// malformed coordinate throws at that time rather than here. Split itself runs
            /// immediately.
            /// </summary>
            private static IEnumerable<GeoPoint> ReadPoints(String wktPoints, WkCoordinate plot)
            {
                //Ex: 10 20,2 4,3 4,4 5
                return Split(wktPoints, ',').Select(x => ReadPoint(x, plot));
            }

            /// <summary>
            /// Each ring piece keeps its own parentheses after Split, so it is trimmed and
            /// unescaped before its points are read.
            /// </summary>
            private static IEnumerable<GeoLinearRing> ReadRings(String wktRings, WkCoordinate plot)
            {
                //Ex: (20 35,10 30,10 10,30 5,45 20,20 35),(30 20,20 25,20 15,30 20)
                return Split(wktRings, ',').Select(x => new GeoLinearRing(ReadPoints(UnEscape(x.Trim()), plot)));
            }

            /// <summary>
            /// UnEscape accepts both "(10 20)" and a bare "10 20". That lets this method also parse
            /// multipoint members written in either form.
            /// </summary>
            private static GeoPoint ReadWktPoint(String wktPoint, WkCoordinate plot)
            {
                //Ex: 10 20
                return ReadPoint(UnEscape(wktPoint), plot);
            }

            private static GeoLineString ReadWktLineString(String wktLineString, WkCoordinate plot)
            {
                //Ex: (10 20,20 20,30 20)
                return new GeoLineString(ReadPoints(UnEscape(wktLineString), plot));
            }

            /// <summary>
            /// Example: the body "((0 0,1 0,1 1,0 0))" loses its outer pair here, which leaves one
            /// ring "(0 0,1 0,1 1,0 0)" for ReadRings.
            /// </summary>
            private static GeoPolygon ReadWktPolygon(String wktPolygon, WkCoordinate plot)
            {
                //Ex: (20 35,10 30,10 10,30 5,45 20,20 35),(30 20,20 25,20 15,30 20)
                return new GeoPolygon(ReadRings(UnEscape(wktPolygon), plot));
            }

            private static GeoTriangle ReadWktTriangle(String wktTriangle, WkCoordinate plot)
            {
                return new GeoTriangle(ReadRings(UnEscape(wktTriangle), plot));
            }

            private static GeoPolyhedralSurface ReadWktPolyhedralSurface(String wktPolyhedralSurface, WkCoordinate plot)
            {
                //Ex: (((0 0 0, 0 0 1, 0 1 1, 0 1 0, 0 0 0)), ((0 0 0, 0 1 0, 1 1 0, 1 0 0, 0 0 0)), ((0 0 0, 1 0 0, 1 0 1, 0 0 1, 0 0 0)), ((1 1 0, 1 1 1, 1 0 1, 1 0 0, 1 1 0)), ((0 1 0, 0 1 1, 1 1 1, 1 1 0, 0 1 0)), ((0 0 1, 1 0 1, 1 1 1, 0 1 1, 0 0 1)))
                var polygons = Split(UnEscape(wktPolyhedralSurface), ',');
                // Each piece is a polygon body such as "((0 0 0, 0 0 1, 0 1 1, 0 0 0))", parsed as
                // if it had followed a POLYGON keyword. Every face shares the surface's dimension.
                return new GeoPolyhedralSurface(polygons.Select(x => ReadWktPolygon(x, plot)));
            }

            private static GeoTin ReadWktTin(String wktTin, WkCoordinate plot)
            {
                var triangles = Split(UnEscape(wktTin), ',');
                // Each triangle piece keeps its ring parentheses and is parsed by ReadWktTriangle
                // with the TIN's dimension.
                return new GeoTin(triangles.Select(x => ReadWktTriangle(x, plot)));
            }

            /// <summary>
            /// Example: "((10 40), (40 30))" is unescaped to "(10 40), (40 30)" and split into "(10
            /// 40)" and "(40 30)". The flat form "(10 40, 40 30)" splits into "10 40" and "40 30",
            /// which ReadWktPoint accepts as well.
            /// </summary>
            private static GeoMultiPoint ReadWktMultiPoint(String wktMultiPoint, WkCoordinate plot)
            {
                //Ex: ((10 40), (40 30))
                return new GeoMultiPoint(Split(UnEscape(wktMultiPoint), ',').Select(x => ReadWktPoint(x, plot)));
            }

            private static GeoMultiLineString ReadWktMultiLineString(String wktMultiLineString, WkCoordinate plot)
            {
                //Ex: ((10 10, 20 20, 10 40), (40 40, 30 30, 40 20, 30 10))
                var lineStrings = Split(UnEscape(wktMultiLineString), ',');
                // For "(10 10, 20 20)" the UnEscape here gives "10 10, 20 20". The UnEscape inside
                // ReadWktLineString then leaves that text unchanged, because it neither starts
                // with '(' nor ends with ')'.
                return new GeoMultiLineString(lineStrings.Select(x => ReadWktLineString(UnEscape(x), plot)));
            }

            private static GeoMultiPolygon ReadWktMultiPolygon(String wktMultiPolygon, WkCoordinate plot)
            {
                //Ex: (((30 20, 45 40, 10 40, 30 20)), ((15 5, 40 10, 10 20, 5 10, 15 5)))
                var polygons = Split(UnEscape(wktMultiPolygon), ',');
                return new GeoMultiPolygon(polygons.Select(x => ReadWktPolygon(x, plot)));
            }

            private static GeoGeometryCollection ReadWktGeometryCollection(String wktGeometryCollection)
            {
                var geometires = Split(UnEscape(wktGeometryCollection), ',');
                // Each piece still begins with its own keyword, for example "POINT(1 2)", and is
                // parsed recursively from scratch.
                return new GeoGeometryCollection(geometires.Select(FromString));
            }

            /// <summary>
            /// format is passed to Double.ToString, so null gives the default form and, for
            /// example, "F2" writes 10 as "10.00". Invariant culture keeps '.' as the decimal
            /// point. Coordinates are joined by single spaces in X, Y, Z, M order, with Z and M
            /// only when they have values.
            /// </summary>
            private static String WritePoint(GeoPoint point, String format)
            {
                Func<double, string> toString =
                    x =>
                        x.ToString(format, CultureInfo.InvariantCulture);
                var coords = new List<String> { toString(point.X), toString(point.Y) };
                if (point.Z.HasValue) coords.Add(toString(point.Z.Value));
                if (point.M.HasValue) coords.Add(toString(point.M.Value));
                return coords.Aggregate((current, p) => current + " " + p);
            }

            /// <summary>
            /// Joins points with "," and no space. Aggregate without a seed throws
            /// InvalidOperationException on an empty sequence, so a line or ring with no points
            /// makes writing throw.
            /// </summary>
            private static String WritePoints(IEnumerable<GeoPoint> points, String format)
            {
                //Ex: 10 20,2 4,3 4,4 5
                return points.Select(x => WritePoint(x, format)).Aggregate((x, y) => x + "," + y);
            }

            /// <summary>
            /// Wraps each ring, so two rings give "(0 0,...),(1 1,...)". The caller adds the outer
            /// pair around the whole list.
            /// </summary>
            private static String WriteRings(IEnumerable<GeoLinearRing> rings, String format)
            {
                //Ex: (20 35,10 30,10 10,30 5,45 20,20 35),(30 20,20 25,20 15,30 20)
                return rings.Select(r => Escape(WritePoints(r.Points, format))).Aggregate((x, y) => x + "," + y);
            }

            /// <summary>
            /// Example: a 2D point at 10, 20 gives "POINT(10 20)". A point whose Is3D is true and
            /// whose Z is 30 gives "POINTZ(10 20 30)".
            /// </summary>
            private static String WriteGeoPoint(GeoPoint point, String format)
            {
                //Ex: 10 20
                //10 20 30
                //10 20 30 50
                return GetWktTypeString(point) + Escape(WritePoint(point, format));
            }

            private static String WriteGeoLineString(GeoLineString lineString, String format)
            {
                //Ex: (10 20,20 20,30 20)
                return GetWktTypeString(lineString) + Escape(WritePoints(lineString.Points, format));
            }

            private static String WriteGeoPolygon(GeoPolygon polygon, String format)
            {
                //Ex: (20 35,10 30,10 10,30 5,45 20,20 35),(30 20,20 25,20 15,30 20)
                return GetWktTypeString(polygon) + Escape(WriteRings(polygon.Rings, format));
            }

            private static String WriteGeoTriangle(GeoTriangle triangle, String format)
            {
                // A triangle is written with the same ring nesting as a polygon, only under the
                // TRIANGLE keyword.
                return GetWktTypeString(triangle) + Escape(WriteRings(triangle.Rings, format));
            }

            private static String WriteGeoPolyhedralSurface(GeoPolyhedralSurface polyhedralSurface, String format)
            {
                //Ex: (((0 0 0, 0 0 1, 0 1 1, 0 1 0, 0 0 0)), ((0 0 0, 0 1 0, 1 1 0, 1 0 0, 0 0 0)), ((0 0 0, 1 0 0, 1 0 1, 0 0 1, 0 0 0)), ((1 1 0, 1 1 1, 1 0 1, 1 0 0, 1 1 0)), ((0 1 0, 0 1 1, 1 1 1, 1 1 0, 0 1 0)), ((0 0 1, 1 0 1, 1 1 1, 0 1 1, 0 0 1)))
                var polygons = polyhedralSurface.Polygons.Select(x => Escape(WriteRings(x.Rings, format)))
                        .Aggregate((x, y) => x + "," + y);
                // Each polygon's ring list is wrapped once and the whole list once more. The
                // result looks like "POLYHEDRALSURFACE(((ring)),((ring)))", which
                // ReadWktPolyhedralSurface splits back into faces.
                return GetWktTypeString(polyhedralSurface) + Escape(polygons);
            }

            private static String WriteGeoTin(GeoTin tin, String format)
            {
                var triangles = tin.Polygons.Select(x => Escape(WriteRings(x.Rings, format)))
                        .Aggregate((x, y) => x + "," + y);
                // Nested the same way as a polyhedral surface, so ReadWktTin can split it back
                // into triangle bodies.
                return GetWktTypeString(tin) + Escape(triangles);
            }

            /// <summary>
            /// Every point is wrapped on its own, for example "MULTIPOINT((10 40),(40 30))", which
            /// is the form ReadWktMultiPoint splits apart.
            /// </summary>
            private static String WriteGeoMultiPoint(GeoMultiPoint multiPoint, String format)
            {
                return
                    GetWktTypeString(multiPoint) +
                    Escape(
                        multiPoint.Points.Select(x => Escape(WritePoint(x, format))).Aggregate((x, y) => x + "," + y));
            }

            private static String WriteGeoMultiLineString(GeoMultiLineString multiLineString, String format)
            {
                var lineStrings = multiLineString.Lines.Select(x => Escape(WritePoints(x.Points, format)))
                        .Aggregate((x, y) => x + "," + y);
                // Each line's points are wrapped once, for example "MULTILINESTRING((10 10,20
                // 20),(40 40,30 30))".
                return GetWktTypeString(multiLineString) + Escape(lineStrings);
            }

            private static String WriteGeoMultiPolygon(GeoMultiPolygon multiPolygon, String format)
            {
                var polygons = multiPolygon.Polygons.Select(x => Escape(WriteRings(x.Rings, format)))
                        .Aggregate((x, y) => x + "," + y);
                return GetWktTypeString(multiPolygon) + Escape(polygons);
            }

            private static String WriteGeoGeometryCollection(GeoGeometryCollection geometryCollection, String format)
            {
                // Members go through ToString and keep their own keywords, for example
                // "GEOMETRYCOLLECTION(POINT(1 2),LINESTRING(1 2,3 4))".
                return
                    GetWktTypeString(geometryCollection) +
                    Escape(geometryCollection.Geometries.Select(x => ToString(x, format)).Aggregate((x, y) => x + "," + y));
            }

            private static String Escape(String content)
            {
                return String.Format("({0})", content);
            }

            /// <summary>
            /// Removes one leading '(' and one trailing ')'. Example: "(10 20)" (7 characters)
            /// becomes "10 20)" and then "10 20". Text of two characters or fewer, such as "()", is
            /// returned unchanged, and so is text without an outer pair, like "10 20".
            /// </summary>
            private static String UnEscape(String content)
            {
                if (content.Length <= 2)
                    return content;
                var result = content;
                if (content[0] == LeftGroupSeparator)
                    result = result.Substring(1, content.Length - 1);
                if (content[content.Length - 1] == RightGroupSeparator)
                    result = result.Substring(0, content.Length - 2);
                return result;
            }

            private static String Skip(String content, Int32 count)
            {
                // Returns the text from index count onward; a count larger than the length throws
                // ArgumentOutOfRangeException.
                return content.Substring(count, content.Length - count);
            }

            /// <summary>
            /// Cuts at the first symbol outside parentheses, then recurses on the rest, so only
            /// top-level separators divide the text. Example with ',': in "(1 2),(3 4)" the comma
            /// is reached at depth 0, giving "(1 2)", and the recursion gives "(3 4)". Pieces are
            /// end-trimmed here and start-trimmed by the recursive call. Text with no top-level
            /// separator, including empty text, comes back as a single element.
            /// </summary>
            private static String[] Split(String content, Char symbol)
            {
                content = content.TrimStart();
                var list = new List<String>();
                var countOfGroups = 0;
                for (var i = 0; i < content.Length; i++)
                {
                    var c = content[i];
                    // The depth counter keeps separators inside any parentheses from splitting.
                    if (c == LeftGroupSeparator)
                    {
                        countOfGroups++;
                    }
                    else if (c == RightGroupSeparator)
                    {
                        countOfGroups--;
                    }
                    else if (c == symbol && countOfGroups == 0)
                    {
                        list.Add(content.Substring(0, i).TrimEnd());
                        list.AddRange(Split(content.Substring(i + 1, content.Length - (i + 1)), symbol));
                        // The recursive call has already split the remainder, so scanning stops
                        // here.
                        break;
                    }
                }
                if (list.Count == 0)
                {
                    list.Add(content.TrimEnd());
                }
                return list.ToArray();
            }

            /// <summary>
            /// The keyword is everything before the first '(', trimmed and matched to a WkType name
            /// ignoring case, so "MultiPolygon" and "POLYGONZM" both parse. With no '(' at all,
            /// IndexOf returns -1 and Substring throws ArgumentOutOfRangeException. An unknown
            /// keyword makes Enum.Parse throw ArgumentException. The dimension is then chosen by
            /// the same thresholds as the binary reader.
            /// </summary>
            private static WkType GetGeometryType(string wkt, out WkCoordinate plot)
            {
                var type = wkt.Substring(0, wkt.IndexOf('('));
                var wkType = (WkType)Enum.Parse(typeof(WkType), type.Trim(), true);
                plot = WkCoordinate.PlotXy;
                if ((UInt32)wkType > 3000)
                    plot |= WkCoordinate.PlotXyzm;
                else if ((UInt32)wkType > 2000)
                    plot |= WkCoordinate.PlotXym;
                else if ((UInt32)wkType > 1000)
                    plot |= WkCoordinate.PlotXyz;
                return wkType;
            }

            private static string GetWktTypeString(GeoGeometry shape)
            {
                // Upper-cases the enum name, so the dimension suffix is joined to the kind, for
                // example "POLYGONZM". This is the form FromString reads back.
                return shape.GetWkType().ToString().ToUpperInvariant();
            }
        }

        /// <summary>
        /// Uses two bits: 1 for Z and 2 for M. PlotXyzm sets both, and PlotXy, being 0, sets
        /// neither. Both readers compare these values with == rather than masking bits.
        /// </summary>
        [Flags]
        private enum WkCoordinate : Byte
        {
            PlotXy = 0,
            PlotXyz = 1,
            PlotXym = 2,
            PlotXyzm = 3
        }

        /// <summary>
        /// Base codes 1 to 17 name the geometry kinds, and adding 1000 marks Z, 2000 marks M and
        /// 3000 both. Member names double as WKT keywords, read ignoring case and written in upper
        /// case. Only the point, line string, polygon, triangle, polyhedral surface, TIN, multi and
        /// collection families have readers and writers. The curve and surface codes reach the
        /// NotSupportedException branches.
        /// </summary>
        private enum WkType : UInt32
        {
            Point = 1,
            LineString = 2,
            Polygon = 3,
            MultiPoint = 4,
            MultiLineString = 5,
            MultiPolygon = 6,
            GeometryCollection = 7,
            CircularString = 8,
            CompoundCurve = 9,
            CurvePolygon = 10,
            MultiCurve = 11,
            MultiSurface = 12,
            Curve = 13,
            Surface = 14,
            PolyhedralSurface = 15,
            Tin = 16,
            Triangle = 17,

            PointZ = 1001,
            LineStringZ = 1002,
            PolygonZ = 1003,
            MultiPointZ = 1004,
            MultiLineStringZ = 1005,
            MultiPolygonZ = 1006,
            GeometryCollectionZ = 1007,
            CircularStringZ = 1008,
            CompoundCurveZ = 1009,
            CurvePolygonZ = 1010,
            MultiCurveZ = 1011,
            MultiSurfaceZ = 1012,
            CurveZ = 1013,
            SurfaceZ = 1014,
            PolyhedralSurfaceZ = 1015,
            TinZ = 1016,
            TriangleZ = 1017,

            PointM = 2001,
            LineStringM = 2002,
            PolygonM = 2003,
            MultiPointM = 2004,
            MultiLineStringM = 2005,
            MultiPolygonM = 2006,
            GeometryCollectionM = 2007,
            CircularStringM = 2008,
            CompoundCurveM = 2009,
            CurvePolygonM = 2010,
            MultiCurveM = 2011,
            MultiSurfaceM = 2012,
            CurveM = 2013,
            SurfaceM = 2014,
            PolyhedralSurfaceM = 2015,
            TinM = 2016,
            TriangleM = 2017,

            PointZM = 3001,
            LineStringZM = 3002,
            PolygonZM = 3003,
            MultiPointZM = 3004,
            MultiLineStringZM = 3005,
            MultiPolygonZM = 3006,
            GeometryCollectionZM = 3007,
            CircularStringZM = 3008,
            CompoundCurveZM = 3009,
            CurvePolygonZM = 3010,
            MultiCurveZM = 3011,
            MultiSurfaceZM = 3012,
            CurveZM = 3013,
            SurfaceZM = 3014,
            PolyhedralSurfaceZM = 3015,
            TinZM = 3016,
            TriangleZM = 3017
        }

        /// <summary>
        /// Byte order for encoding.
        /// </summary>
        [DoNotObfuscateType]
        public enum WkbByteOrder
        {
            /// <summary>
            /// Big-endian encoding.
            /// </summary>
            BigEndian = 0,
            /// <summary>
            /// Little-endian encoding.
            /// </summary>
            LittleEndian = 1
        }
    }
}
