/*
 * Exposes a drop-down menu popup to UI Automation as a three-level tree: a pane for the popup
 * form, one list for its content view, and one child provider per menu item or separator.
 * ListProvider builds the child providers from the owner's Items, subscribes each to its control's
 * events, and rebuilds them all whenever that collection changes; Detach disposes them. The item
 * providers answer sibling navigation by finding their item's position in Items and indexing the
 * list's embedded-roots array, so both sequences must stay in step. Focus and selection are both
 * derived from which item has focus within it, and scroll requests go to the content view's
 * vertical scrolling.
 */
using System;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Windows.Forms;
using C1.Win.Accessibility;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.UIAutomation;
using System.Collections.Generic;
using System.Linq;

#region UIAutomation support classes

// support class represents a separator in the drop-down list.
internal class SeparatorItemProvider : ElementProviderBase
{
    /// <summary>
    /// The control this provider mirrors; its events are hooked in Subscribe and unhooked in
    /// Dispose.
    /// </summary>
    private DropDownSeparatorItem _sourceItem;
    private MenuPopupForm.MenuContentView _host;
    private MenuPopupForm _owner;
    /// <summary>
    /// Position of the item in the owner's Items at build time; used only for the runtime id.
    /// </summary>
    private int _index;

    /// <summary>
    /// Passes a fixed dash string to the base in place of item text, since a separator has none.
    /// </summary>
    internal SeparatorItemProvider(DropDownSeparatorItem sourceItem, MenuPopupForm.MenuContentView host, MenuPopupForm owner, int index)
        : base(sourceItem, "-")
    {
        _sourceItem = sourceItem;
        _host = host;
        _owner = owner;
        _index = index;
    }

    /// <summary>
    /// Returns early when already subscribed so no handler is attached twice.
    /// </summary>
    public override void Subscribe()
    {
        if (IsSubscribed)
            return;

        _sourceItem.BoundsChanged += SourceItem_BoundsChanged;
        _sourceItem.LostFocus += SourceItem_Focus;
        _sourceItem.GotFocus += SourceItem_Focus;
        _sourceItem.VisibleChanged += SourceItem_VisibleChanged;
        _sourceItem.EnabledChanged += SourceItem_EnabledChanged;

        base.Subscribe();
    }

    /// <summary>
    /// Unhooks the same five handlers Subscribe attached; ListProvider calls this before dropping
    /// the provider, and without it the control's events would keep referencing the discarded
    /// provider.
    /// </summary>
    public override void Dispose()
    {
        if (IsDisposed)
            return;

        _sourceItem.BoundsChanged -= SourceItem_BoundsChanged;
        _sourceItem.LostFocus -= SourceItem_Focus;
        _sourceItem.GotFocus -= SourceItem_Focus;
        _sourceItem.VisibleChanged -= SourceItem_VisibleChanged;
        _sourceItem.EnabledChanged -= SourceItem_EnabledChanged;

        base.Dispose();
    }

    private void SourceItem_EnabledChanged(object sender, EventArgs e)
    {
        // The event only says the flag flipped, so the old value is taken as the negation of the
        // new one.
        var isEn = (sender as Control).Enabled;
        this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, !isEn, isEn));
    }

    private void SourceItem_VisibleChanged(object sender, EventArgs e)
    {
        // IsOffscreen is the inverse of Visible, so the old offscreen value equals the current
        // Visible; e.g. becoming hidden reports false then true.
        var isVis = (sender as Control).Visible;
        this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, isVis, !isVis));
    }

    private void SourceItem_Focus(object sender, EventArgs e)
    {
        this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
    }

    private void SourceItem_BoundsChanged(object sender, EventArgs e)
    {
        // Previous bounds are not tracked, so the old value is null and only the current rectangle
        // is reported.
        this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.BoundingRectangleProperty, null, BoundingRectangle.ToDouble()));
    }

    /// <summary>
    /// Separators support no control patterns.
    /// </summary>
    public override object GetPatternProvider(int patternId)
    {
        return null;
    }

    public override object GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            return ControlType.Separator.Id;
        return base.GetPropertyValue(propertyId);
    }

    /// <summary>
    /// Pairs the constant 3 with the item's position in Items, e.g. the fifth item gets {3, 4}.
    /// </summary>
    public override int[] GetRuntimeId()
    {
        return new int[] { 3, _index };
    }

    /// <summary>
    /// Sibling lookup finds this item's position i in the owner's Items and returns entry i±1 of
    /// the list's child array, so it relies on every entry in Items having a provider in the same
    /// order; first and last child are not handled because a separator has no children.
    /// </summary>
    public override IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        // The host's raw provider is the ListProvider, whose embedded roots are the item providers
        // in build order.
        IRawElementProviderSimple[] collectionItems = (_host.RawElementProvider as IRawElementProviderFragment).GetEmbeddedFragmentRoots();

        switch (direction)
        {
            case NavigateDirection.Parent:
                return _host.RawElementProvider as IRawElementProviderFragment;
            case NavigateDirection.NextSibling:
                for (int i = 0; i < _owner.Items.Count; i++)
                {
                    if ((object)_owner.Items[i] == _sourceItem)
                    {
                        // The last item has no next sibling; the length check covers a shorter
                        // child array, e.g. with 4 items but 3 providers the item at i = 2 gets
                        // null because 3 ≥ 3.
                        if (i == _owner.Items.Count - 1) return null;
                        if ((i + 1) >= collectionItems.Length) return null;
                        return collectionItems[i + 1] as IRawElementProviderFragment;
                    }
                }
                // Reached only when this item is no longer in Items.
                return null;
            case NavigateDirection.PreviousSibling:
                for (int i = 0; i < _owner.Items.Count; i++)
                {
                    if ((object)_owner.Items[i] == _sourceItem)
                    {
                        // The first item has no previous sibling.
                        if (i == 0) return null;
                        if ((i - 1) >= collectionItems.Length) return null;
                        return collectionItems[i - 1] as IRawElementProviderFragment;
                    }
                }
                return null;

            default:
                return null;
        }
    }

    /// <summary>
    /// Focus within the source item stands for selection; ListProvider.GetFocus reads this to find
    /// the focused child.
    /// </summary>
    public bool IsSelected
    {
        get
        {
            return _sourceItem.HasFocusWithin;
        }
    }

    /// <summary>
    /// The list's provider both hosts this element and serves as its fragment root.
    /// </summary>
    public override IRawElementProviderSimple HostRawElementProvider
    {
        get
        {
            return _host.RawElementProvider;
        }
    }

    public override IRawElementProviderFragmentRoot FragmentRoot
    {
        get
        {
            return _host.RawElementProvider as IRawElementProviderFragmentRoot;
        }
    }
}

// support class represents a menu item in the drop-down list.
internal class ListItemProvider : ElementProviderBase, IScrollItemProvider
{
    private DropDownMenuItem _sourceItem;
    private MenuPopupForm.MenuContentView _host;
    private MenuPopupForm _owner;
    private int _index;

    /// <summary>
    /// Unlike the separator, the element name is the menu item's text as it was at construction.
    /// </summary>
    internal ListItemProvider(DropDownMenuItem sourceItem, MenuPopupForm.MenuContentView host, MenuPopupForm owner, int index)
        : base(sourceItem, sourceItem.Text)
    {
        _sourceItem = sourceItem;
        _host = host;
        _owner = owner;
        _index = index;
    }

    /// <summary>
    /// Same scheme as the separator provider: guarded against double hooking and mirrored exactly
    /// by Dispose.
    /// </summary>
    public override void Subscribe()
    {
        if (IsSubscribed)
            return;

        _sourceItem.BoundsChanged += SourceItem_BoundsChanged;
        _sourceItem.LostFocus += SourceItem_Focus;
        _sourceItem.GotFocus += SourceItem_Focus;
        _sourceItem.VisibleChanged += SourceItem_VisibleChanged;
        _sourceItem.EnabledChanged += SourceItem_EnabledChanged;

        base.Subscribe();
    }

    public override void Dispose()
    {
        if (IsDisposed)
            return;

        _sourceItem.BoundsChanged -= SourceItem_BoundsChanged;
        _sourceItem.LostFocus -= SourceItem_Focus;
        _sourceItem.GotFocus -= SourceItem_Focus;
        _sourceItem.VisibleChanged -= SourceItem_VisibleChanged;
        _sourceItem.EnabledChanged -= SourceItem_EnabledChanged;

        base.Dispose();
    }

    private void SourceItem_EnabledChanged(object sender, EventArgs e)
    {
        var isEn = (sender as Control).Enabled;
        this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, !isEn, isEn));
    }

    private void SourceItem_VisibleChanged(object sender, EventArgs e)
    {
        var isVis = (sender as Control).Visible;
        this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, isVis, !isVis));
    }

    private void SourceItem_Focus(object sender, EventArgs e)
    {
        this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
    }

    private void SourceItem_BoundsChanged(object sender, EventArgs e)
    {
        this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.BoundingRectangleProperty, null, BoundingRectangle.ToDouble()));
    }

    /// <summary>
    /// Only ScrollItem is supported, letting clients ask for this item to be brought into view.
    /// </summary>
    public override object GetPatternProvider(int patternId)
    {
        if (patternId == ScrollItemPatternIdentifiers.Pattern.Id)
            return this;
        return null;
    }

    public override object GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            return ControlType.ListItem.Id;
        return base.GetPropertyValue(propertyId);
    }

    public override int[] GetRuntimeId()
    {
        return new int[] { 3, _index };
    }

    /// <summary>
    /// Same index-aligned navigation as the separator provider; Parent is the list.
    /// </summary>
    public override IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        IRawElementProviderSimple[] collectionItems = (_host.RawElementProvider as IRawElementProviderFragment).GetEmbeddedFragmentRoots();

        switch (direction)
        {
            case NavigateDirection.Parent:
                return _host.RawElementProvider as IRawElementProviderFragment;
            case NavigateDirection.NextSibling:
                for (int i = 0; i < _owner.Items.Count; i++)
                {
                    if ((object)_owner.Items[i] == _sourceItem)
                    {
                        if (i == _owner.Items.Count - 1) return null;
                        if ((i + 1) >= collectionItems.Length) return null;
                        return collectionItems[i + 1] as IRawElementProviderFragment;
                    }
                }
                return null;
            case NavigateDirection.PreviousSibling:
                for (int i = 0; i < _owner.Items.Count; i++)
                {
                    if ((object)_owner.Items[i] == _sourceItem)
                    {
                        if (i == 0) return null;
                        if ((i - 1) >= collectionItems.Length) return null;
                        return collectionItems[i - 1] as IRawElementProviderFragment;
                    }
                }
                return null;

            default:
                return null;
        }
    }

    /// <summary>
    /// Delegates to the host view's ScrollIntoView with the source item.
    /// </summary>
    public void ScrollIntoView()
    {
        _host.ScrollIntoView(_sourceItem);
    }

    public bool IsSelected
    {
        get
        {
            return _sourceItem.HasFocusWithin;
        }
    }

    public override IRawElementProviderSimple HostRawElementProvider
    {
        get
        {
            return _host.RawElementProvider;
        }
    }

    public override IRawElementProviderFragmentRoot FragmentRoot
    {
        get
        {
            return _host.RawElementProvider as IRawElementProviderFragmentRoot;
        }
    }
}

// support class represents collection of all items in our list
internal class ListProvider : UiaControl, IRawElementProviderFragmentRoot, IScrollProvider, ISelectionProvider
{
    private MenuPopupForm.MenuContentView _host;
    private MenuPopupForm _sourceItem;

    /// <summary>
    /// Last bounds seen, kept so the bounding-rectangle event can report the previous value.
    /// </summary>
    System.Drawing.Rectangle oldRectangle;
    /// <summary>
    /// Cached vertical scroll percent, the old value for the scroll-percent change event.
    /// </summary>
    double _vsPercent;
    /// <summary>
    /// Cached vertical view size, the old value for the view-size change event.
    /// </summary>
    double _vVPercent;

    /// <summary>
    /// Child providers in Items order; rebuilt wholesale, never patched in place.
    /// </summary>
    private List<IRawElementProviderSimple> _collectionItems;

    /// <summary>
    /// Caches start from the host's current state so the first change events carry real old values;
    /// children are built here, before Attach hooks any event.
    /// </summary>
    internal ListProvider(MenuPopupForm.MenuContentView host, MenuPopupForm sourceCollection) : base(host)
    {
        _host = host;
        _sourceItem = sourceCollection;
        oldRectangle = _host.Bounds;
        _vsPercent = _host.ReadScrollPercent();
        _vVPercent = _host.ReadScrollSize();
        CreateCollectionItems();
    }

    /// <summary>
    /// Disposes every existing child, which unhooks its events, then builds a fresh provider per
    /// menu item or separator; entries of any other type get no provider.
    /// </summary>
    private void CreateCollectionItems()
    {
        // Lazy creation lets the constructor call this while the list is still null.
        if (_collectionItems == null)
            _collectionItems = new List<IRawElementProviderSimple>();

        foreach (var item in _collectionItems)
        {
            ((IDisposable)item).Dispose();
        }
        _collectionItems.Clear();

        for (int i = 0; i < _sourceItem.Items.Count; i++)
        {
            ProviderBase accessItem = null;
            // i is the position in Items, the same value the child later uses for navigation and
            // its runtime id.
            if ((object)_sourceItem.Items[i] is DropDownMenuItem)
            {
                accessItem = new ListItemProvider((object)_sourceItem.Items[i] as DropDownMenuItem, _host, _sourceItem, i);
            }
            else
            if ((object)_sourceItem.Items[i] is DropDownSeparatorItem)
            {
                accessItem = new SeparatorItemProvider((object)_sourceItem.Items[i] as DropDownSeparatorItem, _host, _sourceItem, i);
            }
            // Each new provider is subscribed before it is stored, so it reports changes from the
            // start.
            if (accessItem != null)
            {
                accessItem.Subscribe();
                _collectionItems.Add((object)accessItem as IRawElementProviderSimple);
            }
        }
    }

    /// <summary>
    /// Hooks host geometry, scrolling and child-control events plus the owner's Items collection;
    /// the IsAttached guard keeps a second call from doubling handlers.
    /// </summary>
    internal override void Attach()
    {
        if (IsAttached)
            return;

        _host.LocationChanged += _host_Location_Change;
        _host.Resize += _host_Location_Change;
        _host.ScrollBarsChanged += _host_ScrollBarsChanged;
        _host.ScrollSizeChanged += _host_ScrollSizeChanged;
        // A client-size change can alter the visible fraction, so it reuses the view-size handler.
        _host.ClientSizeChanged += _host_ScrollSizeChanged;
        _host.Scroll += _host_Scroll;
        _host.ControlAdded += _host_ControlsChanged;
        _host.ControlRemoved += _host_ControlsChanged;

        _sourceItem.Items.CollectionChanged += Items_CollectionChanged;

        base.Attach();
    }

    /// <summary>
    /// Unhooks the same handlers and disposes the children, leaving the list empty; children are
    /// built only in the constructor and on collection changes, not by Attach.
    /// </summary>
    internal override void Detach()
    {
        if (IsDetached)
            return;

        _host.LocationChanged -= _host_Location_Change;
        _host.Resize -= _host_Location_Change;
        _host.ScrollBarsChanged -= _host_ScrollBarsChanged;
        _host.ScrollSizeChanged -= _host_ScrollSizeChanged;
        _host.ClientSizeChanged -= _host_ScrollSizeChanged;
        _host.Scroll -= _host_Scroll;
        _host.ControlAdded -= _host_ControlsChanged;
        _host.ControlRemoved -= _host_ControlsChanged;

        _sourceItem.Items.CollectionChanged -= Items_CollectionChanged;

        foreach (var item in _collectionItems)
        {
            ((IDisposable)item).Dispose();
        }
        _collectionItems.Clear();

        base.Detach();
    }

    /// <summary>
    /// Any change to Items, whatever its kind, triggers a full rebuild.
    /// </summary>
    private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        CreateCollectionItems();
    }

    /// <summary>
    /// Swaps in the new percent first, keeping the cache current, then reports old and new.
    /// </summary>
    private void _host_Scroll(object sender, ScrollBars e)
    {
        var old = _vsPercent;
        _vsPercent = _host.ReadScrollPercent();
        this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(ScrollPatternIdentifiers.VerticalScrollPercentProperty, old, _vsPercent));
    }

    private void _host_ScrollSizeChanged(object sender, EventArgs e)
    {
        var old = _vVPercent;
        _vVPercent = _host.ReadScrollSize();
        this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(ScrollPatternIdentifiers.VerticalViewSizeProperty, old, _vVPercent));
    }

    /// <summary>
    /// No previous state is stored; the old value is taken as the opposite of the current one.
    /// </summary>
    private void _host_ScrollBarsChanged(object sender, EventArgs e)
    {
        this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(ScrollPatternIdentifiers.VerticallyScrollableProperty, !VerticallyScrollable, VerticallyScrollable));
    }

    /// <summary>
    /// Shared by move and resize; e.g. moving from (0,0,100,50) to (10,0,100,50) reports both
    /// rectangles, and the new one becomes the old for the next change.
    /// </summary>
    private void _host_Location_Change(object sender, EventArgs e)
    {
        var old = oldRectangle;
        oldRectangle = _host.Bounds;
        this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.BoundingRectangleProperty, old.ToDouble(), oldRectangle.ToDouble()));
    }

    /// <summary>
    /// Adding or removing a child control signals a structure change with no details.
    /// </summary>
    private void _host_ControlsChanged(object sender, ControlEventArgs e)
    {
        this.RaiseUiaEvent(AutomationElementIdentifiers.StructureChangedEvent, null);
    }

    /// <summary>
    /// The list itself supplies both Selection and Scroll; no other pattern.
    /// </summary>
    public override object GetPatternProvider(int patternId)
    {
        if (patternId == SelectionPatternIdentifiers.Pattern.Id)
            return this;
        if (patternId == ScrollPatternIdentifiers.Pattern.Id)
            return this;
        return null;
    }

    public override object GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            return ControlType.List.Id;
        return base.GetPropertyValue(propertyId);
    }

    /// <summary>
    /// ToArray returns a copy, so arrays handed out are unaffected by later rebuilds.
    /// </summary>
    public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
    {
        return _collectionItems.ToArray();
    }

    /// <summary>
    /// Siblings come from the fragment root's embedded roots, where this list is found by
    /// reference; children come from its own items, and Parent is the popup form's provider.
    /// </summary>
    public override IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        IRawElementProviderSimple[] docItems = this.FragmentRoot.GetEmbeddedFragmentRoots();
        IRawElementProviderSimple[] items = GetEmbeddedFragmentRoots();
        int index = 0;
        // If the list is not found, index ends at docItems.Length and NextSibling yields null.
        for (; index < docItems.Length; index++)
        {
            if (docItems[index] == this)
                break;
        }

        switch (direction)
        {
            case NavigateDirection.Parent:
                return _sourceItem?.RawElementProvider as IRawElementProviderFragment;
            case NavigateDirection.NextSibling:
                if (docItems.Length <= (index + 1))
                    return null;
                return docItems[index + 1] as IRawElementProviderFragment;
            case NavigateDirection.PreviousSibling:
                if (index <= 0)
                    return null;
                return docItems[index - 1] as IRawElementProviderFragment;
            case NavigateDirection.FirstChild:
                if (items.Length == 0)
                    return null;
                return items[0] as IRawElementProviderFragment;
            case NavigateDirection.LastChild:
                if (items.Length == 0)
                    return null;
                return items[items.Length - 1] as IRawElementProviderFragment;

            default:
                return null;
        }
    }

    /// <summary>
    /// Hit-tests children in order and returns the first whose bounds contain the point, so with
    /// overlap the earlier item wins; a point on no child gives null, not the list.
    /// </summary>
    public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
    {
        foreach (IRawElementProviderFragment item in GetEmbeddedFragmentRoots())
        {
            if (item.BoundingRectangle.Contains(x, y))
                return item;
        }
        return null;
    }

    /// <summary>
    /// Returns the first child whose source item has focus within it, separators included; null
    /// when none does.
    /// </summary>
    public IRawElementProviderFragment GetFocus()
    {
        foreach (IRawElementProviderSimple i in GetEmbeddedFragmentRoots())
        {
            if (((object)i as ListItemProvider)?.IsSelected == true || ((object)i as SeparatorItemProvider)?.IsSelected == true)
                return i as IRawElementProviderFragment;
        }
        return null;
    }

    /// <summary>
    /// At most one element, matching CanSelectMultiple being false; an empty array when nothing has
    /// focus.
    /// </summary>
    public IRawElementProviderSimple[] GetSelection()
    {
        IRawElementProviderFragment focused = GetFocus();
        if (focused != null)
            return new IRawElementProviderSimple[] { focused };
        return new IRawElementProviderSimple[] { };
    }

    public bool CanSelectMultiple
    {
        get
        {
            return false;
        }
    }

    public bool IsSelectionRequired
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Focuses the first menu item, skipping separators; does nothing when the list is empty or
    /// holds only separators.
    /// </summary>
    public override void SetFocus()
    {
        IRawElementProviderSimple focused = GetEmbeddedFragmentRoots().FirstOrDefault(x => (object)x is ListItemProvider);

        if (focused != null)
            ((object)focused as ListItemProvider).SetFocus();
    }

    /// <summary>
    /// The popup form's provider is the root; the null-conditional gives null when there is no
    /// owner.
    /// </summary>
    public override IRawElementProviderFragmentRoot FragmentRoot
    {
        get
        {
            return _sourceItem?.RawElementProvider as IRawElementProviderFragmentRoot;
        }
    }

    /// <summary>
    /// The first ScrollVertical argument is true for decrements and the second true for small
    /// steps, e.g. SmallDecrement passes (true, true); horizontalAmount is never read.
    /// </summary>
    public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
    {
        // the list has no horizontal scroll
        if (verticalAmount == ScrollAmount.NoAmount)
            return;

        switch(verticalAmount)
        {
            case ScrollAmount.LargeIncrement:
                _host.ScrollVertical(false, false);
                break;
            case ScrollAmount.LargeDecrement:
                _host.ScrollVertical(true, false);
                break;
            case ScrollAmount.SmallIncrement:
                _host.ScrollVertical(false, true);
                break;
            case ScrollAmount.SmallDecrement:
                _host.ScrollVertical(true, true);
                break;
        }
    }

    /// <summary>
    /// Passes the requested vertical percent to the view unchanged.
    /// </summary>
    public void SetScrollPercent(double horizontalPercent, double verticalPercent)
    {
        // the list has no horizontal scroll
        _host.PercentScrollVertical(verticalPercent);
    }

    /// <summary>
    /// Horizontal values are constant zero or false, consistent with vertical-only scrolling.
    /// </summary>
    public double HorizontalScrollPercent
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Read live from the view rather than from _vsPercent, so it is current even between Scroll
    /// events.
    /// </summary>
    public double VerticalScrollPercent
    {
        get
        {
            return _host.ReadScrollPercent();
        }
    }

    public double HorizontalViewSize
    {
        get
        {
            return 0;
        }
    }

    public double VerticalViewSize
    {
        get
        {
            return _host.ReadScrollSize();
        }
    }

    public bool HorizontallyScrollable
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// True when the view shows a vertical bar, alone or together with a horizontal one.
    /// </summary>
    public bool VerticallyScrollable
    {
        get
        {
            return _host.ScrollBars == ScrollBars.Vertical || _host.ScrollBars == ScrollBars.Both;
        }
    }
}

// accessible object for the drop-down menu pane
internal class PaneProvider : UiaControl, IRawElementProviderFragmentRoot
{
    private MenuPopupForm _owner;
    /// <summary>
    /// The single ListProvider child, not a list; stays null when the content view has no provider
    /// at construction.
    /// </summary>
    private ListProvider _collectionItems;


    /// <summary>
    /// The list is captured once here; a content view or provider created later is not picked up.
    /// </summary>
    public PaneProvider(MenuPopupForm owner) : base(owner)
    {
        _owner = owner;
        MenuPopupForm.MenuContentView view = (object)_owner.ContentView as MenuPopupForm.MenuContentView;
        if (view != null && view.RawElementProvider != null)
        {
            // A direct cast, so a raw provider of another type throws InvalidCastException here.
            _collectionItems = (ListProvider)(object)view.RawElementProvider;
        }
    }

    public override object GetPatternProvider(int patternId)
    {
        return null;
    }

    public override object GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            return ControlType.Pane.Id;
        return base.GetPropertyValue(propertyId);
    }

    /// <summary>
    /// Zero or one child: the list provider.
    /// </summary>
    public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
    {
        if (_collectionItems != null)
            return new IRawElementProviderSimple[] { _collectionItems };
        return new IRawElementProviderSimple[] { };
    }

    /// <summary>
    /// Parent is the fragment root itself, and siblings are found by locating this pane among that
    /// root's embedded roots; first and last child are the same list element.
    /// </summary>
    public override IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        IRawElementProviderSimple[] consoleItems = GetEmbeddedFragmentRoots();
        IRawElementProviderSimple[] docItems = this.FragmentRoot.GetEmbeddedFragmentRoots();
        int index = 0;
        for (; index < docItems.Length; index++)
        {
            if (docItems[index] == this)
                break;
        }

        switch (direction)
        {
            case NavigateDirection.Parent:
                return this.FragmentRoot;
            case NavigateDirection.NextSibling:
                if (docItems.Length <= (index + 1))
                    return null;
                return docItems[index + 1] as IRawElementProviderFragment;
            case NavigateDirection.PreviousSibling:
                if (index <= 0)
                    return null;
                return docItems[index - 1] as IRawElementProviderFragment;
            case NavigateDirection.FirstChild:
                if (consoleItems.Length == 0)
                    return null;
                return consoleItems[0] as IRawElementProviderFragment;
            case NavigateDirection.LastChild:
                if (consoleItems.Length == 0)
                    return null;
                return consoleItems[consoleItems.Length - 1] as IRawElementProviderFragment;

            default:
                return null;
        }
    }

    /// <summary>
    /// Checks the list bounds first, then lets the list hit-test its items; a point inside the list
    /// but on no item gives null.
    /// </summary>
    public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
    {
        if (_collectionItems != null)
        {
            if (_collectionItems.BoundingRectangle.Contains(x, y))
                return _collectionItems.ElementProviderFromPoint(x, y);
        }
        return null;
    }

    public IRawElementProviderFragment GetFocus()
    {
        if (_collectionItems != null)
            return _collectionItems.GetFocus();
        return null;
    }

    public override void SetFocus()
    {
        _collectionItems?.SetFocus();
    }

    /// <summary>
    /// The root is the automation element of the drop-down controller cast to the split-button
    /// type; a null controller gives null, one of another type throws InvalidCastException.
    /// </summary>
    public override IRawElementProviderFragmentRoot FragmentRoot
    {
        get
        {
            return (IRawElementProviderFragmentRoot)(object)((C1SplitButton)(object)_owner.DropDownController)?.UiaElement;
        }
    }
}

#endregion
