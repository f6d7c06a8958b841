/*
 * Adds owner notifications to FastList. Insert, remove and clear each call a pre-change hook, make
 * the change, then call a Complete hook. The default hooks forward to the owner when it implements
 * ICollectionOwner, passing this list as the sender, and do nothing otherwise. Subclasses override
 * the hooks to add checks or side effects around a change.
 */
using System.ComponentModel;
using SmartAssembly.Attributes;
using System.Reflection;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.Util;

namespace C1.FenleVelClient
{
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class OwnedFastListBase : FastList
	{
		protected OwnedFastListBase()
			: base()
		{
		}

		public OwnedFastListBase(object owner)
		{
			this._owner = owner;
		}

		#region implementation
		
		private ICollectionOwner CollectionOwner
		{
			get
			{
				// The owner is stored as object, so an owner that does not implement
				// ICollectionOwner receives no notifications.
				return this._owner as ICollectionOwner;
			}
		}

		protected virtual void OnRemove( int index, object item )
		{
			if ( CollectionOwner != null )
				CollectionOwner.OnRemove( this, index, item );
		}

		protected virtual void OnRemoveComplete( int index, object item )
		{
			if ( CollectionOwner != null )
				CollectionOwner.OnRemoveComplete( this, index, item );
		}

		protected virtual void OnInsert( int index, object item )
		{
			if ( CollectionOwner != null )
				CollectionOwner.OnInsert( this, index, item );
		}

		protected virtual void OnInsertComplete( int index, object item )
		{
			if ( CollectionOwner != null )
				CollectionOwner.OnInsertComplete( this, index, item );
		}

		protected virtual void OnClear()
		{
			if ( CollectionOwner != null )
				CollectionOwner.OnClear( this );
		}

		protected virtual void OnClearComplete()
		{
			if ( CollectionOwner != null )
				CollectionOwner.OnClearComplete( this );
		}

		#endregion

		#region overrided methods and properties
		
		protected override void RemoveAt(int index)
		{
			// The item is read before removal so that both hooks can report it.
			object item = InnerList[index];
			// An exception thrown here stops the removal before the list changes.
			OnRemove( index, item );

			base.RemoveAt(index);

			OnRemoveComplete( index, item );
		}

		protected override void Insert(int index, object obj)
		{
			// An exception thrown here, such as OwnedFastList's check for an already-owned item,
			// leaves the list unchanged.
			OnInsert( index, obj );

			base.Insert( index, obj );

			OnInsertComplete( index, obj );
		}

		public override void Clear()
		{
			OnClear();

			base.Clear();

			OnClearComplete();
		}

		[Browsable(false)]
		public object Owner
		{
			get
			{
				return this._owner;
			}
			internal set
			{
				this._owner = value;
			}
		}
		#endregion

		[C1ParentReference]
		private object _owner;
	}
}
