using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using C1.FenleVel;
using C1.FenleVel.BarCode;
using C1.FenleVel.Localization;
using C1.FenleVel.Util;
using C1.TalleRen.Util;
using Preview = C1.FenleVel;

namespace C1.TalleRen
{
    /// <summary>
    /// Defines a report field and specifies how it looks.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("52719D76-860D-4e33-B879-1E875FEA97DF")]
    [DefaultProperty("Text")]
    public class Field : IFontOwner, ICloneable, ILengthCacheProvider
    {
        //--------------------------------------------------------------------
        #region constants

        internal const double c_DefLineSpacing = 100.0;

        /// <summary>
        /// Character strings for the checkbox states. Render picks one from the field value, and
        /// RenderDesigner picks the on-state one for the design view. CheckFont switches the field
        /// font to WingDings whenever a checkbox style is set, so these strings are always drawn in
        /// that font.
        /// </summary>
        private const string CHKSTR_CHECKED = "\uF0FE";
        private const string CHKSTR_CROSSED = "\uF0FD";
        private const string CHKSTR_UNCHECKED = "\uF0A8";
        private const string CHKSTR_RADIOON = "\uF0A4";
        private const string CHKSTR_RADIOOFF = "\uF0A1";

        /// <summary>
        /// Pixel geometry and pen computed by GetDrawParams for one designer or metafile drawing.
        /// It owns BorderPen, so callers wrap it in using and Dispose releases the pen. Because
        /// this is a struct, passing it to DrawField and DrawBorder copies the rectangles but every
        /// copy refers to the same Pen instance.
        /// </summary>
        internal struct FieldDrawParams : IDisposable
        {
            public int LineWidth;	// border line width in pixels
            public Rectangle BorderRect;    // the rectangle the border is drawn within
            /// <summary>
            /// Computed only when the border is not transparent: the border rectangle grown by half
            /// the line width plus one pixel. Otherwise it stays the default Rectangle.
            /// GetFieldImage uses it as the metafile frame.
            /// </summary>
            public Rectangle FullRect;      // the full rectangle
            /// <summary>
            /// The border rectangle shrunk by half the line width and then by the four margins
            /// converted to pixels. It can end up with zero or negative width or height, which
            /// DrawField checks before drawing any content.
            /// </summary>
            public Rectangle ContentRect;   // content rectanlge
            public Pen BorderPen;           // for drawing the border

            void IDisposable.Dispose()
            {
                // Nulling the pen after disposing it makes a second Dispose on the same copy do
                // nothing.
                if (BorderPen != null)
                {
                    BorderPen.Dispose();
                    BorderPen = null;
                }
            }
        }
        #endregion

        //--------------------------------------------------------------------
        #region fields

        [ThreadStatic]
        internal static BarCodeRenderer s_BarCodeRenderer;

        /// <summary>
        /// Design-time state behind the public properties below. Lengths such as _left, _top,
        /// _width, _height, the margins and _lineWidth are in twips, and Clone copies all of these
        /// fields member by member.
        /// </summary>
        internal string _name;
        internal SectionTypeEnum _section;
        /// <summary>
        /// Raw text, or the expression source when _calculated is true. UpdateExpression derives
        /// _expr and the initial _value from it.
        /// </summary>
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
        /// <summary>
        /// Border or line width in twips; the LineWidth setter never stores a negative value.
        /// GetLineWidthTw raises it to at least one device pixel whenever it is used for rendering.
        /// </summary>
        internal double _lineWidth;
        internal System.Windows.Media.Color _backColor;
        internal System.Windows.Media.Color _foreColor;
        internal System.Windows.Media.Color _borderColor;
        /// <summary>
        /// Picture holder. When its FieldName is set, Calculate evaluates that name and reloads the
        /// picture on every calculation.
        /// </summary>
        internal PictureHolder _pic;
        /// <summary>
        /// Positional picture alignment only. The PictureAlign setter redirects the scaling members
        /// into _picScale, so this field is left at LeftTop for them.
        /// </summary>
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
        /// <summary>
        /// When true, Render keeps the text in one piece instead of splitting it across pages.
        /// HandlePageBreakBefore also treats it like KeepTogether.
        /// </summary>
        internal bool _mustKeepTogether;
        internal string _linkTarget;
        internal string _linkValue;
        internal AnchorEnum _anchor;
        internal FontHolder _font;
        /// <summary>
        /// When set, Render hands the whole field to RenderAsSubreport, and the text, picture and
        /// bar code settings are not rendered.
        /// </summary>
        internal TalleRen _subreport;
        /// <summary>
        /// Rotation in degrees. Any nonzero angle makes Render place the text in one piece, without
        /// page splitting.
        /// </summary>
        internal float _textAngle;
        /// <summary>
        /// Optional shape. Render and DrawField draw it in place of the content only when
        /// IsRenderAsShape is true.
        /// </summary>
        internal ShapeBase _shape;
        /// <summary>
        /// Null means the direction is inherited; ActualRightToLeft resolves it.
        /// </summary>
        internal bool? _rightToLeft;

        // runtime properties
        internal object _value;
        /// <summary>
        /// Report that owns this field; it may be null for fields built with the public
        /// constructor. The setters and SetZOrder check it before using it, while the calculation
        /// and render paths dereference it directly.
        /// </summary>
        internal TalleRen _ownerReport;
        /// <summary>
        /// The constructor sets it to -1; this class only reads it through Index.
        /// </summary>
        internal int _index;
        /// <summary>
        /// Previous value, used by running sums and by HideDuplicates. UpdateExpression clears it,
        /// and Calculate treats null as a running total of zero.
        /// </summary>
        internal object _lastValue;
        /// <summary>
        /// Height after grow and shrink. The Height setter resets it to the design height, and
        /// Render sizes the field bounds with it instead of _height.
        /// </summary>
        internal double _heightCG;
        /// <summary>
        /// Set by RenderAsSubreport after the subreport has rendered. While it is positive,
        /// GetHeightCG returns it directly instead of measuring.
        /// </summary>
        internal double _heightSR;  // subreport height, can differ from _heightCG due to CanGrow ans CanShrink
        /// <summary>
        /// Top position after fields above this one grew or shrank. Render and RenderAsSubreport
        /// place the field at y + _topCG rather than at y + _top.
        /// </summary>
        internal double _topCG;
        /// <summary>
        /// Set by UpdateExpression and by the LinkTarget setter. Value, LinkValue and Render call
        /// Calculate lazily while it is true.
        /// </summary>
        internal bool _isDirty;             // value needs recalculation
        /// <summary>
        /// Expression actually evaluated: the text trimmed, without a leading '=', with count(*)
        /// rewritten as count(1).
        /// </summary>
        internal string _expr;
        internal object _tag;
        internal bool _locked;      // keeps global style settings

        // render cache
        private LengthCache _lengthCache;
        /// <summary>
        /// Matches count(*) with any spaces inside the parentheses, ignoring case.
        /// </summary>
        internal static Regex _rxCount = new Regex(@"count *\( *\* *\)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        #endregion

        //--------------------------------------------------------------------
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Field"/> class.
        /// </summary>
        public Field() : this(null)
        {
        }
        /// <summary>
        /// Sets the defaults that differ from zero and match the DefaultValue attributes below:
        /// black text and border, transparent back color, 100 percent line spacing, General
        /// alignment, top anchor, visible and word-wrapped. The section stays Undefined until it is
        /// assigned. The report may be null, as the public constructor passes it.
        /// </summary>
        internal Field(TalleRen r)
        {
            _ownerReport = r;
            _index = -1;

            _foreColor = System.Windows.Media.Colors.Black;
            _backColor = System.Windows.Media.Colors.Transparent;
            _borderColor = System.Windows.Media.Colors.Black;
            _lineSpacing = c_DefLineSpacing;
            _align = FieldAlignEnum.General;
            _section = SectionTypeEnum.Undefined;
            _anchor = AnchorEnum.Top;
            _textAngle = 0;
            _visible = true;
            _wordWrap = true;
        }

        /// <summary>
        /// Found by name through the component-model ShouldSerialize pattern. RightToLeft has no
        /// DefaultValue attribute, so it is serialized only when an explicit value is set, and null
        /// keeps meaning "inherited".
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeRightToLeft()
        {
            return _rightToLeft.HasValue;
        }
        /// <summary>
        /// Companion Reset method for the same naming pattern. Clearing the value returns the field
        /// to inheriting its direction.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetRightToLeft()
        {
            _rightToLeft = null;
        }
        #endregion

        //--------------------------------------------------------------------
        #region private methods

        private string GetRtf(string str)
        {
            // Markup that already starts with the RTF header is returned unchanged. Any other text
            // goes through CreateRichText so the field font, color and alignment are applied, and
            // the rich-text object is disposed after its markup is read.
            if (str.StartsWith(@"{\rtf1"))
            {
                return str;
            }

            using (C1RichText richText = CreateRichText(str))
            {
                return richText.GetRtf();
            }
        }
        /// <summary>
        /// Builds a rich-text object from either real RTF or plain text. Real RTF is loaded as is
        /// and keeps its own formatting. Plain text is checked, loaded, fully selected and given
        /// the field font, fore color and a paragraph alignment mapped from Align: the Center, Just
        /// and Right groups map to center, justify and right, and General and all other values map
        /// to left. The caller owns the result and must dispose it.
        /// </summary>
        private C1RichText CreateRichText(string str)
        {
            C1RichText richText = new C1RichText();
            if (str.StartsWith(@"{\rtf1"))
            {
                richText.SetRtf(str);
            }
            else
            {
                // CheckRtf takes the string by reference, so it may rewrite it before SetRtf loads
                // it.
                C1RichText.CheckRtf(ref str);

                richText.SetRtf(str);
                // The range from 0 to -1 selects the whole content, so the font, color and
                // alignment calls that follow apply to all of it.
                richText.SetSelection(0, -1);
                richText.SetFont((System.Drawing.Font)this.Font);
                richText.SetForeColor(Utils.FromWpfColor(this.ForeColor));

                switch (Align)
                {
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

                string rtf = richText.GetRtf();

                richText.SetRtf(rtf);
            }
            return richText;
        }
        /// <summary>
        /// Reuses one renderer per thread, since the static field is thread-static. It is created
        /// lazily with ShowText off and reconfigured from this field on every call with text,
        /// color, code type and angle. The returned instance is shared, so a caller must finish
        /// with it before the next call on the same thread reconfigures it.
        /// </summary>
        private BarCodeRenderer GetBarCodeRenderer(string text)
        {
            if (s_BarCodeRenderer == null)
            {
                s_BarCodeRenderer = new Preview.BarCode.BarCodeRenderer();
                s_BarCodeRenderer.ShowText = false;
            }
            // Only ShowText is kept from the first creation; the text is replaced on every call.
            s_BarCodeRenderer.Text = text;
            // A black fore color is replaced by RGB 1,1,1; any other color is converted from the
            // WPF color unchanged.
            if (Utils.IsColorBlack(ForeColor))
            {
                s_BarCodeRenderer.ForeColor = System.Drawing.Color.FromArgb(1, 1, 1);
            }
            else
            {
                s_BarCodeRenderer.ForeColor = Utils.FromWpfColor(ForeColor);
            }
            // The field's BarCodeEnum is translated into the renderer's own code-type enumeration.
            s_BarCodeRenderer.CodeType = BarCodeUtils.BarCodeEnumToCodeTypeEnum(BarCode);
            s_BarCodeRenderer.Angle = TextAngle;
            return s_BarCodeRenderer;
        }

        /// <summary>
        /// Returns the back color in GDI+ form, falling back to white when Utils reports the
        /// converted color as empty. The bar code bitmap therefore always gets a fill color.
        /// </summary>
        private System.Drawing.Color GetValidBackColor()
        {
            System.Drawing.Color clr = Utils.FromWpfColor(BackColor);
            if (!Utils.IsColorEmpty(clr))
            {
                return clr;
            }
            return Utils.FromWpfColor(Utils.WhiteColor);
        }

        //--------------------------------------------------------------------
        //--------------------------------------------------------------------
        private Image GetBarCodeImage(string str, Rectangle rc, Graphics graphics, EmfType emfType)
        {
            // Rasterizes the bar code into a new bitmap sized to the field. The rc argument is in
            // twips; its size is converted to pixels at the graphics DPI, filled with the valid
            // back color and drawn with the field's picture alignment and scale. Example: a 1440
            // by 720 twip field at 96 DPI becomes a 96 by 48 pixel bitmap. The method returns null
            // when either pixel size is zero or less, and the caller receives ownership of the
            // bitmap.
            BarCodeRenderer r = GetBarCodeRenderer(str);

            ImageAlign ia = TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale);
            Rectangle rcAvail = Utils.Round(Utils.ConvertUnits(new Rectangle(0,0,rc.Width, rc.Height),
                    UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, 0, graphics.DpiX, graphics.DpiY));
            if (rcAvail.Width <= 0 || rcAvail.Height <= 0)
            {
                return null;
            }
            Bitmap bmpOut = new Bitmap(rcAvail.Width, rcAvail.Height);
            // Stamping the graphics DPI on the bitmap keeps its physical size equal to the field:
            // 96 pixels at 96 DPI is one inch, or 1440 twips.
            bmpOut.SetResolution(graphics.DpiX, graphics.DpiY);
            using (Graphics gx = Graphics.FromImage(bmpOut))
            {
                using (SolidBrush backBrush = new SolidBrush(GetValidBackColor()))
                {
                    gx.FillRectangle(backBrush, 0, 0, rcAvail.Width, rcAvail.Height);
                }

                // Source and destination are both the full bitmap. The owner report's EMF type and
                // its stretch-as-image compatibility option are passed through.
                BarCodeUtils.Draw(gx, r, ia, rcAvail, rcAvail, _ownerReport.EmfType, _ownerReport.CompatibilityOptions.StretchBarCodesAsImages);
            }
            return bmpOut;
        }

        /// <summary>
        /// Picks the GDI+ text engine or the default one from the document's
        /// UseGdiPlusTextRendering flag. DrawFieldTextPlain checks the same flag when it draws, so
        /// measuring and drawing use the same engine.
        /// </summary>
        private C1TextBase CreateC1Text(C1PrintDocument doc)
        {
            if (doc.UseGdiPlusTextRendering)
            {
                return new C1GdiPlusText();
            }
            else
            {
                return new C1Text();
            }
        }
        /// <summary>
        /// Builds a text object configured like rendered text and loaded with str from startIndex
        /// on. MeasureText uses it to measure only the remainder that has not yet been placed. It
        /// takes font, wrapping, line spacing and direction from the field, and alignment and
        /// rotation from GetTextProps. The caller disposes it. A startIndex past the end of the
        /// string makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private C1TextBase CreateC1TextForMeasure(C1PrintDocument doc, string str, int startIndex)
        {
            C1TextBase tx = CreateC1Text(doc);

            tx.Context = null;
            tx.Style = FenleVel.Style.CreateInlineStyle(TalleRenUtils.s_StyleOwner);
            tx.Style.Font = _font.Font;
            tx.Style.WordWrap = _wordWrap;
            tx.Style.LineSpacing = (float)_lineSpacing;
            tx.Style.RightToLeft = ActualRightToLeft;

            AlignHorzEnum ha;
            AlignVertEnum va;
            float angle;
            bool vert;
            C1TextBase.LinesDirectionEnum direction;
            // GetTextProps splits Align and TextAngle into horizontal and vertical alignment, a
            // rotation angle, a vertical-text flag and the direction in which lines stack.
            TalleRenUtils.GetTextProps(Align, TextAngle, str, out ha, out va, out vert, out angle, out direction);

            tx.Style.TextAngle = angle;
            tx.LinesDirection = direction;
            tx.HorzAlign = ha;
            tx.VertAlign = va;
            tx.VerticalText = vert;

            // Paragraph start, indent and forced last-line justification are all off for
            // measuring. DrawFieldTextPlain, by contrast, marks its text as a new paragraph.
            tx.IsNewParagraph = false;
            tx.TextIndent = 0;
            tx.ForceJustifyOfLastLine = false;

            tx.AddText(doc, str.Substring(startIndex), tx.Style, false);
            return tx;
        }

        /// <summary>
        /// Returns the four margins in twips, each increased by half the rendered line width when
        /// the border is not transparent. This matches the half-width by which Render inflates
        /// bordered bounds. Example: margins of 60 with a 20 twip line give 70 on every side.
        /// </summary>
        private void GetMargins(Layout layout, out double left, out double top, out double right, out double bottom)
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
        /// <summary>
        /// Returns the natural content size in twips for grow and shrink. Shapes return 0. Bar
        /// codes with text return the renderer's measured height scaled to twips plus the vertical
        /// margins. Metafiles return their twip height, and other images return pixel height over
        /// vertical resolution plus margins. RTF returns the height measured at the content width.
        /// Plain text returns the fitted height for vertical line direction and the fitted width
        /// plus horizontal margins otherwise. A failed bar code measure, a zero resolution or empty
        /// text returns 0.
        /// </summary>
        private double Measure(Layout layout, string str, Image image, BarCodeEnum barCode, ShapeBase shape)
        {
            if (shape != null)
            {
                return 0;
            }

            // 113921
            double left, top, right, bottom;
            GetMargins(layout, out left, out top, out right, out bottom);

            // A bar code takes precedence over an image only when there is text, the same rule
            // Render uses.
            if (barCode != BarCodeEnum.None && str != null)
            {
                BarCodeRenderer r = GetBarCodeRenderer(str);
                SizeF rSize;
                if (r.Measure(out rSize))
                {
                    // The measured height is scaled by 1440/300. Example: a measured height of 150
                    // becomes 720 twips, to which the top and bottom margins are added.
                    return rSize.Height * 1440 / 300 + top + bottom;
                }
            }
            else if (image != null)
            {
                // 111157 Metafile.Height returns incorrect values.
                // add special branch for Metafile.
                if (image is Metafile)
                {
                    // A metafile's height is read in twips through GetMetafileSize, and no margins
                    // are added to it.
                    SizeF r = GraphicsUtils.GetMetafileSize((Metafile)image, UnitTypeEnum.Twip, 0f, 0f);
                    return r.Height;
                }
                else if (image.VerticalResolution > 0)
                {
                    // Example: an image 300 pixels high at 150 DPI measures 2880 twips before the
                    // margins are added.
                    return image.Height * 1440f / image.VerticalResolution + top + bottom;
                }
            }
            else if (!string.IsNullOrEmpty(str))
            {
                if (_rtf)
                {
                    C1RichText.MeasureInfo mi;
                    using (C1RichText r = CreateRichText(str))
                    {
                        // The width excludes the left and right offsets. A height of -1 is passed,
                        // as MeasureText does when autoHeight is set, so the full wrapped height
                        // of the text is reported.
                        mi = r.Measure(layout._doc.CreationGraphics,
                            new Preview.RectangleD(0, 0, _width - (left + right), -1),
                            UnitTypeEnum.Twip, 0, -1);
                    }
                    return mi.BoundsRect.Height + top + bottom;
                }
                else
                {
                    using (C1TextBase tx = CreateC1TextForMeasure(layout._doc, str, 0))
                    {
                        // With vertical line direction the width is fixed and the fitted height is
                        // returned. Otherwise the height is fixed, width is fitted, and the fitted
                        // width plus horizontal margins is returned.
                        if (tx.LinesDirection == C1TextBase.LinesDirectionEnum.Vertical)
                        {
                            tx.Measure(layout._doc, _width - (left + right), 0, false, true);
                            return tx.FittedHeight + top + bottom;
                        }
                        else
                        {
                            tx.Measure(layout._doc, 0, _height - (top + bottom), true, false);
                            return tx.FittedWidth + left + right;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Renders the subreport in place of this field. It appends this field's evaluated filter
        /// to the subreport's data source, saves the subreport layout's page, column, margin, width
        /// and section state, and positions the layout at this field. It then runs RenderReport and
        /// derives the grown or shrunk height into _heightSR. It draws the field border if
        /// rendering ended in the same column, then restores the layout state and the filter.
        /// </summary>
        private double RenderAsSubreport(double x, double y, bool measure)
        {
            // 110916 - not for measure mode
            // measure mode exist for the subreport case just to calculate _heightSR. When current layout is in measure mode
            // we should use the previos results.
            if (measure)
            {
                // do not forget to process border + CanGrow\CanShrink
                return _height;
            }

            // The filter is saved before UpdateSubreportFilter appends to it, and it is put back
            // near the end whatever happened in between.
            string saveFilter = _subreport.DataSource.Filter;
            UpdateSubreportFilter();

            // The subreport inherits the owner report and the resolved right-to-left direction
            // before its layout is fetched.
            _subreport._ownerReport = _ownerReport;
            _subreport._ownerRightToLeft = ActualRightToLeft;
            Layout subLayout = _subreport.GetLayout();

            // save Layout state
            int oldCurrPage = subLayout._currPage;
            int oldCurrCol = subLayout._currCol;
            double oldMarginLeft = subLayout._marginLeft;
            // For a top-level owner, the starting left margin is stored on the owner report. The
            // restore step later reads it back from there instead of from the local copy.
            if (!_ownerReport.IsSubreport())  // 113278
            {
                _ownerReport._leftMarginBeforeSubreport = oldMarginLeft;
            }

            double oldWidth = subLayout._width;
            double oldCurrY = subLayout._currY;
            int oldColumns = subLayout._columns;
            ColumnLayoutEnum oldColumnLayout = subLayout._columnLayout;
            SectionTypeEnum oldCurrSection = subLayout._currSection;
            SectionTypeEnum oldNextSection = subLayout._nextSection;
            // Report and page headers and footers are treated like a single-column layout.
            bool hdrFtr = (subLayout._currSection == SectionTypeEnum.Header || subLayout._currSection == SectionTypeEnum.Footer
                || subLayout._currSection == SectionTypeEnum.PageHeader || subLayout._currSection == SectionTypeEnum.PageFooter);

            // setup Layout
            if (subLayout.Columns == 1 || hdrFtr)
            {
                // allow only one column if report layout is on one column.
                // We have to set width of subreport layout manually, as normal algorithm doesn't
                // apply in this case
                subLayout.Width = _subreport.Layout._width;

                // The subreport's left margin becomes the field's absolute left edge, so its
                // content starts under the field.
                subLayout._marginLeft = x + _left;

                // 110895 - error with subreport in subreport
                if (subLayout._marginsLeft == null)
                {
                    // The per-report margin map is created on first use. The first margin recorded
                    // for a given subreport is kept, and its entry is removed once rendering is
                    // done.
                    subLayout._marginsLeft = new Dictionary<TalleRen, double>();
                }
                if (!subLayout._marginsLeft.ContainsKey(_subreport))
                {
                    subLayout._marginsLeft.Add(_subreport, subLayout._marginLeft);
                }

                // Columns are taken from the subreport's own layout; when there are several, they
                // flow across.
                subLayout.Columns = _subreport.Layout.Columns;
                if (_subreport.Layout.Columns > 1)
                {
                    subLayout.ColumnLayout = ColumnLayoutEnum.Across;
                }
            }
            else
            {
                // In a multi-column owner outside headers and footers, the subreport's columns
                // flow down instead.
                subLayout._columnLayout = ColumnLayoutEnum.Down;
            }
            // Rendering starts at the field's grown top position and at its left edge.
            subLayout._currY = y + _topCG;
            subLayout._currX = x + _left;
            // allow sections to be rendered at the same page as a subreport
            subLayout._bottomSR = _canGrow ? 0 : (subLayout._currY + _height);


            // render subreport
            _subreport.RenderReport();

            // The subreport counts as staying in the same column when it ended on the starting
            // page and, for multi-column layouts, in the starting column. The border is drawn only
            // then, and otherwise the page-break bottom is pushed down.
            bool sameColumn = (subLayout._currPage == oldCurrPage);
            if (oldColumns > 1 && subLayout._currCol != oldCurrCol)
            {
                sameColumn = false;
            }


            // update height
            _heightSR = _height;
            // _heightSR starts at the design height and changes only in the direction that CanGrow
            // or CanShrink allows.
            if (_canGrow || _canShrink)
            {
                // A negative difference means rendering ended higher up than it started, as after
                // a page break, so the usable page height is added until the difference is not
                // negative. Example: starting at 10000 and ending at 3000 with 14000 of usable
                // height gives -7000 + 14000 = 7000.
                double newHeight = subLayout._currY - (y + _topCG);
                if (newHeight < 0)
                {
                    double pageHeight = subLayout._pageHeight - subLayout._marginTop - subLayout._marginBottom;
                    while (newHeight < 0)
                    {
                        newHeight += pageHeight;
                    }
                }
                if (_canGrow && newHeight > _height)
                {
                    _heightSR = newHeight;
                }
                if (_canShrink && newHeight < _height)
                {
                    _heightSR = newHeight;
                }
            }
            // The border is an empty render object with the final height, inflated by half the
            // line width and never split, so it is placed as one block around the subreport
            // output.
            if (sameColumn && _borderStyle != BorderStyleEnum.Transparent)
            {
                double lw = GetLineWidthTw(subLayout);
                Preview.RectangleD rect = new Preview.RectangleD(x + _left, y + _topCG, _width, _heightSR);
                rect.Inflate(lw / 2.0, lw / 2.0);
                Preview.RenderEmpty reb = new Preview.RenderEmpty(subLayout._doc);
                reb.SplitHorzBehavior = Preview.SplitBehaviorEnum.Never;
                reb.SplitVertBehavior = Preview.SplitBehaviorEnum.Never;
                Preview.RenderEmptyFragment rf = (Preview.RenderEmptyFragment)reb.InternalBuildFragment();
                Layout.PaddingBorderProps pb;
                FillPaddingBorder(lw, rf, out pb);
                pb.BorderWidthTw = lw;
                subLayout._styleCache.SetStyle(reb, this, pb);

                subLayout.RenderDirect(this, reb, rf, rect);
            }
            if (_canGrow || _canShrink)
            {
                if (_heightSR != _height)
                {
                    // recalculate section
                    _ownerReport.Sections[_section].Calculate(true);
                }
            }

            // When the subreport moved to another page or column, the page-break bottom is pushed
            // down to where the subreport ended.
            if (!sameColumn)
            {
                subLayout._pageBrkBottom = Math.Max(subLayout._currY, subLayout._pageBrkBottom);
            }


            //restore Layout
            subLayout._width = oldWidth;
            if (!_ownerReport.IsSubreport())
            {
                // 113278
                oldMarginLeft = _ownerReport._leftMarginBeforeSubreport;
            }
            // X is rebuilt from the restored margin and the current column index at the saved
            // column width. Example: margin 720, column 3 and width 5000 give 720 + 2 * 5000 =
            // 10720.
            subLayout._marginLeft = oldMarginLeft;
            subLayout._currX = oldMarginLeft + (subLayout._currCol - 1) * oldWidth;
            subLayout._currSection = oldCurrSection;
            subLayout._nextSection = oldNextSection;
            subLayout._bottomSR = 0;


            // If the subreport changed the column count, the column count, column layout and
            // position are all reset to the saved state, with the first column selected.
            if (subLayout._columns != oldColumns)
            {
                subLayout._columns = oldColumns;
                subLayout._columnLayout = oldColumnLayout;
                subLayout._currCol = 1;
                subLayout._currX = oldMarginLeft;
                subLayout._currY = oldCurrY;
            }
            if (subLayout._columnLayout != oldColumnLayout)
            {
                subLayout._columnLayout = oldColumnLayout;
            }

            // The original filter is restored whether or not an evaluated filter was appended.
            _subreport.DataSource.Filter = saveFilter;

            if (_ownerReport.Cancel)
            {
                _subreport.Cancel = true;
            }
            if (subLayout._marginsLeft != null)
            {
                subLayout._marginsLeft.Remove(_subreport);
            }

            // The design height is returned, not _heightSR; the grown height reaches callers
            // through GetHeightCG.
            return _height;
        }
        /// <summary>
        /// Evaluates this field's text as an expression and ANDs a non-empty string result into the
        /// subreport's data-source filter. It forces _calculated to true, so a subreport field's
        /// text is always treated as a filter expression from then on. A null, empty or non-string
        /// result leaves the filter untouched.
        /// </summary>
        private void UpdateSubreportFilter()
        {
            // 27 Aug 2009 - [B4T 160799]

            // evaluate filter field
            _calculated = true;
            UpdateExpression();
            Calculate();

            string txt = _value as string;
            if (txt != null && txt.Length > 0)
            {
                // When the owner data source is at end of file, the condition 0 = 1 replaces the
                // evaluated filter, so no subreport row can match.
                if (_ownerReport._dataSource.EOF())
                {
                    // just a trick to exit subreport quickly
                    txt = "0 = 1";
                }
                DataSource ds = _subreport.DataSource;
                string filter = ds.Filter;
                if (filter != null && filter.Length > 0)
                {
                    // Example: an existing filter "A > 1" and an evaluated value "B = 2" give "A >
                    // 1 And B = 2".
                    ds.Filter = string.Format("{0} And {1}", filter, txt);
                }
                else
                {
                    ds.Filter = txt;
                }
            }
        }

        /// <summary>
        /// For export filters that do not use images, RTF content that starts with the RTF header
        /// is flattened to plain text using the field font, and the RTF flag is dropped for the
        /// rest of the call. All other cases keep the original string and flag.
        /// </summary>
        private double RenderMultiPageText(Preview.RectangleD bounds, string str, ExportFilter export)
        {
            bool rtf = _rtf;
            if (export != null && !export.UsesImages())
            {
                if (_rtf && str.StartsWith(@"{\rtf1"))
                {
                    using (C1RichText rtb = new C1RichText())
                    {
                        rtb.SetFont((System.Drawing.Font)Font);
                        rtb.SetRtf(str);
                        str = rtb.GetText();
                        rtf = false;
                    }
                }
            }
            // Page splitting itself happens in RenderMultiPageTextInternal.
            return RenderMultiPageTextInternal(bounds, str, rtf, export);
        }

        /// <summary>
        /// Measures text from startIndex within maxWidth by maxHeight, minus the offsets. It
        /// returns the occupied height with the offsets added back, the number of characters that
        /// fit and the tallest line. With autoHeight, the height is open and all the remaining text
        /// is measured. RTF without autoHeight steps the available height down 30 twips at a time
        /// until the measured bounds fit or overshoot by less than 15 twips. If no step fits, only
        /// the offsets and zero characters are returned. RTF always reports 1 as the maximum line
        /// height.
        /// </summary>
        private void MeasureText(Layout layout, bool rtf, string str, int startIndex, double maxWidth, double maxHeight,
            bool autoHeight, double leftOffset, double topOffset, double rightOffset, double bottomOffset,
            out double fittedHeight, out int fittedCharCount, out double maxLineHeight)
        {
            if (rtf)
            {
                using (C1RichText rtb = new C1RichText())
                {
                    rtb.SetFont((System.Drawing.Font)Font);
                    rtb.SetRtf(str);
                    
                    // calculate width for the procedure
                    double width = maxWidth - leftOffset - rightOffset;

                    // if function Measure gets malformed height (for example, string has big font size but too small height), 
                    // function Measure can fall into infinite cycle
                    if (autoHeight)
                    {
                        // A height of -1 measures everything from startIndex at the content width.
                        C1RichText.MeasureInfo mi = rtb.Measure(layout._doc.CreationGraphics,
                                   new Preview.RectangleD(0, 0, width, -1),
                                   UnitTypeEnum.Twip, startIndex, -1);

                        fittedHeight = mi.BoundsRect.Height + topOffset + bottomOffset;
                        fittedCharCount = mi.FittedCharsCount;
                        maxLineHeight = 1;
                        return;
                    }
                    else
                    {
                        // it's impossible to calculate whole height in one step, therefore we decrease height
                        // iteration-by-iteration in the cycle from full height to zero.
                        // We decrease by 30 twips (step) at first step for determining possibility to print all string in bounds,
                        for (double height = Math.Max(0, maxHeight - topOffset - bottomOffset); height >= 0; height -= 30)
                        {
                            // Example: with 1000 twips available, heights of 1000, 970, 940 and so
                            // on are tried; if the text measures 1005 at height 1000, the 5 twip
                            // overshoot is accepted on the first try.
                            C1RichText.MeasureInfo mi = rtb.Measure(layout._doc.CreationGraphics,
                                new Preview.RectangleD(0, 0, width, height),
                                UnitTypeEnum.Twip, startIndex, -1);

                            // if height of bounding rectangle less available height or
                            // height of bounding rectangle less that available height less 15 twip,
                            // than we print string in bounds
                            if (height >= mi.BoundsRect.Height || mi.BoundsRect.Height - height < 15)
                            {
                                // Both the fitted height and the character count come from the
                                // first height that passes.
                                fittedHeight = mi.BoundsRect.Height + topOffset + bottomOffset;
                                fittedCharCount = mi.FittedCharsCount;
                                maxLineHeight = 1;
                                return;
                            }
                        }
                        
                        // we do something incorrect having come to this point:
                        // the whole text doesn't fit in available bounds but you can't print any symbols in available area
                        fittedHeight = topOffset + bottomOffset;
                        fittedCharCount = 0;
                        maxLineHeight = 1;
                        return;
                    }
                }
            }
            else
            {
                // Plain text is measured in one pass by the text engine, using only the substring
                // not yet placed.
                using (C1TextBase tx = CreateC1TextForMeasure(layout._doc, str, startIndex)) // 091910
                {
                    tx.Measure(layout._doc, maxWidth - leftOffset - rightOffset, maxHeight - topOffset - bottomOffset,
                        false, autoHeight);
                    fittedHeight = tx.FittedHeight + topOffset + bottomOffset;
                    fittedCharCount = tx.FittedCharCount;
                    maxLineHeight = tx.GetMaxLineHeight();
                    return;
                }
            }
        }
        /// <summary>
        /// Places text that may not fit on the current page and returns the bottom of its last
        /// slice. Each pass either renders all the remaining text, when the bounds end above the
        /// page bottom, or measures how many characters fit in the space left and renders that
        /// slice. After a slice it advances firstCharIndex, reduces the remaining height, calls
        /// NewPage and moves the bounds to the new page. On continuation pages, each placed slice
        /// is preceded by a section area (the ear) sized from the section's remainder.
        /// </summary>
        private double RenderMultiPageTextInternal(Preview.RectangleD bounds, string str, bool rtf, ExportFilter export)
        {
            Layout layout = _ownerReport.GetLayout();

            // 112635 Underline bug
            double bottom = layout._currY + layout.GetSpaceLeft();
            // Fields in page headers and footers, and anything rendered while the layout draws
            // them, get an unlimited bottom, so they always take the single-piece branch.
            if (_section == SectionTypeEnum.PageHeader || _section == SectionTypeEnum.PageFooter)
            {
                bottom = double.MaxValue;
            }
            if (layout._isRenderingPageHdrFtr)
            {
                bottom = double.MaxValue;
            }
            
            

            int firstCharIndex = 0;
            // True only on the first pass. Later passes are continuation pages, which render the
            // ear and stop early when no space is left.
            bool F = true;

            double leftOffset, topOffset, rightOffset, bottomOffset;
            GetMargins(layout, out leftOffset, out topOffset, out rightOffset, out bottomOffset);

            // The owning section supplies the ear rectangle and tracks its leftover height in
            // _remainder.
            Section sec = _ownerReport.Sections[_section];

            // This line width is added to measured heights below, so the slice bounds include the
            // border.
            double lineWidthTw = GetLineWidthTw(layout);

            while (true)
            {
                //--------------------------------------------------------
                if (bounds.Bottom <= bottom)
                {
                    // 112497 - no page breaks at run time
                    // measure text with available height (-1)
                    double fittedHeight = 0;
                    int fittedCharCount;
                    double maxLineHeight;
                    // Everything left fits above the page bottom, so it is measured with an open
                    // height. A CanGrow field is enlarged to the measured height plus the line
                    // width. Example: bounds 500 high with 800 measured and a 15 twip line become
                    // 815 high.
                    MeasureText(layout, _rtf, str, firstCharIndex, bounds.Width, 0,
                        true, leftOffset, topOffset, rightOffset, bottomOffset,
                        out fittedHeight, out fittedCharCount, out maxLineHeight);
                    if (_canGrow && (fittedHeight > bounds.Height))
                    {
                        bounds.Height = fittedHeight + lineWidthTw;
                    }
                    
                    // _remainder - height of bounds, filled by fields from previos page,
                    // We shouldn't render anything in this envelop, that's why we should reduce available height.


                    // render ear 
                    if (!F)
                    {
                        // On a continuation page, the ear takes the section remainder capped at
                        // the space left, and gets the text's height when it would otherwise end
                        // above the text. In this final branch the remainder itself is not
                        // reduced.
                        double secLeft, secTop;
                        // Only the section's left edge is kept; the top is replaced by the
                        // layout's current position on the new page.
                        layout.GetSectionPosition(sec, out secLeft, out secTop);
                        secTop = layout._currY;
                        Preview.RectangleD earBounds = sec.GetRectangle(layout, secLeft, secTop);
                        double secSpaceLeft = layout.GetSpaceLeft();
                        if (sec._remainder > secSpaceLeft)
                        {
                            earBounds.Height = secSpaceLeft;
                        }
                        else
                        {
                            earBounds.Height = sec._remainder;
                        }
                        if (earBounds.Bottom < bounds.Bottom)
                        {
                            earBounds.Height = bounds.Bottom - bounds.Y;
                        }

                        Preview.RenderArea reArea;
                        Preview.RenderFragment rfArea;
                        sec.RenderRenderArea(layout, earBounds, null, out reArea, out rfArea);
                    }

                    // The page-break bottom tracks the lowest point that any placed content
                    // reached.
                    layout._pageBrkBottom = Math.Max(bounds.Bottom, layout._pageBrkBottom);
                    RenderText(export, layout, bounds, str, rtf, lineWidthTw, firstCharIndex, -1);
                    return bounds.Bottom;
                }

                //--------------------------------------------------------
                // measure height of the part of the text that fits on the page
                Preview.RectangleD partBounds = bounds;
                // The slice may use the space from its top down to the page bottom.
                partBounds.Height = bottom - bounds.Y;
                double partHeight = partBounds.Height;

                // A negative height means the bounds start below the page bottom. On a
                // continuation page this ends the loop; on the first page a 1 twip slice is
                // measured, so the loop still reaches NewPage.
                if (partBounds.Height < 0)
                {
                    // 110914 - chack to exclude empty render objects
                    if (!F)
                    {
                        return bounds.Bottom;
                    }

                    partBounds.Height = 1;
                }

                double fitHeight;
                int fitCharCount;
                double maxLineHeight2;
                // The available height is fixed here, so only the characters that fit in it are
                // counted.
                MeasureText(layout, rtf, str, firstCharIndex, partBounds.Width, partBounds.Height, false,
                    leftOffset, topOffset, rightOffset, bottomOffset,
                    out fitHeight, out fitCharCount, out maxLineHeight2);

                // The slice is trimmed to the measured height plus the border width.
                partBounds.Height = fitHeight + lineWidthTw;

                // 112145 - we should skip empty lines on new pages
                if (fitCharCount > 0)
                {
                    // render "ear"
                    if (!F)
                    {
                        // Unlike the final branch, this ear consumes the section remainder: it is
                        // reduced by the space left or dropped to zero once it fits. Example: a
                        // remainder of 3000 with 2000 left gives a 2000 ear and leaves 1000.
                        double secLeft, secTop;
                        layout.GetSectionPosition(sec, out secLeft, out secTop);
                        secTop = layout._currY;
                        Preview.RectangleD earBounds = sec.GetRectangle(layout, secLeft, secTop);
                        double secSpaceLeft = layout.GetSpaceLeft();
                        if (sec._remainder > secSpaceLeft)
                        {
                            earBounds.Height = secSpaceLeft;
                            sec._remainder -= secSpaceLeft;
                        }
                        else
                        {
                            earBounds.Height = sec._remainder;
                            sec._remainder = 0.0;
                        }
                        if (earBounds.Bottom < partBounds.Bottom)
                        {
                            earBounds.Height = partBounds.Bottom - partBounds.Y;
                        }

                        Preview.RenderArea reArea;
                        Preview.RenderFragment rfArea;
                        sec.RenderRenderArea(layout, earBounds, null, out reArea, out rfArea);
                    }

                    // render visible part
                    if (fitCharCount > 0)
                    {
                        RenderText(export, layout, partBounds, str, rtf, lineWidthTw, firstCharIndex, fitCharCount);
                    }
                    // The next pass continues after the rendered characters, and the remaining
                    // field height shrinks by the measured slice height.
                    firstCharIndex += fitCharCount;
                    bounds.Height -= fitHeight;
                }

                layout._pageBrkBottom = Math.Max(partBounds.Bottom, layout._pageBrkBottom);
                // Every later pass runs as a continuation page.
                F = false;
                // NewPage may move to another column instead of a page. Comparing column numbers
                // tells whether bounds.X must follow the layout's new X.
                int oldCurrCol = layout._currCol;
                layout.NewPage();

                // calc bottom
                bottom = layout._currY + layout.GetSpaceLeft();
                // A negative partHeight means the text started that far below the old page bottom,
                // so it keeps that offset below the new top. Example: -200 places it at the
                // current Y + 200; otherwise it starts at the current Y.
                bounds.Y = (partHeight < 0) ? layout._currY - partHeight : layout._currY;
                if (oldCurrCol != layout._currCol)
                {
                    bounds.X = layout._currX;
                }
            }
        }

        #endregion

        //--------------------------------------------------------------------
        #region protected interface

        /// <summary>
        /// Receives field content right before rendering it.
        /// </summary>
        /// <param name="value">
        /// Receives the content of the field if it was a <b>string</b> or null otherwise.
        /// </param>
        /// <param name="img">
        /// Receives the content of the field if it was an <b>Image</b> or null otherwise.
        /// </param>
        /// <param name="designTime">True if its a call in design time.</param>
        protected virtual void GetRenderContent(ref string value, ref Image img, bool designTime)
        {
        }

        /// <summary>
        /// Loads additional field properties from the given <see cref="XmlDocument"/>.
        /// Could be used for extending a subclass of C1.TalleRen.Field with new properties.
        /// </summary>
        /// <param name="properties"></param>
        protected internal virtual void Load(XmlNodeList properties)
        {
        }

        /// <summary>
        /// Saves additional field properties to the XmlWriter.
        /// Could be used for extending a subclass of C1.TalleRen.Field with new properties.
        /// </summary>
        /// <param name="properties"></param>
        protected internal virtual void Save(XmlWriter properties)
        {
        }

        #endregion

        //--------------------------------------------------------------------

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of this Field object.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // MemberwiseClone copies every field, so the copy shares the owner report, subreport,
            // picture holder and other references. The shape alone is cloned, and the Shape setter
            // points the cloned shape's Owner at the copy.
            Field f = (Field)MemberwiseClone();
            if (Font != null)
            {
                f.Font = (FontHolder)Font._font;
            }
            if (Shape != null)
            {
                f.Shape = Shape.Clone();
            }
            return f;
        }
        #endregion

        //--------------------------------------------------------------------
        #region drawing

        /// <summary>
        /// Gets a string that represents this Field.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("Field [{0}]", Name);
        }

        /// <summary>
        /// Draws the border in pixels. A missing pen draws nothing. A rectangle with no width draws
        /// a vertical line, one with no height but some width draws a horizontal line, and one with
        /// neither draws nothing; otherwise a rectangle is drawn. Lines extend half the line width
        /// before the start and a full even width past the end. Example: width 5 gives 2 before and
        /// 4 after.
        /// </summary>
        private void DrawBorder(Graphics g, FieldDrawParams dp)
        {
            if (dp.BorderPen == null)
                return;

            int bw2 = dp.LineWidth / 2;
            if (dp.BorderRect.Width <= 0)
            {
                if (dp.BorderRect.Height > 0)
                {
                    g.DrawLine(dp.BorderPen,
                        dp.BorderRect.X, dp.BorderRect.Y - bw2,
                        dp.BorderRect.X, dp.BorderRect.Bottom + bw2 * 2);
                }
            }
            else if (dp.BorderRect.Height <= 0)
            {
                g.DrawLine(dp.BorderPen,
                    dp.BorderRect.X - bw2, dp.BorderRect.Y,
                    dp.BorderRect.Right + bw2 * 2, dp.BorderRect.Y);
            }
            else
            {
                g.DrawRectangle(dp.BorderPen, dp.BorderRect);
            }
        }

        private void DrawBarCode(Graphics g, Rectangle rc, string text)
        {
            DrawBarcodeCompatible(g, rc, text);
        }
        /// <summary>
        /// Draws the bar code straight into rc on the given graphics, using the shared renderer
        /// with the field's picture alignment and scale.
        /// </summary>
        private void DrawBarcodeCompatible(Graphics g, Rectangle rc, string text)
        {
            BarCodeRenderer r = GetBarCodeRenderer(text);

            ImageAlign ia = TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale);
            BarCodeUtils.Draw(g, r, ia, rc, rc, _ownerReport.EmfType, _ownerReport.CompatibilityOptions.StretchBarCodesAsImages);
        }

        /// <summary>
        /// Picture alignment and scale are converted to an ImageAlign through a temporary Style,
        /// and the image is drawn with rc as both bounds and clip.
        /// </summary>
        private void DrawFieldImage(Graphics g, Rectangle rc, Image img)
        {
            // 112402
            Style style = new Style();
            TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale, style);
            ImageAlign ia = style.GetImageAlign(null);
            C1.FenleVel.GraphicsUtils.DrawImage(g, img,
                rc, rc, ia, null, false);
        }

        /// <summary>
        /// Draws RTF through the device context of g, transparent and with URL detection, in pixel
        /// units over rc. The HDC is released in finally because GDI+ calls on g cannot be made
        /// while it is held.
        /// </summary>
        private void DrawFieldTextRtf(Graphics g, Rectangle rc, string str)
        {
            IntPtr hdc = g.GetHdc();
            try
            {
                using (C1RichText rt = CreateRichText(str))
                {
                    rt.Transparent = true;
                    rt.DetectUrls = true;

                    rt.Draw(hdc, hdc, rc, UnitTypeEnum.Pixel, 0, -1);
                }
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }
        }
        /// <summary>
        /// Lays out plain text with a style built from the field (font, color, line spacing,
        /// wrapping and direction) and the alignment and rotation from GetTextProps. The text is
        /// measured in pixels at the graphics DPI within rc and then drawn. The document is read
        /// from the owner report's layout, so both must exist.
        /// </summary>
        private void DrawFieldTextPlain(Graphics g, Rectangle rc, string str)
        {
            using (C1TextBase tx = CreateC1Text(_ownerReport._layout._doc))
            {
                FenleVel.Style style = new FenleVel.Style();
                style.Font = (System.Drawing.Font)_font;
                style.TextColor = _foreColor;
                style.LineSpacing = (float)_lineSpacing;
                style.WordWrap = _wordWrap;
                style.RightToLeft = ActualRightToLeft;

                tx.Style = style;
                tx.Context = null;

                AlignHorzEnum ha;
                AlignVertEnum va;
                float angle;
                bool vert;
                C1TextBase.LinesDirectionEnum direction;
                TalleRenUtils.GetTextProps(Align, TextAngle, str, out ha, out va, out vert, out angle, out direction);

                tx.VerticalText = vert;
                tx.LinesDirection = direction;
                tx.Style.TextAngle = angle;
                tx.HorzAlign = ha;
                tx.VertAlign = va;

                tx.IsNewParagraph = true;
                tx.TextIndent = 0;
                tx.ForceJustifyOfLastLine = false;

                tx.AddText(null, str, style, null, true);

                // Measurement lays out the lines within rc in pixels before anything is drawn.
                tx.Measure(g, g.DpiX, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, rc.Width, rc.Height, false, false);

                // Uses the same engine choice as CreateC1Text: GDI+ text is drawn directly on g,
                // and other text through a GDI device-context wrapper that is disposed right
                // after.
                if (_ownerReport._layout._doc.UseGdiPlusTextRendering)
                {
                    tx.Draw(g, rc.X, rc.Y, rc, false);
                }
                else
                {
                    using (GraphicsUtils.GdiDc gdi = new GraphicsUtils.GdiDc(g, true))
                    {
                        tx.Draw(gdi, rc.X, rc.Y, rc, false);
                    }
                }
            }
        }

        /// <summary>
        /// Text that is missing or empty, or a content rectangle with no area, draws nothing;
        /// otherwise the RTF flag picks the rich-text or plain-text path.
        /// </summary>
        private void DrawFieldText(Graphics g, Rectangle rc, string str)
        {
            if (str == null || str.Length <= 0 || rc.Width <= 0 || rc.Height <= 0)
                return;
            if (_rtf)
            {
                DrawFieldTextRtf(g, rc, str);
            }
            else
            {
                DrawFieldTextPlain(g, rc, str);
            }
        }

        /// <summary>
        /// Designer and metafile drawing. A field rendered as a shape draws only the shape, and
        /// only when a border pen exists. Otherwise the back color fills the border rectangle, the
        /// content goes into ContentRect, and the border is drawn last, on top.
        /// </summary>
        private void DrawField(Graphics g, string str, Image img, FieldDrawParams dp)
        {
            if (IsRenderAsShape())
            {
                if (dp.BorderPen != null)
                {
                    _shape.DrawDesign(g, dp.BorderRect, dp.BorderPen, Utils.FromWpfColor(_backColor));
                }
            }
            else
            {
                if (!Utils.IsColorEmpty(_backColor))
                {
                    using (SolidBrush brush = new SolidBrush(Utils.FromWpfColor(_backColor)))
                    {
                        g.FillRectangle(brush, dp.BorderRect);
                    }
                }

                if (str != null || img != null)
                {
                    if (dp.ContentRect.Width > 0 && dp.ContentRect.Height > 0)
                    {
                        // Content precedence: a bar code needs a string and wins, then an image,
                        // then text; a bar code field without text falls back to its image if
                        // there is one.
                        if (_barCode != BarCodeEnum.None && str != null)
                        {
                            DrawBarCode(g, dp.ContentRect, str);
                        }
                        else if (img != null)
                        {
                            DrawFieldImage(g, dp.ContentRect, img);
                        }
                        else
                        {
                            DrawFieldText(g, dp.ContentRect, str);
                        }
                    }
                }
                    DrawBorder(g, dp);
            }
        }

        /// <summary>
        /// Converts the twip-based field geometry to pixels for rc on g. The line width is zero for
        /// a transparent border; otherwise it is _lineWidth times DpiY over 1440, truncated and at
        /// least one pixel. Example: 30 twips at 96 DPI gives 2 pixels. A pen is created only for a
        /// positive width and a non-empty border color, and the returned struct owns it.
        /// </summary>
        internal FieldDrawParams GetDrawParams(Graphics g, Rectangle rc, bool useStandardPenStyles)
        {
            FieldDrawParams dp = new FieldDrawParams();

            // calc border rect
            dp.BorderRect = rc;

            // calc border width
            if (_borderStyle == BorderStyleEnum.Transparent)
            {
                dp.LineWidth = 0;
            }
            else
            {
                dp.LineWidth = (int)(_lineWidth * g.DpiY / 1440);
                dp.LineWidth = Math.Max(1, dp.LineWidth);
                // calc rect taking border width into account
                dp.FullRect = rc;
                // Example: rc at X 10, 100 by 50 pixels, with a 4 pixel line gives FullRect at X 8
                // with width 105 and height 55; neither side drops below the line width.
                dp.FullRect.Inflate(dp.LineWidth >> 1, dp.LineWidth >> 1);
                dp.FullRect.Width++;
                dp.FullRect.Height++;
                if (dp.FullRect.Width < dp.LineWidth)
                {
                    dp.FullRect.Width = dp.LineWidth;
                }
                if (dp.FullRect.Height < dp.LineWidth)
                {
                    dp.FullRect.Height = dp.LineWidth;
                }
            }

            // calc content rect
            dp.ContentRect = rc;
            // Integer division truncates toward zero. Example: a 3 pixel line gives -3 / 2 = -1,
            // so each side shrinks by one pixel.
            dp.ContentRect.Inflate(-dp.LineWidth / 2, -dp.LineWidth / 2);

            // process field margins
            int m_Left = Utils.Round(Utils.ConvertUnits(_marginLeft, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, g.DpiX));
            // Each margin is rounded to whole pixels on its own, with horizontal DPI for left and
            // right and vertical DPI for top and bottom.
            int m_Right = Utils.Round(Utils.ConvertUnits(_marginRight, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, g.DpiX));
            int m_Top = Utils.Round(Utils.ConvertUnits(_marginTop, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, g.DpiY));
            int m_Bottom = Utils.Round(Utils.ConvertUnits(_marginBottom, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, g.DpiY));
            dp.ContentRect = new Rectangle(dp.ContentRect.Left + m_Left, dp.ContentRect.Top + m_Top,
                dp.ContentRect.Width - (m_Left + m_Right), dp.ContentRect.Height - (m_Top + m_Bottom));

            // setup border pen
            if (dp.LineWidth > 0 && !Utils.IsColorEmpty(_borderColor))
            {
                // The pen width equals the pixel line width computed above.
                dp.BorderPen = new Pen(Utils.FromWpfColor(_borderColor), dp.LineWidth);

                // change style
                switch (_borderStyle)
                {
                    // When the compatibility option asks for standard pen styles, the built-in
                    // dash styles are used. Otherwise explicit dash patterns are used, whose
                    // lengths GDI+ scales by the pen width. Solid and any unlisted styles keep a
                    // solid pen.
                    case BorderStyleEnum.Dash:
                        if (useStandardPenStyles)
                        {
                            dp.BorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        }
                        else
                        {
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
        /// Renders the field into a new EMF metafile in pixel units, with the screen graphics as
        /// reference. The rectangle is moved to the origin, and the metafile frame comes from
        /// FullRect of the draw parameters. DrawField paints into the metafile, which is returned
        /// to the caller.
        /// </summary>
        internal Image GetFieldImage(Rectangle rc, string text, Image image)
        {
            using (GraphicsHolder gh = GraphicsHolder.FromScreen())
            {
                rc = new Rectangle(0, 0, rc.Width, rc.Height);

                using (FieldDrawParams dp = GetDrawParams(gh.Graphics, rc, _ownerReport.CompatibilityOptions.UseStandardPenStyles))
                {
                    IntPtr hdc = gh.Graphics.GetHdc();
                    try
                    {
                        Metafile mf = new Metafile(hdc, dp.FullRect, MetafileFrameUnit.Pixel, _ownerReport.EmfType);
                        using (Graphics gEmf = Graphics.FromImage(mf))
                        {
                            DrawField(gEmf, text, image, dp);
                        }
                        return mf;
                    }
                    finally
                    {
                        gh.Graphics.ReleaseHdc(hdc);
                    }
                }
            }
        }

        /// <summary>
        /// Paints the design view of the field. A subreport field shows a translucent dark fill,
        /// the subreport name centered with the field font, and the border, and nothing else. A
        /// checkbox field shows the on-state string of its style in place of the text.
        /// GetRenderContent is then called with designTime true, and any resulting image replaces
        /// the text before DrawField runs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderDesigner(Graphics g, Rectangle rc, string str)
        {
            using (FieldDrawParams dp = GetDrawParams(g, rc, _ownerReport.CompatibilityOptions.UseStandardPenStyles))
            {
                // Only a loaded image counts; a holder without an image leaves img null.
                Image img = (_pic != null && _pic.Image != null) ? _pic.Image : null;

                // 29 Jul 2009
                if (_subreport != null)
                {
                    // paint substrate
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(90, SystemColors.ControlDark)))
                    {
                        g.FillRectangle(brush, dp.BorderRect);
                    }

                    // print name of the subreport
                    str = "Subreport: [" + _subreport.ReportName + "]";
                    using (StringFormat fnt = new StringFormat())
                    {
                        fnt.Alignment = StringAlignment.Center;
                        fnt.LineAlignment = StringAlignment.Center;
                        g.DrawString(str, (Font)Font, SystemBrushes.ControlText, dp.BorderRect, fnt);
                    }

                    // print visible border                   
                    DrawBorder(g, dp);
                    return;
                }

                // process checkbox
                if (_checkBox != CheckBoxEnum.NoCheckBox)
                {
                    // The designer always shows the on state, whatever the field value.
                    switch (_checkBox)
                    {
                        case CheckBoxEnum.CheckBox: str = CHKSTR_CHECKED; break;
                        case CheckBoxEnum.CrossBox: str = CHKSTR_CROSSED; break;
                        case CheckBoxEnum.RadioButton: str = CHKSTR_RADIOON; break;
                    }
                }

                // A subclass may replace the text or image shown in the designer.
                GetRenderContent(ref str, ref img, true);
                // An image, from the picture or from the override, wins over text.
                if (img != null)
                {
                    str = null;
                }

                DrawField(g, str, img, dp);
            }
        }
        #endregion

        //--------------------------------------------------------------------
        #region public interface

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnFontChanged()
        {
            // Re-checks the font with wasCheck false. A checkbox field is switched back to
            // WingDings if the new font is something else, while a field without a checkbox keeps
            // the font just chosen.
            CheckFont(false);
            OnPropertyChanged();
        }

        /// <summary>
        /// Notifies the <see cref="C1.TalleRen.TalleRen"/> owner about a property change (if it is set).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnPropertyChanged()
        {
            // Only the owner report's IsDirty flag is set; a field without an owner does nothing
            // here.
            if (_ownerReport != null)
            {
                _ownerReport.IsDirty = true;
            }
        }

        /// <summary>
        /// Sets the field ordering relative to other fields. 
        /// This method affects only fields that are located in the same Section as this field.
        /// </summary>
        /// <param name="front">
        /// True to bring this field to front, False to send this field to back.
        /// </param>
        public void SetZOrder(bool front)
        {
            // Puts the field one step past the current extremes: front gets one more than the
            // highest ZOrder, back one less than the lowest. The comparison covers every field in
            // the owner's Fields collection, whatever its section. Example: other orders 0 and 5
            // give 6 for front and -1 for back.
            if (_ownerReport == null)
                return;

            int minOrder, maxOrder;
            minOrder = maxOrder = _zOrder;

            foreach (Field f in _ownerReport.Fields)
            {
                if (!f.Equals(this))
                {
                    minOrder = Math.Min(f._zOrder, minOrder);
                    maxOrder = Math.Max(f._zOrder, maxOrder);
                }
            }

            // SortFields is called with true here, while the ZOrder setter passes false.
            _zOrder = front ? maxOrder + 1 : minOrder - 1;
            _ownerReport.SortFields(true);
        }
        #endregion

        //---------------------------------------------------------------------------
        #region Public properties

        /// <summary>
        /// Gets a value indicating whether a subreport contains any data.
        /// </summary>
        [Browsable(false)]
        public bool SubreportHasData
        {
            // Applies the same filter as rendering, then opens, sorts and filters the subreport
            // data source and reports data unless it is both at BOF and at EOF. A source whose
            // bookmark is the same before and after MoveNext is also treated as empty. The source
            // is closed and its filter restored before returning. Like rendering, this sets the
            // field's Calculated flag through UpdateSubreportFilter.
            get
            {
                // No subreport means no data.
                if (_subreport == null)
                {
                    return false;
                }

                
                // 27 Aug 2009 - B4T 160799
                // using the filter property it's imppossible to distinguish empty data source and nonempty
                // filtered out, therefore we evaluate EOF and BOF, but data source>Filter.Open method gives wrong results
                // for some data sources. We avoid opening the data source, rather we evaluate fields from report definition 
                string saveFilter = _subreport.DataSource.Filter;

                UpdateSubreportFilter();

                DataSource ds = _subreport.DataSource;
                ds.OpenStart();
                ds.OpenFinish();
                ds.SortAndFilter(false);
                bool F = ds.BOF() && ds.EOF();
                if (!F)
                {
                    ds.MoveFirst();
                    int bookmark = ds.GetBookmark();
                    ds.MoveNext();
                    int temp = ds.GetBookmark();
                    // An unchanged bookmark after MoveNext is treated the same as an empty source.
                    if (bookmark == temp)
                    {
                        // 110859
                        F = true;
                    }
                }
                ds.Close();

                ds.Filter = saveFilter;
                return !F;
            }
        }

        /// <summary>
        /// Gets or sets the shape type of the Field.
        /// </summary>
        [DefaultValue(ShapeType.None)]
        [C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.All)]
        public ShapeType ShapeType
        {
            get
            {
                if (_shape != null)
                {
                    return _shape.ShapeType;
                }
                return ShapeType.None;
            }
            set
            {
                // Assigning a different type, or any type while no shape exists, replaces the
                // shape with a fresh one from CreateShape, so the previous shape's settings are
                // lost. Assigning the current type keeps the existing shape.
                if (_shape == null || _shape.ShapeType != value)
                {
                    _shape = ShapeBase.CreateShape(value, this);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the shape of the Field.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Appearance")]
        public ShapeBase Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                // A new shape is adopted by pointing its Owner at this field; null removes the
                // shape.
                if (_shape != value)
                {
                    _shape = value;
                    if (_shape != null)
                    {
                        _shape.Owner = this;
                    }
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name used in code to identify a field.
        /// </summary>
        [C1Category("Design")]
        [MergableProperty(false)]
        [ParenthesizePropertyName(true)]
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                return _name;
            }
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
        /// Gets or sets a value indicating whether the <see cref="C1.TalleRen.Field"/> is displayed.
        /// </summary>
        [C1Category("Design")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets an arbitrary object value that can be used to store custom information about this Field.
        /// </summary>
        [C1Category("Design")]
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                if (_tag != value)
                {
                    _tag = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the field Index.
        /// </summary>
        [Browsable(false)]
        public int Index
        {
            get
            {
                return _index;
            }
        }

        /// <summary>
        /// Gets or sets the type of the report section to which the <see cref="C1.TalleRen.Field"/> is bound. 
        /// </summary>
        [Browsable(false)]
        public SectionTypeEnum Section
        {
            get
            {
                return _section;
            }
            set
            {
                if (_section != value)
                {
                    _section = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same as <see cref="ParentReport"/>. This property is obsolete, please use <see cref="ParentReport"/> instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This property is obsolete. Use the ParentReport property instead.")]
        [Browsable(false)]
        public TalleRen Report
        {
            get
            {
                return _ownerReport;
            }
        }

        /// <summary>
        /// Gets the report to which this Field belongs.
        /// </summary>
        [C1Category("Design")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TalleRen ParentReport
        {
            get
            {
                return _ownerReport;
            }
        }

        /// <summary>
        /// Gets the <see cref="Section"/> to which this Field belongs.
        /// </summary>
        [C1Category("Design")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Section ParentSection
        {
            get
            {
                // Needs an owner report; the section is looked up by this field's section type.
                return _ownerReport.Sections[_section];
            }
        }

        /// <summary>
        /// Gets or sets the text associated with this field.
        /// If the <see cref="Calculated"/> property is set to True, the Text property of the field can only contain a valid
        /// expression including operators, functions, and fields that return a calculated value.
        /// </summary>
        [C1Category("Data")]
        [Editor("C1.TalleRen.Design.TextFieldEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        [DefaultValue(null)]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Changing the text re-derives the expression, clears the previous value used by
                // running sums and duplicate hiding, and for calculated fields marks the value
                // dirty.
                if (_text == value) return;
                _text = value;            
                UpdateExpression();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Text"/> property represents a calculated expression.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue(false)]
        public bool Calculated
        {
            get
            {
                return _calculated;
            }
            set
            {
                if (_calculated != value)
                {
                    _calculated = value;
                    // Toggling the flag re-derives the expression, so the next read either
                    // evaluates it or returns the text as is.
                    UpdateExpression();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the value of the field calculated by the script engine.
        /// </summary>
        [Browsable(false)]
        public object Value
        {
            get
            {
                // Evaluation is lazy: Calculate refreshes the stored value only while the dirty
                // flag is set.
                if (_isDirty) Calculate();
                return _value;
            }
            set
            {
                // The value is stored as its string form in Text, which is evaluated as an
                // expression when Calculated is true.
                Text = value.ToString();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines whether to hide duplicate fields.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue(false)]
        public bool HideDuplicates
        {
            get
            {
                return _hideDuplicates;
            }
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
        /// Defines how to calculate a running sum.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue(RunningSumEnum.NoRunningSum)]
        public RunningSumEnum RunningSum
        {
            get
            {
                return _runningSum;
            }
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
        /// Gets or sets the distance between the left edge of the parent section and the left edge of the field. 
        /// </summary>
        [C1Category("Layout")]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        [DefaultValue(0.0)]
        public double Left
        {
            get
            {
                return _left;
            }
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
        /// Gets or sets the distance between the top edge of the parent section and the top edge of the field. 
        /// </summary>
        [C1Category("Layout")]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        [DefaultValue(0.0)]
        public double Top
        {
            get
            {
                return _top;
            }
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
        /// Gets or sets the width of the field; in twips.
        /// </summary>
        [C1Category("Layout")]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        [DefaultValue(0.0)]
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width == value)
                    return;
                // WrapMode: fields should be visible when the width is zero.
                // Renderer should add one pixel to the width.
                _width = Math.Max(0, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the height of the field; in twips.
        /// </summary>
        [C1Category("Layout")]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        [DefaultValue(0.0)]
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                if (_height == value)
                    return;
                _height = Math.Max(0, value);
                // The render height is reset to the new design height, so an earlier grow or
                // shrink result no longer applies.
                _heightCG = _height;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines whether to force a page break before or after the <see cref="C1.TalleRen.Field"/>.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(ForcePageBreakEnum.None)]
        public ForcePageBreakEnum ForcePageBreak
        {
            get
            {
                return _forcePageBreak;
            }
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
        /// Determines whether to allow a sunreport or a field to grow.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(false)]
        public bool CanGrow
        {
            get
            {
                return _canGrow;
            }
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
        /// Determines whether to allow a subreport or a field to shrink.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(false)]
        public bool CanShrink
        {
            get
            {
                return _canShrink;
            }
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
        /// Determines whether to render the <see cref="C1.TalleRen.Field"/> on the same page as the header that is printed at the top of the report section.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(false)]
        public bool KeepTogether
        {
            get
            {
                return _keepTogether;
            }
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
        /// Defines behavior of a <see cref="C1.TalleRen.Field"/> when <see cref="CanGrow"/> and <see cref="CanShrink"/> properties are true.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(AnchorEnum.Top)]
        public AnchorEnum Anchor
        {
            get
            {
                return _anchor;
            }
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
        /// Defines the ordering of a <see cref="C1.TalleRen.Field"/> relative to other fields in report; 
        /// the higher the value of ZOrder the closer to the front a <see cref="C1.TalleRen.Field"/> is displayed.
        /// The Field with the highest ZOrder appears in front of other fields and the Field with the lowest ZOrder appears at the back.
        /// </summary>
        [DefaultValue(0)]
        [Browsable(false)]
        public int ZOrder
        {
            get
            {
                return _zOrder;
            }
            set
            {
                if (_zOrder != value)
                {
                    _zOrder = value;
                    OnPropertyChanged();
                    if (_ownerReport != null)
                    {
                        // The owner re-sorts its fields after each change; without an owner only
                        // the value is stored.
                        _ownerReport.SortFields(false);
                    }
                }
            }
        }

        /// <summary>
        /// Gets actual measured top location considering other field with can grow\can shrink properties in the section.
        /// </summary>
        [DefaultValue(0.0)]
        [Browsable(false)]
        public double RenderTop
        {
            get
            {
                return _topCG;
            }
        }

        /// <summary>
        /// Gets actual measured height considering can grow/can shrink properties.
        /// </summary>
        [DefaultValue(0.0)]
        [Browsable(false)]
        public double RenderHeight
        {
            get
            {
                return _heightCG;
            }
        }

        /// <summary>
        /// Gets or sets the bounding rectangle of the Field; in twips.
        /// </summary>
        [C1Category("Layout")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ComVisible(false)]
        public RectangleF Bounds
        {
            get
            {
                return new RectangleF((float)Left, (float)Top, (float)Width, (float)Height);
            }
            set
            {
                // Each part goes through its own setter, so one assignment can raise up to four
                // change notifications and clamps negative sizes to zero.
                Left = value.X;
                Top = value.Y;
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// Gets or sets the size of the Field; in twips.
        /// </summary>
        [C1Category("Layout")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SizeF Size
        {
            get
            {
                return new SizeF((float)Width, (float)Height);
            }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// Gets or sets the coordinates of the upper-left corner of the <see cref="C1.TalleRen.Field"/>; in twips.
        /// </summary>
        [C1Category("Layout")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PointF Location
        {
            get
            {
                return new PointF((float)Left, (float)Top);
            }
            set
            {
                Left = value.X;
                Top = value.Y;
            }
        }

        /// <summary>
        /// Determines whether the text should be displayed from right to left (applies to text fields only).
        /// </summary>
        [C1Category("Appearance")]
        [TypeConverter("C1.TalleRen.Design.RightToLeftConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        public bool? RightToLeft
        {
            get
            {
                return _rightToLeft;
            }
            set
            {
                // The comparison is on nullable values, so switching between null and an explicit
                // false counts as a change.
                var old = _rightToLeft;
                if (old == value)
                    return;
                _rightToLeft = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the real value of the RightToLeft property.
        /// </summary>
        [Browsable(false)]
        public bool ActualRightToLeft
        {
            get
            {
                // Resolution order: the explicit field value, then the owner report's resolved
                // value, then the report class default.
                if (_rightToLeft.HasValue) return _rightToLeft.Value;
                if (_ownerReport != null) return _ownerReport.ActualRightToLeft;
                return TalleRen.DefaultRightToLeft;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Font"/> for the <see cref="System.Windows.Forms.Control.Text"/> of the object.
        /// </summary>
        [C1Category("Appearance")]
        public FontHolder Font
        {
            get
            {
                // The owner report's font is copied lazily into a holder owned by this field.
                // Without an owner, the getter returns null until a font is assigned.
                if (_font == null && _ownerReport != null)
                {
                    _font = new FontHolder(this, _ownerReport.Font._font);
                }
                return _font;
            }
            set
            {
                // A new holder wrapping the given font is always created, so the field never
                // shares a holder with another owner. Null resets to the report font, or keeps the
                // old holder when there is no owner.
                if (value != null)
                {
                    _font = new FontHolder(this, value._font);
                }
                else if (_ownerReport != null)
                {
                    _font = new FontHolder(this, _ownerReport.Font._font);
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the background color for the field.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(typeof(System.Windows.Media.Color), "Transparent")]
        public System.Windows.Media.Color BackColor
        {
            get
            {
                return _backColor;
            }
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
        /// Gets or sets the foreground color of the object.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(typeof(System.Windows.Media.Color), "Black")]
        public System.Windows.Media.Color ForeColor
        {
            get
            {
                return _foreColor;
            }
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
        /// Gets or sets the display format of a field's Text content.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(null)]
        [TypeConverter("C1.TalleRen.Design.FormatConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        public string Format
        {
            get
            {
                return _format;
            }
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
        /// Gets or sets the alignment of the field's Text content within the field.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(FieldAlignEnum.General)]
        [Editor("C1.TalleRen.Design.TextAlignEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        public FieldAlignEnum Align
        {
            get
            {
                return _align;
            }
            set
            {
                if (_align != value)
                {
                    _align = value;
                    OnPropertyChanged();
                }
            }
        }

        //**********************************************************
        /// <summary>
        /// Determines whether to wrap the field's Text content.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            get
            {
                return _wordWrap;
            }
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
        /// Same as <see cref="TextAngle"/> that uses indented values. 
        /// This property is obsolete, please use <see cref="TextAngle"/> instead.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(TextDirectionEnum.Normal)]
        [Obsolete("Use TextAngle instead.")]
        public TextDirectionEnum TextDirection
        {
            get
            {
                // Only angles of exactly 90 and 270 map to Up and Down; any other angle, such as
                // 45, reads as Normal.
                if (_textAngle == 90)
                    return TextDirectionEnum.Up;
                if (_textAngle == 270)
                    return TextDirectionEnum.Down;
                return TextDirectionEnum.Normal;
            }
            set
            {
                // The setter writes through TextAngle, so change notification happens there.
                switch (value)
                {
                    case TextDirectionEnum.Up:
                        TextAngle = 90f;
                        break;
                    case TextDirectionEnum.Down:
                        TextAngle = 270f;
                        break;
                    default:
                        TextAngle = 0f;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the angle in degrees (clockwise) to which the text is rotated. This property has effect only if current output
        /// is EMF, HTML, RTF or on screen (print preview).
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(0f)]
        public float TextAngle
        {
            get
            {
                return _textAngle;
            }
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
        /// Gets or sets the distance between lines of text, in percentages. Default is 100 percent.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(c_DefLineSpacing)]
        public double LineSpacing
        {
            get
            {
                return _lineSpacing;
            }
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
        /// Gets or sets the left internal margin of a <see cref="C1.TalleRen.Field"/>; in twips.
        /// </summary>
        [C1Category("Layout")]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        [DefaultValue(0.0)]
        public double MarginLeft
        {
            get
            {
                return _marginLeft;
            }
            set
            {
                // Negative values throw an ArgumentException before any comparison, as in the
                // other three margin setters; zero is allowed.
                if (value < 0)
                {
                    throw new ArgumentException(Strings.TalleRenStrings.MarginsCannotBeNegative);
                }
                if (_marginLeft != value)
                {
                    _marginLeft = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the top internal margin of a <see cref="C1.TalleRen.Field"/>; in twips.
        /// </summary>
        [C1Category("Layout")]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        [DefaultValue(0.0)]
        public double MarginTop
        {
            get
            {
                return _marginTop;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(Strings.TalleRenStrings.MarginsCannotBeNegative);
                }
                if (_marginTop != value)
                {
                    _marginTop = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the right internal margin of a <see cref="C1.TalleRen.Field"/>; in twips.
        /// </summary>
        [C1Category("Layout")]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        [DefaultValue(0.0)]
        public double MarginRight
        {
            get
            {
                return _marginRight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(Strings.TalleRenStrings.MarginsCannotBeNegative);
                }
                if (_marginRight != value)
                {
                    _marginRight = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the bottom internal margin of a <see cref="C1.TalleRen.Field"/>; in twips.
        /// </summary>
        [C1Category("Layout")]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        [DefaultValue(0.0)]
        public double MarginBottom
        {
            get
            {
                return _marginBottom;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(Strings.TalleRenStrings.MarginsCannotBeNegative);
                }
                if (_marginBottom != value)
                {
                    _marginBottom = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the style associated with the border of the field.
        /// </summary>
        [C1Category("Border")]
        [DefaultValue(BorderStyleEnum.Transparent)]
        public BorderStyleEnum BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the field's border or line; in twips. Negative values are interpreted as zero.
        /// </summary>
        [C1Category("Border")]
        [C1Description("TalleRen.Field.LineWidth", "The width of the field's border or line, in twips.")]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        [DefaultValue(0.0)]
        public double LineWidth
        {
            get
            {
                return _lineWidth;
            }
            set
            {
                if (_lineWidth == value)
                    return;
                // The clamp comes after the equality check, so any negative value ends up stored
                // as zero.
                if (value < 0)
                    value = 0;
                _lineWidth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [C1Category("Border")]
        [DefaultValue(typeof(System.Windows.Media.Color), "Black")]
        public System.Windows.Media.Color BorderColor
        {
            get
            {
                return _borderColor;
            }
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
        /// Same as <see cref="ShapeType"/>. Please use <see cref="ShapeType"/> instead.
        /// </summary>
        [C1Category("Border")]
        [DefaultValue(LineSlantEnum.NoLine)]
        [Obsolete("Use ShapeType, Shape properties instead")]
        public LineSlantEnum LineSlant
        {
            get
            {
                // Without a LineShape, the slant reads as NoLine.
                LineShape l = _shape as LineShape;
                if (l == null)
                {
                    return LineSlantEnum.NoLine;
                }
                return l.LineSlant;
            }
            set
            {
               
                // Setting a slant when the shape is not a LineShape replaces any other shape with
                // a new LineShape, even when the value is NoLine.
                LineShape l = _shape as LineShape;
                if (l == null || l.LineSlant != value)
                {
                    if (l == null)
                    {
                        l = new LineShape(this);
                        _shape = l;
                    }
                    l.LineSlant = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the picture to be rendered within field. Takes <see cref="Image"/> or string values.
        /// </summary>
        [C1Category("Image")]
        [DefaultValue(null)]
        [Editor("C1.TalleRen.Design.PictureHolderEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        public object Picture
        {
            get
            {
                return _pic;
            }
            set
            {
                // Every assignment wraps the value in a new PictureHolder, including null; the
                // getter returns that holder, not the value assigned.
                _pic = new PictureHolder(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines the picture alignment.
        /// </summary>
        [C1Category("Image")]
        [DefaultValue(PictureAlignEnum.LeftTop)]
        [Editor("C1.TalleRen.Design.PictureAlignEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        public PictureAlignEnum PictureAlign
        {
            get
            {
                return _picAlign;
            }
            set
            {
                if (_picAlign == value)
                    return;

                // Scaling members are split out. Stretch, Zoom, Tile and Clip set PictureScale and
                // reset the alignment to LeftTop; positional members are stored directly. Example:
                // assigning Zoom leaves PictureAlign at LeftTop and PictureScale at Scale.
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
        /// Gets or sets a value indicating how a picture is scaled.
        /// </summary>
        [C1Category("Image")]
        [DefaultValue(PictureScaleEnum.Clip)]
        public PictureScaleEnum PictureScale
        {
            get
            {
                return _picScale;
            }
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
        /// Gets or sets a value that specifies whether the field's Text content appears as a checkbox.
        /// </summary>
        [C1Category("Special")]
        [DefaultValue(CheckBoxEnum.NoCheckBox)]
        public CheckBoxEnum CheckBox
        {
            get
            {
                return _checkBox;
            }
            set
            {
                if (_checkBox == value)
                    return;

                // The previous state is captured so that CheckFont can switch to WingDings when a
                // checkbox is turned on and back to the report font name when it is turned off.
                bool wasCheck = _checkBox != CheckBoxEnum.NoCheckBox;

                _checkBox = value;

                CheckFont(wasCheck);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the field's Text content appears in RTF format.
        /// </summary>
        [C1Category("Special")]
        [DefaultValue(false)]
        public bool RTF
        {
            get
            {
                return _rtf;
            }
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
        /// Determines whether the report field appears as a bar code.
        /// </summary>
        [C1Category("Special")]
        [DefaultValue(BarCodeEnum.None)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter("C1.TalleRen.Design.SortedEnumConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        public BarCodeEnum BarCode
        {
            get
            {
                return _barCode;
            }
            set
            {
                if (_barCode == value)
                    return;
                _barCode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a hyperlink of the report field.
        /// </summary>
        [C1Category("Special")]
        [DefaultValue("")]
        public string LinkTarget
        {
            get
            {
                return _linkTarget;
            }
            set
            {
                if (_linkTarget != value)
                {
                    _linkTarget = value;
                    // The target is an expression, so changing it marks the field dirty, and the
                    // next LinkValue read or render re-evaluates it.
                    _isDirty = true;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the subreport that is to be printed upone being rendered.
        /// </summary>
        [C1Category("Special")]
        [DefaultValue(null)]
        [TypeConverter("C1.TalleRen.Design.SubreportFieldConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        public TalleRen Subreport
        {
            get
            {
                return _subreport;
            }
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
        /// Gets or sets a value that specifies value of the field's hyperlink.
        /// </summary>
        [Browsable(false)]
        public string LinkValue
        {
            get
            {
                // Reading it triggers Calculate when the field is dirty, which also re-evaluates
                // the value and any bound picture.
                if (_isDirty) Calculate();
                return _linkValue;
            }
        }

        /// <summary>
        /// (Obsolete) Determines whether the background of the <see cref="C1.TalleRen.Field"/> is transparent or opaque. 
        /// Use the <see cref="BackColor"/> property to achieve similar results.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(BackStyleEnum.Transparent)]
        [Obsolete("This property is obsolete. Set the BackColor property to Color.Transparent instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BackStyleEnum BackStyle
        {
            get
            {
                // Derived from BackColor: any color that is not transparent reads as Opaque.
                if (!Utils.IsColorTransparent(BackColor))
                    return BackStyleEnum.Opaque;
                return BackStyleEnum.Transparent;
            }
            set
            {
                switch (value)
                {
                    case BackStyleEnum.Transparent:
                        BackColor = Utils.TransparentColor;
                        break;
                    case BackStyleEnum.Opaque:
                        // Opaque only replaces a transparent color, with white; an existing color
                        // is kept.
                        if (Utils.IsColorTransparent(BackColor))
                            BackColor = Utils.WhiteColor;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the report in design time can modify the field's properties.
        /// If this property is set to true the field cannot be changed (using the interface or the code).
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }
        #endregion

        //---------------------------------------------------------------------------
        #region Internal methods

        internal bool HasCustomFont
        {
            get
            {
                // Compares the string forms of the field and report fonts. Whenever the field
                // holds its own font, the owner report must exist.
                return _font != null && _font.ToString() != _ownerReport.Font.ToString();
            }
        }

        // Clean up render cache
        internal void Cleanup()
        {
            // Drops the cached lengths exposed through ILengthCacheProvider.
            _lengthCache = null;
        }
        /// <summary>
        /// Refreshes runtime values through the owner's script engine. It evaluates the link value,
        /// then reloads the bound picture, then sets the field value, which is the raw text unless
        /// the field is calculated, has text and has an owner. A running sum then adds _lastValue,
        /// starting from 0, in the current culture; if conversion fails, the value is kept
        /// unsummed.
        /// </summary>
        internal void Calculate()
        {
            _isDirty = false; // quit recurtion
            if (!string.IsNullOrEmpty(_linkTarget))
            {
                // The raw target is kept when the evaluation result is not a string.
                _linkValue = _linkTarget;   // 110762
                object res = _ownerReport._script.Evaluate(_linkTarget);
                if (res is string)
                {
                    _linkValue = (string)res;
                }
            }
            // A picture bound by field name is reloaded from the evaluated result on every
            // calculation.
            if (_pic != null && !string.IsNullOrEmpty(_pic.FieldName))
            {
                object res = _ownerReport._script.Evaluate(_pic.FieldName);
                _pic.Load(res);
            }

            // A field without an owner report keeps its raw text even when it is calculated.
            _value = (!_calculated || _text == null || _text.Length == 0 || _ownerReport == null) ?
                _text :
                _ownerReport._script.Evaluate(_expr);

            // running sum
            if (_runningSum != RunningSumEnum.NoRunningSum)
            {
                try
                {
                    CultureInfo ci = CultureInfo.CurrentCulture;
                    if (_lastValue == null)
                    {
                        _lastValue = (double)0;
                    }
                    // Example: a value "12.5" with a last value of 30 gives 42.5 in a culture that
                    // uses a dot as the decimal separator.
                    _value = Convert.ToDouble(_value, ci) + Convert.ToDouble(_lastValue, ci);
                }
                catch
                {
                    // just to make sure nothing breaks...
                }
            }
            _isDirty = false;
        }
        /// <summary>
        /// Keeps the font in step with the checkbox setting, comparing names case-insensitively.
        /// Any checkbox style forces WingDings. Turning a checkbox off while the font is WingDings
        /// restores the report font's name, and only the name, not the size or style.
        /// </summary>
        internal void CheckFont(bool wasCheck)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            bool parentWasWingdings = string.Compare(Font.Name, "WingDings", true, ci) == 0;
            
            if (_checkBox != CheckBoxEnum.NoCheckBox)
            {
                if (!parentWasWingdings)
                    Font.Name = "WingDings";
            }
            else if (wasCheck && parentWasWingdings)
            {
                // don't wish to change font unless really necessary
                string name = _ownerReport.Font.Name;
                if (string.Compare(Font.Name, name, true, ci) != 0)
                    Font.Name = name;
            }
        }
        /// <summary>
        /// Derives _expr from _text and clears the previous value used by running sums and
        /// duplicate hiding. Plain or empty text becomes both the expression and the value.
        /// Calculated text is trimmed, loses a leading '=' and has count(*) rewritten, and its
        /// value is left to Calculate through the dirty flag. Example: " = Count( * ) " becomes
        /// "count(1 )".
        /// </summary>
        internal void UpdateExpression()
        {
            // 110823
            _lastValue = null;

            if (!_calculated || _text == null || _text.Length == 0)
            {
                _expr = _text;
                _value = _text;
            }
            else
            {
                _expr = _text.Trim();
                if (_expr.Length > 0 && _expr[0] == '=')
                {
                    _expr = _expr.Substring(1).Trim();
                }

                // count(*) -> count(1)
                if (_expr.IndexOf('*') > -1 && _expr.ToLower().IndexOf("count") > -1)
                {
                    // The replacement always writes a lowercase "count(1", keeping whatever
                    // followed the star.
                    _expr = Regex.Replace(_expr, @"count\s*\(\s*\*", "count(1", RegexOptions.IgnoreCase);
                }

                // field value will be calculated later
                _isDirty = true;
            }
        }

        /// <summary>
        /// Finds the smallest vertical gap to a field above this one in the same section, meaning a
        /// field whose design bottom is at or above this field's design top. With useCG, the gap
        /// uses render positions and heights, and an invisible field counts as zero height;
        /// otherwise design positions are used. Invisible fields are skipped when the compatibility
        /// option says so. The result is 0 with no owner or no such field. Example: fields ending
        /// at 500 and 800 above a field at 1000 give 200.
        /// </summary>
        internal double GetGrowShrinkSpacing(bool useCG)
        {
            if (_ownerReport == null)
                return 0;

            bool F = false;
            double fResult = 0;

            // In TalleRen grow/shrink mode only fields above that overlap horizontally count. In
            // the other mode every field above in the section counts.
            bool xAlign = (_ownerReport.GrowShrinkMode == GrowShrinkModeEnum.TalleRen);
            for (int i = 0; i < _ownerReport._fields.Count; i++)
            {
                Field fld = (Field)_ownerReport._fields[i];

                if (fld._section == _section && (!Object.ReferenceEquals(fld, this)) && fld._top + fld._height <= _top)
                {
                    // 112111
                    if (!_ownerReport.CompatibilityOptions.IgnoreInvisibleFieldsInGrowShrinkSections || fld.Visible)
                    {
                        // The fields overlap when the other field's right edge lies past this
                        // field's left and its left edge lies before this field's right; fields
                        // whose edges only touch do not count.
                        if (!xAlign || (fld._left + fld._width > _left && fld._left < _left + _width))
                        {
                            // 110920
                            double oldHeight = fld._visible ? fld._heightCG : 0;

                            // 113143
                            double spacing = useCG ? _topCG - (fld._topCG + oldHeight) : _top - (fld._top + fld._height);

                            if (!F || spacing < fResult)
                            {
                                fResult = spacing;
                                F = true;
                            }
                        }
                    }
                }
            }
            return fResult;
        }
        /// <summary>
        /// Returns the height the field occupies after grow and shrink. Fixed fields keep the
        /// design height, and hidden shrinkable fields take 0. A duplicate hidden by HideDuplicates
        /// takes 0 when shrinkable and the design height otherwise. Subreports use the height
        /// recorded by RenderAsSubreport. Other fields are measured with Render, and the result is
        /// used only in the allowed direction. Example: a CanGrow-only field of design height 300
        /// returns 450 when 450 is measured and 300 when 200 is measured.
        /// </summary>
        internal double GetHeightCG()
        {
            if (!_canGrow && !_canShrink)
            {
                return _height;
            }

            // _heightCG field should be calculated only in the Layout.GetBestJustification procedure where new page
            // break(s) isn't inserted.
            //
            // 110909
            if (!_visible && _canShrink)
                return 0;

            // 110815
            if (_hideDuplicates && _lastValue != null && _value != null && _lastValue.ToString() == _value.ToString())
            {
                if (!_canShrink)
                {
                    return _height;
                }
                return 0;
            }

            // 16 Aug 2007: Subreports already request heights
            if (_heightSR > 0)
            {
                return _heightSR;
            }

            // A null layout makes Render fetch the owner report's layout; measure mode returns a
            // content size without placing anything.
            double result = this.Render(null, 0, 0, true);
            if (_canShrink && result < _height)
            {
                return result;
            }
            if (_canGrow && result > _height)
            {
                return result;
            }
            return _height;
        }
        /// <summary>
        /// Decides before rendering whether a new page is needed for section offset y, and if so
        /// calls NewPage with the combined flags and returns true. A pending page break, with the
        /// 512 bit masked off, or the field's own Before flag forces the break. Otherwise a
        /// kept-together field breaks when it does not start at the page top and would run past the
        /// space left. A field is kept together explicitly, or because it shows a picture, bar code
        /// or checkbox.
        /// </summary>
        internal bool HandlePageBreakBefore(double y)
        {
            if (_ownerReport == null)
            {
                return false;
            }
            Layout layout = _ownerReport.GetLayout();
            // The 512 bit added by HandlePageBreakAfter is cleared from the pending flags before
            // they are combined.
            int pb = layout._pendingPageBreak & ~512; /* to keep the bit turned off in the final result */
            if ((_forcePageBreak & ForcePageBreakEnum.Before) != 0)
            {
                pb |= (int)_forcePageBreak;
            }
            if (pb == 0)
            {
                // Process KeepTogether and must keep together results of previous renderings
                bool keepTogether = (_mustKeepTogether || _keepTogether);
                if (_pic != null && _pic.Image != null)
                {
                    keepTogether = true;
                }
                if (_barCode != BarCodeEnum.None)
                {
                    keepTogether = true;
                }
                if (_checkBox != CheckBoxEnum.NoCheckBox)
                {
                    keepTogether = true;
                }

                // do page break if field cannot fit the available space
                if (keepTogether && (y + _topCG > layout._pageTop))
                {
                    // The page bottom is the current position plus the space left on the page.
                    double spaceLeft = layout._currY + layout.GetSpaceLeft();
                    if (y + _topCG + _heightCG > spaceLeft)
                    {
                        // The unused space is added to the section remainder. Example: a page
                        // bottom of 10000, y of 8000 and Top of 1500 add 500.
                        _ownerReport.Sections[_section]._remainder += spaceLeft - y - Top;
                        pb |= (int)ForcePageBreakEnum.Before;
                    }
                }
            }
            if (pb != 0)
            {
                layout.NewPage(pb);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Requests a new page after the field when its flags include After, adding the 512 bit
        /// that HandlePageBreakBefore strips from pending breaks.
        /// </summary>
        internal void HandlePageBreakAfter()
        {
            if (_ownerReport == null)
            {
                return;
            }
            Layout layout = _ownerReport.GetLayout();

            if ((_forcePageBreak & ForcePageBreakEnum.After) != 0)
            {
                layout.NewPage((int)_forcePageBreak | 512);
            }
        }

        /// <summary>
        /// Rendering line width in twips: the set width, but never thinner than one pixel at the
        /// document's creation DPI. Example: at 96 DPI one pixel is 15 twips, so any width from 0
        /// to 15 renders as 15.
        /// </summary>
        private double GetLineWidthTw(Layout layout)
        {
            return Math.Max(_lineWidth, Utils.ConvertUnits(1, UnitTypeEnum.Pixel,
                 UnitTypeEnum.Twip, layout._doc.CreationDpi, 0F));
        }
        /// <summary>
        /// Copies the margins and border settings into the style properties and onto the fragment.
        /// Padding is always set, and border offsets only when the border is not transparent, so a
        /// transparent border leaves the fragment's borders unset.
        /// </summary>
        private void FillPaddingBorder(double borderWidthTw, RenderFragment rf, out Layout.PaddingBorderProps paddingBorder)
        {
            paddingBorder = new Layout.PaddingBorderProps();

            double marginLeft, marginTop, marginRight, marginBottom;
            marginLeft = _marginLeft;
            marginTop = _marginTop;
            marginRight = _marginRight;
            marginBottom = _marginBottom;
            paddingBorder.PaddingLeft = marginLeft;
            paddingBorder.PaddingTop = marginTop;
            paddingBorder.PaddingRight = marginRight;
            paddingBorder.PaddingBottom = marginBottom;
            paddingBorder.BorderColor = _borderColor;
            paddingBorder.BorderStyle = _borderStyle;
            paddingBorder.BorderWidthTw = borderWidthTw;
            if (_borderStyle != BorderStyleEnum.Transparent)
            {
                rf.Borders = new OffsetsD(borderWidthTw);
            }
            rf.Padding = new OffsetsD(marginLeft, marginTop, marginRight, marginBottom);
        }
        /// <summary>
        /// Places the field's shape. An export filter first receives the field with empty text, and
        /// a filter that does not use images ends the work there. Otherwise the shape builds its
        /// own render object, whose fragment gets the margins as padding, and the line and back
        /// colors go into the style cache before RenderDirect.
        /// </summary>
        private void RenderShape(ExportFilter export, Layout layout, Preview.RectangleD bounds, double lineWidthTw)
        {
            // Content placed outside page header and footer rendering marks the current column as
            // used; the bar code, image and text paths do the same.
            if (!layout._isRenderingPageHdrFtr)
            {
                // 113648
                layout._curColumnEmpty = false;
            }

            if (export != null)
            {
                export.RenderField(this, Utils.Round(bounds), string.Empty);
                if (!export.UsesImages())
                {
                    return;
                }
            }

            RenderShapeBase rb = _shape.Render(layout, bounds, lineWidthTw);
            RenderShapeFragment rf = (RenderShapeFragment)rb.InternalBuildFragment();
            rf.Padding = new OffsetsD(_marginLeft, _marginTop, _marginRight, _marginBottom);

            Layout.ShapeStyleProps ss;
            ss = new Layout.ShapeStyleProps();
            ss.LineColor = _borderColor;
            ss.LineStyle = _borderStyle;
            ss.LineWidthTw = lineWidthTw;
            ss.BackColor = _backColor;

            layout._styleCache.SetStyle(rb, this, ss);

            layout.RenderDirect(this, rb, rf, bounds);
        }
        /// <summary>
        /// Export filters that do not use images get a bitmap from GetBarCodeImage, which may be
        /// null for an empty area, and no preview object is built. Otherwise the bar code object
        /// never splits vertically. It gets a hyperlink when a link value exists, and its style
        /// carries padding, border, colors, alignment, scale, rotation and font.
        /// </summary>
        private void RenderBarCode(ExportFilter export, Layout layout, Preview.RectangleD bounds, string text, double lineWidthTw)
        {
            if (!layout._isRenderingPageHdrFtr)
            {
                // 113648
                layout._curColumnEmpty = false;
            }

            // The temporary screen graphics only supplies the DPI for rasterizing.
            if (export != null && !export.UsesImages())
            {
                using (GraphicsHolder gh = GraphicsHolder.FromScreen())
                {
                    Image iexp = GetBarCodeImage(text, Utils.Round(bounds), gh.Graphics, layout._ownerReport.EmfType);
                    export.RenderField(this, Utils.Round(bounds), text, iexp);
                }
                return;
            }

            RenderBarCode rbc = new RenderBarCode(layout._doc);
            rbc.SplitVertBehavior = Preview.SplitBehaviorEnum.Never;
            // With PictureScale set to Hide, the bar code text is left unset.
            if (_picScale != PictureScaleEnum.Hide)
            {
                rbc.Text = text;
            }
            rbc.BarCodeType = BarCode;
            if (!string.IsNullOrEmpty(_linkValue))
            {
                rbc.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));
            }
            RenderBarCodeFragment rf = (RenderBarCodeFragment)rbc.InternalBuildFragment();
            Layout.BarCodeStyleProps sp;
            sp = new Layout.BarCodeStyleProps();
            FillPaddingBorder(lineWidthTw, rf, out sp.PaddingBorder);
            sp.ForeColor = _foreColor;
            sp.BackColor = _backColor;
            sp.PictureAlign = _picAlign;
            sp.PictureScale = _picScale;
            sp.RotationAngle = _textAngle;
            sp.Font = _font.Font;
            layout._styleCache.SetStyle(rbc, this, sp);

            layout.RenderDirect(this, rbc, rf, bounds);
        }
        /// <summary>
        /// Places a picture. An export filter receives the field with the image and ends the work
        /// there unless it uses images. The preview object never splits, leaves its image unset
        /// when the scale is Hide, and carries the link plus padding, border, back color, alignment
        /// and scale.
        /// </summary>
        private void RenderImage(ExportFilter export, Layout layout, Preview.RectangleD bounds, Image img, double lineWidthTw)
        {
            if (!layout._isRenderingPageHdrFtr)
            {
                // 113648
                layout._curColumnEmpty = false;
            }

            // Export always gets the image first; only filters that also use images go on to the
            // preview object.
            if (export != null)
            {
                if (export != null)
                {
                    export.RenderField(this, Utils.Round(bounds), string.Empty, img);
                }
                if (!export.UsesImages())
                {
                    return;
                }
            }

            RenderImage ri = new RenderImage(layout._doc);
            ri.SplitVertBehavior = Preview.SplitBehaviorEnum.Never;
            ri.SplitHorzBehavior = Preview.SplitBehaviorEnum.Never;
            if (_picScale != PictureScaleEnum.Hide)
            {
                ri.Image = img;
            }
            if (!string.IsNullOrEmpty(_linkValue))
            {
                ri.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));
            }
            RenderImageFragment rf = (RenderImageFragment)ri.InternalBuildFragment();
            Layout.ImageStyleProps sp;
            sp = new Layout.ImageStyleProps();
            FillPaddingBorder(lineWidthTw, rf, out sp.PaddingBorder);
            sp.BackColor = _backColor;
            sp.PictureAlign = _picAlign;
            sp.PictureScale = _picScale;
            layout._styleCache.SetStyle(ri, this, sp);

            layout.RenderDirect(this, ri, rf, bounds);
        }
        /// <summary>
        /// Places text, or the slice of it that starts at firstCharIndex and has length characters,
        /// where -1 means the rest. Export filters receive the visible substring. For preview, RTF
        /// becomes a RenderRichText with the markup from GetRtf, and plain text becomes a
        /// RenderText or RenderVerticalText; the slice is set on the fragment and the style is
        /// filled from the field. The object never splits, and a link value adds a hyperlink.
        /// </summary>
        private void RenderText(ExportFilter export, Layout layout, Preview.RectangleD bounds, string str, bool rtf,
            double lineWidthTw, int firstCharIndex, int length)
        {
            if (!layout._isRenderingPageHdrFtr)
            {
                // 113648
                layout._curColumnEmpty = false;
            }

            // render text to the export
            if (export != null)
            {
                // A negative start index sends no text to the export.
                if (firstCharIndex > -1)
                {
                    string visStr;
                    // A length that reaches past the end falls back to the rest of the string.
                    // Example: with 10 characters, start 6 and length 8, characters 6 to 9 are
                    // exported.
                    if (length >= 0 && firstCharIndex+length <= str.Length)
                    {
                        visStr = str.Substring(firstCharIndex, length);
                    }
                    else
                    {
                        visStr = str.Substring(firstCharIndex);
                    }
                    export.RenderField(this, Utils.Round(bounds), visStr);
                }

                if (!export.UsesImages())
                {
                    return;
                }
            }
            RenderObject ro;
            RenderFragment f;
            // Plain text passed with the RTF flag is wrapped into RTF by GetRtf, so both cases
            // reach RenderRichText as markup.
            if (rtf)
            {
                ro = new RenderRichText(layout._doc);
                ((RenderRichText)ro).DetectUrls = true;
                ((RenderRichText)ro).Rtf = GetRtf(str);
                f = ro.InternalBuildFragment();
                ((RenderRichTextFragment)f).FirstCharIndex = firstCharIndex;
                ((RenderRichTextFragment)f).Length = length;

                Layout.RtfStyleProps sp;
                sp = new Layout.RtfStyleProps();
                FillPaddingBorder(lineWidthTw, f, out sp.PaddingBorder);
                sp.BackColor = _backColor;
                layout._styleCache.SetStyle(ro, this, sp);
            }
            else
            {
                bool vert;
                Layout.TextStyleProps sp;
                sp = new Layout.TextStyleProps() ;
                C1TextBase.LinesDirectionEnum direction;
                TalleRenUtils.GetTextProps(_align, _textAngle, str, out sp.HorzAlign, out sp.VertAlign,
                    out vert, out sp.RotationAngle, out direction);
                // The vertical flag from GetTextProps selects the vertical-text object; both are
                // handled as RenderText afterwards.
                if (vert)
                {
                    ro = new RenderVerticalText(layout._doc);
                }
                else 
                {
                    ro = new RenderText(layout._doc);
                }
                ((RenderText)ro).Text = str;
                f = ro.InternalBuildFragment();
                ((RenderTextFragment)f).FirstCharIndex = firstCharIndex;
                ((RenderTextFragment)f).Length = length;
                ((RenderTextFragment)f).IsLinesVertical = TextUtils.ResolveLinesDirection(sp.RotationAngle, vert, false, bounds.Width, false, bounds.Height);
                FillPaddingBorder(lineWidthTw, f, out sp.PaddingBorder);
                sp.BackColor = _backColor;
                sp.WordWrap = _wordWrap;
                sp.Font = _font.Font;
                sp.TextColor = _foreColor;
                sp.LineSpacing = _lineSpacing;
                sp.RightToLeft = ActualRightToLeft;
                layout._styleCache.SetStyle(ro, this, sp);
            }
            // Splitting is disabled in both directions, because page splitting is done by
            // RenderMultiPageTextInternal with explicit slices.
            ro.SplitVertBehavior = Preview.SplitBehaviorEnum.Never;
            ro.SplitHorzBehavior = Preview.SplitBehaviorEnum.Never;
            if (!string.IsNullOrEmpty(_linkValue))
            {
                // When the report does not colorize hyperlinks, the normal, hover and visited link
                // styles all take the text's own back color, text color and underline, so links
                // look like the surrounding text.
                if (!ParentReport.ColorizeHyperlinks)
                {
                    FenleVel.C1HyperlinkTextAttrs regAttrs = new FenleVel.C1HyperlinkTextAttrs(
                                                                ro.Style.GetBackColor(null),
                                                                ro.Style.GetTextColor(null),
                                                                ro.Style.GetFontUnderline(null));
                    ro.Style.VisitedHyperlinkAttrs = regAttrs;
                    ro.Style.HoverHyperlinkAttrs = regAttrs;
                    ro.Style.HyperlinkAttrs = regAttrs;
                }
                ro.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));
            }
            layout.RenderDirect(this, ro, f, bounds);
        }
        #endregion

        //---------------------------------------------------------------------------
        #region Render Impl - interface

        internal void Render(Layout layout, double x, double y)
        {
            Render(layout, x, y, false);
        }

        /// <summary>
        /// A shape is drawn only with a border style other than Transparent, a shape type other
        /// than None and, for line shapes, a slant other than NoLine. Otherwise the field renders
        /// its content normally.
        /// </summary>
        internal bool IsRenderAsShape()
        {
            if (BorderStyle == BorderStyleEnum.Transparent)
            {
                return false;   // border isn't required for shapes, however we can't render shape correctry without border
            }
            if (ShapeType == ShapeType.None)
            {
                return false;
            }
            LineShape ls = _shape as LineShape;
            if (ls != null && ls.LineSlant == LineSlantEnum.NoLine)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Main render entry. It returns the height used in twips, or the content size in measure
        /// mode. Subreports are handled first, and a field that would cross the bottom of an
        /// enclosing subreport area cancels that subreport. The value is then calculated, a picture
        /// wins over text, and a hidden duplicate returns 0. Checkbox values become their strings,
        /// GetRenderContent may override the content, and measure mode stops there. Text with the
        /// pages marker is deferred as an overlay; everything else goes to the shape, bar code,
        /// image or text output.
        /// </summary>
        internal double Render(Layout layout, double x, double y, bool measure)
        {
            // process subreports
            if (_subreport != null)
            {
                return RenderAsSubreport(x, y, measure);
            }

            ExportFilter export = _ownerReport.GetExportFilter();
            if (layout == null)
                layout = _ownerReport.GetLayout();

            // init bounds
            Preview.RectangleD bounds = new Preview.RectangleD(x + _left, y + _topCG, _width, _heightCG);
            layout.ToPixels(bounds.X, bounds.Y, bounds.Width, bounds.Height);

            // subreport
            if (layout._bottomSR > 0 && _section != SectionTypeEnum.PageHeader && _section != SectionTypeEnum.PageFooter)
            {
                // Example: with the subreport bottom at 9000, a field at y 8000 with top 600 and
                // height 500 ends at 9100 and stops the subreport.
                if (y + _topCG + _heightCG > layout._bottomSR)
                {
                    // stop rendering report
                    _ownerReport._cancelSR = true;
                    return bounds.Height;
                }
            }

            // Outside page headers and footers, and only when really rendering, the page-break
            // bottom follows the field's bottom.
            if (!measure && _section != SectionTypeEnum.PageHeader && _section != SectionTypeEnum.PageFooter)
            {
                layout._pageBrkBottom = Math.Max(y + _topCG + _heightCG, layout._pageBrkBottom);
            }


            // calc value
            if (_isDirty) Calculate();

            // get custom rendering
            Image img = null;
            string str = null;
            if (_pic != null && _pic.Image != null)
            {
                img = _pic.Image;
            }
            if (img == null)
            {
                // Duplicates are detected by comparing the string forms of the current and
                // previous values; a duplicate returns 0 and renders nothing.
                if (_hideDuplicates)
                {
                    if (_value != null && _lastValue != null && _value.ToString() == _lastValue.ToString())
                    {
                        return 0;
                    }
                }
                // Calculated values are formatted by the script engine with Format; plain values
                // use ToString, and null stays null.
                str = (_calculated) ? Util.ScriptEngine.ScriptEngine.Format(_value, _format) :
                    (_value != null) ? _value.ToString() : null;
            }

            // process checkbox
            if (_checkBox != CheckBoxEnum.NoCheckBox)
            {
                try
                {
                    // Any value that converts to a nonzero number counts as checked, and null
                    // converts to 0 and shows unchecked. A value that cannot be converted leaves
                    // str as the formatted text, because the exception is swallowed.
                    bool fIsCheked = (Convert.ToDouble(_value, CultureInfo.CurrentCulture) != 0);
                    switch (_checkBox)
                    {
                        case CheckBoxEnum.CheckBox:
                            str = fIsCheked ? CHKSTR_CHECKED : CHKSTR_UNCHECKED;
                            break;

                        case CheckBoxEnum.CrossBox:
                            str = fIsCheked ? CHKSTR_CROSSED : CHKSTR_UNCHECKED;
                            break;

                        case CheckBoxEnum.RadioButton:
                            str = fIsCheked ? CHKSTR_RADIOON : CHKSTR_RADIOOFF;
                            break;
                    }
                }
                catch
                { }
            }

            // Subclasses see the content after checkbox substitution and can still replace it;
            // designTime is false here.
            GetRenderContent(ref str, ref img, false);
            if (measure)
            {
                // Measure mode returns the content size from Measure and places nothing.
                return Measure(layout, str, img, _barCode, _shape);
            }

            // Collect Fields containing <<Pages>> to process them later
            if (str != null)
            {
                // The export filter still receives the raw string now. The overlay records the
                // current page number and the origin x, y, and the bounds height is returned
                // without placing anything else.
                if (str.IndexOf("#\u0008Pages\u0008#") > -1)
                {
                    if (export != null)
                    {
                        export.RenderField(this, Utils.Round(bounds), str);
                    }

                    FieldOverlay f = new FieldOverlay(this, str, layout._currPage, x, y);
                    layout._fieldOverlays.Add(f);
                    return bounds.Height;
                }
            }
            // From here on every path uses the rendering line width, which is at least one pixel.
            double lineWidthTw = GetLineWidthTw(layout);

            // render as shape
            if (IsRenderAsShape())
            {
                RenderShape(export, layout, bounds, lineWidthTw);
                return bounds.Height;
            }


            // add border width to bounds
            if (_borderStyle != BorderStyleEnum.Transparent)
            {
                // Bordered bounds grow by half the line width on each side plus one twip and are
                // never thinner than the line, mirroring FullRect in GetDrawParams. Example: 1000
                // by 300 with a 15 twip line becomes 1016 by 316.
                bounds.Inflate(lineWidthTw / 2, lineWidthTw / 2);
                bounds.Width++;
                bounds.Height++;
                if (bounds.Width < lineWidthTw)
                {
                    bounds.Width = lineWidthTw;
                }
                if (bounds.Height < lineWidthTw)
                {
                    bounds.Height = lineWidthTw;
                }
            }


            // render barcode
            if (_barCode != BarCodeEnum.None && str != null)
            {
                // A bar code needs text; without text, the field falls through to its image or to
                // empty text.
                RenderBarCode(export, layout, bounds, str, lineWidthTw);
                return bounds.Height;
            }

            // render image
            if (img != null)
            {
                RenderImage(export, layout, bounds, img, lineWidthTw);
                return bounds.Height;
            }


            // render text
            if (str == null)
            {
                str = string.Empty;
            }

            // Text is kept in one piece when forced, when RTF markup goes to an RTF export, or
            // when it is rotated, and that path also clears the section remainder. All other text
            // may be split across pages.
            bool mkt = _mustKeepTogether;

            if (RTF && (export is RtfFilter) && str.StartsWith(@"{\rtf1"))
            {
                mkt = true;
            }

            if (_textAngle != 0)
            {
                mkt = true;
            }

            if (mkt)
            {
                RenderText(export, layout, bounds, str, RTF, lineWidthTw, 0, -1);
                _ownerReport.Sections[_section]._remainder = 0;
                return bounds.Height;
            }
            else
            {
                // handle multi page text (may affect remainder)
                return RenderMultiPageText(bounds, str, export);
            }
        }
        #endregion

        //---------------------------------------------------------------------------
        #region ILengthCache

        LengthCache ILengthCacheProvider.LengthCache
        {
            // Backing storage for the length cache interface; Cleanup sets it to null.
            get
            {
                return _lengthCache;
            }
            set
            {
                _lengthCache = value;
            }
        }
        #endregion
    }
}
