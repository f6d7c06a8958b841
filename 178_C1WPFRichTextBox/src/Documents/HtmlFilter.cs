/*
 * Converts HTML text to a BeldaTor document tree and back. Reading parses the HTML into a
 * C1HtmlDocument and gives every element a ComputedStyle. The styles come from a built-in default
 * stylesheet, the document's own style blocks, presentational attributes and inline style
 * attributes. It then walks the body, picks an ElementMapping for each element by tag and CSS
 * display, and turns CSS values into element style properties through the StyleMapping list.
 * Whitespace is collapsed and sibling links are rebuilt at the end. Writing walks the text element
 * tree, maps element types back to tags, and uses the same StyleMapping list to turn properties
 * into CSS, emitted inline or as shared numbered classes. Work that must run on the Dispatcher
 * thread is queued in _delay and run before ConvertedToDocument is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Threading;

namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Instances of the HtmlFilter converts a HTML document from and to a <see cref="BeldaTor"/>.
    /// </summary>
    /// <remarks>
    /// By handling the <see cref="ConvertingHtmlNode"/> event, the default conversion process can be overridden.
    /// </remarks>
    public class HtmlFilter
    {
        /// <summary>
        /// Carries the CSS white-space value from style mapping into ProcessWhitespace, with
        /// "normal" as its default. ProcessWhitespaceCleanup strips it from every element once
        /// whitespace has been processed, so it never reaches the finished document.
        /// </summary>
        internal static readonly StyleProperty WhitespaceProperty = new StyleProperty("normal", true);
        /// <summary>
        /// Marker that ProcessWhitespace sets on runs left empty after collapsing.
        /// ProcessWhitespaceCleanup deletes every child whose style contains this key and renumbers
        /// the remaining siblings.
        /// </summary>
        private static readonly StyleProperty RemoveProperty = new StyleProperty(false, false);

        /// <summary>
        /// Base rules for every conversion. ComputeStyle(C1HtmlDocument) builds a new stylesheet
        /// from them and appends the document's own style blocks. The display values set here drive
        /// FindMapping, so changing a tag's display changes which text element it becomes. For
        /// example, td gets table-cell and becomes a C1TableCell, and head, script and style get
        /// none.
        /// </summary>
        private static readonly CssStylesheet DefaultStylesheet = CssStylesheet.Parse(
            @"html, address,
            blockquote,
            body, dd, div,
            dl, dt, fieldset, form,
            frame, frameset,
            h1, h2, h3, h4,
            h5, h6, noframes,
            ol, p, ul, center,
            dir, hr, menu, pre   { display: block }
            head, meta, title,
            link, style, script { display: none }
            li              { display: list-item }
            table           { display: table }
            tr              { display: table-row }
            thead           { display: table-header-group }
            tbody           { display: table-row-group }
            tfoot           { display: table-footer-group }
            col             { display: table-column }
            colgroup        { display: table-column-group }
            td, th          { display: table-cell }
            th              { font-weight: bolder; text-align: center }
            caption         { text-align: center }
            h1              { font-size: 2em; margin-bottom: .67em }
            h2              { font-size: 1.5em; margin-bottom: .75em }
            h3              { font-size: 1.17em; margin-bottom: .83em }
            h4,
            blockquote, ul,
            fieldset, form,
            ol, dl, dir,
            menu            { margin-bottom: 1.12em }
            h5              { font-size: .83em; margin-bottom: 1.5em }
            h6              { font-size: .75em; margin-bottom: 1.67em }
            h1, h2, h3, h4,
            h5, h6, b,
            strong          { font-weight: bolder }
            blockquote      { margin-left: 40px; margin-right: 40px }
            i, cite, em,
            var, address    { font-style: italic }
            pre, tt, code,
            kbd, samp       { font-family: monospace }
            pre             { white-space: pre }
            button, textarea,
            input, select   { display: inline-block }
            big             { font-size: 1.17em }
            small, sub, sup { font-size: .83em }
            sub             { vertical-align: sub }
            sup             { vertical-align: super }
            s, strike, del  { text-decoration: line-through }
            hr              { border-top: 1px inset; -c1-editable: false }
            ol, ul, dir,
            menu, dd        { margin-left: 40px }
            ol              { list-style-type: decimal }
            ol ul, ul ol,
            ul ul, ol ol    { margin-top: 0; margin-bottom: 0 }
            u, ins          { text-decoration: underline }
            center          { text-align: center }
            b               { font-weight: bold }
            a               { color: blue; text-decoration: underline }

            td, th, tr      { vertical-align: inherit }
            tbody, thead, tfoot, table > tr { vertical-align: middle }

            ol[type=1], li[type=1] { list-style-type: decimal; }
            ol[type=a], li[type=a] { list-style-type: lower-alpha; }
            ol[type=A], li[type=A] { list-style-type: upper-alpha; }
            ol[type=i], li[type=i] { list-style-type: lower-roman; }
            ol[type=I], li[type=I] { list-style-type: upper-roman; }
            ul[type=disc], li[type=disc] { list-style-type: disc; }
            ul[type=circle], li[type=circle] { list-style-type: circle; }
            ul[type=square], li[type=square] { list-style-type: square; }

            table[border] > tr > td, table[border] > tr > th,
            table[border] > thead > tr > td, table[border] > thead > tr > th,
            table[border] > tbody > tr > td, table[border] > tbody > tr > th,
            table[border] > tfoot > tr > td, table[border] > tfoot > tr > th {
                border-width: 1px;
                border-style: solid;
            }

            table[border=0] > tr > td, table[border=0] > tr > th,
            table[border=0] > thead > tr > td, table[border=0] > thead > tr > th,
            table[border=0] > tbody > tr > td, table[border=0] > tbody > tr > th,
            table[border=0] > tfoot > tr > td, table[border=0] > tfoot > tr > th {
                border-width: 0px;
            }

            table[rules], table[frame],
            table[rules] > tr > td, 
            table[rules] > tr > th,
            table[rules] > thead > tr > td, 
            table[rules] > thead > tr > th,
            table[rules] > tbody > tr > td, 
            table[rules] > tbody > tr > th,
            table[rules] > tfoot > tr > td, 
            table[rules] > tfoot > tr > th { 
                border-color: black;
            }

            table[rules] { border-collapse: collapse; }

            table[frame=void] { border-style: hidden hidden hidden hidden; }
            table[frame=above] { border-style: solid hidden hidden hidden; }
            table[frame=below] { border-style: hidden hidden solid hidden; }
            table[frame=hsides] { border-style: solid hidden solid hidden; }
            table[frame=lhs] { border-style: hidden hidden hidden solid; }
            table[frame=rhs] { border-style: hidden solid hidden hidden; }
            table[frame=vsides] { border-style: hidden solid hidden solid; }
            table[frame=box],
            table[frame=border] { border-style: solid solid solid solid; }

            table[rules=groups] > thead, 
            table[rules=groups] > tbody, 
            table[rules=groups] > tfoot {
                border-style: solid;
                border-width: 1px;
            }

            table[rules=rows] > tr, 
            table[rules=rows] > thead > tr,
            table[rules=rows] > tbody > tr, 
            table[rules=rows] > tfoot > tr {
                border-style: solid hidden;
                border-width: 1px 0px;
            }

            table[rules=cols] > tr > td, table[rules=cols] > tr > th,
            table[rules=cols] > thead > tr > td, table[rules=cols] > thead > tr > th,
            table[rules=cols] > tbody > tr > td, table[rules=cols] > tbody > tr > th,
            table[rules=cols] > tfoot > tr > td, table[rules=cols] > tfoot > tr > th {
                border-style: none solid;
                border-width: 0px 1px;
            }

            table[rules=all] > tr > td, table[rules=all] > tr > th,
            table[rules=all] > thead > tr > td, table[rules=all] > thead > tr > th,
            table[rules=all] > tbody > tr > td, table[rules=all] > tbody > tr > th,
            table[rules=all] > tfoot > tr > td, table[rules=all] > tfoot > tr > th {
                border-style: solid;
                border-width: 1px;
            }");

        /// <summary>
        /// Written as the sole text of an empty run, and after auto-height images, when producing
        /// HTML. When reading, a run whose text is exactly this character is emptied but kept, so
        /// an empty run survives a round trip.
        /// </summary>
        private const char ZeroWidthSpace = '\u200B';
        /// <summary>
        /// Stands in for a br element inside text that ConvertContainerFromHtml accumulates.
        /// IsWhitespace does not treat it as collapsible, so it survives whitespace collapsing, and
        /// ProcessWhitespace then turns it into a real newline.
        /// </summary>
        private const char LineSeparator = '\u2028';
        /// <summary>
        /// Written for spaces that HTML would otherwise collapse: leading, trailing and repeated
        /// spaces. When reading, it becomes a plain space after collapsing has been decided, so the
        /// spaces it protects stay.
        /// </summary>
        private const char NonBreakingSpace = '\u00A0';

        /// <summary>
        /// Links an HTML tag and a CSS display value to a text element type and a pair of converter
        /// delegates. Reading selects a mapping by Display, and by HtmlTag where one fits
        /// (FindMapping). Writing selects one by TextElementType, taking the first match in
        /// _elementMappings.
        /// </summary>
        private class ElementMapping
        {
            public string HtmlTag { get; private set; }
            public string Display { get; private set; }
            public Type TextElementType { get; private set; }
            public Func<C1HtmlElement, C1TextElement> ConvertFromHtml { get; private set; }
            public Func<C1TextElement, C1HtmlElement> ConvertToHtml { get; private set; }

            public ElementMapping(string htmlTag, string display, Type elementType,
                Func<C1HtmlElement, C1TextElement> convertFromHtml, Func<C1TextElement, C1HtmlElement> convertToHtml)
            {
                // Both converters are stored exactly as given. The mapping table in the
                // constructor supplies method groups or small lambdas, and FindMapping and Convert
                // call them without null checks.
                HtmlTag = htmlTag;
                Display = display;
                TextElementType = elementType;
                ConvertToHtml = convertToHtml;
                ConvertFromHtml = convertFromHtml;
            }
        }

        /// <summary>
        /// Order matters in both directions. FindMapping falls back to the last entry with a
        /// matching display, and writing takes the first entry whose type matches. For example, the
        /// div "table" section entry comes before the div "block" one.
        /// </summary>
        private List<ElementMapping> _elementMappings;
        /// <summary>
        /// Filled by InitializeStyleMappings in the constructor. Each entry converts one element
        /// style property to CSS and back. FindMapping(CssProperty), ApplyComputedStyle, both
        /// ComputeStyle overloads and ComputeStyle's wrapper filtering all scan it.
        /// </summary>
        private List<StyleMapping> _styleMappings;

        /// <summary>
        /// Builds a mapping whose reader fills a new T from the HTML children through
        /// ConvertContainerFromHtml. Its writer emits a bare element with the given tag;
        /// ComputeStyleAndAttributes and the recursive Convert add styles, attributes and children
        /// afterwards.
        /// </summary>
        private ElementMapping ContainerMapping<T>(string tag, string display) where T : C1TextElement, new()
        {
            return new ElementMapping(tag, display, typeof(T),
                ConvertContainerFromHtml<T>, el => new C1HtmlElement(tag));
        }

        /// <summary>
        /// Gets or sets the dispatcher to use when accessing UI elements like a <see cref="T:C1TextElement.Style"/>.
        /// </summary>
        public Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// Occurs when the conversion of the complete html document has finished.
        /// </summary>
        public event EventHandler ConvertedToDocument;

        /// <summary>
        /// Called once per ConvertToDocument call: at once when nothing was deferred, or otherwise
        /// from the posted Dispatcher callback after every queued action has run.
        /// </summary>
        private void OnConvertedToDocument()
        {
            if (ConvertedToDocument != null)
            {
                ConvertedToDocument(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Actions that Dispatch queued because they were requested off the Dispatcher's thread,
        /// such as image loading and brush producers. ConvertToDocument hands the current list to a
        /// posted callback and replaces the field with a fresh list, so a later conversion starts
        /// empty.
        /// </summary>
        private List<Action> _delay = new List<Action>();

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlFilter"/> class. 
        /// </summary>
        public HtmlFilter()
        {
            // Entries sharing a tag are told apart by display. table and inline-table both give
            // C1Table. Images become inline or block UI containers. div becomes C1Section under
            // either the table or block display. Tags with no entry of their own, such as h1 or
            // th, fall back to the last entry whose display matches.
            _elementMappings = new List<ElementMapping>()
            {
                new ElementMapping("table", "table", typeof(C1Table),
                    ConvertTableFromHtml, ConvertTableToHtml),
                 new ElementMapping("table", "inline-table", typeof(C1Table),
                     ConvertTableFromHtml, ConvertTableToHtml),
                ContainerMapping<C1TableRow>("tr", "table-row"),
                ContainerMapping<C1TableRowGroup>("tbody", "table-row-group"),
                ContainerMapping<C1TableRowGroup>("thead", "table-header-group"),
                ContainerMapping<C1TableRowGroup>("tfoot", "table-footer-group"),
                new ElementMapping("td", "table-cell", typeof(C1TableCell),
                    ConvertCellFromHtml, ConvertCellToHtml),
                new ElementMapping("a", "inline", typeof(C1Hyperlink),
                    ConvertHyperlinkFromHtml, ConvertHyperlinkToHtml),
                new ElementMapping("img", "inline", typeof(C1InlineUIContainer),
                    ConvertImageFromHtml, ConvertImageToHtml),
                new ElementMapping("img", "block", typeof(C1BlockUIContainer),
                    ConvertImageFromHtml, ConvertImageToHtml),
                ContainerMapping<BeldaTor>("body", "block"),
                ContainerMapping<C1Paragraph>("p", "block"),
                new ElementMapping("ol", "block", typeof(C1List),
                    ConvertListFromHtml, ConvertListToHtml),
                new ElementMapping("ul", "block", typeof(C1List),
                    ConvertListFromHtml, ConvertListToHtml),
                ContainerMapping<C1ListItem>("li", "list-item"),
                new ElementMapping("span", "inline", typeof(C1Span),
                    ConvertSpanFromHtml, el => new C1HtmlElement("span")),
                ContainerMapping<C1Section>("div", "table"),
                ContainerMapping<C1Section>("div", "block")
            };
            // The style mappings must exist before any conversion, because both Convert overloads
            // reach them through ApplyComputedStyle and ComputeStyle.
            InitializeStyleMappings();
        }

        /// <summary>
        /// Converts a HTML string to a <see cref="BeldaTor"/>.
        /// </summary>
        /// <param name="html">The string to convert.</param>
        /// <returns>The resulting new <see cref="BeldaTor"/> instance.</returns>
        public BeldaTor ConvertToDocument(string html)
        {
            // Null or empty input skips the parser and returns a document holding one paragraph
            // with one empty run, so the caller still gets a paragraph that can be edited.
            if (string.IsNullOrEmpty(html))
            {
                return new BeldaTor
                {
                    new C1Paragraph { new C1Run() }
                };
            }
            // With a null base URI, relative links and image sources resolve only if the
            // document's own head has a base element with an href.
            return ConvertToDocument(html, null);
        }

        /// <summary>
        /// Converts a HTML string to a <see cref="BeldaTor"/>.
        /// </summary>
        /// <param name="html">The string to convert.</param>
        /// <param name="baseUri">The base URI used to resolve relative URIs that may occur in the HTML string.</param>
        /// <returns>The resulting new <see cref="BeldaTor"/> instance.</returns>
        public BeldaTor ConvertToDocument(string html, Uri baseUri)
        {
            // Parsing also turns each "&#39;" entity into an apostrophe before the tree is built.
            var htmlDoc = ConvertToHtmlDocument(html);
            // Set before ComputeStyle runs, because ComputeStyle reads a head base element's href
            // only when BaseUri is still null. An explicit argument therefore wins over the
            // document's own base.
            htmlDoc.BaseUri = baseUri;
            return ConvertToDocument(htmlDoc);
        }

        /// <summary>
        /// Converts a HTML string to a <see cref="C1HtmlDocument"/>.
        /// </summary>
        /// <param name="html">The string to convert.</param>
        /// <returns>The resulting new <see cref="C1HtmlDocument"/> instance.</returns>
        public C1HtmlDocument ConvertToHtmlDocument(string html)
        {
            // Replaces the numeric apostrophe entity before parsing. ConvertFromDocument makes the
            // same replacement on its output, so apostrophes round-trip as plain characters.
            return HtmlDocumentBuilder.Parse(html.Replace("&#39;", "'"));
        }

        /// <summary>
        /// Converts a <see cref="C1HtmlDocument"/> to a <see cref="BeldaTor"/>.
        /// </summary>
        /// <param name="htmlDoc">The <see cref="C1HtmlDocument"/> to convert.</param>
        /// <returns>The resulting new <see cref="BeldaTor"/> instance.</returns>
        public BeldaTor ConvertToDocument(C1HtmlDocument htmlDoc)
        {
            // Styles are computed for the whole tree first, because FindMapping, every Apply
            // delegate and the wrapper filtering in Convert read ComputedStyle, and those values
            // must already be there.
            ComputeStyle(htmlDoc);
            var document = new BeldaTor();

            // Only the first body among the root's element children is converted. Head content
            // matters only through the style rules and base URI gathered in ComputeStyle.
            foreach (var rootNode in htmlDoc.Root.Children.OfType<C1HtmlElement>())
            {
                if (rootNode.Name == "body")
                {
                    // The body's id, name, title and CSS are applied to the document itself,
                    // because the body's own converted element is unwrapped just below.
                    ApplyStyleAndAttributes(rootNode, document);
                    // Convert adds whatever the body converts to as a child of the document. The
                    // code below takes the first child, detaches it and moves its children
                    // directly under the document, removing the wrapper level created for body.
                    Convert(document, rootNode);
                    var container = document.Children.FirstOrDefault();
                    if (container == null)
                    {
                        break;
                    }
                    // Remove and AddElement bracket each structural change with
                    // PreventCollectionChanged. Clear below gets the same bracket by hand.
                    Remove(container);
                    // The children are copied into a list before Clear, so they can be re-added to
                    // the document after the wrapper lets go of them.
                    var block = container.Children.ToList();
                    container.PreventCollectionChanged = true;
                    container.Children.Clear();
                    container.PreventCollectionChanged = false;
                    foreach (var element in block)
                    {
                        AddElement(document, element);
                    }

                    break;
                }
            }

            // Runs only after the whole tree exists, because deciding whether whitespace at a
            // run's edge is collapsible means looking at the neighbouring content through text
            // pointers.
            ProcessWhitespace(document);

            // If image or brush work was deferred and a Dispatcher is set, those actions run on
            // the Dispatcher later and ConvertedToDocument is raised only after them. The document
            // is returned before then, so the event, not the return, signals that deferred values
            // are in place.
            if (_delay.Count > 0 && Dispatcher != null)
            {
                // The pending list is captured and the field reset, so the posted callback runs
                // exactly this conversion's actions.
                var d = _delay;
                _delay = new List<Action>();
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (var a in d)
                    {
                        a();
                    }
                    OnConvertedToDocument();
                }));
            }
            else
            {
                OnConvertedToDocument();
            }

            // Makes sure the document starts with a block. Inline content before the first block,
            // or the whole child list when there is no block, is moved into a new paragraph at
            // index 0. For example, [Run, Span, Paragraph] has its first block at index 2, so two
            // children move and the result is [new Paragraph, Paragraph].
            var firstBlock = document.Children.OfType<C1Block>().FirstOrDefault();
            if (firstBlock == null || firstBlock.Index > 0)
            {
                var p = new C1Paragraph();
                document.PreventCollectionChanged = true;
                ((C1TextElement)p).PreventCollectionChanged = true;
                var count = firstBlock == null ? document.Children.Count : firstBlock.Index;
                for (int i = 0; i < count; i++)
                {
                    // Index 0 is always taken, because each Remove shifts the remaining children
                    // down one place.
                    var el = document.Children[0];
                    document.Children.Remove(el);
                    p.Children.Add(el);
                }
                document.Children.Insert(0, p);
                document.PreventCollectionChanged = false;
                ((C1TextElement)p).PreventCollectionChanged = false;
            }

            return document;
        }

        /// <summary>
        /// Occurs before the <see cref="M:Convert"/> method converts a <see cref="C1HtmlNode"/>.
        /// </summary>
        public event EventHandler<ConvertingHtmlNodeEventArgs> ConvertingHtmlNode;

        /// <summary>
        /// Occurs after the <see cref="M:Convert"/> method has converted a <see cref="C1HtmlNode"/>.
        /// </summary>
        public event EventHandler<ConvertedHtmlNodeEventArgs> ConvertedHtmlNode;

        /// <summary>
        /// Converts a <see cref="C1HtmlNode"/> into <see cref="C1TextElement"/> objects.
        /// </summary>
        /// <param name="parent">The parent document element.</param>
        /// <param name="node">The <see cref="C1HtmlNode"/> to be converted.</param>
        public void Convert(C1TextElement parent, C1HtmlNode node)
        {
            // A handler that sets Handled takes over this node completely: nothing is added to
            // parent by the default path, and ConvertedHtmlNode is not raised.
            if (ConvertingHtmlNode != null)
            {
                var e = new ConvertingHtmlNodeEventArgs(parent, node);
                ConvertingHtmlNode(this, e);
                if (e.Handled)
                {
                    return;
                }
            }

            C1TextElement element;

            // A text node becomes one run holding the raw text. Collapsing whitespace and decoding
            // line separators happen later in ProcessWhitespace.
            if (node is C1HtmlText)
            {
                var n = node as C1HtmlText;
                element = new C1Run { Text = n.Text };
                AddElement(parent, element);
            }
            else
            {
                // Any node that is not text is handled as an element.
                var htmlElement = node as C1HtmlElement;
                // script and style content never becomes document text. Style blocks have already
                // been merged into the stylesheet by ComputeStyle.
                if (htmlElement.Name == "script" || htmlElement.Name == "style")
                {
                    return;
                }

                // Mapping is null only when no entry has the element's display, for example
                // display none or inline-block. Such elements are converted as spans, which
                // ConvertSpanFromHtml may then unwrap to their single child.
                var mapping = FindMapping(htmlElement);
                element = mapping != null
                    ? mapping.ConvertFromHtml(htmlElement)
                    : ConvertSpanFromHtml(htmlElement);

                if (!(element is C1Span || element is C1Section) ||
                    (element.Children.Any() || htmlElement.Name != "div" || htmlElement.Name != "span"))
                {
                    // Flattens a wrapper that holds one child of the same kind (section in
                    // section, span in span), unless a hyperlink is involved. The child is added
                    // instead. The wrapper's id, name and title are dropped where the child
                    // already has them, and ComputeStyle removes wrapper CSS the child already
                    // sets. For example, in <div style="color:red"><div
                    // style="color:blue">x</div></div> the inner section keeps blue.
                    if ((element is C1Section && element.Children.Count == 1 && element.Children[0] is C1Section ||
                         element is C1Span && element.Children.Count == 1 && element.Children[0] is C1Span) &&
                        !(element is C1Hyperlink) && !(element.Children[0] is C1Hyperlink))
                    {
                        var child = element.Children[0];
                        AddElement(parent, child);
                        if (!string.IsNullOrEmpty(child.Id))
                        {
                            htmlElement.Attributes.Remove("id");
                        }
                        if (!string.IsNullOrEmpty(child.Name))
                        {
                            htmlElement.Attributes.Remove("name");
                        }
                        // The title attribute maps to ToolTipProperty in ApplyStyleAndAttributes,
                        // so this check stops the wrapper's title from replacing the child's
                        // tooltip.
                        if (child.Style.Contains(C1TextElement.ToolTipProperty))
                        {
                            htmlElement.Attributes.Remove("title");
                        }

                        // ComputeStyle must run before ApplyStyleAndAttributes, so only CSS the
                        // child lacks is copied down from the wrapper.
                        ComputeStyle(htmlElement, child);
                        ApplyStyleAndAttributes(htmlElement, child);
                    }
                    else if ((element is C1Section || element is C1Span && !(element is C1Hyperlink)) &&
                             element.Children.Count == 1 && element.Children[0] is C1Run)
                    {
                        var child = element.Children[0];
                        AddElement(parent, element);
                        // Matches by tag name, so h1 to h6 keep their font size and margins at the
                        // container level rather than having them pushed onto the text run.
                        if (new List<string>() { "h1", "h2", "h3", "h4", "h5", "h6" }.Contains(htmlElement.Name))
                        {
                            ApplyStyleAndAttributes(htmlElement, element);
                        }
                        else
                        {
                            ComputeStyle(htmlElement, child);
                            ApplyStyleAndAttributes(htmlElement, child);
                        }
                    }
                    else if (element is C1Span && element.Children.OfType<C1Hyperlink>().Any())
                    {
                        foreach (var child in element.Children)
                        {
                            AddElement(parent, child);
                            ApplyStyleAndAttributes(htmlElement, child);
                        }
                    }
                    else if ((htmlElement.Name == "div" || htmlElement.Name == "span") &&
                             (element is C1Span || element is C1Section) && element.Children.Count == 0)
                    {
                        var child = new C1Run { Text = "" };
                        element.Children.Add(child);
                        AddElement(parent, element);
                        ComputeStyle(htmlElement, child);
                        ApplyStyleAndAttributes(htmlElement, child);
                    }
                    else
                    {
                        // An anchor without a usable href is not kept as a link. Its color and
                        // decoration, which come from the default a rule, are removed first so the
                        // children do not look like links, and then the children are moved up to
                        // the parent.
                        var hyperlink = element as C1Hyperlink;
                        if (hyperlink != null && hyperlink.NavigateUri == null)
                        {
                            htmlElement.ComputedStyle.Remove(CssProperty.Color);
                            htmlElement.ComputedStyle.Remove(CssProperty.TextDecoration);
                            foreach (var child in element.Children)
                            {
                                AddElement(parent, child);
                                ApplyStyleAndAttributes(htmlElement, child);
                            }
                        }
                        else
                        {
                            // Default path: the converted element is added as is, and the HTML
                            // element's id, name, title and CSS are applied to it.
                            AddElement(parent, element);
                            ApplyStyleAndAttributes(htmlElement, element);
                        }
                    }
                }

                // When Dispatch ran the image work synchronously, the container already holds a
                // BitmapImage here and the element's explicit height and width are copied onto it
                // through ImageAttach. When the work was deferred, Content is still unset and this
                // step does nothing.
                BitmapSource img = null;
                var container = element as C1InlineUIContainer;
                if (container != null)
                {
                    img = container.Content as BitmapImage;
                }
                else
                {
                    var container2 = element as C1BlockUIContainer;
                    if (container2 != null)
                    {
                        img = container2.Content as BitmapImage;
                    }
                }

                if (img != null)
                {
                    if (element.Style.Contains(C1TextElement.HeightProperty))
                    {
                        img.SetValue(ImageAttach.HeightProperty, element.Height.Value);
                    }
                    if (element.Style.Contains(C1TextElement.WidthProperty))
                    {
                        img.SetValue(ImageAttach.WidthProperty, element.Width.Value);
                    }
                }

                // For everything except images, the width and height are clamped into any pixel
                // min and max set on the element (see ResetStyleValue). Images are sized by
                // SetContainerSize instead.
                if (htmlElement.Name != "img")
                {
                    ResetStyleValue(element, C1TextElement.WidthProperty, C1TextElement.MaxWidthProperty, C1TextElement.MinWidthProperty);
                    ResetStyleValue(element, C1TextElement.HeightProperty, C1TextElement.MaxHeightProperty, C1TextElement.MinHeightProperty);
                }
                if (htmlElement.Name == "img")
                {
                    // Insert a ZWSP after an image with automatic height
                    if (element.Height.IsAuto)
                    {
                        // The run holds only the zero width space. ProcessWhitespace later empties
                        // it to "" but keeps it, so an empty run follows the image.
                        AddElement(parent, new C1Run { Text = ZeroWidthSpace.ToString() });
                    }
                }
            }

            // The element reported is the one created by the mapping. When a wrapper was flattened
            // or dissolved above, this may not be the element that was actually added to parent.
            if (ConvertedHtmlNode != null)
            {
                ConvertedHtmlNode(this, new ConvertedHtmlNodeEventArgs(node, element));
            }
        }

        /// <summary>
        /// Prepares a wrapper's CSS before it is applied to a child. For each style property the
        /// child already has, the CSS properties of its StyleMapping are removed from the wrapper,
        /// so the child's own values are not overwritten. Text decoration is merged instead: an
        /// underlined child inside a line-through wrapper ends up with both decorations.
        /// </summary>
        private void ComputeStyle(C1HtmlElement htmlElement, C1TextElement el)
        {
            var remove = new List<CssProperty>();

            foreach (var style in el.ComputedStyle)
            {
                var m = _styleMappings.Where(e => e.StyleProperty == style.Key).ToList();
                if (m != null && m.Count > 0)
                {
                    // Only the CSS property list of the first matching mapping is used for each
                    // child style key.
                    remove.AddRange(m.Select(e => e.CssProperties).First());
                }
            }

            var textDeco = el.ComputedStyle.Values.Where(e => e is C1TextDecorationCollection).ToList();
            foreach (var r in remove)
            {
                if (r.Name == "text-decoration")
                {
                    if (textDeco.Count > 0)
                    {
                        var t = new C1TextDecorationCollection();
                        foreach (var d in textDeco)
                        {
                            foreach (var a in d as C1TextDecorationCollection)
                            {
                                t.Add(a);
                            }
                        }
                        // The wrapper's decorations are appended to the child's collection,
                        // skipping any already present, so no decoration appears twice.
                        if (htmlElement.ComputedStyle.Keys.Contains(r))
                        {
                            foreach (var c in htmlElement.ComputedStyle[r] as C1TextDecorationCollection)
                            {
                                if (!t.Contains(c))
                                {
                                    t.Add(c);
                                }
                            }
                        }
                        htmlElement.ComputedStyle[r] = t;
                    }
                }
                else if (htmlElement.ComputedStyle.Keys.Contains(r))
                {
                    htmlElement.ComputedStyle.Remove(r);
                }
            }
        }

        /// <summary>
        /// Acts only when a min or max is set. The value is clamped, and only pixel bounds take
        /// part. For example, width 500px with max-width 300px gives Min(500, 300) = 300. The
        /// result is written straight into CodedDictionary.
        /// </summary>
        private void ResetStyleValue(C1TextElement element, StyleProperty property, StyleProperty maxProperty, StyleProperty minProperty)
        {
            if (element.Style.Contains(maxProperty) || element.Style.Contains(minProperty))
            {
                var p = GetStyleValue(element, property);
                var max = GetStyleValue(element, maxProperty);
                var min = GetStyleValue(element, minProperty);
                if (min.UnitType == C1LengthUnitType.Pixel)
                {
                    p = C1Length.Max(min, p);
                }
                if (max.UnitType == C1LengthUnitType.Pixel)
                {
                    p = C1Length.Min(p, max);
                }
                element.Style.CodedDictionary[property] = p;
            }
        }

        /// <summary>
        /// Falls back to the property's default when the element has not set it. The cast assumes
        /// the property holds a C1Length, as the width, height and min/max properties passed in by
        /// Convert do.
        /// </summary>
        private C1Length GetStyleValue(C1TextElement element, StyleProperty property)
        {
            if (!element.Style.Contains(property))
            {
                return (C1Length)property.DefaultValue;
            }
            return (C1Length)element.Style.CodedDictionary[property];
        }

        /// <summary>
        /// Copies id and name, and the title as an HTML-decoded tooltip, then applies every
        /// computed CSS property through its style mapping. Callers that flatten wrappers remove
        /// duplicate attributes first, because later values overwrite earlier ones here.
        /// </summary>
        private void ApplyStyleAndAttributes(C1HtmlElement htmlElement, C1TextElement element)
        {
            string value;
            if (htmlElement.Attributes.TryGetValue("id", out value))
            {
                element.Id = value;
            }
            if (htmlElement.Attributes.TryGetValue("name", out value))
            {
                element.Name = value;
            }
            if (htmlElement.Attributes.TryGetValue("title", out value))
            {
                element.InternalSetValue(C1TextElement.ToolTipProperty, WebUtility.HtmlDecode(value));
            }
            ApplyComputedStyle(htmlElement, element);
        }

        /// <summary>
        /// Treats a missing display as inline. A td that is not display none always takes the td
        /// mapping, whatever its display. Otherwise an entry matching both display and tag (tag
        /// compared case-insensitively) wins, and failing that, the last entry with the same
        /// display. For example, h1 (block) falls back to div "block" and becomes a C1Section, and
        /// th (table-cell) falls back to td and becomes a C1TableCell.
        /// </summary>
        private ElementMapping FindMapping(C1HtmlElement element)
        {
            object display;
            if (!element.TryGetStyleValue(CssProperty.Display, out display))
            {
                display = "inline";
            }

            ElementMapping fallbackMapping = null;

            if (element.Name == "td" && !display.Equals("none"))
            {
                fallbackMapping = _elementMappings.FirstOrDefault(em => em.HtmlTag.Equals(element.Name));
            }
            else
            {
                // find a mapping for the display and html name, else use the mapping for the display
                foreach (var mapping in _elementMappings)
                {
                    if (mapping.Display.Equals(display))
                    {
                        if (mapping.HtmlTag.Equals(element.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            return mapping;
                        }
                        fallbackMapping = mapping;
                    }
                }
            }

            return fallbackMapping;
        }

        /// <summary>
        /// Walks every element with an explicit stack. Runs under white-space normal, nowrap or
        /// pre-line collapse each whitespace sequence to one space, dropping it at block edges or
        /// after collapsible whitespace. For example, "a  b" under normal becomes "a b": the first
        /// space is dropped because the next character is whitespace, and the second is kept. Runs
        /// under pre and pre-wrap are copied unchanged.
        /// </summary>
        private static void ProcessWhitespace(BeldaTor document)
        {
            var stack = new Stack<C1TextElement>();
            stack.Push(document);

            while (stack.Count > 0)
            {
                var element = stack.Pop();

                // Children are pushed before the current run is handled. Runs normally have no
                // children, so this mainly drives the walk through containers.
                foreach (var child in element.Children)
                {
                    stack.Push(child);
                }

                var run = element as C1Run;
                if (run != null)
                {
                    // Compute Whitespace

                    var ws = run.GetValue<string>(WhitespaceProperty);
                    // True for normal, nowrap and pre-line: runs of spaces and tabs collapse.
                    var collapseWs = CollapseWs(ws);
                    // True for every value except normal and nowrap, meaning newlines are kept.
                    // Under pre-line both flags hold, so newlines stay while spaces collapse.
                    var collapseWs2 = ws != "normal" && ws != "nowrap";

                    // Convert text

                    var str = new StringBuilder(run.Text.Length);

                    for (int i = 0; i < run.Text.Length; i++)
                    {
                        var ch = run.Text[i];
                        switch (ch)
                        {
                            case '\n':
                            case '\r':
                            case '\t':
                            case ' ':
                                // When newlines are kept, CR and LF are appended unchanged and
                                // skip the collapsing logic. Otherwise they are treated as
                                // ordinary spaces.
                                if (ch == '\n' || ch == '\r')
                                {
                                    if (collapseWs2)
                                    {
                                        str.Append(ch);
                                        break;
                                    }
                                    ch = ' ';
                                }
                                if (collapseWs)
                                {
                                    bool remove = false;

                                    // For the last character, looks ahead past inline tags for the
                                    // next text or block tag. Trailing whitespace is dropped
                                    // before a block boundary or at the end of the document, but
                                    // kept when the text continues in a following inline element.
                                    if (i == run.Text.Length - 1)
                                    {
                                        var pointer = FindContent(run.ContentEnd, LogicalDirection.Forward);
                                        remove = pointer == null || pointer.Symbol is Tag;
                                    }
                                    else
                                    {
                                        remove = IsWhitespace(run.Text[i + 1]);
                                    }

                                    // Only while nothing has been written for this run yet.
                                    // Leading whitespace is dropped at a block start, at the very
                                    // beginning, or after collapsible whitespace at the end of the
                                    // previous content, so two adjacent runs do not both
                                    // contribute a space.
                                    if (!remove && str.Length == 0)
                                    {
                                        var pointer = FindContent(run.ContentStart, LogicalDirection.Backward);
                                        remove = pointer == null ||
                                                 pointer.Symbol is Tag ||
                                                 (IsWhitespace(pointer.Symbol) &&
                                                  CollapseWs(pointer.Element.GetValue<string>(WhitespaceProperty)));
                                    }

                                    if (remove)
                                    {
                                        break;
                                    }

                                    str.Append(' ');
                                    break;
                                }
                                str.Append(ch);
                                break;

                            // A br becomes a real newline at this stage, after collapsing, so a
                            // line break is never merged with nearby spaces.
                            case LineSeparator:
                                str.Append('\n');
                                break;

                            // Appended as a plain space without any collapse check. IsWhitespace
                            // does not count a no-break space, so "a", no-break space, space, "b"
                            // keeps both spaces and becomes "a  b".
                            case NonBreakingSpace:
                                str.Append(' ');
                                break;

                            default:
                                str.Append(ch);
                                break;
                        }
                    }
                    run.Text = str.ToString();
                    // An emptied run is marked for removal unless it is the only child of a
                    // section or span. That exception keeps the placeholder runs created for empty
                    // div and span elements.
                    if (run.Text.Length == 0)
                    {
                        if (!(run.Parent is C1Section) && !(run.Parent is C1Span) || run.Parent.Children.Count != 1)
                        {
                            run.SetValue(RemoveProperty, true);
                        }
                        continue;
                    }
                    // A run that is exactly one zero width space is emptied but kept, which
                    // restores the empty runs that ConvertRunToHtml writes out as that character.
                    if (run.Text == ZeroWidthSpace.ToString())
                    {
                        run.Text = "";
                    }
                }
            }

            // Runs are only marked in the first pass. Removing them in a second pass means
            // FindContent still sees every run while edge whitespace is being decided.
            ProcessWhitespaceCleanup(null, document);
        }

        /// <summary>
        /// Recursively strips WhitespaceProperty, deletes children marked with RemoveProperty, and
        /// rebuilds Index, PreviousSibling and NextSibling for the children that remain. For
        /// example, [A, marked, B] ends up as A at index 0 and B at index 1, with A.NextSibling set
        /// to B.
        /// </summary>
        private static void ProcessWhitespaceCleanup(C1TextElement parent, C1TextElement element)
        {
            element.Style.Remove(WhitespaceProperty);

            C1TextElement previous = null;
            int i = 0;

            while (i < element.Children.Count)
            {
                var child = element.Children[i];

                if (child.Style.ContainsKey(RemoveProperty))
                {
                    // The index is not advanced after a removal, because the next child shifts
                    // into position i.
                    element.UnsafeCollectionChange = true;
                    element.Remove(i, 1);
                    element.UnsafeCollectionChange = false;
                    continue;
                }

                child.Index = i++;
                child.PreviousSibling = previous;
                child.NextSibling = null;

                if (previous != null)
                {
                    previous.NextSibling = child;
                }
                previous = child;

                ProcessWhitespaceCleanup(element, child);
            }
        }

        /// <summary>
        /// Only ASCII space, tab, LF and CR count. No-break space, zero width space and the line
        /// separator do not, which is why those characters survive collapsing.
        /// </summary>
        private static bool IsWhitespace(char ch)
        {
            return ch.Equals(' ') || ch.Equals('\t') || ch.Equals('\n') || ch.Equals('\r');
        }

        /// <summary>
        /// Pointer symbols may be tags rather than characters, so only boxed chars are checked.
        /// </summary>
        private static bool IsWhitespace(object c)
        {
            return c is char && IsWhitespace((char)c);
        }

        /// <summary>
        /// Finds the nearest position in the given direction whose symbol is a character or a block
        /// element's tag. Inline element tags are skipped, so whitespace at a span boundary is
        /// judged against the text beyond the span.
        /// </summary>
        private static C1TextPointer FindContent(C1TextPointer pos, LogicalDirection direction)
        {
            return pos.GetClosestPointer(direction, p =>
            {
                var symbol = p.Symbol as Tag;
                return symbol == null || symbol.Element is C1Block;
            });
        }

        /// <summary>
        /// These three values collapse runs of spaces and tabs. pre and pre-wrap keep them.
        /// </summary>
        private static bool CollapseWs(string ws)
        {
            return ws == "normal" || ws == "nowrap" || ws == "pre-line";
        }

        /// <summary>
        /// Builds the stylesheet for one document from DefaultStylesheet plus the rules of style
        /// elements that are direct children of head and then of body, in that order. Later rules
        /// overwrite earlier ones for the same property in ComputeStyle(element, stylesheet). A
        /// malformed base href is ignored.
        /// </summary>
        private static void ComputeStyle(C1HtmlDocument document)
        {
            var stylesheet = new CssStylesheet(DefaultStylesheet);

            var head = document.Root.Children.OfType<C1HtmlElement>().FirstOrDefault(c => c.Name == "head");
            if (head != null)
            {
                foreach (var headNode in head.Children.OfType<C1HtmlElement>())
                {
                    if (headNode.Name == "style")
                    {
                        var s = new StringBuilder();
                        foreach (var text in headNode.Children.OfType<C1HtmlText>())
                        {
                            s.Append(text.Text);
                        }

                        var css = CssStylesheet.Parse(s.ToString());
                        stylesheet.Rulesets.AddRange(css.Rulesets);
                    }
                    else if (headNode.Name == "base" && document.BaseUri == null && headNode.Attributes.Keys.Contains("href"))
                    {
                        try
                        {
                            document.BaseUri = new Uri(headNode.Attributes["href"], UriKind.RelativeOrAbsolute);
                        }
                        catch
                        {
                            // ignore
                        }
                    }
                }
            }

            var body = document.Root.Children.OfType<C1HtmlElement>().FirstOrDefault(c => c.Name == "body");
            if (body != null)
            {
                foreach (var bodyNode in body.Children.OfType<C1HtmlElement>())
                {
                    if (bodyNode.Name == "style")
                    {
                        var s = new StringBuilder();
                        foreach (var text in bodyNode.Children.OfType<C1HtmlText>())
                        {
                            s.Append(text.Text);
                        }

                        var css = CssStylesheet.Parse(s.ToString());
                        stylesheet.Rulesets.AddRange(css.Rulesets);
                    }
                }
            }

            // Computation starts at the root html element and recurses through every descendant
            // element.
            ComputeStyle(document.Root, stylesheet);
        }

        /// <summary>
        /// Fills an element's ComputedStyle in increasing precedence: matching stylesheet rules in
        /// list order, then presentational attributes, then the inline style attribute. A later
        /// assignment to the same property overwrites an earlier one. It then recurses into child
        /// elements.
        /// </summary>
        private static void ComputeStyle(C1HtmlElement element, CssStylesheet stylesheet)
        {
            // Cleared first, so recomputing a document gives the same result instead of piling up
            // stale values.
            element.ComputedStyle.Clear();

            foreach (var ruleset in stylesheet.Rulesets)
            {
                if (ruleset.Match(element))
                {
                    AddDeclarations(element, ruleset.Declarations);
                }
            }

            ComputeAttributeStyle(element);

            string styleAttrib;
            if (element.Attributes.TryGetValue("style", out styleAttrib))
            {
                AddDeclarations(element, CssStylesheet.ParseDeclarations(styleAttrib));
            }

            foreach (var child in element.Children.OfType<C1HtmlElement>())
            {
                ComputeStyle(child, stylesheet);
            }
        }

        /// <summary>
        /// Turns legacy presentational attributes into CSS properties. Element-specific attributes
        /// come first. width, height and align are applied to every element, so &lt;td
        /// align=center&gt; sets text-align center. The table's own align is read separately by
        /// ConvertTableFromHtml.
        /// </summary>
        private static void ComputeAttributeStyle(C1HtmlElement element)
        {
            switch (element.Name)
            {
                case "font":
                case "basefont":
                    ParseAndApply(element, "face", CssProperty.FontFamily);
                    ParseAndApply(element, "color", CssProperty.Color);

                    if (element.Attributes.ContainsKey("size"))
                    {
                        var size = element.Attributes["size"];

                        // Only the sign of a relative size counts: "+1" and "+3" both give larger,
                        // which ApplyFontSize later turns into +2 pixels.
                        if (size.StartsWith("+", StringComparison.Ordinal))
                        {
                            element.ComputedStyle[CssProperty.FontSize] = "larger";
                        }
                        else if (size.StartsWith("-", StringComparison.Ordinal))
                        {
                            element.ComputedStyle[CssProperty.FontSize] = "smaller";
                        }

                        double n;
                        if (!size.StartsWith("+", StringComparison.Ordinal) && !size.StartsWith("-", StringComparison.Ordinal)
                            && double.TryParse(size, NumberStyles.Number, CultureInfo.InvariantCulture, out n))
                        {
                            // The value is clamped to 1 to 7 before being truncated. For example,
                            // size "2.5" truncates to 2 and gives 13px, size "0" clamps to 1 and
                            // gives 10px, and size "9" clamps to 7 and gives 48px.
                            n = Math.Max(1, Math.Min(7, n));
                            switch ((int)n)
                            {
                                case 1:
                                    element.ComputedStyle[CssProperty.FontSize] = new C1CssLength(10, C1CssUnit.Px);
                                    break;
                                case 2:
                                    element.ComputedStyle[CssProperty.FontSize] = new C1CssLength(13, C1CssUnit.Px);
                                    break;
                                case 3:
                                    element.ComputedStyle[CssProperty.FontSize] = new C1CssLength(16, C1CssUnit.Px);
                                    break;
                                case 4:
                                    element.ComputedStyle[CssProperty.FontSize] = new C1CssLength(18, C1CssUnit.Px);
                                    break;
                                case 5:
                                    element.ComputedStyle[CssProperty.FontSize] = new C1CssLength(24, C1CssUnit.Px);
                                    break;
                                case 6:
                                    element.ComputedStyle[CssProperty.FontSize] = new C1CssLength(32, C1CssUnit.Px);
                                    break;
                                case 7:
                                    element.ComputedStyle[CssProperty.FontSize] = new C1CssLength(48, C1CssUnit.Px);
                                    break;
                            }
                        }
                    }
                    break;

                case "img":
                    // hspace and vspace set only the left and top margins.
                    ParseAndApply(element, "hspace", CssProperty.MarginLeft);
                    ParseAndApply(element, "vspace", CssProperty.MarginTop);
                    break;

                case "table":
                    ParseAndApply(element, "cellspacing", CssProperty.BorderSpacing);
                    break;

                case "th":
                case "td":
                    // Finds the enclosing table by stepping up from the cell through a row and an
                    // optional row group. For example, td goes to tr, then tbody, then table.
                    // cellpadding is then read from that table's attributes.
                    var parent = element.Parent;
                    if (parent != null && new[] { "tr", "thead", "tbody", "tfoot" }.Contains(parent.Name))
                    {
                        parent = parent.Parent;
                        if (parent != null && new[] { "thead", "tbody", "tfoot" }.Contains(parent.Name))
                        {
                            parent = parent.Parent;
                        }
                    }
                    if (parent != null && parent.Name == "table")
                    {
                        ParseAndApply(element, parent.Attributes, "cellpadding", CssProperty.Padding);
                    }
                    break;
            }

            switch (element.Name)
            {
                case "body":
                case "table":
                case "tr":
                case "th":
                case "td":
                    // The bgColor attribute feeds the background property, which is expanded into
                    // background-color for ApplyBackground.
                    ParseAndApply(element, "bgColor", CssProperty.Background);
                    break;
            }

            switch (element.Name)
            {
                case "table":
                case "img":
                    // A border attribute on a table or image makes all four sides solid with the
                    // given width, for example border="2" becomes 2px. Cells get their borders
                    // from the table[border] rules in DefaultStylesheet.
                    if (element.Attributes.ContainsKey("border"))
                    {
                        element.ComputedStyle[CssProperty.BorderLeftStyle] =
                            element.ComputedStyle[CssProperty.BorderTopStyle] =
                            element.ComputedStyle[CssProperty.BorderRightStyle] =
                            element.ComputedStyle[CssProperty.BorderBottomStyle] = "solid";
                        ParseAndApply(element, "border", CssProperty.BorderWidth);
                    }
                    break;
            }

            switch (element.Name)
            {
                case "col":
                case "colgroup":
                case "tbody":
                case "tfoot":
                case "thead":
                case "td":
                case "th":
                case "tr":
                    // valign maps to vertical-align only on table parts and columns.
                    ParseAndApply(element, "valign", CssProperty.VerticalAlign);
                    break;
            }

            ParseAndApply(element, "width", CssProperty.Width);
            ParseAndApply(element, "height", CssProperty.Height);
            ParseAndApply(element, "align", CssProperty.TextAlign);
        }

        private static void ParseAndApply(C1HtmlElement element, string attribute, CssProperty property)
        {
            ParseAndApply(element, element.Attributes, attribute, property);
        }

        /// <summary>
        /// A bare integer gets "px" appended, so "200" becomes "200px", while "50%" or "red" pass
        /// through unchanged. The result is tokenized and parsed by the property's own parser, and
        /// each declaration produced is written into ComputedStyle.
        /// </summary>
        private static void ParseAndApply(C1HtmlElement element, IDictionary<string, string> attributes, string attribute, CssProperty property)
        {
            string attrib;
            if (attributes.TryGetValue(attribute, out attrib))
            {
                int i = 0;

                if (Regex.Match(attrib, "^[0-9]+$").Success)
                {
                    attrib = attrib + "px";
                }
                AddDeclarations(element, property.Parse(CssTokenizer.Tokenize(attrib, false), ref i));
            }
        }

        /// <summary>
        /// Each declaration overwrites any earlier value for the same property, which is how the
        /// precedence order in ComputeStyle takes effect.
        /// </summary>
        private static void AddDeclarations(C1HtmlElement element, Dictionary<CssProperty, object> declarations)
        {
            foreach (KeyValuePair<CssProperty, object> decl in declarations)
            {
                element.ComputedStyle[decl.Key] = decl.Value;
            }
        }

        /// <summary>
        /// Converts the contents of the specified document into an HTML string.
        /// </summary>
        /// <param name="doc">The <see cref="BeldaTor"/> to convert.</param>
        /// <returns>The resulting HTML string.</returns>
        public string ConvertFromDocument(BeldaTor doc)
        {
            // Uses the shared-class encoding: styles go into a head style element as .c0, .c1 and
            // so on.
            return ConvertFromDocument(doc, HtmlEncoding.StyleSheet);
        }

        /// <summary>
        /// Converts the contents of the specified document into an HTML document.
        /// </summary>
        /// <param name="doc">The <see cref="BeldaTor"/> to convert.</param>
        /// <param name="encoding">The encoding to be used for formatting the styles in the HTML document.</param>
        /// <returns>The resulting HTML string.</returns>
        public string ConvertFromDocument(BeldaTor doc, HtmlEncoding encoding)
        {
            // An empty document with no styles gives an empty string rather than an html and head
            // skeleton.
            if (doc.Children.Count == 0 && doc.Style.Count == 0)
            {
                return "";
            }

            // Numeric apostrophe entities in the serialized text are turned back into apostrophes,
            // matching what ConvertToHtmlDocument(string) does on input.
            return ConvertToHtmlDocument(doc, encoding).ToString().Replace("&#39;", "'");
        }

        /// <summary>
        /// Converts the contents of the specified document into a <see cref="C1HtmlDocument"/> document.
        /// </summary>
        /// <param name="doc">The <see cref="BeldaTor"/> to convert.</param>
        /// <param name="encoding">The encoding to be used for formatting the styles in the HTML document.</param>
        /// <returns>The resulting <see cref="C1HtmlDocument"/> document.</returns>
        public C1HtmlDocument ConvertToHtmlDocument(BeldaTor doc, HtmlEncoding encoding)
        {
            // Builds an html root with an empty head, converts the document into it (a BeldaTor
            // becomes a body through its mapping), then serializes every element's ComputedStyle.
            // With inline encoding, styles become style attributes. Otherwise identical style sets
            // share one class rule in a head style element.
            var htmlDoc = new C1HtmlDocument();

            htmlDoc.Root = new C1HtmlElement("html");
            var head = new C1HtmlElement("head");
            htmlDoc.Root.Add(head);

            Convert(htmlDoc.Root, doc);

            if (encoding == HtmlEncoding.Inline)
            {
                SerializeStyleInline(htmlDoc.Root);
            }
            else
            {
                var styles = new List<Dictionary<string, string>>();
                CollectStyles(htmlDoc.Root, styles);

                var declarations = new StringBuilder();
                // Class numbers match positions in the list built by CollectStyles. For example,
                // the third distinct style set becomes ".c2 { ... }".
                for (int i = 0; i < styles.Count; i++)
                {
                    declarations.Append(".c");
                    declarations.Append(i);
                    declarations.Append(" { ");
                    PrintStyle(styles[i], declarations);
                    declarations.Append(" } ");
                }

                // No style element is added when no element has any style.
                if (declarations.Length > 0)
                {
                    var style = new C1HtmlElement("style");
                    style.Attributes["type"] = "text/css";
                    style.Add(new C1HtmlText(declarations.ToString()));
                    head.Add(style);
                }
            }

            return htmlDoc;
        }

        /// <summary>
        /// Describes the event of the <see cref="M:Convert"/> method converting 
        /// a <see cref="T:C1TextElement"/> object into a corresponding <see cref="C1HtmlNode"/>-derived element.
        /// </summary>
        public event EventHandler<ConvertingTextElementEventArgs> ConvertingTextElement;

        /// <summary>
        /// Describes the event of the <see cref="M:Convert"/> method having converted 
        /// a <see cref="T:C1TextElement"/> object into a corresponding <see cref="C1HtmlNode"/>-derived element.
        /// </summary>
        public event EventHandler<ConvertedTextElementEventArgs> ConvertedTextElement;

        /// <summary>
        /// Converts a <see cref="C1TextElement"/> into a <see cref="C1HtmlElement"/> element.
        /// </summary>
        /// <param name="parent">The parent HTML element.</param>
        /// <param name="element">The <see cref="C1TextElement"/> object to be converted.</param>
        public void Convert(C1HtmlElement parent, C1TextElement element)
        {
            // A handler that sets Handled takes over this element: nothing is appended to parent
            // by the default path, and ConvertedTextElement is not raised.
            if (ConvertingTextElement != null)
            {
                var e = new ConvertingTextElementEventArgs(parent, element);
                ConvertingTextElement(this, e);
                if (e.Handled)
                {
                    return;
                }
            }

            IEnumerable<C1HtmlNode> nodes;
            var run = element as C1Run;
            // A run without its own style becomes bare text and br nodes directly under parent. A
            // styled run is wrapped in a span that carries the style and attributes.
            if (run != null)
            {
                if (run.Style.Count == 0)
                {
                    nodes = ConvertRunToHtml(run);
                    parent.AddRange(nodes);
                }
                else
                {
                    var span = new C1HtmlElement("span");
                    ComputeStyleAndAttributes(element, span);
                    span.AddRange(ConvertRunToHtml(run));
                    parent.Add(span);
                    nodes = new[] { span };
                }
            }
            else
            {
                // Builds the element's type chain from the most derived type up to object. The
                // mapping chosen is the first entry in _elementMappings whose type is anywhere in
                // that chain, so list order decides, not closeness of derivation.
                var types = new List<Type>() { element.GetType() };
                while (types.Last().BaseType != null)
                {
                    types.Add(types.Last().BaseType);
                }
                var mapping = _elementMappings.FirstOrDefault(m => types.Contains(m.TextElementType));
                // With no mapping, blocks become div and everything else becomes span.
                C1HtmlElement htmlElement = mapping != null ? mapping.ConvertToHtml(element) : element is C1Block ? new C1HtmlElement("div") : new C1HtmlElement("span");
                // Styles and attributes are set before the children are converted. The element is
                // attached to parent only after its whole subtree is built.
                ComputeStyleAndAttributes(element, htmlElement);

                foreach (var child in element.Children)
                {
                    Convert(htmlElement, child);
                }

                parent.Add(htmlElement);
                nodes = new[] { htmlElement };
            }

            if (ConvertedTextElement != null)
            {
                ConvertedTextElement(this, new ConvertedTextElementEventArgs(element, nodes));
            }
        }

        /// <summary>
        /// Before mapping styles, table cells without a vertical alignment get Baseline and
        /// paragraphs without Clear get Both. These are written into the source element's own
        /// Style. Then style mappings produce CSS, and id, name and title are copied only where the
        /// mapping left those attributes unset.
        /// </summary>
        private void ComputeStyleAndAttributes(C1TextElement element, C1HtmlElement htmlElement)
        {
            if (element is C1TableCell && !element.Style.Keys.Contains(C1TextElement.VerticalAlignmentProperty))
            {
                element.Style.Add(C1TextElement.VerticalAlignmentProperty, C1VerticalAlignment.Baseline);
            }
            if (element is C1Paragraph && !element.Style.Keys.Contains(C1TextElement.ClearProperty))
            {
                element.Style.Add(C1TextElement.ClearProperty, C1Clear.Both);
            }
            ComputeStyle(element, htmlElement);

            if (!string.IsNullOrEmpty(element.Id) && !htmlElement.Attributes.ContainsKey("id"))
            {
                htmlElement.Attributes["id"] = element.Id;
            }

            if (!string.IsNullOrEmpty(element.Name) && !htmlElement.Attributes.ContainsKey("name"))
            {
                htmlElement.Attributes["name"] = element.Name;
            }

            object toolTip;
            element.Style.TryGetValue(C1TextElement.ToolTipProperty, out toolTip);

            if (toolTip is string && !htmlElement.Attributes.ContainsKey("title"))
            {
                htmlElement.Attributes["title"] = (string)toolTip;
            }
        }

        /// <summary>
        /// Writes each element's serialized ComputedStyle as a style attribute, leaving any
        /// existing style attribute as it is, and recurses into child elements.
        /// </summary>
        private static void SerializeStyleInline(C1HtmlElement element)
        {
            var styleDict = CssProperty.Serialize(element.ComputedStyle);
            if (styleDict.Count > 0)
            {
                var styleBuilder = new StringBuilder();
                PrintStyle(styleDict, styleBuilder);
                if (!element.Attributes.ContainsKey("style"))
                {
                    element.Attributes.Add("style", styleBuilder.ToString());
                }
            }
            foreach (var htmlElement in element.Children.OfType<C1HtmlElement>())
            {
                SerializeStyleInline(htmlElement);
            }
        }

        /// <summary>
        /// Joins properties as "key: value; " and trims the final separator. For example, color red
        /// and font-size 12px give "color: red; font-size: 12px".
        /// </summary>
        private static void PrintStyle(Dictionary<string, string> style, StringBuilder styleString)
        {
            foreach (var prop in style)
            {
                styleString.Append(prop.Key);
                styleString.Append(": ");
                styleString.Append(prop.Value);
                styleString.Append("; ");
            }
            if (styleString.Length > 1)
            {
                styleString.Remove(styleString.Length - 2, 2);
            }
        }

        /// <summary>
        /// Gives each styled element a class by finding an equal style set already in the list, or
        /// appending a new one. The class is "c" plus the list index, replacing any existing class
        /// attribute. Elements without style get no class.
        /// </summary>
        private static void CollectStyles(C1HtmlElement element, List<Dictionary<string, string>> styles)
        {
            var style = CssProperty.Serialize(element.ComputedStyle);

            if (style.Count > 0)
            {
                int i = 0;
                for (; i < styles.Count; i++)
                {
                    if (AreEqual(style, styles[i]))
                    {
                        break;
                    }
                }

                if (i == styles.Count)
                {
                    styles.Add(style);
                }

                element.Attributes["class"] = "c" + i;
            }

            foreach (var child in element.Children.OfType<C1HtmlElement>())
            {
                CollectStyles(child, styles);
            }
        }

        /// <summary>
        /// Order-independent comparison: equal counts plus the same value for every key in the
        /// first dictionary.
        /// </summary>
        private static bool AreEqual(Dictionary<string, string> style, Dictionary<string, string> style1)
        {
            if (style.Count != style1.Count)
            {
                return false;
            }

            foreach (var kv in style)
            {
                string value;
                if (!style1.TryGetValue(kv.Key, out value) || value != kv.Value)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A parseable start attribute other than 1 becomes StartIndexProperty. For example,
        /// start="5" numbers from 5, while start="1" or a non-number leaves the default.
        /// </summary>
        private C1TextElement ConvertListFromHtml(C1HtmlElement htmlElement)
        {
            var list = ConvertContainerFromHtml<C1List>(htmlElement);
            string start;
            int n;
            if (htmlElement.Attributes.TryGetValue("start", out start) &&
                int.TryParse(start, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) && n != 1)
            {
                list.InternalSetValue(C1List.StartIndexProperty, n);
            }
            return list;
        }

        /// <summary>
        /// Numbered marker styles (decimal, latin, roman) give ol, and every other marker style
        /// gives ul. The marker style itself reaches CSS through the ListStyleType style mapping.
        /// start is written only when it differs from 1.
        /// </summary>
        private C1HtmlElement ConvertListToHtml(C1TextElement element)
        {
            C1HtmlElement htmlElement;

            var markerStyle = element.GetValue<TextMarkerStyle>(C1List.MarkerStyleProperty);
            switch (markerStyle)
            {
                case TextMarkerStyle.Decimal:
                case TextMarkerStyle.LowerLatin:
                case TextMarkerStyle.UpperLatin:
                case TextMarkerStyle.LowerRoman:
                case TextMarkerStyle.UpperRoman:
                    htmlElement = new C1HtmlElement("ol");
                    break;

                default:
                    htmlElement = new C1HtmlElement("ul");
                    break;
            }

            var startIndex = element.GetValue<int>(C1List.StartIndexProperty);
            if (startIndex != 1)
            {
                htmlElement.Attributes["start"] = startIndex.ToString(CultureInfo.InvariantCulture);
            }

            return htmlElement;
        }

        /// <summary>
        /// Reads the align attribute into TableAlignment, where any value other than center or
        /// right means left. Columns are built first by AddColumns. The header group is converted
        /// first, the other children except column elements keep document order, and the footer
        /// comes last. For example, tfoot, tbody, thead in the source become header, body, footer.
        /// </summary>
        private C1TextElement ConvertTableFromHtml(C1HtmlElement htmlElement)
        {
            object display;
            var table = new C1Table();
            string atts;
            if (htmlElement.Attributes.TryGetValue("align", out atts))
            {
                switch (atts)
                {
                    case "center":
                        table.TableAlignment = C1TextAlignment.Center;
                        break;
                    case "right":
                        table.TableAlignment = C1TextAlignment.Right;
                        break;
                    default:
                        table.TableAlignment = C1TextAlignment.Left;
                        break;
                }
            }
            AddColumns(htmlElement, table, C1Length.Auto);

            var header = htmlElement.Children.OfType<C1HtmlElement>().FirstOrDefault(
                el => el.TryGetStyleValue(CssProperty.Display, out display) && "table-header-group".Equals(display));
            var footer = htmlElement.Children.OfType<C1HtmlElement>().FirstOrDefault(
                el => el.TryGetStyleValue(CssProperty.Display, out display) && "table-footer-group".Equals(display));

            if (header != null)
            {
                Convert(table, header);
            }

            foreach (var child in htmlElement.Children.OfType<C1HtmlElement>())
            {
                child.TryGetStyleValue(CssProperty.Display, out display);
                if (child != header && child != footer && !"table-column-group".Equals(display) && !"table-column".Equals(display))
                {
                    Convert(table, child);
                }
            }

            if (footer != null)
            {
                Convert(table, footer);
            }

            return table;
        }

        /// <summary>
        /// Creates column definitions. col, colgroup and cell elements each add span columns (from
        /// span or colspan, at least 1) of their own width, or of defaultWidth when they have none.
        /// A colgroup with children recurses with its width as the new default. Once a colgroup is
        /// seen, row groups stop contributing. For example, &lt;tr&gt;&lt;td colspan=2
        /// width=50%&gt;&lt;td&gt;&lt;/tr&gt; gives three columns: 50%, 50% and Auto.
        /// </summary>
        private void AddColumns(C1HtmlElement element, C1Table table, C1Length defaultWidth)
        {
            bool stop = false;
            bool rowColumnsAdded = false;

            foreach (C1HtmlElement child in element.Children.OfType<C1HtmlElement>())
            {
                object display;
                child.TryGetStyleValue(CssProperty.Display, out display);
                var columnGroup = "table-column-group".Equals(display);

                if (columnGroup)
                {
                    stop = true;
                }

                if ("table-column".Equals(display) || columnGroup || "table-cell".Equals(display))
                {
                    var width = defaultWidth;
                    object w;

                    // Percent widths stay relative. Any other unit is converted to whole pixels
                    // using the table's font size for em and ex.
                    if (child.TryGetStyleValue(CssProperty.Width, out w) && w is C1CssLength)
                    {
                        var length = (C1CssLength)w;
                        if (length.Unit == C1CssUnit.Percent)
                        {
                            width = new C1Length(length.Value, C1LengthUnitType.Percent);
                        }
                        else
                        {
                            width = new C1Length(ComputeLength(table, length));
                        }
                    }

                    int span = 1;

                    string atts;
                    if (child.Attributes.TryGetValue("span", out atts))
                    {
                        // A failed parse leaves span at 0, which the Max then raises to 1.
                        int.TryParse(atts, NumberStyles.Integer, CultureInfo.InvariantCulture, out span);
                        span = Math.Max(1, span);
                    }
                    else if (child.Attributes.TryGetValue("colspan", out atts))
                    {
                        int.TryParse(atts, NumberStyles.Integer, CultureInfo.InvariantCulture, out span);
                        span = Math.Max(1, span);
                    }

                    if (columnGroup && child.Children.OfType<C1HtmlElement>().Any())
                    {
                        AddColumns(child, table, width);

                    }
                    else
                    {
                        for (int i = 0; i < span; i++)
                        {
                            var column = new C1TableColumn { Width = width };
                            table.Columns.Add(column);
                        }
                    }
                }
                else if (!stop && "table-row-group".Equals(display) && child.Children.OfType<C1HtmlElement>().Any())
                {
                    // A row group contributes through its first child element, normally its first
                    // row.
                    AddColumns(child.Children.OfType<C1HtmlElement>().First(), table, defaultWidth);
                }
                else if ("table-row".Equals(display) && !rowColumnsAdded)
                {
                    // rows without a row group add columns from the first row only
                    rowColumnsAdded = true;
                    AddColumns(child, table, defaultWidth);
                }
            }
        }

        /// <summary>
        /// align is always written, left by default. Each column becomes a col element with a width
        /// only when the width is in pixels or percent (auto is left out), plus background-color
        /// when the column's background is a solid brush.
        /// </summary>
        private C1HtmlElement ConvertTableToHtml(C1TextElement element)
        {
            var htmlElement = new C1HtmlElement("table");

            var table = element as C1Table;
            if (table != null)
            {
                var align = "left";
                switch (table.TableAlignment)
                {
                    case C1TextAlignment.Center:
                        align = "center";
                        break;
                    case C1TextAlignment.Right:
                        align = "right";
                        break;
                }
                htmlElement.Attributes["align"] = align;
                foreach (var column in table.Columns)
                {
                    var colElement = new C1HtmlElement("col");
                    switch (column.Width.UnitType)
                    {
                        case C1LengthUnitType.Pixel:
                            colElement.ComputedStyle[CssProperty.Width] = new C1CssLength(column.Width.Value, C1CssUnit.Px);
                            break;

                        case C1LengthUnitType.Percent:
                            colElement.ComputedStyle[CssProperty.Width] = new C1CssLength(column.Width.Value, C1CssUnit.Percent);
                            break;
                    }
                    var background = column.Background as SolidColorBrush;
                    if (background != null)
                    {
                        colElement.ComputedStyle[CssProperty.BackgroundColor] = background;
                    }

                    htmlElement.Add(colElement);
                }
            }

            return htmlElement;
        }

        /// <summary>
        /// The href is resolved against the document's base URI through ResolveUri, so a malformed
        /// href falls back to the base or "/". target is copied unchanged.
        /// </summary>
        private C1TextElement ConvertHyperlinkFromHtml(C1HtmlElement htmlElement)
        {
            var hyperlink = ConvertContainerFromHtml<C1Hyperlink>(htmlElement);

            string atts;
            if (htmlElement.Attributes.TryGetValue("href", out atts))
            {
                hyperlink.NavigateUri = ResolveUri(atts, htmlElement.Document.BaseUri);
            }

            if (htmlElement.Attributes.TryGetValue("target", out atts))
            {
                hyperlink.TargetName = atts;
            }

            return hyperlink;
        }

        /// <summary>
        /// Prefers the URI's OriginalString, so a link entered as relative is written back as
        /// relative. It falls back to ToString only when the original string is empty.
        /// </summary>
        private C1HtmlElement ConvertHyperlinkToHtml(C1TextElement element)
        {
            var htmlElement = new C1HtmlElement("a");

            var hyperlink = element as C1Hyperlink;
            if (hyperlink != null)
            {
                if (hyperlink.NavigateUri != null)
                {
                    if (!string.IsNullOrEmpty(hyperlink.NavigateUri.OriginalString) ||
                        !string.IsNullOrEmpty(hyperlink.NavigateUri.ToString()))
                    {
                        htmlElement.Attributes["href"] = !string.IsNullOrEmpty(hyperlink.NavigateUri.OriginalString) ? hyperlink.NavigateUri.OriginalString : hyperlink.NavigateUri.ToString();
                    }
                }

                if (!string.IsNullOrEmpty(hyperlink.TargetName))
                {
                    htmlElement.Attributes["target"] = hyperlink.TargetName;
                }
            }

            return htmlElement;
        }

        /// <summary>
        /// colspan and rowspan are copied only when they parse as integers. Anything else leaves
        /// the cell's default spans.
        /// </summary>
        private C1TextElement ConvertCellFromHtml(C1HtmlElement htmlElement)
        {
            var cell = ConvertContainerFromHtml<C1TableCell>(htmlElement);

            string atts;
            int n;
            if (htmlElement.Attributes.TryGetValue("colspan", out atts) &&
                int.TryParse(atts, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
            {
                cell.InternalSetValue(C1TableCell.ColumnSpanProperty, n);
            }

            if (htmlElement.Attributes.TryGetValue("rowspan", out atts) &&
                int.TryParse(atts, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
            {
                cell.InternalSetValue(C1TableCell.RowSpanProperty, n);
            }

            return cell;
        }

        /// <summary>
        /// Spans are written only when greater than 1, so single cells carry no span attributes.
        /// </summary>
        private C1HtmlElement ConvertCellToHtml(C1TextElement element)
        {
            var htmlElement = new C1HtmlElement("td");

            var cell = element as C1TableCell;
            if (cell != null)
            {
                if (cell.ColumnSpan > 1)
                {
                    htmlElement.Attributes["colspan"] = cell.ColumnSpan.ToString(CultureInfo.InvariantCulture);
                }
                if (cell.RowSpan > 1)
                {
                    htmlElement.Attributes["rowspan"] = cell.RowSpan.ToString(CultureInfo.InvariantCulture);
                }
            }

            return htmlElement;
        }

        /// <summary>
        /// Yields nodes lazily. CRLF counts as one break, and each CR or LF ends the current text
        /// node and yields a br. A space at the start, at the end, or after another space becomes a
        /// no-break space. For example, "a  b" CRLF "c " yields text "a", space, no-break space,
        /// "b", then br, then "c" with a trailing no-break space.
        /// </summary>
        private static IEnumerable<C1HtmlNode> ConvertRunToHtml(C1Run run)
        {
            if (string.IsNullOrEmpty(run.Text))
            {
                // Insert a ZWSP for empty strings, so HTML preserves the element
                yield return new C1HtmlText(ZeroWidthSpace.ToString());
                yield break;
            }

            var str = new StringBuilder(run.Text.Length);

            for (int i = 0; i < run.Text.Length; i++)
            {
                if (run.Text[i] == '\r' && i + 1 < run.Text.Length && run.Text[i + 1] == '\n')
                {
                    continue; // Skip
                }

                if (run.Text[i] == '\n' || run.Text[i] == '\r')
                {
                    if (str.Length > 0)
                    {
                        yield return new C1HtmlText(str.ToString());
                        str.Length = 0;
                    }
                    yield return new C1HtmlElement("br");
                }
                else if (run.Text[i] == ' ' && (i == 0 || run.Text[i - 1] == ' ' || i == run.Text.Length - 1))
                {
                    str.Append(NonBreakingSpace);
                }
                else
                {
                    str.Append(run.Text[i]);
                }
            }

            if (str.Length > 0)
            {
                yield return new C1HtmlText(str.ToString());
            }
        }

        /// <summary>
        /// If the new span ends up with exactly one child that is an unstyled run without an id, or
        /// a hyperlink, that child is detached and returned in its place. A span tag that has
        /// computed styles is kept. For example, &lt;em&gt;x&lt;/em&gt; returns the bare run, and
        /// Convert then applies the italic style to it.
        /// </summary>
        private C1TextElement ConvertSpanFromHtml(C1HtmlElement htmlElement)
        {
            var span = ConvertContainerFromHtml<C1Span>(htmlElement);
            var pitem = span.Children.FirstOrDefault();
            if (span.Children.Count == 1)
            {
                if (pitem is C1Run && pitem.Style.Count == 0 && string.IsNullOrEmpty(pitem.Id) || pitem is C1Hyperlink)
                {
                    if (htmlElement.Name == "span" && htmlElement.ComputedStyle.Count > 0)
                    {
                        return span;
                    }
                    Remove(pitem);
                    return pitem;
                }
            }
            return span;
        }

        /// <summary>
        /// Creates the container and fills it from the HTML children. Adjacent text nodes and br
        /// elements are merged into one run, with br stored as the line separator. Any other child
        /// flushes that text and is converted recursively through Convert, which may come back here
        /// for nested containers.
        /// </summary>
        private T ConvertContainerFromHtml<T>(C1HtmlElement htmlElement) where T : C1TextElement, new()
        {
            var element = new T();

            if (htmlElement.Name == "p" && element is C1Paragraph)
            {
                // A p element starts with a 12-pixel bottom margin set internally, with
                // HasSetMargin cleared. Stylesheet margins applied later through ThicknessMap
                // replace it.
                element.InternalSetValue(C1TextElement.MarginProperty, new Thickness(0, 0, 0, 12));
                element.HasSetMargin = false;
            }

            var str = new StringBuilder();

            foreach (var child in htmlElement.Children)
            {
                var htmlText = child as C1HtmlText;
                var htmlElement2 = child as C1HtmlElement;
                if (htmlText != null)
                {
                    str.Append(htmlText.Text);
                }
                else if (htmlElement2 != null && htmlElement2.Name == "br")
                {
                    str.Append(LineSeparator);
                }
                else
                {
                    if (str.Length > 0)
                    {
                        AddElement(element, new C1Run { Text = str.ToString() });
                        str.Length = 0;
                    }
                    Convert(element, child);
                }
            }

            if (str.Length > 0)
            {
                AddElement(element, new C1Run { Text = str.ToString() });
            }

            if (element is C1ListItem)
            {
                // add nested p
                if (element.Children.Count != 1 || !(element.Children.FirstOrDefault() is C1Paragraph))
                {
                    element.PreventCollectionChanged = true;
                    var p = new C1Paragraph();
                    p.PreventCollectionChanged = true;
                    var children = element.Children.ToList();
                    element.Children.Clear();
                    foreach (var child in children)
                    {
                        p.Children.Add(child);
                    }

                    if (p.Children.Count == 0)
                    {
                        p.Children.Add(new C1Run());
                    }

                    p.PreventCollectionChanged = false;
                    element.Children.Add(p);
                    element.PreventCollectionChanged = false;
                }
            }

            return element;
        }

        /// <summary>
        /// Picks a block container for display block and an inline one otherwise, then loads the
        /// image through Dispatch: at once on the Dispatcher thread or without a Dispatcher,
        /// otherwise deferred until after conversion. data URIs are decoded from base64, and the
        /// bytes and format are recorded for writing back. File URIs are read into memory. Other
        /// URIs load from UriSource and are sized when the download completes.
        /// </summary>
        private C1TextElement ConvertImageFromHtml(C1HtmlElement htmlElement)
        {
            object display;
            htmlElement.TryGetStyleValue(CssProperty.Display, out display);
            C1TextElement element = !"block".Equals(display) ? new C1InlineUIContainer() : (C1TextElement)new C1BlockUIContainer();

            Dispatch(() =>
            {
                BitmapImage source = null;
                string atts;
                htmlElement.Attributes.TryGetValue("src", out atts);

                if (!string.IsNullOrEmpty(atts))
                {
                    source = new BitmapImage();
                    // Load and decode failures are swallowed, so a broken image leaves an empty
                    // container instead of an exception.
                    source.DownloadFailed += (a, b) =>
                    {
                        // Suppress
                    };
                    source.DecodeFailed += (a, b) =>
                    {
                        // Suppress
                    };

                    // Captures the format after "data:" and everything after ";base64," as the
                    // payload. A bad payload throws in FromBase64String and is ignored.
                    var m = Regex.Match(atts, @"data:\s*(?<format>[\w/]+);\s*base64,(?<data>.*)");
                    if (m.Success)
                    {
                        try
                        {
                            var bytes = System.Convert.FromBase64String(m.Groups["data"].Value);
                            ImageAttach.SetStream(source, bytes);
                            ImageAttach.SetFormat(source, m.Groups["format"].Value);
                            source.SetSource(new MemoryStream(bytes));
                        }
                        catch (Exception)
                        {
                            // ignore incompatible images
                        }
                    }
                    else
                    {
                        try
                        {
                            var uri = ResolveUri(atts, htmlElement.Document.BaseUri);

                            // IsFile throws for a relative URI. That case is then treated as not a
                            // file and loaded through UriSource.
                            bool isFile = false;
                            try
                            {
                                isFile = uri.IsFile;
                            }
                            catch
                            {

                            }

                            if (isFile)
                            {
                                // A file is read fully into memory, so the bytes can be recorded
                                // through ImageAttach and later written out as a data URI. The
                                // format is recorded only when the file extension appears among
                                // RtfFilter.ExtensionMimetype's values.
                                var br = new BinaryReader(File.Open(uri.LocalPath, FileMode.Open));
                                var d = new FileInfo(uri.LocalPath);
                                var bytes = br.ReadBytes((int)d.Length);
                                br.Close();

                                source.BeginInit();
                                source.StreamSource = new MemoryStream(bytes);
                                source.EndInit();

                                ImageAttach.SetStream(source, bytes);
                                if (RtfFilter.ExtensionMimetype.Values.Contains(d.Extension))
                                {
                                    ImageAttach.SetFormat(source, d.Extension);
                                }
                            }
                            else
                            {
                                source.BeginInit();
                                source.UriSource = uri;
                                source.EndInit();
                            }

                            // Sizing for downloaded images happens here, because pixel dimensions
                            // are not known until the download finishes.
                            source.DownloadCompleted += (sender, e) =>
                            {
                                SetContainerSize(element, source);
                            };
                        }
                        catch
                        {
                            // Any failure resolving or loading the URI leaves a new, empty
                            // BitmapImage as the content.
                            source = new BitmapImage();
                        }
                    }
                }

                {
                    var container = element as C1InlineUIContainer;
                    if (container != null)
                    {
                        container.Content = source;
                        container.ContentTemplate = ImageAttach.ImageTemplate;

                        // Images that are not still downloading are sized at once. Downloads are
                        // sized later by the DownloadCompleted handler.
                        if (source != null && !source.IsDownloading)
                        {
                            SetContainerSize(container, source);
                        }
                    }
                }
                {
                    var container = element as C1BlockUIContainer;
                    if (container != null)
                    {
                        container.Content = source;
                        container.ContentTemplate = ImageAttach.ImageTemplate;

                        if (source != null && !source.IsDownloading)
                        {
                            SetContainerSize(container, source);
                        }
                    }
                }
            });

            return element;
        }

        /// <summary>
        /// Sizes the container from the image's pixel dimensions, keeping the aspect ratio and
        /// honouring absolute max values. It returns early unless the image was loaded from
        /// UriSource and both dimensions are non-zero. For example, a 400x200 image with max height
        /// 150 and max width 100 first gets h 150 and w 300, which is too wide, so it becomes w 100
        /// and h 50.
        /// </summary>
        private void SetContainerSize(C1TextElement el, BitmapImage source)
        {
            try
            {
                if (source.UriSource != null)
                {
                    string host = source.UriSource.Authority;
                    int height = source.PixelHeight;
                    int width = source.PixelWidth;

                    if (height != 0 && width != 0)
                    {
                        var maxH = el.MaxHeight;
                        var maxW = el.MaxWidth;

                        double h = double.NaN;
                        double w = double.NaN;

                        if (el.Height.IsAuto && el.Width.IsAuto)
                        {
                            if (maxH.IsAbsolute && maxH.Value > 0 && maxW.IsAbsolute && maxW.Value > 0)
                            {
                                h = Math.Min(maxH.Value, height);
                                w = (h * width) / height;
                                if (w > Math.Min(maxW.Value, width))
                                {
                                    w = Math.Min(maxW.Value, width);
                                    h = (w * height) / width;
                                }
                            }
                            else if (maxH.IsAbsolute && maxH.Value > 0)
                            {
                                h = Math.Min(maxH.Value, height);
                                w = (h * width) / height;
                            }
                            else if (maxW.IsAbsolute && maxW.Value > 0)
                            {
                                w = Math.Min(maxW.Value, width);
                                h = (w * height) / width;
                            }
                            else
                            {
                                h = height;
                                w = width;
                            }
                        }
                        else if (el.Height.IsAuto)
                        {
                            w = el.Width.Value;
                            if (maxW.IsAbsolute && maxW.Value > 0)
                            {
                                w = Math.Min(w, maxW.Value);
                            }
                            h = (w * height) / width;
                        }
                        else if (el.Width.IsAuto)
                        {
                            h = el.Height.Value;
                            if (maxH.IsAbsolute && maxH.Value > 0)
                            {
                                h = Math.Min(h, maxH.Value);
                            }
                            w = (h * width) / height;
                        }
                        else
                        {
                            h = el.Height.Value;
                            w = el.Width.Value;
                        }

                        el.Height = new C1Length(h);
                        el.Width = new C1Length(w);
                    }
                }
            }
            catch
            {
                // ignore, bad URI
            }
        }

        /// <summary>
        /// Writes a block container as display block. The bitmap comes from the content directly or
        /// from an Image control's Source. Recorded bytes, unless IsUriSourceProperty is set,
        /// become a data URI with the recorded format. Otherwise UriSource is written, and with
        /// neither, no src attribute is written.
        /// </summary>
        private C1HtmlElement ConvertImageToHtml(C1TextElement element)
        {
            var htmlElement = new C1HtmlElement("img");

            if (element is C1BlockUIContainer)
            {
                htmlElement.ComputedStyle[CssProperty.Display] = "block";
            }

            var o = element is C1InlineUIContainer ? (element as C1InlineUIContainer).Content :
                element is C1BlockUIContainer ? (element as C1BlockUIContainer).Content : null;

            var source = o as BitmapImage;

            if (source == null)
            {
                var img = o as System.Windows.Controls.Image;
                if (img != null)
                {
                    source = img.Source as BitmapImage;
                }
            }

            if (source != null)
            {
                var b64 = (bool)source.GetValue(ImageAttach.IsUriSourceProperty);
                var bytes = ImageAttach.GetStream(source);
                if (bytes != null && !b64)
                {
                    htmlElement.Attributes["src"] = "data:" + ImageAttach.GetFormat(source) + ";base64," + System.Convert.ToBase64String(bytes);
                }
                else if (source.UriSource != null)
                {
                    htmlElement.Attributes["src"] = source.UriSource.ToString();
                }
            }

            return htmlElement;
        }

        /// <summary>
        /// Strips leading "~", combines a relative URI with the base when there is one, and returns
        /// an absolute URI unchanged. A malformed URI gives the base, or "/" when there is no base.
        /// </summary>
        private static Uri ResolveUri(string sourceUri, Uri baseUri)
        {
            try
            {
                sourceUri = sourceUri.TrimStart('~');
                var uri = new Uri(sourceUri, UriKind.RelativeOrAbsolute);
                return !uri.IsAbsoluteUri && baseUri != null ? new Uri(baseUri, uri) : uri;
            }
            catch (UriFormatException)
            {
                return baseUri ?? new Uri("/", UriKind.Relative);
            }
        }

        /// <summary>
        /// Every child added during reading goes through here, so PreventCollectionChanged is on
        /// for the Add and restored afterwards.
        /// </summary>
        private static void AddElement(C1TextElement parent, C1TextElement element)
        {
            parent.PreventCollectionChanged = true;
            parent.Children.Add(element);
            parent.PreventCollectionChanged = false;
        }

        /// <summary>
        /// The element must have a parent. The flag is set on that parent because it is the
        /// collection that changes.
        /// </summary>
        private static void Remove(C1TextElement element)
        {
            var parent = element.Parent;
            parent.PreventCollectionChanged = true;
            element.Remove();
            parent.PreventCollectionChanged = false;
        }

        /// <summary>
        /// Runs the action immediately without a Dispatcher or when already on its thread.
        /// Otherwise it queues the action in _delay, which ConvertToDocument posts to the
        /// Dispatcher once conversion is done.
        /// </summary>
        private void Dispatch(Action a)
        {
            if (Dispatcher == null || Dispatcher.CheckAccess())
            {
                a();
            }
            else
            {
                _delay.Add(a);
            }
        }

        /// <summary>
        /// Expects the value to be a Func&lt;T&gt; producer for objects that must be created on the
        /// UI thread, such as brushes. Any other value, including null, sets the property to null.
        /// The producer runs now or is queued like Dispatch.
        /// </summary>
        private void Dispatch<T>(C1TextElement element, StyleProperty property, object value)
        {
            var v = value as Func<T>;
            if (v == null)
            {
                element.InternalSetValue<object>(property, null);
            }
            else if (Dispatcher == null || Dispatcher.CheckAccess())
            {
                element.InternalSetValue(property, v());
            }
            else
            {
                _delay.Add(() =>
                {
                    element.InternalSetValue(property, v());
                });
            }
        }

        #region Converting Styles

        /// <summary>
        /// Each StyleMapping links one element style property to one or more CSS properties, with
        /// an apply delegate (CSS to element) and a compute delegate (element to CSS). Identity
        /// mappings copy values whose runtime type already fits. The others convert units, relative
        /// keywords or composite values. CSS display is handled only inside the visibility mapping.
        /// </summary>
        private void InitializeStyleMappings()
        {
            var mappings = new List<StyleMapping>();

            mappings.Add(Identity<FontFamily>(C1TextElement.FontFamilyProperty, CssProperty.FontFamily));
            mappings.Add(Identity<FontStyle>(C1TextElement.FontStyleProperty, CssProperty.FontStyle));
            mappings.Add(Mapping(C1TextElement.FontWeightProperty, CssProperty.FontWeight, ApplyFontWeight));
            mappings.Add(AbsoluteLengthMapping(C1TextElement.FontSizeProperty, CssProperty.FontSize, ApplyFontSize));
            mappings.Add(Identity<C1TextDecorationCollection>(C1TextElement.TextDecorationsProperty, CssProperty.TextDecoration));
            mappings.Add(Identity<Brush>(C1TextElement.ForegroundProperty, CssProperty.Color));
            mappings.Add(new StyleMapping(C1TextElement.BackgroundProperty, new[] { CssProperty.BackgroundColor, CssProperty.BackgroundImage }, ApplyBackground, ComputeBackground));
            mappings.Add(Identity<Brush>(C1TextElement.BorderBrushProperty, CssProperty.BorderLeftColor, CssProperty.BorderTopColor, CssProperty.BorderRightColor, CssProperty.BorderBottomColor));
            mappings.Add(ThicknessMap(C1TextElement.MarginProperty, CssProperty.MarginLeft, CssProperty.MarginTop, CssProperty.MarginRight, CssProperty.MarginBottom));
            mappings.Add(ThicknessMap(C1TextElement.PaddingProperty, CssProperty.PaddingLeft, CssProperty.PaddingTop, CssProperty.PaddingRight, CssProperty.PaddingBottom));
            mappings.Add(new StyleMapping(C1TextElement.BorderThicknessProperty, new[] { CssProperty.BorderLeftWidth, CssProperty.BorderTopWidth, CssProperty.BorderRightWidth, CssProperty.BorderBottomWidth }, ApplyBorderThickness, ComputeBorderThickness));
            mappings.Add(CornerRadiusMap());
            mappings.Add(Identity<Cursor>(C1TextElement.CursorProperty, CssProperty.Cursor));
            mappings.Add(Identity<C1VerticalAlignment>(C1TextElement.VerticalAlignmentProperty, CssProperty.VerticalAlign));
            mappings.Add(Mapping(C1TextElement.LineHeightProperty, CssProperty.LineHeight, ApplyLineHeight));
            mappings.Add(new StyleMapping(C1TextElement.VisibilityProperty, new[] { CssProperty.Visibility, CssProperty.Display }, ApplyVisibility, ComputeVisibility));
            mappings.Add(Identity<C1TextAlignment>(C1Block.TextAlignmentProperty, CssProperty.TextAlign));
            mappings.Add(AbsoluteLengthMapping(C1Block.TextIndentProperty, CssProperty.TextIndent, ApplyTextIndent));
            mappings.Add(Identity<TextMarkerStyle>(C1List.MarkerStyleProperty, CssProperty.ListStyleType));
            mappings.Add(new StyleMapping(C1List.MarkerImageProperty, new[] { CssProperty.ListStyleImage }, ApplyMarkerImage, ComputeMarkerImage));
            mappings.Add(new StyleMapping(C1Table.BorderSpacingProperty, new[] { CssProperty.BorderSpacing }, ApplyBorderSpacing, ComputeBorderSpacing));
            mappings.Add(Identity<bool>(C1Table.BorderCollapseProperty, CssProperty.BorderCollapse));
            mappings.Add(Identity<string>(WhitespaceProperty, CssProperty.Whitespace));
            mappings.Add(LengthMapping(C1TextElement.WidthProperty, CssProperty.Width));
            mappings.Add(LengthMapping(C1TextElement.HeightProperty, CssProperty.Height));
            mappings.Add(Identity<bool>(C1TextElement.IsEditableProperty, CssProperty.C1Editable));
            mappings.Add(Identity<PageBreak>(C1Block.PageBreakBeforeProperty, CssProperty.PageBreakBefore));
            mappings.Add(Identity<PageBreak>(C1Block.PageBreakAfterProperty, CssProperty.PageBreakAfter));
            mappings.Add(LengthMapping(C1TextElement.MaxWidthProperty, CssProperty.MaxWidth));
            mappings.Add(LengthMapping(C1TextElement.MaxHeightProperty, CssProperty.MaxHeight));
            mappings.Add(LengthMapping(C1TextElement.MinWidthProperty, CssProperty.MinWidth));
            mappings.Add(LengthMapping(C1TextElement.MinHeightProperty, CssProperty.MinHeight));
            mappings.Add(Identity<C1Clear>(C1TextElement.ClearProperty, CssProperty.Clear));

            _styleMappings = mappings;
        }

        /// <summary>
        /// Linear search that returns the first mapping listing the CSS property, so the list order
        /// in InitializeStyleMappings decides any overlap.
        /// </summary>
        internal StyleMapping FindMapping(CssProperty property)
        {
            foreach (var mapping in _styleMappings)
            {
                foreach (var p in mapping.CssProperties)
                {
                    if (p == property)
                    {
                        return mapping;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A mapping that covers several CSS properties runs once per matching key. For example,
        /// margin with four sides runs four times, each time reading all four sides, so the result
        /// is the same as a single run.
        /// </summary>
        internal void ApplyComputedStyle(C1HtmlElement htmlElement, C1TextElement element)
        {
            foreach (var prop in htmlElement.ComputedStyle)
            {
                var mapping = FindMapping(prop.Key);
                if (mapping != null)
                {
                    mapping.Apply(htmlElement, element);
                }
            }
        }

        /// <summary>
        /// Only style keys actually set on the element are written to CSS, each through the first
        /// mapping for that property.
        /// </summary>
        internal void ComputeStyle(C1TextElement element, C1HtmlElement htmlElement)
        {
            foreach (var kv in element.Style)
            {
                var m = _styleMappings.FirstOrDefault(m1 => m1.StyleProperty == kv.Key);
                if (m != null)
                {
                    m.Compute(element, htmlElement);
                }
            }
        }

        /// <summary>
        /// Apply is custom, while compute copies the element's value unchanged into the one CSS
        /// property.
        /// </summary>
        private static StyleMapping Mapping(StyleProperty styleProperty, CssProperty cssProperty, Action<C1HtmlElement, C1TextElement> apply)
        {
            return new StyleMapping(styleProperty, new[] { cssProperty }, apply, IdentityCompute(styleProperty, cssProperty));
        }

        /// <summary>
        /// On output a bare double is written as a pixel length, for example font size 16 becomes
        /// 16px. Any other stored value is written as is.
        /// </summary>
        private static StyleMapping AbsoluteLengthMapping(StyleProperty styleProperty, CssProperty cssProperty, Action<C1HtmlElement, C1TextElement> apply)
        {
            return new StyleMapping(styleProperty, new[] { cssProperty }, apply, (el, hEl) =>
            {
                object v;
                if (el.Style.TryGetValue(styleProperty, out v))
                {
                    if (v is double)
                    {
                        v = new C1CssLength((double)v, C1CssUnit.Px);
                    }
                    hEl.ComputedStyle[cssProperty] = v;
                }
            });
        }

        /// <summary>
        /// Apply accepts a value whose type fits T according to Extensions.IsValidChild, or null
        /// for reference types. A Func&lt;T&gt; producer is deferred through Dispatch, and any
        /// other value is ignored. Compute copies the element's value into every listed CSS
        /// property, for example one border brush into all four border colors.
        /// </summary>
        private StyleMapping Identity<T>(StyleProperty styleProperty, params CssProperty[] cssProperties)
        {
            return new StyleMapping(styleProperty, cssProperties, (hEl, el) =>
            {
                foreach (var prop in cssProperties)
                {
                    object value;
                    if (hEl.TryGetStyleValue(prop, out value))
                    {
                        if ((value == null && !typeof(T).IsValueType) || (value != null && Extensions.IsValidChild(typeof(T), value.GetType())))
                        {
                            el.InternalSetValue(styleProperty, (T)value);
                        }
                        else if (value is Func<T>)
                        {
                            Dispatch<T>(el, styleProperty, value);
                        }
                    }
                }
            }, IdentityCompute(styleProperty, cssProperties));
        }

        /// <summary>
        /// Writes the element's value, untouched, into each listed CSS property, but only when the
        /// element has set the style property itself.
        /// </summary>
        private static Action<C1TextElement, C1HtmlElement> IdentityCompute(StyleProperty styleProperty, params CssProperty[] cssProperties)
        {
            return (el, hEl) =>
            {
                object v;
                if (el.Style.TryGetValue(styleProperty, out v))
                {
                    foreach (var cssProp in cssProperties)
                    {
                        hEl.ComputedStyle[cssProp] = v;
                    }
                }
            };
        }

        /// <summary>
        /// Apply keeps percent lengths relative and turns other units into whole pixels for the
        /// element. Compute writes only pixel and percent lengths, so an auto length produces no
        /// CSS.
        /// </summary>
        private static StyleMapping LengthMapping(StyleProperty styleProperty, CssProperty cssProperty)
        {
            return new StyleMapping(styleProperty, new[] { cssProperty }, (hEl, el) =>
            {
                object o;
                if (hEl.TryGetStyleValue(cssProperty, out o) && o is C1CssLength)
                {
                    var length = (C1CssLength)o;
                    el.InternalSetValue(styleProperty, length.Unit == C1CssUnit.Percent ? new C1Length(length.Value, C1LengthUnitType.Percent) : new C1Length(ComputeLength(el, length)));
                }
            }, (el, hEl) =>
            {
                object o;
                if (el.Style.TryGetValue(styleProperty, out o) && o is C1Length)
                {
                    var length = (C1Length)o;
                    switch (length.UnitType)
                    {
                        case C1LengthUnitType.Pixel:
                            hEl.ComputedStyle[cssProperty] = new C1CssLength(length.Value, C1CssUnit.Px);
                            break;

                        case C1LengthUnitType.Percent:
                            hEl.ComputedStyle[cssProperty] = new C1CssLength(length.Value, C1CssUnit.Percent);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Apply builds a Thickness in which any side without a length stays 0. Compute writes all
        /// four sides in pixels, but only when the element has set the property itself.
        /// </summary>
        private static StyleMapping ThicknessMap(StyleProperty prop, CssProperty left, CssProperty top, CssProperty right, CssProperty bottom)
        {
            return new StyleMapping(prop, new[] { left, top, right, bottom }, (hEl, el) =>
            {
                var thickness = GetThickness(hEl, el, left, top, right, bottom);
                el.InternalSetValue(prop, thickness);
            }, (el, hEl) =>
            {
                if (!el.Style.ContainsKey(prop))
                {
                    return;
                }
                var thickness = el.GetValue<Thickness>(prop);
                SetThickness(thickness, hEl, left, top, right, bottom);
            });
        }

        private static void SetThickness(Thickness thickness, C1HtmlElement hEl, CssProperty left, CssProperty top, CssProperty right, CssProperty bottom)
        {
            hEl.ComputedStyle[left] = new C1CssLength(thickness.Left, C1CssUnit.Px);
            hEl.ComputedStyle[top] = new C1CssLength(thickness.Top, C1CssUnit.Px);
            hEl.ComputedStyle[right] = new C1CssLength(thickness.Right, C1CssUnit.Px);
            hEl.ComputedStyle[bottom] = new C1CssLength(thickness.Bottom, C1CssUnit.Px);
        }

        /// <summary>
        /// em and ex sides are measured against the element's FontSize at the time of the call.
        /// </summary>
        private static Thickness GetThickness(C1HtmlElement hEl, C1TextElement el, CssProperty left, CssProperty top, CssProperty right, CssProperty bottom)
        {
            Thickness thickness = new Thickness();
            object t;
            if (hEl.TryGetStyleValue(left, out t) && t is C1CssLength)
            {
                thickness.Left = ComputeLength(el, (C1CssLength)t);
            }
            if (hEl.TryGetStyleValue(top, out t) && t is C1CssLength)
            {
                thickness.Top = ComputeLength(el, (C1CssLength)t);
            }
            if (hEl.TryGetStyleValue(right, out t) && t is C1CssLength)
            {
                thickness.Right = ComputeLength(el, (C1CssLength)t);
            }
            if (hEl.TryGetStyleValue(bottom, out t) && t is C1CssLength)
            {
                thickness.Bottom = ComputeLength(el, (C1CssLength)t);
            }

            return thickness;
        }

        /// <summary>
        /// Same scheme as ThicknessMap, applied to the four corner radii: missing corners stay 0 on
        /// apply, and all four are written in pixels on compute.
        /// </summary>
        private static StyleMapping CornerRadiusMap()
        {
            var bottomLeft = CssProperty.BorderBottomLeftRadius;
            var topLeft = CssProperty.BorderTopLeftRadius;
            var topRight = CssProperty.BorderTopRightRadius;
            var bottomRight = CssProperty.BorderBottomRightRadius;
            return new StyleMapping(C1TextElement.CornerRadiusProperty, new[] { bottomLeft, topLeft, topRight, bottomRight }, (hEl, el) =>
            {
                CornerRadius radius = new CornerRadius();
                object t;
                if (hEl.TryGetStyleValue(bottomLeft, out t) && t is C1CssLength)
                {
                    radius.BottomLeft = ComputeLength(el, (C1CssLength)t);
                }
                if (hEl.TryGetStyleValue(topLeft, out t) && t is C1CssLength)
                {
                    radius.TopLeft = ComputeLength(el, (C1CssLength)t);
                }
                if (hEl.TryGetStyleValue(topRight, out t) && t is C1CssLength)
                {
                    radius.TopRight = ComputeLength(el, (C1CssLength)t);
                }
                if (hEl.TryGetStyleValue(bottomRight, out t) && t is C1CssLength)
                {
                    radius.BottomRight = ComputeLength(el, (C1CssLength)t);
                }
                el.InternalSetValue(C1TextElement.CornerRadiusProperty, radius);
            }, (el, hEl) =>
            {
                if (!el.Style.ContainsKey(C1TextElement.CornerRadiusProperty))
                {
                    return;
                }
                var cornerRadius = el.CornerRadius;
                hEl.ComputedStyle[bottomLeft] = new C1CssLength(cornerRadius.BottomLeft, C1CssUnit.Px);
                hEl.ComputedStyle[topLeft] = new C1CssLength(cornerRadius.TopLeft, C1CssUnit.Px);
                hEl.ComputedStyle[topRight] = new C1CssLength(cornerRadius.TopRight, C1CssUnit.Px);
                hEl.ComputedStyle[bottomRight] = new C1CssLength(cornerRadius.BottomRight, C1CssUnit.Px);
            });
        }

        /// <summary>
        /// Border widths count only on sides whose style is present and not none or hidden. For
        /// example, a 1px width with only border-top-style solid gives a thickness of 0, 1, 0, 0.
        /// Without a left border color, the brush comes from the CSS color producer, or else from
        /// the element's Foreground on the Dispatcher.
        /// </summary>
        private void ApplyBorderThickness(C1HtmlElement hEl, C1TextElement el)
        {
            object value;
            var t = GetThickness(hEl, el, CssProperty.BorderLeftWidth, CssProperty.BorderTopWidth, CssProperty.BorderRightWidth, CssProperty.BorderBottomWidth);

            Func<CssProperty, bool> noBorder = p =>
            !hEl.TryGetStyleValue(p, out value) || "none".Equals(value) || "hidden".Equals(value);

            if (noBorder(CssProperty.BorderLeftStyle))
            {
                t.Left = 0;
            }
            if (noBorder(CssProperty.BorderTopStyle))
            {
                t.Top = 0;
            }
            if (noBorder(CssProperty.BorderRightStyle))
            {
                t.Right = 0;
            }
            if (noBorder(CssProperty.BorderBottomStyle))
            {
                t.Bottom = 0;
            }

            el.InternalSetValue(C1TextElement.BorderThicknessProperty, t);

            if (!hEl.TryGetStyleValue(CssProperty.BorderLeftColor, out value))
            {
                if (hEl.TryGetStyleValue(CssProperty.Color, out value))
                {
                    Dispatch<Brush>(el, C1TextElement.BorderBrushProperty, value);
                }
                else
                {
                    Dispatch(() =>
                        el.InternalSetValue(C1TextElement.BorderBrushProperty, el.Foreground));
                }
            }
        }

        /// <summary>
        /// Writes all four widths in pixels and marks every side solid, because
        /// ApplyBorderThickness zeroes any side without a visible style when the HTML is read back.
        /// </summary>
        private static void ComputeBorderThickness(C1TextElement element, C1HtmlElement htmlElement)
        {
            SetThickness(element.BorderThickness, htmlElement, CssProperty.BorderLeftWidth, CssProperty.BorderTopWidth, CssProperty.BorderRightWidth, CssProperty.BorderBottomWidth);
            htmlElement.ComputedStyle[CssProperty.BorderLeftStyle] = htmlElement.ComputedStyle[CssProperty.BorderTopStyle] = htmlElement.ComputedStyle[CssProperty.BorderRightStyle] = htmlElement.ComputedStyle[CssProperty.BorderBottomStyle] = "solid";
        }

        /// <summary>
        /// lighter and bolder are resolved against the element's current weight through TextHelper.
        /// Explicit FontWeight values are set directly, and anything else is ignored.
        /// </summary>
        private static void ApplyFontWeight(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.FontWeight, out value))
            {
                if ("lighter".Equals(value))
                {
                    value = TextHelper.Lighter(element.FontWeight);
                }
                else if ("bolder".Equals(value))
                {
                    value = TextHelper.Bolder(element.FontWeight);
                }

                if (value is FontWeight)
                {
                    element.InternalSetValue(C1TextElement.FontWeightProperty, (FontWeight)value);
                }
            }
        }

        /// <summary>
        /// smaller and larger step the element's current size by 2 pixels. Percent scales it, so
        /// 150% of 12 gives 18. Other lengths are converted unrounded, so 1.5em also gives 18 at
        /// size 12. Non-numeric results are ignored.
        /// </summary>
        private static void ApplyFontSize(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.FontSize, out value))
            {
                if ("smaller".Equals(value))
                {
                    value = element.FontSize - 2;
                }
                else if ("larger".Equals(value))
                {
                    value = element.FontSize + 2;
                }
                else if (value is C1CssLength)
                {
                    var length = (C1CssLength)value;
                    value = length.Unit == C1CssUnit.Percent ? element.FontSize * (length.Value / 100) : ComputeLengthUnrounded(element, length);
                }

                if (value is double)
                {
                    element.InternalSetValue(C1TextElement.FontSizeProperty, (double)value);
                }
            }
        }

        /// <summary>
        /// The indent is stored in whole pixels, with em and ex taken relative to the element's
        /// font size.
        /// </summary>
        private static void ApplyTextIndent(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.TextIndent, out value) && value is C1CssLength)
            {
                element.InternalSetValue(C1Block.TextIndentProperty, ComputeLength(element, (C1CssLength)value));
            }
        }

        /// <summary>
        /// A background-image URI becomes an ImageBrush. Absolute URIs, and URIs containing
        /// "component", load through UriSource. Other paths are looked up as resources of the entry
        /// assembly, and if none is found the brush stays without an image. Without an image, the
        /// color is applied through Dispatch&lt;Brush&gt;.
        /// </summary>
        private void ApplyBackground(C1HtmlElement htmlElement, C1TextElement element)
        {
            object backgroundColor = null;

            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.BackgroundColor, out value))
            {
                backgroundColor = value;
            }

            if (htmlElement.TryGetStyleValue(CssProperty.BackgroundImage, out value) && value is Uri)
            {
                try
                {
                    var uri = ResolveUri(htmlElement, (Uri)value);
                    var src = new BitmapImage();
                    var brush = new ImageBrush();

                    if (uri.IsAbsoluteUri || uri.OriginalString.Contains("component"))
                    {
                        src.BeginInit();
                        src.UriSource = uri;
                        src.EndInit();
                        brush.ImageSource = src;
                    }
                    else
                    {
                        string path = uri.OriginalString;
                        if (path.StartsWith("/"))
                        {
                            path = path.Substring(1);
                        }

                        // Builds a resource path in the entry assembly. For example,
                        // "images/bg.png" in an assembly named App becomes
                        // "/App;component/images/bg.png".
                        uri = new Uri("/" + new AssemblyName(Assembly.GetEntryAssembly().FullName).Name + ";component/" + path, UriKind.Relative);

                        StreamResourceInfo sr = new StreamResourceInfo();
                        try
                        {
                            sr = Application.GetResourceStream(uri);
                        }
                        catch
                        {
                            sr = new StreamResourceInfo();
                        }
                        if (sr != null && sr.Stream != null && sr.Stream.Length > 0)
                        {
                            src.BeginInit();
                            src.StreamSource = sr.Stream;
                            src.EndInit();
                            brush.ImageSource = src;
                        }
                    }

                    // On a decode or download failure the background color is restored, but only
                    // if the failed brush is still the element's background. A deferred color
                    // producer is invoked at that moment.
                    EventHandler<ExceptionEventArgs> eh = (a, b) =>
                    {
                        if (element.Background == brush)
                        {
                            if (backgroundColor is Func<Brush>)
                            {
                                backgroundColor = ((Func<Brush>)backgroundColor)();
                            }
                            element.Background = (Brush)backgroundColor;
                        }
                    };
                    src.DecodeFailed += eh;
                    src.DownloadFailed += eh;

                    element.InternalSetValue(C1TextElement.BackgroundProperty, brush);
                }
                catch (NotSupportedException)
                {
                }
            }
            else
            {
                Dispatch<Brush>(element, C1TextElement.BackgroundProperty, backgroundColor);
            }
        }

        /// <summary>
        /// A solid brush becomes background-color, and an ImageBrush over a URI-loaded BitmapImage
        /// becomes background-image. Other brushes produce no CSS.
        /// </summary>
        private static void ComputeBackground(C1TextElement element, C1HtmlElement htmlElement)
        {
            var b = element.Background;
            if (b is SolidColorBrush)
            {
                htmlElement.ComputedStyle[CssProperty.BackgroundColor] = b;
            }
            else if (b is ImageBrush)
            {
                var bitmap = ((ImageBrush)b).ImageSource as BitmapImage;
                if (bitmap != null && bitmap.UriSource != null)
                {
                    htmlElement.ComputedStyle[CssProperty.BackgroundImage] = bitmap.UriSource;
                }
            }
        }

        /// <summary>
        /// The URI is resolved against the document base at once. The BitmapImage is created
        /// through Dispatch, and an invalid URI leaves the marker image unset.
        /// </summary>
        private void ApplyMarkerImage(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.ListStyleImage, out value) && value is Uri)
            {
                var uri = ResolveUri(htmlElement, (Uri)value);
                Dispatch(() =>
                {
                    try
                    {
                        element.InternalSetValue(C1List.MarkerImageProperty, new BitmapImage(uri));
                    }
                    catch
                    {
                        // ignore invalid uris
                    }
                });
            }
        }

        /// <summary>
        /// Only a marker image loaded from a URI can be written back as list-style-image.
        /// </summary>
        private static void ComputeMarkerImage(C1TextElement element, C1HtmlElement htmlElement)
        {
            var image = element.GetValue<BitmapSource>(C1List.MarkerImageProperty) as BitmapImage;
            if (image != null && image.UriSource != null)
            {
                htmlElement.ComputedStyle[CssProperty.ListStyleImage] = image.UriSource;
            }
        }

        /// <summary>
        /// Stores line height as a multiple of the font size. Unitless values are kept, percent is
        /// divided by 100, and other lengths are divided by the font size. For example, 24px at
        /// font size 16 gives 1.5. A non-positive length, or a keyword such as normal, leaves no
        /// double and is ignored.
        /// </summary>
        private static void ApplyLineHeight(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.LineHeight, out value))
            {
                if (value is C1CssLength)
                {
                    var length = (C1CssLength)value;
                    if (length.Unit == C1CssUnit.None)
                    {
                        value = length.Value;
                    }
                    else if (length.Unit == C1CssUnit.Percent)
                    {
                        value = length.Value / 100;
                    }
                    else
                    {
                        var lengthPx = ComputeLength(element, length);
                        if (lengthPx > 0 && element.FontSize > 0)
                        {
                            value = lengthPx / element.FontSize;
                        }
                    }
                }
                if (value is double)
                {
                    element.InternalSetValue(C1TextElement.LineHeightProperty, (double)value);
                }
            }
        }

        /// <summary>
        /// Any visibility other than visible means Hidden. display none means Collapsed and is
        /// checked second, so it wins when both are present.
        /// </summary>
        private static void ApplyVisibility(C1HtmlElement htmlElement, C1TextElement element)
        {
            object value;
            if (htmlElement.TryGetStyleValue(CssProperty.Visibility, out value) && !"visible".Equals(value))
            {
                element.InternalSetValue(C1TextElement.VisibilityProperty, C1Visibility.Hidden);
            }
            if (htmlElement.TryGetStyleValue(CssProperty.Display, out value) && "none".Equals(value))
            {
                element.InternalSetValue(C1TextElement.VisibilityProperty, C1Visibility.Collapsed);
            }
        }

        /// <summary>
        /// Visible elements produce no CSS. Collapsed maps back to display none.
        /// </summary>
        private static void ComputeVisibility(C1TextElement element, C1HtmlElement htmlElement)
        {
            var o = element.Visibility;
            if (o == C1Visibility.Hidden)
            {
                htmlElement.ComputedStyle[CssProperty.Visibility] = "hidden";
            }
            else if (o == C1Visibility.Collapsed)
            {
                htmlElement.ComputedStyle[CssProperty.Display] = "none";
            }
        }

        /// <summary>
        /// One value sets both the horizontal and vertical spacing. A second value replaces the
        /// vertical one. For example, "2px 4px" gives Width 2 and Height 4.
        /// </summary>
        private static void ApplyBorderSpacing(C1HtmlElement htmlElement, C1TextElement element)
        {
            object o;
            if (htmlElement.TryGetStyleValue(CssProperty.BorderSpacing, out o) && o is List<object>)
            {
                var spacing = new Size();
                var values = (List<object>)o;
                if (values.Count >= 1 && values[0] is C1CssLength)
                {
                    spacing.Width = spacing.Height = ComputeLength(element, (C1CssLength)values[0]);
                }
                if (values.Count >= 2 && values[1] is C1CssLength)
                {
                    spacing.Height = ComputeLength(element, (C1CssLength)values[1]);
                }
                element.InternalSetValue(C1Table.BorderSpacingProperty, spacing);
            }
        }

        /// <summary>
        /// Writes one value when both spacings are equal and two otherwise, the reverse of
        /// ApplyBorderSpacing.
        /// </summary>
        private static void ComputeBorderSpacing(C1TextElement element, C1HtmlElement htmlElement)
        {
            var spacing = element.GetValue<Size>(C1Table.BorderSpacingProperty);
            var values = new List<object> { new C1CssLength(spacing.Width, C1CssUnit.Px) };
            if (spacing.Width != spacing.Height)
            {
                values.Add(new C1CssLength(spacing.Height, C1CssUnit.Px));
            }
            htmlElement.ComputedStyle[CssProperty.BorderSpacing] = values;
        }

        /// <summary>
        /// Combines a relative URI with the document's base URI when there is one. A malformed
        /// combination gives the base, or "/" when there is no base.
        /// </summary>
        private static Uri ResolveUri(C1HtmlElement element, Uri uri)
        {
            try
            {
                if (!uri.IsAbsoluteUri && element.Document.BaseUri != null)
                {
                    uri = new Uri(element.Document.BaseUri, uri);
                }

                return uri;
            }
            catch (UriFormatException)
            {
                return element.Document.BaseUri ?? new Uri("/", UriKind.Relative);
            }
        }

        /// <summary>
        /// Rounds to a whole pixel. Font size uses the unrounded form instead, so fractional sizes
        /// from em or percent survive.
        /// </summary>
        internal static double ComputeLength(C1TextElement element, C1CssLength length)
        {
            return Math.Round(ComputeLengthUnrounded(element, length));
        }

        /// <summary>
        /// em scales the element's font size, and ex additionally scales by the font family's
        /// x-height. Absolute units go to pixels at 96 per inch: 72 points per inch times 4/3. For
        /// example, 12pt gives 16, and 1in, 2.54cm and 25.4mm each give 96. Any other unit, such as
        /// percent or none, gives 0.
        /// </summary>
        private static double ComputeLengthUnrounded(C1TextElement element, C1CssLength length)
        {
            switch (length.Unit)
            {
                case C1CssUnit.Em:
                    return element.FontSize * length.Value;

                case C1CssUnit.Ex:
                    return element.FontSize * TextHelper.GetFontFamilyInfo(element.FontFamilyCode).XHeight * length.Value;

                case C1CssUnit.Px:
                    return length.Value;

                case C1CssUnit.In:
                    return length.Value * 72 * (4.0 / 3.0);

                case C1CssUnit.Cm:
                    return length.Value / 100 * 39.37007874015748 * 72 * (4.0 / 3.0);

                case C1CssUnit.Mm:
                    return length.Value / 1000 * 39.37007874015748 * 72 * (4.0 / 3.0);

                case C1CssUnit.Pt:
                    return length.Value * (4.0 / 3.0);

                case C1CssUnit.Pc:
                    return length.Value * 12 * (4.0 / 3.0);
            }

            return 0;
        }

        #endregion
    }
}
