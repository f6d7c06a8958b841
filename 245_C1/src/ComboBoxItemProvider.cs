using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.GaldaZo;
using C1.Win.Accessibility;

/// <summary>
/// Automation provider for one item of an open combo box list, identified by its index within the
/// combo box.
/// </summary>
internal class ComboBoxItemProvider : ElementProviderBase, ISelectionItemProvider, IScrollItemProvider
{
	private ComboBoxItem _owner;
	private C1ComboBoxItemsForm.ComboBoxXView _parentPanel;
	private C1ComboBox _comboBox;
	private int _index;

	internal ComboBoxItemProvider(ComboBoxItem owner, C1ComboBox comboBox, int index)
		: base(owner, owner.Text)
	{
		_owner = owner;

		// This assumes the drop-down form is a C1ComboBoxItemsForm; with any other form the cast
		// yields null and the next line throws.
		var xview = comboBox.DropDownForm as C1ComboBoxItemsForm;
		_parentPanel = xview.ComboXView;

		_comboBox = comboBox;

		_index = index;
	}

	public override void Refresh()
	{
		// Handlers are attached only on the first refresh, so repeated refreshes do not add them
		// twice.
		if (IsInitialized)
			return;
		_owner.BoundsChanged += new EventHandler<C1.Win.Util.BoundsChangedEventArgs>(UIAComboBoxItemProvider_BoundsChanged);
		_comboBox.SelectedItemChanged += new EventHandler(_comboBox_SelectedItemChanged);
		_owner.LostFocus += new EventHandler(UIAComboBoxItemProvider_FocusChanged);
		_owner.GotFocus += new EventHandler(UIAComboBoxItemProvider_FocusChanged);
		_owner.VisibleChanged += new EventHandler(UIAComboBoxItemProvider_VisibleChanged);
		_owner.EnabledChanged += new EventHandler(UIAComboBoxItemProvider_EnabledChanged);
		base.Refresh();
	}

	public override void Dispose()
	{
		if (IsDisposed)
			return;
		_owner.BoundsChanged -= new EventHandler<C1.Win.Util.BoundsChangedEventArgs>(UIAComboBoxItemProvider_BoundsChanged);
		_comboBox.SelectedItemChanged -= new EventHandler(_comboBox_SelectedItemChanged);
		_owner.LostFocus -= new EventHandler(UIAComboBoxItemProvider_FocusChanged);
		_owner.GotFocus -= new EventHandler(UIAComboBoxItemProvider_FocusChanged);
		_owner.VisibleChanged -= new EventHandler(UIAComboBoxItemProvider_VisibleChanged);
		_owner.EnabledChanged -= new EventHandler(UIAComboBoxItemProvider_EnabledChanged);
		base.Dispose();
	}

	void UIAComboBoxItemProvider_EnabledChanged(object sender, EventArgs e)
	{
		// The sender may be a WinForms control or a framework element, and the state stays false
		// if it is neither.
		var state = false;
		var ctl = sender as Control;
		if (ctl != null)
			state = ctl.Enabled;
		var c1element = sender as C1.Framework.Element;
		if (c1element != null)
			state = c1element.Enabled;

		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, !state, state));
	}


	void UIAComboBoxItemProvider_VisibleChanged(object sender, EventArgs e)
	{
		var state = false;
		var ctl = sender as Control;
		if (ctl != null)
			state = ctl.Visible;
		var c1element = sender as C1.Framework.Element;
		if (c1element != null)
			state = c1element.Visible;

		// Off-screen is the inverse of visible, so the old value equals the new visibility state.
		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, state, !state));
	}

	void UIAComboBoxItemProvider_FocusChanged(object sender, EventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
	}

	void UIAComboBoxItemProvider_BoundsChanged(object sender, EventArgs e)
	{
		// The old bounds are not tracked, so null is sent as the old value.
		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.BoundingRectangleProperty, null, BoundingRectangle.ToDouble()));
	}

	void _comboBox_SelectedItemChanged(object sender, EventArgs e)
	{
		// Every item raises this event on any selection change, not only the newly selected item.
		UiAutomationExt.RaiseUiaEvent(this, SelectionItemPattern.ElementSelectedEvent, null);
	}

	/// <summary>
	/// Returns the provider that supports the specified control pattern.
	/// </summary>
	public override object GetPatternProvider(int patternId)
	{
		if (patternId == SelectionItemPatternIdentifiers.Pattern.Id)
			return this;

		if (patternId == ScrollItemPatternIdentifiers.Pattern.Id)
			return this;

		return null;
	}

	/// <summary>
	/// Retrieves a property value from this element.
	/// </summary>
	/// <param name="propertyId">The identifier of the property that is being retrieved. For property identifier values see Using Automation Properties.</param>
	/// <returns>The value of the specified property.</returns>
	public override object GetPropertyValue(int propertyId)
	{
		if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
			return ControlType.ListItem.Id;

		return base.GetPropertyValue(propertyId);
	}

	/// <summary>
	/// This method suplies an int array containing a unique ID of the UIA element
	/// </summary>
	public override int[] GetRuntimeId()
	{
		// The runtime id is the pair 3 and the item index, for example { 3, 5 } for the sixth
		// item, so it is unique only among items of one list.
		return new int[] { 3, _index };
	}

	/// <summary>
	/// This method is called by UIA-compliant clients to retrieve a child or parent UIA element.
	/// </summary>
	/// <param name="direction">Specifies the direction (parent, child, sibling)</param>
	/// <returns>Returns an IRawElementProviderFragment or IRawElementProviderFragmentRoot COM object.</returns> 
	public override IRawElementProviderFragment Navigate(NavigateDirection direction)
	{
		var panel = (_comboBox.DropDownForm as C1ComboBoxItemsForm).ComboPanel;
		IRawElementProviderSimple[] children = (_parentPanel.UiaElement as IRawElementProviderFragment).GetEmbeddedFragmentRoots();
		switch (direction)
		{
		case NavigateDirection.Parent:
			return _parentPanel.UiaElement;
		case NavigateDirection.NextSibling:
			// The position is found among the panel's children, but the sibling is taken from the
			// parent's fragment list, so both lists are assumed to share one order.
			for (int i = 0; i < panel.Children.Count; i++)
			{
				if (panel.Children[i] == _owner)
				{
					if (i == panel.Children.Count - 1)
						return null;

					// Guards against the fragment list being shorter than the panel's child list.
					if ((i + 1) >= children.Length)
						return null;
					return children[i + 1] as IRawElementProviderFragment;
				}
			}
			return null;
		case NavigateDirection.PreviousSibling:
			for (int i = 0; i < panel.Children.Count; i++)
			{
				if (panel.Children[i] == _owner)
				{
					if (i == 0)
						return null;

					if ((i - 1) >= children.Length)
						return null;
					return children[i - 1] as IRawElementProviderFragment;
				}
			}
			return null;
		}

		return null;
	}

	#region ** ISelectionItemProvider

	/// <summary>
	/// Deselects any selected items and then selects the current element.
	/// </summary>
	public void Select()
	{
		// Selection is by the index given at construction, so the provider must be rebuilt if
		// items are reordered.
		_comboBox.SelectItem(_index, false);
	}

	/// <summary>
	/// Adds the current element to the collection of selected items.
	/// </summary>
	public void AddToSelection()
	{
	}

	/// <summary>
	/// Removes the current element from the collection of selected items.
	/// </summary>
	public void RemoveFromSelection()
	{
	}

	/// <summary>
	/// Gets a value indicating whether the current element is selected.
	/// </summary>
	public bool IsSelected
	{
		get
		{
			// Compares indices, so an index that has gone stale reports the wrong selection.
			return _comboBox.SelectedIndex == _index;
		}
	}

	/// <summary>
	/// Gets the element that supports ISelectionProvider and acts as
	/// the container for the current element.
	/// </summary>
	public IRawElementProviderSimple SelectionContainer
	{
		get
		{
			return _parentPanel.UiaElement;
		}
	}
	#endregion

	#region ** IScrollItemProvider

	public void ScrollIntoView()
	{
		_parentPanel.ScrollIntoView(_owner);
		return;
	}
	#endregion

	#region ** IRawElementProviderSimple

	/// <summary>
	/// Gets the host provider of this element.
	/// </summary>
	public override IRawElementProviderSimple HostRawElementProvider
	{
		get
		{
			return _parentPanel.UiaElement;
		}
	}

	/// <summary>
	/// Gets the object that supports IRawElementProviderFragmentRoot
	/// and represents the root of the UI Automation fragment; 
	/// that is, the root of the treeStructure this element belongs to.
	/// </summary>
	public override IRawElementProviderFragmentRoot FragmentRoot
	{
		get
		{
			return _parentPanel.UiaElement as IRawElementProviderFragmentRoot;
		}
	}
	#endregion
}
