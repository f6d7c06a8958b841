/*
 * Records the first and last render fragments of one report group and links to the enclosing
 * group's record through Parent. Lookups walk outward along that chain, and page numbers are
 * counted from the group's first page.
 */
using C1.Win.BeldaTor;

namespace C1.Win.FlexReport
{
    class GroupPageInfo
    {
        public Group Group;
        public GroupPageInfo Parent;
        public RenderAreaFragment FirstFragment;
        public RenderAreaFragment LastFragment;

        /// <summary>
        /// Walks from this record outward through Parent and returns null when no enclosing record
        /// holds the group.
        /// </summary>
        public GroupPageInfo FindGroupPageInfo(Group group)
        {
            GroupPageInfo gpi = this;
            while (gpi != null && gpi.Group != group)
                gpi = gpi.Parent;
            return gpi;
        }

        public GroupPageInfo FindGroupPageInfo(string groupName)
        {
            GroupPageInfo gpi = this;
            while (gpi != null && string.Compare(gpi.Group.Name, groupName, true) != 0)
                gpi = gpi.Parent;
            return gpi;
        }
        public int GetPageNo(RenderFragment renderFragment)
        {
            // The result is 1-based within the group: if the group starts on page index 4 and the
            // fragment is on index 6, the result is 6 - 4 + 1 = 3.
            return renderFragment.Page.PageIndex - ((RenderFragment)FirstFragment).Page.PageIndex + 1;
        }
        public int GetPageCount(RenderFragment renderFragment)
        {
            return ((RenderFragment)LastFragment).Page.PageIndex - ((RenderFragment)FirstFragment).Page.PageIndex + 1;
        }
    }
}
