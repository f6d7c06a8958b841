/*
 * Forwards the PropertyChanged events of INotifyPropertyChanged items, through a weak event
 * listener, to this listener's own event. The property names it reports are T's public properties
 * that can be both read and written, collected once for each T by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using C1.LiveLinq.Listeners.Weak;

namespace C1.LiveLinq.Listeners
{
	internal class NotifyPropertyChangeListener<T> : PropertyChangeListener<T>
		where T : class, INotifyPropertyChanged
	{
		private readonly EventWeakListener<INotifyPropertyChanged> _changed;
		private static readonly string[] _properties = (from p in typeof(T).GetProperties() where p.CanWrite && p.CanRead select p.Name).ToArray();

		public override IEnumerable<string> GetListeningProperties()
		{
			foreach (string name in _properties)
			{
				yield return name;
			}
		}

		public NotifyPropertyChangeListener()
		{
			// Each instance gets its own weak listener bound to OnPropertyChanged, so Start, Stop
			// and Clear affect only this instance's items.
			_changed = EventWeakListener.NotifyPropertyChanged.Invoke(new EventHandler<PropertyChangedEventArgs>(OnPropertyChanged));
		}

		public override void StartListening(T item)
		{
			_changed.StartListening(item);
		}

		public override void StopListening(T item)
		{
			_changed.StopListening(item);
		}

		public override void Clear()
		{
			_changed.Clear();
		}
	}
}
