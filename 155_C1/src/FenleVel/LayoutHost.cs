// In no part under C1.FenleVel: the layout's view of the part of the document it lays out (a page header, footer
// or overlay section, 519's PageSectionBase) and the lookup tree that script expressions search for objects by
// name or id (the section and each fragment), written from their implementers and callers.
namespace C1.FenleVel
{
    /// <summary>What hosts the layout of a run of fragments: its state, the areas and pages it places them on
    /// and the changes of layout it takes.</summary>
    internal interface ILayoutHost
    {
        /// <summary>The fragments being laid out, innermost last.</summary>
        RenderFragmentStack CurrentLayoutState { get; set; }

        /// <summary>Where on its area a fragment whose position is not yet resolved starts.</summary>
        void ResolveAreaOrigin(RenderFragment fragment, ref PageAreaBase pageArea, ref double x, ref double y, out bool xResolved, out bool yResolved);

        /// <summary>Lays the fragment out within the host.</summary>
        void ResolveFragment(RenderFragment fragment);

        /// <summary>Takes a change of page layout the fragment asks for (a host that cannot sets no new area).</summary>
        void HandleLayoutChange(LayoutRequest request, PageAreaBase pageArea, out PageAreaBase newPageArea, out bool done);

        PageArea GetPageArea(ResolvedPage page);

        ResolvedPage GetNextResolvedPage(int index);

        ResolvedPage GetPreviousResolvedPage(int index);

        /// <summary>The page the host's section is on.</summary>
        ResolvedPage SectionPage { get; }

        /// <summary>The area of the page the host's section takes.</summary>
        PageAreaBase SectionArea { get; }
    }

    /// <summary>A node of the tree script expressions search for objects: its parent, its first child and its
    /// next sibling, and the searches of its subtree.</summary>
    internal interface IRenderObjectLookup
    {
        IRenderObjectLookup ParentLink { get; }

        IRenderObjectLookup ChildLink { get; }

        IRenderObjectLookup SiblingLink { get; }

        /// <summary>The node in the subtree whose object has the name (case ignored), or null.</summary>
        IRenderObjectLookup FindByName(string text);

        /// <summary>The node in the subtree whose object has the id, or null.</summary>
        IRenderObjectLookup FindById(int id);
    }
}
