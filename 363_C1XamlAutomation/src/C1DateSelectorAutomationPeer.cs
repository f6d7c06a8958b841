using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1DateSelector"/> types to UI Automation.
    /// </summary>
    public class C1DateSelectorAutomationPeer : FrameworkElementAutomationPeer, IValueProvider
    {
        /// <summary>
        /// Held as dynamic so members such as IsEnabled, SelectedDate and ToString are resolved at
        /// run time on whatever element was passed; a missing member throws only when it is first
        /// used, not at construction.
        /// </summary>
        private dynamic _owner;

        /// <summary>
        /// Creates new instnce of <see cref="C1DateSelectorAutomationPeer"/>.
        /// </summary>
        /// <param name="owner">The element that is associated with this automation peer.</param>
        public C1DateSelectorAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the type of control that is being exposed by the automation peer.
        /// </summary>
        /// <returns>
        /// Group.
        /// </returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Group;
        }

        /// <summary>
        /// Gets the name of the control that is associated with this automation peer.
        /// </summary>
        /// <returns>The name C1DateSelector.</returns>
        protected override string GetClassNameCore()
        {
            return _owner.GetType().Name;
        }

        /// <summary>
        /// Gets the control pattern that is associated with the specified
        /// and implemented by the UI Automation provider.
        /// </summary>
        /// <param name="patternInterface">Specifies the desired pattern.</param>
        /// <returns>Provider supoorts <see cref="IValueProvider"/>.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
            {
                // The peer itself implements IValueProvider, so clients get it for the Value
                // pattern; other patterns fall through to the base peer.
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// For internal use by UI Automation, returns a string that
        /// represents the control type.
        /// </summary>
        /// <returns>Localized UI name for a date selector.</returns>
        protected override string GetLocalizedControlTypeCore()
        {
            return "date selector";
        }

        /// <summary>
        /// Gets the name of the control that is associated with this automation peer.
        /// </summary>
        /// <returns>The name C1DateSelector.</returns>
        protected override string GetNameCore()
        {
            string name = base.GetNameCore();
            if (string.IsNullOrEmpty(name))
            {
                // Only consulted when the base name is null or empty; an explicit automation name
                // always wins over the label.
                var lbl = GetLabeledByCore();
                if (lbl != null)
                {
                    name = lbl.GetName();
                }
                if (string.IsNullOrEmpty(name))
                {
                    // Last fallback when neither the element's own name nor a labeling element
                    // gives one, so assistive tools always receive some name.
                    name = DateSelector.ToString();
                }
            }
            return name;
        }

        protected dynamic DateSelector
        {
            get
            {
                return _owner;
            }
        }

        #region IValueProvider
        /// <summary>
        /// Gets a value that indicates whether the value of a control is read-only.
        /// </summary>
        /// <value>
        /// true if the value is read-only; false if it can be modified.
        /// </value>
        protected virtual bool IsReadOnly
        {
            get
            {
                // Read-only follows the enabled state only, so a disabled selector rejects
                // SetValue while an enabled one accepts it.
                return !DateSelector.IsEnabled;
            }
        }

        bool IValueProvider.IsReadOnly
        {
            get
            {
                return IsReadOnly;
            }
        }

        /// <summary>
        /// Sets the value of a control.
        /// </summary>
        /// <param name="value">The value to set. The provider is responsible for converting the value to the appropriate data type.</param>
        public void SetValue(string value)
        {
            if (IsReadOnly)
            {
                // Checked before parsing, so a disabled control reports not-enabled even for an
                // unparsable string.
                throw new ElementNotEnabledException();
            }
            DateTime date;
            // Parsing uses the current culture, so the same string can give different dates, or
            // fail, on different machines.
            if (DateTime.TryParse(value, out date))
            {
                DateSelector.SelectedDate = date;
            }
            else
            {
                // A null or unparsable string leaves SelectedDate unchanged and reports the
                // failure to the automation client.
                throw new ArgumentException("Value of DateTime type expected.");
            }
        }

        /// <summary>
        /// Gets the value of the control.
        /// </summary>
        public string Value
        {
            get
            {
                // Reads the element's ToString rather than SelectedDate, so the reported text is
                // whatever the element's type produces.
                return DateSelector.ToString();
            }
        }
        #endregion
    }
}
