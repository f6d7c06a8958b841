using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
	/// <summary>
	/// Represents an Automation peer for the <see cref="C1DateTimePicker"/>.
	/// </summary>
	public class C1DateTimePickerAutomationPeer : FrameworkElementAutomationPeer,IValueProvider
	{
        /// <summary>
        /// Held as dynamic, so every member access below binds at run time and a missing member
        /// throws only when that line runs.
        /// </summary>
        private dynamic _owner;
		/// <summary>
		/// Initializes a new instance of the <see cref="C1DateTimePickerAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="C1DateTimePicker"/> instance to create the automation peer for.</param>
		public C1DateTimePickerAutomationPeer(FrameworkElement owner) : base(owner)
		{
            _owner = owner;
		}

		/// <summary>
		/// Gets a value that indicates the type of control this peer represents.
		/// </summary>
		/// <returns>A value that indicates the type of control this peer represents.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Custom;
		}

		/// <summary>
		/// Gets the name of the control this peer represents.
		/// </summary>
		/// <returns></returns>
		protected override string GetClassNameCore()
		{
			return _owner.GetType().Name;
		}

		/// <summary>
		/// Gets an object that implements the System.Windows.Automation.Provider.IValueProvider
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the pattern.</param>
		/// <returns>A instance of this class</returns>
		protected override object GetPatternCore(PatternInterface patternInterface)
		{
			// Only the Value pattern is answered by this peer; all others go to the base peer.
			if (patternInterface == PatternInterface.Value)
			{
				return this;
			}

			return base.GetPatternCore(patternInterface);
		}

		/// <summary>
		/// Gets the localized name of the <see cref="C1DateTimePicker"/>
		/// </summary>
		/// <returns>The localized name of the <see cref="C1DateTimePicker"/></returns>
		protected override string GetLocalizedControlTypeCore()
		{
			return "date time picker";
		}

		protected override string GetNameCore()
		{
			// An explicit automation name wins; the label element is consulted only when that is
			// null or empty.
			var name = base.GetNameCore();
			if (string.IsNullOrEmpty(name))
			{
				var labelOwner = GetLabeledByCore();
				if (labelOwner != null)
					name = labelOwner.GetName();
				// Falls back to the picker's own text so the peer never reports an empty name
				// while it has a value.
				if (string.IsNullOrEmpty(name))
					name = DateTimePicker.ToString();
			}
			return name;
		}

		protected override string GetItemStatusCore()
		{
			// The status text is whatever the current edit mode's ToString returns.
			return DateTimePicker.EditMode.ToString();
		}

		/// <summary>
		/// Gets the associated <see cref="C1DateTimePicker"/>
		/// </summary>
		protected dynamic DateTimePicker
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Gets whether the value of the element is read-only.
		/// </summary>
		protected virtual bool IsReadOnly
		{
			get
			{
				return DateTimePicker.IsReadOnly;
			}
		}

		bool IValueProvider.IsReadOnly
		{
			get { return IsReadOnly; }
		}

		public void SetValue(string value)
		{
			var children = GetChildren();
			// Only the first child whose class name is exactly "C1DatePicker" receives the value;
			// if none matches, the call does nothing and raises no error.
			foreach (var c in GetChildren())
				if (c.GetClassName() == "C1DatePicker")
				{
					((IValueProvider)c).SetValue(value);
					return;
				}
		}

		public string Value
		{
			// Reads the same text the name falls back to, so both stay in step.
			get { return DateTimePicker.ToString(); }
		}
	}
}
