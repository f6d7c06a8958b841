using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Xml;
using System.Web;
using System.Security.Permissions;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.UICustomization;
using C1.Win.NormeRel.Design;
using C1.Win.Localization;
using C1.Win.Xhtml;
using Common = C1.Win.NormeRel.Internal.Common;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// Represents an object able to edit XHTML document.
	/// </summary>
    public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
    {
        #region Events
        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new event EventHandler BackgroundImageChanged
        {
            // Handlers are discarded, so subscribing to this event has no effect.
            add { }
            remove { }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new event EventHandler BackgroundImageLayoutChanged
        {
            add { }
            remove { }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new event EventHandler MouseHover
        {
            add { }
            remove { }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new event EventHandler MouseCaptureChanged
        {
            add { }
            remove { }
        }
        #endregion Events

        #region Fields
        private bool _attachedByEvent;
        #endregion Fields

        #region Properties
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new public AutoSizeMode AutoSizeMode
        {
            get { return base.AutoSizeMode; }
            // The value can be read, but setting it always throws NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        ///<exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override AutoValidate AutoValidate
        {
            get { return base.AutoValidate; }
            set { base.AutoValidate = value; }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override RightToLeft RightToLeft
        {
            get { return base.RightToLeft; }
            // Assignments are silently ignored, so the value never changes from the base value.
            set
            {
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { throw new NotSupportedException(); }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { throw new NotSupportedException(); }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Cursor Cursor
        {
            get { return base.Cursor; }
            set { throw new NotSupportedException(); }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new public bool UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Indicates whether the editor should have a border, see also <see cref="BorderStyle"/>. Default value is <b>Fixed3D</b>.
        /// </summary>
        [DefaultValue(BorderStyle.Fixed3D)]
        [C1Category(typeof(Strings), "Appearance"), C1Description(typeof(Strings), "NormeRel.BorderStyle", "Indicates whether the editor should have a border.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        new public BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }

        /// <summary>
        /// Defines current editor view and behavior.
        /// Default value is <b>Design</b>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(EditorMode.Design)]
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "NormeRel.Mode", "Defines current editor view and behavior.")]
        public EditorMode Mode
        {
            get { return this.am.Mode; }
            set
            {
                EditorMode prev = this.am.Mode;
                // The mode change event fires only when the mode actually changes.
                this.am.Mode = value;
                if (this.am.Mode != prev)
                {
                    OnModeChanged(EventArgs.Empty);
                }
                // These two fields are cleared on every assignment, even when the mode stays the
                // same.
                this.au = null;
                this.av = null;
            }
        }

        /// <summary>
        /// Indicates whether the editor automatically wraps words to the beginning of the next line when necessary in the Source mode.
        /// Default value is <b>true</b>.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "NormeRel.WordWrap", "Indicates whether the editor automatically wraps words to the beginning of the next line when necessary in the Source mode.")]
        public bool WordWrap
        {
            // The stored flag has the opposite meaning, so the value is inverted in both
            // directions.
            get { return !this.am.NoWrap; }
            set { this.am.NoWrap = !value; }
        }

        /// <summary>
        /// Gets a value which indicates whether current control has input focus.<br/>
        /// Always set to <b>false</b> if <see cref="Mode"/> is <b>Source</b> or <b>Preview</b> since then is not possible to be aware about focus.
        /// </summary>
        public override bool Focused
        {
            get
            {
                // When this flag is set, the control's own focus is reported instead of the focus
                // of the current view.
                if (this.bs)
                    return base.Focused;
                switch (this.Mode)
                {
                    case EditorMode.Design:
                        return this.Design.Focused;
                    case EditorMode.Source:
                        return this.Source.Focused;
                    case EditorMode.Preview:
                        return this.Preview.Focused;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether pressing the TAB key in a control types a TAB character in the editor instead of moving the focus to the next control in the tab order.
        /// Default value is <b>true</b>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [Browsable(true)]
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "NormeRel.AcceptsTab", "Gets or sets a value indicating whether pressing the TAB key in a control types a TAB character in the editor instead of moving the focus to the next control in the tab order.")]
        public bool AcceptsTab
        {
            get { return this.ay; }
            set { this.ay = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the editor can accept data that the user drags onto it.
        /// Default value is <b>true</b>.
        /// </summary>
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "NormeRel.AllowDrop", "Gets or sets a value indicating whether the editor can accept data that the user drags onto it.")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override bool AllowDrop
        {
            get { return this.az; }
            set
            {
                this.az = value;
                // Either view may not exist yet. The stored value still applies to views that have
                // not been created.
                if (this.b0 != null)
                {
                    this.b0.AllowDrop = this.az;
                }
                if (this.bo != null)
                {
                    this.bo.AllowDrop = this.az;
                }
            }
        }

        /// <summary>
        /// Gets or sets the shortcut menu associated with the editor.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                // At design time the base value is always returned, so the designer serializes
                // exactly what was assigned.
                if (base.DesignMode)
                    return base.ContextMenuStrip;

                if (!this.ax)
                    return this.aw;
                return base.ContextMenuStrip;
            }
            set
            {
                // Assigning the editor's built-in menu marks the menu as not custom, and the
                // getter then returns that built-in menu. Only a different menu is passed to the
                // base property, so assigning the built-in one leaves the base value unchanged.
                this.ax = value != this.aw;
                if (this.ax)
                    base.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// Gets or sets a string (followed by a number) used for the 'title' attribute of the loaded document if that attribute is not specified.
        /// Default value is "Document Title".
        /// </summary>
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "NormeRel.DefaultTitle", "Gets or sets a string (followed by a number) used for the 'title' attribute of the loaded document if that attribute is not specified.")]
        [DefaultValue("Document Title")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string DefaultTitle
        {
            get
            {
                return this.bd;
            }
            set
            {
                if (this.bd != value)
                {
                    this.bd = value;
                    // Changing the title restarts the number appended to it for untitled documents
                    // at 1.
                    this.bc = 1;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether content in the editor is read-only. Readonly editor still allows copy and search operations.
        /// Default value is <b>false</b>.
        /// </summary>
        [DefaultValue(false)]
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "NormeRel.ReadOnly", "Gets or sets a value indicating whether content in the editor is read-only.")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ReadOnly
        {
            get { return this.bh; }
            set
            {
                if (this.bh != value)
                {
                    this.bh = value;
                    // Each view that already exists receives the new state.
                    if (this.b0 != null)
                        this.b0.ReadOnly = this.bh;
                    if (this.bo != null)
                        this.bo.ReadOnly = this.bh;
                }
            }
        }

        internal bool ConvertToUTF8 { get { return this.ad; } set { this.ad = value; } }

        /// <summary>
        /// Gets or sets the XML document bound to the NormeRel.
        /// </summary>
        [C1Category(typeof(Strings), "Behavior"), C1Description(typeof(Strings), "NormeRel.Document", "Gets or sets the XML document bound to the NormeRel.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public XmlDocument Document
        {
            get { return this.t.Document; }
            set
            {
                // A null assignment is ignored and the current document is kept.
                if (value != null)
                    this.SetDocument(value);
            }
        }

        ///<exclude/>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Uri BaseUri
        {
            get { return this.al; }
        }

        /// <summary>
        /// Gets or sets the current XML content of the editor.
        /// </summary>
        [Browsable(true)]
        [C1Description(typeof(Strings), "NormeRel.Xml", "Gets or sets the current XML content of the editor.")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
        [C1Category(typeof(Strings), "Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(p)]
        [Bindable(true)]
        public string Xml
        {
            get
            {
                return this.SaveXml();
            }
            set
            {
                // Until the control is attached, the value is only stored and the document is not
                // touched.
                if (!this._attachedByEvent)
                {
                    this.bk = value;
                    return;
                }

                // The dirty flag must be read before the comparison below. Reading this.Xml calls
                // SaveXml, which clears the flag as a side effect.
                bool cachedIsDirty = this.IsDirty;

                // The document is reloaded only when the value differs from the current content
                // and either nothing was bound yet, the document has unsaved edits, or the value
                // differs from the last bound value. Re-binding the same value to an unedited
                // document is therefore a no-op.
                if (!string.Equals(value, this.Xml) && (this.bl == null || cachedIsDirty || !string.Equals(value, this.bl)))
                {
                    this.LoadXml(value, null);
                    // This remembers the last bound value for the comparison above.
                    this.bl = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the current text in the editor.
        /// </summary>
        [C1Description(typeof(Strings), "NormeRel.Text", "Gets or sets the current text in the editor.")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
        [Bindable(true)]
        [C1Category(typeof(Strings), "Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue("\u00A0")]
        [Browsable(true)]
        public override string Text
        {
            get
            {
                XmlElement bodyNode = this.Document.GetBodyElement();
                if (bodyNode != null)
                {
                    StringBuilder text = new StringBuilder();
                    this.BuildNodeText(text, bodyNode);
                    // Only one trailing newline is trimmed. For example, two paragraphs "a\n" and
                    // "b\n" give "a\nb".
                    if (text.Length > 0 && text[text.Length - 1] == '\n')
                        text.Remove(text.Length - 1, 1);
                    return text.ToString();
                }
                return string.Empty;
            }
            set
            {
                // The designer's initialization value and any value set before attachment are
                // ignored. The text is replaced only in Design mode.
                if (InitializationByDesigner)
                    return;

                if (!this._attachedByEvent)
                    return;

                if (this.Mode == EditorMode.Design)
                {
                    if (!string.Equals(value, this.Text))
                    {
                        XmlDocument document = this.Document;
                        XmlElement body = document.GetBodyElement();

                        if (body != null)
                        {
                            // CRLF pairs are folded first so that they give one line, not two. A
                            // lone CR or LF also splits. For example, "a\r\nb\rc" gives three
                            // lines: "a", "b" and "c". A null or empty value gives one empty line,
                            // and so one paragraph.
                            string[] arr = (string.IsNullOrEmpty(value) ? string.Empty : value.Replace("\r\n", "\n")).Split('\r', '\n');

                            this.BeginTransaction(StringResources.sTransactionSetDocumentText);
                            try
                            {

                                // Children are removed from the end so that the remaining indexes
                                // stay valid while the list shrinks.
                                for (int i = body.ChildNodes.Count - 1; i >= 0; i--)
                                    body.RemoveChild(body.ChildNodes[i]);

                                foreach (string line in arr)
                                {
                                    XmlNode para = document.CreateElement("p", document.DocumentElement.NamespaceURI);
                                    // An empty line becomes a non-breaking space so the paragraph
                                    // is kept and still shows as a blank line.
                                    para.AppendChild(document.CreateTextNode(!string.IsNullOrEmpty(line) ? line : Common.NBSP));
                                    body.AppendChild(para);
                                }
                                // Commit runs inside the try block. Any failure while rebuilding
                                // the body rolls the whole change back as one unit, and the
                                // exception is not passed to the caller.
                                this.CommitTransaction();
                            }
                            catch
                            {
                                this.RollbackTransaction();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns <b>true</b>, if document is dirty; otherwise, <b>False</b>.
        /// </summary>
        [Browsable(false)]
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "NormeRel.IsDirty", "Returns true, if document is dirty; otherwise, False.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDirty
        {
            get { return this.at; }
        }

        /// <summary>
        /// Gets or sets the maximum number of characters the user can type or paste into the editor control.
        /// Default value is <b>-1</b> (no restriction).
        /// </summary>
        [DefaultValue(-1)]
        [C1Description(typeof(Strings), "NormeRel.MaxLength", "Gets or sets the maximum number of characters the user can type or paste into the editor control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Category(typeof(Strings), "Behavior")]
        [Browsable(true)]
        public int MaxLength
        {
            get { return this.bi; }
            set
            {
                if (this.bi != value)
                {
                    this.bi = value;
                    // The new limit is applied at once. Outside the designer the undo history is
                    // then discarded, so earlier steps cannot be undone after the limit changes.
                    this.RestrictMaxLength();
                    if (!DesignMode)
                    {
                        this.ClearHistory();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ActiveX WebBrowser for current Mode.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [C1Description(typeof(Strings), "NormeRel.WebBrowser", "Returns the ActiveX WebBrowser for current Mode.")]
        [C1Category(typeof(Strings), "Behavior")]
        public object WebBrowser
        {
            get
            {
                C1WebBrowserBase browser = this.GetCurrentBrowser();
                // The result is null when the current mode has no browser.
                if (browser == null)
                    return null;
                return browser.GetActiveXBrowser();
            }
        }

        /// <summary>
        /// Indicates whether the editor turns Comments feature on or off.
        /// Default value is <b>false</b>.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [C1Description(typeof(Strings), "NormeRel.EnableComments", "Indicates whether the editor turns Comments feature on or off.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool EnableComments
        {
            get { return this.CommentSupport.Enabled; }
            set { this.CommentSupport.Enabled = value; }
        }

        /// <summary>
        /// Indicates whether the editor allows ad-hoc tags.
        /// Default value is <b>false</b>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description(typeof(Strings), "NormeRel.AllowAdHocTags", "Indicates whether the editor allows ad-hoc tags.")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool AllowAdHocTags
        {
            get { return this.v.AllowAdHocTags; }
            set { this.v.AllowAdHocTags = value; }
        }

        /// <summary>
        /// Contains information about custom elements and attributes that extend the standard XHTML DTD.
        /// Default value is <b>null</b>.
        /// </summary>
        [Browsable(true)]
        [C1Category(typeof(Strings), "Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
        [C1Description(typeof(Strings), "NormeRel.XmlExtensions", "Contains information about custom elements and attributes that extend the standard XHTML DTD.")]
        public string XmlExtensions
        {
            get { return this.aa; }
            set
            {
                this.aa = value;
                // The customization is reloaded on every assignment, even when the value is
                // unchanged.
                this.v.LoadCustomization(this.aa);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CustomDialogs CustomDialogs { get { return this.a5; } }

        /// <summary>
        /// Gets or sets a value indicating whether the editor processes shortcuts for basic editing operations.
        /// Default value is <b>true</b>.
        /// </summary>
        [C1Category(typeof(Strings), "Behavior")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description(typeof(Strings), "NormeRel.KeyboardShortcutsEnabled", "Gets or sets a value indicating whether the editor processes shortcuts for basic editing operations.")]
        [Browsable(true)]
        public bool KeyboardShortcutsEnabled
        {
            get { return this.ba; }
            set { this.ba = value; }
        }

        /// <summary>
        /// Sets/gets a caret position or a start position of the selection, based at 0.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectionStart
        {
            get { return this.a1.SelectionStart; }
            set { this.a1.SelectionStart = value; }
        }

        /// <summary>
        /// Sets/gets length of selection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectionLength
        {
            get { return this.a1.SelectionLength; }
            set { this.a1.SelectionLength = value; }
        }

        /// <summary>
        /// Gets the current selected text.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedText
        {
            get
            {
                // The result is null when there is no selection object.
                C1TextRange range = this.Selection;
                if (range != null)
                    return range.Text;
                return null;
            }
        }

        /// <summary>
        /// Returns an object represents current selection.
        /// If have been selected a text range, <see cref="Selection.IsRangeSelection"/> returns <b>true</b>.
        /// Otherwise, if have been selected a single element or text numbered 0 based is returned is current <b>selection</b> insertion point.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selection Selection
        {
            get { return this.a1; }
        }

        /// <summary>
        /// Determines whether the editor can perform a Cut operation at the given time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanCut
        {
            get
            {
                if (this.Mode == EditorMode.Design)
                {
                    bool enabled = this.Design.CommandEnabled("cut");
                    if (!enabled)
                    {
                        // A whole selected table counts as cuttable even when the browser reports
                        // the cut command as disabled. The COM element is released as soon as it
                        // has been checked.
                        IHTMLElement tableCell = this.Design.Document.GetWholeSelectedTable();
                        enabled = (tableCell != null);
                        if (tableCell != null)
                            tableCell.ReleaseComObject();
                    }
                    return enabled;
                }
                if (this.Mode == EditorMode.Source)
                {
                    return this.Source.CanCut;
                }
                return false;
            }
        }

        /// <summary>
        /// Determines whether the editor can perform a Copy operation at the given time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanCopy
        {
            get
            {
                if (this.Mode == EditorMode.Design)
                {
                    // Copy also requires a non-empty selection, because the command can report
                    // enabled with only a caret.
                    return this.Design.CommandEnabled("copy") && !IsSelectionEmpty(this.Design.Document);
                }
                if (this.Mode == EditorMode.Source)
                {
                    return this.Source.CanCopy;
                }
                if (this.Mode == EditorMode.Preview)
                {
                    return this.Preview.CommandEnabled("copy");
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating if pasting any object from Clipboard is possible at the given time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanPaste
        {
            get
            {
                try
                {
                    if (this.Mode == EditorMode.Preview)
                        return false;

                    // Clipboard access can throw, for example while another process holds the
                    // clipboard. Any exception makes this property return false instead of
                    // propagating.
                    DataObject dataObject = new DataObject(Clipboard.GetDataObject());
                    if (dataObject == null)
                        return false;

                    // Files on the clipboard are enough to allow a paste. In Source mode they are
                    // checked as for plain-text pasting.
                    if (this.DataObjectHasFiles(dataObject, Mode == EditorMode.Source))
                        return true;

                    // text/html -> "HTML Format" ;; text/plain -> "Text"
                    foreach (string dataFormat in dataObject.GetFormats())
                    {
                        if (this.Mode == EditorMode.Design || this.Mode == EditorMode.Source)
                        {
                            // Plain text, HTML and the editor's two private formats are pasteable
                            // in Design and Source modes.
                            if (dataFormat == DataFormats.Text || dataFormat == DataFormats.Html || dataFormat == "C1 D2HML" || dataFormat == "C1 D2HML Text")
                                return true;
                        }
                    }
                    return false;
                }
                catch { return false; }
            }
        }

        /// <summary>
        /// Gets a value indicating if pasting any object from Clipboard as a plain text is possible at the given time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanPasteAsText
        {
            get
            {
                try
                {
                    // Preview is read-only, so pasting is never possible there.
                    if (this.Mode == EditorMode.Preview)
                        return false;

                    DataObject dataObject = new DataObject(Clipboard.GetDataObject());
                    if (dataObject == null)
                        return false;


                    // Files are always checked as for plain-text pasting here, whatever the mode.
                    if (this.DataObjectHasFiles(dataObject, true))
                        return true;

                    // text/html -> "HTML Format" ;; text/plain -> "Text"
                    foreach (string dataFormat in dataObject.GetFormats())
                    {
                        if (dataFormat == DataFormats.Text)
                            return true;
                        // The private drag-and-drop format counts as text only in Design mode.
                        if (dataFormat == "BelusDragDrop" && this.Mode == EditorMode.Design)
                            return true;
                    }
                    return false;
                }
                catch { return false; }
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Loads a cascading style sheet used for design view.
        /// </summary>
        /// <param name="fileName">Path to CSS.</param>
        public void LoadDesignCSS(string fileName)
        {
            // A relative path is resolved against the location of the executable, not against the
            // current directory.
            if (Common.IsRelativePath(fileName))
            {
                fileName = C1.Win.Xhtml.Common.MakeAbsolutePath(Application.ExecutablePath, false, fileName);
            }
            // The file path and the inline stylesheet text are kept mutually exclusive. Storing
            // one clears the other.
            this.ae = fileName;
            this.af = null;
            // Before attachment the stylesheet is only stored and is applied later.
            if (this._attachedByEvent)
                this.SetCSSForBrowser(this.b0, fileName, true, true);
        }

        /// <summary>
        /// Loads a cascading style sheet used for design view.
        /// </summary>
        /// <param name="stream">Stream of CSS contents.</param>
        public void LoadDesignCSS(Stream stream)
        {
            // Disposing the reader also closes the caller's stream, so the stream cannot be reused
            // after this call.
            using (StreamReader reader = new StreamReader(stream))
            {
                this.af = reader.ReadToEnd();
            }
            this.ae = null;
            if (this._attachedByEvent)
                this.SetCSSForBrowser(this.b0, this.af, true, false);
        }

        /// <summary>
        /// Loads a cascading style sheet used for preview view.
        /// </summary>
        /// <param name="fileName">Path to CSS.</param>
        public void LoadPreviewCSS(string fileName)
        {
            if (Common.IsRelativePath(fileName))
            {
                fileName = C1.Win.Xhtml.Common.MakeAbsolutePath(Application.ExecutablePath, false, fileName);
            }
            this.ag = fileName;
            if (this._attachedByEvent)
                this.SetCSSForBrowser(this.b1, fileName, false, true);
        }

        /// <summary>
        /// Loads a cascading style sheet used for preview view.
        /// </summary>
        /// <param name="stream">Stream of CSS contents.</param>
        public void LoadPreviewCSS(Stream stream)
        {
            // Disposing the reader also closes the caller's stream.
            using (StreamReader reader = new StreamReader(stream))
            {
                this.ah = reader.ReadToEnd();
            }
            this.ag = null;
            if (this._attachedByEvent)
                this.SetCSSForBrowser(this.b1, this.ah, false, false);
        }

        /// <summary>
        /// Loads an XML document from stream or string.
        /// </summary>
        /// <param name="xml">XHTML contents as string.</param>
        /// <param name="baseUri">Path of document. Is used to resolve relative links and images when some have been loaded.</param>
        /// <returns>True if content was successfully loaded; false otherwise.</returns>
        /// <seealso cref="LoadXml(Stream, Uri)"/>
        /// <seealso cref="LoadXml(string)"/>
        public bool LoadXml(string xml, Uri baseUri)
        {
            return this.LoadDocument(xml, baseUri, true, DocumentFormat.XHTML);
        }

        /// <summary>
        /// Loads an XML document from stream or string.
        /// </summary>
        /// <param name="stream">XHTML contents as stream.</param>
        /// <param name="baseUri">Path of document. Is used to resolve relative links and images when some have been loaded.</param>
        /// <returns>True if content was successfully loaded; false otherwise.</returns>
        /// <seealso cref="LoadXml(string, Uri)" />
        /// <seealso cref="LoadXml(string)"/>
        public bool LoadXml(Stream stream, Uri baseUri)
        {
            return this.LoadDocument(stream, baseUri, DocumentFormat.XHTML);
        }

        /// <summary>
        /// Loads an XHTML document from file.
        /// </summary>
        /// <param name="fileName">Path and name of XHTML file.</param>
        /// <returns>True if file was successfully loaded; false otherwise.</returns>
        /// <seealso cref="LoadXml(Stream, Uri)"/>
        /// <seealso cref="LoadXml(string, Uri)"/>
        public bool LoadXml(string fileName)
        {
            return this.LoadDocument(fileName, true, DocumentFormat.XHTML);
        }

        /// <summary>
        /// Loads an RTF document from stream or string.
        /// </summary>
        /// <param name="stream">RTF contents as stream.</param>
        /// <param name="baseUri">Path of document. Is used to resolve relative links and images when some have been loaded.</param>
        /// <returns>True if content was successfully loaded; false otherwise.</returns>
        /// <seealso cref="LoadRtf(string)"/>
        public bool LoadRtf(Stream stream, Uri baseUri)
        {
            return this.LoadDocument(stream, baseUri, DocumentFormat.RTF);
        }

        /// <summary>
        /// Loads an RTF document from file.
        /// </summary>
        /// <param name="fileName">Path and name of RTF file.</param>
        /// <returns>True if file was successfully loaded; false otherwise.</returns>
        /// <seealso cref="LoadRtf(Stream, Uri)"/>
        public bool LoadRtf(string fileName)
        {
            return this.LoadDocument(fileName, true, DocumentFormat.RTF);
        }

        /// <summary>
        /// Saves an XML document to file.
        /// </summary>
        /// <param name="fileName">Path and name of document.</param>
        /// <returns>True if file was successfully saved; false otherwise.</returns>
        /// <seealso cref="SaveXml(Stream)"/>
        /// <seealso cref="SaveXml()"/>
        public bool SaveXml(string fileName)
        {
            return this.SaveDocument(fileName, DocumentFormat.XHTML);
        }

        /// <summary>
        /// Saves an XML document to stream.
        /// </summary>
        /// <param name="stream">Document contents as stream.</param>
        /// <returns>True if file was successfully saved; false otherwise.</returns>
        /// <seealso cref="SaveXml(string)"/>
        /// <seealso cref="SaveXml()"/>
        public bool SaveXml(Stream stream)
        {
            return this.SaveDocument(stream, DocumentFormat.XHTML);
        }

        /// <summary>
        /// Saves an XML document to string.
        /// </summary>
        /// <returns>The document contents, or null if saving failed.</returns>
        /// <seealso cref="SaveXml(Stream)"/>
        /// <seealso cref="SaveXml(string)"/>
        public string SaveXml()
        {
            // The document is written to a memory stream and decoded back to text. On success the
            // dirty flag is cleared, so reading the Xml property also marks the document as saved.
            // On failure the result is null and the flag is left unchanged.
            MemoryStream stream = new MemoryStream();
            Encoding encoding;
            if (this.am.Save<Stream>(stream, this.ad, out encoding, DocumentFormat.XHTML))
            {
                this.at = false;
            }
            else
                return null;

            System.Collections.Generic.List<byte> buffer = new System.Collections.Generic.List<byte>(stream.ToArray());

            // A UTF-8 save starts with a three-byte byte order mark. It is dropped so the returned
            // string does not begin with an invisible U+FEFF character. For example, 3 preamble
            // bytes plus 120 content bytes decode from the last 120 bytes only. Comparing
            // EncodingName matches UTF-8 encodings whether or not they were created to emit the
            // mark.
            if (encoding.EncodingName == Encoding.UTF8.EncodingName)
                buffer.RemoveRange(0, 3);

            return encoding.GetString(buffer.ToArray());
        }

        /// <summary>
        /// Saves an RTF document to file.
        /// </summary>
        /// <param name="fileName">Path and name of document.</param>
        /// <returns>True if file was successfully saved; false otherwise.</returns>
        /// <seealso cref="SaveRtf(Stream)"/>
        public bool SaveRtf(string fileName)
        {
            return this.SaveDocument(fileName, DocumentFormat.RTF);
        }

        /// <summary>
        /// Saves an RTF document to stream.
        /// </summary>
        /// <param name="stream">Document contents as stream.</param>
        /// <returns>True if file was successfully saved; false otherwise.</returns>
        /// <seealso cref="SaveRtf(string)"/>
        public bool SaveRtf(Stream stream)
        {
            return this.SaveDocument(stream, DocumentFormat.RTF);
        }

        /// <summary>
        /// Validates the source contents and displays errors in the validation window.
        /// </summary>
        /// <returns>True if validation was successful; false otherwise.</returns>
        public bool ValidateSource()
        {
            return this.am.Validate();

        }

        /// <summary>
        /// Fixes the source contents.
        /// </summary>
        public void FixSource()
        {
            this.am.Fix();
        }

        /// <summary>
        /// Begins a transaction that can be undone as a single operation.
        /// </summary>
        public void BeginTransaction(string title)
        {
            // Focus is recorded before the browser is disabled, because disabling it can move
            // focus away. CommitTransaction uses this value to give focus back.
            this.bb = Focused;
            this.EnableCurrentBrowser(false);
            try
            {
                this.a9.StoreSelection();
                this.u.BeginTransaction(title);
            }
            catch
            {
                // If starting the transaction fails, the browser is re-enabled so the editor does
                // not stay disabled. The exception is not passed on.
                this.EnableCurrentBrowser(true);
            }
        }

        /// <summary>
        /// Commits the current transaction.
        /// </summary>
        public void CommitTransaction()
        {
            try
            {
                this.u.CommitTransaction();
            }
            finally
            {
                // These steps run even if the commit throws: the browser is re-enabled, the stored
                // selection is restored, focus is returned when the editor had it, and the change
                // notification is raised.
                this.EnableCurrentBrowser(true);
                this.a9.RestoreSelection();
                if (this.bb)
                    this.Focus();
                if (this.l != null)
                {
                    this.l(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Rolls back the current transaction.
        /// </summary>
        public void RollbackTransaction()
        {
            try
            {
                this.u.RollbackTransaction();
            }
            finally
            {
                // After a rollback the browser is always re-enabled and the selection is reloaded
                // from the restored document.
                this.EnableCurrentBrowser(true);
                ReloadSelection(false);
            }
        }

        /// <summary>
        /// Attempts to set the input focus to the editor.
        /// </summary>
        /// <returns>True if the input focus request was successful; otherwise, false.</returns>
        public new bool Focus()
        {
            // This flag is set before focusing so that focus handling can tell a programmatic
            // focus request apart. OnAfterFocus clears it.
            this.OnBeforeFocus();
            // The result reflects only the focus of the control itself, not whether the inner view
            // accepted focus. Preview mode moves focus to no inner view.
            bool result = base.Focus();
            switch (this.Mode)
            {
                case EditorMode.Design:
                    this.Design.Focus();
                    break;
                case EditorMode.Source:
                    this.Source.Focus();
                    break;
                default:
                case EditorMode.Preview:
                    break;
            }

            return result;
        }

        /// <exclude/>
        internal void OnBeforeFocus()
        {
            this.bt = true;
        }

        /// <exclude/>
        internal void OnAfterFocus()
        {
            this.bt = false;
        }

        internal void OnSearchExecuted()
        {
            this.a7 = false;
        }

        /// <summary>
        /// Scrolls the contents of the editor to the caret position.
        /// </summary>
        public void ScrollIntoView()
        {
            IHTMLSelectionObject selection = null;
            if (this.Mode == EditorMode.Design)
            {
                selection = this.Design.Document.selection as IHTMLSelectionObject;
            }
            else if (this.Mode == EditorMode.Source)
            {
                // Source mode scrolls by itself. The selection stays null for the call below.
                this.Source.ScrollIntoView();
            }
            else if (this.Mode == EditorMode.Preview)
            {
                selection = this.Preview.Document.selection as IHTMLSelectionObject;
            }
            this.ScrollIntoView(selection);
        }

        /// <summary>
		/// Indicates whether show dialog is possible.
		/// </summary>
		/// <param name="type">Dialog type.</param>
		/// <returns>True if show dialog can be shown, false otherweise.</returns>
        public bool CanShowDialog(DialogType type)
        {
            switch (type)
            {
                case DialogType.NewTable:
                    // A new table needs Design mode and must not be inside a definition term or a
                    // comment. Inside an existing table, exactly one selected cell is required.
                    return this.Mode == EditorMode.Design && !this.Selection.IsInsideDefinitionTerm && !this.Selection.IsInsideComment &&
                        (!this.Selection.IsInsideTable || this.Selection.IsSingleCellSelected);
                case DialogType.Image:
                case DialogType.FlashMovie:
                    // Images and movies follow the table rule, except that a definition term does
                    // not block them.
                    return this.Mode == EditorMode.Design && !this.Selection.IsInsideComment && (!this.Selection.IsInsideTable || this.Selection.IsSingleCellSelected);
                case DialogType.Hyperlink:
                case DialogType.Bookmark:
                    return this.Mode == EditorMode.Design && this.Selection.IsAnchorEnabled;
                case DialogType.Find:
                case DialogType.Replace:
                    // Find and Replace work in every mode except Preview. Page setup is always
                    // available, and unknown dialog types never are.
                    return this.Mode != EditorMode.Preview;
                case DialogType.Format:
                    return this.Mode == EditorMode.Design;
                case DialogType.PageSetup:
                    return true;
                default:
                    return false;
            }
        }
        #endregion Methods
    }
}
