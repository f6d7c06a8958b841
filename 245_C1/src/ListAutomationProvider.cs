/*
 * Exposes a popup menu's view as a UI Automation list that supports the scroll pattern. It builds
 * one child provider for each list item or separator in popup.Items, in order, and rebuilds them
 * when the collection changes, disposing the old ones first. Subscribe ties view and collection
 * events to UIA property and structure events; Unsubscribe removes those handlers and disposes the
 * children. Bounds, scroll percent and scroll size are cached so each change event can report the
 * previous value next to the new one. Horizontal scrolling is always reported as absent.
 */
using C1.Win.Accessibility;

internal class ListAutomationProvider : C1.Win.GaldaZo.UIAutomation.UiaControl, System.Windows.Automation.Provider.IRawElementProviderFragmentRoot, System.Windows.Automation.Provider.IRawElementProviderFragment, System.Windows.Automation.Provider.IRawElementProviderSimple, System.Windows.Automation.Provider.IScrollProvider
{
	private MenuPopupForm.PopupView view;

	private MenuPopupForm popup;

	/// <summary>
	/// Last bounds reported, so OnBoundsChanged can send the old rectangle.
	/// </summary>
	private System.Drawing.Rectangle bounds;

	/// <summary>
	/// Last vertical scroll percent, used as the old value in OnScroll.
	/// </summary>
	private double scrollPercent;

	/// <summary>
	/// Last vertical view size, used as the old value in OnScrollSizeChanged.
	/// </summary>
	private double scrollSize;

	/// <summary>
	/// Holds only ListItemProvider and SeparatorItemProvider instances, in popup.Items order;
	/// entries of any other type get no child.
	/// </summary>
	private System.Collections.Generic.List<System.Windows.Automation.Provider.IRawElementProviderSimple> children;

	internal ListAutomationProvider(MenuPopupForm.PopupView view, MenuPopupForm popup)
		: base(view)
	{
		this.view = view;
		this.popup = popup;
		bounds = view.Bounds;
		// Cached before any events are wired, so the first change reports these starting values as
		// the old ones.
		scrollPercent = this.view.ScrollPercent();
		scrollSize = this.view.ScrollSize();
		RebuildChildren();
	}

	private void RebuildChildren()
	{
		if (children == null)
		{
			children = new System.Collections.Generic.List<System.Windows.Automation.Provider.IRawElementProviderSimple>();
		}
		// Old children are disposed before Clear so that they detach their handlers from the item
		// elements.
		foreach (System.Windows.Automation.Provider.IRawElementProviderSimple item in children)
		{
			((System.IDisposable)item).Dispose();
		}
		children.Clear();
		for (int i = 0; i < this.popup.Items.Count; i++)
		{
			IRefreshable provider = null;
			DropDownItemElement listItem = this.popup.Items[i] as DropDownItemElement;
			if (listItem != null)
			{
				// i is the item's position in popup.Items, and the child uses it for its runtime
				// id and sibling lookups.
				provider = new ListItemProvider(listItem, view, popup, i);
			}
			else if (this.popup.Items[i] is SeparatorItemElement separator)
			{
				provider = new SeparatorItemProvider(separator, view, popup, i);
			}
			if (provider != null)
			{
				// Refresh attaches the child's element event handlers once; later calls do
				// nothing.
				provider.Refresh();
				// The double cast is needed because IRefreshable is not statically a UIA provider
				// type.
				children.Add((System.Windows.Automation.Provider.IRawElementProviderSimple)(object)provider);
			}
		}
	}

	internal override void Subscribe()
	{
		// The guard keeps a second Subscribe from attaching every handler twice.
		if (!IsSubscribed)
		{
			view.LocationChanged += OnBoundsChanged;
			view.Resize += OnBoundsChanged;
			view.ScrollBarsChanged += OnScrollBarsChanged;
			view.ScrollSizeChanged += OnScrollSizeChanged;
			// A client-size change is reported the same way as a scroll-size change, as a new
			// VerticalViewSize.
			view.ClientSizeChanged += OnScrollSizeChanged;
			view.Scroll += OnScroll;
			view.ControlAdded += OnControlsChanged;
			view.ControlRemoved += OnControlsChanged;
			popup.Items.CollectionChanged += OnItemsChanged;
			base.Subscribe();
		}
	}

	internal override void Unsubscribe()
	{
		// This path is skipped once the base reports the provider as detached, so handlers are
		// removed and children disposed at most once.
		if (!IsDetached)
		{
			view.LocationChanged -= OnBoundsChanged;
			view.Resize -= OnBoundsChanged;
			view.ScrollBarsChanged -= OnScrollBarsChanged;
			view.ScrollSizeChanged -= OnScrollSizeChanged;
			view.ClientSizeChanged -= OnScrollSizeChanged;
			view.Scroll -= OnScroll;
			view.ControlAdded -= OnControlsChanged;
			view.ControlRemoved -= OnControlsChanged;
			popup.Items.CollectionChanged -= OnItemsChanged;
			foreach (System.Windows.Automation.Provider.IRawElementProviderSimple item in children)
			{
				((System.IDisposable)item).Dispose();
			}
			children.Clear();
			base.Unsubscribe();
		}
	}

	private void OnItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
	{
		RebuildChildren();
	}

	private void OnScroll(object sender, System.Windows.Forms.ScrollBars scrollBars)
	{
		double oldValue = scrollPercent;
		scrollPercent = this.view.ScrollPercent();
		this.RaiseUiaEvent(new System.Windows.Automation.AutomationPropertyChangedEventArgs(System.Windows.Automation.ScrollPatternIdentifiers.VerticalScrollPercentProperty, oldValue, scrollPercent));
	}

	private void OnScrollSizeChanged(object sender, System.EventArgs e)
	{
		double oldValue = scrollSize;
		scrollSize = this.view.ScrollSize();
		this.RaiseUiaEvent(new System.Windows.Automation.AutomationPropertyChangedEventArgs(System.Windows.Automation.ScrollPatternIdentifiers.VerticalViewSizeProperty, oldValue, scrollSize));
	}

	private void OnScrollBarsChanged(object sender, System.EventArgs e)
	{
		// No old value is cached, so the old value is taken to be the opposite of the current
		// state.
		this.RaiseUiaEvent(new System.Windows.Automation.AutomationPropertyChangedEventArgs(System.Windows.Automation.ScrollPatternIdentifiers.VerticallyScrollableProperty, !VerticallyScrollable, VerticallyScrollable));
	}

	private void OnBoundsChanged(object sender, System.EventArgs e)
	{
		System.Drawing.Rectangle oldBounds = bounds;
		bounds = this.view.Bounds;
		this.RaiseUiaEvent(new System.Windows.Automation.AutomationPropertyChangedEventArgs(System.Windows.Automation.AutomationElementIdentifiers.BoundingRectangleProperty, oldBounds.ToDouble(), bounds.ToDouble()));
	}

	private void OnControlsChanged(object sender, System.Windows.Forms.ControlEventArgs e)
	{
		// Any child control being added or removed is reported as one structure change, without
		// details.
		this.RaiseUiaEvent(System.Windows.Automation.AutomationElementIdentifiers.StructureChangedEvent);
	}

	/// <summary>
	/// Only the scroll pattern is supported; this class does not implement the selection provider interface.
	/// </summary>
	public override object GetPatternProvider(int patternId)
	{
		if (patternId == System.Windows.Automation.ScrollPatternIdentifiers.Pattern.Id)
		{
			return this;
		}
		return null;
	}

	public override object GetPropertyValue(int propertyId)
	{
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.ControlTypeProperty.Id)
		{
			return System.Windows.Automation.ControlType.List.Id;
		}
		return base.GetPropertyValue(propertyId);
	}

	public override System.Windows.Automation.Provider.IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
	{
		// A new array is returned, so a rebuild during a caller's loop does not change what the
		// caller sees.
		return System.Linq.Enumerable.ToArray(children);
	}

	public override System.Windows.Automation.Provider.IRawElementProviderFragment Navigate(System.Windows.Automation.Provider.NavigateDirection direction)
	{
		// Siblings come from the fragment root. If this provider is not among them, index ends at
		// siblings.Length, so NextSibling returns null and PreviousSibling returns the last
		// sibling.
		System.Windows.Automation.Provider.IRawElementProviderSimple[] siblings = FragmentRoot?.GetEmbeddedFragmentRoots() ?? new System.Windows.Automation.Provider.IRawElementProviderSimple[0];
		System.Windows.Automation.Provider.IRawElementProviderSimple[] childProviders = GetEmbeddedFragmentRoots();
		int index = 0;
		for (; index < siblings.Length; index++)
		{
			if (siblings[index] == this)
			{
				break;
			}
		}
		switch (direction)
		{
		case System.Windows.Automation.Provider.NavigateDirection.Parent:
			return (System.Windows.Automation.Provider.IRawElementProviderFragment)(object)popup?.IsClosing;
		case System.Windows.Automation.Provider.NavigateDirection.NextSibling:
			if (siblings.Length <= index + 1)
			{
				return null;
			}
			return (System.Windows.Automation.Provider.IRawElementProviderFragment)(object)siblings[index + 1];
		case System.Windows.Automation.Provider.NavigateDirection.PreviousSibling:
			if (index <= 0)
			{
				return null;
			}
			return (System.Windows.Automation.Provider.IRawElementProviderFragment)(object)siblings[index - 1];
		case System.Windows.Automation.Provider.NavigateDirection.FirstChild:
			if (childProviders.Length == 0)
			{
				return null;
			}
			return (System.Windows.Automation.Provider.IRawElementProviderFragment)(object)childProviders[0];
		case System.Windows.Automation.Provider.NavigateDirection.LastChild:
			if (childProviders.Length == 0)
			{
				return null;
			}
			return (System.Windows.Automation.Provider.IRawElementProviderFragment)(object)childProviders[childProviders.Length - 1];
		default:
			return null;
		}
	}

	public System.Windows.Automation.Provider.IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
	{
		System.Windows.Automation.Provider.IRawElementProviderSimple[] embeddedFragmentRoots = GetEmbeddedFragmentRoots();
		// Returns the first child whose rectangle contains the point; a point between children, or
		// outside all of them, gives null.
		foreach (System.Windows.Automation.Provider.IRawElementProviderFragment child in embeddedFragmentRoots)
		{
			if (child.BoundingRectangle.Contains(x, y))
			{
				return child;
			}
		}
		return null;
	}

	public System.Windows.Automation.Provider.IRawElementProviderFragment GetFocus()
	{
		System.Windows.Automation.Provider.IRawElementProviderSimple[] embeddedFragmentRoots = GetEmbeddedFragmentRoots();
		foreach (System.Windows.Automation.Provider.IRawElementProviderSimple child in embeddedFragmentRoots)
		{
			// Only list items whose element has focus within it and that report keyboard focus
			// qualify, so a separator is never returned.
			if (child is ListItemProvider itemProvider && itemProvider.IsInitialized && true.Equals(child.GetPropertyValue(System.Windows.Automation.AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)))
			{
				return child as System.Windows.Automation.Provider.IRawElementProviderFragment;
			}
		}
		return null;
	}

	public override void SetFocus()
	{
		// Gives focus to the first list item in Items order, skipping separators; if there is no
		// list item, nothing happens.
		System.Windows.Automation.Provider.IRawElementProviderSimple rawElementProviderSimple = System.Linq.Enumerable.FirstOrDefault(GetEmbeddedFragmentRoots(), (System.Windows.Automation.Provider.IRawElementProviderSimple child) => child is ListItemProvider);
		if (rawElementProviderSimple != null)
		{
			(rawElementProviderSimple as ListItemProvider).SetFocus();
		}
	}

	public void Scroll(System.Windows.Automation.ScrollAmount horizontalAmount, System.Windows.Automation.ScrollAmount verticalAmount)
	{
		// horizontalAmount is ignored. In ScrollVertical, the first flag is true for a decrement
		// and the second is true for a small step; for example, SmallDecrement maps to (true,
		// true).
		switch (verticalAmount)
		{
		case System.Windows.Automation.ScrollAmount.LargeIncrement:
			this.view.ScrollVertical(false, false);
			break;
		case System.Windows.Automation.ScrollAmount.SmallIncrement:
			this.view.ScrollVertical(false, true);
			break;
		case System.Windows.Automation.ScrollAmount.LargeDecrement:
			this.view.ScrollVertical(true, false);
			break;
		case System.Windows.Automation.ScrollAmount.SmallDecrement:
			this.view.ScrollVertical(true, true);
			break;
		case System.Windows.Automation.ScrollAmount.NoAmount:
			break;
		}
	}

	public void SetScrollPercent(double horizontalPercent, double verticalPercent)
	{
		// Only the vertical value is passed on; horizontalPercent is ignored.
		this.view.PercentScrollVertical(verticalPercent);
	}

	public override System.Windows.Automation.Provider.IRawElementProviderFragmentRoot FragmentRoot => (System.Windows.Automation.Provider.IRawElementProviderFragmentRoot)(object)popup?.IsClosing;

	public double HorizontalScrollPercent => 0.0;

	/// <summary>
	/// Read live from the view rather than from the cached scrollPercent.
	/// </summary>
	public double VerticalScrollPercent => view.ScrollPercent();

	public double HorizontalViewSize => 0.0;

	public double VerticalViewSize => view.ScrollSize();

	public bool HorizontallyScrollable => false;

	/// <summary>
	/// True only when the view shows a vertical scroll bar, alone or together with a horizontal
	/// one.
	/// </summary>
	public bool VerticallyScrollable => view.ScrollBars == System.Windows.Forms.ScrollBars.Vertical || view.ScrollBars == System.Windows.Forms.ScrollBars.Both;
}
