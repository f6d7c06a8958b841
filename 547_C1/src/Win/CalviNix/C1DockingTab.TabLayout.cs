/*
 * Computes the geometry of a docking tab control's tab strip and handles hit-testing, docking
 * state, floating copies and edge-resize rules. Each page's TabRect is adjusted in place by
 * several passes: start location, free space, shrinking (FitTabs), equal sharing (FitButtons),
 * stretching (FillTabsToEnd) and alignment (ApplyTabsAlign). CalcPageRects then splits one TabRect
 * into image, text and close-box rectangles. CalcScrollRects places the close, list and
 * scroll-arrow buttons at the end of the tabs area. The flags _vert, _dockVert and _locked,
 * together with UseRightToLeft, choose the axis and the end that layout runs from.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.ComponentModel;
	using Transitions;
	using System.Security;
	using System.Security.Permissions;
	using C1.Win.CalviNix.Design;
	using PDE = C1.Win.CalviNix.Docking.PropertyDescriptorEntries;
	using TrackMode = C1.Win.CalviNix.Docking.TabTrackModeEnum;
	using C1.Win.CalviNix.Docking.Drawing;
	using C1.Win.CalviNix.Localization;
	using C1.Win.CalviNix.Docking;
	using C1.Win.CalviNix.Docking.Base;
	using System.Runtime.CompilerServices;
	using C1.Win.C1Themes;
	using C1.Win.C1Themes.Shared;
	using C1.Win.C1SuperTooltip;

	/// <summary>
	/// Represents a tab control that provides overlaying pages accessible via tabs.
	/// </summary>
	public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, IDockingTab, ITabScrollButtons, IFontOwner, IScalableControl, ISupportSuperTooltip, IC1ThemeControl, IC1ThemeControlEx
	{
		/// <summary>
		/// Splits page.TabRect into ImgRect, TxtRect and, for locked tabs with a close box,
		/// CloseRectTab. ImgRect and TxtRect are cleared first, so a page with an empty TabRect
		/// ends up with nothing to draw. A working copy `rect` is then trimmed by margins, padding
		/// and the close box before image and text are placed inside what remains.
		/// </summary>
		private void CalcPageRects(C1DockingTabPage page)
		{
			page.ImgRect = Rectangle.Empty;
			page.TxtRect = Rectangle.Empty;
			if (page.TabRect.IsEmpty)
				return;
			Rectangle rect = page.TabRect;

			Point pm = Renderer.GetTabMargin(_tabHeight);

			// When locked, orientation follows _vert; otherwise it follows _dockVert, the side the
			// owning dock sits on.
			bool realVert = ((_locked && _vert) || (!_locked && _dockVert));

			// Only locked tabs get the renderer margin, trimmed along the tab's long axis. Left
			// alignment puts pm.Y at the top and Right alignment puts pm.X there, so the two are
			// mirrored.
			if (_locked)
			{
				if (_alignment == TabAlignment.Left)
				{
					rect.Y += pm.Y;
					rect.Height -= (pm.X + pm.Y);
				}
				else if (_alignment == TabAlignment.Right)
				{
					rect.Y += pm.X;
					rect.Height -= (pm.X + pm.Y);
				}
				else
				{
					rect.X += pm.X;
					rect.Width -= (pm.X + pm.Y);
				}
			}

			// vt is true when text runs vertically. That is the case on a vertical strip unless
			// text is forced horizontal, or on a horizontal strip with VerticalLeft or
			// VerticalRight text. Padding X and Y are swapped for vertical text, so X padding
			// still applies along the text.
			bool vt = (realVert && _textDirection != TabTextDirectionEnum.Horizontal) ||
			!realVert && ((_textDirection == TabTextDirectionEnum.VerticalLeft) ||
				(_textDirection == TabTextDirectionEnum.VerticalRight));

			if (vt)
				rect.Inflate(-_padding.Y, -_padding.X);
			else
				rect.Inflate(-_padding.X, -_padding.Y);

			// Inflating by negative padding can give negative sizes on tiny tabs; clamping to zero
			// keeps the later arithmetic non-negative.
			if (rect.Width < 0)
				rect.Width = 0;
			if (rect.Height < 0)
				rect.Height = 0;

			// align_offset is the length an image plus its gap takes along the text axis; it is
			// zero without an image, so text then fills the rect. ims is the image side, capped by
			// _maxImage and by the smaller side of rect. For example, _maxImage 16 and rect 40x12
			// give ims 12.
			int align_offset = ((page.Image != null) ? (_maxImage + _padding.X) : 0);
			int ims = Math.Min(_maxImage, Math.Min(rect.Width, rect.Height));
			bool drawText = true;

			// the text will not fit so just don't draw it
			int w = ((TabLayoutInternal == ButtonLayoutEnum.TextOnLeft) || (TabLayoutInternal == ButtonLayoutEnum.ImageOnRight)) ? align_offset : _padding.X;
			// When the image follows the text (TextOnLeft, ImageOnRight), the reserved length is
			// align_offset; otherwise it is _padding.X. Vertical text needs 10 extra pixels and
			// horizontal text 4. For example, horizontal with _padding.X 3 and rect.Width 6: 6 <
			// 7, so text is dropped.
			if ((vt && rect.Height < (w + 10)) || ((!vt && rect.Width < (w + 4))))
				drawText = false;

			// The close box is cut from the start of rect for Left-aligned vertical tabs and from
			// the end otherwise. It is a _scrollW square on vertical tabs and a full-height strip
			// at the right on horizontal ones.
			if (page.HasCloseBox && _locked)
			{
				if (realVert)
				{
					if (Alignment == TabAlignment.Left)
					{
						page.CloseRectTab = new Rectangle(rect.Left, rect.Top, _scrollW, _scrollW);
						rect = new Rectangle(rect.Left, rect.Top + _scrollW, rect.Width, rect.Height - _scrollW);
					}
					else
					{
						page.CloseRectTab = new Rectangle(rect.Left, rect.Bottom - _scrollW, _scrollW, _scrollW);
						rect = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height - _scrollW);
					}
				}
				else
				{
					page.CloseRectTab = new Rectangle(rect.Right - _scrollW, rect.Top, _scrollW, rect.Height);
					rect = new Rectangle(rect.Left, rect.Top, rect.Width - page.CloseRectTab.Width, rect.Height);
				}
			}

			// Default and TextAndImage place both parts according to TabLayoutInternal; the Image
			// and Text looks give the whole remaining rect to their single part.
			switch (_tabLook)
			{
				case ButtonLookFlags.Default:
				case ButtonLookFlags.TextAndImage:
					{
						switch (TabLayoutInternal)
						{
							// The image sits after the text. For vertical text that is
							// Left-aligned with the default direction, or VerticalLeft, the image
							// takes the top and the text starts align_offset lower; other vertical
							// text puts the image at the bottom. Horizontal tabs put the image at
							// the right end.
							case ButtonLayoutEnum.TextOnLeft:
								if (vt)
								{
									if ((_alignment == TabAlignment.Left && _textDirection == TabTextDirectionEnum.Default) || _textDirection == TabTextDirectionEnum.VerticalLeft)
									{
										if ((page.Image != null) && (ims > 0))
											page.ImgRect = new Rectangle(rect.Left, rect.Top,
												rect.Width, ims);
										if (drawText)
											page.TxtRect = new Rectangle(rect.Left, rect.Top + align_offset,
												rect.Width, rect.Height - align_offset);
									}
									else
									{
										if ((page.Image != null) && (ims > 0))
											page.ImgRect = new Rectangle(rect.Left, rect.Bottom - align_offset,
												rect.Width, ims);
										if (drawText)
											page.TxtRect = new Rectangle(rect.Left, rect.Top,
												rect.Width, rect.Height - align_offset);
									}
								}
								else
								{
									if ((page.Image != null) && (ims > 0))
										page.ImgRect = new Rectangle(rect.Right - align_offset, rect.Top,
											ims, rect.Height);
									if (drawText)
										page.TxtRect = new Rectangle(rect.Left, rect.Top,
											rect.Width - align_offset, rect.Height);
								}
								break;
							// Mirror of TextOnLeft: the image leads and the text is moved along by
							// align_offset.
							case ButtonLayoutEnum.ImageOnLeft:
							case ButtonLayoutEnum.TextOnRight:
								if (vt)
								{
									if ((_alignment == TabAlignment.Left && _textDirection == TabTextDirectionEnum.Default) || _textDirection == TabTextDirectionEnum.VerticalLeft)
									{
										if ((page.Image != null) && (ims > 0))
											page.ImgRect = new Rectangle(rect.Left, rect.Bottom - align_offset,
												rect.Width, ims);
										if (drawText)
											page.TxtRect = new Rectangle(rect.Left, rect.Top,
												rect.Width, rect.Height - align_offset);
									}
									else
									{
										if ((page.Image != null) && (ims > 0))
											page.ImgRect = new Rectangle(rect.Left, rect.Top,
												rect.Width, ims);
										if (drawText)
											page.TxtRect = new Rectangle(rect.Left, rect.Top + align_offset,
												rect.Width, rect.Height - align_offset);
									}
								}
								else
								{
									if ((page.Image != null) && (ims > 0))
										page.ImgRect = new Rectangle(rect.Left, rect.Top,
											ims, rect.Height);
									if (drawText)
										page.TxtRect = new Rectangle(rect.Left + align_offset, rect.Top,
											rect.Width - align_offset, rect.Height);
								}
								break;
							// The image is centred on the cross axis at the far edge (right for
							// vertical text, bottom for horizontal), and the text loses
							// align_offset on that side. For example, a horizontal rect 60x30 with
							// ims 16 puts the image at left+22, bottom-16.
							case ButtonLayoutEnum.TextAbove:
								if (vt)
								{
									if ((page.Image != null) && (ims > 0))
										page.ImgRect = new Rectangle(rect.Right - ims,
											rect.Top + (rect.Height - ims) / 2, ims, ims);

									if (drawText)
										page.TxtRect = new Rectangle(rect.Left, rect.Top,
											rect.Width - align_offset, rect.Height);
								}
								else
								{
									if ((page.Image != null) && (ims > 0))
										page.ImgRect = new Rectangle(rect.Left + (rect.Width - ims) / 2,
											rect.Bottom - ims, ims, ims);

									if (drawText)
										page.TxtRect = new Rectangle(rect.Left, rect.Top,
											rect.Width, rect.Height - align_offset);
								}
								break;
							// The image is centred at the near edge (left for vertical text, top
							// for horizontal), and the text starts align_offset past it.
							case ButtonLayoutEnum.ImageAbove:
							case ButtonLayoutEnum.TextBelow:
								if (vt)
								{
									if ((page.Image != null) && (ims > 0))
										page.ImgRect = new Rectangle(rect.Left,
											rect.Top + (rect.Height - ims) / 2, ims, ims);

									if (drawText)
										page.TxtRect = new Rectangle(rect.Left + align_offset, rect.Top,
											rect.Width - align_offset, rect.Height);
								}
								else
								{
									if ((page.Image != null) && (ims > 0))
										page.ImgRect = new Rectangle(rect.Left + (rect.Width - ims) / 2,
											rect.Top, ims, ims);

									if (drawText)
										page.TxtRect = new Rectangle(rect.Left, rect.Top + align_offset,
											rect.Width, rect.Height - align_offset);
								}
								break;
						}
						break;
					}
				case ButtonLookFlags.Image:
					page.ImgRect = rect;
					break;
				case ButtonLookFlags.Text:
					page.TxtRect = rect;
					break;
			}
		}

		/// <summary>
		/// Scans from the end, so it returns the highest-indexed page with TabVisible set, or null
		/// when there is none.
		/// </summary>
		private C1DockingTabPage GetLastVisibleTab()
		{
			for (int i = _pages.Count - 1; i >= 0; i--)
			{
				if (_pages[i].TabVisible)
				{
					return _pages[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Moves every non-empty tab by one common distance for Far or Center alignment; Near needs
		/// no move, since tabs are laid out from the start. freeSpace runs from the last visible
		/// tab to the end of the area, or to its start in right-to-left mode, where tabs run
		/// backwards.
		/// </summary>
		private void ApplyTabsAlign()
		{
			if (AlignTabs == StringAlignment.Near || _pages.Count == 0)
				return;

			int freeSpace;
			var lastPage = GetLastVisibleTab();
			if (lastPage == null)
				return;

			if (_vert)
				freeSpace = UseRightToLeft ?
					lastPage.TabRect.Top - _tabsArea.Top :
					_tabsArea.Bottom - lastPage.TabRect.Bottom;
			else
				freeSpace = UseRightToLeft ?
					lastPage.TabRect.Left - _tabsArea.Left :
					_tabsArea.Right - lastPage.TabRect.Right;

			int indentStart = Renderer.GetStartIndent(this) + (_tabAreaBorder ? 2 : 0);
			int indentEnd = Renderer.GetEndIndent(this) + (_tabAreaBorder ? 2 : 0);

			// The close button and the tab list each reserve _scrollW at the end of the strip when
			// no caption is shown; the list is not reserved in multi-line mode.
			if (_canCloseTabs && !_showCaption)
				indentEnd += _scrollW;
			if (_showTabList && !_showCaption && !IsMultiLine)
				indentEnd += _scrollW;

			// Far shifts by all free space minus the end indent. Center shifts by half of what is
			// left after both indents. For example, freeSpace 100, indentStart 4 and indentEnd 6
			// give a shift of 45.
			if (AlignTabs == StringAlignment.Far)
				freeSpace -= indentEnd;
			else
			{
				freeSpace = (freeSpace - indentStart - indentEnd) / 2;
			}
			for (int i = _pages.Count - 1; i >= 0; i--)
			{
				var tabRect = _pages[i].TabRect;
				if (!tabRect.IsEmpty)
				{
					// In right-to-left mode the shift is subtracted, because tabs grow toward the
					// area's origin.
					if (_vert)
						tabRect.Y = UseRightToLeft ? tabRect.Y - freeSpace : tabRect.Y + freeSpace;
					else
						tabRect.X = UseRightToLeft ? tabRect.X - freeSpace : tabRect.X + freeSpace;
					_pages[i].TabRect = tabRect;
				}
			}
		}

		/// <summary>
		/// Adds _scrollW for the close button and for the tab list when they sit in the strip.
		/// FitTabs and GetTabFreeSpace share this rule.
		/// </summary>
		private int UpdateTabIndentWithButtons(int indentEnd)
		{
			if (_canCloseTabs && !_showCaption)
				indentEnd += _scrollW;
			if (_showTabList && !_showCaption && !IsMultiLine)
				indentEnd += _scrollW;

			return indentEnd;
		}

		/// <summary>
		/// The first tab sits at the area origin plus the start indent along the strip axis. In
		/// right-to-left mode the indent is measured back from the far end: width 200 and indent 5
		/// give an offset of 195. _tabAreaSpacing then moves tabs off the edge only for Top and
		/// Left alignment.
		/// </summary>
		private Point GetStartTabLocation(int startIndent)
		{
			Point p0 = _tabsArea.Location;
			if (_vert)
			{
				startIndent = UseRightToLeft ? _tabsArea.Height - startIndent : startIndent;
				p0.Y += startIndent;
			}
			else
			{
				startIndent = UseRightToLeft ? _tabsArea.Width - startIndent : startIndent;
				p0.X += startIndent;
			}
			if (_alignment == TabAlignment.Top)
				p0.Y += _tabAreaSpacing;
			else if (_alignment == TabAlignment.Left)
				p0.X += _tabAreaSpacing;

			return p0;
		}

		/// <summary>
		/// Gives the length left from location to the end reservation. With more than one page,
		/// room for two scroll arrows replaces indentEnd, and then button widths are added. For
		/// example, width 300, _scrollW 16, two pages and a close button give limit 48, so
		/// location.X 200 leaves 52. In right-to-left mode the free length is the distance back
		/// toward the origin.
		/// </summary>
		private int GetTabFreeSpace(Point location, int indentEnd)
		{
			int limit = _pages.Count > 1 ? _scrollW * 2 : indentEnd;
			limit = UpdateTabIndentWithButtons(limit);

			if (UseRightToLeft)
			{
				if (!_vert)
					return location.X - limit;
				else
					return location.Y - limit;
			}
			else
			{
				if (!_vert)
					return _tabsArea.Width - limit - location.X;
				else
					return _tabsArea.Height - limit - location.Y;
			}
		}

		/// <summary>
		/// Lengthens a tab along the strip axis by offset, or shortens it when offset is negative.
		/// In right-to-left mode the far edge stays put, so the location moves back by the same
		/// amount.
		/// </summary>
		private void ResizeTab(C1DockingTabPage page, int offset)
		{
			Rectangle rect = page.TabRect;
			if (UseRightToLeft)
			{
				if (_vert)
				{
					rect.Location = new Point(rect.X, rect.Y - offset);
					rect.Height = rect.Height + offset;
				}
				else
				{
					rect.Location = new Point(rect.X - offset, rect.Y);
					rect.Width = rect.Width + offset;
				}
			}
			else
			{
				if (_vert)
					rect.Height += offset;
				else
					rect.Width += offset;
			}
			page.TabRect = rect;
		}

		/// <summary>
		/// Shrinks the tabs to fit into the tab area when the given point lies beyond it.
		/// </summary>
		private void FitTabs(Point p)
		{
			// Tabs are only constrained when p, the end of the laid-out tabs, overshoots the strip
			// end, or goes past zero in right-to-left horizontal mode. Otherwise mws stays 0 and
			// nothing is changed. rv is the usable length between both indents.
			bool rtl = UseRightToLeft;

			int b = (_tabAreaBorder ? 2 : 0);
			int indentStart = Renderer.GetStartIndent(this) + b;
			int indentEnd = UpdateTabIndentWithButtons(Renderer.GetEndIndent(this) + b);

			int rv = _vert ? _tabsArea.Height - indentStart - indentEnd : _tabsArea.Width - indentStart - indentEnd;
			int mws = 0;

			if (_vert)
			{
				if (p.Y > _tabsArea.Height - indentEnd)
					mws = (_tabsArea.Height - indentStart - indentEnd) / _visiblePageCount;
			}
			else
			{
				if (p.X > (_tabsArea.Width - indentEnd) || (rtl && p.X < 0))
					mws = (_tabsArea.Width - indentStart - indentEnd) / _visiblePageCount;
			}

			int vpc = _visiblePageCount;

			// pull out of the total space the sizes of tabs that are the minimum size
			bool tryagain = true;
			// Tabs already no longer than the equal share keep their size. Each such tab's length
			// is removed from rv, the share is recomputed over the remaining tabs, and the scan
			// restarts, since the share only grows. For example, rv 300 with tabs 50, 150 and 200
			// gives share 100; the 50 tab drops out, giving 250/2 = 125; no other tab fits, so the
			// larger two are capped at 125 and the total is 300.
			while (tryagain)
			{
				tryagain = false;
				for (int i = 0; i < _pages.Count; i++)
				{
					Rectangle rect = _pages[i].TabRect;
					if (!rect.IsEmpty && rect.Height > 0 && rect.Width > 0)
					{
						int sz = (_vert) ? rect.Height : rect.Width;
						if (sz <= mws && vpc > 1 && !_pages[i].MissIt)
						{
							rv -= sz;
							vpc--;
							_pages[i].MissIt = true; // don't consider this tab in next iteration

							mws = rv / (vpc);
							if (i < _pages.Count - 1)
							{
								tryagain = true;
								break;
							}
							else
								break;
						}
					}
				}
			}

			if (mws == 0)
				return;

			// Second pass: caps each tab at mws and packs the tabs end to end. The first tab keeps
			// its position, except in right-to-left horizontal mode, where its right edge is
			// placed at width minus indentStart. Each later tab starts where the previous one
			// ended, or ends where it began in right-to-left mode.
			int offset = 0;
			for (int i = 0; i < _pages.Count; i++)
			{
				var page = _pages[i];
				Rectangle rect = page.TabRect;

				if (!rect.IsEmpty)
				{
					if (_vert)
					{
						if (rect.Height > mws)
							rect.Height = mws;

						if (i > 0)
							rect.Y = offset;

						page.TabRect = rect;
						offset = page.TabRect.Bottom;
					}
					else
					{
						if (rect.Width > mws)
							rect.Width = mws;

						if (i > 0)
							rect.X = rtl ? offset - rect.Width : offset;
						else if (rtl)
							rect.X = _tabsArea.Width - indentStart - rect.Width;

						page.TabRect = rect;
						offset = rtl ? page.TabRect.Left : page.TabRect.Right;
					}
					_pages[i].MissIt = false; // so that next time the "over the space" tabs will be resized
				}
			}
		}

		/// <summary>
		/// Divides newsize evenly over the visible pages along the dock axis (_dockVert), packs
		/// those tabs end to end and recomputes their inner rectangles. Hidden or empty tabs get
		/// Rectangle.Empty. For example, width 300 and 3 visible pages give 100 each. A size
		/// smaller than the page count yields 0, and nothing changes.
		/// </summary>
		private void FitButtons(Size newsize)
		{
			int totalsize;
			if (_dockVert)
				totalsize = newsize.Height / _pages.VisibleCount;
			else
				totalsize = newsize.Width / _pages.VisibleCount;
			if (totalsize == 0)
				return;

			int offset = 0;
			for (int i = 0; i < TabCount; i++)
			{
				var page = _pages[i];
				Rectangle rect = page.TabRect;

				if (!rect.IsEmpty && page.TabVisible)
				{
					if (_dockVert)
					{
						rect.Height = totalsize;

						// offset is 0 until a tab has been placed, so the first visible tab keeps
						// its own coordinate.
						if (offset > 0)
							rect.Y = offset;
					}
					else
					{
						rect.Width = totalsize;
						if (offset > 0)
							rect.X = offset;
					}

					_pages[i].TabRect = rect;
					CalcPageRects(page);

					if (_dockVert)
						offset = page.TabRect.Bottom;
					else
						offset = page.TabRect.Right;
				}
				else
					_pages[i].TabRect = Rectangle.Empty;
			}
		}

		/// <summary>
		/// Counts non-null TabVisible pages from starti through endi inclusive, with starti clamped
		/// at zero.
		/// </summary>
		private int GetVisiblePagesCount(int starti, int endi)
		{
			int count = 0;
			for (int i = Math.Max(starti, 0); i <= Math.Min(endi, _pages.Count); i++)
			{
				var page = _pages[i];
				if (page != null && page.TabVisible)
					count++;
			}

			return count;
		}

		/// <summary>
		/// Stretches tabs starti..endi in proportion so the row ends at the end reservation. Only
		/// indentEnd is reserved when the row holds every tab from the first to the last without
		/// forced scrolling, or in multi-line mode; otherwise room for two arrows is kept. The
		/// close and list buttons are added only outside multi-line mode.
		/// </summary>
		private void FillTabsToEnd(int starti, int endi, Point startp, Point p, bool forceScroll = false)
		{
			if (_pages.Count == 0 || starti > endi)
				return;

			int indentStart = Renderer.GetStartIndent(this) + (_tabAreaBorder ? 2 : 0);
			int indentEnd = Renderer.GetEndIndent(this) + (_tabAreaBorder ? 2 : 0);

			int ts = TabsSpacing;

			int rv = (!forceScroll && (endi == _pages.Count - 1 && _firstVisible == 0 || IsMultiLine)) ? indentEnd : _scrollW * 2;
			if (_canCloseTabs && !_showCaption && !IsMultiLine)
				rv += _scrollW;
			if (_showTabList && !_showCaption && !IsMultiLine)
				rv += _scrollW;

			// we need to take the spacing into account, so that the last tab ends right
			// before the indentEnd
			int vpc = GetVisiblePagesCount(starti, endi);
			int som = (ts * (vpc - 1));

			// csz is the row's current length from startp to p, less spacing; with a single tab,
			// or a zero result, that tab's own length is used instead.
			int csz = (_vert ? p.Y - ts - startp.Y - som : p.X - ts - startp.X - som);
			if (csz == 0 || starti == endi)
				csz = _vert ? _pages[starti].TabRect.Height : _pages[starti].TabRect.Width;

			// Every tab length is multiplied by the ratio of available to current length, and
			// truncation may leave a few pixels over. For example, area 400, indentStart 4, rv 6
			// and som 4 give 386; with csz 193 the ratio is 2, so a 50-pixel tab becomes 100.
			double fillrto = ((double)(_tabsArea.Width - indentStart - rv - som)) / (double)(csz);
			if (_vert)
				fillrto = ((double)(_tabsArea.Height - indentStart - rv - som)) / (double)(csz);

			// os starts at the first tab's coordinate and advances by each new length plus
			// TabsSpacing.
			int os = (_vert ? _pages[starti].TabRect.Location.Y : _pages[starti].TabRect.Location.X);
			for (int i = starti; i <= endi; i++)
			{
				Rectangle rect = _pages[i].TabRect;
				if (_vert)
				{
					rect.Y = os;
					rect.Height = (int)(rect.Height * fillrto);
					os += rect.Height + ts;
				}
				else
				{
					rect.X = os;
					rect.Width = (int)(rect.Width * fillrto);
					os += rect.Width + ts;
				}
				_pages[i].TabRect = rect;
			}
		}

		/// <summary>
		/// Places the close box outermost, then the tab list, then the arrows, at the end of the
		/// tabs area. ch gathers the length already taken, so each next button moves inward. Each
		/// rectangle is deflated by one pixel on every side.
		/// </summary>
		private void CalcScrollRects()
		{
			bool rtl = UseRightToLeft;

			// close rect right away because we might need its location to calculate space
			// (under circumstances) for list and arrows rects
			int ch = 0;
			if (_canCloseTabs && !_showCaption && CloseBox == TabCloseBoxEnum.TabsAndWindow)
			{
				if (_vert)
					_closeRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW,
						_tabsArea.Width, _scrollW);
				else if (rtl)
					_closeRect = new Rectangle(_tabsArea.Left, _tabsArea.Top, _scrollW, _tabsArea.Height);
				else
					_closeRect = new Rectangle(_tabsArea.Right - _scrollW, _tabsArea.Top,
						_scrollW, _tabsArea.Height);
				_closeRect.Inflate(-1, -1);
				ch += _scrollW;
			}
			else
			{
				_closeRect = Rectangle.Empty;
			}

			if (_showTabList && !_showCaption && !IsMultiLine)
			{
				if (_vert)
					_listRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW - ch,
						_tabsArea.Width, _scrollW);
				else if (rtl)
					_listRect = new Rectangle(_tabsArea.Left + ch, _tabsArea.Top,
						_scrollW, _tabsArea.Height);
				else
					_listRect = new Rectangle(_tabsArea.Right - _scrollW - ch, _tabsArea.Top,
						_scrollW, _tabsArea.Height);
				_listRect.Inflate(-1, -1);
				ch += _scrollW;
			}
			else
			{
				_listRect = Rectangle.Empty;
			}

			// Without scrolling, the arrow rectangles are emptied, so they take up no space.
			if (!_scrollActive)
			{
				_leftArrowRect = Rectangle.Empty;
				_rightArrowRect = Rectangle.Empty;
				return;
			}

			// the arrows are placed after the close and list buttons
			if (!rtl)
			{
				if (_vert)
				{
					_leftArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW * 2 - ch,
						_tabsArea.Width, _scrollW);
					_rightArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Bottom - _scrollW - ch,
						_tabsArea.Width, _scrollW);
				}
				else
				{
					_leftArrowRect = new Rectangle(_tabsArea.Right - _scrollW * 2 - ch, _tabsArea.Top,
						_scrollW, _tabsArea.Height);
					_rightArrowRect = new Rectangle(_tabsArea.Right - _scrollW - ch, _tabsArea.Top,
						_scrollW, _tabsArea.Height);
				}
			}
			else
			{
				if (_vert)
				{
					_leftArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Top + ch,
						_tabsArea.Width, _scrollW);
					_rightArrowRect = new Rectangle(_tabsArea.Left, _tabsArea.Top + ch + _scrollW,
						_tabsArea.Width, _scrollW);
				}
				else
				{
					_leftArrowRect = new Rectangle(_tabsArea.Left + ch, _tabsArea.Top,
						_scrollW, _tabsArea.Height);
					_rightArrowRect = new Rectangle(_tabsArea.Left + ch + _scrollW, _tabsArea.Top,
						_scrollW, _tabsArea.Height);
				}
			}

			_leftArrowRect.Inflate(-1, -1);
			_rightArrowRect.Inflate(-1, -1);
		}

		/// <summary>
		/// Gives every page the control's DisplayRectangle. _updatingLayout is nonzero while page
		/// bounds change and, being a counter, nests with other updates.
		/// </summary>
		private void SetPageSize()
		{
			_updatingLayout++;
			var rect = DisplayRectangle;
			for (int i = 0; i < _pages.Count; i++)
			{
				_pages[i].Bounds = rect;
			}
			_updatingLayout--;
		}

		/// <summary>
		/// Stores in _deadSpace the gap between two non-overlapping tab rectangles along the strip
		/// axis, whichever comes first. For example, horizontal tabs spanning 0..50 and 54..100
		/// give a gap of 50..54. Overlapping rectangles clear it.
		/// </summary>
		private void CalcSpaceBetweenRects(Rectangle r1, Rectangle r2)
		{
			if (!r1.IntersectsWith(r2))
			{
				if (_vert)
				{
					if (r1.Bottom < r2.Top)
						_deadSpace = Rectangle.FromLTRB(r1.Left, r1.Bottom,
							r2.Right, r2.Top);
					else
						_deadSpace = Rectangle.FromLTRB(r2.Left, r2.Bottom,
							r1.Right, r1.Top);
				}
				else
				{
					if (r1.Right < r2.Left)
						_deadSpace = Rectangle.FromLTRB(r1.Right, r1.Top,
							r2.Left, r2.Bottom);
					else
						_deadSpace = Rectangle.FromLTRB(r2.Right, r2.Top,
							r1.Left, r1.Bottom);
				}
			}
			else
				_deadSpace = Rectangle.Empty;
		}

		/// <summary>
		/// Ends hot-tracking: clears the dead space and the hot index, then repaints the formerly
		/// hot tab and the selected tab. _hotPageIdx is reset before invalidation. The Sloping
		/// style invalidates the whole tab strip instead of a single rectangle.
		/// </summary>
		private void ClearMouseOverTab()
		{
			_deadSpace = Rectangle.Empty;
			if (_hotPageIdx >= 0 && _hotPageIdx < _pages.Count)
			{
				int idx = _hotPageIdx;
				_hotPageIdx = -1;
				{
					C1DockingTabPage p = _pages[idx];
					if (p != null && _hotTrack)
					{
						if (!p.TabRect.IsEmpty)
						{
							if (TabStyle == TabStyleEnum.Sloping)
								InvalidateTabs();
							else
								Invalidate(p.TabRect);
						}
					}
				}
			}

			if (_selectedIndex >= 0 && _selectedIndex < _pages.Count)
			{
				if (TabStyle == TabStyleEnum.Sloping)
					InvalidateTabs();
				else
					Invalidate(_pages[_selectedIndex].TabRect);
			}
		}

		/// <summary>
		/// Returns the index of the first TabVisible page whose TabRect holds the point, or -1 when
		/// tabs are hidden or none match.
		/// </summary>
		internal int PageIndexAtPoint(int x, int y)
		{
			if (!ShowTabs)
				return -1;

			for (int i = 0; i < _pages.Count; i++)
			{
				C1DockingTabPage p = _pages[i];
				if (p.TabVisible)
				{
					if (p.TabRect.Contains(x, y))
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Derives floating and docking state from the parent's type and returns early without a
		/// parent. A change in floating updates the close buttons and raises FloatingChanged. A
		/// CalviNixDock parent sets _dockVert from a Left or Right dock. Pages are pinned down when
		/// locked and up otherwise, but only if auto-hide is allowed while docked; otherwise their
		/// pin is hidden.
		/// </summary>
		private void CheckMasterDock()
		{
			if (Parent == null)
				return;

			bool wasFloating = _floating;
			_floating = Parent is DockingTabDragger || Parent is TabDummyForm || Parent == null;
			if (_floating != wasFloating)
			{
				_pages.CloseButton(!Floating && _canCloseTabs && (CloseBox == TabCloseBoxEnum.TabsAndWindow || !_locked));
				OnFloatingChanged(EventArgs.Empty);
			}

			_docking = Parent is CalviNixDock;
			if (_docking)
			{
				_masterDock = Parent as CalviNixDock;
				//need to set the dock part up correctly
				_dockVert = _masterDock != null &&
					(_masterDock.Dock == DockStyle.Left || _masterDock.Dock == DockStyle.Right);
			}

			if (_canAutoHide && _docking)
				_pages.Pin(_locked ? C1DockingTabPage.PinEnum.PinDown : C1DockingTabPage.PinEnum.PinUp);
			else
				_pages.Pin(C1DockingTabPage.PinEnum.Hide);
		}

		/// <summary>
		/// Turns newtab into a locked dummy copy that holds page p inside form f. It takes this
		/// control's size, or _oldBounds when unlocked and recorded, and a name with a random
		/// suffix from 0 to 9999. Properties are copied one by one.
		/// </summary>
		internal void SetupDummyTab(C1DockingTab newtab, C1DockingTabPage p, Form f)
		{
			Random random = new Random();
			newtab.Name = "Dummy_" + random.Next(10000).ToString();
			newtab.SetCreator(this);
			newtab.Size = Size;
			f.Size = Size;
			if (!_locked && !_oldBounds.IsEmpty)
			{
				newtab.Size = _oldBounds.Size;
				f.Size = _oldBounds.Size;
			}
			// copy of properties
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
			// VisualStyleBase is copied only for the Control style and is set before VisualStyle.
			if (VisualStyle == VisualStyle.Control)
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

			// UI strings are copied by index. Then the page is added and selected, and the tab
			// fills the form; tooltips and theme are copied after that.
			for (int i = 0; i < UIStrings.Count; i++)
				newtab.UIStrings.SetValueAt(i, UIStrings.GetValueAt(i));

			newtab.TabPages.Add(p);
			newtab.SelectedIndex = 0;
			f.Controls.Add(newtab);
			newtab.Dock = DockStyle.Fill;

			C1DockingTab.ToolTipHelper.CopyToolTips(this, newtab);
			newtab.CopyThemeFrom(this);
		}
		/// <summary>
		/// Makes the page visible and places a TabDummyForm at this control's screen location,
		/// which requires a parent. It then builds the dummy tab through SetupDummyTab; the form is
		/// not shown here.
		/// </summary>
		private C1DockingTab CreateDummyForm(C1DockingTabPage p)
		{
			TabDummyForm f = new TabDummyForm();
			p.Visible = true;
			f.Location = Parent.PointToScreen(Location);
			C1DockingTab newtab = new C1DockingTab(true);
			SetupDummyTab(newtab, p, f);
			return newtab;
		}
		/// <summary>
		/// Decides whether side d of dockingTab may be resized inside masterDock; when not docking
		/// the result is always CanResize. A side on the dock's outer edge is CanResizeWholeSide if
		/// the dock sits on the opposite side, and CannotResize otherwise. For Right and Bottom a
		/// 2-pixel SNAP tolerance applies.
		/// </summary>
		internal static CanResize EdgesCoincide(Control masterDock, Control dockingTab, bool docking, int staticBandsWidth, AnchorStyles d)
		{
			const int SNAP = 2;
			CanResize res = CanResize.CanResize;
			// check to see if edges are on top of each other
			if (docking)
			{
				int offset = staticBandsWidth;
				DockStyle dock = masterDock.Dock;
				switch (d)
				{
					case AnchorStyles.Left:
						if (dockingTab.Left == 0)
						{
							if (dock == DockStyle.Right)
								res = CanResize.CanResizeWholeSide;
							else
								res = CanResize.CannotResize;
						}
						else if (dock == DockStyle.Left || dock == DockStyle.Fill)
						{
							// For a dock on this side or Fill, a side resting exactly on the band
							// width is not resizable.
							if (dockingTab.Left == offset)
								res = CanResize.CannotResize;
						}

						break;
					case AnchorStyles.Top:
						if (dockingTab.Top == 0)
						{
							if (dock == DockStyle.Bottom)
								res = CanResize.CanResizeWholeSide;
							else
								res = CanResize.CannotResize;
						}
						else if (dock == DockStyle.Top || dock == DockStyle.Fill)
						{
							if (dockingTab.Top == offset)
								res = CanResize.CannotResize;
						}

						break;
					case AnchorStyles.Right:
						if (Math.Abs((dockingTab.Left + dockingTab.Width) -
							masterDock.ClientRectangle.Right) <= SNAP)
						{
							if (dock == DockStyle.Left)
								res = CanResize.CanResizeWholeSide;
							else
								res = CanResize.CannotResize;
						}
						else if (dock == DockStyle.Right || dock == DockStyle.Fill)
						{
							// For example, with dock Right, client width 300 and band 4, a tab
							// right edge at 295 is within SNAP of 296, so the result is
							// CannotResize; a dock with zero width also blocks.
							if (Math.Abs((dockingTab.Left + dockingTab.Width) -
								(masterDock.ClientRectangle.Right - offset)) <= SNAP ||
								masterDock.ClientRectangle.Width == 0)
								res = CanResize.CannotResize;
						}

						break;
					case AnchorStyles.Bottom:
						if (Math.Abs((dockingTab.Top + dockingTab.Height) -
							masterDock.ClientRectangle.Bottom) <= SNAP)
						{
							if (dock == DockStyle.Top)
								res = CanResize.CanResizeWholeSide;
							else
								res = CanResize.CannotResize;
						}
						else if (dock == DockStyle.Bottom || dock == DockStyle.Fill)
						{
							if (Math.Abs((dockingTab.Top + dockingTab.Height) -
								(masterDock.ClientRectangle.Bottom - offset)) <= SNAP ||
								masterDock.ClientRectangle.Height == 0)
								res = CanResize.CannotResize;
						}
						break;
				}
			}
			return res;
		}
		/// <summary>
		/// Without a master dock any side is resizable; otherwise the master's BandWidth is used as
		/// the band offset.
		/// </summary>
		internal CanResize EdgesCoincide(AnchorStyles side)
		{
			if (_masterDock == null)
				return CanResize.CanResize;
			return EdgesCoincide(_masterDock, this, Docking, ((ILayoutable)_masterDock).BandWidth, side);
		}
	}
}
