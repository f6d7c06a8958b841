/*
 * Represents one entry of a C1ComboBox drop-down list as a UI Automation list item that supports
 * selection and scrolling into view. The provider is tied to the item element, the combo box and
 * the item's index, and it reaches the drop-down view through the control's DropDownForm.
 * HookEvents forwards the item's bounds, focus, visibility and enabled changes, and the combo's
 * selection changes, as automation events; Dispose removes those same handlers. Selection state
 * and the runtime id both come from the index, and sibling navigation lines up the panel's
 * children with the view's element list.
 */
using System;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Windows;
using System.Windows.Forms;
using C1.Win.Accessibility;

using C1.Win.GaldaZo;

// Rendering of each item of C1ComboBox dropdown in UI Automation tree.
internal class ComboListItemProvider : ElementProviderBase, ISelectionItemProvider, IScrollItemProvider
{
	private ComboItemElement _item;
	private C1ComboBoxItemsForm.ComboBoxXView _view;
	private C1ComboBox _control;
	private int _index;

	//.ctor
	
	internal ComboListItemProvider(ComboItemElement item, C1ComboBox control, int index)
		: base(item, item.Text)
	{
		_item = item;
		// The drop-down form must be a C1ComboBoxItemsForm; otherwise the as-cast yields null and
		// this line throws.
		_view = (control.DropDownForm as C1ComboBoxItemsForm).ComboXView;
		_control = control;
		// The stored index drives Select, IsSelected and GetRuntimeId, so it must match the item's
		// position in the combo's list.
		_index = index;
	}

	#region **virtual

	public override void HookEvents()
	{
		// Repeated calls return early, relying on the base class flag.
		if (inputEventsSubscribed)
			return;
		_item.BoundsChanged += new EventHandler<C1.Win.Util.BoundsChangedEventArgs>(UiaBoundsChanged);
		// Every item provider listens to this same combo-wide event, so one selection change
		// reaches all of them.
		_control.SelectedItemChanged += new EventHandler(UiaSelectionChanged);
		_item.LostFocus += new EventHandler(UiaFocusChanged);
		_item.GotFocus += new EventHandler(UiaFocusChanged);
		_item.VisibleChanged += new EventHandler(UiaVisibleChanged);
		_item.EnabledChanged += new EventHandler(UiaEnabledChanged);
		base.HookEvents();
	}

	public override void Dispose()
	{
		if (disposed)
			return;
		_item.BoundsChanged -= new EventHandler<C1.Win.Util.BoundsChangedEventArgs>(UiaBoundsChanged);
		_control.SelectedItemChanged -= new EventHandler(UiaSelectionChanged);
		_item.LostFocus -= new EventHandler(UiaFocusChanged);
		_item.GotFocus -= new EventHandler(UiaFocusChanged);
		_item.VisibleChanged -= new EventHandler(UiaVisibleChanged);
		_item.EnabledChanged -= new EventHandler(UiaEnabledChanged);
		base.Dispose();
	}

	#endregion // virtual
    #region **private

	// raise automation events
	private void UiaEnabledChanged(object sender, EventArgs e)
	{
		// The event fires after the change, so the old value is the negation of the new one:
		// enabling reports false to true.
		bool oldVal = !(sender as Control).Enabled;
		bool newVal = (sender as Control).Enabled;

		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, oldVal, newVal));
	}

	private void UiaVisibleChanged(object sender, EventArgs e)
	{
		// Example: when the item becomes visible, oldVal is false and newVal is true, so
		// IsOffscreen is reported as going from true to false.
		bool oldVal = !(sender as Control).Visible;
		bool newVal = (sender as Control).Visible;

		// Visible true means not offscreen, so these values are inverted for IsOffscreen.
		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, !oldVal, !newVal));
	}

	private void UiaFocusChanged(object sender, System.EventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, AutomationElementIdentifiers.AutomationFocusChangedEvent);
	}

	private void UiaBoundsChanged(object sender, EventArgs e)
	{
		// No previous bounds are kept, so the old value is passed as null.
		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(
			AutomationElementIdentifiers.BoundingRectangleProperty, null, UiAutomationExt.ToDouble(this.BoundingRectangle)));
	}
	private void UiaSelectionChanged(object sender, EventArgs e)
	{
		// Only the item that is now selected raises ElementSelected on a selection change.
		if (IsSelected)
			UiAutomationExt.RaiseUiaEvent(this, SelectionItemPattern.ElementSelectedEvent);
	}
	#endregion //.private
	#region **interface implementation
	// patterns
	public override object GetPatternProvider(int patternId)
	{
		// SelectionItemPatternIdentifier
		if (patternId == SelectionItemPatternIdentifiers.Pattern.Id)
		{
			return this;
		}
		// ScrollItemPatternIdentifier
		if (patternId == ScrollItemPatternIdentifiers.Pattern.Id)
		{
			return this;
		}
		return null;
	}
	
	// properties
	public override object GetPropertyValue(int id)
	{
		// ControlType
		if (id == AutomationElementIdentifiers.ControlTypeProperty.Id)
		{
			return ControlType.ListItem.Id;
		}
		return base.GetPropertyValue(id);
	}
	
	// IRawElementProviderFragment
	public override int[] GetRuntimeId()
	{
		// Depends only on the index, so providers created for the same index share a runtime id.
		return new int[] { 3, _index };
	}
	// navigates through elements
	public override IRawElementProviderFragment Navigate(NavigateDirection direction)
	{
		C1ComboBoxItemsForm.ComboBoxPanel panel = (_control.DropDownForm as C1ComboBoxItemsForm).ComboPanel;
		IRawElementProviderSimple[] children = (_view.UiaElement as IRawElementProviderFragment).GetEmbeddedFragmentRoots();
		switch (direction)
		{
			case NavigateDirection.Parent:
				return _view.UiaElement as IRawElementProviderFragment;
			case NavigateDirection.NextSibling:
				// Finds this item's position in the panel by reference and uses it as the index
				// into the view's child list, which assumes both lists are in the same order. For
				// example, an item at position 2 of 5 returns children[3], and the last item
				// returns null.
				for (int i = 0; i < panel.Children.Count; i++)
				{
					if ((object)panel.Children[i] == (object)_item)
					{
						if (i == panel.Children.Count - 1)
							return null;
						// Guards against the view listing fewer elements than the panel has
						// children.
						if (i + 1 >= children.Length)
							return null;
						return (IRawElementProviderFragment)children[i + 1];
					}
				}
				// The item was not found in the panel, so there is no sibling.
				return null;
			case NavigateDirection.PreviousSibling:
				for (int i = 0; i < panel.Children.Count; i++)
				{
					if ((object)panel.Children[i] == (object)_item)
					{
						if (i == 0)
							return null;
						if (i - 1 >= children.Length)
							return null;
						return (IRawElementProviderFragment)children[i - 1];
					}
				}
				return null;

			default:
				return null;
		}
	}

	// ISelectionItemProvider
	public void Select()
	{
		// Selects by the stored index rather than by the item element.
		_control.SelectItem(_index, false);
	}
	public void AddToSelection()
	{

	}
	public void RemoveFromSelection()
	{

	}
	public bool IsSelected
	{
		get
		{
			return _control.SelectedIndex == _index;
		}
	}
	public IRawElementProviderSimple SelectionContainer
	{
		get
		{
			return _view.UiaElement;
		}
	}
	// IScrollItemProvider
	
	public void ScrollIntoView()
	{
		_view.ScrollIntoView(_item);
	}
	#endregion

	#region **overriden members
	public override IRawElementProviderSimple HostRawElementProvider
	{
		get
		{
			// The item is hosted by the list view's element, which is also its parent, selection
			// container and fragment root.
			return _view.UiaElement;
		}
	}

	public override IRawElementProviderFragmentRoot FragmentRoot
	{
		get
		{
			return _view.UiaElement as IRawElementProviderFragmentRoot;
		}
	}
	#endregion
}
