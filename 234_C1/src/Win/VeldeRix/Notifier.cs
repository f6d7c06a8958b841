/*
 * Passes change notifications up an ownership chain. Each Notifier may hold an owner, and
 * NotifyChanges forwards the call to it. When no owner is set, the call does nothing.
 */
using System.ComponentModel;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class Notifier : INotifyChanges
	{
		internal protected INotifyChanges m_owner;
		internal Notifier() { }
		internal Notifier(INotifyChanges owner)
		{
			this.SetOwner(owner);
		}
		internal protected virtual void SetOwner(INotifyChanges owner)
		{
			this.m_owner = owner;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			if (this.m_owner != null)
			{
				this.m_owner.NotifyChanges();
			}
		}
	}
}
