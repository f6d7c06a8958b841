/*
 * Draws one C1DockingTabPage of a docking tab, with variants that add hot and focused state and
 * then pressed state; DrawTabBackground paints the background, and HitTestTab checks a page
 * against bounds.
 */
using System.Drawing;

namespace C1.Win.CalviNix.Docking.Drawing {
    internal interface ITabPainter {
        void DrawTab(C1DockingTab dockingTab, Graphics g, C1DockingTabPage page, bool selected);
        void DrawTabWithFocus(C1DockingTab dockingTab, Graphics g, C1DockingTabPage page, bool selected, bool hot, bool focused);
        void DrawTabWithState(C1DockingTab dockingTab, Graphics g, C1DockingTabPage page, bool selected, bool hot, bool focused, bool pressed);
        void DrawTabBackground(C1DockingTab dockingTab, Graphics g, C1DockingTabPage page, bool selected, bool hot, bool focused);
        bool HitTestTab(C1DockingTabPage page, Graphics g, Rectangle bounds);
    }
}
