/*
 * Reports the render size of the current window's root content.
 */
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.Xaml
{
	internal static class DomUtil
	{
		public static Size SilverlightSize
		{
			get
			{
				return Window.Current.Content.RenderSize;
			}
		}
	}
}
