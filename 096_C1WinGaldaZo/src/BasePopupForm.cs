/*
 * Hosts a drop-down pane in a borderless top-level form that sits beside or below its host control
 * and closes when input goes elsewhere. Popups form a chain: each popup's parent is the form
 * containing its host control, and closing walks that chain upward while each popup closes its
 * recorded child first. The popup last passed to InstallFilter is kept in the static _lastPopup
 * and watches application messages, so a click or focus change outside the chain closes popups.
 * Callers open with OpenPopup and close through ClosePopup, ItemClicked or CloseAllPopups, and
 * every close ends in OnPostChanges or OnCancelChanges. Programmatic focus moves are wrapped in
 * BeginRestoreFocus/EndRestoreFocus, which raise InternalFocusMovement across the chain.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZo
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Base class for storing popup elements (e.g. drop-down calendars) in the form and displaying it.
	/// </summary>
	internal abstract class BasePopupForm : Form, IMessageFilter
	{
		#region Properties

		/// <summary>
		/// Masks into the single _Flags vector; each backs one boolean property below, so a new
		/// flag needs an unused bit of the 32 in a BitVector32.
		/// </summary>
		private const int BIT_AlwaysPostChanges = 1 << 0;
		private const int BIT_ClosingUp = 1 << 1;
		private const int BIT_Focusable = 1 << 2;
		private const int BIT_InternalFocusMovement = 1 << 3;
		private const int BIT_InternalHotChange = 1 << 4;
		private const int BIT_InternalResizing = 1 << 5;
		private const int BIT_NoCancelOnEscape = 1 << 6;
		private const int BIT_NoHideOnItemClick = 1 << 7;
		private const int BIT_NoPostOnEnter = 1 << 8;
		private const int BIT_ParentFormIsTopMost = 1 << 9;
		private const int BIT_RoundedCorners = 1 << 10;

		//--------------------------------------------------------------------
		private static BasePopupForm _lastPopup;
		/// <summary>
		/// The only child control; it renders the owner's DropDownPane, is sized in
		/// OnVisibleChanged, and its size changes drive ReizeViewToFitContent.
		/// </summary>
		private C1.Framework.XView _xview;
		private IDropDownController _ownerDropDown;

		//--------------------------------------------------------------------
		private BitVector32 _Flags = new BitVector32();
		#region Popup Auto Resize
		/// <summary>
		/// Popup opened from this one, set by the child in OpenPopup, so InternalClosePopup can
		/// close descendants before this popup.
		/// </summary>
		private BasePopupForm _childPopup;
		/// <summary>
		/// Non-popup host form that was TopMost when this popup opened; its TopMost is set again
		/// when this popup closes.
		/// </summary>
		private Form _prevTopMostForm;
		/// <summary>
		/// Between BeginRestoreFocus and EndRestoreFocus, holds the popups whose
		/// InternalFocusMovement was already true, so EndRestoreFocus leaves them set; null
		/// otherwise.
		/// </summary>
		private ArrayList _parentsInternalFocusMovement;
		#endregion Popup Auto Resize
		#region Corner cut off
		/// <summary>
		/// -1 matches no real size, so the first CutOffCorners with RoundedCorners always builds a
		/// region; later calls rebuild only when the size changes.
		/// </summary>
		private int _cachedWidth = -1;
		private int _cachedHeight = -1;
		#endregion Corner cut off

		//--------------------------------------------------------------------
		public BasePopupForm(IDropDownController ownerDropDown)
		{
			// The constructor reads DropDownPane below, so the owner must not be null.
			_ownerDropDown = ownerDropDown;

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			// The form does not erase its own background; OnPaint and the child view must cover
			// the surface.
			SetStyle(ControlStyles.Opaque, true);

			KeyPreview = true;
			// Manual start position lets the SetBounds call in OnVisibleChanged decide where the
			// popup appears.
			StartPosition = FormStartPosition.Manual;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			RoundedCorners = true;

			// The derived class supplies the view; it is created after the form styles are set.
			_xview = this.CreateXView();
			_xview.BorderStyle = BorderStyle.None;
			_xview.Cursor = Cursors.Default;
			_xview.ScrollBars = ScrollBars.None;
			_xview.Element = ownerDropDown.DropDownPane;
			// Anchored top-left without docking, the view's size follows its content rather than
			// the form, and the form follows the view through the SizeChanged handler.
			_xview.Dock = DockStyle.None;
			_xview.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			_xview.SizeChanged += new EventHandler(ReizeViewToFitContent);
			Controls.Add(_xview);
		}

		//--------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			// Only the popup recorded as _lastPopup has the application filter registered, so only
			// it unregisters before disposal.
			if (_lastPopup == this)
			{
				RemoveFilter();
			}

			base.Dispose(disposing);
		}

		//--------------------------------------------------------------------
		abstract internal C1.Framework.XView CreateXView();

		//--------------------------------------------------------------------
		internal static BasePopupForm TopForm
		{
			// One slot shared by every popup instance, not per chain.
			get { return BasePopupForm._lastPopup; }
			set { BasePopupForm._lastPopup = value; }
		}

		//--------------------------------------------------------------------
		internal IDropDownController OwnerDropDown
		{
			get { return _ownerDropDown; }
		}

		//--------------------------------------------------------------------
		internal XView XView
		{
			get { return _xview; }
		}

		//--------------------------------------------------------------------
		internal bool AlwaysPostChanges
		{
			get { return _Flags[BIT_AlwaysPostChanges]; }
			set { _Flags[BIT_AlwaysPostChanges] = value; }
		}

		//--------------------------------------------------------------------
		internal bool ClosingUp
		{
			get { return _Flags[BIT_ClosingUp]; }
			set { _Flags[BIT_ClosingUp] = value; }
		}

		//--------------------------------------------------------------------
		internal bool Focusable
		{
			get
			{
				return _Flags[BIT_Focusable];
			}
			set
			{
				// CreateParams reads this flag to choose child and no-activate styles, so the
				// handle is rebuilt; assigning the current value does nothing.
				if (value != this.Focusable)
				{
					_Flags[BIT_Focusable] = value;
					this.RecreateHandle();
				}
			}
		}

		//--------------------------------------------------------------------
		internal bool InternalFocusMovement
		{
			get { return _Flags[BIT_InternalFocusMovement]; }
			set { _Flags[BIT_InternalFocusMovement] = value; }
		}

		//--------------------------------------------------------------------
		internal bool InternalHotChange
		{
			get { return _Flags[BIT_InternalHotChange]; }
			set { _Flags[BIT_InternalHotChange] = value; }
		}

		//--------------------------------------------------------------------
		internal bool InternalResizing
		{
			get { return _Flags[BIT_InternalResizing]; }
			set { _Flags[BIT_InternalResizing] = value; }
		}

		//--------------------------------------------------------------------
		internal bool NoCancelOnEscape
		{
			get { return _Flags[BIT_NoCancelOnEscape]; }
			set { _Flags[BIT_NoCancelOnEscape] = value; }
		}

		//--------------------------------------------------------------------
		internal bool NoHideOnItemClick
		{
			get { return _Flags[BIT_NoHideOnItemClick]; }
			set { _Flags[BIT_NoHideOnItemClick] = value; }
		}

		//--------------------------------------------------------------------
		internal bool NoPostOnEnter
		{
			get { return _Flags[BIT_NoPostOnEnter]; }
			set { _Flags[BIT_NoPostOnEnter] = value; }
		}

		//--------------------------------------------------------------------
		private bool ParentFormIsTopMost
		{
			get { return _Flags[BIT_ParentFormIsTopMost]; }
			set { _Flags[BIT_ParentFormIsTopMost] = value; }
		}

		//--------------------------------------------------------------------
		internal bool RoundedCorners
		{
			get { return _Flags[BIT_RoundedCorners]; }
			set { _Flags[BIT_RoundedCorners] = value; }
		}
		#endregion Properties

		//--------------------------------------------------------------------
		private InputTheme GetInputTheme()
		{
			// The theme may be null; ApplyTheme skips theming in that case.
			return _ownerDropDown.SplitButton.Theme;
		}

		//--------------------------------------------------------------------
		internal virtual void ApplyTheme()
		{
			InputTheme theme = GetInputTheme();
			if (theme != null)
			{
				BackColor = theme.PopupBackColor;
				_ownerDropDown.DropDownPane.ApplyTheme(theme);
			}
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Allows custom placement of the popup window in the specified area.
		/// </summary>
		/// <returns>Returns true if resizing was performed by derived class, otherwise returns false.</returns>
		protected virtual bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			// Returning false makes OnVisibleChanged measure the root element and call
			// UpdatePopupLocation; an override returning true must set all four values itself.
			return false;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Specifies the background image of the popup window.
		/// </summary>
		protected virtual Image PopupBackground
		{
			get { return null; }
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Resizes the popup to fit the content area.
		/// </summary>
		/// <param name="x">Horizontal location of the popup window (screen coordinates).</param>
		/// <param name="y">Vertical location of the popup window (screen coordinates).</param>
		/// <param name="width">Width of the popup window (pixels).</param>
		/// <param name="height">Height of the popup window (pixels).</param>
		/// <param name="ownerBounds">This popup's owner Rectangle (screen coordinates).</param>
		protected virtual void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			bool rtl = _ownerDropDown.SplitButton.RightToLeft;
			if (this.PopupBackground != null)
			{
				// Four extra pixels leave a two-pixel frame on each side for the background image,
				// matching the view inset at (2,2) in OnVisibleChanged.
				width += 4;
				height += 4;
			}

			// Work area of the screen holding the host control, so placement avoids areas such as
			// the taskbar.
			Rectangle screenRect = System.Windows.Forms.Screen.FromControl(this.GetHostControl()).WorkingArea;

			// Side placement puts the popup next to the owner with its top aligned to the owner's
			// top.
			if (_ownerDropDown.StickPopupToSideBorder)
			{
				if (!rtl)
				{
					// So look at the right side first.
					x = ownerBounds.Right + 1; // One pixel for border
					// Example: owner Right 500, width 200, work area 0..600: x = 501 overflows
					// (701 > 600), so try x = Left - 201; with owner Left 100 that is -101, so x =
					// 600 - 200 = 400.
					if ((x + width) > screenRect.Right)
					{
						// If it's off then look at the left, if it's off then fill the screen
						x = ownerBounds.Left - width - 1; // One pixel for border
						if (x < screenRect.Left)
							x = screenRect.Right - width;
					}
				}
				else // RightToLeft
				{
					// So look at the left side first.
					x = (ownerBounds.Left - 1 - width); // One pixel for border
					if (x < screenRect.Left)
					{
						// If it's off then look at the right, if it's off then fill the screen
						x = ownerBounds.Right + 1; // One pixel for border
						if ((x + width) > screenRect.Right)
							x = screenRect.Right - width;
					}
				}

				y = ownerBounds.Top;
				// The bottom is clamped before the top, so a popup taller than the work area keeps
				// its top edge visible.
				if ((y + height) > screenRect.Bottom)
					y = screenRect.Bottom - height;
				if (y < screenRect.Top)
					y = screenRect.Top;
			}
			else
			{
				if (!rtl)
				{
					// Below-owner placement: left to right, a popup at least as wide as the owner
					// starts at its left edge, a narrower one is right-aligned with it; right to
					// left reverses this.
					if (width >= ownerBounds.Width)
						x = ownerBounds.X;
					else
						x = ownerBounds.Right - width;
				}
				else // RightToLeft
				{
					if (width >= ownerBounds.Width)
						x = ownerBounds.Right - width;
					else
						x = ownerBounds.X;
				}

				// The left-edge clamp comes last, so a popup wider than the work area keeps its
				// left edge on screen.
				if ((x + width) > screenRect.Right)
					x = screenRect.Right - width;
				if (x < screenRect.Left)
					x = screenRect.Left;

				// So look for below first
				y = ownerBounds.Bottom;
				// Example: work area 0..768, owner Top 600 Bottom 620, height 300: 920 overflows
				// and 600 above exceeds 300, so y = 300. With height 700, neither fits and below
				// (148) is not larger than above (600), so y = 0 and height becomes 600.
				if ((y + height) > screenRect.Bottom)
				{
					// If it's off the screen then look above the owner
					if ((ownerBounds.Top - screenRect.Top) > height)
						y = ownerBounds.Top - height;

					// If it's off the screen then see if we can fit appropriately
					else if ((screenRect.Bottom - ownerBounds.Bottom) > (ownerBounds.Top - screenRect.Top))
						height = screenRect.Bottom - ownerBounds.Bottom;
					else
					{
						y = screenRect.Top;
						height = ownerBounds.Top - screenRect.Top; // Fill the top
					}
				}
			}
		}

		//--------------------------------------------------------------------
		#region Popup Auto Resize
		private void ReizeViewToFitContent(object sender, EventArgs e)
		{
			// The flag is raised while OnVisibleChanged sizes the view, so that explicit sizing is
			// not redone here, and it blocks re-entry from this handler's own SetBounds.
			if (!InternalResizing)
			{
				InternalResizing = true;

				// Keeps the current top-left corner and takes the view's size; the corner moves
				// left or up only when the popup would cross the right or bottom of the work area.
				int x = this.Bounds.X;
				int y = this.Bounds.Y;
				int w = _xview.Width;
				int h = _xview.Height;

				if (this.PopupBackground != null)
				{
					w += 4;
					h += 4;
				}

				Rectangle screenRect = Screen.FromControl(GetHostControl()).WorkingArea;

				if (x + w > screenRect.Right)
				{
					x = screenRect.Right - w;
					if (x < screenRect.Left)
						x = screenRect.Left;
				}

				if (y + h > screenRect.Bottom)
				{
					y = screenRect.Bottom - h;
					if (y < screenRect.Top)
						y = screenRect.Top;
				}

				this.SetBounds(x, y, w, h);
				// The size may have changed, so the corner region is checked again.
				CutOffCorners();

				InternalResizing = false;
			}
		}
		#endregion Popup Auto Resize

		//--------------------------------------------------------------------
		protected virtual Control GetHostControl()
		{
			// GetParentForm and the screen lookups use this control, so an override changes the
			// whole parent chain.
			return _ownerDropDown.HostControl;
		}

		protected virtual void OnDroppedDown()
		{
			_ownerDropDown.OnDroppedDown();
		}

		/// <summary>
		/// Called from InternalClosePopup after hiding; clickedElement is null for Enter and for
		/// closes not caused by a click.
		/// </summary>
		protected virtual void OnPostChanges(C1.Framework.Element clickedElement)
		{
		}

		protected virtual void OnCancelChanges()
		{
		}

		/// <summary>
		/// Notify drop down control of CloseUp event.
		/// </summary>
		protected virtual void OnCloseUp()
		{
			_ownerDropDown.OnCloseUp();
		}

		//--------------------------------------------------------------------
		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
			get 
			{
				CreateParams cp = base.CreateParams;
				// CS_SAVEBITS lets Windows save the screen under the popup so hiding it needs less
				// repainting; the drop shadow is requested only on XP or later.
				cp.ClassStyle |= 0x800; // CS_SAVEBITS

				if (XpTheme.IsWinXPOrBetter)
					cp.ClassStyle |= 0x00020000; // CS_DROPSHADOW

				cp.Style |= 0x4000000; // WS_CLIPSIBLINGS

				// A non-focusable popup is created with child style and WS_EX_NOACTIVATE so clicks
				// do not take activation; CreateHandle then detaches it from any parent window.
				if (!Focusable)
				{
					cp.Style |= 0x40000000 | 0x02000000; // WS_CHILD | WS_CLIPCHILDREN
					cp.ExStyle |= 0x8000000; // WS_EX_NOACTIVATE
				}
				// WS_EX_TOOLWINDOW keeps the popup out of the taskbar; PreFilterMessage also tests
				// this bit on clicked windows.
				cp.ExStyle |= 0x80; // WS_EX_TOOLWINDOW

				return cp;
			}
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Creates the handle and detaches the window from its parent. If the form
		/// is focusable, a WM_SETFOCUS is sent synchronously to the form; otherwise
		/// the Parent property is cleared.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();
			// Setting a null parent makes the window top-level on the desktop even when created
			// with the child style.
			Win32.SetParent(this.Handle, IntPtr.Zero);
			if (Focusable)
			{
				// Handled by DefWndProc only, so this form's WndProc override does not see it.
				Message m = Message.Create(this.Handle, Win32.WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
				this.DefWndProc(ref m);
			}
			else
				Parent = null;
		}

		//--------------------------------------------------------------------
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Image bgImage = this.PopupBackground;
			if (bgImage != null)
			{
				// The view is inset two pixels in OnVisibleChanged, so the image shows as a frame
				// around it.
				DrawUtil.TileStretchImage(e.Graphics, bgImage, 0, 0, this.Width, this.Height);
			}
		}

		//--------------------------------------------------------------------
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Any hide, including InternalClosePopup's, notifies the owner of close-up.
			if (!this.Visible)
				OnCloseUp();
			else 
			{
				//Place the form in the appropriate location
				Control host = this.GetHostControl();
				Rectangle hostRect;
				// A split button host uses its whole client area; any other host is cast to XView
				// and the owner to Element, so another host type fails the cast.
				if (host is C1SplitButton)
					hostRect = ((C1SplitButton)host).ClientRectangle;
				else
				{
					hostRect = host.Bounds;
					hostRect = ((XView)host).GetBounds((Element)_ownerDropDown);
				}
				// Placement methods expect screen coordinates.
				hostRect = host.RectangleToScreen(hostRect);

				int x = 0, y = 0, w = 0, h = 0;
				// Raised so the view's SetBounds below does not trigger ReizeViewToFitContent.
				this.InternalResizing = true;
				if (!this.PreparePopupLocation(ref x, ref y, ref w, ref h, hostRect))
				{
					Element rootElement = _xview.Element;
					using(Graphics g = _xview.CreateGraphics())
					{
						// Layout runs with the view's Graphics so the root element's Width and
						// Height are measured before sizing.
						rootElement.Layout(g);
					}
					w = rootElement.Width;
					h = rootElement.Height;
					UpdatePopupLocation(ref x, ref y, ref w, ref h, hostRect);
				}

				this.SetBounds(x, y, w, h);
				if (this.PopupBackground != null)
				{
					// The two-pixel inset on each side matches the four pixels added when a
					// background image exists.
					_xview.SetBounds(2, 2, w - 4, h - 4);
				}
				else
				{
					_xview.SetBounds(0, 0, w, h);
				}

				this.CutOffCorners();
				InternalResizing = false;

				_xview.CheckHover();
				// The owner is told only after the popup has its final bounds and region.
				this.OnDroppedDown();
			}
		}

		//--------------------------------------------------------------------
		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// WM_CANCELMODE closes this popup and all its ancestor popups.
			if (m.Msg == 0x001F) // WM_CANCELMODE
			{
				CloseAllPopups();
			}
			else if (m.Msg == 0x0112) // WM_SYSCOMMAND
			{
				int command = m.WParam.ToInt32();
				// SC_CLOSE and SC_KEYMENU skip base processing and return zero, so Alt menus and
				// close do not act on the popup; SC_CLOSE is sent on to the main form instead.
				if (command == 0xF060 || command == 0xF100) // SC_CLOSE || SC_KEYMENU
				{
					if (command == 0xF060) // SC_CLOSE
					{
						Form mainForm = GetMainForm();
						if (mainForm != null)
							Win32.SendMessage(mainForm.Handle, m.Msg, m.WParam, IntPtr.Zero);
					}
					m.Result = IntPtr.Zero;
					return;
				}
			}

			base.WndProc(ref m);

			switch (m.Msg)
			{
				// Applied after base processing: clicks never activate the popup, and every point
				// counts as client area, so it has no caption or sizing edges.
				case 0x0021: // WM_MOUSEACTIVATE
					m.Result = (IntPtr)3; // MA_NOACTIVATE
					break;
				case 0x0084: // WM_NCHITTEST
					m.Result = (IntPtr)1; // HTCLIENT
					break;
			}
		}

		//--------------------------------------------------------------------
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			// Skipped while closing; the chain closes only when activation moves to neither a
			// popup nor the main form, such as another application, where ActiveForm is null.
			if (!ClosingUp)
			{
				Form activeForm = Form.ActiveForm;
				Form mainForm = GetMainForm();
				if (!(activeForm is BasePopupForm) && activeForm != mainForm)
				{
					CloseAllPopups();
				}
			}
		}

		//--------------------------------------------------------------------
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled)
			{
				// Enter posts through ItemClicked without forcing, so NoHideOnItemClick still
				// keeps the popup open; Escape closes only this popup and cancels.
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
		}

		//--------------------------------------------------------------------
		internal void OpenPopup()
		{
			// Hide child popups
			Form parentForm = GetParentForm();
			// Opening from any form other than the current top popup first closes popups from
			// _lastPopup upward until reaching this popup's parent or one of its popup ancestors.
			if (_lastPopup != null && _lastPopup != parentForm)
			{
				_lastPopup.CloseAllPopups(parentForm);
			}

			// Tell parents that I'm shown now.
			BasePopupForm parentPopup = parentForm as BasePopupForm;
			if (parentPopup != null)
			{
				// The parent records this child so its own close cascades down; the parent's
				// filter is removed because this popup installs its own below.
				parentPopup._childPopup = this;

				if (parentPopup == _lastPopup)
				{
					parentPopup.RemoveFilter();
				}
			}
			else
			{
				// If the host form is topmost,
				if (parentForm != null && parentForm.TopMost)
				{
					// Keep the parent's state.
					ParentFormIsTopMost = true;
					// This popup becomes TopMost at the end, and the remembered form's TopMost is
					// set again on close.
					_prevTopMostForm = parentForm;
				}
			}

			// PreFilterMessage treats any value other than None as a request to close, so the
			// value is reset on every open.
			DialogResult = DialogResult.None;

			// Make it visible. 
			this.Visible = true;
			// Visible triggers placement in OnVisibleChanged before the filter is installed and
			// TopMost is set.
			this.InstallFilter();

			TopMost = true;
		}

		//--------------------------------------------------------------------
		internal void ClosePopup()
		{
			ClosePopup(this.AlwaysPostChanges);
		}

		//--------------------------------------------------------------------
		internal void ClosePopup(bool doPost)
		{
			// The owner's flag covers the whole sequence; it is separate from this form's
			// ClosingUp.
			_ownerDropDown.ClosingUp = true;

			Form parentForm = GetParentForm();
			BasePopupForm parentPopup = parentForm as BasePopupForm;
			BasePopupForm focusedPopup = null;

			// Focus goes back to the parent before hiding when it can take focus and is not a
			// non-focusable popup; a non-focusable parent popup is instead passed in so its focus
			// flags are raised while this popup hides.
			if (parentForm != null && parentForm.CanFocus &&
				(parentPopup == null || parentPopup.Focusable))
			{
				parentForm.Focus();
			}
			else if (parentPopup != null && !parentPopup.Focusable)
			{
				focusedPopup = parentPopup;
			}

			InternalClosePopup(null, doPost, focusedPopup);

			// A parent popup takes the filter back; with no parent popup, the main form's active
			// state and focus are restored.
			if (parentPopup != null)
			{
				parentPopup._childPopup = null;
				parentPopup.InstallFilter();
			}
			else
			{
				RestorePreviousTopMostForm(true);
			}

			_ownerDropDown.ClosingUp = false;
		}

		////////////////////////////////////////////////////////////////////
		#region IMessageFilter Related Members
		//--------------------------------------------------------------------
		private bool RestorePreviousTopMostForm(IntPtr hwnd)
		{
			// Returns true when the window belongs to this popup, another popup or the main form,
			// or is not a Windows Forms control; a window in another form of this application, or
			// a zero handle, gives false.
			bool isMyChild = false;
			if(hwnd != IntPtr.Zero)
			{
				Control hostControl = Control.FromChildHandle(hwnd);
				if (hostControl != null)
				{
					Form hostForm = hostControl.FindForm();
					if (hostForm == this)
					{
						isMyChild = true;
					}
					else if (hostForm is BasePopupForm ||
					         hostForm == GetMainForm())
					{
						// Popups above the clicked popup or main form close, unless that form is
						// the one that holds focus for this chain.
						if (hostForm != GetFocusableForm())
							CloseAllPopups(hostForm);
						isMyChild = true;
					}
				}
				else
				{
					// A window that is not a Windows Forms control closes the whole chain.
					CloseAllPopups();
					isMyChild = true;
				}
			}
			return isMyChild;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Closes the popup without moving the focus to another form.
		/// </summary>
		internal void ClosePopupWithoutActivation()
		{
			// Hides this popup and posts or cancels by AlwaysPostChanges; the parent's child link
			// and filter are left as they are.
			_ownerDropDown.ClosingUp = true;
			InternalClosePopup(null, this.AlwaysPostChanges, null);
			_ownerDropDown.ClosingUp = false;
		}
		

		//--------------------------------------------------------------------
		/// <summary>
		/// Close all popups.
		/// </summary>
		internal void CloseAllPopups()
		{
			// Closes this popup, then each ancestor popup with its own AlwaysPostChanges, clearing
			// child links, until a non-popup form is reached; no filter is reinstalled and the
			// main form is not restored.
			BasePopupForm popup = this;
			for(;;)
			{
				popup.InternalClosePopup(null, popup.AlwaysPostChanges, null);
				popup = popup.GetParentForm() as BasePopupForm;
				if (popup == null)
					break;

				popup._childPopup = null;
			}
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Close all popups except the specified popup.
		/// </summary>
		/// <param name="exceptedForm">The form that should not be closed.</param>
		private void CloseAllPopups(Form exceptedForm)
		{
			// The main form takes focus first, inside Begin/EndRestoreFocus so the focus change is
			// marked as internal.
			Form owner = GetMainForm();
			if (owner != null && owner.CanFocus)
			{
				BeginRestoreFocus();
				owner.Focus();
				EndRestoreFocus();
			}

			// This popup always closes; the walk stops at the first ancestor that is the excepted
			// popup or one of its popup ancestors, which stays open. Example: Main, A, B, C; C
			// with B excepted closes only C. A non-popup excepted form closes every popup.
			BasePopupForm popup = this;
			bool isFormFound;
			do
			{
				isFormFound = false;
				popup.InternalClosePopup(null, popup.AlwaysPostChanges, null);
				popup = popup.GetParentForm() as BasePopupForm;
				if (popup != null)
				{
					popup._childPopup = null;

					for (BasePopupForm ef = exceptedForm as BasePopupForm; ef != null; ef = ef.GetParentForm() as BasePopupForm)
					{
						if (popup == ef)
						{
							isFormFound = true;
							break;
						}
					}
				}
				else
				{
					isFormFound = true;
				}
			}
			while (!isFormFound);

			// The surviving popup takes the filter back; if none survived, the main form is
			// restored.
			if (exceptedForm != null)
			{
				if (popup == null)
				{
					RestorePreviousTopMostForm(true);
				}
				else
				{
					popup.InstallFilter();
				}
			}
		}

		//--------------------------------------------------------------------
		private void InternalClosePopup(C1.Framework.Element clickedElement, bool doPost, BasePopupForm newFocusedPopup)
		{
			// Hiding raises events that can call close again; this flag makes those nested calls
			// return at once.
			if (this.ClosingUp)
				return;

			this.ClosingUp = true;

			// Descendants close first, each with its own AlwaysPostChanges.
			if (_childPopup != null)
			{
				_childPopup.InternalClosePopup(null, _childPopup.AlwaysPostChanges, null);
				_childPopup = null;
			}

			if (_lastPopup == this)
			{
				RemoveFilter();
			}

			if (newFocusedPopup == null)
			{
				Visible = false;
			}
			else
			{
				// A non-focusable popup that stays open has its chain's focus flags raised while
				// this one hides.
				newFocusedPopup.BeginRestoreFocus();

				Visible = false;

				newFocusedPopup.EndRestoreFocus();
			}

			if (this.ParentFormIsTopMost)
			{
				// TopMost is set again only if the remembered form still has a handle.
				if (_prevTopMostForm.IsHandleCreated)
					_prevTopMostForm.TopMost = true;

				_prevTopMostForm = null;
				this.ParentFormIsTopMost = false;
			}

			// Post or cancel runs after the popup is hidden and its filter removed.
			if (doPost)
				OnPostChanges(clickedElement);
			else
				OnCancelChanges();

			this.ClosingUp = false;
		}

		//--------------------------------------------------------------------
		internal void ItemClicked(C1.Framework.Element clickedElement)
		{
			// A clicked element always posts; a null element posts only when AlwaysPostChanges is
			// set.
			this.ItemClicked(clickedElement, (clickedElement != null || this.AlwaysPostChanges), false);
		}

		//--------------------------------------------------------------------
		internal void ItemClicked(C1.Framework.Element clickedElement, bool doPost, bool forceToCloseThis)
		{
			// Forcing overrides NoHideOnItemClick for this popup only; ancestors can still stop
			// the walk.
			if (!forceToCloseThis && NoHideOnItemClick)
				return;

			Form owner = GetMainForm();

			if (owner != null && owner.CanFocus)
			{
				BeginRestoreFocus();
				owner.Focus();
				EndRestoreFocus();
			}
			
			BasePopupForm popup = this;
			do
			{
				popup.InternalClosePopup(clickedElement, doPost, null);

				// The clicked element and doPost apply only to the first popup; each ancestor
				// closes with a null element and its own AlwaysPostChanges.
				doPost = popup.AlwaysPostChanges;
				clickedElement = null;
				popup = popup.GetParentForm() as BasePopupForm;
				if (popup == null)
					break;

				popup._childPopup = null;
			}
			while(!popup.NoHideOnItemClick);

			if (popup == null)
			{
				RestorePreviousTopMostForm(true);
			}
			else
			{
				popup.InstallFilter();
			}
		}

		////////////////////////////////////////////////////////////////////
		#region Corner Cut-off
		/// <summary>
		/// Cut off corners to make the appearance similar to the Office style.
		/// </summary>
		internal void CutOffCorners()
		{
			// Width and Height are synced with the actual window before comparing them to the
			// cache.
			this.UpdateBounds();

			// With RoundedCorners off, the existing Region is left unchanged.
			if (this.RoundedCorners)
			{
				int w = this.Width;
				int h = this.Height;
				if (w != _cachedWidth || h != _cachedHeight)
				{
					_cachedWidth = w;
					_cachedHeight = h;

					Region region = InputUtil.CreatePopupRegion(w, h);
					this.Region = region;
				}
			}
		}
		#endregion

		////////////////////////////////////////////////////////////////////
		#region Internal Focus Movement Control Stuff
		//--------------------------------------------------------------------
		private void BeginRestoreFocus()
		{
			// Raises InternalFocusMovement on this popup and every ancestor popup, recording those
			// already raised; each call must pair with EndRestoreFocus, which reads the list.
			_parentsInternalFocusMovement = new ArrayList();
			BasePopupForm popup = this;
			do
			{
				if (popup.InternalFocusMovement)
					_parentsInternalFocusMovement.Add(popup);
				else
					popup.InternalFocusMovement = true;

				popup = popup.GetParentForm() as BasePopupForm;
			}
			while (popup != null);
		}

		//--------------------------------------------------------------------
		private void EndRestoreFocus()
		{
			BasePopupForm popup = this;
			do
			{
				// Only flags raised by the matching BeginRestoreFocus are lowered, and disposed
				// popups are skipped.
				if (!_parentsInternalFocusMovement.Contains(popup) && !popup.IsDisposed)
				{
					popup.InternalFocusMovement = false;
				}
				popup = popup.GetParentForm() as BasePopupForm;
			}
			while (popup != null);

			_parentsInternalFocusMovement = null;
		}
		#endregion

		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		private void InstallFilter()
		{
			// Shared static slot: this popup becomes the one whose filter is registered.
			_lastPopup = this;
			Application.AddMessageFilter(this);
			BringToFront();
			// The main form keeps an active caption without taking focus; a focusable popup then
			// moves focus into its view.
			RestorePreviousTopMostForm(false);

			if(Focusable && _xview.CanFocus)
			{
				BeginRestoreFocus();
				_xview.Focus();
				EndRestoreFocus();
			}
		}

		//--------------------------------------------------------------------
		private void RemoveFilter()
		{
			_lastPopup = null;
			Application.RemoveMessageFilter(this);
		}

		//--------------------------------------------------------------------
		private void RestorePreviousTopMostForm(bool doRestoreFocus)
		{
			Form mainForm = GetMainForm();
			if (mainForm != null && mainForm.Visible)
			{
				if (Form.ActiveForm != mainForm)
				{
					// WM_NCACTIVATE with wParam 1 redraws the main form's caption as active while
					// a popup is in front.
					Win32.SendMessage(mainForm.Handle, Win32.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
				}

				if (doRestoreFocus && mainForm.CanFocus)
				{
					BeginRestoreFocus();
					mainForm.Focus();
					EndRestoreFocus();
				}

				/* Clearing artifacts */
				if (mainForm.AllowTransparency)
					mainForm.Invalidate();
			}
		}

		//--------------------------------------------------------------------
		internal Form GetMainForm()
		{
			// Follows host forms past every popup to the first non-popup form, or null when a host
			// has no form.
			Form mainForm = GetParentForm();
			while (mainForm is BasePopupForm)
			{
				mainForm = ((BasePopupForm)mainForm).GetParentForm();
			}
			return mainForm;
		}

		//--------------------------------------------------------------------
		internal Form GetFocusableForm()
		{
			// Returns this form if focusable, otherwise the nearest focusable popup or non-popup
			// form above it; null only if the chain ends without one.
			Form form = this;
			do
			{
				BasePopupForm popup = form as BasePopupForm;
				if (popup == null || popup.Focusable)
					return form;

				form = popup.GetParentForm();
			}
			while (form != null);

			return null;
		}

		//--------------------------------------------------------------------
		internal Form GetParentForm()
		{
			// Null when there is no host control or the host is on no form.
			Control host = this.GetHostControl();
			if (host == null)
				return null;

			return host.FindForm();
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Message filter for global application message loop.
		/// This method filtes some messages which should be handled at drop down
		/// controller, or close popup not to dispatch specified messages to controls.
		/// </summary>
		/// <param name="m">Message</param>
		/// <returns></returns>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		public bool PreFilterMessage(ref Message m)
		{
			bool isMyChildForm = false;
			if (m.Msg == Win32.WM_PAINT)
			{
				// On each paint, a focused window outside the focusable form is classified by the
				// handle overload, which may close popups.
				Form mainForm = GetFocusableForm();

				IntPtr hWndFocus = Win32.GetFocus();
				if (mainForm == null || !Win32.IsChild(mainForm.Handle, hWndFocus))
				{
					RestorePreviousTopMostForm(hWndFocus);
				}
			}
			else if (m.Msg == Win32.WM_LBUTTONDOWN ||
				m.Msg == Win32.WM_LBUTTONDBLCLK ||
				m.Msg == Win32.WM_RBUTTONDOWN ||
				m.Msg == Win32.WM_NCLBUTTONDOWN || 
				m.Msg == Win32.WM_NCLBUTTONDBLCLK)
			{
				isMyChildForm = RestorePreviousTopMostForm(m.HWnd);
				if (!isMyChildForm)
				{
					// A click elsewhere looks at the clicked window's root styles; the chain
					// closes unless that window is both topmost and a tool window.
					int exStyle = Win32.GetWindowLong(Win32.GetAncestor(m.HWnd, Win32.GA_ROOT), Win32.GWL_EXSTYLE);
					if ((exStyle & 0x8) != 0x8 || // WS_EX_TOPMOST
						(exStyle & 0x80) != 0x80) // WS_EX_TOOLWINDOW
					{
						CloseAllPopups();
						isMyChildForm = true;
					}
				}
			}

			// A DialogResult other than None closes the chain unless the message was classified
			// above; OK and Yes post, other results cancel.
			if (!isMyChildForm && DialogResult != DialogResult.None)
			{
				ItemClicked(null, DialogResult == DialogResult.OK || DialogResult == DialogResult.Yes, true);
			}

			// Always false, so every message is still dispatched; the filter only observes.
			return false;
		}
		#endregion IMessageFilter Related Members
	}
	//--------------------------------------------------------------------
}
