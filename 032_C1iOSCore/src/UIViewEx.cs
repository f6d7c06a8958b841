/*
 * UIKit helpers: set the content scale of a view's descendants, run a UIView animation as an
 * awaitable task, and enumerate a layer tree.
 */
using CoreAnimation;
using CoreGraphics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UIKit;

namespace C1.iOS.Core
{
    public static class UIViewEx
    {
        /// <summary>
        /// ViewEx.GetChildren is called with both flags true, and each view it returns gets the new
        /// scale.
        /// </summary>
        internal static void SetContentScaleFactor(this UIView view, nfloat scale)
        {
            foreach (var child in ViewEx.GetChildren(view, true, true))
            {
                child.ContentScaleFactor = scale;
            }
        }

        /// <summary>
        /// Converts the TimeSpans to seconds and completes when the animation finishes.
        /// </summary>
        internal static async Task AnimateAsync(TimeSpan duration, TimeSpan delay, UIViewAnimationOptions options, Action animation)
        {
            await UIView.AnimateNotifyAsync(duration.TotalSeconds, delay.TotalSeconds, options, animation);
        }

        /// <summary>
        /// Yields depth first: each sublayer comes before its own sublayers. A null layer yields
        /// nothing.
        /// </summary>
        internal static IEnumerable<CALayer> GetLayers(this CALayer elem, bool includeSelf = true, bool recursive = true)
        {
            if (elem == null)
                yield break;

            if (includeSelf)
                yield return elem;

            if (elem.Sublayers != null)
                foreach (CALayer subLayer in elem.Sublayers)
                {
                    yield return subLayer;
                    if (recursive)
                        foreach (CALayer x in subLayer.GetLayers(false))
                            yield return x;
                }
        }
    }
}
