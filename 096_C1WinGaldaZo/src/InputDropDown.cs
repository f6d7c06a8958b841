/*
 * Base class for an input element that opens a popup form listing the elements of a drop-down
 * pane. The DroppedDown setter is the single entry point for opening and closing. It lazily
 * creates the popup through CreatePopupForm, raises the drop-down event, hands the popup to each
 * pane element and presses or highlights the button element. OnCloseUp reverses those steps,
 * restores tooltips and records the close time, which ClickDropDown uses to keep a click that
 * arrives just after a close from reopening the popup. InputDropDownElement is the clickable child
 * that routes mouse input and state changes back to this owner.
 */
using System;
using C1.Framework;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.GaldaZo
{
  /// <summary>
  /// Abstract base class for input elements that show a drop-down popup
  /// </summary>
  internal abstract class XInputDropDown : XInputElement, IDropDownController
  {
    // Fields
    private InputDropDownElement _dropDownElement;
    /// <summary>
    /// Taken from the item in the constructor rather than built by CreateDropDownPane, and nulled
    /// on Dispose.
    /// </summary>
    private XInputDropDownPane _dropDownPane;
    /// <summary>
    /// Created on the first drop-down and kept for reuse until DestroyPopupForm.
    /// </summary>
    private BasePopupForm _popupForm;
    /// <summary>
    /// UTC ticks of the last close-up. It starts at 0, so the first click is never held back.
    /// </summary>
    private long _dropDownCancelTime;
    /// <summary>
    /// True only while the setter raises the drop-down event and opens the popup.
    /// </summary>
    private bool _droppingDown;
    private bool _stayHot;
    /// <summary>
    /// Tooltip Active state saved on drop-down and restored on close-up.
    /// </summary>
    private bool _enabledToolTipsOnDrop;
    private bool _closingUp;
    private IDropDownItem _dropDown;

    // Methods

    internal XInputDropDown(IDropDownItem inputDropDown)
      : base(inputDropDown)
    {
      _dropDown = inputDropDown;
      _dropDownPane = _dropDown.DropDownPane as XInputDropDownPane;
    }

    /// <summary>
    /// The drop-down element is created after base initialization, so the virtual
    /// CreateDropDownElement can return a subclass element.
    /// </summary>
    protected override void Initialize()
    {
      base.Initialize();
      _dropDownElement = CreateDropDownElement();
    }

    internal override void Dispose()
    {
      DestroyPopupForm();
      _dropDownPane = null;
    }

    internal virtual InputDropDownElement CreateDropDownElement()
    {
      return new InputDropDownElement(this);
    }

    internal abstract XInputDropDownPane CreateDropDownPane();

    internal abstract BasePopupForm CreatePopupForm();

    internal InputDropDownElement DropDownElement
    {
      get { return _dropDownElement; }
    }

    System.Drawing.Font IDropDownController.Font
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
    ISplitButton IDropDownController.SplitButton
    {
      get { return _dropDown.SplitButton; }
    }

    DropDownItemCollection INode.Items
    {
      get { return _dropDown.Items; }
    }

    bool IDropDownController.StickPopupToSideBorder
    {
      get { return StickPopupToSideBorder; }
    }

    public XInputDropDownPane DropDownPane
    {
      get { return _dropDownPane; }
    }

    internal BasePopupForm PopupForm
    {
      get { return _popupForm; }
    }

    public bool StayHotOnCloseUp
    {
      get { return _stayHot; }
      set { _stayHot = value; }
    }

    protected virtual void SwitchToMenuItemMode(bool rightToLeft)
    {
    }

    internal bool DroppingDown
    {
      get { return _droppingDown; }
    }

    public bool ClosingUp
    {
      get { return _closingUp; }
      set { _closingUp = value; }
    }

    public bool DroppedDown
    {
      get
      {
        // A popup that was created but hidden counts as closed.
        return (_popupForm != null && _popupForm.Visible);
      }
      set
      {
        // Setting the current value does nothing, so repeated opens or closes are ignored.
        if (value != DroppedDown)
        {
          if (value)
          {
            // Any tooltip showing on the host view is hidden before the popup covers it.
            XView xView = HostControl as XView;
            if (xView != null)
            {
              xView.HideToolTip();
            }
            if (_popupForm == null)
            {
              _popupForm = CreatePopupForm();
              // A subclass may return null from CreatePopupForm, and then nothing opens.
              if (_popupForm == null)
              {
                return;
              }
            }
            if (_popupForm.IsDisposed)
            {
              return;
            }
            // The flag is set before the event is raised, so handlers can see that an opening is
            // in progress. The event fires even when the pane turns out to be empty and no popup
            // is shown.
            _droppingDown = true;
            OnDroppingDown();
            if (!DropDownIsEmpty)
            {
              PrepareForPopup();
              // Each pane element learns its host popup before the popup opens. PopupCloseUp
              // clears it again on close-up.
              ConfigureEffectiveContext();
              if (!MenuItemMode)
              {
                // A standalone button looks pressed while open, and a menu item looks highlighted
                // instead.
                DropDownElement.IsPressed = true;
              }
              else
              {
                DropDownElement.IsHot = true;
              }
              _popupForm.ApplyTheme();
              _popupForm.OpenPopup();
            }
            _droppingDown = false;
          }
          else
          {
            // The popup is left alone if it is already closing up, so a close that starts from the
            // popup does not call ClosePopup a second time.
            if (_popupForm != null && !_popupForm.ClosingUp)
            {
              _popupForm.ClosePopup();
            }
          }
        }
      }
    }

    /// <summary>
    /// Toggles the popup. Outside menu-item mode, reopening also needs more than 1e6 ticks (0.1 s,
    /// since a tick is 100 ns) to have passed since the last close-up, and FocusIfAvailable(false)
    /// must succeed. For example, a click 50 ms after a close-up leaves the popup closed.
    /// </summary>
    internal virtual void ClickDropDown()
    {
      if (DroppedDown)
      {
        DroppedDown = false;
      }
      else if (MenuItemMode)
      {
        DroppedDown = true;
      }
      else if (DateTime.UtcNow.Ticks - _dropDownCancelTime > 1e6 && FocusIfAvailable(false))
      {
        DroppedDown = true;
      }
    }

    internal void DestroyPopupForm()
    {
      if (_popupForm != null)
      {
        // The popup's view is detached from its element before the form is disposed.
        _popupForm.XView.Element = null;
        _popupForm.Dispose();
        _popupForm = null;
      }

    }

    /// <summary>
    /// Returns -1 when the drop-down element sizes its height automatically, and its fixed height
    /// otherwise. ElementWidth follows the same rule for width.
    /// </summary>
    internal override int ElementHeight
    {
      get
      {
        if (!DropDownElement.AutoHeight)
        {
          return DropDownElement.Height;
        }
        return -1;
      }
      set { DropDownElement.Height = value; }
    }

    internal override int ElementWidth
    {
      get
      {
        if (!DropDownElement.AutoWidth)
        {
          return DropDownElement.Width;
        }
        return -1;
      }
      set
      {
        DropDownElement.Width = value;
      }
    }

    internal override Element ContentElement
    {
      get { return DropDownElement; }
    }

    internal virtual bool DropDownIsEmpty
    {
      get
      {
        // Emptiness is judged only by the number of elements the pane returns.
        return (_dropDownPane.GetElements().Count == 0);
      }
    }

    internal virtual bool StickPopupToSideBorder
    {
      get
      {
        return false;
      }
    }

    internal virtual System.Windows.Forms.Control GetFocusableControl()
    {
      return null;
    }

    internal virtual void OnDroppingDown()
    {
      // Raises the item's drop-down event.
      InputDropDown.RaiseDropDown();
    }

    /// <summary>
    /// Turns off the host view's tooltips while the popup is open, saving their previous Active
    /// state for OnCloseUp.
    /// </summary>
    public virtual void OnDroppedDown()
    {
      XView xView = HostControl as XView;
      if (xView != null && xView.ShowToolTips)
      {
        _enabledToolTipsOnDrop = xView.EffectiveTooltip.Active;
        xView.EffectiveTooltip.Active = false;
      }
      MenuPopupForm.UpdateDropDownTick();
    }

    public virtual void OnCloseUp()
    {
      // Pane elements are detached from the popup first, before any state is reset or the closed
      // event is raised.
      PopupCloseUp();
      XView xView = HostControl as XView;
      if (xView != null && xView.ShowToolTips)
      {
        xView.EffectiveTooltip.Active = _enabledToolTipsOnDrop;
      }
      MenuPopupForm.UpdateDropDownTick();
      // Undoes the look set on opening. A menu item stays highlighted when StayHotOnCloseUp is
      // set.
      if (!MenuItemMode)
      {
        DropDownElement.IsPressed = false;
      }
      else if (!_stayHot)
      {
        DropDownElement.IsHot = false;
      }
      // Recorded for the reopen delay in ClickDropDown.
      _dropDownCancelTime = DateTime.UtcNow.Ticks;
      InputDropDown.RaiseDropDownClosed();
    }

    internal virtual void OnPostChanges(Element clickedElement)
    {
    }

    internal virtual void OnCancelChanges()
    {
    }

    private DropDownItem InputDropDown
    {
      get { return (DropDownItem)InputComponent; }
    }

    private void PrepareForPopup()
    {
    }

    private void ConfigureEffectiveContext()
    {
      ElementList elements = _dropDownPane.GetElements();
      for (int i = 0; i < elements.Count; i++)
      {
        // Every element in the pane must be an XInputElement, or the cast throws.
        XInputElement element = (XInputElement)elements[i];
        element.HostPopupForm = _popupForm;
      }
    }

    private void PopupCloseUp()
    {
      ElementList elements = _dropDownPane.GetElements();
      for (int i = 0; i < elements.Count; i++)
      {
        XInputElement element = (XInputElement)elements[i];
        element.HostPopupForm = null;
      }
    }

    void INode.Refresh()
    {
      // Only clears OptionsRefreshed. The actual refresh is left to whatever later checks that
      // flag.
      OptionsRefreshed = false;
    }

    ElementList INode.GetElements()
    {
      return _dropDownPane.GetElements();
    }
    System.Windows.Forms.Control IDropDownController.HostControl
    {
      get
      {
        return HostControl;
      }
    }
  }

  #region Internal classes
  /// <summary>
  /// Clickable part of an XInputDropDown. A left mouse press, not a release, toggles the popup, and
  /// its pressed and hot changes are reported back to the owner.
  /// </summary>
  internal class InputDropDownElement : InputBaseButtonElement
  {
    // Fields
    protected XInputDropDown _owner;

    // Methods
    internal InputDropDownElement(XInputDropDown owner)
    {
      _owner = owner;
    }

    public override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);
    }

    public override void OnMouseLeave(EventArgs e)
    {
      // Stays highlighted while its menu item has the popup open, or while the owner has focus.
      if (!_owner.MenuItemMode || !_owner.DroppedDown)
      {
        if (!_owner.Focused)
        {
          IsHot = false;
        }
      }
    }

    public override void OnMouseEnterHover(EventArgs e)
    {
    }

    public override void OnMouseLeaveHover(EventArgs e)
    {
    }

    public override void OnMouseDown(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        OnClick();
      }
    }

    /// <summary>
    /// Left empty so a release does not run the base click handling a second time after
    /// OnMouseDown.
    /// </summary>
    public override void OnMouseUp(MouseEventArgs e)
    {
    }

    protected override void OnClick()
    {
      _owner.ClickDropDown();
      // The click event is raised only when the click left the popup open.
      if (_owner.DroppedDown)
      {
        _owner.InputComponent.RaiseClick(true);
      }
    }

    protected override void OnStateChanged(ElementFlags oldFlags)
    {
      // Equality binds tighter than XOR, so this is true exactly when the pressed state differs
      // from the old flags. The hot check below works the same way.
      if (IsPressed ^ ((int)oldFlags & (int)ElementFlags.Pressed) == (int)ElementFlags.Pressed)
      {
        // Mirrors the change to the owner's content element. In XInputDropDown that is this
        // element itself, unless a subclass overrides ContentElement.
        _owner.ContentElement.IsPressed = IsPressed;
        _owner.OnPressedChanged();
      }
      if (IsHot ^ ((int)oldFlags & (int)ElementFlags.Hot) == (int)ElementFlags.Hot)
      {
        _owner.ContentElement.IsHot = IsHot;
        _owner.OnHotChanged();
      }
    }
  }
  #endregion
}
