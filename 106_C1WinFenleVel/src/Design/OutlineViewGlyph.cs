/*
 * Gives the outline view control a glyph whose floatie holds two buttons, one opening an
 * appearance form and one a behavior form, both shown through Manager.ShowFormAsFloatieDropDown.
 */
using System;
using System.Windows.Forms;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
	internal class OutlineViewGlyph : CustomizableControlGlyph
	{
		public OutlineViewGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
		}
		public override string StatusText
		{
			get { return Strings.Outline.Design.StatusText; }
		}

		/// <summary>
		/// Called from Init when the glyph is added to a collection; the returned floatie is laid
		/// out there and becomes the Floatie property.
		/// </summary>
		protected override PopupFloatie MakeFloatie()
		{
			PopupFloatie pf = new PopupFloatie(this);
			ToolStripButton tsbAppearance = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneAppearance);

			tsbAppearance.Click += new EventHandler(btnOutlineViewAppearance_Click);
			tsbAppearance.ToolTipText = Strings.Outline.Design.AppearanceToolTip;

			pf.Items.Add(tsbAppearance);

			ToolStripButton tsbBehavior = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneBehavior);

			tsbBehavior.Click += new EventHandler(btnOutlineViewBehavior_Click);
			tsbBehavior.ToolTipText = Strings.Outline.Design.BehaviorToolTip;

			pf.Items.Add(tsbBehavior);

			return pf;
		}
		// Events

		private void btnOutlineViewAppearance_Click(object sender, EventArgs e)
		{

			// Each click builds a new form instance; sender is the clicked ToolStripItem, passed
			// on with the glyph and its floatie.
			Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new OutlineViewAppearanceForm());
		}

		private void btnOutlineViewBehavior_Click(object sender, EventArgs e)
		{
			Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new OutlineViewBehaviorForm());
		}

	}
}
