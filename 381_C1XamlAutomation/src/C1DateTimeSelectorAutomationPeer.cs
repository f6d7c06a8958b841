using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes C1DateTimeSelector types to UI Automation.
    /// </summary>
    public class C1DateTimeSelectorAutomationPeer : FrameworkElementAutomationPeer, IValueProvider
    {
        /// <summary>
        /// Held as dynamic so members such as SelectedDate, AllowNull and EditMode are looked up at
        /// run time. If the owner lacks one of them, the call fails when it runs, not at compile
        /// time.
        /// </summary>
        private dynamic _owner;
        /// <summary>
        /// Initializes a new instance of the C1.Xaml.Automation.C1DateTimeSelectorAutomationPeer class.
        /// </summary>
        /// <param name="owner">
        /// The C1DateTimeSelector element to create the 
        /// automation peer for.
        /// </param>
        public C1DateTimeSelectorAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            _owner = owner;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Group;
        }

        protected override string GetClassNameCore()
        {
            return _owner.GetType().Name;
        }

        /// <summary>
        /// Enables the framework and derived types to create automation peer-specific patterns
        /// that are supported by C1DateTimeSelector.
        /// </summary>
        /// <param name="patternInterface">
        /// PatternInterface A value from the enumeration.
        /// </param>
        /// <returns>
        /// The object that supports the specified pattern, or null if unsupported.
        /// </returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
            {
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }

        protected override string GetLocalizedControlTypeCore()
        {
            return "date time selector";
        }

        protected override string GetNameCore()
        {
            string name = base.GetNameCore();
            if (string.IsNullOrEmpty(name))
            {
                AutomationPeer labelPeer = GetLabeledByCore();
                if (labelPeer != null)
                {
                    name = labelPeer.GetName();
                }
                if (string.IsNullOrEmpty(name))
                {
                    // The last fallback is the control's own ToString text, used when neither the
                    // element nor its label gives a name.
                    name = DateTimeSelector.ToString();
                }
            }
            return name;
        }

        protected override string GetItemStatusCore()
        {
            return DateTimeSelector.EditMode.ToString();
        }

        protected dynamic DateTimeSelector
        {
            get { return _owner; }
        }

        protected virtual bool IsReadOnly
        {
            // Read-only follows only IsEnabled. SetValue does not check it, so it still assigns
            // when this reports true.
            get { return !DateTimeSelector.IsEnabled; }
        }

        #region IValueProvider members

        bool IValueProvider.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        /// <summary>
		/// Sets the value of the control.
		/// </summary>
		/// <param name="value">A string representing the value to set.</param>
        public void SetValue(string value)
        {
            DateTime date;
            // An empty or null string clears the date only when AllowNull is true. Otherwise it
            // falls through to TryParse, which fails, so the call throws.
            if (string.IsNullOrEmpty(value) && DateTimeSelector.AllowNull)
            {
                DateTimeSelector.SelectedDate = null;
            }
            else if (DateTime.TryParse(value, out date))
            {
                DateTimeSelector.SelectedDate = date;
            }
            else
            {
                // A text that cannot be parsed leaves SelectedDate unchanged and reports the
                // failure to the automation client as an ArgumentException.
                throw new ArgumentException("Value of DateTime type expected.");
            }
        }

        /// <summary>
        /// Gets the value of the control.
        /// </summary>
        public string Value
        {
            // Reads the control's ToString text, not SelectedDate, so this string need not
            // round-trip through SetValue.
            get { return DateTimeSelector.ToString(); }
        }

        #endregion
    }

}
