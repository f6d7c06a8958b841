/*
 * Exposes one DropDownItemElement of the popup list as a UIA list item that supports the
 * ScrollItem pattern. Refresh hooks the element's bounds, focus, visibility and enabled events
 * once and turns them into UIA events; Dispose unhooks them. The parent and fragment root are the
 * view's ViewProvider. Siblings are found by locating the element's position in popup.Items and
 * using that same position in the view provider's child array.
 */
using C1.Win.Accessibility;

internal class ListItemProvider : ElementProviderBase, System.Windows.Automation.Provider.IScrollItemProvider
{
	private DropDownItemElement element;

	private MenuPopupForm.PopupView view;

	private MenuPopupForm popup;

	private int index;

	internal ListItemProvider(DropDownItemElement element, MenuPopupForm.PopupView view, MenuPopupForm popup, int index)
		: base(element, element.Text)
	{
		this.element = element;
		this.view = view;
		this.popup = popup;
		// index is the element's position in popup.Items when the provider was built, and it is
		// used only for the runtime id.
		this.index = index;
	}

	public override void Refresh()
	{
		// base.IsInitialized is the guard here, not this class's IsInitialized, which reads the
		// element's focus state.
		if (!base.IsInitialized)
		{
			this.element.BoundsChanged += OnBoundsChanged;
			this.element.LostFocus += OnFocusChanged;
			this.element.GotFocus += OnFocusChanged;
			this.element.VisibleChanged += OnVisibleChanged;
			this.element.EnabledChanged += OnEnabledChanged;
			base.Refresh();
		}
	}

	public override void Dispose()
	{
		// Repeated Dispose calls do nothing, so handlers are never removed twice.
		if (!IsDisposed)
		{
			this.element.BoundsChanged -= OnBoundsChanged;
			this.element.LostFocus -= OnFocusChanged;
			this.element.GotFocus -= OnFocusChanged;
			this.element.VisibleChanged -= OnVisibleChanged;
			this.element.EnabledChanged -= OnEnabledChanged;
			base.Dispose();
		}
	}

	private void OnEnabledChanged(object sender, System.EventArgs e)
	{
		// The old value is taken to be the opposite of the new one, since no earlier state is
		// kept.
		bool enabled = (sender as System.Windows.Forms.Control).Enabled;
		this.RaiseUiaEvent(new System.Windows.Automation.AutomationPropertyChangedEventArgs(System.Windows.Automation.AutomationElementIdentifiers.IsEnabledProperty, !enabled, enabled));
	}

	private void OnVisibleChanged(object sender, System.EventArgs e)
	{
		bool visible = (sender as System.Windows.Forms.Control).Visible;
		// IsOffscreen is the inverse of Visible, so an element that becomes visible reports
		// IsOffscreen going from true to false.
		this.RaiseUiaEvent(new System.Windows.Automation.AutomationPropertyChangedEventArgs(System.Windows.Automation.AutomationElementIdentifiers.IsOffscreenProperty, visible, !visible));
	}

	private void OnFocusChanged(object sender, System.EventArgs e)
	{
		this.RaiseUiaEvent(System.Windows.Automation.AutomationElementIdentifiers.AutomationFocusChangedEvent);
	}

	private void OnBoundsChanged(object sender, System.EventArgs e)
	{
		// No earlier bounds are cached, so the old value is sent as null.
		this.RaiseUiaEvent(new System.Windows.Automation.AutomationPropertyChangedEventArgs(System.Windows.Automation.AutomationElementIdentifiers.BoundingRectangleProperty, null, BoundingRectangle.ToDouble()));
	}

	public override object GetPatternProvider(int patternId)
	{
		if (patternId == System.Windows.Automation.ScrollItemPatternIdentifiers.Pattern.Id)
		{
			return this;
		}
		return null;
	}

	public override object GetPropertyValue(int propertyId)
	{
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.ControlTypeProperty.Id)
		{
			return System.Windows.Automation.ControlType.ListItem.Id;
		}
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)
		{
			// Reports ContainsFocus, which is also true when focus is on a child of the element.
			return this.element.ContainsFocus;
		}
		return base.GetPropertyValue(propertyId);
	}

	public override int[] GetRuntimeId()
	{
		// The id is {3, position}; for example, the item at position 2 gets {3, 2}. Separators use
		// the same form, so ids differ within one list only by position.
		return new int[2] { 3, this.index };
	}

	public override System.Windows.Automation.Provider.IRawElementProviderFragment Navigate(System.Windows.Automation.Provider.NavigateDirection direction)
	{
		System.Windows.Automation.Provider.IRawElementProviderSimple[] embeddedFragmentRoots = ((System.Windows.Automation.Provider.IRawElementProviderFragment)this.view.ViewProvider).GetEmbeddedFragmentRoots();
		switch (direction)
		{
		case System.Windows.Automation.Provider.NavigateDirection.Parent:
			return (System.Windows.Automation.Provider.IRawElementProviderFragment)(object)this.view.ViewProvider;
		case System.Windows.Automation.Provider.NavigateDirection.NextSibling:
			// Finds the element in popup.Items by reference. Its position i is then used directly
			// as an index into the view provider's children; the two match when every entry in
			// Items produced a child.
			for (int i = 0; i < this.popup.Items.Count; i++)
			{
				if (this.popup.Items[i] != this.element)
				{
					continue;
				}
				if (i == this.popup.Items.Count - 1)
				{
					return null;
				}
				// Returns null rather than indexing past the end of a shorter child array.
				if (i + 1 >= embeddedFragmentRoots.Length)
				{
					return null;
				}
				return (System.Windows.Automation.Provider.IRawElementProviderFragment)(object)embeddedFragmentRoots[i + 1];
			}
			// If the element is no longer in Items, there is no sibling.
			return null;
		case System.Windows.Automation.Provider.NavigateDirection.PreviousSibling:
			for (int j = 0; j < this.popup.Items.Count; j++)
			{
				if (this.popup.Items[j] != this.element)
				{
					continue;
				}
				if (j == 0)
				{
					return null;
				}
				if (j - 1 >= embeddedFragmentRoots.Length)
				{
					return null;
				}
				return (System.Windows.Automation.Provider.IRawElementProviderFragment)(object)embeddedFragmentRoots[j - 1];
			}
			return null;
		default:
			return null;
		}
	}

	public void ScrollIntoView()
	{
		this.view.ScrollIntoView(this.element);
	}

	/// <summary>
	/// ListAutomationProvider.GetFocus reads this when it searches for the focused item.
	/// </summary>
	public bool IsInitialized => this.element.HasFocusWithin;

	public override System.Windows.Automation.Provider.IRawElementProviderSimple HostRawElementProvider => this.view.ViewProvider;

	public override System.Windows.Automation.Provider.IRawElementProviderFragmentRoot FragmentRoot => (System.Windows.Automation.Provider.IRawElementProviderFragmentRoot)(object)this.view.ViewProvider;
}
