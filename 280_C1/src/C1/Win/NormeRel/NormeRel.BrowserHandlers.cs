/*
 * Connects the editor control to its hosted browsers (design, source and preview) by turning their
 * selection, focus, mouse, drag-and-drop, clipboard and document-load events into the control's
 * own WinForms events and selection reloads. Most handlers branch on Mode. Several of them share
 * the cached currentRange and currentDialog, which are cleared before ReloadSelection so that
 * selectionState is rebuilt from the live document. The isUpdatingSelection flag suppresses that
 * reload while the code itself is moving the selection. The code also provides file dialogs, the
 * save prompt, a plain-text flattening of an XHTML tree, clipboard command routing, and a nested
 * ClipboardHtmlHandler that reads clipboard HTML header offsets and pastes or drops markup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Text;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.UICustomization;
using Presentation.Win.Xhtml;

using HtmlDocument = C1.Win.NormeRel.Internal.HTML.IHTMLDocument2;
using HtmlElement = C1.Win.NormeRel.Internal.HTML.IHTMLElement;
using XhtmlNode = System.Xml.XmlNode;

namespace C1.Win.NormeRel
{
    public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
    {
        /// <summary>
        /// Static list of four lowercase tag names, shared by every instance of the control.
        /// </summary>
        private static readonly List<string> FormattingTags =
            new List<string>(new string[] { "code", "em", "strong", "table" });

        #region validation of user-customized collections
        /// <summary>
        /// Maps a dialog item kind to its "missing" message. Any kind other than ItemType, PickList
        /// and PickTask, including Table, yields an empty string.
        /// </summary>
        private string GetItemMissingMessage(DialogItems index)
        {
            switch (index)
            {
                case DialogItems.ItemType:
                    return StringResources.ItemTypeMissing;
                case DialogItems.PickList:
                    return StringResources.PickListMissing;
                case DialogItems.PickTask:
                    return StringResources.PickTaskMissing;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Attaches or detaches the change handlers of one item. The same subscribe flag drives
        /// both handlers, so a detach call undoes exactly what the matching attach call added. Each
        /// attach adds another delegate, so attach and detach calls have to stay balanced.
        /// </summary>
        private void ConnectItemEvents(bool subscribe, XHTMLItemBase item, DialogItems index)
        {
            // Every item kind gets the general handler, which raises the control's change
            // notification.
            if (subscribe)
                item.ItemPropertiesChanged += new EventHandler(item_PropertiesChanged);
            else
                item.ItemPropertiesChanged -= new EventHandler(item_PropertiesChanged);

            // Only these four kinds also reload the selection when their properties change. Any
            // other kind receives just the general handler.
            switch (index)
            {
                case DialogItems.ItemType:
                case DialogItems.PickList:
                case DialogItems.PickTask:
                case DialogItems.Table:
                    if (subscribe)
                        item.ItemPropertiesChanged += new EventHandler(item_TablePropertiesChanged);
                    else
                        item.ItemPropertiesChanged -= new EventHandler(item_TablePropertiesChanged);
                    break;
            }
        }

        private void item_PropertiesChanged(object sender, EventArgs e)
        {
            // Reports the change with a false flag through the control's change path.
            RaiseOnChanged(new FlagEventArgs(false));
        }

        private void item_TablePropertiesChanged(object sender, EventArgs e)
        {
            // Calls the parameterless ReloadSelection overload so the selection state reflects the
            // item's new properties.
            ReloadSelection();
        }
        #endregion
        #region drag&drop methods
        /// <summary>
        /// Returns true as soon as one dropped file has an accepted extension. Text and HTML/XML
        /// files always qualify, while images count only when textOnly is false. Data without a
        /// file drop list returns false at once.
        /// </summary>
        private bool DataObjectHasFiles(DataObject dataObject, bool textOnly)
        {
            if (!dataObject.ContainsFileDropList())
                return false;

            foreach (string fileName in dataObject.GetFileDropList())
            {
                // Lowercasing makes the match case-insensitive, so "Photo.PNG" is treated as an
                // image.
                string extension = Path.GetExtension(fileName).ToLowerInvariant();
                bool isImage = extension == ".jpeg" || extension == ".jpg" ||
                    extension == ".png" || extension == ".bmp" ||
                    extension == ".tif" || extension == ".tiff" ||
                    extension == ".exf" || extension == ".exif" ||
                    extension == ".ico" || extension == ".wmf" ||
                    extension == ".emf" || extension == ".gif";
                bool isText = extension == ".txt";
                bool isHtml = extension == ".htm" || extension == ".html" || extension == ".xml";

                if (isText || isHtml || (!textOnly && isImage))
                    return true;
            }
            return false;
        }
        #endregion
        #region command handlers
        /// <summary>
        /// Routes a clipboard command to the browser of the current mode. In Preview mode nothing
        /// is executed.
        /// </summary>
        private void ExecuteClipboardCommand(string command)
        {
            // For both paste variants, bitmaps are handed to ComHelper.ProcessBitmapsOnPaste
            // first, but only in the two editable modes.
            if (command == "Paste" || command == "PasteAsText")
            {
                if (Mode == EditorMode.Design || Mode == EditorMode.Source)
                {
                    ComHelper.ProcessBitmapsOnPaste(this);
                }
            }
            if (Mode == EditorMode.Design)
            {
                HtmlDocument doc = Design.Document;
                if (command == "Paste")
                {
                    // A true result means the paste has already been fully handled, so the browser
                    // command must not run as well.
                    if (PreProcessClipboardPaste())
                    {
                        return;
                    }
                    Design.TryInvokeCommand(command);
                }
                else if (command == "Cut")
                {
                    // When a table cell is selected, Cut does not run. Instead the insertion point
                    // is placed in that cell, so cutting cannot remove the cell itself.
                    HtmlElement cellElement = ComHelper.FindSelectedCell(doc);
                    if (cellElement == null)
                    {
                        Design.TryInvokeCommand(command);
                    }
                    else
                    {
                        ComHelper.SetInsertionPoint(doc, cellElement);
                        // The cell element came from ComHelper.FindSelectedCell and is passed back
                        // to ComHelper.Release after use.
                        ComHelper.Release(cellElement);
                    }
                }
                else
                    Design.TryInvokeCommand(command);
            }
            else if (Mode == EditorMode.Source)
            {
                // A plain Paste is turned into PasteAsText in source mode, so markup is inserted
                // as literal text. Cut, Copy and PasteAsText pass through unchanged.
                Source.ExecuteCommand(command == "Paste" ? "PasteAsText" : command);
            }
        }
        #endregion
        #region plain XML document processing
        /// <summary>
        /// Builds text representation of a document tree. Block elements are closed with \n sequences,
        /// inline objects are replaced with \x01 characters.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="node"></param>
        private void BuildNodeText(StringBuilder text, XhtmlNode node)
        {
            // Text nodes report a name such as "#text", which matches none of the tag checks
            // below. They are handled first anyway.
            string tagName = node.Name.ToLowerInvariant();
            if (node.NodeType == XmlNodeType.Text)
            {
                text.Append(node.Value);
                return;
            }
            else if (node.NodeType == XmlNodeType.Whitespace
                || node.NodeType == XmlNodeType.SignificantWhitespace)
            {
                // Every whitespace-only node collapses to a single space, whatever its length.
                text.Append(" ");
                return;
            }
            else if (XhtmlDomHelpers.IsParamOrOptionName(tagName)
                || tagName == "col" || tagName == "colgroup")
            {
                // Parameter, option and column definition elements add no text, and their children
                // are skipped.
                return;
            }
            // Children are written before this element's own marker, so a closing marker always
            // follows the content it closes.
            for (int n = 0; n < node.ChildNodes.Count; ++n)
            {
                BuildNodeText(text, node.ChildNodes[n]);
            }
            if (XhtmlDomHelpers.IsInlineObjectNameStrict(tagName, true))
            {
                // Do not add newlines for images, links etc.
                text.Append('\x01');
            }
            else if (tagName == "br")
            {
                // A br element writes a real newline at once, rather than the \x00 placeholder, so
                // it is never merged with block markers. For example, "<p>a<br/></p>" gives
                // "a\n\0" and finally "a\n\n".
                text.Append('\x0a');
            }
            else if (text.Length != 0 && text[text.Length - 1] == 0)
            {
                // Already added empty line
            }
            else if (tagName != "body"
                && (PathResolver.BlockElementNames.Contains(tagName)
                || ComHelper._nonFormattingClosingBlocks.Contains(tagName)
                || ComHelper._formattingClosingBlocks.Contains(tagName)))
            {
                // The \x00 placeholder marks the end of a block. Because of the check above,
                // consecutive block closings add only one marker. For "<div><p>a</p></div>" the p
                // adds "\0", and the div sees that trailing \0 and adds nothing.
                text.Append('\x00');
            }
            if (tagName == "body")
            {
                // When the body closes, every placeholder becomes a newline. For example,
                // "<body><p>a</p><p>b</p></body>" gives "a\0b\0" and then "a\nb\n".
                text.Replace('\x00', '\x0a');
            }
        }
        #endregion
        #region selection-relater routines
        /// <summary>
        /// Reads the live selection only in Design mode and only when the code is not itself moving
        /// the selection. A null range leaves currentNode and selectionState as they were.
        /// </summary>
        private void ReloadSelection(bool byDisplayPointer)
        {
            if (!isUpdatingSelection && Mode == EditorMode.Design)
            {
                C1TextRange range = GetSelectionRanges(byDisplayPointer);
                if (range != null)
                {
                    currentNode = range.Node;
                    selectionState.LoadTextRange(currentNode, range);
                }
            }
        }

        /// <summary>
        /// Selects the browser's current selection again. A control range is always selected again.
        /// A text range is selected only when the range collection holds exactly one range, so a
        /// multi-range selection is left alone.
        /// </summary>
        private void SelectCurrentSimpleSelection(C1WebBrowserBase browser)
        {
            if (browser == null)
                return;
            // Any exception from the browser document is swallowed, so a failed re-select leaves
            // the focus-out handling free to continue.
            try
            {
                HtmlDocument document = browser.Document;
                object selection = document == null ? null : document.selection;
                if (selection != null)
                {
                    IHTMLSelectionObject selObject = selection as IHTMLSelectionObject;
                    if (selObject != null)
                    {
                        object textRange = selObject.CreateRange();
                        if (textRange != null)
                        {
                            if (textRange is IHTMLControlRange)
                            {
                                (textRange as IHTMLControlRange).Select();
                            }
                            else if (textRange is IHTMLTxtRange)
                            {
                                IHTMLSelectionObject2 selObject2 = selObject as IHTMLSelectionObject2;
                                if (selObject2 != null)
                                {
                                    object rangeCollection = selObject2.createRangeCollection();
                                    if (rangeCollection != null)
                                    {
                                        IHTMLTxtRangeCollection rangeCollectionIterator = rangeCollection as IHTMLTxtRangeCollection;
                                        if (rangeCollectionIterator != null && rangeCollectionIterator.length == 1)
                                        {
                                            (textRange as IHTMLTxtRange).select();
                                        }
                                        // Each object obtained here is passed to ComHelper.Release
                                        // once it is no longer used, in the reverse order of
                                        // acquisition.
                                        ComHelper.Release(rangeCollection);
                                    }
                                }
                            }
                            ComHelper.Release(textRange);
                        }
                    }
                    ComHelper.Release(selection);
                }
            }
            catch
            {
            }
        }
        #endregion
        #region open/save dialog handlers
        /// <summary>
        /// Creates the hidden, read-only print browser on first use and adds it to Controls once.
        /// Later calls return the same instance.
        /// </summary>
        private C1WebBrowserBase GetPrintBrowser()
        {
            if (internalBrowser == null)
            {
                internalBrowser = new C1WebBrowserBase();
                internalBrowser.Name = "PrintBrowser";
                internalBrowser.CSS = null;
                internalBrowser.Dock = DockStyle.Fill;
                internalBrowser.Edit = false;
                internalBrowser.Mode = D2HWebBrowserModes.Default;
                internalBrowser.SuppressAccessibility = true;
                internalBrowser.Visible = false;
                Controls.Add(internalBrowser);
            }
            return internalBrowser;
        }

        /// <summary>
        /// Returns the chosen path, or null when the dialog is not confirmed. The dialog is
        /// disposed in both cases.
        /// </summary>
        private string GetFileNameToOpenDocument()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = StringResources.OpenSaveFileFilter;
                dialog.DefaultExt = "*.htm";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.FileName;
                }
            }
            return null;
        }

        /// <summary>
        /// Same contract as the open dialog: the chosen path, or null when the dialog is not
        /// confirmed.
        /// </summary>
        private string GetFileNameToSaveDocument()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = StringResources.OpenSaveFileFilter;
                dialog.DefaultExt = "*.htm";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.FileName;
                }
            }
            return null;
        }

        /// <summary>
        /// A true result lets the caller go on. A document that is not dirty returns true without
        /// asking. Yes returns whatever SaveDocument returns, so a failed save also stops the
        /// caller. No returns true, and Cancel returns false.
        /// </summary>
        private bool PromptUserToSaveChanges()
        {
            if (IsDirty)
            {
                switch (ShowMessageBox(StringResources.PromptSaveBeforeClose, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        return SaveDocument(FileName);
                    case DialogResult.No:
                        return true;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            return true;
        }
        #endregion
        #region design/source/preview browser-driven handlers
        /// <summary>
        /// Preview uses its own browser, and Source uses the browser wrapped by Source. Any other
        /// mode yields null, which EnableCurrentBrowser ignores.
        /// </summary>
        private C1WebBrowserBase GetCurrentBrowser()
        {
            switch (Mode)
            {
                case EditorMode.Design:
                    return Design;
                case EditorMode.Source:
                    return Source.WebBrowser;
                case EditorMode.Preview:
                    return Preview;
            }
            return null;
        }

        private void EnableCurrentBrowser(bool value)
        {
            C1WebBrowserBase browser = GetCurrentBrowser();
            if (browser != null)
            {
                browser.Enabled = value;
            }
        }
        #endregion browser-driven dialog handlers
        /// <summary>
        /// Only ReadMode.V0 maps to the XHTML 1.1 doctype. Every other value falls back to XHTML
        /// 1.0 Transitional.
        /// </summary>
        private string GetCurrentDocType()
        {
            switch (defaultXhtmlType)
            {
                case ReadMode.V0:
                    return XhtmlConstants.DocTypes.DoctypeXhtml11;
                default:
                    return XhtmlConstants.DocTypes.DoctypeXhtml10Transitional;
            }
        }

        /// <summary>
        /// These accessors return the named property unchanged, so the property values can be read
        /// through method calls.
        /// </summary>
        private string GetDocumentTitie()
        {
            return NextDocumentTitle;
        }

        private string GetProjectPath()
        {
            return ProjectPath;
        }

        private string GetPath()
        {
            return DocPath;
        }

        private string GetMediaPath()
        {
            return MediaPath;
        }

        private string GetFileName()
        {
            return FileName;
        }

        private bool GetConvertToUTF8()
        {
            return ConvertToUTF8;
        }

        private ReadMode GetXhtmlType()
        {
            return XhtmlType;
        }
        /// <summary>
        /// Reloads the selection and invokes the document change subscribers.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnChanged(object sender, FlagEventArgs e)
        {
            // Clearing the cached range and dialog forces ReloadSelection to rebuild
            // selectionState from the changed document, instead of reusing stale objects.
            isDesignLoaded = true;
            currentRange = null;
            currentDialog = null;
            ReloadSelection(false);
            // The public notification is raised first. The internal documentChangedInt subscribers
            // then receive the original sender and flag arguments.
            OnDocumentChanged(EventArgs.Empty);
            if (documentChangedInt != null)
            {
                documentChangedInt(sender, e);
            }
        }

        private void OnHTMLSelectionChanged(object sender, HtmlEventEventArgs e)
        {
            // In Preview mode there is no editing selection to track, so the only work is
            // forwarding the raw HTML event.
            if (Mode == EditorMode.Preview)
            {
                if (e.HTMLEventObj != null)
                {
                    OnHtmlEvent(e);
                }
                return;
            }

            currentRange = null;
            currentDialog = null;
            ReloadSelection(false);

            // Subscribers are told about the selection change only after a mode switch has
            // completed, and not while the code itself is moving the selection.
            if (wasModeSwitching && !isUpdatingSelection)
            {
                if (e.HTMLEventObj != null)
                {
                    OnHtmlEvent(e);
                }
                if (selectionChanged != null)
                {
                    selectionChanged(this, EventArgs.Empty);
                }
            }
        }

        private void OnBrowserShowContextMenu(object sender, EventArgs e)
        {
            // The control's own ContextMenuStrip is shown at the current mouse position, converted
            // to this control's client coordinates.
            ContextMenuStrip contextMenu = ContextMenuStrip;
            if (contextMenu != null)
            {
                contextMenu.Show(this, PointToClient(MousePosition));
            }
        }

        private void OnBeforeEditorModeChange(object sender, BeforeModeChangeEventArgs e)
        {
            if (beforeModeChange != null)
            {
                beforeModeChange(sender, e);
            }
        }

        /// <summary>
        /// Does nothing while a document is being opened. Outside Preview mode it re-selects the
        /// current selection before raising the focus events.
        /// </summary>
        private void OnBrowserFocusOut(object sender, HtmlEventEventArgs e)
        {
            if (isDocumentOpen)
            {
                return;
            }
            if (Mode != EditorMode.Preview)
            {
                // If isDirty is already set, the handler returns here, so neither the HTML event
                // nor LostFocus is raised for this focus-out.
                if (isDirty)
                {
                    return;
                }
                isDirty = true;
                // Setting isUpdatingSelection keeps ReloadSelection from reacting to the selection
                // events fired by the re-select. The finally block resets both flags to false even
                // if something throws.
                isUpdatingSelection = true;
                try
                {
                    SelectCurrentSimpleSelection(sender as C1WebBrowserBase);
                }
                finally
                {
                    isUpdatingSelection = false;
                    isDirty = false;
                }
            }
            if (e.HTMLEventObj != null)
            {
                OnHtmlEvent(e);
            }
            // Call OnLostFocus() handler if it is not the preview window
            if (Mode != EditorMode.Preview)
            {
                // LostFocus is raised only for the editable browsers. Preview focus changes reach
                // subscribers only through the HTML event.
                OnLostFocus(EventArgs.Empty);
            }
        }

        private void OnBrowserFocusIn(object sender, HtmlEventEventArgs e)
        {
            // Making this control the container's active control keeps WinForms focus tracking in
            // step with focus that was gained inside the browser.
            ContainerControl container = ComHelper.GetContainerControl(this);
            if (container != null)
            {
                container.ActiveControl = this;
            }
            if (e.HTMLEventObj != null)
            {
                OnHtmlEvent(e);
            }
        }

        private void OnSourceModeDocumentLoaded(object sender, EventArgs e)
        {
            InitValidateErrorMarkup();
        }

        private void OnDesignModeDocumentLoaded(object sender, EventArgs e)
        {
            // The three edit designers are registered on every design document load, because each
            // load produces a new document.
            HtmlDocument doc2 = designBrowser.Document;
            ComHelper.AddEditDesigner(doc2, scriptBridge);
            ComHelper.AddEditDesigner(doc2, commandRouter);
            ComHelper.AddEditDesigner(doc2, toolbarHandler);
        }

        private void OnPreviewModeDocumentLoaded(object sender, EventArgs e)
        {
            // A new EventDesigner bound to this control is registered each time a preview document
            // is loaded.
            ComHelper.AddEditDesigner(previewBrowser.Document, new EventDesigner(this));
        }

        private void _validateErrorGrid_OnGotoError(object sender, ErrorSelectedEventArgs e)
        {
            // Uses the current formatter to map the error to a position in the source view, then
            // moves keyboard focus there.
            if (e.Error() != null)
            {
                Source.SelectError(e.Error(), currentFormatter);
                browserSource.Focus();
            }
        }

        /// <summary>
        /// Decides whether the browser should treat a drop as handled. In Preview mode the drop
        /// context is not touched.
        /// </summary>
        private void OnBrowserBeforeDrop(object sender, DropContext e)
        {
            if (Mode == EditorMode.Design)
            {
                // Do not use cached object
                currentRange = null;
                // The selection is reloaded by display pointer, so the cached state matches the
                // drop position rather than a stale caret.
                currentDialog = null;
                ReloadSelection(true);
            }
            if (shortcutHandler.IsDraggingData(e.Data()))
            {
                if (Mode == EditorMode.Design)
                {
                    // A drag that started inside this editor is marked as not handled. A drag from
                    // outside is marked as handled only when CanDoDragAndDrop accepts the drop
                    // context.
                    if (shortcutHandler.IsLocalDrag())
                    {
                        e.SetHandled(false);
                    }
                    else
                    {
                        e.SetHandled(shortcutHandler.CanDoDragAndDrop(e));
                    }
                }
                else if (Mode == EditorMode.Source)
                {
                    e.SetHandled(shortcutHandler.CanDoDragAndDrop(e));
                }
            }
        }

        /// <summary>
        /// After the design browser's clipboard changes, a selection that ends in an empty table
        /// cell during an internal drag deletes that cell. The cell element is released whenever
        /// one was found.
        /// </summary>
        private void OnDesignBrowserClipboardChanged(object sender, EventArgs e)
        {
            HtmlElement lastElement = null;
            if (IsSelectionEndingWithEmptyCell(out lastElement))
            {
                if (shortcutHandler.IsInternalDrag())
                {
                    shortcutHandler.DeleteTableCell(lastElement);
                }
                ComHelper.Release(lastElement);
            }
        }
        #region mouse events forwarding

        /// <summary>
        /// Forwards every HTML event, then translates mouse events into the matching WinForms
        /// events. Event types not listed here are only forwarded.
        /// </summary>
        private void OnBrowserHTMLEvent(object sender, HtmlEventEventArgs e)
        {
            if (e.HTMLEventObj == null)
            {
                return;
            }
            OnHtmlEvent(e);
            // forward
            if (e.Type == HtmlEventTypes.Click)
            {
                // Click and DoubleClick follow the control's StandardClick and StandardDoubleClick
                // styles. The mouse-click variants are raised in every case.
                if (GetStyle(ControlStyles.StandardClick))
                {
                    OnClick(EventArgs.Empty);
                }
                OnMouseClick(GetMouseEventArgs(e.HTMLEventObj));
            }
            else if (e.Type == HtmlEventTypes.DoubleClick)
            {
                if (GetStyle(ControlStyles.StandardDoubleClick))
                {
                    OnDoubleClick(EventArgs.Empty);
                }
                OnMouseDoubleClick(GetMouseEventArgs(e.HTMLEventObj));
            }
            else if (e.Type == HtmlEventTypes.MouseDown)
            {
                OnMouseDown(GetMouseEventArgs(e.HTMLEventObj));
            }
            else if (e.Type == HtmlEventTypes.MouseUp)
            {
                OnMouseUp(GetMouseEventArgs(e.HTMLEventObj));
            }
            else if (e.Type == HtmlEventTypes.MouseMove)
            {
                OnMouseMove(GetMouseEventArgs(e.HTMLEventObj));
            }
            else if (e.Type == HtmlEventTypes.MouseOver)
            {
                // A null FromElement means the pointer came from outside the document, so it is
                // reported as entering the control. Moves between elements inside the document are
                // ignored.
                if (e.HTMLEventObj.FromElement == null)
                {
                    OnMouseEnter(EventArgs.Empty);
                }
            }
            else if (e.Type == HtmlEventTypes.MouseOut)
            {
                // Likewise, a null ToElement means the pointer left the document, not just one
                // element.
                if (e.HTMLEventObj.ToElement == null)
                {
                    OnMouseLeave(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Treats the browser's button value as a bit set: 1 is left, 2 is right and 4 is middle.
        /// For example, 5 gives Left|Middle and 7 gives all three. Click count and wheel delta are
        /// always zero.
        /// </summary>
        private MouseEventArgs GetMouseEventArgs(IHTMLEventObj obj)
        {
            MouseButtons buttons = MouseButtons.None;
            if (obj.Button == 1 || obj.Button == 3 || obj.Button == 5 || obj.Button == 7)
            {
                buttons |= MouseButtons.Left;
            }
            if (obj.Button == 2 || obj.Button == 3 || obj.Button == 6 || obj.Button == 7)
            {
                buttons |= MouseButtons.Right;
            }
            if (obj.Button == 4 || obj.Button == 5 || obj.Button == 6 || obj.Button == 7)
            {
                buttons |= MouseButtons.Middle;
            }
            return new MouseEventArgs(buttons, 0, obj.ClientX, obj.ClientY, 0);
        }

        private void OnBrowserDragEvent(object sender, DragNotifyArgs e)
        {
            if (e.Kind() == DragEventKind.DragEnter)
            {
                OnDragEnter(e.Args());
            }
            else if (e.Kind() == DragEventKind.DragOver)
            {
                OnDragOver(e.Args());
            }
            else if (e.Kind() == DragEventKind.DragLeave)
            {
                // DragLeave carries no drag data, so the base handler receives empty arguments.
                OnDragLeave(EventArgs.Empty);
            }
            else if (e.Kind() == DragEventKind.DragDrop)
            {
                OnDragDrop(e.Args());
            }
        }
        #endregion
        /// <summary>
        /// Runs once after activation, when selection is enabled and the browser is ready. The flag
        /// is cleared even in Preview mode, where no browser is focused.
        /// </summary>
        private void OnActivated(object sender, EventArgs e)
        {
            if (isSelectionEnabled && isBrowserReady)
            {
                C1WebBrowserBase browser = null;
                if (Mode == EditorMode.Design)
                {
                    browser = Design;
                }
                else if (Mode == EditorMode.Source)
                {
                    browser = Source.WebBrowser;
                }
                if (browser != null && browser.Document != null)
                {
                    Form form = FindForm();
                    // Records whether the form had focus before the browser takes it, so it can be
                    // brought back to the front if focusing the body moved focus away.
                    bool shouldBring = form != null && form.ContainsFocus;
                    // The caret is placed at position 0,0 before the body receives focus.
                    ComHelper.SetCursorPos(browser.Document, 0, 0);
                    (browser.Document.body as IHTMLElement2).focus();
                    if (shouldBring && !form.ContainsFocus)
                    {
                        form.BringToFront();
                    }
                }
                isSelectionEnabled = false;
            }
        }

        #region common events handlers
        /// <summary>
        /// These handlers re-raise the source view's mouse and click events as this control's
        /// events, passing the original arguments unchanged.
        /// </summary>
        private void _browserSource_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        private void _browserSource_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        private void _browserSource_MouseClick(object sender, MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }

        private void _browserSource_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        private void _browserSource_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        private void _browserSource_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        private void _browserSource_MouseLeave(object sender, EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        private void _browserSource_MouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        private void _browserSource_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }
        #endregion
        private void HandleBeforeSave(object sender, CancelEventArgs e)
        {
            // The same CancelEventArgs instance is passed on, so a Cancel set during OnBeforeSave
            // is visible to the sender.
            OnBeforeSave(e);
        }

        private void HandleAfterSave(object sender, EventArgs e)
        {
            OnAfterSave(e);
        }

        private void OnClipboardChanged(object sender, EventArgs e)
        {
            // Raised with this control as the sender instead of the original sender.
            if (ClipboardChanged != null)
            {
                ClipboardChanged(this, e);
            }
        }
        internal event EventHandler ClipboardChanged;
        // Implementing INotifyPropertyChanged
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Reads the delegate field without taking syncLock and does nothing when there are no
        /// subscribers.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The interface event is implemented explicitly, so it is reachable only through an
        /// INotifyPropertyChanged reference. Adding and removing handlers both lock syncLock.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
            add {
                lock (syncLock)
                {
                    _propertyChanged += value;
                }
            }
            remove {
                lock (syncLock)
                {
                    _propertyChanged -= value;
                }
            }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.errorSink = new C1.Win.NormeRel.Internal.ErrorListView();
            this.designBrowser = new C1.Win.NormeRel.Internal.C1WebBrowserBase();
            this.previewBrowser = new C1.Win.NormeRel.Internal.C1WebBrowserBase();
            this.SuspendLayout();
            // 
            // _sourceContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "_sourceContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer.Panel2Collapsed = true;
            this.splitContainer.Size = new System.Drawing.Size(204, 100);
            this.splitContainer.SplitterDistance = 203;
            this.splitContainer.TabIndex = 0;
            this.splitContainer.Visible = false;
            // 
            // _sourceContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.errorSink);
            // 
            // _browser
            // 
            this.designBrowser.CSS = null;
            this.designBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.designBrowser.Edit = true;
            this.designBrowser.Location = new System.Drawing.Point(0, 0);
            this.designBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.designBrowser.Mode = C1.Win.NormeRel.Internal.D2HWebBrowserModes.ShowImages;
            this.designBrowser.Name = "_browser";
            this.designBrowser.ShowComments = true;
            this.designBrowser.Size = new System.Drawing.Size(204, 185);
            this.designBrowser.SuppressAccessibility = true;
            this.designBrowser.TabIndex = 0;
            this.designBrowser.Visible = false;
            // 
            // _browserPreview
            // 
            this.previewBrowser.CSS = null;
            this.previewBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewBrowser.Edit = false;
            this.previewBrowser.Location = new System.Drawing.Point(0, 0);
            this.previewBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.previewBrowser.Mode = C1.Win.NormeRel.Internal.D2HWebBrowserModes.ShowAllMedia;
            this.previewBrowser.Name = "_browserPreview";
            this.previewBrowser.Size = new System.Drawing.Size(204, 185);
            this.previewBrowser.SuppressAccessibility = true;
            this.previewBrowser.TabIndex = 2;
            // 
            // errorSink
            // 
            this.errorSink.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorSink.Size = new System.Drawing.Size(204, 185);
            // 
            // NormeRel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.previewBrowser);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.designBrowser);
            this.Name = "NormeRel";
            this.Size = new System.Drawing.Size(204, 185);
            this.ResumeLayout(false);
        }
        #endregion

        private partial class ClipboardHtmlHandler
        {
            /// <summary>
            /// Header keys of the Windows clipboard HTML format, each followed by a colon and a
            /// byte offset into the clipboard data.
            /// </summary>
            private const string StartFragmentKey = "StartFragment";
            private const string EndFragmentKey = "EndFragment";
            private const string StartSelectionKey = "StartSelection";
            private const string EndSelectionKey = "EndSelection";
            private const string EndHtmlKey = "EndHTML";
            /// <summary>
            /// Wraps a fragment in one root element that declares the default XHTML namespace and a
            /// c1 prefix, so a fragment with several top-level nodes can load as XML. {0:s} is
            /// where the markup goes.
            /// </summary>
            private const string RootTemplate = "<root xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:c1=\"http://ns.example\">{0:s}</root>";

            private NormeRel editor;
            private StringBuilder html;
            private XmlDocument xmlDoc;
            private XHTMLConverter converter;
            private List<string> blockTagCache;
            private List<string> inlineTagCache;
            /// <summary>
            /// Character positions taken from the clipboard header. ResetOffsets sets each one to
            /// -1, meaning not found yet.
            /// </summary>
            private int startFragmentOffset;
            private int endFragmentOffset;
            private int startSelectionOffset;
            private int endSelectionOffset;
            private int endHtmlOffset;

            public ClipboardHtmlHandler(NormeRel editor)
            {
                this.editor = editor;
                html = new StringBuilder();
                xmlDoc = new XmlDocument();
                converter = new XHTMLConverter(36);
                // Both tag lists are built on first request and then reused for the lifetime of
                // the handler.
                blockTagCache = null;
                inlineTagCache = null;
            }

            /// <summary>
            /// True only when all five header values have been parsed since the last ResetOffsets.
            /// </summary>
            private bool HasAllOffsets()
            {
                return startFragmentOffset != -1 && endFragmentOffset != -1
                    && startSelectionOffset != -1 && endSelectionOffset != -1
                    && endHtmlOffset != -1;
            }

            /// <summary>
            /// Changes offset only when the line starts with key and splits into exactly two
            /// numeric parts. The header gives a byte count, which is clamped to the data length
            /// and decoded as UTF-8. The resulting character count becomes the offset, so 10 bytes
            /// that include one two-byte character give an offset of 9.
            /// </summary>
            private void ParseHeaderOffset(string line, string key, byte[] data, ref int offset)
            {
                if (line.StartsWith(key))
                {
                    string[] parts = line.Split(new char[] { ':' });
                    int byteCount;
                    if (parts.Length == 2 && int.TryParse(parts[1], out byteCount))
                    {
                        int length = data.GetLength(0);
                        if (byteCount > length)
                        {
                            byteCount = length;
                        }
                        string prefix = Encoding.UTF8.GetString(data, 0, byteCount);
                        offset = prefix.Length;
                    }
                }
            }

            private bool HasHtmlFormat()
            {
                // Compares against the standard HTML clipboard format name, stopping at the first
                // match.
                foreach (string format in Clipboard.GetDataObject().GetFormats())
                {
                    if (format == DataFormats.Html)
                    {
                        return true;
                    }
                }
                return false;
            }

            private void ResetOffsets()
            {
                startFragmentOffset = -1;
                endFragmentOffset = -1;
                startSelectionOffset = -1;
                endSelectionOffset = -1;
                endHtmlOffset = -1;
                // Clears the buffered HTML as well, so every parse starts from an empty builder.
                html.Length = 0;
            }

            private List<string> GetBlockTags()
            {
                // The cached list is non-null even when it is empty, so a validator with no
                // elements is queried only once.
                if (blockTagCache == null)
                {
                    blockTagCache = GetTagsByCategory(XhtmlConverter.ElementKind.Container);
                }
                return blockTagCache;
            }

            private List<string> GetInlineTags()
            {
                if (inlineTagCache == null)
                {
                    inlineTagCache = GetTagsByCategory(XhtmlConverter.ElementKind.Inline);
                }
                return inlineTagCache;
            }

            /// <summary>
            /// Collects the names of the validator's elements whose kind matches, in the
            /// validator's order. If the validator has no elements, the result is an empty list.
            /// </summary>
            private List<string> GetTagsByCategory(XhtmlConverter.ElementKind kind)
            {
                List<string> tags = new List<string>();
                XhtmlConverter validatorConverter = editor.XMLValidator.GetConverter();
                if (validatorConverter.HasElements())
                {
                    foreach (XhtmlConverter.ElementInfo info in validatorConverter.ElementList())
                    {
                        if (info.Kind == kind)
                        {
                            tags.Add(info.Name);
                        }
                    }
                }
                return tags;
            }

            /// <summary>
            /// Replaces the design selection with markup, but only when the selection has exactly
            /// one text range. Otherwise nothing is pasted and false is returned.
            /// </summary>
            private bool PasteHtml(string markup)
            {
                bool pasted = false;
                IHTMLSelectionObject2 selection = editor.Design.Document.selection as IHTMLSelectionObject2;
                object ranges = selection.createRangeCollection();
                // The selection object is released once the range collection has been obtained.
                // Each range and the collection are released after use.
                ComHelper.Release(selection);
                IHTMLTxtRangeCollection collection = ranges as IHTMLTxtRangeCollection;
                if (collection != null && collection.length == 1)
                {
                    foreach (IHTMLTxtRange range in collection)
                    {
                        range.pasteHTML(markup);
                        ComHelper.Release(range);
                    }
                    pasted = true;
                }
                if (ranges != null)
                {
                    ComHelper.Release(ranges);
                }
                return pasted;
            }

            /// <summary>
            /// Inserts markup at a drop location in the current editable browser. Every path,
            /// including the one with no browser, returns true.
            /// </summary>
            private bool DropHtmlAt(string markup, DropContext context)
            {
                C1WebBrowserBase browser = editor.Mode == EditorMode.Design ? editor.Design : editor.Source.WebBrowser;
                if (browser == null)
                {
                    return true;
                }
                IHTMLElement body = browser.Document.body;
                IHTMLTxtRange range = (body as IHTMLBodyElement).createTextRange();
                ComHelper.Release(body);
                // The drop location arrives in screen coordinates and is converted to the
                // browser's client coordinates before the range is moved there.
                Point point = browser.PointToClient(new Point(context.Location().X, context.Location().Y));
                bool atElement = MoveRangeToPointElement(browser.Document, range, point);
                bool endsWithBlock = false;
                // Detects markup that ends with a closing block tag. For example, "<p>x</p>" ends
                // with "p>" when "p" is in the block list. The comparison ignores case.
                foreach (string tag in GetBlockTags())
                {
                    if (markup.EndsWith(tag + ">", StringComparison.OrdinalIgnoreCase))
                    {
                        endsWithBlock = true;
                        break;
                    }
                }
                uint effect = context.Effect();
                // The drop target receives a drop with an empty data object and the context's key
                // state and location. The effect it returns is written back to the context, and
                // the markup is then inserted here instead.
                context.DropTarget().Drop(new DataObject(), context.KeyState(), context.Location(), ref effect);
                context.SetEffect(effect);
                // When the range landed on an element and the markup ends with a block, a trailing
                // &nbsp; is added. "<p>x</p>" is pasted as "<p>x</p>&nbsp;", which leaves content
                // after the block for the selection.
                range.pasteHTML(atElement && endsWithBlock ? markup + "&nbsp;" : markup);
                range.select();
                ComHelper.Release(range);
                return true;
            }
        }
    }
}
