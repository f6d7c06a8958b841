/*
 * Models one entry of a document outline as a tree node with a caption, a link target, an icon
 * link and a generated flag. Child nodes live in an OutlineNodeCollection that is created on first
 * use and owned by the node. A node's parent is found through the collection that holds it: the
 * collection's owner is the parent node, or the document for a top-level node. Document and the
 * icon dictionary are resolved by climbing to the top node and reading its collection's owner.
 * Native serialization writes each field under a numeric property id, and NS_DeserializeProp reads
 * them back by the same ids.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVel.Algorithms;
using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;
using System.ComponentModel;
using System.Drawing;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	[C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
	[DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class OutlineNode : ICollectionOwner, IOwnedCollectionItem, IDictionaryItemLinkOwner, ICloneable, IC1NativeSerializable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		private const int c_pidChildren = 1;
		private const int c_pidLinkTarget = 2;
		private const int c_pidCaption = 3;
		private const int c_pidIconLink = 4;
		private const int c_pidGenerated = 5;

		/// <summary>
		/// The collection that contains this node, not the parent node; Parent, TopParent and
		/// Document are all derived from it.
		/// </summary>
		[C1ParentReference]
		private OutlineNodeCollection _owner;

		/// <summary>
		/// Stays null until Children is read, so leaf nodes carry no collection; HasChildren tests
		/// it without creating one.
		/// </summary>
		[XmlElement("Children")]
		[C1CollectionSerialization(false, true)]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private OutlineNodeCollection _children;

		[XmlElement("LinkTarget")]
		private C1LinkTarget _linkTarget;

		[XmlAttribute("Caption")]
		private string _caption;

		[XmlElement("Icon")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private DictionaryIconLink _iconLink;

		[XmlAttribute("Generated")]
		[DefaultValue(false)]
		private bool _generated;


		/// <summary>
		/// The icon link is given this node as its owner, so it can reach the document's dictionary
		/// through IDictionaryItemLinkOwner.Dictionary.
		/// </summary>
		public OutlineNode()
		{
			_iconLink = new DictionaryIconLink(this);
		}

		public OutlineNode(string caption)
			: this()
		{
			_caption = caption;
			_linkTarget = null;
		}

		public OutlineNode(string caption, IDocumentLocation location)
			: this()
		{
			_caption = caption;
			// A plain document location is wrapped in a C1LinkTargetDocumentLocation, the same
			// form that Location and SerializeLocation unwrap.
			_linkTarget = new C1LinkTargetDocumentLocation(location);
		}

		public OutlineNode(string caption, C1LinkTarget linkTarget)
			: this()
		{
			_caption = caption;
			_linkTarget = linkTarget;
		}

		public OutlineNode(string caption, IDocumentLocation location, Icon icon)
			: this(caption, location)
		{
			// Runs after the (caption, location) constructor, so the icon link created in the
			// parameterless constructor already exists.
			_iconLink.Icon = icon;
		}


		#region Serialization
		
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// The write order here follows the id offsets; NS_DeserializeProp dispatches on the
			// id, not on the position.
			writer.WriteListPropIfNotEmpty(c_pidFirst + 0, _children, OwnedCollectionBaseSerializer.Instance, false);
			writer.WriteObjectPropIfNotNull(c_pidFirst + 1, _linkTarget, false, true);
			writer.WriteStringPropIfNotEmpty(c_pidFirst + 2, _caption);
			writer.WriteObjectPropIfNotNull(c_pidFirst + 3, _iconLink, false, false);
			writer.WriteBoolProp(c_pidFirst + 4, _generated, false);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// The owner is not stored in the stream; it is taken from the serializer's current
			// parent object before any property is read.
			_owner = (OutlineNodeCollection)reader.Serializer.ParentObject;

			// ReadProp advances to the next property until it returns false, and each property is
			// handled by its id.
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			// An id with no matching case is ignored by this switch.
			switch (reader.PropId)
			{
				case c_pidFirst + 0:
					// The existing collection, possibly null, is passed in to be filled.
					// OwnedCollectionBaseSerializer below sets its Owner from the serializer's
					// ParentObject and clears it before adding items.
					_children = (OutlineNodeCollection)reader.ReadObject(_children, OwnedCollectionBaseSerializer.Instance, typeof(OutlineNodeCollection));
					break;

				case c_pidFirst + 1:
					_linkTarget = (C1LinkTarget)reader.ReadObject(_linkTarget);
					break;

				case c_pidFirst + 2:
					_caption = reader.ReadString();
					break;

				case c_pidFirst + 3:
					// Reads into the icon link made by the constructor and discards the return
					// value, so the link keeps this node as its owner.
					reader.ReadObject(_iconLink);
					break;

				case c_pidFirst + 4:
					_generated = reader.ReadBool();
					break;
			}
		}

		#endregion

		#region XmlSerialization
		/// <summary>
		/// XML-only view of the link target. The getter returns null unless the target is a
		/// document-location target, and the setter always wraps the value in a new one.
		/// </summary>
		[XmlAttribute("Location")]
		[C1Reference]
		private IDocumentLocation SerializeLocation
		{
			get
			{
				C1LinkTargetDocumentLocation linkTDocumentLocation = _linkTarget as C1LinkTargetDocumentLocation;
				if (linkTDocumentLocation != null)
					return linkTDocumentLocation.DocumentLocation;

				return null;
			}
			set 
			{
				_linkTarget = new C1LinkTargetDocumentLocation(value);
			}
		}

		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeLocation()
		{
			// Always false, so under the component-model ShouldSerialize naming convention
			// Location is never reported as needing to be saved.
			return false;
	 	}
		#endregion

		
		internal bool Generated
		{
			get { return _generated; }
			set { _generated = value; }
		}

		/// <summary>
		/// Produces a detached single node: the link target reference is shared, the icon link's
		/// contents are copied, and neither children nor owner are carried over.
		/// </summary>
		public OutlineNode Clone()
		{
			OutlineNode node = new OutlineNode();
			node._linkTarget = _linkTarget;
			node._caption = _caption;
			node._iconLink.AssignFrom(_iconLink);
			node._generated = _generated;

			return node;
		}

		public C1LinkTarget LinkTarget
		{
			get { return _linkTarget; }
			set { _linkTarget = value; }
		}

		public OutlineNodeCollection Owner { get { return _owner; } }

		public OutlineNode Parent
		{
			// For a top-level node the collection's owner is not an OutlineNode, so the cast
			// yields null.
			get { return (_owner != null) ? _owner.Owner as OutlineNode : null; }
		}

		public int Level
		{
			get
			{
				// Counts the parent steps up to the root: a top-level node is 0, its child 1 and a
				// grandchild 2.
				int level = 0;
				OutlineNode node = this;

				while (node.Parent != null)
				{
					node = node.Parent;
					++level;
				}

				return level;
			}
		}

		[Obsolete("Use LinkTarget instead.")]
		public IDocumentLocation Location
		{
			get
			{
				// Same unwrapping as SerializeLocation: a target that is not a document location
				// reads as null.
				C1LinkTargetDocumentLocation linkTDocumentLocation = _linkTarget as C1LinkTargetDocumentLocation;
				if (linkTDocumentLocation != null)
					return linkTDocumentLocation.DocumentLocation;

				return null;
			}
			set
			{
				_linkTarget = new C1LinkTargetDocumentLocation(value);
			}
		}

		public string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		}

		public Icon Icon
		{
			get { return _iconLink.Icon; }
			set { _iconLink.Icon = value; }
		}

		public string IconName
		{
			get { return _iconLink.ItemName; }
			set { _iconLink.ItemName = value; }
		}


		#region --- Tree ---
		public OutlineNodeCollection Children
		{
			get
			{
				// Reading Children on a leaf allocates an empty collection owned by this node, and
				// after that HasChildren is still false until an item is added.
				if (_children == null)
					_children = new OutlineNodeCollection(this);

				return _children;
			}
		}

		public bool HasChildren
		{
			get { return (_children != null) ? (_children.Count > 0) : false; }
		}

		public OutlineNode TopParent
		{
			get
			{
				// Returns the top-level ancestor, or null when this node is itself top-level; it
				// never returns this.
				OutlineNode parent = Parent;

				if (parent != null)
					while (parent.Parent != null)
						parent = parent.Parent;

				return parent;
			}
		}

		public C1PrintDocument Document
		{
			get
			{
				OutlineNode topParent = TopParent;

				// With no parent this node is top-level, so its own collection's owner is checked.
				// Otherwise the top ancestor's collection owner is used. The result is null if the
				// node is detached or that owner is not a C1PrintDocument.
				if (topParent == null)
				{
					if (_owner == null)
						return null;
					else
						return _owner.Owner as C1PrintDocument;
				}
				else
					return (topParent.Owner != null) ? topParent.Owner.Owner as C1PrintDocument : null;
			}
		}
		#endregion


		#region --- InterfaceImpl ---
		#region ICollectionOwner
		/// <summary>
		/// Changes to the child collection need no reaction from the node, so all of these
		/// notifications are empty.
		/// </summary>
		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}
		#endregion

		#region IOwnedCollectionItem
		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			// The setter casts, so assigning an owner that is not an OutlineNodeCollection throws
			// InvalidCastException, while null is accepted.
			set { _owner = (OutlineNodeCollection)value; }
		}
		#endregion

		#region ILinkOwner
		Dictionary IDictionaryItemLinkOwner.Dictionary
		{
			get
			{
				// Returns null for a detached node. Document is evaluated twice, and each
				// evaluation walks up to the top node.
				if (Document == null)
					return null;

				return Document.Dictionary;
			}
		}
		#endregion

		#region ICloneable
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion

		#region IC1NativeSerializable
		/// <summary>
		/// Both native interface methods forward to the virtual NS_ methods, so subclasses extend
		/// serialization by overriding those.
		/// </summary>
		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
		#endregion

		#endregion ---
	}

	#region OutlineNodeCollection
	[DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class OutlineNodeCollection : OwnedCollection
	{
		internal OutlineNodeCollection() : base() { }

		/// <summary>
		/// The owner is the parent node when the collection is created through
		/// OutlineNode.Children.
		/// </summary>
		internal OutlineNodeCollection(ICollectionOwner owner) : base(owner) { }


		#region OwnedCollection
		/// <summary>
		/// Reports OutlineNode as the item type of the owned collection.
		/// </summary>
		protected internal override Type GetItemType()
		{
			return typeof(OutlineNode);
		}
		#endregion


		public int Add(OutlineNode node)
		{
			// Returns the index of the added node as given by AddInt. The convenience overloads
			// below build a node with the matching constructor and add it here.
			return base.AddInt(node);
		}

		public int Add(string caption)
		{
			return Add(new OutlineNode(caption));
		}

		public int Add(string caption, IDocumentLocation location)
		{
			return Add(new OutlineNode(caption, location));
		}

		public int Add(string caption, C1LinkTarget linkTarget)
		{
			return Add(new OutlineNode(caption, linkTarget));
		}

		public int Add(string caption, IDocumentLocation location, Icon icon)
		{
			return Add(new OutlineNode(caption, location, icon));
		}

		public void Remove(OutlineNode node)
		{
			base.RemoveInt(node);
		}

		/// <summary>
		/// Hides the untyped base indexer: the getter casts the stored item to OutlineNode and the
		/// setter stores through SetByIndex.
		/// </summary>
		public new OutlineNode this[int index] { get { return (OutlineNode)base.GetByIndex(index); } set { base.SetByIndex(index, value); } }
	}
	#endregion

}
