/*
 * Exposes a C1SplitButton to UI Automation as a split button with two parts. SplitButtonProvider
 * is the root and handles invoke and expand/collapse. DropDownButtonProvider is a child button
 * that covers the drop-down arrow area. The root creates that child the first time its children
 * are requested and lists it first, followed by the popup form's element while the list is dropped
 * down. Both classes subscribe to the control's events and turn clicks, drop-down opening and
 * closing, and enabled or visibility changes into automation events. Detaching the root also
 * unsubscribes the child, if one was created.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;
using C1.Win.Accessibility;
using C1.Win.GaldaZo.UIAutomation;


// Rendering of the control in UI Automation tree.
internal class SplitButtonProvider : UiaControl,
 IInvokeProvider, IRawElementProviderFragmentRoot, IRawElementProviderFragment, IRawElementProviderSimple, IExpandCollapseProvider
{
	private C1SplitButton _control;
	/// <summary>
	/// Created by the first call to GetEmbeddedFragmentRoots and reused after that, so navigation
	/// and hit tests keep returning the same child instance; it stays null until then.
	/// </summary>
	private DropDownButtonProvider _ddb;

	// ctr
	internal SplitButtonProvider(C1SplitButton control) : base(control)
	{
		_control = control;
	}

	internal override void Attach()
	{
		// Repeated calls return early, so handlers are added at most once while attached.
		if (IsAttached)
			return;

		_control.Click += new EventHandler(_control_Click);
		_control.DropDownClosed += new DropDownClosedEventHandler(_control_DropDownClosed);
		_control.DropDownOpened += new EventHandler(_control_DropDownOpened);

		base.Attach();
	}

	internal override void Detach()
	{
		if (IsDetached)
			return;

		// Removing a newly created delegate works because delegates compare equal when they wrap
		// the same method on the same target.
		_control.Click -= new EventHandler(_control_Click);
		_control.DropDownClosed -= new DropDownClosedEventHandler(_control_DropDownClosed);
		_control.DropDownOpened -= new EventHandler(_control_DropDownOpened);

		// The child exists only if the children were requested at some point, hence the null
		// check.
		if (_ddb != null)
			_ddb.Unsubscribe();

		base.Detach();
	}
	#region **private
	private void _control_DropDownOpened(object sender, EventArgs e)
	{
		// The event fires after the change, so the previous state is derived by flipping the
		// current one: Expanded (1) gives 1 - 1 = 0, Collapsed, as the old value.
		ExpandCollapseState ecs = this.ExpandCollapseState;
		ecs = (ExpandCollapseState)(1 - (int)ecs);
		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty,
			ecs, this.ExpandCollapseState));
	}

	private void _control_DropDownClosed(object sender, DropDownClosedEventArgs e)
	{
		// Same flip as for opening: after closing, the current state is Collapsed (0), so the old
		// value reported is 1 - 0 = 1, Expanded.
		ExpandCollapseState ecs = this.ExpandCollapseState;
		ecs = (ExpandCollapseState)(1 - (int)ecs);
		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty,
			ecs, this.ExpandCollapseState));
	}

	private void _control_Click(object sender, EventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, InvokePatternIdentifiers.InvokedEvent);
	}
	#endregion

	// children
	// returns a DropDownButton and DDB element
	public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
	{
		// Order matters: Navigate picks the first and last entries, and the drop-down child finds
		// its siblings by its position in this list.
		var children = new System.Collections.Generic.List<IRawElementProviderSimple>();

		// drop down button
		if (_ddb == null)
		{
			_ddb = new DropDownButtonProvider(_control);
			_ddb.Subscribe();
		}

		children.Add(_ddb);

		// popup form
		if (_control.DroppedDown)
		{
			// The popup element is added only while the list is dropped down, so the list has one
			// entry when collapsed and two when expanded.
			if (_control.PopupForm != null)
				children.Add(_control.PopupForm.UiaElement);
		}

		return children.ToArray();
	}

	public override IRawElementProviderFragment Navigate(NavigateDirection direction)
	{
		// Calling this may create and subscribe the drop-down child as a side effect.
		IRawElementProviderSimple[] children = this.GetEmbeddedFragmentRoots();

		if (children.Length > 0)
		{
			switch (direction)
			{
				case NavigateDirection.FirstChild:
					return (IRawElementProviderFragment)children[0];
				case NavigateDirection.LastChild:
					return (IRawElementProviderFragment)children[children.Length - 1];
			}
		}

		// Parent and sibling directions, and an empty child list, all end here with null.
		return null;
	}

	// patterns
	public override object GetPatternProvider(int iid)
	{
		// IInvokeProvider
		if (iid == InvokePatternIdentifiers.Pattern.Id)
			return this;

		// IExpandCollapseProvider
		if (iid == ExpandCollapsePatternIdentifiers.Pattern.Id)
			return this;

		return null;
	}

	// properties
	public override object GetPropertyValue(int id)
	{
		// ControlType
		if (id == AutomationElementIdentifiers.ControlTypeProperty.Id)
		{
			return ControlType.SplitButton.Id;
		}
		return base.GetPropertyValue(id);
	}

	// IInvokeProvider
	void IInvokeProvider.Invoke()
	{
		// Invoke goes through the control's own click logic rather than raising an automation
		// event here.
		_control.PerformClick();
	}

	// IRawElementProviderFragmentRoot
	public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
	{
		IRawElementProviderSimple[] children = this.GetEmbeddedFragmentRoots();
		// The foreach casts each child to a fragment, so every entry returned by
		// GetEmbeddedFragmentRoots must implement IRawElementProviderFragment. The first child
		// whose screen rectangle contains the point is returned, otherwise null.
		foreach (IRawElementProviderFragment child in children)
		{
			Rect childRect = child.BoundingRectangle;
			if (childRect.Contains(x, y))
				return child;
		}

		return null;
	}
	public virtual IRawElementProviderFragment GetFocus()
	{
		return null;
	}

	// IExpandCollapseProvider
	 public void Expand()
	{
		// State-change notifications come from the DropDownOpened and DropDownClosed handlers, not
		// from these setters.
		_control.DroppedDown = true;
	}
	 public void Collapse()
	{
		_control.DroppedDown = false;
	}
	 public ExpandCollapseState ExpandCollapseState
	{
		get
		{
		 if (_control.DroppedDown == false)
			return ExpandCollapseState.Collapsed;
		 else
			return ExpandCollapseState.Expanded;
		}
	}
}

// Rendering of the dropdown button of C1SplitButton in UI Automation tree.
internal class DropDownButtonProvider : IRawElementProviderFragment, IRawElementProviderSimple, IInvokeProvider
{
	private C1SplitButton _control;
	/// <summary>
	/// This fixed name is reported as NameProperty, and Navigate also uses it to find this element
	/// among the root's children, so changing it affects both.
	/// </summary>
	internal string buttonName;
	
	/// <summary>
	/// Set by Subscribe and never cleared.
	/// </summary>
	private bool _inputEventsBound;
	/// <summary>
	/// Set by Unsubscribe. Each flag only changes one way, so subscribing and unsubscribing each
	/// happen at most once per instance.
	/// </summary>
	private bool _disposed;

	// whether elements have been subscribed to
	internal bool IsHooked
	{
		get { return _inputEventsBound; }
		private set { _inputEventsBound = value; }
	}

	internal bool IsUnhooked
	{
		get { return _disposed; }
		private set { _disposed = value; }
	}

	internal DropDownButtonProvider(C1SplitButton control)
	{
		// A null control is rejected here because every member dereferences it.
		if (control == null)
			throw new Exception(Strings.MiscStrings.NullParameter);

		this._control = control;
		buttonName = "DropDownButton";
	}

	internal void Subscribe()
	{
		if (IsHooked)
			return;

		IsHooked = true;

		_control.VisibleChanged += new EventHandler(UiaVisibleChanged);
		_control.EnabledChanged += new EventHandler(UiaEnabledChanged);
		_control.DropDownOpened += new EventHandler(UiaDropDownOpened);
		_control.DropDownClosed += new DropDownClosedEventHandler(UiaDropDownClosed);
	}

	internal void Unsubscribe()
	{
		if (IsUnhooked)
			return;

		_control.EnabledChanged -= new EventHandler(UiaEnabledChanged);
		_control.VisibleChanged -= new EventHandler(UiaVisibleChanged);
		_control.DropDownOpened -= new EventHandler(UiaDropDownOpened);
		_control.DropDownClosed -= new DropDownClosedEventHandler(UiaDropDownClosed);
		IsUnhooked = true;
	}

	#region **private

	// raise automation events
	private void UiaVisibleChanged(object sender, EventArgs e)
	{
		bool oldVal = !_control.Visible;
		bool newVal = _control.Visible;

		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, oldVal, newVal));
	}

	// IsEnabled
	private void UiaEnabledChanged(object sender, EventArgs e)
	{
		// The event fires after the flip, so the old value is the negation of the new one: when
		// Enabled just turned false, oldVal is true and newVal is false.
		bool oldVal = !_control.Enabled;
		bool newVal = _control.Enabled;

		UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, oldVal, newVal));
	}

	// InvokedEvent
	private void UiaDropDownOpened(object sender, EventArgs e)
	{
		// Both opening and closing the list are reported as an invocation of this button.
		UiAutomationExt.RaiseUiaEvent(this, InvokePatternIdentifiers.InvokedEvent);
	}
	private void UiaDropDownClosed(object sender, DropDownClosedEventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, InvokePatternIdentifiers.InvokedEvent);
	}

	#endregion

	#region **interface implementation
	// patterns
	public object GetPatternProvider(int iid)
	{
		if (iid == InvokePatternIdentifiers.Pattern.Id)
			return this;

		return null;
	}

	// properties
	public object GetPropertyValue(int id)
	{
		// BoundingRectangle
		if (id == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
		{
			return this.BoundingRectangle;
		}
		// IsContentElement
		if (id == AutomationElementIdentifiers.IsContentElementProperty.Id)
		{
			return true;
		}
		// IsControlElement
		if (id == AutomationElementIdentifiers.IsControlElementProperty.Id)
		{
			return true;
		}
		// IsEnabled
		if (id == AutomationElementIdentifiers.IsEnabledProperty.Id)
		{
			return _control.Enabled;
		}
		//IsKeyboardFocusable
		if (id == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
		{
			return false;
		}
		// IsOffscreen
		if (id == AutomationElementIdentifiers.IsOffscreenProperty.Id)
		{
			// The element is reported offscreen exactly when the control is hidden.
			return !_control.Visible;
		}
		// Name
		if (id == AutomationElementIdentifiers.NameProperty.Id)
		{
			return buttonName;
		}
		// ControlType
		if (id == AutomationElementIdentifiers.ControlTypeProperty.Id)
		{
			return ControlType.Button.Id;
		}
		return null;
	}

	// IInvokeProvider
	void IInvokeProvider.Invoke()
	{
		_control.ClickDropDown();
		UiAutomationExt.RaiseUiaEvent(this, InvokePatternIdentifiers.InvokedEvent);
	}

	// IRawElementProviderFragment
	public virtual void SetFocus()
	{
	}

	public virtual IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
	{
		return null;
	}

	public virtual int[] GetRuntimeId()
	{
		return null;
	}

	public virtual IRawElementProviderFragment Navigate(NavigateDirection direction)
	{
		// Siblings come from the root's child list, which is rebuilt on each call. The loop
		// locates this element by comparing names.
		IRawElementProviderSimple[] children = ((IRawElementProviderFragmentRoot)_control.UiaElement).GetEmbeddedFragmentRoots();
		int ind = 0;
		// Example: when expanded, the children are [this, popup] and ind is 0, so NextSibling
		// returns the popup and PreviousSibling returns null. When collapsed, the list has one
		// entry and both return null.
		for (; ind < children.Length; ind++)
		{
			string isName = (string)children[ind].GetPropertyValue(AutomationElementIdentifiers.NameProperty.Id);
			if (isName == buttonName)
				break;
		}

		switch (direction)
		{
			case NavigateDirection.Parent:
				return _control.UiaElement as IRawElementProviderFragment;
			case NavigateDirection.NextSibling:
				if (ind >= children.Length - 1)
					return null;
				return (IRawElementProviderFragment)children[ind + 1];
			case  NavigateDirection.PreviousSibling:
				if (ind == 0)
					return null;
				return (IRawElementProviderFragment)children[ind - 1];
			default:
				return null;

		}
	}

	public virtual Rect BoundingRectangle
	{
		get
		{
			if (_control == null)
				return new Rect(0, 0, 0, 0);
			// DropDownButtonBounds is in client coordinates, and RectangleToScreen shifts it by
			// the client origin. For example, bounds at (80,0) with the client origin at screen
			// (100,200) become (180,200), with the same size.
			Rectangle screenRect = _control.RectangleToScreen(_control.DropDownButtonBounds);
			return new Rect(screenRect.X, screenRect.Y, screenRect.Width, screenRect.Height);
		}
	}

	public virtual IRawElementProviderSimple HostRawElementProvider
	{
		get
		{
			return null;
		}
	}

	public virtual IRawElementProviderFragmentRoot FragmentRoot
	{
		get
		{
			return (_control.UiaElement as IRawElementProviderFragmentRoot);
		}
	}

	public virtual ProviderOptions ProviderOptions
	{
		get
		{
			return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
		}
	}

	// Equals
	public override bool Equals(object obj)
	{
		DropDownButtonProvider uiaDDB = obj as DropDownButtonProvider;
		if (uiaDDB == null)
			return false;
		// Two providers are equal when they wrap the same control, whatever the instance.
		return uiaDDB._control == _control;
	}
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
	#endregion
}
