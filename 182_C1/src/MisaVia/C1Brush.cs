/*
 * Describes a fill as a fore color, a back color and a style, and turns it into a frozen WPF Brush
 * on demand. Reading Brush goes through GetWPFBrush, which builds the brush once and caches it in
 * _brush. Transparent and Solid styles become a SolidColorBrush, four stripe styles become a
 * repeating LinearGradientBrush set up by FillGradientBrush, and every other style becomes a tiled
 * DrawingBrush with a background layer and a hatch layer. Each setter clears the cache, so the
 * next read rebuilds from current values. Serialization writes only the colors the style uses, and
 * the protected constructor reads them back under the same conditions.
 */
using System;
using System.Windows.Media;
using System.Reflection;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a brush.
	/// </summary>
	[Serializable]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class C1Brush : ISerializable
	{
		#region fields

		/// <summary>
		/// Both colors start as fully transparent black (alpha 0) and keep that value whenever no
		/// constructor or deserialization sets them, e.g. the fore color of a brush made with the
		/// one-color constructor.
		/// </summary>
		private Color _backColor = Color.FromArgb(0, 0, 0, 0);
		private Color _foreColor = Color.FromArgb(0, 0, 0, 0);
		private C1BrushStyleEnum _style;

		/// <summary>
		/// Cached frozen brush for the current colors and style; null means the next Brush read
		/// must rebuild it, and the setters reset it through OnPropertyChanged.
		/// </summary>
		private Brush _brush;

		#endregion //fields

		#region ctor

		/// <summary>
		/// The default constructor.
		/// </summary>
		public C1Brush()
		{
		}

		/// <summary>
		/// Constructor with parameters.
		/// </summary>
		/// <param name="foreColor">A brush foreground color.</param>
		/// <param name="backColor">A brush background color.</param>
		/// <param name="style">A <see cref="C1BrushStyleEnum"/> value.</param>
		public C1Brush(Color foreColor, Color backColor, C1BrushStyleEnum style)
		{
			_foreColor = foreColor;
			_backColor = backColor;
			_style = style;
		}

		/// <summary>
		/// Constructor with parameters.
		/// </summary>
		/// <param name="backColor">A brush background color.</param>
		public C1Brush(Color backColor)
		{
			// Only the back color is given, so the brush is solid and the fore color stays
			// transparent black.
			_backColor = backColor;
			_style = C1BrushStyleEnum.Solid;
		}

		#endregion //ctor

		#region public

		/// <summary>
		/// Gets or sets the brush foreground color.
		/// </summary>
		public Color ForeColor
		{
			get { return _foreColor; }
			set 
			{ 
				_foreColor = value;
				// Drops the cached brush so the next Brush read reflects the new color.
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the brush background color.
		/// </summary>
		public Color BackColor
		{
			get { return _backColor; }
			set 
			{
				_backColor = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="C1BrushStyleEnum"/> value.
		/// </summary>
		public C1BrushStyleEnum Style
		{
			get { return _style; }
			set 
			{ 
				_style = value;
				// Style selects which builder branch runs, so the cache must be dropped here too.
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets a frozen brush built from the current colors and style.
		/// </summary>
		public Brush Brush { get { return GetWPFBrush(); } }
		#endregion

		#region non-public
		/// <summary>
		/// Builds on the first call after a change and reuses the result afterwards. Styles with no
		/// case of their own here, such as Cross, DiagonalCross, Wave or ZigZag, fall through to
		/// GetDrawingBrush.
		/// </summary>
		private Brush GetWPFBrush()
		{
			if (_brush == null)
			{
				switch (Style)
				{
					case C1BrushStyleEnum.Transparent:
						_brush = new SolidColorBrush(Colors.Transparent);
						break;
					case C1BrushStyleEnum.Solid:
						// Solid uses only BackColor; ForeColor has no effect on it.
						_brush = new SolidColorBrush(BackColor);
						break;
					case C1BrushStyleEnum.BackwardDiagonal:
						{
							// The vector runs in absolute units from (0,0) to (7,7), about 9.9
							// units long, so the stripe pattern repeats every 9.9 units along the
							// down-right diagonal and the stripes lie across it.
							LinearGradientBrush brush = new LinearGradientBrush();
							brush.StartPoint = new Point(0, 0);
							brush.EndPoint = new Point(7, 7);
							FillGradientBrush(ref brush);
							_brush = brush;
						}
						break;
					case C1BrushStyleEnum.ForwardDiagonal:
						{
							LinearGradientBrush brush = new LinearGradientBrush();
							// The same pattern with the vector flipped in y, so the stripes lie
							// across the up-right diagonal instead.
							brush.StartPoint = new Point(0, 7);
							brush.EndPoint = new Point(7, 0);
							FillGradientBrush(ref brush);
							_brush = brush;
						}
						break;
					case C1BrushStyleEnum.Vertical:
						{
							LinearGradientBrush brush = new LinearGradientBrush();
							// A horizontal vector 10 units long varies color only with x, giving
							// vertical stripes at x 4 to 4.5 and 9 to 9.5 in every 10-unit period.
							brush.StartPoint = new Point(0, 1);
							brush.EndPoint = new Point(10, 1);
							FillGradientBrush(ref brush);
							_brush = brush;
						}
						break;
					case C1BrushStyleEnum.Horizontal:
						{
							LinearGradientBrush brush = new LinearGradientBrush();
							// A vertical vector 12 units long gives horizontal stripes at y 4.8 to
							// 5.4 and 10.8 to 11.4 in every 12-unit period.
							brush.StartPoint = new Point(1, 0);
							brush.EndPoint = new Point(1, 12);
							FillGradientBrush(ref brush);
							_brush = brush;
						}
						break;
					default:
						_brush = GetDrawingBrush();
						break;
				}
				if (_brush != null)
				{
					_brush.Freeze();
				}
			}
			// Each caller gets its own frozen copy, and the cached instance itself is never
			// returned.
			Brush result = _brush.CloneCurrentValue();
			result.Freeze();
			return result;
		}

		/// <summary>
		/// Ten stops form hard-edged stripes because stops that share an offset switch color
		/// instantly. In each period BackColor covers 0 to 0.4, 0.45 to 0.9 and 0.95 to 1, and
		/// ForeColor covers 0.4 to 0.45 and 0.9 to 0.95, so two thin fore stripes appear per
		/// period.
		/// </summary>
		private void FillGradientBrush(ref LinearGradientBrush brush)
		{
			GradientStopCollection brushStops = new GradientStopCollection();
			GradientStop gradientStop = null;
			// 1 : First stop: BgColor
			gradientStop = new GradientStop();
			gradientStop.Offset = 0.1;
			gradientStop.Color = BackColor;
			brushStops.Add(gradientStop);
			// 2 : Second stop: BgColor
			gradientStop = new GradientStop();
			gradientStop.Offset = 0.4;
			gradientStop.Color = BackColor;
			brushStops.Add(gradientStop);
			// 3 : Third stop: FgColor
			gradientStop = new GradientStop();
			gradientStop.Offset = 0.4;
			gradientStop.Color = ForeColor;
			brushStops.Add(gradientStop);
			// 4 : Fourth stop: FgColor
			gradientStop = new GradientStop();
			gradientStop.Offset = 0.45;
			gradientStop.Color = ForeColor;
			brushStops.Add(gradientStop);
			// 5 : Fifth stop: BgColor
			gradientStop = new GradientStop();
			gradientStop.Offset = 0.45;
			gradientStop.Color = BackColor;
			brushStops.Add(gradientStop);
			// 6 : Sixth stop: BgColor
			gradientStop = new GradientStop();
			gradientStop.Offset = 0.9;
			gradientStop.Color = BackColor;
			brushStops.Add(gradientStop);
			// 7 : Seventh stop: FgColor
			gradientStop = new GradientStop();
			gradientStop.Offset = 0.9;
			gradientStop.Color = ForeColor;
			brushStops.Add(gradientStop);
			// 8 : Eigth stop: ForeColor
			gradientStop = new GradientStop();
			gradientStop.Offset = 0.95;
			gradientStop.Color = ForeColor;
			brushStops.Add(gradientStop);
			// 9 : Nineth stop: BackColor
			gradientStop = new GradientStop();
			gradientStop.Offset = 0.95;
			gradientStop.Color = BackColor;
			brushStops.Add(gradientStop);
			// 10 : last stop: BgColor
			gradientStop = new GradientStop();
			gradientStop.Offset = 1;
			gradientStop.Color = BackColor;
			brushStops.Add(gradientStop);
			// Set linear gradient brush stops:
			brush.GradientStops = brushStops;
			// Set other brush properties:
			brush.SpreadMethod = GradientSpreadMethod.Repeat;
			// Absolute mapping reads Start and End points as device-independent units rather than
			// fractions of the painted area, and Repeat continues the pattern beyond the vector,
			// so stripe spacing does not depend on the size being filled.
			brush.MappingMode = BrushMappingMode.Absolute;
		}

		/// <summary>
		/// The tile is a BackColor rectangle with ForeColor lines over it; absolute viewport units
		/// with Stretch None keep each tile at a fixed size.
		/// </summary>
		private DrawingBrush GetDrawingBrush()
		{
			DrawingBrush result = new DrawingBrush();
			result.ViewportUnits = BrushMappingMode.Absolute;
			result.TileMode = TileMode.Tile;
			result.Stretch = Stretch.None;
			// Set up proper viewport:
			switch (Style)
			{
				case C1BrushStyleEnum.Wave:
				case C1BrushStyleEnum.ZigZag:
					// Wave and ZigZag get a tile half as tall, 6 by 3, so their pattern repeats
					// every 3 units vertically instead of every 6.
					result.Viewport = new Rect(0, 0, 6, 3);
					break;
				default:
					result.Viewport = new Rect(0, 0, 6, 6);
					break;
			}
			// Prepare Brush drawings:
			DrawingGroup backDrawing = GetBackgroundDrawing(result);
			// The viewport must already be set, because both drawings size their geometry from
			// forBrush.Viewport.
			DrawingGroup hatchDrawing = GetHatchDrawing(result);
			DrawingGroup combinedDrawing = new DrawingGroup();
			// The background is added first so the hatch lines paint over it.
			combinedDrawing.Children.Add(backDrawing);
			combinedDrawing.Children.Add(hatchDrawing);
			// Set DrawingGroup of DrawingBrush to our Hatch Drawing:
			result.Drawing = combinedDrawing;
			return result;
		}

		private DrawingGroup GetBackgroundDrawing(DrawingBrush forBrush)
		{
			DrawingGroup result = new DrawingGroup();
			GeometryDrawing drDrawing = new GeometryDrawing();
			SolidColorBrush scBrush = new SolidColorBrush(BackColor);
			drDrawing.Brush = scBrush;
			// The rectangle covers the whole tile, e.g. 0,0,6,6, so no gap shows between tiles.
			RectangleGeometry rg = new RectangleGeometry(forBrush.Viewport);
			drDrawing.Geometry = rg;
			result.Children.Add(drDrawing);
			return result;
		}

		private DrawingGroup GetHatchDrawing(DrawingBrush forBrush)
		{
			DrawingGroup result = new DrawingGroup();
			GeometryDrawing drDrawing = new GeometryDrawing();
			// Pen:
			SolidColorBrush scBrush = new SolidColorBrush(ForeColor);
			Pen pen = new Pen(scBrush, 0.5);
			drDrawing.Pen = pen;
			// Geometry:
			Geometry hatchGeometry = null;
			switch (Style)
			{
				// One horizontal line at y 1 and one vertical line at x 1 across the tile form a
				// grid with a 6-unit pitch.
				case C1BrushStyleEnum.Cross:
					GeometryGroup cross = new GeometryGroup();
					cross.Children.Add(new LineGeometry(new Point(0, 1), new Point(forBrush.Viewport.Width, 1)));
					cross.Children.Add(new LineGeometry(new Point(1, 0), new Point(1, forBrush.Viewport.Height)));
					hatchGeometry = cross;
					break;
				case C1BrushStyleEnum.DiagonalCross:
					GeometryGroup diagonalCross = new GeometryGroup();
					// Corner-to-corner lines make an X in each tile, and neighbouring tiles join
					// them into a diagonal lattice.
					diagonalCross.Children.Add(new LineGeometry(new Point(0, 0), new Point(forBrush.Viewport.Width, forBrush.Viewport.Height)));
					diagonalCross.Children.Add(new LineGeometry(new Point(forBrush.Viewport.Width, 0), new Point(0, forBrush.Viewport.Height)));
					hatchGeometry = diagonalCross;
					break;
				default:
					// Any other style gets one horizontal line at y 1, so lines fall 3 units apart
					// with the 6 by 3 tile and 6 units apart otherwise.
					hatchGeometry = new LineGeometry(new Point(0, 1), new Point(forBrush.Viewport.Width, 1));
					break;
			}
			drDrawing.Geometry = hatchGeometry;
			result.Children.Add(drDrawing);
			return result;
		}

		/// <summary>
		/// Only clears the cache and raises no event; the rebuild happens lazily in GetWPFBrush.
		/// </summary>
		private void OnPropertyChanged()
		{
			_brush = null;
		}

		#endregion

		#region ISerializable Members
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Style is always written; Transparent stores nothing else, Solid adds backColor, and
			// every other style adds both colors.
			info.AddValue("style", _style, typeof(C1BrushStyleEnum));
			if (_style != C1.MisaVia.C1BrushStyleEnum.Transparent)
			{
				info.AddValue("backColor", GetARGBstring(_backColor));
				if (_style != C1BrushStyleEnum.Solid)
				{
					info.AddValue("foreColor", GetARGBstring(_foreColor));
				}
			}
		}
		#endregion

		#region .Net Serialization Support
		// used by .Net serialization:
		/// <summary>
		/// Deserializes the object.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected C1Brush(SerializationInfo info, StreamingContext context)
		{
			// Keys are read under the same conditions they were written, so a color that was not
			// stored keeps its transparent-black initial value instead of being looked up.
			_style = (C1BrushStyleEnum)info.GetValue("style", typeof(C1BrushStyleEnum));
			if (_style != C1.MisaVia.C1BrushStyleEnum.Transparent)
			{
				string rgb = info.GetString("backColor");
				_backColor = PlatformIndependenceHelper.ParseARGBString(rgb);
				if (_style != C1BrushStyleEnum.Solid)
				{
					rgb = info.GetString("foreColor");
					_foreColor = PlatformIndependenceHelper.ParseARGBString(rgb);
				}
			}
			// Clears the cache so the first Brush read builds from the loaded values.
			OnPropertyChanged();
		}
		#endregion //.Net Serialization Support

		#region overrides

		#region Equals

		/// <summary>
		/// <see cref="Object.Equals(object)" />
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equality stays by reference: two brushes with the same colors and style are not
			// equal.
			return base.Equals (obj);
		}

		#endregion

		#region GetHashCode

		/// <summary>
		/// <see cref="Object.GetHashCode" />
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		#endregion

		/// <summary>
		/// Returns the "A, R, G, B" string of the specified color.
		/// </summary>
		public static string GetARGBstring(Color color)
		{
			// Joins the channels in A, R, G, B order with a comma and space, e.g. A 255, R 16, G
			// 32, B 48 gives "255, 16, 32, 48"; both colors are serialized in this form.
			return color.A.ToString() + ", " +
				color.R.ToString() + ", " +
				color.G.ToString() + ", " +
				color.B.ToString();
		}
		#endregion //overrides
	}
}
