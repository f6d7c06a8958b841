/*
 * Tracks the selected link of one command bar and turns mouse, keyboard, mnemonic and hover input
 * into selection changes, submenu openings and command invocations. Input handlers hit-test a
 * link, route it through SetSelectedLink, which updates link states and raises the bar's events,
 * and then through InvokeLink, which either opens a submenu via OpenSubMenu or invokes the
 * command. All controllers share the global PopupStack of open popups, one static hover timer with
 * its target bar and link, and the static mouse-down and cursor-position flags. Subclasses supply
 * orientation, coordinate translation, text format and painting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.CalviNix
{
	internal abstract class CommandBarController
	{
		// delay of popup menu
		private const int PopupDelay = 200;

		/// <summary>
		/// Shared mutable instances built once by the static constructor, so changing a property on
		/// one affects text drawing in every bar.
		/// </summary>
		public static StringFormat CenteredFormat;
		public static StringFormat LeftFormat;
		public static StringFormat CenteredHiddenPrefixFormat;
		public static StringFormat RightToLeftFormat;

		/// <summary>
		/// Captured by SaveFocusedControl and consumed, then cleared, by RestoreFocus.
		/// </summary>
		private Control savedFocusControl = null;
		/// <summary>
		/// Set by LockSelection on mouse down; while true, OnMouseLeave and
		/// ClearSelectionIfNotHovered keep the current selection. Cleared by RestoreFocus, and by
		/// SetSelectedLink when a toolbar leaves auto-open mode.
		/// </summary>
		private bool selectionLocked = false;
		/// <summary>
		/// When true, SetSelectedLink opens the submenu of each parent link as soon as it is
		/// selected, so moving along a menu bar keeps menus dropped.
		/// </summary>
		private bool autoOpenPopups = false;

		/// <summary>
		/// One timer serves every controller, so at most one hover action is pending at a time;
		/// hoverBar and hoverLink hold its target.
		/// </summary>
		private static GuardedTimer hoverTimer = null;
		private static CommandBarController hoverBar = null;
		private static CalviNixLink hoverLink = null;
		/// <summary>
		/// Reentrancy guard for OnHoverTimerTick, which pumps messages with Application.DoEvents
		/// and could otherwise be entered again from inside itself.
		/// </summary>
		private static bool inHoverTick = false;

		protected readonly string captionText = UiStrings.ModeMarkerText;
		protected readonly string measureText = UiStrings.ReservedText;

		protected IBarHost ownerBar = null;
		protected CalviNixLink currentLink = null;
		protected bool customMode = false;
		protected bool suppressFocus = false;
		protected int textOffsetX = 0;
		protected int textOffsetY = 0;
		protected int linkHeight = 0;

		/// <summary>
		/// Incremented by BeginUpdate and decremented by EndUpdate with no bounds check.
		/// </summary>
		protected int lockCount = 0;

		/// <summary>
		/// Set by OpenSubMenu when a popup opens in Default or DropDown mode, so the paired
		/// mouse-up, which reaches InvokeLink with no link, does not close the popup that just
		/// opened. Reset on every mouse down and mouse up.
		/// </summary>
		protected static bool mouseDownHandled = false;
		/// <summary>
		/// Last cursor position seen by CursorMoved; OnMouseUp resets it to Point.Empty so the next
		/// CursorMoved call reports movement unless the cursor sits at the origin.
		/// </summary>
		protected static Point lastCursorPosition = Point.Empty;
		private static bool suspended = false;

		static CommandBarController()
		{
			// GenericDefault is a shared instance, so each format is a clone before it is changed;
			// Show makes '&' underline the following character.
			CenteredFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			CenteredFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			CenteredFormat.Trimming = StringTrimming.None;
			CenteredFormat.FormatFlags |= StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
			CenteredFormat.Alignment = StringAlignment.Center;
			CenteredFormat.LineAlignment = StringAlignment.Center;

			LeftFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			LeftFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			LeftFormat.Trimming = StringTrimming.None;
			LeftFormat.FormatFlags |= StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
			LeftFormat.Alignment = StringAlignment.Near;
			LeftFormat.LineAlignment = StringAlignment.Center;

			// Hide still consumes '&' in the text but draws no underline.
			CenteredHiddenPrefixFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			CenteredHiddenPrefixFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			CenteredHiddenPrefixFormat.Trimming = StringTrimming.None;
			CenteredHiddenPrefixFormat.FormatFlags |= StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
			CenteredHiddenPrefixFormat.Alignment = StringAlignment.Center;
			CenteredHiddenPrefixFormat.LineAlignment = StringAlignment.Center;

			// Inherits LeftFormat's prefix, trimming and flags; with DirectionRightToLeft set,
			// Near alignment places text against the right edge.
			RightToLeftFormat = LeftFormat.Clone() as StringFormat;
			RightToLeftFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			RightToLeftFormat.Alignment = StringAlignment.Near;

			// Created once for the process; the tick handler is static and reads the target from
			// hoverBar and hoverLink.
			hoverTimer = new GuardedTimer();
			hoverTimer.Interval = PopupDelay;
			hoverTimer.Tick += OnHoverTimerTick;
		}

		public CommandBarController(IBarHost bar)
		{
			ownerBar = bar;
		}

		public static bool Suspended
		{
			get
			{
				return suspended;
			}
			set
			{
				suspended = value;
			}
		}

		/// <summary>
		/// Finds the holder registered for the control's top-level control and creates one only
		/// when that top-level control is a Form; for any other top level without a registered
		/// holder, or a null control, it returns null.
		/// </summary>
		public static CalviNixHolder GetHolderForControl(Control control)
		{
			if (control != null)
			{
				Control topLevel = ControlUtils.FindTopLevelControl(control);

				if (topLevel != null)
				{
					CalviNixHolder holder = CalviNixHolder.CommandHolderByForm(topLevel);

					if (holder == null && topLevel is Form)
					{
						holder = CalviNixHolder.CreateCommandHolder(topLevel);
					}

					return holder;
				}
			}

			return null;
		}

		/// <summary>
		/// Checks only the commands of the holder that FindFocusedHolder returns; with no such
		/// holder the result is false.
		/// </summary>
		public static bool AnyCommandHasFocus()
		{
			CalviNixHolder holder = CalviNixHolder.FindFocusedHolder();

			if (holder != null)
			{
				foreach (CalviNix command in holder.Commands)
				{
					if (command.HasInputFocus)
					{
						return true;
					}
				}
			}

			return false;
		}

		public IBarHost OwnerBar
		{
			get
			{
				return ownerBar;
			}
		}

		public void BeginUpdate()
		{
			lockCount++;
		}

		public void EndUpdate()
		{
			lockCount--;
		}

		/// <summary>
		/// Reports suppressFocus, which is true while this controller activates its form or changes
		/// selection programmatically, letting focus handlers ignore those changes.
		/// </summary>
		public bool IsActivating
		{
			get
			{
				return suppressFocus;
			}
		}

		/// <summary>
		/// While true, OnMouseDown sends left clicks on a link to OnCustomClick and never invokes
		/// the command.
		/// </summary>
		public virtual bool CustMode
		{
			get
			{
				return customMode;
			}
			set
			{
				customMode = value;
			}
		}

		/// <summary>
		/// Measures within a 1024-pixel layout width and truncates, so a measured 52.7 by 15.9
		/// becomes 52 by 15.
		/// </summary>
		public virtual Size MeasureText(string text, Graphics g)
		{
			SizeF textSize = g.MeasureString(text, ownerBar.Font, 1024 /*0x0400*/, TextFormat);

			return new Size((int)Math.Floor(textSize.Width), (int)Math.Floor(textSize.Height));
		}

		public int TextOffsetX
		{
			get
			{
				return textOffsetX;
			}
		}

		public int TextOffsetY
		{
			get
			{
				return textOffsetY;
			}
		}

		public int LinkHeight
		{
			get
			{
				return linkHeight;
			}
		}

		/// <summary>
		/// Derives link height from the measured text height through the bar's painter, then
		/// centers the text vertically: height 15 in a 22-pixel link gives textOffsetY (22 - 15) /
		/// 2 = 3 by integer division. The horizontal offset is half the caption text width.
		/// </summary>
		public virtual void LayoutMetrics( Graphics g )
		{
			Size separatorSize = MeasureText(measureText, g);

			int height = separatorSize.Height;
			linkHeight = CalviNixHolder.GetPainter(ownerBar).CalcLinkHeight(ownerBar, height);

			textOffsetY = (linkHeight - height) / 2;

			textOffsetX = (MeasureText(captionText, g).Width) / 2;
		}

		public virtual void OnParentChanged (EventArgs e)
		{
		}

		/// <summary>
		/// Records the master form's active control unless its parent is a bar host, so a control
		/// inside a bar never becomes the focus to return to.
		/// </summary>
		public virtual void SaveFocusedControl( IBarHost ownerBar, CalviNixLink linkFocusSource )
		{
			if (this.ownerBar.MasterForm != null)
			{
				Control activeControl = this.ownerBar.MasterForm.ActiveControl;

				if (activeControl != null && !(activeControl.Parent is IBarHost))
				{
					savedFocusControl = activeControl;
				}
			}
		}

		/// <summary>
		/// Hides the tooltip if the cursor moved, then returns focus to the saved control, but only
		/// when the master form is the active form or an MDI child of it. A saved control that is
		/// hidden or disabled leaves the form with no active control. If the bar still contains
		/// focus afterwards, the active control is cleared so focus leaves the bar.
		/// </summary>
		public virtual void RestoreFocus(bool restoreFocus)
		{
			try
			{
				if (CursorMoved() == true)
				{
					TooltipWindow.Hide();
				}

				if (restoreFocus && savedFocusControl != null && ownerBar.MasterForm != null)
				{
					Form form = (Form)Form.ActiveForm;

					if (form != null)
					{
						if (ownerBar.MasterForm == form || (ownerBar.MasterForm.IsMdiChild && ownerBar.MasterForm.MdiParent == form))
						{
							if (savedFocusControl.Visible && savedFocusControl.Enabled)
							{
								if (ownerBar.MasterForm.ActiveControl != savedFocusControl)
								{
									ownerBar.MasterForm.ActiveControl = savedFocusControl;
								}
							}
							else
							{
								ownerBar.MasterForm.ActiveControl = null;
							}
						}
					}
				}

				if (ownerBar.MasterForm != null && ownerBar.Control != null && ownerBar.Control.ContainsFocus)
				{
					ownerBar.MasterForm.ActiveControl = null;
				}
			}
			catch
			{
			}

			// Runs after the try block, so the saved control and both selection modes are reset
			// even when focus restoration throws.
			savedFocusControl = null;
			selectionLocked = false;
			autoOpenPopups = false;
		}

		/// <summary>
		/// Hosted-control links, such as an editor inside a bar, keep their selection while the
		/// mouse is over them, so typing in them is not interrupted.
		/// </summary>
		private bool IsHoveredControlLink(CalviNixLink link)
		{
			return (link != null) && (link.Command is CalviNixControl) && (link == GetLinkAtScreenPoint(Control.MousePosition));
		}

		public virtual void OnCustomClick( CalviNixLink link, int x, int y )
		{
			LinkDragController.End();
		}

		public void ClearSelectionIfNotHovered(EventArgs e)
		{
			if (IsHoveredControlLink(SelectedLink) || selectionLocked)
			{
				return;
			}

			SetSelectedLink(null);
		}

		/// <summary>
		/// When this bar is the only open popup and is not a context menu, leaving it closes the
		/// popup chain; otherwise only the selection is cleared.
		/// </summary>
		public virtual void OnMouseLeave(EventArgs e)
		{
			if (IsHoveredControlLink(SelectedLink) || selectionLocked)
			{
				return;
			}

			TooltipWindow.Hide();

			if (PopupStack.Instance.Count == 1 && 
				PopupStack.Instance.RootPopup == ownerBar && 
				!(ownerBar is C1ContextMenu))
			{
				// current's bar is opened

				CloseAllBars(true);
			}
			else
			{
				SetSelectedLink(null);
			}
		}

		/// <summary>
		/// Updates lastCursorPosition as a side effect, so two calls without motion in between
		/// return true and then false.
		/// </summary>
		public static bool CursorMoved()
		{
			if (lastCursorPosition == Control.MousePosition)
				return false;

			lastCursorPosition = Control.MousePosition;
			return true;
		}

		public void OnIdle(EventArgs e)
		{
		}

		/// <summary>
		/// Order matters: drag ends, popups opened above this bar close, and the hit link is
		/// selected with focus suppressed before any click handling. Custom mode and right-click
		/// context menus return early; otherwise the selection is locked and a left click invokes
		/// in Default mode, which does not close bars when no link was hit.
		/// </summary>
		public virtual void OnMouseDown(MouseEventArgs e)
		{
			LinkDragController.End();

			mouseDownHandled = false;

			CloseOwnChildren();

			CalviNixLink link = HitTestLink(e.X, e.Y);

			// Saving and restoring the previous value, rather than setting false, keeps the flag
			// correct when these suppress blocks nest.
			bool bNeedFocus = suppressFocus;
			suppressFocus = true;

			SetSelectedLink(link);

			suppressFocus = bNeedFocus;

			if (link != null && CustMode)
			{
				if (e.Button == MouseButtons.Left)
				{
					OnCustomClick(link, e.X, e.Y);
				}

				return;
			}

			// A link's context menu is shown only when a parent control can be found, on a main
			// menu or a popup menu; otherwise a right click falls through and only locks the
			// selection.
			if ((link != null) && (e.Button == MouseButtons.Right) && (link.Command.C1ContextMenu != null))
			{
				Control parent = null;

				if (link.OwnerBar is C1MainMenu)
				{
					parent = (Control)link.OwnerBar;
				}
				else if (this is PopupMenuController)
				{
					parent = ((PopupMenuController)this).OwnerControl;
				}

				if (parent != null)
				{
					link.Command.C1ContextMenu.ShowContextMenu(parent, new Point(e.X, e.Y));
					return;
				}
			}

			LockSelection();

			if (e.Button == MouseButtons.Left)
			{
				InvokeLink(link, DropMode.Default);
			}
		}

		public void OnMouseHover(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Invokes in Mouse mode except for a right-button release over a link. A release over no
		/// link closes all bars unless a mouse down just opened a popup.
		/// </summary>
		public virtual void OnMouseUp(MouseEventArgs e)
		{
			CalviNixLink link = HitTestLink(e.X, e.Y);

			if (link == null || (e.Button != MouseButtons.Right))
			{
				InvokeLink(link, DropMode.Mouse);
			}

			mouseDownHandled = false;
			lastCursorPosition = Point.Empty;
		}

		public void LockSelection()
		{
			selectionLocked = true;
		}

		public bool HasFocusedLink
		{
			get
			{
				return (SelectedLink != null) && SelectedLink.Command.HasInputFocus;
			}
		}

		public bool IsSelectionLocked
		{
			get
			{
				return selectionLocked;
			}
		}

		public void OnKeyDown(KeyEventArgs e)
		{
		}

		/// <summary>
		/// Matches the character after the first '&amp;' of each visible link, ignoring case.
		/// Repeated presses cycle: with matches A, B (selected), C, the scan picks C; with A, C, B
		/// (selected), it wraps to A. If the selected link is the only match it stays selected. A
		/// mnemonic that matches exactly one link also invokes it.
		/// </summary>
		public bool ProcessMnemonic(char c)
		{
			if (ownerBar.Control != null && !ownerBar.Control.Enabled)
			{
				return false;
			}

			// Invariant culture keeps the comparison independent of the current culture's casing
			// rules.
			c = char.ToUpper(c, CultureInfo.InvariantCulture);

			CalviNixLink nextLink = null;
			CalviNixLink firstLink = null;
			bool bCurrentMatched = false;
			bool bFirstMatched = true;
			int nCount = 0;

			foreach (CalviNixLink link in ownerBar.VisibleLinks)
			{
				if (link.Command.Visible)
				{
					int nAmpPos = link.Text.IndexOf('&');
					if (nAmpPos >= 0 && nAmpPos + 1 < link.Text.Length &&
						char.ToUpper(link.Text[nAmpPos + 1], CultureInfo.InvariantCulture) == c)
					{
						nCount++;

						if (link == SelectedLink)
						{
							bCurrentMatched = true;
							firstLink = link;
						}
						else if (nextLink == null || (bCurrentMatched && !bFirstMatched))
						{
							nextLink = link;
							bFirstMatched = bCurrentMatched;
						}
					}
				}
			}

			// Reached when the selected link is the only match: selection stays on it instead of
			// returning false.
			if (nextLink == null && firstLink != null)
			{
				nextLink = firstLink;
			}

			if (nextLink != null)
			{
				SetSelectedLink(nextLink);

				if (nCount == 1)
				{
					InvokeLink(nextLink, DropMode.Keyboard);
				}

				return true;
			}

			return false;
		}
		
		public void SelectFirstLink()
		{
			SelectedLink = ownerBar.VisibleLinks.First();
		}

		public virtual void MovePrevious()
		{
			// In a horizontal bar a selected enabled parent link opens its submenu instead of
			// moving the selection.
			if (Horizontal && SelectedLink != null && SelectedLink.IsEnabledParent)
			{
				InvokeLink(SelectedLink, DropMode.Keyboard);
			}
			else
			{
				SelectedLink = ownerBar.VisibleLinks.Previous(SelectedLink);
			}
		}

		public virtual void MoveNext()
		{
			if (Horizontal && SelectedLink != null && SelectedLink.IsEnabledParent)
			{
				InvokeLink(SelectedLink, DropMode.Keyboard);
			}
			else
			{
				SelectedLink = ownerBar.VisibleLinks.Next(SelectedLink);
			}
		}

		/// <summary>
		/// In a vertical popup, opens the selected link's submenu if it has one; otherwise moves
		/// the root popup's selection back when the root is horizontal, such as a menu bar.
		/// </summary>
		public void MovePreviousInward()
		{
			if (Horizontal)
			{
				SelectedLink = ownerBar.VisibleLinks.Previous(SelectedLink);
			}
			else
			{
				if (SelectedLink != null && SelectedLink.IsEnabledParent)
				{
					InvokeLink(SelectedLink, DropMode.Keyboard);
				}
				else
				{
					IBarHost parent = PopupStack.Instance.RootPopup;
	
					if (parent.BarAddIn.Horizontal)
					{
						parent.BarAddIn.SelectedLink = parent.VisibleLinks.Previous(parent.BarAddIn.SelectedLink);
					}
				}
			}
		}

		public void MoveNextOutward()
		{
			// This local shadows the field and holds the parent bar; the field is reached through
			// this.ownerBar.
			IBarHost ownerBar = this.ownerBar.ParentBar;

			if (ownerBar == null)
			{
				SelectedLink = this.ownerBar.VisibleLinks.Next(SelectedLink);
			}
			else
			{
				// When the parent is a menu, this popup is closed instead of moving selection.
				if (ownerBar is CalviNixMenu)
				{
					this.ownerBar.SetActive(false);
				}
				else if (ownerBar.BarAddIn.Horizontal)
				{
					ownerBar.BarAddIn.SelectedLink = ownerBar.VisibleLinks.Next(ownerBar.BarAddIn.SelectedLink);
				}
			}
		}

		/// <summary>
		/// Opens the selected parent link's submenu, or selects its first link if it is already
		/// open, and returns that submenu's selection; otherwise moves one column forward in this
		/// bar.
		/// </summary>
		public CalviNixLink ExpandNext()
		{
			if (Horizontal && SelectedLink != null && SelectedLink.IsEnabledParent)
			{
				CalviNixMenu menu = SelectedLink.Command as CalviNixMenu;

				if (!PopupStack.Instance.Contains2(menu))
				{
					InvokeLink(SelectedLink, DropMode.Keyboard);
				}
				else
				{
					((IBarHost)menu).BarAddIn.SelectFirstLink();
				}

				return ((IBarHost)menu).BarAddIn.SelectedLink;
			}
			else
			{
				SelectedLink = ownerBar.VisibleLinks.NextColumn(SelectedLink);
				return SelectedLink;
			}
		}

		/// <summary>
		/// For a selected parent link in a horizontal bar, closes the popups above this bar and
		/// returns null; otherwise moves one column back.
		/// </summary>
		public CalviNixLink CollapseOrBack()
		{
			if (Horizontal && SelectedLink != null && SelectedLink.IsEnabledParent)
			{
				CloseOwnChildren();

				return null;
			}
			else
			{
				SelectedLink = ownerBar.VisibleLinks.PreviousColumn(SelectedLink);
				return SelectedLink;
			}
		}

		/// <summary>
		/// The vertical-popup counterpart of ExpandNext: a parent link is opened, otherwise a
		/// horizontal root popup moves one column forward; null means nothing moved.
		/// </summary>
		public CalviNixLink ExpandPrevious()
		{
			if (Horizontal)
			{
				SelectedLink = ownerBar.VisibleLinks.NextColumn(SelectedLink);
				return SelectedLink;
			}
			else
			{
				if (SelectedLink != null && SelectedLink.IsEnabledParent)
				{
					CalviNixMenu menu = SelectedLink.Command as CalviNixMenu;

					if (!PopupStack.Instance.Contains2(menu))
					{
						InvokeLink(SelectedLink, DropMode.Keyboard);
					}
					else
					{
						((IBarHost)menu).BarAddIn.SelectFirstLink();
					}

					return ((IBarHost)menu).BarAddIn.SelectedLink;
				}
				else
				{
					IBarHost parent = PopupStack.Instance.RootPopup;

					if (parent.BarAddIn.Horizontal)
					{
						parent.BarAddIn.SelectedLink = parent.VisibleLinks.NextColumn(parent.BarAddIn.SelectedLink);
						return parent.BarAddIn.SelectedLink;
					}
					else
					{
						return null;
					}
				}
			}
		}

		/// <summary>
		/// Closes this popup when its parent is a menu and returns the parent's selected link; a
		/// horizontal parent bar moves one column back; a vertical non-menu parent gives null.
		/// </summary>
		public CalviNixLink CollapsePrevious()
		{
			IBarHost ownerBar = this.ownerBar.ParentBar;

			if (ownerBar == null)
			{
				SelectedLink = this.ownerBar.VisibleLinks.PreviousColumn(SelectedLink);
				return SelectedLink;
			}
			else
			{
				if (ownerBar is CalviNixMenu)
				{
					this.ownerBar.SetActive(false);

					return ownerBar.BarAddIn.SelectedLink;
				}
				else
				{
					if (ownerBar.BarAddIn.Horizontal)
					{
						ownerBar.BarAddIn.SelectedLink = ownerBar.VisibleLinks.PreviousColumn(ownerBar.BarAddIn.SelectedLink);
						return ownerBar.BarAddIn.SelectedLink;
					}
					else
					{
						return null;
					}
				}
			}
		}

		public virtual void ResetToFirstLink()
		{
			SelectedLink = ownerBar.VisibleLinks.First();
		}

		public virtual void SelectLastLink()
		{
			SelectedLink = ownerBar.VisibleLinks.Last();
		}

		/// <summary>
		/// Moves selection with VisibleLinks.Previous, makes the bar control active, then gives the
		/// link's command focus; the selected link must be non-null when LinkReceiveFocus runs.
		/// </summary>
		public void FocusFirstLink()
		{
			bool bNeedFocus = suppressFocus;
			suppressFocus = true;

			SelectedLink = ownerBar.VisibleLinks.Previous(SelectedLink);

			if (ownerBar.ActivationMaster != null)
			{
				ownerBar.ActivationMaster.ActiveControl = ownerBar.Control;
			}

			SelectedLink.Command.LinkReceiveFocus(SelectedLink);

			suppressFocus = bNeedFocus;
		}

		public void FocusLastLink()
		{
			bool bNeedFocus = suppressFocus;
			suppressFocus = true;

			SelectedLink = ownerBar.VisibleLinks.Next(SelectedLink);

			if (ownerBar.ActivationMaster != null)
			{
				ownerBar.ActivationMaster.ActiveControl = ownerBar.Control;
			}

			SelectedLink.Command.LinkReceiveFocus(SelectedLink);

			suppressFocus = bNeedFocus;
		}

		public void InvokeCurrentLink()
		{
			InvokeLink(SelectedLink, DropMode.Keyboard);
		}

		/// <summary>
		/// Each SetActive call on the top popup must remove it from the stack, or this loop never
		/// ends.
		/// </summary>
		public static void CloseAllBars(bool forceClose)
		{
			PopupStack bar = PopupStack.Instance;

			while (!bar.IsEmpty)
			{
				bar.TopPopup.SetActive(forceClose);
			}
		}

		/// <summary>
		/// Closes only the topmost popup; the popup exposed below stops auto-opening, so selecting
		/// in it does not reopen a child at once.
		/// </summary>
		public void CloseBar(bool forceClose)
		{
			PopupStack bar = PopupStack.Instance;

			if (!bar.IsEmpty)
			{
				bar.TopPopup.SetActive(forceClose);

				if (!bar.IsEmpty)
				{
					bar.TopPopup.BarAddIn.autoOpenPopups = false;
				}
			}
		}

		/// <summary>
		/// Pops popups until this bar is on top; if this bar is not on the stack, every popup is
		/// closed.
		/// </summary>
		public void CloseOwnChildren()
		{
			PopupStack bar = PopupStack.Instance;

			while (!bar.IsEmpty && bar.TopPopup != ownerBar)
			{
				bar.TopPopup.SetActive(false);
			}
		}

		/// <summary>
		/// Activates the master form with focus suppressed, then acts on the link. An enabled
		/// command whose popup is not already open either opens its submenu or, in DropDown mode on
		/// a toolbar, raises OnDropDown. Keyboard, Mouse and Menu modes then invoke non-popup
		/// commands. With no link, bars close unless the mode is Default or a mouse down just
		/// opened a popup.
		/// </summary>
		public void InvokeLink( CalviNixLink link, DropMode popupType)
		{
			StopHoverTimer();

			Form form = ownerBar.MasterForm;
			bool bNeedFocus = suppressFocus;

			if (form != null)
			{
				suppressFocus = true;
				form.Activate();
				suppressFocus = bNeedFocus;
			}

			if (link != null)
			{
				link.OnInvoke(EventArgs.Empty);

				CalviNix command = link.Command;

				if (command.Enabled && !PopupStack.Instance.Contains2(command))
				{
					// Menu mode never opens a submenu, so a parent link is treated as a plain
					// click in that mode.
					bool bPopup = link.IsEnabledParent && (popupType != DropMode.Menu);
					
					if (bPopup)
					{
						OpenSubMenu(command as CalviNixMenu, link, popupType);
					}
					else
					{
						if (popupType == DropMode.DropDown)
						{
							C1ToolBar toolbar = link.OwnerBar as C1ToolBar;

							if (toolbar != null && toolbar.Parent != null)
							{
								// Converts link bounds to screen coordinates: a toolbar at (10,
								// 40) in a parent whose client origin is at screen (100, 200)
								// gives (110, 240); link bounds (24, 2, 22, 20) then give (134,
								// 242, 22, 20).
								Point pt = toolbar.Parent.PointToScreen(toolbar.Location);
								Rectangle rect = new Rectangle(pt.X + link.Bounds.Left, pt.Y + link.Bounds.Top, link.Bounds.Width, link.Bounds.Height);

								command.OnDropDown(new DropDownEventArgs(link, rect));
							}
						}
					}

					bool bClick = popupType == DropMode.Keyboard || popupType == DropMode.Mouse || popupType == DropMode.Menu;

					if (bClick && !(bPopup))
					{
						// The popup context is read before the checked-style branch can close the
						// popup chain.
						ContextInfo pInfo = PopupStack.Instance.Context;

						// For checked-style commands, the whole popup chain closes before Invoke.
						// A CalviNixMenu with CloseOnItemClick false stays open.
						if (command.Style == ButtonStateEnum.Checked)
						{
							link.HideAsNonRecent();

							bool bAllowClose = true;

							if (link.OwnerBar is CalviNixMenu)
							{
								bAllowClose = ((CalviNixMenu)link.OwnerBar).CloseOnItemClick;
							}

							if (bAllowClose)
							{
								CloseAllBars(true);
							}
						}

						command.Invoke(new ClickEventArgs(ClickSourceEnum.Menu, link, pInfo));
					}
				}
			}
			else
			{
				if (popupType != DropMode.Default && !mouseDownHandled)
				{
					CloseAllBars(true);
				}
			}
		}

		/// <summary>
		/// Unwinds the popup stack down to this bar. If the submenu is already on top as this bar's
		/// child, only keyboard mode reselects its first link. Otherwise the link is marked Open,
		/// the submenu is attached through SelectLink, and mouse-down handling is recorded. Every
		/// return restores suppressFocus to its previous value.
		/// </summary>
		internal void OpenSubMenu(CalviNixMenu subMenu, CalviNixLink link, DropMode popupType)
		{
			subMenu.PrepareToOpen();

			bool bNeedFocus = suppressFocus;
			suppressFocus = true;

			IBarHost barCurrent = subMenu;
			PopupStack barTop = PopupStack.Instance;

			while (!barTop.IsEmpty)
			{
				if (barTop.TopPopup == barCurrent && barTop.TopPopup.ParentBar == ownerBar)
				{
					// exist

					if (popupType == DropMode.Keyboard)
					{
						barCurrent.BarAddIn.SelectFirstLink();
					}
					
					suppressFocus = bNeedFocus;

					return;
				}

				if (barTop.TopPopup == ownerBar)
					break;

				barTop.TopPopup.SetActive(false);
			}

			if ((barCurrent != null) && (barTop.TopPopup != barCurrent))
			{
				if (barTop.IsEmpty)
				{
					ownerBar.SelectLink(null, null);
				}

				link.SetState(ItemStateEnum.Open);
				ownerBar.Layout(link.Bounds);

				barCurrent.SelectLink(ownerBar, link);

				// Default and DropDown openings come from a mouse press, so the following mouse-up
				// must not close this popup.
				mouseDownHandled = (popupType == DropMode.Default || popupType == DropMode.DropDown);

				if (popupType == DropMode.Keyboard)
				{
					barCurrent.BarAddIn.SelectFirstLink();
				}
			}

			suppressFocus = bNeedFocus;
		}

		/// <summary>
		/// The setter goes through SetSelectedLink, so every assignment runs the full state, event
		/// and popup logic.
		/// </summary>
		public CalviNixLink SelectedLink
		{
			get
			{
				return currentLink;
			}
			set
			{
				SetSelectedLink(value);
			}
		}

		public CalviNixLink GetLinkAtPoint(Point pt)
		{
			return HitTestLink(pt.X, pt.Y);
		}

		/// <summary>
		/// Takes coordinates local to the bar; with overlapping bounds the first visible link in
		/// order wins.
		/// </summary>
		public virtual CalviNixLink HitTestLink(int x, int y)
		{
			foreach (CalviNixLink link in ownerBar.VisibleLinks)
			{
				if (link.Command.Visible && link.Bounds.Contains(x, y))
				{
					return link;
				}
			}

			return null;
		}

		/// <summary>
		/// TranslatePoint, supplied by the subclass, maps the point into the bar's own coordinates
		/// before hit-testing.
		/// </summary>
		public CalviNixLink GetLinkAtScreenPoint(Point pt)
		{
			return GetLinkAtLocation(pt.X, pt.Y);
		}

		public CalviNixLink GetLinkAtLocation( int x, int y)
		{
			return GetLinkAtPoint(TranslatePoint(x, y));
		}

		/// <summary>
		/// Selecting a link in a child popup first selects the parent link in the parent bar,
		/// recursively up the chain. Parent propagation and the stack touch run even when the link
		/// is unchanged. After that, focus leaves any hosted control, the old link returns to
		/// Normal and the new one becomes Hot. Clearing selection in a child popup reports the
		/// parent link in the command-link event.
		/// </summary>
		public void SetSelectedLink (CalviNixLink link)
		{
			StopHoverTimer();

			if (link != null && ownerBar.ParentBar != null)
			{
				ownerBar.ParentBar.BarAddIn.SetSelectedLink(ownerBar.ParentLink);
			}

			PopupStack.Instance.Touch();

			if (link == currentLink)
			{
				return;
			}

			if (HasFocusedLink)
			{
				if (ownerBar.ActivationMaster != null)
				{
					ownerBar.ActivationMaster.ActiveControl = ownerBar.Control;
				}
			}

			if (currentLink != null)
			{
				currentLink.SetState(ItemStateEnum.Normal);
				ownerBar.Layout(currentLink.Bounds);
			}

			currentLink = link;

			if (link == null && ownerBar.ParentBar != null)
			{
				ownerBar.OnCommandLink(new CommandLinkEventArgs(ownerBar.ParentLink));
			}
			else
			{
				ownerBar.OnCommandLink(new CommandLinkEventArgs(currentLink));
			}

			if (currentLink != null)
			{
				if (ownerBar is C1MainMenu || ownerBar is C1ToolBar)
				{
					// The open-popup state is read before CloseOwnChildren shrinks the stack, so
					// moving across a menu bar with a menu open keeps auto-opening.
					bool bPopup = autoOpenPopups || PopupStack.Instance.Count > 1;
					CloseOwnChildren();
					autoOpenPopups = bPopup;
				}

				if (currentLink != null)
				{
					currentLink.SetState(ItemStateEnum.Hot);
					ownerBar.Layout(currentLink.Bounds);

					if (PopupStack.Instance.IsEmpty)
					{
						ownerBar.SelectLink(null, null);
					}

					if (autoOpenPopups && currentLink.Command.IsParent)
					{
						InvokeLink(currentLink, DropMode.Keyboard);
					}

					// Hovering a plain button on a toolbar ends auto-open mode and unlocks the
					// selection.
					if (autoOpenPopups && !currentLink.Command.IsParent && ownerBar is C1ToolBar)
					{
						autoOpenPopups = false;
						selectionLocked = false;
					}

					link.Command.PerformSelect();
				}
			}

			OnSelectionChanged();
		}

		public void SelectLinkAt(int x, int y)
		{
			SetSelectedLink(HitTestLink(x, y));
		}

		/// <summary>
		/// Compares by reference; a null argument returns the first link without a linked control.
		/// </summary>
		public CalviNixLink FindLinkForControl( Control ctrl)
		{
			foreach (CalviNixLink link in ownerBar.VisibleLinks)
			{
				if (link.LinkedControl == ctrl)
				{
					return link;
				}
			}

			return null;
		}

		/// <summary>
		/// Rebuilds the tip only when its owner changes. With showToggleState set, an empty tip
		/// falls back to the command text and a shortcut is appended; a null link passes null text.
		/// </summary>
		public void UpdateToolTip( CalviNixLink link, bool showToggleState)
		{
			if (!ownerBar.ShowToolTips)
				return;

			if (TooltipWindow.TipOwner != link)
			{
				string toolText = null;
				if (link != null)
				{
					CalviNix command = link.Command;

					toolText = link.ToolTipText;

					if (showToggleState && toolText.Length == 0 && command.ShowTextAsToolTip)
					{
						toolText = command.Text;
					}
					// add shortcut to the end of tooltip string
					if (showToggleState && command.ShowShortcut && (command.Shortcut != Shortcut.None))
					{
						toolText = string.Format(UiStrings.NameWithTypeFormat, toolText, ShortcutHelper.ToDisplayString(command.Shortcut));
					}
				}

				TooltipWindow.Show(link, toolText);
			}
		}

		protected virtual void OnSelectionChanged()
		{
		}

		public abstract StringFormat TextFormat { get; }
		public abstract void ResetState();
		public abstract void Deactivate();
		public abstract void OnPaint(PaintEventArgs e);
		public abstract bool Horizontal { get; set; }
		public abstract Point TranslatePoint(int x, int y);
		public abstract Rectangle Bounds { get; }
		public abstract void DrawLink(CalviNixLink link, Graphics gfx);
		public abstract void OnMouseMove(MouseEventArgs e);

		/// <summary>
		/// Any pending hover is cancelled first; null arguments just leave it cancelled.
		/// </summary>
		protected static void StartHoverTimer(CommandBarController bar, CalviNixLink link)
		{
			StopHoverTimer();

			if (bar != null && link != null)
			{
				hoverBar = bar;
				hoverLink = link;

				//  show popup menu after delay
				hoverTimer.Start();
			}
		}

		protected static void StopHoverTimer()
		{
			// cancel show popup menu

			hoverTimer.Stop();
			hoverBar = null;
			hoverLink = null;
		}

		/// <summary>
		/// Runs as a one-shot: stops the timer, pumps pending messages so the cursor position is
		/// current, and acts only if the link under the cursor is still the one that armed it.
		/// Service links scroll and re-arm every 20 units of interval for continuous scrolling;
		/// parent links open in Hover mode; other links close this bar's children and become
		/// selected.
		/// </summary>
		private static void OnHoverTimerTick(object sender, EventArgs e)
		{
			if (inHoverTick)
				return;
			
			try
			{
				inHoverTick = true;
				
				hoverTimer.Stop();
				Application.DoEvents();
				// Reset before branching, so only the service-link branch restarts at the short
				// interval.
				hoverTimer.Interval = PopupDelay;

				if (hoverBar != null)
				{
					CommandBarController bar = hoverBar;
					CalviNixLink nextLink = hoverLink;

					hoverBar = null;
					hoverLink = null;

					if (bar.GetLinkAtScreenPoint(Control.MousePosition) == nextLink)
					{
						if (nextLink.IsServiceLink)
						{
							((PopupMenuController)bar).ScrollByStep(nextLink, 2);

							hoverTimer.Interval = 20;

							StartHoverTimer(bar, nextLink);
						}
						else if (nextLink.Command.IsParent)
						{
							bar.InvokeLink(nextLink, DropMode.Hover);
						}
						else
						{
							bar.CloseOwnChildren();

							bar.SetSelectedLink(nextLink);
						}
					}
				}
			}
			finally
			{
				inHoverTick = false;
			}
		}

		/// <summary>
		/// In InvokeLink, Menu counts as a click but never opens submenus; Hover and DropDown open
		/// submenus without clicking; Default with no link leaves bars open.
		/// </summary>
		public enum DropMode
		{
			Default = 0,
			Mouse = 1,
			Keyboard = 2,
			Hover = 3,
			DropDown = 4,
			Menu = 5,
		}
	}
}
