/*
 * Implements a popup menu window whose content view hosts drop-down items and routes mouse,
 * keyboard and UI Automation input to them. When the popup drops down, NotifyDroppedDown copies
 * the controller's visible and enabled items into the items list that keyboard navigation indexes
 * into, and NotifyCloseUp clears it. Mouse hover in PopupView.OnMouseMove and the Up, Down, Home
 * and End keys all move the single hot item through SetHot, while UpdateOpenTimer gives the open
 * timer a pending item or disposes it. The static lastActivityTicks, set by MarkActivity, is
 * shared by all popups and suppresses hover handling briefly after activity. The view and the form
 * each answer UIA root requests with a lazily created provider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Windows.Automation.Provider;
using System.ComponentModel;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Enums;
using C1.Framework;

/// <summary>
/// Popup form that hosts the menu items.
/// </summary>
internal class MenuPopupForm : DropDownForm2
{
    private const int WM_GETOBJECT = 0x003D;
    private const int WM_VSCROLL = 0x0115;
    /// <summary>
    /// UIA root object id that WM_GETOBJECT carries in LParam when a UI Automation client asks for
    /// the window's provider.
    /// </summary>
    private const int UiaRootObjectId = -25;

    // Internal class representing the view that hosts the menu items
    #region Menu popup form

    internal class PopupView : XView
    {
        private MenuPopupForm owner;
        /// <summary>
        /// Created on first ViewAutomation read and unsubscribed in Dispose.
        /// </summary>
        private ListAutomationProvider provider;

        internal PopupView(MenuPopupForm owner)
        {
            this.owner = owner;
            Name = "MenuPopupXView";
        }
        #region Disposing 
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing managed resources.
                if (provider != null)
                {
                    provider.Unsubscribe();
                }
            }
            // Call the base class implementation.
            base.Dispose(disposing);
        }
        #endregion
        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Dispose() was called
            if (IsDisposed)
                return;

            base.OnMouseDown(e);

            // Release the captured element so that mouse events are not routed to it.
            CapturedElement = null;
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Dispose() was called
            if (IsDisposed)
                return;

            base.OnMouseUp(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Dispose() was called
            if (IsDisposed)
                return;

            // Ticks are 100 ns, so 10 * 100000 = 1,000,000 ticks = 100 ms; mouse moves within 100
            // ms after the last MarkActivity are dropped entirely, including hover updates.
            if (DateTime.UtcNow.Ticks > MenuPopupForm.ActivePopup + 10 * 100000)
            {
                // Layout stays pending while the base class updates HoveredElement, and is
                // released before the hot state changes.
                owner.IsLayoutPending = true;

                // Process MouseMove
                base.OnMouseMove(e);

                owner.IsLayoutPending = false;

                // Process HotIndex
                Element hov = HoveredElement;
                DropDownItemElementBase menuItem = null;

                // Only toggle buttons and activators map to a menu item through their Owner;
                // hovering anything else, or nothing, clears the hot item and the open timer.
                if (hov is ItemToggleButton)
                {
                    menuItem = ((ItemToggleButton)hov).Owner;
                }
                else if (hov is DropDownItemActivator)
                {
                    menuItem = ((DropDownItemActivator)hov).Owner;
                }

                if (menuItem != null)
                {
                    // The hovered item becomes hot and becomes the open timer's pending item.
                    owner.SetHot(menuItem, true);
                    owner.UpdateOpenTimer(menuItem);
                }
                else
                {
                    owner.SetHot(null, true);
                }
            }
        }
        #endregion

        #region Scrolling

        internal double ScrollPercent()
        {
            return C1.Framework.ScrollableControl.GetScrollPercent(Handle, WM_VSCROLL);
        }

        internal double ScrollSize()
        {
            return GetScrollSize(WM_VSCROLL);
        }

        #endregion

        #region Accessibility
        /// <summary>
        /// WndProc override that provides accessibility support.
        /// </summary>
        /// <param name="msg">Message received.</param>
        protected override void WndProc(ref Message msg)
        {
            // Only the UIA root request is intercepted; other messages, and that request in design
            // mode, go to the base WndProc.
            if (msg.Msg == WM_GETOBJECT && msg.LParam == (IntPtr)UiaRootObjectId)
            {
                if (DesignMode)
                {
                    base.WndProc(ref msg);
                }
                else
                {
                    msg.Result = AutomationInteropProvider.ReturnRawElementProvider(
                        Handle, msg.WParam, msg.LParam, ViewProvider);
                }
            }
            else
            {
                base.WndProc(ref msg);
            }
        }

        internal ListAutomationProvider ViewAutomation
        {
            get
            {
                // Subscribe is called on every read, not only right after creation.
                if (provider == null)
                {
                    provider = new ListAutomationProvider(this, owner);
                }
                provider.Subscribe();
                return provider;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IRawElementProviderSimple ViewProvider
        {
            get { return ViewAutomation; }
        }

        /// <summary>
        /// Returns no AccessibleObject; accessibility is provided through UI Automation.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return null;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// UTC ticks of the last MarkActivity call; static, so shared by every popup instance, and zero
    /// until the first call.
    /// </summary>
    private static long lastActivityTicks;

    internal static long ActivePopup
    {
        get { return lastActivityTicks; }
    }

    internal static void MarkActivity()
    {
        lastActivityTicks = DateTime.UtcNow.Ticks;
    }

    /// <summary>
    /// Item currently shown as hot, or null; SetHot keeps it in step with its element's IsHot flag.
    /// </summary>
    private DropDownItemElementBase currentItem;

    private C1.Win.GaldaZo.IDropDownController controller;
    /// <summary>
    /// Navigation list rebuilt on each drop-down; holds only items that were visible and enabled at
    /// that moment, in collection order.
    /// </summary>
    private readonly ObservableCollection<DropDownItemElementBase> items = new ObservableCollection<DropDownItemElementBase>();

    public MenuPopupForm(C1.Win.GaldaZo.IDropDownController controller)
        : base(controller)
    {
        this.controller = controller;
        // Sets the base class's IsDismissing flag, not the IsDismissing property declared later in
        // this class.
        base.IsDismissing = true;
        IsTopLevel = true;
        IsEnterDisabled = true;
        IsEscapeDisabled = true;

        Name = "MenuPopupForm";
    }
    internal C1.Win.GaldaZo.IDropDownController DropDownController
    {
        get { return controller; }
    }

    // Gets corresponding item element for the specified item.
    private PressablePanel GetItemElement(DropDownItemElementBase a)
    {
        // Returns null for a null item or any type other than the two checked, so callers must
        // handle null.
        PressablePanel c = null;
        if (a is DropDownItemElement)
        {
            c = ((DropDownItemElement)a).Flag1;
        }
        else if (a is DropDownItemElement2)
        {
            c = ((DropDownItemController)a).Flag1;
        }
        return c;
    }

    // Updates the specified item's/currentItem's state base on hot param:
    // if true, sets currentItem to item, updates its state to Hot, and resets previous current item's state to Normal;
    // if false, sets item's state to Normal.
    internal void SetHot(DropDownItemElementBase a, bool b)
    {
        if (b)
        {
            if (a == currentItem)
                return;

            // A current item that is a dropped-down DropDownItemController stays hot; it is then
            // not cleared by the recursive call, and currentItem is overwritten below only when a
            // is non-null.
            if (currentItem != null && (!(currentItem is DropDownItemController) || !((DropDownItemController)currentItem).DroppedDown))
            {
               SetHot(currentItem, false);
            }
        }

        if (a != null)
        {
            Element element = GetItemElement(a);
            // Restoring the previous value instead of false keeps a pending state set by a caller,
            // such as OnMouseMove.
            bool oldLayoutPending = IsLayoutPending;
            IsLayoutPending = true;
            if (b)
            {
                if (element != null)
                {
                    element.IsHot = true;
                }
                currentItem = a;
            }
            else
            {
                if (element != null)
                {
                    element.IsPressed = false;
                    element.IsHot = false;
                }

                if (a == currentItem)
                    currentItem = null;
            }
            IsLayoutPending = oldLayoutPending;
        }
        else
        {
            // Reached for SetHot(null, true) only when currentItem was non-null; if it was already
            // null the early return above skips this, and the timer is left as is.
            UpdateOpenTimer(null);
        }
    }


    internal override XView CreateContentView()
    {
        return new PopupView(this);
    }

    protected override Image PopupImage
    {
        get { return controller.SplitButton.Theme.MiscPopupImage; }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
    }

    /// <summary>
    /// Adds the menu items to <see cref="Items"/> collection.
    /// </summary>
    protected override void NotifyDroppedDown()
    {
        base.NotifyDroppedDown();
        // Create a list of Items
        items.Clear();
        // Go through all the items
        DropDownItemCollection dropDownItems = controller.Items;
        // Each entry's p_b is tested and kept in order, so items indexes follow the collection
        // order of the visible, enabled entries.
        for (int index = 0; index < dropDownItems.Count; index++)
        {
            DropDownItemElementBase item = dropDownItems[index].p_b;
            if (item.Visible && item.Enabled)
                items.Add(item);
        }
        // Clears any hot item left over from a previous drop-down.
        SetHot(null, true);
    }

    /// <summary>
    /// Clears the <see cref="Items"/> collection.
    /// </summary>
    protected override void NotifyCloseUp()
    {
        base.NotifyCloseUp();
        // Reset current item when popup form is closed up
        SetHot(null, true);
        // Remove the items list
        items.Clear();
    }

    #region Keyboard navigation

    // Move through items list with a keyboard
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);

        // Because && binds tighter than ||, Alt+Down closes the chain only when not yet handled,
        // while unmodified F4 closes it even if already handled.
        if (!e.Handled && e.Modifiers == Keys.Alt && e.KeyCode == Keys.Down || e.Modifiers == 0 && e.KeyCode == Keys.F4)
        {
            base.CloseChain();
            e.Handled = true;
        }
        // Up, Down, Home and End fall through to the final Handled assignment; Right and Left set
        // it themselves and return; other keys stay unhandled.
        if (e.Modifiers == 0)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    SelectPrevious();
                    break;
                case Keys.Down:
                    SelectNext();
                    break;
                case Keys.Home:
                    CloseThis();
                    break;
                case Keys.End:
                    SelectLast();
                    break;
                case Keys.Right:
                    // Right activates only a DropDownItemElement2 current item; otherwise the key
                    // stays unhandled.
                    if (currentItem is DropDownItemElement2)
                    {
                        ((DropDownItemController)currentItem).Flag1.TriggerActivate();
                        e.Handled = true;
                    }
                    return;
                case Keys.Left:
                    CloseDropDown();
                    e.Handled = true;
                    return;
                default:
                    return;
            }
            e.Handled = true;
        }
    }

    // Move through items list with a keyboard
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        base.OnKeyPress(e);

        if (!e.Handled)
        {
            PressablePanel c;
            char key = e.KeyChar;
            switch (key)
            {
                case (char)Keys.Enter:
                    // With no current item, or one with no matching element, Enter closes the
                    // popup instead.
                    c = GetItemElement(currentItem);
                    if (c != null)
                    {
                        c.TriggerActivate();
                    }
                    else
                    {
                        CloseDropDown();
                    }
                    e.Handled = true;
                    break;
                case (char)Keys.Escape:
                    CloseDropDown();
                    e.Handled = true;
                    break;
            }
        }
    }

    private void CloseDropDown()
    {
        // StayHotOnCloseUp is true only during the DroppedDown change, so it affects this close
        // alone.
        controller.StayHotOnCloseUp = true;
        controller.DroppedDown = false;
        controller.StayHotOnCloseUp = false;
    }

    private void SelectPrevious()
    {
        if (items.Count > 0)
        {
            int index = 0;
            if (currentItem != null)
            {
                // Wraps backwards: with three items, index 0 becomes 2; with no current item, or
                // one not in the list (IndexOf gives -1), selection starts at 0.
                index = items.IndexOf(currentItem);
                if (index > 0)
                {
                    index--;
                }
                else if (index == 0)
                {
                    index = items.Count - 1;
                }
                else
                {
                    index = 0;
                }
            }

            SetHot(items[index], true);
            // Any pending open timer is stopped and disposed after a keyboard selection.
            UpdateOpenTimer(null);

            ScrollIntoView(index);
        }
    }

    /// <summary>
    /// Expects each item to have a DropDownScrollPanel ancestor, which is scrolled so the item is
    /// visible.
    /// </summary>
    private void ScrollIntoView(int a)
    {
        ((DropDownScrollPanel)items[a].GetParentOfType(
            typeof(DropDownScrollPanel))).ScrollToElement(items[a]);
    }

    private void SelectNext()
    {
        if (items.Count > 0)
        {
            int index = 0;
            if (currentItem != null)
            {
                // Wraps forwards: with three items, index 2 becomes 0; a -1 from IndexOf also
                // becomes 0.
                index = items.IndexOf(currentItem);

                if (index >= 0 && index < items.Count - 1)
                {
                    index++;
                }
                else
                {
                    index = 0;
                }
            }

            SetHot(items[index], true);
            UpdateOpenTimer(null);

            ScrollIntoView(index);
        }
    }

    /// <summary>
    /// Makes the first item hot, clears the open timer and scrolls to it; the Home key calls this.
    /// </summary>
    internal void CloseThis()
    {
        if (items.Count > 0)
        {
            SetHot(items[0], true);
            UpdateOpenTimer(null);

            ScrollIntoView(0);
        }
    }

    private void SelectLast()
    {
        if (items.Count > 0)
        {
            SetHot(items[items.Count - 1], true);
            UpdateOpenTimer(null);

            ScrollIntoView(items.Count - 1);
        }
    }

    #endregion

    // Clear up
    protected override void Dispose(bool disposing)
    {
        // The timer's pending item is cleared before disposal, as in UpdateOpenTimer(null).
        if (disposing)
        {
            if (OpenTimer != null)
            {
                OpenTimer.SetPendingItem(null);
                OpenTimer.Dispose();
                OpenTimer = null;
            }

            if (paneProvider != null)
            {
                paneProvider.Unsubscribe();
            }
        }
        base.Dispose(disposing);
    }

    // Item under mouse
    private DropDownOpenTimer OpenTimer
    {
        get;
        set;
    }

    /// <summary>
    /// Null clears the pending item and disposes the timer; a non-null item lazily creates the
    /// timer and replaces its pending item, so only one item is pending at a time.
    /// </summary>
    private void UpdateOpenTimer(DropDownItemElementBase a)
    {
        if (a == null)
        {
            if (OpenTimer != null)
            {
                OpenTimer.SetPendingItem(a);
                OpenTimer.Dispose();
                OpenTimer = null;
            }
        }
        else
        {
            if (OpenTimer == null)
            {
                OpenTimer = new DropDownOpenTimer();
            }
            OpenTimer.SetPendingItem(a);
        }
    }

    /// <summary>
    /// Returns the live collection, so handlers of its change events see each rebuild on drop-down
    /// and close-up.
    /// </summary>
    internal ObservableCollection<DropDownItemElementBase> Items
    {
        get
        {
            return items;
        }
    }

    #region Accessibility
    /// <summary>
    /// WndProc override that provides accessibility support.
    /// </summary>
    /// <param name="msg">Message received.</param>
    protected override void WndProc(ref Message msg)
    {
        if (msg.Msg == WM_GETOBJECT && msg.LParam == (IntPtr)UiaRootObjectId)
        {
            if (DesignMode)
            {
                base.WndProc(ref msg);
            }
            else
            {
                // The form-level provider comes through IsClosing, which reads IsDismissing.
                msg.Result = AutomationInteropProvider.ReturnRawElementProvider(
                    Handle, msg.WParam, msg.LParam, IsClosing);
            }
        }
        else
        {
            base.WndProc(ref msg);
        }
    }

    private ListPaneProvider paneProvider;

    /// <summary>
    /// Lazily creates the ListPaneProvider and calls Subscribe on every read; Dispose unsubscribes
    /// it.
    /// </summary>
    internal ListPaneProvider IsDismissing
    {
        get
        {
            if (paneProvider == null)
            {
                paneProvider = new ListPaneProvider(this);
            }
            paneProvider.Subscribe();
            return paneProvider;
        }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IRawElementProviderSimple IsClosing
    {
        get { return IsDismissing; }
    }

    /// <summary>
    /// Returns no AccessibleObject; accessibility is provided through UI Automation.
    /// </summary>
    protected override AccessibleObject CreateAccessibilityInstance()
    {
        return null;
    }
    #endregion
}
