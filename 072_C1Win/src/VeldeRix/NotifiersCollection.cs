/*
 * A list base for Notifier items that keeps each item's owner equal to the collection's own owner
 * and raises a change notice after inserts and replacements. Items point to that owner rather than
 * to the collection, so their notices bypass the collection.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	abstract public class NotifiersCollection : CollectionBase, INotifyChanges
	{
		// Constructors
		internal NotifiersCollection(INotifyChanges owner)	{ this.owner = owner; }

		internal INotifyChanges owner;
		/// <summary>
		/// Assigning Owner does not update the owners of items already in the list.
		/// </summary>
		internal INotifyChanges Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void NotifyChanges()
		{
			if( this.owner != null )
				this.owner.NotifyChanges();
		}

		protected override void OnInsert(int index, object value)
		{
			// Non-null items must derive from Notifier; otherwise the cast throws before the item
			// is stored.
			if( value != null )
				((Notifier)value).SetOwner( this.owner );

			base.OnInsert (index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			this.NotifyChanges();
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if( newValue != null )
				((Notifier)newValue).SetOwner( this.owner );
			// The reference check stops a same-item reassignment from clearing the owner that was
			// just set.
			if( oldValue != null && oldValue != newValue )
				((Notifier)oldValue).SetOwner( null );

			base.OnSet (index, oldValue, newValue);
			this.NotifyChanges ();
		}
	}
}
