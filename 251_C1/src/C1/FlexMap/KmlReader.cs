/*
 * Reads geographic features from a KML document, or from the first `.kml` entry inside a zip
 * archive, and turns them into `GeoGeometryRecord` objects. `Read` loads the whole text and passes
 * it to `ParseKml`. `ParseKml` works out four things: which element names count as placemarks, a
 * table of styles keyed by id, and the schema fields. `ReadColumn` then walks every matching
 * element. For each one, `ReadItems` builds the attribute values and `ReadPlacemark` collects
 * point, line and polygon geometry, recursing into `MultiGeometry`. All record data objects share
 * one list of field definitions from `CreateFields`.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using C1.Zip;

namespace C1.FlexMap
{
  public static class KmlReader
  {
    public static IEnumerable<GeoGeometryRecord> Read( Stream stream )
    {
      // Zip detection is tried only on seekable streams; a non-seekable stream is always read as
      // plain KML text.
      if( stream.CanSeek && C1ZipFile.IsZipFile( stream ))
      {
        C1ZipFile zip = new C1ZipFile( stream );

        foreach( C1ZipEntry entry in zip.Entries )
        {
          // Only the first entry whose name ends in ".kml" (any case) is read; if none matches,
          // the original stream is read as text.
          if( entry.FileName.EndsWith( ".kml", StringComparison.OrdinalIgnoreCase ))
          {
            stream = entry.OpenReader();
            break;
          }
        }
      }

      // Disposing the reader also closes the stream it wraps. `ParseKml` returns a fully built
      // list, so nothing is read after this block ends.
      using( StreamReader sr = new StreamReader( stream ))
      {
        string kml = sr.ReadToEnd();

        return ParseKml( kml );
      }
    }

    private static List<GeoGeometryRecord> ParseKml( string kml )
    {
      // The root's default namespace is used to qualify every KML element name below. A document
      // without one uses the empty namespace.
      XElement doc = XElement.Parse( kml );
      XNamespace ns = doc.GetDefaultNamespace();
      List<XName> nodes1 = new List<XName>
      {
        ns + "Placemark"
      };

      // A `Schema` whose `parent` attribute is "Placemark" declares a custom element type. Its
      // `name` becomes an extra element name that `ReadColumn` treats exactly like a `Placemark`.
      nodes1.AddRange
        (
          from schema in doc.Elements( ns + "Document" ).Descendants( ns + "Schema" )
          where (string)schema.Attribute( "parent" ) == "Placemark"
          select ns + (string)schema.Attribute( "name" )
        );

      // Gather style and styleMaps, including only the styleMaps that point directly to a style
      Dictionary<string, XElement> styles = new Dictionary<string, XElement>();

      foreach( XElement style in doc.Elements( ns + "Document" ).Descendants( ns + "Style" ))
      {
        XAttribute a = style.Attribute( "id" );

        if( a != null )
        {
          // Ids are taken as written, without a leading '#'. Two `Style` elements with the same id
          // make `Add` throw.
          styles.Add( a.Value, style );
        }
      }

      foreach( XElement styleMap in doc.Elements( ns + "Document" ).Descendants( ns + "StyleMap" ))
      {
        XAttribute a = styleMap.Attribute( "id" );

        if( a != null && !string.IsNullOrEmpty( a.Value ))
        {
          // Only the first `Pair` that has a `styleUrl` is used. If that url names no known
          // `Style`, the `StyleMap` gets no entry. Because `Style` ids are all gathered first, a
          // `StyleMap` pointing at another `StyleMap` is only resolved if that one was added
          // earlier in this loop.
          foreach( XElement element in styleMap.Descendants( ns + "Pair" ))
          {
            XElement styleUrl = element.Element( ns + "styleUrl" );

            if( styleUrl != null )
            {
              XElement style;
              string id = styleUrl.Value.TrimStart( '#' );

              if( styles.TryGetValue( id, out style ))
              {
                // The StyleMap id is aliased to the same `Style` element, so a placemark's
                // styleUrl resolves the same way whether it names a `Style` or a `StyleMap`; an
                // existing entry with this id is overwritten.
                styles[ a.Value ] = style;
              }

              break;
            }
          }
        }
      }

      // "name" is always the first field, so `ReadItems` reads a placemark's name even when no
      // schema is present.
      List<SchemaField> fields = new List<SchemaField>
      {
        new SchemaField( ItemName, SchemaFieldType.Text )
      };

      foreach( XElement simpField in doc.Elements( ns + "Document" ).Descendants( ns + "Schema" ).Descendants( ns + "SimpleField" ))
      {
        string name = simpField.Attribute( "name" ).Value;
        XAttribute a = simpField.Attribute( "type" );
        // A missing `type` attribute means text. For example, type="uint" maps to `UInt`, which
        // `CreateFields` later declares as a Long column.
        SchemaFieldType type = a != null ? ReaderType( a.Value ) : SchemaFieldType.Text;

        fields.Add( new SchemaField( name, type ));
      }

      List<GeoGeometryRecord> recs = new List<GeoGeometryRecord>();

      ReadColumn( doc, recs, nodes1.ToArray(), fields, styles );

      return recs;
    }

    /// <summary>
    /// Builds one placemark's values. Schema fields come first, converted by their declared type.
    /// Then the colors of the style named by `styleUrl` are added, and then the colors of an inline
    /// `Style`, which overwrite the referenced ones.
    /// </summary>
    private static GeoRecordData ReadItems
      (
        XElement place,
        IEnumerable<SchemaField> fields,
        Dictionary<string, XElement> styles
      )
    {
      GeoRecordData props = new GeoRecordData();
      XNamespace ns = place.GetDefaultNamespace();

      foreach( SchemaField field in fields )
      {
        // A field with no matching child element is simply absent from the record data rather than
        // set to null.
        XElement eleName = place.Element( ns + field.Name );

        if( eleName != null )
        {
          object val = Convert( eleName.Value, field.Type );

          props[ field.Name ] = val;
        }
      }

      XElement eleStyleUrl = place.Element( ns + "styleUrl" );

      if( eleStyleUrl != null )
      {
        string styleRef = eleStyleUrl.Value;

        // Only local references ("#id") are resolved; a url without '#' leaves the placemark
        // without style colors.
        if( styleRef.StartsWith( "#" ))
        {
          styleRef = styleRef.Substring( 1 );

          if( styles.ContainsKey( styleRef ))
          {
            XElement styleInUse = styles[ styleRef ];

            if( styleInUse != null )
            {
              AddItemsForStyle( ns, props, styleInUse );
            }
          }
        }
      }

      XElement eleStyle = place.Element( ns + "Style" );

      if( eleStyle != null )
      {
        AddItemsForStyle( ns, props, eleStyle );
      }

      return props;
    }

    /// <summary>
    /// Copies the raw KML color strings: `PolyStyle` gives the fill color and `LineStyle` the
    /// stroke color. A style with neither adds nothing.
    /// </summary>
    private static void AddItemsForStyle( XNamespace ns, GeoRecordData props, XElement eleStyle )
    {
      XElement line = eleStyle.Element( ns + "PolyStyle" );
      if( line != null )
      {
        string color = GetColor( line );

        if( color != null )
        {
          props[ StyleFillColor ] = color;
        }
      }

      line = eleStyle.Element( ns + "LineStyle" );
      if( line != null )
      {
        string color = GetColor( line );

        if( color != null )
        {
          props[ StyleStrokeColor ] = color;
        }
      }
    }

    /// <summary>
    /// Returns the text of the child `color` element, or null when it is missing or empty, so
    /// callers never store an empty color.
    /// </summary>
    private static string GetColor( XElement element )
    {
      var eleColor = element.Element( element.GetDefaultNamespace() + "color" );

      if( eleColor != null )
      {
        string color = eleColor.Value;

        if( !string.IsNullOrEmpty( color ))
        {
          return color;
        }
      }

      return null;
    }

    /// <summary>
    /// Adds records to `recs`. Each matching element can add up to three records, one per geometry
    /// kind (polygons, line strings, points), and all of them share the same `props` instance. An
    /// element with no readable geometry adds none.
    /// </summary>
    private static void ReadColumn
      (
        XElement doc,
        ICollection<GeoGeometryRecord> recs,
        XName[] nodes,
        List<SchemaField> fields,
        Dictionary<string, XElement> styles
      )
    {
      XName[] nodeNames = nodes;
      XNamespace ns = doc.GetDefaultNamespace();

      // `DescendantsAndSelf` means the root element itself is included if its name is in the list.
      IEnumerable<XElement> places
        = from place in doc.DescendantsAndSelf()
          where nodeNames.Contains( place.Name )
          select place;

      IList<IGeoGeometryRecordField> fieldDefs = CreateFields( fields );

      foreach( XElement place in places )
      {
        GeoRecordData props = ReadItems( place, fields, styles );

        // Every record data object points at the same `fieldDefs` list.
        props.Fields = fieldDefs;

        XElement name = place.Element( ns + ItemName );

        if( name != null )
        {
          props[ ItemName ] = name.Value;
        }

        // `geos` is a lazy sequence, so each `OfType` call below walks the placemark again.
        // `OfType` also drops the null points that `ReadPoints` can yield.
        IEnumerable<GeoGeometry> geos = ReadPlacemark( place, ns );
        GeoPolygon[] geoPolygons = geos.OfType<GeoPolygon>().ToArray();

        // Two or more polygons are merged into one multi-polygon record; exactly one becomes a
        // plain polygon record. Lines and points follow the same rule below.
        if( geoPolygons.Length > 1 )
        {
          recs.Add( new GeoGeometryRecord( new GeoMultiPolygon( geoPolygons ), props ));
        }
        else if( geoPolygons.Length == 1 )
        {
          recs.Add( new GeoGeometryRecord( geoPolygons[ 0 ], props ));
        }

        GeoLineString[] geoLineStrings = geos.OfType<GeoLineString>().ToArray();

        if( geoLineStrings.Length > 1 )
        {
          recs.Add( new GeoGeometryRecord( new GeoMultiLineString( geoLineStrings ), props ));
        }
        else if( geoLineStrings.Length == 1 )
        {
          recs.Add( new GeoGeometryRecord( geoLineStrings[ 0 ], props ));
        }

        GeoPoint[] geoPoints = geos.OfType<GeoPoint>().ToArray();

        if( geoPoints.Length > 1 )
        {
          recs.Add( new GeoGeometryRecord( new GeoMultiPoint( geoPoints ), props ));
        }
        else if( geoPoints.Length == 1 )
        {
          recs.Add( new GeoGeometryRecord( geoPoints[ 0 ], props ));
        }
      }
    }

    /// <summary>
    /// The three fixed columns (name, fill color, stroke color) always come first, followed by the
    /// schema fields in document order.
    /// </summary>
    private static IList<IGeoGeometryRecordField> CreateFields( List<SchemaField> fields )
    {
      List<IGeoGeometryRecordField> fieldDefs = new List<IGeoGeometryRecordField>
      {
        new GeoRecordField( ItemName, GeoGeometryRecordFieldType.String ),
        new GeoRecordField( StyleFillColor, GeoGeometryRecordFieldType.String ),
        new GeoRecordField( StyleStrokeColor, GeoGeometryRecordFieldType.String ),
      };

      // A field called "name" is left out here, since the fixed list already holds it.
      fieldDefs.AddRange( from f in fields where f.Name != ItemName select (IGeoGeometryRecordField)new GeoRecordField( f.Name, ConvertType( f.Type ) ) );
      return fieldDefs;
    }

    private static GeoGeometryRecordFieldType ConvertType( SchemaFieldType type )
    {
      switch( type )
      {
        // `UInt` maps to `Long` because its range goes beyond a 32-bit signed integer.
        case SchemaFieldType.UInt:
          return GeoGeometryRecordFieldType.Long;

        case SchemaFieldType.Int:
        case SchemaFieldType.Short:
        case SchemaFieldType.UShort:
          return GeoGeometryRecordFieldType.Integer;

        // `Vec2` and `Vec3` get scalar column types, matching how `Convert` parses their values as
        // a single number.
        case SchemaFieldType.Float:
        case SchemaFieldType.Vec2:
          return GeoGeometryRecordFieldType.Float;

        case SchemaFieldType.Double:
        case SchemaFieldType.Vec3:
          return GeoGeometryRecordFieldType.Double;

        case SchemaFieldType.Bool:
          return GeoGeometryRecordFieldType.Boolean;

        default:
          return GeoGeometryRecordFieldType.String;
      }
    }

    /// <summary>
    /// Yields points, then line strings, then polygons, then the contents of each `MultiGeometry`.
    /// Only direct children are examined, and `MultiGeometry` recurses through this same method, so
    /// nesting of any depth is flattened.
    /// </summary>
    private static IEnumerable<GeoGeometry> ReadPlacemark( XElement xe, XNamespace ns )
    {
      foreach( var geo in ReadPoints( xe, ns ))
      {
        yield return geo;
      }
      foreach( var geo in ReadLineStrings( xe, ns ))
      {
        yield return geo;
      }
      foreach( var geo in ReadPolygons( xe, ns ))
      {
        yield return geo;
      }
      foreach( var geo in ReadGeometries( xe, ns ))
      {
        yield return geo;
      }
    }

    private static IEnumerable<GeoGeometry> ReadPoints( XElement place, XNamespace ns )
    {
      IEnumerable<XElement> pts = place.Elements( ns + "Point" );

      foreach( XElement pt in pts )
      {
        // `GetPoint` returns null when the coordinates are missing or unreadable; that null is
        // yielded as is.
        GeoPoint point = GetPoint( pt );

        yield return point;
      }
    }

    private static IEnumerable<GeoGeometry> ReadLineStrings( XElement place, XNamespace ns )
    {
      IEnumerable<XElement> linestrings = place.Elements( ns + "LineString" );

      foreach( XElement linestring in linestrings )
      {
        // Null means there is no `coordinates` element or it is empty. A list with no valid tuples
        // is not null, so it still produces a line string with zero points.
        List<GeoPoint> points = GetCoordinates( linestring );

        if( points != null )
        {
          yield return new GeoLineString( points );
        }
      }
    }

    private static IEnumerable<GeoGeometry> ReadGeometries( XElement place, XNamespace ns )
    {
      IEnumerable<XElement> geometries = place.Elements( ns + "MultiGeometry" );

      foreach( XElement geometry in geometries )
      {
        IEnumerable<GeoGeometry> geoms = ReadPlacemark( geometry, ns );

        foreach( GeoGeometry geom in geoms )
        {
          yield return geom;
        }
      }
    }

    private static IEnumerable<GeoGeometry> ReadPolygons( XElement place, XNamespace ns )
    {
      IEnumerable<XElement> polygons = place.Elements( ns + "Polygon" );

      foreach( XElement polyg in polygons )
      {
        yield return GetPolygon( polyg );
      }
    }

    /// <summary>
    /// The outer ring, if present, is always added first, followed by every inner ring in document
    /// order. A polygon with no readable rings is still created, with an empty ring list.
    /// </summary>
    private static GeoPolygon GetPolygon( XElement polygon )
    {
      List<GeoLinearRing> rings = new List<GeoLinearRing>();
      XNamespace ns = polygon.GetDefaultNamespace();
      XElement outBoundaryIs = polygon.Element( ns + "outerBoundaryIs" );

      if( outBoundaryIs != null )
      {
        XElement outerRing = outBoundaryIs.Element( ns + "LinearRing" );

        if( outerRing != null )
        {
          List<GeoPoint> pts = GetCoordinates( outerRing );

          if( pts != null )
          {
            rings.Add( new GeoLinearRing( pts ) );
          }
        }
      }

      foreach( XElement inBoundaryIs in polygon.Elements( ns + "innerBoundaryIs" ) )
      {
        foreach( XElement innerRing in inBoundaryIs.Elements( ns + "LinearRing" ) )
        {
          List<GeoPoint> pts = GetCoordinates( innerRing );

          if( pts != null )
          {
            rings.Add( new GeoLinearRing( pts ) );
          }
        }
      }

      return new GeoPolygon( rings );
    }

    private static SchemaFieldType ReaderType( string s )
    {
      // Matching ignores case and surrounding whitespace; for example " Double " gives `Double`.
      // Any unknown type name falls back to `Text`.
      switch( s.Trim().ToUpper() )
      {
        case "INT":
          return SchemaFieldType.Int;
        case "UINT":
          return SchemaFieldType.UInt;
        case "SHORT":
          return SchemaFieldType.Short;
        case "USHORT":
          return SchemaFieldType.UShort;
        case "FLOAT":
          return SchemaFieldType.Float;
        case "DOUBLE":
          return SchemaFieldType.Double;
        case "BOOL":
          return SchemaFieldType.Bool;
        case "STRING":
          return SchemaFieldType.Text;
        case "WSTRING":
          return SchemaFieldType.WideText;
        case "SHAREDSTRING":
          return SchemaFieldType.SharedText;
        case "SHAREDWSTRING":
          return SchemaFieldType.SharedWideText;
        case "VEC2F":
          return SchemaFieldType.Vec2;
        case "VEC3D":
          return SchemaFieldType.Vec3;
        case "ICON":
          return SchemaFieldType.Icon;
        default:
          return SchemaFieldType.Text;
      }
    }

    /// <summary>
    /// Parses a field value with invariant culture. Any parse failure returns the original string,
    /// so a value's runtime type can differ from its declared column type; for example, "abc" in an
    /// `Int` field stays "abc".
    /// </summary>
    private static object Convert( string s, SchemaFieldType type )
    {
      try
      {
        switch( type )
        {
          case SchemaFieldType.Int:
            return System.Convert.ToInt32( s, CultureInfo.InvariantCulture );

          case SchemaFieldType.UInt:
            return System.Convert.ToUInt32( s, CultureInfo.InvariantCulture );

          case SchemaFieldType.Short:
            return System.Convert.ToInt16( s, CultureInfo.InvariantCulture );

          case SchemaFieldType.UShort:
            return System.Convert.ToUInt16( s, CultureInfo.InvariantCulture );

          case SchemaFieldType.Float:
          case SchemaFieldType.Vec2:
            return System.Convert.ToSingle( s, CultureInfo.InvariantCulture );

          case SchemaFieldType.Double:
          case SchemaFieldType.Vec3:
            return System.Convert.ToDouble( s, CultureInfo.InvariantCulture );

          case SchemaFieldType.Bool:
            return System.Convert.ToBoolean( s, CultureInfo.InvariantCulture );

          case SchemaFieldType.Text:
          case SchemaFieldType.WideText:
          case SchemaFieldType.SharedText:
          case SchemaFieldType.SharedWideText:
          case SchemaFieldType.Icon:
            return s;

          default:
            return s;
        }
      }
      catch( Exception )
      {
        return s;
      }
    }

    private static GeoPoint GetPoint( XElement pt )
    {
      var eleCoords = pt.Element( pt.GetDefaultNamespace() + "coordinates" );

      if( eleCoords != null )
      {
        return ReadCoordinates( eleCoords.Value );
      }

      return null;
    }

    /// <summary>
    /// Parses one "lon,lat[,alt]" tuple. For example, "10.5,20.25,0" gives a 2D point (10.5,
    /// 20.25), because an altitude of 0 or one that cannot be read is dropped. Fewer than two
    /// values, or an unreadable lon or lat, gives null.
    /// </summary>
    private static GeoPoint ReadCoordinates( string coordinates )
    {
      if( string.IsNullOrEmpty( coordinates ))
      {
        return null;
      }

      string[] values = coordinates.Split( ',' );

      // `NumberStyles.Number` accepts signs, a decimal point and surrounding whitespace, but not
      // exponents, so "1e3" is rejected.
      if( values.Length >= 2 &&
          double.TryParse( values[ 0 ], NumberStyles.Number, CultureInfo.InvariantCulture, out double lon ) &&
          double.TryParse( values[ 1 ], NumberStyles.Number, CultureInfo.InvariantCulture, out double lat ))
      {
        double alt;

        if( values.Length >= 3 && double.TryParse( values[ 2 ], NumberStyles.Number, CultureInfo.InvariantCulture, out alt ) && alt != 0 )
        {
          return new GeoPoint( lon, lat, alt );
        }

        return new GeoPoint( lon, lat );
      }

      return null;
    }

    private static List<GeoPoint>GetCoordinates( XElement element )
    {
      var eleCoords = element.Element( element.GetDefaultNamespace() + "coordinates" );

      if( eleCoords != null )
      {
        string coords = eleCoords.Value;

        if( !string.IsNullOrEmpty( coords ))
        {
          // An empty separator array splits on whitespace, so tuples must be separated by spaces
          // or newlines. For example, "1,2 3,4" gives two points, while "1, 2" splits into "1,"
          // and "2", neither of which parses, and yields no point.
          string[] cords = coords.Split( new char[] { }, StringSplitOptions.RemoveEmptyEntries );
          int count = cords.Length;
          List<GeoPoint> geos = new List<GeoPoint>();

          for( int i = 0; i < count; i++ )
          {
            GeoPoint pt = ReadCoordinates( cords[ i ]);

            if( pt != null )
            {
              geos.Add( pt );
            }
          }

          return geos;
        }
      }

      return null;
    }

    /// <summary>
    /// Value types a KML `SimpleField` can declare; `ReaderType` maps from the type names and
    /// `ConvertType` maps to record column types.
    /// </summary>
    private enum SchemaFieldType
    {
      Int,
      UInt,
      Short,
      UShort,
      Float,
      Double,
      Bool,
      Text,
      WideText,
      SharedText,
      SharedWideText,
      Vec2,
      Vec3,
      Icon
    }

    /// <summary>
    /// Keys used in `GeoRecordData` and in the column list for the placemark name and the two style
    /// colors.
    /// </summary>
    public const string ItemName = "name";
    public const string StyleFillColor = "style-fillcolor";
    public const string StyleStrokeColor = "style-strokecolor";

    /// <summary>
    /// One schema column as read from a `SimpleField`, or the built-in name field.
    /// </summary>
    private class SchemaField
    {
      public SchemaField( string name, SchemaFieldType type )
      {
        Name = name;
        Type = type;
      }

      public string Name { get; private set; }
      public SchemaFieldType Type { get; private set; }
    }
  }
}
