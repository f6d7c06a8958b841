/*
 * Holds ribbon bar colors for the default, expanded and hover states, each state table created
 * with the object so none starts null.
 */
using System.Drawing.Drawing2D;

namespace C1.Win.VisualStyles
{
    internal class Office2007RibbonBarColorTable
    {
        public Office2007RibbonBarStateColorTable Default = new Office2007RibbonBarStateColorTable();
        public Office2007RibbonBarStateColorTable Expanded = new Office2007RibbonBarStateColorTable();
        public Office2007RibbonBarStateColorTable Hover = new Office2007RibbonBarStateColorTable();
    }
}
