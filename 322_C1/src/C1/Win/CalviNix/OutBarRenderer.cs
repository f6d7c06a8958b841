/*
 * OutBarRenderer is the visual-style base that paints C1OutBar page titles and bodies. Derived
 * classes supply the title background and the toolbar scroll arrows. Title text and image are
 * drawn inside the page's stored TextRect and ImageRect, shifted one pixel when the page is
 * pressed. Border3DOutBarRenderer implements the two abstract parts with 3D borders and the shared
 * SysImages arrows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix
{
	#region OutBarRenderer
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class OutBarRenderer : VisualStyleRenderer
	{
		#region ** fields
		/// <summary>
		/// A single SysImages instance, created in the static constructor and shared by every
		/// renderer for drawing arrows.
		/// </summary>
		static private SysImages	_sysimg;
		#endregion

		#region ** ctor
		static OutBarRenderer()
		{
			_sysimg = new SysImages();
		}

		///<exclude/>
		public OutBarRenderer(VisualStyle style) : base(style)
		{
		}
		#endregion

		#region ** public props
		/// <summary>
		/// Gets the shared system images used to draw arrows.
		/// </summary>
		internal static SysImages SysImages
		{
			get	{ return _sysimg; }
		}
		#endregion

		#region ** public methods

		/// <summary>
		/// Draws the title text of a page.
		/// </summary>
		public virtual void DrawTitleText(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
		{
			// The position comes from the page's stored TextRect, and an empty rectangle means
			// there is nothing to draw.
			Rectangle rcTxt = page.TextRect;
			if (rcTxt.IsEmpty)
				return;

			// Rectangle is a struct, so the one-pixel pressed offset changes only this local copy,
			// not the page's TextRect.
			if (bar.IsPressed(page))
				rcTxt.Offset(1, 1);
			if (page.Enabled)
			{
				// Pressed or hot titles use TitleHiBrush, and the rest use TitleBrush. Disabled
				// pages are drawn with ControlPaint.DrawStringDisabled against the bar's
				// BackColor.
				if (bar.IsPressed(page) || bar.IsHot(page))
					g.DrawString(page.Text, bar.Font, bar.TitleHiBrush, 
						rcTxt, bar.CaptionFormat);
				else
					g.DrawString(page.Text, bar.Font, bar.TitleBrush, 
						rcTxt, bar.CaptionFormat);
			}
			else
				ControlPaint.DrawStringDisabled(g, page.Text, bar.Font, 
					bar.BackColor, rcTxt, bar.CaptionFormat);
		}

		/// <summary>
		/// Draws the title image of a page.
		/// </summary>
		public virtual void DrawTitleImage(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
		{
			Rectangle rcImg = page.ImageRect;
			if (rcImg.IsEmpty)
				return;
			if (bar.IsPressed(page))
				rcImg.Offset(1, 1);

			// The transparent color applies only to ImageList images. An explicit Image has
			// ImageIndex -1, because the Image setter resets it, so it gets Color.Empty.
			Color transColor = (page.ImageIndex < 0 || bar.ImageList == null) 
					? Color.Empty : bar.ImageList.TransparentColor;
			// rcImg is passed by reference, so the drawing uses whatever rectangle
			// FitImageToRectangle leaves. A null image or an empty rectangle skips the draw.
			Image img = FitImageToRectangle(page.Image, transColor, ref rcImg);
			if (img != null && !rcImg.IsEmpty)
				g.DrawImage(img, rcImg, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws the scroll arrows.
		/// </summary>
		public abstract void DrawToolbarScrollArrow(C1OutBar bar, Graphics g, Rectangle r,
			bool enabled, bool pressed, bool up, bool hot);

		/// <summary>
		/// Draws the title background of a page.
		/// </summary>
		public abstract void DrawTitleBackground(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r);

		/// <summary>
		/// Draws the background of a page.
		/// </summary>
		/// <returns>True if the background was drawn.</returns>
		public virtual bool DrawPageBackground(C1OutPage page, Graphics g, Rectangle r)
		{
			// Returns false when the page or the bar has a background image, or when the page is
			// not on a bar, so the caller falls back to base painting.
			if (page.BackgroundImage != null)
				return false;
			C1OutBar bar = page.Parent as C1OutBar;
			if (bar == null || (bar.BackgroundImage != null))
				return false;
			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(bar);
			Color bkColor = !page.BackColor.Equals(vsd.BackColor) ? page.BackColor : vsd.BackColor;
			Brush bkBrush;
			// A transparent color is resolved by walking up the parents to the first
			// non-transparent BackColor. If every ancestor is transparent, the color stays
			// transparent.
			if (bkColor == Color.Transparent)
			{
				Control ctl;
				for (ctl = page.Parent; ctl != null; ctl = ctl.Parent)
				{
					bkColor = ctl.BackColor;
					if (bkColor != Color.Transparent)
						break;
				}
			}
			bkBrush = vsd.CreateBrush(bkColor);
			g.FillRectangle(bkBrush, r);
			return true;
		}
		#endregion
	}
	#endregion
}

#region Border3DOutBarRenderer
internal class Border3DOutBarRenderer : OutBarRenderer
{
	///<exclude/>
	public Border3DOutBarRenderer(VisualStyle style) : base(style)
	{
	}

	///<exclude/>
	public override void DrawTitleBackground(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
	{
		// Pressed titles get a sunken outer border; the others get a raised inner one.
		if (bar.IsPressed(page))
			ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
		else
			ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
	}

	///<exclude/>
	public override void DrawToolbarScrollArrow(C1OutBar bar, Graphics g, Rectangle r,
		bool enabled, bool pressed, bool up, bool hot)
	{
		// A pressed arrow button is sunken, and its arrow is shifted one pixel right and down.
		if (pressed)
		{
			ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
			r.Offset(1, 1);
		}
		else
		{
			ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
		}
		// Enabled arrows use the bar's ForeColor, and disabled ones use GrayText.
		Color clrArrow = enabled 
				? bar.ForeColor
				: SystemColors.GrayText;
		if (up)
			OutBarRenderer.SysImages.DrawUpArrow(g, clrArrow, r);
		else
			OutBarRenderer.SysImages.DrawDownArrow(g, clrArrow, r);
	}
}
#endregion
