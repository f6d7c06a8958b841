/*
 * Gives the designer a glyph for a thumbnail view, with its status text and a popup floatie
 * holding two toolbar buttons. Clicking either button shows a new appearance or behavior form as a
 * drop-down attached to the floatie through the glyph manager.
 */
using System;
using System.Windows.Forms;
using C1.FenleVel;
using C1.Util.Design.Floaties;
using C1.Util.Design;

namespace C1.Win.FenleVel.Design
{
	internal class ThumbnailViewGlyph : CustomizableControlGlyph
    {
        public ThumbnailViewGlyph(FenleVelDesignerBase designer, GlyphManager manager) : base(designer, manager)
        {
        }

		public override string StatusText
		{
			get
			{
				// Localized text shown while this glyph is active.
				return Strings.Thumbnails.Design.StatusText;
			}
		}

        protected override PopupFloatie MakeFloatie()
        {
            PopupFloatie result = new PopupFloatie(this);

            // The image is shared with the preview pane glyph; the thumbnail-specific tooltip
            // tells the two buttons apart.
            ToolStripButton btnAppearance = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneAppearance);
            btnAppearance.Click += new EventHandler(btnThumbnailViewAppearance_Click);
            btnAppearance.ToolTipText = Strings.Thumbnails.Design.AppearanceToolTip;
            result.Items.Add(btnAppearance);

            ToolStripButton btnBehavior = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneBehavior);
            btnBehavior.Click += new EventHandler(btnThumbnailViewBehavior_Click);
            btnBehavior.ToolTipText = Strings.Thumbnails.Design.BehaviorToolTip;
            result.Items.Add(btnBehavior);

            return result;
        }

        /// <summary>
        /// The sender is used as the anchor item, so the form opens from the button that was
        /// clicked.
        /// </summary>
        private void btnThumbnailViewAppearance_Click(object sender, EventArgs e)
        {
            Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new ThumbnailViewAppearanceForm());
        }

        private void btnThumbnailViewBehavior_Click(object sender, EventArgs e)
        {
            // A fresh behavior form is created on every click.
            Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new ThumbnailViewBehaviorForm());
        }
}
}
