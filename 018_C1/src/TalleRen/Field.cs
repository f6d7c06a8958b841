using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using C1.Win.Localization;
using SmartAssembly.Attributes;
using C1.TalleRen.Util;
using C1.FenleVel;
using C1.FenleVel.Util;
using C1.TalleRen.Util.ScriptEngine;
using C1.FenleVel.BarCode;
using C1.Win.Interop;

using C1CategoryAttribute = C1.FenleVel.C1CategoryAttribute;
using C1DescriptionAttribute = C1.FenleVel.C1DescriptionAttribute;
namespace C1.TalleRen
{
    /// <summary>
    /// Represents a field that is contained in the report control.
    /// </summary>
    /// <remarks>
    /// <para>The <strong>Field</strong> object is created implicitly when the report is
    /// loaded.</para>
	/// <para>To assign values to field, use the <see cref="Field.Text"/> property.</para>
	/// </remarks>
	[DefaultProperty("Text")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("52719D76-860D-4e33-B879-1E875FEA97DF")]
	public class Field : IFontOwner, ICloneable, ILengthCacheProvider, C1.FenleVel.BarCode.IBarcodeExRendererOwner, C1.BarCode.INotify
	{
		/// <summary>
		/// LineSpacing is a percentage, and 100 is the font's normal spacing.
		/// </summary>
		internal const double c_DefLineSpacing = 100;

		#region Fields for internal use

		/// <summary>
		/// Each thread gets its own renderer. It starts null on every thread, so it is created
		/// lazily in GetBarCodeRenderer.
		/// </summary>
		[ThreadStatic]
		static internal BarCodeRenderer s_BarCodeRenderer;

		// standard propeties
		internal string _name;
		internal SectionTypeEnum _section;
		internal string _text;
		internal bool _calculated;
		internal string _format;
		internal CheckBoxEnum _checkBox;
		internal BarCodeEnum _barCode;
		internal bool _rtf;
		internal double _left;
		internal double _top;
		internal double _width;
		internal double _height;
		internal int _zOrder;
		internal FieldAlignEnum _align;
		internal BorderStyleEnum _borderStyle;
		internal double _lineWidth;
		BarcodeOptions _barcodeOptions;
		internal Color _backColor;
		internal Color _foreColor;
		internal Color _borderColor;
		internal PictureHolder _pic;
		internal PictureAlignEnum _picAlign;
		internal PictureScaleEnum _picScale;
		internal double _marginLeft;
		internal double _marginTop;
		internal double _marginRight;
		internal double _marginBottom;
		internal bool _visible;
		internal bool _hideDuplicates;
		internal RunningSumEnum _runningSum;
		internal ForcePageBreakEnum _forcePageBreak;
		internal bool _wordWrap;
		internal double _lineSpacing;
		internal bool _canGrow;
		internal bool _canShrink;
		internal bool _keepTogether;
		internal bool _mustKeepTogether;
		internal string _linkTarget;
		internal string _linkValue;
		internal AnchorEnum _anchor;
		internal FontHolder _font;
		internal TalleRen _subreport;
		internal float _textAngle;
		internal ShapeBase _shape;
		internal bool? _rightToLeft;

		// runtime only properties
		internal object _value;
		internal TalleRen _ownerReport;
		internal int _index;
		internal object _lastValue;
		/// <summary>
		/// _topCG and _heightCG hold the rendered position and height. _heightSR holds the height a
		/// subreport last used, and 0 means none.
		/// </summary>
		internal double _heightCG;
		internal double _heightSR;
		internal double _topCG;
		internal bool _isDirty;

		internal string _expr;

		/// <summary>
		/// These methods are found by name through reflection by the component model, so renaming
		/// them breaks designer serialization and reset. RightToLeft is saved only when set
		/// explicitly.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeRightToLeft()
		{
			return _rightToLeft != null;
		}
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetRightToLeft()
		{
			_rightToLeft = null;
		}

		// user-defined 
		[NonSerialized] internal object _tag;

		// design-time only
		[NonSerialized] internal bool _locked;

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeBarcodeOptions()
		{
			return _barcodeOptions != null && _barcodeOptions.ShouldSerialize();
		}
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetBarcodeOptions()
		{
			if (_barcodeOptions != null)
				_barcodeOptions.Reset();
		}

		/// <summary>
		/// Text that already starts with an RTF header keeps its own formatting. Any other text
		/// gets the field font, fore color and alignment applied to all of it, and alignments not
		/// listed map to left. The caller disposes the result.
		/// </summary>
		private C1RichText CreateRichText(string str)
		{
			C1RichText richText = new C1RichText();

			if (str.StartsWith(@"{\rtf1"))
				richText.SetRtf(str);
			else {
				C1RichText.CheckRtf(ref str);

				richText.SetRtf(str);

				richText.SetSelection(0, -1);
				richText.SetFont(this.Font);
				richText.SetForeColor(Utils.FromWpfColor(ForeColor));

				switch (Align) {
				case FieldAlignEnum.CenterTop:
				case FieldAlignEnum.CenterBottom:
				case FieldAlignEnum.CenterMiddle:
					richText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Center);
					break;
				case FieldAlignEnum.JustTop:
				case FieldAlignEnum.JustBottom:
				case FieldAlignEnum.JustMiddle:
					richText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Justify);
					break;
				case FieldAlignEnum.RightTop:
				case FieldAlignEnum.RightBottom:
				case FieldAlignEnum.RightMiddle:
					richText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Right);
					break;
				default:
					richText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Left);
					break;
				}

				//workaround for preserving the alignment property for html rendering
				string rtf = richText.GetRtf();
				richText.SetRtf(rtf);
			}

			return richText;
		}

		/// <summary>
		/// One renderer per thread is reused, and every call overwrites its text, color, type and
		/// angle. The result must be used before the next call on the same thread. ShowText is set
		/// only once, at creation.
		/// </summary>
		private BarCodeRenderer GetBarCodeRenderer(string text)
		{
			if (s_BarCodeRenderer == null) {
				s_BarCodeRenderer = new BarCodeRenderer();
				s_BarCodeRenderer.ShowText = false;
			}

			s_BarCodeRenderer.Text = text;
			if (Utils.IsColorBlack(ForeColor))
				s_BarCodeRenderer.ForeColor = Color.FromArgb(1, 1, 1);
			else
				s_BarCodeRenderer.ForeColor = Utils.FromWpfColor(ForeColor);
			s_BarCodeRenderer.CodeType = BarCodeUtils.BarCodeEnumToCodeTypeEnum(BarCode);
			s_BarCodeRenderer.Angle = TextAngle;

			return s_BarCodeRenderer;
		}

		/// <summary>
		/// An empty back color becomes white, so barcode bitmaps always get a filled background.
		/// </summary>
		private Color GetValidBackColor()
		{
			Color backgroundColor = Utils.FromWpfColor(BackColor);
			if (!Utils.IsColorEmpty(backgroundColor))
				return backgroundColor;
		
			return Utils.FromWpfColor(Utils.WhiteColor);
		}

		/// <summary>
		/// rc is in twips even though it is a Rectangle. For example, 1440 twips at 96 dpi gives a
		/// 96 px bitmap. Returns null when either side rounds to 0 px, and the caller owns the
		/// bitmap.
		/// </summary>
		private Image GetBarCodeImage(string str, Rectangle rc, Graphics graphics, EmfType emfType)
		{
			BarCodeRenderer renderer = GetBarCodeRenderer(str);
			ImageAlign align = TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale);
			Rectangle bounds = Utils.Round(Utils.ConvertUnits(new RectangleD(0, 0, rc.Width, rc.Height), UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, 0f, graphics.DpiX, graphics.DpiY));
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return null;

			Bitmap bmpBarcode = new Bitmap(bounds.Width, bounds.Height);
			bmpBarcode.SetResolution(graphics.DpiX, graphics.DpiY);
			using (Graphics g = Graphics.FromImage(bmpBarcode)) {
				using (SolidBrush brush = new SolidBrush(GetValidBackColor())) {
					g.FillRectangle(brush, 0, 0, bounds.Width, bounds.Height);
				}
				BarCodeUtils.Draw(g, renderer, align, bounds, bounds, _ownerReport.EmfType, _ownerReport.CompatibilityOptions.StretchBarCodesAsImages);
			}

			return bmpBarcode;
		}

		/// <summary>
		/// The text engine follows the document's GDI+ setting, so measuring and drawing use the
		/// same engine.
		/// </summary>
		private C1TextBase CreateC1Text(C1PrintDocument doc)
		{
			if (doc.UseGdiPlusTextRendering)
				return new C1GdiPlusText();
			else
				return new C1Text();
		}

		#endregion

		#region ** constructor

		/// <summary>
		/// Standard constructor for <see cref="Field"/> objects.
		/// </summary>
		public Field()
			: this(null)
		{}

		internal Field(TalleRen r)
		{
			// init list
			_ownerReport = r;
			// Stays -1 until the field is placed in a collection.
			_index = -1;
			_foreColor = Color.Black;
			_backColor = Color.Transparent;
			_borderColor = Color.Black;
			_lineSpacing = c_DefLineSpacing;
			_align = FieldAlignEnum.General;
			_section = SectionTypeEnum.Undefined;
			_anchor = AnchorEnum.Top;
			_textAngle = 0;
			_visible = true;
			_wordWrap = true;
		}
		#endregion

		#region ** public methods

		/// <summary>
		/// Allows derived classes to modify the text and image rendered by the field.
		/// </summary>
		/// <param name="value">The text to render.</param>
		/// <param name="img">The image to render.</param>
		/// <param name="designTime">True when rendering in the designer.</param>
		protected virtual void GetRenderContent(ref string value, ref Image img, bool designTime)
		{
		}

		/// <summary>
		/// Loads additional properties of the field from XML.
		/// </summary>
		/// <param name="properties">The XML nodes that contain the properties.</param>
		protected internal virtual void Load(XmlNodeList properties)
		{
		}

		/// <summary>
		/// Saves additional properties of the field to XML.
		/// </summary>
		/// <param name="properties">The writer that receives the properties.</param>
		protected internal virtual void Save(XmlWriter properties)
		{
		}

		/// <summary>
		/// Creates a duplicate of this field.
		/// </summary>
		/// <returns>A cloned copy of the field.</returns>
		virtual public object Clone()
		{
			// MemberwiseClone copies references. Font, shape and barcode options are replaced by
			// copies, while picture, subreport, tag and value stay shared. The options' Notify is
			// pointed at the clone, so changes to them mark the clone's report.
			Field c = (Field)MemberwiseClone();
			if (this.Font != null)
				c.Font = (FontHolder)Font._font;
			if (Shape != null)
				c.Shape = Shape.Clone();
			if (_barcodeOptions != null)
			{
				c._barcodeOptions = (BarcodeOptions)_barcodeOptions.Clone();
				c._barcodeOptions.Notify = c;
			}
			return c;
		}
		/// <summary>
		/// Returns a string that identifies the field.
		/// </summary>
		/// <returns>The string.</returns>
		override public string ToString()
		{
			return string.Format("Field [{0}]", this.Name);
		}
		#endregion


		#region ** render methods

		/// <summary>
		/// A transparent border hides any shape, and a line shape set to NoLine counts as no shape.
		/// </summary>
		internal bool IsRenderAsShape()
		{
			if (BorderStyle == BorderStyleEnum.Transparent)
				return false;
			if (ShapeType == ShapeType.None)
				return false;
			LineShape line = _shape as LineShape;
			if (line != null && line.LineSlant == LineSlantEnum.NoLine)
				return false;
			return true;
		}

		/// <summary>
		/// Owns BorderPen and must be disposed. Copies of the struct share the same Pen, and
		/// disposing one copy clears only that copy's field, so exactly one copy should be
		/// disposed.
		/// </summary>
		internal struct FieldDrawParams : IDisposable
		{
			public int LineWidth;
			public Rectangle BorderRect;
			public Rectangle FullRect;
			public Rectangle ContentRect;
			public Pen BorderPen;

			void IDisposable.Dispose()
			{
				if (BorderPen != null)
				{
					BorderPen.Dispose();
					BorderPen = null;
				}
			}
		}

		private void RenderShape(ExportFilter export, Layout layout, RectangleD bounds, double lineWidthTw)
		{
			// Marks the current column as holding content, except while page headers and footers
			// are drawn.
			if (!layout._isRenderingPageHdrFtr)
				layout._curColumnEmpty = false;

			if (export != null)
			{
				// Export filters get the field with empty text; filters that do not use images
				// stop here.
				export.RenderField(this, Utils.Round(bounds), string.Empty);

				if (export.UsesImages() == false)
					return;
			}

			RenderShapeBase rs = _shape.Render(layout, bounds, lineWidthTw);

			// update padding/border
			RenderShapeFragment rsf = (RenderShapeFragment)rs.InternalBuildFragment();
			rsf.Padding = new OffsetsD(_marginLeft, _marginTop, _marginRight, _marginBottom);

			// apply styles
			Layout.ShapeStyleProps sp = new Layout.ShapeStyleProps();
			sp.LineColor = _borderColor.ToWpfColor();
			sp.LineStyle = _borderStyle;
			sp.LineWidthTw = lineWidthTw;
			sp.BackColor = _backColor.ToWpfColor();
			layout._styleCache.SetStyle(rs, this, sp);

			// render
			layout.RenderDirect(this, rs, rsf, bounds);
		}

		private void RenderBarCodeEx(ExportFilter export, Layout layout, RectangleD bounds, string text, double lineWidthTw)
		{
			if (!layout._isRenderingPageHdrFtr)
				layout._curColumnEmpty = false;

			// For filters without image support, the barcode is drawn into a bitmap at the
			// report's creation DPI and handed to the filter instead.
			if (export != null && export.UsesImages() == false)
			{
				Image i = GetBarCodeExImage(text, Utils.Round(bounds), layout.ParentReport.CreationGraphics);
				export.RenderField(this, Utils.Round(bounds), text, i);
				return;
			}

			// create render object
			RenderBarCodeEx rbc = new RenderBarCodeEx(layout._doc);

			if (_barcodeOptions != null)
				rbc.Options.AssignFrom(_barcodeOptions);

			// disable vertical splitting
			rbc.SplitVertBehavior = SplitBehaviorEnum.Never;

			// set text
			if (_picScale != PictureScaleEnum.Hide)
				rbc.Text = text;

			// set type
			rbc.BarCodeType = BarCode;

			if (!string.IsNullOrEmpty(_linkValue))
				rbc.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));

			RenderBarCodeExFragment rbcf = (RenderBarCodeExFragment)rbc.InternalBuildFragment();

			// apply styles
			Layout.BarCodeStyleProps sp = new Layout.BarCodeStyleProps();
			FillPaddingBorder(lineWidthTw, rbcf, out sp.PaddingBorder);
			sp.ForeColor = _foreColor.ToWpfColor();
			sp.BackColor = _backColor.ToWpfColor();
			sp.PictureAlign = _picAlign;
			// The new engine always uses Clip scaling, whatever PictureScale is; Hide only
			// suppresses the human-readable text.
			sp.PictureScale = PictureScaleEnum.Clip;
			sp.RotationAngle = _textAngle;
			sp.Font = this._font.Font;
			layout._styleCache.SetStyle(rbc, this, sp);

			// render
			layout.RenderDirect(this, rbc, rbcf, bounds);
		}

		private void RenderBarCode(ExportFilter export, Layout layout, RectangleD bounds, string text, double lineWidthTw)
		{
			if (!layout._isRenderingPageHdrFtr)
				layout._curColumnEmpty = false;

			if (export != null && export.UsesImages() == false)
			{
				using (var ctx = GraphicsHolder.FromScreen())
				{
					// Here the bitmap is sized at screen DPI.
					Image i = GetBarCodeImage(text, Utils.Round(bounds), ctx.Graphics, layout._ownerReport.EmfType);
					export.RenderField(this, Utils.Round(bounds), text, i);
				}

				return;
			}

			// create render object
			RenderBarCode rbc = new RenderBarCode(layout._doc);

			// disable vertical splitting
			rbc.SplitVertBehavior = SplitBehaviorEnum.Never;

			// set text
			if (_picScale != PictureScaleEnum.Hide)
				rbc.Text = text;

			// set type
			rbc.BarCodeType = BarCode;

			if (!string.IsNullOrEmpty(_linkValue))
				rbc.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));

			RenderBarCodeFragment rbcf = (RenderBarCodeFragment)rbc.InternalBuildFragment();

			// apply styles
			Layout.BarCodeStyleProps sp = new Layout.BarCodeStyleProps();
			FillPaddingBorder(lineWidthTw, rbcf, out sp.PaddingBorder);
			sp.ForeColor = _foreColor.ToWpfColor();
			sp.BackColor = _backColor.ToWpfColor();
			sp.PictureAlign = _picAlign;
			sp.PictureScale = _picScale;
			sp.RotationAngle = _textAngle;
			sp.Font = this._font.Font;
			layout._styleCache.SetStyle(rbc, this, sp);

			// render
			layout.RenderDirect(this, rbc, rbcf, bounds);
		}

		private void RenderImage(ExportFilter export, Layout layout, RectangleD bounds, Image img, double lineWidthTw)
		{
			if (!layout._isRenderingPageHdrFtr)
				layout._curColumnEmpty = false;

			if (export != null)
			{
				if (export != null)
					export.RenderField(this, Utils.Round(bounds), string.Empty, img);

				if (export.UsesImages() == false)
					return;
			}
			// create render object
			RenderImage ri = new RenderImage(layout._doc);
			ri.SplitVertBehavior = SplitBehaviorEnum.Never;
			ri.SplitHorzBehavior = SplitBehaviorEnum.Never;
			if (this._picScale != PictureScaleEnum.Hide)
				ri.Image = img;
			if (!string.IsNullOrEmpty(_linkValue))
				ri.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));

			RenderImageFragment rif = (RenderImageFragment)ri.InternalBuildFragment();

			// apply styles
			Layout.ImageStyleProps isp = new Layout.ImageStyleProps();
			FillPaddingBorder(lineWidthTw, rif, out isp.PaddingBorder);
			isp.BackColor = _backColor.ToWpfColor();
			isp.PictureAlign = _picAlign;
			isp.PictureScale = _picScale;
			layout._styleCache.SetStyle(ri, this, isp);

			// render
			layout.RenderDirect(this, ri, rif, bounds);
		}

		/// <summary>
		/// firstCharIndex and length select the part of str to draw. An index of -1 sends nothing
		/// to the export filter. A length of -1, or one past the end of str, means up to the end.
		/// </summary>
		private void RenderText(ExportFilter export, Layout layout, RectangleD bounds, string str, bool rtf, double lineWidthTw, int firstCharIndex, int length)
		{
			if (!layout._isRenderingPageHdrFtr)
				layout._curColumnEmpty = false;

			if (export != null)
			{
				if (firstCharIndex > -1)
				{
					string substr;
					if (length >= 0 && firstCharIndex + length <= str.Length)
						substr = str.Substring(firstCharIndex, length);
					else
						substr = str.Substring(firstCharIndex);
					export.RenderField(this, Utils.Round(bounds), substr);
				}

				if (export.UsesImages() == false)
					return;
			}

			RenderObject ro;
			RenderFragment rf;

			if (rtf)
			{
				ro = new RenderRichText(layout._doc);
				((RenderRichText)ro).DetectUrls = true;
				using (C1RichText richText = CreateRichText(str))
					((RenderRichText)ro).Rtf = richText.GetRtf();
				rf = ro.InternalBuildFragment();
				((RenderRichTextFragment)rf).FirstCharIndex = firstCharIndex;
				((RenderRichTextFragment)rf).Length = length;

				// apply styles
				Layout.RtfStyleProps s = new Layout.RtfStyleProps();
				FillPaddingBorder(lineWidthTw, rf, out s.PaddingBorder);
				s.BackColor = _backColor.ToWpfColor();
				layout._styleCache.SetStyle(ro, this, s);
			}
			else
			{
				bool vert;
				Layout.TextStyleProps ts = new Layout.TextStyleProps();

				C1TextBase.LinesDirectionEnum linesDir;
				TalleRenUtils.GetTextProps(_align, _textAngle, str, out ts.HorzAlign, out ts.VertAlign, out vert, out ts.RotationAngle, out linesDir);
				if (vert)
					ro = new RenderVerticalText(layout._doc);
				else
					ro = new RenderText(layout._doc);
				((RenderText)ro).Text = str;

				rf = ro.InternalBuildFragment();
				((RenderTextFragment)rf).FirstCharIndex = firstCharIndex;
				((RenderTextFragment)rf).Length = length;
				((RenderTextFragment)rf).IsLinesVertical = TextUtils.ResolveLinesDirection(ts.RotationAngle, vert, false, bounds.Width, false, bounds.Height);

				// apply styles
				FillPaddingBorder(lineWidthTw, rf, out ts.PaddingBorder);
				ts.BackColor = _backColor.ToWpfColor();
				ts.WordWrap = _wordWrap;
				ts.Font = this._font.Font;
				ts.TextColor = this._foreColor.ToWpfColor();
				ts.LineSpacing = this._lineSpacing;
				ts.RightToLeft = this.ActualRightToLeft;
				layout._styleCache.SetStyle(ro, this, ts);
			}

			// disable multipage splitting
			ro.SplitVertBehavior = SplitBehaviorEnum.Never;
			ro.SplitHorzBehavior = SplitBehaviorEnum.Never;

			if (!string.IsNullOrEmpty(_linkValue)) {
				// When the report does not colorize hyperlinks, all three link states reuse the
				// field's own colors and underline, so links look like the surrounding text.
				if (!this.ParentReport.ColorizeHyperlinks) {
					C1HyperlinkTextAttrs attrs = new C1HyperlinkTextAttrs(ro.Style.GetBackColor(null),
						ro.Style.GetTextColor(null), ro.Style.GetFontUnderline(null));
					ro.Style.VisitedHyperlinkAttrs = ro.Style.HoverHyperlinkAttrs = ro.Style.HyperlinkAttrs = attrs;
				}
				ro.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));
			}

			// render
			layout.RenderDirect(this, ro, rf, bounds);
		}

		internal void Render(Layout layout, double x, double y)
		{
			Render(layout, x, y, false);
		}

		/// <summary>
		/// Renders the field, or only measures its height when <paramref name="measure"/> is true.
		/// </summary>
		internal double Render(Layout layout, double x, double y, bool measure)
		{
			// subreports are handled separately
			if (_subreport != null)
				return RenderAsSubreport(x, y, measure);

			// Order matters here. Subreports leave first, then the subreport bound is checked,
			// then Calculate runs before the content is read. Measuring returns before the
			// page-count overlay, shapes, borders or any drawing. _pageBrkBottom is updated only
			// when drawing.
			ExportFilter export = _ownerReport.GetExportFilter();
			if (layout == null)
				layout = _ownerReport.GetLayout();

			// Position and height come from _topCG and _heightCG, the grown or shrunk values, not
			// from the design Top and Height.
			RectangleD bounds = new RectangleD(x + _left, y + _topCG, _width, _heightCG);
			layout.ToPixels(bounds.X, bounds.Y, bounds.Width, bounds.Height);

			// field below the bottom of a fixed-size subreport? cancel the subreport
			if (layout._bottomSR > 0 &&
				_section != SectionTypeEnum.PageHeader &&
				_section != SectionTypeEnum.PageFooter &&
				y + _topCG + _heightCG > layout._bottomSR)
			{
				_ownerReport._cancelSR = true;
				return bounds.Height;
			}

			// keep track of the bottom of the content
			if (!measure && _section != SectionTypeEnum.PageHeader && _section != SectionTypeEnum.PageFooter)
				layout._pageBrkBottom = Math.Max(y + _topCG + _heightCG, layout._pageBrkBottom);

			if (_isDirty)
				Calculate();

			// get content: image or formatted text
			Image image = null;
			string text = null;
			if (_pic != null && _pic.Image != null)
				image = _pic.Image;
			if (image == null)
			{
				// hidden duplicate? render nothing
				if (_hideDuplicates && _value != null && _lastValue != null &&
					_value.ToString() == _lastValue.ToString())
					return 0;

				if (_calculated)
					text = ScriptEngine.Format(_value, _format);
				else
					text = _value != null ? _value.ToString() : null;
			}

			// check boxes and radio buttons are drawn with wingdings characters
			if (_checkBox != CheckBoxEnum.NoCheckBox)
			{
				try
				{
					// A null value converts to 0 and shows unchecked. A value that does not
					// convert keeps the formatted text, because the exception is swallowed.
					bool isChecked = Convert.ToDouble(_value, CultureInfo.CurrentCulture) != 0;
					switch (_checkBox)
					{
						case CheckBoxEnum.CheckBox: text = isChecked ? CHKSTR_CHECKED : CHKSTR_UNCHECKED; break;
						case CheckBoxEnum.CrossBox: text = isChecked ? CHKSTR_CROSSED : CHKSTR_UNCHECKED; break;
						case CheckBoxEnum.RadioButton: text = isChecked ? CHKSTR_RADIOON : CHKSTR_RADIOOFF; break;
					}
				}
				catch {}
			}

			// The override runs after the check-box text is chosen and before measuring, so its
			// changes also affect the measured height.
			GetRenderContent(ref text, ref image, false);

			// measure only
			if (measure)
				return Measure(layout, text, image, BarCode, _shape);

			// total page count is not known yet: render later as an overlay
			if (text != null && text.IndexOf("#\bPages\b#") > -1)
			{
				if (export != null)
					export.RenderField(this, Utils.Round(bounds), text);
				FieldOverlay overlay = new FieldOverlay(this, text, layout._currPage, x, y);
				layout._fieldOverlays.Add(overlay);
				return bounds.Height;
			}

			double lineWidthTw = GetLineWidthTw(layout);

			// shapes
			if (IsRenderAsShape())
			{
				RenderShape(export, layout, bounds, lineWidthTw);
				return bounds.Height;
			}

			// make room for the border
			if (_borderStyle != BorderStyleEnum.Transparent)
			{
				// GetLineWidthTw keeps the line at least one pixel wide. The bounds grow by half
				// the line on each side and are never smaller than the line itself.
				bounds.Inflate(lineWidthTw / 2, lineWidthTw / 2);
				bounds.Width++;
				bounds.Height++;
				if (bounds.Width < lineWidthTw)
					bounds.Width = lineWidthTw;
				if (bounds.Height < lineWidthTw)
					bounds.Height = lineWidthTw;
			}

			// barcodes
			if (BarCode != BarCodeEnum.None && text != null)
			{
				// Precedence is shape, then barcode, then image, then text. text is null whenever
				// a picture is present, unless a check box or GetRenderContent supplied one.
				if (!_ownerReport.CompatibilityOptions.UseCompatibleBarcode)
					RenderBarCodeEx(export, layout, bounds, text, lineWidthTw);
				else
					RenderBarCode(export, layout, bounds, text, lineWidthTw);
				return bounds.Height;
			}

			// images
			if (image != null)
			{
				RenderImage(export, layout, bounds, image, lineWidthTw);
				return bounds.Height;
			}

			// text
			if (text == null)
				text = string.Empty;

			// Rotated text, and whole RTF documents sent to the RTF export, are drawn in one piece
			// and never split across pages. The section remainder is then cleared.
			bool keepTogether = _mustKeepTogether;
			if (RTF && export is RtfFilter && text.StartsWith(@"{\rtf1"))
				keepTogether = true;
			if (_textAngle != 0)
				keepTogether = true;

			if (keepTogether)
			{
				RenderText(export, layout, bounds, text, RTF, lineWidthTw, 0, -1);
				_ownerReport.Sections[_section]._remainder = 0;
				return bounds.Height;
			}

			return RenderMultiPageText(bounds, text, export);
		}

		/// <summary>
		/// Never thinner than one device pixel. For example, at 96 dpi one pixel is 15 twips, so a
		/// LineWidth of 0 or 10 yields 15.
		/// </summary>
		private double GetLineWidthTw(Layout layout)
		{
			return Math.Max(_lineWidth, Utils.ConvertUnits(1, UnitTypeEnum.Pixel, UnitTypeEnum.Twip, layout._doc.CreationDpi, 0));
		}

		/// <summary>
		/// Padding is always set on the fragment, but border offsets only when the border is
		/// visible.
		/// </summary>
		private void FillPaddingBorder(double borderWidthTw, RenderFragment rf, out Layout.PaddingBorderProps paddingBorder)
		{
			paddingBorder = new Layout.PaddingBorderProps();
			paddingBorder.PaddingLeft = _marginLeft;
			paddingBorder.PaddingTop = _marginTop;
			paddingBorder.PaddingRight = _marginRight;
			paddingBorder.PaddingBottom = _marginBottom;
			paddingBorder.BorderColor = _borderColor.ToWpfColor();
			paddingBorder.BorderStyle = _borderStyle;
			paddingBorder.BorderWidthTw = borderWidthTw;
			if (BorderStyle != BorderStyleEnum.Transparent)
				rf.Borders = new OffsetsD(borderWidthTw);
			rf.Padding = new OffsetsD(_marginLeft, _marginTop, _marginRight, _marginBottom);
		}

		/// <summary>
		/// Computes pixel geometry for drawing outside the print document.
		/// </summary>
		internal Field.FieldDrawParams GetDrawParams(Graphics g, Rectangle rc, bool useStandardPenStyles)
		{
			Field.FieldDrawParams dp = new Field.FieldDrawParams();

			dp.BorderRect = rc;

			// if we have border
			if (BorderStyle == BorderStyleEnum.Transparent)
				dp.LineWidth = 0;
			else
			{
				// Twips convert to pixels at 1440 twips per inch; for example, 30 twips at 96 dpi
				// is 2 px. Anything under one pixel becomes 1.
				dp.LineWidth = (int)(_lineWidth * g.DpiY / 1440);
				dp.LineWidth = Math.Max(1, dp.LineWidth);

				// calc dimensions
				dp.FullRect = rc;
				// For example, a 100x20 rc with a 2 px line gives FullRect at (-1,-1) sized
				// 103x23, and ContentRect 98x18 before margins.
				dp.FullRect.Inflate(dp.LineWidth / 2, dp.LineWidth / 2);
				dp.FullRect.Width++;
				dp.FullRect.Height++;
				if (dp.FullRect.Width < dp.LineWidth)
					dp.FullRect.Width = dp.LineWidth;
				if (dp.FullRect.Height < dp.LineWidth)
					dp.FullRect.Height = dp.LineWidth;
			}

			dp.ContentRect = rc;
			dp.ContentRect.Inflate(-dp.LineWidth / 2, -dp.LineWidth / 2);

			int iMX = Utils.Round(Utils.ConvertUnits(_marginLeft, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, g.DpiX));
			int iMR = Utils.Round(Utils.ConvertUnits(_marginRight, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, g.DpiX));
			int iMY = Utils.Round(Utils.ConvertUnits(_marginTop, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, g.DpiY));
			int iMB = Utils.Round(Utils.ConvertUnits(_marginBottom, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, g.DpiY));
			dp.ContentRect = new Rectangle(
				dp.ContentRect.Left + iMX, dp.ContentRect.Top + iMY,
				dp.ContentRect.Width - (iMX + iMR),
				dp.ContentRect.Height - (iMY + iMB));

			// fill border pen
			if (dp.LineWidth > 0 && !Utils.IsColorEmpty(_borderColor))
			{
				dp.BorderPen = new Pen(Utils.FromWpfColor(_borderColor), dp.LineWidth);
				switch (_borderStyle)
				{
					case BorderStyleEnum.Dash:
						if (useStandardPenStyles)
						{
							dp.BorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
						}
						else
						{
							// GDI+ dash lengths are multiples of the pen width, so the dashes
							// scale with the line.
							dp.BorderPen.DashPattern = new float[] { 8, 8 };
						}
						break;
					case BorderStyleEnum.DashDot:
						if (useStandardPenStyles)
						{
							dp.BorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
						}
						else
						{
							dp.BorderPen.DashPattern = new float[] { 8, 8, 1, 8 };
						}
						break;
					case BorderStyleEnum.DashDotDot:
						if (useStandardPenStyles)
						{
							dp.BorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
						}
						else
						{
							dp.BorderPen.DashPattern = new float[] { 8, 8, 1, 8, 1, 8 };
						}
						break;
					case BorderStyleEnum.Dot:
						if (useStandardPenStyles)
						{
							dp.BorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
						}
						else
						{
							dp.BorderPen.DashPattern = new float[] { 1, 6 };
						}
						break;
				}
			}

			return dp;
		}

		/// <summary>
		/// A zero-width rectangle is drawn as a vertical line and a zero-height one as a horizontal
		/// line. Both lines extend half a line width past the start and a full line width past the
		/// end.
		/// </summary>
		private void DrawBorder(Graphics g, FieldDrawParams dp)
		{
			if (dp.BorderPen == null)
				return;

			int shiftRect = dp.LineWidth / 2;
			if (dp.BorderRect.Width <= 0)
			{
				if (dp.BorderRect.Height > 0)
					g.DrawLine(dp.BorderPen, dp.BorderRect.X, dp.BorderRect.Y - shiftRect, dp.BorderRect.X, dp.BorderRect.Bottom + shiftRect * 2);
			}
			else if (dp.BorderRect.Height <= 0)
				g.DrawLine(dp.BorderPen, dp.BorderRect.X - shiftRect, dp.BorderRect.Y, dp.BorderRect.Right + shiftRect * 2, dp.BorderRect.Y);
			else
				g.DrawRectangle(dp.BorderPen, dp.BorderRect);
		}

		void DrawBarCode(Graphics g, Rectangle rc, string text)
		{
			if (!_ownerReport.CompatibilityOptions.UseCompatibleBarcode)
			{
				// Use new BarCode engine
				this.DrawBarcodeEx(g, rc, text);
			}
			else
			{
			    // Use old C1.JS.BarCode engine
                this.DrawBarcodeCompatible(g, rc, text);
			}
		}

		/// <summary>
		/// Values not listed, including the scale modes, map to top-left.
		/// </summary>
		private static void PictureAlignToBarcodeAlign(PictureAlignEnum pictureAlign, out BarcodeAlign horzAlign, out BarcodeAlign vertAlign)
		{
			switch (pictureAlign)
			{
				case PictureAlignEnum.LeftTop:
					horzAlign = BarcodeAlign.Near;
					vertAlign = BarcodeAlign.Near;
					break;
				case PictureAlignEnum.CenterTop:
					horzAlign = BarcodeAlign.Center;
					vertAlign = BarcodeAlign.Near;
					break;
				case PictureAlignEnum.RightTop:
					horzAlign = BarcodeAlign.Far;
					vertAlign = BarcodeAlign.Near;
					break;
				case PictureAlignEnum.LeftMiddle:
					horzAlign = BarcodeAlign.Near;
					vertAlign = BarcodeAlign.Center;
					break;
				case PictureAlignEnum.CenterMiddle:
					horzAlign = BarcodeAlign.Center;
					vertAlign = BarcodeAlign.Center;
					break;
				case PictureAlignEnum.RightMiddle:
					horzAlign = BarcodeAlign.Far;
					vertAlign = BarcodeAlign.Center;
					break;
				case PictureAlignEnum.LeftBottom:
					horzAlign = BarcodeAlign.Near;
					vertAlign = BarcodeAlign.Far;
					break;
				case PictureAlignEnum.CenterBottom:
					horzAlign = BarcodeAlign.Center;
					vertAlign = BarcodeAlign.Far;
					break;
				case PictureAlignEnum.RightBottom:
					horzAlign = BarcodeAlign.Far;
					vertAlign = BarcodeAlign.Far;
					break;
				default:
					horzAlign = BarcodeAlign.Near;
					vertAlign = BarcodeAlign.Near;
					break;
			}
		}
		private void DrawBarcodeEx(Graphics g, Rectangle rc, string text)
		{
			var renderer = new BarcodeExRenderer(this, g);
			BarcodeAlign horzAlign, vertAlign;
			PictureAlignToBarcodeAlign(PictureAlign, out horzAlign, out vertAlign);
			renderer.Draw(new Rect(rc.X, rc.Y, rc.Width, rc.Height), text, horzAlign, vertAlign);
		}

		/// <summary>
		/// Sizes are rounded up, so only a zero-sized rc yields null.
		/// </summary>
		private Image GetBarCodeExImage(string str, Rectangle rc, Graphics graphics)
		{
			var bounds = new Rect(0, 0,
				Math.Ceiling(Utils.ConvertUnits(rc.Width, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, graphics.DpiX)),
				Math.Ceiling(Utils.ConvertUnits(rc.Height, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, graphics.DpiY)));

			if ((int)bounds.Width == 0 || (int)bounds.Height == 0)
				return null;

			var bmpBarcode = new Bitmap((int)bounds.Width, (int)bounds.Height);
			bmpBarcode.SetResolution(graphics.DpiX, graphics.DpiY);
			using (Graphics g = Graphics.FromImage(bmpBarcode)) {
				using (SolidBrush brush = new SolidBrush(GetValidBackColor())) {
					g.FillRectangle(brush, 0, 0, (int)bounds.Width, (int)bounds.Height);
				}

				var renderer = new BarcodeExRenderer(this, g);
				BarcodeAlign horzAlign, vertAlign;
				PictureAlignToBarcodeAlign(PictureAlign, out horzAlign, out vertAlign);
				renderer.Draw(bounds, str, horzAlign, vertAlign);
			}

			return bmpBarcode;
		}

		/// <summary>
		/// Types the old engine cannot draw show an error message in the field instead.
		/// </summary>
		private void DrawBarcodeCompatible(Graphics g, Rectangle rc, string text)
		{
			// draw an error message if the barcode type is not supported by the old engine
			if (!BarCodeUtils.IsBarcodeSupportedByOldEngine(this.BarCode))
			{
				BarcodeExRenderer.DrawErrorMessage(
					g, new Rect(rc.X, rc.Y, rc.Width, rc.Height), string.Format(BarCodeStrings.BarCodeNotSupported, this.BarCode));
				return;
			}

			BarCodeRenderer renderer = this.GetBarCodeRenderer(text);
			ImageAlign align = TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale);
			BarCodeUtils.Draw(g, renderer, align, rc, rc, _ownerReport.EmfType, _ownerReport.CompatibilityOptions.StretchBarCodesAsImages);
		}

		void DrawFieldImage(Graphics g, Rectangle rc, Image img)
		{
			Style s = new Style();
			TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale, s, 12, 13, 14, 15, 16, 17, 18);
			ImageAlign align = (ImageAlign)s.GetImageAlign(null);
			GraphicsUtils.DrawImage(g, img, rc, rc, align, null, false);
		}
		void DrawFieldTextRtf(Graphics g, Rectangle rc, string str)
		{
			// No other drawing may go through g while the HDC is held; the finally block always
			// releases it.
			IntPtr hDC = g.GetHdc();
			try {
				using (C1RichText richText = CreateRichText(str)) {
					richText.Transparent = true;
					richText.DetectUrls = true;
					richText.Draw(hDC, hDC, rc, UnitTypeEnum.Pixel, 0, -1);
				}
			}
			finally {
				g.ReleaseHdc(hDC);
			}
		}

		private void DrawFieldTextPlain(Graphics g, Rectangle rc, string str)
		{
			using (C1TextBase text = CreateC1Text(_ownerReport._layout._doc))
			{
				Style s = new Style();
				s.Font = this._font;
				s.TextColor = this._foreColor;
				s.LineSpacing = (float)this._lineSpacing;
				s.WordWrap = this._wordWrap;
				s.RightToLeft = this.ActualRightToLeft;
				text.Style = s;

				text.Context = null;

				AlignHorzEnum horzAlign;
				AlignVertEnum vertAlign;
				float angle;
				bool vert;
				C1TextBase.LinesDirectionEnum linesDir;
				TalleRenUtils.GetTextProps(_align, _textAngle, str, out horzAlign, out vertAlign, out vert, out angle, out linesDir);
				text.VerticalText = vert;
				text.LinesDirection = linesDir;
				text.Style.TextAngle = angle;
				text.HorzAlign = horzAlign;
				text.VertAlign = vertAlign;

				text.IsNewParagraph = true;
				text.TextIndent = 0;
				text.ForceJustifyOfLastLine = false;

				text.AddText(null, str, s, null, true);
				text.Measure(g, g.DpiX, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, rc.Width, rc.Height, false, false);

				if (_ownerReport._layout._doc.UseGdiPlusTextRendering)
				{
					text.Draw(g, rc.X, rc.Y, rc, false);
				}
				else
				{
					// When GDI+ text rendering is off, drawing goes through a GDI device context,
					// matching the engine chosen in CreateC1Text.
					using (GraphicsUtils.GdiDc gdiDc = new GraphicsUtils.GdiDc(g, true))
						text.Draw(gdiDc, rc.X, rc.Y, rc, false);
				}
			}
		}

		void DrawFieldText(Graphics g, Rectangle rc, string str)
		{
			// Nothing is drawn for null or empty text or for a rectangle with no room.
			if (str == null || str.Length <= 0 || rc.Width <= 0 || rc.Height <= 0)
				return;

			if (_rtf)
				DrawFieldTextRtf(g, rc, str);
			else
				DrawFieldTextPlain(g, rc, str);
		}


		void DrawField(Graphics g, string str, Image img, FieldDrawParams dp)
		{
			// A shape is drawn only when there is a border pen. Otherwise the background is filled
			// first, then barcode, image or text, and the border is drawn last over them.
			if (IsRenderAsShape())
			{
				if (dp.BorderPen != null)
					_shape.DrawDesign(g, dp.BorderRect, dp.BorderPen, Utils.FromWpfColor(_backColor));
			}
			else
			{
				if (!Utils.IsColorEmpty(_backColor))
				{
					using (SolidBrush brushBack = new SolidBrush(Utils.FromWpfColor(_backColor)))
						g.FillRectangle(brushBack, dp.BorderRect);
				}

				if (str != null || img != null)
				{
					if (dp.ContentRect.Width > 0 && dp.ContentRect.Height > 0)
					{
						if (BarCode != BarCodeEnum.None && str != null)
							DrawBarCode(g, dp.ContentRect, str);
						else if (img != null)
                           	DrawFieldImage(g, dp.ContentRect, img);
						else
							DrawFieldText(g, dp.ContentRect, str);
					}
				}

				DrawBorder(g, dp);
			}
		}


		/// <summary>
		/// Draws the field at the origin into a metafile bounded by FullRect. The caller owns the
		/// returned metafile.
		/// </summary>
		internal Image GetFieldImage(Rectangle rc, string text, Image image)
		{
			using (var ctx = GraphicsHolder.FromScreen()) {
				rc = new Rectangle(0, 0, rc.Width, rc.Height);
				using (var dp = GetDrawParams(ctx.Graphics, rc, _ownerReport.CompatibilityOptions.UseStandardPenStyles)) {
					IntPtr hdc = ctx.Graphics.GetHdc();
					Metafile mf = new Metafile(hdc, dp.FullRect, MetafileFrameUnit.Pixel, _ownerReport.EmfType);
					using (Graphics ng = Graphics.FromImage(mf)) {
						this.DrawField(ng, text, image, dp);
					}
					ctx.Graphics.ReleaseHdc(hdc);

					return mf;
				}
			}
		}

		/// <summary>
		/// In the designer, check boxes always show the checked glyph, and a picture suppresses any
		/// text.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderDesigner(Graphics g, Rectangle rc, string str)
		{
			FieldDrawParams dp = GetDrawParams(g, rc, _ownerReport.CompatibilityOptions.UseStandardPenStyles);
			using (dp)
			{
				// get an image from the value
				Image image = null;
				if (_pic != null && _pic.Image != null)
					image = _pic.Image;

				// if this is a subreport, fill with subreport stuff
				if (_subreport != null)
				{
					// fill with solid brush
					using (var brush = new System.Drawing.SolidBrush(Color.FromArgb(90, System.Drawing.SystemColors.ControlDark)))
					{
						g.FillRectangle(brush, dp.BorderRect);
					}
					// and print Subreport name.
					str = "Subreport: [" + _subreport.ReportName + "]";
					using (StringFormat fmt = new StringFormat())
					{
						fmt.Alignment = StringAlignment.Center;
						fmt.LineAlignment = StringAlignment.Center;
						g.DrawString(str, Font, System.Drawing.SystemBrushes.ControlText, dp.BorderRect, fmt);
					}
					DrawBorder(g, dp);
				}
				else
				{
					// if this is a checkbox, check or radio button, draw correct char in wingdings
					if (_checkBox != CheckBoxEnum.NoCheckBox)
						switch (_checkBox)
					{
						case CheckBoxEnum.CheckBox: str = CHKSTR_CHECKED; break;
						case CheckBoxEnum.CrossBox: str = CHKSTR_CROSSED; break;
						case CheckBoxEnum.RadioButton: str = CHKSTR_RADIOON; break;
					}

					// get an image from the value
					GetRenderContent(ref str, ref image, true); 
					if (image != null)
						str = null;

					DrawField(g, str, image, dp);
				}
			}
		}

		/// <summary>
		/// wasCheck tells whether the field was a check box before the change. The font goes back
		/// to the report font only then, and only if it is still WingDings.
		/// </summary>
		internal void CheckFont(bool wasCheck)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			bool isWingDings = string.Compare(this.Font.Name, "WingDings", true, inv) == 0;
			if (this._checkBox != CheckBoxEnum.NoCheckBox)
			{
				// if font is not wingdings, make it wingdings
				if (!isWingDings)
					this.Font.Name = "WingDings";
			}
			else
			{ // no longer a check box, restore to head font if current font is wingdings
				if (wasCheck && isWingDings)
				{
					string name = this._ownerReport.Font.Name;
					if (string.Compare(this.Font.Name, name, true, inv) != 0)
						this.Font.Name = name;
				}
			}
		}
		/// <summary>
		/// Updates the field before rendering.
		/// </summary>
		internal void Calculate()
		{
			// _isDirty is cleared first, so reading Value or LinkValue during evaluation does not
			// start Calculate again.
			_isDirty = false;

			// link target
			if (_linkTarget != null && _linkTarget.Length > 0)
			{
				_linkValue = _linkTarget;
				// If the expression does not evaluate to a string, the raw LinkTarget text is kept
				// as the link.
				object linkValue = _ownerReport._script.Evaluate(_linkTarget);
				if (linkValue is string)
					_linkValue = (string)linkValue;
			}

			// PictureHolder - via expression
			if (_pic != null && !string.IsNullOrEmpty(_pic.FieldName))
			{
				object v = _ownerReport._script.Evaluate(_pic.FieldName);
				_pic.Load(v);
			}

			// evaluate and optionally format
			_value = (!_calculated || _text == null || _text.Length == 0 || _ownerReport == null)
				? _text
				: _ownerReport._script.Evaluate(_expr);

			// update running sum
			if (_runningSum != RunningSumEnum.NoRunningSum)
				try
			{
				// The previous accumulated value is added to the current one; _lastValue starts at
				// 0 after UpdateExpression reset it to null. For example, _value 4 with _lastValue
				// 3 gives 7.0. A value that does not convert is left unchanged, because the
				// exception is swallowed.
				CultureInfo ci = CultureInfo.CurrentCulture;
				if (_lastValue == null)
					_lastValue = 0.0;
				_value = Convert.ToDouble(_value, ci) + Convert.ToDouble(_lastValue, ci);
			}
			catch {}

			// done
			_isDirty = false;
		}

		internal void Cleanup()
		{
			_lengthCache = null;
		}

		static internal System.Text.RegularExpressions.Regex _rxCount = new System.Text.RegularExpressions.Regex(@"count *\( *\* *\)",
			RegexOptions.Singleline |
			RegexOptions.Compiled |
			RegexOptions.IgnoreCase);

		const string CHKSTR_CHECKED = "\uF0FE"; // xFE
		const string CHKSTR_CROSSED = "\uF0FD"; // xFD
		const string CHKSTR_UNCHECKED = "\uF0A8"; // xA8
		const string CHKSTR_RADIOON = "\uF0A4"; // xA4
		const string CHKSTR_RADIOOFF = "\uF0A1"; // xA1

		/// <summary>
		/// Updates exposed expression value.
		/// </summary>
		internal void UpdateExpression()
		{
			// Clears the running-sum and duplicate memory. Plain text is its own value. An
			// expression is trimmed, loses a leading '=', and is evaluated lazily through
			// _isDirty. For example, "= Count(*)" becomes "count(1)".
			_lastValue = null;
			if (!_calculated || _text == null || _text.Length == 0)
			{
				_expr = _text;
				_value = _text;
			}
			else
			{
				// parse text into expression (remove '=' if present)
				_expr = _text.Trim();
				if (_expr.Length > 0 && _expr[0] == '=')
					_expr = _expr.Substring(1).Trim();

				// replace COUNT(*) by COUNT(1)
				if (_expr.IndexOf('*') > -1 && _expr.ToLower().IndexOf("count") > -1)
					_expr = System.Text.RegularExpressions.Regex.Replace(_expr, @"count\s*\(\s*\*", "count(1", RegexOptions.IgnoreCase);

				_isDirty = true;
			}
		}

		LengthCache ILengthCacheProvider.LengthCache
		{
			get { return _lengthCache; }
			set { _lengthCache = value; }
		}

		#endregion

		#region ** runtime only properties
		LengthCache _lengthCache;
		/// <summary>
		/// Gets a value that indicates whether the subreport contained in this field has any data.
		/// </summary>
		[Browsable(false)]
		public bool SubreportHasData
		{
			get
			{
				// bail if this is not a subreport control
				if (_subreport == null)
					return false;

				// get dataSource, filter, bookmark
				string filter = _subreport.DataSource.Filter;

				// update the subreport filter, and evaluate again
				UpdateSubreportFilter();
				// Opens, filters, checks and closes the subreport data source on every read, then
				// restores the original filter. Through UpdateSubreportFilter it also turns
				// Calculated on for this field.
				var ds = _subreport.DataSource;
				ds.OpenStart();
				ds.OpenFinish();
				ds.SortAndFilter(false);
 				bool eof = ds.BOF() && ds.EOF();
				if (!eof)
				{
					ds.MoveFirst();
					int bookmark0 = ds.GetBookmark();
					ds.MoveNext();
					int bookmark1 = ds.GetBookmark();
					if (bookmark0 == bookmark1)
						eof = true;
				}
				_subreport.DataSource.Close();

				// reset filter, return HasData if not eof (subreport has data if at least 1 record)
				ds.Filter = filter;
				return !eof;
			}
		}

		/// <summary>
		/// Updates the subreport field filter with the latest value of the field.
		/// </summary>
		void UpdateSubreportFilter()
		{
			// The field text is evaluated as an expression and must give a non-empty string to
			// take effect. When the owner report is at EOF, "0 = 1" makes the filter match
			// nothing. An existing filter is combined with the new one; for example, "A=1" and
			// "B=2" give "A=1 And B=2".
			_calculated = true;
			UpdateExpression();
			Calculate();
			string filter = _value as string;
			if (filter != null && filter.Length > 0)
			{
				if (_ownerReport._dataSource.EOF())
					filter = "0 = 1";
				var ds = _subreport.DataSource;
				string prevFilter = ds.Filter;
				if (prevFilter != null && prevFilter.Length > 0)
					ds.Filter = String.Format("{0} And {1}", prevFilter, filter);
				else
					ds.Filter = filter;
			}
		}
		/// <summary>
		/// Gets the top position of the field adjusted for the current layout.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(0.0)]
		public double RenderTop
		{
			get { return _topCG; }
		}
		/// <summary>
		/// Gets the current height of the <strong>Field</strong> adjusted for the specific data.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(0.0)]
		public double RenderHeight
		{
			get { return _heightCG; }
		}

		/// <summary>
		/// Gets or sets the bounds of the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ComVisible(false)]
		public RectangleF Bounds
		{
			get { return new RectangleF((float)Left, (float)Top, (float)Width, (float)Height); }
			set
			{
				Left = value.X;
				Top = value.Y;
				Width = value.Width;
				Height = value.Height;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the size of the control relative to its container.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SizeF Size
		{
			get { return new SizeF((float)Width, (float)Height); }
			set
			{
				Width = value.Width;
				Height = value.Height;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the position of the control relative to its container.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PointF Location
		{
			get { return new PointF((float)Left, (float)Top); }
			set
			{
				Left = value.X;
				Top = value.Y;
			}
		}
		#endregion

		#region ** object model - simple properties

		/// <summary>
		/// Gets or sets the type of shape drawn by the field.
		/// </summary>
		[DefaultValue(ShapeType.None)]
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		public ShapeType ShapeType
		{
			get
			{
				if (_shape != null)
					return _shape.ShapeType;
				return ShapeType.None;
			}
			set
			{
				// A new shape is created only when the type changes, and the previous shape's
				// settings are lost.
				if (_shape == null || _shape.ShapeType != value)
				{
					_shape = ShapeBase.CreateShape(value, this);
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the shape drawn by the field.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		public ShapeBase Shape
		{
			get { return _shape; }
			set
			{
				if (_shape != value)
				{
					_shape = value;
					// The assigned shape is re-owned by this field.
					if (_shape != null)
						_shape.Owner = this;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Design")]
		[ParenthesizePropertyName(true), MergableProperty(false)]
		[DefaultValue(null)]
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates whether the field will be visible or not.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Design")]
		[DefaultValue(true)]
		public bool Visible
		{
			get { return _visible; }
			set { if (_visible != value) { _visible = value; OnPropertyChanged(); } }
		}
		/// <summary>
		/// Gets or sets user data associated with the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Design"), DefaultValue(null),
		TypeConverter(typeof(System.ComponentModel.StringConverter))]
		public object Tag
		{
			get { return _tag; }
			set { if (_tag != value) { _tag = value; OnPropertyChanged(); } }
		}
		/// <summary>
		/// Gets the zero-based collection position of the Field.
		/// </summary>
		[Browsable(false)]
		public int Index
		{
			get { return _index; }
		}

		/// <summary>
		/// Gets or sets a value indicating which section the Field
		/// is displayed in, via the numeric codes defined in the
		/// <see cref="C1.TalleRen.SectionTypeEnum"/> class.
		/// </summary>
		[Browsable(false)]
		public SectionTypeEnum Section
		{
			get { return _section; }
			set { if (_section != value) { _section = value; OnPropertyChanged(); } }
		}

		/// <summary>
		/// Gets a value indicating the report that the Field belongs to.
		/// </summary>
		[System.Obsolete("This property is obsolete. Use the ParentReport property instead.")]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public TalleRen Report
		{
			get { return _ownerReport;	}
		}
		/// <summary>
		/// Gets the report that the Field belongs to
		/// </summary>
		/// <remarks>Value for this property is equal to TalleRen control, which contains this field.</remarks>
		[C1Category(typeof(TalleRenStrings), "Design")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TalleRen ParentReport
		{
			get { return _ownerReport; }
		}
		/// <summary>
		/// Gets the parent section of the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Design")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ParentSection
		{
			get { return _ownerReport.Sections[_section]; }
		}
		/// <summary>
		/// Gets or sets a value that either contains hard-coded text for your report or assigns a value to the field via an expression.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Data")]
		[DefaultValue(null)]
		[Editor("C1.TalleRen.Design.TextFieldEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
		public string Text
		{
			get	{ return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					UpdateExpression();
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the field's text is an expression to be evaluated.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Data")]
		[DefaultValue(false)]
		public bool Calculated
		{
			get	{ return _calculated; }
			set
			{
				if (_calculated != value)
				{
					_calculated = value;
					UpdateExpression();
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// A field's calculated value.
		/// </summary>
		[Browsable(false)]
		public object Value
		{
			get	{ if (_isDirty) Calculate();  return _value; }
			// The value must not be null. It is stored as Text, which is parsed again as an
			// expression when Calculated is true.
			set { this.Text = value.ToString(); OnPropertyChanged(); }
		}
		/// <summary>
		/// Gets or sets a value that indicates whether field's data appears once or repeats in all records.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Data")]
		[DefaultValue(false)]
		public bool HideDuplicates
		{
			get	{ return _hideDuplicates; }
			set
			{
				if (_hideDuplicates != value)
				{
					_hideDuplicates = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the
		/// field accumulates its value over the records.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Data")]
		[DefaultValue(RunningSumEnum.NoRunningSum)]
		public RunningSumEnum RunningSum
		{
			get	{ return _runningSum; }
			set
			{
				if (_runningSum != value)
				{
					_runningSum = value;
					OnPropertyChanged();
				}
			}
		}


		/// <summary>
		/// Gets or sets the left position of the field, in twips.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public double Left
		{
			get	{ return _left; }
			set
			{
				if (_left != value)
				{
					_left = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the top position of the field, in twips.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public double Top
		{
			get	{ return _top; }
			set
			{
				if (_top != value)
				{
					_top = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the width of the field, in twips.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public double Width
		{
			get	{ return _width; }
			set
			{
				if (_width == value)
					return;
				// Negative widths are stored as 0.
				_width = Math.Max(0, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the height of the field, in twips.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public double Height
		{
			get	{ return _height; }
			set
			{
				if (_height == value)
					return;
				_height = Math.Max(0, value);
				// Changing Height also resets the rendered height to the new design height.
				_heightCG = _height;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the report starts a new page before or after (or both) printing this field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(ForcePageBreakEnum.None)]
		public ForcePageBreakEnum ForcePageBreak
		{
			get { return _forcePageBreak; }
			set
			{
				if (_forcePageBreak != value)
				{
					_forcePageBreak = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating if the field grows when the data in the field renders.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(false)]
		public bool CanGrow
		{
			get { return _canGrow; }
			set
			{
				if (_canGrow != value)
				{
					_canGrow = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the field shrinks when the data in the field renders.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(false)]
		public bool CanShrink
		{
			get { return _canShrink; }
			set
			{
				if (_canShrink != value)
				{
					_canShrink = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field should be kept together on a single page.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(false)]
		public bool KeepTogether
		{
			get { return _keepTogether; }
			set
			{
				if (_keepTogether != value)
				{
					_keepTogether = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates how the field is anchored within its section.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(AnchorEnum.Top)]
		public AnchorEnum Anchor
		{
			get { return _anchor; }
			set
			{
				if (_anchor != value)
				{
					_anchor = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the layer in which the field appears within the report.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int ZOrder
		{
			get { return _zOrder; }
			set
			{
				if (_zOrder != value)
				{
					_zOrder = value;
					OnPropertyChanged();
					// Changing ZOrder sorts the report's fields again at once.
					if (_ownerReport != null)
						_ownerReport.SortFields(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field text is rendered right to left;
		/// null means the report setting is used.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		[TypeConverter("C1.TalleRen.Design.RightToLeftConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public bool? RightToLeft
		{
			get { return _rightToLeft; }
			set
			{
				bool? o = _rightToLeft;
				bool? n = value;
				if (o == n)
					return;
				_rightToLeft = value; OnPropertyChanged();
			}
		}

		[Browsable(false)]
		public bool ActualRightToLeft
		{
			get
			{
				// Null falls back to the report's setting, or to the default when there is no
				// report.
				if (_rightToLeft.HasValue)
					return _rightToLeft.Value;
				else
					return _ownerReport != null ? _ownerReport.ActualRightToLeft : TalleRen.DefaultRightToLeft;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FontHolder"/> of the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		public FontHolder Font
		{
			get
			{
				// Created lazily as a copy of the report font; it stays null while there is no
				// owner report.
				if (_font == null && _ownerReport != null)
					_font = new FontHolder(this, _ownerReport.Font._font);
				return _font;
			}
			set
			{
				// Null resets the font to a copy of the report font; a non-null value is copied,
				// not shared.
				if (value != null)
					_font = new FontHolder(this, value._font);
				else if (_ownerReport != null)
					_font = new FontHolder(this, _ownerReport.Font._font);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the background color for the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				if (_backColor != value)
				{
					_backColor = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the foreground color for the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		[DefaultValue(typeof(Color), "Black")]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if (_foreColor != value)
				{
					_foreColor = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the representation of dates and numbers in a field.
		/// </summary>
		/// <remarks>Use the Format property to set the appearance of dates and numbers.
		/// You can use predefined formats, such as "Percent", or use formatting characters in conjunction with the
		/// date, currency, and number formats.</remarks>
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		[DefaultValue(null), TypeConverter("C1.TalleRen.Design.FormatConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public string Format
		{
			get { return _format; }
			set
			{
				if (_format != value)
				{
					_format = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that aligns text within the control's boundaries.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		[DefaultValue(FieldAlignEnum.General)]
		[Editor("C1.TalleRen.Design.TextAlignEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
		public FieldAlignEnum Align
		{
			get { return _align; }
			set
			{
				if (_align != value)
				{
					_align = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates whether the text in the field wraps.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		[DefaultValue(true)]
		public bool WordWrap
		{
			get	{ return _wordWrap; }
			set
			{
				if (_wordWrap != value)
				{
					_wordWrap = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Get or sets the direction of the field's text.
		/// </summary>
		/// <remarks>This property is now obsolete, please use TextAngle instead.</remarks>
		[Obsolete("Use TextAngle instead.")]
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		[DefaultValue(TextDirectionEnum.Normal)]
		public TextDirectionEnum TextDirection
		{
			get
			{
				// Only exactly 90 and 270 map to Up and Down; any other angle reads as Normal.
				if (_textAngle == 90)
					return TextDirectionEnum.Up;
				if (_textAngle == 270)
					return TextDirectionEnum.Down;
				return TextDirectionEnum.Normal;
			}
			set
			{
				switch (value)
				{
					case TextDirectionEnum.Up:
						TextAngle = 90;
						break;
					case TextDirectionEnum.Down:
						TextAngle = 270;
						break;
					default:
						TextAngle = 0;
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets the rotation angle of the field's text, in degrees.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Appearance"), DefaultValue(0f)]
		public float TextAngle
		{
			get { return _textAngle; }
			set
			{
				if (_textAngle != value)
				{
					_textAngle = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the spacing between lines (as a pecentage of the default line spacing for the font used).
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		[DefaultValue(c_DefLineSpacing)]
		public double LineSpacing
		{
			get	{ return _lineSpacing; }
			set
			{
				if (_lineSpacing != value)
				{
					_lineSpacing = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the left margin within the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public double MarginLeft
		{
			get { return _marginLeft; }
			set
			{
				if (value < 0) throw new ArgumentException(FenleVel.TalleRenStrings.MarginsCannotBeNegative);
				if (_marginLeft == value)
					return;
				_marginLeft = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the top margin within the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public double MarginTop
		{
			get { return _marginTop; }
			set
			{
				if (value < 0) throw new ArgumentException(FenleVel.TalleRenStrings.MarginsCannotBeNegative);
				if (_marginTop == value)
					return;
				_marginTop = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the
		/// right margin within the specified field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public double MarginRight
		{
			get { return _marginRight; }
			set
			{
				if (value < 0) throw new ArgumentException(FenleVel.TalleRenStrings.MarginsCannotBeNegative);
				if (_marginRight == value)
					return;
				_marginRight = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the
		/// bottom margin within the specified field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public double MarginBottom
		{
			get { return _marginBottom; }
			set
			{
				if (value < 0) throw new ArgumentException(FenleVel.TalleRenStrings.MarginsCannotBeNegative);
				if (_marginBottom == value)
					return;
				_marginBottom = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the style of the field's border.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Border")]
		[DefaultValue(BorderStyleEnum.Transparent)]
		public BorderStyleEnum BorderStyle
		{
			get	{ return _borderStyle; }
			set
			{
				if (_borderStyle == value)
					return;
				_borderStyle = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the width of the field's border or line, in twips.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Border")]
		[C1Description(typeof(TalleRenStrings), "TalleRen.Field.LineWidth", "The width of the field's border or line, in twips.")]
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public double LineWidth
		{
			get { return _lineWidth; }
			set
			{
				if (_lineWidth == value)
					return;
				if (value < 0)
					value = 0;
				_lineWidth = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the color of the field's border or line.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Border")]
		[DefaultValue(typeof(Color), "Black")]
		public Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				if (_borderColor != value)
				{
					_borderColor = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the direction of the line drawn by the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Border")]
		[DefaultValue(LineSlantEnum.NoLine)]
		[Obsolete("Use ShapeType, Shape properties instead")]
		public LineSlantEnum LineSlant
		{
			get
			{
				LineShape line = _shape as LineShape;
				return line != null ? line.LineSlant : LineSlantEnum.NoLine;
			}
			set
			{
				LineShape line = _shape as LineShape;
				// Any shape that is not a line is replaced by a new line shape.
				if (line == null || line.LineSlant != value)
				{
					if (line == null)
					{
						line = new LineShape(this);
						_shape = line;
					}
					line.LineSlant = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image displayed in the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Image")]
		[DefaultValue(null)]
		[Editor("C1.TalleRen.Design.PictureHolderEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
		public object Picture
		{
			get	{ return _pic;	}
			set
			{
				_pic = new PictureHolder(value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates how the picture is
		/// aligned within the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Image")]
		[DefaultValue(PictureAlignEnum.LeftTop)]
		[Editor("C1.TalleRen.Design.PictureAlignEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
		public PictureAlignEnum PictureAlign
		{
			get { return _picAlign; }
			set
			{
				if (_picAlign == value)
					return;

				// Stretch, Zoom, Tile and Clip are scale modes. Set here, they change PictureScale
				// and reset the alignment to LeftTop, so PictureAlign never reads back as one of
				// them after this setter.
				switch (value)
				{
					case PictureAlignEnum.Stretch:
						PictureScale = PictureScaleEnum.Stretch;
						_picAlign = PictureAlignEnum.LeftTop;
						break;
					case PictureAlignEnum.Zoom:
						PictureScale = PictureScaleEnum.Scale;
						_picAlign = PictureAlignEnum.LeftTop;
						break;
					case PictureAlignEnum.Tile:
						PictureScale = PictureScaleEnum.Tile;
						_picAlign = PictureAlignEnum.LeftTop;
						break;
					case PictureAlignEnum.Clip:
						PictureScale = PictureScaleEnum.Clip;
						_picAlign = PictureAlignEnum.LeftTop;
						break;
					default:
						_picAlign = value;
						break;
				}

				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value that sets the scaling for the picture.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Image")]
		[DefaultValue(PictureScaleEnum.Clip)]
		public PictureScaleEnum PictureScale
		{
			get { return _picScale; }
			set
			{
				if (_picScale != value)
				{
					_picScale = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field
		/// is displayed as a check box or radio button.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Special")]
		[DefaultValue(CheckBoxEnum.NoCheckBox)]
		public CheckBoxEnum CheckBox
		{
			get	{ return _checkBox; }
			set
			{
				if (_checkBox == value)
					return;
				// CheckFont needs the previous state to know whether to restore the font.
				bool wasCheck = (_checkBox != CheckBoxEnum.NoCheckBox);
				_checkBox = value;
				CheckFont(wasCheck);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the field text is in RTF format.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Special")]
		[DefaultValue(false)]
		public bool RTF
		{
			get	{ return _rtf; }
			set
			{
				if (_rtf != value)
				{
					_rtf = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines the type of barcode, for situations where barcodes are used.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Special")]
		[DefaultValue(BarCodeEnum.None)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter("C1.TalleRen.Design.SortedEnumConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public BarCodeEnum BarCode
		{
			get { return _barCode; }
            set
            {
                if (_barCode == value)
                    return;
                _barCode = value;
                OnPropertyChanged();
            }
		}

		/// <summary>
		/// Gets BarcodeOptions object which allows to define additional options for barcode rendering.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Special")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1Description(typeof(BarCodeStrings), "Field.BarcodeOptions", "Gets BarcodeOptions object which allows to define additional options for barcode rendering.")]
		public BarcodeOptions BarcodeOptions
		{
			get 
			{
				// Created on first read, and only when a barcode type is set; otherwise it stays
				// null.
				if (_barcodeOptions == null && this.BarCode != BarCodeEnum.None)
				{
					_barcodeOptions = new BarcodeOptions();
					_barcodeOptions.Notify = this;
				}
				return _barcodeOptions; 
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="LinkValue"/> of the <see cref="Field"/> which defines where the hyperlink goes..
		/// </summary>
		/// <remarks>An expression or a hard-fixed string containing a valid Internet URL <strong>-</strong> an unambiguous
		/// identifier for a resource on the Internet. (A URL is a complete Internet "address".)
		/// Use the control as a hyperlink in a field. When a user moves the mouse pointer over the
		/// field, the pointer changes  to a hand icon. Click to jump to the URL specified.
		/// The URL, the path to a file, or the bookmark appear in the property box when the control is selected.
		/// </remarks>
		[C1Category(typeof(TalleRenStrings), "Special")]
		[DefaultValue("")]
		public string LinkTarget
		{
			get { return _linkTarget; }
			set
			{
				if (_linkTarget != value)
				{
					_linkTarget = value;
					// Marks the field dirty so LinkValue is evaluated again on the next read.
					_isDirty = true;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="TalleRen"/> object instance
		/// embedded into a report as a subreport.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Special")]
		[DefaultValue(null)]
		[TypeConverter("C1.TalleRen.Design.SubreportFieldConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
		public TalleRen Subreport
		{
			get { return _subreport; }
			set
			{
				if (_subreport != value)
				{
					_subreport = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets a link Value.
		/// </summary>
		[Browsable(false)]
		public string LinkValue
		{
			get
			{
				if (_isDirty) Calculate();
				return _linkValue;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the field is transparent or opaque (not transparent).
		/// </summary>
		/// <remarks>This property is now obsolete, please use the BackColor property to set the field opaque or transparent.</remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("This property is obsolete. Set the BackColor property to Color.Transparent instead.")]
		[DefaultValue(BackStyleEnum.Transparent)]
		public BackStyleEnum BackStyle
		{
			get
			{
				return Utils.IsColorTransparent(this.BackColor) ?
										 BackStyleEnum.Transparent : BackStyleEnum.Opaque;
			}
			set
			{
				switch (value)
				{
					case BackStyleEnum.Transparent:
						this.BackColor = Utils.TransparentColor;
						break;
					case BackStyleEnum.Opaque:
						// Opaque only replaces a transparent color with white; an opaque color
						// already set is kept.
						if (Utils.IsColorTransparent(this.BackColor))
							this.BackColor = Utils.WhiteColor;
						break;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the field is locked in the designer.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public bool Locked
		{
			get { return _locked; }
			set { _locked = value; }
		}
		#endregion

		#region ** object model

		internal bool HasCustomFont
		{
			get
			{
				// Fonts are compared by their string form, which needs an owner report whenever a
				// font is set.
				return (this._font != null &&
					this._font.ToString() != this._ownerReport.Font.ToString());
			}
		}

		BarcodeOptions IBarcodeExRendererOwner.Options
		{
			get { return BarcodeOptions; }
		}

		Font IBarcodeExRendererOwner.Font
		{
			get { return (Font)this.Font; }
		}

		Color IBarcodeExRendererOwner.ForeColor
		{
			get { return Utils.FromWpfColor(ForeColor); }
		}

		string IBarcodeExRendererOwner.Text
		{
			get { return Text; }
		}

		C1.BarCode.CodeType IBarcodeExRendererOwner.CodeStyle
		{
			get { return BarCodeExUtils.MappingCodeTypeToBarCodeEnum[this.BarCode]; }
		}

		/// <summary>
		/// Changes to barcode options mark the report dirty like any other property change.
		/// </summary>
		void C1.BarCode.INotify.ChangeValue(object sender)
		{
			OnPropertyChanged();
		}

		/// <summary>
		/// Event notification for <see cref="C1Font"/> properties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void OnFontChanged()
		{
			CheckFont(false);
			OnPropertyChanged();
		}
		/// <summary>
		/// Event notification when some properties of
		/// the <see cref="TalleRen"/> object change.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void OnPropertyChanged()
		{
			if (_ownerReport != null)
				_ownerReport.IsDirty = true;
		}
		/// <summary>
		/// Sets control's z-order within the report
		/// layers.
		/// </summary>
		/// <param name="front">A value indicating whether to bring the 
		/// field to the front layer, when value is true,
		/// or to the back layer, when value is false.</param>
		public void SetZOrder(bool front)
		{
			if (_ownerReport == null)
				return;

			// get min and max z
			int min = _zOrder;
			// For example, if the other fields span z-orders 2 to 7, front gives 8 and back gives
			// 1.
			int max = _zOrder;
			foreach (Field f in _ownerReport.Fields)
			{
				if (!f.Equals(this))
				{
					min = Math.Min(f._zOrder, min);
					max = Math.Max(f._zOrder, max);
				}
			}

			// reset z-order
			_zOrder = (front) ? max + 1 : min - 1;

			// sort
			_ownerReport.SortFields(true);
		}
		#endregion

		#region ** background
		/// <summary>
		/// Returns the smallest vertical gap between this field and fields in the same section that
		/// end at or above its top, or 0 if there are none. When GrowShrinkMode is TalleRen, only
		/// fields that overlap horizontally count. For example, a field ending at 800 above this
		/// one at 1000 gives 200.
		/// </summary>
		internal double GetGrowShrinkSpacing(bool useCG)
		{
			// sanity
			if (_ownerReport == null)
				return 0;

			// get min spacing between fields in the same section
			bool gotVal = false;
			double space = 0;
			bool isCGR = _ownerReport.GrowShrinkMode == GrowShrinkModeEnum.TalleRen;

			for (int i = 0; i < _ownerReport._fields.Count; i++)
			{
				// skip fields in different sections
				Field f = (Field)_ownerReport._fields[i];
				if (f._section != _section)
					continue;

				// skip self
				if (f == this)
					continue;

				// skip fields after this one
				if (f._top + f._height > _top)
					continue;

				// skip invisible fields in this section if IgnoreInvisibleFieldsInGrowShrinkSections is set
				if (_ownerReport.CompatibilityOptions.IgnoreInvisibleFieldsInGrowShrinkSections
					&& !f.Visible)
					continue;

				// if C1R, skip non-overlapping fields
				if (isCGR && (f._left + f._width <= _left || f._left >= _left + _width))
					continue;

				// get spacing between this field and the reference field
				// use 'current top' if useCG
				double h = (f._visible) ? f._heightCG : 0;
				// With useCG the rendered positions and heights are used, and invisible fields
				// count as 0 tall.
				double sp = useCG
					? _topCG - (f._topCG + h)
					: _top - (f._top + f._height);
				if (!gotVal || sp < space)
				{
					space = sp;
					gotVal = true;
				}
			}

			// done
			return space;
		}
		/// <summary>
		/// Gets a value that indicates how high the control should render in relation to its properties.
		/// </summary>
		internal double GetHeightCG()
		{
			// standard case (static height, no duplicates)
			if (!_canGrow && !_canShrink)
				return _height;

			// invisible and shrink? render zero
			if (!_visible && _canShrink)
				return 0;

			// duplicates? skip unless it's a shrinker
			if (_hideDuplicates && _lastValue != null &&
				_value != null && _lastValue.ToString() == _value.ToString())
			{
				// A hidden duplicate collapses to nothing only when CanShrink is set; otherwise it
				// keeps its design height.
				return _canShrink ? 0 : _height;
			}

			// last calculated height (resulting from other fields rendering)?
			if (_heightSR > 0)
				return _heightSR;

			// use actual rendering
			var h = Render(null, 0, 0, true);
			// Growing and shrinking each apply only in their own direction, so a field that can
			// only grow never drops below its design height.
			if (_canShrink && h < _height)
				return h;
			if (_canGrow && h > _height)
				return h;
			return _height;
		}
		#endregion

		#region ** private methods

		internal bool HandlePageBreakBefore(double y)
		{
			// sanity
			if (_ownerReport == null)
				return false;

			// get page break before column
			var layout = _ownerReport.GetLayout();
			// Bit 512 is stripped from the layout's pending break. HandlePageBreakAfter is the
			// code here that adds that bit.
			int pendingBreak = layout._pendingPageBreak & ~512;
			if ((_forcePageBreak & ForcePageBreakEnum.Before) != 0)
				pendingBreak |= (int)_forcePageBreak;

			// no break yet? see whether this field must start a new page
			if (pendingBreak == 0)
			{
				// get applicable flag
				bool mustKeepTogether = _mustKeepTogether || _keepTogether;
				if (_pic != null && _pic.Image != null)
					mustKeepTogether = true; // image => keep together
				if (this.BarCode != BarCodeEnum.None)
					mustKeepTogether = true; // barcode => keep together
				if (_checkBox != CheckBoxEnum.NoCheckBox)
					mustKeepTogether = true; // checkbox, radiobutton, crossbox => keep together

				// field must stay together? then test for fit below current Y
				if (mustKeepTogether && y + _topCG > layout._pageTop)
				{
					// not enough room? break page
					double ySp = (layout._currY + layout.GetSpaceLeft());
					if (y + _topCG + _heightCG > ySp)
					{
						// The space skipped at the page bottom is added to the section remainder.
						// For example, ySp 14000, y 12000 and Top 500 add 1500.
						_ownerReport.Sections[_section]._remainder += ySp - y - this.Top;
						pendingBreak |= 1;
					}
				}
			}

			// start a new page if necessary
			if (pendingBreak != 0)
				layout.NewPage(pendingBreak);

			// done
			return (pendingBreak != 0);
		}

		internal void HandlePageBreakAfter()
		{
			// sanity
			if (_ownerReport == null)
				return;

			// get page break after
			var layout = _ownerReport.GetLayout();
			// 512 is ORed onto the flags here; HandlePageBreakBefore strips this bit from the
			// pending break.
			if ((_forcePageBreak & ForcePageBreakEnum.After) != 0)
				layout.NewPage((int)_forcePageBreak | 512);
		}

		/// <summary>
		/// Lays the subreport out inside the owner's layout at the field position, then restores
		/// the layout state it changed and the subreport's filter. When measuring it reports only
		/// the design height. It always returns _height; the height actually used goes to
		/// _heightSR, which GetHeightCG reads.
		/// </summary>
		private double RenderAsSubreport(double x, double y, bool measure)
		{
			// measure as actual height
			if (measure)
				return _height;

			// save subreport filter
			var prevFilter = _subreport.DataSource.Filter;

			// update subreport filter and evaluate
			UpdateSubreportFilter();

			// render subreport as necessary
			_subreport._ownerReport = this._ownerReport;
			_subreport._ownerRightToLeft = this.ActualRightToLeft;
			var layout = _subreport.GetLayout();

			// save subreport layout properties
			int store_currPage = layout._currPage;
			int store_currCol = layout._currCol;
			double store_marginLeft = layout._marginLeft;
			// Only the top-level report records its left margin, so nested subreports all restore
			// to the margin of the outermost report.
			if (this._ownerReport.IsSubreport() == false)
				this._ownerReport._leftMarginBeforeSubreport = store_marginLeft;

			double store_width = layout._width;
			double store_currY = layout._currY;
			int store_columns = layout._columns;
			var store_layout = layout._columnLayout;
			var store_currSection = layout._currSection;
			var store_nextSection = layout._nextSection;

			// layout subreport within field bounds
			// NOTE: header/footer subreports should not layout across,
			// regardless of what the settings say, so keep the current one-column look.
			bool headerFooterLayout =
				layout._currSection == SectionTypeEnum.Header ||
				layout._currSection == SectionTypeEnum.Footer ||
				layout._currSection == SectionTypeEnum.PageHeader ||
				layout._currSection == SectionTypeEnum.PageFooter;
			if (layout.Columns == 1 | headerFooterLayout)
			{
				layout.Width = _subreport.Layout._width;
				layout._marginLeft = x + _left;
				// The subreport is registered with its left margin for the length of this render
				// and removed again at the end.
				if (layout._marginsLeft == null)
					layout._marginsLeft = new Dictionary<TalleRen, double>();
				if (!layout._marginsLeft.ContainsKey(_subreport))
					layout._marginsLeft.Add(_subreport, layout._marginLeft);
				layout.Columns = _subreport.Layout.Columns; // odd but true :-)
				if (_subreport.Layout.Columns > 1)
					layout.ColumnLayout = ColumnLayoutEnum.Across;
				// subreport columns take over the display (column layout is not 'Down', ignore CG column setting)
			}
			else
			{
				// TFS #49211, do not let CG override the existing subreport properties
				layout._columnLayout = ColumnLayoutEnum.Down;
			}

			layout._currY = y + _topCG;
			layout._currX = x + _left;
			// A subreport that cannot grow is bounded at the field bottom. Render cancels the rest
			// of the subreport when a field would reach below that line. A value of 0 turns the
			// bound off.
			layout._bottomSR = (_canGrow) ? 0 : layout._currY + _height; // don't "belt in" a growing subreport
			_subreport.RenderReport();
			// The subreport counts as fitting only if it ended on the starting page and, in a
			// multi-column layout, in the starting column.
			bool fit = layout._currPage == store_currPage;
			if (store_columns > 1 && layout._currCol != store_currCol)
				fit = false;

			// let while subreport absorb space above as needed, and remove it (moved its original render offset).
			_heightSR = _height;
			if (_canGrow || _canShrink)
			{
				// A negative height means the subreport ended on a later page, so whole page
				// content heights are added until the value is positive. For example, starting at
				// 10000 and ending at 3000 on the next page, with 14000 of content height, gives
				// -7000 + 14000 = 7000.
				double actualHeigthSR = layout._currY - (y + _topCG);
				if (actualHeigthSR < 0)
				{
					double pageContentHeight = layout._pageHeight - layout._marginTop - layout._marginBottom;
					while (actualHeigthSR < 0)
						actualHeigthSR += pageContentHeight;
				}
				if (_canGrow && actualHeigthSR > _height)
					_heightSR = actualHeigthSR;
				if (_canShrink && actualHeigthSR < _height)
					_heightSR = actualHeigthSR;
			}

			// if it fits, draw a border around it, if any
			if (fit && this.BorderStyle != BorderStyleEnum.Transparent)
			{
				double lineWidthTw = GetLineWidthTw(layout);

				// The border is drawn only when the subreport fit, around its actual height
				// _heightSR rather than the design height.
				RectangleD rc = new RectangleD(x + _left, y + _topCG, _width, _heightSR);
				rc.Inflate(lineWidthTw / 2, lineWidthTw / 2);

				RenderEmpty re = new RenderEmpty(layout._doc);
				re.SplitHorzBehavior = SplitBehaviorEnum.Never;
				re.SplitVertBehavior = SplitBehaviorEnum.Never;
				RenderEmptyFragment ref_ = (RenderEmptyFragment)re.InternalBuildFragment();

				// update padding/border
				Layout.PaddingBorderProps pbp;
				FillPaddingBorder(lineWidthTw, ref_, out pbp);
				pbp.BorderWidthTw = lineWidthTw;
				// apply styles
				layout._styleCache.SetStyle(re, this, pbp);

				// render
				layout.RenderDirect(this, re, ref_, rc);
			}

			// if resizing, reflow section to push next fields down/up
			if (_canGrow || _canShrink)
			{
				// see whether the resize will affect the section layout
				if (_heightSR != _height)
				{
					// update subreport before layout
					_ownerReport.Sections[_section].Calculate(true);
				}
			}

			// if subreport did not fit fully, adjust page break bottom value so we can flow the
			if (!fit)
			{
				layout._pageBrkBottom = Math.Max(layout._currY, layout._pageBrkBottom);
			}

			// restore layout properties

			layout._width = store_width;
			if (this._ownerReport.IsSubreport() == false)
				store_marginLeft = this._ownerReport._leftMarginBeforeSubreport;
			layout._marginLeft = store_marginLeft;
			layout._currX = store_marginLeft + (layout._currCol - 1) * store_width;

			layout._currSection = store_currSection;
			layout._nextSection = store_nextSection;

			// Clearing _bottomSR ends the bound set for this subreport, so fields after it are not
			// cut off.
			layout._bottomSR = 0;

			// If the subreport changed the column count, the layout returns to column 1 at the
			// saved Y.
			if (layout._columns != store_columns)
			{
				layout._columns = store_columns;
				layout._columnLayout = store_layout;
				layout._currCol = 1;
				layout._currX = store_marginLeft;
				layout._currY = store_currY;
			}
			if (layout._columnLayout != store_layout)
			{
				layout._columnLayout = store_layout;
			}

			// restore original filter
			_subreport.DataSource.Filter = prevFilter;

			// see if a requested cancel came from the subreport
			if (_ownerReport.Cancel == true)
			{
				_subreport.Cancel = true;

			}
			// remove margin info we put in.
			if (layout._marginsLeft != null)
				layout._marginsLeft.Remove(_subreport);

			// return the height we rendered consumed
			return _height;
		}

		/// <summary>
		/// For an export filter that does not use images, RTF input is reduced to its plain text
		/// first. The page-splitting loop then counts characters of that text rather than of RTF
		/// markup, and rtf stays false for the rest of the flow.
		/// </summary>
		private double RenderMultiPageText(RectangleD bounds, string str, ExportFilter export)
		{
			// unlike old C1D, we can render rtf text using HTML/XLS export filters, if the filters support it
			// don't bother parsing original given str because MultiPage verifies so strictly.
			// This might be more friendly way for users, because they do not need to know about callback function
			// to parse the string correct way...
			// And it is more efficient than paring str just once when it is RTF, and parsing for other
			// export filters like XLS

			bool rtf = _rtf;

			if (export != null && !export.UsesImages() && _rtf && str.StartsWith(@"{\rtf1"))
			{
				using (C1RichText richText = new C1RichText())
				{
					richText.SetFont(Font);
					richText.SetRtf(str);
					str = richText.GetText();
					rtf = false;
				}
			}

			return this.RenderMultiPageTextInternal(bounds, str, rtf, export);
		}

		/// <summary>
		/// fittedCharCount is the number of characters from startIndex that fit in the space left
		/// after the offsets. maxLineHeight is always 1 for RTF.
		/// </summary>
		private void MeasureText(Layout layout, bool rtf, string str, int startIndex, double maxWidth, double maxHeight, bool autoHeight, double leftOffset, double topOffset, double rightOffset, double bottomOffset, out double fittedHeight, out int fittedCharCount, out double maxLineHeight)
		{
			if (rtf)
			{
				using (C1RichText rtfText = new C1RichText())
				{
					rtfText.SetFont(this.Font);
					rtfText.SetRtf(str);
					double blackHoleHeight;
					// A height of -1 asks the rich text measurement for unbounded height.
					// Otherwise it gets the height left after the offsets, never negative.
					if (autoHeight)
						blackHoleHeight = -1;
					else
						blackHoleHeight = Math.Max(0, maxHeight - topOffset - bottomOffset);
					var measResult = rtfText.Measure(layout._doc.CreationGraphics, new RectangleD(0, 0, maxWidth - leftOffset - rightOffset, blackHoleHeight), UnitTypeEnum.Twip, startIndex, -1);

					// A result up to 15 twips over the limit still counts as fitting. Otherwise no
					// characters are reported as fitting, and the part gets only its offsets as
					// height.
					if (autoHeight || measResult.BoundsRect.Height <= blackHoleHeight || Math.Abs(measResult.BoundsRect.Height - blackHoleHeight) < 15.0)
					{
						fittedHeight = measResult.BoundsRect.Height;
						fittedCharCount = measResult.FittedCharsCount;
						maxLineHeight = 1;
					}
					else
					{
						fittedHeight = topOffset + bottomOffset;
						fittedCharCount = 0;
						maxLineHeight = 1;
					}
				}
			}
			else
			{
				using (C1TextBase text = CreateC1TextForMeasure(layout._doc, str, startIndex))
				{
					text.Measure(layout._doc, maxWidth - leftOffset - rightOffset, maxHeight - topOffset - bottomOffset, false, autoHeight);

					fittedHeight = text.FittedHeight + topOffset + bottomOffset;
					fittedCharCount = text.FittedCharCount;
					maxLineHeight = text.GetMaxLineHeight();
				}
			}
		}

		/// <summary>
		/// Render given text, so it can flow through multiple pages adjusting the available width and height.
		/// </summary>
		private double RenderMultiPageTextInternal(RectangleD bounds, string str, bool rtf, ExportFilter export)
		{
			// Each pass renders the part of the text that fits above maxY and advances charOfs by
			// the characters drawn. It then starts a new page and tries again with the rest. The
			// loop ends only when the rest fits, or when a later page has no room at all. The
			// value returned is the bottom of the last part, not a height.
			var layout = _ownerReport.GetLayout();

			// top of available area
			double maxY = layout._currY + layout.GetSpaceLeft();

			// bail if this is a header/footer field
			// so they get clipped if too large instead of spilling to the next page
			if (this._section == SectionTypeEnum.PageHeader ||
				this._section == SectionTypeEnum.PageFooter)
			{
				maxY = double.MaxValue;
			}
			if (layout._isRenderingPageHdrFtr)
			{
				maxY = double.MaxValue;
			}

			double marginLeft, marginTop, marginRight, marginBottom;
			GetMargins(layout, out marginLeft, out marginTop, out marginRight, out marginBottom);

			// charOfs is the index in str of the first character not yet rendered. firstPartOfText
			// turns false from the second page on, which is when the section background has to be
			// drawn again under the continued text.
			int charOfs = 0;
			bool firstPartOfText = true;

			var section = _ownerReport.Sections[_section];
			double lineWidth = GetLineWidthTw(layout);

			for(;;)
			{
				// fits completely?
				if (bounds.Bottom <= maxY)
				{
					double measureHeight;
					int measurePages;
					double measureMaxLineHeight;
					MeasureText(layout, _rtf, str, charOfs, bounds.Width, 0, true, marginLeft, marginTop, marginRight, marginBottom, out measureHeight, out measurePages, out measureMaxLineHeight);
					// Only CanGrow lets the final part grow past its bounds, and the line width is
					// added on top of the measured height.
					if (this._canGrow && measureHeight > bounds.Height)
						bounds.Height = measureHeight + lineWidth;

					// if not first part of text, render the section for background
					if (!firstPartOfText)
					{
						// update section remainder and bounds
						double x, y;
						layout.GetSectionPosition(section, out x, out y);
						y = layout._currY;
						RectangleD rc = section.GetRectangle(layout, x, y);
						double spaceLeft = layout.GetSpaceLeft();

						// render or update remainder
						if (section._remainder > spaceLeft)
						{
							rc.Height = spaceLeft;
							// don't mofify the remainder if we are just rendering the background because text is allso rendered
							// (for this case text rendering also modifies section._remainder)
						}
						else
						{
							rc.Height = section._remainder;
							// don't mofify the remainder if we are just rendering the background because text is allso rendered
							// (for this case text rendering also modifies section._remainder)
						}

						// The background is stretched to reach at least the bottom of the text
						// part, so continued text never extends below its section background.
						if (rc.Bottom < bounds.Bottom)
							rc.Height = bounds.Bottom - bounds.Y;

						RenderArea ra;
						RenderFragment rf;
						section.RenderRenderArea(layout, rc, null, out ra, out rf);
					}

					// _pageBrkBottom only grows here; it keeps the lowest content bottom seen on
					// the page.
					layout._pageBrkBottom = Math.Max(bounds.Bottom, layout._pageBrkBottom);

					RenderText(export, layout, bounds, str, rtf, lineWidth, charOfs, -1);

					return bounds.Bottom;
				}

				// adjust height to used space and measure y and number of chars that fit
				RectangleD rcFit = bounds;
				rcFit.Height = maxY - bounds.Y;
				// height1 keeps the space left before rcFit is adjusted. When it is negative, the
				// next page places the text that far below its top. For example, a field starting
				// 200 twips past maxY gets height1 = -200 and continues at _currY + 200.
				double height1 = rcFit.Height;
				if (rcFit.Height < 0)
				{
					if (!firstPartOfText)
					{
						// rest of text does not fit on the remaining page, just done...
						return bounds.Bottom;
					}

					// top of control below bottom of page, render some text and continue with next page...
					// (might happen when there is contents in the page header and footer)
					// multi-page text measuring requires height != 0, so adjust it a little
					rcFit.Height = 1;
				}

				double height2;
				int pages;
				double maxLineHeight;
				MeasureText(layout, rtf, str, charOfs, rcFit.Width, rcFit.Height, false, marginLeft, marginTop, marginRight, marginBottom, out height2, out pages, out maxLineHeight);

				// adjust height of next text field to height fit, exit if no more room available
				rcFit.Height = height2 + lineWidth;
				if (pages > 0)
				{
					// if not first part of text, render the section for background
					if (!firstPartOfText)
					{
						// update section remainder and bounds
						double x, y;
						layout.GetSectionPosition(section, out x, out y);
						y = layout._currY;
						RectangleD rc = section.GetRectangle(layout, x, y);
						double spaceLeft = layout.GetSpaceLeft();

						// render or update remainder
						if (section._remainder > spaceLeft)
						{
							rc.Height = spaceLeft;
							// Here the section remainder is consumed by the space used on this
							// page, so later pages get only what is left. The fits-completely
							// branch leaves the remainder as it is.
							section._remainder -= spaceLeft;
						}
						else
						{
							rc.Height = section._remainder;
							section._remainder = 0;
						}

						if (rc.Bottom < rcFit.Bottom)
							rc.Height = rcFit.Bottom - rcFit.Y;

						RenderArea ra;
						RenderFragment rf;
						section.RenderRenderArea(layout, rc, null, out ra, out rf);
					}

					if (pages > 0) // TFS 49214: maxY might be smaller than bounds.Bottom, rendering an empty fragment will cause bug.
						RenderText(export, layout, rcFit, str, rtf, lineWidth, charOfs, pages);
					// bounds.Height shrinks by the height just rendered, so the next part is sized
					// to the text still to come. For example, 5000 twips of text with 3000 fitted
					// leaves 2000 for the next page.
					charOfs += pages;
					bounds.Height -= height2;
				}

				layout._pageBrkBottom = Math.Max(rcFit.Bottom, layout._pageBrkBottom);

				// start a new page
				firstPartOfText = false;
				// If NewPage moved to another column instead of another page, the text also moves
				// to that column's X.
				var colOld = layout._currCol;
				layout.NewPage();

				// update maxY based on new layout
				maxY = layout._currY + layout.GetSpaceLeft();

				// update Y position
				bounds.Y = (height1 < 0) ?
					layout._currY - height1 :
					layout._currY;

				// update X position if we moved columns
				if (colOld != layout._currCol)
					bounds.X = layout._currX;
			}
		}

		/// <summary>
		/// Returns a height in twips for the content. Shapes measure as 0, and images without a
		/// vertical resolution measure as 0. Other images convert at their own DPI; for example,
		/// 300 px at 96 dpi is 4500 twips plus margins.
		/// </summary>
		double Measure(Layout layout, string str, Image image, BarCodeEnum barCode, ShapeBase shape)
		{
			// unsupported as part of design
			if (shape != null)
				return 0;

			// get margins
			double marginLeft, marginTop, marginRight, marginBottom;
			GetMargins(layout, out marginLeft, out marginTop, out marginRight, out marginBottom);

			// barcode: measure by hand because PrintDocument has an extra fudge factor
			// for 1D barcodes to avoid clipping
			if (barCode != BarCodeEnum.None && str != null)
			{
				if (!this._ownerReport.CompatibilityOptions.UseCompatibleBarcode)
				{
					// Ready to use new BarcodeEx-Engine
					try
					{
						Graphics gr = this.ParentReport.CreationGraphics;
						var br = new BarcodeExRenderer(this, gr);
						Win.Interop.Size size = br.GetSize(str);
						// Pixels convert to twips at the creation DPI; for example, 96 px at 96
						// dpi is 1440 twips, plus margins. Any failure falls back to the design
						// height.
						return ((double)size.Height) * 1440 / gr.DpiY + marginTop + marginBottom;
					}
					catch
					{
						return this._height;
					}
				}
				else
				{
					// Use old C1.JS.BarCode engine
					SizeF size;
					// The old engine's size is converted at a fixed 300 units per inch. A barcode
					// it cannot measure gives 0.
					if (GetBarCodeRenderer(str).Measure(out size))
						return ((double)size.Height) * 1440 / 300 + marginTop + marginBottom;
					return 0;
				}
			}

			// image: use image size
			if (image != null)
			{
				// metafiles
				if (image is Metafile)
					return GraphicsUtils.GetMetafileSize((Metafile)image, UnitTypeEnum.Twip, 0, 0).Height;

				// regular images
				if (image.VerticalResolution > 0)
					return ((double)image.Height) * 1440 / image.VerticalResolution + marginTop + marginBottom;
				return 0;
			}

			// empty strings don't need measurement
			if (string.IsNullOrEmpty(str))
				return 0;

			//measure rtf text
			if (_rtf)
			{
				double fittedHeight;
				using (var richText = CreateRichText(str))
				{
					// A height of -1 means unbounded, so the result is the full height of the text
					// at the field width less the margins.
					var measResult = richText.Measure(layout._doc.CreationGraphics, new RectangleD(0, 0, _width - marginLeft - marginRight, -1), UnitTypeEnum.Twip, 0, -1);
					fittedHeight = measResult.BoundsRect.Height;
				}
				return fittedHeight + marginTop + marginBottom;
			}

			// measure other rendering types by actually using C1Text
			using (C1TextBase text = CreateC1TextForMeasure(layout._doc, str, 0))
			{
				if (text.LinesDirection == C1TextBase.LinesDirectionEnum.Vertical)
				{
					text.Measure(layout._doc, _width - marginLeft - marginRight, 0, false, true);
					return text.FittedHeight + marginTop + marginBottom;
				}
				else
				{
					text.Measure(layout._doc, 0, _height - marginTop - marginBottom, true, false);
					return text.FittedWidth +
						marginLeft + marginRight;
				}
			}
		}

		/// <summary>
		/// Measuring uses the same font, wrap, spacing, direction and alignment as drawing, so
		/// measured and drawn text agree. Only the text from startIndex on is added, so startIndex
		/// must lie within str.
		/// </summary>
		C1TextBase CreateC1TextForMeasure(C1PrintDocument doc, string str, int startIndex)
		{
			C1TextBase text = CreateC1Text(doc);
			text.Context = null;

			text.Style = Style.CreateInlineStyle(TalleRenUtils.s_StyleOwner);
			text.Style.Font = this._font.Font;
			text.Style.WordWrap = this._wordWrap;
			text.Style.LineSpacing = (float)this._lineSpacing;
			text.Style.RightToLeft = this.ActualRightToLeft;

			AlignHorzEnum horzAlign;
			AlignVertEnum vertAlign;
			float angle;
			bool vert;
			C1TextBase.LinesDirectionEnum linesDir;
			TalleRenUtils.GetTextProps(_align, _textAngle, str, out horzAlign, out vertAlign, out vert, out angle, out linesDir);
			text.Style.TextAngle = angle;
			text.LinesDirection = linesDir;
			text.HorzAlign = horzAlign;
			text.VertAlign = vertAlign;

			text.VerticalText = vert;
			text.IsNewParagraph = false;
			text.TextIndent = 0;
			text.ForceJustifyOfLastLine = false;
			text.AddText(doc, str.Substring(startIndex), text.Style, false);

			return text;
		}
		#endregion

		/// <summary>
		/// With a visible border, half the line width is added to every margin. For example,
		/// margins of 60 with a 30-twip line become 75 each.
		/// </summary>
		void GetMargins(Layout layout, out double left, out double top, out double right, out double bottom)
		{
			left = _marginLeft;
			top = _marginTop;
			right = _marginRight;
			bottom = _marginBottom;
			if (_borderStyle != BorderStyleEnum.Transparent)
			{
				double lw = GetLineWidthTw(layout);
				left += lw / 2;
				top += lw / 2;
				right += lw / 2;
				bottom += lw / 2;
			}
		}    
	}
}
