/*
 * Drawing contract for docking tabs. Each draw call receives the owning C1DockingTab and a
 * Graphics, so one renderer can serve several controls. There are calls for slides, pages,
 * borders, the tab area, scroll, close and list buttons, unpinned pages and the focus rectangle.
 * Layout queries return border-inflated rectangles, start and end indents, and tab spacing and
 * margins derived from the tab height. The page-level renderer is exposed separately through
 * PageRenderer.
 */
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.CalviNix.Docking.Drawing
{
    internal interface IDockingTabRenderer
    {
        void DrawTabSlide(C1DockingTab owner, Graphics g, Rectangle r, DockStyle dock);
        void DrawTabPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage);
        void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame);
        void DrawTabArea(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area);
        void DrawTabAreaBorder(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area);
        /// <summary>
        /// The rtl flag lets the renderer place the previous and next arrows for right-to-left
        /// layout.
        /// </summary>
        void DrawScrollButtons(C1DockingTab owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext, bool rtl);

        /// <summary>
        /// When pageSelected is omitted it is true, so the button is drawn for a selected page.
        /// </summary>
        void DrawCloseButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected = true);
        void DrawListButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle listRect, bool hotList);

        void DrawUnpinnedPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx, bool vert);

        Rectangle InflateBorder(C1DockingTab owner, Rectangle r);
        int GetStartIndent(C1DockingTab owner);
        int GetEndIndent(C1DockingTab owner);
        /// <summary>
        /// The spacing and margin are computed from the tab height alone, so they are independent
        /// of the owner.
        /// </summary>
        int GetTabSpace(int tabHeight);
        Point GetTabMargin(int tabHeight);
        void DrawFocusRectangle(Graphics g, Rectangle r);

        IDockingTabPageRenderer PageRenderer { get; }
    }
}
