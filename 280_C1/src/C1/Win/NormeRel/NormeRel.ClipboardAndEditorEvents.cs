/*
 * Copies and pastes HTML clipboard data for the editor control and turns browser editing events
 * into the control's own key events and shortcuts. ClipboardHtmlHandler reads the StartFragment,
 * EndFragment, StartSelection, EndSelection and EndHTML header values into offset fields and keeps
 * the whole clipboard text in a string builder. Its paste, drop and copy methods then slice,
 * rewrite or extend that text, so a parse must run before them. SelectionContext uses markup
 * pointers to test whether a right-click fell inside the current selection, and selects the
 * clicked content if not. EditorEventBase raises KeyPress, KeyDown and KeyUp, and
 * DesignEventHandler and KeyboardDesigner implement IHTMLEditDesigner over it, returning 0 when an
 * event is handled and 1 to let the browser continue.
 */
namespace C1.Win.NormeRel {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Printing;
    using System.IO;
    using System.Security;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using C1.Win.NormeRel.Design;
    using C1.Win.NormeRel.HTMLSupport;
    using C1.Win.NormeRel.Internal;
    using C1.Win.NormeRel.Internal.HTML;
    using C1.Win.NormeRel.UICustomization;
    using C1.Win.Localization;
    using Presentation.Win.Xhtml;

    public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged 
    {
        #region Nested type: Custom Clipboard Data finder

        partial class ClipboardHtmlHandler
        {
            /// <summary>
            /// Tag names that HasSingleKnownTag accepts besides the block tags, so a lone small or
            /// big element can be pasted unchanged.
            /// </summary>
            static List<string> sizeTagNames = new List<string>(new string[] { "small", "big" });

            #region To string/HTML

            /// <summary>
            /// Reads the clipboard into the handler's builder and offset fields, preferring the
            /// custom "C1 D2HML" data over the standard HTML text. Returns true only when the parse
            /// found all five header offsets, which TryPasteFragment and CopySelectionToClipboard
            /// need.
            /// </summary>
            public bool PasteFromClipboard()
            {
                // Runs before the format check, so even a false return leaves the handler reset
                // rather than holding values from an earlier call.
                ResetOffsets();

                if (!HasHtmlFormat())
                {
                    return false;
                }

                // Get the data off the clipboard
                string html = System.Windows.Forms.Clipboard.GetData("C1 D2HML") as String ?? System.Windows.Forms.Clipboard.GetText(System.Windows.Forms.TextDataFormat.Html);

                // Parse the clipboard data
                return ParseClipboardHtml(html);
            }

            /// <summary>
            /// Same job as PasteFromClipboard but for a data object, for example one from a drag.
            /// The editor mode picks the source: Design mode prefers "C1 D2HML", Source mode takes
            /// "C1 D2HML Text" as raw text, and anything else falls back to the HTML format.
            /// </summary>
            public bool ParseDataObject(System.Windows.Forms.DataObject da)
            {
                ResetOffsets();

                if (da == null)
                {
                    return false;
                }

                // Copied into a list so the format names can be tested with Contains.
                List<string> formats = new List<string>(da.GetFormats());
                // Any one of the three formats is enough to go on; without them nothing is read
                // and the offsets stay reset.
                bool isRawTextAvailable = da.ContainsText(System.Windows.Forms.TextDataFormat.Html) ||
                                          formats.Contains("C1 D2HML") ||
                                          formats.Contains("C1 D2HML Text");

                if (!isRawTextAvailable)
                {
                    return false;
                }

                // Get the data from the object
                string html = string.Empty;


                // Is the custom data format available and should it be used?
                if (editor.Mode == EditorMode.Design && formats.Contains("C1 D2HML"))
                {
                    html = da.GetData("C1 D2HML") as string ?? (string)da.GetData("C1 D2HML");
                }
                // Or if source view then grab the text format only
                else if ((editor.Mode == EditorMode.Source) && (formats.Contains("C1 D2HML Text")))
                {
                    // Source view takes the text as it is: it goes into the builder with no header
                    // parsing, so the offsets stay unset and the result only says whether any text
                    // arrived.
                    html = (string)da.GetData("C1 D2HML Text");
                    this.html.Append(html);
                    return !string.IsNullOrEmpty(html);
                }
                // No custom format, so get the HTML format
                else
                {
                    // The standard HTML format carries the offset header that ParseClipboardHtml
                    // reads.
                    html = da.GetText(System.Windows.Forms.TextDataFormat.Html);
                }


                // Make sure we got data
                return !string.IsNullOrEmpty(html) && ParseClipboardHtml(html);
            }


            // Determines whether Clipboard data can be copied after selection
            public bool CopySelectionToClipboard()
            {
                // Needs all offsets from an earlier parse, because the fragment and selection
                // bounds below index into the stored text.
                if (!HasAllOffsets())
                    return false;

                // Fragment and selection are the same; clipboard unchanged
                if (startFragmentOffset == startSelectionOffset && endFragmentOffset == endSelectionOffset)
                {
                    // With equal bounds there is no selection header to rewrite, so the clipboard
                    // is left as it is.
                    return false;
                }

                // Select out the only desired portion of the text
                string html = this.html.ToString(startFragmentOffset, endFragmentOffset - startFragmentOffset);

                // Only support XHTML (complete tags) partial copy/paste
                if (!html.StartsWith("<") || !html.EndsWith(">"))
                {
                    // A fragment cut mid-tag cannot be loaded as XML, so only slices that open
                    // with '<' and close with '>' go on.
                    return false;
                }

                // Any failure in conversion or XML loading falls through to a false result.
                try
                {
                    // Wraps the converted fragment in a root element that declares the XHTML
                    // default namespace and a namespace for the c1 prefix, so prefixed custom tags
                    // parse.
                    string xml = String.Format("<root xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:c1=\"http://www.vendor.example\">{0:s}</root>", converter.Convert(html));
                    xmlDoc.LoadXml(xml);
                    // The root's children are the fragment's top-level nodes, which the anchor
                    // test below inspects.
                    XmlElement element = xmlDoc.DocumentElement;

                    //
                    // NOTE
                    //		The only thing we do is a simple check to see if an "a" (anchor) is being
                    //		copied, since not all browsers seem to handle this alone being pasted as
                    //		HTML correctly.
                    //
                    if (element.ChildNodes.Count == 1 &&
                            String.Compare(element.ChildNodes[0].Name, "a", true) == 0 &&
                            element.ChildNodes[0].ChildNodes.Count == 1 &&
                            XhtmlDomHelpers.IsInlineObjectName(element.ChildNodes[0].ChildNodes[0].Name))
                    {
                        // Each header value is written as a 9-digit, zero-padded number, so the
                        // replacement keeps the header's length. For example,
                        // StartSelection:000000150 becomes StartSelection:000000140 when the
                        // fragment starts at 140. The selection then covers the whole anchor, and
                        // no later offset shifts.
                        string selectionStart = String.Format("{0:s}:{1:000000000}", "StartSelection", startSelectionOffset);
                        string selectionEnd = String.Format("{0:s}:{1:000000000}", "EndSelection", endSelectionOffset);
                        string fragment = String.Format("{0:s}:{1:000000000}", "StartSelection", startFragmentOffset);
                        string end = String.Format("{0:s}:{1:000000000}", "EndSelection", endFragmentOffset);

                        this.html.Replace(selectionStart, fragment);
                        this.html.Replace(selectionEnd, end);

                        // The rewritten text goes back on the clipboard as HTML; this anchor case
                        // is the only path that returns true.
                        System.Windows.Forms.Clipboard.SetDataObject(
                            new System.Windows.Forms.DataObject(System.Windows.Forms.DataFormats.Html, this.html.ToString()));
                        return true;
                    }
                }
                catch {	}
                return false;
            }


            /// <summary>
            /// Inserts the element's outer HTML into the parsed clipboard text at the
            /// end-of-selection offset and moves the three End* header values forward by its size.
            /// It relies on offsets from an earlier parse and does not check them.
            /// </summary>
            public void CopyElementToClipboard(IHTMLElement element)
            {
                string html = element.outerHTML ?? string.Empty;
                // The replacement happens before measuring, so the byte count matches what is
                // inserted.
                html = html.Replace("&nbsp;", char.ConvertFromUtf32(1042) + ComHelper.byd);

                // The header offsets count UTF-8 bytes, so the shift is a byte count, not a
                // character count.
                int length = Encoding.UTF8.GetByteCount(html);

                string endFragmentVal = String.Format("{0:s}:{1:000000000}", "EndFragment", endFragmentOffset);
                string endSelectionVal = String.Format("{0:s}:{1:000000000}", "EndSelection", endSelectionOffset);
                string endHtmlVal = String.Format("{0:s}:{1:000000000}", "EndHTML", endHtmlOffset);
                // Example: a 20-byte element turns EndFragment:000000300 into
                // EndFragment:000000320. The fixed 9-digit width keeps the header the same length,
                // so positions before the insertion stay valid.
                string endFragment = String.Format("{0:s}:{1:000000000}", "EndFragment", endFragmentOffset + length);
                string endSelection = String.Format("{0:s}:{1:000000000}", "EndSelection", endSelectionOffset + length);
                string endHtml = String.Format("{0:s}:{1:000000000}", "EndHTML", endHtmlOffset + length);

                this.html.Replace(endFragmentVal, endFragment);
                this.html.Replace(endSelectionVal, endSelection);
                this.html.Replace(endHtmlVal, endHtml);
                // The headers are updated first and the HTML inserted after, so the replacements
                // only see header text at its known position.
                this.html.Insert(endSelectionOffset, html);

                System.Windows.Forms.Clipboard.SetDataObject(new System.Windows.Forms.DataObject(System.Windows.Forms.DataFormats.Html, this.html.ToString()));
            }

            #endregion


            #region Dragging

            /// <summary>
            /// A null range tells TryPasteFragment to paste at the current position instead of a
            /// drop point.
            /// </summary>
            public bool PasteClipboardFragment()
            {
                return TryPasteFragment(null);
            }

            /// <summary>
            /// Drops the parsed clipboard content at the given range. Design mode pastes the
            /// selected fragment as markup; Source mode inserts the text as literal characters; any
            /// other mode rejects it.
            /// </summary>
            public bool PasteIntoSource(DropContext range)
            {
                if (editor.Mode == EditorMode.Design)
                {
                    return TryPasteFragment(range);
                }
                if (editor.Mode == EditorMode.Source)
                {
                    // Escaping the angle brackets makes the markup appear as visible text in the
                    // source view. This changes the stored builder itself, not a copy.
                    this.html.Replace("<", "&lt;");
                    this.html.Replace(">", "&gt;");
                    string html = this.html.ToString();
                    return DropHtmlAt(html, range);
                }

                return false;
            }

            #endregion

            //
            // Nested type: Private stuff
            //

            #region To string/HTML

            // Populate the string builder
            bool ParseClipboardHtml(string str)
            {
                // Encoded once so each header parse can work from the same byte form of the whole
                // text.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);

                // Parse the clipboard line by line and obtain the various positions
                using (StringReader reader = new StringReader(str))
                {
                    string line;

                    // Every line is tried against all five header names, so the headers may come
                    // in any order.
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Stop as soon as all the offsets are known
                        if (HasAllOffsets())
                        {
                            // Checked before parsing the line, so reading stops on the line after
                            // the last header was found, and the body is normally not scanned.
                            break;
                        }

                        // The fields are passed by ref so that the helper can fill in the offset
                        // when the line carries that header.
                        ParseHeaderOffset(line, "StartFragment", bytes, ref startFragmentOffset);
                        ParseHeaderOffset(line, "EndFragment", bytes, ref endFragmentOffset);
                        ParseHeaderOffset(line, "StartSelection", bytes, ref startSelectionOffset);
                        ParseHeaderOffset(line, "EndSelection", bytes, ref endSelectionOffset);
                        ParseHeaderOffset(line, "EndHTML", bytes, ref endHtmlOffset);
                    }
                }

                // Add all of the data to the HTML builder
                this.html.Append(str);
                // The whole text, header included, is kept so the offsets index into the builder.
                // Missing any header yields false even though the text was stored.
                return HasAllOffsets();
            }

            /// <summary>
            /// Pastes or drops only the selected part of the parsed clipboard text, after checking
            /// that it is well-formed and either a single known tag or contains known custom tags.
            /// </summary>
            bool TryPasteFragment(DropContext range)
            {
                // Without both selection offsets there is no slice to take.
                if (false == HasAllOffsets())
                {
                    return false;
                }

                // Select out only the part of the HTML we want to paste (that was selected)
                string html = this.html.ToString(startSelectionOffset, endSelectionOffset - startSelectionOffset);

                // Only support XHTML (complete tags) partial copy/paste
                if (!html.Contains("<") || !html.Contains(">"))
                {
                    // This check is looser than the copy path's: the tags only need to appear
                    // somewhere in the slice, since XML loading below catches malformed markup.
                    return false;
                }

                try
                {
                    // Loading here both checks well-formedness and gives the known-tag tests below
                    // a DOM to inspect; the pasted string is the unconverted slice.
                    string xml = String.Format("<root xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:c1=\"http://www.vendor.example\">{0:s}</root>", converter.Convert(html));
                    xmlDoc.LoadXml(xml);

                    // Short-circuits: a single known tag is pasted unchanged, and custom tags are
                    // rewritten only when that test fails.
                    if (HasSingleKnownTag() || ConvertCustomTags(ref html))
                    {
                        // Example: StartSelection 200 and EndSelection 260 take a 60-character
                        // slice, which is dropped at the range or pasted at the current position.
                        return range != null ? DropHtmlAt(html, range) : PasteHtml(html);
                    }
                }
                catch {}
                // Reached when neither test passes or when anything in the try threw.
                return false;
            }

            /// <summary>
            /// True when the root holds exactly one node whose lower-cased name is a block tag or
            /// small/big; for example, a lone paragraph qualifies, and a paragraph followed by a
            /// text node does not.
            /// </summary>
            bool HasSingleKnownTag()
            {
                if (xmlDoc.DocumentElement.ChildNodes.Count == 1)
                {
                    XmlNode node = xmlDoc.DocumentElement.ChildNodes[0];
                    if (false == string.IsNullOrEmpty(node.Prefix))
                    {
                        // Clearing the prefix makes Name equal to the local name, so a prefixed
                        // element compares on its tag alone. This modifies the loaded document.
                        node.Prefix = string.Empty;
                    }

                    string name = node.Name.ToLowerInvariant();
                    return GetBlockTags().Contains(name) || sizeTagNames.Contains(name);
                }
                return false;
            }

            /// <summary>
            /// Rewrites each prefixed inline custom tag in the text as a div that carries the tag
            /// name in the replace attribute, so the browser receives plain markup. For example, an
            /// opening prefix:tag followed by attributes becomes a div opening tag with the tag
            /// attribute and the same attributes, and its closing tag becomes a closing div.
            /// </summary>
            bool ConvertCustomTags(ref string str)
            {
                // The test matches by local name, so an inline tag written without the prefix also
                // returns true, with the string left unchanged.
                if (ContainsKnownTag(xmlDoc.DocumentElement))
                {
                    StringBuilder sb = new StringBuilder(str);
                    foreach (string elm in GetInlineTags())
                    {
                        string prefix = XhtmlConstants.XmlNamespaces.C1Prefix + ':' + elm;

                        string start = "<div " + XhtmlConstants.CustomTagNames.TagReplaceAttribute + "='" + elm + "'";
                        string end = "</div>";

                        // a wrapper is needed and a div is the logical way to wrap the thing
                        sb.Replace("<" + prefix + ">", start + ">");
                        // The four opening forms cover the tag name followed by '>', a space, a
                        // newline or a carriage return, so attributes and line breaks after the
                        // name are kept.
                        sb.Replace("<" + prefix + " ", start + " ");
                        sb.Replace("<" + prefix + "\n", start + "\n");
                        sb.Replace("<" + prefix + "\r", start + "\r");
                        sb.Replace("</" + prefix + ">", end);
                    }

                    str = sb.ToString();
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Depth-first search that stops at the first node whose local name is an inline tag.
            /// Enumerating an XmlNode visits its children, including text nodes.
            /// </summary>
            bool ContainsKnownTag(XmlNode elm)
            {
                if ((this.GetInlineTags().Contains(elm.LocalName)))
                {
                    return true;
                }
                foreach (XmlNode x in elm)
                {
                    if (ContainsKnownTag(x))
                    {
                        return true;
                    }
                }
                return false;
            }

            #endregion


            #region Dragging

            // Moves the range next to the element under the point when the range lies outside of it
            bool MoveRangeToPointElement(IHTMLDocument2 doc, IHTMLTxtRange range, System.Drawing.Point point)
            {
                // Places the text range at the point, then moves it to just before the end of the
                // element under the point when the range lies in a different element or past that
                // element's end. Returns whether it moved the range.
                bool moved = false;
                range.moveToPoint(point.X, point.Y);
                IHTMLElement parent = range.parentElement();
                IHTMLElement element = doc.elementFromPoint(point.X, point.Y);
                IMarkupServices markupServices = doc as IMarkupServices;
                IMarkupPointer pointer;
                markupServices.CreateMarkupPointer(out pointer);

                // The object casts force a reference comparison of the two wrappers.
                if ((object)parent != (object)element)
                {
                    // Collapses the range to one spot, since both ends get the same pointer.
                    pointer.MoveAdjacentToElement(element, 2); // before end
                    markupServices.MoveRangeToPointers(pointer, pointer, range);
                    moved = true;
                }
                else
                {
                    IMarkupPointer rangeEnd;
                    markupServices.CreateMarkupPointer(out rangeEnd);
                    pointer.MoveAdjacentToElement(element, 2); // before end
                    // Only the range's end is needed here, so no start pointer is passed.
                    markupServices.MovePointersToRange(range, null, rangeEnd);
                    bool isRightOf;
                    rangeEnd.IsRightOf(pointer, out isRightOf);
                    ComHelper.b(rangeEnd);
                    if (isRightOf)
                    {
                        markupServices.MoveRangeToPointers(pointer, pointer, range);
                        moved = true;
                    }
                }

                ComHelper.b(parent);
                ComHelper.b(element);
                ComHelper.b(pointer);
                return moved;
            }

            #endregion
        }

        #endregion

        #region Nested type: Document selection

        /// <summary>
        /// Holds the pointers and ranges for one document while a mouse event is tested against its
        /// selection. It is created and disposed around a single HandleEvent call.
        /// </summary>
        class SelectionContext : IDisposable
        {
            //
            // Nested type: Public interface
            //

            #region Class body

            public SelectionContext(IHTMLDocument2 doc)
            {
                document = doc;
                markupServices = document as IMarkupServices;
                // Each call overwrites result, so it holds only the last HRESULT.
                result = markupServices.CreateMarkupPointer(out startPointer);
                result = markupServices.CreateMarkupPointer(out endPointer);
                result = markupServices.CreateMarkupPointer(out rangeStartPointer);
                result = markupServices.CreateMarkupPointer(out rangeEndPointer);
                textRange = ComHelper.d(document);
                elementRange = ComHelper.d(document);
                controlRange = ComHelper.c(document);
                selectionObject = document.selection as IHTMLSelectionObject;
                // Null when the selection does not support the second interface; ProcessSelection
                // then uses the single-range path.
                selectionObject2 = selectionObject as IHTMLSelectionObject2;
            }


            // Determines if the pointer is between the start and end
            bool IsWithinRange(IMarkupPointer p)
            {
                // Both ends are inclusive, so a pointer exactly at the range start or end counts
                // as inside.
                bool isRightOf;
                p.IsRightOfOrEqualTo(rangeStartPointer, out isRightOf);
                bool isLeftOf;
                p.IsLeftOfOrEqualTo(rangeEndPointer, out isLeftOf);
                return (isRightOf & isLeftOf);
            }


            // Move the start and end pointers to the event location
            void UpdatePointers()
            {
                // A control element must be wholly inside the selection, so its start and end are
                // both placed around the element. Text uses a single point, and the end pointer is
                // unpositioned.
                if (isControlElement)
                {
                    result = startPointer.MoveAdjacentToElement(eventObj.SrcElement, 0); // before begin
                    result = endPointer.MoveAdjacentToElement(eventObj.SrcElement, 3); // after end
                }
                else
                {
                    endPointer.Unposition();
                    // Collapses textRange to the click point; HandleEvent later selects this same
                    // range when the click lies outside the selection.
                    textRange.moveToPoint(eventObj.ClientX, eventObj.ClientY);
                    result = markupServices.MovePointersToRange(textRange, startPointer, null);
                    if (isTableCell)
                    {
                        // A table cell is tested as its whole text rather than the click point,
                        // through inRange in ProcessTextRange.
                        elementRange.moveToElementText(eventObj.SrcElement);
                    }
                }
            }

            // Work on the current selection
            bool ProcessSelection()
            {
                bool valid = false;

                // A control selection, or a browser without range collections, gives one range
                // from CreateRange; otherwise each range in the collection is tried.
                if (string.Equals(selectionObject.EventType, "Control", StringComparison.OrdinalIgnoreCase) || selectionObject2 == null)
                {
                    object range = selectionObject.CreateRange();
                    
                    if (range is IHTMLControlRange)
                    {
                        valid = ProcessControlRange(range as IHTMLControlRange);
                    }
                    else if (range is IHTMLTxtRange)
                    {
                        valid = ProcessTextRange(range as IHTMLTxtRange);
                    }
                    
                    if (range != null)
                    {
                        ComHelper.b(range);
                    }
                }
                else
                {
                    IHTMLTxtRangeCollection getRanges = selectionObject2.createRangeCollection() as IHTMLTxtRangeCollection;
                    
                    // Stops at the first range that contains the click, so the result is true if
                    // any range does.
                    foreach (IHTMLTxtRange range in getRanges)
                    {
                        valid = ProcessTextRange(range);
                        ComHelper.b(range);
                        
                        if (valid)
                            break;
                    }
                    
                    ComHelper.b(getRanges);
                }
                return valid;
            }

            // Work with a control range (which supports control selections or multiple table cells w/ text cursor)
            bool ProcessControlRange(IHTMLControlRange range)
            {
                // The range spans from before its first element to after its last. For example,
                // three selected cells run from before the first cell to after the third.
                int length = range.Length;
                IHTMLElement first = range.Item(0);
                IHTMLElement last = range.Item(length - 1);

                result = rangeStartPointer.MoveAdjacentToElement(first, 0); // before begin
                result = rangeEndPointer.MoveAdjacentToElement(last, 3); // after end

                ComHelper.b(first);
                ComHelper.b(last);

                bool selected = IsWithinRange(startPointer);
                if (isControlElement)
                {
                    // A control element counts as selected only when its end is also inside, so
                    // one that overlaps the selection is reselected.
                    selected &= IsWithinRange(endPointer);
                }
                return selected;
            }

            // Work with a txtRange
            bool ProcessTextRange(IHTMLTxtRange range)
            {
                if (isTableCell)
                {
                    // For a table cell, the test is whether the cell's whole text lies within the
                    // selection range.
                    return range.inRange(elementRange);
                }

                result = markupServices.MovePointersToRange(range, rangeStartPointer, rangeEndPointer);
                bool selected = IsWithinRange(startPointer);
                if (isControlElement)
                {
                    selected &= IsWithinRange(endPointer);
                }
                return selected;
            }

            // Called within mouse events to select the clicked content when it lies outside the selection
            public bool HandleEvent(IHTMLEventObj envent)
            {
                // Classifies the clicked element, places the pointers, and selects the clicked
                // content when it lies outside every selected range. It returns true only when it
                // changed the selection.
                eventObj = envent;

                // Control selection (eg. an element, media, etc.)
                IHTMLElement src = eventObj.SrcElement;
                // Tables, table cells and span elements are handled as text even when they
                // implement IHTMLControlElement.
                isControlElement = src is IHTMLControlElement
                                                && !(src is IHTMLTable)
                                                && !(src is IHTMLTableCell)
                                                && src.tagName.ToLowerInvariant() != "span";

                // Table cell selection
                isTableCell = src is IHTMLTableCell;


                // Configures the pointers to the correct range
                UpdatePointers();


                // Check the normal selection
                bool value = !ProcessSelection();

                // Only select if control or text selection
                if (value)
                {
                    // Example: a right-click on a control element outside a text selection adds
                    // that element to controlRange and selects it; a click inside the selection
                    // leaves it as it was.
                    if (isControlElement)
                    {
                        controlRange.Add(src as IHTMLControlElement);
                        controlRange.Select();
                    }
                    else
                    {
                        textRange.select();
                    }
                }

                ComHelper.b(src);
                // Cleared so the context holds no event between calls.
                eventObj = null;

                // Result of the test
                return value;
            }


            //
            // Nested type: IDisposable implementation
            //

            #region IDisposable Members

            public void Dispose()
            {
                // Drops every pointer, range and selection reference made in the constructor, then
                // clears the document and markup service fields.
                ComHelper.b(startPointer);
                ComHelper.b(endPointer);
                ComHelper.b(rangeStartPointer);
                ComHelper.b(rangeEndPointer);
                ComHelper.b(selectionObject);
                ComHelper.b(textRange);
                ComHelper.b(elementRange);
                ComHelper.b(controlRange);
                document = null;
                markupServices = null;
            }

            #endregion

            #endregion


            //
            // Nested type: Private implementation
            //

            #region Class body

            IHTMLDocument2 document;
            /// <summary>
            /// Set only for the duration of HandleEvent; the pointer setup reads the click position
            /// and source element from it.
            /// </summary>
            IHTMLEventObj eventObj;
            IMarkupServices markupServices;
            IMarkupPointer startPointer;
            IMarkupPointer endPointer;
            IMarkupPointer rangeStartPointer;
            IMarkupPointer rangeEndPointer;
            IHTMLTxtRange textRange; // Source element
            IHTMLTxtRange elementRange; // Whole table cell
            IHTMLControlRange controlRange; // Multi-select elements
            IHTMLSelectionObject selectionObject;
            IHTMLSelectionObject2 selectionObject2;

            /// <summary>
            /// Overwritten by each markup call and not read afterward.
            /// </summary>
            int result; // HRESULT
            bool isControlElement;
            bool isTableCell;
            #endregion
        }

        #endregion

        #region Nested type: Custom events

        /// <summary>
        /// Turns browser key events into the editor's KeyPress, KeyDown and KeyUp events and runs
        /// the find and document shortcuts. The designer classes call these helpers and pass on
        /// their 0 (handled) or 1 (continue) results.
        /// </summary>
        internal class EditorEventBase
        {
            //
            // Nested type: Structors
            //

            #region Class body

            public EditorEventBase(NormeRel editor)
            {
                this.editor = editor;
            }

            #endregion

            //
            // Nested type: Interface methods
            //

            #region Virtual methods

            public static void ShowFindDialog(NormeRel owner)
            {
                // The event is raised with Cancel false; a handler that sets Cancel stops the
                // dialog from opening.
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
                if (owner.findDialogShowing != null)
                {
                    owner.findDialogShowing(owner, e);
                }

                if (!e.Cancel)
                {
                    // Passing true opens the find form of the dialog; ShowReplaceDialog passes
                    // false.
                    owner.FindReplace(true);
                }
            }


            public static void ShowReplaceDialog(NormeRel owner)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
                if (owner.replaceDialogShowing != null)
                {
                    owner.replaceDialogShowing(owner, e);
                }

                if (!e.Cancel)
                {
                    owner.FindReplace(false);
                }
            }


            /// <summary>
            /// Raises the cancelable findNextExecuting event, then repeats the last search.
            /// </summary>
            public static void FindNextMatch(NormeRel owner)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
                if (owner.findNextExecuting != null)
                {
                    owner.findNextExecuting(owner, e);
                }

                if (!e.Cancel)
                {
                    FindReplaceSupport findReplace = owner.findReplace;
                    // Before any search is set up there is no pattern, so find-next does nothing.
                    if (findReplace != null && !string.IsNullOrEmpty(findReplace.SearchPattern))
                    {
                        findReplace.FindNext();
                    }
                }
            }


            /// <summary>
            /// Raises the editor's KeyPress for the keypress event id and returns 0 when a handler
            /// marks it handled, which stops the browser's own processing. Other ids return 1
            /// without raising anything.
            /// </summary>
            protected int HandleKeyPress(int id, IHTMLEventObj e)
            {
                const int KeyPressEventId = -603;

                if (id == KeyPressEventId)
                {
                    KeyPressEventArgs keyPressE = new KeyPressEventArgs(GetChar(e));
                    editor.OnKeyPress(keyPressE);
                    if (keyPressE.Handled)
                    {
                        return 0;
                    }
                }

                return 1;
            }

            /// <summary>
            /// Returns 1 for every event, so the browser always continues after its own handling.
            /// </summary>
            protected int HandlePostHandleEvent(int id, IHTMLEventObj e)
            {
                return 1;
            }

            /// <summary>
            /// Returns 1 for every event, leaving editor notifications to the browser.
            /// </summary>
            protected int HandlePostEditorEvent(int id, IHTMLEventObj e)
            {
                return 1;
            }

            /// <summary>
            /// Raises KeyDown or KeyUp with the key and modifiers. If no handler takes the key, it
            /// runs the Ctrl+N, Ctrl+O, Ctrl+S and Ctrl+P document commands on key-down.
            /// </summary>
            protected int HandleKeyEvent(int id, IHTMLEventObj e)
            {
                const int KeyDownEventId = -602;
                const int KeyUpEventId = -604;

                if (id == KeyDownEventId || id == KeyUpEventId)
                {
                    KeyEventArgs keyE = new KeyEventArgs(GetKeys(e));
                    if (id == KeyDownEventId)
                    {
                        editor.OnKeyDown(keyE);
                    }
                    else
                    {
                        editor.OnKeyUp(keyE);
                    }
                    // A handled key event returns 0 before the shortcut check, so a handler can
                    // override those shortcuts.
                    if (keyE.Handled)
                    {
                        return 0;
                    }

                    //
                    // The only keys supported using browser events:  CTRL+N, CTRL+O, CTRL+S, CTRL+P
                    //
                    if (e.CtrlKey && !e.ShiftKey && !e.AltKey && id == KeyDownEventId &&
                            (e.keyCode == (int)Keys.N || e.keyCode == (int)Keys.O || e.keyCode == (int)Keys.S || e.keyCode == (int)Keys.P))
                    {
                        // The key is consumed even with shortcuts disabled, so the browser's own
                        // handling of these combinations never runs.
                        if (editor.KeyboardShortcutsEnabled)
                        {
                            if (e.keyCode == (int)Keys.N)
                            {
                                editor.NewDocument();
                            }
                            else if (e.keyCode == (int)Keys.O)
                            {
                                editor.OpenDocument();
                            }
                            else if (e.keyCode == (int)Keys.S)
                            {
                                // Ctrl+S saves to the editor's current file name.
                                editor.SaveDocument(editor.FileName);
                            }
                            else if (e.keyCode == (int)Keys.P)
                            {
                                editor.PrintPreview();
                            }
                        }
                        return 0;
                    }
                }

                return 1;
            }

            #endregion

            //
            // Nested type: Helper methods
            //

            #region Class body

            public static Keys GetKeys(IHTMLEventObj e)
            {
                // The key code becomes the Keys value, and each pressed modifier is OR'd in. For
                // example, Ctrl+Shift+A gives Keys.A | Keys.Shift | Keys.Control.
                Keys keys = (Keys)e.keyCode;
                if (e.AltKey)
                {
                    keys |= Keys.Alt;
                }
                if (e.ShiftKey)
                {
                    keys |= Keys.Shift;
                }
                if (e.CtrlKey)
                {
                    keys |= Keys.Control;
                }
                return keys;
            }


            /// <summary>
            /// On a keypress event the key code holds the character code, so a cast gives the typed
            /// character; for example, 97 gives 'a'.
            /// </summary>
            public static char GetChar(IHTMLEventObj e)
            {
                return (char)e.keyCode;
            }

            #endregion

            //
            // Nested type: Collaborators
            //

            #region Class body

            protected NormeRel editor;

            #endregion
        }

        #endregion

        #region Nested type: Custom editor one

        ///	<summary>
        ///	Custom editor one:  Page editing events
        ///	</summary>
        internal class DesignEventHandler : EditorEventBase, IHTMLEditDesigner
        {
            //
            // Nested type: Public interface
            //

            #region Class body

            public DesignEventHandler(NormeRel editor)
                : base(editor)
            {
            }
            #endregion

            //
            // Nested type: IHTMLEditDesigner member interface
            //

            #region IHTMLEditDesigner members

            int IHTMLEditDesigner.PreHandleEvent(int id, IHTMLEventObj e)
            {
                // On a right-button mouse-up, makes sure the clicked content is selected before
                // the editor acts on it. The key press is handled first so a handled key stops
                // here.
                const int MouseUpEventId = -607;

                if (HandleKeyPress(id, e) == 0)
                {
                    return 0;
                }

                // Button value 2 is the right mouse button.
                if ((id == MouseUpEventId) && (e.Button == 2))
                {
                    try
                    {
                        // The context exists only for this one event and is disposed right after.
                        using (SelectionContext selection = new SelectionContext(editor.Design.Document))
                        {
                            if (selection.HandleEvent(e))
                            {
                                // Called only when HandleEvent changed the selection.
                                editor.commandRouter.e();
                            }
                        }
                    }
                    catch // Generic exception handling since the exact exceptions are not documented
                    {
                        // We don't really care in this instance
                    }
                }

                // Returns 1 even after a right-click, so the browser still processes the mouse-up.
                return 1;
            }


            int IHTMLEditDesigner.PostHandleEvent(int id, IHTMLEventObj e)
            {
                // Passes on the base result, which is 1 for every event.
                if (HandlePostHandleEvent(id, e) == 0)
                {
                    return 0;
                }
                return 1;
            }


            int IHTMLEditDesigner.PostEditorEventNotify(int id, IHTMLEventObj e)
            {
                // Passes on the base result, which is 1 for every event.
                if (this.HandlePostEditorEvent(id, e) == 0)
                {
                    return 0;
                }
                return 1;
            }


            /// <summary>
            /// Runs the editor's formatting, find, paste, cut and Tab handling on key-down. It
            /// returns 0 when the editor consumed the key and 1 to let the browser handle it.
            /// </summary>
            int IHTMLEditDesigner.TranslateAccelerator(int id, IHTMLEventObj e)
            {
                // Let keyboard event fire for multitude of scenarios (eg, control interface elements)
                if (HandleKeyEvent(id, e) == 0)
                {
                    return 0;
                }

                // 1 by default, so keys that match no branch below reach the browser.
                int val = 1;

                // CTRL+I, CTRL+B, CTRL+K, CTRL+M, CTRL+F, CTRL+H, CTRL+U, CTRL+L, CTRL+SPACE
                bool shortcut = e.CtrlKey && !e.ShiftKey && !e.AltKey && e.EventType == "keydown" &&
                        (e.keyCode == (int)Keys.I || e.keyCode == (int)Keys.B || e.keyCode == (int)Keys.K ||
                         e.keyCode == (int)Keys.M || e.keyCode == (int)Keys.F || e.keyCode == (int)Keys.H ||
                         e.keyCode == (int)Keys.U || e.keyCode == (int)Keys.L || e.keyCode == (int)Keys.Space);

                // Unlike the other flags, Ctrl+Tab and Shift+Tab do not exclude the other
                // modifier.
                bool ctrlTab = e.CtrlKey && !e.AltKey && e.EventType == "keydown" && e.keyCode == (int)Keys.Tab;		// CTRL + TAB
                bool shiftTab = e.ShiftKey && !e.AltKey && e.EventType == "keydown" && e.keyCode == (int)Keys.Tab;		// SHIFT + TAB
                bool tab = !e.CtrlKey && !e.AltKey && !e.ShiftKey && e.EventType == "keydown" && e.keyCode == (int)Keys.Tab;		// TAB
                bool findNext = !e.CtrlKey && !e.AltKey && !e.ShiftKey && e.EventType == "keydown" && e.keyCode == (int)Keys.F3;	// F3

                bool ctrlV = e.CtrlKey && !e.ShiftKey && !e.AltKey && e.EventType == "keydown" && e.keyCode == (int)Keys.V; // CTRL+V
                bool shiftIns = e.ShiftKey && !e.CtrlKey && !e.AltKey && e.EventType == "keydown" && e.keyCode == (int)Keys.Insert; // SHIFT+INSERT
                bool ctrlVorShiftIns = ctrlV | shiftIns;

                bool ctrlX = e.CtrlKey && !e.ShiftKey && !e.AltKey && e.EventType == "keydown" && e.keyCode == (int)Keys.X; // CTRL+X
                bool shiftDel = e.ShiftKey && !e.CtrlKey && !e.AltKey && e.EventType == "keydown" && e.keyCode == (int)Keys.Delete; // SHIFT+DEL
                bool ctrlXorShiftDel = ctrlX | shiftDel;

                // Branches are tested in order: formatting shortcut, Ctrl+Tab, F3, paste, cut,
                // Tab, Shift+Tab. The first match decides the result.
                if (shortcut)
                {
                    // Consumed even with shortcuts disabled; Ctrl+K, Ctrl+M and Ctrl+L are also
                    // consumed, since no branch here acts on them.
                    val = 0;
                    if (editor.KeyboardShortcutsEnabled)
                    {
                        if (e.keyCode == (int)Keys.B)
                        {
                            this.ToggleTag("strong");
                        }
                        else if (e.keyCode == (int)Keys.I)
                        {
                            this.ToggleTag("em");
                        }
                        else if (e.keyCode == (int)Keys.F)
                        {
                            ShowFindDialog(editor);
                        }
                        else if (e.keyCode == (int)Keys.H)
                        {
                            ShowReplaceDialog(editor);
                        }
                        else if (e.keyCode == (int)Keys.U)
                        {
                            this.ToggleStyle("text-decoration", "underline", C1StyleType.Character);
                        }
                        if (e.keyCode == (int)Keys.Space)
                        {
                            this.ClearFormatting2();
                        }
                    }
                }
                else if (ctrlTab)
                {
                    val = 0;
                    // Builds a WM_KEYDOWN (0x100) message for Tab addressed to the parent and
                    // passes it through the parent's preprocessing, so the parent rather than the
                    // document handles Ctrl+Tab.
                    IntPtr lParam = new IntPtr(17);
                    System.Windows.Forms.Message message = System.Windows.Forms.Message.Create(editor.Parent.Handle, 0x100, (IntPtr)(int)Keys.Tab, lParam);
                    editor.Parent.PreProcessMessage(ref message);
                }
                else if (findNext)
                {
                    val = 0;
                    if (editor.KeyboardShortcutsEnabled)
                    {
                        FindNextMatch(editor);
                    }
                }
                else if (ctrlVorShiftIns)
                {
                    // Returns 0 when PreProcessClipboardPaste reports true, so the browser does
                    // not paste as well; on false the browser's own paste goes ahead.
                    Internal.ComHelper.a(editor);

                    // Should the paste be allowed?
                    val = editor.PreProcessClipboardPaste() ? 0 : 1;
                }
                else if (ctrlXorShiftDel)
                {
                    // Starts as 1 so the browser performs the cut unless the checks below report
                    // true.
                    val = 1;

                    IHTMLDocument2 doc = editor.Design.Document;
                    IHTMLElement sel = Internal.ComHelper.a(doc);

                    // With no element from the helper, the browser's own cut goes ahead.
                    if (sel != null)
                    {
                        val = Internal.ComHelper.a(doc, sel) ? 0 : 1;
                        Internal.ComHelper.b(sel);
                    }
                }
                else if (tab)
                {
                    // Tab is always consumed here. Without AcceptsTab it is sent onward at the end
                    // of the method.
                    val = 0;
                    if (editor.AcceptsTab)
                    {
                        // An empty selection outside a table gets a tab inserted. Otherwise the
                        // list is indented if possible, then the selection's u/q members are
                        // tried, and finally its d member when inside a table.
                        if (!editor.Selection.IsInsideTable && editor.Selection.IsEmpty)
                        {
                            editor.InsertTab(editor.Design, 4);
                        }
                        else if (editor.Selection.List.CanExecute(List.Action.IncreaseLevel))
                        {
                            editor.Selection.List.Execute(List.Action.IncreaseLevel);
                        }
                        else if (editor.Selection.u())
                        {
                            editor.Selection.q();
                        }
                        else if (editor.Selection.IsInsideTable)
                        {
                            editor.Selection.d();
                        }
                    }
                }
                else if (shiftTab)
                {
                    val = 0;
                    if (editor.AcceptsTab)
                    {
                        // The mirror of the Tab case: outdent the list first, then the selection's
                        // u/ac members, then y inside a table.
                        if (editor.Selection.List.CanExecute(List.Action.DecreaseLevel))
                        {
                            editor.Selection.List.Execute(List.Action.DecreaseLevel);
                        }
                        else if (editor.Selection.u())
                        {
                            editor.Selection.ac();
                        }
                        else if (editor.Selection.IsInsideTable)
                        {
                            editor.Selection.y();
                        }
                    }
                }

                // When the editor does not accept tabs, Tab and Shift+Tab go to SendTab, with the
                // flag marking Shift+Tab, and the browser never sees them.
                if ((tab || shiftTab) && !editor.AcceptsTab)
                {
                    editor.SendTab(shiftTab);
                    val = 0;
                }
                return val;
            }

            #endregion

            //
            // Nested type: Private implementation
            //

            #region Class body

            private void ToggleTag(string tag)
            {
                C1TextRange range = editor.GetSelectionRanges();
                if (range.IsTagApplied(tag))
                {
                    range.RemoveTag(tag);
                }
                else
                {
                    range.ApplyTag(tag);
                }
            }

            private void ToggleStyle(string style, string value, C1StyleType type)
            {
                // Does nothing unless the editor's XHTML type is ReadMode.V1.
                if (editor.XhtmlType != ReadMode.V1)
                {
                    return;
                }
                C1TextRange range = editor.GetSelectionRanges();
                bool applied = false;
                if (range.IsStyleApplied(style))
                {
                    // Counts as applied only when the style is present with the same value,
                    // compared without case. For example, text-decoration "Underline" matches,
                    // while "line-through" leads to applying underline.
                    applied = string.Compare(range.GetStyleValue(style, type), value, true) == 0;
                }

                if (!applied)
                {
                    range.ApplyStyle(style, value, type);
                }
                else
                {
                    // Passing null removes the style without naming a value.
                    range.RemoveStyle(style, null);
                }
            }

            private void ClearFormatting2()
            {
                // Run by Ctrl+Space to strip formatting from the current selection.
                C1TextRange range = editor.GetSelectionRanges();
                range.ClearFormatting();
            }

            #endregion
        }

        #endregion

        #region Nested type: Custom editor two

        ///	<summary>
        ///	Custom editor two:  browser page editing events
        ///	</summary>
        internal partial class KeyboardDesigner : EditorEventBase, IHTMLEditDesigner
        {
            //
            // Nested type: Structors
            //

            #region Class body

            private C1WebBrowserBase browser;

            /// <summary>
            /// Keeps the browser reference alongside the editor held by the base; key handling goes
            /// through the base helpers.
            /// </summary>
            public KeyboardDesigner(NormeRel editor, C1WebBrowserBase browser)
                : base(editor)
            {
                this.browser = browser;
            }
            #endregion

            //
            // Nested type: Public interface
            //

            #region IHTMLEditDesigner members

            int IHTMLEditDesigner.PreHandleEvent(int id, IHTMLEventObj e)
            {
                // Only the key press is handled before the browser; every other event continues
                // with 1.
                if (HandleKeyPress(id, e) == 0)
                {
                    return 0;
                }
                return 1;
            }


            int IHTMLEditDesigner.PostHandleEvent(int id, IHTMLEventObj e)
            {
                // Passes on the base result, which is 1 for every event.
                if (HandlePostHandleEvent(id, e) == 0)
                {
                    return 0;
                }
                return 1;
            }


            int IHTMLEditDesigner.PostEditorEventNotify(int id, IHTMLEventObj e)
            {
                // Passes on the base result, which is 1 for every event.
                if (this.HandlePostEditorEvent(id, e) == 0)
                {
                    return 0;
                }
                return 1;
            }

            #endregion
        }

        #endregion
    }
}
