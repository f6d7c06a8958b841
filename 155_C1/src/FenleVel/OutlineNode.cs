// In no part under C1.FenleVel: a node of a document's outline tree (017's OutlineNodeCollection holds them),
// written from its callers: the document and multi-document (their Outlines, MakeOutlines, the generated nodes
// the data binding adds and the document deletes), the report's outline levels, the table's data-bound groups
// and the exporters and page renderers that walk the tree.
using System;
using System.Drawing;

namespace C1.FenleVel
{
    /// <summary>An outline entry: its caption and icon, where it leads (a link target, a location of the
    /// document in the common case) and its child entries.</summary>
    public class OutlineNode : ICollectionOwner, IOwnedCollectionItem
    {
        private string _caption;
        private Icon _icon;
        private C1LinkTarget _linkTarget;
        private OutlineNodeCollection _children;
        private object _owner;
        private bool _generated;

        public OutlineNode()
        {
        }

        public OutlineNode(string caption)
        {
            _caption = caption;
        }

        public OutlineNode(string caption, IDocumentLocation location)
            : this(caption)
        {
            Location = location;
        }

        public OutlineNode(string caption, IDocumentLocation location, Icon icon)
            : this(caption, location)
        {
            _icon = icon;
        }

        public string Caption
        {
            get { return _caption ?? string.Empty; }
            set { _caption = value; }
        }

        public Icon Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        /// <summary>Where the entry leads.</summary>
        public C1LinkTarget LinkTarget
        {
            get { return _linkTarget; }
            set { _linkTarget = value; }
        }

        /// <summary>The location of the document the entry leads to (null when its target is none); setting it
        /// makes the target a document-location one.</summary>
        public IDocumentLocation Location
        {
            get
            {
                C1LinkTargetDocumentLocation target = _linkTarget as C1LinkTargetDocumentLocation;
                return target != null ? target.DocumentLocation : null;
            }
            set { _linkTarget = value != null ? new C1LinkTargetDocumentLocation(value) : null; }
        }

        public OutlineNodeCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new OutlineNodeCollection(this);
                return _children;
            }
        }

        public bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        /// <summary>The collection that holds the node.</summary>
        public object Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>The node whose children hold this one, or null at the top.</summary>
        public OutlineNode Parent
        {
            get
            {
                OwnedCollection collection = _owner as OwnedCollection;
                return collection != null ? collection.Owner as OutlineNode : null;
            }
        }

        /// <summary>The depth of the node: 1 at the top.</summary>
        public int Level
        {
            get
            {
                OutlineNode parent = Parent;
                return parent == null ? 1 : parent.Level + 1;
            }
        }

        /// <summary>Whether the data binding made the node while generating (the document deletes such nodes
        /// before it generates again).</summary>
        public bool Generated
        {
            get { return _generated; }
            internal set { _generated = value; }
        }

        /// <summary>A copy of the node and of its children, with no owner.</summary>
        public OutlineNode Clone()
        {
            OutlineNode result = new OutlineNode(_caption);
            result._icon = _icon;
            result._linkTarget = _linkTarget;
            result._generated = _generated;
            if (HasChildren)
                foreach (OutlineNode child in _children)
                    result.Children.Add(child.Clone());
            return result;
        }

        public override string ToString()
        {
            return Caption;
        }

        #region ICollectionOwner: the children need nothing of their node beyond their Owner
        void ICollectionOwner.OnClear(object sender) { }
        void ICollectionOwner.OnClearComplete(object sender) { }
        void ICollectionOwner.OnInsert(object sender, int index, object item) { }
        void ICollectionOwner.OnInsertComplete(object sender, int index, object item) { }
        void ICollectionOwner.OnRemove(object sender, int index, object item) { }
        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item) { }
        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue) { }
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue) { }
        #endregion
    }
}
