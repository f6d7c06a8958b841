/*
 * Converts a laid-out print document into HTML: page files or one flowing file, a style sheet that
 * is embedded or separate, image files in a subfolder, and optionally a frameset with a navigation
 * page. InternalExport derives every file name from the output path and calls DoExport, which runs
 * ExportRenderTree in two passes. The first pass turns each page's fragments, header then body
 * then footer, into HtmlField entries that carry markup and an HtmlStyle; the second writes those
 * fields into the body writer as nested, positioned elements. Markup is built in memory by
 * C1HtmlWriter instances and reaches disk only through End, which writes the head before the body.
 * HtmlStyles deduplicates CSS classes across the whole export, and a field finds its parent class
 * through the field list, so parent objects must be converted before their children. The first
 * pass does its work only while _startStage is true; Reset sets it and DoExport clears it after
 * both passes.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.Windows.Forms;
using C1.FenleVel;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// Exporter built on ComplexExporter, whose base types supply the paging state used throughout
    /// (Paginated, PageIndex, PageCount, Range), the OutputFiles list and the GetUnitValue
    /// conversions. The instance fields hold the state of one export run, and Clear restores the
    /// option defaults.
    /// </summary>
    public class HtmlExporter : ComplexExporter
    {
        #region Class Globals

        private const int PointToTwips = 20; //1pt=20twips
        private const int TwipsToInch = 1440; //1440twips = 1"

        #region private

        /// <summary>
        /// Folder name relative to the export folder. StoreImage saves every image under it and
        /// builds each src attribute from it, so it is both a disk subfolder and a URL prefix.
        /// </summary>
        private string _imageFolder;
        private bool _pagePerFile;
        private bool _pageSeparators;
        /// <summary>
        /// Body markup of the file being built. StartBody opens it and EndBody closes it, then End
        /// writes and releases it; null means no file is pending.
        /// </summary>
        private C1HtmlWriter _sb; //Body
        /// <summary>
        /// Head markup. DoHtmlHeader builds it only after the body is complete, so the embedded
        /// style block holds every class the body used; End still writes it before the body.
        /// </summary>
        private C1HtmlWriter _sh; //Head
        /// <summary>
        /// Outline link list gathered page by page in the second pass. ExportOutline copies it into
        /// the navigation page and closes it.
        /// </summary>
        private C1HtmlWriter _so; //Outlines String Builder
        /// <summary>
        /// Style classes shared by every page of the export. In single-file mode they are embedded
        /// in the head. In page-per-file mode they are written once to the separate CSS file after
        /// all pages, so every page file links to the full set.
        /// </summary>
        private HtmlStyles _css;
        /// <summary>
        /// Fields produced by the first pass, in page fragment order. The second pass filters them
        /// by page index and writes them.
        /// </summary>
        private HtmlFields _hfs;
        /// <summary>
        /// Ends with a directory separator once set, so file names are appended to it directly.
        /// </summary>
        private string _exportFolder = ""; //ExportFolder
        /// <summary>
        /// These base names have no folder and no extension and are set in InternalExport. End,
        /// DoFrames, PageNumHref and BuildLinkURL add the folder, page number and extension as
        /// needed.
        /// </summary>
        private string _framefilename;
        private string _leftframename;
        private string _mainframename;
        private string _cssfilename;
        /// <summary>
        /// Page settings of the page being written. DoExport loads the document's layout settings,
        /// and the second pass replaces them with each page's own.
        /// </summary>
        private C1PageSettings _ps;
        /// <summary>
        /// The margins and sizes below are values rounded by PageMargins, in the exporter's output
        /// unit.
        /// </summary>
        private double _ml; //Left margin
        private double _mt; //Top Margin
        private double _mb; //Bottom Margin
        /// <summary>
        /// Vertical step between pages in one file. In paginated mode it is a quarter larger than
        /// the page height, as set in PageMargins.
        /// </summary>
        private double _bh; //Body height
        /// <summary>
        /// Running vertical offset of the current page inside a single file. DrawLine advances it
        /// once per page, and Coords adds it to top-level fields.
        /// </summary>
        private double _hh; //Top
        /// <summary>
        /// Paper width used for page-link bars. It is set only while zero, so the first page
        /// settings of an export fix it.
        /// </summary>
        private double _wp; //Width of Paper

        /// <summary>
        /// Parent for newly created classes. AddField and FragmentExport set it, it switches to
        /// each table cell's class while that cell's content renders, and it is cleared where
        /// markup must not inherit.
        /// </summary>
        private HtmlStyle _curStyle; //Current style
        /// <summary>
        /// Offsets of enclosing areas and tables. They are saved and restored around each nested
        /// render, so sibling objects see the same origin.
        /// </summary>
        private double _left; //Real padding from left
        private double _top; //Real padding from top

        private RectangleD _bounds; //Bounds of field

        /// <summary>
        /// Last field written by FieldExport. Its parent chain is the stack of tags still open;
        /// they are closed as shallower fields arrive and at the end of each page.
        /// </summary>
        private HtmlField _prev;

        /// <summary>
        /// True at the start of each written page until a page bookmark anchor has been emitted, so
        /// the first field of the page carries it.
        /// </summary>
        private bool _dopagehref;
        /// <summary>
        /// Gate for FragmentExport: the first pass builds fields only while this is true.
        /// </summary>
        private bool _startStage;

        private int _curlev;

        #endregion

        #region document state

        /// <summary>
        /// Extension of every generated page, frame and navigation file, taken from the output
        /// name.
        /// </summary>
        private string _ext = ".htm"; //Extension of generated files.
        private C1PrintDocument _doc;
        /// <summary>
        /// _objCount numbers the id attributes of written fields (v0, v1, ...); _imgCount numbers
        /// saved image files.
        /// </summary>
        private int _objCount, _imgCount;
        private bool _generateOutline;
        private bool _generatePageLinks;
        /// <summary>
        /// Used only for flowing output. It records the render objects already turned into fields,
        /// so an object that recurs, such as a page header, is exported once.
        /// </summary>
        private Dictionary<RenderObject, HtmlField> _usedObjects;
        /// <summary>
        /// Maps each saved Image instance to its relative URL, so a second use of the same instance
        /// reuses the file instead of saving another.
        /// </summary>
        private Dictionary<Image, string> _storesImages;
        private LinksLocationsEnum _linksLocation;
        /// <summary>
        /// Fragment being converted in the first pass. InCurrentFragment limits per-page lookups to
        /// fragments beneath it; when it is null, every fragment matches.
        /// </summary>
        private RenderFragment _currentFragment;
        /// <summary>
        /// Cap on page-number links: a list spans at most this many pages after its first. Zero or
        /// less means no cap.
        /// </summary>
        private int _maxhorzpages;
        /// <summary>
        /// Factor applied to every pixel position, pixel size and font size that is written.
        /// </summary>
        private float _scaling;
        private string _navBar;
        /// <summary>
        /// When true, Coords writes heights and clip rectangles for positioned fields.
        /// </summary>
        private bool _exactHeight;
        /// <summary>
        /// Path of the first page file written in page-per-file mode. Its presence tells End that
        /// later files go to the end of OutputFiles.
        /// </summary>
        private string _firstFile;
        #endregion

        #endregion

        #region Interface

        /// <summary>
        /// The HTML Exporter Class constructor.
        /// </summary>
        public HtmlExporter()
        {
            // Clear sets the option defaults and empty caches before any property is assigned.
            Clear();
        }

        ///<summary>
        /// Relative path to the image folder. The value can be relative.
        ///</summary>
        public string ImageFolder
        {
            get { return _imageFolder; }
            set { _imageFolder = value; }
        }

        /// <summary>
        /// When true, the second pass writes an anchor for each outline node on a page and collects
        /// a matching link into _so for the navigation page.
        /// </summary>
        public bool GenerateOutline
        {
            get { return _generateOutline; }
            set { _generateOutline = value; }
        }

        /// <summary>
        /// Specifies whether a separate file should be generated for each page.
        /// </summary>
        public bool PagePerFile
        {
            // Reports false for a non-paginated export. The export code reads _pagePerFile
            // directly, so the stored value drives file splitting.
            get { return (Paginated) ? _pagePerFile : false; }
            set { _pagePerFile = value; }
        }

        /// <summary>
        /// Specifies whether the page links should be generated in the output HTML file.
        /// </summary>
        public bool GeneratePageLinks
        {
            get { return _generatePageLinks; }
            set { _generatePageLinks = value; }
        }

        /// <summary>
        /// Specifies whether a line separator should be printed between pages.
        /// This feature is not used when PagePerFile property is set to true.
        /// </summary>
        public bool GeneratePageSeparators
        {
            // Gated like PagePerFile; DrawLine reads _pageSeparators itself.
            get { return (Paginated && !_pagePerFile) ? _pageSeparators : false; }
            set { _pageSeparators = value; }
        }

        /// <summary>
        /// Specified where the hyperlinks to document pages and outlines should be generated.
        /// </summary>
        public LinksLocationsEnum LinksLocation
        {
            get { return _linksLocation; }
            set { _linksLocation = value; }
        }

        /// <summary>
        /// Specifies the font size scaling ratio.
        /// For example, if scaling is set to 0.9, generated file will have all fonts scaled by the factor of 0.9 (90%).
        /// </summary>
        public float Scaling
        {
            get { return _scaling; }
            set { _scaling = value; }
        }

        /// <summary>
        /// Specifies the user-defined page navigation bar.
        /// This feature is only used when LinksLocation property is set to "TopPage".
        /// The place holders are replaced in the following order:
        ///		first %s - href attribute pointing to the first page
        ///		second %s - href attribute pointing to the previous page
        ///		first %d - current page number
        ///		second %d - total number of pages
        ///		third %s - href attribute pointing to the next page
        ///		fourth %s - href attribute pointing to the last page
        /// <example>
        /// &lt;a%s&gt;|&lt;&lt;&lt;/a&gt; &lt;a%s&gt;&lt;&lt;&lt;/a&gt; &lt;b&gt;%d&lt;/b&gt; of %d &lt;a%s&gt;&gt;&gt;&lt;/a&gt; &lt;a%s&gt;&gt;&gt;&#124;&lt;/a&gt;
        /// </example>
        /// </summary>
        public string ExportNavBar
        {
            // Returns an empty bar for non-paginated output. ExportHorzNavBar reads _navBar
            // directly and substitutes the placeholders.
            get { return (Paginated) ? _navBar : ""; }
            set { _navBar = value; }
        }

        /// <summary>
        /// Config the exporter whether try to export the height of object as exact as original. 
        /// </summary>
        public bool PreserveExactHeight { get { return _exactHeight; } set { _exactHeight = value; } }

        /// <summary>
        /// Specifies the maximum number of page number links on a single line.
        /// This feature is not used with PagePerFile property.
        /// </summary>
        public int MaxHorzPageLinks { get { return _maxhorzpages; } set { _maxhorzpages = value; } }

        /// <summary>
        /// Declares pixels as the output unit; on that basis, values from GetUnitValue are written
        /// straight into px attributes.
        /// </summary>
        internal override UnitTypeEnum UnitType { get { return UnitTypeEnum.Pixel; } }

        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            HtmlOptionsForm o = (HtmlOptionsForm)f;
            o.ImageFolder = ImageFolder;
            // The form shows scaling as a percentage, so 0.9 appears as 90. PagePerFile and
            // GeneratePageSeparators are read through their getters, so a non-paginated export
            // shows them as false.
            o.Scaling = Scaling * 100;
            o.PagePerFile = PagePerFile;
            o.GeneratePageSeparators = GeneratePageSeparators;
            o.GenerateOutline = GenerateOutline;
            o.GeneratePageLinks = GeneratePageLinks;
            o.LinksLocation = LinksLocation;
        }

        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm (f);
            HtmlOptionsForm o = (HtmlOptionsForm)f;
            ImageFolder = o.ImageFolder;
            // The percentage is divided by 100 again, so 90 returns to 0.9.
            Scaling = o.Scaling / 100;
            PagePerFile = o.PagePerFile;
            GeneratePageSeparators = o.GeneratePageSeparators;
            GenerateOutline = o.GenerateOutline;
            GeneratePageLinks = o.GeneratePageLinks;
            LinksLocation = o.LinksLocation;
        }

        public override ExportProvider ExportProvider
        {
            get { return ExportProviders.HtmlExportProvider; }
        }

        /// <summary>
        /// Sets _startStage so the first pass of ExportRenderTree runs on the next export.
        /// </summary>
        protected override void Reset()
        {
            base.Reset();
            _startStage = true;
        }

        /// <summary>
        /// Restores defaults: no page links, the "Images" folder, exact heights, scaling 1 and no
        /// navigation bar, with fresh object and image caches.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();
 
            _linksLocation = LinksLocationsEnum.None;
            _usedObjects = new Dictionary<RenderObject, HtmlField>();
            _storesImages = new Dictionary<Image, string>();

            _imageFolder = @"Images";
            _exactHeight = true;
            _scaling = 1.0f;
            _navBar = "";
        }
        #endregion

        protected override void InternalExport()
        {
            // Without an output name nothing is written. The return comes before the try, so End
            // does not run either.
            if (OutputFileName == null || OutputFileName.Length == 0)
                return;
            try
            {
                // Cleared so that End treats the next page file as the first one.
                _firstFile = null;
                FileInfo oinfo = new FileInfo(OutputFileName);
                string modifiedFileName = Path.GetFileNameWithoutExtension(oinfo.Name);

                // For an output path of out/report.htm, the folder becomes "out" plus a separator
                // and the base name is "report".
                _exportFolder = oinfo.DirectoryName + Path.DirectorySeparatorChar;

                // A missing extension, or one that is only a dot, falls back to ".htm".
                _ext = Path.GetExtension(OutputFileName);
                if (_ext.Length <= 1) _ext = ".htm";

                // The image folder is created even when the document has no images.
                string imgPath = _exportFolder + _imageFolder;
                if (!Directory.Exists(imgPath))
                    Directory.CreateDirectory(imgPath);

                // Kept relative because it is used as an href beside the page files;
                // ExportCssTable adds the folder when writing.
                _cssfilename = modifiedFileName + ".css";

                // Frames are used when an outline or page links are requested and the location is
                // a frame value (LeftFrame and above). For report.htm with LeftFrame this gives
                // report.htm as the frameset and report_nav.htm as the navigation page. The
                // content goes to report_pages.htm, or to report_pg001.htm and onward when each
                // page has its own file.
                if ((_generateOutline || _generatePageLinks) && _linksLocation >= LinksLocationsEnum.LeftFrame)
                {
                    _framefilename = modifiedFileName;
                    _leftframename = modifiedFileName + "_nav";
                    if (_pagePerFile)
                        _mainframename = modifiedFileName + "_pg";
                    else _mainframename = modifiedFileName + "_pages";
                }
                else
                {
                    // Without frames the single file keeps the output name itself, and page files
                    // become report_pg001.htm and onward. The frame names are emptied because no
                    // frame files are written.
                    if (_pagePerFile)
                        _mainframename = modifiedFileName + "_pg";
                    else _mainframename = modifiedFileName;
                    _framefilename = _leftframename = "";
                }

                _doc = Utils.AsC1PrintDocument(Document);

                // End runs in the finally block, so a body still buffered when an exception
                // escapes is written out. After a normal run the writers are already released and
                // End returns at once.
                DoExport();
            }
            finally
            {
                End();
            }
        }

        #region HelpingFunctions

        #region Streams and Strings

        /// <summary>
        /// FileMode.Create overwrites existing files. The single page file, the first per-page file
        /// and the frameset go to the front of OutputFiles and other files are appended. DoFrames
        /// runs last among these, so the frameset ends at index 0 when frames are used.
        /// </summary>
        private FileStream CreateFileStream(string name, bool firstOutputFile)
        {
            FileStream fs = new FileStream(name, FileMode.Create);
            if (firstOutputFile)
                OutputFiles.Insert(0, name);
            else OutputFiles.Add(name);
            return fs;
        }

        /// <summary>
        /// Math.Round uses banker's rounding, so 2.5 gives "2" and 3.5 gives "4". The result is a
        /// whole number, with no decimal separator to vary by culture.
        /// </summary>
        private string ToText(double value)
        {
            return Math.Round(value).ToString();
        }

        /// <summary>
        /// One pixel more than ToText, used for clip rectangle edges: 99.6 gives "101".
        /// </summary>
        private string ToTextPlusOne(double value)
        {
            return (1d + Math.Round(value)).ToString();
        }

        /// <summary>
        /// 12.6 gives the text 13px wrapped in double quotes, ready to follow an equals sign.
        /// </summary>
        internal static string QuotedPx(double value)
        {
            return Quoted(Math.Round(value).ToString() + "px");
        }

        internal static string Quoted(double value)
        {
            return Quoted(Math.Round(value).ToString());
        }

        /// <summary>
        /// Wraps the text in double quotes without escaping. Callers pass class names, numbers and
        /// file names.
        /// </summary>
        internal static string Quoted(string s)
        {
            string quote = "\"";
            return quote + s + quote;
        }

        /// <summary>
        /// Null passes through unchanged. Other text goes through WebUtility.HtmlEncode, which
        /// escapes ampersands, angle brackets and quotes.
        /// </summary>
        private static string HtmlEncode(string s)
        {
            return s == null ? s : WebUtility.HtmlEncode(s);
        }

        #region C1HtmlWriter class

        /// <summary>
        /// Buffers markup in a MemoryStream through a StreamWriter that writes UTF-8 without a byte
        /// order mark, matching the charset declared by StartHead. Content leaves only through
        /// WriteTo, which flushes first and copies the whole buffer.
        /// </summary>
        internal class C1HtmlWriter
        {
            private MemoryStream _m;
            private StreamWriter _sw;

            private string _Lt = "<";
            private string _Gt = ">";
            private string _Line = "\r\n";

            public C1HtmlWriter()
            {
                _m = new MemoryStream();
                _sw = new StreamWriter(_m);
            }

            /// <summary>
            /// Releases the buffer. The writer cannot be used afterwards, which is why callers also
            /// null their reference.
            /// </summary>
            public void Close()
            {
                _sw.Close();
                _sw = null;
                _m = null;
            }

            public void Flush()
            {
                _sw.Flush();
            }

            public void WriteStr(string s)
            {
                _sw.Write(s);
            }

            /// <summary>
            /// MemoryStream.WriteTo copies the entire buffer whatever the stream position, so every
            /// call writes everything written so far.
            /// </summary>
            public void WriteTo(Stream fs)
            {
                _sw.Flush();
                _m.WriteTo(fs);
            }

            /// <summary>
            /// Appends this buffer straight into the target's MemoryStream, bypassing the target's
            /// StreamWriter. The target must be flushed first, or its pending text lands after this
            /// content; ExportOutline does that.
            /// </summary>
            public void WriteTo(C1HtmlWriter fs)
            {
                _sw.Flush();
                _m.WriteTo(fs._m);
            }

            public void WriteLine()
            {
                WriteStr(_Line);
            }

            /// <summary>
            /// XHTML 1.0 Transitional prologue. The closing html tag comes later from EndHtml or
            /// EndTag("html").
            /// </summary>
            public void StartHtml()
            {
                WriteStr("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                WriteLine();
                WriteStr("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
                WriteLine();
                WriteStr("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
                WriteLine();
            }

            public void EndHtml()
            {
                WriteStr("</html>");
            }

            /// <summary>
            /// Opens the head and declares UTF-8 to match the StreamWriter encoding.
            /// </summary>
            public void StartHead()
            {
                StartTag("head", true, true);
                WriteStr("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8;\" />");
                WriteLine();
            }

            public void EndHead()
            {
                EndTag("head", true);
            }

            /// <summary>
            /// With full false the tag is left open so attributes can follow, and EndStartTag
            /// closes it. tagname may itself carry attributes, as with the style and anchor tags
            /// written elsewhere.
            /// </summary>
            public void StartTag(string tagname, bool full, bool line)
            {
                WriteStr(_Lt + tagname);
                if (full)
                    WriteStr(_Gt);

                if (line) WriteLine();
            }

            public void EndStartTag(bool line)
            {
                WriteStr(_Gt);
                if (line) WriteLine();
            }

            /// <summary>
            /// An empty name writes nothing, so a field without a tag produces no closing tag.
            /// </summary>
            public void EndTag(string tagname, bool line)
            {
                if (tagname.Length == 0) return;

                WriteStr(_Lt + @"/" + tagname + _Gt);
                if (line) WriteLine();
            }
        }
        #endregion

        #endregion

        #region Fields

        #region Coordinates and Sizes

        /// <summary>
        /// Calculates the rectangle occupied by the content only.
        /// </summary>
        private RectangleF GetContentRect(HtmlField hf)
        {
            // Each edge is moved inward by its padding and converted separately, then width and
            // height are taken as differences. Bounds at left 10 with padding left 2 give a
            // content left of 12 before conversion.
            RectangleD content = hf.Bounds;
            if (content.IsEmpty)
                return RectangleF.Empty;

            double left = GetUnitValue(hf.Bounds.Left + hf.Padding.Left);
            double top = GetUnitValue(hf.Bounds.Top + hf.Padding.Top);
            double right = GetUnitValue(hf.Bounds.Right - hf.Padding.Right);
            double bottom = GetUnitValue(hf.Bounds.Bottom - hf.Padding.Bottom);

            return new RectangleF((float)left, (float)top, (float)(right - left), (float)(bottom - top));
        }


        /// <summary>
        /// Calculates the rectangle occupied by the content plus padings.
        /// </summary>
        private RectangleF GetBoundsRect(HtmlField hf)
        {
            // Bounds of the field, converted to output units. In paginated output this is the
            // fragment's own rectangle. In flowing output the object spans the whole document, so
            // the size is rebuilt: a table sums all its row heights and column widths. Any object
            // still without a size then sums the widths of its top-edge fragments and the heights
            // of its left-edge fragments, so top fragments 300 and 200 wide give 500.
            RectangleD content = hf.Bounds;
            if (content.IsEmpty)
                return RectangleF.Empty;

            float left = (float)GetUnitValue(content.Left);
            float top = (float)GetUnitValue(content.Top);
            float width = (float)GetUnitValue(content.Width);
            float height = (float)GetUnitValue(content.Height);

            if (!Paginated)
            {
                width = height = 0;
                if (hf.Object is RenderTable)
                {
                    RenderTable rt = (RenderTable)hf.Object;

                    int rows = rt.Rows.Count;
                    int cols = rt.Cols.Count;

                    for (int r = 0; r < rows; r++)
                        height += (float)GetUnitValue(GetRowHeight(rt, r));

                    for (int c = 0; c < cols; c++)
                        width += (float)GetUnitValue(GetColumnWidth(rt, c));
                }
                if (height <= 0 || width <= 0)
                {
                    if (hf.Object is RenderObject)
                    {
                        width = height = 0;
                        RenderObject ro = (RenderObject)hf.Object;
                        foreach (RenderFragment rft in ro.Fragments)
                        {
                            if (rft.TopEdge)
                                width += (float)GetUnitValue(rft.Bounds.Width);
                            if (rft.LeftEdge)
                                height += (float)GetUnitValue(rft.Bounds.Height);
                        }
                    }
                }
            }

            return new RectangleF(left, top, width, height);
        }

        /// <summary>
        /// Builds the style attribute that positions a field. It returns an empty string for empty
        /// bounds and otherwise a style attribute with a space on each side. With page true, a
        /// child field is placed as if it were top-level.
        /// </summary>
        private string Coords(HtmlField hf, bool page)
        {
            RectangleF bounds = GetBoundsRect(hf);

            if (bounds == RectangleF.Empty)
                return "";

            RenderObject ro = hf.Object as RenderObject;
            bool clip = ro != null && ro.Clip;

            float height = bounds.Height;
            float width = bounds.Width;

            // Clipped objects are cut at the printable edge. The right limit is paper width minus
            // right margin, and the bottom limit is _bh minus the bottom margin. With width 794
            // and right margin 76 the limit is 718, so a field starting at 600 is clipped to 118
            // wide; an object of fixed width is cut to that edge even when it ends inside it.
            if (clip && Paginated)
            {
                float pending = (float)GetUnitValue(_ps.Width, 0) - (float)GetUnitValue(_ps.RightMargin, 0);
                float pendingH = (float)(_bh - _mb);
                if (pending > 0 && (bounds.Right > pending || !ro.Width.IsAuto))
                    width = pending - bounds.Left;
                // An auto-height object gets the bottom margin added back, so its clip reaches
                // _bh; a fixed-height one stops at _bh minus the margin.
                if (pendingH > 0 && (bounds.Bottom > pendingH || !ro.Height.IsAuto))
                    height = pendingH - bounds.Top + (float)(ro.Height.IsAuto ? _mb : 0);
            }

            // Added to every written width before scaling: 3.5px in paginated output, 0.5px
            // otherwise.
            float extraWidth = (Paginated ? 3.5f : 0.5f);
            StringBuilder sb = new StringBuilder();
            // A child field is placed relative to its parent's bounds: a parent at left 50 and a
            // child at left 80 give left:30px at scaling 1. In flowing output top is 0 and
            // positioning is relative, so document order alone stacks the elements.
            if (!page && hf.Parent != null)
            {
                RectangleF parentBounds = GetBoundsRect(hf.Parent);

                sb.Append("position:");
                if (Paginated)
                    sb.Append("absolute;");
                else sb.Append("relative;");
                sb.Append("left:").Append(ToText((bounds.Left - parentBounds.Left) * _scaling)).Append("px;");
                if (Paginated)
                    sb.Append("top:").Append(ToText((bounds.Top - parentBounds.Top) * _scaling)).Append("px;");
                else sb.Append("top:0px;");
                sb.Append("width:").Append(ToText((bounds.Width + extraWidth) * _scaling)).Append("px;");
                if (_exactHeight)
                {
                    sb.Append("height:").Append(ToText(bounds.Height * _scaling)).Append("px;");
                    // The clip rectangle uses the clipped width and height from above, each one
                    // pixel larger, while the declared width and height stay unclipped.
                    if (clip)
                    {
                        sb.AppendFormat("clip:rect(0px {0}px {1}px 0px);", ToTextPlusOne((width + extraWidth) * _scaling), ToTextPlusOne(height * _scaling));
                    }
                }
            }
            else
            {
                // In paginated output, top-level fields add _hh, the offset of the current page
                // within the single file. With separators and a step of 1250, fields on the third
                // page move down by 2500.
                sb.Append("position:");
                sb.Append((Paginated) ? "absolute;" : "relative;");
                sb.Append("left:").Append(ToText(bounds.Left * _scaling)).Append("px;");
                if (Paginated)
                    sb.Append("top:").Append(ToText((bounds.Top + _hh) * _scaling)).Append("px;");
                else sb.Append("top:0px;");

                if (Paginated)
                {
                    sb.Append("width:").Append(ToText((bounds.Width + extraWidth) * _scaling)).Append("px;");
                    if (_exactHeight)
                    {
                        sb.Append("height:").Append(ToText(bounds.Height * _scaling)).Append("px;");
                        if (clip)
                        {
                            sb.AppendFormat("clip:rect(0px {0}px {1}px 0px);", ToTextPlusOne((width + extraWidth) * _scaling), ToTextPlusOne(height * _scaling));
                        }
                    }
                }
                else if (FixedPositioning)
                {
                    // Flowing output with fixed positioning gives top-level fields an explicit
                    // size but no clip.
                    sb.Append("width:").Append(ToText((bounds.Width + extraWidth) * _scaling)).Append("px;");
                    sb.Append("height:").Append(ToText((bounds.Height) * _scaling)).Append("px;");
                }
                else if (hf.Object is RenderTable && _hfs.IndexOf(hf) == _hfs.Count - 1)
                {
                    // In flowing output, when the last field in the list is a table whose columns
                    // do not share the Auto sizing mode, it is written with zero width and height.
                    if (GetTableSizingMode((RenderTable)hf.Object) != TableSizingModeEnum.Auto)
                        sb.Append("width:0px;height:0px;");
                }
                sb.Append("border-width:0px;");
                // A nonzero ZOrder becomes z-index only on fields placed from the page origin;
                // child fields stack by document order.
                int z = hf.ZOrder;
                if (z != 0)
                    sb.Append("z-index:").Append(z);
            }

            // The collected declarations are wrapped into one quoted style attribute.
            if (sb.Length > 0)
            {
                string s = sb.ToString();
                sb.Remove(0, sb.Length);
                sb.Append(" style=").Append(Quoted(s)).Append(" ");
            }
            return sb.ToString();
        }

        #endregion

        #region Margin

        /// <summary>
        /// Reads margins and page size from _ps and rounds them to whole output units.
        /// </summary>
        private void PageMargins()
        {
            _ml = Math.Round(GetUnitValue(_ps.LeftMargin, 0));
            _mt = Math.Round(GetUnitValue(_ps.TopMargin, 0));
            _mb = Math.Round(GetUnitValue(_ps.BottomMargin, 0));
            _bh = Math.Round(GetUnitValue(_ps.Height, 1123));

            // In paginated output the page step gets a quarter added, so a height of 1000 becomes
            // 1250; DrawLine advances by this step for every page.
            if (Paginated)
                _bh += _bh / 4;
            // Only DoExport resets _wp to zero, so later pages with other widths keep the first
            // width.
            if (_wp == 0)
                _wp = Math.Round(GetUnitValue(_ps.Width, 794));
        }

        #endregion

        #region Text

        /// <summary>
        /// Escapes plain text for HTML, turns line breaks into &lt;br /&gt;, then applies
        /// TextReplaces.
        /// </summary>
        internal string ReplaceSpecial(string text)
        {
            StringBuilder sb = new StringBuilder(text);
            ReplaceSpecial(sb);
            return sb.ToString();
        }

        internal void ReplaceSpecial(StringBuilder sb)
        {
            // This replacement must run before the others. Otherwise the '&' in the entities they
            // add would be escaped again, so "<" would become "&amp;lt;".
            sb.Replace("&", "&amp;");//Must be first
            sb.Replace("<", "&lt;");
            sb.Replace(">", "&gt;");
            sb.Replace("\"", "&quot;");

            // These characters become named entities after the ampersand pass, so the ampersands
            // of the entities are not escaped again.
            sb.Replace("®", "&reg;");
            sb.Replace("—", "&mdash;");
            sb.Replace("–", "&ndash;");
            sb.Replace("\x99", "&trade;");

            // A tab becomes eight spaces.
            sb.Replace("\t", new string(' ', 8));
            // Line breaks are normalised in three steps: the platform newline becomes \r, any
            // remaining \n becomes \r, and every \r becomes <br />. "a\r\nb\nc" thus gives "a<br
            // />b<br />c".
            sb.Replace(Environment.NewLine, "\r");
            sb.Replace('\n', '\r');
            sb.Replace("\r", "<br />");

            // TextReplaces runs after escaping, so whatever it inserts reaches the HTML unescaped.
            TextReplaces(sb);
        }

        #endregion

        #region Images

        /// <summary>
        /// Saves an image once and returns its relative URL, or an empty string for null. The file
        /// name is the folder plus a running counter: with folder "Images" and counter 3, a PNG
        /// source is saved as Images\3.png on Windows and returned as "Images/3.png". The full path
        /// is added to OutputFiles.
        /// </summary>
        internal string StoreImage(Image img, string imgfolder, string dir)
        {
            if (img == null)
                return string.Empty;

            // On a cache hit, the same Image instance maps to the URL from its first save.
            if (_storesImages.ContainsKey(img))
                return _storesImages[img];

            string name = imgfolder + Path.DirectorySeparatorChar + _imgCount.ToString();

            _imgCount++;
            ImageFormat imgf = img.RawFormat;

            // JPEG sources are written as JPEG, matched both by ImageFormat object and by Guid.
            // Sources not matched by either test are re-encoded as PNG.
            if (imgf.Equals(ImageFormat.Jpeg) || imgf.Guid.Equals(ImageFormat.Jpeg.Guid))
            {
                name += @".jpg";
                imgf = ImageFormat.Jpeg;
            }
            else if (imgf.Equals(ImageFormat.Gif) || imgf.Guid.Equals(ImageFormat.Jpeg.Guid))
            {
                name += @".gif";
                imgf = ImageFormat.Gif;
            }
            else
            {
                name += ".png";
                imgf = ImageFormat.Png;
            }

            // dir is the export folder, so the file lands in the image subfolder beneath it.
            SaveImage(img, dir + name, imgf);
            OutputFiles.Add(_exportFolder + name);
            // Backslashes become forward slashes so the name works as a URL.
            name = name.Replace(@"\", @"/");
            _storesImages.Add(img, name);
            return name;
        }

        /// <summary>
        /// If saving the source image throws, it is copied into a new Bitmap and saved from that.
        /// An exception from the second save propagates to the export.
        /// </summary>
        private void SaveImage(Image img, string path, ImageFormat imgf)
        {
            try
            {
                img.Save(path, imgf);
            }
            catch (Exception)
            {
                Bitmap bitmap = new Bitmap(img);
                bitmap.Save(path, imgf);
            }
        }

        #region Img Size

        /// <summary>
        /// Only a RenderImage supplies an image. For other objects img stays null and the result is
        /// empty.
        /// </summary>
        private string CalcImageSize(RenderObject ro, RectangleF rect)
        {
            Image img = null;
            if (ro is RenderImage)
                img = ((RenderImage)ro).Image;
            return CalcImageSize(img, ro.Style, rect);
        }

        private string CalcImageSize(Image img)
        {
            return CalcImageSize(img, null, new RectangleF(0, 0, img.Width, img.Height));
        }

        private string CalcImageSize(Image img, Style style)
        {
            return CalcImageSize(img, style, new RectangleF(0, 0, img.Width, img.Height));
        }

        /// <summary>
        /// Builds width and height attributes for an img. The box size comes from rect, the style
        /// chooses between fitting, stretching and natural size, and every value is scaled when
        /// written.
        /// </summary>
        private string CalcImageSize(Image img, Style style, RectangleF rect)
        {
            if (img == null)
                return "";

            StringBuilder sb = new StringBuilder();

            double width = Math.Round(GetUnitValue(UnitTypeEnum.Pixel, rect.Width));
            double height = Math.Round(GetUnitValue(UnitTypeEnum.Pixel, rect.Height));

            if (style != null)
            {
                if (style.ImageAlign.KeepAspectRatio)
                {
                    ImageAlignHorzEnum align = style.ImageAlign.AlignHorz;

                    // Stretching both ways with the aspect ratio kept fits the image inside the
                    // box by the smaller ratio. A 200 by 100 box with a 400 by 100 image gives
                    // ratios 0.5 and 1, so height becomes 0.5 × 100 and the result is 200 by 50.
                    if (style.ImageAlign.StretchHorz && style.ImageAlign.StretchVert)
                    {
                        if ((width / img.Width) > (height / img.Height))
                            width = (height / img.Height) * img.Width;
                        else height = (width / img.Width) * img.Height;
                    }
                    else
                    {
                        // With only one direction stretched, the other takes the image's natural
                        // size and the stretched one keeps the box size.
                        if (!style.ImageAlign.StretchHorz)
                            width = img.Width;
                        if (!style.ImageAlign.StretchVert)
                            height = img.Height;
                    }
                    sb.Append(" width=").Append(QuotedPx(width * _scaling));
                    sb.Append(" height=").Append(QuotedPx(height * _scaling));
                    return sb.ToString();
                }
                else
                {
                    // Without aspect keeping, only the stretched directions get an attribute, and
                    // the other is left to the browser.
                    if (style.ImageAlign.StretchHorz || style.ImageAlign.StretchVert)
                    {
                        if (style.ImageAlign.StretchHorz)
                            sb.Append(" width=").Append(QuotedPx(width * _scaling));
                        if (style.ImageAlign.StretchVert)
                            sb.Append(" height=").Append(QuotedPx(height * _scaling));
                        return sb.ToString();
                    }
                }
            }

            // Default case: each side is the smaller of box and natural size. A 300 by 50 box with
            // a 200 by 80 image gives 200 by 50.
            if (width < img.Width)
                sb.Append(" width=").Append(QuotedPx(width * _scaling));
            else sb.Append(" width=").Append(QuotedPx(img.Width * _scaling));

            if (height < img.Height)
                sb.Append(" height=").Append(QuotedPx(height * _scaling));
            else sb.Append(" height=").Append(QuotedPx(img.Height * _scaling));

            return sb.ToString();
        }

        private string CalcImageSize(Style style, RectangleF rect)
        {
            StringBuilder sb = new StringBuilder();

            double width = Math.Round(rect.Width);
            double height = Math.Round(rect.Height);

            if (style != null)
            {
                if (style.ImageAlign.StretchHorz || style.ImageAlign.StretchVert)
                {
                    if (style.ImageAlign.StretchHorz)
                        sb.Append(" width=").Append(QuotedPx(width * _scaling));
                    if (style.ImageAlign.StretchVert)
                        sb.Append(" height=").Append(QuotedPx(height * _scaling));
                    return sb.ToString();
                }
            }

            sb.Append(" width=").Append(QuotedPx(width * _scaling));
            sb.Append(" height=").Append(QuotedPx(height * _scaling));
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Document background colour for the body tag, or white when unset.
        /// </summary>
        private string BodyColor()
        {
            if (GraphicsUtils.IsColorEmpty(_doc.Style.BackColor))
                return " bgcolor=\"#FFFFFF\"";
            return " bgcolor=\"" + HtmlStyle.ColorToStr(_doc.Style.BackColor) + '"';
        }
        #endregion

        #region GridLines

        /// <summary>
        /// Reads a style's grid lines. The four outer sides fall back to the style's borders when
        /// no grid line is set; the inner vertical and horizontal lines have no fallback. Values
        /// are read with GetPropValueNoDef, so any of them may be null.
        /// </summary>
        private void GetGridLines(Style style, out LineDef left, out LineDef top, out LineDef right, out LineDef bottom, out LineDef vert, out LineDef horz)
        {
            left = (LineDef)style.GetPropValueNoDef(Style.c_propGridLineLeft);
            top = (LineDef)style.GetPropValueNoDef(Style.c_propGridLineTop);
            right = (LineDef)style.GetPropValueNoDef(Style.c_propGridLineRight);
            bottom = (LineDef)style.GetPropValueNoDef(Style.c_propGridLineBottom);
            vert = (LineDef)style.GetPropValueNoDef(Style.c_propGridLineVert);
            horz = (LineDef)style.GetPropValueNoDef(Style.c_propGridLineHorz);

            if (left == null)
                left = (LineDef)style.GetPropValueNoDef(Style.c_propBorderLeft);
            if (top == null)
                top = (LineDef)style.GetPropValueNoDef(Style.c_propBorderTop);
            if (right == null)
                right = (LineDef)style.GetPropValueNoDef(Style.c_propBorderRight);
            if (bottom == null)
                bottom = (LineDef)style.GetPropValueNoDef(Style.c_propBorderBottom);
        }

        private bool IsGridLines(Style style)
        {
            return IsGridLines(style, false);
        }

        /// <summary>
        /// With cross false, only the outer lines count.
        /// </summary>
        private bool IsGridLines(Style style, bool cross)
        {
            LineDef left, top, right, bottom, vert, horz;
            GetGridLines(style, out left, out top, out right, out bottom, out vert, out horz);
            if (!cross)
            {
                horz = null;
                vert = null;
            }
            return IsGridLines(left, top, right, bottom, vert, horz);
        }

        /// <summary>
        /// True when any given line exists with a width other than Unit.Empty.
        /// </summary>
        private bool IsGridLines(LineDef leftLine, LineDef topLine, LineDef rightLine, LineDef bottomLine, LineDef vertLine, LineDef horzLine)
        {
            if (leftLine != null && leftLine.Width != Unit.Empty)
                return true;
            if (topLine != null && topLine.Width != Unit.Empty)
                return true;
            if (rightLine != null && rightLine.Width != Unit.Empty)
                return true;
            if (bottomLine != null && bottomLine.Width != Unit.Empty)
                return true;
            if (vertLine != null && vertLine.Width != Unit.Empty)
                return true;
            if (horzLine != null && horzLine.Width != Unit.Empty)
                return true;
            return false;
        }

        /// <summary>
        /// Applies inner grid lines as cell borders. A vertical line sets the right border, and
        /// also the left border when IsLeftBorder is set; a horizontal line sets bottom, and top
        /// when IsTopBorder is set. A side that already holds a width keeps it, so borders loaded
        /// earlier win.
        /// </summary>
        private void SetGridLines(HtmlStyle cs, LineDef vertLine, LineDef horzLine)
        {
            if (vertLine != null && vertLine.Width != Unit.Empty)
            {
                double width = GetUnitValue(vertLine.Width, 0);
                if (width > 0 && cs["blWidth"].Length == 0 && cs.IsLeftBorder)
                {
                    cs["blWidth"] = cs.ToPixels(vertLine.Width);
                    cs["blColor"] = HtmlStyle.ColorToStr(vertLine.Color);
                    cs["blStyle"] = "solid";
                }
                if (width > 0 && cs["brWidth"].Length == 0)
                {
                    cs["brWidth"] = cs.ToPixels(vertLine.Width);
                    cs["brColor"] = HtmlStyle.ColorToStr(vertLine.Color);
                    cs["brStyle"] = "solid";
                }
            }
            if (horzLine != null && horzLine.Width != Unit.Empty)
            {
                double width = GetUnitValue(horzLine.Width, 0);
                if (width > 0 && cs["btWidth"].Length == 0 && cs.IsTopBorder)
                {
                    cs["btWidth"] = cs.ToPixels(horzLine.Width);
                    cs["btColor"] = HtmlStyle.ColorToStr(horzLine.Color);
                    cs["btStyle"] = "solid";
                }
                if (width > 0 && cs["bbWidth"].Length == 0)
                {
                    cs["bbWidth"] = cs.ToPixels(horzLine.Width);
                    cs["bbColor"] = HtmlStyle.ColorToStr(horzLine.Color);
                    cs["bbStyle"] = "solid";
                }
            }
        }

        private void SetGridLines(HtmlStyle cs, Style style)
        {
            LineDef vertLine;
            LineDef horzLine;

            SetGridLines(cs, style, out vertLine, out horzLine);
        }

        /// <summary>
        /// The inner lines are returned through the out parameters, but only the outer ones are
        /// applied here.
        /// </summary>
        private void SetGridLines(HtmlStyle cs, Style style, out LineDef vertLine, out LineDef horzLine)
        {
            vertLine = horzLine = null;

            if (style == null || style.GridLines == null)
                return;

            LineDef left, top, right, bottom;
            GetGridLines(style, out left, out top, out right, out bottom, out vertLine, out horzLine);
            if (IsGridLines(left, top, right, bottom, vertLine, horzLine))
            {
                SetGridLines(cs, left, top, right, bottom);
            }
        }

        /// <summary>
        /// Outer grid lines become borders. A side is replaced when its width string has at most
        /// one character, so "" or "1" is overwritten while "2px" stays; left and top also need the
        /// class's border flags.
        /// </summary>
        private void SetGridLines(HtmlStyle cs, LineDef leftLine, LineDef topLine, LineDef rightLine, LineDef bottomLine)
        {
            if (leftLine != null && leftLine.Width != Unit.Empty && cs.IsLeftBorder)
            {
                double width = GetUnitValue(leftLine.Width, 0);
                if (width > 0 && cs["blWidth"].Length <= 1)
                {
                    cs["blWidth"] = cs.ToPixels(leftLine.Width);
                    cs["blColor"] = HtmlStyle.ColorToStr(leftLine.Color);
                    cs["blStyle"] = "solid";
                }
            }
            if (topLine != null && topLine.Width != Unit.Empty && cs.IsTopBorder)
            {
                double width = GetUnitValue(topLine.Width, 0);
                if (width > 0 && cs["btWidth"].Length <= 1)
                {
                    cs["btWidth"] = cs.ToPixels(topLine.Width);
                    cs["btColor"] = HtmlStyle.ColorToStr(topLine.Color);
                    cs["btStyle"] = "solid";
                }
            }
            if (rightLine != null && rightLine.Width != Unit.Empty)
            {
                double width = GetUnitValue(rightLine.Width, 0);
                if (width > 0 && cs["brWidth"].Length <= 1)
                {
                    cs["brWidth"] = cs.ToPixels(rightLine.Width);
                    cs["brColor"] = HtmlStyle.ColorToStr(rightLine.Color);
                    cs["brStyle"] = "solid";
                }
            }
            if (bottomLine != null && bottomLine.Width != Unit.Empty)
            {
                double width = GetUnitValue(bottomLine.Width, 0);
                if (width > 0 && cs["bbWidth"].Length <= 1)
                {
                    cs["bbWidth"] = cs.ToPixels(bottomLine.Width);
                    cs["bbColor"] = HtmlStyle.ColorToStr(bottomLine.Color);
                    cs["bbStyle"] = "solid";
                }
            }
        }

        #endregion

        #region Table Groups

        /// <summary>
        /// Merges a row, column or cell-group style into a cell's class. It fills only attributes
        /// that are still empty, so the cell's own colours and image win over the group's. The
        /// background colour falls back to the colour of a solid brush.
        /// </summary>
        private void SetGroupSellaRex(HtmlStyle cs, Style style)
        {
            if (style == null)
                return;
            if (!GraphicsUtils.IsColorEmpty(style.TextColor) && cs["fontColor"] == "")
                cs["fontColor"] = HtmlStyle.ColorToStr(style.TextColor);
            if (cs["bgColor"] == "")
            {
                if (!GraphicsUtils.IsColorEmpty(style.BackColor))
                    cs["bgColor"] = HtmlStyle.ColorToStr(style.BackColor);
                else
                {

                    SolidBrush sb = style.Brush as SolidBrush;
                    if (sb != null)
                    {
                        cs["bgColor"] = HtmlStyle.ColorToStr(sb.Color);
                    }
                }
            }

            if (cs["bgImage"] == "" && style.BackgroundImage != null)
            {
                string imageFile = StoreImage(style.BackgroundImage, _imageFolder, _exportFolder);
                if (imageFile.Length > 0)
                {
                    cs["bgImage"] = imageFile;
                    cs["bgRepeat"] = "no-repeat";
                    // Without tiling, the image is placed by percentages: Center maps to 50, Right
                    // or Bottom to 100. A centred, bottom-aligned image gives "50% 100%".
                    if (style.BackgroundImageAlign != null)
                    {
                        if (style.BackgroundImageAlign.TileHorz && style.BackgroundImageAlign.TileVert)
                            cs["bgRepeat"] = "repeat";
                        else if (style.BackgroundImageAlign.TileHorz)
                            cs["bgRepeat"] = "repeat-x";
                        else if (style.BackgroundImageAlign.TileVert)
                            cs["bgRepeat"] = "repeat-y";
                        else
                        {
                            int horz = 0, vert = 0;

                            switch (style.BackgroundImageAlign.AlignHorz)
                            {
                                case ImageAlignHorzEnum.Center: horz = 50; break;
                                case ImageAlignHorzEnum.Right: horz = 100; break;
                                default: break;
                            }
                            switch (style.BackgroundImageAlign.AlignVert)
                            {
                                case ImageAlignVertEnum.Center: vert = 50; break;
                                case ImageAlignVertEnum.Bottom: vert = 100; break;
                                default: break;
                            }
                            cs["bgPosition"] = string.Format("{0}% {1}%", horz, vert);
                        }
                    }
                }
            }
            SetGridLines(cs, style);
        }

        /// <summary>
        /// Applies group styles and then the table's own outer grid lines to a cell. Row and column
        /// groups match inclusively up to LastPosition, and only the first match of each kind
        /// applies. For user cell groups the break leaves only the range loop, so every group
        /// covering the cell is merged, in collection order.
        /// </summary>
        private void SetGroupsSellaRex(RenderTable rt, HtmlStyle cs, int row, int col, int rows, int cols)
        {
            foreach (TableVectorGroup tg in rt.RowGroups)
                if (row >= tg.Position && row <= tg.LastPosition)
                {
                    SetGroupSellaRex(cs, tg.Style);
                    break;
                }
            foreach (TableVectorGroup tg in rt.ColGroups)
                if (col >= tg.Position && col <= tg.LastPosition)
                {
                    SetGroupSellaRex(cs, tg.Style);
                    break;
                }
            foreach (UserCellGroup cg in rt.UserCellGroups)
                foreach (Rectangle rc in cg.Ranges)
                    if (row >= rc.Top && row < rc.Bottom && col >= rc.Left && col < rc.Right)
                    {
                        SetGroupSellaRex(cs, cg.Style);
                        break;
                    }
            // Outer lines stay only on sides that lie on the table edge. In a table of 3 rows and
            // 4 columns, the cell at row 0, column 3 keeps top and right and drops left and
            // bottom.
            LineDef left, top, right, bottom, vert, horz;
            GetGridLines(rt.Style, out left, out top, out right, out bottom, out vert, out horz);
            if (col > 0)
                left = null;
            if (row > 0)
                top = null;
            if (col < cols - 1)
                right = null;
            if (row < rows - 1)
                bottom = null;
            // These flags let left and top borders be written only on the first column and row, so
            // inner lines appear once, as right and bottom borders.
            cs.IsLeftBorder = col == 0;
            cs.IsTopBorder = row == 0;
            if (left != null || top != null || right != null || bottom != null)
                SetGridLines(cs, left, top, right, bottom);
            if (vert != null || horz != null)
                SetGridLines(cs, vert, horz);
        }

        /// <summary>
        /// Scans the cells at or above and to the left of (row, col), excluding the cell itself,
        /// for a span that covers it. When one does, the result is false and mainCell is that
        /// spanning cell. When the scan finishes, mainCell holds the last cell read: (0, 0), or
        /// null when the cell is (0, 0) itself.
        /// </summary>
        private bool IsVisibleCell(TableCell tc, int row, int col, out TableCell mainCell)
        {
            RenderTable rt = tc.Table;
            mainCell = null;
            for (int r = row; r >= 0; r--)
            {
                for (int c = col; c >= 0; c--)
                {
                    if (r == row && c == col)
                        continue;
                    mainCell = rt.Cells[r, c];
                    int rows = mainCell.SpanRows, cols = mainCell.SpanCols;
                    if (rows > 1 || cols > 1)
                    {
                        if (rows > 1 && row > r + rows && col < c + cols)
                            return true;
                        if (row >= r && row < r + rows && col >= c && col < c + cols)
                            return false;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Export HTML

        internal void PairTags(StringBuilder sb, string tag)
        {
            PairTags(sb, tag, "");
        }

        /// <summary>
        /// Wraps the builder's content in a tag: content "x", tag "a" and attr ' href="u"' give
        /// &lt;a href="u"&gt;x&lt;/a&gt;. The inserts are written in reverse order because each one
        /// goes to position 0; with an empty attr the opening tag keeps its space, as in &lt;sub
        /// &gt;.
        /// </summary>
        internal void PairTags(StringBuilder sb, string tag, string attr)
        {
            sb.Insert(0, '>').Insert(0, attr.Trim()).Insert(0, ' ').Insert(0, tag.Trim()).Insert(0, '<');
            sb.Append(@"</").Append(tag).Append('>');
        }

        /// <summary>
        /// Builds inline markup for a text run in layers: escaped text, then a link, then sub or
        /// sup, then an outermost span with the run's class. FindOrAddStyle uses _curStyle as the
        /// class parent.
        /// </summary>
        internal string GetHtmlText(Style style, string text, C1Hyperlink hlink)
        {
            // Empty text is written as &nbsp; and skips escaping, so the cell or span still has
            // content.
            StringBuilder sb = new StringBuilder((text == null || text.Length == 0) ? "&nbsp;" : text);

            if (text != null && text.Length > 0)
                ReplaceSpecial(sb);

            if (hlink != null && hlink.LinkTarget != null)
            {
                string url = BuildLinkURL(hlink);
                if (url != null && url.Length > 0)
                {

                    // Registers the link classes for the hyperlink's states and returns the base
                    // link class name, or null when the style has no hyperlink attributes.
                    string aname = _css.FindOrAddLinkStyle(style, hlink);

                    StringBuilder sb1 = new StringBuilder();
                    if (aname != null && aname.Length > 0)
                    {
                        sb1.Append(string.Format(" class=\"{0}\"", aname));
                    }

                    // The URL is HTML-encoded so an ampersand in a query string stays valid inside
                    // the attribute.
                    sb1.Append(string.Format(" href=\"{0}\"", HtmlEncode(url)));
                    PairTags(sb, "a", sb1.ToString());
                }
            }
            if (style != null)
            {
                switch (style.TextPosition)
                {
                    case TextPositionEnum.Subscript:
                        PairTags(sb, "sub");
                        break;
                    case TextPositionEnum.Superscript:
                        PairTags(sb, "sup");
                        break;
                    case TextPositionEnum.Normal:
                        break;
                    default:
                        break;
                }

                string cname = _css.FindOrAddStyle(style);

                if (cname != null && cname.Length > 0)
                {
                    //For empty <span> with background color
                    if (sb.Length == 1 && sb[0] == ' ')
                    {
                        sb.Remove(0, sb.Length).Append("&nbsp;");
                    }
                    sb.Insert(0, string.Format("<span class={0}>", Quoted(cname)))
                        .Append("</span>");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Image counterpart of GetHtmlText. The alt text is the size as Size.ToString prints it,
        /// such as "{Width=120, Height=80}". For a null image StoreImage returns empty, so only the
        /// link, if any, is written around empty content.
        /// </summary>
        internal string GetHtmlText(Style style, Image img, C1Hyperlink hlink)
        {
            StringBuilder sb = new StringBuilder();

            string imgf = StoreImage(img, _imageFolder, _exportFolder);

            if (imgf.Length > 0)
            {
                sb.Append("<img src=" + Quoted(imgf));
                sb.Append(string.Format(" alt=\"{0}\"", img.Size.ToString()));
                sb.Append(" border=\"0\"");
                sb.Append(CalcImageSize(img, style)).Append(" />");
            }

            if (hlink != null && hlink.LinkTarget != null)
            {
                string url = BuildLinkURL(hlink);
                if (url != null && url.Length > 0)
                {

                    string aname = _css.FindOrAddLinkStyle(style, hlink);

                    StringBuilder sb1 = new StringBuilder();
                    if (aname != null && aname.Length > 0)
                    {
                        sb1.Append(string.Format(" class=\"{0}\"", aname));
                    }

                    sb1.Append(string.Format(" href=\"{0}\"", HtmlEncode(url)));
                    PairTags(sb, "a", sb1.ToString());
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// For Properties - RenderRichText.Rtf, RenderField.RichText , etc.
        /// </summary>
        private string GetHtmlRtfText(string rtf)
        {
            // A length of -1 means from the start position to the end of the text.
            return GetHtmlRtfText(rtf, 0, -1);
        }

        /// <summary>
        /// Converts the given character range of the RTF text to HTML.
        /// </summary>
        private string GetHtmlRtfText(string rtf, int start, int length)
        {
            // The using block disposes the converter and, with it, its RichTextBox.
            using (RtfToHtml rh = new RtfToHtml(this, start, length))
            {
                rh.Rtf = rtf;
                rh.Execute();

                return rh.HtmlBody;
            }
        }

        private string GetHtmlRenderRichText(RenderRichText rrt)
        {
            return GetHtmlRenderRichText(rrt.Rtf, rrt);
        }

        /// <summary>
        /// Converts rich text for the current page. When a paginated object spans several
        /// fragments, its fragment on this page beneath the current fragment decides what is
        /// converted. A RenderField re-renders its rich text for that fragment, and a rich text
        /// fragment converts only its own characters: FirstCharIndex 120 and LastCharIndex 300
        /// convert 180 characters from 120. Otherwise the whole text is converted.
        /// </summary>
        private string GetHtmlRenderRichText(string rtf, RenderObject ro)
        {
            if (!InPage(ro))
                return string.Empty;

            if (Paginated && ro.Fragments.Count > 1)
            {
                foreach (RenderFragment rt in ro.Fragments)
                {
                    if (rt.PageIndex == PageIndex && InCurrentFragment(rt))
                    {
                        if (ro is RenderField)
                        {
                            C1RichText crt = (ro as RenderField).GetRenderedC1RichText(rt);
                            return GetHtmlRtfText(crt.GetRtf());
                        }
                        RenderRichTextFragment rtff = rt as RenderRichTextFragment;
                        if (rtff != null)
                        {
                            int start = rtff.FirstCharIndex;
                            int length = rtff.LastCharIndex - rtff.FirstCharIndex;
                            return GetHtmlRtfText(rtf, start, length);
                        }
                    }
                }
            }
            return GetHtmlRtfText(rtf);
        }

        /// <summary>
        /// Converts a paragraph into one div with its class, with its runs as spans and images.
        /// _curStyle is cleared first, so run classes get no parent attributes; a calculated value,
        /// when present, replaces a run's text.
        /// </summary>
        private string GetHtmlRenderParagraph(RenderParagraph rp)
        {
            if (rp == null || rp.Content.Count <= 0)
                return string.Empty;
            if (!InPage(rp))
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            HtmlStyle cs = _css.GetStyle(rp);

            _curStyle = null;
            sb.AppendFormat("<div class={0}>", Quoted(cs.Name));
            foreach (ParagraphObject po in rp.Content)
            {
                if (po is ParagraphText)
                {
                    string text;
                    object obj;
                    if (po.GetCalculatedValue(0, out obj))
                        text = obj as string;
                    else
                        text = ((ParagraphText)po).Text;
                    sb.Append(GetHtmlText(po.Style, text, po.Hyperlink));
                }
                else if (po is ParagraphImage)
                    sb.Append(GetHtmlText(po.Style, ((ParagraphImage)po).Image, po.Hyperlink));
            }
            sb.Append("</div>");
            return sb.ToString();
        }

        private string GetHtmlRenderText(RenderText rt)
        {
            return GetHtmlRenderText(rt.Text, rt);
        }

        /// <summary>
        /// A calculated value replaces the given text before any slicing.
        /// </summary>
        private string GetHtmlRenderText(string text, RenderObject ro)
        {
            if (!InPage(ro))
                return string.Empty;

            object value;
            if (ro.GetCalculatedValue(0, out value))
            {
                text = value as string;
            }

            if (Paginated && ro.Fragments.Count > 1)
            {
                foreach (RenderFragment rt in ro.Fragments)
                {
                    if (rt.PageIndex == PageIndex && InCurrentFragment(rt))
                    {
                        if (ro is RenderField)
                        {
                            StringBuilder sbt = new StringBuilder((ro as RenderField).GetRenderedText(rt));
                            TextReplaces(sbt);
                            text = sbt.ToString();
                            break;
                        }
                        RenderTextFragment rtf = rt as RenderTextFragment;
                        if (rtf != null)
                        {
                            // The slice is clamped to the text. For a 100-character text with
                            // FirstCharIndex 80 and LastCharIndex 130, start is 80 and length is
                            // min(50, 20), giving characters 80 to 99.
                            int start = Math.Min(rtf.FirstCharIndex, text.Length);
                            int length = Math.Min(rtf.LastCharIndex - rtf.FirstCharIndex, text.Length - start);
                            text = text.Substring(start, length);
                            break;
                        }
                    }
                }
            }

            //For TOC and other calculated text fields
            if (text.Length > 2 && text.Substring(text.Length - 2, 2) == Environment.NewLine)
                text = text.Substring(0, text.Length - 2);

            return GetHtmlText(ro.Style, text, null);
        }

        /// <summary>
        /// Converts an area and its children. With fixed positioning and one child, the area
        /// becomes a sized div carrying the child's style, and the child's own first class
        /// attribute is removed. An area with a border or background gets a div with its class;
        /// other areas add no wrapper.
        /// </summary>
        private string GetHtmlRenderArea(RenderArea ra)
        {
            StringBuilder sb = new StringBuilder();
            bool style = false;
            bool close = false;
            HtmlStyle cs = _css.GetStyle(ra);

            _curStyle = null;
            if (FixedPositioning && ra.Children != null && ra.Children.Count == 1)
            {
                RenderObject child = ra.Children[0];
                // LoadStyle changes the area's class object itself, which GetStyle may have
                // returned as a shared, deduplicated class.
                cs.LoadStyle(child);
                RectangleD br = child.FirstFragment != null ? child.FirstFragment.InnerBounds : ra.FirstFragment.InnerBounds;

                StringBuilder attrs = new StringBuilder("position:relative;left:0px;top:0px;");
                attrs.Append("width:").Append(ToText(GetUnitValue(br.Width) * _scaling)).Append("px;");
                attrs.Append("height:").Append(ToText(GetUnitValue(br.Height) * _scaling)).Append("px;");

                sb.AppendFormat("<div style={0} class={1}>", Quoted(attrs.ToString()), Quoted(cs.Name));
                close = true;
                style = true;
            }
            else if (cs.IsBorderOrBackground)
            {
                sb.AppendFormat("<div class={0}>", Quoted(cs.Name));
                style = true;
            }

            bool lnl = false;
            foreach (RenderObject ro in ra.Children)
            {
                string str = GetHtmlRenderObject(ro);
                //Remove Class for content <div>
                if (close)
                {
                    // Removes the first class attribute from the child markup. 8 is the length of
                    // the text ` class="`, so n2 finds the closing quote.
                    int n1 = str.IndexOf(" class=\"");
                    if (n1 != -1)
                    {
                        int n2 = str.IndexOf("\"", n1 + 8);
                        if (n2 != -1)
                            str = str.Substring(0, n1) + str.Substring(n2 + 1);
                    }
                }
                //Single-fragment leaf objects are positioned as separate fields
                if (!style && Paginated && ro.Fragments != null && ro.Fragments.Count == 1 &&
                        (ro.Children == null || ro.Children.Count == 0))
                {
                    // AddField turns such a child into its own positioned field when it has
                    // positive coordinates and markup, and the child then stays out of the area's
                    // markup.
                    if (AddField(ro, str))
                        continue;
                }
                if (str.Length > 0)
                {
                    // A <br /> goes before a piece only when the previous non-empty piece was
                    // stacked block top to bottom and may split horizontally.
                    if (sb.Length > 0)
                        if (lnl)
                            sb.Append("<br />");
                    lnl = ro.Stacking == StackingRulesEnum.BlockTopToBottom && ro.SplitHorzBehavior != SplitBehaviorEnum.Never;
                    sb.Append(str);
                }
            }

            if (style)
                sb.Append(@"</div>");

            return sb.ToString();
        }

        /// <summary>
        /// Uses the render bounds as the image box, or the image's own size when the bounds are
        /// empty, and then delegates.
        /// </summary>
        private string GetHtmlRenderImage(RenderImage ri)
        {
            if (ri.Image == null || !InPage(ri))
                return "";

            RectangleD rc = GetRenderBounds(ri);

            SizeF size;

            if (rc.IsEmpty)
                size = new SizeF((float)GetUnitValue(UnitTypeEnum.Pixel, ri.Image.Width),
                    (float)GetUnitValue(UnitTypeEnum.Pixel, ri.Image.Height));
            else size = new SizeF((float)rc.Width, (float)rc.Height);

            float width = size.Width;
            float height = size.Height;

            RectangleF rect = new RectangleF(0, 0, width, height);

            return GetHtmlRenderImage(ri.Image, ri, rect);
        }

        private string GetHtmlRenderImage(RenderImage ri, RectangleF rc)
        {
            return GetHtmlRenderImage(ri.Image, ri, rc);
        }

        private string GetHtmlRenderImage(Image img, RenderObject ro, RectangleF rc)
        {
            if (img == null || !InPage(ro))
                return string.Empty;

            // On a page that holds one fragment of a split image, only that fragment is drawn into
            // a bitmap and exported instead of the full image.
            if (Paginated && ro.Fragments.Count > 1)
            {
                foreach (RenderFragment rft in ro.Fragments)
                {
                    if (rft.PageIndex == PageIndex && rft is RenderImageFragment)
                    {
                        img = GetFragment(rft, rft.BoundsOnPage);
                        break;
                    }
                }
            }

            return GetHtmlImage(img, ro.Style, rc);
        }

        private string GetHtmlImage(Image img)
        {
            return GetHtmlImage(img, null, new RectangleF(0, 0, img.Width, img.Height));
        }

        private string GetHtmlImage(Image img, Style style)
        {
            return GetHtmlImage(img, style, new RectangleF(0, 0, img.Width, img.Height));
        }

        /// <summary>
        /// An empty box yields no markup, so zero-size images are dropped.
        /// </summary>
        private string GetHtmlImage(Image img, Style style, RectangleF rc)
        {
            if (img == null || rc.IsEmpty)
                return "";
            string imgf = StoreImage(img, _imageFolder, _exportFolder);
            StringBuilder sb = new StringBuilder();
            if (imgf.Length > 0)
            {
                sb.Append("<img src=").Append(Quoted(imgf));
                sb.Append(string.Format(" alt=\"{0}\"", img.Size.ToString()));
                sb.Append(" border=\"0\"");
                sb.Append(CalcImageSize(img, style, rc));
                sb.Append(" />");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds a table's rows as a list of StringCollections. Index 0 holds the tr attributes,
        /// and each column then adds two entries: td attributes and content. A covered or hidden
        /// cell adds two nulls, which GetHtmlRenderTable skips, so a row with two visible cells
        /// reads [tr, td1 attrs, td1 html, td2 attrs, td2 html].
        /// </summary>
        private ArrayList GetTableArray(RenderTable rt, int[] rowsOrdinals, double[] rowsSizes, int[] colsOrdinals, double[] colsSizes)
        {
            ArrayList trsa = new ArrayList(rowsOrdinals.Length);
            // marginH and marginV stay zero here; they are added to each computed width and
            // height.
            double marginH = 0;
            double marginV = 0;

            for (int r = 0; r < rowsOrdinals.Length; r++)
            {
                int row = rowsOrdinals[r];
                TableRow trw = rt.Rows[row];
                StringCollection trsc = new StringCollection();
                trsa.Add(trsc);
                double height = 0;

                // A row's height comes from its own setting. Without one, it comes from the
                // fragment sizes when positioning is fixed or the column sizing mode is not
                // Default; a row still without a height gets an empty attribute entry.
                if (trw.Height != Unit.Auto)
                    height = GetUnitValue(trw.Height, 0);

                if (height <= 0)
                {
                    if (FixedPositioning || rt.ColumnSizingMode != TableSizingModeEnum.Default)
                        height = GetUnitValue(rowsSizes[r]);
                }

                height += marginV;

                if (height > 0)
                    trsc.Add(string.Format("style=\"height:{0}px;\"", Math.Round(height * _scaling)));
                else trsc.Add("");

                bool tdf = true;

                for (int c = 0; c < colsOrdinals.Length; c++)
                {
                    int col = colsOrdinals[c];
                    TableCol tck = rt.Cols[col];
                    TableCell tcl = rt.Cells[row, col];
                    TableCell maincell = null;
                    RenderObject ro = null;
                    // Cells hidden with their row or column, or covered by another cell's span,
                    // add no td.
                    if (!trw.Visible || (!tck.Visible && tcl.SpanCols <= 1) || !IsVisibleCell(tcl, row, col, out maincell))
                    {
                        // When the first such cell in the row is covered by a span from an earlier
                        // row, and r is 0 or the previous ordinal equals r - 1, a new empty cell
                        // copies the main cell's style with its spans shortened by the offset, so
                        // the span continues from here. A main cell at row 5 spanning 4 rows,
                        // reached at row 7, keeps 2 rows.
                        if (tdf && row > r && maincell != null)
                            if (r == 0 || rowsOrdinals[r - 1] == r - 1)
                            {
                                ro = new RenderEmpty();
                                tcl = new TableCell(rt.Cells, row, col);
                                tcl.AssignFrom(maincell, false, false, false, false);
                                tcl.SpanRows -= row - maincell.RowInt;
                                tcl.SpanCols -= col - maincell.ColInt;
                            }
                            else
                            {
                                trsc.Add(null);
                                trsc.Add(null);
                                continue;
                            }
                        else
                        {
                            trsc.Add(null);
                            trsc.Add(null);
                            continue;
                        }
                    }

                    // After the first visible cell, covered cells in the row are skipped outright.
                    tdf = false;
                    double width = 0;
                    // A set column width counts only for single-column cells; otherwise the
                    // fragment sizes of the spanned columns from position c are summed. With sizes
                    // 40, 60 and 80, a cell at position 1 spanning two columns gets 140.
                    if (tck.Width != Unit.Auto && tcl.SpanCols == 1)
                        width = marginH + GetUnitValue(tck.Width, 0);
                    if (width <= 0)
                    {
                        if (tck.Width != Unit.Auto || FixedPositioning || rt.ColumnSizingMode != TableSizingModeEnum.Default)
                        {
                            width = 0;
                            for (int j = 0; j < tcl.SpanCols; j++)
                                width += marginH + GetUnitValue(colsSizes[c + j]);
                        }
                    }

                    // Each cell's class is built in layers: row style, cell style, content object
                    // style, grid lines and group styles. A later LoadStyle overwrites earlier
                    // values, while the group step only fills gaps; the class parent is _curStyle.
                    HtmlStyle cs = new HtmlStyle(_css.UniqueName, this);
                    cs.Parent = _curStyle;

                    // The left or top border is suppressed when the neighbour to the left or above
                    // already has a right or bottom border, so shared edges are not doubled.
                    bool flb = true;
                    if (col > 0)
                    {
                        Style lstyle = (Style)rt.GetSellaRex(row, col - 1);
                        if (lstyle != null && lstyle.Borders != null && lstyle.Borders.Right != null)
                            flb = lstyle.Borders.Right.IsEmpty();
                    }
                    cs.IsLeftBorder = flb;
                    bool ftb = true;
                    if (row > 0)
                    {
                        Style lstyle = (Style)rt.GetSellaRex(row - 1, col);
                        if (lstyle != null && lstyle.Borders != null && lstyle.Borders.Bottom != null)
                            ftb = lstyle.Borders.Bottom.IsEmpty();
                    }
                    cs.IsTopBorder = ftb;

                    cs.LoadStyle(trw.Style, tcl);

                    Style sellaRex = (Style)rt.GetSellaRex(row, col);
                    if (sellaRex != null)
                    {
                        cs.LoadStyle(sellaRex, tcl);
                    }

                    if (ro is RenderEmpty)
                        ro = null;
                    else ro = rt.GetCellRenderObject(row, col);

                    if (ro != null)
                        cs.LoadStyle(ro);

                    if (sellaRex != null && IsGridLines(sellaRex))
                    {
                        SetGridLines(cs, sellaRex);
                    }
                    else if (ro != null)
                    {
                        SetGridLines(cs, ro.Style);
                    }

                    SetGroupsSellaRex(rt, cs, row, col, rowsOrdinals.Length, colsOrdinals.Length);

                    // An equal existing class is reused. Otherwise the new class is registered and
                    // the name counter advances, so the next cell gets a fresh name.
                    HtmlStyle eqSt = _css.GetEqualStyle(cs);
                    if (eqSt != null)
                        cs = eqSt;
                    else
                    {
                        //Add table cells to NameObjectCollection
                        _css.Add(cs.Name, cs);
                        _css.NextNameId();
                    }

                    // Marks the class so that content classes which take it as parent drop its
                    // borders, through ResetLayoutStyle in HtmlStyle.LoadStyle.
                    cs.IsTableCell = true;// flag
                    StringBuilder tdattrs = new StringBuilder();
                    // Width is written only for single-column cells or for cells in the fragment's
                    // last row.
                    if (width > 0 && (tcl.SpanCols == 1 || r == rowsOrdinals.Length - 1))
                    {
                        tdattrs.Append(string.Format("width={0} class={1}", QuotedPx(width * _scaling), Quoted(cs.Name)));
                    }
                    else
                        tdattrs.Append(string.Format("class={0}", Quoted(cs.Name)));

                    if (tcl.SpanRows > 1)
                        tdattrs.Append(string.Format(" rowspan={0}", Quoted(tcl.SpanRows)));
                    if (tcl.SpanCols > 1)
                        tdattrs.Append(string.Format(" colspan={0}", Quoted(tcl.SpanCols)));

                    trsc.Add(tdattrs.ToString());

                    // While the cell content renders, _curStyle is the cell's class so nested
                    // classes inherit from it; it is restored afterwards.
                    HtmlStyle saveStyle = _curStyle;
                    _curStyle = cs;

                    string value = ((ro != null) ? GetHtmlRenderObject(ro) : "");
                    // An empty cell gets &nbsp; so the td still has content.
                    trsc.Add((value.Length > 0) ? value : "&nbsp;");

                    _curStyle = saveStyle;
                }
            }
            return trsa;
        }

        /// <summary>
        /// Looks up a row's size in the first fragment that lists the row; returns 0 when no
        /// fragment does.
        /// </summary>
        private double GetRowHeight(RenderTable rt, int row)
        {
            foreach (RenderTableFragment rtf in rt.Fragments)
            {
                for (int r = 0; r < rtf.RowsOrdinals.Length; r++)
                {
                    if (row == rtf.RowsOrdinals[r])
                        return rtf.RowsSizes[r];
                }
            }
            return 0;
        }

        private double GetColumnWidth(RenderTable rt, int col)
        {
            foreach (RenderTableFragment rtf in rt.Fragments)
            {
                for (int c = 0; c < rtf.ColsOrdinals.Length; c++)
                {
                    if (col == rtf.ColsOrdinals[c])
                        return rtf.ColsSizes[c];
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the sizing mode shared by every column that sets one; two different non-default
        /// modes give Default. Columns left at Default are ignored, so Default, Auto, Auto gives
        /// Auto.
        /// </summary>
        private TableSizingModeEnum GetTableSizingMode(RenderTable rt)
        {
            TableSizingModeEnum tsm = TableSizingModeEnum.Default;

            for (int i = 0; i < rt.Cols.Count; i++)
            {
                if (rt.Cols[i].SizingMode != TableSizingModeEnum.Default)
                {
                    if (tsm == TableSizingModeEnum.Default)
                        tsm = rt.Cols[i].SizingMode;
                    else if (tsm != rt.Cols[i].SizingMode)
                    {
                        tsm = TableSizingModeEnum.Default;
                        break;
                    }
                }
            }

            return tsm;
        }

        /// <summary>
        /// Renders a table for the current page. Paginated output takes rows, columns and sizes
        /// from the fragment on this page and returns empty when there is none. Flowing output
        /// covers the whole table, with sizes taken from the fragments.
        /// </summary>
        private string GetHtmlRenderTable(RenderTable rt)
        {
            int[] rowsOrdinals = null;
            int[] colsOrdinals = null;
            double[] rowsSizes = null;
            double[] colsSizes = null;

            // With fixed positioning the table's class gets no parent. Otherwise the enclosing
            // class loses its borders so the table does not inherit them, which changes that class
            // object for every user.
            if (FixedPositioning)
                _curStyle = null;
            else
                if (_curStyle != null)
                    _curStyle.ResetLayoutStyle();

            if (Paginated)
            {
                foreach (RenderTableFragment rtf in rt.Fragments)
                {
                    if (rtf.PageIndex == PageIndex)
                    {
                        rowsOrdinals = rtf.RowsOrdinals;
                        colsOrdinals = rtf.ColsOrdinals;
                        rowsSizes = rtf.RowsSizes;
                        colsSizes = rtf.ColsSizes;
                        break;
                    }
                }
            }
            else
            {
                rowsOrdinals = new int[rt.Rows.Count];
                colsOrdinals = new int[rt.Cols.Count];
                rowsSizes = new double[rowsOrdinals.Length];
                colsSizes = new double[colsOrdinals.Length];

                for (int row = 0; row < rowsOrdinals.Length; row++)
                {
                    rowsOrdinals[row] = row;
                    rowsSizes[row] = GetRowHeight(rt, row);
                }

                for (int col = 0; col < colsOrdinals.Length; col++)
                {
                    colsOrdinals[col] = col;
                    colsSizes[col] = GetColumnWidth(rt, col);
                }
            }

            if (rowsOrdinals == null || rowsSizes == null || colsOrdinals == null || colsSizes == null)
                return string.Empty;


            ArrayList trs = GetTableArray(rt, rowsOrdinals, rowsSizes, colsOrdinals, colsSizes);

            if (trs.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                string cellspacing = "0", cellpadding = "0";
                double tableWidth = 0;
                // The table width is the sum of every column size on this page, converted.
                foreach (double s in colsSizes)
                {
                    double size = (double)s;
                    tableWidth += GetUnitValue(size);
                }

                HtmlStyle cs = new HtmlStyle(_css.UniqueName, this);
                cs.Parent = _curStyle;
                cs.LoadStyle(rt);

                HtmlStyle eqSt = _css.GetEqualStyle(cs);
                if (eqSt != null)
                    cs = eqSt;
                else
                {
                    //Add table cells to NameObjectCollection
                    _css.Add(cs.Name, cs);
                    _css.NextNameId();
                }

                sb.Append("<table");
                // Width is written unless positioning is not fixed and the columns share the Auto
                // sizing mode.
                if (FixedPositioning || GetTableSizingMode(rt) != TableSizingModeEnum.Auto)
                    sb.Append(string.Format(" width={0}", QuotedPx(tableWidth * _scaling)));
                sb.Append(string.Format(" cellpadding={0}", Quoted(cellpadding)));
                sb.Append(string.Format(" cellspacing={0}", Quoted(cellspacing)));
                sb.Append(string.Format(" class=\"{0}\"", cs.Name));
                sb.Append(">");

                for (int r = 0; r < trs.Count; r++)
                {
                    StringCollection trs_r = (StringCollection)trs[r];

                    sb.Append(Environment.NewLine);
                    sb.Append("<tr");

                    if (trs_r[0].Length > 0)
                        sb.Append(' ').Append(trs_r[0]);
                    sb.Append(">");

                    // Entries after index 0 alternate: odd indexes open a td with their
                    // attributes, even indexes hold the content and close it, and nulls are
                    // skipped.
                    for (int c = 1; c < trs_r.Count; c++)
                    {
                        string strc = trs_r[c];
                        if (strc != null)
                        {
                            if (c % 2 != 0)
                            {
                                sb.Append("<td");
                                if (strc.Length > 0)
                                    sb.Append(' ').Append(strc);
                                sb.Append(">");
                            }
                            else
                                sb.Append(strc).Append("</td>");
                        }
                    }
                    sb.Append("</tr>");
                }
                sb.Append(Environment.NewLine);
                sb.Append("</table>");
                return sb.ToString();
            }

            return "";
        }
        #endregion

        /// <summary>
        /// Dispatches an object to the converter for its type and returns markup, or empty when the
        /// object is not visible or not on this page. Image and text results, marked by the image
        /// flag, move into their own positioned field when the output is paginated and the object
        /// has explicit X and Y. Block results get a trailing &lt;br /&gt; in flowing output.
        /// </summary>
        private string GetHtmlRenderObject(RenderObject ro)
        {
            bool image = false, block = false;
            StringBuilder sb = new StringBuilder();

            if (ro == null || ro.Visibility != VisibilityEnum.Visible)
                return string.Empty;

            // An object with no fragments but with copies renders each copy instead. The copies
            // are separated by a space or a <br />, chosen by the stacking of the previous copy,
            // beginning with the object's own.
            if (ro.FirstFragment == null && ro.Copies != null)
            {
                StackingRulesEnum st = ro.Stacking;
                foreach (RenderObject cro in ro.Copies)
                {
                    string str = GetHtmlRenderObject(cro);
                    if (str.Length > 0)
                    {
                        if (sb.Length > 0)
                            switch (st)
                            {
                                case StackingRulesEnum.InlineLeftToRight:
                                    sb.Append(" ");
                                    break;
                                case StackingRulesEnum.BlockTopToBottom:
                                    sb.Append("<br />");
                                    break;
                            }
                        st = cro.Stacking;
                        sb.Append(str);
                    }
                }
                return sb.ToString();
            }

            if (!InPage(ro))
                return string.Empty;

            // Anchors go before the content, each as an empty named a element; because each insert
            // is at position 0, the last anchor in the collection comes first.
            if (ro.Anchors != null && ro.Anchors.Count > 0)
            {
                foreach (C1Anchor anch in ro.Anchors)
                {
                    sb.Insert(0, string.Format("<a name=\"{0}\"></a>", HtmlEncode(anch.Name)));
                }
            }

            if (ro is RenderArea)
            {
                RectangleD rc = GetRenderFragment(ro).Bounds;

                // An inline area split over several fragments is exported as a bitmap of its
                // fragment on this page instead of markup.
                if (Paginated && ro.Stacking == StackingRulesEnum.InlineLeftToRight && ro.Fragments.Count > 1)
                {
                    Image img = null;
                    foreach (RenderFragment rft in ro.Fragments)
                    {
                        if (rft.PageIndex == PageIndex && rft is RenderAreaFragment)
                        {
                            img = GetFragment(rft);
                            break;
                        }
                    }
                    if (img != null)
                        return GetHtmlImage(img, ro.Style);
                }
                {
                    // The area's offset is added to _left and _top while its children render, and
                    // restored afterwards.
                    double l = _left;
                    double t = _top;

                    _left += rc.Left;
                    _top += rc.Top;

                    sb.Append(GetHtmlRenderArea((RenderArea)ro));

                    _left = l;
                    _top = t;
                }

                // An area without markup may still show a background. GetBackground draws it, and
                // it is exported as an image at the bitmap's pixel size.
                if (sb.Length == 0)
                {
                    foreach (RenderFragment rft in ro.Fragments)
                    {
                        if (rft.PageIndex == PageIndex && InCurrentFragment(rft))
                        {
                            Image img = GetBackground(rft);
                            if (img == null)
                                break;

                            RectangleF bounds = rc.ToRectangleF();
                            sb.Append(GetHtmlImage(img, ro.Style, new RectangleF(bounds.X, bounds.Y, img.Width, img.Height)));
                            image = true;
                            break;
                        }
                    }
                }
            }
            else if (ro is RenderImage)
            {
                image = true;
                sb.Append(GetHtmlRenderImage((RenderImage)ro));
            }
            else if (ro is RenderRichText)
            {
                sb.Append(GetHtmlRenderRichText((RenderRichText)ro));
                block = true;
            }
            else if (ro is RenderParagraph)
            {
                sb.Append(GetHtmlRenderParagraph((RenderParagraph)ro));
                block = true;
            }
            else if (ro is RenderText)
            {
                image = true;
                sb.Append(GetHtmlRenderText((RenderText)ro));
            }
            else if (ro is RenderTable)
            {
                double l = _left;
                double t = _top;
                RectangleD rc = GetRenderFragment(ro).Bounds;

                _left += rc.Left;
                _top += rc.Top;

                sb.Append(GetHtmlRenderTable((RenderTable)ro));

                _left = l;
                _top = t;
            }
            else
            {
                bool ok = false;

                if (ro is RenderField)
                {
                    RenderField rf = (RenderField)ro;
                    switch (rf.ContentType)
                    {
                        // Empty fields produce nothing but still count as handled, so no bitmap is
                        // drawn for them.
                        case RenderField.ContentTypeEnum.Empty: ok = true; break;
                        case RenderField.ContentTypeEnum.Image:
                            // An image field is drawn from its fragment into a bitmap and exported
                            // at the bitmap's size.
                            RenderFragment rft = GetRenderFragment(ro);
                            RectangleD rcd = rft.Bounds;
                            Image img = GetFragment(rft);
                            if (img != null)
                            {
                                RectangleF rc = rcd.ToRectangleF();
                                sb.Append(GetHtmlRenderImage(img, ro, new RectangleF(rc.X, rc.Y, img.Width, img.Height)));
                            }
                            image = ok = true;
                            break;
                        case RenderField.ContentTypeEnum.Rtf:
                            C1RichText crt = rf.GetRenderedC1RichText(ro);
                            sb.Append(GetHtmlRenderRichText(crt.GetRtf(), ro));
                            ok = true;
                            break;
                        case RenderField.ContentTypeEnum.SubReport:
                            sb.Append(GetHtmlRenderObject(rf.SubReport));
                            ok = true;
                            break;
                        case RenderField.ContentTypeEnum.Text:
                            // Text fields use their rendered text. TextReplaces runs here and
                            // again inside the escaping done by GetHtmlRenderText.
                            StringBuilder sbt = new StringBuilder(rf.GetRenderedText(ro));

                            //After using calculated field with '\n'.
                            TextReplaces(sbt);

                            sb.Append(GetHtmlRenderText(sbt.ToString(), ro));
                            image = true;
                            ok = true;
                            break;
                    }
                }

                // Any other object, or a field type not listed, is drawn into a bitmap from its
                // fragment on this page and exported as an image.
                if (!ok)
                {
                    Image img = null;
                    foreach (RenderFragment rft in ro.Fragments)
                    {
                        if (rft.PageIndex == PageIndex && InCurrentFragment(rft))
                        {
                            img = GetFragment(rft);
                            break;
                        }
                    }
                    if (img != null)
                    {
                        sb.Append(GetHtmlImage(img, ro.Style));
                        image = true;
                    }
                }
            }

            // The object's hyperlink wraps everything built so far, anchors included.
            if (ro.Hyperlink != null && ro.Hyperlink.LinkTarget != null)
            {
                string url = BuildLinkURL(ro.Hyperlink);
                if (url != null && url.Length > 0)
                {
                    string aname = _css.FindOrAddLinkStyle(ro.Style, ro.Hyperlink);
                    StringBuilder sb1 = new StringBuilder();
                    if (aname != null && aname.Length > 0)
                    {
                        sb1.Append(string.Format(" class=\"{0}\"", aname));
                    }

                    sb1.Append(string.Format(" href=\"{0}\"", HtmlEncode(url)));
                    PairTags(sb, "a", sb1.ToString());
                }
            }
            if (!Paginated)
            {
                if (block) sb.Append("<br />");
            }
            // When AddField accepts the markup, it becomes a separate field and nothing is
            // returned to the parent.
            if (image && Paginated && ro.X.IsAuto == false && ro.Y.IsAuto == false && AddField(ro, sb.ToString()))
                return string.Empty;
            return sb.ToString();
        }

        #endregion

        #endregion

        #region Handling

        private bool AddField(RenderObject ro, string textCode)
        {
            return AddField(ro.FirstFragment, ro, textCode);
        }

        /// <summary>
        /// Adds a positioned field built outside the first-pass flow. For the first fragment,
        /// explicit X and Y replace the fragment bounds; later fragments use their bounds. _left
        /// and _top are added in both cases, so _left 10 with a bounds left of 40 places the field
        /// at 50.
        /// </summary>
        private bool AddField(RenderFragment rf, RenderObject ro, string textCode)
        {
            {
                double l, t;
                bool fs = (rf == ro.FirstFragment);
                _bounds = rf.Bounds;
                if (fs)
                {
                    if (ro.X.IsAuto == false && ro.Y.IsAuto == false)
                    {
                        l = _left + GetDocumentUnitValue(ro.X, _bounds.Left);
                        t = _top + GetDocumentUnitValue(ro.Y, _bounds.Top);
                    }
                    else
                    {
                        l = _left + _bounds.Left;
                        t = _top + _bounds.Top;
                    }
                }
                else
                {
                    l = _left + _bounds.Left;
                    t = _top + _bounds.Top;
                }

                // The field is accepted only with both coordinates above zero and non-empty
                // markup; an object at a zero edge stays inline in its parent.
                if (l > 0 && t > 0 && textCode.Length > 0)
                {
                    HtmlStyle cs = _css.GetStyle(ro);
                    double w = fs ? GetDocumentUnitValue(ro.Width, _bounds.Width) : _bounds.Width;
                    double h = fs ? GetDocumentUnitValue(ro.Height, _bounds.Height) : _bounds.Height;

                    RectangleD bounds = new RectangleD(l, t, w, h);
                    // These fields have no fragment. When they have text and bounds, the second
                    // pass writes them after the fragment fields and raises their ZOrder by one.
                    HtmlField hf = new HtmlField(ro, bounds, PageIndex);

                    if (ro.Parent != null)
                        hf.Parent = _hfs.GetField(ro.Parent);

                    // Also makes the object's class the parent for classes created afterwards.
                    hf.Style = _curStyle = cs;
                    hf.ZOrder = ro.ZOrder;
                    hf.Text = textCode;
                    hf.Tag = "div";
                    _hfs.Add(hf);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs one export. It creates the style and field collections, reads the page settings,
        /// starts the outline buffer if needed and runs both passes of ExportRenderTree. The
        /// separate CSS file is written after all pages so it holds every class, and the frame
        /// files come last.
        /// </summary>
        private void DoExport()
        {
            _css = new HtmlStyles(this);
            _hfs = new HtmlFields(this);
            _wp = 0;

            _ps = _doc.PageLayout.PageSettings;
            if (_ps != null)
            {
                PageMargins();
            }

            //Creating the Outline String Builder
            if (_generateOutline)
            {
                // The outline buffer must exist before the second pass, where AddOutline writes
                // links into it.
                StartOutline();
            }

            PrepareStyles();

            //Outputting the document
            ExportRenderTree();

            //Creating the CSS file for external link
            if (_pagePerFile)
            {
                ExportCssTable();
            }

            //Frame File Generation
            if ((_generateOutline || _generatePageLinks) && _linksLocation >= LinksLocationsEnum.LeftFrame)
            {
                DoFrames();
                DoContentFrame();
            }
            // Closing the first-pass gate means FragmentExport does nothing until Reset runs
            // again.
            _startStage = false;
            PrepareStyles();
            // The style collection is dropped after use; each export builds its own.
            _css.Clear();
            _css = null;
        }

        /// <summary>
        /// Writes the pending head and body to disk. Page files are named by the page's PageNo, so
        /// PageNo 7 gives report_pg007.htm, and the first such file goes to the front of
        /// OutputFiles. With nothing pending it returns at once, so the call in InternalExport's
        /// finally block does nothing after a normal run.
        /// </summary>
        private void End()
        {
            if (_sh == null && _sb == null)
                return;

            FileStream fs;
            if (_pagePerFile)
            {
                int pn = PageIndex + 1;

                // When PageIndex is past the page count, the number falls back to PageIndex + 1.
                if (_doc != null && PageIndex < PageCount)
                    pn = _doc.Pages[PageIndex].PageNo;

                string filename = _exportFolder + _mainframename + pn.ToString("000") + _ext;

                fs = CreateFileStream(filename, _firstFile == null);
                if (_firstFile == null)
                    _firstFile = filename;
            }
            else
                fs = CreateFileStream(_exportFolder + _mainframename + _ext, true);

            // Head first, then body, so the head precedes the body in the file even though it was
            // built last.
            if (_sh != null)
            {
                _sh.WriteTo(fs);
                _sh.Close();
                _sh = null;
            }

            if (_sb != null)
            {
                _sb.WriteTo(fs);
                _sb.Close();
                _sb = null;
            }

            fs.Close();
            fs = null;
        }


        #endregion

        #region Prepare CSS Styles

        private void PrepareStyles()
        {
        }
        #endregion

        #region outline

        /// <summary>
        /// Walks the outline tree. For each node on the current page it writes an anchor into the
        /// page or a link into the outline buffer. The id joins the node's 1-based position among
        /// its siblings, the level and the page index, so the second top-level node on the first
        /// page gives prv2_1_0; both passes count the same way, so an anchor and its link share the
        /// id. Children are visited whatever page their parent is on.
        /// </summary>
        private void AddOutline(OutlineNodeCollection nodes, bool anchor, int level)
        {
            int num = 1;

            foreach (OutlineNode onode in nodes)
            {
                if (PageIndex == onode.Location.Page.Index)
                {
                    string id = string.Format("prv{0}_{1}_{2}", num, level, PageIndex);
                    if (anchor)
                        AddOutlineAnchor(onode, id);
                    else AddOutlineHref(onode, id);
                }
                if (onode.HasChildren)
                    AddOutline(onode.Children, anchor, level + 1);
                num++;
            }
        }

        /// <summary>
        /// Writes an empty named a element. The "oi" prefix matches the href built in
        /// AddOutlineHref.
        /// </summary>
        private void AddOutlineAnchor(OutlineNode oi, string id)
        {
            _sb.StartTag("a", false, false);
            _sb.WriteStr(" name=" + Quoted("oi" + id));
            _sb.EndStartTag(false);
            _sb.EndTag("a", true);
        }

        private void AddOutlineHref(OutlineNode node, string id)
        {
            int k;
            // Each level past the first adds two spaces of indent. Level 3 gives four &nbsp; and a
            // bullet.
            for (k = 2; k <= node.Level; k++)
                _so.WriteStr(@"&nbsp;&nbsp;");
            if (node.Level >= 2)
                _so.WriteStr(@"&bull;&nbsp;");
            _so.StartTag("a", false, false);
            // The target is "#oi" plus the id within the same file. Page-per-file mode prefixes
            // the page's file name, and frame layouts prefix the main file name and open the link
            // in main_frame.
            string mainframename = "#oi" + id;
            if (_pagePerFile)
                mainframename = _mainframename + _doc.Pages[PageIndex].PageNo.ToString("000") + _ext + mainframename;
            else if (_linksLocation > LinksLocationsEnum.TopPage)
                mainframename = _mainframename + _ext + mainframename;
            _so.WriteStr(" href=" + Quoted(mainframename));
            if (_linksLocation > LinksLocationsEnum.TopPage)
                _so.WriteStr(" target=\"main_frame\"");

            _so.EndStartTag(false);
            _so.WriteStr(HtmlEncode(node.Caption));
            _so.EndTag("a", false);
            _so.StartTag("br", true, true);
        }

        #endregion

        #region html&css 

        /// <summary>
        /// Builds the head after the body is finished: the title, then either a link to the
        /// separate CSS file in page-per-file mode or all classes so far embedded in a style
        /// element. The embedded rules are wrapped in an HTML comment.
        /// </summary>
        private void DoHtmlHeader()
        {
            _sh = new C1HtmlWriter();
            _sh.StartHtml();
            _sh.StartHead();
            _sh.StartTag("title", true, false);

            string title = "";
            if (_doc.DocumentInfo.Title == "")
            {
                // Without a document title, the main file name is used. "BeldaTor" is the
                // fallback when that is empty.
                title = string.IsNullOrEmpty(_mainframename) ? "BeldaTor" : _mainframename;
            }
            else
                title = _doc.DocumentInfo.Title;

            // Page titles get the 0-based page index appended, so the first page of "Report" is
            // titled Report0.
            if (_pagePerFile)
                title += PageIndex.ToString();

            _sh.WriteStr(HtmlEncode(title));
            _sh.EndTag("title", true);

            if (_pagePerFile)
            {
                _sh.StartTag("link", false, false);
                _sh.WriteStr(" rel=\"stylesheet\" href=" + Quoted(_cssfilename) + "type=" + Quoted("text/css"));
                _sh.EndStartTag(true);
            }
            else
            {
                _sh.StartTag("style type=\"text/css\"", true, false);
                _sh.WriteStr("<!--");
                _sh.WriteLine();
                _css.WriteStyleTag(_sh);
                _sh.WriteStr("-->");
                _sh.EndTag("style", true);
            }
            _sh.EndHead();
        }

        /// <summary>
        /// Writes every class collected during the export to the separate CSS file, which is
        /// appended to OutputFiles.
        /// </summary>
        private void ExportCssTable()
        {
            C1HtmlWriter cssw = new C1HtmlWriter();
            _css.WriteStyleTag(cssw);

            FileStream fs = CreateFileStream(_exportFolder + _cssfilename, false);
            cssw.WriteTo(fs);
            cssw.Close();
            cssw = null;
            fs.Close();
            fs = null;
        }

        #endregion

        private void StartOutline()
        {
            _so = new C1HtmlWriter();
        }

        #region End Tags

        /// <summary>
        /// Opens the body with the document's background colour. With page links at the top of the
        /// page, a link bar is written here; in single-file mode DrawLine writes the bars for later
        /// pages.
        /// </summary>
        private void StartBody()
        {
            _sb = new C1HtmlWriter();
            _sb.StartTag("body", false, false);
            _sb.WriteStr(BodyColor());
            _sb.EndStartTag(true);

            int endPage = _doc.Pages.Count;

            if (_generatePageLinks && _linksLocation == LinksLocationsEnum.TopPage)
                ExportHorzPageNumbers(_sb, 1, endPage);
        }

        private void EndBody()
        {
            _sb.EndTag("body", true);
            _sb.EndTag("html", false);
        }

        #endregion

        #region External Links

        /// <summary>
        /// Builds the navigation page for the frameset. It lists page links when they are enabled,
        /// vertical for left and right frames and horizontal for top and bottom, and otherwise the
        /// outline collected in _so. When both are enabled, only page links appear.
        /// </summary>
        private void DoContentFrame()
        {
            C1HtmlWriter leftw = new C1HtmlWriter();

            leftw.StartHtml();
            leftw.StartHead();
            leftw.StartTag("title", true, false);

            if (_doc.DocumentInfo.Title == "")
            {
                leftw.WriteStr("BeldaTor - contents");
            }
            else
                leftw.WriteStr(HtmlEncode(_doc.DocumentInfo.Title) + " - contents");
            leftw.EndTag("title", true);
            leftw.EndHead();

            leftw.StartTag("body", false, false);
            leftw.EndStartTag(true);
            leftw.StartTag("p", false, false);
            leftw.WriteStr(" style=" + Quoted("font-family:Arial;font-size:8pt"));
            leftw.EndStartTag(true);

            int endPage = _doc.Pages.Count;

            if (GeneratePageLinks)
            {
                if (_linksLocation == LinksLocationsEnum.LeftFrame || _linksLocation == LinksLocationsEnum.RightFrame)
                    ExportVertPageNumbers(leftw, 1, endPage);
                else
                    ExportHorzPageNumbers(leftw, 1, endPage);
            }
            else ExportOutline(leftw);

            leftw.EndTag("p", true);
            leftw.EndTag("body", true);
            leftw.EndHtml();

            // The navigation file is appended to OutputFiles after the page files.
            FileStream lfs = CreateFileStream(_exportFolder + _leftframename + _ext, false);
            leftw.WriteTo(lfs);
            leftw.Close();
            leftw = null;
            lfs.Close();
            lfs = null;
        }

        /// <summary>
        /// Moves the outline buffer into the writer. The flush must come first because WriteTo
        /// appends to the target's MemoryStream directly, and the buffer is closed, so this runs
        /// once per export.
        /// </summary>
        private void ExportOutline(C1HtmlWriter writer)
        {
            writer.Flush();
            _so.WriteTo(writer);
            _so.Close();
            _so = null;
        }

        /// <summary>
        /// Writes the frameset file. Left and top layouts list the navigation frame first; right
        /// and bottom layouts list the main frame first, so their 85% and 90% sizes go to the main
        /// content. In page-per-file mode the main frame opens the file of the document's lowest
        /// page number.
        /// </summary>
        private void DoFrames()
        {
            C1HtmlWriter frmw = new C1HtmlWriter();

            frmw.StartHtml();
            frmw.StartHead();
            frmw.StartTag("title", true, false);
            if (_doc.DocumentInfo.Title == "")
                frmw.WriteStr("BeldaTor");
            else
                frmw.WriteStr(HtmlEncode(_doc.DocumentInfo.Title));
            frmw.EndTag("title", true);
            frmw.EndHead();
            frmw.StartTag("frameset", false, false);
            switch (_linksLocation)
            {
                case LinksLocationsEnum.LeftFrame:
                    frmw.WriteStr(" cols=\"15%,*\" frameborder=\"YES\" border=\"1\" framespacing=\"0\" rows=\"*\"");
                    break;
                case LinksLocationsEnum.RightFrame:
                    frmw.WriteStr(" cols=\"85%,*\" frameborder=\"YES\" border=\"1\" framespacing=\"0\" rows=\"*\"");
                    break;
                case LinksLocationsEnum.TopFrame:
                    frmw.WriteStr(" cols=\"*\" frameborder=\"YES\" border=\"1\" framespacing=\"0\" rows=\"10%,*\"");
                    break;
                case LinksLocationsEnum.BottomFrame:
                    frmw.WriteStr(" cols=\"*\" frameborder=\"YES\" border=\"1\" framespacing=\"0\" rows=\"90%,*\"");
                    break;
            }

            int min_page = _doc != null ? _doc.Pages.MinPageNo : 1;

            string mainframename = (_pagePerFile) ? _mainframename + min_page.ToString("000") + _ext : _mainframename + _ext;

            frmw.EndStartTag(true);
            frmw.StartTag("frame", false, false);
            if (_linksLocation == LinksLocationsEnum.LeftFrame || _linksLocation == LinksLocationsEnum.TopFrame)
                frmw.WriteStr(" name=\"left_frame\" src=" + Quoted(_leftframename + _ext));
            else
                frmw.WriteStr(" name=\"main_frame\" src=" + Quoted(mainframename));
            frmw.EndStartTag(true);
            frmw.StartTag("frame", false, false);
            if (_linksLocation == LinksLocationsEnum.LeftFrame || _linksLocation == LinksLocationsEnum.TopFrame)
                frmw.WriteStr(" name=\"main_frame\" scrolling=\"AUTO\" src=" + Quoted(mainframename));
            else
                frmw.WriteStr(" name=\"left_frame\" scrolling=\"AUTO\" src=" + Quoted(_leftframename + _ext));
            frmw.EndStartTag(true);
            frmw.EndTag("frameset", true);
            frmw.EndHtml();
            // Inserted at the front of OutputFiles; since this runs after all pages, the frameset
            // ends up first.
            FileStream ffs = CreateFileStream(_exportFolder + _framefilename + _ext, true);
            frmw.WriteTo(ffs);
            frmw.Close();
            frmw = null;
            ffs.Close();
            ffs = null;
        }

        #endregion

        #region page pos

        /// <summary>
        /// Writes a page link only when that page is in the output range, so a page outside it gets
        /// neither link nor text. The target is the page's own file, a #page anchor in the same
        /// file, or the main file plus a #page anchor.
        /// </summary>
        private void PageNumHref(int number, string text, C1HtmlWriter writer)
        {
            if (Range.Contains(number))
            {
                writer.StartTag("a", false, false);
                if (_pagePerFile)
                    writer.WriteStr(" href=" + Quoted(_mainframename + number.ToString("000") + _ext));
                else
                    if (_linksLocation == LinksLocationsEnum.TopPage)
                    writer.WriteStr(" href=" + Quoted("#page" + number));
                else
                    writer.WriteStr(" href=" + Quoted(_mainframename + _ext + "#page" + number));
                if (_linksLocation > LinksLocationsEnum.TopPage)
                    writer.WriteStr(" target=\"main_frame\"");
                writer.EndStartTag(false);
                writer.WriteStr(text);
                writer.EndTag("a", false);
            }
        }

        /// <summary>
        /// Writes a centred page-link bar as wide as the paper. In TopPage mode it sits at the
        /// current page offset and is preceded by the page bookmark anchor, which clears
        /// _dopagehref. A user navigation bar, when set, replaces the number list.
        /// </summary>
        private void ExportHorzPageNumbers(C1HtmlWriter writer, int startPage, int endPage)
        {
            writer.StartTag("div", false, false);
            if (_linksLocation == LinksLocationsEnum.TopPage)
                writer.WriteStr(" style=" + Quoted("text-align:center; position:absolute; top:" + ToText(_hh * _scaling) + "px" + "; width:" + (_wp * _scaling) + "px"));
            else
                writer.WriteStr(" style=" + Quoted("text-align:center; width:" + (_wp * _scaling) + "px"));
            writer.EndStartTag(false);

            //After reaching the end of page - time to add the anchor.
            if (_linksLocation == LinksLocationsEnum.TopPage)
            {
                writer.StartTag("a", false, false);

                int pn = _doc != null ? _doc.Pages[PageIndex].PageNo : PageIndex + 1;

                writer.WriteStr(" name=" + Quoted(GetNewPageBookmark(pn, PageIndex)));
                writer.EndStartTag(false);
                writer.EndTag("a", true);
                _dopagehref = false;
            }

            if (_navBar.Length > 0 && _linksLocation == LinksLocationsEnum.TopPage)
            {
                writer.WriteStr(ExportHorzNavBar());
            }
            else
            {
                writer.WriteStr("Page: ");
                // Both ends are clamped to the range 1 to PageCount and the span is capped by
                // _maxhorzpages. <<< and >>> link to the pages just outside the listed ones, so
                // pages 1 to 20 with a cap of 5 list 1 to 6 and then >>> to page 7.
                int minpage = 1, maxpage = PageCount;
                if (startPage < minpage) startPage = minpage;
                if (startPage > maxpage) startPage = maxpage;
                if (endPage < minpage) endPage = minpage;
                if (endPage > maxpage) endPage = maxpage;
                if (_maxhorzpages > 0 && endPage - startPage > _maxhorzpages)
                    endPage = startPage + _maxhorzpages;
                if (startPage > minpage)
                {
                    PageNumHref(startPage - 1, "&lt;&lt;&lt;", writer);
                    writer.WriteStr(" ");
                }
                for (int i = startPage; i <= endPage; i++)
                {
                    PageNumHref(i, i.ToString(), writer);
                    writer.WriteStr(" ");
                }
                if (endPage < maxpage)
                {
                    ++endPage;
                    PageNumHref(endPage, "&gt;&gt;&gt;", writer);
                }
            }
            writer.EndTag("div", true);
        }

        /// <summary>
        /// Vertical list for side frames, one paragraph per page, with Previous... and More...
        /// links beyond the listed span; clamping and the cap work as in the horizontal bar.
        /// </summary>
        private void ExportVertPageNumbers(C1HtmlWriter writer, int startPage, int endPage)
        {
            writer.WriteStr("Pages:");
            writer.WriteLine();

            int minpage = 1, maxpage = PageCount;

            if (startPage < minpage) startPage = minpage;
            if (startPage > maxpage) startPage = maxpage;
            if (endPage < minpage) endPage = minpage;
            if (endPage > maxpage) endPage = maxpage;
            if (_maxhorzpages > 0 && endPage - startPage > _maxhorzpages)
                endPage = startPage + _maxhorzpages;
            if (startPage > minpage)
            {
                writer.StartTag("p", true, false);
                PageNumHref(startPage - 1, "Previous...", writer);
                writer.EndTag("p", true);
            }

            for (int i = startPage; i <= endPage; i++)
            {
                writer.StartTag("p", true, false);
                PageNumHref(i, "Page " + i, writer);
                writer.EndTag("p", true);
            }

            if (endPage < maxpage)
            {
                ++endPage;
                writer.StartTag("p", true, false);
                PageNumHref(endPage, "More...", writer);
                writer.EndTag("p", true);
            }
        }

        #region User-defined Page Navigation Bar

        /// <summary>
        /// Fills the user navigation bar. Each placeholder is replaced once, in the order first %s,
        /// second %s, first %d, second %d, third %s, fourth %s. Previous and next clamp to the
        /// ends: on page 1 of 5 previous is 1 and next is 2, and on page 5 next stays 5.
        /// </summary>
        private string ExportHorzNavBar()
        {
            if (_navBar.Length == 0 || _linksLocation != LinksLocationsEnum.TopPage) return "";

            int minpage = 1, maxpage = PageCount;
            int cpage = PageIndex + 1, npage = Math.Min(cpage + 1, maxpage), ppage = Math.Max(cpage - 1, minpage);
            string firsthref, prevhref, nexthref, lasthref;

            // Page-per-file targets are file names numbered by position (PageIndex + 1); in a
            // single file the targets are #page anchors with that number.
            if (_pagePerFile)
            {
                firsthref = " href=" + Quoted(_mainframename + minpage.ToString("000") + _ext);
                nexthref = " href=" + Quoted(_mainframename + npage.ToString("000") + _ext);
                prevhref = " href=" + Quoted(_mainframename + ppage.ToString("000") + _ext);
                lasthref = " href=" + Quoted(_mainframename + maxpage.ToString("000") + _ext);
            }
            else
            {
                firsthref = " href=" + Quoted("#page" + minpage);
                prevhref = " href=" + Quoted("#page" + ppage);
                nexthref = " href=" + Quoted("#page" + npage);
                lasthref = " href=" + Quoted("#page" + maxpage);
            }

            string nba = _navBar;

            int pos = nba.IndexOf("%s");
            if (pos >= 0) nba = nba.Substring(0, pos) + firsthref + nba.Substring(pos + 2);
            pos = nba.IndexOf("%s");
            if (pos >= 0) nba = nba.Substring(0, pos) + prevhref + nba.Substring(pos + 2);
            pos = nba.IndexOf("%d");
            if (pos >= 0) nba = nba.Substring(0, pos) + cpage.ToString() + nba.Substring(pos + 2);
            pos = nba.IndexOf("%d");
            if (pos >= 0) nba = nba.Substring(0, pos) + maxpage.ToString() + nba.Substring(pos + 2);
            pos = nba.IndexOf("%s");
            if (pos >= 0) nba = nba.Substring(0, pos) + nexthref + nba.Substring(pos + 2);
            pos = nba.IndexOf("%s");
            if (pos >= 0) nba = nba.Substring(0, pos) + lasthref + nba.Substring(pos + 2);

            return nba;
        }
        #endregion

        #region Page Separator Line

        /// <summary>
        /// Closes a page in single-file paginated output by advancing _hh one page step. With
        /// separators an hr is drawn at the new offset. Otherwise the offset is pulled back by half
        /// the summed margins, so a step of 1250 with margins of 40 and 40 moves it by 1210.
        /// </summary>
        private void DrawLine()
        {
            if (Paginated)
            {
                _hh += _bh;

                if (_pageSeparators)
                {
                    _sb.StartTag("hr", false, false);
                    _sb.WriteStr(" style=" + Quoted("position:absolute; top:" + ToText(_hh * _scaling) + "px"));
                    _sb.EndStartTag(true);
                }
                else _hh -= (_mt + _mb) / 2;

                int endPage = _doc.Pages.Count;

                // Writes the top-of-page link bar for the next page after this page's content;
                // nothing is written after the last page.
                if (PageIndex + 1 < endPage && _generatePageLinks && _linksLocation == LinksLocationsEnum.TopPage)
                    ExportHorzPageNumbers(_sb, 1, endPage);
            }
        }
        #endregion

        #endregion

        #region Complete Html File

        /// <summary>
        /// Finishes a file: body and html are closed first, then the head is built from the
        /// complete class set, and End writes head then body.
        /// </summary>
        private void CompleteHtmlFile()
        {
            EndBody();
            DoHtmlHeader();
            End();
        }

        #endregion

        #region RenderTree

        /// <summary>
        /// Runs both passes over the pages in output order, reversed when the range is inverted;
        /// flowing output ignores the range. Progress runs from 0 to 0.5 in the first pass and from
        /// 0.5 to 1 in the second: with 4 pages the reports are 0.125, 0.25, 0.375 and 0.5, then
        /// 0.625 up to 1.
        /// </summary>
        private void ExportRenderTree()
        {
            _hh = 0;
            _usedObjects.Clear();

            //Export document only if pages are not saving into separate files
            if (!_pagePerFile)
                StartBody();

            OutputRange range = Range;

            //Iterate through document pages

            int npages = Paginated ? Math.Min(PageCount, range.PageCount) : PageCount;

            int n = 0;
            for (int i = 0; i < PageCount; i++)
            {
                int pageIndex = Paginated && range.Inverted ? PageCount - i - 1 : i;
                if ((!Paginated || range.Contains(pageIndex + 1)))
                {
                    if (m_LongOperation != null)
                        m_LongOperation(this, new LongOperationEventArgs((++n) / (2.0 * npages), false));
                    C1Page page = (C1Page)_doc.Pages[pageIndex];
                    PageIndex = pageIndex;
                    _left = _top = 0;
                    //Drawing in the specific order: header, body and footer
                    ArrayList headerFragments = new ArrayList();
                    ArrayList bodyFragments = new ArrayList();
                    ArrayList footerFragments = new ArrayList();

                    // Fragments are sorted so header fragments are converted before body and
                    // footer whatever their order on the page; RenderEmpty fragments are skipped.
                    foreach (RenderFragment rf in page.Fragments)
                    {
                        RenderObject ro = rf.RenderObject;
                        if (ro is RenderEmpty)
                            continue;
                        if (ro == _doc.PageLayout.PageHeader || ro.OwnerInt is HeaderSection)
                            headerFragments.Add(rf);
                        else if (ro == _doc.PageLayout.PageFooter || ro.OwnerInt is FooterSection)
                            footerFragments.Add(rf);
                        else bodyFragments.Add(rf);
                    }

                    foreach (RenderFragment rf in headerFragments)
                        FragmentExport(rf);
                    foreach (RenderFragment rf in bodyFragments)
                        FragmentExport(rf);
                    foreach (RenderFragment rf in footerFragments)
                        FragmentExport(rf);
                }
            }

            // Second pass. For each page it reloads that page's settings, opens a body in
            // page-per-file mode, writes outline links and then the page's fields.
            n = 0;
            for (int p = 0; p < PageCount; p++)
            {
                int pageIndex = Paginated && range.Inverted ? PageCount - p - 1 : p;
                if (!Paginated || range.Contains(pageIndex + 1))
                {
                    if (m_LongOperation != null)
                        m_LongOperation(this, new LongOperationEventArgs(0.5 + (++n) / (2.0 * npages), false));

                    C1Page page = (C1Page)_doc.Pages[pageIndex];
                    _ps = page.PageSettings;
                    PageMargins();
                    // _prev is reset so no tag from the previous page is closed inside this one.
                    _prev = null;

                    if (_pagePerFile)
                        StartBody();

                    PageIndex = pageIndex;

                    if (_generateOutline && _doc.Outlines != null && _doc.Outlines.Count > 0)
                    {
                        AddOutline(_doc.Outlines, false, 1);
                    }

                    _dopagehref = true;
                    // Fields without a fragment, created by AddField, are held back and written
                    // after the page's fragment fields, with ZOrder raised by one.
                    List<HtmlField> Rft = new List<HtmlField>();

                    foreach (HtmlField hf in _hfs)
                    {
                        if (hf.PageIndex == pageIndex)
                        {
                            if (hf.Fragment == null)
                                Rft.Add(hf);
                            else FieldExport(hf);
                        }
                    }
                    foreach (HtmlField hf in Rft)
                    {
                        RectangleF rc = GetBoundsRect(hf);
                        if (hf.Text.Length > 0 && !rc.IsEmpty)
                        {
                            hf.ZOrder = hf.ZOrder < int.MaxValue ? (1 + hf.ZOrder) : hf.ZOrder;
                            FieldExport(hf);
                        }
                    }

                    // Closes every tag still open from the last field of the page.
                    while (_prev != null)
                    {
                        _sb.EndTag(_prev.Tag, true);
                        _prev = _prev.Parent;
                    }

                    if (_pagePerFile)
                        CompleteHtmlFile();
                    else DrawLine();
                }
            }

            if (!_pagePerFile)
                CompleteHtmlFile();
        }
        #endregion

        /// <summary>
        /// In page-per-file mode an anchor link must point into the file of the page that holds the
        /// anchor: main name, page number, extension and then the target's URL, as in
        /// report_pg004.htm followed by that URL. An anchor with no known page keeps its plain URL,
        /// and other links are built by the base class.
        /// </summary>
        internal override string BuildLinkURL(C1Hyperlink hlink)
        {
            if (hlink.LinkTarget is C1LinkTargetAnchor && _pagePerFile)
            {
                C1Page page = FindAnchorPage(((C1LinkTargetAnchor)hlink.LinkTarget).AnchorName);
                if (page != null)
                {
                    // The format places index 3, the extension, before index 2, the URL.
                    return string.Format("{0}{1}{3}{2}",
                        _mainframename, page.PageNo.ToString("000"), ((C1LinkTargetAnchor)hlink.LinkTarget).URL, _ext);
                }
                return hlink.LinkTarget.URL;
            }
            return base.BuildLinkURL(hlink);
        }

        #region RenderObject

        /// <summary>
        /// Resolves an anchor name to its page, or null when the anchor is unknown or its page
        /// index is out of range.
        /// </summary>
        private C1Page FindAnchorPage(string anchorName)
        {
            C1AnchorInfo a = _doc.FindAnchor(anchorName);
            if (a != null && a.PageIndex >= 0 && a.PageIndex < _doc.Pages.Count)
                return _doc.Pages[a.PageIndex];
            return null;
        }

        /// <summary>
        /// First-pass conversion of one page fragment into an HtmlField. The field's class comes
        /// from its object, with the parent class taken from the field of the parent object, so
        /// parents must be converted earlier. Its text is the object's markup for this fragment;
        /// tiled images keep the marker text "tile" and get their picture through the class
        /// background.
        /// </summary>
        private void FragmentExport(RenderFragment rf)
        {
            _curlev = rf.Level;

            RenderObject obj = rf.RenderObject;
            if (obj is RenderEmpty)
                return;

            if (_startStage)
            {
                if (!Paginated && _usedObjects.ContainsKey(obj))
                    //for joins, headers and footers which can have multiple occurrences
                    return;

                HtmlStyle cs = _css.GetStyle(obj);
                HtmlField hf = new HtmlField(rf);

                if (obj.Parent != null)
                    hf.Parent = _hfs.GetField(obj.Parent);
                hf.Style = _curStyle = cs;
                hf.ZOrder = obj.ZOrder;
                hf.Tag = "div";
                // Only flowing output records objects, since in paginated output each page
                // fragment becomes its own field.
                if (!Paginated)
                    _usedObjects.Add(obj, hf);

                // Sets the fragment that InCurrentFragment matches while the markup is built, and
                // restarts the offsets at 0 for each fragment.
                _currentFragment = rf;

                _left = _top = 0;
                _bounds = rf.Bounds;
                if (obj is RenderImage)
                {
                    Style style = obj.Style;

                    if (style.ImageAlign.TileHorz || style.ImageAlign.TileVert)
                    {
                        hf.Text = "tile";
                    }
                    else hf.Text = GetHtmlRenderImage((RenderImage)obj, GetContentRect(hf));
                }
                else hf.Text = GetHtmlRenderObject(obj);

                // Known content types are kept only when they produced markup, and text-based ones
                // get ZOrder raised by two. Other objects are kept once per object even without
                // markup, because FieldExport then draws them as bitmaps.
                if (!Paginated || obj is RenderArea || obj is RenderImage || obj is RenderRichText || obj is RenderParagraph ||
                    obj is RenderField || obj is RenderText || obj is RenderTable)
                {
                    if (hf.Text.Length > 0)
                    {
                        if (hf.Object != null && hf.Object is RenderTextBase)
                            hf.ZOrder = obj.ZOrder < int.MaxValue ? (2 + obj.ZOrder) : obj.ZOrder;
                        _hfs.Add(hf);
                    }
                }
                else
                {
                    bool found = false;
                    foreach (HtmlField fs in _hfs)
                    {
                        if (fs.Object == hf.Object)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        _hfs.Add(hf);
                }
                _currentFragment = null;
            }
        }

        /// <summary>
        /// Fragment of the object on the current page and beneath the current fragment, or the
        /// object's first fragment when none matches.
        /// </summary>
        private RenderFragment GetRenderFragment(RenderObject ro)
        {
            foreach (RenderFragment rft in ro.Fragments)
                if (rft.PageIndex == PageIndex && InCurrentFragment(rft))
                    return rft;
            return ro.FirstFragment;
        }

        /// <summary>
        /// True when rf is the current fragment or lies beneath it in the fragment tree; always
        /// true in flowing output or when no fragment is being converted.
        /// </summary>
        private bool InCurrentFragment(RenderFragment rf)
        {
            if (!Paginated || _currentFragment == null)
                return true;
            RenderFragment rft = rf;
            while (rft != null)
            {
                if (_currentFragment == rft)
                    return true;
                rft = rft.Parent;
            }
            return false;
        }

        /// <summary>
        /// Writes one field as an opening tag plus content and leaves the tag open, so later,
        /// deeper fields nest inside it. First, open tags are closed from _prev upward while their
        /// level is at least the new field's level; the loop also stops at a field that has no
        /// parent or whose parent has none.
        /// </summary>
        private void FieldExport(HtmlField hf)
        {
            if (hf == null)
                return;
            if (_prev != null)
                while (_prev.Level >= hf.Level)
                {
                    if (!_prev.IsEmpty)
                        _sb.EndTag(_prev.Tag, true);
                    _prev = _prev.Parent;
                    if (_prev == null || _prev.Parent == null)
                        break;
                }

            if (hf.Tag.Length > 0)
            {
                _sb.StartTag(hf.Tag, false, false);
                // Each written tag gets the next id in the series v0, v1, ... for this exporter.
                _sb.WriteStr(" id=" + Quoted("v" + _objCount.ToString()));
                _objCount++;

                bool absolute = false;
                if (hf.Object is RenderObject)
                {
                    RenderObject obj = ((RenderObject)hf.Object);
                    // Roots, the page parts, fields with a z-order and fields from AddField are
                    // placed from the page origin; other fields are placed relative to their
                    // parent field.
                    absolute = obj.Parent == null || obj.Name == "Page" || 
                        obj.Name == "pageHeader" || obj.Name == "pageFooter" || hf.ZOrder != 0  || hf.Fragment == null;
                }
                _sb.WriteStr(Coords(hf, absolute));
                
                if (hf.Parent != null)
                {
                    // The class is written when the parent is top-level or the class names differ;
                    // a child with its parent's class writes none.
                    bool syp = hf.Parent.Parent == null;
                    if (syp || hf.Style.Name.CompareTo(hf.Parent.Style.Name) != 0)
                        _sb.WriteStr(hf.Style.GetStyleClass());
                }
                else if (hf.Style != null)
                    _sb.WriteStr(hf.Style.GetStyleClass());
                
                _sb.EndStartTag((hf.Tag == "p") ? false : true);
                // The first field written on a page carries the page bookmark anchor, inside a 1px
                // absolute div in paginated output and bare otherwise.
                if (_dopagehref)
                {
                    C1PrintDocument doc = Utils.AsC1PrintDocument(Document);
                    int pn = doc != null ? doc.Pages[PageIndex].PageNo : PageIndex + 1;
                    if (Paginated)
                    {
                        _sb.StartTag("div", false, false);
                        _sb.WriteStr(" style=\"position:absolute;left:0px;top:0px;width:1px;height:1px;\"");
                        _sb.EndStartTag(false);

                        _sb.StartTag("a", false, false);

                        _sb.WriteStr(" name=" + Quoted(GetNewPageBookmark(pn, PageIndex)));
                        _sb.EndStartTag(false);
                        _sb.EndTag("a", false);

                        _sb.EndTag("div", true);
                    }
                    else
                    {
                        _sb.StartTag("a", false, false);
                        _sb.WriteStr(" name=" + Quoted(GetNewPageBookmark(pn, PageIndex)));
                        _sb.EndStartTag(false);
                        _sb.EndTag("a", false);
                    }

                    _dopagehref = false;
                }
                if (_generateOutline && _doc.Outlines != null && _doc.Outlines.Count > 0)
                {
                    AddOutline(_doc.Outlines, true, 1);
                }
            }

            if (hf.Object is RenderObject)
            {
                RenderObject obj = (RenderObject)hf.Object;

                C1Hyperlink hlink = obj.Hyperlink;

                if (hlink != null)
                    _sb.StartTag(string.Format("a href=\"{0}\"", HtmlEncode(BuildLinkURL(hlink))), true, true);

                C1AnchorCollection hanchors = obj.Anchors;


                foreach (C1Anchor h in hanchors)
                    _sb.StartTag(string.Format("a name=\"{0}\"", HtmlEncode(h.Name)), true, true);

                // Images write their img markup as it is.
                if (obj is RenderImage && hf.Text != "tile")
                {
                    _sb.WriteStr(hf.Text);
                }
                else if (hf.Text.Length > 0 && hf.Tag == "div")
                {
                    string s = hf.Text;
                    // A text that is a single span with the field's own class is rewritten as a
                    // div with that class: <span class="d4">x</span> gives <div
                    // class="d4">x</div>. Index 13 is just after the opening quote of the class
                    // attribute and i - 14 stops before its closing quote; the second IndexOf
                    // rejects nested spans.
                    if (s.StartsWith("<span") && s.EndsWith("span>"))
                    {
                        int i = s.IndexOf('>');
                        string styleName = s.Substring(13, i - 14);
                        if (styleName == hf.Style.Name && s.IndexOf("<span", 5) == -1)
                            s = "<div" + s.Substring(5, s.Length - 10) + "div>";
                    }
                    _sb.WriteStr(s);
                }
                else
                {
                    // Fields without usable markup are drawn into a bitmap of their bounds and
                    // written as an image.
                    Image img = DrawField(hf);
                    if (img != null)
                        _sb.WriteStr(GetHtmlImage(img, obj.Style));
                }

                //Anchors Ending
                foreach (object hanchor in hanchors)
                {
                    // Closes the anchors opened above, one end tag each, before the link's own end
                    // tag.
                    C1Anchor h = (C1Anchor)hanchor;
                    _sb.EndTag("a", true);
                }

                if (hlink != null)
                    _sb.EndTag("a", true);
            }
            else if (hf.Text.Length > 0)
                _sb.WriteStr(hf.Text);

            _prev = hf;
        }
        #endregion

        /// <summary>
        /// Returns true if the object can be exported as HTML markup rather than as an image.
        /// </summary>
        internal static bool HtmlCompotible(RenderObject ro)
        {
            // Marks the objects that the exporter turns into markup; GetFragment leaves these
            // children out of an area's bitmap. RenderText counts only when it has text.
            return ro is RenderImage || ro is RenderParagraph || ro is RenderRichText || ro is RenderTable ||
                (ro is RenderText && ((RenderText)ro).TextLength > 0);
        }

        #region Images

        private Image GetBackground(RenderFragment rf)
        {
            return GetBackground(rf, rf.RenderObject, rf.Bounds);
        }

        private Image GetBackground(RenderFragment rf, RectangleD r)
        {
            return GetBackground(rf, rf.RenderObject, r);
        }

        /// <summary>
        /// Paints an object's background into a bitmap one pixel larger than its converted size in
        /// each direction. It returns null for a white or fully transparent back colour when there
        /// is no background image. A tiled image fills the bitmap with a texture, an untiled one is
        /// stretched over it, and otherwise the colour fills it.
        /// </summary>
        private Image GetBackground(RenderFragment rf, RenderObject ro, RectangleD rcd)
        {
            if (ro == null || rf == null || rcd.IsEmpty)
                return null;

            Style style = ro.Style;

            Color c = style.BackColor;
            if (c == Color.White || c.A == 0)
                if (style.BackgroundImage == null)
                    return null;

            int w = 1 + (int)Math.Round(GetUnitValue(rcd.Width));
            int h = 1 + (int)Math.Round(GetUnitValue(rcd.Height));

            C1PrintDocument doc = Utils.AsC1PrintDocument(Document);

            Bitmap b = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(b))
            {
                Rectangle rc = new Rectangle(0, 0, b.Width, b.Height);

                if (style.BackgroundImage != null)
                {
                    if (style.BackgroundImageAlign != null &&
                        (style.BackgroundImageAlign.TileHorz || style.BackgroundImageAlign.TileVert))
                    {
                        System.Drawing.Drawing2D.WrapMode wm =
                            System.Drawing.Drawing2D.WrapMode.Clamp;

                        if (style.BackgroundImageAlign.TileHorz && style.BackgroundImageAlign.TileVert)
                            wm = System.Drawing.Drawing2D.WrapMode.Tile;
                        else if (style.BackgroundImageAlign.TileHorz)
                            wm = System.Drawing.Drawing2D.WrapMode.TileFlipX;
                        else if (style.BackgroundImageAlign.TileVert)
                            wm = System.Drawing.Drawing2D.WrapMode.TileFlipY;

                        TextureBrush tb = new TextureBrush(style.BackgroundImage, wm, rc);
                        g.FillRectangle(tb, rc);
                    }
                    else g.DrawImage(style.BackgroundImage, rc, 0, 0, style.BackgroundImage.Width,
                        style.BackgroundImage.Height, GraphicsUnit.Pixel);
                }
                else if (!GraphicsUtils.IsColorEmpty(c))
                {
                    SolidBrush sb = new SolidBrush(Utils.FromWpfColor(c));
                    g.FillRectangle(sb, rc);
                }
                else
                {
                    Color bc = c;
                    if (bc.IsEmpty) 
                        bc = Color.White; 
                    SolidBrush sb = new SolidBrush(bc);
                    g.FillRectangle(sb, rc);
                }
            }

            return b;
        }

        /// <summary>
        /// Draws a fragment into rectangle r. For a print document the rectangle is converted from
        /// document units to device pixels at the graphics resolution; otherwise its values are cut
        /// to integers.
        /// </summary>
        private void DrawFragment(Graphics g, RenderFragment rf, RectangleD r)
        {
            C1PrintDocument doc = Utils.AsC1PrintDocument(Document);
            Rectangle rc;

            if (doc != null)
                rc = doc.FromRU(r, g.DpiX, g.DpiY, false);
            else
                rc = new Rectangle((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height);

            rf.Draw(g, rc, Rectangle.Empty, true, true);
        }

        private Image GetFragment(RenderFragment rf)
        {
            return GetFragment(rf, rf.RenderObject, rf.Bounds);
        }

        private Image GetFragment(RenderFragment rf, RectangleD r)
        {
            return GetFragment(rf, rf.RenderObject, r);
        }

        /// <summary>
        /// Renders an object's fragment to a bitmap one pixel larger than its size. The background
        /// comes first: a background image, the back colour, or else the document colour or white.
        /// Then it draws either the non-markup children of a block area on this page or the
        /// fragment itself at the origin, and returns null when IsEmptyBitmap judges the result
        /// empty, so blank objects produce no image file.
        /// </summary>
        private Image GetFragment(RenderFragment rf, RenderObject ro, RectangleD rcd)
        {
            if (ro == null || rf == null || rcd.IsEmpty)
                return null;

            Style style = ro.Style;

            int w = 1 + (int)Math.Round(GetUnitValue(rcd.Width));
            int h = 1 + (int)Math.Round(GetUnitValue(rcd.Height));

            C1PrintDocument doc = Utils.AsC1PrintDocument(Document);

            Bitmap b = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(b))
            {
                Rectangle rc = new Rectangle(0, 0, b.Width, b.Height);

                if (style.BackgroundImage != null)
                {
                    if (style.BackgroundImageAlign != null &&
                        (style.BackgroundImageAlign.TileHorz || style.BackgroundImageAlign.TileVert))
                    {
                        System.Drawing.Drawing2D.WrapMode wm =
                            System.Drawing.Drawing2D.WrapMode.Clamp;

                        if (style.BackgroundImageAlign.TileHorz && style.BackgroundImageAlign.TileVert)
                            wm = System.Drawing.Drawing2D.WrapMode.Tile;
                        else if (style.BackgroundImageAlign.TileHorz)
                            wm = System.Drawing.Drawing2D.WrapMode.TileFlipX;
                        else if (style.BackgroundImageAlign.TileVert)
                            wm = System.Drawing.Drawing2D.WrapMode.TileFlipY;

                        TextureBrush tb = new TextureBrush(style.BackgroundImage, wm, rc);
                        g.FillRectangle(tb, rc);
                    }
                    else g.DrawImage(style.BackgroundImage, rc, 0, 0, style.BackgroundImage.Width,
                        style.BackgroundImage.Height, GraphicsUnit.Pixel);
                }
                else if (!style.BackColor.IsEmpty && style.BackColor != Color.Transparent)
                {
                    SolidBrush sb = new SolidBrush(Utils.FromWpfColor(style.BackColor));
                    g.FillRectangle(sb, rc);
                }
                else
                {
                    Color bc = doc.Style.BackColor;
                    if (bc.IsEmpty) 
                        bc = Color.White;
                    SolidBrush sb = new SolidBrush(bc);
                    g.FillRectangle(sb, rc);
                }


                // Areas not stacked inline draw only the children that HtmlCompotible rejects,
                // because the others already appear as markup.
                if (ro is RenderArea && ro.Stacking != StackingRulesEnum.InlineLeftToRight)
                {
                    foreach (RenderObject child in ((RenderArea)ro).Children)
                    {
                        if (!HtmlCompotible(child))
                        {
                            foreach (RenderFragment rft in child.Fragments)
                            {
                                if (rft.PageIndex == PageIndex)
                                    DrawFragment(g, rft, rft.Bounds);
                            }
                        }
                    }
                }
                else
                {
                    DrawFragment(g, rf, new RectangleD(0, 0, rcd.Width, rcd.Height));
                }

                if (ComplexExporter.IsEmptyBitmap(b, rc))
                    return null;
                return b;
            }
        }

        private Image DrawField(HtmlField hf)
        {
            return GetFragment(hf.Fragment, hf.Object as RenderObject, hf.Bounds);
        }
        #endregion

        /// <summary>
        /// Run attributes compared by RtfToHtml: equal when colour and font are equal.
        /// </summary>
        internal class TextAttributes
        {
            public Color TextColor;
            public Font TextFont;
            public bool Equals(TextAttributes ta)
            {
                bool equal = false;
                equal = ta.TextColor.Equals(TextColor);
                if (equal)
                    equal = ta.TextFont.Equals(TextFont);
                return equal;
            }
        }

        /// <summary>
        /// Paragraph attributes read from the RichTextBox selection; equal when all six values
        /// match.
        /// </summary>
        internal class ParaAttributes
        {
            public HorizontalAlignment Alignment;
            public int FirstIndent;
            public int LeftIndent;
            public int RightIndent;
            public int BulletIndent;
            public bool Bullet;
            public bool Equals(ParaAttributes pa)
            {
                bool equal = false;
                equal = pa.Alignment.Equals(Alignment);
                if (equal) equal = pa.Bullet.Equals(Bullet);
                if (equal) equal = pa.BulletIndent.Equals(BulletIndent);
                if (equal) equal = pa.FirstIndent.Equals(FirstIndent);
                if (equal) equal = pa.LeftIndent.Equals(LeftIndent);
                if (equal) equal = pa.RightIndent.Equals(RightIndent);
                return equal;
            }
        }

        /// <summary>
        /// Converts RTF into div and span markup. It loads the RTF into a RichTextBox and reads the
        /// formatting one character at a time through the selection. Classes come from the owner's
        /// style collection, with _curStyle as parent, so DoExport must have created that
        /// collection.
        /// </summary>
        internal class RtfToHtml : IDisposable
        {
            private int _start;
            private int _length;

            private StringBuilder _html;
            private RichTextBox _rtfBox;
            private TextAttributes _curTA;
            private ParaAttributes _curPA;

            private HtmlExporter _owner;

            public RtfToHtml(HtmlExporter owner) : this(owner, 0, -1) { }

            public RtfToHtml(HtmlExporter owner, int start, int length)
            {
                _owner = owner;
                _start = start;
                _length = length;
                _html = new StringBuilder();
                _rtfBox = new RichTextBox();
                _curTA = new TextAttributes();
                _curPA = new ParaAttributes();
            }

            #region IDisposable Members

            public void Dispose()
            {
                _rtfBox.Dispose();
            }

            #endregion

            public string Rtf
            {
                get { return _rtfBox.Rtf; }
                set { _rtfBox.Rtf = value; }
            }

            public string HtmlBody
            {
                // With no output the body is an empty div, so callers always receive markup.
                get { return (_html.Length > 0) ? _html.ToString() : "<div />\r\n"; }
            }

            public bool Execute()
            {
                ScanText();
                return true;
            }

            /// <summary>
            /// Walks the characters from _start. endPos is the requested length, or the whole text
            /// for -1, and max clamps start plus length to the text: start 10 with length 5 in a
            /// 12-character text stops at 12. A length of 0 or a start past the end produces
            /// nothing.
            /// </summary>
            private void ScanText()
            {
                int pos = _start, endPos = (_length == -1) ? _rtfBox.TextLength : _length;

                if (endPos == 0 || pos > _rtfBox.TextLength)
                    return;

                int max = Math.Min(_start + endPos, _rtfBox.TextLength);

                _rtfBox.Select(pos, 1);
                OpenParaTag();
                OpenTextTag();
                // The first character of each paragraph opens the paragraph and its run with its
                // own formatting.
                string str = _rtfBox.SelectedText;
                pos++;
                for (; pos < max; pos++)
                {
                    // At a line end the current run and paragraph close. Each further consecutive
                    // line end adds "\r\n", which ReplaceSpecial turns into <br />, and the next
                    // paragraph opens at the first character after them.
                    if (EndOfLine(ref pos))
                    {
                        WriteText(str);
                        CloseTextTag();
                        CloseParaTag();
                        while (pos < max)
                        {
                            if (EndOfLine(ref pos))
                            {
                                WriteText("\r\n");
                            }
                            else break;
                        }

                        if (pos >= max)
                            return;

                        _rtfBox.Select(pos, 1);
                        OpenParaTag();
                        OpenTextTag();
                        str = _rtfBox.SelectedText;
                        pos++;
                    }

                    _rtfBox.Select(pos, 1);
                    // A formatting change writes the pending run, closes its span and opens one
                    // for the new character; an empty pending run does not split.
                    if (TextAttrsChanged() && str.Length > 0)
                    {
                        WriteText(str);
                        CloseTextTag();
                        OpenTextTag();
                        str = "";
                    }
                    str += _rtfBox.SelectedText;
                }
                WriteText(str);
                CloseTextTag();
                CloseParaTag();
            }

            /// <summary>
            /// Detects \n or \r\n at charpos and moves charpos past it.
            /// </summary>
            private bool EndOfLine(ref int charpos)
            {
                bool end = (_rtfBox.Text[charpos] == '\n');
                if (end)
                {
                    charpos++;
                }
                else if (charpos < _rtfBox.TextLength - 1)
                {
                    end = (_rtfBox.Text[charpos] == '\r' && _rtfBox.Text[charpos + 1] == '\n');
                    if (end)
                        charpos += 2;
                }
                return end;
            }

            /// <summary>
            /// Opens a div whose class holds the paragraph's alignment and indents; the hanging
            /// indent is stored as FirstIndent.
            /// </summary>
            private void OpenParaTag()
            {
                _curPA.Alignment = _rtfBox.SelectionAlignment;
                _curPA.Bullet = _rtfBox.SelectionBullet;
                _curPA.BulletIndent = _rtfBox.BulletIndent;
                _curPA.FirstIndent = _rtfBox.SelectionHangingIndent;
                _curPA.LeftIndent = _rtfBox.SelectionIndent;
                _curPA.RightIndent = _rtfBox.SelectionRightIndent;
                _html.Append("<div ").Append(_owner._css.GetStyle(_curPA).GetStyleClass()).Append('>');
            }

            private void CloseParaTag()
            {
                _html.Append("</div>\r\n");
            }

            /// <summary>
            /// Opens a span for the selection's font and colour; TextAttrsChanged compares against
            /// these stored values.
            /// </summary>
            private void OpenTextTag()
            {
                _curTA.TextFont = _rtfBox.SelectionFont;
                _curTA.TextColor = _rtfBox.SelectionColor;
                _html.Append("<span ").Append(_owner._css.GetStyle(_curTA).GetStyleClass()).Append('>');
            }

            private void CloseTextTag()
            {
                _html.Append("</span>");
            }

            private void WriteText(string text)
            {
                _html.Append(_owner.ReplaceSpecial(text));
            }

            private bool TextAttrsChanged()
            {
                bool equal = false;
                equal = _curTA.TextColor.Equals(_rtfBox.SelectionColor);
                if (equal)
                    equal = _curTA.TextFont.Equals(_rtfBox.SelectionFont);
                return !(equal);
            }
        }

        /// <summary>
        /// Unit of output for the second pass: an object, its bounds, its class, its markup and the
        /// tag that wraps it. Fields from a fragment carry the fragment, its padding and its level.
        /// Fields from AddField have no fragment, zero padding and level 0.
        /// </summary>
        internal class HtmlField
        {
            private RenderFragment _rf;
            private RectangleD _bounds;
            private OffsetsD _padding;
            private HtmlField _parent;
            private HtmlStyle _style;
            private int _pageIndex;
            private string _text;
            private string _tag;
            private object _obj;
            private int _zOrder;
            private int _level;

            public HtmlField(RenderFragment rf)
            {
                _rf = rf;
                _obj = rf.RenderObject;
                _padding = rf.Padding;
                _bounds = rf.Bounds;
                _pageIndex = rf.PageIndex;
                _zOrder = rf.RenderObject.ZOrder;
                _level = rf.Level;
            }

            public HtmlField(object obj, RectangleD bounds, int pageIndex) : this(obj, bounds, new OffsetsD(0,0,0,0), pageIndex) { }

            public HtmlField(object obj, RectangleD bounds, OffsetsD padding, int pageIndex)
            {
                _obj = obj;
                _padding = padding;
                _bounds = bounds;
                _pageIndex = pageIndex;
            }

            public HtmlField Parent
            {
                get { return _parent; }
                set { _parent = value; }
            }

            public HtmlStyle Style
            {
                get { return _style; }
                set { _style = value; }
            }

            public string Tag
            {
                get { return _tag != null ? _tag : ""; }
                set { _tag = value; }
            }

            public string Text
            {
                get { return (_text != null ? _text : ""); }
                set { _text = value; }
            }

            public RenderFragment Fragment
            {
                get { return _rf; }
            }

            public object Object
            {
                get { return _obj; }
            }

            public int PageIndex
            {
                get { return _pageIndex; }
            }

            public RectangleD Bounds
            {
                get { return _bounds; }
            }

            public OffsetsD Padding
            {
                get { return _padding; }
            }

            public int Level
            {
                get { return _level; }
                set { _level = value; }
            }

            public int ZOrder
            {
                get { return _zOrder; }
                set { _zOrder = value; }
            }

            /// <summary>
            /// True for a field without text whose class is body or writes no CSS; FieldExport
            /// skips the closing tag of such fields while unwinding.
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    if (_text != null && _text.Length > 0)
                        return false;
                    if (_style == null)
                        return false;
                    if (_style.Name == "body")
                        return true;
                    if (_style.GetStyleClass().Length == 0)
                        return true;
                    return false;
                }
            }

            /// <summary>
            /// Moves the bounds by x and y and keeps the size.
            /// </summary>
            public void SetOffset(double x, double y)
            {
                _bounds = new RectangleD(x + _bounds.X, y + _bounds.Y, _bounds.Width, _bounds.Height);
            }
        }

        /// <summary>
        /// Typed list of fields. Each hook accepts only values whose type is exactly HtmlField.
        /// </summary>
        internal class HtmlFields : CollectionBase
        {
            private HtmlExporter _owner;

            public HtmlFields(HtmlExporter owner)
            {
                _owner = owner;
            }

            public HtmlField this[int index]
            {
                get { return (HtmlField)List[index]; }
                set { List[index] = value; }
            }

            public int Add(HtmlField value)
            {
                return List.Add(value);
            }

            public int IndexOf(HtmlField value)
            {
                return List.IndexOf(value);
            }

            public void Insert(int index, HtmlField value)
            {
                List.Insert(index, value);
            }

            public void Remove(HtmlField value)
            {
                List.Remove(value);
            }

            public bool Contains(HtmlField value)
            {
                return List.Contains(value);
            }

            protected override void OnInsert(int index, Object value)
            {
                if (value.GetType() != typeof(HtmlField))
                    throw new ArgumentException(
                        "Value must be of type HtmlField.", "value");
            }

            protected override void OnRemove(int index, Object value)
            {
                if (value.GetType() != typeof(HtmlField))
                    throw new ArgumentException(
                        "Value must be of type HtmlField.", "value");
            }

            protected override void OnSet(int index, Object oldValue, Object newValue)
            {
                if (oldValue.GetType() != typeof(HtmlField) ||
                    newValue.GetType() != typeof(HtmlField))
                    throw new ArgumentException(
                        "Values must be of type HtmlField.");
            }

            protected override void OnValidate(Object value)
            {
                if (value.GetType() != typeof(HtmlField))
                    throw new ArgumentException(
                        "Value must be of type HtmlField.", "value");
            }

            /// <summary>
            /// Linear search for the first field whose object is ro; returns -1 when none matches.
            /// </summary>
            public int GetFieldIndex(RenderObject ro)
            {
                for (int i = 0; i < Count; i++)
                {
                    HtmlField hf = this[i];
                    if (hf.Object == ro)
                        return i;
                }
                return -1;
            }

            public HtmlField GetField(RenderObject ro)
            {
                int index = GetFieldIndex(ro);
                if (index >= 0)
                    return this[index];
                return null;
            }
        }

        /// <summary>
        /// One CSS class under construction. It stores short attribute names such as fontColor or
        /// blWidth, which GetStyleStr turns into CSS. The first LoadStyle clears it and copies the
        /// parent's attributes, and later loads layer on top.
        /// </summary>
        internal class HtmlStyle
        {
            private NameValueCollection _attrs;

            //Check Borders
            private bool _topBorder; //false if border defined
            private bool _leftBorder; //false if border defined

            /// <summary>
            /// True until the first LoadStyle runs; after that, attributes are neither cleared nor
            /// inherited.
            /// </summary>
            private bool _firstClear;
            private bool _tableCell;
            private HtmlExporter _owner;
            private string _name;

            private object _tag;

            private HtmlStyle _parent;

            public string Name
            {
                get { return _name; }
            }

            public bool IsTopBorder
            {
                get { return _topBorder; }
                set { _topBorder = value; }
            }

            public bool IsLeftBorder
            {
                get { return _leftBorder; }
                set { _leftBorder = value; }
            }

            public bool IsTableCell
            {
                get { return _tableCell; }
                set { _tableCell = value; }
            }

            // Property Check
            public bool IsBorderOrBackground
            {
                // True when any side has a border style other than none with a width other than
                // "0", or when a background colour or image is set.
                get
                {
                    if (!_attrs["blStyle"].Equals("none") && !_attrs["blWidth"].Equals("0"))
                        return true;
                    if (!_attrs["brStyle"].Equals("none") && !_attrs["brWidth"].Equals("0"))
                        return true;
                    if (!_attrs["btStyle"].Equals("none") && !_attrs["btWidth"].Equals("0"))
                        return true;
                    if (!_attrs["bbStyle"].Equals("none") && !_attrs["bbWidth"].Equals("0"))
                        return true;
                    if (_attrs["bgColor"] != null)
                        return true;
                    if (_attrs["bgImage"] != null)
                        return true;
                    return false;
                }
            }

            public HtmlStyle Parent
            {
                get { return _parent; }
                set { _parent = value; }
            }

            public object Tag
            {
                get { return _tag; }
                set { _tag = value; }
            }

            public HtmlStyle(string name, HtmlExporter owner)
            {
                _name = name;
                _owner = owner;

                _attrs = new NameValueCollection();
                _firstClear = _topBorder = _leftBorder = true;
            }

            ~HtmlStyle()
            {
                _attrs.Clear();
            }

            /// <summary>
            /// A missing attribute reads as an empty string. The setter ignores null and empty
            /// values, so nothing can be cleared through it; ResetLayoutStyle and LoadStyle write
            /// to _attrs directly for that.
            /// </summary>
            public string this[string name]
            {
                get
                {
                    string value = _attrs[name];
                    return (value != null) ? value : string.Empty;
                }
                set
                {
                    if (value != null && value.Length > 0)
                        _attrs[name] = value;
                }
            }

            #region Loads Styles

            /// <summary>
            /// To define LinkStyles
            /// </summary>
            public void LoadLinkStyle(C1HyperlinkTextAttrs textAttrs, C1HyperlinkTextAttrs normalAttrs)
            {
                // Link class: colours from the state's attributes, falling back to the normal link
                // attributes, with underline on or off.
                _attrs.Clear();

                if (!GraphicsUtils.IsColorEmpty(textAttrs.ForeColor))
                    _attrs["fontColor"] = ColorToStr(textAttrs.ForeColor);
                else if (normalAttrs != null && !GraphicsUtils.IsColorEmpty(normalAttrs.ForeColor))
                    _attrs["fontColor"] = ColorToStr(normalAttrs.ForeColor);

                if (!GraphicsUtils.IsColorEmpty(textAttrs.BackColor))
                    _attrs["bgColor"] = ColorToStr(textAttrs.BackColor);
                else if (normalAttrs != null && !GraphicsUtils.IsColorEmpty(normalAttrs.BackColor))
                    _attrs["bgColor"] = ColorToStr(normalAttrs.BackColor);

                if (textAttrs.Underline)
                    _attrs["textDecoration"] = "underline";
                else
                    _attrs["textDecoration"] = "none";
            }

            public void LoadStyle(Style style, object obj)
            {
                LoadStyle(style, obj, true);
            }

            /// <summary>
            /// Loads a style into the attributes. obj decides the extras: alignment defaults, image
            /// alignment and tiling, and border handling for shapes. backImage decides whether a
            /// background image is stored.
            /// </summary>
            public void LoadStyle(Style style, object obj, bool backImage)
            {
                if (style == null)
                    return;

                _tag = obj;

                // On the first load the attributes start fresh, with left and top alignment when
                // an object is given. They copy the parent's attributes unless the parent is the
                // body, and a table-cell parent has its borders reset in the copy, so content does
                // not repeat cell borders.
                if (_firstClear)
                {
                    _attrs.Clear();
                    if (obj != null)
                    {
                        _attrs["textAlign"] = "left";
                        _attrs["vertAlign"] = "top";
                    }
                    if (_parent != null && !_parent._name.Equals("body"))
                    {
                        for (int ii = 0; ii < _parent._attrs.Count; ii++)
                            _attrs.Set(_parent._attrs.GetKey(ii), _parent._attrs[ii]);
                        if (_parent.IsTableCell)
                            ResetLayoutStyle();

                        _firstClear = false;
                    }
                }
                Font font = style.Font;

                if (font != null && font.FontFamily.Name.Length > 0)
                {
                    _attrs["textDecoration"] = "none";
                    _attrs["fontFamily"] = font.FontFamily.Name;

                    // Font size in points times scaling: 10pt at 0.9 gives "9pt". A RenderText
                    // with empty text gets 0pt.
                    float fs = font.SizeInPoints * _owner._scaling;

                    if (obj is RenderText && ((RenderText)obj).Text.Length == 0)
                        fs = 0;

                    _attrs["fontSize"] = Math.Round(fs) + "pt";
                    if (font.Italic)
                        _attrs["fontStyle"] = "italic";
                    else
                        _attrs["fontStyle"] = "normal";
                    if (font.Bold)
                        _attrs["fontWeight"] = "bold";
                    else
                        _attrs["fontWeight"] = "normal";
                    // Strikeout together with underline gives "line-through underline".
                    if (font.Strikeout)
                        _attrs["textDecoration"] = "line-through";
                    if (font.Underline)
                    {
                        if (_attrs["textDecoration"] == "none")
                            _attrs["textDecoration"] = "underline";
                        else _attrs["textDecoration"] = _attrs["textDecoration"] + " underline";
                    }
                }

                // The background colour is set here only when there is no text colour; it is set
                // again from BackColor further down.
                if (!GraphicsUtils.IsColorEmpty(style.TextColor))
                    _attrs["fontColor"] = ColorToStr(style.TextColor);
                else if (!GraphicsUtils.IsColorEmpty(style.BackColor))
                    _attrs["bgColor"] = ColorToStr(style.BackColor);
                // lineHeight is emptied so an inherited value is dropped unless spacing sets one
                // below; CanWrite skips empty attributes.
                _attrs["lineHeight"] = "";

                // Horizontal alignment uses the enum name in lower case, such as "center".
                _attrs["textAlign"] = style.TextAlignHorz.ToString().ToLower();
                switch (style.TextAlignVert)
                {
                    case AlignVertEnum.Bottom: _attrs["vertAlign"] = "bottom"; break;
                    case AlignVertEnum.Center: _attrs["vertAlign"] = "middle"; break;
                    default: _attrs["vertAlign"] = "top"; break;
                }

                // Top and bottom spacing become a line-height percentage: spacing 4 and 2 with a
                // 12pt font give 100 + 50 × 6 / 12 = 125%.
                if (font != null && style.Spacing != null)
                {
                    double td = _owner.GetUnitValue(style.Spacing.Top, 0);
                    double tb = _owner.GetUnitValue(style.Spacing.Bottom, 0);
                    if (td > 0 || tb > 0)
                    {
                        double fs = font.SizeInPoints * _owner._scaling;
                        int ys = 100 + (int)(50 * (td + tb) / fs);
                        _attrs["lineHeight"] = (ys).ToString() + "%";
                    }
                }

                if (obj is RenderImage || obj is ParagraphImage)
                {
                    Image im = null;
                    if (obj is RenderImage)
                    {
                        RenderImage ri = (RenderImage)obj;
                        im = ri.Image;
                    }
                    else if (obj is ParagraphImage)
                    {
                        ParagraphImage pim = (ParagraphImage)obj;
                        im = pim.Image;
                    }

                    if (im != null)
                    {
                        // Tiled images become a background image of the class with a repeat mode.
                        // Untiled images get vertical alignment from the image alignment and a
                        // filter attribute.
                        if (style.ImageAlign.TileHorz || style.ImageAlign.TileVert)
                        {
                            string imgu = _owner.StoreImage(im, _owner._imageFolder, _owner._exportFolder);
                            if (imgu.Length > 0)
                            {
                                _attrs["bgImage"] = imgu;
                                _attrs["bgRepeat"] = "no-repeat";
                                if (style.ImageAlign != null)
                                {
                                    if (style.ImageAlign.TileHorz && style.ImageAlign.TileVert)
                                        _attrs["bgRepeat"] = "repeat";
                                    else if (style.ImageAlign.TileHorz)
                                        _attrs["bgRepeat"] = "repeat-x";
                                    else if (style.ImageAlign.TileVert)
                                        _attrs["bgRepeat"] = "repeat-y";
                                }
                                else
                                {
                                    int horz = 0, vert = 0;

                                    switch (style.BackgroundImageAlign.AlignHorz)
                                    {
                                        case ImageAlignHorzEnum.Center: horz = 50; break;
                                        case ImageAlignHorzEnum.Right: horz = 100; break;
                                        default: break;
                                    }
                                    switch (style.BackgroundImageAlign.AlignVert)
                                    {
                                        case ImageAlignVertEnum.Center: vert = 50; break;
                                        case ImageAlignVertEnum.Bottom: vert = 100; break;
                                        default: break;
                                    }
                                    _attrs["bgPosition"] = string.Format("{0}% {1}%", horz, vert);
                                }
                            }
                        }
                        else
                        {
                            switch (style.ImageAlign.AlignVert)
                            {
                                case ImageAlignVertEnum.Bottom: _attrs["vertAlign"] = "bottom"; break;
                                case ImageAlignVertEnum.Center: _attrs["vertAlign"] = "middle"; break;
                                default: _attrs["vertAlign"] = "top"; break;
                            }
                            AttrChroma(style);
                        }

                        // For images, horizontal alignment comes from the image alignment and
                        // replaces the text alignment.
                        _attrs["textAlign"] = style.ImageAlign.AlignHorz.ToString().ToLower();
                    }
                }

                if (style.Padding != null)
                {
                    _attrs["paddingLeft"] = ToPixels(style.Padding.Left);
                    _attrs["paddingTop"] = ToPixels(style.Padding.Top);
                    _attrs["paddingBottom"] = ToPixels(style.Padding.Bottom);
                    _attrs["paddingRight"] = ToPixels(style.Padding.Right);
                }

                // On the first load every side starts with border style none, and, when the style
                // has borders, a black colour; a side therefore shows only when a width is set
                // later.
                if (_firstClear)
                {
                    //Clean Borders Style 
                    _attrs["blStyle"] = _attrs["brStyle"] = _attrs["btStyle"] = _attrs["bbStyle"] = "none";
                }

                if (style.Borders != null)
                {
                    if (_firstClear)
                    {
                        //Clean Borders Colors
                        _attrs["blColor"] = _attrs["brColor"] = _attrs["btColor"] = _attrs["bbColor"] = ColorToStr(Color.Black);
                    }
                    // Left and top borders are taken only while IsLeftBorder and IsTopBorder
                    // allow, so a table cell next to a neighbour's border skips the shared edge.
                    if (_leftBorder && style.Borders.Left != null)
                    {
                        string lbw = ToPixels(style.Borders.Left.Width);
                        // ToPixels returns empty for a zero width, so a zero border leaves the
                        // side as it was.
                        if (lbw.Length > 0)
                        {
                            _attrs["blWidth"] = lbw;
                            _attrs["blColor"] = ColorToStr(style.Borders.Left.Color);
                            _attrs["blStyle"] = "solid";
                        }
                    }

                    if (style.Borders.Right != null)
                    {
                        string rbw = ToPixels(style.Borders.Right.Width);
                        if (rbw.Length > 0)
                        {
                            _attrs["brWidth"] = rbw;
                            _attrs["brColor"] = ColorToStr(style.Borders.Right.Color);
                            _attrs["brStyle"] = "solid";
                        }
                    }

                    if (_topBorder && style.Borders.Top != null)
                    {
                        string tbw = ToPixels(style.Borders.Top.Width);

                        if (tbw.Length > 0)
                        {
                            _attrs["btWidth"] = tbw;
                            _attrs["btColor"] = ColorToStr(style.Borders.Top.Color);
                            _attrs["btStyle"] = "solid";
                        }
                    }

                    if (style.Borders.Bottom != null)
                    {
                        string bbw = ToPixels(style.Borders.Bottom.Width);
                        if (bbw.Length > 0)
                        {
                            _attrs["bbWidth"] = bbw;
                            _attrs["bbColor"] = ColorToStr(style.Borders.Bottom.Color);
                            _attrs["bbStyle"] = "solid";
                        }
                    }
                }

                if (!GraphicsUtils.IsColorEmpty(style.BackColor))
                    _attrs["bgColor"] = ColorToStr(style.BackColor);

                // The background image is saved through StoreImage and placed with the same repeat
                // and percentage rules as in SetGroupSellaRex.
                if (backImage && style.BackgroundImage != null)
                {
                    string img = _owner.StoreImage(style.BackgroundImage, _owner._imageFolder, _owner._exportFolder);
                    if (img.Length > 0)
                    {
                        _attrs["bgImage"] = img;
                        _attrs["bgRepeat"] = "no-repeat";
                        if (style.BackgroundImageAlign != null)
                        {
                            if (style.BackgroundImageAlign.TileHorz && style.BackgroundImageAlign.TileVert)
                                _attrs["bgRepeat"] = "repeat";
                            else if (style.BackgroundImageAlign.TileHorz)
                                _attrs["bgRepeat"] = "repeat-x";
                            else if (style.BackgroundImageAlign.TileVert)
                                _attrs["bgRepeat"] = "repeat-y";
                            else
                            {
                                int horz = 0, vert = 0;

                                switch (style.BackgroundImageAlign.AlignHorz)
                                {
                                    case ImageAlignHorzEnum.Center: horz = 50; break;
                                    case ImageAlignHorzEnum.Right: horz = 100; break;
                                    default: break;
                                }
                                switch (style.BackgroundImageAlign.AlignVert)
                                {
                                    case ImageAlignVertEnum.Center: vert = 50; break;
                                    case ImageAlignVertEnum.Bottom: vert = 100; break;
                                    default: break;
                                }
                                _attrs["bgPosition"] = string.Format("{0}% {1}%", horz, vert);
                            }
                        }
                    }
                }

                // Simple polygons are drawn with borders. A rectangle gets all four sides; the
                // cell line names and straight lines get the left side when vertical or the top
                // side when horizontal. Their font size is forced to 1pt, and other shapes get the
                // filter attribute instead.
                if (obj is RenderPolygon)
                {
                    RenderPolygon poly = (RenderPolygon)obj;
                    _attrs["blStyle"] = _attrs["brStyle"] = _attrs["btStyle"] = _attrs["bbStyle"] = "none";
                    bool lineProcessed = true;

                    if (poly.Name == "Rectangle")
                    {
                        _attrs["blStyle"] = "solid";
                        _attrs["brStyle"] = "solid";
                        _attrs["btStyle"] = "solid";
                        _attrs["bbStyle"] = "solid";
                    }
                    else if (poly.Name == "CellVertLine")
                        _attrs["blStyle"] = "solid";
                    else if (poly.Name == "CellHorzLine")
                        _attrs["btStyle"] = "solid";
                    else if (poly.Name == "Line")
                    {
                        PointF p1 = new PointF((float)_owner.GetUnitValue(poly.Line.Points[0].X, 0), (float)_owner.GetUnitValue(poly.Line.Points[0].Y, 0)),
                            p2 = new PointF((float)_owner.GetUnitValue(poly.Line.Points[1].X, 0), (float)_owner.GetUnitValue(poly.Line.Points[1].Y, 0));
                        if (p1.X == p2.X)
                            _attrs["blStyle"] = "solid";
                        else if (p1.Y == p2.Y)
                            _attrs["btStyle"] = "solid";
                        else
                            lineProcessed = false;
                    }
                    else
                        lineProcessed = false;

                    if (lineProcessed)
                        _attrs["fontSize"] = "1pt";
                    else AttrChroma(style);
                }
                else if (obj is RenderShapeBase)
                    AttrChroma(style);

                // From here on, later loads neither clear nor inherit.
                _firstClear = false;
            }

            /// <summary>
            /// A RenderText with null text loads nothing. Areas load without a background image.
            /// </summary>
            public void LoadStyle(RenderObject ro)
            {
                if (ro is RenderText && ((RenderText)ro).Text == null)
                    return;
                LoadStyle(ro.Style, ro, !(ro is RenderArea));
            }

            public void LoadStyle(ParagraphObject po)
            {
                if (po is ParagraphText && ((ParagraphText)po).Text == null)
                    return;
                LoadStyle(po.Style, po);
            }

            public void LoadStyle(Style style)
            {
                LoadStyle(style, null, true);
            }

            public void LoadStyle(Style style, bool backImage)
            {
                LoadStyle(style, null, backImage);
            }

            /// <summary>
            /// Parses inline attributes written as key=value pairs: face, size, backcolor color or
            /// backcolor, color, inverse and style. A key found at position 0 is ignored, because
            /// each test needs pos &gt; 0.
            /// </summary>
            public void LoadInlineStyle(string inline)
            {
                _attrs.Clear();

                int pos = inline.IndexOf("face=");
                if (pos > 0)
                {
                    string placesFont = inline.Substring(pos + 5);
                    pos = placesFont.IndexOf("' ");
                    if (pos > 0)
                        placesFont = placesFont.Substring(0, pos);
                    _attrs["fontFamily"] = placesFont.Replace("'", "");
                }
                // The size is scaled and rounded with banker's rounding, so 10.5 at scaling 1
                // gives "10pt". If parsing throws, it is retried with the dot replaced by a comma.
                pos = inline.IndexOf("size=");
                if (pos > 0)
                {
                    string fs = inline.Substring(pos + 5);
                    pos = fs.IndexOf(" ");
                    if (pos > 0)
                        fs = fs.Substring(0, pos);
                    double dfs;
                    try
                    {
                        dfs = Convert.ToDouble(fs);
                    }
                    catch
                    {
                        dfs = Convert.ToDouble(fs.Replace('.', ','));
                    }
                    _attrs["fontSize"] = Math.Round(dfs * _owner._scaling) + "pt";
                }
                pos = inline.IndexOf("backcolor color=");
                if (pos > 0)
                {
                    string col = inline.Substring(pos + 16);
                    // The back-colour keys are renamed to bgc= in the string, so the later search
                    // for color= finds the text colour and not the back colour.
                    inline = inline.Replace("backcolor color=", "bgc=");
                    pos = col.IndexOf(" ");
                    if (pos > 0)
                        col = col.Substring(0, pos);
                    _attrs["bgColor"] = col.Replace("'", "");
                }
                pos = inline.IndexOf("backcolor=");
                if (pos > 0)
                {
                    string col = inline.Substring(pos + 10);
                    inline = inline.Replace("backcolor=", "bgc=");
                    pos = col.IndexOf(" ");
                    if (pos > 0)
                        col = col.Substring(0, pos);
                    _attrs["bgColor"] = col.Replace("'", "");
                }
                pos = inline.IndexOf("color=");
                if (pos > 0)
                {
                    string col = inline.Substring(pos + 6);
                    pos = col.IndexOf(" ");
                    if (pos > 0)
                        col = col.Substring(0, pos);
                    _attrs["fontColor"] = col.Replace("'", "");
                }
                pos = inline.IndexOf("inverse");
                if (pos > 0)
                {
                    _attrs["inverse"] = "inverse";
                }
                pos = inline.IndexOf("style=");
                if (pos > 0)
                {
                    string fts = inline.Substring(pos + 6);
                    pos = fts.IndexOf(" ");
                    if (pos > 0)
                        fts = fts.Substring(0, pos);
                    fts = fts.Replace("'", "");

                    // Letters switch styles on: b bold, i italic, s strikeout, u underline and a
                    // all four. A letter right after '-' switches its style off, so "a-u" gives
                    // bold, italic and strikeout without underline.
                    bool neg = false;
                    bool st, sb, si, su;
                    sb = su = si = st = neg;
                    for (int ii = 0; ii < fts.Length; ii++)
                    {
                        char ch = fts[ii];
                        switch (ch)
                        {
                            case 'a':
                                sb = !neg;
                                si = !neg;
                                st = !neg;
                                su = !neg;
                                break;
                            case 'b': sb = !neg; break;
                            case 'i': si = !neg; break;
                            case 's': st = !neg; break;
                            case 'u': su = !neg; break;
                            case 't':
                                break;
                            default:
                                break;
                        }
                        neg = (ch == '-');
                    }
                    if (!si)
                        _attrs["fontStyle"] = "normal";
                    else
                        _attrs["fontStyle"] = "italic";
                    if (!sb)
                        _attrs["fontWeight"] = "normal";
                    else
                        _attrs["fontWeight"] = "bold";
                    if (!st && !su)
                        _attrs["textDecoration"] = "none";
                    else
                    {
                        if (st)
                            _attrs["textDecoration"] = "line-through";
                        else
                            _attrs["textDecoration"] = "";
                        if (su)
                            _attrs["textDecoration"] = _attrs["textDecoration"] + " underline";
                    }
                }
            }

            /// <summary>
            /// Paragraph class from RichTextBox attributes. The alignment is the enum name as it
            /// is, such as Left or Center, and the indents are scaled.
            /// </summary>
            public void LoadStyle(ParaAttributes pa)
            {
                _attrs.Clear();
                _attrs["textAlign"] = pa.Alignment.ToString();
                _attrs["paddingLeft"] = Math.Round(pa.LeftIndent * _owner._scaling).ToString();
                _attrs["paddingRight"] = Math.Round(pa.RightIndent * _owner._scaling).ToString();
                _attrs["lineHeight"] = "90%";
            }

            /// <summary>
            /// Run class built from the font and colour.
            /// </summary>
            public void LoadStyle(TextAttributes ta)
            {
                _attrs.Clear();
                _attrs["fontFamily"] = ta.TextFont.FontFamily.Name;
                _attrs["fontSize"] = Math.Round(ta.TextFont.SizeInPoints * _owner._scaling) + "pt";
                _attrs["fontColor"] = ColorToStr(ta.TextColor);
                bool b = ta.TextFont.Bold;
                bool i = ta.TextFont.Italic;
                bool u = ta.TextFont.Underline;
                bool t = ta.TextFont.Strikeout;
                if (!i)
                    _attrs["fontStyle"] = "normal";
                else
                    _attrs["fontStyle"] = "italic";
                if (!b)
                    _attrs["fontWeight"] = "normal";
                else
                    _attrs["fontWeight"] = "bold";
                if (!t && !u)
                    _attrs["textDecoration"] = "none";
                else
                {
                    if (t)
                        _attrs["textDecoration"] = "line-through";
                    else
                        _attrs["textDecoration"] = "";
                    if (u)
                        _attrs["textDecoration"] = _attrs["textDecoration"] + " underline";
                }
            }

            /// <summary>
            /// Dashed grey outline for the "layout" class; TextAttr and Aligns return nothing for
            /// that name.
            /// </summary>
            public void LoadLayoutStyle()
            {
                _attrs.Clear();
                _attrs["blWidth"] = "1";
                _attrs["btWidth"] = "1";
                _attrs["brWidth"] = "1";
                _attrs["bbWidth"] = "1";
                _attrs["blStyle"] = "dashed";
                _attrs["brStyle"] = "dashed";
                _attrs["btStyle"] = "dashed";
                _attrs["bbStyle"] = "dashed";
                _attrs["blColor"] = "Gray";
                _attrs["brColor"] = "Gray";
                _attrs["btColor"] = "Gray";
                _attrs["bbColor"] = "Gray";
            }

            #endregion

            #region Advanced Methods

            /// <summary>
            /// A class attribute is written only when the class produces CSS text.
            /// </summary>
            public string GetStyleClass()
            {
                if (GetStyleStr().Length > 0)
                    return "class=" + Quoted(_name);
                return "";
            }

            /// <summary>
            /// Resetting parent's layout styles (borders,paddings,background)
            /// </summary>
            internal void ResetLayoutStyle()
            {
                _attrs["blStyle"] = _attrs["brStyle"] = _attrs["btStyle"] = _attrs["bbStyle"] = "none";
                _attrs["blWidth"] = _attrs["brWidth"] = _attrs["btWidth"] = _attrs["bbWidth"] = "";
                _attrs["blColor"] = _attrs["brColor"] = _attrs["btColor"] = _attrs["bbColor"] = ColorToStr(Color.Black);
            }

            //Returning hover or visited attributes 
            public string HoverVisitedAttr()
            {

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < _attrs.Count; i++)
                    sb.Append(string.Format("{0}:{1};", _attrs.Keys[i], _attrs[i]));
                return sb.ToString();
            }


            /// <summary>
            /// Classes whose names start with "Hp" write their raw attribute pairs; all others go
            /// through the CSS builders in a fixed order.
            /// </summary>
            public string GetStyleStr()
            {
                if (_name.StartsWith("Hp"))
                    return HoverVisitedAttr();

                return TextAttr() + this.Borders() + Background() + Margin() + Padding() + Aligns();
            }


            /// <summary>
            /// Compares the counts and then the values by position, so equal classes need the same
            /// values set in the same order; keys are not compared.
            /// </summary>
            public bool StylesEqual(HtmlStyle second)
            {
                if (_attrs.Count != second._attrs.Count)
                    return false;
                for (int i = 0; i < _attrs.Count; i++)
                    if (_attrs.Get(i) != second._attrs.Get(i))
                        return false;
                return true;
            }

            /// <summary>
            /// When all four sides are equal and solid they become shorthand, such as
            /// "border-color:#000000; border-style:solid; border-width:1px; ". Otherwise each solid
            /// side with a colour or width is written on its own.
            /// </summary>
            private string Borders()
            {
                StringBuilder sb = new StringBuilder();
                bool eqColor = (_attrs.Get("blColor") == _attrs.Get("brColor") &&
                    _attrs.Get("brColor") == _attrs.Get("bbColor") &&
                    _attrs.Get("bbColor") == _attrs.Get("btColor"));
                bool eqWidth = (_attrs.Get("blWidth") == _attrs.Get("brWidth") &&
                    _attrs.Get("brWidth") == _attrs.Get("bbWidth") &&
                    _attrs.Get("bbWidth") == _attrs.Get("btWidth"));
                bool eqStyle = (_attrs.Get("blStyle") == _attrs.Get("brStyle") &&
                    _attrs.Get("brStyle") == _attrs.Get("bbStyle") &&
                    _attrs.Get("bbStyle") == _attrs.Get("btStyle"));

                if (eqColor && eqWidth && eqStyle && _attrs.Get("blStyle") == "solid" &&
                    (CanWrite("blColor") || CanWrite("blWidth")))
                {
                    sb.Append("border-color:").Append(_attrs["blColor"]).Append("; ");
                    sb.Append("border-style:").Append(_attrs["blStyle"]).Append("; ");
                    sb.Append("border-width:").Append(_attrs["blWidth"]).Append("; ");
                }
                else
                {
                    if (_attrs.Get("blStyle") == "solid" && (NotEmpty("blColor") || NotEmpty("blWidth")))
                    {
                        sb.Append("border-left-color:").Append(_attrs["blColor"]).Append("; ");
                        sb.Append("border-left-style:").Append(_attrs["blStyle"]).Append("; ");
                        sb.Append("border-left-width:").Append(_attrs["blWidth"]).Append("; ");
                    }
                    if (_attrs.Get("brStyle") == "solid" && (NotEmpty("brColor") || NotEmpty("brWidth")))
                    {
                        sb.Append("border-right-color:").Append(_attrs["brColor"]).Append("; ");
                        sb.Append("border-right-style:").Append(_attrs["brStyle"]).Append("; ");
                        sb.Append("border-right-width:").Append(_attrs["brWidth"]).Append("; ");
                    }
                    if (_attrs.Get("bbStyle") == "solid" && (NotEmpty("bbColor") || NotEmpty("bbWidth")))
                    {
                        sb.Append("border-bottom-color:").Append(_attrs["bbColor"]).Append("; ");
                        sb.Append("border-bottom-style:").Append(_attrs["bbStyle"]).Append("; ");
                        sb.Append("border-bottom-width:").Append(_attrs["bbWidth"]).Append("; ");
                    }
                    if (_attrs.Get("btStyle") == "solid" && (NotEmpty("btColor") || NotEmpty("btWidth")))
                    {
                        sb.Append("border-top-color:").Append(_attrs["btColor"]).Append("; ");
                        sb.Append("border-top-style:").Append(_attrs["btStyle"]).Append("; ");
                        sb.Append("border-top-width:").Append(_attrs["btWidth"]).Append("; ");
                    }
                }
                return sb.ToString();
            }

            /// <summary>
            /// With inverse set, the background takes the parent's font colour while TextAttr takes
            /// the parent's background as text colour, swapping the two.
            /// </summary>
            private string Background()
            {
                StringBuilder sb = new StringBuilder();
                if (NotEmpty("inverse"))
                {
                    string col = GetParentAttr("fontColor");
                    if (col.Length > 0)
                        sb.Append("background-color:").Append(col).Append("; ");
                }
                else
                    if (CanWrite("bgColor"))
                        sb.Append("background-color:").Append(_attrs["bgColor"]).Append("; ");
                if (CanWrite("bgImage"))
                    sb.Append("background-image:url(").Append(_attrs["bgImage"]).Append("); ");
                if (CanWrite("bgRepeat"))
                    sb.Append("background-repeat:").Append(_attrs["bgRepeat"]).Append("; ");
                if (CanWrite("bgPosition"))
                    sb.Append("background-position:").Append(_attrs["bgPosition"]).Append("; ");
                return sb.ToString();
            }

            /// <summary>
            /// The body writes text-decoration only when it is none. Other classes write it when it
            /// is set or when the body's decoration is not none, and they always add word wrapping.
            /// </summary>
            private string TextAttr()
            {
                if (_name == "layout")
                    return "";
                StringBuilder sb = new StringBuilder();

                if (CanWrite("fontFamily"))
                    sb.Append("font-family:").Append(_attrs["fontFamily"]).Append("; ");
                if (CanWrite("fontSize"))
                    sb.Append("font-size:").Append(_attrs["fontSize"]).Append("; ");
                if (NotEmpty("inverse"))
                {
                    string col = GetParentAttr("bgColor");
                    if (col.Length > 0)
                        sb.Append("color:").Append(col).Append("; ");
                }
                else if (CanWrite("fontColor"))
                    sb.Append("color:").Append(_attrs["fontColor"]).Append("; ");
                if (CanWrite("fontStyle"))
                    sb.Append("font-style:").Append(_attrs["fontStyle"]).Append("; ");
                if (CanWrite("fontWeight"))
                    sb.Append("font-weight:").Append(_attrs["fontWeight"]).Append("; ");
                if (_name == "body")
                {
                    if (_attrs.Get("textDecoration") == "none")
                        sb.Append("text-decoration:").Append(_attrs["textDecoration"]).Append("; ");
                }
                else
                {
                    if ((GetBodyAttr("textDecoration") != "none") || CanWrite("textDecoration"))
                        sb.Append("text-decoration:").Append(_attrs["textDecoration"]).Append("; ");
                    sb.Append("word-wrap:break-word;");
                }
                if (CanWrite("lineHeight"))
                    sb.Append("line-height:").Append(_attrs["lineHeight"]).Append("; ");
                return sb.ToString();
            }

            private string Margin()
            {
                StringBuilder sb = new StringBuilder();
                return sb.ToString();
            }

            /// <summary>
            /// Four equal paddings become the padding shorthand; otherwise each side is written
            /// separately.
            /// </summary>
            private string Padding()
            {
                StringBuilder sb = new StringBuilder();
                bool neq = (_attrs.Get("paddingLeft") == _attrs.Get("paddingRight") &&
                    _attrs.Get("paddingRight") == _attrs.Get("paddingTop") &&
                    _attrs.Get("paddingTop") == _attrs.Get("paddingBottom"));

                if (neq && CanWrite("paddingLeft"))
                    sb.Append("padding:").Append(_attrs["paddingLeft"]).Append("; ");
                else
                {
                    if (CanWrite("paddingLeft"))
                        sb.Append("padding-left:").Append(_attrs["paddingLeft"]).Append("; ");
                    if (CanWrite("paddingRight"))
                        sb.Append("padding-right:").Append(_attrs["paddingRight"]).Append("; ");
                    if (CanWrite("paddingTop"))
                        sb.Append("padding-top:").Append(_attrs["paddingTop"]).Append("; ");
                    if (CanWrite("paddingBottom"))
                        sb.Append("padding-bottom:").Append(_attrs["paddingBottom"]).Append("; ");
                }
                return sb.ToString();
            }

            private string Aligns()
            {
                if (_name == "layout")
                    return "";
                StringBuilder sb = new StringBuilder();
                if (CanWrite("textAlign"))
                    sb.Append("text-align:").Append(_attrs["textAlign"]).Append("; ");
                if (CanWrite("vertAlign"))
                    sb.Append("vertical-align:").Append(_attrs["vertAlign"]).Append("; ");
                if (CanWrite("filter"))
                    sb.Append("filter:").Append(_attrs["filter"]).Append("; ");
                return sb.ToString();
            }

            /// <summary>
            /// Gets the font and its size from the parent if object does not have one itself.
            /// </summary>
            private void GetPrevFont(RenderObject ro)
            {
                if (ro is RenderText && ((RenderText)ro).Text == null)
                    return;

                if (_parent == null || _parent._name == "body")
                    return;

                for (int ii = 0; ii < _parent._attrs.Count; ii++)
                    _attrs.Set(_parent._attrs.GetKey(ii), _parent._attrs[ii]);
            }

            /// <summary>
            /// Loads font styles from Body tag
            /// </summary>
            private void CopyFromBody()
            {
                for (int ii = 0; ii < _owner._css.BodyStyle._attrs.Count; ii++)
                    _attrs.Set(_owner._css.BodyStyle._attrs.GetKey(ii), _owner._css.BodyStyle._attrs[ii]);
            }

            /// <summary>
            /// If there is such value assigned 
            /// </summary>
            private bool NotEmpty(string prop)
            {
                // True when the attribute exists and is not empty, the same test as CanWrite.
                if (_attrs.Get(prop) == null)
                    return false;
                return _attrs[prop].Length > 0;
            }

            private string GetParentAttr(string prop)
            {
                if (_parent == null)
                    return "";
                if (_parent._attrs.Get(prop).Length == 0)
                    return "";
                return _parent._attrs[prop];
            }


            private string GetBodyAttr(string prop)
            {
                HtmlStyle hs = _owner._css.ItemByName("body");
                if (hs != null && hs._attrs != null)
                {
                    string v = hs._attrs.Get(prop);
                    if (v != null && v.Length > 0)
                        return v;
                }
                return "";
            }

            private bool CanWrite(string prop)
            {
                bool cw = _attrs.Get(prop) != null && _attrs[prop].Length > 0;
                return cw;
            }
            #endregion

            /// <summary>
            /// Converts a colour to #rrggbb form; an empty or transparent colour gives an empty
            /// string.
            /// </summary>
            public static string ColorToStr(Color c)
            {
                if (c.IsEmpty || c.Name == "Transparent")
                    return "";
                StringBuilder sb = new StringBuilder();

                // Named colours are rebuilt from their ARGB value so Name gives hex: Red becomes
                // "ffff0000", then "#ff0000".
                if (c.IsNamedColor)
                    sb.Append(Color.FromArgb(c.ToArgb()).Name);
                else
                    sb.Append(c.Name);

                // A colour name in ARGB hex, such as "ff336699", loses its two alpha digits and
                // becomes "#336699". Shorter names are left-padded with zeros to eight digits first.
                if (sb.Length < 8)
                    sb.Insert(0, new string('0', 8 - sb.Length));
                sb.Remove(0, 2);
                sb.Insert(0, "#");
                return sb.ToString();
            }
            /// <summary>
            /// Adds a filter attribute with a fixed colour unless the back colour is LightGray;
            /// Aligns writes it.
            /// </summary>
            private void AttrChroma(Style style)
            {
                string color = "#C2CBCF";
                if (!style.BackColor.Equals(Color.LightGray))
                    _attrs["filter"] = "progid:DXImageTransform.Microsoft.Chroma(Color=" + color + ")";
            }

            private void AttrChroma1(RenderObject ro)
            {
                string color = "#C2CBCF";
                if (!ro.Style.BackColor.Equals(Color.LightGray))
                    _attrs["filter"] = "progid:DXImageTransform.Microsoft.Chroma(Color=" + color + ")";
            }

            /// <summary>
            /// Converts a unit to whole, scaled pixels with "px", or returns empty for zero.
            /// Document units are converted from the document's default unit at 96 dpi, so with
            /// inches 0.5 gives 48px at scaling 1; other units go through GetUnitValue.
            /// </summary>
            internal string ToPixels(Unit unit)
            {
                if (unit.Value == 0)
                    return string.Empty;

                int px;
                if (unit.Units == UnitTypeEnum.Document)
                    px = (int)Math.Round(Utils.ConvertUnits(unit.Value, _owner._doc.DefaultUnit, 
                        UnitTypeEnum.Pixel, 96, 96) * _owner._scaling);
                else
                    px = (int)Math.Round(_owner.GetUnitValue(unit, 0) * _owner._scaling);

                return px.ToString() + "px";
            }

            /// <summary>
            /// Like ToPixels but in points: rounded to one decimal before scaling and printed with
            /// a dot as the decimal separator under any culture.
            /// </summary>
            internal string ToPoints(Unit unit)
            {
                if (unit.Value == 0)
                    return string.Empty;

                double pt;
                if (unit.Units == UnitTypeEnum.Document)
                    pt = Math.Round(Utils.ConvertUnits(unit.Value, _owner._doc.DefaultUnit, 
                        UnitTypeEnum.Point, 96, 96), 1) * _owner._scaling;
                else
                    pt = Math.Round(_owner.GetUnitValue(unit, 0), 1) * _owner._scaling;

                return pt.ToString(System.Globalization.CultureInfo.InvariantCulture) + "pt";
            }
        }

        /// <summary>
        /// Collection of CSS classes keyed by name and kept in insertion order for WriteStyleTag.
        /// Names are a prefix plus a counter: d for objects and cells, In for inline and link
        /// classes, Ta for runs and Pa for paragraphs. A counter advances only when a class is
        /// added, so a discarded duplicate's name is used by the next class.
        /// </summary>
        internal class HtmlStyles : NameObjectCollectionBase
        {
            private const string Prefix = "d";

            private int _idCount;
            private int _inlineCount;
            private int _textaCount;
            private int _paraCount;
            private HtmlStyle _body;
            private HtmlStyle _layout;
            private HtmlExporter _owner;

            public HtmlStyles(HtmlExporter owner)
            {
                _owner = owner;
                // The layout class is built here but not added to the collection.
                _layout = new HtmlStyle("layout", _owner);
                _layout.LoadLayoutStyle();
            }

            #region Basic Methods

            public void Add(string Key, HtmlStyle style)
            {
                BaseAdd(Key, style);
            }

            public void Clear()
            {
                BaseClear();
            }

            public void Remove(string Key)
            {
                BaseRemove(Key);
            }

            public string UniqueName
            {
                // Name that the next class built from it will get; NextNameId must be called after
                // such a class is added.
                get { return Prefix + _idCount.ToString(); }
            }

            public void NextNameId()
            {
                _idCount++;
            }


            public object this[int index]
            {
                get
                {
                    if (index < 0 || index >= Count)
                        throw new ArgumentOutOfRangeException();
                    return (HtmlStyle)BaseGet(index);
                }
                set
                {
                    if (index > Count - 1 || index < 0)
                        throw new ArgumentOutOfRangeException();
                    object tmp = this[index];
                    BaseRemoveAt(index);
                    BaseAdd(((HtmlStyle)value).Name, tmp);
                }
            }

            public HtmlStyle ItemByName(string Key)
            {
                return (HtmlStyle)BaseGet(Key);
            }
            #endregion

            /// <summary>
            /// Writing the Style tag with all style classes
            /// </summary>
            public void WriteStyleTag(C1HtmlWriter writer)
            {
                for (int ii = 0; ii < Count; ii++)
                {
                    HtmlStyle cs = (HtmlStyle)this[ii];
                    writer.WriteStr("." + cs.Name + " {" + cs.GetStyleStr() + "}");
                    writer.WriteLine();
                }
            }

            #region "Style Creation and Adding"

            /// <summary>
            /// Returns an existing or creates a new style class for RenderObject
            /// </summary>
            public HtmlStyle GetStyle(RenderObject ro)
            {
                // Builds or finds the class for an object, with the class of the parent object's
                // field as parent. A root RenderEmpty instead replaces the body class, which is
                // not added to the collection.
                RenderObject paro = ro.Parent;

                HtmlStyle cs;
                if (paro != null)
                {
                    cs = new HtmlStyle(Prefix + _idCount, _owner);
                    HtmlField hf = _owner._hfs.GetField(paro);
                    if (hf != null)
                        cs.Parent = hf.Style;
                    else
                        cs.Parent = null;
                }
                else
                    if (ro is RenderEmpty)
                    {
                        _body = new HtmlStyle("body", _owner);
                        _body.Parent = null;
                        _body.LoadStyle(ro);
                        return _body;
                    }
                    else
                    {
                        cs = new HtmlStyle(Prefix + _idCount, _owner);
                        cs.Parent = null;
                    }
                cs.LoadStyle(ro);

                // An equal class is reused and the counter stays unchanged.
                HtmlStyle equal = GetEqualStyle(cs);
                if (equal != null)
                    return equal;

                Add(cs.Name, cs);

                _idCount++; //unique id for style classes
                return cs;
            }

            /// <summary>
            /// Returns an existing or creates a new new style class for an inline HTML tag (like \cf1)
            /// </summary>
            public HtmlStyle GetStyle(string inline)
            {
                // Inline classes take _curStyle as their parent.
                HtmlStyle cs = new HtmlStyle("In" + _inlineCount, _owner);
                cs.Parent = _owner._curStyle;
                cs.LoadInlineStyle(inline);
                HtmlStyle equal = GetEqualStyle(cs);
                if (equal != null)
                    return equal;

                Add(cs.Name, cs);
                _inlineCount++;
                return cs;
            }

            /// <summary>
            /// Returns an existing or creates a new style class for char attributes.
            /// </summary>
            public HtmlStyle GetStyle(TextAttributes ta)
            {
                HtmlStyle cs = new HtmlStyle("Ta" + _textaCount, _owner);
                cs.Parent = _owner._curStyle;
                cs.LoadStyle(ta);
                HtmlStyle equal = GetEqualStyle(cs);
                if (equal != null)
                    return equal;

                Add(cs.Name, cs);
                _textaCount++;
                return cs;
            }

            /// <summary>
            /// Returns an existing or creates a new style classs for paragraph attributes style.
            /// </summary>
            public HtmlStyle GetStyle(ParaAttributes pa)
            {
                HtmlStyle cs = new HtmlStyle("Pa" + _paraCount, _owner);
                cs.Parent = _owner._curStyle;
                cs.LoadStyle(pa);
                HtmlStyle equal = GetEqualStyle(cs);
                if (equal != null)
                    return equal;

                Add(cs.Name, cs);
                _paraCount++;
                return cs;
            }

            /// <summary>
            /// Finds in cache the NameObjectCollection if such attributes exists and returns the class.
            /// </summary>
            internal HtmlStyle GetEqualStyle(HtmlStyle cs)
            {
                for (int ii = 0; ii < Count; ii++)
                {
                    HtmlStyle cs2 = (HtmlStyle)this[ii];
                    if (cs2.StylesEqual(cs))
                        return cs2; //Found
                }
                return null;
            }

            /// <summary>
            /// Returns the style of Body tag.
            /// </summary>
            public HtmlStyle BodyStyle { get { return _body; } }

            #region old methods

            /// <summary>
            /// Gets insert into cache the style for the table cell or inline text.
            /// </summary>
            internal string FindOrAddStyle(Style style)
            {
                return FindOrAddStyle(style, null);
            }

            internal string FindOrAddStyle(Style style, object obj)
            {
                HtmlStyle cs = new HtmlStyle(Prefix + _idCount, _owner);
                cs.Parent = _owner._curStyle;
                cs.LoadStyle(style, obj);
                HtmlStyle equal = GetEqualStyle(cs);
                if (equal != null)
                    return equal.Name;

                Add(cs.Name, cs);
                _idCount++;
                return cs.Name;
            }

            /// <summary>
            /// Link class for one state, named In plus the counter with ":state" appended. A reused
            /// class must also end in the same state, so a base link class is not taken for a
            /// state.
            /// </summary>
            private HtmlStyle GetLinkStyle(string state, C1HyperlinkAttrs textAttrs, C1HyperlinkAttrs normalAttrs)
            {
                StringBuilder sb = new StringBuilder("In");
                sb.Append(_inlineCount);
                if (state.Length > 0)
                {
                    sb.Append(':').Append(state);
                }
                HtmlStyle cs = new HtmlStyle(sb.ToString(), _owner);
                cs.Parent = _owner._curStyle;
                cs.LoadLinkStyle(textAttrs as C1HyperlinkTextAttrs, normalAttrs as C1HyperlinkTextAttrs);

                HtmlStyle equal = null;
                for (int i = 0; i < Count; i++)
                {
                    HtmlStyle cs2 = (HtmlStyle)this[i];
                    if (cs2.StylesEqual(cs))
                    {
                        if (state.Length <= 0 || cs2.Name.EndsWith(':' + state))
                        {
                            equal = cs2;
                            break;
                        }
                    }
                }

                if (equal != null)
                    return equal;

                Add(cs.Name, cs);
                _inlineCount++;
                return cs;
            }

            /// <summary>
            /// Registers classes for the base link and for its active, visited and hover states.
            /// Returns the base class name, or null when the style has no hyperlink attributes.
            /// </summary>
            internal string FindOrAddLinkStyle(Style style, C1Hyperlink hlink)
            {
                C1HyperlinkAttrs textAttrs = style.HyperlinkAttrs;
                HtmlStyle cs = null;
                if (textAttrs != null)
                {
                    cs = GetLinkStyle("", textAttrs, null);
                }
                if ((hlink.State & C1HyperlinkStateEnum.Active) != 0)
                {
                    GetLinkStyle("active", style.ActiveHyperlinkAttrs, textAttrs);
                }
                if ((hlink.State & C1HyperlinkStateEnum.Visited) != 0)
                {                    
                    GetLinkStyle("visited", style.VisitedHyperlinkAttrs, textAttrs);
                }
                if ((hlink.State & C1HyperlinkStateEnum.Hover) != 0)
                {
                    GetLinkStyle("hover", style.HoverHyperlinkAttrs, textAttrs);
                }

                if (cs == null)
                    return null;
                return cs.Name;
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// The order matters: values from LeftFrame upward produce frames, and values above TopPage
        /// make links open in main_frame.
        /// </summary>
        public enum LinksLocationsEnum : int
        {
            None = 0,
            TopPage = 1,
            LeftFrame = 2,
            RightFrame = 3,
            TopFrame = 4,
            BottomFrame = 5,
        }

        public enum LinksModeEnum : int
        {
            None = 0,
            DocumentOutline = 1,
            PageNumbers = 2,
        }
    }
}
