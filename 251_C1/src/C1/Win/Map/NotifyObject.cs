namespace C1.Win.Map
{
	using Interop = C1.FlexMap;

	/// <summary>
	/// Defines an object that provides notification on property changes.
	/// </summary>
	public abstract class NotifyObject : Interop.INotify, Interop.INotifier
	{
		#region Fields

		private Interop.INotify _notify;

		#endregion

		#region Methods

		/// <summary>
		/// Both the interop interface and internal code go through SetNotifier; the notify target
		/// is replaced, not chained, and passing null detaches it.
		/// </summary>
		void Interop.INotifier.SetNotify(Interop.INotify notify)
		{
			SetNotifier(notify);
		}

		internal void SetNotifier(Interop.INotify notify)
		{
			_notify = notify;
		}

		void Interop.INotify.NotifyChanges()
		{
			NotifyChanges();
		}

		/// <summary>
		/// Performs actions for the corresponding property changes.
		/// </summary>
		protected virtual void NotifyChanges()
		{
			// With no notifier attached, a change is simply not propagated, for example a style
			// that was detached from its owner.
			if (_notify != null)
			{
				_notify.NotifyChanges();
			}
		}
		#endregion Methods
	}
}
