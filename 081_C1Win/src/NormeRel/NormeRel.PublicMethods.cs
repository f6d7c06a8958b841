/*
 * Implements the editor control's selection, schema queries, item and table editing, printing and
 * style handling across its Design, Source and Preview browsers. In Design mode the MSHTML
 * selection is turned into Range and C1TextRange objects and cached. SelectRange clears those
 * caches whenever it moves the selection, and callers get copies rather than the cached objects.
 * Element-list queries come from the XML validator's schema and are cached until LoadCustomization
 * resets them. Edits to the XML document run between BeginTransaction and CommitTransaction, with
 * RollbackTransaction on failure, and many paths pass the MSHTML COM objects they obtain to
 * Common.ReleaseComObject once done.
 */
namespace C1.Win.NormeRel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using C1.Win.NormeRel.Internal;
    using HTML = C1.Win.NormeRel.Internal.HTML;
    using Win.Xhtml;
    using static Win.Xhtml.CustomTagSupport;
    using C1.Win.NormeRel.UICustomization;
    using HorizontalAlignment = C1.Win.NormeRel.UICustomization.HorizontalAlignment;
    using VerticalAlignment = C1.Win.NormeRel.UICustomization.VerticalAlignment;
    using XHTMLSchema = Win.Xhtml.XHTMLSchema;
    using Common = C1.Win.NormeRel.Internal.Common;
    using StringResources = C1.Win.NormeRel.Internal.StringResources;

    /// <summary>
    /// Represents an XHTML content editor in both design and source code modes.
    /// </summary>
    public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
    {
        #region " // // // Public and internal functions // // // "

        #region " // // Selection // // "


        /// <summary>
        /// Returns null outside Design mode, or when the XML document or the Design browser's HTML
        /// document is missing. Otherwise the selection is read from MSHTML once into
        /// _cachedSelectionRange. Each call wraps the cached start and end positions in new
        /// C1TextPointer objects and normalizes that new Range, not the cached one.
        /// </summary>
        internal Range GetSelectionRange()
        {
            Range result = null;
            // Caching _cachedSelectionRange in the Design mode:
            if (_modeSupport.Mode == EditorMode.Design)
            {
                if (_editorXmlDocument != null && _editorXmlDocument.Document != null &&
                    _browser != null && _browser.Document != null)
                {
                    // The cache stays valid until SelectRange sets it to null, so repeated reads
                    // between selection moves skip the MSHTML conversion.
                    if (_cachedSelectionRange == null) // cache it
                    {
                        HTML.IHTMLDocument2 document2 = _browser.Document;
                        _cachedSelectionRange = Range.GetSelectionRangeFromHtmlDocument(
                            this,
                            document2, _editorXmlDocument.Document);
                    }

                    result = new Range(this, new C1TextPointer(
                        this, _cachedSelectionRange.StartPosition),
                        new C1TextPointer(this, _cachedSelectionRange.EndPosition));
                    result.Normalize();
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the selection with byDisplayPointer set to false.
        /// </summary>
        internal C1TextRange GetSelectionRanges()
        {
            return GetSelectionRanges(false);
        }

        /// <summary>
        /// Uses the same guards as GetSelectionRange but builds a multi-range C1TextRange.
        /// byDisplayPointer only affects the computation that fills an empty cache; later calls
        /// return a clone of the cached ranges whatever the argument is.
        /// </summary>
        internal C1TextRange GetSelectionRanges(bool byDisplayPointer)
        {
            C1TextRange result = null;

            // Caching _cachedSelectionRanges in the Design mode only:
            if (_modeSupport.Mode == EditorMode.Design)
            {
                if (_editorXmlDocument != null && _editorXmlDocument.Document != null &&
                    _browser != null && _browser.Document != null)
                {
                    if (_cachedSelectionRanges == null)
                    {
                        HTML.IHTMLDocument2 document2 = _browser.Document;
                        _cachedSelectionRanges = C1TextRange.GetSelectionRangesFromHtmlDocument(
                            this,
                            document2, _editorXmlDocument.Document, byDisplayPointer);
                    }

                    // Cloned so callers can Trim, Select or Move the result without changing the
                    // cached ranges that later calls return.
                    result = _cachedSelectionRanges.Clone();
                }
            }
            return result;
        }

        /// <summary>
        /// Does nothing outside Design mode. A null range throws ArgumentNullException and an
        /// unpositioned range throws ArgumentException. A range that spans exactly one element
        /// selects that HTML element as a whole; any other range is applied through MSHTML markup
        /// pointers.
        /// </summary>
        internal void SelectRange(Range range)
        {
            if (_modeSupport.Mode != EditorMode.Design)
            {
                return;
            }

            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            if (!range.IsPositioned)
            {
                throw new ArgumentException();
            }

            if (range.IsPositioned) // if nothing to select then skip the selecting!
            {
                // Both caches are cleared before the browser selection changes, so the next
                // GetSelectionRange or GetSelectionRanges call rebuilds from the new browser
                // selection instead of returning the old one.
                _cachedSelectionRange = null;
                _cachedSelectionRanges = null;

                XmlElement element = range.StartPosition.RightNode as XmlElement;
                // The element path needs a non-empty range whose start's right node is also its
                // end's left node, and that node must be an XmlElement. Example: a range around an
                // img element has img on both sides and takes this path. A range around the text
                // "abc" has a text node there, so it falls through to the pointer path.
                if (range.StartPosition != range.EndPosition &&
                    range.StartPosition.RightNode == range.EndPosition.LeftNode && // startPosition == endPosition is accepted
                    element != null)
                {
                    // We MUST select an element only if it was and remain an entire selection,
                    // otherwise the selection perhaps could be selecting a wrong element,
                    // that is MSHTML selects an element as it treats it most appropriate.

                    HTML.IHTMLDocument3 document3 = _browser.Document as HTML.IHTMLDocument3;
                    HTML.IHTMLDocument2 document2 = document3 as HTML.IHTMLDocument2;
                    HTML.IHTMLElement elementHtml = null;

                    if (element.Name == "html" || element.Name == "head" || element.Name == "body" || Common.StandardHeadXHTMLElements.Contains(element.Name))
                    {
                        elementHtml = document2.body; // There is no way to get the appropriate elment for such pseudo-nodes
                    }
                    else
                    {
                        // Other elements are found in the browser document by the id attribute the
                        // XML element carries, so the XML and HTML ids must match for the lookup
                        // to succeed.
                        string idFromXml = element.GetAttribute(Win.Xhtml.Const.IDs.ID);
                        elementHtml = document3.getElementById(idFromXml);
                    }

                    // When getElementById finds nothing, no selection is made, but the method
                    // still returns here without trying the pointer path.
                    if (elementHtml != null)
                    {
                        Common.SelectHtmlElement(elementHtml);
                    }
                    Common.ReleaseComObject(elementHtml);
                    elementHtml = null;
                    document3 = null;
                    return;
                }

                HTML.IHTMLDocument2 document = _browser.Document;
                // Both range ends are converted to markup pointers in the Design browser's
                // document, and both are released after the selection is applied.
                HTML.IMarkupPointer startPointer = C1TextPointer.GetHtmlMarkupPointer(range.StartPosition, (HTML.IHTMLDocument3)document);
                HTML.IMarkupPointer endPointer   = C1TextPointer.GetHtmlMarkupPointer(range.EndPosition,   (HTML.IHTMLDocument3)document);

                bool isEqualTo;
                startPointer.IsEqualTo(endPointer, out isEqualTo);
                // A collapsed range places the caret. Because the selection then consists of a
                // caret only, a SelectionChange notification with no source event is raised
                // directly through OnHTMLSelectionChanged.
                if (isEqualTo)
                {
                    Common.SelectHtmlRange(startPointer, startPointer, document);
                    Common.SelectPointer(startPointer, document); // Give the opportunity the NormeRel to raise events
                    this.OnHTMLSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
                }
                else
                {
                    Common.SelectHtmlRange(startPointer, endPointer, document);
                }

                Common.ReleaseComObject(startPointer);
                startPointer = null;
                Common.ReleaseComObject(endPointer);
                endPointer = null;
                document = null;
            }
        }

        #endregion

        #region " // // Element-specific functions // // "

        public bool HasOpenTransaction()
        {
            return _synchronizer.HasOpenTransaction();
        }

        /// <summary>
        /// BinarySearch gives correct answers only if BlockXHTMLElements is sorted in the list's
        /// default comparer order. A missing name yields a negative value, so only an exact match
        /// returns true.
        /// </summary>
        internal bool IsBlockElement(string name)
        {
            return this.BlockXHTMLElements.BinarySearch(name) >= 0;
        }

        internal bool IsBlockContainerElement(string name)
        {
            // This and the following schema predicates return false for any name the validator's
            // schema does not define, because GetSchemaElement then gives null.
            XHTMLSchema.Element element = this.XMLValidator.GetSchemaElement(name);
            return element != null && element.IsBlockContainerElement();
        }

        internal bool ElementCanContainText(string name)
        {
            XHTMLSchema.Element element = this.XMLValidator.GetSchemaElement(name);

            return element != null && element.CanContainText();
        }

        internal bool ElementCanContainTag(string name, string tagName)
        {
            XHTMLSchema.Element element = this.XMLValidator.GetSchemaElement(name);

            return element != null && element.CanContainTag(tagName);
        }

        internal bool IsParagraphElement(string name)
        {
            XHTMLSchema.Element element = this.XMLValidator.GetSchemaElement(name);
            return element != null && (element.Flags & 4ul) != 0ul; // paragraph flag
        }

        /// <summary>
        /// Names of the schema elements that carry the paragraph flag are collected once into
        /// _paragraphElements and kept until LoadCustomization resets the field. Each call returns
        /// a new list with "hr" removed while the cache keeps it. Example: a cache of p, h1 and hr
        /// returns p and h1.
        /// </summary>
        internal List<string> GetParagraphElements()
        {
            if (_paragraphElements == null)
            {
                _paragraphElements = new List<string>();
                foreach (XHTMLSchema.Element element in this.XMLValidator.GetSchemaElements(4ul)) // paragraph flag
                {
                    _paragraphElements.Add(element.Name);
                }
            }

            List<string> paragraphElements = new List<string>(_paragraphElements);
            paragraphElements.Remove("hr"); // Not a typical paragraph after all for NormeRel

            return paragraphElements;
        }

        /// <summary>
        /// Collects the elements the schema marks with the mixed-content flag, then appends li, dd,
        /// td, th, ins and del, and keeps the result until LoadCustomization resets it. A copy is
        /// returned, so callers cannot change the cached list.
        /// </summary>
        internal List<string> GetElementsWithMixedContent()
        {
            if (_elementsWithMixedContent == null)
            {
                _elementsWithMixedContent = new List<string>();
                foreach (XHTMLSchema.Element element in XMLValidator.GetSchemaElements(16384ul)) // mixed content flag
                {
                    _elementsWithMixedContent.Add(element.Name);
                }
                _elementsWithMixedContent.AddRange(new string[] { "li", "dd", "td", "th", "ins", "del" });
            }

            return new List<string>(_elementsWithMixedContent);
        }

        internal bool IsInlineElement(string name)
        {
            return this.XMLValidator.IsInlineElement(name);
        }

        /// <summary>
        /// Checks if the specified data object can be dropped onto the control.
        /// </summary>
        internal bool CanAcceptDrop(IDataObject data)
        {
            // The browser is chosen by mode: Design uses _browser, Preview uses _browserPreview,
            // and any other mode uses the source editor's web browser. A text-only browser asks
            // for a text conversion and the others for HTML. The drop is accepted when
            // Common.GetHTMLDataObject produces a non-null object for that mode.
            C1WebBrowserBase browser = this.Mode == EditorMode.Design ?
                this._browser : this.Mode == EditorMode.Preview ?
                this._browserPreview : this._browserSource.WebBrowser;
            bool isImageFile;
            return browser != null && Common.GetHTMLDataObject(
                data,
                this,
                browser.IsTextOnlyBrowser ? HTMLDataObjectMode.Text : HTMLDataObjectMode.HTML,
                out isImageFile) != null;
        }

        #endregion

        #region " // // Loading, custom tags and data // // "

        /// <summary>
        /// Loads custom tags from the specified custom tag definition file (CTDF).
        /// </summary>
        /// <param name="value">The path to the CTDF file or XML.</param>
        internal void LoadCustomization(string value) // actual type of "value" can be the path to the CTDF file or XML
        {
            // requeried next time:
            _paragraphElements = null;
            _elementsWithMixedContent = null;

            // the actual loading:
            _xmlValidator.LoadCustomization(value);
        }

        internal void LoadData(EditorMode mode)
        {
            this._modeSupport.LoadData(mode);
        }

        #endregion

        #region " // // Misc (setters, custom action emitters) // // "

        /// <summary>
        /// Stores the new document in the editor XML document wrapper, then reloads the control
        /// from its OuterXml with no base Uri. DocumentChanged is raised only after that load, and
        /// only when it has subscribers. A null value is not guarded, so the call fails no later
        /// than reading OuterXml.
        /// </summary>
        internal void SetDocument(XmlDocument value)
        {
            _editorXmlDocument.SetDocument(value);

            LoadXml(value.OuterXml, (Uri)null);

            if (DocumentChanged != null)
            {
                DocumentChanged(this, EventArgs.Empty);
            }
        }

        internal void SetDirty(bool value)
        {
            _isDirty = value;
        }

        internal void SetLoaded()
        {
            _loaded = true;
        }

        internal bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>
        /// Formats the underlying source code with auto wrapping long lines and indenting subordinate nodes relative to ascendants.
        /// </summary>
        internal void FormatSource()
        {
            _browserSource.Format();
        }

        /// <summary>
        /// Checks the actual text selected in the specified Web browser.
        /// </summary>
        /// <param name="htmlDocument2"></param>
        /// <returns>Returns true if no text is selected.</returns>
        internal bool IsSelectionEmpty(HTML.IHTMLDocument2 htmlDocument2)
        {
            // Starts from true. The result becomes false only when the selection has exactly one
            // text range with non-empty htmlText, or when the range collection is a control range.
            // A collection with several text ranges leaves the result true. Both COM objects are
            // released in the finally block even when MSHTML throws.
            bool result = true;

            object selection = null;
            object collection = null;
            try
            {
                selection = htmlDocument2.selection;
                if (selection != null)
                {
                    HTML.IHTMLSelectionObject2 selectionObject = selection as HTML.IHTMLSelectionObject2;
                    if (selectionObject != null)
                    {
                        collection = selectionObject.createRangeCollection();
                        if (collection != null)
                        {
                            HTML.IHTMLTxtRangeCollection textCollection = collection as HTML.IHTMLTxtRangeCollection;
                            if (textCollection != null && textCollection.length == 1)
                            {
                                foreach (HTML.IHTMLTxtRange range in textCollection)
                                {
                                    result = string.IsNullOrEmpty(range.htmlText);
                                    break;
                                }
                            }
                            else
                            {
                                // A control selection, such as a selected image, yields an
                                // IHTMLControlRange instead of a text range collection and counts
                                // as non-empty.
                                if (textCollection == null && collection is HTML.IHTMLControlRange)
                                {
                                    result = false;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (selection != null)
                {
                    Common.ReleaseComObject(selection); // do not throw exceptions anywhere with this procedure
                }
                if (collection != null)
                {
                    Common.ReleaseComObject(collection);
                }
            }
            return result;
        }

        #endregion

        #region " // // Elemenets from toolbar buttons // // "

        // To be used by the toolbar handling code and keyboard shortcuts:
        internal void ProcessItem(XHTMLTagIndexes tag)
        {
            // Only bookmark, hyperlink, image and object tags are handled here; any other tag
            // value leaves the document untouched.
            if (tag == XHTMLTagIndexes.Bookmark ||
                tag == XHTMLTagIndexes.Hyperlink ||
                tag == XHTMLTagIndexes.Image ||
                tag == XHTMLTagIndexes.Object)
            {
                // This path expects Design mode with a loaded document, where GetSelectionRanges
                // returns a non-null range to trim and reselect.
                C1TextRange textRange = this.GetSelectionRanges();
                textRange.Trim(); // delete unnecessary spaces (space paddings) that might be selected
                textRange.Select(); // must do! most VERY IMPORTANT line here!

                // If the trimmed selection already contains an element of this kind, that whole
                // element is reselected and opened for editing. Otherwise a new item is created at
                // the selection.
                XmlNode itemNode = textRange.FindTagForEditing(tag);
                if (itemNode != null)
                {
                    Range itemRange = new Range(this);
                    itemRange.MoveToNode(itemNode);
                    itemRange.Select();

                    this.EditItem(tag, itemNode);
                }
                else
                {
                    this.NewItem(tag);
                }
            }
        }

        /// <summary>
        /// Table tags keep the selection as it is, and other tags trim and reselect it first. When
        /// no matching node is found, nothing happens here. The two-argument overload shows a
        /// message in that case instead.
        /// </summary>
        internal void EditItem(XHTMLTagIndexes tag)
        {
            C1TextRange textRanges = this.GetSelectionRanges();
            switch (tag)
            {
                case XHTMLTagIndexes.Table:
                case XHTMLTagIndexes.TableCell:
                case XHTMLTagIndexes.TableColumn: // to avoid trimming
                case XHTMLTagIndexes.TableRow: // to avoid trimming
                    break;
                default:
                    textRanges.Trim(); // To avoid spaces, crLf and tabs at start and end of selection
                    textRanges.Select(); // for selection normalization (it will be clearly text on all levels above)
                    break;
            }

            // Finds only one node, because dialog functioning with only 1 node
            XmlNode itemNode = textRanges.FindTagForEditing(tag);

            if (itemNode != null)
            {
                this.EditItem(tag, itemNode);
            }
        }

        /// <summary>
        /// Gets the handler for the tag without creating one, along with its dialog object. Events
        /// are connected only for the duration of the item's own EditItem call. A null node shows
        /// an information message built from GetItemMissingMessage.
        /// </summary>
        internal void EditItem(XHTMLTagIndexes tag, XmlNode itemNode)
        {
            if (itemNode != null)
            {
                XHTMLItemBase item = this.GetItemByIndex(tag, false);
                object dialogObject = this.GetDialogByIndex(tag);

                // Hook events:
                this.ConnectItemEvents(true, item, tag);

                // Response for the edit:
                item.EditItem(itemNode, dialogObject);

                // Unhook events:
                this.ConnectItemEvents(false, item, tag);
            }
            else
            {
                this.ShowMessageBox(this.GetItemMissingMessage(tag), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Asks GetItemByIndex to create the handler if needed. The dialog object is fetched before
        /// the null check, and a missing handler makes the method return false without inserting
        /// anything.
        /// </summary>
        internal bool NewItem(XHTMLTagIndexes index)
        {
            XHTMLItemBase xhtmlItem = this.GetItemByIndex(index, true);
            object dialogObject = this.GetDialogByIndex(index);
            if (xhtmlItem == null)
            {
                return false;
            }

            // Do the needed:
            return xhtmlItem.NewItem(dialogObject);
        }

        /// <summary>
        /// The find/replace helper is created on first use and reused afterwards, so its state
        /// carries over between calls; startWithFindDialog is passed on to its Show.
        /// </summary>
        internal void FindReplace(bool startWithFindDialog)
        {
            if (_findReplaceSupport == null)
            {
                _findReplaceSupport = new FindReplaceSupport(this);
            }
            _findReplaceSupport.Show(startWithFindDialog);
        }

        /// <summary>
        /// The formatting helper is likewise created once and kept for later calls.
        /// </summary>
        internal void FormatSelection()
        {
            if (_formattingSupport == null)
            {
                _formattingSupport = new FormattingSupport(this);
            }
            _formattingSupport.Show();
        }

        #endregion

        #region " // // Tables // // "

        /// <summary>
        /// Returns without changes when there is no selection or the table helper cannot execute
        /// the action. The transaction is committed only when Execute reports success. A false
        /// result or any exception rolls it back, and the exception is not rethrown. The finally
        /// block turns table-selection restoring back on whatever happens.
        /// </summary>
        internal void ProcessTable(TableAction action)
        {
            C1TextRange textRange = this.GetSelectionRanges();
            if (textRange == null || textRange.Count == 0)
            {
                return;
            }
            XHTMLTableHelper table = new XHTMLTableHelper(textRange);

            if (!table.CanExecute(action))
            {
                return;
            }

            _selection.UseRestoreTableSelection = false; // always return back after!

            try
            {
                BeginTransaction(StringResources.sTransactionChangeItem);
                try
                {
                    XmlNode selectionNode = null;
                    // On success, Execute may hand back a node that the caret or selection should
                    // move to after the change.
                    if (table.Execute(action, out selectionNode))
                    {
                        CommitTransaction();

                        // Example: InsertBelow with one selected cell reselects that original
                        // range. Merge with a returned node selects the table cell. Any other
                        // action that returns a node puts a collapsed caret at that node.
                        // ReloadSelection runs after each of these choices.
                        if ((action == TableAction.InsertAbove ||
                            action == TableAction.InsertBelow ||
                            action == TableAction.InsertBefore ||
                            action == TableAction.InsertAfter) &&
                            textRange.Count == 1) // a single cell range
                        {
                            textRange.Select();
                        }
                        else if (action == TableAction.Merge && selectionNode != null)
                        {
                            _selection.SelectTableCell();
                        }
                        else if (selectionNode != null)
                        {
                            Range selectionRange = new Range(this);
                            selectionRange.MoveToNode(selectionNode);
                            selectionRange.Collapse(true);
                            selectionRange.Select();
                        }

                        ReloadSelection();
                    }
                    else
                    {
                        RollbackTransaction();
                    }
                }
                catch
                {
                    RollbackTransaction();
                }
            }
            finally
            {
                _selection.UseRestoreTableSelection = true;
            }
        }

        /// <summary>
        /// The table selection is stored before the alignment change and restored in finally, so it
        /// comes back even when ProcessTableImp throws.
        /// </summary>
        internal void ProcessTable(HorizontalAlignment hAlignment, VerticalAlignment vAlignment)
        {
            this._selection.StoreTableSelection();

            try
            {
                ProcessTableImp(hAlignment, vAlignment);
            }
            finally
            {
                this._selection.RestoreTableSelection();
            }
        }

        #endregion

        #region " // // Misc actions // / "

        /// <summary>
        /// Clears both the Design and the Source undo histories, so neither mode can undo past this
        /// point.
        /// </summary>
        internal void ClearHistory()
        {
            this._historyDesign.Clear();
            this._historySource.Clear();
        }

        /// <summary>
        /// Source mode uses the source editor's own page setup. The other modes run the MSHTML
        /// page-setup command on the document that GetDomDocument picks.
        /// </summary>
        internal void PageSetup()
        {
            if (Mode == EditorMode.Source)
            {
                this.Source.PageSetup();
            }
            else
            {
                PageSetupWeb();
            }
        }

        internal void PageSetupWeb()
        {
            Common.ExecuteCommand(
                        (HTML.IHTMLDocument2)this.GetDomDocument(),
                        HTML.MSHTML_COMMAND_IDS.IDM_PAGESETUP,
                        null,
                        true);
        }

        /// <summary>
        /// Gets the DOM document currently associated with the browser.
        /// </summary>
        internal object GetDomDocument()
        {
            // Design mode and any unlisted mode use _browser, Preview uses _browserPreview, and
            // Source mode with word wrap uses the source browser directly. Source mode without
            // word wrap copies the source document into the print browser on every call and clears
            // the body's noWrap, so printing from that copy wraps lines while the source view
            // itself is left alone.
            C1WebBrowserBase browser = null;
            if (Mode == EditorMode.Design)
            {
                browser = _browser;
            }
            else if (Mode == EditorMode.Source)
            {
                if (WordWrap)
                {
                    browser = _browserSource.WebBrowser;
                }
                else // clone the underlying document into the print browser
                {
                    browser = this.GetPrintBrowser();
                    // The body's parentElement is the html element, so its outerHTML carries the
                    // head and the body into the print browser.
                    browser.LoadFromString(_browserSource.WebBrowser.Document.body.parentElement.outerHTML, null);
                    (browser.Document.body as HTML.IHTMLBodyElement).noWrap = false; // Ensuring a wrapped document
                }
            }
            else if (Mode == EditorMode.Preview)
            {
                browser = _browserPreview;
            }
            else
            {
                browser = _browser;
            }

            return browser.Document;
        }

        #endregion

        #endregion

        #region " // // // Internal & private fuctions plus WridForm-handlers // // // "

        /// <summary>
        /// Builds a key-down message for the Tab key aimed at this control's handle and runs it
        /// through PreProcessMessage, so it goes through the same preprocessing a typed Tab would.
        /// </summary>
        internal void SendTab(bool withShift)
        {
            IntPtr param = withShift ? new IntPtr(16) : IntPtr.Zero;
            Message msg =
                Message.Create(Handle, 256 /* key down */, (IntPtr)9 /* tab key */, param);
            this.PreProcessMessage(ref msg);
        }

        /// <summary>
        /// Gets or sets a value indicating whether focus will be set
        /// to a control after the document is loaded.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1.Win.Localization.C1Category(typeof(Strings), "Behavior")]
        [C1.Win.Localization.C1Description(typeof(Strings), "NormeRel.SetFocusAfterLoading", "Gets or sets a value indicating whether focus will be set to a control after the document is loaded.")]
        public bool SetFocusAfterLoading
        {
            get
            {
                return this._setFocusAfterLoading;
            }
            // The setter writes the value to all three browsers, so each of them must already
            // exist when the property is assigned.
            set
            {
                this._setFocusAfterLoading = value;
                this._browser.SetFocusAfterLoading = this._setFocusAfterLoading;
                this._browserSource.SetFocusAfterLoading = this._setFocusAfterLoading;
                this._browserPreview.SetFocusAfterLoading = this._setFocusAfterLoading;
            }
        }

        /// <summary>
        /// Replaces a single-text-range selection with charCount copies of the first character of
        /// Common.NBSP through pasteHTML. Example: charCount 4 pastes four of those characters. A
        /// control selection, an empty collection or several ranges paste nothing. Any exception,
        /// such as a negative charCount rejected by the string constructor, is swallowed.
        /// </summary>
        internal void InsertTab(C1WebBrowserBase browser, int charCount)
        {
            try
            {
                object selection = browser.Document == null ? null : browser.Document.selection;
                if (selection != null)
                {
                    HTML.IHTMLSelectionObject2 selectionObject = selection as HTML.IHTMLSelectionObject2;
                    if (selectionObject != null)
                    {
                        object collection = selectionObject.createRangeCollection();
                        if (collection != null)
                        {
                            HTML.IHTMLTxtRangeCollection textCollection = collection as HTML.IHTMLTxtRangeCollection;
                            if (textCollection != null && textCollection.length == 1) // else a control selection, or an empty selection
                            {
                                foreach (HTML.IHTMLTxtRange range in textCollection)
                                {
                                    range.pasteHTML(new string(Common.NBSP[0], charCount));
                                    Common.ReleaseComObject(range);
                                    break;
                                }
                            }
                            Common.ReleaseComObject(collection);
                        }
                    }
                    Common.ReleaseComObject(selection);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Trims the document to the maximum length without opening a transaction of its own.
        /// </summary>
        internal void RestrictMaxLength()
        {
            RestrictMaxLengthImpl(false);
        }

        /// <summary>
        /// Positions a new range with Move(start, length) and makes it the browser selection.
        /// </summary>
        internal void SelectWeb(int start, int length)
        {
            C1TextRange range = this.CreateRange();
            range.Move(start, length);
            range.Select();
        }

        /// <summary>
        /// Scrolls the selection's text range or control range into view. Both that range and the
        /// passed selection object are released here, so the caller must not use the selection
        /// afterwards.
        /// </summary>
        internal void ScrollIntoView(HTML.IHTMLSelectionObject selection)
        {
            if (selection != null)
            {
                object range = selection.CreateRange();
                if (range is HTML.IHTMLTxtRange)
                {
                    (range as HTML.IHTMLTxtRange).scrollIntoView(true);
                }
                else if (range is HTML.IHTMLControlRange)
                {
                    (range as HTML.IHTMLControlRange).ScrollIntoView(true);
                }
                if (range != null)
                {
                    Common.ReleaseComObject(range);
                }
                Common.ReleaseComObject(selection);
            }
        }

        /// <summary>
        /// Runs the MSHTML select-all command in whichever browser GetCurrentBrowser returns, and
        /// does nothing when there is no browser or no document.
        /// </summary>
        internal void SelectAllWeb()
        {
            C1WebBrowserBase browser = this.GetCurrentBrowser();
            if (browser != null && browser.Document != null)
            {
                Common.ExecuteCommand(
                        browser.Document,
                        HTML.MSHTML_COMMAND_IDS.IDM_SELECTALL,
                        null,
                        true);
            }
        }

        /// <summary>
        /// Runs the document's own print command on the document that GetDomDocument picks, so in
        /// Source mode without word wrap it prints the wrapped copy held in the print browser.
        /// </summary>
        internal void PrintWeb()
        {
            ((HTML.IHTMLDocument2)this.GetDomDocument()).execCommand("print", false, null);
        }

        /// <summary>
        /// Prints through the MSHTML print command and passes the print template file name and the
        /// selectPrinter flag on to Common.ExecuteCommand.
        /// </summary>
        internal void PrintWeb(bool selectPrinter, string printTemplateFileName)
        {
            Common.ExecuteCommand(
                        (HTML.IHTMLDocument2)this.GetDomDocument(),
                        HTML.MSHTML_COMMAND_IDS.IDM_PRINT,
                        printTemplateFileName,
                        selectPrinter);
        }

        /// <summary>
        /// Opens MSHTML print preview on the same document, using the given print template file
        /// name.
        /// </summary>
        internal void PrintPreviewWeb(string printTemplateFileName)
        {
            Common.ExecuteCommand(
                        (HTML.IHTMLDocument2)this.GetDomDocument(),
                        HTML.MSHTML_COMMAND_IDS.IDM_PRINTPREVIEW,
                        printTemplateFileName,
                        true);
        }

        #endregion

        #region " // // // Internal & private fuctions plus WridForm-handlers // // // "

        /// <summary>
        /// Runs only in Design mode with a positive maximum length. _lockMaxLengthRestriction
        /// blocks re-entry while truncation runs, because the truncation itself edits the document.
        /// The flag is reset in finally, so a failure does not leave it set.
        /// </summary>
        private void RestrictMaxLengthWhenDocumentChanged()
        {
            if (this._maxLength > 0 && !_lockMaxLengthRestriction && Mode == EditorMode.Design)
            {
                _lockMaxLengthRestriction = true;
                try
                {
                    RestrictMaxLengthImpl(true);
                }
                finally
                {
                    _lockMaxLengthRestriction = false;
                }
            }
        }

        /// <summary>
        /// Skipped at design time, when the maximum length is zero or less, or when Text already
        /// fits. Otherwise a range over the body has its start moved forward _maxLength characters
        /// and everything from there on is cleared. Example: with _maxLength 10 and 15 characters
        /// of text, the last 5 characters are removed.
        /// </summary>
        private void RestrictMaxLengthImpl(bool withTransaction)
        {
            if (!DesignMode && _maxLength > 0 && Text.Length > _maxLength) // Begin restricting
            {
                Range range = new Range(this);
                range.MoveToNode(Win.Xhtml.XmlNodeHelper.GetBodyElement(this.Document));
                range.StartPosition.NormalizeToRight(true);

                // Search for a cutting position
                range.StartPosition.Move(MoveUnit.Character, _maxLength);

                // Search for a table
                XmlNode table = Win.Xhtml.XmlNodeHelper.GetParentWithName(
                    range.StartPosition.Node,
                    new List<string>(new string[] { "table" }));
                if (table != null)
                {
                    // When the cut point falls inside a table, a pointer is built at the table's
                    // place in its parent and moved by one character step. That pointer becomes
                    // the new start, so the whole table is removed instead of being cut between
                    // cells.
                    C1TextPointer textPointer = new C1TextPointer(this, table.ParentNode, 0, table.PreviousSibling == null ? table.ParentNode : table.PreviousSibling, table);
                    textPointer.Move(MoveUnit.Character, false);
                    range.StartPosition.MoveTo(textPointer);
                }

                // Restrict the rest
                if (withTransaction)
                {
                    // With a transaction, a failed removal is rolled back and the exception is not
                    // rethrown. Without one, exceptions reach the caller.
                    BeginTransaction(Internal.Const.MSHTMLSpecialActions.Action);
                    try
                    {
                        range.Text = "";
                        CommitTransaction();
                    }
                    catch
                    {
                        RollbackTransaction();
                    }
                }
                else
                {
                    range.Text = "";
                }
            }
        }

        /// <summary>
        /// Acts only when the document has a title that equals DefaultTitle once a trailing " 1" is
        /// dropped. Example: if DefaultTitle were X, titles "X" and "X 1" both match and "X 2" does
        /// not. The match is replaced with NextDocumentTitle. The document is then marked clean and
        /// History is cleared, so the rename is neither undoable nor counted as a change.
        /// </summary>
        private void SetDocumentTitle()
        {
            XmlElement xmlTitleElement = Win.Xhtml.XmlNodeHelper.GetElementByName(Document, "title");
            if (xmlTitleElement == null)
            {
                return;
            }

            string title = xmlTitleElement.InnerText ?? string.Empty;
            if (title.EndsWith(" 1"))
            {
                title = title.Substring(0, title.Length - 2);
            }
            if (!string.Equals(title, DefaultTitle)) // reality check!
            {
                return;
            }
            BeginTransaction(StringResources.sTransactionDefaultName);
            try
            {
                xmlTitleElement.InnerText = NextDocumentTitle;

                CommitTransaction();

                SetDirty(false);
                this.History.Clear();
            }
            catch
            {
                RollbackTransaction();
            }
        }

        /// <summary>
        /// Disposes any previous error markup. A new one is created only when the source browser
        /// has a loaded document, so the markup always follows the source browser's current
        /// document.
        /// </summary>
        private void InitValidateErrorMarkup()
        {
            if (_validateErrorMarkup != null)
            {
                _validateErrorMarkup.Dispose();
            }
            if (_browserSource != null && _browserSource.WebBrowser != null && _browserSource.WebBrowser.Document != null)
            {
                _validateErrorMarkup = new ValidateErrorMarkup(_browserSource.WebBrowser);
            }
        }

        /// <summary>
        /// An empty value clears the browser CSS. With no DocPath the browser's current CSS is left
        /// unchanged. isFileName chooses between an import of a stylesheet file and an inline CSS
        /// string. Custom tags then convert the result to HTML before it is assigned, and
        /// FixHtmlStyle runs only when asked.
        /// </summary>
        private void SetCSSForBrowser(C1WebBrowserBase browser, string value, bool fixHtmlStyle, bool isFileName)
        {
            if (string.IsNullOrEmpty(value))
            {
                browser.CSS = ""; // Must be an empty sting instead of null not to load user forbidden stylesheets by the navigator components
                return;
            }

            if (string.IsNullOrEmpty(this.DocPath))
            {
                return;
            }

            string sheetCssString = isFileName ? this._xmlValidator.CustomTags.GetImportCSSString(value) : this._xmlValidator.CustomTags.GetCSSString(value);
            browser.CSS = this._xmlValidator.CustomTags.ConvertStyleSheet(
                sheetCssString,
                ConvertMode.ToHTML);

            if (fixHtmlStyle)
            {
                FixHtmlStyle(browser);
            }
        }

        /// <summary>
        /// Finds the html rule of the runtime stylesheet and reads its left margin. When that
        /// number is below 5, both side margins are set to 5pt; any failure is ignored.
        /// </summary>
        private void FixHtmlStyle(C1WebBrowserBase browser)
        {
            try
            {
                HTML.IHTMLStyleSheet runtimeStyleSheet = GetRuntimeStyleSheet(browser);
                if (runtimeStyleSheet != null)
                {
                    // We consider at least the page margin values to be always 5pt !!!:
                    HTML.IHTMLRuleStyle htmlStyle =  GetHtmlStyle(runtimeStyleSheet);
                    if (htmlStyle != null)
                    {
                        string marginLeft = htmlStyle.marginLeft != null ? htmlStyle.marginLeft.ToString() : string.Empty;
                        if (!string.IsNullOrEmpty(marginLeft))
                        {
                            // A percent value drops one trailing character and other values drop
                            // two, as with pt or px. Example: "3.5pt" becomes 3.5, which is below
                            // 5, so the margins are raised. "10%" becomes 10 and stays as it is. A
                            // value too short for its suffix throws and is swallowed by the catch.
                            int startindex = marginLeft.EndsWith("%") ? 1 : 2;
                            string value = marginLeft.Substring(0, marginLeft.Length - startindex) ?? string.Empty;
                            if (!string.IsNullOrEmpty(value))
                            {
                                string decimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                                string alternateSeparator = decimalSeparator == "." ? "," : ".";
                                // The other decimal separator is replaced with the current
                                // culture's one so TryParse accepts both "3.5" and "3,5".
                                value = value.Replace(alternateSeparator, decimalSeparator);

                                double parsedVal;
                                if (double.TryParse(value, out parsedVal) && parsedVal < 5.0)
                                {
                                    htmlStyle.marginLeft = "5pt";
                                    htmlStyle.marginRight = "5pt";
                                }
                            }
                        }

                        Common.ReleaseComObject(htmlStyle);
                    }
                    Common.ReleaseComObject(runtimeStyleSheet);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the first stylesheet whose id equals the runtime style id, and the caller then
        /// owns it and must release it. Sheets that do not match are released during the scan, and
        /// null means none matched.
        /// </summary>
        private HTML.IHTMLStyleSheet GetRuntimeStyleSheet(HTML.IHTMLStyleSheetsCollection styleSheets)
        {
            foreach (HTML.IHTMLStyleSheet styleSheet in styleSheets)
            {
                if (styleSheet.id == Win.Xhtml.Const.IDs.RuntimeStyleID)
                {
                    return styleSheet;
                }
                Common.ReleaseComObject(styleSheet);
            }
            return null;
        }

        /// <summary>
        /// Returns null when the document's styleSheets cannot be read as a collection. The
        /// collection is released after the search, while the returned sheet stays alive for the
        /// caller.
        /// </summary>
        private HTML.IHTMLStyleSheet GetRuntimeStyleSheet(C1WebBrowserBase browser)
        {
            HTML.IHTMLStyleSheetsCollection styleSheets = browser.Document.styleSheets as HTML.IHTMLStyleSheetsCollection;
            if (styleSheets == null)
            {
                return null;
            }

            HTML.IHTMLStyleSheet result = GetRuntimeStyleSheet(styleSheets);
            Common.ReleaseComObject(styleSheets);
            return result;
        }

        /// <summary>
        /// Returns the style of the first rule whose selector is "html", compared without regard to
        /// case, or null when there is none. Each rule and the rules collection are released, while
        /// the returned style is left for the caller to release.
        /// </summary>
        private HTML.IHTMLRuleStyle GetHtmlStyle(HTML.IHTMLStyleSheet styleSheet)
        {
            HTML.IHTMLRuleStyle result = null;

            HTML.IHTMLStyleSheetRulesCollection styleRules = styleSheet.rules;
            if (styleRules != null)
            {
                for (int i = 0; i < styleRules.length; i++)
                {
                    HTML.IHTMLStyleSheetRule styleRule = styleRules.item(i) as HTML.IHTMLStyleSheetRule;
                    if (styleRule != null)
                    {
                        if (string.Equals(styleRule.selectorText, "html", StringComparison.OrdinalIgnoreCase))
                        {
                            result = styleRule.style;
                            Common.ReleaseComObject(styleRule);
                            break;
                        }
                        Common.ReleaseComObject(styleRule);
                    }
                }
                Common.ReleaseComObject(styleRules);
            }

            return result;
        }

        /// <summary>
        /// For Preview and Design, a stylesheet file field takes precedence over an inline value
        /// and is marked as a file name only when it is set. Neither call asks FixHtmlStyle to run,
        /// and the source browser is not touched.
        /// </summary>
        private void RefreshCSS()
        {
            SetCSSForBrowser(_browserPreview, this._previewCSS ?? this._previewCSSValue, false, this._previewCSS != null);
            SetCSSForBrowser(_browser, this._designCSS ?? this._designCSSValue, false, this._designCSS != null);
        }

        /// <summary>
        /// The first child of body that is not insignificant whitespace is examined. When that node
        /// is a table, the caret is placed at the start of the text of the table's first cell, as
        /// found by the table fixer helper.
        /// </summary>
        private void CorrectCursor()
        {
            XmlNode body = Win.Xhtml.XmlNodeHelper.GetBodyElement(this._editorXmlDocument.Document);
            if (body != null)
            {
                // Search for table to set the cursor to the first table cell if it is the single element in body
                XmlNode firstNode = body.FirstChild;
                while (_xmlValidator != null && _xmlValidator.IsUnsignificantWhiteSpace(firstNode)) { firstNode = firstNode.NextSibling; }
                if (firstNode != null)
                {
                    if (firstNode.Name == "table")
                    {
                        Win.Xhtml.XmlValidator.TableRequiredTagsFixer helper = new Win.Xhtml.XmlValidator.TableRequiredTagsFixer(this._editorXmlDocument.Document);
                        XmlNode firstCell = helper.GetFirstCell(firstNode);
                        if (firstCell != null)
                        {
                            Range range = new Range(this);
                            range.MoveToNodeText(firstCell);
                            range.Collapse(true);
                            range.Select(); // to set cursor into the first table cell
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Succeeds only for a single text-range selection. A markup pointer is moved to the
        /// range's end, and the element containing that pointer is checked. When it is a table cell
        /// with no inner text, the cell is handed out unreleased for the caller to own, and the
        /// result is true. Otherwise the element is released and the result is false.
        /// </summary>
        private bool IsSelectionEndingWithEmptyCell(out HTML.IHTMLElement cell)
        {
            cell = null;

            bool result = false;

            HTML.IHTMLSelectionObject2 selectionObject = null;
            if (_browser != null && _browser.Document != null)
            {
                selectionObject = _browser.Document.selection as HTML.IHTMLSelectionObject2;
            }
            if (selectionObject != null)
            {
                object collection = selectionObject.createRangeCollection();
                if (collection != null)
                {
                    HTML.IHTMLTxtRangeCollection textCollection = collection as HTML.IHTMLTxtRangeCollection;
                    if (textCollection != null && textCollection.length == 1)
                    {
                        foreach (HTML.IHTMLTxtRange range in textCollection)
                        {
                            HTML.IMarkupServices markupServices = _browser.Document as HTML.IMarkupServices;
                            HTML.IMarkupPointer pointer;
                            markupServices.CreateMarkupPointer(out pointer);
                            markupServices.MovePointersToRange(range, null, pointer);
                            HTML.IHTMLElement element;
                            pointer.CurrentScope(out element);
                            if (element is HTML.IHTMLTableCell && string.IsNullOrEmpty(element.innerText))
                            {
                                cell = element;
                                result = true;
                            }
                            else
                            {
                                Common.ReleaseComObject(element);
                            }
                            Common.ReleaseComObject(range);
                            break;
                        }
                    }
                    Common.ReleaseComObject(collection);
                }
            }

            return result;
        }

        #endregion
    }
}
