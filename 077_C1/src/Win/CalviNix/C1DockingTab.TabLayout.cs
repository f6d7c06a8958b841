/*
 * Computes the geometry of the tab strip for this part of C1DockingTab: each page's TabRect and
 * Row, the text, image and close-box rectangles inside each tab, and the rectangles of the strip's
 * close, menu and scroll buttons. LayoutTabs is the main pass for the control's own strip. It
 * places tabs in one or more rows using the sizes already held in each page's TabRect, then calls
 * ScaleTabRow, ShrinkTabsToFit, ExchangeRowPositions or AlignTabRow depending on the mode, and
 * finally LayoutTabContent for every page. LayoutDockedTabStrip is a separate pass used when the
 * control hosts a dock's strip; it resizes the control to fit its tabs and calls
 * DistributeTabSizes when they overflow. The methods share fields such as stripBounds, rowRanges,
 * rowCount, visibleTabCount, firstTabIndex, lastTabIndex and showScrollButtons, and LayoutButtons
 * reads the showScrollButtons value left by the last LayoutTabs pass.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix {
	/// <summary>
	/// The C1DockingTab is an advanced tab control that allows docking of internal tabs
	/// in Outlook-style when used by the CalviNixDock component.
	/// </summary>
	public partial class C1DockingTab : Control, ISupportInitialize, IStyledControl, IDockHost, ILayoutNode, Docking.Drawing.ITabPainterSettings, Docking.Drawing.ITabVisualState, Docking.Drawing.IFontOwner, C1Themes.Shared.IC1ThemeControl, C1Themes.Shared.IThemeElement {
		#region Methods
		/// <summary>
		/// Places the tabs of the strip and sets each page's TabRect and Row, then aligns them and
		/// lays out their text and image. Tabs are placed forward from the start of the strip:
		/// each tab is located at pt, which then advances by the tab's width and the spacing.
		/// </summary>
		private void LayoutTabs() {
			// With an empty strip area nothing is placed, and every page keeps the rectangle it
			// already had.
			if (stripBounds.IsEmpty)
				return;

			Point pt;
			int saveMW, saveMH, spacing;
			Point point;
			bool rowsExchanged = false;

			// The whole pass repeats only in multi-row mode, when a change in row count made
			// UpdateStripBounds move the strip origin; every position computed so far was relative
			// to the old origin.
			while (true) {
				// get start point
				pt = stripBounds.Location;

				// saveMW is the inset before the first tab and saveMH the reserve at the far end;
				// both grow by 2 pixels when useBorderInset is set.
				saveMW = Renderer.GetBorderWidth(this) + (useBorderInset ? 2 : 0);
				saveMH = Renderer.GetBorderHeight(this) + (useBorderInset ? 2 : 0);
				spacing = TabsSpacing;

				if (isVertical)
					pt.Y += saveMW;
				else
					pt.X += saveMW;

				// For Top and Left alignments, tabStripOffset shifts the first row across the
				// direction in which the tabs run.
				if (tabAlignment == TabAlignment.Top)
					pt.Y += tabStripOffset;
				else if (tabAlignment == TabAlignment.Left)
					pt.X += tabStripOffset;

				// point keeps the start of the first row, so each new row restarts from it and
				// ScaleTabRow can measure a row's length from it.
				point = pt;

				// Rows are numbered from 1; oldRow is the row being filled, and selectedRow
				// records the row that holds selectedIndex for ExchangeRowPositions.
				int oldRow = 1;
				int selectedRow = 1;
				visibleTabCount = 0;
				lastTabIndex = Pages.Count - 1;
				// A firstTabIndex beyond the last page resets the scroll position to page 0.
				if (firstTabIndex > Pages.Count - 1)
					firstTabIndex = 0;
				lastTabOverflow = false;
				rowRanges.Clear();

				int rowStart = 0;
				// Pages scrolled off before firstTabIndex get an empty TabRect, which AlignTabRow,
				// ShrinkTabsToFit and LayoutTabContent skip.
				for (int j = 0; j < firstTabIndex; j++) {
					Pages[j].TabRect = Rectangle.Empty;
				}
				for (int i = firstTabIndex; i < Pages.Count; i++) {
					if (Pages[i] != null) {
						// The length used is the page's current TabRect size; a page whose size is
						// empty is skipped entirely: it is not counted, not moved and gets no row.
						Size oldSize = Pages[i].TabRect.Size;
						if (!oldSize.IsEmpty) {
							// bound is the reserve at the strip's end. It is only the border
							// reserve for the last page when nothing is scrolled, or in multi-row
							// mode; otherwise it is room for two scroll buttons. The close button
							// adds to it when shown, and so does the menu button outside multi-row
							// mode.
							int bound = (i == Pages.Count - 1 && firstTabIndex == 0) || multiRow ? saveMH : buttonSize * 2;
							if (closeBoxEnabled && !buttonsHidden) bound += buttonSize;
							if (showMenuButton && !buttonsHidden && !multiRow) bound += buttonSize;
							// A tab overflows when its far edge would pass the strip's end minus
							// bound. In single-row Fit mode nothing is wrapped or cut here,
							// because ShrinkTabsToFit narrows the tabs afterwards.
							if ((isVertical
									? pt.Y + oldSize.Height > stripBounds.Bottom - bound
									: pt.X + oldSize.Width > stripBounds.Right - bound)
								&& (multiRow || !(tabSizeMode == TabSizeModeEnum.Fit))
							) {
								// In multi-row mode the overflowing tab opens a new row. The
								// finished row is stretched in FillToEnd mode, pt returns to the
								// row start and moves across by rowSpacing times the rows so far
								// (with rowSpacing 20, row 2 starts 20 and row 3 40 past point),
								// and the finished row's index range is stored.
								if (multiRow) {
									if (tabSizeMode == TabSizeModeEnum.FillToEnd)
										ScaleTabRow(rowStart, i - 1, point, pt);

									pt = point;
									if (!isVertical)
										pt.Y += rowSpacing * oldRow;
									else
										pt.X += rowSpacing * oldRow;

									TabRowRange row = new TabRowRange(rowStart, i - 1);
									rowRanges.Add(row);
									rowStart = i;
									oldRow++;
								} else {
									// For a single row, the reserve is recomputed with room for
									// the scroll buttons whenever more than one page exists, and
									// no page after this one is placed.
									bound = Pages.Count > 1 ? buttonSize * 2 : saveMH;
									if (closeBoxEnabled && !buttonsHidden) bound += buttonSize;
									if (showMenuButton && !buttonsHidden) bound += buttonSize;

									int ext = isVertical ? stripBounds.Bottom - bound - pt.Y : stripBounds.Right - bound - pt.X;
									// The overflowing tab is kept but cut to the space left, as
									// long as that is more than its smaller side. The first page
									// is also kept when the space is larger than the reserve, so
									// at least one tab shows. For example, with 120 pixels left
									// before the reserve and a tab of 150x20, the tab is cut to 120 wide.
									if (ext > Math.Min(oldSize.Height, oldSize.Width) || (i == 0 && ext > bound)) {
										if (!isVertical)
											oldSize.Width = ext;
										else
											oldSize.Height = ext;
										Pages[i].TabRect = new Rectangle(pt.X, pt.Y, oldSize.Width, oldSize.Height);

										// The cut tab becomes the last visible one.
										// lastTabOverflow records that the final page is shown cut
										// while earlier pages are scrolled away.
										visibleTabCount++;
										lastTabIndex = i;
										if (i == Pages.Count - 1 && firstTabIndex < i)
											lastTabOverflow = true;
										break;
									}
									// When the overflowing tab cannot be kept, the previous page
									// is the last visible one and placement stops.
									lastTabIndex = i - 1;
									break;
								}
							}

							// The tab is counted and moved to pt, then pt advances past its length
							// and the spacing; Row stores its row number.
							visibleTabCount++;
							// update tab position
							Pages[i].SetTabLocation(pt);
							if (!isVertical)
								pt.X += oldSize.Width;
							else
								pt.Y += oldSize.Height;

							Pages[i].Row = oldRow;

							if (i == selectedIndex)
								selectedRow = oldRow;

							if (!isVertical)
								pt.X += spacing;
							else
								pt.Y += spacing;
						}
					}
				}

				// Pages after the last visible one get empty rectangles so that the later passes
				// skip them.
				for (int i = lastTabIndex + 1; i < Pages.Count; i++)
					Pages[i].TabRect = Rectangle.Empty;

				// Scroll buttons are shown only with more than one page and when scrolling is
				// possible in at least one direction.
				showScrollButtons = Pages.Count > 1 && (CanScrollBack() || CanScrollForward());

				// The final row runs from rowStart to the last page; in single-row mode this is
				// the only range stored.
				TabRowRange lastRow = new TabRowRange(rowStart, Pages.Count - 1);
				rowRanges.Add(lastRow);

				// When the row count differs from the previous pass, UpdateStripBounds recomputes
				// the strip. The origin is saved first so that a moved origin can be detected.
				var rowCountChanged = !(rowCount == oldRow);
				rowCount = oldRow;

				Point location = stripBounds.Location;

				// new layout
				if (rowCountChanged)
					UpdateStripBounds();

				// In multi-row mode a moved origin restarts the pass. Otherwise the last row is
				// stretched in FillToEnd mode and the selected row is swapped into place, and
				// rowsExchanged skips the single-row adjustments below.
				if (multiRow) {
					if (location != stripBounds.Location)
						continue;

					if (tabSizeMode == TabSizeModeEnum.FillToEnd)
						ScaleTabRow(rowStart, Pages.Count - 1, point, pt);

					ExchangeRowPositions(selectedRow);
					rowsExchanged = true;
				}
				break;
			}

			// Fit mode shrinks tabs only when more than one is visible; FillToEnd stretches all
			// pages only when no scroll buttons are needed.
			if (!rowsExchanged) {
				if (tabSizeMode == TabSizeModeEnum.Fit && visibleTabCount > 1)
					ShrinkTabsToFit(pt);
				else if (!showScrollButtons && tabSizeMode == TabSizeModeEnum.FillToEnd)
					ScaleTabRow(0, Pages.Count - 1, point, pt);
			}

			// Shifting for Center or Far alignment applies only to a single unscrolled row that
			// was not already stretched to the end.
			if (!multiRow && !showScrollButtons && tabSizeMode != TabSizeModeEnum.FillToEnd && AlignTabs != StringAlignment.Near)
				AlignTabRow();

			// Inner text and image rectangles depend on the final TabRect, so they are computed
			// last.
			for (int i = 0; i < Pages.Count; i++)
				LayoutTabContent(Pages[i]);
		}

		/// <summary>
		/// Lays out the tabs along the hosting dock.
		/// </summary>
		private void LayoutDockedTabStrip() {
			// Runs only when this control hosts a dock's tab strip and has at least one tab.
			if (!hostsTabStrip || TabCount == 0)
				return;

			// remainingSpace is the length the dock host offers along the strip.
			int remainingSpace = dockIsVertical ? dockHost.AvailSize.Height : dockHost.AvailSize.Width;

			Point point = Point.Empty;

			// The start point leaves a 2-pixel margin that depends on the dock side: Left indents
			// only from the top, Fill and Top only from the left, and Right and Bottom from both.
			switch (dockHost.Dock) {
				case DockStyle.Left:
					point = new Point(0, 2);
					break;

				case DockStyle.Right:
				case DockStyle.Bottom:
					point = new Point(2, 2);
					break;

				case DockStyle.Fill:
				case DockStyle.Top:
					point = new Point(2, 0);
					break;
			}

			// tabPage ends as the last visible page with a size, and its far corner sets the size
			// the control needs.
			C1DockingTabPage tabPage = null;

			// layout the panes
			for (int i = 0; i < TabCount; i++) {
				Size oldSize = Pages[i].TabRect.Size;

				// Hidden or unsized pages do not advance point and keep their rectangle, but their
				// content layout is still refreshed.
				if (!oldSize.IsEmpty && Pages[i].TabVisible) {
					tabPage = this.Pages[i];
					Pages[i].SetTabLocation(point);

					if (!dockIsVertical)
						point.X += oldSize.Width;
					else
						point.Y += oldSize.Height;
				}

				LayoutTabContent(Pages[i]);	// update text/image rect
			}

			// do we need to be resized?
			if (tabPage != null) {
				// The needed size adds a 2-pixel margin past the last tab. For example, on a Left
				// dock a last tab ending at (30, 200) gives 32x202. Right docks omit the width
				// margin and Bottom docks omit the height margin.
				Size newSize = Size.Empty;

				switch (dockHost.Dock) {
					case DockStyle.Left:
					case DockStyle.Top:
					case DockStyle.Fill:
						newSize = new Size(tabPage.TabRect.Right + 2, tabPage.TabRect.Bottom + 2);
						break;

					case DockStyle.Right:
						newSize = new Size(tabPage.TabRect.Right, tabPage.TabRect.Bottom + 2);
						break;

					case DockStyle.Bottom:
						newSize = new Size(tabPage.TabRect.Right + 2, tabPage.TabRect.Bottom);
						break;
				}

				// If the tabs are longer than the dock allows, the length is clipped and the
				// visible tabs share it equally through DistributeTabSizes.
				if (dockIsVertical ? (newSize.Height > remainingSpace) : (newSize.Width > remainingSpace)) {
					// limit to the remaining available space
					if (dockIsVertical)
						newSize.Height = remainingSpace;
					else
						newSize.Width = remainingSpace;

					DistributeTabSizes(newSize);	// handle layout
				}

				// if size has changed, apply it
				if (newSize.Width != Width || newSize.Height != Height) {
					Size = newSize;
				}
			}
		}

		/// <summary>
		/// Measures text with the custom font when enabled, otherwise with Font, wrapping at 1024
		/// pixels. One pixel is added to each side before rounding, so 40.3x13.6 becomes 41x15.
		/// Null text is measured as empty.
		/// </summary>
		internal Size MeasureText(string text, System.Drawing.Graphics graphics, System.Drawing.StringFormat stringFormat) {
			if (text == null)
				text = string.Empty;
			Font fnt = (useCustomFont ? customFont : Font);
			System.Drawing.SizeF sizef = graphics.MeasureString(text, fnt, 1024, stringFormat);
			return new Size((int)Math.Round(sizef.Width + 1.0f), (int)Math.Round(sizef.Height + 1.0f));
		}

		/// <summary>
		/// Sets the control's Text to the caption of the selected page, or of page 0 when nothing
		/// is selected; with no pages it is empty.
		/// </summary>
		private void UpdateCaptionText() {
			string caption = string.Empty;
			int index = selectedIndex >= 0 ? selectedIndex : 0;
			if (Pages.Count == 1)
				caption = Pages[0].CaptionText;
			else if (index < Pages.Count)
				caption = Pages[index].CaptionText;
			base.Text = caption;
		}

		/// <summary>
		/// Returns size required for tab layout
		/// </summary>
		private Size MeasureTabSize(Graphics graphics, C1DockingTabPage page) {
			// Hidden pages measure as Size.Empty.
			Size result = Size.Empty;
			if (!page.TabVisible)
				return result;

			StringFormat strfmt = GetTabStringFormat();
			Size sizeText = MeasureText(page.Text, graphics, strfmt);
			Size sizeImage = (page.Image == null) ? Size.Empty : new Size(imageSize, imageSize);

			// vertical means the tabs run vertically, judged by isVertical in compact layout and
			// by the dock orientation otherwise. horizontal means the text is drawn unrotated: in
			// a horizontal strip for Horizontal or Auto direction, and in a vertical strip only
			// for Horizontal.
			bool vertical = (compactLayout && isVertical) || (!compactLayout && dockIsVertical);
			bool horizontal = !vertical && (textDirection == TabTextDirectionEnum.Horizontal || textDirection == TabTextDirectionEnum.Auto) || vertical && textDirection == TabTextDirectionEnum.Horizontal;

			switch(tabLookFlags) {
			case ButtonLookFlags.Default:
			case ButtonLookFlags.TextAndImage:
				// The gap between text and image exists only when the page has an image.
				var imgposGap = sizeImage.IsEmpty ? 0 : tabPadding.X;
				bool textposHor = TabLayoutInternal == ButtonLayoutEnum.TextOnLeft
					|| TabLayoutInternal == ButtonLayoutEnum.TextOnRight;
				// The four cases combine text beside or above/below the image with unrotated or
				// rotated text; rotated text swaps the roles of padding X and Y. For example, text
				// 50x15, a 16-pixel image and padding (4,2), with text beside and unrotated, give
				// 50+4+16+8 = 78 by max(15,16)+4 = 20.
				if (textposHor && horizontal) {
					result = new Size(sizeText.Width + imgposGap + sizeImage.Width + tabPadding.X * 2, Math.Max(sizeText.Height, sizeImage.Height) + tabPadding.Y * 2);
				}
				else if (!textposHor && horizontal) {
					result = new Size(Math.Max(sizeText.Width, sizeImage.Width) + tabPadding.X * 2, sizeText.Height + imgposGap + sizeImage.Height + tabPadding.Y * 2);
				}
				else if (textposHor) {
					result = new Size(Math.Max(sizeText.Width, sizeImage.Width) + tabPadding.Y * 2, sizeText.Height + imgposGap + sizeImage.Height + tabPadding.X * 2);
				}
				else {
					result = new Size(sizeText.Width + imgposGap + sizeImage.Width + tabPadding.Y * 2, Math.Max(sizeText.Height, sizeImage.Height) + tabPadding.X * 2);
				}
				break;
			// An image-only tab is the square image plus padding, with padding axes swapped when
			// vertical.
			case ButtonLookFlags.Image:
				if (vertical) {
					result = new Size(imageSize + tabPadding.Y * 2, imageSize + tabPadding.X * 2);
				}
				else {
					result = new Size(imageSize + tabPadding.X * 2, imageSize + tabPadding.Y * 2);
				}
				break;
			case ButtonLookFlags.Text:
				if (horizontal) {
					result =  new Size(sizeText.Width + tabPadding.X * 2, sizeText.Height + tabPadding.Y * 2);
				}
				else {
					result =  new Size(sizeText.Width + tabPadding.Y * 2, sizeText.Height + tabPadding.X * 2);
				}
				break;
			}
			// In compact layout a tab that shows a close box is longer by buttonSize along the
			// strip.
			if (CloseBox == CloseBoxPositionEnum.ActivePage && page.IsSelected || CloseBox == CloseBoxPositionEnum.AllPages) {
				if (CanCloseTabs && compactLayout) {
					if (vertical) {
						result.Height += buttonSize;
					}
					else {
						result.Width += buttonSize;
					}
				}
			}
			// A positive fixedTabSize.Width replaces the tab's length along the strip; the cross
			// size stays as measured.
			if (fixedTabSize.Width > 0) {
				if (vertical) {
					result.Height = fixedTabSize.Width;
				}
				else {
					result.Width = fixedTabSize.Width;
				}
			}
			// In User mode with compact layout, the MeasureTab event receives the measured length,
			// and the Width it returns becomes the tab's length.
			if (tabSizeMode == TabSizeModeEnum.User && compactLayout) {
				// ask user for autoSize
				MeasureTabEventArgs e = new MeasureTabEventArgs(graphics, page, vertical ? result.Height : result.Width);

				OnMeasureTab(e);

				if (vertical) {
					result.Height = e.Width;
				}
				else {
					result.Width = e.Width;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Calculates text and image position.
		/// </summary>
		private void LayoutTabContent(C1DockingTabPage page) {
			// Both rectangles are cleared first, so a page with an empty tab ends with empty inner
			// rectangles.
			page.ImgRect = Rectangle.Empty;
			page.TxtRect = Rectangle.Empty;

			if (page.TabRect.IsEmpty)
				return;
			Rectangle contentRect = page.TabRect;

			// In compact layout the border is trimmed from the two ends of the tab along the
			// strip; Left alignment takes borderBounds.Y from the top and Right takes
			// borderBounds.X.
			Point borderBounds = Renderer.GetBorderBounds(rowSpacing);

			bool vertical = (compactLayout && isVertical) || (!compactLayout && dockIsVertical);
			if (compactLayout) {
				if (tabAlignment == TabAlignment.Left) {
					contentRect.Y += borderBounds.Y; // border
					contentRect.Height -= borderBounds.X + borderBounds.Y;
				}
				else if (tabAlignment == TabAlignment.Right) {
					contentRect.Y += borderBounds.X;
					contentRect.Height -= borderBounds.X + borderBounds.Y;
				}
				else {
					contentRect.X += borderBounds.X;
					contentRect.Width -= borderBounds.X + borderBounds.Y;
				}
			}
			// useCarp is true when text is drawn rotated relative to the tab's length: in a
			// vertical strip unless the direction is Horizontal, and in a horizontal strip for
			// VerticalLeft or VerticalRight. In that case padding X applies vertically.
			bool useCarp = vertical && textDirection != TabTextDirectionEnum.Horizontal || !vertical && (textDirection == TabTextDirectionEnum.VerticalLeft || textDirection == TabTextDirectionEnum.VerticalRight);

			if (useCarp) {
				contentRect.Inflate(-tabPadding.Y, -tabPadding.X);
			}
			else {
				contentRect.Inflate(-tabPadding.X, -tabPadding.Y);
			}

			// Padding larger than the tab would give negative sizes, so they are clamped to zero.
			if (contentRect.Width < 0)
				contentRect.Width = 0;
			if (contentRect.Height < 0)
				contentRect.Height = 0;

			// imageGap is the image side plus its spacing; boundingSize is the image side capped
			// by the content's smaller dimension.
			int imageGap = page.Image==null ? 0 : imageSize + tabPadding.X;
			int boundingSize = Math.Min(imageSize, Math.Min(contentRect.Width, contentRect.Height));

			bool textAlignmentStretched = true;
			// When the content is too short for the text (under textGap+10 rotated or textGap+4
			// otherwise), TxtRect stays empty; for example, width 20 with textGap 20 gives 20 <
			// 24.
			int textGap = TabLayoutInternal == ButtonLayoutEnum.TextOnLeft || TabLayoutInternal == ButtonLayoutEnum.Auto ? imageGap : tabPadding.X;
			if (useCarp) {
				if (contentRect.Height < textGap + 10)
					textAlignmentStretched = false; // text wont fit
			}
			else if (contentRect.Width < textGap + 4)
				textAlignmentStretched = false; // text wont fit

			// The close box is cut from the content: at the top for a Left-aligned vertical strip,
			// at the bottom for other vertical strips, and as a full-height box at the right end
			// in a horizontal strip.
			if (page.HasCloseBox && compactLayout) {
				if (vertical) {
					if (Alignment == TabAlignment.Left) {
						page.CloseRectTab = new Rectangle(contentRect.Left, contentRect.Top, buttonSize, buttonSize);
						contentRect = new Rectangle(contentRect.Left, contentRect.Top + buttonSize, contentRect.Width, contentRect.Height - buttonSize);
					}
					else {
						page.CloseRectTab = new Rectangle(contentRect.Left, contentRect.Bottom - buttonSize, buttonSize, buttonSize);
						contentRect = new Rectangle(contentRect.Left, contentRect.Top, contentRect.Width, contentRect.Height - buttonSize);
					}
				}
				else {
					page.CloseRectTab = new Rectangle(contentRect.Right - buttonSize, contentRect.Top, buttonSize, contentRect.Height);
					contentRect = new Rectangle(contentRect.Left, contentRect.Top, contentRect.Width - page.CloseRectTab.Width, contentRect.Height);
				}
			}

			// Text-and-image tabs split the content by layout. In rotated cases the image goes at
			// the top or the bottom, depending on whether the text reads VerticalLeft (or Auto on
			// a Left strip). The image gets boundingSize along the split and the text takes the
			// rest less imageGap.
			switch(tabLookFlags) {
			case ButtonLookFlags.Default:
			case ButtonLookFlags.TextAndImage:
				switch(TabLayoutInternal) {
				case ButtonLayoutEnum.TextOnLeft:
					if (useCarp) {
						if (tabAlignment == TabAlignment.Left && textDirection == TabTextDirectionEnum.Auto || textDirection == TabTextDirectionEnum.VerticalLeft) {
							if (page.Image != null && boundingSize > 0) {
								page.ImgRect = new Rectangle(contentRect.Left, contentRect.Top, contentRect.Width, boundingSize);
							}
							if (textAlignmentStretched) {
								page.TxtRect = new Rectangle(contentRect.Left, contentRect.Top + imageGap, contentRect.Width, contentRect.Height  - imageGap);
							}
						}
						else {
							if (page.Image != null && boundingSize > 0) {
								page.ImgRect = new Rectangle(contentRect.Left, contentRect.Bottom - imageGap, contentRect.Width, boundingSize);
							}
							if (textAlignmentStretched) {
								page.TxtRect = new Rectangle(contentRect.Left, contentRect.Top, contentRect.Width, contentRect.Height - imageGap);
							}
						}
					}
					else {
						if (page.Image != null && boundingSize > 0) {
							page.ImgRect = new Rectangle(contentRect.Right - imageGap, contentRect.Top, boundingSize, contentRect.Height);
						}
						if (textAlignmentStretched) {
							page.TxtRect = new Rectangle(contentRect.Left, contentRect.Top, contentRect.Width - imageGap, contentRect.Height);
						}
					}
					break;
				case ButtonLayoutEnum.TextOnRight:
					if (useCarp) {
						if (tabAlignment==TabAlignment.Left && textDirection == TabTextDirectionEnum.Auto || textDirection == TabTextDirectionEnum.VerticalLeft) {
							if (page.Image != null && boundingSize > 0) {
								page.ImgRect = new Rectangle(contentRect.Left, contentRect.Bottom - imageGap, contentRect.Width, boundingSize);
							}

							if (textAlignmentStretched) {
								page.TxtRect = new Rectangle(contentRect.Left, contentRect.Top, contentRect.Width, contentRect.Height - imageGap);
							}
						}
						else {
							if (page.Image != null && boundingSize > 0) {
								page.ImgRect = new Rectangle(contentRect.Left, contentRect.Top, contentRect.Width, boundingSize);
							}
							if (textAlignmentStretched) {
								page.TxtRect = new Rectangle(contentRect.Left, contentRect.Top + imageGap, contentRect.Width, contentRect.Height - imageGap);
							}
						}
					}
					else {
						if (page.Image != null && boundingSize > 0) {
							page.ImgRect = new Rectangle(contentRect.Left, contentRect.Top, boundingSize, contentRect.Height);
						}
						if (textAlignmentStretched) {
							page.TxtRect = new Rectangle(contentRect.Left + imageGap, contentRect.Top, contentRect.Width - imageGap, contentRect.Height);
						}
					}
					break;
				case ButtonLayoutEnum.TextAbove:
					if (useCarp) {
						if (page.Image != null && boundingSize > 0) {
							page.ImgRect = new Rectangle(contentRect.Right - boundingSize, contentRect.Top + (contentRect.Height  - boundingSize) / 2, boundingSize, boundingSize);
						}

						if (textAlignmentStretched) {
							page.TxtRect = new Rectangle(contentRect.Left, contentRect.Top, contentRect.Width - imageGap, contentRect.Height);
						}
					}
					else {
						if (page.Image != null && boundingSize > 0) {
							page.ImgRect = new Rectangle(contentRect.Left  + (contentRect.Width - boundingSize) / 2, contentRect.Bottom - boundingSize, boundingSize, boundingSize);
						}
						if (textAlignmentStretched) {
							page.TxtRect = new Rectangle(contentRect.Left, contentRect.Top, contentRect.Width, contentRect.Height - imageGap);
						}
					}
					break;
				case ButtonLayoutEnum.TextBelow:
					if (useCarp) {
						if (page.Image != null && boundingSize > 0) {
							page.ImgRect = new Rectangle(contentRect.Left, contentRect.Top + (contentRect.Height - boundingSize) / 2, boundingSize, boundingSize);
						}

						if (textAlignmentStretched) {
							page.TxtRect = new Rectangle(contentRect.Left + imageGap, contentRect.Top, contentRect.Width - imageGap, contentRect.Height);
						}
					}
					else {
						if (page.Image != null && boundingSize > 0) {
							page.ImgRect = new Rectangle(contentRect.Left + (contentRect.Width - boundingSize) / 2, contentRect.Top, boundingSize, boundingSize);
						}
						if (textAlignmentStretched) {
							page.TxtRect = new Rectangle(contentRect.Left, contentRect.Top + imageGap, contentRect.Width, contentRect.Height - imageGap);
						}
					}
					break;
				}
				break;
			// Image-only and text-only tabs use the whole content rectangle.
			case ButtonLookFlags.Image:
				page.ImgRect = contentRect;
				break;
			case ButtonLookFlags.Text:
				page.TxtRect = contentRect;
				break;
			}
		}

		/// <summary>
		/// Shifts the tabs within the strip based on AlignTabs.
		/// </summary>
		private void AlignTabRow() {
			// Shifts every non-empty tab by the leftover space after the last page's tab. For
			// example, with the strip right at 500, the last tab ending at 300, saveMW 2 and
			// saveMH 18, Far shifts by 182 and Center by (200-2-18)/2 = 90.
			if (AlignTabs == StringAlignment.Near || Pages.Count == 0)
				return;

			// how much space is left?
			int size;
			if (isVertical)
				size = stripBounds.Bottom - Pages[Pages.Count - 1].TabRect.Bottom;
			else
				size = stripBounds.Right - Pages[Pages.Count - 1].TabRect.Right;

			// calculate offset required to align tabs
			int saveMW = Renderer.GetBorderWidth(this) + (useBorderInset ? 2 : 0);
			int saveMH = Renderer.GetBorderHeight(this) + (useBorderInset ? 2 : 0);
			if (closeBoxEnabled && !buttonsHidden)
				saveMH += buttonSize;
			if (showMenuButton && !buttonsHidden && !multiRow)
				saveMH += buttonSize;

			if (AlignTabs == StringAlignment.Far) {
				size -= saveMH;
			} else {
				size = (size - saveMW - saveMH) / 2;
			}

			// and adjust all tabs
			for (int i = Pages.Count - 1; i >= 0; i--) {
				Rectangle rect = Pages[i].TabRect;

				if (rect.IsEmpty)
					continue;

				if (isVertical)
					rect.Y += size;
				else
					rect.X += size;

				Pages[i].TabRect = rect;
			}
		}
		
		/// <summary>
		/// Narrows tabs so they fit the strip. point is the end position reached by LayoutTabs, and
		/// a nonzero fitsize (an equal share of the usable length) is set only when that end passed
		/// the reserve.
		/// </summary>
		private void ShrinkTabsToFit(Point point) {
			int saveMW = Renderer.GetBorderWidth(this) + (useBorderInset ? 2 : 0);
			int saveMH = Renderer.GetBorderHeight(this) + (useBorderInset ? 2 : 0);
			if (closeBoxEnabled && !buttonsHidden && !multiRow)
				saveMH += buttonSize;
			if (showMenuButton && !buttonsHidden && !multiRow)
				saveMH += buttonSize;

			int remainingSpace = isVertical ? stripBounds.Height - saveMW - saveMH : stripBounds.Width - saveMW - saveMH;

			int fitsize = 0;
			if (isVertical) {
				if (point.Y > stripBounds.Height - saveMH)
					fitsize = (stripBounds.Height - saveMW -saveMH) / visibleTabCount;
			} else if (point.X > stripBounds.Width - saveMH)
				fitsize = (stripBounds.Width - saveMW - saveMH) / visibleTabCount;

			int validTabs = visibleTabCount;

			// Tabs already no longer than the share are exempted with MissIt, their length is
			// returned to the pool, the share is recomputed and the scan restarts. With 300 pixels
			// and tabs of 50, 200 and 200, the share goes from 100 to 125, giving 50, 125 and 125.
			bool restart = true;
			while (restart) {
				restart = false;

				for (int i = 0; i < Pages.Count; i++) {
					Rectangle rect = Pages[i].TabRect;

					if (rect.IsEmpty || rect.Height <= 0 || rect.Width <= 0)
						continue;

					int size = isVertical ? rect.Height : rect.Width;

					if (size <= fitsize && validTabs > 1 && !Pages[i].MissIt) {
						remainingSpace -= size;
						validTabs--;
						Pages[i].MissIt = true;
						fitsize = remainingSpace / validTabs;

						if (i >= Pages.Count - 1)
							break;

						restart = true;
						break;
					}
				}
			}

			// A zero share means nothing overflowed, so the tabs are left as placed.
			if (fitsize == 0)
				return;

			// Each tab is capped at the share and packed right after the previous page's tab
			// without spacing, and MissIt is reset for the next pass.
			for (int i = 0; i < Pages.Count; i++) {
				Rectangle rect = Pages[i].TabRect;

				if (!rect.IsEmpty) {
					if (isVertical) {
						if (rect.Height > fitsize)
							rect.Height = fitsize;
						if (i > 0)
							rect.Y = Pages[i - 1].TabRect.Bottom;
					} else {
						if (rect.Width > fitsize)
							rect.Width = fitsize;
						if (i > 0)
							rect.X = Pages[i - 1].TabRect.Right;
					}
					Pages[i].TabRect = rect;
					Pages[i].MissIt = false;
				}
			}
		}

		/// <summary>
		/// Gives every visible tab an equal share of the length, for example 300/4 = 75, packed end
		/// to end from the first tab's position; other pages get empty rectangles. A share of zero
		/// leaves the tabs unchanged.
		/// </summary>
		private void DistributeTabSizes(Size size) {
			int adjust;
			if (dockIsVertical)
				adjust = size.Height / Pages.VisibleCount;
			else
				adjust = size.Width / Pages.VisibleCount;

			if (adjust == 0)
				return;

			int dim = 0;
			for (int i = 0; i < TabCount; i++) {
				C1DockingTabPage tab = Pages[i];
				Rectangle rect = tab.TabRect;

				if (!rect.IsEmpty && tab.TabVisible) {
					if (dockIsVertical) {
						rect.Height = adjust;
						if (dim > 0)
							rect.Y = dim;
					} else {
						rect.Width = adjust;
						if (dim > 0)
							rect.X = dim;
					}

					tab.TabRect = rect;
					LayoutTabContent(tab);

					if (dockIsVertical)
						dim = tab.TabRect.Bottom;
					else
						dim = tab.TabRect.Right;
				} else
					tab.TabRect = Rectangle.Empty;
			}
		}
		
		/// <summary>
		/// Stretches the tabs from start to end so that the row fills the strip. totalSpace is the
		/// sum of their lengths, meaning the row's extent from point to pt less the trailing
		/// spacing and inner gaps. Each length is multiplied by the ratio of the usable strip
		/// length to that sum and truncated; with 400 usable and two 100-pixel tabs without
		/// spacing, each becomes 200.
		/// </summary>
		private void ScaleTabRow(int start, int end, Point point, Point pt) {
			if (Pages.Count == 0 || start > end)
				return;

			int saveMW = Renderer.GetBorderWidth(this) + (useBorderInset ? 2 : 0);
			int saveMH = Renderer.GetBorderHeight(this) + (useBorderInset ? 2 : 0);
			int spacing = TabsSpacing;

			int bound = (end == Pages.Count - 1 && firstTabIndex == 0) || multiRow ? saveMH : buttonSize * 2;
			if (closeBoxEnabled && !buttonsHidden && !multiRow) bound += buttonSize;
			if (showMenuButton && !buttonsHidden && !multiRow) bound += buttonSize;
			
			int gap = spacing * (end - start);

			// get total space
			int totalSpace = isVertical ? pt.Y - spacing - point.Y - gap : pt.X - spacing - point.X - gap;

			// avoid division by zero
			if (totalSpace == 0 || start == end) {
				// For a single tab or a zero extent, the first tab's own length is the divisor.
				totalSpace = isVertical ? Pages[start].TabRect.Height : Pages[start].TabRect.Width;
			}

			// get proportionality ratio
			double diffSpace = (stripBounds.Width - saveMW - bound - gap) * 1d / totalSpace;
			if (isVertical)
				diffSpace = (stripBounds.Height - saveMW - bound - gap) * 1d / totalSpace;

			// Tabs are repacked from the first tab's position, each followed by the spacing.
			int sum = isVertical ? Pages[start].TabRect.Location.Y : Pages[start].TabRect.Location.X;
			for (int i = start; i <= end; i++) {
				Rectangle rect = Pages[i].TabRect;

				if (isVertical) {
					rect.Y = sum;
					rect.Height = (int)(rect.Height * diffSpace);
					sum += rect.Height + spacing;
				} else {
					rect.X = sum;
					rect.Width = (int)(rect.Width * diffSpace);
					sum += rect.Width + spacing;
				}

				Pages[i].TabRect = rect;
			}
		}

		/// <summary>
		/// Places the strip buttons from its far end inward (from the start in right-to-left
		/// layouts), accumulating offset: close box, then menu, then scroll back and forward. With
		/// right edge 400, buttonSize 16 and both close and menu shown, they start at 384, 368, 336
		/// and 352. Each is shrunk by 1 pixel per side.
		/// </summary>
		private void LayoutButtons() {
			int offset = 0;
			if (closeBoxEnabled && !buttonsHidden && CloseBox == CloseBoxPositionEnum.AllPages) {
				if (isVertical)
					closeBoxRect = new Rectangle(stripBounds.Left, stripBounds.Bottom - buttonSize, stripBounds.Width, buttonSize);
				else if (UseRightToLeft)
					closeBoxRect = new Rectangle(stripBounds.Left, stripBounds.Top, buttonSize, stripBounds.Height);
				else
					closeBoxRect = new Rectangle(stripBounds.Right - buttonSize, stripBounds.Top, buttonSize, stripBounds.Height);
				closeBoxRect.Inflate(-1, -1);
				offset += buttonSize;
			} else
				closeBoxRect = Rectangle.Empty;

			if (showMenuButton && !buttonsHidden && !multiRow) {
				if (isVertical)
					menuButtonRect = new Rectangle(stripBounds.Left, stripBounds.Bottom - buttonSize - offset, stripBounds.Width, buttonSize);
				else if (UseRightToLeft)
					menuButtonRect = new Rectangle(stripBounds.Left + offset, stripBounds.Top, buttonSize, stripBounds.Height);
				else
					menuButtonRect = new Rectangle(stripBounds.Right - buttonSize - offset, stripBounds.Top, buttonSize, stripBounds.Height);
				menuButtonRect.Inflate(-1, -1);
				offset += buttonSize;
			} else
				menuButtonRect = Rectangle.Empty;

			if (!showScrollButtons) {
				scrollBackRect = Rectangle.Empty;
				scrollForwardRect = Rectangle.Empty;
				return;
			}

			if (!UseRightToLeft) {
				if (isVertical) {
					scrollBackRect = new Rectangle(stripBounds.Left, stripBounds.Bottom - buttonSize * 2 - offset, stripBounds.Width, buttonSize);
					scrollForwardRect = new Rectangle(stripBounds.Left, stripBounds.Bottom - buttonSize - offset, stripBounds.Width, buttonSize);
				} else {
					scrollBackRect = new Rectangle(stripBounds.Right - buttonSize * 2 - offset, stripBounds.Top, buttonSize, stripBounds.Height);
					scrollForwardRect = new Rectangle(stripBounds.Right - buttonSize - offset, stripBounds.Top, buttonSize, stripBounds.Height);
				}
			} else if (isVertical) {
				scrollBackRect = new Rectangle(stripBounds.Left, stripBounds.Top + offset, stripBounds.Width, buttonSize);
				scrollForwardRect = new Rectangle(stripBounds.Left, stripBounds.Top + offset + buttonSize, stripBounds.Width, buttonSize);
			} else {
				scrollBackRect = new Rectangle(stripBounds.Left + offset, stripBounds.Top, buttonSize, stripBounds.Height);
				scrollForwardRect = new Rectangle(stripBounds.Left + offset + buttonSize, stripBounds.Top, buttonSize, stripBounds.Height);
			}
			scrollBackRect.Inflate(-1, -1);
			scrollForwardRect.Inflate(-1, -1);
		}

		/// <summary>
		/// Gives every page the same DisplayRectangle, with layoutSuspendCount raised while the
		/// bounds are assigned.
		/// </summary>
		private void ApplyDisplayBounds() {
			layoutSuspendCount++;
			Rectangle bounds = DisplayRectangle;
			for (int i = 0; i < Pages.Count; i++)
				Pages[i].Bounds = bounds;
			layoutSuspendCount--;
		}

		/// <summary>
		/// gapRect becomes the space between two non-intersecting rectangles along the strip,
		/// whichever comes first; intersecting rectangles give an empty gap.
		/// </summary>
		private void ComputeGapRect(Rectangle first, Rectangle second) {
			if (!first.IntersectsWith(second)) {
				if (isVertical) {
					if (first.Bottom < second.Top) {
						gapRect = Rectangle.FromLTRB(first.Left, first.Bottom, second.Right, second.Top);
						return;
					}
					gapRect = Rectangle.FromLTRB(second.Left, second.Bottom, first.Right, first.Top);
					return;
				}
				if (first.Right < second.Left) {
					gapRect = Rectangle.FromLTRB(first.Right, first.Top, second.Left, second.Bottom);
					return;
				}
				gapRect = Rectangle.FromLTRB(second.Right, second.Top, first.Left, first.Bottom);
				return;
			}
			gapRect = Rectangle.Empty;
		}

		/// <summary>
		/// Swaps the selected row with the target row, which is rowCount for Top and Left
		/// alignments and row 1 for Right and Bottom. The two rows trade their cross-axis
		/// coordinate and their Row numbers; with three Top rows and the selection in row 1, row 1
		/// takes row 3's Y and Row 3.
		/// </summary>
		private void ExchangeRowPositions(int row) {
			if (Pages.Count == 0)
				return;
	
			int oldRow = rowCount;
			if (tabAlignment == TabAlignment.Right || tabAlignment == TabAlignment.Bottom)
				oldRow = 1;

			if (row == oldRow)
				return;

			// rowRanges is indexed from 0 while rows are numbered from 1.
			TabRowRange arow = rowRanges[row - 1];
			if (arow == null)
				throw new InvalidOperationException();
	
			int start1 = arow.Start;
			int end1 = arow.End;
			int ys1 = isVertical ? Pages[start1].TabRect.X : Pages[start1].TabRect.Y;

			TabRowRange brow = rowRanges[oldRow - 1];
			if (brow == null)
				throw new InvalidOperationException();

			int start2 = brow.Start;
			int end2 = brow.End;
			int ys2 = isVertical ? Pages[start2].TabRect.X : Pages[start2].TabRect.Y;
	
			for (int i=start1; i<=end1; i++) {
				Rectangle rect = Pages[i].TabRect;

				if (isVertical)
					rect.X = ys2;
				else
					rect.Y = ys2;

				Pages[i].TabRect = rect;
				Pages[i].Row = oldRow;
			}

			for (int i=start2; i<=end2; i++) {
				Rectangle rect = Pages[i].TabRect;

				if (isVertical)
					rect.X = ys1;
				else
					rect.Y = ys1;

				Pages[i].TabRect = rect;
				Pages[i].Row = row;
			}
		}

		/// <summary>
		/// Clears gapRect and resets hotIndex to -1, repainting the old hot tab only when
		/// showHotTab is set, then repaints the selected tab.
		/// </summary>
		private void InvalidateHotAndSelected() {
			gapRect = Rectangle.Empty;
			if (hotIndex >= 0 && hotIndex < Pages.Count) {
				int tindex = hotIndex;
				hotIndex = -1;

				// erase hilight from old tab
				C1DockingTabPage page = Pages[tindex];
				if (page != null && showHotTab) {
					if (!page.TabRect.IsEmpty)
						Invalidate(page.TabRect);
				}
			}

			if (selectedIndex >= 0 && selectedIndex < Pages.Count)
				Invalidate(Pages[selectedIndex].TabRect);
		}
		#endregion
	}
}
