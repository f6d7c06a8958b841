/*
 * Holds a report's page layout settings (content width, margins, columns, paper size, orientation,
 * header and footer rules, background picture) and the running state of the layout engine that
 * places rendered sections into a print document, with all lengths in twips (1440 per inch).
 * StartDoc resets the cursor, works out the paper size, prepares the document and renders the
 * report header and page header. Sections then call GetSectionPosition, GetSpaceLeft,
 * UpdateSectionPosition and NewPage to move the cursor down the page and across columns.
 * RenderFooters renders the report and page footers, RenderOverlays fills in page-count fields,
 * and EndDoc closes the document. Every element goes through RenderDirect, which either adds it to
 * the document tree or draws it into a per-page metafile, depending on the owner report's
 * PageRenderingMode; StyleCache lets render objects with equal properties share one Style.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using C1.FenleVel;
using C1.FenleVel.Localization;

namespace C1.TalleRen
{
	/// <summary>
	/// Defines a group of class properties that describe the output page layout of a report document.
	/// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [System.ComponentModel.DefaultProperty("Width")]
    [Editor("C1.TalleRen.Design.LayoutEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("8F88A544-0027-4aa2-A8FE-93E45949DF4E")]
	public class Layout
	{
        #region Private Variables (Private variables are marked with a _ or m_ prefix for backwards compatability)

        /// <summary>
        /// Width of one column of content in twips. Grid and column layouts place column n at the
        /// left margin plus (n - 1) times this width, and Auto orientation multiplies it by the
        /// column count.
        /// </summary>
        internal double _width;
        /// <summary>
        /// Current left margin. RenderPageHeaderFooter and RenderRepeatedGroupFooter temporarily
        /// overwrite it with a per-report value and then restore it, so it does not always equal
        /// the MarginLeft that was set.
        /// </summary>
        internal double _marginLeft;
        internal double _marginTop;
        internal double _marginRight;
        internal double _marginBottom;
        /// <summary>
        /// Requested orientation. SetupPaperSize resolves it against the printer's orientation and
        /// the content width to decide whether to swap page width and height.
        /// </summary>
        internal OrientationEnum _orientation;

        /// <summary>
        /// Column count, at least one (the setter throws for zero or negative values).
        /// </summary>
        internal int _columns;
        /// <summary>
        /// Down fills newspaper columns one after another through column breaks in NewPage. Any
        /// other value with more than one column is a grid: detail sections are placed side by side
        /// in rows by GetSectionPosition and UpdateSectionPosition.
        /// </summary>
        internal ColumnLayoutEnum _columnLayout;
        /// <summary>
        /// Custom uses the custom width and height only when both are positive. Any other kind is
        /// looked up as a standard paper; if neither applies, the 12240 x 15840 twip default stays.
        /// </summary>
        internal PaperKind _paperSize;
        /// <summary>
        /// Rules for suppressing the page header and page footer on pages that also carry the
        /// report header or the report footer; NewPage, StartDoc, RenderFooters and GetSpaceLeft
        /// each test them.
        /// </summary>
        internal HdrFtrEnum _pageHeader;
        internal HdrFtrEnum _pageFooter;

        /// <summary>
        /// Background picture holder. When it names a field, RenderBackgroundPicture reloads it
        /// from that expression each time the background is rendered.
        /// </summary>
        internal C1.TalleRen.Util.PictureHolder _pic;
        internal PictureAlignEnum _picAlign;
        internal PictureScaleEnum _picScale;
        internal PictureShowEnum _picShow;

        /// <summary>
        /// Custom paper size in twips. Zero or a negative value in either dimension makes
        /// SetupPaperSize ignore both.
        /// </summary>
        internal double _customPageWidth;
        internal double _customPageHeight;
        internal double _labelSpacingX;
        internal double _labelSpacingY;
        /// <summary>
        /// Snapshot of the content width taken by StartDoc for a top-level report.
        /// </summary>
        internal double _originalWidth;


        internal TalleRen _ownerReport;

        /// <summary>
        /// RenderGroup entries for groups that are currently open. NewPage rebuilds it while
        /// repeating group headers, IsGroupBreak scans it, and RenderFooters clears it for a
        /// top-level report.
        /// </summary>
        internal ArrayList _renderGroup;

        // Field Overlay collection
        internal ArrayList _fieldOverlays;
        /// <summary>
        /// Break flags saved when NewPage is asked for a break carrying IgnoreOnPageFooter. They
        /// are ORed into the flags of the next NewPage call. While nonzero they also stop StartDoc
        /// from rendering the page header.
        /// </summary>
        internal int _pendingPageBreak;

        // the following job variables are not serialized:
        internal int _currCol; // starts at one
        /// <summary>
        /// Every access into _doc.Pages subtracts one from this value, so it must lie between 1 and
        /// the page count whenever a page is touched.
        /// </summary>
        internal int _currPage; // starts at one
        /// <summary>
        /// Page number shown to the report. It starts at CustomStartPageNo when that is positive,
        /// otherwise at 1, and is written into each page's PageNo. It advances together with
        /// _currPage.
        /// </summary>
        internal int _currPageScript;
        /// <summary>
        /// Cursor position in twips, measured from the top-left corner of the full page, so the
        /// margins are included.
        /// </summary>
        internal double _currX;
        internal double _currY;
        /// <summary>
        /// Down-column layout keeps the lowest Y reached in any column here, so a report footer can
        /// resume below the tallest column.
        /// </summary>
        internal double _currBottom; 			// bottom for the current column
        internal double _rowTop;				// Y for top of current row
        /// <summary>
        /// Used as the tallest detail height placed in the current grid row, so the row ends at
        /// _rowTop + _rowMax.
        /// </summary>
        internal double _rowMax;				// max column used in this row
        /// <summary>
        /// Y just below the page header. A new Down column starts again at this height.
        /// </summary>
        internal double _pageTop;				// where the Y for the top of the page is
        internal double _pageLeft;				// where the X for the top of the page is
        internal double _pageWidth;				// full width of the paper size
        internal double _pageHeight;			// full height of the paper size
        internal SizeF _pageSize;				// full size of the paper size
        /// <summary>
        /// Reset to zero by NewPage and saved and restored around header, footer and
        /// repeated-footer rendering, so those sections cannot leave a changed value behind.
        /// </summary>
        internal double _pageBrkBottom;
        internal double _bottomSR;				// bottom of first or current subreport

        /// <summary>
        /// Set by the setters that affect paper size or Auto orientation. The PageSize getter calls
        /// SetupPaperSize while it is set. MarginTop and MarginBottom do not set it.
        /// </summary>
        internal bool _layoutDirty;
        internal bool _pageDirty;
        /// <summary>
        /// True only while the report header, the report footer or a page header/footer (including
        /// repeated group headers routed through RenderPageHeaderFooter) is rendering. NewPage
        /// returns at once while _isRenderingPageHdrFtr is true, so those sections cannot break the
        /// page.
        /// </summary>
        internal bool _isRenderingHeader;
        internal bool _isRenderingFooter;
        internal bool _isRenderingPageHdrFtr;
        /// <summary>
        /// True when the report header was rendered on the current page. RenderFooters uses it to
        /// drop the page footer under the NotWithReportHdr rules, and NewPage clears it for each
        /// new page.
        /// </summary>
        internal bool _pageHasHeader;

        /// <summary>
        /// Section types that NewPage, GetSpaceLeft and UpdateSectionPosition consult to choose
        /// column-break, footer and grid behaviour.
        /// </summary>
        internal SectionTypeEnum _nextSection;
        internal SectionTypeEnum _currSection;

        /// <summary>
        /// Data source bookmark taken after the page header, or -1 without a data source. NewPage
        /// compares it with the current bookmark to decide whether the page footer should step back
        /// one record.
        /// </summary>
        internal int _bkmkPageTop;

        /// <summary>
        /// Left margin to use for each report's page headers, page footers and repeated group
        /// footers. When it is null or has no entry for a report, _pageLeft is used instead.
        /// </summary>
        internal Dictionary<TalleRen, double> _marginsLeft;
        /// <summary>
        /// Maps overlay markers to replacement text. CloseOverlayReplacementTable fills in the
        /// values, and RenderOverlays substitutes them into each overlay's text.
        /// </summary>
        internal Dictionary<string, string> _overlayReplacements;

        /// <summary>
        /// Print document that receives all rendered pages.
        /// </summary>
        internal C1PrintDocument _doc;

        internal StyleCache _styleCache;

        /// <summary>
        /// Set at the end of RenderFooters when overlay fields are waiting for RenderOverlays.
        /// </summary>
        internal bool _hasOverlays;
        /// <summary>
        /// True while the current Down column holds nothing yet. A column break returns early while
        /// it is true, so empty columns are not created.
        /// </summary>
        internal bool _curColumnEmpty;
        /// <summary>
        /// Group footers that must be rendered again at every column or page break. GetSpaceLeft
        /// reserves their heights at the bottom of the page.
        /// </summary>
        internal List<RepeatedGroupFooter> _repeatedGroupFooters;
        /// <summary>
        /// Non-null only while RenderRepeatedGroupFooter is rendering a footer. GetSpaceLeft then
        /// stops reserving footer heights, and GetSectionPosition places the footer at the left
        /// margin in single-column reports.
        /// </summary>
        internal RepeatedGroupFooter _renderedRepeatedGroupFooter;

        /// <summary>
        /// Both are created for each page by NewPageImage in AsMetafiles mode. RenderDirect draws
        /// into the graphics, and SavePageImage wraps the metafile into a full-page image.
        /// </summary>
        internal Metafile _pageImage; // for hybrid modes
        internal Graphics _pageGraphics; // for hybrid modes

        #endregion

        #region Internal Structures

        /// <summary>
        /// Value key for padding (twips) and border settings. StyleCache compares it field by field
        /// to decide whether an existing Style can be reused.
        /// </summary>
        internal struct PaddingBorderProps
        {
            public double PaddingLeft;
            public double PaddingTop;
            public double PaddingRight;
            public double PaddingBottom;
            public double BorderWidthTw;
            public System.Windows.Media.Color BorderColor;
            public BorderStyleEnum BorderStyle;

            /// <summary>
            /// StyleCache calls this only after an is check on the stored value, so the unchecked
            /// cast always receives the same struct type there.
            /// </summary>
            public override bool Equals(object obj)
            {
                PaddingBorderProps o = (PaddingBorderProps)obj;
                return o.PaddingLeft == PaddingLeft && o.PaddingTop == PaddingTop && o.PaddingRight == PaddingRight && o.PaddingBottom == PaddingBottom
                    && o.BorderWidthTw == BorderWidthTw
                    && o.BorderColor == BorderColor
                    && o.BorderStyle == BorderStyle;
            }
            /// <summary>
            /// Equal fields give equal truncated integers, so equal values always hash alike;
            /// fractions of a twip are lost, so nearby values can collide.
            /// </summary>
            public override int GetHashCode()
            {
                return (int)PaddingLeft ^ (int)PaddingTop ^ (int)PaddingRight ^ (int)PaddingBottom ^ (int)BorderWidthTw ^ (int)BorderStyle ^ BorderColor.GetHashCode();
            }

            /// <summary>
            /// A Transparent border sets no border at all. Each padding is written only when
            /// positive, so zero padding leaves the style's inherited value in place.
            /// </summary>
            public void ToStyle(Field field, Style style)
            {
                if (BorderStyle != BorderStyleEnum.Transparent)
                    style.SetAllBorders(TalleRenUtils.BorderToLineDef(BorderWidthTw, BorderColor, BorderStyle, field._ownerReport.CompatibilityOptions.UseStandardPenStyles));
                if (PaddingLeft > 0) style.SetPropValue(Style.StyleProps.PaddingLeft, new LengthAbs(PaddingLeft, UnitTypeEnum.Twip));
                if (PaddingTop > 0) style.SetPropValue(Style.StyleProps.PaddingTop, new LengthAbs(PaddingTop, UnitTypeEnum.Twip));
                if (PaddingRight > 0) style.SetPropValue(Style.StyleProps.PaddingRight, new LengthAbs(PaddingRight, UnitTypeEnum.Twip));
                if (PaddingBottom > 0) style.SetPropValue(Style.StyleProps.PaddingBottom, new LengthAbs(PaddingBottom, UnitTypeEnum.Twip));
            }
        }

        /// <summary>
        /// Key for text fields. It combines padding and border with colors, font, wrapping,
        /// spacing, alignment, rotation and direction.
        /// </summary>
        internal struct TextStyleProps
        {
            public PaddingBorderProps PaddingBorder;
            public System.Windows.Media.Color BackColor;
            public System.Windows.Media.Color TextColor;
            public bool WordWrap;
            public Font Font;
            public double LineSpacing;
            public AlignHorzEnum HorzAlign;
            public AlignVertEnum VertAlign;
            public float RotationAngle;
            public bool RightToLeft;

            public override bool Equals(object obj)
            {
                TextStyleProps o = (TextStyleProps)obj;
                return o.PaddingBorder.Equals(PaddingBorder) && o.BackColor == BackColor && o.TextColor == TextColor && o.WordWrap == WordWrap && o.Font.Equals(Font)
                    && o.LineSpacing == LineSpacing && o.HorzAlign == HorzAlign && o.VertAlign == VertAlign && o.RotationAngle == RotationAngle && o.RightToLeft == RightToLeft;
            }
            public override int GetHashCode()
            {
                return PaddingBorder.GetHashCode()
                    ^ BackColor.GetHashCode() ^ TextColor.GetHashCode() ^ WordWrap.GetHashCode() ^ Font.GetHashCode()
                    ^ (int)LineSpacing ^ (int)HorzAlign ^ (int)VertAlign ^ (int)RotationAngle ^ (RightToLeft ? 1 : 0);
            }

            /// <summary>
            /// Applies padding and border first, then overwrites every text property, including
            /// those equal to defaults, so the resulting style does not depend on what it inherits
            /// for these values.
            /// </summary>
            public void ToStyle(Field field, Style style)
            {
                PaddingBorder.ToStyle(field, style);
                style.BackColor = BackColor.FromWpfColor();
                style.TextColor = TextColor.FromWpfColor();
                style.WordWrap = WordWrap;
                style.Font = Font;
                style.LineSpacing = (float)LineSpacing;
                style.TextAlignHorz = HorzAlign;
                style.TextAlignVert = VertAlign;
                style.TextAngle = RotationAngle;
                style.RightToLeft = RightToLeft;
            }
        }

        /// <summary>
        /// Key for RTF fields, which carry only padding, border and back color.
        /// </summary>
        internal struct RtfStyleProps
        {
            public PaddingBorderProps PaddingBorder;
            public System.Windows.Media.Color BackColor;

            public override bool Equals(object obj)
            {
                RtfStyleProps o = (RtfStyleProps)obj;
                return o.PaddingBorder.Equals(PaddingBorder) && o.BackColor == BackColor;
            }
            public override int GetHashCode()
            {
                return PaddingBorder.GetHashCode() ^ BackColor.GetHashCode();
            }

            public void ToStyle(Field field, Style style)
            {
                PaddingBorder.ToStyle(field, style);
                style.BackColor = BackColor.FromWpfColor();
            }
        }

        /// <summary>
        /// Key without padding or border. The background picture uses it, with the Layout itself as
        /// the cache key.
        /// </summary>
        internal struct ImageSimpleStyleProps
        {
            public PictureAlignEnum PictureAlign;
            public PictureScaleEnum PictureScale;

            public override bool Equals(object obj)
            {
                ImageSimpleStyleProps o = (ImageSimpleStyleProps)obj;
                return o.PictureAlign == PictureAlign && o.PictureScale == PictureScale;
            }
            public override int GetHashCode()
            {
                return (int)PictureAlign ^ (int)PictureScale;
            }

            /// <summary>
            /// Converts the picture alignment and scale pair into the style's image alignment
            /// settings.
            /// </summary>
            public void ToStyle(Style style)
            {
                TalleRenUtils.PicturePropsToImageAlign(PictureAlign, PictureScale, style);
            }
        }

        /// <summary>
        /// Key for image fields: padding, border, back color and picture alignment and scale.
        /// </summary>
        internal struct ImageStyleProps
        {
            public PaddingBorderProps PaddingBorder;
            public System.Windows.Media.Color BackColor;
            public PictureAlignEnum PictureAlign;
            public PictureScaleEnum PictureScale;

            public override bool Equals(object obj)
            {
                ImageStyleProps o = (ImageStyleProps)obj;
                return o.PaddingBorder.Equals(PaddingBorder) && o.BackColor == BackColor && o.PictureAlign == PictureAlign && o.PictureScale == PictureScale;
            }
            public override int GetHashCode()
            {
                return PaddingBorder.GetHashCode() ^ BackColor.GetHashCode() ^ (int)PictureAlign ^ (int)PictureScale;
            }

            public void ToStyle(Field field, Style style)
            {
                PaddingBorder.ToStyle(field, style);
                style.BackColor = BackColor.FromWpfColor();
                TalleRenUtils.PicturePropsToImageAlign(PictureAlign, PictureScale, style);
            }
        }

        /// <summary>
        /// Key for bar code fields: padding, border, colors, picture alignment and scale, rotation
        /// and font.
        /// </summary>
        internal struct BarCodeStyleProps
        {
            public PaddingBorderProps PaddingBorder;
            public System.Windows.Media.Color BackColor;
            public System.Windows.Media.Color ForeColor;
            public PictureAlignEnum PictureAlign;
            public PictureScaleEnum PictureScale;
            public float RotationAngle;
            public Font Font;

            public override bool Equals(object obj)
            {
                BarCodeStyleProps o = (BarCodeStyleProps)obj;
                return o.PaddingBorder.Equals(PaddingBorder) && o.BackColor == BackColor && o.ForeColor == ForeColor
                    && o.PictureAlign == PictureAlign && o.PictureScale == PictureScale && o.RotationAngle == RotationAngle && o.Font.Equals(Font);
            }
            public override int GetHashCode()
            {
                return PaddingBorder.GetHashCode() ^ BackColor.GetHashCode() ^ ForeColor.GetHashCode() ^ (int)PictureAlign ^ (int)PictureScale ^ (int)RotationAngle ^ Font.GetHashCode();
            }

            /// <summary>
            /// Writes padding and border, both colors, rotation and picture alignment, and takes
            /// the font from the field's current font setting.
            /// </summary>
            public void ToStyle(Field field, Style style)
            {
                PaddingBorder.ToStyle(field, style);
                style.BackColor = BackColor.FromWpfColor();
                style.TextColor = ForeColor.FromWpfColor();
                style.TextAngle = RotationAngle;
                TalleRenUtils.PicturePropsToImageAlign(PictureAlign, PictureScale, style);
                style.Font = field.Font.Font;
            }
        }

        /// <summary>
        /// Key for shape fields. The line width is in twips.
        /// </summary>
        internal struct ShapeStyleProps
        {
            public double LineWidthTw;
            public System.Windows.Media.Color LineColor;
            public System.Windows.Media.Color BackColor;
            public BorderStyleEnum LineStyle;

            public override bool Equals(object obj)
            {
                ShapeStyleProps o = (ShapeStyleProps)obj;
                return o.LineWidthTw == LineWidthTw && o.LineColor == LineColor && o.BackColor == BackColor && o.LineStyle == LineStyle;
            }
            public override int GetHashCode()
            {
                return (int)LineWidthTw ^ (int)LineStyle ^ LineColor.GetHashCode() ^ BackColor.GetHashCode();
            }

            /// <summary>
            /// A Transparent line style leaves ShapeLine unset, and a transparent back color leaves
            /// the fill unset, so either falls back to what the style inherits.
            /// </summary>
            public void ToStyle(Field field, Style style)
            {
                if (LineStyle != BorderStyleEnum.Transparent)
                    style.ShapeLine = TalleRenUtils.BorderToLineDef(LineWidthTw, LineColor, LineStyle, field._ownerReport.CompatibilityOptions.UseStandardPenStyles);
                if (!(Utils.IsColorTransparent(BackColor.FromWpfColor()))) style.ShapeFillColor = BackColor.FromWpfColor();
            }
        }

        /// <summary>
        /// Key that carries only a back color, for area render objects.
        /// </summary>
        internal struct AreaStyleProps
        {
            public System.Windows.Media.Color BackColor;

            public override bool Equals(object obj)
            {
                AreaStyleProps o = (AreaStyleProps)obj;
                return o.BackColor == BackColor;
            }
            public override int GetHashCode()
            {
                return BackColor.GetHashCode();
            }

            public void ToStyle(Style style)
            {
                style.BackColor = BackColor.FromWpfColor();
            }
        }

        /// <summary>
        /// Style cache that allows minimizing number of style definitions in render tree.
        /// </summary>
        internal class StyleCache
        {
            /// <summary>
            /// Pairs the property struct used as a key with the Style created for it.
            /// </summary>
            private struct StyleInfo
            {
                public object StyleProps;
                public Style Style;

                public StyleInfo(object styleProps, Style style)
                {
                    this.StyleProps = styleProps;
                    this.Style = style;
                }
            }

            /// <summary>
            /// One list per key object, usually the Field being rendered. Lookup within a list is a
            /// linear scan comparing property structs.
            /// </summary>
            private Dictionary<object, List<StyleInfo>> _data = new Dictionary<object, List<StyleInfo>>();

            /// <summary>
            /// Creates and stores an empty list on first use of a key. Dictionary lookups throw for
            /// a null key, so callers must always pass an object.
            /// </summary>
            private List<StyleInfo> GetStyles(object key)
            {
                List<StyleInfo> styles;
                if (!_data.TryGetValue(key, out styles))
                {
                    styles = new List<StyleInfo>();
                    _data.Add(key, styles);
                }
                return styles;
            }

            #region publics

            /// <summary>
            /// Forgets all cached pairs, so the next SetStyle call for any key creates a new Style.
            /// Layout.Clear calls it.
            /// </summary>
            public void Clear()
            {
                _data.Clear();
            }

            /// <summary>
            /// Reuses the Style of an earlier call with the same key and equal properties as the
            /// parent of the render object's style; otherwise it adds a new child Style under the
            /// document's root Style, fills it in, and remembers it. For example, one field
            /// rendered for 100 rows whose back color alternates between two values produces only
            /// two Styles.
            /// </summary>
            public void SetStyle(RenderObject ro, Field key, PaddingBorderProps sp)
            {
                List<StyleInfo> styles = GetStyles(key);
                foreach (StyleInfo si in styles)
                    if (si.StyleProps is PaddingBorderProps && ((PaddingBorderProps)si.StyleProps).Equals(sp))
                    {
                        ro.Style.Parents = si.Style;
                        return;
                    }
                Style res = ro.Document.Style.Children.Add();
                sp.ToStyle(key, res);
                ro.Style.Parents = res;
                styles.Add(new StyleInfo(sp, res));
            }

            /// <summary>
            /// Same lookup as the other overloads. The type test is needed because one key's list
            /// can hold structs of several types.
            /// </summary>
            public void SetStyle(RenderObject ro, Field key, TextStyleProps sp)
            {
                List<StyleInfo> styles = GetStyles(key);
                foreach (StyleInfo si in styles)
                    if (si.StyleProps is TextStyleProps && ((TextStyleProps)si.StyleProps).Equals(sp))
                    {
                        ro.Style.Parents = si.Style;
                        return;
                    }
                Style res = ro.Document.Style.Children.Add();
                sp.ToStyle(key, res);
                ro.Style.Parents = res;
                styles.Add(new StyleInfo(sp, res));
            }

            public void SetStyle(RenderObject ro, Field key, RtfStyleProps sp)
            {
                List<StyleInfo> styles = GetStyles(key);
                foreach (StyleInfo si in styles)
                    if (si.StyleProps is RtfStyleProps && ((RtfStyleProps)si.StyleProps).Equals(sp))
                    {
                        ro.Style.Parents = si.Style;
                        return;
                    }
                Style res = ro.Document.Style.Children.Add();
                sp.ToStyle(key, res);
                ro.Style.Parents = res;
                styles.Add(new StyleInfo(sp, res));
            }

            public void SetStyle(RenderObject ro, Field key, ImageStyleProps sp)
            {
                List<StyleInfo> styles = GetStyles(key);
                foreach (StyleInfo si in styles)
                    if (si.StyleProps is ImageStyleProps && ((ImageStyleProps)si.StyleProps).Equals(sp))
                    {
                        ro.Style.Parents = si.Style;
                        return;
                    }
                Style res = ro.Document.Style.Children.Add();
                sp.ToStyle(key, res);
                ro.Style.Parents = res;
                styles.Add(new StyleInfo(sp, res));
            }

            /// <summary>
            /// Takes an object key so a non-field owner, such as the Layout for its background
            /// picture, can be used.
            /// </summary>
            public void SetStyle(RenderObject ro, object key, ImageSimpleStyleProps sp)
            {
                List<StyleInfo> styles = GetStyles(key);
                foreach (StyleInfo si in styles)
                    if (si.StyleProps is ImageSimpleStyleProps && ((ImageSimpleStyleProps)si.StyleProps).Equals(sp))
                    {
                        ro.Style.Parents = si.Style;
                        return;
                    }
                Style res = ro.Document.Style.Children.Add();
                sp.ToStyle(res);
                ro.Style.Parents = res;
                styles.Add(new StyleInfo(sp, res));
            }

            public void SetStyle(RenderObject ro, Field key, BarCodeStyleProps sp)
            {
                List<StyleInfo> styles = GetStyles(key);
                foreach (StyleInfo si in styles)
                    if (si.StyleProps is BarCodeStyleProps && ((BarCodeStyleProps)si.StyleProps).Equals(sp))
                    {
                        ro.Style.Parents = si.Style;
                        return;
                    }
                Style res = ro.Document.Style.Children.Add();
                sp.ToStyle(key, res);
                ro.Style.Parents = res;
                styles.Add(new StyleInfo(sp, res));
            }

            public void SetStyle(RenderObject ro, Field key, ShapeStyleProps sp)
            {
                List<StyleInfo> styles = GetStyles(key);
                foreach (StyleInfo si in styles)
                    if (si.StyleProps is ShapeStyleProps && ((ShapeStyleProps)si.StyleProps).Equals(sp))
                    {
                        ro.Style.Parents = si.Style;
                        return;
                    }
                Style res = ro.Document.Style.Children.Add();
                sp.ToStyle(key, res);
                ro.Style.Parents = res;
                styles.Add(new StyleInfo(sp, res));
            }

            /// <summary>
            /// Object key, like the simple image overload. It sets only the back color.
            /// </summary>
            public void SetStyle(RenderObject ro, object key, AreaStyleProps sp)
            {
                List<StyleInfo> styles = GetStyles(key);
                foreach (StyleInfo si in styles)
                    if (si.StyleProps is AreaStyleProps && ((AreaStyleProps)si.StyleProps).Equals(sp))
                    {
                        ro.Style.Parents = si.Style;
                        return;
                    }
                Style res = ro.Document.Style.Children.Add();
                sp.ToStyle(res);
                ro.Style.Parents = res;
                styles.Add(new StyleInfo(sp, res));
            }

            #endregion

        }

        #endregion

        #region Constructor, Dispose
		/// <summary>
		/// Initializes a new instance of the <see cref="Layout"/> class.
		/// </summary>
		/// <param name="report">The <see cref="TalleRen"/> that owns this <see cref="Layout"/> object.</param>
		internal Layout(TalleRen report)
		{
			// The owner is stored first because Clear below runs setters that read it (MarginLeft
			// asks whether it is a subreport, and every setter marks it dirty).
			this._ownerReport = report;
			_doc = new C1PrintDocument("LICENSE_KEY_PLACEHOLDER", true, true);
            // These three document settings are the ones ClearDoc saves and restores, so they
            // survive every later clear.
            _doc.EmfType = EmfType.EmfOnly;
            _doc.Origin = DocumentOriginEnum.TalleRen;
            _doc.UseGdiPlusTextRendering = false;
			// Measures text and layout on the document's measurement device rather than on a
			// particular graphics object.
			_doc.SetCreationDevice(C1PrintDocument.MeasurementDevice, null);
			_overlayReplacements = new Dictionary<string, string>();
			_styleCache = new StyleCache();
            // Applies default property values. The document was just created, so it does not need
            // clearing.
            Clear(false);
		}


        /// <summary>
		/// Release the <see cref="Layout" /> sources.
		/// </summary>
		internal void Dispose()
		{
            // The page image is always released; the document is disposed only when the owner's
            // DisposeBeldaTor is true.
            DisposePageImage();
            if (_doc != null && _ownerReport.DisposeBeldaTor)
            {
                _doc.Dispose();
                _doc = null;
            }
		}
        #endregion

        #region Private Setup Helper Methods

        /// <summary>
        /// Set all of the document margins equal to the layout margins.
        /// </summary>
        private void SetDocMargins()
        {
            // Called by InitDoc and again before every _doc.NewPage, so each new page takes the
            // margins current at the moment of the break.
            _doc.PageLayout.PageSettings.LeftMargin = new Unit(_marginLeft, UnitTypeEnum.Twip);
            _doc.PageLayout.PageSettings.TopMargin = new Unit(_marginTop, UnitTypeEnum.Twip);
            _doc.PageLayout.PageSettings.RightMargin = new Unit(_marginRight, UnitTypeEnum.Twip);
            _doc.PageLayout.PageSettings.BottomMargin = new Unit(_marginBottom, UnitTypeEnum.Twip);
        }

		/// <summary>
		/// This resets all of the document's internal variables so that they are
		/// properly set for the current report.
		/// </summary>
		private void InitDoc()
		{
            // Clears through ClearDoc so the document's EMF type, text rendering and origin
            // survive the reset.
            ClearDoc();

			// Sets the delimiters and escape sequence the document uses to recognise tags inside
			// text.
			_doc.TagOpenParen = "@@@[";
			_doc.TagCloseParen = "]@@@";
			_doc.TagEscapeString = "\\@@@";
			// Turns off page clipping and allows non-reflowable content, which RenderDirect
			// produces by placing fragments at fixed positions.
			_doc.ClipPage = false;
            _doc.AllowNonReflowableDocs = true;
            // All lengths passed to the document by this class are twips, so both its resolved and
            // default units are set to twips.
            _doc.ResolvedUnit = UnitTypeEnum.Twip;
            _doc.DefaultUnit = UnitTypeEnum.Twip;
            // Copies font handling and the bar code and PDF line options from the owner report,
            // and turns off KeepImages.
            _doc.FontProcessingOptions.AssignFrom(_ownerReport.FontProcessingOptions);
            _doc.CompatibilityOptions.KeepImages = false;
            _doc.CompatibilityOptions.StretchBarCodesAsImages = _ownerReport.CompatibilityOptions.StretchBarCodesAsImages;
            _doc.CompatibilityOptions.UseGdiLinesInPdfExport = _ownerReport.CompatibilityOptions.UseGdiLinesInPdfExport;
            SetDocMargins();
            // Relies on _pageSize, so SetupPaperSize must run before this; StartDoc calls them in
            // that order.
            _doc.PageLayout.PageSettings.SetPaperSizes(new Unit((double)_pageSize.Width, UnitTypeEnum.Twip), new Unit((double)_pageSize.Height, UnitTypeEnum.Twip));
		}

        /// <summary>
        /// Clears the last (rendered) values for all fields.
        /// </summary>
        /// <param name="pageOnly"><b>true</b> to only clear the page level running sums</param>
        private void ClearLastFieldValues(bool pageOnly)
		{
            // With no owner there are no fields to reset.
            if (_ownerReport == null)
                return;
            for (int ndx = 0; ndx < _ownerReport._fields.Count; ndx++)
            {
                Field fld = (Field)_ownerReport._fields[ndx];
                // With pageOnly false every field's last value is reset. With pageOnly true only
                // fields whose running-sum setting is the zero value are reset; page breaks use
                // this form.
                if (!pageOnly || (int)fld._runningSum == 0)
                    fld._lastValue = null;
            }
		}

        /// <summary>
        /// Renders the current background picture, if any.
        /// </summary>
        private void RenderBackgroundPicture()
        {
            // Subreports never draw the page background, and the Hide scale draws nothing.
            if (IsSubreport())
                return;

            if (_picScale == PictureScaleEnum.Hide)
                return;

            // A picture bound to a field is reloaded from the script each time, so the image can
            // change from page to page.
            if (_pic != null && !String.IsNullOrEmpty(_pic.FieldName))
            {
                object val = _ownerReport._script.Evaluate(_pic.FieldName);
                _pic.Load(val);
            }
            if (_pic == null || _pic.Image == null)
                return;

            // The picture must not split, because it is placed as a single fragment on one page.
            RenderImage ri = new RenderImage(_doc);
            ri.SplitVertBehavior = SplitBehaviorEnum.Never;
            ri.SplitHorzBehavior = SplitBehaviorEnum.Never;
            ri.Image = _pic.Image;
            // The lowest Z order draws it beneath everything else on the page.
            ri.ZOrder = Int32.MinValue;
            RenderImageFragment rif = (RenderImageFragment)ri.InternalBuildFragment();

            ImageSimpleStyleProps sp = new ImageSimpleStyleProps();
            sp.PictureAlign = _picAlign;
            sp.PictureScale = _picScale;
            // Keyed by the Layout itself, so every page's background shares one Style while
            // alignment and scale stay unchanged.
            _styleCache.SetStyle(ri, this, sp);

            // Covers the full page inside the margins. On letter paper with one-inch margins this
            // is the rectangle at (1440, 1440) sized 9360 x 12960 twips.
            RenderDirect(null, ri, rif, _marginLeft, _marginTop, _pageWidth-_marginLeft-_marginRight, _pageHeight-_marginTop-_marginBottom);
        }

        /// <summary>
        /// Disposes the graphics before the metafile it records into, and nulls both, so calling it
        /// twice does nothing more.
        /// </summary>
        internal void DisposePageImage()
        {
            if (_pageGraphics != null)
            {
                _pageGraphics.Dispose();
                _pageGraphics = null;
            }
            if (_pageImage != null)
            {
                _pageImage.Dispose();
                _pageImage = null;
            }
        }

        /// <summary>
        /// Set up and initialize the current page image for rendering into it.
        /// </summary>
		private void NewPageImage()
		{
            // Any previous page image is released before a new one is opened.
            DisposePageImage();

            // WARNING: we cannot use _doc.CreationDpi etc. because these methods create an attached page.
            // Instead we should use these properties directly.
            float dpi = _ownerReport.CreationDpi;
            // The device context from GetHdc is released right after the metafile is created, and
            // CreationGraphics is not used in between.
            IntPtr hdc = _ownerReport.CreationGraphics.GetHdc();
            RectangleF bounds = new RectangleF();
            // Converts the full page size from twips to pixels at the creation dpi. For example, a
            // 12240 twip wide page at 96 dpi becomes 816 pixels.
            bounds.Width = (float)Utils.ConvertUnits(_doc.Pages[_currPage - 1].ResolvedPage.FullWidth, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, dpi);
            bounds.Height = (float)Utils.ConvertUnits(_doc.Pages[_currPage - 1].ResolvedPage.FullHeight, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, dpi);
            _pageImage = new Metafile(hdc, bounds, MetafileFrameUnit.Pixel, _ownerReport.EmfType);
            _ownerReport.CreationGraphics.ReleaseHdc();
            // Pixel units make the drawing surface match the pixel frame of the metafile for
            // RenderDirect's fragment drawing.
            _pageGraphics = Graphics.FromImage(_pageImage);
            _pageGraphics.PageUnit = System.Drawing.GraphicsUnit.Pixel;
		}

        /// <summary>
        /// Save the current metafile page image as a RenderImage then dispose it.
        /// </summary>
		private void SavePageImage()
		{
            // The graphics must be disposed before the metafile is used as an image, so that
            // recording on it has ended.
            if(_pageGraphics != null)
            {
                _pageGraphics.Dispose();
                _pageGraphics = null;
            }
            // Wraps the whole recorded page in one non-splitting image that spans the full page
            // from (0, 0), and inserts it into both the document body and the current page's
            // fragments, as RenderDirect does in Default mode.
            RenderImage ri = new RenderImage(_doc);
            ri.SplitHorzBehavior = SplitBehaviorEnum.Never;
            ri.SplitVertBehavior = SplitBehaviorEnum.Never;
            ri.Image = _pageImage;
            RenderFragment rf = ri.InternalBuildFragment();
            _doc.CurrentPage = _doc.Pages[_currPage - 1];
            ri.X = Unit.Empty;
            ri.Y = Unit.Empty;
            ri.Width = new LengthAbs(_doc.Pages[_currPage - 1].ResolvedPage.FullWidth, UnitTypeEnum.Twip);
            ri.Height = new LengthAbs(_doc.Pages[_currPage - 1].ResolvedPage.FullHeight, UnitTypeEnum.Twip);
            rf.Bounds = new RectangleD(0, 0, _doc.Pages[_currPage - 1].ResolvedPage.FullWidth, _doc.Pages[_currPage - 1].ResolvedPage.FullHeight);
            rf.PageArea = _doc.CurrentPage.ResolvedPage.Body;
            ri.Fragments.Add(rf);
            _doc.Body.Children.Add(ri);
            _doc.CurrentPage.Fragments.Add(rf);
            ri.ResolvingFinished();
		}

        private void SavePage(int pageNumber)
        {
            // In metafile mode the recorded page is committed before the end-of-page event is
            // raised.
            if (_ownerReport.PageRenderingMode == PageRenderingMode.AsMetafiles)
                SavePageImage();
            _ownerReport.FireEndPage();
        }

        #endregion

        #region TalleRenDocumentInfo implementation
        /// <summary>
        /// Returns a string summarizing the <see cref="PaperSize"/> and <see cref="Orientation"/> properties.
        /// </summary>
        public override string ToString()
        {
            // The current culture formats the paper size and orientation values.
            return String.Format(CultureInfo.CurrentCulture, "Layout: {0}, {1}", PaperSize, Orientation);
        }

        /// <summary>
        /// Updates the <see cref="TalleRen.Layout"/> and <see cref="TalleRen.Layout.PrintSettings" /> properties with the current settings.
        /// </summary>
        /// <returns>Retruns a value indicating whether the operation was a success or a failure.</returns>
        /// <remarks>Use this method to update the report with the default printer settings or any other new settings you may have applied.</remarks>
        public bool UpdateFromPrintDoc()
        {
#pragma warning disable 618
            return this._ownerReport._printDoc.CopyPropertiesToBeldaTor();
#pragma warning restore 618
        }

        #endregion

        #region ** public layout settings
        #region Width
		/// <summary>
		/// Width of the report content (not including the left or right margin). 
		/// Specified in twips (1440 twips = 1 inch).
		/// </summary>
        [DefaultValue(9360d)]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        public double Width
		{
			get { return _width;}
			set 
			{ 
				// Negative widths are clamped to zero here, whereas negative margins throw.
				if (value < 0) 
					value = 0;
				if (_width != value) 
				{ 
					_width = value; 
					// recompute layout
					_layoutDirty = true;
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region MarginLeft
		/// <summary>
		/// The width of the report's left margin. Specified in twips (1440 twips = 1 inch).
		/// </summary>
		[DefaultValue(1440d)]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
		public double MarginLeft
		{
			get { return _marginLeft;}
			set 
			{ 
				if (value < 0) 
					throw new ArgumentException(Strings.TalleRenStrings.MarginsCannotBeNegative);
				// Also compares _pageLeft, so assigning the same margin again still resynchronises
				// _pageLeft if it differs.
				if (_marginLeft != value || _pageLeft != value) 
				{ 
                    // For a top-level report the value is also recorded on the owner as its left
                    // margin before any subreport.
                    if (!_ownerReport.IsSubreport())
                        _ownerReport._leftMarginBeforeSubreport = value;
					// Left margin and page left always change together here, and _layoutDirty is
					// set because Auto orientation adds both margins to the content width.
					_marginLeft = _pageLeft = value; 
					_layoutDirty = true;
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region MarginRight
		/// <summary>
		/// The width of the report's right margin. Specified in twips (1440 twips = 1 inch).
		/// </summary>
		[DefaultValue(1440d)]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
		public double MarginRight
		{
			get { return _marginRight;}
			set 
			{ 
				if (value < 0) 
					throw new ArgumentException(Strings.TalleRenStrings.MarginsCannotBeNegative);
				if (_marginRight != value) 
				{ 
					// Right margin also takes part in the Auto orientation check, which is why the
					// layout is marked dirty.
					_marginRight = value;
					// this doesn't affect the page width.
					_layoutDirty = true;
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region MarginTop
		/// <summary>
		/// The width of the report's top margin. Specified in twips (1440 twips = 1 inch).
		/// </summary>
		[DefaultValue(1440d)]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
		public double MarginTop
		{
			get { return _marginTop;}
			set 
			{ 
				if (value < 0) 
					throw new ArgumentException(Strings.TalleRenStrings.MarginsCannotBeNegative);
				// Top and bottom margins are read only while rendering, so they do not mark the
				// layout dirty.
				if (_marginTop != value) 
				{ 
					_marginTop = value; 
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region MarginBottom
		/// <summary>
		/// The width of the report's bottom margin. Specified in twips (1440 twips = 1 inch).
		/// </summary>
		[DefaultValue(1440d)]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
		public double MarginBottom
		{
			get { return _marginBottom;}
			set 
			{ 
				if (value < 0) 
					throw new ArgumentException(Strings.TalleRenStrings.MarginsCannotBeNegative);
				if (_marginBottom != value) 
				{ 
					_marginBottom = value; 
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region Columns
		/// <summary>
		/// The number of columns in the report. Specifying a value greater
		/// than one will create newspaper-style columns.  
		/// </summary>
        [DefaultValue(1)]
		public int Columns
		{
			get { return _columns;}
			set 
			{ 
				// Zero or negative column counts throw, which keeps column arithmetic from using a
				// count below one.
				if (value <= 0) 
					throw new ArgumentException(Strings.Layout.Errors.InvalidColumnCount);
				if (_columns != value) 
				{ 
					_columns = value; 
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region ColumnLayout
		/// <summary>
		/// Sets detail section layout method for multi-column reports.  
        /// Specifying <see cref="TalleRen.ColumnLayoutEnum.Down"/> will use column-based layout.
		/// </summary>
        [System.ComponentModel.DefaultValue(ColumnLayoutEnum.Down)]
		public ColumnLayoutEnum ColumnLayout
		{
			get { return _columnLayout;}
			set 
			{ 
				if (_columnLayout != value) 
				{ 
					_columnLayout = value; 
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region PaperSize
		/// <summary>
        /// Sets the size of the paper. By default, specifying <see cref="PaperKind.Custom"/> will use <see cref="CustomWidth"/> and <see cref="CustomHeight"/> to determine the paper size.
		/// Specifying any other value will use the standard paper size. 
		/// </summary>
        [System.ComponentModel.DefaultValue(PaperKind.Custom)]
		[ComVisible(false)]
		public PaperKind PaperSize
		{
			get { return _paperSize;}
			set 
			{ 
				if (_paperSize != value) 
				{ 
					// A paper size change is applied by SetupPaperSize on the next PageSize read
					// or StartDoc.
					_paperSize = value; 
					_layoutDirty = true;
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region CustomWidth
		/// <summary>
		/// Custom paper width.  Specified in twips.
		/// </summary>
        [DefaultValue(0d)]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        public double CustomWidth
		{
			get { return _customPageWidth;}
			set 
			{ 
				// No range check: a zero or negative custom size makes SetupPaperSize fall back to
				// the default letter size.
				if (_customPageWidth != value) 
				{ 
					_customPageWidth = value; 
					_layoutDirty = true;
					OnPropertyChanged();
				} 
			}
		}
		#endregion

		#region CustomHeight
		/// <summary>
		/// Custom paper height.  Specified in twips.
		/// </summary>
        [DefaultValue(0d)]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        public double CustomHeight
		{
			get { return _customPageHeight;}
			set 
			{ 
				if (_customPageHeight != value) 
				{ 
					_customPageHeight = value; 
					_layoutDirty = true;
					OnPropertyChanged();
				} 
			}
		}
		#endregion
		
		#region Orientation
		/// <summary>
		/// The default page orientation for the report.
		/// </summary>
        [DefaultValue(OrientationEnum.Auto)]
		public OrientationEnum Orientation
		{
			get { return _orientation;}
			set 
			{ 
				if (_orientation != value) 
				{ 
					_orientation = value; 
					_layoutDirty = true;
					OnPropertyChanged();
				} 
			}
		}
		#endregion
		
		#region PageHeader
		/// <summary>
		/// Controls how the Page Header section is displayed in combination with the Report Header 
		/// and Report Footer sections.
		/// </summary>
		[DefaultValue(HdrFtrEnum.AllPages)]
		public HdrFtrEnum PageHeader
		{
			get { return _pageHeader;}
			set 
			{ 
				if (_pageHeader != value) 					
				{ 
					_pageHeader = value; 
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region PageFooter
		/// <summary>
		/// Controls how the Page Footer section is displayed in combination with the Report Header 
		/// and Report Footer sections.
		/// </summary>
		[DefaultValue(HdrFtrEnum.AllPages)]
		public HdrFtrEnum PageFooter
		{
			get { return _pageFooter;}
			set 
			{ 
				if (_pageFooter != value) 
				{ 
					_pageFooter = value; 
					OnPropertyChanged();
				}
			}
		}
		#endregion
		
		#region Picture
		/// <summary>
		/// A background image to display on the page.
		/// </summary>
		[DefaultValue(null)]
		[Editor("C1.TalleRen.Design.PictureHolderEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
		public object Picture
		{
			get { return _pic;}
			set 
			{
				// Always wraps the value, even null, so _pic is non-null after any assignment.
				// There is no equality check, so every assignment marks the report dirty.
				_pic = new C1.TalleRen.Util.PictureHolder(value);
				OnPropertyChanged();
			}
		}
		#endregion

		#region PictureAlign
		/// <summary>
		/// Determines how the background <see cref="Picture"/> is aligned on the page.  This
		/// is a more 'standard' way of aligning the picture if you do not need any of the other
		/// options.
		/// </summary>
        [DefaultValue(PictureAlignEnum.CenterMiddle)]
		[Editor("C1.TalleRen.Design.PictureAlignEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
		public PictureAlignEnum PictureAlign
		{
			get { return _picAlign;}
			set 
			{ 
				if (_picAlign != value) 
				{ 
					_picAlign = value;
					// Stretch, Zoom and Tile also set the matching scale through the PictureScale
					// setter. Other alignments leave the scale unchanged, which is why Clear sets
					// the alignment before the scale.
					switch(_picAlign)
					{
						case PictureAlignEnum.Stretch:
							this.PictureScale = PictureScaleEnum.Stretch;
							break;
						case PictureAlignEnum.Zoom:
							this.PictureScale = PictureScaleEnum.Scale;
							break;
						case PictureAlignEnum.Tile:
							this.PictureScale = PictureScaleEnum.Tile;
							break;
					}
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region PictureScale
		/// <summary>
		/// Determines how the background <see cref="Picture"/> is scaled on the page. Please
		/// note, some scaling may not be degrade gracefully backwards (such as 
		/// <see cref="PictureScaleEnum.CombineDownScale"/>).
		/// </summary>
		[DefaultValue(PictureScaleEnum.Clip)]
		public PictureScaleEnum PictureScale
		{
			get { return _picScale;}
			set 
			{ 
				if (_picScale != value) 					
				{ 
					_picScale = value; 
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region PictureShow
		/// <summary>
		/// Determines how the background <see cref="Picture"/> is used on the report document. By
		/// default this is <see cref="PictureShowEnum.AllPages"/>.
		/// </summary>
		[DefaultValue(PictureShowEnum.AllPages)]
		public PictureShowEnum PictureShow
		{
			get { return _picShow;}
			set 
			{ 
				if (_picShow != value) 					
				{ 
					_picShow = value; 
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region LabelSpacingX
		/// <summary>
		/// Extra horizontal spacing between each layout column.  Calculate the
		/// final <see cref="Width"/> by subtracting the <see cref="LabelSpacingX"/> for
		/// each column. This is useful for preprinted forms.
		/// </summary>
		[DefaultValue(0d)]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
		public double LabelSpacingX
		{
			// LabelSpacingX and LabelSpacingY are stored and reported as changes only; none of the
			// positioning in this class reads them.
			get { return _labelSpacingX;}
			set 
			{ 
				if (_labelSpacingX != value) 
				{ 
					_labelSpacingX = value;
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region LabelSpacingY
		/// <summary>
		/// Extra vertical spacing between each layout column.  Set to the total vertical
		/// spacing of a column minus the height of the column. Specified in twips. This 
		/// is useful for preprinted forms.
		/// </summary>
		[DefaultValue(0d)]
        [TypeConverter("C1.TalleRen.Design.PageUnitConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
		public double LabelSpacingY
		{
			get { return _labelSpacingY;}
			set 
			{ 
				if (_labelSpacingY != value) 
				{ 
					_labelSpacingY = value;
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#endregion

		#region ** public read-only layout settings

        [Browsable(false)]
        public IDictionary OverlayReplacements
        {
            // Returns the live dictionary, not a copy, so changes made by callers affect overlay
            // rendering.
            get { return _overlayReplacements; }
        }

        #region PageSize
        /// <summary>
        /// Gets the full size of the report page or of a single label.
        /// </summary>
        [Browsable(false)]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public System.Drawing.SizeF PageSize
        {
            get
            {
                // Recomputes the paper size lazily when a setter has marked the layout dirty.
                if (_layoutDirty)
                    SetupPaperSize();
                return _pageSize;
            }
        }
        #endregion

        #region ParentReport
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TalleRen ParentReport
        {
            get { return _ownerReport; }
        }

        /// <summary>
        /// Perfroms a "deep copy" of <see cref="Layout"/> object.
        /// </summary>
        /// <returns>A cloned Layout object.</returns>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal Layout Clone()
        {
            // MemberwiseClone copies fields shallowly, so the clone shares the document, style
            // cache, lists and dictionaries with this layout.
            Layout result = (Layout)this.MemberwiseClone();
            return result;
        }        

        #endregion
        #endregion

        #region Render Helper Methods

        internal void SetCurrPageScript(int value)
        {
            // The shown number is stored even when no page exists yet; the page's PageNo is
            // updated only when _currPage points at an existing page.
            _currPageScript = value;
            if (_currPage >= 1 && _currPage <= _doc.Pages.Count)
            {
                C1Page pg = _doc.Pages[_currPage - 1];
                pg.PageNo = value;
            }
        }

        internal void ClearDoc()
        {
            // Saves the three document settings around Clear and writes them back, so they keep
            // their values whatever Clear resets.
            bool useGdiPlusTextRendering = _doc.UseGdiPlusTextRendering;
            EmfType emfType = _doc.EmfType;
            DocumentOriginEnum origin = _doc.Origin;
            _doc.Clear();
            _doc.EmfType = emfType;
            _doc.UseGdiPlusTextRendering = useGdiPlusTextRendering;
            _doc.Origin = origin;
        }

        #region low-level rendering helper
        
        /// <summary>
        /// In reflowable mode Y becomes an expression relative to the top of the page at index
        /// _currPage - 1, offset by the position minus that page's top margin, so the element
        /// follows its page when the document reflows. For example, Y 2000 with a 1440 top margin
        /// becomes that page's top plus 560. Other modes use an absolute twip length.
        /// </summary>
        private LengthBase CreateY(double v)
        {
            if (_ownerReport.PageRenderingMode == PageRenderingMode.ReflowableDocument)
                return new LengthExp(new LengthRef(new LengthRef.UnitRefElem(ReferenceEnum.PageIndex, _currPage - 1), DimensionEnum.Top), v - _doc.Pages[_currPage - 1].PageSettings.TopMargin.Value, LengthExp.Add);
            else
                return new LengthAbs(v, UnitTypeEnum.Twip);
        }

        /// <summary>
        /// Same as CreateY for the horizontal position, relative to the page's left edge and left
        /// margin.
        /// </summary>
        private LengthBase CreateX(double v)
        {
            if (_ownerReport.PageRenderingMode == PageRenderingMode.ReflowableDocument)
                return new LengthExp(new LengthRef(new LengthRef.UnitRefElem(ReferenceEnum.PageIndex, _currPage - 1), DimensionEnum.Left), v - _doc.Pages[_currPage - 1].PageSettings.LeftMargin.Value, LengthExp.Add);
            else
                return new LengthAbs(v, UnitTypeEnum.Twip);
        }

        /// <summary>
        /// Y is always built fresh because it depends on the current page. X, width and height are
        /// cached per provider and rebuilt only when their value changes, so rendering the same
        /// field many times reuses the same length objects.
        /// </summary>
        private void GetLength(ILengthCacheProvider lcp, double x, double y, double width, double height, out LengthBase lx, out LengthBase ly, out LengthAbs lwidth, out LengthAbs lheight)
        {
            ly = CreateY(y);
            if (lcp == null)
            {
                lx = CreateX(x);
                lwidth = new LengthAbs(width, UnitTypeEnum.Twip);
                lheight = new LengthAbs(height, UnitTypeEnum.Twip);
            }
            else
            {
                if (lcp.LengthCache == null)
                {
                    lcp.LengthCache = new LengthCache();
                    lcp.LengthCache.X = x;
                    lcp.LengthCache.Width = width;
                    lcp.LengthCache.Height = height;
                    lcp.LengthCache.LX = CreateX(x);
                    lcp.LengthCache.LWidth = new LengthAbs(width, UnitTypeEnum.Twip);
                    lcp.LengthCache.LHeight = new LengthAbs(height, UnitTypeEnum.Twip);
                }
                else
                {
                    if (lcp.LengthCache.X != x)
                    {
                        lcp.LengthCache.X = x;
                        lcp.LengthCache.LX = CreateX(x);
                    }
                    if (lcp.LengthCache.Width != width)
                    {
                        lcp.LengthCache.Width = width;
                        lcp.LengthCache.LWidth = new LengthAbs(width, UnitTypeEnum.Twip);
                    }
                    if (lcp.LengthCache.Height != height)
                    {
                        lcp.LengthCache.Height = height;
                        lcp.LengthCache.LHeight = new LengthAbs(height, UnitTypeEnum.Twip);
                    }
                }
                lx = lcp.LengthCache.LX;
                lwidth = lcp.LengthCache.LWidth;
                lheight = lcp.LengthCache.LHeight;
            }
        }

        /// <summary>
        /// Renders the element by inserting the render object and its fragment into the document render tree.
        /// </summary>
        internal void RenderDirect(ILengthCacheProvider lcp, RenderObject ro, RenderFragment rf, double x, double y, double width, double height)
        {
            // The current page is set first because the fragment's page area and the page fragment
            // list are taken from it.
            _doc.CurrentPage = _doc.Pages[_currPage - 1];
            LengthAbs lwidth, lheight;
            LengthBase lx, ly;
            GetLength(lcp, x, y, width, height, out lx, out ly, out lwidth, out lheight);
            ro.X = lx;
            ro.Y = ly;
            ro.Width = lwidth;
            ro.Height = lheight;
            // The fragment bounds stay absolute twips even when the object's X and Y are
            // page-relative expressions.
            rf.Bounds = new RectangleD(x, y, width, height);
            rf.PageArea = _doc.CurrentPage.ResolvedPage.Body;
            ro.Fragments.Add(rf);
            // Default and reflowable modes insert the object into the document tree. AsMetafiles
            // only resolves it and draws the fragment into the open page metafile, which needs
            // NewPageImage to have run for this page. Any other mode leaves the object out of
            // both.
            switch (_ownerReport.PageRenderingMode)
            {
                case PageRenderingMode.Default:
                case PageRenderingMode.ReflowableDocument:
                    {
                        _doc.Body.Children.Add(ro);
                        _doc.CurrentPage.Fragments.Add(rf);
                        ro.ResolvingFinished();
                    }
                    break;
                case PageRenderingMode.AsMetafiles:
                    {
                        ro.ResolvingFinished();
                        rf.Draw(_pageGraphics, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Renders the element by inserting the render object and its fragment into the document render tree.
        /// </summary>
        internal void RenderDirect(ILengthCacheProvider lcp, RenderObject ro, RenderFragment rf, RectangleD bounds)
        {
            // Unpacks a rectangle whose coordinates are in twips.
            RenderDirect(lcp, ro, rf, bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        #endregion

        internal void OnPropertyChanged()
        {
            // Every public setter reports changes through here, marking the owner report as
            // modified.
            if (_ownerReport != null)
                _ownerReport.IsDirty = true;
        }

        /// <summary>
        /// Test to see if the current report is a subreport to another report.
        /// </summary>
        /// <returns>True if this object is attached to a subreport.</returns>
        internal bool IsSubreport()
        {
            // Delegates to the owner report, so a null owner throws here.
            return _ownerReport.IsSubreport();
        }
        #endregion

        #region Helper methods (from TalleRen.pas)

        #region Clear
		/// <summary>
		/// Clears the specified <see cref="Layout"/> object to the default values.
		/// </summary>
		internal void Clear(bool clearDocument)
		{
			double oneInch;

			// The chained assignment sets oneInch to 1440 and the bottom and top margins to it,
			// all through their setters.
			MarginTop = MarginBottom = oneInch = 1440;		// 1 inch
			MarginRight = MarginLeft = oneInch;
			// 9360 twips is 6.5 inches: 8.5 inch letter paper minus two one-inch margins.
			Width = 9360;					// 6.5 inches
			Columns = 1;
			ColumnLayout = ColumnLayoutEnum.Down;
			Picture = null;
			Orientation = OrientationEnum.Auto;
            PageHeader = PageFooter = HdrFtrEnum.AllPages;
			PictureShow = PictureShowEnum.AllPages;
			PaperSize = PaperKind.Custom;
			CustomWidth = CustomHeight = 0;
			// The alignment comes before the scale, so the Clip scale is the final value even if
			// the alignment setter changed it.
			PictureAlign = PictureAlignEnum.CenterMiddle;
			PictureScale = PictureScaleEnum.Clip;
			LabelSpacingX = 0;
			LabelSpacingY = 0;

			// Forced so the paper size is recomputed even when no setter saw a changed value.
			_layoutDirty = true;
			_currBottom = 0;
			_curColumnEmpty = true;
			_rowTop = 0;
			_rowMax = 0;

            if (clearDocument)
                ClearDoc();
            // The cache is emptied so styles made for an earlier document are not reused.
            _styleCache.Clear();
        }

		#endregion

        #region rendering (from Layout.pas)

        #region StartDoc
        /// <summary>
		/// Prepares the <see cref="Layout"/> object to begin rendering pages.
		/// </summary>
		internal void StartDoc()
		{
			Section sec;

			// Only a top-level report resets paging state and starts the document; a subreport
			// continues on the current page of its host.
			if (!this.IsSubreport())
			{
				_originalWidth = _width;

				_renderGroup = new ArrayList();
                _fieldOverlays = new ArrayList();
                _repeatedGroupFooters = new List<RepeatedGroupFooter>();

				_pendingPageBreak = 0;
				_currCol = 1;
				_currBottom = 0;
				_currPage = 1;
                // A custom start page number of zero or less means numbering starts at 1.
                _currPageScript = _ownerReport.CustomStartPageNo <= 0 ? 1 : _ownerReport.CustomStartPageNo;
				_currX = _marginLeft;
				_currY = _marginTop;
				_pageTop = _marginTop;
				_pageLeft = _marginLeft;
				// Letter portrait size in twips until SetupPaperSize replaces it just below.
				_pageHeight = 15840;
				_pageWidth = 12240;

				_pageDirty = false;
				_isRenderingHeader = false;
				_isRenderingFooter = false;
				_isRenderingPageHdrFtr = false;
				_pageHasHeader = false;

                _overlayReplacements.Clear();

				// Must precede InitDoc, which sizes the document pages from _pageSize.
				this.SetupPaperSize();

				InitDoc();
				// StartDoc creates the first page, which the PageNo assignment and NewPageImage
				// then index as page one.
				_doc.StartDoc();
                _doc.Pages[_currPage - 1].PageNo = _currPageScript;

                if (_ownerReport.PageRenderingMode == PageRenderingMode.AsMetafiles)
                    NewPageImage();

                _ownerReport.FireStartPage();

                // An export filter, when present, is told that the report is starting.
                ExportFilter ef = _ownerReport.GetExportFilter();
                if (ef != null)
                    ef.StartReport(_ownerReport);
			}
            // Runs for subreports too, so every field's last value is cleared when any report
            // starts.
            ClearLastFieldValues(false);

			// The first page gets the background for AllPages and FirstPage; NewPage handles the
			// later pages.
			if (_picShow == PictureShowEnum.AllPages || _picShow == PictureShowEnum.FirstPage)
				this.RenderBackgroundPicture();

			// Pre-calculate footer
			sec = _ownerReport.GetSection(SectionTypeEnum.Footer, false);
			if (sec != null)
			{
				// Calculates the report footer before anything is rendered.
				sec.Calculate();
			}

            // Render header
            sec = _ownerReport.GetSection(SectionTypeEnum.Header, false);
			if (sec != null)
			{
				// The header flags are set around rendering so NewPage and RenderFooters can see
				// that this page carries the report header.
				_isRenderingHeader = true;
				_pageHasHeader = true;
				sec.Render(); 
				_isRenderingHeader = false;
			}

			// Should we fire a page header or not?
			bool doFirePageHeader = true;
			if (sec != null)
			{
				// When a report header exists, NotWithReportHdr and NotWithReportHdrFtr suppress
				// the page header on the first page.
				if(_pageHeader == HdrFtrEnum.NotWithReportHdr || _pageHeader == HdrFtrEnum.NotWithReportHdrFtr)
					doFirePageHeader = false; 
			}

			// A break still pending from a page footer, or a subreport, also suppresses the page
			// header.
			if (_pendingPageBreak != 0) 
				doFirePageHeader = false;

			if (this.IsSubreport()) 
				doFirePageHeader = false;

			// Need to render pageheader?
			sec = _ownerReport.GetSection(SectionTypeEnum.PageHeader, false);
			if(doFirePageHeader && sec != null) 
				this.RenderPageHeaderFooter(sec);

			// Down columns restart at this Y, just below the headers.
			_pageTop = _currY;
            DataSource source = _ownerReport._dataSource;
            // Remembers which record begins the page, or -1 without a data source.
            _bkmkPageTop = source != null ? source.GetBookmark() : -1;
		}
        #endregion

        #region ResumeDoc
        /// <summary>
		/// Resumes generating the document. This has no effect for subreports or while the document is generating.
		/// </summary>
        internal void ResumeDoc()
        {
            if (IsSubreport())
                return;

            // A document that is still generating is not resumed.
            if (_doc.BusyState == C1.FenleVel.BusyStateEnum.Generating)
                return;

            _doc.ResumeDoc();
        }
        #endregion

        #region EndDoc
        /// <summary>
		/// Prepares the <see cref="Layout"/> object to end rendering pages.
		/// </summary>
		internal void EndDoc()
		{
			if (IsSubreport())
				return;			

			// Subreports have returned already, so only the top-level report closes the document.
			_doc.EndDoc();

            // Reflowable is enabled only after generation ends, because pages are placed at fixed
            // positions while rendering.
            if (_ownerReport.PageRenderingMode == PageRenderingMode.ReflowableDocument)
                _doc.Reflowable = true;

            ExportFilter ef = _ownerReport.GetExportFilter();
            if (ef != null)
                ef.EndReport();
		}
        #endregion

        #region RenderFooters
        /// <summary>
		/// Finish out the current page by printing the necessary footers.
		/// </summary>
		internal void RenderFooters()
		{
			Section secFtr;

            // True when there is no export filter or the filter reports paged output.
            ExportFilter ef = _ownerReport.GetExportFilter();
            // always true if no export filter is defined, only if ef is not null, ef.IsPaged could be false.
            bool isPaged = ef == null || ef.IsPaged();

			_layoutDirty = false;

			// Open groups are forgotten for a top-level report because the report is ending.
			if (!this.IsSubreport())
                _renderGroup.Clear();

            // Works on the layout returned by the owner's GetLayout, which may be a different
            // instance from this one.
            Layout layout = _ownerReport.GetLayout();
			// check position is within detail section
            if (layout._currY >= layout._rowTop &&
                layout._currY < (layout._rowTop + layout._rowMax))
            {
                layout._currY = layout._rowTop + layout._rowMax;
            }

			secFtr = _ownerReport.GetSection(SectionTypeEnum.Footer, false);
			if (secFtr != null)
			{
				_isRenderingFooter = true;
				secFtr.Render();
				_isRenderingFooter = false;
			}

			// A subreport only fills in its page-count replacements; page footers and page saving
			// belong to the top-level report.
			if (this.IsSubreport())
			{
                this.CloseOverlayReplacementTable();
				return;
			}

			_pendingPageBreak = 0;

			// Should we fire a page footer or not?
			bool doFirePageFooter = true;
			// NotWithReportFtr or NotWithReportHdrFtr drop the page footer when a report footer
			// exists, and NotWithReportHdr or NotWithReportHdrFtr drop it when this page also
			// carries the report header.
			if (secFtr != null)
			{
				if(_pageFooter == HdrFtrEnum.NotWithReportFtr || _pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
					doFirePageFooter = false;
			}

			if (_pageHasHeader)
			{
				if(_pageFooter == HdrFtrEnum.NotWithReportHdrFtr || _pageFooter == HdrFtrEnum.NotWithReportHdr)
					doFirePageFooter = false;
			}

			secFtr = _ownerReport.GetSection(SectionTypeEnum.PageFooter, false);
            // A cancelled report gets no final page footer.
            if (doFirePageFooter && secFtr != null && !_ownerReport.Cancel)
            {
                // In paged output the page footer sits on the bottom margin. For example, 15840 -
                // 1440 - 720 places a 720 twip footer at Y 13680. Non-paged output renders it at
                // the current Y.
                if (isPaged)
                {
                    _currCol = 1;
                    _currY = (_pageHeight - _marginBottom - secFtr.RenderHeight);
                }
                this.RenderPageHeaderFooter(secFtr);
            }

            // The last page is committed and the end-of-page event raised even when no footer was
            // rendered.
            SavePage(_currPage);

            // When the page limit has been reached, Cancel is set back to false as the report
            // finishes.
            if (_ownerReport._maxPages > 0 && _currPage >= _ownerReport._maxPages)
                _ownerReport.Cancel = false;

            // Records whether overlay fields are waiting for RenderOverlays.
            _hasOverlays = _fieldOverlays != null && _fieldOverlays.Count > 0;
		}
        #endregion

        #region RenderOverlays
        /// <summary>
		/// Renders a set of overlay fields to the current page.
		/// </summary>
		internal void RenderOverlays()
		{
            // At this point _currPage is the final page count unless the report supplies a custom
            // count, and every page receives that value.
            int pageCount = _ownerReport.CustomPageCount <= 0 ? _currPage : _ownerReport.CustomPageCount;
            foreach (C1Page pg in _doc.Pages)
                pg.PageCountInt = pageCount;

			if (_fieldOverlays == null || _fieldOverlays.Count == 0) return;

            // After cancellation the pending overlays are discarded without rendering.
            if (_ownerReport.Cancel)
            {
                _fieldOverlays.Clear();
                return;
            }

			// The page-count markers must have values before any overlay text is substituted.
			CloseOverlayReplacementTable();

            ExportFilter ef = _ownerReport.GetExportFilter();
            if (ef != null)
                ef.StartOverlays();

			// _currPage is moved to each overlay's page while rendering and restored at the end.
			int origPage = _currPage;
            RenderImage ri = null;

			_ownerReport.InitProgress(ReportStageEnum.RenderOverlays, _fieldOverlays.Count);

            for (int ndx = 0; ndx < _fieldOverlays.Count; ndx++)
			{
                FieldOverlay fo = (FieldOverlay)_fieldOverlays[ndx];

                // The image is reopened whenever the overlay's page differs from the current one,
                // and always for the first overlay. In metafile mode the page's saved image (the
                // first fragment, placed there by SavePageImage) is drawn into a new metafile so
                // overlays are drawn on top of it, and the finished metafile is assigned back to
                // that image before the next page is opened.
                if (fo._page != _currPage || ndx == 0)
                {
                    if (ri != null)
                    {
                        _pageGraphics.Dispose();
                        _pageGraphics = null;
                        ri.Image = _pageImage;
                        _pageImage.Dispose();
                        _pageImage = null;
                    }
                    _currPage = fo._page;
                    if (_ownerReport.PageRenderingMode == PageRenderingMode.AsMetafiles)
                    {
                        ri = (RenderImage)_doc.Pages[_currPage - 1].Fragments[0].RenderObject;
                        using (Metafile mf = (Metafile)ri.GetImageLinkData().Image)
                        {
                            // WARNING: we cannot use _doc.CreationDpi etc. because these methods create an attached page.
                            // Instead we should use these properties directly.
                            float dpi = _ownerReport.CreationDpi;
                            IntPtr hdc = _ownerReport.CreationGraphics.GetHdc();
                            RectangleF bounds = new RectangleF();
                            bounds.Width = (float)Utils.ConvertUnits(_doc.Pages[_currPage - 1].ResolvedPage.FullWidth, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, dpi);
                            bounds.Height = (float)Utils.ConvertUnits(_doc.Pages[_currPage - 1].ResolvedPage.FullHeight, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, dpi);
                            _pageImage = new Metafile(hdc, bounds, MetafileFrameUnit.Pixel, _ownerReport.EmfType);
                            _ownerReport.CreationGraphics.ReleaseHdc();
                            _pageGraphics = Graphics.FromImage(_pageImage);
                            _pageGraphics.PageUnit = System.Drawing.GraphicsUnit.Pixel;
                            _pageGraphics.DrawImageUnscaled(mf, Point.Empty);
                        }
                    }
                }

                string val = fo._text; // need a copy to avoid recursive (n^2) replaces.

                // Each replacement is applied in turn to the overlay's own text.
                foreach (KeyValuePair<string, string> kvp in _overlayReplacements)
                    val = val.Replace(kvp.Key, kvp.Value);

                // The overlay restores the field's substituted text and saved vertical geometry,
                // and the field is marked not dirty before it renders at the saved position.
                fo._field._value = val;
				fo._field._topCG = fo._topCG;
				fo._field._heightCG = fo._heightCG;

				fo._field._isDirty = false;

				fo._field.Render(this, fo._x, fo._y);
			}

            // Finishes the last reopened page image in the same way as at each change of page.
            if (ri != null)
            {
                _pageGraphics.Dispose();
                _pageGraphics = null;
                ri.Image = _pageImage;
                _pageImage.Dispose();
                _pageImage = null;
            }

			_currPage = origPage;
			_fieldOverlays.Clear();
		}
        #endregion

        #region Private Helper Methods
        /// <summary>
        /// Close page number and page count overlay replacement tables
        /// by replacing field markers with their real values.
        /// </summary>
        private void CloseOverlayReplacementTable()
        {
            // The total is the custom page count when it is positive, otherwise the current page
            // number.
            int pageCount = _ownerReport.CustomPageCount <= 0 ? _currPage : _ownerReport.CustomPageCount;

            // The keys are copied first so values can be assigned while looping over them.
            string[] tableKeys = new string[_overlayReplacements.Keys.Count];
            _overlayReplacements.Keys.CopyTo(tableKeys, 0);

            foreach (string tableKey in tableKeys)
            {
                // A key containing two comma-separated digit runs is a group page count: the first
                // is the group index and the second the index into that group's page counts. For
                // example, a key containing 2,1 and ending with this report's id gets
                // Groups[2]._pageCounts[1], or ? when that index is out of range.
                Match match = Regex.Match(tableKey, "([0-9]+),([0-9]+)");
                if (match.Success)
                {
                    // Only keys ending in an underscore plus the owner's hash code in hex belong
                    // to this report; group keys of other reports are left unchanged.
                    string id = _ownerReport.GetHashCode().ToString("x");
                    if (tableKey.EndsWith("_" + id))
                    {
                        int gp = int.Parse(match.Groups[1].Value);
                        int ix = int.Parse(match.Groups[2].Value);
                        Group g = _ownerReport.Groups[gp];
                        _overlayReplacements[tableKey] = (ix < g._pageCounts.Count) ? g._pageCounts[ix].ToString() : "?";
                    }
                }
                else
                {
                    // A key without the digit pair receives the total page count.
                    _overlayReplacements[tableKey] = pageCount.ToString();
                }
                // A subreport copies each value into the dictionary of the layout returned by its
                // owner's GetLayout, so overlays rendered from there see it.
                if (_ownerReport.IsSubreport())
                    _ownerReport.GetLayout()._overlayReplacements[tableKey] = _overlayReplacements[tableKey];
            }
        }
        
        /// <summary>
        /// Renders the specified header or footer section.
        /// </summary>
        internal void RenderPageHeaderFooter(Section s)
		{
            // The left margin is swapped for the section report's own page margin while it
            // renders, and both the margin and the page-break bottom are restored afterwards.
            double origMarginLeft = _marginLeft, origPageBrkBottom = _pageBrkBottom;
            double pageLeft;
            if (_marginsLeft == null || !_marginsLeft.TryGetValue(s._ownerReport, out pageLeft))
                pageLeft = _pageLeft;
            _marginLeft = pageLeft;
			// While this flag is set, NewPage ignores break requests, so a header or footer cannot
			// start a page.
			_isRenderingPageHdrFtr = true;
            s.Render(true, null);
			_isRenderingPageHdrFtr = false;
            _marginLeft = origMarginLeft;
            _pageBrkBottom = origPageBrkBottom;
		}
        #endregion

        #region SetupPaperSize
        /// <summary>
		/// Determines the size of the paper based on the <see cref="PaperSize"/> enum and the <see cref="Printer"/>'s printer settings.
		/// </summary>
		internal void SetupPaperSize()
		{
			_layoutDirty = false;

            // Default is letter size: 8.5 x 11 inches at 1440 twips per inch.
            _pageWidth = 12240;
            _pageHeight = 15840;
    
            if (_paperSize == PaperKind.Custom && (_customPageHeight > 0 && _customPageWidth > 0))
            {
                _pageWidth = _customPageWidth;
                _pageHeight = _customPageHeight;
            }
            else if (_paperSize != PaperKind.Custom)
            {
				// An unknown paper kind keeps the letter default.
				C1PageSettings.Paper paper = C1PageSettings.PaperByKind(_paperSize);
                if (paper != null)
                {
                    _pageWidth = paper.Width.ConvertUnit(UnitTypeEnum.Twip);
                    _pageHeight = paper.Height.ConvertUnit(UnitTypeEnum.Twip);
                }
            }

            bool printerLandscape = false;
            // Any failure while reading printer settings is swallowed, keeping the size already
            // computed.
            try
            {
                if (_ownerReport.CreationDevice == MeasurementDeviceEnum.Printer
                    && PrinterSettings.InstalledPrinters.Count > 0)
                {
                    // set printer paper
#pragma warning disable 618
                    PrintDoc prDoc = this._ownerReport._printDoc;
                    PrinterSettings ps = prDoc.PrinterSettings;
                    PageSettings pgs = prDoc.DefaultPageSettings;
                    if (_paperSize != PaperKind.Custom)
                    {
                        // Selects the printer's paper of the same kind. If none matches, the
                        // printer keeps its current paper and its size is used.
                        foreach (PaperSize p in ps.PaperSizes)
                        {
                            if (p.Kind == _paperSize)
                            {
                                pgs.PaperSize = p;
                                break;
                            }
                        }
                    }
                    if (_paperSize == PaperKind.Custom && _customPageHeight > 0 && _customPageWidth > 0)
                    {
                        // Converts twips to hundredths of an inch, the unit of PaperSize. For
                        // example, 12240 twips becomes 850.
                        double cw = _customPageWidth / 1440 * 100;
                        double ch = _customPageHeight / 1440 * 100;
                        // Width and height are swapped for a landscape printer because
                        // GetPageBounds swaps them back.
                        pgs.PaperSize = (pgs.Landscape) 
                            ? new PaperSize("Custom", (int)ch, (int)cw)
                            : new PaperSize("Custom", (int)cw, (int)ch);
                    }
                    Rectangle bounds = GetPageBounds(pgs);
#pragma warning restore 618
                    // When the printer reports a size, it overrides the computed size and is
                    // converted back to twips: 850 hundredths becomes 12240 twips.
                    if (bounds.Width > 0 && bounds.Height > 0)
                    {
                        printerLandscape = pgs.Landscape;
                        _pageWidth = bounds.Width / 100.0 * 1440;
                        _pageHeight = bounds.Height / 100.0 * 1440;
                    }
                }
            }
            catch { }

            // check orientation
            bool landscape = false;
            switch (_orientation)
			{
                // The printer size already reflects the printer's orientation, so Portrait and
                // Landscape swap only when the printer is set the other way.
                case OrientationEnum.Portrait:
                    if (printerLandscape)
                        landscape = true;
                    break;
                case OrientationEnum.Landscape:
                    if (!printerLandscape)
                        landscape = true;
                    break;
                case OrientationEnum.Auto:
                    // Auto compares the total content width with the page. Content wider than the
                    // page plus 700 twips on a portrait sheet turns it landscape; content narrower
                    // than the height plus 700 on a landscape sheet turns it portrait. For
                    // example, two 9360 twip columns with one-inch margins give 21600, more than
                    // 12240 + 700, so letter becomes landscape.
                    double calcWidth = _width * _columns + (_marginLeft + _marginRight);
                    if (calcWidth > _pageWidth + 700 && _pageHeight > _pageWidth)
                        landscape = true;
                    if (calcWidth < _pageHeight + 700 && _pageHeight < _pageWidth)
                        landscape = true;
                    break;
            }
			if (landscape)
			{
                double a = _pageWidth;
                _pageWidth = _pageHeight;
				_pageHeight = a; 
			}

			// Stores the final orientation-adjusted size that PageSize and InitDoc use.
			_pageSize = new SizeF((float)(_pageWidth), (float)(_pageHeight));
		}

        private static Rectangle GetPageBounds(PageSettings ps)
        {
            // PaperSize dimensions are hundredths of an inch; for a landscape setting they are
            // swapped to give the printed width and height.
            Rectangle rc = new Rectangle(0, 0, ps.PaperSize.Width, ps.PaperSize.Height);
            if (ps.Landscape)
            {
                int t = rc.Width; rc.Width = rc.Height; rc.Height = t;
            }
            return rc;
        }
        #endregion

        #region GetSectionPrintAtPageBottom
        /// <summary>
        /// Retruns a value indicating whether the section's <see cref="Section.PrintAtPageBottom"/> property applies to the current output mode.
        /// </summary>
        internal bool GetSectionPrintAtPageBottom(Section s)
        {
            ExportFilter ef = _ownerReport.GetExportFilter();
            // always true if no export filter is defined, only if ef is not null, ef.IsPaged could be false.
            bool isPaged = ef == null || ef.IsPaged();
            // Print-at-bottom applies only to paged output.
            return s.PrintAtPageBottom && isPaged;
        }
        #endregion

        #region GetSectionPosition
        /// <summary>
        /// Determines the position at which to print a section.
        /// </summary>
        /// <param name="s">The section to retrieve the position for.</param>
		internal void GetSectionPosition(Section s, out double x, out double y) 
		{
			if (s.Type == SectionTypeEnum.Footer) 
			{
                // A top-level report footer with print-at-bottom is placed to end just above the
                // page footer. For example, 15840 - 1000 - 1440 - 720 gives Y 12680 for a 1000
                // twip footer.
                if (GetSectionPrintAtPageBottom(s) && !s._ownerReport.IsSubreport())
                {
                    Section pgFtr = this._ownerReport.GetSection(SectionTypeEnum.PageFooter, true);
                    _currY = _pageHeight - s.RenderHeight - _marginBottom - (pgFtr == null ? 0 : pgFtr.RenderHeight);
                }
                else if (_columnLayout == ColumnLayoutEnum.Down && _currCol > 1) 
                {
                    _currY = _currBottom > 0 ? _currBottom : _currY;
                    _currCol = 1; 
                }
			}
            bool isGridLayout = (_columnLayout != ColumnLayoutEnum.Down) && _columns > 1;
            // In grid layout a non-detail section starts at the left margin and, if a row is half
            // filled, below that row.
            if (isGridLayout && s.Type != SectionTypeEnum.Detail)
            {
                _currX = _marginLeft;
                if (_currCol > 1)
                {
                    _currY = _rowTop + _rowMax;
                    _currCol = 1;
                }
            }

            if (isGridLayout && s.Type == SectionTypeEnum.Detail)
			{
				// The first column of a grid row fixes the row's top and starts its height
				// tracking; each cell is then placed at the row top, offset by whole column
				// widths. For example, a 3000 twip width in column 3 gives X = 1440 + 6000 = 7440.
				if (_currCol == 1) 
				{ 
					_rowTop = _currY; 
					_rowMax = 0; 
				}
				_currY = _rowTop;
				_currX = _marginLeft + ((_currCol - 1) * _width);

                x = _currX;
                y = _currY;
                return;
			}

            y = _currY;
            bool left;
            // Subreport sections use the cursor's X. A repeated group footer in a one-column
            // report and page headers and footers use the left margin. Otherwise non-detail
            // sections whose type is at most PageFooter use the margin, and detail or later
            // section types use the cursor's X.
            if (s._ownerReport.IsSubreport())
                left = false;
            else if (_columns == 1 && _renderedRepeatedGroupFooter != null)
                left = true;
            else if (_isRenderingPageHdrFtr)
                left = true;
            else
                left = s.Type != SectionTypeEnum.Detail && s.Type <= SectionTypeEnum.PageFooter;
            x = left ? _marginLeft : _currX;
		}
        #endregion

        #region UpdateSectionPosition
        /// <summary>
        /// Updates the section position taking into account the new height of the section.
        /// </summary>
        /// <param name="sectionTop">The original Y position before the section was rendered.</param>
        /// <param name="height">The new height of the rendered section.</param>
		internal void UpdateSectionPosition(double sectionTop, double height) 
		{
			// In grid layout a detail section grows the row height, moves to the next column, and
			// after the last column wraps below the tallest cell. For example, three cells of 500,
			// 800 and 600 twips leave Y at row top + 800.
			if (_columnLayout != ColumnLayoutEnum.Down && _columns > 1 && _currSection == SectionTypeEnum.Detail) 
			{
				if (height > _rowMax) 
					_rowMax = height;

				_currY = _rowTop;
				_currCol++;
				if (_currCol > _columns) 
				{ 
					_currY = _rowTop + _rowMax; 
					_currCol = 1;
				}
            }
			else 
			{
				// If rendering moved the cursor, for example through a page break, the height is
				// corrected so the cursor always ends at sectionTop + height.
				if (sectionTop != _currY) 
					height += (sectionTop - _currY);	
				_currY += height;
			}
		}
        #endregion

        #region GetSpaceLeft
        /// <summary>
		/// Figures out how much space is left on the current page.  This accounts
		/// for the presence of a page footer and current Y position.
		/// </summary>
		internal double GetSpaceLeft()
		{
            ExportFilter ef = _ownerReport.GetExportFilter();
            // always true if no export filter is defined, only if ef is not null, ef.IsPaged could be false.
            bool isPaged = ef == null || ef.IsPaged();

            if (!isPaged)
            {
                // Get space left on non-paged (i.e. growing document) mode 
                // Smaller value could cause too small output, e.g. only 1 record per page
                return 100000.0;
            }
			// Space from the cursor to the bottom margin. For example, 15840 - 1440 - 10000 leaves
			// 4400 twips, minus a 720 page footer gives 3680, minus a 300 repeated group footer
			// gives 3380.
			double desiredY = _pageHeight - _marginBottom - _currY;
			Section secPgF = _ownerReport.GetSection(SectionTypeEnum.PageFooter, false);
			// On page one NotWithReportHdr or NotWithReportHdrFtr remove the page footer's
			// reservation, and while the report footer renders NotWithReportFtr or
			// NotWithReportHdrFtr do the same.
			if (_currPage == 1)
			{
				if(PageFooter == HdrFtrEnum.NotWithReportHdr || PageFooter == HdrFtrEnum.NotWithReportHdrFtr)
					secPgF = null;
			}
			if (_currSection == SectionTypeEnum.Footer)
			{
				if(_pageFooter == HdrFtrEnum.NotWithReportFtr || _pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
					secPgF = null;
			}

			if (secPgF != null) 
				desiredY -= secPgF.RenderHeight;
            
            // The repeated footers' heights are not reserved while one of them is being rendered.
            if (_renderedRepeatedGroupFooter == null)
                foreach (RepeatedGroupFooter rgf in _repeatedGroupFooters)
                    desiredY -= rgf.RenderHeight;

			return desiredY;
		}
        #endregion

        #region AlignToBottom
        /// <summary>
        /// Calculates a Y value so that an element of height h is aligned
        /// to the bottom margin.
        /// </summary>
        internal double AlignToBottom(double h)
        {
            Section secPgF = _ownerReport.GetSection(SectionTypeEnum.PageFooter, false);
            // For example, h = 600 with a 720 page footer on letter gives 15840 - 600 - 1440 - 720
            // = 13080.
            return _pageHeight - h - _marginBottom - (secPgF == null ? 0 : secPgF.RenderHeight);
        }
        #endregion

        #region RenderRepeatedGroupFooters
        private void RenderRepeatedGroupFooter(RepeatedGroupFooter rgf)
        {
            // A footer that is not marked for printing is skipped.
            if (!rgf.Print) return;
            double pageLeft;
            if (_marginsLeft == null || !_marginsLeft.TryGetValue(rgf.Section._ownerReport, out pageLeft))
                pageLeft = _pageLeft;
            // The margin is not restored here; RenderRepeatedGroupFooters restores it after all
            // footers.
            _marginLeft = pageLeft;
            // set database into correct state.
            DataSource source = rgf.Section._ownerReport.DataSource;
            // Moves the data source to the record saved with the footer so its fields show that
            // record, then returns to the previous position.
            int origBmk = source.GetBookmark();
            source.SetBookmark(rgf.Bookmark);
            _renderedRepeatedGroupFooter = rgf;
            rgf.Section.Render(true, null);
            _renderedRepeatedGroupFooter = null;
            source.SetBookmark(origBmk);
            // Clearing the mark keeps the footer from rendering again at a later break unless it
            // is marked again.
            rgf.Print = false;
        }

        private void RenderRepeatedGroupFooters()
        {
            if (_repeatedGroupFooters == null || _repeatedGroupFooters.Count <= 0)
                return;

            double origPageBrkBottom = _pageBrkBottom, origCurrY = _currY, origMarginLeft = _marginLeft;

            // find limit for render group footers backwards
            int i = 0;
            // Finds the first footer that is either not marked for printing or prints at the page
            // bottom.
            for (; i < _repeatedGroupFooters.Count && (_repeatedGroupFooters[i].Print && !GetSectionPrintAtPageBottom(_repeatedGroupFooters[i].Section)); i++)
                ;
            // Footers after that index render at the current Y, from the end of the list
            // backwards. Those from that index down to zero are stacked against the bottom: their
            // printing heights are summed, Y is aligned with AlignToBottom, and they render from
            // that index down to zero. For example, heights 300 and 400 at indexes 0 and 1 give a
            // 700 twip block ending above the page footer.
            if (i < _repeatedGroupFooters.Count)
            {
                // render group footers sections above specified one.
                for (int j = _repeatedGroupFooters.Count-1; j > i; j--)
                    RenderRepeatedGroupFooter(_repeatedGroupFooters[j]);
                // collect height of all base group footers
                double totalHeight = 0;
                for (int j = i; j >= 0; j--)
                    if (_repeatedGroupFooters[j].Print)
                        totalHeight += _repeatedGroupFooters[j].RenderHeight;
                // put _currY
                _currY = AlignToBottom(totalHeight);
                // render base group footers
                for (int j = i; j >= 0; j--)
                    RenderRepeatedGroupFooter(_repeatedGroupFooters[j]);
            }
            else
            {
                // there is no "printAtBottom" footers.
                for (int j = _repeatedGroupFooters.Count - 1; j >= 0; j--)
                    RenderRepeatedGroupFooter(_repeatedGroupFooters[j]);
            }

            // The cursor, margin and break bottom are restored so the break can continue from
            // where it was requested.
            _marginLeft = origMarginLeft;
            _pageBrkBottom = origPageBrkBottom;
            _currY = origCurrY;
        }
        #endregion

        #region NewPage
        /// <summary>
		/// Forces a page break in the document and resets the layout engine.
		/// </summary>
        internal void NewPage(int flags, bool usePreviousForFooter)
		{
			// Breaks requested while a page header or footer renders are ignored.
			if (_isRenderingPageHdrFtr) return;

            ExportFilter ef = _ownerReport.GetExportFilter();
            // Despite its name, this is true only when an export filter reports non-paged output.
            bool isPaged = false;
            if (ef != null && !ef.IsPaged())
                isPaged = true;

            // Outside that mode a break flagged IgnoreOnPageFooter is stored and applied by the
            // next NewPage call.
            if ((flags & (int)Section.BreakFlags.IgnoreOnPageFooter) != 0)
            {
                // no page breaks in custom page footer when not in paged mode.
                if (isPaged)
                    return;
				_pendingPageBreak = flags;
				return;
			}

			flags |= _pendingPageBreak;
			_pendingPageBreak = 0;
			_pageBrkBottom = 0;

            // A column break happens only in Down layout, before the last column, without the
            // Always flag, and not while a section typed after Detail up to PageFooter is current.
            // For example, with three columns a break in column 2 moves to column 3.
            bool hasColumnBreak = _columnLayout == ColumnLayoutEnum.Down;
            if (_currCol >= _columns || (flags & (int)Section.BreakFlags.Always) != 0)
                hasColumnBreak = false;
            if (_currSection > SectionTypeEnum.Detail && _currSection <= SectionTypeEnum.PageFooter)
                hasColumnBreak = false;
            
            // In non-paged export only column breaks proceed.
            if (isPaged && !hasColumnBreak)
                return;

			// in reflowable mode: column-based layout columns should be created only if
            // there is something in previous one.
            if (hasColumnBreak)
			{
                RenderRepeatedGroupFooters();

				// An empty column is not left behind, although the repeated group footers were
				// already rendered.
				if (_curColumnEmpty) 
					return;
				_curColumnEmpty = true;

				// start a new column
				_currX = _marginLeft + ( _currCol * _width);
				_currCol++;
				// check if bottom needs to be captured.
				_currBottom = (_currY > _currBottom) ? _currY : _currBottom;
				_currY = _pageTop;

				// Walks the old list while _renderGroup is rebuilt in the same order, so rendering
				// the repeated headers does not disturb the loop.
				ArrayList orig = _renderGroup;
				_renderGroup = new ArrayList();
				for (int i=0; i<orig.Count; i++)
				{
					RenderGroup rg = (RenderGroup)orig[i];
					_renderGroup.Add(rg);
					if (rg._repeat) 
					{
						Section s = rg._group.SectionHeader;
						if (s.Repeat) 
						{
							SectionTypeEnum curr = _currSection;
							// In multi-column Down layout the header renders in place at the
							// column's X; otherwise it is routed through RenderPageHeaderFooter at
							// the page margin.
							if (this.Columns > 1 && this.ColumnLayout == ColumnLayoutEnum.Down)
							{
								// support column-based repeated group header layout
								s.Render(true, null);
							}
							else
							{
								this.RenderPageHeaderFooter(s); 
							}
							_currSection = curr;
						}
					}
				}
			} 
			else 
			{
                RenderRepeatedGroupFooters();
                // start a new page
                Section secPgF = _ownerReport.GetSection(SectionTypeEnum.PageFooter, false);
				// The page footer is dropped under the same report footer and report header rules
				// as in RenderFooters, and also in non-paged export.
				if (_isRenderingFooter && _currSection == SectionTypeEnum.Footer)
				{
					if(_pageFooter == HdrFtrEnum.NotWithReportFtr || _pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
						secPgF = null;
				}
				if (_isRenderingHeader || _pageHasHeader || _nextSection == SectionTypeEnum.Header)
				{
					if(_pageFooter == HdrFtrEnum.NotWithReportHdr || _pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
						secPgF = null;
				}

				if (isPaged)
					secPgF = null;

                DataSource source = _ownerReport._dataSource;
                if (secPgF != null)  
				{
                    _currCol = 1;
                    // The page footer sits on the bottom margin, in the first column.
                    _currY = _pageHeight - _marginBottom - secPgF.RenderHeight;
                    SectionTypeEnum orig = _currSection;

                    // If the data source has moved past the page's first record, it steps back one
                    // so the footer shows the last record placed on the page, then the bookmark is
                    // restored.
                    if (usePreviousForFooter && source != null)
                    {
                        int bmk = source.GetBookmark();
                        if (bmk != _bkmkPageTop)
                            source.MovePrevious();

                        this.RenderPageHeaderFooter(secPgF);
                        source.SetBookmark(bmk);
                    }
                    else
                        this.RenderPageHeaderFooter(secPgF);
					 
					 _currSection = orig;
				}

                // Reaching the page limit cancels the report without saving the page or starting a
                // new one.
                if (_ownerReport._maxPages > 0 && _currPage >= _ownerReport._maxPages)
                {
                    _ownerReport._cancel = true;
                    return;
                }
				// Commits the page and raises the end-of-page event; if the report is cancelled
				// afterwards, no new page starts.
				SavePage(_currPage);
                if (_ownerReport._cancel)
                    return;
                   
				_currPage++;
                _currPageScript++;

                // Groups that are counting pages get one more page in their latest count;
                // CloseOverlayReplacementTable reads these counts.
                foreach (RenderGroup rg in _renderGroup)
                {
                    Group g = rg._group;
                    ArrayList cnts = g._pageCounts;
                    if (cnts.Count > 0 && g._countingPages)
                        cnts[cnts.Count - 1] = (int)cnts[cnts.Count - 1] + 1;
                }

                // Margins are applied before NewPage so the new page takes the current values.
                SetDocMargins();
                _doc.NewPage();
                _curColumnEmpty = true;
                _doc.Pages[_currPage-1].PageNo = _currPageScript;

                if (_ownerReport.PageRenderingMode == PageRenderingMode.AsMetafiles)
                    NewPageImage();

                _ownerReport.FireStartPage();

                if (ef != null)
                    ef.NewPage();

				// The cursor returns to the top-left corner inside the margins, in the first
				// column.
				_currCol = 1;
				_currY = _marginTop;
				_currX = _marginLeft;
				_currBottom = 0;

				_pageDirty = false;
				_pageHasHeader = false;

				// Later pages get the background for AllPages and AllButFirstPage.
				if (_picShow == PictureShowEnum.AllPages || _picShow == PictureShowEnum.AllButFirstPage)
					RenderBackgroundPicture();

				// Reset lastvalue accumulators
                this.ClearLastFieldValues(true);

				// Render pageheader
                secPgF = _ownerReport.GetSection(SectionTypeEnum.PageHeader, false);
				// Page header suppression mirrors the footer rules, and the page header is always
				// skipped while the report header renders and in non-paged export.
				if(_isRenderingFooter)
				{
					if(_pageHeader == HdrFtrEnum.NotWithReportFtr || _pageHeader == HdrFtrEnum.NotWithReportHdrFtr)
						secPgF = null;
				}
				if(_pageHasHeader)
				{
					if(_pageHeader == HdrFtrEnum.NotWithReportHdr || _pageHeader == HdrFtrEnum.NotWithReportHdrFtr)
						secPgF = null;
				}
				if(_isRenderingHeader)
					secPgF = null;
				
				if (isPaged)
					secPgF = null;
                
                if (secPgF != null) 
				{
					SectionTypeEnum orig = _currSection;	// Don't lose the page leve counter
					this.RenderPageHeaderFooter(secPgF);
					_currSection = orig;
				}

				// The page top and the first grid row begin below the page header.
				_pageTop = _currY;
					
                // start a new row
				_rowTop = _currY;
				_rowMax = 0;

                // Records the page's first record for the footer check at the next break.
                _bkmkPageTop = source != null ? source.GetBookmark() : -1;

                if (!isPaged) // repeat the group headers in paged mode
                {
                    ArrayList orig = _renderGroup;
                    _renderGroup = new ArrayList();
                    for (int i = 0; i < orig.Count; i++)
                    {
                        RenderGroup rg = (RenderGroup)orig[i];
                        _renderGroup.Add(rg);
                        if (rg._repeat)
                        {
                            Section s = rg._group.SectionHeader;
                            if (s.Repeat)
                            {
                                SectionTypeEnum curr = _currSection;
                                if (this.Columns > 1 && this.ColumnLayout == ColumnLayoutEnum.Down)
                                {
                                    // support column-based repeated group header layout
                                    s.Render(true, null);
                                }
                                else
                                {
                                    this.RenderPageHeaderFooter(s); 
                                }
                                _currSection = curr;
                            }

                        }
                    }
                }
			}
		}

		/// <summary>
		/// Forces a page break in the document and resets the layout engine.
		/// </summary>
		internal void NewPage()
		{
			// Plain break with no flags, keeping the current record for the page footer.
			NewPage(0, false);
		}

		/// <summary>
		/// Forces a page break in the document and resets the layout engine.
		/// </summary>
		internal void NewPage(int flags)
		{
			NewPage(flags, false);
		}

        #endregion

        #region IsGroupBreak
        internal bool IsGroupBreak()
        {
            return IsGroupBreak(null);
        }
        /// <summary>
        /// With a null argument every open group is checked; otherwise groups up to and including
        /// rg. A group that is not found gives IndexOf -1 plus 1, which is 0, so the method returns
        /// false.
        /// </summary>
        internal bool IsGroupBreak(RenderGroup rg)
        {
            int it;
            if (rg == null)
                it = _renderGroup.Count;
            else
                it = _renderGroup.IndexOf(rg) + 1;
            if (it == 0) return false;
            // Only groups from the same report as the last one considered are compared. For
            // example, with groups from reports R, S and R, a null argument checks the first and
            // third.
            TalleRen rep = ((RenderGroup)_renderGroup[it - 1])._group._ownerReport;
            for (int i = 0; i < it; i++)
            {
                RenderGroup g = (RenderGroup)_renderGroup[i];
                TalleRen g_rep = g._group._ownerReport;
                if (rep == g_rep)
                {
                    // A group breaks when the string form of its group-by expression evaluated now
                    // differs from the stored value; a null result counts as an empty string.
                    object obj = g_rep._script.Evaluate(g._group._groupByExpr);
                    if (obj == null)
                        obj = string.Empty;
                    string val = obj.ToString();
                    if (val != g._value.ToString())
                        return true;
                }
            }
            return false;
        }

        #endregion IsGroupBreak

        #region CreatePageImages
        internal ArrayList CreatePageImages()
        {
            ArrayList array = new ArrayList();
            // Builds every page's metafile at once; GetPageImages below creates each one only as
            // it is enumerated.
            for (int i = 0; i < _doc.Pages.Count; i++)
                array.Add(_doc.Pages[i].AsMetafile(_doc.CreationGraphics, _doc.EmfType, true, true));

            return array;
        }

        internal IEnumerable<Metafile> GetPageImages()
        {
            for (int i = 0; i < _doc.Pages.Count; i++)
                yield return this.GetPageImage(i);
        }

        internal int GetPageCount()
        {
            return _doc.Pages.Count;
        }

        internal Metafile GetPageImage(int pageIndex)
        {
            return _doc.Pages[pageIndex].AsMetafile(_doc.CreationGraphics, _doc.EmfType, true, true);
        }

        #endregion

        #region unit conversion
        internal double ToTwipsX(int pixels)
        {
            // Pixels to twips at the creation dpi. For example, 96 pixels at 96 dpi is 1440 twips.
            return ((double)pixels * 1440) / _doc.CreationGraphicsHolder.DpiX;
        }

        internal double ToTwipsY(int pixels)
        {
            return ((double)pixels * 1440) / _doc.CreationGraphicsHolder.DpiY;
        }

        internal int ToPixelsX(double twips)
        {
            // Adding 0.5 before truncation rounds non-negative values to the nearest pixel. For
            // example, 1440 twips at 96 dpi gives 96.
            return (int)((twips * _doc.CreationGraphicsHolder.DpiX / 1440) + 0.5);
        }

        internal int ToPixelsY(double twips)
        {
            return (int)((twips * _doc.CreationGraphicsHolder.DpiY / 1440) + 0.5);
        }

        /// <summary>
        /// Converts a rectangle from twips to pixels using GDI+/GDI screen coordinates.
        /// </summary>
        internal Rectangle ToPixels(double left, double top, double width, double height)
        {
            return new Rectangle(ToPixelsX(left), ToPixelsY(top), ToPixelsX(width), ToPixelsY(height));
        }

        /// <summary>
        /// Converts a rectangle from pixels, using GDI+/GDI screen coordinates, 
        /// to twips.
        /// </summary>
        internal Rectangle ToTwips(int left, int top, int width, int height)
        {
            // Each twip value is truncated to an integer.
            return new Rectangle((int)ToTwipsX(left), (int)ToTwipsY(top), (int)ToTwipsX(width), (int)ToTwipsY(height));
        }
        
        /// <summary>
        /// Converts a rectangle from twips to pixels using GDI+/GDI screen coordinates.
        /// </summary>
        internal Rectangle ToPixels(Rectangle rc)
        {
            // The rectangle's integer values are taken as twips.
            return this.ToPixels(rc.Left, rc.Top, rc.Width, rc.Height);
        }

        /// <summary>
        /// Converts a rectangle from pixels, using GDI+/GDI screen coordinates, 
        /// to twips.
        /// </summary>
        internal Rectangle ToTwips(Rectangle rc)
        {
            return this.ToTwips(rc.Left, rc.Top, rc.Width, rc.Height);
        }
        #endregion

        internal C1Page Page 
        {
            // Returns null when there is no document or the current page number is outside the
            // page list.
            get { return _doc == null || _currPage < 1 || _currPage > _doc.Pages.Count ? null : _doc.Pages[_currPage - 1]; }
        }
        #endregion

        #endregion
    }
}
