/*
 * Holds the selection, hover, keyboard and activation logic shared by command bars, plus the
 * static text formats used to draw link captions. Each bar tracks one current link; selecting it
 * updates item states, repaints, highlights the owning link in the parent bar and may open a
 * submenu. Open bars are kept in ComponentRegistry, whose Top is the most recently opened host,
 * and the closing helpers pop that registry. Hover uses a single static timer shared by all bars,
 * so only one pending hover exists at a time. CaptureFocus should run before Dismiss so that
 * Dismiss can hand focus back, and Layout must run before the padding and height values are read.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Base class holding the selection, keyboard and hover logic of command bars.
	/// </summary>
	internal abstract class CommandBarBase
	{
		// static fields
		public static StringFormat CenteredFormat;
		public static StringFormat NearFormat;
		public static StringFormat CenteredNoPrefixFormat;
		public static StringFormat FarFormat;
		public static StringFormat RtlNearFormat;
		public static StringFormat RtlFarFormat;

		/// <summary>
		/// Set by CaptureFocus and used by Dismiss to give focus back, then cleared by Dismiss.
		/// </summary>
		private Control previousActiveControl;
		/// <summary>
		/// Set by SuppressHover, for example on a mouse press. While true, both leave handlers keep
		/// the current selection. Cleared by Dismiss, or when keyboard mode ends on a toolbar link.
		/// </summary>
		private bool hoverSuppressed;
		/// <summary>
		/// While true, selecting a parent link in SelectLink opens its submenu at once. Cleared by
		/// Dismiss, and by CloseCurrent on the bar left on top.
		/// </summary>
		private bool keyboardMode;

		/// <summary>
		/// One timer serves every bar. StartHover replaces any pending target, and the tick handler
		/// reads hoverBar and hoverLink to know what to act on.
		/// </summary>
		private static CommandTimer hoverTimer = null;
		private static CommandBarBase hoverBar = null;
		private static CalviNixLink hoverLink = null;
		/// <summary>
		/// Default hover interval in milliseconds. It is restored on every tick because scrolling
		/// service links shortens it to 20.
		/// </summary>
		private const int HoverDelay = 200;
		/// <summary>
		/// Guards the tick handler against re-entry, since it calls Application.DoEvents, which can
		/// dispatch another Tick.
		/// </summary>
		private static bool inHoverTick = false;

		/// <summary>
		/// Set by OpenSubmenu when a submenu was opened by a mouse press or drop-down. While true,
		/// Activate2 with no link does not close all menus. Mouse down and mouse up clear it.
		/// </summary>
		protected static bool suppressNextMenu = false;
		/// <summary>
		/// Last cursor position seen by HasCursorMoved. OnMouseUp resets it to Point.Empty, so the
		/// next check reports movement unless the cursor is exactly at 0,0.
		/// </summary>
		protected static Point lastCursorPosition = Point.Empty;
		private static bool suspended = false;

		protected ICommandBarHost owner;
		protected CalviNixLink currentLink;
		protected bool highlighted;
		protected bool navigating;
		protected int horizontalPadding;
		protected int verticalPadding;
		protected int barHeight;
		/// <summary>
		/// Changed only by PushLock and PopLock. Callers must pair them; nothing here checks the
		/// balance.
		/// </summary>
		protected int lockDepth;

		public abstract StringFormat TextFormat { get; }

		public abstract void Redraw();

		public abstract void Reset();

		public abstract bool IsOpen { get; }

		public abstract bool SetTracking { set; }

		public abstract void DrawBar(PaintEventArgs e);

		public abstract Point MapPoint(int x, int y);

		public abstract Rectangle ClientBounds { get; }

		public abstract void DrawLink(CalviNixLink link, Graphics g);

		public abstract void ProcessMouseMove(MouseEventArgs e);

		/// <summary>
		/// Builds the shared formats once. HotkeyPrefix.Show underlines the character after
		/// '&amp;', while Hide removes the '&amp;' without underlining. NoWrap and NoClip keep a
		/// caption on one unclipped line.
		/// </summary>
		static CommandBarBase()
		{
			// Designer text format
			CenteredFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			CenteredFormat.HotkeyPrefix = HotkeyPrefix.Show;
			CenteredFormat.Trimming = StringTrimming.None;
			CenteredFormat.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			CenteredFormat.Alignment = StringAlignment.Center;
			CenteredFormat.LineAlignment = StringAlignment.Center;
			NearFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			NearFormat.HotkeyPrefix = HotkeyPrefix.Show;
			NearFormat.Trimming = StringTrimming.None;
			NearFormat.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			NearFormat.Alignment = StringAlignment.Near;
			NearFormat.LineAlignment = StringAlignment.Center;
			// The copy constructor takes all of NearFormat's settings, so only the alignment
			// differs.
			FarFormat = new StringFormat(NearFormat);
			FarFormat.Alignment = StringAlignment.Far;

			CenteredNoPrefixFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			CenteredNoPrefixFormat.HotkeyPrefix = HotkeyPrefix.Hide;
			CenteredNoPrefixFormat.Trimming = StringTrimming.None;
			CenteredNoPrefixFormat.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			CenteredNoPrefixFormat.Alignment = StringAlignment.Center;
			CenteredNoPrefixFormat.LineAlignment = StringAlignment.Center;

			// Designer text format with caption RTL
			RtlNearFormat = NearFormat.Clone() as StringFormat;
			// With DirectionRightToLeft set, GDI+ treats Near as the right edge and Far as the
			// left edge.
			RtlNearFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			RtlNearFormat.Alignment = StringAlignment.Near;
			RtlFarFormat = new StringFormat(RtlNearFormat);
			RtlFarFormat.Alignment = StringAlignment.Far;

			// The timer is created once here, and its ticks go to the static handler.
			hoverTimer = new CommandTimer();
			hoverTimer.Interval = HoverDelay;
			hoverTimer.Tick += new EventHandler(OnHoverTimerTick);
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
		/// Returns the command holder of the root control of the supplied control.
		/// </summary>
		public static CalviNixHolder GetCommandHolder(Control control)
		{
			// Null input, or a control without a root, gives null. A Form root with no holder gets
			// one created, while a non-Form root with no holder still gives null.
			if (control != null)
			{
				Control root = ControlHelper.GetRootControl(control);
				if (root != null)
				{
					CalviNixHolder holder = CalviNixHolder.CommandHolderByForm(root);

					// let's create holder for Forms with holder equal null.
					if (holder == null && root is Form)
					{
						holder = CalviNixHolder.CreateCommandHolder(root);
					}
					return holder;
				}
			}
			return null;
		}

		/// <summary>
		/// Determines if the active CalviNixHolder contains any command with input focus.
		/// </summary>
		public static bool HasFocusedCommand()
		{
			// Returns false when there is no active holder; otherwise returns true as soon as one
			// command has input focus.
			CalviNixHolder holder = CalviNixHolder.ActiveHolder;
			if (holder != null)
			{
				foreach (CalviNix cmd in holder.Commands)
				{
					if (cmd.HasInputFocus)
					{
						return true;
					}
				}
			}
			return false;
		}

		// The character used in the width measure to determine extra horizontal padding
		private readonly string TextForHorzMenuPaddingC = CommandStrings.Strings.TextForHorzMenuPadding;
		// The character used in the height measure to determine extra vertical padding
		private readonly string TextForVertMenuPaddingC = CommandStrings.Strings.TextForVertMenuPadding;

		/// <summary>
		/// constructor.
		/// </summary>
		public CommandBarBase(ICommandBarHost owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets the host that owns this bar.
		/// </summary>
		public ICommandBarHost Owner
		{
			get { return owner; }
		}

		public void PushLock()
		{
			lockDepth++;
		}

		public void PopLock()
		{
			lockDepth--;
		}

		public bool IsNavigating
		{
			get { return navigating; }
		}

		public virtual bool Highlighted
		{
			get
			{
				return highlighted;
			}
			set
			{
				highlighted = value;
			}
		}

		/// <summary>
		/// measures the size of the string that the text is passed in with supplied graphics context.
		/// </summary>
		/// <param name="text">The Text to measure</param>
		/// <param name="g">Graphics Context, supplied so text can be measured with proper Font State.</param>
		/// <returns>Size of area consumed by the supplied string text.</returns>
		public virtual Size MeasureText(string text, Graphics g)
		{
			// Layout width is capped at 1024 pixels and both sides are floored. For example, 37.8
			// x 15.6 becomes 37 x 15.
			SizeF sf = g.MeasureString(text, owner.Font, 1024, TextFormat);
			return new Size((int)Math.Floor(sf.Width), (int)Math.Floor(sf.Height));
		}

		public int HorizontalPadding
		{
			get { return horizontalPadding; }
		}

		public int VerticalPadding
		{
			get { return verticalPadding; }
		}

		public int BarHeight
		{
			get { return barHeight; }
		}

		/// <summary>
		/// Entry point for calculating various variables needed for rendering
		/// </summary>
		public virtual void Layout(Graphics g)
		{
			// Example: a text height of 15 with a minimum link height of 22 gives barHeight 22 and
			// verticalPadding (22-15)/2 = 3, because integer division drops the odd pixel. A width
			// of 9 gives horizontalPadding 4.
			int height = MeasureText(TextForVertMenuPaddingC, g).Height;

			barHeight = owner.TextLayout.GetMinimumLinkHeight((ICommandTextStyle)owner, height);
			verticalPadding = (barHeight - height) / 2;

			horizontalPadding = MeasureText(TextForHorzMenuPaddingC, g).Width / 2;
		}

		public virtual void OnIdle(EventArgs e)
		{
		}

		/// <summary>
		/// Remembers the control that was active before the bar took the focus.
		/// </summary>
		public virtual void CaptureFocus(ICommandBarHost menu, CalviNixLink link)
		{
			// Controls whose parent is a command bar host are not remembered, so focus is never
			// handed back to a bar's own hosted control.
			if (owner.FormOwner != null)
			{
				Control ctrl = owner.FormOwner.ActiveControl;

				if (ctrl != null && !(ctrl.Parent is ICommandBarHost))
				{
					previousActiveControl = ctrl;
				}
			}
		}

		/// <summary>
		/// Dismisses the bar.
		/// </summary>
		/// <param name="restoreFocus">True to give the focus back to the previously active control</param>
		public virtual void Dismiss(bool restoreFocus)
		{
			try
			{
				// The tooltip is hidden only if the cursor moved since the last check;
				// HasCursorMoved also stores the new position.
				if (HasCursorMoved())
				{
					ToolTipManager.Hide();
				}

				if (restoreFocus && previousActiveControl != null && owner.FormOwner != null)
				{
					Form activeFrm = Form.ActiveForm;
					if (activeFrm != null)
					{
						// Focus is restored only when the owner form, or its MDI parent, is the
						// active form. If the remembered control is hidden or disabled, the active
						// control is cleared instead.
						if (owner.FormOwner == activeFrm || (owner.FormOwner.IsMdiChild && owner.FormOwner.MdiParent == activeFrm))
						{
							if (previousActiveControl.Visible && previousActiveControl.Enabled)
							{
								if (owner.FormOwner.ActiveControl != previousActiveControl)
								{
									owner.FormOwner.ActiveControl = previousActiveControl;
								}
							}
							else
							{
								owner.FormOwner.ActiveControl = null;
							}
						}
					}
				}

				// If focus is still inside the bar's container after that, the form's active
				// control is cleared so focus leaves the bar.
				if (owner.FormOwner != null && owner.Container != null && owner.Container.ContainsFocus)
				{
					owner.FormOwner.ActiveControl = null;
				}
			}
			catch
			{
			}

			// These resets sit after the try/catch, so they run even when restoring focus threw.
			previousActiveControl = null;
			hoverSuppressed = false;
			keyboardMode = false;
		}

		private bool IsControlLinkUnderCursor(CalviNixLink selectedLink)
		{
			// True only when the selected link hosts a control and the cursor is over that link. A
			// Leave raised while the pointer is over the hosted control then keeps the selection.
			return selectedLink != null
				&& selectedLink.Command is CalviNixControl
				&& selectedLink == LinkAtPoint(Cursor.Position);
		}

		public virtual void HandleLinkClick(CalviNixLink link, int x, int y)
		{
			MenuTracker.Reset();
		}

		public void ClearLinkOnLeave(EventArgs e)
		{
			if (IsControlLinkUnderCursor(CurrentLink) || hoverSuppressed)
			{
				return;
			}

			SelectLink(null);
		}

		public virtual void HandleLeave(EventArgs e)
		{
			if (IsControlLinkUnderCursor(CurrentLink) || hoverSuppressed)
			{
				return;
			}

			ToolTipManager.Hide();

			ComponentRegistry registry = ComponentRegistry.Current();
			// When the only open host is this bar's owner and it is not a context menu, leaving
			// closes everything; otherwise only the selection is cleared.
			if (registry.Count() == 1 && registry.Root() == owner && !(owner is C1ContextMenu))
			{
				CloseAll(true);
				return;
			}

			SelectLink(null);
		}

		public static bool HasCursorMoved()
		{
			// This check also records the position. Two calls with no mouse movement in between
			// give true, then false.
			if (lastCursorPosition == Cursor.Position) return false;
			lastCursorPosition = Cursor.Position;
			return true;
		}

		public void OnGotFocus(EventArgs e)
		{
		}

		public virtual void OnMouseDown(MouseEventArgs e)
		{
			// Submenus above this bar close first. navigating is true only during SelectLink and
			// is then restored to its prior value.
			MenuTracker.Reset();
			suppressNextMenu = false;
			CloseSubmenus();

			CalviNixLink item = LinkAt(e.X, e.Y);

			bool oldFlag = navigating;
			navigating = true;
			SelectLink(item);
			navigating = oldFlag;

			// When the bar is highlighted and a link was hit, only the left button proceeds, to
			// HandleLinkClick; any other button stops here.
			if (item != null && Highlighted)
			{
				if (e.Button == MouseButtons.Left)
				{
					HandleLinkClick(item, e.X, e.Y);
				}
				return;
			}

			// A right press on a link with a context menu shows that menu at the press point, in
			// bar coordinates. This happens only on a main menu or a recent-links popup.
			if (item != null && e.Button == MouseButtons.Right && item.Command.C1ContextMenu != null)
			{
				Control ctrl = null;
				if (item.Bar is C1MainMenu)
				{
					ctrl = item.Bar as Control;
				}
				else if (this is RecentLinksMenu)
				{
					ctrl = ((RecentLinksMenu)this).PopupMenu;
				}
				if (ctrl != null)
				{
					item.Command.C1ContextMenu.ShowContextMenu(ctrl, new Point(e.X, e.Y));
					return;
				}
			}
			// Otherwise hover is suppressed and a left press activates with Primary. Primary never
			// invokes a command, and with no link it does not close menus.
			SuppressHover();
			if (e.Button == MouseButtons.Left)
			{
				Activate2(item, ActivationSource.Primary);
			}
		}

		public void OnMouseMove(MouseEventArgs e)
		{
		}

		public virtual void OnMouseUp(MouseEventArgs e)
		{
			CalviNixLink item = LinkAt(e.X, e.Y);
			// A right release over a link does nothing here. Every other release activates with
			// Secondary, which invokes leaf commands or, over empty space, closes all menus unless
			// suppressNextMenu is set.
			if (item == null || e.Button != MouseButtons.Right)
			{
				Activate2(item, ActivationSource.Secondary);
			}
			suppressNextMenu = false;
			lastCursorPosition = Point.Empty;
		}

		#region Keyboard and focus mangement

		public void SuppressHover()
		{
			hoverSuppressed = true;
		}

		public bool HasSelectedFocus
		{
			get
			{
				return CurrentLink != null && CurrentLink.Command.HasInputFocus;
			}
		}

		public bool IsHoverSuppressed
		{
			get
			{
				return hoverSuppressed;
			}
		}

		public void OnKeyDown(KeyEventArgs e)
		{
		}

		// Finds a visible link whose text holds the searched character right after the
		// hot key prefix character ('&'). A doubled '&&' is not a prefix.
		// The link is selected, and invoked when it is the only match.
		public bool SelectByMnemonic(char searchChar)
		{
			if (owner.Container != null && !owner.Container.Enabled)
			{
				return false;
			}

			// Both sides are uppercased with the invariant culture, so 'x' and 'X' match the same
			// prefix.
			searchChar = char.ToUpper(searchChar, CultureInfo.InvariantCulture);

			CalviNixLink matchedLink = null;
			CalviNixLink matchedCurrentLink = null;
			bool alreadyFoundMatch = false;
			bool restartSearchOnce = true;
			int found = 0;

			foreach (CalviNixLink item in owner.LinkCommands)
			{
				if (item.Command.Visible)
				{
					string matchText = item.Text;

					// Trace for "Save && E&xit" searching 'X': the first '&' is followed by '&',
					// so the text becomes " E&xit". The next '&' is followed by 'x', which is a
					// match.
					while (matchText.Length > 0)
					{
						int index = matchText.IndexOf('&');
						// A missing '&', or one at the very end of the text, ends the scan of this
						// link.
						if (index < 0 || index + 1 >= matchText.Length)
						{
							break;
						}

						// '&&' indicates that the '&' is not a hot key prefix
						if (matchText[index + 1] == '&')
						{
							matchText = matchText.Substring(index + 2);
							continue;
						}

						if (char.ToUpper(matchText[index + 1], CultureInfo.InvariantCulture) == searchChar)
						{
							// found counts every visible matching link, because the foreach keeps
							// going after each break.
							found++;
							// If the current is found take the next match
							if (item == CurrentLink)
							{
								alreadyFoundMatch = true;
								matchedCurrentLink = item;
								break;
							}

							// This picks the first match after the current link, wrapping to the
							// first match. With A, B(current), C all matching: A is taken, B marks
							// alreadyFoundMatch, C replaces A, and any later match is ignored. If
							// C is current, A stays chosen.
							if (matchedLink != null && (!alreadyFoundMatch || restartSearchOnce))
							{
								break;
							}
							else
							{
								matchedLink = item;
								restartSearchOnce = alreadyFoundMatch;
								break;
							}
						}
						matchText = matchText.Substring(index + 1);
					}
				}
			}

			// When the current link is the only match it stays selected.
			if ((matchedLink == null) && (matchedCurrentLink != null))
			{
				matchedLink = matchedCurrentLink;
			}

			if (matchedLink != null)
			{
				SelectLink(matchedLink);
				// A single match is invoked at once. With several matches the link is only
				// selected, so repeated presses cycle through them.
				if (found == 1)
				{
					Activate2(matchedLink, ActivationSource.Keyboard);
				}
				return true;
			}

			return false;
		}

		public void SelectFirst()
		{
			CurrentLink = owner.LinkCommands.GetFirstLink();
		}

		public virtual void SelectNext()
		{
			// When the bar is open on an enabled parent link, the link is activated and the
			// selection does not move.
			if (IsOpen && CurrentLink != null && CurrentLink.IsEnabledParent)
			{
				Activate2(CurrentLink, ActivationSource.Keyboard);
				return;
			}
			CurrentLink = owner.LinkCommands.GetNextLink(CurrentLink);
		}

		public virtual void SelectPrevious()
		{
			if (IsOpen && CurrentLink != null && CurrentLink.IsEnabledParent)
			{
				Activate2(CurrentLink, ActivationSource.Keyboard);
				return;
			}
			CurrentLink = owner.LinkCommands.GetPreviousLink(CurrentLink);
		}

		public void MoveDown()
		{
			// Open bars step to the next link, and an enabled parent link is activated. Otherwise
			// the root bar's selection steps forward, but only if the root is open.
			if (IsOpen)
			{
				CurrentLink = owner.LinkCommands.GetNextLink(CurrentLink);
				return;
			}
			if (CurrentLink != null && CurrentLink.IsEnabledParent)
			{
				Activate2(CurrentLink, ActivationSource.Keyboard);
				return;
			}
			ICommandBarHost root = ComponentRegistry.Current().Root();
			if (root.CommandBar.IsOpen)
			{
				root.CommandBar.CurrentLink = root.LinkCommands.GetNextLink(root.CommandBar.CurrentLink);
			}
		}

		public void MoveUp()
		{
			// Without a parent host, the selection moves back. Under a CalviNixMenu parent this
			// bar closes. Otherwise the open parent bar steps back.
			ICommandBarHost parent = owner.ParentHost;
			if (parent == null)
			{
				CurrentLink = owner.LinkCommands.GetPreviousLink(CurrentLink);
				return;
			}
			if (parent is CalviNixMenu)
			{
				owner.Close(false);
				return;
			}
			if (parent.CommandBar.IsOpen)
			{
				parent.CommandBar.CurrentLink = parent.LinkCommands.GetPreviousLink(parent.CommandBar.CurrentLink);
			}
		}

		public CalviNixLink OpenNextMenu()
		{
			// If the submenu is not in the registry, Activate2 opens it; the Keyboard source
			// selects its first link. If it is already open, its first link is selected. The
			// submenu's current link is returned.
			if (IsOpen && CurrentLink != null && CurrentLink.IsEnabledParent)
			{
				CalviNixMenu menu = CurrentLink.Command as CalviNixMenu;
				if (!ComponentRegistry.Current().Contains(menu))
				{
					Activate2(CurrentLink, ActivationSource.Keyboard);
				}
				else
				{
					((ICommandBarHost)menu).CommandBar.SelectFirst();
				}
				return ((ICommandBarHost)menu).CommandBar.CurrentLink;
			}
			// Otherwise moves to the next group and returns the new link.
			CurrentLink = owner.LinkCommands.GetNextGroupLink(CurrentLink);
			return CurrentLink;
		}

		public CalviNixLink MoveRight()
		{
			// When the bar is open on an enabled parent link, submenus close and null is returned;
			// otherwise the selection moves to the previous group.
			if (IsOpen && CurrentLink != null && CurrentLink.IsEnabledParent)
			{
				CloseSubmenus();
				return null;
			}
			CurrentLink = owner.LinkCommands.GetPreviousGroupLink(CurrentLink);
			return CurrentLink;
		}

		public CalviNixLink MoveLeft()
		{
			// When open, the selection moves to the next group. On an enabled parent link the
			// submenu is opened or entered as in OpenNextMenu. Otherwise the open root bar moves
			// one group forward; null when the root is not open.
			if (IsOpen)
			{
				CurrentLink = owner.LinkCommands.GetNextGroupLink(CurrentLink);
				return CurrentLink;
			}
			CalviNixMenu menu;
			if (CurrentLink != null && CurrentLink.IsEnabledParent)
			{
				menu = CurrentLink.Command as CalviNixMenu;
				if (!ComponentRegistry.Current().Contains(menu))
				{
					Activate2(CurrentLink, ActivationSource.Keyboard);
				}
				else
				{
					((ICommandBarHost)menu).CommandBar.SelectFirst();
				}
				return ((ICommandBarHost)menu).CommandBar.CurrentLink;
			}
			ICommandBarHost root = ComponentRegistry.Current().Root();
			if (root.CommandBar.IsOpen)
			{
				root.CommandBar.CurrentLink = root.LinkCommands.GetNextGroupLink(root.CommandBar.CurrentLink);
				return root.CommandBar.CurrentLink;
			}
			return null;
		}

		public CalviNixLink NavigateLeft()
		{
			// Group-wise counterpart of MoveUp that returns the resulting link, or null when the
			// parent bar is not open.
			ICommandBarHost parent = owner.ParentHost;
			if (parent == null)
			{
				CurrentLink = owner.LinkCommands.GetPreviousGroupLink(CurrentLink);
				return CurrentLink;
			}
			if (parent is CalviNixMenu)
			{
				owner.Close(false);
				return parent.CommandBar.CurrentLink;
			}
			if (parent.CommandBar.IsOpen)
			{
				parent.CommandBar.CurrentLink = parent.LinkCommands.GetPreviousGroupLink(parent.CommandBar.CurrentLink);
				return parent.CommandBar.CurrentLink;
			}
			return null;
		}

		public virtual void Home()
		{
			CurrentLink = owner.LinkCommands.GetFirstLink();
		}

		public virtual void End()
		{
			CurrentLink = owner.LinkCommands.GetLastLink();
		}

		public void FocusNextControl()
		{
			// Walks forward from the current link. It skips control links whose control has
			// TabStop and ControlTabStop both false. A link with ControlTabStop alone gets Focus.
			// The walk stops on a non-control link, a link with no control, wrap-around to the
			// current link, or null.
			bool oldFlag = navigating;
			navigating = true;
			CalviNixLink subsequentLink = CurrentLink;
			while (true)
			{
				subsequentLink = owner.LinkCommands.GetNextLink(subsequentLink);
				if (subsequentLink == null || subsequentLink == CurrentLink || !(subsequentLink.Command is CalviNixControl))
				{
					break;
				}
				CalviNixControl cmd = (CalviNixControl)subsequentLink.Command;
				if (cmd.Control == null)
				{
					break;
				}
				if (!cmd.Control.TabStop)
				{
					if (cmd.Control == null || !cmd.ControlTabStop)
					{
						continue; // Move on to the next link
					}
					cmd.Control.Focus();
				}
				break;
			}

			// With no further link only the navigating flag is restored; otherwise the found link,
			// which may be a non-control link, becomes current.
			if (subsequentLink == null)
			{
				navigating = oldFlag;
				return;
			}

			CurrentLink = subsequentLink;

			// The bar's container is made active before the link receives focus, so the hosted
			// control gets focus within it.
			IContainerControl container = owner.ContainerControl;
			if (container != null)
			{
				container.ActiveControl = owner.Container;
			}
			CurrentLink.Command.LinkReceiveFocus(CurrentLink);
			navigating = oldFlag;
		}

		/// <summary>
		/// Same walk as FocusNextControl but backwards through the links.
		/// </summary>
		public void FocusPreviousControl()
		{
			bool oldFlag = navigating;
			navigating = true;
			CalviNixLink subsequentLink = CurrentLink;
			while (true)
			{
				subsequentLink = owner.LinkCommands.GetPreviousLink(subsequentLink);
				if (subsequentLink == null || subsequentLink == CurrentLink || !(subsequentLink.Command is CalviNixControl))
				{
					break;
				}
				CalviNixControl cmd = (CalviNixControl)subsequentLink.Command;
				if (cmd.Control == null)
				{
					break;
				}
				if (!cmd.Control.TabStop)
				{
					if (cmd.Control == null || !cmd.ControlTabStop)
					{
						continue; // Move on to the next link
					}
					cmd.Control.Focus();
				}
				break;
			}

			if (subsequentLink == null)
			{
				navigating = oldFlag;
				return;
			}

			CurrentLink = subsequentLink;

			IContainerControl container = owner.ContainerControl;
			if (container != null)
			{
				container.ActiveControl = owner.Container;
			}
			CurrentLink.Command.LinkReceiveFocus(CurrentLink);
			navigating = oldFlag;
		}

		public void ActivateLink()
		{
			Activate2(CurrentLink, ActivationSource.Keyboard);
		}

		public static void CloseAll(bool parentMenusToo)
		{
			// Each pass closes the top host. The loop relies on Close removing that host from the
			// registry.
			ComponentRegistry registry = ComponentRegistry.Current();
			while (!registry.IsEmpty())
			{
				registry.Top().Close(parentMenusToo);
			}
		}

		public void CloseCurrent(bool parentMenusToo)
		{
			// Only the top host closes. The new top leaves keyboard mode so that selecting in it
			// does not reopen a submenu.
			ComponentRegistry registry = ComponentRegistry.Current();
			if (!registry.IsEmpty())
			{
				registry.Top().Close(parentMenusToo);
				if (!registry.IsEmpty())
				{
					registry.Top().CommandBar.keyboardMode = false;
				}
			}
		}

		public void CloseSubmenus()
		{
			// Closes every host above this bar's owner; if the owner is not in the registry,
			// everything closes.
			ComponentRegistry registry = ComponentRegistry.Current();
			while (!registry.IsEmpty() && registry.Top() != owner)
			{
				registry.Top().Close(false);
			}
		}

		public void Activate2(CalviNixLink selectedLink, ActivationSource source)
		{
			// Pending tooltips and hovers are dropped, and the owner form is activated with
			// navigating set during the call.
			ToolTipManager.Hide();
			StopHover();

			Form frm = owner.FormOwner;
			if (frm != null)
			{
				bool flag = navigating;
				navigating = true;
				frm.Activate();
				navigating = flag;
			}
			if (selectedLink != null)
			{
				selectedLink.OnInvoke(EventArgs.Empty);
				CalviNix cmd = selectedLink.Command;
				// Disabled commands, and commands already open in the registry, are not acted on
				// beyond the OnInvoke notification.
				if (cmd.Enabled && !ComponentRegistry.Current().Contains(cmd))
				{
					// An enabled parent link opens its submenu for every source except Context.
					bool subMenuActivated = selectedLink.IsEnabledParent && !(source == ActivationSource.Context);
					if (subMenuActivated)
					{
						OpenSubmenu(cmd as CalviNixMenu, selectedLink, source);
					}
					else if (source == ActivationSource.DropDown)
					{
						Control tb = (C1ToolBar)selectedLink.Bar;
						if (tb != null && tb.Parent != null)
						{
							Point p = tb.Parent.PointToScreen(tb.Location);
							Rectangle rect = new Rectangle(p.X + selectedLink.Bounds.Left, p.Y + selectedLink.Bounds.Top,
								selectedLink.Bounds.Width, selectedLink.Bounds.Height);
							cmd.OnDropDown(new DropDownEventArgs(selectedLink, rect));
						}
					}
					// Only Keyboard, Secondary and Context sources invoke a leaf command, so a
					// mouse press or hover never fires it. Context info is taken before menus
					// close. With ServiceFlag 0, OnClick runs and all menus close unless the
					// menu's CloseOnItemClick is false.
					if ((source == ActivationSource.Keyboard
						 || source == ActivationSource.Secondary
						 || source == ActivationSource.Context)
						&& !subMenuActivated)
					{
						ContextInfo ctx = ComponentRegistry.Current().GetContextInfo();

						if (cmd.ServiceFlag == 0)
						{
							selectedLink.OnClick();

							bool closeAll = true;
							if (selectedLink.Bar is CalviNixMenu)
							{
								closeAll = ((CalviNixMenu)selectedLink.Bar).CloseOnItemClick;
							}
							if (closeAll)
							{
								CloseAll(true);
							}
						}

						cmd.Invoke(new ClickEventArgs(ClickSourceEnum.Menu, selectedLink, ctx));
						return;
					}
				}
			}
			else if (source != ActivationSource.Primary && !suppressNextMenu)
			{
				// With no link, any source but Primary closes all menus unless suppressNextMenu is
				// set; for example, a mouse release over empty space.
				CloseAll(true);
			}
		}

		internal void OpenSubmenu(CalviNixMenu subMenu, CalviNixLink item, ActivationSource source)
		{
			// Hosts above the owner are popped. If the submenu is already on top as this owner's
			// child, only the Keyboard source selects its first link.
			subMenu.NotifyBarsMenuIsShowing();

			bool flag = navigating;
			navigating = true;

			ICommandBarHost subMenuHost = subMenu;

			ComponentRegistry registry = ComponentRegistry.Current();
			while (!registry.IsEmpty())
			{
				if (registry.Top() == subMenuHost && registry.Top().ParentHost == owner)
				{
					if (source == ActivationSource.Keyboard)
					{
						subMenuHost.CommandBar.SelectFirst();
					}

					navigating = flag;
					return;
				}

				if (registry.Top() == owner)
				{
					break;
				}
				registry.Top().Close(false);
			}

			if (subMenuHost != null && registry.Top() != subMenuHost)
			{
				if (registry.IsEmpty())
				{
					// When nothing remains open, the owner is activated first with no parent.
					owner.Activate(null, null);
				}

				item.SetCurRequestType(ItemStateEnum.Open);
				owner.Invalidate(item.Bounds);

				// Activate the sub menu
				subMenuHost.Activate(owner, item);
				// After a mouse-press or drop-down open, a release over empty space, which gives
				// Activate2 no link, leaves this submenu open; OnMouseUp then clears the flag.
				suppressNextMenu = (source == ActivationSource.Primary || source == ActivationSource.DropDown);

				if (source == ActivationSource.Keyboard)
				{
					subMenuHost.CommandBar.SelectFirst();
				}
			}

			navigating = flag;
		}

		public CalviNixLink CurrentLink
		{
			get
			{
				return currentLink;
			}
			set
			{
				// Assignment goes through SelectLink, with all of its repaint, submenu and event
				// effects.
				SelectLink(value);
			}
		}

		public CalviNixLink LinkAt(Point point)
		{
			return LinkAt(point.X, point.Y);
		}

		public virtual CalviNixLink LinkAt(int x, int y)
		{
			// Returns the first visible link whose bounds hold the point in bar coordinates, so
			// LinkCommands order settles any overlap.
			foreach (CalviNixLink link in owner.LinkCommands)
			{
				if (link.Command.Visible)
				{
					if (link.Bounds.Contains(x, y))
					{
						return link;
					}
				}
			}
			return null;
		}

		public CalviNixLink LinkAtPoint(Point point)
		{
			return LinkAtScreen(point.X, point.Y);
		}

		public CalviNixLink LinkAtScreen(int x, int y)
		{
			// MapPoint turns screen coordinates into bar coordinates before the hit test.
			return LinkAt(MapPoint(x, y));
		}

		/// <summary>
		/// Sets the currently selected link.
		/// </summary>
		public void SelectLink(CalviNixLink item)
		{
			// The owner link in each parent bar is selected recursively, so the path stays
			// highlighted. Re-selecting the same link stops after that step and the registry
			// refresh.
			StopHover();

			if (item != null && owner.ParentHost != null)
			{
				owner.ParentHost.CommandBar.SelectLink(owner.OwnerLink);
			}

			ComponentRegistry.Current().Refresh();

			if (item == currentLink)
			{
				return;
			}

			// If a hosted control has focus, the bar's container is made active before the
			// selection moves away.
			if (HasSelectedFocus)
			{
				IContainerControl container = owner.ContainerControl;
				if (container != null)
				{
					container.ActiveControl = owner.Container;
				}
			}

			if (currentLink != null)
			{
				currentLink.SetCurRequestType(ItemStateEnum.Normal);
				owner.Invalidate(currentLink.Bounds);
			}

			currentLink = item;

			// Clearing the selection in a submenu reports the owner link as the hot path.
			if (item == null && owner.ParentHost != null)
			{
				owner.HotPathLinkChange(new CommandLinkEventArgs(owner.OwnerLink));
			}
			else
			{
				owner.HotPathLinkChange(new CommandLinkEventArgs(currentLink));
			}

			if (currentLink != null)
			{
				if (owner is C1MainMenu || owner is C1ToolBar)
				{
					// Open submenus close, but keyboard mode stays on if it was on or if more than
					// one host was open. Moving along a menu bar with a drop-down open therefore
					// opens the next one below.
					bool lastPressWasAlt = keyboardMode || ComponentRegistry.Current().Count() > 1;
					CloseSubmenus();
					keyboardMode = lastPressWasAlt;
				}

				if (currentLink != null)
				{
					currentLink.SetCurRequestType(ItemStateEnum.Hot);
					owner.Invalidate(currentLink.Bounds);

					// If no host is open, the owner is activated so that it is tracked.
					if (ComponentRegistry.Current().IsEmpty())
					{
						owner.Activate(null, null);
					}

					if (keyboardMode && currentLink.Command.IsParent)
					{
						Activate2(currentLink, ActivationSource.Keyboard);
					}

					// On a toolbar, reaching a non-parent link ends keyboard mode and hover
					// suppression.
					if (keyboardMode && !currentLink.Command.IsParent && owner is C1ToolBar)
					{
						keyboardMode = false;
						hoverSuppressed = false;
					}

					item.Command.PerformSelect();
				}
			}
			OnSelectionChanged();
		}

		public void SelectLinkAt(int x, int y)
		{
			SelectLink(LinkAt(x, y));
		}

		public CalviNixLink LinkForControl(Control ctrl)
		{
			foreach (CalviNixLink link in owner.LinkCommands)
			{
				if (link.NestedControl == ctrl)
				{
					return link;
				}
			}

			return null;
		}

		public void ShowToolTip(CalviNixLink item, bool showText)
		{
			// Nothing is shown when the tooltip already belongs to this link. The text is the
			// link's tooltip text, or else the command text when ShowTextAsToolTip is set, with
			// the shortcut appended through the format string.
			if (!owner.ShowToolTips)
			{
				return;
			}

			if (ToolTipManager.GetReferrer() != item)
			{
				string tipMsg = null;

				if (item != null)
				{
					CalviNix temp = item.Command;
					tipMsg = item.ToolTipText;

					if (showText && tipMsg.Length == 0 && temp.ShowTextAsToolTip)
					{
						tipMsg = temp.Text;
					}

					if (showText && temp.ShowShortcut && temp.Shortcut != Shortcut.None)
					{
						tipMsg = string.Format(CultureInfo.CurrentCulture,
							CommandStrings.Strings.CommandAndShortcutTooltipFmt, tipMsg,
							ShortcutText2.FormatShortcut(temp));
					}
				}

				ToolTipManager.ShowTip(item, tipMsg);
			}
		}

		#endregion

		protected virtual void OnSelectionChanged()
		{
		}

		protected static void StartHover(CommandBarBase bar, CalviNixLink item)
		{
			// Any pending hover is cancelled first; a null bar or link leaves the timer stopped.
			StopHover();
			if (bar != null && item != null)
			{
				hoverBar = bar;
				hoverLink = item;
				hoverTimer.Start();
			}
		}

		protected static void StopHover()
		{
			hoverTimer.Stop();
			hoverBar = null;
			hoverLink = null;
		}

		private static void OnHoverTimerTick(object sender, EventArgs e)
		{
			if (inHoverTick)
			{
				return; // Re enter
			}

			try
			{
				inHoverTick = true;
				hoverTimer.Stop();
				// Pending messages run before the check, so the mouse position and state are
				// current.
				Application.DoEvents();
				hoverTimer.Interval = HoverDelay;
				if (hoverBar != null)
				{
					CommandBarBase bar = hoverBar;
					CalviNixLink item = hoverLink;

					hoverBar = null;
					hoverLink = null;

					// The bar acts only if the mouse is still over the same link. Parents open
					// with the Hover source; leaf links close submenus and become selected.
					if (bar.LinkAtPoint(Control.MousePosition) == item)
					{
						// Service links scroll the menu while the mouse stays over them.
						if (item.IsServiceLink)
						{
							((RecentLinksMenu)bar).ScrollByStep(item, 2);
							// Service links call ScrollByStep(item, 2) and re-arm the timer at 20
							// ms while the cursor stays on them.
							hoverTimer.Interval = 20;
							StartHover(bar, item);
							return;
						}

						if (item.Command.IsParent)
						{
							bar.Activate2(item, ActivationSource.Hover);
							return;
						}

						bar.CloseSubmenus();
						bar.SelectLink(item);
					}
				}
			}
			finally
			{
				inHoverTick = false;
			}
		}

		/// <summary>
		/// In this class, Primary comes from mouse press, Secondary from mouse release, Keyboard
		/// from navigation and mnemonics, and Hover from the timer.
		/// </summary>
		public enum ActivationSource
		{
			Primary = 0,
			Secondary = 1,
			Keyboard = 2,
			Hover = 3,
			DropDown = 4,
			Context = 5,
			Mnemonic = 6,
		}
	}
}
