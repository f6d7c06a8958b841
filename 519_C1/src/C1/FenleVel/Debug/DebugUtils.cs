/*
 * Builds a one-line text caption for a render fragment, giving its render object, its index in
 * that object, its page and its bounds, and walks a fragment's children depth-first.
 */
using System;

namespace C1.FenleVel.Debug
{
    public class DebugUtils
    {
        public static void WriteLine(string s)
        {
        }

        public static void WriteLine(string formatMask, params object[] args)
        {
        }

        public static string GetRenderFragmentCaption(RenderFragment rf)
        {
            // The page part reads NULL when the fragment has no page area; otherwise it gives the
            // page number and the page's X and Y. Bounds follow in Left, Top, Width, Height order.
            return string.Format("RO: {0}; Index: {1}; Page: {2}; Bounds: {3}, {4}, {5}, {6}",
                rf.RenderObject.ToString(),
                rf.IndexInRenderObject,
                rf.PageArea == null ? "NULL" : string.Format("No: {0}, X={1}, Y={2}", rf.PageArea.Page.PageNo, rf.PageArea.Page.X, rf.PageArea.Page.Y),
                rf.Bounds.Left,
                rf.Bounds.Top,
                rf.Bounds.Width,
                rf.Bounds.Height);
        }

        public static void DumpFragment(string caption, RenderFragment rf, int level)
        {
            // Leaf fragments end the recursion. Each child is visited with a null caption and a
            // level one deeper.
            if (!rf.HasChildren)
                return;

            foreach (RenderFragment child in rf.Children)
                DumpFragment(null, child, level + 1);
        }
    }
}
