/*
 * Parses a GeoRSS document, either an RSS channel or an Atom feed, into a list of geometry records
 * that each pair one shape with that entry's title, link and description. The whole stream is read
 * into a string and parsed with LINQ to XML. The georss, geo and gml prefixes declared on the root
 * element decide which shape readers are built, and the reader order sets priority. Each entry is
 * offered to the readers in turn, and the first one that returns a geometry wins. An Atom feed may
 * also carry a feed-level georss:where, which becomes the first record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Globalization;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides utility methods which read GeoRSS and convert items to <see cref="GeoGeometryRecord"/>'s
    /// </summary>
    public static class GeoRssReader
    {
        /// <summary>
        /// These element names are used twice: to look up the text of each entry and to name the
        /// string fields attached to every record.
        /// </summary>
        const string c_Title = "title";
        const string c_Link = "link";
        const string c_Description = "description";
        /// <summary>
        /// Read operation
        /// </summary>
        /// <param name="stream">Input XML input (file/string etc.)</param>
        public static List<GeoGeometryRecord> Read(Stream stream)
        {
            // Disposing the StreamReader also closes the caller's stream, so the stream cannot be
            // used after this call.
            using (StreamReader sr = new StreamReader(stream))
            {
                return ReadImpl(sr.ReadToEnd());
            }
        }

        static List<GeoGeometryRecord> ReadImpl(string s)
        {
            List<GeoGeometryRecord> list = new List<GeoGeometryRecord>();

            // Malformed XML makes XElement.Parse throw, and the exception reaches the caller of
            // Read.
            XElement tree = XElement.Parse(s);
            XNamespace dns = tree.GetDefaultNamespace();

            // If the root is neither rss nor feed, no entries are enumerated. Only a feed-level
            // where geometry can then produce a record.
            IEnumerable<XElement> root = new XElement[0];
            if (tree.Name == dns + "rss")
            { // RSS
                // RSS items are matched by unqualified names, so they are found only when channel
                // and item carry no namespace.
                root = tree.Descendants("channel").Descendants("item");
            }
            else if (tree.Name == dns + "feed")
            { //ATOM
                root = tree.Descendants(dns + "entry");
            }
            // Prefixes are resolved on the root element only. A prefix that is not declared there
            // gives null and turns off that whole family of readers.
            XNamespace nsrss = tree.GetNamespaceOfPrefix("georss");
            XNamespace nsgeo = tree.GetNamespaceOfPrefix("geo");
            XNamespace nsgml = tree.GetNamespaceOfPrefix("gml");

            // The order of this list is the priority per entry: simple GeoRSS first, then W3C geo,
            // then GML, and georss:where last when it is added below.
            List<GeoRssElement> geoElements = new List<GeoRssElement>();
            if (nsrss != null)
            {
                geoElements.Add(new GeoRssPoint(nsrss));
                geoElements.Add(new GeoRssLine(nsrss));
                geoElements.Add(new GeoRssPolygon(nsrss));
                geoElements.Add(new GeoRssBox(nsrss));
                geoElements.Add(new GeoRssCircle(nsrss));
            }
            if (nsgeo != null)
                geoElements.Add(new GeoLatLon(nsgeo));
            if (nsgml != null)
            {
                geoElements.Add(new GmlPolygon(nsgml));
                geoElements.Add(new GmlPoint(nsgml));
                geoElements.Add(new GmlLineString(nsgml));
                geoElements.Add(new GmlEnvelope(nsgml));
            }

            // One list instance is shared by every record produced, so changing it on one record
            // changes it on all.
            var supportedFields = new List<IGeoGeometryRecordField>()
            {
                new GeoGeometryRecordField(GeoRssReader.c_Title, GeoGeometryRecordFieldType.String),
                new GeoGeometryRecordField(GeoRssReader.c_Link, GeoGeometryRecordFieldType.String),
                new GeoGeometryRecordField(GeoRssReader.c_Description, GeoGeometryRecordFieldType.String),
            };

            // Atom support GIO geometries in root element
            if (nsrss != null && nsgml != null)
            {
                // The same where reader is used for the feed-level check here and is also added to
                // the per-entry readers, after the plain GML ones.
                GeoRssWhere geogml = new GeoRssWhere(nsrss, nsgml);
                geoElements.Add(geogml);

                // The feed's own title, link and description become the attributes of this
                // feed-level record.
                GeoGeometryRecordData geodata = ReadRssElements(tree, dns);
                geodata.Fields = supportedFields;

                GeoGeometry geo = geogml.Read(tree);
                if (geo != null)
                    list.Add(new GeoGeometryRecord(geo, geodata));
            }

            foreach (XElement el in root)
            {
                GeoGeometryRecordData data = ReadRssElements(el, dns);
                data.Fields = supportedFields;

                // Readers return null when their element is absent. The loop stops at the first
                // hit, so an entry with several shapes yields exactly one record and an entry with
                // none yields nothing.
                foreach (GeoRssElement elgeo in geoElements)
                {
                    GeoGeometry geo = elgeo.Read(el);
                    if (geo != null)
                    {
                        list.Add(new GeoGeometryRecord(geo, data));
                        break;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Builds a fresh attribute set for one element. Keys are set only for child elements that
        /// exist, so absent ones stay unset rather than empty.
        /// </summary>
        static GeoGeometryRecordData ReadRssElements(XElement el, XNamespace dns)
        {
            GeoGeometryRecordData data = new GeoGeometryRecordData();

            ReadElement(el, dns, c_Title, data);
            ReadElement(el, dns, c_Link, data);
            ReadElement(el, dns, c_Description, data);

            return data;
        }

        /// <summary>
        /// Names are qualified with the document's default namespace, which matches the un-prefixed
        /// Atom or RSS children.
        /// </summary>
        static void ReadElement(XElement el, XNamespace dns, string name, GeoGeometryRecordData data)
        {
            XElement elx = el.Element(dns + name);
            if (elx == null)
                return;
            data[name] = elx.Value;
        }

        /// <summary>
        /// Coordinates are read in latitude-then-longitude order and swapped into GeoPoint(x =
        /// longitude, y = latitude). For example, "45.2 -71.9" gives GeoPoint(-71.9, 45.2). Extra
        /// values beyond two are ignored, and fewer than two gives null.
        /// </summary>
        static GeoPoint ReadPoint(string s)
        {
            GeoPoint point = null;

            if (!string.IsNullOrEmpty(s))
            {
                // Splitting on spaces and commas accepts "lat lon" and "lat,lon". Empty entries are
                // dropped, so repeated separators and whitespace between values are tolerated.
                string[] pp = s.Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // Numbers are parsed with the invariant culture, so a decimal point is always '.'.
                // Text that is not a number throws.
                if (pp.Length >= 2)
                {
                    point = new GeoPoint(
                        double.Parse(pp[1], CultureInfo.InvariantCulture),
                        double.Parse(pp[0], CultureInfo.InvariantCulture));
                }
            }
            return point;
        }

        /// <summary>
        /// Returns every number in the text in order, and an empty list for null or empty input. It
        /// is used where the count itself matters, as for circles.
        /// </summary>
        static List<double> ReadDoubles(string s)
        {
            List<double> coords = new List<double>();
            if (!string.IsNullOrEmpty(s))
            {
                // Commas are turned into spaces, so "1,2 3" and "1 2 3" give the same tokens.
                s = s.Replace(',', ' ');

                // An empty separator array makes Split break on whitespace characters.
                string[] pp = s.Split(new char[] { }, StringSplitOptions.RemoveEmptyEntries);
                var count = pp.Length;
                if (count > 0)
                {
                    for (var i = 0; i < count; i++)
                        coords.Add(double.Parse(pp[i], CultureInfo.InvariantCulture));
                }
            }
            return coords;
        }

        /// <summary>
        /// Reads a flat list of lat/lon pairs into points, swapping each pair into x = longitude
        /// and y = latitude. It returns null rather than an empty list when there is no full pair,
        /// which is why callers test for null.
        /// </summary>
        static List<GeoPoint> ReadPoints(string s)
        {
            List<GeoPoint> points = null;
            if (!string.IsNullOrEmpty(s))
            {
                s = s.Replace(',', ' ');

                string[] pp = s.Split(new char[] { }, StringSplitOptions.RemoveEmptyEntries);
                // An odd trailing value is dropped. For example, "45 -71 46 -72 47" has five
                // tokens, which gives two points.
                var count = pp.Length / 2;
                if (count > 0)
                {
                    points = new List<GeoPoint>();
                    for (var i = 0; i < count; i++)
                    {
                        points.Add(new GeoPoint(
                            double.Parse(pp[i * 2 + 1], CultureInfo.InvariantCulture),
                            double.Parse(pp[i * 2], CultureInfo.InvariantCulture)));
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Base for the shape readers: each holds the namespace its element names are qualified
        /// with. Its Read looks only at direct children of the element passed in.
        /// </summary>
        abstract class GeoRssElement
        {
            readonly XNamespace _geons;

            public abstract GeoGeometry Read(XElement el);

            protected GeoRssElement(XNamespace geons)
            {
                _geons = geons;
            }

            protected XNamespace GeoNs
            {
                get { return _geons; }
            }
        }

        class GeoRssPoint : GeoRssElement
        {
            public GeoRssPoint(XNamespace geons) : base(geons) { }
            public override GeoGeometry Read(XElement el)
            {
                // georss:point holds a single "lat lon" pair.
                XElement elp = el.Element(GeoNs + "point");
                if (elp != null)
                    return ReadPoint(elp.Value);
                return null;
            }
        }

        class GeoRssLine : GeoRssElement
        {
            public GeoRssLine(XNamespace geons) : base(geons) { }
            /// <summary>
            /// georss:line is a list of lat/lon pairs, which becomes an open line string.
            /// </summary>
            public override GeoGeometry Read(XElement el)
            {
                XElement elp = el.Element(GeoNs + "line");
                if (elp != null)
                {
                    var points = ReadPoints(elp.Value);
                    if (points != null)
                        return new GeoLineString(points);
                }
                return null;
            }
        }

        class GeoRssPolygon : GeoRssElement
        {
            public GeoRssPolygon(XNamespace geons) : base(geons) { }
            public override GeoGeometry Read(XElement el)
            {
                // The pairs of georss:polygon become a single outer ring, used as given without
                // adding a closing point.
                XElement elp = el.Element(GeoNs + "polygon");
                if (elp != null)
                {
                    var points = ReadPoints(elp.Value);
                    if (points != null)
                    {
                        GeoLinearRing lr = new GeoLinearRing(points);
                        return new GeoPolygon(new[] { lr });
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// georss:box gives two corners, and the first two pairs are read as the lower and upper
        /// corners.
        /// </summary>
        class GeoRssBox : GeoRssElement
        {
            public GeoRssBox(XNamespace geons) : base(geons) { }
            public override GeoGeometry Read(XElement el)
            {
                XElement elp = el.Element(GeoNs + "box");
                if (elp != null)
                {
                    var points = ReadPoints(elp.Value);
                    if (points != null)
                    {
                        // Builds a four-corner ring from the two corners. For example, "42 -71 43
                        // -69" gives (-71,42), (-69,42), (-69,43), (-71,43).
                        GeoLinearRing lr = new GeoLinearRing(new List<GeoPoint>
                        {
                            points[0],
                            new GeoPoint(points[1].X, points[0].Y),
                            points[1],
                            new GeoPoint(points[0].X, points[1].Y)
                        });
                        return new GeoPolygon(new[] { lr });
                    }
                }
                return null;
            }
        }

        class GeoRssCircle : GeoRssElement
        {
            /// <summary>
            /// A circle is approximated by this many vertices, spaced 2π/100 radians apart in
            /// bearing.
            /// </summary>
            const int Npts = 100; 

            public GeoRssCircle(XNamespace geons) : base(geons) { }

            /// <summary>
            /// Computes the point at bearing angle (radians) and distance radius from the center on
            /// a sphere, using the great-circle destination formula. radius/6371 is the angular
            /// distance, and the result is in degrees.
            /// </summary>
            static GeoPoint CalcPoint(double centerX, double centerY, double radius, double angle)
            {
                centerX *= Math.PI / 180;
                centerY *= Math.PI / 180;

                double lat = Math.Asin(
                    Math.Sin(centerY) * Math.Cos(radius / 6371d) +
                    Math.Cos(centerY) * Math.Sin(radius / 6371d) * Math.Cos(angle));

                // The longitude offset comes from atan2, so it stays correct near the poles, where
                // a plain ratio would divide by a cosine close to zero.
                double lon = centerX + Math.Atan2(
                    Math.Sin(angle) * Math.Sin(radius / 6371d) * Math.Cos(centerY),
                    Math.Cos(radius / 6371d) - Math.Sin(centerY) * Math.Sin(lat));

                // Wraps longitude into the ±π range from above. For example, 3.5 rad gives (3.5+π)
                // % 2π − π ≈ −2.783.
                lon = (lon + Math.PI) % (2 * Math.PI) - Math.PI;
                return new GeoPoint(lon * 180d / Math.PI, lat * 180d / Math.PI);
            }

            public override GeoGeometry Read(XElement el)
            {
                XElement elp = el.Element(GeoNs + "circle");
                if (elp != null)
                {
                    var coords = ReadDoubles(elp.Value);
                    // The circle needs exactly three numbers (center latitude, center longitude,
                    // radius). Any other count is treated as no circle.
                    if (coords != null && coords.Count == 3)
                    {
                        double centerY = coords[0]; // separate center coords
                        double centerX = coords[1];

                        // The radius is scaled by 0.001 so it is in the same unit as the 6371 used
                        // in CalcPoint.
                        double radius = 0.001 * coords[2];       // separate radius
                        double step = 2 * Math.PI / Npts;

                        List<GeoPoint> points = new List<GeoPoint>();
                        for (int i = 0; i < Npts; i++)
                        {
                            points.Add(CalcPoint(centerX, centerY, radius, i * step));
                        }
                        GeoLinearRing lr = new GeoLinearRing(points);
                        return new GeoPolygon(new[] { lr });
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Handles georss:where, which wraps a GML shape. The where element is found in the georss
        /// namespace, while its children are searched in the gml namespace.
        /// </summary>
        class GeoRssWhere : GeoRssElement
        {
            readonly List<GeoRssElement> _supported;

            public GeoRssWhere(XNamespace nsrss, XNamespace nsgml) : base(nsrss)
            {
                // The first GML shape found inside the where element is returned, in the order
                // polygon, point, line string, envelope.
                _supported = new List<GeoRssElement>
                {
                    new GmlPolygon(nsgml),
                    new GmlPoint(nsgml),
                    new GmlLineString(nsgml),
                    new GmlEnvelope(nsgml),
                };
            }

            public override GeoGeometry Read(XElement el)
            {
                XElement elp = el.Element(GeoNs + "where");
                if (elp != null)
                {
                    foreach (var ge in _supported)
                    {
                        var g = ge.Read(elp);
                        if (g != null)
                            return g;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Reads the W3C geo vocabulary, where latitude and longitude are separate elements. Both
        /// must be present.
        /// </summary>
        class GeoLatLon : GeoRssElement
        {
            public GeoLatLon(XNamespace geons) : base(geons) { }
            public override GeoGeometry Read(XElement el)
            {
                XElement elx = el.Element(GeoNs + "lat");
                XElement ely = el.Element(GeoNs + "long");
                if (elx != null && ely != null)
                {
                    return new GeoPoint(                    //  x        ,        y
                        double.Parse(ely.Value, CultureInfo.InvariantCulture),
                        double.Parse(elx.Value, CultureInfo.InvariantCulture));
                }
                return null;
            }
        }

        /// <summary>
        /// Reads gml:Point/gml:pos, with the same lat-then-lon order as georss:point.
        /// </summary>
        class GmlPoint : GeoRssElement
        {
            public GmlPoint(XNamespace geons) : base(geons) { }
            public override GeoGeometry Read(XElement el)
            {
                XElement elp = el.Element(GeoNs + "Point");
                if (elp != null)
                {
                    XElement elpos = elp.Element(GeoNs + "pos");
                    if (elpos != null)
                        return ReadPoint(elpos.Value);
                }
                return null;
            }
        }

        /// <summary>
        /// Only the exterior ring of a GML polygon is read, through
        /// Polygon/exterior/LinearRing/posList. Any interior rings are not looked at.
        /// </summary>
        class GmlPolygon : GeoRssElement
        {
            public GmlPolygon(XNamespace geons) : base(geons) { }
            public override GeoGeometry Read(XElement el)
            {
                XElement elp = el.Element(GeoNs + "Polygon");
                if (elp != null)
                {
                    XElement elext = elp.Element(GeoNs + "exterior");
                    if (elext != null)
                    {
                        XElement eli = elext.Element(GeoNs + "LinearRing");
                        if (eli != null)
                        {
                            XElement elpl = eli.Element(GeoNs + "posList");
                            if (elpl != null)
                            {
                                var points = ReadPoints(elpl.Value);
                                if (points != null)
                                {
                                    GeoLinearRing lr = new GeoLinearRing(points);
                                    return new GeoPolygon(new[] { lr });
                                }
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Reads LineString/posList as lat/lon pairs, the same way as georss:line.
        /// </summary>
        class GmlLineString : GeoRssElement
        {
            public GmlLineString(XNamespace geons) : base(geons) { }
            public override GeoGeometry Read(XElement el)
            {
                XElement elp = el.Element(GeoNs + "LineString");
                if (elp != null)
                {
                    XElement elpl = elp.Element(GeoNs + "posList");
                    if (elpl != null)
                    {
                        var points = ReadPoints(elpl.Value);
                        if (points != null)
                            return new GeoLineString(points);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Reads a GML Envelope from its lowerCorner and upperCorner, each a single lat/lon pair.
        /// </summary>
        class GmlEnvelope : GeoRssElement
        {
            public GmlEnvelope(XNamespace geons) : base(geons) { }
            public override GeoGeometry Read(XElement el)
            {
                XElement elp = el.Element(GeoNs + "Envelope");
                if (elp != null)
                {
                    XElement ellow = elp.Element(GeoNs + "lowerCorner");
                    XElement elup = elp.Element(GeoNs + "upperCorner");
                    if (ellow != null && elup != null)
                    {
                        var lo = ReadPoint(ellow.Value);
                        var up = ReadPoint(elup.Value);
                        // Expands the two corners into a four-vertex ring in the same order as the
                        // georss box: lower, (upper x, lower y), upper, (lower x, upper y).
                        GeoLinearRing lr = new GeoLinearRing(new List<GeoPoint>
                        {
                            lo,
                            new GeoPoint(up.X, lo.Y),
                            up,
                            new GeoPoint(lo.X, up.Y)
                        });
                        return new GeoPolygon(new[] { lr });
                    }
                }
                return null;
            }
        }    
    }
}
