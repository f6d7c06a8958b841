using C1.FlexMap;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents a base class for an object that raises <see cref="INotify.NotifyChanges"/>.
	/// </summary>
	public abstract class NotifyObject : INotifier, INotify
	{
		private INotify _notify;

		void INotifier.SetNotify(INotify notify)
		{
			SetNotify(notify);
		}

		internal void SetNotify(INotify notify)
		{
			_notify = notify;
		}

		void INotify.NotifyChanges()
		{
			NotifyChanges();
		}

		/// <summary>
		/// Notifies changes to the implementations.
		/// </summary>
		protected virtual void NotifyChanges()
		{
			// Notifications are dropped until a listener has been attached with SetNotify, and
			// only one listener is held at a time.
			if (_notify != null)
				_notify.NotifyChanges();
		}
	}
}
