// Written from its callers (the listeners beside it, LiveLinq's data-binding list and 557's views): the base of the
// listeners that watch items for property changes, and the choice of the default listener for an item type.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace C1.LiveLinq.Listeners
{
	/// <summary>
	/// Listens to items added to it and reports each change of their properties.
	/// </summary>
	internal interface IListener<T>
	{
		void StartListening(T item);
		void StopListening(T item);
		void Clear();
	}

	/// <summary>
	/// A listener that raises PropertyChanged with the changed item as the sender.
	/// </summary>
	internal abstract class PropertyChangeListener<T> : IListener<T>
	{
		public virtual event PropertyChangedEventHandler PropertyChanged;

		public abstract void StartListening(T item);
		public abstract void StopListening(T item);
		public abstract void Clear();

		/// <summary>
		/// The names of the properties whose changes are reported.
		/// </summary>
		public abstract IEnumerable<string> GetListeningProperties();

		protected void OnPropertyChanged(object item, PropertyChangedEventArgs e)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(item, e);
		}

		/// <summary>
		/// The listener that suits T's items; for items whose type may vary (object, an interface), the listener of
		/// each item's own type.
		/// </summary>
		public static PropertyChangeListener<T> CreateDefault()
		{
			if (typeof(T) == typeof(object) || typeof(T).IsInterface)
				return new DynamicPropertyChangeListener<T>();
			return PropertyChangeListener.CreateFor<T>(typeof(T));
		}
	}

	internal static class PropertyChangeListener
	{
		/// <summary>
		/// The listener for items of the given type, as a listener of objects: data rows and row views through their
		/// table, INotifyPropertyChanged items through that event, other items through their [Property]Changed
		/// events. With dynamic, a type that may vary (object, an interface) gets the listener of each item's own
		/// type; without, the type is taken as the items' exact type.
		/// </summary>
		public static PropertyChangeListener<object> CreateDefault(Type itemType, bool dynamic)
		{
			if (dynamic && (itemType == typeof(object) || itemType.IsInterface))
				return new DynamicPropertyChangeListener<object>();
			return CreateFor<object>(itemType);
		}

		internal static PropertyChangeListener<T> CreateFor<T>(Type itemType)
		{
			Type listenerType;
			if (typeof(DataRow).IsAssignableFrom(itemType))
				listenerType = typeof(DataRowListener<>);
			else if (typeof(DataRowView).IsAssignableFrom(itemType))
				listenerType = typeof(DataRowViewListener<>);
			else if (typeof(INotifyPropertyChanged).IsAssignableFrom(itemType) && itemType.IsClass)
				listenerType = typeof(NotifyPropertyChangeListener<>);
			else
				listenerType = typeof(NamedPropertyChangeEventsListener<>);
			object listener = Activator.CreateInstance(listenerType.MakeGenericType(itemType));
			if (listener is PropertyChangeListener<T>)
				return (PropertyChangeListener<T>)listener;
			Type cast = typeof(CastPropertyChangeListener<,>).MakeGenericType(itemType, typeof(T));
			return (PropertyChangeListener<T>)Activator.CreateInstance(cast, listener);
		}
	}
}
