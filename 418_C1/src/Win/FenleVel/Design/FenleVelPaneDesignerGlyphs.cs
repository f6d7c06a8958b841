/*
 * Glyphs that mark parts of a preview pane on the designer's adorner window: the whole client
 * area, each ruler, the page gaps and the visible page bodies. Each computes its areas from the
 * pane's current layout, converting pane client coordinates to adorner coordinates, and returns
 * nothing when there is no control. Most also supply status text and a floatie whose buttons open
 * settings forms as drop-downs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.FenleVel;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Base for glyphs on a pane. Designer casts without checking, so it throws unless the owning
	/// designer is a FenleVelPaneDesigner.
	/// </summary>
	internal abstract class PaneGlyphBase : CustomizableAreaGlyph
	{
		#region ** overridden
		public PaneGlyphBase(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
		}
		#endregion
		//---------------------------------------------------------------------
		#region ** object model
		public FenleVelPaneDesigner Designer
		{
			get
			{
				// The cast throws when the owning designer is of another type.
				return (FenleVelPaneDesigner)base.Designer;
			}
		}

		public FenleVelPane Control
		{
			get
			{
				return this.Designer.Control;
			}
		}
		#endregion
	}

	// the pane
	internal class PreviewPaneGlyph : GlyphBase
	{
		public PreviewPaneGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
		}

		/// <summary>
		/// One area covering the pane's whole client rectangle.
		/// </summary>
		protected override Rectangle[] GetAreas()
		{
			if (Control == null)
				return null;
			Rectangle[] ret = { ControlToAdornerWindow(Control.ClientRectangle) };
			return ret;
		}
	}

	// rulers
	internal class RulerGlyph : PaneGlyphBase
	{
		/// <summary>
		/// True for the vertical ruler, false for the horizontal; the pane designer creates one
		/// glyph of each kind.
		/// </summary>
		bool _vertical;

		public RulerGlyph(FenleVelDesignerBase designer, GlyphManager manager, bool vertical)
			: base(designer, manager)
		{
			_vertical = vertical;
		}

		public override string StatusText
		{
			get
			{
				return _vertical
					? DesignStrings.PreviewPane.Design.VerticalRulerStatus
					: DesignStrings.PreviewPane.Design.HorizontalRulerStatus;
			}
		}

		protected override Rectangle[] GetAreas()
		{
			if (Control == null)
				return null;
			return _vertical
				? new Rectangle[] { ControlToAdornerWindow(Control.VertRulerArea) }
				: new Rectangle[] { ControlToAdornerWindow(Control.HorzRulerArea) };
		}

        /// <summary>
        /// Floatie with a single rulers button that opens PreviewPaneRulersForm below it.
        /// </summary>
        protected override PopupFloatie MakeFloatie()
        {
            PopupFloatie f = new PopupFloatie(this);                     

            ToolStripButton btnPreviewPaneRulers = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneRulers);
            btnPreviewPaneRulers.ToolTipText = DesignStrings.PreviewPane.Design.EnableRulersToolTip;
            btnPreviewPaneRulers.Click += new EventHandler(btnPreviewPaneRulers_Click);
            f.Items.Add(btnPreviewPaneRulers);

            return f;
        }

        private void btnPreviewPaneRulers_Click(object sender, EventArgs e)
        {
            Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem, new PreviewPaneRulersForm());
        }
	}

	// page gaps
	internal class PageGapsGlyph : PaneGlyphBase
	{
		/// <summary>
		/// Passed to GetPageGaps to choose which gaps this glyph covers; one glyph exists per
		/// direction.
		/// </summary>
		bool _vertical;

		public PageGapsGlyph(FenleVelDesignerBase designer, GlyphManager manager, bool vertical)
			: base(designer, manager)
		{
			_vertical = vertical;
		}

        /// <summary>
        /// Floatie with one appearance button opening PreviewPaneAppearanceForm.
        /// </summary>
        protected override PopupFloatie MakeFloatie()
        {
            PopupFloatie f = new PopupFloatie(this);
            
            ToolStripButton btnPreviewPaneAppearance = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneAppearance);
            btnPreviewPaneAppearance.Click += new EventHandler(btnPreviewPaneAppearance_Click);
            btnPreviewPaneAppearance.ToolTipText = DesignStrings.PreviewPane.Design.AppearanceToolTip;
            f.Items.Add(btnPreviewPaneAppearance);

            return f;
        }

        private void btnPreviewPaneAppearance_Click(object sender, EventArgs e)
        {
            Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem, new PreviewPaneAppearanceForm());
        }

		public override string StatusText
		{
			get
			{
				return _vertical
					? DesignStrings.PreviewPane.Design.VerticalPagePaddingStatus
					: DesignStrings.PreviewPane.Design.HorizontalPagePaddingStatus;
			}
		}

		/// <summary>
		/// Clips gap areas to the page view area of the pane, so parts of gaps outside it are cut
		/// off.
		/// </summary>
		protected override Rectangle GetClipRect()
		{
			if (Control == null)
				return Rectangle.Empty;
			return ControlToAdornerWindow(Control.PreviewRectangle);
		}

		protected override Rectangle[] GetAreas()
		{
			if (Control == null)
				return null;
			// A null or empty gap list yields null, meaning no area; otherwise each gap is
			// converted on its own.
			Rectangle[] rc = Control.GetPageGaps(_vertical);
			if (rc == null || rc.Length <= 0)
				return null;
			Rectangle[] rcn = new Rectangle[rc.Length];
			for (int n = 0; n < rcn.Length; n++)
			{
				rcn[n] = ControlToAdornerWindow(rc[n]);
			}
			return rcn;
		}
	}

	// content/lines
	internal class PageBodyGlyph : PaneGlyphBase
	{
		public PageBodyGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
		}

        /// <summary>
        /// Floatie with layout/zoom and behaviour buttons, each opening its form.
        /// </summary>
        protected override PopupFloatie MakeFloatie()
        {
            PopupFloatie f = new PopupFloatie(this);

            ToolStripButton btnPreviewPaneLayout = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneLayout);
            btnPreviewPaneLayout.ToolTipText = DesignStrings.PreviewPane.Design.LayoutAndZoomToolTip;
            btnPreviewPaneLayout.Click += new EventHandler(btnPreviewPaneLayout_Click);
            f.Items.Add(btnPreviewPaneLayout);
            ToolStripButton btnPreviewPaneBehavior = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneBehavior);
            btnPreviewPaneBehavior.ToolTipText = DesignStrings.PreviewPane.Design.BehaviorToolTip;
            btnPreviewPaneBehavior.Click += new EventHandler(btnPreviewPaneBehavior_Click);
            f.Items.Add(btnPreviewPaneBehavior);

            return f;
        }

        private void btnPreviewPaneLayout_Click(object sender, EventArgs e)
        {
            Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem, new PreviewPaneLayoutForm());
        }

        private void btnPreviewPaneBehavior_Click(object sender, EventArgs e)
        {
            Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem, new PreviewPaneBehaviorForm());
        }

		public override string StatusText
		{
			get
			{
				return DesignStrings.PreviewPane.Design.PageBodyStatus;
			}
		}

		/// <summary>
		/// For each visible page, converts its body from document units to pane client and then
		/// adorner coordinates. It keeps the body only if it is non-empty and overlaps the page
		/// view area; for example, a page scrolled fully above the view fails IntersectsWith and is
		/// dropped. When none qualify, the result is an empty array, not null.
		/// </summary>
		protected override Rectangle[] GetAreas()
		{
			if (Control == null)
				return null;
			List<Rectangle> rcs = new List<Rectangle>();
			Rectangle rcpane = ControlToAdornerWindow(Control.PreviewRectangle);
			for (int i = 0; i < Control.Pages.Count; i++)
			{
				if (Control.IsPageVisible(i))
				{
					RectangleF rc;
					Control.GetPageBody(i, out rc);
					Rectangle rcclient = ControlToAdornerWindow(Control.DocumentToClient(i, rc));
					if (rcclient.Width > 0 && rcclient.Height > 0 && rcclient.IntersectsWith(rcpane))
						rcs.Add(rcclient);
				}
			}
			return rcs.ToArray();
		}

		/// <summary>
		/// Clips body areas to the page view area, as the gap glyphs do.
		/// </summary>
		protected override Rectangle GetClipRect()
		{
			if (Control == null)
				return Rectangle.Empty;
			return ControlToAdornerWindow(Control.PreviewRectangle);
		}
	}
}
