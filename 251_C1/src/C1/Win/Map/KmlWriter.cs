/*
 * Serializes a sequence of map vector items into a KML document written to a stream. Write walks
 * the items and hands placemarks, polygons and polylines to the Save helpers, which each build a
 * Placemark from the Kml* geometry helpers and then let SaveStyle attach a Style. An optional
 * callback sees each built element and may replace it or drop it. The results go under
 * kml/Document, and the document is written as indented XML. Numbers are formatted with the
 * invariant culture, so decimal points never become commas.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.IO;
using C1.FlexMap;
using System.Xml;
using System.Globalization;
using C1.Win.Interop;
using System.Drawing;

namespace C1.Win.Map
{
    public static class KmlWriter
    {
        /// <summary>
        /// Default KML namespace, used when the caller passes a null or empty namespace string.
        /// </summary>
        const string Namespaces = "http://earth.google.com/kml/2.1";

        public static void Write(Stream stream, IEnumerable<VectorItem> vectors, string nsp, SaveElementCallback saveElementCallback)
        {
            var ns = (XNamespace)(string.IsNullOrEmpty(nsp) ? Namespaces : nsp);

            var doc = new XDocument();

            var kml = new XElement(ns + "kml");
            var document = new XElement(ns + "Document");

            foreach (var vector in vectors)
            {
                // element stays null for a multipolygon and for item types with no branch below,
                // while subelements collects the extra Placemarks produced by a multipolygon.
                XElement element = null;
                var subelements = new List<XElement>();

                var pm = vector as VectorPlacemark;
                if (pm != null)
                {
                    element = SavePlacemark(pm, ns);
                }
                else
                {
                    var polygon = vector as VectorPolygon;
                    if (polygon != null)
                    {
                        var mpoly = polygon.Geometry as GeoMultiPolygon;
                        if (mpoly != null)
                        {
                            // Each part of a multipolygon becomes its own Placemark, and each one
                            // gets the style of the same source item.
                            foreach (var p in mpoly.Geometries)
                            {
                                subelements.Add(SavePolygon(polygon, p as GeoPolygon, ns));
                            }
                        }
                        else
                            element = SavePolygon(polygon, polygon.Geometry as GeoPolygon, ns);
                    }
                    else
                    {
                        var polyline = vector as VectorPolyline;
                        if (polyline != null)
                        {
                            element = SavePolyline(polyline, polyline.Geometry as GeoLineString, ns);
                        }
                    }
                }

                // The callback receives the element built above, which is null for multipolygons
                // and unsupported types, and its return value replaces it; returning null drops
                // the item. The multipolygon parts in subelements are appended whether or not a
                // callback exists.
                if (saveElementCallback != null)
                    element = saveElementCallback(vector, element);
                if (element != null)
                    document.Add(element);
                foreach (var e in subelements)
                    document.Add(e);
            }

            kml.Add(document);
            doc.Add(kml);


            // CloseOutput is left at its default of false, so disposing the writer flushes it but
            // leaves the caller's stream open.
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
                doc.Save(writer);
        }

        /// <summary>
        /// The name comes from Tag and is omitted when Tag is null. The Point coordinates are
        /// written as "X,Y" with no altitude, unlike KmlCoordinates, which appends ",0".
        /// </summary>
        static XElement SavePlacemark(VectorPlacemark src, XNamespace ns)
        {
            var element = new XElement(ns + "Placemark");
            if (src.Tag != null)
                element.Add(new XElement(ns + "name", src.Tag));

            var coordsData = string.Format(CultureInfo.InvariantCulture, "{0},{1}", (src.Geometry as GeoPoint).X, (src.Geometry as GeoPoint).Y);
            var coords = new XElement(ns + "coordinates", coordsData);
            var point = new XElement(ns + "Point");
            point.Add(coords);
            element.Add(point);

            SaveStyle(src, element, ns);
            return element;
        }

        /// <summary>
        /// If geom has no rings, the Placemark gets no Polygon child at all, but its style is still
        /// added.
        /// </summary>
        static XElement SavePolygon(VectorItem src, GeoPolygon geom, XNamespace ns)
        {
            var element = new XElement(ns + "Placemark");
            // The first ring is the Polygon's outer boundary and each further ring an inner
            // boundary (a hole).
            XElement polygon = null;
            foreach (var r in geom.Rings)
            {
                if (polygon == null)
                    element.Add(polygon = KmlOuterRing(r.Points, ns));
                else
                    polygon.Add(new XElement(ns + "innerBoundaryIs", new XElement(ns + "LinearRing", KmlCoordinates(r.Points, ns))));
            }
            SaveStyle(src, element, ns);
            return element;
        }

        static XElement SavePolyline(VectorPolyline src, GeoLineString geom, XNamespace ns)
        {
            var element = new XElement(ns + "Placemark");
            element.Add(KmlLineString(geom.Points, ns));
            SaveStyle(src, element, ns);
            return element;
        }

        /// <summary>
        /// Writes a PolyStyle only when BackColor is set. A LineStyle is written when the stroke
        /// color is set or the width is positive, and it contains only those of the two that apply.
        /// </summary>
        static void SaveStyle(VectorItem src, XElement dst, XNamespace ns)
        {
            var elementStyle = new XElement(ns + "Style");

            var c = src.Style.BackColor;
            if (c != Color.Empty)
                elementStyle.Add(new XElement(ns + "PolyStyle", new XElement(ns + "color", KmlColor(c))));

            var sc = src.Style.Stroke.Color;
            var wdth = src.Style.Stroke.Width;
            if (sc != Color.Empty || wdth > 0)
            {
                var lineStyle = new XElement(ns + "LineStyle");
                if (sc != Color.Empty)
                    lineStyle.Add(new XElement(ns + "color", KmlColor(sc)));
                if (wdth > 0)
                    lineStyle.Add(new XElement(ns + "width", wdth.ToString(CultureInfo.InvariantCulture)));
                elementStyle.Add(lineStyle);
            }

            // IsEmpty is true while the Style element has no children, so items without any fill
            // or stroke settings get no Style element.
            if (!elementStyle.IsEmpty)
                dst.Add(elementStyle);
        }

        static string KmlColor(Color c)
        {
            // KML wants aabbggrr, so alpha and red swap places relative to ARGB. Example: opaque
            // red (A=255,R=255) gives ff0000ff. Leading zeros are padded, so the result always has
            // eight digits.
            return (c.A * 0x1000000 + c.B * 0x10000 + c.G * 0x100 + c.R).ToString("x8", CultureInfo.InvariantCulture);
        }

        static XElement KmlLineString(IEnumerable<GeoPoint> path, XNamespace ns)
        {
            return new XElement(ns + "LineString", KmlCoordinates(path, ns));
        }
        /// <summary>
        /// Returns the Polygon element rather than the boundary, so SavePolygon can append
        /// innerBoundaryIs siblings to it.
        /// </summary>
        static XElement KmlOuterRing(IEnumerable<GeoPoint> path, XNamespace ns)
        {
            var point = new XElement(ns + "Polygon");
            point.Add(new XElement(ns + "outerBoundaryIs", new XElement(ns + "LinearRing", KmlCoordinates(path, ns))));
            return point;
        }
        /// <summary>
        /// Each point becomes "X,Y,0 " with the altitude fixed at 0. For example, points (10,20)
        /// and (30,40) give "10,20,0 30,40,0 " with a trailing space. An empty path gives an empty
        /// coordinates element.
        /// </summary>
        static XElement KmlCoordinates(IEnumerable<GeoPoint> path, XNamespace ns)
        {
            var buf = new StringBuilder();
            foreach (var point in path)
            {
                buf.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},0 ", point.X, point.Y);
            }
            return new XElement(ns + "coordinates", buf.ToString());
        }
    }
}
