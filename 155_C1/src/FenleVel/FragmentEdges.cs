// In no part: whether a fragment lies on its object's top or left edge, as 015's HtmlExporter reads it to add up an
// object's size from its pieces (the widths of the pieces along the top, the heights of those down the left). A
// piece lies on the top edge when its page stands in the first row (C1Page.Y) of the pages the object's pieces are
// on and it is the object's first piece on that page (a later piece on the same page continues below, in another
// column); likewise on the left edge by the first column of pages (C1Page.X). A piece not placed on a page counts
// where it is the object's first.
namespace C1.FenleVel
{
    public abstract partial class RenderFragment
    {
        /// <summary>Whether the fragment lies along its object's top edge.</summary>
        internal bool TopEdge
        {
            get { return OnEdge(true); }
        }

        /// <summary>Whether the fragment lies along its object's left edge.</summary>
        internal bool LeftEdge
        {
            get { return OnEdge(false); }
        }

        private bool OnEdge(bool top)
        {
            RenderObject ro = RenderObject;
            C1Page page = Page;
            if (ro == null || !ro.HasFragments || page == null)
                return ro == null || IndexInRenderObject <= 0;
            int least = int.MaxValue;
            foreach (RenderFragment f in ro.Fragments)
            {
                C1Page p = f.Page;
                if (p != null)
                    least = System.Math.Min(least, top ? p.Y : p.X);
            }
            if ((top ? page.Y : page.X) != least)
                return false;
            foreach (RenderFragment f in ro.Fragments)
            {
                if (f == this)
                    return true;
                if (f.PageIndex == PageIndex)
                    return false;
            }
            return false;
        }
    }
}
