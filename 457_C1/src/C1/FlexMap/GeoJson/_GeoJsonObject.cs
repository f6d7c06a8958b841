/*
 * Converts a loosely typed GeoJSON tree, as read by a data-contract serializer, into the typed
 * GeoJsonObject and Geometry model. ConvertToTypedGeoJson switches on the type string and recurses
 * into geometry, features and geometries. Nested coordinate arrays pass through ArrayToPolygon,
 * ArrayToCoordinates and ArrayToPoint, which turn each inner array into a GeoPoint and drop
 * elements that are not arrays or are too short. The raw properties dictionary is handed on
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace C1.FlexMap.GeoJson
{
    /// <summary>
    /// A data member with no explicit name is mapped under its property name, so these lowercase
    /// names are the JSON keys.
    /// </summary>
    [DataContract]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class _GeoJsonObject
    {
        [DataMember]
        public string type { get; set; }
        [DataMember]
        public _GeoJsonObject geometry { get; set; }
        [DataMember]
        public _GeoJsonObject[] features { get; set; }
        /// <summary>
        /// Nested arrays whose depth depends on type: one position for Point, positions for
        /// MultiPoint and LineString, rings or lines one level deeper, and polygons deeper still.
        /// </summary>
        [DataMember]
        public object[] coordinates { get; set; }
        [DataMember]
        public _GeoJsonObject[] geometries { get; set; }
        [DataMember]
        public Dictionary<string, object> properties { get; set; }

        /// <summary>
        /// Returns null for an unknown type string, and for MultiLineString, Polygon or
        /// MultiPolygon without coordinates.
        /// </summary>
        public GeoJsonObject ConvertToTypedGeoJson()
        {
            GeoJsonObject obj = null;
            switch (type)
            {
                case "Point":
                    var p = new Point();
                    var pt = ArrayToPoint(coordinates);
                    // A Point with missing or short coordinates is still returned, with
                    // Coordinates left null.
                    if (pt != null)
                        p.Coordinates = pt;
                    obj = p;
                    break;
                case "MultiPoint":
                    var mp = new MultiPoint();
                    mp.Coordinates = ArrayToCoordinates(coordinates);
                    obj = mp;
                    break;
                case "LineString":
                    var ls = new LineString();
                    ls.Coordinates = ArrayToCoordinates(coordinates);
                    obj = ls;
                    break;
                case "MultiLineString":
                    if (coordinates != null)
                    {
                        var mls = new MultiLineString();
                        for (int i = 0; i < coordinates.Length; i++)
                        {
                            // A line whose element is not an array is skipped, while an empty
                            // array still yields an empty line.
                            var l = ArrayToCoordinates(coordinates.GetValue(i) as Array);
                            if (l != null)
                                mls.Lines.Add(new LineString { Coordinates = l });
                        }
                        obj = mls;

                    }
                    break;
                case "Polygon":
                    obj = ArrayToPolygon(coordinates);
                    break;
                case "MultiPolygon":
                    if (coordinates != null)
                    {
                        var p2s = new MultiPolygon();
                        for (int i = 0; i < coordinates.Length; i++)
                        {
                            var p2 = ArrayToPolygon(coordinates.GetValue(i) as Array);
                            if (p2 != null) p2s.Polygons.Add(p2);
                        }
                        obj = p2s;
                    }
                    break;
                case "Feature":
                    obj = new Feature
                    {
                        Geometry = geometry?.ConvertToTypedGeoJson() as Geometry
                    };
                    break;
                case "FeatureCollection":
                    var fc = new FeatureCollection();
                    foreach (var f in features)
                        fc.Features.Add(f.ConvertToTypedGeoJson() as Feature);
                    obj = fc;
                    break;
                case "GeometryCollection":
                    var gc = new GeometryCollection();
                    if (geometries != null)
                    {
                        foreach (var g in geometries)
                            gc.Geometries.Add(g.ConvertToTypedGeoJson() as Geometry);
                    }
                    obj = gc;
                    break;
            }
            // The same dictionary instance is assigned, not copied, and a null result gets no
            // properties.
            if (obj != null)
                obj.Properties = this.properties;
            return obj;
        }
        static GeoPoint[] ArrayToCoordinates(Array a)
        {
            if (a == null)
                return null;
            // Example: [[1,2],[3],[4,5]] gives two points, because [3] is too short for
            // ArrayToPoint.
            var pts = new List<GeoPoint>(a.Length);
            for (int i = 0; i < a.Length; i++)
            {
                var p = ArrayToPoint(a.GetValue(i) as Array);
                if (p != null)
                    pts.Add(p);
            }
            return pts.ToArray();
        }
        static GeoPoint ArrayToPoint(Array a)
        {
            // Only the first two values are read, so any third value, such as an altitude, is
            // ignored.
            if (a != null && a.Length >= 2)
                return new GeoPoint(ToDouble(a.GetValue(0)), ToDouble(a.GetValue(1)));
            return null;
        }
        static double ToDouble(object o)
        {
            // Accepts boxed numbers or numeric strings, and the invariant culture makes "1.5"
            // parse the same under every locale. A non-numeric string throws.
            return Convert.ToDouble(o, CultureInfo.InvariantCulture);
        }
        static Polygon ArrayToPolygon(Array a)
        {
            if (a == null)
                return null;
            var p = new Polygon();
            for (int i = 0; i < a.Length; i++)
            {
                var pts = ArrayToCoordinates(a.GetValue(i) as Array);
                if (pts != null)
                    p.Coordinates.Add(pts.ToArray());
            }
            return p;

        }
    }
}
