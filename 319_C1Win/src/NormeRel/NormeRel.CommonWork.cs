/*
 * Implements the editor control's shared operations: creating, opening and saving documents,
 * reading and setting the design-mode selection, answering schema questions about element names,
 * editing items and tables, printing, and applying CSS to the browsers. Selection reads build a
 * cached range set (designModeRange, designModeRanges) from the MSHTML selection, and SelectRange
 * clears that cache so the next read rebuilds it. Schema lists are cached in m_ParagraphElements
 * and m_ElementsMixedContent until LoadCustomization resets them. Document edits run between
 * BeginTransaction and either CommitTransaction or RollbackTransaction. MSHTML COM objects
 * obtained here are released with ReleaseComObject once used.
 */
namespace C1.Win.NormeRel {
    public partial class NormeRel : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize, System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Loads the HTML from GetNewDocumentHTML only when PromptUserToSaveChanges returns true;
        /// otherwise focus returns to the control and the result is false. Any exception is
        /// swallowed and also yields false.
        /// </summary>
        internal bool NewDocument() {
            bool retVal = false;
            try {
                if (this.PromptUserToSaveChanges()) {
                    retVal = this.LoadXml(this.GetNewDocumentHTML(), null);
                } else {
                    this.Focus();
                }
            } catch {
            }
            return retVal;
        }

        /// <summary>
        /// After the save prompt passes, asks for a file name; an empty name loads nothing and
        /// returns false. The document format is inferred from the file name by GetDocumentFormat,
        /// and exceptions are swallowed, giving false.
        /// </summary>
        internal bool OpenDocument() {
            bool retVal = false;
            try {
                if (this.PromptUserToSaveChanges()) {
                    string fileName = this.GetFileNameToOpenDocument();
                    if (!string.IsNullOrEmpty(fileName)) {
                        retVal = this.LoadDocument(fileName, true, Internal.Common.GetDocumentFormat(fileName));
                    }
                } else {
                    this.Focus();
                }
            } catch {
            }
            return retVal;
        }

        /// <summary>
        /// A null or empty argument makes this ask for a file name; if that is still empty, nothing
        /// is saved and false is returned. Exceptions from the format-specific overload are
        /// swallowed and reported as false.
        /// </summary>
        internal bool SaveDocument(string fileName) {
            bool retVal = false;
            if (string.IsNullOrEmpty(fileName)) {
                fileName = this.GetFileNameToSaveDocument();
            }
            if (!string.IsNullOrEmpty(fileName)) {
                try {
                    retVal = this.SaveDocument(fileName, Internal.Common.GetDocumentFormat(fileName));
                } catch {
                }
            }
            return retVal;
        }

        /// <summary>
        /// Always writes XHTML whatever the file extension, reusing the byte-order-mark choice of
        /// the last save. The encoding returned through enc is discarded, and m_strDocPath changes
        /// only when the save succeeds.
        /// </summary>
        internal bool SaveAs(string fileName) {
            System.Text.Encoding enc;
            bool ret = this.m_EditSupport.Save(fileName, this.m_bLastSaveWithBOM, out enc, Internal.DocumentFormat.XHTML);
            if (ret) this.m_strDocPath = fileName;
            return ret;
        }

        internal int GetSelectionStart() {
            return Range.GetSelectionStart(this.browser.Document);
        }

        internal void SetSelectionStart(int value) {
            Range.SetSelectionStart(this.browser.Document, value);
        }

        internal System.Windows.Forms.Control GetBrowserControl() {
            return this.browser;
        }

        /// <summary>
        /// The length is the text length of the range returned by GetSelectionRange.
        /// </summary>
        internal int GetSelectionLength() {
            return this.GetSelectionRange().Text.Length;
        }

        internal void SetSelectionLength(int value) {
            Range.SetSelectionLength(this.browser.Document, value);
        }

        internal string GetValue() {
            return this.m_BrowserDesignSync.GetValue(true, false);
        }

        /// <summary>
        /// Returns null unless the editor is in Design mode and both the synchronized XML document
        /// and the browser's HTML document exist. The selection is read from MSHTML only when
        /// designModeRange is null; later calls reuse that cache until SelectRange clears it.
        /// </summary>
        internal Range GetSelectionRange() {
            Range retVal = null;
            if (this.m_EditSupport.Mode == EditorMode.Design && this.m_BrowserDesignSync != null && this.m_BrowserDesignSync.Document != null && this.browser != null && this.browser.Document != null) {
                if (this.designModeRange == null) {
                    Internal.HTML.IHTMLDocument2 doc = this.browser.Document;
                    this.designModeRange = Range.GetSelectionRangeFromHtmlDocument(this, doc, this.m_BrowserDesignSync.Document);
                }
                // Builds a new Range on new C1TextPointer objects, so Normalize and any later
                // moves by the caller act on the returned range and not on the cached
                // designModeRange.
                retVal = new Range(this, new C1TextPointer(this, this.designModeRange.StartPosition), new C1TextPointer(this, this.designModeRange.EndPosition));
                retVal.Normalize();
            }
            return retVal;
        }

        internal C1TextRange GetSelectionRanges() {
            return this.GetSelectionRanges(false);
        }

        /// <summary>
        /// byDisplayPointer takes effect only on the call that fills the designModeRanges cache;
        /// while the cache is set, the argument has no effect. Callers get a Clone, so changing it
        /// leaves the cache untouched.
        /// </summary>
        internal C1TextRange GetSelectionRanges(bool byDisplayPointer) {
            C1TextRange retVal = null;
            if (this.m_EditSupport.Mode == EditorMode.Design && this.m_BrowserDesignSync != null && this.m_BrowserDesignSync.Document != null && this.browser != null && this.browser.Document != null) {
                if (this.designModeRanges == null) {
                    Internal.HTML.IHTMLDocument2 doc = this.browser.Document;
                    this.designModeRanges = C1TextRange.GetSelectionRangesFromHtmlDocument(this, doc, this.m_BrowserDesignSync.Document, byDisplayPointer);
                }
                retVal = this.designModeRanges.Clone();
            }
            return retVal;
        }

        /// <summary>
        /// Does nothing outside Design mode, even for a null range. In Design mode a null range
        /// throws ArgumentNullException and an unpositioned one throws ArgumentException.
        /// </summary>
        internal void SelectRange(Range range) {
            if (this.m_EditSupport.Mode == EditorMode.Design) {
                if (range == null) {
                    throw new System.ArgumentNullException("range");
                }
                if (!range.IsPositioned) {
                    throw new System.ArgumentException();
                }
                if (range.IsPositioned) {
                    // Both selection caches are cleared, so the next GetSelectionRange or
                    // GetSelectionRanges call reads the new selection back from the browser.
                    this.designModeRange = null;
                    this.designModeRanges = null;
                    System.Xml.XmlElement rightStartElement = range.StartPosition.RightNode as System.Xml.XmlElement;
                    // When the range is non-empty and covers exactly one element (the node right
                    // of the start is the node left of the end), the element itself is selected in
                    // MSHTML instead of a text span.
                    if (range.StartPosition != range.EndPosition && range.StartPosition.RightNode == range.EndPosition.LeftNode && rightStartElement != null) {
                        Internal.HTML.IHTMLDocument3 doc3 = this.browser.Document as Internal.HTML.IHTMLDocument3;
                        Internal.HTML.IHTMLDocument2 doc2 = doc3 as Internal.HTML.IHTMLDocument2;
                        Internal.HTML.IHTMLElement htmlElement = null;
                        string name = rightStartElement.Name;
                        // html, head, body and the standard head elements are mapped to the HTML
                        // body; any other element is located in the browser DOM by the value of
                        // its ID attribute.
                        if (name == "html" || name == "head" || name == "body" || Internal.Common.StandardHeadXHTMLElements.Contains(name)) {
                            htmlElement = doc2.body;
                        } else {
                            string id = rightStartElement.GetAttribute(C1.Win.Xhtml.Const.IDs.ID);
                            htmlElement = doc3.getElementById(id);
                        }
                        if (htmlElement != null) {
                            Internal.Common.SelectHtmlElement(htmlElement);
                        }
                        // The element is released and the variable nulled whether or not it was
                        // found.
                        Internal.Common.ReleaseComObject(htmlElement); htmlElement = null;
                        doc3 = null;
                    } else {
                        // For any other range, both XML positions are converted to MSHTML markup
                        // pointers and the selection is set from them.
                        Internal.HTML.IHTMLDocument2 doc2 = this.browser.Document;
                        Internal.HTML.IMarkupPointer startPointer = C1TextPointer.GetHtmlMarkupPointer(range.StartPosition, (Internal.HTML.IHTMLDocument3)doc2);
                        Internal.HTML.IMarkupPointer endPointer = C1TextPointer.GetHtmlMarkupPointer(range.EndPosition, (Internal.HTML.IHTMLDocument3)doc2);
                        bool isEqyalPointers;
                        startPointer.IsEqualTo(endPointer, out isEqyalPointers);
                        // A collapsed range selects the single pointer, places the caret there,
                        // and raises OnHTMLSelectionChanged directly with a SelectionChange event.
                        if (isEqyalPointers) {
                            Internal.Common.SelectHtmlRange(startPointer, startPointer, doc2);
                            Internal.Common.SelectPointer(startPointer, doc2);
                            this.OnHTMLSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
                        } else {
                            Internal.Common.SelectHtmlRange(startPointer, endPointer, doc2);
                        }
                        // Both markup pointers are released after the selection is applied.
                        Internal.Common.ReleaseComObject(startPointer); startPointer = null;
                        Internal.Common.ReleaseComObject(endPointer); endPointer = null;
                        doc2 = null;
                    }
                }
            }
        }

        internal bool HasOpenTransaction() {
            return this.m_Synchronizer.HasOpenTransaction();
        }

        /// <summary>
        /// BinarySearch gives a non-negative index only when the name is found, so
        /// BlockXHTMLElements has to stay sorted for this test to work.
        /// </summary>
        internal bool IsBlockElement(string name) {
            return this.BlockXHTMLElements.BinarySearch(name) >= 0;
        }

        /// <summary>
        /// A name unknown to the schema has no schema element and yields false; the same holds for
        /// the three checks below.
        /// </summary>
        internal bool IsBlockContainerElement(string name) {
            var element = this.XMLValidator.GetSchemaElement(name);
            return element != null && element.IsBlockContainerElement();
        }

        internal bool ElementCanContainText(string name) {
            var element = this.XMLValidator.GetSchemaElement(name);
            return element != null && element.CanContainText();
        }

        internal bool ElementCanContainTag(string name, string tagName) {
            var element = this.XMLValidator.GetSchemaElement(name);
            return element != null && element.CanContainTag(tagName);
        }

        /// <summary>
        /// Tests the same schema flag bit (4) that GetParagraphElements passes to
        /// GetSchemaElements.
        /// </summary>
        internal bool IsParagraphElement(string name) {
            var element = this.XMLValidator.GetSchemaElement(name);
            return element != null && (element.Flags & 4UL) != 0UL;
        }

        /// <summary>
        /// The list is built once from the schema elements carrying flag 4 and then cached. Each
        /// call returns a fresh copy with "hr" removed, so the cache keeps "hr" and callers may
        /// change the copy freely.
        /// </summary>
        internal System.Collections.Generic.List<string> GetParagraphElements() {
            if (this.m_ParagraphElements == null) {
                this.m_ParagraphElements = new System.Collections.Generic.List<string>();
                foreach (C1.Win.Xhtml.XHTMLSchema.Element item in this.XMLValidator.GetSchemaElements(4UL)) {
                    this.m_ParagraphElements.Add(item.Name);
                }
            }
            System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>(this.m_ParagraphElements);
            result.Remove("hr");
            return result;
        }

        /// <summary>
        /// Combines the schema elements carrying flag 16384 with the fixed names li, dd, td, th,
        /// ins and del. The result is cached, and callers receive a copy.
        /// </summary>
        internal System.Collections.Generic.List<string> GetElementsWithMixedContent() {
            if (this.m_ElementsMixedContent == null) {
                this.m_ElementsMixedContent = new System.Collections.Generic.List<string>();
                foreach (C1.Win.Xhtml.XHTMLSchema.Element item in this.XMLValidator.GetSchemaElements(16384UL)) {
                    this.m_ElementsMixedContent.Add(item.Name);
                }
                this.m_ElementsMixedContent.AddRange(new string[] { "li", "dd", "td", "th", "ins", "del" });
            }
            return new System.Collections.Generic.List<string>(this.m_ElementsMixedContent);
        }

        internal bool IsInlineElement(string name) {
            return this.xhtmlValidator.IsInlineElement(name);
        }

        /// <summary>
        /// Picks the browser that matches the current Mode, with Source mode using the source
        /// editor's browser. The data is accepted when GetHTMLDataObject can build an HTML data
        /// object from it, in TextOnly mode for text-only browsers; the isFile output is ignored.
        /// </summary>
        internal bool CanAcceptDrop(System.Windows.Forms.IDataObject data) {
            C1.Win.NormeRel.Internal.C1WebBrowserBase web;
            if (this.Mode == EditorMode.Design)
                web = this.browser;
            else if (this.Mode == EditorMode.Preview)
                web = this.previewBrowser;
            else
                web = this.m_srcEditor.WebBrowser;
            bool isFile = false;
            if (web != null) {
                return C1.Win.NormeRel.Internal.Common.GetHTMLDataObject(data, this, web.IsTextOnlyBrowser ? Internal.HTMLDataObjectMode.TextOnly : Internal.HTMLDataObjectMode.Full, out isFile) != null;
            }
            return false;
        }

        /// <summary>
        /// Both cached element lists are dropped before the validator loads the new customization,
        /// so the next GetParagraphElements or GetElementsWithMixedContent call rebuilds them from
        /// the changed schema.
        /// </summary>
        internal void LoadCustomization(string value) {
            this.m_ParagraphElements = null;
            this.m_ElementsMixedContent = null;
            this.xhtmlValidator.LoadCustomization(value);
        }

        internal void LoadData(EditorMode mode) {
            // Passes the control's current Mode to the edit support; the mode argument is not
            // read.
            this.m_EditSupport.LoadData(this.Mode);
        }

        /// <summary>
        /// The synchronizer receives the XmlDocument first, then the browser is reloaded from its
        /// OuterXml, and only after that are m_SourceChanged subscribers notified.
        /// </summary>
        internal void SetDocument(System.Xml.XmlDocument value) {
            this.m_BrowserDesignSync.SetDocument(value);
            this.LoadXml(value.OuterXml, null);
            if (this.m_SourceChanged != null) {
                this.m_SourceChanged(this, System.EventArgs.Empty);
            }
        }

        internal void SetDirty(bool value) {
            this.m_bDirty = value;
        }

        internal void SetLoaded() {
            this.m_bLoaded = true;
        }

        internal bool IsLoaded() {
            return this.m_bLoaded;
        }

        internal void FormatSource() {
            this.m_srcEditor.Format();
        }

        /// <summary>
        /// Starts from true (empty). A collection holding exactly one text range is empty when that
        /// range's htmlText is null or empty. A collection with any other count leaves the result
        /// true. A control range, which is not a text range collection, counts as non-empty.
        /// </summary>
        internal bool IsSelectionEmpty(Internal.HTML.IHTMLDocument2 htmlDocument2) {
            bool retVal = true;
            object selection = null;
            object selectionRange = null;
            try {
                selection = htmlDocument2.selection;
                if (selection != null) {
                    Internal.HTML.IHTMLSelectionObject2 htmlSelectionObj = selection as Internal.HTML.IHTMLSelectionObject2;
                    if (htmlSelectionObj != null) {
                        selectionRange = htmlSelectionObj.createRangeCollection();
                        if (selectionRange != null) {
                            Internal.HTML.IHTMLTxtRangeCollection txtRangeCollection = selectionRange as Internal.HTML.IHTMLTxtRangeCollection;
                            if (txtRangeCollection != null && txtRangeCollection.length == 1) {
                                foreach (object item in txtRangeCollection) {
                                    retVal = string.IsNullOrEmpty(((Internal.HTML.IHTMLTxtRange)item).htmlText);
                                    continue;
                                }
                            } else if (txtRangeCollection == null) {
                                if (selectionRange is Internal.HTML.IHTMLControlRange) {
                                    retVal = false;
                                }
                            }
                        }
                    }
                }
            } finally {
                if (selection != null) {
                    Internal.Common.ReleaseComObject(selection);
                }
                if (selectionRange != null) {
                    Internal.Common.ReleaseComObject(selectionRange);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Acts only on bookmarks, hyperlinks, images and objects; other tags are ignored. The
        /// selection is trimmed and reselected. If a tag of that kind is then found for editing,
        /// that node is selected whole and edited; otherwise a new item is created.
        /// </summary>
        internal void ProcessItem(C1.Win.NormeRel.Internal.XHTMLTagIndexes tag) {
            if (tag == Internal.XHTMLTagIndexes.Bookmark || tag == Internal.XHTMLTagIndexes.Hyperlink || tag == Internal.XHTMLTagIndexes.Image || tag == Internal.XHTMLTagIndexes.Object) {
                C1TextRange textRange = this.GetSelectionRanges();
                textRange.Trim();
                textRange.Select();
                System.Xml.XmlNode node = textRange.FindTagForEditing(tag);
                if (node != null) {
                    Range range = new Range(this);
                    range.MoveToNode(node);
                    range.Select();
                    this.EditItem(tag, node);
                } else {
                    this.NewItem(tag);
                }
            }
        }

        /// <summary>
        /// For table, cell, column and row tags the selection is left as it is, so a multi-cell
        /// selection survives; for other tags it is trimmed and reselected first. When no matching
        /// node is found, nothing happens and no message is shown.
        /// </summary>
        internal void EditItem(C1.Win.NormeRel.Internal.XHTMLTagIndexes tag) {
            C1TextRange textRange = this.GetSelectionRanges();
            switch (tag) {
                case Internal.XHTMLTagIndexes.Table:
                case Internal.XHTMLTagIndexes.TableCell:
                case Internal.XHTMLTagIndexes.TableColumn:
                case Internal.XHTMLTagIndexes.TableRow:
                    break;
                default:
                    textRange.Trim();
                    textRange.Select();
                    break;
            }
            System.Xml.XmlNode node = textRange.FindTagForEditing(tag);
            if (node != null) {
                this.EditItem(tag, node);
            }
        }

        /// <summary>
        /// Item events are connected only for the duration of the item's EditItem call and
        /// disconnected afterwards. A null node shows the item-missing message box instead.
        /// </summary>
        internal void EditItem(C1.Win.NormeRel.Internal.XHTMLTagIndexes tag, System.Xml.XmlNode itemNode) {
            if (itemNode != null) {
                UICustomization.XHTMLItemBase ri = this.GetItemByIndex(tag, false);
                object dialog = this.GetDialogByIndex(tag);
                this.ConnectItemEvents(true, ri, tag);
                ri.EditItem(itemNode, dialog);
                this.ConnectItemEvents(false, ri, tag);
            } else {
                this.ShowMessageBox(this.GetItemMissingMessage(tag), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Returns false when GetItemByIndex gives no item for the index; otherwise the result is
        /// whatever the item's NewItem reports for the dialog.
        /// </summary>
        internal bool NewItem(C1.Win.NormeRel.Internal.XHTMLTagIndexes index) {
            UICustomization.XHTMLItemBase item = this.GetItemByIndex(index, true);
            object dialog = this.GetDialogByIndex(index);
            if (item == null) {
                return false;
            }
            return item.NewItem(dialog);
        }

        /// <summary>
        /// The find/replace support is created on first use and reused for later calls, so its
        /// state is kept between them.
        /// </summary>
        internal void FindReplace(bool startWithFindDialog) {
            if (this.m_FindReplaceSupport == null) {
                this.m_FindReplaceSupport = new C1.Win.NormeRel.UICustomization.FindReplaceSupport(this);
            }
            this.m_FindReplaceSupport.Show(startWithFindDialog);
        }

        /// <summary>
        /// Created lazily and kept, like the find/replace support.
        /// </summary>
        internal void FormatSelection() {
            if (this.m_FormattingSupport == null) {
                this.m_FormattingSupport = new C1.Win.NormeRel.UICustomization.FormattingSupport(this);
            }
            this.m_FormattingSupport.Show();
        }

        /// <summary>
        /// Does nothing when there is no selection, the selection has no ranges, or the table
        /// helper reports that the action cannot run. Restoring the stored table selection is
        /// switched off during the operation and switched back on in the finally block.
        /// </summary>
        internal void ProcessTable(Internal.TableAction action) {
            C1TextRange textRange = this.GetSelectionRanges();
            if (textRange == null || textRange.Count == 0) {
                return;
            }
            Internal.XHTMLTableHelper tableHelper = new C1.Win.NormeRel.Internal.XHTMLTableHelper(textRange);
            if (!tableHelper.CanExecute(action)) {
                return;
            }
            this.m_Selection.UseRestoreTableSelection = false;
            try {

                // The whole table edit is one transaction: it is committed only when Execute
                // reports success. A false result or any exception rolls it back, and the
                // exception is swallowed.
                this.BeginTransaction(Internal.StringResources.sTransactionChangeItem);
                try {
                    System.Xml.XmlNode resultNode = null;
                    if (tableHelper.Execute(action, out resultNode)) {
                        this.CommitTransaction();
                        // After an insertion from a single range the original selection is
                        // reselected. A merge that produced a node selects the table cell. Any
                        // other action that returned a node places the caret at that node's start.
                        // ReloadSelection then runs in every committed case.
                        if ((action == Internal.TableAction.InsertAbove || 
                            action == Internal.TableAction.InsertBelow || 
                            action == Internal.TableAction.InsertBefore || 
                            action == Internal.TableAction.InsertAfter) && textRange.Count == 1) {
                            textRange.Select();
                        } else if (action == Internal.TableAction.Merge && resultNode != null) {
                            this.m_Selection.SelectTableCell();
                        } else if (resultNode != null) {
                            Range range = new Range(this);
                            range.MoveToNode(resultNode);
                            range.Collapse(true);
                            range.Select();
                        }
                        this.ReloadSelection();
                    } else {
                        this.RollbackTransaction();
                    }
                } catch {
                    this.RollbackTransaction();
                }
            } finally {
                this.m_Selection.UseRestoreTableSelection = true;
            }
        }

        /// <summary>
        /// The table selection is stored before the alignment is applied and restored afterwards,
        /// even when ProcessTableImp throws.
        /// </summary>
        internal void ProcessTable(UICustomization.HorizontalAlignment hAlignment, UICustomization.VerticalAlignment vAlignment) {
            this.m_Selection.StoreTableSelection();
            try {
                this.ProcessTableImp(hAlignment, vAlignment);
            } finally {
                this.m_Selection.RestoreTableSelection();
            }
        }

        /// <summary>
        /// Both the undo and the redo history are emptied.
        /// </summary>
        internal void ClearHistory() {
            this.m_HistoryUndo.Clear();
            this.m_HistoryRedo.Clear();
        }

        internal void PageSetup() {
            // Source mode uses the source editor's own page setup; every other mode sends the
            // MSHTML page-setup command to the document from GetDomDocument.
            if (this.Mode == EditorMode.Source) {
                this.Source.PageSetup();
            } else {
                this.PageSetupWeb();
            }
        }

        internal void PageSetupWeb() {
            Internal.Common.ExecuteCommand((Internal.HTML.IHTMLDocument2)this.GetDomDocument(), Internal.HTML.MSHTML_COMMAND_IDS.IDM_PAGESETUP, null, true);
        }

        /// <summary>
        /// Chooses the document to print or set up by Mode. Source mode with WordWrap uses the
        /// source browser directly. Without WordWrap, the source HTML is copied into the print
        /// browser and body noWrap is turned off, so the printed copy wraps while the editor does
        /// not. Any mode not listed falls back to the design browser.
        /// </summary>
        internal object GetDomDocument() {
            Internal.C1WebBrowserBase web = null;
            if (this.Mode == EditorMode.Design) {
                web = this.browser;
            } else if (this.Mode == EditorMode.Source) {
                if (this.WordWrap) {
                    web = this.m_srcEditor.WebBrowser;
                } else {
                    web = this.GetPrintBrowser();
                    web.LoadFromString(this.m_srcEditor.WebBrowser.Document.body.parentElement.outerHTML, null);
                    (web.Document.body as Internal.HTML.IHTMLBodyElement).noWrap = false;
                }
            } else if (this.Mode == EditorMode.Preview) {
                web = this.previewBrowser;
            } else {
                web = this.browser;
            }
            return web.Document;
        }

        /// <summary>
        /// Builds a WM_KEYDOWN for this control's handle. The Tab key code goes in the message's
        /// wParam, and the shift value (ShiftKey or zero) goes in lParam. The message is passed
        /// through PreProcessMessage rather than being posted to the window.
        /// </summary>
        internal void SendTab(bool withShift) {
            const int WM_KEYDOWN = 0x0100;
            System.IntPtr wParam = withShift ? (System.IntPtr)(int)System.Windows.Forms.Keys.ShiftKey : System.IntPtr.Zero;
            System.Windows.Forms.Message msg = System.Windows.Forms.Message.Create(this.Handle, WM_KEYDOWN, System.IntPtr.Zero + (int)System.Windows.Forms.Keys.Tab, wParam);
            this.PreProcessMessage(ref msg);
        }

        /// <summary>
        /// Setting the value copies it to the design browser, the source editor and the preview
        /// browser, so all three follow the same focus rule after loading.
        /// </summary>
        [System.ComponentModel.Browsable(true), C1.Win.Localization.C1Category(typeof(Strings), "Behavior"), C1.Win.Localization.C1Description(typeof(Strings), "NormeRel.SetFocusAfterLoading", "Gets or sets a value indicating whether focus will be set to a control after the document is loaded."), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible), System.ComponentModel.DefaultValue(true)]
        public bool SetFocusAfterLoading {
            get {
                return this.m_SetFocusAfterLoading;
            }
            set {
                this.m_SetFocusAfterLoading = value;
                this.browser.SetFocusAfterLoading = m_SetFocusAfterLoading;
                this.m_srcEditor.SetFocusAfterLoading = m_SetFocusAfterLoading;
                this.previewBrowser.SetFocusAfterLoading = m_SetFocusAfterLoading;
            }
        }

        /// <summary>
        /// Pastes charCount copies of the first NBSP character at the caret, but only when the
        /// selection is exactly one text range; for example, charCount 4 inserts four such
        /// characters. Any failure, including the ArgumentOutOfRangeException a negative count
        /// raises in the string constructor, is swallowed.
        /// </summary>
        internal void InsertTab(Internal.C1WebBrowserBase browser, int charCount) {
            try {
                object selection = browser.Document != null ? browser.Document.selection : null;
                if (selection != null) {
                    Internal.HTML.IHTMLSelectionObject2 htmlSelectObj = selection as Internal.HTML.IHTMLSelectionObject2;
                    if (htmlSelectObj != null) {
                        object selectionRange = htmlSelectObj.createRangeCollection();
                        if (selectionRange != null) {
                            Internal.HTML.IHTMLTxtRangeCollection txtRangeCollection = selectionRange as Internal.HTML.IHTMLTxtRangeCollection;
                            if (txtRangeCollection != null && txtRangeCollection.length == 1) {
                                foreach (Internal.HTML.IHTMLTxtRange item in txtRangeCollection) {
                                    item.pasteHTML(new string(Internal.Common.NBSP[0], charCount));
                                    Internal.Common.ReleaseComObject(item);
                                    break;
                                }
                            }
                            Internal.Common.ReleaseComObject(selectionRange);
                        }
                    }
                    Internal.Common.ReleaseComObject(selection);
                }
            } catch {
            }
        }

        /// <summary>
        /// Trims the document to the limit without opening a transaction.
        /// </summary>
        internal void RestrictMaxLength() {
            this.RestrictMaxLengthImpl(false);
        }

        /// <summary>
        /// A new range is moved to start and length and then selected in the browser.
        /// </summary>
        internal void SelectWeb(int start, int length) {
            C1TextRange range = this.CreateRange();
            range.Move(start, length);
            range.Select();
        }

        /// <summary>
        /// The selection object passed in is released here, so the caller must not use it
        /// afterwards. Text ranges and control ranges each scroll through their own interface, and
        /// the created range is released too.
        /// </summary>
        internal void ScrollIntoView(Internal.HTML.IHTMLSelectionObject selection) {
            if (selection != null) {
                object range = selection.CreateRange();
                if (range is Internal.HTML.IHTMLTxtRange)
                    (range as Internal.HTML.IHTMLTxtRange).scrollIntoView(true);
                else if (range is Internal.HTML.IHTMLControlRange)
                    (range as Internal.HTML.IHTMLControlRange).ScrollIntoView(true);
                if (range != null)
                    Internal.Common.ReleaseComObject(range);
                Internal.Common.ReleaseComObject(selection);
            }
        }

        /// <summary>
        /// Sends the MSHTML select-all command to the current browser; it does nothing when that
        /// browser or its document is absent.
        /// </summary>
        internal void SelectAllWeb() {
            Internal.C1WebBrowserBase web = this.GetCurrentBrowser();
            if (web != null && web.Document != null) {
                Internal.Common.ExecuteCommand((Internal.HTML.IHTMLDocument2)web.Document, Internal.HTML.MSHTML_COMMAND_IDS.IDM_SELECTALL, null, true);
            }
        }

        /// <summary>
        /// Uses the document's own "print" execCommand. The overload below instead sends IDM_PRINT
        /// with a print template and a printer-selection flag.
        /// </summary>
        internal void PrintWeb() {
            var doc = (Internal.HTML.IHTMLDocument2)this.GetDomDocument();
            doc.execCommand("print", false, null);
        }

        internal void PrintWeb(bool selectPrinter, string printTemplateFileName) {
            Internal.Common.ExecuteCommand((Internal.HTML.IHTMLDocument2)this.GetDomDocument(), Internal.HTML.MSHTML_COMMAND_IDS.IDM_PRINT, printTemplateFileName, selectPrinter);
        }

        internal void PrintPreviewWeb(string printTemplateFileName) {
            Internal.Common.ExecuteCommand((Internal.HTML.IHTMLDocument2)this.GetDomDocument(), Internal.HTML.MSHTML_COMMAND_IDS.IDM_PRINTPREVIEW, printTemplateFileName, true);
        }

        /// <summary>
        /// Runs only when a positive limit is set and the editor is in Design mode.
        /// m_inRestrictMaxLength blocks a nested call while the deletion is in progress, and the
        /// finally block clears it even if trimming throws.
        /// </summary>
        private void RestrictMaxLengthWhenDocumentChanged() {
            if (this.m_DocMaximumSymbols > 0 && !this.m_inRestrictMaxLength && this.Mode == EditorMode.Design) {
                this.m_inRestrictMaxLength = true;
                try {
                    this.RestrictMaxLengthImpl(true);
                } finally {
                    this.m_inRestrictMaxLength = false;
                }
            }
        }

        /// <summary>
        /// Runs outside the designer only when the limit is positive and Text is longer than it. A
        /// range over the body has its start moved that many characters forward, and everything
        /// from there to the end is deleted. For example, with a limit of 100 and a Text of 130
        /// characters, the last 30 are removed.
        /// </summary>
        private void RestrictMaxLengthImpl(bool withTransaction) {
            if (!this.DesignMode && this.m_DocMaximumSymbols > 0 && this.Text.Length > this.m_DocMaximumSymbols) {
                Range rangeForDeleting = new Range(this);
                rangeForDeleting.MoveToNode(C1.Win.Xhtml.XmlNodeHelper.GetBodyElement(this.Document));
                rangeForDeleting.StartPosition.NormalizeToRight(true);
                rangeForDeleting.StartPosition.Move(MoveUnit.Character, this.m_DocMaximumSymbols);
                // If the cut point falls inside a table, the start is moved to just before that
                // table, so the whole table is deleted instead of being split.
                System.Xml.XmlNode parentNode = C1.Win.Xhtml.XmlNodeHelper.GetParentWithName(rangeForDeleting.StartPosition.Node, new System.Collections.Generic.List<string>(new string[] { "table" }));
                if (parentNode != null) {
                    C1TextPointer position = new C1TextPointer(this, parentNode.ParentNode, 0, parentNode.PreviousSibling ?? parentNode.ParentNode, parentNode);
                    position.Move(MoveUnit.Character, false);
                    rangeForDeleting.StartPosition.MoveTo(position);
                }
                // With a transaction, the deletion is one undoable step that is rolled back on
                // failure, and the exception is swallowed; without one, an exception propagates.
                if (withTransaction) {
                    this.BeginTransaction(C1.Win.NormeRel.Internal.Const.MSHTMLSpecialActions.Action);
                    try {
                        rangeForDeleting.Text = "";
                        this.CommitTransaction();
                    } catch {
                        this.RollbackTransaction();
                    }
                } else {
                    rangeForDeleting.Text = "";
                }
            }
        }

        /// <summary>
        /// Acts only when a title element exists and its text matches DefaultTitle. Before
        /// comparing, a trailing " 1" is stripped, so if DefaultTitle is "Doc", a title of "Doc 1"
        /// also matches.
        /// </summary>
        private void SetDocumentTitle() {
            System.Xml.XmlElement titleElement = C1.Win.Xhtml.XmlNodeHelper.GetElementByName(this.Document, "title");
            if (titleElement == null) return;

            string currentTitle = titleElement.InnerText ?? string.Empty;
            //next line removes an extra number that is added, need for comparison
            if (currentTitle.EndsWith(" 1")) currentTitle = currentTitle.Substring(0, currentTitle.Length - 2);
            if (!string.Equals(currentTitle, this.DefaultTitle)) return;

            // The new title is applied in a transaction, after which the dirty flag and History
            // are cleared, so the rename neither marks the document as changed nor remains
            // undoable. A failure rolls the change back.
            this.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionDefaultName);
            try {
                titleElement.InnerText = this.NextDocumentTitle;
                this.CommitTransaction();
                this.SetDirty(false);
                this.History.Clear();
            } catch {
                this.RollbackTransaction();
            }
        }

        /// <summary>
        /// Any existing markup object is disposed first. A new one is created only when the source
        /// editor's browser already has a document.
        /// </summary>
        private void InitValidateErrorMarkup() {
            if (this.m_ValidateErrorMarkup != null) {
                this.m_ValidateErrorMarkup.Dispose();
            }
            if (this.m_srcEditor != null && this.m_srcEditor.WebBrowser != null && this.m_srcEditor.WebBrowser.Document != null) {
                this.m_ValidateErrorMarkup = new C1.Win.NormeRel.Internal.ValidateErrorMarkup(this.m_srcEditor.WebBrowser);
            }
        }

        /// <summary>
        /// An empty value clears the browser CSS. A non-empty value is ignored while DocPath is
        /// empty, leaving the previous CSS in place. Otherwise a file name becomes an import string
        /// and inline text a CSS string; either is converted to HTML form through the custom-tag
        /// support.
        /// </summary>
        private void SetCSSForBrowser(Internal.C1WebBrowserBase browser, string value, bool fixHtmlStyle, bool isFileName) {
            if (string.IsNullOrEmpty(value)) {
                browser.CSS = "";
            } else {
                if (string.IsNullOrEmpty(this.DocPath)) return;
                string css = isFileName ? this.xhtmlValidator.CustomTags.GetImportCSSString(value) : this.xhtmlValidator.CustomTags.GetCSSString(value);
                browser.CSS = this.xhtmlValidator.CustomTags.ConvertStyleSheet(css, C1.Win.Xhtml.CustomTagSupport.ConvertMode.ToHTML);
                if (fixHtmlStyle) {
                    this.FixHtmlStyle(browser);
                }
            }
        }

        /// <summary>
        /// Reads the left margin of the "html" rule in the runtime style sheet and strips its unit:
        /// one character for "%", two otherwise. The decimal separator is swapped to the current
        /// culture's. Any value below 5 sets both side margins to 5pt; for example, "3.5pt" parses
        /// to 3.5 and is replaced, while "10%" is left alone. Errors are swallowed.
        /// </summary>
        private void FixHtmlStyle(Internal.C1WebBrowserBase browser) {
            try {
                Internal.HTML.IHTMLStyleSheet runtimeStyleSheet = this.GetRuntimeStyleSheet(browser);
                if (runtimeStyleSheet != null) {
                    Internal.HTML.IHTMLRuleStyle style = this.GetHtmlStyle(runtimeStyleSheet);
                    if (style != null) {
                        string margin = style.marginLeft != null ? style.marginLeft.ToString() : string.Empty;
                        if (!string.IsNullOrEmpty(margin)) {
                            int len = margin.EndsWith("%") ? 1 : 2; //% or pt
                            string s = margin.Substring(0, margin.Length - len) ?? string.Empty;
                            if (!string.IsNullOrEmpty(s)) {
                                string dot = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                                string other = (dot == ".") ? "," : ".";
                                s = s.Replace(other, dot);
                                double dvalue;
                                if (double.TryParse(s, out dvalue)) {
                                    if (dvalue < 5) {
                                        style.marginLeft = "5pt";
                                        style.marginRight = "5pt";
                                    }
                                }
                            }
                        }
                        Internal.Common.ReleaseComObject(style);
                    }
                    Internal.Common.ReleaseComObject(runtimeStyleSheet);
                }
            } catch {
            }
        }

        /// <summary>
        /// Returns the first sheet whose id equals RuntimeStyleID without releasing it, so the
        /// caller owns it. Every sheet passed over is released; null means none matched.
        /// </summary>
        private Internal.HTML.IHTMLStyleSheet GetRuntimeStyleSheet(Internal.HTML.IHTMLStyleSheetsCollection styleSheets) {
            foreach (C1.Win.NormeRel.Internal.HTML.IHTMLStyleSheet item in styleSheets) {
                if (item.id == C1.Win.Xhtml.Const.IDs.RuntimeStyleID) {
                    return item;
                } else {
                    Internal.Common.ReleaseComObject(item);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when styleSheets is not a style sheet collection. The collection is
        /// released after the search, and the sheet that is found is left for the caller to
        /// release.
        /// </summary>
        private Internal.HTML.IHTMLStyleSheet GetRuntimeStyleSheet(Internal.C1WebBrowserBase browser) {
            Internal.HTML.IHTMLStyleSheetsCollection styleSheets = browser.Document.styleSheets as Internal.HTML.IHTMLStyleSheetsCollection;
            if (styleSheets == null) {
                return null;
            }
            Internal.HTML.IHTMLStyleSheet result = this.GetRuntimeStyleSheet(styleSheets);
            Internal.Common.ReleaseComObject(styleSheets);
            return result;
        }

        /// <summary>
        /// Returns the style of the first rule whose selector is "html", compared without regard to
        /// case. Each rule and the rules collection are released, while the returned style stays
        /// owned by the caller.
        /// </summary>
        private Internal.HTML.IHTMLRuleStyle GetHtmlStyle(Internal.HTML.IHTMLStyleSheet styleSheet) {
            Internal.HTML.IHTMLRuleStyle retVal = null;
            Internal.HTML.IHTMLStyleSheetRulesCollection rules = styleSheet.rules;
            if (rules != null) {
                for (int i = 0; i < rules.length; i++) {
                    Internal.HTML.IHTMLStyleSheetRule rule = rules.item(i) as Internal.HTML.IHTMLStyleSheetRule;
                    if (rule != null) {
                        if (string.Equals(rule.selectorText, "html", System.StringComparison.OrdinalIgnoreCase)) {
                            retVal = rule.style;
                            Internal.Common.ReleaseComObject(rule);
                            break;
                        }
                        Internal.Common.ReleaseComObject(rule);
                    }
                }
                Internal.Common.ReleaseComObject(rules);
            }
            return retVal;
        }

        /// <summary>
        /// For each browser, CSS loaded from a file takes precedence over inline CSS, and
        /// isFileName is set to match. The html margin fix is not applied here.
        /// </summary>
        private void RefreshCSS() {
            this.SetCSSForBrowser(this.previewBrowser, this.m_strCurrentPreviewCSSFromFile ?? this.m_strCurrentPreviewCSS, false, this.m_strCurrentPreviewCSSFromFile != null);
            this.SetCSSForBrowser(this.browser, this.m_strCurrentCSSFromFile ?? this.m_strCurrentCSS, false, this.m_strCurrentCSSFromFile != null);
        }

        /// <summary>
        /// Leading insignificant whitespace under body is skipped. If the first significant child
        /// is a table, the caret is placed at the start of the text of its first cell; otherwise
        /// the selection is left unchanged.
        /// </summary>
        private void CorrectCursor() {
            System.Xml.XmlNode bodyNode = C1.Win.Xhtml.XmlNodeHelper.GetBodyElement(this.m_BrowserDesignSync.Document);
            if (bodyNode != null) {
                System.Xml.XmlNode node = bodyNode.FirstChild;
                while (this.xhtmlValidator != null && this.xhtmlValidator.IsUnsignificantWhiteSpace(node)) {
                    node = node.NextSibling;
                }
                if (node != null && node.Name == "table") {
                    C1.Win.Xhtml.XmlValidator.TableRequiredTagsFixer tableHelper = new C1.Win.Xhtml.XmlValidator.TableRequiredTagsFixer(this.m_BrowserDesignSync.Document);
                    System.Xml.XmlNode firstCell = tableHelper.GetFirstCell(node);
                    if (firstCell != null) {
                        Range table = new Range(this);
                        table.MoveToNodeText(firstCell);
                        table.Collapse(true);
                        table.Select();
                    }
                }
            }
        }
    }
}
