/*
 * Converts HTML text into the rich-text document tree and back. Inbound, the parsed tree gets a
 * ComputedStyle per element from the default stylesheet, style blocks, presentational attributes
 * and inline style. Convert then builds text elements through ElementMapping entries chosen by tag
 * and display, and copies CSS onto them via the style mappings. ProcessWhitespace then collapses
 * spaces and drops empty runs. Outbound, Convert picks a mapping from the element's type chain,
 * turns its style back into CSS and serializes it inline or as shared classes. Work that needs the
 * dispatcher thread is queued in _delay and run before ConvertedToDocument is raised.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Text.RegularExpressions;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.RichTextBox.Documents
{
    //
    // Implementation of =public= methods and =public= events for HtmlFilter.cs
    //
    // **HtmlFilter::ConvertToDocument(string)**
    //
    // Converts HTML to BeldaTor
    //
    // * =html=: HTML string that will be converted
    // returns: result document
    //
    // **HtmlFilter::ConvertToDocument(string, Uri)**
    //
    // Converts HTML to BeldaTor
    //
    // * =html=: HTML string that will be converted
    // * =baseUri=: base URI for resolving URIs of hyperlinks and images
    // returns: result document
    //
    // **HtmlFilter::ConvertToHtmlDocument(string)**
    //
    // Converts HTML to C1HtmlDocument
    //
    // * =html=: HTML string that will be converted
    // returns: result document
    //
    // **HtmlFilter::ConvertToDocument(C1HtmlDocument)**
    //
    // Converts C1HtmlDocument to BeldaTor
    //
    // * =htmlDoc=: C1HtmlDocument that will be converted
    // returns: result document
    //
    // **HtmlFilter::ConvertingHtmlNode(event)**
    //
    // Occurs before converting an html element to a text element when converting from html
    //
    // **HtmlFilter::ConvertedHtmlNode(event)**
    //
    // Occurs after converting an html element to a text element when converting from html
    //
    // **HtmlFilter::Convert(C1TextElement, C1HtmlNode)**
    //
    // Converts an html element to a text element when converting from html
    //
    // * =parent=: parent text element
    // * =node=: html element that will be converted to text element
    //
    // **HtmlFilter::ConvertFromDocument(BeldaTor)**
    //
    // Converts BeldaTor to HTML
    //
    // * =doc=: BeldaTor that will be converted
    // returns: result html
    //
    // **HtmlFilter::ConvertFromDocument(BeldaTor, HtmlEncoding)**
    //
    // Converts BeldaTor to HTML
    //
    // * =doc=: BeldaTor that will be converted
    // * =encoding=: HTML encoding
    // returns: result html
    //
    // **HtmlFilter::ConvertToHtmlDocument(BeldaTor, HtmlEncoding)**
    //
    // Converts BeldaTor to C1HtmlDocument
    //
    // * =doc=: BeldaTor that will be converted
    // * =encoding=: HTML encoding
    // returns: result document
    //
    // **HtmlFilter::ConvertingTextElement(event)**
    //
    // Occurs before converting a text element to an html element when converting to html
    //
    // **HtmlFilter::ConvertedTextElement(event)**
    //
    // Occurs after converting a text element to an html element when converting to html
    //
    // **HtmlFilter::Convert(C1HtmlElement, C1TextElement)**
    //
    // Converts a text element to an html element when converting to html
    //
    // * =parent=: parent html element
    // * =element=: text element that will be converted to html element
    //
    public partial class HtmlFilter
    {
        /// <summary>
        /// Placeholder text for content that would otherwise be empty. ConvertRunToHtml writes it
        /// for a run with no text so the HTML element is not empty, and Convert adds a run of it
        /// after an auto-height image. ProcessWhitespace turns a run holding only this character
        /// back into an empty run that is kept.
        /// </summary>
        private const char ZeroWidthSpace = '\u200B';
        /// <summary>
        /// Stands in for &lt;br&gt; while converting from HTML. ConvertContainerFromHtml appends it
        /// to the pending run text, and ProcessWhitespace turns it into '\n' in every white-space
        /// mode, so a break survives the collapsing that turns ordinary newlines into spaces.
        /// </summary>
        private const char LineSeparator = '\u2028';
        /// <summary>
        /// ConvertRunToHtml writes this for leading, trailing and repeated spaces so that HTML
        /// whitespace collapsing keeps them. ProcessWhitespace maps it back to a plain space and
        /// never collapses it, because IsWhitespace does not count it.
        /// </summary>
        private const char NonBreakingSpace = '\u00A0';
        /// <summary>
        /// White-space values tested by ProcessWhitespace and CollapseWs. "normal" and "nowrap"
        /// turn newlines into spaces, and these two plus "pre-line" collapse runs of spaces. Any
        /// other value, such as "pre" or "pre-wrap", keeps both spaces and newlines as written.
        /// </summary>
        private const string Normal = "normal";
        private const string NoWrap = "nowrap";
        private const string PreLine = "pre-line";

        /// <summary>
        /// Pairs of HTML tag and CSS display value, each with a text element type and both
        /// conversion delegates, filled in the constructor. FindMapping searches it by display and
        /// tag when reading HTML, and Convert(C1HtmlElement, C1TextElement) searches it by element
        /// type when writing HTML.
        /// </summary>
        private List<ElementMapping> _elementMappings;

        /// <summary>
        /// The inbound side builds a T and fills it from the HTML children. The outbound side only
        /// creates an empty element with the same tag, because Convert adds the attributes,
        /// computed style and converted children afterwards.
        /// </summary>
        private ElementMapping ContainerMapping<T>(string tag, string display)
            where T : C1TextElement, new()
        {
            return new ElementMapping(tag, display, typeof(T), this.ConvertContainerFromHtml<T>, el => new C1HtmlElement(tag));
        }

        /// <summary>
        /// When this is null, or when the calling thread has access to it, Dispatch and
        /// Dispatch&lt;T&gt; run their actions at once. Otherwise the actions are queued in _delay,
        /// and ConvertToDocument runs them on this dispatcher.
        /// </summary>
        public CoreDispatcher Dispatcher { get; set; }

        /// <summary>
        /// Raised at the end of ConvertToDocument(C1HtmlDocument). When queued actions exist and a
        /// Dispatcher is set, it is raised from the dispatcher callback after those actions run,
        /// which can be after ConvertToDocument has returned.
        /// </summary>
        public event EventHandler ConvertedToDocument;
        private void OnConvertedToDocument()
        {
            if (ConvertedToDocument != null)
            {
                ConvertedToDocument(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Actions queued by Dispatch while the thread lacks dispatcher access, such as image
        /// loading. ConvertToDocument swaps in a new list before scheduling them, so a later
        /// conversion queues into its own list.
        /// </summary>
        private List<Action> _delay = new List<Action>();

        public HtmlFilter()
        {
            // Order matters in both directions. FindMapping returns the first entry matching both
            // tag and display, and otherwise the last entry with that display, so the final
            // "block" entry (div to C1Section) and the final "inline" entry (span) act as
            // fallbacks. Outbound conversion takes the first entry whose type appears anywhere in
            // the element's type chain, so a derived type must be listed before its base.
            _elementMappings = new List<ElementMapping>
            {
            // some html elements refer two display styles display style (table-row, table, etc) has a higher priority among other
            new ElementMapping("table", "table", typeof(C1Table), ConvertTableFromHtml, this.ConvertTableToHtml),
            new ElementMapping("table", "inline-table", typeof(C1Table), ConvertTableFromHtml, this.ConvertTableToHtml),
            ContainerMapping<C1TableRow>("tr", "table-row"),
            ContainerMapping<C1TableRowGroup>("tbody", "table-row-group"),
            ContainerMapping<C1TableRowGroup>("thead", "table-header-group"),
            ContainerMapping<C1TableRowGroup>("tfoot", "table-footer-group"),
            new ElementMapping("td", "table-cell", typeof(C1TableCell), ConvertCellFromHtml, this.ConvertCellToHtml),
            new ElementMapping("a", "inline", typeof(C1Hyperlink), ConvertHyperlinkFromHtml, this.ConvertHyperlinkToHtml),
            new ElementMapping("img", "inline", typeof(C1InlineUIContainer), ConvertImageFromHtml, this.ConvertImageToHtml),
            new ElementMapping("img", "block", typeof(C1BlockUIContainer), ConvertImageFromHtml, this.ConvertImageToHtml),
            ContainerMapping<BeldaTor>("body", "block"),
            ContainerMapping<C1Paragraph>("p", "block"),
            new ElementMapping("ol", "block", typeof(C1List), ConvertListFromHtml, this.ConvertListToHtml),
            new ElementMapping("ul", "block", typeof(C1List), ConvertListFromHtml, this.ConvertListToHtml),
            ContainerMapping<C1ListItem>("li", "list-item"),
            new ElementMapping("span", "inline", typeof(C1Span), ConvertSpanFromHtml, el => new C1HtmlElement("span")),
            // <div style='display:table'> should generate C1Section even if it doesn't contain <table> inside to have 'table' css style
            ContainerMapping<C1Section>("div", "table"),
            // <div> becomes C1Section if 'display:table' or 'display:block', C1Span otherwise
            ContainerMapping<C1Section>("div", "block"),
            };

            // Style mappings are built after the element mappings; every conversion in either
            // direction needs both lists.
            InitializeStyleMappings();
        }

        /// <summary>
        /// Null or empty input skips parsing and returns a document of one paragraph holding one
        /// empty run. No node events and no ConvertedToDocument are raised on this path.
        /// </summary>
        public BeldaTor ConvertToDocument(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return new BeldaTor
                {
                    new C1Paragraph { new C1Run() }
                };
            }
            // A null base URI leaves relative links and images unresolved unless the head holds a
            // <base href>, which ComputeStyle reads only while BaseUri is null.
            return ConvertToDocument(html, null);
        }

        public BeldaTor ConvertToDocument(string html, Uri baseUri)
        {
            var htmlDoc = this.ConvertToHtmlDocument(html);

            // BaseUri is set before the style pass, so a base supplied by the caller takes
            // precedence over a <base> element in the head.
            htmlDoc.BaseUri = baseUri;
            return this.ConvertToDocument(htmlDoc);
        }

        public C1HtmlDocument ConvertToHtmlDocument(string html)
        {
            // The &#39; entity is replaced by an apostrophe before parsing; ConvertFromDocument
            // applies the same replacement to its output.
            return HtmlDocumentBuilder.Parse(html.Replace("&#39;", "'"));
        }

        public BeldaTor ConvertToDocument(C1HtmlDocument htmlDoc)
        {
            // Styles must be computed first, because FindMapping reads each element's display
            // value and every Apply delegate reads ComputedStyle.
            ComputeStyle(htmlDoc);
            var doc = new BeldaTor();
            // Only the first <body> child of the root is converted. The head contributes only
            // styles and the base URI, and other root children are not converted.
            foreach (var child in htmlDoc.Root.Children.OfType<C1HtmlElement>())
            {
                if (child.Name == "body")
                {
                    // The body's id, name, title and computed style go onto the returned document
                    // itself, because the element built from <body> is discarded by the unwrapping
                    // below.
                    this.ApplyStyleAndAttributes(child, doc);
                    Convert(doc, child);
                    // The first child of doc is treated as the element built from <body>. It is
                    // detached, its children are lifted into doc, and the wrapper is dropped.
                    var row = doc.Children.FirstOrDefault();
                    // If nothing was added, for example because a ConvertingHtmlNode handler
                    // handled the body, doc stays empty, and the check further down gives it a
                    // single empty paragraph.
                    if (row == null) break;
                    Remove(row);
                    // The children are copied to a list before Clear, and notifications are
                    // suppressed during the clear. AddElement then re-parents each child onto doc.
                    var children = row.Children.ToList();
                    row.PreventCollectionChanged = true;
                    row.Children.Clear();
                    row.PreventCollectionChanged = false;
                    foreach (var el in children)
                    {
                        AddElement(doc, el);
                    }
                    break;
                }
            }

            // Runs only after the whole tree exists, because deciding whether a run's first or
            // last space collapses looks at neighbouring content through text pointers.
            ProcessWhitespace(doc);

            // perform delay actions
            if (_delay.Count > 0 && Dispatcher != null)
            {
                // Dispatch queues actions only while a Dispatcher is set. The queued actions run
                // at high priority on that dispatcher, followed by ConvertedToDocument. Without
                // queued work the event is raised at once.
                var delay = _delay;
                _delay = new List<Action>();

                Dispatcher.RunAsync(CoreDispatcherPriority.High, new DispatchedHandler(() =>
                {
                    foreach (var d in delay) d();
                    OnConvertedToDocument();
                }));
            }
            else
            {
                OnConvertedToDocument();
            }

            // extra check for valid document
            var p = doc.Children.OfType<C1Block>().FirstOrDefault();
            // Makes the document start with a block. If there is no block child, every child moves
            // into a new paragraph; if the first block sits at index k, the k inline elements
            // before it move. Example: children [Run, Run, Paragraph] give k = 2 and become
            // [Paragraph(Run, Run), Paragraph]. An empty document gets one empty paragraph.
            if ((p == null) || (p.Index > 0))
            {
                var pNew = new C1Paragraph();
                doc.PreventCollectionChanged = true;
                pNew.PreventCollectionChanged = true;
                var pCnt = (p == null ? doc.Children.Count : p.Index);
                for (var i = 0; i < pCnt; i++)
                {
                    // Always index 0, because each removal shifts the remaining children down.
                    var el = doc.Children[0];
                    doc.Children.Remove(el);
                    pNew.Children.Add(el);
                }
                doc.Children.Insert(0, pNew);
                doc.PreventCollectionChanged = false;
                pNew.PreventCollectionChanged = false;
            }

            return doc;
        }

        /// <summary>
        /// A handler that sets Handled skips the node entirely. Nothing is added to the parent and
        /// ConvertedHtmlNode is not raised.
        /// </summary>
        public event EventHandler<ConvertingHtmlNodeEventArgs> ConvertingHtmlNode;
        public event EventHandler<ConvertedHtmlNodeEventArgs> ConvertedHtmlNode;

        /// <summary>
        /// Converts one node and attaches the result to parent. Mappings for containers convert the
        /// element's children before this method decides where the result goes, so conversion
        /// recurses depth-first. The result is often flattened: a redundant wrapper is dropped and
        /// its style moves onto its child. The element finally added can therefore differ from the
        /// one the mapping built.
        /// </summary>
        public void Convert(C1TextElement parent, C1HtmlNode node)
        {
            if (ConvertingHtmlNode != null)
            {
                var e = new ConvertingHtmlNodeEventArgs(parent, node);
                ConvertingHtmlNode(this, e);
                if (e.Handled) return;
            }

            C1TextElement childEl;

            var text = node as C1HtmlText;
            if (text != null)
            {
                // A text node passed here becomes a run unchanged. Text inside containers is
                // gathered by ConvertContainerFromHtml instead and does not pass through this
                // branch.
                childEl = new C1Run { Text = text.Text };
                AddElement(parent, childEl);
            }
            else
            {
                var element = (C1HtmlElement)node;
                // Script and style elements produce no text element; their text content is not
                // converted.
                if (element.Name == "script" || element.Name == "style") return;

                var mapping = FindMapping(element);
                // When no mapping exists for the element's display value, for example "none" or
                // "inline-block", the element is read as a span.
                childEl = mapping != null ? mapping.ConvertFromHtml(element) : ConvertSpanFromHtml(element);

                if (!(childEl is C1Span) && !(childEl is C1Section) || childEl.Children.Any() || (element.Name != "div" || element.Name != "span"))
                {
                    var isConverted = false;
                    // A C1Section wrapping exactly one C1Section, or a C1Span wrapping exactly one
                    // C1Span, is unwrapped. The inner element goes straight to parent and receives
                    // the outer element's attributes and CSS. If either element is a hyperlink,
                    // the wrapper is kept instead.
                    if (childEl is C1Section && childEl.Children.Count == 1 && childEl.Children[0] is C1Section
                     || childEl is C1Span && childEl.Children.Count == 1 && childEl.Children[0] is C1Span)
                    {
                        if (!(childEl is C1Hyperlink || childEl.Children[0] is C1Hyperlink))
                        {
                            var child = childEl.Children[0];
                            AddElement(parent, child);
                            // Attributes the inner element already has are removed from the outer
                            // HTML element, so ApplyStyleAndAttributes below does not overwrite
                            // them.
                            if (!string.IsNullOrEmpty(child.Id)) element.Attributes.Remove("id");
                            if (!string.IsNullOrEmpty(child.Name)) element.Attributes.Remove("name");
                            if (child.Style.Contains(C1TextElement.ToolTipProperty))
                                element.Attributes.Remove("title");
                            // Removes from the outer element's computed style every CSS property
                            // the inner element already set, and merges text decorations instead
                            // of removing them. This makes the inner values win over the
                            // wrapper's.
                            this.ComputeStyle(element, child);
                            this.ApplyStyleAndAttributes(element, child);
                            isConverted = true;
                        }
                    }
                    // A C1Section or non-link C1Span holding a single run keeps its wrapper. For
                    // h1 to h6 the heading style goes on the wrapper. For other tags it goes on
                    // the run, after removing what the run already set, and the wrapper gets no
                    // style or attributes.
                    if (!isConverted && (childEl is C1Section
                             || childEl is C1Span && !(childEl is C1Hyperlink)))
                    {
                        if (childEl.Children.Count == 1 && childEl.Children[0] is C1Run)
                        {
                            var child = childEl.Children[0];
                            AddElement(parent, childEl);
                            if (new[] { "h1", "h2", "h3", "h4", "h5", "h6" }.Contains(element.Name))
                            {
                                this.ApplyStyleAndAttributes(element, childEl);
                            }
                            else
                            {
                                this.ComputeStyle(element, child);
                                this.ApplyStyleAndAttributes(element, child);
                            }
                            isConverted = true;
                        }
                    }
                    if (!isConverted)
                    {
                        // A span that contains hyperlinks is dropped. Each of its children moves
                        // to parent and receives the span's attributes and style.
                        if (childEl is C1Span
                         && childEl.Children.OfType<C1Hyperlink>().Any())
                        {
                            foreach (var c in childEl.Children)
                            {
                                AddElement(parent, c);
                                this.ApplyStyleAndAttributes(element, c);
                            }
                        }
                        else if ((element.Name == "div" || element.Name == "span")
                              && (childEl is C1Span || childEl is C1Section) && childEl.Children.Count == 0)
                        {
                            // An empty div or span gets an empty run, so it stays in the tree and
                            // the run carries its style. ProcessWhitespace keeps such a run
                            // because it is the only child of a section or span.
                            var run = new C1Run { Text = "" };
                            childEl.Children.Add(run);
                            AddElement(parent, childEl);
                            this.ComputeStyle(element, run);
                            ApplyStyleAndAttributes(element, run);
                        }
                        else
                        {
                            // A link without href, such as a named anchor, loses the color and
                            // underline that the stylesheet rule for "a" gives every link. Its
                            // children go directly into parent, and the hyperlink element is
                            // dropped.
                            var hyperlink = childEl as C1Hyperlink;
                            if (hyperlink != null && hyperlink.NavigateUri == null)
                            {
                                element.ComputedStyle.Remove(CssProperty.Color);
                                element.ComputedStyle.Remove(CssProperty.TextDecoration);
                                foreach (var child in childEl.Children)
                                {
                                    AddElement(parent, child);
                                    this.ApplyStyleAndAttributes(element, child);
                                }
                            }
                            else
                            {
                                // The general case keeps the converted element as built. It is
                                // added to parent first, and then the HTML element's attributes
                                // and style are applied to it.
                                AddElement(parent, childEl);
                                this.ApplyStyleAndAttributes(element, childEl);
                            }
                        }
                    }
                }

                // Width and height from CSS are copied onto the bitmap's ImageAttach properties.
                // When image creation was queued by Dispatch, Content is still null at this point
                // and nothing is copied.
                ImageSource img = null;

                var iuic = childEl as C1InlineUIContainer;
                if (iuic != null) img = iuic.Content as BitmapImage;
                else
                {
                    var buic = childEl as C1BlockUIContainer;
                    if (buic != null) img = buic.Content as BitmapImage;
                }
                if (img != null)
                {
                    if (childEl.Style.Contains(C1TextElement.HeightProperty)) img.SetValue(ImageAttach.HeightProperty, childEl.Height.Value);
                    if (childEl.Style.Contains(C1TextElement.WidthProperty)) img.SetValue(ImageAttach.WidthProperty, childEl.Width.Value);
                }
                // Clamps width and height to pixel min and max values now that the style has been
                // applied; see ResetStyleValue.
                ResetStyleValue(childEl, C1TextElement.WidthProperty, C1TextElement.MaxWidthProperty, C1TextElement.MinWidthProperty);
                ResetStyleValue(childEl, C1TextElement.HeightProperty, C1TextElement.MaxHeightProperty, C1TextElement.MinHeightProperty);
                // The added run sits after an image whose height stayed auto. ProcessWhitespace
                // later empties the run but keeps it in the tree.
                if (element.Name == "img" && childEl.Height.IsAuto)
                {
                    // workaround to allow selecting image
                    AddElement(parent, new C1Run { Text = ZeroWidthSpace.ToString() });
                }
            }

            // The event receives the element the mapping built, which after flattening may not be
            // the element that was added to parent.
            if (ConvertedHtmlNode != null)
            {
                ConvertedHtmlNode(this, new ConvertedHtmlNodeEventArgs(node, childEl));
            }
        }

        /// <summary>
        /// Prepares an outer HTML element whose style is about to be applied to el. For each style
        /// property in el's computed style, the CSS properties of the first matching style mapping
        /// are removed from the HTML element, so el's own values survive ApplyStyleAndAttributes.
        /// </summary>
        private void ComputeStyle(C1HtmlElement htmlElement, C1TextElement el)
        {
            var styleProperties = new List<CssProperty>();
            foreach (var kv in el.ComputedStyle)
            {
                var mappings = _styleMappings.Where(e => e.StyleProperty == kv.Key)
                                             .ToList();
                if (mappings != null && mappings.Count > 0)
                {
                    styleProperties.AddRange(mappings.Select(e => e.CssProperties)
                                                     .First());
                }
            }

            // Every text decoration collection found among el's computed style values; these are
            // merged with the outer element's decorations below.
            var borderList = el.ComputedStyle.Values.Where(e => e is C1TextDecorationCollection).ToList();
            foreach (var item in styleProperties)
            {
                // The merged collection starts with all of el's own collections and then appends
                // each outer entry it does not already contain. The result replaces the outer
                // value, so applying it sets the union. When el has no collections, the outer
                // text-decoration is left untouched.
                if (item.Name == "text-decoration")
                {
                    // for example document has
                    // <span style='border-bottom:1px dashed red; border-top:1px dashed red'>Border style over Bottom with Top</span>
                    // have two style with border-bottom & border-top and it is necessary to combine both.
                    if (borderList.Count > 0)
                    {
                        var newCollection = new C1TextDecorationCollection();
                        foreach (var c in borderList)
                        {
                            foreach (var sub in (C1TextDecorationCollection)c)
                            {
                                newCollection.Add(sub);
                            }
                        }
                        if (htmlElement.ComputedStyle.Keys.Contains(item))
                        {
                            foreach (var sub in htmlElement.ComputedStyle[item] as C1TextDecorationCollection)
                            {
                                if (!newCollection.Contains(sub))
                                    newCollection.Add(sub);
                            }
                        }
                        htmlElement.ComputedStyle[item] = newCollection;
                    }
                }
                else
                {
                    if (htmlElement.ComputedStyle.Keys.Contains(item))
                        htmlElement.ComputedStyle.Remove(item);
                }
            }
        }

        /// <summary>
        /// Runs only when a min or max is set. The value is first raised to the min and then
        /// lowered to the max, and only pixel limits count, so percent limits are ignored. Example:
        /// width 50px, min 100px and max 80px give 100 and then 80, so max wins over min. The
        /// result is written straight into the style's coded dictionary.
        /// </summary>
        private void ResetStyleValue(C1TextElement element, StyleProperty property, StyleProperty maxProperty, StyleProperty minProperty)
        {
            if (element.Style.Contains(maxProperty) || element.Style.Contains(minProperty))
            {
                var w = GetStyleValue(element, property);
                C1Length wMax = GetStyleValue(element, maxProperty);
                C1Length wMin = GetStyleValue(element, minProperty);

                if (wMin.UnitType == C1LengthUnitType.Pixel) w = C1Length.Max(wMin, w);
                if (wMax.UnitType == C1LengthUnitType.Pixel) w = C1Length.Min(w, wMax);
                element.Style.CodedDictionary[property] = w;
            }
        }

        /// <summary>
        /// An unset property falls back to its default value, which must be a C1Length for the cast
        /// to succeed.
        /// </summary>
        private C1Length GetStyleValue(C1TextElement element, StyleProperty property)
        {
            if (!element.Style.Contains(property))
                return (C1Length)property.DefaultValue;
            return (C1Length)element.Style.CodedDictionary[property];
        }

        /// <summary>
        /// Copies id and name, HTML-decodes title into the tooltip, and then applies every computed
        /// CSS property that has a style mapping.
        /// </summary>
        private void ApplyStyleAndAttributes(C1HtmlElement htmlElement, C1TextElement element)
        {
            string value;
            if (htmlElement.Attributes.TryGetValue("id", out value)) element.Id = value;
            if (htmlElement.Attributes.TryGetValue("name", out value)) element.Name = value;
            if (htmlElement.Attributes.TryGetValue("title", out value)) element.InternalSetValue(C1TextElement.ToolTipProperty, WebUtility.HtmlDecode(value));

            ApplyComputedStyle(htmlElement, element);
        }

        /// <summary>
        /// An element without a computed display counts as "inline". Example: &lt;h1&gt; has
        /// display block from the default stylesheet and no h1 entry, so the last block entry, div,
        /// wins and the heading becomes a C1Section; &lt;em&gt; ends on the inline span entry. A
        /// display value with no entries returns null.
        /// </summary>
        private ElementMapping FindMapping(C1HtmlElement element)
        {
            object display;
            if (!element.TryGetStyleValue(CssProperty.Display, out display))
            {
                display = "inline";
            }

            ElementMapping defaultMapping = null;

            // A td gets the td entry whatever its display, unless that display is none. A th
            // reaches the same entry through its table-cell display from the default stylesheet.
            if (element.Name == "td" && !display.Equals("none"))
            {
                // in TableCell the Display property sometimes can handle a value that will be processed as Block Element
                var mapping2 = _elementMappings.FirstOrDefault(em => em.HtmlTag.Equals(element.Name));
                return mapping2;
            }

            foreach (var mapping in _elementMappings)
            {
                if (mapping.Display.Equals(display))
                {
                    // Tag names are compared ignoring case here.
                    if (mapping.HtmlTag.Equals(element.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return mapping;
                    }
                    defaultMapping = mapping;
                }
            }

            return defaultMapping;
        }

        /// <summary>
        /// Walks every element depth-first with an explicit stack, rewrites each run's text
        /// according to its white-space value, and then prunes. Example in "normal": "a \t b"
        /// becomes "a b". The first space and the tab are each followed by whitespace and are
        /// dropped, and the last space before 'b' is written as a single space.
        /// </summary>
        private static void ProcessWhitespace(BeldaTor document)
        {
            var root = new Stack<C1TextElement>();
            root.Push(document);
            while (root.Count > 0)
            {
                var element = root.Pop();

                foreach (var child in element.Children)
                {
                    root.Push(child);
                }


                var run = element as C1Run;
                if (run != null)
                {
                    // breakLine keeps '\r' and '\n' unchanged for every value except normal and
                    // nowrap.
                    var ws = run.GetValue<string>(WhitespaceProperty);
                    bool collapseWs = CollapseWs(ws);
                    bool breakLine = ws != Normal
                                  && ws != NoWrap;

                    var sb = new StringBuilder(run.Text.Length);
                    for (int i = 0; i < run.Text.Length; i++)
                    {
                        char ch = run.Text[i];
                        if (ch == '\n' || ch == '\r')
                        {
                            if (breakLine)
                            {
                                sb.Append(ch);
                                continue;
                            }
                            ch = ' ';
                        }
                        switch (ch)
                        {
                            case '\t':
                            case ' ':
                                // A space or tab is dropped when it is followed by whitespace in
                                // the run, or, at the run's end, by no content or a block
                                // boundary. While nothing has been written yet in this run, it is
                                // also dropped when the content before it is missing, a block
                                // boundary, or a space in a collapsing run. Otherwise a single
                                // space is written, so tabs become spaces.
                                if (collapseWs)
                                {
                                    var prevCharIsWhitespace = false;
                                    if (i == run.Text.Length - 1)
                                    {
                                        var next = FindContent(run.ContentEnd, LogicalDirection.Forward);
                                        prevCharIsWhitespace = next == null || next.Symbol is Tag;
                                    }
                                    else
                                    {
                                        prevCharIsWhitespace = IsWhitespace(run.Text[i + 1]);
                                    }
                                    if (!prevCharIsWhitespace && sb.Length == 0)
                                    {
                                        var prev = FindContent(run.ContentStart, LogicalDirection.Backward);
                                        prevCharIsWhitespace = prev == null || prev.Symbol is Tag || (IsWhitespace(prev.Symbol)
                                                            && CollapseWs(prev.Element.GetValue<string>(WhitespaceProperty)));
                                    }

                                    if (prevCharIsWhitespace) continue;
                                    sb.Append(' ');
                                    continue;
                                }
                                break;
                            case LineSeparator:
                                sb.Append('\n');
                                continue;
                            // Non-breaking spaces become plain spaces without the collapse check.
                            case NonBreakingSpace:
                                sb.Append(' ');
                                continue;
                        }
                        sb.Append(ch);
                    }

                    run.Text = sb.ToString();
                    // Empty runs are marked for removal unless they are the only child of a
                    // section or span, which would otherwise be left with no content.
                    if (run.Text.Length == 0 && !((run.Parent is C1Section || run.Parent is C1Span) && run.Parent.Children.Count == 1))
                        run.SetValue(RemoveProperty, true);

                    // Checked after the removal test, so a run holding just the zero-width
                    // placeholder survives as an empty run.
                    if (run.Text == ZeroWidthSpace.ToString())
                        run.Text = "";
                }
            }
            ProcessWhitespaceCleanup(null, document);
        }

        /// <summary>
        /// Clears the white-space helper property from every element, deletes children marked for
        /// removal, and sets Index and the sibling links of the survivors from their new positions.
        /// The counter i advances only when a child is kept.
        /// </summary>
        private static void ProcessWhitespaceCleanup(C1TextElement parent, C1TextElement element)
        {
            element.Style.Remove(WhitespaceProperty);
            C1TextElement prev = null;
            for (int i = 0; i < element.Children.Count; )
            {
                var child = element.Children[i];
                if (child.Style.ContainsKey(RemoveProperty))
                {
                    element.UnsafeCollectionChange = true;
                    element.Remove(i, 1);
                    element.UnsafeCollectionChange = false;
                }
                else
                {
                    child.Index = i++;
                    child.PreviousSibling = prev;
                    child.NextSibling = null;
                    if (prev != null) prev.NextSibling = child;
                    prev = child;
                    ProcessWhitespaceCleanup(element, child);
                }
            }
        }

        /// <summary>
        /// Only space, tab, CR and LF count. The non-breaking space, the line separator and the
        /// zero-width space do not.
        /// </summary>
        private static bool IsWhitespace(char ch)
        {
            return ch == ' ' || ch == '\t' || ch == '\n' || ch == '\r';
        }

        /// <summary>
        /// Text pointer symbols are either characters or Tag objects; only characters can be
        /// whitespace.
        /// </summary>
        private static bool IsWhitespace(object c)
        {
            return c is char && IsWhitespace((char)c);
        }

        /// <summary>
        /// Returns the nearest position in the given direction that holds a character or a block's
        /// tag, skipping inline element boundaries. Spaces therefore collapse across span edges but
        /// not across paragraph edges. ProcessWhitespace treats a null result as no content.
        /// </summary>
        private static C1TextPointer FindContent(C1TextPointer pos, LogicalDirection direction)
        {
            return pos.GetClosestPointer(direction, p =>
            {
                var tag = p.Symbol as Tag;
                return tag == null || tag.Element is C1Block;
            });
        }

        /// <summary>
        /// True for normal, nowrap and pre-line; pre, pre-wrap and unknown values keep every space.
        /// </summary>
        private static bool CollapseWs(string ws)
        {
            return ws == Normal
                || ws == NoWrap
                || ws == PreLine;
        }

        /// <summary>
        /// Builds the cascade in this order: the default stylesheet, then &lt;style&gt; blocks in
        /// the head, then &lt;style&gt; elements that are direct children of the body. Rulesets are
        /// applied in list order, and later ones overwrite earlier values, so this order alone
        /// settles conflicts; selector specificity is not considered.
        /// </summary>
        private static void ComputeStyle(C1HtmlDocument document)
        {
            var stylesheet = new CssStylesheet(DefaultStylesheet);

            var head = document.Root.Children.OfType<C1HtmlElement>().FirstOrDefault(c => c.Name == "head");
            if (head != null)
            {
                foreach (var child in head.Children.OfType<C1HtmlElement>())
                {
                    if (child.Name == "style")
                    {
                        var css = new StringBuilder();
                        foreach (var text in child.Children.OfType<C1HtmlText>())
                        {
                            css.Append(text.Text);
                        }
                        var sheet = CssStylesheet.Parse(css.ToString());
                        stylesheet.Rulesets.AddRange(sheet.Rulesets);
                    }
                    else if (child.Name == "base" && document.BaseUri == null && child.Attributes.ContainsKey("href"))
                    {
                        // A <base href> is used only when no base URI was already set. An href
                        // that Uri rejects is ignored.
                        try
                        {
                            document.BaseUri = new Uri(child.Attributes["href"], UriKind.RelativeOrAbsolute);
                        }
                        catch
                        {
                            // skip invalid base URI
                        }
                    }
                }
            }

            var body = document.Root.Children.OfType<C1HtmlElement>().FirstOrDefault(c => c.Name == "body");
            if (body != null)
            {
                foreach (var child in body.Children.OfType<C1HtmlElement>())
                {
                    if (child.Name == "style")
                    {
                        var css = new StringBuilder();
                        foreach (var text in child.Children.OfType<C1HtmlText>())
                        {
                            css.Append(text.Text);
                        }
                        var sheet = CssStylesheet.Parse(css.ToString());
                        stylesheet.Rulesets.AddRange(sheet.Rulesets);
                    }
                }
            }

            ComputeStyle(document.Root, stylesheet);
        }

        /// <summary>
        /// Precedence from lowest to highest is matching rulesets in order, then presentational
        /// attributes, then the style attribute, because each step overwrites keys set before it.
        /// ComputedStyle is cleared first so a repeated run starts fresh, and children are handled
        /// recursively after their parent.
        /// </summary>
        private static void ComputeStyle(C1HtmlElement element, CssStylesheet stylesheet)
        {
            element.ComputedStyle.Clear();

            foreach (var ruleset in stylesheet.Rulesets)
            {
                if (ruleset.Match(element))
                {
                    AddDeclarations(element, ruleset.Declarations);
                }
            }

            ComputeAttributeStyle(element);

            string style;
            if (element.Attributes.TryGetValue("style", out style))
            {
                AddDeclarations(element, CssStylesheet.ParseDeclarations(style));
            }

            foreach (var child in element.Children.OfType<C1HtmlElement>())
            {
                ComputeStyle(child, stylesheet);
            }
        }

        /// <summary>
        /// Translates presentational HTML attributes into CSS values in ComputedStyle.
        /// </summary>
        private static void ComputeAttributeStyle(C1HtmlElement element)
        {
            switch (element.Name)
            {
                case "font":
                case "basefont":
                    ParseAndApply(element, "face", CssProperty.FontFamily);
                    ParseAndApply(element, "color", CssProperty.Color);
                    // A size starting with '+' or '-' is one step larger or smaller, whatever its
                    // digits. A plain number is clamped to 1..7 and truncated to pick a pixel
                    // size. Example: size="9" gives 48px, size="0" gives 10px, and size="3.6"
                    // gives 16px.
                    if (element.Attributes.ContainsKey("size"))
                    {
                        var size = element.Attributes["size"];
                        if (size.StartsWith("+", StringComparison.Ordinal))
                            element.ComputedStyle[CssProperty.FontSize] = "larger";
                        else if (size.StartsWith("-", StringComparison.Ordinal))
                            element.ComputedStyle[CssProperty.FontSize] = "smaller";

                        double value;
                        if (!size.StartsWith("+", StringComparison.Ordinal) && !size.StartsWith("-", StringComparison.Ordinal)
                            && double.TryParse(size, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
                        {
                            value = Math.Max(1, Math.Min(7, value));
                            switch ((int)value)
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
                    ParseAndApply(element, "hspace", CssProperty.MarginLeft);
                    ParseAndApply(element, "vspace", CssProperty.MarginTop);
                    break;
                case "table":
                    ParseAndApply(element, "cellspacing", CssProperty.BorderSpacing);
                    break;
                case "th":
                case "td":
                    // cell padding is defined by the table
                    var table = element.Parent;
                    if (table != null && new[] { "tr", "thead", "tbody", "tfoot" }.Contains(table.Name))
                    {
                        table = table.Parent;
                        if (table != null && new[] { "thead", "tbody", "tfoot" }.Contains(table.Name))
                        {
                            table = table.Parent;
                        }
                    }
                    if (table != null && table.Name == "table")
                    {
                        ParseAndApply(element, table.Attributes, "cellpadding", CssProperty.Padding);
                    }
                    break;
            }

            var name = element.Name;
            if (name == "body" || name == "table" || name == "tr" || name == "th" || name == "td")
            {
                ParseAndApply(element, "bgColor", CssProperty.Background);
            }

            // A border attribute turns on solid borders on all four sides with that width. The
            // default stylesheet's table[border] rules handle the cells.
            if ((name == "table" || name == "img") && element.Attributes.ContainsKey("border"))
            {
                element.ComputedStyle[CssProperty.BorderLeftStyle] =
                    element.ComputedStyle[CssProperty.BorderTopStyle] =
                    element.ComputedStyle[CssProperty.BorderRightStyle] =
                    element.ComputedStyle[CssProperty.BorderBottomStyle] = "solid";
                ParseAndApply(element, "border", CssProperty.BorderWidth);
            }

            switch (name)
            {
                case "col":
                case "colgroup":
                case "tbody":
                case "td":
                case "tfoot":
                case "th":
                case "thead":
                case "tr":
                    ParseAndApply(element, "valign", CssProperty.VerticalAlign);
                    break;
            }

            // width, height and align apply to every element. ConvertTableFromHtml also reads a
            // table's align attribute to set the table's alignment.
            ParseAndApply(element, "width", CssProperty.Width);
            ParseAndApply(element, "height", CssProperty.Height);
            ParseAndApply(element, "align", CssProperty.TextAlign);
        }

        private static void ParseAndApply(C1HtmlElement element, string attribute, CssProperty property)
        {
            ParseAndApply(element, element.Attributes, attribute, property);
        }

        /// <summary>
        /// A value made only of digits gets "px" appended, so width="200" parses as 200px; values
        /// like "50%" or "#ff0000" are parsed unchanged. The attribute dictionary is a separate
        /// parameter so that cellpadding can be read from the table while the result lands on the
        /// cell.
        /// </summary>
        private static void ParseAndApply(C1HtmlElement element, IDictionary<string, string> attributes, string attribute, CssProperty property)
        {
            string value;
            if (attributes.TryGetValue(attribute, out value))
            {
                int position = 0;
                if (Regex.Match(value, "^[0-9]+$").Success)
                {
                    value += "px";
                }
                AddDeclarations(element, property.Parse(CssTokenizer.Tokenize(value, false), ref position));
            }
        }

        /// <summary>
        /// A later declaration overwrites an earlier one for the same property.
        /// </summary>
        private static void AddDeclarations(C1HtmlElement element, Dictionary<CssProperty, object> declarations)
        {
            foreach (var kv in declarations)
            {
                element.ComputedStyle[kv.Key] = kv.Value;
            }
        }

        public string ConvertFromDocument(BeldaTor doc)
        {
            // The default output puts styles into shared classes inside a head style block.
            return ConvertFromDocument(doc, HtmlEncoding.StyleSheet);
        }

        public string ConvertFromDocument(BeldaTor doc, HtmlEncoding encoding)
        {
            // A document with no children and no style gives an empty string rather than an HTML
            // skeleton.
            if (doc.Children.Count == 0 && doc.Style.Count == 0)
            {
                return "";
            }
            return ConvertToHtmlDocument(doc, encoding).ToString().Replace("&#39;", "'");
        }

        public C1HtmlDocument ConvertToHtmlDocument(BeldaTor doc, HtmlEncoding encoding)
        {
            // Computed CSS stays on each HTML element during conversion and is turned into text
            // only by one of the two serializers below.
            var htmlDoc = new C1HtmlDocument();
            htmlDoc.Root = new C1HtmlElement("html");
            var head = new C1HtmlElement("head");
            htmlDoc.Root.Add(head);

            // The document element passes through the body mapping, since BeldaTor maps to body,
            // and becomes the element after head.
            Convert(htmlDoc.Root, doc);

            if (encoding == HtmlEncoding.Inline)
            {
                // Inline encoding writes each element's computed style into a style attribute. An
                // element that already has a style attribute keeps it, and its computed style is
                // not written.
                SerializeStyleInline(htmlDoc.Root);
            }
            else
            {
                // Otherwise, elements with equal style sets share one class, named c0, c1 and so
                // on in the depth-first order of first use. Example: two spans with identical
                // computed styles both get class c0, and the head receives a single ".c0 { ... }"
                // rule. No <style> element is added when no element has any style.
                var styles = new List<Dictionary<string, string>>();
                CollectStyles(htmlDoc.Root, styles);

                var css = new StringBuilder();
                for (int i = 0; i < styles.Count; i++)
                {
                    css.Append(".c");
                    css.Append(i);
                    css.Append(" { ");
                    PrintStyle(styles[i], css);
                    css.Append(" } ");
                }

                if (css.Length > 0)
                {
                    var style = new C1HtmlElement("style");
                    style.Attributes["type"] = "text/css";
                    style.Add(new C1HtmlText(css.ToString()));
                    head.Add(style);
                }
            }

            return htmlDoc;
        }

        /// <summary>
        /// A ConvertingTextElement handler that sets Handled skips the element and all of its
        /// children.
        /// </summary>
        public event EventHandler<ConvertingTextElementEventArgs> ConvertingTextElement;
        public event EventHandler<ConvertedTextElementEventArgs> ConvertedTextElement;

        /// <summary>
        /// A run without style becomes text nodes and &lt;br&gt; elements added directly to parent,
        /// while a styled run is wrapped in a span that carries the style. Any other element gets
        /// its tag from the mapping list, and its children are converted into the new HTML element.
        /// </summary>
        public void Convert(C1HtmlElement parent, C1TextElement element)
        {
            if (ConvertingTextElement != null)
            {
                var e = new ConvertingTextElementEventArgs(parent, element);
                ConvertingTextElement(this, e);
                if (e.Handled) return;
            }

            IEnumerable<C1HtmlNode> htmlNodes;

            var run = element as C1Run;
            if (run != null)
            {
                if (run.Style.Count == 0)
                {
                    htmlNodes = ConvertRunToHtml(run).ToList();
                    parent.AddRange(htmlNodes);
                }
                else
                {
                    var span = new C1HtmlElement("span");
                    ComputeStyleAndAttributes(element, span);
                    span.AddRange(ConvertRunToHtml(run));
                    parent.Add(span);
                    htmlNodes = new[] { span };
                }
            }
            else
            {
                // Collects the full type chain up to object. FirstOrDefault then takes the first
                // entry in list order whose type appears anywhere in that chain, not necessarily
                // the closest one. An unmapped block becomes a div, and anything else becomes a
                // span.
                var types = new List<Type> { element.GetType() };
                while (types.Last().GetTypeInfo().BaseType != null)
                {
                    types.Add(types.Last().GetTypeInfo().BaseType);
                }

                var mapping = _elementMappings.FirstOrDefault(m => types.Contains(m.TextElementType));
                var htmlElement = mapping != null
                                      ? mapping.ConvertToHtml(element)
                                      : element is C1Block ? new C1HtmlElement("div") : new C1HtmlElement("span");
                // Attributes set by the mapping, such as colspan or href, already exist at this
                // point; id, name and title only fill gaps.
                ComputeStyleAndAttributes(element, htmlElement);
                foreach (var child in element.Children)
                {
                    Convert(htmlElement, child);
                }
                // The HTML element is appended only after all of its children are converted.
                parent.Add(htmlElement);
                htmlNodes = new[] { htmlElement };
            }

            if (ConvertedTextElement != null)
            {
                // For a run without style, the event receives its text and br nodes; otherwise it
                // receives the single element created.
                ConvertedTextElement(this, new ConvertedTextElementEventArgs(element, htmlNodes));
            }
        }

        /// <summary>
        /// A table cell without a vertical alignment gets Baseline, and a paragraph without Clear
        /// gets Both. These values go into the text element's own Style, so they stay on the
        /// document after export and are written to CSS like any other set value.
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

            this.ComputeStyle(element, htmlElement);

            // id, name and title are written only if the mapping has not already set them.
            if (!string.IsNullOrEmpty(element.Id) && !htmlElement.Attributes.ContainsKey("id"))
                htmlElement.Attributes["id"] = element.Id;
            if (!string.IsNullOrEmpty(element.Name) && !htmlElement.Attributes.ContainsKey("name"))
                htmlElement.Attributes["name"] = element.Name;

            object toolTip;
            element.Style.TryGetValue(C1TextElement.ToolTipProperty, out toolTip);
            if (toolTip is string && !htmlElement.Attributes.ContainsKey("title"))
                htmlElement.Attributes["title"] = (string)toolTip;
        }

        /// <summary>
        /// Recurses through every HTML element below the given one.
        /// </summary>
        private static void SerializeStyleInline(C1HtmlElement element)
        {
            var style = CssProperty.Serialize(element.ComputedStyle);
            if (style.Count > 0)
            {
                var styleString = new StringBuilder();
                PrintStyle(style, styleString);
                if (!element.Attributes.ContainsKey("style"))
                {
                    element.Attributes.Add("style", styleString.ToString());
                }
            }

            foreach (var child in element.Children.OfType<C1HtmlElement>())
            {
                SerializeStyleInline(child);
            }
        }

        /// <summary>
        /// Writes "key: value; " for each entry and then removes the builder's last two characters,
        /// which drops the final separator. Example: color red and width 10px give "color: red;
        /// width: 10px".
        /// </summary>
        private static void PrintStyle(Dictionary<string, string> style, StringBuilder styleString)
        {
            foreach (var kv in style)
            {
                styleString.Append(kv.Key);
                styleString.Append(": ");
                styleString.Append(kv.Value);
                styleString.Append("; ");
            }
            if (styleString.Length > 1)
            {
                styleString.Remove(styleString.Length - 2, 2);
            }
        }

        /// <summary>
        /// Depth-first. Each style set is compared linearly against the ones already collected, and
        /// the element's class attribute is set to the index of the match or of the newly added
        /// entry, replacing any existing class.
        /// </summary>
        private static void CollectStyles(C1HtmlElement element, List<Dictionary<string, string>> styles)
        {
            var style = CssProperty.Serialize(element.ComputedStyle);
            if (style.Count > 0)
            {
                int index = 0;
                for (; index < styles.Count; index++)
                {
                    if (AreEqual(style, styles[index])) break;
                }
                if (index == styles.Count)
                {
                    styles.Add(style);
                }
                element.Attributes["class"] = "c" + index.ToString();
            }

            foreach (var child in element.Children.OfType<C1HtmlElement>())
            {
                CollectStyles(child, styles);
            }
        }

        /// <summary>
        /// Equal when both have the same count and every key maps to the same value; entry order
        /// does not matter.
        /// </summary>
        private static bool AreEqual(Dictionary<string, string> style, Dictionary<string, string> style1)
        {
            if (style.Count != style1.Count) return false;
            foreach (var kv in style)
            {
                string value;
                if (!style1.TryGetValue(kv.Key, out value) || value != kv.Value) return false;
            }
            return true;
        }
    }
}
