/*
 * Lays out a menu bar's command links against the target control's client width and keeps the
 * owner's visible-link list in that placement order. Reset drives each pass. It returns early
 * while the row has no parent or the form is minimized. It then calls CalculateRowHeight to place
 * the links and compares the new wrap positions with the previous pass. Only on a change, or when
 * caching is off, does it clear links, lay them out again and push sizes through
 * HideUnwantedCommandLinks. The inherited lockDepth counter guards against re-entry, and DrawBar
 * skips painting while it is raised.
 */
#region -- Imports --

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace C1.Win.CalviNix
{
	internal partial class CommandLinkBarLayout : CommandBarBase
	{
		#region -- Fields --

		/// <summary>
		/// Link that takes the place of the first overflowing link when wrapping is off; its
		/// Command is treated as a menu by Suspended() and ClearLinks.
		/// </summary>
		private CalviNixLink _sysLink;
		/// <summary>
		/// Set by CalculateRowHeight when an overflow put _sysLink in place;
		/// HideUnwantedCommandLinks then stops at _wrapIndex.
		/// </summary>
		private bool _systemMenu;
		/// <summary>
		/// When true, Reset may skip relayout if nothing changed; Reset sets it back to false after
		/// every pass, so it lasts one call.
		/// </summary>
		private bool _cacheCommandLinks;
		private bool _multiColumn = true;
		/// <summary>
		/// _wrapIndex from the previous Reset. It starts at -2, so the first comparison with -1
		/// differs and forces a layout.
		/// </summary>
		private int _sysCmdIndex = -2;
		/// <summary>
		/// Index into owner.CommandLinks where overflow happened, or -1 when none did.
		/// </summary>
		private int _wrapIndex = -1;
		/// <summary>
		/// Positions in _layoutCommandLinks where a new row starts in multi-column mode;
		/// DoRightToLeftLayout restarts x at each one.
		/// </summary>
		private C1Stack _cmdLinkRefWraps = new C1Stack();
		/// <summary>
		/// Links in placement order; it replaces the owner's visible list whenever the two differ.
		/// </summary>
		private ArrayList _layoutCommandLinks = new ArrayList();

		#endregion

		#region -- Constructors --

		public CommandLinkBarLayout(ICommandBarHost owner)
			: base(owner)
		{
			_systemMenu = false;
		}

		#endregion

		#region -- Overrides --

		public void RefreshCommand()
		{
			if (_sysLink != null)
			{
				((ICommandBarHost)_sysLink.Command).RecalcSizes();
			}
		}

		#region -- Properties --		

		/// <summary>
		/// Returns the wrap flag set by SetWrapEnabled.
		/// </summary>
		public bool HasFocusedCommand()
		{
			return _multiColumn;
		}

		public void SetWrapEnabled(bool value)
		{
			_multiColumn = value;
		}

		/// <summary>
		/// Returns the system link's menu links, or null when there is no system link.
		/// </summary>
		public VisibleLinkCollection Suspended()
		{
			if (_sysLink != null)
			{
				return (_sysLink.Command as CalviNixMenu).VisibleLinks;
			}
			return null;
		}

		public bool GetLayoutCached()
		{
			return _cacheCommandLinks;
		}

		public void Suspended(bool value)
		{
			_cacheCommandLinks = value;
		}

		public override StringFormat TextFormat
		{
			get
			{
				return CenteredFormat;
			}
		}

		#endregion

		#region -- Public methods --

		/// <summary>
		/// Redraw runs the full Reset layout check rather than only repainting.
		/// </summary>
		public override void Redraw()
		{
			this.Reset();
		}

		public override bool IsOpen
		{
			get
			{
				return true;
			}
		}

		public override void SetTracking(bool value)
		{

		}

		public override void Reset()
		{
			if (owner.GetRow().Parent == null)
			{
				return;
			}

			if (owner.GetForm() != null && owner.GetForm().WindowState == FormWindowState.Minimized)
			{
				return;
			}

			// With no container, or while it initializes, layout goes on only if the owner is
			// active.
			if (owner.GetContainer() == null || owner.GetContainer().Initializing)
			{
				if (!owner.IsActive())
				{
					return;
				}
			}

			// Protect against recursive calls when calculating different widths
			if (lockDepth == 0)
			{
				lockDepth++;

				if (owner.GetRow().Dock != DockStyle.Top)
				{
					owner.GetRow().Dock = DockStyle.Top;
					owner.GetRow().Location = new Point(0, 0);
				}

				// Snapshot of the wrap positions taken before CalculateRowHeight clears and
				// rebuilds them, so changes can be detected.
				int[] currentCol = (int[])_cmdLinkRefWraps.ToArray(typeof(int));

				CalculateNaturalHeight(-1);
				int height = CalculateRowHeight();
				// Right-to-left always counts as a height reset, so those layouts never take the
				// cached path.
				bool resetHeight = owner.GetRow().Height != height || Owner.RightToLeft != RightToLeft.No;

				bool doLayout = resetHeight || _sysCmdIndex != _wrapIndex
					|| owner.CommandLinks.NeedsLayout()
					|| (currentCol.Length != _cmdLinkRefWraps.Length);
				if (!doLayout)
				{
					// Same count, so compare the wraps one by one.
					for (int i = 0; i < currentCol.Length; i++)
					{
						if (currentCol[i] != (int)_cmdLinkRefWraps[i])
						{
							doLayout = true;
							break;
						}
					}
				}


				if (doLayout || !_cacheCommandLinks)
				{
					// ClearLinks resets the links, so the height is computed again afterwards.
					ClearLinks();
					height = CalculateRowHeight();

					if (_wrapIndex >= 0)
					{
						CalculateNaturalHeight(_wrapIndex);
					}

					owner.CommandLinks.GetProperties(true);
				}

				// Stored for the next Reset to compare against.
				_sysCmdIndex = _wrapIndex;

				if (doLayout || !_cacheCommandLinks)
				{
					HideUnwantedCommandLinks(true);

					if (resetHeight)
					{
						owner.GetRow().Height = height;
					}
					owner.Invalidate();
				}

				_cacheCommandLinks = false;

				lockDepth--;
			}
		}

		public override void CaptureFocus(ICommandBarHost host, CalviNixLink link)
		{
			base.CaptureFocus(host, link);

			// Registers the owner with the shared registry; Dismiss clears that registry.
			ComponentRegistry.GetInstance().AddTracker(owner);
		}

		public override void Dismiss(bool value)
		{
			StopHover();

			ComponentRegistry.GetInstance().Clear();
			base.SelectLink(null);
			base.Dismiss(value);
		}
		#endregion

		public override void DrawBar(PaintEventArgs e)
		{
			if (lockDepth > 0)
			{
				return;
			}

			// Background painting happens only when the clip touches the row, and an OnDrawBar
			// handler can set Done to skip the default rendering; links are drawn either way.
			if (e.ClipRectangle.IntersectsWith(owner.GetRow().ClientRectangle))
			{
				bool bDone = false;
				DrawBarEventArgs e3 = new DrawBarEventArgs(e.Graphics, owner.GetRow().ClientRectangle, null, bDone);
				owner.OnDrawBar(owner, e3);
				bDone = e3.Done;
				if (!bDone)
				{
					owner.TextLayout().Render((C1MainMenu)owner, owner.GetRow().ClientRectangle, e.Graphics);
				}
			}

			foreach (CalviNixLink cmdLink in owner.GetVisibleLinks())
			{
				if (cmdLink != null && cmdLink.Command != null && cmdLink.Command.Visible)
				{
					if (cmdLink == currentLink)
					{
						cmdLink.SetState(cmdLink.SubmenuOpened ? ItemStateEnum.SelectOpen : ItemStateEnum.Highlight);
						DrawLink(cmdLink, e.Graphics);
					}
					else
					{
						cmdLink.SetState(ItemStateEnum.Normal);
						if (cmdLink.MovedLink) cmdLink.SetState(ItemStateEnum.Dragged);
						DrawLink(cmdLink, e.Graphics);
					}
				}
			}
		}

		public override void ProcessMouseMove(MouseEventArgs e)
		{
			if (!HasCursorMoved())
			{
				return;
			}

			// Hover tracking applies only when the target form has focus and the registry reports
			// the mouse row, or when this row is highlighted. A miss clears the selection only if
			// hover is not suppressed.
			if (HasSelectedFocus())
			{
				return;
			}
			if ((owner.GetTargetControl() != null && owner.GetTargetControl().FindForm().ContainsFocus && ComponentRegistry.GetInstance().IsMouseRow())
				|| ComponentRegistry.GetInstance().IsRowHighlighted(owner))
			{
				CalviNixLink hitItem = LinkAt(e.X, e.Y);
				if (hitItem != null || !IsHoverSuppressed())
				{
					SelectLink(hitItem);
				}

				this.ShowToolTip(hitItem, true);
			}
		}

		public override void HandleLinkClick(CalviNixLink link, int id, int bitLayer)
		{
			base.HandleLinkClick(link, id, bitLayer);

			// Clicks on the system link are not passed to CommandArranger.
			if (link == _sysLink)
			{
				return;
			}

			if (owner.IsActive())
			{
				CommandArranger.Arrange(link);
			}
		}

		public override Point MapPoint(int x, int y)
		{
			return (owner as Control).PointToClient(new Point(x, y));
		}

		public override Rectangle ClientBounds
		{
			get
			{
				return ((Control)owner).Bounds;
			}
		}

		public override void DrawLink(CalviNixLink cmdLink, Graphics g)
		{
			cmdLink.Draw(g, owner);
		}

		/// <summary>
		/// Returns the first visible link whose bounds hold the point, so list order decides
		/// overlaps.
		/// </summary>
		public override CalviNixLink LinkAt(int x, int y)
		{
			foreach (CalviNixLink cmdLink in owner.GetVisibleLinks())
			{
				if (cmdLink.Command.Visible)
				{
					if (cmdLink.Bounds.Contains(x, y))
					{
						return cmdLink;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Places every valid link and returns the bottom of the last one placed, or barHeight if
		/// none. If graphics creation throws, it returns barHeight without laying anything out.
		/// </summary>
		private int CalculateRowHeight()
		{
			lockDepth++;
			Graphics g = null;
			try
			{
				g = owner.GetRow().CreateGraphics();
			}
			catch
			{
				lockDepth--;
				return barHeight;
			}
			this.Layout(g);

			int padding = owner.TextLayout().LineSpacing();

			owner.InternalSuspendLayout();
			Point p = new Point(1, 0);

			Control control = owner.GetTargetControl();
			int sp = ((C1MainMenu)owner).SysWidth;
			int remainingWidth;
			if (control == null || control.ClientSize.Width <= 0)
			{
				// With no usable control width, 2048 serves as the available width.
				remainingWidth = 2048;
			}
			else
			{
				remainingWidth = control.ClientSize.Width - sp;
			}

			CalviNixLink previousCmdLink = null;

			_systemMenu = false;
			_wrapIndex = -1;
			_layoutCommandLinks.Clear();
			_cmdLinkRefWraps.Clear();
			bool firstLink = true;

			for (int i = 0; i < owner.CommandLinks.Count; i++)
			{
				CalviNixLink cmdLink = owner.CommandLinks[i];
				if (CalviNixLink.IsValid(cmdLink))
				{
					Size preferred = cmdLink.GetPreferredSize(g, owner);

					// The last link reserves no padding. With width 500, padding 6 and X 400, a
					// link 96 wide wraps (496 > 494) unless it is last (496 ≤ 500).
					int lastItemPadding = (i == owner.CommandLinks.Count - 1) ? 0 : padding;

					// In multi-column mode a NewColumn link forces a wrap, except on the first
					// valid link.
					bool needsWrap = (_multiColumn && cmdLink.NewColumn && !firstLink) || p.X + preferred.Width > remainingWidth - lastItemPadding;
					firstLink = false;

					if (previousCmdLink != null && needsWrap)
					{
						if (!_multiColumn || i > 0)
						{
							if (_multiColumn)
							{
								// Wrap to the next column
								p.X = horizontalPadding;
								// The new row starts at horizontalPadding, barHeight below the
								// previous link's top.
								p.Y = barHeight + previousCmdLink.Bounds.Top;

								// Keep track of the wraps
								_cmdLinkRefWraps.Push(_layoutCommandLinks.Count);
							}
							else
							{
								_systemMenu = true;

								_wrapIndex = i;
								cmdLink = _sysLink;

								// In single-row mode the overflowing link is swapped for _sysLink
								// at padding width, and the loop ends after placing it.
								preferred.Width = padding; // Make the sys link itself small 
								p.X += 1;
							}
						}
					}

					// Update the height/width of the layout
					barHeight = Math.Max(barHeight, preferred.Height);
					cmdLink.SetBounds(new Rectangle(p, preferred));
					_layoutCommandLinks.Add(cmdLink);

					p.X += preferred.Width;
					previousCmdLink = cmdLink;
					if (_systemMenu) break;
				}
				else
				{
					// Invalid links get empty bounds so they occupy no space.
					if (cmdLink != null)
					{
						cmdLink.SetBounds(Rectangle.Empty);
					}
				}
			}

			g.Dispose();

			// Sizes links without reordering the visible list; Reset does that with true.
			HideUnwantedCommandLinks(false);

			lockDepth--;

			return (previousCmdLink == null ? barHeight : previousCmdLink.Bounds.Bottom);
		}



		/// <summary>
		/// Gives each valid link its own width and the full barHeight, stopping at the overflow
		/// index. With processSeparator set, it also empties the overflowed and invalid links and
		/// syncs the visible list.
		/// </summary>
		private void HideUnwantedCommandLinks(bool processSeparator)
		{
			lockDepth++;

			for (int i = 0; i < owner.CommandLinks.Count; i++)
			{
				CalviNixLink cmdLink = owner.CommandLinks[i];
				if (CalviNixLink.IsValid(cmdLink))
				{
					if (_systemMenu && i == _wrapIndex)
					{
						if (!processSeparator)
						{
							break; // We don't care about this command link
						}
						cmdLink.SetSizes(Rectangle.Empty);
						break;
					}

					Size s = new Size(cmdLink.Bounds.Width, barHeight);
					cmdLink.SetSizes(s.Width, s.Height);
				}
				else
				{
					if (cmdLink != null)
					{
						cmdLink.SetBounds(Rectangle.Empty);
						if (processSeparator)
						{
							cmdLink.SetSizes(Rectangle.Empty);
						}
					}
				}
			}

			if (owner.RightToLeft != RightToLeft.No)
			{
				this.DoRightToLeftLayout();
			}
			if (processSeparator)
			{
				if (!owner.GetVisibleLinks().CheckEqual(_layoutCommandLinks))
				{
					// Need to reorder the command links
					owner.GetVisibleLinks().RemoveAll();
					owner.GetVisibleLinks().AddRange(_layoutCommandLinks);

					// Replaced links reload their style and take their laid-out bounds as sizes.
					for (int i = 0; i < owner.GetVisibleLinks().Count; i++)
					{
						CalviNixLink link = owner.GetVisibleLinks().GetItem(i);
						link.ReloadStyleProvider(owner);
						link.SetSizes(link.Bounds);
					}
				}
			}
			lockDepth--;
		}

		/// <summary>
		/// Mirrors x positions from the right edge, less SysWidth, and restarts at each wrap.
		/// Example: width 600, SysWidth 40, links 100 and 80 wide end at x 460 and 380.
		/// </summary>
		private void DoRightToLeftLayout()
		{
			Control control = owner.GetTargetControl();

			if (control == null || control.ClientSize.Width == 0)
			{
				return;
			}

			int sp = ((C1MainMenu)owner).SysWidth;

			int remainingWidth = control.ClientSize.Width - sp;

			int remainingWidthConstant = remainingWidth;

			for (int i = 0; i < _layoutCommandLinks.Count; i++)
			{
				CalviNixLink cmdLink = _layoutCommandLinks[i] as CalviNixLink;

				// Is there a wrap on this iteration ?
				for (int j = 0; j < _cmdLinkRefWraps.Length; j++)
				{
					if (i == (int)_cmdLinkRefWraps[j])
					{
						remainingWidth = remainingWidthConstant;
						break;
					}
				}

				remainingWidth -= cmdLink.Bounds.Width;
				cmdLink.SetLocation(remainingWidth, cmdLink.Bounds.Y);
			}
		}

		/// <summary>
		/// Acts only when a system link exists: it empties the visible list and the system menu's
		/// links, then resets the owner's links.
		/// </summary>
		internal void ClearLinks()
		{
			lockDepth++;
			if (_sysLink != null)
			{
				owner.GetVisibleLinks().RemoveAll();

				CalviNixMenu cmdLinkAsMenu = _sysLink.Command as CalviNixMenu;
				if (cmdLinkAsMenu != null)
				{
					cmdLinkAsMenu.CommandLinks.ClearAll();
				}

				owner.CommandLinks.ResetLinks();
			}
			lockDepth--;
		}

		/// <summary>
		/// Square of side height minus 2, shifted one pixel right; a height of 24 gives 22×22 at
		/// X+1.
		/// </summary>
		private Rectangle GetSysCmdBounds(Rectangle rtBounds)
		{
			int size = 1;
			int sysSize = rtBounds.Height - size * 2;
			return new Rectangle(rtBounds.X + size, rtBounds.Y, sysSize, sysSize);
		}

		#endregion
	}
}
