/*
 * Supplies designer hit areas for the margin lines of every visible preview page, with one glyph
 * per orientation. GetAreas maps each page's margin rectangles from document to client to
 * adorner-window coordinates and keeps those that overlap the preview area, which GetClipRect also
 * returns as the clip. The floatie built by MakeFloatie offers one button that opens the pane
 * margins form as a drop-down.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using C1.Util;
using C1.Win.FenleVel;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
	// Single instance for each margin orientation (left/right or top/bottom lines of all visible pages)
	internal class PageMarginGlyph : PaneGlyphBase
	{
		HideMarginsFlags _marginsType;

		public PageMarginGlyph(FenleVelDesignerBase designer, GlyphManager manager, HideMarginsFlags marginsType)
			: base(designer, manager)
		{
			_marginsType = marginsType;
		}

		public override string StatusText
		{
			get
			{
				// Any flag value other than exactly Vertical, including a combined one, yields the
				// horizontal status text.
				return _marginsType != HideMarginsFlags.Vertical ?
					DesignStrings.PreviewPane.Design.HorizontalPageMarginStatus :
					DesignStrings.PreviewPane.Design.VerticalPageMarginStatus;
			}
		}


		protected override Rectangle[] GetAreas()
		{
			if (Control == null)
				return null;

			// No areas are returned while the control hides margins for any orientation in this
			// glyph's flags.
			if ((Control.HideMarginsState & _marginsType) != 0)
				return null; 

			ArrayList areas = new ArrayList();
			Rectangle previewRect = ControlToAdornerWindow(Control.PreviewRectangle);

			for (int i = 0; i < Control.Pages.Count; i++)
			{
				if (Control.IsPageVisible(i))
				{
					RectangleF lRect, tRect, rRect, bRect;
					Control.GetPageMargins(i, out lRect, out tRect, out rRect, out bRect);

					Rectangle r1, r2;
					// Vertical selects the left and right margin rectangles; any other flag value
					// uses top and bottom.
					if ((_marginsType & HideMarginsFlags.Vertical) != 0)
					{
						r1 = Control.DocumentToClient(i, lRect);
						r2 = Control.DocumentToClient(i, rRect);
					}
					else
					{
						r1 = Control.DocumentToClient(i, tRect);
						r2 = Control.DocumentToClient(i, bRect);
					}

					r1 = ControlToAdornerWindow(r1);
					r2 = ControlToAdornerWindow(r2);
					// Empty rectangles, such as a zero-width margin, and ones lying outside the
					// preview area are skipped.
					if (r1.Width > 0  &&  r1.Height > 0  &&  r1.IntersectsWith(previewRect))
						areas.Add(r1);

					if (r2.Width > 0 && r2.Height > 0 && r2.IntersectsWith(previewRect))
						areas.Add(r2);

				}
			}
			return (Rectangle[])areas.ToArray(typeof(Rectangle));
		}


		protected override Rectangle GetClipRect()
		{
			if (Control == null)
				return Rectangle.Empty;

			return ControlToAdornerWindow(Control.PreviewRectangle);
		}


		protected override PopupFloatie MakeFloatie()
		{
			PopupFloatie floatie = new PopupFloatie(this);

			// Pane's Margins
			ToolStripButton btnPreviewPaneMargins = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneMargins);
			btnPreviewPaneMargins.ToolTipText = DesignStrings.PreviewPane.Design.MarginsToolTip;
			btnPreviewPaneMargins.Click += new EventHandler(btnPreviewPaneMargins_Click);
			floatie.Items.Add(btnPreviewPaneMargins);

			return floatie;
		}


		private void btnPreviewPaneMargins_Click(object sender, EventArgs e)
		{
			// The sender is the floatie button, which anchors the drop-down form.
			Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem, new PreviewPaneMarginsForm());
		}


	}
}
