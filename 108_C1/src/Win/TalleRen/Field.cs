// Written from its callers (no part declares it under C1.Win.TalleRen): the report field. TalleRen.cs loads,
// links, compiles, copies and saves it; ReportSerializer sets the properties of TalleRen.FieldProperties by
// name; Section.LayoutAndPrinting.cs lays it out (render top and height, grow/shrink, baseline, keep-together) and prints it
// (Out, NeedsPageBreak, PrepareNextRecord); FieldComparer orders it; ReportScript hands it to scripts, whose
// default property is Value. A field draws through the style engine (StyleContext/Style, ReportTextHelper's
// alignment and direction) onto the layout's page, and passes its box and text to the report's export
// filter. Positions and sizes are in twips, as the report definition stores them. Properties the
// definition may hold that no caller reads here (pictures, bar codes, lines, running sums) are not written:
// such entries are skipped on load. RTF text draws through the style engine's rich-text box, the margins are
// the style's padding; the check box kind, picture alignment and link are read by the text and RTF exports.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;

using C1.Win.TalleRen.Util;
using C1.Win.TalleRen.Util.Styles;
using C1.Win.TalleRen.Util.ScriptEngine;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// A field of a report: a literal text or a calculated expression placed in a section.
	/// </summary>
	[DefaultProperty("Text")]
	public class Field : ICloneable
	{
		// design values
		internal string _name;
		internal SectionTypeEnum _section;
		internal string _sCustomText;
		internal bool _calculated;
		internal string _format;
		internal double _left, _top, _width, _height;
		int _zOrder;
		FieldAlignEnum _align = FieldAlignEnum.General;
		Color _backColor = Color.Transparent;
		Color _foreColor = Color.Black;
		Color _borderColor = Color.Black;
		BorderStyleEnum _borderStyle = BorderStyleEnum.Transparent;
		double _lineWidth;
		bool _visible = true;
		bool _hideDuplicates;
		bool _rtf;
		CheckBoxEnum _checkBox;
		PictureAlignEnum _pictureAlign = PictureAlignEnum.LeftTop;
		double _marginLeft, _marginTop, _marginRight, _marginBottom;
		string _linkTarget;
		ForcePageBreakEnum _forcePageBreak;
		bool _wordWrap = true;
		bool _canGrow, _canShrink, _keepTogether;
		AnchorEnum _anchor = AnchorEnum.Top;
		TextDirectionEnum _textDirection = TextDirectionEnum.Normal;
		FontHolder _font;
		TalleRen _subreport;
		object _tag;

		// links
		internal TalleRen _parent;
		internal int _index = -1;

		// rendering state
		internal object _compiled;			// the parsed expression (calculated), the text, or the parse error
		internal bool _dirtyOutputText;		// the output text must be rebuilt
		internal double _renderTop;			// top after the section's grow/shrink pass
		internal double _renderHeight;		// height after the section's grow/shrink pass
		internal bool _outKeepTogether;		// the field may not be split across pages
		internal bool _outPrint = true;		// printed in the current pass
		internal double _outY;				// page position the field was printed at
		internal double _outZy;				// the same, kept by the section for the next record
		internal double _aggregate;			// cleared by the section before it formats
		object _value;						// current value
		string _outputText;					// current text
		object _lastValue;					// value printed last (HideDuplicates)

		public Field()
		{
			_section = SectionTypeEnum.Detail;
		}

		#region ** properties (the report definition's)

		[DefaultValue(null), ParenthesizePropertyName(true)]
		public string Name
		{
			get { return _name; }
			set { if (_name != value) { _name = value; MarkDirty(); } }
		}

		[DefaultValue(SectionTypeEnum.Detail)]
		public SectionTypeEnum Section
		{
			get { return _section; }
			set { if (_section != value) { _section = value; MarkDirty(); } }
		}

		/// <summary>The literal text, or the expression of a calculated field.</summary>
		[DefaultValue(null)]
		public string Text
		{
			get { return _sCustomText; }
			set
			{
				if (_sCustomText == value) return;
				_sCustomText = value;
				_compiled = null;
				_dirtyOutputText = true;
				MarkDirty();
			}
		}

		[DefaultValue(false)]
		public bool Calculated
		{
			get { return _calculated; }
			set
			{
				if (_calculated == value) return;
				_calculated = value;
				_compiled = null;
				MarkDirty();
			}
		}

		/// <summary>A .NET format string, or a named format (Currency, Percent, Fixed, Standard, Short Date, ...).</summary>
		[DefaultValue(null)]
		public string Format
		{
			get { return _format; }
			set { if (_format != value) { _format = value; MarkDirty(); } }
		}

		/// <summary>The text (or the expression's value) is RTF.</summary>
		[DefaultValue(false)]
		public bool RTF { get { return _rtf; } set { if (_rtf != value) { _rtf = value; MarkDirty(); } } }

		/// <summary>The field shows its value as a check box of this kind.</summary>
		[DefaultValue(CheckBoxEnum.NoCheckBox)]
		public CheckBoxEnum CheckBox { get { return _checkBox; } set { if (_checkBox != value) { _checkBox = value; MarkDirty(); } } }

		[DefaultValue(PictureAlignEnum.LeftTop)]
		public PictureAlignEnum PictureAlign { get { return _pictureAlign; } set { if (_pictureAlign != value) { _pictureAlign = value; MarkDirty(); } } }

		/// <summary>Space between the field's box and its text, in twips.</summary>
		[DefaultValue(0.0)]
		public double MarginLeft { get { return _marginLeft; } set { if (_marginLeft != value) { _marginLeft = value; MarkDirty(); } } }

		[DefaultValue(0.0)]
		public double MarginTop { get { return _marginTop; } set { if (_marginTop != value) { _marginTop = value; MarkDirty(); } } }

		[DefaultValue(0.0)]
		public double MarginRight { get { return _marginRight; } set { if (_marginRight != value) { _marginRight = value; MarkDirty(); } } }

		[DefaultValue(0.0)]
		public double MarginBottom { get { return _marginBottom; } set { if (_marginBottom != value) { _marginBottom = value; MarkDirty(); } } }

		/// <summary>The target a click on the field opens (a URL, or a bookmark in the document).</summary>
		[DefaultValue(null)]
		public string LinkTarget { get { return _linkTarget; } set { if (_linkTarget != value) { _linkTarget = value; MarkDirty(); } } }

		/// <summary>The link target for the current record: a calculated field's link is an expression.</summary>
		internal string LinkValue
		{
			get
			{
				if (_linkTarget == null || _linkTarget.Length == 0 || !_calculated || _parent == null)
					return _linkTarget;
				object v = _parent.ScriptRunner.Evaluate(_linkTarget, _linkTarget);
				return v == null ? null : v.ToString();
			}
		}

		[DefaultValue(0.0)]
		public double Left { get { return _left; } set { if (_left != value) { _left = value; MarkDirty(); } } }

		[DefaultValue(0.0)]
		public double Top { get { return _top; } set { if (_top != value) { _top = value; MarkDirty(); } } }

		[DefaultValue(0.0)]
		public double Width { get { return _width; } set { if (_width != value) { _width = Math.Max(0, value); MarkDirty(); } } }

		[DefaultValue(0.0)]
		public double Height { get { return _height; } set { if (_height != value) { _height = Math.Max(0, value); MarkDirty(); } } }

		[DefaultValue(0)]
		public int ZOrder { get { return _zOrder; } set { if (_zOrder != value) { _zOrder = value; MarkDirty(); } } }

		[DefaultValue(FieldAlignEnum.General)]
		public FieldAlignEnum Align { get { return _align; } set { if (_align != value) { _align = value; MarkDirty(); } } }

		[DefaultValue(typeof(Color), "Transparent")]
		public Color BackColor { get { return _backColor; } set { if (_backColor != value) { _backColor = value; MarkDirty(); } } }

		/// <summary>
		/// The older definitions' background style: transparent clears the back colour, opaque gives a
		/// transparent field a white one (BackColor is read before it).
		/// </summary>
		[DefaultValue(BackStyleEnum.Transparent), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BackStyleEnum BackStyle
		{
			get { return _backColor == Color.Transparent ? BackStyleEnum.Transparent : BackStyleEnum.Opaque; }
			set
			{
				if (value == BackStyleEnum.Transparent)
					BackColor = Color.Transparent;
				else if (_backColor == Color.Transparent)
					BackColor = Color.White;
			}
		}

		[DefaultValue(typeof(Color), "Black")]
		public Color ForeColor { get { return _foreColor; } set { if (_foreColor != value) { _foreColor = value; MarkDirty(); } } }

		[DefaultValue(BorderStyleEnum.Transparent)]
		public BorderStyleEnum BorderStyle { get { return _borderStyle; } set { if (_borderStyle != value) { _borderStyle = value; MarkDirty(); } } }

		[DefaultValue(typeof(Color), "Black")]
		public Color BorderColor { get { return _borderColor; } set { if (_borderColor != value) { _borderColor = value; MarkDirty(); } } }

		/// <summary>Border width in twips (0 is the thinnest line).</summary>
		[DefaultValue(0.0)]
		public double LineWidth { get { return _lineWidth; } set { if (_lineWidth != value) { _lineWidth = Math.Max(0, value); MarkDirty(); } } }

		[DefaultValue(true)]
		public bool Visible { get { return _visible; } set { if (_visible != value) { _visible = value; MarkDirty(); } } }

		/// <summary>A value equal to the one printed last is left blank.</summary>
		[DefaultValue(false)]
		public bool HideDuplicates { get { return _hideDuplicates; } set { if (_hideDuplicates != value) { _hideDuplicates = value; MarkDirty(); } } }

		[DefaultValue(ForcePageBreakEnum.None)]
		public ForcePageBreakEnum ForcePageBreak { get { return _forcePageBreak; } set { if (_forcePageBreak != value) { _forcePageBreak = value; MarkDirty(); } } }

		[DefaultValue(true)]
		public bool WordWrap { get { return _wordWrap; } set { if (_wordWrap != value) { _wordWrap = value; MarkDirty(); } } }

		[DefaultValue(false)]
		public bool CanGrow { get { return _canGrow; } set { if (_canGrow != value) { _canGrow = value; MarkDirty(); } } }

		[DefaultValue(false)]
		public bool CanShrink { get { return _canShrink; } set { if (_canShrink != value) { _canShrink = value; MarkDirty(); } } }

		[DefaultValue(false)]
		public bool KeepTogether { get { return _keepTogether; } set { if (_keepTogether != value) { _keepTogether = value; MarkDirty(); } } }

		[DefaultValue(AnchorEnum.Top)]
		public AnchorEnum Anchor { get { return _anchor; } set { if (_anchor != value) { _anchor = value; MarkDirty(); } } }

		[DefaultValue(TextDirectionEnum.Normal)]
		public TextDirectionEnum TextDirection { get { return _textDirection; } set { if (_textDirection != value) { _textDirection = value; MarkDirty(); } } }

		/// <summary>The field's font; the report's font unless the field has one of its own.</summary>
		public FontHolder Font
		{
			get
			{
				if (_font != null || _parent == null)
					return _font;
				return _parent.FontValue;
			}
			set
			{
				_font = (_parent != null && value == _parent.FontValue) ? null : value;
				MarkDirty();
			}
		}

		/// <summary>A report printed inside this field.</summary>
		[DefaultValue(null)]
		public TalleRen Subreport
		{
			get { return _subreport; }
			set { if (_subreport != value) { _subreport = value; MarkDirty(); } }
		}

		[DefaultValue(null), TypeConverter(typeof(StringConverter))]
		public object Tag { get { return _tag; } set { if (_tag != value) { _tag = value; MarkDirty(); } } }

		#endregion

		#region ** script and layout access

		/// <summary>
		/// The field's current value (its default property in scripts): the evaluated expression of a
		/// calculated field, else its text. Scripts may assign it for the current record.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get
			{
				if (_dirtyOutputText || _compiled == null)
					UpdateOutputText();
				return _value;
			}
			set
			{
				_value = value;
				_outputText = FormatValue(value);
				_dirtyOutputText = false;
			}
		}

		/// <summary>The section this field is in.</summary>
		[Browsable(false)]
		public Section ParentSection
		{
			get { return _parent == null ? null : _parent.GetSection(_section, false); }
		}

		[Browsable(false)]
		public double RenderTop { get { return _renderTop; } }

		[Browsable(false)]
		public double RenderHeight { get { return _renderHeight; } }

		[Browsable(false)]
		public TalleRen ParentReport { get { return _parent; } }

		internal bool HasCustomFont
		{
			get { return _font != null; }
		}

		public override string ToString()
		{
			return _name == null ? string.Empty : _name;
		}

		#endregion

		#region ** custom fields

		/// <summary>Reads a custom field's own settings (the CustomField element's children).</summary>
		protected internal virtual void Load(XmlNodeList properties)
		{
		}

		/// <summary>Writes a custom field's own settings inside its CustomField element.</summary>
		protected internal virtual void Save(XmlWriter properties)
		{
		}

		#endregion

		#region ** ICloneable

		public object Clone()
		{
			Field f = (Field)MemberwiseClone();
			f._compiled = null;
			f._index = -1;
			f._value = null;
			f._outputText = null;
			f._lastValue = null;
			return f;
		}

		#endregion

		#region ** compile and evaluate

		void MarkDirty()
		{
			if (_parent != null)
				_parent.IsDirty = true;
		}

		/// <summary>
		/// Parses a calculated field's expression with the report's script engine (names are bound to the
		/// report's data, fields and aggregates when parsed); a literal field keeps its text. A parse error is
		/// kept and reported when the field is evaluated.
		/// </summary>
		internal void Compile()
		{
			_dirtyOutputText = true;
			string text = _sCustomText == null ? string.Empty : _sCustomText;
			if (!_calculated || _parent == null)
			{
				_compiled = text;
				return;
			}
			try
			{
				_compiled = _parent.ScriptRunner.ParseExpression(text);
			}
			catch (Exception ex)
			{
				_compiled = new ArgumentException(string.Format(CultureInfo.CurrentCulture,
					"Expression '{0}' in field '{1}': {2}", text, _name, ex.Message), ex);
			}
		}

		/// <summary>Evaluates the field for the current record and formats its text.</summary>
		internal void UpdateOutputText()
		{
			if (_compiled == null)
				Compile();
			_dirtyOutputText = false;

			object value;
			if (_compiled is Expression)
			{
				try
				{
					value = ((Expression)_compiled).Evaluate();
				}
				catch (Exception ex)
				{
					value = _sCustomText;
					if (_parent != null)
						_parent.HandleError(new ArgumentException(string.Format(CultureInfo.CurrentCulture,
							"Expression '{0}' in field '{1}': {2}", _sCustomText, _name, ex.Message), ex), false);
				}
			}
			else if (_compiled is Exception)
			{
				value = _sCustomText;
				Exception ex = (Exception)_compiled;
				_compiled = _sCustomText == null ? string.Empty : _sCustomText;
				if (_parent != null)
					_parent.HandleError(ex, false);
			}
			else
			{
				value = _compiled;
			}
			if (value is DBNull)
				value = null;
			_value = value;
			_outputText = FormatValue(value);
		}

		/// <summary>
		/// Formats a value with the field's Format: the named formats of the classic report definitions
		/// map to .NET's standard ones, any other text is a custom format string.
		/// </summary>
		internal string FormatValue(object value)
		{
			if (value == null)
				return string.Empty;
			string fmt = _format;
			if (fmt == null || fmt.Length == 0 || !(value is IFormattable))
				return value.ToString();
			switch (fmt.ToLower(CultureInfo.InvariantCulture))
			{
				case "currency": fmt = "C"; break;
				case "percent": fmt = "P"; break;
				case "fixed": fmt = "F"; break;
				case "standard": fmt = "N"; break;
				case "general number": fmt = "G"; break;
				case "scientific": fmt = "E"; break;
				case "short date": fmt = "d"; break;
				case "long date": fmt = "D"; break;
				case "short time": fmt = "t"; break;
				case "long time": fmt = "T"; break;
				case "general date": fmt = "G"; break;
			}
			try
			{
				return ((IFormattable)value).ToString(fmt, CultureInfo.CurrentCulture);
			}
			catch (FormatException)
			{
				return value.ToString();
			}
		}

		#endregion

		#region ** layout (called by the section)

		// the field's style in the report's style engine
		Style GetStyle()
		{
			StyleContext ctx = _parent.DefaultStyles;
			Style style = new Style(ctx, ctx.GetDefaultStyle());
			FontHolder fh = Font;
			if (fh != null && fh.Font != null)
				style.SetProperty("Font", fh.Font);
			style.SetProperty("ForeColor", new SolidBrush(StyleContext.ColorOrBlack(_foreColor)));
			bool opaque = _backColor != Color.Transparent && _backColor.A != 0;
			style.SetProperty("Opaque", opaque);
			if (opaque)
				style.SetProperty("BackColor", new SolidBrush(_backColor));
			style.SetProperty("AlignHorz", ReportTextHelper.ToHorizontalAlign(_align));
			style.SetProperty("AlignVert", ReportTextHelper.ToVerticalAlign(_align));
			style.SetProperty("Wrap", _wordWrap);
			style.SetProperty("Direction", ReportTextHelper.ToTextDirection(_textDirection));
			style.SetProperty("Rtf", _rtf);
			if (_marginLeft != 0 || _marginTop != 0 || _marginRight != 0 || _marginBottom != 0)
			{
				Layout layout = _parent.GetRootLayout();
				style.SetProperty("Padding", new System.Drawing.Printing.Margins(layout.ConvInchToDevicePoint(_marginLeft),
					layout.ConvInchToDevicePoint(_marginRight), layout.ConvInchToDevicePoint(_marginTop), layout.ConvInchToDevicePoint(_marginBottom)));
			}
			return style;
		}

		/// <summary>
		/// The height the field takes once its text is measured: a growing field may get taller, a
		/// shrinking one shorter (an empty shrinking field vanishes); others keep their design height.
		/// </summary>
		internal double CalcRenderHeight()
		{
			if (_parent == null || (!_canGrow && !_canShrink))
				return _height;
			if (_dirtyOutputText || _compiled == null)
				UpdateOutputText();
			string text = _outputText;
			if (text == null || text.Length == 0)
				return _canShrink ? 0 : _height;

			Layout layout = _parent.GetRootLayout();
			double measured;
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.PageUnit = GraphicsUnit.Pixel;
				int width = layout.ConvInchToDevicePoint(_width);
				int px = GetStyle().MeasureHeight(g, width, text);
				measured = layout.ConvDevicePointToTwips(px);
			}
			if (measured > _height && _canGrow)
				return measured;
			if (measured < _height && _canShrink)
				return measured;
			return _height;
		}

		/// <summary>
		/// The lowest bottom of the visible fields above this one in its section: designed (original) or
		/// as laid out. The section moves a field down by how far that line moved when fields above it grew.
		/// </summary>
		internal double Baseline(bool original)
		{
			double b = 0;
			if (_parent == null)
				return b;
			foreach (Field f in _parent.FieldList)
			{
				if (f == this || f._section != _section || !f._visible)
					continue;
				if (f._top + f._height <= _top)
				{
					double bottom = original ? f._top + f._height : f._renderTop + f._renderHeight;
					if (bottom > b)
						b = bottom;
				}
			}
			return b;
		}

		/// <summary>Whether the field, printed in the section now starting on the page, passes the page's end.</summary>
		internal bool NeedsPageBreak(double zFooter)
		{
			Layout layout = _parent.GetRootLayout();
			return !layout.doKeepTogether && layout.cy + _renderTop + _renderHeight > layout.cyMax;
		}

		/// <summary>
		/// Prints the field at the section's top zy: its box and text go to the report's export filter and
		/// are drawn on the page. A field that passes the page's end starts a new page (unless it is the
		/// first thing on the page) and is printed at the top of the new page's content.
		/// </summary>
		internal void Out(double zy, double zFooter)
		{
			Layout layout = _parent.GetRootLayout();
			if (_dirtyOutputText || _compiled == null)
				UpdateOutputText();

			double top = zy + _renderTop;
			if (!layout.doKeepTogether && layout._bNewPage && top + _renderHeight > layout.cyMax)
			{
				layout.SetNewPage((int)ReportFlags.Flag1);
				top = layout.cy;
			}
			_outY = top;
			if (!_visible)
				return;

			string text = _outputText == null ? string.Empty : _outputText;
			if (_hideDuplicates)
			{
				if (_lastValue != null && object.Equals(_lastValue, _value))
					text = string.Empty;
				_lastValue = _value;
			}

			Rectangle rcTwips = new Rectangle((int)(layout.cx + _left), (int)top, (int)_width, (int)_renderHeight);
			ExportFilter filter = _parent.GetRootExportFilter();
			if (filter != null)
				filter.RenderField(this, rcTwips, text);
			layout.DrawField(this, rcTwips, text);
		}

		/// <summary>Draws the field's background, text and border into the page's device rectangle.</summary>
		internal void Draw(Graphics g, Rectangle rc, string text)
		{
			if (rc.Width <= 0 || rc.Height <= 0)
				return;
			GetStyle().Draw(g, rc, text);
			if (_borderStyle != BorderStyleEnum.Transparent)
			{
				Layout layout = _parent.GetRootLayout();
				using (Pen pen = new Pen(_borderColor, Math.Max(1, layout.ConvInchToDevicePoint(_lineWidth))))
				{
					switch (_borderStyle)
					{
						case BorderStyleEnum.Dash: pen.DashStyle = DashStyle.Dash; break;
						case BorderStyleEnum.Dot: pen.DashStyle = DashStyle.Dot; break;
						case BorderStyleEnum.DashDot: pen.DashStyle = DashStyle.DashDot; break;
						case BorderStyleEnum.DashDotDot: pen.DashStyle = DashStyle.DashDotDot; break;
					}
					g.DrawRectangle(pen, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
				}
			}
		}

		/// <summary>The least width the field is drawn with (an overlay keeps the width of its box).</summary>
		internal double MinWidth;

		/// <summary>Draws the field's text at (x, y), in twips, on the page being drawn (an overlay over its page).</summary>
		internal void Move(double x, double y)
		{
			Layout layout = _parent.GetRootLayout();
			Rectangle rc = new Rectangle((int)x, (int)y, (int)Math.Max(_width, MinWidth), (int)_renderHeight);
			Draw(layout.gPage, layout.PrintToExport(rc), _sCustomText);
		}

		/// <summary>After a record is printed, the next record's text must be evaluated again.</summary>
		internal void PrepareNextRecord()
		{
			_dirtyOutputText = true;
		}

		#endregion
	}
}
