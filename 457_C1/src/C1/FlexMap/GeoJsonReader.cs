/*
 * Converts GeoJSON text into a flat list of geometry records. Read deserializes the stream into an
 * untyped object, converts it to typed GeoJSON objects and walks them recursively. Feature
 * collections are flattened so each feature becomes one record, and each member of a geometry
 * collection becomes a record with no data. Each recognized geometry type maps to the matching Geo
 * shape, and feature properties are copied into a case-insensitive attribute bag.
 */
namespace C1.FlexMap
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization.Json;
	using GeoJson;

	/// <summary>
	/// Provides a way to read files in GeoJSON 1.0 format.
	/// </summary>
	public class GeoJsonReader
	{
		/// <summary>
		/// Reads GeoJSON formatted data from stream.
		/// </summary>
		/// <param name="stream">A stream containing GeoJSON formatted data.</param>
		/// <returns>List in unified geometry records format.</returns>
		public static List<GeoGeometryRecord> Read(Stream stream)
		{
			List<GeoGeometryRecord> records = null;
			// UseSimpleDictionaryFormat lets a JSON object such as properties deserialize as a
			// plain key/value dictionary.
			var deserializer = new DataContractJsonSerializer(typeof(_GeoJsonObject), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
			var gjo = deserializer.ReadObject(stream) as _GeoJsonObject;
			if (gjo != null)
			{
				records = new List<GeoGeometryRecord>();
				var typedGO = gjo.ConvertToTypedGeoJson();
				Read(records, typedGO);
			}
			// Null when the stream did not deserialize to _GeoJsonObject; otherwise the list,
			// which may be empty.
			return records;
		}

		private static void Read(List<GeoGeometryRecord> list, GeoJsonObject o)
		{
			// Only these three container types produce records; an object of none of these types
			// adds nothing.
			if (o is FeatureCollection)
			{
				ReadFeatureCollection(list, (FeatureCollection)o);
			}
			else if (o is Feature)
			{
				ReadFeature(list, (Feature)o);
			}
			else if (o is GeometryCollection)
			{
				ReadGeometryCollection(list, (GeometryCollection)o);
			}
		}

		private static void ReadFeatureCollection(List<GeoGeometryRecord> list, FeatureCollection fc)
		{
			foreach (var feature in fc.Features)
			{
				Read(list, feature);
			}
		}

		private static void ReadFeature(List<GeoGeometryRecord> list, Feature feature)
		{
			// Stays null when the feature has no properties, so the record then has no data rather
			// than an empty bag.
			GeoGeometryRecordData data = null;
			var geom = ReadGeometry(feature.Geometry);

			if (feature.Properties != null)
			{
				// Resolves to the nested GeoJsonReader.GeoGeometryRecordData. Its keys ignore
				// case, so keys that differ only in case overwrite each other and the last one
				// wins.
				data = new GeoGeometryRecordData();
				foreach (var key in feature.Properties.Keys)
				{
					data[key] = feature.Properties[key];
				}
			}

			// A record is added even when the geometry is null, for example for an unrecognized
			// geometry type.
			list.Add(new GeoGeometryRecord(geom, data));
		}

		private static void ReadGeometryCollection(List<GeoGeometryRecord> list, GeometryCollection gc)
		{
			foreach (var geom in gc.Geometries)
			{
				// Collection members carry no properties, so Data is null.
				list.Add(new GeoGeometryRecord(ReadGeometry(geom), null));
			}
		}

		private static GeoGeometry ReadGeometry(Geometry g)
		{
			// Stays null for any geometry type not listed below.
			GeoGeometry geom = null;
			if (g is Point)
			{
				geom = ReadPoint((Point)g);
			}
			else if (g is MultiPoint)
			{
				geom = ReadMultiPoint((MultiPoint)g);
			}
			else if (g is LineString)
			{
				geom = ReadLineString((LineString)g);
			}
			else if (g is MultiLineString)
			{
				geom = ReadMultiLineString((MultiLineString)g);
			}
			else if (g is Polygon)
			{
				geom = ReadPolygon((Polygon)g);
			}
			else if (g is MultiPolygon)
			{
				geom = ReadMultiPolygon((MultiPolygon)g);
			}
			return geom;
		}

		private static GeoPoint ReadPoint(Point point)
		{
			if (point.Coordinates == null)
			{
				// A point without coordinates maps to a null geometry rather than throwing.
				return null;
			}

			return new GeoPoint(point.Coordinates.X, point.Coordinates.Y);
		}

		private static GeoMultiPoint ReadMultiPoint(MultiPoint multiPoint)
		{
			return new GeoMultiPoint(multiPoint.Coordinates);
		}

		private static GeoLineString ReadLineString(LineString lineString)
		{
			return new GeoLineString(lineString.Coordinates);
		}

		private static GeoMultiLineString ReadMultiLineString(MultiLineString lineString)
		{
			var lines = new List<GeoLineString>();

			foreach (var line in lineString.Lines)
			{
				lines.Add(new GeoLineString(line.Coordinates));
			}

			return new GeoMultiLineString(lines);
		}

		private static GeoPolygon ReadPolygon(Polygon polygon)
		{
			var linearRings = new List<GeoLinearRing>();

			// Each ring becomes its own GeoLinearRing in GeoJSON ring order; each point keeps only
			// X and Y.
			foreach (var ring in polygon.Coordinates)
			{
				var rings = new List<GeoPoint>();
				foreach (var ptd in ring)
				{
					rings.Add(new GeoPoint(ptd.X, ptd.Y));
				}
				linearRings.Add(new GeoLinearRing(rings));
			}

			return new GeoPolygon(linearRings);
		}

		private static GeoMultiPolygon ReadMultiPolygon(MultiPolygon multiPolygon)
		{
			var polygons = new List<GeoPolygon>();

			// Applies ReadPolygon's conversion to each member polygon in turn.
			foreach (var polygon in multiPolygon.Polygons)
			{
				var linearRings = new List<GeoLinearRing>();

				foreach (var ring in polygon.Coordinates)
				{
					var rings = new List<GeoPoint>();
					foreach (var ptd in ring)
					{
						rings.Add(new GeoPoint(ptd.X, ptd.Y));
					}
					linearRings.Add(new GeoLinearRing(rings));
				}

				polygons.Add(new GeoPolygon(linearRings));
			}

			return new GeoMultiPolygon(polygons);
		}

		/// <summary>
		/// Defines methods that allow operations on geometry record field.
		/// </summary>
		internal class GeoGeometryRecordField : IGeoGeometryRecordField
		{
			public GeoGeometryRecordField(string name, GeoGeometryRecordFieldType type)
			{
				Name = name;
				Type = type;
			}

			public string Name { get; private set; }

			public GeoGeometryRecordFieldType Type { get; private set; }
		}

		/// <summary>
		/// Defines methods that allow operations on geometry record data.
		/// </summary>
		internal class GeoGeometryRecordData : IGeoGeometryRecordData
		{
			private readonly IDictionary<string, object> _attrs;
			private IList<IGeoGeometryRecordField> _fields;

			public GeoGeometryRecordData()
			{
				// Attribute keys are compared ordinally ignoring case, so 'Name' and 'NAME'
				// address one entry.
				_attrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
				// Starts empty; ReadFeature fills only the attributes, never this list.
				_fields = new List<IGeoGeometryRecordField>();
			}

			public IList<IGeoGeometryRecordField> Fields
			{
				get { return _fields; }
				set { _fields = value; }
			}

			public object this[string name]
			{
				// A missing key reads as null, the same as a key stored with a null value.
				get { return _attrs.ContainsKey(name) ? _attrs[name] : null; }
				// Writable only inside the assembly, which is how ReadFeature fills it.
				internal set { _attrs[name] = value; }
			}
		}
	}
}
