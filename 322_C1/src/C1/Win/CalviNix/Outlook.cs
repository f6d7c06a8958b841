/*
 * Paints the caption buttons and scroll arrows of a C1OutBar in three styles. Each style is an
 * OutBarRenderer subclass that overrides the same drawing hooks. The classic renderer uses 3D
 * control borders. The themed one draws the system push-button part through a ThemeHelper that it
 * owns and disposes. The Office 2007 one takes gradient and border colors from the bar's
 * VsdOffice2007 style descriptor. In every style a pressed state takes precedence over hot, and
 * disabled arrows use the gray text color.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Draws a raised inner border when idle and a sunken outer one when pressed; no hot state is
	/// drawn.
	/// </summary>
	class ClassicOutBarRenderer : OutBarRenderer
	{
		public ClassicOutBarRenderer(VisualStyle visualStyle) : base(visualStyle) {}

		public override void DrawTitleBackground(C1OutBar bar, C1OutPage page, Graphics graph, Rectangle rect)
		{
			if (bar.IsPressed(page))
				ControlPaint.DrawBorder3D(graph, rect, Border3DStyle.SunkenOuter);
			else
				ControlPaint.DrawBorder3D(graph, rect, Border3DStyle.RaisedInner);
		}

		public override void DrawToolbarScrollArrow(C1OutBar owner, Graphics graph, Rectangle rectangle,
			bool isEnabled, bool isPressed, bool up, bool isHot)
		{
			if (isPressed)
			{
				ControlPaint.DrawBorder3D(graph, rectangle, Border3DStyle.SunkenOuter);
				// Moving the arrow one pixel right and down inside the sunken border makes the
				// pressed button look pushed in.
				rectangle.Offset(1, 1);
			}
			else
				ControlPaint.DrawBorder3D(graph, rectangle, Border3DStyle.RaisedInner);

			Color color = isEnabled ? owner.ForeColor : SystemColors.GrayText;
			if (up)
				SysImages.DrawUpArrow(graph, color, rectangle);
			else
				SysImages.DrawDownArrow(graph, color, rectangle);
		}
	}

	class ThemedOutBarRenderer : OutBarRenderer
	{
		/// <summary>
		/// Owned by this renderer and released in Dispose.
		/// </summary>
		ThemeHelper _wt = new ThemeHelper();
		public ThemedOutBarRenderer(VisualStyle visualStyle) : base(visualStyle) {}

		public override void Dispose()
		{
			((IDisposable)_wt).Dispose();
		}

		public bool HasThemeSupport
		{
			get { return (ThemeHelper.IsThemed); }
		}

		/// <summary>
		/// Returns true, while the Office 2007 renderer returns false because it does not need the
		/// whole bar invalidated.
		/// </summary>
		public override bool DependsOnThemes()
		{
			return true;
		}

		public override void DrawTitleBackground(C1OutBar bar, C1OutPage page, Graphics graph, Rectangle rect)
		{
			// A disabled page keeps the normal state, not a disabled one. For enabled pages,
			// pressed is checked before hot.
			ButtonPart stateEx = ButtonPart.ThemeStateNormal;
			if (page.Enabled)
			{
				if (bar.IsPressed(page))
					stateEx = ButtonPart.ThemeStatePressed;
				else if (bar.IsHot(page))
					stateEx = ButtonPart.ThemeStateHot;
			}
			_wt.DrawBackgroundOnGraphics(graph, rect, 1 /*BP_PUSHBUTTON*/, (int)stateEx, CLASSES.BUTTON);
		}

		public override void DrawToolbarScrollArrow(C1OutBar bar, Graphics graph, Rectangle rect,
			bool enabled, bool pressed, bool up, bool hot)
		{
			ButtonPart buttonEx = ButtonPart.ThemeStateNormal;
			// The else binds to the inner if, so hot is only consulted for an enabled arrow that
			// is not pressed.
			if (enabled)
				if (pressed)
					buttonEx = ButtonPart.ThemeStatePressed;
				else if (hot)
					buttonEx = ButtonPart.ThemeStateHot;

			_wt.DrawBackgroundOnGraphics(graph, rect, 1 /*BP_PUSHBUTTON*/, (int)buttonEx, CLASSES.BUTTON);
			Color color = enabled ? bar.ForeColor : SystemColors.GrayText;

			if (up)
				SysImages.DrawUpArrow(graph, color, rect);
			else
				SysImages.DrawDownArrow(graph, color, rect);
		}
	}

	/// <summary>
	/// Adds nothing to the Office 2007 renderer, so both paint the same way.
	/// </summary>
	class Office2007ClassicOutBarRenderer : Office2007OutBarRenderer
	{
		public Office2007ClassicOutBarRenderer(VisualStyle visualStyle) : base(visualStyle) {}
	}

	class Office2007OutBarRenderer : OutBarRenderer
	{
		public Office2007OutBarRenderer(VisualStyle visualStyle) : base(visualStyle) {}

		public override bool DependsOnThemes()
		{
			return false; // no need to invalidate whole bar
		}

		/// <summary>
		/// Maps the button flags to a toolbar state for the color lookup. Disabled takes precedence
		/// over everything, then pressed, then hot; otherwise the state is normal.
		/// </summary>
		TOOLBAR ToolbarState(bool enabled, bool pressed, bool hot)
		{
			TOOLBAR state = TOOLBAR.TS_NORMAL;
			if (enabled)
			{
				if (pressed)
					state = TOOLBAR.TS_PRESSED;
				else if (hot)
					state = TOOLBAR.TS_HOT;
			}
			else
				state = TOOLBAR.TS_DISABLED;
			return state;
		}

		public override void DrawTitleBackground(C1OutBar bar, C1OutPage page, Graphics graph, Rectangle rect)
		{
			VsdOffice2007 desc = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			VsdOffice2007.BtnColors clr = desc.GetBtnColors(ToolbarState(page.Enabled, bar.IsPressed(page), bar.IsHot(page)));

			if (desc.IsLegacyLayout)
			{
				// The gradient is built for a rectangle one pixel higher than the one the border
				// is drawn on, so the color bands sit a pixel up.
				Rectangle clientRect = rect;
				clientRect.Offset(0, -1);
				Brush mainBrush = desc.CreateTopDownBrush(clr, clientRect, false);

				VsdOffice2007.BtnColors.ThemedBorder newBtnBrd = new VsdOffice2007.BtnColors.ThemedBorder();
				newBtnBrd.Color = desc.NavBarColor.BorderColor;
				// An empty or transparent navigation border color gives a zero-width border. Any
				// other color gives one pixel on every side.
				newBtnBrd.Thickness = new Padding(newBtnBrd.Color.IsEmpty || (newBtnBrd.Color == Color.Transparent) ? 0 : 1);
				CommandBarRenderer.DrawThemedBorder(graph, rect, mainBrush, newBtnBrd, desc.BarColors.ThemedCorners);
				return;
			}

			Brush bgBrush = desc.CreateTopDownBrush(clr, rect, false);

			// Captions other than the selected one grow by one pixel, unless they touch the bar's
			// bottom. This makes neighboring captions overlap and share a single border line.
			if (page != bar.SelectedPage && rect.Bottom != bar.ClientRectangle.Bottom)
				rect.Height += 1;

			graph.FillRectangle(bgBrush, rect);
			// Descriptors that are an Office2007ThemeRenderer get no inner three-sided border,
			// only the glow border drawn below.
			if (!(desc is Office2007ThemeRenderer))
				BorderPainter.DrawThreeSidedBorder(graph, rect, desc.CreatePen(clr.InnerBorder));

			Color clrBrd = desc.NavBarColor.BorderColor;
			BorderPainter.DrawGlowBorder(graph, rect, desc.CreatePen(clrBrd), clrBrd, true);
		}

		public override void DrawTitleText(C1OutBar owner, C1OutPage page, Graphics graph, Rectangle rect)
		{
			Rectangle strRect = page.TextRect;
			if (strRect.IsEmpty)
				return;

			VsdOffice2007 desc = GetStyleDescriptorAndCheck(owner) as VsdOffice2007;
			VsdOffice2007.BtnColors clr = desc.GetBtnColors(ToolbarState(page.Enabled, owner.IsPressed(page), owner.IsHot(page)));
			Brush textBrush = desc.CreateForeBrush(clr.Text);

			// In the current layout, disabled text is embossed using the bar's back color. The
			// legacy layout keeps the state's own text brush, which carries the disabled colors.
			if (page.Enabled || desc.IsLegacyLayout)
				graph.DrawString(page.Text, owner.Font, textBrush, strRect, owner.CaptionFormat);
			else
				ControlPaint.DrawStringDisabled(graph, page.Text, owner.Font, owner.BackColor, strRect, owner.CaptionFormat);
		}

		public override void DrawTitleImage(C1OutBar owner, C1OutPage page, Graphics graph, Rectangle rect)
		{
			Rectangle imgRect = page.ImageRect;
			if (imgRect.IsEmpty)
				return;

			// The image list's transparent color applies only when the page uses an image index
			// and a list is set; otherwise Color.Empty is passed.
			Color clrTransparentColor = ((page.ImageIndex >= 0) && (owner.ImageList != null)) ? owner.ImageList.TransparentColor : Color.Empty;
			// imgRect is passed by ref and checked again afterwards, because drawing uses the
			// bounds the call returns.
			Image img = VisualStyleRenderer.FitImageToRectangle(page.Image, clrTransparentColor, ref imgRect);
			if (img != null && !imgRect.IsEmpty)
				graph.DrawImage(img, imgRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
		}

		public override void DrawToolbarScrollArrow(C1OutBar owner, Graphics graphics, Rectangle bounds,
			bool enabled, bool pressed, bool up, bool hot)
		{
			VsdOffice2007 desc = GetStyleDescriptorAndCheck(owner) as VsdOffice2007;
			VsdOffice2007.BtnColors clr = desc.GetBtnColors(ToolbarState(enabled, pressed, hot));
			Brush bgBrush = desc.CreateTopDownBrush(clr, bounds, false);
			graphics.FillRectangle(bgBrush, bounds);

			Color arrowColor = enabled ? owner.ForeColor : SystemColors.GrayText;
			if (up)
				SysImages.DrawUpArrow(graphics, arrowColor, bounds);
			else
				SysImages.DrawDownArrow(graphics, arrowColor, bounds);

			// The one-pixel growth affects only the border, not the fill already drawn. It is
			// skipped when the arrow's bottom lines up with the selected page's caption or with
			// the bar's bottom.
			if (bounds.Bottom != owner.SelectedPage.CaptionRect.Bottom)
				if (bounds.Bottom != owner.ClientRectangle.Bottom)
					bounds.Height += 1;

			Color clrBrd = desc.NavBarColor.BorderColor;
			BorderPainter.DrawGlowBorder(graphics, bounds, desc.CreatePen(clrBrd), clrBrd, true);
		}
	}
}
