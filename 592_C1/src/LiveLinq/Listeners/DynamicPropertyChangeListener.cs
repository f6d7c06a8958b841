using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.LiveLinq.Listeners
{
	/// <summary>
	/// Combines other property change listeners into one listener with the following capabilies: 
	/// * It listenes to DataView.DefaultView, when the underlying data source is a DataTable.
	/// * It uses the appropriat property change listener implementation, depending on the type of the target object.
	/// </summary>
	/// <typeparam name="T">The type of object that is being observed for PropertyChanged events.</typeparam>
	internal class DynamicPropertyChangeListener<T> : PropertyChangeListener<T>
	{
		/// <summary>
		/// Maps each list from IListSource.GetList() back to its source, so events and
		/// StopListening report the source.
		/// </summary>
		private Dictionary<object, IListSource> _listMap;

		private Dictionary<System.Type, PropertyChangeListener<object>> _listeners = new Dictionary<System.Type, PropertyChangeListener<object>>();

		private PropertyChangeListener<object> GetListener(System.Type itemType)
		{
			PropertyChangeListener<object> listener;
			if (!_listeners.TryGetValue(itemType, out listener))
			{
				// One listener is made per runtime type and shared by all items of that type.
				_listeners[itemType] = listener = PropertyChangeListener.CreateDefault(itemType, false);
				listener.PropertyChanged += (s, e) => OnPropertyChanged(GetSource(s), e);
			}
			return listener;
		}

		private object GetSource(object item)
		{
			object rslt = item;
			IListSource listSource;
			if (_listMap != null && _listMap.TryGetValue(rslt, out listSource))
			{
				rslt = listSource;
			}
			return rslt;
		}

		public override void StartListening(T item)
		{
			if (item == null)
			{
				return;
			}
			object host = item;
			IListSource listSource = host as IListSource;
			if (listSource != null)
			{
				// Listens to the list from GetList() instead of the source; for a DataTable this
				// is its default view.
				IList list = listSource.GetList();
				if (list != null)
				{
					if (_listMap == null)
					{
						_listMap = new Dictionary<object, IListSource>();
					}
					// If GetList() returns null, the source itself is listened to.
					_listMap[list] = listSource;
					host = list;
				}
			}
			GetListener(host.GetType()).StartListening(host);
		}

		public override void StopListening(T item)
		{
			if (item == null)
			{
				return;
			}
			// Finds the list that was listened to for this source and drops its mapping.
			object host = item;
			if (_listMap != null)
			{
				var entry = _listMap.FirstOrDefault(p => ReferenceEquals(p.Value, item));
				if (entry.Value != null)
				{
					host = entry.Key;
					_listMap.Remove(host);
				}
			}
			GetListener(host.GetType()).StopListening(host);
		}

		public override void Clear()
		{
			if (_listMap != null)
			{
				_listMap.Clear();
			}
			foreach (var listener in _listeners.Values)
			{
				listener.Clear();
			}
		}

		public override IEnumerable<string> GetListeningProperties()
		{
			// Returns no names, since the handled types are known only at runtime.
			return Enumerable.Empty<string>();
		}
	}
}
