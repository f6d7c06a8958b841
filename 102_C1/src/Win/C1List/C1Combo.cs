/*
 * Wraps a text editor and a drop-down grid list into one combo box control. The editor shows and
 * edits the text. The list holds the rows, columns, styles and data binding, and most public
 * properties and methods simply forward to it. Keystrokes, clipboard operations and mouse messages
 * reach PrefilterMsg first, which works out the text each one would produce and hands it to
 * TryNewText to search the list, auto-complete, hold input to list items or raise Mismatch. List
 * events are re-raised with this control as sender, and a row change copies the selected item's
 * display text back into the editor through FillTextBox, except while _bFillText is cleared around
 * SelectedIndex assignments that must keep the typed text. In DropdownList style the editor is
 * hidden and OnPaintContent draws the text, optionally through the DrawItem event.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1List
{
    /// <summary>
    /// Combo box built from an EditorCtrl content control and a DropDownList drop-down control
    /// supplied to the ComboBoxContainer base. The designer, serializer and complex-binding
    /// attributes point design-time tools at DataSource, DataMember and the list layout carried in
    /// PropBag. ISupportInitialize is passed on to the list, so designer-generated property
    /// assignments are bracketed by BeginInit and EndInit.
    /// </summary>
    [Designer(typeof(C1.Win.C1List.Design.C1ComboDesigner))]
    [ComplexBindingProperties("DataSource", "DataMember")]
    [System.ComponentModel.Design.Serialization.DesignerSerializer(typeof(C1.Win.C1List.Design.C1ComboCodeDomSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
    [ToolboxBitmap(typeof(C1Combo), "C1Combo.png")]
    [ToolboxItem(true)]
    [LicenseProvider(typeof(LicenseProvider))]
    [DefaultEvent("TextChanged")]
    [DefaultProperty("Text")]
    public class C1Combo : ComboBoxContainer, IC1ThemeControl, ISupportInitialize
    {
        /// <summary>
        /// Standard Win32 window and edit-control message identifiers matched in PrefilterMsg, plus
        /// EM_CHARFROMPOS, which CharFromPos sends to the editor to map a client point to a
        /// character index.
        /// </summary>
        private const int WM_KEYDOWN = 0x100;
        private const int WM_CHAR = 0x102;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_SYSCHAR = 0x106;
        private const int WM_IME_CHAR = 0x286;
        private const int WM_MOUSEMOVE = 0x200;
        private const int WM_LBUTTONDOWN = 0x201;
        private const int WM_LBUTTONUP = 0x202;
        private const int WM_RBUTTONDOWN = 0x204;
        private const int WM_RBUTTONUP = 0x205;
        private const int WM_MBUTTONDOWN = 0x207;
        private const int WM_MBUTTONUP = 0x208;
        private const int WM_MOUSEWHEEL = 0x20A;
        private const int WM_CUT = 0x300;
        private const int WM_PASTE = 0x302;
        private const int WM_CLEAR = 0x303;
        private const int EM_CHARFROMPOS = 0xD7;

        /// <summary>
        /// Text box that holds the combo's visible text. It becomes the ContentControl in the
        /// constructor, and every edit, selection and caret change in this class acts on it.
        /// </summary>
        internal EditorCtrl _editorCtrl;
        /// <summary>
        /// Grid that supplies rows, columns, styles, searching and binding. It becomes the
        /// DropDownControl, and almost every list-related property and method of the combo forwards
        /// to it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DropDownList _dropDownList;
        /// <summary>
        /// Kept on the combo rather than the list; SetColDrawMode turns it into the OwnerDraw flag
        /// of every display column, and OnPaintContent checks it before raising DrawItem for the
        /// closed editor area.
        /// </summary>
        private System.Windows.Forms.DrawMode _drawMode;
        /// <summary>
        /// When set, PreProcessChar widens the selection one character to the left on a Backspace
        /// it has blocked, instead of leaving the selection unchanged.
        /// </summary>
        internal bool _bSuperBack;
        private bool _bAutoCompletion;
        private bool _bAutoDropDown;
        private bool _bLimitToList;
        /// <summary>
        /// Set in OnGotFocus and cleared by the first OnMouseDown or by OnLostFocus, so only the
        /// first click after gaining focus re-selects the whole editor text.
        /// </summary>
        private bool _bFirstFocus;
        private bool _keepForeColor;
        /// <summary>
        /// The editor background requested by the caller. It is kept apart from
        /// _editorCtrl.BackColor because UpdateContentCtrl may show a different color, such as
        /// Control for read-only or disabled editors, while this value stays the one to restore.
        /// </summary>
        private Color _editorBkColor;
        private DragModeEnum _dragMode;
        private DropModeEnum _dropMode;
        private bool _allowDrag;
        /// <summary>
        /// Tracks whether VisualStyle is inherited as an ambient value, which decides the results
        /// of ResetVisualStyle and ShouldSerializeVisualStyle.
        /// </summary>
        private C1.Util.Win.AmbientPropertyMonitor _ambientVisualStyleMonitor;
        /// <summary>
        /// True between a left button press on selected editor text, while the arrow cursor shows,
        /// and the button release or drop. While it is set, a mouse move with a button held starts
        /// DoDragDrop with the selected text.
        /// </summary>
        internal bool _draging;
        /// <summary>
        /// The combo keeps its own caption flag and height because hiding the caption is done by
        /// setting the list's CaptionHeight to 0; the saved height is restored when the caption is
        /// shown again.
        /// </summary>
        private bool _bCaptionVisible = true;
        private int _nCaptionHeight = 17;
        /// <summary>
        /// Upper bound on the rows DropDownHeight allows for; with fewer list rows the drop-down
        /// shrinks to fit them.
        /// </summary>
        private short _nMaxItems = 5;
        /// <summary>
        /// Cleared around SelectedIndex assignments that must not replace what the user typed. Both
        /// _OnRowChange and FillTextBox return early while it is false, so the editor text is left
        /// alone. Every such assignment sets it back to true right afterwards.
        /// </summary>
        private bool _bFillText = true;

        /// <summary>
        /// Applies a theme object read through C1ThemeProxy. A null theme falls back to the
        /// Office2010Blue visual style. A theme that names a built-in VisualStyle resets every list
        /// style and the basic colors, then uses that style. Any other theme switches to Custom and
        /// copies colors, font and each named style from the theme's keys.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            if (theme == null)
            {
                this.VisualStyle = C1.Win.C1List.VisualStyle.Office2010Blue;
                return;
            }
            // The keys read below all sit under the grid's theme section, so the combo takes its
            // look from the same theme entries as the grid.
            C1ThemeProxy proxy = new C1ThemeProxy(theme);
            VisualStyle themeStyle = proxy.GetEnum<VisualStyle>("C1TrueDBGrid\\VisualStyle", C1.Win.C1List.VisualStyle.Custom);
            // A built-in style is wanted here, so the per-style overrides from any earlier Custom
            // theme are cleared first; otherwise they could stay on top of the new built-in look.
            if (themeStyle != C1.Win.C1List.VisualStyle.Custom)
            {
                this.Style.Reset();
                EvenRowStyle.Reset();
                FooterStyle.Reset();
                HeadingStyle.Reset();
                HighLightRowStyle.Reset();
                OddRowStyle.Reset();
                SelectedStyle.Reset();
                BackColor = Color.FromArgb(240, 240, 240);
                ForeColor = SystemColors.ControlText;
                RowDivider.Style = LineStyleEnum.Single;
                RowDivider.Color = Color.DarkGray;
                RowSubDividerColor = Color.DarkGray;
                this.VisualStyle = themeStyle;
                return;
            }
            // Setting Office2010Blue first ensures the following Custom assignment differs from
            // the current value, so the VisualStyle setter passes it to base.VisualStyle even when
            // the control is already Custom.
            this.VisualStyle = C1.Win.C1List.VisualStyle.Office2010Blue;
            this.VisualStyle = C1.Win.C1List.VisualStyle.Custom;
            Color backColor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\BackColor", SystemColors.Control);
            // BackColor goes to the list control; if it rejects the theme color with
            // ArgumentException, as Windows Forms does for transparent backgrounds on controls
            // that don't support them, the color is retried with alpha forced to 255.
            try
            {
                BackColor = backColor;
            }
            catch (ArgumentException)
            {
                BackColor = Color.FromArgb(255, backColor);
            }
            // The empty area of the list is painted with the same color as its rows, so themed
            // lists show no contrasting block below the last row.
            DeadAreaBackColor = BackColor;
            ForeColor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\ForeColor", SystemColors.ControlText);
            // A theme without a font entry leaves the list following the parent's font; with no
            // parent the current font is kept.
            if (proxy.HasValue("C1TrueDBGrid\\BaseControlProperties\\Font"))
            {
                Font = proxy.GetFont("C1TrueDBGrid\\BaseControlProperties\\Font");
            }
            else if (Parent != null)
            {
                Font = Parent.Font;
            }
            // Each named list style is filled from its own theme subsection. C1List.ApplyStyle
            // reads the keys that follow the given prefix.
            C1List.ApplyStyle(proxy, this.Style, "C1TrueDBGrid\\Styles\\Normal\\");
            C1List.ApplyStyle(proxy, EvenRowStyle, "C1TrueDBGrid\\Styles\\EvenRow\\");
            C1List.ApplyStyle(proxy, FooterStyle, "C1TrueDBGrid\\Styles\\Footer\\");
            C1List.ApplyStyle(proxy, HeadingStyle, "C1TrueDBGrid\\Styles\\Heading\\");
            C1List.ApplyStyle(proxy, HighLightRowStyle, "C1TrueDBGrid\\Styles\\HighLightRow\\");
            C1List.ApplyStyle(proxy, OddRowStyle, "C1TrueDBGrid\\Styles\\OddRow\\");
            C1List.ApplyStyle(proxy, SelectedStyle, "C1TrueDBGrid\\Styles\\Selected\\");
        }

        /// <summary>
        /// Raised by OnComboBoxStyleChange, which OnComboBoxStyleChanged calls after the base
        /// handler.
        /// </summary>
        [Obsolete("Use ComboStyleChanged")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event EventHandler ComboStyleChange;

        /// <summary>
        /// Raised by OnChange from _OnTextChanged on every editor TextChanged, including text the
        /// code writes itself, for example in FillTextBox or _ItemChanged.
        /// </summary>
        [C1Description("Fires only if the ComboStyle property is set to 0-Dropdown Combo or 1-Simple Combo, and the user changes the text by typing into the text box portion of the C1Combo control.")]
        public event ChangeEventHandler Change;

        [C1Description("Fires when the user has finished moving the selected columns.")]
        public event ColMoveEventHandler ColMove;

        [C1Description("Fires after the user has finished resizing a column.")]
        public event ColResizeEventHandler ColResize;

        [C1Description("Fires when the footer of the control is clicked.")]
        public event ColEventHandler ColFootClick;

        [C1Description("Fires when the headers of the control is clicked.")]
        public event ColEventHandler ColHeadClick;

        [C1Description("Fires after a column is sorted by clicking the column header.")]
        public event FilterEventHandler AfterSort;

        [Obsolete("Use ItemChanged")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ItemChange;

        /// <summary>
        /// Raised after _ItemChanged has copied the selected item's display text into the editor,
        /// so handlers already see the updated Text.
        /// </summary>
        [C1Description("Fires when the contents of the text box portion of a combo box and the current row in the list portion change simultaneously.")]
        public event EventHandler ItemChanged;

        [C1Description("Fires when the user scrolls the control horizontally or vertically using the scroll bars.")]
        public event CancelEventHandler Scroll;

        [C1Description("Fires when a bound data source is changed or requeried.")]
        public event EventHandler DataSourceChanged;

        [C1Description("Fires when the first visible column of a list or split is changed.")]
        public event SplitEventHandler LeftColChange;

        /// <summary>
        /// Raised from OnKeyDown when Enter is pressed on text with no exact match. Setting Retry
        /// in the event arguments makes the search run again, so a handler can add the entry and
        /// have it selected.
        /// </summary>
        [C1Description("Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.")]
        public event NotInListEventHandler NotInList;

        /// <summary>
        /// Raised from TryNewText when typed, pasted or deleted text is refused under LimitToList;
        /// its Reposition flag moves the selection to the first row.
        /// </summary>
        [C1Description("Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.")]
        public event MismatchEventHandler Mismatch;

        /// <summary>
        /// Raised at the end of _OnRowChange after the editor text has been refreshed, but not
        /// while _bFillText is false.
        /// </summary>
        [C1Description("Fires when the user changes a row in the list.")]
        public event EventHandler RowChange;

        [Obsolete("This event is obselected.")]
        [C1Description("Fires when the user has finished resizing a list row.")]
        public event CancelEventHandler RowResize;

        [C1Description("Fires when the user selects a different range of rows or columns.")]
        public event CancelEventHandler SelChange;

        /// <summary>
        /// Raised when a row change comes from clicking an item, from a key press while the list is
        /// closed, or from Enter pressed while the list is open.
        /// </summary>
        [C1Description("Fires when the selected item has changed and that change is displayed in the C1ComboBox.")]
        public event EventHandler SelectionChangeCommitted;

        [C1Description("Fires when a data access error occurs.")]
        public event ErrorEventHandler Error;

        [C1Description("Fires when the list is about to display cell data in a column whose NumberFormat property is set.")]
        public event FormatTextEventHandler FormatText;

        /// <summary>
        /// Raised both for list cells and, through OnPaintContent, for the closed DropdownList text
        /// area, when DrawMode is not Normal.
        /// </summary>
        [C1Description("Fires when any cell is required to be redrawn and DrawMode is set to OwnerDrawFixed or OwnerDrawVariable.")]
        public event OwnerDrawCellEventHandler DrawItem;

        [C1Description("Fires when the control needs to display the value of a cell in an unbound column.")]
        public event UnboundColumnFetchEventHandler UnboundColumnFetch;

        [C1Description("Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.")]
        public event FetchCellTipsEventHandler FetchCellTips;

        [C1Description("Fires when the list is about to display cell data in a column whose FetchStyle property is set to True.")]
        public event FetchSellaRexEventHandler FetchSellaRex;

        [C1Description("Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.")]
        public event FetchRowStyleEventHandler FetchRowStyle;

        [C1Description("Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.")]
        public event FetchScrollTipsEventHandler FetchScrollTips;

        [C1Description("Fires when the first displayed row of a control or split is changed.")]
        public event SplitEventHandler TopIndexChange;

        [C1Description("Occurs when the SelectedValue property changes.")]
        public event EventHandler SelectedValueChanged;

        [C1Description("Occurs when the DisplayMember property changes.")]
        public event EventHandler DisplayMemberChanged;

        [C1Description("Occurs when the ValueMember property changes.")]
        public event EventHandler ValueMemberChanged;

        /// <summary>
        /// Builds both parts of the combo. The editor is created and configured before becoming the
        /// ContentControl, then the list is created, given defaults and wired before becoming the
        /// DropDownControl. Event handlers are attached before assignment, so changes made while
        /// the base class takes each control are already seen.
        /// </summary>
        public C1Combo()
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Combo), this);
            _editorCtrl = new EditorCtrl();
            _editorCtrl.AutoSize = false;
            _editorCtrl.BorderStyle = BorderStyle.None;
            // CausesValidation is off so moving focus between the editor and the rest of the combo
            // does not trigger validation on the inner text box.
            _editorCtrl.CausesValidation = false;
            // Saves the editor's initial background before anything alters it, so EditorBackColor
            // and UpdateContentCtrl have a base value to compare against SystemColors.Window.
            _editorBkColor = _editorCtrl.BackColor;
            _ConnectEditorEvents();
            ContentControl = _editorCtrl;
            // The list receives this combo so it can refer back to its owner.
            _dropDownList = new DropDownList(this);
            _dropDownList.Height = 200;
            _InitDropDownProps();
            _ConnectDropDownEvents();
            DropDownControl = _dropDownList;
            // _InitDropDownProps has just set the list's CaptionHeight from its caption font, so
            // the combo's saved height starts equal to it instead of the field's initial value.
            _nCaptionHeight = _dropDownList.CaptionHeight;
            // Monitors the VisualStyle property of this control so an inherited (ambient) visual
            // style can be told apart from one set directly.
            _ambientVisualStyleMonitor = new C1.Util.Win.AmbientPropertyMonitor(this, "VisualStyle");
        }

        /// <summary>
        /// Detaches every handler from the editor and the list before the base disposes the child
        /// controls, so events raised during their teardown no longer reach this combo.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _BreakEditorEvents();
            _BreakDropDownEvents();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gives accessibility clients a combo-box accessible object for this control rather than
        /// the default one.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ComboBoxAccessibleObject(this);
        }

        /// <summary>
        /// The layout belongs to the list, so loading and saving layouts (file or stream) just
        /// forward, and do nothing if the list is null.
        /// </summary>
        [C1Description("Loads a saved layout from the given file")]
        public void LoadLayout(string filename)
        {
            if (_dropDownList != null)
            {
                _dropDownList.LoadLayout(filename);
            }
        }

        [C1Description("Loads a saved layout from the given stream")]
        public void LoadLayout(Stream stream)
        {
            if (_dropDownList != null)
            {
                _dropDownList.LoadLayout(stream);
            }
        }

        [C1Description("Saves the grids layout to the given stream")]
        public void SaveLayout(Stream stream)
        {
            if (_dropDownList != null)
            {
                _dropDownList.SaveLayout(stream);
            }
        }

        [C1Description("Saves the grids layout to the given file")]
        public void SaveLayout(string filename, bool defaultValues)
        {
            if (_dropDownList != null)
            {
                _dropDownList.SaveLayout(filename, defaultValues);
            }
        }

        [C1Description("Saves the grids layout to the given stream")]
        public void SaveLayout(Stream stream, bool defaultValues)
        {
            if (_dropDownList != null)
            {
                _dropDownList.SaveLayout(stream, defaultValues);
            }
        }

        /// <summary>
        /// Sets the list's m_isFromComboRunTime flag and starts the list's own initialization, so
        /// property values applied by designer code are held until EndInit.
        /// </summary>
        [C1Description("Signals the object that initialization is starting.")]
        public void BeginInit()
        {
            if (_dropDownList != null)
            {
                _dropDownList.m_isFromComboRunTime = true;
                ((ISupportInitialize)_dropDownList).BeginInit();
            }
        }

        /// <summary>
        /// Ends the list's initialization, then reapplies the editor visibility for the final
        /// ComboStyle and pushes DrawMode into any columns created during initialization.
        /// </summary>
        [C1Description("Signals the object that initialization is complete.")]
        public void EndInit()
        {
            ((ISupportInitialize)_dropDownList).EndInit();
            AjustContentStyle(_editorCtrl);
            SetColDrawMode();
        }

        /// <summary>
        /// Returning false stops the container from scaling the editor and list along with the
        /// combo when it auto-scales.
        /// </summary>
        protected override bool ScaleChildren
        {
            get { return false; }
        }

        /// <summary>
        /// From here on, most properties are thin pass-throughs to _dropDownList, so their values,
        /// defaults and range checks are those of the list. The combo keeps its own copy only where
        /// noted, as for caption, drop-down height and editor-related behavior.
        /// </summary>
        [C1Category("Data")]
        [Browsable(false)]
        [C1Description("Returns or sets the column number for the AddItem mode.")]
        [DefaultValue(0)]
        public int AddItemCols
        {
            get { return _dropDownList.AddItemCols; }
            set { _dropDownList.AddItemCols = value; }
        }

        [C1Description("Determines the separation string for columns when using the AddItem method in AddItem mode.")]
        [C1Category("Data")]
        public char AddItemSeparator
        {
            get { return _dropDownList.AddItemSeparator; }
            set { _dropDownList.AddItemSeparator = value; }
        }

        [C1Description("Enables/disables interactive column movement.")]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool AllowColMove
        {
            get { return _dropDownList.AllowColMove; }
            set { _dropDownList.AllowColMove = value; }
        }

        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("Enables/disables interactive column selection.")]
        public bool AllowColSelect
        {
            get { return _dropDownList.AllowColSelect; }
            set { _dropDownList.AllowColSelect = value; }
        }

        [C1Description("Specifies if a user is allowed to create horizontal splits.")]
        [C1Category("Display")]
        [DefaultValue(false)]
        public bool AllowHorizontalSplit
        {
            get { return _dropDownList.AllowHorizontalSplit; }
            set { _dropDownList.AllowHorizontalSplit = value; }
        }

        [C1Category("Display")]
        [C1Description("Specifies if a user is allowed to create vertical splits.")]
        [DefaultValue(false)]
        public bool AllowVerticalSplit
        {
            get { return _dropDownList.AllowVerticalSplit; }
            set { _dropDownList.AllowVerticalSplit = value; }
        }

        [C1Description("Specifies if a user is allowed to resize the rows in the list.")]
        [DefaultValue(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("To be deleted.")]
        [C1Category("Behavior")]
        public RowSizingEnum AllowRowSizing
        {
            get { return _dropDownList.AllowRowSizing; }
            set { _dropDownList.AllowRowSizing = value; }
        }

        [C1Category("Behavior")]
        [C1Description("Returns or sets whether or not column sort is allowed.")]
        [DefaultValue(true)]
        public bool AllowSort
        {
            get { return _dropDownList.AllowSort; }
            set { _dropDownList.AllowSort = value; }
        }

        [C1Description("Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.")]
        [DefaultValue(false)]
        [C1Category("Appearance")]
        public bool AlternatingRows
        {
            get { return _dropDownList.AlternatingRows; }
            set { _dropDownList.AlternatingRows = value; }
        }

        /// <summary>
        /// Read by TryNewText, which fills in the rest of a matching item and selects the added
        /// part, and by PreProcessChar, which together with LimitToList blocks a Backspace that
        /// would leave text matching no item.
        /// </summary>
        [C1Description("Determines whether matching incremental search values are automatically copied to the text portion of a combo during editing.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool AutoCompletion
        {
            get { return _bAutoCompletion; }
            set { _bAutoCompletion = value; }
        }

        /// <summary>
        /// When true, OnKeyPress opens the list on the first printable key typed while it is
        /// closed.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("Determines whether the control automatically opens when the user types a character into a cell.")]
        [C1Category("Behavior")]
        public bool AutoDropDown
        {
            get { return _bAutoDropDown; }
            set { _bAutoDropDown = value; }
        }

        /// <summary>
        /// Checked by _canDrag; with it off, selected editor text never shows the arrow cursor and
        /// cannot be dragged out.
        /// </summary>
        [C1Category("Drag and Drop")]
        [DefaultValue(false)]
        [C1Description("Returns or sets the flag indicating if text can be taken from the editor by drag and drop.")]
        public bool AllowDrag
        {
            get { return _allowDrag; }
            set { _allowDrag = value; }
        }

        /// <summary>
        /// HitTestDrop only sets the drag effect itself in Automatic mode; in other modes the base
        /// drag handlers decide.
        /// </summary>
        [DefaultValue(DragModeEnum.Automatic)]
        [C1Description("Returns or sets the value that indicates whether the combo box or the programmer handles a drag operation.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Category("Drag and Drop")]
        public DragModeEnum DragMode
        {
            get { return _dragMode; }
            set { _dragMode = value; }
        }

        [C1Description("Returns or sets a value that indicates how the combo box handles drop operations.")]
        [C1Category("Drag and Drop")]
        [DefaultValue(DropModeEnum.Automatic)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DropModeEnum DropMode
        {
            get { return _dropMode; }
            set { _dropMode = value; }
        }

        /// <summary>
        /// Hides Control.BackColor so the color applies to the list portion; the editor color is
        /// set separately through EditorBackColor.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Controls the background color of the list portion of the control.")]
        public new Color BackColor
        {
            get { return _dropDownList.BackColor; }
            set { _dropDownList.BackColor = value; }
        }

        [C1Category("Behavior")]
        [C1Description("Specifies whether the FetchRowStyle event will be fired.")]
        [DefaultValue(false)]
        public bool FetchRowStyles
        {
            get { return _dropDownList.FetchRowStyles; }
            set { _dropDownList.FetchRowStyles = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Returns or sets the bookmark identifying the current row in the list.")]
        [Browsable(false)]
        public int Bookmark
        {
            get { return _dropDownList.Bookmark; }
            set { _dropDownList.Bookmark = value; }
        }

        /// <summary>
        /// The setter also clears the list's m_oldDataRect, since a caption change alters the space
        /// above the rows and the remembered data rectangle no longer fits.
        /// </summary>
        [Localizable(true)]
        [C1Category("Display")]
        [C1Description("Returns or sets the caption for list.")]
        public string Caption
        {
            get { return _dropDownList.Caption; }
            set
            {
                _dropDownList.Caption = value;
                _dropDownList.m_oldDataRect = Rectangle.Empty;
            }
        }

        /// <summary>
        /// The value is stored on the combo and passed to the list only while the caption is
        /// visible; when hidden, the list keeps height 0 and this value waits for CaptionVisible to
        /// be turned back on.
        /// </summary>
        [C1Category("Display")]
        [C1Description("Returns or sets the height of the list caption area.")]
        public int CaptionHeight
        {
            get { return _nCaptionHeight; }
            set
            {
                _nCaptionHeight = value;
                if (CaptionVisible)
                {
                    _dropDownList.CaptionHeight = value;
                }
            }
        }

        /// <summary>
        /// The designer writes CaptionHeight only when it differs from the caption font height plus
        /// 4; for example, with a font height of 13, any value other than 17 is serialized. Without
        /// a caption style or font the value is always written.
        /// </summary>
        protected virtual bool ShouldSerializeCaptionHeight()
        {
            bool shouldSerialize = true;
            if (_dropDownList.CaptionStyle != null && _dropDownList.CaptionStyle.Font != null)
            {
                shouldSerialize = _nCaptionHeight != _dropDownList.CaptionStyle.Font.Height + 4;
            }
            return shouldSerialize;
        }

        /// <summary>
        /// Restores the same font-based default that ShouldSerializeCaptionHeight compares against
        /// and that _InitDropDownProps starts with; without a caption style or font nothing
        /// changes.
        /// </summary>
        protected virtual void ResetCaptionHeight()
        {
            if (_dropDownList.CaptionStyle != null && _dropDownList.CaptionStyle.Font != null)
            {
                _nCaptionHeight = _dropDownList.CaptionStyle.Font.Height + 4;
            }
        }

        [C1Description("Returns or sets the Style object that controls the appearance of the caption area.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Styles")]
        public Style CaptionStyle
        {
            get { return _dropDownList.CaptionStyle; }
            set { _dropDownList.CaptionStyle = value; }
        }

        /// <summary>
        /// Hiding stores the list's current caption height and sets the list's height to 0; showing
        /// writes the stored height back. For example, a height of 17 becomes 0 on hide and returns
        /// as 17 on show. Setting the current value again does nothing.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Display")]
        [C1Description("Returns or sets the flag indicating if list's caption is visible.")]
        public bool CaptionVisible
        {
            get { return _bCaptionVisible; }
            set
            {
                if (value != _bCaptionVisible)
                {
                    _bCaptionVisible = value;
                    if (!_bCaptionVisible)
                    {
                        _nCaptionHeight = _dropDownList.CaptionHeight;
                        _dropDownList.CaptionHeight = 0;
                        return;
                    }
                    _dropDownList.CaptionHeight = _nCaptionHeight;
                }
            }
        }

        [C1Category("Display")]
        [DefaultValue(CellTipEnum.NoCellTips)]
        [C1Description("Determines whether the list displays a pop-up text window when the cursor is idle.")]
        public CellTipEnum CellTips
        {
            get { return _dropDownList.CellTips; }
            set { _dropDownList.CellTips = value; }
        }

        [C1Category("Display")]
        [C1Description("Determines the amount of time before the cell tip window is displayed.")]
        [DefaultValue(500)]
        public int CellTipsDelay
        {
            get { return _dropDownList.CellTipsDelay; }
            set { _dropDownList.CellTipsDelay = value; }
        }

        [DefaultValue(0)]
        [C1Description("Returns or sets the width of the cell tip window.")]
        [C1Category("Display")]
        public int CellTipsWidth
        {
            get { return _dropDownList.CellTipsWidth; }
            set { _dropDownList.CellTipsWidth = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Returns or sets the column position of the current cell.")]
        [Browsable(false)]
        public int Col
        {
            get { return _dropDownList.Col; }
            set { _dropDownList.Col = value; }
        }

        [DefaultValue(false)]
        [C1Description("Specifies whether footers are displayed.")]
        [C1Category("Display")]
        public bool ColumnFooters
        {
            get { return _dropDownList.ColumnFooters; }
            set { _dropDownList.ColumnFooters = value; }
        }

        [C1Category("Display")]
        [DefaultValue(true)]
        [C1Description("Specifies whether headers are displayed.")]
        public bool ColumnHeaders
        {
            get { return _dropDownList.ColumnHeaders; }
            set { _dropDownList.ColumnHeaders = value; }
        }

        [C1Description("Returns or sets the height of the column headers.")]
        [C1Category("Display")]
        public int ColumnCaptionHeight
        {
            get { return _dropDownList.ColumnCaptionHeight; }
            set { _dropDownList.ColumnCaptionHeight = value; }
        }

        /// <summary>
        /// Same rule as ShouldSerializeCaptionHeight, using the heading font: a column caption
        /// height equal to the font height plus 4 is treated as the default and not written.
        /// </summary>
        protected virtual bool ShouldSerializeColumnCaptionHeight()
        {
            bool shouldSerialize = true;
            if (_dropDownList.HeadingStyle != null && _dropDownList.HeadingStyle.Font != null)
            {
                shouldSerialize = _dropDownList.ColumnCaptionHeight != _dropDownList.HeadingStyle.Font.Height + 4;
            }
            return shouldSerialize;
        }

        protected virtual void ResetColumnCaptionHeight()
        {
            if (_dropDownList.HeadingStyle != null && _dropDownList.HeadingStyle.Font != null)
            {
                _dropDownList.ColumnCaptionHeight = _dropDownList.HeadingStyle.Font.Height + 4;
            }
        }

        [C1Description("Returns or sets the height of the column footers.")]
        [C1Category("Display")]
        public int ColumnFooterHeight
        {
            get { return _dropDownList.ColumnFooterHeight; }
            set { _dropDownList.ColumnFooterHeight = value; }
        }

        /// <summary>
        /// Footer height counts as default when it equals the footer font height plus 4;
        /// ResetColumnFooterHeight writes that value back.
        /// </summary>
        protected virtual bool ShouldSerializeColumnFooterHeight()
        {
            bool shouldSerialize = true;
            if (_dropDownList.FooterStyle != null && _dropDownList.FooterStyle.Font != null)
            {
                shouldSerialize = _dropDownList.ColumnFooterHeight != _dropDownList.FooterStyle.Font.Height + 4;
            }
            return shouldSerialize;
        }

        protected virtual void ResetColumnFooterHeight()
        {
            if (_dropDownList.FooterStyle != null && _dropDownList.FooterStyle.Font != null)
            {
                _dropDownList.ColumnFooterHeight = _dropDownList.FooterStyle.Font.Height + 4;
            }
        }

        [C1Category("Data")]
        [Browsable(true)]
        [C1Description("Returns a collection of C1DataColumn objects.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1DataColumnCollection Columns
        {
            get { return _dropDownList.Columns; }
        }

        [C1Category("Appearance")]
        [C1Description("Returns or sets the column width for each column in the control.")]
        [DefaultValue(-1)]
        public int ColumnWidth
        {
            get { return _dropDownList.ColumnWidth; }
            set { _dropDownList.ColumnWidth = value; }
        }

        /// <summary>
        /// Applies to the editor only; text copied from list items is cased by the editor when it
        /// is set, so matches on the display member may then differ in case from what the editor
        /// shows.
        /// </summary>
        [C1Description("Indicates if all characters should be left alone or converted to uppercase or lowercase.")]
        [C1Category("Behavior")]
        public CharacterCasing CharacterCasing
        {
            get { return _editorCtrl.CharacterCasing; }
            set { _editorCtrl.CharacterCasing = value; }
        }

        [C1Category("Data")]
        [C1Description("Specifies the normal or additem mode.")]
        [DefaultValue(DataModeEnum.Normal)]
        public DataModeEnum DataMode
        {
            get { return _dropDownList.DataMode; }
            set { _dropDownList.DataMode = value; }
        }

        [C1Category("Appearance")]
        [C1Description("Controls the background color of the dead area in the list.")]
        public Color DeadAreaBackColor
        {
            get { return _dropDownList.DeadAreaBackColor; }
            set { _dropDownList.DeadAreaBackColor = value; }
        }

        [C1Category("Data")]
        [DefaultValue(0)]
        [C1Description("Specifies column width for auto-created columns.")]
        public int DefColWidth
        {
            get { return _dropDownList.DefColWidth; }
            set { _dropDownList.DefColWidth = value; }
        }

        [C1Description("Returns or sets the DataSource field used for incremental search.")]
        [DefaultValue("")]
        [C1Category("Data")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
        public string DisplayMember
        {
            get { return _dropDownList.DisplayMember; }
            set { _dropDownList.DisplayMember = value; }
        }

        /// <summary>
        /// A change goes straight to every display column through SetColDrawMode; setting the same
        /// value again does no work.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(System.Windows.Forms.DrawMode.Normal)]
        [C1Description("Gets or sets a value indicating whether your code or the operating system will handle drawing of elements in the list.")]
        public System.Windows.Forms.DrawMode DrawMode
        {
            get { return _drawMode; }
            set
            {
                if (value != _drawMode)
                {
                    _drawMode = value;
                    SetColDrawMode();
                }
            }
        }

        /// <summary>
        /// Computes the pixel height of the drop-down from the visible row count and the optional
        /// chrome. rows is min(ListCount, MaxDropDownItems). A caption, split captions, headers,
        /// footers, the horizontal scrollbar and per-row divider pixels are added, plus 2 for the
        /// border.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int DropDownHeight
        {
            get
            {
                // Example: ListCount 12 and MaxDropDownItems 5 give rows = 5; ListCount 3 gives
                // rows = 3.
                int rows = _dropDownList.ListCount < _nMaxItems ? _dropDownList.ListCount : _nMaxItems;
                // An empty list still gets a fixed 100 pixels so the drop-down opens at a visible
                // size.
                if (rows == 0)
                {
                    return 100;
                }
                // Example: 5 rows at a row height of 17 start at 85; adding headers of 17 gives
                // 102, a Single divider adds 5 for 107, and the border makes the result 109.
                int height = rows * _dropDownList._rowHeight;
                if (_dropDownList.HScrollBar.Visibility)
                {
                    height += _dropDownList.HScrollBar.Height;
                }
                // The list caption counts only when it is non-empty and visible, whereas any split
                // with a caption adds one caption height regardless of CaptionVisible.
                if (Caption != null && Caption.Length > 0 && CaptionVisible)
                {
                    height += _dropDownList.CaptionHeight;
                }
                bool hasSplitCaption = false;
                foreach (Split split in Splits)
                {
                    if (split.Caption.Length != 0)
                    {
                        hasSplitCaption = true;
                        break;
                    }
                }
                if (hasSplitCaption)
                {
                    height += _dropDownList.CaptionHeight;
                }
                if (ColumnHeaders)
                {
                    height += ColumnCaptionHeight;
                }
                if (ColumnFooters)
                {
                    height += ColumnFooterHeight;
                }
                // Divider lines add one, two or three pixels per row depending on style; other
                // styles add nothing.
                switch (RowDivider.Style)
                {
                    case LineStyleEnum.Single:
                        height += rows;
                        break;
                    case LineStyleEnum.Raised:
                    case LineStyleEnum.Inset:
                        height += 2 * rows;
                        break;
                    case LineStyleEnum.Double:
                        height += 3 * rows;
                        break;
                }
                return height + 2;
            }
        }

        /// <summary>
        /// The requested color is stored in _editorBkColor and given to the editor, and
        /// UpdateContentCtrl may then swap in a state color. In DropdownList style the editor is
        /// hidden and OnPaintContent paints the text area, so a Refresh is needed to show the
        /// change.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Controls the background color of the editor portion of the control.")]
        public Color EditorBackColor
        {
            get { return _editorBkColor; }
            set
            {
                _editorBkColor = value;
                _editorCtrl.BackColor = _editorBkColor;
                UpdateContentCtrl();
                if (ComboStyle == ComboStyleEnum.DropdownList)
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Older property names kept as aliases; reading and writing them goes through the Editor*
        /// properties, so all checks and side effects match.
        /// </summary>
        [Obsolete("Use EditorBackColor")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Color EditBackColor
        {
            get { return EditorBackColor; }
            set { EditorBackColor = value; }
        }

        [C1Description("Controls the foreground color of the editor portion of the control.")]
        [C1Category("Appearance")]
        public Color EditorForeColor
        {
            get { return _editorCtrl.ForeColor; }
            set { _editorCtrl.ForeColor = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use EditorForeColor")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color EditForeColor
        {
            get { return EditorForeColor; }
            set { EditorForeColor = value; }
        }

        /// <summary>
        /// After the editor font changes, AjustSize lets the container recompute its size, since
        /// the editor height follows the font.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [C1Category("Appearance")]
        [C1Description("Returns or sets the font associated with the text box portion of a C1Combo control.")]
        public Font EditorFont
        {
            get { return _editorCtrl.Font; }
            set
            {
                _editorCtrl.Font = value;
                AjustSize();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Appearance")]
        [C1Description("Returns or sets the font associated with the text box portion of a C1Combo control.")]
        [RefreshProperties(RefreshProperties.All)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Obsolete("Use EditorFont")]
        public Font EditFont
        {
            get { return EditorFont; }
            set { EditorFont = value; }
        }

        /// <summary>
        /// Alias for the container's ContentHeight, whose own property is hidden from the designer;
        /// serialization and reset defer to the base rules for ContentHeight.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Appearance")]
        [C1Description("Gets/Sets the editor height.")]
        public int EditorHeight
        {
            get { return ContentHeight; }
            set { ContentHeight = value; }
        }

        protected virtual bool ShouldSerializeEditorHeight()
        {
            return base.ShouldSerializeContentHeight();
        }

        protected virtual void ResetEditorHeight()
        {
            base.ResetContentHeight();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override int ContentHeight
        {
            get { return base.ContentHeight; }
            set { base.ContentHeight = value; }
        }

        [C1Category("Display")]
        [DefaultValue(false)]
        [C1Description("Returns or sets a value that determines how the list displays rows below the last data row.")]
        public bool EmptyRows
        {
            get { return _dropDownList.EmptyRows; }
            set { _dropDownList.EmptyRows = value; }
        }

        [C1Category("Display")]
        [DefaultValue(false)]
        [C1Description("Returns or sets whether the last column will extend to fill the dead area of the list.")]
        public bool ExtendRightColumn
        {
            get { return _dropDownList.ExtendRightColumn; }
            set { _dropDownList.ExtendRightColumn = value; }
        }

        /// <summary>
        /// The new mode is given to the list before the base, and only when it differs from the
        /// base's current mode.
        /// </summary>
        [C1Description("Determines the appearance of the list.")]
        [DefaultValue(FlatModeEnum.System)]
        [C1Category("Appearance")]
        public FlatModeEnum FlatStyle
        {
            get { return base.FlatStyle; }
            set
            {
                if (value != FlatStyle)
                {
                    _dropDownList.FlatStyle = value;
                    base.FlatStyle = value;
                }
            }
        }

        [C1Description("Controls the foreground color of the list portion of the control.")]
        [C1Category("Appearance")]
        public new Color ForeColor
        {
            get { return _dropDownList.ForeColor; }
            set { _dropDownList.ForeColor = value; }
        }

        /// <summary>
        /// Sets the list font and then the base font. _dropDownList is assigned in the constructor,
        /// so the null check covers any call made before then.
        /// </summary>
        [C1Description("Returns or sets the font associated with the list portion of a C1Combo control.")]
        [RefreshProperties(RefreshProperties.All)]
        [C1Category("Appearance")]
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                if (_dropDownList != null)
                {
                    _dropDownList.Font = value;
                }
                base.Font = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Styles")]
        [C1Description("Returns the Style object that controls the appearance of column footers.")]
        public Style FooterStyle
        {
            get { return _dropDownList.FooterStyle; }
            set { _dropDownList.FooterStyle = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Split FocusedSplit
        {
            get { return _dropDownList.FocusedSplit; }
        }

        [C1Description("Returns the Style object that controls the appearance of column heading.")]
        [C1Category("Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style HeadingStyle
        {
            get { return _dropDownList.HeadingStyle; }
            set { _dropDownList.HeadingStyle = value; }
        }

        [C1Description("Returns the Style object that controls the appearance of hight light row.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Styles")]
        public Style HighLightRowStyle
        {
            get { return _dropDownList.HighLightRowStyle; }
            set { _dropDownList.HighLightRowStyle = value; }
        }

        [C1Description("Returns the HBar object that controls the appearance of the horizontal scrollbar.")]
        [C1Category("ScrollBars")]
        public C1.Win.C1List.Util.HBar HScrollBar
        {
            get { return _dropDownList.HScrollBar; }
        }

        /// <summary>
        /// Hidden from the property grid but still forwarded; DropDownHeight does not read it and
        /// sizes rows from the list's row height.
        /// </summary>
        [C1Description("Controls whether partial rows are displayed.")]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IntegralHeight
        {
            get { return _dropDownList.IntegralHeight; }
            set { _dropDownList.IntegralHeight = value; }
        }

        [C1Description("Returns or sets the height of all list rows.")]
        [C1Category("Appearance")]
        public int ItemHeight
        {
            get { return _dropDownList.ItemHeight; }
            set { _dropDownList.ItemHeight = value; }
        }

        /// <summary>
        /// ItemHeight counts as default when it equals the normal style's font height plus 2, the
        /// same formula _InitDropDownProps and ResetItemHeight use.
        /// </summary>
        protected virtual bool ShouldSerializeItemHeight()
        {
            bool shouldSerialize = true;
            if (_dropDownList.Style != null && _dropDownList.Style.Font != null)
            {
                shouldSerialize = _dropDownList.ItemHeight != _dropDownList.Style.Font.Height + 2;
            }
            return shouldSerialize;
        }

        protected virtual void ResetItemHeight()
        {
            if (_dropDownList.Style != null && _dropDownList.Style.Font != null)
            {
                _dropDownList.ItemHeight = _dropDownList.Style.Font.Height + 2;
            }
        }

        /// <summary>
        /// Read only in OnPaintContent: with it set, a disabled DropdownList combo draws its text
        /// in EditorForeColor instead of SystemColors.GrayText.
        /// </summary>
        [C1Description("Determines whether the fore ground color of text box keeps unchanged when the combo is disabled, this only takes effect when the ComboStyle is DropdownList.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool KeepForeColor
        {
            get { return _keepForeColor; }
            set { _keepForeColor = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [C1Description("Returns or sets the zero-based index of the leftmost column in a list or split.")]
        public int LeftCol
        {
            get { return _dropDownList.LeftCol; }
            set { _dropDownList.LeftCol = value; }
        }

        /// <summary>
        /// When true, TryNewText refuses edits whose text has no partial match in the display
        /// column, raising Mismatch instead, and NormeRelValueIsValid requires a selected row.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("Determines if users can enter an entry which is not in the list.")]
        [C1Category("Behavior")]
        public bool LimitToList
        {
            get { return _bLimitToList; }
            set { _bLimitToList = value; }
        }

        [C1Description("Returns the total row number for the control.")]
        [Browsable(false)]
        public int ListCount
        {
            get { return _dropDownList.ListCount; }
        }

        [DefaultValue(MatchColEnum.DisplayMember)]
        [C1Category("Behavior")]
        [C1Description("Specifies the column where the incremental search is performed on.")]
        public MatchColEnum MatchCol
        {
            get { return _dropDownList.MatchCol; }
            set { _dropDownList.MatchCol = value; }
        }

        [DefaultValue(MatchEntryEnum.Standard)]
        [C1Category("Behavior")]
        [C1Description("Returns or sets a value indicating how the control performs searches based on user's input.")]
        public MatchEntryEnum MatchEntry
        {
            get { return _dropDownList.MatchEntry; }
            set { _dropDownList.MatchEntry = value; }
        }

        [C1Category("Behavior")]
        [DefaultValue(2000)]
        [C1Description("Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.")]
        public long MatchEntryTimeout
        {
            get { return _dropDownList.MatchEntryTimeout; }
            set { _dropDownList.MatchEntryTimeout = value; }
        }

        /// <summary>
        /// Changing the limit resizes the list at once through DropDownHeight, so the new value
        /// shows the next time the list opens.
        /// </summary>
        [C1Description("The maximum number of items of in the drop-down portion of the combo box.")]
        [C1Category("Display")]
        [DefaultValue(5)]
        public short MaxDropDownItems
        {
            get { return _nMaxItems; }
            set
            {
                _nMaxItems = value;
                _dropDownList.Height = DropDownHeight;
            }
        }

        [C1Category("Behavior")]
        [C1Description("Gets or sets the maximum number of characters allowed in the editable portion of a combo box.")]
        public int MaxLength
        {
            get { return _editorCtrl.MaxLength; }
            set { _editorCtrl.MaxLength = value; }
        }

        /// <summary>
        /// Applied to both the list and the drop-down container, so the whole popup area shows the
        /// same cursor.
        /// </summary>
        [C1Description("Determines the style of the mouse cursor when it is over list portion of the control.")]
        [C1Category("Appearance")]
        public Cursor MouseCursor
        {
            get { return _dropDownList.Cursor; }
            set
            {
                _dropDownList.Cursor = value;
                _dropDownContainer.Cursor = value;
            }
        }

        /// <summary>
        /// Hides Control.Enabled and reads from the editor. Setting it also updates the base, then
        /// UpdateContentCtrl picks the disabled editor background before the whole control
        /// repaints.
        /// </summary>
        [C1Description("Indicates whether the control is enabled.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public new bool Enabled
        {
            get { return _editorCtrl.Enabled; }
            set
            {
                _editorCtrl.Enabled = value;
                base.Enabled = value;
                UpdateContentCtrl();
                Refresh();
            }
        }

        [Browsable(true)]
        [C1Category("Styles")]
        [C1Description("Returns or sets the Style object that controls the appearance of an even-numbered row.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style EvenRowStyle
        {
            get { return _dropDownList.EvenRowStyle; }
            set { _dropDownList.EvenRowStyle = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Returns or sets the Style object that controls the appearance of an odd-numbered row.")]
        [C1Category("Styles")]
        public Style OddRowStyle
        {
            get { return _dropDownList.OddRowStyle; }
            set { _dropDownList.OddRowStyle = value; }
        }

        [Obsolete("This property is obsolete.")]
        [Browsable(false)]
        [C1Description("True if rightmost column can be clipped to the edge of a split.")]
        [DefaultValue(false)]
        public bool PartialRightColumn
        {
            get { return _dropDownList.PartialRightColumn; }
            set { _dropDownList.PartialRightColumn = value; }
        }

        /// <summary>
        /// 9 pixels of chrome plus the editor font's line height, truncated; for example a font
        /// height of 15.0 gives 24.
        /// </summary>
        [Browsable(false)]
        [C1Description("Gets the preferred height of the item area of the combo box.")]
        public int PreferredHeight
        {
            get { return (int)(9f + EditorFont.GetHeight()); }
        }

        /// <summary>
        /// Serialized list layout used by the designer. Reading it in design mode first flags the
        /// list as being read from a combo at design time.
        /// </summary>
        [C1.Win.C1List.Design.PropBag]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string PropBag
        {
            get
            {
                if (this.DesignMode)
                {
                    _dropDownList.m_isFromComboDesignTime = true;
                }
                return _dropDownList.PropBag;
            }
            set { _dropDownList.PropBag = value; }
        }

        /// <summary>
        /// The editor is made read-only first so UpdateContentCtrl sees the new state when it picks
        /// the background; the base value is stored last. PreProcessChar, PreProcessKey,
        /// PreProcessClipboardOps, OnKeyDown, OnKeyPress and OnMouseWheel all stop early when it is
        /// set.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(false)]
        [C1Description("Controls whether the text in the control can be changed or not.")]
        public bool ReadOnly
        {
            get { return base.ReadOnly; }
            set
            {
                _editorCtrl.ReadOnly = value;
                UpdateContentCtrl();
                base.ReadOnly = value;
            }
        }

        [C1Description("Returns or sets the position of current list row relative to the first displayed row.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Row
        {
            get { return _dropDownList.Row; }
            set { _dropDownList.Row = value; }
        }

        [C1Description("Determines the style of the border drawn between list rows.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1.Win.C1List.Util.GridLines RowDivider
        {
            get { return _dropDownList.RowDivider; }
            set { _dropDownList.RowDivider = value; }
        }

        [C1Description("Returns or sets the color of a RowSubDivider.")]
        [C1Category("Appearance")]
        public Color RowSubDividerColor
        {
            get { return _dropDownList.RowSubDividerColor; }
            set { _dropDownList.RowSubDividerColor = value; }
        }

        [C1Description("Controls whether rows are automatically highlighted as the mouse is moved over the C1List control.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool RowTracking
        {
            get { return _dropDownList.RowTracking; }
            set { _dropDownList.RowTracking = value; }
        }

        [C1Description("Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.")]
        [C1Category("Display")]
        [DefaultValue(false)]
        public bool ScrollTips
        {
            get { return _dropDownList.ScrollTips; }
            set { _dropDownList.ScrollTips = value; }
        }

        [C1Category("Behavior")]
        [DefaultValue(true)]
        [C1Description("Determines whether the list constantly displays information as it scrolls.")]
        public bool ScrollTrack
        {
            get { return _dropDownList.ScrollTrack; }
            set { _dropDownList.ScrollTrack = value; }
        }

        [C1Description("Returns the SelectedColumnCollection object.")]
        [Browsable(false)]
        public SelectedColumnCollection SelectedCols
        {
            get { return _dropDownList.SelectedCols; }
        }

        /// <summary>
        /// Valid values run from -1, meaning no selection, to one less than the list's
        /// getMaxRows(); anything else throws ArgumentOutOfRangeException before the list is
        /// touched.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Returns or sets the bookmark of the currently selected item.")]
        [Bindable(true)]
        public int SelectedIndex
        {
            get { return _dropDownList.SelectedIndex; }
            set
            {
                if (value < -1 || value >= _dropDownList.getMaxRows())
                {
                    throw new ArgumentOutOfRangeException();
                }
                _dropDownList.SelectedIndex = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Styles")]
        [C1Description("Returns the Style object that controls the appearance of selected cells.")]
        public Style SelectedStyle
        {
            get { return _dropDownList.SelectedStyle; }
            set { _dropDownList.SelectedStyle = value; }
        }

        /// <summary>
        /// Sets the editor's selected text and ignores any exception the editor raises for the
        /// assignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Returns or sets the string containing the currently selected text within the combo box editing window.")]
        [Browsable(false)]
        public string SelectedText
        {
            get { return _editorCtrl.SelectedText; }
            set
            {
                try
                {
                    _editorCtrl.SelectedText = value;
                }
                catch
                {
                }
            }
        }

        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets or sets the value of the member property specified by the ValueMember property.")]
        [Browsable(false)]
        public object SelectedValue
        {
            get { return _dropDownList.SelectedValue; }
            set { _dropDownList.SelectedValue = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Returns or sets the number of characters selected within the editing window.")]
        public int SelectionLength
        {
            get { return _editorCtrl.SelectionLength; }
            set { _editorCtrl.SelectionLength = value; }
        }

        [C1Description("Returns or sets the starting point of the text selection within the editing window.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionStart
        {
            get { return _editorCtrl.SelectionStart; }
            set { _editorCtrl.SelectionStart = value; }
        }

        [C1Description("Returns current split number.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Split
        {
            get { return _dropDownList.Split; }
        }

        [C1Category("Display")]
        [C1Description("Returns a Collection of Split objects.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SplitCollection Splits
        {
            get { return _dropDownList.m_splits; }
        }

        [C1Category("Styles")]
        [C1Description("Returns or sets the normal Style object for the list.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style Style
        {
            get { return _dropDownList.Style; }
            set { _dropDownList.Style = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Styles")]
        [C1Description("Returns a collection of named Style objects.")]
        public GridStyleCollection Styles
        {
            get { return _dropDownList.Styles; }
        }

        /// <summary>
        /// Only takes effect in PreProcessChar when AutoCompletion and LimitToList are both on and
        /// a Backspace is refused.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("Controls the BackSpace behavior when AutoCompletion and LimitToList are set to true.")]
        public bool SuperBack
        {
            get { return _bSuperBack; }
            set { _bSuperBack = value; }
        }

        /// <summary>
        /// Writes the editor text and then finds the matching row, keeping the text as given. Exact
        /// match on the display column comes first, then a partial match. The row is selected with
        /// _bFillText off so the RowChange handler does not replace the text with the item's full
        /// display text.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Returns or sets the text displayed in the editor.")]
        public override string Text
        {
            get { return _editorCtrl.Text; }
            set
            {
                _editorCtrl.Text = value;
                // The value is read back from the editor instead of using value directly; a
                // TextBox turns a null assignment into an empty string, so the Length check below
                // cannot fail on null.
                string text = _editorCtrl.Text;
                // When the text already equals the selected item's display text, the selection
                // stays as it is.
                if (text != _GetDisplayText())
                {
                    // Example: with items "Apple" and "Mango", setting "Ma" finds no exact match,
                    // the partial search returns Mango's row, and that row is selected while the
                    // editor still shows "Ma". An empty string skips the partial search and
                    // selects -1.
                    int index = FindExactItem(text);
                    if (index == -1 && text.Length > 0)
                    {
                        index = FindItem(text);
                    }
                    _bFillText = false;
                    SelectedIndex = index;
                    _bFillText = true;
                }
            }
        }

        /// <summary>
        /// The hidden editor in DropdownList style is not what the user sees; OnPaintContent reads
        /// TextAlign on each paint, so the Refresh makes the new alignment show in every style.
        /// </summary>
        [DefaultValue(System.Windows.Forms.HorizontalAlignment.Left)]
        [C1Category("Appearance")]
        [C1Description("Determines how the text will be aligned within the editor.")]
        public System.Windows.Forms.HorizontalAlignment TextAlign
        {
            get { return _editorCtrl.TextAlign; }
            set
            {
                _editorCtrl.TextAlign = value;
                Refresh();
            }
        }

        [Browsable(false)]
        [C1Description("Returns or sets a value containing the bookmark for the first visible row in a list or split.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TopIndex
        {
            get { return _dropDownList.TopIndex; }
            set { _dropDownList.TopIndex = value; }
        }

        /// <summary>
        /// These three report the row, text and value the list is about to change to, read straight
        /// from the list.
        /// </summary>
        [Browsable(false)]
        [C1Description("Returns the bookmark identifying the will-be selected item in a control.")]
        public int WillChangeToIndex
        {
            get { return _dropDownList.m_willbeIndex; }
        }

        [Browsable(false)]
        [C1Description("Returns the string identifying the text for the item to be selected.")]
        public string WillChangeToText
        {
            get { return _dropDownList.WillChangeToText; }
        }

        [Browsable(false)]
        [C1Description("Returns the object identifying the value to be selected.")]
        public object WillChangeToValue
        {
            get { return _dropDownList.WillChangeToValue; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use SelectedValue")]
        [Browsable(false)]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get { return SelectedValue; }
        }

        [C1Description("Specifies the field name for binding purposes.")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
        [C1Category("Data")]
        [DefaultValue("")]
        public string ValueMember
        {
            get { return _dropDownList.ValueMember; }
            set { _dropDownList.ValueMember = value; }
        }

        [C1Description("Returns the number of visible columns in the current split.")]
        [Browsable(false)]
        public int VisibleCols
        {
            get { return _dropDownList.VisibleCols; }
        }

        [Browsable(false)]
        [C1Description("Returns the number of visible rows in the list.")]
        public int VisibleRows
        {
            get { return _dropDownList.VisibleRows; }
        }

        [C1Category("ScrollBars")]
        [C1Description("Returns or sets the VBar object that controls the appearance of the vertical scrollbar.")]
        public C1.Win.C1List.Util.VBar VScrollBar
        {
            get { return _dropDownList.VScrollBar; }
        }

        /// <summary>
        /// Does nothing while the visual style is inherited as an ambient value; otherwise returns
        /// to Custom and lets the monitor clear its local value.
        /// </summary>
        protected virtual void ResetVisualStyle()
        {
            if (_ambientVisualStyleMonitor.IsValueAmbient)
            {
                return;
            }
            this.VisualStyle = C1.Win.C1List.VisualStyle.Custom;
            _ambientVisualStyleMonitor.ResetValue();
        }

        /// <summary>
        /// The designer writes VisualStyle only when it is set locally and is not Custom.
        /// </summary>
        protected virtual bool ShouldSerializeVisualStyle()
        {
            if (_ambientVisualStyleMonitor.IsValueAmbient)
            {
                return false;
            }
            return this.VisualStyle != C1.Win.C1List.VisualStyle.Custom;
        }

        /// <summary>
        /// The base value is only assigned when it changes, but the list always receives the value,
        /// so repeated assignments still reapply the style to the list.
        /// </summary>
        [C1Description("Gets or sets a value that determines the overall appearance of the control.")]
        [Category("Appearance")]
        [Browsable(true)]
        public override VisualStyle VisualStyle
        {
            get { return base.VisualStyle; }
            set
            {
                if (value != base.VisualStyle)
                {
                    base.VisualStyle = value;
                }
                if (_dropDownList != null)
                {
                    _dropDownList.VisualStyle = value;
                }
            }
        }

        /// <summary>
        /// The image collection belongs to the list; setter assignments are ignored, and with
        /// Content serialization the designer fills the returned collection instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(Image))]
        [Browsable(false)]
        public C1PropImagesCollection Images
        {
            get { return _dropDownList.m_propImages; }
            set { }
        }

        /// <summary>
        /// At run time the drop-down height is recalculated right after binding, since the new
        /// source may have a different row count; in design mode the list height is left as it is.
        /// </summary>
        [C1Description("Specifies the data source object used to bind the control to.")]
        [DefaultValue((string)null)]
        [C1Category("Data")]
        [AttributeProvider(typeof(IListSource))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public object DataSource
        {
            get { return _dropDownList.DataSource; }
            set
            {
                _dropDownList.DataSource = value;
                if (!this.DesignMode)
                {
                    _dropDownList.Height = DropDownHeight;
                }
            }
        }

        [C1Category("Data")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
        [C1Description("Returns or sets the name of the data member used to populate the control.")]
        [DefaultValue("")]
        public string DataMember
        {
            get { return _dropDownList.DataMember; }
            set { _dropDownList.DataMember = value; }
        }

        /// <summary>
        /// The list is not told about binding context changes on its own, so the combo passes them
        /// on after the base has updated its own bindings.
        /// </summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            if (_dropDownList != null)
            {
                _dropDownList.DoBindingContextChanged();
            }
        }

        /// <summary>
        /// Raised from _OnTextChanged, so it follows every editor text change, including text set
        /// by FillTextBox, _ItemChanged and TryNewText.
        /// </summary>
        protected virtual void OnChange(EventArgs e)
        {
            if (Change != null)
            {
                Change(this, e);
            }
        }

        /// <summary>
        /// Private _OnX handlers are attached to the list's events in _ConnectDropDownEvents and
        /// call the matching protected OnX method, which raises the combo's event with this control
        /// as sender; subclasses can override the OnX methods.
        /// </summary>
        private void _OnLeftColChange(object sender, SplitEventArgs e)
        {
            OnLeftColChange(e);
        }

        protected virtual void OnLeftColChange(SplitEventArgs e)
        {
            if (LeftColChange != null)
            {
                LeftColChange(this, e);
            }
        }

        /// <summary>
        /// Closes the drop-down after a click the list marks as landing on an item; clicks on
        /// headers, scrollbars or empty space leave it open.
        /// </summary>
        private void _OnClick(object sender, EventArgs e)
        {
            if (_dropDownList._clickOnItems)
            {
                DroppedDown = false;
            }
        }

        /// <summary>
        /// Only a SimpleCombo passes list double-clicks on as the combo's DoubleClick, since only
        /// that style shows the list all the time.
        /// </summary>
        private void _OnDoubleClick(object sender, EventArgs e)
        {
            if (ComboStyle == ComboStyleEnum.SimpleCombo)
            {
                OnDoubleClick(e);
            }
        }

        private void _OnColFootClick(object sender, ColEventArgs e)
        {
            OnColFootClick(e);
        }

        protected virtual void OnColFootClick(ColEventArgs e)
        {
            if (ColFootClick != null)
            {
                ColFootClick(this, e);
            }
        }

        private void _OnColHeadClick(object sender, ColEventArgs e)
        {
            OnColHeadClick(e);
        }

        protected virtual void OnColHeadClick(ColEventArgs e)
        {
            if (ColHeadClick != null)
            {
                ColHeadClick(this, e);
            }
        }

        private void _OnAfterSort(object sender, FilterEventArgs e)
        {
            OnAfterSort(e);
        }

        protected virtual void OnAfterSort(FilterEventArgs e)
        {
            if (AfterSort != null)
            {
                AfterSort(this, e);
            }
        }

        private void _OnColMove(object sender, ColMoveEventArgs e)
        {
            OnColMove(e);
        }

        protected virtual void OnColMove(ColMoveEventArgs e)
        {
            if (ColMove != null)
            {
                ColMove(this, e);
            }
        }

        private void _OnColResize(object sender, ColResizeEventArgs e)
        {
            OnColResize(e);
        }

        protected virtual void OnColResize(ColResizeEventArgs e)
        {
            if (ColResize != null)
            {
                ColResize(this, e);
            }
        }

        /// <summary>
        /// Runs the base handler first, then raises the ComboStyleChange event.
        /// </summary>
        protected override void OnComboBoxStyleChanged(EventArgs e)
        {
            base.OnComboBoxStyleChanged(e);
            OnComboBoxStyleChange(EventArgs.Empty);
        }

        [Obsolete("Please use OnComboBoxStyleChanged(), this method will be removed in next release.")]
        protected virtual void OnComboBoxStyleChange(EventArgs e)
        {
            if (ComboStyleChange != null)
            {
                ComboStyleChange(this, e);
            }
        }

        private void _OnDataSourceChanged(object sender, EventArgs e)
        {
            OnDataSourceChanged(e);
        }

        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            if (DataSourceChanged != null)
            {
                DataSourceChanged(this, e);
            }
        }

        private void _OnDisplayMemberChanged(object sender, EventArgs e)
        {
            OnDisplayMemberChanged(e);
        }

        private void _OnError(object sender, ErrorEventArgs e)
        {
            OnError(e);
        }

        protected virtual void OnError(ErrorEventArgs e)
        {
            if (Error != null)
            {
                Error(this, e);
            }
        }

        protected virtual void OnDisplayMemberChanged(EventArgs e)
        {
            if (DisplayMemberChanged != null)
            {
                DisplayMemberChanged(this, e);
            }
        }

        private void _OnFetchRowStyle(object sender, FetchRowStyleEventArgs e)
        {
            OnFetchRowStyle(e);
        }

        protected virtual void OnFetchRowStyle(FetchRowStyleEventArgs e)
        {
            if (FetchRowStyle != null)
            {
                FetchRowStyle(this, e);
            }
        }

        private void _OnFetchSellaRex(object sender, FetchSellaRexEventArgs e)
        {
            OnFetchSellaRex(e);
        }

        protected virtual void OnFetchSellaRex(FetchSellaRexEventArgs e)
        {
            if (FetchSellaRex != null)
            {
                FetchSellaRex(this, e);
            }
        }

        private void _OnFetchCellTips(object sender, FetchCellTipsEventArgs e)
        {
            OnFetchCellTips(e);
        }

        protected virtual void OnFetchCellTips(FetchCellTipsEventArgs e)
        {
            if (FetchCellTips != null)
            {
                FetchCellTips(this, e);
            }
        }

        private void _OnFetchScrollTips(object sender, FetchScrollTipsEventArgs e)
        {
            OnFetchScrollTips(e);
        }

        protected virtual void OnFetchScrollTips(FetchScrollTipsEventArgs e)
        {
            if (FetchScrollTips != null)
            {
                FetchScrollTips(this, e);
            }
        }

        /// <summary>
        /// Marks the first focus and, for editable styles, moves focus into the editor with all
        /// text selected. The DropdownList style has no visible editor, so it keeps focus on the
        /// combo.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _bFirstFocus = true;
            if (ComboStyle != ComboStyleEnum.DropdownList)
            {
                _editorCtrl.Focus();
                _editorCtrl.SelectAll();
                UpdateContentCtrl();
            }
        }

        /// <summary>
        /// Collapses the editor selection to the start on losing focus, so a blurred editable combo
        /// shows no highlighted text, then refreshes the background state.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            _bFirstFocus = false;
            if (ComboStyle != ComboStyleEnum.DropdownList)
            {
                _editorCtrl.SelectionLength = 0;
                _editorCtrl.SelectionStart = 0;
                UpdateContentCtrl();
            }
        }

        /// <summary>
        /// Only the first press after focus arrives re-selects all text; it runs before
        /// base.OnMouseDown, and later presses go straight to the base.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_bFirstFocus)
            {
                if (ComboStyle != ComboStyleEnum.DropdownList)
                {
                    _editorCtrl.Focus();
                    _editorCtrl.SelectAll();
                }
                _bFirstFocus = false;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Does nothing unless allowMouseWheel is set. An open drop-down or a SimpleCombo scrolls
        /// the list. A closed drop-down turns the wheel into an Up or Down key on the list, so the
        /// selection moves one row per notch unless the control is read-only.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (allowMouseWheel)
            {
                base.OnMouseWheel(e);
                if (ComboStyle != ComboStyleEnum.SimpleCombo)
                {
                    if (DroppedDown)
                    {
                        _dropDownList.ReflectMouseWheel(e);
                        return;
                    }
                    if (ReadOnly)
                    {
                        return;
                    }
                    // A negative Delta, the wheel rolled toward the user, becomes Down and moves
                    // to the next row; a positive Delta becomes Up.
                    KeyEventArgs keyArgs;
                    if (e.Delta < 0)
                    {
                        keyArgs = new KeyEventArgs(Keys.Down);
                    }
                    else
                    {
                        keyArgs = new KeyEventArgs(Keys.Up);
                    }
                    _dropDownList.ReflectKeyDown(keyArgs);
                    return;
                }
                _dropDownList.ReflectMouseWheel(e);
            }
        }

        private void _OnFormatText(object sender, FormatTextEventArgs e)
        {
            OnFormatText(e);
        }

        protected virtual void OnFormatText(FormatTextEventArgs e)
        {
            if (FormatText != null)
            {
                FormatText(this, e);
            }
        }

        /// <summary>
        /// The list's current item changed, so the editor gets the new item's display text before
        /// ItemChanged is raised; in design mode nothing happens.
        /// </summary>
        private void _ItemChanged(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            _editorCtrl.Text = _GetDisplayText();
            OnItemChanged(e);
        }

        protected virtual void OnItemChanged(EventArgs e)
        {
            if (ItemChanged != null)
            {
                ItemChanged(this, e);
            }
        }

        /// <summary>
        /// Copies the selected item's display text into the editor, unless _bFillText is off. The
        /// text is only assigned when it differs, so no extra TextChanged or Change event is
        /// raised. An editable combo without focus then gets its caret moved to the start;
        /// otherwise all text is selected.
        /// </summary>
        private void FillTextBox()
        {
            if (!_bFillText)
            {
                return;
            }
            string text = _GetDisplayText();
            if (text != _editorCtrl.Text)
            {
                _editorCtrl.Text = text;
            }
            // Example: selecting a row in code while focus is elsewhere puts "Mango" in the editor
            // with no highlight; the same change while the combo has focus leaves "Mango" fully
            // selected so typing replaces it.
            if (ComboStyle != ComboStyleEnum.DropdownList && !ContainsFocus)
            {
                _editorCtrl.SelectionLength = 0;
                _editorCtrl.SelectionStart = 0;
                return;
            }
            _editorCtrl.SelectAll();
        }

        /// <summary>
        /// Handles list row changes: refreshes the editor text, raises SelectionChangeCommitted
        /// when the change came from the user, then raises RowChange. Design mode and cleared
        /// _bFillText skip all of it, including RowChange.
        /// </summary>
        private void _OnRowChange(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            if (!_bFillText)
            {
                return;
            }
            FillTextBox();
            // A committed selection is a click on an item, or a key press on the list while it is
            // closed; key moves while the list is open are committed later by Enter in OnKeyDown.
            if (_dropDownList._clickOnItems || _dropDownList._keyDown && !DroppedDown)
            {
                OnSelectionChangeCommitted(EventArgs.Empty);
            }
            OnRowChange(e);
        }

        protected virtual void OnRowChange(EventArgs e)
        {
            if (RowChange != null)
            {
                RowChange(this, e);
            }
        }

        private void _OnRowResize(object sender, CancelEventArgs e)
        {
            OnRowResize(e);
        }

        [Obsolete("This method is obselected.")]
        protected virtual void OnRowResize(CancelEventArgs e)
        {
            if (RowResize != null)
            {
                RowResize(this, e);
            }
        }

        private void _OnScroll(object sender, CancelEventArgs e)
        {
            OnScroll(e);
        }

        protected virtual void OnScroll(CancelEventArgs e)
        {
            if (Scroll != null)
            {
                Scroll(this, e);
            }
        }

        /// <summary>
        /// List cell owner-draw events are raised as the combo's DrawItem; OnPaintContent also
        /// calls this handler directly for the closed text area.
        /// </summary>
        private void _OnOwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            OnDrawItem(e);
        }

        protected virtual void OnDrawItem(OwnerDrawCellEventArgs e)
        {
            if (DrawItem != null)
            {
                DrawItem(this, e);
            }
        }

        /// <summary>
        /// Inserts dropped text into the editor at the character under the mouse and leaves the
        /// caret just before the inserted text. Any failure leaves the editor as it was, including
        /// data that has no text format, where GetData returns null and ToString throws.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            _draging = false;
            if (!AllowDrop || !_editorCtrl.Visible)
            {
                return;
            }
            base.OnDragDrop(drgevent);
            Point pt = MousePosition;
            pt = _editorCtrl.PointToClient(pt);
            try
            {
                string dropped = drgevent.Data.GetData(DataFormats.Text).ToString();
                if (dropped != null && dropped.Length > 0)
                {
                    // CharFromPos maps the drop point to a character index in the editor; a
                    // negative result means no position was found and nothing is inserted.
                    int pos = CharFromPos(pt);
                    if (pos >= 0)
                    {
                        string text = _editorCtrl.Text;
                        text = text.Insert(pos, dropped);
                        _editorCtrl.Text = text;
                        _editorCtrl.SelectionLength = 0;
                        _editorCtrl.SelectionStart = pos;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// In Automatic drag mode, sets the drop effect itself and returns true so the base drag
        /// handlers are skipped. Text over the editor's own dragged selection gets None, any other
        /// text gets Copy, and non-text data gets None. Other modes return false and leave the
        /// decision to the base.
        /// </summary>
        private bool HitTestDrop(DragEventArgs drgevent)
        {
            if (!AllowDrop || !_editorCtrl.Visible)
            {
                return false;
            }
            if (_dragMode == DragModeEnum.Automatic)
            {
                if (drgevent.Data.GetDataPresent(DataFormats.Text))
                {
                    Point pt = MousePosition;
                    pt = _editorCtrl.PointToClient(pt);
                    // _canDrag is true when the mouse is over the currently selected text, so text
                    // cannot be dropped back onto the selection it came from.
                    if (_canDrag(pt))
                    {
                        drgevent.Effect = DragDropEffects.None;
                    }
                    else
                    {
                        drgevent.Effect = DragDropEffects.Copy;
                    }
                }
                else
                {
                    drgevent.Effect = DragDropEffects.None;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Enter and over share HitTestDrop, so the effect shown stays consistent while the mouse
        /// moves; with drops off or the editor hidden, neither the base nor the event runs.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if (!AllowDrop || !_editorCtrl.Visible)
            {
                return;
            }
            if (!HitTestDrop(drgevent))
            {
                base.OnDragEnter(drgevent);
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (!AllowDrop || !_editorCtrl.Visible)
            {
                return;
            }
            if (!HitTestDrop(drgevent))
            {
                base.OnDragOver(drgevent);
            }
        }

        private void _OnSelChange(object sender, CancelEventArgs e)
        {
            OnSelChange(e);
        }

        protected virtual void OnSelChange(CancelEventArgs e)
        {
            if (SelChange != null)
            {
                SelChange(this, e);
            }
        }

        protected virtual void OnSelectionChangeCommitted(EventArgs e)
        {
            if (SelectionChangeCommitted != null)
            {
                SelectionChangeCommitted(this, e);
            }
        }

        /// <summary>
        /// Closes the drop-down unless the combo is a SimpleCombo, whose list is always shown.
        /// </summary>
        private void ConfirmClose()
        {
            if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
            {
                DroppedDown = false;
            }
        }

        private void _OnSelectedValueChanged(object sender, EventArgs e)
        {
            OnSelectedValueChanged(e);
        }

        protected virtual void OnSelectedValueChanged(EventArgs e)
        {
            if (SelectedValueChanged != null)
            {
                SelectedValueChanged(this, e);
            }
        }

        /// <summary>
        /// Runs for every editor text change. It raises the control's TextChanged through the base,
        /// then Change. In DropdownList style the hidden editor is painted by OnPaintContent, so
        /// its bounds are invalidated to redraw the new text.
        /// </summary>
        private void _OnTextChanged(object sender, EventArgs e)
        {
            base.OnTextChanged(e);
            OnChange(e);
            if (ComboStyle == ComboStyleEnum.DropdownList)
            {
                Invalidate(_editorCtrl.Bounds);
            }
        }

        private void _OnTopIndexChange(object sender, SplitEventArgs e)
        {
            OnTopIndexChange(e);
        }

        protected virtual void OnTopIndexChange(SplitEventArgs e)
        {
            if (TopIndexChange != null)
            {
                TopIndexChange(this, e);
            }
        }

        private void _OnUnboundColumnFetch(object sender, UnboundColumnFetchEventArgs e)
        {
            OnUnboundColumnFetch(e);
        }

        protected virtual void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
        {
            if (UnboundColumnFetch != null)
            {
                UnboundColumnFetch(this, e);
            }
        }

        private void _OnValueMemberChanged(object sender, EventArgs e)
        {
            OnValueMemberChanged(e);
        }

        /// <summary>
        /// The list signals a reset, so the editor text is refreshed from the current selection,
        /// subject to _bFillText.
        /// </summary>
        private void _OnReset(object sender, EventArgs e)
        {
            FillTextBox();
        }

        /// <summary>
        /// Unlike most OnX methods here, these two are not virtual.
        /// </summary>
        protected void OnNotInList(NotInListEventArgs e)
        {
            if (NotInList != null)
            {
                NotInList(this, e);
            }
        }

        protected void OnMismatch(MismatchEventArgs e)
        {
            if (Mismatch != null)
            {
                Mismatch(this, e);
            }
        }

        protected virtual void OnValueMemberChanged(EventArgs e)
        {
            if (ValueMemberChanged != null)
            {
                ValueMemberChanged(this, e);
            }
        }

        /// <summary>
        /// Handles navigation and commit keys after the base handler. Read-only combos ignore them
        /// all. Enter commits an open list, or matches the typed text to a row. PageUp and PageDown
        /// page an open list. F4 and Alt+Up/Down toggle the drop-down. Plain Up and Down move the
        /// list row even while it is closed.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (ReadOnly)
            {
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // With the list open, Enter commits the row already highlighted and closes it,
                    // without searching the editor text.
                    if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
                    {
                        OnSelectionChangeCommitted(EventArgs.Empty);
                        DroppedDown = false;
                        return;
                    }
                    // Enter on an empty editor leaves the selection unchanged.
                    if (_editorCtrl.Text == "")
                    {
                        return;
                    }
                    int index = FindExactItem(_editorCtrl.Text);
                    if (index == -1)
                    {
                        // No exact display match: NotInList gives handlers a chance to add the
                        // entry; setting Retry repeats the exact search, and if it still fails the
                        // selection stays as it was.
                        NotInListEventArgs notInListArgs = new NotInListEventArgs(_editorCtrl.Text, false);
                        OnNotInList(notInListArgs);
                        if (notInListArgs.Retry)
                        {
                            index = FindExactItem(_editorCtrl.Text);
                        }
                    }
                    if (index >= 0)
                    {
                        SelectedIndex = index;
                    }
                    break;
                // Page keys only matter while the list is open; a closed combo lets them fall
                // through unhandled.
                case Keys.Prior:
                case Keys.Next:
                    if (DroppedDown)
                    {
                        _dropDownList.ReflectKeyDown(e);
                        e.Handled = true;
                    }
                    break;
                // Plain F4 toggles the drop-down; Alt+F4 and Ctrl+F4 are left for the window and
                // the form.
                case Keys.F4:
                    if (!e.Alt && !e.Control)
                    {
                        Capture = true;
                        DroppedDown = !DroppedDown;
                        Cursor = Cursor;
                    }
                    break;
                // Alt+Up or Alt+Down toggles the drop-down like F4.
                case Keys.Up:
                case Keys.Down:
                    if (e.Alt)
                    {
                        Capture = true;
                        DroppedDown = !DroppedDown;
                        return;
                    }
                    // Without Alt the arrow is passed to the list, so Up and Down change the
                    // selected row whether or not the list is open, and the key is marked handled.
                    _dropDownList.ReflectKeyDown(e);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Runs after the base key-press handling; read-only combos, Escape and Enter are ignored
        /// here. AutoDropDown opens the list on the first other key. In DropdownList style the key
        /// goes to the list, whose MatchEntry setting drives incremental search, since there is no
        /// visible editor to type into.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (ReadOnly)
            {
                return;
            }
            if (e.KeyChar == (char)27)
            {
                return;
            }
            if (e.KeyChar == '\r')
            {
                return;
            }
            if (AutoDropDown && !DroppedDown)
            {
                DroppedDown = true;
                Capture = true;
                Cursor = null;
            }
            if (ComboStyle == ComboStyleEnum.DropdownList)
            {
                _dropDownList.ReflectKeyPress(e);
            }
        }

        /// <summary>
        /// Both searches look in the DisplayMember column of the list: FindItem for a partial match
        /// (MatchCompareEnum.PartiallyEqual), FindExactItem for equality; each returns -1 when
        /// nothing matches.
        /// </summary>
        private int FindItem(string target)
        {
            return _dropDownList.Search(target, MatchColEnum.DisplayMember, MatchCompareEnum.PartiallyEqual, false, true);
        }

        private int FindExactItem(string target)
        {
            return _dropDownList.Search(target, MatchColEnum.DisplayMember, MatchCompareEnum.Equal, false, true);
        }

        /// <summary>
        /// Builds the text a Backspace would leave without changing the editor: a selection is
        /// removed; otherwise the character before the caret. Example: "apple" with the caret at 3
        /// gives "aple"; with characters 1 to 2 selected it gives "ale"; the caret at 0 with no
        /// selection leaves "apple".
        /// </summary>
        private string GetBackSpaceString()
        {
            string text = _editorCtrl.Text;
            string result = text;
            int start = _editorCtrl.SelectionStart;
            int length = _editorCtrl.SelectionLength;
            if (length > 0)
            {
                result = text.Remove(start, length);
            }
            else if (start > 0)
            {
                result = text.Remove(start - 1, 1);
            }
            return result;
        }

        /// <summary>
        /// Builds the text a Delete key would leave, keyed on the key plus modifiers, without
        /// changing the editor. An empty editor gives an empty string, and key combinations not
        /// listed below return the text unchanged.
        /// </summary>
        private string GetDeleteString(Keys keyData)
        {
            string text = _editorCtrl.Text;
            string result = text;
            int start = _editorCtrl.SelectionStart;
            int length = _editorCtrl.SelectionLength;
            if (text == string.Empty)
            {
                return string.Empty;
            }
            switch (keyData)
            {
                // Plain Delete removes the selection, or the one character after the caret; at the
                // end of the text nothing changes. Example: "apple" with the caret at 1 gives
                // "aple".
                case Keys.Delete:
                    if (start < text.Length)
                    {
                        result = text.Remove(start, length > 0 ? length : 1);
                    }
                    break;
                // Ctrl+Delete removes the selection, or everything from the caret to the end.
                // Example: "apple" with the caret at 2 gives "ap".
                case Keys.Delete | Keys.Control:
                    if (length > 0)
                    {
                        result = text.Remove(start, length);
                    }
                    else
                    {
                        result = text.Substring(0, start);
                    }
                    break;
                // Shift+Delete yields the same text as Backspace.
                case Keys.Delete | Keys.Shift:
                    result = GetBackSpaceString();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds the text a clipboard operation would leave. Cut and Clear (clear = true) remove
        /// the selection and change nothing without one. Paste replaces the selection with clipText
        /// at the selection start. Example: "apple" with "pp" selected and "xx" pasted gives
        /// "axxle".
        /// </summary>
        private string GetNextString(string clipText, bool clear)
        {
            string text = _editorCtrl.Text;
            string result = text;
            int start = _editorCtrl.SelectionStart;
            int length = _editorCtrl.SelectionLength;
            if (clear)
            {
                if (length > 0)
                {
                    result = text.Remove(start, length);
                }
            }
            else
            {
                if (length > 0)
                {
                    result = text.Remove(start, length);
                }
                result = result.Insert(start, clipText);
            }
            return result;
        }

        /// <summary>
        /// Builds the text a typed character would leave: Backspace uses GetBackSpaceString, any
        /// other character replaces the selection. Example: "apple" with start 1 and length 3
        /// selected, typing 'x', gives "axe".
        /// </summary>
        private string GetNextString(char charCode)
        {
            if (charCode == '\b')
            {
                return GetBackSpaceString();
            }
            string text = _editorCtrl.Text;
            string result = text;
            int start = _editorCtrl.SelectionStart;
            int length = _editorCtrl.SelectionLength;
            if (length > 0)
            {
                result = text.Remove(start, length);
            }
            result = result.Insert(start, charCode.ToString());
            return result;
        }

        /// <summary>
        /// Looks at editor messages before they are processed and returns true for the ones this
        /// combo consumes. Character, key and clipboard messages are turned into the resulting text
        /// and decided by TryNewText. Mouse messages drive the context menu, the drag cursor, drag
        /// start and caret placement.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool PrefilterMsg(ref Message m)
        {
            // Anything the container already consumed is not looked at again here.
            if (base.PrefilterMsg(ref m))
            {
                return true;
            }
            Point pt;
            switch (m.Msg)
            {
                case WM_CHAR:
                case WM_SYSCHAR:
                case WM_IME_CHAR:
                    // For character messages WParam holds the character code, so typed, system and
                    // IME characters all go through PreProcessChar.
                    char charCode = (char)(int)m.WParam;
                    return PreProcessChar(charCode);
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:
                    // The virtual key in WParam is combined with the current modifier state so
                    // GetDeleteString can tell Delete, Ctrl+Delete and Shift+Delete apart.
                    Keys keyData = (Keys)((int)m.WParam | (int)ModifierKeys);
                    return PreProcessKey(keyData);
                // Paste is checked only when the clipboard holds text; otherwise the message is
                // not consumed here.
                case WM_PASTE:
                    IDataObject data = Clipboard.GetDataObject();
                    if (data != null && data.GetDataPresent(DataFormats.Text))
                    {
                        string clipText = (string)data.GetData(DataFormats.Text);
                        return PreProcessClipboardOps(clipText, false);
                    }
                    break;
                // Clear and Cut both remove the selection, so each goes through the same path with
                // an empty string and clear set.
                case WM_CLEAR:
                    return PreProcessClipboardOps(string.Empty, true);
                case WM_CUT:
                    return PreProcessClipboardOps(string.Empty, true);
                // With a context menu assigned, right and middle button messages go to this
                // control's WndProc so the menu can appear. They are reported consumed at run
                // time, but in design mode false is returned so the designer still sees them.
                case WM_RBUTTONDOWN:
                case WM_RBUTTONUP:
                case WM_MBUTTONDOWN:
                case WM_MBUTTONUP:
                    if (ContextMenu != null)
                    {
                        WndProc(ref m);
                        if (this.DesignMode)
                        {
                            return false;
                        }
                        return true;
                    }
                    break;
                // The arrow cursor is set by the WM_MOUSEMOVE branch only over draggable selected
                // text, so a press there starts a possible drag, and the press is consumed so the
                // editor keeps its selection.
                case WM_LBUTTONDOWN:
                    if (_editorCtrl.Visible && _editorCtrl.Cursor == Cursors.Arrow)
                    {
                        _draging = true;
                        return true;
                    }
                    break;
                // Releasing without dragging over selected text places the caret under the mouse
                // and clears the selection, as a normal click would; the drag flag is cleared in
                // every case.
                case WM_LBUTTONUP:
                    if (_editorCtrl.Cursor == Cursors.Arrow)
                    {
                        // For mouse messages the low and high words of LParam hold the client x
                        // and y of the pointer.
                        pt = new Point(C1.Util.Win.Win32.LOWORD(m.LParam), C1.Util.Win.Win32.HIWORD(m.LParam));
                        try
                        {
                            int pos = CharFromPos(pt);
                            if (pos >= 0)
                            {
                                _editorCtrl.SelectionStart = pos;
                            }
                        }
                        catch
                        {
                        }
                        _editorCtrl.SelectionLength = 0;
                    }
                    _draging = false;
                    break;
                // When wheel handling is on, the raw message is consumed here and the wheel is
                // handled by OnMouseWheel instead.
                case WM_MOUSEWHEEL:
                    if (allowMouseWheel)
                    {
                        return true;
                    }
                    break;
                // With no button down, the editor cursor shows whether the point is over draggable
                // selected text. With a button down after a press on that text, the selection is
                // dragged out as copy or move.
                case WM_MOUSEMOVE:
                    if (_editorCtrl.Visible)
                    {
                        pt = new Point(C1.Util.Win.Win32.LOWORD(m.LParam), C1.Util.Win.Win32.HIWORD(m.LParam));
                        if (MouseButtons == MouseButtons.None)
                        {
                            if (_canDrag(pt))
                            {
                                _editorCtrl.Cursor = Cursors.Arrow;
                            }
                            else
                            {
                                _editorCtrl.Cursor = Cursors.IBeam;
                            }
                        }
                        else if (_draging && _editorCtrl.SelectionLength > 0)
                        {
                            _editorCtrl.DoDragDrop(_editorCtrl.SelectedText, DragDropEffects.Copy | DragDropEffects.Move);
                        }
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Decides what to do with a typed character. Read-only combos and control characters other
        /// than Backspace are left to normal processing. The character is applied to a copy of the
        /// text and given to TryNewText when it changes anything. With AutoCompletion and
        /// LimitToList, a Backspace whose result matches no item exactly is consumed.
        /// </summary>
        private bool PreProcessChar(char charCode)
        {
            if (ReadOnly)
            {
                return false;
            }
            if (charCode < ' ' && charCode != '\b')
            {
                return false;
            }
            bool isBackSpace = charCode == '\b';
            // Example: the editor shows "Mango" with the completed "go" selected; Backspace would
            // leave "Man", which is no exact item, so the key is consumed and the text stays
            // "Mango".
            if (isBackSpace && AutoCompletion && LimitToList && _editorCtrl.Text.Length >= 1)
            {
                string backSpaced = GetBackSpaceString();
                int index = FindExactItem(backSpaced);
                if (index == -1)
                {
                    // With SuperBack, the blocked Backspace widens the selection instead: start 3
                    // and length 2 become start 2 and length 3, highlighting "ngo".
                    if (SuperBack && _editorCtrl.SelectionStart > 0)
                    {
                        _editorCtrl.SelectionStart -= 1;
                        _editorCtrl.SelectionLength += 1;
                    }
                    return true;
                }
            }
            string next = GetNextString(charCode);
            // A character that leaves the text unchanged, such as Backspace at the start with no
            // selection, is not consumed.
            if (next != _editorCtrl.Text)
            {
                return TryNewText(next, isBackSpace);
            }
            return false;
        }

        /// <summary>
        /// Only Delete, with or without modifiers, is handled here. The resulting text goes through
        /// TryNewText with erase set. When that consumes the key, OnKeyDown is called directly with
        /// the same key data, since the message is reported handled here.
        /// </summary>
        private bool PreProcessKey(Keys keyData)
        {
            if (ReadOnly)
            {
                return false;
            }
            if ((keyData & Keys.KeyCode) == Keys.Delete)
            {
                string next = GetDeleteString(keyData);
                if (next != _editorCtrl.Text)
                {
                    bool handled = TryNewText(next, true);
                    if (handled)
                    {
                        OnKeyDown(new KeyEventArgs(keyData));
                    }
                    return handled;
                }
            }
            return false;
        }

        /// <summary>
        /// Clipboard edits are checked like typed text but with erase false, so a paste that starts
        /// an item can auto-complete.
        /// </summary>
        private bool PreProcessClipboardOps(string txtClip, bool clear)
        {
            if (ReadOnly)
            {
                return false;
            }
            string next = GetNextString(txtClip, clear);
            if (next != _editorCtrl.Text)
            {
                return TryNewText(next, false);
            }
            return false;
        }

        /// <summary>
        /// Decides whether new editor text is accepted, completed or refused, and updates the
        /// selected row. A false result lets the original edit go ahead. True means it was refused
        /// or already applied here, for example by auto-completion.
        /// </summary>
        private bool TryNewText(string text, bool erase)
        {
            // Null text clears the selection and lets the edit proceed.
            if (text == null)
            {
                SelectedIndex = -1;
                return false;
            }
            // In Normal data mode with no data source there are no items to match, so every edit
            // is allowed.
            if (DataMode == DataModeEnum.Normal && DataSource == null)
            {
                return false;
            }
            bool limitToList = LimitToList;
            bool autoCompletion = AutoCompletion;
            bool exactMatch = false;
            // An exact match is tried first, then a partial one. An empty string also ends with
            // exactMatch set, but with index -1 it still goes through the no-match branch below.
            int index = FindExactItem(text);
            if (index == -1 && text.Length > 0)
            {
                index = FindItem(text);
            }
            else
            {
                exactMatch = true;
            }
            // No match. Under LimitToList the edit is normally refused after Mismatch. Otherwise
            // the selection is cleared without rewriting the text, so the typed text stays.
            if (index == -1)
            {
                if (limitToList)
                {
                    MismatchEventArgs mismatchArgs = new MismatchEventArgs(text, false);
                    OnMismatch(mismatchArgs);
                    // A handler that sets Reposition moves the selection to the first row, or to
                    // -1 for an empty list; if that row is already selected, the editor is
                    // refreshed with its display text instead.
                    if (mismatchArgs.Reposition)
                    {
                        int firstIndex = ListCount > 0 ? 0 : -1;
                        if (SelectedIndex != firstIndex)
                        {
                            SelectedIndex = firstIndex;
                        }
                        else
                        {
                            _editorCtrl.Text = _GetDisplayText();
                        }
                    }
                    else if (erase && text.Length == 0)
                    {
                        // Erasing to empty text is allowed even under LimitToList: the selection
                        // is cleared and the editor emptied, and false lets the key go ahead.
                        SelectedIndex = -1;
                        _editorCtrl.Text = _GetDisplayText();
                        return false;
                    }
                    // Refused: the editor keeps its old text.
                    return true;
                }
                _bFillText = false;
                SelectedIndex = -1;
                _bFillText = true;
            }
            else
            {
                // A partial match under LimitToList without AutoCompletion still counts as a
                // mismatch; only exact entries are accepted when typing is not completed.
                if (!exactMatch && limitToList && !autoCompletion)
                {
                    OnMismatch(new MismatchEventArgs(text, false));
                    return true;
                }
                if (autoCompletion)
                {
                    // Erasing with AutoCompletion: an exact match to a different row selects it
                    // without refilling the text and lets the erase go ahead. Under LimitToList
                    // anything else is refused with Mismatch, and without it the erase is allowed.
                    if (erase)
                    {
                        if (SelectedIndex != index && exactMatch)
                        {
                            _bFillText = false;
                            SelectedIndex = index;
                            _bFillText = true;
                            return false;
                        }
                        if (limitToList)
                        {
                            OnMismatch(new MismatchEventArgs(text, false));
                            return true;
                        }
                    }
                    else
                    {
                        // Typing with AutoCompletion: the matched row is selected, which fills in
                        // its display text through RowChange, or the text is refilled when that
                        // row is already selected. The added tail is then selected. Example:
                        // typing "Ma" against "Mango" shows "Mango" with "ngo" selected.
                        if (SelectedIndex != index)
                        {
                            SelectedIndex = index;
                        }
                        else
                        {
                            _editorCtrl.Text = _GetDisplayText();
                        }
                        // When the item text is not longer than what was typed, as on an exact
                        // match, the caret goes to the end with nothing selected.
                        if (_editorCtrl.Text.Length > text.Length)
                        {
                            _editorCtrl.Select(text.Length, _editorCtrl.Text.Length - text.Length);
                        }
                        else
                        {
                            _editorCtrl.Select(_editorCtrl.Text.Length, 0);
                        }
                        // True here because the editor already holds the completed text; applying
                        // the keystroke again would change it.
                        return true;
                    }
                }
                else
                {
                    // Without AutoCompletion the matched row is selected quietly and the edit
                    // itself supplies the text.
                    _bFillText = false;
                    SelectedIndex = index;
                    _bFillText = true;
                }
            }
            return false;
        }

        /// <summary>
        /// OwnerDraw is on for every display column in every split whenever DrawMode is not Normal,
        /// and off otherwise; EndInit calls this again so columns created during initialization
        /// pick it up.
        /// </summary>
        private void SetColDrawMode()
        {
            if (_dropDownList != null)
            {
                foreach (Split split in _dropDownList.Splits)
                {
                    foreach (C1DisplayColumn column in split.DisplayColumns)
                    {
                        column.OwnerDraw = _drawMode != System.Windows.Forms.DrawMode.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// Hides Control.Select: after selecting the combo, editable styles also select the editor
        /// so the caret lands in the text.
        /// </summary>
        public new void Select()
        {
            base.Select();
            if (ComboStyle != ComboStyleEnum.DropdownList && _editorCtrl != null)
            {
                _editorCtrl.Select();
            }
        }

        [C1Description("Controls the font and color of cells within a list, column, or split according to value.")]
        public void AddSellaRex(SellaRexFlag conditional, Style style)
        {
            _dropDownList.AddSellaRex(conditional, style);
        }

        [C1Description("Add a new item to the end in the AddItem mode.")]
        public void AddItem(string newItem)
        {
            _dropDownList.AddItem(newItem);
        }

        [C1Description("Sets the column titles in the AddItem mode.")]
        public void AddItemTitles(string titles)
        {
            _dropDownList.AddItemTitles(titles);
        }

        /// <summary>
        /// Older names forward to SuspendBinding, AddItem and ResumeBinding.
        /// </summary>
        [Obsolete("Please use SuspendBinding(), this method will be removed in next release.")]
        [Browsable(false)]
        public void AddItemBegin()
        {
            _dropDownList.SuspendBinding();
        }

        [Obsolete("Please use AddItem(), this method will be removed in next release.")]
        [Browsable(false)]
        public void AddItemF(string newItem)
        {
            AddItem(newItem);
        }

        [Browsable(false)]
        [Obsolete("Please use ResumeBinding(), this method will be removed in next release.")]
        public void AddItemEnd()
        {
            _dropDownList.ResumeBinding();
        }

        [C1Description("Temporary suspension of data binding notifications from the datasource.")]
        public void SuspendBinding()
        {
            _dropDownList.SuspendBinding();
        }

        [C1Description("Resumes data binding notification from the datasource.")]
        public void ResumeBinding()
        {
            _dropDownList.ResumeBinding();
        }

        [C1Description("Controls the font and color of cells within a list, column, or split according to their contents.")]
        public void AddRegexSellaRex(SellaRexFlag conditional, Style style, string regex)
        {
            _dropDownList.AddRegexSellaRex(conditional, style, regex);
        }

        public void ClearRegexSellaRex(SellaRexFlag condition)
        {
            _dropDownList.ClearRegexSellaRex(condition);
        }

        public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
        {
            _dropDownList.ClearRegexSellaRex(condition, regex);
        }

        [C1Description("Returns an image of the drop down list control.")]
        public void CaptureImage()
        {
            _dropDownList.CaptureImage();
        }

        [C1Description("Returns the cell position for a set of coordinates.")]
        public bool CellContaining(int x, int y, out int rowAt, out int colAt)
        {
            return _dropDownList.CellContaining(x, y, out rowAt, out colAt);
        }

        [C1Description("Returns the column index containing the specified coordinate.")]
        public int ColContaining(int x)
        {
            return _dropDownList.ColContaining(x);
        }

        [C1Description("Removes a cell condition established with a previous call to the AddSellaRex method.")]
        public void ClearSellaRex(SellaRexFlag conditional)
        {
            _dropDownList.ClearSellaRex(conditional);
        }

        [C1Description("Restores the default list layout.")]
        public void ClearFields()
        {
            _dropDownList.ClearFields();
        }

        [C1Description("Clear all of the items in the AddItem mode.")]
        public void ClearItems()
        {
            _dropDownList.ClearItems();
        }

        [C1Description("Deselects all selected columns in the current split.")]
        public void ClearSelCols()
        {
            _dropDownList.ClearSelCols();
        }

        /// <summary>
        /// Clears both the single selected row and the list's multi-selection set.
        /// </summary>
        [C1Description("Clears all selected rows.")]
        public void ClearSelected()
        {
            _dropDownList.SelectedIndex = -1;
            _dropDownList.SelectedIndices.Clear();
        }

        [C1Description("Closes the dropdown list of the combo.")]
        public void CloseCombo()
        {
            DroppedDown = false;
        }

        [C1Description("Finds the first row index such that the cell text starts with string s in the column specified by the DisplayMember property.")]
        public int FindString(string s)
        {
            return _dropDownList.FindString(s);
        }

        [C1Description("Finds the first row index after startIndex such that the cell text starts with string s in the column specified by the DisplayMember property.")]
        public int FindString(string s, int startIndex)
        {
            return _dropDownList.FindString(s, startIndex);
        }

        [C1Description("Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
        public int FindString(string s, int startIndex, int col)
        {
            return _dropDownList.FindString(s, startIndex, col);
        }

        [C1Description("Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
        public int FindString(string s, int startIndex, string field)
        {
            return _dropDownList.FindString(s, startIndex, field);
        }

        [C1Description("Finds the first row index such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
        public int FindStringExact(string s)
        {
            return _dropDownList.FindStringExact(s);
        }

        [C1Description("Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
        public int FindStringExact(string s, int startIndex, int col)
        {
            return _dropDownList.FindStringExact(s, startIndex, col);
        }

        [C1Description("Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
        public int FindStringExact(string s, int startIndex, string field)
        {
            return _dropDownList.FindStringExact(s, startIndex, field);
        }

        [C1Description("Finds the first row index after startIndex such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
        public int FindStringExact(string s, int startIndex)
        {
            return _dropDownList.FindStringExact(s, startIndex);
        }

        [C1Description("Get the cell text for C1Combo.")]
        public string GetItemText(int rowIndex, int colIndex)
        {
            return _dropDownList.GetItemText(rowIndex, colIndex);
        }

        [C1Description("Gets the cell text for any cell.")]
        public string GetItemText(int rowIndex, string colName)
        {
            return _dropDownList.GetItemText(rowIndex, colName);
        }

        [C1Description("Holds the current column/field layout.")]
        public void HoldFields()
        {
            _dropDownList.HoldFields();
        }

        [Obsolete("Will be removed in next release.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HideDefaultContextMenu()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Will be removed in next release.")]
        public void ShowDefaultContextMenu()
        {
        }

        [C1Description("Inserts a horizontal split at the specified index.")]
        public void InsertHorizontalSplit(int idx)
        {
            _dropDownList.InsertHorizontalSplit(idx);
        }

        [C1Description("Inserts a new item at the index position in the AddItem mode.")]
        public void InsertItem(string newItem, int index)
        {
            _dropDownList.InsertItem(newItem, index);
        }

        [C1Description("Inserts a vertical split at the specified index.")]
        public void InsertVerticalSplit(int idx)
        {
            _dropDownList.InsertVerticalSplit(idx);
        }

        /// <summary>
        /// A disabled combo does not open; otherwise the mouse is captured before the list drops
        /// down.
        /// </summary>
        [C1Description("Drops down the list of the combo.")]
        public void OpenCombo()
        {
            if (!Enabled)
            {
                return;
            }
            Capture = true;
            DroppedDown = true;
        }

        [C1Description("Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.")]
        public PointAtEnum PointAt(int x, int y)
        {
            return _dropDownList.PointAt(x, y);
        }

        /// <summary>
        /// Rebinding may change the row count, so the drop-down is resized through DropDownHeight
        /// afterwards.
        /// </summary>
        [C1Description("Re-establishes the connection with the bound data source.")]
        public void Rebind()
        {
            _dropDownList.Rebind();
            DropDownControl.Height = DropDownHeight;
        }

        [C1Description("Re-establishes the connection with the bound data source.")]
        public void Rebind(bool holdFields)
        {
            _dropDownList.Rebind(holdFields);
            DropDownControl.Height = DropDownHeight;
        }

        [C1Description("Removes a horizontal split at the specified index.")]
        public void RemoveHorizontalSplit(int idx)
        {
            _dropDownList.RemoveHorizontalSplit(idx);
        }

        /// <summary>
        /// Works only in AddItem data mode; other modes return without changes. When the removed
        /// row was the selected one, FillTextBox refreshes the editor from whatever is selected
        /// now.
        /// </summary>
        [C1Description("Removes the item at the given position in the AddItem mode.")]
        public void RemoveItem(int index)
        {
            if (_dropDownList.DataMode != DataModeEnum.AddItem)
            {
                return;
            }
            int selected = SelectedIndex;
            _dropDownList.RemoveItem(index);
            if (selected >= 0 && selected == index)
            {
                FillTextBox();
            }
        }

        [C1Description("Removes a vertical split at the specified index.")]
        public void RemoveVerticalSplit(int idx)
        {
            _dropDownList.RemoveVerticalSplit(idx);
        }

        [C1Description("Returns the zero-based index of the display row containing the specified coordinate.")]
        public int RowContaining(int y)
        {
            return _dropDownList.RowContaining(y);
        }

        [C1Description("Returns the Y coordinate of the top of a visible row.")]
        public int RowTop(int y)
        {
            return _dropDownList.RowTop(y);
        }

        [C1Description("Scrolls the list data area by the specified number of rows and columns.")]
        public void ScrollCtl(int cols, int rows)
        {
            _dropDownList.ScrollCtl(cols, rows);
        }

        /// <summary>
        /// Focuses the editor first, so the selection is applied to the control that will show it.
        /// </summary>
        [C1Description("Selects specified text in a combo box's text box.")]
        public void Select(int start, int length)
        {
            _editorCtrl.Focus();
            _editorCtrl.Select(start, length);
        }

        /// <summary>
        /// Turning it on also asks the list to select its row for the data source's current
        /// position right away.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("Determines whether the combo sets its index to the current position of the datasource when it is firstly filled with data.")]
        public bool AutoSelect
        {
            get { return _dropDownList._autoSelect; }
            set
            {
                _dropDownList._autoSelect = value;
                if (value)
                {
                    _dropDownList.AutoSelect();
                }
            }
        }

        [C1Description("Selects all of the text in a combo box's text box.")]
        public void SelectAll()
        {
            _editorCtrl.Focus();
            _editorCtrl.SelectAll();
        }

        [C1Description("Updates the cell data for the AddItem mode.")]
        public void SetAddItemData(int row, int col, string data)
        {
            _dropDownList.SetAddItemData(row, col, data);
        }

        [C1Description("Sorts a specific column for the control.")]
        public void Sort(int col, SortDirEnum dir)
        {
            _dropDownList.Sort(col, dir);
        }

        [C1Description("Sorts a specific column for the control.")]
        public void Sort(string colName, SortDirEnum dir)
        {
            _dropDownList.Sort(colName, dir);
        }

        [C1Description("Returns the Index value of the split containing the specified coordinate pair.")]
        public int SplitContaining(int x, int y)
        {
            return _dropDownList.SplitContaining(x, y);
        }

        /// <summary>
        /// An explicit DropDownWidth of 0 or more uses the base width; otherwise the list's view
        /// width is used. Both are capped at the largest window width the system allows, and 0 is
        /// returned when the list is missing.
        /// </summary>
        internal override int GetDropDownWidth()
        {
            if (DropDownWidth >= 0)
            {
                return Math.Min(base.GetDropDownWidth(), SystemInformation.MaxWindowTrackSize.Width);
            }
            if (_dropDownList != null)
            {
                return Math.Min(_dropDownList.GetViewWidth(), SystemInformation.MaxWindowTrackSize.Width);
            }
            return 0;
        }

        /// <summary>
        /// Gives the list its combo defaults before it becomes the drop-down: hidden, not a tab
        /// stop, single selection, ';' as AddItem separator, no column selection and no scroll
        /// tips.
        /// </summary>
        private void _InitDropDownProps()
        {
            _dropDownList.Visible = false;
            _dropDownList.TabStop = false;
            _dropDownList.AllowColSelect = false;
            _dropDownList.Text = "_dropDownList";
            _dropDownList.SpringMode = false;
            _dropDownList.SelectionMode = SelectionModeEnum.One;
            _dropDownList.CausesValidation = false;
            _dropDownList._autoSelect = false;
            _dropDownList.AddItemSeparator = ';';
            _dropDownList.AllowRowSizing = RowSizingEnum.AllRows;
            _dropDownList.BackColor = SystemColors.Window;
            _dropDownList.Caption = "";
            // Caption and item heights use the same font-based formulas as the Reset and
            // ShouldSerialize methods, so untouched values are seen as defaults and not
            // serialized.
            _dropDownList.CaptionHeight = _dropDownList.CaptionStyle.Font.Height + 4;
            _dropDownList.DeadAreaBackColor = Color.Empty;
            _dropDownList.MatchCompare = MatchCompareEnum.PartiallyEqual;
            _dropDownList.MatchEntry = MatchEntryEnum.Standard;
            _dropDownList.ItemHeight = _dropDownList.Style.Font.Height + 2;
            _dropDownList.ScrollTips = false;
            _dropDownList.Size = new Size(120, 160);
        }

        /// <summary>
        /// Each handler here has a matching removal in _BreakDropDownEvents; removing with a new
        /// delegate works because delegates to the same method on the same object compare equal.
        /// Any handler added here must also be removed there.
        /// </summary>
        private void _ConnectDropDownEvents()
        {
            _dropDownList.Click += new EventHandler(_OnClick);
            _dropDownList.DoubleClick += new EventHandler(_OnDoubleClick);
            _dropDownList.ColFootClick += new ColEventHandler(_OnColFootClick);
            _dropDownList.ColHeadClick += new ColEventHandler(_OnColHeadClick);
            _dropDownList.ColMove += new ColMoveEventHandler(_OnColMove);
            _dropDownList.ColResize += new ColResizeEventHandler(_OnColResize);
            _dropDownList.AfterSort += new FilterEventHandler(_OnAfterSort);
            _dropDownList.DataSourceChanged += new EventHandler(_OnDataSourceChanged);
            _dropDownList.DisplayMemberChanged += new EventHandler(_OnDisplayMemberChanged);
            _dropDownList.Error += new ErrorEventHandler(_OnError);
            _dropDownList.FetchSellaRex += new FetchSellaRexEventHandler(_OnFetchSellaRex);
            _dropDownList.FetchCellTips += new FetchCellTipsEventHandler(_OnFetchCellTips);
            _dropDownList.FetchRowStyle += new FetchRowStyleEventHandler(_OnFetchRowStyle);
            _dropDownList.FetchScrollTips += new FetchScrollTipsEventHandler(_OnFetchScrollTips);
            _dropDownList.FormatText += new FormatTextEventHandler(_OnFormatText);
            _dropDownList.ItemChanged += new EventHandler(_ItemChanged);
            _dropDownList.LeftColChange += new SplitEventHandler(_OnLeftColChange);
            _dropDownList.RowChange += new EventHandler(_OnRowChange);
            _dropDownList.RowResize += new CancelEventHandler(_OnRowResize);
            _dropDownList.OnScroll += new CancelEventHandler(_OnScroll);
            _dropDownList.OwnerDrawCell += new OwnerDrawCellEventHandler(_OnOwnerDrawCell);
            _dropDownList.SelChange += new CancelEventHandler(_OnSelChange);
            _dropDownList.SelectedValueChanged += new EventHandler(_OnSelectedValueChanged);
            _dropDownList.TopIndexChange += new SplitEventHandler(_OnTopIndexChange);
            _dropDownList.UnboundColumnFetch += new UnboundColumnFetchEventHandler(_OnUnboundColumnFetch);
            _dropDownList.ValueMemberChanged += new EventHandler(_OnValueMemberChanged);
            _dropDownList._reset += new EventHandler(_OnReset);
        }

        /// <summary>
        /// Called from Dispose; mirrors _ConnectDropDownEvents one for one.
        /// </summary>
        private void _BreakDropDownEvents()
        {
            _dropDownList.Click -= new EventHandler(_OnClick);
            _dropDownList.DoubleClick -= new EventHandler(_OnDoubleClick);
            _dropDownList.ColFootClick -= new ColEventHandler(_OnColFootClick);
            _dropDownList.ColHeadClick -= new ColEventHandler(_OnColHeadClick);
            _dropDownList.ColMove -= new ColMoveEventHandler(_OnColMove);
            _dropDownList.ColResize -= new ColResizeEventHandler(_OnColResize);
            _dropDownList.AfterSort -= new FilterEventHandler(_OnAfterSort);
            _dropDownList.DataSourceChanged -= new EventHandler(_OnDataSourceChanged);
            _dropDownList.DisplayMemberChanged -= new EventHandler(_OnDisplayMemberChanged);
            _dropDownList.Error -= new ErrorEventHandler(_OnError);
            _dropDownList.FetchSellaRex -= new FetchSellaRexEventHandler(_OnFetchSellaRex);
            _dropDownList.FetchCellTips -= new FetchCellTipsEventHandler(_OnFetchCellTips);
            _dropDownList.FetchRowStyle -= new FetchRowStyleEventHandler(_OnFetchRowStyle);
            _dropDownList.FetchScrollTips -= new FetchScrollTipsEventHandler(_OnFetchScrollTips);
            _dropDownList.FormatText -= new FormatTextEventHandler(_OnFormatText);
            _dropDownList.ItemChanged -= new EventHandler(_ItemChanged);
            _dropDownList.LeftColChange -= new SplitEventHandler(_OnLeftColChange);
            _dropDownList.RowChange -= new EventHandler(_OnRowChange);
            _dropDownList.RowResize -= new CancelEventHandler(_OnRowResize);
            _dropDownList.OnScroll -= new CancelEventHandler(_OnScroll);
            _dropDownList.OwnerDrawCell -= new OwnerDrawCellEventHandler(_OnOwnerDrawCell);
            _dropDownList.SelChange -= new CancelEventHandler(_OnSelChange);
            _dropDownList.SelectedValueChanged -= new EventHandler(_OnSelectedValueChanged);
            _dropDownList.TopIndexChange -= new SplitEventHandler(_OnTopIndexChange);
            _dropDownList.UnboundColumnFetch -= new UnboundColumnFetchEventHandler(_OnUnboundColumnFetch);
            _dropDownList.ValueMemberChanged -= new EventHandler(_OnValueMemberChanged);
            _dropDownList._reset -= new EventHandler(_OnReset);
        }

        private void _ConnectEditorEvents()
        {
            _editorCtrl.TextChanged += new EventHandler(_OnTextChanged);
        }

        private void _BreakEditorEvents()
        {
            _editorCtrl.TextChanged -= new EventHandler(_OnTextChanged);
        }

        /// <summary>
        /// The editor is shown in every style but DropdownList, where OnPaintContent draws the text
        /// instead, and it takes the combo's Name.
        /// </summary>
        internal override void AjustContentStyle(Control control)
        {
            EditorCtrl editor = control as EditorCtrl;
            if (editor == null)
            {
                return;
            }
            editor.Visible = ComboStyle != ComboStyleEnum.DropdownList;
            editor.Name = Name;
        }

        /// <summary>
        /// A SimpleCombo list gets a 3D border; drop-down styles get a single-line border.
        /// </summary>
        internal override void AjustDropDownStyle(Control control)
        {
            DropDownList list = control as DropDownList;
            if (list == null)
            {
                return;
            }
            if (ComboStyle == ComboStyleEnum.SimpleCombo)
            {
                list.BorderStyle = BorderStyle.Fixed3D;
                return;
            }
            list.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Paints the text area of a DropdownList combo, whose editor is hidden; other styles and
        /// empty rectangles are skipped. With owner drawing and a current row, DrawItem gets the
        /// first chance. If no handler sets Handled, the background is filled and the editor text
        /// drawn on one line, centered vertically and aligned by TextAlign.
        /// </summary>
        internal override void OnPaintContent(Graphics graphics, Rectangle rect, bool focused)
        {
            if (ComboStyle == ComboStyleEnum.DropdownList && _editorCtrl != null && !_editorCtrl.Visible && rect.Width > 0 && rect.Height > 0)
            {
                bool handled = false;
                // Focused and enabled, the area uses the active caption colors like a highlighted
                // item. Otherwise it uses the editor colors, and a disabled combo draws gray text
                // unless KeepForeColor is set.
                Color backColor = Enabled ? (focused ? SystemColors.ActiveCaption : EditorBackColor) : EditorBackColor;
                Color foreColor = Enabled ? (focused ? SystemColors.ActiveCaptionText : EditorForeColor) : (KeepForeColor ? EditorForeColor : SystemColors.GrayText);
                AlignHorzEnum horzAlign = AlignHorzEnum.General;
                StringAlignment alignment = StringAlignment.Near;
                switch (TextAlign)
                {
                    case System.Windows.Forms.HorizontalAlignment.Left:
                        alignment = StringAlignment.Near;
                        horzAlign = AlignHorzEnum.Near;
                        break;
                    case System.Windows.Forms.HorizontalAlignment.Center:
                        alignment = StringAlignment.Center;
                        horzAlign = AlignHorzEnum.Center;
                        break;
                    case System.Windows.Forms.HorizontalAlignment.Right:
                        alignment = StringAlignment.Far;
                        horzAlign = AlignHorzEnum.Far;
                        break;
                }
                // DrawItem is only raised when DrawMode is not Normal and a current row exists;
                // Row below 0 always gets the default drawing.
                if (DrawMode != System.Windows.Forms.DrawMode.Normal && Row >= 0)
                {
                    Style sellaRex = new Style();
                    sellaRex.BackColor = backColor;
                    sellaRex.ForeColor = foreColor;
                    sellaRex.Font = _editorCtrl.Font;
                    sellaRex.HorizontalAlignment = horzAlign;
                    // The handler receives a fresh Style carrying the colors, font and alignment
                    // worked out above, plus all DrawCellFlags, so it can draw the closed text
                    // like a list cell.
                    OwnerDrawCellEventArgs drawArgs = new OwnerDrawCellEventArgs(graphics, rect, this.Split, Row, Col, _editorCtrl.Text, sellaRex);
                    drawArgs.DrawCellFlags = C1.Win.C1List.Styles.DrawCellFlags.All;
                    _OnOwnerDrawCell(this, drawArgs);
                    handled = drawArgs.Handled;
                }
                if (!handled)
                {
                    // NoWrap keeps long text on one line, and right-to-left layout adds the
                    // matching direction flag.
                    StringFormatFlags flags = StringFormatFlags.NoWrap;
                    if (RightToLeft == RightToLeft.Yes)
                    {
                        flags |= StringFormatFlags.DirectionRightToLeft;
                    }
                    StringFormat format = new StringFormat(flags);
                    format.Alignment = alignment;
                    format.LineAlignment = StringAlignment.Center;
                    using (Brush backBrush = new SolidBrush(backColor))
                    {
                        graphics.FillRectangle(backBrush, rect);
                    }
                    using (Brush foreBrush = new SolidBrush(foreColor))
                    {
                        graphics.DrawString(_editorCtrl.Text, _editorCtrl.Font, foreBrush, (RectangleF)rect, format);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the editor background for its state and repaints the combo. When the requested
        /// color is SystemColors.Window, a read-only or disabled editor shows Control and an Office
        /// 2007 style uses the renderer's text-box color, hot while hovered or focused. Any other
        /// requested color is always used as is.
        /// </summary>
        internal override void UpdateContentCtrl()
        {
            if (_editorCtrl == null)
            {
                return;
            }
            Color windowColor = SystemColors.Window;
            Color backColor;
            if (_editorBkColor == windowColor && (_editorCtrl.ReadOnly || !Enabled))
            {
                backColor = SystemColors.Control;
            }
            else if (IsOffice2007Style && _editorBkColor == windowColor)
            {
                bool hot = IsHover() || Focused || _editorCtrl.Focused;
                backColor = Renderer.GetTextBoxBackColor(hot ? C1.Win.VisualStyles.TxtState.Hot : C1.Win.VisualStyles.TxtState.Normal);
            }
            else
            {
                backColor = _editorBkColor;
            }
            // The editor background is only assigned when it changes.
            if (_editorCtrl.BackColor != backColor)
            {
                _editorCtrl.BackColor = backColor;
            }
            Invalidate();
        }

        /// <summary>
        /// While the list is handling a click, focus requests are reported as done without calling
        /// the base, so focus stays where it is during the click.
        /// </summary>
        internal override bool _InternalFocus(IntPtr handle)
        {
            if (_dropDownList._clicking)
            {
                return true;
            }
            return base._InternalFocus(handle);
        }

        /// <summary>
        /// Returns the part after the last '.', so "Orders.Customer" gives "Customer" and a name
        /// without dots is returned as it is.
        /// </summary>
        internal string GetDataFieldName(string colname)
        {
            string[] parts = colname.Split(new char[] { '.' });
            if (parts.GetLength(0) > 0)
            {
                return parts[parts.GetLength(0) - 1];
            }
            return colname;
        }

        /// <summary>
        /// Display text for a row: a negative index gives an empty string. With a DisplayMember,
        /// the text comes from that field (last dotted part); otherwise from column 0. Any
        /// exception from the list also yields an empty string.
        /// </summary>
        private string _GetDisplayText(int index)
        {
            if (index < 0)
            {
                return "";
            }
            try
            {
                string fieldName = GetDataFieldName(DisplayMember);
                if (fieldName != null && fieldName.Length > 0)
                {
                    return _dropDownList.GetTranslateDisplayText(index, fieldName);
                }
                return _dropDownList.GetTranslateDisplayText(index, 0);
            }
            catch
            {
                return "";
            }
        }

        private string _GetDisplayText()
        {
            return _GetDisplayText(SelectedIndex);
        }

        /// <summary>
        /// Sends EM_CHARFROMPOS to the editor with the client point; the raw result is returned as
        /// an int.
        /// </summary>
        private int CharFromPos(Point pt)
        {
            return (int)C1.Util.Win32.SendMessage(_editorCtrl.Handle, EM_CHARFROMPOS, IntPtr.Zero, C1.Util.Win32.IntPtrFromPoint(pt));
        }

        /// <summary>
        /// True only when dragging is allowed, text is selected, and the character under the mouse
        /// falls within the selection or just after it. Example: selection start 2, length 3
        /// accepts positions 2 to 5. Failures count as not draggable.
        /// </summary>
        internal bool _canDrag(Point ptMouse)
        {
            int start = _editorCtrl.SelectionStart;
            int length = _editorCtrl.SelectionLength;
            if (_allowDrag && length > 0)
            {
                try
                {
                    int pos = CharFromPos(ptMouse);
                    // Only the low word of the EM_CHARFROMPOS result is kept, which holds the
                    // character index.
                    pos = C1.Util.Win32.LOWORD(pos);
                    if (pos >= start && pos <= start + length)
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// In design mode, reports a change of this component to the change service so the designer
        /// treats it as modified; failures from the service are ignored and nothing happens at run
        /// time.
        /// </summary>
        internal void setControlDirty()
        {
            if (this.DesignMode)
            {
                IComponentChangeService changeService = (IComponentChangeService)this.Site.GetService(typeof(IComponentChangeService));
                if (changeService != null)
                {
                    try
                    {
                        changeService.OnComponentChanging(this, null);
                        changeService.OnComponentChanged(this, null, null, null);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Clears the list's multi-selection on close-up. While the list's cell tip is visible the
        /// close is skipped and the drop-down stays open; otherwise the base closes it.
        /// </summary>
        protected override void PerformCloseUp()
        {
            if (_dropDownList != null)
            {
                _dropDownList.SelectedIndices.Clear();
                if (_dropDownList.m_cellToolTip != null && _dropDownList.m_cellToolTip.Visible)
                {
                    return;
                }
            }
            base.PerformCloseUp();
        }

        /// <summary>
        /// Sets font and colors from the attribute dictionary, falling back to the parent's values,
        /// or the combo's own when there is no parent. Text comes from value: a string as is, null
        /// as empty, anything else through ToString.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void NormeRelInitialize(object value, IDictionary atts)
        {
            Font = (Font)GetAttribute(atts, "Font", Parent != null ? Parent.Font : Font);
            BackColor = (Color)GetAttribute(atts, "BackColor", Parent != null ? Parent.BackColor : BackColor);
            ForeColor = (Color)GetAttribute(atts, "ForeColor", Parent != null ? Parent.ForeColor : ForeColor);
            Text = value is string ? value as string : (value == null ? string.Empty : value.ToString());
        }

        /// <summary>
        /// Returns the dictionary entry when the key is present, even if its value is null; only a
        /// missing key yields defaultValue.
        /// </summary>
        private static object GetAttribute(IDictionary atts, string name, object defaultValue)
        {
            if (!atts.Contains(name))
            {
                return defaultValue;
            }
            return atts[name];
        }

        /// <summary>
        /// Always reports a drop-down edit style.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UITypeEditorEditStyle NormeRelGetStyle()
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Returns the editor text, not the selected value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object NormeRelGetValue()
        {
            return Text;
        }

        /// <summary>
        /// Valid when a row is selected or when LimitToList is off, so free text is accepted only
        /// if the combo does not hold input to the list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool NormeRelValueIsValid()
        {
            return SelectedIndex > -1 || !LimitToList;
        }
    }
}
