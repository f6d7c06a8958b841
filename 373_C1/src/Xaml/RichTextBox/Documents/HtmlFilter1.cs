/*
 * Holds the per-tag converters that the element mappings point to, plus helpers for URIs, child
 * collections and dispatching. When reading HTML, ConvertContainerFromHtml is the common path. It
 * gathers text and <br> into runs and sends each child element back through Convert, while the
 * list, table, cell, hyperlink and image converters add their own attributes around it. When
 * writing HTML, the converters only create the tag with its attributes, and Convert fills in
 * children and style. Image loading goes through Dispatch, which either runs work at once or
 * queues it for ConvertToDocument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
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
    public partial class HtmlFilter
    {
        //
        // Implementation of private fields and methods for HtmlFilter.cs
        //
        #region Converting from HTML

        // the HTML standard treats span and colspan values above 1000 as 1000
        private const int MaxColumnSpan = 1000;

        /// <summary>
        /// A start value other than 1 is stored on the list; a value that does not parse is
        /// ignored.
        /// </summary>
        private C1TextElement ConvertListFromHtml(C1HtmlElement htmlElement)
        {
            var el = ConvertContainerFromHtml<C1List>(htmlElement);

            string startStr;
            int start;
            if (htmlElement.Attributes.TryGetValue("start", out startStr) &&
                int.TryParse(startStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out start))
            {
                if (start != 1)
                    el.InternalSetValue(C1List.StartIndexProperty, start);
            }

            return el;
        }

        /// <summary>
        /// Numbered marker styles become ol, and every other style becomes ul. The marker style
        /// itself is written as list-style-type by the style mappings.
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

            var start = element.GetValue<int>(C1List.StartIndexProperty);
            if (start != 1)
                htmlElement.Attributes["start"] = start.ToString(CultureInfo.InvariantCulture);

            return htmlElement;
        }

        /// <summary>
        /// The align attribute sets the table alignment, and unknown values give Left. Columns are
        /// added first. Rows are then converted with the header group first and the footer group
        /// last, and everything else in document order, skipping the column elements AddColumns
        /// already used. Only the first header group and first footer group are moved; any further
        /// ones stay in place.
        /// </summary>
        private C1TextElement ConvertTableFromHtml(C1HtmlElement htmlElement)
        {
            var result = new C1Table();
            string align;
            if (htmlElement.Attributes.TryGetValue("align", out align))
            {
                switch (align)
                {
                    case "center":
                        result.TableAlignment = C1TextAlignment.Center;
                        break;
                    case "right":
                        result.TableAlignment = C1TextAlignment.Right;
                        break;
                    default:
                        result.TableAlignment = C1TextAlignment.Left;
                        break;
                }
            }

            AddColumns(htmlElement, result, C1Length.Auto);

            // sort rows
            object display;
            var th = htmlElement.Children.OfType<C1HtmlElement>().FirstOrDefault(el => el.TryGetStyleValue(CssProperty.Display, out display) && "table-header-group".Equals(display));
            var tf = htmlElement.Children.OfType<C1HtmlElement>().FirstOrDefault(el => el.TryGetStyleValue(CssProperty.Display, out display) && "table-footer-group".Equals(display));

            if (th != null)
                Convert(result, th);
            foreach (var el in htmlElement.Children.OfType<C1HtmlElement>())
            {
                el.TryGetStyleValue(CssProperty.Display, out display);
                if (el != th && el != tf && !"table-column-group".Equals(display) && !"table-column".Equals(display))
                    Convert(result, el);
            }
            if (tf != null)
                Convert(result, tf);

            return result;
        }

        /// <summary>
        /// Adds one C1TableColumn per column found among col and colgroup elements and cells. It
        /// descends into a colgroup that has children, passing the group's width as the default. It
        /// also descends into the first child element of a row group when no colgroup came before,
        /// and into the first direct row. For widths, a percent stays a percent, other lengths
        /// become pixels, and anything else uses defaultWidth.
        /// </summary>
        private void AddColumns(C1HtmlElement element, C1Table table, C1Length defaultWidth)
        {
            // The col element adds property to all cells in the column which has not been copied by another previous col sibling
            var colHasSibling = false;
            var rowColumnsAdded = false;
            foreach (var child in element.Children.OfType<C1HtmlElement>())
            {
                object display;
                child.TryGetStyleValue(CssProperty.Display, out display);
                var isColumnGroup = "table-column-group".Equals(display);
                if (isColumnGroup) colHasSibling = true;
                if ("table-column".Equals(display) || isColumnGroup || "table-cell".Equals(display))
                {
                    var width = defaultWidth;
                    object val;
                    if (child.TryGetStyleValue(CssProperty.Width, out val) && val is C1CssLength)
                    {
                        var length = (C1CssLength)val;
                        if (length.Unit == C1CssUnit.Percent)
                            width = new C1Length(length.Value, C1LengthUnitType.Percent);
                        else
                            width = new C1Length(ComputeLength(table, length));
                    }

                    var span = 1;
                    string spanStr;
                    if (child.Attributes.TryGetValue("span", out spanStr))
                    {
                        int.TryParse(spanStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out span);
                        // A span that does not parse counts as 0 and is raised to 1, and every
                        // span is capped at MaxColumnSpan. Example: colspan="3" on a cell of the
                        // first direct row adds three columns.
                        span = Math.Min(MaxColumnSpan, Math.Max(1, span));
                    }
                    else if (child.Attributes.TryGetValue("colspan", out spanStr)) // a cell spanning several columns adds all of them
                    {
                        int.TryParse(spanStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out span);
                        span = Math.Min(MaxColumnSpan, Math.Max(1, span));
                    }

                    if (isColumnGroup && child.Children.OfType<C1HtmlElement>().Any())
                    {
                        // child col with width will set any missing columns (from a previous "table-column-group" sibling) to have the same width..
                        AddColumns(child, table, width);
                    }
                    else
                    {
                        for (var i = 0; i < span; i++)
                        {
                            var column = new C1TableColumn { Width = width };
                            table.Columns.Add(column);
                        }
                    }

                }
                else if (!colHasSibling && "table-row-group".Equals(display) && child.Children.OfType<C1HtmlElement>().Any())
                {
                    // row group may contain table-column directly (without table-column-group)
                    AddColumns(child.Children.OfType<C1HtmlElement>().First(), table, defaultWidth);
                }
                else if ("table-row".Equals(display) && !rowColumnsAdded)
                {
                    // table rows without thead or tbody need add columns, from the first row only
                    rowColumnsAdded = true;
                    AddColumns(child, table, defaultWidth);
                }
            }
        }

        /// <summary>
        /// align is always written, with "left" as the default. Each column gets a col element
        /// carrying its width unless auto, and its background when that is a solid brush. Convert
        /// appends the rows after these col elements.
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

                foreach (var col in table.Columns)
                {
                    var colHtml = new C1HtmlElement("col");
                    switch (col.Width.UnitType)
                    {
                        case C1LengthUnitType.Pixel:
                            colHtml.ComputedStyle[CssProperty.Width] = new C1CssLength(col.Width.Value, C1CssUnit.Px);
                            break;
                        case C1LengthUnitType.Percent:
                            colHtml.ComputedStyle[CssProperty.Width] = new C1CssLength(col.Width.Value, C1CssUnit.Percent);
                            break;
                    }
                    var colBrush = col.Background as SolidColorBrush;
                    if (colBrush != null) colHtml.ComputedStyle[CssProperty.BackgroundColor] = colBrush;
                    htmlElement.Add(colHtml);
                }
            }

            return htmlElement;
        }

        private C1TextElement ConvertHyperlinkFromHtml(C1HtmlElement htmlElement)
        {
            var el = ConvertContainerFromHtml<C1Hyperlink>(htmlElement);

            string href;
            if (htmlElement.Attributes.TryGetValue("href", out href))
            {
                // A relative href is combined with the document's base URI.
                el.NavigateUri = ResolveUri(href, htmlElement.Document.BaseUri);
            }

            string target;
            if (htmlElement.Attributes.TryGetValue("target", out target))
            {
                el.TargetName = target;
            }

            return el;
        }

        /// <summary>
        /// OriginalString is preferred so the href stays as written, for example relative;
        /// otherwise ToString is used.
        /// </summary>
        private C1HtmlElement ConvertHyperlinkToHtml(C1TextElement element)
        {
            var htmlElement = new C1HtmlElement("a");

            var hyperlink = element as C1Hyperlink;
            if (hyperlink != null)
            {
                if (hyperlink.NavigateUri != null &&
                  (!string.IsNullOrEmpty(hyperlink.NavigateUri.OriginalString) ||
                  !string.IsNullOrEmpty(hyperlink.NavigateUri.ToString())))
                    htmlElement.Attributes["href"] = !string.IsNullOrEmpty(hyperlink.NavigateUri.OriginalString) ? hyperlink.NavigateUri.OriginalString : hyperlink.NavigateUri.ToString();
                if (!string.IsNullOrEmpty(hyperlink.TargetName))
                    htmlElement.Attributes["target"] = hyperlink.TargetName;
            }

            return htmlElement;
        }

        /// <summary>
        /// colspan and rowspan are stored as parsed, without the clamping that AddColumns applies.
        /// </summary>
        private C1TextElement ConvertCellFromHtml(C1HtmlElement htmlElement)
        {
            var el = ConvertContainerFromHtml<C1TableCell>(htmlElement);

            string str;
            int i;

            if (htmlElement.Attributes.TryGetValue("colspan", out str) &&
                int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                el.InternalSetValue(C1TableCell.ColumnSpanProperty, i);
            }

            if (htmlElement.Attributes.TryGetValue("rowspan", out str) &&
                int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                el.InternalSetValue(C1TableCell.RowSpanProperty, i);
            }

            return el;
        }

        private C1HtmlElement ConvertCellToHtml(C1TextElement element)
        {
            var htmlElement = new C1HtmlElement("td");

            var cell = element as C1TableCell;
            if (cell != null)
            {
                // Spans of 1 are the default and are omitted.
                if (cell.ColumnSpan > 1)
                    htmlElement.Attributes["colspan"] = cell.ColumnSpan.ToString(CultureInfo.InvariantCulture);
                if (cell.RowSpan > 1)
                    htmlElement.Attributes["rowspan"] = cell.RowSpan.ToString(CultureInfo.InvariantCulture);
            }
            return htmlElement;
        }

        /// <summary>
        /// Yields text nodes and br elements. An empty run yields a single zero-width space so the
        /// element is not empty. "\r\n" counts as one break, as does a lone '\r' or '\n'. A space
        /// at the start, at the end, or after another space becomes a non-breaking space so HTML
        /// keeps it. Example: "a  b " gives one text node holding a, a space, a non-breaking space,
        /// b and a non-breaking space.
        /// </summary>
        private static IEnumerable<C1HtmlNode> ConvertRunToHtml(C1Run run)
        {
            if (string.IsNullOrEmpty(run.Text))
            {
                yield return new C1HtmlText(ZeroWidthSpace.ToString());
                yield break;
            }

            var text = new StringBuilder(run.Text.Length);
            for (int i = 0; i < run.Text.Length; i++)
            {
                if (run.Text[i] == '\r' && i + 1 < run.Text.Length && run.Text[i + 1] == '\n') continue;
                if (run.Text[i] == '\n' || run.Text[i] == '\r')
                {
                    if (text.Length > 0)
                    {
                        yield return new C1HtmlText(text.ToString());
                        text.Length = 0;
                    }
                    yield return new C1HtmlElement("br");
                    continue;
                }
                if (run.Text[i] == ' ' && (i == 0 || run.Text[i - 1] == ' ' || i == run.Text.Length - 1))
                {
                    text.Append(NonBreakingSpace.ToString());
                    continue;
                }
                text.Append(run.Text[i].ToString());
            }

            if (text.Length > 0)
                yield return new C1HtmlText(text.ToString());
        }

        /// <summary>
        /// A container whose only child is an unstyled run without id, or a hyperlink, is replaced
        /// by that child, detached. A &lt;span&gt; with computed style keeps its wrapper so the
        /// style has somewhere to go. Example: &lt;b&gt;x&lt;/b&gt; returns a bare run, to which
        /// Convert then applies the bold weight.
        /// </summary>
        private C1TextElement ConvertSpanFromHtml(C1HtmlElement htmlElement)
        {
            var el = ConvertContainerFromHtml<C1Span>(htmlElement);

            var child = el.Children.FirstOrDefault();
            if (el.Children.Count == 1)
            {
                if (child is C1Run
                 && child.Style.Count == 0
                 && string.IsNullOrEmpty(child.Id)
                  || child is C1Hyperlink)
                {
                    if (htmlElement.Name == "span" && htmlElement.ComputedStyle.Count > 0) return el;
                    Remove(child);
                    return child;
                }
            }
            return el;
        }

        private T ConvertContainerFromHtml<T>(C1HtmlElement htmlElement)
            where T : C1TextElement, new()
        {
            var result = new T();
            // A <p> starts with a 12 pixel bottom margin, and HasSetMargin is reset after setting
            // it. Because this happens before the style is applied, CSS margins replace it.
            if (htmlElement.Name == "p" && result is C1Paragraph)
            {
                result.InternalSetValue(C1TextElement.MarginProperty, new Thickness(0, 0, 0, 12));
                result.HasSetMargin = false;
            }

            var sb = new StringBuilder();
            // Adjacent text nodes and <br> elements build up one run, with each <br> stored as the
            // line separator. An element child first flushes the pending run and then goes through
            // Convert. Text here never passes through Convert, so ConvertingHtmlNode is not raised
            // for it.
            foreach (var child in htmlElement.Children)
            {
                var text = child as C1HtmlText;
                var element = child as C1HtmlElement;

                if (text != null)
                {
                    sb.Append(text.Text);
                    continue;
                }
                else if (element != null
                        && element.Name == "br")
                {
                    sb.Append(LineSeparator);
                    continue;
                }

                if (sb.Length > 0)
                {
                    AddElement(result, new C1Run { Text = sb.ToString() });
                    sb.Length = 0;
                }
                Convert(result, child);
            }

            if (sb.Length > 0)
            {
                AddElement(result, new C1Run { Text = sb.ToString() });
            }

            // A list item's content is wrapped in one paragraph unless it already consists of
            // exactly one paragraph. An empty item gets a paragraph holding an empty run.
            if (result is C1ListItem)
            {
                if (result.Children.Count != 1 || result.Children.FirstOrDefault() is not C1Paragraph)
                {
                    result.PreventCollectionChanged = true;
                    var p = new C1Paragraph();
                    p.PreventCollectionChanged = true;
                    var children = result.Children.ToList();
                    result.Children.Clear();
                    foreach (var child in children)
                    {
                        p.Children.Add(child);
                    }
                    if (p.Children.Count == 0) p.Children.Add(new C1Run());
                    p.PreventCollectionChanged = false;
                    result.Children.Add(p);
                    result.PreventCollectionChanged = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Display block gives a block container, and anything else gives an inline one. The bitmap
        /// is created inside Dispatch, so on a thread without access the container is returned
        /// empty and is filled when ConvertToDocument runs the queued actions.
        /// </summary>
        private C1TextElement ConvertImageFromHtml(C1HtmlElement htmlElement)
        {
            object display;
            htmlElement.TryGetStyleValue(CssProperty.Display, out display);

            C1TextElement element = ("block".Equals(display)) ? (C1TextElement)new C1BlockUIContainer() : new C1InlineUIContainer();

            Dispatch(() =>
            {
                BitmapImage bmp = null;
                string data;
                htmlElement.Attributes.TryGetValue("src", out data);
                if (!string.IsNullOrEmpty(data))
                {
                    bmp = new BitmapImage();
                    bmp.ImageFailed += (sender, args) => { };
                    // A data URI has its base64 payload decoded. The bytes and format are kept on
                    // the bitmap through ImageAttach so ConvertImageToHtml can write them back,
                    // and any failure leaves a blank bitmap. Other sources are resolved as URIs,
                    // and a failure there also gives a blank bitmap. Without src, Content stays
                    // null.
                    var match = Regex.Match(data, @"data:\s*(?<format>[\w/]+);\s*base64,(?<data>.*)");
                    if (match.Success)
                    {
                        try
                        {
                            var imgData = System.Convert.FromBase64String(match.Groups["data"].Value);
                            ImageAttach.SetStream(bmp, imgData);
                            ImageAttach.SetFormat(bmp, match.Groups["format"].Value);
                            SetSource(bmp, imgData);
                        }
                        catch (Exception)
                        {
                        }

                    }
                    else
                    {
                        try
                        {
                            bmp.UriSource = ResolveUri(data, htmlElement.Document.BaseUri);
                        }
                        catch
                        {
                            bmp = new BitmapImage();
                        }
                    }
                }

                var iuic = element as C1InlineUIContainer;
                if (iuic != null)
                {
                    iuic.Content = bmp;
                    iuic.ContentTemplate = ImageAttach.ImageTemplate;
                }
                var buic = element as C1BlockUIContainer;
                if (buic != null)
                {
                    buic.Content = bmp;
                    buic.ContentTemplate = ImageAttach.ImageTemplate;
                }
            });
            return element;
        }

        /// <summary>
        /// This is async void, so a failure does not reach the caller; data that is not an image
        /// leaves the bitmap blank.
        /// </summary>
        private async void SetSource(BitmapImage bmp, byte[] data)
        {
            if (data.Length == 0) return;
            try
            {
                // The bytes are copied into an in-memory random access stream, because
                // SetSourceAsync takes that stream type.
                using (var ms = new MemoryStream(data))
                using (var frames = new InMemoryRandomAccessStream())
                using (var stream = frames.GetOutputStreamAt(0))
                {
                    await RandomAccessStream.CopyAsync(ms.AsInputStream(), stream);
                    await bmp.SetSourceAsync(frames);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Content may be a BitmapImage or an Image whose source is one. Embedded bytes are written
        /// as a data URI unless the bitmap is marked as URI-sourced, in which case UriSource is
        /// used. With neither, no src is written.
        /// </summary>
        private C1HtmlElement ConvertImageToHtml(C1TextElement element)
        {
            var htmlElement = new C1HtmlElement("img");

            if (element is C1BlockUIContainer)
            {
                htmlElement.ComputedStyle[CssProperty.Display] = "block";
            }

            var content = (element is C1InlineUIContainer) ? ((C1InlineUIContainer)element).Content :
                          (element is C1BlockUIContainer) ? ((C1BlockUIContainer)element).Content : null;
            var image = content as BitmapImage;

            if (image == null)
            {
                var img = content as Image;
                if (img != null)
                    image = img.Source as BitmapImage;
            }

            if (image != null)
            {
                var isUri = (bool)image.GetValue(ImageAttach.IsUriSourceProperty);
                var stream = ImageAttach.GetStream(image);
                if (stream != null && !isUri)
                {
                    htmlElement.Attributes["src"] = "data:" + ImageAttach.GetFormat(image) + ";base64," + System.Convert.ToBase64String(stream);
                }
                else if (image.UriSource != null)
                {
                    htmlElement.Attributes["src"] = image.UriSource.ToString();
                }
            }
            return htmlElement;
        }
        #endregion

        #region Helpers

        private static Uri ResolveUri(string sourceUri, Uri baseUri)
        {
            try
            {
                // Leading '~' characters are stripped, so "~/img/a.png" becomes "/img/a.png"
                // before resolving. A malformed string yields the base URI, or a relative "/" when
                // there is none.
                sourceUri = sourceUri.TrimStart('~');

                var uri = new Uri(sourceUri, UriKind.RelativeOrAbsolute);
                if (!uri.IsAbsoluteUri && baseUri != null)
                {
                    uri = new Uri(baseUri, uri);
                }
                return uri;
            }
            catch (FormatException)
            {
                return baseUri ?? new Uri("/", UriKind.Relative);
            }
        }

        /// <summary>
        /// The child is added while PreventCollectionChanged is set on the parent, and the flag is
        /// cleared again afterwards.
        /// </summary>
        private static void AddElement(C1TextElement parent, C1TextElement element)
        {
            parent.PreventCollectionChanged = true;
            parent.Children.Add(element);
            parent.PreventCollectionChanged = false;
        }

        /// <summary>
        /// The element must have a parent, whose change notifications are suppressed during the
        /// removal.
        /// </summary>
        private static void Remove(C1TextElement element)
        {
            var parent = element.Parent;
            parent.PreventCollectionChanged = true;
            element.Remove();
            parent.PreventCollectionChanged = false;
        }

        /// <summary>
        /// Runs the action at once when there is no dispatcher or the thread has access, and
        /// otherwise queues it. Only ConvertToDocument(C1HtmlDocument) runs the queue, so actions
        /// queued during a direct Convert call wait until the next such conversion.
        /// </summary>
        private void Dispatch(Action a)
        {
            if (Dispatcher == null || Dispatcher.HasThreadAccess)
            {
                a();
                return;
            }

            _delay.Add(a);
        }

        /// <summary>
        /// A value that is not a Func&lt;T&gt; sets the property to null. A factory is evaluated
        /// now or, when the thread lacks access, inside a queued action.
        /// </summary>
        private void Dispatch<T>(C1TextElement element, StyleProperty property, object value)
        {
            var func = value as Func<T>;
            if (func == null)
            {
                element.InternalSetValue<object>(property, null);
                return;
            }

            if (Dispatcher == null || Dispatcher.HasThreadAccess)
            {
                element.InternalSetValue(property, func());
                return;
            }

            _delay.Add(() => element.InternalSetValue(property, func()));
        }

        #endregion
    }
}
