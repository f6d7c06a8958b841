using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.DateTimeEditors
{
	public partial class C1DatePicker : Control
	{
		/// <summary>
		/// Gets an AutomationPeer for this <see cref="C1DatePicker"/>. 
		/// </summary>
		/// <returns>A <see cref="AutomationPeer"/> for this <see cref="C1DatePicker"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			// The peer is cached so that later calls return the same instance.
			if (_peer == null)
			{
				_peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1DatePicker));
			}

			// If the factory yields no peer, the base peer is returned instead and nothing is
			// cached.
			if (_peer == null)
			{
				return base.OnCreateAutomationPeer();
			}

			return _peer;
		}
	}
}
