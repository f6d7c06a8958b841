using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Notifier is base class objects having an owner.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract public class Notifier : INotifyChanges {
		/// <summary>The reference to the Notify Owner</summary>
		protected internal INotifyChanges m_owner;
		/// <summary>Default constructor</summary>
		internal Notifier(){}
		/// <summary>Initialize with Owner</summary>
		internal Notifier(INotifyChanges owner)
		{
			// Routed through the virtual SetOwner so derived classes can take part in owner
			// assignment during construction.
			this.SetOwner(owner);
		}
		
		/// <summary>Sets the owner property value</summary>
		protected internal virtual void SetOwner(INotifyChanges owner) 
		{ 
			this.m_owner = owner; 
		}
		
		/// <summary>Notify owner that the changes has been made to the object</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{	if (m_owner != null)
				m_owner.NotifyChanges();
		}
		
	}
	/// <summary>
	/// NotifiersCollection is a base class for its derived class which is supposed to be
	/// the collection of object(which derived from Notifier).
	/// Similar to Notifier class, NotifiersCollection has an owner.  Class derived from this class is really
	/// responsible for passing the main chart object to its collection of notifiers. 
	///  When a notifier changes, it calls NotifyChanges which is passed on to the owner until it reaches
	/// the main chart object.
	/// </summary>
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract public class NotifiersCollection : System.Collections.CollectionBase, INotifyChanges {
		
		/// <summary>reference to owner</summary>
		internal INotifyChanges anchor;
		internal NotifiersCollection(INotifyChanges owner)
		{
			this.anchor = owner;
		}
		
		internal INotifyChanges Owner 
		{
			get
			{
				return this.anchor;
			}
			set
			{
				this.anchor = value;
			}
		}
		/// <summary>Notify owner that the changes has been made to the object</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			if (this.anchor != null)
				this.anchor.NotifyChanges();
		}
		
		/// <summary>Called when insertion of new items into the collection</summary>
		protected override void OnInsert(int index,Object value)
		{
			// The item gets its owner before insertion, so its changes reach the collection owner
			// from the start; non-Notifier items fail the cast.
			if (value != null)
				((Notifier)value).SetOwner(anchor);
			base.
				OnInsert(index,value);
		}
		
		/// <summary>Called after Insertion has completed in the case of new items is added </summary>
		protected override void OnInsertComplete(int index,Object value)
		{
			base.OnInsertComplete(index,value);

			NotifyChanges();
		}
		
		/// <summary>Prior to setting a items</summary>
		protected override void OnSet(int index,Object oldValue, Object newValue)
		{
			// A replaced item is detached from the owner so its later changes raise no
			// notifications here.
			if (newValue != null)
				((Notifier)newValue).SetOwner(anchor);
			if (oldValue != null && oldValue != newValue)
				((Notifier)oldValue).SetOwner(null);
			base.OnSet(index, oldValue, newValue);
			// Every replacement notifies the owner, even when the same item is set again.
			NotifyChanges();
		}

		
	}
}
