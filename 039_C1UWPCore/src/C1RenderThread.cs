/*
 * Adapts the per-frame CompositionTarget.Rendering event to a plain EventHandler, keeping a map
 * from each subscriber to its wrapper so that removing the same delegate detaches the matching
 * wrapper.
 */
using System;
using System.Collections.Generic;
using Windows.Graphics.Display;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Core
{
    internal class C1RenderThread
    {
        static Dictionary<EventHandler, EventHandler<object>> _callbacks = new Dictionary<EventHandler, EventHandler<object>>();
        public static event EventHandler Rendering
        {
            add
            {
                EventHandler<object> cb = (s, e) => value(s, new EventArgs());
                // A second add of the same handler replaces the stored wrapper, so a later remove
                // detaches only the newest one.
                _callbacks[value] = cb;
                CompositionTarget.Rendering += cb;
            }
            remove
            {
                EventHandler<object> cb;
                if (_callbacks.TryGetValue(value, out cb))
                {
                    _callbacks.Remove(value);
                    CompositionTarget.Rendering -= cb;
                }
            }
        }
    }
}
