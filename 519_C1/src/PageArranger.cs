/*
 * Defines the strategies that pick the page area the document body flows into next. Each Arrange
 * takes the current area, where null means there is no area yet, and returns the next one through
 * an out parameter. Layout arrangers hand their layout to the document, then either reuse an empty
 * current page or get a page from body.m_aj in their direction, returning the first body area of
 * its resolved page. Render-object arrangers hand a render object to the document through m_bz.
 * Whenever body.Document.p_m is set after m_aj, result is null, so callers must handle a null
 * area.
 */
using C1.FenleVel;

internal abstract class PageArranger
{
    protected PageArranger()
    {
    }

    public abstract void Arrange(DocumentBody body, PageAreaBase area, out PageAreaBase result);
}

internal class LayoutPageArranger : PageArranger
{
    private PageDirectionEnum direction;
    private PageLayout layout;

    public LayoutPageArranger(PageDirectionEnum direction, PageLayout layout)
    {
        this.direction = direction;
        this.layout = layout;
    }

    public override void Arrange(DocumentBody body, PageAreaBase area, out PageAreaBase result)
    {
        // With no area, the page comes from body.p_g.p_f instead of from an area.
        C1Page page = (area == null) ? body.p_g.p_f : area.Page;
        body.Document.m_ca(this.layout, null);
        // An empty current page is reused through m_ai rather than replaced, so no blank page is
        // left behind; the flag tells m_ai whether there was no area.
        if (page.IsEmpty)
        {
            body.m_ai(page, area == null);
        }
        else
        {
            body.m_aj(this.direction, (area == null) ? null : area.Page, out page);
            // Once p_m is set, the method returns null before reading any page's body.
            if (body.Document.p_m)
            {
                result = null;
                return;
            }
        }
        // Body[0] is the first area of the resolved page's body.
        result = page.ResolvedPage.Body[0];
    }

    public PageDirectionEnum Direction
    {
        get
        {
            return this.direction;
        }
    }

    public PageLayout Layout
    {
        get
        {
            return this.layout;
        }
    }
}

internal class ContinuousPageArranger : LayoutPageArranger
{
    public ContinuousPageArranger(PageDirectionEnum direction, PageLayout layout) : base(direction, layout)
    {
    }

    public override void Arrange(DocumentBody body, PageAreaBase area, out PageAreaBase result)
    {
        // Unlike the base class, this always requests a page through m_aj, even when the current
        // page is empty.
        body.Document.m_ca(base.Layout, null);
        C1Page page;
        body.m_aj(base.Direction, (area == null) ? null : area.Page, out page);
        if (body.Document.p_m)
        {
            result = null;
            return;
        }
        result = page.ResolvedPage.Body[0];
    }
}

internal class RenderedPageArranger : LayoutPageArranger
{
    private RenderObject renderObject;

    public RenderedPageArranger(PageDirectionEnum direction, PageLayout layout, RenderObject renderObject) : base(direction, layout)
    {
        this.renderObject = renderObject;
    }

    public override void Arrange(DocumentBody body, PageAreaBase area, out PageAreaBase result)
    {
        C1Page page = (area == null) ? body.p_g.p_f : area.Page;
        // This follows the same flow as LayoutPageArranger, except that the render object is
        // passed to m_ca in place of null.
        body.Document.m_ca(base.Layout, this.renderObject);
        if (page.IsEmpty)
        {
            body.m_ai(page, area == null);
        }
        else
        {
            body.m_aj(base.Direction, (area == null) ? null : area.Page, out page);
            if (body.Document.p_m)
            {
                result = null;
                return;
            }
        }
        result = page.ResolvedPage.Body[0];
    }
}

internal class RenderObjectArranger : PageArranger
{
    private RenderObject renderObject;

    public RenderObjectArranger(RenderObject renderObject)
    {
        this.renderObject = renderObject;
    }

    public override void Arrange(DocumentBody body, PageAreaBase area, out PageAreaBase result)
    {
        // The area is returned unchanged; only the render object is handed to the document.
        result = area;
        body.Document.m_bz(this.renderObject);
    }

    public RenderObject RenderObject
    {
        get
        {
            return this.renderObject;
        }
    }
}

internal class DirectionalRenderArranger : RenderObjectArranger
{
    private PageDirectionEnum direction;

    public DirectionalRenderArranger(RenderObject renderObject, PageDirectionEnum direction) : base(renderObject)
    {
        this.direction = direction;
    }

    public override void Arrange(DocumentBody body, PageAreaBase area, out PageAreaBase result)
    {
        // After m_bz, a page is always requested in the stored direction.
        body.Document.m_bz(base.RenderObject);
        C1Page page;
        body.m_aj(this.direction, (area == null) ? null : area.Page, out page);
        if (body.Document.p_m)
        {
            result = null;
            return;
        }
        result = page.ResolvedPage.Body[0];
    }
}

internal class ColumnArranger : PageArranger
{
    public override void Arrange(DocumentBody body, PageAreaBase area, out PageAreaBase result)
    {
        // p_g.p_a is reused only when there is no area and p_h.EQ matches p_c and p_b to its top
        // and left bounds; otherwise m_ak receives the area cast to PageColumn.
        if ((area == null) && (body.Document.p_h.EQ(body.p_g.p_c, body.p_g.p_a.Bounds.Top) && body.Document.p_h.EQ(body.p_g.p_b, body.p_g.p_a.Bounds.Left)))
        {
            result = body.p_g.p_a;
        }
        else
        {
            PageColumn column;
            body.m_ak((PageColumn) area, out column);
            result = column;
        }
    }
}
