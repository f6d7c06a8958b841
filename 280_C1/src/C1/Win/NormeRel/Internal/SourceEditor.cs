using C1.Win.NormeRel;
using Presentation.Win.Xhtml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    /// <include file='C1Common.xml' path='CodeComment/SourceEditor/*' />
    [System.ComponentModel.ToolboxItem(false)]
    internal class SourceEditor : UserControl
    {
        // Fields
        protected internal NormeRel editor;
        /// <summary>
        /// This container is created in InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components;

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/SourceEditor/*' />
        public SourceEditor()
        {
            this.InitializeComponent();
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/HtmlEvent/Event/*' />
        public event HtmlEventEventHandler HtmlEvent;

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/FocusIn/Event/*' />
        public event HtmlEventEventHandler FocusIn;

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/FocusOut/Event/*' />
        public event HtmlEventEventHandler FocusOut;

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Drag/Event/*' />
        public event DragEventHandler Drag;

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/BeforeDrop/Event/*' />
        public event BeforeDropHandler BeforeDrop;

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/ShowContextMenu/Event/*' />
        public event EventHandler ShowContextMenu;

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/DocumentLoaded/Event/*' />
        public event EventHandler DocumentLoaded;

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/SelectionChanged/Event/*' />
        public event HtmlEventEventHandler SelectionChanged;

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/DocumentChanged/Event/*' />
        public event C1.Win.NormeRel.ChangedEventHandler DocumentChanged;

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/ClipboardChanged/Event/*' />
        public event EventHandler ClipboardChanged;

        // Methods

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Clear/*' />
        public virtual void ClearHistory()
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/ExecuteCommand/*' />
        public virtual void ExecuteCommand(string command)
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Find/*' />
        public virtual bool Find(C1.Win.NormeRel.UICustomization.IFindReplaceOptions options)
        {
            // By default nothing is found. SupportFind also returns false for a view that does not
            // override it.
            return false;
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Format/*' />
        public virtual void Format()
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/GetTextSelection/*' />
        public virtual RangePair GetTextSelection()
        {
            // Callers must handle a null selection from views that do not override this.
            return null;
        }

        /// <summary>
        /// Initializes SourceEditor.
        /// </summary>
        /// <param name="parent">Parent control.</param>
        public virtual void Initialze(NormeRel parent)
        {
            // Only the owning editor reference is stored. Derived views that override this should
            // still set the field.
            this.editor = parent;
        }

        /// <summary>
        /// Loads the specified HTML text.
        /// </summary>
        /// <param name="html">The HTML text.</param>
        public virtual void LoadHtml(string html)
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/OnBeforeDrop/Method/*' />
        protected virtual void OnBeforeDrop(DropContext e)
        {
            // The event is raised only when handlers are attached, because an event with no
            // subscribers is null.
            if (this.BeforeDrop != null)
            {
                this.BeforeDrop(this, e);
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/OnCliboardChanged/Method/*' />
        protected virtual void OnCliboardChanged(EventArgs e)
        {
            // The same null check applies to every raise method below.
            if (this.ClipboardChanged != null)
            {
                this.ClipboardChanged(this, e);
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/OnDocumentChanged/Method/*' />
        protected virtual void OnDocumentChanged(FlagEventArgs e)
        {
            if (this.DocumentChanged != null)
            {
                this.DocumentChanged(this, e);
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/OnDocumentLoaded/Method/*' />
        protected virtual void OnDocumentLoaded(EventArgs e)
        {
            if (this.DocumentLoaded != null)
            {
                this.DocumentLoaded(this, e);
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/OnDrag/Method/*' />
        protected virtual void OnDrag(DragNotifyArgs e)
        {
            if (this.Drag != null)
            {
                this.Drag(this, e);
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/OnFocusIn/Method/*' />
        protected virtual void OnFocusIn(HtmlEventEventArgs e)
        {
            if (this.FocusIn != null)
            {
                this.FocusIn(this, e);
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/OnFocusOut/Method/*' />
        protected virtual void OnFocusOut(HtmlEventEventArgs e)
        {
            if (this.FocusOut != null)
            {
                this.FocusOut(this, e);
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/OnHtmlEvent/Method/*' />
        protected virtual void OnHtmlEvent(HtmlEventEventArgs e)
        {
            if (this.HtmlEvent != null)
            {
                this.HtmlEvent(this, e);
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/OnSelectionChanged/Method/*' />
        protected virtual void OnSelectionChanged(HtmlEventEventArgs e)
        {
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/OnShowContextMenu/Method/*' />
        protected virtual void OnShowContextMenu(EventArgs e)
        {
            if (this.ShowContextMenu != null)
            {
                this.ShowContextMenu(this, e);
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/PageSetup/*' />
        public virtual void PageSetup()
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Print/1/*' />
        public virtual void Print()
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Print/2/*' />
        public virtual void Print(bool selectPrinter, string printTemplateFileName)
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/PrintPreview/*' />
        public virtual void PrintPreview(string printTemplateFileName)
        {
        }

        /// <summary>
        /// Undoes the specified number of actions.
        /// </summary>
        /// <param name="count">The number of actions.</param>
        public virtual void Undo(int count)
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Redo/*' />
        public virtual void Redo(int count)
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Reload/*' />
        public virtual void Reload(string html)
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Replace/*' />
        public virtual bool Replace(C1.Win.NormeRel.UICustomization.IFindReplaceOptions options)
        {
            // The default reports that no replacement was made.
            return false;
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/ReplaceAll/*' />
        public virtual int ReplaceAll(C1.Win.NormeRel.UICustomization.IFindReplaceOptions options)
        {
            // The default reports zero replacements.
            return 0;
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/ScrollIntoView/*' />
        public virtual void ScrollIntoView()
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Select/1/*' />
        public virtual void Select(RangePair info)
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Select/2/*' />
        public virtual void Select(int start, int length)
        {
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/SelectAll/*' />
        public virtual void SelectAll()
        {
        }

        /// <summary>
        /// Validates the document as XML.
        /// </summary>
        /// <returns>The validation result.</returns>
        public virtual bool ValidateXml()
        {
            // The default treats the document as invalid.
            return false;
        }

        /// <summary>
        /// Returns the current validation errors.
        /// </summary>
        /// <returns>The list of errors.</returns>
        public virtual List<ValidationError> UpdateErrors()
        {
            // A new list is returned on each call, so callers may change it freely.
            return new List<ValidationError>();
        }

        /// <summary>
        /// Shows the specified validation error.
        /// </summary>
        /// <param name="error"></param>
        /// <param name="markup"></param>
        public virtual void SelectError(ValidationError error, WebBrowserHighlighter markup)
        {
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">Whether managed resources are released.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing; the base class is always called.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        // Properties

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/AllowDropFiles/Property/*' />
        public virtual bool AllowDropFiles
        {
            get
            {
                // The setter below ignores the value, so the getter keeps returning false until a
                // derived view overrides both.
                return false;
            }
            set
            {
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/AppearanceCSS/Property/*' />
        public virtual string AppearanceCSS
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/CanCopy/Property/*' />
        public virtual bool CanCopy
        {
            get
            {
                return false;
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/CanCut/Property/*' />
        public virtual bool CanCut
        {
            get
            {
                return false;
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/CanRedo/Property/*' />
        public virtual bool CanRedo
        {
            get
            {
                return false;
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/CanUndo/Property/*' />
        public virtual bool CanUndo
        {
            get
            {
                return false;
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Html/Property/*' />
        public virtual string Html
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns last name for Redo.
        /// </summary>
        public virtual string LastRedoName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns last name for Undo.
        /// </summary>
        public virtual string LastUndoName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/Modified/Property/*' />
        public virtual bool Modified
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/ReadOnly/Property/*' />
        public virtual bool ReadOnly
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns the names of the actions that can be redone.
        /// </summary>
        public virtual string[] RedoList
        {
            get
            {
                // A fresh empty array is returned rather than null, so callers can enumerate
                // without checks.
                return new string[0];
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/SelectionLength/Property/*' />
        public virtual int SelectionLength
        {
            get
            {
                // With the default getters a selection is always empty at position zero.
                return 0;
            }
            set
            {
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/SelectionStart/Property/*' />
        public virtual int SelectionStart
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/SetFocusAfterLoading/Property/*' />
        public virtual bool SetFocusAfterLoading
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/SupportFind/Property/*' />
        public virtual bool SupportFind
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the names of the actions that can be undone.
        /// </summary>
        public virtual string[] UndoList
        {
            get
            {
                // A fresh empty array is returned rather than null.
                return new string[0];
            }
        }

        /// <summary>
        /// Gets the C1WebBrowser instance that is used to display the content.
        /// </summary>
        public virtual C1WebBrowserBase WebBrowser
        {
            get
            {
                // Views without a browser return null, so callers must check before use.
                return null;
            }
        }

        /// <include file='C1Common.xml' path='CodeComment/SourceEditor/WordWrap/Property/*' />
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
    }
}
