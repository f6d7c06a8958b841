using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
	#region Enums

	/// <summary>
	/// Specifies the type of the line style to use.
	/// </summary>
	public enum XLShapeLineStyleEnum
	{
		/// <summary>
		///	Represents no style. The border line will be transparent and invisible
		/// </summary>
		None = -1,
		/// <summary>
		/// Represents a single line
		/// </summary>
		Simple = 0,
		/// <summary>
		/// Represents the lines side by side
		/// </summary>
		Double = 1,
		/// <summary>
		/// Represents a thick line beside a thin one
		/// </summary>
		ThickThin = 2,
		/// <summary>
		/// Represents a thin line beside a thick one
		/// </summary>
		ThinThick = 3,
		/// <summary>
		/// Represents three lines side by side
		/// </summary>
		Triple = 4,
	}

	/// <summary>
	/// Specifies the type of the dashed line style to use.
	/// </summary>
	public enum XLShapeDashedLineStyleEnum
	{
		Solid = 0,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		SquareDot,
		ShortDash,
		LongDash,
		ShortDashDot,
		LongDashDot,
		LongDashDotDot,
	}
		

	/// <summary>
	/// The values are the drawing format's shape type codes (also used in VML shape type ids).
	/// </summary>
	internal enum ShapeType
	{
		None = 0,
		Rectangle = 1,
		Normal = Rectangle,
		RoundRectangle = 2,
		TextBox = 202,
		Line = 20,
		Polyline = 0x0FFE,
		Polygon = 0x0FFF,
		Arc = 19,
		PictureFrame = 75,
		HostControl = 201,
	}

	#endregion

#if !WINDOWS_UWP // the UWP workbook's shape is 466_C1XamlExcel/src/XLShape.cs
	#region XLShapeBase

	/// <summary>
	/// Represents the base class for various shapes such as TextShape, Polygon, Arc etc.
	/// </summary>
	public abstract class XLShape : ICloneable
	{
		#region ** fields
		internal XLSheet _sheet;
		internal int _id;
		internal int _row;
		internal int _col;
		Point _start;
		Point _end;

		object _tag;
		float _rotation;
		string _hyperlink;
		ShapeFlags _options;
		float _lineWidth;
		Color _lineColor;
		XLShapeLineStyleEnum _lineStyle;
		XLShapeDashedLineStyleEnum _dashedLineStyle;
		Color _foreColor;
		Color _fillColor;
		int _fillOpacity;
		int _filled;
		Color _shadowColor;

		string _name;
		string _description;
		byte[] _childAnchorData;
		ObjectOptionFlags _objOptionFlags;
		long _objOptionExFlags;

		Dictionary<ushort, int> _knownOpaque;

		OpaqueRecord _link;
		#endregion

		#region ** ctors
		internal XLShape()
		{
			_objOptionFlags = ObjectOptionFlags.Locked | ObjectOptionFlags.Printable |
				ObjectOptionFlags.AutoFill | ObjectOptionFlags.AutoLine;

			_knownOpaque = new Dictionary<ushort, int>();
			AnchorType = AnchorType.Default;
			_foreColor = Color.Transparent;
			_fillColor = Color.Transparent;
			_shadowColor = Color.Black;
			_lineColor = Color.Black;
			_fillOpacity = 65536;
			_objOptionExFlags = -1;
			_id = -1;
		}
		internal XLShape(XLSheet sheet)
			: this ()
		{
			_sheet = sheet;
		}

		#endregion

		#region ** implementation
		object ICloneable.Clone()
		{
			return Clone();
		}
		public XLShape Clone()
		{
			return Clone(null);
		}
		internal virtual XLShape Clone(XLSheet sheet)
		{
			// Shallow copy, so the clone shares reference fields such as the opaque-property
			// dictionary and child anchor bytes with the source.
			var result = (XLShape)MemberwiseClone();
			result._sheet = sheet;
			return result;
		}
		#endregion

		/// <summary>
		/// Gets an unique identifier for the shape.
		/// </summary>
		public int Id
		{
			get { return _id; }
		}
		/// <summary>
		/// Gets or sets a value that indicates the row index of the shape to occupy.
		/// </summary>
		public int Row
		{
			get { return _row; }
			// Negative indexes are clamped to 0.
			set { _row = Math.Max(0, value); }
		}
		/// <summary>
		/// Gets or sets a value that indicates the column index of the shape to occupy.
		/// </summary>
		public int Column
		{
			get { return _col; }
			set { _col = Math.Max(0, value); }
		}

		/// <summary>
		/// Gets <see cref="XLSheet"/> containing this shape.
		/// </summary>
		public XLSheet Sheet { get { return _sheet; } }
		/// <summary>
		/// Gets <see cref="C1XLBook"/> containing this shape.
		/// </summary>
		public C1XLBook Workbook
		{
			get { return _sheet == null ? null : _sheet.Book; }
		}

		/// <summary>
		/// Gets or sets the rectangle that bounds the shape.
		/// </summary>
		public Rectangle Rectangle
		{
			get
			{
				// The corners may be stored in either order; the rectangle is normalized so width
				// and height are never negative.
				var start = new Point(Math.Min(_start.X, _end.X), Math.Min(_start.Y, _end.Y));
				int height = Math.Abs(_start.Y - _end.Y);
				int width = Math.Abs(_start.X - _end.X);
				return new Rectangle(start.X, start.Y, width, height);
			}
			set
			{
				// Only a changed rectangle resets the two corner points, so an unchanged value
				// keeps their original order.
				if (value != Rectangle)
				{
					_start = value.Location;
					_end = new Point(value.Right, value.Bottom);
				}
			}
		}
		/// <summary>
		/// Gets or sets the shape's rotation angle.
		/// </summary>
		public float Rotation
		{
			get { return _rotation; }
			set { _rotation = value; }
		}

		/// <summary>
		/// Gets or sets the size of the shape's line.
		/// </summary>
		public float LineWidth
		{
			get { return _lineWidth; }
			set { _lineWidth = value; }
		}

		/// <summary>
		/// Gets or sets the color of the shape's line.
		/// </summary>
		public Color LineColor
		{
			get { return _lineColor; }
			set { _lineColor = value; }
		}
		/// <summary>
		/// Gets or sets the shape's line style (None, Simple or Parallel) .
		/// </summary>
		public XLShapeLineStyleEnum LineStyle
		{
			get { return _lineStyle; }
			set { _lineStyle = value; }
		}

		/// <summary>
		/// Gets or sets the shape's line style.
		/// </summary>
		public XLShapeDashedLineStyleEnum DashedLineStyle
		{
			get { return _dashedLineStyle; }
			set { _dashedLineStyle = value; }
		}

		/// <summary>
		/// Gets or sets the shape's foreground color.
		/// </summary>
		internal Color ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}

		/// <summary>
		/// Gets or sets the shape's shadow color.
		/// </summary>
		internal Color ShadowColor
		{
			get { return _shadowColor; }
			set { _shadowColor = value; }
		}
		/// <summary>
		/// Gets or sets the shape's fill color.
		/// </summary>
		internal Color FillColor
		{
			get { return _fillColor; }
			set
			{
				// Setting a transparent fill stores 1114128 as the filled flags and any other
				// color stores 0; the value is written out as property 447 when nonzero.
				_filled = XLStyle.IsTransparent(value) ? 1114128 : 0;
				_fillColor = value;
			}
		}
		/// <summary>
		/// Gets or sets the shape's fill opacity.
		/// </summary>
		internal int FillOpacity
		{
			get { return _fillOpacity; }
			// Clamped to 0..65536, where 65536 is fully opaque and is the default that is not
			// written out.
			set { _fillOpacity = Math.Max(0, Math.Min(value, 1 << 16)); }
		}
		/// <summary>
		/// Gets or sets a url that the shape should link to.
		/// </summary>
		public string Hyperlink
		{
			get { return _hyperlink == null ? string.Empty : _hyperlink; }
			set { _hyperlink = value; }
		}

		/// <summary>
		/// Gets or sets a tag value that corresponds to the XLSHape. 
		/// Tag property is used mainly used to define custom data associated with the object.
		/// </summary>
		internal object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		internal Point StartPoint
		{
			get { return _start; }
			set { _start = value; }
		}

		internal Point EndPoint
		{
			get { return _end; }
			set { _end = value; }
		}

		internal virtual AnchorType AnchorType { get; set; }

		internal string Name
		{
			get { return _name == null ? string.Empty : _name; }
			set { _name = value; }
		}

		internal string Description
		{
			get { return _description == null ? string.Empty : _description; }
			set { _description = value; }
		}

		internal ShapeFlags Options
		{
			get { return _options; }
			set { _options = value; }
		}

		internal OpaqueRecord LinkRecord
		{
			get { return _link; }
			set { _link = value; }
		}

		internal byte[] ChildAnchorData
		{
			get { return _childAnchorData; }
			set { _childAnchorData = value; }
		}

		internal ObjectOptionFlags ObjectOptionFlags
		{
			get { return _objOptionFlags; }
			set { _objOptionFlags = value; }
		}

		internal long ObjectOptionExFlags
		{
			get
			{
				// -1 means not set, and a default is then picked from the shape type and anchor,
				// so it changes when those change.
				if (_objOptionExFlags == -1)
				{
					switch (ShapeType)
					{
						case ShapeType.TextBox:
						case ShapeType.Normal:
							return AnchorType == AnchorType.Comment ? 0 : 96906900442913604L;
						case ShapeType.PictureFrame:
							return 19860828L;
						default:
							return 19859168L;
					}
				}
				return _objOptionExFlags;
			}
			set { _objOptionExFlags = value; }
		}

		public abstract bool IsEmpty { get; }
		internal abstract ShapeType ShapeType { get; }
		internal abstract bool IsClientTextbox { get; }
		#region Parse & Create Properties

		/// <summary>
		/// Reads the properties this class understands into fields and returns the rest; every
		/// value must be boxed as an int or the cast throws.
		/// </summary>
		protected internal virtual IDictionary ParseProperties(IDictionary properties)
		{
			var unknown = new Dictionary<ushort, int>();
			foreach (ushort id in properties.Keys)
			{
				int value = (int)properties[id];
				// Only the low 14 bits pick the property; the high bits are flags, so the original
				// id with its flags is kept as the key when stored.
				switch (id & 0x3FFF)
				{
					case 4:
						// The stored value is fixed point with 65536 units per degree, so 5898240
						// reads back as 90 degrees.
						_rotation = (float)value / 65536f;
						break;
					case 385:
						// 14811135 is remapped to index 0x50 before the lookup; every other value
						// keeps only its low 16 bits as a color index.
						if (value == 14811135)
							value = 0x50;
						// A shape attached to a workbook resolves colors through that book's
						// palette, and a detached shape falls back to the default palette.
						_foreColor = _sheet != null && _sheet.Book != null ? _sheet.Book.ColorFromIndex(value & 0xFFFF) : XLStyle.ColorFromIndex(value & 0xFFFF);
						break;
					case 386:
						FillOpacity = value;
						break;
					case 387:
						if (value == 14811135)
							value = 0x50;
						_fillColor = _sheet != null && _sheet.Book != null ? _sheet.Book.ColorFromIndex(value & 0xFFFF) : XLStyle.ColorFromIndex(value & 0xFFFF);
						break;
					case 447:
						_filled = value;
						break;
					case 448:
						_lineColor = _sheet != null && _sheet.Book != null ? _sheet.Book.ColorFromIndex(value & 0xFFFF) : XLStyle.ColorFromIndex(value & 0xFFFF);
						break;
					case 459:
						// Line width is stored in units of 635 per point, so 6350 reads back as 10
						// points.
						_lineWidth = (float)value / 635f;
						break;
					case 461:
						_lineStyle = (XLShapeLineStyleEnum)value;
						break;
					case 462:
						_dashedLineStyle = (XLShapeDashedLineStyleEnum)value;
						break;
					// These ids are not interpreted but are kept and written back unchanged; only
					// the first value seen for an id is kept.
					case 127:
					case 511:
					case 831:
						if (!_knownOpaque.ContainsKey(id))
							_knownOpaque.Add(id, value);
						break;
					default:
						// Unhandled ids go back to the caller so that a derived shape can
						// interpret them or keep them.
						unknown.Add(id, value);
						break;
				}
			}
			return unknown;
		}

		/// <summary>
		/// Writes only values that differ from the defaults set in the constructor, so a default
		/// shape adds almost nothing to the dictionary.
		/// </summary>
		protected internal virtual void CreateProperties(IDictionary properties)
		{
			if (_rotation != 0f)
				properties.Add((ushort)4, (int)Math.Round((double)(_rotation * 65536), 0));
			if (_foreColor != Color.Transparent)
			{
				int colorIndex = _sheet != null && _sheet.Book != null ? _sheet.Book.IndexFromColor(_foreColor) : XLStyle.IndexFromColor(_foreColor);
				// The color index is written with bit 134217728 set, and the parse step ignores
				// that bit by masking with 0xFFFF.
				properties.Add((ushort)385, colorIndex | 134217728);
			}
			if (_fillOpacity != 65536)
				properties.Add((ushort)386, _fillOpacity);
			if (_fillColor != Color.Transparent)
			{
				int colorIndex = _sheet != null && _sheet.Book != null ? _sheet.Book.IndexFromColor(_fillColor) : XLStyle.IndexFromColor(_fillColor);
				properties.Add((ushort)387, colorIndex | 134217728);

			}
			if (_filled != 0)
				properties.Add((ushort)447, _filled);
			if (_lineColor != Color.Black)
			{
				int colorIndex = _sheet != null && _sheet.Book != null ? _sheet.Book.IndexFromColor(_lineColor) : XLStyle.IndexFromColor(_lineColor);
				properties.Add((ushort)448, colorIndex | 134217728);
			}
			if (_lineWidth > 0.0f)
			{
				properties.Add((ushort)459, (int)Math.Round((double)(_lineWidth * 635), 0));
			}
			// Line style and dash style are written only for a visible width, so a zero-width line
			// carries no style properties.
			if (_lineWidth > 0.0f && _lineStyle != XLShapeLineStyleEnum.None)
			{
				properties.Add((ushort)461, (int)_lineStyle);
			}
			if (_lineWidth > 0.0f)
			{
				properties.Add((ushort)462, (int)_dashedLineStyle);
			}
			// Re-emits the kept opaque values under their original flagged ids; a key already
			// present in the dictionary makes Add throw.
			if (_knownOpaque.Count > 0)
			{
				foreach (var id in _knownOpaque.Keys)
				{
					properties.Add(id, _knownOpaque[id]);
				}
			}
		}


		#endregion Parse & Create Properties
	}
	#endregion
#endif
}
