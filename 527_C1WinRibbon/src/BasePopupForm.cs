/*
 * Shows a ribbon drop-down's pane in a borderless popup window, places it next to its owner
 * element within the screen's working area, and opens and closes chains of nested popups. Each
 * popup finds its parent through the form of its host control (GetParentForm) and links at most
 * one child through _childForm. Closing walks down first, because ClosePopupInt closes the child
 * before itself, and then walks up through the parents in CloseAllPopupsInt, CloseAllPopups and
 * ItemClicked. The popup activated last registers itself as an application message filter and is
 * kept in the static TopForm, so clicks and paints anywhere on the thread can close the chain once
 * focus leaves it. Subclasses adjust behavior through CreateXView, PreparePopupLocation,
 * PopupBackground and the On... hooks, which by default forward to OwnerDropDown.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;
using System.Security.Permissions;
using C1.Util.Win;
using C1.Framework;
using C1.Win.C1SuperTooltip;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// Abstract base for ribbon popups; it also implements IMessageFilter so that the popup
	/// registered as TopForm sees every message the application pumps.
	/// </summary>
	internal abstract class BasePopupForm : Form, IMessageFilter
	{
		/// <summary>
		/// The constructor builds the form and its single XView child; the form is given its final
		/// size and position only later, in RefreshBounds, which runs when the form becomes
		/// visible.
		/// </summary>
		public BasePopupForm(XRibbonDropDownBase ownerDropDown)
		{
			this.OwnerDropDown = ownerDropDown;

			// With Opaque set, WinForms does not erase the background, so the form's OnPaint and
			// the XView child together must cover the whole surface.
			this.SetStyle(
				ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw |
				ControlStyles.Opaque,
				true);

			// KeyPreview lets OnKeyPress see Enter and Escape before the focused XView does.
			this.KeyPreview = true;
			this.StartPosition = FormStartPosition.Manual;
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.ShowIcon = false;

			// CreateXView is virtual and is called from the constructor, so an override runs
			// before the derived constructor body. The cast on the next line requires the result
			// to be a PopupXView.
			this.XView = CreateXView();
			((PopupXView)this.XView).PopupForm = this;
			this.XView.BorderStyle = BorderStyle.None;
			this.XView.Cursor = Cursors.Default;
			this.XView.ScrollBars = ScrollBars.None;
			this.XView.Element = ownerDropDown.DropDownPane;
			// The XView is neither docked nor anchored because RefreshBounds and XView_SizeChanged
			// place it explicitly, inset by a frame when PlainBorders or PopupBackground is used.
			this.XView.Dock = DockStyle.None;
			this.XView.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			// When the pane's content changes size, XView_SizeChanged grows or shrinks the form to
			// match.
			this.XView.SizeChanged += new EventHandler(XView_SizeChanged);

			// The popup copies the text rendering and font of the host XView so its text matches
			// the owner; if the host is not an XView, the defaults stay.
			var hc = ownerDropDown.HostControl as XView;
			if (hc != null)
			{
				this.XView.TextRenderingHint = hc.TextRenderingHint;
				this.XView.Font = hc.Font;
			}
			this.Controls.Add(this.XView);
		}

		/// <summary>
		/// The flag makes sure the tooltip handlers are attached only once per form; ApplyTheme
		/// calls this, and disposed forms are skipped.
		/// </summary>
		internal void InitToolTip()
		{
			if (!this._toolTipInitialized && !IsDisposed)
			{
				this._toolTipInitialized = true;
				var tooltip = XView.EffectiveTooltip;
				tooltip.LinkClicked += ToolTip_LinkClicked;
				tooltip.Popup += ToolTip_Popup;
			}
		}

		/// <summary>
		/// Forwards tooltip link clicks to the ribbon control that owns the drop-down; nothing
		/// happens if there is no owner or no control.
		/// </summary>
		void ToolTip_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
		{
			if (OwnerDropDown != null)
			{
				IRibbonControl rc = OwnerDropDown.RibbonItem.RibbonControl;
				if (rc != null)
				{
					rc.RaiseLinkClickedEvent(sender, e);
				}
			}
		}

		void ToolTip_Popup(object sender, C1.Win.C1SuperTooltip.PopupEventArgs e)
		{
			HandleToolTipPopup(e);
		}

		/// <summary>
		/// Subclasses can override this to react when a tooltip pops up; by default it does
		/// nothing.
		/// </summary>
		protected virtual void HandleToolTipPopup(C1.Win.C1SuperTooltip.PopupEventArgs e)
		{
		}

		/// <summary>
		/// Unhooks the gallery context menu and, if this form is TopForm, removes the message
		/// filter, so a disposed popup stays out of the application's message filtering.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			DetachContextMenu();
			if (TopForm == this)
			{
				DetachMessageFilter();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// True only when the owning control is a C1Ribbon that is showing key tips; OnKeyPress
		/// then leaves Enter and Escape to the key-tip handling.
		/// </summary>
		protected bool KeyTipsVisible
		{
			get
			{
				var ribbon = this.OwnerDropDown.RibbonItem.RibbonControl as C1Ribbon;
				return ribbon != null && ribbon.KeyTipsVisible;
			}
		}
		/// <summary>
		/// Shared by all popups: AttachMessageFilter sets it to the form it registers, and
		/// DetachMessageFilter clears it to null.
		/// </summary>
		internal static BasePopupForm TopForm { get; private set; }
		internal static bool InContextMenu { get; set; }

		internal XRibbonDropDownBase OwnerDropDown { get; private set; }

		internal XView XView { get; private set; }

		/// <summary>
		/// True when the owner sits in a C1StatusBar whose drop-downs open upward
		/// (ShowDropDownsOnTop).
		/// </summary>
		protected bool IsHostedInStatusBar
		{
			get
			{
				C1StatusBar ribbon = OwnerDropDown.RibbonItem.RibbonControl as C1StatusBar;
				return ribbon != null && ribbon.ShowDropDownsOnTop;
			}
		}


		/// <summary>
		/// Decides between posting and cancelling whenever a popup closes without an explicit
		/// choice: ClosePopup(), ClosePopupWithoutActivation, closing of child forms, and the
		/// parents closed in CloseAllPopupsInt, CloseAllPopups and ItemClicked.
		/// </summary>
		internal bool AlwaysPostChanges { get; set; }
		/// <summary>
		/// Re-entrancy guard set by ClosePopupInt while it runs; OnDeactivate also returns early
		/// when it is set.
		/// </summary>
		internal bool ClosingUp { get; set; }
		internal bool Focusable { get; set; }
		internal bool HasShadow { get; set; }
		/// <summary>
		/// Set when a click lands on the owner button in a parent menu; WndProc then swallows the
		/// next WM_NCACTIVATE deactivation once and clears the flag.
		/// </summary>
		internal bool IgnoreNextDeactivate { get; set; }
		internal bool InSelectItem { get; set; }
		/// <summary>
		/// Raised on this form and its ancestors by SetInternalFocusMovement while this code moves
		/// focus itself, and restored by ResetInternalFocusMovement.
		/// </summary>
		internal bool InternalFocusMovement { get; set; }
		internal bool InternalHotChange { get; set; }
		/// <summary>
		/// Guards XView_SizeChanged against re-entry, and suppresses it while RefreshBounds sets
		/// the XView bounds.
		/// </summary>
		internal bool InternalResizing { get; set; }
		/// <summary>
		/// When set, a closed popup is only hidden and is neither cleaned up nor queued for
		/// disposal.
		/// </summary>
		internal bool KeepAlive { get; set; }
		internal bool NoCancelOnEscape { get; set; }
		internal bool NoHideOnItemClick { get; set; }
		internal bool NoPostOnEnter { get; set; }
		internal bool PlainBorders { get; set; }
		internal bool RoundedCorners { get; set; }
		/// <summary>
		/// A child form is added as a non-top-level control of its parent form instead of being its
		/// own top-level window.
		/// </summary>
		internal bool IsChildForm { get; set; }

		internal virtual AccessibleRole PopupRole
		{
			get { return AccessibleRole.MenuPopup; }
		}

		#region Methods to be overriden

		internal virtual XView CreateXView()
		{
			return new PopupXView();
		}

		/// <summary>
		/// An override that returns true supplies the final bounds through the ref parameters,
		/// which start at 0, and RefreshBounds then skips its own layout and UpdatePopupLocation.
		/// </summary>
		protected virtual bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			return false;
		}

		/// <summary>
		/// A non-null image is tiled over the form in OnPaint and, like PlainBorders, reserves a
		/// frame of 2 logical units on each side around the XView.
		/// </summary>
		protected virtual System.Drawing.Image PopupBackground
		{
			get { return null; }
		}

		/// <summary>
		/// Default placement, taking the laid-out content size in width and height and the owner's
		/// screen rectangle in ownerBounds.
		/// </summary>
		protected virtual void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			// Adds 4 logical units so the size includes the 2-unit frame that RefreshBounds leaves
			// around the XView.
			if (PlainBorders || PopupBackground != null)
			{
				width += LogicalToDeviceUnits(4);
				height += LogicalToDeviceUnits(4);
			}

			// Screen.FromRectangle picks the screen with the largest overlap with the owner, so
			// the popup opens on the owner's monitor.
			Rectangle screenBounds = Screen.FromRectangle(ownerBounds).WorkingArea;

			bool sticktToSideBorder = OwnerDropDown.StickPopupToSideBorder;

			if (!OwnerDropDown.Rtl)
			{
				// A side-attached popup opens 1 unit to the right of the owner; if it would cross
				// the right screen edge it flips to the left side, and if that crosses the left
				// edge it is pinned to the right edge.
				if (sticktToSideBorder)
				{
					x = ownerBounds.Right + LogicalToDeviceUnits(1);
					if (x + width > screenBounds.Right)
					{
						x = ownerBounds.Left - width - LogicalToDeviceUnits(1);
						if (x < screenBounds.Left)
						{
							x = screenBounds.Right - width;
						}
					}
				}
				else
				{
					// When the popup is at least as wide as the owner, their left edges line up;
					// otherwise their right edges do. Example: owner X=100, Width=200 (right 300);
					// a popup 150 wide gets x=150, and one 250 wide gets x=100.
					if (width >= ownerBounds.Width)
					{
						x = ownerBounds.X;
					}
					else
					{
						x = ownerBounds.Right - width;
					}
				}
			}
			else
			{
				// Right-to-left mirror of the logic above: the popup tries the owner's left side
				// first, then the right side, and is otherwise pinned to the left screen edge.
				if (sticktToSideBorder)
				{
					x = ownerBounds.Left - width - LogicalToDeviceUnits(1);
					if (x < screenBounds.Left)
					{
						x = ownerBounds.Right + LogicalToDeviceUnits(1);
						if (x + width > screenBounds.Right)
						{
							x = screenBounds.Left;
						}
					}
				}
				else
				{
					if (width >= ownerBounds.Width)
					{
						x = ownerBounds.Right - width;
					}
					else
					{
						x = ownerBounds.X;
					}
				}
			}

			// A side-attached popup aligns its top with the owner and is pushed up to fit the
			// bottom edge; the top-edge check comes last, so the top edge wins when the popup is
			// taller than the screen.
			if (sticktToSideBorder)
			{
				y = ownerBounds.Top;
				if (y + height > screenBounds.Bottom)
				{
					y = screenBounds.Bottom - height;
				}
				if (y < screenBounds.Top)
				{
					y = screenBounds.Top;
				}
			}
			else
			{
				// The right edge is clamped first and the left edge last, so a popup wider than
				// the working area starts at its left edge.
				if (x + width > screenBounds.Right)
				{
					x = screenBounds.Right - width;
				}
				if (x < screenBounds.Left)
				{
					x = screenBounds.Left;
				}

				// The popup opens below the owner, above it when there is no room below, and is
				// pinned to the bottom edge when neither fits. Example: screen bottom 1040, owner
				// top 980 and bottom 1000, height 300: 1000+300>1040, so y=680.
				y = ownerBounds.Bottom;
				if (y + height > screenBounds.Bottom)
				{
					y = ownerBounds.Top - height;
					if (y < screenBounds.Top)
					{
						y = screenBounds.Bottom - height;
					}
				}
			}
		}

		/// <summary>
		/// The host control's form is what GetParentForm, and with it the whole popup chain, is
		/// built from.
		/// </summary>
		protected virtual Control GetHostControl()
		{
			return OwnerDropDown.HostControl;
		}

		/// <summary>
		/// These hooks forward the lifecycle to OwnerDropDown: OnDroppedDown runs when the form is
		/// shown, OnCloseUp when it is hidden, and OnPostChanges or OnCancelChanges from
		/// ClosePopupInt right after hiding.
		/// </summary>
		protected virtual void OnDroppedDown()
		{
			OwnerDropDown.OnDroppedDown();
		}

		protected virtual void OnPostChanges(Element clickedElement)
		{
			OwnerDropDown.OnPostChanges(clickedElement);
		}

		protected virtual void OnCancelChanges()
		{
			OwnerDropDown.OnCancelChanges();
		}

		protected virtual void OnCloseUp()
		{
			OwnerDropDown.OnCloseUp();
		}
		#endregion

		#region Overrides

		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				// CS_SAVEBITS asks Windows to save the screen area under the popup. The drop
				// shadow is added only on XP or later and when HasShadow is set.
				CreateParams cp = base.CreateParams;

				cp.ClassStyle |= CS_SAVEBITS;
				if (Util.IsWinXPOrBetter && HasShadow)
				{
					cp.ClassStyle |= CS_DROPSHADOW;
				}

				cp.Style |= WS_CLIPSIBLINGS;

				// Remove resize border and minimize/maximize buttons
				cp.Style &= unchecked((int)~(WS_SIZEBOX |
						WS_MINIMIZEBOX |
						WS_MAXIMIZEBOX));

				// WS_EX_TOOLWINDOW keeps the popup out of the taskbar and the Alt+Tab list.
				cp.ExStyle |= WS_EX_TOOLWINDOW;

				// Topmost is used only when the root host of the whole drop-down chain is a Form.
				if (IsHostedInForm())
				{
					cp.ExStyle |= WS_EX_TOPMOST;
				}

				// A non-focusable popup is created as a child-style window with WS_EX_NOACTIVATE,
				// so clicking it does not take activation from the main form.
				if (!Focusable)
				{
					cp.Style |= WS_CHILD | WS_CLIPCHILDREN;
					cp.ExStyle |= WS_EX_NOACTIVATE;
				}

				return cp;
			}
		}

		protected override void CreateHandle()
		{
			// No handle is created for a disposed form, which can be the case when OpenPopup sets
			// Visible after the chain has already been torn down.
			if (this.IsDisposed)
				return;

			base.CreateHandle();

			// A top-level popup is re-parented to the desktop. A focusable one gets WM_SETFOCUS
			// through DefWndProc, which passes the message straight to the default window
			// procedure and skips the form's own handlers.
			if (!IsChildForm)
			{
				// Detach from any parent window.
				Win32.SetParent(Handle, IntPtr.Zero);

				if (Focusable && !IsDisposed)
				{
					Message m = Message.Create(Handle, WM_SETFOCUS,
						IntPtr.Zero, IntPtr.Zero);
					DefWndProc(ref m);
				}
				else
				{
					Parent = null;
				}
			}
		}

		/// <summary>
		/// Setting Visible does not activate the popup; focus is given explicitly later in
		/// ActivateForm.
		/// </summary>
		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Fills the form with the opaque drop-down background and draws a border bw pixels
			// wide. A pen's stroke is centered on the line, so offsetting by bw/2 keeps it inside
			// the form; for example bw=2 gives a rectangle at (1,1) of size Width-2 by Height-2.
			if (PlainBorders)
			{
				RibbonStyle rs = OwnerDropDown.RibbonStyle;

				e.Graphics.Clear(Util.MakeOpaque(rs.ColorSet[StyleColor.DropDownBackground]));

				int bw = this.LogicalToDeviceUnits(1);
				using (var pen = new Pen(rs.ColorSet[StyleColor.DropDownBorder], bw))
				{
					e.Graphics.DrawRectangle(pen, bw / 2, bw / 2, this.Width - bw, this.Height - bw);
				}
			}
			else
			{
				Image popupBack = PopupBackground;
				if (popupBack != null)
				{
					Util.TileStretchImage(e.Graphics, popupBack, 0, 0, Width, Height);
				}
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (IsDisposed)
			{
				return;
			}
			// On hide, the owner is told the popup closed up. A child popup on a C1RibbonForm also
			// repaints the ribbon control, because the area it covered belongs to the same window.
			if (!Visible)
			{
				OnCloseUp();

				System.Windows.Forms.Control ctrl = OwnerDropDown.RibbonItem.RibbonControl as System.Windows.Forms.Control;
				if (ctrl.Parent is C1RibbonForm && this.IsChildForm)
				{
					ctrl.Invalidate();
				}
			}
			else
			{
				// On show, bounds are computed first so that the hover check and OnDroppedDown see
				// the final layout.
				RefreshBounds();
				XView.CheckHover();
				OnDroppedDown();
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			switch (unchecked((int)(long)m.Msg))
			{
				// Swallows exactly one deactivating WM_NCACTIVATE (wParam 0) after a click on the
				// owner button, so the popup keeps its active caption.
				case WM_NCACTIVATE:
					if (m.WParam.ToInt32() == 0 && IgnoreNextDeactivate)
					{
						IgnoreNextDeactivate = false;
						m.Result = IntPtr.Zero;
						return;
					}
					break;
				case WM_SYSCOMMAND:
					int cmd = m.WParam.ToInt32();
					// Alt+F4 (SC_CLOSE) is forwarded to the main form instead of closing the
					// popup, and SC_KEYMENU is swallowed; both return without default processing.
					if (cmd == SC_CLOSE || cmd == SC_KEYMENU)
					{
						if (cmd == SC_CLOSE)
						{
							Form f = GetMainForm();
							if (f != null)
							{
								Win32.SendMessage(f.Handle, m.Msg, m.WParam, IntPtr.Zero);
							}
						}
						m.Result = IntPtr.Zero;
						return;
					}
					break;

				// The chain closes when the application loses activation (wParam 0) or when
				// Windows cancels modes, for example when a system dialog appears.
				case WM_ACTIVATEAPP:
					if (m.WParam == IntPtr.Zero)
					{
						CloseAllPopupsInt();
					}
					break;
				case WM_CANCELMODE:
					CloseAllPopupsInt();
					break;
				case WM_NCHITTEST:
					m.Result = (IntPtr)HTTRANSPARENT;
					break;
			}
			base.WndProc(ref m);

			switch (unchecked((int)(long)m.Msg))
			{
				// After default processing, mouse clicks never activate the popup.
				case WM_MOUSEACTIVATE:
					m.Result = (IntPtr)MA_NOACTIVATE;
					return;
				// Set again after base.WndProc, which writes its own result, so the final hit-test
				// result is HTTRANSPARENT.
				case WM_NCHITTEST:
					m.Result = (IntPtr)HTTRANSPARENT;
					return;
			}
		}

		/// <summary>
		/// Closes the whole chain when activation moves to a form that is neither a popup nor the
		/// main form; it does nothing while the popup is closing or while a tooltip in tracking
		/// mode may hold focus.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (ClosingUp)
				return;

			if (this._toolTipInitialized && this.XView.EffectiveTooltip.TrackingMode)
			{
				// the focus might be on the tooltip window
				return;
			}

			var mainForm = GetMainForm();

			if (mainForm != null)
			{
				Form current = Form.ActiveForm;
				if (!(current is BasePopupForm || current == mainForm))
				{
					// We're deactivating, so we don't dispose the forms right
					//  after this but after the form has been activated again.
					//  This is needed because allow the ribbon to be part of a
					//  C1RibbonForm where we postpone the disposal of windows.
					C1RibbonForm ribbonForm = mainForm as C1RibbonForm;
					// For a topmost C1RibbonForm, when there is no active form or it lives on
					// another thread, the closed form is queued in the ribbon form's
					// FormsToDispose instead of being cleaned up at once; the finally block
					// restores normal cleanup.
					if (ribbonForm != null && ribbonForm.TopMost)
					{
						if (current == null || current.InvokeRequired)
						{
							this._formsToDispose = ribbonForm.FormsToDispose;
						}
					}
					try
					{
						CloseAllPopupsInt();
					}
					finally
					{
						this._formsToDispose = null;
					}

					if (ribbonForm != null)
					{
						ribbonForm.RaiseDeactivate();
					}
				}
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// After normal command-key handling, Alt alone or F10 starts key-tip mode on the
			// ribbon of the hosting C1RibbonForm, but only when key tips are not already shown.
			if (base.ProcessCmdKey(ref msg, keyData))
				return true;

			if (msg.Msg == WM_SYSKEYDOWN)
			{
				C1RibbonForm cf = ((Control)OwnerDropDown.RibbonItem.RibbonControl).Parent as C1RibbonForm;
				if (cf != null)
				{
					IKeyTipControl tc = cf.Ribbon;
					if (tc != null && tc.SupportsKeyTips && !tc.KeyTipService.KeyTipsVisible)
					{
						// Check whether the <Alt> key alone has been pressed.
						if (keyData == (Keys.Menu | Keys.Alt))
						{
							// Inside a remote desktop session, the Alt key is captured only if the
							// ribbon allows it.
							if (tc.CaptureAltKeyInTerminalSession || !SystemInformation.TerminalServerSession)
							{
								return tc.KeyTipService.HandleAltKeyDown();
							}
						}
						if (keyData == Keys.F10 && tc.CaptureF10Key)
						{
							tc.KeyTipService.HandleF10KeyDown();
							return true;
						}
					}
				}
			}
			return false;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// Enter posts the current state through ItemClicked with no element, and Escape
			// cancels and closes only this popup; both are ignored while key tips are visible.
			if (e.Handled || KeyTipsVisible)
			{
				return;
			}

			if (e.KeyChar == '\r' && !NoPostOnEnter)
			{
				e.Handled = true;
				ItemClicked(null, true, false);
			}
			if (e.KeyChar == (char)27 && !NoCancelOnEscape)
			{
				e.Handled = true;
				ClosePopup(false);
			}
		}
		#endregion

		#region Private events

		/// <summary>
		/// Resizes the form to the XView's new size plus a 4-pixel frame and clamps the result into
		/// the host screen's working area. The right and bottom edges are clamped before the left
		/// and top, so the top-left corner wins. Example: right edge 1920, x=1800, w=200, so
		/// x=1720.
		/// </summary>
		private void XView_SizeChanged(object s, EventArgs e)
		{
			if (!InternalResizing)
			{
				InternalResizing = true;
				int x = this.Bounds.X;
				int y = this.Bounds.Y;
				int w = this.XView.Width;
				int h = this.XView.Height;

				if (PlainBorders || PopupBackground != null)
				{
					w += 4;
					h += 4;
				}

				Rectangle screenBounds = Screen.FromControl(GetHostControl()).WorkingArea;
				if (x + w > screenBounds.Right)
				{
					x = screenBounds.Right - w;
					if (x < screenBounds.Left)
					{
						x = screenBounds.Left;
					}
				}
				if (y + h > screenBounds.Bottom)
				{
					y = screenBounds.Bottom - h;
					if (y < screenBounds.Top)
					{
						y = screenBounds.Top;
					}
				}

				SetBounds(x, y, w, h);
				CutOffCorners();

				InternalResizing = false;
			}
		}
		#endregion

		/// <summary>
		/// Climbs HostDropDownForm to the root drop-down, then climbs the host control's parents to
		/// the top-level control. The result is true if that control is a Form or if there is no
		/// owner, and false when there is no host control.
		/// </summary>
		private bool IsHostedInForm()
		{
			XRibbonDropDownBase owner = OwnerDropDown;
			if (owner == null)
				return true;

			BasePopupForm parent = owner.HostDropDownForm;
			while (parent != null)
			{
				owner = parent.OwnerDropDown;
				parent = owner.HostDropDownForm;
			}
			Control ctrl = owner.HostControl;
			if (ctrl != null)
			{
				Control c = ctrl.Parent;
				while (c != null)
				{
					ctrl = c;
					c = c.Parent;
				}
			}

			return ctrl is Form;
		}

		/// <summary>
		/// Runs only when the owner has a ribbon control. It sets the right-to-left mode, the
		/// opaque background and the style set under RibbonLock, the same lock that
		/// PopupXView.OnPaint and RefreshBounds take.
		/// </summary>
		internal void ApplyTheme()
		{
			var owner = OwnerDropDown;
			var ribbon = owner.RibbonItem.RibbonControl;
			if (ribbon != null)
			{
				InitToolTip();

				bool rtl = ribbon.Rtl;
				XView.RightToLeft = rtl ? RightToLeft.Yes : RightToLeft.No;
				XRibbonDropDownPane pane = owner.DropDownPane;

				RibbonUtil.B(17);
				lock (RibbonUtil.RibbonLock)
				{
					RibbonUtil.E(17);

					XView.Element.RightToLeft = rtl;
					BackColor = Util.MakeOpaque(ribbon.RibbonStyle.ColorSet[StyleColor.DropDownBackground]);
					pane.ApplyStyleSet(ribbon.XStyleSet);
				}
				RibbonUtil.A(17);
			}
		}

		/// <summary>
		/// Computes the popup's screen bounds from its owner element. It resets the mnemonic cycle
		/// and re-lays the host if the owner is dirty. The owner's rectangle is deflated by its
		/// style margins and converted to screen coordinates. The content is then laid out and
		/// placed, the form's bounds are set, and the XView is inset by the frame. The host control
		/// must be an XView.
		/// </summary>
		internal void RefreshBounds()
		{
			_lastMnemonicElementEnumerator = null;

			var hostControl = GetHostControl() as XView;
			var ownerButton = this.OwnerDropDown.ContentElement;
			if (ownerButton.IsDirty)
			{
				using (Graphics g = hostControl.CreateGraphics())
				{
					if (hostControl.Element != null)
					{
						hostControl.Element.Layout(g);
					}
				}
			}
			Rectangle ownerBounds = hostControl.GetBounds(ownerButton);
			if (ownerButton.Style != null)
			{
				ownerBounds = ownerButton.Style.MarginsRtl.Deflate(ownerBounds);
			}
			ownerBounds = hostControl.RectangleToScreen(ownerBounds);

			// Moves the form to the owner's position, keeping its current size, before the content
			// is measured.
			SetBounds(ownerBounds.X, ownerBounds.Y, this.Width, this.Height);

			int x = 0;
			int y = 0;
			int width = 0;
			int height = 0;

			// Keeps XView_SizeChanged from resizing the form while the XView gets its bounds
			// below.
			InternalResizing = true;

			RibbonUtil.B(18);
			lock (RibbonUtil.RibbonLock)
			{
				RibbonUtil.E(18);

				if (!PreparePopupLocation(ref x, ref y, ref width, ref height, ownerBounds))
				{
					Element element = this.XView.Element;
					element.SetDirty();
					using (Graphics g = this.XView.CreateGraphics())
					{
						element.Layout(g);
					}
					width = element.Width;
					height = element.Height;

					UpdatePopupLocation(ref x, ref y, ref width, ref height, ownerBounds);
				}
			}
			RibbonUtil.A(18);

			SetBounds(x, y, width, height);
			if (PlainBorders || PopupBackground != null)
			{
				// Example at 96 dpi with a frame: form width 204, so the XView sits at (2,2) and
				// is 200 wide.
				int offset = LogicalToDeviceUnits(2);
				int offset2 = LogicalToDeviceUnits(4);
				XView.SetBounds(offset, offset, width - offset2, height - offset2);
			}
			else
			{
				XView.SetBounds(0, 0, width, height);
			}

			CutOffCorners();

			InternalResizing = false;
		}

		/// <summary>
		/// Opens this popup. Any chain that is not an ancestor of it is closed first, the new popup
		/// is linked to a parent popup, and it is shown and activated. A TopForm owned by another
		/// thread is closed on that thread and then treated as absent.
		/// </summary>
		internal void OpenPopup()
		{
			Form parentForm = GetParentForm();

			BasePopupForm topForm = TopForm;
			if (topForm != null && topForm.InvokeRequired)
			{
				topForm.Invoke(new CloseAllPopupsDelegate(topForm.CloseAllPopupsInt));
				topForm = null;
			}

			if (parentForm != null)
			{
				// A child form becomes a non-top-level control of its parent form; in a remote
				// desktop session a top-level popup is owned by its parent form instead.
				if (IsChildForm)
				{
					this.TopLevel = false;
					parentForm.Controls.Add(this);
				}
				else if (SystemInformation.TerminalServerSession)
				{
					Owner = parentForm;
				}

				// Closes from TopForm upward until it reaches parentForm or one of its ancestors.
				// Example: chain main form → A → B, opening a popup from A closes B and stops at
				// A; if parentForm is the main form, the whole chain closes.
				if (topForm != null && topForm != parentForm)
				{
					topForm.CloseAllPopups(parentForm);
				}

				BasePopupForm parentPopupForm = parentForm as BasePopupForm;
				if (parentPopupForm != null)
				{
					parentPopupForm._childForm = this;

					// The parent stops filtering messages here; ActivateForm then registers this
					// popup as the new TopForm.
					if (parentPopupForm == TopForm)
					{
						parentPopupForm.DetachMessageFilter();
					}
				}
			}
			else if (topForm != null)
			{
				topForm.CloseAllPopupsInt();
			}

			DialogResult = DialogResult.None;

			// The main form is told a popup is being shown for the duration of the show, and the
			// finally block clears this even if showing throws.
			IC1RibbonForm mainForm = GetMainForm() as IC1RibbonForm;
			if (mainForm != null)
			{
				mainForm.SetInPopupShowing(true);
			}
			try
			{
				if (Focusable)
				{
					this.SetInternalFocusMovement();
				}
				Visible = true;
				if (!IsDisposed)
				{
					ActivateForm(false);
				}
			}
			finally
			{
				if (Focusable)
				{
					this.ResetInternalFocusMovement();
				}
				if (mainForm != null)
				{
					mainForm.SetInPopupShowing(false);
				}
			}
		}

		/// <summary>
		/// Closes using AlwaysPostChanges to choose between post and cancel.
		/// </summary>
		internal void ClosePopup()
		{
			ClosePopup(AlwaysPostChanges);
		}
		/// <summary>
		/// Focus is returned to the parent form before the close when it can take focus, so hiding
		/// the popup does not leave focus nowhere. The parent popup is then unlinked and
		/// reactivated, which makes it TopForm again. OwnerDropDown.ClosingUp stays set for the
		/// whole sequence.
		/// </summary>
		internal void ClosePopup(bool doPost)
		{
			OwnerDropDown.ClosingUp = true;

			Form parentForm = GetParentForm();
			BasePopupForm parentPopupForm = parentForm as BasePopupForm;
			BasePopupForm nonFocusableForm = null;
			Form mdiChild = null;

			if (parentForm != null && parentForm.CanFocus && (parentPopupForm == null || parentPopupForm.Focusable))
			{
				// The active MDI child is saved now and reactivated after the close, because
				// focusing the MDI container deactivates it.
				if (parentForm.IsMdiContainer && IsChildForm)
				{
					// we need to activate active MDI child after closing the popup
					mdiChild = parentForm.ActiveMdiChild;
				}
				parentForm.Focus();
			}
			else if (parentPopupForm != null && !parentPopupForm.Focusable)
			{
				// A non-focusable parent popup is passed on so its InternalFocusMovement is raised
				// while this popup hides.
				nonFocusableForm = parentPopupForm;
			}

			ClosePopupInt(null, doPost, nonFocusableForm);

			if (parentPopupForm != null)
			{
				parentPopupForm._childForm = null;
				parentPopupForm.ActivateForm(true);
			}
			if (mdiChild != null)
			{
				mdiChild.Activate();
			}

			OwnerDropDown.ClosingUp = false;
		}
		/// <summary>
		/// Returns true when focus belongs to this chain or key-tip mode: a KeyTipWindow, a control
		/// in a zoom gallery popup, this form, another popup, or the main form. In the last two
		/// cases the chain is first closed up to that form, unless focus is on the owner's own
		/// focusable control. A false result means focus is in some other window.
		/// </summary>
		private bool ClosePopupIfOtherWindowHasFocus(IntPtr focusedWindow)
		{
			bool formHasFocus = false;

			if (focusedWindow != IntPtr.Zero)
			{
				Form focusedForm = null;

				Control ctl = Control.FromChildHandle(focusedWindow);
				if (ctl != null)
				{
					if (ctl is KeyTipWindow)
					{
						// We should keep the form alive if we're in KeyTipMode.
						return true;
					}

					focusedForm = ctl.FindForm();
					// The Form is null when the focus is on the ZoomGalleryItemPopup.
					if (focusedForm == null && ctl.Parent is ZoomGalleryItemPopup)
					{
						return true;
					}
					if (focusedForm == this)
					{
						formHasFocus = true;
					}
					else if (focusedForm is BasePopupForm || focusedForm == GetMainForm())
					{
						if (focusedForm != GetFocusableForm()
							|| ctl != OwnerDropDown.GetFocusableControl())
						{
							// The control the focusable drop down is attached to should be excluded from this check
							if (OwnerDropDown is XRibbonMenu ||
								OwnerDropDown is XRibbonGallery ||
								OwnerDropDown is XRibbonSplitButton ||
								OwnerDropDown is XRibbonComboBox)
							{
								// For menu-like owners hosted in a menu or the application menu, a
								// click inside the owner button's screen bounds keeps the popup
								// open; for a split button only its drop-down part counts.
								XView xv = OwnerDropDown.HostControl as XView;
								if (xv != null &&
									(OwnerDropDown.IsHostedInMenu || OwnerDropDown.IsHostedInAppMenu))
								{
									Element el = OwnerDropDown;
									if (OwnerDropDown is XRibbonSplitButton)
										el = OwnerDropDown.DropDownButton;

									Rectangle splitBtnBounds = xv.RectangleToScreen(xv.GetBounds(el));
									// Keep the popup open when the click happens on its owner button in the parent menu
									if (splitBtnBounds.Contains(Cursor.Position))
									{
										IgnoreNextDeactivate = true;
										formHasFocus = true;
									}
								}
							}

							if (!formHasFocus)
							{
								// A context-menu holder losing focus to another popup closes only
								// itself; otherwise the chain closes up to the focused form.
								if (this.OwnerDropDown is XRibbonContextMenuHolder && focusedForm is BasePopupForm)
								{
									ClosePopup(false);
								}
								else
								{
									CloseAllPopups(focusedForm);
								}
							}
						}

						formHasFocus = true;
					}
				}
			}

			return formHasFocus;
		}

		/// <summary>
		/// Closes this popup and its descendants without focusing or activating any other form.
		/// </summary>
		internal void ClosePopupWithoutActivation()
		{
			OwnerDropDown.ClosingUp = true;
			ClosePopupInt(null, AlwaysPostChanges, null);
			OwnerDropDown.ClosingUp = false;
		}

		/// <summary>
		/// Marshals to the form's UI thread when called from another thread.
		/// </summary>
		internal void CloseAllPopups()
		{
			if (!this.InvokeRequired)
			{
				CloseAllPopupsInt();
			}
			else
			{
				this.Invoke(new CloseAllPopupsDelegate(CloseAllPopupsInt));
			}
		}

		/// <summary>
		/// Closes this popup and then each parent, each with its own AlwaysPostChanges. Descendants
		/// close as well, because ClosePopupInt closes the child first. The parent is read before
		/// the close, since the close may run CleanUp on this form.
		/// </summary>
		void CloseAllPopupsInt()
		{
			BasePopupForm f = this;
			while (true)
			{
				BasePopupForm next = f.GetParentForm() as BasePopupForm;
				f.ClosePopupInt(null, f.AlwaysPostChanges, null);

				if (next == null)
				{
					break;
				}
				else if (next != null)
				{
					next._childForm = null;
				}
				f = next;
			}
		}

		/// <summary>
		/// Activates formToBeActivated when it is a popup, then closes from this form upward until
		/// the next parent is formToBeActivated or one of its ancestors, or until the chain ends.
		/// </summary>
		private void CloseAllPopups(Form formToBeActivated)
		{
			if (TopForm == this)
			{
				DetachMessageFilter();
			}

			BasePopupForm form = formToBeActivated as BasePopupForm;
			if (formToBeActivated != null && form != null)
			{
				form.ActivateForm(true);
			}

			BasePopupForm f = this;
			bool stop;
			do
			{
				stop = false;

				BasePopupForm parent = f.GetParentForm() as BasePopupForm;
				f.ClosePopupInt(null, f.AlwaysPostChanges, null);
				f = parent;

				if (f != null)
				{
					f._childForm = null;

					BasePopupForm g = form;
					while (g != null)
					{
						if (f == g)
						{
							stop = true;
							break;
						}

						parent = g.GetParentForm() as BasePopupForm;
						g = parent;
					}
				}
				else
				{
					stop = true;
				}
			}
			while (!stop);
		}

		// This method does NOT set focus itself, because it can cause recursion.
		// The caller is responsible for doing this (with ActivateForm()).
		private void ClosePopupInt(Element clickedElement, bool doPost, BasePopupForm nonFocusableForm)
		{
			// Closes the child first, stops filtering if this form is TopForm, and hides the form,
			// which runs OnCloseUp. Only after that does it post or cancel, and then it cleans up
			// or queues the form unless KeepAlive is set. A re-entrant call during the close does
			// nothing.
			if (ClosingUp)
			{
				return;
			}
			ClosingUp = true;

			if (_childForm != null)
			{
				_childForm.ClosePopupInt(null, _childForm.AlwaysPostChanges, null);
				_childForm = null;
			}

			if (TopForm == this)
			{
				DetachMessageFilter();
			}

			if (nonFocusableForm == null)
			{
				Visible = false;
			}
			else
			{
				nonFocusableForm.SetInternalFocusMovement();
				Visible = false;
				nonFocusableForm.ResetInternalFocusMovement();
			}

			if (doPost)
			{
				OnPostChanges(clickedElement);
			}
			else
			{
				OnCancelChanges();
			}

			if (!KeepAlive)
			{
				// This is non-null only during OnDeactivate's close; the form is then queued for
				// later disposal instead of being destroyed now.
				if (this._formsToDispose != null)
					this._formsToDispose.Add(this);
				else
					CleanUp();
			}

			ClosingUp = false;
		}

		/// <summary>
		/// Detaches the pane element from the XView before the owner destroys the form, so the
		/// element outlives this popup.
		/// </summary>
		internal void CleanUp()
		{
			XView.Element = null;
			OwnerDropDown.DestroyPopupForm();
		}

		internal void ItemClicked(Element clickedElement)
		{
			// Posts when an element was clicked or AlwaysPostChanges is set, and otherwise
			// cancels.
			ItemClicked(clickedElement, clickedElement != null || AlwaysPostChanges, false);
		}
		internal void ItemClicked(Element clickedElement, bool doPost, bool forceToCloseThis)
		{
			// Closes this popup after an item is chosen and keeps closing parents until one has
			// NoHideOnItemClick. Only this popup receives the clicked element and doPost; each
			// parent uses its own AlwaysPostChanges. The surviving parent is reactivated, or the
			// main form if the whole chain closed. Unless forceToCloseThis is set,
			// NoHideOnItemClick keeps this popup open.
			if (IsChildForm)
			{
				ClosingUp = false;
			}

			if (!forceToCloseThis && NoHideOnItemClick)
			{
				return;
			}

			Form mainForm = GetMainForm();
			if (mainForm != null)
			{
				if (mainForm.CanFocus)
				{
					SetInternalFocusMovement();
					mainForm.Focus();
					ResetInternalFocusMovement();
				}
			}

			BasePopupForm parent = this;
			do
			{
				parent.ClosePopupInt(clickedElement, doPost, null);

				doPost = parent.AlwaysPostChanges;
				clickedElement = null;
				parent = parent.GetParentForm() as BasePopupForm;
				if (parent == null)
				{
					break;
				}
				parent._childForm = null;
			}
			while (!parent.NoHideOnItemClick);

			if (parent == null)
			{
				ActivateMainForm(true);
			}
			else
			{
				parent.ActivateForm(true);
			}
		}

		/// <summary>
		/// Syncs the cached bounds and, for rounded popups, rebuilds the window region only when
		/// the size differs from the last one; the -1 initial values make the first call always
		/// build it.
		/// </summary>
		internal void CutOffCorners()
		{
			this.UpdateBounds();

			if (!RoundedCorners)
			{
				return;
			}

			int w = Width;
			int h = Height;
			if (w != _lastRegionWidth || h != _lastRegionHeight)
			{
				_lastRegionWidth = w;
				_lastRegionHeight = h;

				Region = FormUtil.CreatePopupRegion(w, h);
			}
		}

		/// <summary>
		/// Raises InternalFocusMovement on this form and every ancestor popup, and records those
		/// that already had it so that ResetInternalFocusMovement restores only the ones changed
		/// here; calls must come in pairs.
		/// </summary>
		private void SetInternalFocusMovement()
		{
			_formsWithIFC = new ArrayList();
			BasePopupForm f = this;
			do
			{
				if (f.InternalFocusMovement)
				{
					_formsWithIFC.Add(f);
				}
				else
				{
					f.InternalFocusMovement = true;
				}

				f = f.GetParentForm() as BasePopupForm;
			}
			while (f != null);
		}

		private void ResetInternalFocusMovement()
		{
			// Clears the flag on the forms Set raised and skips disposed ones; without a prior Set
			// it does nothing.
			if (_formsWithIFC != null)
			{
				BasePopupForm f = this;
				do
				{
					if (!_formsWithIFC.Contains(f) && !f.IsDisposed)
					{
						f.InternalFocusMovement = false;
					}

					f = f.GetParentForm() as BasePopupForm;
				}
				while (f != null);

				_formsWithIFC = null;
			}
		}

		/// <summary>
		/// Makes this popup the message-filter TopForm and brings it to the front. A top-level
		/// popup keeps the main caption active, and a focusable one focuses its XView; setIFM wraps
		/// that focus change in the internal-focus flag.
		/// </summary>
		private void ActivateForm(bool setIFM)
		{
			DetachContextMenu();
			AttachMessageFilter();

			this.BringToFront();

			if (!IsChildForm)
			{
				ActivateMainForm(false);
			}

			if (Focusable && this.XView.CanFocus)
			{
				if (setIFM && !IsChildForm)
				{
					SetInternalFocusMovement();
				}

				this.XView.Focus();

				if (setIFM && !IsChildForm)
				{
					ResetInternalFocusMovement();
				}
			}
		}

		private void ActivateMainForm(bool doFocus)
		{
			Form mainForm = GetMainForm();
			if (mainForm != null)
			{
				// Keep the main form's caption drawn as active
				if (mainForm != null && mainForm != Form.ActiveForm)
				{
					// A WM_NCACTIVATE with wParam 1 redraws the main form's caption as active
					// while a popup is in front.
					Win32.SendMessage(mainForm.Handle, WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
				}

				if (doFocus && mainForm.CanFocus)
				{
					SetInternalFocusMovement();
					mainForm.Focus();
					ResetInternalFocusMovement();
				}

				if (mainForm != null && mainForm.AllowTransparency)
				{
					// Fix for transparent forms
					mainForm.Invalidate();
				}
			}
		}

		/// <summary>
		/// Follows parent forms through all nested popups to the first form that is not a popup;
		/// the result is null if a host has no form.
		/// </summary>
		internal Form GetMainForm()
		{
			Form f = GetParentForm();
			BasePopupForm parent = f as BasePopupForm;
			while (parent != null)
			{
				f = parent.GetParentForm();
				parent = f as BasePopupForm;
			}
			return f;
		}

		/// <summary>
		/// Returns the nearest form, starting with this one, that is either a focusable popup or
		/// not a popup at all, or null if the chain ends first.
		/// </summary>
		internal Form GetFocusableForm()
		{
			Form f = this;
			do
			{
				BasePopupForm bf = f as BasePopupForm;
				if (bf == null || bf.Focusable)
				{
					return f;
				}

				f = bf.GetParentForm();
			}
			while (f != null);
			return null;
		}
		internal Form GetParentForm()
		{
			// When the host control sits inside another popup, that popup is returned, which is
			// how nested popups link to their parent.
			Control ctrl = GetHostControl();
			return ctrl == null ? null : ctrl.FindForm();
		}

		private void AttachMessageFilter()
		{
			Application.AddMessageFilter(this);
			TopForm = this;
		}

		private void DetachMessageFilter()
		{
			Application.RemoveMessageFilter(this);
			TopForm = null;
		}

		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		public bool PreFilterMessage(ref Message m)
		{
			if (!IsDisposed)
			{
				bool handled = false;
				if (m.Msg == WM_LBUTTONDOWN)
				{
					// Hide the keytips on mouse click.
					IKeyTipControl tc = OwnerDropDown.RibbonItem.RibbonControl as IKeyTipControl;
					if (tc != null)
					{
						tc.KeyTipService.StopKeyTipMode();
					}
				}
				if (m.Msg == WM_PAINT)
				{
					Form focusableForm = GetFocusableForm();
					IntPtr focus = Win32.GetFocus();

					// Check the focus only if it has moved outside the focusable form.
					if (focusableForm != null && !Win32.IsChild(focusableForm.Handle, focus))
					{
						ClosePopupIfOtherWindowHasFocus(focus);
					}
				}
				else if (m.Msg == WM_LBUTTONDOWN
					|| m.Msg == WM_LBUTTONDBLCLK
					|| m.Msg == WM_RBUTTONDOWN
					|| m.Msg == WM_NCLBUTTONDOWN
					|| m.Msg == WM_NCLBUTTONDBLCLK)
				{
					Control ctrl = Control.FromChildHandle(m.HWnd);

					// Gallery popups let clicks on a ContextMenuStrip through without closing and
					// hook the menu's Closed event once, so the check runs when the menu closes.
					if (this is GalleryPopupForm)
					{
						ContextMenuStrip cms = ctrl as ContextMenuStrip;

						if (cms != null)
						{
							if (this._contextMenu == null)
							{
								this._contextMenu = cms;
								this._contextMenu.Closed += new ToolStripDropDownClosedEventHandler(ContextMenu_Closed);
							}

							return false;
						}
					}

					// ClosePopupIfOtherWindowHasFocus returns if the form has got the focus, as it ensures that
					// the correct form will be closed.
					handled = ClosePopupIfOtherWindowHasFocus(m.HWnd);

					if (!handled)
					{
						// Close all popups unless the target's root window is a topmost tool window.
						IntPtr ancestor = Win32.GetAncestor(m.HWnd, GA_ROOT);
						int exStyle = Win32.GetWindowLong(ancestor, GWL_EXSTYLE);
						// Both WS_EX_TOPMOST and WS_EX_TOOLWINDOW must be set on the root to keep
						// popups open; a topmost window that is not a tool window still closes
						// them.
						if ((exStyle & WS_EX_TOPMOST) != WS_EX_TOPMOST ||
							(exStyle & WS_EX_TOOLWINDOW) != WS_EX_TOOLWINDOW)
						{
							CloseAllPopupsInt();
							handled = true;
						}
					}
				}

				if (!handled && DialogResult != DialogResult.None)
				{
					ItemClicked(null, DialogResult == DialogResult.OK || DialogResult == DialogResult.Yes, true);
				}
			}

			return false;
		}

		#region Context Menu Handling

		/// <summary>
		/// When the gallery's context menu closes, the chain closes unless focus went back inside
		/// the focusable form.
		/// </summary>
		private void ContextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			DetachContextMenu();
			IntPtr focus = Win32.GetFocus();
			Form focusableForm = GetFocusableForm();
			if (focusableForm != null && !Win32.IsChild(focusableForm.Handle, focus))
			{
				CloseAllPopupsInt();
			}
		}

		private void DetachContextMenu()
		{
			if (_contextMenu != null)
			{
				_contextMenu.Closed -= new ToolStripDropDownClosedEventHandler(ContextMenu_Closed);
				_contextMenu = null;
			}
		}
		#endregion

		/// <summary>
		/// The XView used inside popups: it reports the popup form for accessibility, bubbles wheel
		/// events, and paints under RibbonLock.
		/// </summary>
		internal class PopupXView : XView
		{
			protected override void Dispose(bool disposing)
			{
				XRibbonElement.ClearHost(this);
				base.Dispose(disposing);
			}

			internal BasePopupForm PopupForm { get; set; }

			protected override AccessibleObject CreateAccessibilityInstance()
			{
				return new PopupAccessibleObject(this.PopupForm);
			}

			protected override bool IsMouseInsideXView()
			{
				// Walks up from the window under the cursor; the result is true when that window
				// is this XView or one of its descendants.
				IntPtr hWndCursor = Win32.WindowFromPoint(new Win32.POINT(MousePosition));
				IntPtr hwnd = this.Handle;
				while (hWndCursor != IntPtr.Zero && hWndCursor != hwnd)
				{
					hWndCursor = Win32.GetParent(hWndCursor);
				}
				return hWndCursor != IntPtr.Zero;
			}

			protected override void OnMouseWheel(MouseEventArgs e)
			{
				// Offers the wheel event to the hit element and then its ancestors; the first
				// enabled one that handles it marks the event handled and stops the base scroll
				// handling.
				Element el = this.HitTest(e.Location);
				while (el != null)
				{
					if (el.Enabled && el.OnMouseWheel(e))
					{
						HandledMouseEventArgs he = e as HandledMouseEventArgs;
						if (he != null)
						{
							he.Handled = true;
						}
						return;
					}
					el = el.Parent;
				}

				base.OnMouseWheel(e);
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				if (IsDisposed)
				{
					return;
				}

				base.OnMouseUp(e);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				RibbonUtil.B(16);
				// Painting takes the same lock as ApplyTheme and RefreshBounds, so it never
				// overlaps a style or layout change.
				lock (RibbonUtil.RibbonLock)
				{
					RibbonUtil.E(16);
					base.OnPaint(e);
				}
				RibbonUtil.A(16);
			}
		}

		internal delegate void CloseAllPopupsDelegate();

		#region Keytips

		private C1.Framework.IMnemonicElement FindMnemonicElement(C1.Framework.Element e, char mnemonicChar)
		{
			// Repeated presses of the same character cycle through the matching visible elements
			// and wrap to the first. Example: with two items whose mnemonic is A, presses return
			// the first, the second, then the first again. The result is null when nothing visible
			// matches.
			if (this._lastMnemonicChar != mnemonicChar || this._lastMnemonicElementEnumerator == null)
			{
				this._lastMnemonicChar = mnemonicChar;
				this._lastMnemonicElementEnumerator = this.FindMnemonicElements(e, mnemonicChar).GetEnumerator();
			}

			while (this._lastMnemonicElementEnumerator.MoveNext())
			{
				if (((C1.Framework.Element)this._lastMnemonicElementEnumerator.Current).IsVisible)
				{
					return this._lastMnemonicElementEnumerator.Current;
				}
			}

			this._lastMnemonicElementEnumerator = this.FindMnemonicElements(e, mnemonicChar).GetEnumerator();
			while (this._lastMnemonicElementEnumerator.MoveNext())
			{
				if (((C1.Framework.Element)this._lastMnemonicElementEnumerator.Current).IsVisible)
				{
					return this._lastMnemonicElementEnumerator.Current;
				}
			}

			return null;
		}

		private IEnumerable<C1.Framework.IMnemonicElement> FindMnemonicElements(C1.Framework.Element element, 
			char mnemonicChar)
		{
			// Depth-first, parents before children. Hidden or disabled elements are skipped
			// together with their subtrees. A content element whose text has this mnemonic, with a
			// hotkey prefix active, yields its nearest IMnemonicElement ancestor.
			if (element.IsVisible && element.IsEnabled)
			{
				C1.Framework.ContentElement ce = element as C1.Framework.ContentElement;
				if (ce != null && ce.RenderStyle.HotkeyPrefix != System.Drawing.Text.HotkeyPrefix.None)
				{
					string s = ce.GetValue() as string;
					if (s != null && Control.IsMnemonic(mnemonicChar, s))
					{
						C1.Framework.IMnemonicElement mnemonicElement = ce.GetParentOfType(typeof(C1.Framework.IMnemonicElement)) as C1.Framework.IMnemonicElement;
						if (mnemonicElement != null)
						{
							yield return mnemonicElement;
						}
					}
				}

				if (element.HasChildren)
				{
					foreach (C1.Framework.Element item in element.Children)
					{
						var enumerator = FindMnemonicElements(item, mnemonicChar).GetEnumerator();
						while (enumerator.MoveNext())
						{
							yield return enumerator.Current;
						}
					}
				}
			}
		}

		/// <summary>
		/// Internally used by the framework to implement Mnemonics support.
		/// Not intented for end user.
		/// </summary>
		[UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
		protected override bool ProcessMnemonic(char charCode)
		{
			// Only presses with Alt held are matched; the found element's HandleMnemonic result is
			// returned.
			if ((Control.ModifierKeys & Keys.Alt) != 0)
			{
				C1.Framework.IMnemonicElement me = this.FindMnemonicElement(this.XView.Element, charCode);
				if (me != null)
				{
					return me.HandleMnemonic();
				}
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Scales a logical value to the current device resolution.
		/// </summary>
		/// <param name="value">Logical value.</param>
		protected int LogicalToDeviceUnits(int value)
		{
			// Uses the hosted XView's scaling, so frame and border sizes follow the XView's
			// resolution.
			return this.XView.LogicalToDeviceUnits(value);
		}

		private int _lastRegionWidth = -1, _lastRegionHeight = -1;

		/// <summary>
		/// Read by this instance's ClosePopupInt: while non-null, this form is added to the list
		/// instead of being cleaned up.
		/// </summary>
		private List<BasePopupForm> _formsToDispose;
		/// <summary>
		/// The popup opened from this one; it is set in OpenPopup, cleared when it closes, and
		/// ClosePopupInt closes it before this form.
		/// </summary>
		private BasePopupForm _childForm;
		private ArrayList _formsWithIFC;
		private bool _toolTipInitialized;
		private ContextMenuStrip _contextMenu;

		/// <summary>
		/// Cycling state for FindMnemonicElement; RefreshBounds clears the enumerator so the next
		/// press starts over.
		/// </summary>
		private IEnumerator<C1.Framework.IMnemonicElement> _lastMnemonicElementEnumerator;
		private char _lastMnemonicChar;

		/// <summary>
		/// Standard Win32 class style, window style, message, system command, hit-test and
		/// mouse-activation values used by CreateParams, WndProc and PreFilterMessage.
		/// </summary>
		private const int CS_SAVEBITS = 0x0800;
		private const int CS_DROPSHADOW = 0x00020000;
		private const int WS_CLIPSIBLINGS = 0x04000000;
		private const int WS_CLIPCHILDREN = 0x02000000;
		private const int WS_CHILD = 0x40000000;
		private const int WS_MAXIMIZEBOX = 0x00010000;
		private const int WS_MINIMIZEBOX = 0x00020000;
		private const int WS_SIZEBOX = 0x00040000;
		private const int WS_EX_TOPMOST = 0x00000008;
		private const int WS_EX_TOOLWINDOW = 0x00000080;
		private const int WS_EX_NOACTIVATE = 0x08000000;
		private const int WM_SETFOCUS = 0x0007;
		private const int WM_PAINT = 0x000F;
		private const int WM_ACTIVATEAPP = 0x001C;
		private const int WM_CANCELMODE = 0x001F;
		private const int WM_MOUSEACTIVATE = 0x0021;
		private const int WM_NCHITTEST = 0x0084;
		private const int WM_NCACTIVATE = 0x0086;
		private const int WM_NCLBUTTONDOWN = 0x00A1;
		private const int WM_NCLBUTTONDBLCLK = 0x00A3;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_SYSCOMMAND = 0x0112;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONDBLCLK = 0x0203;
		private const int WM_RBUTTONDOWN = 0x0204;
		private const int SC_CLOSE = 0xF060;
		private const int SC_KEYMENU = 0xF100;
		private const int HTTRANSPARENT = -1;
		private const int MA_NOACTIVATE = 3;
		private const uint GA_ROOT = 2;
		private const int GWL_EXSTYLE = -20;
	}
}
