/*
 * Exposes one SeparatorItemElement of the popup list as a UIA separator named "-", with no control
 * patterns. Refresh hooks the element's bounds, focus, visibility and enabled events once and
 * raises matching UIA events; Dispose unhooks them. The parent and fragment root are the view's
 * ViewProvider. Sibling navigation finds the element's position in popup.Items and uses that same
 * position in the view provider's child array.
 */
using C1.Win.Accessibility;

internal class SeparatorItemProvider : ElementProviderBase
{
	private SeparatorItemElement element;

	private MenuPopupForm.PopupView view;

	private MenuPopupForm popup;

	private int index;

	internal SeparatorItemProvider(SeparatorItemElement element, MenuPopupForm.PopupView view, MenuPopupForm popup, int index)
		: base(element, "-")
	{
		this.element = element;
		this.view = view;
		this.popup = popup;
		// The position in popup.Items at construction time, used only for the runtime id.
		this.index = index;
	}

	public override void Refresh()
	{
		// The base class's initialization flag keeps the handlers from being attached twice; the
		// IsInitialized property declared below is separate.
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
		// Handlers are removed only on the first Dispose.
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
		// Without a stored previous state, the old value is sent as the negation of the current
		// one.
		bool enabled = (sender as System.Windows.Forms.Control).Enabled;
		this.RaiseUiaEvent(new System.Windows.Automation.AutomationPropertyChangedEventArgs(System.Windows.Automation.AutomationElementIdentifiers.IsEnabledProperty, !enabled, enabled));
	}

	private void OnVisibleChanged(object sender, System.EventArgs e)
	{
		bool visible = (sender as System.Windows.Forms.Control).Visible;
		// Visible and IsOffscreen are opposites; for example, hiding the separator reports
		// IsOffscreen going from false to true.
		this.RaiseUiaEvent(new System.Windows.Automation.AutomationPropertyChangedEventArgs(System.Windows.Automation.AutomationElementIdentifiers.IsOffscreenProperty, visible, !visible));
	}

	private void OnFocusChanged(object sender, System.EventArgs e)
	{
		this.RaiseUiaEvent(System.Windows.Automation.AutomationElementIdentifiers.AutomationFocusChangedEvent);
	}

	private void OnBoundsChanged(object sender, System.EventArgs e)
	{
		// The old rectangle is not tracked, so null is sent in its place.
		this.RaiseUiaEvent(new System.Windows.Automation.AutomationPropertyChangedEventArgs(System.Windows.Automation.AutomationElementIdentifiers.BoundingRectangleProperty, null, BoundingRectangle.ToDouble()));
	}

	public override object GetPatternProvider(int patternId)
	{
		// Separators expose no control patterns.
		return null;
	}

	public override object GetPropertyValue(int propertyId)
	{
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.ControlTypeProperty.Id)
		{
			return System.Windows.Automation.ControlType.Separator.Id;
		}
		return base.GetPropertyValue(propertyId);
	}

	public override int[] GetRuntimeId()
	{
		// Follows the same {3, position} form as list items; for example, a separator at position
		// 4 gets {3, 4}.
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
			// The element is matched by reference in popup.Items, and its position selects the
			// neighbour from the view provider's children.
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
				// Guards against a child array that is shorter than Items.
				if (i + 1 >= embeddedFragmentRoots.Length)
				{
					return null;
				}
				return (System.Windows.Automation.Provider.IRawElementProviderFragment)(object)embeddedFragmentRoots[i + 1];
			}
			// If the element is missing from Items, no sibling is returned.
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

	/// <summary>
	/// Reads the element's focus-within state rather than the base class's initialization flag.
	/// </summary>
	public bool IsInitialized => this.element.HasFocusWithin;

	public override System.Windows.Automation.Provider.IRawElementProviderSimple HostRawElementProvider => this.view.ViewProvider;

	public override System.Windows.Automation.Provider.IRawElementProviderFragmentRoot FragmentRoot => (System.Windows.Automation.Provider.IRawElementProviderFragmentRoot)(object)this.view.ViewProvider;
}
