/*
 * Builds drop-down items and the logic that opens and closes their popup. A left mouse down on
 * DropDownButtonElement calls Activate, which calls ClickDropDown, which sets DroppedDown. The
 * setter creates the popup on first use, gives it to every child of the pane as AttachedPopup,
 * sets the button's pressed or hot state and shows the popup. OnDroppedDown saves and switches off
 * the host's tooltip, and OnCloseUp restores it, detaches the pane children, resets the button and
 * stores the close time. Unless Flag16 is set, that close time stops a click right after close-up
 * from reopening the pane. DropDownItemElementBase beneath them packs many booleans into bit
 * vectors and resolves tooltip text, images and style padding.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.GaldaZo;
using C1.Framework;

/// <summary>
/// Controls the drop-down of one item. It owns the button element and the pane taken from the item,
/// and it holds a popup form that the subclass creates only when the pane first drops down.
/// </summary>
internal abstract class DropDownItemController : DropDownItemElementBase, INode, IDropDownController
{
    /// <summary>
    /// Created in Initialize, which the base constructor calls, so it exists before this class's
    /// constructor body runs.
    /// </summary>
    private DropDownButtonElement _button;
    private DropDownScrollPanel _pane;
    private DropDownForm2 _popup;
    /// <summary>
    /// UtcNow ticks stamped in OnCloseUp and compared in ClickDropDown; starting at 0 means the
    /// first click always passes the time check.
    /// </summary>
    private long _lastCloseUpTicks = 0;
    /// <summary>
    /// True only while the DroppedDown setter runs OnDroppingDown and shows the popup; exposed as
    /// Flag4.
    /// </summary>
    private bool _droppingDown = false;
    /// <summary>
    /// When set and Flag16 is on, OnCloseUp leaves the button hot instead of clearing it.
    /// </summary>
    private bool _stayHotOnCloseUp = false;
    /// <summary>
    /// Tooltip Active state saved by OnDroppedDown and written back by OnCloseUp.
    /// </summary>
    private bool _savedToolTipActive = false;
    private bool _closingUp = false;
    private IDropDownItem _dropDownItem;

    internal abstract DropDownScrollPanel CreateDropDownPane();

    /// <summary>
    /// Called by the DroppedDown setter on the first drop-down; a null result makes the setter
    /// return without showing anything, and creation is tried again on the next attempt.
    /// </summary>
    internal abstract DropDownForm2 CreateDropDownPopup();

    /// <summary>
    /// Runs after the base constructor has already called Initialize, so overrides of Initialize or
    /// CreateDropDownButton still see _dropDownItem and _pane as null.
    /// </summary>
    internal DropDownItemController(IDropDownItem item)
        : base(item)
    {
        this._dropDownItem = item;
        // The pane comes from the item, not from CreateDropDownPane, and only Dispose replaces
        // this reference (with null).
        this._pane = this._dropDownItem.DropDownPane;
    }

    protected override void Initialize()
    {
        base.Initialize();

        this._button = CreateDropDownButton();
    }

    /// <summary>
    /// Calls this class's own ApplyDropDownTheme, which hides the base theming method and disposes
    /// the popup, then drops the pane; members that read _pane must not be used afterwards.
    /// </summary>
    internal override void Dispose()
    {
        ApplyDropDownTheme();
        this._pane = null;
    }

    Font IDropDownController.Font
    {
        get
        {
            return HostControl.Font;
        }
    }

    bool IDropDownController.Initializing
    {
        get
        {
            return false;
        }
    }

    C1.Win.GaldaZo.ISplitButton IDropDownController.SplitButton
    {
        get
        {
            return _dropDownItem.SplitButton;
        }
    }

    C1.Win.GaldaZo.DropDownItemCollection INode.Items
    {
        get
        {
            return _dropDownItem.Items;
        }
    }

    bool IDropDownController.StickPopupToSideBorder
    {
        get
        {
            return this.StickPopupToSideBorder;
        }
    }

    /// <summary>
    /// Called from Initialize during base construction; an override that returns another button
    /// type must not depend on fields set in this class's constructor.
    /// </summary>
    internal virtual DropDownButtonElement CreateDropDownButton()
    {
        return new DropDownButtonElement(this);
    }

    // Child drop-down button element
    internal new DropDownButtonElement Flag1
    {
        get
        {
            return _button;
        }
    }

    // Button drop-down pane
    public DropDownScrollPanel DropDownPane
    {
        get
        {
            return _pane;
        }
    }

    /// <summary>
    /// Hides the base flag of the same name and returns the popup, which is null before the first
    /// drop-down and after ApplyDropDownTheme.
    /// </summary>
    internal new DropDownForm2 Flag2
    {
        get
        {
            return _popup;
        }
    }

    public bool StayHotOnCloseUp
    {
        get
        {
            return _stayHotOnCloseUp;
        }
        set
        {
            _stayHotOnCloseUp = value;
        }
    }

    protected virtual void OnDroppedDownChanged(bool visible)
    {
    }

    /// <summary>
    /// Hides the base flag and reports whether a drop-down is in progress.
    /// </summary>
    internal new bool Flag4
    {
        get
        {
            return _droppingDown;
        }
    }

    // Indicates whether the button has begun closing up.
    public bool ClosingUp
    {
        get
        {
            return _closingUp;
        }
        set
        {
            _closingUp = value;
        }
    }

    /// <summary>
    /// Reads true only while a popup exists and is visible; assigning the current value does
    /// nothing.
    /// </summary>
    public bool DroppedDown
    {
        get
        {
            return _popup != null && _popup.Visible;
        }
        set
        {
            if (value != DroppedDown)
            {
                if (value)
                {
                    // Any tooltip an XView host is showing is hidden before the popup opens.
                    XView webView = HostControl as XView;
                    if (webView != null)
                        webView.HideToolTip();

                    // The popup is built once and reused on later drop-downs until
                    // ApplyDropDownTheme disposes it.
                    if (_popup == null)
                    {
                        _popup = CreateDropDownPopup();

                        if (_popup == null)
                            return;
                    }

                    // A popup that was disposed while still referenced blocks dropping down,
                    // because this setter does not replace it.
                    if (_popup.IsDisposed) return;

                    // Flag4 reads true across OnDroppingDown and the show; the flag is reset even
                    // when the pane turns out empty.
                    _droppingDown = true;
                    OnDroppingDown();
                    // With no content children nothing is shown and the button state stays
                    // unchanged, so DroppedDown remains false.
                    if (!DropDownIsEmpty)
                    {
                        SetRootOfPane();
                        // Every pane child gets this popup as AttachedPopup, which lets a child's
                        // OnClick close it.
                        SetHotToPaneChoosenItemNode();
                        // Without Flag16 the button shows pressed while the pane is open; with it
                        // the button shows hot instead, matching the reset in OnCloseUp.
                        if (!Flag16)
                            this._button.IsPressed = true;
                        else
                            this._button.IsHot = true;
                        // The theme is applied before each show, not only when the popup is
                        // created.
                        _popup.ApplyTheme();
                        _popup.ShowPopup();
                    }
                    _droppingDown = false;
                }
                else
                {
                    // A popup that is already closing is left alone so CloseSelf is not started
                    // twice; with no popup there is nothing to close.
                    if (_popup != null && !_popup.IsClosing)
                        _popup.CloseSelf();
                }
            }
        }
    }

    // Drops the pane down, or closes it when it is already visible. A pane that
    // has just been closed up is not dropped down again right away.
    internal virtual void ClickDropDown()
    {
        // An open pane is always closed, even if the item is disabled.
        if (DroppedDown)
        {
            DroppedDown = false;
            return;
        }

        if (Enabled)
        {
            // With Flag16 set, the pane drops down at once with no focus or timing check.
            if (Flag16)
            {
                DroppedDown = true;
            }
            else
            {
                // DateTime ticks are 100 ns, so 1000000 ticks is 0.1 s. A click 50 ms after
                // close-up (500000 ticks) is ignored, while one 200 ms after opens the pane. The
                // element must also be Focused, which is all CheckFocused returns.
                if (DateTime.UtcNow.Ticks - _lastCloseUpTicks > 1000000L && CheckFocused(false))
                    DroppedDown = true;
            }
        }
    }

    // Safely disposes of the window associated with this button's drop-down pane
    internal new void ApplyDropDownTheme()
    {
        // The content view's element is cleared before the form is disposed, and _popup is then
        // nulled so the next drop-down builds a new popup.
        if (_popup != null)
        {
            _popup.ContentView.Element = null;
            _popup.Dispose();
            _popup = null;
        }
    }

    #region Element overrides

    /// <summary>
    /// Returns the button's set Height, or -1 when the button has AutoHeight on; the setter always
    /// writes the button's Height.
    /// </summary>
    internal override int ElementHeight
    {
        get
        {
            if (!this.Flag1.AutoHeight)
                return this.Flag1.Height;

            return -1;
        }
        set
        {
            this.Flag1.Height = value;
        }
    }

    /// <summary>
    /// Same rule as ElementHeight applied to width: -1 means the button has AutoWidth on.
    /// </summary>
    internal override int ElementWidth
    {
        get
        {
            if (!this.Flag1.AutoWidth)
                return this.Flag1.Width;

            return -1;
        }
        set
        {
            this.Flag1.Width = value;
        }
    }

    /// <summary>
    /// FocusTarget in the base class defaults to this value, so tooltip bounds checks use the
    /// button.
    /// </summary>
    internal override Element HostElement
    {
        get
        {
            return Flag1;
        }
    }

    #endregion Element overrides

    internal virtual bool DropDownIsEmpty
    {
        get
        {
            // An empty pane makes the DroppedDown setter skip showing the popup.
            return _pane.GetContentChildren().Count == 0;
        }
    }

    internal virtual bool StickPopupToSideBorder
    {
        get
        {
            return false;
        }
    }

    internal virtual Control GetAuxiliaryControl()
    {
        return null;
    }

    /// <summary>
    /// Runs after _droppingDown is set and before the emptiness check, so it runs even when nothing
    /// ends up shown.
    /// </summary>
    internal virtual void OnDroppingDown()
    {
        OwnerDropDownItem.m_e();
    }

    /// <summary>
    /// For an XView host that shows tooltips, saves the tooltip's Active state and switches it off
    /// while the pane is open.
    /// </summary>
    public virtual void OnDroppedDown()
    {
        XView webView = HostControl as XView;
        if (webView != null && webView.ShowToolTips)
        {
            _savedToolTipActive = webView.EffectiveTooltip.Active;
            webView.EffectiveTooltip.Active = false;
        }

        MenuPopupForm.MarkActivity();
    }

    /// <summary>
    /// Undoes what dropping down set: clears AttachedPopup on the pane children, restores the
    /// tooltip state, resets the button state chosen by the DroppedDown setter, and stamps the time
    /// used by ClickDropDown's 0.1 s check.
    /// </summary>
    public virtual void OnCloseUp()
    {
        UnsetHotOfPaneTree();

        XView webView = HostControl as XView;
        if (webView != null && webView.ShowToolTips)
        {
            webView.EffectiveTooltip.Active = _savedToolTipActive;
        }

        MenuPopupForm.MarkActivity();

        if (!Flag16)
        {
            this._button.IsPressed = false;
        }
        else
        {
            // With Flag16, the hot state stays when StayHotOnCloseUp is set.
            if (!_stayHotOnCloseUp)
                this._button.IsHot = false;
        }

        // The close time is recorded before the owner item is notified.
        _lastCloseUpTicks = DateTime.UtcNow.Ticks;
        OwnerDropDownItem.m_b();
    }

    internal virtual void OnPostChanges(Element element)
    {
    }

    internal virtual void OnCancelChanges()
    {
    }

    /// <summary>
    /// Casts to the concrete DropDownItem class; an IDropDownItem of any other type makes
    /// OnDroppingDown and OnCloseUp throw InvalidCastException.
    /// </summary>
    private C1.Win.GaldaZo.DropDownItem OwnerDropDownItem
    {
        get
        {
            return (C1.Win.GaldaZo.DropDownItem)DropDownItem;
        }
    }
    #region Drop-down pane

    private void SetRootOfPane()
    {
    }

    /// <summary>
    /// Casts the element list to ArrayList for its count and each child to DropDownItemElementBase,
    /// so a pane child of any other type throws InvalidCastException.
    /// </summary>
    private void SetHotToPaneChoosenItemNode()
    {
        ElementList elements = _pane.GetContentChildren();
        for (int lIndex = 0; lIndex < ((ArrayList)elements).Count; lIndex++)
        {
            ((DropDownItemElementBase)elements[lIndex]).AttachedPopup = _popup;
        }
    }

    /// <summary>
    /// Counterpart of SetHotToPaneChoosenItemNode that sets AttachedPopup back to null, so a later
    /// OnClick on a child closes nothing.
    /// </summary>
    private void UnsetHotOfPaneTree()
    {
        ElementList elements = _pane.GetContentChildren();
        for (int lIndex = 0; lIndex < ((ArrayList)elements).Count; lIndex++)
        {
            ((DropDownItemElementBase)elements[lIndex]).AttachedPopup = null;
        }
    }

    #endregion Drop-down pane

    #region INode members

    void INode.Refresh()
    {
        // Only clears the base Flag2048 bit.
        Flag2048 = false;
    }

    ElementList INode.GetElements()
    {
        return _pane.GetContentChildren();
    }

    System.Windows.Forms.Control IDropDownController.HostControl
    {
        get
        {
            return HostControl;
        }
    }

    #endregion INode members
}


/// <summary>
/// Clickable part of the drop-down; it forwards presses to the controller and reports its pressed
/// and hot changes to it.
/// </summary>
internal class DropDownButtonElement : PressablePanel
{
    protected DropDownItemController controller;

    internal DropDownButtonElement(DropDownItemController owner)
        : base()
    {
        this.controller = owner;
    }

    #region Handle mouse input

    public override void OnMouseEnter(System.EventArgs e)
    {
        base.OnMouseEnter(e);
    }

    public override void OnMouseLeave(System.EventArgs e)
    {
        // While Flag16 is set and the pane is open the button stays hot; otherwise it loses hot
        // state unless the controller has focus. The base handler is not called.
        if (!controller.Flag16 || !controller.DroppedDown)
        {
            if (!controller.Focused)
                base.IsHot = false;
        }
    }

    /// <summary>
    /// These empty overrides turn off the base hover handling.
    /// </summary>
    public override void OnMouseEnterHover(System.EventArgs e)
    {
    }

    public override void OnMouseLeaveHover(System.EventArgs e)
    {
    }

    #endregion Handle mouse input

    #region Mouse Events

    /// <summary>
    /// The button acts on press, not release; because OnMouseUp is empty, only a left button down
    /// toggles the pane.
    /// </summary>
    public override void OnMouseDown(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            Activate();
        }
    }

    public override void OnMouseUp(MouseEventArgs e)
    {
    }

    #endregion Mouse Events

    #region Button/Drop-down functions

    // Handle button presses
    protected override void Activate()
    {
        // A click is raised only when the pane is open after the toggle, so the click that closes
        // the pane raises none.
        this.controller.ClickDropDown();

        if (this.controller.DroppedDown)
        {
            this.controller.DropDownItem.RaiseClick(true);
        }
    }

    #endregion Button/Drop-down functions

    #region Pseudo-properties

    protected override void OnStateChanged(ElementFlags changed)
    {
        // The block runs when IsPressed is true and changed lacks the Pressed bit, or IsPressed is
        // false and changed has it; the host element then takes the same value and the controller
        // is notified.
        if (this.IsPressed ^ ((changed & ElementFlags.Pressed) == ElementFlags.Pressed))
        {
            this.controller.HostElement.IsPressed = this.IsPressed;
            this.controller.OnPressedStateChanged();
        }

        if (this.IsHot ^ ((changed & ElementFlags.Hot) == ElementFlags.Hot))
        {
            this.controller.HostElement.IsHot = this.IsHot;
            this.controller.OnHotStateChanged();
        }
    }

    #endregion Pseudo-properties
}

/// <summary>
/// Base for items shown in a drop-down. It stores many booleans in two bit vectors, resolves
/// tooltip text, images and style padding, and holds the popup it is attached to while that popup
/// is open.
/// </summary>
internal abstract class DropDownItemElementBase : StackPanel, IToolTipElement
{
    #region Declarations

    private IDropDownItem _item;
    private DropDownForm2 _popup;
    private object _userData;
    /// <summary>
    /// Each FlagBit constant is a single-bit mask read through BitVector32's integer indexer; the
    /// ExtraFlagBit masks index the separate _extraFlags vector.
    /// </summary>
    private BitVector32 _flags = new BitVector32(0);
    private BitVector32 _extraFlags = new BitVector32(0);
    private const int FlagBit1 = 0x1;
    private const int FlagBit2 = 0x2;
    private const int FlagBit4 = 0x4;
    private const int FlagBit8 = 0x8;
    private const int FlagBit16 = 0x10;
    private const int FlagBit32 = 0x20;
    private const int FlagBit64 = 0x40;
    private const int FlagBit128 = 0x80;
    private const int FlagBit256 = 0x100;
    private const int FlagBit512 = 0x200;
    private const int FlagBit1024 = 0x400;
    private const int FlagBit2048 = 0x800;
    private const int FlagBit4096 = 0x1000;
    private const int FlagBit8192 = 0x2000;
    private const int FlagBit16384 = 0x4000;
    private const int FlagBit32768 = 0x8000;
    private const int FlagBit65536 = 0x10000;
    private const int FlagBit131072 = 0x20000;
    private const int FlagBit262144 = 0x40000;
    private const int FlagBit524288 = 0x80000;
    private const int FlagBit1048576 = 0x100000;
    private const int FlagBit2097152 = 0x200000;
    private const int FlagBit4194304 = 0x400000;
    private const int FlagBit8388608 = 0x800000;
    private const int FlagBit16777216 = 0x1000000;
    private const int FlagBit33554432 = 0x2000000;
    private const int FlagBit67108864 = 0x4000000;
    private const int FlagBit134217728 = 0x8000000;
    private const int ExtraFlagBit1 = 0x01;
    private const int ExtraFlagBit2 = 0x02;

    #endregion Declarations

    internal abstract void ApplyTheme(SplitButtonTheme theme);

    #region Flags

    internal bool Flag1
    {
        get { return _flags[FlagBit1]; }
        set { _flags[FlagBit1] = value; }
    }

    internal bool Flag2
    {
        get { return _flags[FlagBit2]; }
        set { _flags[FlagBit2] = value; }
    }

    internal bool Flag4
    {
        get { return _flags[FlagBit4]; }
        set { _flags[FlagBit4] = value; }
    }

    internal bool Flag8
    {
        get { return _flags[FlagBit8]; }
        set { _flags[FlagBit8] = value; }
    }

    internal bool Flag16
    {
        get { return _flags[FlagBit16]; }
        set { _flags[FlagBit16] = value; }
    }

    internal bool Flag32
    {
        get { return _flags[FlagBit32]; }
        set { _flags[FlagBit32] = value; }
    }

    internal bool Flag64
    {
        get { return _flags[FlagBit64]; }
        set { _flags[FlagBit64] = value; }
    }

    internal bool Flag128
    {
        get { return _flags[FlagBit128]; }
        set { _flags[FlagBit128] = value; }
    }

    internal bool Flag256
    {
        get { return _flags[FlagBit256]; }
        set { _flags[FlagBit256] = value; }
    }

    internal bool Flag512
    {
        get { return _flags[FlagBit512]; }
        set { _flags[FlagBit512] = value; }
    }

    internal bool Flag1024
    {
        get { return _flags[FlagBit1024]; }
        set { _flags[FlagBit1024] = value; }
    }

    internal bool Flag2048
    {
        get { return _flags[FlagBit2048]; }
        set { _flags[FlagBit2048] = value; }
    }

    internal bool Flag4096
    {
        get { return _flags[FlagBit4096]; }
        set { _flags[FlagBit4096] = value; }
    }

    internal bool Flag8192
    {
        get { return _flags[FlagBit8192]; }
        set { _flags[FlagBit8192] = value; }
    }

    internal bool Flag16384
    {
        get { return _flags[FlagBit16384]; }
        set { _flags[FlagBit16384] = value; }
    }

    internal bool Flag32768
    {
        get { return _flags[FlagBit32768]; }
        set { _flags[FlagBit32768] = value; }
    }

    internal bool Flag65536
    {
        get { return _flags[FlagBit65536]; }
        set { _flags[FlagBit65536] = value; }
    }

    internal bool Flag131072
    {
        get { return _flags[FlagBit131072]; }
        set { _flags[FlagBit131072] = value; }
    }

    internal bool Flag262144
    {
        get { return _flags[FlagBit262144]; }
        set { _flags[FlagBit262144] = value; }
    }

    internal bool Flag524288
    {
        get { return _flags[FlagBit524288]; }
        set { _flags[FlagBit524288] = value; }
    }

    internal bool Flag1048576
    {
        get { return _flags[FlagBit1048576]; }
        set { _flags[FlagBit1048576] = value; }
    }

    internal bool Flag2097152
    {
        get { return _flags[FlagBit2097152]; }
        set { _flags[FlagBit2097152] = value; }
    }

    internal bool Flag4194304
    {
        get { return _flags[FlagBit4194304]; }
        set { _flags[FlagBit4194304] = value; }
    }

    internal bool Flag8388608
    {
        get { return _flags[FlagBit8388608]; }
        set { _flags[FlagBit8388608] = value; }
    }

    internal bool Flag16777216
    {
        get { return _flags[FlagBit16777216]; }
        set { _flags[FlagBit16777216] = value; }
    }

    internal bool Flag33554432
    {
        get { return _flags[FlagBit33554432]; }
        set { _flags[FlagBit33554432] = value; }
    }

    internal bool Flag67108864
    {
        get { return _flags[FlagBit67108864]; }
        set { _flags[FlagBit67108864] = value; }
    }

    internal bool Flag134217728
    {
        get { return _flags[FlagBit134217728]; }
        set { _flags[FlagBit134217728] = value; }
    }

    internal bool ExtraFlag1
    {
        get { return _extraFlags[ExtraFlagBit1]; }
        set { _extraFlags[ExtraFlagBit1] = value; }
    }

    internal bool ExtraFlag2
    {
        get { return _extraFlags[ExtraFlagBit2]; }
        set { _extraFlags[ExtraFlagBit2] = value; }
    }

    #endregion Flags

    private string _toolTipText = string.Empty;
    private string _toolTipOverride = string.Empty;
    private string _fallbackToolTip = string.Empty;
    private C1.Win.GaldaZo.Enums.BreakType _lineBreak = C1.Win.GaldaZo.Enums.BreakType.Row;

    #region Construction

    /// <summary>
    /// Initialize is virtual and called here, so a subclass override runs before that subclass's
    /// constructor body has assigned its fields.
    /// </summary>
    internal DropDownItemElementBase(IDropDownItem item)
        : base()
    {
        this._item = item;
        Initialize();
    }

    /// <summary>
    /// Items lay out horizontally, take focus without a focus rectangle and take part in hit
    /// testing; Flag64 and Flag4194304 start set.
    /// </summary>
    protected virtual void Initialize()
    {
        base.Orientation = System.Windows.Forms.Orientation.Horizontal;
        base.Focusable = true;
        base.ShowFocusRectangle = false;
        base.HitTestable = true;
        Flag64 = true;
        Flag4194304 = true;
    }

    #endregion Construction

    internal virtual void Dispose()
    {
    }

    // Implement IToolTipElement
    string IToolTipElement.ToolTipText
    {
        get
        {
            // Precedence is the override text, then the item's own text, then FallbackToolTip. For
            // example, an empty override, empty text and a fallback of "Open" give "Open".
            string tt = (this._toolTipOverride.Length > 0) ? this._toolTipOverride : this._toolTipText;
            if (tt.Length == 0)
                tt = FallbackToolTip;
            // A non-empty tip is blanked when the mouse cursor, converted to the XView's client
            // coordinates, lies outside the FocusTarget bounds.
            if (tt.Length > 0)
            {
                XView webView = HostControl as XView;
                Element host = FocusTarget;
                if (webView != null && host != null)
                {
                    Point ptCursor = webView.PointToClient(Control.MousePosition);
                    if (!(webView.GetBounds(host).Contains(ptCursor)))
                        tt = string.Empty;
                }
            }

            return tt;
        }
    }

    internal C1.Win.GaldaZo.ISplitButton SplitButton
    {
        get
        {
            return _item.SplitButton;
        }
    }

    internal IDropDownItem DropDownItem
    {
        get
        {
            return _item;
        }
    }

    internal virtual DropDownForm2 AttachedPopup
    {
        get
        {
            return _popup;
        }
        set
        {
            _popup = value;
        }
    }

    /// <summary>
    /// False when the item has no split button.
    /// </summary>
    internal bool IsInDesignMode
    {
        get
        {
            C1.Win.GaldaZo.ISplitButton sb = _item.SplitButton;
            return sb != null && sb.DesignMode;
        }
    }

    internal virtual int ElementHeight
    {
        get
        {
            return -1;
        }
        set
        {
        }
    }

    internal virtual int ElementWidth
    {
        get
        {
            return -1;
        }
        set
        {
        }
    }

    internal virtual Element HostElement
    {
        get
        {
            return this;
        }
    }

    /// <summary>
    /// Uses the element's own ElementFlags with the 0x100 mask, not the _flags vector behind
    /// Flag256.
    /// </summary>
    internal virtual bool ExpandedFlag
    {
        get
        {
            return GetFlags((ElementFlags)FlagBit256);
        }
        set
        {
            SetFlags((ElementFlags)FlagBit256, value);
        }
    }

    internal virtual Element FocusTarget
    {
        get
        {
            return HostElement;
        }
    }

    internal string ToolTipTextValue
    {
        get
        {
            return this._toolTipText;
        }
        set
        {
            this._toolTipText = value;
        }
    }

    internal string ToolTipOverride
    {
        get
        {
            return this._toolTipOverride;
        }
    }

    internal string FallbackToolTip
    {
        get
        {
            return this._fallbackToolTip;
        }
        set
        {
            this._fallbackToolTip = value;
        }
    }

    internal C1.Win.GaldaZo.Enums.BreakType LineBreak
    {
        get
        {
            return this._lineBreak;
        }
        set
        {
            if (this._lineBreak != value)
            {
                this._lineBreak = value;
            }
        }
    }

    internal object UserData
    {
        get
        {
            return this._userData;
        }
        set
        {
            this._userData = value;
        }
    }

    internal bool ShowsBorder
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// True only when the attached popup is a MenuPopupForm; false when no popup is attached.
    /// </summary>
    internal bool IsCustomPopup
    {
        get
        {
            return _popup is MenuPopupForm;
        }
    }

    /// <summary>
    /// Walks up the parent chain from the XView's focused element and returns true when it reaches
    /// this element; this check runs only while the XView contains focus.
    /// </summary>
    internal bool HasFocusWithin
    {
        get
        {
            XView webView = HostControl as XView;
            if (webView != null && webView.ContainsFocus)
            {
                for (Element el = webView.FocusedElement; el != null; el = el.Parent)
                {
                    if (object.ReferenceEquals(el, this))
                        return true;
                }
            }

            return false;
        }
    }

    internal virtual void OnHotStateChanged()
    {
    }

    internal virtual void ResetDropDownState()
    {
    }

    internal virtual void OnPressedStateChanged()
    {
    }

    /// <summary>
    /// AttachedPopup is set only while the controller's pane is open, so a click then closes the
    /// popup through this element; with no popup, or a hidden one, nothing happens.
    /// </summary>
    internal virtual void OnClick()
    {
        if (_popup != null && _popup.Visible)
        {
            _popup.CloseWithElement(this);
        }
    }

    internal virtual bool HandleMouseDownBase(MouseEventArgs me)
    {
        return false;
    }

    public override void Render(Graphics g, Rectangle clipRect)
    {
        base.Render(g, clipRect);
    }

    public override void OnGotFocus(System.EventArgs e)
    {
        // Scrolls the nearest ScrollablePanel ancestor to show this element before the base focus
        // handling runs.
        ScrollablePanel sp = (ScrollablePanel)this.GetParentOfType(typeof(ScrollablePanel));
        if (sp != null)
        {
            sp.ScrollIntoView(this);
        }

        base.OnGotFocus(e);
    }

    /// <summary>
    /// In design mode the element answers for any point inside its margin-deflated bounds rather
    /// than calling base.HitTest, as long as it is visible and hit-testable.
    /// </summary>
    public override Element HitTest(Point pt)
    {
        if (!this.IsInDesignMode)
            return base.HitTest(pt);

        Rectangle rect = RenderStyle.Margins.Deflate(Bounds);

        if (!Visible || !rect.Contains(pt) || !HitTestable)
            return null;

        return this;
    }

    internal virtual bool TryHandleMnemonic(char ch)
    {
        return false;
    }

    internal virtual bool ProcessMnemonic(char ch)
    {
        return false;
    }

    internal virtual void ResetMnemonic()
    {
    }

    /// <summary>
    /// Hands the split button's theme to the subclass; does nothing when there is no split button
    /// or while its updating is suppressed.
    /// </summary>
    internal void ApplyDropDownTheme()
    {
        C1.Win.GaldaZo.ISplitButton sb = _item.SplitButton;
        if (sb != null && !sb.UpdatingSuppressed)
        {
            ApplyTheme(sb.Theme);
        }
    }

    /// <summary>
    /// imageKey must not be null, and a non-empty key wins over the index. For example, index 5 in
    /// a list of three images gives defaultImage, and so does a key that is not found, because the
    /// ImageList returns null for it.
    /// </summary>
    internal Image GetDropDownImage(Image defaultImage, int imageIndex, string imageKey)
    {
        Image img = null;
        if (imageIndex >= 0 || imageKey.Length > 0)
        {
            ImageList il = null;
            C1.Win.GaldaZo.ISplitButton sb = _item.SplitButton;
            if (sb != null)
            {
                il = sb.DropDownImageList;
            }

            if (il != null)
            {
                if (imageKey.Length > 0)
                {
                    img = il.Images[imageKey];
                }
                else if (imageIndex >= 0 && imageIndex < il.Images.Count)
                {
                    img = il.Images[imageIndex];
                }
            }
        }

        if (img == null)
            img = defaultImage;
        return img;
    }

    /// <summary>
    /// Sets zero padding on the style and on each of its Hot, Pressed, HotPressed and Disabled
    /// styles that exists, then returns the style, which may be null.
    /// </summary>
    internal Style ClearStylePadding()
    {
        System.Windows.Forms.Padding p = System.Windows.Forms.Padding.Empty;
        Thickness t = new Thickness(p.Left, p.Top, p.Right, p.Bottom);

        Style style = this.Style;
        if (style != null)
        {
            style.Padding = t;
            if (style.Hot != null)
            {
                style.Hot.Padding = t;
            }

            if (style.Pressed != null)
            {
                style.Pressed.Padding = t;
            }

            if (style.HotPressed != null)
            {
                style.HotPressed.Padding = t;
            }

            if (style.Disabled != null)
            {
                style.Disabled.Padding = t;
            }
        }

        return style;
    }

    /// <summary>
    /// Returns Focused for either value of fromKeyboard.
    /// </summary>
    internal bool CheckFocused(bool fromKeyboard)
    {
        bool focused = false;
        if (Focused)
        {
            focused = true;
        }

        return focused;
    }

    internal bool CanDropDown()
    {
        return false;
    }

    protected void SetControlEnabled(System.Windows.Forms.Control control, bool enabled)
    {
        control.Enabled = enabled;
    }

    protected void HandleHostMouseDown(MouseEventArgs me, Control control)
    {
    }

    protected void HandleHostMouseUp(MouseEventArgs me, Control control)
    {
    }

    protected void HandleHostMouseMove(MouseEventArgs me, Control control)
    {
    }
}
