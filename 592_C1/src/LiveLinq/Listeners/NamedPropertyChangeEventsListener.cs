using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using C1.LiveLinq.Listeners.Weak;

namespace C1.LiveLinq.Listeners
{
	/// <summary>
	/// An implementation that creates PropertyChanged events from the available property setters
	/// that trigger events that match the pattern &lt;PropertyName&gt;Changed.
	/// </summary>
	/// <typeparam name="T">The type of objects that are being observed.</typeparam>
	internal class NamedPropertyChangeEventsListener<T> : PropertyChangeListener<T>
	{
		private const string ChangedEventSuffix = "Changed";

		private class PropertyChangedEvent
		{
			public EventWeakListener.Factory<T, EventArgs> CreateListener;
			public PropertyChangedEventArgs ChangedArg;
		}

		/// <summary>
		/// Stays null when T declares no events; every member checks this.
		/// </summary>
		private static readonly Dictionary<PropertyInfo, PropertyChangedEvent> _events;

		private readonly EventWeakListener<T>[] _changedListeners;

		static NamedPropertyChangeEventsListener()
		{
			// Public events only; an event counts when it is named <Property>Changed, a public
			// property of that name exists, and its handler is EventHandler or
			// EventHandler<EventArgs>.
			var eis = typeof(T).GetEvents();

			if (eis.Length == 0)
			{
				return;
			}

			// T may have two public properties with the same name, such as overloaded indexers
			// or hidden properties; the first one found is kept.
			var ps = typeof(T).GetProperties().GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());

			// maps PropertyName to a list of PropertyChangedEvents names that the property can possibly rise.
			_events = new Dictionary<PropertyInfo, PropertyChangedEvent>();

			foreach (EventInfo ei in eis)
			{
				if (ei.EventHandlerType != typeof(EventHandler) && ei.EventHandlerType != typeof(EventHandler<EventArgs>))
				{
					continue;  // incompatible event handler type
				}

				if (ei.Name.EndsWith(ChangedEventSuffix))
				{
					var propName = ei.Name.Substring(0, ei.Name.Length - ChangedEventSuffix.Length);

					PropertyInfo mi;
					if (ps.TryGetValue(propName, out mi))
					{
						_events[mi] = new PropertyChangedEvent
						{
							CreateListener = EventWeakListener.Prepare<T, EventArgs>(ei),
							ChangedArg = new PropertyChangedEventArgs(mi.Name)
						};
					}
				}
			}
		}

		public NamedPropertyChangeEventsListener()
		{
			// Can happen if T does not have named events.
			if (_events == null)
			{
				return;
			}
			_changedListeners = new EventWeakListener<T>[_events.Count];
			int i = 0;
			foreach (var @event in _events)
			{
				// Copies the entry into a local, so each handler raises its own property name.
				var c = @event.Value;
				// The event sender is passed on as the changed item.
				EventHandler<EventArgs> handler = (s, ea) => OnPropertyChanged(s, c.ChangedArg);
				_changedListeners[i] = @event.Value.CreateListener(handler);
				i++;
			}
		}

		public override void StartListening(T item)
		{
			if (_changedListeners == null)
			{
				return;
			}

			for (int i = 0; i < _changedListeners.Length; i++)
			{
				_changedListeners[i].StartListening(item);
			}
		}

		public override void StopListening(T item)
		{
			if (_changedListeners == null)
			{
				return;
			}

			for (int i = 0; i < _changedListeners.Length; i++)
			{
				_changedListeners[i].StopListening(item);
			}
		}

		public override void Clear()
		{
			if (_changedListeners == null)
			{
				return;
			}

			for (int i = 0; i < _changedListeners.Length; i++)
			{
				_changedListeners[i].Clear();
			}
		}

		public override IEnumerable<string> GetListeningProperties()
		{
			if (_events != null)
			{
				foreach (var pi in _events.Keys)
				{
					yield return pi.Name;
				}
			}
		}

		/// <inheritdoc />
		public override event PropertyChangedEventHandler PropertyChanged
		{
			// With no matching events, handlers are not stored, since no event could ever fire.
			add
			{
				if (_changedListeners == null)
				{
					return;
				}
				base.PropertyChanged += value;
			}
			remove
			{
				if (_changedListeners == null)
				{
					return;
				}
				base.PropertyChanged -= value;
			}
		}
	}
}
