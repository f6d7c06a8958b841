using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes C1DatePicker types to UI Automation.
    /// </summary>
    public class C1DatePickerAutomationPeer : FrameworkElementAutomationPeer, IValueProvider, IExpandCollapseProvider
    {
        /// <summary>
        /// Held as dynamic so that IsReadOnly, Text and IsDropDownOpen bind at run time; a member
        /// missing on the owner fails only when the call is made, not at compile time.
        /// </summary>
        private dynamic _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DatePickerAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">The C1DatePicker instance that owns this <see cref="C1DatePickerAutomationPeer"/>.</param>
        public C1DatePickerAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            _owner = owner;
        }

        #region implement interaction

        /// <summary>
        /// Gets the control type for the element that is associated with the UI Automation peer.
        /// </summary>
        /// <returns> The control type for the element that is associated with the UI Automation peer.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.ComboBox;
        }

        /// <summary>
        /// Gets the name of the underlying System.Type of the control.
        /// </summary>
        /// <returns>The name of the underlying System.Type for the associated control. </returns>
        protected override string GetClassNameCore()
        {
            return _owner.GetType().Name;
        }

        /// <summary>
        /// Gets the control pattern appointed to its derivatives.
        /// </summary>
        /// <param name="patternInterface">The pattern exposing supported functionality for the control type.</param>
        /// <returns>Automation peer child interface</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // One object serves both patterns, so clients asking for Value or ExpandCollapse get
            // this peer; every other pattern goes to the base class.
            if (patternInterface == PatternInterface.Value || patternInterface == PatternInterface.ExpandCollapse)
            {
                return this;
            }

            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets the localized description of the control type.
        /// </summary>
        /// <returns>The localized control type.</returns>
        protected override string GetLocalizedControlTypeCore()
        {
            // Fixed English text, so it is the same whatever the UI culture.
            return "date picker";
        }

        /// <summary>
        /// Gets the text label of the System.Windows.Automation.Peers.AutomationPeer element
        /// associated with this automation peer.
        /// </summary>
        /// <returns>
        /// A string containing the text label for the System.Windows.Automation.Peers.AutomationPeer
        /// element associated with this automation peer.
        /// </returns>
        protected override string GetNameCore()
        {
            string retName = base.GetNameCore();
            // Ordering of the fallbacks: an explicit automation name wins, then the labelling
            // element's name, then the control's own text.
            if (string.IsNullOrEmpty(retName))
            {
                var lbletBy = GetLabeledByCore();
                if(lbletBy != null)
                {
                    retName = lbletBy.GetName();
                }
                if (string.IsNullOrEmpty(retName))
                {
                    // Last fallback when neither the element's own name nor its label gives text,
                    // so the peer never reports an empty name; it uses the same ToString text that
                    // Value returns.
                    retName = DatePicker.ToString();
                }
            }
            return retName;
        }
        #endregion

        #region IValueProvider

        /// <summary>
        /// Gets a value that indicates whether the value of a control is read-only.
        /// </summary>
        protected virtual bool IsReadOnly
        {
            // Virtual so derived peers can widen or narrow when SetValue refuses input.
            get { return DatePicker.IsReadOnly; }
        }

        /// <summary>
        /// Sets the value of a control.
        /// </summary>
        /// <param name="value">The value to set.</param>
        public void SetValue(string value)
        {
            if (IsReadOnly)
            {
                // Read-only is reported through this exception so that automation clients see the
                // refusal instead of having the text silently ignored.
                throw new ElementNotEnabledException();
            }

            // The raw string goes straight to the owner's Text; any parsing or rejection of bad
            // dates happens in the control, not here.
            DatePicker.Text = value;
        }

        /// <summary>
        /// Gets the value of the control.
        /// </summary>
        public string Value
        {
            get { return DatePicker.ToString(); }
        }

        /// <summary>
        /// Gets a value that indicates whether the value of the <see cref="IValueProvider.Value"/>  of a control is read-only.
        /// </summary>
        bool IValueProvider.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        protected dynamic DatePicker
        {
            get { return _owner; }
        }
        #endregion

        #region IExpandCollapseProvider
        /// <summary>
        /// Hides all child nodes, controls, or content of the control on the UI Automation tree.
        /// </summary>
        public void Collapse()
        {
            // State is held only by the owner's IsDropDownOpen; ExpandCollapseState reads it back,
            // so no separate state is kept here.
            DatePicker.IsDropDownOpen = false;
        }

        /// <summary>
        /// Displays all child nodes, controls, or content of the control on the UI Automation tree.
        /// </summary>
        public void Expand()
        {
            DatePicker.IsDropDownOpen = true;
        }

        /// <summary>
        /// Gets an System.Windows.Automation.ExpandCollapseState enumeration value that
        /// indicates the visibility state of the control's child nodes on the UI Automation
        /// tree.
        /// </summary>
        public ExpandCollapseState ExpandCollapseState
        {
            get
            {
                // Only two states are reported; PartiallyExpanded and LeafNode are never returned.
                return DatePicker.IsDropDownOpen ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;
            }
        }
        #endregion
    }

}
