using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.NormeRel;

// --------------------------------------------------------------

/// <summary>
/// This class represents basic control of design mode, source mode 
/// and source review mode.
/// </summary>
[ToolboxItem(false)]
internal partial class EditorBrowserBase : UserControl
{
	/// <summary>
	/// Protected field contains a reference to enclosing editor.
	/// </summary>
	protected internal   NormeRel Editor;

	/// <summary>
	///  Occurs then HTML event firing  (i.e. any event was fired by any element
	///  of html document).
	/// </summary>
	public event HtmlEventEventHandler HtmlAction;

	/// <summary>
	/// Occurs when document receives focus.
	/// </summary>
	public event HtmlEventEventHandler EditorFocusIn;

	/// <summary>
	/// Occurs when document loses focus.
	/// </summary>
	public event HtmlEventEventHandler EditorFocusOut;

	/// <summary>
	/// Occurs when user pickup something within editor (attempts to pickup for dragging).
	/// </summary>
	public event DragEventHandler DragStarted;

	/// <summary>
	/// Occurs before dragged object would be dropped.
	/// </summary>
	public event BeforeDropEventHandler BeforeDropping;

	/// <summary>
	/// Occurs when context menu is shown.
	/// </summary>
	public event EventHandler ContextMenuRequested;

	/// <summary>
	/// Occurs when document has been loaded.
	/// </summary>
	public event EventHandler DocumentLoadCompleted;

	/// <summary>
	/// Occurs when the user changes the cursor position within editable document.
	/// </summary>
	public event HtmlEventEventHandler SelectionModified;

	/// <summary>
	/// Occurs then content has been changed within document.
	/// </summary>
	public event EventCallback DocumentModified;

	/// <summary>
	/// Occurs when content is cutted or pasted into/from document.
	/// </summary>
	public event EventHandler ClipboardModified;

	/// <summary>
	/// Default constructor.
	/// </summary>
	public EditorBrowserBase()
    {
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();
    }

    /// <exclude/>
	public virtual void SetEditor( NormeRel editor )
	{
		// Subclasses that override this must call the base first, because event handlers and
		// members read Editor.
		this.Editor = editor;
	}


    #region protected callbacks

    /// <exclude/>
	protected virtual void OnHtmlAction(HtmlEventEventArgs e)
	{
		// Each On method raises its event only when a handler is attached. Subclasses reach
		// listeners through these methods rather than through the events directly.
		if( this.HtmlAction != null )
		{
			this.HtmlAction(this, e );
		}
	}

    /// <exclude/>
	protected virtual void OnEditorFocusIn(HtmlEventEventArgs e)
	{
		if( this.EditorFocusIn != null )
		{
			this.EditorFocusIn(this, e );
		}
	}

    /// <exclude/>
	protected virtual void OnEditorFocusOut(HtmlEventEventArgs e)
	{
		if( this.EditorFocusOut != null )
		{
			this.EditorFocusOut(this, e );
		}
	}

    /// <exclude/>
	protected virtual void OnDragStarted( DragEventArgs ev)
	{
		if( this.DragStarted != null )
		{
			this.DragStarted(this, ev );
		}
	}

    /// <exclude/>
	protected virtual void OnBeforeDropping(BeforeDropEventArgs ev)
	{
		if( this.BeforeDropping != null )
		{
			this.BeforeDropping(this, ev );
		}
	}

    /// <exclude/>
	protected virtual void OnContextMenuRequested(EventArgs e)
	{
		if( this.ContextMenuRequested != null )
		{
			this.ContextMenuRequested(this, e );
		}
	}

    /// <exclude/>
	protected virtual void OnSelectionModified(HtmlEventEventArgs e)
	{
		if( this.SelectionModified != null )
		{
			this.SelectionModified(this, e );
		}
	}

    /// <exclude/>
	protected virtual void OnDocumentLoadCompleted(EventArgs e)
	{
		if( this.DocumentLoadCompleted != null )
		{
			this.DocumentLoadCompleted(this, e );
		}
	}

    /// <exclude/>
	protected virtual void OnDocumentModified(FlagEventArgs e)
	{
		if( this.DocumentModified != null )
		{
			this.DocumentModified(this, e );
		}
	}

    /// <exclude/>
	protected virtual void OnClipboardModified(EventArgs e)
	{
		if( this.ClipboardModified != null )
		{
			this.ClipboardModified(this, e );
		}
	}

	#endregion

	//------------------------------------------
	// Adapter methods
	//-----------------------

	/// <exclude/>
	public virtual void LoadHtml( string html )
	{
	}

	/// <exclude/>
	public virtual void InsertText( string sourceCode )
	{
	}

	/// <exclude/>
	public virtual void ResetView()
	{
	}

	/// <exclude/>
	public virtual void SelectRange( int start, int length )
	{
	}

	/// <exclude/>
	public virtual void SetCaretPosition( CaretPosition position )
	{
	}

	/// <exclude/>
	public virtual CaretPosition GetCaretPosition()
	{
		// Base implementations are inert defaults. A mode that does not support an operation
		// simply keeps the default behaviour.
		return null;
	}

	/// <exclude/>
	public virtual void RestoreSelection()
	{
	}

	/// <exclude/>
	public virtual void Undo()
	{
	}

	/// <exclude/>
	public virtual void ExecuteCommand( bool isScopedTag, string tagName )
	{
	}

	/// <exclude/>
	public virtual void PasteHtml(string tagName)
	{
	}

	/// <exclude/>
	public virtual void Reload()
	{
	}

	/// <exclude/>
	public virtual void SetSourceText(string url)
	{
	}

	/// <exclude/>
	public virtual void SetFontSize(int size)
	{
	}

	/// <exclude/>
	public virtual void SetLineHeight(int height)
	{
	}

	/// <exclude/>
	public virtual void CommitChanges()
	{
	}

	/// <exclude/>
	public virtual bool CanInsert(IFindOptions options)
	{
		return false;
	}

	/// <exclude/>
	public virtual bool CanEdit(IFindOptions options)
	{
		return false;
	}

	/// <exclude/>
	public virtual int GetItemIndex(IFindOptions options)
	{
		return 0;
	}

	/// <exclude/>
	public new virtual void Validate()
	{
	}

	/// <exclude/>
	public virtual bool ValidateMarkup()
	{
		return false;
	}

	/// <exclude/>
	public virtual List<ValidateError> GetErrors()
	{
		// A new empty list is returned on each call, so callers may change it without affecting
		// other calls.
		return new List<ValidateError>();
	}

	/// <exclude/>
	public virtual void FixError(ValidateError error, HighlightTooltipController controller)
	{
	}
	//----------
	// properties
	//----------

	/// <exclude/>
	public virtual C1.Win.NormeRel.Internal.C1WebBrowserBase Browser
	{
		get
		{
			return null;
		}
	}



	/// <exclude/>
	public virtual string PlainText
	{
		get
		{
			return string.Empty;
		}
	}


	/// <exclude/>
	public virtual bool IsModified
	{
		get
		{
			return false;
		}
		set
		{
		}
	}


	/// <exclude/>
	public virtual bool Interactive
	{
		get
		{
			return false;
		}
		set
		{
		}
	}



	/// <exclude/>
	public virtual string BaseUrl
	{
		get
		{
			return string.Empty;
		}
		set
		{
			
		}
	}


	/// <exclude/>
	public virtual bool IsReadOnly
	{
		get
		{
			return false;
		}
		set
		{
			
		}
	}


	/// <exclude/>
	public virtual bool WordWrap
	{
		get
		{
			return false;
		}
		set
		{
			
		}
	}


	/// <exclude/>
	public virtual bool CanCut
	{
		get
		{
			return false;
		}
	}


	/// <exclude/>
	public virtual bool CanCopy
	{
		get
		{
			return false;
		}
	}


	/// <exclude/>
	public virtual bool CanUndo
	{
		get
		{
			return false;
		}
	}


	/// <exclude/>
	public virtual bool CanRedo
	{
		get
		{
			return false;
		}
	}


	/// <exclude/>
	public virtual string SelectedText
	{
		get
		{
			return string.Empty;
		}
	}


	/// <exclude/>
	public virtual string HtmlSource
	{
		get
		{
			return string.Empty;
		}
	}


	/// <exclude/>
	public virtual string[] FontNames
	{
		get
		{
			return new string[]{};
		}
	}


	/// <exclude/>
	public virtual string[] ColorNames
	{
		get
		{
			return new string[]{};
		}
	}


	/// <exclude/>
	public virtual bool HasSelection
	{
		get
		{
			return false;
		}
	}


	/// <exclude/>
	public virtual int LineSpacing
	{
		get
		{ 
			return 0;
		}
		set
		{
			
		}
	}


	/// <exclude/>
	public virtual int TabWidth
	{
		get
		{
			return 0;
		}
		set
		{
			
		}
	}


	/// <exclude/>
	public virtual bool ShowToolbar
	{
		get
		{ 
			return false; 
		}
		set
		{
			
		}
	}


}
