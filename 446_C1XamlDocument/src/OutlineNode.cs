namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents a single node for document outline.
	/// </summary>
	public class OutlineNode : OwnedObject, IDictionaryItemLinkOwner
	{
		private OutlineNodeCollection _children;
		private C1LinkTargetBase _linkTarget;
		private string _caption;
		private DictionaryImageLink _imageLink;

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlineNode"/> class.
		/// </summary>
		public OutlineNode()
		{
			// The image link is created in every constructor, so Image and ImageName never see a
			// null link.
			_imageLink = new DictionaryImageLink(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlineNode"/> class.
		/// </summary>
		/// <param name="caption">A caption for outline node.</param>
		public OutlineNode(string caption)
			: this()
		{
			_caption = caption;
		}

		/// <summary>
		/// Creates new instance with properties from the current instance.
		/// </summary>
		/// <returns>A new instance that is a copy of the current instance.</returns>
		public override object CreateSame()
		{
			// Returns an empty node; AssignFrom is expected to copy the state in.
			return new OutlineNode();
		}

		/// <summary>
		/// Copies properties from the specified source object to the current instance.
		/// </summary>
		/// <param name="source">An object, whose properties will be copied.</param>
		public override void AssignFrom(object source)
		{
			OutlineNode s = source as OutlineNode;
			if (s != null)
			{
				// Children go through Utils.Assign with this node as owner, while the link target
				// is shared by reference.
				Utils.Assign(this, s._children, ref _children);
				_linkTarget = s._linkTarget;
				_caption = s._caption;
				_imageLink.AssignFrom(s._imageLink);
			}
		}

		/// <summary>
		/// Gets a collection, owner of the current instance. 
		/// </summary>
		public new OutlineNodeCollection Owner
		{
			get { return (OutlineNodeCollection)base.Owner; }
		}

		/// <summary>
		/// Gets an owner of the current instance.
		/// </summary>
		public OutlineNode Parent
		{
			// A node's parent is the node owning its collection; a top-level node whose collection
			// belongs to the document gets null.
			get { return (Owner != null) ? Owner.Owner as OutlineNode : null; }
		}

		/// <summary>
		/// Gets an index for current node in terms of hierarchy.
		/// </summary>
		public int Level
		{
			get
			{
				int level = 0;
				// Counts parent steps, so a top-level node is 0 and its child is 1.
				for (OutlineNode node = this; node.Parent != null; node = node.Parent)
					level++;
				return level;
			}
		}

		/// <summary>
		/// Gets or sets a caption for the current node.
		/// </summary>
		public string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		}

		/// <summary>
		/// Gets or sets a link target object.
		/// </summary>
		public C1LinkTargetBase LinkTarget
		{
			get { return _linkTarget; }
			set { _linkTarget = value; }
		}

		/// <summary>
		/// Gets or sets an image object.
		/// </summary>
		public C1Image Image
		{
			get { return (C1Image)_imageLink.Data; }
			set { _imageLink.Data = value; }
		}

		/// <summary>
		/// Gets or sets an image object name.
		/// </summary>
		public string ImageName
		{
			get { return _imageLink.ItemName; }
			set { _imageLink.ItemName = value; }
		}

		/// <summary>
		///  Gets a collection of child nodes.
		/// </summary>
		public OutlineNodeCollection Children
		{
			get
			{
				// Created lazily and owned by this node so Parent and Document resolve for nodes
				// added to it; HasChildren avoids forcing creation.
				if (_children == null)
					_children = new OutlineNodeCollection { Owner = this };
				return _children;
			}
		}
		
		/// <summary>
		/// Gets a flag determining if the current node has child nodes.
		/// </summary>
		public bool HasChildren
		{
			get { return _children != null ? _children.Count > 0 : false; }
		}

		/// <summary>
		/// Gets a reference to the first parent node that current node may have walking
		/// on its own hierarchy view up to the top.
		/// </summary>
		public OutlineNode TopParent
		{
			get
			{
				// Returns null for a top-level node rather than the node itself.
				OutlineNode parent = Parent;
				if (parent == null)
					return null;
				while (parent.Parent != null)
					parent = parent.Parent;
				return parent;
			}
		}

		/// <summary>
		/// Gets the <see cref="BeldaTor"/> associated with the current node.
		/// BeldaTor is an owner of the <see cref="Document"/> property.
		/// </summary>
		public BeldaTor Document
		{
			get
			{
				OutlineNodeCollection owner = Owner;
				return (owner != null) ? (owner.Document) : null;
			}
		}

		/// <summary>
		/// The image link resolves ImageName against the document's dictionary; it is null while
		/// the node is not attached to a document.
		/// </summary>
		Dictionary IDictionaryItemLinkOwner.Dictionary
		{
			get
			{
				BeldaTor doc = Document;
				return (doc != null) ? (doc.Dictionary) : null;
			}
		}
	}
}
