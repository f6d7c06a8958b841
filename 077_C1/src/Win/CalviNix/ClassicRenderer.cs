/*
 * Paints command-bar items in the classic 3D look, covering backgrounds, check and image columns,
 * captions with shortcut text, drop-down captions, separators, icon frames and borders. Nearly
 * every method first gets a ClassicTheme from the link's command bar through ResolveRenderer, and
 * takes its colours and brushes from it. Item state and the command's Checked or Pressed flags
 * choose between raised and sunken ControlPaint borders and between normal and hot colours.
 * DrawItem fills the background first and then hands over to the base class's OnPaintLink.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Windows.Forms;

	internal class ClassicRenderer : MenuStyle
	{
		public override LookAndFeelEnum GetLookAndFeel()
		{
			return LookAndFeelEnum.Classic;
		}

		/// <summary>
		/// Returns 4 for every bar; the bar argument is not read.
		/// </summary>
		public override int GetItemHeight(ICommandTextStyle bar)
		{
			return 4;
		}

		public override void DrawItemImage(CalviNixLink link, Graphics g, Rectangle imageRect)
		{
			// DrawPinned gets the first chance to paint the image and is told whether the link is
			// pressed; when it returns true the image is already drawn and the normal path is
			// skipped.
			if (imageRect.IsEmpty || DrawPinned(link, g, imageRect, link.State == ItemStateEnum.Pressed))
				return;

			Rectangle size = imageRect;
			// Shrinks the box by one pixel on each side, so an 18x18 image rectangle becomes 16x16
			// at offset (+1, +1) before the image is fitted into it.
			size.Inflate(-1, -1);
			// FitImageToRect may make the bitmap transparent in place, and it narrows size to the
			// scaled, centred area that DrawImage then fills.
			Image Image = RendererFactory.FitImageToRect(link.Command.Image, link.Command.TransparentColor, ref size);

			// Image is null when the command has no image; nothing is drawn then.
			if (Image == null)
				return;
			if (link.Enabled)
				g.DrawImage(Image, size, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel);
			else
				MenuStyle.DrawDisabledImage(g, size, Image);
		}

		public override void DrawItemText(CalviNixLink link, Graphics g, Rectangle textRect)
		{
			ICommandTextStyle bar = link.CommandBar;
			Brush brush = null;
			// Shortcut text is drawn only when the command has a shortcut and ShowShortcut is set.
			bool acceleratorsVisible = (link.Command.Shortcut != Shortcut.None && link.Command.ShowShortcut);

			// isMenu holds the result of bar.IsRightToLeft(); it gates both the default-item font
			// and the shortcut text below.
			bool isMenu = bar.IsRightToLeft();
			Font linkFont = bar.Font;
			// A default item is drawn bold, or underlined if the bar font is already bold.
			if (isMenu && link.DefaultItem)
			{
				if (!bar.Font.Bold)
					linkFont = new Font(bar.Font, FontStyle.Bold);
				else if (!bar.Font.Underline)
					linkFont = new Font(bar.Font, FontStyle.Underline);
			}

			ClassicTheme render = this.ResolveRenderer((IStyledControl)bar) as ClassicTheme;
			// Picks the text brush by state; any state not listed here leaves brush null.
			switch (link.State)
			{
				case ItemStateEnum.Normal:
				case ItemStateEnum.Pressed:
				case ItemStateEnum.Open:
				case ItemStateEnum.Dragged:
					brush = render.GetTextBrush(render.GetForeColor());
					break;

				case ItemStateEnum.Hot:
					// A hot item uses the hot foreground colour only when isMenu is true and the
					// bar is not a C1MainMenu.
					if (bar is C1MainMenu)
						brush = render.GetTextBrush(render.GetForeColor());
					else if (isMenu)
						brush = render.GetTextBrush(render.GetForeHotColor());
					else
						brush = render.GetTextBrush(render.GetForeColor());
					break;
			}

			string Text = GetLinkText(link);
			switch (link.State)
			{
				case ItemStateEnum.Normal:
				case ItemStateEnum.Open:
				case ItemStateEnum.Dragged:
					// Disabled text is drawn embossed with ControlPaint.DrawStringDisabled against
					// the erase colour, so no brush is used.
					if (link.Enabled)
						g.DrawString(Text, linkFont, brush, textRect, bar.Style);
					else
						ControlPaint.DrawStringDisabled(g, Text, linkFont, render.GetEraseColor(), textRect, bar.Style);
					if (isMenu && acceleratorsVisible)
					{
						if (link.Enabled)
							g.DrawString(ShortcutText2.FormatShortcut(link.Command), bar.Font, brush, textRect, bar.Alignment2);
						else
							ControlPaint.DrawStringDisabled(g, ShortcutText2.FormatShortcut(link.Command), linkFont, render.GetGrayTextColor(), textRect, bar.Alignment2);
					}
					break;
				// Hot text is drawn with the brush whether or not the link is enabled.
				case ItemStateEnum.Hot:
					g.DrawString(Text, linkFont, brush, textRect, bar.Style);
					if (isMenu && acceleratorsVisible)
					{
						g.DrawString(ShortcutText2.FormatShortcut(link.Command), linkFont, brush, textRect, bar.Alignment2);
					}
					break;
				case ItemStateEnum.Pressed:
					// A pressed toolbar button moves its text one pixel right and down so it looks
					// pushed in, then jumps to the Normal case, since C# cases cannot fall
					// through.
					if (link.CommandBar is C1ToolBar && !isMenu) // button pressed
						textRect.Offset(1, 1);
					goto case ItemStateEnum.Normal;
			}
		}

		public override void DrawDropDownItem(CalviNixLink link, Graphics g, Rectangle textRect)
		{
			ICommandTextStyle bar = link.CommandBar;
			ClassicTheme render = this.ResolveRenderer((IStyledControl)bar) as ClassicTheme;

			Rectangle rect = link.Bounds;
			// Draws a 2-pixel sunken line through the vertical middle of the link, inset one pixel
			// on each side.
			ControlPaint.DrawBorder3D(g, rect.X + 1, rect.Y + (rect.Height / 2), rect.Width - 2, 2, Border3DStyle.SunkenOuter);

			// Centres the caption horizontally; with bounds X=10 and Width=100 and a 40-wide
			// caption, X becomes 10 + 30 = 40.
			textRect.X = rect.X + (rect.Width - textRect.Width) / 2;
			Brush brush = null;
			if (link.State == ItemStateEnum.Hot)
				brush = render.GetTextBrush(render.GetBackHotColor());
			else
				brush = render.GetBrush(render.GetEraseColor());

			// Filling behind the caption hides the middle part of the sunken line, so the text
			// sits in a gap in that line.
			g.FillRectangle(brush, textRect);

			if (link.State == ItemStateEnum.Hot)
				brush = render.GetTextBrush(render.GetForeHotColor());
			else
				brush = render.GetTextBrush(render.GetForeColor());

			g.DrawString(GetCaptionText(link), bar.Font, brush, textRect, CommandBarBase.CenteredNoPrefixFormat);
		}

		public override void DrawItemBackground(CalviNixLink link, Graphics g, Rectangle clipRect, Rectangle bounds)
		{
			ClassicTheme render = this.ResolveRenderer((IStyledControl)link.CommandBar) as ClassicTheme;

			Brush brush = render.GetBrush(render.GetEraseColor());
			// Erases the whole clip area first so that a fill or border from an earlier state does
			// not stay on screen.
			g.FillRectangle(brush, clipRect);

			// Checked or pressed commands get the light fill only in the Normal state.
			if (link.Command.Checked || link.Command.Pressed)
			{
				if (link.State == ItemStateEnum.Normal)
				{
					brush = render.GetBrush(render.GetLightColor());
					g.FillRectangle(brush, clipRect);
				}
			}
			// falsePressed makes a hot item on a trimmed C1MainMenu look sunken rather than
			// raised.
			bool falsePressed = link.CommandBar.IsTrimmed() && (link.CommandBar is C1MainMenu) && link.State == ItemStateEnum.Hot;
			// A raised border is used only for hot items that are not checked or pressed and not
			// falsePressed; pressed, open and dragged states, checked or pressed commands, and
			// falsePressed get a sunken border.
			if (link.State == ItemStateEnum.Hot && !(link.Command.Checked || link.Command.Pressed) && !falsePressed)
				ControlPaint.DrawBorder3D(g, clipRect, Border3DStyle.RaisedInner);
			else if ((link.State == ItemStateEnum.Pressed || link.State == ItemStateEnum.Open || link.Command.Checked ||
				link.Command.Pressed || link.State == ItemStateEnum.Dragged) || falsePressed)
				ControlPaint.DrawBorder3D(g, clipRect, Border3DStyle.SunkenOuter);
		}

		public override void DrawCheckArea(CalviNixLink link, Graphics g, Rectangle clipRect, int deltaX)
		{
			ClassicTheme render = this.ResolveRenderer((IStyledControl)link.CommandBar) as ClassicTheme;

			Rectangle bounds1 = clipRect;
			Rectangle checkRect = link.CheckRect;

			// radio is true for a CalviNixMenu bar with SeparateCheckBar set, where the check and
			// image columns sit side by side.
			bool radio = ((link.Bar is C1.Win.CalviNix.CalviNixMenu) && ((CalviNixMenu)link.Bar).SeparateCheckBar);

			if (link.Command.Checked || link.Command.Pressed)
			{
				if (link.State != ItemStateEnum.Hot)
				{
					Brush backgroundBrush = render.GetBrush(render.GetLightColor());
					g.FillRectangle(backgroundBrush, checkRect);
				}
				ControlPaint.DrawBorder3D(g, checkRect, Border3DStyle.SunkenOuter);
			}

			if (link.State == ItemStateEnum.Hot)
			{
				if (link.Command.HasPicture || link.Command.Checked || link.Command.Pressed)
				{
					if (link.Enabled)
					{
						if (!(link.Command.Checked || link.Command.Pressed) || radio)
							ControlPaint.DrawBorder3D(g, link.ImageRect, Border3DStyle.RaisedInner);

						// Side-by-side columns add their widths, while overlapping ones take the
						// wider plus 1; with ImageRect 16 and CheckRect 18 wide, delta is 34 or
						// 19.
						int delta = radio ? link.ImageRect.Width + link.CheckRect.Width : Math.Max(link.ImageRect.Width, link.CheckRect.Width) + 1;
						bounds1 = new Rectangle(clipRect.X + delta + 2, clipRect.Y, clipRect.Width - delta - 1, clipRect.Height);

						// For right-to-left bars the highlight keeps its left edge and is only
						// narrowed, which leaves the columns on the right uncovered.
						if (link.Bar.RightToLeft != RightToLeft.No)
						{
							bounds1 = new Rectangle(clipRect.X, clipRect.Y, clipRect.Width - delta - 1, clipRect.Height);
						}
					}
				}
				Brush brush = render.GetTextBrush(render.GetBackHotColor());
				g.FillRectangle(brush, bounds1);

				return;
			}
			// Reached only by links that are not hot, because the hot branch returns early; items
			// that are not recent get a very light fill when the theme has no tear-off brush.
			if (!link.IsRecent && render.GetTearOffBrush() == null)
			{
				Brush brush = render.GetBrush(ControlPaint.LightLight(render.GetEraseColor()));
				g.FillRectangle(brush, link.Bounds);
			}
		}

		public override void DrawSeparator(CalviNixLink link, Graphics g)
		{
			Rectangle rect = link.Bounds;
			ClassicTheme render = this.ResolveRenderer((IStyledControl)link.CommandBar) as ClassicTheme;
			// A hot separator in a menu whose bar reports IsHoverSuppressed gets the hot
			// background.
			if (link.IsSeparator && link.State == ItemStateEnum.Hot && link.CommandBar is C1.Win.CalviNix.CalviNixMenu && link.Bar.IsHoverSuppressed())
			{
				Brush brush = render.GetTextBrush(render.GetBackHotColor());
				g.FillRectangle(brush, link.Bounds);
			}

			// Word-wrapped bars get a vertical 2-pixel sunken line and the rest get a horizontal
			// one.
			if (link.CommandBar.IsWordWrap())
				ControlPaint.DrawBorder3D(g, rect.X + 1, rect.Y + 1, 2, rect.Height - 2, Border3DStyle.SunkenOuter);
			else
				ControlPaint.DrawBorder3D(g, rect.X + 1, rect.Y + 1, rect.Width - 2, 2, Border3DStyle.SunkenOuter);
		}

		public override void DrawIconFrame(CalviNixLink link, Graphics g, Rectangle bounds, bool isVert)
		{
			ClassicTheme render = this.ResolveRenderer((IStyledControl)link.CommandBar) as ClassicTheme;
			// In vertical mode a sunken line marks the left edge, or the right edge for
			// right-to-left bars.
			if (isVert)
			{
				if (link.Bar.RightToLeft == RightToLeft.No)
					ControlPaint.DrawBorder3D(g, bounds.X, bounds.Y + 1, 2, bounds.Height - 2, Border3DStyle.SunkenOuter);
				else
					ControlPaint.DrawBorder3D(g, bounds.Right - 1, bounds.Y + 1, 2, bounds.Height - 2, Border3DStyle.SunkenOuter);
			}

			Color color = link.Enabled ?
				render.GetForeColor() :
				render.GetGrayTextColor();

			MenuStyle.GetPenCache().DrawSeparatorLine(g, color, bounds);
		}

		public override void DrawToolBarBorder(C1ToolBar toolBar, Graphics g, Rectangle bounds)
		{
			ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.RaisedInner);
		}

		public override void DrawMenuBorder(CalviNixMenu menu, Graphics g, Rectangle bounds, GraphicsPath path)
		{
			ControlPaint.DrawBorder(g, bounds, SystemColors.Control, ButtonBorderStyle.Outset);
		}

		public override void DrawItemFrame(CalviNixLink link, Graphics g, Rectangle bounds)
		{
			ClassicTheme render = this.ResolveRenderer((IStyledControl)link.CommandBar) as ClassicTheme;
			Color color = link.Enabled ?
				render.GetForeColor() : render.GetGrayTextColor();
			MenuStyle.GetPenCache().DrawCross(g, color, bounds);
		}

		public override void DrawItem(CalviNixLink link, Graphics g, Rectangle clipRect)
		{
			// clipRect is passed as both the clip and the bounds.
			DrawItemBackground(link, g, clipRect, clipRect);
			base.OnPaintLink(link, g, clipRect, false);
		}
	}
}
