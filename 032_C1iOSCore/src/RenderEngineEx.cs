/*
 * Pan and scale extensions that change the current UIKit graphics context's transform, not the
 * RenderEngine passed in. They need a current context, as inside Draw, and stack on earlier
 * transforms, so translating then scaling differs from scaling then translating.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.iOS.Core {
	internal static class RenderEngineEx
	{
		internal static void SetPan(this RenderEngine renderEngine, double panX, double panY)
		{
			UIGraphics.GetCurrentContext().TranslateCTM((nfloat) panX, (nfloat) panY);
		}

		internal static void SetScale(this RenderEngine renderEngine, double scaleX, double scaleY)
		{
			UIGraphics.GetCurrentContext().ScaleCTM((nfloat) scaleX, (nfloat) scaleY);
		}
	}
}
