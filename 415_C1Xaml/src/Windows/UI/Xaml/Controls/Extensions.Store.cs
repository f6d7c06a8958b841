/*
 * Extension methods that give WinRT types the member names used elsewhere in the code. Focus,
 * Transform, CheckAccess and Contains each forward to their WinRT equivalent.
 */
using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Core;
using Windows.UI.Xaml;

namespace Windows.UI.Xaml.Controls
{
	internal static class ControlExtensions
	{
		public static bool Focus(this Control This)
		{
			// Focus is always requested as programmatic focus.
			return This.Focus(FocusState.Programmatic);
		}
	}
}

namespace Windows.UI.Xaml.Media
{
	internal static class TransformExtensions
	{
		public static Point Transform(this GeneralTransform transform, Point point)
		{
			return transform.TransformPoint(point);
		}
	}
}

namespace Windows.UI.Core
{
	internal static class DispatcherExtensions
	{
		public static bool CheckAccess(this CoreDispatcher dsp)
		{
			// True when the calling thread is the dispatcher's own thread.
			return dsp.HasThreadAccess;
		}
	}
}
namespace Windows.UI.Xaml
{
	internal static class ResourceDictionaryExtensions
	{
		public static bool Contains(this ResourceDictionary resourceDictionary, object key)
		{
			return resourceDictionary.ContainsKey(key);
		}
	}
}
