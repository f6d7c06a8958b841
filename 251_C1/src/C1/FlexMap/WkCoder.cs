/*
 * Converts geometry objects to and from well-known text (WKT) and well-known binary (WKB); the
 * public methods only forward to two private codecs. BinaryCodec reads a byte-order byte and a
 * type code, takes the Z/M dimensions from the code's thousands range, then recursively reads
 * counts, points, rings or nested geometries that each carry their own header; writing emits the
 * same layout. TextCodec takes the type name before the first '(', splits the rest on commas or
 * spaces outside parentheses, and builds points, rings and nested shapes. Writing joins formatted
 * numbers and wraps groups in parentheses. Both codecs share the WkType code table, the GetWkType
 * extension and DimensionFlags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace C1.FlexMap
{
	/// <summary>
	/// Exposes methods for converting <see cref="GeoGeometry"/> to WKT and WKB, and vice versa.
	/// </summary>
	public static class WkCoder
	{
		/// <summary>
		/// Defines available byte orders for well-known binary format.
		/// </summary>
		public enum WkbByteOrder
		{
			/// <summary>
			/// Big-endian order.
			/// </summary>
			BigEndian,

			/// <summary>
			/// Little-endian order.
			/// </summary>
			LittleEndian,
		}

		#region Public

		/// <summary>
		/// Gets <see cref="GeoGeometry"/> representation of the passed WKT string.
		/// </summary>
		/// <param name="shapeString">Encoded shape string in WKT format.</param>
		/// <returns>An instance of <see cref="GeoGeometry"/> object.</returns>
		public static GeoGeometry FromString(string shapeString)
		{
			return TextCodec.Parse(shapeString);
		}

		/// <summary>
		/// Gets string representation of passed <see cref="GeoGeometry"/> object into WKT format string.
		/// </summary>
		/// <param name="shape"><see cref="GeoGeometry"/> object to encode into WKT format.</param>
		/// <returns>String shape representation in WKT format.</returns>
		public static string ToString(GeoGeometry shape)
		{
			// A null format makes every coordinate print with the default general numeric format
			// in the invariant culture.
			return TextCodec.ToText(shape, null);
		}

		/// <summary>
		/// Gets string representation of passed <see cref="GeoGeometry"/> object into WKT format string.
		/// </summary>
		/// <param name="shape"><see cref="GeoGeometry"/> object to encode into WKT format.</param>
		/// <param name="format">Numeric format of <see cref="string"/> to use when converting <see cref="double"/> numbers.</param>
		/// <returns>String shape representation in WKT format.</returns>
		public static string ToString(GeoGeometry shape, string format)
		{
			return TextCodec.ToText(shape, format);
		}

		/// <summary>
		/// Gets <see cref="GeoGeometry"/> representation of the passed WKB byte array.
		/// </summary>
		/// <param name="wkb">Encoded shape byte array in WKB format.</param>
		/// <returns>An instance of <see cref="GeoGeometry"/> object.</returns>
		public static GeoGeometry FromByteArray(byte[] wkb)
		{
			// The caller's array is never modified, because decoding works on a copy.
			return BinaryCodec.ReadGeometry(wkb);
		}

		/// <summary>
		/// Gets <see cref="GeoGeometry"/> representation of the passed WKB base64 encoded string.
		/// </summary>
		/// <param name="wkb">Encoded shape base64 string in WKB format.</param>
		/// <returns>An instance of <see cref="GeoGeometry"/> object.</returns>
		public static GeoGeometry FromBase64String(string wkb)
		{
			return BinaryCodec.ReadBase64(wkb);
		}

		/// <summary>
		/// Gets byte array representation of passed <see cref="GeoGeometry"/> object into WKB format byte array.
		/// </summary>
		/// <param name="shape"><see cref="GeoGeometry"/> object to encode into WKB format.</param>
		/// <param name="byteOrder"><see cref="WkbByteOrder"/> of the byte array to return.</param>
		/// <returns>Shape byte array representation in WKB format.</returns>
		public static byte[] ToByteArray(GeoGeometry shape, WkbByteOrder byteOrder)
		{
			return BinaryCodec.WriteGeometry(shape, byteOrder);
		}

		/// <summary>
		/// Gets base64 encoded string representation of passed <see cref="GeoGeometry"/> object into WKB format base64 encoded string.
		/// </summary>
		/// <param name="shape"><see cref="GeoGeometry"/> object to encode into WKB format.</param>
		/// <param name="byteOrder"><see cref="WkbByteOrder"/> of the byte array to convert to string.</param>
		/// <returns>Shape base64 encoded string representation in WKB format.</returns>
		public static string ToBase64String(GeoGeometry shape, WkbByteOrder byteOrder)
		{
			return BinaryCodec.WriteBase64(shape, byteOrder);
		}

		#endregion

		#region WKB coder

		/// <summary>
		/// Decodes by walking a byte array with a shared cursor passed by ref. Each reader advances
		/// the cursor past what it consumed, so the calls must run in exactly the order the bytes
		/// appear.
		/// </summary>
		private static class BinaryCodec
		{
			#region Public

			public static GeoGeometry ReadGeometry(byte[] wkb)
			{
				var i = 0;
				// The unpack helpers reverse bytes in place when the data's byte order differs
				// from the host's. Cloning keeps that swapping from altering the caller's array.
				// The cursor starts at 0, on the first header byte.
				return ToGeometry((byte[])wkb.Clone(), ref i);
			}

			public static GeoGeometry ReadBase64(string wkb)
			{
				// Convert.FromBase64String throws FormatException for text that is not valid
				// base64, before any WKB decoding starts.
				return ReadGeometry(Convert.FromBase64String(wkb));
			}

			public static byte[] WriteGeometry(GeoGeometry shape, WkbByteOrder byteOrder)
			{
				return ToByteArray(shape, byteOrder);
			}

			public static string WriteBase64(GeoGeometry shape, WkbByteOrder byteOrder)
			{
				return Convert.ToBase64String(WriteGeometry(shape, byteOrder));
			}

			#endregion

			#region Get Geometry

			private static GeoGeometry ToGeometry(byte[] a, ref int i)
			{
				// The first byte of every geometry, nested ones included, is cast straight to the
				// enum: 0 is BigEndian and 1 is LittleEndian. Any other value matches neither, and
				// the unpack helpers then treat the data as big-endian.
				var byteOrder = (WkbByteOrder)a[i++];
				var wkType = (WkType)UnpackUInt32(a, ref i, byteOrder);
				var dimOptions = DimensionFlags.None;
				// The thousands range of the code picks the dimensions. For example, 2003 is not
				// above 3000 but is above 2000, so it gives M and decodes as PolygonM; 3001 gives
				// ZM.
				if ((uint)wkType > 3000)
				{
					dimOptions = dimOptions | DimensionFlags.ZM;
				}
				else if ((uint)wkType > 2000)
				{
					dimOptions = dimOptions | DimensionFlags.M;
				}
				else if ((uint)wkType > 1000)
				{
					dimOptions = dimOptions | DimensionFlags.Z;
				}

				switch (wkType)
				{
					case WkType.Point:
					case WkType.PointZ:
					case WkType.PointM:
					case WkType.PointZM:
						return GetPoint(a, ref i, byteOrder, dimOptions);

					case WkType.LineString:
					case WkType.LineStringZ:
					case WkType.LineStringM:
					case WkType.LineStringZM:
						return GetLineString(a, ref i, byteOrder, dimOptions);

					case WkType.Polygon:
					case WkType.PolygonZ:
					case WkType.PolygonM:
					case WkType.PolygonZM:
						return GetPolygon(a, ref i, byteOrder, dimOptions);

					case WkType.Triangle:
					case WkType.TriangleZ:
					case WkType.TriangleM:
					case WkType.TriangleZM:
						return GetTriangle(a, ref i, byteOrder, dimOptions);

					case WkType.PolyhedralSurface:
					case WkType.PolyhedralSurfaceZ:
					case WkType.PolyhedralSurfaceM:
					case WkType.PolyhedralSurfaceZM:
						return GetPolyhedralSurface(a, ref i, byteOrder, dimOptions);

					case WkType.Tin:
					case WkType.TinZ:
					case WkType.TinM:
					case WkType.TinZM:
						return GetTin(a, ref i, byteOrder, dimOptions);

					case WkType.MultiPoint:
					case WkType.MultiPointZ:
					case WkType.MultiPointM:
					case WkType.MultiPointZM:
						return GetMultiPoint(a, ref i, byteOrder, dimOptions);

					case WkType.MultiLineString:
					case WkType.MultiLineStringZ:
					case WkType.MultiLineStringM:
					case WkType.MultiLineStringZM:
						return GetMultiLineString(a, ref i, byteOrder, dimOptions);

					case WkType.MultiPolygon:
					case WkType.MultiPolygonZ:
					case WkType.MultiPolygonM:
					case WkType.MultiPolygonZM:
						return GetMultiPolygon(a, ref i, byteOrder, dimOptions);

					case WkType.GeometryCollection:
					case WkType.GeometryCollectionZ:
					case WkType.GeometryCollectionM:
					case WkType.GeometryCollectionZM:
						return GetGeometryCollection(a, ref i, byteOrder, dimOptions);

					// Codes listed in WkType without a case here, such as CircularString (8), end
					// up here too, as do codes outside the table.
					default:
						throw new NotSupportedException("Unknown geometry type.");
				}
			}

			private static GeoPoint GetPoint(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				return GetPointInternal(a, ref i, byteOrder, dimOptions);
			}

			private static GeoLineString GetLineString(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				return new GeoLineString(GetPoints(a, ref i, byteOrder, dimOptions));
			}

			private static GeoPolygon GetPolygon(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				return new GeoPolygon(GetLinearRings(a, ref i, byteOrder, dimOptions));
			}

			private static GeoTriangle GetTriangle(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				return new GeoTriangle(GetLinearRings(a, ref i, byteOrder, dimOptions));
			}

			private static GeoPolyhedralSurface GetPolyhedralSurface(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				// The container's dimOptions is not passed on: each member is read through
				// ToGeometry from its own byte-order byte and type code.
				return new GeoPolyhedralSurface(GetMultiShape<GeoPolygon>(a, ref i, byteOrder));
			}

			private static GeoTin GetTin(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				return new GeoTin(GetMultiShape<GeoTriangle>(a, ref i, byteOrder));
			}

			private static GeoMultiPoint GetMultiPoint(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				return new GeoMultiPoint(GetMultiShape<GeoPoint>(a, ref i, byteOrder));
			}

			private static GeoMultiLineString GetMultiLineString(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				return new GeoMultiLineString(GetMultiShape<GeoLineString>(a, ref i, byteOrder));
			}

			private static GeoMultiPolygon GetMultiPolygon(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				return new GeoMultiPolygon(GetMultiShape<GeoPolygon>(a, ref i, byteOrder));
			}

			private static GeoGeometryCollection GetGeometryCollection(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				return new GeoGeometryCollection(GetMultiShape<GeoGeometry>(a, ref i, byteOrder));
			}

			private static GeoPoint GetPointInternal(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				// The coordinates are read in the fixed order X, Y, then Z if present, then M if
				// present. The header alone decides how many doubles a point takes, for example 24
				// bytes for PointM.
				double x = UnpackDouble(a, ref i, byteOrder);
				double y = UnpackDouble(a, ref i, byteOrder);

				double? z = null;
				if (dimOptions == DimensionFlags.Z || dimOptions == DimensionFlags.ZM)
				{
					z = UnpackDouble(a, ref i, byteOrder);
				}

				double? m = null;
				if (dimOptions == DimensionFlags.M || dimOptions == DimensionFlags.ZM)
				{
					m = UnpackDouble(a, ref i, byteOrder);
				}

				return new GeoPoint(x, y, z, m);
			}

			private static IEnumerable<GeoPoint> GetPoints(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				// The lower bound of 16 bytes per point counts only X and Y, so the count check
				// stays valid for every dimension, even if it is loose for Z/M data.
				var n = UnpackCount(a, ref i, byteOrder, 2 * sizeof(double));
				var ret = new GeoPoint[n];

				for (var j = 0; j < n; j++)
				{
					ret[j] = GetPointInternal(a, ref i, byteOrder, dimOptions);
				}

				return ret;
			}

			private static IEnumerable<GeoLinearRing> GetLinearRings(byte[] a, ref int i, WkbByteOrder byteOrder, DimensionFlags dimOptions)
			{
				// Each ring needs at least its own 4-byte point count, which is the minimum size
				// passed to the check.
				var n = UnpackCount(a, ref i, byteOrder, sizeof(UInt32));
				var ret = new GeoLinearRing[n];

				for (var j = 0; j < n; j++)
				{
					ret[j] = new GeoLinearRing(GetPoints(a, ref i, byteOrder, dimOptions));
				}

				return ret;
			}

			private static IEnumerable<T> GetMultiShape<T>(byte[] a, ref int i, WkbByteOrder byteOrder)
				where T : GeoGeometry
			{
				// Each member needs at least its 1-byte byte order and 4-byte type code, hence a
				// minimum of 5 bytes.
				var n = UnpackCount(a, ref i, byteOrder, 1 + sizeof(UInt32));
				var shapes = new T[n];

				for (var j = 0; j < n; j++)
				{
					// A member whose decoded type is not T throws InvalidCastException. For
					// example, a MultiPolygon that contains a Point fails here.
					shapes[j] = (T)ToGeometry(a, ref i);
				}

				return shapes;
			}

			/// <summary>
			/// Rejects a count that could not fit in the bytes left, before an array of that size
			/// is allocated.
			/// </summary>
			private static int UnpackCount(byte[] a, ref int i, WkbByteOrder byteOrder, int minElementSize)
			{
				var n = UnpackUInt32(a, ref i, byteOrder);
				// Example: in a 45-byte array with the cursor at 9 after the count, (45 - 9) / 16
				// = 2. So a point count of 3 throws and 2 passes. Reads that still run past the
				// end throw from Array.Reverse or BitConverter.
				if (n > (uint)(a.Length - i) / (uint)minElementSize)
				{
					throw new ArgumentException("Element count exceeds the available data.");
				}

				return (int)n;
			}

			private static double UnpackDouble(byte[] a, ref int i, WkbByteOrder byteOrder)
			{
				// The == is evaluated before ^. On a little-endian host, little-endian data gives
				// true ^ true = false, so no swap; big-endian data gives true ^ false, so the
				// eight bytes are reversed in place.
				var needsReverse = BitConverter.IsLittleEndian ^ byteOrder == WkbByteOrder.LittleEndian;
				if (needsReverse)
				{
					Array.Reverse(a, i, sizeof(double));
				}

				var ret = BitConverter.ToDouble(a, i);

				i += sizeof(double);

				return ret;
			}

			private static uint UnpackUInt32(byte[] a, ref int i, WkbByteOrder byteOrder)
			{
				var needReverse = BitConverter.IsLittleEndian ^ byteOrder == WkbByteOrder.LittleEndian;
				if (needReverse)
				{
					Array.Reverse(a, i, sizeof(UInt32));
				}

				var ret = BitConverter.ToUInt32(a, i);

				i += sizeof(UInt32);

				return ret;
			}

			#endregion

			#region Encode

			private static byte[] ToByteArray(GeoGeometry a, WkbByteOrder b)
			{
				// The header is one byte-order byte and then the 4-byte type code in that same
				// order, followed by the body.
				var l = new List<byte>() { (byte)b };
				// The code comes from Is3D and IsMeasured, while PackPointInternal writes Z and M
				// only when they are non-null. A reader sizes every point from this code, so the
				// two must agree for the output to decode.
				l.AddRange(PackUInt32((UInt32)a.GetWkType(), b));
				l.AddRange(PackGeometry(a, b));

				return l.ToArray();
			}

			private static IEnumerable<byte> PackGeometry(GeoGeometry a, WkbByteOrder b)
			{
				switch (a.Type)
				{
					case GeoGeometryType.Point:
						return PackPoint((GeoPoint)a, b);

					case GeoGeometryType.LineString:
						return PackLineString((GeoLineString)a, b);

					case GeoGeometryType.Polygon:
						return PackPolygon((GeoPolygon)a, b);

					case GeoGeometryType.Triangle:
						return PackTriangle((GeoTriangle)a, b);

					case GeoGeometryType.PolyhedralSurface:
						return PackPolyhedralSurface((GeoPolyhedralSurface)a, b);

					case GeoGeometryType.Tin:
						return PackTin((GeoTin)a, b);

					case GeoGeometryType.MultiPoint:
						return PackMultiPoint((GeoMultiPoint)a, b);

					case GeoGeometryType.MultiLineString:
						return PackMultiLineString((GeoMultiLineString)a, b);

					case GeoGeometryType.MultiPolygon:
						return PackMultiPolygon((GeoMultiPolygon)a, b);

					case GeoGeometryType.GeometryCollection:
						return PackGeometryCollection((GeoGeometryCollection)a, b);

					default:
						throw new NotSupportedException(string.Format("'{0}' type is not supported", a.Type));
				}
			}

			private static IEnumerable<byte> PackPoint(GeoPoint a, WkbByteOrder b)
			{
				return PackPointInternal(a, b);
			}

			private static IEnumerable<byte> PackLineString(GeoLineString a, WkbByteOrder b)
			{
				return PackLinestringInternal(a.Points, b);
			}

			private static IEnumerable<byte> PackPolygon(GeoPolygon a, WkbByteOrder b)
			{
				return PackLinearRings(a.Rings, b);
			}

			private static IEnumerable<byte> PackTriangle(GeoTriangle a, WkbByteOrder b)
			{
				return PackLinearRings(a.Rings, b);
			}

			private static IEnumerable<byte> PackPolyhedralSurface(GeoPolyhedralSurface a, WkbByteOrder b)
			{
				return PackMultiShape(a.Polygons, b);
			}

			private static IEnumerable<byte> PackTin(GeoTin a, WkbByteOrder b)
			{
				return PackMultiShape(a.Polygons, b);
			}

			private static IEnumerable<byte> PackMultiPoint(GeoMultiPoint a, WkbByteOrder b)
			{
				return PackMultiShape(a.Points, b);
			}

			private static IEnumerable<byte> PackMultiLineString(GeoMultiLineString a, WkbByteOrder b)
			{
				return PackMultiShape(a.Lines, b);
			}

			private static IEnumerable<byte> PackMultiPolygon(GeoMultiPolygon a, WkbByteOrder b)
			{
				return PackMultiShape(a.Polygons, b);
			}

			private static IEnumerable<byte> PackGeometryCollection(GeoGeometryCollection a, WkbByteOrder b)
			{
				return PackMultiShape(a.Geometries, b);
			}

			private static IEnumerable<byte> PackPointInternal(GeoPoint a, WkbByteOrder b)
			{
				var l = new List<byte>();

				l.AddRange(PackDouble(a.X, b));

				l.AddRange(PackDouble(a.Y, b));

				// Z is written before M, matching the read order in GetPointInternal.
				if (a.Z != null)
				{
					l.AddRange(PackDouble((double)a.Z, b));
				}

				if (a.M != null)
				{
					l.AddRange(PackDouble((double)a.M, b));
				}

				return l;
			}

			private static IEnumerable<byte> PackLinestringInternal(IEnumerable<GeoPoint> a, WkbByteOrder b)
			{
				var l = new List<byte>();

				var arr = a as GeoPoint[] ?? a.ToArray();

				// The point count goes first so that GetPoints knows how many points to read.
				l.AddRange(PackUInt32((uint)arr.Count(), b));

				foreach (var x in arr)
				{
					l.AddRange(PackPointInternal(x, b));
				}

				return l;
			}

			private static IEnumerable<byte> PackLinearRings(IEnumerable<GeoLinearRing> a, WkbByteOrder b)
			{
				var l = new List<byte>();

				var arr = a as GeoLinearRing[] ?? a.ToArray();

				// The ring count is followed by each ring as its own point count and points.
				l.AddRange(PackUInt32((uint)arr.Count(), b));

				foreach (var x in arr)
				{
					l.AddRange(PackLinestringInternal(x.Points, b));
				}

				return l;
			}

			private static IEnumerable<byte> PackMultiShape<T>(IEnumerable<T> a, WkbByteOrder b)
				where T : GeoGeometry
			{
				var l = new List<byte>();

				var arr = a as T[] ?? a.ToArray();

				l.AddRange(PackUInt32((uint)arr.Count(), b));

				foreach (var x in arr)
				{
					// Every member gets a full header written in the same byte order, which
					// GetMultiShape reads back through ToGeometry.
					l.AddRange(ToByteArray(x, b));
				}

				return l;
			}

			private static IEnumerable<byte> PackDouble(double a, WkbByteOrder b)
			{
				// BitConverter.GetBytes produces host order. The bytes are reversed into a new
				// array only when the requested order differs, using the same XOR test as the
				// readers.
				var l = BitConverter.GetBytes(a);

				if (BitConverter.IsLittleEndian ^ b == WkbByteOrder.LittleEndian)
				{
					return l.Reverse().ToArray();
				}

				return l;
			}

			private static IEnumerable<byte> PackUInt32(uint a, WkbByteOrder b)
			{
				var l = BitConverter.GetBytes(a);

				if (BitConverter.IsLittleEndian ^ b == WkbByteOrder.LittleEndian)
				{
					return l.Reverse().ToArray();
				}

				return l;
			}
			#endregion
		}

		#endregion

		#region WKT Coder

		/// <summary>
		/// Parses and writes WKT by string slicing. Nesting depth is tracked only by counting
		/// parentheses, so it does not otherwise check the grammar.
		/// </summary>
		private static class TextCodec
		{
			#region Constants

			private const char RING_OPEN = '(';
			private const char RING_CLOSE = ')';
			/// <summary>
			/// DELIMITER splits coordinates when parsing, and PADDING joins them when writing; both
			/// are a single space.
			/// </summary>
			private const char DELIMITER = ' ';
			private const char PADDING = ' ';
			private const char SEPARATOR = ',';
			/// <summary>
			/// Used by ChopBraces to wrap text in one pair of parentheses.
			/// </summary>
			private const string FORMAT_WITH_BRACES = "({0})";

			#endregion

			#region Decode

			public static GeoGeometry Parse(string a)
			{
				// Leading and trailing whitespace is removed so that the type name starts at index
				// 0.
				var str = a.Trim();
				DimensionFlags dimOpts;
				var wkType = GetWkType(str, out dimOpts);
				// The parse is case-insensitive, so the matched name has the same length as the
				// enum name. Removing that many characters leaves the parenthesised body, for
				// example "(1 2 3)" from "POINTZ (1 2 3)".
				var body = ChopShapeType(str, wkType.ToString().Length).TrimStart();

				switch (wkType)
				{
					case WkType.Point:
					case WkType.PointZ:
					case WkType.PointM:
					case WkType.PointZM:
						return ConstructPointShape(body, dimOpts);

					case WkType.LineString:
					case WkType.LineStringZ:
					case WkType.LineStringM:
					case WkType.LineStringZM:
						return ConstructLine(body, dimOpts);

					case WkType.Polygon:
					case WkType.PolygonZ:
					case WkType.PolygonM:
					case WkType.PolygonZM:
						return ConstructPolygon(body, dimOpts);

					case WkType.Triangle:
					case WkType.TriangleZ:
					case WkType.TriangleM:
					case WkType.TriangleZM:
						return ConstructTriangle(body, dimOpts);

					case WkType.PolyhedralSurface:
					case WkType.PolyhedralSurfaceZ:
					case WkType.PolyhedralSurfaceM:
					case WkType.PolyhedralSurfaceZM:
						return ConstructSurface(body, dimOpts);

					case WkType.Tin:
					case WkType.TinZ:
					case WkType.TinM:
					case WkType.TinZM:
						return ConstructTin(body, dimOpts);

					case WkType.MultiPoint:
					case WkType.MultiPointZ:
					case WkType.MultiPointM:
					case WkType.MultiPointZM:
						return ConstructMultiPoint(body, dimOpts);

					case WkType.MultiLineString:
					case WkType.MultiLineStringZ:
					case WkType.MultiLineStringM:
					case WkType.MultiLineStringZM:
						return ConstructMultiLine(body, dimOpts);

					case WkType.MultiPolygon:
					case WkType.MultiPolygonZ:
					case WkType.MultiPolygonM:
					case WkType.MultiPolygonZM:
						return ConstructMultiPoly(body, dimOpts);

					case WkType.GeometryCollection:
					case WkType.GeometryCollectionZ:
					case WkType.GeometryCollectionM:
					case WkType.GeometryCollectionZM:
						// No dimensions are passed here, because each member is parsed again with
						// its own type name.
						return ConstructCollection(body);

					default:
						throw new NotSupportedException("type");
				}
			}

			private static GeoPoint ConstructPoint(string a, DimensionFlags b)
			{
				// With the invariant culture the decimal separator is always '.', so "1.5" parses
				// the same on any machine. A malformed token throws FormatException.
				Func<string, double> parse = s => Double.Parse(s, CultureInfo.InvariantCulture);
				// Tokenize skips repeated spaces, because each recursive call trims the rest. So
				// "1  2" gives ["1", "2"], and fewer than two tokens throws
				// IndexOutOfRangeException.
				var arr = Tokenize(a.Trim(), DELIMITER);

				var x = parse(arr[0]);
				var y = parse(arr[1]);

				double? z = null;
				if (b == DimensionFlags.Z || b == DimensionFlags.ZM)
				{
					// A missing Z is filled with 0 rather than left null.
					z = (arr.Length > 2) ? parse(arr[2]) : 0;
				}

				double? m = null;
				if (b == DimensionFlags.M)
				{
					// For M-only data the third token is M. For example, "1 2 3" with PointM gives
					// m = 3 and z = null.
					m = (arr.Length > 2) ? parse(arr[2]) : 0;
				}
				else if (b == DimensionFlags.ZM)
				{
					// For ZM data M is the fourth token, and it becomes 0 when only three are
					// given.
					m = (arr.Length > 3) ? parse(arr[3]) : 0;
				}

				return new GeoPoint(x, y, z, m);
			}

			private static IEnumerable<GeoPoint> ConstructPointList(string a, DimensionFlags b)
			{
				var dimOpts = b;
				// Select is deferred, so points are parsed, and errors thrown, only when the
				// sequence is enumerated.
				return Tokenize(a, SEPARATOR).Select(x => ConstructPoint(x, dimOpts));
			}

			private static IEnumerable<GeoLinearRing> ConstructLinearRings(string a, DimensionFlags b)
			{
				var dimOpts = b;
				// Input such as "(0 0,1 0,1 1,0 0),(2 2,3 2,3 3,2 2)" is split only at the comma
				// between the rings. Each ring is trimmed, its braces are removed, and its points
				// are parsed.
				return Tokenize(a, SEPARATOR).Select(x => new GeoLinearRing(ConstructPointList(ChopRingBraces(x.Trim()), dimOpts)));
			}

			private static GeoPoint ConstructPointShape(string a, DimensionFlags b)
			{
				// Removing the braces makes both "(1 2)" and a bare "1 2" parse as a point. That
				// is why MULTIPOINT accepts either form.
				return ConstructPoint(ChopRingBraces(a), b);
			}

			private static GeoLineString ConstructLine(string a, DimensionFlags b)
			{
				return new GeoLineString(ConstructPointList(ChopRingBraces(a), b));
			}

			private static GeoPolygon ConstructPolygon(string a, DimensionFlags b)
			{
				return new GeoPolygon(ConstructLinearRings(ChopRingBraces(a), b));
			}

			private static GeoTriangle ConstructTriangle(string a, DimensionFlags b)
			{
				return new GeoTriangle(ConstructLinearRings(ChopRingBraces(a), b));
			}

			private static GeoPolyhedralSurface ConstructSurface(string a, DimensionFlags b)
			{
				var dimOpts = b;
				// Each token is one polygon's full body, such as "((0 0,1 0,1 1,0 0))", and
				// ConstructPolygon removes its outer braces.
				return new GeoPolyhedralSurface(Tokenize(ChopRingBraces(a), SEPARATOR).Select(x => ConstructPolygon(x, dimOpts)));
			}

			private static GeoTin ConstructTin(string a, DimensionFlags b)
			{
				var dimOpts = b;
				return new GeoTin(Tokenize(ChopRingBraces(a), SEPARATOR).Select(x => ConstructTriangle(x, dimOpts)));
			}

			private static GeoMultiPoint ConstructMultiPoint(string a, DimensionFlags b)
			{
				var dimOpts = b;
				return new GeoMultiPoint(Tokenize(ChopRingBraces(a), SEPARATOR).Select(x => ConstructPointShape(x, dimOpts)));
			}

			private static GeoMultiLineString ConstructMultiLine(string a, DimensionFlags b)
			{
				var dimOpts = b;
				// The braces are removed here and again in ConstructLine. The second removal
				// changes nothing once the text no longer starts with '(' and ends with ')'.
				return new GeoMultiLineString(Tokenize(ChopRingBraces(a), SEPARATOR).Select(x => ConstructLine(ChopRingBraces(x), dimOpts)));
			}

			private static GeoMultiPolygon ConstructMultiPoly(string a, DimensionFlags b)
			{
				var dimOpts = b;
				return new GeoMultiPolygon(Tokenize(ChopRingBraces(a), SEPARATOR).Select(x => ConstructPolygon(x, dimOpts)));
			}

			private static GeoGeometryCollection ConstructCollection(string a)
			{
				// Commas inside a member's parentheses are at depth above 0, so "POINT(1
				// 2),LINESTRING(0 0,1 1)" splits into two full WKT strings, and each is parsed
				// recursively.
				return new GeoGeometryCollection(Tokenize(ChopRingBraces(a), SEPARATOR).Select(x => Parse(x)));
			}
			#endregion

			#region Encode

			private static string PackPointInternal(GeoPoint a, string format)
			{
				var fmt = format;
				// The format may be null, which gives the default general format. The invariant
				// culture keeps '.' as the separator so the output parses back with
				// ConstructPoint.
				Func<double, string> rc = _ => _.ToString(fmt, CultureInfo.InvariantCulture);

				var l = new List<string>() {
					rc(a.X),
					rc(a.Y),
				};

				if (a.Z != null)
				{
					l.Add(rc((double)a.Z));
				}

				if (a.M != null)
				{
					l.Add(rc((double)a.M));
				}

				// The values are joined with single spaces. For example, X = 1.5, Y = 2, Z = null
				// and M = 4 give "1.5 2 4", and the POINTM type name tells the parser that the
				// third value is M.
				return l.Aggregate((current, p) => current + (PADDING + p));
			}

			private static string PackPointListInternal(IEnumerable<GeoPoint> a, string format)
			{
				var fmt = format;
				// Points are joined with commas and no space. An empty point sequence makes
				// Aggregate throw InvalidOperationException, because it has no seed.
				return a.Select(x => PackPointInternal(x, fmt)).Aggregate((x, y) => x + (SEPARATOR + y));
			}

			private static string PackLinearRingsInternal(IEnumerable<GeoLinearRing> a, string format)
			{
				var fmt = format;
				// Each ring is wrapped in its own parentheses, giving "(0 0,1 0,1 1,0 0),(…)", and
				// the caller adds the outer pair.
				return a.Select(r => ChopBraces(PackPointListInternal(r.Points, fmt))).Aggregate((x, y) => x + (SEPARATOR + y));
			}

			private static string PackPoint(GeoPoint a, string format)
			{
				// Produces text such as "POINT(1 2)", with no space between the name and the
				// parenthesis.
				return GetWkTypeString(a) + ChopBraces(PackPointInternal(a, format));
			}

			private static string PackLineString(GeoLineString a, string format)
			{
				return GetWkTypeString(a) + ChopBraces(PackPointListInternal(a.Points, format));
			}

			private static string PackPolygon(GeoPolygon a, string format)
			{
				return GetWkTypeString(a) + ChopBraces(PackLinearRingsInternal(a.Rings, format));
			}

			private static string PackTriangle(GeoTriangle a, string format)
			{
				return GetWkTypeString(a) + ChopBraces(PackLinearRingsInternal(a.Rings, format));
			}

			private static string PackPolyhedralSurface(GeoPolyhedralSurface a, string format)
			{
				var fmt = format;
				// Each polygon becomes "((…))", and the outer wrap gives
				// "POLYHEDRALSURFACE(((…)),((…)))".
				var str = a.Polygons.Select(x => ChopBraces(PackLinearRingsInternal(x.Rings, fmt))).Aggregate((x, y) => x + (SEPARATOR + y));
				return GetWkTypeString(a) + ChopBraces(str);
			}

			private static string PackTin(GeoTin a, string format)
			{
				var fmt = format;
				var str = a.Polygons.Select(x => ChopBraces(PackLinearRingsInternal(x.Rings, fmt))).Aggregate((x, y) => x + (SEPARATOR + y));
				return GetWkTypeString(a) + ChopBraces(str);
			}

			private static string PackMultiPoint(GeoMultiPoint a, string format)
			{
				var fmt = format;
				// Each point is wrapped on its own, as in "MULTIPOINT((1 2),(3 4))".
				return GetWkTypeString(a) + ChopBraces(a.Points.Select(x => ChopBraces(PackPointInternal(x, fmt))).Aggregate((x, y) => x + (SEPARATOR + y)));
			}

			private static string PackMultiLineString(GeoMultiLineString a, string format)
			{
				var fmt = format;
				var str = a.Lines.Select(x => ChopBraces(PackPointListInternal(x.Points, fmt))).Aggregate((x, y) => x + (SEPARATOR + y));
				return GetWkTypeString(a) + ChopBraces(str);
			}

			private static string PackMultiPolygon(GeoMultiPolygon a, string format)
			{
				var fmt = format;
				var str = a.Polygons.Select(x => ChopBraces(PackLinearRingsInternal(x.Rings, fmt))).Aggregate((x, y) => x + (SEPARATOR + y));
				return GetWkTypeString(a) + ChopBraces(str);
			}

			private static string PackGeometryCollection(GeoGeometryCollection a, string format)
			{
				var fmt = format;
				// Members are written as full WKT through ToText, with their own type names, so
				// ConstructCollection can parse them back with Parse.
				return GetWkTypeString(a) + ChopBraces(a.Geometries.Select(x => ToText(x, fmt)).Aggregate((x, y) => x + (SEPARATOR + y)));
			}
			#endregion

			#region Export methods

			/// <summary>
			/// Dispatches on the geometry type. The format b is passed down unchanged to every
			/// nested coordinate.
			/// </summary>
			public static string ToText(GeoGeometry a, string b)
			{
				switch (a.Type)
				{
					case GeoGeometryType.Point:
						return PackPoint((GeoPoint)a, b);

					case GeoGeometryType.LineString:
						return PackLineString((GeoLineString)a, b);

					case GeoGeometryType.Polygon:
						return PackPolygon((GeoPolygon)a, b);

					case GeoGeometryType.Triangle:
						return PackTriangle((GeoTriangle)a, b);

					case GeoGeometryType.PolyhedralSurface:
						return PackPolyhedralSurface((GeoPolyhedralSurface)a, b);

					case GeoGeometryType.Tin:
						return PackTin((GeoTin)a, b);

					case GeoGeometryType.MultiPoint:
						return PackMultiPoint((GeoMultiPoint)a, b);

					case GeoGeometryType.MultiLineString:
						return PackMultiLineString((GeoMultiLineString)a, b);

					case GeoGeometryType.MultiPolygon:
						return PackMultiPolygon((GeoMultiPolygon)a, b);

					case GeoGeometryType.GeometryCollection:
						return PackGeometryCollection((GeoGeometryCollection)a, b);

					default:
						throw new NotSupportedException("type");
				}
			}
			#endregion

			#region Helper Methods

			private static string ChopRingBraces(string a)
			{
				// Strings of two characters or fewer, such as "()", are returned unchanged.
				if (a.Length <= 2)
				{
					return a;
				}

				var ret = a;
				if (a[0] == RING_OPEN)
				{
					// Only one level of braces is removed. For "(1 2)" this step gives "1 2)".
					ret = ret.Substring(1, a.Length - 1);
				}

				if (a[a.Length - 1] == RING_CLOSE)
				{
					// The length a.Length - 2 counts both removed characters. For "(1 2)" it is 3,
					// and "1 2)" becomes "1 2".
					ret = ret.Substring(0, a.Length - 2);
				}

				return ret;
			}

			private static string ChopBraces(string a)
			{
				// Despite its name, this adds braces: "1 2" becomes "(1 2)".
				return string.Format(FORMAT_WITH_BRACES, a);
			}

			private static string[] Tokenize(string a, char b)
			{
				// The loop only takes separators at depth 0. A match splits there, and the
				// remainder is tokenised recursively.
				a = a.TrimStart();
				var ret = new List<string>();

				var depth = 0;
				for (var i = 0; i < a.Length; i++)
				{
					var c = a[i];

					if (c == RING_OPEN)
					{
						depth++;
						continue;
					}

					if (c == RING_CLOSE)
					{
						depth--;
						continue;
					}

					if (c != b || depth != 0)
					{
						continue;
					}

					// The piece before the separator is trimmed at the end. Its start was already
					// trimmed on entry, so "(1 2), (3 4)" gives "(1 2)" and then "(3 4)".
					ret.Add(a.Substring(0, i).TrimEnd());
					ret.AddRange(Tokenize(a.Substring(i + 1, a.Length - (i + 1)), b));
					break;
				}

				if (ret.Count == 0)
				{
					// With no separator at depth 0, the whole trimmed input is one token. An empty
					// input therefore yields a single empty string.
					ret.Add(a.TrimEnd());
				}

				return ret.ToArray();
			}

			private static string ChopShapeType(string a, int b)
			{
				// Returns everything after the first b characters.
				return a.Substring(b, a.Length - b);
			}

			private static WkType GetWkType(string a, out DimensionFlags b)
			{
				// The input must contain '('. If it does not, IndexOf returns -1 and Substring
				// throws. The name must be written without an inner space, such as "POINTZ", or
				// Enum.Parse throws ArgumentException.
				var x = a.Substring(0, a.IndexOf(RING_OPEN));
				var wkType = (WkType)Enum.Parse(typeof(WkType), x.Trim(), true);

				b = DimensionFlags.None;
				// Uses the same thousands-range rule as the binary reader. For example,
				// LineStringZ (1002) gives Z.
				if ((uint)wkType > 3000)
				{
					b = b | DimensionFlags.ZM;
				}
				else if ((uint)wkType > 2000)
				{
					b = b | DimensionFlags.M;
				}
				else if ((uint)wkType > 1000)
				{
					b = b | DimensionFlags.Z;
				}

				return wkType;
			}

			private static string GetWkTypeString(GeoGeometry a)
			{
				// Enum names are upper-cased for output, for example "MULTIPOLYGONZM".
				return a.GetWkType().ToString().ToUpperInvariant();
			}
			#endregion
		}

		#endregion

		#region Shared Types and Methods

		/// <summary>
		/// Base codes 1–17, with 1000 added for Z, 2000 for M and 3000 for ZM. Both decoders reject
		/// codes 8–14 and their variants, because neither has a case for them.
		/// </summary>
		private enum WkType : uint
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
			TriangleZM = 3017,
		}

		/// <summary>
		/// Casts the geometry's Type straight to a base code, then adds offsets. Being both 3D and
		/// measured adds 3000, so Polygon (3) becomes PolygonZM (3003).
		/// </summary>
		private static WkType GetWkType(this GeoGeometry a)
		{
			var wkType = (WkType)a.Type;
			if (a.Is3D)
			{
				wkType += 1000;
			}

			if (a.IsMeasured)
			{
				wkType += 2000;
			}

			return wkType;
		}

		#endregion

		/// <summary>
		/// The decoders compare these values with ==, not with bit tests. ZM (3) is therefore
		/// handled as its own case wherever Z or M is checked.
		/// </summary>
		[Flags]
		private enum DimensionFlags : byte
		{
			None = 0,
			Z = 1 << 0,
			M = 1 << 1,
			ZM = Z | M,
		}
	}
}
