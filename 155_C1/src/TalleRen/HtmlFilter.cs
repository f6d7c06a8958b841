// C1.TalleRen.HtmlFilter, in no part: the report's HTML export, written from its callers (018's TalleRen
// RenderToStream/RenderToFile: HTML, HTMLPaged, HTMLDrillDown; 155's TalleRenExporter) and from what 155's
// HtmlTableFilter, its subclass, overrides and reads (CreateStyleSheet, SaveStyleSheet, StartPage, EndPage,
// HtmlStreamWriter, OwnerReport, StylePrefix, EncodeHtml, GetHtmlPlainText, GetHtmlFieldPicture, GetHtmlFieldLink).
// The report's classes come from 155's StyleSheet (Html.Style.cs). Each section the report prints becomes a block
// (position:relative) as high as the section printed, its fields placed in it (position:absolute); the paged form
// breaks the printed page where the report does; the drill-down form folds each group under its header (a click on
// the header shows it). The text is held by ExportStream and written when the report ends, with the layout's
// overlay replacements (the page counts, HtmlTableFilter's style sheet). 108's HtmlFilter is the classic engine's
// (C1.Win.TalleRen, over its own TalleRen). Utils.HtmlEncode (StyleSheet.EncodeString's) is here too.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace C1.TalleRen
{
    /// <summary>Renders a report into an HTML document.</summary>
    public class HtmlFilter : ExportFilter
    {
        private readonly ExportStream _exportStream;
        private readonly string _fileName;
        private readonly bool _paged;
        private readonly bool _drillDown;
        private readonly string _idPrefix;
        private StreamWriter _sw;
        private TalleRen _report;
        private StyleSheet _styleSheet;
        private bool _encodeHtml = true;
        private int _pageCount;
        private int _imageCount;
        private bool _pageOpen;
        // the section being written: its place and its fields' markup, written at EndSection
        private Section _section;
        private double _sectionX, _sectionY, _sectionBottom;
        private StringBuilder _sectionFields;
        // the drill-down form's open groups (their levels, outermost first)
        private readonly Stack<int> _openGroups = new Stack<int>();

        /// <summary>Writes the flowing HTML form to a file.</summary>
        public HtmlFilter(string fileName)
            : this(fileName, false, false)
        {
        }

        /// <summary>Writes to a file: <paramref name="paged"/> keeps the report's pages, <paramref name="drillDown"/>
        /// folds the groups.</summary>
        public HtmlFilter(string fileName, bool paged, bool drillDown)
        {
            _exportStream = new ExportStream(fileName);
            _fileName = fileName;
            _paged = paged;
            _drillDown = drillDown;
            _idPrefix = string.Empty;
        }

        /// <summary>Writes the flowing HTML form to a stream.</summary>
        public HtmlFilter(Stream stream)
            : this(stream, false, false, null, null)
        {
        }

        /// <summary>Writes the flowing form to a stream; <paramref name="idPrefix"/> starts the names of the classes
        /// and elements written (several reports in one page), <paramref name="fileName"/> names the pictures' files.</summary>
        public HtmlFilter(Stream stream, string idPrefix, string fileName)
            : this(stream, false, false, idPrefix, fileName)
        {
        }

        /// <summary>Writes to a stream, paged or folded as asked.</summary>
        public HtmlFilter(Stream stream, bool paged, bool drillDown, string idPrefix, string fileName)
        {
            _exportStream = new ExportStream(stream);
            _fileName = fileName;
            _paged = paged;
            _drillDown = drillDown;
            _idPrefix = idPrefix ?? string.Empty;
        }

        /// <summary>Whether field text is HTML-encoded (true); false lets a field's text carry markup.</summary>
        public bool EncodeHtml
        {
            get { return _encodeHtml; }
            set { _encodeHtml = value; }
        }

        /// <summary>The output's writer while the report renders (null before and after).</summary>
        protected StreamWriter HtmlStreamWriter
        {
            get { return _sw; }
        }

        /// <summary>The report being rendered.</summary>
        protected TalleRen OwnerReport
        {
            get { return _report; }
        }

        /// <summary>What the names of the classes and elements written end with: the id prefix, else "c1".</summary>
        protected string StylePrefix
        {
            get { return _idPrefix.Length > 0 ? _idPrefix : "c1"; }
        }

        public override bool IsPaged()
        {
            return _paged;
        }

        public override bool UsesImages()
        {
            return true;
        }

        public override void StartReport(TalleRen report)
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);
            _report = report;
            _sw = _exportStream.StreamWriter;
            _styleSheet = new StyleSheet(report, StylePrefix);
            _pageCount = 0;
            _imageCount = 0;
            _openGroups.Clear();
            _sw.WriteLine("<html>");
            _sw.WriteLine("<head>");
            _sw.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset={0}\" />", _exportStream.Encoding.WebName);
            _sw.WriteLine("<title>{0}</title>", C1.FenleVel.Utils.HtmlEncode(report.ReportName));
            CreateStyleSheet();
            if (_drillDown)
                _sw.WriteLine("<script type=\"text/javascript\">function {0}_toggle(h){{var b=h.nextSibling;while(b&&b.nodeType!=1)b=b.nextSibling;if(b)b.style.display=b.style.display=='none'?'':'none';}}</script>", StylePrefix);
            _sw.WriteLine("</head>");
            _sw.WriteLine("<body>");
            OpenPage();
        }

        public override void NewPage()
        {
            if (_sw == null)
                return;
            ClosePage();
            OpenPage();
        }

        public override void StartSection(Section section, double x, double y)
        {
            if (_sw == null)
                return;
            FlushSection();
            if (_drillDown)
                FoldGroups(section.Type);
            _section = section;
            _sectionX = x;
            _sectionY = y;
            _sectionBottom = y + section.Height;
            _sectionFields = new StringBuilder();
        }

        public override void RenderField(Field field, Rectangle rc, string text, Image img)
        {
            if (_sw == null || _section == null)
                return;
            string content;
            if (img == null && string.IsNullOrEmpty(text) && ExportShapeAsImage(field))
                using (Image shape = DrawShape(field, rc))
                    content = GetHtmlFieldPicture(field, shape, true);
            else if (img != null)
                content = GetHtmlFieldPicture(field, img, true);
            else if (!string.IsNullOrEmpty(text))
            {
                string plain = GetHtmlPlainText(field, text);
                content = _encodeHtml ? StyleSheet.EncodeString(plain) : plain;
            }
            else
                content = string.Empty;
            string link = GetHtmlFieldLink(field);
            if (link.Length > 0)
                content = link + content + "</a>";
            int index = _styleSheet.GetStyleIndex(field);
            string style = _styleSheet.GetStyle(field, rc.X - _sectionX, rc.Y - _sectionY, rc.Height, rc.Width);
            _sectionFields.AppendFormat("<div{0} style=\"{1}\">{2}</div>", index >= 0 ? string.Format(" class=\"f{0}_{1}\"", index, StylePrefix) : string.Empty, style, content);
            _sectionFields.AppendLine();
            _sectionBottom = Math.Max(_sectionBottom, rc.Bottom);
        }

        public override void EndSection(Section section)
        {
            if (_sw != null && section == _section)
                FlushSection();
        }

        public override void EndReport()
        {
            if (_sw == null)
                return;
            FlushSection();
            while (_openGroups.Count > 0)
            {
                _openGroups.Pop();
                _sw.WriteLine("</div>");
            }
            ClosePage();
            _sw.WriteLine("</body>");
            _sw.WriteLine("</html>");
            _sw = null;
            Layout layout = _report.GetLayout();
            _exportStream.Close(layout == null ? null : layout._overlayReplacements);
        }

        public override void Dispose()
        {
            if (_sw != null)
                EndReport();
            _exportStream.Dispose();
            base.Dispose();
        }

        /// <summary>Writes the report's classes into the head: the style element with SaveStyleSheet's rules (the
        /// drill-down form starts folded).</summary>
        protected virtual void CreateStyleSheet()
        {
            _sw.WriteLine("<style type=\"text/css\">");
            SaveStyleSheet(_sw, _drillDown);
            _sw.WriteLine("</style>");
        }

        /// <summary>Writes the report's section and field classes.</summary>
        protected virtual void SaveStyleSheet(StreamWriter sw, bool startCollapsed)
        {
            _styleSheet.Render(sw, startCollapsed);
        }

        /// <summary>A page starts: the paged form opens the page's block.</summary>
        protected virtual void StartPage()
        {
            if (_paged)
                _sw.WriteLine("<div id=\"{0}_p{1}\">", StylePrefix, _pageCount);
        }

        /// <summary>A page ends: the paged form closes its block and breaks the printed page after it.</summary>
        protected virtual void EndPage()
        {
            if (_paged)
            {
                _sw.WriteLine("</div>");
                _sw.WriteLine("<div style=\"page-break-after:always\"></div>");
            }
        }

        /// <summary>Whether a field's shape is written as a picture: CSS borders draw rectangles and straight
        /// lines only, so triangles, ellipses, arcs, pies and slanted lines are drawn into an image.</summary>
        internal static bool ExportShapeAsImage(Field field)
        {
            if (field == null || field.Shape == null)
                return false;
            switch (field.ShapeType)
            {
                case ShapeType.None:
                case ShapeType.Rectangle:
                    return false;
                case ShapeType.Line:
                    LineShape line = field.Shape as LineShape;
                    return line != null && (line.LineSlant == LineSlantEnum.Up || line.LineSlant == LineSlantEnum.Down);
                default:
                    return true;
            }
        }

        // the field's shape drawn at the screen's 96 dpi, as the designer draws it (its border colour and width,
        // its back colour); the rest of the picture is transparent
        private static Image DrawShape(Field field, Rectangle rcTwips)
        {
            int width = Math.Max(1, (int)Math.Round(rcTwips.Width / 15d));
            int height = Math.Max(1, (int)Math.Round(rcTwips.Height / 15d));
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(field.BorderColor, (float)Math.Max(1d, field.LineWidth / 15d)))
            {
                g.Clear(Color.Transparent);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                field.Shape.DrawDesign(g, new Rectangle(0, 0, width - 1, height - 1), pen, field.BackColor);
            }
            return bmp;
        }

        /// <summary>A field's text as it shows: an RTF field's plain text, else the text.</summary>
        protected string GetHtmlPlainText(Field field, string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            return field.RTF ? RtfUtil.RtfToPlainText(text) : text;
        }

        /// <summary>An img element showing <paramref name="img"/>: a PNG file beside the output file (its name
        /// the file's with the picture's number), or, written to a stream with no file name, the PNG inline
        /// (data URI). <paramref name="sized"/> gives it the field's size.</summary>
        protected string GetHtmlFieldPicture(Field field, Image img, bool sized)
        {
            if (img == null)
                return string.Empty;
            string src;
            byte[] png;
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
            }
            _imageCount++;
            if (!string.IsNullOrEmpty(_fileName))
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(_fileName));
                string name = string.Format("{0}_{1}{2}.png", Path.GetFileNameWithoutExtension(_fileName), StylePrefix, _imageCount);
                File.WriteAllBytes(Path.Combine(dir, name), png);
                src = Uri.EscapeDataString(name);
            }
            else
                src = "data:image/png;base64," + Convert.ToBase64String(png);
            string size = sized
                ? string.Format(" style=\"width:{0};height:{1};\"", StyleSheet.EncodePtSize(field.Width / 20d), StyleSheet.EncodePtSize(field.Height / 20d))
                : string.Empty;
            return string.Format("<img src=\"{0}\" alt=\"{1}\"{2} />", src, C1.FenleVel.Utils.HtmlEncode(field.Name), size);
        }

        /// <summary>The opening anchor of a field's hyperlink (its link value), or empty when it has none.</summary>
        protected string GetHtmlFieldLink(Field field)
        {
            string link = field.LinkValue;
            if (string.IsNullOrEmpty(link))
                return string.Empty;
            return string.Format("<a href=\"{0}\">", C1.FenleVel.Utils.HtmlEncode(link));
        }

        private void OpenPage()
        {
            StartPage();
            _pageCount++;
            _pageOpen = true;
        }

        private void ClosePage()
        {
            if (!_pageOpen)
                return;
            FlushSection();
            EndPage();
            _pageOpen = false;
        }

        // writes the section being held: its block as high as what it printed, its fields in it
        private void FlushSection()
        {
            if (_section == null)
                return;
            int index = _styleSheet.GetStyleIndex(_section);
            string style = _styleSheet.GetStyle(_section, 0, 0, _sectionBottom - _sectionY);
            string click = _drillDown && GroupLevel(_section.Type) > 0 && IsGroupHeader(_section.Type)
                ? string.Format(" onclick=\"{0}_toggle(this)\"", StylePrefix)
                : string.Empty;
            _sw.WriteLine("<div{0} style=\"{1}\"{2}>", index >= 0 ? string.Format(" class=\"s{0}_{1}\"", index, StylePrefix) : string.Empty, style, click);
            _sw.Write(_sectionFields.ToString());
            _sw.WriteLine("</div>");
            if (click.Length > 0)
            {
                // the group's content follows its header, folded
                _sw.WriteLine("<div style=\"display:none\">");
                _openGroups.Push(GroupLevel(_section.Type));
            }
            _section = null;
            _sectionFields = null;
        }

        // a group header or footer closes the folds of its level and the levels inside it
        private void FoldGroups(SectionTypeEnum type)
        {
            int level = GroupLevel(type);
            if (level <= 0)
                return;
            while (_openGroups.Count > 0 && _openGroups.Peek() >= level)
            {
                _openGroups.Pop();
                _sw.WriteLine("</div>");
            }
        }

        // GroupHeader1/GroupFooter1 are level 1, ... GroupHeader4/GroupFooter4 level 4; other sections 0
        private static int GroupLevel(SectionTypeEnum type)
        {
            int t = (int)type;
            return t >= (int)SectionTypeEnum.GroupHeader1 && t <= (int)SectionTypeEnum.GroupFooter4
                ? (t - (int)SectionTypeEnum.GroupHeader1) / 2 + 1
                : 0;
        }

        private static bool IsGroupHeader(SectionTypeEnum type)
        {
            return ((int)type - (int)SectionTypeEnum.GroupHeader1) % 2 == 0;
        }
    }
}

namespace C1.FenleVel
{
    internal static partial class Utils
    {
        /// <summary>Text for HTML: &amp;, &lt;, &gt; and quotes as entities (null as empty).</summary>
        internal static string HtmlEncode(string text)
        {
            return string.IsNullOrEmpty(text) ? string.Empty : System.Net.WebUtility.HtmlEncode(text);
        }
    }
}
