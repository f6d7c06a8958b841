using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1Knob" /> types to UI Automation.
    /// </summary>
    public class C1KnobAutomationPeer : C1GaugeAutomationPeer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1KnobAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">The owner <see cref="FrameworkElement" />.</param>
        public C1KnobAutomationPeer(FrameworkElement owner)
            : base((FrameworkElement)owner)
        {
        }

        #region Overridable methods
        #region Overriden methods
        /// <summary>
        /// Returns false.
        /// </summary>
        protected override bool IsReadOnly
        {
            get
            {
                // Reporting the knob as writable lets UI Automation clients treat its value as
                // adjustable, while the base gauge peer may report a read-only value.
                return false;
            }
        }

        #endregion
        #endregion
    }
}
