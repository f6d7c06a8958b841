/*
 * Writes a document's pages as one HTML file, built with an XmlWriter that all of HtmlFilterBase's
 * members share. Init opens the writer on the main stream, writes the head with embedded CSS and
 * scripts, and builds the optional navigator sidebar, including a table of contents from the
 * document outlines. It then leaves the body and a content div open. ExportPage adds one section
 * per page, holding an SVG drawn by C1HtmlGraphics, and ExportFinished closes the open elements
 * and flushes. Init must therefore run before the other two. HtmlFilter decides paged or flowing
 * output from the document source's features and its Paged flag, and exchanges settings with
 * HtmlOptionsForm.
 */
using System;
using System.Data;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using System.Text;

using C1.Win.Interop;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Defines the base class for the html based filter classes
    /// </summary>
    public abstract class HtmlFilterBase : GraphicsFilter
    {
        #region Fields
        /// <summary>
        /// Describes sidebar placement
        /// </summary>
        public HtmlFilter.NavigatorPositions NavigatorPosition;
        /// <summary>
        /// Xml document
        /// </summary>
        private XmlWriter _doc;
        /// <summary>
        /// Folder to save images in
        /// </summary>
        private string _imageFolder;
        #endregion

        #region Internal functions
        /// <summary>
        /// Return the number of pages in the document (to be overridden)
        /// </summary>
        /// <returns></returns>
        internal abstract int GetPageCount();
        #endregion

        #region Private functions
        /// <summary>
        /// Encodes a value for use inside a quoted javascript string within an html attribute
        /// </summary>
        /// <param name="value">The value to encode</param>
        private static string EncodeJsString(string value)
        {
            var sb = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                if (char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.' || c == '@' || c == ' ')
                {
                    sb.Append(c);
                }
                else
                {
                    sb.AppendFormat("\\u{0:x4}", (int)c);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Adds javascript to the html
        /// </summary>
        /// <param name="content">Javascript code</param>
        private void AddScript(string content)
        {
            // The script goes in a base64 data URI in src, so its text never reaches the writer's
            // escaping.
            _doc.WriteStartElement("script");
            _doc.WriteAttributeString("type", "text/javascript");
            var data = System.Text.Encoding.UTF8.GetBytes(content);
            _doc.WriteAttributeString("src", "data:text/javascript;base64,"
                                      + System.Convert.ToBase64String(data));
            // WriteFullEndElement forces an explicit closing tag, because the element has no
            // content and would otherwise be written as a self-closing script tag.
            _doc.WriteFullEndElement();
        }
        /// <summary>
        /// Adds CSS styles to the HTML
        /// </summary>
        /// <param name="content">CSS code</param>
        private void AddCSS(string content)
        {
            _doc.WriteStartElement("style");
            _doc.WriteAttributeString("type", "text/css");
            _doc.WriteString(content);
            _doc.WriteEndElement();
        }

        /// <summary>
        /// Whether a one-based page number is exported: inside Range (when set) and not past
        /// MaxPageNumber (when set).
        /// </summary>
        private bool IsPageExported(int pageno)
        {
            // Both limits use one-based numbers. Example: Range null and MaxPageNumber 5 gives
            // true for page 5 and false for page 6.
            return (Range == null || Range.Contains(pageno)) && (!MaxPageNumber.HasValue || pageno <= MaxPageNumber.Value);
        }

        /// <summary>
        /// Adds an outline (bookmark) node and its children
        /// </summary>
        /// <param name="node">The node to add</param>
        private void AddOutlineNode(OutlineNode node)
        {
            // The node is written only if this stays non-empty. Unknown target types and excluded
            // pages leave it empty, which drops the node together with its whole subtree.
            var link = string.Empty;
            var linktarg = node.LinkTarget;
            if (linktarg is C1LinkTargetPage)
            {
                // PageIndex is zero-based, so index 0 gives the link "page1", the same id form
                // ExportPage gives its sections.
                var pageno = (linktarg as C1LinkTargetPage).PageIndex + 1;
                if (IsPageExported(pageno))
                {
                    link = "page" + pageno;
                }
            }
            else if (linktarg is C1LinkTarget)
            {
                int pageno;
                // A caption that parses as an integer is taken as the page number for the export
                // check, while the link itself is still the bookmark.
                if (int.TryParse(node.Caption, out pageno))
                {
                    if (IsPageExported(pageno))
                    {
                        link = (linktarg as C1LinkTarget).Bookmark;
                    }
                }
                else
                {
                    var bookmark = ((C1LinkTarget)linktarg).Bookmark;
                    if (bookmark.StartsWith("@FLXR@"))
                    {
                        // The six-character prefix is removed and the rest must parse as a page
                        // number. Example: "@FLXR@12" checks page 12, while an unparsable
                        // remainder gives no link.
                        if (int.TryParse(bookmark.Substring(6), out pageno)
                            && IsPageExported(pageno))
                        {
                            link = (linktarg as C1LinkTarget).Bookmark;
                        }
                    }
                    else
                    {
                        link = (linktarg as C1LinkTarget).Bookmark;
                    }
                }
            }

            if (link.Length > 0)
            {
                _doc.WriteStartElement("li");
                var hasChildren = node.HasChildren;
                var sb = new StringBuilder();
                if (hasChildren)
                {
                    sb.Append(
                        "<a class='toggleTocChildren' href='javascript:void()' onclick='toggleTocChildren(this)' onmousedown='event.preventDefault()'>+</a>");
                }
                // Placeholder {0} is the JS-encoded link, {1} the caption with invalid XML
                // characters removed and then XML-escaped, and {2} adds double-click toggling only
                // for parents.
                sb.Append(string.Format(
                    "<a href='javascript:void()' onclick='navigate(\"{0}\")' onmousedown='event.preventDefault()'{2}>{1}</a>",
                    EncodeJsString(link),
                    System.Security.SecurityElement.Escape(C1HtmlGraphics.RemoveInvalidXmlChars(node.Caption)),
                    hasChildren ? " ondblclick='toggleTocChildren(this)'" : ""));
                // WriteRaw emits the markup without escaping, so the encoding above is what keeps
                // both the HTML and the inline script well formed.
                _doc.WriteRaw(sb.ToString());
                if (hasChildren)
                {
                    _doc.WriteStartElement("ul");
                    // Child lists start hidden. The recursion goes as deep as the outline tree.
                    _doc.WriteAttributeString("style", "display:none");
                    foreach (var child in node.Children)
                    {
                        AddOutlineNode((OutlineNode)child);
                    }
                    _doc.WriteEndElement();
                }
                _doc.WriteEndElement();
            }
        }
        #endregion

        #region Overridden functions
        /// <summary>
        /// Html-related initialization
        /// </summary>
        internal override void Init()
        {
            // A file name is required only for multi-file output, because the image folder path is
            // derived from it.
            if (string.IsNullOrEmpty(FileName) && !SingleFile)
            {
                throw new Exception(DevStrings.HtmlFilterFileNameIsEmpty);
            }

            if (SingleFile)
            {
                _imageFolder = string.Empty;
            }
            else
            {
                // Example: FileName "C:\out\report.html" gives the folder "C:\out\report_images".
                _imageFolder = string.Format("{0}\\{1}_images",
                                             Path.GetDirectoryName(Path.GetFullPath(FileName)),
                                             Path.GetFileNameWithoutExtension(FileName));
            }

            // Outlines turn on the table of contents part of the navigator.
            var singleParagraph = Document.Outlines.Count > 0;

            var settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;
            // Everything below is written through this writer, which stays open until
            // ExportFinished flushes it.
            _doc = XmlWriter.Create(GetMainStream(), settings);

            _doc.WriteStartElement("html");

            // write header
            _doc.WriteStartElement("head");
            _doc.WriteElementString("title", Path.GetFileNameWithoutExtension(FileName));
            _doc.WriteStartElement("meta");
            _doc.WriteAttributeString("charset", "utf-8");
            _doc.WriteEndElement();

            AddCSS(Utils.GetStringEmbeddedResource("HTMLExportGenericCSS.css"));
            if (IsPaginated())
            {
                AddCSS(Utils.GetStringEmbeddedResource("HTMLExportPagedCSS.css"));
            }
            AddScript(Utils.GetStringEmbeddedResource("HTMLExportGenericJS.js"));

            // Counts only the pages within Range, between 1 and the full page count. Example: a
            // range of pages 3–7 out of 20 gives 5.
            var pages = Range == null ? GetPageCount() : Range.GetPageCount(1, GetPageCount());
            // True for zero or one page, and it disables the Next and Last buttons below.
            var sonepage = pages <= 1;

            // Seeds the globals read by the embedded scripts. Example: 12 pages gives "var curPage
            // = 1;var maxPage = 12;".
            AddScript(string.Format("var curPage = 1;var maxPage = {0};", pages.ToString()));

            // Because | binds tighter than &&, this reads ShowNavigator && (IsPaginated() |
            // singleParagraph). The sidebar needs ShowNavigator plus either paged output or
            // outlines.
            var showNavigator = ShowNavigator && IsPaginated() | singleParagraph;
            if (showNavigator)
            {
                // The [FLOAT] placeholder becomes the enum name, "Left" or "Right". An unset
                // NavigatorPosition is Left, the zero value.
                AddCSS(Utils.GetStringEmbeddedResource("HTMLExportNavigatorCSS.css")
                       .Replace("[FLOAT]", NavigatorPosition.ToString()));
                AddScript(Utils.GetStringEmbeddedResource("HTMLExportNavigatorJS.js"));

                if (IsPaginated())
                {
                    AddCSS(Utils.GetStringEmbeddedResource("HTMLExportPageNavigatorCSS.css"));
                    AddScript(Utils.GetStringEmbeddedResource("HTMLExportPageNavigatorJS.js"));
                }

                if (singleParagraph)
                {
                    var dot = Utils.GetImageEmbeddedResource("dotted.gif");

                    var dotAngle = Utils.GetImageEmbeddedResource("dottedangle.gif");

                    var css = new StringBuilder(Utils.GetStringEmbeddedResource("HTMLExportTocCSS.css"));
                    // In single-file mode the two dotted images are converted to bytes and inlined
                    // as base64 data URIs in place of the CSS image URLs.
                    if (SingleFile)
                    {
                        var cvtr = new ImageConverter();
                        var array = cvtr.ConvertTo(dot, typeof(byte[]));
                        css.Replace("url(rep_images/dotted.gif)",
                                    string.Format("url(data:image/gif;base64,{0})",
                                                  Convert.ToBase64String((byte[])array)));
                        array = cvtr.ConvertTo(dotAngle, typeof(byte[]));
                        css.Replace("url(rep_images/dottedangle.gif)",
                                    string.Format("url(data:image/gif;base64,{0})",
                                                  Convert.ToBase64String((byte[])array)));
                    }
                    else
                    {
                        // Only the folder's own name is used, so the CSS refers to the images
                        // relative to the HTML file. Example: url("report_images/dotted.gif").
                        var imageFolder = Path.GetFileName(_imageFolder);
                        css.Replace("url(rep_images/dotted.gif)", string.Format("url(\"{0}/dotted.gif\")", imageFolder));
                        css.Replace("url(rep_images/dottedangle.gif)",
                                    string.Format("url(\"{0}/dottedangle.gif\")", imageFolder));
                    }

                    AddCSS(css.ToString());

                    AddScript(Utils.GetStringEmbeddedResource("HTMLExportTocJS.js"));

                    // In multi-file mode the images must exist on disk where the CSS points, so
                    // the folder is created if missing and both files are saved there.
                    if (!SingleFile)
                    {
                        if (!Directory.Exists(_imageFolder))
                        {
                            Directory.CreateDirectory(_imageFolder);
                        }

                        dot.Save(_imageFolder + "\\" + "dotted.gif");
                        dotAngle.Save(_imageFolder + "\\" + "dottedangle.gif");
                    }
                }
            }

            // Closes head. The body opened next stays open until ExportFinished.
            _doc.WriteEndElement();

            _doc.WriteStartElement("body");
            if (showNavigator)
            {
                _doc.WriteStartElement("div");
                _doc.WriteAttributeString("id", "navigator");

                // Raw markup is used here so the &lt; entities and the attributes are written
                // exactly as given.
                _doc.WriteRaw("<a id='toggleNavigator' onclick='toggleNavigator(this)' href='javascript:void'>&lt;&lt;</a>");

                // The page navigator appears only in paged mode. First and Back start disabled
                // because curPage starts at 1.
                if (IsPaginated())
                {
                    _doc.WriteStartElement("nav");
                    _doc.WriteAttributeString("id", "navPage");
                    var sb = new StringBuilder();
                    sb.Append(
                        "<button onclick='javascript:navFirst()' id='navFirst' title='{1}' disabled='disabled'>&lt;&lt;</button>");
                    sb.Append(
                        "<button onclick='javascript:navPrev()' id='navPrev' title='{2}' disabled='disabled'>&lt;</button>");
                    sb.Append(
                        "<input type='text' id='navPageNum' title='{3}' value='1' onchange='navMove(this)'/> of <span id='pageNum'>{0}</span><button onclick='javascript:navNext()' id='navNext' title='{4}' {6}>&gt;</button><button onclick='javascript:navLast()' id='navLast' title='{5}' {6}>&gt;&gt;</button>");

                    // The built string is itself the format string. {0} is the page count, {1}–{5}
                    // are button titles, and {6} disables Forward and Last when there is at most
                    // one page.
                    _doc.WriteRaw(string.Format(
                        sb.ToString(),
                        pages.ToString(),
                        "First Page",
                        "Back",
                        "Go to Page",
                        "Forward",
                        "Last Page",
                        sonepage ? " disabled='disabled'" : ""));
                    _doc.WriteEndElement();
                }

                // Builds nav#navToc holding a heading and div#navTocList, with a top-level list of
                // outline nodes. The three end calls close ul, div and nav, in that order.
                if (singleParagraph)
                {
                    _doc.WriteStartElement("nav");
                    _doc.WriteAttributeString("id", "navToc");
                    _doc.WriteRaw(string.Format("<h4>{0}</h4>", "Table of Contents"));
                    _doc.WriteStartElement("div");
                    _doc.WriteAttributeString("id", "navTocList");
                    _doc.WriteStartElement("ul");
                    foreach (OutlineNode node in Document.Outlines)
                    {
                        AddOutlineNode(node);
                    }
                    _doc.WriteEndElement();
                    _doc.WriteEndElement();
                    _doc.WriteEndElement();
                }

                // Closes the navigator div.
                _doc.WriteEndElement();
            }

            // The content div is left open. ExportPage writes its sections into it, and
            // ExportFinished closes it.
            _doc.WriteStartElement("div");
            _doc.WriteAttributeString("id", "content");
        }

        /// <summary>
        /// Deinitialize after the HTML
        /// </summary>
        internal override void Deinit()
        {
            // Only drops the writer reference. Init creates a new writer for the next export.
            _doc = null;
        }
        /// <summary>
        /// Finish the document
        /// </summary>
        internal override void ExportFinished()
        {
            // Closes, in order, the content div, body and html that Init left open.
            _doc.WriteEndElement();
            _doc.WriteEndElement();

            _doc.WriteEndElement();
            // Pushes the buffered output into the main stream.
            _doc.Flush();
        }
        /// <summary>
        /// Process each page
        /// </summary>
        internal override void ExportPage(C1Page page)
        {
            _doc.WriteStartElement("section");
            // The id "page{PageNo}" has the same form as the "pageN" links used by the TOC and the
            // page navigator.
            _doc.WriteAttributeString("id", string.Format("page{0}", page.PageNo));
            // Page size is converted to device-independent pixels and rounded with Math.Round,
            // which rounds halves to even, e.g. 816.5 becomes 816.
            var width =
                (int)Math.Round(Unit.Convert(page.FullWidth, Document.MeasurementUnits, UnitTypeEnum.Dip));
            var height =
                (int)Math.Round(Unit.Convert(page.FullHeight, Document.MeasurementUnits, UnitTypeEnum.Dip));
            _doc.WriteAttributeString("style",
                                      string.Format("width:{0}px;height:{1}px;", width.ToString(), height.ToString()));


            _doc.WriteStartElement("svg");
            // Declares the xlink prefix on the svg element, so xlink attributes written by the
            // graphics inside resolve.
            _doc.WriteAttributeString("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
            _doc.WriteAttributeString("width", width.ToString());
            _doc.WriteAttributeString("height", height.ToString());
            // The graphics object writes straight into the shared writer and is disposed once
            // drawing and link output are done.
            using (var g = new C1HtmlGraphics(_doc, page, _imageFolder, SingleFile, false, false))
            {
                // Draws at the origin with no clip rectangle, then writes the links collected
                // while drawing.
                page.Draw(g, new C1.Win.Interop.Point(0d, 0d), default(Rect?), null, DrawAttrs.Default);
                g.WriteLinks();
            }
            _doc.WriteEndElement();

            // Closes svg first, then the page section.
            _doc.WriteEndElement();
        }
        #endregion

        #region Public members
        /// <summary>
        /// Specifies whether to generate the navigation sidebar for the html
        /// </summary>
        public bool ShowNavigator = true;
        /// <summary>
        /// Specifies whether to save images to a separate folder or
        /// leave them within the html as unreadable base64 data
        /// </summary>
        public bool SingleFile = true;
        #endregion
    }

    /// <summary>
    /// Html output filter
    /// </summary>
    public class HtmlFilter : HtmlFilterBase
    {
        #region Public members
        /// <summary>
        /// Whether to export in paged mode
        /// </summary>
        public bool Paged = false;

        /// <summary>
        /// Possible positions of the navigation sidebar
        /// </summary>
        public enum NavigatorPositions
        {
            /// <summary>
            /// Sidebar on the left
            /// </summary>
            Left = 0,
            /// <summary>
            /// Sidebar on the right
            /// </summary>
            Right = 1,
        }

        #endregion

        #region Internal functions
        /// <summary>
        /// Pages count
        /// </summary>
        /// <returns></returns>
        internal override int GetPageCount()
        {
            // This is the full page count. Init narrows it with Range when one is set.
            return Pages.Count;
        }

        #endregion

        #region Overridden members
        /// <summary>
        /// Check whether the current document is
        /// exported in paginated, or nonpaginated, or both ways
        /// </summary>
        /// <returns>Returns true if exported document should be paginated</returns>
        internal override bool IsPaginated()
        {
            // Paged is used only when the source offers both modes, or when there is no source.
            // Otherwise the only supported mode decides, so a source that supports non-paginated
            // output only gives false.
            if (DocumentSource == null)
            {
                return Paged;
            }
            else
            {
                if (DocumentSource.Features.SupportsPaginated && DocumentSource.Features.SupportsNonPaginated)
                {
                    return Paged;
                }
                else
                {
                    return DocumentSource.Features.SupportsPaginated;
                }
            }

        }

        /// <summary>
        /// Copy filter properties to options form
        /// </summary>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            var f_ = (HtmlOptionsForm)f;
            // Shows the effective mode, not the raw Paged flag. The checkbox is editable only when
            // both modes are possible.
            f_.Paged = IsPaginated();
            f_.PagedEnabled = DocumentSource == null ||
                                 (DocumentSource.Features.SupportsPaginated && DocumentSource.Features.SupportsNonPaginated);
            f_.ShowNavigator = ShowNavigator;
            f_.SingleFile = SingleFile;
        }
        /// <summary>
        /// Copy filter properties from options form
        /// </summary>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            // The cast throws if the form is not an HtmlOptionsForm.
            var f_ = ((HtmlOptionsForm)f);
            Paged = f_.Paged;
            ShowNavigator = f_.ShowNavigator;
            SingleFile = f_.SingleFile;
        }
        #endregion

        #region Public interface

        /// <summary>
        /// Overrides ExportFilter.ExportProvider
        /// </summary>
        public override ExportProvider ExportProvider => ExportProvider.HtmlExportProvider;

        /// <summary>
        /// Returns a value indicating whether this <see cref="ExportFilter"/>
        /// can export a document within the specified range.
        /// </summary>
        /// <param name="rangeType">The <see cref="OutputRangeType"/> to check.</param>
        /// <returns>true if and only if exporting within the specified range
        /// is supported.</returns>
        /// <seealso cref="Range"/>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // A page range is accepted only in paginated mode, whatever the range type.
            return IsPaginated();
        }

        #endregion
    }
}
