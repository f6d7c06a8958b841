/*
 * Picks and supplies the drawing routines for a C1NavBar control. When the type is first used, its
 * static constructor loads a shared close-button bitmap and reads the operating system visual
 * style once, recording a theme kind that Theme later maps to a C1NavBarTheme. Subclasses must
 * supply the abstract background, text, border and button painters, and may override the virtual
 * colour getters. The shared helpers in this class draw images and text, and draw a greyed copy
 * instead when the owner control is disabled.
 */
namespace C1.Win.CalviNix
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class NavBarRenderer :	VisualStyleRenderer
	{
		#region Renderer factory
		
		/// <summary>
		/// Theme kind found from the OS visual style. The static constructor sets it once through
		/// QueryTheme, and the value holds for the life of the process; Classic is the fallback.
		/// </summary>
		private static NavBarThemeKind m_renderer = NavBarThemeKind.Classic;
		internal static System.Drawing.Image CloseBitmap;
		
		#region static constructor

		/// <summary>
		/// Runs once, before first use. The bitmap load comes first, then the theme query.
		/// </summary>
		static NavBarRenderer()
		{
			// The bitmap is loaded from the CalviNix assembly's embedded resources. Magenta
			// pixels become transparent.
			CloseBitmap = new System.Drawing.Bitmap(
			(System.IO.Stream)System.Reflection.Assembly.GetAssembly(typeof(C1.Win.CalviNix.CalviNix)).GetManifestResourceStream("C1.Win.CalviNix.Resources.Close.bmp"));
			((System.Drawing.Bitmap)CloseBitmap).MakeTransparent(System.Drawing.Color.Magenta);
			// Sets m_renderer. This is the only place QueryTheme is called, so the OS theme is
			// read only at type initialisation.
			QueryTheme();
		}

		#endregion
		#region QueryTheme

		/// <summary>
		/// Determines the theme kind from the current operating system visual style.
		/// </summary>
		private static void QueryTheme()
		{			
			// Classic is written first so that every path that matches no known theme file and
			// colour scheme still ends with a defined kind.
			m_renderer = NavBarThemeKind.Classic;

			if (System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
			{
				// A 512-character buffer, whose capacity is passed as the buffer size, receives
				// the full path of the active theme file.
				System.Text.StringBuilder themeFile = new System.Text.StringBuilder(512);
				ThemeHelper.GetCurrentThemeName(themeFile, themeFile.Capacity, null, 0, null, 0); 
				// Only the file name is compared, so the install directory does not matter.
				string fileName = System.IO.Path.GetFileName(themeFile.ToString());
				string colorScheme = System.Windows.Forms.VisualStyles.VisualStyleInformation.ColorScheme;
			
				// The file and scheme pairs map like this: luna with NormalColor, HomeStead or
				// Metallic gives Blue, OliveGreen or Silver. Any other luna scheme stays Classic.
				if (string.Equals("luna.msstyles", fileName, System.StringComparison.OrdinalIgnoreCase))
				{
					if (colorScheme == "NormalColor")
						m_renderer = NavBarThemeKind.Blue;
					else if (colorScheme == "HomeStead")
						m_renderer = NavBarThemeKind.OliveGreen;
					else if (colorScheme == "Metallic")
						m_renderer = NavBarThemeKind.Silver;
				}
				else if (string.Equals("royale.msstyles", fileName, System.StringComparison.OrdinalIgnoreCase))
				{
					// Royale is chosen under either scheme name; other schemes keep Classic.
					if (colorScheme == "NormalColor" || colorScheme == "Royale")
						m_renderer = NavBarThemeKind.Royale;	
				}
			}
		}
		#endregion
		
		#endregion

		/// <summary>
		/// The visual style is handed to the base VisualStyleRenderer; this class keeps no
		/// per-instance state of its own.
		/// </summary>
		public NavBarRenderer(VisualStyle style) : base(style)
		{
		}
		
		#region NavBarRenderer Styles
		//  Use this method for getting a NavBarTheme Object
		protected C1NavBarTheme Theme(VisualStyle style)
		{
			// Stays null if the kind matches none of the listed cases.
			C1NavBarTheme theme = null;
			NavBarThemeKind kind = m_renderer;


			// The OS-derived theme applies only when the caller asks for VisualStyle.System. Any
			// other style gets the Classic theme, whatever the OS reports.
			if (!(style == VisualStyle.System))
				kind = NavBarThemeKind.Classic;
			switch (kind)
			{
				case NavBarThemeKind.Classic:
					theme = C1NavBarTheme.ClassicTheme;
					break;
				case NavBarThemeKind.Blue:
					theme = C1NavBarTheme.BlueTheme;
					break;
				case NavBarThemeKind.OliveGreen:
					theme = C1NavBarTheme.OliveGreenTheme;
					break;
				case NavBarThemeKind.Silver:
					theme = C1NavBarTheme.SilverTheme;
					break;
				case NavBarThemeKind.Royale:
					theme = C1NavBarTheme.RoyaleTheme;
					break;
			}
			return theme;
		}

		// Override theses methods for getting different affects.

		// For default colors return "Color.Empty", if default backcolor will be used.
		public virtual System.Drawing.Color GetCollapsedHeaderBackColor(C1NavBar Owner)	{	return Owner.BackColor; }
		/// <summary>
		/// These colour getters return Color.Empty here, which the comment above marks as "use the
		/// default colour". Subclasses override them to give state-dependent colours.
		/// </summary>
		public virtual System.Drawing.Color GetButtonBackgroundColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state) { return System.Drawing.Color.Empty; }
		public virtual System.Drawing.Color GetButtonForeColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state) {	return System.Drawing.Color.Empty; }
		public virtual System.Drawing.Color GetButtonBackgroundGradientEnd(C1NavBar Owner, NavBarBaseStyle.ButtonState state) { return System.Drawing.Color.Empty; }
		public virtual System.Drawing.Color GetButtonInnerBorderColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state) { return System.Drawing.Color.Empty;	}
		public virtual System.Drawing.Color GetButtonOuterBorderColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state) { return System.Drawing.Color.Empty; }

		public virtual System.Drawing.Color GetBorderColor(C1NavBar Owner) { return System.Drawing.Color.Empty; }
		public virtual System.Drawing.Color GetSeparatorLightColor(C1NavBar Owner) { return System.Drawing.Color.Empty; }
		public virtual System.Drawing.Color GetSeparatorNormalColor(C1NavBar Owner) { return System.Drawing.Color.Empty; }

		public virtual System.Drawing.Color GetCollapsedHeaderForeColor(C1NavBar Owner) { return Owner.ForeColor; }
		/// <summary>
		/// Each call builds a new 12-point bold Arial font.
		/// </summary>
		public virtual System.Drawing.Font GetCollapsedHeaderFont(C1NavBar Owner) { return new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold); }

		public abstract void DrawMoreButtonBackground(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect);

		public abstract void DrawButtonBackground(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect, int n, bool small);
		public abstract void DrawButtonText(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle textRect, int n);

		public virtual void DrawCollapsedHeader(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
			// The whole header rect is filled first, so the vertical text is drawn over a solid
			// background.
			System.Drawing.Color backColor = GetCollapsedHeaderBackColor(Owner);
			g.FillRectangle(new System.Drawing.SolidBrush(backColor), rect);

			if (Owner.ShowVerticalTextOnCollapse)
			{
				string strBarText = Owner.GetUIString(UIStringsEnum.NavBarCollapsedBarText);
				System.Drawing.Font font = GetCollapsedHeaderFont(Owner);
				System.Drawing.Size txtSize = System.Windows.Forms.TextRenderer.MeasureText(strBarText, font);
				// Rotate so that the text is drawn vertically.
				g.RotateTransform(-90F);

				// After rotating by -90 degrees, a drawing point (x, y) lands at device point (y,
				// -x). So x sets the vertical position, measured upward, and y sets the horizontal
				// one. Example: with a rect height of 200 and a text width of 100, x = -(200 - 50)
				// = -150. The text then runs from device y 150 up to 50, centred in 0..200. With a
				// rect width of 30 and a text height of 20, y = 5.
				int x =  -(rect.Height - ((rect.Height - txtSize.Width)/2)); 
				int y = (rect.Width - txtSize.Height)/2 ;
		
				g.DrawString(strBarText, font, new System.Drawing.SolidBrush(GetCollapsedHeaderForeColor(Owner)), new System.Drawing.Point(x, y));
			
				// Undoes the rotation so that later drawing on the same Graphics is not rotated.
				g.RotateTransform(90F);
			}
		}

		public abstract void DrawHeaderBackground(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect);
		public abstract void DrawHeaderText(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect);
		public abstract void DrawCloseButton(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect);
		public abstract void DrawCollapseButton(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect);
		public abstract void DrawBorder(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect);
		public abstract void DrawDraggerBackground(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect);
		public abstract void DrawStripPanelBackground(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect);
		public abstract void DrawSeparator(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect);
		public abstract void DrawSectionBackground(C1NavBar Owner, System.Windows.Forms.Control section, System.Drawing.Graphics g, System.Drawing.Rectangle rect);
		public abstract void DrawSectionText(C1NavBar Owner, System.Windows.Forms.Control section, System.Drawing.Graphics g, System.Drawing.Rectangle rect, string text);
		#endregion	
	
		#region Reset NavBarRenderer Theme

		public virtual void ResetTheme(VisualStyle style)
		{
		}

		#endregion

		#region NavBar Drawing methods.
        /// <summary>
        /// Draw Panel header image
        /// </summary>
        public virtual void DrawPanelHeaderImage(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Image image, System.Drawing.Rectangle rect)
        {
            // The image drawn is the one from the owner's panel header style.
            if (Owner.Style.Panel.Header.Image != null)
            {
                System.Drawing.Image img = Owner.Style.Panel.Header.Image;
                // When the rect is taller than the image, the image is centred vertically at its
                // own height. Example: with a rect height of 30 and an image height of 16, Y moves
                // down 7 and Height becomes 16. The width is left unchanged.
                if (rect.Height > img.Height)
                {
                    rect.Y += (rect.Height - img.Height) / 2;
                    rect.Height = img.Height;
                }
                DrawImage(Owner, g, img, rect);
            }
        }

		public virtual void DrawMoreButtonImage(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
            System.Drawing.Rectangle r = rect;
		    bool dispose = false;
            int dpi = DpiScaling.GetDpi(Owner);
            // A custom MoreButtonImage from the style wins over the built-in image.
            System.Drawing.Image srcImage = Owner.Style.Button.MoreButtonImage ?? ImageStore.TransparentMoreSmall;
            // At a DPI other than 96, a clone of the bitmap is scaled, so the source image is not
            // resized. The dispose flag makes sure only that clone is freed at the end.
            if (dpi != 96 && srcImage is System.Drawing.Bitmap)
            {
                System.Drawing.Bitmap scaled = (System.Drawing.Bitmap)((System.Drawing.Bitmap)srcImage).Clone();
                C1.Win.Util.DpiHelper.ScaleBitmapLogicalToDevice(ref scaled, dpi);
                srcImage = scaled;
                dispose = true;
            }

			// PrepareImageNoScale tints the image with the state colour from
			// GetMoreImageForeColor. It may also change r, the rectangle used for drawing.
			System.Drawing.Image img = PrepareImageNoScale(srcImage, System.Drawing.Color.Empty, GetMoreImageForeColor(Owner), ref r);		
			
			// Drawing is done while holding the lock object that the base class names for
			// PrepareImageNoScale.
			lock (VisualStyleRenderer._prepareImageNoScaleLocker)
            {
                if (Owner.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                {
                    // In right-to-left layout, a clone is mirrored horizontally, so the prepared
                    // image itself is never flipped. The clone is disposed after drawing.
                    using (System.Drawing.Image copyImage = img.Clone() as System.Drawing.Image)
                    {
                        copyImage.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
                        DrawImage(Owner, g, copyImage, r);
                    }
                }
                else
                    DrawImage(Owner, g, img, r);
            }
            if (dispose)
                srcImage.Dispose();
        }

		protected internal virtual System.Drawing.Color GetMoreImageForeColor(C1NavBar Owner)
		{
            // The order of checks sets priority: an active options menu (SharedColor3) beats hover
            // over the more button (SharedColor2), and hover beats the normal colour
            // (SharedColor1).
            System.Drawing.Color result = Owner.Theme.SharedColor1;
		    int x = Owner.MoreButtonIndex;
			if (Owner.IsOptionsMenuActive)
                result = Owner.Theme.SharedColor3;
			else if (x == Owner.HoverIndex)
                result = Owner.Theme.SharedColor2;

		    return result;
		}

		protected internal virtual System.Drawing.Color GetCollapseImageForeColor(C1NavBar Owner)
		{
			System.Drawing.Color result = Owner.Theme.SharedColor4;

			// Pressed counts only while the button is hot. Hot and pressed gives SharedColor6, hot
			// alone gives SharedColor5, otherwise SharedColor4.
			if (Owner.IsCollapseButtonHot)
				if (Owner.IsCollapseButtonPressed)
                    result = Owner.Theme.SharedColor6;
				else
                    result = Owner.Theme.SharedColor5;

			return result;
		}

        System.Drawing.Image CreateDisabledImage(System.Drawing.Image source, System.Drawing.Color backColor)
        {
            System.Drawing.Image image = null;

            // A null source gives null. Otherwise a new Bitmap copy is greyed, so the caller's
            // image is left unchanged and the caller owns the returned copy.
            if (source != null)
            {
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(source);
                #pragma warning disable 0612,0618
                global::ImageUtil.MakeDisabled(bitmap, backColor);
                #pragma warning restore 0612,0618
                image = bitmap;
            }

            return image;
        }
        
        #region Draw methods

		protected void DrawImage(C1NavBar owner, System.Drawing.Graphics g, System.Drawing.Image img, System.Drawing.Rectangle rect)
		{
			// When the owner is enabled, the whole source image is drawn scaled into rect. When
			// disabled, a greyed copy built against the owner's back colour is drawn, then
			// disposed.
			if (owner.Enabled)
				g.DrawImage(img, rect, 0, 0, img.Width, img.Height, System.Drawing.GraphicsUnit.Pixel);
			else
			{
                using (System.Drawing.Image grayImg = CreateDisabledImage(img, owner.BackColor))
                    g.DrawImage(grayImg, rect, 0, 0, grayImg.Width, grayImg.Height, System.Drawing.GraphicsUnit.Pixel);
			}
		}

		protected void DrawImage(C1NavBar owner, System.Drawing.Graphics g, System.Drawing.Image img, int x, int y)
		{
			if (owner.Enabled)
				g.DrawImage(img, x, y);
			else
			{
                using (System.Drawing.Image grayImg = CreateDisabledImage(img, owner.BackColor))
                    g.DrawImage(grayImg, x, y);
			}
		}

		protected void DrawString(C1NavBar owner, System.Drawing.Graphics g, string text,
			System.Drawing.Font font, System.Drawing.Color color, System.Drawing.Rectangle rect)
		{
			// When the owner is disabled, ControlPaint draws the text in the system disabled look
			// instead of the given colour. Both branches use the owner's TextFormat.
			if (owner.Enabled)
				using (System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(color))
					g.DrawString(text, font, sb, rect, owner.TextFormat);
			else
				System.Windows.Forms.ControlPaint.DrawStringDisabled(g, text, font, color, rect,
					owner.TextFormat);
		}

		public virtual void DrawButtonImage(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle imageRect, int n)
		{
			C1NavBarButton b;
			// n indexes Owner.Buttons. Buttons without an image draw nothing.
			b = Owner.Buttons[n];
			if (b.Image != null)
				DrawImage(Owner, g, b.Image, imageRect);
		}

		public virtual void DrawSmallButtonImage(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect, int n)
		{
			C1NavBarButton b;
			b = Owner.Buttons[n];
			if (b.SmallImage != null)
			{
				// Centres a box of ButtonPadding by PanelHeaderSpacing inside rect. Example: with
				// a rect width of 40 and a ButtonPadding of 16, the box starts 12 pixels in. The
				// image is drawn unscaled and clipped to that box.
				rect = new System.Drawing.Rectangle(rect.X + (rect.Width - Owner.ButtonPadding) / 2, 
					rect.Y + (rect.Height - Owner.PanelHeaderSpacing) / 2,
					Owner.ButtonPadding, 
					Owner.PanelHeaderSpacing);

				if (Owner.Enabled)
					g.DrawImageUnscaledAndClipped(b.SmallImage, rect);
				else
					using (System.Drawing.Image img = CreateDisabledImage(b.SmallImage, Owner.BackColor))
						g.DrawImageUnscaledAndClipped(img, rect);
			}
		}

		public virtual void DrawDraggerImage(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
            System.Drawing.Image img; 
            System.Drawing.Rectangle r = rect;

            // The grip image depends on layout orientation. It is drawn directly rather than
            // through DrawImage, so it is not greyed when the owner is disabled.
            if (Owner.IsHorizontalLayout)
                img = PrepareImageNoScale(ImageStore.TransparentGripHorz, System.Drawing.Color.Empty, ref r);
            else
                img = PrepareImageNoScale(ImageStore.TransparentGrip, System.Drawing.Color.Empty, ref r);

			g.DrawImage(img, r, 0, 0, img.Width, img.Height, System.Drawing.GraphicsUnit.Pixel);
		}

		protected virtual void DrawCollapseImage(C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
			// If CollapseState matches none of the four cases, the raw CollapseLeft image is drawn
			// untinted in the unchanged rect.
			System.Drawing.Image im = ImageStore.CollapseLeft;
			System.Drawing.Rectangle r = rect;
			
			switch (Owner.CollapseState)
			{
				case CollapsePosition.Bottom:
					// Each direction gets its arrow image, tinted with the hot or pressed colour
					// from GetCollapseImageForeColor.
					im = PrepareImageNoScale(ImageStore.CollapseBottom, System.Drawing.Color.Empty, GetCollapseImageForeColor(Owner), ref r);
					break;
				case CollapsePosition.Left:
					im = PrepareImageNoScale(ImageStore.CollapseLeft, System.Drawing.Color.Empty, GetCollapseImageForeColor(Owner),ref r);
					break;
				case CollapsePosition.Right:
					im = PrepareImageNoScale(ImageStore.CollapseRight, System.Drawing.Color.Empty, GetCollapseImageForeColor(Owner),ref r);
					break;
				case CollapsePosition.Top:
					im = PrepareImageNoScale(ImageStore.CollapseTop, System.Drawing.Color.Empty, GetCollapseImageForeColor(Owner),ref r);
					break;
			}
			DrawImage(Owner, g, im, r);
		}

		public virtual bool DrawPageBackground(C1NavBarPanel page, System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			// Returns false without painting when the page is not hosted directly in a C1NavBar.
			C1NavBar Owner = page.Parent as C1NavBar;
			if (Owner == null)
				return false;

			// A background image on the page or on the owner also gives false, and nothing is
			// painted.
			if (page.BackgroundImage != null || Owner.BackgroundImage != null)
				return false;

			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck(Owner);
			System.Drawing.Brush b;
			// A page BackColor that differs from the descriptor's colour is used for the brush.
			// Otherwise the descriptor's own BackColor is used. Returning true reports that the
			// background was filled.
			if (!page.BackColor.Equals(vsd.BackColor))
				b = vsd.CreateBrush(page.BackColor);
			else
				b = vsd.CreateBrush(vsd.BackColor);
			g.FillRectangle(b, r);
			return true;
		}

		#endregion

		#endregion
	}
}
