/*
 * Exposes a linear gauge to UI automation and derives the reported orientation from the gauge's
 * Orientation setting.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Automation
{
	public class C1LinearGaugeAutomationPeer : C1GaugeAutomationPeer
	{
		public C1LinearGaugeAutomationPeer( FrameworkElement owner) : base(owner)
		{
		}

		protected override AutomationOrientation GetOrientationCore()
		{
			// Any orientation value other than Horizontal is reported as Vertical.
			return (Gauge.Orientation == Orientation.Horizontal) ? AutomationOrientation.Horizontal : AutomationOrientation.Vertical;
		}
	}
}
