/*
 * Holds quick access toolbar colors per state: the outer table creates active, inactive and
 * standalone state tables, and each state table holds three border colors and two background
 * gradients.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.VisualStyles
{
    internal class Office2007QuickAccessToolbarColorTable
    {
        public Office2007QuickAccessToolbarStateColorTable Active = new Office2007QuickAccessToolbarStateColorTable();
        public Office2007QuickAccessToolbarStateColorTable Inactive = new Office2007QuickAccessToolbarStateColorTable();
        public Office2007QuickAccessToolbarStateColorTable Standalone = new Office2007QuickAccessToolbarStateColorTable();
    }

    internal class Office2007QuickAccessToolbarStateColorTable
    {
        public Color InnerBorderColor = Color.Empty;
        public Color MiddleBorderColor = Color.Empty;
        public Color OutterBorderColor = Color.Empty;
        /// <summary>
        /// Both gradients stay null until assigned, unlike the border colors, which start as
        /// Color.Empty.
        /// </summary>
        public LinearGradientColorTable TopBackground;
        public LinearGradientColorTable BottomBackground;
    }
}
