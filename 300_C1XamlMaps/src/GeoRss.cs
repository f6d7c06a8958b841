/*
 * Turns an RSS or Atom XML document into map vector items: placemarks for points, polylines for
 * lines and polygons for areas, boxes and circles. Read(string) finds the entries under the root,
 * builds an ordered list of shape readers for whichever of the georss, geo and gml prefixes the
 * root declares, and keeps the first item a reader returns for each entry. Shared helpers turn
 * coordinate text into Points with longitude as X and latitude as Y. Each item gets its source
 * element as DataContext and its title as tooltip, and XElementConverter lets bindings read a
 * child's text from that DataContext.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using System.IO;
#endregion

namespace C1.Xaml.Maps
{
	#region GeoRssReader

	/// <summary>
	/// RSS and ATOM feed reader.
	/// </summary>
	/// <remarks>
	/// <para>Support following extensions: where, point, line, polygon, box, circle, pos/posList, lowerCorner/upperCorner, lat/long.</para>
	/// <para>Coordinates in these namespaces are always wrote and parsed as latitude/longitude. For GeoRss simple we read longitude/latitude in case of point, and latitude/longitude with box.</para>
	/// <para>Geographic coordinates should be parsed in Point type, so longitude is X value and latitude is Y.</para>
	/// </remarks>
	public static class GeoRssReader
	{
		#region Extensions

		private enum RssType
		{
			Rss,
			Atom
		}

		#endregion

		#region Public

		/// <summary>
		/// Read RSS/Atom data from stream.
		/// </summary>
		/// <param name="stream">XML RSS/ATOM data stream.</param>
		/// <returns></returns>
		public static List<C1VectorItemBase> Read(Stream stream)
		{
			// Disposing the reader at the end of the using block also closes the stream passed in,
			// so callers cannot reuse it afterwards.
			using (var reader = new StreamReader(stream))
			{
				return Read(reader.ReadToEnd());

			}
		}

		/// <summary>
		/// Read RSS/Atom data from string.
		/// </summary>
		/// <param name="s">XML RSS/ATOM string.</param>
		/// <returns></returns>
		public static List<C1VectorItemBase> Read(string s)
		{
			var elements = new List<C1VectorItemBase>();

			// Malformed XML makes Parse throw, and the exception reaches the caller with no items
			// returned.
			var xmlDoc = XElement.Parse(s);
			XNamespace defaultNs = xmlDoc.GetDefaultNamespace();
			// Stays null when the root is neither rss nor feed; then only a root-level where
			// element can produce an item.
			IEnumerable<XElement> entries = null;

			// rss or atom;
			if (xmlDoc.Name == defaultNs + "rss")
			{
				// Names here carry no namespace, so only channel and item elements in the empty
				// namespace are matched.
				entries = xmlDoc.Descendants("channel").Descendants("item");
			}
			else if (xmlDoc.Name == defaultNs + "feed")
			{
				entries = xmlDoc.Descendants(defaultNs + "entry");
			}

			// Prefixes are resolved from the root element, so a prefix declared only on a deeper
			// element is not seen and its shapes are not read.
			var nsg = xmlDoc.GetNamespaceOfPrefix("georss");
			var nsgeo = xmlDoc.GetNamespaceOfPrefix("geo");
			var nsgml = xmlDoc.GetNamespaceOfPrefix("gml");

			// Order matters: readers are tried in this order, so an entry holding both
			// georss:point and geo:lat yields the georss placemark.
			var geoElements = new List<GeoRssElement>();
			if (nsg != null)
			{
				geoElements.Add(new GeoRssPoint(nsg));
				geoElements.Add(new GeoRssLine(nsg));
				geoElements.Add(new GeoRssPolygon(nsg));
				geoElements.Add(new GeoRssBox(nsg));
				geoElements.Add(new GeoRssCircle(nsg));
			}
			if (nsgeo != null)
			{
				geoElements.Add(new GeoLatLon(nsgeo));
			}
			if (nsgml != null)
			{
				geoElements.Add(new GmlPolygon(nsgml));
				geoElements.Add(new GmlPoint(nsgml));
				geoElements.Add(new GmlLineString(nsgml));
				geoElements.Add(new GmlEnvelope(nsgml));
			}

			// try to find "where" first
			if (nsg != null && nsgml != null)
			{
				// Run once against the root itself to catch a feed-level where, then appended so
				// it is also tried, last, for each entry.
				var geoWhere = new GeoRssWhere(nsg, nsgml);
				geoElements.Add(geoWhere);
				var vi = geoWhere.Read(xmlDoc, defaultNs);
				if (vi != null)
				{
					elements.Add(vi);
				}
			}

			if (entries != null)
			{
				foreach (var entry in entries)
				{
					foreach (var ge in geoElements)
					{
						// At most one item is produced per entry because of the break below;
						// entries with no recognised shape add nothing.
						var vi = ge.Read(entry, defaultNs);
						if (vi != null)
						{
							elements.Add(vi);
							break;
						}
					}
				}
			}
			return elements;
		}

		#endregion

		#region Utility

		/// <summary>
		/// Reads the first two numbers as latitude then longitude: "45.25 -71.9" gives Point(-71.9,
		/// 45.25). Fewer than two numbers gives (0,0), extra numbers are ignored and non-numeric
		/// text makes double.Parse throw.
		/// </summary>
		private static Point ReadPoint(string s)
		{
			var p = new Point();
			if (!string.IsNullOrEmpty(s))
			{
				// Empty entries are dropped, so repeated separators and whitespace between values
				// are tolerated.
				var array = s.Split(new[] {' ', ',', '\t', '\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
				if (array.Length >= 2)
				{
					p = new Point(
						double.Parse(array[1], System.Globalization.CultureInfo.InvariantCulture),
						double.Parse(array[0], System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			return p;
		}

		/// <summary>
		/// Returns every number in the text, with commas treated as spaces; empty or null text
		/// gives an empty list, never null.
		/// </summary>
		private static List<double> ReadDoubles(string s)
		{
			var d = new List<double>();
			if (!string.IsNullOrEmpty(s))
			{
				s = s.Replace(',', ' ');
				// A null separator array splits on any white-space character.
				string[] array = s.Split(default(char[]), StringSplitOptions.RemoveEmptyEntries);
				int n = array.Length;
				if (n > 0)
				{
					for (int i = 0; i < n; i++)
					{
						d.Add(double.Parse(array[i], System.Globalization.CultureInfo.InvariantCulture));
					}

				}
			}
			return d;
		}

		/// <summary>
		/// Pairs numbers into points; with rev the first number of a pair becomes Y, so "10 20 30
		/// 40" gives (20,10),(40,30). An odd last number is dropped and fewer than two numbers
		/// returns null.
		/// </summary>
		private static PointCollection ReadPoints(string s, bool rev)
		{
			PointCollection points = null;
			if (!string.IsNullOrEmpty(s))
			{
				s = s.Replace(',', ' ');
				string[] array = s.Split(default(char[]), StringSplitOptions.RemoveEmptyEntries);
				int n = array.Length/2;
				if (n > 0)
				{
					points = new PointCollection();
					for (int i = 0; i < n; i++)
					{
						double x = double.Parse(array[i * 2], System.Globalization.CultureInfo.InvariantCulture);
						double y = double.Parse(array[i * 2 + 1], System.Globalization.CultureInfo.InvariantCulture);
						if (rev)
						{
							points.Add(new Point(y, x));
						}
						else
						{
							points.Add(new Point(x, y));
						}
					}
				}
			}
			return points;
		}

		#endregion

		#region private implementation

		/// <summary>
		/// Base for the shape readers: Read returns an item when the element holds the reader's
		/// shape and null otherwise, which lets the callers try readers in turn.
		/// </summary>
		abstract class GeoRssElement
		{
			/// <summary>
			/// Create element.
			/// </summary>
			/// <param name="el"></param>
			/// <param name="dns"></param>
			/// <returns></returns>
			public abstract C1VectorItemBase Read(XElement el, XNamespace dns);

			/// <summary>
			/// The title is looked up in the document's default namespace, not the reader's geo
			/// namespace.
			/// </summary>
			protected string ReadTitle(XElement el, XNamespace dns)
			{
				var title = el.Element(dns + "title");
				if (title == null)
				{
					return null;
				}
				return title.Value;
			}

			/// <summary>
			/// Setting DataContext to the element lets item templates bind to its children, for
			/// example through XElementConverter; a null or empty title sets no tooltip.
			/// </summary>
			protected C1VectorItemBase InitElement(C1VectorItemBase vi, XElement el, XNamespace dns)
			{
				if (vi != null)
				{
					vi.DataContext = el;
					var title = ReadTitle(el, dns);
					if (!string.IsNullOrEmpty(title))
					{
						ToolTipService.SetToolTip(vi, title);
					}
				}
				return vi;
			}
		}

		class GeoRssPoint : GeoRssElement
		{
			private XNamespace _ns;
			public GeoRssPoint(XNamespace ns)
			{
				_ns = ns;
			}

			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement pointPos;
				if ((pointPos = el.Element(_ns + "point")) != null)
				{
					var p = ReadPoint(pointPos.Value);
					var placemark = new C1VectorPlacemark()
					{
						GeoPoint = p,
						Label = ReadTitle(el, dns)
					};
					return this.InitElement(placemark, el, dns);
				}
				return null;
			}
		}

		class GeoRssLine : GeoRssElement
		{
			private XNamespace _ns;
			public GeoRssLine(XNamespace ns)
			{
				_ns = ns;
			}

			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement pointPos;
				if ((pointPos = el.Element(_ns + "line")) != null)
				{
					var p = ReadPoints(pointPos.Value, true);
					if (p != null)
					{
						var vp = new C1VectorPolyline()
						{
							Points = p
						};
						return this.InitElement(vp, el, dns);
					}
				}
				return null;
			}
		}

		class GeoRssPolygon : GeoRssElement
		{
			private XNamespace _ns;
			public GeoRssPolygon(XNamespace ns)
			{
				_ns = ns;
			}
			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement pointPos;
				if ((pointPos = el.Element(_ns + "polygon")) != null)
				{
					var p = ReadPoints(pointPos.Value, true);
					if (p != null)
					{
						var vp = new C1VectorPolygon()
						{
							Points = p
						};
						return this.InitElement(vp, el, dns);
					}
				}
				return null;
			}
		}

		class GeoRssBox : GeoRssElement
		{
			private XNamespace _ns;
			public GeoRssBox(XNamespace ns)
			{
				_ns = ns;
			}

			/// <summary>
			/// Needs at least two coordinate pairs, taken as opposite corners, or indexing p[1]
			/// throws. "42.9 -71.0 43.1 -70.8" gives
			/// (-71,42.9),(-70.8,42.9),(-70.8,43.1),(-71,43.1).
			/// </summary>
			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement pointPos;
				if ((pointPos = el.Element(_ns + "box")) != null)
				{
					var p = ReadPoints(pointPos.Value, true);
					if (p != null)
					{
						var vp = new C1VectorPolygon()
						{
							Points = new PointCollection()
							{
								p[0],
								new Point(p[1].X, p[0].Y),
								p[1],
								new Point(p[0].X, p[1].Y)
							}
						};
						return this.InitElement(vp, el, dns);
					}
				}
				return null;
			}
		}

		class GeoRssCircle : GeoRssElement
		{
			private XNamespace _ns;
			const int npts = 100;
			public GeoRssCircle(XNamespace ns)
			{
				_ns = ns;
			}
			/// <summary>
			/// Expects exactly latitude, longitude and radius; any other count returns null. The
			/// circle is approximated by npts points taken at equal angles of 2π/100, about 3.6
			/// degrees apart.
			/// </summary>
			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement pointPos;
				if ((pointPos = el.Element(_ns + "circle")) != null)
				{
					var p = ReadDoubles(pointPos.Value);
					if (p != null && p.Count == 3)
					{
						var center = new Point(p[1], p[0]);
						// Scaled by 0.001 so that, divided by 6371 (the Earth's mean radius in
						// kilometres) in CalcPoint, it becomes the angular distance in radians.
						var radius = 0.001 * p[2];
						const double step = 2 * Math.PI / npts;
						var points = new PointCollection();
						for (int i = 0; i < npts; i++)
						{
							var point = CalcPoint(center, radius, i * step);
							points.Add(point);
						}
						var vp = new C1VectorPolygon()
						{
							Points = points,
							Stroke = new SolidColorBrush(Colors.Red)
						};
						return this.InitElement(vp, el, dns);
					}
				}
				return null;
			}

			/// <summary>
			/// Finds the point at the given distance and bearing from center on a sphere; angle 0
			/// is due north, keeping the longitude and raising the latitude by radius/6371 radians.
			/// Point is a struct, so converting center to radians here does not change the caller's
			/// value.
			/// </summary>
			private static Point CalcPoint(Point center, double radius, double angle)
			{
				center.X *= Math.PI / 180;
				center.Y *= Math.PI / 180;
				double r_y = Math.Asin(Math.Sin(center.Y) * Math.Cos(radius / 6371) + Math.Cos(center.Y) * Math.Sin(radius / 6371) * Math.Cos(angle));
				// Adding π, taking the remainder by 2π and subtracting π brings the longitude back
				// near the ±180 degree range before converting to degrees.
				return new Point(
					(((center.X + Math.Atan2(Math.Sin(angle) * Math.Sin(radius / 6371) * Math.Cos(center.Y), Math.Cos(radius / 6371) - Math.Sin(center.Y) * Math.Sin(r_y)) + Math.PI) % (2 * Math.PI)) - Math.PI) * 180 / Math.PI,
					r_y * 180 / Math.PI);
			}
		}

		class GeoRssWhere : GeoRssElement
		{
			private XNamespace _nsrss;
			private List<GeoRssElement> _supported;
			public GeoRssWhere(XNamespace nsrss, XNamespace nsgml)
			{
				_nsrss = nsrss;
				_supported = new List<GeoRssElement>()
				{
					new GmlPolygon(nsgml),
					new GmlPoint(nsgml),
					new GmlLineString(nsgml),
					new GmlEnvelope(nsgml)
				};
			}

			/// <summary>
			/// Inner readers get the where element, so their own title lookup finds nothing; the
			/// entry's title is applied to placemarks afterwards.
			/// </summary>
			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement pos;
				if ((pos = el.Element(_nsrss + "where")) != null)
				{
					foreach (var e in _supported)
					{
						var vi = e.Read(pos, dns);
						if (vi != null)
						{
							var placemark = vi as C1VectorPlacemark;
							if (placemark != null)
							{
								placemark.Label = ReadTitle(el, dns);
							}

							// The inner reader has already set DataContext to the where element;
							// this call replaces it with the entry and sets the entry's tooltip.
							return InitElement(vi, el, dns);
						}
					}
				}
				return null;
			}
		}

		class GeoLatLon : GeoRssElement
		{
			private XNamespace _ns;
			public GeoLatLon(XNamespace ns)
			{
				_ns = ns;
			}

			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement lat;
				XElement lon;
				// Both lat and long children are required; the Point is built as (long, lat) to
				// keep longitude on X.
				if ((lat = el.Element(_ns + "lat")) != null && (lon = el.Element(_ns + "long")) != null)
				{
					var p = new Point(
						double.Parse(lon.Value, System.Globalization.CultureInfo.InvariantCulture),
						double.Parse(lat.Value, System.Globalization.CultureInfo.InvariantCulture));
					var placemark = new C1VectorPlacemark()
					{
						GeoPoint = p,
						Label = ReadTitle(el, dns)
					};
					return this.InitElement(placemark, el, dns);
				}
				return null;
			}
		}

		class GmlPoint : GeoRssElement
		{
			private XNamespace _ns;
			public GmlPoint(XNamespace ns)
			{
				_ns = ns;
			}

			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement pointPos;
				// Needs a pos child inside Point; the pos text is read as latitude then longitude
				// by ReadPoint.
				if ((pointPos = el.Element(_ns + "Point")) != null)
				{
					XElement pos;
					if ((pos = pointPos.Element(_ns + "pos")) != null)
					{
						var p = ReadPoint(pos.Value);
						var placemark = new C1VectorPlacemark()
						{
							GeoPoint = p,
							Label = ReadTitle(el, dns)
						};
						return this.InitElement(placemark, el, dns);
					}
				}
				return null;
			}
		}

		class GmlPolygon : GeoRssElement
		{
			private XNamespace _ns;
			public GmlPolygon(XNamespace ns)
			{
				_ns = ns;
			}
			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement pointPos;
				// Only the exterior LinearRing's posList is read, so any interior rings add no
				// holes.
				if ((pointPos = el.Element(_ns + "Polygon")) != null)
				{
					XElement ext;
					if ((ext = pointPos.Element(_ns + "exterior")) != null)
					{
						XElement lr;
						if ((lr = ext.Element(_ns + "LinearRing")) != null)
						{
							XElement pos;
							if ((pos = lr.Element(_ns + "posList")) != null)
							{
								var p = ReadPoints(pos.Value, true);
								if (p != null)
								{
									var vp = new C1VectorPolygon()
									{
										Points = p
									};
									return this.InitElement(vp, el, dns);
								}
							}
						}
					}
				}
				return null;
			}
		}

		class GmlLineString : GeoRssElement
		{
			private XNamespace _ns;
			public GmlLineString(XNamespace ns)
			{
				_ns = ns;
			}

			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement pointPos;
				if ((pointPos = el.Element(_ns + "LineString")) != null)
				{
					XElement pos;
					if ((pos = pointPos.Element(_ns + "posList")) != null)
					{
						var p = ReadPoints(pos.Value, true);
						if (p != null)
						{
							var vp = new C1VectorPolyline()
							{
								Points = p
							};
							return this.InitElement(vp, el, dns);
						}
					}
				}
				return null;
			}
		}

		class GmlEnvelope : GeoRssElement
		{
			private XNamespace _ns;
			public GmlEnvelope(XNamespace ns)
			{
				_ns = ns;
			}

			public override C1VectorItemBase Read(XElement el, XNamespace dns)
			{
				XElement envelope;
				if ((envelope = el.Element(_ns + "Envelope")) != null)
				{
					XElement lcorner;
					XElement ucorner;
					// Both corners are required; each is read as latitude then longitude, and the
					// four points trace the rectangle from the lower corner.
					if ((lcorner = envelope.Element(_ns + "lowerCorner")) != null && (ucorner = envelope.Element(_ns + "upperCorner")) != null)
					{
						var le = ReadPoint(lcorner.Value);
						var me = ReadPoint(ucorner.Value);
						var vp = new C1VectorPolygon()
						{
							Points = new PointCollection()
							{
								le,
								new Point(me.X, le.Y),
								me,
								new Point(le.X, me.Y)
							}
						};
						return this.InitElement(vp, el, dns);
					}
				}
				return null;
			}
		}

		#endregion
	}
	#endregion

	#region XElementConverter

	/// <summary>
	/// Value converter from XElement to specified child.
	/// </summary>
	public class XElementConverter : IValueConverter
	{
		/// <summary>
		/// The binding parameter names a child of the bound element in that element's default
		/// namespace; the child's text is returned, or null when the value is not an XElement, the
		/// name is empty or no such child exists.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, string language)
		{
			var ve = value as XElement;
			if (ve != null)
			{
				var p = parameter as string;
				if (!string.IsNullOrEmpty(p))
				{
					XElement xe;
					if ((xe = ve.Element(ve.GetDefaultNamespace() + p)) != null)
					{
						return xe.Value;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the value unchanged, so a two-way binding writes the text back to the source as
		/// it is.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, string culture)
		{
			return value;
		}
	}
	#endregion
}
