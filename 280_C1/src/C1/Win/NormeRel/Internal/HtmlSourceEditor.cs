/*
 * Hosts a browser control in edit mode as a SourceEditor. Initialze binds it to the owner's editor
 * and forwards its events to the base class's On* methods. Selection, printing and validation go
 * either to that owner editor or, through ComHelper, to the browser's document. Programmatic
 * changes are wrapped in LockNotifyChanges and UnlockNotifyChanges so they do not raise change
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	[System.ComponentModel.ToolboxItem(false)]
	internal class HtmlSourceEditor : SourceEditor
	{
		public HtmlSourceEditor()
		{
			this.InitializeComponent();
		}

		public override void Initialze(NormeRel owner)
		{
			// The base initialization runs before _editor is given the inherited editor.
			base.Initialze(owner);
			_editor.Editor = base.editor;
			_editor.AppearanceCSS = string.Empty;

			_editor.IsTextOnlyBrowser = true;

			_editor.RestoreCursorAfterUndoRedo = false;

			_editor.CheckChangesAtSelectionChanged = false;

			_editor.OnGenericHTMLEvent += new HtmlEventEventHandler(this.OnGenericHTMLEvent);

			_editor.OnFocusIn += new HtmlEventEventHandler(this.OnFocusIn);
			_editor.OnFocusOut += new HtmlEventEventHandler(this.OnFocusOut);

			_editor.OnDragEvent += new DragEventHandler(this.OnDragEventEvent);
			_editor.OnBeforeDrop += new BeforeDropHandler(this.OnBeforeDropEvent);

			_editor.OnShowContextMenu += new EventHandler(this.OnShowContextMenuEvent);
			_editor.OnDocumentLoaded += new EventHandler(this.OnDocument_loaded);
			_editor.OnSelectionChanged += new HtmlEventEventHandler(this.OnSelectionChanged);
			_editor.OnChanged += new ChangedEventHandler(this.OnChangingEvent);
			_editor.OnClipboardChanged +=
				new EventHandler(this.OnClipboardChangedEvent);
		}

		public override void LoadHtml(string html)
		{
			// Loads the markup as it is; Reload converts it to XHTML first and suppresses change
			// notifications.
			_editor.LoadFromString(html, null);
		}

		public override void Reload(string html)
		{
			try
			{
				// Convert to xml format, without illegal symbols.
				XHTMLConverter xhtmlConverter = new XHTMLConverter(0);
				html = xhtmlConverter.Convert(html);

				// Lock changes notification for browser
				_editor.LockNotifyChanges();

				// Load new document
				EditorModeManager.HtmlDocumentUpdater d =
					new EditorModeManager.HtmlDocumentUpdater(_editor, StringResources.OperationReload, html);
				// The unlock sits in finally, so a failing conversion or load does not leave
				// notifications locked.
				d.Apply();
			}
			finally
			{
				// Receive notifications about changed documents.
				_editor.UnlockNotifyChanges();
			}
		}

		public override void SelectAll()
		{
			editor.SelectAllWeb();
		}

		public override void Select(int start, int end)
		{
			editor.SelectWeb(start, end);
		}

		/// <summary>
		/// Does nothing for an invalid range; Start and Length are narrowed from long to int before
		/// the call.
		/// </summary>
		public override void Select(RangePair range)
		{
			if (range.IsValid)
			{
				ComHelper.SelectTextSegment(_editor.Document, (int)range.Start, (int)range.Length);
			}
		}

		public override RangePair GetTextSelection()
		{
			int start = 0;
			int end = 0;
			// Both values stay 0 if ComHelper does not fill them, which gives an empty range at
			// the start.
			ComHelper.GetTextSelection(_editor.Document, ref start, ref end);

			RangePair range = new RangePair();
			range.Start = (long)start;
			range.End = (long)end;
			return range;
		}

		public override void ScrollIntoView()
		{
			// The `as` cast yields null when the document's selection is not an
			// IHTMLSelectionObject.
			editor.ScrollIntoView(_editor.Document.selection as IHTMLSelectionObject);
		}

		public override void Print()
		{
			editor.PrintWeb();
		}

		public override void Print(bool preview, string title)
		{
			editor.PrintWeb(preview, title);
		}

		public override void PrintPreview(string title)
		{
			editor.PrintPreviewWeb(title);
		}

		public override void PageSetup()
		{
			editor.PageSetupWeb();
		}

		public override void ExecuteCommand(string cmdID)
		{
			_editor.ExecuteCommand(cmdID);
		}

		public override bool ValidateXml()
		{
			List<ValidationError> errors = new List<ValidationError>();
			// Validates the base class's Html, shows the errors in the owner editor even when the
			// source is valid, and returns the validity flag.
			bool valid = editor.XMLValidator.ValidateSource(Html, out errors);
			editor.ShowValidateErrors(errors);
			return valid;
		}

		public override List<ValidationError> UpdateErrors()
		{
			List<ValidationError> result = editor.XMLValidator.UpdateErrors();
			editor.ShowValidateErrors(result);
			return result;
		}

		public override void SelectError(ValidationError error, WebBrowserHighlighter highlighter)
		{
			// The error is passed to the highlighter's ClearSegment; the text selection is left
			// unchanged.
			highlighter.ClearSegment(error);
		}

		private void OnGenericHTMLEvent(object sender, HtmlEventEventArgs e)
		{
			OnHtmlEvent(e);
		}

		private void OnFocusIn(object sender, HtmlEventEventArgs e)
		{
			OnFocusIn(e);
		}

		private void OnFocusOut(object sender, HtmlEventEventArgs e)
		{
			OnFocusOut(e);
		}

		private void OnDragEventEvent(object sender, DragNotifyArgs e)
		{
			OnDrag(e);
		}

		private void OnBeforeDropEvent(object sender, DropContext e)
		{
			OnBeforeDrop(e);
		}

		private void OnShowContextMenuEvent(object sender, EventArgs e)
		{
			OnShowContextMenu(e);
		}

		private void OnDocument_loaded(object sender, EventArgs e)
		{
			// The keyboard designer is installed on each document as it finishes loading, before
			// listeners are notified.
			ComHelper.SetEditDesigner(_editor.Document, new NormeRel.KeyboardDesigner(editor, _editor));
			OnDocumentLoaded(e);
		}

		private void OnSelectionChanged(object sender, HtmlEventEventArgs e)
		{
			OnSelectionChanged(e);
		}

		private void OnChangingEvent(object sender, FlagEventArgs e)
		{
			OnDocumentChanged(e);
		}

		private void OnClipboardChangedEvent(object sender, EventArgs e)
		{
			OnCliboardChanged(e);
		}

		#region Properties

		public override C1WebBrowserBase Browser
		{
			get { return _editor; }
		}

		public override string DocumentText
		{
			// Returns the body's plain text without markup, or an empty string when the document,
			// body or text is null.
			get
			{
				IHTMLDocument2 doc = _editor.Document;
				if (doc != null && doc.body != null && doc.body.innerText != null)
				{
					return doc.body.innerText;
				}
				return string.Empty;
			}
		}

		public override bool FocusAfterLoading
		{
			get { return _editor.SetFocusAfterLoading; }
			set { _editor.SetFocusAfterLoading = value; }
		}

		public override string AppearanceCss
		{
			get { return _editor.AppearanceCSS; }
			set { _editor.AppearanceCSS = value; }
		}

		public override bool ReadOnly2
		{
			get { return _editor.ReadOnly; }
			set { _editor.ReadOnly = value; }
		}

		public override bool WordWrap2
		{
			get
			{
				// Starts as true so that a missing document, a body that is not an
				// IHTMLBodyElement, or a failing read all produce false.
				bool noWrap = true;
				if (_editor.Document == null) return !noWrap;

				IHTMLBodyElement body = _editor.Document.body as IHTMLBodyElement;
				if (body != null)
				{
					try
					{
						noWrap = body.noWrap;
					}
					catch { }

					// Releases the COM reference to the body after it is read.
					ComHelper.ReleaseComObject((object)body);
					body = null;
				}

				// NOTE: Return the opposite value
				return !noWrap;
			}
			set
			{
				if (_editor.Document == null) return;

				IHTMLBodyElement body = _editor.Document.body as IHTMLBodyElement;
				if (body != null)
				{
					// Changing noWrap is a programmatic edit, so change notifications are held
					// back while it is made.
					_editor.LockNotifyChanges();
					try
					{
						// NOTE: Set up the opposite value.
						body.noWrap = !value;
					}
					finally
					{
						_editor.UnlockNotifyChanges();
					}

					ComHelper.ReleaseComObject((object)body);
					body = null;
				}
			}
		}

		public override bool CanCut2
		{
			get { return _editor.QueryStatusCommand("cut"); }
		}

		public override bool CanCopy2
		{
			// Copy requires both an enabled copy command and a selection that is not empty; Cut
			// checks only the command.
			get { return _editor.QueryStatusCommand("copy") && !editor.IsSelectionEmpty(_editor.Document); }
		}

		#endregion

		#region Dispose

		private System.ComponentModel.IContainer components;

		private C1WebBrowserBase _editor;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer generated code

		/// <summary>
		/// Docks an editable browser to fill the control; this browser is the one that Browser and
		/// the other members reach through _editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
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
			// this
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
