/*
 * Abstract base for painting a C1NavBar: concrete renderers implement the abstract Draw members
 * for each part of the bar, and this class supplies shared helpers and overridable defaults. When
 * the type first initializes, it loads the close image and records which OS visual style is
 * active. Theme later maps a requested VisualStyle to a C1NavBarTheme, and only VisualStyle.System
 * falls back to that recorded OS style. The Get color members return Color.Empty or the owner's
 * own colors unless a subclass overrides them. The image helpers draw a monochrome copy instead of
 * the original whenever the owner is disabled.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using System.Reflection;
using System.Text;
using System.IO;
using C1.Util;
using C1.Util.Win;
using C1.Win.Command;

namespace C1.Win.Command
{
	#region NavBarRenderer
	internal abstract class NavBarRenderer : VisualStyleRenderer
	{
		/// <summary>
		/// Close image shared by every renderer instance, created once in the static constructor.
		/// </summary>
		internal static Image s_imgClose;
		/// <summary>
		/// OS style detected at type initialization and reused by Theme whenever VisualStyle.System
		/// is requested.
		/// </summary>
		private static C1NavBarVisualStyle s_osVisualStyle;

		/// <summary>
		/// Each concrete renderer paints these parts; Graphics and Rectangle come from the caller's
		/// paint pass.
		/// </summary>
		public abstract void DrawMoreButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect);
		public abstract void DrawButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect, int n, bool small);
		public abstract void DrawButtonText(C1NavBar Owner, Graphics g, Rectangle textRect, int n);
		public abstract void DrawHeaderBackground(C1NavBar Owner, Graphics g, Rectangle rect);
		public abstract void DrawHeaderText(C1NavBar Owner, Graphics g, Rectangle rect);
		public abstract void DrawCloseButton(C1NavBar Owner, Graphics g, Rectangle rect);
		public abstract void DrawCollapseButton(C1NavBar Owner, Graphics g, Rectangle rect);
		public abstract void DrawBorder(C1NavBar Owner, Graphics g, Rectangle rect);
		public abstract void DrawDraggerBackground(C1NavBar Owner, Graphics g, Rectangle rect);
		public abstract void DrawStripPanelBackground(C1NavBar Owner, Graphics g, Rectangle rect);
		public abstract void DrawSeparator(C1NavBar Owner, Graphics g, Rectangle rect);
		public abstract void DrawSectionBackground(C1NavBar Owner, Control section, Graphics g, Rectangle rect);
		public abstract void DrawSectionText(C1NavBar Owner, Control section, Graphics g, Rectangle rect, string text);

		// --- static ---
		static NavBarRenderer()
		{
			// The close image is loaded once from the resource stream of the assembly that holds
			// CalviNix. Magenta pixels become transparent.
			s_imgClose = new Bitmap(Assembly.GetAssembly(typeof(CalviNix)).GetManifestResourceStream("C1.Win.Command.Resources.Close.bmp"));
			((Bitmap)s_imgClose).MakeTransparent(Color.Magenta);

			// Runs after the image load, so the OS style is fixed for the life of the type.
			UpdateOsVisualStyle();
		}

		private static void UpdateOsVisualStyle()
		{
			// Classic is the fallback when visual styles are off or the theme file and color
			// scheme match none of the cases below.
			s_osVisualStyle = C1NavBarVisualStyle.Classic;

			if (VisualStyleInformation.IsEnabledByUser)
			{
				// Theme
				StringBuilder sb = new StringBuilder(512);
				// Fills sb with the current theme's path; only its file name is compared below.
				XPTheme.GetCurrentThemeName(sb, sb.Capacity, null, 0, null, 0);
				string styleName = Path.GetFileName(sb.ToString());

				string scheme = VisualStyleInformation.ColorScheme;
				// For luna.msstyles the color scheme picks the style, for example "HomeStead"
				// gives OliveGreen; any other scheme leaves Classic.
				if (string.Equals("luna.msstyles", styleName, StringComparison.OrdinalIgnoreCase))
				{
					if (scheme == "NormalColor")
						s_osVisualStyle = C1NavBarVisualStyle.Blue;
					if (scheme == "HomeStead")
						s_osVisualStyle = C1NavBarVisualStyle.OliveGreen;
					if (scheme == "Metallic")
						s_osVisualStyle = C1NavBarVisualStyle.Silver;
				}
				else if (string.Equals("royale.msstyles", styleName, StringComparison.OrdinalIgnoreCase))
				{
					if (scheme == "NormalColor" || scheme == "Royale")
						s_osVisualStyle = C1NavBarVisualStyle.Royale;
				}
			}
		}

		public NavBarRenderer()
		{ }

		// --- protected ---
		protected C1NavBarTheme Theme(VisualStyle style)
		{
			C1NavBarTheme theme = null;

			C1NavBarVisualStyle visualStyle = s_osVisualStyle;

			// The first switch picks a C1NavBarVisualStyle: Office2003 values map directly, System
			// keeps the detected OS style, and every other VisualStyle becomes Classic.
			switch (style)
			{
				case VisualStyle.Office2003Blue:
					visualStyle = C1NavBarVisualStyle.Blue;
					break;
				case VisualStyle.Office2003Olive:
					visualStyle = C1NavBarVisualStyle.OliveGreen;
					break;
				case VisualStyle.Office2003Silver:
					visualStyle = C1NavBarVisualStyle.Silver;
					break;
				case VisualStyle.System:
					break;
				default:
					visualStyle = C1NavBarVisualStyle.Classic;
					break;
			}

			// Turns the chosen style into one of the static themes, for example System on a Royale
			// desktop returns RoyaleTheme.
			switch (visualStyle)
			{
				case C1NavBarVisualStyle.Classic:
					theme = C1NavBarTheme.ClassicTheme;
					break;
				case C1NavBarVisualStyle.Blue:
					theme = C1NavBarTheme.BlueTheme;
					break;
				case C1NavBarVisualStyle.OliveGreen:
					theme = C1NavBarTheme.OliveGreenTheme;
					break;
				case C1NavBarVisualStyle.Silver:
					theme = C1NavBarTheme.SilverTheme;
					break;
				case C1NavBarVisualStyle.Royale:
					theme = C1NavBarTheme.RoyaleTheme;
					break;
			}

			return theme;
		}

		// --- customization ---
		public virtual Color GetCollapsedHeaderBackColor(C1NavBar Owner)
		{
			return Owner.BackColor;
		}

		public virtual Color GetButtonBackgroundColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			return Color.Empty;
		}

		public virtual Color GetButtonForeColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			return Color.Empty;
		}

		public virtual Color GetButtonBackgroundGradientEnd(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			return Color.Empty;
		}

		public virtual Color GetButtonInnerBorderColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			return Color.Empty;
		}

		public virtual Color GetButtonOuterBorderColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			return Color.Empty;
		}

		public virtual Color GetBorderColor(C1NavBar Owner)
		{
			return Color.Empty;
		}

		public virtual Color GetSeparatorLightColor(C1NavBar Owner)
		{
			return Color.Empty;
		}

		public virtual Color GetSeparatorNormalColor(C1NavBar Owner)
		{
			return Color.Empty;
		}

		public virtual Color GetCollapsedHeaderForeColor(C1NavBar Owner)
		{
			return Owner.ForeColor;
		}

		public virtual Font GetCollapsedHeaderFont(C1NavBar Owner)
		{
			// Returns a new Font on each call.
			return new Font("Arial", 12, FontStyle.Bold);
		}

		/// <summary>
		/// Fills the collapsed bar and can write its caption vertically, reading bottom to top.
		/// </summary>
		public virtual void DrawCollapsedHeader(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			Color backColor = GetCollapsedHeaderBackColor(Owner);
			g.FillRectangle(new SolidBrush(backColor), rect);

			if (Owner.ShowVerticalTextOnCollapse)
			{
				string text = Owner.GetUIString(UIStringsEnum.NavBarCollapsedBarText);
				Font font = GetCollapsedHeaderFont(Owner);
				Size textSize = TextRenderer.MeasureText(text, font);
				// After a -90 degree rotation, a point (x, y) lands on the device at (y, -x), so x
				// must be negative to place text inside the rectangle.
				g.RotateTransform(-90);
				// Centers the text along the height: with height 300 and text width 100, x = -200,
				// so the text runs from device y 200 up to 100, centered on 150.
				int x = -(rect.Height - (rect.Height - textSize.Width) / 2);
				// Centers the text height across the rectangle's width.
				int y = (rect.Width - textSize.Height) / 2;
				g.DrawString(text, font, new SolidBrush(GetCollapsedHeaderForeColor(Owner)), new Point(x, y));
				// Rotates back so later drawing on g uses the unrotated transform.
				g.RotateTransform(90);
			}
		}

		/// <summary>
		/// Empty hook; subclasses override it to refresh theme-dependent state.
		/// </summary>
		public virtual void ResetTheme(VisualStyle style)
		{ }

		public virtual void DrawPanelHeaderImage(C1NavBar Owner, Graphics g, Image image, Rectangle rect)
		{
			if (Owner.Style.Panel.Header.Image != null)
			{
				Image headerImage = Owner.Style.Panel.Header.Image;

				// A taller rectangle is shrunk to the image height and centered, for example
				// height 40 with a 16-pixel image moves Y down by 12. A shorter rectangle is left
				// as is, so the image is scaled to fit it.
				if (rect.Height > headerImage.Height)
				{
					rect.Y += (rect.Height - headerImage.Height) / 2;
					rect.Height = headerImage.Height;
				}
				
				DrawImage(Owner, g, headerImage, rect);
			}
		}

		public virtual void DrawMoreButtonImage(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			Rectangle realRect = rect;
			// Falls back to the built-in small "more" image when the style sets none.
			Image img = Owner.Style.Button.MoreButtonImage ?? ImageStore.TransparentMoreSmall;
			// PrepareImageNoScale returns the image tinted with the state color and adjusts
			// realRect, which is then used as the drawing target.
			Image moreImage = PrepareImageNoScale(img, Color.Empty, GetMoreImageForeColor(Owner), ref realRect);

			// Drawing of the prepared image is serialized on the same lock object used by
			// _prepareImageNoScaleLocker holders.
			lock(_prepareImageNoScaleLocker)
			{
				if (Owner.RightToLeft == RightToLeft.Yes)
				{
					// Clones before flipping so the prepared image itself stays unmirrored; the
					// flip mirrors the glyph for right-to-left layouts.
					Image flippedImage = moreImage.Clone() as Image;
					flippedImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
					DrawImage(Owner, g, flippedImage, realRect);
				} 
				else
					DrawImage(Owner, g, moreImage, realRect);
			}
		}

		protected internal virtual Color GetMoreImageForeColor(C1NavBar Owner)
		{
			Color color = Owner.Theme.MoreIconDefaultColor;
			int index = Owner.MoreButtonIndex;

			// Pressed wins over hot; the button counts as hot when the highlighted index equals
			// the more button's index.
			if ( Owner.MoreButtonPressed)
				color = Owner.Theme.MoreIconPressedColor;
			else if ( index == Owner.HighlightedButtonIndex)
				color = Owner.Theme.MoreIconHotColor;

			return color;
		}

		protected internal virtual Color GetCollapseImageForeColor(C1NavBar Owner)
		{
			Color color = Owner.Theme.CollapseIconDefaultColor;

			// The pressed color is used only while the button is also hot; otherwise the default
			// color stays.
			if (Owner.CollapseButtonHot)
			{
				if (Owner.CollapseButtonPressed)
					color = Owner.Theme.CollapseIconPressedColor;
				else
					color = Owner.Theme.CollapseIconHotColor;
			}

			return color;
		}

		private Image GetDisabledImage(Image img, Color color)
		{
			if (img != null)
			{
				// Works on a copy so the caller's image is left unchanged; callers dispose the
				// copy.
				Bitmap bitmap = new Bitmap(img);
				bitmap.SetMonochrome(color);
				return bitmap;
			}
			return null;
		}

		protected void DrawImage(C1NavBar owner, Graphics g, Image img, Rectangle rect)
		{
			if (owner.Enabled)
				g.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
			else
			{
				using (Image disabledImage = GetDisabledImage(img, owner.BackColor))
					g.DrawImage(disabledImage, rect, 0, 0, disabledImage.Width, disabledImage.Height, GraphicsUnit.Pixel);
			}
		}

		protected void DrawImage(C1NavBar owner, Graphics g, Image img, int x, int y)
		{
			if (owner.Enabled)
				g.DrawImage(img, x, y);
			else
			{
				using (Image disabledImage = GetDisabledImage(img, owner.BackColor))
					g.DrawImage(disabledImage, x, y);
			}
		}

		protected void DrawString(C1NavBar owner, Graphics g, string text, Font font, Color color, Rectangle rect)
		{
			if (owner.Enabled)
			{
				using (SolidBrush brush = new SolidBrush(color))
					g.DrawString(text, font, brush, rect, owner.DefaultStringFormat);
			}
			else
				ControlPaint.DrawStringDisabled(g, text, font, color, rect, owner.DefaultStringFormat);
		}

		public virtual void DrawButtonImage(C1NavBar Owner, Graphics g, Rectangle imageRect, int n)
		{
			C1NavBarButton button = Owner.Buttons[n];
			if (button.Image != null)
				DrawImage(Owner, g, button.Image, imageRect);
		}

		public virtual void DrawSmallButtonImage(C1NavBar Owner, Graphics g, Rectangle rect, int n)
		{
			C1NavBarButton button = Owner.Buttons[n];
			if (button.SmallImage != null)
			{
				// Centers a SmallImageWidth by SmallImageHeight box in rect, for example a 24x24
				// rect and a 16x16 size give an offset of 4,4. The image is drawn at its native
				// size and clipped to that box.
				rect = new Rectangle(rect.X + (rect.Width - Owner.SmallImageWidth) / 2, rect.Y + (rect.Height - Owner.SmallImageHeight) / 2, Owner.SmallImageWidth, Owner.SmallImageHeight);
				if (Owner.Enabled)
					g.DrawImageUnscaledAndClipped(button.SmallImage, rect);
				else
				{
					using (Image disabledImage = GetDisabledImage(button.SmallImage, Owner.BackColor))
						g.DrawImageUnscaledAndClipped(disabledImage, rect);
				}
			}
		}

		public virtual void DrawDraggerImage(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			Rectangle realRect = rect;
			Image gripImage;
			// Picks the horizontal grip when the bar is collapsed horizontally. The grip is drawn
			// with g.DrawImage directly, so it is not dimmed when the owner is disabled.
			if (Owner.CollapsedHorizontal)
				gripImage = PrepareImageNoScale(ImageStore.TransparentGripHorz, Color.Empty, ref realRect);
			else 
				gripImage = PrepareImageNoScale(ImageStore.TransparentGrip, Color.Empty, ref realRect);

			g.DrawImage(gripImage, realRect, 0, 0, gripImage.Width, gripImage.Height, GraphicsUnit.Pixel);
		}

		protected virtual void DrawCollapseImage(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			// If the state matches none of the four cases, the untinted CollapseLeft image is
			// drawn in the unchanged rect.
			Image img = ImageStore.CollapseLeft;
			Rectangle realRect = rect;

			switch (Owner.CollapseButtonState)
			{
				case CollapseButtonState.Down:
					img = PrepareImageNoScale(ImageStore.CollapseBottom, Color.Empty, GetCollapseImageForeColor(Owner), ref realRect);
					break;
				case CollapseButtonState.Left:
					img = PrepareImageNoScale(ImageStore.CollapseLeft, Color.Empty, GetCollapseImageForeColor(Owner), ref realRect);
					break;
				case CollapseButtonState.Right:
					img = PrepareImageNoScale(ImageStore.CollapseRight, Color.Empty, GetCollapseImageForeColor(Owner), ref realRect);
					break;
				case CollapseButtonState.Up:
					img = PrepareImageNoScale(ImageStore.CollapseTop, Color.Empty, GetCollapseImageForeColor(Owner), ref realRect);
					break;
			}

			DrawImage(Owner, g, img, realRect);
		}

		/// <summary>
		/// Returns false, leaving the page background to the caller, when the page is not hosted by
		/// a C1NavBar or a background image is set on the page or on the owner.
		/// </summary>
		public virtual bool DrawPageBackground(C1NavBarPanel page, Graphics g, Rectangle r)
		{
			C1NavBar owner = page.Parent as C1NavBar;

			if (owner == null)
				return false;

			if (page.BackgroundImage != null || owner.BackgroundImage != null)
				return false;

			VisualStyleDescriptor s = GetStyleDescriptorAndCheck(owner);

			Brush br;
			// A page BackColor that differs from the descriptor's BackColor is used; otherwise the
			// descriptor's color fills the page.
			if (!page.BackColor.Equals(s.BackColor))
			{
				br = s.CreateBrush(page.BackColor);
			}
			else
			{
				br = s.CreateBrush(s.BackColor);
			}

			g.FillRectangle(br, r);
			return true;
		}

		#endregion
	}
}
