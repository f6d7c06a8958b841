using System;
using System.ComponentModel;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

using C1.Win.Accessibility;

namespace C1.Win.GaldaZo.UIAutomation
{
	/// <summary>
	/// Base class for Uias added to support UIA
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public abstract class UiaControl : IRawElementProviderFragment
	{
		private Control _control;

		/// <summary>
		/// Creates a new UiaControl
		/// </summary>
		/// <param name="element">Control that can receive focus but is not EditBox</param>
		internal UiaControl(Control element)
		{
			// The control is required because every property, event and bounds lookup reads it.
			if (element == null)
				throw new Exception(Localization.Strings.MiscStrings.NullParameter);

			_control = element;
		}

		#region Events setup
		internal bool IsSubscribed { get; private set; }

		/// <summary>
		/// Runs only once per instance; later calls return early because IsSubscribed is already
		/// set.
		/// </summary>
		internal virtual void Subscribe()
		{
			if (IsSubscribed)
				return;
			// The flag is set before the handlers are attached, so a re-entrant call cannot attach
			// them twice.
			IsSubscribed = true;

			_control.LostFocus += new EventHandler(OnFocusChanged);
			_control.GotFocus += new EventHandler(OnFocusChanged);
			_control.VisibleChanged += new EventHandler(OnVisibleChanged);
			_control.EnabledChanged += new EventHandler(OnEnabledChanged);

			// After the handlers are attached, the Name is announced once with a null old value.
			UiAutomationExt.RaiseUiaEvent(this,
				new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.NameProperty, null, _control.Name));
		}
		#endregion

		#region Events cleanup
		internal bool IsDetached { get; private set; }

		/// <summary>
		/// After the first call IsDetached stays true, so later calls do nothing.
		/// </summary>
		internal virtual void Unsubscribe()
		{
			if (IsDetached)
				return;

			// Each new delegate equals the one attached in Subscribe because it has the same
			// target and method, so removing it detaches the earlier handler.
			_control.LostFocus -= new EventHandler(OnFocusChanged);
			_control.GotFocus -= new EventHandler(OnFocusChanged);
			_control.VisibleChanged -= new EventHandler(OnVisibleChanged);
			_control.EnabledChanged -= new EventHandler(OnEnabledChanged);

			IsDetached = true;
		}
		#endregion

		#region Event handlers
		private void OnEnabledChanged(object sender, EventArgs e)
		{
			// The old value is given as the negation of the new one, since a change event implies
			// the previous state was the opposite.
			bool isEnabled = (sender as Control).Enabled;
			UiAutomationExt.RaiseUiaEvent(this,
				new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, !isEnabled, isEnabled));
		}
		private void OnVisibleChanged(object sender, EventArgs e)
		{
			// Visible is reported inverted as IsOffscreen, the same way GetPropertyValue answers.
			bool isVisible = (sender as Control).Visible;
			UiAutomationExt.RaiseUiaEvent(this,
				new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, isVisible, !isVisible));
		}
		private void OnFocusChanged(object sender, EventArgs e)
		{
			UiAutomationExt.RaiseUiaEvent(this, AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
		}
		#endregion

		/// <summary>
		/// Returns the object that supports the specified control pattern.
		/// </summary>
		/// <param name="patternId">A <see bref="System.Windows.Automation.AutomationPatternIdentifier"/> that specifies the control pattern.</param>
		/// <returns>An object that supports the control pattern, or null if unsupported.</returns>
		public abstract object GetPatternProvider(int patternId);

		/// <summary>
		/// Gets a property value supported by this element.
		/// </summary>
		/// <param name="propertyId">A <see cref="System.Windows.Automation.AutomationProperty"/> containing the property identifier.</param>
		/// <returns>An object containing the value of the property.</returns>
		public virtual object GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
				return this.BoundingRectangle;
			// The full runtime type name is reported, for example "C1.Win.GaldaZo.C1Button".
			if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id) // Address class Name
				return _control.GetType().ToString();
			if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id ||
				propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
				return true;
			if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
				return _control.Enabled;
			if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
				return _control.CanFocus;
			// IsOffscreen only reflects Visible; a visible control scrolled out of view still
			// reports false.
			if (propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
				return !_control.Visible;
			if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
				return _control.Name;

			return null;
		}

		/// <summary>
		/// Sets focus to this element.
		/// </summary>
		public virtual void SetFocus()
		{
			_control.Focus();
		}

		/// <summary>
		/// Retrieves the root nodes of the fragments embedded in this element.
		/// </summary>
		/// <returns>An array of embedded fragment roots, or null if there are none.</returns>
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
			return null;
		}

		public virtual System.Windows.Rect BoundingRectangle
		{
			get
			{
				// A control without a parent has no screen origin to map from, so an empty
				// rectangle is returned.
				if (_control == null || _control.Parent == null)
					return new System.Windows.Rect(0, 0, 0, 0);

				// Bounds is in parent client coordinates, so the parent performs the conversion to
				// screen coordinates.
				System.Drawing.Rectangle r = _control.Parent.RectangleToScreen(_control.Bounds);
				return new System.Windows.Rect(r.X, r.Y, r.Width, r.Height);
			}
		}

		public virtual IRawElementProviderSimple HostRawElementProvider
		{
			get
			{
				// Reading Handle on a disposed control would fail, so no host is reported.
				if (_control == null || _control.IsDisposed)
					return null; // no host

				// Reading Handle creates the window if it does not exist yet.
				return AutomationInteropProvider.HostProviderFromHandle(this._control.Handle);
			}
		}

		public virtual IRawElementProviderFragmentRoot FragmentRoot
		{
			get { return null; }
		}

		public virtual ProviderOptions ProviderOptions
		{
			get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
		}
	}
}
