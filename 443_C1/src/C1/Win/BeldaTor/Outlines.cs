// Written from the callers (443's HtmlFilter and PdfFilter write a document's outline: each node's caption, link
// target, children and level): the document's outline, a tree of captions each leading to a place in the document, with an
// optional image named in the document's dictionary.
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    public class OutlineNode : OwnedObject, IDictionaryItemLinkOwner
    {
        OutlineNodeCollection _children;
        readonly DictionaryImageLink _imageLink;

        public OutlineNode()
        {
            _imageLink = new DictionaryImageLink(this);
        }

        public OutlineNode(string caption, C1LinkTargetBase linkTarget)
            : this()
        {
            Caption = caption;
            LinkTarget = linkTarget;
        }

        public override object CreateSame()
        {
            return new OutlineNode();
        }

        /// <summary>Takes the caption, target, image and a copy of the children of <paramref name="source"/>.</summary>
        public override void AssignFrom(object source)
        {
            var s = source as OutlineNode;
            if (s == null)
                return;
            Caption = s.Caption;
            LinkTarget = s.LinkTarget;
            _imageLink.AssignFrom(s._imageLink);
            if (s.HasChildren)
                Children.AssignFrom(s._children);
            else if (_children != null)
                _children.Clear();
        }

        public string Caption { get; set; }

        /// <summary>Where the node leads.</summary>
        public C1LinkTargetBase LinkTarget { get; set; }

        public C1Image Image
        {
            get { return _imageLink.Data; }
            set { _imageLink.Data = value; }
        }

        /// <summary>The name of the node's image in the document's dictionary.</summary>
        public string ImageName
        {
            get { return _imageLink.ItemName; }
            set { _imageLink.ItemName = value; }
        }

        public bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        public OutlineNodeCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new OutlineNodeCollection { Owner = this };
                return _children;
            }
        }

        /// <summary>The node above this one, or null at the top.</summary>
        public OutlineNode Parent
        {
            get { return (Owner as OutlineNodeCollection)?.Owner as OutlineNode; }
        }

        /// <summary>The node's depth in the outline: 0 at the top (the PDF export's bookmark level).</summary>
        public int Level
        {
            get
            {
                int level = 0;
                for (var p = Parent; p != null; p = p.Parent)
                    level++;
                return level;
            }
        }

        /// <summary>The dictionary of the document the outline belongs to.</summary>
        Dictionary IDictionaryItemLinkOwner.Dictionary
        {
            get
            {
                for (object o = Owner; o != null; o = (o as IOwnedObject)?.Owner)
                {
                    var doc = o as BeldaTor;
                    if (doc != null)
                        return doc.Dictionary;
                    if (!(o is IOwnedObject))
                        break;
                }
                return null;
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OutlineNodeCollection : OwnedCollection<OutlineNode>
    {
    }

    public partial class BeldaTor
    {
        OutlineNodeCollection _outlines;

        /// <summary>The document's outline.</summary>
        public OutlineNodeCollection Outlines
        {
            get
            {
                if (_outlines == null)
                    _outlines = new OutlineNodeCollection { Owner = this };
                return _outlines;
            }
        }
    }
}
