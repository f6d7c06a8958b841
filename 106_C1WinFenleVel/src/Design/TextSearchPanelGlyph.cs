/*
 * Gives the designer a glyph for a text search panel, with its status text and a popup floatie
 * holding two toolbar buttons. Each button opens its own settings form, for appearance or for
 * behavior, as a drop-down attached to the floatie through the glyph manager.
 */
using System;
using System.Windows.Forms;
using C1.FenleVel;
using C1.Util.Design.Floaties;
using C1.Util.Design;

namespace C1.Win.FenleVel.Design
{
	internal class TextSearchPanelGlyph : CustomizableControlGlyph
    {
        public TextSearchPanelGlyph(FenleVelDesignerBase designer, GlyphManager manager) : base(designer, manager)
        {
        }

		public override string StatusText
		{
			get
			{
				// Localized text shown while this glyph is active.
				return Strings.TextSearch.Design.StatusText;
			}
		}

        protected override PopupFloatie MakeFloatie()
        {
            PopupFloatie result = new PopupFloatie(this);

            // Borrows the preview pane's appearance image from the designer base; only the tooltip
            // names the search panel.
            ToolStripButton btnAppearance = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneAppearance);
            btnAppearance.Click += new EventHandler(btnTextSearchPanelAppearance_Click);
            btnAppearance.ToolTipText = Strings.TextSearch.Design.AppearanceToolTip;
            result.Items.Add(btnAppearance);

            ToolStripButton btnBehavior = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneBehavior);
            btnBehavior.Click += new EventHandler(btnTextSearchPanelBehavior_Click);
            btnBehavior.ToolTipText = Strings.TextSearch.Design.BehaviorToolTip;
            result.Items.Add(btnBehavior);

            return result;
        }

        /// <summary>
        /// The clicked button is passed as the anchor item, so the appearance form drops down from
        /// it; each click builds a new form.
        /// </summary>
        private void btnTextSearchPanelAppearance_Click(object sender, EventArgs e)
        {
            Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new TextSearchPanelAppearanceForm());
        }

        private void btnTextSearchPanelBehavior_Click(object sender, EventArgs e)
        {
            // Same drop-down path as the appearance button, with the behavior form instead.
            Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new TextSearchPanelBehaviorForm());
        }
}
}
