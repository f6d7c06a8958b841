/*
 * Lays out, paints and tracks the mouse for a menu bar that is docked to the top and always
 * horizontal. OnLayout drives a measuring pass in LayoutItems, which places visible command links
 * left to right. It either wraps them into more rows or, when wrapping is off, cuts the row at the
 * first link that no longer fits and puts a shared extension link in its place. ManageExtension
 * fills that extension's submenu with clones of the cut-off links, and ApplyLayout sets link
 * heights, mirrors positions for right-to-left and publishes the placed links as the bar's
 * VisibleLinks. The _updatingLayout counter is raised around each layout step, so OnLayout ignores
 * nested calls and OnPaint draws nothing meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix
{
    internal class MainMenuAddIn : BarAddIn
    {
        /// <summary>
        /// Extension link whose command is a CalviNixMenu. It is created lazily by ManageExtension
        /// and reused for the life of the add-in.
        /// </summary>
        CalviNixLink _extensionCl;
        /// <summary>
        /// Set by LayoutItems when wrapping is off and a link overflowed. ApplyLayout reads it to
        /// stop at _startMore.
        /// </summary>
        bool _showMore;
        bool _formLayout; // called from form, not by function update
        bool _wrappable = true;
        int _oldMore = -2; // value of _startMore used during measure
        int _startMore = -1; // command number of who doesn't we show
        C1Stack _menuWraps = new C1Stack(); // measure indexes wrapped
        /// <summary>
        /// Links placed by the last measuring pass, in order, possibly ending with _extensionCl.
        /// ApplyLayout compares this list with VisibleLinks, and RightToLeftLayout indexes it by
        /// the wrap positions.
        /// </summary>
        System.Collections.ArrayList _testLinks = new System.Collections.ArrayList();

        public MainMenuAddIn(IBarInternal bar) : base(bar)
        {
            _showMore = false;
        }

        /// <summary>
        /// Only the extension command is forwarded here. Nothing happens before the first layout
        /// has created it.
        /// </summary>
        public void StyleDescriptorChanged()
        {
            if (_extensionCl != null)
                ((IBarInternal)_extensionCl.Command).StyleDescriptorChanged();
        }

        public bool Wrappable
        {
            get
            {
                return _wrappable;
            }
            set
            {
                _wrappable = value;
            }
        }

        /// <summary>
        /// Returns null until ManageExtension has created the extension link. After that it returns
        /// whatever the extension menu currently shows.
        /// </summary>
        public C1VisibleLinks MoreLinks
        {
            get
            {
                if (_extensionCl != null)
                    return ((CalviNixMenu)_extensionCl.Command).VisibleLinks;
                return null;
            }
        }

        public bool InFormLayout
        {
            get
            {
                return (_formLayout);
            }
            set
            {
                _formLayout = value;
            }
        }

        public override StringFormat TextFormat
        {
            get
            {
                return (s_mainMenuFormat);
            }
        }

        public override void OnInitLayout()
        {
            OnLayout();
        }

        /// <summary>
        /// The setter ignores its value, so this bar can never be made vertical.
        /// </summary>
        public override bool Horizontal
        {
            get
            {
                return (true);
            }
            set
            { }
        }

        /// <summary>
        /// Skips layout when there is no parent or the master form is minimized. It also skips
        /// while the command holder is missing or initializing, except in design mode.
        /// </summary>
        public override void OnLayout()
        {
            if (_bar.Control.Parent == null)
                return;
            if ((_bar.MasterForm != null) &&
                (_bar.MasterForm.WindowState == FormWindowState.Minimized))
                return;
            if ((_bar.CommandHolder == null) ||
                (_bar.CommandHolder.Initializing))
                if (!(_bar.DesignMode))
                    return;

            // Guard against reentrancy: setting Dock or Height below can raise layout again, and
            // those nested calls fall through here.
            if (_updatingLayout == 0)
            {
                _updatingLayout++;
                if (_bar.Control.Dock != DockStyle.Top)
                {
                    _bar.Control.Dock = DockStyle.Top;
                    _bar.Control.Location = new Point(0, 0);
                }

                // Snapshot of the previous wrap indexes, taken before LayoutItems clears
                // _menuWraps, so the new layout can be compared with the old one.
                int[] menuWraps = (int[])_menuWraps.ToArray(typeof(int));
                // A position of -1 only ensures the extension link exists, because LayoutItems may
                // substitute it for an overflowing link.
                ManageExtension(-1);

                int barHeight = LayoutItems();
                // Any right-to-left setting counts as resized, so RTL bars always take the full
                // relayout path.
                bool resized = (_bar.Control.Height != barHeight) ||
                    (Bar.RightToLeft != RightToLeft.No);

                // check change from previous layout
                bool layoutChanged = resized ||
                    (_oldMore != _startMore) ||
                    _bar.CommandLinks.MustLayout() ||
                    (menuWraps.Length != _menuWraps.Length);
                // The lengths already match here, so comparing element by element finds any row
                // break that moved.
                if (!layoutChanged)
                {
                    for (int i = 0; i < menuWraps.Length; i++)
                    {
                        if (menuWraps[i] != (int)_menuWraps[i])
                        {
                            layoutChanged = true;
                            break;
                        }
                    }
                }

                // A layout requested by the form itself runs the full pass only if something
                // changed, while any other call always does. The extension is cleared first, so
                // the second LayoutItems measures the original links rather than merged clones.
                if (layoutChanged || !_formLayout)
                {
                    ClearExtension();
                    barHeight = LayoutItems();
                    // ManageExtension fills only an empty submenu, and ClearExtension has just
                    // emptied it. The clones therefore always start at the current _startMore.
                    if (_startMore >= 0)
                        ManageExtension(_startMore);
                    _bar.CommandLinks.SetMeasureFlag(true);
                }

                // Saved for the next comparison. The initial -2 never equals the -1 that
                // LayoutItems first sets, so the very first layout always counts as changed.
                _oldMore = _startMore;

                if (layoutChanged || !_formLayout)
                {
                    // Forced apply notifies links of their new locations and replaces VisibleLinks
                    // when the set differs.
                    ApplyLayout(true);
                    if (resized)
                        _bar.Control.Height = barHeight;
                    _bar.Invalidate();
                }
                _formLayout = false;
                _updatingLayout--;
            }
        }

        public override void OnPopUp(IBarInternal master, CalviNixLink cl)
        {
            base.OnPopUp(master, cl);
            // Each popup pushes this bar onto the shared stack, and OnPopDown pops it. OnMouseMove
            // relies on this stack to decide whether the bar is active.
            CalviNixStack.CurrentStack.Push(_bar);
        }

        public override void OnPopDown(bool restoreActive)
        {
            // The timer is stopped before leaving the stack and clearing the hot item, so no
            // pending tick acts on a closed popup.
            BarAddIn.TimerStop();
            CalviNixStack.CurrentStack.Pop();
            SetCurrentItem(null);
            base.OnPopDown(restoreActive);
        }

        public override void OnPaint(PaintEventArgs e)
        {
            // Links may have half-updated bounds during layout, so nothing is drawn until the
            // counter returns to zero.
            if (_updatingLayout > 0)
                return;
            if (e.ClipRectangle.IntersectsWith(_bar.Control.ClientRectangle))
            {
                bool baseDraw = false;
                DrawBarEventArgs args = new DrawBarEventArgs(e.Graphics,
                    _bar.Control.ClientRectangle, null, baseDraw);
                _bar.OnDrawBar(_bar, args);
                // A DrawBar handler that sets Done suppresses the renderer's background fill, but
                // the links are still drawn below.
                baseDraw = args.Done;
                if (!(baseDraw))
                {
                    _bar.Renderer.FillMainMenuRegion((C1MainMenu)_bar, _bar.Control.ClientRectangle,
                        e.Graphics);
                }
            }

            foreach (CalviNixLink cl in _bar.VisibleLinks)
            {
                if ((cl != null) && (cl.Command != null) && (cl.Command.Visible == true))
                {
                    // The current link is drawn Pressed while its submenu is open and Hot
                    // otherwise. Other links are Normal, or Dragged when moved.
                    if ((object)cl == (object)_currentCommandLink)
                    {
                        cl.SetState(_currentCommandLink.SubmenuOpened ?
                        ItemStateEnum.Pressed : ItemStateEnum.Hot);
                        DrawItem(cl, e.Graphics);
                    }
                    else
                    {
                        cl.SetState(ItemStateEnum.Normal);
                        if (cl.MovedLink)
                            cl.SetState(ItemStateEnum.Dragged);
                        DrawItem(cl, e.Graphics);
                    }
                }
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (!(IsRealMouseMove()))
                return;
            if (CurrentLinkHasInputFocus)
                return;

            // Hot tracking runs only when this bar's form has focus and no popup is open, or when
            // this bar is itself on the popup stack.
            if ((_bar.MasterParent != null &&
                _bar.MasterParent.FindForm().ContainsFocus &&
                CalviNixStack.CurrentStack.IsEmpty) ||
                (CalviNixStack.CurrentStack.Contains(_bar)))
            {
                CalviNixLink cl = CommandLinkAtPoint(e.X, e.Y);
                // The non-short-circuit OR keeps the hot item when the pointer leaves all links
                // while the bar is parked, and clears it when the bar is not parked.
                if ((cl != null) | !(BarIsParked))
                    SetCurrentItem(cl);
                ShowTooltipWindow(cl, true);
            }
        }

        public override void DragLinkBegin(CalviNixLink cl, int x, int y)
        {
            base.DragLinkBegin(cl, x, y);
            // The extension link is never handed to the design-time drag.
            if ((object)cl == (object)_extensionCl)
                return;
            if (_bar.DesignMode)
                ToolbarDragControl.CreateDrag(cl);
        }

        public override Point ScreenPointToClient(int x, int y)
        {
            return ((_bar as Control).PointToClient(new Point(x, y)));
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
            cl.DrawCommandLink(g, _bar);
        }

        /// <summary>
        /// Returns the first visible link, in VisibleLinks order, whose bounds contain the point.
        /// It returns null over empty space or hidden commands.
        /// </summary>
        public override CalviNixLink CommandLinkAtPoint(int x, int y)
        {
            foreach (CalviNixLink cl in _bar.VisibleLinks)
            {
                if (cl.Command.Visible == false)
                    continue;
                if (cl.Bounds.Contains(x, y))
                {
                    return cl;
                }
            }
            return null;
        }
        /// <summary>
        /// Measures and positions links and returns the bar height: the bottom of the last placed
        /// link, or _itemSize if none was placed. If a Graphics cannot be created, it returns the
        /// current _itemSize unchanged.
        /// </summary>
        private int LayoutItems()
        {
            _updatingLayout++;
            Graphics g = null;
            try
            {
                g = _bar.Control.CreateGraphics();
            }
            catch
            {
                _updatingLayout--;
                return _itemSize;
            }
            CalcPadding(g);

            int moreWidth = _bar.Renderer.GetExtArrowWidth();

            _bar.QueryCommandsStatus();

            // layout for flat bar
            Point p = new Point(1, 0);
            Control master = _bar.MasterParent;
            int sysRight = ((C1MainMenu)_bar).SysWidth;
            // Without a sized master parent, the available width falls back to 2048. Otherwise it
            // is the client width minus the room reserved by SysWidth.
            int barWidth = (master == null) || (master.ClientSize.Width <= 0) ?
               2048 :
               (master.ClientSize.Width - sysRight);
            int bottomMargin = barWidth;
            CalviNixLink branch = null;
            _showMore = false;
            _startMore = -1;
            _testLinks.Clear();
            _menuWraps.Clear();

            // The flag is true only for the first visible link, so a NewColumn request on the
            // first link never wraps.
            bool notFirstCl = true;
            for (int i = 0; i < _bar.CommandLinks.Count; i++)
            {
                CalviNixLink cl = _bar.CommandLinks[i];
                if (!CalviNixLink.CanBeVisible(cl))
                {
                    if (cl != null)
                        cl.SetBounds(Rectangle.Empty);
                    continue;
                }

                Size s = cl.MeasureButton(g, _bar);
                // Every link except the last must leave room for the extension arrow. With width
                // 300 and arrow 14, a link at x 250 of width 50 overflows, because 300 > 286.
                int margin = (i == _bar.CommandLinks.Count - 1) ? 0 : moreWidth;
                bool wrap = (_wrappable && cl.NewColumn && !notFirstCl) ||
                    (p.X + s.Width) > (bottomMargin - margin);
                notFirstCl = false;
                // A wrap is acted on only after at least one link has been placed, so the first
                // link always stays on the first row even if it is too wide.
                if ((branch != null) && wrap)
                {
                    if (!_wrappable || (i > 0))
                    {
                        if (_wrappable)
                        {
                            p.X = _paddingH;
                            // The next row starts below the previous link, using the row height
                            // measured so far. The count pushed is the index in _testLinks where
                            // the new row begins.
                            p.Y = _itemSize + branch.Bounds.Top;
                            _menuWraps.Push(_testLinks.Count);
                        }
                        else
                        {
                            _showMore = true;
                            _startMore = i;
                            // Without wrapping, the overflowing link is replaced by the extension
                            // link at arrow width, and the loop stops after placing it.
                            cl = _extensionCl;
                            s.Width = moreWidth;
                            // look like other link                            
                            p.X += 1;
                        }
                    }
                }
                // _itemSize only grows here, so one tall link sets the height of every row.
                _itemSize = Math.Max(_itemSize, s.Height);
                cl.SetBounds(new Rectangle(p, s));
                _testLinks.Add(cl);
                p.X += s.Width;
                branch = cl;
                if (_showMore)
                    break;
            }
            g.Dispose();

            // Non-forced apply only updates sizes and RTL positions, and leaves VisibleLinks
            // alone.
            ApplyLayout(false);
            _updatingLayout--;

            if (branch == null)
                return _itemSize;
            return branch.Bounds.Bottom;
        }

        /// <summary>
        /// Sets each placed link's height to _itemSize and keeps its width, stopping at the
        /// overflow index. With force, it also notifies hidden links and rebuilds VisibleLinks when
        /// they differ from _testLinks.
        /// </summary>
        private void ApplyLayout(bool force)
        {
            _updatingLayout++;

            for (int i = 0; i < _bar.CommandLinks.Count; i++)
            {
                CalviNixLink cl = _bar.CommandLinks[i];
                if (!CalviNixLink.CanBeVisible(cl))
                {
                    if (cl != null)
                    {
                        cl.SetBounds(Rectangle.Empty);
                        if (force)
                            cl.LinkLocationChanged(Rectangle.Empty);
                    }
                    continue;
                }
                if (_showMore && (i == _startMore))
                {
                    if (!force)
                        break; // don't recalc extension
                    // The original link at the overflow index is notified with an empty location.
                    // Links after it are not touched.
                    cl.LinkLocationChanged(Rectangle.Empty); // fix submenu recent parking
                    break;
                }

                Size s = new Size(cl.Bounds.Width, _itemSize);
                cl.SetBoundsSize(s.Width, s.Height);
            }

            // RightToLeftLayout set location for each links
            // use only when applying layout
            if (_bar.RightToLeft != RightToLeft.No)
                RightToLeftLayout();

            if (force && !(_bar.VisibleLinks.Compare(_testLinks)))
            {// full layout, if links not in VisibleLinks - update
                _bar.VisibleLinks.ClearBase();
                _bar.VisibleLinks.AddRange(_testLinks);
                for (int i = 0; i < _bar.VisibleLinks.Count; i++)
                {
                    CalviNixLink cl = _bar.VisibleLinks[i];
                    cl.CalcInternalRects(_bar);
                    cl.LinkLocationChanged(cl.Bounds);
                }
            }

            _updatingLayout--;
        }

        /// <summary>
        /// Mirrors positions from the right edge. With bound 500 and widths 60 and 40, the links
        /// land at x 440 and 400, and x resets to the bound at each wrap index.
        /// </summary>
        private void RightToLeftLayout()
        {
            Control master = _bar.MasterParent;
            if (master == null || master.ClientSize.Width == 0)
                return;
            int sysRight = ((C1MainMenu)_bar).SysWidth;
            int bound = master.ClientSize.Width - sysRight;
            int x = bound;
            for (int i = 0; i < _testLinks.Count; i++)
            {
                CalviNixLink cl = _testLinks[i] as CalviNixLink;
                for (int j = 0; j < _menuWraps.Length; j++)
                {
                    if (i == (int)_menuWraps[j])
                    {
                        x = bound;
                        break;
                    }
                }
                x -= cl.Bounds.Width;
                cl.SetBoundsLocation(x, cl.Bounds.Y);
            }
        }

        /// <summary>
        /// Empties VisibleLinks and the extension submenu, then restores the bar's original command
        /// links. This must run before remeasuring after a merge.
        /// </summary>
        internal void ClearExtension()
        {
            _updatingLayout++;
            if (_extensionCl != null)
            {
                _bar.VisibleLinks.ClearBase();
                CalviNixMenu cm = _extensionCl.Command as CalviNixMenu;
                if (cm != null)
                    cm.CommandLinks.ClearAll();
                _bar.CommandLinks.RestoreOldCommands();
            }
            _updatingLayout--;
        }

        /// <summary>
        /// A negative pos only creates the extension, while a non-negative pos fills its submenu
        /// with clones of links from pos to the end. A submenu that already has links is left as it
        /// is.
        /// </summary>
        private void ManageExtension(int pos)
        {
            _updatingLayout++;
            CalviNixMenu cm = null;
            if (_extensionCl == null)
            {
                _extensionCl = new CalviNixLink();
                cm = new CalviNixMenu();
                cm.HideNonRecentLinks = false;
                if (_bar.CommandHolder != null)
                {
                    cm.Text = _bar.CommandHolder.UIStrings[UIStringsEnum.More];
                    // This keeps the extension's caption in step with later changes to the "More"
                    // UI string.
                    _bar.CommandHolder.UIStrings.CollectionChanged += new EventHandler(_UIStringsChanged);
                }
                cm.CopyStyleDescriptor(_bar.StyleDescriptor);
                cm.ServiceFlag = ServiceFlagEnum.ServiceCommand;
                cm.ShowToolTips = _bar.ShowToolTips;

                _extensionCl.Command = cm;
            }
            else
                cm = _extensionCl.Command as CalviNixMenu;
            // Cloning between BeginUpdate and EndUpdate adds the links as one batch.
            if (pos >= 0 && cm.CommandLinks.Count == 0)
            {
                cm.CloseOnItemClick = ((C1MainMenu)_bar).CloseMoreOnItemClick;
                cm.CommandLinks.BeginUpdate();
                for (int i = pos; i < _bar.CommandLinks.Count; i++)
                {
                    CalviNixLink cl = _bar.CommandLinks[i].CloneForMerge(true);
                    cm.CommandLinks.Add(cl);
                }
                cm.CommandLinks.EndUpdate();
            }
            _updatingLayout--;
        }

        private void _UIStringsChanged(object sender, EventArgs e)
        {
            if (_extensionCl != null)
                _extensionCl.Command.Text = ((UIStrings)sender)[UIStringsEnum.More];
        }

        /// <summary>
        /// Builds a square inside bounds with a side of the height minus two borders. For a
        /// 20-pixel-high bounds at x 10, it returns an 18 by 18 square at x 11.
        /// </summary>
        private Rectangle BarRectangle(Rectangle bounds)
        {
            int border = 1;
            int size = bounds.Height - border * 2;
            return new Rectangle(bounds.X + border, bounds.Y, size, size);
        }
    }
}
