/*
 * Shows a document's plain source text in an embedded browser and lists XML validation errors in a
 * grid. SourceEditorBrowser hosts a C1WebBrowserBase that fills the control; after construction,
 * Initialze must be called to bind it to the parent NormeRel and subscribe its events. Most of its
 * members forward either to the browser or to the parent, and each browser event is passed on to
 * an On* method inherited from SourceEditor. ValidateErrorGrid lists ValidateError items.
 * Double-click, Enter or its context menu raise OnGotoError with the selected row's error, which
 * is null when no row is selected.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Web;
using C1.Win.Xhtml;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel.Internal
{
	#region -- class SourceEditorBrowser --

	[ToolboxItem(false)]
	internal class SourceEditorBrowser : SourceEditor
	{
		#region ** fields

		private IContainer components;
		/// <summary>
		/// Created in InitializeComponent; Dispose disposes it, detaches it from the parent and
		/// sets the field to null.
		/// </summary>
		private C1WebBrowserBase _editor;

		#endregion

		#region ** ctor

		public SourceEditorBrowser()
		{
			InitializeComponent();
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Runs the base initialization first, then binds the browser to _parent, clears its
		/// appearance CSS and switches it to text-only mode.
		/// </summary>
		public override void Initialze(NormeRel parent)
		{
			base.Initialze(parent);

			this._editor.Editor = _parent;

			_editor.AppearanceCSS = string.Empty;
			_editor.IsTextOnlyBrowser = true;
			
			// disable restoring cursor position after the Undo/Redo operations
			_editor.RestoreCursorAfterUndoRedo = false;
			// disable checking changes after the SelectionChanged event raised
			_editor.CheckChangesAtSelectionChanged = false;

			// Dispose removes every one of these subscriptions, so a handler added here also needs
			// a matching removal there.
			_editor.OnGenericHTMLEvent += new HtmlEventEventHandler(OnHtmlHandler);
			_editor.OnFocusIn += new HtmlEventEventHandler(OnFocusInHandler);
			_editor.OnFocusOut += new HtmlEventEventHandler(OnFocusOutHandler);
			_editor.OnDragEvent += new NotifyDragEventHandler(OnDragEventHandler);
			_editor.OnBeforeDrop += new NotifyDropEventHandler(OnBeforeDropHandler);
			_editor.OnShowContextMenu += new EventHandler(OnShowContextMenuHandler);
			_editor.OnDocumentLoaded += new EventHandler(OnDocumentLoadedHandler);
			_editor.OnSelectionChanged += new HtmlEventEventHandler(OnSelectionChangedHandler);
			_editor.OnChanged += new DocumentChangedEventHandler(OnDocumentChangedHandler);
			_editor.OnClipboardChanged += new EventHandler(OnClipboardChangedHandler);
		}

		public override void LoadHtml(string html)
		{
			// Unlike Reload, the string goes to the browser unchanged, with no XHTML conversion.
			_editor.LoadFromString(html, null);
		}

		public override void Reload(string html)
		{
			// Converts the text to XHTML, then replaces the tag content as a transaction named by
			// sTransactionFixSource. UnlockNotifyChanges sits in the finally block, so change
			// notifications resume even if Replace throws.
			XHTMLConverter cnv = new XHTMLConverter(0);

			html = cnv.Convert(html);
			
			try
			{
				_editor.LockNotifyChanges();

				EditorModeSupport.HtmlTagContentReplacer ctrl = new EditorModeSupport.HtmlTagContentReplacer(
					_editor,
					StringResources.sTransactionFixSource,
					html);
				ctrl.Replace();
			}
			finally
			{
				_editor.UnlockNotifyChanges();
			}

		}

		public override void SelectAll()
		{
			_parent.SelectAllWeb();
		}

		public override void Select(int start, int length)
		{
			_parent.SelectWeb(start, length);
		}

		public override void Select(XmlNodeInfo info)
		{
			// An invalid info is ignored. Otherwise Start and Length are cast to int for the
			// selection call.
			if (info.IsValid)
			{
				Common.SetSelection(_editor.Document, (int)info.Start, (int)info.Length);
			}
		}

		public override XmlNodeInfo GetTextSelection()
		{
			// Both offsets start at 0, so any value the call leaves unset reads as 0 in the
			// result.
			int start = 0;
			int end = 0;
			Common.GetSelection(_editor.Document, ref start, ref end);
			return new XmlNodeInfo { Start = start, End = end };
		}

		public override void ScrollIntoView()
		{
			// The "as" cast hands null to the parent if the selection is not an
			// IHTMLSelectionObject.
			_parent.ScrollIntoView(_editor.Document.selection as C1.Win.NormeRel.Internal.HTML.IHTMLSelectionObject);
		}

		public override void Print()
		{
			_parent.PrintWeb();
		}

		public override void Print(bool selectPrinter, string printTemplateFileName)
		{
			_parent.PrintWeb(selectPrinter, printTemplateFileName);
		}

		public override void PrintPreview(string printTemplateFileName)
		{
			_parent.PrintPreviewWeb(printTemplateFileName);
		}

		public override void PageSetup()
		{
			_parent.PageSetupWeb();
		}

		public override void ExecuteCommand(string command)
		{
			_editor.ExecuteCommand(command);
		}

		public override bool ValidateXml()
		{
			// The empty list is replaced by the out argument. The errors are shown whether or not
			// validation passes, and the text checked is Html, the body's inner text.
			List<ValidateError> errors = new List<ValidateError>();
			bool validationResult = _parent.XMLValidator.Validate(Html, out errors);
			_parent.ShowValidateErrors(errors);

			return validationResult;
		}

		public override List<ValidateError> UpdateErrors()
		{
			// Does not validate again. It re-shows the errors the validator kept from its last
			// run.
			List<ValidateError> errors = _parent.XMLValidator.ValidateErrors;
			_parent.ShowValidateErrors(errors);
			return errors;
		}

		public override void SelectError(ValidateError error, ValidateErrorMarkup markup)
		{
			markup.SelectError(error);
		}
		#endregion

		#region ** properties

		public override C1WebBrowserBase WebBrowser
		{
			get
			{
				return this._editor;
			}
		}

		public override string Html
		{
			get
			{
				C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 doc = _editor.Document;
				// Returns an empty string rather than null when there is no document, no body or
				// no text.
				if (doc == null || doc.body == null || doc.body.innerText == null)
					return string.Empty;

				return doc.body.innerText;
			}
		}

		public override bool SetFocusAfterLoading
		{
			get
			{
				return _editor.SetFocusAfterLoading;
			}
			set
			{
				_editor.SetFocusAfterLoading = value;
			}
		}

		public override string AppearanceCSS
		{
			get
			{
				return _editor.AppearanceCSS;
			}
			set
			{
				_editor.AppearanceCSS = value;
			}
		}

		public override bool ReadOnly
		{
			get
			{
				return _editor.ReadOnly;
			}
			set
			{
				_editor.ReadOnly = value;
			}
		}

		public override bool WordWrap
		{
			get
			{
				// Returns the inverse of the body's noWrap flag: noWrap false gives true. With no
				// document the result is false. If reading noWrap throws, the local keeps true, so
				// the result is also false.
				bool wordWrap = true;

				if (_editor.Document == null)
					return !wordWrap;

				C1.Win.NormeRel.Internal.HTML.IHTMLBodyElement bodyElement = _editor.Document.body as C1.Win.NormeRel.Internal.HTML.IHTMLBodyElement;
				if (bodyElement != null)
				{
					try
					{
						wordWrap = bodyElement.noWrap;
					}
					catch { }
					// The body element is released as soon as the flag is read, whether or not the
					// read succeeded.
					Common.ReleaseComObject(bodyElement);
					bodyElement = null;
				}

				return !wordWrap;
			}
			set
			{
				if (_editor.Document == null)
					return;
				
				C1.Win.NormeRel.Internal.HTML.IHTMLBodyElement bodyElement = _editor.Document.body as C1.Win.NormeRel.Internal.HTML.IHTMLBodyElement;
				if (bodyElement != null)
				{
					// The noWrap write runs with change notifications locked and is unlocked in
					// finally. With no document or no body element, the value is dropped.
					_editor.LockNotifyChanges();
					try
					{
						bodyElement.noWrap = !value;
					}
					finally
					{
						_editor.UnlockNotifyChanges();
					}
					Common.ReleaseComObject(bodyElement);
					bodyElement = null;
				}
			}
		}

		public override bool CanCut
		{
			get
			{
				return _editor.CommandEnabled("cut");
			}
		}

		public override bool CanCopy
		{
			get
			{
				// Unlike CanCut, copy also requires a non-empty selection in the document.
				return _editor.CommandEnabled("copy") && !_parent.IsSelectionEmpty(_editor.Document);
			}
		}

		#endregion

		#region ** event handlers

		private void OnHtmlHandler(object sender, HtmlEventEventArgs e)
		{
			OnHtmlEvent(e);
		}

		private void OnFocusInHandler(object sender, HtmlEventEventArgs e)
		{
			OnFocusIn(e);
		}

		private void OnFocusOutHandler(object sender, HtmlEventEventArgs e)
		{
			OnFocusOut(e);
		}

		private void OnDragEventHandler(object sender, NotifyDragEventArgs e)
		{
			OnDrag(e);
		}

		private void OnBeforeDropHandler(object sender, NotifyDropEventArgs e)
		{
			OnBeforeDrop(e);
		}

		private void OnShowContextMenuHandler(object sender, EventArgs e)
		{
			OnShowContextMenu(e);
		}

		private void OnDocumentLoadedHandler(object sender, EventArgs e)
		{
			// Every load produces a new document, so a hot-key interceptor for the parent and this
			// browser is registered on each one before the load is forwarded.
			Common.RegisterDesigner(_editor.Document, new NormeRel.SourceModeHotKeyInterceptor(_parent, _editor));
			OnDocumentLoaded(e);
		}

		private void OnSelectionChangedHandler(object sender, HtmlEventEventArgs e)
		{
			OnSelectionChanged(e);
		}

		private void OnDocumentChangedHandler(object sender, DocumentChangedEventArgs e)
		{
			OnDocumentChanged(e);
		}

		private void OnClipboardChangedHandler(object sender, EventArgs e)
		{
			OnCliboardChanged(e);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			// Delegates built from the same target and method compare equal, so these new
			// instances remove the ones added in Initialze. This block runs whether disposing is
			// true or false.
			if (_editor != null)
			{
				_editor.OnGenericHTMLEvent -= new HtmlEventEventHandler(OnHtmlHandler);
				_editor.OnFocusIn -= new HtmlEventEventHandler(OnFocusInHandler);
				_editor.OnFocusOut -= new HtmlEventEventHandler(OnFocusOutHandler);
				_editor.OnDragEvent -= new NotifyDragEventHandler(OnDragEventHandler);
				_editor.OnBeforeDrop -= new NotifyDropEventHandler(OnBeforeDropHandler);
				_editor.OnShowContextMenu -= new EventHandler(OnShowContextMenuHandler);
				_editor.OnDocumentLoaded -= new EventHandler(OnDocumentLoadedHandler);
				_editor.OnSelectionChanged -= new HtmlEventEventHandler(OnSelectionChangedHandler);
				_editor.OnChanged -= new DocumentChangedEventHandler(OnDocumentChangedHandler);
				_editor.OnClipboardChanged -= new EventHandler(OnClipboardChangedHandler);

				_editor.Dispose();
				_editor.Editor = null;

				_editor = null;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the browser in edit mode, docked to fill, and adds it as the only child.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this._editor = new C1WebBrowserBase();
						
			this.SuspendLayout();
			// 
			// _editor
			// 

			this._editor.CSS = null;
			this._editor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._editor.Edit = true;
			this._editor.Location = new System.Drawing.Point(0, 0);
			this._editor.MinimumSize = new System.Drawing.Size(20, 20);
			this._editor.Mode = D2HWebBrowserModes.Default;
			this._editor.Name = "_editor";
			this._editor.Size = new System.Drawing.Size(204, 185);
			this._editor.SuppressAccessibility = true;
			this._editor.TabIndex = 1;
			// 
			// self
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

			this.Controls.Add(_editor);
			this.Name = "SourceEditorBrowser";
			this.Size = new System.Drawing.Size(204, 185);

			this.ResumeLayout(false);
		}

	}

	#endregion

	#region -- class ValidateErrorGrid --

	/// <summary>
	/// ListView in details view with a single description column. Each row's Tag carries its
	/// ValidateError.
	/// </summary>
	internal class ValidateErrorGrid : ListView
	{
		#region ** fields
		internal const string WarningImage = "Warning";
		internal const string GenericErrorImage = "GenericError";
		internal const string FatalErrorImage = "FatalError";

		private GotoErrorEventHandler _OnGotoError;
		private static string _messageFormatString = "{0}\t" + StringResources.sValidateErrorLine + ":{1}\t"
			+ StringResources.sValidateErrorColumn + ":{2}\r\n";

		private IContainer components;
		private ContextMenuStrip _contextMenuStrip;
		private ToolStripMenuItem _miGotoError;
		private ToolStripMenuItem _miCopy;
		private ToolStripSeparator toolStripSeparator1;

		#endregion

		#region ** ctor

		public ValidateErrorGrid()
		{
			// InitializeComponent has to run first because InitializeContextMenu uses the menu
			// items it creates.
			InitializeComponent();
			InitializeImageList();
			InitializeColumns();
			InitializeContextMenu();
		}

		#endregion

		#region ** methods
		public void Fill(List<ValidateError> errors)
		{
			// Clears the rows, then adds one per error. Fatal errors get the fatal icon and every
			// other type gets the generic one. A line or column of 0 or less is shown as an empty
			// string.
			this.Items.Clear();

			foreach (ValidateError error in errors)
			{
				ListViewItem item = this.Items.Add(error.Message, error.ErrorType == ValidateErrorType.Fatal ? FatalErrorImage : GenericErrorImage);
				item.SubItems.Add(error.Line > 0 ? error.Line.ToString() : "");
				item.SubItems.Add(error.Column>0 ? error.Column.ToString() :"");
				item.Tag = error;
			}
		}

		public ValidateError GetCurrentError()
		{
			// Only the first selected row counts. The result is null when nothing is selected or
			// the Tag is not a ValidateError.
			if (this.SelectedItems.Count > 0)
				return this.SelectedItems[0].Tag as ValidateError;

			return null;
		}
		#endregion

		#region ** events
		/// <summary>
		/// Stores handlers in a private delegate so that every raise site can test _OnGotoError for
		/// null directly.
		/// </summary>
		public event GotoErrorEventHandler OnGotoError
		{
			add
			{
				this._OnGotoError += value;
			}
			remove
			{
				this._OnGotoError -= value;
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			
			if (_OnGotoError != null)
				_OnGotoError(this, new GotoErrorEventArgs(GetCurrentError()));
		}
		
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			
			// A base handler that marks the key handled stops Enter from raising OnGotoError.
			if (e.Handled)
				return;

			if (e.KeyCode == Keys.Return)
			{
				if (_OnGotoError != null)
					_OnGotoError(this, new GotoErrorEventArgs(GetCurrentError()));
			}
		}
		
		protected override void OnResize(EventArgs e)
		{
			// Keeps the single column 10 pixels narrower than the client width.
			this.Columns[0].Width = this.ClientSize.Width - 10;
		}
		#endregion

		#region ** private methods
		private void InitializeImageList()
		{
			ImageList imgList = new ImageList();
			imgList.ColorDepth = ColorDepth.Depth24Bit;

			ImageList.ImageCollection imgCollection = imgList.Images;

			imgCollection.Add(WarningImage, C1.Win.NormeRel.Resources.Resources.warning);
			imgCollection.Add(GenericErrorImage, C1.Win.NormeRel.Resources.Resources.error);
			imgCollection.Add(FatalErrorImage, C1.Win.NormeRel.Resources.Resources.fatal_error);

			this.SmallImageList = imgList;
		}

		private void InitializeColumns()
		{
			this.Columns.Add(StringResources.sValidateErrorsDescription);
		}

		private void InitializeContextMenu()
		{
			// The bold item is the same action that double-click and Enter trigger.
			_miGotoError.Font = new Font(_miGotoError.Font, FontStyle.Bold);
			_contextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(OnContextMenuItemClicked);
			_contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(OnContextMenuOpening);
		}

		private void DoCopy()
		{
			// The clipboard is cleared first, so if no text is built it is left empty. The lines
			// follow the order of SelectedItems.
			Clipboard.Clear();
			StringBuilder sb = new StringBuilder();
			foreach ( ListViewItem item in this.SelectedItems )
			{
				ValidateError error = item.Tag as ValidateError;
				if ( item != null)
				{
					sb.Append(string.Format(_messageFormatString, error.Message, error.Line, error.Column));
				}
			}
			if (sb.Length > 0)
				Clipboard.SetText(sb.ToString());
		}
		#endregion

		#region ** eventhandlers
		private void OnContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// If nothing is selected then don't show context menu.
			if (this.SelectedItems.Count == 0)
				e.Cancel = true;
		}

		private void OnContextMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Any other item, such as the separator, is ignored.
			if (e.ClickedItem == _miGotoError)
			{
				if (_OnGotoError != null)
					_OnGotoError(this, new GotoErrorEventArgs(GetCurrentError()));
			}
			else if (e.ClickedItem == _miCopy)
			{
				DoCopy();
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._miGotoError = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._miCopy = new System.Windows.Forms.ToolStripMenuItem();

			this._contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// _contextMenuStrip
			// 
			this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this._miGotoError,
				this.toolStripSeparator1,
				this._miCopy});
			this._contextMenuStrip.Name = "_contextMenuStrip";
			this._contextMenuStrip.Size = new System.Drawing.Size(164, 54);
			// 
			// _miGotoError
			// 
			this._miGotoError.Name = "_miGotoError";
			this._miGotoError.Size = new System.Drawing.Size(209, 22);
			this._miGotoError.Text = "&Go to error";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(160, 6);
			// 
			// _miCopy
			// 
			this._miCopy.Image = C1.Win.NormeRel.Resources.Resources.copy;
			this._miCopy.Name = "_miCopy";
			this._miCopy.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
			this._miCopy.Size = new System.Drawing.Size(163, 22);
			this._miCopy.Text = "&Copy";
			// 
			// self
			// 
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ContextMenuStrip = this._contextMenuStrip;
			this.FullRowSelect = true;
			this.GridLines = true;
			this.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ShowItemToolTips = true;
			this.View = System.Windows.Forms.View.Details;

			this._contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
	#endregion

	/// <summary>
	/// Carries the error to go to. It may be null when the grid had no selected row.
	/// </summary>
	internal class GotoErrorEventArgs : EventArgs
	{
		private ValidateError _error;
		public GotoErrorEventArgs(ValidateError error)
		{
			this._error = error;
		}

		public ValidateError Error
		{
			get
			{
				return this._error;
			}
		}
	}
}
