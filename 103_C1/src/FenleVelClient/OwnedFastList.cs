/*
 * Keeps item ownership consistent in a FastList. An IOwnedCollectionItem may join only when it has
 * no owner, gets this list as its owner once inserted, and loses it after removal or before a
 * clear. GetItemType lets subclasses restrict the allowed item type, and null allows any type.
 * Throwing from OnInsert stops the insert before the inner list changes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class OwnedFastList : OwnedFastListBase
	{
		protected OwnedFastList()
			: base()
		{
		}

		public OwnedFastList(ICollectionOwner owner)
			: base(owner)
		{
		}

		protected override void OnClear()
		{
			// Owners are released before base.OnClear notifies the collection owner and before the
			// list is emptied.
			foreach(object obj in InnerList)
			{
				IOwnedCollectionItem item = obj as IOwnedCollectionItem;
				if(item != null)
					item.Owner = null;
			}

			base.OnClear();
		}

		protected override void OnInsert(int index, object value)
		{
			IOwnedCollectionItem item = value as IOwnedCollectionItem;
			if(item != null && item.Owner != null)
				throw new Exception("The added item already has the owner.");

			// A subclass returning a type makes items of any other type fail here.
			Type type = GetItemType();
			if(type != null && !type.IsInstanceOfType(value))
				throw new Exception(string.Format("Item of type [{0}] can't be added to the collection, item must be derived from [{1}].", value.GetType().FullName, type.FullName));

			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			IOwnedCollectionItem item = value as IOwnedCollectionItem;
			// Ownership is assigned only in the Complete step, after the item is in the list.
			if(item != null)
				item.Owner = this;

			base.OnInsertComplete(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			IOwnedCollectionItem item = value as IOwnedCollectionItem;
			if(item != null)
				item.Owner = null;

			base.OnRemoveComplete(index, value);
		}

		protected internal virtual Type GetItemType()
		{
			return null;
		}

		[Browsable(false)]
		public new ICollectionOwner Owner
		{
			get
			{
				// The cast throws InvalidCastException when the stored owner is not an
				// ICollectionOwner.
				return (ICollectionOwner)base.Owner;
			}

			internal set
			{
				base.Owner = value;
			}
		}
	}

}
