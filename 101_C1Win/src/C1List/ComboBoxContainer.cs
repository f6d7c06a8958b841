/*
 * Builds a combo box out of two child controls: a content control for the edit portion and a list
 * control that either sits inside this control (SimpleCombo) or is shown in a popup DropDownForm.
 * DoLayout splits the client area into content, button and gap rectangles. OnLayout places the
 * children in them, and OnPaint draws the background, gap, border and button around them.
 * HandleMsg and PrefilterMsg turn the content control's raw window messages into this control's
 * own mouse, focus and key events, so callers see one control. The DroppedDown setter drives
 * PerformDropDown and PerformCloseUp, which raise BeforeOpen, Open and Close. UpdateHeight and
 * SetBoundsCore keep the height tied to ContentHeight and the border width while AutoSize is on.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using C1.Util;
using C1.Util.Localization;
using C1.Win.C1List.Util;

#endregion

namespace C1.Win.C1List
{
    [ToolboxItem(false)]
    public class ComboBoxContainer : Control, IMessageHandler
    {

        #region Private Fields

        /// <summary>
        /// Win32 message identifiers used to route keyboard, mouse, focus, help and clipboard
        /// messages between this control and its content control.
        /// </summary>
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_KILLFOCUS = 0x0008;
        private const int WM_HELP = 0x0053;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_CHAR = 0x0102;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;
        private const int WM_SYSCHAR = 0x0106;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_RBUTTONDBLCLK = 0x0206;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int WM_MBUTTONUP = 0x0208;
        private const int WM_MBUTTONDBLCLK = 0x0209;
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WM_IME_CHAR = 0x0286;
        private const int WM_MOUSEHOVER = 0x02A1;
        private const int WM_MOUSELEAVE = 0x02A3;
        private const int WM_CUT = 0x0300;
        private const int WM_COPY = 0x0301;
        private const int WM_PASTE = 0x0302;
        private const int WM_CLEAR = 0x0303;
        private const int WM_UNDO = 0x0304;
        /// <summary>
        /// Index passed to SetWindowLong in PerformDropDown to make this control's window the owner
        /// of the popup form.
        /// </summary>
        private const int GWL_HWNDPARENT = -8;

        /// <summary>
        /// Edit-portion child control. It is assigned through ContentControl, which also hooks its
        /// handle creation and destruction.
        /// </summary>
        private Control _contentCtrl = null;
        /// <summary>
        /// Holds the list only in SimpleCombo style, where the list is embedded as a child. In the
        /// other styles it is null and the list lives in dropDownHost.
        /// </summary>
        private Control _dropdownControl = null;
        /// <summary>
        /// Popup form that shows the list in the non-simple styles. It is created in the
        /// constructor and closed in Dispose.
        /// </summary>
        internal DropDownForm dropDownHost = null;
        /// <summary>
        /// Starts one pixel wider than a vertical scroll bar. The ButtonWidth setter ignores values
        /// below 4.
        /// </summary>
        private int _buttonWidth = SystemInformation.VerticalScrollBarWidth + 1;
        private bool _autoSize = true;
        private ComboStyleEnum _comboStyle = ComboStyleEnum.DropdownCombo;
        private BorderStyle _borderStyle = BorderStyle.Fixed3D;
        private FlatModeEnum _flatMode = FlatModeEnum.Standard;
        /// <summary>
        /// Set only by PerformDropDown and PerformCloseUp, or directly by the DroppedDown setter in
        /// SimpleCombo style.
        /// </summary>
        private bool _droppedDown = false;
        /// <summary>
        /// Visual state flags of the drop button (Pressed, MouseInsideButton), which DrawButtonArea
        /// maps to a theme state. Change it through ControlState so the button gets repainted.
        /// </summary>
        private ListStateFlags _controlState = ListStateFlags.Normal;
        private int _gapHeight = 2;
        private int _dropDownHeight = 100;
        private int _dropDownWidth = 0;
        /// <summary>
        /// Height of the edit strip. The ContentHeight getter recomputes it from the content font
        /// while AutoSize is on. When AutoSize is off, SetBoundsCore derives it from the requested
        /// height.
        /// </summary>
        private int _contentHeight = 15;
        private DropdownPositionEnum _dropdownPosition = DropdownPositionEnum.DefaultPosition;
        private bool _readOnly = false;
        /// <summary>
        /// DoLayout recomputes these three rectangles on every layout pass; the mouse and paint
        /// code reads them.
        /// </summary>
        private Rectangle _buttonRect = Rectangle.Empty;
        private Rectangle _contentDrawRect = Rectangle.Empty;
        private Rectangle _gapRect = Rectangle.Empty;
        private HandleRegistry _handleRegistry = null;
        /// <summary>
        /// Set when a double click was raised from the content control, so the following button-up
        /// does not also raise Click.
        /// </summary>
        private bool _dbl = false;
        /// <summary>
        /// True only while PerformDropDown moves focus and raises Open.
        /// </summary>
        internal bool isOpening = false;
        internal ThemeRenderer themeRenderer = null;
        /// <summary>
        /// True during ProcessDialogKey. While it is set, WM_SETFOCUS does not push focus into the
        /// content control.
        /// </summary>
        private bool _processingDialogKey = false;
        /// <summary>
        /// Set when Tab or Escape closed the dropdown on key down. PreProcessMessage then swallows
        /// the Escape character that follows.
        /// </summary>
        private bool _auxDown = false;
        /// <summary>
        /// Keeps MouseEnter and MouseLeave from firing again while the pointer moves between this
        /// control and its child. It is cleared on enter or move and set again only on a real
        /// leave.
        /// </summary>
        private bool _mouseEnterPending = true;

        #endregion Private Fields

        //------------------------------------
        #region Constructors (1)

        public ComboBoxContainer()
        {
            // Standard click and double-click handling plus user mouse processing; the content
            // control's messages are later turned into these same events.
            SetStyle(ControlStyles.StandardClick, true);
            SetStyle(ControlStyles.StandardDoubleClick, true);
            SetStyle(ControlStyles.UserMouse, true);
            // Make the window paint in a buffer
            SetStyle(ControlStyles.DoubleBuffer, true);

            // The registry has to exist before a content control is attached, because the
            // ContentControl setter's handle callbacks use it.
            _handleRegistry = new HandleRegistry();
            
            // The popup form is created up front so the DropDownControl setter can hand the list
            // to it in the non-simple styles.
            dropDownHost = new DropDownForm(this);
            // themeRenderer is passed by reference and may remain null. Dispose checks for that
            // before releasing theme handles.
            ThemeRenderer.TryCreate(this, ref themeRenderer);
        }

        /// <summary>
        /// ComboStyle still has its default value here, so the list passed in goes to the popup
        /// form rather than becoming an embedded child.
        /// </summary>
        public ComboBoxContainer(Control contentCtrl, Control dropDownCtrl)
            : this()
        {
            ContentControl = contentCtrl;
            DropDownControl = dropDownCtrl;
        }

        #endregion Constructors

        protected override void Dispose(bool disposing)
        {
            // The registry, theme handles and popup form are released whatever the disposing flag
            // is, and before base disposal.
            _handleRegistry.Dispose();
            if (themeRenderer != null)
                themeRenderer.ReleaseThemeHandles();
            if (dropDownHost != null)
                dropDownHost.Close();
            base.Dispose(disposing);
        }

        //------------------------------------
        #region Public Methods (2) 

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual bool PrefilterMsg(ref Message m)
        {
            // Only keyboard messages are passed on to PreProcessMessage. Every other message
            // returns false and is left to normal processing.
            switch (m.Msg)
            {
                case WM_KEYDOWN:
                case WM_KEYUP:
                case WM_CHAR:
                case WM_SYSCHAR:
                case WM_SYSKEYDOWN:
                case WM_SYSKEYUP:
                case WM_IME_CHAR:
                    return PreProcessMessage(ref m);
            }
            return false;
        }

        /// <summary>
        /// Raises this control's mouse, hover, wheel and focus events from messages aimed at the
        /// content control, using the content control's coordinates translated into this control's.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void HandleMsg(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                    OnContentCtrlMouseDown(ref m, MouseButtons.Left, 1);
                    break;

                case WM_RBUTTONDOWN:
                    OnContentCtrlMouseDown(ref m, MouseButtons.Right, 1);
                    break;

                case WM_MBUTTONDOWN:
                    OnContentCtrlMouseDown(ref m, MouseButtons.Middle, 1);
                    break;

                // A double click is replayed as a single press and then a second press with count
                // 2. OnContentCtrlMouseDown raises MouseDown only for count 1 and DoubleClick only
                // for count 2, so each event fires once.
                case WM_LBUTTONDBLCLK:
                    OnContentCtrlMouseDown(ref m, MouseButtons.Left, 1);
                    OnContentCtrlMouseDown(ref m, MouseButtons.Left, 2);
                    break;

                case WM_RBUTTONDBLCLK:
                    OnContentCtrlMouseDown(ref m, MouseButtons.Right, 1);
                    OnContentCtrlMouseDown(ref m, MouseButtons.Right, 2);
                    break;

                case WM_MBUTTONDBLCLK:
                    OnContentCtrlMouseDown(ref m, MouseButtons.Middle, 1);
                    OnContentCtrlMouseDown(ref m, MouseButtons.Middle, 2);
                    break;

                case WM_LBUTTONUP:
                    OnContentCtrlMouseUp(ref m, MouseButtons.Left);
                    break;

                case WM_RBUTTONUP:
                    OnContentCtrlMouseUp(ref m, MouseButtons.Right);
                    break;

                case WM_MBUTTONUP:
                    OnContentCtrlMouseUp(ref m, MouseButtons.Middle);
                    break;

                case WM_MOUSEMOVE:
                    OnContentCtrlMouseMove(ref m);
                    break;

                case WM_MOUSEHOVER:
                    OnContentCtrlMouseHover(ref m);
                    break;

                case WM_MOUSEWHEEL:
                    OnContentCtrlMouseWheel(ref m);
                    break;

                case WM_SETFOCUS:
                    OnContentCtrlGotFocus(ref m);
                    break;

                case WM_KILLFOCUS:
                    OnContentCtrlLostFocus(ref m);
                    break;

                // Leaving the content control only resets its color. MouseLeave for the container
                // comes from OnMouseLeave instead.
                case WM_MOUSELEAVE:
                    ResetContentColor();
                    break;
            }
        }

        #endregion Public Methods

        //------------------------------------
        #region Public Properties (22)

        [C1Description("Controls whether the text in the control can be changed or not.")]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                // Making the control read-only closes an open dropdown. The mouse handlers also
                // ignore presses while ReadOnly is set, and OnPaint uses the Control color for the
                // background.
                if (value != _readOnly)
                {
                    _readOnly = value;
                    if (_readOnly && this.DroppedDown)
                        this.DroppedDown = false;
                    Refresh();
                }
            }
        }

        protected override Size DefaultSize
        {
            get
            {
                // 121 by 21 pixels. With AutoSize on, SetBoundsCore replaces the height with
                // ContentHeight plus twice the border offset.
                return new Size(121, 21);
            }
        }

        /// <summary>
        /// Hook that runs after a content control is added, and again when ComboStyle switches to
        /// or from DropdownList. Here it does nothing.
        /// </summary>
        internal virtual void OnContentAttached(Control c)
        {

        }

        internal Control ContentControl
        {
            get
            {
                return _contentCtrl;
            }
            set
            {
                // Detaching the old control: if its handle exists, the destroyed callback is run
                // by hand so the registry lets go of it before the events are unhooked and the
                // control is removed.
                if (_contentCtrl != null)
                {
                    SuspendLayout();
                    if (_contentCtrl.IsHandleCreated)
                        OnContentControlHandleDestroyed(_contentCtrl, EventArgs.Empty);
                    _contentCtrl.HandleCreated -= new EventHandler(OnContentControlHandleCreated);
                    _contentCtrl.HandleDestroyed -= new EventHandler(OnContentControlHandleDestroyed);
                    Controls.Remove(_contentCtrl);
                    ResumeLayout(false);
                }
                _contentCtrl = value;
                if (_contentCtrl != null)
                {
                    // A control whose handle already exists never raises HandleCreated again, so
                    // the callback is run once by hand before subscribing.
                    if (_contentCtrl.IsHandleCreated)
                        OnContentControlHandleCreated(_contentCtrl, EventArgs.Empty);
                    _contentCtrl.HandleCreated += new EventHandler(OnContentControlHandleCreated);
                    _contentCtrl.HandleDestroyed += new EventHandler(OnContentControlHandleDestroyed);
                    // Tab focus lands on the container rather than the child; WndProc later
                    // forwards focus into the child.
                    _contentCtrl.TabStop = false;
                    this.Controls.Add(_contentCtrl);

                    OnContentAttached(_contentCtrl);
                }

            }
        }

        //------------------------------------

        private void OnSimpleGridMouseDown(object sender, MouseEventArgs e)
        {
            if (DesignMode)
            {
                // At design time the press on the embedded list is converted from list
                // coordinates, through screen coordinates, into this control's client coordinates.
                // It is then sent to this control's own window as a left button down.
                Point pt = new Point(e.X, e.Y);
                pt = _dropdownControl.PointToScreen(pt);
                pt = this.PointToClient(pt);
                IntPtr p = NativeMethods.PointToIntPtr(pt);
                NativeMethods.SendMessageW(this.Handle, WM_LBUTTONDOWN, IntPtr.Zero, p);
                return;
            }

            // At run time a press on the embedded list moves focus to the content control, or to
            // this control itself in DropdownList style.
            if (ComboStyle != ComboStyleEnum.DropdownList)
            {
                if (_contentCtrl != null)
                    _contentCtrl.Focus();
            }
            else
                Focus();
        }

        /// <summary>
        /// Hook called for each non-null list control before it is placed. Here it does nothing.
        /// </summary>
        internal virtual void OnDropDownAttached(Control c)
        {

        }

        internal Control DropDownControl
        {
            get
            {
                // In SimpleCombo style the embedded field holds the list; otherwise the popup form
                // does.
                if (_dropdownControl != null)
                    return _dropdownControl;
                if (dropDownHost != null)
                    return dropDownHost.DropDownControl;
                return null;
            }
            set
            {
                // The style at the time of assignment decides where the list goes. ComboStyle
                // therefore detaches and reattaches the list around a style change that involves
                // SimpleCombo.
                if (value != null)
                    OnDropDownAttached(value);
                if (this.ComboStyle == ComboStyleEnum.SimpleCombo)
                {
                    if (_dropdownControl != null)
                    {
                        SuspendLayout();
                        _dropdownControl.MouseDown -= new System.Windows.Forms.MouseEventHandler(OnSimpleGridMouseDown);
                        Controls.Remove(_dropdownControl);
                        ResumeLayout(false);
                    }
                    _dropdownControl = value;
                    if (_dropdownControl != null)
                    {
                        _dropdownControl.MouseDown += new System.Windows.Forms.MouseEventHandler(OnSimpleGridMouseDown);
                        Controls.Add(_dropdownControl);
                    }
                }
                else
                {
                    // Clearing the embedded field keeps it null outside SimpleCombo. The popup
                    // also gets this control's Site so designer services reach the list.
                    _dropdownControl = null;
                    if (dropDownHost != null)
                    {
                        dropDownHost.DropDownControl = value;
                        ((Component)dropDownHost).Site = this.Site;
                    }
                }
            }
        }

        //------------------------------------

        [C1Category("Behavior")]
        [DefaultValue(true)]
        [C1Description("Determines whether or not the combo height can be resized.")]
        public virtual bool AutoSize
        {
            get
            {
                return _autoSize;
            }
            set
            {
                if (value != _autoSize)
                {
                    // Only takes effect when the value changes; UpdateHeight then recomputes the
                    // height from ContentHeight.
                    _autoSize = value;
                    UpdateHeight();
                }
            }
        }

        //------------------------------------

        [C1Category("Appearance")]
        [C1Description("When True, applies right to left text functionality.")]
        public override RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }
            set
            {
                // Right-to-left is pushed down to both child controls. The relayout then mirrors
                // the button to the left edge in DoLayout, and GetPopupLocation swaps left and
                // right positions.
                base.RightToLeft = value;
                Control ctrl = this.DropDownControl;
                if (_contentCtrl != null)
                    _contentCtrl.RightToLeft = value;
                if (ctrl != null)
                    ctrl.RightToLeft = value;
                PerformLayout();
            }
        }

        [C1Category("Appearance")]
        [DefaultValue(BorderStyle.Fixed3D)]
        [C1Description("Returns or sets the border style for the control.")]
        public BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                if (value != _borderStyle)
                {
                    // A new border style changes borderOffset (0, 2 or 3 pixels), so the height is
                    // recomputed. With AutoSize off, SetBoundsCore is re-run with the current
                    // height. For example, a height of 21 with FixedSingle gives _contentHeight 21
                    // - 4 = 17. The Invalidate call runs even when the value is unchanged.
                    _borderStyle = value;
                    OnBorderStyleChanged(EventArgs.Empty);
                    if (_autoSize)
                        UpdateHeight();
                    else
                    {
                        this.SetBoundsCore(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height, BoundsSpecified.Height);
                        PerformLayout();
                    }
                }
                Invalidate();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the width for the combo button.")]
        public int ButtonWidth
        {
            get
            {
                return _buttonWidth;
            }
            set
            {
                // Values below 4 are ignored without an error, and the last valid width is kept.
                if (value < 4)
                    return;
                if (value != _buttonWidth)
                {
                    _buttonWidth = value;
                    // OnLayout is called directly rather than through PerformLayout, so the
                    // rectangles and child bounds update at once.
                    OnLayout(new LayoutEventArgs(null, string.Empty));
                }
            }
        }

        //------------------------------------

        [C1Category("Appearance")]
        [DefaultValue(ComboStyleEnum.DropdownCombo)]
        [C1Description("Returns or sets a value indicating the display type and behavior of the control.")]
        public ComboStyleEnum ComboStyle
        {
            get
            {
                return _comboStyle;
            }
            set
            {
                if (value != _comboStyle)
                {
                    try
                    {
                        // The list is saved and detached while the old style is still in force, so
                        // the DropDownControl setter clears the right holder. It is then
                        // reattached under the new style, which moves it between the popup and the
                        // embedded child.
                        Control dc = this.DropDownControl;
                        ComboStyleEnum oldStyle = _comboStyle;
                        if (value == ComboStyleEnum.SimpleCombo ||
                            oldStyle == ComboStyleEnum.SimpleCombo)
                            this.DropDownControl = null;
                        _comboStyle = value;
                        if (value == ComboStyleEnum.SimpleCombo ||
                            oldStyle == ComboStyleEnum.SimpleCombo)
                        {
                            this.SuspendLayout();
                            this.DropDownControl = dc;
                            this.ResumeLayout(false);
                            // The height is recomputed because in SimpleCombo style it includes
                            // the embedded list and the gap.
                            UpdateHeight();
                        }
                        // The attach hook runs again when DropdownList is entered or left, because
                        // that style changes whether the content control receives focus.
                        if (value == ComboStyleEnum.DropdownList ||
                            oldStyle == ComboStyleEnum.DropdownList)
                            OnContentAttached(_contentCtrl);
                        OnComboBoxStyleChanged(EventArgs.Empty);
                    }
                    catch { }
                }
            }
        }

        [C1Description("Gets or sets the shortcut menu associated with the control.")]
        public override ContextMenu ContextMenu
        {
            get
            {
                // The menu is stored on both the content control and this control. The getter
                // prefers the content control's menu, which OnContentCtrlMouseDown shows on a
                // right click.
                if (_contentCtrl != null)
                    return _contentCtrl.ContextMenu;
                return base.ContextMenu;
            }
            set
            {
                if (_contentCtrl != null)
                    _contentCtrl.ContextMenu = value;
                base.ContextMenu = value;
            }
        }

        [C1Description("Returns or sets whether the drop-down window is visible.")]
        [Browsable(false)]
        [DefaultValue(false)]
        [C1Category("Display")]
        public bool DroppedDown
        {
            get
            {
                return _droppedDown;
            }
            set
            {
                if (value != _droppedDown)
                {
                    // In SimpleCombo style the list is always visible, so only the flag changes.
                    // In the other styles PerformDropDown and PerformCloseUp decide, and they may
                    // leave the flag as it was (no list, or BeforeOpen canceled).
                    if (this.ComboStyle == ComboStyleEnum.SimpleCombo)
                        _droppedDown = value;
                    else
                    {
                        if (value)
                            PerformDropDown();
                        else
                            PerformCloseUp();
                    }
                }
            }
        }

        //------------------------------------

        public override bool Focused
        {
            get
            {
                // Uses this class's ContainsFocus, so focus inside the popup form also counts as
                // focused.
                return this.ContainsFocus;
            }
        }

        //------------------------------------

        [DefaultValue(FlatModeEnum.Standard)]
        [C1Category("Appearance")]
        [C1Description("Controls the 3D look of the combo box.")]
        public FlatModeEnum FlatStyle
        {
            get
            {
                return _flatMode;
            }
            set
            {
                if (value != _flatMode)
                {
                    _flatMode = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(2)]
        [C1Description("Returns or sets the length between the edit portion and the dropdown portion of the combo box.")]
        [C1Category("Display")]
        public int GapHeight
        {
            get
            {
                return _gapHeight;
            }
            set
            {
                // Negative gaps throw; zero is allowed and removes the gap. A change triggers
                // relayout, which moves the embedded list in SimpleCombo style.
                if (value < 0)
                    throw new ArgumentNullException();
                if (value != _gapHeight)
                {
                    _gapHeight = value;
                    PerformLayout();
                }
            }
        }

        public bool ContainsFocus
        {
            get
            {
                // This declaration hides the base property. It also reports focus in the popup
                // form, which is a separate top-level window and not a child of this control.
                if (base.ContainsFocus)
                    return true;
                if (dropDownHost != null && dropDownHost.ContainsFocus)
                    return true;
                return false;
            }
        }

        public virtual int ContentHeight
        {
            get
            {
                // Reading the value with AutoSize on and content attached overwrites the stored
                // height with the content font height plus 2. For example, a font height of 13
                // gives 15.
                if (_autoSize && _contentCtrl != null)
                    _contentHeight = _contentCtrl.Font.Height + 2;
                return _contentHeight;
            }
            set
            {
                // Ignored while AutoSize is on in the non-simple styles, because SetBoundsCore and
                // the getter take the height from the font there.
                if (AutoSize && ComboStyle != ComboStyleEnum.SimpleCombo)
                    return;
                if (value != _contentHeight)
                {
                    _contentHeight = value;
                    UpdateHeight();
                }
            }
        }

        [DefaultValue(100)]
        [C1Category("Display")]
        [C1Description("Returns or sets the height of the dropped down.")]
        public virtual int DropDownHeight
        {
            get
            {
                // Read-only here. PerformDropDown applies it to the list before each opening.
                return _dropDownHeight;
            }
        }

        [C1Category("Display")]
        [DefaultValue(0)]
        [C1Description("Returns or sets the width of the dropped down.")]
        public virtual int DropDownWidth
        {
            get
            {
                return _dropDownWidth;
            }
            set
            {
                // Zero means the popup list uses this control's own width; see GetDropDownWidth.
                if (value != _dropDownWidth)
                    _dropDownWidth = value;
            }
        }

        [C1Description("Returns or sets the dropdown position.")]
        [DefaultValue(DropdownPositionEnum.DefaultPosition)]
        [C1Category("Display")]
        public DropdownPositionEnum DropdownPosition
        {
            get
            {
                return _dropdownPosition;
            }
            set
            {
                // Undefined enum values throw. When the popup is open it is moved to the new
                // position right away.
                if (!Enum.IsDefined(typeof(DropdownPositionEnum), value))
                    throw new InvalidEnumArgumentException("value", (int)value, typeof(DropdownPositionEnum));

                if (value != _dropdownPosition)
                {
                    _dropdownPosition = value;
                    if (this.ComboStyle != ComboStyleEnum.SimpleCombo && this.DroppedDown)
                        dropDownHost.Location = this.GetPopupLocation();
                }
            }
        }

        #endregion Public Properties

        //------------------------------------
        #region Protected Methods (9) 

        protected override bool ProcessKeyPreview(ref Message m)
        {
            // Returns false without calling the base, so key messages of child controls are not
            // previewed here and go on to the child.
            return false;
        }

        public override bool PreProcessMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:
                    Keys key;
                    // The virtual key code from wParam is combined with the modifier keys held at
                    // this moment.
                    KeyEventArgs keyArgs = new KeyEventArgs((Keys)((int)m.WParam) | Control.ModifierKeys);
                    key = (Keys)((int)m.WParam) | Control.ModifierKeys;
                    // Outside DropdownList style, an unhandled key down is raised as this
                    // control's key event. IsInputKey rejects only Tab, Enter and Escape, and
                    // Enter and Escape are allowed explicitly, so this covers all keys but Tab.
                    // The dropdown key logic runs afterwards.
                    if (ComboStyle != ComboStyleEnum.DropdownList && m.Result == IntPtr.Zero)
                    {
                        Keys keyCode = key & Keys.KeyCode;
                        if (keyCode == Keys.Enter || keyCode == Keys.Escape || IsInputKey(key))
                        {
                            bool ret = ProcessKeyMessage(ref m);
                            HandleDropDownKey(keyArgs);
                            return ret;
                        }
                    }
                    // Tab, DropdownList keys and messages already handled get only the dropdown
                    // key logic before base processing.
                    HandleDropDownKey(keyArgs);
                    break;
                case WM_KEYUP:
                case WM_SYSKEYUP:
                    // Key up is raised as this control's event when nothing has handled the
                    // message yet.
                    if (m.Result == IntPtr.Zero)
                        return ProcessKeyMessage(ref m);
                    break;
                case WM_CHAR:
                case WM_SYSCHAR:
                case WM_IME_CHAR:
                    char c = (char)(int)m.WParam;
                    // Escape that arrives after Escape closed the dropdown on key down is consumed
                    // here, so it does not reach the content control.
                    if (c == '\x1B' && _auxDown)
                        return true;

                    // Characters are raised as key events except in DropdownList style.
                    // IsInputChar excludes Escape while the dropdown is open.
                    if (ComboStyle != ComboStyleEnum.DropdownList && IsInputChar(c) && m.Result == IntPtr.Zero)
                        return ProcessKeyMessage(ref m);
                    break;
            }
            return base.PreProcessMessage(ref m);
        }

        protected virtual void OnOpen(EventArgs e)
        {
            // The raise methods below invoke the matching backing delegate only when a handler is
            // attached.
            if (_fonOpen != null)
                _fonOpen(this, e);
        }

        protected virtual void OnBeforeOpen(CancelEventArgs e)
        {
            if (_fonBeforeOpen != null)
                _fonBeforeOpen(this, e);
        }

        protected virtual void OnClose(EventArgs e)
        {
            if (_fonClose != null)
                _fonClose(this, e);
        }

        protected virtual void OnBorderStyleChanged(EventArgs e)
        {
            if (_fonBorderStyleChanged != null)
                _fonBorderStyleChanged(this, e);
        }

        protected virtual void OnComboBoxStyleChanged(EventArgs e)
        {
            if (_fonComboBoxStyleChanged != null)
                _fonComboBoxStyleChanged(this, e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The height can depend on the content font and border only once a handle exists, so
            // it is recomputed here.
            UpdateHeight();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            this.SuspendLayout();
            // When the content control changed its own size, its new height is adopted as
            // ContentHeight. The setter ignores this while AutoSize is on in the non-simple
            // styles.
            if (_contentCtrl != null &&
                levent.AffectedControl == _contentCtrl && levent.AffectedProperty == "Size")
                this.ContentHeight = _contentCtrl.Height;

            DoLayout();

            if (_contentCtrl != null)
                _contentCtrl.Bounds = _contentDrawRect;

            // In SimpleCombo style the list sits below the content strip and gap and fills the
            // rest. For example, height 200, Fixed3D (offset 3), content 15 and gap 2 put the list
            // at top 3 + 15 + 2 = 20, with height 200 - 6 - 15 - 2 = 177 and width Width - 6.
            if (this.ComboStyle == ComboStyleEnum.SimpleCombo && _dropdownControl != null)
            {
                Rectangle rect = _contentDrawRect;
                rect.Offset(0, _contentDrawRect.Height + _gapHeight);
                rect.Width = this.Width - borderOffset * 2;
                rect.Height = this.Height - borderOffset * 2 - _contentDrawRect.Height - this._gapHeight;
                _dropdownControl.Bounds = rect;
                _dropdownControl.Show();
            }
            this.Refresh();
            this.ResumeLayout(false);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // The flag is cleared again before returning. It tells WM_SETFOCUS not to push focus
            // into the content control while dialog navigation runs.
            _processingDialogKey = true;
            // For Shift+Tab with a visible content control, base dialog processing runs one extra
            // time before the normal call.
            if (keyData == (Keys.Shift | Keys.Tab) &&
                _contentCtrl != null && _contentCtrl.Visible)
            {
                base.ProcessDialogKey(keyData);
            }

            bool ret = base.ProcessDialogKey(keyData);
            _processingDialogKey = false;
            return ret;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Tab, Enter and Escape stay dialog keys. Every other key counts as input, which
            // PreProcessMessage relies on.
            Keys key = (keyData & Keys.KeyCode);
            if (key == Keys.Tab)
                return false;
            if (key == Keys.Enter)
                return false;
            if (key == Keys.Escape)
                return false;
            return true;
        }

        protected override bool IsInputChar(char charCode)
        {
            // Escape is not an input character while the list is open, so PreProcessMessage does
            // not raise it as a key press.
            if (charCode == (char)Keys.Escape && this.DroppedDown)
                return false;
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            HandleDropDownKey(e);
        }

        internal void HandleDropDownKey(KeyEventArgs e)
        {
            // _auxDown is cleared on each call and set again only when this key closes the
            // dropdown.
            _auxDown = false;
            if (ComboStyle == ComboStyleEnum.SimpleCombo || !this.DroppedDown)
                return;
            // When the dropdown is open, Tab or Escape closes it. Any other key assigns true to an
            // already open dropdown, which changes nothing.
            bool pd = false;
            Keys key = (e.KeyData & Keys.KeyCode);
            if (key == Keys.Tab)
                pd = true;
            if (key == Keys.Escape)
                pd = true;
            _auxDown = pd;
            this.DroppedDown = !pd;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // The button is shown hot when the pointer enters directly over it.
            if (MouseInComboButton())
            {
                ListStateFlags state = _controlState;
                state |= ListStateFlags.MouseInsideButton;
                ControlState = state;
            }

            // MouseEnter is raised only once until OnMouseLeave sees the pointer truly outside, so
            // passing over the child control does not repeat it.
            if (_mouseEnterPending)
            {
                _mouseEnterPending = false;
                base.OnMouseEnter (e);
            }
            
            ResetContentColor();
        }

        internal virtual void ResetContentColor()
        {
            if (_contentCtrl == null)
                return;
            // The content background is set back to the system window color whenever the pointer
            // enters, leaves or moves.
            _contentCtrl.BackColor = SystemColors.Window;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            ListStateFlags state = _controlState;
            state &= ~ListStateFlags.MouseInsideButton;
            ControlState = state;

            // The live cursor position is checked. Leaving into the content child, which is still
            // inside the client area, does not raise MouseLeave.
            Point ps = System.Windows.Forms.Control.MousePosition;
            ps = this.PointToClient(ps);
            if (!this.ClientRectangle.Contains(ps))
            {
                _mouseEnterPending = true;
                base.OnMouseLeave(e);
            }

            ResetContentColor();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Presses are ignored in SimpleCombo style, when disabled or read-only, or when
            // CheckFaultyControl asks to preserve focus.
            if (ComboStyle == ComboStyleEnum.SimpleCombo || !this.Enabled || ReadOnly)
                return;
            if (ShouldPreserveFocus())
                return;
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // The hit area is the button. If there is no content control or it is hidden, the
                // content strip and button together are used. For example, content (3,3,97,15) and
                // button (101,2,18,17) give (3,3,115,15).
                Rectangle rect = _buttonRect;
                if (_contentCtrl == null || !_contentCtrl.Visible)
                    rect = new Rectangle(
                        Math.Min(_contentDrawRect.Left, _buttonRect.Left),
                        _contentDrawRect.Top,
                        _contentDrawRect.Width + _buttonRect.Width,
                        _contentDrawRect.Height);

                if (rect.Contains(e.X, e.Y) && !DroppedDown)
                {
                    // The button is drawn pressed only when the press is on the button itself.
                    // Capture is taken so the matching move and release come back here.
                    if (_buttonRect.Contains(e.X, e.Y))
                        ControlState = (ListStateFlags.Pressed |
                            ListStateFlags.MouseInsideButton);
                    base.Capture = true;
                    DroppedDown = true;
                }
                else if (DroppedDown)
                {
                    DroppedDown = false;
                    return;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (ComboStyle == ComboStyleEnum.SimpleCombo || !this.Enabled || ReadOnly)
                return;
            if (ShouldPreserveFocus())
                return;
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Releasing over the button clears its pressed and hot flags.
                if (_buttonRect.Contains(e.X, e.Y))
                {
                    ListStateFlags state = _controlState;
                    state &= ~(ListStateFlags.Pressed);
                    state &= ~ListStateFlags.MouseInsideButton;
                    ControlState = state;
                }
            }
            // While open, mouse capture moves to the list so it receives the following mouse
            // input.
            if (DroppedDown && DropDownControl != null)
                DropDownControl.Capture = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _mouseEnterPending = false;
            base.OnMouseMove(e);
            if (ComboStyle == ComboStyleEnum.SimpleCombo || !this.Enabled || ReadOnly)
                return;

            // Hot state follows the live cursor position, not the event coordinates.
            bool result = MouseInComboButton();
            ListStateFlags state = _controlState;
            if (result)
                state |= ListStateFlags.MouseInsideButton;
            else
                state &= ~ListStateFlags.MouseInsideButton;

            // During a captured left drag the button looks pressed only while the pointer is over
            // it. Once the pointer enters the open list, capture moves to the list.
            if (base.Capture)
            {
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                {
                    if (result)
                        state |= ListStateFlags.Pressed;
                    else
                        state &= ~ListStateFlags.Pressed;
                }
                ControlState = state;
                Control ctrl = this.DropDownControl;
                if (ctrl != null && ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
                {
                    Point ptContent = this.PointToScreen(new Point(e.X, e.Y));
                    Point ptDrop = ctrl.PointToClient(ptContent);
                    if (ctrl.ClientRectangle.Contains(ptDrop))
                        ctrl.Capture = true;
                }
            }
            else
                ControlState = state;
            ResetContentColor();
        }

        internal bool IsSystemFlatStyle
        {
            get
            {
                // Themed drawing is used only when FlatStyle is System and visual styles are
                // active.
                return _flatMode == FlatModeEnum.System && ThemeRenderer.IsThemed;
            }
        }

        protected virtual Point GetPopupLocation()
        {
            Control dp = this.DropDownControl;
            if (dp == null)
                return Point.Empty;
            // DefaultPosition acts as RightDown. Under right-to-left layout the Left and Right
            // variants are swapped.
            DropdownPositionEnum ddPos = _dropdownPosition;
            if (ddPos == DropdownPositionEnum.DefaultPosition)
                ddPos = DropdownPositionEnum.RightDown;
            if (RightToLeft == RightToLeft.Yes)
            {
                switch (ddPos)
                {
                    case DropdownPositionEnum.RightDown:
                        ddPos = DropdownPositionEnum.LeftDown;
                        break;
                    case DropdownPositionEnum.RightUp:
                        ddPos = DropdownPositionEnum.LeftUp;
                        break;
                    case DropdownPositionEnum.LeftDown:
                        ddPos = DropdownPositionEnum.RightDown;
                        break;
                    case DropdownPositionEnum.LeftUp:
                        ddPos = DropdownPositionEnum.RightUp;
                        break;
                }
            }
            Rectangle rectScreen = Screen.GetWorkingArea(this);
            Point point = Point.Empty;
            // Down positions open below the control and gap. If the list would cross the bottom of
            // the working area, it opens above unless that crosses the top. For example, screen y
            // 700, height 21, gap 2 and list 100 with bottom 768 give 823 > 768, so the top
            // becomes 700 - 102 = 598.
            if (ddPos == DropdownPositionEnum.RightDown ||
                ddPos == DropdownPositionEnum.LeftDown)
            {
                point = new Point(0, this.Height + GapHeight);
                int i = PointToScreen(point).Y + dp.Height;
                if (i > rectScreen.Bottom)
                {
                    point = Point.Empty;
                    point.Offset(0, -(dp.Height + GapHeight));
                    if (PointToScreen(point).Y < rectScreen.Top)
                        point = new Point(0, this.Height + GapHeight);
                }

                // Right variants line up the right edges. A 121-pixel control with a 200-pixel
                // list shifts the list by -79.
                if (ddPos == DropdownPositionEnum.RightDown)
                    point.Offset(this.Width - dp.Width, 0);
            }
            else
            {
                // Up positions mirror the down case: above first, then below if the top is
                // crossed, then back above if below does not fit either.
                point = new Point(0, -(dp.Height + GapHeight));
                int j = PointToScreen(point).Y;
                if (j < rectScreen.Top)
                {
                    point = new Point(0, this.Height + GapHeight);
                    if (PointToScreen(point).Y + dp.Height > rectScreen.Bottom)
                        point = new Point(0, -(dp.Height + GapHeight));
                }

                if (ddPos == DropdownPositionEnum.RightUp)
                    point.Offset(this.Width - dp.Width, 0);
            }
            // After converting to screen coordinates the popup is pushed left to fit the right
            // edge, then right to fit the left edge, so the left edge wins for wide lists.
            point = PointToScreen(point);
            if (point.X + dp.Width > rectScreen.Right)
                point.X = rectScreen.Right - dp.Width;
            if (point.X < rectScreen.Left)
                point.X = rectScreen.Left;

            return point;
        }

        protected virtual void PerformDropDown()
        {
            // Does nothing without a popup list or when already open. A BeforeOpen handler can
            // cancel before anything changes.
            if (dropDownHost != null && dropDownHost.DropDownControl != null && !this.DroppedDown)
            {

                CancelEventArgs ce = new CancelEventArgs();
                OnBeforeOpen(ce);

                if (ce.Cancel)
                    return;

                // Width comes from GetDropDownWidth, where zero means the control width. Height
                // comes from DropDownHeight.
                dropDownHost.DropDownControl.Width = GetDropDownWidth();
                dropDownHost.DropDownControl.Height = DropDownHeight;
                 
                dropDownHost.ShowDropDown(GetPopupLocation());
                // After showing, this control's window is made the popup's owner through the
                // GWL_HWNDPARENT index.
                NativeMethods.SetWindowLong(dropDownHost.Handle, GWL_HWNDPARENT, (uint)(int)this.Handle);

                // The flag is set before focus moves, so focus handlers that run during the move
                // see the dropdown as open.
                _droppedDown = true;

                isOpening = true;
                if (ComboStyle != ComboStyleEnum.DropdownList)
                {
                    if (_contentCtrl != null)
                        _contentCtrl.Focus();
                }
                else
                    this.Focus();

                OnOpen(EventArgs.Empty);
                this.Invalidate();

                isOpening = false;
            }
        }

        protected virtual void PerformCloseUp()
        {
            if (dropDownHost != null && dropDownHost.DropDownControl != null && this.DroppedDown)
            {
                // Capture is released from the list and from this control before hiding, so
                // neither keeps taking mouse input after closing.
                if (dropDownHost.DropDownControl.Capture == true)
                    dropDownHost.DropDownControl.Capture = false;

                if (base.Capture == true)
                    base.Capture = false;

                _droppedDown = false;

                dropDownHost.Hide();

                OnClose(EventArgs.Empty);
                this.Invalidate();
            }
        }

        private void DrawBoundary(Graphics g)
        {
            // FixedSingle draws a one-pixel dark frame. Fixed3D is sunken, or themed when
            // IsSystemFlatStyle holds; in SimpleCombo style the themed edit border surrounds only
            // the content strip. Other border styles draw nothing.
            if (this.BorderStyle == BorderStyle.FixedSingle)
                ControlPaint.DrawBorder(g, this.ClientRectangle, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
            else if (this.BorderStyle == BorderStyle.Fixed3D)
            {
                if (IsSystemFlatStyle)
                {
                    // The themed border is drawn disabled when the control is disabled or
                    // read-only.
                    bool enabled = this.Enabled && !this.ReadOnly;
                    if (_comboStyle == ComboStyleEnum.SimpleCombo)
                    {
                        ControlPaint.DrawBorder3D(g, this.ClientRectangle, Border3DStyle.Sunken);
                        this.themeRenderer.DrawEditBorder(g, _contentDrawRect, enabled);
                    }
                    else
                        this.themeRenderer.DrawEditBorder(g, this.ClientRectangle, enabled);
                }
                else
                {
                    ControlPaint.DrawBorder3D(g, this.ClientRectangle, Border3DStyle.Sunken);
                }
            }
        }

        private bool MouseInComboButton()
        {
            if (_comboStyle == ComboStyleEnum.SimpleCombo)
                return false;
            // Checks current mouse cursor position
            Point p = System.Windows.Forms.Control.MousePosition;
            // Uses the current cursor position in client coordinates. It is false in SimpleCombo
            // style, which has no button.
            p = this.PointToClient(p);
            return _buttonRect.Contains(p);
        }

        internal bool IsMouseOverControl()
        {
            if (_comboStyle == ComboStyleEnum.SimpleCombo)
                return false;
            // Checks current mouse cursor position
            Point p = System.Windows.Forms.Control.MousePosition;
            // True while the cursor is inside the client area. It is false in SimpleCombo style.
            p = this.PointToClient(p);
            return this.ClientRectangle.Contains(p);
        }

        //----------------------------
        internal Rectangle GetButtonRectangle()
        {
            // Empty in SimpleCombo style, where DoLayout already clears the button rectangle.
            return this.ComboStyle != ComboStyleEnum.SimpleCombo ? _buttonRect : System.Drawing.Rectangle.Empty;
        }
        //---------------------------------
        internal System.Drawing.Rectangle GetContentRectangle()
        {
            return _contentDrawRect;
        }
        //----------------------------------
        private void DrawButtonArea(Graphics g)
        {
            if (ComboStyle == ComboStyleEnum.SimpleCombo)
                return;
            // Nothing is drawn when layout has produced an empty button.
            if (_buttonRect.Width <= 0 || _buttonRect.Height <= 0)
                return;
            ListStateFlags s = _controlState;
            if (!Enabled)
                s |= ListStateFlags.Disabled;
            if (IsSystemFlatStyle)
            {
                ThemeItemState state = ThemeItemState.Normal;
                // The theme state is chosen in priority order: Disabled, then Pressed, then Hot,
                // then Normal.
                if ((s & ListStateFlags.Disabled) != 0)
                    state = ThemeItemState.Disabled;
                else
                {
                    if ((s & ListStateFlags.MouseInsideButton) != 0)
                        state = ThemeItemState.Hot;
                    if ((s & ListStateFlags.Pressed) != 0)
                        state = ThemeItemState.Pressed;
                }
                int borderOffsetT = borderOffset;
                Rectangle r = _buttonRect;
                // With a border thicker than one pixel, the themed button is grown one pixel at
                // top and bottom.
                if (borderOffsetT > 1)
                    r.Inflate(0, 1);
                this.themeRenderer.DrawComboBox(g, r, state);
            }
            else
                FlatModePainter.PaintComboButton(g, _flatMode, _buttonRect, s, new ColorScheme());
        }

        private void DrawGap(Graphics g)
        {
            if (ComboStyle != ComboStyleEnum.SimpleCombo)
                return;
            if (_gapRect.Width <= 0 || _gapRect.Height <= 0)
                return;
            // Only in SimpleCombo style: the strip between content and list is filled with the
            // parent's background color.
            SolidBrush b = new SolidBrush(Parent.BackColor);
            g.FillRectangle(b, _gapRect);
            b.Dispose();
        }

        internal virtual void OnDrawContent(Graphics g, Rectangle rect, bool focused)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (_contentCtrl != null)
            {
                // The background is the content color, or the Control color when disabled or
                // read-only. It is cleared first, so the gap, border and button drawn afterwards
                // sit on top.
                Color c = _contentCtrl.BackColor;
                if (!Enabled || ReadOnly)
                    c = SystemColors.Control;
                e.Graphics.Clear(c);
            }
            else
                e.Graphics.Clear(Enabled ? SystemColors.Window : SystemColors.Control);

            this.DrawGap(e.Graphics);
            this.DrawBoundary(e.Graphics);
            this.DrawButtonArea(e.Graphics);
            // The content hook draws last, with the focus state taken from Focused, which includes
            // the popup.
            this.OnDrawContent(e.Graphics, _contentDrawRect, this.Focused);
        }

        private int borderOffset
        {
            get
            {
                // Border thickness in pixels used by layout, height and painting: 2 for
                // FixedSingle, 3 for Fixed3D, 0 otherwise.
                switch (_borderStyle)
                {
                    case BorderStyle.FixedSingle:
                        return 2;
                    case BorderStyle.Fixed3D:
                        return 3;
                    default:
                        return 0;
                }
            }
        }

        private void DoLayout()
        {
            // For a 121 by 21 control with Fixed3D (offset 3), content height 15 and button width
            // 18: content (3,3,115,15), button first (2,2,18,17), gap (3,18,115,2). Then content
            // width 115 - 18 = 97, and the button x is 121 - 18 - 3 + 1 = 101.
            int offset = this.borderOffset;
            _contentDrawRect = this.ClientRectangle;
            _contentDrawRect.Inflate(-offset, -offset);
            _contentDrawRect.Height = _contentHeight;

            _buttonRect = _contentDrawRect;
            _buttonRect.Inflate(1, 1);
            _buttonRect.Width = ButtonWidth;

            _gapRect = _contentDrawRect;
            _gapRect.Offset(0, _contentDrawRect.Height);
            _gapRect.Height = _gapHeight;

            // SimpleCombo style has no button, so the content keeps its full width.
            if (ComboStyle == ComboStyleEnum.SimpleCombo)
                _buttonRect = Rectangle.Empty;
            else
                _contentDrawRect.Width -= ButtonWidth;

            if (this.RightToLeft == RightToLeft.Yes)
            {
                // Right-to-left moves the content right by the button width and puts the button
                // one pixel inside the top-left border corner.
                _contentDrawRect.Offset(_buttonRect.Width, 0);
                _buttonRect.Location = new Point(offset - 1, offset - 1);
            }
            else
                _buttonRect.Location = new Point(
                    this.ClientRectangle.Width - ButtonWidth - offset + 1, offset - 1);
        }

        private ListStateFlags ControlState
        {
            get
            {
                return _controlState;
            }
            set
            {
                // Repaints only on a real change and only when a button exists.
                if (value != _controlState)
                {
                    _controlState = value;
                    if (!_buttonRect.IsEmpty)
                        Invalidate();
                }
            }
        }

        internal virtual int GetDropDownWidth()
        {
            // Zero falls back to the current control width.
            if (_dropDownWidth == 0)
                return Width;
            return _dropDownWidth;
        }

        internal void UpdateHeight()
        {
            // Border on both sides plus the content height, for example 15 + 2*3 = 21. SimpleCombo
            // style also adds the embedded list and the gap. Setting Height goes through
            // SetBoundsCore.
            int height = ContentHeight + borderOffset * 2;
            if (ComboStyle == ComboStyleEnum.SimpleCombo && _dropdownControl != null)
            {
                height += _dropdownControl.Height;
                height += GapHeight;
            }
            this.Height = height;
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // In the non-simple styles a height change is intercepted. With AutoSize on, the
            // height is forced from ContentHeight. With it off, the new height sets the content
            // height, for example 30 - 6 = 24 with Fixed3D. SimpleCombo heights pass through
            // unchanged.
            if (ComboStyle != ComboStyleEnum.SimpleCombo)
                if ((specified & BoundsSpecified.Height) > 0 || specified == BoundsSpecified.None)
                {
                    if (_autoSize)
                        height = ContentHeight + borderOffset * 2;
                    else
                        _contentHeight = height - borderOffset * 2;
                }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        private void OnContentControlHandleCreated(object sender, EventArgs e)
        {
            // The content handle is handed to the registry together with this control, except at
            // design time.
            if (!this.DesignMode)
                _handleRegistry.MS(((Control)sender).Handle, this);
        }

        private void OnContentControlHandleDestroyed(object sender, EventArgs e)
        {
            // Skipped at design time, like the registration above.
            if (!this.DesignMode)
                _handleRegistry.MT();
        }

        private void OnContentCtrlMouseDown(ref Message m, MouseButtons mb, int count)
        {
            // lParam holds the pointer position relative to the content control in its low and
            // high words. It is converted through screen coordinates into this control's client
            // coordinates.
            int lp = NativeMethods.LoWordFromIntPtr(m.LParam);
            int tp = NativeMethods.HiWordFromIntPtr(m.LParam);
            Point pt = new Point(lp, tp);
            Point ptScreen = _contentCtrl.PointToScreen(pt);
            Point ptThis = this.PointToClient(ptScreen);
            if (count == 1)
                this.OnMouseDown(new MouseEventArgs(mb, count, ptThis.X, ptThis.Y, 0));
            // A right press shows the context menu at the translated point, after MouseDown has
            // run.
            if (mb == MouseButtons.Right && this.ContextMenu != null)
                this.ContextMenu.Show(this, ptThis);
            // _dbl is reset on each press and set only when a double click is raised, which stops
            // the next release from raising Click.
            _dbl = false;
            if (count == 2 && GetStyle(ControlStyles.StandardDoubleClick))
            {
                OnDoubleClick(EventArgs.Empty);
                _dbl = true;
            }
        }

        private void OnContentCtrlMouseUp(ref Message m, MouseButtons mb)
        {
            int lp = NativeMethods.LoWordFromIntPtr(m.LParam);
            int tp = NativeMethods.HiWordFromIntPtr(m.LParam);
            Point pt = new Point(lp, tp);
            Point ptScreen = _contentCtrl.PointToScreen(pt);
            Point ptThis = PointToClient(ptScreen);
            // Click is raised only for a release inside this control that did not finish a double
            // click. MouseUp follows with a click count of zero.
            if (GetStyle(ControlStyles.StandardClick))
            {
                if (ClientRectangle.Contains(ptThis) && !_dbl)
                    OnClick(EventArgs.Empty);
            }
            OnMouseUp(new MouseEventArgs(mb, 0, ptThis.X, ptThis.Y, 0));
        }

        private void OnContentCtrlMouseHover(ref Message m)
        {
            OnMouseHover(EventArgs.Empty);
        }

        private void OnContentCtrlMouseMove(ref Message m)
        {
            int lp = NativeMethods.LoWordFromIntPtr(m.LParam);
            int tp = NativeMethods.HiWordFromIntPtr(m.LParam);
            Point pt = new Point(lp, tp);
            Point ptScreen = _contentCtrl.PointToScreen(pt);
            Point ptThis = this.PointToClient(ptScreen);
            // The buttons held at this moment are reported, because a move message carries no
            // button.
            OnMouseMove(new MouseEventArgs(MouseButtons, 0, ptThis.X, ptThis.Y, 0));
        }

        private void OnContentCtrlMouseWheel(ref Message m)
        {
            int lp = NativeMethods.LoWordFromIntPtr(m.LParam);
            int tp = NativeMethods.HiWordFromIntPtr(m.LParam);
            // The wheel delta is in the high word of wParam. Deltas beyond ±1024 are dropped
            // without raising MouseWheel.
            int delta = NativeMethods.HiWordFromIntPtr(m.WParam);
            if (delta > 1024 || delta < -1024)
                return;
            Point pt = new Point(lp, tp);
            Point ptScreen = _contentCtrl.PointToScreen(pt);
            Point ptThis = this.PointToClient(ptScreen);
            OnMouseWheel(new MouseEventArgs(MouseButtons, 0, ptThis.X, ptThis.Y, delta));
        }

        private bool AllowFocusInChild(Control p, IntPtr handle)
        {
            // Depth-first search of the control tree for the handle. Controls without a created
            // handle are not compared, but their children are still searched.
            if (p.IsHandleCreated && p.Handle == handle)
                return true;
            foreach (Control c in p.Controls)
            {
                bool ret = AllowFocusInChild(c, handle);
                if (ret)
                    return true;
            }
            return false;
        }

        internal virtual bool IsOwnHandle(IntPtr handle)
        {
            // True when the handle belongs to this control, the content control, the popup form or
            // the embedded list, or to any of their descendants. The focus handlers test the other
            // window of a focus change with it, so focus moving inside the combo raises no focus
            // events.
            if (handle == this.Handle)
                return true;
            if (_contentCtrl != null && AllowFocusInChild(_contentCtrl, handle))
                return true;
            if (dropDownHost != null && AllowFocusInChild(dropDownHost, handle))
                return true;
            if (_dropdownControl != null && AllowFocusInChild(_dropdownControl, handle))
                return true;
            return false;
        }

        private void OnContentCtrlGotFocus(ref Message m)
        {
            if (IsOwnHandle(m.WParam))
                return;
            // GotFocus is raised only when CheckFaultyControl in quick mode returns false.
            if (!CheckFaultyControl(true))
                OnGotFocus(EventArgs.Empty);
        }

        private void OnContentCtrlLostFocus(ref Message m)
        {
            if (IsOwnHandle(m.WParam))
                return;
            // Losing focus to an outside window closes the dropdown before LostFocus is raised.
            if (ComboStyle != ComboStyleEnum.SimpleCombo && this.DroppedDown)
                DroppedDown = false;
            OnLostFocus(EventArgs.Empty);
            ResetContentColor();
        }

        private bool ShouldPreserveFocus()
        {
            // Used by the mouse handlers and WM_SETFOCUS. It skips the container's own
            // CausesValidation and checks only the content control's.
            return CheckFaultyControl(false);
        }

        bool CheckFaultyControl(bool bquick)
        {
            // Always false at design time. Otherwise true when validation is enabled (the
            // container's own setting counts only in quick mode, the content control's always), or
            // when the active control of the container is neither this control nor the content
            // control.
            if (DesignMode)
                return false;
            bool b = (bquick && CausesValidation) || (_contentCtrl != null && _contentCtrl.CausesValidation);
            if (b)
                return true;
            IContainerControl c = this.GetContainerControl();
            if (c != null && c.ActiveControl != null &&
                (c.ActiveControl != this._contentCtrl && c.ActiveControl != this))
                return true;
            return false;
        }

        protected override void WndProc(ref Message m)
        {
            Graphics g = null;
            switch (m.Msg)
            {
                // The content is redrawn as focused. Focus is then pushed into the content control
                // unless the style is DropdownList or dialog key processing is running. Base
                // processing is skipped when focus must be preserved or came from within the
                // combo.
                case WM_SETFOCUS:
                    g = Graphics.FromHwnd(Handle);
                    OnDrawContent(g, _contentDrawRect, true);
                    g.Dispose();
                    if (ComboStyle != ComboStyleEnum.DropdownList && _contentCtrl != null && !_processingDialogKey)
                        _contentCtrl.Focus();
                    if (ShouldPreserveFocus())
                        return;
                    if (IsOwnHandle(m.WParam))
                        return;
                    break;

                case WM_KILLFOCUS:
                    // The content is redrawn unfocused. Losing focus to a window outside the combo
                    // closes an open dropdown.
                    g = Graphics.FromHwnd(Handle);
                    OnDrawContent(g, _contentDrawRect, false);
                    g.Dispose();
                    if (IsOwnHandle(m.WParam))
                        return;
                    if (ComboStyle != ComboStyleEnum.SimpleCombo && this.DroppedDown)
                        DroppedDown = false;
                    break;

                // Clipboard and undo messages are re-sent to the content control, with zero
                // parameters, when its handle exists; base processing still runs afterwards.
                case WM_CUT:
                case WM_COPY:
                case WM_PASTE:
                case WM_CLEAR:
                case WM_UNDO:
                    if (_contentCtrl != null && _contentCtrl.IsHandleCreated)
                        NativeMethods.SendMessageW(_contentCtrl.Handle, m.Msg, IntPtr.Zero, IntPtr.Zero);
                    break;
                // Help requests are swallowed and never reach base processing.
                case WM_HELP:
                    return;
            }
            base.WndProc(ref m);
        }

        internal bool IsDesignTime
        {
            get
            {
                return base.DesignMode;
            }
        }

        internal object GetServiceObject(Type type)
        {
            return this.GetService(type);
        }

        /// <summary>
        /// Backing delegates for the events below. Each is invoked by the matching protected raise
        /// method.
        /// </summary>
        private CancelEventHandler _fonBeforeOpen;
        private OpenEventHandler _fonOpen;
        private CloseEventHandler _fonClose;
        private EventHandler _fonComboBoxStyleChanged;
        private EventHandler _fonBorderStyleChanged;

        [C1Description("Fires before the list is dropped down.")]
        public event CancelEventHandler BeforeOpen
        {
            // Handlers are combined into and removed from the backing delegate; removing a handler
            // that was never added leaves it unchanged.
            add
            {
                _fonBeforeOpen = (CancelEventHandler)System.Delegate.Combine(_fonBeforeOpen, value);
            }
            remove
            {
                _fonBeforeOpen = (CancelEventHandler)System.Delegate.Remove(_fonBeforeOpen, value);
            }
        }

        [C1Description("Fires when the user opens the list portion of the control by clicking the dropdown button or by pressing ALT + DOWN ARROW while the control is closed.")]
        public event OpenEventHandler Open
        {
            add
            {
                _fonOpen = (OpenEventHandler)System.Delegate.Combine(_fonOpen, value);
            }
            remove
            {
                _fonOpen = (OpenEventHandler)System.Delegate.Remove(_fonOpen, value);
            }
        }

        [C1Description("Fires when the user closes the list portion of the control by clicking the dropdown button or by pressing ALT + Down Arrow while the control is open.")]
        public event CloseEventHandler Close
        {
            add
            {
                _fonClose = (CloseEventHandler)System.Delegate.Combine(_fonClose, value);
            }
            remove
            {
                _fonClose = (CloseEventHandler)System.Delegate.Remove(_fonClose, value);
            }
        }

        [C1Description("Fires when the user changes the ComboStyle property.")]
        public event EventHandler ComboStyleChanged
        {
            add
            {
                _fonComboBoxStyleChanged = (EventHandler)System.Delegate.Combine(_fonComboBoxStyleChanged, value);
            }
            remove
            {
                _fonComboBoxStyleChanged = (EventHandler)System.Delegate.Remove(_fonComboBoxStyleChanged, value);
            }
        }

        [C1Description("Fires when BorderStyle property is changed.")]
        public event EventHandler BorderStyleChanged
        {
            add
            {
                _fonBorderStyleChanged = (EventHandler)System.Delegate.Combine(_fonBorderStyleChanged, value);
            }
            remove
            {
                _fonBorderStyleChanged = (EventHandler)System.Delegate.Remove(_fonBorderStyleChanged, value);
            }
        }

        #endregion Protected Methods

    }
}
