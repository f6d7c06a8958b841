/*
 * Computes and adjusts the geometry of the tab strip. It works out each page's image, text and
 * close-box rectangles, shifts tabs for alignment, shrinks them to fit or stretches them to fill a
 * row, and places the close, list and scroll-arrow buttons. The methods share control-level fields
 * such as _pages, _tabsArea, _scrollW, _vert and _locked, and they change each page's TabRect in
 * place, so later steps read rectangles that earlier ones wrote; for example, FitButtons calls
 * CalcPageRects after resizing each tab. It also tracks the mouse over tabs and buttons, swaps tab
 * rows, detects floating or docked parents, and copies settings into a new C1DockingTab hosted on
 * a TabDummyForm.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;
using System.ComponentModel;
using C1.Win.Command.Docking.Serialization;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Docking.Layout;
using C1.Win.Command.Docking.Theming;
using C1.Win.Command.Docking.Win32;
using C1.Win.Command.Docking.State;
using C1.Win.Command.Localization;
using System.Security;
using C1.Win.Command.Docking.Event;
using System.Linq;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a tab control that provides overlaying pages accessible via tabs.
	/// </summary>
	public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, IDockingTab, ITabScrollButtons, IFontOwner, C1.Win.Themes.Shared.IC1ThemeControl, C1.Win.Themes.Shared.IC1ThemeControlEx
	{
		#region Private/internal methods
		#region tab rectangles calculation
		// Calculates image and text rects of the the specified tab page's area
		private void CalcPageRects(C1DockingTabPage page)
		{
			// Setup both image and text rects to be empty.
			page.ImgRect = Rectangle.Empty;
			page.TxtRect = Rectangle.Empty;

			// If tab rectangle is empty then there is no need to calculate anything.
			if (page.TabRect.IsEmpty)
				return;

			// Prepare our local variables.
			Rectangle tr = page.TabRect;
			// The renderer's margin for the current tab height; its X and Y parts are trimmed from
			// the two ends of the tab's long side when the control is locked.
			Point tabmargin = Renderer.GetTabMargin(_tabHeight);
			// A locked control takes its orientation from _vert, an unlocked one from _dockVert,
			// so both kinds of tab share the layout code below.
			bool vert = (_locked && _vert) || (!_locked && _dockVert);

			// Shrink the tab rect by the amount of the undraw tab margin.
			if (_locked)
			{
				// Left alignment starts the trim with margin Y and Right with margin X, so the two
				// sides mirror each other; the length always loses X+Y. Example: height 100,
				// margins (6,2), Left: Y grows by 2 and Height becomes 92.
				if (_alignment == TabAlignment.Left)
				{
					tr.Y += tabmargin.Y;
					tr.Height -= tabmargin.X + tabmargin.Y;
				}
				else if (_alignment == TabAlignment.Right)
				{
					tr.Y += tabmargin.X;
					tr.Height -= tabmargin.X + tabmargin.Y;
				}
				else
				{
					tr.X += tabmargin.X;
					tr.Width -= tabmargin.X + tabmargin.Y;
				}
			}

			// Check whether text is vertically oriented.
			bool isvert = (vert) ? (_textDirection != TabTextDirectionEnum.Horizontal) : ((_textDirection == TabTextDirectionEnum.VerticalLeft) || (_textDirection == TabTextDirectionEnum.VerticalRight));
			// In a vertical strip, any text direction other than Horizontal counts as vertical
			// text; in a horizontal strip, only VerticalLeft and VerticalRight do.
			if (isvert)
			{
				// Shrink the tab rect by the amount of the Y padding to get the tab content rect.
				// In vertical orientation, padding is swapped, so we need to shrink using padding.X instead of padding.Y.
				tr.Inflate((-_padding.Y), (-_padding.X));
			}
			else
			{
				// Shrink the tab rect by the amount of the padding to get the tab content rect.
				tr.Inflate((-_padding.X), (-_padding.Y));
			}

			// Check that tab content rect is not negative.
			if (tr.Width < 0)
				tr.Width = 0;
			// Large padding can drive the content rect negative; it is clamped to zero so the size
			// arithmetic below starts from a valid rect.
			if (tr.Height < 0)
				tr.Height = 0;

			// Setup important local variables to hold image size, image margin (relative to text), and whether text should be shown or not.
			int imgRectStandardMargin = (((object)page.Image != null) ? _maxImage + _padding.X : 0);
			// The image is capped by the smaller content dimension so it never overflows the
			// content rect, and it can become 0 on a collapsed tab.
			int imgSize = Math.Min(_maxImage, Math.Min(tr.Width, tr.Height));
			bool showText = true;
			// The threshold for hiding text is stricter for TextOnLeft and Auto, which reserve the
			// full image margin; other layouts only reserve _padding.X.
			int imgRectMargin = ((TabLayoutInternal == ButtonLayoutEnum.TextOnLeft) || (TabLayoutInternal == ButtonLayoutEnum.Auto))
				? imgRectStandardMargin
				: _padding.X;
			// Text is dropped when the content length is below margin+10 (vertical) or margin+4
			// (horizontal). Example: horizontal, margin 20, width 23 < 24, so only the image is
			// laid out.
			if (isvert && (tr.Height < (imgRectMargin + 10)))
				showText = false;
			else if (!isvert && (tr.Width < (imgRectMargin + 4)))
				showText = false;

			// If "close box" is included, calculate its rectangle and shrink the tab content rect to take it in account.
			if (page.HasCloseBox && _locked)
			{
				// The close box gets _scrollW pixels. On vertical tabs it is a square at the top
				// for Left alignment and at the bottom otherwise; on horizontal tabs it is a
				// full-height strip at the right. The content rect then loses that space.
				if (vert)
				{
					if (Alignment == TabAlignment.Left)
					{
						page.CloseRectTab = new Rectangle(tr.Left, tr.Top, _scrollW, _scrollW);
						tr = new Rectangle(tr.Left, tr.Top + _scrollW, tr.Width, tr.Height - _scrollW);
					}
					else
					{
						page.CloseRectTab = new Rectangle(tr.Left, tr.Bottom - _scrollW, _scrollW, _scrollW);
						tr = new Rectangle(tr.Left, tr.Top, tr.Width, tr.Height - _scrollW);
					}
				}
				else
				{
					page.CloseRectTab = new Rectangle(tr.Right - _scrollW, tr.Top, _scrollW, tr.Height);
					tr = new Rectangle(tr.Left, tr.Top, tr.Width - page.CloseRectTab.Width, tr.Height);
				}
			}

			// Calculate image rect and text rect depending on tab look and the layout of image relative to text.
			switch (_tabLook)
			{
				// Text-only and image-only looks give the whole content rect to one part; the
				// other part keeps the empty rect set at the start.
				case ButtonLookFlags.Text:
					page.TxtRect = tr;
					break;
				case ButtonLookFlags.Image:
					page.ImgRect = tr;
					break;
				case ButtonLookFlags.Default:
				case ButtonLookFlags.TextAndImage:
					// Default and TextAndImage looks split the content rect by layout. An image
					// rect is set only when there is an image and imgSize > 0, and a text rect
					// only when showText is true.
					switch (TabLayoutInternal)
					{
						// TextOnLeft puts the image in the reserved margin at the far end and
						// gives the rest to the text.
						case ButtonLayoutEnum.TextOnLeft:
							if (isvert)
							{
								// With Left alignment and horizontal text, or with VerticalLeft
								// text, the image takes the top of the tab and the text sits below
								// it; otherwise the image sits at the bottom.
								if ((Alignment == TabAlignment.Left && _textDirection == TabTextDirectionEnum.Horizontal) || _textDirection == TabTextDirectionEnum.VerticalLeft)
								{
									if (((object)page.Image != null) && (imgSize > 0))
										page.ImgRect = new Rectangle(tr.Left, tr.Top, tr.Width, imgSize);
									if (showText)
										page.TxtRect = new Rectangle(tr.Left, tr.Top + imgRectStandardMargin, tr.Width, tr.Height - imgRectStandardMargin);
								}
								else
								{
									if (((object)page.Image != null) && (imgSize > 0))
										page.ImgRect = new Rectangle(tr.Left, tr.Bottom - imgRectStandardMargin, tr.Width, imgSize);
									if (showText)
										page.TxtRect = new Rectangle(tr.Left, tr.Top, tr.Width, tr.Height - imgRectStandardMargin);
								}
							}
							else
							{
								// Horizontal case: the image starts imgRectStandardMargin from the
								// right edge, and the text width loses that margin.
								if (((object)page.Image != null) && (imgSize > 0))
									page.ImgRect = new Rectangle(tr.Right - imgRectStandardMargin, tr.Top, imgSize, tr.Height);
								if (showText)
									page.TxtRect = new Rectangle(tr.Left, tr.Top, tr.Width - imgRectStandardMargin, tr.Height);
							}
							break;
						// TextOnRight mirrors TextOnLeft: each vertical branch swaps which end the
						// image takes, and horizontally the image sits at the left.
						case ButtonLayoutEnum.TextOnRight:
							if (isvert)
							{
								if ((Alignment == TabAlignment.Left && _textDirection == TabTextDirectionEnum.Horizontal) || _textDirection == TabTextDirectionEnum.VerticalLeft)
								{
									if (((object)page.Image != null) && (imgSize > 0))
										page.ImgRect = new Rectangle(tr.Left, tr.Bottom - imgRectStandardMargin, tr.Width, imgSize);
									if (showText)
										page.TxtRect = new Rectangle(tr.Left, tr.Top, tr.Width, tr.Height - imgRectStandardMargin);
								}
								else
								{
									if (((object)page.Image != null) && (imgSize > 0))
										page.ImgRect = new Rectangle(tr.Left, tr.Top, tr.Width, imgSize);
									if (showText)
										page.TxtRect = new Rectangle(tr.Left, tr.Top + imgRectStandardMargin, tr.Width, tr.Height - imgRectStandardMargin);
								}
							}
							else
							{
								// Horizontal case: the image starts at the left edge, and the text
								// is shifted right by the full reserved margin.
								if (((object)page.Image != null) && (imgSize > 0))
									page.ImgRect = new Rectangle(tr.Left, tr.Top, imgSize, tr.Height);
								if (showText)
									page.TxtRect = new Rectangle(tr.Left + imgRectStandardMargin, tr.Top, tr.Width - imgRectStandardMargin, tr.Height);
							}
							break;
						// TextAbove centres a square image on the cross axis. Horizontally the
						// image sits at the bottom; example: width 50, imgSize 16 puts it at
						// left+17. Vertically it sits at the right edge.
						case ButtonLayoutEnum.TextAbove:
							if (isvert)
							{
								if (((object)page.Image != null) && (imgSize > 0))
									page.ImgRect = new Rectangle(tr.Right - imgSize, tr.Top + (tr.Height - imgSize) / 2, imgSize, imgSize);
								if (showText)
									page.TxtRect = new Rectangle(tr.Left, tr.Top, tr.Width - imgRectStandardMargin, tr.Height);
							}
							else
							{
								if (((object)page.Image != null) && (imgSize > 0))
									page.ImgRect = new Rectangle(tr.Left + (tr.Width - imgSize) / 2, tr.Bottom - imgSize, imgSize, imgSize);
								if (showText)
									page.TxtRect = new Rectangle(tr.Left, tr.Top, tr.Width, tr.Height - imgRectStandardMargin);
							}
							break;
						// TextBelow is the mirror: the image is at the top when horizontal and at
						// the left when vertical, and the text takes the rest.
						case ButtonLayoutEnum.TextBelow:
							if (isvert)
							{
								if (((object)page.Image != null) && (imgSize > 0))
									page.ImgRect = new Rectangle(tr.Left, tr.Top + (tr.Height - imgSize) / 2, imgSize, imgSize);
								if (showText)
									page.TxtRect = new Rectangle(tr.Left + imgRectStandardMargin, tr.Top, tr.Width - imgRectStandardMargin, tr.Height);
							}
							else
							{
								if (((object)page.Image != null) && (imgSize > 0))
									page.ImgRect = new Rectangle(tr.Left + (tr.Width - imgSize) / 2, tr.Top, imgSize, imgSize);
								if (showText)
									page.TxtRect = new Rectangle(tr.Left, tr.Top + imgRectStandardMargin, tr.Width, tr.Height - imgRectStandardMargin);
							}
							break;
					}
					break;
			}
		}
		#endregion

		/// <summary>
		/// Scans from the end and returns the last page with TabVisible set, or null when no tab is
		/// visible.
		/// </summary>
		private C1DockingTabPage GetLastVisibleTab()
		{
			for (int i = _pages.Count - 1; i >= 0; i--)
				if (_pages[i].TabVisible) return _pages[i];
			return null;
		}

		/// <summary>
		/// Shifts every laid-out tab by the free space after the last visible tab. Near alignment
		/// leaves tabs where they are, and so does an empty or fully hidden page list.
		/// </summary>
		private void ApplyTabsAlign()
		{
			if (AlignTabs == StringAlignment.Near || _pages.Count == 0)
				return;

			int space;
			C1DockingTabPage page = GetLastVisibleTab();

            if (page == null)
                return;

			// The free space is measured from the last tab to the end of the tabs area; under
			// right-to-left it is measured back to the start, since tabs run the other way.
			if (_vert)
				space = UseRightToLeft ? page.TabRect.Top - _tabsArea.Top : (_tabsArea.Bottom - page.TabRect.Bottom);
			else
				space = UseRightToLeft ? page.TabRect.Left - _tabsArea.Left : (_tabsArea.Right - page.TabRect.Right);

			int startindent = Renderer.GetStartIndent(this) + ((_tabAreaBorder) ? 2 : 0);
			int endindent = Renderer.GetEndIndent(this) + ((_tabAreaBorder) ? 2 : 0);

			// Room for the close and list buttons counts as used space, so aligned tabs do not
			// slide under those buttons.
			if (_canCloseTabs && !_showCaption)
				endindent += _scrollW;
			if (_showTabList && !_showCaption && !_multiline)
				endindent += _scrollW;
			// Far alignment uses all free space less the end indent; centre alignment uses half of
			// what is left after both indents. Example: space 100, start 4, end 6 gives Far 94 and
			// centre 45.
			if (AlignTabs == StringAlignment.Far)
				space -= endindent;
			else
				space = (space - startindent - endindent) / 2;

			for (int i = _pages.Count - 1; i >= 0; i--)
			{
				Rectangle tr = _pages[i].TabRect;
				if (tr.IsEmpty) continue;
				// Tabs with an empty rect are skipped. Under right-to-left the shift is subtracted
				// so tabs move toward the start of the strip.
				if (_vert)
					tr.Y = UseRightToLeft ? tr.Y - space : tr.Y + space;
				else
					tr.X = UseRightToLeft ? tr.X - space : tr.X + space;
				_pages[i].TabRect = tr;
			}
		}

		/// <summary>
		/// Shrinks tabs so they fit the strip when the end point p of the laid-out tabs runs past
		/// the usable length. Tabs that are already narrow keep their size, and the rest share what
		/// remains equally.
		/// </summary>
		private void FitTabs(Point p)
		{
			bool rtl = UseRightToLeft;

			int startindent = Renderer.GetStartIndent(this) + ((_tabAreaBorder) ? 2 : 0);
			int endindent = Renderer.GetEndIndent(this) + ((_tabAreaBorder) ? 2 : 0);

			if (_canCloseTabs && !_showCaption && !_multiline)
				endindent += _scrollW;
			if (_showTabList && !_showCaption && !_multiline)
				endindent += _scrollW;

			// Usable length of the strip after the renderer indents and any close/list button
			// space.
			int tlen = (_vert) ?
				_tabsArea.Height - startindent - endindent :
				_tabsArea.Width - startindent - endindent;
			int tabsize = 0;

			// tabsize stays 0, which means no overflow, unless p passes the end indent or, under
			// right-to-left, goes below zero.
			if (_vert && p.Y > _tabsArea.Height - endindent)
				tabsize = (_tabsArea.Height - startindent - endindent) / _visiblePageCount;
			else if (!_vert && ((p.X > _tabsArea.Width - endindent) || (rtl && p.X < 0)))
				tabsize = (_tabsArea.Width - startindent - endindent) / _visiblePageCount;

			// Correct size of the tab
			int visibleCount = _visiblePageCount;
			// restart optimize cycle after any changes - as first tab widths may influence free space
			bool repeat = true;
			// Each tab no longer than the share is marked MissIt, its length leaves the budget,
			// and the share is recomputed. The scan then restarts because a larger share may let
			// earlier tabs fit. Example: 300 for 3 tabs gives 100; a 60 tab leaves 240 for 2, so
			// the share is 120.
			while (repeat)
			{
				repeat = false;
				for (int i = 0; i < _pages.Count; i++)
				{
					Rectangle tr = _pages[i].TabRect;
					if (tr.IsEmpty || tr.Height <= 0 || tr.Width <= 0) continue;
					int s = (_vert) ? tr.Height : tr.Width;
					// Requiring visibleCount > 1 keeps at least one tab in the pool, so the
					// recomputed share never divides by zero.
					if ((s <= tabsize) && (visibleCount > 1) && !_pages[i].MissIt)
					{
						tlen -= s;
						visibleCount--;
						_pages[i].MissIt = true;
						tabsize = tlen / visibleCount;
						if (i < _pages.Count - 1)
						{
							repeat = true;
							break;
						}
					}
				}
			}

			// No overflow was found, so the tab rects stay unchanged.
			if (tabsize == 0)
				return;

			// Clamps each tab to the share and chains it after the previous one. Under
			// right-to-left the first tab is placed at the end of the area and the rest run
			// leftward. MissIt is cleared for the next call.
			for (int i = 0; i < _pages.Count; i++)
			{
				Rectangle tr = _pages[i].TabRect;
				if (tr.IsEmpty) continue;
				if (_vert)
				{
					if (tr.Height > tabsize)
						tr.Height = tabsize;
					if (i > 0)
						tr.Y = _pages[i - 1].TabRect.Bottom;
				}
				else
				{
					if (tr.Width > tabsize)
						tr.Width = tabsize;
					if (i > 0)
						tr.X = rtl ? _pages[i - 1].TabRect.Left - tr.Width : _pages[i - 1].TabRect.Right;
					else if (rtl)
						tr.X = _tabsArea.Width - startindent - tr.Width;
				}
				_pages[i].TabRect = tr;
				_pages[i].MissIt = false;
			}
		}

		/// <summary>
		/// Splits newsize evenly among visible pages, placing each tab right after the one before.
		/// Hidden or empty tabs get Rectangle.Empty so they cannot be hit.
		/// </summary>
		private void FitButtons(Size newsize)
		{
			int sz;
			if (_dockVert)
				sz = newsize.Height / _pages.VisibleCount;
			else sz = newsize.Width / _pages.VisibleCount;
			// A size too small for the count gives 0 per tab, and the existing rects are kept.
			if (sz == 0)
				return;

			int po = 0;
			for (int i = 0; i < TabCount; i++)
			{
				C1DockingTabPage tp = _pages[i];
				Rectangle tr = tp.TabRect;
				if (tr.IsEmpty || !tp.TabVisible)
				{
					tp.TabRect = Rectangle.Empty;
					continue;
				}
				if (_dockVert)
				{
					tr.Height = sz;
					// po stays 0 until the first tab is placed, so the first tab keeps its own
					// start position.
					if (po > 0)
						tr.Y = po;
				}
				else
				{
					tr.Width = sz;
					if (po > 0)
						tr.X = po;
				}
				tp.TabRect = tr;
				// The image and text rects depend on TabRect, so they are recomputed right after
				// each resize.
				CalcPageRects(tp);

				if (_dockVert)
					po = tp.TabRect.Bottom;
				else
					po = tp.TabRect.Right;
			}
		}

		/// <summary>
		/// Stretches tabs starti..endi by one common factor so the row fills the strip, then
		/// repositions them one after another with TabsSpacing gaps.
		/// </summary>
		private void FillTabsToEnd(int starti, int endi, Point startp, Point p)
		{
			if (_pages.Count == 0 || starti > endi) return;

			int startindent = Renderer.GetStartIndent(this) + ((_tabAreaBorder) ? 2 : 0);
			int endindent = Renderer.GetEndIndent(this) + ((_tabAreaBorder) ? 2 : 0);
			int tspace = this.TabsSpacing;

			// The end reserve is the renderer indent when the row ends at the last page with
			// nothing scrolled off, or when multiline; otherwise two scroll widths are kept for
			// the arrows.
			int eend = (endi == _pages.Count - 1 && _firstVisible == 0 || _multiline) ? endindent : _scrollW * 2;
			if (_canCloseTabs && !_showCaption && !_multiline)
				eend += _scrollW;
			if (_showTabList && !_showCaption && !_multiline)
				eend += _scrollW;
			int visiblecount = 0;
			foreach (object obj in _pages)
				if (((C1DockingTabPage)obj).TabVisible) visiblecount++;
			// Total gap length between visible tabs, taken out of both the occupied and the
			// available length.
			int spaceCount = tspace * (visiblecount - 1);
			// Sets the height/width of the control to be drawn according to orientation
			int orientation = (_vert) ? (p.Y - tspace - startp.Y - spaceCount) : (p.X - tspace - startp.X - spaceCount);
			// With a zero occupied length or a single tab, the tab's own length is used as the
			// divisor, which avoids dividing by zero and lets one tab fill the row.
			if (orientation == 0 || starti == endi)
				orientation = (_vert) ? _pages[starti].TabRect.Height : _pages[starti].TabRect.Width;

			// The factor is available length over occupied length. Example: 400 available and 320
			// occupied gives 1.25, so an 80-pixel tab becomes 100. Truncating to int can leave a
			// few pixels unfilled.
			double fillKoeff = ((_tabsArea.Width - startindent - eend - spaceCount) * 1.0) / orientation;
			if (_vert)
				fillKoeff = ((_tabsArea.Height - startindent - eend - spaceCount) * 1.0) / orientation;

			int now = (_vert) ? _pages[starti].TabRect.Location.Y : _pages[starti].TabRect.Location.X;
			for (int i = starti; i <= endi; i++)
			{
				Rectangle tr = _pages[i].TabRect;
				if (_vert)
				{
					tr.Y = now;
					tr.Height = (int)(tr.Height * fillKoeff);
					now += tr.Height + tspace;
				}
				else
				{
					tr.X = now;
					tr.Width = (int)(tr.Width * fillKoeff);
					now += tr.Width + tspace;
				}
				_pages[i].TabRect = tr;
			}
		}
		#endregion	

		/// <summary>
		/// Calculates close & scroll rect & left & right arrow rects.
		/// </summary>
		private void CalcScrollRects()
		{
			// Buttons are stacked from the end of the tabs area inward: close first, then the tab
			// list, then the two arrows. offset accumulates the space already taken.
			int offset = 0;
			// The strip-level close button is placed only when CloseBox converts to 0 and no
			// caption is shown.
			if (_canCloseTabs && !_showCaption && (int)CloseBox == 0)
			{
				if (_vert)
					_closeRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW, _tabsArea.Width, _scrollW);
				else if (UseRightToLeft)
					_closeRect = new Rectangle(_tabsArea.Left, _tabsArea.Top, _scrollW, _tabsArea.Height);
				else
					_closeRect = new Rectangle(_tabsArea.Right - _scrollW, _tabsArea.Top, _scrollW, _tabsArea.Height);

				// Each button rect is inset by one pixel on every side after placement; offset
				// still advances by the full _scrollW.
				_closeRect.Inflate(-1, -1);
				offset += _scrollW;
			}
			else
			{
				_closeRect = Rectangle.Empty;
			}

			if (_showTabList && !_showCaption && !_multiline)
			{
				if (_vert)
					_listRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW - offset, _tabsArea.Width, _scrollW);
				else if (UseRightToLeft)
					_listRect = new Rectangle(_tabsArea.Left + offset, _tabsArea.Top, _scrollW, _tabsArea.Height);
				else
					_listRect = new Rectangle(_tabsArea.Right - _scrollW - offset, _tabsArea.Top, _scrollW, _tabsArea.Height);

				_listRect.Inflate(-1, -1);
				offset += _scrollW;
			}
			else
			{
				_listRect = Rectangle.Empty;
			}


			// Without scrolling the arrow rects are cleared, so hit tests and repaints treat them
			// as absent.
			if (!_scrollActive)
			{
				_leftArrowRect = Rectangle.Empty;
				_rightArrowRect = Rectangle.Empty;
				return;
			}

			if (!UseRightToLeft)
			{
				if (_vert)
				{
					_leftArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW * 2 - offset, _tabsArea.Width, _scrollW);
					_rightArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW - offset, _tabsArea.Width, _scrollW);
				}
				else
				{
					_leftArrowRect = new Rectangle(_tabsArea.Right - _scrollW * 2 - offset, _tabsArea.Top, _scrollW, _tabsArea.Height);
					_rightArrowRect = new Rectangle(_tabsArea.Right - _scrollW - offset, _tabsArea.Top, _scrollW, _tabsArea.Height);
				}
			}
			else
			{
				// Under right-to-left the arrows go at the start of the area, after the close and
				// list buttons, with the left arrow first.
				if (_vert)
				{
					_leftArrowRect= new Rectangle(_tabsArea.Left,  _tabsArea.Top + offset,  _tabsArea.Width, _scrollW);
					_rightArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Top + offset + _scrollW, _tabsArea.Width, _scrollW);
				}
				else
				{
					_leftArrowRect= new Rectangle(_tabsArea.Left + offset, _tabsArea.Top, _scrollW, _tabsArea.Height);
					_rightArrowRect = new Rectangle(_tabsArea.Left + offset + _scrollW, _tabsArea.Top, _scrollW, _tabsArea.Height);
				}
			}
			_leftArrowRect.Inflate(-1, -1);
			_rightArrowRect.Inflate(-1, -1);
		}

		/// <summary>
		/// Gives every page the same DisplayRectangle as bounds. _updatingLayout is raised around
		/// the loop and restored after it.
		/// </summary>
		private void SetPageSize()
		{
			_updatingLayout++;
			Rectangle cr = DisplayRectangle;
			for (int i = 0; i < _pages.Count; i++)
			{
				_pages[i].Bounds = cr;
			}
			_updatingLayout--;
		}

		/// <summary>
		/// Stores in _deadSpace the gap between two non-overlapping rects along the strip's axis,
		/// ordered by which rect comes first. Overlapping rects leave it empty.
		/// </summary>
		private void CalcSpaceBetweenRects(Rectangle r1, Rectangle r2)
		{
			if (r1.IntersectsWith(r2) == false) // no intersections between 
			{
				if (_vert)
				{
					if (r1.Bottom < r2.Top)
						_deadSpace = Rectangle.FromLTRB(r1.Left, r1.Bottom, r2.Right, r2.Top);
					else
						_deadSpace = Rectangle.FromLTRB(r2.Left, r2.Bottom, r1.Right, r1.Top);
				}
				else
				{
					if (r1.Right < r2.Left)
						_deadSpace = Rectangle.FromLTRB(r1.Right, r1.Top, r2.Left, r2.Bottom);
					else
						_deadSpace = Rectangle.FromLTRB(r2.Right, r2.Top, r1.Left, r1.Bottom);
				}
			}
			else
			{
				_deadSpace = Rectangle.Empty;
			}
		}

		/// <summary>
		/// Swaps the selected tab's row with the target row by exchanging their cross-axis
		/// coordinate and their Row numbers. The target is _rowCount for Top/Left alignment and row
		/// 1 for Right/Bottom.
		/// </summary>
		private void MoveSelectedTabToLastRow(int selectedrow)
		{
			if (_pages.Count == 0)
				return;

			// selectedrow - row where selected tab is located in (rows numbered from 1)
			int maxrow = _rowCount;
			if (_alignment == TabAlignment.Right || _alignment == TabAlignment.Bottom)
				maxrow = 1;

			if (selectedrow == maxrow)
				return;

			// from row
			TabRow loc_from_row = _rows[selectedrow - 1];
			if (loc_from_row == null)
			{
				throw new System.InvalidOperationException();
			}

			int loc_ifrom = loc_from_row.Start;
			int loc_ito = loc_from_row.End;
			int loc_selRow_pos; //X coordinate of selected row
			// The cross-axis position is taken from each row's first tab: X for a vertical strip,
			// Y for a horizontal one.
			loc_selRow_pos = (_vert) ? _pages[loc_ifrom].TabRect.X : _pages[loc_ifrom].TabRect.Y;

			// to row
			TabRow loc_to_row = _rows[maxrow - 1];
			if (loc_to_row == null)
			{
				throw new System.InvalidOperationException();
			}

			int loc_jfrom = loc_to_row.Start;
			int loc_jto = loc_to_row.End; ;
			int loc_lastRow_pos; //X coordinate of last row
			loc_lastRow_pos = (_vert) ? _pages[loc_jfrom].TabRect.X : _pages[loc_jfrom].TabRect.Y;

			for (int i = loc_ifrom; i <= loc_ito; i++)
			{
				Rectangle tr = _pages[i].TabRect;
				if (_vert)
					tr.X = loc_lastRow_pos;
				else
					tr.Y = loc_lastRow_pos;
				_pages[i].TabRect = tr;
				_pages[i].Row = maxrow;
			}
			for (int i = loc_jfrom; i <= loc_jto; i++)
			{
				Rectangle tr = _pages[i].TabRect;
				if (_vert)
					tr.X = loc_selRow_pos;
				else
					tr.Y = loc_selRow_pos;
				_pages[i].TabRect = tr;
				_pages[i].Row = selectedrow;
			}
		}

		/// <summary>
		/// Clears hot tracking and repaints the formerly hot tab and the selected tab. _hotPageIdx
		/// is reset before repainting so the tab no longer draws as hot.
		/// </summary>
		private void ClearMouseOverTab()
		{
			_deadSpace = Rectangle.Empty;

			if (_hotPageIdx >= 0 && _hotPageIdx < _pages.Count)
			{
				int hp = _hotPageIdx;
				_hotPageIdx = -1;
				C1DockingTabPage page = _pages[hp];
				if (page != null && _hotTrack)
				{
					if (!page.TabRect.IsEmpty)
					{
						// The Sloping style repaints the whole tab strip rather than only the
						// single tab rect.
						if (TabStyle == TabStyleEnum.Sloping)
							InvalidateTabs();
						else
							base.Invalidate(page.TabRect);
					}
				}
			}
			if (_selectedIndex >= 0 && _selectedIndex < _pages.Count)
				if (TabStyle == TabStyleEnum.Sloping)
					InvalidateTabs();
				else
					base.Invalidate(_pages[_selectedIndex].TabRect);
		}

		/// <summary>
		/// Updates the hot state of each strip button from the mouse position. It repaints and
		/// shows a tooltip only when a button's state changes, and hides the tooltip when no button
		/// is hot.
		/// </summary>
		private void CheckMouseOverScroll(int x, int y)
		{
			if (!_closeRect.IsEmpty)
			{
				bool newhot = _closeRect.Contains(x, y);
				if (newhot != _hotClose)
				{
					_hotClose = newhot;
					Invalidate(_closeRect);

					if (_hotClose)
					{
						string s = GetUIString(UIStringsEnum.DockingTabCloseTooltip);
						CommandToolTip.ShowTooltipWindow(_closeRect, s);
					}
				}
			}

			if (!_listRect.IsEmpty)
			{
				bool newhot = _listRect.Contains(x, y);
				if (newhot != _hotList)
				{
					_hotList = newhot;
					Invalidate(_listRect);

					if (_hotList)
					{
						string s = GetUIString(UIStringsEnum.DockingTabListTooltip);
						CommandToolTip.ShowTooltipWindow(_listRect, s);
					}
				}
			}

			if (_scrollActive)
			{
				// An arrow counts as hot only when scrolling that way is possible. Left maps to
				// previous and right to next, and the two swap under right-to-left.
				bool newhot = _leftArrowRect.Contains(x, y);
				if (newhot)
					newhot = (UseRightToLeft) ? NextActive() : PrevActive();
				if (newhot != _hotLeftArrow)
				{
					_hotLeftArrow = newhot;
					Invalidate(_leftArrowRect);

					if (_hotLeftArrow)
					{
						string s = GetUIString(UIStringsEnum.DockingTabScrollPrevTooltip);
						CommandToolTip.ShowTooltipWindow(_leftArrowRect, s);
					}
				}

				newhot = _rightArrowRect.Contains(x, y);
				if (newhot)
					newhot = (UseRightToLeft) ? PrevActive() : NextActive();
				if (newhot != _hotRightArrow)
				{
					_hotRightArrow = newhot;
					Invalidate(_rightArrowRect);

					if (_hotRightArrow)
					{
						string s = GetUIString(UIStringsEnum.DockingTabScrollNextTooltip);
						CommandToolTip.ShowTooltipWindow(_rightArrowRect, s);
					}
				}
			}

			if (!_hotClose && !_hotRightArrow && !_hotLeftArrow && !_hotList)
			{
				CommandToolTip.HideTooltipWindow();
			}
		}

		/// <summary>
		/// Drops every button hot flag, repaints the buttons that exist, and hides the tooltip.
		/// </summary>
		private void ClearMouseOverScroll()
		{
			_hotLeftArrow = false;
			_hotRightArrow = false;
			_hotClose = false;
			_hotList = false;
			if (!_closeRect.IsEmpty)
				Invalidate(_closeRect);
			if (!_listRect.IsEmpty)
				Invalidate(_listRect);
			if (_scrollActive)
			{
				Invalidate(_leftArrowRect);
				Invalidate(_rightArrowRect);
			}

			CommandToolTip.HideTooltipWindow();
		}

		/// <summary>
		/// Returns the index of the first visible tab whose rect contains the point, or -1 when
		/// tabs are hidden or nothing matches.
		/// </summary>
		internal int PageIndexAtPoint(int x, int y)
		{
			if (!ShowTabs)
				return -1;
			for (int i = 0; i < _pages.Count; i++)
			{
				C1DockingTabPage tp = _pages[i];
				if (!tp.TabVisible) continue;
				if (tp.TabRect.Contains(x, y))
					return i;
			}
			return -1;
		}

		private void CheckMasterDock()
		{
			// Show the C1DockingTab in the right place when it is docked.
			if (Parent == null)
				return;
			// Floating means the parent is a DockingTabDragger or TabDummyForm. Only a change of
			// this state refreshes the page close buttons and raises FloatingChanged.
			bool vo = _floating;
			_floating =
				(Parent is DockingTabDragger) ||
				((Parent is TabDummyForm) ||
				(Parent == null));
			if (_floating != vo)
			{
				_pages.CloseButton(!Floating && _canCloseTabs && ((int)CloseBox == 0 || !_locked));
				OnFloatingChanged(EventArgs.Empty);
			}

			// When docked in a CalviNixDock, the dock side decides _dockVert: Left or Right
			// docking gives vertical tabs.
			_docking = (Parent is CalviNixDock);
			if (_docking)
			{
				_masterDock = Parent as CalviNixDock;
				_dockVert = ((_masterDock != null) && ((_masterDock.Dock == DockStyle.Left) || (_masterDock.Dock == DockStyle.Right)));
			}
			// Pin buttons appear only when auto-hide is allowed and the control is docked, with
			// value 0 when locked and 1 otherwise; every other case hides them.
			if (_canAutoHide && _docking)
			{
				_pages.Pin((C1DockingTabPage.PinEnum)((_locked) ? 0 : 1));
			}
			else
			{
				_pages.Pin(C1DockingTabPage.PinEnum.Hide);
			}
		}

		/// <summary>
		/// Prepares newtab to host page p inside form f. It copies this control's size and
		/// appearance, marks it as a locked dummy sharing the same master dock, then adds the page
		/// and docks the tab to fill the form.
		/// </summary>
		internal void SetupDummyTab(C1DockingTab newtab, C1DockingTabPage p, Form f)
		{
			Random r = new Random();
			// The name gets a random suffix below 10000.
			newtab.Name = "Dummy_" + (r.Next(10000)).ToString();
			newtab.SetCreator(this);
			newtab.Size = Size;
			f.Size = Size;
			// An unlocked control sizes the new tab and form from _oldBounds when available,
			// instead of its current size.
			if (!_locked && !_oldBounds.IsEmpty)
			{
				newtab.Size = _oldBounds.Size;
				f.Size = _oldBounds.Size;
			}
			newtab._dummy = true;
			newtab._masterDock = _masterDock;

			newtab._locked = true;
			newtab.Alignment = Alignment;
			newtab.AlignTabs = AlignTabs;
			newtab.Animate = Animate;
			newtab.BackColor = BackColor;
			newtab.ForeColor = ForeColor;
			newtab.Font = Font;

			newtab.TabAreaBackColor = TabAreaBackColor;
			newtab.BackgroundImage = BackgroundImage;

			newtab.BorderStyle = BorderStyle;
			newtab.ShowCaption = ShowCaption;
			newtab.ContextMenuStrip = ContextMenuStrip;
			newtab.CanMoveTabs = CanMoveTabs;
			newtab.CanCloseTabs = CanCloseTabs;
			newtab.CloseBox = CloseBox;
			newtab.ShowTabList = ShowTabList;
			newtab.CanAutoHide = CanAutoHide;
			newtab.HotTrack = HotTrack;
			newtab.ImageList = ImageList;
			newtab.ItemSize = ItemSize;
			newtab.Indent = Indent;
			newtab.MultiLine = MultiLine;
			newtab.Padding = Padding;
			newtab.RightToLeft = RightToLeft;
			newtab.RightToLeftLayout = RightToLeftLayout;
			newtab.TabSizeMode = TabSizeMode;
			newtab.SplitterWidth = SplitterWidth;
			newtab.ShowSingleTab = ShowSingleTab;
			newtab.ShowToolTips = ShowToolTips;
			newtab.TabLook = TabLook;
			newtab.TabLayout = TabLayout;
			newtab.TabStyle = TabStyle;
			// A custom base style is copied before VisualStyle is assigned, so the base is in
			// place when the style changes.
			if (VisualStyle == VisualStyle.Custom)
				newtab.VisualStyleBase = VisualStyleBase;
			newtab.VisualStyle = VisualStyle;
			newtab.TabsCanFocus = TabsCanFocus;
			newtab.SelectedTabBold = SelectedTabBold;
			newtab.TabAreaBorder = TabAreaBorder;
			newtab.TabAreaSpacing = TabAreaSpacing;
			newtab.TabsSpacing = TabsSpacing;
			newtab.TextDirection = TextDirection;
			newtab.UseWaitCursor = UseWaitCursor;
			newtab.DockPreventModifierKey = DockPreventModifierKey;
			newtab.TabTextAlignment = TabTextAlignment;
			newtab.TabsShowFocusCues = TabsShowFocusCues;

			// UIStrings
			for (int i = 0; i < UIStrings.Count; i++)
			{
				newtab.UIStrings.SetValueAt(i, UIStrings.GetValueAt(i));
			}
			// The page is added and selected before the tab joins the form, and tooltips and theme
			// are copied only after the tab is in place.
			newtab.TabPages.Add(p);
			newtab.SelectedIndex = 0;
			f.Controls.Add(newtab);
			newtab.Dock = DockStyle.Fill;

			C1DockingTab.ToolTipHelper.CopyToolTips(this, newtab);
			newtab.CopyThemeFrom(this);
		}

		/// <summary>
		/// Creates a TabDummyForm at this control's screen position and fills it with a new dummy
		/// tab holding page p. Parent must be set for the coordinate conversion.
		/// </summary>
		private C1DockingTab CreateDummyForm(C1DockingTabPage p)
		{
			TabDummyForm f = new TabDummyForm();

			// The page is made visible before it is moved into the new tab.
			p.Visible = true;

			f.Location = (Parent).PointToScreen(Location);
			C1DockingTab newtab = new C1DockingTab(true);

			SetupDummyTab(newtab, p, f);

			return newtab;
		}
	}
}
