using C1.Xamarin.Forms.Core.Platform.UWP;

namespace C1.Xamarin.Forms.Gauge.Platform.UWP
{
	/// <summary>
	/// Class containing helper functions to work with the Gauge renderer on the UWP platform.
	/// </summary>
	public static class C1GaugeRenderer
	{
		/// <summary>
		/// Initializes the C1 Gauge UWP renderer.
		/// </summary>
		public static void Init()
		{
			// Gauge start-up needs only the core renderer start-up.
			C1CoreRenderer.Init();
		}
	}
}
