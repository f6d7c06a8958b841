// In no part: the hooks 519's PageLayout and DocumentPageLayouts (Class1.cs) call on the render objects of a page
// layout (the page header, footer, overlay and watermark): NS_CheckAndSetWatermark/NS_CheckAndSetOverlay when an
// object is set into the slot, NS_ClearReferences(cloneRO, cloneOwners) and NS_Dispose when the layouts let their
// objects go; and C1PrintDocument.IsCreatingClone, which the default page layout reads while a document is being
// copied (Utils.CloneC1PrintDocument sets it on the copy while it loads). The work of the hooks is not shown by any
// version: each does the smallest thing its name and callers imply.
using System;

namespace C1.FenleVel
{
    public abstract partial class RenderObject
    {
        /// <summary>The page-layout slot the object was set into (None for an object of the body).</summary>
        internal enum PageLayoutRole
        {
            None,
            Watermark,
            Overlay,
        }

        private PageLayoutRole _pageLayoutRole;

        internal PageLayoutRole LayoutRole
        {
            get { return _pageLayoutRole; }
        }

        /// <summary>Called by PageLayout.Watermark's setter once the object is in the slot: a watermark is drawn
        /// under the page's whole content, so it must be a top-level object (no parent); it is marked as such.</summary>
        internal void NS_CheckAndSetWatermark()
        {
            CheckAndSetLayoutRole(PageLayoutRole.Watermark);
        }

        /// <summary>Called by PageLayout.Overlay's setter once the object is in the slot (as the watermark, but
        /// drawn over the page's content).</summary>
        internal void NS_CheckAndSetOverlay()
        {
            CheckAndSetLayoutRole(PageLayoutRole.Overlay);
        }

        private void CheckAndSetLayoutRole(PageLayoutRole role)
        {
            if (Parent != null)
                throw new InvalidOperationException(
                    string.Format("A render object that is a child of another cannot be the page's {0}.", role));
            _pageLayoutRole = role;
        }

        /// <summary>Drops what the object (and its children) keeps from a layout or from the document it was
        /// copied from: its fragments, the copies made for data records and the original it was copied from
        /// (cloneRO: the objects are clones, not shared with the source, whose layout they must not keep); with
        /// cloneOwners, also its owner, which the copy gets anew.</summary>
        internal void NS_ClearReferences(bool cloneRO, bool cloneOwners)
        {
            if (cloneRO)
            {
                if (_fragments != null)
                    _fragments.Clear();
                _copies = null;
                _original = null;
                _resolvedInfo = null;
            }
            if (cloneOwners)
                _owner = null;
            if (_children != null)
            {
                foreach (RenderObject child in _children)
                    child.NS_ClearReferences(cloneRO, cloneOwners);
            }
        }

        /// <summary>Lets the object and its children go: their fragments are cleared and they leave their
        /// document and owner, so that nothing of a disposed layout keeps the document alive.</summary>
        internal void NS_Dispose()
        {
            if (_children != null)
            {
                foreach (RenderObject child in _children)
                    child.NS_Dispose();
            }
            if (_fragments != null)
                _fragments.Clear();
            _copies = null;
            _resolvedInfo = null;
            _owner = null;
            _pageLayoutRole = PageLayoutRole.None;
            _document = null;
        }
    }

    public partial class C1PrintDocument
    {
        private bool _isCreatingClone;

        /// <summary>True while the document is being filled as a copy of another (its page layouts then take
        /// plain page settings, which the copied ones replace).</summary>
        internal bool IsCreatingClone
        {
            get { return _isCreatingClone; }
            set { _isCreatingClone = value; }
        }
    }
}
