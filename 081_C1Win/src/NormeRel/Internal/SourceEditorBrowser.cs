/*
 * Hosts a browser control in text-only mode so markup source can be shown and edited as plain text
 * behind the SourceEditor contract. Initialze must run after construction: it does the base setup,
 * binds the browser to _parent, configures it and subscribes to its events. Each event is passed
 * on through the matching base-class raise method. Selection, printing and page setup go through
 * _parent, while the source text is read from the body's innerText. Dispose removes the same
 * handlers before disposing the browser.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using C1.Win.NormeRel;
using System.Windows.Forms;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	[ToolboxItem(false)]
	internal class SourceEditorBrowser : SourceEditor
	{
		private IContainer components;
		/// <summary>
		/// Created and docked by InitializeComponent; set to null in Dispose, so members called
		/// after disposal find no browser.
		/// </summary>
		private C1WebBrowserBase _editor;

		public SourceEditorBrowser()
		{
			InitializeComponent();				
		}

		public override void Initialze(NormeRel parent)
		{
			// The base setup runs first because the lines below read _parent.
			base.Initialze(parent);			
			_editor.Editor = _parent;
			// An empty style string and text-only mode keep the document shown as raw text.
			_editor.AppearanceCSS = string.Empty;			
			_editor.IsTextOnlyBrowser = true;
			_editor.RestoreCursorAfterUndoRedo = false;
			_editor.CheckChangesAtSelectionChanged = false;

			_editor.OnGenericHTMLEvent += new HtmlEventEventHandler(_editor_OnGenericHTMLEvent);
			_editor.OnFocusIn += new HtmlEventEventHandler(_editor_OnFocusIn);
			_editor.OnFocusOut += new HtmlEventEventHandler(_editor_OnFocusOut);
			_editor.OnDragEvent += new NotifyDragEventHandler(_editor_OnDragEvent);
			_editor.OnBeforeDrop += new NotifyDropEventHandler(_editor_OnBeforeDrop);
			_editor.OnShowContextMenu += new EventHandler(_editor_OnShowContextMenu);
			_editor.OnDocumentLoaded += new EventHandler(_editor_OnDocumentLoaded);
			_editor.OnSelectionChanged += new HtmlEventEventHandler(_editor_OnSelectionChanged);
			_editor.OnChanged += new DocumentChangedEventHandler(_editor_OnChanged);
			_editor.OnClipboardChanged += new EventHandler(_editor_OnClipboardChanged);			
		}

		public override void LoadHtml(string html)
		{			
			_editor.LoadFromString(html, null);
		}

		public override void Reload(string html)
		{			
			// The change-notification lock wraps the convert and replace, and the finally unlocks
			// it even if either step throws.
			_editor.LockNotifyChanges();
			try
			{
				XHTMLConverter converter = new XHTMLConverter(0);
				html = converter.Convert(html);

				// The converted text is put into the document through a replacer that carries a
				// named transaction string rather than being loaded fresh as LoadHtml does.
				EditorModeSupport.HtmlTagContentReplacer replacer = new EditorModeSupport.HtmlTagContentReplacer(_editor, StringResources.sTransactionFixSource, html);
				replacer.Replace();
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
			// An invalid node info leaves the selection unchanged; Start and Length are narrowed
			// to int for the COM call.
			if (info.IsValid)
			{
				Common.SetSelection(_editor.Document, (int)info.Start, (int)info.Length);
			}
		}

		public override XmlNodeInfo GetTextSelection()
		{
			// Both ends start at zero, so a call that leaves them unset yields an empty selection
			// at offset 0.
			int start = 0, end = 0;
			Common.GetSelection(_editor.Document, ref start, ref end);

			return new XmlNodeInfo() { Start = start, End = end};
		}

		public override void ScrollIntoView()
		{
			_parent.ScrollIntoView(_editor.Document.selection as Internal.HTML.IHTMLSelectionObject);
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
			List<ValidateError> errors = new List<ValidateError>();
			// The list created above is replaced by the out argument; the errors are shown whether
			// or not validation passes.
			bool isValid = _parent.XMLValidator.Validate(this.Html, out errors);
			_parent.ShowValidateErrors(errors);
			return isValid;
		}

		public override List<ValidateError> UpdateErrors()
		{
			List<ValidateError> errors = _parent.XMLValidator.ValidateErrors;
			_parent.ShowValidateErrors(errors);
			return errors;
		}

		public override void SelectError(ValidateError error, ValidateErrorMarkup markup)
		{			
			markup.SelectError(error);
		}
		
		public override C1WebBrowserBase WebBrowser
		{
			get { return _editor; }
		}

		public override string Html
		{
			get 
			{
				Internal.HTML.IHTMLDocument2 document = _editor.Document;
				// A missing document, body or body text all give an empty string, so callers never
				// get null.
				if (document == null || document.body == null || document.body.innerText == null)
					return string.Empty;
					
				return document.body.innerText;
			}
		}	

		public override bool SetFocusAfterLoading
		{
			get { return _editor.SetFocusAfterLoading; }
			set { _editor.SetFocusAfterLoading = value; }
		}

		public override string AppearanceCSS
		{
			get { return _editor.AppearanceCSS; }
			set { _editor.AppearanceCSS = value; }
		}

		public override bool ReadOnly
		{
			get { return _editor.ReadOnly; }
			set { _editor.ReadOnly = value; }
		}

		public override bool WordWrap
		{
			get 
			{
				// noWrap starts true, so a missing document, a body of another type or a failed
				// read all report WordWrap as false.
				bool noWrap = true;

				if (_editor.Document == null)
					return !noWrap;

				Internal.HTML.IHTMLBodyElement body = _editor.Document.body as Internal.HTML.IHTMLBodyElement;
				if (body != null)
				{
					try
					{
						// A read that throws is ignored, leaving noWrap true, so the getter
						// returns false.
						noWrap = body.noWrap;
					}
					catch
					{ }
					// The body COM reference is released after each use rather than kept.
					Common.ReleaseComObject(body);
					body = null;
				}
				return !noWrap;
			}
			set 
			{
				// Without a loaded document the value is dropped, so a later read still returns
				// false.
				if (_editor.Document == null)
					return;

				Internal.HTML.IHTMLBodyElement body = _editor.Document.body as Internal.HTML.IHTMLBodyElement;
				if (body != null)
				{
					_editor.LockNotifyChanges();
					try
					{
						// Wrapping is stored inverted: WordWrap = true sets noWrap = false, inside
						// the notification lock.
						body.noWrap = !value;
					}
					finally
					{
						_editor.UnlockNotifyChanges();
					}
					Common.ReleaseComObject(body);
					body = null;
				}
			}
		}

		public override bool CanCut
		{			
			get { return _editor.CommandEnabled("cut"); }
		}		

		public override bool CanCopy
		{
			// Copy also needs a non-empty selection, while cut relies only on the command state.
			get { return _editor.CommandEnabled("copy") && !_parent.IsSelectionEmpty(_editor.Document); }
		}
		
		private void _editor_OnGenericHTMLEvent(object sender, HtmlEventEventArgs e)
		{
			OnHtmlEvent(e);
		}

		private void _editor_OnFocusIn(object sender, HtmlEventEventArgs e)
		{
			OnFocusIn(e);
		}

		private void _editor_OnFocusOut(object sender, HtmlEventEventArgs e)
		{			
			OnFocusOut(e);
		}

		private void _editor_OnDragEvent(object sender, NotifyDragEventArgs e)
		{
			OnDrag(e);
		}

		private void _editor_OnBeforeDrop(object sender, NotifyDropEventArgs e)
		{
			OnBeforeDrop(e);
		}

		private void _editor_OnShowContextMenu(object sender, EventArgs e)
		{			
			OnShowContextMenu(e);
		}

		private void _editor_OnDocumentLoaded(object sender, EventArgs e)
		{			
			// The hot-key interceptor is registered again on every load, before listeners hear of
			// the new document.
			Common.RegisterDesigner(_editor.Document, new NormeRel.SourceModeHotKeyInterceptor(_parent, _editor));
			OnDocumentLoaded(e);
		}

		private void _editor_OnSelectionChanged(object sender, HtmlEventEventArgs e)
		{
			OnSelectionChanged(e);
		}

		private void _editor_OnChanged(object sender, DocumentChangedEventArgs e)
		{
			OnDocumentChanged(e);
		}

		private void _editor_OnClipboardChanged(object sender, EventArgs e)
		{
			OnCliboardChanged(e);
		}
				
		protected override void Dispose(bool disposing)
		{
			if (_editor != null)
			{
				// Removal with new delegate instances works because delegates compare equal by
				// target and method.
				_editor.OnGenericHTMLEvent -= new HtmlEventEventHandler(_editor_OnGenericHTMLEvent);
				_editor.OnFocusIn -= new HtmlEventEventHandler(_editor_OnFocusIn);
				_editor.OnFocusOut -= new HtmlEventEventHandler(_editor_OnFocusOut);
				_editor.OnDragEvent -= new NotifyDragEventHandler(_editor_OnDragEvent);
				_editor.OnBeforeDrop -= new NotifyDropEventHandler(_editor_OnBeforeDrop);
				_editor.OnShowContextMenu -= new EventHandler(_editor_OnShowContextMenu);
				_editor.OnDocumentLoaded -= new EventHandler(_editor_OnDocumentLoaded);
				_editor.OnSelectionChanged -= new HtmlEventEventHandler(_editor_OnSelectionChanged);
				_editor.OnChanged -= new DocumentChangedEventHandler(_editor_OnChanged);
				_editor.OnClipboardChanged -= new EventHandler(_editor_OnClipboardChanged);
				
				_editor.Dispose();

				// The editor link is cleared after the browser is disposed, and the field is
				// nulled so a second Dispose skips this block.
				_editor.Editor = null;
				_editor = null;
			}

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		
        #region Component Designer generated code
		
		/// <summary>
		/// Designer-generated layout: the browser fills the control and starts in edit mode.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._editor = new C1.Win.NormeRel.Internal.C1WebBrowserBase();
			this.SuspendLayout();
			// 
			// _editor
			// 
			this._editor.CSS = null;
			this._editor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._editor.Edit = true;
			this._editor.Location = new System.Drawing.Point(0, 0);
			this._editor.MinimumSize = new System.Drawing.Size(20, 20);
			this._editor.Mode = Internal.D2HWebBrowserModes.Default;
			this._editor.Name = "_editor";
			this._editor.Size = new System.Drawing.Size(204, 185);
			this._editor.SuppressAccessibility = true;
			this._editor.TabIndex = 1;
			// 
			// SourceEditorBrowser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._editor);
			this.Name = "SourceEditorBrowser";
			this.Size = new System.Drawing.Size(204, 185);
			this.ResumeLayout(false);

		}
		
        #endregion

	}
}
