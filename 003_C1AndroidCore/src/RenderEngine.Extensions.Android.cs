/*
 * Applies pan and scale to the render engine's canvas. Both calls compose with the current canvas
 * matrix, so the order they are called in changes the result.
 */
using Android.Graphics;
using Android.Runtime;

namespace C1.Android.Core
{
	internal static class RenderEngineEx
	{
		internal static void SetPan(this RenderEngine renderEngine, double panX, double panY)
		{
			renderEngine.Canvas.Translate((float)panX, (float)panY);
		}

		internal static void SetScale(this RenderEngine renderEngine, double scaleX, double scaleY)
		{
			renderEngine.Canvas.Scale((float)scaleX, (float)scaleY);
		}
	}
}
