/*
 * Base editor control that a NormeRel instance hosts. Every operation and property here does
 * nothing and reports a neutral value (false, 0, null, empty string or empty collection), so a
 * derived editor overrides only what it supports. _parent stays null until Initialze runs. Events
 * are declared here and raised only through the protected On* methods, which derived editors call
 * and may override.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	[ToolboxItem(false)]
	internal class SourceEditor : UserControl
	{
		/// <summary>
		/// Set only by Initialze; null until then.
		/// </summary>
		protected internal NormeRel _parent;

		private IContainer components = null;

		#region Ctor, Dtor, Init

		public SourceEditor()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The designer container is released only on an explicit dispose; UserControl then
		/// releases the rest.
		/// </summary>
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
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		#endregion Ctor

		#region Events

		public event HtmlEventEventHandler HtmlEvent;
		public event HtmlEventEventHandler FocusIn;
		public event HtmlEventEventHandler FocusOut;
		public event NotifyDragEventHandler Drag;
		public event NotifyDropEventHandler BeforeDrop;
		public event EventHandler ShowContextMenu;
		public event EventHandler DocumentLoaded;
		public event HtmlEventEventHandler SelectionChanged;
		public event DocumentChangedEventHandler DocumentChanged;
		public event EventHandler ClipboardChanged;

		#endregion Events

		#region Public Methods

		/// <summary>
		/// An override that skips the base call leaves _parent null.
		/// </summary>
		public virtual void Initialze(NormeRel parent)
		{
			_parent = parent;
		}

		public virtual void LoadHtml(string html)
		{
		}

		public virtual void Reload(string html)
		{
		}

		public virtual void SelectAll()
		{
		}

		public virtual void Select(int start, int length)
		{
		}

		public virtual void Select(XmlNodeInfo info)
		{
		}

		/// <summary>
		/// Null means the base control has no selection information.
		/// </summary>
		public virtual XmlNodeInfo GetTextSelection()
		{
			return null;
		}

		public virtual void ScrollIntoView()
		{
		}

		public virtual void Print()
		{
		}

		public virtual void Print(bool selectPrinter, string printTemplateFileName)
		{
		}

		public virtual void PrintPreview(string printTemplateFileName)
		{
		}

		public virtual void PageSetup()
		{
		}

		public virtual void ExecuteCommand(string command)
		{
		}

		public virtual void Undo(int count)
		{
		}

		public virtual void Redo(int count)
		{
		}

		public virtual void ClearHistory()
		{
		}

		/// <summary>
		/// The base editor finds nothing: Find and Replace report false, ReplaceAll reports zero
		/// replacements, and SupportFind is false to match.
		/// </summary>
		public virtual bool Find(UICustomization.IFindReplaceOptions options)
		{
			return false;
		}

		public virtual bool Replace(UICustomization.IFindReplaceOptions options)
		{
			return false;
		}

		public virtual int ReplaceAll(UICustomization.IFindReplaceOptions options)
		{
			return 0;
		}

		public virtual void Format()
		{
		}

		public virtual bool ValidateXml()
		{
			return false;
		}

		/// <summary>
		/// A fresh empty list on each call, so callers may modify the result.
		/// </summary>
		public virtual List<C1.Win.Xhtml.ValidateError> UpdateErrors()
		{
			return new List<C1.Win.Xhtml.ValidateError>();
		}

		public virtual void SelectError(C1.Win.Xhtml.ValidateError error, ValidateErrorMarkup markup)
		{
		}

		#endregion Public Methods

		#region Properties

		/// <summary>
		/// Null in the base class; code using this must allow for an editor without a browser.
		/// </summary>
		public virtual C1WebBrowserBase WebBrowser
		{
			get { return null; }
		}

		public virtual string Html
		{
			get { return string.Empty; } 
		}

		/// <summary>
		/// The setter discards the value, so Modified always reads false here; the other settable
		/// properties below behave the same way.
		/// </summary>
		public virtual bool Modified
		{
			get { return false; }
			set { }
		}

		public virtual bool SetFocusAfterLoading
		{
			get { return false; }
			set { }
		}

		public virtual string AppearanceCSS
		{
			get { return string.Empty; } 
			set { }
		}

		public virtual bool ReadOnly
		{
			get { return false;}
			set { }
		}

		public virtual bool WordWrap
		{
			get { return false;}
			set { }
		}

		public virtual bool CanCut
		{
			get { return false; }
		}

		public virtual bool CanCopy
		{
			get { return false; }
		}

		public virtual bool CanUndo
		{
			get { return false; }
		}

		public virtual bool CanRedo
		{
			get { return false; }
		}

		public virtual string LastUndoName
		{
			get { return string.Empty; }
		}

		public virtual string LastRedoName
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// A new empty array on each call rather than null, so callers can enumerate without a null
		/// check.
		/// </summary>
		public virtual string[] UndoList
		{
			get { return new string[0]; }
		}

		public virtual string[] RedoList
		{
			get { return new string[0]; }
		}

		public virtual bool SupportFind
		{
			get { return false; }
		}

		public virtual int SelectionStart
		{
			get { return 0; }
            set { }
		}

		public virtual int SelectionLength
		{
			get { return 0; }
            set { }
		}

		public virtual bool AllowDropFiles
		{
			get { return false; }
			set { }
		}

		#endregion Properties

		#region Virtual OnSomething methods

		/// <summary>
		/// Each On* method invokes its event only when at least one handler is attached, with this
		/// control as sender; an override that skips the base call leaves subscribers unnotified.
		/// </summary>
		protected virtual void OnHtmlEvent(HtmlEventEventArgs e)
		{
			if (HtmlEvent != null) HtmlEvent(this, e);
		}

		protected virtual void OnFocusIn(HtmlEventEventArgs e)
		{
			if (FocusIn != null) FocusIn(this, e);
		}

		protected virtual void OnFocusOut(HtmlEventEventArgs e)
		{
			if (FocusOut != null) FocusOut(this, e);
		}

		protected virtual void OnDrag(C1.Win.NormeRel.NotifyDragEventArgs e)
		{
			if (Drag != null) Drag(this, e);
		}

		protected virtual void OnBeforeDrop(C1.Win.NormeRel.NotifyDropEventArgs e)
		{
			if (BeforeDrop != null) BeforeDrop(this, e);
		}

		protected virtual void OnShowContextMenu(EventArgs e)
		{
			if(ShowContextMenu != null) ShowContextMenu(this, e);
		}

		protected virtual void OnSelectionChanged(HtmlEventEventArgs e)
		{
			if(SelectionChanged != null) SelectionChanged(this, e);
		}

		protected virtual void OnDocumentLoaded(EventArgs e)
		{
			if(DocumentLoaded != null) DocumentLoaded(this, e);
		}

		protected virtual void OnDocumentChanged(DocumentChangedEventArgs e)
		{
			if(DocumentChanged != null) DocumentChanged(this, e);
		}

		protected virtual void OnCliboardChanged(EventArgs e)
		{
			if(ClipboardChanged != null) ClipboardChanged(this, e);
		}

		#endregion Virtual OnSomething methods
	}
}
