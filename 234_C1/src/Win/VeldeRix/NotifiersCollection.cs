using System.Collections;
using System.ComponentModel;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Defines a collection of objects that provide notifications of child object change.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class NotifiersCollection : CollectionBase, INotifyChanges
	{
		/// <summary>
		/// Null when built through the public parameterless constructor; then NotifyChanges does
		/// nothing until Owner is assigned.
		/// </summary>
		internal INotifyChanges notifyTarget;
 		#region object lifecycle
		/// <summary>
		/// NotifiersCollection Constructor.
		/// </summary>
		internal NotifiersCollection(INotifyChanges owner)
		{
			this.notifyTarget = owner;
		}
		internal INotifyChanges Owner
		{
			get { return notifyTarget; }
			set { notifyTarget = value; }
		}
 		#endregion

 		#region INotifyChanges Members
		/// <summary>
		/// Notifies that changes occurred in child object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			if (notifyTarget != null)
				notifyTarget.NotifyChanges();
		}
 		#endregion

 		#region overrides
		/// <summary>
		/// See base class documentation.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			// The owner is set before the base handler runs, so a label knows where to send change
			// notices as soon as it sits in the list; a null entry is allowed and skipped.
			if (value != null)
				((Notifier)value).SetOwner(notifyTarget);
			base.OnInsert (index,value);
		}
		/// <summary>
		/// See base class documentation.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			NotifyChanges();
		}
		/// <summary>
		/// See base class documentation.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// The new item takes the collection's target and the old one is detached, so a label
			// replaced out of the list no longer refreshes the chart.
			if (newValue != null)
				((Notifier)newValue).SetOwner(notifyTarget);
			if (oldValue != null && oldValue != newValue)
				((Notifier)oldValue).SetOwner(null);
			base.OnSet (index,oldValue, newValue);
			// Unlike insertion, notification here fires before the base set completes.
			NotifyChanges();
 		}
 		#endregion
	}
}
