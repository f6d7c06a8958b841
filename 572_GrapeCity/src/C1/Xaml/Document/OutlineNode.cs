using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Defines a node (an element with an image link) in the outline tree.
    /// </summary>
    public class OutlineNode : OwnedObject, IDictionaryItemLinkOwner
    {
        OutlineNodeCollection _children;
        C1LinkTargetBase _linkTarget;
        string _caption;
        DictionaryImageLink _imageLink;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutlineNode"/> class.
        /// </summary>
        public OutlineNode()
        {
            // The image link is owned by this node so it can reach the document dictionary through
            // IDictionaryItemLinkOwner.
            _imageLink = new DictionaryImageLink(this);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="OutlineNode"/> class.
        /// </summary>
        /// <param name="caption">String containing caption of the CompositeLink to be created.</param>
        public OutlineNode(string caption)
            : this()
        {
            _caption = caption;
        }
        /// <summary>
        /// Returns new instance of OutlineNode with the same properties values as this.
        /// </summary>
        /// <returns>New instance of OutlineNode.</returns>
        public override object CreateSame()
        {
            return new OutlineNode();
        }
        /// <summary>
        /// Assigns properties from a source object to this one.
        /// </summary>
        /// <param name="source">Source object to get the properties from.</param>
        public override void AssignFrom(object source)
        {
            OutlineNode on = source as OutlineNode;
            if (on != null)
            {
                // Children are copied through Utils.Assign with this node passed as the owner.
                Utils.Assign(this, on._children, ref _children);
                // The link target is shared by reference, not duplicated.
                _linkTarget = on._linkTarget;
                _caption = on._caption;
                _imageLink.AssignFrom(on._imageLink);
            }
        }

        /// <summary>
        /// Gets the node's own collection in which is contained.
        /// </summary>
        public new OutlineNodeCollection Owner
        {
            get 
            {
                return (OutlineNodeCollection)base.Owner;
            }
        }
        /// <summary>
        /// Gets OutlineNode Parent.
        /// </summary>
        public OutlineNode Parent
        {
            // Only nodes whose collection is owned by another node have a parent; top-level nodes
            // in a document-owned collection return null.
            get { return Owner != null ? Owner.Owner as OutlineNode : null; }
        }

        /// <summary>
        /// Gets OutlineNode Level.
        /// </summary>
        public int Level
        {
            get
            {
                // A top-level node has Level 0; each step up adds 1.
                int result = 0;
                OutlineNode parent = this;
                while (parent.Parent != null)
                {
                    parent = parent.Parent;
                    result++;
                }
                return result;
            }
        }
        /// <summary>
        /// Gets or sets OutlineNode Caption.
        /// </summary>
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        /// <summary>
        /// Gets or sets OutlineNode LinkTarget.
        /// </summary>
        public C1LinkTargetBase LinkTarget
        {
            get { return _linkTarget; }
            set { _linkTarget = value; }
        }
        /// <summary>
        /// Gets or sets OutlineNode Image.
        /// </summary>
        public C1Image Image
        {
            get { return _imageLink.Data; }
            set { _imageLink.Data = value; }
        }
        /// <summary>
        /// Gets or sets OutlineNode ImageName.
        /// </summary>
        public string ImageName
        {
            get { return _imageLink.ItemName; }
            set { _imageLink.ItemName = value; }
        }
        /// <summary>
        /// Gets OutlineNode Children.
        /// </summary>
        public OutlineNodeCollection Children
        {
            get 
            {
                // Created lazily on first access. HasChildren checks without allocating.
                if (_children == null)
                    _children = new OutlineNodeCollection() { Owner = this };
                return _children; 
            }
        }
        /// <summary>
        /// Gets whether the node has children.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return _children != null && _children.Count > 0;
            }
        }
        /// <summary>
        /// Gets the most top parent of the node that doesn't have a parent.
        /// </summary>
        public OutlineNode TopParent
        {
            get
            {
                // Returns null for a top-level node rather than the node itself.
                OutlineNode result = Parent;
                if (result != null)
                {
                    while (result.Parent != null)
                        result = result.Parent;
                }
                return result;
            }
        }
        /// <summary>
        /// Returns the document.
        /// </summary>
        public BeldaTor Document
        {
            get
            {
                // Null while the node is not in a collection.
                OutlineNodeCollection r = this.Owner;
                return r == null ? null : r.Document;
            }
        }

        Dictionary IDictionaryItemLinkOwner.Dictionary
        {
            get
            {
                // Null when the node is not attached to a document.
                BeldaTor doc = this.Document;
                return doc == null ? null : doc.Dictionary;
            }
        }
    }
}
