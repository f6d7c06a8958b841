/*
 * Represents one HighlightingToolButton of a HighlightingToolBar as a UI Automation fragment with
 * the Invoke pattern. It repeats the UiaControl event handling for a button that is not a Control.
 * Subscribe hooks the item's focus, visibility, enablement and click events and raises an initial
 * name change, and Unsubscribe removes them. The toolbar's UiaElement serves as parent, host and
 * fragment root, and siblings are found by matching the item's place in Items against the
 * toolbar's embedded fragment roots.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

using C1.Win.Accessibility;
using C1.Win.GaldaZo;

internal class HighlightingItemProvider : IRawElementProviderFragment, IInvokeProvider
{
    internal HighlightingToolButton Item;
    private HighlightingToolBar _toolBar;
    /// <summary>
    /// Used only as the second part of the runtime id, so it must differ between items of the same
    /// toolbar.
    /// </summary>
    internal int ItemIndex;
    internal bool IsSubscribed { get; private set; }
    internal bool IsDetached { get; private set; }

    internal HighlightingItemProvider(HighlightingToolButton button, HighlightingToolBar toolBar, int id)
    {
        this.Item = button;
        this._toolBar = toolBar;
        this.ItemIndex = id;
    }

    #region Events setup

    internal void Subscribe()
    {
        if (IsSubscribed)
            return;
        // The flag is set before the handlers are attached and is never cleared, so a provider
        // attaches its handlers at most once.
        IsSubscribed = true;
        Item.FocusEntered += new EventHandler(OnFocusChanged);
        Item.FocusLeft += new EventHandler(OnFocusChanged);
        Item.VisibleChanged += new EventHandler(OnVisibleChanged);
        Item.EnabledChanged += new EventHandler(OnEnabledChanged);
        Item.Click += new EventHandler(OnClick);

        UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(
            AutomationElementIdentifiers.NameProperty, null, Item.Name));
    }

    #endregion
    #region Events cleanup

    internal void Unsubscribe()
    {
        if (IsDetached)
            return;

        Item.FocusEntered -= new EventHandler(OnFocusChanged);
        Item.FocusLeft -= new EventHandler(OnFocusChanged);
        Item.VisibleChanged -= new EventHandler(OnVisibleChanged);
        Item.EnabledChanged -= new EventHandler(OnEnabledChanged);
        Item.Click -= new EventHandler(OnClick);

        IsDetached = true;
    }
    #endregion
    #region Event handlers
    private void OnEnabledChanged(object sender, EventArgs e)
    {
        bool isEnabled = Item.Enabled;
        // The old value is the negation of the new one because the event fires only after the
        // state has flipped: becoming enabled reports false to true.
        UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(
            AutomationElementIdentifiers.IsEnabledProperty, !isEnabled, isEnabled));
    }
    private void OnVisibleChanged(object sender, EventArgs e)
    {
        bool isVisible = Item.Visible;
        // IsOffscreen is the inverse of Visible, so an item that becomes visible reports offscreen
        // going from true to false.
        UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(
            AutomationElementIdentifiers.IsOffscreenProperty, isVisible, !isVisible));
    }
    private void OnFocusChanged(object sender, EventArgs e)
    {
        UiAutomationExt.RaiseUiaEvent(this, AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
    }
    private void OnClick(object sender, EventArgs e)
    {
        UiAutomationExt.RaiseUiaEvent(this,
            InvokePatternIdentifiers.InvokedEvent, null);
    }
    #endregion

    public object GetPatternProvider(int id)
    {
        if (id == InvokePatternIdentifiers.Pattern.Id)
            return this;
        return null;
    }

    public object GetPropertyValue(int id)
    {
        if (id == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
            return BoundingRectangle;
        if (id == AutomationElementIdentifiers.ClassNameProperty.Id)
            return Item.GetType().ToString();
        if (id == AutomationElementIdentifiers.IsContentElementProperty.Id ||
            id == AutomationElementIdentifiers.IsControlElementProperty.Id)
            return true;
        if (id == AutomationElementIdentifiers.IsEnabledProperty.Id)
            return Item.Enabled;
        // Focusability follows CanSelect, which matches SetFocus's use of Select.
        if (id == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            return Item.CanSelect;
        if (id == AutomationElementIdentifiers.IsOffscreenProperty.Id)
            return !Item.Visible;
        if (id == AutomationElementIdentifiers.NameProperty.Id)
            return Item.Name;
        if (id == AutomationElementIdentifiers.ControlTypeProperty.Id)
            return ControlType.Button.Id;

        return null;
    }

    public void Invoke()
    {
        Item.PerformClick();
    }

    public virtual void SetFocus()
    {
        Item.Select();
    }

    #region Navigation
    public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
    {
        return null;
    }

    public int[] GetRuntimeId()
    {
        // 3 is the value of AutomationInteropProvider.AppendRuntimeId, which tells UI Automation
        // to prefix the host element's runtime id, so ItemIndex is left to tell the items apart.
        return new int[] { 3, ItemIndex };
    }

    public IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        // The sibling list is built before the switch, so even a Parent request builds it.
        IRawElementProviderSimple[] panels = ((IRawElementProviderFragment)_toolBar.UiaElement).GetEmbeddedFragmentRoots();

        switch (direction)
        {
            case NavigateDirection.Parent:
                return (IRawElementProviderFragment)this._toolBar.UiaElement;

            case NavigateDirection.NextSibling:
                // Items are matched by reference, and the neighbour is taken from panels at the
                // same index plus one, so panel positions are relied on to match Items positions.
                for (int i = 0; i < _toolBar.Items.Count; i++)
                {
                    if (( _toolBar.Items[i] as HighlightingToolButton) == Item)
                    {
                        // Example: four items with the last one hidden leave three panels. The
                        // third item has i = 2, passes this check, and is stopped by the next one
                        // because 3 >= 3.
                        if (i == _toolBar.Items.Count - 1)
                            return null;

                        // It is possible that one child is missing if last child is not visible
                        // we are observing indx arg.
                        if (i + 1 >= panels.Length)
                            return null;

                        return (IRawElementProviderFragment)panels[i + 1];
                    }
                }
                return null;

            case NavigateDirection.PreviousSibling:
                for (int i = 0; i < _toolBar.Items.Count; i++)
                {
                    if ((_toolBar.Items[i] as HighlightingToolButton) == Item)
                    {
                        if (i == 0)
                            return null;

                        // The first item has already returned null; otherwise a neighbour index
                        // past the end of panels also gives null.
                        if (i - 1 >= panels.Length)
                            return null;

                        return (IRawElementProviderFragment)panels[i - 1];
                    }
                }
                return null;

            default:
                // FirstChild and LastChild end here, since a button has no children.
                return null;
        }
    }
    #endregion

    public System.Windows.Rect BoundingRectangle
    {
        get
        {
            // Item.Bounds is in the toolbar's client coordinates, so it is converted through the
            // toolbar into screen coordinates, which UI Automation expects.
            System.Drawing.Rectangle rect = _toolBar.RectangleToScreen(Item.Bounds);

            return new System.Windows.Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }

    public IRawElementProviderSimple HostRawElementProvider
    {
        get { return _toolBar.UiaElement; }
    }

    public IRawElementProviderFragmentRoot FragmentRoot
    {
        get { return (IRawElementProviderFragmentRoot)_toolBar.UiaElement; }
    }

    public ProviderOptions ProviderOptions
    {
        get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
    }
}
