using System;
using System.Windows.Forms;
using C1.Util.Design;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
    /// <summary>
    /// Designer glyph whose popup floatie offers two buttons, each opening an outline view settings
    /// form as a drop-down from that floatie.
    /// </summary>
    internal class OutlineViewGlyph : CustomizableControlGlyph
    {
        public OutlineViewGlyph(FenleVelDesignerBase designer, GlyphManager manager)
            : base(designer, manager)
        {
        }

        public override string StatusText
        {
            get
            {
                // Every instance returns the same outline status string from the shared design
                // strings.
                return DesignStrings.Outline.Design.StatusText;
            }
        }

        /// <summary>
        /// Builds the popup with this glyph as its owner and adds the appearance button before the
        /// behavior button, so that is their order in the floatie.
        /// </summary>
        protected override PopupFloatie MakeFloatie()
        {
            PopupFloatie floatie = new PopupFloatie(this);

            ToolStripButton btnOutlineViewAppearance = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneAppearance);
            btnOutlineViewAppearance.Click += btnOutlineViewAppearance_Click;
            btnOutlineViewAppearance.ToolTipText = DesignStrings.Outline.Design.AppearanceToolTip;
            floatie.Items.Add(btnOutlineViewAppearance);

            ToolStripButton btnOutlineViewBehavior = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneBehavior);
            btnOutlineViewBehavior.Click += btnOutlineViewBehavior_Click;
            btnOutlineViewBehavior.ToolTipText = DesignStrings.Outline.Design.BehaviorToolTip;
            floatie.Items.Add(btnOutlineViewBehavior);

            return floatie;
        }

        private void btnOutlineViewAppearance_Click(object sender, EventArgs e)
        {
            // Creates a new form on each click and passes the clicked button as the drop-down's
            // item; the as cast yields null if the sender is not a ToolStripItem.
            Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem, new OutlineViewAppearanceForm());
        }

        private void btnOutlineViewBehavior_Click(object sender, EventArgs e)
        {
            // Follows the appearance handler, but opens the behavior form instead.
            Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem, new OutlineViewBehaviorForm());
        }
    }
}
