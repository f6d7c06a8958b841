/*
 * Sizes, lays out, paints and drives the popup for a command menu, either as wrapped columns or as
 * one scrolling column framed by scroll-up and scroll-down links. CalcRequiredSize finds the
 * usable screen height and picks CalcWrappedSize or CalcScrolledSize. Those fill _columns,
 * _orderedLinks, _visibleItems, the index window _firstIndex.._lastIndex and _layoutSize.
 * LayoutItems then positions links from that state and copies _visibleItems into the bar's
 * VisibleLinks, which painting, hit testing and key navigation read. Scrolling, key navigation
 * past the window edge and the hover timer change the window or turn on non-recent links, then
 * re-lay out through RecalcRefresh. _updatingLayout is a counter shared by sizing, layout and
 * painting so none of them works on half-built state.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Collections;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MenuCommandAddIn : BarAddIn
	{
		/// <summary>
		/// One wrapped-mode column: Width already includes the extra item extent added by
		/// AddColumn, and ItemCount is how many displayable links LayoutItems places before it
		/// moves on to the next column.
		/// </summary>
		internal class ColumnInfo
		{
			public int Width;
			public int ItemCount;
		}

		[System.CLSCompliant(false)]
		protected MenuPopup _popup;

		/// <summary>
		/// Last size computed by CalcWrappedSize or CalcScrolledSize; LayoutItems fills exactly
		/// this area, so a sizing pass must come before layout.
		/// </summary>
		private Size _layoutSize = Size.Empty;
		private CalviNixLink _scrollUpLink;
		private CalviNixLink _scrollDownLink;
		/// <summary>
		/// Inclusive window of positions in _orderedLinks shown in scrolled mode; the scroll
		/// commands compare it with CommandLinks.Count to enable themselves.
		/// </summary>
		private int _firstIndex;
		private int _lastIndex;
		/// <summary>
		/// Scroll-up is only set together with scroll-down, so it marks true scrolling; scroll-down
		/// alone marks the button that reveals hidden non-recent links.
		/// </summary>
		private bool _scrollUpShown;
		private bool _scrollDownShown;
		private ArrayList _columns = new ArrayList();
		/// <summary>
		/// Links in display order, including the scroll links when shown; this list is what
		/// LayoutItems copies into VisibleLinks.
		/// </summary>
		private ArrayList _visibleItems = new ArrayList();
		/// <summary>
		/// Clone of CommandLinks taken on each sizing pass, sorted by priority when non-recent
		/// links are hidden.
		/// </summary>
		private ArrayList _orderedLinks = new ArrayList();
		private int _availableHeight;

		private CalviNix _scrollUpCommand = new CalviNix();
		private CalviNix _scrollDownCommand = new CalviNix();
		/// <summary>
		/// Fixed pixel height of each scroll link; CalcScrolledSize also keeps three of these free
		/// when deciding whether an item still fits.
		/// </summary>
		private int _scrollButtonHeight = 12;

		/// <summary>
		/// The holder's hover delay is in seconds, so 2 becomes a 2000 ms interval; with no holder
		/// the delay is 3000 ms.
		/// </summary>
		public MenuCommandAddIn(IBarInternal bar) : base(bar)
		{
			this.InitScrollCommands();
			this._hoverTimer = new GuardedTimer();
			CalviNixHolder holder = CalviNixHolder.GetHolder(bar);
			if(holder != null)
			{
				this._hoverTimer.Interval = holder.ShowNonRecentLinksHoverDelay * 1000;
			}
			else
			{
				this._hoverTimer.Interval = 3000;
			}
			this._hoverTimer.Tick += new EventHandler(this.OnHoverTimerTick);
		}

		public MenuPopup MenuPopup
		{
			get
			{
				return _popup;
			}
		}

		public void Invalidate()
		{
			if(_popup != null)
			{
				_popup.Invalidate();
			}
		}

		public void Invalidate(Rectangle r)
		{
			if(_popup != null)
			{
				_popup.Invalidate(r, false);
			}
		}

		public override StringFormat TextFormat
		{
			get
			{
				if(_bar.RightToLeft == RightToLeft.No)
				{
					return BarAddIn.s_subMenuFormat;
				}
				return BarAddIn.s_subMenuFormatR;
			}
		}

		public override bool CustMode
		{
			get
			{
				return base.CustMode;
			}
			set
			{
				base.CustMode = value;
			}
		}

		/// <summary>
		/// Space kept between item text and shortcut text, e.g. 8 pixels when _paddingH is 4.
		/// </summary>
		private int ShortcutGap
		{
			get
			{
				return _paddingH * 2;
			}
		}

		private int ItemExtent
		{
			get
			{
				return _itemSize;
			}
		}

		/// <summary>
		/// Reads recency settings before base padding. Past the holder's run count the threshold is
		/// forced to 100, and 100 turns off both hiding non-recent links and hover expansion.
		/// </summary>
		public override void CalcPadding(Graphics g)
		{
			CalviNixHolder holder = CalviNixHolder.GetHolder(_bar);
			if(holder != null)
			{
				this._recentThreshold = holder.RecentLinksThreshold;
				if(holder.RecentLinksRunCount > CalviNixHolder.s_runCount)
				{
					this._recentThreshold = 100;
				}
				this._showAllRecent = holder.ShowNonRecentLinks;
			}
			base.CalcPadding(g);
		}

		/// <summary>
		/// Layout for this add-in is done by CalcRequiredSize and LayoutItems, so the base layout
		/// hooks do nothing.
		/// </summary>
		public override void OnInitLayout()
		{
		}

		public override void OnLayout()
		{
		}

		/// <summary>
		/// Menus are always vertical; assignments are ignored.
		/// </summary>
		public override bool Horizontal
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// In scrolling mode the last real item sits second to last in VisibleLinks, since the
		/// scroll-down link follows it. Moving down from it while links remain past _lastIndex
		/// scrolls one step and selects the link at _lastIndex as it stands after the refresh.
		/// </summary>
		public override void NavigateKeyDown()
		{
			if(!this._scrollUpShown)
			{
				base.NavigateKeyDown();
				return;
			}
			if(_bar.VisibleLinks.IndexOf(CurrentCL) == _bar.VisibleLinks.Count - 2 && this._lastIndex < _bar.CommandLinks.Count - 1)
			{
				this.ScrollToIndex(this._lastIndex + 1);
				SetCurrentItem(_bar.CommandLinks[this._lastIndex]);
				return;
			}
			base.NavigateKeyDown();
		}

		/// <summary>
		/// Mirror of NavigateKeyDown: position 1 is the first real item after the scroll-up link,
		/// so moving up from it scrolls back one step when _firstIndex is above 0.
		/// </summary>
		public override void NavigateKeyUp()
		{
			if(!this._scrollUpShown)
			{
				base.NavigateKeyUp();
				return;
			}
			if(_bar.VisibleLinks.IndexOf(CurrentCL) == 1 && this._firstIndex > 0)
			{
				this.ScrollToIndex(this._firstIndex - 1);
				SetCurrentItem(_bar.CommandLinks[this._firstIndex]);
				return;
			}
			base.NavigateKeyUp();
		}

		/// <summary>
		/// While a sizing or layout pass is running, returns the cached size without moving
		/// anything.
		/// </summary>
		public Size LayoutItems(Graphics g)
		{
			Size layoutSize = this._layoutSize;
			if(_updatingLayout > 0)
			{
				return layoutSize;
			}
			// OnPopUp compares this font with the bar's current font to decide whether to reset
			// the links' used state.
			this._layoutFont = ((IC1StyledControl)_bar).Font;
			_bar.QueryCommandsStatus();
			// Items start at the popup's ItemsOffset, or at the origin when no popup exists yet.
			Point layoutPoint = _popup != null ? _popup.ItemsOffset : new Point(0, 0);

			// Left to right, the side caption takes the left strip and items shift right by its
			// width; right to left, it takes the right edge and items keep their X.
			if(this._sideCaptionWidth > 0)
			{
				if(_bar.RightToLeft == RightToLeft.No)
				{
					((CalviNixMenu)_bar).SideCaption.LayoutParts(new Rectangle(layoutPoint.X, layoutPoint.Y, this._sideCaptionWidth, layoutSize.Height));
					layoutPoint.X += this._sideCaptionWidth;
				}
				else
				{
					((CalviNixMenu)_bar).SideCaption.LayoutParts(new Rectangle(layoutPoint.X + layoutSize.Width - this._sideCaptionWidth, layoutPoint.Y, this._sideCaptionWidth, layoutSize.Height));
				}
			}
			// Must match the test in CalcRequiredSize, so that _columns and _orderedLinks come
			// from CalcWrappedSize.
			if(((CalviNixMenu)Bar).LargeMenuDisplay == LargeMenuDisplayEnum.Wrap && !this._hideNonRecent)
			{
				// No columns means no wrapped sizing pass has run. The guard was not raised, so
				// returning here keeps the counter balanced.
				if(this._columns.Count == 0)
				{
					Size layoutSize1 = layoutSize;
					return layoutSize1;
				}

				this._updatingLayout++;
				int itemIndex = 0, colIndex = 0;
				int yPosit = layoutPoint.Y;
				ColumnInfo col = (ColumnInfo)this._columns[colIndex];
				// A single column is stretched across the whole layout width less the caption,
				// which may include the widening to the parent menu's width; several columns keep
				// their measured widths.
				int colWidth = (this._columns.Count == 1) ? layoutSize.Width - this._sideCaptionWidth : col.Width;
				int itemIndex2;
				for(itemIndex2 = 0; itemIndex2 < this._orderedLinks.Count; itemIndex2++)
				{
					CalviNixLink cl = (CalviNixLink)this._orderedLinks[itemIndex2];
					cl.VerticalSeparator = ((CalviNixMenu)(this._bar)).ShowVerticalSeparator;
					if(CalviNixLink.IsDisplayable(cl))
					{
						// Column break. With item counts of 10 and 5, the eleventh displayable
						// link moves right by column 0's width and back up to the top row. The
						// counts come from the same IsDisplayable filter in CalcWrappedSize.
						if(itemIndex >= col.ItemCount)
						{
							layoutPoint.X += col.Width;
							layoutPoint.Y = yPosit;
							itemIndex = 0;
							colIndex ++;
							col = (ColumnInfo)this._columns[colIndex];
							colWidth = col.Width;
						}
						cl.SetLocation(layoutPoint.X, layoutPoint.Y);
						cl.SetSize(colWidth, cl.Bounds.Height);
						layoutPoint.Y += cl.Bounds.Height;
						itemIndex++;
					}
					else if(cl != null)
					{
						// Links that cannot be shown are collapsed to empty bounds, and their
						// nested controls are positioned there too.
						cl.SetBounds(System.Drawing.Rectangle.Empty);
						cl.Layout(this._bar);
						cl.PositionNestedControl(cl.Bounds);
					}
				}
			}
			else
			{
				this._updatingLayout++;
				int iv;
				if(this._scrollUpShown)
				{
					this._scrollUpLink.SetLocation(layoutPoint.X, layoutPoint.Y);
					this._scrollUpLink.SetSize(layoutSize.Width - this._sideCaptionWidth, this._scrollButtonHeight);
					layoutPoint.Y += this._scrollButtonHeight;
				}

				// Scroll links inside _visibleItems are placed separately. With 12 entries and
				// both scroll links shown, only positions 1 to 10 are placed here.
				int beg = (this._scrollUpShown == true) ? 1 : 0;
				int end = (this._scrollDownShown == true) ? this._visibleItems.Count - 1 : this._visibleItems.Count;
				for(iv = beg; iv < end; iv++)
				{
					CalviNixLink cl = (CalviNixLink)this._visibleItems[iv];
					cl.SetLocation(layoutPoint.X, layoutPoint.Y);
					cl.SetSize(layoutSize.Width - this._sideCaptionWidth, cl.Bounds.Height);
					layoutPoint.Y += cl.Bounds.Height;
				}
				if(this._scrollDownShown)
				{
					this._scrollDownLink.SetLocation(layoutPoint.X, layoutPoint.Y);
					this._scrollDownLink.SetSize(layoutSize.Width - this._sideCaptionWidth, this._scrollButtonHeight);
					layoutPoint.Y += this._scrollButtonHeight;
				}
			}


			// Only when the set of shown links changed: VisibleLinks is replaced, the scroll
			// commands re-query their enabled state, and each link and its nested control is laid
			// out again.
			if(!_bar.VisibleLinks.MatchesLinks(this._visibleItems))
			{
				this._bar.VisibleLinks.ClearBase();
				this._bar.VisibleLinks.AddRange(this._visibleItems);
				this._scrollUpLink.Command.StateQuery();
				this._scrollDownLink.Command.StateQuery();
				for(int i = 0; i < this._bar.VisibleLinks.Count; i++)
				{	
					CalviNixLink cl = this._bar.VisibleLinks[i];
					cl.Layout(this._bar);
					cl.PositionNestedControl(cl.Bounds);
				}
			}

			// Balances the increment made by whichever branch ran above.
			this._updatingLayout--;
			return layoutSize;
		}

		public Size CalcRequiredSize(Graphics g, bool tabVert, Rectangle tabBounds)
		{
			_bar.QueryCommandsStatus();
			this.CalcPadding(g);

			// Starts from the working area of the screen holding point 0,0; a holder's ScreenRect
			// replaces it.
			Rectangle totalRect = Screen.GetWorkingArea(Point.Empty);
			CalviNixHolder holder = CalviNixHolder.GetHolder(_bar);
			if(holder != null)
			{
				totalRect = holder.ScreenRect;
			}
			if(tabVert)
			{
				// A popup opened from a vertical tab gets the larger space above or below it. With
				// a screen from 0 to 1000 and a tab from 600 to 630, the 600 pixels above win.
				if(tabBounds.Top - totalRect.Top > totalRect.Bottom - tabBounds.Bottom)
				{
					totalRect.Height = tabBounds.Top - totalRect.Top;
				}
				else
				{
					totalRect.Height = totalRect.Bottom - tabBounds.Bottom;
				}
			}
			this._availableHeight = totalRect.Height;

			Size r = Size.Empty;
			// Non-recent links are hidden only at run time, with a threshold below 100, the bar
			// option on and showing all links not yet requested.
			this._hideNonRecent = (!this._bar.DesignMode && this._recentThreshold < 100 && this._bar.HideNonRecentLinks && !this._showAllRecent);
			if(((CalviNixMenu)this.Bar).LargeMenuDisplay == LargeMenuDisplayEnum.Wrap && !this._hideNonRecent)
			{
				r = this.CalcWrappedSize(g, totalRect.Height);
			}
			else
			{
				r = this.CalcScrolledSize(g, totalRect.Height);
			}
			return r;
		}

		/// <summary>
		/// Widens a measured column by the item extent less padding, stores it, and returns the new
		/// width: 150 with item size 24 and padding 4 gives 170.
		/// </summary>
		private int AddColumn(int width, int itemCount)
		{
			ColumnInfo column = new ColumnInfo();
			width += this.ItemExtent - this._paddingH;
			column.Width = width;
			column.ItemCount = itemCount;

			this._columns.Add(column);
			return width;
		}

		private Size CalcWrappedSize(System.Drawing.Graphics g, int maxHeight)
		{
			this._updatingLayout++;
			Size r = Size.Empty;
			this._columns.Clear();

			this._firstIndex = 0;
			int linkCount = this._bar.CommandLinks.Count;
			this._lastIndex = linkCount - 1;
			this._scrollUpShown = false;
			this._scrollDownShown = false;

			// Balances rows across columns: a height of 500 with 20-pixel items gives 24 rows; 30
			// links then need 2 columns, so each column is capped at 15 rows.
			int maxRows = maxHeight / this._itemSize - 1;
			int colCount = (int)Math.Ceiling(linkCount * 1.0 / maxRows);
			maxRows = Math.Min(maxRows, (int)Math.Ceiling(linkCount * 1.0 / colCount));

			int rowCount = 0; 
			colCount = 0;
			int colWidth = 0;
			int colHeight = 0;

			this._visibleItems.Clear();
			this._orderedLinks.Clear();

			this._orderedLinks = (ArrayList)this._bar.CommandLinks.Clone();
			bool firstItem = true;
			for(int i = 0; i < linkCount; i++)
			{
				CalviNixLink cl = (CalviNixLink)this._orderedLinks[i];
				if(CalviNixLink.IsDisplayable(cl))
				{
					Size itemSize = cl.Measure(g, this._bar);

					// Starts a new column when the item would overflow the height, when the row
					// cap is reached, or when the link asks for one. The request is ignored on the
					// first displayable link, so no column is left empty.
					if(colHeight + itemSize.Height > maxHeight || rowCount >= maxRows || (cl.NewColumn && !firstItem))
					{
						r.Width += this.AddColumn(colWidth, rowCount);
						r.Height = Math.Max(colHeight, r.Height);
						colWidth = colHeight = rowCount = 0;
						colCount++;
					}
					firstItem = false;
					colHeight += itemSize.Height;
					cl.SetSize(itemSize.Width, itemSize.Height);
					this._visibleItems.Add(cl);
					int itemWidth = itemSize.Width;
					// Shortcut text widens the column but not the link's own stored size.
					if(cl.Command.Shortcut != Shortcut.None && cl.Command.ShowShortcut)
					{
						itemWidth += this.MeasureText(ShortcutHelper.GetCommandShortcutText(cl.Command), g).Width + this.ShortcutGap;
					}
					rowCount++;

					colWidth = Math.Max(colWidth, itemWidth);
				}
			}

			// Closes the last open column, which the loop never closes itself.
			r.Width += this.AddColumn(colWidth, rowCount);
			r.Height = Math.Max(colHeight, r.Height);

			//parent menu width check
			CalviNixMenu commandMenu = (CalviNixMenu)this._bar;
			int parentWidth = commandMenu.Width;
			if(parentWidth > 0 && r.Width < parentWidth && this._columns.Count == 1)
			{
				r.Width = parentWidth;
			}

			this._sideCaptionWidth = 0;
			if(!commandMenu.SideCaption.IsEmpty())
			{
				// Caption width is the caption's own width if set, otherwise the image bar width
				// if positive, otherwise ItemSize.
				int cap = this.ItemSize;
				int imgWidth =commandMenu.ImageBarWidth;
				if(imgWidth > 0)
				{
					cap = imgWidth;
				}
				int cw = commandMenu.SideCaption.Width > 0 ? commandMenu.SideCaption.Width : cap;
				r.Width += cw;
				this._sideCaptionWidth = cw;
			}

			this._layoutSize = r;
			this._updatingLayout--;
			return r;
		}

		/// <summary>
		/// Fills the window from _firstIndex, which is kept from earlier scrolling. Once an item
		/// plus three scroll-button heights would pass maxHeight, the window ends before it and
		/// both scroll links turn on. Width is the widest displayable link the loop reaches,
		/// including links before the window.
		/// </summary>
		private System.Drawing.Size CalcScrolledSize(System.Drawing.Graphics g, int maxHeight)
		{
			this._updatingLayout++;
			Size r = Size.Empty;
			this._lastIndex = this._bar.CommandLinks.Count - 1;

			this._visibleItems.Clear();
			this._orderedLinks.Clear();
			this._orderedLinks = (ArrayList)this._bar.CommandLinks.Clone();
			if(this._hideNonRecent)
			{
				this._orderedLinks.Sort(this._priorityComparer);
			}
  
			for(int itemIndex = 0; itemIndex < this._orderedLinks.Count; itemIndex++)
			{
				CalviNixLink cl = (CalviNixLink)this._orderedLinks[itemIndex];
				if(CalviNixLink.IsDisplayable(cl))
				{
					Size sb = cl.Measure(g, this._bar);
					if(this.IsIndexVisible(itemIndex))
					{
						if(r.Height + sb.Height + this._scrollButtonHeight * 3 > maxHeight)
						{
							this._lastIndex = itemIndex - 1;
							this._scrollUpShown = this._scrollDownShown = true;
							break;
						}
						else
						{
							// With hiding on, links arrive sorted by priority and are added while
							// Percent meets the threshold; the first one below ends the list and
							// shows only the reveal button. With threshold 30 and percents 80, 50,
							// 20, two links show and _lastIndex becomes 1. At least one link is
							// always kept.
							if(!this._hideNonRecent || cl.Percent >= this._recentThreshold || this._visibleItems.Count == 0)
							{
								cl.SetSize(sb.Width, sb.Height);
								this._visibleItems.Add(cl);
								r.Height += sb.Height;
							}
							else
							{
								this._firstIndex = 0;
								this._lastIndex = (itemIndex - 1);
								this._scrollDownShown = true;
								break;
							}
						}
						
					}

					int jk = sb.Width;
					if(cl.Command.Shortcut != Shortcut.None && cl.Command.ShowShortcut)
					{
						jk += this.MeasureText(ShortcutHelper.GetCommandShortcutText(cl.Command), g).Width + this.ShortcutGap;
					}
					r.Width = Math.Max(r.Width, jk);
				}
			}
			if(_hideNonRecent)
			{
				// Puts the shown links back into menu order after the priority sort.
				this._visibleItems.Sort(this._indexComparer);
			}

			// Scroll links are added only when the window misses some links; otherwise both flags
			// are cleared so LayoutItems and navigation see plain mode.
			if(this._firstIndex > 0 || this._lastIndex < this._bar.CommandLinks.Count - 1)
			{
				if(this._scrollUpShown)
				{
					this._visibleItems.Insert(0, this._scrollUpLink);
					r.Height += this._scrollButtonHeight;
				}
				if(this._scrollDownShown)
				{
					this._visibleItems.Add(this._scrollDownLink);
					r.Height += this._scrollButtonHeight;
				}
			}
			else
			{
				this._scrollUpShown = this._scrollDownShown = false;
			}
			r.Width += this.ItemExtent - this._paddingH;

			//parent menu width check
			CalviNixMenu commandMenu = (CalviNixMenu)this._bar;
			int parentWidth = commandMenu.Width;
			if(parentWidth > 0 && r.Width < parentWidth)
			{
				r.Width = parentWidth;
			}

			this._sideCaptionWidth = 0;
			if(!commandMenu.SideCaption.IsEmpty())
			{
				int cap = this.ItemSize;
				int imgWidth =commandMenu.ImageBarWidth;
				if(imgWidth > 0)
				{
					cap = imgWidth;
				}
				int cw = commandMenu.SideCaption.Width > 0 ? commandMenu.SideCaption.Width : cap;
				r.Width += cw;
				this._sideCaptionWidth = cw;
			}

			this._layoutSize = r;
			this._updatingLayout--;
			return r;
		}

		private bool IsIndexVisible(int index)
		{
			return index >= this._firstIndex && !(index > this._lastIndex);
		}

		/// <summary>
		/// Saves and restores _changingActiveState around the whole pop-up.
		/// </summary>
		public override void OnPopUp(IBarInternal parentBar, CalviNixLink cl)
		{
			bool acx = _changingActiveState;
			this._changingActiveState = true;
			base.OnPopUp(parentBar, cl);

			if(parentBar != null && ((IC1StyledControl)parentBar).Control != null)
			{
				((IC1StyledControl)parentBar).Control.Capture = false;
				if((this.Bar != null) && (((IC1StyledControl)this.Bar).VisualStyle != ((IC1StyledControl)parentBar).VisualStyle))
				{
					((IC1StyledControl)this.Bar).VisualStyle = ((IC1StyledControl)parentBar).VisualStyle;
				}
			}

			((CalviNixMenu)this._bar).SetParentLink(cl);
			// Pushed here and popped in OnPopDown; OnMouseMove treats a non-empty stack as an open
			// menu chain.
			CalviNixStack.CurrentStack.Push(this._bar);

			this.StartHoverTimer(parentBar, cl);

			// Resets the window to the start; CalcScrolledSize replaces _lastIndex with the last
			// link index.
			this._firstIndex = 0;
			this._lastIndex = 0;
			this._scrollUpShown = this._scrollDownShown = false;
			if(this._popup == null)
			{
				this.Bar.CommandLinks.UpdateRecency();
				if(this._bar.DesignMode)
				{
					if(CalviNix.BarDesignerHelper != null)
					{
						this._popup = CalviNix.BarDesignerHelper.GetAddInPopup(this, cl, Point.Empty);
					}
				}
				else
				{
					this._popup = new MenuPopup(this, cl, Point.Empty);
				}
				if(this._popup != null)
				{
					// Graphics for the desktop window, used only to measure during this first
					// layout and disposed right after.
					Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
					this.Bar.VisibleLinks.ClearLinkState();
					if(this._layoutFont == null || !this._layoutFont.Equals(((IC1StyledControl)this.Bar).Font))
					{
						this.Bar.CommandLinks.SetAllUsed(false);
					}
					this.LayoutItems(g);
					g.Dispose();
					this._popup.Show();

					Form scb = _bar.MasterForm;
					// After Show, activation goes back to the owning form, or to its MDI parent
					// for an MDI child, unless the form is minimized.
					if(scb != null && scb.WindowState != FormWindowState.Minimized)
					{
						if(scb.IsMdiChild && scb.MdiParent != null)
						{
							scb.MdiParent.Activate();
						}
						else
						{
							scb.Activate();
						}
					}
				}
			}
			ParkOnBar();

			this._changingActiveState = acx;
		}

		public override void OnPopDown(bool restoreActive)
		{
			// Does nothing when called from a thread other than the popup's.
			if (_popup != null && _popup.InvokeRequired)
				return;

			BarAddIn.TimerStop();
			CalviNixStack.CurrentStack.Pop();
			if(this._popup != null)
			{
				// Iterates a copy because clearing Parent removes each control from the popup's
				// collection; detaching also keeps Close from disposing them with the form.
				foreach (Control control in new ArrayList(this._popup.Controls))
				{
					control.Parent = null;
				}
				this._popup.Close();
			}
			// Emptying VisibleLinks makes hit tests and painting find no links once the popup is
			// gone.
			this.Bar.VisibleLinks.ClearBase();
			this._popup = null;

			if(this._bar.MasterForm != null && this._bar.MasterForm.IsMdiChild)
			{
				Form scc = this._bar.MasterForm.MdiParent.ActiveMdiChild;
				this._bar.MasterForm.Activate();
			}
			((CalviNixMenu)this._bar).SetParentLink(null);
			this._currentCommandLink = null;
			base.OnPopDown(restoreActive);
		}

		public override void OnPaint(PaintEventArgs e)
		{
			// Skips painting while sizing or layout is under way, since bounds may be half
			// updated.
			if(this._updatingLayout > 0)
			{
				return;
			}

			if(this._sideCaptionWidth > 0)
			{
				((CalviNixMenu)this._bar).SideCaption.Draw(e.Graphics);
			}

			foreach(CalviNixLink cl in this._bar.VisibleLinks)
			{
				if(cl != null && cl.Command.Visible)
				{
					if(e.ClipRectangle.IntersectsWith(cl.Bounds))
					{
						// The current link paints as Current, but any link that can be dragged
						// paints as Dragged instead.
						cl.SetState(cl == CurrentCL ? ItemStateEnum.Current : ItemStateEnum.Normal);
						if(cl.CanDragDrop)
						{
							cl.SetState(ItemStateEnum.Dragged);
						}
						this.DrawItem(cl, e.Graphics);
					}
				}
			}
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			// Ignores repeated moves that IsRealMouseMove rejects, and moves while the current
			// link's nested control has input focus.
			if(!IsRealMouseMove())
			{
				return;
			}
			if(CurrentLinkHasInputFocus)
			{
				return;
			}
			// Hot tracking runs only while the master parent has focus or a menu chain is open. An
			// enabled link under the pointer becomes current and arms the shared submenu timer;
			// otherwise nothing is current.
			if((this._bar.MasterParent != null &&
				this._bar.MasterParent.ContainsFocus) ||
				!CalviNixStack.CurrentStack.IsEmpty)
			{
				CalviNixLink cl = this.CommandLinkAtPoint(e.X, e.Y);
				if(cl != null && cl.Enabled)
				{
					this.SetCurrentItem(cl);
					BarAddIn.TimerStart(this, this._currentCommandLink);
				}
				else
				{
					this.SetCurrentItem(null);
				}
				ShowTooltipWindow(cl, false);
			}
		}

		public override void DragLinkBegin(CalviNixLink cl, int x, int y)
		{
			base.DragLinkBegin(cl, x, y);
			// Scroll links can never be dragged; other links are dragged only in design mode.
			if (cl == _scrollUpLink || cl == _scrollDownLink)
				return;
			if (_bar.DesignMode)
			{
				CommandLinkDragger.Begin(cl);
			}
		}

		public override Point ScreenPointToClient(int x, int y)
		{
			if(_bar.MenuForm != null)
			{
				return _bar.MenuForm.PointToClient(new Point(x, y));
			}
			return Point.Empty;
		}

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				return _bar.MenuForm.Bounds;
			}
		}

		public override CalviNixLink CommandLinkAtPoint(int x, int y)
		{
			// Returns the first link in VisibleLinks order whose command is visible and whose
			// bounds contain the point.
			foreach(CalviNixLink cl in _bar.VisibleLinks)
			{
				if(cl.Command.Visible)
				{
					if(cl.Bounds.Contains(x, y))
					{
						return cl;
					}
				}
			}
			return null;
		}

		public override void DrawItem(CalviNixLink cl, System.Drawing.Graphics g)
		{
			cl.DrawMenu(g, this._bar, cl == this._scrollDownLink);
		}

		/// <summary>
		/// Closes open child menus first because link positions are about to move. Any exception
		/// from these steps is caught and discarded.
		/// </summary>
		public void RecalcRefresh()
		{
			try 
			{
				PopDownAllChildren();
				_popup.LayoutPopup();
				using (var g = Graphics.FromHwnd(IntPtr.Zero))
				{
					LayoutItems(g);
				}

				Invalidate();
			} 
			catch 
			{
			}
		}

		/// <summary>
		/// Wires the two service commands: Click scrolls, and the state query enables each one from
		/// the index window.
		/// </summary>
		private void InitScrollCommands()
		{
			_scrollUpCommand.Click += new ClickEventHandler(this.OnScrollUpClick);
			_scrollUpCommand.CommandStateQuery += new CommandStateQueryEventHandler(this.OnScrollUpStateQuery);
			_scrollDownCommand.Click += new ClickEventHandler(this.OnScrollDownClick);
			_scrollDownCommand.CommandStateQuery += new CommandStateQueryEventHandler(this.OnScrollDownStateQuery);

			_scrollUpLink = new CalviNixLink(_scrollUpCommand);
			_scrollDownLink = new CalviNixLink(_scrollDownCommand);

			_scrollUpCommand.ServiceFlag = CommandRole.Service;
			_scrollDownCommand.ServiceFlag = CommandRole.Service;
		}

		private void OnScrollUpClick(object sender, ClickEventArgs e)
		{
			this.ScrollToIndex(this._firstIndex - 1);
		}

		/// <summary>
		/// In scrolling mode this advances one link; otherwise the down link is the reveal button,
		/// which turns on non-recent links, resets used state and re-lays out the menu.
		/// </summary>
		private void OnScrollDownClick(object sender, ClickEventArgs e)
		{
			if(this._scrollUpShown)
			{
				this.ScrollToIndex(this._lastIndex + 1);
			}
			else
			{
				CalviNixHolder holder = CalviNixHolder.GetHolder(this._bar);
				holder.ShowNonRecentLinks = true;
				this._bar.CommandLinks.SetAllUsed(false);
				this.RecalcRefresh();
			}
		}

		/// <summary>
		/// Shifts the window just far enough to include index. With a window of 3 to 12, index 14
		/// moves _firstIndex to 5 and index 2 moves it to 2; an index already inside returns
		/// without a refresh.
		/// </summary>
		private void ScrollToIndex(int index)
		{
			if(index < this._firstIndex)
			{
				this._firstIndex = index;
			}
			else if(index > this._lastIndex)
			{
				this._firstIndex += index - this._lastIndex;
			}
			else
			{
				return;
			}
			this.RecalcRefresh();
		}

		/// <summary>
		/// Scrolls several lines at once, clamped to the first and last link; a non-scrolling menu
		/// reveals its non-recent links instead.
		/// </summary>
		public void ScrollMenu(CalviNixLink cl, int lines)
		{
			if (cl == this._scrollUpLink)
			{
				ScrollToIndex(Math.Max(this._firstIndex - lines, 0));
			}
			else if (this._scrollUpShown)
			{
				this.ScrollToIndex(Math.Min(this._lastIndex + lines, _bar.CommandLinks.Count - 1));
			}
			else
			{
				CalviNixHolder holder = CalviNixHolder.GetHolder(this._bar);
				holder.ShowNonRecentLinks = true;
				this._bar.CommandLinks.SetAllUsed(false);
				this.RecalcRefresh();
			}
		}

		private void OnScrollUpStateQuery(object sender, CommandStateQueryEventArgs e)
		{
			e.Enabled = this._firstIndex > 0;
		}

		private void OnScrollDownStateQuery(object sender, CommandStateQueryEventArgs e)
		{
			e.Enabled = this._lastIndex < this._bar.CommandLinks.Count - 1;
		}

		/// <summary>
		/// Rearms the timer for a newly opened submenu, taking the delay from the parent bar's
		/// holder when it is positive. The timer starts only with both a parent bar and a link.
		/// </summary>
		private void StartHoverTimer(IBarInternal parentBar, CalviNixLink link)
		{
			this.StopHoverTimer();
			CalviNixHolder holder = CalviNixHolder.GetHolder(parentBar);
			if(holder != null && holder.ShowNonRecentLinksHoverDelay > 0)
			{
				this._hoverTimer.Interval = holder.ShowNonRecentLinksHoverDelay * 1000;
			}
			else
			{
				this._hoverTimer.Interval = 3000;
			}

			if(parentBar != null && link != null)
			{
				this._hoverLink = link;
				this._hoverBar = parentBar;
				this._hoverTimer.Start();
			}
		}

		private void StopHoverTimer()
		{
			this._hoverTimer.Stop();
			this._hoverLink = null;
			this._hoverBar = null;
		}

		/// <summary>
		/// One-shot: if the pointer still rests on the same parent link and hiding is active,
		/// non-recent links are turned on and the menu re-lays out. The hover state is always
		/// cleared afterwards.
		/// </summary>
		private void OnHoverTimerTick(object sender, System.EventArgs e)
		{
			this._hoverTimer.Stop();
			try
			{
				if(this._recentThreshold < 100 && this._hoverLink != null && this._hoverBar != null &&
					this._hoverBar.BarAddIn.CommandLinkAtScreenPoint(Control.MousePosition) == this._hoverLink)
				{
					if(this._hoverLink.Command.Owner != null)
					{
						this._hoverLink.Command.Owner.ShowNonRecentLinks = true;
					}
					this._hoverBar.CommandLinks.SetAllUsed(false);
					this.RecalcRefresh();
				}
			}
			catch
			{
			}
			this._hoverLink = null;
			this._hoverBar = null;
		}


		/// <summary>
		/// A threshold of 100 means non-recent links are never hidden.
		/// </summary>
		private int _recentThreshold = 100;
		private bool _showAllRecent = true;
		private IBarInternal _hoverBar;
		private bool _hideNonRecent = false;
		private Font _layoutFont;

		/// <summary>
		/// The priority comparer orders links for hiding; the index comparer restores menu order
		/// afterwards.
		/// </summary>
		private IComparer _priorityComparer = new PriorityIndexComparer();
		private IComparer _indexComparer = new IndexSortOrderComparer();

		private GuardedTimer _hoverTimer;
		private int _sideCaptionWidth;
		private CalviNixLink _hoverLink;
	}

}
