/*
 * Turns a GeoJSON stream into a flat list of geometry records. Read deserializes the stream into a
 * loosely typed object, converts it to typed GeoJSON and hands it to ReadFeatures. ReadFeatures
 * dispatches on the runtime type: collections recurse back into ReadFeatures, while each feature
 * and each geometry-collection member becomes one GeoGeometryRecord. ProcessGeoJsonGeometry maps
 * each of the six handled geometry kinds to its Geo counterpart. Feature properties are copied
 * into a case-insensitive GeoJsonRecordData.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Collections.Generic;
using System;

namespace C1.FlexMap
{
    public class GeoJsonReader
    {
        /// <summary>
        /// Reads features from provided json object
        /// </summary>
        public static List<GeoGeometryRecord> Read(Stream stream)
        {
            // Stays null unless deserialization yields a _GeoJsonObject, so callers must expect a
            // null return as well as an empty list.
            List<GeoGeometryRecord> result = null;
            // UseSimpleDictionaryFormat lets dictionary members be read from plain JSON objects
            // such as {"name": value} instead of arrays of Key/Value pairs.
            var serializer = new DataContractJsonSerializer(typeof(GeoJson._GeoJsonObject), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });

            // The as cast gives null rather than throwing when the root is of another type; JSON
            // that cannot be parsed still throws from ReadObject.
            var geoJsonObject = serializer.ReadObject(stream) as GeoJson._GeoJsonObject;
            if (geoJsonObject != null)
            {
                result = new List<GeoGeometryRecord>();
                var convertedJsonObject = geoJsonObject.ConvertToTypedGeoJson();
                // The list is filled in place; a root that matches none of the three branches in
                // ReadFeatures adds nothing, so the list can come back empty.
                ReadFeatures(result, convertedJsonObject);                
            }            
            return result;
        }
        /// <summary>
        /// Any object that is not a feature collection, a feature or a geometry collection is
        /// skipped without error.
        /// </summary>
        private static void ReadFeatures(List<GeoGeometryRecord> geometriesList, GeoJsonObject jsonObject)
        {
            if (jsonObject is FeatureCollectionObject)
            {
                ReadFeatureCollection(geometriesList, jsonObject as FeatureCollectionObject);
            }
            else if (jsonObject is FeatureObject)
            {
                ReadFeature(geometriesList, jsonObject as FeatureObject);
            }
            else if (jsonObject is GeometryCollectionGeometry)
            {
                ReadGeometryCollection(geometriesList, jsonObject as GeometryCollectionGeometry);                
            }            
        }

        private static void ReadFeatureCollection(List<GeoGeometryRecord> geometriesList, FeatureCollectionObject featureCollection)
        {
            foreach (var feature in featureCollection.Features)
            {
                // Each entry re-enters ReadFeatures, so its own runtime type picks the branch, and
                // every resulting record is appended to the same flat list.
                ReadFeatures(geometriesList, feature);
            }
        }

        private static void ReadFeature(List<GeoGeometryRecord> geometriesList, FeatureObject feature)
        {
            GeoJsonRecordData jsonReaderData = null;

            // Can be null when the feature's geometry is missing or of an unhandled kind; the
            // record is still added below with that null geometry.
            var geometry = ProcessGeoJsonGeometry(feature.Geometry);

            // A feature without properties gets null Data rather than an empty record data object.
            if (feature.Properties != null)
            {
                jsonReaderData = new GeoJsonRecordData();

                // Keys are stored case-insensitively, so two property names that differ only in
                // case collapse to one entry, one overwriting the other. Fields stays empty; only
                // the values are copied.
                foreach (var key in feature.Properties.Keys)                                    
                    jsonReaderData[key] = feature.Properties[key];
            }

            geometriesList.Add(new GeoGeometryRecord(geometry, jsonReaderData));
        }

        private static void ReadGeometryCollection(List<GeoGeometryRecord> geometriesList, GeometryCollectionGeometry geometryCollection)
        {
            // Each member becomes its own record with null Data; a member of a kind that
            // ProcessGeoJsonGeometry does not handle gives a record whose Geometry is null.
            foreach (var element in geometryCollection.Geometries)
            {
                var geometry = ProcessGeoJsonGeometry(element);
                geometriesList.Add(new GeoGeometryRecord(geometry, null));
            }
        }

        private static GeoGeometry ProcessGeoJsonGeometry(GeometryBase jsonGeometry)
        {
            // Null input, or a kind outside the six checked below, falls through every test and
            // returns null.
            GeoGeometry geometry = null;

            if (jsonGeometry is PointGeometry)
                geometry = ReadPoint((PointGeometry)jsonGeometry);
            else if (jsonGeometry is MultiPointGeometry)
                geometry = ReadMultiPoint((MultiPointGeometry)jsonGeometry);
            else if (jsonGeometry is LineStringGeometry)
                geometry = ReadLineString((LineStringGeometry)jsonGeometry);
            else if (jsonGeometry is MultiLineStringGeometry)
                geometry = ReadMultiLineString((MultiLineStringGeometry)jsonGeometry);
            else if (jsonGeometry is PolygonGeometry)
                geometry = ReadPolygon((PolygonGeometry)jsonGeometry);
            else if (jsonGeometry is MultiPolygonGeometry)
                geometry = ReadMultiPolygon((MultiPolygonGeometry)jsonGeometry);
            
            return geometry;
        }

        private static GeoPoint ReadPoint(PointGeometry point)
        {
            // A point geometry without coordinates maps to null instead of a GeoPoint.
            if (point.Point == null)
                return null;
            return new GeoPoint(point.Point.X, point.Point.Y);
        }

        private static GeoMultiPoint ReadMultiPoint(MultiPointGeometry multiPoint)
        {
            // The point collection goes to GeoMultiPoint directly, with no per-point conversion
            // step here.
            return new GeoMultiPoint(multiPoint.Points);
        }

        private static GeoLineString ReadLineString(LineStringGeometry lineString)
        {
            return new GeoLineString(lineString.Coordinates);
        }

        private static GeoMultiLineString ReadMultiLineString(MultiLineStringGeometry multiLineString)
        {
            var lineStrings = new List<GeoLineString>();
            foreach (var coordinatesElement in multiLineString.Lines)
            {
                lineStrings.Add(new GeoLineString(coordinatesElement.Coordinates));
            }

            return new GeoMultiLineString(lineStrings);
        }

        private static GeoPolygon ReadPolygon(PolygonGeometry polygon)
        {
            var geoLinearRings = new List<GeoLinearRing>();
            // Each ring's positions are rebuilt as GeoPoints from X and Y in their original order,
            // and the rings keep their order within the polygon.
            foreach (var lRing in polygon.Rings)
            {
                var coordinatesList = new List<GeoPoint>();

                foreach (var point in lRing)                
                    coordinatesList.Add(new GeoPoint(point.X, point.Y));
                
                geoLinearRings.Add(new GeoLinearRing(coordinatesList));
            }

            return new GeoPolygon(geoLinearRings);
        }


        private static GeoMultiPolygon ReadMultiPolygon(MultiPolygonGeometry multiPolygon)
        {
            var geoPolygon = new List<GeoPolygon>();
            // Applies the same ring conversion as ReadPolygon to each polygon in turn, preserving
            // polygon order.
            foreach (var polygonElement in multiPolygon.Polygons)
            {
                var geoLinearRings = new List<GeoLinearRing>();
                foreach (var lRing in polygonElement.Rings)
                {
                    var coordinatesList = new List<GeoPoint>();

                    foreach (var point in lRing)                    
                        coordinatesList.Add(new GeoPoint(point.X, point.Y));
                    
                    geoLinearRings.Add(new GeoLinearRing(coordinatesList));
                }
                geoPolygon.Add(new GeoPolygon(geoLinearRings));
            }
            return new GeoMultiPolygon(geoPolygon);
        }

        /// <summary>
        /// A name and type pair that cannot change after construction, because both setters are
        /// private.
        /// </summary>
        internal class GeoJsonRecordField : IGeoGeometryRecordField
        {
            public GeoJsonRecordField(string name, GeoGeometryRecordFieldType type)
            {
                this.Name = name;
                this.Type = type;
            }

            public string Name { get; private set; }

            public GeoGeometryRecordFieldType Type { get; private set; }
        }

        /// <summary>
        /// Attribute bag for one GeoJSON feature, keyed case-insensitively by property name.
        /// </summary>
        internal class GeoJsonRecordData : IGeoGeometryRecordData
        {
            private readonly IDictionary<string, object> _data;        

            public GeoJsonRecordData()
            {
                this._data = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                this.Fields = new List<IGeoGeometryRecordField>();
            }

            public IList<IGeoGeometryRecordField> Fields { get; set; }

            public object this[string name]
            {
                get
                {
                    // Unknown names return null instead of throwing, so a null result can mean
                    // either an absent key or a stored null value.
                    if (!this._data.ContainsKey(name))
                        return null;
                    
                    return this._data[name];
                }
                // The setter is internal, so only code in this assembly, such as ReadFeature, can
                // add values.
                internal set { this._data[name] = value; }
            }
        }
    }
}
