using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace C1.FlexMap.GeoJson
{
    [DataContract]
    internal class _GeoJsonObject
    {
        [DataMember]
        public string type { get; set; }

        [DataMember]
        public _GeoJsonObject geometry { get; set; }

        [DataMember]
        public _GeoJsonObject[] features { get; set; }

        /// <summary>
        /// How deep the nesting goes depends on type: one position for Point, an array of positions
        /// for MultiPoint and LineString, one level deeper for Polygon and MultiLineString, and
        /// deeper again for MultiPolygon.
        /// </summary>
        [DataMember]
        public object[] coordinates { get; set; }

        [DataMember]
        public _GeoJsonObject[] geometries { get; set; }

        [DataMember]
        public Dictionary<string, object> properties { get; set; }

        /// <summary>
        /// Returns null for an unrecognized type, and for MultiLineString or MultiPolygon with null
        /// coordinates. A Point whose coordinates are missing or have fewer than two values still
        /// returns a PointGeometry, but its Point stays unset.
        /// </summary>
        public GeoJsonObject ConvertToTypedGeoJson()
        {
            GeoJsonObject geo = null;

            switch (type)
            {
                case "Point":
                    PointGeometry on = new PointGeometry();
                    var point = ArrayToPoint(coordinates);

                    if (point != null)
                        on.Point = point;

                    geo = on;
                    break;

                case "MultiPoint":
                    geo = new MultiPointGeometry
                    {
                        Points = ArrayToCoordinates(coordinates)
                    };
                    break;

                case "LineString":
                    geo = new LineStringGeometry
                    {
                        Coordinates = ArrayToCoordinates(coordinates)
                    };
                    break;

                case "MultiLineString":
                    {
                        var arr = coordinates;
                        // Breaking here leaves geo null, so the method returns null and no
                        // properties are attached.
                        if (arr == null)
                            break;
                        MultiLineStringGeometry polylines = new MultiLineStringGeometry();

                        for (int i = 0; i < arr.Length; i++)
                        {
                            // Each element should be one line's array of positions; an element
                            // that is not an array becomes null through "as" and is skipped.
                            var c = ArrayToCoordinates(arr.GetValue(i) as Array);
                            if (c != null)
                                polylines.Lines.Add(new LineStringGeometry { Coordinates = c });
                        }

                        geo = polylines;
                        break;
                    }

                case "Polygon":
                    geo = ArrayToPolygon(coordinates);
                    break;

                case "MultiPolygon":
                    {
                        var arr = coordinates;

                        if (arr == null)
                            break;

                        MultiPolygonGeometry polygons = new MultiPolygonGeometry();

                        for (int i = 0; i < arr.Length; i++)
                        {
                            var poly = ArrayToPolygon(arr.GetValue(i) as Array);

                            if (poly != null)
                                polygons.Polygons.Add(poly);
                        }

                        geo = polygons;
                        break;
                    }

                case "Feature":
                    geo = new FeatureObject
                    {
                        Geometry = (GeometryBase)geometry?.ConvertToTypedGeoJson()
                    };
                    break;

                case "FeatureCollection":
                    FeatureCollectionObject features = new FeatureCollectionObject();

                    foreach (var f in this.features)
                    {
                        // Each member is converted recursively, so its own properties are attached
                        // at its own level before it is added.
                        features.Features.Add((FeatureObject)f.ConvertToTypedGeoJson());
                    }

                    geo = features;
                    break;

                case "GeometryCollection":
                    GeometryCollectionGeometry col = new GeometryCollectionGeometry();

                    if (geometries != null)
                    {
                        foreach (var g in geometries)
                        {
                            col.Geometries.Add((GeometryBase)g.ConvertToTypedGeoJson());
                        }
                    }

                    geo = col;
                    break;
            }

            // This runs after the switch, so every kind, including nested ones, gets the
            // dictionary from its own JSON level.
            if (geo != null)
            {
                geo.Properties = properties;
            }

            return geo;
        }

        /// <summary>
        /// An empty array gives an empty result, not null, and positions with fewer than two values
        /// are dropped. For example, [[1,2],[3]] yields one point.
        /// </summary>
        private static GeoPoint[] ArrayToCoordinates(Array a)
        {
            if (a == null)
                return null;

            List<GeoPoint> list = new List<GeoPoint>(a.Length);

            for (int i = 0; i < a.Length; i++)
            {
                var pt = ArrayToPoint(a.GetValue(i) as Array);

                if (pt != null)
                    list.Add(pt);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Only the first two values are passed, in order, to GeoPoint; a third value such as
        /// altitude is ignored.
        /// </summary>
        private static GeoPoint ArrayToPoint(Array a)
        {
            if (a != null && a.Length >= 2)
            {
                return new GeoPoint(ToDouble(a.GetValue(0)), ToDouble(a.GetValue(1)));
            }

            return null;
        }

        private static double ToDouble(object o)
        {
            return Convert.ToDouble(o, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each element is one ring of positions, and ring order is kept. Null or non-array rings
        /// are skipped, and an empty input gives a polygon with no rings rather than null.
        /// </summary>
        private static PolygonGeometry ArrayToPolygon(Array a)
        {
            if (a == null)
                return null;

            var poly = new PolygonGeometry();

            for (int i = 0; i < a.Length; i++)
            {
                var coords = ArrayToCoordinates(a.GetValue(i) as Array);

                if (coords != null)
                    poly.Rings.Add(coords.ToArray());
            }
            
            return poly;
        }
    }
}
