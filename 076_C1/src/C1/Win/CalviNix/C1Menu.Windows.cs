using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using App.Util;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Lays out main menu links in wrapped rows or moves the links that do not fit into a "More" menu.
	/// </summary>
	internal class OverflowBarLayout : CommandBarController
	{
		bool _mixedLayout = true;
		CalviNixLink _moreLink = null;
		bool _lastColumnIsIncomplete = false;
		/// <summary>
		/// Starts at -2 so the first pass never matches an overflow index, which is -1 or higher.
		/// </summary>
		int _cachedMainHeight = -2;
		int _cachedBottomBarHeight = -1;
		/// <summary>
		/// Indices of the links that start a wrapped row, compared between passes.
		/// </summary>
		C1Stack _cachedMargins = new C1Stack();
		bool _layoutChaged = false;
		ArrayList _bottomBarLinks = new ArrayList();

		/// <summary>
		/// Initializes a new instance of the <see cref="OverflowBarLayout"/> class.
		/// </summary>
		/// <param name="bar">Reference to the parent bar.</param>
		public OverflowBarLayout(IBarHost bar) : base(bar)
		{
			// The layout is not incomplete until CalculateMainPartSize finds a link that does not
			// fit.
			_lastColumnIsIncomplete = false;
		}

		/// <summary>
		/// Refreshes the bar of the overflow menu's command.
		/// </summary>
		public void RefreshCommand()
		{
			if (_moreLink != null)
			{
				((IBarHost)_moreLink.Command).RefreshBar();
			}
		}

		/// <summary>
		/// Gets or sets whether links wrap onto new rows instead of moving into the "More" menu.
		/// </summary>
		public bool WrapEnabled
		{
			get { return _mixedLayout; }
			set { _mixedLayout = value; }
		}
		
		/// <summary>
		/// Returns the command links of the "More" menu.
		/// </summary>
		public CommandLinkList MoreMenu
		{
			get
			{
                if (_moreLink != null)
				{
					CalviNixMenu cm = this._moreLink.Command as CalviNixMenu;
					return cm.ItemLinks;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets a flag that lets the next layout pass skip reformatting when nothing has changed; it is reset after each pass.
		/// </summary>
		public bool LayoutPending
		{
			get { return _layoutChaged; }
			set { _layoutChaged = value; }
		}

		/// <summary>
		/// Returns the text format to use in calculations.
		/// </summary>
		public override  StringFormat TextFormat
		{
			get { return CenteredFormat; }
		}

		/// <summary>
		/// Reformats its commandlinks and recalculates its bounds.
		/// </summary>		
		public override void ResetState()
		{
			Deactivate();
		}

		/// <summary>
		/// Always returns true; setting the value is ignored.
		/// </summary>
		public override bool Horizontal
		{
			get { return true; }
			set {}
		}

		/// <summary>
		/// Reformats its commandlinks and recalculates its bounds.
		/// </summary>
		public override void Deactivate()
		{
			// There is no layout without a parent, while the master form is minimized, or, outside
			// design time, while the holder is missing or still initializing.
			if (ownerBar.Control.Parent == null)
				return;
			if (ownerBar.MasterForm != null && 
				     ownerBar.MasterForm.WindowState == FormWindowState.Minimized)
				return;
			if (ownerBar.CommandHolder == null || 
				      ownerBar.CommandHolder.IsInitializing)
			{
				if (!ownerBar.DesignMode)
					return;
			}

			// Avoid reentrance
			if (lockCount == 0)
			{
				lockCount++;

				// The bar is always docked at the top, since its height is derived from the width
				// of its master parent.
				if (ownerBar.Control.Dock != DockStyle.Top)
				{
					ownerBar.Control.Dock = DockStyle.Top;
					ownerBar.Control.Location = new Point(0, 0);
				}

				// Save previous layout
				int[] tmpMargins = (int[])_cachedMargins.ToArray(typeof(int));

				// Call layout and calculate size
				MakeMoreSubMenu(-1);
				int newHeight = CalculateMainPartSize();

				// A change in the computed height alone forces a full reformat and a resize of the
				// control.
				bool needReformat = ownerBar.Control.Height != newHeight;
				// The remaining checks compare this pass with the last one: the overflow index (-1
				// when nothing overflowed), new links, and the indices where wrapped rows begin.
				// Any difference means the links must be rebuilt even if the height is unchanged.
				bool hasNewBottomBarHeight = needReformat || _cachedMainHeight != _cachedBottomBarHeight;
				if (hasNewBottomBarHeight == false)
					hasNewBottomBarHeight = ownerBar.CommandLinks.HasNewLinks();
				if (hasNewBottomBarHeight == false)
					hasNewBottomBarHeight = (tmpMargins.Length != _cachedMargins.Length);
				if (hasNewBottomBarHeight == false)
				{
					for (int i = 0; i < tmpMargins.Length; i++)
						if (tmpMargins[i] != (int)_cachedMargins[i])
						{
							hasNewBottomBarHeight = true;
							break;
						}
				}

				// When LayoutPending is false, the rebuild always runs; setting it to true only
				// lets an unchanged layout skip the rebuild.
				if (needReformat || hasNewBottomBarHeight || _layoutChaged == false)
				{
					// The "More" menu is filled only while it is empty, so it has to be cleared
					// before MakeMoreSubMenu can refill it from the new overflow index.
					ClearMoreMenu();

					// Recalculate size
					newHeight = CalculateMainPartSize();
					// A negative index means every shown link fits, so the "More" menu stays
					// empty.
					if (_cachedBottomBarHeight >= 0)
						MakeMoreSubMenu(_cachedBottomBarHeight);

					// Refresh visibility
					ownerBar.CommandLinks.RefreshVisibility(true);
				}
				// Remembered so the next pass can tell whether the overflow index moved.
				_cachedMainHeight = _cachedBottomBarHeight;

				// Recalculate size
				if (needReformat || hasNewBottomBarHeight || _layoutChaged == false)
				{
					HideAllMain(true);
					if (needReformat)
						ownerBar.Control.Height = newHeight;

				    ownerBar.Collapse();
				}
				_layoutChaged = false;
				lockCount--;
			}
		}

		/// <summary>
		/// Saves the focused control and registers the bar as an open popup.
		/// </summary>
		/// <param name="bar">The bar.</param>
		/// <param name="link">CalviNixLink.</param>
		public override void SaveFocusedControl(IBarHost bar, CalviNixLink link)
		{
			base.SaveFocusedControl(bar, link);
            // Pushed here and popped in RestoreFocus, so the two calls must stay paired.
            PopupStack.Instance.Push(ownerBar);
		}

		/// <summary>
		/// Stops hover tracking, unregisters the bar as an open popup and clears the selected link.
		/// </summary>
		/// <param name="saveRecentLinks">Passed on to the base implementation.</param>
		public override void RestoreFocus(bool saveRecentLinks)
		{
            StopHoverTimer();
            // Must match the push made in SaveFocusedControl.
            PopupStack.Instance.Pop();
            SetSelectedLink(null);
			base.RestoreFocus(saveRecentLinks);
		}

        /// <summary>
        /// Forces repaint for all commandlinks.
        /// </summary>
        public override void OnPaint(PaintEventArgs e)
        {
            // Painting is skipped while a layout pass holds the lock, because link bounds may be
            // only partly updated.
            if (lockCount > 0)
                return;
            if (e.ClipRectangle.IntersectsWith(ownerBar.Control.ClientRectangle))
            {
                DrawBarEventArgs args = new DrawBarEventArgs(e.Graphics, ownerBar.Control.ClientRectangle, null, false);
                ownerBar.OnDrawBar(ownerBar, args);
                if (!args.Done)
                    CalviNixHolder.GetPainter(ownerBar).DrawMainMenu((C1MainMenu)ownerBar, ownerBar.Control.ClientRectangle, e.Graphics);
            }
            foreach (CalviNixLink link in ownerBar.VisibleLinks)
                if (link != null && link.Command != null && link.Command.Visible)
                {
                    // The selected link is drawn pressed while its submenu is the open one and
                    // highlighted otherwise.
                    if (link == currentLink)
                    {
                        link.DrawState((link.IsRecentParent ? ItemStateEnum.Pressed : ItemStateEnum.Highlighted));
                        DrawLink(link, e.Graphics);
                    }
                    else
                    {
                        link.DrawState(ItemStateEnum.Normal);
                        // Links that can be dragged get the dragged state on top of normal.
                        if (link.CanDragDrop)
                            link.DrawState(ItemStateEnum.Dragged);
                        DrawLink(link, e.Graphics);
                    }
                }
        }

        /// <summary>
        /// Changes the selected link and its tooltip depending on the mouse position.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            if (CursorMoved() == false)
                return;
            // A link that has keyboard focus keeps the selection regardless of the mouse.
            if (HasFocusedLink)
                return;
            bool active = ownerBar.MasterParent != null &&
                          ownerBar.MasterParent.ContainsFocus;
            // Check mouse position
            if (active && PopupStack.Instance.IsEmpty || PopupStack.Instance.Contains2(ownerBar))
            {
                CalviNixLink link = HitTestLink(e.X, e.Y);
                // With a locked selection, moving off every link keeps the current selection
                // instead of clearing it.
                if (link != null || IsSelectionLocked == false)
                    SetSelectedLink(link);
                UpdateToolTip(link, true);
            }
        }

		/// <summary>
		/// Handles a click on a link; at design time starts dragging it unless it is the "More" link.
		/// </summary>
		public override void OnCustomClick(CalviNixLink link, int x, int y)
		{
			base.OnCustomClick(link, x, y);
			// The "More" link is never dragged at design time.
			if (link == this._moreLink)
				return;
			if(ownerBar.DesignMode)
				LinkDragController.Begin(link);
		}

		/// <summary>
		/// Returns the point in the bar's client coordinates.
		/// </summary>
		/// <param name="x">X position relative to screen.</param>
		/// <param name="y">Y position relative to screen.</param>
		public override Point TranslatePoint(int x, int y)
		{
			Control ctrl = ownerBar as Control;
			return ctrl.PointToClient(new Point(x, y));
		}

		/// <summary>
		/// Returns the bounds of the bar control.
		/// </summary>
		public override Rectangle Bounds
		{
			get { return (ownerBar as Control).Bounds; }
		}

		/// <summary>
		/// Draws the given CalviNixLink object.
		/// </summary>
		/// <param name="link"></param>
		/// <param name="graph"></param>
		public override void DrawLink(CalviNixLink link, Graphics graph)
		{
			link.DrawLink(graph, ownerBar);
		}

		/// <summary>
		/// Returns the visible link at the given point, or null.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
        public override CalviNixLink HitTestLink(int x, int y)
        {

            foreach (CalviNixLink link in ownerBar.VisibleLinks)
                if (link.Command.Visible)
                    if (link.Bounds.Contains(x, y))
                        return link;
            return null;

        }

        /// <summary>
        /// Calculates the bounds of the links and returns the height of the bar.
        /// </summary>
        private int CalculateMainPartSize()
        {
            lockCount++;

            Graphics gp = null;
            try
            {
                gp = ownerBar.Control.CreateGraphics();
            }
            catch
            {
                // If no Graphics can be created, the current link height is returned and no bounds
                // change; lockCount must be balanced before this early return.
                lockCount--;
                return linkHeight;
            }

			LayoutMetrics(gp);

            // Calculate
            int gap = CalviNixHolder.GetPainter(ownerBar).GetLinkGap();
            ownerBar.CloseMenus();
            Point pt = new Point(1, 0);
            Control ctrl = ownerBar.MasterParent;
            int maxWidth_last = ((C1MainMenu)ownerBar).MoreMenuCount;
            // Without a master parent the width is capped at 2048. With one, the client width is
            // reduced by the reserved MoreMenuCount amount.
            int maxWidth = (ctrl != null ? ctrl.ClientSize.Width - maxWidth_last : 2048);
            CalviNixLink lastLink = null;
            _lastColumnIsIncomplete = false;
            _cachedBottomBarHeight = -1;
            _bottomBarLinks.Clear();
            _cachedMargins.Clear();

            // Calculate bounds for all links
            bool checkNewColumnFlag = true;
            for (int i = 0; i < ownerBar.CommandLinks.Count; i++)
            {
                CalviNixLink link = ownerBar.CommandLinks[i];
                if (CalviNixLink.IsLinkShown(link))
                {
					Size size = link.CalculateSize (gp, ownerBar);
                    // The last link needs no trailing gap, so it may run up to the full available
                    // width.
                    int sizeGap = (i == ownerBar.CommandLinks.Count - 1) ? 0 : gap;
                    // A link breaks the row when it is too wide for what is left, or, in wrap
                    // mode, when it is flagged NewColumn. The flag is ignored on the first shown
                    // link so that a leading NewColumn cannot open an empty row.
                    bool wrapLine =
                        (_mixedLayout && link.NewColumn && checkNewColumnFlag == false) ||
                        pt.X + size.Width > maxWidth - sizeGap;
                    checkNewColumnFlag = false;
                    if (lastLink != null)
                        if (wrapLine)
                            if (_mixedLayout == false || i > 0)
                            {
                                // Wrap mode starts a new row one link height below the previous
                                // link and records the index, which Deactivate compares between
                                // passes.
                                if (_mixedLayout)
                                {
                                    pt.X = textOffsetX;
                                    pt.Y = linkHeight + lastLink.Bounds.Top;
                                    _cachedMargins.Push(i);
                                }
                                else
                                {
                                    // Overflow mode puts the "More" link in place of the link that
                                    // did not fit, records the link's index as the start of the
                                    // "More" items, and stops the loop after placing it.
                                    _lastColumnIsIncomplete = true;
                                    _cachedBottomBarHeight = i;
                                    link = _moreLink;
                                    // The "More" link is given the link gap as its width, not its
                                    // measured size.
                                    size.Width = gap;
                                    pt.X += 1;
                                }
                            }

                    // All links share the tallest height seen, which HideAllMain later applies to
                    // each of them.
                    linkHeight = Math.Max(linkHeight, size.Height);
                    link.SetBounds(new Rectangle(pt, size));
                    _bottomBarLinks.Add(link);
                    pt.X += size.Width;
                    lastLink = link;
                    if (_lastColumnIsIncomplete)
                        break;
                }
                else
                    if (link != null)
                        link.SetBounds(Rectangle.Empty);
            }
            gp.Dispose();
            HideAllMain(false);
            lockCount--;

            if (lastLink == null)
                return linkHeight;

            // The bar height is the bottom of the last placed link, so wrapped rows add height.
            // Example: two rows with links 20 high give 40.
            return lastLink.Bounds.Bottom;
        }

        /// <summary>
        /// Gives the shown links the common height and, when requested, places them and refreshes the visible links.
        /// </summary>
        /// <param name="showBottomBarElements">Indicates whether to show bottom bar elements.</param>
        private void HideAllMain(bool showBottomBarElements)
        {
            lockCount++;
            for (int i = 0; i < ownerBar.CommandLinks.Count; i++)
            {
                CalviNixLink link = ownerBar.CommandLinks[i];
                if (CalviNixLink.IsLinkShown(link))
                {
                    // Links from the overflow index on now live in the "More" menu. They are left
                    // out of the main bar and, when showing, their hosted controls are moved off.
                    if (_lastColumnIsIncomplete && i >= _cachedBottomBarHeight)
                    {
                        link.SetBounds(Rectangle.Empty);
                        if (showBottomBarElements)
                            link.PositionControl(Rectangle.Empty);
                        continue;
                    }
                    link.SetSize(link.Bounds.Width, linkHeight);
                }
                else
                    if (link != null)
                    {
                        link.SetBounds(Rectangle.Empty);
                        if (showBottomBarElements)
                            link.PositionControl(Rectangle.Empty);
                    }
            }
            // The visible list is rebuilt only when it differs from the links placed in this pass,
            // which avoids re-parenting and moving controls on every layout.
            if (showBottomBarElements && !ownerBar.VisibleLinks.MatchesLinks(_bottomBarLinks))
            {
                ownerBar.VisibleLinks.ClearRaw();
                ownerBar.VisibleLinks.AddRange(_bottomBarLinks);
                for (int i = 0; i < ownerBar.VisibleLinks.Count; i++)
                {
                    CalviNixLink link = ownerBar.VisibleLinks[i];
                    link.SetOwner(ownerBar);
                    link.PositionControl(link.Bounds);
                }
            }
            lockCount--;
        }
        
		/// <summary>
		/// Clears the visible links and the "More" menu and restores the links' bounds.
		/// </summary>
		internal void ClearMoreMenu()
		{
			lockCount++;
			if(_moreLink != null)
			{
				ownerBar.VisibleLinks.ClearRaw();

				CalviNixMenu menu = _moreLink.Command as CalviNixMenu;
				if(menu != null)
					menu.CommandLinks.ClearAll();

				ownerBar.CommandLinks.RestoreLinksBounds();
			}
			lockCount--;
		}

        /// <summary>
        /// Creates the "More" commandlink if needed and fills its menu with the links from the given index on.
        /// </summary>
        private void MakeMoreSubMenu(int indexStart)
        {
            lockCount++;
            CalviNixMenu cm = null;
            if (_moreLink == null)
            {
	            _moreLink = new CalviNixLink();
                cm = new CalviNixMenu();
                cm.HideNonRecentLinks = false;
                if(ownerBar.CommandHolder != null)
                {
                    // The text follows the holder's UI strings, and the handler keeps it current
                    // when they change.
                    cm.Text = ownerBar.CommandHolder.UIStrings[UIStringsEnum.More];
                    ownerBar.CommandHolder.UIStrings.CollectionChanged += new EventHandler(OnMoreStringCollectionChanged);
                }
				cm.SetMenuColors (ownerBar.Colors);
                cm.HiddenPart = BarPart.ExpandIndicator;
                cm.ShowToolTips = ownerBar.ShowToolTips;
                _moreLink.Command = cm;
            }
            else
                cm = _moreLink.Command as CalviNixMenu;

            // The menu is filled only when it is empty, so calling this twice without
            // ClearMoreMenu does not add duplicates. The items are clones, so the originals keep
            // their place in the bar.
            if(indexStart >= 0 && cm.CommandLinks.Count == 0)
            {
                cm.CloseOnItemClick = ((C1MainMenu)ownerBar).CloseMoreOnItemClick;
                cm.CommandLinks.BeginUpdate();
                for (int i = indexStart; i < ownerBar.CommandLinks.Count; i++)
                {
                    CalviNixLink link = ownerBar.CommandLinks[i];
                    CalviNixLink alike = link.Clone();
                    cm.CommandLinks.Add(alike);
                }
                cm.CommandLinks.EndUpdate();
            }
            lockCount--;
        }

        private void OnMoreStringCollectionChanged(object sender, EventArgs e)
        {
            if(_moreLink != null)
				_moreLink.Command.Text = ((UIStrings)sender)[UIStringsEnum.More];
        }

        /// <summary>
        /// Calculates bounds of given icon.
        /// </summary>
        /// <param name="normal">Bounds of main part of CommandLink.</param>
        private Rectangle GetIconBounds(Rectangle normal)
        {
            int gap = 1;
            int d = normal.Height - gap * 2;
            return new Rectangle(normal.X + gap, normal.Y, d, d);            
        }
    }

    /// <summary>
    /// Native layered window that draws a drop shadow around a form.
    /// </summary>
    internal partial class DropShadowWindow : NativeWindow
    {
        Form form;
        Rectangle rRect;

        /// <summary>
        /// Creates the shadow window for the given form.
        /// </summary>
        /// <param name="form">Form to add the shadow to.</param>
        public static void Attach(Form form)
        {
            // Create a new instance
            new DropShadowWindow(form);
        }

        private void OnHandleClose(object sender, EventArgs e)
        {
            // Both handlers are removed before the form reference is cleared, so a later event
            // cannot reach a destroyed window. A size change also ends the shadow.
            form.Closed -= new EventHandler(OnHandleClose);
            form.SizeChanged -= new EventHandler(OnHandleClose);
            form = null;
            // Make shadow invisible
            NativeMethods.ShowWindow(base.Handle, 0);
            DestroyHandle();
        }

        private Region BuildIndentRegion(int indent)
        {
            // The form's region is intersected with a copy of itself shifted by 3,3 and then
            // offset by the indent. Excluding the form's own region leaves only the part that
            // sticks out past the form.
            Region res1 = form.Region.Clone();
            Region res2 = res1.Clone();
            res2.Translate(3, 3);
            res1.Intersect(res2);
            res2.Dispose();
            res1.Translate(indent, indent);
            res1.Exclude(form.Region);
            return res1;
        }

        private void BuildBorderEffect()
        {
            Bitmap bitmap = new Bitmap(rRect.Width, rRect.Height, PixelFormat.Format32bppArgb);
            Graphics sceneGraph = Graphics.FromImage(bitmap);
            SolidBrush br = new SolidBrush(Color.FromArgb(25, 0, 0, 16));
            // Four offset copies of the form's region are painted, each with alpha 25, from indent
            // 4 down to 1. Pixels covered by more copies build up more alpha, so the shadow fades
            // outward.
            for (int i = 4; i > 0; --i)
            {
                Region res = BuildIndentRegion(i);
                sceneGraph.FillRegion(br, res);
                res.Dispose();
            }
            br.Dispose();

            IntPtr hScreenDC = NativeMethods.GetDC(IntPtr.Zero);
            IntPtr dest = NativeMethods.CreateCompatibleDC(hScreenDC);
            // Transparent pixels stay fully transparent in the layered window.
            IntPtr hBmp = bitmap.GetHbitmap(Color.FromArgb(0));

            IntPtr tmpBmp = NativeMethods.SelectObject(dest, hBmp);
            NativeMethods.OffsetPoint size = new NativeMethods.OffsetPoint();
            size.X = rRect.Width;
            size.Y = rRect.Height;
            NativeMethods.PointInt srcP = new NativeMethods.PointInt();
            srcP.X = rRect.Left;
            srcP.Y = rRect.Top;
            NativeMethods.PointInt destP = new NativeMethods.PointInt();
            destP.X = 0;
            destP.Y = 0;
            NativeMethods.PackedColor bf = new NativeMethods.PackedColor();
            bf.Red = 0;
            bf.Green = 0;
            bf.Blue = 255;
            bf.Alpha = 1;
            NativeMethods.UpdateLayeredWindow(base.Handle, hScreenDC, ref srcP, ref size, dest, ref destP, 0, ref bf, 0x00000002);

            // The previous bitmap is selected back into the DC before the DC and the HBITMAP are
            // deleted, since a bitmap cannot be deleted while it is selected.
            NativeMethods.SelectObject(dest, tmpBmp);
            NativeMethods.ReleaseDC(IntPtr.Zero, hScreenDC);
            NativeMethods.DeleteObject(hBmp);
            NativeMethods.DeleteDC(dest);

            bitmap.Dispose();
            sceneGraph.Dispose();
        }

        /// <summary>
        /// Process Windows messages.
        /// </summary>
        /// <param name="m">Message.</param>
        protected override void WndProc(ref Message m)
        {
            int msg = (int)m.Msg;
            switch (msg)
            {
                case 0x0014:
                    return;
                case 0x0021:
                    m.Result = (IntPtr)4;
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
