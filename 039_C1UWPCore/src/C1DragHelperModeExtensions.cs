#if NETFX_CORE
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
#else
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
#endif

#if NETFX_CORE
namespace C1.UWP.Core
#else
namespace C1.Silverlight.Core
#endif
{
	internal static class C1DragHelperModeExtensions
	{
		public static bool TranslateX(this C1DragHelperMode mode)
		{
			return (mode & C1DragHelperMode.TranslateX) == C1DragHelperMode.TranslateX;
		}

		public static bool TranslateY(this C1DragHelperMode mode)
		{
			return (mode & C1DragHelperMode.TranslateY) == C1DragHelperMode.TranslateY;
		}

		public static bool IsInertial(this C1DragHelperMode mode)
		{
			return (mode & C1DragHelperMode.Inertia) == C1DragHelperMode.Inertia;
		}

		public static bool TranslateRailX(this C1DragHelperMode mode)
		{
			return (mode & C1DragHelperMode.TranslateRailX) == C1DragHelperMode.TranslateRailX;
		}

		public static bool TranslateRailY(this C1DragHelperMode mode)
		{
			return (mode & C1DragHelperMode.TranslateRailY) == C1DragHelperMode.TranslateRailY;
		}
	}
}
