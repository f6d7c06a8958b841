using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1DateTimeSelector"/> objects to Microsoft UI Automation.
    /// </summary>
    public class C1DateTimeSelectorAutomationPeer : FrameworkElementAutomationPeer, IValueProvider
    {
        /// <summary>
        /// Held as dynamic so that members such as SelectedDate, AllowNull and EditMode are
        /// resolved at run time; a missing member throws when used, not at compile time.
        /// </summary>
        dynamic _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DateTimeSelectorAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">The <see cref="C1DateTimeSelector"/> to create peer for.</param>
        public C1DateTimeSelectorAutomationPeer(FrameworkElement owner) : base(owner)
        {
            // The constructor accepts any FrameworkElement, so nothing checks that the owner
            // exposes the members this peer calls later.
            _owner = owner;
        }

        /// <summary>
        /// Gets the control type for the element that is associated with the UI Automation peer.
        /// </summary>
        /// <returns>A value of the enumeration.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Group;
        }

        /// <summary>
        /// Gets the name of the class of the element that is associated with the UI Automation peer.
        /// </summary>
        /// <returns>The type name of the owner.</returns>
        protected override string GetClassNameCore()
        {
            return DateTimeSelector.GetType().Name;
        }

        /// <summary>
        /// Returns the object that supports the specified control pattern of the element that is
        /// associated with this <see cref="AutomationPeer"/>.
        /// </summary>
        /// <param name="patternInterface">An enumeration value that specifies the control pattern.
        /// </param>
        /// <returns>This peer if patternInterface
        /// is <see cref="PatternInterface.Value"/>; otherwise, the base result.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
            {
                // The peer itself acts as the Value provider; every other pattern is left to the
                // base class.
                return this;
            }
            else
            {
                return base.GetPatternCore(patternInterface);
            }
        }

        /// <summary>
        /// Gets a human readable string that contains the localized control type for the element
        /// that is associated with this <see cref="AutomationPeer"/>.
        /// </summary>
        /// <returns>The string "date time selector".</returns>
        protected override string GetLocalizedControlTypeCore()
        {
            return "date time selector";
        }

        /// <summary>
        /// Gets the text label of the element
        /// that is associated with this <see cref="AutomationPeer"/>.
        /// </summary>
        /// <returns>The text, or the string value of the owner if no label is found.</returns>
        protected override string GetNameCore()
        {
            string name = base.GetNameCore();
            if (String.IsNullOrEmpty(name))
            {
                // Called only when the base name is empty, so an explicitly set automation name
                // always takes precedence over a labeling element.
                AutomationPeer peer = this.GetLabeledByCore();
                if (peer != null)
                {
                    name = peer.GetName();
                }
                if (String.IsNullOrEmpty(name))
                {
                    // Last fallback: the owner's own text representation, the same string that
                    // Value returns.
                    name = DateTimeSelector.ToString();
                }
            }
            return name;
        }

        /// <summary>
        /// Manually implements the <see cref="AutomationPeer.GetItemStatus"/>
        /// result for the element
        /// that is associated with this <see cref="AutomationPeer"/>.
        /// </summary>
        /// <returns>A string that contains the edit mode of the owner.</returns>
        protected override string GetItemStatusCore()
        {
            // Reports the edit mode as item status, giving tools the control's edit state as text.
            return DateTimeSelector.EditMode.ToString();
        }

        /// <summary>
        /// Gets the <see cref="C1DateTimeSelector"/> that owns this peer.
        /// </summary>
        protected dynamic DateTimeSelector
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets a value that indicates whether the value of the element is read-only.
        /// </summary>
        protected virtual bool IsReadOnly
        {
            // Read-only is derived from IsEnabled alone; a disabled control reports read-only, but
            // SetValue itself does not check this flag.
            get { return !DateTimeSelector.IsEnabled; }
        }

        #region IValueProvider Members

        /// <summary>
        /// The explicit interface member forwards to the virtual property, so subclasses can change
        /// the read-only rule by overriding IsReadOnly.
        /// </summary>
        bool IValueProvider.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        /// <summary>
        /// Sets the selected date, or clears it for an empty value when null is allowed.
        /// </summary>
        /// <param name="value">The string value of the format '2017-01-09T00:00:00' of <see cref="DateTime"/>.</param>
        public void SetValue(string value)
        {
            // An empty value clears the date only when AllowNull is true; otherwise it falls
            // through to parsing, and since TryParse fails on an empty or null string, an
            // ArgumentException is thrown.
            if (string.IsNullOrEmpty(value) && DateTimeSelector.AllowNull)
                DateTimeSelector.SelectedDate = null;
            else
            {
                DateTime date;
                // TryParse uses the current culture, so besides the round-trip form
                // "2017-01-09T00:00:00", culture-specific text such as "1/9/2017" may also be
                // accepted.
                if (DateTime.TryParse(value, out date))
                    DateTimeSelector.SelectedDate = date;
                else
                    throw new ArgumentException("Value of DateTime type expected.");
            }
        }

        /// <summary>
        /// Gets a value that contains the value of a <see cref="DateTimeSelector"/>.
        /// </summary>
        public string Value
        {
            get { return DateTimeSelector.ToString(); }
        }

        #endregion IValueProvider Members
    }
}
