/*
 * Converts a sequence of map vector items into a KML document and writes it, indented, to a
 * stream. Write picks a builder for each item by its runtime type (point placemark, polygon or
 * polyline); each builder wraps the geometry in a Placemark and calls SaveStyles to attach fill
 * and stroke colours. Shared helpers turn point lists and System.Drawing colours into KML text
 * with the invariant culture. An optional callback sees each item's element before it joins the
 * Document and may replace or drop it.
 */
using System.Text;
using System.Xml.Linq;
using System.Collections.Generic;
using C1.FlexMap;

namespace C1.Win.Map
{
	/// <summary>
	/// Provides method for saving vectors as kml.
	/// </summary>
	public static class KmlWriter
	{
        /// <summary>
        /// Namespace used when the caller passes a null or empty nsp.
        /// </summary>
        const string defNameSpace = "http://earth.google.com/kml/2.1";

        /// <summary>
        /// Saves vectors as kml.
        /// </summary>
        /// <param name="stream">Stream to save to.</param>
        /// <param name="vectors">Vectors.</param>
        /// <param name="nsp">Namespace to use without brackets.</param>
        /// <param name="saveElementCallback">Function that is called to perform custom serialization.</param>
        public static void Write(System.IO.Stream stream, IEnumerable<VectorItem> vectors, string nsp, SaveElementCallback saveElementCallback)
        {
            // The string converts implicitly to an XNamespace, so every element below is qualified
            // with it.
            XNamespace ns = string.IsNullOrEmpty(nsp) ? defNameSpace : nsp;
            var xDoc = new XDocument();
            var xkml = new XElement(ns + "kml");
            var xDocument = new XElement(ns + "Document");
            
            foreach (var vect in vectors)
            {
                // Stays null for vector types none of the branches handle, so such items add
                // nothing unless the callback supplies an element.
                XElement kmlElement = null;
                var placemarks = new List<XElement>();
                
                var placemark = vect as VectorPlacemark;

                if (placemark != null)
                    kmlElement = SavePlacemark(placemark, ns);
                else
                {
                    var vectPolygon = vect as VectorPolygon;

                    if (vectPolygon != null)
                    {
                        // Each polygon of a multipolygon becomes its own Placemark with the item's
                        // style; kmlElement stays null in this case.
                        if (vectPolygon.Geometry is GeoMultiPolygon)
                        {
                            foreach (GeoGeometry p in (vectPolygon.Geometry as GeoMultiPolygon).Geometries)
                                placemarks.Add(SavePolygon(vectPolygon, p as GeoPolygon, ns));
                        }
                        else
                            kmlElement = SavePolygon(vectPolygon, vectPolygon.Geometry as GeoPolygon, ns);
                    }
                    else
                    {
                        var vectPolyline = vect as VectorPolyline;

                        if (vectPolyline != null)
                            kmlElement = SavePolyline(vectPolyline, vectPolyline.Geometry as GeoLineString, ns);
                    }
                }
                // The callback receives the built element, or null, and its return value replaces
                // it; returning null leaves the item out. The separate multipolygon placemarks are
                // added regardless of the callback.
                if (saveElementCallback != null)
                    kmlElement = saveElementCallback.Invoke(vect, kmlElement);
                if (kmlElement != null)
                    xDocument.Add(kmlElement);
                foreach (var pm in placemarks)
                    xDocument.Add(pm);
            }
            xkml.Add(xDocument);
            xDoc.Add(xkml);
            
            // XmlWriterSettings leaves CloseOutput false by default, so disposing the writer
            // flushes it but leaves the caller's stream open.
            using (var writer = System.Xml.XmlWriter.Create(stream, new System.Xml.XmlWriterSettings() { Indent = true }))
            {            
                xDoc.Save(writer);
            }            
        }

        private static XElement SavePlacemark(VectorPlacemark pm, XNamespace ns)
        {
            XElement xPlacemark = new XElement(ns + "Placemark");
            
            // The name element is written only when Tag is set.
            if (pm.Tag != null)            
                xPlacemark.Add(new XElement(ns + "name", pm.Tag));
            
            // Written as X then Y with no altitude, unlike CreateCoordinates, which appends ",0";
            // the invariant culture keeps '.' as the decimal separator whatever the current
            // culture.
            XElement xcoords = new XElement(ns + "coordinates", 
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", 
                (pm.Geometry as GeoPoint).X, (pm.Geometry as GeoPoint).Y));
            XElement xPoint = new XElement(ns + "Point");
        
            xPoint.Add(xcoords);
            xPlacemark.Add(xPoint);

            SaveStyles(pm, xPlacemark, ns);
            
            return xPlacemark;
        }

        /// <summary>
        /// vi supplies the style and vp the rings, so one styled item can yield several placemarks
        /// for a multipolygon.
        /// </summary>
        private static XElement SavePolygon(VectorItem vi, GeoPolygon vp, XNamespace ns)
        {
            XElement xp = new XElement(ns + "Placemark");
           
            // The first ring becomes the outer boundary of the Polygon, and each further ring is
            // written as an inner boundary (a hole).
            XElement polygon = null;
            foreach (var r in vp.Rings)
            {
                if (polygon == null)
                    xp.Add(polygon = CreatePolygon(r.Points, ns));
                else
                    polygon.Add(new XElement(ns + "innerBoundaryIs", new XElement(ns + "LinearRing", CreateCoordinates(r.Points, ns))));
            }

            SaveStyles(vi, xp, ns);
           
            return xp;
        }

        private static XElement SavePolyline(VectorPolyline vi, GeoLineString vp, XNamespace ns)
        {
            XElement xp = new XElement(ns + "Placemark");
            
            xp.Add(CreatePolyline(vp.Points, ns));

            SaveStyles(vi, xp, ns);
        
            return xp;
        }

        private static void SaveStyles(VectorItem vect, XElement xel, XNamespace ns)
        {
            // Fill and stroke come from the same Style, so every placemark carries both PolyStyle
            // and LineStyle even when only one applies to its geometry.
            XElement xStyle = new XElement(ns + "Style");
            
            // PolyStyle
            var clr = vect.Style.BackColor;
            
            xStyle.Add(new XElement(ns + "PolyStyle", new XElement(ns + "color", ColorToString(clr))));

            // LineStyle
            var strokeColor = vect.Style.Stroke.Color;

            var strokeWidth = vect.Style.Stroke.Width;

            XElement xLineStyle = new XElement(ns + "LineStyle");
           
            xLineStyle.Add(new XElement(ns + "color", ColorToString(strokeColor)));
            // A zero or negative width is left out and the KML default applies.
            if (strokeWidth > 0d)
                xLineStyle.Add(new XElement(ns + "width", strokeWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            xStyle.Add(xLineStyle);

            if (!xStyle.IsEmpty)
                xel.Add(xStyle);
        }

        private static string ColorToString(System.Drawing.Color clr)
        {
             // KML colours are ordered alpha, blue, green, red. Opaque red (A=255, R=255) gives
             // ff0000ff. Leading zeros are padded, so an A below 0x10 still gives 8 hex digits; any
             // A of 0x80 or above makes the sum go negative as an int, and "x8" prints the same 8
             // hex digits.
             return ((clr.A << 24) + (clr.B << 16) + (clr.G << 8) + clr.R).ToString("x8", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Wraps the point list in a LineString; SavePolyline places it inside the Placemark.
        /// </summary>
        private static XElement CreatePolyline(IEnumerable<GeoPoint> pts, XNamespace ns)
        {
            XElement xp = new XElement(ns + "LineString");

           xp.Add(CreateCoordinates(pts, ns));            

            return xp;
        }

        /// <summary>
        /// Builds a Polygon with only the outer boundary; SavePolygon appends any inner boundaries
        /// to the returned element afterwards.
        /// </summary>
        private static XElement CreatePolygon(IEnumerable<GeoPoint> pts, XNamespace ns)
        {
            XElement xp = new XElement(ns + "Polygon");
            
            XElement xob = new XElement(ns + "outerBoundaryIs");
          
            XElement xlr = new XElement(ns + "LinearRing");
           
            var xc = CreateCoordinates(pts, ns);
            
            xlr.Add(xc);
            xob.Add(xlr);
            xp.Add(xob);            
            
            return xp;
        }

        private static XElement CreateCoordinates(IEnumerable<GeoPoint> pts, XNamespace ns)
        {
            StringBuilder sb = new StringBuilder();
            
            foreach (var pt in pts)
                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},0 ", pt.X, pt.Y);
            
            return new XElement(ns + "coordinates", sb.ToString());
        }
    }
}
