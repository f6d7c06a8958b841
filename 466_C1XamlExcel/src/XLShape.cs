
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// Represents a shape object on Excel worksheet.
    /// </summary>
    public abstract class XLShape : ICloneable
    {
        #region Fields

        // background color cannot be transparent in Excel, 
        // when transparent set background to auto and set fill flag
        Color _foreColor, _fillColor, _shadowColor, _lineColor;
        /// <summary>
        /// Owning sheet; null for a shape cloned with no target sheet, and then colors fall back to
        /// the default palette lookups.
        /// </summary>
        internal XLSheet _sheet;
        internal int _id, _row, _col;
        int _fillOpacity;
        int _filled;
        Point _start, _end;
        object _tag;
        float _rotation;
        string _hyperlink;
        ShapeFlags _options;
        string _name, _description;
        byte[] _childAnchorData;
        ObjectOptionFlags _objOptionFlags;
        long _objOptionExFlags;
        float _lineWidth;
        XLShapeLineStyleEnum _lineStyle;
        XLShapeDashedLineStyleEnum _dashedLineStyle;
        

        /// <summary>
        /// Raw property values for the ids 127, 511 and 831, captured on read and written back
        /// unchanged so a round trip keeps them.
        /// </summary>
        Dictionary<ushort, int> _knownOpaque = new Dictionary<ushort, int>();
        #endregion

        #region Constructor

        /// <summary>
        /// Defaults set here are the same values CreateProperties treats as "unchanged" and skips,
        /// so changing one here also changes what gets written.
        /// </summary>
        internal XLShape()
        {
            _objOptionFlags = ObjectOptionFlags.Locked | ObjectOptionFlags.Printable | ObjectOptionFlags.AutoFill | ObjectOptionFlags.AutoLine;
            AnchorType = AnchorType.Default;
            // Alpha 0 marks the automatic color; it is compared against this exact value on write.
            _foreColor = Color.FromArgb(0, 255, 255, 255); // auto color
            _fillColor = Color.FromArgb(0, 255, 255, 255); // auto color
            _shadowColor = Color.FromArgb(255, 0, 0, 0); // black color
            _lineColor = Color.FromArgb(255, 0, 0, 0);
            // 65536 is full opacity in the 16.16 fixed-point scale used by FillOpacity.
            _fillOpacity = 65536;
            // -1 means "not set"; ObjectOptionExFlags then returns a default picked by shape type.
            _objOptionExFlags = -1;
            _id = -1;
        }

        internal XLShape(XLSheet sheet) : this()
        {
            _sheet = sheet;
        }

        #endregion

        #region ICloneable

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this shape object.
        /// </summary>
        /// <returns>New <see cref="XLShape"/> instance with copy of all properties.</returns>
        public XLShape Clone()
        {
            return Clone(null);
        }

        /// <summary>
        /// Shallow copy: the clone shares _knownOpaque and _childAnchorData with the source, so
        /// changing either one affects both shapes.
        /// </summary>
        internal virtual XLShape Clone(XLSheet sheet)
        {
            XLShape x = (XLShape)MemberwiseClone();
            x._sheet = sheet;
            return x;
        }

        #endregion

        #region Object Model


        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
        }
        /// <summary>
        /// Gets or sets the index of the start row (zero based).
        /// </summary>
        public int Row
        {
            get
            {
                return _row;
            }
            set
            {
                _row = Math.Max(0, value);
            }
        }

        /// <summary>
        /// Gets or sets the index of the start column (zero based).
        /// </summary>
        public int Column
        {
            get
            {
                return _col;
            }
            set
            {
                _col = Math.Max(0, value);
            }
        }

        /// <summary>
        /// Gets if this shape is empty (has no text).
        /// </summary>
        public abstract bool IsEmpty { get; }

        internal abstract ShapeType ShapeType { get; }

        internal abstract bool IsClientTextbox { get; }

        /// <summary>
        /// Gets the parent sheet.
        /// </summary>
        public XLSheet Sheet
        {
            get { return _sheet; }
        }

        /// <summary>
        /// Gets the parent workbook.
        /// </summary>
        public C1XLBook Workbook
        {
            get { return _sheet == null ? null : _sheet.Book; }
        }

        /// <summary>
        /// Gets or sets the area occupied by a shape object on the Excel worksheet. 
        /// This area is defined by a rectangle with upper left coordinates (x1, y1) 
        /// and lower right coordinates (x2, y2)."
        /// </summary>
        public Rect Rectangle
        {
            // Normalizes so the rectangle is valid whichever corner _start and _end hold, e.g.
            // start (50,40), end (10,20) gives x=10, y=20, w=40, h=20.
            get
            {
                Point p = new Point(Math.Min(_start.X, _end.X), Math.Min(_start.Y, _end.Y));
                double h = Math.Abs(_start.Y - _end.Y);
                double w = Math.Abs(_start.X - _end.X);
                return new Rect(p.X, p.Y, w, h);
            }
            set
            {
                // Points are only reset on a real change, so an equal rectangle keeps the stored
                // orientation of start and end.
                if (value != Rectangle)
                {
                    _start = new Point(value.Left, value.Top);
                    _end = new Point(value.Right, value.Bottom);
                }
            }
        }

        /// <summary>
        /// Gets or sets the rotation angle of this shape (the value is measured in degrees).  
        /// </summary>
        public Single Rotation
        {
            get { return _rotation; }
            set
            {
                _rotation = value;
            }
        }

        /// <summary>
        /// Gets or sets line width of the shape.
        /// The value is measured in points. The maximum value is 1584.
        /// </summary>
        public Single LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }

        /// <summary>
        /// Gets or sets the color of the lines of the shape.
        /// </summary>
        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                _lineColor = value;
            }
        }


        /// <summary>
        /// Gets or sets the line style.
        /// </summary>
        public XLShapeLineStyleEnum LineStyle
        {
            get { return _lineStyle; }
            set
            {
                _lineStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of the dashed line if the outline line style is set to be dashed.
        /// </summary>
        public XLShapeDashedLineStyleEnum DashedLineStyle
        {
            get { return _dashedLineStyle; }
            set
            {
                _dashedLineStyle = value;
            }
        }
        #region internal

        internal Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                _foreColor = value; 
            }
        }

        internal Color ShadowColor
        {
            get { return _shadowColor; }
            set { _shadowColor = value; }
        }

        /// <summary>
        /// Gets or sets the interior color of the shape.
        /// </summary>
        internal Color FillColor
        {
            get { return _fillColor; }
            set
            {
                // Setting a transparent fill also sets the filled flag to the value the file
                // needs, since the color itself cannot carry transparency.
                _filled = XLStyle.IsTransparent(value) ? 0x110010 : 0x000000;
                _fillColor = value; 
            }
        }

        /// <summary>
        /// Gets or sets opacity as percentage between 0 and 65536 (65536 = 100%).
        /// Valid only if the shape is enclosed.
        /// </summary>
        internal int FillOpacity
        {
            get { return _fillOpacity; }
            // Clamped to 0..65536, e.g. 70000 becomes 65536 and -5 becomes 0.
            set { _fillOpacity = Math.Max(0, Math.Min(value, 65536)); }
        }

        /// <summary>
        /// Gets or sets the text for a hyperlink.
        /// </summary>
        public string Hyperlink
        {
            get
            {
                if (_hyperlink == null)
                {
                    return string.Empty;
                }

                return _hyperlink;
            }
            set
            {
                _hyperlink = value;
            }
        }

        /// <summary>
        /// Gets or sets the binary temporary storage for any useful value.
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
            get
            {
                return _name == null ? string.Empty : _name;
            }
            set
            {
                _name = value;
            }
        }

        internal string Description
        {
            get
            {
                return _description == null ? string.Empty : _description;
            }
            set
            {
                _description = value;
            }
        }

        // reading/writing only form Shape data
        internal ShapeFlags Options
        {
            get
            {
                return _options;
            }

            set
            {
                _options = value;
            }
        }

        // reading/writing only form Shape data
        // 16 byte, rows and columns aren't checked for not empty shapes
        internal byte[] ChildAnchorData
        {
            get
            {
                return _childAnchorData;
            }

            set
            {
                _childAnchorData = value;
            }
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
                // Default depends on the concrete ShapeType and AnchorType; comment anchors get 0
                // for box shapes.
                if (_objOptionExFlags == -1 )
                {
                    switch (ShapeType)
                    {
                        case ShapeType.Rectangle:
                        case ShapeType.RoundRectangle:
                        case ShapeType.TextBox:
                            if(AnchorType == AnchorType.Comment)
                                return 0;
                            return 0x01584850012F1B44;
                        case ShapeType.PictureFrame:
                            return 0x12F0D5C;
                        default:
                            return 0x12F06E0;
                    }
                }

                return _objOptionExFlags;
            }
            set { _objOptionExFlags = value; }
        }
        #endregion

        #endregion

        #region Implementation

        protected internal virtual System.Collections.IDictionary ParseProperties(System.Collections.IDictionary properties)
        {
            Dictionary<ushort, int> output = new Dictionary<UInt16, Int32>();

            // Each id is matched after masking with BIT_MASK_IDOPAQUE, and ids this class does not
            // handle are returned so subclasses can parse them.
            foreach (ushort idOpaque in properties.Keys)
            {
                int value = (int)properties[idOpaque];
                switch (idOpaque & BiffEscher.BIT_MASK_IDOPAQUE)
                {
                    case BiffEscher.ROTATION: // value is floating point with 16 bits for fraction
                        // 16.16 fixed point: 0x005A0000 / 65536 = 90 degrees.
                        _rotation = (float)value / (float)(1 << 16);
                        break;

                    case BiffEscher.FORE_COLOR:
                        // 0x0E1FFFF is replaced with palette index 80 before the low 16 bits are
                        // used as a color index.
                        if (value == 0x0E1FFFF)
                        {
                            value = 80;
                        }
                        // The workbook palette is used when the shape belongs to a book; otherwise
                        // the static default palette.
                        _foreColor = _sheet != null && _sheet.Book != null ? _sheet.Book.ColorFromIndex(value & 0xFFFF) : XLStyle.ColorFromIndex(value & 0xFFFF);
                        break;

                    case BiffEscher.FILL_OPACITY:
                        // The value is clamped, so a stored 0x10000 reads as fully opaque.
                        FillOpacity = value;
                        break;

                    case BiffEscher.FILL_COLOR:
                        if (value == 0x0E1FFFF)
                        {
                            value = 80;
                        }
                        _fillColor = _sheet != null && _sheet.Book != null ? _sheet.Book.ColorFromIndex(value & 0xFFFF) : XLStyle.ColorFromIndex(value & 0xFFFF);
                        break;
                    case BiffEscher.FILLED:
                        _filled = value;
                        break;
                    case BiffEscher.LINE_COLOR:
                        _lineColor = _sheet != null && _sheet.Book != null ? _sheet.Book.ColorFromIndex(value & 0xFFFF) : XLStyle.ColorFromIndex(value & 0xFFFF);
                        break;
                    case BiffEscher.LINE_WIDTH:
                        // Widths are stored in EMU at 635 per unit, e.g. 6350 reads as 10.
                        _lineWidth = (float)value / 635.0f;
                        break;
                    case BiffEscher.LINE_STYLE:
                        _lineStyle = (XLShapeLineStyleEnum)value;
                        break;
                    case BiffEscher.DASHED_LINE_STYLE:
                        _dashedLineStyle = (XLShapeDashedLineStyleEnum)value;
                        break;
                    case 127:
                    case 511:
                    case 831:
                        // First occurrence wins; duplicates of the same id are ignored.
                        if (!_knownOpaque.ContainsKey(idOpaque))
                        {
                            _knownOpaque.Add(idOpaque, value);
                        }
                        break;

                    default:
                        // Dictionary.Add throws if the incoming properties repeat an id.
                        output.Add(idOpaque, value);
                        break;
                }
            }

            return output;
        }

        /// <summary>
        /// Only values that differ from the constructor defaults are added; properties must not
        /// already hold these ids or Add throws.
        /// </summary>
        protected internal virtual void CreateProperties(System.Collections.IDictionary properties)
        {
            if (_rotation != 0)
            {
                // value is floating point with 16 bits for fraction
                properties.Add(BiffEscher.ROTATION, (int)Math.Round(_rotation * (1 << 16), 0));
            }
            // ignore default values
            if (_foreColor != Color.FromArgb(0, 255, 255, 255))
            {
                Int32 index = _sheet != null && _sheet.Book != null ? _sheet.Book.IndexFromColor(_foreColor) : XLStyle.IndexFromColor(_foreColor);
                // 0x08000000 marks the value as a palette index, the form ParseProperties reads
                // back through & 0xFFFF.
                properties.Add(BiffEscher.FORE_COLOR, index | 0x08000000);
            }

            if (_fillOpacity != 65536)
            {
                properties.Add(BiffEscher.FILL_OPACITY, _fillOpacity);
            }

            if (_fillColor != Color.FromArgb(0, 255, 255, 255))
            {
                Int32 index = _sheet != null && _sheet.Book != null ? _sheet.Book.IndexFromColor(_fillColor) : XLStyle.IndexFromColor(_fillColor);
                properties.Add(BiffEscher.FILL_COLOR, index | 0x08000000);
            }
            if (_filled != 0)
            {
                properties.Add(BiffEscher.FILLED, _filled);
            }
            if (_lineColor != Color.FromArgb(255, 0, 0, 0))
            {
                Int32 index = _sheet != null && _sheet.Book != null ? _sheet.Book.IndexFromColor(_lineColor) : XLStyle.IndexFromColor(_lineColor);
                properties.Add(BiffEscher.LINE_COLOR, index | 0x08000000);
            }

            // Width, style and dash style are only written for a positive width, so a zero-width
            // line keeps none of them.
            if (_lineWidth > 0)
            {
                // Inverse of the read conversion: 10 becomes 6350.
                properties.Add(BiffEscher.LINE_WIDTH, (int)Math.Round(_lineWidth * 635.0f, 0));
            }
            if (_lineWidth > 0 && _lineStyle != XLShapeLineStyleEnum.None)
            {
                properties.Add(BiffEscher.LINE_STYLE, (int)_lineStyle);
            }
            if (_lineWidth > 0)
            {
                properties.Add(BiffEscher.DASHED_LINE_STYLE, (int)_dashedLineStyle);
            }

            // Preserved ids are written last; if a subclass already added the same id, Add throws.
            if (_knownOpaque.Count > 0)
            {
                foreach (UInt16 id in _knownOpaque.Keys)
                {
                    properties.Add(id, _knownOpaque[id]);
                }
            }
        }
        #endregion
    }
}
