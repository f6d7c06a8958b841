/*
 * Gathers helpers for the rich-text editor control that are driven by selection, clipboard,
 * drag-and-drop and browser events. Most handlers branch on Mode, which decides which hosted
 * browser (Design, Source or Preview) receives a command or is inspected. Selection state is
 * refreshed through ReloadSelection, which stores the current node in a2 and reloads a1; the flag
 * @as suppresses that refresh and selection notifications while OnBrowserFocusOut re-selects the
 * browser's own selection. Table alignment runs inside a begin/commit/rollback transaction. Item
 * wrappers and their dialogs are looked up by the same XHTMLTagIndexes value, so the
 * bookmark-or-hyperlink choice for anchors must match in both lookups.
 */
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;
using ComTypes = System.Runtime.InteropServices.ComTypes;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.UICustomization;
using C1.Win.NormeRel.Design;
using Common = C1.Win.NormeRel.Internal.Common;

namespace C1.Win.NormeRel
{
	public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
	{
		/// <summary>
		/// Subscriptions are combined into bu, which OnClipboardChanged at the end of the file
		/// invokes with this control as the sender.
		/// </summary>
		internal event EventHandler ClipboardChanged
		{
			add
			{
				bu += value;
			}
			remove
			{
				bu -= value;
			}
		}

		/// <summary>
		/// Returns true only for a single-range selection whose scope is a table cell with null or
		/// empty innerText; the cell then goes out through the out parameter and the caller must
		/// release it. On false, cell stays null and the range objects obtained here are released.
		/// </summary>
		private bool IsSelectionEndingWithEmptyCell(out C1.Win.NormeRel.Internal.HTML.IHTMLElement cell)
		{
			cell = null;
			bool result = false;

			IHTMLSelectionObject2 selObj2 = null;
			if (b0 != null && b0.Document != null)
				selObj2 = b0.Document.selection as IHTMLSelectionObject2;

			if (selObj2 != null)
			{
				object rgList = selObj2.createRangeCollection();
				if (rgList != null)
				{
					//selection container
					IHTMLTxtRangeCollection selRange = rgList as IHTMLTxtRangeCollection;
					// A multi-range selection (any length other than 1) leaves result false; the
					// break makes the loop body run at most once.
					if (selRange != null && selRange.length == 1) //we change only non-multiple selection
						foreach (IHTMLTxtRange rg in selRange)
						{
							//we are interested in paste into empty cell
							IMarkupServices ms = b0.Document as IMarkupServices;
							IMarkupPointer pStart;
							ms.CreateMarkupPointer(out pStart);
							// Only the second pointer argument is supplied, so pStart is
							// positioned at the range's finish, which is what the method name
							// refers to.
							ms.MovePointersToRange(rg, null, pStart);
							IHTMLElement cur_element;
							pStart.CurrentScope(out cur_element);

							//paste to cell
							if (cur_element is IHTMLTableCell && string.IsNullOrEmpty(cur_element.innerText))
							{
								cell = cur_element;
								result = true;
							}
							else
								Common.ReleaseComObject(cur_element);
							Common.ReleaseComObject(rg);
							break;//only 1 iteration
						}
					// The collection is released whether or not a cell was found.
					Common.ReleaseComObject(rgList);
				}
			}
			return result;
		}

		/// <summary>
		/// Applies horizontal and vertical alignment to the selected table parts as one undoable
		/// step. An empty selection or a false CanExecuteAlign returns before any transaction
		/// starts. A false result from ExecuteAlign or any exception rolls the transaction back,
		/// and the exception is not rethrown.
		/// </summary>
		private void ProcessTableImp(UICustomization.HorizontalAlignment hAlignment, UICustomization.VerticalAlignment vAlignment)
		{
			C1TextRange ranges = this.GetSelectionRanges();
			if (ranges == null || ranges.Count == 0)
				return;

			XHTMLTableHelper helper = new XHTMLTableHelper(ranges);
			if (!helper.CanExecuteAlign())
				return;

			this.BeginTransaction(StringResources.sTransactionChangeItem);
			try
			{
				XmlNode node = null;
				if (helper.ExecuteAlign(hAlignment, vAlignment, out node))
				{
					this.CommitTransaction();
					// When ExecuteAlign returns a node, the selection moves onto it. Otherwise a1
					// is reloaded with a2 and fresh selection ranges. In both cases
					// ReloadSelection then refreshes the selection state.
					if (node != null)
					{
						Range rg = new Range(this);
						rg.MoveToNode(node);
						rg.Select();
					}
					else
						a1.Reload(a2, this.GetSelectionRanges());
					this.ReloadSelection();
				}
				else
					this.RollbackTransaction();
			}
			catch
			{
				this.RollbackTransaction();
			}
		}
		/// <summary>
		/// GetDialogByIndex reads a5 first and falls back to a4, so both must be created before any
		/// dialog lookup.
		/// </summary>
		private void InitDialogs()
		{
			a5 = new CustomDialogs(false);
			a4 = new CustomDialogs(true);
		}

		/// <summary>
		/// Both fields are nulled after disposal, so a second call does nothing. GetDialogByIndex
		/// dereferences a5 without a check, so it needs InitDialogs to have run again.
		/// </summary>
		private void ReleaseDialogs()
		{
			if (a5 != null)
				a5.Dispose();
			if (a4 != null)
				a4.Dispose();
			a4 = null;
			a5 = null;
		}

		private void InitDocument()
		{
			// The new document's HTML comes from format string m, filled with the next title, and
			// loads with a null Uri.
			LoadCustomization("");
			LoadXml(GetNewDocumentHTML(), (Uri)null);
		}

		private string GetNewDocumentHTML()
		{
			return string.Format(m, this.NextDocumentTitle);
		}

		/// <summary>
		/// Reading this property changes state: when bd is non-empty, each read returns "bd bc" and
		/// increments bc. For example, if bd holds "X" and bc is 3, the read returns "X 3" and the
		/// next returns "X 4". With null or empty bd, it returns an empty string and bc is
		/// untouched.
		/// </summary>
		internal string NextDocumentTitle
		{
			get
			{
				string res = string.Empty;
				if (!string.IsNullOrEmpty(bd))
				{
					res = string.Format("{0} {1}", bd, bc);
					bc++;
				}
				return res;
			}
		}

		/// <summary>
		/// Builds a fresh item wrapper for the tag index, or null for an unhandled index. Anchor
		/// becomes a bookmark or a hyperlink depending on Selection.IsBookmark. For a new bookmark
		/// or hyperlink, the wrapper is pre-filled from the selected text.
		/// </summary>
		private XHTMLItemBase GetItemByIndex(XHTMLTagIndexes index, bool isNewItem)
		{
			XHTMLItemBase res = null;
			if (index == XHTMLTagIndexes.Table)
				res = new XHTMLTableItem(this);

			else if (index == XHTMLTagIndexes.TableRow)
				res = new XHTMLRowItem(this);

			else if (index == XHTMLTagIndexes.TableCell)
				res = new XHTMLCellItem(this);

			else if (index == XHTMLTagIndexes.TableColumn)
				res = new XHTMLColumnItem(this);

			else if (index == XHTMLTagIndexes.Image)
				res = new XHTMLImageItem(this);

			else if (index == XHTMLTagIndexes.Object)
				res = new XHTMLFlashMovieItem(this);

			else if (index == XHTMLTagIndexes.Anchor)
			{
				if (this.Selection.IsBookmark)
					res = new XHTMLBookmarkItem(this);
				else
					res = new XHTMLHyperlinkItem(this);
			}

			else if (index == XHTMLTagIndexes.Bookmark)
				res = new XHTMLBookmarkItem(this);

			else if (index == XHTMLTagIndexes.Hyperlink)
				res = new XHTMLHyperlinkItem(this);

			else
				res = null;

			if (res != null)
				res.DocumentName = FileName;

			if (isNewItem)
				if (res is XHTMLBookmarkItem || res is XHTMLHyperlinkItem)
				{
					C1TextRange ranges = this.GetSelectionRanges();
					// Trim runs before Text and IsEmpty are read, so those values reflect the
					// trimmed ranges.
					ranges.Trim();
					string selected_text = ranges.Text;
					// The horizontal-rule test applies only to exactly one range. Such a selection
					// counts as empty, just like a selection with no text.
					bool horisontal_rule_selected = ranges.Count == 1 && ranges[0].IsHorizontalRuleSelected();
					if (res is XHTMLBookmarkItem)
					{
						XHTMLBookmarkItem bookmark = res as XHTMLBookmarkItem;
						bookmark.SetEmpty(ranges.IsEmpty || horisontal_rule_selected);
						bookmark.SetText(Common.GetTextForDialogs(ranges.Text, bookmark.IsEmpty));
					}
					else
					{
						XHTMLHyperlinkItem hyperlink = res as XHTMLHyperlinkItem;
						hyperlink.SetEmpty(ranges.IsEmpty || horisontal_rule_selected);
						hyperlink.SetText(Common.GetTextForDialogs(ranges.Text, hyperlink.IsEmpty));
					}
				}
			return res;
		}

		/// <summary>
		/// Each dialog property is taken from a5 when non-null, otherwise from a4. Anchor uses the
		/// same IsBookmark test as GetItemByIndex, so the dialog matches the item built for it.
		/// Unhandled indexes give null.
		/// </summary>
		private object GetDialogByIndex(XHTMLTagIndexes index)
		{
			if (index == XHTMLTagIndexes.Table)
				return a5.TableDialog ?? a4.TableDialog;

			if (index == XHTMLTagIndexes.TableRow)
				return a5.TableRowDialog ?? a4.TableRowDialog;

			if (index == XHTMLTagIndexes.TableCell)
				return a5.TableCellDialog ?? a4.TableCellDialog;

			if (index == XHTMLTagIndexes.TableColumn)
				return a5.TableColumnDialog ?? a4.TableColumnDialog;

			if (index == XHTMLTagIndexes.Image)
				return a5.ImageDialog ?? a4.ImageDialog;

			if (index == XHTMLTagIndexes.Object)
				return a5.FlashMovieDialog ?? a4.FlashMovieDialog;

			if (index == XHTMLTagIndexes.Anchor)
			{
				if (this.Selection.IsBookmark)
					return a5.BookmarkDialog ?? a4.BookmarkDialog;
				else
					return a5.HyperlinkDialog ?? a4.HyperlinkDialog;
			}

			if (index == XHTMLTagIndexes.Hyperlink)
				return a5.HyperlinkDialog ?? a4.HyperlinkDialog;

			if (index == XHTMLTagIndexes.Bookmark)
				return a5.BookmarkDialog ?? a4.BookmarkDialog;

			return null;
		}

		/// <summary>
		/// Only table, row and cell have a message; column and every other index get an empty
		/// string.
		/// </summary>
		private string GetItemMissingMessage(XHTMLTagIndexes index)
		{
			if (index == XHTMLTagIndexes.Table)
				return StringResources.sXHTMLMissingTable;

			if (index == XHTMLTagIndexes.TableRow)
				return StringResources.sXHTMLMissingTableRow;

			if (index == XHTMLTagIndexes.TableCell)
				return StringResources.sXHTMLMissingTableCell;

			return string.Empty;
		}

		/// <summary>
		/// Unsubscribing must pass the same index used when subscribing, or the table handler stays
		/// attached. Subscribing twice attaches each handler twice.
		/// </summary>
		private void ConnectItemEvents(bool subscribe, XHTMLItemBase item, XHTMLTagIndexes index)
		{
			if (subscribe)
				item.ItemPropertiesChanged += item_PropertiesChanged;
			else
				item.ItemPropertiesChanged -= item_PropertiesChanged;

			// Table-part items also reload the selection after a property change, in addition to
			// the generic document-changed notification.
			if (index == XHTMLTagIndexes.Table || index == XHTMLTagIndexes.TableRow || index == XHTMLTagIndexes.TableColumn || index == XHTMLTagIndexes.TableCell)
			{
				if (subscribe)
					item.ItemPropertiesChanged += item_TablePropertiesChanged;
				else
					item.ItemPropertiesChanged -= item_TablePropertiesChanged;
			}
		}

		private void item_PropertiesChanged(object sender, EventArgs e)
		{
			this.RaiseOnChanged(new DocumentChangedEventArgs(false));
		}

		private void item_TablePropertiesChanged(object sender, EventArgs e)
		{
			this.ReloadSelection();
		}

		/// <summary>
		/// Returns true at the first dropped file with a text or HTML/XML extension, or with an
		/// image extension when textOnly is false. Extensions are lower-cased first, so ".PNG"
		/// matches. For example, with textOnly true and files "a.png" and "b.TXT", the png is
		/// skipped and the txt returns true. Returns false when there is no file-drop list or no
		/// file matches.
		/// </summary>
		private bool DataObjectHasFiles(System.Windows.Forms.DataObject dataObject, bool textOnly)
		{
			if (!dataObject.ContainsFileDropList())
				return false;
			foreach (string name in dataObject.GetFileDropList())
			{
				string ext = System.IO.Path.GetExtension(name).ToLowerInvariant();

				bool image_ext = ext == ".jpeg" || ext == ".jpg" ||
					ext == ".png" || ext == ".bmp" ||
					ext == ".tif" || ext == ".tiff" ||
					ext == ".exf" || ext == ".exif" ||
					ext == ".ico" ||
					ext == ".wmf" || ext == ".emf" ||
					ext == ".gif";

				bool text_ext = ext == ".txt";

				bool html_ext = ext == ".htm" || ext == ".html" || ext == ".xml";

				if (text_ext || html_ext || (!textOnly && image_ext))
					return true;
			}
			return false;
		}

		private void ExecuteClipboardCommand(string command)
		{
			// Both paste commands first run CorrectClipboardBuffer, but only in Design or Source
			// mode.
			if (command == "Paste" || command == "PasteAsText")
				if (Mode == EditorMode.Design || Mode == EditorMode.Source)
					Common.CorrectClipboardBuffer(this);

			if (Mode == EditorMode.Design)
			{
				IHTMLDocument2 doc = Design.Document;
				if (command == "Paste")
				{
					// A true result means the paste was handled here, so the browser's own paste
					// is skipped.
					if (PreProcessClipboardPaste())
					return;
				}
				else
					if (command == "Cut")
					{
						// When a whole table is selected, Cut removes it through CutTable instead
						// of the browser command, then releases the element. Either way Cut
						// returns early.
						IHTMLElement wholeTable = Common.GetWholeSelectedTable(doc);
						if (wholeTable == null)
							Design.ExecuteCommand(command);
						else
						{
							Common.CutTable(doc, wholeTable);
							Common.ReleaseComObject(wholeTable);
						}
						return;
					}

				Design.ExecuteCommand(command);
			}
			else
				if (Mode == EditorMode.Source)
					Source.ExecuteCommand(command == "Paste" ? "PasteAsText" : command);
				else
					if (Mode == EditorMode.Preview && command == "Copy")
					{
						Preview.ExecuteCommand(command);
					}
		}

		/// <summary>
		/// Appends plain text for node recursively: text nodes verbatim, whitespace nodes as one
		/// space. Object-child tags, col and colgroup are skipped together with their children.
		/// </summary>
		private void BuildNodeText(StringBuilder text, XmlNode node)
		{
			string nd_name = node.Name.ToLowerInvariant();

			if (node is XmlText)
				text.Append(node.Value);

			else
				if (node is XmlSignificantWhitespace || node is XmlWhitespace)
					text.Append(" ");

				else
				{
					if (XmlNodeHelper.IsObjectChildTag(nd_name)
						|| (nd_name == "col")
						|| (nd_name == "colgroup"))
						return;

					for (int i = 0; i < node.ChildNodes.Count; i++)
						BuildNodeText(text, node.ChildNodes[i]);

					if (XmlNodeHelper.IsObjectTag(nd_name, true))
						text.Append('\u0001');
					else
						if (nd_name == "br")
							text.Append('\n');
						else
							if ((text.Length == 0) || (text[text.Length - 1] != n))
								if ((nd_name != "body") &&
									(C1.Win.Xhtml.Common.StandardBlockXHTMLElements.Contains(nd_name) ||
									Common.TableContentXHTMLElements.Contains(nd_name) ||
									Common.ListItemXHTMLElements.Contains(nd_name)))
									text.Append(n);
				}

			// Once body finishes, every n in the whole builder becomes '\n'. For example, two
			// block elements holding "a" and "b" inside body give "a", n, "b", n, which ends as
			// "a\nb\n".
			if (nd_name == "body")
				text.Replace(n, '\n');
		}

		private void ReloadSelection(bool byDisplayPointer)
		{
			if (!@as && Mode == EditorMode.Design)
			{
				C1TextRange curSel = GetSelectionRanges(byDisplayPointer);
				if (curSel != null)
				{
					a2 = curSel.Node;
					a1.Reload(a2, curSel);
				}
			}
		}

		/// <summary>
		/// Re-selects the browser's current selection. A control range is always re-selected; a
		/// text range only when the range collection holds exactly one range. Any exception is
		/// swallowed, so a failure leaves the selection as it was.
		/// </summary>
		private void SelectCurrentSimpleSelection(C1.Win.NormeRel.Internal.C1WebBrowserBase browser)
		{
			if (browser == null)
				return;
			try
			{
				object selection = browser.Document != null ? browser.Document.selection : null;
				if (selection != null)
				{
					IHTMLSelectionObject seloObj = selection as IHTMLSelectionObject;
					if (seloObj != null)
					{
						object range = seloObj.CreateRange();
						if (range != null)
						{
							if (range is IHTMLControlRange)
								(range as IHTMLControlRange).Select();
							else if (range is IHTMLTxtRange)
							{
								IHTMLSelectionObject2 seloObj2 = seloObj as IHTMLSelectionObject2;
								if (seloObj2 != null)
								{
									object rgList = seloObj2.createRangeCollection();
									if (rgList != null)
									{
										IHTMLTxtRangeCollection cont = rgList as IHTMLTxtRangeCollection;
										if (cont != null && cont.length == 1) //we change only non-multiple selection
											(range as IHTMLTxtRange).select();
										Common.ReleaseComObject(rgList);
									}
								}
							}
							// The range, the collection and the selection object are released
							// after use.
							Common.ReleaseComObject(range);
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
		/// Creates the hidden, non-editable browser on first use, adds it to Controls once, and
		/// returns the same instance afterwards.
		/// </summary>
		private C1.Win.NormeRel.Internal.C1WebBrowserBase GetPrintBrowser()
		{
			if (a6 == null)
			{
				a6 = new C1.Win.NormeRel.Internal.C1WebBrowserBase();
				//
				// PrintBrowser
				//
				a6.Name = "PrintBrowser";
				a6.CSS = null;
				a6.Dock = System.Windows.Forms.DockStyle.Fill;
				a6.Edit = false;
				a6.Mode = C1.Win.NormeRel.Internal.D2HWebBrowserModes.Default;
				a6.SuppressAccessibility = true;
				a6.Visible = false;
				this.Controls.Add(a6);
			}
			return a6;
		}

		/// <summary>
		/// Returns null when the dialog is not confirmed with OK; the save dialog below behaves the
		/// same way.
		/// </summary>
		private string GetFileNameToOpenDocument()
		{
			using (OpenFileDialog openDialog = new OpenFileDialog())
			{
				openDialog.Filter = StringResources.sFilterDocumentFiles;
				openDialog.DefaultExt = "*.htm";
				if (openDialog.ShowDialog() == DialogResult.OK)
					return openDialog.FileName;
			}
			return null;
		}

		private string GetFileNameToSaveDocument()
		{
			using (SaveFileDialog saveDialog = new SaveFileDialog())
			{
				saveDialog.Filter = StringResources.sFilterDocumentFiles;
				saveDialog.DefaultExt = "*.htm";
				if (saveDialog.ShowDialog() == DialogResult.OK)
					return saveDialog.FileName;
			}
			return null;
		}

		/// <summary>
		/// A true result lets the caller proceed: the document is not dirty, the user chose No, or
		/// the user chose Yes and SaveDocument succeeded. Cancel returns false.
		/// </summary>
		private bool PromptUserToSaveChanges()
		{
			if (this.IsDirty)
				switch (this.ShowMessageBox(StringResources.sPrompsToSaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
				{
					case DialogResult.Yes:
						return this.SaveDocument(FileName);

					case DialogResult.No:
						return true;

					case DialogResult.Cancel:
						return false;
				}
			return true;
		}

		private C1.Win.NormeRel.Internal.C1WebBrowserBase GetCurrentBrowser()
		{
			switch (this.Mode)
			{
				case EditorMode.Design:
					return this.Design;
				case EditorMode.Source:
					return this.Source.WebBrowser;
				case EditorMode.Preview:
					return this.Preview;
			}
			// Any mode other than the three listed gives null, which EnableCurrentBrowser then
			// ignores.
			return null;
		}

		private void EnableCurrentBrowser(bool value)
		{
			C1.Win.NormeRel.Internal.C1WebBrowserBase browserComponent = this.GetCurrentBrowser();
			if (browserComponent != null)
			{
				browserComponent.Enabled = value;
			}
		}

		private string GetCurrentDocType()
		{
			// Every XhtmlType other than Strict gets the transitional DTD.
			if (q != XhtmlType.Strict)
				return C1.Win.Xhtml.Const.DTD.TransitionalDTD;
			else
				return C1.Win.Xhtml.Const.DTD.StrictDTD;
		}

		private string GetDocumentTitie()
		{
			// This advances the title counter through NextDocumentTitle, just like reading the
			// property directly.
			return this.NextDocumentTitle;
		}

		private string GetProjectPath()
		{
			return ProjectPath;
		}

		private string GetPath()
		{
			return DocPath; ;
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

		private XhtmlType GetXhtmlType()
		{
			return XhtmlType;
		}

		/// <summary>
		/// Sets at, clears au and av, and refreshes the selection before DocumentChanged and the h
		/// handlers run, so listeners see the updated selection.
		/// </summary>
		internal void OnChanged(object sender, DocumentChangedEventArgs e)
		{
			at = true;
			au = null;
			av = null;
			ReloadSelection(false);
			OnDocumentChanged(EventArgs.Empty);
			if (h != null)
				h(sender, e);
		}
		private void OnHTMLSelectionChanged(object sender, HtmlEventEventArgs e)
		{
			// In Preview, only the HTML event is forwarded; selection state is not touched and b
			// is not raised.
			if (Mode == EditorMode.Preview)
			{
				if (e.HTMLEventObj != null)
					OnHtmlEvent(e);
				return;
			}
			au = null;
			av = null;
			ReloadSelection(false);
			// Forwarding and b are skipped while ac is false or @as is set during
			// OnBrowserFocusOut.
			if (ac && !@as)
			{
				if (e.HTMLEventObj != null)
					OnHtmlEvent(e);
				if (b != null)
					b(this, EventArgs.Empty);
			}
		}
		private void OnBrowserShowContextMenu(object sender, EventArgs e)
		{
			if (this.ContextMenuStrip != null)
				this.ContextMenuStrip.Show(this, this.PointToClient(MousePosition));
		}

		private void OnBeforeEditorModeChange(object sender, BeforeModeChangeEventArgs e)
		{
			if (d != null)
				d(sender, e);
		}

		private void OnBrowserFocusOut(object sender, HtmlEventEventArgs e)
		{
			if (bt)
				return;

			if (Mode != EditorMode.Preview)
			{
				if (bg)
					return;
				bg = true;
				@as = true;
				try
				{
					this.SelectCurrentSimpleSelection(sender as C1.Win.NormeRel.Internal.C1WebBrowserBase);
				}
				finally
				{
					@as = false;
					bg = false;
				}
			}

			if (e.HTMLEventObj != null)
				OnHtmlEvent(e);

			if (Mode != EditorMode.Preview)
				this.OnLostFocus(EventArgs.Empty);
		}

		private void OnBrowserFocusIn(object sender, HtmlEventEventArgs e)
		{
			Common.GetParentContainer(this);

			if (e.HTMLEventObj != null)
				OnHtmlEvent(e);
		}

		private void OnSourceModeDocumentLoaded(object sender, EventArgs e)
		{
			this.InitValidateErrorMarkup();
		}

		/// <summary>
		/// Runs on each load of the design document and registers bq, an and ao with it.
		/// </summary>
		private void OnDesignModeDocumentLoaded(object sender, EventArgs e)
		{
			C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 doc = b0.Document;
			Common.RegisterDesigner(doc, bq);
			Common.RegisterDesigner(doc, an);
			Common.RegisterDesigner(doc, ao);
		}

		private void OnPreviewModeDocumentLoaded(object sender, EventArgs e)
		{
			Common.RegisterDesigner(b1.Document, new PreviewModeHotKeyInterceptor(this));
		}

		private void _validateErrorGrid_OnGotoError(object sender, GotoErrorEventArgs e)
		{
			if (e.Error != null)
			{
				// Selects the error in the source view using w, then moves focus to bo.
				this.Source.SelectError(e.Error, this.w);
				this.bo.Focus();
			}
		}

		/// <summary>
		/// In Design mode, cached au and av are cleared and the selection is reloaded by display
		/// pointer before the drop is examined. Custom dropping happens only when ap accepts the
		/// data object; Preview never drops through ap.
		/// </summary>
		private void OnBrowserBeforeDrop(object sender, NotifyDropEventArgs e)
		{
			if (Mode == EditorMode.Design)
			{
				au = null;
				av = null;

				//need more precise location
				ReloadSelection(true);
			}

			if (ap.LoadDataObject(e.DataObject))
			{
				if (Mode == EditorMode.Design)
				{
					//drag&drop into selection - skip web browser processing and move the selection outside the anchor
					if (ap.ExtendSelectionFromMediaToAnchor())
					{
						// When the selection extends from media to its anchor, Canceled is left
						// false and DropD2HML is not called.
						e.Canceled = false;
						return;
					}

					e.Canceled = ap.DropD2HML(e);
				}
				else
					if (Mode == EditorMode.Source)
						e.Canceled = ap.DropD2HML(e);
			}
		}

		/// <summary>
		/// Acts only when the selection ends in an empty cell. The cell is fixed only if the
		/// clipboard loads, but it is released in both cases, which ends the ownership passed out
		/// by IsSelectionEndingWithEmptyCell.
		/// </summary>
		private void OnDesignBrowserClipboardChanged(object sender, EventArgs e)
		{
			C1.Win.NormeRel.Internal.HTML.IHTMLElement cell = null;
			if (IsSelectionEndingWithEmptyCell(out cell))
			{
				if (ap.LoadClipboard())
					ap.FixEmptyLastCell(cell);

				Common.ReleaseComObject(cell);
			}
		}

		/// <summary>
		/// Translates browser events into this control's events. Click and DoubleClick raise
		/// OnClick and OnDoubleClick only when the matching ControlStyles flag is set, but always
		/// raise the mouse variants.
		/// </summary>
		private void OnBrowserHTMLEvent(object sender, HtmlEventEventArgs e)
		{
			if (e.HTMLEventObj == null)
				return;

			this.OnHtmlEvent(e);

			if (e.Type == HtmlEventTypes.Click)
			{
				if (this.GetStyle(ControlStyles.StandardClick))
					this.OnClick(EventArgs.Empty);
				this.OnMouseClick(GetMouseEventArgs(e.HTMLEventObj));
			}

			else
				if (e.Type == HtmlEventTypes.DoubleClick)
				{
					if (this.GetStyle(ControlStyles.StandardDoubleClick))
						this.OnDoubleClick(EventArgs.Empty);
					this.OnMouseDoubleClick(GetMouseEventArgs(e.HTMLEventObj));
				}

				else
					if (e.Type == HtmlEventTypes.MouseDown)
						this.OnMouseDown(GetMouseEventArgs(e.HTMLEventObj));

					else
						if (e.Type == HtmlEventTypes.MouseUp)
							this.OnMouseUp(GetMouseEventArgs(e.HTMLEventObj));

						else
							if (e.Type == HtmlEventTypes.MouseMove)
								this.OnMouseMove(GetMouseEventArgs(e.HTMLEventObj));

							else
								if (e.Type == HtmlEventTypes.MouseOver)
								{
									// MouseEnter fires only when FromElement is null, so moves
									// between elements inside the document do not raise it.
									// MouseLeave below uses the same rule with ToElement.
									if (e.HTMLEventObj.FromElement == null)
										this.OnMouseEnter(EventArgs.Empty);
								}

								else
									if (e.Type == HtmlEventTypes.MouseOut && e.HTMLEventObj.ToElement == null)
										this.OnMouseLeave(EventArgs.Empty);
		}

		/// <summary>
		/// Button is treated as a sum of 1 for left, 2 for right and 4 for middle. For example, 6
		/// matches the right and middle checks and gives Right|Middle, while 0 gives None. Click
		/// count and wheel delta are always 0, and coordinates are client coordinates.
		/// </summary>
		private MouseEventArgs GetMouseEventArgs(IHTMLEventObj obj)
		{
			MouseButtons button = MouseButtons.None;
			if (obj.Button == 1 || obj.Button == 3 || obj.Button == 5 || obj.Button == 7) //left
				button |= MouseButtons.Left;
			if (obj.Button == 2 || obj.Button == 3 || obj.Button == 6 || obj.Button == 7) //right
				button |= MouseButtons.Right;
			if (obj.Button == 4 || obj.Button == 5 || obj.Button == 6 || obj.Button == 7) //middle
				button |= MouseButtons.Middle;

			return new MouseEventArgs(button, 0, obj.ClientX, obj.ClientY, 0);
		}

		private void OnBrowserDragEvent(object sender, NotifyDragEventArgs e)
		{
			// Drag states other than Enter, Over, Leave and Drop are ignored.
			if (e.State == DragStates.Enter)
				this.OnDragEnter(e.Args);

			else
				if (e.State == DragStates.Over)
					this.OnDragOver(e.Args);

				else
					if (e.State == DragStates.Leave)
						this.OnDragLeave(EventArgs.Empty);

					else
						if (e.State == DragStates.Drop)
							this.OnDragDrop(e.Args);
		}

		private void OnActivated(object sender, EventArgs e)
		{
			// Runs only while bn and a7 are both set, and clears bn afterwards, even in Preview
			// where no browser is focused. The caret goes to offset 0 and the body gets focus; if
			// the form had focus before that and lost it, the form is brought to front.
			if (bn && a7)
			{
				C1.Win.NormeRel.Internal.C1WebBrowserBase browser = null;
				if (Mode == EditorMode.Design)
					browser = this.Design;
				else
					if (Mode == EditorMode.Source)
						browser = this.Source.WebBrowser;

				if ((browser != null) && (browser.Document != null))
				{
					Form frm = this.FindForm();
					bool need_bring_to_front = (frm != null) && frm.ContainsFocus;
					Common.SetSelection(browser.Document, 0, 0);
					(browser.Document.body as IHTMLElement2).focus();
					if (need_bring_to_front && !frm.ContainsFocus)
						frm.BringToFront();
				}
				bn = false;
			}
		}

		/// <summary>
		/// These source-browser handlers forward the event arguments unchanged to the control's own
		/// event methods.
		/// </summary>
		private void _browserSource_Click(object sender, System.EventArgs e)
		{
			this.OnClick(e);
		}

		private void _browserSource_DoubleClick(object sender, System.EventArgs e)
		{
			this.OnDoubleClick(e);
		}

		private void _browserSource_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseClick(e);
		}

		private void _browserSource_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseDoubleClick(e);
		}

		private void _browserSource_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseDown(e);
		}

		private void _browserSource_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseUp(e);
		}

		private void _browserSource_MouseLeave(object sender, System.EventArgs e)
		{
			this.OnMouseLeave(e);
		}

		private void _browserSource_MouseEnter(object sender, System.EventArgs e)
		{
			this.OnMouseEnter(e);
		}

		private void _browserSource_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseMove(e);
		}

		/// <summary>
		/// With no subscribers in bu, nothing is raised.
		/// </summary>
		private void OnClipboardChanged(object sender, EventArgs e)
		{
			if (bu != null)
				bu(this, e);
		}
	}
}
