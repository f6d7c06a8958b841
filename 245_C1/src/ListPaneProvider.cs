/// <summary>
/// Presents the popup form as a UIA pane whose only possible child is the list provider of its
/// content view, and forwards hit-testing, focus queries and focus requests to that list. The list
/// provider is found once, in the constructor; if it is missing, the pane has no children and every
/// forwarded call returns null or does nothing. The fragment root, which also serves as the parent,
/// is the UIA element of the split button that controls the drop-down, and siblings are taken from
/// that root's children.
/// </summary>
internal class ListPaneProvider : C1.Win.GaldaZo.UIAutomation.UiaControl, System.Windows.Automation.Provider.IRawElementProviderFragmentRoot, System.Windows.Automation.Provider.IRawElementProviderFragment, System.Windows.Automation.Provider.IRawElementProviderSimple
{
	private MenuPopupForm popup;

	private ListAutomationProvider listProvider;

	public ListPaneProvider(MenuPopupForm popup)
		: base(popup)
	{
		this.popup = popup;
		// ContentView must be a PopupView that already has a ViewProvider; otherwise listProvider
		// stays null for the life of this pane.
		MenuPopupForm.PopupView view = ((DropDownForm2)this.popup).ContentView as MenuPopupForm.PopupView;
		if (view != null && view != null && view.ViewProvider != null)
		{
			// A direct cast, which throws if the view's provider is of any other type.
			listProvider = (ListAutomationProvider)(object)view.ViewProvider;
		}
	}

	public override object GetPatternProvider(int patternId)
	{
		// The pane supports no control patterns.
		return null;
	}

	public override object GetPropertyValue(int propertyId)
	{
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.ControlTypeProperty.Id)
		{
			return System.Windows.Automation.ControlType.Pane.Id;
		}
		return base.GetPropertyValue(propertyId);
	}

	public override System.Windows.Automation.Provider.IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
	{
		if (listProvider != null)
		{
			// Returns either no children or exactly one child, the list.
			return new System.Windows.Automation.Provider.IRawElementProviderSimple[1] { (System.Windows.Automation.Provider.IRawElementProviderSimple)listProvider };
		}
		return new System.Windows.Automation.Provider.IRawElementProviderSimple[0];
	}

	public override System.Windows.Automation.Provider.IRawElementProviderFragment Navigate(System.Windows.Automation.Provider.NavigateDirection direction)
	{
		System.Windows.Automation.Provider.IRawElementProviderSimple[] childProviders = GetEmbeddedFragmentRoots();
		// If this pane is not found among the root's children, index ends at siblings.Length, so
		// NextSibling returns null and PreviousSibling returns the last sibling.
		System.Windows.Automation.Provider.IRawElementProviderSimple[] siblings = FragmentRoot?.GetEmbeddedFragmentRoots() ?? new System.Windows.Automation.Provider.IRawElementProviderSimple[0];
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
			// The parent is the same split-button element that FragmentRoot returns.
			return FragmentRoot;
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
		// The list's rectangle is checked first; the list can still return null for a point in a
		// gap between its items.
		if (listProvider != null && listProvider.BoundingRectangle.Contains(x, y))
		{
			return listProvider.ElementProviderFromPoint(x, y);
		}
		return null;
	}

	public System.Windows.Automation.Provider.IRawElementProviderFragment GetFocus()
	{
		if (listProvider != null)
		{
			return listProvider.GetFocus();
		}
		return null;
	}

	public override void SetFocus()
	{
		// Does nothing when there is no list provider.
		listProvider?.SetFocus();
	}

	/// <summary>
	/// Evaluates to null when the popup has no drop-down controller.
	/// </summary>
	public override System.Windows.Automation.Provider.IRawElementProviderFragmentRoot FragmentRoot => (System.Windows.Automation.Provider.IRawElementProviderFragmentRoot)(object)((C1.Win.GaldaZo.C1SplitButton)(object)((DropDownForm2)this.popup).DropDownController)?.UiaElement;
}
