using System;
using System.Collections;
using System.Collections.Generic;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Represents a shape on a worksheet.
	/// </summary>
	public abstract class XLShape : ICloneable
	{
		#region ** fields
		internal XLSheet    _sheet;
		internal int        _id ;
		internal int		_row;
		internal int		_col;
		Windows.Foundation.Point _start;
		Windows.Foundation.Point _end;
		object              _tag;
		float               _rotation ;
		string              _hyperlink;
		ShapeFlags          _options;
		float               _lineWidth ;
		Windows.UI.Color    _lineColor ;
		XLShapeLineStyleEnum _lineStyle ;
		XLShapeDashedLineStyleEnum _dashedLineStyle ;
		Windows.UI.Color    _foreColor ;
		Windows.UI.Color    _fillColor ;
		int                 _fillOpacity ;
		int                 _filled = 0 ;
		Windows.UI.Color    _shadowColor;
		string              _name;
		string              _description;
		byte[]              _childAnchorData;
		ObjectOptionFlags   _objOptionFlags = ObjectOptionFlags.Locked | ObjectOptionFlags.Printable | ObjectOptionFlags.AutoFill | ObjectOptionFlags.AutoLine;
		long                _objOptionExFlags = -1;
		Dictionary<ushort, int> _knownOpaque = new Dictionary<ushort, int>();
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="XLShape" /> class.
		/// </summary>
		internal XLShape()
		{
			// Colors start as transparent white for fore and fill and opaque black for line and
			// shadow; CreateProperties writes a color only when it differs from these defaults, so
			// the two sets of values must stay in step.
			AnchorType = AnchorType.Default;
			_foreColor = Windows.UI.Color.FromArgb(0, 255, 255, 255);
			_fillColor = Windows.UI.Color.FromArgb(0, 255, 255, 255);
			_shadowColor = Windows.UI.Color.FromArgb(255, 0, 0, 0);
			_lineColor = Windows.UI.Color.FromArgb(255, 0, 0, 0);
			// 65536 is full opacity in the 16.16 fixed-point scale that FillOpacity clamps to and
			// CreateProperties treats as the default.
			_fillOpacity = 65536;
			_objOptionExFlags = -1;

			// -1 marks a shape without an id; ShapeCollection compares shapes by id, so shapes
			// still at -1 all match one another.
			_id = -1;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLShape" /> class.
		/// </summary>
		internal XLShape(XLSheet sheet)
			: this()
		{
			_sheet = sheet;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a value indicating whether the shape is empty. Empty shapes have zero width and/or height.
		/// </summary>
		public abstract bool IsEmpty { get; }

		/// <summary>
		/// Gets the Id of this shape.
		/// </summary>
		public int Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Gets or sets a number of row for top-left corner of this shape.
		/// </summary>
		public int Row
		{
			get { return _row; }
			// Negative row and column values are clamped to 0.
			set { _row = Math.Max(0, value); }
		}

		/// <summary>
		/// Gets or sets a number of column for top-left corner of this shape
		/// </summary>
		public int Column
		{
			get { return _col; }
			set { _col = Math.Max(0, value); }
		}

		/// <summary>
		/// Gets a reference to the XLSheet object containing this shape.
		/// </summary>
		public XLSheet Sheet
		{
			get { return _sheet; }
		}

		/// <summary>
		/// Gets a reference to the workbook containing this shape.
		/// </summary>
		public C1XLBook Workbook
		{
			get { return _sheet == null ? null : _sheet.Book; }
		}

		/// <summary>
		/// Gets or sets the shape's base rectangle (not taking rotation into account).
		/// </summary>
		public Windows.Foundation.Rect Rectangle
		{
			get
			{
				// Start and end may be stored in any order; the rectangle is normalised so width
				// and height are never negative.
				var ps = new Windows.Foundation.Point(Math.Min(_start.X, _end.X), Math.Min(_start.Y, _end.Y));
				var height = Math.Abs(_start.Y - _end.Y);
				var width = Math.Abs(_start.X - _end.X);
				return new Windows.Foundation.Rect(ps.X, ps.Y, width, height);
			}
			set
			{
				// Assigning an equal rectangle keeps the stored points, which preserves the order
				// they were set in.
				if (value != Rectangle)
				{
					_start = new Windows.Foundation.Point(value.Left, value.Top);
					_end = new Windows.Foundation.Point(value.Right, value.Bottom);
				}
			}
		}

		/// <summary>
		/// Gets or sets the rotation angle in degrees.
		/// </summary>
		public float Rotation
		{
			get { return _rotation; }
			set { _rotation = value; }
		}

		/// <summary>
		/// Gets or sets the width of the shape's border.
		/// </summary>
		public float LineWidth
		{
			get { return _lineWidth; }
			set { _lineWidth = value; }
		}

		/// <summary>
		/// Gets or sets the color of the shape's border.
		/// </summary>
		public Windows.UI.Color LineColor
		{
			get { return _lineColor; }
			set { _lineColor = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating the style of the line.
		/// </summary>
		public XLShapeLineStyleEnum LineStyle
		{
			get
			{
				return _lineStyle;
			}
			set
			{
				_lineStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the style of the dashed line. This applies only when LineStyle is Dashed.
		/// </summary>
		public XLShapeDashedLineStyleEnum DashedLineStyle
		{
			get
			{
				return _dashedLineStyle;
			}
			set
			{
				_dashedLineStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the shape's foreground color.
		/// </summary>
		internal Windows.UI.Color ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}
		/// <summary>
		/// Gets or sets the shape's shadow color.
		/// </summary>
		internal Windows.UI.Color ShadowColor
		{
			get { return _shadowColor; }
			set { _shadowColor = value; }
		}

		/// <summary>
		/// Gets or sets the shape's background color.
		/// </summary>
		internal Windows.UI.Color FillColor
		{
			get { return _fillColor; }
			set
			{
				// A transparent fill sets the filled property to a fixed non-zero value, and any
				// other color clears it; CreateProperties writes the property only when it is
				// non-zero.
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
			// Clamped to 0..65536, where 65536 means fully opaque.
			set { _fillOpacity = Math.Max(0, Math.Min((int)value, 65536)); }
		}

		/// <summary>
		/// Gets or sets the hyperlink for a shape.
		/// </summary>
		public string Hyperlink
		{
			get { return _hyperlink == null ? string.Empty : _hyperlink; }
			set { _hyperlink = value; }
		}

		/// <summary>
		/// Gets or sets an application-defined value associated with the shape.
		/// </summary>
		internal object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		internal Windows.Foundation.Point StartPoint
		{
			get { return _start; }
			set { _start = value; }
		}

		internal Windows.Foundation.Point EndPoint
		{
			get { return _end; }
			set { _end = value; }
		}

		internal virtual AnchorType AnchorType { get; set; }

		internal abstract ShapeType ShapeType { get; }

		internal abstract bool IsClientTextbox { get; }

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
				// -1 means nothing was set explicitly, so a value is derived from the shape type;
				// a comment-anchored rectangle or text box gets 0.
				if (_objOptionExFlags != -1)
					return _objOptionExFlags;

				switch (ShapeType)
				{
					case ShapeType.PictureFrame:
						return 19860828;
					case ShapeType.Rectangle:
					case ShapeType.RoundRectangle:
					case ShapeType.TextBox:
						if (AnchorType != AnchorType.Comment)
							return 96906900442913604;
						return 0;
					default:
						return 19859168;
				}
			}
			set { _objOptionExFlags = value; }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Overridden to support ICloneable.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}
		/// <summary>
		/// Clones the shape.
		/// </summary>
		public XLShape Clone()
		{
			return Clone(null);
		}
		/// <summary>
		/// Clones the shape onto another XLSheet object.
		/// </summary>
		/// <param name="sheet">The destination XLSheet.</param>
		/// <returns>A cloned XLShape object.</returns>
		internal virtual XLShape Clone(XLSheet sheet)
		{
			// This is a shallow copy, so reference fields such as the property dictionary, the
			// child anchor bytes and the image are shared with the original. The copy is detached
			// from its sheet (or attached to the given one).
			var result = (XLShape)this.MemberwiseClone();
			result._sheet = sheet;
			return result;
		}

		#endregion

		#region BIFF8 support

		/// <summary>
		/// Handles the properties this class recognises, keyed by id after masking with IdMask, and
		/// returns the rest so that a subclass or the writer can keep them.
		/// </summary>
		protected internal virtual IDictionary ParseProperties(IDictionary properties)
		{
			var extraOpaque = new Dictionary<ushort, int>();
			//parse recognized
			foreach (ushort id in properties.Keys)
			{
				int value = (int)properties[id];
				int pid = id & ObjectPropertyIdFlags.IdMask;
				switch (pid)
				{
					case ObjectPropertyIds.Rotation:
						// Rotation is stored in 16.16 fixed point; for example 5898240 / 65536 =
						// 90 degrees.
						_rotation = value / 65536.0f;
						continue;
					case ObjectPropertyIds.Colour://3.40.42
						// This raw value is replaced by palette index 80 before the color lookup.
						if (value == 14811135)
							value = 80;
						// Only the low 16 bits are used as a palette index. The workbook's palette
						// is used when the shape belongs to a book, and the default palette
						// otherwise.
						_foreColor = _sheet != null && _sheet.Book != null ? _sheet.Book.ColorFromIndex(value & ushort.MaxValue) : XLStyle.ColorFromIndex(value & ushort.MaxValue);
						continue;
					case ObjectPropertyIds.FillOpacity://3.4224
						FillOpacity = (int)value;
						continue;
					case ObjectPropertyIds.FillColor:
						if (value == 14811135)
							value = 80;
						_fillColor = _sheet != null && _sheet.Book != null ? _sheet.Book.ColorFromIndex(value & ushort.MaxValue) : XLStyle.ColorFromIndex(value & ushort.MaxValue);
						continue;
					case ObjectPropertyIds.IHlp2Filled:
						_filled = value;
						continue;
					case ObjectPropertyIds.LineColour:
						_lineColor = _sheet != null && _sheet.Book != null ? _sheet.Book.ColorFromIndex(value & ushort.MaxValue) : XLStyle.ColorFromIndex(value & ushort.MaxValue);
						continue;
					case ObjectPropertyIds.PenW:
						// The pen width is stored in 1/635 units; for example 635 reads back as a
						// width of 1.
						_lineWidth = value / (float)635;
						continue;
					case ObjectPropertyIds.LineStyle:
						_lineStyle = (XLShapeLineStyleEnum)value;
						continue;
					case ObjectPropertyIds.DashedLineStyle:
						_dashedLineStyle = (XLShapeDashedLineStyleEnum)value;
						continue;
					// These ids are kept as they were read and written back unchanged. The first
					// value seen for an id is the one kept.
					case 0x007F:
					case 0x01FF:
					case 0x033F:
						if (_knownOpaque.ContainsKey(id) == false)
							_knownOpaque.Add(id, value);
						continue;
				}

				//pass to extra
				extraOpaque.Add(id, value);
			}
			return extraOpaque;
		}

		/// <summary>
		/// Writes only properties that differ from the defaults. Each id is added through
		/// IDictionary.Add, so the caller must pass a dictionary that does not already hold these
		/// ids.
		/// </summary>
		protected internal virtual void CreateProperties(IDictionary properties)
		{
			//3.40.272
			if (_rotation != 0f)
				properties.Add(ObjectPropertyIds.Rotation, (int)Math.Round(_rotation * 65536.0f, 0));

			if (_foreColor != Windows.UI.Color.FromArgb(0, 255, 255, 255))
			{
				int color = _sheet != null && _sheet.Book != null ? _sheet.Book.IndexFromColor(_foreColor) : XLStyle.IndexFromColor(_foreColor);
				properties.Add(ObjectPropertyIds.Colour, color | XlObjExtraFlags.SerializeColor);
			}
			//3.4224
			if (_fillOpacity != 65536)
				properties.Add(ObjectPropertyIds.FillOpacity, _fillOpacity);
			if (_fillColor != Windows.UI.Color.FromArgb(0, 255, 255, 255))
			{
				int color = _sheet != null && _sheet.Book != null ? _sheet.Book.IndexFromColor(_fillColor) : XLStyle.IndexFromColor(_fillColor);
				properties.Add(ObjectPropertyIds.FillColor, color | XlObjExtraFlags.SerializeColor);
			}
			//2.4.149
			if (_filled != 0)
				properties.Add(ObjectPropertyIds.IHlp2Filled, _filled);
			if (_lineColor != Windows.UI.Color.FromArgb(255, 0, 0, 0))
			{
				int color = _sheet != null && _sheet.Book != null ? _sheet.Book.IndexFromColor(_lineColor) : XLStyle.IndexFromColor(_lineColor);
				properties.Add(ObjectPropertyIds.LineColour, color | XlObjExtraFlags.SerializeColor);
			}
			// The line style and dash style are written only when a line width is set. The line
			// style is also left out when it is Single.
			if (_lineWidth > 0)
				properties.Add(ObjectPropertyIds.PenW, (int)Math.Round((_lineWidth) * 635, 0));
			if (_lineWidth > 0 && _lineStyle != XLShapeLineStyleEnum.Single)
				properties.Add(ObjectPropertyIds.LineStyle, (int)_lineStyle);
			if (_lineWidth > 0)
				properties.Add(ObjectPropertyIds.DashedLineStyle, (int)_dashedLineStyle);

			//known opaque
			if (_knownOpaque.Count > 0)
			{
				// Raw keys with their flag bits are written back, so they must not collide with
				// the ids added above.
				foreach (var key in _knownOpaque.Keys)
					properties.Add(key, _knownOpaque[key]);
			}
		}

		#endregion
	}

	/// <summary>
	/// Represents a picture shape in form of XLShape object.
	/// </summary>
	public class XLPictureShape : XLShape
	{
		private XLPictureViewType _view;
		private string _fileName;
		private Windows.UI.Color _transparent = Windows.UI.Color.FromArgb(0, 0, 0, 0);
		private float _brightness = 0.5f;
		private float _contrast = 0.5f;
		internal Windows.UI.Xaml.Media.Imaging.WriteableBitmap _img;
		internal double _leftClip, _topClip, _rightClip, _bottomClip;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="XLPictureShape"/> class.
		/// </summary>
		/// <param name="img">Image for the picture shape.</param>
		/// <param name="x">The horizontal position of the picture shape.</param>
		/// <param name="y">The vertical position of the picture shape.</param>
		public XLPictureShape(Windows.UI.Xaml.Media.Imaging.WriteableBitmap img, int x, int y)
			: this(null, img, x, y, -1, -1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLPictureShape"/> class.
		/// </summary>
		/// <param name="img">Image for the picture shape.</param>
		/// <param name="x">The horizontal position of the picture shape.</param>
		/// <param name="y">The vertical position of the picture shape.</param>
		/// <param name="width">The width of the picture shape.</param>
		/// <param name="height">The height of the picture shape.</param>
		public XLPictureShape(Windows.UI.Xaml.Media.Imaging.WriteableBitmap img, int x, int y, int width, int height)
			: this(null, img, (double)x, (double)y, (double)width, (double)height)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLPictureShape "/> class.
		/// </summary>
		/// <param name="img">Image for the picture shape.</param>
		/// <param name="rc">The position of the picture shape.</param>
		public XLPictureShape(Windows.UI.Xaml.Media.Imaging.WriteableBitmap img, Windows.Foundation.Rect rc)
			: this(null, img, rc.X, rc.Y, rc.Width, rc.Height)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLPictureShape"/> class.
		/// </summary>
		/// <param name="img">Image for the picture shape.</param>
		public XLPictureShape(Windows.UI.Xaml.Media.Imaging.WriteableBitmap img)
			: this(null, img, 0, 0, -1, -1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLPictureShape"/> class.
		/// </summary>
		public XLPictureShape(Windows.UI.Xaml.Media.Imaging.WriteableBitmap img, Windows.Foundation.Size cellSize, Windows.UI.Xaml.HorizontalAlignment align, Windows.UI.Xaml.VerticalAlignment valign, ImageScaling scale)
			: this(null, img, 0, 0, -1, -1)
		{
			// Sizes are in twips. Stretch fills the cell, Scale keeps the aspect ratio so the
			// image fits, and any other mode keeps the natural size.
			Windows.Foundation.Size szPicture = GetImageSizeInTwips(img);
			switch (scale)
			{
				case ImageScaling.Stretch:
					szPicture = cellSize;
					break;
				case ImageScaling.Scale:
					// For example, a 2000x1000 picture in a 1000x1000 cell gives a factor of 0.5,
					// so it becomes 1000x500.
					double sc = Math.Min(cellSize.Width / szPicture.Width, cellSize.Height / szPicture.Height);
					szPicture.Width = (int)Math.Round(szPicture.Width * sc);
					szPicture.Height = (int)Math.Round(szPicture.Height * sc);
					break;
			}

			var rc = new Windows.Foundation.Rect(new Windows.Foundation.Point(), szPicture);
			switch (valign)
			{
				case Windows.UI.Xaml.VerticalAlignment.Bottom:
					rc.Y += cellSize.Height - szPicture.Height;
					break;
				case Windows.UI.Xaml.VerticalAlignment.Center:
					rc.Y += (cellSize.Height - szPicture.Height) / 2;
					break;
			}

			switch (align)
			{
				case Windows.UI.Xaml.HorizontalAlignment.Right:
					rc.X += cellSize.Width - szPicture.Width;
					break;
				case Windows.UI.Xaml.HorizontalAlignment.Center:
					rc.X += (cellSize.Width - szPicture.Width) / 2;
					break;
			}

			// if clip, fix top/left (bottom/right are appropriate)
			if (scale == ImageScaling.Clip)
			{
				// top/left?
				if (rc.Y < 0)
				{
					TopClip = -rc.Y;
					rc.Height += rc.Y;
					rc.Y = 0;
				}
				if (rc.X < 0)
				{
					LeftClip = -rc.X;
					rc.Width += rc.X;
					rc.X = 0;
				}
				// right/bottom?
				if (rc.Right > cellSize.Width)
				{
					RightClip = rc.Right - cellSize.Width;
					rc.Width = cellSize.Width - rc.X;
				}
				if (rc.Bottom > cellSize.Height)
				{
					BottomClip = rc.Bottom - cellSize.Height;
					rc.Height = cellSize.Height - rc.Y;
				}
			}
			//
			Rectangle = rc;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLPictureShape"/> class.
		/// </summary>
		/// <param name="sheet">The XLSheet containing the picture shape.</param>
		/// <param name="img">Image for the picture shape.</param>
		/// <param name="x">The horizontal position of the picture shape.</param>
		/// <param name="y">The vertical position of the picture shape.</param>
		/// <param name="width">The width of the picture shape.</param>
		/// <param name="height">The height of the picture shape.</param>
		public XLPictureShape(XLSheet sheet, Windows.UI.Xaml.Media.Imaging.WriteableBitmap img, double x, double y, double width, double height)
			: this(sheet, img)
		{ 
			if(img != null)
			{
				// A negative width or height means the natural image size in twips is used. This
				// only works when an image is given.
				if(width < 0 || height < 0)
				{
					Windows.Foundation.Size sz = GetImageSizeInTwips(img);
					if (width < 0)
						width = sz.Width;
					if (height < 0)
						height = sz.Height;
				}
			}

			base.Rectangle = new Windows.Foundation.Rect(x, y, width, height);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XLPictureShape"/> class.
		/// </summary>
		/// <param name="sheet">The XLSheet containing the picture shape.</param>
		/// <param name="img">Image for the picture shape.</param>
		internal XLPictureShape(XLSheet sheet, Windows.UI.Xaml.Media.Imaging.WriteableBitmap img)
			: base(sheet)
		{ 
			_img = img;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a value indicating whether the shape is empty. Empty shapes have zero width and/or height.
		/// </summary>
		public override bool IsEmpty
		{
			get { return _img == null; }
		}

		/// <summary>
		/// Gets an Image object containing the picture.
		/// </summary>
		public Windows.UI.Xaml.Media.Imaging.WriteableBitmap Image
		{
			get { return _img; }
		}

		/// <summary>
		/// Gets or sets a value indicating how the picture is to be displayed.
		/// </summary>
		public XLPictureViewType ViewType
		{
			get { return _view; }
			set { _view = value; }
		}

		/// <summary>
		/// Gets or sets the brightness of the picture as a floating point number between between 0.0 and 1.0.
		/// </summary>
		public float Brightness
		{
			get { return _brightness; }
			set { _brightness = Math.Max(0f, Math.Min(1f, value)); }
		}

		/// <summary>
		/// Gets or sets the contrast of the picture as a floating point number between between 0.0 and 1.0.
		/// </summary>
		public float Contrast
		{
			get { return _contrast; }
			set { _contrast = Math.Max(0f, Math.Min(1f, value)); }
		}

		/// <summary>
		/// Gets or sets the brightness of the picture as an integer percentage between -100 and 100.
		/// </summary>
		public float BrightnessInPercents
		{
			// Maps the stored range 0..1 to -100..100; for example 0.75 becomes 50.
			get { return (_brightness - 0.5f) * 200; }
			set { Brightness = value / 200 + 0.5f; }
		}

		/// <summary>
		/// Gets or sets the contrast of the picture as an integer percentage between -100 and 100.
		/// </summary>
		public float ContrastInPercents
		{
			get { return (_contrast - 0.5f) * 200; }
			set { Contrast = value / 200 + 0.5f; }
		}

		/// <summary>
		/// Gets or sets a color to be considered transparent when reading a picture in the drawing.
		/// </summary>
		public Windows.UI.Color Transparent
		{
			get { return _transparent; }
			set { _transparent = value; }
		}

		/// <summary>
		/// Gets or sets image's left boundary. This value is calculated from original image width.
		/// </summary>
		public double LeftClip
		{
			get { return Math.Round(_leftClip * ImageSize.Width); }
			// Stored as a fraction of the original image size, capped at 1; for example 720 twips
			// of a 1440-twip-wide image is stored as 0.5. The value is not floored at 0.
			set { _leftClip = Math.Min(1, value / ImageSize.Width); }
		}

		/// <summary>
		/// Gets or sets image's right boundary. This value is calculated from original image width.
		/// </summary>
		public double RightClip
		{
			get { return Math.Round(_rightClip * ImageSize.Width); }
			set { _rightClip = Math.Min(1, value / ImageSize.Width); }
		}

		/// <summary>
		/// Gets or sets image's top boundary. This value is calculated from original image height.
		/// </summary>
		public double TopClip
		{
			get { return Math.Round(_topClip * ImageSize.Height); }
			set { _topClip = Math.Min(1, value / ImageSize.Height); }
		}

		/// <summary>
		/// Gets or sets image's bottom boundary. This value is calculated from original image height.
		/// </summary>
		public double BottomClip
		{
			get { return Math.Round(_bottomClip * ImageSize.Height); }
			set { _bottomClip = Math.Min(1, value / ImageSize.Height); }
		}

		/// <summary>
		/// Gets original image size.
		/// </summary>
		public Windows.Foundation.Size ImageSize
		{
			get 
			{
                // With no image, the shape's own rectangle acts as the original size so that the
                // clip fractions can still be worked out.
                if (_img == null)
                {
                    Windows.Foundation.Rect bounds = this.Rectangle;
                    return new Windows.Foundation.Size(bounds.Width, this.Rectangle.Height);
                }
				Windows.Foundation.Size sz = GetImageSizeInTwips(_img);
				return sz;
			}
		}

		/// <summary>
		/// Gets or sets image file name, the name that was used for loading the image, if any.
		/// </summary>
		public string FileName
		{
			get { return _fileName == null ? string.Empty : _fileName; }
			set { _fileName = value; }
		}

		#endregion

		#region Overrides

		internal override ShapeType ShapeType
		{
			get { return ShapeType.PictureFrame; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Picture; }
		}

		internal override bool IsClientTextbox
		{
			get { return false; }
		}

		/// <summary>
		/// Runs the base parse first and then handles only the properties the base did not
		/// recognise.
		/// </summary>
		protected internal override IDictionary ParseProperties(IDictionary properties)
		{
			var extraOpaque = new Dictionary<ushort, int>();
			properties = base.ParseProperties(properties);
			//parse recognized
			foreach (ushort id in properties.Keys)
			{
				int value = (int)properties[id];
				int pid = id & ObjectPropertyIdFlags.IdMask;
				switch (pid)
				{
					// Bottom crop is read into the top clip and top crop into the bottom clip.
					// CreateProperties writes them with the same swap, so the values survive a
					// read and write unchanged.
					case ObjectPropertyIds.BottomCrop:
						_topClip = (float)Math.Min(1f, (value / 65535f));
						break;
					case ObjectPropertyIds.TopCrop:
						_bottomClip = (float)Math.Min(1f, (value / 65535f));
						break;
					case ObjectPropertyIds.LeftCrop:
						_leftClip = (float)Math.Min(1f, (value / 65535f));
						break;
					case ObjectPropertyIds.RightCrop:
						_rightClip = (float)Math.Min(1f, (value / 65535f));
						break;
					case ObjectPropertyIds.PictureFileDetails:
						// The stored value is a 1-based index into the workbook's images. A value
						// of 0 would index -1.
						if (value > 0 && value <= Workbook._images.Count)
							_img = Workbook._images[value - 1];
						break;
					case ObjectPropertyIds.TransparentColor:
						_transparent = Windows.UI.Color.FromArgb((byte)((value >> 24) & 0xFF), (byte)((value & 0xFF0000) >> 16),
										(byte)((value & 0xFF00) >> 8), (byte)((value & 0xFF)));
						break;
					case ObjectPropertyIds.Contrast:
						_contrast = GetContrast(value);
						break;
					case ObjectPropertyIds.Gamma:
						// Brightness is stored as an offset from 0.5 in 16.16 fixed point; for
						// example 16384 reads as 0.75.
						_brightness = 0.5f + (value / 65536f);
						break;
					case ObjectPropertyIds.ImageAccessoryData:
						switch ((value & 0xFF))
						{
							case 4:
								_view = XLPictureViewType.GrayScale;
								break;
							case 6:
								_view = XLPictureViewType.BlackAndWhite;
								break;
							default:
								_view = XLPictureViewType.Auto;
								break;
						}
						break;
					default:
						extraOpaque.Add(id, value);
						break;
				}
			}
			return extraOpaque;
		}

		protected internal override void CreateProperties(IDictionary properties)
		{
			// Always written, even when the image is not in the workbook; in that case IndexOf
			// returns -1 and the value written is 0.
			properties.Add(ObjectPropertyIds.PictureFileDetails, 1 + Workbook._images.IndexOf(_img));
			if (_topClip > 0)
				properties.Add(ObjectPropertyIds.BottomCrop, (int)Math.Round(_topClip * 65535));
			if (_bottomClip > 0)
				properties.Add(ObjectPropertyIds.TopCrop, (int)Math.Round(_bottomClip * 65535));
			if (_leftClip > 0)
				properties.Add(ObjectPropertyIds.LeftCrop, (int)Math.Round(_leftClip * 65535));
			if (_rightClip > 0)
				properties.Add(ObjectPropertyIds.RightCrop, (int)Math.Round(_rightClip * 65535));
			// Packed as ARGB, which is the inverse of the unpacking in ParseProperties.
			if (_transparent != Windows.UI.Color.FromArgb(0, 0, 0, 0))
				properties.Add(ObjectPropertyIds.TransparentColor, (((_transparent.A << 24) + (_transparent.R << 16) + (_transparent.G << 8)) + _transparent.B));
			if (_contrast != 0.5f)
				properties.Add(ObjectPropertyIds.Contrast, GetContrast(_contrast));
			if (_brightness != 0.5f)
				properties.Add(ObjectPropertyIds.Gamma, (int)Math.Round((_brightness - 0.5f) * 65536, 0));
			if (_view != XLPictureViewType.Auto)
			{
				// The high bits 0x06 are always set, and the low byte selects grayscale (4) or
				// black and white (6), matching the values ParseProperties reads.
				int val = 0x060000;
				if (_view == XLPictureViewType.GrayScale)
					val |= 0x000004;
				else if (_view == XLPictureViewType.BlackAndWhite)
					val |= 0x000006;
				properties.Add(ObjectPropertyIds.ImageAccessoryData, val);
			}
			base.CreateProperties(properties);
		}

		#endregion

		#region Private stuff

		/// <summary>
		/// The resolution is fixed at 96 dpi, so the zero checks below never trigger. 1440 twips
		/// make an inch, so 96 pixels become 1440 twips.
		/// </summary>
		internal static Windows.Foundation.Size GetImageSizeInTwips(Windows.UI.Xaml.Media.Imaging.WriteableBitmap img)
		{
			// resolution?
			float dpiX = 96;
			float dpiY = 96;
			//
			if (dpiX == 0)
				dpiX = 96f;
			if (dpiY == 0)
				dpiY = 96f;
			// this is in twips
			int w = (int)Math.Round(img.PixelWidth * 1440 / dpiX);
			int h = (int)Math.Round(img.PixelHeight * 1440 / dpiY);
			var sz = new Windows.Foundation.Size(w, h);
			return sz;
		}

		/// <summary>
		/// Turns a 16.16 value into the range 0..1 with 1.0 (65536) at the midpoint 0.5. For
		/// example 2.0 becomes 1 - 1/4 = 0.75 and 0.5 becomes 0.25. int.MaxValue stands for full
		/// contrast.
		/// </summary>
		internal static float GetContrast(int value)
		{
			if (value == int.MaxValue)
				return 1.0f;
			float ctrst = value / 65536f;
			if (ctrst == 1)
				ctrst = 0.5f;
			else if (ctrst > 1)
				ctrst = 1 - 1 / (ctrst * 2);
			else if (ctrst < 1)
				ctrst /= 2;
			return ctrst;
		}
		/// <summary>
		/// This is the inverse of the integer overload. For example 0.75 gives 1/(2-1.5) = 2.0,
		/// written as 131072. A value of 1.0 would divide by zero, so it is written as
		/// int.MaxValue.
		/// </summary>
		internal static int GetContrast(float value)
		{
			double ctrst = Math.Max(0f, Math.Min(value, 1f));
			if (ctrst == 1.0)
				return int.MaxValue;
			if (ctrst == 0.5)
				ctrst = 1;
			else if (ctrst > 0.5)
				ctrst = 1 / (2 - ctrst * 2);
			else if (ctrst < 0.5)
				ctrst *= 2;

			return (int)Math.Round(ctrst * 65536);
		}

		#endregion
	}

	/// <summary>
	/// Represents a collection of XLShape objects.
	/// </summary>
	public class ShapeCollection : IEnumerable
	{
		// fields
		XLSheet  _sheet;
		List<XLShape> _list = new List<XLShape>();

		// construction
		internal ShapeCollection(XLSheet sheet)
		{
			_sheet = sheet;
		}
		// standard IEnumerable
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		/// <summary>
		/// Gets the XLShape with the specified index.
		/// </summary>
		public XLShape this[int index]
		{
			get { return _list[index]; }
		}
		/// <summary>
		/// Gets the number of shapes in this collection.
		/// </summary>
		public int Count
		{
			get { return _list.Count; }
		}
		/// <summary>
		/// Gets the XLSheet object containing this collection.
		/// </summary>
		public XLSheet Sheet
		{
			get { return _sheet; }
		}

		/// <summary>
		/// Determines whether the collection contains a specific shape.
		/// </summary>
		public bool Contains(XLShape shape)
		{
			return Contains(shape.Id);
		}
		/// <summary>
		/// Determines whether the collection contains a shape with specific id.
		/// </summary>
		public bool Contains(int id)
		{
			return !(IndexOf(id) == -1);
		}

		/// <summary>
		/// Gets the index of a specific XLShape object.
		/// </summary>
		public int IndexOf(XLShape shape)
		{
			return IndexOf(shape.Id);
		}
		/// <summary>
		/// Gets the index of a XLShape object with specific id.
		/// </summary>
		public int IndexOf(int id)
		{
			for (int i = 0; i < _list.Count; i++)
			{
				if(this[i].Id == id)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Removes a specific shape from the collection.
		/// </summary>
		public bool Remove(XLShape shape)
		{
			int index = _list.IndexOf(shape);
			if (index >= 0)
			{
				_list.RemoveAt(index);
				return true;
			}
			return shape == null ? false : Remove(shape.Id);
		}

		/// <summary>
		/// Removes a shape with specific id from the collection.
		/// </summary>
		public bool Remove(int id)
		{
			int index = IndexOf(id);
			if (index < 0)
				return false;
			_list.RemoveAt(index);
			return true;
		}

		/// <summary>
		/// Adds a shape to the end of the collection.
		/// </summary>
		public XLShape Add(XLShape shape)
		{
			return Insert(_list.Count, shape);
		}
		/// <summary>
		/// Inserts a shape to the collection at a specific position.
		/// </summary>
		public virtual XLShape Insert(int index, XLShape shape)
		{
			// An empty shape (one with no picture) is ignored and null is returned instead of the
			// shape.
			if(shape.IsEmpty)
				return null;
			// check that shape is not already in this collection
			if (shape.Sheet != null && Contains(shape))
			{
				var msg = Strings.ShapeAlreadyInSheet;
				throw new ArgumentException(msg);
			}
			// update reference
			shape._sheet = _sheet;
			_list.Insert(index, shape);
			return shape;
		}

		internal void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		internal ShapeCollection Clone(XLSheet sheet)			
		{
			ShapeCollection result = new ShapeCollection(sheet);
			foreach(XLShape shape in this)
			{
				// The parameterless Clone detaches the copy from any sheet, so Add skips the
				// duplicate check and then attaches the copy to the new sheet.
				result.Add(shape.Clone());
			}
			return result;
		}
	}
}
