/*
 * Hosts a browser component (the designer-created field d2hHell) and maps the EditorBrowserBase
 * contract onto it and onto the enclosing editor. SetEditor links the browser to the editor and
 * subscribes ten private handlers to its events; each handler passes its arguments to the matching
 * base On method, which raises the base event with this control as sender. The remaining overrides
 * either forward to the editor or read and write the browser's HTML document. SetEditor has to run
 * before any browser event reaches listeners and before members that use Editor, and Dispose
 * removes the same ten handlers.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal.HTML;

// --------------------------------------------------------------

/// <exclude/>
[ToolboxItem(false)]
internal partial class SourceEditorBrowser : EditorBrowserBase
{

	public SourceEditorBrowser() : base()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Each call adds another set of subscriptions, so this is meant to run once per instance; a
	/// second call would raise every base event twice.
	/// </summary>
	public override void SetEditor(NormeRel editor)
	{
		base.SetEditor (editor);

		// base.SetEditor has already stored the reference in Editor, so the browser receives that
		// same editor; bs starts empty, which is what BaseUrl returns until it is set.
		d2hHell.bn = this.Editor;
		d2hHell.bs = string.Empty;
		d2hHell.bu = true;
		d2hHell.RestoreCursorAfterUndoRedo = false;
		d2hHell.bt = false;

		//----
		//subscribe for the events that must be mapped
		//----------

		d2hHell.m += new HtmlEventEventHandler(OnBrowserHtmlEvent);
		// Every subscription here has a matching removal in Dispose, and the pairs must be kept in
		// step when one is added or removed.
		d2hHell.h += new HtmlEventEventHandler(OnBrowserFocusIn);
		d2hHell.g += new HtmlEventEventHandler(OnBrowserFocusOut);
		d2hHell.n += new DragEventHandler(OnBrowserDrag);
		d2hHell.i += new BeforeDropEventHandler(OnBrowserBeforeDrop);

		d2hHell.c += new EventHandler(OnBrowserShowContextMenu);
		d2hHell.f += new EventHandler(OnBrowserDocumentLoaded);

		d2hHell.b += new HtmlEventEventHandler(OnBrowserSelectionChanged);
		d2hHell.e += new EventCallback(OnBrowserDocumentChanged);

		d2hHell.l += new EventHandler(OnBrowserClipboardChanged);

	}

	public override void LoadHtml( string html )
	{
		d2hHell.LoadFromString( html, null );
	}

	public override void InsertText( string sourceCode )
	{
		// The lock and unlock calls form a pair, and finally makes sure the unlock runs even if
		// the conversion or the synchronizer throws.
		this.d2hHell.LockNotifyChanges();
		try
		{
			XhtmlConverter converter = new XhtmlConverter(0);
			sourceCode = converter.ConvertText( sourceCode );
			// The text is run through XhtmlConverter first, so the synchronizer applies the
			// converted source to the document under the TransactionFixSource name, not the raw
			// input.
			EditorSession.HtmlDocumentSynchronizer synchronizer = new EditorSession.HtmlDocumentSynchronizer( d2hHell, LocalizedStrings.TransactionFixSource, sourceCode);
			synchronizer.Apply();
		}
		finally
		{
			this.d2hHell.UnlockNotifyChanges();
		}
	}

	public override void ResetView()
	{
		this.Editor.SelectAllInBrowser();
	}

	public   override void SelectRange( int start, int length)
	{
		this.Editor.SelectRange( start,  length);
	}

	public override void SetCaretPosition( CaretPosition position )
	{
		// Only a position whose k flag is set is applied; any other position leaves the document
		// as it was.
		if ( position.k )
		{
			ComHelper.v( d2hHell.Document, (int)position.e, (int)position.i );
		}
	}

	public override CaretPosition GetCaretPosition()
	{
		// Both bounds stay 0 unless ComHelper.x sets them through the ref arguments.
		int start = 0;
		int end = 0;
		ComHelper.x( d2hHell.Document, ref start, ref end );
		return new CaretPosition() { e = start, f = end };
	}

	public override void RestoreSelection()
	{
		this.Editor.ScrollSelectionIntoView(d2hHell.Document.selection as IHTMLSelectionObject);
	}

	public override void Undo()
	{
		this.Editor.PrintDesignDocument();
	}

	public   override  void ExecuteCommand( bool isScopedTag, string tagName )
	{
		this.Editor.ca(isScopedTag, tagName);
	}

	public override void PasteHtml(string tagName)
	{
		this.Editor.cb(tagName);
	}

	public override void Reload()
	{
		this.Editor.PrintDocumentDialog();
	}

	public override void SetSourceText(string url)
	{
		d2hHell.s(url);
	}

	public  override bool ValidateMarkup()
	{
		List<ValidateError> errors = new List<ValidateError>();
		// The markup checked is the body's innerText from PlainText, so an empty or missing
		// document is validated as an empty string.
		bool isValid = this.Editor.DocumentProcessorInstance.p( this.PlainText, out errors );
		this.Editor.u( errors );
		return isValid;
	}

	public override List<ValidateError> GetErrors()
	{
		// The processor's stored list is returned as is, so callers get the same instance that was
		// passed to Editor.u.
		List<ValidateError> errors = this.Editor.DocumentProcessorInstance.ee_;
		this.Editor.u( errors );

		return errors;
	}

	public  override void FixError(ValidateError error, HighlightTooltipController controller)
	{
		controller.HighlightSegment(error);
	}

	public override C1.Win.NormeRel.Internal.C1WebBrowserBase Browser
	{
		get
		{
			return this.d2hHell;
		}
	}

	public    override string PlainText
	{
		get
		{
			IHTMLDocument2 doc = this.d2hHell.Document;
			// Each missing link in document, body and innerText gives an empty string instead of
			// null.
			if ( doc == null || doc.body == null || doc.body.innerText == null)
			{
				return string.Empty;
			}
			return doc.body.innerText;
		}
	}

	public    override  bool Interactive
	{
		get
		{
			return d2hHell.bv;
		}
		set
		{
			d2hHell.bv = value;
		}
	}

	public    override string BaseUrl
	{
		get
		{
			return this.d2hHell.bs;
		}
		set
		{
			this.d2hHell.bs = value ;
		}
	}

	public    override bool IsReadOnly
	{
		get
		{
			return d2hHell.ReadOnly;
		}
		set
		{
			this.d2hHell.ReadOnly = value;
		}
	}

	public     override bool WordWrap
	{
		get
		{
			// The getter returns the opposite of body.noWrap: with no document it returns false,
			// and with noWrap true it also returns false. If reading noWrap throws, returnValue
			// stays true and the result is false.
			bool returnValue =true;

			if ( this.d2hHell.Document == null )
				return !returnValue;

			IHTMLBodyElement body = this.d2hHell.Document.body as IHTMLBodyElement;
			if( body != null )
			{
				try{ returnValue = body.noWrap; }catch{}
				ComHelper.ac(body);
				body = null;
			}
			
			return !returnValue;
		}
		set
		{
			if ( this.d2hHell.Document == null )
				return;

			IHTMLBodyElement body = this.d2hHell.Document.body as IHTMLBodyElement;
			if( body != null )
			{
				// The setter stores the inverse, so setting WordWrap to true writes noWrap false;
				// the lock pair surrounds the write and is released in finally.
				this.d2hHell.LockNotifyChanges();
				try
				{
					body.noWrap = !value;
				}
				finally
				{
					this.d2hHell.UnlockNotifyChanges();
				}
				ComHelper.ac(body);
				body = null;
			}
		}
	}

	public  override bool CanCut
	{
		get
		{
			return this.d2hHell.o("cut");
		}
	}

	public    override bool CanCopy
	{
		get
		{
			// Copy is offered only when the browser reports "copy" as available and the editor
			// reports that the selection is not in an editable region.
			return this.d2hHell.o("copy") && ( this.Editor.IsSelectionInEditableRegion( this.d2hHell.Document) == false ) ;
		}
	}

	private void OnBrowserHtmlEvent(object sender, HtmlEventEventArgs e)
	{
		this.OnHtmlAction(e);
	}

	private void OnBrowserFocusIn(object sender, HtmlEventEventArgs e)
	{
		this.OnEditorFocusIn(e);
	}

	private void OnBrowserFocusOut(object sender, HtmlEventEventArgs e)
	{
		this.OnEditorFocusOut(e);
	}

	private void OnBrowserDrag(object sender, DragEventArgs e)
	{
		this.OnDragStarted(e);
	}

	private void OnBrowserBeforeDrop(object sender, BeforeDropEventArgs e)
	{
		this.OnBeforeDropping(e);
	}

	private void OnBrowserShowContextMenu(object sender, EventArgs e)
	{
		this.OnContextMenuRequested(e);
	}

	private void OnBrowserDocumentLoaded(object sender, EventArgs e)
	{
		// A new SourceEventHandler is attached to each freshly loaded document before
		// DocumentLoadCompleted is raised, so listeners already see a document with the handler in
		// place.
		ComHelper.l(d2hHell.Document, new NormeRel.SourceEventHandler(this.Editor, d2hHell));
		this.OnDocumentLoadCompleted(e);
	}

	private void OnBrowserSelectionChanged(object sender, HtmlEventEventArgs e)
	{
		this.OnSelectionModified(e);
	}

	private void OnBrowserDocumentChanged(object sender, FlagEventArgs e)
	{
		this.OnDocumentModified(e);
	}

	private void OnBrowserClipboardChanged(object sender, EventArgs e)
	{
		this.OnClipboardModified(e);
	}
}
