/*
 * Turns KML text, either plain or as the first ".kml" entry of a zip archive, into
 * GeoGeometryRecord objects. Read picks the source stream and reads it whole. ReadImpl builds
 * three lookups from the Document element: the element names treated as placemarks, a style table
 * keyed by id (StyleMap ids point to a paired style), and the typed simple-field list.
 * ReadPlacemarks then visits every matching element. For each one it fills attribute data through
 * GetRecordData and ApplyStyle, and groups the geometries that TryReadGeometries finds into at
 * most one record per geometry kind. All numbers are parsed with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using C1.Zip;
using System.Xml.Linq;
using System.Globalization;

namespace C1.FlexMap
{
    /// <summary>
    /// KML data reader for parsing KML file to GeoGeometry records.
    /// </summary>
    public static class KmlReader
    {
        /// <summary>
        /// Types a SimpleField's "type" attribute can name. ConvertDataType(string) maps the text
        /// onto this enum, ConvertDataType(KmlDataType) maps it onto a record field type, and
        /// ParseSimpleFieldValue converts values with it.
        /// </summary>
        private enum KmlDataType:int
        {
            /// <summary>
            /// Members are only compared by name in switch statements, so their numeric values are
            /// not relied on.
            /// </summary>
            Uint = 0, Short, Ushort, Float, Double, Bool, String,
            Wstring, SharedString, SharedWstring, Vec2f, Vec3d, Icon, Int
        }

        /// <summary>
        /// Pairs a field name with its declared type. The name is also the child element that
        /// GetRecordData looks up under each placemark.
        /// </summary>
        private class KmlSimpleField
        {
            public KmlSimpleField(string name, KmlDataType type)
            {
                this.Name = name;
                this.Type = type;
            }
            public string Name { get; private set; }
            public KmlDataType Type { get; private set; }
        }

        /// <summary>
        /// Name of simple field which stores Placemark name.
        /// </summary>
        public const string ItemName = "name";

        /// <summary>
        /// Name of the field, which stores the fill color of geometry.
        /// </summary>
        public const string StyleFillColor = "style-fillcolor";

        /// <summary>
        /// Name of the field, which stores the stroke color of geometry.
        /// </summary>
        public const string StyleStrokeColor = "style-strokecolor";

        /// <summary>
        /// Reads KML data from specified stream and returns a GeoGeometry records.
        /// </summary>
        /// <param name="stream">The stream storing KML data.</param>
        /// <returns></returns>
        public static IEnumerable<GeoGeometryRecord> Read(Stream stream)
        {
            // The zip check runs only on seekable streams. If no entry ends in ".kml", the archive
            // stream itself is passed on and read as text.
            if (stream.CanSeek && C1ZipFile.IsZipFile(stream))
            {
                var zipFile = new C1ZipFile(stream);
                foreach (var entry in zipFile.Entries)
                {
                    // The match ignores case, so "Doc.KML" counts, and the first such entry wins
                    // because of the break.
                    if (entry.FileName.EndsWith(".kml", StringComparison.OrdinalIgnoreCase))
                    {
                        stream = entry.OpenReader();
                        break;
                    }
                }
            }

            // Disposing the reader also closes the stream it wraps. ReadImpl returns a filled List
            // rather than a lazy sequence, so every record is built before that happens.
            using (var sr = new StreamReader(stream))
            {
                return ReadImpl(sr.ReadToEnd());
            }
        }

        private static List<GeoGeometryRecord> ReadImpl(string s)
        {
            // XElement.Parse throws on malformed XML. Every later lookup uses the root's default
            // namespace, which is empty when the root declares none.
            var element = XElement.Parse(s);
            var ns = element.GetDefaultNamespace();
            // A Schema whose parent is "Placemark" makes elements named after the schema's "name"
            // attribute count as placemarks too. The ItemName constant doubles as that attribute
            // name.
            var names = new List<XName> { ns + "Placemark" };
            // Elements() looks only at Document elements directly under the root; Schemas are then
            // searched at any depth below them.
            var parentSimpleDataNames = from schema in element.Elements(ns + "Document").Descendants(ns + "Schema")
                                        where (string)schema.Attribute("parent") == "Placemark"
                                        select (string)schema.Attribute(ItemName);
            foreach (var parentSimpleDataName in parentSimpleDataNames)
            {
                names.Add(ns + parentSimpleDataName);
            }

            // Dictionary.Add throws when two Style elements share an id. A Style without an id is
            // not stored and cannot be referenced.
            var styles = new Dictionary<string, XElement>();
            var styleElements = element.Elements(ns + "Document").Descendants(ns + "Style");
            foreach (var styleElement in styleElements)
            {
                var styleId = styleElement.Attribute("id");
                if (styleId != null)
                {
                    styles.Add(styleId.Value, styleElement);
                }
            }

            // This runs after the style table is complete because each StyleMap resolves to an
            // entry already in it. A StyleMap pointing at another StyleMap resolves only if that
            // one appeared earlier in document order.
            var styleMapElements = element.Elements(ns + "Document").Descendants(ns + "StyleMap");
            foreach (var styleMapElement in styleMapElements)
            {
                var styleMapId = styleMapElement.Attribute("id");
                if (styleMapId != null && !string.IsNullOrEmpty(styleMapId.Value))
                {
                    // Only the first Pair that has a styleUrl is used, because of the break, even
                    // when its target is not found. For example, StyleMap id="m1" whose first Pair
                    // has "#s1" makes styles["m1"] refer to the same element as styles["s1"].
                    foreach (var pairElement in styleMapElement.Descendants(ns + "Pair"))
                    {
                        var styleUrlElement = pairElement.Element(ns + "styleUrl");
                        if (styleUrlElement != null)
                        {
                            // TrimStart drops every leading '#', so "#s1" and "##s1" both look up
                            // "s1".
                            var styleUrl = styleUrlElement.Value.TrimStart('#');
                            XElement styleElement;
                            if (styles.TryGetValue(styleUrl, out styleElement))
                            {
                                // The indexer overwrites any Style already registered under the
                                // StyleMap's id, where Add would throw.
                                styles[styleMapId.Value] = styleElement;
                            }
                            break;
                        }
                    }
                }
            }

            // "name" is listed first so a placemark's name child is read even when no Schema
            // declares it.
            var simpleFields = new List<KmlSimpleField> { 
                new KmlSimpleField(ItemName, KmlDataType.String) //The item name is aways stored as string
            };

            // SimpleFields are taken from every Schema under Document, whatever its parent
            // attribute. Each one needs a name attribute, because .Value on a missing attribute
            // throws.
            var fields = element.Elements(ns + "Document")
                                .Descendants(ns + "Schema")
                                .Descendants(ns + "SimpleField");
            foreach (var item in fields)
            {
                var name = item.Attribute(ItemName).Value;
                var type = item.Attribute("type");
                // A missing type attribute gives String, and ConvertDataType also falls back to
                // String for type text it does not know.
                var datatype = type == null ? KmlDataType.String : ConvertDataType(type.Value);
                simpleFields.Add(new KmlSimpleField(name, datatype));
            }

            var records = new List<GeoGeometryRecord>();
            ReadPlacemarks(element, records, names.ToArray(), simpleFields, styles);
            return records;
        }

        /// <summary>
        /// Values are read from direct children of the placemark that are named like the fields.
        /// Styles are applied after the values: first the shared style from styleUrl, then any
        /// inline Style. Inline colors therefore overwrite shared ones key by key, and keys the
        /// inline style lacks keep their shared value.
        /// </summary>
        private static GeoGeometryRecordData GetRecordData(XElement place, IEnumerable<KmlSimpleField> simpleFields, Dictionary<string, XElement> styles)
        {
            GeoGeometryRecordData recordData = new GeoGeometryRecordData();

            var ns = place.GetDefaultNamespace();

            //Read SimpleField
            foreach (var field in simpleFields)
            {
                // Element() returns only the first direct child with that name, so a repeated
                // child contributes just its first value.
                var simpleData = place.Element(ns + field.Name);
                if (simpleData != null)
                {
                    var value = ParseSimpleFieldValue(simpleData.Value, field.Type);
                    // The stored value is either the converted type or the raw text when
                    // conversion failed (see ParseSimpleFieldValue).
                    recordData[field.Name] = value;
                }
            }

            //Read Style 
            XElement styleElement = null;
            var styleUrlElement = place.Element(ns + "styleUrl");
            if (styleUrlElement != null)
            {
                var styleUrl = styleUrlElement.Value;
                // Only local "#id" references are resolved. A value like "other.kml#id" or a plain
                // URL leaves the record without a shared style.
                if (styleUrl.StartsWith("#"))
                {
                    styleUrl = styleUrl.Substring(1);
                    if (styles.ContainsKey(styleUrl))
                    {
                        styleElement = styles[styleUrl];
                        if (styleElement != null)
                            ApplyStyle(ns, recordData, styleElement);
                    }
                }
            }

            // Applied second on purpose, so the placemark's own Style takes precedence over the
            // shared one.
            styleElement = place.Element(ns + "Style");
            if (styleElement != null)
                ApplyStyle(ns, recordData, styleElement);

            return recordData;
        }

        /// <summary>
        /// Writes a key only when a non-empty color is found, so a later style lacking PolyStyle or
        /// LineStyle leaves the earlier color in place. Colors are stored as the raw text of the
        /// color element, without conversion.
        /// </summary>
        private static void ApplyStyle(XNamespace ns, GeoGeometryRecordData data, XElement style)
        {
            //Add fill color
            var polyStyle = style.Element(ns + "PolyStyle");
            if(polyStyle != null)
            {
                var fillColor = GetColor(polyStyle);
                if(fillColor != null)
                    data[StyleFillColor] = fillColor;
            }

            //Add stroke color
            var lineStyle = style.Element(ns + "LineStyle");
            if (lineStyle != null)
            {
                var strokeColor = GetColor(lineStyle);
                if(strokeColor != null)
                    data[StyleStrokeColor] = strokeColor;
            }
        }

        /// <summary>
        /// Returns null for a missing or empty color element, which tells ApplyStyle to skip that
        /// key.
        /// </summary>
        private static string GetColor(XElement pe)
        {
            var ns = pe.GetDefaultNamespace();
            var colorElement = pe.Element(ns + "color");
            if (colorElement != null)
            {
                var color = colorElement.Value;
                if (!string.IsNullOrEmpty(color))
                    return color;
            }
            return null;
        }

        /// <summary>
        /// DescendantsAndSelf matches placemarks at any depth, including ones inside nested
        /// folders, and the root itself. Names are compared as full XNames, namespace included.
        /// </summary>
        private static void ReadPlacemarks(XElement xdoc, List<GeoGeometryRecord> geometryRecords, XName[] names,
            List<KmlSimpleField> simpleFields, Dictionary<string, XElement> styles)
        {
            var ns = xdoc.GetDefaultNamespace();
            var places = from place in xdoc.DescendantsAndSelf()
                         where names.Contains(place.Name)
                         select place;

            // Built once and assigned to every record's data, so all records share the same field
            // list instance.
            IList<IGeoGeometryRecordField> recordFields = GetRecordFields(simpleFields);

            foreach (var place in places)
            {
                GeoGeometryRecordData recordData = GetRecordData(place, simpleFields, styles);
                recordData.Fields = recordFields;

                //Add name value
                XElement name = place.Element(ns + ItemName);
                if (name != null)
                {
                    recordData[ItemName] = name.Value;
                }

                // geometries is a lazy sequence, so each OfType pass below reads the placemark's
                // XML again.
                var geometries = TryReadGeometries(place, ns);
                // A placemark yields one record per geometry kind, up to three, all sharing one
                // recordData. For example, two Polygons and one Point inside a MultiGeometry give
                // a GeoMultiPolygon record and a GeoPoint record. A placemark with no geometry
                // adds nothing.
                var polygons = geometries.OfType<GeoPolygon>().ToArray();
                if (polygons.Length > 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(new GeoMultiPolygon(polygons), recordData));
                }
                else if (polygons.Length == 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(polygons[0], recordData));
                }

                var lineStrings = geometries.OfType<GeoLineString>().ToArray();
                if (lineStrings.Length > 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(new GeoMultiLineString(lineStrings), recordData));
                }
                else if (lineStrings.Length == 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(lineStrings[0], recordData));
                }

                // OfType skips nulls, so Points that GetPoint could not parse are dropped here.
                var points = geometries.OfType<GeoPoint>().ToArray();
                if (points.Length > 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(new GeoMultiPoint(points), recordData));
                }
                else if (points.Length == 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(points[0], recordData));
                }
            }
        }

        /// <summary>
        /// The three fixed string fields (name, fill color, stroke color) are always listed, even
        /// when no placemark carries a color.
        /// </summary>
        private static IList<IGeoGeometryRecordField> GetRecordFields(List<KmlSimpleField> simpleFields)
        {
            List<IGeoGeometryRecordField> recordFields = new List<IGeoGeometryRecordField>
            {
                new GeoGeometryRecordField(ItemName, GeoGeometryRecordFieldType.String),
                new GeoGeometryRecordField(StyleFillColor, GeoGeometryRecordFieldType.String),
                new GeoGeometryRecordField(StyleStrokeColor, GeoGeometryRecordFieldType.String)
            };
            // Schema fields follow the three fixed ones. A field called "name" is left out here,
            // since the fixed list already holds it.
            recordFields.AddRange(
                simpleFields.Where(f => f.Name != ItemName).Select(f =>
                    (IGeoGeometryRecordField)new GeoGeometryRecordField(f.Name, ConvertDataType(f.Type))));
            return recordFields;
        }

        /// <summary>
        /// Uint maps to Long because its range does not fit an Integer. Vector types map to their
        /// element's precision, and the string-like types and Icon fall to String.
        /// </summary>
        private static GeoGeometryRecordFieldType ConvertDataType(KmlDataType type)
        {
            switch (type)
            {
                case KmlDataType.Uint:
                    return GeoGeometryRecordFieldType.Long;
                case KmlDataType.Int:
                case KmlDataType.Short:
                case KmlDataType.Ushort:
                    return GeoGeometryRecordFieldType.Integer;
                case KmlDataType.Float:
                case KmlDataType.Vec2f:
                    return GeoGeometryRecordFieldType.Float;
                case KmlDataType.Double:
                case KmlDataType.Vec3d:
                    return GeoGeometryRecordFieldType.Double;
                case KmlDataType.Bool:
                    return GeoGeometryRecordFieldType.Boolean;
                default:
                    return GeoGeometryRecordFieldType.String;
            }
        }

        /// <summary>
        /// Collects points, then line strings, then polygons, then the contents of MultiGeometry
        /// children. Only direct children are examined at each level; nesting is handled by
        /// recursion through TryReadMultiGeomeries.
        /// </summary>
        private static IEnumerable<GeoGeometry> TryReadGeometries(XElement place, XNamespace ns)
        {
            foreach (GeoGeometry point in KmlReader.TryReadPoints(place, ns))
                yield return point;

            foreach (GeoGeometry lineString in KmlReader.TryReadLineStrings(place, ns))
                yield return lineString;

            foreach (GeoGeometry polygon in KmlReader.TryReadPolygons(place, ns))
                yield return polygon;

            foreach (GeoGeometry geom in KmlReader.TryReadMultiGeomeries(place, ns))
                yield return geom;
        }

        /// <summary>
        /// May yield null when a Point has no coordinates or they do not parse; ReadPlacemarks
        /// filters those out.
        /// </summary>
        private static IEnumerable<GeoGeometry> TryReadPoints(XElement place, XNamespace ns)
        {
            foreach (var element in place.Elements(ns + "Point"))
            {
                yield return GetPoint(element);
            }
        }

        private static IEnumerable<GeoGeometry> TryReadLineStrings(XElement place, XNamespace ns)
        {
            foreach (var element in place.Elements(ns + "LineString"))
            {
                var points = GetPoints(element);
                // A LineString is skipped only when GetPoints returns null. Coordinate text with
                // no parsable tuple still yields a GeoLineString with an empty point list.
                if (points == null)
                    continue;

                yield return new GeoLineString(points);
            }
        }

        private static IEnumerable<GeoGeometry> TryReadPolygons(XElement place, XNamespace ns)
        {
            foreach (var element in place.Elements(ns + "Polygon"))
            {
                yield return GetPolygon(element);
            }
        }

        private static IEnumerable<GeoGeometry> TryReadMultiGeomeries(XElement place, XNamespace ns)
        {
            foreach (var element in place.Elements(ns + "MultiGeometry"))
            {
                foreach (GeoGeometry geom in KmlReader.TryReadGeometries(element, ns))
                    yield return geom;
            }
        }

        /// <summary>
        /// Rings go into the list with the outer ring first, then inner rings in document order.
        /// When the outer ring is missing or has no coordinates, the first ring in the list is an
        /// inner one, and a Polygon with no usable rings still becomes a GeoPolygon with an empty
        /// list.
        /// </summary>
        private static GeoPolygon GetPolygon(XElement element)
        {
            List<GeoLinearRing> coords = new List<GeoLinearRing>();
            var ns = element.GetDefaultNamespace();
            var outerBoundaryIs = element.Element(ns + "outerBoundaryIs");
            if (outerBoundaryIs != null)
            {
                var linearRing = outerBoundaryIs.Element(ns + "LinearRing");
                if (linearRing != null)
                {
                    var points = GetPoints(linearRing);
                    if (points != null)
                    {
                        coords.Add(new GeoLinearRing(points));
                    }
                }
            }

            foreach (var innerBoundaryIs in element.Elements(ns + "innerBoundaryIs"))
            {
                var linearRings = innerBoundaryIs.Elements(ns + "LinearRing");
                foreach (var item in linearRings)
                {
                    var points = GetPoints(item);
                    if (points != null)
                    {
                        coords.Add(new GeoLinearRing(points));
                    }
                }
            }
            return new GeoPolygon(coords);
        }

        private static KmlDataType ConvertDataType(string typeString)
        {
            // Matching trims and upper-cases the text first, so " double " gives Double. Unknown
            // text gives String.
            switch (typeString.Trim().ToUpper())
            {
                case "INT":
                    return KmlDataType.Int;
                case "UINT":
                    return KmlDataType.Uint;
                case "SHORT":
                    return KmlDataType.Short;
                case "USHORT":
                    return KmlDataType.Ushort;
                case "FLOAT":
                    return KmlDataType.Float;
                case "DOUBLE":
                    return KmlDataType.Double;
                case "BOOL":
                    return KmlDataType.Bool;
                case "STRING":
                    return KmlDataType.String;
                case "WSTRING":
                    return KmlDataType.Wstring;
                case "SHAREDSTRING":
                    return KmlDataType.SharedString;
                case "SHAREDWSTRING":
                    return KmlDataType.SharedWstring;
                case "VEC2F":
                    return KmlDataType.Vec2f;
                case "VEC3D":
                    return KmlDataType.Vec3d;
                case "ICON":
                    return KmlDataType.Icon;
                default:
                    return KmlDataType.String;
            }
        }

        /// <summary>
        /// Any conversion failure, such as a format error or overflow, returns the raw text. A
        /// field's runtime value can therefore differ from its declared type: with type "bool",
        /// content "1" makes Convert.ToBoolean throw, so the string "1" is stored.
        /// </summary>
        private static object ParseSimpleFieldValue(string content, KmlDataType type)
        {
            try
            {
                switch (type)
                {
                    case KmlDataType.Int:
                        return Convert.ToInt32(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Uint:
                        return Convert.ToUInt32(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Short:
                        return Convert.ToInt16(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Ushort:
                        return Convert.ToUInt16(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Float:
                    case KmlDataType.Vec2f:
                        return Convert.ToSingle(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Double:
                    case KmlDataType.Vec3d:
                        return Convert.ToDouble(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Bool:
                        return Convert.ToBoolean(content, CultureInfo.InvariantCulture);
                    case KmlDataType.String:
                    case KmlDataType.Wstring:
                    case KmlDataType.SharedString:
                    case KmlDataType.SharedWstring:
                    case KmlDataType.Icon:
                        return content;
                    default:
                        return content;
                }
            }
            catch(Exception)
            {
                return content;
            }
        }

        /// <summary>
        /// A tuple is "x,y[,z]". A third value is kept only when it parses and is nonzero:
        /// "10.5,20.25,100" gives a 3D point, while "10.5,20.25,0" or "10.5,20.25,abc" gives the 2D
        /// point (10.5, 20.25).
        /// </summary>
        private static GeoPoint GetPointFromString(string pointStr)
        {
            if (string.IsNullOrEmpty(pointStr))
                return null;

            var ss = pointStr.Split(',');
            // Fewer than two comma-separated parts, as in "10.5", or a first or second part that
            // fails to parse, returns null.
            if (ss.Length >= 2)
            {
                double x, y; 
                if(double.TryParse(ss[0], NumberStyles.Number, CultureInfo.InvariantCulture, out x)
                    && double.TryParse(ss[1], NumberStyles.Number, CultureInfo.InvariantCulture, out y))
                {
                    if (ss.Length >= 3)
                    {
                        var z = 0.0;
                        if (double.TryParse(ss[2], NumberStyles.Number, CultureInfo.InvariantCulture, out z) && z!=0)
                        {
                            return new GeoPoint(x, y, z);
                        }
                    }
                    return new GeoPoint(x, y);
                }
            }
            return null;
        }

        private static GeoPoint GetPoint(XElement pe)
        {
            var ns = pe.GetDefaultNamespace();
            var coordinates = pe.Element(ns + "coordinates");
            if (coordinates != null)
            {
                return GetPointFromString(coordinates.Value);
            }
            return null;
        }

        /// <summary>
        /// Returns null only when the coordinates element is missing or empty; otherwise it returns
        /// a list, possibly empty.
        /// </summary>
        private static List<GeoPoint> GetPoints(XElement el)
        {
            var ns = el.GetDefaultNamespace();
            var coordinates = el.Element(ns + "coordinates");
            if (coordinates != null)
            {
                var coordinatesString = coordinates.Value;
                if (!string.IsNullOrEmpty(coordinatesString))
                {
                    // Splitting on whitespace with empties removed means each tuple must not
                    // contain spaces. "1, 2" splits into "1," and "2", and both fail
                    // GetPointFromString, so no point is added.
                    var coords = coordinatesString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    int n = coords.Length;


                    List<GeoPoint> points = new List<GeoPoint>();
                    for (int i = 0; i < n; ++i)
                    {
                        var pt = GetPointFromString(coords[i]);
                        if (pt != null)
                        {
                            points.Add(pt);
                        }
                    }
                    return points;
                }
            }
            return null;
        }
    }
}
