using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.Resources;

using C1.Win.CalviNix.Docking.Style;

namespace C1.Win.CalviNix.Docking.Drawing
{
	/// <summary>
	/// Provides methods for the dockingtab rendering using the operating system themes.
	/// </summary>
	internal class DockingTabRendererTheme : IDockingTabRenderer, IDockingTabPageRenderer
	{
		private readonly BoxRenderer _boxRenderer;													// object that takes care of the themed rectangle drawing
		private readonly IDockingTab _dockingTab;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dockingTab"></param>
		public DockingTabRendererTheme(IDockingTab dockingTab)
		{
			// Every drawing member reads styles through the docking tab, so it is required.
			if (dockingTab == null)
				throw new ArgumentNullException("dockingTab");
			_dockingTab = dockingTab;
			_boxRenderer = new BoxRenderer();
		}

		/// <summary>
		/// Gets the <see cref="C1.Win.CalviNix.Docking.Style.IDockingTabStyle"/> of the DockingTab.
		/// </summary>
		public IDockingTabStyle Style
		{
			get { return _dockingTab.Style; }
		}

		/// <summary>
		/// Gets the <see cref="IDockingTab"/> of the renderer.
		/// </summary>
		public IDockingTab DockingTab
		{
			get { return _dockingTab; }
		}

		/// <summary>
		/// Not implemented.
		/// Draws extra background of the page.
		/// This gives possibility to draw extended view of the page.
		/// </summary>
		/// <param name="page">The page being drawn.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="r">Drawing rectangle.</param>
		/// <returns>True if the method handled drawing, false if the drawing should be done by the render object itself.</returns>
		public bool DrawPageBackground(C1DockingTabPage page, Graphics g, Rectangle r)
		{
			return false;
		}

		/// <summary>
		/// Draws caption of the page.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="page">Page to draw caption for.</param>
		/// <param name="active">True if the page is active, false otherwise.</param>
		public void DrawTabCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active)
		{
			// The order matters because each step paints over the previous one: background, then
			// text, then trail.
			CaptionState state = page.GetCaptionState();
			DrawCaptionBackground(g, page, state);
			DrawTabCaptionText(g, page, state);
			DrawCaptionTrail(g, page, state);
		}

		/// <summary>
		/// Draws pin button on caption.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="page">The page to draw button for.</param>
		/// <param name="pinPressed">True if the pin button is in pressed state.</param>
		/// <param name="pinOver">True if the pin button is in hot state.</param>
		/// <param name="pinOn">True if drawing pin on state, false if off.</param>
		/// <param name="active">True if the page is selected (active).</param>
		public void DrawPinButton(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool pinPressed, bool pinOver, bool pinOn, bool active)
		{
			CaptionState state = page.GetCaptionState();
			ICaptionStyle captionStyle = SelectCaptionStyle(page, state);
			IBoxStyle boxStyle = SelectBoxStyle(captionStyle.Button, page.Enabled, pinOver, pinPressed);
			// The brush is created per call for the pin rectangle and disposed right after the box
			// is drawn.
			using (Brush brush = boxStyle.GetBackgroundBrush(page.PinRect))
				_boxRenderer.DrawThemedBox(g, page.PinRect, brush, boxStyle.BorderColor, Style.Corners.Button);
			Image image = pinOn ? DockingTabRenderer.s_imgPinOn : DockingTabRenderer.s_imgPinOff;
			DrawCaptionGlyph(page, g, page.PinRect, image);
		}

		/// <summary>
		/// Draws close button on caption.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="page">The page to draw button for.</param>
		/// <param name="closePressed">True if the close button is in pressed state.</param>
		/// <param name="closeOver">True if the close button is in hot state, false otherwise.</param>
		/// <param name="active">True if the page is selected (active).</param>
		public void DrawCloseButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool closePressed, bool closeOver, bool active)
		{
			CaptionState state = page.GetCaptionState();
			ICaptionStyle captionStyle = SelectCaptionStyle(page, state);
			IBoxStyle boxStyle = SelectBoxStyle(captionStyle.Button, page.Enabled, closeOver, closePressed);
			using (Brush brush = boxStyle.GetBackgroundBrush(page.CloseRectCaption))
				_boxRenderer.DrawThemedBox(g, page.CloseRectCaption, brush, boxStyle.BorderColor, Style.Corners.Button);
			Image image = DockingTabRenderer.s_imgClose;
			DrawCaptionGlyph(page, g, page.CloseRectCaption, image);
		}

		/// <summary>
		/// Draws list-windows button on caption.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="page">The page to draw button for.</param>
		/// <param name="listPressed">True if the list button is in pressed state.</param>
		/// <param name="listOver">True if the list button is in hot state.</param>
		/// <param name="active">True if the page is selected (active).</param>
		public void DrawListButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool listPressed, bool listOver, bool active)
		{
			CaptionState state = page.GetCaptionState();
			ICaptionStyle captionStyle = SelectCaptionStyle(page, state);
			IBoxStyle boxStyle = SelectBoxStyle(captionStyle.Button, page.Enabled, listOver, listPressed);
			using (Brush brush = boxStyle.GetBackgroundBrush(page.ListRect))
				_boxRenderer.DrawThemedBox(g, page.ListRect, brush, boxStyle.BorderColor, Style.Corners.Button);
			Image image = DockingTabRenderer.s_imgList;
			DrawCaptionGlyph(page, g, page.ListRect, image);
		}

		/// <summary>
		/// Gets page renderer for TabbedWindow view.
		/// </summary>
		public IDockingTabPageRenderer PageRenderer
		{
			get { return this; }
		}

		/// <summary>
		/// Draws borders of the tab area.
		/// There are not separate methods for drawing the tab area borders and drawing the borders of the control
		/// as we do not want separate drawings to overlap.
		/// This means that the own dockingtab's borders are drawn here together with CompositeControl borders.
		/// </summary>
		public void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame)
		{
			if (owner.BorderStyle == BorderStyle.None)
				return;
			CaptionState state;
			C1DockingTabPage page = owner.SelectedTab;
			// With no selected page, the border uses the Disabled caption colour.
			if (page == null)
				state = CaptionState.Disabled;
			else
				state = page.GetCaptionState();
			Color borderColor = Style.BorderColor[state];
			// The four values follow the ControlPaint.DrawBorder order: left, top, right, bottom.
			ButtonBorderStyle bbs1, bbs2, bbs3, bbs4;
			// Tabs are drawn only when more than one page is visible or ShowSingleTab is set.
			// Otherwise the frame is bordered as if there were no tabs.
			int i = owner.TabPages.VisibleCount;
			if (i == 0)
			{
				if (owner.BorderStyle == BorderStyle.FixedSingle)
				{
					bbs1 = bbs2 = bbs3 = bbs4 = ButtonBorderStyle.Solid;
				}
				else	// 3D
				{
					// The 3D style draws only the right and bottom edges.
					bbs1 = bbs2 = ButtonBorderStyle.None;
					bbs3 = bbs4 = ButtonBorderStyle.Solid;
				}
			}
			else if (i == 1 && !owner.ShowSingleTab)
			{
				if (owner.BorderStyle == BorderStyle.FixedSingle)
				{
					bbs1 = bbs2 = bbs3 = bbs4 = ButtonBorderStyle.Solid;
				}
				else	// 3D
				{
					bbs1 = bbs2 = ButtonBorderStyle.None;
					bbs3 = bbs4 = ButtonBorderStyle.Solid;
				}
			}
			else
			{
				if (owner.BorderStyle == BorderStyle.FixedSingle)
				{
					// The edge on the tab side is left open so the tab strip joins the page area.
					bbs1 = owner.Alignment == TabAlignment.Left ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
					bbs2 = owner.Alignment == TabAlignment.Top ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
					bbs3 = owner.Alignment == TabAlignment.Right ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
					bbs4 = owner.Alignment == TabAlignment.Bottom ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
				}
				else	// 3D
				{
					bbs1 = bbs2 = ButtonBorderStyle.None;
					bbs3 = owner.Alignment == TabAlignment.Right ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
					bbs4 = owner.Alignment == TabAlignment.Bottom ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
				}
			}
			// An empty colour in the style means no border is drawn at all.
			if (borderColor != Color.Empty)
				ControlPaint.DrawBorder(g,
					 frame, borderColor, 1, bbs1, borderColor, 1, bbs2, borderColor, 1, bbs3, borderColor, 1, bbs4);
		}


		/// <summary>
		/// Draws close button on tabarea. Used by DrawTabArea.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="closeRect">Area for drawing the close button.</param>
		/// <param name="hotClose">True if the button is in hot state.</param>
		/// <param name="pageSelected">True if the page is selected.</param>
		public void DrawCloseButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected = true)
		{
			// The box never takes the pressed state here, while the glyph still gets the pressed
			// look when it is hot and the mouse is down.
			IBoxStyle boxStyle = SelectBoxStyle(Style.TabArea.Button, DockingTab.Enabled, hotClose, false);
			Brush brush = boxStyle.GetBackgroundBrush(closeRect);
			_boxRenderer.DrawThemedBox(g, closeRect, brush, boxStyle.BorderColor, Style.Corners.Button);
			Image image = DockingTabRenderer.s_imgClose;
			if (brush != null)
				brush.Dispose();
			DrawTabAreaGlyph(g, closeRect, image, hotClose, hotClose && owner.IsMousePressed);
		}

		/// <summary>
		/// Draws list-windows button on tabarea. Used by DrawTabArea.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="listRect">Area for drawing the list button.</param>
		/// <param name="hotList">True if the button is in hot state.</param>
		public void DrawListButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle listRect, bool hotList)
		{
			IBoxStyle boxStyle = SelectBoxStyle(Style.TabArea.Button, DockingTab.Enabled, hotList, hotList && owner.IsMousePressed);
			Brush brush = boxStyle.GetBackgroundBrush(listRect);
			_boxRenderer.DrawThemedBox(g, listRect, brush, boxStyle.BorderColor, Style.Corners.Button);
			Image image = DockingTabRenderer.s_imgList;
			if (brush != null)
				brush.Dispose();
			DrawTabAreaGlyph(g, listRect, image, hotList, hotList && owner.IsMousePressed);
		}

		/// <summary>
		/// Draws scroll buttons of the tabarea. Used by DrawTabArea.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="prevRect">Area for drawing the prev arrow.</param>
		/// <param name="nextRect">Area for drawing the next arrow.</param>
		/// <param name="hotPrev">True if prev arrow is in hot state.</param>
		/// <param name="hotNext">True if next arrow is in hot state.</param>
		/// <param name="rtl">True if right-to-left layout.</param>
		public void DrawScrollButtons(C1DockingTab owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext, bool rtl)
		{
			DrawPrevButtonOnTabArea(owner, g, prevRect, hotPrev, rtl);
			DrawNextButtonOnTabArea(owner, g, nextRect, hotNext, rtl);
		}


		/// <summary>
		/// Draws unpinned (in taskbar mode) tab page.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="page">Tab page to draw.</param>
		/// <param name="idx">Zero based index of the page drawn.</param>
		/// <param name="hotIdx">Index of the tab mouse is hovering over.</param>
		/// <param name="vert">True if the texts are vertical.</param>
		public void DrawUnpinnedPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx, bool vert)
		{
			// Hidden tabs are skipped entirely, including their background.
			if (!page.TabVisible)
				return;
			DrawButtonBackground(g, page);
			if (!page.ImgRect.IsEmpty)
				DrawButtonImage(owner, g, page, page.ImgRect);
			if (!page.TxtRect.IsEmpty)
				DrawButtonText(owner, g, page, page.TxtRect, idx, vert);
		}


		/// <summary>
		/// Draws caption, close button and variable button on tabbed window group page.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="page">The page to draw.</param>
		/// <param name="idx">Zero based index of the page drawn.</param>
		/// <param name="hotPage">Index of the tab mouse is hovering over.</param>
		public void DrawTabPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
		{
			StringFormat format = owner.GetStringFormat();
			Size size = new Size();
			// Only the first character is measured. Empty or null text leaves the size at zero, so
			// the width test below then always passes.
			if (!string.IsNullOrEmpty(page.Text))
				size = owner.MeasureText(page.Text.Substring(0, 1), g, format);
			// background
			DrawTabBackground(g, page);
			// image 
			if (!page.ImgRect.IsEmpty)
				DrawTabImage(owner, g, page, page.ImgRect, idx, hotPage);
			// text
			if (!page.TxtRect.IsEmpty && page.Text != null)
			{
				// Hide the text if the width of the text rectangle is less than width of single character.
				bool drawText = page.TxtRect.Width >= size.Width;
				// Text is hidden when the text rectangle is narrower than the first character.
				if (drawText)
					DrawTabText(owner, g, page, page.TxtRect);
			}
			// close button on tab area
			if (!page.CloseRectTab.IsEmpty && page.HasCloseBox)
				DrawCloseButtonOnTabArea(owner, g, page.CloseRectTab, page.IsHotClose, page.IsSelected);
		}


		/// <summary>
		/// Not used.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="r"></param>
		/// <param name="dock"></param>
		public void DrawTabSlide(C1DockingTab owner, Graphics g, Rectangle r, DockStyle dock)
		{
		}

		/// <summary>
		/// Draws popup rectangle used instead of tooltip when user drags pages.
		/// </summary>
		/// <param name="g">Graphics context for drawing.</param>
		/// <param name="r">Rectangle to draw.</param>
		public void DrawFocusRectangle(Graphics g,  System.Drawing.Rectangle r)
		{
			ControlPaint.DrawFocusRectangle(g, r);
		}
		#region Additional properties

		/// <summary>
		/// Retrieves the size of a rectangular area into which a control can be fitted.
		/// </summary>
		/// <param name="owner">The dockingtab the retrieve size for.</param>
		/// <returns>With of the offset in px as made up size.</returns>
		public int GetEndIndent(C1DockingTab owner)
		{
			return Style.Tab.Spacing;
		}

		/// <summary>
		/// Retrieves the start offset from the previous page in tabarea. 
		/// </summary>
		/// <param name="owner">The dockingtab the retrieve size for.</param>
		/// <returns>With of the offset in px as made up size.</returns>
		public int GetStartIndent(C1DockingTab owner)
		{
			return Style.Tab.Spacing;
		}
		/// <summary>
		/// Retrieves the margin size of where a tab can be fitted.
		/// </summary>
		/// <param name="tabHeight">The height of the tab.</param>
		/// <returns>Height of the margin in px as made up size.</returns>
		public Point GetTabMargin(int tabHeight)
		{
			return new Point();
		}

		/// <summary>
		/// Gets the width of the space between dockingtab pages (approximately).
		/// May be used by the retrieving method to calculate the max number of the
		/// pages in tab area. 
		/// </summary>
		/// <param name="tabHeight">The height of the tab.</param>
		/// <returns>Approximate width of the space between tab pages in px.
		/// This value must not be less that 1.</returns>
		public int GetTabSpace(int tabHeight)
		{
			// The documented contract requires at least 1. The value comes straight from the
			// style.
			return Style.TabArea.TabsSpacing;
		}

		/// <summary>
		/// Accepts the rectangle that describes the whole DockingTab and modifies it to make place for borders.
		/// </summary>
		/// <param name="owner">The dockingtab the retrieve size for.</param>
		/// <param name="r">The rectangle describing the whole DockingTab area.</param>
		/// <returns>Modified rectangle that no more includes area used to draw borders.</returns>
		public Rectangle InflateBorder(C1DockingTab owner, Rectangle r)
		{
			return DockingTabRenderer.SInflateBorder(DockingTab, r);
		}

		#endregion

		/// <summary>
		/// Draws tabarea border - the border at the tab window side.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="frame">Rectangle ofthe whole dockingtab to draw for.</param>
		/// <param name="area">Rectangle ofthe tab area of the dockingtab to draw for.</param>
		public void DrawTabAreaBorder(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area)
		{
			CaptionState state;
			C1DockingTabPage page = owner.SelectedTab;
			if (page == null)
				state = CaptionState.Disabled;
			else
				state = page.GetCaptionState();
			Color borderColor = Style.BorderColor[state];
			if (borderColor == Color.Empty)
				return;
			Point p1, p2;
			switch (owner.Alignment)
			{
				case TabAlignment.Left:
					// For left tabs the line lies one pixel outside the frame, on the tab side.
					p1 = new Point(frame.Left - 1, frame.Top);
					p2 = new Point(frame.Left - 1, frame.Bottom);
					break;
				case TabAlignment.Right:
					p1 = new Point(frame.Right, frame.Top);
					p2 = new Point(frame.Right, frame.Bottom);
					break;
				case TabAlignment.Top:
					p1 = new Point(frame.Left, frame.Top);
					p2 = new Point(frame.Right, frame.Top);
					break;
				// Bottom alignment, and any other value, draws along the bottom edge.
				default:
				{
					p1 = new Point(frame.Left, frame.Bottom);
					p2 = new Point(frame.Right, frame.Bottom);
				}
				break;
			}
			using (Pen pen = new Pen(borderColor))
				g.DrawLine(pen, p1, p2);
		}

		/// <summary>
		/// Draws tabarea border.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="frame">Rectangle ofthe whole dockingtab to draw for.</param>
		/// <param name="area">Rectangle ofthe tab area of the dockingtab to draw for.</param>
		public void DrawTabArea(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area)
		{
			// With a background image, the tab area is not filled so the image shows through.
			if (!DockingTab.HasBackgroundImage)
				using (SolidBrush brush = new SolidBrush(Style.TabArea.BackColor))
					g.FillRectangle(brush, area);
		}

		private void DrawTabCaptionText(Graphics g, IDockingTabPage page, CaptionState state)
		{
			Rectangle r = page.CaptionTextRect;
			StringFormat format = DockingTab.RightToLeft ? DockingTabRenderer.s_captionFormatR : DockingTabRenderer.s_captionFormat;
			ICaptionStyle captionStyle = DockingTab.Style.Caption[state];
			using (SolidBrush brush = new SolidBrush(captionStyle.ForeColor))
				g.DrawString(page.CaptionText, captionStyle.Font, brush, r, format);
		}

		private void DrawCaptionTrail(Graphics g, C1DockingTabPage page, CaptionState state)
		{
			Rectangle r = page.CaptionTrailRect;
			Image image = DockingTab.Style.Caption[state].TrailImage;
			// Nothing is drawn for an empty rectangle or when the style has no trail image.
			if (r.Height <= 0 || r.Width <= 0 || image == null)
				return;
			Size s = image.Size;
			if (r.Height > s.Height)
			{
				// This centres the trail vertically when the image is shorter. For example, a
				// height of 20 with an 8 pixel image gives an offset of 6 and a height of 8.
				int i = (r.Height - s.Height) / 2;
				r = new Rectangle(r.Left, r.Top + i, r.Width, s.Height);
			}
			// Tiling into a bitmap that starts at the origin anchors the pattern to the trail
			// rectangle instead of to the Graphics origin.
			using (Bitmap bitmap = new Bitmap(r.Width, r.Height))
			using (Graphics gr = Graphics.FromImage(bitmap))
			using (TextureBrush brush = new TextureBrush(image, WrapMode.Tile))
			{
				gr.FillRectangle(brush, new Rectangle(Point.Empty, r.Size));
				g.DrawImage(bitmap, r);
			}
		}

		private IBoxStyle SelectBoxStyle(IButtonStyles styles, bool enabled, bool hot, bool pressed)
		{
			// The precedence is disabled, then pressed, then hot, then normal. A disabled button
			// never shows as pressed or hot.
			State state = State.Normal;
			if (!enabled)
				state = State.Disabled;
			else if (pressed)
				state = State.Pressed;
			else if (hot)
				state = State.Hot;
			return styles[state];
		}

		/// <summary>
		/// Draws "Previous" button on tabarea.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="rect">Drawing rectangle.</param>
		/// <param name="hot">True if button is in hot state.</param>
		/// <param name="rtl">True if in Right-to-Left mode.</param>
		public void DrawPrevButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle rect, bool hot, bool rtl)
		{
			IBoxStyle boxStyle = SelectBoxStyle(Style.TabArea.Button, DockingTab.Enabled, hot, hot && owner.IsMousePressed);
			Brush brush = boxStyle.GetBackgroundBrush(rect);
			_boxRenderer.DrawThemedBox(g, rect, brush, boxStyle.BorderColor, Style.Corners.Button);
			if (brush != null)
				brush.Dispose();
			using (Brush foreBrush = new SolidBrush(boxStyle.ForeColor))
			using (Pen pen = new Pen(foreBrush))
			{
				DockingTabRendererOffice2007.DravPrevButton(owner, g, rect, pen, foreBrush, rtl);
			}
		}

		/// <summary>
		/// Draws "Next" button on tabarea.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="rect">Drawing rectangle.</param>
		/// <param name="hot">True if button is in hot state.</param>
		/// <param name="rtl">True if in Right-to-Left mode.</param>
		public void DrawNextButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle rect, bool hot, bool rtl)
		{
			IBoxStyle boxStyle = SelectBoxStyle(Style.TabArea.Button, DockingTab.Enabled, hot, hot && owner.IsMousePressed);
			Brush brush = boxStyle.GetBackgroundBrush(rect);
			_boxRenderer.DrawThemedBox(g, rect, brush, boxStyle.BorderColor, Style.Corners.Button);
			if (brush != null)
				brush.Dispose();
			using (Brush foreBrush = new SolidBrush(boxStyle.ForeColor))
			using (Pen pen = new Pen(foreBrush))
			{
				DockingTabRendererOffice2007.DravNextButton(owner, g, rect, pen, foreBrush, rtl);
			}
		}

		private void DrawTabAreaGlyph(Graphics g, Rectangle rect, Image image, bool hot, bool pressed)
		{
			// Glyph colours always come from an enabled state, whatever the control's Enabled
			// value.
			IBoxStyle boxStyle = SelectBoxStyle(Style.TabArea.Button, true, hot, pressed);
			Color inColor = Color.Empty;
			Color outColor = boxStyle.ForeColor;
			// GetImage may change rect to the area the recoloured glyph should occupy.
			Image img2 = ImageStore.GetImage(image, inColor, outColor, ref rect);
			DockingTabRenderer.DrawCaptionImage(g, img2, rect, false);
		}

		private void DrawCaptionGlyph(C1DockingTabPage page, Graphics g, Rectangle rect, Image image)
		{
			CaptionState state = page.GetCaptionState();
			ICaptionStyle captionStyle = SelectCaptionStyle(page, state);
			Color outColor = captionStyle.ForeColor;
			Color inColor = Color.Empty;
			// The glyph is recoloured with the caption state's fore colour so it matches the
			// caption text.
			Image img2 = ImageStore.GetImage(image, inColor, outColor, ref rect);
			DockingTabRenderer.DrawCaptionImage(g, img2, rect, false);
		}

		private void DrawTabBackground(Graphics g, C1DockingTabPage page)
		{
			ITabStyle style = SelectTabStyle(page);

			Color borderColor = style.BorderColor;
			// A selected tab with no border colour of its own borrows the control border colour
			// for its caption state.
			if (borderColor == Color.Empty && page.IsSelected)
				borderColor = Style.BorderColor[page.GetCaptionState()];

			Brush brush = GetTabBackground(page, style);

			_boxRenderer.DrawThemedBox(g, page.TabRect,
			                           brush, borderColor,
			                           style.BorderColor2, style.BorderColor3, Style.Corners.Tab,
			                           DockingTab.Alignment, true);
			if (brush != null)
				brush.Dispose();
		}

		private void DrawButtonBackground(Graphics g, IDockingTabPage page)
		{
			ITabStyle style = SelectUnpinnedTabStyle(page);
			Brush brush = style.GetBackgroundBrush(page.TabRect);
			_boxRenderer.DrawThemedBox(g, page.TabRect, brush, style.BorderColor, style.BorderColor2,
			                           Color.Empty, Style.Corners.Unpinned, DockingTab.Alignment, false);
			if (brush != null)
				brush.Dispose();
		}

		private void DrawCaptionBackground(Graphics g, IDockingTabPage page, CaptionState state)
		{
			ICaptionStyle captionStyle = SelectCaptionStyle(page, state);
			using (Brush brush = captionStyle.GetBackgroundBrush(page.CaptionRect))
				_boxRenderer.DrawThemedBox(g, page.CaptionRect, brush, captionStyle.BorderColor, Color.Empty,
				                           Color.Empty,
				                           Style.Corners.Caption, TabAlignment.Top,false);
		}


		/// <summary>
		/// Draws image of the unpinned (in taskbum mode) tab page.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="page">The page to draw image for.</param>
		/// <param name="r">Drawing rectangle.</param>
		private void DrawButtonImage(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r)
		{
			Rectangle r1 = r;
			// The image list's transparent colour applies only when the image comes from an index.
			Color transparent = page.ImageIndex >= 0 && owner.ImageList != null ? owner.ImageList.TransparentColor : Color.Empty;
			Image image = VisualStyleRenderer.PrepareImage(page.Image, transparent, ref r1);
			// PrepareImage can return null or empty the rectangle, and nothing is drawn in that
			// case.
			if (image != null && !r1.IsEmpty)
				g.DrawImage(image, r1, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws image of the tab page.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="page">The page to draw image for.</param>
		/// <param name="r">Drawing rectangle.</param>
		/// <param name="idx">Zero based index of the page being drawn.</param>
		/// <param name="hotPage">Index of the page mouse is hovering over.</param>
		protected virtual void DrawTabImage(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
		{
			Rectangle r1 = r;
			Color transparent = page.ImageIndex >= 0 && owner.ImageList != null ? owner.ImageList.TransparentColor : Color.Empty;
			Image image = VisualStyleRenderer.PrepareImage(page.Image, transparent, ref r1);
			if (image != null && !r1.IsEmpty)
				g.DrawImage(image, r1, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws text of the unpinned (in taskbum mode) tab page.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="page">The page to draw image for.</param>
		/// <param name="r">Drawing rectangle.</param>
		/// <param name="idx">Zero based index of the page being drawn.</param>
		/// <param name="vert">If true draws a vertical text.</param>
		protected virtual void DrawButtonText(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, bool vert)
		{
			if (r.IsEmpty)
				return;
			StringFormat format = vert ? DockingTabRenderer.s_tabFormatVert : DockingTabRenderer.s_tabFormatHorz;
			format.Alignment = Style.Unpinned.TextAlignment;
			string text = page.Text;
			Font font = owner.Font;
			ITabStyle style = SelectUnpinnedTabStyle(page);
			using (SolidBrush brush = new SolidBrush(style.ForeColor))
				DrawText(g, text, font, brush, r, format);
		}

		/// <summary>
		/// Draws text of the tab page.
		/// </summary>
		/// <param name="owner">The dockingtab to draw for.</param>
		/// <param name="g">Graphics context.</param>
		/// <param name="page">The page to draw text for.</param>
		/// <param name="r">Drawing rectangle.</param>
		private void DrawTabText(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r)
		{
			if (r.IsEmpty)
				return;
			StringFormat format = owner.GetStringFormat();
			// An explicitly set TabTextAlignment overrides the style alignment. Otherwise the
			// theme's tab alignment is used. This changes the format object returned by the owner.
			format.Alignment = owner.ShouldSerializeTabTextAlignment() ? owner.TabTextAlignment : Style.Tab.TextAlignment;
			string s = DockingTabRenderer.PrepareText(page.Text, format);
			// Text is rotated only for VerticalLeft, or for Auto when the tabs are aligned left.
			bool rotate = ((DockingTab.TextDirection == TabTextDirectionEnum.VerticalLeft) ||
						   ((DockingTab.TextDirection == TabTextDirectionEnum.Auto) && (DockingTab.Alignment == TabAlignment.Left)));
			ITabStyle style = SelectTabStyle(page);
			Font font = style.Font;
			GraphicsContainer cont = null;
			if (rotate)
			{
				// The rectangle is replaced by one centred on the origin because drawing now
				// happens in the rotated coordinate space.
				cont = RotateContainer(g, r);
				r = new Rectangle(-r.Width / 2, -r.Height / 2, r.Width, r.Height);
			}
			using (SolidBrush brush = new SolidBrush(GetTabForeColor(page, style)))
				DrawText(g, s, font, brush, r, format);
			if (rotate)
				g.EndContainer(cont);
		}
		private Color GetTabForeColor(C1DockingTabPage page, ITabStyle style = null)
		{
			if (style == null) style = SelectTabStyle(page);
			Color res = page.IsSelected ? page.TabForeColorSelected : page.TabForeColor;
			// A page colour equal to the page's ForeColor counts as not customized, so the themed
			// style colour is used instead.
			if (page.ForeColor == res)
				return style.ForeColor;
			return res;
		}
		private Brush GetTabBackground(C1DockingTabPage page, ITabStyle style = null)
		{
			if (style == null) style = SelectTabStyle(page);
			Color res = page.IsSelected ? page.TabBackColorSelected : page.TabBackColor;
			// As with the fore colour, a back colour equal to BackColor falls back to the themed
			// brush. Both branches return a new brush that the caller must dispose.
			if (page.BackColor == res)
				return style.GetBackgroundBrush(page.TabRect);
			return new SolidBrush(res);
		}
		internal ITabStyle SelectTabStyle(IDockingTabPage page)
		{
			// The precedence is disabled, then pressed, then selected and hot, then selected, then
			// hot, then normal.
			if (!page.Enabled)
				return Style.Tab[State.Disabled];
			if (page.PressedTab)
				return Style.Tab[State.Pressed];
			if (page.Selected && page.HotTab)
				return Style.Tab[State.SelectedHot];
			if (page.Selected) 
				return Style.Tab[State.Selected];
			if (page.HotTab)
				return Style.Tab[State.Hot];
			return Style.Tab[State.Normal];
		}



		internal ITabStyle SelectUnpinnedTabStyle(IDockingTabPage page)
		{
			if (!page.Enabled)
				return Style.Unpinned[State.Disabled];
			// Pressed is read from the control-wide ElementPressed flag, so while it is set every
			// enabled unpinned page gets the pressed style.
			if (DockingTab.ElementPressed)
				return Style.Unpinned[State.Pressed];
			if (DockingTab.HotPage == page && page.Selected)
				return Style.Unpinned[State.SelectedHot];
			if (page.Selected)
				return Style.Unpinned[State.Selected];
			if (DockingTab.HotPage == page)
				return Style.Unpinned[State.Hot];
			return Style.Unpinned[State.Normal];
		}

		internal ICaptionStyle SelectCaptionStyle(IDockingTabPage page, CaptionState state)
		{
			return Style.Caption[state];
		}

		internal IBoxStyle SelectCaptionButtonStyle(IDockingTabPage page, CaptionState state, bool hot, bool pressed)
		{
			ICaptionStyle captionStyle = Style.Caption[state];
			return SelectBoxStyle(captionStyle.Button, page.Enabled, hot, pressed);
		}


		/// <summary>
		/// RotateContainer
		/// </summary>
		/// <param name="g">Graphics context.</param>
		/// <param name="r">Drawing rectangle.</param>
		private GraphicsContainer RotateContainer(Graphics g, Rectangle r)
		{
			// This is the centre of the rectangle. The caller moves its rectangle so it is centred
			// on the new origin. For example, r = (10, 20, 40, 100) gives a centre of (30, 70),
			// and the caller then draws at (-20, -50, 40, 100).
			int x = r.X + r.Width / 2;
			int y = r.Y + r.Height / 2;
			// The container isolates the transform. Every caller must pass the result to
			// EndContainer, or the rotation stays on the Graphics for all later drawing.
			GraphicsContainer cont = g.BeginContainer();
			g.TranslateTransform(x, y);
			// A 180 degree turn around the centre draws the text upside down in the same
			// rectangle, so it occupies the same tab area.
			g.RotateTransform(180);
			return cont;
		}

		/// <summary>
		/// Helper method implemeted work-around for old OSes that do not support auto-trimming.
		/// </summary>
		/// <param name="g">Graphics context.</param>
		/// <param name="text">Text to draw.</param>
		/// <param name="font">Font to use.</param>
		/// <param name="brush">Brush to draw text by.</param>
		/// <param name="rect">Drawing rectangle.</param>
		/// <param name="format">String format to draw in.</param>
		private void DrawText(Graphics g, string text, Font font, Brush brush, Rectangle rect, StringFormat format)
		{
			// essentially the KB article 823250
			if ((format.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
			{
				// Vertical text is measured with character trimming to find how many characters
				// fit, and the cut is made by hand here. The Trimming value set here stays on the
				// passed format object after the call.
				format.Trimming = StringTrimming.Character;
				int linesFilled;
				int charsFitted;
				g.MeasureString(text, font, rect.Size, format, out charsFitted, out linesFilled);
				string ellipsis = '\u2026'.ToString();
				// With 20 characters of text and 10 fitting, the first 9 characters plus the
				// ellipsis are drawn, which is 10 characters in all. With 3 or fewer fitting, the
				// text is left whole and GDI+ applies its own character trimming.
				if (charsFitted < text.Length && charsFitted > 3)
				{
					text = text.Substring(0, charsFitted - 1) + ellipsis;
					// Trimming is switched off so GDI+ does not trim the already shortened string
					// a second time.
					format.Trimming = StringTrimming.None;
				}
			}
			g.DrawString(text, font, brush, rect, format);

		}


	}

}
