/*
 * Converts a rendered document's pages into an RTF or Open XML word-processing document held in
 * _doc. CoreExport walks the selected pages in one of two ways. In paged mode each page's
 * top-level fragments go to ObjectExport, which places objects as absolutely positioned text
 * boxes, pictures and drawing shapes. In non-paged mode BeldaTorConverter builds an element tree,
 * AddParentWrappers reshapes it, and ElemExport turns it into flowing paragraphs, tables and
 * canvases. Both paths share cursor fields: _content receives new output, _paragraph is the
 * paragraph later text may join, and _left/_top hold the current twip origin. Exporters save these
 * fields and restore them after nested content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using C1.ElbeLio;
using C1.ElbeLio.Canvas;
using C1.ElbeLio.Objects;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Export filter whose paging and output-format options are exchanged with an RtfOptionsForm.
    /// All per-export state lives in instance fields that each CoreExport call replaces, so two
    /// exports must not run on one instance at the same time.
    /// </summary>
    public class RtfFilter : StructureFilter
    {
        /// <summary>
        /// Default paging value. _paged starts with the same value, so a new filter exports page by
        /// page unless Paged is cleared.
        /// </summary>
        private const bool c_DefPaged = true;
        private bool _paged = true;
        /// <summary>
        /// Only matters for Open XML output: the ShapesWord2007Compatible getter returns true for
        /// RTF output whatever this field holds.
        /// </summary>
        private bool _shapesWord2007Compatible = true;

        private const bool NewNonPagedMode = true;
        /// <summary>
        /// One point is 20 twips. Canvas shapes use integer twip coordinates, so point values from
        /// GetRtfValue are multiplied by this before rounding; for example a 36 pt margin becomes
        /// 720 twips.
        /// </summary>
        private const int PointToTwips = 20;
        /// <summary>
        /// 1440 twips make one inch, which is 72 points times PointToTwips.
        /// </summary>
        private const int TwipsToInch = 1440;

        /// <summary>
        /// Selects the output format returned by CoreExport and the provider reported by
        /// ExportProvider.
        /// </summary>
        private bool _openXml;

        public RtfFilter()
            : base()
        {
        }

        /// <summary>
        /// The cast requires the form to be an RtfOptionsForm; any other options form type throws
        /// InvalidCastException after the base class has already copied its own settings.
        /// </summary>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            var rtfOptions = (RtfOptionsForm)f;
            this.Paged = rtfOptions.Paged;
            this.OpenXml = rtfOptions.OpenXmlDocument;
        }

        /// <summary>
        /// Mirror of CopyPropertiesFromOptionsForm: base settings first, then the RTF-specific
        /// ones. The form must again be an RtfOptionsForm.
        /// </summary>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            var rtfOptions = (RtfOptionsForm)f;
            rtfOptions.Paged = this.Paged;
            rtfOptions.OpenXmlDocument = this.OpenXml;
        }

        #region Paginated implementation

        /// <summary>
        /// Maps each render object already emitted to the index of the page where it was first
        /// seen. Register and the non-paged branch of ObjectExport consult it so an object reached
        /// a second time adds no second bookmark, hyperlink or content.
        /// </summary>
        private Dictionary<RenderObject, int> _already;
        /// <summary>
        /// Fragments queued for CanvasExport by ObjectExport's fallback branch. CanvasExport clears
        /// the list once it has processed a non-empty area.
        /// </summary>
        private List<RenderFragment> _alCanvas;

        private Dictionary<int, int> _pages;
        /// <summary>
        /// Objects queued for appending to _content after the current object; ObjectExport flushes
        /// and clears the list at the end of each call.
        /// </summary>
        private List<object> _objs;

        /// <summary>
        /// Target document, created anew by each CoreExport call. Every other method assumes it
        /// exists, so none of them may run before CoreExport.
        /// </summary>
        private ElbeLio.ElbeLioDocument _doc;
        /// <summary>
        /// Page being exported. TextSplit and TextReplaces read its number and count for page
        /// fields, and Register and ObjectExport record its index in _already.
        /// </summary>
        private C1Page _page;

        /// <summary>
        /// Twip origin for placing canvas shapes. CoreExport starts it at minus the page's left and
        /// top margins, so fragment positions measured from the page edge become positions relative
        /// to the margin box when SetFragmentShape adds them.
        /// </summary>
        private int _left;
        private int _top;
        /// <summary>
        /// Half the border line width of the last shape given a line by SetFragmentShape.
        /// AreaExport adds it to the origin so child shapes sit inside the border, then resets both
        /// to zero.
        /// </summary>
        private int _deltaLeft;
        private int _deltaTop;

        /// <summary>
        /// Paragraph that following text or images may be merged into. Null means the next object
        /// starts its own paragraph.
        /// </summary>
        private RtfParagraph _paragraph;
        /// <summary>
        /// Container currently receiving output. It starts as the document itself and is redirected
        /// into sections, cells, text boxes and hyperlinks; exporters restore the previous value,
        /// mostly in finally blocks.
        /// </summary>
        private IRtfContent _content;

        /// <summary>
        /// True while ElemExport exports the children of a Canvas element. Text, paragraph and
        /// image exporters then put their output in text box shapes on _doc.CurrentCanvas instead
        /// of in flowing content.
        /// </summary>
        private bool _useCanvas;
        /// <summary>
        /// Set when a text run list ended with an empty trailing item after real text.
        /// GetRtfParagraph(RenderObject) then starts a new paragraph instead of merging into
        /// _paragraph.
        /// </summary>
        private bool _paraBreak;
        /// <summary>
        /// Set once an object falls through to ObjectExport's fallback branch; while it is set, no
        /// further object on the page is treated as a watermark candidate. CoreExport clears it
        /// after each page break.
        /// </summary>
        private bool _wasWatermark;
        /// <summary>
        /// Index in a merged paragraph's content just after the most recently inserted tab run,
        /// where TextExport inserts a single following text run. The value -1 turns off both tab
        /// insertion in GetRtfParagraph and that positional insert.
        /// </summary>
        private int _paraTab;
        /// <summary>
        /// Header or footer that receives tables, text and images while ElemExport walks a
        /// PageHeader or PageFooter element. ElemExport restores the previous value after the
        /// element's children.
        /// </summary>
        private RtfHeaderFooter _headerFooter;

        internal override bool IsPaginated()
        {
            return this._paged;
        }

        /// <summary>
        /// CoreExport must run first because it creates _doc and chooses the file format that Save
        /// writes to the main stream.
        /// </summary>
        internal override void InternalExport(IExecutionContext context)
        {
            var format = this.CoreExport();
            _doc.Save(this.GetMainStream(), format);
        }

        /// <summary>
        /// Builds a fresh document from every page accepted by Range and returns the format to save
        /// it in. It does not write any stream; InternalExport does that with the returned format.
        /// </summary>
        internal FileFormat CoreExport()
        {
            bool nonPagedMode = !this.Paged;
            // _content and _doc start as the same object, so top-level output goes straight into
            // the document body until an exporter redirects _content.
            _content = _doc = new ElbeLio.ElbeLioDocument();

            var rd = this.Document;

            _already = new Dictionary<RenderObject, int>();
            _pages = new Dictionary<int, int>();
            _alCanvas = new List<RenderFragment>();
            _objs = new List<object>();

            // True until the first accepted page has been written. Such a page gets no page break
            // before it; in paged mode with more than one page it gets an empty leading paragraph
            // instead.
            bool startPage = true;

            // The operator is preset, and the document info below overwrites it whenever document
            // info exists.
            IC1WordInfo info = _doc.Info;
            info.Operator = "GrapeCity BraneLia";
            // Info set on the filter takes precedence over the info carried by the document
            // itself.
            var docInfo = this.DocumentInfo != null ? this.DocumentInfo : this.Document.DocumentInfo;
            if (docInfo != null)
            {
                info.Title = docInfo.Title;
                info.Author = docInfo.Author;
                info.Subject = docInfo.Subject;
                info.Keywords = docInfo.Keywords;
                info.Manager = docInfo.Manager;
                info.Operator = docInfo.Operator;
                info.Company = docInfo.Company;
                info.Comment = docInfo.Comment;
                // DateTime.MinValue marks an unset revision time, so the document keeps its own
                // default in that case.
                if (docInfo.RevisionTime != DateTime.MinValue)
                {
                    info.RevisionTime = docInfo.RevisionTime;
                }
            }

            // When page settings are given, the main section takes their size and margins first.
            // In non-paged mode these values then stay, because the per-page margins below are
            // applied only without page settings.
            SetPrintSettings(_doc.MainSection, this.PageSettings);

            // A null range means every page is exported in order.
            var ctx = this.Range;
            for (int i = 0; i < this.Pages.Count; i++)
            {
                // An inverted range walks the pages from last to first; with 3 pages, i = 0, 1, 2
                // gives page indexes 2, 1, 0.
                int pageIndex = (ctx != null && ctx.Inverted) ? this.Pages.Count - i - 1 : i;
                _page = this.Pages[pageIndex];
                // The range is tested against the page number (PageNo), not the list index.
                if (ctx == null || ctx.Contains(_page.PageNo))
                {
                    var size = new SizeF(
                        GetRtfValue(_page.FullWidth, 0),
                        GetRtfValue(_page.FullHeight, 0));
                    if (!nonPagedMode)
                    {
                        // Sizes within 25 points of the current page size count as unchanged, so
                        // small rounding differences do not produce new page sizes. For example
                        // 612 by 792 against 620 by 792 keeps the size, while 792 by 612 against
                        // 612 by 792 changes it.
                        const float MinDelta = 25f;
                        // set new page size
                        if (Math.Abs(size.Width - _doc.PageSize.Width) > MinDelta || Math.Abs(size.Height - _doc.PageSize.Height) > MinDelta)
                        {
                            _doc.PageSize = size;
                            startPage = true;
                        }
                    }

                    var margins = _page.Margins;
                    var left = GetRtfValue(margins.Left, 0);
                    var top = GetRtfValue(margins.Top, 0);
                    var right = GetRtfValue(margins.Right, 0);
                    var bottom = GetRtfValue(margins.Bottom, 0);

                    if (!nonPagedMode)
                    {
                        // set new margins
                        _doc.LeftMargin = left;
                        _doc.TopMargin = top;
                        _doc.RightMargin = right;
                        _doc.BottomMargin = bottom;
                    }
                    else
                    {
                        // In non-paged mode, explicit page settings win, so margins from the pages
                        // are used only when no PageSettings were supplied.
                        if (this.PageSettings == null)
                        {
                            _doc.LeftMargin = left;
                            _doc.TopMargin = top;
                            _doc.RightMargin = right;
                            _doc.BottomMargin = bottom;
                        }
                    }

                    // The origin is the negative margin in twips; for example a 72 pt left margin
                    // gives _left = -1440.
                    _left = -(int)Math.Round(left * PointToTwips);
                    _top = -(int)Math.Round(top * PointToTwips);

                    var canvas = _doc.CurrentCanvas;

                    if (startPage)
                    {
                        if (this.Paged && this.Pages.Count > 1)
                        {
                            _doc.Add(new RtfParagraph());
                        }
                    }
                    else
                    {
                        // Each page after the first starts after a page break. Clearing
                        // _wasWatermark lets the new page have its own centred watermark object.
                        _doc.PageBreak();
                        _wasWatermark = false;
                    }

                    if (nonPagedMode)
                    {
                        // Non-paged path: the converter turns the page into an element tree,
                        // AddParentWrappers rewrites it into tables, canvases and spacer
                        // paragraphs, and ElemExport emits the result.
                        BeldaTorConverter conv = BeldaTorConverter.Convert(this, _page);
                        this.AddParentWrappers(conv.Root);
                        ElemExport(conv.Root);
                    }
                    else
                    {
                        // Paged path: only top-level fragments are passed here; AreaExport and
                        // SectionExport export nested fragments.
                        foreach (RenderFragment rf in _page.Fragments)
                        {
                            ObjectExport(rf);
                        }
                    }
                    startPage = false;
                }
            }
            // Applied once after all pages are done, using the getter, which is always true for
            // RTF output.
            _doc.ShapesWord2007Compatible = this.ShapesWord2007Compatible;
            return this.OpenXml ? ElbeLio.FileFormat.OpenXml : ElbeLio.FileFormat.Rtf;
        }

        /// <summary>
        /// Turns a pixel count, taken at 96 dpi, into a converted size via twips. ImageExport uses
        /// it for a picture's natural size when the object has no layout position.
        /// </summary>
        private static float GetPixelValue(double value)
        {
            return (float)Unit.Convert(Utils.ToTwips(value, 96), UnitTypeEnum.Twip, 96);
        }

        private static float GetUnitValue(UnitTypeEnum unitType, double value)
        {
            return (float)Unit.Convert(value, unitType, 96);
        }

        /// <summary>
        /// Converts a unit to points. A null unit yields the default value unchanged, so a missing
        /// width or height becomes 0 (or 1 where callers pass 1).
        /// </summary>
        private static float GetUnitValue(Unit unit, double defaultValue)
        {
            return unit != null ? (float)unit.Convert(UnitTypeEnum.Point) : (float)defaultValue;
        }

        /// <summary>
        /// Fragment bounds converted from document units to points. A null fragment gives
        /// RectangleF.Empty, which callers detect with IsEmpty to fall back to other sizing.
        /// </summary>
        private RectangleF GetRenderBounds(RenderFragment rf)
        {
            if (rf == null)
            {
                return RectangleF.Empty;
            }
            var margins = rf.Bounds;
            var left = GetRtfValue(margins.Left, 0);
            var top = GetRtfValue(margins.Top, 0);
            var width = GetRtfValue(margins.Width, 0);
            var height = GetRtfValue(margins.Height, 0);
            return new RectangleF(left, top, width, height);
        }

        /// <summary>
        /// Position in points; a null position gives RectangleF.Empty and any null coordinate
        /// becomes 0.
        /// </summary>
        private RectangleF GetRenderBounds(C1Position position)
        {
            if (position == null)
            {
                return RectangleF.Empty;
            }
            var x = GetUnitValue(position.X, 0);
            var y = GetUnitValue(position.Y, 0);
            var width = GetUnitValue(position.Width, 0);
            var height = GetUnitValue(position.Height, 0);
            return new RectangleF(x, y, width, height);
        }

        /// <summary>
        /// A fragment's bounds take precedence over the object's own position; with neither, the
        /// result is empty.
        /// </summary>
        private RectangleF GetRenderBounds(RenderObject ro, RenderFragment rf = null)
        {
            if (rf != null)
            {
                return GetRenderBounds(rf);
            }
            if (ro != null)
            {
                return GetRenderBounds(ro.Position as C1Position);
            }
            return RectangleF.Empty;
        }

        /// <summary>
        /// Converts from the document's measurement units to points only when the value exceeds
        /// minValue; otherwise it returns minValue unconverted. So GetRtfValue(-5, 0) and
        /// GetRtfValue(0, 0) both give 0, and GetRtfValue(0.5, 1) gives 1, the minimum, not half a
        /// unit converted.
        /// </summary>
        private float GetRtfValue(double value, double minValue)
        {
            return (float)(value > minValue
                ? Unit.Convert(value, Document.MeasurementUnits, UnitTypeEnum.Point)
                : minValue);
        }

        /// <summary>
        /// Counts a content container's items while ignoring bookmarks, so a section holding only
        /// bookmarks counts as empty. A null container gives 0.
        /// </summary>
        private static int GetRealCount(IRtfContent content)
        {
            int result = 0;
            if (content != null)
            {
                foreach (var item in (System.Collections.IEnumerable)content)
                {
                    if (item is RtfBookmark)
                    {
                        continue;
                    }
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces page and date tokens in place. The cleanup of ampersands and double quotes runs
        /// only when a [Page] or [Pages] token was actually replaced, which the length comparison
        /// detects. Dates and times come from the clock at export time.
        /// </summary>
        private void TextReplaces(StringBuilder sb, C1Hyperlink link)
        {
            int index = _page.PageIndex;
            int pageno = _page.PageNo;
            int count = _page.PageCount;
            if (link != null)
            {
                int hlp = -1;
                var lt = link.LinkTarget as C1LinkTarget;
                if (hlp != -1)
                    sb.Replace("[HyperlinkPageNo]", hlp.ToString());
            }
            int length = sb.Length;
            var m_HeaderFooterPageVarText = "[Page]";
            var m_HeaderFooterNumPagesVarText = "[Pages]";
            sb.Replace(m_HeaderFooterNumPagesVarText, count.ToString());
            sb.Replace(m_HeaderFooterPageVarText, pageno.ToString());
            if (length != sb.Length)
            {
                // " & " is removed before a lone "&", so the spaces around a joining ampersand
                // disappear together with it.
                sb.Replace(" & ", String.Empty);
                sb.Replace("&", String.Empty);
                sb.Replace("\"", String.Empty);
            }
            var m_PageVarText = "[PageNo]";
            var m_NumPagesVarText = "[PageCount]";
            sb.Replace(m_PageVarText, pageno.ToString());
            sb.Replace(m_NumPagesVarText, count.ToString());
            sb.Replace("[GeneratedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
            sb.Replace("[PrintedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
        }

        /// <summary>
        /// Splits text into RTF runs, page fields, date and time fields and line breaks. Tokens are
        /// first turned into control markers 1 to 4, and the loop turns each marker into a field.
        /// For example `[Page] &amp; "/" &amp; [Pages]` on page 2 becomes `[Page] &amp; "/\x02`,
        /// then TextReplaces gives `2/\x02`, and the result is a run "2/" followed by a page-count
        /// field.
        /// </summary>
        private RtfObject[] TextSplit(string text, Style style, C1Hyperlink link, double width)
        {
            int index = _page.PageIndex;
            int pageno = index + 1;
            int count = _page.PageCount;
            var sb = new StringBuilder(text);
            // Each tab becomes eight spaces, so tab characters never reach the run list.
            sb.Replace("\t", new String(' ', 8));
            // Line endings are normalised to carriage returns, so "\r\n" and a lone "\n" both
            // become a single line break below.
            sb.Replace(Environment.NewLine, "\r");
            sb.Replace('\n', '\r');
            sb.Replace("\" & [Page]", "\x01");
            sb.Replace("\" & [Pages]", "\x02");
            // Width 0 means the text is not inside a text box. Only then do the brace forms {Page}
            // and {Pages} become live fields.
            if (width == 0)
            {
                sb.Replace("{Page}", "\x01");
                sb.Replace("{Pages}", "\x02");
            }
            var m_PageVarText = "[PageNo]";
            var m_NumPagesVarText = "[PageCount]";
            var m_DateVarText = "[PrintedDateTime]";

            // [PrintedDateTime] becomes a date marker, a space and a time marker, giving a date
            // field, a one-space run and a time field.
            sb.Replace(m_DateVarText, "\x03 \x04");
            sb.Replace(m_NumPagesVarText, "\x02");
            sb.Replace(m_PageVarText, "\x01");
            TextReplaces(sb, link);
            var sb2 = new StringBuilder();
            var al = new List<RtfObject>();
            for (int i = 0; i < sb.Length; i++)
            {
                // Any character below space ends the current run, so runs never span a field or a
                // line break. A control character that is not one of the markers is then appended
                // and starts the next run.
                if (sb2.Length > 0 && sb[i] < ' ')
                {
                    RtfString rtfs = GetRtfText(sb2.ToString(), style, width);
                    al.Add(rtfs);
                    sb2.Remove(0, sb2.Length);
                }
                switch (sb[i])
                {
                case '\x01':
                    // The field also stores the current page number as its displayed value. For
                    // fields this comes from PageIndex + 1, while TextReplaces uses PageNo for
                    // plain tokens.
                    RtfPageField rtffld1 = new RtfPageField();
                    rtffld1.Value = pageno.ToString();
                    al.Add(rtffld1);
                    continue;
                case '\x02':
                    RtfNumPagesField rtffld2 = new RtfNumPagesField();
                    rtffld2.Value = count.ToString();
                    al.Add(rtffld2);
                    continue;
                case '\x03':
                    RtfDateField rtffld3 = new RtfDateField();
                    rtffld3.Value = DateTime.Now.ToShortDateString();
                    al.Add(rtffld3);
                    continue;
                case '\x04':
                    RtfTimeField rtffld4 = new RtfTimeField();
                    rtffld4.Value = DateTime.Now.ToShortTimeString();
                    al.Add(rtffld4);
                    continue;
                case '\r':
                    RtfLineBreak rtflb = new RtfLineBreak();
                    al.Add(rtflb);
                    continue;
                }
                sb2.Append(sb[i]);
            }
            // Text after the last marker or line break becomes the final run; text with no markers
            // yields exactly one run.
            if (sb2.Length > 0)
            {
                RtfString rtfs = GetRtfText(sb2.ToString(), style, width);
                al.Add(rtfs);
            }
            return al.ToArray();
        }

        /// <summary>
        /// Counts lines as newline characters plus one. Null or empty text counts as one line, and
        /// "a\nb\n" counts as three.
        /// </summary>
        private int GetTextLines(String text)
        {
            int n = 1;
            if (!String.IsNullOrEmpty(text))
            {
                foreach (var ch in text)
                {
                    if (ch == '\n')
                    {
                        n++;
                    }
                }
            }
            return n;
        }

        /// <summary>
        /// Builds one run. The font comes from the style, or from the document's current font when
        /// there is no style. A colour is applied only when its alpha is above zero, so transparent
        /// style colours leave the run's defaults alone.
        /// </summary>
        private RtfString GetRtfText(string text, Style style, double width)
        {
            Font font = style != null ? GetFontByStyle(style) : _doc.CurrentFont;
            var rtfs = new RtfString(text, font);
            if (style != null)
            {
                Color color = style.ForeColor;
                if (color.A > 0)
                {
                    rtfs.ForeColor = style.ForeColor;
                }
                // Background colour is applied only outside text boxes (width 0); inside a box the
                // shape fill shows instead. A transparent back colour falls back to the brush's
                // colour.
                if (width == 0)
                {
                    color = style.BackColor;
                    if (color.A > 0)
                    {
                        rtfs.BackColor = style.BackColor;
                    }
                    else if (style.Brush != null)
                    {
                        rtfs.BackColor = BrushToColor(style.Brush);
                    }
                }
                switch (style.TextPosition)
                {
                    case TextPositionEnum.Subscript:
                        {
                            rtfs.Subscript = true;
                            break;
                        }
                    case TextPositionEnum.Normal:
                        {
                            break;
                        }
                    case TextPositionEnum.Superscript:
                        {
                            rtfs.Superscript = true;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                // AutoFontSize replaces the font with one measured to fit the given width, and
                // AutoCharSpacing sets character expansion instead. With width 0, both measure
                // against a zero width.
                switch (style.TextFitMode)
                {
                    case TextFitMode.AutoFontSize:
                        {
                            rtfs.Font = ElbeLioDocument.MeasureFontSize(text, font, width);
                            break;
                        }
                    case TextFitMode.AutoCharSpacing:
                        {
                            rtfs.Expand = ElbeLioDocument.MeasureExpand(text, font, width);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                switch (style.TextFitMode)
                {
                    case TextFitMode.AutoFontSize:
                        {
                            rtfs.Font = ElbeLioDocument.MeasureFontSize(text, font, width);
                            break;
                        }
                    case TextFitMode.AutoCharSpacing:
                        {
                            rtfs.Expand = ElbeLioDocument.MeasureExpand(text, font, width);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            return rtfs;
        }

        /// <summary>
        /// Draws a box around a run only when all four borders share one width. It reads Top, Right
        /// and Bottom without null checks once Left exists. A width of 1 document unit or less is
        /// stored as 1 pt by GetRtfValue's minimum.
        /// </summary>
        private void SetTextBorder(RtfString str, Style style)
        {
            if (style == null || style.Borders == null)
            {
                return;
            }
            ILine line = style.Borders.Left;
            if (line == null)
            {
                return;
            }
            if (line.Width == style.Borders.Top.Width &&
                line.Width == style.Borders.Right.Width &&
                line.Width == style.Borders.Bottom.Width)
            {
                if (line.Width <= 0)
                {
                    return;
                }
                str.BorderColor = line.Color;
                str.BorderStyle = RtfBorderStyle.Single;
                str.BorderWidth = GetRtfValue(line.Width, 1);
            }
        }

        /// <summary>
        /// Copies page size and margins from the page settings into the section, converting each
        /// unit to points. Null settings change nothing.
        /// </summary>
        private void SetPrintSettings(RtfSection section, C1PageSettings ps)
        {
            if (ps == null)
            {
                return;
            }
            var width = GetUnitValue(ps.Width, 0);
            var height = GetUnitValue(ps.Height, 0);
            var size = new SizeF(width, height);
            section.PageSize = size;

            section.LeftMargin = GetUnitValue(ps.LeftMargin, 0);
            section.TopMargin = GetUnitValue(ps.TopMargin, 0);
            section.RightMargin = GetUnitValue(ps.RightMargin, 0);
            section.BottomMargin = GetUnitValue(ps.BottomMargin, 0);
        }

        /// <summary>
        /// Returns the paragraph that will hold an object's content. If _paragraph exists and no
        /// break is pending, the object's style is applied onto it and nothing new is added.
        /// Otherwise a new paragraph is appended to _content and the pending break is cleared.
        /// Hyperlink colouring and position-based indents, tab stops and height follow.
        /// </summary>
        private RtfParagraph GetRtfParagraph(RenderObject ro, bool box = false)
        {
            RtfParagraph paragraph;
            bool margeText = false;
            if (_paragraph != null && !_paraBreak)
            {
                paragraph = GetRtfParagraph(ro.Style, _paragraph, box);
                margeText = true;
            }
            else
            {
                paragraph = GetRtfParagraph(ro.Style, box);

                _content.Add(paragraph);
                _paraBreak = false;
            }
            // The hyperlink attributes for the link's state recolour every string run already in
            // the paragraph and add underline to the paragraph font when it is not yet underlined.
            if (ro.Hyperlink != null)
            {
                var lstyle = GetHyperlinkAttrs(ro.Style, ro.Hyperlink.State);
                if (lstyle != null)
                {
                    foreach (RtfObject item in paragraph.Content)
                    {
                        if (item is RtfString)
                            ((RtfString)item).ForeColor = lstyle.ForeColor;
                    }
                    if (lstyle.Underline.Value && !paragraph.Font.Underline)
                        paragraph.Font = new Font(paragraph.Font, System.Drawing.FontStyle.Underline);
                }
            }
            if (ro.Position is C1Position)
            {
                var cp = ro.Position as C1Position;
                var x = GetUnitValue(cp.X, 0);
                // Merged objects are placed by tab: the object's x becomes a new tab stop and a
                // tab run is inserted. The loop finds the first existing stop greater than x at
                // position j, then scans content from index j for a tab run to insert before. With
                // no such stop or run, the tab is appended, and _paraTab points just after it.
                if (margeText && _paraTab != -1)
                {
                    var ti = new List<float>(paragraph.TabIndents);
                    int ind = paragraph.Content.Count;
                    for (int j = 0; j < ti.Count; j++)
                    {
                        if (x < ti[j])
                        {
                            for (int i = j; i < paragraph.Content.Count; i++)
                            {
                                if (paragraph.Content[i] is RtfString && ((RtfString)paragraph.Content[i]).Text.Equals("\t"))
                                {
                                    ind = i;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    ti.Add(x);
                    paragraph.Content.Insert(ind, new RtfString("\t"));
                    paragraph.TabIndents = ti.ToArray();
                    _paraTab = ind + 1;
                }
                else if (x > 0)
                {
                    if (paragraph.LeftIndent == 0 || x < paragraph.LeftIndent)
                    {
                        paragraph.LeftIndent = (float)x;
                    }
                }
                // The paragraph keeps the greatest height of the objects merged into it.
                var height = GetUnitValue(cp.Height, 0);
                if (height > paragraph.Height)
                {
                    paragraph.Height = (float)height;
                }
                var width = GetUnitValue(cp.Width, 0);
                if (width > 0)
                {
                    var clientWidth = _doc.ClientRectangle.Width;
                    var leftIndent = paragraph.LeftIndent;
                }
            }
            return paragraph;
        }

        /// <summary>
        /// The new paragraph is owned by _content.Current but not added to it; the caller decides
        /// where it goes.
        /// </summary>
        private RtfParagraph GetRtfParagraph(Style style, bool box = false)
        {
            var rtfp = new RtfParagraph(_content.Current);
            return GetRtfParagraph(style, rtfp, box);
        }

        /// <summary>
        /// Applies a style onto an existing paragraph and returns that same paragraph. A null style
        /// leaves it untouched.
        /// </summary>
        private RtfParagraph GetRtfParagraph(Style style, RtfParagraph paragraph, bool box = false)
        {
            if (style == null)
            {
                return paragraph;
            }
            bool vertical = false;
            // Vertical writing modes set the text flow and also ask for a vertical GDI font below.
            switch (style.WritingMode)
            {
                case WritingMode.VerticalRightToLeft:
                    paragraph.TextFlow = RtfTextFlow.TopToBottom;
                    vertical = true;
                    break;
                case WritingMode.VerticalLeftToRight:
                    paragraph.TextFlow = RtfTextFlow.BottomToTop;
                    vertical = true;
                    break;
            }
            var font = GetFontByStyle(style);
            // The font is rebuilt only when it differs. Its size is truncated to a whole number
            // with a minimum of 1, so 10.5 becomes 10 and 0.4 becomes 1.
            if (font != null && !font.Equals(paragraph.Font))
            {
                var size = (int)font.Size;
                paragraph.Font = new Font(font.FontFamily, Math.Max(size, 1), font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont || vertical);
            }
            // Near and any other alignment leave the paragraph's alignment as it was.
            switch (style.TextAlignHorz)
            {
                case AlignHorzEnum.Center:
                    paragraph.Alignment = RtfHorizontalAlignment.Center;
                    break;
                case AlignHorzEnum.Far:
                    paragraph.Alignment = RtfHorizontalAlignment.Right;
                    break;
                case AlignHorzEnum.Justify:
                case AlignHorzEnum.JustifyChars:
                    paragraph.Alignment = RtfHorizontalAlignment.Justify;
                    break;
            }
            // Passing the current value as GetRtfValue's minimum keeps it whenever the style's raw
            // value is not greater than it. Only a larger style value is converted to points and
            // replaces it.
            paragraph.FirstLineIndent = (float)GetRtfValue(style.TextIndent, paragraph.FirstLineIndent);
            paragraph.SpaceBetweenLines = (float)GetRtfValue(style.LineSpacing, paragraph.SpaceBetweenLines);
            var spacing = style.Spacing;
            double top = style.Spacing.Top;
            // Spacing is combined with Math.Max, so merging objects keeps the larger gap, while
            // padding is added on each call. For example 6 pt before, spacing top 4 pt and padding
            // top 3 pt gives max(6, 4) + 3 = 9 pt.
            if (top > 0)
            {
                paragraph.SpacesBefore = (float)Math.Max(paragraph.SpacesBefore, (float)GetRtfValue(top, 0));
            }
            double bottom = style.Spacing.Bottom;
            if (bottom > 0)
            {
                paragraph.SpacesAfter = (float)Math.Max(paragraph.SpacesAfter, (float)GetRtfValue(bottom, 0));
            }
            var padding = style.Padding;
            if (style.Padding.Top > 0)
            {
                paragraph.SpacesBefore += (float)GetRtfValue(style.Padding.Top, 0);
            }
            if (style.Padding.Left > 0)
            {
                paragraph.LeftIndent += (float)GetRtfValue(style.Padding.Left, 0);
            }
            if (style.Padding.Right > 0)
            {
                paragraph.RightIndent += (float)GetRtfValue(style.Padding.Right, 0);
            }
            if (style.Padding.Bottom > 0)
            {
                paragraph.SpacesAfter += (float)GetRtfValue(style.Padding.Bottom, 0);
            }
            if (!RtfColor.IsTransparent(style.ForeColor))
            {
                paragraph.ForeColor = style.ForeColor;
            }
            // This overload copies only a non-transparent back colour; brushes are ignored here.
            SetFillingPattern(paragraph, style, box);
            // Rotations within half a degree of 90 or 270 become top-to-bottom or bottom-to-top
            // flow, so 89.7 gives top-to-bottom. Other angles leave the flow unchanged.
            if (style.Rotation != 0)
            {
                if (Math.Abs(style.Rotation - 90.0f) < 0.5f)
                {
                    paragraph.TextFlow = RtfTextFlow.TopToBottom;
                }
                if (Math.Abs(style.Rotation - 270.0f) < 0.5f)
                {
                    paragraph.TextFlow = RtfTextFlow.BottomToTop;
                }
            }
            paragraph.WordWrap = style.WordWrap;
            return paragraph;
        }

        /// <summary>
        /// Builds the paragraph for an object inside a table cell. Cell fills are inherited only
        /// where the paragraph has none, and the object's vertical alignment is combined with the
        /// paragraph's horizontal alignment to set the cell's content alignment.
        /// </summary>
        private RtfParagraph GetRtfParagraph(RtfCell cell, RenderObject ro, bool box = false)
        {
            var paragraph = GetRtfParagraph(ro, box);
            var textAlignVert = ro.Style.TextAlignVert;
            if (cell != null)
            {
                if (cell.BackFilling.A > 0)
                {
                    if (paragraph.BackFilling.A == 0)
                    {
                        paragraph.BackFilling = cell.BackFilling;
                    }
                }
                if (cell.ForeFilling.A > 0)
                {
                    if (paragraph.ForeFilling.A == 0)
                    {
                        paragraph.ForeFilling = cell.ForeFilling;
                    }
                }
                // For example vertical Center with Right alignment gives MiddleRight. Left,
                // Justify and Undefined all fall to the left column, and any vertical value other
                // than Center or Bottom is treated as Top.
                switch (textAlignVert)
                {
                    case AlignVertEnum.Center:
                        switch (paragraph.Alignment)
                        {
                            case RtfHorizontalAlignment.Right:
                                cell.Alignment = ContentAlignment.MiddleRight;
                                break;
                            case RtfHorizontalAlignment.Center:
                                cell.Alignment = ContentAlignment.MiddleCenter;
                                break;
                            default:
                                cell.Alignment = ContentAlignment.MiddleLeft;
                                break;
                        }
                        break;
                    case AlignVertEnum.Bottom:
                        switch (paragraph.Alignment)
                        {
                            case RtfHorizontalAlignment.Right:
                                cell.Alignment = ContentAlignment.BottomRight;
                                break;
                            case RtfHorizontalAlignment.Center:
                                cell.Alignment = ContentAlignment.BottomCenter;
                                break;
                            default:
                                cell.Alignment = ContentAlignment.BottomLeft;
                                break;
                        }
                        break;
                    default:
                        switch (paragraph.Alignment)
                        {
                            case RtfHorizontalAlignment.Right:
                                cell.Alignment = ContentAlignment.TopRight;
                                break;
                            case RtfHorizontalAlignment.Center:
                                cell.Alignment = ContentAlignment.TopCenter;
                                break;
                            default:
                                cell.Alignment = ContentAlignment.TopLeft;
                                break;
                        }
                        break;
                }
            }
            // Outside text boxes a paragraph with no fill takes its parent's back colour, or
            // failing that the parent's brush colour, so text in a filled area keeps that
            // background.
            if (!box && ro.Parent != null && ro.Parent.Style != null)
            {
                if (paragraph.BackFilling.A == 0)
                {
                    Color backFilling = ro.Parent.Style.BackColor;
                    if (backFilling.A > 0)
                    {
                        paragraph.BackFilling = backFilling;
                    }
                    else if (ro.Parent.Style.Brush != null)
                    {
                        paragraph.BackFilling = BrushToColor(ro.Parent.Style.Brush);
                    }
                }
            }
            return paragraph;
        }

        /// <summary>
        /// Builds a picture owned by the current container without adding it. Horizontal alignment
        /// comes from the style, the owning cell's alignment is set when there is one, and an
        /// oversized picture is fitted to the document's client area.
        /// </summary>
        private RtfPicture GetRtfPicture(C1Image image, Style style)
        {
            var picture = new RtfPicture(_content.Current, GetBitmap(image));
            if (style == null || style.ImageAlign == null)
            {
                return picture;
            }
            var ia = style.ImageAlign;
            switch (ia.AlignHorz)
            {
                case ImageAlignHorzEnum.Center:
                    picture.Alignment = RtfHorizontalAlignment.Center;
                    break;
                case ImageAlignHorzEnum.Right:
                    picture.Alignment = RtfHorizontalAlignment.Right;
                    break;
                default:
                    picture.Alignment = RtfHorizontalAlignment.Left;
                    break;
            }
            // A cell owner exists only when the current container sits inside a table cell. Its
            // alignment combines the image's vertical alignment with the picture's horizontal
            // alignment.
            var cell = _content.Current.CellOwner;
            if (cell != null)
            {
                switch (ia.AlignVert)
                {
                    case ImageAlignVertEnum.Center:
                        switch (picture.Alignment)
                        {
                            case RtfHorizontalAlignment.Center:
                                cell.Alignment = ContentAlignment.MiddleCenter;
                                break;
                            case RtfHorizontalAlignment.Right:
                                cell.Alignment = ContentAlignment.MiddleRight;
                                break;
                            case RtfHorizontalAlignment.Left:
                            default:
                                cell.Alignment = ContentAlignment.MiddleLeft;
                                break;
                        }
                        break;
                    case ImageAlignVertEnum.Bottom:
                        switch (picture.Alignment)
                        {
                            case RtfHorizontalAlignment.Center:
                                cell.Alignment = ContentAlignment.BottomCenter;
                                break;
                            case RtfHorizontalAlignment.Right:
                                cell.Alignment = ContentAlignment.BottomRight;
                                break;
                            case RtfHorizontalAlignment.Left:
                            default:
                                cell.Alignment = ContentAlignment.BottomLeft;
                                break;
                        }
                        break;
                    default:
                        switch (picture.Alignment)
                        {
                            case RtfHorizontalAlignment.Center:
                                cell.Alignment = ContentAlignment.TopCenter;
                                break;
                            case RtfHorizontalAlignment.Right:
                                cell.Alignment = ContentAlignment.TopRight;
                                break;
                            case RtfHorizontalAlignment.Left:
                            default:
                                cell.Alignment = ContentAlignment.TopLeft;
                                break;
                        }
                        break;
                }
            }
            var rect = _doc.ClientRectangle;
            // For example an 800 by 400 picture in a 468 by 648 client area with aspect kept has
            // ratio 2, so it becomes 468 by 234. The second check then leaves it alone.
            if (picture.Width > rect.Width || picture.Height > rect.Height)
            {
                if (ia.KeepAspectRatio)
                {
                    // aspectRatio is width over height, so height = width / ratio. The height
                    // branch below multiplies, so width = height * ratio.
                    var aspectRatio = picture.Width / picture.Height;
                    if (picture.Width > rect.Width)
                    {
                        picture.Width = (float)rect.Width;
                        picture.Height = picture.Width / aspectRatio;
                    }
                    if (picture.Height > rect.Height)
                    {
                        picture.Height = (float)rect.Height;
                        picture.Width = picture.Height * aspectRatio;
                    }
                }
                else
                {
                    // Without aspect keeping, an oversized picture is stretched to exactly fill
                    // the client area, whichever dimension overflowed.
                    picture.Height = (float)rect.Height;
                    picture.Width = (float)rect.Width;
                }
            }
            return picture;
        }

        /// <summary>
        /// Decodes the image's stream into a picture. An explicit rectangle sets its size, and an
        /// oversized picture is clamped to the client area with proportional scaling. Inside a
        /// cell, explicit alignment pairs set the cell alignment, and stretch flags resize the
        /// picture to the cell only when no rectangle was given.
        /// </summary>
        private RtfPicture GetRtfPicture(RtfCell cell, C1Image image, IImageAlign ia, RectangleF rc)
        {
            var photo = Image.FromStream(image.GetData());
            var picture = new RtfPicture(_content.Current, GetBitmap(photo));
            if (!rc.IsEmpty)
            {
                picture.Width = (float)rc.Width;
                picture.Height = (float)rc.Height;
            }
            if (ia == null)
            {
                return picture;
            }
            switch (ia.AlignHorz)
            {
                case ImageAlignHorzEnum.Center:
                    picture.Alignment = RtfHorizontalAlignment.Center;
                    break;
                case ImageAlignHorzEnum.Right:
                    picture.Alignment = RtfHorizontalAlignment.Right;
                    break;
                // Left and unknown values leave the picture's default alignment.
                case ImageAlignHorzEnum.Left:
                default:
                    break;
            }
            var rect = _doc.ClientRectangle;
            if (picture.Width > rect.Width || picture.Height > rect.Height)
            {
                picture.ProportionalScale = true;
                picture.Height = (float)rect.Height;
                picture.Width = (float)rect.Width;
            }
            if (cell != null)
            {
                // Only explicit horizontal values change the cell alignment, so a pair whose
                // horizontal value is none of Center, Right or Left leaves it unchanged.
                switch (ia.AlignVert)
                {
                    case ImageAlignVertEnum.Top:
                        switch (ia.AlignHorz)
                        {
                            case ImageAlignHorzEnum.Center:
                                cell.Alignment = ContentAlignment.TopCenter;
                                break;
                            case ImageAlignHorzEnum.Right:
                                cell.Alignment = ContentAlignment.TopRight;
                                break;
                            case ImageAlignHorzEnum.Left:
                                cell.Alignment = ContentAlignment.TopLeft;
                                break;
                        }
                        break;
                    case ImageAlignVertEnum.Center:
                        switch (ia.AlignHorz)
                        {
                            case ImageAlignHorzEnum.Center:
                                cell.Alignment = ContentAlignment.MiddleCenter;
                                break;
                            case ImageAlignHorzEnum.Right:
                                cell.Alignment = ContentAlignment.MiddleRight;
                                break;
                            case ImageAlignHorzEnum.Left:
                                cell.Alignment = ContentAlignment.MiddleLeft;
                                break;
                        }
                        break;
                    case ImageAlignVertEnum.Bottom:
                        switch (ia.AlignHorz)
                        {
                            case ImageAlignHorzEnum.Center:
                                cell.Alignment = ContentAlignment.BottomCenter;
                                break;
                            case ImageAlignHorzEnum.Right:
                                cell.Alignment = ContentAlignment.BottomRight;
                                break;
                            case ImageAlignHorzEnum.Left:
                                cell.Alignment = ContentAlignment.BottomLeft;
                                break;
                        }
                        break;
                }
                // For example a 100 by 50 picture in a 200 wide cell with aspect kept gets height
                // 200 / 100 × 50 = 100, then width 200. The vertical stretch below works the same
                // way against the row height.
                if (rc.IsEmpty && ia.StretchHorz)
                {
                    if (ia.KeepAspectRatio)
                    {
                        picture.Height = (float)(cell.Width / picture.Width * picture.Height);
                    }
                    picture.Width = (float)(cell.Width);
                }
                if (rc.IsEmpty && ia.StretchVert)
                {
                    if (ia.KeepAspectRatio)
                    {
                        picture.Width = (float)(cell.Row.Height / picture.Height * picture.Width);
                    }
                    picture.Height = (float)(cell.Row.Height);
                }
            }
            return picture;
        }

        /// <summary>
        /// Picks the attributes for the link's state; any state other than Active, Hover or Visited
        /// uses the normal hyperlink attributes.
        /// </summary>
        private static C1HyperlinkAttrs GetHyperlinkAttrs(Style style, C1HyperlinkStateEnum state)
        {
            switch (state)
            {
                case C1HyperlinkStateEnum.Active:
                    return style.ActiveHyperlinkAttrs;
                case C1HyperlinkStateEnum.Hover:
                    return style.HoverHyperlinkAttrs;
                case C1HyperlinkStateEnum.Visited:
                    return style.VisitedHyperlinkAttrs;
                default:
                    return style.HyperlinkAttrs;
            }
        }

        /// <summary>
        /// Builds the link address. An internal target becomes "#" plus its bookmark with spaces
        /// turned to underscores, and a null bookmark gives just "#". A file target trimmed of '#'
        /// is returned as given when it already looks like a URL. Otherwise an existing file or a
        /// web-like host gets a scheme prefix, and anything else is returned untrimmed. Other
        /// target kinds give null, so no hyperlink is made.
        /// </summary>
        private string BuildLinkURL(C1Hyperlink hlink)
        {
            if (hlink.LinkTarget is C1LinkTarget)
            {
                C1LinkTarget tr = (C1LinkTarget)hlink.LinkTarget;
                string bookmark = tr.Bookmark == null ? "" : tr.Bookmark.Replace(" ", "_");
                return String.Format("#{0}", bookmark);
            }
            if (hlink.LinkTarget is C1LinkTargetFile)
            {
                var link = ((C1LinkTargetFile)hlink.LinkTarget).FileName;
                string l = link.Trim('#');
                if (!IsUrlLink(l))
                {
                    if (IsFileLink(l))
                    {
                        return "file:\\\\" + l;
                    }
                    if (IsHttpLink(link))
                    {
                        return "http:\\\\" + l;
                    }
                }
                return link;
            }
            return null;
        }

        internal static bool IsUrlLink(String link)
        {
            if (link != null && link.Length > 0)
            {
                if (link.StartsWith("http:") ||
                    link.StartsWith("https:") ||
                    link.StartsWith("mailto:") ||
                    link.StartsWith("ftp:") ||
                    link.StartsWith("file:"))
                {
                    return true;
                }
                if (link.EndsWith("/") ||
                    link.EndsWith(".htm") ||
                    link.EndsWith(".html") ||
                    link.EndsWith(".asp") ||
                    link.EndsWith(".aspx"))
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool IsHttpLink(String link)
        {
            if (link != null && link.Length > 0)
            {
                if (link.StartsWith("www."))
                {
                    return true;
                }
                if (link.EndsWith(".com") ||
                    link.EndsWith(".net") ||
                    link.EndsWith(".biz") ||
                    link.EndsWith(".info") ||
                    link.EndsWith(".gov") ||
                    link.EndsWith(".org") ||
                    link.EndsWith(".de") ||
                    link.EndsWith(".ru") ||
                    link.EndsWith(".it") ||
                    link.EndsWith(".tw") ||
                    link.EndsWith(".fr") ||
                    link.EndsWith(".jp"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Touches the file system. A relative name is resolved by File.Exists against the
        /// process's current directory, names starting with '#' are bookmarks and never match, and
        /// null or empty gives false.
        /// </summary>
        internal static bool IsFileLink(String link)
        {
            if (link != null && link.Length > 0)
            {
                if (!link.StartsWith("#"))
                {
                    if (System.IO.File.Exists(link))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a hyperlink only when the address is non-empty. Colours come from the normal
        /// hyperlink attributes whatever the link's state. A transparent fore colour also removes
        /// underlining so the link stays invisible.
        /// </summary>
        private RtfHyperlink GetRtfHyperlink(Style style, C1Hyperlink hlink)
        {
            if (hlink == null)
            {
                return null;
            }
            string url = BuildLinkURL(hlink);
            if (!String.IsNullOrEmpty(url))
            {
                var link = style.HyperlinkAttrs;
                var rtfl = new RtfHyperlink(url);
                if (link != null)
                {
                    rtfl.ForeColor = link.ForeColor;
                    rtfl.BackColor = link.BackColor;
                    if (IsColorTransparent(rtfl.ForeColor))
                    {
                        rtfl.Underline = RtfUnderlineStyle.None;
                    }
                    else
                    {
                        rtfl.Underline = (link.Underline.Value) ? RtfUnderlineStyle.Single : RtfUnderlineStyle.None;
                    }
                }
                return rtfl;
            }
            return null;
        }

        /// <summary>
        /// Emits the bookmark and hyperlink for an object the first time it is seen; later calls
        /// for the same object do nothing. The bookmark start and end are added back to back,
        /// marking a position rather than a range. With a hyperlink, _content is redirected into
        /// the link's content, so whatever the caller emits next lands inside the link.
        /// </summary>
        private void Register(RenderObject ro)
        {
            if (ro != null && !_already.ContainsKey(ro))
            {
                _already.Add(ro, _page.PageIndex);
                if (!String.IsNullOrEmpty(ro.Bookmark))
                {
                    RtfBookmark rtfb = new RtfBookmarkStart(ro.Bookmark);
                    _content.Add(rtfb);
                    rtfb = new RtfBookmarkEnd(ro.Bookmark);
                    _content.Add(rtfb);
                }
                var rtfl = GetRtfHyperlink(ro.Style, ro.Hyperlink);
                if (rtfl != null)
                {
                    RtfParagraph rtfp = GetRtfParagraph(ro.Style);
                    rtfp.Add(rtfl);
                    _content.Add(rtfp);
                    _content = rtfl.Content;
                }
            }
        }

        /// <summary>
        /// Maps dash styles to shape line styles; Solid and any style not listed draw as solid
        /// lines.
        /// </summary>
        private ShapeDashedLineStyle GetDashedLineStyle(DashStyle s)
        {
            switch (s)
            {
                case DashStyle.Dash:
                    return ShapeDashedLineStyle.Dash;
                case DashStyle.DashDot:
                    return ShapeDashedLineStyle.DashDot;
                case DashStyle.DashDotDot:
                    return ShapeDashedLineStyle.DashDotDot;
                case DashStyle.Dot:
                    return ShapeDashedLineStyle.Dot;
                default:
                    return ShapeDashedLineStyle.Solid;
            }
        }

        /// <summary>
        /// Order matters: the shape is sized first, _content is switched into the box, and only
        /// then does Register run, so the bookmark and hyperlink land inside the box. The caller
        /// must add the shape to a canvas and put _content back afterwards.
        /// </summary>
        private TextBoxShape GetTextBoxShape(RenderFragment rf)
        {
            var tbs = new TextBoxShape();
            SetFragmentShape(tbs, rf.RenderObject, rf.Bounds);
            _content = tbs.Content;
            Register(rf.RenderObject);
            return tbs;
        }

        /// <summary>
        /// The fragment is rendered to an image at 96 by 96 dpi and placed where the fragment sits.
        /// </summary>
        private PictureShape GetPictureShape(RenderFragment rf)
        {
            var image = GetFragmentImage(rf, new Interop.Point(96, 96));
            var ps = new PictureShape(GetBitmap(image));
            SetFragmentShape(ps, rf.RenderObject, rf.Bounds);
            Register(rf.RenderObject);
            return ps;
        }

        /// <summary>
        /// Places a shape in twips relative to the current origin and gives it line, fill, rotation
        /// and, for text boxes, margins and text flow. For example with _left = -1440 and a
        /// fragment left edge converting to 100 pt, ptX = -1440 + 2000 = 560 twips.
        /// </summary>
        private void SetFragmentShape(DrawingShape shape, RenderObject renderObject,
            Interop.Rect originalBounds)
        {
            var rect = originalBounds;
            var ro = renderObject;

            int ptX = _left + (int)Math.Round(PointToTwips * GetRtfValue(rect.Left, 0));
            int ptY = _top + (int)Math.Round(PointToTwips * GetRtfValue(rect.Top, 0));
            int wide = (int)Math.Round(PointToTwips * GetRtfValue(rect.Width, 0));
            int hight = (int)Math.Round(PointToTwips * GetRtfValue(rect.Height, 0));

            // A visible shape line wins. Otherwise borders are used only when all four sides are
            // visible, taking the thickest side; ties keep the earlier one in the order Top, Left,
            // Right, Bottom.
            ILine ls = null;

            if (ro.Style.ShapeLine != null &&
                ro.Style.ShapeLine.Style != DashStyle.None &&
                !IsColorTransparent(ro.Style.ShapeLine.Color) &&
                ro.Style.ShapeLine.Width > 0)
            {
                ls = ro.Style.ShapeLine;
            }
            else
            {
                var bs = ro.Style.Borders;
                if (bs.Top.Style != DashStyle.None && !IsColorTransparent(bs.Top.Color) && bs.Top.Width > 0 &&
                    bs.Left.Style != DashStyle.None && !IsColorTransparent(bs.Left.Color) && bs.Left.Width > 0 &&
                    bs.Right.Style != DashStyle.None && !IsColorTransparent(bs.Right.Color) && bs.Right.Width > 0 &&
                    bs.Bottom.Style != DashStyle.None && !IsColorTransparent(bs.Bottom.Color) && bs.Bottom.Width > 0)
                {
                    ls = bs.Top;
                    if (ls.Width < bs.Left.Width)
                    {
                        ls = bs.Left;
                    }
                    if (ls.Width < bs.Right.Width)
                    {
                        ls = bs.Right;
                    }
                    if (ls.Width < bs.Bottom.Width)
                    {
                        ls = bs.Bottom;
                    }
                }
            }

            // A line width of 1 document unit or less becomes 1 pt, which is 20 twips. Half the
            // twip width is kept in _deltaLeft/_deltaTop, so a 40-twip line moves child content by
            // 20 twips.
            if (ls != null && ls.Style != DashStyle.None && !IsColorTransparent(ls.Color) && ls.Width > 0)
            {
                shape.LineColor = ls.Color;
                shape.LineStyle = ShapeLineStyle.Simple;
                shape.DashedLineStyle = GetDashedLineStyle(ls.Style);
                shape.LineWidth = (int)Math.Round(PointToTwips * GetRtfValue(ls.Width, 1));
                _deltaLeft = shape.LineWidth / 2;
                _deltaTop = shape.LineWidth / 2;
            }

            var rts = new Rectangle(ptX, ptY, wide, hight);
            shape.Rectangle = rts;

            if (ro.Style.Rotation != 0)
            {
                shape.Rotation = ro.Style.Rotation;
            }

            // Only filled shapes get a fill: back colour, or the brush colour when the back colour
            // is transparent. A partly transparent colour sets opacity in 1/65536 steps; alpha 128
            // gives 65536 × 128 / 255 = 32896 after integer division.
            if (shape is FilledShape)
            {
                Color fillColor = ro.Style.BackColor;
                if (IsColorTransparent(fillColor) && ro.Style.Brush != null)
                {
                    fillColor = BrushToColor(ro.Style.Brush);
                }
                if (!IsColorTransparent(fillColor))
                {
                    ((FilledShape)shape).Fill.FillType = FillType.Solid;
                    ((FilledShape)shape).Fill.Color = fillColor;
                    if (fillColor.A < 255)
                    {
                        ((FilledShape)shape).Fill.Opacity = 65536 * fillColor.A / 255;
                    }
                }
                // A background image is attached to the fill together with its name, in addition
                // to any solid colour set above.
                if (ro.Style.BackgroundImage != null)
                {
                    ((FilledShape)shape).Fill.Title = ro.Style.BackgroundImageName;
                    ((FilledShape)shape).Fill.Image = GetBitmap(ro.Style.BackgroundImage);
                }
            }

            if (shape is TextBoxShape)
            {
                var tbs = (TextBoxShape)shape;
                var tm = ro.Style.Padding;
                // Padding values are rounded to whole numbers and used directly as the text
                // margins.
                tbs.TextMarginLeft = (int)Math.Round(ro.Style.Padding.Left);
                tbs.TextMarginTop = (int)Math.Round(ro.Style.Padding.Top);
                tbs.TextMarginRight = (int)Math.Round(ro.Style.Padding.Right);
                tbs.TextMarginBottom = (int)Math.Round(ro.Style.Padding.Bottom);
                // For plain values the free vertical space is computed and clamped at zero. For
                // example a 1000-twip-high box with one line of height 20 and no margins gives
                // 32500 - 13000 = 19500, so Center adds 9750 to the top margin and Bottom adds
                // 19500.
                if (ro is RenderValue)
                {
                    int tlines = GetTextLines(((RenderValue)ro).Text);
                    SizeF sz = ElbeLioDocument.MeasureString(((RenderValue)ro).Text, GetFontByStyle(ro.Style));
                    var gap = Math.Max(0, (int)Math.Round(32.5 * shape.Rectangle.Height) - (int)Math.Round((double)650 * tlines * sz.Height) - tbs.TextMarginTop - tbs.TextMarginBottom);
                    // Right-to-left text gets the free horizontal space added to its left margin,
                    // which pushes the text against the right edge.
                    if (ro.Style.RightToLeft)
                    {
                        var gap1 = Math.Max(0, (int)Math.Round(32.5 * shape.Rectangle.Width) - (int)Math.Round((double)650 * sz.Width * 96 / 72) - tbs.TextMarginLeft - tbs.TextMarginRight);
                        tbs.TextMarginLeft += gap1;
                    }
                    switch (ro.Style.TextAlignVert)
                    {
                        case AlignVertEnum.Center:
                            tbs.TextMarginTop += gap / 2;
                            break;
                        case AlignVertEnum.Bottom:
                            tbs.TextMarginTop += gap;
                            break;
                    }
                    if (ro.Style.TextAngle != 0)
                    {
                        // Angles near 90 give bottom-to-top flow and angles near 270 give
                        // top-to-bottom flow (within 10 degrees, either sign after the modulo).
                        var angle = ro.Style.TextAngle % 360;
                        if (Math.Abs(angle - 90) < 10f || Math.Abs(angle + 270) < 10f)
                        {
                            tbs.TextFlow = RtfTextFlow.BottomToTop;
                        }
                        else
                        {
                            if (Math.Abs(angle - 270) < 10f || Math.Abs(angle + 90) < 10f)
                            {
                                tbs.TextFlow = RtfTextFlow.TopToBottom;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when any existing side has a positive width; colour and dash style are not
        /// considered. A null style or border set gives false.
        /// </summary>
        private static bool IsBorders(Style style)
        {
            if (style == null || style.Borders == null)
            {
                return false;
            }
            if (style.Borders.Left != null && style.Borders.Left.Width > 0)
            {
                return true;
            }
            if (style.Borders.Top != null && style.Borders.Top.Width > 0)
            {
                return true;
            }
            if (style.Borders.Right != null && style.Borders.Right.Width > 0)
            {
                return true;
            }
            if (style.Borders.Bottom != null && style.Borders.Bottom.Width > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps dash styles to RTF border styles. None becomes Undefined and any style not listed
        /// becomes Single.
        /// </summary>
        private RtfBorderStyle DashStyleToRtfBorderStyle(DashStyle dashStyle)
        {
            if (dashStyle == DashStyle.Dash)
                return RtfBorderStyle.Dashed;
            if (dashStyle == DashStyle.DashDot)
                return RtfBorderStyle.DotDash;
            if (dashStyle == DashStyle.DashDotDot)
                return RtfBorderStyle.DotDotDash;
            if (dashStyle == DashStyle.Dot)
                return RtfBorderStyle.Dotted;
            if (dashStyle == DashStyle.None)
                return RtfBorderStyle.Undefined;
            return RtfBorderStyle.Single;
        }

        /// <summary>
        /// Applies each side only if it is visible and thicker than the side already set, so
        /// repeated calls keep the thickest border. The test uses GetRtfValue(width, 0) but stores
        /// GetRtfValue(width, 1); for example a 0.5-unit line passes against a 0 width and is
        /// stored as 1 pt.
        /// </summary>
        private void SetBorders(RtfBorderObject bo, Style style)
        {
            if (style == null || style.Borders == null)
            {
                return;
            }
            ILine line;
            line = style.Borders.Left;
            if (line != null && line.Width > 0)
            {
                if (line.Color.A > 0 && GetRtfValue(line.Width, 0) > bo.LeftBorderWidth)
                {
                    bo.LeftBorderColor = line.Color;
                    bo.LeftBorderStyle = DashStyleToRtfBorderStyle(line.Style);
                    bo.LeftBorderWidth = GetRtfValue(line.Width, 1);
                }
            }
            line = style.Borders.Top;
            if (line != null && line.Width > 0)
            {
                if (line.Color.A > 0 && GetRtfValue(line.Width, 0) > bo.TopBorderWidth)
                {
                    bo.TopBorderColor = line.Color;
                    bo.TopBorderStyle = DashStyleToRtfBorderStyle(line.Style);
                    bo.TopBorderWidth = GetRtfValue(line.Width, 1);
                }
            }
            line = style.Borders.Right;
            if (line != null && line.Width > 0)
            {
                if (line.Color.A > 0 && GetRtfValue(line.Width, 0) > bo.RightBorderWidth)
                {
                    bo.RightBorderColor = line.Color;
                    bo.RightBorderStyle = DashStyleToRtfBorderStyle(line.Style);
                    bo.RightBorderWidth = GetRtfValue(line.Width, 1);
                }
            }
            line = style.Borders.Bottom;
            if (line != null && line.Width > 0)
            {
                if (line.Color.A > 0 && GetRtfValue(line.Width, 0) > bo.BottomBorderWidth)
                {
                    bo.BottomBorderColor = line.Color;
                    bo.BottomBorderStyle = DashStyleToRtfBorderStyle(line.Style);
                    bo.BottomBorderWidth = GetRtfValue(line.Width, 1);
                }
            }
        }

        /// <summary>
        /// Copies only a non-transparent back colour; brushes and the box flag are ignored.
        /// </summary>
        private void SetFillingPattern(RtfFilledObject bo, Style style, bool box)
        {
            if (style == null)
            {
                return;
            }
            Color color = style.BackColor;
            if (!RtfColor.IsTransparent(color))
            {
                bo.BackFilling = color;
            }
        }

        /// <summary>
        /// Like the three-argument overload, but a transparent back colour falls back to the
        /// brush's colour.
        /// </summary>
        private void SetFillingPattern(RtfFilledObject bo, Style style)
        {
            if (style == null)
            {
                return;
            }
            Color color = style.BackColor;
            if (RtfColor.IsTransparent(color) && style.Brush != null)
            {
                color = BrushToColor(style.Brush);
            }
            if (!RtfColor.IsTransparent(color))
            {
                bo.BackFilling = color;
            }
        }

        /// <summary>
        /// Exports an area. Current content and origin are saved and restored in finally, even on
        /// the fragment path's early return. With a fragment in paged mode the area becomes a text
        /// box and its child fragments are placed relative to it; otherwise, in the document body,
        /// it gets its own section with the area's borders.
        /// </summary>
        private void AreaExport(RenderArea ra, RenderFragment rf = null)
        {
            if (rf != null && ra != rf.RenderObject)
            {
                throw new Exception(c_MismatchObjects);
            }
            var content = _content;
            int left = _left, top = _top;
            var body = _content as ElbeLioDocument;
            _paraBreak = false;
            _paragraph = null;
            if (Paged && rf != null)
            {
                var tb = this.GetTextBoxShape(rf);
                _doc.CurrentCanvas.AddShape(tb);
                // Child shapes are positioned from the box's top-left corner plus half its border
                // width, then the border offsets are reset so they apply only once.
                _left = _deltaLeft + tb.Rectangle.Left;
                _top = _deltaTop + tb.Rectangle.Top;
                _deltaLeft = _deltaTop = 0;
            }
            else if (body != null)
            {
                RtfSection osec = null; // find the owner section
                // A new section is added only when the current one already has content other than
                // bookmarks; an empty current section is reused, which avoids stray empty
                // sections.
                if (GetRealCount(body.CurrentSection) > 0)
                {
                    // add empty section only if current not empty
                    osec = new RtfSection();
                    osec.SectionBreak = RtfSectionBreak.None;
                    // The new section copies the current section's column layout and starts
                    // without a break, so the page flow continues.
                    body.CurrentSection.Columns.Clone(osec);
                    _content.Add(osec);
                }
                if (osec == null)
                {
                    osec = body.CurrentSection;
                }
                SetBorders(osec, ra.Style);
                _content = osec.Content;
            }

            try
            {
                if (rf != null)
                {
                    if (rf.ChildFragments != null)
                        foreach (RenderFragment frag in rf.ChildFragments)
                        {
                            ObjectExport(frag);
                        }
                    return;
                }
                RenderObject prev = null;
                foreach (RenderObject ro in ra.ChildObjects)
                {
                    var r = GetRenderBounds(ro, null);
                    // Each later child starts without a pending break and with _paraTab at 0, so
                    // it can merge into the previous child's paragraph. The first child starts a
                    // fresh paragraph when its y is not negative.
                    if (prev != null)
                    {
                        var rp = GetRenderBounds(prev);
                        _paraBreak = false;
                        _paraTab = 0;
                    }
                    else if (r.Y >= 0)
                    {
                        _paragraph = null;
                    }
                    ObjectExport(ro);
                    // The vertical gap between this child and the previous one becomes space
                    // before the current paragraph. For example a previous child at y 10 with
                    // height 20 and this one at y 50 give at least 20 pt. A missing previous
                    // height counts as 1.
                    if (prev != null && (prev.Position is C1Position))
                    {
                        C1Position cp = ro.Position as C1Position;
                        C1Position bp = prev.Position as C1Position;
                        float height;
                        height = (float)GetUnitValue(bp.Height, 1);
                        if (cp != null)
                        {
                            float y;
                            y = GetUnitValue(cp.Y, 0) - GetUnitValue(bp.Y, 0);
                            if (_paragraph != null && y > height)
                                _paragraph.SpacesBefore = Math.Max(_paragraph.SpacesBefore, y - height);
                        }
                    }
                    // Tab merging is turned off again after each child, so only the AreaExport
                    // loop turns it on.
                    _paraTab = -1;
                    prev = ro;
                }
            }
            finally
            {
                _content = content;
                _left = left;
                _top = top;
            }
        }

        /// <summary>
        /// Exports a section. On the fragment path it shifts the origin by the fragment's position
        /// and exports child fragments; content and origin are restored in finally either way.
        /// </summary>
        private void SectionExport(RenderSection rs, RenderFragment rf = null)
        {
            if (rf != null && rs != rf.RenderObject)
            {
                throw new Exception(c_MismatchObjects);
            }
            var content = _content;
            int left = _left, top = _top;
            _paragraph = null;
            _paraBreak = false;
            try
            {
                if (rf != null)
                {
                    var bounds = this.GetRenderBounds(rf);
                    // The origin moves by the fragment's offset in twips; a fragment at 50 pt left
                    // adds 1000 to _left.
                    _left += (int)Math.Round(PointToTwips * bounds.Left);
                    _top += (int)Math.Round(PointToTwips * bounds.Top);
                    if (rf.ChildFragments != null)
                        foreach (RenderFragment frag in rf.ChildFragments)
                        {
                            ObjectExport(frag);
                        }
                    return;
                }
                RenderObject prev = null;
                foreach (RenderObject ro in rs.ChildObjects)
                {
                    if (prev != null && (prev.Position is C1Position))
                    {
                        C1Position cp = ro.Position as C1Position;
                        C1Position bp = prev.Position as C1Position;
                        float height;
                        height = (float)GetUnitValue(bp.Height, 1);
                        if (cp != null)
                        {
                            float y;
                            y = GetUnitValue(cp.Y, 0) - GetUnitValue(bp.Y, 0);
                            if (_paragraph != null && y > height)
                                _paragraph.SpacesBefore = Math.Max(_paragraph.SpacesBefore, y - height);
                        }
                    }
                    _paraTab = -1;
                    prev = ro;
                }
            }
            finally
            {
                _content = content;
                _left = left;
                _top = top;
            }
        }

        /// <summary>
        /// Draws a fragment as a rendered picture shape on the current canvas.
        /// </summary>
        private void FragmentExport(RenderFragment rf)
        {
            var ps = this.GetPictureShape(rf);
            _doc.CurrentCanvas.AddShape(ps);
        }

        private void ImageExport(RenderImage ri, RenderFragment rf = null)
        {
            ImageExport(ri.Image, ri, rf);
        }

        /// <summary>
        /// Exports an image. A null image adds nothing. In paged mode with a fragment the image is
        /// drawn as a rendered picture shape; otherwise it joins a paragraph, sized from the
        /// fragment, from its layout position, or from its pixel size.
        /// </summary>
        private void ImageExport(C1Image image, RenderObject ro, RenderFragment rf = null)
        {
            if (image == null)
            {
                return;
            }
            if (Paged && rf != null)
            {
                FragmentExport(rf);
                return;
            }
            int count = _content.Count;
            var paragraph = GetRtfParagraph(ro, false);
            var picture = GetRtfPicture(image, ro.Style);
            var photo = picture.Image;
            // Proportional scaling is held off while explicit width and height may be assigned
            // below, then restored.
            bool proportionalScale = picture.ProportionalScale;
            picture.ProportionalScale = false;
            RectangleF rect = GetRenderBounds(rf);
            double width, height;
            if (rect.IsEmpty)
            {
                // With a layout position the image is fitted inside that box keeping its aspect.
                // For example a 400 by 200 picture in a 100 by 100 box gives 4 > 2, so the height
                // becomes 200 × 100 / 400 = 50 and the size is 100 by 50.
                if (ro is RenderImage && ro.Position is C1Position)
                {
                    var cp = ro.Position as C1Position;
                    width = GetUnitValue(cp.Width, 1);
                    height = GetUnitValue(cp.Height, 1);
                    // getting proportions
                    if (picture.Width / width > picture.Height / height)
                    {
                        height = picture.Height * width / picture.Width;
                    }
                    else
                    {
                        width = picture.Width * height / picture.Height;
                    }
                }
                else
                {
                    width = GetPixelValue(photo.PixelWidth);
                    height = GetPixelValue(photo.PixelHeight);
                }
            }
            else
            {
                width = rect.Width;
                height = rect.Height;
            }
            // scale image using field width and height
            if (Math.Abs(picture.Width / width - picture.Height / height) < 0.1)
            {
                picture.Width = (float)width;
                picture.Height = (float)height;
            }
            picture.ProportionalScale = proportionalScale;
            SetBorders(picture, ro.Style);
            paragraph.Add(picture);
            // The paragraph becomes the merge target when none exists, and it is added only if it
            // is not already the current item.
            if (_paragraph == null)
            {
                _paragraph = paragraph;
                if (_content.Current != paragraph)
                    _content.Add(paragraph);
            }
        }

        /// <summary>
        /// Exports a paragraph of mixed runs. In paged mode with a fragment it goes into a text box
        /// whose width, in points, also drives TextSplit and the vertical-flow spacing; otherwise
        /// it joins or starts a flowing paragraph. _content is restored in finally.
        /// </summary>
        private void ParagraphExport(RenderParagraph rp, RenderFragment rf = null)
        {
            double width = 0;
            int count = _content.Count;
            var content = _content;
            TextBoxShape tbs = null;
            _paragraph = null;
            if (Paged && rf != null)
            {
                tbs = this.GetTextBoxShape(rf);
                width = this._doc.CurrentCanvas.AddShape(tbs).DrawingShape.Width / PointToTwips;
            }
            try
            {
                // A cell owner is found only when the current container is itself an RTF object
                // inside a table cell.
                var cell = _content is RtfObject ? ((RtfObject)_content).CellOwner : null;
                var paragraph = GetRtfParagraph(cell, rp, width > 0);
                SetBorders(paragraph, rp.Style);

                // In a text box, top-to-bottom flow uses space before as the box width in points
                // minus 4/3 of the font size; for example a 2000-twip box with a 12 pt font gives
                // 100 - 16 = 84. Bottom-to-top flow right-aligns instead. The box then takes the
                // paragraph's flow.
                if (width > 0 && paragraph.TextFlow != RtfTextFlow.LeftToRight)
                {
                    switch (paragraph.TextFlow)
                    {
                        case RtfTextFlow.TopToBottom:
                            paragraph.SpacesBefore = (float)(tbs.Width / PointToTwips - 4 * paragraph.Font.Size / 3);
                            break;
                        case RtfTextFlow.BottomToTop:
                            paragraph.Alignment = RtfHorizontalAlignment.Right;
                            break;
                    }
                    tbs.TextFlow = paragraph.TextFlow;
                }
                // Right-to-left text without an explicit alignment is right-aligned.
                if (rp.Style.RightToLeft && paragraph.Alignment == RtfHorizontalAlignment.Undefined)
                {
                    paragraph.Alignment = RtfHorizontalAlignment.Right;
                }
                foreach (ParagraphObject rpo in rp.Content)
                {
                    var pc = paragraph.Content;
                    // Each run object with a usable hyperlink gets its own link inside the
                    // paragraph, and its text goes into the link's content.
                    var rtfl = GetRtfHyperlink(rpo.Style, rpo.Hyperlink);
                    if (rtfl != null)
                    {
                        paragraph.Add(rtfl);
                        pc = rtfl.Content;
                    }
                    if (rpo is RenderParagraphValue || rpo is ParagraphText)
                    {
                        C1Hyperlink hlink;
                        Style rpostyle;
                        string rportext = String.Empty;
                        if (rpo is RenderParagraphValue)
                        {
                            hlink = ((RenderParagraphValue)rpo).Hyperlink;
                            rpostyle = ((RenderParagraphValue)rpo).Style;
                            rportext = ((RenderParagraphValue)rpo).Text;
                        }
                        else
                        {
                            hlink = ((ParagraphText)rpo).Hyperlink;
                            rpostyle = ((ParagraphText)rpo).Style;
                            rportext = ((ParagraphText)rpo).Text;
                        }
                        if (!String.IsNullOrEmpty(rportext))
                        {
                            RtfObject[] ra = TextSplit(rportext, rpostyle, hlink, width);
                            for (int i = 0; i < ra.Length; i++)
                            {
                                // A trailing empty item is dropped; if real text came before it,
                                // the next object is forced into a new paragraph.
                                if (i == ra.Length - 1 && ra[i].IsEmpty)
                                {
                                    if (i > 0 && !ra[i - 1].IsEmpty)
                                    {
                                        _paraBreak = true;
                                    }
                                    break;
                                }
                                // A run gets its own box border only when its style object differs
                                // from the paragraph's, since the paragraph already carries that
                                // style's borders.
                                if (rpostyle != rp.Style && (ra[i] is RtfString && !ra[i].IsEmpty))
                                    SetTextBorder((RtfString)ra[i], rpostyle);
                                pc.Add(ra[i]);
                                _paraBreak = false;
                            }
                        }
                    }
                }
                if (_paragraph == null)
                {
                    _paragraph = paragraph;
                    if (_content.Current != paragraph)
                        _content.Add(paragraph);
                }
            }
            finally
            {
                _content = content;
            }
        }

        /// <summary>
        /// Only RenderValue objects produce text here; other text objects export nothing.
        /// </summary>
        private void TextExport(RenderTextBase rt, RenderFragment rf = null)
        {
            if (rt is RenderValue)
            {
                TextExport(((RenderValue)rt).Text, rt, rf);
            }
        }

        /// <summary>
        /// Exports plain text. In paged mode with a fragment it goes into a text box; otherwise
        /// borders and a background picture are applied to the paragraph. _content is restored in
        /// finally.
        /// </summary>
        private void TextExport(string text, RenderObject ro, RenderFragment rf = null)
        {
            double width = 0;
            int count = _content.Count;
            var content = _content;
            RtfCell cell = null;
            if (_content is RtfObject)
                cell = ((RtfObject)_content).CellOwner;
            if (Paged && rf != null)
            {
                var tbs = this.GetTextBoxShape(rf);
                width = this._doc.CurrentCanvas.AddShape(tbs).DrawingShape.Width / PointToTwips;
            }
            try
            {
                var paragraph = GetRtfParagraph(cell, ro, width > 0);
                if (width == 0)
                {
                    SetBorders(paragraph, ro.Style);
                }
                if (text == null)
                {
                    text = string.Empty;
                }
                // One trailing newline is trimmed only when other text precedes it, so "AB\r\n"
                // becomes "AB" while a lone "\r\n" stays and becomes a line break.
                if (text.Length > 2 && text.Substring(text.Length - 2, 2) == Environment.NewLine)
                    text = text.Substring(0, text.Length - 2);
                if (width == 0 && ro.Style.BackgroundImage != null)
                {
                    var bounds = GetRenderBounds(rf);
                    var picture = GetRtfPicture(cell, ro.Style.BackgroundImage, ro.Style.BackgroundImageAlign, bounds);
                    paragraph.Add(picture);
                }
                if (text.Length > 0)
                {
                    var ra = TextSplit(text, ro.Style, ro.Hyperlink, width);
                    // A single run following a tab inserted by GetRtfParagraph is placed right
                    // after that tab, at _paraTab, rather than at the end, so it lands in its tab
                    // column.
                    if (ra.Length == 1 && _paraTab != -1 && paragraph.Content.Count > _paraTab)
                    {
                        paragraph.Content.Insert(_paraTab, ra[0]);
                    }
                    else
                    {
                        foreach (var rtfo in ra)
                        {
                            paragraph.Add(rtfo);
                        }
                    }
                }
                if (_paragraph == null)
                {
                    _paragraph = paragraph;
                    if (_content.Current != paragraph)
                        _content.Add(paragraph);
                }
            }
            finally
            {
                _content = content;
            }
        }

        private void RichTextExport(RenderRtf rtf, RenderFragment rf = null)
        {
            RichTextExport(rtf.Rtf, rtf.Style, rf);
        }

        /// <summary>
        /// Parses the RTF into a temporary document, gives its main section the style's borders,
        /// and merges it into _content. In paged mode with a fragment, GetTextBoxShape has already
        /// redirected _content into the new box, so the merged content lands inside it.
        /// </summary>
        private void RichTextExport(string rtf, Style style, RenderFragment rf = null)
        {
            if (Paged && rf != null)
            {
                var tbs = this.GetTextBoxShape(rf);
                _doc.CurrentCanvas.AddShape(tbs);
            }
            var tempDoc = new ElbeLioDocument();
            tempDoc.ParseRtfText(rtf);
            _paraBreak = false;
            _paragraph = null;
            SetBorders(tempDoc.MainSection, style);
            _doc.Merging(tempDoc, this._content);
        }

        /// <summary>
        /// Maps a render shape to a canvas drawing shape. For an arc, Adjust is the start angle
        /// minus the sweep angle, and a pie becomes a block arc. Unmapped shape types are drawn as
        /// rendered pictures in paged mode with a fragment. Empty bounds fall back to the
        /// fragment's.
        /// </summary>
        private void ShapeExport(RenderShape rs, Interop.Rect originalBounds, RenderFragment rf = null)
        {
            if (rf != null && originalBounds.IsEmpty)
            {
                originalBounds = rf.Bounds;
            }
            int count = _content.Count;
            DrawingShape ds = null;
            switch(rs.ShapeType)
            {
                case ShapeType.Arc:
                    {
                        var ars = (ArcShape)rs.Shape;
                        ds = new C1.ElbeLio.Canvas.ArcShape()
                        {
                            Adjust = ars.StartAngle - ars.SweepAngle
                        };
                        break;
                    }
                case ShapeType.Ellipse:
                    {
                        var ars = (EllipseShape)rs.Shape;
                        ds = new C1.ElbeLio.Canvas.EllipseShape();
                        break;
                    }
                case ShapeType.IsoscelesTriangle:
                    {
                        var ars = (IsoscelesTriangleShape)rs.Shape;
                        ds = new C1.ElbeLio.Canvas.IsoscelesTriangleShape();
                        break;
                    }
                case ShapeType.Line:
                    {
                        var ars = (LineShape)rs.Shape;
                        ds = new C1.ElbeLio.Canvas.LineShape();
                        break;
                    }
                case ShapeType.Pie:
                    {
                        var ars = (PieShape)rs.Shape;
                        ds = new C1.ElbeLio.Canvas.BlockArcShape();
                        break;
                    }
                case ShapeType.Rectangle:
                    {
                        var ars = (RectangleShape)rs.Shape;
                        ds = new C1.ElbeLio.Canvas.RectangleShape();
                        break;
                    }
                case ShapeType.RightTriangle:
                    {
                        var ars = (RightTriangleShape)rs.Shape;
                        ds = new C1.ElbeLio.Canvas.RightTriangleShape();
                        break;
                    }
                default:
                    break;
            }
            if (ds != null)
            {
                SetFragmentShape(ds, rs, originalBounds);
                _doc.CurrentCanvas.AddShape(ds);
            }
            else
            {
                if (Paged && rf != null)
                {
                    FragmentExport(rf);
                }
            }
            // Line end points follow the slant. Down runs top-left to bottom-right and Up runs
            // bottom-left to top-right. With no slant the line is vertical along the left edge
            // when taller than wide, otherwise horizontal along the top.
            if (ds is C1.ElbeLio.Canvas.LineShape)
            {
                var ls = (LineShape)rs.Shape;
                var line = (C1.ElbeLio.Canvas.LineShape)ds;
                switch (ls.LineSlant)
                {
                    case LineSlantEnum.Down:
                        line.StartPoint = new Point(ds.Left, ds.Top);
                        line.EndPoint = new Point(ds.Right, ds.Bottom);
                        break;
                    case LineSlantEnum.Up:
                        int bottom = ds.Top;
                        line.StartPoint = new Point(ds.Left, ds.Bottom);
                        line.EndPoint = new Point(ds.Right, bottom);
                        break;
                    case LineSlantEnum.NoSlant:
                        if (originalBounds.Height > originalBounds.Width)
                        {
                            line.StartPoint = new Point(ds.Left, ds.Top);
                            line.EndPoint = new Point(ds.Left, ds.Bottom);
                        }
                        else
                        {
                            line.StartPoint = new Point(ds.Left, ds.Top);
                            line.EndPoint = new Point(ds.Right, ds.Top);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Merges the bounds of the queued fragments. When the merged area has no positive width or
        /// height the method returns early and the queue keeps its fragments; otherwise the queue
        /// is cleared.
        /// </summary>
        private void CanvasExport(bool behind)
        {
            UnitTypeEnum uit = UnitTypeEnum.Document;
            var rc = new RectangleF();
            var all = new RectangleF();
            foreach (RenderFragment rf in _alCanvas)
            {
                var frc = GetRenderBounds(rf);
                if (!rc.IsEmpty)
                {
                    var left = Math.Min(all.Left, frc.Left);
                    var top = Math.Min(all.Top, frc.Top);
                    var right = Math.Max(all.Right, frc.Right);
                    var bottom = Math.Max(all.Bottom, frc.Bottom);
                    all = new RectangleF(left, top, right - left, bottom - top);
                }
                else
                {
                    all = frc;
                }
                var cx = (float)GetUnitValue(uit, frc.X) - _doc.LeftMargin;
                var cy = (float)GetUnitValue(uit, frc.Y) - _doc.TopMargin;
                var cw = (float)GetUnitValue(uit, frc.Width);
                var ch = (float)GetUnitValue(uit, frc.Height);
                var rfc = new RectangleF(cx, cy, cw, ch);
                rc = rc.IsEmpty ? rfc : RectangleF.Union(rfc, rc);
            }
            if (all.Width <= 0 || all.Height <= 0)
            {
                return;
            }
            _alCanvas.Clear();
        }

        #endregion Paginated implementation

        private void ObjectExport(RenderFragment rf)
        {
            ObjectExport(rf.RenderObject, rf);
        }

        /// <summary>
        /// Dispatches one object, or one fragment of it, to the matching exporter. Around the call
        /// it manages bookmarks, hyperlink wrapping, watermark detection and queued objects. A
        /// fragment that belongs to another object throws.
        /// </summary>
        private void ObjectExport(RenderObject ro, RenderFragment rf = null)
        {
            if (ro == null)
            {
                return;
            }
            if (rf != null && ro != rf.RenderObject)
            {
                throw new Exception(c_MismatchObjects);
            }
            bool headHf = false;
            RtfObject co;
            // Walks the owner chain of the current container to find out whether output is going
            // into a header or footer; canvas fallback output is skipped there.
            for (co = _content as RtfObject; co != null && co.Owner != null; co = co.Owner)
            {
                if (co.Owner is RtfHeaderFooter)
                {
                    headHf = true;
                    break;
                }
            }
            if (!this.Paged)
            {
                if (_already.ContainsKey(ro))
                {
                    return;
                }
                _already.Add(ro, _page.PageIndex);
            }
            // In paged mode every object starts its own paragraph, since its content is absolutely
            // positioned.
            if (this.Paged)
            {
                _paragraph = null;
            }
            // In paged mode with a fragment, bookmarks and hyperlinks are added by Register inside
            // the text box instead, so they are only added here otherwise.
            if (!this.Paged || rf == null)
            {
                if (!String.IsNullOrEmpty(ro.Bookmark))
                {
                    var bmark = new RtfBookmarkStart(ro.Bookmark);
                    _content.Add(bmark);
                }
            }
            bool hyperlink = false;
            IRtfContent content = null;
            RtfParagraph paragraph = null;
            if (!this.Paged || rf == null)
            {
                // With a hyperlink, a paragraph holding the link is added and output is redirected
                // into the link. The previous paragraph and container are saved and put back after
                // the export.
                var rtfl = GetRtfHyperlink(ro.Style, ro.Hyperlink);
                if (rtfl != null)
                {
                    var rtfp = GetRtfParagraph(ro.Style);
                    rtfp.Add(rtfl);
                    _content.Add(rtfp);
                    paragraph = _paragraph;
                    content = _content;
                    _content = rtfl.Content;
                    _paragraph = null;
                    hyperlink = true;
                }
            }
            var rs = ro.Style;
            bool watermark = false;
            // Only the first qualifying object per page can be a watermark: zero z-order, and
            // either text centred both ways or an image aligned to the centre both ways. A
            // watermark skips the text and image exporters and falls through to the fallback
            // branch below.
            if (!_wasWatermark && rs != null && ro.ZOrder == 0)
            {
                if (ro is RenderTextBase)
                {
                    watermark = rs.TextAlignHorz == AlignHorzEnum.Center && rs.TextAlignVert == AlignVertEnum.Center;
                }
                if (ro is RenderImage && rs.ImageAlign != null)
                {
                    watermark = rs.ImageAlign.AlignHorz == ImageAlignHorzEnum.Center &&
                                rs.ImageAlign.AlignVert == ImageAlignVertEnum.Center;
                }
            }
            // RenderParagraph is tested before RenderTextBase, so it takes precedence for any
            // object matching both.
            if (ro is RenderArea)
            {
                this.AreaExport((RenderArea)ro, rf);
            }
            else if (ro is RenderSection)
            {
                SectionExport((RenderSection)ro, rf);
            }
            else if (ro is RenderParagraph && !watermark)
            {
                ParagraphExport((RenderParagraph)ro, rf);
            }
            else if (ro is RenderTextBase && !watermark)
            {
                this.TextExport((RenderTextBase)ro, rf);
            }
            else if (ro is RenderImage && !watermark)
            {
                ImageExport((RenderImage)ro, rf);
            }
            else if (ro is RenderRtf)
            {
                RichTextExport((RenderRtf)ro, rf);
            }
            else if (ro is RenderShape)
            {
                ShapeExport((RenderShape)ro, C1.Win.Interop.Rect.Empty, rf);
            }
            else
            {
                // Fallback: unknown objects and watermarks are drawn as rendered pictures in paged
                // mode with a fragment. Otherwise the fragment is queued for canvas output in a
                // paragraph of its own, outside headers and footers.
                _wasWatermark = true;
                if (Paged && rf != null)
                {
                    this.FragmentExport(rf);
                }
                else
                {
                    if (rf.Page == _page)
                    {
                        _alCanvas.Add(rf);
                    }
                    if (!headHf && _alCanvas.Count > 0)
                    {
                        var rp = GetRtfParagraph(ro.Style);
                        _content.Add(rp);
                        var content1 = _content;
                        var useCanvas = _useCanvas;
                        try
                        {
                            _content = rp.Content;
                            _useCanvas = false;
                            this.CanvasExport(false);
                        }
                        finally
                        {
                            _content = content1;
                            _useCanvas = useCanvas;
                        }
                        _paraBreak = false;
                        _paragraph = null;
                    }
                }
            }
            if (hyperlink)
            {
                _paragraph = paragraph;
                _content = content;
            }
            // Objects queued during this export are appended after it in the restored container
            // and the queue is emptied.
            if (_objs.Count > 0)
            {
                foreach (RtfObject ro1 in _objs)
                {
                    _content.Add(ro1);
                }
                _objs.Clear();
            }
            if (!this.Paged || rf == null)
            {
                if (!String.IsNullOrEmpty(ro.Bookmark))
                {
                    var bmark = new RtfBookmarkEnd(ro.Bookmark);
                    _content.Add(bmark);
                }
            }
        }

        /// <summary>
        /// Follows single-child chains down to a table. For example Area, then Area, then Table
        /// returns the table; a branch with several children, or a null start, returns null.
        /// </summary>
        private Elem GetTable(Elem elem)
        {
            while (elem != null && elem.Type != ElemType.Table && elem.Children.Count == 1)
            {
                elem = elem.Children[0];
            }
            if (elem == null || elem.Type != ElemType.Table)
            {
                return null;
            }
            return elem;
        }

        /// <summary>
        /// Rewrites the element tree before export, children first. Bordered parents are shrunk,
        /// styled areas are wrapped in one-cell tables, empty areas become table rows or spacer
        /// paragraphs, and objects that cannot flow are wrapped in canvases. In flowing parents,
        /// vertical offsets are moved into spacer paragraphs.
        /// </summary>
        private void AddParentWrappers(Elem parent)
        {
            if (parent.Object != null && HasBorders(parent.Object.Style))
            {
                // w is the combined left and right border width; the element is shifted 2·w to the
                // right and -4·w is passed horizontally to Inflate, so the content sits inside the
                // border.
                var w = parent.Object.Style.Borders.Left.Width + parent.Object.Style.Borders.Right.Width;
                if (w != 0)
                {
                    BeldaTorConverter.Offset(parent, 2 * w, 0);
                    parent.Bounds = BeldaTorConverter.Inflate(parent.Bounds, -4 * w, 0);
                }
            }
            for (int childIndex = 0; childIndex < parent.Children.Count; childIndex++)
            {
                var child = parent.Children[childIndex];
                // Recursing first means each child's own subtree is already rewritten when the
                // checks below look at its children.
                AddParentWrappers(child);
                var elem = child.Object;
                if (elem is RenderArea || elem is RenderSection)
                {
                    if (elem is RenderSection)
                    {
                        // A section's default-layout image watermark is added as a PageHeader
                        // element containing a 30-unit-high value element. ElemExport later routes
                        // it to ImageExport with a header set, which puts it behind the text.
                        var ri = ((RenderSection)elem).PageLayouts.Default.Watermark as RenderImage;
                        if (ri != null)
                        {
                            var width = child.Bounds.Width;
                            var img = new Elem(ElemType.PageHeader, new Interop.Rect(0, 0, width, 30), child, null);
                            var img1 = new Elem(ElemType.Value, new Interop.Rect(0, 0, width, 30), img, ri);
                            img.Children.Add(img1);
                            child.Children.Add(img);
                        }
                    }
                    // A styled area becomes a table: a lone child table takes over the area's
                    // style, and the area element then exports nothing itself. Otherwise a new
                    // one-cell table the size of the area replaces it and takes over its children.
                    if (IsTableRequiredForStyle(elem.Style))
                    {
                        if (child.Children.Count == 1 && child.Children[0].Type == ElemType.Table)
                        {
                            child.Children[0].Style = child.Object.Style;
                            child.Object = null;
                            child.Fragment = null;
                        }
                        else
                        {
                            var table = new Table(1, 1);
                            table.RowHeights[0] = child.Bounds.Height;
                            table.ColumnWidths[0] = child.Bounds.Width;
                            table.Bounds = child.Bounds;
                            table.Parent = child.Parent;
                            table.Style = child.Object.Style;
                            foreach (var ch in child.Children)
                            {
                                ch.Parent = table.Children[0];
                            }
                            table.Children[0].Children.AddRange(child.Children);
                            table.Children[0].Bounds = new Interop.Rect(0, 0, child.Bounds.Width, child.Bounds.Height);
                            parent.Children[childIndex] = table;
                        }
                    }
                    else if (child.Children.Count == 0)
                    {
                        if (child.Bounds.Height > 0)
                        {
                            var idx = child.Parent.Children.IndexOf(child);
                            var prev = idx > 0 ? child.Parent.Children[idx - 1] : null;
                            var dtable = GetTable(prev);
                            while (prev != null && prev.Children.Count > 0 && GetTable(prev) == null)
                            {
                                prev = prev.Children[prev.Children.Count - 1];
                            }
                            var table = GetTable(prev);
                            if (table == null || table.Type != ElemType.Table)
                            {
                                if (childIndex == 0 && parent.Parent != null)
                                {
                                    var thisIdx = parent.Parent.Children.IndexOf(parent);
                                    if (thisIdx > 0)
                                    {
                                        var sibling = parent.Parent.Children[thisIdx - 1];
                                        if (parent.IsIdentical(sibling))
                                        {
                                            if (sibling.Type == ElemType.Table)
                                            {
                                                table = sibling;
                                            }
                                        }
                                    }
                                }
                            }
                            if (table != null && table.Type == ElemType.Table)
                            {
                                var tables = table as Table;
                                var newtable = new Table(1, tables.Columns);
                                newtable.Bounds = child.Bounds;
                                newtable.ColumnWidths = tables.ColumnWidths;
                                newtable.RowHeights[0] = child.Bounds.Height;
                                newtable.Parent = child.Parent;
                                newtable.Style = child.Style;
                                child.Parent.Children[idx] = newtable;
                            }
                            else
                            {
                                child.Style = child.Object.Style;
                                child.Object = null;
                                child.Fragment = null;
                                child.Type = ElemType.Paragraph;
                            }
                        }
                    }
                }
                else if (elem is RenderImage)
                {
                }
                else if (elem is RenderParagraph)
                {
                    RenderParagraph paragraph = (RenderParagraph)elem;
                    // A paragraph whose first value has no text is wrapped in a canvas and
                    // positioned rather than flowed.
                    if (paragraph.HasContent &&
                        paragraph.Content[0] is RenderParagraphValue &&
                        ((RenderParagraphValue)paragraph.Content[0]).TextContentLength == 0)
                    {
                        AddCanvasWrapper(parent, childIndex);
                    }
                }
                else if (elem is RenderRtf)
                {
                    if (String.IsNullOrEmpty(((RenderRtf)elem).Rtf))
                    {
                        AddCanvasWrapper(parent, childIndex);
                    }
                }
                else if (elem is RenderTextBase)
                {
                    var value = elem as RenderValue;
                    // Rotated text and values whose Value is null go into a canvas and become text
                    // boxes.
                    if (elem.Style.TextAngle > 0 || (value != null && value.Value == null))
                    {
                        AddCanvasWrapper(parent, childIndex);
                    }
                }
                else if (elem is RenderShape)
                {
                    AddCanvasWrapper(parent, childIndex);
                }
                else if (elem != null)
                {
                    // Any other object type, such as one exported by ExportAsImage, is also placed
                    // in a canvas.
                    AddCanvasWrapper(parent, childIndex);
                }
            }
            // In flowing parents the children are walked backwards, so inserting a spacer at
            // childIndex leaves the not-yet-visited earlier indexes valid. A canvas or image below
            // the top gets its offset as spacing: an existing empty paragraph before it is moved
            // down, or a new spacer is inserted, and the child moves to top 0.
            if (parent.Flow)
            {
                for (int childIndex = parent.Children.Count - 1; childIndex >= 0; childIndex--)
                {
                    var child = parent.Children[childIndex];
                    if (child.Type == ElemType.Canvas || child.Object is RenderImage)
                    {
                        if (child.Bounds.Top > 0)
                        {
                            var prev = childIndex > 0 ? parent.Children[childIndex - 1] : null;
                            if (prev != null && prev.Type == ElemType.Paragraph && prev.Object == null)
                            {
                                Offset(prev, 0, child.Bounds.Top);
                            }
                            else
                            {
                                var bounds = new Interop.Rect(0, child.Bounds.Top, child.Bounds.Width, 0);
                                AddEmptyParagraph(parent, childIndex, bounds);
                            }
                            Offset(child, 0, -child.Bounds.Top);
                        }
                    }
                }
            }
            // A flowing parent taller than its last child gets a trailing spacer. The spacer's
            // height is the parent's bottom minus the sum of every child's bottom; for example a
            // parent bottom of 100 with child bottoms 20 and 30 gives a spacer at 50.
            var count = parent.Children.Count;
            if (count > 0)
            {
                if (parent.Bounds.Bottom > parent.Children[count - 1].Bounds.Bottom && parent.Flow)
                {
                    double lastBottom = 0;
                    for (int childIndex = 0; childIndex < count; childIndex++)
                    {
                        lastBottom += parent.Children[childIndex].Bounds.Bottom;
                    }
                    if (lastBottom < parent.Bounds.Bottom)
                    {
                        var bounds2 = new Interop.Rect(0, parent.Bounds.Bottom - lastBottom, parent.Bounds.Width, 0);
                        AddEmptyParagraph(parent, parent.Children.Count, bounds2);
                    }
                }
            }
        }

        /// <summary>
        /// The spacer has no object, so ElemExport treats it as an empty paragraph whose Bottom
        /// becomes the space before.
        /// </summary>
        private static void AddEmptyParagraph(Elem parent, int pos, C1.Win.Interop.Rect bounds)
        {
            var emptyParagraph = new Elem(ElemType.Paragraph, bounds, parent, null);
            parent.Children.Insert(pos, emptyParagraph);
        }

        /// <summary>
        /// True when the element itself or any ancestor is a canvas.
        /// </summary>
        private static bool IsInsideCanvas(Elem elem)
        {
            while (elem != null)
            {
                if (elem.Type == ElemType.Canvas)
                {
                    return true;
                }
                elem = elem.Parent;
            }
            return false;
        }

        /// <summary>
        /// Canvases are never nested: inside one the child stays as it is. Otherwise the canvas
        /// takes the child's bounds and the child is moved to its origin; a child at (30, 40)
        /// becomes (0, 0) within a canvas at (30, 40).
        /// </summary>
        private static void AddCanvasWrapper(Elem parent, int i)
        {
            if (IsInsideCanvas(parent))
            {
                return;
            }
            var child = parent.Children[i];
            var bounds = child.Bounds;
            var canvas = new Elem(ElemType.Canvas, bounds, child.Parent, null);
            Offset(child, -bounds.Left, -bounds.Top);
            child.Parent = canvas;
            canvas.Children.Add(child);
            parent.Children[i] = canvas;
        }

        private void Offset(Elem elem, C1.Win.Interop.Point point)
        {
            var bounds = elem.Bounds;
            bounds.Offset(point.X, point.Y);
            elem.Bounds = bounds;
        }

        private static void Offset(Elem elem, double x, double y)
        {
            var bounds = elem.Bounds;
            bounds.Offset(x, y);
            elem.Bounds = bounds;
        }

        /// <summary>
        /// Exports one element and, unless it handled them itself, its children. Headers and
        /// footers redirect table and text output, bookmarks wrap object output, canvases and
        /// tables manage their own children, and _content is restored after the children.
        /// </summary>
        private void ElemExport(Elem elem)
        {
            var content = this._content;
            var hf = _headerFooter;
            var ro = elem.Object;
            bool exportChildren = true;
            if (elem.Type == ElemType.PageHeader || elem.Type == ElemType.PageFooter)
            {
                // Header and footer elements route later tables, text and images into the main
                // section's header or footer; the previous target is put back after the children.
                _headerFooter = elem.Type == ElemType.PageHeader ? _doc.MainSection.Header : _doc.MainSection.Footer;
            }
            if (ro != null)
            {
                if (!String.IsNullOrEmpty(ro.Bookmark))
                {
                    var bmark = new RtfBookmarkStart(ro.Bookmark);
                    _content.Add(bmark);
                }
                if (ro is RenderArea)
                {
                    AreaExport(elem);
                }
                else if (ro is RenderSection)
                {
                    SectionExport(elem);
                }
                else if (ro is RenderImage)
                {
                    ImageExport(elem);
                }
                else if (ro is RenderParagraph)
                {
                    ParagraphExport(elem);
                }
                else if (ro is RenderRtf)
                {
                    RichTextExport(elem);
                }
                else if (ro is RenderTextBase)
                {
                    TextExport(elem);
                }
                else if (ro is RenderShape)
                {
                    ShapeExport((RenderShape)(elem.Object), elem.Bounds);
                }
                else
                {
                    this.ExportAsImage(elem);
                }
                if (!String.IsNullOrEmpty(ro.Bookmark))
                {
                    var bmark = new RtfBookmarkEnd(ro.Bookmark);
                    _content.Add(bmark);
                }
            }
            else if (elem.Type == ElemType.Paragraph)
            {
                EmptyParagraphExport(elem);
            }
            else if (elem.Type == ElemType.Canvas)
            {
                // Canvas children are exported as shapes on the new canvas. Afterwards the canvas
                // is cleared so later content flows normally.
                this.AddCanvas(elem);
                _useCanvas = true;
                foreach (Elem ch in elem.Children)
                {
                    this.ElemExport(ch);
                }
                _content = content;
                _useCanvas = false;
                this._doc.CurrentCanvas = null;
                exportChildren = false;
            }
            else if (elem.Type == ElemType.Table)
            {
                Table tab = elem as Table;
                var rtfTable = new RtfTable(tab.Rows, tab.Columns);
                // A pending header or footer receives the table and is consumed, so only the first
                // table after a header element goes there.
                if (_headerFooter != null)
                {
                    _content = _headerFooter;
                    _headerFooter = null;
                }
                if (_content != null)
                    _content.Add(rtfTable);
                else
                    _doc.Add(rtfTable);
                // The smallest top offset of a row's first child becomes the first cell's top
                // padding; children move up by it and the first row shrinks. For example a
                // smallest top of 6 gives 6 units of padding, every child 6 higher, and a first
                // row 6 shorter.
                var firstTop = tab.Children[0].Children.Count > 0 ?
                    tab.Children[0].Children[0].Bounds.Top : 0;
                for (int rowIndex = 0; rowIndex < tab.Rows; rowIndex++)
                {
                    for (int colIndex = 0; colIndex < tab.Columns; colIndex++)
                    {
                        rtfTable.Rows[rowIndex].Cells[colIndex].Width = GetRtfValue(tab.ColumnWidths[colIndex], 0);
                    }
                }
                for (int rowIndex = 0; rowIndex < tab.Children.Count; rowIndex++)
                {
                    if (tab.Children[rowIndex].Children.Count > 0)
                    {
                        if (tab.Children[rowIndex].Children[0].Bounds.Top < firstTop)
                        {
                            firstTop = tab.Children[rowIndex].Children[0].Bounds.Top;
                        }
                    }
                }
                if (firstTop > 0)
                {
                    rtfTable.Rows[0].Cells[0].TopPadding = GetRtfValue(firstTop, 0);
                    for (int ri = 0; ri < tab.Children.Count; ri++)
                    {
                        for (int ci = 0; ci < tab.Children[ri].Children.Count; ci++)
                            Offset(tab.Children[ri].Children[ci], 0, -firstTop);
                    }
                    tab.RowHeights[0] -= firstTop;
                }
                for (int rowIndex = 0; rowIndex < tab.Rows; rowIndex++)
                {
                    rtfTable.Rows[rowIndex].Height = GetRtfValue(tab.RowHeights[rowIndex], 0);
                    if (tab.RowStyles[rowIndex] != null)
                    {
                        SetFillingPattern(rtfTable.Rows[rowIndex], tab.RowStyles[rowIndex]);
                        SetBorders(rtfTable.Rows[rowIndex], tab.RowStyles[rowIndex]);
                    }
                }
                if (tab.Style != null)
                {
                    SetFillingPattern(rtfTable, tab.Style);
                    SetBorders(rtfTable, tab.Style);
                }
                ExportTable(tab, rtfTable);
                exportChildren = false;
            }
            else if (elem.Type == ElemType.Value)
            {
            }
            else if (elem.Type == ElemType.Cell)
            {
            }
            else if (elem.Type == ElemType.PageBreak)
            {
                this._doc.PageBreak();
            }
            // Children are exported only for element types that did not handle them, and the
            // container and header/footer target are restored afterwards.
            if (exportChildren)
            {
                foreach (Elem ch in elem.Children)
                {
                    this.ElemExport(ch);
                }
                _content = content;
                _headerFooter = hf;
            }
            // Space before of the document's current paragraph is reset after every element.
            var rp = _doc.Current as RtfParagraph;
            if (rp != null)
            {
                rp.SpacesBefore = 0;
            }
        }

        /// <summary>
        /// Writes table cells in row-major order, reading cell r, c from Children[r × Columns + c].
        /// With row and col given, a nested table is flattened into that host cell instead. The
        /// host row's height becomes the larger of its own and a quarter of it plus the nested
        /// rows; a 40 row with nested rows 10 and 10 gives max(30, 40) = 40.
        /// </summary>
        private void ExportTable(Table t, RtfTable table, int row = -1, int col = -1)
        {
            bool headHf = (!this.OpenXml &&
                _content is RtfObject &&
                ((RtfObject)_content).HeaderFooter != null);

            bool replace = row != -1 && col != -1;
            var height = replace ? table.Rows[row].Height / 4 : 0;
            for (int r = 0; r < t.Rows; r++)
            {
                if (replace)
                {
                    height += GetRtfValue(t.RowHeights[r], 0);
                }
                for (int c = 0; c < t.Columns; c++)
                {
                    var content = this._content;
                    var cell = (Cell)t.Children[r * t.Columns + c];
                    if (!replace)
                    {
                        if (cell.RowSpan > 1 || cell.ColSpan > 1)
                        {
                            table.Rows[r].Cells[c].SetMerged(cell.RowSpan, cell.ColSpan, true);
                        }
                    }
                    // Output goes into the host cell in flatten mode, otherwise into the matching
                    // cell; the previous container is restored after each cell.
                    this._content = replace ? table.Rows[row].Cells[col].Content : table.Rows[r].Cells[c].Content;
                    for (int i = 0; i < cell.Children.Count; i++)
                    {
                        var child = cell.Children[i];
                        if (child is Table)
                        {
                            this.ExportTable(child as Table, table, r, c);
                        }
                        else
                        {
                            ElemExport(child);
                        }
                    }
                    // Canvas mode is cleared after each cell so it cannot leak into the next cell.
                    this._useCanvas = false;
                    this._content = content;
                }
            }
            if (replace)
            {
                table.Rows[row].Height = Math.Max(height, table.Rows[row].Height);
            }
        }

        /// <summary>
        /// Renders the element's fragment to a 96 dpi picture at its rounded bounds and fills it
        /// from the style. It draws on _doc.CurrentCanvas, which AddCanvas sets for Canvas
        /// elements.
        /// </summary>
        private void ExportAsImage(Elem elem)
        {
            var ps = new PictureShape(GetBitmap(GetFragmentImage(elem.Fragment, new Interop.Point(96, 96))), Rectangle.Round(elem.Bounds.ToRectangleF()));
            FillShape(ps, elem.Object.Style);
            _doc.CurrentCanvas.AddShape(ps);
        }

        /// <summary>
        /// Adds a drawing canvas sized to the element and makes it the current canvas. Outside a
        /// table cell the canvas is placed in a new one-cell table of the same size, which then
        /// holds the canvas.
        /// </summary>
        private void AddCanvas(Elem elem)
        {
            var content = _content;
            var canvas = new RtfDrawingCanvas(content.Current);
            canvas.Left = 0;
            canvas.Top = 0;
            canvas.Right = GetRtfValue(elem.Bounds.Width, 0);
            canvas.Bottom = GetRtfValue(elem.Bounds.Height, 0);
            if (_content.Current.CellOwner == null)
            {
                // add table if canvas field isn't inside table
                var table = new RtfTable(1, 1);
                _content.Add(table);
                table.Rows[0].Height = GetRtfValue(elem.Bounds.Height, 0);
                table.Rows[0].Cells[0].Width = GetRtfValue(elem.Bounds.Width, 0);
                content = table.Rows[0].Cells[0].Content;
            }
            content.Add(canvas);
            _doc.CurrentCanvas = canvas;
        }

        /// <summary>
        /// The back colour is applied first and the shape fill colour second, so a visible shape
        /// fill overrides it; a background image is attached as well.
        /// </summary>
        private void FillShape(FilledShape shape, Style style)
        {
            if (shape != null)
            {
                FillShape(shape, style.BackColor, style.Brush);
                FillShape(shape, style.ShapeFillColor, style.ShapeFillBrush);
                if (style.BackgroundImage != null)
                {
                    shape.Fill.Title = style.BackgroundImageName;
                    shape.Fill.Image = GetBitmap(style.BackgroundImage);
                }
            }
        }

        /// <summary>
        /// A transparent colour with a brush uses the brush's colour; a colour still transparent
        /// leaves the fill untouched. Alpha 128 gives opacity 65536 × 128 / 255 = 32896.
        /// </summary>
        private static void FillShape(FilledShape shape, Color color, C1Brush brush)
        {
            if (IsColorTransparent(color) && brush != null)
            {
                color = BrushToColor(brush);
            }
            if (!IsColorTransparent(color))
            {
                shape.Fill.FillType = FillType.Solid;
                shape.Fill.Color = color;
                if (color.A < 255)
                {
                    shape.Fill.Opacity = 65536 * color.A / 255;
                }
            }
        }

        /// <summary>
        /// Exports a value element as one paragraph. In canvas mode the paragraph goes into a new
        /// text box; with a pending header or footer, the paragraph goes there instead. A
        /// page-numbering format string replaces the value's text before it is split into runs and
        /// fields.
        /// </summary>
        private void TextExport(Elem elem)
        {
            var value = elem.Object as RenderValue;
            if (value == null)
            {
                return;
            }
            var content = _content;
            TextBoxShape tbs = null;
            if (_useCanvas)
            {
                tbs = new TextBoxShape();
                SetFragmentShape(tbs, elem.Object, elem.Bounds);
                _doc.CurrentCanvas.AddShape(tbs);
                content = tbs.Content;
            }
            var paragraph = CreateParagraph(elem, content.Current);
            if (_useCanvas && paragraph.TextFlow != RtfTextFlow.LeftToRight)
            {
                tbs.TextFlow = paragraph.TextFlow;
            }
            if (_headerFooter != null)
            {
                _headerFooter.Add(paragraph);
            }
            else
            {
                content.Add(paragraph);
            }
            content = paragraph.Content;
            var hlink = GetRtfHyperlink(elem.Object.Style, elem.Object.Hyperlink);
            if (hlink != null)
            {
                paragraph.Add(hlink);
                content = hlink.Content;
            }
            {
                string text = value.Text;
                PageNumberingInfo pnumber = value.SpecialInfo as PageNumberingInfo;
                if (pnumber != null && !string.IsNullOrEmpty(pnumber.FormatString))
                    text = pnumber.FormatString;
                var ra = TextSplit(text, elem.Object.Style, elem.Object.Hyperlink, 0);
                for (int i = 0; i < ra.Length; i++)
                {
                    content.Add(ra[i]);
                }
            }
        }

        /// <summary>
        /// Sums the gap between each element's right edge and its parent's width, walking up until
        /// a cell or the root. For example right 80 in a 100-wide parent whose right is 150 in a
        /// 200-wide grandparent gives 20 + 50 = 70.
        /// </summary>
        private double GetRightOffset(Elem elem)
        {
            Elem elem1;
            double offset;
            offset = 0;
            for (elem1 = elem; elem1.Parent != null && elem1.Type != ElemType.Cell; elem1 = elem1.Parent)
            {
                offset += (elem1.Parent.Bounds.Width - elem1.Bounds.Right);
            }
            return offset;
        }

        /// <summary>
        /// After merging, the last merged object gets the style's fill when it supports one.
        /// </summary>
        private void RichTextExport(Elem elem)
        {
            var value = elem.Object as RenderRtf;
            RichTextExport(value.Rtf, value.Style, elem.Fragment);
            var rfo = _content.Current as RtfFilledObject;
            if (rfo != null)
            {
                SetFillingPattern(rfo, value.Style);
            }
        }

        /// <summary>
        /// Creates a paragraph from the element's style font. Outside canvases the element's bounds
        /// become indents (left edge plus padding, accumulated right gap plus padding) and its top
        /// becomes space before, with borders; inside a text box the box supplies position.
        /// </summary>
        private RtfParagraph CreateParagraph(Elem elem, RtfObject owner = null)
        {
            var style = elem.Object.Style;
            var paragraph = new RtfParagraph(owner);
            paragraph.Font = new Font(style.FontName, style.FontSize);
            if (!_useCanvas)
            {
                paragraph.LeftIndent = GetRtfValue(elem.Bounds.Left + style.Padding.Left, 0);
                var rightOffset = GetRightOffset(elem);
                paragraph.RightIndent = GetRtfValue(rightOffset + style.Padding.Right, 0);
                if (elem.Bounds.Top != 0)
                {
                    paragraph.SpacesBefore = (float)Math.Max(paragraph.SpacesBefore, GetRtfValue(elem.Bounds.Top, 0));
                }
                SetBorders(paragraph, style);
            }
            switch (style.WritingMode)
            {
                case WritingMode.VerticalRightToLeft:
                    paragraph.TextFlow = RtfTextFlow.TopToBottom;
                    break;
                case WritingMode.VerticalLeftToRight:
                    paragraph.TextFlow = RtfTextFlow.BottomToTop;
                    break;
            }
            SetFillingPattern(paragraph, style, _useCanvas);
            paragraph.Alignment = AlignToRtfHorizontalAlignment(style.TextAlignHorz);
            return paragraph;
        }

        /// <summary>
        /// Exports a paragraph element, into a text box in canvas mode. Each run object gets its
        /// own hyperlink and page-number format, and the paragraph is added only after all its runs
        /// are filled.
        /// </summary>
        private void ParagraphExport(Elem elem)
        {
            var rp = elem.Object as RenderParagraph;
            int count = _content.Count;
            var content = _content;
            TextBoxShape tbs = null;
            _paragraph = null;
            if (_useCanvas)
            {
                tbs = new TextBoxShape();
                SetFragmentShape(tbs, elem.Object, elem.Bounds);
                _doc.CurrentCanvas.AddShape(tbs);
                content = tbs.Content;
            }
            var paragraph = CreateParagraph(elem);
            if (_useCanvas && paragraph.TextFlow != RtfTextFlow.LeftToRight)
            {
                tbs.TextFlow = paragraph.TextFlow;
            }
            if (rp.Style.RightToLeft && paragraph.Alignment == RtfHorizontalAlignment.Undefined)
            {
                paragraph.Alignment = RtfHorizontalAlignment.Right;
            }
            foreach (ParagraphObject pv in rp.Content)
            {
                var pc = paragraph.Content;
                var hlink = GetRtfHyperlink(pv.Style, pv.Hyperlink);
                if (hlink != null)
                {
                    paragraph.Add(hlink);
                    pc = hlink.Content;
                }
                // A page-numbering format string replaces the run's text, so page tokens in it
                // become fields in TextSplit.
                PageNumberingInfo pnumber = (pv as RenderParagraphValue)?.SpecialInfo as PageNumberingInfo;
                if (pv is RenderParagraphValue || pv is ParagraphText)
                {
                    C1Hyperlink lnk;
                    string text = string.Empty;
                    Style s;
                    if (pv is RenderParagraphValue)
                    {
                        lnk = ((RenderParagraphValue)pv).Hyperlink;
                        s = ((RenderParagraphValue)pv).Style;
                        text = ((RenderParagraphValue)pv).Text;
                    }
                    else
                    {
                        lnk = ((ParagraphText)pv).Hyperlink;
                        s = ((ParagraphText)pv).Style;
                        text = ((ParagraphText)pv).Text;
                    }
                    if (pnumber != null && !string.IsNullOrEmpty(pnumber.FormatString))
                        text = pnumber.FormatString;
                    if (!string.IsNullOrEmpty(text))
                    {
                        var ra = TextSplit(text, s, lnk, 0);
                        for (int i = 0; i < ra.Length; i++)
                        {
                            if (i == ra.Length - 1 && ra[i].IsEmpty)
                            {
                                if (i > 0 && !ra[i - 1].IsEmpty)
                                {
                                    _paraBreak = true;
                                }
                                break;
                            }
                            if (s != rp.Style && (ra[i] is RtfString && !ra[i].IsEmpty))
                                SetTextBorder((RtfString)ra[i], s);
                            pc.Add(ra[i]);
                            _paraBreak = false;
                        }
                    }
                }
            }
            content.Add(paragraph);
        }

        /// <summary>
        /// Near and any other value map to Left, unlike GetRtfParagraph, which leaves the alignment
        /// unchanged for them.
        /// </summary>
        private static RtfHorizontalAlignment AlignToRtfHorizontalAlignment(AlignHorzEnum align)
        {
            switch (align)
            {
                case AlignHorzEnum.Center:
                    return RtfHorizontalAlignment.Center;
                case AlignHorzEnum.Far:
                    return RtfHorizontalAlignment.Right;
                case AlignHorzEnum.Justify:
                case AlignHorzEnum.JustifyChars:
                    return RtfHorizontalAlignment.Justify;
                default:
                    return RtfHorizontalAlignment.Left;
            }
        }

        private static RtfHorizontalAlignment ImageAlignToRtfHorizontalAlignment(IImageAlign imageAlign)
        {
            switch (imageAlign.AlignHorz)
            {
                case ImageAlignHorzEnum.Center:
                    return RtfHorizontalAlignment.Center;
                case ImageAlignHorzEnum.Right:
                    return RtfHorizontalAlignment.Right;
                default:
                    return RtfHorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Combines both image alignments; any vertical value other than Top or Bottom is treated
        /// as the middle.
        /// </summary>
        private static ContentAlignment ImageAlignToContentAlignment(IImageAlign imageAlign)
        {
            switch (imageAlign.AlignHorz)
            {
                case ImageAlignHorzEnum.Center:
                    switch (imageAlign.AlignVert)
                    {
                        case ImageAlignVertEnum.Top:
                            return ContentAlignment.TopCenter;
                        case ImageAlignVertEnum.Bottom:
                            return ContentAlignment.BottomCenter;
                        default:
                            return ContentAlignment.MiddleCenter;
                    }
                case ImageAlignHorzEnum.Right:
                    switch (imageAlign.AlignVert)
                    {
                        case ImageAlignVertEnum.Top:
                            return ContentAlignment.TopRight;
                        case ImageAlignVertEnum.Bottom:
                            return ContentAlignment.BottomRight;
                        default:
                            return ContentAlignment.MiddleRight;
                    }
                default:
                    switch (imageAlign.AlignVert)
                    {
                        case ImageAlignVertEnum.Top:
                            return ContentAlignment.TopLeft;
                        case ImageAlignVertEnum.Bottom:
                            return ContentAlignment.BottomLeft;
                        default:
                            return ContentAlignment.MiddleLeft;
                    }
            }
        }

        /// <summary>
        /// Exports an image element. Without a fragment inside a header or footer it becomes a
        /// behind-text picture: a shape on the canvas, or a header picture shape centred on the
        /// page when centre-aligned. Otherwise the fragment is rendered, sized to the element's
        /// width keeping its aspect, and added.
        /// </summary>
        private void ImageExport(Elem elem)
        {
            var ri = elem.Object as RenderImage;
            if (elem.Fragment == null && _headerFooter != null)
            {
                if (_useCanvas)
                {
                    var ps = new PictureShape(GetBitmap(ri.Image));
                    ps.ZIndex = (ZIndexType)(-2);
                    ps.Wrap = ShapeWrapType.Through;
                    ps.IsWrapText = true;
                    _doc.CurrentCanvas.AddShape(ps);
                }
                else
                {
                    var picture = GetRtfPicture(ri.Image, elem.Object.Style);
                    var rs = new RtfPictureShape(picture.Image, -1, -1);
                    rs.DrawingShape.Wrap = ShapeWrapType.Through;
                    rs.DrawingShape.ZIndex = (ZIndexType)(-2);
                    if (picture.Alignment == RtfHorizontalAlignment.Center)
                    {
                        rs.DrawingShape.Rectangle = new Rectangle((int)(this._doc.PageSize.Width - picture.Width) / 2,
                            (int)(this._doc.PageSize.Height - picture.Height) / 2,
                            (int)picture.Width, (int)picture.Height);
                    }
                    _headerFooter.Add(rs);
                }
                return;
            }
            var image = GetFragmentImage(elem.Fragment, new Interop.Point(96, 96));
            if (image == null)
            {
                return;
            }
            var content = _content;
            content = CreateShapeIfNecessary(elem, content);
            var style = elem.Object.Style;
            var picture1 = new RtfPicture(GetBitmap(image));
            var cell = content.Current as RtfCell;
            if (style != null)
            {
                if (cell != null)
                {
                    cell.Alignment = ImageAlignToContentAlignment(style.ImageAlign);
                }
                picture1.Alignment = ImageAlignToRtfHorizontalAlignment(style.ImageAlign);
                SetFillingPattern(picture1, style, false);
            }
            // For example a 200 by 100 rendering has aspect 2, so an element width of 150 pt gives
            // a 150 by 75 picture.
            double aspect = picture1.Width / picture1.Height;
            picture1.Width = (float)GetRtfValue(elem.Bounds.Width, 0);
            picture1.Height = (float)(picture1.Width / aspect);
            SetBorders(picture1, elem.Object.Style);
            content.Add(picture1);
        }

        /// <summary>
        /// In canvas mode returns the content of a new text box placed at the element's bounds;
        /// otherwise returns the given container.
        /// </summary>
        private IRtfContent CreateShapeIfNecessary(Elem elem, IRtfContent content)
        {
            if (_useCanvas)
            {
                var tbs = new TextBoxShape();
                SetFragmentShape(tbs, elem.Object, elem.Bounds);
                _doc.CurrentCanvas.AddShape(tbs);
                content = tbs.Content;
            }
            return content;
        }

        private bool IsLastChild(Elem elem)
        {
            return elem.Parent.Children.IndexOf(elem) == elem.Parent.Children.Count - 1;
        }

        /// <summary>
        /// Emits a 1 pt paragraph holding "." whose space before equals the element's bottom,
        /// reproducing vertical space. Nothing is emitted when the element is the last child along
        /// a chain of last children ending in a cell; a chain of last children up to the root still
        /// emits.
        /// </summary>
        private void EmptyParagraphExport(Elem elem)
        {
            for (var e = elem; e != null; e = e.Parent)
            {
                if (e.Parent != null && IsLastChild(e))
                {
                    if (e.Parent.Type == ElemType.Cell)
                    {
                        return;
                    }
                    continue;
                }
                var rp = new RtfParagraph();
                rp.Font = new Font(rp.Font.FontFamily, 1.0f);
                rp.SpacesBefore = (float)GetRtfValue(elem.Bounds.Bottom, 0);
                rp.Add(new RtfString("."));
                _content.Add(rp);
                break;
            }
        }

        private void AreaExport(Elem elem)
        {
        }

        private void SectionExport(Elem elem)
        {
        }

        private static bool IsVerticalyCentered(Elem parent)
        {
            return parent.Children.Count == 1 && IsVerticalyCentered(parent.Bounds, parent.Children[0].Bounds);
        }

        private static bool IsHorizontallyCentered(Elem parent)
        {
            return parent.Children.Count == 1 && IsHorizontallyCentered(parent.Bounds, parent.Children[0].Bounds);
        }

        /// <summary>
        /// Centred when the space above and below differ by less than 3 units; a 100-high parent
        /// with a 40-high child at top 30 gives |100 - 40 - 60| = 0.
        /// </summary>
        private static bool IsVerticalyCentered(C1.Win.Interop.Rect parent, C1.Win.Interop.Rect child)
        {
            return Math.Abs(parent.Height - child.Height - 2 * child.Top) < 3;
        }

        private static bool IsHorizontallyCentered(C1.Win.Interop.Rect parent, C1.Win.Interop.Rect child)
        {
            return Math.Abs(parent.Width - child.Width - 2 * child.Left) < 3;
        }

        /// <summary>
        /// Both centred gives MiddleCenter, vertical only gives MiddleLeft, and horizontal only
        /// gives TopCenter; with neither, the cell alignment is left unchanged.
        /// </summary>
        private static void ApplyCellAlignment(RtfCell cell, Elem elem)
        {
            var vcentered = IsVerticalyCentered(elem);
            var hcentered = IsHorizontallyCentered(elem);
            if (vcentered || hcentered)
            {
                if (vcentered)
                {
                    if (hcentered)
                    {
                        cell.Alignment = ContentAlignment.MiddleCenter;
                    }
                    else
                    {
                        cell.Alignment = ContentAlignment.MiddleLeft;
                    }
                }
                else
                {
                    cell.Alignment = ContentAlignment.TopCenter;
                }
            }
        }

        /// <summary>
        /// Wraps a styled element in a one-cell table, in the header or footer if one is pending,
        /// and redirects _content into the cell without restoring it. A lone child table simply
        /// takes over the style.
        /// </summary>
        private void CreateTableForStyle(Elem elem)
        {
            if (!IsTableRequiredForStyle(elem.Object.Style))
            {
                return;
            }
            if (elem.Children.Count == 1 && elem.Children[0].Type == ElemType.Table)
            {
                elem.Children[0].Style = elem.Object.Style;
                return;
            }
            var table = new RtfTable(1, 1);
            if (_headerFooter != null)
            {
                _headerFooter.Add(table);
            }
            else
            {
                _content.Add(table);
            }
            table.Rows[0].Height = GetRtfValue(elem.Bounds.Height, 0);
            table.Rows[0].Cells[0].Width = GetRtfValue(elem.Bounds.Width, 0);
            RtfCell cell = table.Rows[0].Cells[0];
            _content = cell.Content;
            ApplyCellAlignment(cell, elem);
            SetFillingPattern(table, elem.Object.Style);
            SetBorders(cell, elem.Object.Style);
        }

        /// <summary>
        /// A line counts only with positive width, a dash style other than None, and a non-zero
        /// alpha.
        /// </summary>
        private static bool HasLine(ILine line)
        {
            return line.Width > 0 && line.Style != DashStyle.None && line.Color.A != 0;
        }

        private static bool HasBorders(Style style)
        {
            // Expects a style whose border set and all four sides exist.
            return HasLine(style.Borders.Left) || HasLine(style.Borders.Top) || HasLine(style.Borders.Right) || HasLine(style.Borders.Bottom);
        }

        private static bool IsTableRequiredForStyle(Style style)
        {
            if (style == null)
            {
                return false;
            }
            // A table is needed for any visible background, a brush or any visible border; a null
            // style never needs one.
            return style.BackColor.A != 0 || style.Brush != null || HasBorders(style);
        }

        /// <summary>
        /// Gets value indicated that this filter is able to export specific range of output.
        /// </summary>
        /// <param name="rangeType"></param>
        /// <returns></returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // Ranges can be exported only in paged mode.
            return this.Paged;
        }

        /// <summary>
        /// Gets or sets Paged state
        /// </summary>
        public bool Paged
        {
            get
            {
                return this._paged;
            }
            set
            {
                this._paged = value;
            }
        }

        /// <summary>
        /// Gets or sets OpenXml state
        /// </summary>
        public bool OpenXml
        {
            get { return _openXml; }
            set { _openXml = value; }
        }

        /// <summary>
        /// Gets or sets whether output format can be processed by MS&amp;nbsp;Word 2007 (or above)
        /// </summary>
        public bool ShapesWord2007Compatible
        {
            // RTF output always reports true; the stored setting matters only for Open XML.
            get { return !this.OpenXml || _shapesWord2007Compatible; }
            set { _shapesWord2007Compatible = value; }
        }

        /// <summary>
        /// Export provider.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                // Open XML output reports the DOCX provider, otherwise the RTF provider.
                return this._openXml ? C1.Win.BeldaTor.Export.ExportProvider.DocxExportProvider : C1.Win.BeldaTor.Export.ExportProvider.RtfExportProvider;
            }
        }
    }
}
