using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// An automation peer derived from <see cref="AutomationPeer"/>. Exposes <see cref="C1DateTimePicker"/> to automation clients.
    /// </summary>
    public class C1DateTimePickerAutomationPeer : FrameworkElementAutomationPeer, IValueProvider
    {
        /// <summary>
        /// Held as dynamic, so members such as EditMode and IsReadOnly are bound at run time; an
        /// owner without them throws when the member is first used.
        /// </summary>
        private dynamic _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DateTimePickerAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">The <see cref="C1DateTimePicker"/> to create an automation peer for.</param>
        public C1DateTimePickerAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the <see cref="AutomationControlType"/> for the element that is associated with the automation peer.
        /// </summary>
        /// <returns>The <see cref="AutomationControlType"/> enumeration value that identifies the kind of control.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Custom is paired with the localized type text returned by
            // GetLocalizedControlTypeCore.
            return AutomationControlType.Custom;
        }

        /// <summary>
        /// Gets the string that describes the <see cref="C1DateTimePicker"/> that is associated with the automation peer.
        /// </summary>
        /// <returns>The string that contains the type name.</returns>
        protected override string GetClassNameCore()
        {
            // Uses the runtime type, so a derived control reports its own class name.
            return _owner.GetType().Name;
        }

        /// <summary>
        /// Gets the control pattern that is associated with the specified <see cref="PatternInterface"/>.
        /// </summary>
        /// <param name="patternInterface">A value from the <see cref="PatternInterface"/> enumeration.</param>
        /// <returns>The object that implements the pattern interface, or <c>null</c> if the specified pattern interface is not implemented by this peer.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
            {
                // The peer implements IValueProvider itself, so it is the Value pattern object.
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets the localized control type of the <see cref="C1DateTimePicker"/> that is associated
        /// with this <see cref="C1DateTimePickerAutomationPeer"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="String"/> that contains the localized control type.
        /// </returns>
        protected override string GetLocalizedControlTypeCore()
        {
            return "date time picker";
        }

        /// <summary>
        /// Gets the text label of the <see cref="C1DateTimePicker"/> that is associated with this automation peer.</summary>
        /// <returns>
        /// The text label of the <see cref="C1DateTimePicker"/> that is associated with this automation peer.
        /// </returns>
        protected override string GetNameCore()
        {
            string name = base.GetNameCore();
            if (string.IsNullOrEmpty(name))
            {
                AutomationPeer peer = GetLabeledByCore();
                if (peer != null)
                {
                    name = peer.GetName();
                }
                if (string.IsNullOrEmpty(name))
                {
                    // When there is neither an own name nor a label, the name falls back to the
                    // same text that Value reports.
                    name = DateTimePicker.ToString();
                }
            }
            return name;
        }

        /// <summary>
        /// Gets a string that communicates the visual status of the <see cref="C1DateTimePicker"/>
        /// that is associated with this <see cref="C1DateTimePickerAutomationPeer"/>.
        /// </summary>
        /// <returns>
        /// A string that contains <see cref="C1DateTimePicker.EditMode"/>.
        /// </returns>
        protected override string GetItemStatusCore()
        {
            // The item status is the name of the current EditMode value.
            return DateTimePicker.EditMode.ToString();
        }

        /// <summary>
        /// Gets the <see cref="C1DateTimePicker"/> that is associated with this <see cref="C1DateTimePickerAutomationPeer"/>.
        /// </summary>
        protected dynamic DateTimePicker
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the value of a control is read-only.
        /// </summary>
        bool IValueProvider.IsReadOnly
        {
            get
            {
                // The explicit interface member forwards to the virtual property so that derived
                // peers can change read-only reporting.
                return IsReadOnly;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the value of a control is read-only.
        /// </summary>
        protected virtual bool IsReadOnly
        {
            get { return DateTimePicker.IsReadOnly; }
        }

        /// <summary>
        /// Sets the value of a control.
        /// </summary>
        /// <param name="value">The value to set. The provider is responsible for converting the value to the appropriate data type.</param>
        public void SetValue(string value)
        {
            GetChildren();

            foreach (AutomationPeer child in GetChildren())
            {
                // Only the first child peer whose class name is exactly "C1DatePicker" receives
                // the value; if no child matches, the value is dropped without an error.
                if (child.GetClassName() == "C1DatePicker")
                {
                    ((IValueProvider)child).SetValue(value);
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the value of the control.
        /// </summary>
        public string Value
        {
            get { return DateTimePicker.ToString(); }
        }
    }
}
