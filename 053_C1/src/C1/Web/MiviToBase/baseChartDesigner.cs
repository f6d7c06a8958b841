/*
 * Supplies design-time and runtime helpers for web chart controls: type converters for the
 * property grid, drawing and image-encoding routines, URL-to-file mapping with timestamp-based
 * expiry, license state, a URL editor, IIS site lookup and a running-object-table search.
 * GraphicsHelper builds polygons for arcs, wedges and ring bands from angles and radii, converts
 * web Units to pixels at a fixed 96 dpi, and encodes images to bytes or files. MappedFile resolves
 * a URL against a Page to a physical path, then uses that path for timestamp changes, stale-file
 * deletion and directory creation. A file counts as stale when its creation time is set later than
 * its last write time and that creation time has passed.
 */
namespace C1.Web.MiviToBase
{
	using System;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Collections.Specialized;
	using System.Resources;
	using System.Text;
	using System.Data;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Web.UI.Design;
	using System.Web.UI;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.Web;
	using System.Drawing.Drawing2D;
	using System.IO;
	using C1.Util.Licensing;
	using C1.Win.VeldeRixBase.Designer; 
	using Unit = System.Web.UI.WebControls.Unit;
	using UnitType = System.Web.UI.WebControls.UnitType;

	#region class ImageFormatConverter
	/// <summary>
	/// The ImageFormatConverter class provides a type converter to convert ImageFormat objects to and from various other representations.
	/// </summary>
	public class ImageFormatConverter : System.Drawing.ImageFormatConverter
	{
		///<summary>
		/// <para>Retrieves a collection of image formats types.</para>
		///</summary>
		///<param name='context'>An <see cref="System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		///<returns>
		///	<para>A <see cref="System.ComponentModel.TypeConverter.StandardValuesCollection"></see> of image formats.</para>
		///</returns>
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Only GIF, JPEG and PNG are offered as standard values, in that order.
			return new System.ComponentModel.TypeConverter.StandardValuesCollection( 
				new System.Drawing.Imaging.ImageFormat[] { ImageFormat.Gif, ImageFormat.Jpeg, ImageFormat.Png } );
		}
	}
	#endregion
	#region class WebChartExpandableObjectConverter
	/// <summary>
	/// The WebChartExpandableObjectConverter class hides some bindable properties of collection.
	/// </summary>
	public class WebChartExpandableObjectConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Determines whether the attribute filter contains an enabled BrowsableAttribute.
		/// </summary>
		protected internal virtual bool isBrowsable(System.ComponentModel.ITypeDescriptorContext context, System.Attribute[] attrs)
		{
			// Yields true only when a context exists and the filter holds at least one
			// BrowsableAttribute whose Browsable is true; a null array, or a filter with only
			// Browsable(false), gives false.
			bool _retval = false;
			if (context != null && attrs != null)
			{
				foreach (Attribute i in attrs)
				{
					if (i is BrowsableAttribute && ((BrowsableAttribute)i).Browsable)
					{
						_retval = true;
						break;
					}
				}
			}
			return _retval;
		}

		///<summary>
		/// <para>Retrieves a collection of properties for a specified object with a specified attribute.</para>
		///</summary>
		///<param name='context'>An <see cref="System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		///<param name='value'>An <see cref="object"></see> that specifies the object that contains the properties.</param>
		///<param name='attrs'>A <see cref="System.Attribute[]"></see> array that used as a filter.</param>
		///<returns>
		///	<para>A <see cref="System.ComponentModel.PropertyDescriptorCollection"></see> with the properties that are exposed for this data type.</para>
		///</returns>
		public override PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attrs)
		{
			// The name filtering runs only for a browsable request with a context and a non-null
			// value; every other request gets the base expandable-converter result unchanged.
			if (isBrowsable(context, attrs) && value != null)
			{
				// TooltipText is hidden for every value; the value's own type can add more names
				// below.
				string[] hidingProperties = new string[] {"TooltipText"};
				
				BindingFlags _flagsPublicNInstance = 
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

				// Any public or non-public instance method named GetHiddenProperties is found by
				// reflection, but it is used only when it returns string[], and it is invoked with
				// no arguments.
				MethodInfo info = value.GetType().GetMethod("GetHiddenProperties", _flagsPublicNInstance);
				if (info!=null && info.ReturnType==typeof(string[]))
				{
					string[] specialHidingProperties = (string[])info.Invoke(value, null);

					if (specialHidingProperties!=null && specialHidingProperties.Length>0)
					{
						// Joins the fixed list and the type's list, e.g. {"TooltipText"} plus
						// {"A","B"} gives {"TooltipText","A","B"}; duplicates do no harm because
						// names are only tested for membership.
						string[] mixedHidings = new string[hidingProperties.Length + specialHidingProperties.Length];
						Array.Copy(hidingProperties, mixedHidings, hidingProperties.Length);
						Array.Copy(specialHidingProperties, 0, mixedHidings, hidingProperties.Length, specialHidingProperties.Length);
						hidingProperties = mixedHidings;
					}
				}


				// A null array gives an empty collection that accepts Add.
				PropertyDescriptorCollection _res = new PropertyDescriptorCollection(null);
				foreach (PropertyDescriptor item in TypeDescriptor.GetProperties(value, attrs))
				{
					// The comparison is exact and case-sensitive, and properties that are kept
					// stay in their original order.
					if (Array.IndexOf(hidingProperties, item.Name) < 0)
					{
						_res.Add(item);
					}
				}
				return _res;
			}
			return base.GetProperties(context, value, attrs);
		}

		///<summary>
		/// <para>Gets a value indicating whether this object supports properties using the specified context.</para>
		///</summary>
		///<param name='context'>An <see cref="System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		///<returns>
		/// 	<para>true if <see cref="C1.Web.MiviToBase.WebChartExpandableObjectConverter.GetProperties"></see> should be called 
		///	to find the properties of this object; otherwise, false.</para>
		///</returns>
		public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Always true, so the grid offers expansion even when GetProperties falls back to the
			// base result.
			return true;
		}
	}
	#endregion class WebChartExpandableObjectConverter
	#region class GraphicsHelper
	internal class GraphicsHelper
	{
		/// <summary>
		/// The result comes back through the ref parameter. It is set to null first, so an
		/// exception from encoding leaves the caller with null rather than old data. JPEG uses the
		/// Quality encoder parameter, while other formats use the format's default encoder.
		/// </summary>
		public static void SaveImageToBytes(Image image, ref byte[] data, System.Drawing.Imaging.ImageFormat format, int quality)
		{
			data = null;
			MemoryStream _mstream = null;
			try
			{
				_mstream = new MemoryStream();
				if ( format.Equals(System.Drawing.Imaging.ImageFormat.Jpeg) )
				{
					EncoderParameters _params = new EncoderParameters(1);
					_params.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
					image.Save( _mstream, GetEncoderInfo("image/jpeg"), _params );
				}
				else image.Save( _mstream, format );
				// Save leaves the stream position at the end, so it must be rewound before the
				// bytes are read back.
				_mstream.Seek(0, SeekOrigin.Begin);
				int _len = (int)_mstream.Length;
				byte[] _img = new byte[ _len ];
				_mstream.Read(_img, 0, _len);
				_mstream.Close();
				// Clearing the local after Close stops the finally block from closing it a second
				// time; finally closes the stream only when an exception was thrown.
				_mstream = null;
				data = _img;
			} 
			finally
			{
				if ( _mstream != null )
					_mstream.Close();
			}
		}

		/// <summary>
		/// GDI+ JPEG quality runs from 0 to 100, higher meaning better quality and larger files.
		/// </summary>
		public static void SaveJpegToFile(Image image, string fileName, int quality)
		{
			EncoderParameters _params = new EncoderParameters(1);
			_params.Param[0] = new EncoderParameter( System.Drawing.Imaging.Encoder.Quality, quality );
			image.Save( fileName, GetEncoderInfo("image/jpeg"), _params );
		}

		private static ImageCodecInfo GetEncoderInfo(string mimeType)
		{
			// Linear search over the installed encoders; the first whose MimeType equals the
			// argument exactly wins, and null is returned when none matches.
			ImageCodecInfo[] _codecs = ImageCodecInfo.GetImageEncoders();
			for( int _i = 0; _i < _codecs.Length; _i++ )
			{
				if ( _codecs[_i].MimeType == mimeType )
					return _codecs[_i];
			}
			return null;
		}

		public static bool IsBlank(string text)
		{
			// Only null and "" count as blank; whitespace-only text does not.
			return text == null || text.Length == 0;
		}

		/// <summary>
		/// Multiply degrees by this to get radians; RadiansToDegrees does the reverse.
		/// </summary>
		public static double DegreesToRadians = Math.PI / 180.0;
		public static double RadiansToDegrees = 180.0 / Math.PI;

		public static Point[] GetArcPoints( Point center, int startAngle, int endAngle, int radius )
		{
			// Circular arc in 15-degree steps; an inner radius of -1 makes an open arc start with
			// the center point, giving a pie wedge.
			return GetArcPointsFull(center, startAngle, endAngle, radius, radius, 15, -1);
		}

		public static Point[] GetArcPointsWithInset( Point center, int startAngle, int endAngle, int radiusX, int radiusY )
		{
			return GetArcPointsFull(center, startAngle, endAngle, radiusX, radiusY, 15, -1);
		}

		/// <summary>
		/// A positive inner radius below radiusX produces a ring band instead of a wedge.
		/// </summary>
		public static Point[] GetArcPointsWithStep( Point center, int startAngle, int endAngle, int radiusX, int radiusY, int innerRadius )
		{
			return GetArcPointsFull(center, startAngle, endAngle, radiusX, radiusY, 15, innerRadius);
		}

		public static Point[] GetArcPointsFull( Point center, int startAngle, int endAngle, int radiusX, int radiusY, int minAngle, int innerRadius )
		{
			// A zero or negative step would cause division by zero or an endless loop below, so it
			// is rejected with a localized ArgumentException.
			if (minAngle <= 0)
			{
				throw new System.ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Minimal angle should be positive"));
			}
			bool bIsCircle = false;
			// nZLenCoeff is the number of slots beyond num: 2 for an open arc (center or closing
			// point), 1 for a full circle whose last point closes the loop.
			int nZLenCoeff = 2;
			int zLen = innerRadius;

			// Any nonzero span that is a multiple of 360 becomes the full circle 0..360, so 90 to
			// 450 draws a whole ellipse. Other spans are ordered so that startAngle is not greater
			// than endAngle.
			if ((endAngle != startAngle) && (((endAngle - startAngle) % 360) == 0))
			{
				startAngle = 0;
				endAngle = 360;
				bIsCircle = true;
				nZLenCoeff = 1;
			}
			else
			{
				if (endAngle < startAngle)
				{
					int x = endAngle;
					endAngle = startAngle;
					startAngle = x;
				}
			}

			if (!bIsCircle)
			{
				// Shortens the span to less than a turn, e.g. 10 to 400 becomes 10 to 40.
				endAngle = startAngle + (endAngle - startAngle) % 360;
			}

			// num is the number of polygons used to build the arc.
			int num = (endAngle - startAngle) / minAngle;

			if (num == 0) num = 1;

			if (innerRadius < radiusX && innerRadius > 0)
			{
				// A ring band needs points on both the outer and the inner edge, so the slot count
				// doubles.
				num += num;
			}

			// Worked sizes with 15-degree steps: a 0..90 wedge has num 6 and 8 slots (center plus
			// 7 arc points); a 0..90 ring has num 12 and 14 slots (outer 0..6, inner 13..7); a
			// full circle has num 24 and 25 slots.
			Point[] _res = (Point[])Array.CreateInstance(typeof(Point), num+nZLenCoeff);
			double t = (double)(endAngle - startAngle) / (double)num;
			int j = 0;
			
			if (!bIsCircle)
			{
				// The center is prepended only for open arcs whose inner radius is negative or
				// larger than radiusX; an inner radius of 0 or equal to radiusX gives a bare arc
				// with no center.
				if (innerRadius > radiusX || innerRadius<0)
				{
					_res[0] = center;
					j = 1;
				}
			}

			double K;
			// For an ellipse, each visual angle is turned into the parametric angle at which a ray
			// at that angle meets the ellipse, and the inner Y radius is scaled by the same ratio.
			// Both angles are truncated to whole degrees.
			if (radiusX != radiusY)
			{
				K = (double)radiusX / (double)radiusY;

				zLen = DoubleToInt((double)(innerRadius * radiusY) / (double)radiusX);

				startAngle = DoubleToInt(_trigAdjust(startAngle * DegreesToRadians, K) * RadiansToDegrees);
				endAngle = DoubleToInt(_trigAdjust(endAngle * DegreesToRadians, K) * RadiansToDegrees);

				// The conversion can carry the end past 0/360, so 360 is added; the step is
				// recomputed and kept at 1 degree or more.
				if (endAngle < startAngle) 
					endAngle += 360;

				t = (double)(endAngle - startAngle) / (double)num;
				if (t < 1) t = 1;

			}

			if (innerRadius < radiusX && innerRadius > 0)
			{
				// num was doubled for a ring, but each pass writes one outer and one inner point,
				// so the step doubles back to the original spacing.
				t += t;
			}

			for (double i = startAngle; i <= endAngle; i += t)
			{
				// Floating-point steps can yield one pass more than the slots allow, so the loop
				// stops when the array is full.
				if (j>=_res.Length)
				{
					break;
				}
				_res[j].X = center.X + DoubleToInt(radiusX*Math.Cos(i*DegreesToRadians));
				_res[j].Y = center.Y + DoubleToInt(radiusY*Math.Sin(i*DegreesToRadians));
				if (innerRadius<radiusX && innerRadius>0)
				{
					// Inner points fill from the end of the array backwards, so the polygon runs
					// along the outer edge and then back along the inner edge, closing the band.
					int j1 = _res.Length-1-j;
					_res[j1].X = center.X + DoubleToInt(innerRadius*Math.Cos(i*DegreesToRadians));
					_res[j1].Y = center.Y + DoubleToInt(zLen*Math.Sin(i*DegreesToRadians));
				}
				j++;
			}

			// When the loop stops one slot short, the last slot receives the exact end point
			// instead of staying at the default (0,0).
			if (j==_res.Length-1)
			{
				_res[j].X = center.X + DoubleToInt(radiusX*Math.Cos(endAngle*DegreesToRadians));
				_res[j].Y = center.Y + DoubleToInt(radiusY*Math.Sin(endAngle*DegreesToRadians));
			}
			// For a ring, the two middle slots are overwritten with the exact end points on the
			// outer and inner edges, so the band ends precisely at endAngle despite the step
			// rounding.
			if (innerRadius<radiusX && innerRadius>0)
			{
				int j1 = _res.Length/2 - 1;
				_res[j1].X = center.X + DoubleToInt(radiusX*Math.Cos(endAngle*DegreesToRadians));
				_res[j1].Y = center.Y + DoubleToInt(radiusY*Math.Sin(endAngle*DegreesToRadians));
				j1++;
				_res[j1].X = center.X + DoubleToInt(innerRadius*Math.Cos(endAngle*DegreesToRadians));
				_res[j1].Y = center.Y + DoubleToInt(zLen*Math.Sin(endAngle*DegreesToRadians));
			}

			return _res;
		}

		private static double _trigAdjust( double angle, double ratio )
		{
			// Brings the angle into the range 0..2π before applying the tangent.
			for (; angle < 0d; angle += 2 * Math.PI) ;
			for (; angle > 2 * Math.PI; angle -= 2 * Math.PI) ;
			double m = Math.Atan(ratio * Math.Tan(angle)); 
			// Atan returns values only in (-π/2, π/2), so the quadrant is restored: with ratio 2,
			// 45° maps to about 63.4°, and 135° gives atan(-2) = -63.4° plus 180 = about 116.6°.
			if (angle > Math.PI / 2d  &&  angle <= 3 * Math.PI / 2d)
				m += Math.PI;
			if (m < 0) m += 2 * Math.PI;
			return m;
		}

		public static int FloatToInt( float value )
		{
			return (int)value;
		}

		public static int DoubleToInt( double value )
		{
			// Truncates toward zero rather than rounding, so 2.7 gives 2 and -2.7 gives -2.
			return (int)value;
		}

		/// <summary>
		/// Creates the arc's bounding figure.
		/// </summary>
		/// <param name="center">The center of the wrapping ellipse.</param>
		/// <param name="outerRadius">The X radius of the wrapping ellipse.</param>
		/// <param name="innerRadius">The Y radius of the wrapping ellipse.</param>
		/// <param name="minAngle">Minimal angle step.</param>
		/// <param name="segment">Number of arc.</param>
		/// <returns>Points array computed.</returns>
		public static Point[] GetSemiArcPoints( Point center, int outerRadius, int innerRadius, int minAngle, int segment )
		{
			if (minAngle <= 0)
			{
				throw new System.ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Minimal angle should be positive"));
			}
			// Divides one 45-degree slice into steps, e.g. minAngle 15 gives 3 steps of 15 and 4
			// points per edge, so 8 slots. Segment 2 covers 90..135 degrees.
			int n = 45 / minAngle;
			double t = 45.0 / n;
			n++;
			Point[] _res = (Point[])Array.CreateInstance(typeof(Point), 2*n);
			int i = 0;
			int a1 = segment * 45;
			int a2 = a1 + 45;
			double t1,t2;
			for (double ca = a1; ca <= a2; ca += t)
			{
				// The guard keeps floating-point accumulation from writing past the n points of
				// each edge.
				if (i < n)
				{
					t1 = Math.Sin(ca * DegreesToRadians);
					t2 = Math.Cos(ca * DegreesToRadians);
					_res[i].X = center.X + DoubleToInt(outerRadius * t2);
					_res[i].Y = center.Y + DoubleToInt(outerRadius * t1);
					_res[2 * n -i -1].X = center.X + DoubleToInt(innerRadius * t2);
					_res[2 * n - i - 1].Y = center.Y + DoubleToInt(innerRadius * t1);
					i++;
				}
			}
			// The last outer point and the first inner point are overwritten at a2 minus one
			// degree, so the slice stops at 134° for segment 2.
			t1 = Math.Sin((a2-1) * DegreesToRadians);
			t2 = Math.Cos((a2-1) * DegreesToRadians);
			_res[n-1].X = center.X + DoubleToInt(outerRadius * t2);
			_res[n-1].Y = center.Y + DoubleToInt(outerRadius * t1);
			_res[n].X = center.X + DoubleToInt(innerRadius * t2);
			_res[n].Y = center.Y + DoubleToInt(innerRadius * t1);
			
			return _res;
		}


		public static int UnitToPixels( Unit unit )
		{
			double r = unit.Value;
			switch ( unit.Type )
			{
				// Uses a fixed 96 dpi: 1 inch is 96 px, 2.54 cm is 96 px, 12 pt is 16 px and 1
				// pica is 16 px. Em multiplies by 16, Ex by 8 and Percentage by 6.4, so 100% gives
				// 640. Any other unit type keeps its raw value.
				case UnitType.Cm: r *= _dpi / 2.54; break;
				case UnitType.Em: r *= 16.0; break;
				case UnitType.Ex: r *= 8.0; break;
				case UnitType.Inch: r *= _dpi; break;
				case UnitType.Mm: r *= _dpi / 25.4; break;
				case UnitType.Percentage: r *= 6.4; break;
				case UnitType.Pica: r *= _dpi / 6.0; break;
				case UnitType.Point: r *= _dpi / 72.0; break;
				case UnitType.Pixel: break;
			}
			// Math.Round uses banker's rounding, so 2.5 gives 2 and 3.5 gives 4.
			return (int)Math.Round(r);
		}

		#region Smoothing drawing operations

		/// <summary>
		/// Fills and draws rounded rectangle with the specified brush and pen.
		/// </summary>
		/// <param name="graphics">Graphics context.</param>
		/// <param name="brush">Brush object.</param>
		/// <param name="pen">Pen object.</param>
		/// <param name="rect">Unit float rectangle object.</param>
		/// <param name="radius">Horizontal and vertical radius (offset from corners).</param>
		public static void DrawRoundedRectangle( System.Drawing.Graphics graphics, Brush brush, Pen pen, RectangleF rect, int radius )
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				int radX2 = radius * 2;
				// The path runs clockwise from the top-left corner; each corner arc has a diameter
				// of twice the radius, and the lines join the arc ends.
				path.AddArc(rect.Left, rect.Top, radX2, radX2, 180f, 90f);
				path.AddLine(rect.Left + radius, rect.Top, rect.Right - radius, rect.Top);
				path.AddArc(rect.Right - radX2, rect.Top, radX2, radX2, 270f, 90f);
				path.AddLine(rect.Right, rect.Top + radius, rect.Right, rect.Bottom - radius);
				path.AddArc(rect.Right - radX2, rect.Bottom - radX2, radX2, radX2, 0f, 90f);
				path.AddLine(rect.Right - radius, rect.Bottom, rect.Left + radius, rect.Bottom);
				path.AddArc(rect.Left, rect.Bottom - radX2, radX2, radX2, 90f, 90f);
				path.AddLine(rect.Left, rect.Bottom - radius, rect.Left, rect.Top + radius);
				// The caller's smoothing mode is restored afterwards, so the anti-aliasing does
				// not leak into later drawing. A null brush draws only the outline, and a null pen
				// only fills.
				SmoothingMode oldMode = graphics.SmoothingMode;
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				if (brush != null) 
					graphics.FillPath(brush, path);
				if (pen != null) 
					graphics.DrawPath(pen, path);
				graphics.SmoothingMode = oldMode;
			}
		}

		#endregion // smoothing drawing operations

		/// <summary>
		/// UnitToPixels always uses this fixed resolution, never the device's.
		/// </summary>
		private static double _dpi = 96.0;
	}
	#endregion
	#region class MappedFile
	internal class MappedFile
	{
		private string _filePath;
		private string _virtualPath;
		
		private static string GetDirectoryPart( string path, string defaultValue, char separator )
		{
			// Returns everything up to and including the last separator, e.g. "img/chart.png"
			// gives "img/". With no separator, a non-empty default is returned with a trailing
			// separator added, while an empty default gives "".
			int i = path.LastIndexOf(separator);
			if ( i < 0 )
			{
				if ( defaultValue.EndsWith(separator.ToString()) )
					return defaultValue;
				if ( defaultValue != null && defaultValue.Length > 0 )
					return defaultValue + separator;
			}
			if ( i == path.Length-1 ) 
				return path;
			return path.Substring(0, i + 1);
		}

		private static string GetFilePart( string path, string defaultValue, char separator )
		{
			// "img/chart.png" gives "chart.png", while "", null and "img/" give the default; a
			// path with no separator is returned whole.
			if ( path == null || path.Length == 0 ) 
				return defaultValue;
			int i = path.LastIndexOf(separator);
			if ( i < 0 ) 
				return path;
			if ( i == path.Length-1 ) 
				return defaultValue;
			return path.Substring(i + 1);
		}

		private static string GetUrlDirectory( string url, string defaultValue )
		{
			return MappedFile.GetDirectoryPart(url, defaultValue, '/');
		}

		private static string GetUrlFileName( string url, string defaultValue )
		{
			return MappedFile.GetFilePart(url, defaultValue, '/');
		}
		
		private static string GetLocalDirectory( string path )
		{
			return MappedFile.GetDirectoryPart(path, "", '\\');
		}

		private static string GetLocalFileName( string path )
		{
			return MappedFile.GetFilePart(path, "", '\\');
		}

		public MappedFile(System.Web.UI.Page page, string url, string defaultDirectory, string defaultFileName)
		{
			// Missing directory or file parts of the URL are filled from the defaults before
			// mapping.
			string f = GetUrlDirectory(url, defaultDirectory) + GetUrlFileName(url, defaultFileName);
			try
			{
				// _virtualPath is set only after MapPath succeeds, so both fields are either set
				// together or left unset.
				_filePath = page.MapPath( f ); _virtualPath = f;
			}
			catch 
			{
			}
			// If the first mapping throws, the URL is parsed with UriBuilder and only its path
			// part is mapped. If both attempts fail, _filePath stays null and HasMappedPath is
			// false.
			if ( _filePath == null )
			{
				try
				{
					System.UriBuilder u = new System.UriBuilder(url);
					f = u.Path;
					f = GetUrlDirectory(f, defaultDirectory) + GetUrlFileName(f, defaultFileName);
					_filePath = page.MapPath( f );
					_virtualPath = f;
				}
				catch
				{
				}
			}
		}

		public bool HasMappedPath()
		{
			return this._filePath != null;
		}

		public bool FileExists()
		{
			return this.HasMappedPath() && File.Exists(this._filePath);
		}
		
		public bool TouchFile()
		{
			// Any exception, including one caused by an unmapped null path, is swallowed and
			// reported as false; the other timestamp methods follow the same pattern.
			bool _retval = false;
			try
			{
				FileInfo _file = new FileInfo(this._filePath);
				_file.LastWriteTime = DateTime.Now;
				_retval = true;
			}
			catch
			{
			}
			return _retval;
		}

		public bool SetCreationTime( DateTime time )
		{
			bool _retval = false;
			try
			{
				FileInfo _file = new FileInfo(this._filePath);
				_file.CreationTime = time;
				_retval = true;
			}
			catch
			{
			}
			return _retval;
		}

		public bool ShiftCreationTime( TimeSpan offset )
		{
			bool _retval = false;
			try
			{
				FileInfo _file = new FileInfo( this._filePath );
				// A positive offset marks the file as expiring: written at time T with a 20-minute
				// offset, its creation time becomes T+20 minutes, and DeleteIfStale removes it
				// after that point.
				_file.CreationTime = _file.LastWriteTime.Add(offset);
				_retval = true;
			}
			catch
			{
			}
			return _retval;
		}

		public bool TouchWithOffset( TimeSpan offset )
		{
			bool _retval = false;
			try
			{
				FileInfo _file = new FileInfo( this._filePath );
				DateTime _now = DateTime.Now;
				_file.LastWriteTime = _now;
				// Resets the write time and the expiry together, measured from the same moment.
				_file.CreationTime = _now.Add( offset );
				_retval = true;
			}
			catch
			{
			}
			return _retval;
		}
		
		internal static bool DeleteIfStale( FileInfo file )
		{
			bool _retval = false;
			try
			{
				DateTime _write_time = file.LastWriteTime;
				DateTime _create_time = file.CreationTime;
				// Deletes only when the creation time is strictly later than the last write time
				// and already in the past; files with ordinary timestamps are never removed.
				if ( _create_time.CompareTo(_write_time) > 0 
					&& _create_time.CompareTo(DateTime.Now) < 0 )
				{
					file.Delete();
					_retval = true;
				}
			}
			catch
			{
			}
			return _retval;
		}

		internal static string ResolveUrlName( string url, string defaultValue )
		{
			return MappedFile.GetUrlFileName(url, defaultValue);
		}

		public bool DeleteMatchingFiles( string pattern ) 
		{
			bool _retval = false;
			// Exceptions from listing the directory are not caught here, unlike in the other
			// members.
			DirectoryInfo _dir = new DirectoryInfo( this.DirectoryPath() );
			foreach ( FileInfo _file in _dir.GetFiles( pattern ) )
			{
				// DeleteIfStale is the first operand, so it runs for every match; the second
				// operand only keeps the result true once any file has been deleted.
				if ( MappedFile.DeleteIfStale(_file) && !_retval )
					_retval = true;
			}
			return _retval;
		}
		
		public bool DeleteStaleFile() 
		{
			return MappedFile.DeleteIfStale( new FileInfo(this._filePath) );
		}

		public bool EnsureDirectory()
		{
			string name = this.DirectoryPath();
			// An empty directory name counts as success; false is returned only when creating the
			// directory throws.
			if ( name.Length > 0 && !Directory.Exists(name) )
			{
				try
				{
					Directory.CreateDirectory(name);
					return true;
				}
				catch { }
			}
			else return true;
			return false;
		}

		public string FilePath() { return this._filePath; }
		/// <summary>
		/// These are recomputed from the stored paths on each call, and directory results keep
		/// their trailing separator.
		/// </summary>
		public string DirectoryPath() { return MappedFile.GetLocalDirectory(this._filePath); }
		public string FileName() { return MappedFile.GetLocalFileName(this._filePath); }
		public string VirtualPath() { return this._virtualPath; }
		public string VirtualDirectory() { return MappedFile.GetUrlDirectory(this._virtualPath, ""); }
		public string VirtualFileName() { return MappedFile.GetUrlFileName(this._virtualPath, ""); }
	}
	#endregion
	#region class LicenseHolder
	internal class LicenseHolder
	{
		private LicenseInfo _license;
		/// <summary>
		/// Defaults to "none" when the parameterless constructor is used.
		/// </summary>
		private string _key = "none";
		/// <summary>
		/// Running is allowed until LoadLicense computes a different value.
		/// </summary>
		private bool _canRun = true;

		internal LicenseHolder()
		{
		}

		internal LicenseHolder(string key)
		{
			this._key = key;
		}

		internal bool CanRun()
		{
			return this._canRun;
		}

		internal void SaveLicense(bool save)
		{
			// Requires an earlier LoadLicense call, because _license is assigned only there.
			if (_license.j())
			{
				LicenseService.bk(_license.d(), _license, save);
			}
		}

		internal void LoadLicense(System.Type type, object instance)
		{
			LicenseInfo _info = LicenseService.a(type, instance, false);
			if (_info != null)
			{
				_license = _info;
				// The run flag is recomputed from the returned info; when none is returned, a
				// default LicenseInfo is built for the type and running stays allowed.
				this._canRun = !_info.c() || _info.e();
			}
			else
			{
				_license = new LicenseInfo(type, LicenseDefaults.c);
				this._canRun = true;
			}
		}

		internal string GetLicenseKey()
		{
			return this._key;
		}

		internal void ClearLicense()
		{
		}
	}
	#endregion
	#region SmartUrlEditor
	internal class BackImageUrlEditor : ImageUrlEditor
	{
		/// <summary>
		/// Gets the options supported by the ImageUrlEditor.
		/// </summary>
		protected override UrlBuilderOptions Options
		{
			get
			{
				// Stops the URL builder from producing absolute URLs.
				return UrlBuilderOptions.NoAbsolute;
			}
		}

	}
	#endregion
	#region class IisHelper
	internal class IisHelper
	{
		public static String GetVirtualDirectoryPath(System.DirectoryServices.DirectoryEntry path)
		{
			// Walks up parent entries until it reaches an IIsWebVirtualDir, whose Path property
			// gives the physical root, then appends each child's name on the way back down with
			// Path.Combine.
			if (path.SchemaClassName == "IIsWebVirtualDir")
				return (path.Properties["Path"].Value.ToString());
			else
				return Path.Combine(IisHelper.GetVirtualDirectoryPath(path.Parent), path.Name);
		}

		public static string[] GetLocalSiteNames( )
		{
			return GetSiteNames("localhost");
		}

		public static string[] GetSiteNames( string server )
		{
			// Lists the children of the W3SVC node on the given server and keeps the names of
			// those whose schema class is IIsWebServer, in enumeration order.
			System.DirectoryServices.DirectoryEntry path = new System.DirectoryServices.DirectoryEntry(string.Format("IIS://{0}/W3SVC", server));
			System.DirectoryServices.DirectoryEntries folders = path.Children;

			StringCollection _retval = new StringCollection();
			foreach (System.DirectoryServices.DirectoryEntry folder in folders)
			{
				if (folder.SchemaClassName == "IIsWebServer")
				{
					_retval.Add( folder.Name );
				}
			}
			string[] _res = new string[_retval.Count];
			_retval.CopyTo(_res, 0);
			return _res;
		}
	}
	#endregion
	#region class VisualStudioLocator
	internal class VisualStudioLocator
	{
		private object _dte;

		public VisualStudioLocator()
		{
			// The lookup runs once, in the constructor; if it finds nothing, GetDocumentPath
			// returns "".
			LoadActiveDocumentPath();
		}
		
		/// <summary>
		/// Returns a pointer to the running object table.
		/// </summary>
		[DllImport("ole32.dll")]
		private static extern int GetRunningObjectTable(int reserved, out System.Runtime.InteropServices.ComTypes.IRunningObjectTable prot);

		/// <summary>
		/// Create binding context.
		/// </summary>
		[DllImport("ole32.dll")]
		private static extern int CreateBindCtx(int reserved, out System.Runtime.InteropServices.ComTypes.IBindCtx pbind);

		~VisualStudioLocator()
		{
			this._dte = null;
		}
		// Finds a running object that is part of the running object table (ROT)
		private void FindRunningObject(string prefix, string suffix)
		{
		
			//---- Get a pointer to the running object table, then get an enumerator for it. ----
			System.Runtime.InteropServices.ComTypes.IRunningObjectTable _rot;
			GetRunningObjectTable( 0, out _rot );
			
			System.Runtime.InteropServices.ComTypes.IEnumMoniker _enum;
			_rot.EnumRunning( out _enum );
			_enum.Reset();

			//---- Go through the enumerator looking for the requested running object -----------
			System.Runtime.InteropServices.ComTypes.IBindCtx _bindCtx;
			string _name = "";
			object _object;
			System.Runtime.InteropServices.ComTypes.IMoniker[] _moniker = new System.Runtime.InteropServices.ComTypes.IMoniker[1];
			IntPtr _n = IntPtr.Zero;
			// Next returns 0 while it still delivers a moniker, and a fresh bind context is
			// created for each display-name query.
			while (_enum.Next(1, _moniker, _n) == 0)
			{
				CreateBindCtx(0 ,out _bindCtx );
				_moniker[0].GetDisplayName( _bindCtx, null, out _name );
				if (_name.StartsWith(prefix) && _name.EndsWith(suffix))
				{
					// The search stops at the first matching entry, so only one object is kept.
					_rot.GetObject( _moniker[0], out _object );
					_dte = _object;
					break;
				}
			}
		}
		
		private void LoadActiveDocumentPath()
		{
			// The suffix is this process's id, so only the entry registered for the hosting
			// process matches.
			FindRunningObject("!VisualStudio.DTE.", Process.GetCurrentProcess().Id.ToString());
			if (_dte != null)
			{
				// ActiveDocument and Path are read by late binding through reflection; when there
				// is no active document, the path stays "".
				object _doc = this._dte.GetType().InvokeMember("ActiveDocument", BindingFlags.GetProperty, null, this._dte, null );
				if (_doc != null)
				{
					_documentPath = (string)_doc.GetType().InvokeMember("Path", BindingFlags.GetProperty, null, _doc, null );
				}
			}
		}
		private string _documentPath = "";

		public string GetDocumentPath() { return this._documentPath;  }
	}
	#endregion
}
