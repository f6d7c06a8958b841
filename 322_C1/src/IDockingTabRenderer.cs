/*
 * Paints the parts of a docking tab control: the slide area, page tabs, borders, tab area and its
 * border, scroll, close and list buttons, unpinned pages and focus rectangles. It also supplies
 * the layout metrics that painting relies on, such as border inflation, start and end indents, and
 * tab spacing and margins by index.
 */
using System.Drawing;

using System.Windows.Forms;

using C1.Win.CalviNix;

internal interface IDockingTabRenderer
{
    void DrawTabSlide(C1DockingTab tab, Graphics g, Rectangle bounds, DockStyle dock);

    void DrawTabPage(C1DockingTab tab, Graphics g, C1DockingTabPage page, int x, int y);

    void DrawBorders(C1DockingTab tab, Graphics g, Rectangle bounds);

    void DrawTabArea(C1DockingTab tab, Graphics g, Rectangle tabArea, Rectangle clip);

    void DrawTabAreaBorder(C1DockingTab tab, Graphics g, Rectangle tabArea, Rectangle clip);

    void DrawScrollButtons(C1DockingTab tab, Graphics g, Rectangle backButton, Rectangle forwardButton, bool backEnabled, bool forwardEnabled, bool hot);

    /// <summary>
    /// enabled defaults to true, so callers that omit it draw the close button as active.
    /// </summary>
    void DrawCloseButtonOnTabArea(C1DockingTab tab, Graphics g, Rectangle bounds, bool hot, bool enabled = true);

    void DrawListButtonOnTabArea(C1DockingTab tab, Graphics g, Rectangle bounds, bool hot);

    void DrawUnpinnedPage(C1DockingTab tab, Graphics g, C1DockingTabPage page, int x, int y, bool hot);

    Rectangle InflateBorder(C1DockingTab tab, Rectangle bounds);

    int GetStartIndent(C1DockingTab tab);

    int GetEndIndent(C1DockingTab tab);

    int GetTabSpace(int index);

    Point GetTabMargin(int index);

    void DrawFocusRectangle(Graphics g, Rectangle bounds);

    C1.Win.CalviNix.Docking.Drawing.IDockingTabPageRenderer PageRenderer { get; }
}
