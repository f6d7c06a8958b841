/*
 * Shows a tab's page in a sliding panel beside its dock and computes where every tab and page
 * rectangle goes. The slide path checks the host form, closes any other visible slide and
 * reparents the selected page into the shared `_slide` panel, sized and placed from the dock's
 * edge. `InternalLayout` drives the layout in a fixed order: it measures the tabs, reserves
 * splitter edges and the tab header band, places the tabs, then sets the scroll and page areas.
 * The placement pass is locked left-to-right, locked right-to-left or a non-locked strip. All
 * passes share `_pages`, `_tabsArea`, `_frameRect`, `_rows`, `_rowCount`, `_firstVisible`,
 * `_lastVisible` and `_visiblePageCount`.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Docking.Localization;
using C1.Win.CalviNix.Docking.Resizers;
using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Direct2D;
using C1.Util.Licensing;
using C1.Win.C1SuperTooltip;
using C1.Win.CalviNix.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	public partial class C1DockingTab
	{
		#region slide logic
		/// <summary>
		/// Returns at once if a slide is already being shown, if this control is not inside a
		/// CalviNixDock, or if the form is missing or minimized. If the slide already holds the
		/// selected page, nothing changes. Otherwise the current slide content is hidden and a
		/// visible slide found elsewhere on the form is closed before this page is moved in.
		/// </summary>
		private void _slideShow(bool animate)
		{
			if (_sliding)
				return;
			CalviNixDock dock = Parent as CalviNixDock;
			Form f = dock?.FindForm();
			if (f == null || f.WindowState == FormWindowState.Minimized)
				return;

			C1DockingTabPage page = _pages[_selectedIndex];
			// A visible slide with no child is hidden first, because the check below reads
			// Controls[0] and would fail on an empty collection.
			if (_slide.IsVisible && _slide.Controls.Count == 0)
			{
				_slide.SlideHide();
			}
			if (_slide.IsVisible)
			{
				if (_slide.Controls[0] == page)
					return;
				_slideHide(animate, true);
			}

			TabSlide anyVisibleSlide = FindAnyVisibleSlide(f);
			if (anyVisibleSlide != null)
			{
				anyVisibleSlide.SlideClose(false);
			}

			// The guard is set before reparenting and showing and is cleared in finally, so an
			// exception while showing does not block later calls.
			_sliding = true;
			try
			{
				if (!Object.Equals(_slide.Font, page.Font))
				{
					_slide.Font = page.Font;
				}
				_activeSlideButton = page.TabRect;
				_activeSlideButtonIdx = _selectedIndex;
				Size slideSize = Size.Empty;
				Point location = Point.Empty;
				// Both rectangles are in screen coordinates. The slide touches the tab strip's
				// inner edge and spans the dock's length. For example, with Left, a strip at
				// screen x 0..30 and _slideSize 200, the slide starts at x 30 and is 200 wide.
				// With Right, it starts at dockBounds.X - 200, so its right edge meets the strip.
				Rectangle dockBounds = dock.RectangleToScreen(this.Bounds);
				Rectangle parentDockBounds = dock.Parent.RectangleToScreen(dock.Bounds);

				switch (dock.Dock)
				{
					case DockStyle.Left:
						slideSize = new Size(_slideSize, dock.Height);
						location = new Point(dockBounds.Right, parentDockBounds.Top);
						break;
					case DockStyle.Top:
					case DockStyle.Fill:
						slideSize = new Size(dock.Width, _slideSize);
						location = new Point(parentDockBounds.X, dockBounds.Bottom);
						break;
					case DockStyle.Right:
						slideSize = new Size(_slideSize, dock.Height);
						location = new Point(dockBounds.X - _slideSize, parentDockBounds.Top);
						break;
					case DockStyle.Bottom:
						slideSize = new Size(dock.Width, _slideSize);
						location = new Point(parentDockBounds.X, dockBounds.Y - _slideSize);
						break;
				}
				// The screen point is converted to dock.Parent client coordinates, because the
				// slide becomes a sibling of the dock.
				location = dock.Parent.PointToClient(location);
				if (_slide.Parent != dock.Parent)
					_slide.Parent = dock.Parent;

				_slide.Prepare(location, slideSize);
				_slide.Size = slideSize;
				_slide.BackColor = BackColor;
				// _slideParenting is true only while the page is being added to the slide's
				// controls.
				_slideParenting = true;
				_slide.Controls.Add(page);
				_slideParenting = false;
				page.Visible = true;
				page.PinButton = C1DockingTabPage.PinEnum.Off;

				if (animate)
				{
					_slide.SlideShowAnimate();
				}
				else
				{
					_slide.SlideShow();
				}
			}
			finally
			{
				_sliding = false;
			}
		}

		/// <summary>
		/// Searches the control tree depth-first and returns the first TabSlide whose IsVisible is
		/// true. It does not descend into MdiClient controls and returns null if no visible slide
		/// exists.
		/// </summary>
		private TabSlide FindAnyVisibleSlide(Control parent)
		{
			TabSlide result = null;
			foreach (Control c in parent.Controls)
			{
				if (c is TabSlide && ((TabSlide)c).IsVisible)
				{
					return (TabSlide)c;
				}

				if (!(c is MdiClient) && c.Controls.Count > 0)
				{
					result = FindAnyVisibleSlide(c);
				}
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}
		#endregion

		private void DetachImageList(object sender, EventArgs e)
		{
			_imageList = null;
		}

		internal bool UseRatio { get; set; }

		private void _slide_SizeChanged(object sender, EventArgs e)
		{
			// The slide size is stored in _oldBounds only when this control is the master dock's
			// single child, and empty sizes are ignored.
			if (!_slide.Size.IsEmpty && _masterDock.Controls.Count == 1)
			{
				_oldBounds.Size = _slide.Size;
			}
		}

		#region helpers
		/// <summary>
		/// The index is clamped into [-1, Count-1], and the method walks forward to the next
		/// visible tab, or, once the last index is reached, backward from below the start. It
		/// returns -1 when the index is -1 or there are no pages. The loop runs at most Count times.
		/// </summary>
		private int _validatePageIndex(int idx)
		{
			int start = Math.Min(idx, _pages.Count - 1);
			bool back = false;
			for (int ii = 0; ii < _pages.Count; ii++)
			{
				if (idx < -1)
					idx = -1;
				else if (idx >= _pages.Count)
					idx = _pages.Count - 1;

				if (idx == -1 || _pages[idx].TabVisible)
					return idx;

				if (!back && idx + 1 < _pages.Count)
					idx++;
				else if (!back)
				{
					back = true;
					// Trace with 4 pages and idx 2, where pages 2 and 3 are hidden and page 1 is
					// visible: 2 moves to 3, which is the last index, so back is set and idx
					// becomes 1, and 1 is returned.
					idx = start - 1;
				}
				else
					idx--;
			}
			return -1;
		}
		/// <summary>
		/// Focus goes to the first selectable child of the selected page when focusOnControl is
		/// set, when tabs cannot take focus, or when the page's TabStop is false. If no child can
		/// be selected, or none of those cases applies, the page itself is focused. Nothing happens
		/// if no tab is selected.
		/// </summary>
		internal void _focusOnSelectedTab(bool focusOnControl)
		{
			C1DockingTabPage page = SelectedTab;
			if (page == null)
				return;
			if ((focusOnControl || !_tabsCanFocus || !page.TabStop) &&
				SelectNextControl(page, true, true, true, true))
			{
				return;
			}
			page.Focus();
		}

		/// <summary>
		/// Wraps around without skipping hidden tabs. With TabCount 3, forward from 2 gives 0 and
		/// backward from 0 gives 2. With TabCount 0, forward gives 0 and backward gives -1.
		/// </summary>
		private int _nextIdx(int idx, bool fwd)
		{
			if (fwd)
			{
				if ((idx += 1) >= TabCount)
				{
					idx = 0;
				}
			}
			else
			{
				if ((idx -= 1) < 0)
				{
					idx = TabCount - 1;
				}
			}
			return idx;
		}
		#endregion

		#region ** Layout and Draw
		private void InternalLayout()
		{
			// The _updatingLayout counter stops re-entry while a pass is running, for example when
			// LayoutNonLocked sets Size. The order matters: tab sizes decide the header band, and
			// the band decides where tabs are placed.
			if ((_initializing) || (_updatingLayout > 0) || (_disposing))
				return;
			_updatingLayout++;
			using (Graphics g = this.CreateGraphics())
			{
				CalcMaxTabSize(g);
				CalcInnerRects();
				if (_locked)
				{
					if (UseRightToLeft)
					{
						LayoutLockedRight();
					}
					else
					{
						LayoutLocked();
					}
				}
				else
				{
					LayoutNonLocked();
				}
				CalcScrollRects();
				SetPageSize();
			}
			_updatingLayout--;
		}

		/// <summary>
		/// _maxImage starts at the image list width or the static default and grows to the largest
		/// page image along the cross axis. Each tab is then measured, and _tabHeight becomes the
		/// largest cross-axis extent, unless a positive _itemSize.Height overrides it. Finally
		/// every tab gets that cross size and its length is padded by the renderer margin. For
		/// example, horizontal tabs measuring 60x20 and 80x24 with margin (4,4) become 68x24 and
		/// 88x24.
		/// </summary>
		private void CalcMaxTabSize(Graphics g)
		{
			_tabHeight = 0;
			if (_imageList != null)
				_maxImage = _imageList.ImageSize.Width;
			else
				_maxImage = s_maxImage;
			// A locked control uses its own orientation (_vert); a non-locked one follows the dock
			// orientation (_dockVert).
			bool vertical = (_locked && _vert) || (!_locked && _dockVert);
			foreach (C1DockingTabPage page in _pages)
			{
				Size imageSize = new Size(_maxImage, _maxImage);
				if (page.Image != null)
					imageSize = page.Image.Size;
				if (vertical && (imageSize.Width > _maxImage))
					_maxImage = imageSize.Width;
				else if (!vertical && (imageSize.Height > _maxImage))
					_maxImage = imageSize.Height;
			}
			foreach (C1DockingTabPage page in _pages)
			{
				Size tabSize = MeasureTabPage(g, page);
				page.TabRect = new Rectangle(0, 0, tabSize.Width, tabSize.Height);
				int commonTabSize = (vertical) ? tabSize.Width : tabSize.Height;
				if (commonTabSize > _tabHeight)
					_tabHeight = commonTabSize;
			}

			if (_itemSize.Height > 0)
			{
				_tabHeight = _itemSize.Height;
			}
			Point tabMargin = Renderer.GetTabMargin(_tabHeight);
			foreach (C1DockingTabPage page in _pages)
			{
				if (vertical)
					page.TabRect = new Rectangle(0, 0, _tabHeight, page.TabRect.Height + tabMargin.X + tabMargin.Y);//MaxTabWidths with margin
				else
					page.TabRect = new Rectangle(0, 0, page.TabRect.Width + tabMargin.X + tabMargin.Y, _tabHeight);//MaxTabHeights with margin
			}
		}

		/// <summary>
		/// Starts from ClientRectangle. While docking, it reserves _splitterWidth on each edge
		/// where EdgesCoincide returns None or CanResizeWholeSide. Left and top reservations shift
		/// the origin; right and bottom ones only shrink the rectangle. The result is stored in
		/// _frameRect, and the header band in _tabsArea.
		/// </summary>
		private void CalcInnerRects()
		{
			Rectangle innerClient = ClientRectangle;
			Rectangle tabsHeaderArea = Rectangle.Empty;

			if (_docking)
			{
				// offsets for splitter edges
				if (EdgesCoincide(AnchorStyles.Left) == CanResize.None || EdgesCoincide(AnchorStyles.Left) == CanResize.CanResizeWholeSide)
				{
					innerClient.X += _splitterWidth;
					innerClient.Width -= _splitterWidth;
				}
				if (EdgesCoincide(AnchorStyles.Top) == CanResize.None || EdgesCoincide(AnchorStyles.Top) == CanResize.CanResizeWholeSide)
				{
					innerClient.Y += _splitterWidth;
					innerClient.Height -= _splitterWidth;
				}
				if (EdgesCoincide(AnchorStyles.Right) == CanResize.None || EdgesCoincide(AnchorStyles.Right) == CanResize.CanResizeWholeSide)
					innerClient.Width -= _splitterWidth;
				if (EdgesCoincide(AnchorStyles.Bottom) == CanResize.None || EdgesCoincide(AnchorStyles.Bottom) == CanResize.CanResizeWholeSide)
					innerClient.Height -= _splitterWidth;
			}

			// The header band exists when there is more than one visible page, when _showSingleTab
			// is set, or when the control is not locked.
			if (ShowTabs && _tabHeight > 0 && _pages.Count > 0 && (_pages.VisibleCount > 1 || _showSingleTab || !_locked))
			{
				// For example, Top alignment with a 200x100 client, _tabHeight 24, 2 rows and
				// spacing 2 gives a band of 50. The header is 200x50 at the origin, and the frame
				// starts at y 50 with height 50.
				int height = _tabHeight * _rowCount + _tabAreaSpacing;
				tabsHeaderArea = new Rectangle(innerClient.X, innerClient.Y, height, height);
				switch (_alignment)
				{
					case TabAlignment.Top:
						innerClient.Height -= height;
						innerClient.Y += height;
						tabsHeaderArea.Width = innerClient.Width;
						break;
					case TabAlignment.Bottom:
						innerClient.Height -= height;
						tabsHeaderArea.Y = innerClient.Bottom;
						tabsHeaderArea.Width = innerClient.Width;
						break;
					case TabAlignment.Left:
						innerClient.Width -= height;
						innerClient.X += height;
						tabsHeaderArea.Height = innerClient.Height;
						break;
					case TabAlignment.Right:
						innerClient.Width -= height;
						tabsHeaderArea.X = innerClient.Right;
						tabsHeaderArea.Height = innerClient.Height;
						break;
				}
			}
			_frameRect = innerClient;
			_tabsArea = tabsHeaderArea;
		}

		/// <summary>
		/// Places tabs left-to-right, or top-down when _vert, starting at _firstVisible. The
		/// do/while loop reruns the whole pass when a restart is requested or when a change in the
		/// row count moved _tabsArea. Tabs before _firstVisible and after _lastVisible get empty
		/// rectangles.
		/// </summary>
		private void LayoutLocked()
		{
			if (_tabsArea.Width == 0 || _tabsArea.Height == 0)
				return;

			// This is false only for multiline with _firstVisible 0. A restart sets it true, so
			// the next pass reserves room for the scroll buttons at the end of the row.
			bool fromFirstVisible = !IsMultiLine || _firstVisible > 0;
			do
			{
				int borderOffset = _tabAreaBorder ? 2 : 0;
				int startTabIndent = Renderer.GetStartIndent(this) + borderOffset;
				int endTabIndent = Renderer.GetEndIndent(this) + borderOffset;
				int spacing = TabsSpacing;

				Point location = GetStartTabLocation(startTabIndent);
				Point start = location;
				int rowCount = 1;
				int selectedRow = 1;

				_visiblePageCount = 0;
				_lastVisible = _pages.Count - 1;

				if (_firstVisible > _pages.Count - 1)
					_firstVisible = 0;
				_lastNotFit = false;
				_rows.Clear();
				int rowStart = 0;
				bool restart = false;

				// hide not visible tabs
				for (int i = 0; i < _firstVisible; i++)
				{
					_pages[i].TabRect = Rectangle.Empty;
				}
				// resize tabs
				for (int i = _firstVisible; i < _pages.Count; i++)
				{
					C1DockingTabPage page = _pages[i];
					if (page == null)
						continue;

					if (!page.TabVisible)
					{
						page.TabRect = Rectangle.Empty;
						continue;
					}

					Size tabSize = page.TabRect.Size;
					if (tabSize.IsEmpty)
						continue;
					// The end of the row keeps the renderer's end indent for the last page, or
					// while fromFirstVisible is false. Otherwise it keeps two scroll-button widths
					// (_scrollW * 2).
					int lastIndent = (i == _pages.Count - 1 && _firstVisible == 0) || !fromFirstVisible ? endTabIndent : _scrollW * 2;
					lastIndent = UpdateTabIndentWithButtons(lastIndent);
					// Overflow is ignored here only for single-line Fit mode, where FitTabs
					// shrinks all the tabs afterwards.
					if ((_vert ? location.Y + tabSize.Height > _tabsArea.Height - lastIndent : location.X + tabSize.Width > _tabsArea.Width - lastIndent)
						&& (IsMultiLine || _sizeMode != TabSizeModeEnum.Fit))
					{
						if (IsMultiLine)
						{
							// If use multiline and scroll buttons, showing only tabs displayed by the rows
							if (MaxRowCount > 0 && _rows.Count >= (MaxRowCount - 1))
							{
								if (!fromFirstVisible)
								{
									fromFirstVisible = true;
									restart = true;
									break;
								}

								//hide tabs from the rest space.
								int freeSpace = GetTabFreeSpace(location, endTabIndent);

								// A partial tab is kept only if the free space is larger than the
								// tab's smaller side, or if it is the first page and the free
								// space exceeds lastIndent. It is then cut to exactly the free
								// space.
								if (freeSpace > Math.Min(tabSize.Height, tabSize.Width) || (i == 0 && freeSpace > lastIndent))
								{
									if (_vert)
										tabSize.Height = freeSpace;
									else
										tabSize.Width = freeSpace;
									page.TabRect = new Rectangle(location, tabSize);
									if (_vert)
										location.Y += tabSize.Height;
									else
										location.X += tabSize.Width;
									_visiblePageCount++;
									_lastVisible = i;
									if (i == _pages.Count - 1 && _firstVisible < i)
									{
										_lastNotFit = true;
									}
								}
								else
								{
									int lastRow = i - 1;
									if (_rows.Count > 0 && _rows[_rows.Count - 1].End < lastRow)
									{
										_lastVisible = lastRow;

										if (freeSpace < 0)
										{
											C1DockingTabPage lastPage = _pages[_lastVisible];
											if (lastPage != null)
											{
												ResizeTab(lastPage, freeSpace);
											}
										}
									}
								}
								break;
							}
							else
							{
								if (MaxRowCount <= 0 && _sizeMode == TabSizeModeEnum.FillToEnd)
									FillTabsToEnd(rowStart, i - 1, start, location, false);

								// A new row starts at the row origin, offset across by _tabHeight
								// times the rows done so far. The finished row records the tabs
								// rowStart..i-1. A row holding only one tab is shrunk if that tab
								// runs past the end.
								location = start;
								if (_vert)
									location.X += _tabHeight * rowCount;
								else
									location.Y += _tabHeight * rowCount;
								TabRow row = new TabRow(rowStart, i - 1);
								_rows.Add(row);
								// fit tab size
								if (rowStart == i - 1)
								{
									C1DockingTabPage pageToResize = _pages[rowStart];
									if (pageToResize != null)
									{
										Rectangle rc = pageToResize.TabRect;
										int freeSpace = GetTabFreeSpace(new Point(rc.Right, rc.Bottom), endTabIndent);
										if (freeSpace < 0)
											ResizeTab(pageToResize, freeSpace);
									}
								}
								rowStart = i;
								rowCount++;
								// Jumps to the placement code, so this tab opens the new row
								// without being tested for overflow again.
								goto Loop;
							}
						}
						else
						{
							int freeSpace = GetTabFreeSpace(location, endTabIndent);
							if (freeSpace > Math.Min(tabSize.Height, tabSize.Width) || (i == 0 && freeSpace > lastIndent))
							{
								if (_vert)
									tabSize.Height = freeSpace;
								else
									tabSize.Width = freeSpace;
								page.TabRect = new Rectangle(location, tabSize);
								_visiblePageCount++;
								_lastVisible = i;
								if (i == _pages.Count - 1 && _firstVisible < i)
								{
									_lastNotFit = true;
									break;
								}
							}
							else
								_lastVisible = i - 1;
							break;
						}
					}
				// Normal placement: the tab is moved to the current location, its row is recorded,
				// and the location advances by the tab length plus the spacing.
				Loop:
					_visiblePageCount++;
					page.SetLocation(location);
					page.Row = rowCount;
					if (i == _selectedIndex)
						selectedRow = rowCount;

					int spacer = (!page.TabVisible) ? 0 : spacing;
					if (!_vert)
						location.X += tabSize.Width + spacer;
					else
						location.Y += tabSize.Height + spacer;
				}
				if (restart)
					continue;

				// FillToEnd size mode
				if (IsMultiLine && MaxRowCount > 1 && _sizeMode == TabSizeModeEnum.FillToEnd)
				{
					foreach (TabRow row in _rows)
					{
						if (row.End >= 0)
						{
							Rectangle rc = _pages[row.End].TabRect;
							Point loc = _vert ? new Point(rc.Right, rc.Bottom) : new Point(rc.Right, rc.Top);
							int startIdx = Math.Max(_firstVisible, row.Start);
							int end = Math.Min(_lastVisible, row.End);
							FillTabsToEnd(startIdx, end, start, loc, fromFirstVisible);
						}
					}
				}

				// hide tabs staying in the rest space
				for (int i = _lastVisible + 1; i < _pages.Count; i++)
				{
					_pages[i].TabRect = Rectangle.Empty;
				}

				// Scrolling is active only with more than one page and when either scroll
				// direction reports that it can move.
				_scrollActive = _pages.Count > 1 && (PrevActive() || NextActive());

				// The last row always spans from rowStart to the final page index, whether or not
				// those tabs fit.
				TabRow lastRow2 = new TabRow(rowStart, _pages.Count - 1);
				_rows.Add(lastRow2);

				// A new row count changes the band height, so CalcInnerRects runs again. In
				// multiline this can move the band's origin. For example, with Bottom alignment,
				// going from 1 to 2 rows with _tabHeight 24 moves the band up by 24. Positions
				// computed against the old origin would then be wrong, so the pass repeats.
				bool inner = _rowCount != rowCount;
				_rowCount = rowCount;
				Point oldLocation = _tabsArea.Location;
				if (inner) // inner rects are changed because of change rows count
					CalcInnerRects();
				if (IsMultiLine)
				{
					if (!oldLocation.Equals(_tabsArea.Location))
						continue;
					if (_sizeMode == TabSizeModeEnum.FillToEnd)
						FillTabsToEnd(rowStart, _pages.Count - 1, start, location, fromFirstVisible);

					MoveSelectedTabToLastRow(selectedRow);
				}
				else if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
					FitTabs(location);
				else if (!_scrollActive && _sizeMode == TabSizeModeEnum.FillToEnd)
					FillTabsToEnd(0, _pages.Count - 1, start, location, false);
				break;
			} while (true);

			// Alignment other than Near is applied only to a single row that does not scroll and
			// is not in FillToEnd mode.
			if (!IsMultiLine && !_scrollActive && _sizeMode != TabSizeModeEnum.FillToEnd && AlignTabs != StringAlignment.Near)
			{
				ApplyTabsAlign();
			}
			// Page rectangles are computed for every page, including pages whose tab rectangle was
			// emptied.
			for (int i = 0; i < _pages.Count; i++)
			{
				CalcPageRects(_pages[i]);
			}
		}

		/// <summary>
		/// The right-to-left mirror of LayoutLocked. Location starts at the far end of the band and
		/// moves toward smaller coordinates. A tab is first moved back by its own length, so its
		/// location is its left or top edge. It uses the same restart loop and the same row and
		/// partial-tab rules.
		/// </summary>
		private void LayoutLockedRight()
		{
			if (_tabsArea.IsEmpty)
				return;

			bool fromFirstVisible = !IsMultiLine || _firstVisible > 0;
			do
			{
				int borderOffset = _tabAreaBorder ? 2 : 0;
				int startTabIndent = Renderer.GetStartIndent(this) + borderOffset;
				int endTabIndent = Renderer.GetEndIndent(this) + borderOffset;
				int spacing = TabsSpacing;

				int rowStart = 0;
				Point location = GetStartTabLocation(startTabIndent);
				Point start = location;
				int rowCount = 1;
				int selectedRow = 1;
				bool restart = false;

				_visiblePageCount = 0;
				_lastVisible = _pages.Count - 1;

				if (_firstVisible > _pages.Count - 1)
					_firstVisible = 0;
				_lastNotFit = false;
				_rows.Clear();


				// hide not visible tabs
				for (int i = 0; i < _firstVisible; i++)
				{
					_pages[i].TabRect = Rectangle.Empty;
				}
				// resize tabs
				for (int i = _firstVisible; i < _pages.Count; i++)
				{
					C1DockingTabPage page = _pages[i];
					if (page == null)
						continue;
					if (!page.TabVisible)
					{
						page.TabRect = Rectangle.Empty;
						continue;
					}
					Size tabSize = page.TabRect.Size;
					if (tabSize.IsEmpty)
						continue;
					int lastIndent = (i == _pages.Count - 1 && _firstVisible == 0) || !fromFirstVisible ? endTabIndent : _scrollW * 2;
					lastIndent = UpdateTabIndentWithButtons(lastIndent);
					// Overflow happens when the tab would cross lastIndent from the near edge. For
					// example, location.X 100, tab width 90 and lastIndent 20 give 10, which is
					// less than 20, so the tab overflows.
					if ((_vert ? location.Y - tabSize.Height < lastIndent : location.X - tabSize.Width < lastIndent)
						&& (IsMultiLine || _sizeMode != TabSizeModeEnum.Fit))
					{
						if (IsMultiLine)
						{
							// If use multiline and scroll buttons, showing only tabs displayed by the rows
							if (MaxRowCount > 0 && _rows.Count >= (MaxRowCount - 1))
							{
								if (!fromFirstVisible)
								{
									fromFirstVisible = true;
									restart = true;
									break;
								}

								int freeSpace = GetTabFreeSpace(location, endTabIndent);
								if (freeSpace > Math.Min(tabSize.Height, tabSize.Width) || (i == 0 && freeSpace > lastIndent))
								{
									if (_vert)
									{
										tabSize.Height = freeSpace;
										location.Y -= tabSize.Height;
										page.TabRect = new Rectangle(location.X, location.Y, tabSize.Width, tabSize.Height);
									}
									else
									{
										tabSize.Width = freeSpace;
										location.X -= tabSize.Width;
										page.TabRect = new Rectangle(location.X, location.Y, tabSize.Width, tabSize.Height);
									}
									_visiblePageCount++;
									_lastVisible = i;
									if (i == _pages.Count - 1 && _firstVisible < i)
									{
										_lastNotFit = true;
									}
								}
								else
								{
									int lastRow = i - 1;
									if (_rows.Count > 0 && _rows[_rows.Count - 1].End <= lastRow)
									{
										_lastVisible = lastRow;

										if (freeSpace < 0)
										{
											C1DockingTabPage lastPage = _pages[_lastVisible];
											if (lastPage != null)
											{
												ResizeTab(lastPage, freeSpace);
											}
										}
									}
								}
								break;
							}
							else
							{
								if (MaxRowCount <= 0 && _sizeMode == TabSizeModeEnum.FillToEnd)
									FillTabsToEnd(rowStart, i - 1, start, location, false);

								location = start;
								if (!_vert)
									location.Y += _tabHeight * rowCount;
								else
									location.X += _tabHeight * rowCount;
								TabRow row = new TabRow(rowStart, i - 1);
								_rows.Add(row);
								// fit tab size
								if (rowStart == i - 1)
								{
									C1DockingTabPage pageToResize = _pages[rowStart];
									if (pageToResize != null)
									{
										int freeSpace = GetTabFreeSpace(pageToResize.TabRect.Location, endTabIndent);
										if (freeSpace < 0)
											ResizeTab(pageToResize, freeSpace);
									}
								}
								rowStart = i;
								rowCount++;
								goto Loop;
							}
						}
						else
						{
							int freeSpace = GetTabFreeSpace(location, endTabIndent);
							if (freeSpace > Math.Min(tabSize.Height, tabSize.Width) || (i == 0 && freeSpace > lastIndent))
							{
								if (!_vert)
								{
									tabSize.Width = freeSpace;
									_pages[i].TabRect = new Rectangle(location.X - tabSize.Width, location.Y, tabSize.Width, tabSize.Height);
								}
								else
								{
									tabSize.Height = freeSpace;
									page.TabRect = new Rectangle(location.X, location.Y - tabSize.Height, tabSize.Width, tabSize.Height);
								}
								_visiblePageCount++;
								_lastVisible = i;
								if (i == _pages.Count - 1 && _firstVisible < i)
								{
									_lastNotFit = true;
								}
							}
							else
								_lastVisible = i - 1;
							break;
						}
					}
				// The location is reduced before SetLocation, so each tab occupies [location,
				// location + length). Spacing is subtracted afterwards.
				Loop:
					_visiblePageCount++;
					if (!_vert)
						location.X -= tabSize.Width;
					else
						location.Y -= tabSize.Height;
					page.SetLocation(location);
					page.Row = rowCount;
					if (i == _selectedIndex)
						selectedRow = rowCount;

					if (!_vert)
						location.X -= spacing;
					else
						location.Y -= spacing;
				}
				if (restart)
					continue;

				// FillToEnd sizemode
				if (IsMultiLine && MaxRowCount > 1 && _sizeMode == TabSizeModeEnum.FillToEnd)
				{
					foreach (TabRow row in _rows)
					{
						if (row.End >= 0)
						{
							Rectangle rc = _pages[row.End].TabRect;
							Point loc = _vert ? new Point(rc.Left, rc.Top) : new Point(rc.Left, rc.Bottom);
							int startIdx = Math.Max(_firstVisible, row.Start);
							int end = Math.Min(_lastVisible, row.End);
							FillTabsToEnd(startIdx, end, start, loc, fromFirstVisible);
						}
					}
				}

				// hide tabs staying in the rest space
				for (int i = _lastVisible + 1; i < _pages.Count; i++)
				{
					_pages[i].TabRect = Rectangle.Empty;
				}

				_scrollActive = _pages.Count > 1 && (PrevActive() || NextActive());

				TabRow lastRow2 = new TabRow(rowStart, _pages.Count - 1);
				_rows.Add(lastRow2);

				bool inner = _rowCount != rowCount;
				_rowCount = rowCount;
				Point oldLocation = _tabsArea.Location;
				if (inner) // inner rects are changed because of change rows count
					CalcInnerRects();
				if (IsMultiLine)
				{
					if (!oldLocation.Equals(_tabsArea.Location))
						continue;
					if (_sizeMode == TabSizeModeEnum.FillToEnd)
						FillTabsToEnd(rowStart, _pages.Count - 1, start, location, fromFirstVisible);

					MoveSelectedTabToLastRow(selectedRow);
				}
				else if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
					FitTabs(location);
				else if (!_scrollActive && _sizeMode == TabSizeModeEnum.FillToEnd)
					FillTabsToEnd(0, _pages.Count - 1, start, location, false);
				break;
			} while (true);

			if (!IsMultiLine && !_scrollActive && _sizeMode != TabSizeModeEnum.FillToEnd && AlignTabs != StringAlignment.Near)
			{
				ApplyTabsAlign();
			}
			for (int i = 0; i < _pages.Count; i++)
			{
				CalcPageRects(_pages[i]);
			}
		}

		/// <summary>
		/// Fixed inset, in pixels, between a non-locked tab strip and the control's edges.
		/// </summary>
		internal int NonLockedSpacing
		{
			get
			{
				return 2;
			}
		}
		/// <summary>
		/// Runs only while docking and only with tabs. Visible tabs are laid end to end along the
		/// dock orientation with no spacing, starting from an inset chosen by the Dock side. The
		/// control is then resized to end at the last visible tab plus the inset.
		/// </summary>
		private void LayoutNonLocked()
		{
			if (!_docking || TabCount == 0)
				return;
			Size availableSize = _masterDock.GetAvaliableSize();
			int shiftingSize = _dockVert ? availableSize.Height : availableSize.Width;
			Point location = Point.Empty;
			switch (_masterDock.Dock)
			{
				case DockStyle.Left:
					location = new Point(0, NonLockedSpacing);
					break;
				case DockStyle.Bottom:
				case DockStyle.Right:
					location = new Point(NonLockedSpacing, NonLockedSpacing);
					break;
				case DockStyle.Top:
				case DockStyle.Fill:
					location = new Point(NonLockedSpacing, 0);
					break;
			}
			C1DockingTabPage lastVisiblePage = null;
			for (int i = 0; i < TabCount; i++)
			{
				Size size = _pages[i].TabRect.Size;
				if (!size.IsEmpty && _pages[i].TabVisible)
				{
					lastVisiblePage = _pages[i];
					_pages[i].SetLocation(location);
					if (!_dockVert)
						location.X += size.Width;
					else
						location.Y += size.Height;
				}
				CalcPageRects(_pages[i]);
			}
			// For example, with Left dock and vertical tabs of 24x60 and 24x80, the tabs sit at
			// (0,2) and (0,62), which gives a size of 26x144. If only 120 is available, the height
			// is clamped to 120 and FitButtons is called.
			if (lastVisiblePage != null)
			{
				Size ctrlSize = Size.Empty;
				switch (_masterDock.Dock)
				{
					case DockStyle.Top:
					case DockStyle.Left:
					case DockStyle.Fill:
						ctrlSize = new Size(lastVisiblePage.TabRect.Right + NonLockedSpacing, lastVisiblePage.TabRect.Bottom + NonLockedSpacing);
						break;
					case DockStyle.Right:
						ctrlSize = new Size(lastVisiblePage.TabRect.Right, lastVisiblePage.TabRect.Bottom + NonLockedSpacing);
						break;
					case DockStyle.Bottom:
						ctrlSize = new Size(lastVisiblePage.TabRect.Right + NonLockedSpacing, lastVisiblePage.TabRect.Bottom);
						break;
				}
				if ((_dockVert) ? ctrlSize.Height > shiftingSize : ctrlSize.Width > shiftingSize)
				{
					if (_dockVert)
						ctrlSize.Height = shiftingSize;
					else
						ctrlSize.Width = shiftingSize;
					FitButtons(ctrlSize);
				}
				if (ctrlSize.Width != Width || ctrlSize.Height != Height)
					Size = ctrlSize;
			}
		}

		/// <summary>
		/// Uses the bold font for every tab when _selectedTabBold is set, so a tab measures the
		/// same whether or not it is selected. Text wraps at 1024 pixels. The size gets 1 added and
		/// is then rounded, so 40.3x15.6 becomes 41x17. Null text is measured as empty.
		/// </summary>
		internal Size MeasureText(string text, Graphics g, StringFormat f)
		{
			if (text == null)
				text = "";
			Font font = _selectedTabBold ? _boldfont : this.Font;
			SizeF sz = g.MeasureString(text, font, 1024, f);
			return new Size((int)Math.Round(sz.Width + 1), (int)Math.Round(sz.Height + 1));
		}

		/// <summary>
		/// The control's text follows the selected page's caption, or the first page's caption when
		/// nothing is selected. It is empty when there are no pages or the index is past the end.
		/// </summary>
		private void SetText()
		{
			string txt = string.Empty;
			int idx = _selectedIndex >= 0 ? _selectedIndex : 0;
			if (_pages.Count == 1)
			{
				txt = _pages[0].CaptionText;
			}
			else if (idx < _pages.Count)
			{
				txt = _pages[idx].CaptionText;
			}
			base.Text = txt;
		}

		/// <summary>
		/// A hidden tab measures Size.Empty. Otherwise the size combines the text, the image and
		/// the padding according to the tab look and layout. A gap of _padding.X separates image
		/// and text only when there is an image, and the padding axes swap when the text runs
		/// vertically.
		/// </summary>
		private Size MeasureTabPage(Graphics g, C1DockingTabPage page)
		{
			Size tabSize = Size.Empty;
			if (!page.TabVisible)
				return tabSize;
			StringFormat stringFormat = GetStringFormat();
			Size textSize = MeasureText(page.Text, g, stringFormat);
			Size imageSize = (page.Image != null) ? new Size(_maxImage, _maxImage) : Size.Empty;
			bool vertical = (_locked && _vert) || (!_locked && _dockVert);
			// Text is horizontal on a horizontal strip when the direction is Horizontal or Auto.
			// On a vertical strip it is horizontal only when Horizontal is set explicitly.
			bool isTextHorizontal = (!vertical && (_textDirection == TabTextDirectionEnum.Horizontal || _textDirection == TabTextDirectionEnum.Auto)) ||
			(vertical && _textDirection == TabTextDirectionEnum.Horizontal);
			switch (_tabLook)
			{
				case ButtonLookFlags.Default:
				case ButtonLookFlags.TextAndImage:
					int tst = (imageSize.IsEmpty) ? 0 : _padding.X;
					bool isTextImg = TabLayoutInternal == ButtonLayoutEnum.TextOnLeft || TabLayoutInternal == ButtonLayoutEnum.TextOnRight;

					// For example, with text on the left, horizontal text of 50x15, image 16 and
					// padding (4,3), the width is 50+4+16+8 = 78 and the height is max(15,16)+6 =
					// 22.
					if (isTextImg && isTextHorizontal)
						tabSize = new Size(textSize.Width + tst + imageSize.Width + _padding.X * 2, Math.Max(textSize.Height, imageSize.Height) + _padding.Y * 2);
					else if (!isTextImg && isTextHorizontal)
					{
						tabSize = new Size(Math.Max(textSize.Width, imageSize.Width) + _padding.X * 2, textSize.Height + tst + imageSize.Height + _padding.Y * 2);
					}
					else if (isTextImg)
					{
						tabSize = new Size(Math.Max(textSize.Width, imageSize.Width) + _padding.Y * 2, textSize.Height + tst + imageSize.Height + _padding.X * 2);
					}
					else
						tabSize = new Size(textSize.Width + tst + imageSize.Width + _padding.Y * 2, Math.Max(textSize.Height, imageSize.Height) + _padding.X * 2);
					break;
				case ButtonLookFlags.Image:
					if (vertical)
						tabSize = new Size(_maxImage + _padding.Y * 2, _maxImage + _padding.X * 2);
					else
						tabSize = new Size(_maxImage + _padding.X * 2, _maxImage + _padding.Y * 2);
					break;
				case ButtonLookFlags.Text:
					if (isTextHorizontal)
						tabSize = new Size(textSize.Width + _padding.X * 2, textSize.Height + _padding.Y * 2);
					else
						tabSize = new Size(textSize.Width + _padding.Y * 2, textSize.Height + _padding.X * 2);
					break;
			}
			// A close box adds _scrollW along the tab length, but only on locked controls that
			// allow closing, and either for every page or only for the selected one.
			if (((CloseBox == CloseBoxPositionEnum.ActivePage && page.IsSelected)
				|| CloseBox == CloseBoxPositionEnum.AllPages) && CanCloseTabs && _locked)
			{
				if (vertical)
					tabSize.Height += _scrollW;
				else
					tabSize.Width += _scrollW;
			}

			// A positive _itemSize.Width fixes the tab length. In User mode on a locked control,
			// the MeasureTab event can then replace the length with its own Width.
			if (this._itemSize.Width > 0)
			{
				if (vertical)
					tabSize.Height = _itemSize.Width;
				else
					tabSize.Width = _itemSize.Width;
			}

			if (_sizeMode == TabSizeModeEnum.User && _locked)
			{
				MeasureTabEventArgs measureArgs = new MeasureTabEventArgs(g, page, vertical ? tabSize.Height : tabSize.Width);
				OnMeasureTab(measureArgs);
				if (vertical)
					tabSize.Height = measureArgs.Width;
				else
					tabSize.Width = measureArgs.Width;
			}
			return tabSize;
		}
		#endregion

	}
}
