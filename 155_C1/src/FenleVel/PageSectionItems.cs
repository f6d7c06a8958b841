// In no part: the laying out of the items the RDL report puts into a page's header or footer area after the page
// was laid out (155's FendaRioReport.ResolvePageSection): each child of the area that has no fragment yet gets one
// within the area's fragment on the page, laid out by its own size and placed at its X and Y (an absolute place in
// the document's resolved units; a place relative to other items starts at the area's corner), the page section
// as its layout host. An extension over 519's RenderArea (not partial).
namespace C1.FenleVel
{
    internal static class PageSectionItems
    {
        internal static void ReresolvePageHeaderFooter(this RenderArea area, PageSectionBase documentPart, PageArea pageArea)
        {
            if (area == null || !area.HasFragments || !area.HasChildren)
                return;
            RenderFragment main = area.Fragments[area.Fragments.Count - 1];
            C1PrintDocument doc = area.Document;
            foreach (RenderObject child in area.Children)
            {
                if (child.HasFragments || child.Visibility == VisibilityEnum.Collapse)
                    continue;
                child.LayoutOwner = documentPart;
                RenderFragment rf = child.InternalBuildFragment();
                if (rf == null)
                    continue;
                main.AddChild(rf);
                rf.ResolveLayout();
                Unit x = child.X, y = child.Y;
                rf.SetOffset(x.IsAbs ? doc.ToRU(x.Value, x.Units) : 0, y.IsAbs ? doc.ToRU(y.Value, y.Units) : 0);
            }
        }
    }
}
