// In no part under C1.FenleVel: the named anchors of a render object (the targets of C1LinkTargetAnchor), written
// from their callers: the RDL and report importers that add them, the preview's anchor infos (019's C1AnchorInfo),
// the page renderers and exporters that walk them, and the metafile comment parser ("%PDFName|name").
using System;

namespace C1.FenleVel
{
    /// <summary>A named place of the document: a hyperlink to "#name" leads to the object that holds it.</summary>
    public class C1Anchor : NamedCollectionItem
    {
        public C1Anchor()
        {
        }

        public C1Anchor(string name)
            : base(name)
        {
        }
    }

    /// <summary>A render object's anchors; their names are unique within it (NamedCollection's rule).</summary>
    public class C1AnchorCollection : NamedCollection
    {
        internal C1AnchorCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(C1Anchor);
        }

        public new C1Anchor this[int index]
        {
            get { return (C1Anchor)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        public int Add(C1Anchor anchor)
        {
            return base.Add(anchor);
        }

        public new C1Anchor FindByName(string name)
        {
            return (C1Anchor)base.FindByName(name);
        }
    }
}
