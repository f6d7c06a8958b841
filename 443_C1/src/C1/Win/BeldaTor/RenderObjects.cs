// Written from the callers (078's DocumentBody, DocumentObject; 443's RenderContentObject, RenderObjectCollection,
// ParagraphObject's collections and inline container, Layout's page layouts): the render objects of a document's
// tree, which belong to an owner that can own them (the document's body, a section, a container, a page layout),
// find their children by name, and reach the document through their owners.
using System;
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RenderObject : DocumentObject
    {
        C1Hyperlink _hyperlink;

        /// <summary>How the borders are drawn where the object is split across pages vertically.</summary>
        public BordersSplitMode BordersSplitVertMode { get; set; }

        /// <summary>How the borders are drawn where the object is split across pages horizontally.</summary>
        public BordersSplitMode BordersSplitHorzMode { get; set; }

        /// <summary>The name links find the object by (its fragments carry it).</summary>
        public string Bookmark { get; set; }

        /// <summary>The page or column break before or after the object.</summary>
        public LayoutBreak LayoutBreak { get; set; }

        /// <summary>The drawing order among siblings: higher is drawn later.</summary>
        public int ZOrder { get; set; }

        /// <summary>Data the creator keeps with the object.</summary>
        public object Tag { get; set; }

        /// <summary>Only an owner that can own render objects is accepted.</summary>
        protected override void SetOwner(object value)
        {
            if (value != null && !(value is IRenderObjectOwner))
                throw new ArgumentException();
            base.SetOwner(value);
        }

        public new IRenderObjectOwner Owner
        {
            get { return (IRenderObjectOwner)base.Owner; }
            internal set { base.Owner = value; }
        }

        public virtual bool HasChildObjects
        {
            get { return false; }
        }

        public virtual RenderObjectCollection ChildObjects
        {
            get { return null; }
        }

        /// <summary>The direct child of that name, or null.</summary>
        public virtual RenderObject GetChildObject(string name)
        {
            return HasChildObjects ? ChildObjects.FindByName(name) : null;
        }

        /// <summary>The child or grandchild of that name, nearest first, or null.</summary>
        public RenderObject FindChildObject(string name)
        {
            var child = GetChildObject(name);
            if (child != null || !HasChildObjects)
                return child;
            foreach (RenderObject ro in ChildObjects)
            {
                child = ro.FindChildObject(name);
                if (child != null)
                    return child;
            }
            return null;
        }

        /// <summary>The render object above this one in the tree, past owners that are no render objects.</summary>
        public RenderObject Parent
        {
            get
            {
                for (object o = base.Owner; o != null; o = (o as IOwnedObject)?.Owner)
                {
                    var ro = o as RenderObject;
                    if (ro != null)
                        return ro;
                    if (!(o is IOwnedObject))
                        break;
                }
                return null;
            }
        }

        public C1Hyperlink Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        /// <summary>Where the object was placed and its size (a <see cref="C1Position"/>), or null.</summary>
        public C1PositionBase Position { get; set; }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            var ro = source as RenderObject;
            if (ro != null)
            {
                _hyperlink = ro._hyperlink == null ? null : ro._hyperlink.Clone();
                BordersSplitVertMode = ro.BordersSplitVertMode;
                BordersSplitHorzMode = ro.BordersSplitHorzMode;
                Bookmark = ro.Bookmark;
                LayoutBreak = ro.LayoutBreak;
                ZOrder = ro.ZOrder;
                Tag = ro.Tag;
                Position = ro.Position == null ? null : ro.Position.Clone();
            }
        }
    }

    /// <summary>A collection of render objects of any kind (the sections of a document's body).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderObjectCollection : RenderObjectCollection<RenderObject>
    {
    }

    /// <summary>A paragraph: runs of text and inline objects (<see cref="ParagraphObject"/>).</summary>
    public class RenderParagraph : RenderTextBase, IDocumentObjectOwner
    {
        ParagraphObjectCollection _content;

        public override object CreateSame()
        {
            return new RenderParagraph();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            var p = source as RenderParagraph;
            if (p != null)
            {
                if (p._content == null)
                    _content = null;
                else
                    Content.AssignFrom(p._content);
            }
        }

        public bool HasContent
        {
            get { return _content != null && _content.Count > 0; }
        }

        public ParagraphObjectCollection Content
        {
            get
            {
                if (_content == null)
                    _content = new ParagraphObjectCollection { Owner = this };
                return _content;
            }
        }

        /// <summary>The paragraph's text: its runs' text, an inline object counting as one character.</summary>
        public override string Text
        {
            get
            {
                if (!HasContent)
                    return string.Empty;
                var sb = new System.Text.StringBuilder();
                foreach (var po in _content)
                    sb.Append(po.TextContent);
                return sb.ToString();
            }
        }
    }

    /// <summary>A section of a document's body, with its page layouts.</summary>
    public class RenderSection : RenderContentObject
    {
        PageLayouts _pageLayouts;
        RenderObjectCollection _children;

        /// <summary>The render objects laid in the section at their own places (a report's sections and fields).</summary>
        public RenderObjectCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new RenderObjectCollection { Owner = this };
                return _children;
            }
        }

        public override bool HasChildObjects { get { return _children != null && _children.Count > 0; } }

        public override RenderObjectCollection ChildObjects { get { return Children; } }

        public override object CreateSame()
        {
            return new RenderSection();
        }

        public PageLayouts PageLayouts
        {
            get
            {
                if (_pageLayouts == null)
                    _pageLayouts = new PageLayouts { Owner = this };
                return _pageLayouts;
            }
        }
    }

    public class RenderSectionCollection : RenderObjectCollection
    {
        public new RenderSection this[int index]
        {
            get { return (RenderSection)base[index]; }
        }

        public new RenderSection this[string name]
        {
            get { return (RenderSection)base[name]; }
        }
    }
}
