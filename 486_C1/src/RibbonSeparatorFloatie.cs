/*
 * Provides a design-time floatie for a ribbon separator, which builds the inherited menu and then
 * adds the quick access toolbar add and remove buttons.
 */
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization.DesignStrings;

internal class RibbonSeparatorFloatie: RibbonItemDesigner
{
    internal RibbonSeparatorFloatie(RibbonSeparator source)
        : base(source)
    {
    }

    internal override Point GetFloatieLocation()
    {
        Rectangle r = this.designer.DesignSurface.GetBounds(this.Item.XRibbonElement);
        // Anchors the popup 7 pixels above the separator's bottom edge; bounds at y 100 with
        // height 30 give surface y 123 before conversion to screen coordinates.
        return this.designer.DesignSurface.PointToScreen(new Point(r.X, r.Y + r.Height - 7));
    }

    internal override void CreateFloatie()
    {
        this.floatie = new PopupFloatie(this);
        this.floatie.HelpVisibleChanged += this.OnHelpVisibleChanged;
        
        this.BuildMenu(false);

        this.addToQatButton = new ToolStripButton();
        this.addToQatButton.Image = ImageUtil.AddToQat;
        this.addToQatButton.Click += this._btnAddToQat_Click;
        this.addToQatButton.ToolTipText = MiscStrings.AddToQuickAccessToolbar;
        this.floatie.Items.Add(this.addToQatButton);

        this.removeFromQatButton = new ToolStripButton();
        this.removeFromQatButton.Image = ImageUtil.RemoveFromQat;
        this.removeFromQatButton.Click += this._btnAddToQatMidPage_Click;
        this.removeFromQatButton.ToolTipText = MiscStrings.RemoveFromQat;
        this.floatie.Items.Add(this.removeFromQatButton);
    }
}
