/*
 * Lays out the links of a horizontal main menu bar across the width of its parent's client area.
 * When the row overflows, it either wraps the links onto further rows or, with wrapping off, ends
 * the row with a "More" link whose drop-down menu holds the remaining links. OnLayout drives each
 * pass: it snapshots the previous wrap positions, calls CalcLayout to measure and place the links,
 * and compares the result with the previous pass. Only when something changed does it rebuild
 * through ResetLinks, EnsureMoreLink and ApplyLayout. The _updatingLayout counter is raised around
 * every layout step, so OnPaint draws nothing and nested OnLayout calls return at once. Painting,
 * hit testing and hover tracking all work over the bar's VisibleLinks, which ApplyLayout fills
 * from _layoutLinks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using System.Collections;

internal class MainMenuAddIn : BarAddIn
{
	private CalviNixLink _moreLink;

	private bool _allowWrap = true;

	private bool _hasMore;

	/// <summary>
	/// Starts at -2 so that it differs from the -1 that CalcLayout stores when there is no "More"
	/// link, which forces the first OnLayout pass to count as a change.
	/// </summary>
	private int _lastMoreIndex = -2;

	/// <summary>
	/// CommandLinks index whose link the "More" link replaces; that link and every later one go
	/// into the More menu. The value is -1 when there is no "More" link.
	/// </summary>
	private int _moreIndex = -1;

	/// <summary>
	/// CommandLinks indices at which a new row begins, pushed in order by CalcLayout.
	/// </summary>
	private C1Stack _wrapPositions = new C1Stack();

	/// <summary>
	/// When false, OnLayout rebuilds even without a detected change; OnLayout resets it to false at
	/// the end, so setting it true spares only the next pass.
	/// </summary>
	private bool _layoutCurrent;

	/// <summary>
	/// Links placed by the last CalcLayout, in display order, including the "More" link when it is
	/// used.
	/// </summary>
	private ArrayList _layoutLinks = new ArrayList();

	public MainMenuAddIn(IBarInternal cmdHolder) : base(cmdHolder)
	{
		_hasMore = false;
	}

	public void RefreshStyle()
	{
		if (_moreLink != null)
		{
			((IC1StyledControl)_moreLink.Command).StyleDescriptorChanged();
		}
	}

	public bool AllowWrap
	{
		get
		{
			return _allowWrap;
		}

		set
		{
			_allowWrap = value;
		}
	}

	public C1VisibleLinks MoreMenuLinks
	{
		get
		{
			if (_moreLink != null)
			{
				return (_moreLink.Command as CalviNixMenu).VisibleLinkList;
			}

			return null;
		}
	}

	public bool LayoutCurrent
	{
		get
		{
			return _layoutCurrent;
		}

		set
		{
			_layoutCurrent = value;
		}
	}

	public override StringFormat TextFormat
	{
		get
		{
			return s_mainMenuFormat;
		}
	}

	public override void OnInitLayout()
	{
		OnLayout();
	}

	public override bool Horizontal
	{
		get
		{
			return true;
		}

		set
		{
		}
	}

	public override void OnLayout()
	{
		// Layout is skipped while the bar has no parent, while the form is minimized, or while the
		// command holder is missing or initializing, unless in design mode.
		if ((_bar).Control.Parent == null)
		{
			return;
		}

		if (_bar.MasterForm != null && _bar.MasterForm.WindowState == FormWindowState.Minimized)
		{
			return;
		}

		if (_bar.CommandHolder == null || _bar.CommandHolder.IsInitializing)
		{
			if (!_bar.DesignMode)
			{
				return;
			}
		}

		if (_updatingLayout == 0)
		{
			_updatingLayout++;
			if ((_bar).Control.Dock != DockStyle.Top)
			{
				(_bar).Control.Dock = DockStyle.Top;
				(_bar).Control.Location = new Point(0, 0);
			}

			// compare to detect changed layout
			int[] arr1 = (int[])_wrapPositions.ToArray(typeof(int));
			// With -1 this only creates the "More" link so that CalcLayout can place it; its menu
			// is not filled here.
			EnsureMoreLink(-1); // create "More" link if necessary
			int newh = CalcLayout();
			// Any right-to-left setting counts as a height change, so in right-to-left mode every
			// pass rebuilds.
			bool heightChanged = (_bar).Control.Height != newh ||
				Bar.RightToLeft != RightToLeft.No;
			bool change = heightChanged || _lastMoreIndex != _moreIndex || _bar.CommandLinks.AnyUnused() ||
				arr1.Length != _wrapPositions.Length;
			if (!change)
			{
				for (int i = 0; i < arr1.Length; i++)
				{
					if (arr1[i] != (int)_wrapPositions[i])
					{
						change = true;
						break;
					}
				}
			}

			if (change || !_layoutCurrent)
			{
				// ResetLinks empties the More menu, which EnsureMoreLink needs before it will
				// refill that menu from _moreIndex.
				ResetLinks(); // detach from hosts
				newh = CalcLayout();
				if (_moreIndex >= 0)
				{
					EnsureMoreLink(_moreIndex);
				}

				_bar.CommandLinks.SetAllUsed(true);
			}
			_lastMoreIndex = _moreIndex;

			if (change || !_layoutCurrent)
			{
				ApplyLayout(true);
				if (heightChanged)
				{
					(_bar).Control.Height = newh;
				}

				_bar.Invalidate();
			}
			_layoutCurrent = false;
			_updatingLayout--;
		}
	}

	public override void OnPopUp(IBarInternal bar, CalviNixLink cl)
	{
		base.OnPopUp(bar, cl);
		// Pushed so that OnMouseMove, which checks whether the stack contains this bar, keeps
		// tracking the pointer while the bar's popup is open; OnPopDown pops it again.
		CalviNixStack.CurrentStack.Push(_bar);
	}

	public override void OnPopDown(bool bCloseSub)
	{
		BarAddIn.TimerStop();
		CalviNixStack.CurrentStack.Pop();
		SetCurrentItem(null);
		base.OnPopDown(bCloseSub);
	}

	public override void OnPaint(PaintEventArgs e)
	{
		if (_updatingLayout > 0)
		{
			return;
		}

		if (e.ClipRectangle.IntersectsWith((_bar).Control.ClientRectangle))
		{
			bool done = false;
			DrawBarEventArgs args = new DrawBarEventArgs(
				e.Graphics, (_bar).Control.ClientRectangle, null, done);
			_bar.OnDrawBar(_bar, args);
			done = args.Done;
			if (!done)
			{
				(_bar).Renderer.FillMainMenuRegion(
					(C1MainMenu)_bar, (_bar).Control.ClientRectangle, e.Graphics);
			}
		}

		foreach (CalviNixLink cl in _bar.VisibleLinks)
		{
			if (cl != null && cl.Command != null && cl.Command.Visible)
			{
				// The current link is drawn Hot, or Pressed and Hot while its submenu is open;
				// other links are drawn Normal, or Dragged if they can be dragged.
				if (cl == _currentCommandLink)
				{
					cl.SetState(cl.IsSubmenuOpen ? ItemStateEnum.Pressed | ItemStateEnum.Hot : ItemStateEnum.Hot);
					DrawItem(cl, e.Graphics);
				}
				else
				{
					cl.SetState(ItemStateEnum.Normal);
					if (cl.CanDragDrop)
					{
						cl.SetState(ItemStateEnum.Dragged);
					}

					DrawItem(cl, e.Graphics);
				}
			}
		}
	}

	public override void OnMouseMove(MouseEventArgs e)
	{
		if (!BarAddIn.IsRealMouseMove())
		{
			return;
		}

		if (CurrentLinkHasInputFocus)
		{
			return;
		}

		// Hover is tracked only when the form has focus and no popup is open, or when this bar is
		// already on the popup stack.
		if ((_bar.MasterParent != null && _bar.MasterParent.FindForm().ContainsFocus &&
			CalviNixStack.CurrentStack.IsEmpty) ||
			CalviNixStack.CurrentStack.Contains(_bar))
		{
			CalviNixLink cl = CommandLinkAtPoint(e.X, e.Y);
			// A null hit clears the current item only when the bar is not parked, so a parked bar
			// keeps its item while the pointer is over empty space.
			if (cl != null || !BarIsParked)
			{
				SetCurrentItem(cl);
			}

			ShowTooltipWindow(cl, true);
		}
	}

	public override void DragLinkBegin(CalviNixLink clDrag,
		int iDragItemX, int iDragItemY)
	{
		base.DragLinkBegin(clDrag, iDragItemX, iDragItemY);
		// The "More" link is never handed to the design-time dragger.
		if (clDrag == _moreLink)
		{
			return;
		}

		if (_bar.DesignMode)
		{
			CommandLinkDragger.Begin(clDrag);
		}
	}

	public override Point ScreenPointToClient(int x, int y)
	{
		return (_bar as Control).PointToClient(new Point(x, y));
	}

	public override Rectangle Bounds
	{
		get
		{
			return ((Control)_bar).Bounds;
		}
	}

	public override void DrawItem(CalviNixLink cl, Graphics g)
	{
		cl.Draw(g, _bar);
	}

	public override CalviNixLink CommandLinkAtPoint(int x, int y)
	{
		foreach (CalviNixLink cl in _bar.VisibleLinks)
		{
			if (cl.Command.Visible)
			{
				if (cl.Bounds.Contains(x, y))
				{
					return cl;
				}
			}
		}

		return null;
	}

	private int CalcLayout()
	{
		_updatingLayout++;
		Graphics g = null;
		try
		{
			g = (_bar).Control.CreateGraphics();
		}
		catch
		{
			_updatingLayout--;
			return _itemSize;
		}

		CalcPadding(g);
		int extArrowWidth = (_bar).Renderer.GetExtArrowWidth();

		_bar.QueryCommandsStatus();

		Point ptCur = new Point(1, 0);

		// get width of parent client area:
		Control masterParent = _bar.MasterParent;
		int tempVar = ((C1MainMenu)_bar).MdiChildCount;
		// Example: a client width of 800 with MdiChildCount 60 gives maxw 740. Without a parent,
		// or with a zero parent width, the limit is 2048.
		int maxw = (masterParent != null &&
			masterParent.ClientSize.Width > 0) ?
			(masterParent.ClientSize.Width - tempVar) : (2 * 1024);

		CalviNixLink cllast = null;
		_hasMore = false;
		_moreIndex = -1;

		// reset the laid out links
		_layoutLinks.Clear();
		// calculate layout
		this._wrapPositions.Clear();
		bool mustwrap = true;

		// set menu height to max height
		// of all visible links.
		int newsz = _itemSize;
		// First pass: the row height becomes that of the tallest displayable link, but it never
		// drops below the previous _itemSize.
		for (int pos = 0; pos < _bar.CommandLinks.Count; pos++)
		{
			CalviNixLink cl = _bar.CommandLinks[pos];
			if (CalviNixLink.IsDisplayable(cl))
			{
				Size szXP = cl.Measure(g, _bar);
				newsz = Math.Max(newsz, szXP.Height);
			}
		}

		_itemSize = newsz;

		for (int pos = 0; pos < _bar.CommandLinks.Count; pos++)
		{
			CalviNixLink cl = _bar.CommandLinks[pos];
			if (CalviNixLink.IsDisplayable(cl))
			{
				Size szXP = cl.Measure(g, _bar);
				// Every link except the last reserves room for the "More" arrow.
				int extarrow = pos == _bar.CommandLinks.Count - 1 ? 0 : extArrowWidth;
				// Because && binds tighter than ||, overflow triggers a wrap even when _allowWrap
				// is false. NewColumn triggers a wrap only when wrapping is allowed and the link
				// is not the first one. Example: ptCur.X 700, width 50, maxw 740 and extarrow 14
				// give 750 > 726, so the link wraps.
				bool wrap = _allowWrap && cl.NewColumn && !mustwrap ||
					ptCur.X + szXP.Width > maxw - extarrow;

				mustwrap = false;
				if (cllast != null && wrap)
				{
					if (!_allowWrap || pos > 0)
					{
						if (_allowWrap)
						{
							// A new row starts at the horizontal padding, one item height below
							// the top of the previous link.
							ptCur.X = _paddingH;
							ptCur.Y = _itemSize + cllast.Bounds.Top;
							this._wrapPositions.Push(pos);
						}
						else
						{
							// "More" item:
							_hasMore = true;
							_moreIndex = pos;
							cl = _moreLink;
							szXP.Width = extArrowWidth;
							ptCur.X += 1;
						}
					}
				}

				cl.SetBounds(new Rectangle(ptCur, szXP));
				_layoutLinks.Add(cl);
				ptCur.X += szXP.Width;
				cllast = cl;
				if (_hasMore)
				{
					break;
				}
			}
			else
			{
				// We must reset layout to invalid for invisible or null links.
				if (cl != null)
				{
					cl.SetBounds(Rectangle.Empty);
				}
			}
		}

		g.Dispose();

		ApplyLayout(false);
		_updatingLayout--;
		// The height returned is the bottom of the last placed link, which grows with the number
		// of rows.
		return cllast == null ? _itemSize : cllast.Bounds.Bottom;
	}

	private void ApplyLayout(bool bSetAllLinksLayout)
	{
		_updatingLayout++;
		for (int pos = 0; pos < _bar.CommandLinks.Count; pos++)
		{
			CalviNixLink cl = _bar.CommandLinks[pos];
			if (CalviNixLink.IsDisplayable(cl))
			{
				// Links from the "More" index on are not sized; they lose their bounds and, with
				// bSetAllLinksLayout, their nested controls are cleared.
				if (_hasMore && pos >= _moreIndex)
				{
					cl.SetBounds(Rectangle.Empty);
					if (bSetAllLinksLayout)
					{
						// clear layout of other:
						cl.PositionNestedControl(Rectangle.Empty);
					}
					continue;
				}

				Size szXPCommand =
					new Size(cl.Bounds.Width, _itemSize);
				// Each placed link keeps its measured width and takes the common row height.
				cl.SetSize(szXPCommand.Width, szXPCommand.Height);
			}
			else if (cl != null)
			{
				cl.SetBounds(Rectangle.Empty);
				if (bSetAllLinksLayout)
				{
					cl.PositionNestedControl(Rectangle.Empty);
				}
			}
		}

		if (_bar.RightToLeft != RightToLeft.No)
		{
			ApplyRightToLeft();
		}

		// set VisibleLinks in parking layout
		if (bSetAllLinksLayout && !_bar.VisibleLinks.MatchesLinks(_layoutLinks))
		{
			_bar.VisibleLinks.ClearBase();
			_bar.VisibleLinks.AddRange(_layoutLinks);
			for (int j = 0; j < _bar.VisibleLinks.Count; j++)
			{
				CalviNixLink linkJ = _bar.VisibleLinks[j];
				linkJ.Layout(_bar);
				linkJ.PositionNestedControl(linkJ.Bounds);
			}
		}

		_updatingLayout--;
	}

	private void ApplyRightToLeft()
	{
		Control master = _bar.MasterParent;
		if (master == null || master.ClientSize.Width == 0)
		{
			return;
		}
		int tempVar = ((C1MainMenu)_bar).MdiChildCount;
		// Mirrors the layout: each link is placed to the left of the previous one, starting from
		// the right edge. Example: with r 740 and widths 50 then 60, the links get X 690 and 630.
		// At each wrap position placement restarts at r. The "More" link is not in CommandLinks,
		// so it never matches a wrap position.
		int r = master.ClientSize.Width - tempVar;
		int tmp = r;
		for (int curLink = 0; curLink < _layoutLinks.Count; curLink++)
		{
			CalviNixLink cl = _layoutLinks[curLink] as CalviNixLink;
			for (int j = 0; j < this._wrapPositions.Length; j++)
			{
				// The wrap positions hold CommandLinks indices, so the link at each one is
				// compared with the current laid out link.
				if (_bar.CommandLinks[(int)this._wrapPositions[j]] == cl)
				{
					tmp = r;
					break;
				}
			}

			tmp -= cl.Bounds.Width;
			cl.SetLocation(tmp, cl.Bounds.Y);
		}
	}

	internal void ResetLinks()
	{
		_updatingLayout++;
		// Nothing is cleared until the "More" link exists.
		if (_moreLink != null)
		{
			_bar.VisibleLinks.ClearBase();
			CalviNixMenu cm = _moreLink.Command as CalviNixMenu;
			if (cm != null)
			{
				cm.CommandLinks.ClearAll();
			}

			_bar.CommandLinks.SortIfNeeded();
		}

		_updatingLayout--;
	}

	private void EnsureMoreLink(int startIndex)
	{
		_updatingLayout++;
		CalviNixMenu cm = null;
		if (_moreLink == null)
		{
			_moreLink = new CalviNixLink();
			cm = new CalviNixMenu();
			cm.HideNonRecentLinks = false;
			if (_bar.CommandHolder != null)
			{
				cm.Text = _bar.CommandHolder.UIStrings[UIStringsEnum.More];
				// Subscribed only once, when the link is created, so that the caption follows
				// later string changes.
				_bar.CommandHolder.UIStrings.CollectionChanged += new EventHandler(this.OnUIStringsChanged);
			}

			cm.ApplyStyleDescriptor(_bar.StyleDescriptor);
			cm.ServiceFlag = CommandRole.Service;
			cm.ShowToolTips = _bar.ShowToolTips;
			_moreLink.Command = cm;
		}
		else
		{
			cm = _moreLink.Command as CalviNixMenu;
		}

		if (startIndex >= 0)
		{
			// The menu is filled, with clones of every link from startIndex to the end, only when
			// it is empty.
			if (cm.CommandLinks.Count == 0)
			{
				cm.CloseOnItemClick = ((C1MainMenu)_bar).CloseMoreOnItemClick;
				cm.CommandLinks.BeginUpdate();
				for (int pos = startIndex; pos < _bar.CommandLinks.Count; pos++)
				{
					CalviNixLink cl = _bar.CommandLinks[pos].CloneForMerge(true);
					cm.CommandLinks.Add(cl);
				}

				cm.CommandLinks.EndUpdate();
			}
		}

		_updatingLayout--;
	}

	private void OnUIStringsChanged(object sender, EventArgs e)
	{
		if (_moreLink != null)
		{
			_moreLink.Command.Text = ((UIStrings)sender)[UIStringsEnum.More];
		}
	}
}
