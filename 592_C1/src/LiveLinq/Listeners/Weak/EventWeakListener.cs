// Written from its callers (the property change listeners): subscribes a handler to an event of many sources
// without the sources keeping the listener alive. Each source holds only a small forwarder that reaches the listener
// through a weak reference; once the listener is collected, the forwarder unsubscribes itself at the next event.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace C1.LiveLinq.Listeners.Weak
{
	/// <summary>
	/// Listens to one event of the sources added to it.
	/// </summary>
	internal abstract class WeakListener<TSource>
	{
		public abstract void StartListening(TSource source);
		public abstract void StopListening(TSource source);
		public abstract void Clear();
	}

	internal abstract class EventWeakListener<TSource> : WeakListener<TSource>
	{
	}

	internal static class EventWeakListener
	{
		/// <summary>
		/// Makes a listener that calls the handler for the event of each source.
		/// </summary>
		public delegate EventWeakListener<TSource> Factory<TSource, TArgs>(EventHandler<TArgs> handler) where TArgs : EventArgs;

		/// <summary>
		/// Listeners of INotifyPropertyChanged.PropertyChanged.
		/// </summary>
		public static readonly Factory<INotifyPropertyChanged, PropertyChangedEventArgs> NotifyPropertyChanged =
			handler => Create<INotifyPropertyChanged, PropertyChangedEventHandler, PropertyChangedEventArgs>(
				(s, h) => s.PropertyChanged += h,
				(s, h) => s.PropertyChanged -= h,
				handler,
				h => (s, e) => h(s, e));

		/// <summary>
		/// Listeners of the given event (its handler type EventHandler or EventHandler&lt;TArgs&gt;).
		/// </summary>
		public static Factory<TSource, TArgs> Prepare<TSource, TArgs>(EventInfo eventInfo) where TArgs : EventArgs
		{
			return handler => Create<TSource, Delegate, TArgs>(
				(s, h) => eventInfo.AddEventHandler(s, h),
				(s, h) => eventInfo.RemoveEventHandler(s, h),
				handler,
				h => Delegate.CreateDelegate(eventInfo.EventHandlerType, new Forward<TArgs>(h), typeof(Forward<TArgs>).GetMethod("Invoke")));
		}

		/// <summary>
		/// A listener that subscribes to each source with subscribe and leaves it with unsubscribe, calling handler;
		/// convert turns a handler into the event's own handler type.
		/// </summary>
		public static EventWeakListener<TSource> Create<TSource, THandler, TArgs>(Action<TSource, THandler> subscribe,
			Action<TSource, THandler> unsubscribe, EventHandler<TArgs> handler, Func<EventHandler<TArgs>, THandler> convert)
			where TArgs : EventArgs
		{
			return new Listener<TSource, THandler, TArgs>(subscribe, unsubscribe, handler, convert);
		}

		// calls an EventHandler<TArgs> from a handler of another delegate type
		private class Forward<TArgs> where TArgs : EventArgs
		{
			private readonly EventHandler<TArgs> _handler;
			public Forward(EventHandler<TArgs> handler) { _handler = handler; }
			public void Invoke(object sender, TArgs e) { _handler(sender, e); }
		}

		private class Listener<TSource, THandler, TArgs> : EventWeakListener<TSource> where TArgs : EventArgs
		{
			private readonly Action<TSource, THandler> _subscribe;
			private readonly Action<TSource, THandler> _unsubscribe;
			private readonly EventHandler<TArgs> _handler;
			private readonly Func<EventHandler<TArgs>, THandler> _convert;
			// the forwarder subscribed to each source (a source added twice is held twice)
			private readonly List<KeyValuePair<TSource, THandler>> _sources = new List<KeyValuePair<TSource, THandler>>();

			public Listener(Action<TSource, THandler> subscribe, Action<TSource, THandler> unsubscribe,
				EventHandler<TArgs> handler, Func<EventHandler<TArgs>, THandler> convert)
			{
				_subscribe = subscribe;
				_unsubscribe = unsubscribe;
				_handler = handler;
				_convert = convert;
			}

			public override void StartListening(TSource source)
			{
				WeakReference self = new WeakReference(this);
				Action<TSource, THandler> unsubscribe = _unsubscribe;
				THandler forwarder = default(THandler);
				forwarder = _convert((sender, e) =>
				{
					Listener<TSource, THandler, TArgs> listener = (Listener<TSource, THandler, TArgs>)self.Target;
					if (listener != null)
						listener._handler(sender, e);
					else
						unsubscribe(source, forwarder);
				});
				_subscribe(source, forwarder);
				_sources.Add(new KeyValuePair<TSource, THandler>(source, forwarder));
			}

			public override void StopListening(TSource source)
			{
				for (int i = 0; i < _sources.Count; i++)
				{
					if (ReferenceEquals(_sources[i].Key, source))
					{
						_unsubscribe(source, _sources[i].Value);
						_sources.RemoveAt(i);
						return;
					}
				}
			}

			public override void Clear()
			{
				foreach (KeyValuePair<TSource, THandler> s in _sources)
					_unsubscribe(s.Key, s.Value);
				_sources.Clear();
			}
		}
	}
}
