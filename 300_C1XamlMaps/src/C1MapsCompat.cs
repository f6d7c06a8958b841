/*
 * Converts between KML/KMZ documents and map vector items, and turns dBase attribute tables and
 * shapefile polyline parts into usable values. On reading, the KML root is parsed, styles are
 * indexed by id (with StyleMap ids aliased to the first Style they reference), and every element
 * named Placemark or named by a Placemark-derived Schema becomes a placemark, a polyline or one or
 * more polygons carrying a tooltip, DataContext and colors. Writing walks the other way: each
 * placemark, polygon or polyline is wrapped in a Placemark under kml/Document, and an optional
 * callback may replace or drop it. The dBase reader decodes the field descriptors first, then
 * slices fixed-length records using the header's count, length and code page mark, producing one
 * attribute dictionary per record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.C1Zip;
using System.Globalization;

namespace C1.Xaml.Maps
{
    /// <summary>
    /// Reads KML file.
    /// </summary>
    public static class KmlReader
    {
        /// <summary>
        /// Reads KML from a stream.
        /// </summary>
        /// <param name="stream">The memory stream represents a KML file or stream.</param>
        /// <returns>Returns a list of vector items.</returns>
        public static List<C1VectorItemBase> Read(Stream stream)
        {
            // A zip archive is only probed when the stream can seek; if it is one, reading
            // switches to the first entry whose name ends in .kml, case-insensitively.
            if (stream.CanSeek && C1ZipFile.IsZipFile(stream))
            {
                foreach (var ent in new C1ZipFile(stream).Entries)
                {
                    // handle either compressed or uncompressed kml contents
                    if (ent.FileName.EndsWith(".kml", StringComparison.OrdinalIgnoreCase))
                    {
                        // The entry reader replaces the caller's stream, so the StreamReader below
                        // reads the decompressed KML and disposes the entry reader, not the
                        // archive stream.
                        stream = ent.OpenReader();
                        break;
                    }
                }
            }
            // Disposing a StreamReader also closes the stream it wraps, so when the input is not a
            // zip the caller's stream is closed on return.
            using (StreamReader sr = new StreamReader(stream))
                return Read(sr.ReadToEnd());
        }

        /// <summary>
        /// Reads KML from a string.
        /// </summary>
        /// <param name="s">The string represents a KML file or contents.</param>
        public static List<C1VectorItemBase> Read(string s)
        {
           List<C1VectorItemBase> vectors = new List<C1VectorItemBase>();
            // XElement.Parse throws an XmlException on malformed text; the parsed element is the
            // document root, normally the kml element.
            XElement xdoc = XElement.Parse(s);
            // Every lookup below is qualified with the root's default namespace, so elements
            // written with a prefix instead of the default namespace are not matched. Example:
            // with xmlns set to the KML 2.2 namespace, the names searched are {that
            // namespace}Placemark, {that namespace}Document and so on.
            XNamespace xsi = xdoc.GetDefaultNamespace();

            // Element names to treat as placemarks. Example: a Schema with name="Trail" and
            // parent="Placemark" under Document adds Trail, so each Trail element is read like a
            // Placemark.
            List<XName> names = new List<XName>();
            names.Add(xsi + "Placemark");
            // Only Schema elements below a Document child of the root are considered; schemas
            // elsewhere add no names.
            foreach (var schemaName in xdoc.Elements(xsi + "Document").Descendants(xsi + "Schema").
                Where((schema) => (string)schema.Attribute("parent") == "Placemark").Select((schema) => (string)schema.Attribute("name")))
                names.Add(xsi + schemaName);

            // Style lookup keyed by the id without the leading '#', shared by every placemark
            // through its styleUrl.
            var styles = new Dictionary<string, XElement>();
            foreach (var style in xdoc.Elements(xsi + "Document").Descendants(xsi + "Style"))
            {
                var id = style.Attribute("id");
                // Dictionary.Add throws ArgumentException when two Style elements share an id;
                // Styles without an id are skipped.
                if (id != null)
                    styles.Add(id.Value, style);
            }
            // StyleMaps are resolved after the Styles, so a map's id becomes an alias for a style
            // already in the dictionary. Only the first Pair that has a styleUrl is used: if its
            // target is unknown the map is dropped, otherwise it is aliased; both cases end the
            // loop.
            foreach (var smap in xdoc.Elements(xsi + "Document").Descendants(xsi + "StyleMap"))
            {
                var id = smap.Attribute("id");
                if (id == null || string.IsNullOrEmpty(id.Value))
                    continue;
                foreach (var pair in smap.Descendants(xsi + "Pair"))
                {
                    var styleUrl = pair.Element(xsi + "styleUrl");
                    if (styleUrl == null)
                        continue;
                    // TrimStart removes any leading '#', e.g. "#normalPin" becomes "normalPin".
                    string url = styleUrl.Value.TrimStart('#');
                    XElement style;
                    if (!styles.TryGetValue(url, out style))
                        break;
                    // The indexer (not Add) is used, so a StyleMap whose id equals a Style id
                    // replaces that entry instead of throwing.
                    styles[id.Value] = style;
                    break;
                }
            }

            ReadPlacemarks(xdoc, vectors, names.ToArray(), styles);
            return vectors;
        }

        /// <summary>
        /// Each matched element is tested in a fixed order: a Point child, then a LineString child,
        /// then direct Polygon children, then a MultiGeometry child. The first kind found decides
        /// the output; an element with none of them adds nothing.
        /// </summary>
        static void ReadPlacemarks(XElement xdoc, List<C1VectorItemBase> vectors, XName[] names, Dictionary<string, XElement> styles)
        {
            XName[] _names = names;
            XNamespace ns = xdoc.GetDefaultNamespace();
            // DescendantsAndSelf includes the root and also visits matching elements nested inside
            // other placemarks, each producing its own items.
            var places = xdoc.DescendantsAndSelf().Where((place) => _names.Contains(place.Name));
            foreach (var pm in places)
            {
                // check if it is point...
                var pe = pm.Element(ns + "Point");
                // Once a Point child exists the element is finished even if its coordinates fail
                // to parse, so no line or polygon is read from it.
                if (pe != null)
                {
                    var p = GetPoint(pe);
                    if (p != null)
                    {
                        var place = new C1VectorPlacemark();
                        place.GeoPoint = (Point)p;
                        AddCommonElements(ns, place, pm, styles);
                        vectors.Add(place);
                    }
                    continue;
                }

                // check if it is polyline...
                var pe2 = pm.Element(ns + "LineString");
                if (pe2 != null)
                {
                    var points = GetPoints(pe2);
                    if (points != null)
                    {
                        var pol = new C1VectorPolyline();
                        // Only a LineString placed directly in the placemark gets this default;
                        // polylines produced from a MultiGeometry keep the item's own default
                        // stroke.
                        pol.Stroke = new SolidColorBrush(Windows.UI.Colors.Red);  // default, can be overriden by styles
                        pol.Points = points;
                        AddCommonElements(ns, pol, pm, styles);
                        vectors.Add(pol);
                    }
                    continue;
                }

                // check if it is polygon...
                var polygons = GetPolygons(pm);
                // A MultiGeometry is consulted only when the placemark has no direct Polygon
                // yielding points; both helpers return null instead of an empty list, which this
                // test relies on.
                if (polygons == null)
                {
                    var pe3 = pm.Element(ns + "MultiGeometry");
                    if (pe3 != null)
                        polygons = ParseMultiGeometry(pe3);
                }
                if (polygons != null)
                {
                    foreach (var pol in polygons)
                    {
                        // Every shape split out of one placemark receives the same tooltip,
                        // DataContext and style.
                        AddCommonElements(ns, pol, pm, styles);
                        vectors.Add(pol);
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// Applies, in order, the name as tooltip (and label for placemarks), the source XElement
        /// as DataContext, the shared style from styleUrl, and then the inline Style. Because the
        /// inline Style is applied last, its colors override the shared ones.
        /// </summary>
        static void AddCommonElements(XNamespace ns, C1VectorItemBase vec, XElement xe, Dictionary<string, XElement> styles)
        {
            // name -> tooltip text
            var name = xe.Element(ns + "name");
            if (name != null)
            {
                ToolTipService.SetToolTip(vec, name.Value);
                if (vec is C1VectorPlacemark)
                    ((C1VectorPlacemark)vec).Label = name.Value;
            }
            // store attributes in DataContext
            vec.DataContext = xe;
            // apply styles if any

            XElement pe;
            var styleUrl = xe.Element(ns + "styleUrl");
            if (styleUrl != null)
            {
                string url = styleUrl.Value;
                // Only local references beginning with '#' are resolved; a styleUrl such as
                // "other.kml#a" or one without '#' is ignored.
                if (url.StartsWith("#"))
                {
                    url = url.Substring(1);
                    if (styles.ContainsKey(url))
                    {
                        pe = styles[url];
                        if (pe != null)
                            ApplyStyle(ns, vec, pe);
                    }
                }
            }

            // Applied after the shared style so that an inline PolyStyle or LineStyle color wins
            // over the referenced one.
            pe = xe.Element(ns + "Style");
            if (pe != null)
                ApplyStyle(ns, vec, pe);
        }

        /// <summary>
        /// PolyStyle color sets Fill and LineStyle color sets Stroke; a missing element or an
        /// unparsable color leaves the existing brush in place. Other style contents, such as line
        /// width, are not read.
        /// </summary>
        static void ApplyStyle(XNamespace ns, C1VectorItemBase vec, XElement style)
        {
            var pe = style.Element(ns + "PolyStyle");
            if (pe != null)
            {
                Color? color = GetColor(pe);
                if (color != null)
                    vec.Fill = new SolidColorBrush((Color)color);
            }
            pe = style.Element(ns + "LineStyle");
            if (pe != null)
            {
                Color? color = GetColor(pe);
                if (color != null)
                    vec.Stroke = new SolidColorBrush((Color)color);
            }
        }

        /// <summary>
        /// Recursively flattens a MultiGeometry: LineStrings become polylines, Polygons become
        /// polygons from their outer boundary only, nested MultiGeometry results are appended in
        /// order, and other children such as Point are ignored.
        /// </summary>
        static List<C1VectorItemBase> ParseMultiGeometry(XElement mg)
        {
            List<C1VectorItemBase> vectors = new List<C1VectorItemBase>();
            XNamespace ns = mg.GetDefaultNamespace();
            foreach (var pe in mg.Elements())
            {
                if (pe.Name == ns + "LineString")
                {
                    var points = GetPoints(pe);
                    if (points != null)
                    {
                        var pol = new C1VectorPolyline();
                        pol.Points = points;
                        vectors.Add(pol);
                    }
                }
                else if (pe.Name == ns + "Polygon")
                {
                    var pRing = pe.Element(ns + "outerBoundaryIs");
                    if (pRing != null)
                    {
                        var lRing = pRing.Element(ns + "LinearRing");
                        if (lRing != null)
                        {
                            var points = GetPoints(lRing);
                            if (points != null)
                            {
                                var pol = new C1VectorPolygon();
                                pol.Points = points;
                                vectors.Add(pol);
                            }
                        }
                    }
                }
                else if (pe.Name == ns + "MultiGeometry")
                {
                    var vecs = ParseMultiGeometry(pe);
                    if (vecs != null)
                    {
                        foreach (var vec in vecs)
                            vectors.Add(vec);
                    }
                }
            }
            // Returns null rather than an empty list so callers can tell that no shape was found.
            if (vectors.Count > 0)
                return vectors;
            return null;
        }

        /// <summary>
        /// Looks only at direct Polygon children and their outerBoundaryIs/LinearRing; inner
        /// boundaries are not read.
        /// </summary>
        static List<C1VectorItemBase> GetPolygons(XElement xel)
        {
            List<C1VectorItemBase> vectors = new List<C1VectorItemBase>();
            XNamespace ns = xel.GetDefaultNamespace();
            foreach (var pe in xel.Elements(ns + "Polygon"))
            {
                var pRing = pe.Element(ns + "outerBoundaryIs");
                if (pRing != null)
                {
                    var lRing = pRing.Element(ns + "LinearRing");
                    if (lRing != null)
                    {
                        var points = GetPoints(lRing);
                        if (points != null)
                        {
                            var pol = new C1VectorPolygon();
                            pol.Points = points;
                            vectors.Add(pol);
                        }
                    }
                }
            }
            if (vectors.Count > 0)
                return vectors;
            return null;
        }

        /// <summary>
        /// KML colors are hex in aabbggrr order. Example: "ff0000ff" parses to 0xFF0000FF, giving
        /// A=255, B=0, G=0, R=255, i.e. opaque red. An empty or non-hex value returns null.
        /// </summary>
        static Color? GetColor(XElement pe)
        {
            Color? color = null;
            var px = pe.Element(pe.GetDefaultNamespace() + "color");
            if (px != null)
            {
                string s = px.Value;
                if (!string.IsNullOrEmpty(s))
                {
                    UInt32 n;
                    if (UInt32.TryParse(s, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out n))
                    {   //ABGR
                        byte A = (byte)((n & 0XFF000000) >> 24);
                        byte B = (byte)((n & 0X00FF0000) >> 16);
                        byte G = (byte)((n & 0X0000FF00) >> 8);
                        byte R = (byte)(n & 0X000000FF);
                        color = Color.FromArgb(A, R, G, B);
                    }
                }
            }
            return color;
        }

        /// <summary>
        /// Returns null when the child is missing or fails to parse; the parse uses the current
        /// culture, unlike the coordinate parsing below.
        /// </summary>
        static double? GetNumber(XElement pe, string name)
        {
            double? num = null;
            var px = pe.Element(pe.GetDefaultNamespace() + name);
            if (px != null)
            {
                string s = px.Value;
                double d;
                if (double.TryParse(s, out d))
                    return d;
            }
            return num;
        }

        /// <summary>
        /// Reads the first two comma-separated values of coordinates, which in KML order are
        /// longitude then latitude, as X and Y. Example: "-122.08,37.42,0" gives Point(-122.08,
        /// 37.42). Fewer than two values or non-numeric text returns null.
        /// </summary>
        static Point? GetPoint(XElement pe)
        {
            Point? point = null;
            var px = pe.Element(pe.GetDefaultNamespace() + "coordinates");
            if (px != null)
            {
                string s = px.Value;
                if (!string.IsNullOrEmpty(s))
                {
                    string[] t = s.Split(',');
                    double x, y;
                    // if the string is invalid then fail and take next placemark if any
                    if (t.Length >= 2 && double.TryParse(t[0], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out x) &&
                        double.TryParse(t[1], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out y))
                        point = new Point(x, y);
                }
            }
            return point;
        }

        /// <summary>
        /// Tuples are separated by whitespace and split on commas; only the first two values of
        /// each are used. Example: "1,2,0 3,4,0" gives (1,2) and (3,4). Tuples with fewer than two
        /// values are skipped, so the result can be empty but non-null, while non-numeric values
        /// make double.Parse throw FormatException.
        /// </summary>
        static PointCollection GetPoints(XElement el)
        {
            PointCollection points = null;
            var pe = el.Element(el.GetDefaultNamespace() + "coordinates");
            if (pe != null)
            {
                string s = pe.Value;
                if (!string.IsNullOrEmpty(s))
                {
                    // An empty separator array makes Split break on any whitespace, and
                    // RemoveEmptyEntries drops the gaps from repeated spaces, line breaks or a
                    // trailing space.
                    string[] coords = s.Split(new char[0], StringSplitOptions.RemoveEmptyEntries); // pos separated by whitespace
                    int n = coords.Length;
                    if (n > 0)
                    {
                        points = new PointCollection();
                        for (int i = 0; i < n; i++)
                        {
                            string[] p = coords[i].Split(',');
                            if (p.Length >= 2)  // lat and Lng must be supplied
                                points.Add(new Point(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture)));
                        }
                    }
                }
            }
            return points;
        }
    }

    /// <summary>
    /// Writes the C1Maps control into a KML file.
    /// </summary>
    public static class KmlWriter
    {
        /// <summary>
        /// Namespace used when the caller passes a null or empty namespace.
        /// </summary>
        private const string defNameSpace = "http://earth.google.com/kml/2.1";
        /// <summary>
        /// Items are tested as placemark, then polygon, then polyline; the first cast that succeeds
        /// decides the output, and any other type produces null. The callback receives the item and
        /// that element (possibly null); its return value replaces the element, and returning null
        /// leaves the item out of the document.
        /// </summary>
        public static void Write(Stream stream, IEnumerable<C1VectorItemBase> vectors, string nsp, SaveElementCallback saveElementCallback)
        {
            XNamespace ns = string.IsNullOrEmpty(nsp) ? defNameSpace : nsp;
            XDocument xdoc = new XDocument();
            XElement xElemMain = new XElement(ns + "kml");
            XElement xElemDoc = new XElement(ns + "Document");

            foreach (var vect in vectors)
            {
                XElement xt = null;
                C1VectorPlacemark place;
                C1VectorPolygon polygon;
                C1VectorPolyline polyline;
                if ((place = vect as C1VectorPlacemark) != null)
                {
                    xt = SavePlacemark(place, ns);
                }
                else if ((polygon = vect as C1VectorPolygon) != null)
                {
                    xt = SavePolygon(polygon, ns);
                }
                else if ((polyline = vect as C1VectorPolyline) != null)
                {
                    xt = SavePolyline(polyline, ns);
                }

                if (saveElementCallback != null)
                    xt = saveElementCallback(vect, xt);
                if (xt != null)
                    xElemDoc.Add(xt);
            }

            xElemMain.Add(xElemDoc);
            xdoc.Add(xElemMain);

            // Disposing the XmlWriter flushes the output; with default settings (CloseOutput is
            // false) the caller's stream stays open.
            var xw = new XmlWriterSettings();
            xw.Indent = true;
            using (var writer = XmlWriter.Create(stream, xw))
            {
                xdoc.Save(writer);
            }
        }

        static XElement SavePlacemark(C1VectorPlacemark pm, XNamespace ns)
        {
            XElement xel = new XElement(ns + "Placemark");
            // A name element is written only for a non-null label; the reader turns it back into
            // the label and tooltip.
            if (pm.Label != null)
            {
                xel.Add(new XElement(ns + "name", pm.Label.ToString()));
            }
            // X and Y are written with the invariant culture and separated by a comma, which is
            // how the reader splits them.
            XElement pnt = new XElement(ns + "coordinates", string.Format(CultureInfo.InvariantCulture, "{0},{1}", pm.GeoPoint.X, pm.GeoPoint.Y));
            XElement pt = new XElement(ns + "Point");
            pt.Add(pnt);
            xel.Add(pt);

            //styles
            SaveStyles(pm, xel, ns);
            return xel;
        }

        static XElement SavePolygon(C1VectorPolygon vp, XNamespace ns)
        {
            XElement xel = new XElement(ns + "Placemark");
            xel.Add(CreatePolygon(vp.Points, ns));
            SaveStyles(vp, xel, ns);
            return xel;
        }

        static XElement SavePolyline(C1VectorPolyline vp, XNamespace ns)
        {
            XElement xel = new XElement(ns + "Placemark");
            xel.Add(CreatePolyline(vp.Points, ns));
            SaveStyles(vp, xel, ns);
            return xel;
        }

        /// <summary>
        /// Only SolidColorBrush colors are exported. A LineStyle is written when there is a solid
        /// stroke or a positive thickness, so a width can appear without a color; the reader does
        /// not read that width back.
        /// </summary>
        static void SaveStyles(C1VectorItemBase vect, XElement xel, XNamespace ns)
        {
            var style = new XElement(ns + "Style");
            // fill -> poly color
            var fill = vect.Fill as SolidColorBrush;
            if (fill != null)
                style.Add(new XElement(ns + "PolyStyle", new XElement(ns + "color", ColorToString(fill.Color))));
            // stroke -> line color
            var line = vect.Stroke as SolidColorBrush;
            var thick = vect.StrokeThickness;
            if (line != null || thick > 0)
            {
                XElement xe = new XElement(ns + "LineStyle");
                if (line != null)
                    xe.Add(new XElement(ns + "color", ColorToString(line.Color)));
                if (thick > 0)
                    xe.Add(new XElement(ns + "width", thick.ToString(CultureInfo.InvariantCulture)));
                style.Add(xe);
            }
            // The Style element is added only when it received a PolyStyle or LineStyle child.
            if (!style.IsEmpty)
                xel.Add(style);
        }

        static string ColorToString(Windows.UI.Color clr)
        {
            // Packs the color as aabbggrr to match GetColor. Example: opaque red gives 0xFF0000FF;
            // the int is negative, and "x" formats its two's complement as "ff0000ff". Leading
            // zeros are not padded, e.g. A=0, R=255 gives "ff", which the reader parses back to
            // the same value.
            int n = (clr.A << 24) + (clr.B << 16) + (clr.G << 8) + clr.R;
            return n.ToString("x", CultureInfo.InvariantCulture);
        }

        static XElement CreatePolyline(PointCollection pts, XNamespace ns)
        {
            return new XElement(ns + "LineString", CreateCoordinates(pts, ns));
        }

        /// <summary>
        /// Writes only an outer boundary, which is the only ring the reader reads back.
        /// </summary>
        static XElement CreatePolygon(IEnumerable<Point> pts, XNamespace ns)
        {
            XElement xpol = new XElement(ns + "Polygon");
            xpol.Add(
                new XElement(ns + "outerBoundaryIs",
                    new XElement(ns + "LinearRing", CreateCoordinates(pts, ns))
                    )
                );
            return xpol;
        }

        /// <summary>
        /// Each point becomes "x,y,0 " with invariant formatting, e.g. (1.5, 2) gives "1.5,2,0 ";
        /// the trailing space is dropped by the reader's whitespace split.
        /// </summary>
        static XElement CreateCoordinates(IEnumerable<Point> pts, XNamespace ns)
        {
            var sb = new System.Text.StringBuilder();
            foreach (var pt in pts)
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},0 ", pt.X, pt.Y);
            return new XElement(ns + "coordinates", sb.ToString());
        }
    }

    /// <summary>
    /// Reads KMZ file.
    /// </summary>
    public static class KmzReader
    {
        /// <summary>
        /// Reads KMZ from a stream.
        /// </summary>
        /// <param name="stream">The memory stream represents a KMZ file or stream.</param>
        /// <returns>Returns a list of vector items.</returns>
        public static List<C1VectorItemBase> Read(Stream stream)
        {
            // Unlike KmlReader.Read(Stream), the stream is opened as a zip without probing. The
            // first entry ending in .kml is parsed and returned; if no such entry exists the
            // result is null.
            using(var zipFile = new C1ZipFile(stream))
            {
                foreach (var entry in zipFile.Entries)
                {
                    if(entry.FileName.EndsWith(".kml", StringComparison.OrdinalIgnoreCase))
                    {
                        using(var fileStream = entry.OpenReader())
                        {
                            return KmlReader.Read(fileStream);
                        }
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Parses a whole dBase table held in memory as soon as it is constructed; Attributes then
    /// holds one dictionary per record, in file order.
    /// </summary>
    class DBaseReader
    {
        private byte[] _dbfContent;
        private List<FieldDescriptor> _fields;
        private List<C1ShapeAttributes> _attributes;
        private int _currentIndex;

        public DBaseReader(byte[] dbfContent)
        {
            // Registering the code pages provider lets Encoding.GetEncoding return legacy code
            // pages such as Shift-JIS or cp866 that are not otherwise available.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            _dbfContent = dbfContent;

            if (_fields == null)
            {
                _fields = new List<FieldDescriptor>();
            }

            if (_attributes == null)
            {
                _attributes = new List<C1ShapeAttributes>();
            }

            // Order matters: ReadFieldsInfo fills _fields and sets _currentIndex, both of which
            // ReadRecords relies on.
            ReadFieldsInfo();
            ReadRecords();
        }

        public List<C1ShapeAttributes> Attributes
        {
            get
            {
                return _attributes;
            }
        }

        /// <summary>
        /// Field descriptors follow the 32-byte header, 32 bytes each, until a 0x0D terminator or
        /// until another full descriptor would not fit. Example: two fields occupy bytes 32 and 64,
        /// the terminator sits at 96, and records start at 97.
        /// </summary>
        private void ReadFieldsInfo()
        {
            int start = 32;

            while (start + FieldDescriptor.FieldDescriptorLength <= _dbfContent.Length && _dbfContent[start] != 0x0D)
            {
                byte[] content = ShapeUtil.GetBytes(_dbfContent, start, 32);
                FieldDescriptor field = new FieldDescriptor(content);
                field.Parse();
                start += 32;
                _fields.Add(field);
            }
            _currentIndex = start + 1;
        }

        /// <summary>
        /// Records are read from the position after the terminator. The loop stops at the header's
        /// record count, at a non-positive record length, or when the next record would run past
        /// the end of the data.
        /// </summary>
        private void ReadRecords()
        {
            FileHeader header = new FileHeader(_dbfContent);
            var encoding = GetEncoding(header.CodePageMark);
            int start = _currentIndex;
            for (int i = 0; i < header.RecordNumber && header.RecordLength > 0 && start + header.RecordLength <= _dbfContent.Length; i++)
            {
                byte[] record = ShapeUtil.GetBytes(_dbfContent, start, header.RecordLength);
                _attributes.Add(GetRecord(record, encoding));
                start += header.RecordLength;
            }
        }

        /// <summary>
        /// Gets the text encoding that matches the code page mark of the file.
        /// </summary>
        /// <param name="codePage"></param>
        /// <returns></returns>
        private System.Text.Encoding GetEncoding(int codePage)
        {
            Encoding encoding = Encoding.UTF8;
            switch (codePage)
            {
                case 0x13:
                    encoding = Encoding.GetEncoding("Shift-JIS");
                    break;
                case 0x26:
                    encoding = Encoding.GetEncoding("cp866");
                    break;
                case 0x4D:
                    encoding = Encoding.GetEncoding("gb2312");
                    break;
                case 0x4E:
                    encoding = Encoding.GetEncoding("ks_c_5601-1987");
                    break;
                case 0x4F:
                    encoding = Encoding.GetEncoding("big5");
                    break;
                case 0x59:
                    encoding = Encoding.GetEncoding("iso-8859-1");
                    break;
                case 0xCA:
                    encoding = Encoding.GetEncoding("iso-8859-9");
                    break;
                case 0xCB:
                    encoding = Encoding.GetEncoding("iso-8859-7");
                    break;
            }
            return encoding;
        }

        /// <summary>
        /// Byte 0 of each record is the dBase deletion flag, so field data starts at 1 and fields
        /// are laid out back to back by FieldLength. Example: lengths 10 and 5 read bytes 1–10 and
        /// 11–15. A field that would overrun the record ends the parse of that record.
        /// </summary>
        private C1ShapeAttributes GetRecord(byte[] record, Encoding encoding)
        {
            int start = 1;
            C1ShapeAttributes attributes = new C1ShapeAttributes();
            foreach (var field in _fields)
            {
                if (start + field.FieldLength > record.Length)
                    break;
                var data = encoding.GetString(record, start, field.FieldLength);
                var value = GetValue(data, field.FieldType);
                // Dictionary.Add throws if two fields share a name.
                attributes.Add(field.FieldName, value);
                start = start + field.FieldLength;
            }
            return attributes;
        }

        /// <summary>
        /// Converts the raw text by the dBase field type letter. Type N becomes a decimal when the
        /// text contains '.', otherwise an int. Example: "  12.50" goes to SafeToDecimal and "
        /// 42" to SafeToInt. Unlisted types return the string unchanged, padding included.
        /// </summary>
        private object GetValue(string data, byte fieldType)
        {
            switch ((char)fieldType)
            {
                case 'C':
                    return ShapeUtil.SafeToString(data);
                case 'N':
                    if (data != null)
                    {
                        return (data.IndexOf(@".") > -1) ? (object)ShapeUtil.SafeToDecimal(data) : ShapeUtil.SafeToInt(data);
                    }
                    return 0;
                case 'F':
                case 'Y':
                    return ShapeUtil.SafeToFloat(data);
                case 'O':
                    return ShapeUtil.SafeToDouble(data);
                case 'I':
                    return ShapeUtil.SafeToInt(data);
                case 'D':
                case 'T':
                    return ShapeUtil.SafeToDateTime(data);
                case 'L':
                    return ShapeUtil.SafeToLogical(data);
            }
            return data;
        }
    }

    /// <summary>
    /// Holds one raw 32-byte field descriptor; its properties are empty until Parse is called.
    /// </summary>
    class FieldDescriptor
    {
        private byte[] _content;
        public const int FieldDescriptorLength = 32;

        public FieldDescriptor(byte[] content)
        {
            _content = content;
        }

        /// <summary>
        /// Leaves the raw content null, so only instances made with the byte constructor can be
        /// parsed.
        /// </summary>
        public FieldDescriptor(){}

        public string FieldName { get; set; }

        public byte FieldType { get; set; }

        public int FieldDisplacement { get; set; }

        public byte FieldLength { get; set; }

        public byte FieldNumber { get; set; }

        public byte FieldFlag { get; set; }

        public int NextAutoincrement { get; set; }

        public byte StepAutoincrement { get; set; }

        public byte[] Reserved { get; set; }

        /// <summary>
        /// Layout: name in bytes 0–10 (NUL padding removed), type at 11, displacement 12–15, length
        /// 16, number 17, flag 18, autoincrement 19–22, step 23, reserved 24–31. The content must
        /// be at least 32 bytes.
        /// </summary>
        public void Parse()
        {
            FieldName = Encoding.UTF8.GetString(_content, 0, 11).Replace("\0", string.Empty);
            FieldType = _content[11];
            FieldDisplacement = BitConverter.ToInt32(_content, 12);
            FieldLength = _content[16];
            FieldNumber = _content[17];
            FieldFlag = _content[18];
            NextAutoincrement = BitConverter.ToInt32(_content, 19);
            StepAutoincrement = _content[23];
            Reserved = new byte[8];
            for (int i = 24; i <= 31; i++)
            {
                Reserved[i - 24] = _content[i];
            }
        }
    }

    /// <summary>
    /// Represents the header for DBF file.
    /// </summary>
    public class FileHeader
    {
        byte[] _content;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileHeader"/> class.
        /// </summary>
        /// <param name="content">Raw content in bytes.</param>
        public FileHeader(byte[] content)
        {
            // The header is decoded immediately; null or empty content leaves every value at its
            // default, so RecordNumber stays 0 and no records are read.
            _content = content;
            Read();
        }

        /// <summary>
        /// Gets the type of file.
        /// </summary>
        public byte FileType { get; set; }

        /// <summary>
        /// Gets the data of last update.
        /// </summary>
        public byte[] UpdateDate { get; set; }

        /// <summary>
        /// Gets Number of records in shape.
        /// </summary>
        public int RecordNumber { get; set; }

        /// <summary>
        /// Gets the position of first records.
        /// </summary>
        public Int16 RecordPosition { get; set; }

        /// <summary>
        /// Length of each record.
        /// </summary>
        public Int16 RecordLength { get; set; }

        /// <summary>
        /// Byte 29 of the header; DBaseReader passes it to GetEncoding to choose the text encoding
        /// for records.
        /// </summary>
        public byte CodePageMark { get; set; }

        private void Read()
        {
            if (_content == null || _content.Length == 0)
            {
                return;
            }
            // Offsets: file type at 0, record count at 4, header length at 8, record length at 10
            // and code page mark at 29, so non-empty content must be at least 30 bytes.
            FileType = _content[0];
            RecordNumber = BitConverter.ToInt32(_content, 4);
            RecordPosition = BitConverter.ToInt16(_content, 8);
            RecordLength = BitConverter.ToInt16(_content, 10);
            CodePageMark = _content[29];
        }
    }

    /// <summary>
    /// Container for storing the record in the shape file.
    /// </summary>
    public class C1ShapeAttributes : Dictionary<string, object>
    {
        /// <summary>
        /// Returns null for an unknown field instead of throwing as the indexer does, so a missing
        /// field and a null value look the same.
        /// </summary>
        public object GetValue(string fieldName)
        {
            if (ContainsKey(fieldName))
            {
                return this[fieldName];
            }
            return null;
        }
    }

    /// <summary>
    /// Bounding box of a shape; SetValue expects at least four values, in the order MinX, MinY,
    /// MaxX, MaxY.
    /// </summary>
    class ShapeBox
    {
        public double MinX;
        public double MinY;
        public double MaxX;
        public double MaxY;

        public void SetValue(double[] values)
        {
            MinX = values[0];
            MinY = values[1];
            MaxX = values[2];
            MaxY = values[3];
        }
    }

    /// <summary>
    /// Base for shapefile records: Read turns the parsed record into vector items, and GetPoints
    /// slices a range of a point list.
    /// </summary>
    abstract class ShapeElement
    {
        public abstract List<C1VectorItemBase> Read();

        public abstract PointCollection GetPoints(List<Windows.Foundation.Point> points, int start, int end);
    }

    /// <summary>
    /// Parts holds the start index of each part within Points; each part runs up to the next part's
    /// start, and the last one to the end of Points.
    /// </summary>
    class ShapePolyline : ShapeElement
    {
        public ShapeBox Box;
        public int NumParts;
        public int NumPoints;
        public List<int> Parts;
        public List<Windows.Foundation.Point> Points;

        public ShapePolyline()
        {
            Box = new ShapeBox();
            Parts = new List<int>();
            Points = new List<Point>();
        }

        /// <summary>
        /// One polyline per part. Example: Parts [0, 3] with 5 points gives points 0–2 and 3–4.
        /// NumParts and NumPoints are not consulted; only the list sizes are used.
        /// </summary>
        public override List<C1VectorItemBase> Read()
        {
            List<C1VectorItemBase> vectors = new List<C1VectorItemBase>();

            int j = 0, n = 0;
            foreach (var next in Parts)
            {
                if (j + 1 < Parts.Count)
                {
                    n = Parts[j + 1];
                }
                else
                {
                    n = Points.Count;
                }
                var polyline = new C1VectorPolyline();
                polyline.Points = GetPoints(Points, next, n);
                vectors.Add(polyline);
                j++;
            }

            return vectors;
        }

        /// <summary>
        /// Copies the points at indices start up to end, exclusive; negative indices are skipped
        /// and end is clipped to the list size, so start &gt;= end gives an empty collection.
        /// </summary>
        public override PointCollection GetPoints(List<Point> points, int start, int end)
        {
            var result = new PointCollection();
            for (int j = start; j < points.Count && j < end; j++)
            {
                if (j >= 0)
                {
                    result.Add(points[j]);
                }
            }
            return result;
        }
    }
}
