using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.GaldaZo;
using C1.Win.Accessibility;

// Type="button"
internal class DropDownButtonProvider : IRawElementProviderFragment, IInvokeProvider
{
	#region ** constructor

	private C1SplitButton _owner;
	internal string automationName;

	internal bool IsSubscribed
	{
		get;
		private set;
	}

	internal bool IsUnsubscribed
	{
		get;
		private set;
	}

	internal DropDownButtonProvider(C1SplitButton owner)
	{
		if (owner == null)
			throw new Exception(C1.Win.GaldaZo.Localization.Strings.MiscStrings.NullParameter);

		_owner = owner;
		automationName = "DropDownButton";
	}
	#endregion

	#region ** UIA overrides

	internal void Subscribe()
	{
		if (IsSubscribed)
			return;
		// Set before hooking the events so a second call returns early and does not add the
		// handlers twice.
		IsSubscribed = true;
		_owner.VisibleChanged += new EventHandler(fpDropDown_VisibleChanged);
		_owner.EnabledChanged += new EventHandler(_owner_EnabledChanged);
		_owner.DropDownOpened += C1SplitButton_DropDownOpened;
		_owner.DropDownClosed += C1SplitButton_DropDownClosed;
	}

	void _owner_EnabledChanged(object sender, EventArgs e)
	{
		// The old value is taken as the opposite of the current one, which assumes the event fires
		// only on a real change.
		Boolean EnabledOldValue = !_owner.Enabled;
		Boolean EnabledNewValue = _owner.Enabled;
		UiAutomationExt.RaiseUiaEvent(this,
			new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty,
				EnabledOldValue, EnabledNewValue));
	}

	internal void Unsubscribe()
	{
		// After this runs, Subscribe will not re-hook, because IsSubscribed is never reset.
		if (IsUnsubscribed)
			return;
		_owner.EnabledChanged -= new EventHandler(_owner_EnabledChanged);
		_owner.VisibleChanged -= new EventHandler(fpDropDown_VisibleChanged);
		_owner.DropDownOpened -= C1SplitButton_DropDownOpened;
		_owner.DropDownClosed -= C1SplitButton_DropDownClosed;
		IsUnsubscribed = true;
	}

	void fpDropDown_VisibleChanged(object sender, EventArgs e)
	{
		// This change is reported through IsEnabledProperty, not the offscreen property, with the
		// old value taken as the inverse of the current one.
		Boolean fpDrowpDownVisibleOldValue = !_owner.Visible;
		Boolean fpDrowpDownVisibleNewValue = _owner.Visible;
		UiAutomationExt.RaiseUiaEvent(this,
			new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty,
				fpDrowpDownVisibleOldValue, fpDrowpDownVisibleNewValue));
	}

	private void C1SplitButton_DropDownOpened(object sender, EventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, InvokePatternIdentifiers.InvokedEvent, null);
	}

	private void C1SplitButton_DropDownClosed(object sender, DropDownClosedEventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, InvokePatternIdentifiers.InvokedEvent, null);
	}
	#endregion

	public object GetPatternProvider(int patternId)
	{
		if (patternId == InvokePatternIdentifiers.Pattern.Id)
			return this;

		return null;
	}

	public object GetPropertyValue(int propertyId)
	{
		if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
			return BoundingRectangle;

		if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id ||
			propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
			return true;

		if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
			return _owner.Enabled;

		if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
			return false;

		if (propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
			return !_owner.Visible;

		if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
			return automationName;
		
		if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
			return ControlType.Button.Id;

		return null;
	}

	#region ** Invoke Pattern

	void IInvokeProvider.Invoke()
	{
		// The Invoked event is raised here, and the DropDownOpened or DropDownClosed handlers also
		// raise it when the owner's state changes.
		_owner.ClickDropDown();

		UiAutomationExt.RaiseUiaEvent(this, InvokePatternIdentifiers.InvokedEvent, null);
	}
	#endregion

	#region ** IRawElementProviderFragment

	/// <summary>
	/// Gives the fragment the focus.
	/// </summary>
	public virtual void SetFocus()
	{
	}

	/// <summary>
	/// Gets an array of child fragment roots that are hosted by this fragment
	/// This provides support for child hwnds, full-screen drawing surfaces and
	/// fragment roots from other technologies such as MSHTML.
	/// </summary>
	public virtual IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
	{
		return null;
	}

	/// <summary>
	/// The runtime ID uniquely identifies a UIA element among its peers;
	/// </summary>
	public virtual int[] GetRuntimeId()
	{
		return null;
	}

	/// <summary>
	/// Navigates to a new UI Automation element in the specified
	/// direction within the UI Automation element tree.
	/// </summary>
	public virtual IRawElementProviderFragment Navigate(NavigateDirection direction)
	{
		// The sibling search relies on the parent returning this provider among its children; the
		// match is by automation name, so current equals children.Length if no child matches.
		var Root = _owner.UiaElement as IRawElementProviderFragmentRoot;
		IRawElementProviderSimple[] children = Root.GetEmbeddedFragmentRoots();
		int current = 0;
		for (; current < children.Length; current++)
		{
			if ((string)children[current].GetPropertyValue(AutomationElementIdentifiers.NameProperty.Id) == this.automationName)
				break;
		}

		switch (direction)
		{
		case NavigateDirection.Parent:
			return _owner.UiaElement;
		case NavigateDirection.NextSibling:
			// If no match is found, current is past the end and no sibling is returned.
			if (current >= (children.Length - 1))
				return null;
			return children[current + 1] as IRawElementProviderFragment;
		case NavigateDirection.PreviousSibling:
			// With current at 0 there is no earlier sibling, since the drop-down button is added
			// first by the parent.
			if (current == 0)
				return null;
			return children[current - 1] as IRawElementProviderFragment;
		}

		return null;
	}

	/// <summary>
	/// Gets the bounding rectangle of this element.
	/// </summary>
	public virtual Rect BoundingRectangle
	{
		get
		{
			if (_owner == null)
				return new Rect(0, 0, 0, 0);

			// DropDownButtonBounds is in client coordinates of the owner and is converted to
			// screen coordinates, as automation clients expect.
			var rect = _owner.RectangleToScreen(_owner.DropDownButtonBounds);
			return new Rect(rect.X, rect.Y, rect.Width, rect.Height); 
		}
	}

	/// <summary>
	/// Gets the host provider of this element.
	/// </summary>
	public virtual IRawElementProviderSimple HostRawElementProvider
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// Gets the object that supports IRawElementProviderFragmentRoot
	/// and represents the root of the UI Automation fragment; 
	/// that is, the root of the treeStructure this element belongs to.
	/// </summary>
	public virtual IRawElementProviderFragmentRoot FragmentRoot
	{
		get
		{
			return _owner.UiaElement as IRawElementProviderFragmentRoot;
		}
	}

	/// <summary>
	/// Gets the control pattern-specific information about how a provider is implemented
	/// </summary>
	public virtual ProviderOptions ProviderOptions
	{
		get
		{
			return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
		}
	}
	#endregion

	#region ** object overrides

	public override bool Equals(object obj)
	{
		var t = obj as DropDownButtonProvider;
		if (t == null)
			return false;
		// Two providers are equal when they wrap the same split button, but the hash code still
		// comes from the object identity.
		return (t._owner == this._owner);

	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
	#endregion
}
