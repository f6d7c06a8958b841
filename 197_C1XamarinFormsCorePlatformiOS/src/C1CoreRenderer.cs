using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using CoreGraphics;
using UIKit;
using Foundation;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Renders C1 elements.
	/// </summary>
	public class C1CoreRenderer 
    {
		/// <summary>
		/// Initializes the C1 renderers.
		/// </summary>
		public static void Init()
		{
		}
	}
}
