/*
 * Shows a borderless popup window that hosts an XView displaying the owner drop-down's pane,
 * placed beside the owner's content element and kept inside the screen working area. Popups can
 * nest: a popup's parent is the form that contains its host control, the parent records the popup
 * in _childForm, and the close routines walk down through children and up through ancestors. The
 * static _topForm is the popup that currently has the application message filter registered, and
 * PreFilterMessage uses paint and mouse-down messages to close popups when focus or clicks land
 * elsewhere. Closing posts or cancels changes through the owner drop-down, which destroys the form
 * once it is no longer dropped down. Behaviour options and re-entrancy guards (ClosingUp,
 * InternalResizing, InternalFocusMovement) share one BitVector32.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Security.Permissions;
using System.Collections.Specialized;

using C1.Util.Win;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	#region _BasePopupForm

	/// <summary>
	/// Abstract: subclasses supply the hosted view through CreateXView. Implements IMessageFilter
	/// so the innermost open popup can watch the thread's messages.
	/// </summary>
	internal abstract class BasePopupForm : Form, IMessageFilter
	{
		#region Public

			#region Construction

		/// <summary>
		/// Opaque means the background is not erased, so OnPaint and the view cover every pixel.
		/// The abstract CreateXView is called from here, so a subclass override runs before that
		/// subclass's constructor body. The view is anchored instead of docked because its bounds
		/// are set by hand in OnVisibleChanged.
		/// </summary>
		public BasePopupForm(XInputDropDown ownerDropDown)
		{
			_ownerDropDown = ownerDropDown;

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Opaque, true);
			KeyPreview = true;
			StartPosition = FormStartPosition.Manual;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			if (!ownerDropDown.CustomStyle)
			{
				RoundedCorners = true;
				HasShadow = true;
			}

			_xView = CreateXView();
			_xView.BorderStyle = BorderStyle.None;
			_xView.Cursor = Cursors.Default;
			_xView.ScrollBars = ScrollBars.None;
			_xView.Element = _ownerDropDown.DropDownPane;
			_xView.Dock = DockStyle.None;
			_xView.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			_xView.SizeChanged += new EventHandler(XView_SizeChanged);
			XView baseXView = _ownerDropDown.HostControl as XView;
			if (baseXView != null)
			{
				_xView.TextRenderingHint = baseXView.TextRenderingHint;
				_xView.Font = baseXView.Font;
			}
			Controls.Add(_xView);
		}

		/// <summary>
		/// The check keeps the shared _topForm intact when a popup that does not hold the filter is
		/// disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_topForm == this)
				DetachMessageFilter();
			base.Dispose(disposing);
		}

			#endregion

			#region Variables

		/// <summary>
		/// Shared by all popups; set by AttachMessageFilter and cleared to null by
		/// DetachMessageFilter.
		/// </summary>
		private static BasePopupForm _topForm = null;

		private XInputDropDown _ownerDropDown;
		/// <summary>
		/// Nested popup opened from this one; set by the child's OpenPopup and cleared whenever
		/// that child closes.
		/// </summary>
		private BasePopupForm _childForm;
		/// <summary>
		/// Lives only between SetInternalFocusMovement and ResetInternalFocusMovement and lists
		/// forms whose flag was already set, so the reset leaves them set.
		/// </summary>
		private ArrayList _formsWithIFC;
		private XView _xView;

			#endregion

			#region Properties

		internal static BasePopupForm TopForm
		{
			get
			{
				return _topForm;
			}
			set
			{
				_topForm = value;
			}
		}

		internal XInputDropDown OwnerDropDown
		{
			get
			{
				return _ownerDropDown;
			}
		}

		internal XView XView
		{
			get
			{
				return _xView;
			}
		}

			#endregion

			#region Lifetime management

		internal abstract XView CreateXView();

			#endregion

		#endregion

		#region Protected

			#region Flags

		private const int FLAG_AlwaysPostChanges			= 0x0001;
		private const int FLAG_ClosingUp					= 0x0002;
		private const int FLAG_Focusable					= 0x0004;
		private const int FLAG_HasShadow					= 0x0008;
		private const int FLAG_InternalFocusMovement		= 0x0010;
		private const int FLAG_InternalHotChange			= 0x0020;
		private const int FLAG_InternalResizing				= 0x0040;
		private const int FLAG_NoCancelOnEscape				= 0x0080;
		private const int FLAG_NoHideOnItemClick			= 0x0100;
		private const int FLAG_NoPostOnEnter				= 0x0200;
		private const int FLAG_PlainBorders					= 0x0800;
		private const int FLAG_RoundedCorners				= 0x1000;

		/// <summary>
		/// Indexing with a mask reads or writes that mask's bits; every FLAG_ constant is a single
		/// distinct bit.
		/// </summary>
		private BitVector32 _flags = new BitVector32(0);

			#endregion

			#region Messages

		private const int WM_SETFOCUS						= 0x0007;
		private const int WM_PAINT							= 0x000F;
		private const int WM_CANCELMODE						= 0x001F;
		private const int WM_NCLBUTTONDOWN					= 0x00A1;
		private const int WM_NCLBUTTONDBLCLK				= 0x00A3;
		private const int WM_LBUTTONDOWN					= 0x0201;
		private const int WM_LBUTTONDBLCLK					= 0x0203;
		private const int WM_RBUTTONDOWN					= 0x0204;
		private const int SC_KEYMENU						= 0xF100;

			#endregion

			#region Properties

		internal bool AlwaysPostChanges
		{
			get
			{
				return _flags[FLAG_AlwaysPostChanges];
			}
			set
			{
				_flags[FLAG_AlwaysPostChanges] = value;
			}
		}

		internal bool ClosingUp
		{
			get
			{
				return _flags[FLAG_ClosingUp];
			}
			set
			{
				_flags[FLAG_ClosingUp] = value;
			}
		}

		internal bool Focusable
		{
			get
			{
				return _flags[FLAG_Focusable];
			}
			// CreateParams reads Focusable to choose child and no-activate styles, so the handle
			// is rebuilt, but only when the value actually changes.
			set
			{
				if (value != Focusable)
				{
					_flags[FLAG_Focusable] = value;
					RecreateHandle();
				}
			}
		}

		internal bool HasShadow
		{
			get
			{
				return _flags[FLAG_HasShadow];
			}
			set
			{
				_flags[FLAG_HasShadow] = value;
			}
		}

		internal bool InternalFocusMovement
		{
			get
			{
				return _flags[FLAG_InternalFocusMovement];
			}
			set
			{
				_flags[FLAG_InternalFocusMovement] = value;
			}
		}

		internal bool InternalHotChange
		{
			get
			{
				return _flags[FLAG_InternalHotChange];
			}
			set
			{
				_flags[FLAG_InternalHotChange] = value;
			}
		}

		internal bool InternalResizing
		{
			get
			{
				return _flags[FLAG_InternalResizing];
			}
			set
			{
				_flags[FLAG_InternalResizing] = value;
			}
		}

		internal bool NoCancelOnEscape
		{
			get
			{
				return _flags[FLAG_NoCancelOnEscape];
			}
			set
			{
				_flags[FLAG_NoCancelOnEscape] = value;
			}
		}

		internal bool NoHideOnItemClick
		{
			get
			{
				return _flags[FLAG_NoHideOnItemClick];
			}
			set
			{
				_flags[FLAG_NoHideOnItemClick] = value;
			}
		}

		internal bool NoPostOnEnter
		{
			get
			{
				return _flags[FLAG_NoPostOnEnter];
			}
			set
			{
				_flags[FLAG_NoPostOnEnter] = value;
			}
		}

		internal bool PlainBorders
		{
			get
			{
				return _flags[FLAG_PlainBorders];
			}
			set
			{
				_flags[FLAG_PlainBorders] = value;
			}
		}

		internal bool RoundedCorners
		{
			get
			{
				return _flags[FLAG_RoundedCorners];
			}
			set
			{
				_flags[FLAG_RoundedCorners] = value;
			}
		}

		/// <summary>
		/// Does nothing when the input panel is null. The right-to-left setting goes to both the
		/// view and its root element. A custom style set supplies an opaque drop-down background
		/// colour; otherwise the theme's popup colour is used.
		/// </summary>
		internal virtual void ApplyTheme()
		{
			GaldaZoPanel inputPanel = _ownerDropDown.InputComponent.InputPanel;
			if (inputPanel != null)
			{
				bool rtl = inputPanel.Rtl;
				_xView.RightToLeft = rtl ? RightToLeft.Yes : RightToLeft.No;
				_xView.Element.RightToLeft = rtl;

				if (inputPanel.CustomStyle)
				{
					XStyleSet styleSet = inputPanel.XStyleSet;
					BackColor = InputUtil.MakeOpaque(styleSet.InputStyle.ColorSet[StyleColor.DropDownBackground]);
					_ownerDropDown.DropDownPane.ApplyStyleSet(styleSet);
				}
				else
				{
					InputTheme.StyleSet styleSet = inputPanel.ThemeStyleSet;
					BackColor = styleSet.Theme.PopupBackColor;
					_ownerDropDown.DropDownPane.ApplyTheme(styleSet);
				}
			}
		}

		/// <summary>
		/// A subclass returns true after filling in all four values itself; false makes
		/// OnVisibleChanged lay out the root element and call UpdatePopupLocation.
		/// </summary>
		protected virtual bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			return false;
		}

		/// <summary>
		/// When non-null it is tiled behind the view in OnPaint, and a 2-pixel margin is reserved
		/// around the view.
		/// </summary>
		protected virtual Image PopupBackground
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Width and height arrive as the element's desired size; 4 is added for a 2-pixel frame on
		/// each side. Without side sticking in left-to-right mode, a popup at least as wide as the
		/// owner aligns left edges, and a narrower one aligns right edges: owner X=100, width 200,
		/// popup width 150 gives x=150. With side sticking it goes at Right+1, flips to the left
		/// side if it overflows, and is pinned to the screen's right edge if both sides fail.
		/// Right-to-left mirrors this.
		/// </summary>
		protected virtual void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			if (PlainBorders || PopupBackground != null)
			{
				width += 4;
				height += 4;
			}

			Rectangle workingArea = Screen.FromControl(GetHostControl()).WorkingArea;
			if (!_ownerDropDown.Rtl)
			{
				if (_ownerDropDown.StickPopupToSideBorder)
				{
					x = ownerBounds.Right + 1;
					if (x + width > workingArea.Right)
					{
						x = ownerBounds.Left - width - 1;
						if (x < workingArea.Left)
						{
							x = workingArea.Right - width;
						}
					}
				}
				else if (width >= ownerBounds.Width)
				{
					x = ownerBounds.X;
				}
				else
				{
					x = ownerBounds.Right - width;
				}
			}
			else
			{
				if (_ownerDropDown.StickPopupToSideBorder)
				{
					x = ownerBounds.Left - width - 1;
					if (x < workingArea.Left)
					{
						x = ownerBounds.Right + 1;
						if (x + width > workingArea.Right)
						{
							x = workingArea.Left;
						}
					}
				}
				else if (width >= ownerBounds.Width)
				{
					x = ownerBounds.Right - width;
				}
				else
				{
					x = ownerBounds.X;
				}
			}
			// Vertically, the default is below the owner, then above it if the bottom overflows:
			// working-area bottom 1000, owner top 880 and bottom 900, height 300 gives 900, then
			// 880-300=580. A side-stuck popup aligns its top with the owner and is shifted up,
			// then clamped to the top.
			if (_ownerDropDown.StickPopupToSideBorder)
			{
				y = ownerBounds.Top;
				if (y + height > workingArea.Bottom)
				{
					y = workingArea.Bottom - height;
				}
				if (y < workingArea.Top)
				{
					y = workingArea.Top;
				}
			}
			else
			{
				if (x + width > workingArea.Right)
				{
					x = workingArea.Right - width;
				}
				if (x < workingArea.Left)
				{
					x = workingArea.Left;
				}
				y = ownerBounds.Bottom;
				if (y + height > workingArea.Bottom)
				{
					y = ownerBounds.Top - height;
					if (y < workingArea.Top)
					{
						y = workingArea.Bottom - height;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the form wrapped around the view when the view changes size, moving the form left
		/// or up to stay on screen; the left and top edges win when the form is larger than the
		/// working area. The InternalResizing guard stops SetBounds from re-entering here and makes
		/// this skip the sizing done in OnVisibleChanged.
		/// </summary>
		private void XView_SizeChanged(object sender, EventArgs e)
		{
			if (!InternalResizing)
			{
				InternalResizing = true;
				int x = Bounds.X;
				int y = Bounds.Y;
				int width = _xView.Width;
				int height = _xView.Height;
				if (PlainBorders || PopupBackground != null)
				{
					width += 4;
					height += 4;
				}

				// check if the form fits current screen ok
				Rectangle workingArea = Screen.FromControl(GetHostControl()).WorkingArea;
				if (x + width > workingArea.Right)
				{
					x = workingArea.Right - width;
					if (x < workingArea.Left)
					{
						x = workingArea.Left;
					}
				}
				if (y + height > workingArea.Bottom)
				{
					y = workingArea.Bottom - height;
					if (y < workingArea.Top)
					{
						y = workingArea.Top;
					}
				}

				SetBounds(x, y, width, height);
				CutOffCorners();
				InternalResizing = false;
			}
		}

		/// <summary>
		/// Used to find the screen, the parent form and the owner bounds; subclasses may return a
		/// different control.
		/// </summary>
		protected virtual Control GetHostControl()
		{
			return _ownerDropDown.HostControl;
		}

		/// <summary>
		/// The four hooks below forward events to the owner drop-down so subclasses can intercept
		/// them.
		/// </summary>
		protected virtual void OnDroppedDown()
		{
			_ownerDropDown.OnDroppedDown();
		}

		protected virtual void OnPostChanges(Element clickedElement)
		{
			_ownerDropDown.OnPostChanges(clickedElement);
		}

		protected virtual void OnCancelChanges()
		{
			_ownerDropDown.OnCancelChanges();
		}

		protected virtual void OnCloseUp()
		{
			_ownerDropDown.OnCloseUp();
		}

		/// <summary>
		/// HasShadow and Focusable are read only here, when the handle is created. HasShadow's
		/// setter does not recreate the handle, so a change applies at the next creation.
		/// </summary>
		protected override CreateParams CreateParams
		{
            [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= 0x0800; // CS_SAVEBITS
                if (InputUtil.IsWinXPOrBetter && HasShadow)
                {
                    cp.ClassStyle |= (int)Win32.Constants.CS_DROPSHADOW;
                }
                cp.Style |= 0x04000000; // WS_CLIPSIBLINGS
                // A non-focusable popup is created as a no-activate child so clicks in it do not
                // take activation from the main form; CreateHandle then detaches it from any
                // parent. WS_EX_TOOLWINDOW keeps it off the taskbar, and PreFilterMessage tests
                // this bit.
                if (!Focusable)
                {
                    cp.Style |= 0x42000000; // WS_CHILD | WS_CLIPCHILDREN
                    cp.ExStyle |= 0x08000000; // WS_EX_NOACTIVATE
                }
                cp.ExStyle |= unchecked((int)0x0080); // WS_EX_TOOLWINDOW
                return cp;
            }
		}

		/// <summary>
		/// SetParent with a zero handle turns the new window into a top-level window. A focusable
		/// popup's default window procedure is sent a WM_SETFOCUS.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();
			Win32.SetParent(Handle, IntPtr.Zero);
			if (Focusable)
			{
				Message m = Message.Create(Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
				DefWndProc(ref m);
			}
			else
			{
				Parent = null;
			}
		}

		/// <summary>
		/// With plain borders, the whole client is cleared and a 1-pixel border is drawn at Width-1
		/// and Height-1 so the right and bottom lines fall inside. With neither option set, nothing
		/// is painted here and the view fills the client.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (PlainBorders)
			{
				InputStyle inputStyle = OwnerDropDown.InputStyle;
				e.Graphics.Clear(InputUtil.MakeOpaque(inputStyle.ColorSet[StyleColor.DropDownBackground]));
				Pen borderPen = new Pen(inputStyle.ColorSet[StyleColor.DropDownBorder]);
				e.Graphics.DrawRectangle(borderPen, 0, 0, Width-1, Height-1);
				borderPen.Dispose();
			}
			else
			{
				Image popupBackground = PopupBackground;
				if (popupBackground != null)
				{
					InputUtil.TileStretchImage(e.Graphics, popupBackground, 0, 0, Width, Height);
				}
			}
		}

		/// <summary>
		/// Hiding triggers OnCloseUp. Showing converts the owner's content bounds to screen
		/// coordinates and sizes the form. InternalResizing stays set across this so
		/// XView_SizeChanged ignores the form's own SetBounds calls. OnDroppedDown is skipped if
		/// the form was disposed in the meantime.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (IsDisposed)
				return;
			base.OnVisibleChanged(e);
			if (!Visible)
			{
				OnCloseUp();
				return;
			}

			XView baseXView = GetHostControl() as XView;
			Rectangle ownerBounds = baseXView.GetBounds(_ownerDropDown.ContentElement);
			ownerBounds = baseXView.RectangleToScreen(ownerBounds);

			int x = 0, y = 0, width = 0, height = 0;

			InternalResizing = true;
			if (!PreparePopupLocation(ref x, ref y, ref width, ref height, ownerBounds))
			{
				// We have to layout element explicitly NOW because we need its desired width & height.
				Element rootElement = _xView.Element;
				using (Graphics graphics = _xView.CreateGraphics())
					rootElement.Layout(graphics);
				width = rootElement.Width;
				height = rootElement.Height;
				UpdatePopupLocation(ref x, ref y, ref width, ref height, ownerBounds);
			}
			SetBounds(x, y, width, height);

			if (PlainBorders || PopupBackground != null)
			{
				_xView.SetBounds(2, 2, width - 4, height - 4);
			}
			else
			{
				_xView.SetBounds(0, 0, width, height);
			}
			CutOffCorners();
			InternalResizing = false;

			_xView.CheckHover();

			if (!IsDisposed)
			{
				OnDroppedDown();
			}
		}

		/// <summary>
		/// Size of the last region built by CutOffCorners; -1 forces the first build.
		/// </summary>
		private int _lastRegionWidth = -1;
		private int _lastRegionHeight = -1;

		/// <summary>
		/// WM_CANCELMODE closes this popup and every ancestor popup. Minimize and keyboard-menu
		/// system commands are swallowed, and a minimize is passed on to the main form.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_CANCELMODE:
					CloseAllPopups();
					break;
				case Win32.Constants.WM_SYSCOMMAND:
					int wParam = (int)m.WParam;
					if (wParam == Win32.Constants.SC_MINIMIZE || wParam == SC_KEYMENU)
					{
						if (wParam == Win32.Constants.SC_MINIMIZE)
						{
							// MSDN says "While the window is being minimized or maximized, 
							// a WM_ACTIVATE message is also sent to both windows."
							// However modal windows don't respond to WM_ACTIVATE message and stay maximized.
							// This is what the following line corrects.
							Form parentForm = GetMainForm();
							if (parentForm != null)
								Win32.SendMessage(parentForm.Handle, m.Msg, m.WParam, IntPtr.Zero);
						}
						m.Result = IntPtr.Zero;
						return;
					}
					break;
			}
			base.WndProc(ref m);
			// After default processing, mouse activation is answered with no-activate, and every
			// hit test reports client area, so no part of the frame acts as a border or caption.
			switch (m.Msg)
			{
				case Win32.Constants.WM_MOUSEACTIVATE:
					m.Result = (IntPtr)Win32.Constants.MA_NOACTIVATE;
					break;
				case Win32.Constants.WM_NCHITTEST:
					m.Result = (IntPtr)Win32.Constants.HTCLIENT;
					break;
			}
		}

		/// <summary>
		/// Hiding a popup can deactivate it, so nothing is done while ClosingUp is set. The chain
		/// closes only when activation moves to a form that is neither another popup nor the main
		/// form.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (!ClosingUp)
			{
				Form activeForm = Form.ActiveForm;
				Form mainForm = GetMainForm();
				if (!(activeForm is BasePopupForm) && activeForm != mainForm)
					CloseAllPopups();
			}
		}

		/// <summary>
		/// KeyPreview routes the view's keys here first. Enter posts through ItemClicked with
		/// forceToCloseThis set, so it closes even when NoHideOnItemClick is set. Escape (27)
		/// closes and cancels.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled)
			{
				if (e.KeyChar == '\r' && !NoPostOnEnter)
				{
					e.Handled = true;
					ItemClicked(null, true, false);
				}
				if (e.KeyChar == 27 && !NoCancelOnEscape)
				{
					e.Handled = true;
					ClosePopup(false);
				}
			}
		}

			#endregion

		#endregion

		#region Internal

		/// <summary>
		/// An open chain that this popup does not extend is closed first. Only the innermost popup
		/// keeps the message filter: the parent's filter is removed here, and ActivateForm attaches
		/// this one. Setting Visible runs the layout in OnVisibleChanged.
		/// </summary>
		internal void OpenPopup()
		{
			if (IsDisposed)
				return;

			Form parentForm = GetParentForm();
			if (_topForm != null && _topForm != parentForm)
				_topForm.CloseAllPopups(parentForm);

			BasePopupForm parentPopupForm = parentForm as BasePopupForm;
			if (parentPopupForm != null)
			{
				parentPopupForm._childForm = this;
				if (parentPopupForm == _topForm) // topmost message filter should belong to inner parent
					parentPopupForm.DetachMessageFilter();
			}

			DialogResult = DialogResult.None;

			Visible = true;

			if (!IsDisposed)
			{
				ActivateForm();
				TopMost = true;
			}
		}

		internal void ClosePopup()
		{
			ClosePopup(AlwaysPostChanges);
		}

		/// <summary>
		/// The owner's ClosingUp flag covers the whole close. Focus returns to the parent form
		/// first when that form can take it. A non-focusable parent popup is instead passed on so
		/// it is marked during the hide. Afterwards the parent popup is reactivated, which restores
		/// its filter, or the main form is activated and focused.
		/// </summary>
		internal void ClosePopup(bool doPost)
		{
			_ownerDropDown.ClosingUp = true;

			Form parentForm = GetParentForm();
			BasePopupForm parentPopupForm = parentForm as BasePopupForm;
			BasePopupForm nonFocusableForm = null;
			if (parentForm != null && parentForm.CanFocus && (parentPopupForm == null || parentPopupForm.Focusable))
				parentForm.Focus();
			else if (parentPopupForm != null && !parentPopupForm.Focusable)
				nonFocusableForm = parentPopupForm;

			ClosePopupInt(null, doPost, nonFocusableForm);

			if (parentPopupForm != null)
			{
				parentPopupForm._childForm = null;
				parentPopupForm.ActivateForm();
			}
			else
				ActivateMainForm(true);

			_ownerDropDown.ClosingUp = false;
		}

		/// <summary>
		/// Returns true after handling a window in this popup, another popup or the main form, or a
		/// window that belongs to no WinForms control (which closes everything). Returns false for
		/// a zero handle or for a control in some other form. The chain is closed down to another
		/// popup or the main form, except when focus is exactly the owner's focusable control
		/// inside the focusable form.
		/// </summary>
		private bool ClosePopupIfOtherWindowHasFocus(IntPtr focusedWindow)
		{
			bool formToBeClosed = false;
			if (focusedWindow != IntPtr.Zero)
			{
				Control focusedControl = Control.FromChildHandle(focusedWindow);
				if (focusedControl != null)
				{
					Form focusedForm = focusedControl.FindForm();
					if (focusedForm == this)
					{
						formToBeClosed = true;
					}
					else if (focusedForm is BasePopupForm || focusedForm == GetMainForm())
					{
						if (focusedForm != GetFocusableForm() || focusedControl != _ownerDropDown.GetFocusableControl())
							CloseAllPopups(focusedForm);			
						formToBeClosed = true;
					}
				}
				else
				{
					CloseAllPopups();
					formToBeClosed = true;
				}
			}
			return formToBeClosed;
		}

		/// <summary>
		/// Closes like ClosePopup() but leaves focus and activation where they are.
		/// </summary>
		internal void ClosePopupWithoutActivation()
		{
			_ownerDropDown.ClosingUp = true;
			ClosePopupInt(null, AlwaysPostChanges, null);
			_ownerDropDown.ClosingUp = false;
		}

		/// <summary>
		/// Closes this popup, then each ancestor popup, each with its own AlwaysPostChanges,
		/// clearing each parent's child link, and stops at the first parent that is not a popup.
		/// </summary>
		internal void CloseAllPopups()
		{
			BasePopupForm form = this;
			while (true)
			{
				form.ClosePopupInt(null, form.AlwaysPostChanges, null);
				form = form.GetParentForm() as BasePopupForm;
				if (form == null)
					break;
				form._childForm = null;
			}
		}

		/// <summary>
		/// Closes upward until it reaches formToBeActivated or one of that form's ancestor popups,
		/// which stays open and is activated. For a chain main→A→B→C where this is C and the target
		/// is B, only C closes and B is activated. A target that is not a popup closes the whole
		/// chain.
		/// </summary>
		private void CloseAllPopups(Form formToBeActivated)
		{
			// We have to move focus to main form explicitly before closing popups because 
			// the popup form below manipulates XView.TopForm internally.

			Form mainForm = GetMainForm();
			if (mainForm != null && mainForm.CanFocus && !mainForm.ContainsFocus)
			{				
				SetInternalFocusMovement();
				mainForm.Focus();
				ResetInternalFocusMovement();
			}

			BasePopupForm form = this;
			bool eof;
			do
			{
				eof = false;
				form.ClosePopupInt(null, form.AlwaysPostChanges, null);
				form = form.GetParentForm() as BasePopupForm;
				if (form != null)
				{
					form._childForm = null;
					for (BasePopupForm targetForm = formToBeActivated as BasePopupForm; targetForm != null; targetForm = targetForm.GetParentForm() as BasePopupForm)
					{
						if (form == targetForm)
						{ 
							eof = true;
							break;
						}
					}
				}
				else
				{
					eof = true;
				}
			}
			while (!eof);

			if (formToBeActivated != null)
				if (form != null)
					form.ActivateForm();
				else
					ActivateMainForm(true);
		}

		/// <summary>
		/// The ClosingUp guard turns re-entrant calls into no-ops. The innermost child closes
		/// first, then the filter is released, the form is hidden (which raises OnCloseUp), and
		/// changes are posted or cancelled. If the owner is no longer dropped down, the pane is
		/// detached from the view before the owner destroys the form.
		/// </summary>
		private void ClosePopupInt(Element clickedElement, bool doPost, BasePopupForm nff)
		{
			if (!ClosingUp)
			{
				ClosingUp = true;

				if (_childForm != null)
				{
					_childForm.ClosePopupInt(null, _childForm.AlwaysPostChanges, null);
					_childForm = null;
				}

				if (_topForm == this)
					DetachMessageFilter();

				if (nff == null)
				{
					Visible = false;
				}
				else
				{
					nff.SetInternalFocusMovement(); // without it main form gets a focus
					Visible = false;
					nff.ResetInternalFocusMovement();
				}

				if (doPost)
				{
					OnPostChanges(clickedElement);
				}
				else
				{
					OnCancelChanges();
				}

				if (!_ownerDropDown.IsDroppedDown)
				{
					// Detach Element
					_xView.Element = null;
					_ownerDropDown.DestroyPopupForm();
				}

				ClosingUp = false;
			}
		}

		/// <summary>
		/// Posts when an element was clicked or AlwaysPostChanges is set; a popup with
		/// NoHideOnItemClick stays open.
		/// </summary>
		internal void ItemClicked(Element clickedElement)
		{
			ItemClicked(clickedElement, clickedElement != null || AlwaysPostChanges, false);
		}

		/// <summary>
		/// This popup closes with the clicked element and doPost. Ancestors then close with no
		/// element and their own AlwaysPostChanges, up to the first ancestor with
		/// NoHideOnItemClick, which is activated. If no such ancestor exists, the main form is
		/// activated.
		/// </summary>
		internal void ItemClicked(Element clickedElement, bool doPost, bool forceToCloseThis)
		{
			// NoHideOnItemClick and coming from outside
			if (!forceToCloseThis && NoHideOnItemClick)
				return;

			Form mainForm = GetMainForm();
			if (mainForm != null && mainForm.CanFocus && !mainForm.ContainsFocus)
			{				
				SetInternalFocusMovement();
				mainForm.Focus();
				ResetInternalFocusMovement();
			}

			BasePopupForm form = this;
			do
			{
				form.ClosePopupInt(clickedElement, doPost, null);
				doPost = form.AlwaysPostChanges;
				clickedElement = null;
				form = form.GetParentForm() as BasePopupForm;
				if (form == null)
					break;
				form._childForm = null;
			}
			while (!form.NoHideOnItemClick);

			if (form != null)
				form.ActivateForm();
			else
				ActivateMainForm(true);
		}

		/// <summary>
		/// UpdateBounds refreshes Width and Height from the real window before they are compared
		/// with the cached region size.
		/// </summary>
		internal void CutOffCorners()
		{
			UpdateBounds();

			if (RoundedCorners)
			{
				int width = Width;
				int height = Height;
				if (width != _lastRegionWidth || height != _lastRegionHeight)
				{
					_lastRegionWidth = width;
					_lastRegionHeight = height;
					Region = InputUtil.CreatePopupRegion(width, height);
				}
			}
		}

		/// <summary>
		/// Marks this popup and every ancestor popup. Calls must be paired with
		/// ResetInternalFocusMovement on the same form and must not nest, because the list is
		/// replaced on each call.
		/// </summary>
		private void SetInternalFocusMovement()
		{
			_formsWithIFC = new ArrayList();
			BasePopupForm form = this;
			do
			{
				if (form.InternalFocusMovement)
					_formsWithIFC.Add(form);
				else
					form.InternalFocusMovement = true;
				form = form.GetParentForm() as BasePopupForm;
			}
			while (form != null);
		}

		/// <summary>
		/// Disposed forms are skipped because the focus change in between can close some of them.
		/// </summary>
		private void ResetInternalFocusMovement()
		{
			BasePopupForm form = this;
			do
			{
				if (!_formsWithIFC.Contains(form) && !form.IsDisposed)
					form.InternalFocusMovement = false;
				form = form.GetParentForm() as BasePopupForm;
			}
			while (form != null);
			_formsWithIFC = null;
		}

		/// <summary>
		/// Makes this popup the filter owner and brings it forward. The main form keeps an active
		/// caption, and focus moves into the view when this popup is focusable.
		/// </summary>
		private void ActivateForm()
		{
			AttachMessageFilter();
			BringToFront();
			ActivateMainForm(false);
			if (Focusable && _xView.CanFocus && !_xView.ContainsFocus)
			{				
				SetInternalFocusMovement();
				_xView.Focus();
				ResetInternalFocusMovement();
			}
		}

		/// <summary>
		/// A WM_NCACTIVATE with wParam 1 makes the main form draw its caption as active even though
		/// a popup holds activation.
		/// </summary>
		private void ActivateMainForm(bool doFocus)
		{
			Form mainForm = GetMainForm();
			if (mainForm != null)
			{
				if (Form.ActiveForm != mainForm)
					Win32.SendMessage(mainForm.Handle, Win32.Constants.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
				if (doFocus && mainForm.CanFocus && !mainForm.ContainsFocus)
				{
					SetInternalFocusMovement();
					mainForm.Focus();
					ResetInternalFocusMovement();
				}
				if (mainForm.AllowTransparency)
				{
					// We need WS_CLIPSIBLINGS bit reset for the main form to be redrawn
					// because of our unusual form hierarchy. So we have to invalidate 
					// the main form explicitly.
					mainForm.Invalidate();
				}
			}
		}

		/// <summary>
		/// Walks up past every popup parent; returns null when the host control is on no form.
		/// </summary>
		internal Form GetMainForm()
		{
			Form parentForm = GetParentForm();
			while (parentForm is BasePopupForm)
			{
				parentForm = ((BasePopupForm) parentForm).GetParentForm();
			}
			return parentForm;
		}

		/// <summary>
		/// Returns the nearest form, starting from this one, that is not a non-focusable popup;
		/// null only if the chain ends first.
		/// </summary>
		internal Form GetFocusableForm()
		{
			Form form = this;
			do
			{
				BasePopupForm popupForm = form as BasePopupForm;
				if (popupForm == null || popupForm.Focusable)
					return form;
				form = popupForm.GetParentForm();

			} while (form != null);
			return null;
		}

		/// <summary>
		/// For a nested popup this is the parent popup, because the host control lives in that
		/// popup's view.
		/// </summary>
		internal Form GetParentForm()
		{
			Control hostControl = GetHostControl();
			if (hostControl == null)
				return null;

			return hostControl.FindForm();
		}

		/// <summary>
		/// Registers on the calling thread's message loop and overwrites the shared _topForm.
		/// </summary>
		private void AttachMessageFilter()
		{
			Application.AddMessageFilter(this);
			BasePopupForm._topForm = this;
		}

		private void DetachMessageFilter()
		{
			Application.RemoveMessageFilter(this);
			BasePopupForm._topForm = null;
		}

		/// <summary>
		/// Always returns false, so every message is still dispatched normally. WM_PAINT serves as
		/// a frequent checkpoint: when focus lies outside the focusable form, the focused window is
		/// examined. On a mouse-down that the helper does not handle, any root window that lacks
		/// the topmost or tool-window bit closes the whole chain. Otherwise a DialogResult set on
		/// the form forces a close, posting for OK or Yes and cancelling otherwise.
		/// </summary>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted=true)]
		public bool PreFilterMessage(ref Message m)
		{
			if (IsDisposed)
				return false;

			bool closed = false;
			switch (m.Msg)
			{
				case WM_PAINT:
					Form focusableForm = GetFocusableForm();
					IntPtr focusedWindow = Win32.GetFocus();
					if (focusableForm == null || !Win32.IsChild(focusableForm.Handle, focusedWindow))
						ClosePopupIfOtherWindowHasFocus(focusedWindow);
					break;
				case WM_LBUTTONDOWN: // can happen on a child & parent popups & harmless for main form
				case WM_LBUTTONDBLCLK:
				case WM_RBUTTONDOWN:
				case WM_NCLBUTTONDOWN:
				case WM_NCLBUTTONDBLCLK:
					closed = ClosePopupIfOtherWindowHasFocus(m.HWnd);
					if (!closed)
					{
						IntPtr topHwnd = Win32.GetAncestor(m.HWnd, Win32.Constants.GA_ROOT);
						int extendedStyle = Win32.GetWindowLong(topHwnd, Win32.Constants.GWL_EXSTYLE);
						if ((extendedStyle & 0x0008) != 0x0008 || // WS_EX_TOPMOST
							(extendedStyle & 0x0080) != 0x0080)   // WS_EX_TOOLWINDOW
						{
							CloseAllPopups();
							closed = true;
						}
					}
					break;
			}
			if (!closed && DialogResult != DialogResult.None)
				ItemClicked(null, DialogResult == DialogResult.OK || DialogResult == DialogResult.Yes, true);
			return false;
		}
			
		#endregion
	}

	#endregion
}
