using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1LinearGauge"/> types to UI Automation.
    /// </summary>
    public class C1LinearGaugeAutomationPeer : C1GaugeAutomationPeer
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinearGaugeAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">The owner <see cref="FrameworkElement"/>.</param>
        public C1LinearGaugeAutomationPeer(FrameworkElement owner)
            : base((FrameworkElement)owner)
        {
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            // Only an exact Horizontal match maps to Horizontal, so any other orientation value of
            // the gauge is reported as Vertical.
            if (Gauge.Orientation == Orientation.Horizontal)
            {
                return AutomationOrientation.Horizontal;
            }
            return AutomationOrientation.Vertical;
        }
    }
}
