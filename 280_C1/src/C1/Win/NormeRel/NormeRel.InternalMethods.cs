/*
 * Internal helpers of the editor control, which keeps a design browser, a source browser and a
 * preview browser and picks one by Mode for drops, printing, selection and CSS. Commands that
 * change the XML document are wrapped in BeginTransaction and then CommitTransaction, or
 * RollbackTransaction on failure or on a thrown exception, so each edit forms one undo step. Item
 * editing runs in a fixed order: GetItemByIndex builds a fresh item handler, GetDialogByIndex
 * picks a dialog from secondaryDialogs before primaryDialogs, and the handler shows that dialog.
 * COM objects read from the browser documents are released by whichever method ends up holding
 * them. InitDialogs must run before any dialog lookup.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.UICustomization;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel
{
    #region NormeRel class

    public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
    {
        #region members
        //*******************************************************************
        #region Internal usage
        internal bool CanAcceptDrop(IDataObject data)
        {
            // Any mode other than Design or Preview falls through to the source browser, so Source
            // is the default choice.
            C1WebBrowserBase browser = (Mode == EditorMode.Design)
                                    ? designBrowser
                                    : (Mode == EditorMode.Preview)
                                    ? previewBrowser
                                    : browserSource.WebBrowser;

            // The monitorChanges result is required by the call but is not used here.
            bool monitorChanges = false;
            if (browser != null)
            {
                // A drop is accepted only when the helper returns a non-null result for this data
                // in the matching browser mode: text-only browsers are checked as plain text, all
                // others as XHTML.
                return ComHelper.CanAcceptDataObject(data, this,
                    browser.IsTextOnlyBrowser ? BrowserMode.TextBrowser : BrowserMode.Xhtml, out monitorChanges) != null;
            }
            // With no browser for the current mode, every drop is refused.
            return false;
        }
        internal void LoadCustomization(string value)
        {
            // The cached custom tags and attributes are cleared before the conversion, so nothing
            // from the previous customization stays behind.
            customTags = null;
            customAttributes = null;
            xhtmlConverter.ConvertMarkup(value);
        }
        internal void LoadData(EditorMode mode)
        {
            modeSwitcher.Release(mode);
        }
        /// <summary>
        /// The error grid gets the document first, then the markup is reloaded from OuterXml, and
        /// only after that is documentChanged raised, so handlers see the updated editor.
        /// </summary>
        internal void SetDocument(XmlDocument value)
        {
            errorGrid.LoadDocument(value);
            this.LoadXml(value.OuterXml, null);

            if (documentChanged != null)
            {
                documentChanged.Invoke(this, EventArgs.Empty);
            }
        }
        internal void SetDirty(bool value)
        {
            // The flag is stored in isDesignLoaded; SetDocumentTitle calls this with false after
            // it commits a title change.
            isDesignLoaded = value;
        }
        internal void SetLoaded()
        {
            // Once set, wasModeSwitching is what IsLoaded reports; nothing in this file clears it
            // again.
            wasModeSwitching = true;
        }
        internal bool IsLoaded()
        {
            return wasModeSwitching;
        }
        internal void FormatSource()
        {
            browserSource.Format();
        }
        internal bool IsSelectionEmpty(IHTMLDocument2 htmlDocument2)
        {
            // Starts as empty, so a missing selection, several text ranges, or a range collection
            // of an unknown type all count as an empty selection.
            bool result = true;

            object sel = null;
            object ranges = null;

            try
            {
                sel = htmlDocument2.selection;
                if (sel != null)
                {
                    IHTMLSelectionObject2 selObj = sel as IHTMLSelectionObject2;
                    if (selObj != null)
                    {
                        ranges = selObj.createRangeCollection();
                        if (ranges != null)
                        {
                            IHTMLTxtRangeCollection textRanges = ranges as IHTMLTxtRangeCollection;
                            // Only a single text range is examined; its HTML text decides the
                            // result, so a caret with no selected markup gives true.
                            if (textRanges != null && textRanges.length == 1)
                            {
                                foreach (IHTMLTxtRange textRange in textRanges)
                                {
                                    result = string.IsNullOrEmpty(textRange.htmlText);
                                    break;
                                }
                            }
                            else if (textRanges == null && ranges is IHTMLControlRange)
                            {
                                // A control range, such as a selected image, always counts as a
                                // non-empty selection.
                                result = false;
                            }
                        }
                    }
                }
            }
            finally
            {
                // The finally block releases the selection and the range collection even when a
                // COM call throws; the exception still propagates to the caller.
                if (sel != null)
                {
                    ComHelper.ReleaseComObject(sel);
                }
                if (ranges != null)
                {
                    ComHelper.ReleaseComObject(ranges);
                }
            }

            return result;
        }
        internal void ProcessItem(DialogItems tag)
        {
            // Only these four tags are handled; any other tag leaves the document unchanged.
            if ((tag == DialogItems.Bookmark) ||
                (tag == DialogItems.Hyperlink) ||
                (tag == DialogItems.Image) ||
                (tag == DialogItems.FlashMovie)
                )
            {
                // The selection is trimmed and selected again before searching, so edge whitespace
                // does not stop FindNode from finding an enclosing bookmark, link, image or movie.
                C1TextRange textRange = GetSelectionRanges();

                textRange.Trim();

                textRange.Select();

                XmlNode item = textRange.FindNode(tag);
                if (item != null)
                {
                    // When an existing node is found it is selected in the editor before its
                    // dialog opens, so the edit applies to the whole element; otherwise a new item
                    // is inserted at the selection.
                    TextRangeStyler binder = new TextRangeStyler(this);
                    binder.SelectNode(item);
                    binder.SelectInEditor();

                    EditItem(tag, item);
                }
                else
                {
                    NewItem(tag);
                }
            }
        }
        internal void EditItem(DialogItems tag)
        {
            // get current selection in DOM
            C1TextRange tr = GetSelectionRanges();

            // Table and Row keep the selection as it is; Column and Cell also skip trimming
            // through the check below, so only the other tags get a trimmed and reselected range.
            switch (tag)
            {
                case DialogItems.Table:
                case DialogItems.Row:
                    break;

                default:
                    {
                        if (tag != DialogItems.Column && tag != DialogItems.Cell)
                        {
                            tr.Trim();
                            tr.Select();
                        }
                    }
                    break;
            }

            // get node under selection for given type
            XmlNode item = tr.FindNode(tag);

            // if we found such node then edit it
            if (item != null)
            {
                // When no node of this type lies under the selection the call does nothing, unlike
                // the two-argument overload, which shows a message.
                EditItem(tag, item);
            }
        }
        internal void EditItem(DialogItems tag, XmlNode itemNode)
        {
            if (itemNode != null)
            {
                // A fresh handler is built with isNewItem false, so the bookmark and hyperlink
                // prefill from the selection is skipped.
                XHTMLItemBase item = this.GetItemByIndex(tag, false);
                object dialog = this.GetDialogByIndex(tag);

                // Item events are connected only while the dialog runs and are disconnected as
                // soon as EditItem returns.
                this.ConnectItemEvents(true, item, tag);
                item.EditItem(itemNode, dialog);
                this.ConnectItemEvents(false, item, tag);
            }
            else
            {
                // A null node leads to a message box with the tag's missing-item text instead of a
                // dialog.
                this.ShowMessageBox(
                    this.GetItemMissingMessage(tag),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }
        internal bool NewItem(DialogItems index)
        {
            //get item and dialog
            XHTMLItemBase item = GetItemByIndex(index, true);
            // With isNewItem true, bookmark and hyperlink handlers are prefilled from the current
            // selection before the dialog opens.
            object dialog = GetDialogByIndex(index);

            //return null, if item not configured
            if (item == null)
            {
                // False means no handler exists for this index; otherwise the handler's own
                // NewItem result is passed back.
                return false;
            }
            else
            {
                //show modal dialog
                return item.NewItem(dialog);
            }
        }
        private void RestrictMaxLengthWhenDocumentChanged()
        {
            // Runs only in Design mode with a positive limit in lastErrorIndex, and only when
            // isModified is false.
            if (lastErrorIndex > 0 && !isModified && Mode == EditorMode.Design)
            {
                // isModified works as a re-entry guard: the trim below changes the document, and a
                // change notification raised during it finds the flag set and does not trim a
                // second time.
                isModified = true;
                try
                {
                    RestrictMaxLengthImpl(true);
                }
                finally
                {
                    isModified = false;
                }
            }
        }
        private void RestrictMaxLengthImpl(bool withTransaction)
        {
            // Nothing happens while the control is being designed, when the limit is zero or less,
            // or when Text is already within the limit.
            if (!DesignMode && lastErrorIndex > 0 && this.Text.Length > lastErrorIndex)
            {
                // The range starts as the whole body; its start is normalized and moved
                // lastErrorIndex characters forward, while its end stays at the end of the body.
                // Example: with a limit of 100 and 130 characters of text, the start lands after
                // character 100 and the 30 characters that follow are later erased.
                TextRangeStyler binder = new TextRangeStyler(this);
                binder.SelectNode(XhtmlDomHelpers.GetBody(this.Document));
                binder.StartPointer().NormalizeRight(true);
                binder.StartPointer().Move(MoveUnit.Character, lastErrorIndex);

                // If the cut point lies inside a table, the start is moved to a pointer built from
                // the table's parent and previous sibling, so the cut is placed next to the whole
                // table rather than inside one of its cells.
                XmlNode xnTable = XhtmlDomHelpers.GetAncestorNamed(binder.StartPointer().Node, new List<string>(new string[] { "table" }));
                if (xnTable != null)
                {
                    C1TextPointer tp = new C1TextPointer(this, xnTable.ParentNode, 0, xnTable.PreviousSibling ?? xnTable.ParentNode, xnTable);
                    tp.TryMoveUnit(MoveUnit.Character, false);
                    binder.StartPointer().MoveTo(tp);
                }

                // With a transaction, the removal becomes one undo step and is rolled back if it
                // throws, and the exception is not passed on; without one, the text is cleared
                // directly.
                if (withTransaction)
                {
                    BeginTransaction(EditorConstants.SpecialOperationNames.SpecialOperationClass);
                    try
                    {
                        binder.Text = "";
                        CommitTransaction();
                    }
                    catch
                    {
                        RollbackTransaction();
                    }
                }
                else
                {
                    binder.Text = "";
                }
            }
        }
        internal void FindReplace(bool startWithFindDialog)
        {
            // The find/replace support is created on first use and then reused, so its state
            // carries over between calls.
            if (findReplace == null)
            {
                findReplace = new FindReplaceSupport(this);
            }

            findReplace.Show(startWithFindDialog);
        }
        internal void FormatSelection()
        {
            // The formatting service is created lazily in the same way and kept for later calls.
            if (formattingService == null)
            {
                formattingService = new FormattingSupport(this);
            }

            formattingService.Show();
        }
        internal void ProcessTable(TableAction action)
        {
            // just get selected text and process it
            C1TextRange range = GetSelectionRanges();
            // A missing or empty selection, or an action that TableSelection reports it cannot
            // execute, ends the call before any transaction starts.
            if (range == null || range.Count == 0)
            {
                return;
            }

            TableSelection cells = new TableSelection(range);
            if (!cells.CanExecute(action))
            {
                return;
            }

            // turn off the restore table selection
            selectionState.UseRestoreTableSelection = false;

            try
            {
                // process each cell, dependable on selected range
                BeginTransaction(StringResources.UndoPropertyVerticalAlignment);
                try
                {
                    XmlNode target = null;
                    // The transaction is committed only when TryExecute succeeds; on failure, or
                    // on any exception, it is rolled back and the exception is not passed on.
                    if (cells.TryExecute(action, out target))
                    {
                        CommitTransaction();

                        // The caret is placed by action. Row or column deletes and span increases
                        // on a single range reselect the original range, a table delete with a
                        // target restores the saved table selection, and any other action with a
                        // target selects that node and collapses the selection to its start.
                        if ((action == TableAction.DeleteRow || action == TableAction.DeleteColumn ||
                            action == TableAction.IncreaseColSpan || action == TableAction.IncreaseRowSpan) &&
                            range.Count == 1)
                        {
                            range.Select();
                        }
                        else if (action == TableAction.DeleteTable && target != null)
                        {
                            selectionState.RestoreTableSelection();
                        }
                        else if (target != null)
                        {
                            TextRangeStyler binder = new TextRangeStyler(this);
                            binder.SelectNode(target);
                            binder.Collapse(true);
                            binder.SelectInEditor();
                        }

                        // The selection state is reloaded only after a commit, so it reflects the
                        // changed table.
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
                selectionState.UseRestoreTableSelection = true;
            }
        }
        internal void ProcessTable(C1.Win.NormeRel.UICustomization.HorizontalAlignment hAlignment,
                                                                                         VerticalAlignment vAlignment)
        {
            // Uses suspend and resume calls around the work, instead of the flag set by the other
            // overload, with resume in finally so the restore logic is re-enabled even if
            // alignment fails.
            selectionState.SuspendRestoreTableSelection();
            try
            {
                ProcessTableImp(hAlignment, vAlignment);
            }
            finally
            {
                selectionState.ResumeRestoreTableSelection();
            }
        }
        internal void ClearHistory()
        {
            // Both the design and the source undo histories are emptied together.
            designHistory.Clear();
            sourceHistory.Clear();
        }
        internal void PageSetup()
        {
            // Source mode hands page setup to the source view; every other mode runs the command
            // against the DOM document chosen by GetDomDocument.
            if (Mode == EditorMode.Source)
            {
                Source.PageSetup();
                return;
            }

            PageSetupWeb();
        }
        internal void PageSetupWeb()
        {
            ComHelper.ExecCommand((IHTMLDocument2)GetDomDocument(), ResourceId.V2004, null, true);
            return;
        }
        internal object GetDomDocument()
        {
            C1WebBrowserBase browser = null;
            // Chooses which browser's document printing and page setup act on; an unknown mode
            // falls back to the design browser.
            if (Mode == EditorMode.Design)
            {
                browser = designBrowser;
            }
            else if (Mode == EditorMode.Source)
            {
                // With word wrap on, the source browser's own document is used as it is.
                if (WordWrap)
                {
                    browser = browserSource.WebBrowser;
                }
                else
                {
                    // With word wrap off, the whole html element of the source browser is copied
                    // into the print browser and the body's noWrap is set to false there, so long
                    // source lines wrap on paper while the source view keeps its layout. The copy
                    // is redone on every call.
                    browser = GetPrintBrowser();
                    browser.LoadFromString(browserSource.WebBrowser.Document.body.parentElement.outerHTML, null);
                    (browser.Document.body as IHTMLBodyElement).noWrap = false;
                }
            }
            else if (Mode == EditorMode.Preview)
            {
                browser = previewBrowser;
            }
            else
            {
                browser = designBrowser;
            }

            return browser.Document;
        }
        internal void SendTab(bool withShift)
        {
            // 0x0100 is the standard Win32 WM_KEYDOWN message.
            const int wmKeyDown = 0x0100;
            // The message carries Tab as the key code and, when withShift is true, the ShiftKey
            // value as its second parameter; running it through PreProcessMessage lets Windows
            // Forms handle it like a real Tab key press.
            Message msg = Message.Create(this.Handle, wmKeyDown, new IntPtr((int)System.Windows.Forms.Keys.Tab), withShift ? new IntPtr((int)Keys.ShiftKey) : IntPtr.Zero);
            this.PreProcessMessage(ref msg);
        }
        /// <summary>
        /// Gets or sets a value indicating whether focus will be set to a control after the document is loaded.
        /// </summary>
        /// <value>
        /// <b>true</b> if editor can set focus to a control after the document is loaded; else <b>false</b>.
        /// </value>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1.Win.Localization.C1Category(typeof(Strings), "Behavior")]
        [C1.Win.Localization.C1Description(typeof(Strings), "NormeRel.SetFocusAfterLoading", "Gets or sets a value indicating whether focus will be set to a control after the document is loaded.")]
        [DefaultValue(true)]
        public bool SetFocusAfterLoading
        {
            // The value is kept in isBrowserReady.
            get { return isBrowserReady; }
            set
            {
                // The setting is copied to all three browsers, so each one must already exist when
                // this setter runs.
                isBrowserReady = value;
                designBrowser.SetFocusAfterLoading = isBrowserReady;
                browserSource.SetFocusAfterLoading = isBrowserReady;
                previewBrowser.SetFocusAfterLoading = isBrowserReady;
            }
        }
        internal void InsertTab(C1WebBrowserBase browser, int charCount)
        {
            try
            {
                // Works only on a single text range; a control selection or several ranges leave
                // the document unchanged.
                object sel = (browser.Document != null) ? browser.Document.selection : null;

                if (sel != null)
                {
                    IHTMLSelectionObject2 selObj = sel as IHTMLSelectionObject2;
                    if (selObj != null)
                    {
                        object ranges = selObj.createRangeCollection();
                        if (ranges != null)
                        {
                            IHTMLTxtRangeCollection textRanges = ranges as IHTMLTxtRangeCollection;
                            if (textRanges != null && textRanges.length == 1)
                            {
                                foreach (IHTMLTxtRange textRange in textRanges)
                                {
                                    // Pastes charCount copies of the first space character in
                                    // place of the range. Example: charCount 4 inserts four such
                                    // characters, and 0 pastes an empty string.
                                    textRange.pasteHTML(new string(ComHelper.SpaceCharacters[0], charCount));
                                    ComHelper.ReleaseComObject(textRange);
                                    break;
                                }
                            }
                            ComHelper.ReleaseComObject(ranges);
                        }
                    }
                    // Any COM failure, or a negative charCount rejected by the string constructor,
                    // is caught and ignored, so a failed insert does nothing.
                    ComHelper.ReleaseComObject(sel);
                }
            }
            catch
            {
            }
        }
        internal void RestrictMaxLength()
        {
            // Unlike the change-triggered path, this skips the mode and isModified checks and
            // trims without a transaction, so the removal is not a separate undo step.
            RestrictMaxLengthImpl(false);
        }
        internal void SelectWeb(int start, int length)
        {
            // A new range is moved to cover length characters from start, then selected in the
            // editor.
            C1TextRange ranges = CreateRange();
            ranges.Move(start, length);
            ranges.Select();
        }
        internal void ScrollIntoView(IHTMLSelectionObject selection)
        {
            if (selection != null)
            {
                // The selection can yield a text range or a control range, and each type has its
                // own scroll call.
                object range = selection.CreateRange();
                if (range is IHTMLTxtRange)
                {
                    (range as IHTMLTxtRange).scrollIntoView(true);
                }
                else if (range is IHTMLControlRange)
                {
                    (range as IHTMLControlRange).ScrollIntoView(true);
                }
                if (range != null)
                {
                    ComHelper.ReleaseComObject(range);
                }
                // The selection passed in is released here, so the caller must not use it after
                // this call.
                ComHelper.ReleaseComObject(selection);
            }
        }
        internal void SelectAllWeb()
        {
            C1WebBrowserBase browser = GetCurrentBrowser();
            if (browser != null && browser.Document != null)
            {
                // Runs the command on whichever browser is current, and only when that browser has
                // a loaded document.
                ComHelper.ExecCommand(browser.Document, ResourceId.V31, null, true);
            }
        }
        internal void PrintWeb()
        {
            ((IHTMLDocument2)GetDomDocument()).execCommand("print", false, null);
        }
        internal void PrintWeb(bool selectPrinter, string printTemplateFileName)
        {
            // The template file name is passed as the command value, and selectPrinter as the last
            // argument.
            ComHelper.ExecCommand((IHTMLDocument2)GetDomDocument(), ResourceId.V27, printTemplateFileName, selectPrinter);
            return;
        }
        internal void PrintPreviewWeb(string printTemplateFileName)
        {
            ComHelper.ExecCommand((IHTMLDocument2)GetDomDocument(), ResourceId.V2003, printTemplateFileName, true);
            return;
        }
        private void SetDocumentTitle()
        {
            XmlElement xeTitle = XhtmlDomHelpers.GetSingleElementByName(Document, "title");
            if (xeTitle == null)
                return;

            // if Title is default just skip operation
            string current = xeTitle.InnerText ?? string.Empty;
            // A single trailing " 1" is removed before the comparison. Example: with DefaultTitle
            // "Untitled", both "Untitled" and "Untitled 1" count as the default title and are left
            // as they are.
            if (current.EndsWith(" 1"))
                current = current.Substring(0, current.Length - 2);

            // Any other title is replaced with the next numbered default, which also advances the
            // title counter.
            if (!String.Equals(current, DefaultTitle))
            {
                // update document title
                BeginTransaction(StringResources.DocumentTitle);
                try
                {
                    xeTitle.InnerText = NextDocumentTitle;
                    CommitTransaction();
                    // After the commit, SetDirty(false) and History.UpdateSnapshot are called, so
                    // the automatic rename is stored in the history snapshot; on failure the
                    // rename is rolled back and no exception is passed on.
                    SetDirty(false);
                    History.UpdateSnapshot();
                }
                catch
                {
                    RollbackTransaction();
                }
            }
        }
        private void InitValidateErrorMarkup()
        {
            // The existing highlighter refreshes its highlights before being replaced.
            if (currentFormatter != null)
            {
                currentFormatter.RefreshHighlights();
            }
            // A new highlighter is bound to the source browser only when that browser has a
            // document; otherwise the previous formatter is kept.
            if (browserSource != null && browserSource.WebBrowser != null && browserSource.WebBrowser.Document != null)
            {
                currentFormatter = new WebBrowserHighlighter(browserSource.WebBrowser);
            }
        }
        private void SetCSSForBrowser(C1WebBrowserBase browser, string value, bool fixHtmlStyle, bool isFileName)
        {
            // blank value?
            if (string.IsNullOrEmpty(value))
            {
                // An empty value clears the browser's CSS and skips the DocPath check.
                browser.CSS = "";
                return;
            }

            // no base directory specified? - can't set CSS
            if (string.IsNullOrEmpty(DocPath))
                return;

            // load and assing CSS
            string fileName = (isFileName) ? xhtmlConverter.CustomTags.LoadStylesheet(value) :
                                                xhtmlConverter.CustomTags.ResolveImports(value);
            // isFileName decides whether value is loaded as a stylesheet file or read as CSS text
            // with its imports resolved; either way the rules are converted in Export mode before
            // being assigned.
            browser.CSS = xhtmlConverter.CustomTags.ConvertStyleRules(fileName, XhtmlConverter.ConversionMode.Export);

            // "FixHtmlStyle"? (basic CSS, not for source)
            if (fixHtmlStyle)
                FixHtmlStyle(browser);
        }
        private void FixHtmlStyle(C1WebBrowserBase browser)
        {
            // try to fix the "html { }" style...
            try
            {
                IHTMLStyleSheet o = GetRuntimeStyleSheet(browser);
                if (o != null)
                {
                    // Only the first rule whose selector is "html", ignoring case, inside the
                    // runtime stylesheet is examined.
                    IHTMLRuleStyle html = GetHtmlStyle(o);
                    if (html != null)
                    {
                        string szMargin = html.marginLeft != null ? html.marginLeft.ToString() : string.Empty;
                        if (szMargin.Length > 0)
                        {
                            // The unit is cut off: one character for "%", two for units such as
                            // "pt" or "px". Example: "3.5pt" becomes "3.5" and "10%" becomes "10".
                            int iCut = szMargin.EndsWith("%") ? 1 : 2;
                            string szParse = szMargin.Substring(0, szMargin.Length - iCut) ?? string.Empty;

                            if (szParse.Length > 0)
                            {
                                string sep1 = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                                // Both '.' and ',' are mapped to the current culture's decimal
                                // separator, so "3.5" parses as 3.5 under a comma culture as well.
                                string sep2 = (sep1 == ".") ? "," : ".";
                                szParse = szParse.Replace(sep2, sep1);//patched for locales

                                double fMargin;
                                // Any margin below 5, in whatever unit it had, is replaced with
                                // 5pt on both the left and right sides; a value that does not
                                // parse is left unchanged.
                                if (double.TryParse(szParse, out fMargin) && fMargin < 5d)
                                {
                                    html.marginLeft = "5pt";
                                    html.marginRight = "5pt";
                                }
                            }
                        }
                        // The rule style and the stylesheet are released here, and any exception
                        // in this method is caught and ignored, leaving the CSS as it was.
                        ComHelper.ReleaseComObject(html);
                    }
                    ComHelper.ReleaseComObject(o);
                }
            }
            catch
            {
            }
        }
        private IHTMLStyleSheet GetRuntimeStyleSheet(IHTMLStyleSheetsCollection styleSheets)
        {
            // Returns the first stylesheet whose id is the runtime style name; sheets that do not
            // match are released along the way, and the caller must release the one that is
            // returned.
            foreach (IHTMLStyleSheet styleSheet in styleSheets)
            {
                if (styleSheet.id == XhtmlConstants.MarkupNames.RuntimeStyleName)
                {
                    return styleSheet;
                }
                ComHelper.ReleaseComObject(styleSheet);
            }
            return null;
        }
        private IHTMLStyleSheet GetRuntimeStyleSheet(C1WebBrowserBase browser)
        {
            // A null result means the document's styleSheets could not be read as a collection;
            // the collection itself is released before returning.
            IHTMLStyleSheetsCollection styleSheets = browser.Document.styleSheets as IHTMLStyleSheetsCollection;
            if (styleSheets == null)
            {
                return null;
            }

            IHTMLStyleSheet runtimeStyleSheet = GetRuntimeStyleSheet(styleSheets);
            ComHelper.ReleaseComObject(styleSheets);
            return runtimeStyleSheet;
        }
        private IHTMLRuleStyle GetHtmlStyle(IHTMLStyleSheet styleSheet)
        {
            IHTMLRuleStyle htmlStyle = null;
            IHTMLStyleSheetRulesCollection rules = styleSheet.rules;
            if (rules != null)
            {
                for (int i = 0; i < rules.length; i++)
                {
                    // Each rule that is checked is released; the style of the matching rule is
                    // handed to the caller, who must release it.
                    IHTMLStyleSheetRule styleSheetRule = rules.item(i) as IHTMLStyleSheetRule;
                    if (styleSheetRule != null)
                    {
                        if (string.Equals(styleSheetRule.selectorText, "html", StringComparison.OrdinalIgnoreCase))
                        {
                            htmlStyle = styleSheetRule.style;
                            ComHelper.ReleaseComObject(styleSheetRule);
                            break;
                        }
                        ComHelper.ReleaseComObject(styleSheetRule);
                    }
                }
                ComHelper.ReleaseComObject(rules);
            }
            return htmlStyle;
        }
        private void RefreshCSS()
        {
            // CSS for Preview/MainBrowser
            SetCSSForBrowser(previewBrowser, cachedMediaPath ?? cachedFileName, false, cachedMediaPath != null);

            SetCSSForBrowser(designBrowser, cachedPath ?? cachedProjectPath, false, cachedPath != null);
        }
        private void CorrectCursor()
        {
            XmlNode body = XhtmlDomHelpers.GetBody(errorGrid.GetDocument());
            if (body != null)
            {
                // Find a first child that have some editable value
                XmlNode bodyChild = body.FirstChild;
                // Leading text that the converter treats as insignificant is skipped; without a
                // converter, the first child is used as it is.
                while (xhtmlConverter != null && xhtmlConverter.IsInsignificantText(bodyChild))
                    bodyChild = bodyChild.NextSibling;

                // Only when the first significant node of the body is a table is the caret moved,
                // to the start of the table's first cell as found by TableFixer.
                if (bodyChild != null && bodyChild.Name == "table")
                {
                    XhtmlProcessor.TableFixer layout = new XhtmlProcessor.TableFixer(errorGrid.GetDocument());
                    XmlNode cell = layout.GetFirstCell(bodyChild);

                    if (cell != null)
                    {
                        TextRangeStyler binder = new TextRangeStyler(this);
                        binder.SelectNodeContents(cell);
                        binder.Collapse(true);
                        binder.SelectInEditor();
                    }
                }
            }
        }
        private bool IsSelectionEndingWithEmptyCell(out IHTMLElement cell)
        {
            cell = null;

            bool result = false;

            IHTMLSelectionObject2 sel = null;
            // Only the design browser's selection is examined, and only when it forms exactly one
            // text range.
            if (designBrowser != null && designBrowser.Document != null)
            {
                sel = designBrowser.Document.selection as IHTMLSelectionObject2;
            }

            if (sel != null)
            {
                object ranges = sel.createRangeCollection();
                if (ranges != null)
                {
                    IHTMLTxtRangeCollection textRanges = ranges as IHTMLTxtRangeCollection;
                    if (textRanges != null && textRanges.length == 1)
                    {
                        foreach (IHTMLTxtRange textRange in textRanges)
                        {
                            // retrieve last element in selection
                            IMarkupServices services = designBrowser.Document as IMarkupServices;
                            IMarkupPointer pointer;
                            services.CreateMarkupPointer(out pointer);
                            // A null start pointer and this pointer as the end place it at the end
                            // of the range, so CurrentScope returns the element that contains the
                            // end of the selection.
                            services.MovePointersToRange(textRange, null, pointer);
                            IHTMLElement el; pointer.CurrentScope(out el);

                            // is it empty cell?
                            if (el is IHTMLTableCell && String.IsNullOrEmpty(el.innerText))
                            {
                                cell = el;
                                result = true;
                            }
                            else
                            {
                                ComHelper.ReleaseComObject(el);
                            }

                            ComHelper.ReleaseComObject(textRange);
                            break;
                        }
                    }
                    ComHelper.ReleaseComObject(ranges);
                }
            }

            return result;
        }
        private void ProcessTableImp(C1.Win.NormeRel.UICustomization.HorizontalAlignment hAlignment,
                                                                                     VerticalAlignment vAlignment)
        {
            C1TextRange range = GetSelectionRanges();
            if (range == null || range.Count == 0)
            {
                return;
            }

            TableSelection cells = new TableSelection(range);
            // Returns before a transaction starts when the selection is not a valid cell
            // selection.
            if (!cells.IsCellSelectionValid())
            {
                return;
            }

            // process each cell, dependable on selected range
            BeginTransaction(StringResources.UndoPropertyVerticalAlignment);
            try
            {
                XmlNode parent = null;
                // After a commit the parent returned by TrySetAlignment is selected; when there is
                // none, the selection marker is updated from currentNode and the current ranges. A
                // failure or an exception rolls the transaction back and is not passed on.
                if (cells.TrySetAlignment(hAlignment, vAlignment, out parent))
                {
                    CommitTransaction();

                    if (parent != null)
                    {
                        TextRangeStyler binder = new TextRangeStyler(this);
                        binder.SelectNode(parent);
                        binder.SelectInEditor();
                    }
                    else
                    {
                        selectionState.UpdateMarker(currentNode, GetSelectionRanges());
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
        void InitDialogs()
        {
            // secondaryDialogs starts empty, and GetDialogByIndex falls back to the built-in forms
            // in primaryDialogs for every slot left unset.
            secondaryDialogs = new CustomDialogs();
            primaryDialogs = new CustomDialogs();
            primaryDialogs.BookmarkDialog = new BookmarkEditorForm();
            primaryDialogs.FindReplaceDialog = new FindReplaceForm();
            primaryDialogs.FormattingDialog = new StyleEditorForm(DefaultStyles.InlineTags);
            primaryDialogs.HyperlinkDialog = new HyperlinkEditorForm();
            primaryDialogs.ImageDialog = new ImageEditorForm();
            primaryDialogs.FlashMovieDialog = new ObjectEditorForm();
            primaryDialogs.TableCellDialog = new CellEditorForm();
            primaryDialogs.TableColumnDialog = new ColumnEditorForm();
            primaryDialogs.TableDialog = new TableEditorForm();
            primaryDialogs.TableRowDialog = new RowEditorForm();
        }
        void ReleaseDialogs()
        {
            // Only the built-in primary forms are disposed and primaryDialogs is set to null;
            // forms assigned to secondaryDialogs are left untouched.
            if (primaryDialogs != null && primaryDialogs.BookmarkDialog != null)
                (primaryDialogs.BookmarkDialog as Form).Dispose();
            if (primaryDialogs != null && primaryDialogs.FindReplaceDialog != null)
                (primaryDialogs.FindReplaceDialog as Form).Dispose();
            if (primaryDialogs != null && primaryDialogs.FormattingDialog != null)
                (primaryDialogs.FormattingDialog as Form).Dispose();
            if (primaryDialogs != null && primaryDialogs.HyperlinkDialog != null)
                (primaryDialogs.HyperlinkDialog as Form).Dispose();
            if (primaryDialogs != null && primaryDialogs.ImageDialog != null)
                (primaryDialogs.ImageDialog as Form).Dispose();
            if (primaryDialogs != null && primaryDialogs.FlashMovieDialog != null)
                (primaryDialogs.FlashMovieDialog as Form).Dispose();
            if (primaryDialogs != null && primaryDialogs.TableCellDialog != null)
                (primaryDialogs.TableCellDialog as Form).Dispose();
            if (primaryDialogs != null && primaryDialogs.TableColumnDialog != null)
                (primaryDialogs.TableColumnDialog as Form).Dispose();
            if (primaryDialogs != null && primaryDialogs.TableDialog != null)
                (primaryDialogs.TableDialog as Form).Dispose();
            if (primaryDialogs != null && primaryDialogs.TableRowDialog != null)
                (primaryDialogs.TableRowDialog as Form).Dispose();
            primaryDialogs = null;
        }
        void InitDocument()
        {
            // The customization is cleared before the blank page loads, so the new document does
            // not inherit custom tags or attributes.
            LoadCustomization("");
            LoadXml(GetNewDocumentHTML(), null);
        }
        private string GetNewDocumentHTML()
        {
            // Each call uses up one number from the title counter, because NextDocumentTitle
            // advances it.
            return String.Format(EmptyPageTemplate, NextDocumentTitle);
        }
        internal string NextDocumentTitle
        {
            get
            {
                // Reading this property has a side effect. Example: with defaultTitle "Document"
                // and initPhase 3 it returns "Document 3" and sets initPhase to 4; an empty
                // defaultTitle returns an empty string and leaves the counter as it is.
                string title = string.Empty;
                // no numbered title if the default title is empty
                if (!string.IsNullOrEmpty(defaultTitle))
                {
                    title = String.Format("{0} {1}", defaultTitle, initPhase);
                    initPhase++;
                }
                return title;
            }
        }
        private XHTMLItemBase GetItemByIndex(DialogItems index, bool isNewItem)
        {
            XHTMLItemBase item = null;
            // A new handler is built on each call; an index with no matching branch gives null.
            if (index == DialogItems.Table)
            {
                item = new XHTMLTableItem(this);
            }
            else if (index == DialogItems.Row)
            {
                item = new XHTMLRowItem(this);
            }
            else if (index == DialogItems.Cell)
            {
                item = new XHTMLCellItem(this);
            }
            else if (index == DialogItems.Column)
            {
                item = new XHTMLColumnItem(this);
            }
            else if (index == DialogItems.Image)
            {
                item = new XHTMLImageItem(this);
            }
            else if (index == DialogItems.FlashMovie)
            {
                item = new XHTMLFlashMovieItem(this);
            }
            else if (index == DialogItems.HyperlinkOrBookmark)
            {
                // HyperlinkOrBookmark becomes a bookmark handler when the current selection is a
                // bookmark, and a hyperlink handler otherwise.
                if (this.Selection.IsBookmark)
                {
                    item = new XHTMLBookmarkItem(this);
                }
                else
                {
                    item = new XHTMLHyperlinkItem(this);
                }
            }
            else if (index == DialogItems.Bookmark)
            {
                item = new XHTMLBookmarkItem(this);
            }
            else if (index == DialogItems.Hyperlink)
            {
                item = new XHTMLHyperlinkItem(this);
            }
            else
            {
                item = null;
            }

            if (item != null)
            {
                item.DocumentName = FileName;
            }

            if (isNewItem)
            {
                // The prefill is chosen by handler type, so a HyperlinkOrBookmark index is
                // prefilled in the same way as a direct Bookmark or Hyperlink.
                if (item is XHTMLBookmarkItem || item is XHTMLHyperlinkItem)
                {
                    C1TextRange selection = this.GetSelectionRanges();
                    selection.Trim();

                    string destination = selection.Text;
                    // A single selected horizontal rule is handled like an empty selection, so the
                    // handler is marked empty and its text comes from SubstituteEmptyText.
                    bool isPureLink = selection.Count == 1 && selection[0].IsHorizontalRuleSelected();

                    if (item is XHTMLBookmarkItem)
                    {
                        XHTMLBookmarkItem bookmarkItem = item as XHTMLBookmarkItem;
                        bookmarkItem.SetEmpty(selection.IsEmpty | isPureLink);
                        bookmarkItem.SetText(ComHelper.SubstituteEmptyText(selection.Text, bookmarkItem.IsEmpty));
                    }
                    else
                    {
                        XHTMLHyperlinkItem hyperlinkItem = item as XHTMLHyperlinkItem;
                        hyperlinkItem.SetEmpty(selection.IsEmpty | isPureLink);
                        hyperlinkItem.SetText(ComHelper.SubstituteEmptyText(selection.Text, hyperlinkItem.IsEmpty));
                    }
                }
            }

            return item;
        }
        private object GetDialogByIndex(DialogItems index)
        {
            if (index == DialogItems.Table)
            {
                // A dialog set in secondaryDialogs overrides the built-in one; both collections
                // must exist, which InitDialogs ensures.
                return secondaryDialogs.TableDialog ?? primaryDialogs.TableDialog;
            }
            else if (index == DialogItems.Row)
            {
                return secondaryDialogs.TableRowDialog ?? primaryDialogs.TableRowDialog;
            }
            else if (index == DialogItems.Cell)
            {
                return secondaryDialogs.TableCellDialog ?? primaryDialogs.TableCellDialog;
            }
            else if (index == DialogItems.Column)
            {
                return secondaryDialogs.TableColumnDialog ?? primaryDialogs.TableColumnDialog;
            }
            else if (index == DialogItems.Image)
            {
                return secondaryDialogs.ImageDialog ?? primaryDialogs.ImageDialog;
            }
            else if (index == DialogItems.FlashMovie)
            {
                return secondaryDialogs.FlashMovieDialog ?? primaryDialogs.FlashMovieDialog;
            }
            else if (index == DialogItems.HyperlinkOrBookmark)
            {
                // HyperlinkOrBookmark chooses the dialog by the same IsBookmark test that
                // GetItemByIndex uses, so the handler and its dialog always match.
                return ((this.Selection.IsBookmark) ?
                                        secondaryDialogs.BookmarkDialog ?? primaryDialogs.BookmarkDialog :
                                        secondaryDialogs.HyperlinkDialog ?? primaryDialogs.HyperlinkDialog);
            }
            else if (index == DialogItems.Hyperlink)
            {
                return secondaryDialogs.HyperlinkDialog ?? primaryDialogs.HyperlinkDialog;
            }
            else if (index == DialogItems.Bookmark)
            {
                return secondaryDialogs.BookmarkDialog ?? primaryDialogs.BookmarkDialog;
            }
            else
            {
                // Indexes without a dialog return null, which is passed to the handler unchanged.
                return null;
            }
        }
        #endregion Internal usage
        #endregion members
    }
    #endregion NormeRel class
}
