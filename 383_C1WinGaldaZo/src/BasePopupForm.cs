/*
 * Shows a borderless popup window that hosts an XView displaying the owner drop-down's pane,
 * places it beside its host control inside the screen working area, and closes it when clicks or
 * focus move elsewhere. Popups can nest: a popup's parent form is the form that holds its host
 * control, and a parent popup keeps a link to its open child. Closing walks these links, down
 * through children and up through ancestors. One static top form at a time is registered as an
 * application message filter, and its PreFilterMessage watches paints and mouse-downs to close the
 * chain. OpenPopup sets Visible, which makes OnVisibleChanged lay out and size the view before the
 * popup is activated. ClosePopupInt hides the form, restores a TopMost parent, then calls either
 * the post or the cancel callback.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Specialized;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;
using System.Security.Permissions;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Subclasses supply the hosted view through CreateXView and can override placement, background
	/// image, host control and the post and cancel callbacks.
	/// </summary>
	internal abstract class BasePopupForm : Form, IMessageFilter
	{
		/// <summary>
		/// Shared by every instance: the popup currently registered as message filter, set by
		/// AttachMessageFilter and cleared by DetachMessageFilter.
		/// </summary>
		static BasePopupForm		_topForm = null;
		IDropDownController			_ownerDropDown = null;
		/// <summary>
		/// Nested popup opened from this one; ClosePopupInt closes it before hiding this form.
		/// </summary>
		BasePopupForm				_childForm = null;
		/// <summary>
		/// Non-popup parent that was TopMost when this popup opened; ClosePopupInt sets TopMost on
		/// it again and clears this field.
		/// </summary>
		Form						_topMostParentForm = null;
		/// <summary>
		/// Filled by SetInternalFocusMovement with the forms whose flag was already set, so
		/// ResetInternalFocusMovement leaves those forms unchanged.
		/// </summary>
		ArrayList					_formsWithIFC = null;
		XView						_xView = null;
		/// <summary>
		/// Size of the last region built by CutOffCorners; -1 makes the first call always build a
		/// region.
		/// </summary>
		int _lastRegionWidth = -1, _lastRegionHeight = -1;

		BitVector32					_flags = new BitVector32(0);
		const int FLAG_AlwaysPostChanges = 0x00000001;
		const int FLAG_ClosingUp = 0x00000002;
		const int FLAG_Focusable = 0x00000004;			
		const int FLAG_InternalFocusMovement = 0x00000008;
		const int FLAG_InternalHotChange = 0x00000010;
		const int FLAG_InternalResizing = 0x00000020;
		const int FLAG_NoCancelOnEscape = 0x00000040;
		const int FLAG_NoHideOnItemClick = 0x00000080;
		const int FLAG_NoPostOnEnter = 0x00000100;
		const int FLAG_ParentFormIsTopMost = 0x00000200;
		const int FLAG_RoundedCorners = 0x00000400;

		// width and height for 'PopupBackground' should be the same
		private const int c_popupBackgroundOffset = 4;

		/// <summary>
		/// The view is anchored top-left and not docked, so its own size drives the form's size
		/// through XView_SizeChanged.
		/// </summary>
		public BasePopupForm(IDropDownController ownerDropDown)
		{
			_ownerDropDown = ownerDropDown;
			this.Font = _ownerDropDown.Font;
			// minimize flickering
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Opaque, true);
			
			this.KeyPreview = true;
			this.StartPosition = FormStartPosition.Manual;
			this.FormBorderStyle = FormBorderStyle.None;
			
			this.ShowInTaskbar = false;
			RoundedCorners = true;

			// x-view
			_xView = CreateXView();
			_xView.BorderStyle = BorderStyle.None;
			_xView.Cursor = Cursors.Default;
			_xView.ScrollBars = ScrollBars.None;
			_xView.Element = _ownerDropDown.DropDownPane;
			_xView.Dock = DockStyle.None;
			_xView.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			// Keeps the form's bounds in step whenever the view resizes outside OnVisibleChanged.
			_xView.SizeChanged += new EventHandler(XView_SizeChanged);

			// add the xview to the lining
			Controls.Add(_xView);
		}

		protected override void Dispose(bool disposing)
		{
			// A popup that is still the registered filter removes itself, so the application stops
			// routing messages to a disposed form and _topForm is cleared.
			if (_topForm == this)
				this.DetachMessageFilter();

			base.Dispose (disposing);
		}

		#region properties
		internal static BasePopupForm TopForm
		{
			get { return _topForm; }
			set { _topForm = value; }
		}
		internal IDropDownController OwnerDropDown
		{
			get { return _ownerDropDown; }
		}
		internal XView XView
		{
			get { return _xView; }
		}

		internal bool AlwaysPostChanges
		{
			get { return _flags[FLAG_AlwaysPostChanges]; }
			set { _flags[FLAG_AlwaysPostChanges] = value; }
		}

		internal bool ClosingUp
		{
			get { return _flags[FLAG_ClosingUp]; }
			set { _flags[FLAG_ClosingUp] = value; }
		}

		/// <summary>
		/// A change recreates the handle because CreateParams and CreateHandle both read this flag;
		/// setting the same value again does nothing.
		/// </summary>
		internal bool Focusable
		{
			get { return _flags[FLAG_Focusable]; }
			set
			{
				if (value != Focusable)
				{
					_flags[FLAG_Focusable] = value;
					this.RecreateHandle();
				}
			}
		}

		internal bool InternalFocusMovement
		{
			get { return _flags[FLAG_InternalFocusMovement]; }
			set { _flags[FLAG_InternalFocusMovement] = value; }
		}

		internal bool InternalHotChange
		{
			get { return _flags[FLAG_InternalHotChange]; }
			set { _flags[FLAG_InternalHotChange] = value; }
		}

		internal bool InternalResizing
		{
			get { return _flags[FLAG_InternalResizing]; }
			set { _flags[FLAG_InternalResizing] = value; }
		}

		internal bool NoCancelOnEscape
		{
			get { return _flags[FLAG_NoCancelOnEscape]; }
			set { _flags[FLAG_NoCancelOnEscape] = value; }
		}

		internal bool NoHideOnItemClick
		{
			get { return _flags[FLAG_NoHideOnItemClick]; }
			set { _flags[FLAG_NoHideOnItemClick] = value; }
		}

		internal bool NoPostOnEnter
		{
			get { return _flags[FLAG_NoPostOnEnter]; }
			set { _flags[FLAG_NoPostOnEnter] = value; }
		}

		bool ParentFormIsTopMost
		{
			get { return _flags[FLAG_ParentFormIsTopMost]; }
			set { _flags[FLAG_ParentFormIsTopMost] = value; }
		}
	
		internal bool RoundedCorners
		{
			get { return _flags[FLAG_RoundedCorners]; }
			set { _flags[FLAG_RoundedCorners] = value; }
		}
		#endregion

		#region theme
		private InputTheme GetRootTheme()
		{
			return _ownerDropDown.SplitButton.Theme;			
		}
		/// <summary>
		/// With no theme on the split button, rounded corners, back colour and pane styling are
		/// left as they are.
		/// </summary>
		internal virtual void ApplyTheme()
		{
			InputTheme theme = GetRootTheme();
			if (theme != null)
			{
				this.RoundedCorners = theme.RoundedCorners;
				this.BackColor = theme.PopupBackColor;
				_ownerDropDown.DropDownPane.ApplyTheme(theme);
			}
		}
		#endregion

		#region popup size/location
		/// <summary>
		/// Returning true means the subclass has filled in the bounds itself; false makes
		/// OnVisibleChanged lay out the element and call UpdatePopupLocation.
		/// </summary>
		protected virtual bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			return false;
		}
		protected virtual Image PopupBackground
		{
			get { return null; }
		}
		/// <summary>
		/// Side mode places the popup just right of the owner, or left of it for right-to-left
		/// hosts, and switches sides when it does not fit. Example: owner right 500, width 200,
		/// working right 600 gives x = 501; 701 &gt; 600, so x = owner left - 201. Bottom mode
		/// opens below the owner, or above if it fits there. Otherwise it shrinks the height to the
		/// larger space, e.g. owner 300..320 on screen 0..768 with height 500: above 300 is not
		/// enough, below 448 &gt; 300, so height becomes 448.
		/// </summary>
		protected virtual void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			bool hostRightToLeft = _ownerDropDown.SplitButton.RightToLeft;
			// add a free space if we are going to paint background
			// because the real size of control, color bounds is without free. (size - 2)
			// c1sb was improved according to this. because the background overlap the button itself by 1 pixel 
			if (PopupBackground != null)
			{
				width += c_popupBackgroundOffset;
				height += c_popupBackgroundOffset;
			}
			Rectangle workingArea = Screen.FromControl(GetHostControl()).WorkingArea;
			
			if (_ownerDropDown.StickPopupToSideBorder)
			{
				// left or right edge
				if (!hostRightToLeft)
				{
					x = ownerBounds.Right + 1;
					if (x + width > workingArea.Right)
					{
						x = ownerBounds.Left - width - 1;
						if (x < workingArea.Left)
							x = workingArea.Right - width;
					}
				}
				else
				{
					x = ownerBounds.Left - 1 - width;
					if (x < workingArea.Left)
					{
						x = ownerBounds.Right + 1;
						if (x + width > workingArea.Right)
							x = workingArea.Right - width;
					}

				}
				y = ownerBounds.Top;
				if (y + height > workingArea.Bottom)
					y = workingArea.Bottom - height;
				if (y < workingArea.Top)
					y = workingArea.Top;
			}
			else
			{
				// bottom
				if (!hostRightToLeft)
				{
					// A popup at least as wide as the owner lines up with the owner's left edge,
					// and a narrower one with its right edge; right-to-left mirrors this.
					if (width >= ownerBounds.Width)
						x = ownerBounds.X;
					else
						x = ownerBounds.Right - width;
				}
				else
				{
					if(width >= ownerBounds.Width)
						x = ownerBounds.Right - width;
					else
						x = ownerBounds.X;
				}
				// The clamp to the left edge comes last, so a popup wider than the working area
				// starts at its left edge.
				if (x + width > workingArea.Right) 
					x = workingArea.Right - width;
				if (x < workingArea.Left) 
					x = workingArea.Left;


				y = ownerBounds.Bottom;
				if (y + height > workingArea.Bottom)
				{
					// top
					if (ownerBounds.Top - workingArea.Top > height)
						y = ownerBounds.Top - height;
					// bottom
					else if (workingArea.Bottom - ownerBounds.Bottom > ownerBounds.Top - workingArea.Top)
						height = workingArea.Bottom - ownerBounds.Bottom;
					// top
					else
					{
						y = workingArea.Top;
						height = ownerBounds.Top - workingArea.Top;
					}
				}
			}
		}
		#endregion

		#region helpers
		/// <summary>
		/// InternalResizing blocks re-entry and turns this handler off while OnVisibleChanged sets
		/// the view's bounds itself. The form moves only left or up to stay on screen and is never
		/// shrunk here.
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
				if (PopupBackground != null)
				{
					width += c_popupBackgroundOffset;
					height += c_popupBackgroundOffset;
				}
				// adjust bounds
				Rectangle workingArea = Screen.FromControl(GetHostControl()).WorkingArea;
				if (x + width > workingArea.Right)
				{
					x = workingArea.Right - width;
					if (x < workingArea.Left) x = workingArea.Left;
				}
				if (y + height > workingArea.Bottom)
				{
					y = workingArea.Bottom - height;
					if (y < workingArea.Top) y = workingArea.Top;
				}
				SetBounds(x, y, width, height);
				CutOffCorners();
				InternalResizing = false;
			}
		}

		/// <summary>
		/// Every parent-chain lookup, such as GetParentForm and GetMainForm, starts from this
		/// control.
		/// </summary>
		protected virtual Control GetHostControl()
		{
			return _ownerDropDown.HostControl;
		}
		#endregion

		#region event handling / callbacks
		protected virtual void OnDroppedDown()
		{
  			_ownerDropDown.OnDroppedDown();
		}
		protected virtual void OnPostChanges(Element clickedElement)
		{}
		protected virtual void OnCancelChanges()
		{}
		protected virtual void OnCloseUp()
		{
			_ownerDropDown.OnCloseUp();
		}
		#endregion

		#region form themed
		
		/// <summary>
		/// Uses Win32 window and class styles: save-bits and a drop shadow where supported, sibling
		/// clipping, and the tool-window style. A non-focusable popup also gets child and
		/// no-activate styles, so showing it does not take activation from the main form.
		/// </summary>
		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				const int cs_saveBits = 0x00000800;
				const int cs_dropShadow = 0x00020000;
				const int ws_clipSiblings = 0x04000000;
				const int ws_clipChildren = 0x02000000;
				const int ws_child = 0x40000000;
				const int ws_exNoActivate = 0x08000000;
				const int ws_exToolWindow = 0x00000080;
				CreateParams cp = base.CreateParams;
				cp.ClassStyle |= cs_saveBits;
				if (XpTheme.IsWinXPOrBetter)
					cp.ClassStyle |= cs_dropShadow;
				cp.Style |= ws_clipSiblings;
				if (!Focusable)
				{
					cp.Style |= (ws_child | ws_clipChildren);
					cp.ExStyle |= ws_exNoActivate;
				}
				cp.ExStyle |= ws_exToolWindow;
				return cp;
			}
		}
		/// <summary>
		/// SetParent with a zero handle detaches the window from any parent so it floats on the
		/// desktop. A focusable popup then has WM_SETFOCUS handled by default processing, while a
		/// non-focusable one has its Parent cleared.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();
			Win32.SetParent(this.Handle, IntPtr.Zero);
			if (Focusable)
			{
				const int wM_SETFOCUS = 0x0007;
				Message msg = Message.Create(Handle, wM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
				DefWndProc(ref msg);
			}
			else
				this.Parent = null;
		}
		
		/// <summary>
		/// The Opaque style skips background erasing, so the optional background image is stretched
		/// over the whole form after the base paint.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			Image img = PopupBackground;
			if (img != null)
				DrawUtil.TileStretchImage(e.Graphics, img, 0, 0, this.Width, this.Height);
		}

		/// <summary>
		/// Owner bounds go to screen coordinates. A split-button host uses its client area, shrunk
		/// by one pixel for the System visual style. Any other host is treated as an XView, and the
		/// owner element's bounds inside it are used.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			if (!Visible)
				OnCloseUp();
			else
			{
				// get host sizes
				Control hostControl = GetHostControl();
				Rectangle ownerBounds;
				C1SplitButton sb = hostControl as C1SplitButton;
				if (sb != null)
				{
					ownerBounds = sb.ClientRectangle;
					if (sb.VisualStyleBaseStyle == VisualStyle.System)
						ownerBounds.Inflate(-1, -1);
				}
				else 
				{
					ownerBounds = hostControl.Bounds;
					ownerBounds = (hostControl as XView).GetBounds((Element)_ownerDropDown);
				}
				ownerBounds = hostControl.RectangleToScreen(ownerBounds);
				int x = 0, y = 0, width = 0, height = 0;
			
				InternalResizing = true; // prevent XView_SizeChanged call
				// Sets the view's maximum height before the element is laid out and measured.
				UpdateMaxSize(ownerBounds);
				if (!PreparePopupLocation(ref x, ref y, ref width, ref height, ownerBounds))
				{
					// get sizes of control
					Element element = _xView.Element;
					using (Graphics g = _xView.CreateGraphics())
						element.Layout(g);
					width = element.Width;
					height = element.Height;

					UpdatePopupLocation(ref x, ref y, ref width, ref height, ownerBounds);
				}

				// correct location
				SetBounds(x, y, width, height);
				// add a free space if we are going to paint background
				// because the real size of control is without free. (size - 2)
				if (PopupBackground != null)
				{
					// The offset of 4 is split evenly, e.g. a 104x54 form holds a 100x50 view at
					// (2, 2).
					int offset = c_popupBackgroundOffset / 2;
					_xView.SetBounds(offset, offset, 
						width - c_popupBackgroundOffset, height - c_popupBackgroundOffset);
				}
				else
					_xView.SetBounds(0, 0, width, height);

				CutOffCorners();				
				InternalResizing = false; // XView_SizeChanged handler can work again.
				_xView.CheckHover();	// need to update hover-state

				OnDroppedDown();
			}
		}

		/// <summary>
		/// Before default processing: cancel-mode closes the whole chain, Close is forwarded to the
		/// main form, and keyboard-menu, minimize and maximize are swallowed. After it, mouse
		/// activation is answered with no-activate, and every hit test reports client area so the
		/// borderless window has no caption or sizing zones.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			const int wM_CANCELMODE = 0x001F;
			const int wM_MOUSEACTIVATE = 0x0021;
			const int wM_NCHITTEST = 0x0084;
			const int wM_SYSCOMMAND = 0x0112;
			const int sC_CLOSE = 0xF060;
			const int sC_KEYMENU = 0xF100;
			const int mA_NOACTIVATE = 3;
			const int hT_CLIENT = 1;
			int msg = m.Msg;

			switch (msg)
			{
				case wM_CANCELMODE:
					CloseAllPopups();
					break;

				case wM_SYSCOMMAND:
					int wParam = m.WParam.ToInt32();
					if (wParam == sC_CLOSE || wParam == sC_KEYMENU)
					{
						if (wParam == sC_CLOSE)
						{
							Form parentForm = GetMainForm();
							if (parentForm != null)
								Win32.SendMessage(parentForm.Handle, (uint)(m.Msg), m.WParam, IntPtr.Zero);
						}
						m.Result = IntPtr.Zero;
						return;
					}
					else
					{
						const int sC_MINIMIZE = 0xF020;
						const int sC_MAXIMIZE = 0xF030;
						if (wParam == sC_MINIMIZE || wParam == sC_MAXIMIZE)
						{
							m.Result = IntPtr.Zero;
							return;
						}
					}
					break;
			}

			// DefWndProc can cause our popup to deactivate. So call it now.
			base.WndProc (ref m);

			msg = m.Msg;
			switch (msg)
			{
				case wM_MOUSEACTIVATE:
					m.Result = (IntPtr)mA_NOACTIVATE;
					break;
				case wM_NCHITTEST:
					m.Result = (IntPtr)hT_CLIENT;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Activation moving to another popup or to the main form keeps the chain open; any other
		/// target closes all popups unless a close is already running.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate (e);
			if (!ClosingUp)
			{
				Form activeForm = Form.ActiveForm;
				Form mainForm = GetMainForm();
				if (!(activeForm is BasePopupForm) && activeForm != mainForm)
					CloseAllPopups();
			}
		}

		/// <summary>
		/// Enter posts with a forced close through ItemClicked with no element; Escape (27) closes
		/// without posting. Each is skipped when its No flag is set.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			if (!e.Handled)
			{
				if (e.KeyChar == '\r' && !NoPostOnEnter)
				{
					e.Handled = true;
					ItemClicked(null, true, false);
				}
				else if (e.KeyChar == 27 && !NoCancelOnEscape)
				{
					e.Handled = true;
					ClosePopup(false);
				}
			}
		}
		#endregion

		#region popup operation
		/// <summary>
		/// A width of 0 leaves the view's width unlimited. The height is the larger free space
		/// above or below the owner, e.g. owner 300..320 on 0..768 gives 448, or 444 with a
		/// background image.
		/// </summary>
		void UpdateMaxSize(Rectangle ownerBounds)
		{
			int width = 0;
			int height = 0;
			// correct height
			Rectangle workingArea = Screen.FromControl(GetHostControl()).WorkingArea;
			if (workingArea.Bottom - ownerBounds.Bottom > ownerBounds.Top - workingArea.Top)
				height = workingArea.Bottom - ownerBounds.Bottom;
			else
				height = ownerBounds.Top - workingArea.Top;

			if (PopupBackground != null)
			{
				height -= c_popupBackgroundOffset;
			}
			_xView.MaximumSize = new Size(width, height);
		}

		/// <summary>
		/// An open chain that does not start from this popup's parent form is closed first. A
		/// parent popup is linked to this child and gives up the message filter, which ActivateForm
		/// then registers here. DialogResult is reset because PreFilterMessage treats any other
		/// value as a close request. Setting Visible runs layout in OnVisibleChanged.
		/// </summary>
		internal void OpenPopup()
		{
			Form parentForm = GetParentForm();
			if (_topForm != null && _topForm != parentForm)
				_topForm.CloseAllPopups(parentForm);
			if (parentForm is BasePopupForm)
			{
				BasePopupForm parentBPF = (BasePopupForm)parentForm;
				parentBPF._childForm = this;
				if (parentBPF == _topForm)
					parentBPF.DetachMessageFilter();
			}
			else if (parentForm != null && parentForm.TopMost)
			{
				ParentFormIsTopMost = true;
                _topMostParentForm = parentForm;
            }
			this.DialogResult = DialogResult.None;
			
			Visible = true;
			this.ActivateForm();
			this.TopMost = true;
		}

		internal void ClosePopup()
		{
			ClosePopup(AlwaysPostChanges);
		}

		/// <summary>
		/// The owner's ClosingUp flag is set for the whole close. Focus goes back to the parent
		/// first when it can take it. Under a non-focusable parent popup, hiding runs with that
		/// parent's internal-focus flag set. Afterwards the parent popup, or else the main form, is
		/// activated.
		/// </summary>
		internal void ClosePopup(bool doPost)
		{
			_ownerDropDown.ClosingUp = true;

			Form parentForm = GetParentForm();
			BasePopupForm parentBPF = parentForm as BasePopupForm;
			BasePopupForm nonFocusableForm = null;
			if (parentForm != null && parentForm.CanFocus && (parentBPF == null || parentBPF.Focusable))
				parentForm.Focus();
			else if (parentBPF != null && !parentBPF.Focusable)
				nonFocusableForm = parentBPF;
			ClosePopupInt(null, doPost, nonFocusableForm);
						
			if (parentBPF != null)
			{
				parentBPF._childForm = null;
				parentBPF.ActivateForm();
			}
			else
				ActivateMainForm(true);
			
			_ownerDropDown.ClosingUp = false;
		}

		/// <summary>
		/// Returns true when the window belongs to this popup or the case has been handled. Focus
		/// in another popup or in the main form closes popups down to that form unless it is the
		/// focusable form. A window with no WinForms control closes everything. A zero handle, or
		/// any other WinForms form, returns false.
		/// </summary>
		bool ClosePopupIfOtherWindowHasFocus(IntPtr focusedWindow)
		{
			bool isChildForm = false;
			if (focusedWindow != IntPtr.Zero)
			{
				Control focusedControl = Control.FromChildHandle(focusedWindow);
				if (focusedControl != null)
				{
					Form focusedForm = focusedControl.FindForm();
					if (focusedForm == this)
						isChildForm = true;
					else if (focusedForm is BasePopupForm || focusedForm == GetMainForm())
					{
						if (focusedForm != GetFocusableForm())
							CloseAllPopups(focusedForm);
						isChildForm = true;
					}
				}
				else
				{
					CloseAllPopups();
					isChildForm = true;
				}
			}
			return isChildForm;
		}
		
		internal void ClosePopupWithoutActivation()
		{
			_ownerDropDown.ClosingUp = true;
			ClosePopupInt(null, AlwaysPostChanges, null);
			_ownerDropDown.ClosingUp = false;
		}

		/// <summary>
		/// Closes this popup and each ancestor popup, each with its own AlwaysPostChanges; since
		/// ClosePopupInt closes children first, descendants close too.
		/// </summary>
		internal void CloseAllPopups()
		{
			BasePopupForm bpf = this;
			while (true)
			{
				bpf.ClosePopupInt(null, bpf.AlwaysPostChanges, null);
				
				bpf = bpf.GetParentForm() as BasePopupForm;
				if (bpf == null)
					break;
				bpf._childForm = null;
			}
		}

		/// <summary>
		/// Closes this popup and its ancestors until one is formToBeActivated or one of its
		/// ancestors; that one stays open and is activated. Example: chain A &gt; B &gt; C, called
		/// on C with B: C closes, B matches, and B is activated. A non-popup target closes the
		/// whole chain and activates the main form, while null closes everything with no
		/// activation.
		/// </summary>
		private void CloseAllPopups(Form formToBeActivated)
		{
			Form mainForm = GetMainForm();
			if (mainForm != null && mainForm.CanFocus)
			{
				SetInternalFocusMovement();
				mainForm.Focus();
				ResetInternalFocusMovement();
			}
			BasePopupForm bpf = this;
			bool activeFormReached;
			do
			{
				activeFormReached = false;			
				bpf.ClosePopupInt(null, bpf.AlwaysPostChanges, null);
				bpf = bpf.GetParentForm() as BasePopupForm;
				if (bpf != null)
				{
					bpf._childForm = null;
					for (BasePopupForm formToBeActivatedBPF = formToBeActivated as BasePopupForm; 
						formToBeActivatedBPF != null; 
						formToBeActivatedBPF = formToBeActivatedBPF.GetParentForm() as BasePopupForm)
					{
						if (bpf == formToBeActivatedBPF)
						{
							activeFormReached = true;
							break;
						}
					}
				}
				else
					activeFormReached = true; // If bpf == null, we reached the end.
			} while (!activeFormReached);
			
			// Resume application state.
			if (formToBeActivated != null)
			{
				if (bpf == null)
					ActivateMainForm(true);
				else
					bpf.ActivateForm();
			}
		}

		/// <summary>
		/// The ClosingUp guard stops re-entry, for example from handlers run while hiding. Hiding
		/// triggers OnVisibleChanged and so the owner's close-up notification, which runs before
		/// the post or cancel callback.
		/// </summary>
		private void ClosePopupInt(Element clickedElement, bool doPost, BasePopupForm nff)
		{
			if (ClosingUp)
				return;
			ClosingUp = true;

			if (_childForm != null)
			{
				_childForm.ClosePopupInt(null, _childForm.AlwaysPostChanges, null);
				_childForm = null;
			}

			if (_topForm == this)
				this.DetachMessageFilter();

			if (nff == null)
				this.Visible = false;
			else
			{
				nff.SetInternalFocusMovement();
				this.Visible = false;
				nff.ResetInternalFocusMovement();
			}
			// restore TopMost
			if (ParentFormIsTopMost)
			{
				if (_topMostParentForm.IsHandleCreated)
					_topMostParentForm.TopMost = true;
				_topMostParentForm = null;
				ParentFormIsTopMost = false;
			}
			if (doPost)
				OnPostChanges(clickedElement);
			else
				OnCancelChanges();

			ClosingUp = false;
		}

		#region item is clicked
		/// <summary>
		/// Posts when an element was clicked or the popup always posts.
		/// </summary>
		internal void ItemClicked(Element clickedElement)
		{
			ItemClicked(clickedElement, clickedElement != null || AlwaysPostChanges, false);
		}
	
		/// <summary>
		/// With NoHideOnItemClick set, the popup stays open unless forced. Otherwise this popup and
		/// its ancestors close up to the first ancestor with NoHideOnItemClick, which stays open
		/// and is activated. Only the innermost popup gets the clicked element and doPost;
		/// ancestors use their own AlwaysPostChanges.
		/// </summary>
		internal void ItemClicked(Element clickedElement, bool doPost, bool forceToCloseThis)
		{
			if (!forceToCloseThis && NoHideOnItemClick)
				return;

			Form mainForm = GetMainForm();
			Control clickedElementHostControl = clickedElement != null ? clickedElement.HostControl : null;
			if (mainForm != null && mainForm.CanFocus && clickedElementHostControl != null && clickedElementHostControl.Focused)
			{
				SetInternalFocusMovement();
				mainForm.Focus();
				ResetInternalFocusMovement();
			}
			BasePopupForm bpf = this;		
			do 
			{
				bpf.ClosePopupInt(clickedElement, doPost, null);
				doPost = bpf.AlwaysPostChanges;
				clickedElement = null;
				bpf = bpf.GetParentForm() as BasePopupForm;
				if (bpf == null)
					break;
				bpf._childForm = null;
			} while (!bpf.NoHideOnItemClick);
			
			if (bpf == null)
			{
				if (clickedElementHostControl != null && clickedElementHostControl.Focused)
					ActivateMainForm(true);
			}
			else
				bpf.ActivateForm();
		}
		#endregion
		
		/// <summary>
		/// UpdateBounds reads the current window size first; the region is rebuilt only when that
		/// size differs from the last one used.
		/// </summary>
		internal void CutOffCorners()
		{
			UpdateBounds();

			if (RoundedCorners)
			{
				int width = this.Width;
				int height = this.Height;
				if (width != _lastRegionWidth || height != _lastRegionHeight)
				{
					_lastRegionWidth = width;
					_lastRegionHeight = height;
					this.Region = InputUtil.CreatePopupRegion(width, height);
				}
			}
		}

		/// <summary>
		/// Sets the flag on this popup and every ancestor popup, and must be paired with
		/// ResetInternalFocusMovement called on the same form.
		/// </summary>
		private void SetInternalFocusMovement()
		{
			_formsWithIFC = new ArrayList();
			BasePopupForm formWithFocus = this;
			do
			{
				if (formWithFocus.InternalFocusMovement)
					_formsWithIFC.Add(formWithFocus);
				else
					formWithFocus.InternalFocusMovement = true;
				formWithFocus = formWithFocus.GetParentForm() as BasePopupForm;
			}while (formWithFocus != null);
		}

		/// <summary>
		/// Clears only the flags this pair set, and skips disposed forms.
		/// </summary>
		private void ResetInternalFocusMovement()
		{
			BasePopupForm formWithFocus = this;
			do
			{
				if (!_formsWithIFC.Contains(formWithFocus) && !formWithFocus.IsDisposed)
					formWithFocus.InternalFocusMovement = false;
				formWithFocus = formWithFocus.GetParentForm() as BasePopupForm;
			} while (formWithFocus != null);
			_formsWithIFC = null;
		}

		/// <summary>
		/// Registers this popup as the message filter, then keeps the main form's caption drawn as
		/// active without focusing it. The view is focused only when the popup is focusable.
		/// </summary>
		private void ActivateForm()
		{
			AttachMessageFilter();
			this.BringToFront();
			ActivateMainForm(false);
			if (Focusable && _xView.CanFocus)
			{
				SetInternalFocusMovement();
				_xView.Focus();
				ResetInternalFocusMovement();
			}
		}

		private void ActivateMainForm(bool doFocus)
		{
			const uint wM_NCACTIVATE = 0x0086;
			Form mainForm = GetMainForm();
			if (mainForm != null && mainForm.Visible)
			{
				// Force transparent forms ZOrder.
				if (Form.ActiveForm != mainForm)
				{
					// WM_NCACTIVATE with wParam 1 draws the main form's caption as active while
					// focus stays in the popup.
					Win32.SendMessage(mainForm.Handle, wM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
				}
				if (doFocus && mainForm.CanFocus)
				{
					SetInternalFocusMovement();
					mainForm.Focus();
					ResetInternalFocusMovement();
				}
				if (mainForm.AllowTransparency)
					mainForm.Invalidate();
			}
		}

		/// <summary>
		/// The first form up the chain that is not a popup; null if the chain ends without one.
		/// </summary>
		internal Form GetMainForm()
		{
			Form formIt = GetParentForm();
			while (formIt is BasePopupForm)	// side note: is Operator includes is null condition.
				formIt = ((BasePopupForm)formIt).GetParentForm();
			return formIt;
		}
		
		/// <summary>
		/// Returns this form or the nearest ancestor that is either focusable or not a popup at
		/// all.
		/// </summary>
		internal Form GetFocusableForm()
		{
			Form formIt = this;
			do
			{
				BasePopupForm bpf = formIt as BasePopupForm;
				if (!(bpf is BasePopupForm) || bpf.Focusable)
					return formIt;
				formIt = bpf.GetParentForm();
			} while (formIt != null);
			return null;
		}

		internal Form GetParentForm()
		{
			Control ownerControl = GetHostControl();
			return ownerControl == null ? null : ownerControl.FindForm();
		}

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

		#region IMessageFilter Members
		/// <summary>
		/// Runs for every message in the application while this popup is registered, and always
		/// returns false so messages are still dispatched. A paint with focus outside the focusable
		/// form, or a mouse-down, checks where focus or the click went. A click whose root window
		/// is not both topmost and a tool window closes the whole chain.
		/// </summary>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		public bool PreFilterMessage(ref Message m)
		{
			const int wM_PAINT = 0x000F;
			const int wM_NCLBUTTONDOWN = 0x00A1;
			const int wM_NCLBUTTONDBLCLK = 0x00A3;
			const int wM_LBUTTONDOWN = 0x0201;
			const int wM_LBUTTONDBLCLK = 0x0203;
			const int wM_RBUTTONDOWN = 0x0204;
			
			bool isClosedUpDown = false;
			
			if (m.Msg == wM_PAINT)
			{
				Form focusableForm = GetFocusableForm();
				IntPtr focusedWindow = Win32.GetFocus();
				if (focusableForm == null || !Win32.IsChild(focusableForm.Handle, focusedWindow))
					ClosePopupIfOtherWindowHasFocus(focusedWindow);
			}
			else if (m.Msg == wM_LBUTTONDOWN ||
				m.Msg == wM_LBUTTONDBLCLK ||
				m.Msg == wM_RBUTTONDOWN ||
				m.Msg == wM_NCLBUTTONDOWN ||
				m.Msg == wM_NCLBUTTONDBLCLK)
			{
				isClosedUpDown = ClosePopupIfOtherWindowHasFocus(m.HWnd);
				if (!isClosedUpDown)
				{
					const int ws_exTopMost = 0x08;
					const int ws_exToolWindow = 0x80;
					const uint gA_ROOT = 2;
					int GWL_EXSTYLE = -20;
					IntPtr hRootWin = Win32.GetAncestor(m.HWnd, gA_ROOT);
					int cpStyle = Win32.GetWindowLong(hRootWin, GWL_EXSTYLE);
					if ((cpStyle & ws_exTopMost) != ws_exTopMost || (cpStyle & ws_exToolWindow) != ws_exToolWindow)
					{
						CloseAllPopups();
						isClosedUpDown = true;
					}
				}
			}
			
			// A DialogResult other than None, set while open, closes the popup with forced hiding,
			// posting only for OK or Yes.
			if (!isClosedUpDown && DialogResult != DialogResult.None)
			{
				ItemClicked(null, DialogResult == DialogResult.OK || DialogResult == DialogResult.Yes, true);
			}
			
			return false;
		}
		#endregion

		#region Abstract Implementations
		/// <summary>
		/// Creates a new XView object to be hosted.
		/// </summary>
		internal abstract XView CreateXView();
		#endregion
		
		#endregion
	}
}
