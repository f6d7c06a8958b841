using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Defines friendly names for the concepts the target element represents.
    /// Also used by client-side scripting code.
    /// </summary>
    public class C1TimeSelectorAutomationPeer : FrameworkElementAutomationPeer, IValueProvider
    {
        /// <summary>
        /// The owner is held as dynamic so SelectedTime, IsEnabled and SelectedItems bind at run
        /// time; a member the element lacks throws only when that line runs.
        /// </summary>
        private dynamic _owner;

        /// <summary>
        /// Instantiates a new intance of the <see cref="C1TimeSelectorAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">Element that is associated with this C1TimeSelectorAutomationPeer.</param>
        public C1TimeSelectorAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            // Keeps the same element the base peer holds, typed dynamic, so control-specific
            // members can be reached without a cast.
            _owner = owner;
        }

        #region IValueProvider

        /// <summary>
        /// Gets the time selector element associated with this peer.
        /// </summary>
        protected dynamic TimeSelector => _owner;

        /// <summary>
        /// This member is an explicit interface member implementation. It can be used only when the
        /// <see cref="C1TimeSelectorAutomationPeer"/> instance is cast to an <see cref="T:IValueProvider"/> interface.
        /// Gets a value whether the current element supports editing.
        /// </summary>
        bool IValueProvider.IsReadOnly => IsReadOnly;

        /// <summary>
        /// Gets a value whether the current element supports editing.
        /// </summary>
        protected virtual bool IsReadOnly => !TimeSelector.IsEnabled;

        /// <summary>
        /// Sets the value of the element.
        /// </summary>
        /// <param name="value">Value to be assigned to the element.</param>
        public void SetValue(string value)
        {
            // A disabled selector is reported as read-only, so setting it must fail the same way
            // clients expect from IsReadOnly.
            if (IsReadOnly)
                throw new ElementNotEnabledException();

            // Input must parse as a TimeSpan, for example "14:30" gives 14 hours 30 minutes;
            // anything that does not parse throws instead of leaving the old time silently in
            // place.
            if (TimeSpan.TryParse(value, out TimeSpan timeSpan))
                TimeSelector.SelectedTime = timeSpan;
            else
                throw new ArgumentException("Value of TimeSpan type expected.");
        }

        /// <summary>
        /// This member is an explicit interface member implementation. It can be used only when the <see cref="C1TimeSelectorAutomationPeer"/>
        /// instance is cast to an <see cref="T:IValueProvider"/> interface.
        /// </summary>
        string IValueProvider.Value => TimeSelector.ToString();

        #endregion

        #region Overrides
        /// <summary>
        /// Gets the value that represents the <see cref="AutomationControlType"/> for current peer element.
        /// </summary>
        /// <returns>
        /// AutomationControlType.Group
        /// </returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Group;
        }

        /// <summary>
        ///     Gets the name of the class for the element associated with this AutomationPeer.
        /// </summary>
        /// <returns>
        ///     System.String that contains "C1TimeSelector".
        /// </returns>
        protected override string GetClassNameCore()
        {
            // Reports the runtime type name, so a subclass of the control shows its own class name
            // rather than the base one.
            return _owner.GetType().Name;
        }

        /// <summary>
        ///     Gets the control pattern that is associated with the specified <see cref="Windows.UI.Xaml.Automation.Peers.PatternInterface" />
        ///     and is implemented by the element associated with this AutomationPeer.
        /// </summary>
        /// <param name="patternInterface">enum value of <see cref="Windows.UI.Xaml.Automation.Peers.PatternInterface" /></param>
        /// <returns>
        ///     Returns "this" since we need to support ValueProvider pattern
        /// </returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Only the Value pattern is served here; every other pattern falls through to the base
            // peer.
            if (patternInterface == PatternInterface.Value)
                return this;

            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        ///     Gets a human-readable string that contains the name of the control type that is
        ///     associated with this <see cref="Windows.UI.Xaml.Automation.Peers.AutomationPeer" />.
        /// </summary>
        /// <returns>
        ///     The string "time selector".
        /// </returns>
        protected override string GetLocalizedControlTypeCore()
        {
            return "time selector";
        }

        /// <summary>
        /// Gets the name of the TimeSelector.
        /// </summary>
        /// <returns> Name of the Control </returns>
        protected override string GetNameCore()
        {
            // Name lookup order is an explicit automation name, then the labelling element's name,
            // then the selector's own string form, so the control never reports an empty name
            // while ToString gives text.
            var name = base.GetNameCore();
            if (string.IsNullOrEmpty(name))
            {
                var labeledBy = GetLabeledByCore();
                // Without a labelling element the name stays empty and falls to the ToString step
                // below.
                if (labeledBy != null)
                    name = labeledBy.GetName();
                if (string.IsNullOrEmpty(name))
                    name = TimeSelector.ToString();
            }

            return name;
        }
        #endregion
    }
}
