/*
 * Holds static debugging helpers for render fragments: GetRenderFragmentCaption builds a one-line
 * text description of a fragment, and DumpFragment recurses through a fragment's children, raising
 * level by one for each step down.
 */
using System;
using C1.FenleVel;
using System.Windows;

namespace C1.FenleVel.Debug
{
    public class DebugUtils
    {
        public static void WriteLine(String s)
        {
        }

        public static void WriteLine(String formatMask, params Object[] args)
        {
        }

        public static string GetRenderFragmentCaption(RenderFragment rf)
        {
            return String.Format("RO: {0}; Index: {1}; Page: {2}; Bounds: {3}, {4}, {5}, {6}",
                rf.RenderObject.ToString(),
                rf.IndexInRenderObject,
                rf.PageArea == null ? "NULL" : String.Format("No: {0}, X={1}, Y={2}", rf.PageArea.Page.PageNo, rf.PageArea.Page.X, rf.PageArea.Page.Y),
                rf.Bounds.Left, rf.Bounds.Top, rf.Bounds.Width, rf.Bounds.Height);
        }

        public static void DumpFragment(string caption, RenderFragment rf, int level)
        {
            if (rf.HasChildren)
            {
                foreach (RenderFragment rfc in rf.Children)
                {
                    DebugUtils.DumpFragment(null, rfc, level + 1);
                }
            }
        }
    }
}
