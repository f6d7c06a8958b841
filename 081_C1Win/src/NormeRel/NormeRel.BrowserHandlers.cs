/*
 * Handles the editor control's browser events, clipboard and drag-drop commands, item and dialog
 * lookup, and document bookkeeping. Events from the design, source and preview browsers arrive in
 * these handlers. The handlers clear the cached selection ranges, refresh _currentScope and
 * _selection through ReloadSelection, and re-raise the events as the control's own mouse, focus,
 * drag, selection and change events. Table alignment, clipboard commands and new link items all
 * work on the ranges returned by GetSelectionRanges. Alignment runs inside a transaction that is
 * committed only when the helper reports success. The flags _lockSelectionChanged and
 * _focusOutHandlerLocked are shared between handlers, so reselecting text during focus-out does
 * not reload the selection or re-enter the handler.
 */
namespace C1.Win.NormeRel
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml;
	using C1.Win.NormeRel.Internal;
	using C1.Win.NormeRel.Internal.HTML;
	using C1.Win.NormeRel.UICustomization;
	using C1.Win.Xhtml;
	using static C1.Win.Xhtml.Const;
	using Common = C1.Win.NormeRel.Internal.Common;
	using HorizontalAlignment = C1.Win.NormeRel.UICustomization.HorizontalAlignment;
	using VerticalAlignment = C1.Win.NormeRel.UICustomization.VerticalAlignment;
	using StringResources = C1.Win.NormeRel.Internal.StringResources;

	public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
	{
		/// <summary>
		/// Returns silently when nothing is selected or when the helper says alignment cannot run.
		/// If ExecuteAlign reports success, the transaction is committed before the selection is
		/// moved. A false result or any exception rolls it back and leaves the selection as it was.
		/// </summary>
		private void ProcessTableImp(HorizontalAlignment hAlignment, VerticalAlignment vAlignment)
		{
			C1TextRange textRanges = GetSelectionRanges();
			if (textRanges == null || textRanges.Count == 0)
				return;

			XHTMLTableHelper helper = new XHTMLTableHelper(textRanges);
			if (!helper.CanExecuteAlign())
				return;

			// The whole alignment is grouped as one change named by sTransactionChangeItem.
			BeginTransaction(StringResources.sTransactionChangeItem);
			try
			{
				XmlNode currentNode;
				if (helper.ExecuteAlign(hAlignment, vAlignment, out currentNode))
				{
					CommitTransaction();
					// When the helper returns a node, a Range moves the selection onto it.
					// Otherwise _selection is rebuilt for the current scope from fresh selection
					// ranges.
					if (currentNode != null)
					{
						Range range = new Range(this);
						range.MoveToNode(currentNode);
						range.Select();
					}
					else
					{
						_selection.Reload(_currentScope, GetSelectionRanges());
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
				// The exception is swallowed after the rollback, so a failed alignment never
				// reaches the caller.
				RollbackTransaction();
			}


		}

		/// <summary>
		/// Initializes dialogs before edit
		/// </summary>
		private void InitDialogs()
		{
			// _customDialogs is built with false and _standardDialogs with true. GetDialogByIndex
			// takes a dialog from _customDialogs when it is non-null and falls back to
			// _standardDialogs otherwise.
			_customDialogs = new C1.Win.NormeRel.UICustomization.CustomDialogs(false);
			_standardDialogs = new C1.Win.NormeRel.UICustomization.CustomDialogs(true);
		}

		/// <summary>
		/// Disposes dialogs after edit
		/// </summary> 
		private void ReleaseDialogs()
		{
			// Both fields are set to null after disposal, so a second call does nothing.
			// GetDialogByIndex dereferences them, so InitDialogs must run again before it is used.
			if (_customDialogs != null)
				_customDialogs.Dispose();

			if (_standardDialogs != null)
				_standardDialogs.Dispose();

			_standardDialogs = null;
			_customDialogs = null;
		}

		private void InitDocument()
		{
			// Customization is reset with an empty string, then a new document is loaded from the
			// template with no base Uri.
			LoadCustomization("");
			LoadXml(GetNewDocumentHTML(), (Uri)null);
		}

		private string GetNewDocumentHTML()
		{
			// Each call uses up a title number, because reading NextDocumentTitle advances the
			// counter.
			return string.Format(NewDocumentHTML, this.NextDocumentTitle);
		}

		///<summary>
		/// Gets the next generic document title
		///</summary>
		internal string NextDocumentTitle
		{
			// Reading this property has a side effect. When _defaultTitle is set, each get returns
			// the title followed by the counter and then increments _documentCounter. With
			// _defaultTitle "Doc" and a counter of 3, it returns "Doc 3" and the counter becomes
			// 4. When _defaultTitle is null or empty, the result is empty and the counter is
			// unchanged.
			get
			{
				string title = string.Empty;
				if (!string.IsNullOrEmpty(_defaultTitle))
				{
					title = string.Format("{0} {1}", _defaultTitle, _documentCounter);
					_documentCounter++;
				}
				return title;
			}
		}

		/// <summary>
		/// Returns XHTML item object by its index
		/// </summary>
		/// <param name="index">XHTML tag index</param>
		/// <param name="isNewItem">Indicates the object will be inserted or modified</param>
		private XHTMLItemBase GetItemByIndex(XHTMLTagIndexes index, bool isNewItem)
		{
			// Each tag index gets a new item bound to this editor. Anchor becomes a bookmark or a
			// hyperlink depending on Selection.IsBookmark. Unknown indexes give null, which passes
			// through both later checks and is returned.
			XHTMLItemBase item = null;

			switch (index)
			{
				case XHTMLTagIndexes.Table:
					item = new XHTMLTableItem(this);
					break;
				case XHTMLTagIndexes.TableRow:
					item = new XHTMLRowItem(this);
					break;
				case XHTMLTagIndexes.TableCell:
					item = new XHTMLCellItem(this);
					break;
				case XHTMLTagIndexes.TableColumn:
					item = new XHTMLColumnItem(this);
					break;
				case XHTMLTagIndexes.Image:
					item = new XHTMLImageItem(this);
					break;
				case XHTMLTagIndexes.Object:
					item = new XHTMLFlashMovieItem(this);
					break;
				case XHTMLTagIndexes.Anchor:
					if (Selection.IsBookmark)
						item = new XHTMLBookmarkItem(this);
					else
						item = new XHTMLHyperlinkItem(this);
					break;
				case XHTMLTagIndexes.Bookmark:
					item = new XHTMLBookmarkItem(this);
					break;
				case XHTMLTagIndexes.Hyperlink:
					item = new XHTMLHyperlinkItem(this);
					break;
				default: item = null;
					break;
			}
			if (item != null)
			{
				item.DocumentName = this.FileName;
			}
			// A new bookmark or hyperlink is seeded from the trimmed selection. It is marked empty
			// when the selection has no text or is a single horizontal rule. Its text comes from
			// Common.GetTextForDialogs together with that empty flag.
			if (isNewItem)
			{
				if (item is XHTMLBookmarkItem || item is XHTMLHyperlinkItem)
				{
					C1TextRange textRanges = GetSelectionRanges();
					textRanges.Trim();
					string txt = textRanges.Text;
					bool isHR = textRanges.Count == 1 && textRanges[0].IsHorizontalRuleSelected();

					if (item is XHTMLBookmarkItem)
					{
						XHTMLBookmarkItem bmk = item as XHTMLBookmarkItem;
						// The | operator here is a non-short-circuit OR on two already computed
						// bools, so it gives the same result as ||.
						bmk.SetEmpty(textRanges.IsEmpty | isHR);
						bmk.SetText(Common.GetTextForDialogs(textRanges.Text, bmk.IsEmpty));
					}
					else
					{
						XHTMLHyperlinkItem hlk = item as XHTMLHyperlinkItem;
						hlk.SetEmpty(textRanges.IsEmpty | isHR);
						hlk.SetText(Common.GetTextForDialogs(textRanges.Text, hlk.IsEmpty));
					}
				}
			}
			return item;
		}

		/// <summary>
		/// Returns XHTML item object dialog by its index
		/// </summary>
		/// <param name="index">XHTML tag index</param>
		private object GetDialogByIndex(XHTMLTagIndexes index)
		{
			// Returns the custom dialog when one is set and the standard one otherwise. Anchor
			// resolves through Selection.IsBookmark, the same way GetItemByIndex does, so both
			// calls pick the same kind while the selection stays unchanged. Both dialog fields are
			// dereferenced, so InitDialogs must have run first.
			switch (index)
			{
				case XHTMLTagIndexes.Table:
					return _customDialogs.TableDialog != null ? _customDialogs.TableDialog : _standardDialogs.TableDialog;
				case XHTMLTagIndexes.TableRow:
					return _customDialogs.TableRowDialog != null ? _customDialogs.TableRowDialog : _standardDialogs.TableRowDialog;
				case XHTMLTagIndexes.TableCell:
					return _customDialogs.TableCellDialog != null ? _customDialogs.TableCellDialog : _standardDialogs.TableCellDialog;
				case XHTMLTagIndexes.TableColumn:
					return _customDialogs.TableColumnDialog != null ? _customDialogs.TableColumnDialog : _standardDialogs.TableColumnDialog;
				case XHTMLTagIndexes.Image:
					return _customDialogs.ImageDialog != null ? _customDialogs.ImageDialog : _standardDialogs.ImageDialog;
				case XHTMLTagIndexes.Object:
					return _customDialogs.FlashMovieDialog != null ? _customDialogs.FlashMovieDialog : _standardDialogs.FlashMovieDialog;
				case XHTMLTagIndexes.Anchor:
					if (Selection.IsBookmark)
						return _customDialogs.BookmarkDialog != null ? _customDialogs.BookmarkDialog : _standardDialogs.BookmarkDialog;
					else
						return _customDialogs.HyperlinkDialog != null ? _customDialogs.HyperlinkDialog : _standardDialogs.HyperlinkDialog;
				case XHTMLTagIndexes.Hyperlink:
					return _customDialogs.HyperlinkDialog != null ? _customDialogs.HyperlinkDialog : _standardDialogs.HyperlinkDialog;
				case XHTMLTagIndexes.Bookmark:
					return _customDialogs.BookmarkDialog != null ? _customDialogs.BookmarkDialog : _standardDialogs.BookmarkDialog;
				default: return null;
			}
		}

		/// <summary>
		/// Returns an error message for undefined element
		/// </summary>
		/// <param name="index">XHTML tag index</param>
		private string GetItemMissingMessage(XHTMLTagIndexes index)
		{
			// Only the table, row and cell indexes have a message. Every other index yields an
			// empty string.
			switch (index)
			{
				case XHTMLTagIndexes.Table:
					return StringResources.sXHTMLMissingTable;
				case XHTMLTagIndexes.TableRow:
					return StringResources.sXHTMLMissingTableRow;
				case XHTMLTagIndexes.TableCell:
					return StringResources.sXHTMLMissingTableCell;
			}
			return string.Empty;
		}

		/// <summary>
		/// Subscribes or unsubscribes on XHTML object events
		/// </summary>
		private void ConnectItemEvents(bool subscribe, XHTMLItemBase item, XHTMLTagIndexes index)
		{
			// Every item gets item_PropertiesChanged, and table, row, column and cell items also
			// get item_TablePropertiesChanged. Removing with a new delegate works because delegate
			// removal matches on target and method. Pass the same index when unsubscribing so that
			// both handlers are removed.
			if (subscribe)
				item.ItemPropertiesChanged += new EventHandler(item_PropertiesChanged);
			else
				item.ItemPropertiesChanged -= new EventHandler(item_PropertiesChanged);

			if (index == XHTMLTagIndexes.Table || index == XHTMLTagIndexes.TableRow
							|| index == XHTMLTagIndexes.TableColumn || index == XHTMLTagIndexes.TableCell)
			{
				if (subscribe)
					item.ItemPropertiesChanged += new EventHandler(item_TablePropertiesChanged);
				else
					item.ItemPropertiesChanged -= new EventHandler(item_TablePropertiesChanged);
			}
		}

		/// <summary>
		/// Sets the dirty flag of editor and raises a DocumentChanged event
		/// </summary>
		private void item_PropertiesChanged(object sender, EventArgs e)
		{
			// Any property change on an edited item is reported as a document change through
			// RaiseOnChanged.
			DocumentChangedEventArgs args = new DocumentChangedEventArgs(false);
			RaiseOnChanged(args);
		}

		/// <summary> 
		/// Refreshes selection on table modifying
		/// </summary>
		private void item_TablePropertiesChanged(object sender, EventArgs e)
		{
			// Reloads the selection so that it reflects the table item's new properties.
			this.ReloadSelection();
		}

		/// <summary>
		/// Indicates whether IDataObject is paste acceptable
		/// </summary>
		/// <param name="dataObject">IDataObject to test</param>
		/// <param name="textOnly">Indicates only text paste is allowed</param>
		/// <returns>True if dataObject is acceptable</returns>
		private bool DataObjectHasFiles(DataObject dataObject, bool textOnly)
		{
			//check if clipboard data contains files
			if (dataObject.ContainsFileDropList())
			{
				// loop through files
				var files = dataObject.GetFileDropList();

				// Returns true at the first accepted file. Text and markup extensions are always
				// accepted, and image extensions only when textOnly is false. With textOnly true,
				// the list a.png, b.txt returns true at b.txt, while a list holding only a.png
				// returns false.
				foreach (string file in files)
				{
					// The extension is lower-cased with the invariant culture, so "A.JPG" matches
					// ".jpg". A file without an extension yields an empty string and matches
					// nothing.
					string fileExt = Path.GetExtension(file).ToLowerInvariant();
					bool isFile = (fileExt == ".jpeg" || fileExt == ".jpg" || fileExt == ".png"
						|| fileExt == ".bmp" || fileExt == ".tif" || fileExt == ".tiff" || fileExt == ".exf"
						|| fileExt == ".exif" || fileExt == ".ico" || fileExt == ".wmf" || fileExt == ".emf" || fileExt == ".gif");
					bool isTxt = (fileExt == ".txt");
					bool isHTM = (fileExt == ".htm" || fileExt == ".html" || fileExt == ".xml");
					if ((isTxt || isHTM || (!textOnly && isFile)))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Execute editor command in activeX
		/// </summary>
		/// <param name="command">Command to execute</param>
		private void ExecuteClipboardCommand(string command)
		{
			// Before either kind of paste in Design or Source mode, Common.CorrectClipboardBuffer
			// is applied, so the paste below reads the corrected buffer.
			if (command == "Paste" || command == "PasteAsText")
			{
				if (Mode == EditorMode.Design || Mode == EditorMode.Source)
				{
					Common.CorrectClipboardBuffer(this);
				}
			}
			// In Design mode, PreProcessClipboardPaste may handle Paste, and a fully selected
			// table is cut through Common.CutTable; both cases return early. All other commands go
			// to the design browser. Source mode always pastes as text, and Preview acts only on
			// Copy and ignores other commands.
			switch (Mode)
			{
				case EditorMode.Design:
					IHTMLDocument2 doc = Design.Document;
					if (command == "Paste")
					{
						if (PreProcessClipboardPaste())
							return;
					}
					else if (command == "Cut")
					{
						IHTMLElement wholeTable = Common.GetWholeSelectedTable(doc);
						if (wholeTable != null)
						{
							Common.CutTable(doc, wholeTable);
							// The COM element returned by GetWholeSelectedTable is released
							// immediately after the cut.
							Common.ReleaseComObject(wholeTable);
							return;
						}
					}
					Design.ExecuteCommand(command);
					break;
				case EditorMode.Source:
					Source.ExecuteCommand(command == "Paste" ? "PasteAsText" : command);
					break;
				case EditorMode.Preview:
					if (command == "Copy")
						Preview.ExecuteCommand(command);
					break;
			}
		}

		/// <summary>
		/// Builds the inner text for an xml node
		/// </summary>
		private void BuildNodeText(StringBuilder text, XmlNode node)
		{
			// Appends the visible text of node recursively. Text nodes add their value, whitespace
			// nodes add one space, and media children and col/colgroup elements add nothing.
			string name = node.Name.ToLowerInvariant();
			if (node.NodeType == XmlNodeType.Text)
				text.Append(node.Value);
			else if (node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace)
				text.Append(" ");
			else
			{
				if (XmlNodeHelper.IsObjectChildTag(name) || name == "col" || name == "colgroup")
				{
					//media children and tables' columns wont appear in displayed text
				}
				else
				{
					for (int i = 0; i < node.ChildNodes.Count; i++)
					{
						this.BuildNodeText(text, node.ChildNodes[i]);
					}
					// After an element's children are added, an object tag adds character 1 as a
					// placeholder and br adds '\n'. Block, table-content and list-item elements
					// other than body add a '\0' boundary marker. They skip it when the text
					// already ends with one, so nested blocks produce a single marker.
					if (XmlNodeHelper.IsObjectTag(name, true))
						text.Append((char)1);
					else if (name == "br")
						text.Append('\n');
					else if (text.Length == 0 || text[text.Length - 1] != '\0')
					{
						if (name != "body"
							&& (C1.Win.Xhtml.Common.StandardBlockXHTMLElements.Contains(name)
							|| Common.TableContentXHTMLElements.Contains(name)
							|| Common.ListItemXHTMLElements.Contains(name)))
						{
							//line breaks to signify element boundaries
							text.Append('\0');
						}
					}
				}
			}
			// At the end of body every '\0' marker becomes '\n'. For a body holding two block
			// elements with texts "a" and "b", the text grows to "a\0b\0" and ends as "a\nb\n".
			if (name == "body")
			{
				//just display line breaks as newlines
				text.Replace('\0', '\n');
			}
		}



		/// <summary>
		/// Does nothing outside Design mode or while _lockSelectionChanged is set, and keeps the
		/// old selection when no ranges come back. Otherwise _currentScope is set to the ranges'
		/// node before _selection is reloaded with it.
		/// </summary>
		private void ReloadSelection(bool byDisplayPointer)
		{
			if (!_lockSelectionChanged && Mode == EditorMode.Design)
			{
				C1TextRange textRanges = GetSelectionRanges(byDisplayPointer);
				if (textRanges != null)
				{
					this._currentScope = textRanges.Node;
					_selection.Reload(_currentScope, textRanges);
				}
			}
		}

		/// <summary>
		/// Re-selects the browser's current selection. A control range is always selected again,
		/// but a text range only when the selection holds exactly one range, so multi-range
		/// selections are left as they are. COM objects are released on the normal path, and any
		/// exception is swallowed so focus handling continues.
		/// </summary>
		private void SelectCurrentSimpleSelection(C1WebBrowserBase browser)
		{
			if (browser == null)
				return;
			try
			{
				object selection = browser.Document != null ? browser.Document.selection : null;
				if (selection != null)
				{
					IHTMLSelectionObject selectionObject = selection as IHTMLSelectionObject;
					if (selectionObject != null)
					{
						object range = selectionObject.CreateRange();
						if (range != null)
						{
							if (range is IHTMLControlRange)
							{
								(range as IHTMLControlRange).Select();
							}
							else if (range is IHTMLTxtRange)
							{
								//Count of ranges of inner selection
								IHTMLSelectionObject2 innerSelection = selectionObject as IHTMLSelectionObject2;
								if (innerSelection != null)
								{
									object rangeCollection = innerSelection.createRangeCollection();
									if (rangeCollection != null)
									{
										IHTMLTxtRangeCollection txtCollection = rangeCollection as IHTMLTxtRangeCollection;
										if (txtCollection != null && txtCollection.length == 1)
											(range as IHTMLTxtRange).select();
										Common.ReleaseComObject(rangeCollection);
									}
								}
							}
							Common.ReleaseComObject(range);
						}
					}
					Common.ReleaseComObject(selection);
				}
			}
			catch
			{ }
		}




		/// <summary>
		/// Returns print browser and create it if it's null
		/// </summary>
		private C1WebBrowserBase GetPrintBrowser()
		{
			// Created lazily once and kept in _browserPrint. It is hidden, read-only and docked to
			// fill, and it is added to this control's Controls.
			if (_browserPrint == null)
			{
				_browserPrint = new C1WebBrowserBase();

				_browserPrint.Name = "PrintBrowser";
				_browserPrint.CSS = null;
				_browserPrint.Dock = DockStyle.Fill;
				_browserPrint.Edit = false;
				_browserPrint.Mode = D2HWebBrowserModes.Default;
				_browserPrint.SuppressAccessibility = true;
				_browserPrint.Visible = false;
				this.Controls.Add(_browserPrint);
			}
			return _browserPrint;
		}

		private string GetFileNameToOpenDocument()
		{
			// Returns null when the user cancels. The dialog is disposed in either case.
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = StringResources.sFilterDocumentFiles;
				dlg.DefaultExt = "*.htm";
				if (dlg.ShowDialog() == DialogResult.OK)
					return dlg.FileName;
			}
			return null;
		}

		private string GetFileNameToSaveDocument()
		{
			// Returns null when the user cancels. The dialog is disposed in either case.
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = StringResources.sFilterDocumentFiles;
				dlg.DefaultExt = "*.htm";
				if (dlg.ShowDialog() == DialogResult.OK)
					return dlg.FileName;
			}
			return null;
		}

		/// <summary>
		/// Returns true when the caller may continue: the document is clean, the user chose not to
		/// save, or SaveDocument succeeded. Returns false on Cancel or when the save reports
		/// failure. Any other dialog result falls through to true.
		/// </summary>
		private bool PromptUserToSaveChanges()
		{
			if (IsDirty)
			{
				switch (ShowMessageBox(StringResources.sPrompsToSaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
				{
					case DialogResult.Yes:
						return SaveDocument(this.FileName);
					case DialogResult.No:
						return true;
					case DialogResult.Cancel:
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the active browser object of current mode
		/// </summary>
		private C1WebBrowserBase GetCurrentBrowser()
		{
			// Source mode yields the browser held by Source. Any other mode gives null, which
			// EnableCurrentBrowser ignores.
			switch (Mode)
			{
				case EditorMode.Design:
					return Design;
				case EditorMode.Source:
					return Source.WebBrowser;
				case EditorMode.Preview:
					return Preview;
				default: return null;
			}
		}

		/// <summary>
		/// Enables/disables the active browser object of current mode
		/// </summary>
		private void EnableCurrentBrowser(bool value)
		{
			C1WebBrowserBase browser = GetCurrentBrowser();
			if (browser != null)
				browser.Enabled = value;
		}

		private string GetCurrentDocType()
		{
			// Strict maps to the strict DTD, and every other XhtmlType value uses the transitional
			// one.
			if (this._xhtmlType == XhtmlType.Strict)
				return DTD.StrictDTD;
			else
				return DTD.TransitionalDTD;
		}
		/// <summary>
		/// Reads NextDocumentTitle, so each call advances the document counter when a default title
		/// is set.
		/// </summary>
		private string GetDocumentTitie()
		{
			return this.NextDocumentTitle;
		}
		private string GetProjectPath()
		{
			return this.ProjectPath;
		}
		private string GetPath()
		{
			return this.DocPath;
		}
		private string GetMediaPath()
		{
			return this.MediaPath;
		}
		private string GetFileName()
		{
			return this.FileName;
		}
		private bool GetConvertToUTF8()
		{
			return this.ConvertToUTF8;
		}
		private XhtmlType GetXhtmlType()
		{
			return this.XhtmlType;
		}

		/// <summary>
		/// Handler for document changed event
		/// </summary>
		internal void OnChanged(object sender, DocumentChangedEventArgs e)
		{
			// Marks the document dirty and drops both cached selection values before reloading, so
			// nothing reads ranges cached before the change. DocumentChanged is raised through
			// OnDocumentChanged first. The internal DocumentChangedInt handlers then receive the
			// original sender and arguments.
			_isDirty = true;
			_cachedSelectionRanges = null;
			_cachedSelectionRange = null;

			this.ReloadSelection(false);

			this.OnDocumentChanged(EventArgs.Empty);
			if (DocumentChangedInt != null)
				DocumentChangedInt(sender, e);
		}

		/// <summary>
		/// Handler for selection and moving insertion point event
		/// </summary>
		private void OnHTMLSelectionChanged(object sender, HtmlEventEventArgs e)
		{
			// In Preview mode only the HTML event is forwarded, and selection state is not
			// touched.
			if (Mode == EditorMode.Preview)
			{
				if (e.HTMLEventObj != null)
					OnHtmlEvent(e);
				return;
			}

			_cachedSelectionRanges = null;
			_cachedSelectionRange = null;

			// Caches are cleared and the selection is reloaded on every call. The HTML event and
			// SelectionChanged, however, fire only once _loaded is set and while selection changes
			// are not locked.
			this.ReloadSelection(false);

			if (_loaded && !_lockSelectionChanged)
			{
				if (e.HTMLEventObj != null)
					OnHtmlEvent(e);

				if (this.SelectionChanged != null)
					this.SelectionChanged(this, EventArgs.Empty);
			}
		}

		private void OnBrowserShowContextMenu(object sender, EventArgs e)
		{
			// The menu appears at the current mouse position, converted to this control's client
			// coordinates.
			ContextMenuStrip menuStrip = this.ContextMenuStrip;
			if (menuStrip != null)
				menuStrip.Show(this, this.PointToClient(Control.MousePosition));
		}

		/// <summary>
		/// Handler for mode changing
		/// </summary>
		private void OnBeforeEditorModeChange(object sender, BeforeModeChangeEventArgs e)
		{
			if (BeforeModeChange != null)
				BeforeModeChange(sender, e);
		}

		/// <summary>
		/// Handles the browser's FocusOut event
		/// </summary>
		private void OnBrowserFocusOut(object sender, HtmlEventEventArgs e)
		{
			// Ignored entirely while _settingFocus is set. Outside Preview, _focusOutHandlerLocked
			// blocks re-entry and _lockSelectionChanged keeps the reselection from reloading the
			// selection. The finally block clears both flags even if reselecting throws.
			if (_settingFocus)
				return;

			if (Mode != EditorMode.Preview)
			{
				if (_focusOutHandlerLocked)
					return;
				_focusOutHandlerLocked = true;
				_lockSelectionChanged = true;
				try
				{
					SelectCurrentSimpleSelection(sender as C1WebBrowserBase);
				}
				finally
				{
					_lockSelectionChanged = false;
					_focusOutHandlerLocked = false;
				}
			}

			if (e.HTMLEventObj != null)
				OnHtmlEvent(e);

			// OnLostFocus is raised only outside Preview, and only after the HTML event has been
			// forwarded.
			if (Mode != EditorMode.Preview)
				OnLostFocus(EventArgs.Empty);
		}

		/// <summary>
		/// Handles the browser's FocusIn event
		/// </summary>
		private void OnBrowserFocusIn(object sender, HtmlEventEventArgs e)
		{
			Control parentContainer = Common.GetParentContainer(this);

			// Only the HTML event is forwarded here; no focus event of the control is raised.
			if (e.HTMLEventObj != null)
				OnHtmlEvent(e);
		}

		private void OnSourceModeDocumentLoaded(object sender, System.EventArgs e)
		{
			InitValidateErrorMarkup();
		}

		private void OnDesignModeDocumentLoaded(object sender, System.EventArgs e)
		{
			// Each newly loaded design document gets the hot-key interceptor, then the table
			// behaviours, then the media behaviours.
			IHTMLDocument2 doc = _browser.Document;
			Common.RegisterDesigner(doc, _designModeHotKeyInterceptor);
			Common.RegisterDesigner(doc, _tableBehaviours);
			Common.RegisterDesigner(doc, _mediaBehaviours);
		}

		private void OnPreviewModeDocumentLoaded(object sender, System.EventArgs e)
		{
			// A new PreviewModeHotKeyInterceptor is created for every preview document load.
			Common.RegisterDesigner(_browserPreview.Document, new PreviewModeHotKeyInterceptor(this));
		}

		private void _validateErrorGrid_OnGotoError(object sender, GotoErrorEventArgs e)
		{
			// Selects the error in the source view using _validateErrorMarkup and moves focus to
			// the source browser. A null error is ignored.
			if (e.Error != null)
			{
				Source.SelectError(e.Error, _validateErrorMarkup);
				_browserSource.Focus();
			}
		}

		internal event EventHandler ClipboardChanged;

		private void OnBrowserBeforeDrop(object sender, NotifyDropEventArgs e)
		{
			// In Design mode the caches are dropped and the selection is refreshed by display
			// pointer, so the drop is judged against the current drop position.
			if (Mode == EditorMode.Design)
			{
				_cachedSelectionRanges = null;
				_cachedSelectionRange = null;
				this.ReloadSelection(true);
			}

			// If the processor does not load the data, e.Canceled stays as it came. In Design
			// mode, a drop that extends a media selection to its anchor is let through
			// uncancelled, and otherwise DropD2HML decides. In Source mode DropD2HML decides
			// directly.
			if (_clipboardProcessor.LoadDataObject(e.DataObject))
			{
				if (Mode == EditorMode.Design)
				{
					if (_clipboardProcessor.ExtendSelectionFromMediaToAnchor())
					{
						e.Canceled = false;
						return;
					}
					e.Canceled = _clipboardProcessor.DropD2HML(e);
				}
				else if (Mode == EditorMode.Source)
					e.Canceled = _clipboardProcessor.DropD2HML(e);
			}
		}

		private void OnDesignBrowserClipboardChanged(object sender, EventArgs e)
		{
			IHTMLElement lastCell = null;
			// The clipboard is reloaded and patched with FixEmptyLastCell only when the selection
			// ends in an empty cell. The cell's COM reference is released whether or not loading
			// succeeds.
			if (IsSelectionEndingWithEmptyCell(out lastCell))
			{
				if (_clipboardProcessor.LoadClipboard())
				{
					_clipboardProcessor.FixEmptyLastCell(lastCell);
				}
				Common.ReleaseComObject(lastCell);
			}
		}

		/// <summary>
		/// Handles C1WebBrowser events
		/// </summary>
		private void OnBrowserHTMLEvent(object sender, HtmlEventEventArgs e)
		{
			// Events without an event object are dropped before anything is raised.
			if (e.HTMLEventObj == null)
				return;

			OnHtmlEvent(e);

			// Click and double-click raise OnClick or OnDoubleClick only when the matching
			// ControlStyles flag is set, and always raise the mouse variant. MouseOver counts as
			// entering only when FromElement is null, and MouseOut as leaving only when ToElement
			// is null. Moving between elements inside the document therefore raises no enter or
			// leave.
			if (e.Type == HtmlEventTypes.Click)
			{
				if (this.GetStyle(ControlStyles.StandardClick))
					OnClick(EventArgs.Empty);
				this.OnMouseClick(GetMouseEventArgs(e.HTMLEventObj));
			}
			else if (e.Type == HtmlEventTypes.DoubleClick)
			{
				if (this.GetStyle(ControlStyles.StandardDoubleClick))
					OnDoubleClick(EventArgs.Empty);
				this.OnMouseDoubleClick(GetMouseEventArgs(e.HTMLEventObj));
			}
			else if (e.Type == HtmlEventTypes.MouseDown)
				this.OnMouseDown(GetMouseEventArgs(e.HTMLEventObj));
			else if (e.Type == HtmlEventTypes.MouseUp)
				this.OnMouseUp(GetMouseEventArgs(e.HTMLEventObj));
			else if (e.Type == HtmlEventTypes.MouseMove)
				this.OnMouseMove(GetMouseEventArgs(e.HTMLEventObj));
			else if (e.Type == HtmlEventTypes.MouseOver && e.HTMLEventObj.FromElement == null)
				this.OnMouseEnter(EventArgs.Empty);
			else if (e.Type == HtmlEventTypes.MouseOut && e.HTMLEventObj.ToElement == null)
				this.OnMouseLeave(EventArgs.Empty);
		}

		/// <summary>
		/// Button is read as a bit set: 1 is left, 2 is right, 4 is middle, and the sums 3, 5, 6
		/// and 7 combine them. For example, 5 gives Left | Middle and 6 gives Right | Middle. Click
		/// count and wheel delta are 0, and the position is the event's client coordinates.
		/// </summary>
		private MouseEventArgs GetMouseEventArgs(IHTMLEventObj obj)
		{
			MouseButtons buttons = MouseButtons.None;
			if (obj.Button == 1 || obj.Button == 3 || obj.Button == 5 || obj.Button == 7)
				buttons |= MouseButtons.Left;
			if (obj.Button == 2 || obj.Button == 3 || obj.Button == 6 || obj.Button == 7)
				buttons |= MouseButtons.Right;
			if (obj.Button == 4 || obj.Button == 5 || obj.Button == 6 || obj.Button == 7)
				buttons |= MouseButtons.Middle;
			return new MouseEventArgs(buttons, 0, obj.ClientX, obj.ClientY, 0);
		}

		/// <summary>
		/// Each drag state maps to the matching control drag event. Leave passes EventArgs.Empty
		/// because DragLeave takes no drag data.
		/// </summary>
		private void OnBrowserDragEvent(object sender, NotifyDragEventArgs e)
		{
			if (e.State == DragStates.Enter)
			{
				this.OnDragEnter(e.Args);
			}
			else if (e.State == DragStates.Over)
			{
				this.OnDragOver(e.Args);
			}
			else if (e.State == DragStates.Leave)
			{
				this.OnDragLeave(EventArgs.Empty);
			}
			else if (e.State == DragStates.Drop)
			{
				this.OnDragDrop(e.Args);
			}
		}


		private void OnActivated(object sender, EventArgs e)
		{
			// Runs only while both _firstActivated and _setFocusAfterLoading are set. In Design or
			// Source mode the selection is set with Common.SetSelection at 0,0 and the body is
			// focused. If the form held focus before that call and lost it afterwards, the form is
			// brought to the front. _firstActivated is cleared even when no browser or document is
			// found, so later activations skip this block.
			if (_firstActivated && _setFocusAfterLoading)
			{
				C1WebBrowserBase browser = null;
				if (this.Mode == EditorMode.Design)
					browser = Design;
				else if (Mode == EditorMode.Source)
					browser = Source.WebBrowser;

				if (browser != null && browser.Document != null)
				{
					Form form = this.FindForm();
					bool isActivated = form != null && form.ContainsFocus;

					Common.SetSelection(browser.Document, 0, 0);
					(browser.Document.body as IHTMLElement2).focus();

					if (isActivated && !form.ContainsFocus)
						form.BringToFront();
				}
				_firstActivated = false;
			}
		}

		#region Source-behavior methods
		/// <summary>
		/// These handlers re-raise the source browser's click and mouse events as this control's
		/// own events, with the arguments unchanged.
		/// </summary>
		private void _browserSource_Click(object sender, EventArgs e)
		{
			OnClick(e);
		}

		private void _browserSource_DoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(e);
		}

		private void _browserSource_MouseClick(object sender, MouseEventArgs e)
		{
			OnMouseClick(e);
		}

		private void _browserSource_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			OnMouseDoubleClick(e);
		}

		private void _browserSource_MouseDown(object sender, MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		private void _browserSource_MouseUp(object sender, MouseEventArgs e)
		{
			OnMouseUp(e);
		}

		private void _browserSource_MouseLeave(object sender, EventArgs e)
		{
			OnMouseLeave(e);
		}

		private void _browserSource_MouseEnter(object sender, EventArgs e)
		{
			OnMouseEnter(e);
		}

		private void _browserSource_MouseMove(object sender, MouseEventArgs e)
		{
			OnMouseMove(e);
		}
		#endregion Source-behavior methods

		private void OnClipboardChanged(object sender, EventArgs e)
		{
			// Re-raises with this control as the sender instead of the source object.
			if (this.ClipboardChanged != null)
				ClipboardChanged(this, e);
		}

		#region INotifyPropertyChanged Members
		private event PropertyChangedEventHandler _propertyChanged;

		private void NotifyPropertyChanged(string propertyName)
		{
			if (_propertyChanged != null)
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Adding and removing take _objectLock, so concurrent subscriptions do not lose handlers.
		/// The event is implemented explicitly, so it is reachable only through
		/// INotifyPropertyChanged.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add
			{
				lock (_objectLock)
				{
					_propertyChanged += value;
				}
			}
			remove
			{
				lock (_objectLock)
				{
					_propertyChanged -= value;
				}
			}
		}
		#endregion
	}
}
