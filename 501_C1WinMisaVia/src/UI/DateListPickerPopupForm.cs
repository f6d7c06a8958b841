/*
 * Shows a date-list drop-down in a borderless top-level popup window and closes it when input or
 * focus goes elsewhere. OpenPopup shows the window; OnVisibleChanged then lays out the owner's
 * drop-down pane, centers the popup on the owner's content element and clamps it to the screen.
 * While the popup is active it installs itself as an application message filter, tracked in the
 * static _topForm, so clicks and focus changes elsewhere close it. Every close path runs
 * ClosePopupInt with Freeze set, so OnDeactivate does not start a second close, and restores the
 * parent's TopMost flag if OpenPopup cleared it. The nested view commits a picked date to the
 * owner and closes the drop-down.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Framework;
using C1.Util;
using C1.Util.Win;

namespace C1.Win.MisaVia.UI
{
	internal class DateListPickerPopupForm : Form, IMessageFilter
	{
		private DateListPicker _ownerDropDown;
		private Form _topMostParentForm;
		private XView _xView;
		/// <summary>
		/// Set only while a close is running, so that the deactivation caused by hiding the window
		/// is ignored by OnDeactivate.
		/// </summary>
		private bool _freeze;

		/// <summary>
		/// The popup that currently has the message filter installed; it is shared by all
		/// instances, so only one popup is tracked at a time.
		/// </summary>
		static DateListPickerPopupForm _topForm;

		public DateListPickerPopupForm(DateListPicker ownerMonthPicker)
		{
			_ownerDropDown = ownerMonthPicker;

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Opaque, true);

			// Form properties
			KeyPreview = true;
			StartPosition = FormStartPosition.Manual;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;

			// XView as a client control
			_xView = new DateListPickerPopupXView(this);
			_xView.BorderStyle = BorderStyle.None;
			_xView.Cursor = Cursors.Default;
			_xView.ScrollBars = ScrollBars.None;
			// The view draws the owner's drop-down pane directly, and Dispose clears this link
			// again.
			_xView.Element = _ownerDropDown.DropDownPane;
			_xView.Dock = DockStyle.None;
			_xView.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			XView ownerHost = _ownerDropDown.HostControl as XView;
			if (ownerHost != null)
			{
				_xView.TextRenderingHint = ownerHost.TextRenderingHint;
				_xView.Font = ownerHost.Font;
			}

			Controls.Add(_xView);
		}
		internal DateListPicker OwnerDropDown
		{
			get
			{
				return _ownerDropDown;
			}
		}
		private bool Freeze
		{
			get
			{
				return _freeze;
			}
			set
			{
				_freeze = value;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The filter is removed only by the instance that installed it, which keeps
				// another open popup's filter in place.
				if (_topForm == this)
					DetachMessageFilter();
				if (_xView != null && _xView.Element != null)
					_xView.Element = null;
			}
			base.Dispose(disposing);
		}
		protected void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			// Adds 2 pixels per side for the border drawn in OnPaint. Example: owner at X=100,
			// Y=200, 80x20 and content 120x60 give a 124x64 popup at x = 100 - (124-80)/2 = 78 and
			// y = 200 - 32 + 10 = 178, both then clamped to the screen of the host control.
			width += 4;
			height += 4;

			Rectangle screenBounds = Screen.FromControl(_ownerDropDown.HostControl).Bounds;
			// The popup is never narrower than the owner's content element.
			if (width < ownerBounds.Width)
				width = ownerBounds.Width;
			// position on the monitor
			x = ownerBounds.X - (width - ownerBounds.Width) / 2;
			y = ownerBounds.Top - height / 2 + ownerBounds.Height / 2;
			if (x < screenBounds.Left)
				x = screenBounds.Left;
			else if (x + width > screenBounds.Right)
				x = screenBounds.Right - width;
			if (y < screenBounds.Top)
				y = screenBounds.Top;
			else if (y + height > screenBounds.Bottom)
				y = screenBounds.Bottom - height;
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled)
			{
                // Runs after the base handler, so the key is handled only if nothing earlier set
                // Handled.
                if (e.KeyData == Keys.F4 || (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up))
                {
                    e.Handled = true;
                    ClosePopup();
                }
			}
		}
		/// <include file='Doc/ComboBox.xml' path='doc/sevecentXPCheck/*'/>
		internal static bool IsWinXPOrBetter
		{
			get
			{
				Version v = Environment.OSVersion.Version;
				// True for major version above 5, or for 5 when the minor version is at least 1
				// and MajorRevision is at least 1; for example 6.0 gives true and 5.1 with
				// MajorRevision 0 gives false.
				return (v.Major > 5 || (v.Major == 5 && v.Minor >= 1 && v.MajorRevision >= 1));
			}
		}
		/// <include file='Doc/ComboBox.xml' path='doc/CreateParams/*'/>
		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand,
					 Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ClassStyle |= 0x00000800; // CS_SAVEBITS
				if (IsWinXPOrBetter)
					cp.ClassStyle |= 0x00020000; // CS_DROPSHADOW
				cp.Style |= 0x04000000; // WS_CLIPSIBLINGS
                cp.ExStyle |= 0x00000080; // WS_EX_TOOLWINDOW
				return cp;
			}
		}

		/// <include file='Doc/ComboBox.xml' path='doc/CreateHandle/*'/>
		protected override void CreateHandle()
		{
			base.CreateHandle();
			// Detaching from any parent window keeps the popup a top-level window, so it can
			// extend past the owner's form.
			Win32.SetParent(Handle, IntPtr.Zero);
			Message msg = Message.Create(Handle, 0x0007, IntPtr.Zero, IntPtr.Zero);
			DefWndProc(ref msg);
		}
		/// <include file='Doc/ComboBox.xml' path='doc/OnPaint/*'/>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Draw a 3d border.
			Rectangle r = ClientRectangle;
			int left = r.X;
			int top = r.Y;
			int right = left + r.Width - 1;
			int bottom = top + r.Height - 1;

			Graphics g = e.Graphics;
			Pen borderPen = SystemPens.Window;
			// The inner rectangle is drawn in the window color one pixel inside the outer dark
			// frame, and the four 1x1 rectangles mark the corners that CutOffCorners clips away.
			g.DrawRectangle(borderPen, left + 1, top + 1, right - left - 2, bottom - top - 2);
			borderPen = SystemPens.ControlLight;
			g.DrawRectangle(borderPen, left, top, 1, 1);
			g.DrawRectangle(borderPen, right - 1, top, 1, 1);
			g.DrawRectangle(borderPen, left, bottom - 1, 1, 1);
			g.DrawRectangle(borderPen, right - 1, bottom - 1, 1, 1);
			borderPen = SystemPens.ControlDarkDark;
			g.DrawRectangle(borderPen, left, top, right - left, bottom - top);
		}
		/// <include file='Doc/ComboBox.xml' path='doc/OnVisibleChanged/*'/>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Hiding only informs the owner; the positioning below runs only when the popup
			// becomes visible.
			if (!Visible)
			{
				_ownerDropDown.OnCloseUp();
				return;
			}

			XView hostControl = _ownerDropDown.HostControl as XView;

			Rectangle bounds = hostControl.GetBounds(_ownerDropDown.ContentElement);
			bounds = hostControl.RectangleToScreen(bounds);

			int screenX = 0, screenY = 0;
			int popupWidth = 0, popupHeight = 0;

			Element ownerRootElement = _xView.Element;
			using (Graphics g = _xView.CreateGraphics())
			{
				// The pane must be laid out before its Width and Height are read, otherwise the
				// popup would be sized from stale values.
				ownerRootElement.Layout(g);
			}
			popupWidth = ownerRootElement.Width;
			popupHeight = ownerRootElement.Height;
			UpdatePopupLocation(ref screenX, ref screenY, ref popupWidth, ref popupHeight, bounds);

			SetBounds(screenX, screenY, popupWidth, popupHeight);
			// The view is inset 2 pixels on every side so that the border painted in OnPaint stays
			// visible around it.
			_xView.SetBounds(2, 2, popupWidth - 4, popupHeight - 4);
			// The pane is stretched to the view's client width, because UpdatePopupLocation may
			// have widened the popup to the owner's width.
			_xView.Element.Width = _xView.ClientSize.Width;
			CutOffCorners();

			_xView.CheckHover();
		}

		#region WndProc
		/// <include file='Doc/ComboBox.xml' path='doc/WndProc/*'/>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand,
				 Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case 0x001F: // WM_CANCELMODE
					CloseAllPopups();
					break;
				case 0x112: //WM_SYSCOMMAND
					{
						int wPar = m.WParam.ToInt32();
						// Both system-command values are swallowed here; only SC_CLOSE is first
						// forwarded to the parent form, so the popup window itself never closes
						// through this route.
						if (wPar == 0xF060 || wPar == 0xF0A0)
						{
							if (wPar == 0xF060) // SC_CLOSE
							{
								Form f = GetParentForm();
								if (f != null)
									Win32.SendMessage(f.Handle, m.Msg, m.WParam, IntPtr.Zero);
							}
							m.Result = IntPtr.Zero;
							return; // Do not pass this message to DefWndProc
						}
					}
					break;
			}

			base.WndProc(ref m);
			switch (m.Msg)
			{
				case 33: //WM_MOUSEACTIVATE
					// These results are set after base.WndProc so they override the default
					// handling; the popup does not take activation on a click, and every point is
					// reported as client area.
					m.Result = (IntPtr)0x0003; // MA_NOACTIVATE
					break;
				case 0x0084: // WM_NCHITTEST
					m.Result = (IntPtr)0x0001; // HTCLIENT
					break;
			}
		}
		#endregion WndProc
		/// <include file='Doc/ComboBox.xml' path='doc/OnDeactivate/*'/>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (!Freeze)
			{
				Form activeForm = Form.ActiveForm;
				Form parentForm = GetParentForm();
				// Activation moving to another popup or to the parent form keeps the popup open;
				// any other form closes it.
				if (!(activeForm is DateListPickerPopupForm) && activeForm != parentForm)
					CloseAllPopups();
			}
		}

		internal void OpenPopup()
		{
			Form form = GetParentForm();
			if (form == null)
				return;

			// Any popup that is already open, including one belonging to another picker, is closed
			// before this one is shown.
			if (_topForm != null)
				_topForm.CloseAllPopups(form);

			if (form.TopMost)
			{
				_topMostParentForm = form;
				// The parent's TopMost flag is remembered in _topMostParentForm and set back by
				// ClosePopupInt.
				form.TopMost = false; // to be able activate xView
			}

			DialogResult = DialogResult.None;
			Visible = true;
			ActivateForm();
			// in some cases TopMost is changed by Windows to false - just repeat again
			TopMost = true;
		}

		internal void ClosePopup()
		{
			Form form = GetParentForm();
			// Focus goes back to the parent form before hiding, so focus does not move to an
			// unrelated window when the popup disappears.
			if (form != null && form.CanFocus)
				form.Focus();

			bool oldFreeze = Freeze;
			Freeze = true;
			ClosePopupInt();
			Freeze = oldFreeze;
			// Passing true also focuses the parent form after the popup is gone.
			ActivateMainForm(true);
		}

		internal void ClosePopupWithoutActivation()
		{
			bool oldFreeze = Freeze;
			Freeze = true;
			ClosePopupInt();
			Freeze = oldFreeze;
		}

		private void ClosePopupInt()
		{
			if (_topForm == this)
				DetachMessageFilter();
			Visible = false;

			// The flag is restored only while the parent still has a window handle.
			if (_topMostParentForm != null && _topMostParentForm.IsHandleCreated)
				_topMostParentForm.TopMost = true;
			_topMostParentForm = null;
		}

		internal void CutOffCorners()
		{
			UpdateBounds();
			int w = ClientSize.Width;
			int h = ClientSize.Height;

			// The outline trims one or two pixels at each corner; applying it as the window Region
			// makes those pixels transparent, matching the rounded border drawn in OnPaint.
			GraphicsPath path = new GraphicsPath();
			path.AddLines(new Point[] {
					new Point(0, 1),
					new Point(1, 0),
					new Point(w - 1, 0),
					new Point(w, 1),
					new Point(w, h - 2),
					new Point(w - 2, h),
					new Point(2, h),
					new Point(0, h - 2),
					new Point(0, 1) });
			Region = new Region(path);
			path.Dispose();
		}
		internal void CloseAllPopups()
		{
			bool oldFreeze = Freeze;
			Freeze = true;
			ClosePopupInt();
			Freeze = oldFreeze;
		}

		private void CloseAllPopups(Form formToBeActivated)
		{
			Form form = GetParentForm();
			if (form != null && form.CanFocus)
				form.Focus();

			bool oldFreeze = Freeze;
			Freeze = true;
			ClosePopupInt();
			Freeze = oldFreeze;

			// get the form we are going to show to be activated after our closing
			if (formToBeActivated != null && formToBeActivated is DateListPickerPopupForm)
				ActivateForm();
		}
		private void ActivateForm()
		{
			// The filter is installed before focus moves, so later clicks elsewhere are already
			// watched.
			AttachMessageFilter();
			BringToFront();
			ActivateMainForm(false);
			if (_xView.CanFocus)
				_xView.Focus();
		}
		private void ActivateMainForm(bool doFocus)
		{
			Form parentForm = GetParentForm();
			if (parentForm != null)
			{
				if (Form.ActiveForm != parentForm)
					Win32.SendMessage(parentForm.Handle, 0x0086/*WM_NCACTIVATE*/, (IntPtr)1, IntPtr.Zero);
				if (doFocus && parentForm.CanFocus)
					parentForm.Focus();
				if (parentForm.AllowTransparency)
					parentForm.Invalidate();
			}
		}
		internal Form GetParentForm()
		{
			Control owner = _ownerDropDown.HostControl;
			if (owner == null)
				return null;
			// Returns null when the owner has no host control or the host is not placed on a form.
			return owner.FindForm();
		}

		#region Message Filtering

		private void AttachMessageFilter()
		{
			Application.AddMessageFilter(this);
			_topForm = this;
		}

		private void DetachMessageFilter()
		{
			Application.RemoveMessageFilter(this);
			_topForm = null;
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand,
		  Unrestricted = true)]
		public bool PreFilterMessage(ref Message m)
		{
			// The method always returns false below, so the filter only watches messages and never
			// stops them from being dispatched.
			bool returnValue = false;
			if (m.Msg == 0x000F)//WM_PAINT
			{
				IntPtr wnd = Win32.GetFocus();
				// When focus has moved outside this popup's child windows, the focused window
				// decides whether the popup closes.
				if (!Win32.IsChild(Handle, wnd))
					ClosePopupIfOtherWindowHasFocus(wnd);
			}
			else if (m.Msg == 0x0201 || m.Msg == 0x0203 || m.Msg == 0x0204 || m.Msg == 0xA1 || m.Msg == 0xA3)
			{
				returnValue = ClosePopupIfOtherWindowHasFocus(m.HWnd);
				if (!returnValue)
				{
					// The target is not this popup, another popup or the parent form; its ancestor
					// keeps the popup open only if its extended style has both the topmost and
					// tool-window bits, as this popup's own CreateParams gives it.
					int wndStyle = Win32.GetWindowLong(Win32.GetAncestor(m.HWnd, 2), -20/*GWL_EXSTYLE*/);
					if ((wndStyle & 8/*WS_EX_TOPMOST*/) != 8 || (wndStyle & 128/*WS_EX_TOOLWINDOW*/) != 128)
					{
						CloseAllPopups();
						returnValue = true;
					}
				}
			}
			// A DialogResult other than None, seen while the message was not handled above, closes
			// the popup and then runs ActivateForm again.
			if (!returnValue && DialogResult != DialogResult.None)
			{
				Form parentForm = GetParentForm();
				if (parentForm != null && parentForm.CanFocus)
					parentForm.Focus();
				bool oldFreeze = Freeze;
				Freeze = true;
				ClosePopupInt();
				Freeze = oldFreeze;
				ActivateForm();
			}
			return false;
		}
		private bool ClosePopupIfOtherWindowHasFocus(IntPtr focusedWindow)
		{
			bool returnValue = false;
			// A zero handle, or a window that belongs to no control, yields false, which leaves
			// the decision to the caller.
			if (focusedWindow != IntPtr.Zero)
			{
				Form containerForm = null;
				Control owner = Control.FromChildHandle(focusedWindow);
				if (owner != null)
				{
					containerForm = owner.FindForm();
					// A window inside this popup counts as handled, and the popup stays open.
					if (containerForm == this)
						returnValue = true;
					else if (containerForm is DateListPickerPopupForm || containerForm == GetParentForm())
					{
						if (containerForm != this || owner != this)
							CloseAllPopups(containerForm);
						returnValue = true;
					}
				}
			}
			return returnValue;
		}
		#endregion Message Filtering

		class DateListPickerPopupXView : XView
		{
			DateListPickerPopupForm _form;
			public DateListPickerPopupXView(DateListPickerPopupForm form)
			{
				_form = form;
			}
			protected override void OnMouseUp(MouseEventArgs e)
			{
				// The drop-down closes before the date is reported, and the captured element is
				// cleared before the base handler sees the mouse-up.
				_form.OwnerDropDown.IsDroppedDown = false;
				var de = CapturedElement as DateElement;
				if (de != null)
				{
					_form.OwnerDropDown.OnUserChangedCurrentDate(de.Date);
					CapturedElement = null;
				}
				base.OnMouseUp(e);
			}
			protected override void OnKeyPress(KeyPressEventArgs e)
			{
				base.OnKeyPress(e);
				if (!e.Handled)
				{
					// Character code 13 closes the drop-down and commits the hovered date, if any;
					// code 27 only closes it.
					if (e.KeyChar == 13)
					{
						_form.OwnerDropDown.IsDroppedDown = false;
						var de = HoveredElement as DateElement;
						if (de != null)
						{
							_form.OwnerDropDown.OnUserChangedCurrentDate(de.Date);
						}
						e.Handled = true;
					}
					else if (e.KeyChar == 27)
					{
						_form.OwnerDropDown.IsDroppedDown = false;
						e.Handled = true;
					}
				}
			}
		}
	}
}
