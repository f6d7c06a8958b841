using System;
using System.Drawing;
using System.Xml.Serialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	/// <summary>
	/// A node in the outline tree. The root collection's owner is the document, and the owner of
	/// each nested collection is its parent node.
	/// </summary>
	[C1ClassSerialization(true)]
	internal class OutlineNode : ICollectionOwner, IOwnedCollectionItem, IDictionaryItemLinkOwner
	{
		#region Fields
		[C1ParentReference]
		private OutlineNodeCollection owner;
		
		[XmlElement("Children"), C1SerializeContent]
		private OutlineNodeCollection children;
		#endregion

		[C1Reference, XmlAttribute("Location")]
		private IDocumentLocation location;
		
		[XmlAttribute("Caption")]
		private string caption;

		[XmlElement("Icon"), C1SerializeContent]
		private DictionaryIconLink iconLink;

		/// <summary>
		/// The icon link is created here because every constructor chains to this one, so iconLink
		/// is never null.
		/// </summary>
		public OutlineNode()
		{
			iconLink = new DictionaryIconLink(this);
		}

		public OutlineNode(string caption, IDocumentLocation location) : this()
		{
			this.caption = caption;
			this.location = location;
		}

		public OutlineNode(string caption, IDocumentLocation location, Icon icon) : this(caption, location)
		{
			iconLink.Icon = icon;
		}

		public OutlineNodeCollection Owner
		{
			get { return owner; }
		}

		public OutlineNode Parent
		{
			get
			{
				if (owner != null)
					return owner.Owner as OutlineNode;
				return null;
			}
		}

		public IDocumentLocation Location
		{
			set { location = value; }
			get { return location; }
		}

		public string Caption
		{
			set { caption = value; }
			get { return caption; }
		}

		public Icon Icon
		{
			set { iconLink.Icon = value; }
			get { return iconLink.Icon; }
		}

		public string IconName
		{
			set { iconLink.ItemName = value; }
			get { return iconLink.ItemName; }
		}

		public OutlineNodeCollection Children
		{
			get 
			{
				// The child collection is created lazily. HasChildren reads the field directly, so
				// checking it never allocates a collection.
				if (children == null)
					children = new OutlineNodeCollection(this);
				return children; 
			}
		}

		public bool HasChildren
		{
			get { return children != null && children.Count > 0; }
		}

		public OutlineNode TopParent
		{
			get
			{
				// For a top-level node Parent is null, so TopParent is also null.
				OutlineNode parent = Parent;
				if (parent != null)
				{
					while(parent.Parent != null)
						parent = parent.Parent;
				}
				return parent;
			}
		}

		public C1PrintDocument Document
		{
			get 
			{ 
				// A nested node reaches the document through the root's collection owner. A
				// top-level node uses its own collection's owner instead. A detached node returns
				// null.
				OutlineNode topParent = TopParent;
				if (topParent != null)
				{
					return (topParent.Owner != null) ? topParent.Owner.Owner as C1PrintDocument : null;
				}
				else
				{
					if (owner == null)
						return null;
					return owner.Owner as C1PrintDocument;
				}
			}
		}

		object IOwnedCollectionItem.Owner
		{
			get { return owner; }
			// Throws InvalidCastException if the owner is not an OutlineNodeCollection.
			set { owner = (OutlineNodeCollection) value; }
		}

		void ICollectionOwner.NotifyAfterAdd(object item)
		{
		}

		void ICollectionOwner.NotifyBeforeRemove(object item)
		{
		}

		void ICollectionOwner.NotifyAfterInsert(object item, int index, object sender)
		{
		}

		void ICollectionOwner.NotifyBeforeInsert(object item, int index, object sender)
		{
		}

		void ICollectionOwner.NotifyBeforeSwap(object item, int index, object sender)
		{
		}

		void ICollectionOwner.NotifyAfterSwap(object item, int index, object sender)
		{
		}

		void ICollectionOwner.NotifyBeforeSet(object array, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.NotifyAfterSet(object array, int index, object oldValue, object newValue)
		{
		}

		Dictionary IDictionaryItemLinkOwner.Dictionary
		{
			get
			{
				// A node that is not attached to a document has no dictionary, so named icons
				// cannot be resolved for it.
				if (Document == null)
					return null;
				else
					return Document.Dictionary;
			}
		}
	}

	internal class OutlineNodeCollection : OwnedCollection
	{
		internal OutlineNodeCollection()
		{
		}

		internal OutlineNodeCollection(ICollectionOwner owner) : base(owner)
		{
		}

		protected override Type GetItemType()
		{
			return typeof(OutlineNode);
		}

		/// <summary>
		/// Adds a node to the collection.
		/// </summary>
		/// <remarks>
		/// Same as AddItem
		/// </remarks>
		/// <seealso cref="AddItem"/>
		public int Add(OutlineNode item)
		{
			return AddItem(item);
		}

		/// <summary>
		/// Adds a node to the collection.
		/// </summary>
		/// <param name="caption">The caption of the newly created node.</param>
		/// <param name="location">The location that the navigation should point to. </param>
		/// <returns>The index at which the item has been added.</returns>
		public int Add(string caption, IDocumentLocation location)
		{
			return Add(new OutlineNode(caption, location));
		}

		/// <summary>
		/// Adds a node to the collection.
		/// </summary>
		/// <param name="caption">The caption of the newly created node.</param>
		/// <param name="location">The location that the navigation point to.</param>
		/// <param name="icon">The icon to be associated with the node.</param>
		/// <returns>The index at which the item has been added.</returns>
		public int Add(string caption, IDocumentLocation location, Icon icon)
		{
			return Add(new OutlineNode(caption, location, icon));
		}

		public void Remove(OutlineNode node)
		{
			RemoveItem(node);
		}

		public OutlineNode this[int index] 
		{ 
			get { return (OutlineNode) GetItem(index); } 
			set { SetItem(index, value); }
		}
	}
}
