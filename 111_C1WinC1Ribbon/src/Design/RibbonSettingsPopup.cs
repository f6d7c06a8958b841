/*
 * Builds a design-time popup toolbar for a ribbon control host that is off by default and has a
 * fixed size. BuildPopupItems creates the popup and adds two buttons. Each button's click opens a
 * further floatie on the same popup, anchored at the clicked button and given the host component.
 * One button opens a text-settings command and the other opens a misc-settings editor.
 */
namespace C1.Win.C1Ribbon.Design
{
  using C1.Util.Design.Floaties;
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;

  internal class RibbonSettingsPopup : FloatieDesigner
  {
    private RibbonControlHost host;

    internal RibbonSettingsPopup(RibbonControlHost host)
      : base(host)
    {
      this.host = host;
    }

    protected override bool IsEnabledByDefault()
    {
      return false;
    }

    protected override bool IsResizable()
    {
      return false;
    }

    /// <summary>
    /// Each call assigns a new popup to the inherited field and subscribes to its help-visibility
    /// event before any buttons are added.
    /// </summary>
    internal override void BuildPopupItems()
    {
      this.popup = (PopupFloatie) new C1.Util.Design.Floaties.PopupFloatie((C1.Util.Design.Floaties.IFloatieHost) this);
      this.popup.HelpVisibleChanged += new EventHandler(this.OnHelpVisibleChanged);
      this.SetupPopup(true);
      ToolStripButton toolStripButton1 = new ToolStripButton();
      toolStripButton1.Image = ButtonImages.TextSettingsImage();
      toolStripButton1.Click += new EventHandler(this.OnTextSettingsClick);
      toolStripButton1.ToolTipText = C1.Win.C1Ribbon.Localization.Strings.MiscStrings.TextSettings;
      this.popup.Items.Add((ToolStripItem) toolStripButton1);
      ToolStripButton toolStripButton2 = new ToolStripButton();
      toolStripButton2.Image = ButtonImages.MiscSettingsImage();
      toolStripButton2.Click += new EventHandler(this.OnMiscSettingsClick);
      toolStripButton2.ToolTipText = C1.Win.C1Ribbon.Localization.Strings.MiscStrings.MiscSettings;
      this.popup.Items.Add((ToolStripItem) toolStripButton2);
    }

    private void OnTextSettingsClick(object sender, EventArgs e)
    {
      // The sender is cast with as, so a sender that is not a ToolStripItem gives the floatie a
      // null anchor.
      DesignerHelper.Instance().ShowFloatie((FloatieBase) this.popup, sender as ToolStripItem, (FloatieCallback) new TextSettingsCommand(this.hostComponent));
    }

    private void OnMiscSettingsClick(object sender, EventArgs e)
    {
      DesignerHelper.Instance().ShowFloatie((FloatieBase) this.popup, sender as ToolStripItem, (FloatieCallback) new MiscFloatieEditor((Component) this.hostComponent));
    }
  }
}
