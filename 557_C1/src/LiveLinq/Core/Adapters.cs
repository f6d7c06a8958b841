// Written from its callers (557's paged view; 592's aggregation views name its namespace): an observable source over
// a collection that tells of its changes (INotifyCollectionChanged), following its items' properties too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.Collections.Adapters
{
	internal class NotifyCollectionChangedToObservableAdapter<T> : IObservableSource<T>
	{
		readonly IEnumerable _source;
		readonly PropertyChangeListener<T> _listener;
		// the items as last seen, so a reset or a replace can report what left
		readonly List<T> _items;

		public NotifyCollectionChangedToObservableAdapter(INotifyCollectionChanged source, PropertyChangeListener<T> listener)
		{
			_source = (IEnumerable)source;
			_listener = listener;
			_items = _source.Cast<T>().ToList();
			if (_listener != null)
			{
				foreach (var item in _items)
					_listener.StartListening(item);
				_listener.PropertyChanged += OnItemPropertyChanged;
			}
			source.CollectionChanged += OnCollectionChanged;
		}

		public event EventHandler<SourceChangeEventArgs<T>> Changed;

		void Raise(T item, SourceChangeType type, int ordinal, string propertyName = null)
		{
			var changed = Changed;
			if (changed != null)
				changed(this, new SourceChangeEventArgs<T>(item, type, ordinal, propertyName));
		}

		void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var item = (T)sender;
			Raise(item, SourceChangeType.Change, _items.IndexOf(item), e.PropertyName);
		}

		void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
					if (e.OldItems != null)
						foreach (T item in e.OldItems)
						{
							int ordinal = _items.IndexOf(item);
							_items.RemoveAt(ordinal);
							if (_listener != null)
								_listener.StopListening(item);
							Raise(item, SourceChangeType.Remove, ordinal);
						}
					if (e.NewItems != null)
					{
						int index = e.NewStartingIndex < 0 ? _items.Count : e.NewStartingIndex;
						foreach (T item in e.NewItems)
						{
							_items.Insert(index, item);
							if (_listener != null)
								_listener.StartListening(item);
							Raise(item, SourceChangeType.Add, index++);
						}
					}
					break;
				case NotifyCollectionChangedAction.Move:
					foreach (T item in e.OldItems)
					{
						_items.Remove(item);
						_items.Insert(e.NewStartingIndex, item);
					}
					Raise(default(T), SourceChangeType.Reset, -1);
					break;
				default:
					if (_listener != null)
						_listener.Clear();
					_items.Clear();
					_items.AddRange(_source.Cast<T>());
					if (_listener != null)
						foreach (var item in _items)
							_listener.StartListening(item);
					Raise(default(T), SourceChangeType.Reset, -1);
					break;
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
