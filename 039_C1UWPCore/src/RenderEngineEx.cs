/*
 * Extension methods that pan and scale a RenderEngine by passing values to its canvas through
 * ViewEx.SetRenderTranslate and ViewEx.SetRenderScale.
 */
using C1.UWP.Core;

using Windows.UI.Xaml;

namespace C1.UWP.Core
{
	internal static class RenderEngineEx
	{
		internal static void SetPan(this RenderEngine renderEngine, double panX, double panY)
		{
			ViewEx.SetRenderTranslate(renderEngine.GetCanvas(), panX, panY);
		}

		internal static void SetScale(this RenderEngine renderEngine, double scaleX, double scaleY)
		{
			ViewEx.SetRenderScale((FrameworkElement)renderEngine.GetCanvas(), scaleX, scaleY);
		}
	}
}
