/*
 * Exposes a split button to UI Automation as a SplitButton element that supports the Invoke and
 * ExpandCollapse patterns. Its children are a drop-down button provider, built on first use, and
 * the popup form's element while the list is dropped down. Click, open and close events from the
 * button are turned into UIA events. Subscribe attaches those handlers, and Unsubscribe removes
 * them and also detaches the child provider.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.UIAutomation;
using C1.Win.Accessibility;

internal class SplitButtonProvider : UiaControl, IInvokeProvider, IRawElementProviderFragmentRoot, IExpandCollapseProvider
{
	#region ** constructor

	private C1SplitButton _owner;
	private DropDownButtonProvider _drowdownButtonUIAProvider;
	internal SplitButtonProvider(C1SplitButton owner)
		: base(owner)
	{
		_owner = owner;
	}
	#endregion

	#region ** UIA overrides

	internal override void Subscribe()
	{
		if (IsSubscribed)
			return;

		_owner.Click += new EventHandler(C1SplitButton_Click);
		_owner.DropDownClosed += new DropDownClosedEventHandler(C1SplitButton_DropDownClosed);
		_owner.DropDownOpened += new EventHandler(C1SplitButton_DropDownOpened);
		base.Subscribe();
	}

	internal override void Unsubscribe()
	{
		if (IsDetached)
			return;

		_owner.Click -= new EventHandler(C1SplitButton_Click);
		_owner.DropDownClosed -= new DropDownClosedEventHandler(C1SplitButton_DropDownClosed);
		_owner.DropDownOpened -= new EventHandler(C1SplitButton_DropDownOpened);

		// The child provider exists only after GetEmbeddedFragmentRoots has run, so it is detached
		// only if it was created.
		if (_drowdownButtonUIAProvider != null)
			_drowdownButtonUIAProvider.Unsubscribe();

		base.Unsubscribe();
	}

	private void C1SplitButton_DropDownOpened(object sender, EventArgs e)
	{
		// The old value is derived as 1 minus the current state, with Collapsed as 0 and Expanded
		// as 1. After opening, the state is Expanded (1), so the old value is 1 - 1 = 0,
		// Collapsed.
		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(ExpandCollapsePattern.ExpandCollapseStateProperty,
			(ExpandCollapseState)(1 - (int)ExpandCollapseState), ExpandCollapseState));
	}

	private void C1SplitButton_DropDownClosed(object sender, DropDownClosedEventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(ExpandCollapsePattern.ExpandCollapseStateProperty,
			(ExpandCollapseState)(1 - (int)ExpandCollapseState), ExpandCollapseState));
	}

	private void C1SplitButton_Click(object sender, EventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, InvokePatternIdentifiers.InvokedEvent, null);
	}

	/// <summary>
	/// The drop-down button provider is created and subscribed once, then reused on later calls.
	/// The result holds one entry, or two while dropped down with a popup form.
	/// </summary>
	public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
	{
		List<IRawElementProviderSimple> items = new List<IRawElementProviderSimple>();
		if (_drowdownButtonUIAProvider == null)
		{
			_drowdownButtonUIAProvider = new DropDownButtonProvider(_owner);
			_drowdownButtonUIAProvider.Subscribe();
		}
		items.Add(_drowdownButtonUIAProvider);

		if (_owner.DroppedDown && _owner.PopupForm != null)
		{
			items.Add(_owner.PopupForm.UiaElement);
		}

		return items.ToArray();
	}

	/// <summary>
	/// Only FirstChild and LastChild are answered here. When the list is closed, both return the
	/// drop-down button provider.
	/// </summary>
	public override IRawElementProviderFragment Navigate(NavigateDirection direction)
	{
		IRawElementProviderSimple[] Root = GetEmbeddedFragmentRoots();
		if ((Root != null) && (Root.Length != 0))
		{
			switch (direction)
			{
			case NavigateDirection.FirstChild:
				return Root[0] as IRawElementProviderFragment;
			case NavigateDirection.LastChild:
				return Root[Root.Length - 1] as IRawElementProviderFragment;
			}
		}
		return null;
	}
	#endregion

	public override object GetPatternProvider(int patternId)
	{
		if (patternId == InvokePatternIdentifiers.Pattern.Id)
			return this;
		if (patternId == ExpandCollapsePatternIdentifiers.Pattern.Id)
			return this;
		return null;
	}

	public override object GetPropertyValue(int propertyId)
	{
		if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
			return ControlType.SplitButton.Id;
		return base.GetPropertyValue(propertyId);
	}

	#region ** Invoke Pattern
	void IInvokeProvider.Invoke()
	{
		_owner.PerformClick();
	}
	#endregion

	#region ** expandcollapse pattern
	/// <summary>
	/// Children are tested in array order, so the drop-down button wins where its bounds overlap
	/// the popup's.
	/// </summary>
	public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
	{
		foreach (IRawElementProviderFragment child in GetEmbeddedFragmentRoots())
		{
			if (child.BoundingRectangle.Contains(x, y))
				return child;
		}

		return null;
	}

	public virtual IRawElementProviderFragment GetFocus()
	{
		return null;
	}

	public void Expand()
	{
		_owner.DroppedDown = true;
	}

	public void Collapse()
	{
		_owner.DroppedDown = false;
	}

	/// <summary>
	/// The state is derived only from DroppedDown, so it is never PartiallyExpanded or LeafNode.
	/// This keeps the 1-minus arithmetic in the event handlers within range.
	/// </summary>
	public ExpandCollapseState ExpandCollapseState
	{
		get 
		{
			if (_owner.DroppedDown)
				return ExpandCollapseState.Expanded;
			else
			return ExpandCollapseState.Collapsed;
		}
	}

	#endregion
}
