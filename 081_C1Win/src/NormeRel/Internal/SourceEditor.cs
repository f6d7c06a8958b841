/*
 * A base editor control whose members are all virtual defaults: commands do nothing, and queries
 * return false, zero, empty strings, empty arrays or null. Subclasses override these members to
 * supply a working editor, and they raise the declared events through the protected On... methods,
 * each of which invokes its event only when a handler is attached. Initialze stores the owning
 * NormeRel in _parent, so it has to run before any code that reads _parent. The constructor
 * creates the component container that Dispose later releases.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using C1.Win.NormeRel.UICustomization;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Keeps this internal control out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    internal class SourceEditor : UserControl
    {
        /// <summary>
        /// Subclasses and other types in the assembly can read this; it stays null until Initialze
        /// assigns it.
        /// </summary>
        protected internal NormeRel _parent;
        private System.ComponentModel.IContainer components;

        public SourceEditor()
        {
            // Creates the components container, which Dispose releases when disposing is true.
            InitializeComponent();
        }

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
        
        /// <summary>
        /// An override that skips the base call leaves _parent unset.
        /// </summary>
        public virtual void Initialze(NormeRel parent)
        {
            _parent = parent;
        }

        public virtual void LoadHtml(String html)
        {
        }

        public virtual void Reload(String html)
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
        /// In the base class, null means no selection information is available.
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
        
        public virtual void Print(bool selectPrinter, String printTemplateFileName)
        {
        }

        public virtual void PrintPreview(String printTemplateFileName)
        {
        }
        
        public virtual void PageSetup()
        {
        }

        public virtual void ExecuteCommand(String command)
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
        /// The base reports no match: Find and Replace return false, and ReplaceAll returns a count
        /// of 0.
        /// </summary>
        public virtual bool Find(IFindReplaceOptions options)
        {
            return false;
        }

        public virtual bool Replace(IFindReplaceOptions options)
        {
            return false;
        }

        public virtual int ReplaceAll(IFindReplaceOptions options)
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
        /// Each call returns a new empty list rather than null, so callers can iterate the result
        /// without a null check.
        /// </summary>
        public virtual List<ValidateError> UpdateErrors()
        {
            return new List<ValidateError>();
        }

        public virtual void SelectError(ValidateError error, ValidateErrorMarkup markup)
        {
        }

        /// <summary>
        /// No browser exists in the base class, so callers must handle null here.
        /// </summary>
        public virtual C1WebBrowserBase WebBrowser
        {
            get { return null; }
        }

        public virtual String Html
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// The setter discards the assigned value, so Modified reads false until a subclass
        /// overrides both accessors; the same holds for the other get/set pairs below.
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

        public virtual String AppearanceCSS
        {
            get { return String.Empty; }
            set { }
        }

        public virtual bool ReadOnly
        {
            get { return false; }
            set { }
        }

        public virtual bool WordWrap
        {
            get { return false; }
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

        public virtual String LastUndoName
        {
            get { return String.Empty; }
        }

        public virtual String LastRedoName
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Each call allocates a new zero-length array, so callers never receive null.
        /// </summary>
        public virtual String[] UndoList
        {
            get { return new string[0]; }
        }

        public virtual String[] RedoList
        {
            get { return new string[0]; }
        }


        /// <summary>
        /// Defaults to false, which lets callers test for find support before calling Find.
        /// </summary>
        public virtual bool SupportFind
        {
            get { return false; }
        }

        /// <summary>
        /// Selection start and length read 0, and assignments to them are ignored until overridden.
        /// </summary>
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

        /// <summary>
        /// The null check means the event is raised only when at least one handler is subscribed;
        /// every On... method below follows this pattern.
        /// </summary>
        protected virtual void OnHtmlEvent(HtmlEventEventArgs e)
        {
            if (HtmlEvent != null)
                HtmlEvent(this, e);
        }

        protected virtual void OnFocusIn(HtmlEventEventArgs e)
        {
            if (FocusIn != null)
                FocusIn(this, e);
        }

        protected virtual void OnFocusOut(HtmlEventEventArgs e)
        {
            if (FocusOut != null)
                FocusOut(this, e);
        }

        protected virtual void OnDrag(NotifyDragEventArgs e)
        {
            if (Drag != null)
                Drag(this, e);
        }

        protected virtual void OnBeforeDrop(NotifyDropEventArgs e)
        {
            if (BeforeDrop != null)
                BeforeDrop(this, e);
        }

        protected virtual void OnShowContextMenu(EventArgs e)
        {
            if ( ShowContextMenu != null )
                ShowContextMenu(this, e);
        }

        protected virtual void OnSelectionChanged(HtmlEventEventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        protected virtual void OnDocumentLoaded(EventArgs e)
        {
            if (DocumentLoaded != null)
                DocumentLoaded(this, e);
        }

        protected virtual void OnDocumentChanged(DocumentChangedEventArgs e)
        {
            if (DocumentChanged != null)
                DocumentChanged(this, e);
        }

        /// <summary>
        /// Raises ClipboardChanged for subscribers.
        /// </summary>
        protected virtual void OnCliboardChanged(EventArgs e)
        {
            if (ClipboardChanged != null)
                ClipboardChanged(this, e);
        }

        /// <summary>
        /// Owned components are released only when disposing is true; the base call then releases
        /// the control itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Font auto-scaling resizes the control's layout in proportion to its font.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
