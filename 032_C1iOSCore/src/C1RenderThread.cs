/*
 * Gives each subscriber to Rendering its own CADisplayLink on the main run loop, so the handler
 * runs once per display frame until it is removed.
 */
using CoreAnimation;
using Foundation;
using System;
using System.Collections.Generic;

namespace C1.iOS.Core
{
    internal class C1RenderThread
    {
        /// <summary>
        /// Maps each subscribed handler to its link so remove can find and stop it.
        /// </summary>
        private static Dictionary<EventHandler, CADisplayLink> _callbacks = new Dictionary<EventHandler, CADisplayLink>();

        public static event EventHandler Rendering
        {
            add
            {
                // The handler gets a null sender and fresh EventArgs on every frame.
                var link = CADisplayLink.Create(() => value(null, new EventArgs()));
                _callbacks[value] = link;
                link.AddToRunLoop(NSRunLoop.Main, NSRunLoopMode.Default);
            }
            remove
            {
                // Removing a handler that was never added does nothing; a found link is
                // invalidated, which stops its callbacks.
                if (_callbacks.TryGetValue(value, out var link))
                {
                    _callbacks.Remove(value);
                    link.Invalidate();
                }
            }
        }
    }
}
