/*
 * Holds OutlineNode items on top of OwnedCollection: each Add overload builds a node from a label
 * plus an optional location, link target or icon, and they all funnel through Add(OutlineNode)
 * into the base AddItem, whose returned index they pass back.
 */
using System;

namespace C1.FenleVelClient
{
	internal class OutlineNodeCollection : OwnedCollection
	{
		internal OutlineNodeCollection() : base()
		{
		}

		internal OutlineNodeCollection(ICollectionOwner owner) : base(owner)
		{
		}

        /// <summary>
        /// Reports OutlineNode as the item type to the base collection.
        /// </summary>
        protected internal override Type GetItemType()
		{
			return typeof(OutlineNode);
		}

		public int Add(OutlineNode value)
		{
			return base.AddItem(value);
		}

		public int Add(string label)
		{
			return this.Add(new OutlineNode(label));
		}

		public int Add(string label, IDocumentLocation location)
		{
			return this.Add(new OutlineNode(label, location));
		}

		public int Add(string label, C1LinkTarget target)
		{
			return this.Add(new OutlineNode(label, target));
		}

		public int Add(string label, IDocumentLocation location, System.Drawing.Icon icon)
		{
			return this.Add(new OutlineNode(label, location, icon));
		}

		public void Remove(OutlineNode value)
		{
			base.RemoveItem(value);
		}

		public OutlineNode this[int index]
		{
			get
			{
				return (OutlineNode)base.GetItem(index);
			}
			set
			{
				base.SetItem(index, value);
			}
		}
	}
}
