/*
 * Holds tab panel colors: per-state tables for hover, default and selected tabs, plus gradients
 * for the tab strip and panel backgrounds and a panel border color.
 */
using System.Drawing;

namespace C1.Win.VisualStyles
{
    internal class Office2007TabColorTable
    {
        public Office2007TabItemStateColorTable Hover = new Office2007TabItemStateColorTable();
        public Office2007TabItemStateColorTable Default = new Office2007TabItemStateColorTable();
        public Office2007TabItemStateColorTable Selected = new Office2007TabItemStateColorTable();
        public LinearGradientColorTable TabBackground = new LinearGradientColorTable();
        public LinearGradientColorTable TabPanelBackground = new LinearGradientColorTable();
        public Color TabPanelBorder = Color.Empty;
    }

    /// <summary>
    /// Colors for one tab state: top and bottom background gradients, two border colors and a text
    /// color, the colors starting as Color.Empty.
    /// </summary>
    internal class Office2007TabItemStateColorTable
    {
        public LinearGradientColorTable TopBackground = new LinearGradientColorTable();
        public LinearGradientColorTable BottomBackground = new LinearGradientColorTable();
        public Color InnerBorder = Color.Empty;
        public Color OuterBorder = Color.Empty;
        public Color ForeColor = Color.Empty;
    }
}
