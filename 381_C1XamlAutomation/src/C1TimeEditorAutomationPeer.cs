using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Automation.Peers;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1TimeEditor"/> types to UI Automation.
    /// </summary>
    public class C1TimeEditorAutomationPeer : FrameworkElementAutomationPeer, IRangeValueProvider, IValueProvider
    {
        /// <summary>
        /// The owner is held as dynamic, so every member used below (Minimum, Maximum, Increment,
        /// Value, AllowNull, IsReadOnly) is resolved at run time; a missing member or wrong type
        /// fails only when the call is made.
        /// </summary>
        private dynamic _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TimeEditorAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">The element associated with this automation peer.</param>
        public C1TimeEditorAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the control type for the element that is associated with the UI Automation peer.
        /// </summary>
        /// <returns>The type of automation control.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Custom;
        }

        /// <summary>
        /// Gets the name of the <see cref="C1TimeEditor"/> that is associated with this peer.
        /// </summary>
        /// <returns>The type name of the owner element.</returns>
        protected override string GetClassNameCore()
        {
            // The class name is the run-time type name of the owner, so a subclass reports its own
            // name.
            return _owner.GetType().Name;
        }

        /// <summary>
        /// Gets the control pattern for the <see cref="C1TimeEditor"/> that is associated with this peer.
        /// </summary>
        /// <param name="patternInterface">An enumeration that specifies the control pattern.</param>
        /// <returns>An object that implements the <see cref="IRangeValueProvider"/> interface.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.RangeValue || patternInterface == PatternInterface.Value)
            {
                // This one peer serves both the RangeValue and Value patterns, so the two explicit
                // IsReadOnly members report the same flag.
                return this;
            }

            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets the string that describes the control that is associated with this peer.
        /// </summary>
        /// <returns>
        /// The localized control type ("time editor").
        /// </returns>
        protected override string GetLocalizedControlTypeCore()
        {
            return "time editor";
        }

        /// <summary>
        /// Gets the string that describes the <see cref="C1TimeEditor"/> that is associated with this peer.
        /// </summary>
        /// <returns>
        /// A string that contains the name/label of <see cref="C1TimeEditor"/> as defined in XAML.
        /// </returns>
        protected override string GetNameCore()
        {
            var name = base.GetNameCore();

            if (string.IsNullOrEmpty(name))
            {
                // Without an explicit name, the peer falls back to the label element's name, and
                // then to the editor's own text, so the name is never empty unless that text is
                // empty too.
                var labeled = GetLabeledByCore();

                if (labeled != null)
                {
                    name = labeled.GetName();
                }

                if (string.IsNullOrEmpty(name))
                {
                    name = TimeEditor.ToString();
                }
            }

            return name;
        }

        /// <summary>
        /// Gets the time editor associated with this peer.
        /// </summary>
        protected dynamic TimeEditor
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the parent <see cref="C1TimeEditor"/> control supports value settings.
        /// </summary>
        protected virtual bool IsReadOnly
        {
            get
            {
                return TimeEditor.IsReadOnly;
            }
        }

        bool IRangeValueProvider.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        /// <summary>
        /// Gets a value that indicates the number of steps that comprise a large change in the value of a control. 
        /// </summary>
        public double LargeChange
        {
            get
            {
                // LargeChange and SmallChange both report Increment, so a large change steps by
                // the same amount as a small one, e.g. 60000 for a one-minute increment.
                return TimeEditor.Increment.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Gets the maximum value of a control. 
        /// </summary>
        public double Maximum
        {
            get
            {
                return TimeEditor.Maximum.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Gets the minimum value of a control. 
        /// </summary>
        public double Minimum
        {
            get
            {
                return TimeEditor.Minimum.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Sets the value of a control. 
        /// </summary>
        /// <param name="value">The value to set. The provider is responsible for converting the value to the appropriate data type.</param>
        /// <exception cref="ArgumentOutOfRangeException">The specified value is outside the allowable range. </exception>
        public void SetValue(double value)
        {
            // The numeric setter checks only whether the element is enabled, while the text setter
            // checks IsReadOnly instead.
            if (!IsEnabled())
            {
                throw new Windows.UI.Xaml.Automation.ElementNotEnabledException();
            }

            // FromMilliseconds throws for NaN and for values beyond the TimeSpan range, before the
            // limit check runs.
            var temp = TimeSpan.FromMilliseconds(value);
            // The range check compares TimeSpans, not doubles, so Minimum and Maximum are
            // inclusive limits; 90000 ms (1.5 minutes) is accepted when Maximum is exactly
            // 00:01:30.
            if (temp < TimeEditor.Minimum || temp > TimeEditor.Maximum)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            TimeEditor.Value = temp;
        }

        /// <summary>
        /// Gets the value of the step increment.
        /// </summary>
        public double SmallChange
        {
            get
            {
                return TimeEditor.Increment.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Gets the value of a control.
        /// </summary>
        public double Value
        {
            get
            {
                // Value is cast to a nullable TimeSpan, so a cleared editor reads as 0
                // milliseconds, the same as a time of zero.
                return ((TimeSpan?)TimeEditor.Value).HasValue ? ((TimeSpan?)TimeEditor.Value).Value.TotalMilliseconds : 0;
            }
        }

        bool IValueProvider.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        /// <summary>
        /// Sets the value of a control. 
        /// </summary>
        /// <param name="value">The value to set. </param>
        /// <exception cref="ElementNotEnabledException">Control is read-only.</exception>
        /// <exception cref="ArgumentException">Unable to convert the item to <see cref="TimeSpan" />.</exception>
        public void SetValue(string value)
        {
            if (IsReadOnly)
            {
                throw new Windows.UI.Xaml.Automation.ElementNotEnabledException();
            }

            TimeSpan result;

            // Empty or null text clears the value only when the editor allows null; otherwise it
            // falls through to TryParse, which fails and raises the ArgumentException.
            if (string.IsNullOrEmpty(value) && TimeEditor.AllowNull)
            {
                TimeEditor.Value = null;
            }
            else if (TimeSpan.TryParse(value, out result))
            {
                TimeEditor.Value = result;
            }
            else
            {
                throw new ArgumentException("Value of TimeSpan type expected.");
            }
        }

        string IValueProvider.Value
        {
            get { return TimeEditor.ToString(); }
        }
    }
}
