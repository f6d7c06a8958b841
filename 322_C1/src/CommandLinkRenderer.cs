using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

internal class CommandLinkRenderer : CommandBarRenderer {
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandLinkRenderer"/> class.
		/// </summary>
		/// <param name="style">The <see cref="VisualStyle"/> to use for the rendering.</param>
		public CommandLinkRenderer(VisualStyle style) : base(style) {
		}

		/// <summary>
		/// Gets the delimitter width for the <see cref="CommandLinkRenderer"/> object for the specific
		/// <see cref="ICalviNixBar"/> derived object.
		/// </summary>
		/// <param name="bar">A <see cref="ICalviNixBar"/> derived object used to determine the delimiter width.</param>
		/// <returns>The integer<b>4</b>.</returns>
		public override int GetDelimiterWidth(ICalviNixBar bar) {
			return 4;
		}

		/// <summary>
		/// Draws the command's picture.
		/// </summary>
		/// <param name="cl">A <see cref="CalviNixLink"/> object used to paint the image.</param>
		/// <param name="g"> A <see cref="System.Drawing.Graphics"/> object that is the graphic in which the drawing occurs. </param>
		/// <param name="rect"> A rectangle that represents the area  that the image occupies.</param>
		public override void DrawCommandPicture(CalviNixLink cl, Graphics g, Rectangle rect) {
			// A true return from DrawCommandIcon means an icon was already drawn, so the bitmap
			// path below is skipped; an empty rectangle draws nothing at all.
			if (rect.IsEmpty || DrawCommandIcon(cl, g, rect, cl.State == ItemStateEnum.Pressed))
				return;
			Rectangle imageRect = rect;
			// Shrinking by one pixel on each side keeps the picture off the 3D border drawn around
			// the button, e.g. a 20x20 cell yields an 18x18 image area.
			imageRect.Inflate(-1, -1);
			Image image;
			// FitImageToRectangle may adjust imageRect through the ref parameter, so the drawing
			// below must use the rectangle as it comes back.
			image = VisualStyleRenderer.FitImageToRectangle(cl.Command.Image, cl.Command.GetEffectiveTransparentColor(), ref imageRect);
			if (cl.Enabled)
				g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
			else
				CommandBarRenderer.DrawDisabledImage(g, imageRect, image);
		}

		/// <summary>
		/// Draws the command's text.
		/// </summary>
		/// <param name="cl">A <see cref="CalviNixLink"/> object used to the paint the image.</param>
		/// <param name="g"> A <see cref="System.Drawing.Graphics"/> object that is the graphic in which the drawing occurs. </param>
		/// <param name="rect"> A rectangle that represents the area that the image occupies.</param>
		public override void DrawCommandText(CalviNixLink cl, Graphics g, Rectangle rect) {
			ICalviNixBar bar = cl.CommandBar;
			Brush foreBrush = null;
			bool bShortCutVisible = (cl.Command.Shortcut != Shortcut.None) && cl.Command.ShowShortcut;
			bool bBarLikeMenu = bar.BarLikeMenu;
			Font font = bar.Font;
			bool ownFont = false;
			// A default item in a menu-like bar is emphasised: bold, or underlined if the bar font
			// is already bold; a bold and underlined font gets no extra mark.
			if (bBarLikeMenu && cl.DefaultItem) {
				if (!bar.Font.Bold) {
					font = new Font(bar.Font, FontStyle.Bold);
					ownFont = true;
				} else if (!bar.Font.Underline) {
					font = new Font(bar.Font, FontStyle.Underline);
					ownFont = true;
				}
			}

			// The cast yields null for a descriptor that is not classic, and every color lookup
			// below then fails, so this renderer expects a classic style descriptor.
			ClassicStyleDescriptor descriptor = GetStyleDescriptorAndCheck(bar) as ClassicStyleDescriptor;

			// Pressed, Open and Dragged share the normal text color; only Hot changes it, and a
			// state outside these cases leaves foreBrush null.
			switch (cl.State) {
				case ItemStateEnum.Normal:
				case ItemStateEnum.Pressed:
				case ItemStateEnum.Open:
				case ItemStateEnum.Dragged:
					foreBrush = descriptor.CreateForeBrush(descriptor.ForeColor);
					break;
				case ItemStateEnum.Hot:
					// Menu-like bars use the highlight fore color on hover, while toolbars take
					// the default fore color for the link.
					if (bBarLikeMenu)
						foreBrush = descriptor.CreateForeBrush(descriptor.ForeHiColor);
					else
						foreBrush = descriptor.CreateForeBrush(GetDefaultForeColor(cl, descriptor, null));
					break;
			}

			string s = PrepareText(cl);

			switch (cl.State) {
				case ItemStateEnum.Normal:
				case ItemStateEnum.Open:
				case ItemStateEnum.Dragged:
					if (cl.Enabled)
						g.DrawString(s, font, foreBrush, rect, bar.TextFormat);
					else
						ControlPaint.DrawStringDisabled(g, s, font, descriptor.BackColor, rect, bar.TextFormat);
					if (bBarLikeMenu && bShortCutVisible) {
						if (cl.Enabled)
							g.DrawString(ShortcutHelper.GetCommandShortcutText(cl.Command), bar.Font, foreBrush, rect, bar.ShortcutFormat);
						else
							ControlPaint.DrawStringDisabled(g, ShortcutHelper.GetCommandShortcutText(cl.Command), font, descriptor.ForeDisColor, rect, bar.ShortcutFormat);
					}
					break;
				case ItemStateEnum.Hot:
					// Hot text is drawn without checking Enabled, so a hot link always uses
					// foreBrush.
					g.DrawString(s, font, foreBrush, rect, bar.TextFormat);
					if (bBarLikeMenu && bShortCutVisible)
						g.DrawString(ShortcutHelper.GetCommandShortcutText(cl.Command), font, foreBrush, rect, bar.ShortcutFormat);
					break;
				case ItemStateEnum.Pressed:
					// Pressed toolbar buttons shift their text one pixel right and down to match
					// the sunken look; menu-like bars keep it in place.
					if ((bar is C1ToolBar) && !bBarLikeMenu) {
						rect.Offset(1, 1);
						goto case ItemStateEnum.Normal;
					}
					goto case ItemStateEnum.Normal;
			}
			if (ownFont)
				font.Dispose();
		}

		/// <summary>
		/// Draws the <b>Caption</b> in a simple text format.
		/// </summary>
		/// <param name="cl">A <see cref="CalviNixLink"/> object indicating the command link to draw.</param>
		/// <param name="g">Graphics object to paint the caption.</param>
		/// <param name="rect">Area the caption occupies.</param>
		public override void DrawCaptionText(CalviNixLink cl, Graphics g, Rectangle rect) {
			ICalviNixBar bar = cl.CommandBar;
			ClassicStyleDescriptor descriptor = GetStyleDescriptorAndCheck(bar) as ClassicStyleDescriptor;
			Rectangle linkRect = cl.Bounds;

			// A two-pixel sunken line runs through the vertical middle of the link, and the
			// caption is then painted over its center.
			ControlPaint.DrawBorder3D(g, linkRect.X + 1, linkRect.Y + linkRect.Height / 2, linkRect.Width - 2, 2, Border3DStyle.SunkenOuter);
			// Horizontal centering within the link, e.g. link X 0, width 100, text width 40 gives
			// X 30.
			rect.X = linkRect.X + (linkRect.Width - rect.Width) / 2;

			Brush brush = null;
			if (cl.State == ItemStateEnum.Hot)
				brush = descriptor.CreateForeBrush(descriptor.BackHiColor);
			else
				brush = descriptor.CreateBrush(descriptor.BackColor);
			// Filling the text area first hides the middle part of the line behind the caption.
			g.FillRectangle(brush, rect);

			if (cl.State == ItemStateEnum.Hot)
				brush = descriptor.CreateForeBrush(descriptor.ForeHiColor);
			else
				brush = descriptor.CreateForeBrush(descriptor.ForeColor);
			g.DrawString(CaptionText(cl), bar.Font, brush, rect, BarAddIn.s_toolBarFormat);
		}

		/// <summary>
		/// Draws the command region in a <see cref="CommandBarRenderer"/> for the <see cref="CommandBarRenderer"/> object.
		/// </summary>
		/// <param name="cl">The command link to draw.</param>
		/// <param name="g">Graphics object to paint the region.</param>
		/// <param name="backRect">Area the region background occupies.</param>
		/// <param name="cmdRect">Area the does occupie.</param>
		public override void DrawCommandRegion(CalviNixLink cl, Graphics g, Rectangle backRect, Rectangle cmdRect) {
			ClassicStyleDescriptor descriptor = GetStyleDescriptorAndCheck(cl.CommandBar) as ClassicStyleDescriptor;

			Color backColor = GetDefaultBackColor(cl, descriptor, null);
			Brush brush = descriptor.CreateBrush(backColor);
			g.FillRectangle(brush, backRect);

			// A checked or pressed command gets the lighter background only at rest; in other
			// states the default back color stands.
			if ((cl.Command.Checked || cl.Command.Pressed) &&
				(cl.State == ItemStateEnum.Normal)) {
				brush = descriptor.CreateBrush(descriptor.LightBackColor);
				g.FillRectangle(brush, backRect);
			}

			// On a parked main menu a hot item is drawn sunken like an open one instead of raised.
			bool parkedInMenu = cl.CommandBar.BarIsParked && (cl.CommandBar is C1MainMenu) && (cl.State == ItemStateEnum.Hot);

			if (cl.State == ItemStateEnum.Hot &&
				(!cl.Command.Checked) && (!cl.Command.Pressed) && (!parkedInMenu))
				ControlPaint.DrawBorder3D(g, backRect, Border3DStyle.RaisedInner);
			else if (((cl.State == ItemStateEnum.Pressed) ||
				(cl.State == ItemStateEnum.Open) ||
				(cl.Command.Checked) || (cl.Command.Pressed) ||
				(cl.State == ItemStateEnum.Dragged)) || parkedInMenu)
				ControlPaint.DrawBorder3D(g, backRect, Border3DStyle.SunkenOuter);
		}

		/// <summary>
		/// Draws the command link within the context menu.
		/// </summary>
		/// <param name="cl">The command link to draw.</param>
		/// <param name="g">Graphics object to paint the command link.</param>
		/// <param name="rect">Area the command link occupies.</param>
		/// <param name="imageWidth">The width of the command link image rectangle.</param>
		public override void DrawMenuItemRegion(CalviNixLink cl, Graphics g, Rectangle rect, int imageWidth) {
			ClassicStyleDescriptor descriptor = GetStyleDescriptorAndCheck(cl.CommandBar) as ClassicStyleDescriptor;

			Rectangle rc = rect;
			Rectangle checkRect = cl.CheckRect;

			bool SeparateCheckBar = (cl.Bar is CalviNixMenu) && ((CalviNixMenu)cl.Bar).SeparateCheckBar;

			// Draw background - when checked
			if (cl.Command.Checked || cl.Command.Pressed) {
				// The light fill is skipped when hot because the highlight fill below covers the
				// row anyway.
				if (cl.State != ItemStateEnum.Hot) {
					Brush brush = descriptor.CreateBrush(descriptor.LightBackColor);
					g.FillRectangle(brush, checkRect);
				}
				ControlPaint.DrawBorder3D(g, checkRect, Border3DStyle.SunkenOuter);
			}

			if (cl.State == ItemStateEnum.Hot) {
				if ((cl.Command.HasImageOrIcon || cl.Command.Checked || cl.Command.Pressed)) {
					if (cl.Enabled) {
						// With a combined check and image column, a checked item keeps its sunken
						// check border instead of a raised image border.
						if (((cl.Command.Checked == false) && (cl.Command.Pressed == false)) || SeparateCheckBar) {
							ControlPaint.DrawBorder3D(g, cl.ImageRect, Border3DStyle.RaisedInner);
						}
						// The width of rect of the main mene include the width of check-rect
						int l = SeparateCheckBar ? cl.ImageRect.Width + cl.CheckRect.Width
							: Math.Max(cl.ImageRect.Width, cl.CheckRect.Width) + 1;
						rc = new Rectangle(rect.X + l + 2, rect.Y, rect.Width - l - 1, rect.Height);
						// In right-to-left layout the icon column sits on the right, so the
						// highlight starts at rect.X and keeps the same width.
						if (cl.Bar.RightToLeft != RightToLeft.No)
							rc = new Rectangle(rect.X, rect.Y, rect.Width - l - 1, rect.Height);
					}
				}
				Brush brush = descriptor.CreateForeBrush(descriptor.BackHiColor);
				g.FillRectangle(brush, rc);
				// Hot items return here, so the LightLight fill below never paints over the
				// highlight.
				return;
			}

			// Recent links and styles with a background image keep what is underneath.
			if (!cl.IsRecentLink && descriptor.BackImage == null) {
				Brush brush = descriptor.CreateBrush(ControlPaint.LightLight(descriptor.BackColor));
				g.FillRectangle(brush, cl.Bounds);
			}
		}

		/// <summary>
		/// Draws the command link delimiter.
		/// </summary>
		/// <param name="cl">A <see cref="CalviNixLink"/> object used to paint the command link delimiter.</param>
		/// <param name="g"> A <see cref="System.Drawing.Graphics"/> object that is the graphic in which the drawing occurs. </param>
		public override void DrawCommandDelimiter(CalviNixLink cl, Graphics g) {
			Rectangle rect = cl.Bounds;
			ClassicStyleDescriptor descriptor = GetStyleDescriptorAndCheck(cl.CommandBar) as ClassicStyleDescriptor;
			// In the designer a hot separator in a menu is highlighted so it can be selected.
			if ((cl.IsSeparator && (cl.State == ItemStateEnum.Hot) && (cl.CommandBar is CalviNixMenu) && cl.Bar.DesignMode)) {
				Brush trushBrush = descriptor.CreateForeBrush(descriptor.BackHiColor);
				g.FillRectangle(trushBrush, cl.Bounds);
			}

			// Horizontal bars get a vertical two-pixel line; vertical bars get a horizontal one.
			if (cl.CommandBar.Horizontal)
				ControlPaint.DrawBorder3D(g, rect.X + 1, rect.Y + 1, 2, rect.Height - 2, Border3DStyle.SunkenOuter);
			else
				ControlPaint.DrawBorder3D(g, rect.X + 1, rect.Y + 1, rect.Width - 2, 2, Border3DStyle.SunkenOuter);
		}

		/// <summary>
		/// Draws the sub control drop down arrow.
		/// </summary>
		/// <param name="cl">The command link with the drop down arrow.</param>
		/// <param name="g">Graphics object to draw the drop down arrow.</param>
		/// <param name="rect">The area the drop down arrow occupies.</param>
		/// <param name="separator">Specifies if a separator is required.</param>
		public override void DrawCommandDropDownArrow(CalviNixLink cl, Graphics g, Rectangle rect, bool separator) {
			ClassicStyleDescriptor descriptor = GetStyleDescriptorAndCheck(cl.CommandBar) as ClassicStyleDescriptor;

			if (separator) {
				// The split line goes on the arrow's leading edge, which is its right side in
				// right-to-left layout.
				if (cl.Bar.RightToLeft == RightToLeft.No)
					ControlPaint.DrawBorder3D(g, rect.X, rect.Y + 1, 2, rect.Height - 2, Border3DStyle.SunkenOuter);
				else
					ControlPaint.DrawBorder3D(g, rect.Right - 1, rect.Y + 1, 2, rect.Height - 2, Border3DStyle.SunkenOuter);
			}
			Color color = cl.Enabled ? descriptor.ForeColor : descriptor.ForeDisColor;
			CommandBarRenderer.SysImages.DrawDownArrow(g, color, rect);
		}

		/// <summary>
		/// Draws the tool bar dragger within the treatment used by the <see cref="CommandBarRenderer"/> object.
		/// </summary>
		/// <param name="bar">The bar used to determine the style used to render the dragger.</param>
		/// <param name="g">Graphics object to paint the tool bar dragger.</param>
		/// <param name="rect">Area the dragger occupies.</param>
		public override void DrawToolBarDragger(C1ToolBar bar, Graphics g, Rectangle rect) {
			ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
		}

		/// <summary>
		/// Draws the border of a menu bar.
		/// </summary>
		/// <param name="menu">The menu used to determine the appearance of the menu border.</param>
		/// <param name="g">Graphics object to paint the border.</param>
		/// <param name="rect">Area the border occupies.</param>
		/// <param name="path">Path within the area used to draw the menu border.</param>
		public override void DrawMenuBarBorder(CalviNixMenu menu, Graphics g, Rectangle rect, System.Drawing.Drawing2D.GraphicsPath path) {
			// A positive Corners value draws a rounded outline, inset one pixel so the right and
			// bottom edges stay inside rect.
			if (menu.Corners > 0) {
				System.Drawing.Drawing2D.GraphicsPath roundShadow;
				roundShadow = C1.Framework.DrawUtil.CreateRoundedRect(new Rectangle(
					rect.X, rect.Y,
					rect.Width - 1, rect.Height - 1),
					(C1.Framework.Corners)menu.Corners);
				g.DrawPath(new Pen(SystemColors.Control), roundShadow);
			}
			else
				ControlPaint.DrawBorder(g, rect, SystemColors.Control, ButtonBorderStyle.Outset);
		}

		/// <summary>
		/// Returns the color of the menu border.
		/// </summary>
		/// <param name="menu">The menu to return the border color for.</param>
		/// <returns>System default border color.</returns>
		public override Color GetBorderColor(CalviNixMenu menu) {
			return SystemColors.Control;
		}

		/// <summary>
		/// Draws the check mark within the treatment used by the <see cref="CommandBarRenderer"/> object.
		/// </summary>
		/// <param name="link">The command link with the check mark.</param>
		/// <param name="g">Graphics object to paint the check mark.</param>
		/// <param name="rect">Area the check mark occupies.</param>
		public override void DrawCheckMark(CalviNixLink link, Graphics g, Rectangle rect) {
			ClassicStyleDescriptor descriptor = GetStyleDescriptorAndCheck(link.CommandBar) as ClassicStyleDescriptor;
			Color color = link.Enabled ? descriptor.ForeColor : descriptor.ForeDisColor;
			CommandBarRenderer.SysImages.DrawCheckMark(g, color, rect);
		}

		/// <summary>
		///Draws the tool bar extension within the treatment used by the <see cref="CommandBarRenderer"/> object.
		/// </summary>
		/// <param name="cl">The command link with the tool bar.</param>
		/// <param name="g">Graphics object to paint the tool bar extension.</param>
		/// <param name="rect">Area the tool bar extension occupies.</param>
		public override void DrawToolBarExtension(CalviNixLink cl, Graphics g, Rectangle rect) {
			// The extension button is painted with the same background and 3D border as an
			// ordinary command before its glyph.
			DrawCommandRegion(cl, g, rect, rect);
			base.DrawBarExtension(cl, g, rect, false);
		}
}
