using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.LiveLinq.Listeners
{
	/// <summary>
	/// An implementation that offers double listening suppression and aggregation of multiple dependencies.
	/// This implementation is used together with a generic implementation, see NamedPropertyChangeEventsListener&lt;T&gt;.
	/// </summary>
	/// <typeparam name="T">The type of objects that are being observed.</typeparam>
	internal class CompositePropertyChangeListener<T> : PropertyChangeListener<T>
	{
		private readonly PropertyChangeListener<T>[] _listeners;
		private readonly HashSet<string>[] _listeningProperties;

		//Ensures that only one occurrence of a property name is listened for if it is present in multiple listeners.
		//This supresses multiple property change notifications.
		public CompositePropertyChangeListener(params PropertyChangeListener<T>[] listeners)
		{
			// The listeners are copied, so later changes to the caller's array have no effect.
			Argument.NotNull(listeners, "listeners");

			_listeners = new PropertyChangeListener<T>[listeners.Length];
			listeners.CopyTo(_listeners, 0);
			_listeningProperties = new HashSet<string>[listeners.Length];
			for (int i = 0; i < listeners.Length; i++)
			{
				// Each property is kept only by the first listener that lists it, so one change
				// raises a single notification.
				_listeningProperties[i] = new HashSet<string>(
					from p in listeners[i].GetListeningProperties()
					where !Enumerable.Range(0, i).Any(j => _listeningProperties[j].Contains(p))
					select p);
			}
			for (int i = 0; i < listeners.Length; i++)
			{
				// Copies the loop index so each handler keeps its own index.
				int i2 = i;
				_listeners[i2].PropertyChanged += (s, e) =>
				{
					// A null property name means that all properties changed, so it is always
					// forwarded.
					if (e.PropertyName == null || _listeningProperties[i2].Contains(e.PropertyName))
					{
						OnPropertyChanged(s, e);
					}
				};
			}
		}

		public override void StartListening(T item)
		{
			for (int i = 0; i < _listeners.Length; i++)
			{
				_listeners[i].StartListening(item);
			}
		}

		public override void StopListening(T item)
		{
			for (int i = 0; i < _listeners.Length; i++)
			{
				_listeners[i].StopListening(item);
			}
		}

		public override void Clear()
		{
			for (int i = 0; i < _listeners.Length; i++)
			{
				_listeners[i].Clear();
			}
		}

		public override IEnumerable<string> GetListeningProperties()
		{
			// No name repeats, because of the deduplication in the constructor.
			return _listeningProperties.SelectMany(hs => hs);
		}
	}
}
