using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.Globalization;
using System.Web.UI.HtmlControls;

namespace C1.Win.TalleRen
{
      /// <summary>
/// Saves a <see cref="TalleRen"/> to a collection
/// of HTML table pages.
/// </summary>
    public class HtmlTableFilter : HtmlFilter
    {
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //
        // implementation
        //
        #region ** static data and constructor

        // css replacement string
        const string _styleMark = "<!-- \u0008#CSS\u0008 -->";

        #endregion

        // field data
        Section _section;
        /// <summary>
        /// Left and right edges of the first cell of the most recent row. A new table starts when a
        /// later row's edges move more than 100 units from these.
        /// </summary>
        Rectangle _rectFirst;
        /// <summary>
        /// The last cell placed. Rows are grouped against it, and gaps and section spacing are
        /// measured from it.
        /// </summary>
        Rectangle _rectPrev;
        /// <summary>
        /// The table being filled. It is null between sections and after EndPage, and the next
        /// field then starts a new table.
        /// </summary>
        HtmlTable _table;
        HtmlTextWriter _htw;
        /// <summary>
        /// Maps the CSS text of a style to its class name. Entries are never removed, so Count
        /// gives each new class a unique number.
        /// </summary>
        ListDictionary _cssdic;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.TalleRen.HtmlTableFilter"/> class.
        /// </summary>
        /// <param name="fileName">The name of the file to be created.</param>
        public HtmlTableFilter(string fileName) : base(fileName)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.TalleRen.HtmlTableFilter"/> class.
        /// </summary>
        /// <param name="stream">The stream where to save content.</param>
        public HtmlTableFilter(Stream stream) : base(stream)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.TalleRen.HtmlTableFilter"/> class.
        /// </summary>
        /// <param name="stream">The stream where to save content.</param>
        /// <param name="idPrefix">An unique identification prefix to distinguish styles and IDs
        /// when multiple reports output to the same stream or file.</param>
        /// <param name="fileName">The name of the file (without extension) to which images and
        /// external CSS will be saved when multiple reports output to the same stream or file.</param>
        public HtmlTableFilter(Stream stream, string idPrefix, string fileName) : base(stream, idPrefix, fileName)
        {
        }

        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        // overrides
        // overrides

        /// <summary>
        /// Signals the start of the report.
        /// </summary>
        /// <param name="report">The <see cref="TalleRen"/> to render.</param>
        public override void StartReport(TalleRen report)
        {
            base.StartReport(report);
            _htw = new HtmlTextWriter(HtmlStreamWriter);
            // Recreated for each report, so class numbering restarts at s0.
            _cssdic = new ListDictionary();
        }
        /// <summary>
        /// Signals the end of the report.
        /// </summary>
        public override void EndReport()
        {
            if (HtmlStreamWriter != null)
            {
                // finalize css
                CreateCss();

                // close file, etc
                base.EndReport();
            }
        }
        /// <summary>
        /// Starts the specified section.
        /// </summary>
        /// <param name="section">The section which is starting.</param>
        /// <param name="x">Absolute left position of the section.</param>
        /// <param name="y">Absolute top position of the section.</param>
        public override void StartSection(Section section, double x, double y)
        {
            // Repeated calls for the same section keep filling the current table. Only a change of
            // section starts a new one.
            if (HtmlStreamWriter != null && section != _section)
            {
                _section = section;
                // Converts to coordinates inside the top margin, as RenderField does for fields.
                double yDoc = y - OwnerReport.Layout.MarginTop;
                StartPage((int)yDoc);
            }
        }
        /// <summary>
        /// Ends the specified section.
        /// </summary>
        /// <param name="section">The section which is ending.</param>
        public override void EndSection(Section section)
        {
        }
        /// <summary>
        /// Renders a field.
        /// </summary>
        /// <param name="field">The field to render.</param>
        /// <param name="rc">Rectangle, absolute and scaled.</param>
        /// <param name="text">The text to render, or null if the text is a picture.</param>
        /// <param name="img">The image to render, or null if it is just text.</param>
        public override void RenderField(Field field, Rectangle rc, string text, System.Drawing.Image img)
        {
            if (HtmlStreamWriter != null)
            {
                // skip empty spans
                if (text == null || text.Length == 0)
                {
                    if (img == null)
                    {
                        // An empty field with no image is skipped when its bounds wholly contain
                        // another field of the same section.
                        RectangleF rcb = field.Bounds;
                        foreach (Field f in field.ParentSection.Fields)
                        {
                            if (f != field)
                            {
                                // if another field overlaps this one, stop processing it
                                if (rcb.Contains(f.Bounds))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }

                // adjust based on margins
                Layout lo = OwnerReport.Layout;
                // Coordinates become relative to the page margins and are truncated to whole
                // units.
                rc.X -= (int)lo.MarginLeft;
                rc.Y -= (int)lo.MarginTop;

                // render
                if (_table == null)
                {
                    StartPage(rc.Y);
                }

                HtmlTableCell cell = CreateCell(field, rc);

                string css = CreateCssForField(field, text);
                // Fields with identical formatting share one class name.
                cell.Attributes.Add("class", css);

                if (img != null) // image
                {
                    string div = GetHtmlFieldPicture(field, img, false);
                    if (div.Length > 0)
                    {
                        cell.InnerHtml = div;
                    }
                }
                else if (text != null && text.Length > 0) // field
                {
                    string text2 = GetHtmlPlainText(field, text);
                    // InnerText HTML-encodes the text. InnerHtml writes it unchanged.
                    if (EncodeHtml)
                    {
                        cell.InnerText = text2;
                    }
                    else
                    {
                        cell.InnerHtml = text2;
                    }
                }
                else // empty
                {
                    // Keeps the cell from being empty.
                    cell.InnerHtml = "&nbsp;";
                }

                // add hyperlinks
                string html = GetHtmlFieldLink(field);
                if (html.Length > 0)
                {
                    // html holds only the opening anchor. The closing tag is appended here so the
                    // link wraps whatever content the cell already has.
                    cell.InnerHtml = string.Format("{0}{1}</a>", html, cell.InnerHtml);
                }
            }
        }

        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        // overridables
        // overridables

        /// <summary>
        /// Writes the style block with a placeholder for the style sheet.
        /// </summary>
        protected override void CreateStyleSheet()
        {
            HtmlStreamWriter.WriteLine(@"<style type=""text/css"">");
            // The classes are only known after every field has been rendered. CreateCss registers
            // the final style text as the replacement for this marker.
            HtmlStreamWriter.WriteLine(_styleMark);
            HtmlStreamWriter.WriteLine("</style>");
        }

        /// <summary>
        /// Save the style sheet
        /// </summary>
        /// <param name="sw">The writer that receives the style sheet.</param>
        /// <param name="startCollapsed">Not used by this filter.</param>
        protected override void SaveStyleSheet(StreamWriter sw, bool startCollapsed)
        {
            foreach (string style in _cssdic.Keys)
            {
                // Writes one class per line in the order of first use, for example ".s0_" followed
                // by StylePrefix, a tab, then "{color:Red;}".
                sw.WriteLine(".{0}\t{{{1}}}", _cssdic[style], style);
            }
        }

        /// <summary>
        /// Does nothing; tables are started per section.
        /// </summary>
        protected override void StartPage() {}

        /// <summary>
        /// Finishes the current table.
        /// </summary>        
        protected override void EndPage() {
            // Flushes the table so that no table spans two pages.
            FinishPage();
        }

        #region ** implementation

        //------------------------------------------------------------
        // final work
        void CreateCss()
        {
            // finish up
            FinishPage();

            // create css from table styles
            StringBuilder sb = new StringBuilder();
            foreach (string style in _cssdic.Keys)
            {
                sb.AppendFormat(".{0}\t{{{1}}}\r\n", _cssdic[style], style);
            }

            // store css for next insertion
            Layout lo = OwnerReport.Layout;
            lo.OverlayReplacements.Add(_styleMark, sb.ToString());
        }

        //------------------------------------------------------------
        // start new page
        void StartPage(int y)
        {
            // finish old page
            FinishPage();

            // start new page
            _table = new HtmlTable();

            // save section properties
            string style = CreateCssForSectionInternal(_section, y);
            if (style.Length > 0)
                _table.Attributes.Add("style", style);
        }

        //------------------------------------------------------------
        // finish page
        void FinishPage()
        {
            // finish off current page
            if (_table != null && _table.Rows.Count > 0)
            {
                // A table with no rows is dropped instead of being written.
                _table.RenderControl(_htw);
            }
            _table = null;
        }

        //------------------------------------------------------------
        // create a cell
        HtmlTableCell CreateCell(Field f, Rectangle rc)
        {
            // create cell
            HtmlTableCell cell = new HtmlTableCell();

            // see if we need to start a new row
            // new row if off to the side of the previous one,
            // so expressions can have multiple rows without new lines between them
            Size szDiff = new Size(
                rc.X - _rectPrev.Right,
                rc.Y - _rectPrev.Y);
            HtmlTableRow tr = _table.Rows.Count > 0
                ? _table.Rows[_table.Rows.Count-1]
                : null;
            HtmlTableRow tr2 = null;
            // The cell joins the current row when it overlaps the previous cell vertically and
            // starts no more than 60 units left of that cell's right edge.
            if (tr != null && szDiff.Width >= -60 && rc.Y < _rectPrev.Bottom && rc.Bottom > _rectPrev.Y)
            {
                tr2 = tr;
            }
            else
            {
                if (tr != null)
                {
                    // create new page at large left/right diffs
                    if (Math.Abs(rc.X - _rectFirst.X) > 100 ||
                        Math.Abs(rc.Right - _rectFirst.Right) > 100)
                    {
                        // Starting a new table here runs before _rectPrev is updated, so the
                        // table's margin-top is measured from the previous field's bottom.
                        StartPage(rc.Y);
                    }
                }

                // start new row
                tr2 = new HtmlTableRow();
                _table.Rows.Add(tr2);
                _rectFirst = rc;
                // On a new row, the gap is measured from the left margin instead of from the
                // previous cell.
                szDiff.Width = rc.X;
            }

            // add empty cell on the left if there's a gap there
            if (szDiff.Width > 160)
            {
                HtmlTableCell cell2 = new HtmlTableCell();
                string style = CreateCssCellForSpanWidth(szDiff.Width);
                cell2.Attributes.Add("class", style);
                tr2.Cells.Add(cell2);
            }

            // add current cell
            tr2.Cells.Add(cell);

            // done
            _rectPrev = rc;
            return cell;
        }

        //------------------------------------------------------------
        // span style
        string CreateCssForField(Field f, string text)
        {
            // create style, lookup
            string style = CreateCssForFieldInternal(f, text);
            if (!_cssdic.Contains(style))
            {
                // The class name is "s", the entry index, "_" and StylePrefix, so reports that
                // share output can keep their classes apart.
                _cssdic[style] = string.Format("s{0}_{1}", _cssdic.Count, StylePrefix);
            }
            return (string)_cssdic[style];
        }

        // style of a span
        string CreateCssForFieldInternal(Field f, string text)
        {
            StringBuilder sb = new StringBuilder();

            // get colors
            if (f.ForeColor != Color.Black)
            {
                sb.AppendFormat("color:{0};", HtmlColor(f.ForeColor));
            }
            if (f.BackColor != Color.Transparent)
            {
                sb.AppendFormat(@"background:{0};", HtmlColor(f.BackColor));
            }

            // get alignment
            {
                double val;
                switch (f.Align)
                {
                    case FieldAlignEnum.CenterBottom:
                    case FieldAlignEnum.CenterMiddle:
                    case FieldAlignEnum.CenterTop:
                        sb.Append("text-align:center;");
                        break;
                    case FieldAlignEnum.RightBottom:
                    case FieldAlignEnum.RightMiddle:
                    case FieldAlignEnum.RightTop:
                        sb.Append("text-align:right;");
                        break;
                    case FieldAlignEnum.JustBottom:
                    case FieldAlignEnum.JustMiddle:
                    case FieldAlignEnum.JustTop:
                        sb.Append("text-align:justify;");
                        break;
                    case FieldAlignEnum.General:
                        // General alignment right-aligns text that parses as a number in the
                        // current UI culture, such as "1,234.5" under en-US.
                        if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentUICulture, out val))
                        {
                            sb.Append("text-align:right;");
                        }
                        break;
                }

                // Top-aligned values add nothing here.
                switch (f.Align)
                {
                    case FieldAlignEnum.CenterBottom:
                    case FieldAlignEnum.LeftBottom:
                    case FieldAlignEnum.RightBottom:
                    case FieldAlignEnum.JustBottom:
                        sb.Append("vertical-align:bottom;");
                        break;
                    case FieldAlignEnum.CenterMiddle:
                    case FieldAlignEnum.LeftMiddle:
                    case FieldAlignEnum.RightMiddle:
                    case FieldAlignEnum.JustMiddle:
                        sb.Append("vertical-align:middle;");
                        break;
                }
            }

            // margins
            if (f.MarginTop != 0 || f.MarginLeft != 0)
            {
                // Values are in 1/20 point. In the two-value shorthand, MarginTop also pads the
                // bottom and MarginLeft also pads the right. MarginTop 100 gives 5pt.
                sb.AppendFormat("padding:{0} {1};", HtmlSize(f.MarginTop / 20), HtmlSize(f.MarginLeft / 20));
            }

            // get borders
            bool hasBorder = f.BorderStyle != BorderStyleEnum.Transparent && f.BorderColor != Color.Transparent;
            if (hasBorder)
            {
                if (f.LineSlant == LineSlantEnum.Down || f.LineSlant == LineSlantEnum.Up)
                {
                    // A diagonal line larger than 20 units in both directions cannot be drawn as a
                    // CSS border, so the border is dropped.
                    if (f.Width > 20 && f.Height > 20)
                    {
                        hasBorder = false;
                    }
                }
            }
            if (hasBorder)
            {
                string side = string.Empty;
                if (f.LineSlant != LineSlantEnum.None)
                {
                    // A slanted field keeps only one side: top when it is at least as wide as
                    // tall, left otherwise.
                    side = f.Width >= f.Height ? "-top" : "-left";
                }
                sb.AppendFormat(
                    @"border{0}:{1} {2} {3};",
                    side, MapBorderStyle(f.BorderStyle), HtmlColor(f.BorderColor),
                    HtmlSize(Math.Max(f.LineWidth / 20, .1)));
            }

            // adjust size for lines with vertex outside the field
            double w = f.Width;
            double h = f.Height;
            if (hasBorder)
            {
                // A line thicker than the field widens the cell. A width of 10 with LineWidth 40
                // becomes 2pt.
                w = Math.Max(w, f.LineWidth);
                h = Math.Max(h, f.LineWidth);
            }

            // encode size
            if (!f.CanGrow && !f.CanShrink)
            {
                // Height is fixed only when the field can neither grow nor shrink. Width is always
                // fixed.
                sb.AppendFormat("height:{0};", HtmlSize(h / 20));
            }
            sb.AppendFormat("width:{0};", HtmlSize(w / 20));

            // get font
            Font font = (Font)f.Font;
            float fs = font.Size;
            if (hasBorder || f.BackColor != Color.Transparent)
            {
                if (text == null || text.Length == 0)
                    fs = 0.1f; // IE doesn't draw a border around empty cells
            }
            sb.AppendFormat("font-family:{0};font-size:{1};", font.Name, HtmlSize(fs));
            if (font.Bold) sb.Append("font-weight:bold;");
            if (font.Italic) sb.Append("font-style:italic;");
            if (font.Underline) sb.Append("text-decoration:underline;");

            // done
            return sb.ToString();
        }

        //------------------------------------------------------------
        // style of a page
        string CreateCssForSection(Section s, int y)
        {
            // create style, lookup
            string style = CreateCssForSectionInternal(s, y);
            if (!_cssdic.Contains(style))
            {
                _cssdic[style] = string.Format("s{0}_{1}", _cssdic.Count, StylePrefix);
            }
            return (string)_cssdic[style];
        }

        // style of a page
        string CreateCssForSectionInternal(Section s, int y)
        {
            StringBuilder sb = new StringBuilder();

            // get position
            Layout lo = s.ParentReport.Layout;
            // The gap from the previous field's bottom, in points. Only gaps over 5pt become a top
            // margin. A y of 3000 with a previous bottom of 2800 gives margin-top:10pt.
            double dy = (y - _rectPrev.Bottom)/20.0f;
            if (dy > 5)
            {
                sb.AppendFormat("margin-top:{0};", HtmlSize(dy));
            }

            // get color
            if (s != null && s.BackColor != Color.Transparent && s.BackColor != Color.White)
            {
                sb.AppendFormat(@"background:{0}", HtmlColor(s.BackColor));
            }

            // done
            return sb.ToString();
        }

        //------------------------------------------------------------
        // style of empty cell
        string CreateCssCellForSpanWidth(int w)
        {
            // create style, lookup
            string style = string.Format(CultureInfo.InvariantCulture, "width:{0:0.##}pt;", w / 20.0f);
            if (!_cssdic.Contains(style))
            {
                _cssdic[style] = string.Format("s{0}_{1}", _cssdic.Count, StylePrefix);
            }
            return (string)_cssdic[style];
        }

        //------------------------------------------------------------
        // conversions

        static string HtmlColor(Color clr)
        {
            string htmlColor = ColorTranslator.ToHtml(clr);
            if (htmlColor.Length == 0)
            {
                // An empty translation falls back to Black.
                htmlColor = "Black";
            }
            return htmlColor;
        }
        static string HtmlSize(double pts)
        {
            // The invariant culture keeps '.' as the decimal separator in any locale. 7.5 becomes
            // "7.5pt" and 72 becomes "72pt".
            return string.Format(CultureInfo.InvariantCulture, "{0:0.##}pt", pts);
        }
        static string MapBorderStyle(BorderStyleEnum val)
        {
            switch (val)
            {
                case BorderStyleEnum.Dash:
                // The dash-dot styles have no CSS counterpart and render as dashed.
                case BorderStyleEnum.DashDot:
                case BorderStyleEnum.DashDotDot:
                    return "dashed";
                case BorderStyleEnum.Dot:
                    return "dotted";
                case BorderStyleEnum.Transparent:
                    return "none";
                default:
                    return "solid";
            }
        }

        #endregion
    }
}
