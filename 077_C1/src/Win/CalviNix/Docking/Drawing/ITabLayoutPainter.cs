/*
 * Painting and layout contract for a C1DockingTab. Most paint methods take the docking tab, a
 * Graphics and bounds, and the frame, strip, tab area, borders, caption, content and each page's
 * item are painted through separate calls. The getters report tab bounds, tab count, selected
 * index, indents and tab locations, and TabPainter2 returns an ITabPainter.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Docking.Drawing {
    internal interface ITabLayoutPainter {
        void PaintDockFrame(C1DockingTab dockingTab, Graphics g, Rectangle bounds, DockStyle dock);
        void PaintTabPageAt(C1DockingTab dockingTab, Graphics g, C1DockingTabPage page, int x, int y);
        void PaintTabArea(C1DockingTab dockingTab, Graphics g, Rectangle bounds);
        void PaintTabBorders(C1DockingTab dockingTab, Graphics g, Rectangle bounds, Rectangle tabBounds);
        void PaintTabCaption(C1DockingTab dockingTab, Graphics g, Rectangle bounds, Rectangle captionBounds);
        void PaintTabContent(C1DockingTab dockingTab, Graphics g, Rectangle bounds, Rectangle clip, bool focused, bool hot);
        /// <summary>
        /// drawBorder is optional and defaults to true, so callers may leave it out.
        /// </summary>
        void PaintTabStrip(C1DockingTab dockingTab, Graphics g, Rectangle bounds, bool focused, bool drawBorder = true);
        void PaintTabFrame(C1DockingTab dockingTab, Graphics g, Rectangle bounds, bool focused);
        void PaintTabItem(C1DockingTab dockingTab, Graphics g, C1DockingTabPage page, int x, int y, bool selected);
        Rectangle GetTabBounds(C1DockingTab dockingTab, Rectangle bounds);
        int GetTabCount(C1DockingTab dockingTab);
        int GetSelectedIndex(C1DockingTab dockingTab);
        /// <summary>
        /// Unlike the other getters, this and GetTabLocation take no C1DockingTab, so their result
        /// can depend only on the index and the implementation's own state.
        /// </summary>
        int GetIndentFor(int index);
        Point GetTabLocation(int index);
        void PaintBackground(Graphics g, Rectangle bounds);

        [System.Runtime.CompilerServices.SpecialName]
        ITabPainter TabPainter2();
    }
}
