/*
 * Exposes a knob gauge to UI automation and reports it as not read-only.
 */
using Windows.UI.Xaml;

namespace C1.Xaml.Automation
{
	public class C1KnobAutomationPeer : C1GaugeAutomationPeer
	{
		public C1KnobAutomationPeer( FrameworkElement owner) : base(owner)
		{
		}

		protected override bool IsReadOnly => false;
	}
}
