/*
 * Raises the Rendering event once per display frame through Choreographer: adding a handler posts
 * a callback that calls it and re-posts itself while registered, and removing it cancels the
 * pending callback.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Android.Views;

namespace C1.Android.Core
{
	internal class C1RenderThread
	{
		static Dictionary<EventHandler, FrameCallback> _callbacks = new Dictionary<EventHandler, FrameCallback>();

		public static event EventHandler Rendering
		{
			add
			{
				FrameCallback callback = null;
				callback = new FrameCallback(frameTimeNanos =>
				{
					try
					{
						value(null, new EventArgs());
					}
					finally
					{
						// Checked in finally, so a handler that throws still gets the next frame.
						if (_callbacks.ContainsKey(value))
						{
							Choreographer.Instance.PostFrameCallback(callback);
						}
					}
				});
				_callbacks[value] = callback;
				Choreographer.Instance.PostFrameCallback(callback);
			}
			remove
			{
				if (_callbacks.TryGetValue(value, out FrameCallback callback))
				{
					_callbacks.Remove(value);
					Choreographer.Instance.RemoveFrameCallback(callback);
				}
			}
		}
	}
}
