/*
 * Paints docking tab pages, their caption bars, the pin, close and list buttons, the tab area
 * border and auto-hidden tabs, using the colors, fonts and corner settings of the IDockingTabStyle
 * reached through the settings object given to the constructor. Themed boxes are all drawn by one
 * shared BoxRenderer. Button looks come from GetBoxStyle, which reduces the enabled, pressed and
 * hot flags to a single State key into a style table. Several interface members are implemented
 * explicitly and forward to public methods with other names, so a call through ITabPainter or
 * ITabLayoutPainter may run a differently named public method. Rotated text is bracketed by a
 * graphics container that is ended once the text is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.CalviNix.Docking.Style;

namespace C1.Win.CalviNix.Docking.Drawing
{
	/// <summary>
	/// Default painter for docking tabs.
	/// </summary>
	internal class DefaultTabPainter: ITabLayoutPainter, ITabPainter
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the DefaultTabPainter class.
		/// </summary>
		/// <param name="dockingTab">Painter settings.</param>
		public DefaultTabPainter(ITabPainterSettings dockingTab)
		{
			// The settings object supplies the style and the layout flags that the paint methods
			// read, so a null one is rejected here rather than failing later in the middle of
			// painting.
			if (dockingTab == null) throw new ArgumentNullException("dockingTab");
			mTab = dockingTab;
			// One BoxRenderer is created per painter and reused for every themed box drawn below.
			mBoxRenderer = new BoxRenderer();
		}

		#endregion

		#region ITabPainter implementation

		/// <summary>
		/// Every style lookup in this class goes through this property, so each paint uses the
		/// settings' current Style rather than one captured at construction.
		/// </summary>
		public IDockingTabStyle Style
		{
			get { return mTab.Style; }
		}

		public ITabPainterSettings TabPainter2
		{
			get { return mTab; }
		}

		/// <summary>
		/// Returns false for every page and rectangle.
		/// </summary>
		public bool HitTestTab(C1DockingTabPage tabPage, Graphics g, Rectangle rectangle)
		{
			return false;
		}
		
		/// <summary>
		/// The order of the layers matters: caption box first, then title text over it, then the
		/// tiled trail image, so each later layer is drawn over the earlier ones.
		/// </summary>
		public void DrawTab(C1DockingTab owner, Graphics graphics, C1DockingTabPage page, bool shouldFlipBitmap)
		{
			CaptionState captionState = page.CaptionState;
			DrawCaption(graphics, page, captionState);
			DrawTitleText(graphics, page, captionState);
			DrawCaptionTrail(graphics, page, captionState);
		}

		/// <summary>
		/// Draws the pin button in page.PinRect, first the themed box styled from the caption
		/// buttons for the page's caption state and then the pin-on or pin-off glyph recolored to
		/// the caption fore color. isSelected acts as the hot flag, and GetBoxStyle ranks disabled
		/// over pressed and pressed over hot. isPinned only chooses the glyph; owner and
		/// forDockingBar are not read.
		/// </summary>
		public void DrawTabWithState(C1DockingTab owner, 
									Graphics graphics,
									C1DockingTabPage page, 
									bool isMousePressed,
									bool isSelected,
									bool isPinned,
									bool forDockingBar)
		{
			CaptionState captionState = page.CaptionState;
			ICaptionStyle captionStyle = GetCaptionStyle(page, captionState);
			IBoxStyle boxStyle = GetBoxStyle(captionStyle.Button, page.Enabled, isSelected, isMousePressed);
			using (Brush backgroundBrush = boxStyle.GetBackgroundBrush(page.PinRect))
				mBoxRenderer.DrawThemedBox(graphics, page.PinRect, backgroundBrush, 
					boxStyle.BorderColor, this.Style.Corners.Button);

			Image image = isPinned ? TabPainter.PinOnImage : TabPainter.PinOffImage;
			DrawImageUsingForeColor(page, graphics, page.PinRect, image);

		}

		/// <summary>
		/// The explicit ITabPainter.DrawTabWithFocus forwards to the public DrawTabBackground,
		/// which draws the close button; the public DrawTabWithFocus draws the list button instead.
		/// </summary>
		void ITabPainter.DrawTabWithFocus(C1DockingTab owner, Graphics graphics, C1DockingTabPage page, 
								  bool isMousePressed, bool isSelected, bool isEnabled)
		{
			DrawTabBackground(owner, graphics, page, isMousePressed, isSelected, isEnabled);
		}

		/// <summary>
		/// Draws the close button at page.CloseRectCaption with the caption button style for the
		/// page's state, then the close glyph recolored to the caption fore color.
		/// </summary>
		public void DrawTabBackground(C1DockingTab owner, 
			Graphics graphics,
			C1DockingTabPage page, 
			bool isMousePressed,
			bool isSelected,
			bool isEnabled)
		{
			CaptionState captionState = page.CaptionState;
			ICaptionStyle captionStyle = GetCaptionStyle(page, captionState);
			IBoxStyle boxStyle = GetBoxStyle(captionStyle.Button, page.Enabled, isSelected, isMousePressed);
			using (Brush backgroundBrush = boxStyle.GetBackgroundBrush(page.PinRect))
				mBoxRenderer.DrawThemedBox(graphics, page.CloseRectCaption, backgroundBrush, 
					boxStyle.BorderColor, this.Style.Corners.Button);
			Image image = TabPainter.CloseImage;
			DrawImageUsingForeColor(page, graphics, page.CloseRectCaption, image);
		}

		/// <summary>
		/// Draws the list button in page.ListRect, box and then glyph, with the same state rules as
		/// the pin button.
		/// </summary>
		public void DrawTabWithFocus(C1DockingTab owner, 
			Graphics graphics,
			C1DockingTabPage page, 
			bool isMousePressed,
			bool isSelected,
			bool isEnabled)
		{
			CaptionState captionState = page.CaptionState;
			ICaptionStyle captionStyle = GetCaptionStyle(page, captionState);
			IBoxStyle boxStyle = GetBoxStyle(captionStyle.Button, page.Enabled, isSelected, isMousePressed);
			using (Brush backgroundBrush = boxStyle.GetBackgroundBrush(page.ListRect))
				mBoxRenderer.DrawThemedBox(graphics, page.ListRect, backgroundBrush, 
					boxStyle.BorderColor, this.Style.Corners.Button);
			Image image = TabPainter.ListImage;
			DrawImageUsingForeColor(page, graphics, page.ListRect, image);
		}

		/// <summary>
		/// The explicit ITabPainter.DrawTabBackground forwards to the public DrawTabWithFocus, so a
		/// call through the interface paints the list button.
		/// </summary>
		void ITabPainter.DrawTabBackground(C1DockingTab owner, Graphics graphics, C1DockingTabPage page, 
			bool isMousePressed, bool isSelected, bool isEnabled)
		{
			DrawTabWithFocus(owner, graphics, page, isMousePressed, isSelected, isEnabled);
		}

		/// <summary>
		/// Returns this same instance, which implements both painter interfaces.
		/// </summary>
		public ITabPainter Painter
		{
			get { return this; }
		}

		ITabPainter ITabLayoutPainter.TabPainter2()
		{
			return Painter;
		}
		#region ITabLayoutPainter implementation

		/// <summary>
		/// Draws a one-pixel frame around the tab area with ControlPaint.DrawBorder and decides
		/// separately for each side whether to draw it. The color is Style.BorderColor for the
		/// selected tab's caption state, or for Disabled when nothing is selected. BorderStyle.None
		/// draws nothing.
		/// </summary>
		public void PaintTabArea(C1DockingTab owner, Graphics graphics, Rectangle rectangle)
		{
			if (BorderStyle.None == owner.BorderStyle)
			{
				return;
			}
			CaptionState captionState;
			C1DockingTabPage page = owner.SelectedTab;
			if (page == null)
				captionState = CaptionState.Disabled;
			else
				captionState = page.CaptionState;

			Color borderColor = this.Style.BorderColor[captionState];
			ButtonBorderStyle topBorderStyle;
			ButtonBorderStyle leftBorderStyle;
			ButtonBorderStyle rightBorderStyle;
			ButtonBorderStyle bottomBorderStyle;
			int tabsCount = owner.TabPages.VisibleCount;
			// This branch runs when no tab strip is shown: no visible pages, or a single page with
			// ShowSingleTab off. FixedSingle then gets all four sides. The only other style that
			// reaches this point, Fixed3D, gets only the right and bottom sides.
			if (tabsCount == 0 || (tabsCount == 1 && !owner.ShowSingleTab))
			{
				if (owner.BorderStyle == BorderStyle.FixedSingle)
					topBorderStyle = bottomBorderStyle = leftBorderStyle = rightBorderStyle = ButtonBorderStyle.Solid;
				else
				{
					leftBorderStyle =  topBorderStyle = ButtonBorderStyle.None;
					rightBorderStyle =  bottomBorderStyle = ButtonBorderStyle.Solid;
				}
			}
			else
			{
				// Make borders.
				if (owner.BorderStyle == BorderStyle.FixedSingle)
				{
					// With tabs shown and FixedSingle, the side facing the tabs is left open so
					// the strip joins the page area. For example, Left alignment clears only the
					// left side, and Bottom alignment falls to the default case.
					topBorderStyle = bottomBorderStyle = leftBorderStyle = rightBorderStyle = ButtonBorderStyle.Solid;
					switch (owner.Alignment)
					{
						case TabAlignment.Top:
							topBorderStyle = ButtonBorderStyle.None;
							break;
						case TabAlignment.Left:
							leftBorderStyle = ButtonBorderStyle.None;
							break;
						case TabAlignment.Right:
							rightBorderStyle = ButtonBorderStyle.None;
							break;
						default:
							bottomBorderStyle = ButtonBorderStyle.None;
							break;
					}
				}
				else
				{
					// For the non-single style only the right and bottom sides are drawn. Right or
					// Bottom alignment clears that side as well, while Top and Left alignment
					// leave right and bottom solid.
					leftBorderStyle = topBorderStyle = ButtonBorderStyle.None;
					rightBorderStyle = bottomBorderStyle = ButtonBorderStyle.Solid;
					switch (owner.Alignment)
					{
						case TabAlignment.Right:
							rightBorderStyle = ButtonBorderStyle.None;
							break;
						case TabAlignment.Bottom:
							bottomBorderStyle = ButtonBorderStyle.None;
							break;
					}
				}
			}
			// Color.Empty in the style means no border, and the side styles worked out above go
			// unused.
			if (borderColor != Color.Empty)
			{
				ControlPaint.DrawBorder(graphics, rectangle, 
					borderColor, 1, leftBorderStyle,
					borderColor, 1, topBorderStyle, 
					borderColor, 1, rightBorderStyle,
					borderColor, 1, bottomBorderStyle);
			}
		}

		/// <summary>
		/// Draws a tab's close box: a box styled from Style.TabArea.Button, hot when isSelected and
		/// never given the pressed style, then the close glyph recolored by ImageRenderer. The
		/// glyph color does take isSelected together with owner.IsMousePressed into account.
		/// isEnabled is not read; the enabled state comes from the settings.
		/// </summary>
		public void PaintTabStrip(C1DockingTab owner, Graphics graphics, 
			Rectangle rectangle, bool isSelected, bool isEnabled = true)
		{
			IBoxStyle style = GetBoxStyle(Style.TabArea.Button, TabPainter2.Enabled, isSelected, false);
			Brush backgroundBrush = style.GetBackgroundBrush(rectangle);
			mBoxRenderer.DrawThemedBox(graphics, rectangle, backgroundBrush, 
				style.BorderColor, this.Style.Corners.Button);
			Image image = TabPainter.CloseImage;
			// The brush is disposed by hand behind a null check, so a style that yields no brush
			// does not cause an exception.
			if (backgroundBrush != null)
				backgroundBrush.Dispose();
			ImageRenderer(graphics, rectangle, image, isSelected, isSelected & owner.IsMousePressed);
		}

		/// <summary>
		/// Works like PaintTabStrip but draws the list glyph, and the box itself takes the pressed
		/// style when the button is selected while the owner's mouse is down.
		/// </summary>
		public void PaintTabFrame(C1DockingTab owner, Graphics graphics, 
			Rectangle rectangle, bool isSelected)
		{
			IBoxStyle style = GetBoxStyle(Style.TabArea.Button, TabPainter2.Enabled, isSelected, isSelected & owner.IsMousePressed);
			Brush backgroundBrush = style.GetBackgroundBrush(rectangle);
			mBoxRenderer.DrawThemedBox(graphics, rectangle, backgroundBrush, 
				style.BorderColor, this.Style.Corners.Button);
			Image image = TabPainter.ListImage;
			if (backgroundBrush != null)
				backgroundBrush.Dispose();
			ImageRenderer(graphics, rectangle, image, isSelected, isSelected & owner.IsMousePressed);
		}
		#endregion
		/// <summary>
		/// Paints two tab-area buttons: glyphRect gets the collapse arrow and markerRect gets the
		/// expand arrow, each with its own selected flag.
		/// </summary>
		public void PaintTabContent(C1DockingTab owner, Graphics graphics, Rectangle glyphRect, Rectangle markerRect,
			bool isGlyphSelected, bool isMarkerSelected)
		{
			this.DrawTabAreaGlyph(owner, graphics, glyphRect, isGlyphSelected);
			DrawTabAreaMarker(owner, graphics, markerRect, isMarkerSelected);
		}

		/// <summary>
		/// Paints one auto-hidden tab: the unpinned background over ContentBounds, then the image
		/// and the text, each only where its layout rectangle is not empty. A page with TabVisible
		/// false draws nothing. selIndex is not read.
		/// </summary>
		public void PaintTabItem(
			C1DockingTab owner, Graphics graphics,
			C1DockingTabPage tabPage, int index, int selIndex, bool shouldFlipBitmap)
		{
			if (!tabPage.TabVisible) return;
			this.DrawAutoHiddenTabBackground(graphics, tabPage);
			if (!tabPage.ImgRect.IsEmpty)
				this.DrawImage(owner, 
					graphics, tabPage, tabPage.ImgRect);
			if (!tabPage.TxtRect.IsEmpty)
				this.DrawTabText(owner, graphics, tabPage, tabPage.TxtRect, 
					index, shouldFlipBitmap);
		}

		/// <summary>
		/// Paints one regular tab header in this order: background, icon, text, close box, so each
		/// later part is drawn over the background.
		/// </summary>
		public void PaintTabPageAt(C1DockingTab owner, Graphics graphics,
			C1DockingTabPage tabPage, int index, int selIndex)
		{
			StringFormat stringFormat = owner.StringFormat;
			Size charSize = new Size();
			// Only the first character is measured, and the text is drawn only when TxtRect is at
			// least that wide. For example, if the first character measures 7 px, a 5 px TxtRect
			// suppresses the text. Null or empty text keeps the zero size.
			if (!string.IsNullOrEmpty(tabPage.Text))
				charSize = owner.MeasureText(tabPage.Text.Substring(0, 1), graphics, stringFormat);

			this.DrawTabBackground(graphics, tabPage);
			
			if (!tabPage.ImgRect.IsEmpty)
				this.DrawTabIconCore(owner, graphics, tabPage, tabPage.ImgRect, index, selIndex);
			
			if (!(tabPage.TxtRect.IsEmpty || tabPage.Text == null))
				if (tabPage.TxtRect.Width>= charSize.Width)
					this.DrawTabText(owner, graphics, tabPage, tabPage.TxtRect);
			
			// The close box is drawn only when the page has one and layout gave it a rectangle.
			// IsHotClose drives the hot look, and IsSelected is passed in the isEnabled slot.
			if (!tabPage.CloseRectTab.IsEmpty && tabPage.HasCloseBox)
				this.PaintTabStrip(owner, graphics, tabPage.CloseRectTab, 
					tabPage.IsHotClose, tabPage.IsSelected);
		}

		public void PaintDockFrame(C1DockingTab owner, Graphics graphics, 
			Rectangle rectangle, DockStyle dockStyle)
		{
			// Not to draw anything here.
		}

		/// <summary>
		/// Draws the system focus rectangle. ITabLayoutPainter.PaintBackground forwards here, so
		/// background painting through that interface draws only this rectangle.
		/// </summary>
		public void DrawFocus(Graphics graphics, Rectangle rectangle)
		{
			ControlPaint.DrawFocusRectangle(graphics, rectangle);
		}

		void ITabLayoutPainter.PaintBackground(Graphics graphics, Rectangle rectangle)
		{
			DrawFocus(graphics, rectangle);
		}

		/// <summary>
		/// Returns Style.Tab.Spacing whatever the owner. The explicit GetSelectedIndex calls this
		/// method and the explicit GetTabCount calls the public GetSelectedIndex, which returns the
		/// same value.
		/// </summary>
		public int GetTabCount(C1DockingTab owner)
		{
			return this.Style.Tab.Spacing;
		}

		int ITabLayoutPainter.GetSelectedIndex(C1DockingTab owner)
		{
			return GetTabCount(owner);
		}

		public int GetSelectedIndex(C1DockingTab owner)
		{
			return this.Style.Tab.Spacing;
		}

		int ITabLayoutPainter.GetTabCount(C1DockingTab owner)
		{
			return GetSelectedIndex(owner);
		}

		/// <summary>
		/// Always returns the origin; the explicit GetTabLocation forwards here.
		/// </summary>
		public Point GetIndentFor(int tabRowCount)
		{
			return new Point(0, 0);
		}

		Point ITabLayoutPainter.GetTabLocation(int tabRowCount)
		{
			return GetIndentFor(tabRowCount);
		}

		/// <summary>
		/// Returns Style.TabArea.TabsSpacing whatever the row count; the explicit GetIndentFor
		/// forwards here.
		/// </summary>
		public int GetTabLocation(int tabRowCount)
		{
			return this.Style.TabArea.TabsSpacing;
		}

		int ITabLayoutPainter.GetIndentFor(int tabRowCount)
		{
			return GetTabLocation(tabRowCount);
		}

		/// <summary>
		/// The result comes from the settings and headersRect through
		/// TabPainter.GetContentRectangle; owner is not read.
		/// </summary>
		public Rectangle GetTabBounds(C1DockingTab owner, Rectangle headersRect)
		{
			return TabPainter.GetContentRectangle(this.TabPainter2, headersRect);
		}

		#endregion

		#region Divider lines and tabs panel

		/// <summary>
		/// Draws one line in the border color along the edge of borderRect that faces the tabs; an
		/// empty color draws nothing and captionRect is not read. Left alignment uses Left - 1, so
		/// the line sits just outside the rectangle, while Right uses Right, which is already one
		/// past the last pixel column. For example, borderRect (10,20,100,50) with Left alignment
		/// draws from (9,20) to (9,70).
		/// </summary>
		public void PaintTabCaption(C1DockingTab owner, Graphics graphics, 
			Rectangle borderRect, Rectangle captionRect)
		{
			CaptionState captionState;
			C1DockingTabPage page = owner.SelectedTab;
			if (page == null)
				captionState = CaptionState.Disabled;
			else
				captionState = page.CaptionState;

			Color borderColor = this.Style.BorderColor[captionState];
			if (borderColor == Color.Empty)
				return;

			Point lineStart, lineEnd;
			switch (owner.Alignment)
			{
				case TabAlignment.Left:
					lineStart = new Point(borderRect.Left - 1, borderRect.Top);
					lineEnd = new Point(borderRect.Left - 1, borderRect.Bottom);
					break;
				case TabAlignment.Right:
					lineStart = new Point(borderRect.Right, borderRect.Top);
					lineEnd = new Point(borderRect.Right, borderRect.Bottom);
					break;
				case TabAlignment.Top:
					lineStart = new Point(borderRect.Left, borderRect.Top);
					lineEnd = new Point(borderRect.Right, borderRect.Top);
					break;
				default:
					lineStart = new Point(borderRect.Left, borderRect.Bottom);
					lineEnd = new Point(borderRect.Right, borderRect.Bottom);
					break;
			}
			using (Pen pen = new Pen(borderColor))
				graphics.DrawLine(pen, lineStart, lineEnd);

		}

		/// <summary>
		/// Fills the view rectangle with the tab area back color only in single-line layout; in
		/// multiline mode nothing is drawn. panelRect is not read.
		/// </summary>
		public void PaintTabBorders(C1DockingTab owner, Graphics graphics, 
			Rectangle panelRect, Rectangle viewRect)
		{
			if (!TabPainter2.IsMultiline)
			{
				// Draw Tabs Rectangle
				using (SolidBrush tabsBrush = new SolidBrush(this.Style.TabArea.BackColor))
					graphics.FillRectangle(tabsBrush, viewRect);
			}
		}

		#endregion

		#region Private method for rendering button

		/// <summary>
		/// The caption box covers TabBounds with the caption corners and Top alignment, and uses no
		/// second or third border color.
		/// </summary>
		private void DrawCaption(Graphics graphics, ITabItemState page, CaptionState captionState)
		{
			// Draw Caption Rectangle
			ICaptionStyle captionStyle = GetCaptionStyle(page, captionState);
			using (Brush capBrush = captionStyle.GetBackgroundBrush(page.TabBounds))
				mBoxRenderer.DrawThemedBox(graphics, page.TabBounds, capBrush,
					captionStyle.BorderColor, Color.Empty, Color.Empty, 
					Style.Corners.Caption, TabAlignment.Top, false);
		}

		private void DrawTitleText(Graphics graphics, ITabItemState page, CaptionState captionState)
		{
			Rectangle tr = page.TitleBounds;
			// Right-to-left settings pick the far-aligned format and other settings pick the
			// standard one.
			StringFormat format = mTab.IsRightToLeft? TabPainter.EllipsisFarStringFormat : TabPainter.EllipsisStringFormat;
			ICaptionStyle captionStyle = TabPainter2.Style.Caption[captionState];
			using (SolidBrush textBrush = new SolidBrush(captionStyle.ForeColor))
				graphics.DrawString(page.Text, captionStyle.Font, textBrush, (RectangleF)tr, format);
		}

		private void DrawCaptionTrail(Graphics graphics, C1DockingTabPage page, CaptionState captionState)
		{
			Rectangle trailRect = page.CaptionTrailRect;
			Image trailImage = TabPainter2.Style.Caption[captionState].TrailImage;
			// A missing trail image, or a trail area with zero or negative width or height, draws
			// nothing.
			if (trailRect.Height <= 0 || trailRect.Width <= 0 || trailImage == null) return;
			Size trailImageSize = trailImage.Size;
			// An area taller than the image is shrunk to the image height and centered. For
			// example, a 20 px area with an 8 px image gets offset (20 - 8) / 2 = 6. An area no
			// taller than the image keeps its height, and the tiles are cut off at its edge.
			if (trailRect.Height > trailImageSize.Height)
			{
				int verticalOffset = (trailRect.Height - trailImageSize.Height) / 2;
				trailRect = new Rectangle(trailRect.Left, trailRect.Top + verticalOffset, trailRect.Width, trailImageSize.Height);
			}
			// The image is tiled into an off-screen bitmap the size of the trail and the bitmap is
			// then drawn at trailRect, so the tiling starts at the trail's top-left corner instead
			// of at the origin of the target graphics.
			using (Bitmap trailBitmap = new Bitmap(trailRect.Width, trailRect.Height))
				using (Graphics trailGraphics = Graphics.FromImage(trailBitmap))
					using (TextureBrush tb = new TextureBrush(trailImage, WrapMode.Tile))
					{
						trailGraphics.FillRectangle(tb, new Rectangle(new Point(0, 0), trailRect.Size));
						graphics.DrawImage(trailBitmap, trailRect);
					}
		}

		/// <summary>
		/// Reduces the flags to one State, ranked Disabled, then Pressed, then Hot, then Normal.
		/// For example, enabled, hot and pressed together give Pressed, and a disabled button gives
		/// Disabled whatever the other flags are.
		/// </summary>
		private IBoxStyle GetBoxStyle(IButtonStyles buttons, bool isEnabled, bool isHot, bool isPressed)
		{
			State buttonState = State.Normal;
			if (!isEnabled)
				buttonState = State.Disabled;
			else if (isPressed)
				buttonState = State.Pressed;
			else if (isHot)
				buttonState = State.Hot;
			return buttons[buttonState];
		}

		/// <summary>
		/// Paints the collapse-arrow button: a box styled from TabArea.Button, hot when selected
		/// and pressed when the owner's mouse is also down, then the arrow drawn with a pen and a
		/// brush in the style's fore color.
		/// </summary>
		public void DrawTabAreaGlyph(C1DockingTab owner, 
			Graphics graphics, 
			Rectangle rectangle,
			bool isSelected)
		{
			IBoxStyle style = GetBoxStyle(Style.TabArea.Button, TabPainter2.Enabled, isSelected, isSelected & owner.IsMousePressed);

			Brush backgroundBrush = style.GetBackgroundBrush(rectangle);
			mBoxRenderer.DrawThemedBox(graphics, rectangle, backgroundBrush,
				style.BorderColor, Style.Corners.Button);
			if (backgroundBrush != null)
				backgroundBrush.Dispose();
			// brush and brushNoDispose refer to the same object; the pen made from it is disposed
			// first, and the using on brush disposes the brush afterwards.
			SolidBrush brush = new SolidBrush(style.ForeColor);
			Brush brushNoDispose = brush;
			using (brush)
				using (Pen pen = new Pen(brushNoDispose))
					OfficeTabPainter.DrawCollapseArrow(owner, graphics, rectangle, pen, brushNoDispose);
		}

		/// <summary>
		/// Works like DrawTabAreaGlyph but draws the expand arrow.
		/// </summary>
		public void DrawTabAreaMarker(C1DockingTab owner, 
			Graphics graphics, 
			Rectangle rectangle,
			bool isSelected)
		{
			IBoxStyle style = GetBoxStyle(Style.TabArea.Button, TabPainter2.Enabled, isSelected, isSelected & owner.IsMousePressed);

			Brush backgroundBrush = style.GetBackgroundBrush(rectangle);
			mBoxRenderer.DrawThemedBox(graphics, rectangle, backgroundBrush,
				style.BorderColor, Style.Corners.Button);
			if (backgroundBrush != null)
				backgroundBrush.Dispose();
			SolidBrush brush = new SolidBrush(style.ForeColor);
			Brush brushNoDispose = brush;
			using (brush)
				using (Pen pen = new Pen(brushNoDispose))
					OfficeTabPainter.DrawExpandArrow(owner, graphics, rectangle, pen, brushNoDispose);
		}

		/// <summary>
		/// Recolors the glyph to the TabArea button fore color for the hot or pressed state, always
		/// treated as enabled. rect is passed by ref, and the value it holds after RecolorImage is
		/// the rectangle that is drawn into.
		/// </summary>
		private void ImageRenderer(Graphics graphics, Rectangle rect, Image image, bool isHot, bool isPressed)
		{
			IBoxStyle style = GetBoxStyle(Style.TabArea.Button, true, isHot, isPressed);
			TabPainter.DrawImageWithHighlight(graphics, CommandImages.RecolorImage(image, Color.Empty, style.ForeColor, ref rect), rect, false);
		}

		/// <summary>
		/// Recolors the glyph to the caption fore color for the page's caption state, the same
		/// color DrawTitleText uses for the title.
		/// </summary>
		private void DrawImageUsingForeColor(C1DockingTabPage page, 
			Graphics graphics, Rectangle rect, Image image)
		{
			CaptionState captionState = page.CaptionState;
			Color foreColor = GetCaptionStyle(page, captionState).ForeColor;
			TabPainter.DrawImageWithHighlight(graphics, CommandImages.RecolorImage(image, Color.Empty, foreColor, ref rect), rect, false);
		}

		#region Tab rendering

		/// <summary>
		/// Draws a regular tab's box over TabRect with the tab style for its state. A selected tab
		/// whose style has an empty border color borrows Style.BorderColor for its caption state,
		/// the same color PaintTabArea uses for the frame; an unselected tab keeps the empty color.
		/// </summary>
		private void DrawTabBackground(Graphics graphics, C1DockingTabPage page)
		{
			ITabStyle tabStyle = GetTabStyle(page);
			Color borderColor = tabStyle.BorderColor;
			if (borderColor == Color.Empty && page.IsSelected)
				borderColor = this.Style.BorderColor[page.CaptionState];
			
			Brush backgroundBrush = tabStyle.GetBackgroundBrush(page.TabRect);
			mBoxRenderer.DrawThemedBox(graphics, page.TabRect, backgroundBrush,
				borderColor, 
				tabStyle.BorderColor2, tabStyle.BorderColor3, 
				Style.Corners.Tab, TabPainter2.Alignment2, true);

			if (backgroundBrush != null)
				backgroundBrush.Dispose();
		}

		/// <summary>
		/// An auto-hidden tab fills ContentBounds with the unpinned style, two border colors, the
		/// unpinned corners and the settings' alignment.
		/// </summary>
		private void DrawAutoHiddenTabBackground(Graphics graphics, ITabItemState page)
		{
			ITabStyle tabStyle = GetUnpinnedStyle(page);
			Brush backgroundBrush = tabStyle.GetBackgroundBrush(page.ContentBounds);
			mBoxRenderer.DrawThemedBox(graphics, page.ContentBounds, backgroundBrush, 
				tabStyle.BorderColor, tabStyle.BorderColor2, Color.Empty, 
				Style.Corners.Unpinned, TabPainter2.Alignment2, false);					
			if (backgroundBrush != null)
				backgroundBrush.Dispose();
		}

		/// <summary>
		/// The owner's ImageList transparent color is used only when the page has an image index
		/// and the owner has a list; otherwise Color.Empty is used. FitImageToRect returns the
		/// image to draw and sets imageRect by ref, and the whole source image is drawn into that
		/// rectangle.
		/// </summary>
		private void DrawImage(C1DockingTab owner, Graphics graphics,
			C1DockingTabPage tabPage, Rectangle rectangle)
		{
			Rectangle imageRect = rectangle;
			Color transparentColor;
			if (tabPage.ImageIndex >= 0 && owner.ImageList != null)
				transparentColor = owner.ImageList.TransparentColor;
			else
				transparentColor = Color.Empty;
			Image image = PainterBase.FitImageToRect(tabPage.Image, transparentColor, ref imageRect);
			if (image != null && !imageRect.IsEmpty)
				graphics.DrawImage(image, imageRect, 
					0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Fits and draws the image the same way as DrawImage; being virtual, it lets a subclass
		/// change how regular tab icons are drawn. index and selIndex are not read.
		/// </summary>
		protected virtual void DrawTabIconCore(C1DockingTab owner, Graphics graphics,
			C1DockingTabPage tabPage, Rectangle rectangle, int index, int selIndex)
		{
			Rectangle imageRect = rectangle;
			Color transparentColor;
			if (tabPage.ImageIndex >= 0 && owner.ImageList != null)
				transparentColor = owner.ImageList.TransparentColor;
			else
				transparentColor = Color.Empty;
			Image image = PainterBase.FitImageToRect(tabPage.Image, transparentColor, ref imageRect);
			if (image != null && !imageRect.IsEmpty)
				graphics.DrawImage(image, imageRect, 
					0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Text for auto-hidden tabs uses the vertical format when shouldFlipBitmap is set and the
		/// no-wrap format otherwise. It is aligned by Style.Unpinned.TextAlignment and drawn in the
		/// owner's font and the unpinned fore color.
		/// </summary>
		protected virtual void DrawTabText(C1DockingTab owner, Graphics graphics,
			C1DockingTabPage tabPage, Rectangle rectangle, int index, bool shouldFlipBitmap)
		{
			if (!rectangle.IsEmpty)
			{
				StringFormat format = shouldFlipBitmap ? TabPainter.VerticalStringFormat : TabPainter.NoWrapStringFormat;
				format.Alignment = Style.Unpinned.TextAlignment;
				string text = tabPage.Text;
				Font font = owner.Font;
				using (SolidBrush textBrush = new SolidBrush(GetUnpinnedStyle(tabPage).ForeColor))
					DrawTextString(graphics, text, font, textBrush, rectangle, format);
			}
		}

		private void DrawTabText(C1DockingTab owner, Graphics graphics,
			C1DockingTabPage tabPage, Rectangle rectangle)
		{
			if (rectangle.IsEmpty)
				return;
			// Alignment is set on owner.StringFormat itself, and mnemonic markers are stripped
			// from the text before it is drawn in the tab style's font and color.
			StringFormat format = owner.StringFormat;
			format.Alignment = Style.Tab.TextAlignment;
			string text = TabPainter.StripMnemonicMarkers(tabPage.Text, format);
			// Text is rotated when the direction is VerticalLeft, or when it is Auto and the tabs
			// are left-aligned.
			bool rotate = TabPainter2.TextDirection == TabTextDirectionEnum.VerticalLeft
				|| (TabPainter2.TextDirection == TabTextDirectionEnum.Auto && TabPainter2.Alignment2 == TabAlignment.Left);
			ITabStyle tabStyle = GetTabStyle(tabPage);
			Font font = tabStyle.Font;
			GraphicsContainer container = null;
			if (rotate)
			{
				// The origin moves to the rectangle's center and is turned 180 degrees, so the
				// rectangle is re-expressed around (0,0). For example, (40,10,20,80) becomes
				// (-10,-40,20,80). Ending the container afterwards restores the transform.
				container = StartTextRotationDraw(graphics, rectangle);
				rectangle = new Rectangle(-rectangle.Width / 2, -rectangle.Height / 2, rectangle.Width, rectangle.Height);
			}
			using (SolidBrush textBrush = new SolidBrush(tabStyle.ForeColor))
				DrawTextString(graphics, text, font, textBrush, rectangle, format);
			if (rotate)
				graphics.EndContainer(container);
		}

		/// <summary>
		/// Picks the tab style State, first match wins: disabled gives Disabled, hot gives Pressed,
		/// collapsed and pinned gives SelectedHot, collapsed gives Selected, pinned gives Hot, and
		/// anything else gives Normal. For example, an enabled, not hot, collapsed, pinned page
		/// gets SelectedHot.
		/// </summary>
		internal ITabStyle GetTabStyle(ITabItemState page)
		{
			if (!page.Enabled) return Style.Tab[State.Disabled];
			else if (page.IsHot) return Style.Tab[State.Pressed];
			else if (page.IsCollapsed && page.IsPinned) return Style.Tab[State.SelectedHot];
			else if (page.IsCollapsed) return Style.Tab[State.Selected];
			else if (page.IsPinned) return Style.Tab[State.Hot];
			return Style.Tab[State.Normal];
		}

		/// <summary>
		/// Picks the unpinned style, first match wins: a disabled page gives Disabled; focusable
		/// settings give Pressed for every enabled page; the page equal to the settings' ItemState
		/// gives SelectedHot when collapsed and Hot otherwise; any other collapsed page gives
		/// Selected; anything else gives Normal.
		/// </summary>
		internal ITabStyle GetUnpinnedStyle(ITabItemState page)
		{
			if (!page.Enabled) return Style.Unpinned[State.Disabled];
			else if (TabPainter2.IsFocusable) return Style.Unpinned[State.Pressed];
			else if (TabPainter2.ItemState == page && page.IsCollapsed) return Style.Unpinned[State.SelectedHot];
			else if (page.IsCollapsed) return Style.Unpinned[State.Selected];
			else if (TabPainter2.ItemState == page) return Style.Unpinned[State.Hot];
			else return Style.Unpinned[State.Normal];
		}

		/// <summary>
		/// The result depends only on the caption state; page is not read.
		/// </summary>
		internal ICaptionStyle GetCaptionStyle(ITabItemState page, 
			CaptionState captionState)
		{
			return Style.Caption[captionState];
		}

		/// <summary>
		/// Applies the page's Enabled flag and the given hot and pressed flags to the caption
		/// buttons for the state, through GetBoxStyle.
		/// </summary>
		internal IBoxStyle GetCaptionButtonStyle(ITabItemState page, 
			CaptionState captionState, 
			bool isSelected, bool isMousePressed)
		{
			ICaptionStyle cs = Style.Caption[captionState];
			return GetBoxStyle(cs.Button, page.Enabled, isSelected, isMousePressed);
		}

		#endregion

		#region Color tab draw method

		/// <summary>
		/// Returns the container opened before the transform; the caller must pass it to
		/// EndContainer to undo the translation and rotation.
		/// </summary>
		private GraphicsContainer StartTextRotationDraw(Graphics graphics, Rectangle rectangle)
		{	
			int centerX = rectangle.X + (rectangle.Width / 2);
			int centerY = rectangle.Y + (rectangle.Height / 2);
			GraphicsContainer gPath = graphics.BeginContainer();
			graphics.TranslateTransform(centerX, centerY);
			graphics.RotateTransform(180);
			return gPath;
		}
		/// <summary>
		/// For vertical formats the text is measured to find how many characters fit. If some are
		/// cut off and more than 3 fit, the text is cut to chars - 1 characters plus an ellipsis
		/// and trimming is turned off; for example, 20 characters with 12 fitting become 11 plus
		/// the ellipsis. The Trimming changes are made on the format object passed in, so the
		/// caller's object keeps them.
		/// </summary>
		private void DrawTextString(Graphics graphics, string text, Font font, Brush brush, Rectangle rectangle, StringFormat format)
		{
			if ((format.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
			{
				format.Trimming = StringTrimming.Character;
				int lines;
				int chars;
				graphics.MeasureString(text, font, rectangle.Size, format, out chars, out lines);
				string ellipsis = '…'.ToString();
				if (chars < text.Length && chars > 3)
				{
					text = text.Substring(0, chars - 1) + ellipsis;
					format.Trimming = StringTrimming.None;
				}
			}
			graphics.DrawString(text, font, brush, (RectangleF)rectangle, format);
		}
		#endregion

		#endregion

		private readonly BoxRenderer mBoxRenderer;
		/// <summary>
		/// The settings given to the constructor, never null here, also exposed through
		/// TabPainter2.
		/// </summary>
		private readonly ITabPainterSettings mTab;
	}
}
