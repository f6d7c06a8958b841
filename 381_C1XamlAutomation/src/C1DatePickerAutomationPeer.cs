using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using C1.Xaml;
using Windows.UI.Xaml;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1DatePicker"/> types to UI Automation.
    /// </summary>
    public class C1DatePickerAutomationPeer : FrameworkElementAutomationPeer, IValueProvider, IExpandCollapseProvider
    {
        /// <summary>
        /// Held as dynamic, so Text, IsReadOnly and IsDropDownOpen are bound by name at run time.
        /// An owner without one of these members throws a RuntimeBinderException only when that
        /// member is used, not at construction.
        /// </summary>
        private dynamic _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DatePickerAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">Instance of <see cref="C1DatePicker"/>.</param>
        public C1DatePickerAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the control type for the element that is associated with the UI Automation peer.
        /// </summary>
        /// <returns>
        /// The control type.<see cref="C1.Xaml.Automation.C1DatePickerAutomationPeer"/> is <see cref="Windows.UI.Xaml.Automation.Peers.AutomationControlType"/>.ComboBox.
        /// </returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.ComboBox;
        }

        /// <summary>
        /// Gets the name of the class that is associated with this automation peer.
        /// </summary>
        /// <returns>
        /// string. The string that contains the name for the class.
        /// </returns>
        protected override string GetClassNameCore()
        {
            // Uses the runtime type, so a subclass of the owner reports its own class name.
            return this._owner.GetType().Name;
        }

        /// <summary>
        /// Gets an object that supports the specified control pattern of the element that is associated with this UI Automation peer.
        /// </summary>
        /// <param name="patternInterface"><see cref="Windows.UI.Xaml.Automation.Peers.PatternInterface"/> object.</param>
        /// <returns>The object that implements the pattern interface, or null.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Both patterns are served by this peer because it implements IExpandCollapseProvider
            // and IValueProvider itself. Every other pattern falls through to the base peer.
            if (patternInterface == PatternInterface.ExpandCollapse || patternInterface == PatternInterface.Value)
            {
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets a localized control type for <see cref="C1.Xaml.Automation.C1DatePickerAutomationPeer"/> type.
        /// </summary>
        /// <returns>The localized control type.</returns>
        protected override string GetLocalizedControlTypeCore()
        {
            // Overrides the spoken type so it does not read as the generic ComboBox type.
            return "date picker";
        }

        /// <summary>
        /// Gets the text label that is associated with the <see cref="C1.Xaml.Automation.C1DatePickerAutomationPeer"/>.
        /// </summary>
        /// <returns>string. The object that is returned can be one of the following:
        /// A text label of <see cref="C1.Xaml.Automation.C1DatePickerAutomationPeer"/>. Default is TypeOf(<see cref="C1.Xaml.Automation.C1DatePickerAutomationPeer"/>).
        /// A named label provided by setting the <see cref="Windows.UI.Xaml.Automation"/> property of the <see cref="Windows.UI.Xaml.FrameworkElement"/>.
        /// A content label of the item.
        /// </returns>
        protected override string GetNameCore()
        {
            // The name comes from the first non-empty of: the explicit automation name, then the
            // name of the labeling element, then the owner's ToString().
            string name = base.GetNameCore();
            if (string.IsNullOrEmpty(name))
            {
                AutomationPeer lblPeer = this.GetLabeledByCore();
                if (lblPeer != null)
                {
                    name = lblPeer.GetName();
                }

                if (string.IsNullOrEmpty(name))
                {
                    name = DatePicker.ToString();
                }
            }
            return name;
        }

        /// <summary>
        /// Gets the date picker that owns this peer.
        /// </summary>
        protected dynamic DatePicker
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="C1DatePickerAutomationPeer"/> is read-only.
        /// </summary>
        protected virtual bool IsReadOnly
        {
            get
            {
                return DatePicker.IsReadOnly;
            }
        }

        /// <summary>
        /// Forwards to the protected virtual property, so a subclass that overrides IsReadOnly
        /// changes both what UI Automation reports and the check in SetValue.
        /// </summary>
        bool IValueProvider.IsReadOnly
        {
            get { return this.IsReadOnly; }
        }

        /// <summary>
        /// Sets the value of a <see cref="C1.Xaml.Automation.C1DatePickerAutomationPeer"/>.
        /// </summary>
        /// <param name="value">A value string.</param>
        public void SetValue(string value)
        {
            // On a read-only owner this throws and leaves Text untouched.
            if (IsReadOnly)
            {
                throw new ElementNotEnabledException();
            }
            DatePicker.Text = value;
        }

        /// <summary>
        /// Get a value of a <see cref="C1.Xaml.Automation.C1DatePickerAutomationPeer"/>.
        /// </summary>
        public string Value
        {
            get
            {
                return DatePicker.Text.ToString();
            }
        }

        /// <summary>
        /// Collapses a DropDownMenu.
        /// </summary>
        public void Collapse()
        {
            DatePicker.IsDropDownOpen = false;
        }

        /// <summary>
        /// Expands a DropDownMenu.
        /// </summary>
        public void Expand()
        {
            DatePicker.IsDropDownOpen = true;
        }

        /// <summary>
        /// Gets the <see cref="Windows.UI.Xaml.Automation.ExpandCollapseState"/> of a drop-down menu for a <see cref="C1.Xaml.Automation.C1DatePickerAutomationPeer"/>.
        /// </summary>
        public ExpandCollapseState ExpandCollapseState
        {
            get
            {
                // The dynamic result must convert to bool at run time for this test to bind.
                if (DatePicker.IsDropDownOpen)
                {
                    return ExpandCollapseState.Expanded;
                }
                return ExpandCollapseState.Collapsed;
            }
        }
    }
}
