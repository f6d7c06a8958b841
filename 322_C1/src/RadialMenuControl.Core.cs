// Written from its callers (C1RadialMenu creates it; its Draw and Events parts read these members): the state of the
// radial menu's window, which stands in no part.
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Styles.RadialMenu;

internal partial class RadialMenuControl
{
    /// <summary>
    /// Gets or sets the super tooltip that shows the items' tooltips; the menu's own tooltip is used without it.
    /// </summary>
    public C1SuperTooltipBase SuperTooltip { get; set; }
}
