using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel.Design.Serialization;
using C1.Util.Localization;
using C1.Win.C1List.Design;
namespace C1.Win.C1List
{
    /// <summary>
    /// Represents a combination of a text box and a list that displays one item at a time.
    /// </summary>
    [ToolboxItem(true)]
    [Designer(typeof(C1ComboDesigner))]
    [LicenseProvider(typeof(LicenseProvider))]
    [DefaultEvent("TextChanged")]
    [ComplexBindingProperties("DataSource", "DataMember")]
    [DefaultProperty("Text")]
    [System.ComponentModel.Design.Serialization.DesignerSerializer(typeof(C1ComboCodeDomSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
    public partial class C1Combo : 
		ComboBoxContainer, System.ComponentModel.ISupportInitialize
    {
        #region Fields

        /// <summary>
        /// Editor for the text portion; its Text is this control's Text.
        /// </summary>
        private EditorCtrl _contentCtrl;
        /// <summary>
        /// The multi-column list used as the drop-down, or shown inline in simple combo style. Most
        /// list properties of this class forward to it.
        /// </summary>
        internal DropDownList _dropDownList;
        /// <summary>
        /// Editor back color chosen by the user. It is kept apart from the editor's BackColor
        /// because disabling overwrites that, and Enabled restores it from here.
        /// </summary>
        private Color _editorBackColor;
        private DragModeEnum _dragMode;
        private DropModeEnum _dropMode;
        private bool _allowDrag;
        private C1.Util.Win.VisualStyleHelper _visualStyleHelper;
        /// <summary>
        /// Set when a left press over a draggable selection is swallowed. A mouse move while it is
        /// set starts the drag.
        /// </summary>
        private bool _isLeftButtonDown;
        private bool _captionVisible = true;
        /// <summary>
        /// Caption height to apply when the caption is shown. While the caption is hidden the
        /// list's own height is 0, and this keeps the real value.
        /// </summary>
        private int _captionHeight = 17;
        private bool _superBack;
        /// <summary>
        /// Caps the number of rows that DropDownHeight sizes the popup for.
        /// </summary>
        private short _maxDropDownItems = 5;
        private bool _autoCompletion;
        private bool _autoDropDown;
        private bool _limitToList;
        /// <summary>
        /// Armed on focus so that the first mouse down reselects the whole text.
        /// </summary>
        private bool _firstChangeSel;
        /// <summary>
        /// True in normal operation. It is lowered around SelectedIndex changes that start from the
        /// editor text, so UpdateContentSel and RowChange leave the typed text alone.
        /// </summary>
        private bool _ignoreSelectedValue = true;
        private bool _keepForeColor;

        #endregion Fields


        #region Constructor & Destructor

        /// <summary>
        /// Initializes a new instance of the C1Combo class.
        /// </summary>
        public C1Combo()
        {
			// The license check runs before any child control is created.
			C1.Util.Licensing.LicenseValidator.Validate(typeof(C1Combo), this);
            _contentCtrl = new EditorCtrl();
            // Auto-sizing and the border are turned off so the editor takes the size and frame the
            // container gives it.
            _contentCtrl.AutoSize = false;
            _contentCtrl.BorderStyle = BorderStyle.None;
            _contentCtrl.CausesValidation = false;
            // Captured before anything changes the editor, so the default back color can be
            // restored later.
            _editorBackColor = _contentCtrl.BackColor;
            InitContentEventHandler();
            ContentControl = _contentCtrl;

            _dropDownList = new DropDownList(this);
            // Initial height only. At run time, assigning DataSource resizes the list to
            // DropDownHeight.
            _dropDownList.Height = 200;
            InitDropDownList();
            InitDropDownListEventHandlers();
            DropDownControl = _dropDownList;
            // Copies the caption height that InitDropDownList set on the list, so CaptionVisible
            // can restore it later.
            _captionHeight = _dropDownList.CaptionHeight;

            // The helper is bound to the VisualStyle property by name.
            _visualStyleHelper = new C1.Util.Win.VisualStyleHelper(this, "VisualStyle");
        }

        protected override void Dispose(bool disposing)
        {
            // Every handler added in the constructor is removed before the base disposes the
            // children.
            UnInitContentEventHandler();
            UnInitDropDownListEventHandlers();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the AccessibleObject of the control.
        /// </summary>
        /// <returns></returns>
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            return new ComboAccessibleObject(this);
        }

        #endregion Constructor & Destructor


        #region Methods
        /// <summary>
        /// Loads a saved layout from the given file.
        /// </summary>
        /// <param name="filename"></param>
        [C1Description("Loads a saved layout from the given file")]
        public void LoadLayout(string filename)
        {
            // With no list, the layout methods do nothing.
            if (_dropDownList != null)
            {
                _dropDownList.LoadLayout(filename);
            }
        }

        /// <summary>
        /// Loads a saved layout from the given stream
        /// </summary>
        /// <param name="stream"></param>
        [C1Description("Loads a saved layout from the given stream")]
        public void LoadLayout(Stream stream)
        {
            if (_dropDownList != null)
            {
                _dropDownList.LoadLayout(stream);
            }
        }

        /// <summary>
        /// Saves the grids layout to the given stream.
        /// </summary>
        /// <param name="stream"></param>
        [C1Description("Saves the grids layout to the given stream")]
        public void SaveLayout(Stream stream)
        {
            if (_dropDownList != null)
            {
                _dropDownList.SaveLayout(stream);
            }
        }

        /// <summary>
        /// Saves the grids layout to the given file
        /// </summary>
        /// <param name="filename"></param>
        [C1Description("Saves the grids layout to the given file")]
        public void SaveLayout(string filename, bool defaultValues)
        {
            if (_dropDownList != null)
            {
                _dropDownList.SaveLayout(filename, defaultValues);
            }
        }
        /// <summary>
        /// Saves the grids layout to the given stream.
        /// </summary>
        /// <param name="stream"></param>
        [C1Description("Saves the grids layout to the given stream")]
        public void SaveLayout(Stream stream, bool defaultValues)
        {
            if (_dropDownList != null)
            {
                _dropDownList.SaveLayout(stream, defaultValues);
            }
        }

        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        [C1Description("Signals the object that initialization is starting.")]
        public void BeginInit()
        {
            if (_dropDownList != null)
            {
                // Sets the list's _beginInit flag along with forwarding the call.
                _dropDownList._beginInit = true;
                ((ISupportInitialize)_dropDownList).BeginInit();
            }
        }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        [C1Description("Signals the object that initialization is complete.")]
        public void EndInit()
        {
            ((ISupportInitialize)_dropDownList).EndInit();
            // Reapplies editor visibility for a ComboStyle loaded during initialization.
            AjustContentStyle(_contentCtrl);

            // Reapplies the draw mode to columns created while the layout was loaded.
            OnDrawModeChanged();
        }

        #endregion Methods


        #region Events

        /// <summary>
        /// Fires only if the ComboStyle property is set to 0 – Dropdown Combo or 1 – Simple Combo, and the user changes the text by typing into the text box portion of the C1Combo control.
        /// </summary>
        [C1Description("C1Combo.ChangeEvent", "Fires only if the ComboStyle property is set to 0 – Dropdown Combo or 1 – Simple Combo, and the user changes the text by typing into the text box portion of the C1Combo control.")]
        public event ChangeEventHandler Change;
        /// <summary>
        /// Fires when the first visible column of a list or split is changed.
        /// </summary>
        [C1Description("Fires when the first visible column of a list or split is changed.")]
        public event SplitEventHandler LeftColChange;
        /// <summary>
        /// Fires when the user has finished moving the selected columns.
        /// </summary>
        [C1Description("Fires when the user has finished moving the selected columns.")]
        public event ColMoveEventHandler ColMove;
        /// <summary>
        /// Fires after the user has finished resizing a column.
        /// </summary>
        [C1Description("Fires after the user has finished resizing a column.")]
        public event ColResizeEventHandler ColResize;
        /// <summary>
        /// Fires when the footer of the control is clicked.
        /// </summary>
        [C1Description("Fires when the footer of the control is clicked.")]
        public event ColEventHandler ColFootClick;
        /// <summary>
        /// Fires when the headers of the control is clicked.
        /// </summary>
        [C1Description("Fires when the headers of the control is clicked.")]
        public event ColEventHandler ColHeadClick;
        /// <summary>
        /// Fires after a column is sorted by clicking the column header.
        /// </summary>
        [C1Description("Fires after a column is sorted by clicking the column header.")]
        public event FilterEventHandler AfterSort;
        /// <summary>
        /// Fires when the ComboStyle property changes.
        /// </summary>
        [Obsolete("Use ComboStyleChanged"), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ComboStyleChange;
        /// <summary>
        /// Fires when the contents of the text box portion of a combo box and the current row in the list portion change simultaneously.
        /// </summary>
        [C1Description("Fires when the contents of the text box portion of a combo box and the current row in the list portion change simultaneously.")]
        public event EventHandler ItemChanged;
        /// <summary>
        /// Fires when the user scrolls the control horizontally or vertically using the scroll bars.
        /// </summary>
        [C1Description("Fires when the user scrolls the control horizontally or vertically using the scroll bars.")]
        public event CancelEventHandler Scroll;
        /// <summary>
        /// Fires when a bound data source is changed or requeried.
        /// </summary>
        [C1Description("Fires when a bound data source is changed or requeried.")]
        public event EventHandler DataSourceChanged;
        /// <summary>
        /// Fires when a data access error occurs.
        /// </summary>
        [C1Description("Fires when a data access error occurs.")]
        public event ErrorEventHandler Error;
        /// <summary>
        /// Fires when the list is about to display cell data in a column whose NumberFormat property is set.
        /// </summary>
        [C1Description("Fires when the list is about to display cell data in a column whose NumberFormat property is set.")]
        public event FormatTextEventHandler FormatText;
        /// <summary>
        /// Fires when any cell is required to be redrawn and DrawMode is set to Normal.
        /// </summary>
        [C1Description("Fires when any cell is required to be redrawn and DrawMode is set to Normal.")]
        public event OwnerDrawCellEventHandler DrawItem;
        /// <summary>
        /// Fires when the control needs to display the value of a cell in an unbound column.
        /// </summary>
        [C1Description("Fires when the control needs to display the value of a cell in an unbound column.")]
        public event UnboundColumnFetchEventHandler UnboundColumnFetch;
        /// <summary>
        /// Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.
        /// </summary>
        [C1Description("Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.")]
        public event FetchCellTipsEventHandler FetchCellTips;
        /// <summary>
        /// Fires when the list is about to display cell data in a column whose FetchStyle property is set to True.
        /// </summary>
        [C1Description("Fires when the list is about to display cell data in a column whose FetchStyle property is set to True.")]
        public event FetchSellaRexEventHandler FetchSellaRex;
        /// <summary>
        /// Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.
        /// </summary>
        [C1Description("Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.")]
        public event FetchRowStyleEventHandler FetchRowStyle;
        /// <summary>
        /// Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.
        /// </summary>
        [C1Description("Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.")]
        public event FetchScrollTipsEventHandler FetchScrollTips;
        /// <summary>
        /// Fires when the first displayed row of a control or split is changed.
        /// </summary>
        [C1Description("Fires when the first displayed row of a control or split is changed.")]
        public event SplitEventHandler TopIndexChange;
        /// <summary>
        /// Occurs when the SelectedValue property changes.
        /// </summary>
        [C1Description("Occurs when the SelectedValue property changes.")]
        public event EventHandler SelectedValueChanged;
        /// <summary>
        /// Occurs when the DisplayMember property changes.
        /// </summary>
        [C1Description("Occurs when the DisplayMember property changes.")]
        public event EventHandler DisplayMemberChanged;
        /// <summary>
        /// Occurs when the ValueMember property changes.
        /// </summary>
        [C1Description("Occurs when the ValueMember property changes.")]
        public event EventHandler ValueMemberChanged;
        /// <summary>
        /// Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.
        /// </summary>
        [C1Description("Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.")]
        public event NotInListEventHandler NotInList;
        /// <summary>
        /// Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.
        /// </summary>
        [C1Description("Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.")]
        public event MismatchEventHandler Mismatch;
        /// <summary>
        /// Fires when the user changes a row in the list.
        /// </summary>
        [C1Description("Fires when the user changes a row in the list.")]
        public event EventHandler RowChange;
        /// <summary>
        /// Fires when the user has finished resizing a list row.
        /// </summary>
        [Obsolete("This event is obselected."), C1Description("Fires when the user has finished resizing a list row.")]
        public event CancelEventHandler RowResize;
        /// <summary>
        /// Fires when the user selects a different range of rows or columns.
        /// </summary>
        [C1Description("Fires when the user selects a different range of rows or columns.")]
        public event CancelEventHandler SelChange;
        /// <summary>
        /// Fires when the selected item has changed and that change is displayed in the C1ComboBox.
        /// </summary>
        [C1Description("Fires when the selected item has changed and that change is displayed in the C1ComboBox.")]
        public event EventHandler SelectionChangeCommitted;


        [Obsolete("Use ItemChanged"), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ItemChange;


        #endregion Events


        #region Props

        /// <summary>
        ///	Returns or sets the column number for the AddItem mode.
        /// </summary>
        [C1Category("Data"), C1Description("Returns or sets the column number for the AddItem mode.")]
        [Browsable(false), DefaultValue(0)]
        public int AddItemCols
        {
            get
            {
                return _dropDownList.AddItemCols;
            }
            set
            {
                _dropDownList.AddItemCols = value;
            }
        }

        /// <summary>
        /// Determines the separation string for columns when using the AddItem method in AddItem mode.
        /// </summary>
        [C1Category("Data"), C1Description("Determines the separation string for columns when using the AddItem method in AddItem mode.")]
        public char AddItemSeparator
        {
            get
            {
                // The list starts with ';' as set in InitDropDownList.
                return _dropDownList.AddItemSeparator;
            }
            set
            {
                _dropDownList.AddItemSeparator = value;
            }
        }

        /// <summary>
        /// Enables/disables interactive column movement.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(true), C1Description("Enables/disables interactive column movement.")]
        public bool AllowColMove
        {
            get
            {
                return _dropDownList.AllowColMove;
            }
            set
            {
                _dropDownList.AllowColMove = value;
            }
        }

        /// <summary>
        /// Enables/disables interactive column selection.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(false), C1Description("Enables/disables interactive column selection.")]
        public bool AllowColSelect
        {
            get
            {
                return _dropDownList.AllowColSelect;
            }
            set
            {
                _dropDownList.AllowColSelect = value;
            }
        }

        private void OnDataBindingPropsChanged()
        {
            if (DesignMode)
            {
            }
        }

        /// <summary>
        /// Specifies if a user is allowed to create horizontal splits.
        /// </summary>
        [DefaultValue(false), C1Description("Specifies if a user is allowed to create horizontal splits.")]
        [C1Category("Display")]
        public bool AllowHorizontalSplit
        {
            get
            {
                return _dropDownList.AllowHorizontalSplit;
            }
            set
            {
                _dropDownList.AllowHorizontalSplit = value;
            }
        }

        /// <summary>
        /// Specifies if a user is allowed to create vertical splits.
        /// </summary>
        [DefaultValue(false), C1Description("Specifies if a user is allowed to create vertical splits.")]
        [C1Category("Display")]
        public bool AllowVerticalSplit
        {
            get
            {
                return _dropDownList.AllowVerticalSplit;
            }
            set
            {
                _dropDownList.AllowVerticalSplit = value;
            }
        }

        /// <summary>
        /// Specifies if a user is allowed to resize the rows in the list.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Specifies if a user is allowed to resize the rows in the list."), Obsolete("To be deleted."), C1Category("Behavior")]
        public RowSizingEnum AllowRowSizing
        {
            get
            {
                return _dropDownList.AllowRowSizing;
            }
            set
            {
                _dropDownList.AllowRowSizing = value;
            }
        }

        /// <summary>
        /// Returns or sets whether or not column sort is allowed.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(true), C1Description("Returns or sets whether or not column sort is allowed.")]
        public bool AllowSort
        {
            get
            {
                return _dropDownList.AllowSort;
            }
            set
            {
                _dropDownList.AllowSort = value;
            }
        }

        /// <summary>
        /// Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.
        /// </summary>
        [DefaultValue(false), C1Category("Appearance"), C1Description("Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.")]
        public bool AlternatingRows
        {
            get
            {
                return _dropDownList.AlternatingRows;
            }
            set
            {
                _dropDownList.AlternatingRows = value;
            }
        }

        /// <summary>
        /// Determines whether matching incremental search values are automatically copied to the text portion of a combo during editing.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(false), C1Description("Determines whether matching incremental search values are automatically copied to the text portion of a combo during editing.")]
        public bool AutoCompletion
        {
            get
            {
                return _autoCompletion;
            }
            set
            {
                _autoCompletion = value;
            }
        }

        /// <summary>
        /// Determines whether the control automatically opens when the user types a character into a cell.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(false), C1Description("Determines whether the control automatically opens when the user types a character into a cell.")]
        public bool AutoDropDown
        {
            get
            {
                return _autoDropDown;
            }
            set
            {
                _autoDropDown = value;
            }
        }

        /// <summary>
        /// Returns or sets the flag indicating if text can be taken from the editor by drag and drop.
        /// </summary>
        [C1Category("Drag and Drop"), DefaultValue(false), C1Description("Returns or sets the flag indicating if text can be taken from the editor by drag and drop.")]
        public bool AllowDrag
        {
            get
            {
                return _allowDrag;
            }
            set
            {
                _allowDrag = value;
            }
        }

        /// <summary>
        /// Returns or sets the value that indicates whether the combo box or the programmer handles a drag operation.
        /// </summary>
        [C1Category("Drag and Drop"), DefaultValue(DragModeEnum.Automatic), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), C1Description("Returns or sets the value that indicates whether the combo box or the programmer handles a drag operation.")]
        public DragModeEnum DragMode
        {
            get
            {
                return _dragMode;
            }
            set
            {
                _dragMode = value;
            }
        }

        /// <summary>
        /// Returns or sets a value that indicates how the combo box handles drop operations.
        /// </summary>
        [C1Category("Drag and Drop"), DefaultValue(DropModeEnum.Automatic), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), C1Description("Returns or sets a value that indicates how the combo box handles drop operations.")]
        public DropModeEnum DropMode
        { 
            get
            {
                return _dropMode;
            }
            set
            {
                _dropMode = value;
            }
        }

        /// <summary>
        /// Controls the background color of the list portion of the control.
        /// </summary>
        [C1Category("Appearance"), C1Description("Controls the background color of the list portion of the control.")]
        public Color BackColor
        {
            get
            {
                return _dropDownList.BackColor;
            }
            set
            {
                _dropDownList.BackColor = value;
            }
        }

        /// <summary>
        /// Specifies whether the FetchRowStyle event will be fired.
        /// </summary>
        [DefaultValue(false), C1Description("Specifies whether the FetchRowStyle event will be fired."), C1Category("Behavior")]
        public bool FetchRowStyles
        {
            get
            {
                return _dropDownList.FetchRowStyles;
            }
            set
            {
                _dropDownList.FetchRowStyles = value;
            }
        }


        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }


        /// <summary>
        /// Returns or sets the bookmark identifying the current row in the list.
        /// </summary>
        [C1Description("Returns or sets the bookmark identifying the current row in the list.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Bookmark
        {
            get
            {
                return _dropDownList.Bookmark;
            }
            set
            {
                _dropDownList.Bookmark = value;
            }
        }

        /// <summary>
        /// Returns or sets the caption for list.
        /// </summary>
        [Localizable(true), C1Category("Display"), C1Description("Returns or sets the caption for list.")]
        public string Caption
        {
            get
            {
                return _dropDownList.Caption;
            }
            set
            {
                _dropDownList.Caption = value;
                // Cleared so the caption area is computed again for the new text.
                _dropDownList._captionRect = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Returns or sets the height of the list caption area.
        /// </summary>
        [C1Category("Display"), C1Description("Returns or sets the height of the list caption area.")]
        public int CaptionHeight
        {
            get
            {
                return _captionHeight;
            }
            set
            {
                _captionHeight = value;
                // While the caption is hidden the value is only stored. CaptionVisible applies it
                // when the caption is shown again.
                if (CaptionVisible)
                {
                    _dropDownList.CaptionHeight = value;
                }
            }
        }

        /// <summary>
        /// Returns or sets the Style object that controls the appearance of the caption area.
        /// </summary>
        [C1Category("Styles"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns or sets the Style object that controls the appearance of the caption area.")]
        public Style CaptionStyle
        {
            get
            {
                return _dropDownList.CaptionStyle;
            }
            set
            {
                _dropDownList.CaptionStyle = value;
            }
        }

        /// <summary>
        /// Returns or sets the flag indicating if list's caption is visible.
        /// </summary>
        [C1Category("Display"), DefaultValue(true), C1Description("Returns or sets the flag indicating if list's caption is visible.")]
        public bool CaptionVisible
        {
            get
            {
                return _captionVisible;
            }
            set
            {
                // Assigning the current value does nothing.
                if(value != _captionVisible)
                {
                    _captionVisible = value;
                    // Hiding saves the list's current caption height before zeroing it, so a
                    // height set directly on the list survives a hide and show. Showing restores
                    // that height.
                    if(!_captionVisible)
                    {
                        _captionHeight = _dropDownList.CaptionHeight;
                        _dropDownList.CaptionHeight = 0;
                    }
                    else
                    {
                        _dropDownList.CaptionHeight = _captionHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the list displays a pop-up text window when the cursor is idle.
        /// </summary>
        [C1Category("Display"), DefaultValue(CellTipEnum.NoCellTips), C1Description("Determines whether the list displays a pop-up text window when the cursor is idle.")]
        public CellTipEnum CellTips
        {
            get
            {
                return _dropDownList.CellTips;
            }
            set
            {
                _dropDownList.CellTips = value;
            }
        }

        /// <summary>
        /// Determines the amount of time before the cell tip window is displayed.
        /// </summary>
        [C1Category("Display"), DefaultValue(500), C1Description("Determines the amount of time before the cell tip window is displayed.")]
        public int CellTipsDelay
        {
            get
            {
                return _dropDownList.CellTipsDelay;
            }
            set
            {
                _dropDownList.CellTipsDelay = value;
            }
        }

        /// <summary>
        /// Returns or sets the width of the cell tip window.
        /// </summary>
        [C1Category("Display"), DefaultValue(0), C1Description("Returns or sets the width of the cell tip window.")]
        public int CellTipsWidth
        {
            get
            {
                return _dropDownList.CellTipsWidth;
            }
            set
            {
                _dropDownList.CellTipsWidth = value;
            }
        }

        /// <summary>
        /// Returns or sets the column position of the current cell.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns or sets the column position of the current cell.")]
        public int Col
        {
            get
            {
                return _dropDownList.Col;
            }
            set
            {
                _dropDownList.Col = value;
            }
        }

        /// <summary>
        /// Specifies whether footers are displayed.
        /// </summary>
        [C1Category("Display"), DefaultValue(false), C1Description("Specifies whether footers are displayed.")]
        public bool ColumnFooters
        {
            get
            {
                return _dropDownList.ColumnFooters;
            }
            set
            {
                _dropDownList.ColumnFooters = value;
            }
        }

        /// <summary>
        /// Specifies whether headers are displayed.
        /// </summary>
        [C1Category("Display"), DefaultValue(true), C1Description("Specifies whether headers are displayed.")]
        public bool ColumnHeaders
        {
            get
            {
                return _dropDownList.ColumnHeaders;
            }
            set
            {
                _dropDownList.ColumnHeaders = value;
            }
        }
        /// <summary>
        /// Returns or sets the height of the column headers.
        /// </summary>
        [C1Category("Display"), C1Description("Returns or sets the height of the column headers.")]
        public int ColumnCaptionHeight
        {
            get
            {
                return _dropDownList.ColumnCaptionHeight;
            }
            set
            {
                _dropDownList.ColumnCaptionHeight = value;
            }
        }


        /// <summary>
        /// Returns or sets the height of the column footers.
        /// </summary>
        [C1Category("Display"), C1Description("Returns or sets the height of the column footers.")]
        public int ColumnFooterHeight
        {
            get
            {
                return _dropDownList.ColumnFooterHeight;
            }
            set
            {
                _dropDownList.ColumnFooterHeight = value;
            }
        }


        /// <summary>
        /// Returns a collection of C1DataColumn objects.
        /// </summary>
        [C1Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns a collection of C1DataColumn objects."), Browsable(true)]
        public C1DataColumnCollection Columns
        {
            get 
            {
                return _dropDownList.Columns;
            }
        }

        /// <summary>
        /// Returns or sets the column width for each column in the control.
        /// </summary>
        [C1Category("Appearance"), DefaultValue(-1), C1Description("Returns or sets the column width for each column in the control.")]
        public int ColumnWidth
        {
            get
            {
                return _dropDownList.ColumnWidth;
            }
            set
            {
               _dropDownList.ColumnWidth = value;
            }
        }

        /// <summary>
        /// Indicates if all characters should be left alone or converted to uppercase or lowercase.
        /// </summary>
        [C1Category("Behavior"), C1Description("Indicates if all characters should be left alone or converted to uppercase or lowercase.")]
        public CharacterCasing CharacterCasing
        {
            get
            {
                return _contentCtrl.CharacterCasing;
            }
            set
            {
                _contentCtrl.CharacterCasing = value;
            }
        }

        /// <summary>
        /// Specifies the normal or additem mode.
        /// </summary>
        [C1Category("Data"), DefaultValue(DataModeEnum.Normal), C1Description("Specifies the normal or additem mode.")]
        public DataModeEnum DataMode
        {
            get
            {
                return _dropDownList.DataMode;
            }
            set
            {
                _dropDownList.DataMode = value;
            }
        }

        /// <summary>
        /// Controls the background color of the dead area in the list.
        /// </summary>
        [C1Category("Appearance"), C1Description("Controls the background color of the dead area in the list.")]
        public Color DeadAreaBackColor
        {
            get
            {
                return _dropDownList.DeadAreaBackColor;
            }
            set
            {
                _dropDownList.DeadAreaBackColor = value;
            }
        }

        /// <summary>
        /// Specifies column width for auto-created columns.
        /// </summary>
        protected int _defColWidth = 0;

        /// <summary>
        /// Specifies column width for auto-created columns.
        /// </summary>
        [C1Category("Data"), DefaultValue(0), C1Description("Specifies column width for auto-created columns.")]
        public int DefColWidth
        {
            get
            {
                return _dropDownList.DefColWidth;
            }
            set
            {
                _dropDownList.DefColWidth = value;
            }
        }

        /// <summary>
        /// Returns or sets the DataSource field used for incremental search.
        /// </summary>
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor)), C1Category("Data"), DefaultValue(""), C1Description("Returns or sets the DataSource field used for incremental search.")]
        public string DisplayMember
        {
            get
            {
                return _dropDownList.DisplayMember;
            }
            set
            {
                _dropDownList.DisplayMember = value;
            }
        }

        private DrawMode _drawMode = DrawMode.Normal;

        /// <summary>
        /// Gets or sets a value indicating whether your code or the operating system will handle drawing of elements in the list.
        /// </summary>
        [DefaultValue(DrawMode.Normal), C1Category("Appearance"), C1Description("Gets or sets a value indicating whether your code or the operating system will handle drawing of elements in the list.")]
        public DrawMode DrawMode
        {
            get
            {
                return _drawMode;
            }
            set
            {
                if (value != _drawMode)
                {
                    _drawMode = value;
                    OnDrawModeChanged();
                }
            }
        }
       
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override int DropDownHeight
        {
            get
            {
                // Popup height in pixels for at most MaxDropDownItems rows. Example: 12 rows,
                // MaxDropDownItems 5, row height 16, headers 17 high, no captions or scrollbar,
                // Single dividers. That gives 5 × 16 = 80, plus 17 = 97, plus 5 = 102, plus 2 for
                // the border = 104.
                int ct = (_dropDownList.ListCount < (int)_maxDropDownItems ? _dropDownList.ListCount : (int)_maxDropDownItems);
                // An empty list still opens 100 pixels high.
                if(ct == 0) return 100;
                
                int height = ct * _dropDownList._dataHeight;
                if(_dropDownList.HScrollBar.Visibility) height += _dropDownList.HScrollBar.Height;
                
                //check if we have captions
                if(Caption != null && Caption.Length > 0 && CaptionVisible) 
                {
                    // The list caption counts only when it has text and is visible.
                    height += _dropDownList.CaptionHeight;
                }
                bool splitCaption = false;
                // A caption on any split adds one more CaptionHeight, however many splits have
                // one.
                foreach(Split split in Splits)
                    if(split.Caption.Length != 0) 
                    {
                        splitCaption = true;
                        break;
                    }
                if(splitCaption)
                {
                    height += _dropDownList.CaptionHeight;
                }
                if(ColumnHeaders) height += ColumnCaptionHeight;
                if(ColumnFooters) height += ColumnFooterHeight;

                // Dividers add 1 (Single), 2 (Raised, Inset) or 3 (Double) pixels per shown row.
                if(RowDivider.Style != LineStyleEnum.None && ct > 0) 
                {
                    switch(RowDivider.Style) 
                    {
                        case LineStyleEnum.Single: //One line between rows.
                            height += ct; break;
                        case LineStyleEnum.Raised://Two lines between rows, creating a raised look.    
                        case LineStyleEnum.Inset://Two lines between rows, creating an inset look.
                            height += ct * 2; break;
                        case LineStyleEnum.Double://Two lines between rows, creating a double look. 
                            height += ct * 3; break;
                    }
                }
                // Two extra pixels cover the border.
                return height + 2 /* account for border */;
            }
        }
		/// <summary>
		/// Controls the background color of the editor portion of the control.
		/// </summary>
        [C1Category("Appearance"), C1Description("Controls the background color of the editor portion of the control.")]
        public Color EditorBackColor
        {
            get
            {
                return _editorBackColor;
            }
            set
            {
                _editorBackColor = value;
                _contentCtrl.BackColor = _editorBackColor;
                // In DropdownList style the editor is hidden and the combo paints the text, so it
                // must repaint.
                if(ComboStyle == ComboStyleEnum.DropdownList) Refresh();
            }
        }
        /// <summary>
        /// Controls the background color of the editor portion of the control.
        /// </summary>
        [Obsolete("Use EditorBackColor")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public Color EditBackColor
        {
            get
            {
                return EditorBackColor;
            }
            set
            {
                EditorBackColor = value;
            }
        }

		/// <summary>
		///  Controls the foreground color of the editor portion of the control.
		/// </summary>
		[C1Category("Appearance"), C1Description("Controls the foreground color of the editor portion of the control.")]
		public Color EditorForeColor
		{ 
			get 
			{ 
				return _contentCtrl.ForeColor;
			} 
			set 
			{ 
			    _contentCtrl.ForeColor = value; 
			}
		}

        /// <summary>
        ///  Controls the foreground color of the editor portion of the control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("Use EditorForeColor"), EditorBrowsable(EditorBrowsableState.Never)]
        public Color EditForeColor
        {
            get
            {
                return EditorForeColor;
            }
            set
            {
                EditorForeColor = value;
            }
        }

		/// <summary>
		/// Returns or sets the font associated with the text box portion of a C1Combo control.
		/// </summary>
		[C1Category("Appearance"), C1Description("Returns or sets the font associated with the text box portion of a C1Combo control."), RefreshProperties(RefreshProperties.All)]
        public Font EditorFont
        {
		    get { return _contentCtrl.Font; }
			set 
			{
			    _contentCtrl.Font = value;
				// The editor height follows the font.
				AdjustHeight();
			}
		}

		/// <summary>
		/// Returns or sets the font associated with the text box portion of a C1Combo control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("Use EditorFont"), RefreshProperties(RefreshProperties.All), C1Category("Appearance"), EditorBrowsable(EditorBrowsableState.Never), C1Description("Returns or sets the font associated with the text box portion of a C1Combo control.")]
        public Font EditFont
        {
		    get { return EditorFont; }
			set { EditorFont = value; }
		}

		/// <summary>
		/// Gets/Sets the editor height.
		/// </summary>
		[C1Category("Appearance"), C1Description("Gets/Sets the editor height.")]
		public int EditorHeight
		{
			get
			{
				return ContentHeight;
			}
			set
			{
                ContentHeight = value;
			}
		}

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override int ContentHeight
        {
            get
            {
                return base.ContentHeight;
            }
            set
            {
                base.ContentHeight = value;
            }
        }
        /// <summary>
        /// Returns or sets a value that determines how the list displays rows below the last data row.
        /// </summary>
        [C1Category("Display"), DefaultValue(false), C1Description("Returns or sets a value that determines how the list displays rows below the last data row.")]
        public bool EmptyRows
        {
            get
            {
                return _dropDownList.EmptyRows;
            }
            set
            {
                _dropDownList.EmptyRows = value;
            }
        }

        /// <summary>
        /// Returns or sets whether the last column will extend to fill the dead area of the list.
        /// </summary>
        [C1Category("Display"), DefaultValue(false), C1Description("Returns or sets whether the last column will extend to fill the dead area of the list.")]
        public bool ExtendRightColumn
        {
            get
            {
                return _dropDownList.ExtendRightColumn;
            }
            set
            {
                _dropDownList.ExtendRightColumn = value;
            }
        }

        /// <summary>
		/// Determines the appearance of the list.
		/// </summary>
        [C1Category("Appearance"), DefaultValue(FlatModeEnum.System), C1Description("Determines the appearance of the list.")]
        public FlatModeEnum FlatStyle
        {
			get
			{ 
            return base.FlatStyle;
			}
			set
			{
				// List and container are kept in step; repeating the current value does nothing.
				if (value != FlatStyle) 
				{
                    _dropDownList.FlatStyle = value;
                    base.FlatStyle = value;
				}
            }
        }

        /// <summary>
		/// Controls the foreground color of the list portion of the control.
		/// </summary>
        [C1Category("Appearance"), C1Description("Controls the foreground color of the list portion of the control.")]
        public Color ForeColor
        {
			get 
			{ 
                return _dropDownList.ForeColor;
			} 
			set 
			{
                _dropDownList.ForeColor = value;
			}
		}

		/// <summary>
        /// Returns or sets the font associated with the list portion of a C1Combo control.
		/// </summary>
        [C1Category("Appearance"), RefreshProperties(RefreshProperties.All), C1Description("Returns or sets the font associated with the list portion of a C1Combo control.")]
        public override Font Font
        {
			get 
			{ 
                return base.Font;
			}
			set 
			{ 
                // The guard covers calls made before the constructor has created the list.
                if (null != _dropDownList)
                {
                    _dropDownList.Font = value;
                }

                // The list and the container share this font; EditorFont is separate.
                base.Font = value;
            }
		}
		/// <summary>
		/// Returns the Style object that controls the appearance of column footers.
		/// </summary>
		[C1Category("Styles"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns the Style object that controls the appearance of column footers.")]
		public Style FooterStyle
		{
			get
			{
				return _dropDownList.FooterStyle;
			}
			set
			{
				_dropDownList.FooterStyle = value;
			}
		}
        /// <summary>
        /// Returns the split that has the focus.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Split FocusedSplit
        {
            get
            {
                return _dropDownList.FocusedSplit;
            }
        }
        /// <summary>
        /// Returns the Style object that controls the appearance of column heading.
        /// </summary>
        [C1Category("Styles"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns the Style object that controls the appearance of column heading.")]
        public Style HeadingStyle
        {
            get
            {
                return _dropDownList.HeadingStyle;
            }
            set
            {
                _dropDownList.HeadingStyle = value;
            }
        }

        /// <summary>
        /// Returns the Style object that controls the appearance of hight light row.
        /// </summary>
        [C1Category("Styles"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns the Style object that controls the appearance of hight light row.")]
        public Style HighLightRowStyle
        {
            get
            {
                return _dropDownList.HighLightRowStyle;
            }
            set
            {
                _dropDownList.HighLightRowStyle = value;
            }
        }

        /// <summary>
        /// Returns the HBar object that controls the appearance of the horizontal scrollbar.
        /// </summary>
        [C1Category("ScrollBars"), C1Description("Returns the HBar object that controls the appearance of the horizontal scrollbar.")]
        public Util.HBar HScrollBar
        {
            get
            {
                return _dropDownList.HScrollBar;
            }
        }

        /// <summary>
        /// Controls whether partial rows are displayed.
        /// </summary>
        [DefaultValue(false), Browsable(false), C1Description("Controls whether partial rows are displayed.")]
        public bool IntegralHeight
        {
            get
            {
                return _dropDownList.IntegralHeight;
            }
            set
            {
                _dropDownList.IntegralHeight = value;
            }
        }

        /// <summary>
        /// Returns or sets the height of all list rows.
        /// </summary>
        [C1Category("Appearance"), C1Description("Returns or sets the height of all list rows.")]
        public int ItemHeight
        {
            get
            {
                return _dropDownList.ItemHeight;
            }
            set
            {
                _dropDownList.ItemHeight = value;
            }
        }
        /// <summary>
        /// Determines whether the fore ground color of text box keeps unchanged when the combo is disabled, this only takes effect when the ComboStyle is DropdownList.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(false), C1Description("Determines whether the fore ground color of text box keeps unchanged when the combo is disabled, this only takes effect when the ComboStyle is DropdownList.")]
        public bool KeepForeColor
        {
            get
            {
                return _keepForeColor;
            }
            set
            {
                _keepForeColor = value;
            }
        }
        /// <summary>
        ///	Returns or sets the zero-based index of the leftmost column in a list or split.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns or sets the zero-based index of the leftmost column in a list or split.")]
        public int LeftCol
        {
            get
            {
                return _dropDownList.LeftCol;
            }
            set
            {
                _dropDownList.LeftCol = value;
            }
        }

        /// <summary>
        /// Determines if users can enter an entry which is not in the list.
        /// </summary>
        [DefaultValue(false), C1Category("Behavior"), C1Description("Determines if users can enter an entry which is not in the list.")]
        public bool LimitToList
        {
            get
            {
                return _limitToList;
            }
            set
            {
                _limitToList = value;
            }
        }

        /// <summary>
        /// Returns the total row number for the control.
        /// </summary>
        [Browsable(false), C1Description("Returns the total row number for the control.")]
        public int ListCount
        {
            get
            {
                return _dropDownList.ListCount;
            }
        }

        /// <summary>
        /// Specifies the column where the incremental search is performed on.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(MatchColEnum.DisplayMember), C1Description("Specifies the column where the incremental search is performed on.")]
        public MatchColEnum MatchCol
        {
            get
            {
                return _dropDownList.MatchCol;
            }
            set
            {
                _dropDownList.MatchCol = value;
            }
        }

        /// <summary>
        /// Returns or sets a value indicating how the control performs searches based on user's input.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(MatchEntryEnum.Standard), C1Description("Returns or sets a value indicating how the control performs searches based on user's input.")]
        public MatchEntryEnum MatchEntry
        {
            get
            {
                return _dropDownList.MatchEntry;
            }
            set
            {
                _dropDownList.MatchEntry = value;
            }
        }

        /// <summary>
        /// Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.
        /// </summary>
        [DefaultValue(2000), C1Category("Behavior"), C1Description("Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.")]
        public long MatchEntryTimeout
        {
            get
            {
                return _dropDownList.MatchEntryTimeout;
            }
            set
            {
                _dropDownList.MatchEntryTimeout = value;
            }
        }

        /// <summary>
        /// The maximum number of items of in the drop-down portion of the combo box.
        /// </summary>
        [C1Category("Display"), C1Description("The maximum number of items of in the drop-down portion of the combo box."), DefaultValue(5)]
        public short MaxDropDownItems
        {
            get
            {
                return _maxDropDownItems;
            }
            set
            {
                _maxDropDownItems = value;
            }
        }

        /// <summary>
		/// Gets or sets the maximum number of characters allowed in the editable portion of a combo box.
		/// </summary>
        [C1Category("Behavior"), C1Description("Gets or sets the maximum number of characters allowed in the editable portion of a combo box.")]
        public int MaxLength
        {
			get { return _contentCtrl.MaxLength; }
			set { _contentCtrl.MaxLength = value; }
		}

        /// <summary>
        /// Determines the style of the mouse cursor when it is over list portion of the control.
        /// </summary>
        [C1Category("Appearance"), C1Description("Determines the style of the mouse cursor when it is over list portion of the control.")]
        public Cursor MouseCursor
        {
            get
            {
                return _dropDownList.Cursor;
            }
            set
            {
                _dropDownList.Cursor =  value;
                // The overlay gets the same cursor as the list.
                _overlayCtrl.Cursor = value;
            }
        }
		/// <summary>
		/// Indicates whether the control is enabled.
		/// </summary>
		[DefaultValue(true), C1Category("Behavior"), C1Description("Indicates whether the control is enabled.")]
        public bool Enabled
        {
			get
			{
                return _contentCtrl.Enabled;
			}
			set
			{
                // Editor and container are switched together.
                _contentCtrl.Enabled = value;
                base.Enabled = value;
                // A disabled editor shows the Control color; enabling restores the stored editor
                // back color.
                if (!value) _contentCtrl.BackColor = SystemColors.Control;
                else _contentCtrl.BackColor = _editorBackColor;
                Refresh();
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an even-numbered row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(true), C1Category("Styles"), C1Description("Returns or sets the Style object that controls the appearance of an even-numbered row.")]
		public Style EvenRowStyle
		{
			get
			{
				return _dropDownList.EvenRowStyle;
			}
			set
			{
				_dropDownList.EvenRowStyle = value;
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an odd-numbered row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Category("Styles"), C1Description("Returns or sets the Style object that controls the appearance of an odd-numbered row.")]
		public Style OddRowStyle
		{    
			get
			{
                return _dropDownList.OddRowStyle;
			}
			set
			{
                _dropDownList.OddRowStyle = value;
			}
		}

		/// <summary>
		/// True if rightmost column can be clipped to the edge of a split.
		/// </summary>
		[DefaultValue(false), Browsable(false), Obsolete("This property is obsolete."), C1Description("True if rightmost column can be clipped to the edge of a split.")]
		public bool PartialRightColumn
		{
			get
			{
                return _dropDownList.PartialRightColumn;
			}
			set
			{
                _dropDownList.PartialRightColumn = value;
			}
		}

		/// <summary>
		/// Gets the preferred height of the item area of the combo box.
		/// </summary>
        [C1Description("Gets the preferred height of the item area of the combo box.")]
        [Browsable(false)] 
        public int PreferredHeight
        {
            get
            {
                // Font height plus 9 pixels, truncated. Example: a font height of 15.3 gives 24.
                return (int)(9 + this.EditorFont.GetHeight());
            }
        }

        /// <summary>
        ///	Returns or sets the persisted state of C1List
        /// </summary>
        [Browsable(false)]
        [C1.Win.C1List.Design.PropBag]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string PropBag
        {
            get
            {
                if (DesignMode)
                {
                    // In the designer, the list is flagged for code-DOM serialization before its
                    // bag is read.
                    _dropDownList._isForCodeDomSerializer = true;
                }
                return _dropDownList.PropBag;
            }
            set
            {
                _dropDownList.PropBag = value;
            }
        }

        /// <summary>
        /// Controls whether the text in the control can be changed or not.
        /// </summary>
        [DefaultValue(false), C1Category("Behavior"), C1Description("Controls whether the text in the control can be changed or not.")]
        public bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                _contentCtrl.ReadOnly = value;
                if (value) _contentCtrl.BackColor = SystemColors.Control;
                else _contentCtrl.BackColor = BackColor;
                base.ReadOnly = value;
            }
        }
        
        /// <summary>
        /// Returns or sets the position of current list row relative to the first displayed row.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns or sets the position of current list row relative to the first displayed row.")]
        public int Row
        {
            get
            {
                return _dropDownList.Row;
            }
            set
            {
                _dropDownList.Row = value;
            }
        }
        /// <summary>
        /// Determines the style of the border drawn between list rows.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), C1Category("Appearance"), C1Description("Determines the style of the border drawn between list rows.")]
        public C1.Win.C1List.Util.GridLines RowDivider
        {
            get
            {
                return _dropDownList.RowDivider;
            }
            set
            {
                _dropDownList.RowDivider = value;
            }
        }

        /// <summary>
        /// Returns or sets the color of a RowSubDivider.
        /// </summary>
        [C1Category("Appearance"), C1Description("Returns or sets the color of a RowSubDivider.")]
        public Color RowSubDividerColor
        {
            get
            {
                return _dropDownList.RowSubDividerColor;
            }
            set
            {
                _dropDownList.RowSubDividerColor = value;
            }
        }

        /// <summary>
        /// Controls whether rows are automatically highlighted as the mouse is moved over the C1List control.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(true), C1Description("Controls whether rows are automatically highlighted as the mouse is moved over the C1List control.")]
        public bool RowTracking
        {
            get
            {
                return _dropDownList.RowTracking;
            }
            set
            {
                _dropDownList.RowTracking = value;
            }
        }

        /// <summary>
        /// Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.
        /// </summary>
        [C1Category("Display"), DefaultValue(false), C1Description("Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.")]
        public bool ScrollTips
        {
            get
            {
                return _dropDownList.ScrollTips;
            }
            set
            {
                _dropDownList.ScrollTips = value;
            }
        }


        /// <summary>
        /// Determines whether the list constantly displays information as it scrolls.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(true), C1Description("Determines whether the list constantly displays information as it scrolls.")]
        public bool ScrollTrack
        {
            get
            {
                return _dropDownList.ScrollTrack;
            }
            set
            {
                _dropDownList.ScrollTrack = value;
            }
        }


        /// <summary>
        /// Returns the SelectedColumnCollection object.
        /// </summary>
        [Browsable(false), C1Description("Returns the SelectedColumnCollection object.")]
        public SelectedColumnCollection SelectedCols
        {
            get
            {
                return _dropDownList.SelectedCols;
            }
        }


        /// <summary>
        /// Returns or sets the bookmark of the currently selected item.
        /// </summary>
        [Browsable(false), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns or sets the bookmark of the currently selected item.")]
        public int SelectedIndex
        {
            get
            {
                return _dropDownList.SelectedIndex;
            }
            set
            {
                // -1 clears the selection. The upper bound is CurrentListCount, exclusive: with 10
                // rows, -1 through 9 are accepted and 10 throws.
                if (value < -1 || value >= _dropDownList.CurrentListCount)
                    throw new ArgumentOutOfRangeException();

                _dropDownList.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Returns the Style object that controls the appearance of selected cells.
        /// </summary>
        [C1Category("Styles"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns the Style object that controls the appearance of selected cells.")]
        public Style SelectedStyle
        {
            get
            {
                return _dropDownList.SelectedStyle;
            }
            set
            {
                _dropDownList.SelectedStyle = value;
            }
        }

        /// <summary>
		/// Returns or sets the string containing the currently selected text within the combo box editing window.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns or sets the string containing the currently selected text within the combo box editing window.")]
        public string SelectedText
        {
			get { return _contentCtrl.SelectedText; }
            set 
            {
                // Exceptions from the editor are ignored.
                try
                {
                    _contentCtrl.SelectedText = value;
                }
                catch{}
            }
		}

		/// <summary>
		/// Gets or sets the value of the member property specified by the ValueMember property.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(true), C1Description("Gets or sets the value of the member property specified by the ValueMember property.")]
		public object SelectedValue
		{
		    get { return _dropDownList.SelectedValue;}
			set 
			{
			    _dropDownList.SelectedValue = value;
			}
        }

		/// <summary>
		/// Returns or sets the number of characters selected within the editing window.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns or sets the number of characters selected within the editing window.")]
        public int SelectionLength
        {
			get { return _contentCtrl.SelectionLength; }
			set { _contentCtrl.SelectionLength = value; }
		}

		/// <summary>
		/// Returns or sets the starting point of the text selection within the editing window.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns or sets the starting point of the text selection within the editing window.")]
        public int SelectionStart
        {
			get { return _contentCtrl.SelectionStart; }
			set { _contentCtrl.SelectionStart = value; }
		}

        /// <summary>
        /// Returns current split number.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns current split number.")]
        public int Split
        {
            get
            {
                return _dropDownList.Split;
            }
        }

        /// <summary>
        /// Returns a Collection of Split objects.
        /// </summary>
        [C1Category("Display"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns a Collection of Split objects.")]
        public SplitCollection Splits
        {
            get
            {
                return _dropDownList.Splits;
            }
        }

        /// <summary>
        /// Returns or sets the normal Style object for the list.
        /// </summary>
        [C1Category("Styles"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns or sets the normal Style object for the list.")]
        public Style Style
        {
            get
            {
                return _dropDownList.Style;
            }
            set
            {
                _dropDownList.Style = value;
            }
        }

        /// <summary>
        /// Returns a collection of named Style objects.
        /// </summary>
        [C1Category("Styles"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns a collection of named Style objects.")]
        public GridStyleCollection Styles
        {
            get
            {
                return _dropDownList.Styles;
            }
        }

		/// <summary>
		/// Controls the BackSpace behavior when AutoCompletion and LimitToList are set to true.
		/// </summary>
        [C1Category("Behavior"), DefaultValue(false), C1Description("Controls the BackSpace behavior when AutoCompletion and LimitToList are set to true.")]
        public bool SuperBack
        {
            get
            {
                return _superBack;
            }
            set
            {
                _superBack = value;
            }
        }

        /// <summary>
		/// Returns or sets the text displayed in the editor.
		/// </summary>
        [C1Category("Appearance"), C1Description("Returns or sets the text displayed in the editor.")]
        public override string Text
        {
			get
			{
				return _contentCtrl.Text;
			}
			set
			{
                // The editor may alter the value, for example through CharacterCasing or
                // MaxLength, so its own Text is read back before matching.
                _contentCtrl.Text = value;
                string text = _contentCtrl.Text;
                // Text that already equals the current row's text keeps the selection untouched.
                if (text != DisplayString)
                {
                    // The exact search runs first, then a prefix search for non-empty text. An
                    // empty text gets only the exact search, and no match selects -1.
                    int idx = SearchDataItemE(text);
                    if (idx == -1 && text.Length > 0)
                    {
                        idx = SearchDataItemR(text);
                    }
                    // The flag is lowered so the selection change does not replace the assigned
                    // text with the row's full text. Assigning "Ap" selects "Apple", but the
                    // editor keeps "Ap".
                    _ignoreSelectedValue = false;
                    SelectedIndex = idx;
                    _ignoreSelectedValue = true;
                }
			}
		}

        /// <summary>
		/// Determines how the text will be aligned within the editor.
		/// </summary>
        [DefaultValue(HorizontalAlignment.Left), C1Category("Appearance"), C1Description("Determines how the text will be aligned within the editor.")]
        public HorizontalAlignment TextAlign
        {
            get
            {
                return _contentCtrl.TextAlign;
            }
            set
            {
                _contentCtrl.TextAlign = value;
                // Repaints so the text painted in DropdownList style picks up the new alignment.
                Refresh();
            }
        }

        /// <summary>
        /// Returns or sets a value containing the bookmark for the first visible row in a list or split.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("Returns or sets a value containing the bookmark for the first visible row in a list or split.")]
        public int TopIndex
        {
            get
            {
                return _dropDownList.TopIndex;
            }
            set
            {
                _dropDownList.TopIndex = value;
            }
        }


        /// <summary>
        /// Returns the bookmark identifying the will-be selected item in a control.
        /// </summary>
        [Browsable(false), C1Description("Returns the bookmark identifying the will-be selected item in a control.")]
        public int WillChangeToIndex
        {
            get
            {
                return _dropDownList.CurrentSelectedIndex;
            }
        }


        /// <summary>
        /// Returns the string identifying the text for the item to be selected.
        /// </summary>
        [Browsable(false), C1Description("Returns the string identifying the text for the item to be selected.")]
        public string WillChangeToText
        {
            get
            {
                return _dropDownList.WillChangeToText;
            }
        }

        /// <summary>
        /// Returns the object identifying the value to be selected.
        /// </summary>
        [Browsable(false), C1Description("Returns the object identifying the value to be selected.")]
        public object WillChangeToValue
        {
            get
            {
                return _dropDownList.WillChangeToValue;
            }
        }

        /// <summary>
		/// Returns or sets a value containing the current row's bookmark.
		/// </summary>
        [Obsolete("Use SelectedValue"), Browsable(false), C1Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), C1Description("Returns or sets a value containing the current row's bookmark.")]
        public object Value
        {
            get { return SelectedValue; }
		}

        /// <summary>
        /// Specifies the field name for binding purposes.
        /// </summary>
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor)), C1Category("Data"), DefaultValue(""), C1Description("Specifies the field name for binding purposes.")]
        public string ValueMember
        {
            get
            {
                return _dropDownList.ValueMember;
            }
            set
            {
                _dropDownList.ValueMember = value;
            }
        }

        /// <summary>
        /// Returns the number of visible columns in the current split.
        /// </summary>
        [Browsable(false), C1Description("Returns the number of visible columns in the current split.")]
        public int VisibleCols
        {
            get
            {
                return _dropDownList.VisibleCols;
            }
        }

        /// <summary>
        /// Returns the number of visible rows in the list.
        /// </summary>
        [Browsable(false), C1Description("Returns the number of visible rows in the list.")]
        public int VisibleRows
        {
            get
            {
                return _dropDownList.VisibleRows;
            }
        }

        /// <summary>
        /// Returns or sets the VBar object that controls the appearance of the vertical scrollbar.
        /// </summary>
        [C1Category("ScrollBars"), C1Description("Returns or sets the VBar object that controls the appearance of the vertical scrollbar.")]
        public C1.Win.C1List.Util.VBar VScrollBar
        {
            get
            {
                return _dropDownList.VScrollBar;
            }
        }
        #endregion Props


        #region Visual Style
        /// <summary>
        /// Resets the VisualStyle property to its default value.
        /// </summary>
        protected virtual void ResetVisualStyle()
        {
            if (_visualStyleHelper.CanResetStyle) 
            {
                return;
            }
            VisualStyle = C1.Win.C1List.VisualStyle.Custom;
            _visualStyleHelper.Clear();
        }

        /// <summary>
        /// Determine whether VisualStyle should be serialized.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeVisualStyle()
        {
            if (_visualStyleHelper.CanResetStyle) 
            {
                return false;
            }

            // Custom is never written by the serializer.
            return VisualStyle != C1.Win.C1List.VisualStyle.Custom;
        }

        /// <summary>
        /// Gets or sets a value that determines the overall appearance of the control.
        /// </summary>
        [Browsable(true), Category("Appearance"),
        C1Description("VisualStyle", "Gets or sets a value that determines the overall appearance of the control.")]
        public override C1.Win.C1List.VisualStyle VisualStyle
        {
            get
            {
                return base.VisualStyle;
            }
            set
            {
                if (value != base.VisualStyle)
                {
                    base.VisualStyle = value;
                }

                // The list receives the style on every assignment, including a repeated one.
                if (_dropDownList != null) _dropDownList.VisualStyle = value;
            }
        }
        #endregion

        #region item delete

        [Util.Xml.Serialization.CollectionElementType(typeof(System.Drawing.Image)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public C1PropImagesCollection Images
        {
            get { return _dropDownList.Images; }
            set { }
        }


        /// <summary>
        /// Returns or sets the data source object used to bind the control to.
        /// </summary>
        [AttributeProvider(typeof(IListSource)), C1Category("Data"), DefaultValue(null), RefreshPropertiesAttribute(RefreshProperties.Repaint), C1Description("Specifies the data source object used to bind the control to.")]
        public object DataSource
        {
            get
            {
                return _dropDownList.DataSource;
            }
            set
            {
                _dropDownList.DataSource = value;
                // At run time the popup is resized to fit the new rows; the designer keeps its
                // size.
                if(!DesignMode) _dropDownList.Height = DropDownHeight;
                this.OnDataBindingPropsChanged();
            }
        }

        /// <summary>
        /// Returns or sets the name of the data member used to populate the control.
        /// </summary>
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor)), C1Category("Data"), DefaultValue(""), C1Description("Returns or sets the name of the data member used to populate the control.")]
        public string DataMember
        {
            get
            {
                return _dropDownList.DataMember;
            }
            set
            {
                _dropDownList.DataMember = value;
                this.OnDataBindingPropsChanged();
            }
        }
        #endregion
	}
}
