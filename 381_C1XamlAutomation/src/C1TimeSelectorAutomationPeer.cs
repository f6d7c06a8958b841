namespace C1.Xaml.Automation
{
	using System;
	using Windows.UI.Xaml;
	using Windows.UI.Xaml.Automation;
	using Windows.UI.Xaml.Automation.Peers;
	using Windows.UI.Xaml.Controls;

	/// <summary>
	/// Represents a <see cref="Windows.UI.Xaml.Automation.Peers.AutomationPeer"/> for <see cref="TimeSelector"/> control.
	/// </summary>
	public class C1TimeSelectorAutomationPeer : FrameworkElementAutomationPeer, Windows.UI.Xaml.Automation.Provider.IValueProvider
	{
		/// <summary>
		/// Held as dynamic so members such as IsEnabled, SelectedTime and ToString are bound at run
		/// time; a missing member throws only when it is first used.
		/// </summary>
		private dynamic _owner;

		/// <summary>
		/// Creates an instance of <see cref="C1TimeSelectorAutomationPeer"/>.
		/// </summary>
		/// <param name="owner">The <see cref="TimeSelector"/>.</param>
		public C1TimeSelectorAutomationPeer(FrameworkElement owner)
			: base(owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Returns a control type for a <see cref="TimeSelector"/>.
		/// </summary>
		/// <returns></returns>
		protected override Windows.UI.Xaml.Automation.Peers.AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Group;
		}

		/// <summary>
		/// Gets a string that describes the class of the owner control.
		/// </summary>
		/// <returns></returns>
		protected override string GetClassNameCore()
		{
			// Reports the runtime type of the owner, so a subclass gets its own class name.
			return _owner.GetType().Name;
		}

		/// <summary>
		/// Returns an object that supports a specific control pattern, indicating that the <see cref="TimeSelector"/> supports Value.
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the control pattern.</param>
		/// <returns>An instance of the Windows.UI.Xaml.Automation.Peers.AutomationPeer if the specified control pattern (patternInterface) is supported, and null otherwise.</returns>
		protected override object GetPatternCore(PatternInterface patternInterface)
		{
			// Only the Value pattern is answered by this peer; every other pattern falls back to
			// the base peer.
			if (patternInterface == PatternInterface.Value)
				return this;
			return base.GetPatternCore(patternInterface);
		}

		/// <summary>
		/// Gets the control type of the element that is associated with the UI Automation peer.
		/// For computer assistive technology, this method enables identification of UI elements from custom controls.
		/// </summary>
		/// <returns></returns>
		protected override string GetLocalizedControlTypeCore()
		{
			return "time selector";
		}

		/// <summary>
		/// Gets the text label of the <see cref="TimeSelector" /> that is associated with this <see cref="C1TimeSelectorAutomationPeer" />.
		/// </summary>
		/// <returns></returns>
		protected override string GetNameCore()
		{
			string result = base.GetNameCore();
			// Name lookup order is the explicit automation name, then the labeling element's name,
			// then the control's own text.
			if (String.IsNullOrEmpty(result))
			{
				AutomationPeer labelPeer = this.GetLabeledByCore();
				if (labelPeer != null)
					result = labelPeer.GetName();
				if (String.IsNullOrEmpty(result))
					result = this.TimeSelector.ToString();
			}
			return result;
		}

		/// <summary>
		/// Gets the <see cref="TimeSelector"/> that is associated with this <see cref="C1TimeSelectorAutomationPeer"/>.
		/// </summary>
		protected dynamic TimeSelector
		{
			get { return _owner; }
		}

		/// <summary>
		/// Gets a value that indicates whether the <see cref="TimeSelector"/> is read-only.
		/// </summary>
		protected virtual bool IsReadOnly
		{
			// Read-only here means disabled; there is no separate read-only flag.
			get { return !TimeSelector.IsEnabled; }
		}

		bool Windows.UI.Xaml.Automation.Provider.IValueProvider.IsReadOnly
		{
			get { return IsReadOnly; }
		}

		/// <summary>
		/// Sets the value of the element.
		/// </summary>
		/// <param name="value">The value to set.</param>
		public void SetValue(string value)
		{
			// A disabled control rejects writes before any parsing is tried.
			if (IsReadOnly)
				throw new ElementNotEnabledException();
			TimeSpan v;
			// Accepts anything TimeSpan.TryParse takes under the current culture, so "14:30" sets
			// 14 hours 30 minutes; text that fails to parse throws instead of leaving the time
			// unchanged.
			if (TimeSpan.TryParse(value, out v))
				TimeSelector.SelectedTime = v;
			else
				throw new ArgumentException("Value of TimeSpan type expected.");
		}

		/// <summary>
		/// Reads back through ToString, so the text is whatever the control formats and may not
		/// round-trip through SetValue.
		/// </summary>
		string Windows.UI.Xaml.Automation.Provider.IValueProvider.Value
		{
			get { return TimeSelector.ToString(); }
		}
	}

}
