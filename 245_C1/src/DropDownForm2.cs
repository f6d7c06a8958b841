/*
 * Provides a borderless popup form that shows the drop-down controller's pane in a content view,
 * places itself against the drop-down button inside the screen working area, and manages a chain
 * of nested popups. A popup's owner is the form holding its host control, so owner links run from
 * a child popup to its parent popup and on to a root ordinary form, while m_prevPanelForm links a
 * parent to its open child. While active, a popup is installed as an application message filter
 * and recorded in s_focusedForm. Clicks or focus outside the chain close popups through
 * CloseChain, CloseUpTo or DismissChain, each walking the owner links and calling DeactivatePopup.
 * ShowPopup opens the form, and OnVisibleChanged sizes and places it once visible.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Win.GaldaZo;

/// <summary>
/// Represents the form used for popup windows.
/// </summary>
internal abstract class DropDownForm2 : Form, IMessageFilter
{
	/// <summary>
	/// Shared by all instances. AddFocusMonitor sets it and RemoveFocusMonitor clears it, and
	/// ActivePopup can also assign it directly.
	/// </summary>
	static private DropDownForm2 s_focusedForm;

	private IDropDownController m_dropDownController;

	/// <summary>
	/// The size for which the rounded region was last built. The starting value of -1 makes the
	/// first UpdateRegion call build a region.
	/// </summary>
	private int m_width = -1;
	private int m_height = -1;

	/// <summary>
	/// The child popup currently open from this one. The child's ShowPopup sets it, and
	/// DeactivatePopup closes it before this popup hides.
	/// </summary>
	private DropDownForm2 m_prevPanelForm;

	/// <summary>
	/// The owner form whose TopMost is set again after this popup hides, used only while
	/// IsOwnerTopMost is set.
	/// </summary>
	private Form m_ownerUseTopmost;
	/// <summary>
	/// Holds the popups in the owner chain whose IsVisited was already set when BeginFocusChange
	/// ran, so EndFocusChange leaves those bits on.
	/// </summary>
	private ArrayList m_aryActivated;

	private C1.Framework.XView m_popupContainer;

	// Note that the uppermost bit represents sign for the 32-bits integer.
	private BitVector32 _popupFormFlags = new BitVector32(0);

	// Flags stored in _popupFormFlags
	private const int FlagDismissing      = 0x00000001;
	private const int FlagClosing         = 0x00000002;
	private const int FlagTopLevel        = 0x00000004;
	private const int FlagVisited         = 0x00000008;
	private const int FlagLayoutPending   = 0x00000010;
	private const int FlagUpdatingBounds  = 0x00000020;
	private const int FlagEscapeDisabled  = 0x00000040;
	private const int FlagPassThrough     = 0x00000080;
	private const int FlagEnterDisabled   = 0x00000100;
	private const int FlagOwnerTopMost    = 0x00000200;
	private const int FlagRoundedRegion   = 0x00000400;

	/// <summary>
	/// Called from the constructor, so an override runs before the derived class's constructor
	/// body.
	/// </summary>
	internal abstract C1.Framework.XView CreateContentView();

	/// <summary>
	/// The controller is dereferenced at once for its font, so it must not be null.
	/// </summary>
	public DropDownForm2(IDropDownController dropDownController)
	{
		m_dropDownController = dropDownController;
		base.Font = dropDownController.Font;

		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		SetStyle(ControlStyles.ResizeRedraw, true);
		// Opaque skips background erasing, so painting relies on the content view and on OnPaint.
		SetStyle(ControlStyles.Opaque, true);

		// KeyPreview lets OnKeyPress see Enter and Escape before the focused content view handles
		// them.
		KeyPreview       = true;
		StartPosition    = FormStartPosition.Manual;
		FormBorderStyle  = FormBorderStyle.None;
		ShowInTaskbar    = false;

		// On by default; ApplyTheme can turn it off when a theme is present.
		UseRoundedRegion = true;

		// Create the XView that will display the popup contents
		//
		m_popupContainer = CreateContentView();
		m_popupContainer.BorderStyle = BorderStyle.None;
		m_popupContainer.Cursor      = Cursors.Default;
		m_popupContainer.ScrollBars  = ScrollBars.None;
		m_popupContainer.Element     = m_dropDownController.DropDownPane;

		// We want to control the size of the content view
		m_popupContainer.Dock      = DockStyle.None;
		// No docking, so OnVisibleChanged can set the view's bounds explicitly. Size changes made
		// by the view itself reach the form through ContentView_SizeChanged.
		m_popupContainer.Anchor    = AnchorStyles.Left | AnchorStyles.Top;

		m_popupContainer.SizeChanged   += new EventHandler(ContentView_SizeChanged);

		Controls.Add(m_popupContainer);
	}

	protected override void Dispose(bool disposing)
	{
		// Removes the message filter and clears the static reference if this form is the active
		// popup when disposed.
		if (s_focusedForm == this)
		{
			RemoveFocusMonitor();
		}

		base.Dispose (disposing);
	}

	static internal DropDownForm2 ActivePopup
	{
		get{return s_focusedForm;}
		set{s_focusedForm = value;}
	}

	internal IDropDownController DropDownController
	{
		get{return m_dropDownController;}
	}

	internal C1.Framework.XView ContentView
	{
		get{return m_popupContainer;}
	}

	internal bool IsDismissing
	{
		get{return _popupFormFlags[FlagDismissing];}
		set{_popupFormFlags[FlagDismissing] = value;}
	}

	internal bool IsClosing
	{
		get{return _popupFormFlags[FlagClosing];}
		set{_popupFormFlags[FlagClosing] = value;}
	}

	internal bool IsTopLevel
	{
		get{return _popupFormFlags[FlagTopLevel];}
		set
		{
			// The handle is recreated only on a real change, because CreateParams reads this flag
			// to choose between child and top-level window styles.
			if (value != IsTopLevel)
			{
				_popupFormFlags[FlagTopLevel] = value;
				RecreateHandle();
			}
		}
	}

	internal bool IsVisited
	{
		get{return _popupFormFlags[FlagVisited];}
		set{_popupFormFlags[FlagVisited] = value;}
	}

	internal bool IsLayoutPending
	{
		get{return _popupFormFlags[FlagLayoutPending];}
		set{_popupFormFlags[FlagLayoutPending] = value;}
	}

	internal bool IsUpdatingBounds
	{
		get{return _popupFormFlags[FlagUpdatingBounds];}
		set{_popupFormFlags[FlagUpdatingBounds] = value;}
	}

	internal bool IsEscapeDisabled
	{
		get{return _popupFormFlags[FlagEscapeDisabled];}
		set{_popupFormFlags[FlagEscapeDisabled] = value;}
	}

	internal bool IsPassThrough
	{
		get{return _popupFormFlags[FlagPassThrough];}
		set{_popupFormFlags[FlagPassThrough] = value;}
	}

	internal bool IsEnterDisabled
	{
		get { return _popupFormFlags[FlagEnterDisabled]; }
		set { _popupFormFlags[FlagEnterDisabled] = value; }
	}

	private bool IsOwnerTopMost
	{
		get{return _popupFormFlags[FlagOwnerTopMost];}
		set{_popupFormFlags[FlagOwnerTopMost] = value;}
	}

	internal bool UseRoundedRegion
	{
		get { return _popupFormFlags[FlagRoundedRegion]; }
		set { _popupFormFlags[FlagRoundedRegion] = value; }
	}

	private SplitButtonTheme GetTheme()
	{
		return m_dropDownController.SplitButton.Theme;
	}

	internal virtual void ApplyTheme()
	{
		SplitButtonTheme theme = GetTheme();

		if (theme != null)
		{
			// The theme's owner-draw setting decides whether the form gets a rounded region.
			UseRoundedRegion = theme.UseOwnerDraw;
			this.BackColor = theme.ThemeBackColor;
			m_dropDownController.DropDownPane.eal(theme);
		}
	}

	/// <summary>
	/// Returns true if the user defines the popup position 
	/// (x, y, width and height).
	/// </summary>
	/// <param name="x">Left position.</param>
	/// <param name="y">Top position.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	/// <param name="dropDownBounds">Bounds for the dropdown button.</param>
	/// <returns></returns>
	protected virtual bool TryPositionCustom(
		ref int x, ref int y, ref int width, ref int height,
		Rectangle dropDownBounds
		)
	{
		return false; // no user defined position by default
	}

	/// <summary>
	/// Returns the Image object which is to be applied to the
	/// background of the Popup.
	/// </summary>
	/// <returns></returns>
	protected virtual Image PopupImage
	{
		get
		{
			// A subclass that returns an image makes the popup grow by 4 px in each direction,
			// with the content inset 2 px on each side, leaving a border for the nine-slice image.
			return null;
		}
	}

	/// <summary>
	/// Calculates the popup position (x, y, width and height).
	/// </summary>
	/// <param name="x">Left position.</param>
	/// <param name="y">Top position.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	/// <param name="dropDownBounds">Bounds for the dropdown button.</param>
	protected virtual void PositionPopup(
		ref int x, ref int y, ref int width, ref int height,
		Rectangle dropDownBounds
		)
	{
		// On entry, width and height hold the laid-out content size; x and y are computed here,
		// and height may shrink. Side mode places the popup next to the button; otherwise it goes
		// below, or above if needed.
		bool rightToLeft = m_dropDownController.SplitButton.RightToLeft;

		if (PopupImage != null)
		{
			// Adds room for the 2 px image border on each side.
			width  += 4;
			height += 4;
		}

		// Make sure we are completely within the working area
		//
		Rectangle screenWorkingArea = Screen.FromControl(GetHostControl()).WorkingArea;

		// Example: button Left 820, Right 900, popup width 200, working area 0 to 1024. x = 901
		// overflows (1101 > 1024), so x = 820 - 200 - 1 = 619, on the left side.
		if (m_dropDownController.StickPopupToSideBorder)
		{
			// Set the horizontal coordinate.
			//
			if (!rightToLeft)
			{
				// leftToRight mode.

				// if the right side of the dialog is out of the screen,
				// move it to the left, not to stick to the right border of
				// the button
				x = dropDownBounds.Right + 1;
				if(x + width > screenWorkingArea.Right)
				{
					x = dropDownBounds.Left - width - 1;
					if(x < screenWorkingArea.Left)
					{
						// When neither side fits, the popup is pinned to the right edge of the
						// working area.
						x = screenWorkingArea.Right - width;
					}
				}
			}
			else
			{
				// rightToLeft mode.

				x = dropDownBounds.Left - 1 - width;
				if(x < screenWorkingArea.Left)
				{
					x = dropDownBounds.Right + 1;
					if(x + width > screenWorkingArea.Right)
					{
						x = screenWorkingArea.Right - width;
					}
				}
			}

			// Set the vertical coordinate. 
			y = dropDownBounds.Top;
			// The top aligns with the button and shifts up if needed. The top clamp runs last, so
			// a popup taller than the working area keeps its top visible.
			if(y + height > screenWorkingArea.Bottom)
			{
				y = screenWorkingArea.Bottom - height;
			}
			if(y < screenWorkingArea.Top)
			{
				y = screenWorkingArea.Top;
			}
		}
		else
		{
			// Set the horizontal coordinate.
			//
			if (!rightToLeft)
			{
				// leftToRight mode.

				if (width >= dropDownBounds.Width)
				{
					// In left-to-right mode, a popup at least as wide as the button starts at the
					// button's left edge; a narrower one is right-aligned with the button.
					x = dropDownBounds.X;
				}
				else
				{
					x = dropDownBounds.Right - width;
				}
			}
			else
			{
				// rightToLeft mode.

				if (width >= dropDownBounds.Width)
				{
					// The right-to-left mirror: a wide popup is right-aligned with the button, and
					// a narrow one starts at its left edge.
					x = dropDownBounds.Right - width;
				}
				else
				{
					x = dropDownBounds.X;
				}
			}

			// The right edge is clamped first and the left edge second, so a popup wider than the
			// working area ends up at the left edge.
			if(x + width > screenWorkingArea.Right)
			{
				x = screenWorkingArea.Right - width;
			}
			if(x < screenWorkingArea.Left)
			{
				x = screenWorkingArea.Left;
			}

			// Set the vertical coordinate.
			//
			y = dropDownBounds.Bottom;
			if(y + height > screenWorkingArea.Bottom)
			{
				// Example: working area 0 to 768, button Top 600, Bottom 620, height 300. 620 +
				// 300 > 768, and the 600 px above is more than 300, so y = 300 and the popup sits
				// above the button.
				if(((dropDownBounds.Top - screenWorkingArea.Top) > height))
				{
					y = dropDownBounds.Top - height;
				}
				else if (screenWorkingArea.Bottom - dropDownBounds.Bottom > 
					dropDownBounds.Top - screenWorkingArea.Top)
				{
					// Neither side fits and more room lies below, so y stays under the button and
					// the height is cut to the space left.
					height = screenWorkingArea.Bottom - dropDownBounds.Bottom;
				}
				else
				{
					// More room lies above, so the popup fills from the top of the working area
					// down to the button.
					y = screenWorkingArea.Top;
					height = dropDownBounds.Top - screenWorkingArea.Top;
				}
			}
		}
	}

	private void ContentView_SizeChanged(object sender, EventArgs e)
	{
		// Skipped while OnVisibleChanged sets the view's bounds itself, which it marks by setting
		// IsUpdatingBounds; the flag also blocks re-entry from this handler.
		if (!IsUpdatingBounds)
		{
			IsUpdatingBounds = true;

			int x = this.Bounds.X;
			int y = this.Bounds.Y;
			int width = m_popupContainer.Width;
			int height = m_popupContainer.Height;

			if (PopupImage != null)
			{
				width += 4;
				height += 4;
			}

			Rectangle screenWorkingArea = Screen.FromControl(GetHostControl()).WorkingArea;

			// The form keeps its current position but moves back inside the working area; the left
			// or top edge wins when the popup is larger than the area.
			if (x + width > screenWorkingArea.Right)
			{
				x = screenWorkingArea.Right - width;

				if (x < screenWorkingArea.Left)
				{
					x = screenWorkingArea.Left;
				}
			}

			if (y + height > screenWorkingArea.Bottom)
			{
				y = screenWorkingArea.Bottom - height;

				if (y < screenWorkingArea.Top)
				{
					y = screenWorkingArea.Top;
				}
			}

			// Rebuilds the region after resizing, so the rounded shape matches the new size.
			this.SetBounds(x, y, width, height);
			UpdateRegion();
			IsUpdatingBounds = false;
		}
	}

	protected virtual Control GetHostControl()
	{
		return m_dropDownController.HostControl;
	}

	protected virtual void NotifyDroppedDown()
	{
		m_dropDownController.OnDroppedDown();
	}

	protected virtual void HandleClosed(C1.Framework.Element element)
	{
	}

	protected virtual void HandleClosedNoElement()
	{
	}

	protected virtual void NotifyCloseUp()
	{
		m_dropDownController.OnCloseUp();
	}

	/// <summary>
	/// Builds the window styles. A popup that is not top-level becomes a child window that never
	/// activates; both kinds are tool windows. CS_DROPSHADOW is added only when
	/// ThemeRenderer.IsXpOrLater.
	/// </summary>
	protected override CreateParams CreateParams
	{
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		get
		{
			CreateParams cp = base.CreateParams;

			cp.ClassStyle |= 0x00000800; // CS_SAVEBITS

			if (ThemeRenderer.IsXpOrLater)
			{
				cp.ClassStyle |= 0x00020000; // CS_DROPSHADOW
			}

			cp.Style |= 0x04000000; // WS_CLIPSIBLINGS

			// A child window with WS_EX_NOACTIVATE does not take activation from the owner form.
			if (!IsTopLevel)
			{
				cp.Style   |= 0x42000000; // WS_CHILD | WS_CLIPCHILDREN
				cp.ExStyle |= 0x08000000; // WS_EX_NOACTIVATE
			}

			// WS_EX_TOOLWINDOW keeps the popup out of the taskbar and the Alt+Tab list.
			cp.ExStyle |= 0x00000080; // WS_EX_TOOLWINDOW

			return cp;
		}
	}

	protected override void CreateHandle()
	{
		base.CreateHandle();

		// Detaches the native window from any parent right after creation.
		C1.Util.Win.Win32.SetParent(Handle, System.IntPtr.Zero);
		if (IsTopLevel)
		{
			// For a top-level popup, WM_SETFOCUS goes straight to the default window procedure
			// instead of through this class's WndProc.
			System.Windows.Forms.Message m = System.Windows.Forms.Message.Create(Handle, 0x0007 /* WM_SETFOCUS */, System.IntPtr.Zero, System.IntPtr.Zero);
			this.DefWndProc(ref m);
		}
		else
		{
			// Clears the managed Parent to match the native parent removed above.
			Parent = null;
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint (e);

		// Draws the nine-slice image over the whole form; the content view's 2 px inset leaves its
		// border visible.
		Image backImage = this.PopupImage;
		if(backImage != null)
			ImageRenderer.DrawNineSlice(e.Graphics, backImage, 
				0, 0, Width, Height);
	}

	/// <summary>
	/// Hiding raises the close-up notification. Showing runs the full layout: find the button's
	/// screen bounds, cap the view height, then either take a custom position or lay out the pane
	/// and run PositionPopup, and finally size the form and view.
	/// </summary>
	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged (e);

		if (!Visible)
		{
			NotifyCloseUp();
			return;
		}

		Control ctrl = GetHostControl();
		Rectangle dropDownBounds;
		// A split-button host uses its whole client area as the anchor. Any other host must be an
		// XView containing the controller as an Element, and that element's bounds are used.
		C1.Win.GaldaZo.C1SplitButton splitButton = ctrl as C1.Win.GaldaZo.C1SplitButton;
		if (splitButton != null)
		{
			dropDownBounds = splitButton.ClientRectangle;
			// With the System visual style, the anchor shrinks by 1 px on each side.
			if (splitButton.VisualStyleBaseStyle == C1.Win.GaldaZo.VisualStyle.System)
				dropDownBounds.Inflate(-1, -1);
		}
		else
		{
			dropDownBounds = (ctrl as C1.Framework.XView).GetBounds((C1.Framework.Element)m_dropDownController);
		}

		// Converts to screen coordinates, because positioning compares against the screen working
		// area.
		dropDownBounds = ctrl.RectangleToScreen(dropDownBounds);

		int popupX = 0;
		int popupY = 0;
		int popupWidth = 0;
		int popupHeight = 0;
		// Stops ContentView_SizeChanged from reacting while this method sets the view's size.
		IsUpdatingBounds = true;

		// Sets the cap before layout, so the pane is measured against the larger of the space
		// above or below the button.
		SetPopupPositionMaximumSize(dropDownBounds);
		if(!TryPositionCustom(ref popupX, ref popupY, 
			ref popupWidth, ref popupHeight, dropDownBounds))
		{
			// Even when using absolute layout and no clipping,
			// the View doesn't respect the size of the Element.
			// So, we need to calc it.
			//
			C1.Framework.Element dctl = m_popupContainer.Element;

			using (var graphics = m_popupContainer.CreateGraphics())
			{
				// The element lays itself out with the view's Graphics; its resulting width and
				// height become the starting popup size.
				dctl.Layout(graphics);
			}

			popupWidth  = dctl.Width;
			popupHeight = dctl.Height;

			PositionPopup(ref popupX, ref popupY, 
				ref popupWidth, ref popupHeight, dropDownBounds);
		}
		SetBounds(popupX, popupY, popupWidth, popupHeight);
		// Example: a 204x104 popup with an image puts the view at (2,2) with size 200x100.
		if (PopupImage != null)
		{
			int ext = 2;
			m_popupContainer.SetBounds(ext, ext, popupWidth - (2 * ext), popupHeight - (2 * ext));
		}
		else
		{
			m_popupContainer.SetBounds(0, 0, popupWidth, popupHeight);
		}

		UpdateRegion();

		IsUpdatingBounds = false;
		// Need to verify the hot tracking after popup is dropped

		m_popupContainer.CheckHover();
		NotifyDroppedDown();
	}

	/// <summary>
	/// Handles messages before and after the base. WM_CANCELMODE closes the chain. SC_CLOSE is
	/// forwarded to the root form and swallowed, and SC_KEYMENU, SC_MINIMIZE and SC_MAXIMIZE are
	/// swallowed.
	/// </summary>
	[SecurityPermission (SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref System.Windows.Forms.Message m)
	{
		int messageID = m.Msg;

		if (messageID == 0x001F) // WM_CANCELMODE
		{
			CloseChain();
		}
		else if (messageID == 0x0112) // WM_SYSCOMMAND
		{
			int wParam = m.WParam.ToInt32();
			// SC_CLOSE and SC_KEYMENU both return here without reaching the base handler.
			if (wParam == 0xF060 || wParam == 0xF100) // SC_CLOSE, SC_KEYMENU
			{
				if (wParam == 0xF060)
				{
					Form owner = GetRootForm();
					if (owner != null)
					{
						// route to owner since IMF does not get it
						//
						C1.Util.Win.Win32.SendMessage(owner.Handle, (uint)m.Msg, m.WParam, System.IntPtr.Zero);
					}
				}

				m.Result = IntPtr.Zero;
				return;
			}
			if (wParam == 0xF020 || wParam == 0xF030) // SC_MINIMIZE, SC_MAXIMIZE
			{
				m.Result = IntPtr.Zero;
				return;
			}
		}

		base.WndProc(ref m);

		messageID = m.Msg;

		switch (messageID)
		{
			case 0x0021: // WM_MOUSEACTIVATE
				// Clicks reach the popup without activating it, so the owner form stays active.
				m.Result = (IntPtr)3; // MA_NOACTIVATE
				return;
			case 0x0084: // WM_NCHITTEST
				// Reports the whole window as client area, so the borderless popup has no resize
				// or move zones.
				m.Result = (IntPtr)1; // HTCLIENT
				return;
		}
	}

	protected override void OnDeactivate(EventArgs e)
	{
		base.OnDeactivate(e);

		// Skipped while closing, because hiding inside DeactivatePopup deactivates the form
		// itself. Otherwise the chain closes when activation goes to a form that is neither a
		// popup nor the root form.
		if (!IsClosing)
		{
			Form newForeground = Form.ActiveForm;
			Form theOwner = GetRootForm();

			if ((!(newForeground is DropDownForm2)) && (newForeground != theOwner))
			{
				CloseChain();
			}
		}
	}

	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		base.OnKeyPress (e);

		if (!e.Handled)
		{
			// Enter dismisses the whole chain with events raised; Escape closes only this popup
			// without events. Each can be turned off by its flag.
			if (e.KeyChar == '\r' && !IsEnterDisabled)
			{
				e.Handled = true;
				DismissChain(null, true, false);
			}
			if (e.KeyChar == (char)27 && !IsEscapeDisabled)
			{
				e.Handled = true;
				ClosePopup(false);
			}
		}
	}

	/// <summary>
	/// Caps the view height at the larger gap above or below the button; a width of 0 in
	/// MaximumSize leaves the width unlimited. Example: working area 0 to 768, button 600 to 620:
	/// 148 below and 600 above, so the cap is 600, or 596 with an image.
	/// </summary>
	private void SetPopupPositionMaximumSize(Rectangle dropDownBounds)
	{
		int width = 0;
		int height = 0;

		Rectangle screenWorkingArea = Screen.FromControl(this.GetHostControl()).WorkingArea;
		if(screenWorkingArea.Bottom-dropDownBounds.Bottom > dropDownBounds.Top - screenWorkingArea.Top)
		{
			height = screenWorkingArea.Bottom - dropDownBounds.Bottom;
		}
		else
		{
			height = dropDownBounds.Top - screenWorkingArea.Top;
		}

		if (PopupImage != null)
		{
			height -= (2 * 2);
		}

		m_popupContainer.MaximumSize = new Size(width, height);
	}

	// Called when drop down is performed on action.
	//
	internal void ShowPopup()
	{
		Form theOwner = GetOwnerForm();

		// Closes any open popup outside this popup's owner chain, unless it is the owner itself,
		// before this one opens.
		if (s_focusedForm != null && s_focusedForm != theOwner)
		{
			s_focusedForm.CloseUpTo(theOwner);
		}

		DropDownForm2 ownerPopup = theOwner as DropDownForm2;
		if (ownerPopup != null)
		{
			ownerPopup.m_prevPanelForm = this;

			if (ownerPopup == s_focusedForm)
			{
				// Removes the owner's filter; ActivatePopup below installs this popup's filter
				// instead.
				ownerPopup.RemoveFocusMonitor();
			}
		}
		else if (theOwner != null && theOwner.TopMost)
		{
			// Remembers a topmost owner, so DeactivatePopup can restore its TopMost after this
			// popup, which becomes TopMost itself, hides.
			IsOwnerTopMost = true;
			m_ownerUseTopmost = theOwner;
		}

		// Resets the result, so PreFilterMessage does not dismiss the popup at once. Setting a
		// result other than None later dismisses the chain on the next filtered message.
		DialogResult = DialogResult.None;

		Visible = true;
		ActivatePopup();
		TopMost = true;
	}

	internal void CloseSelf()
	{
		ClosePopup(IsDismissing);
	}

	/// <summary>
	/// Closes this popup and its children, hands focus back toward the owner, and marks the
	/// controller as ClosingUp for the duration.
	/// </summary>
	internal void ClosePopup(bool raiseEvents)
	{
		m_dropDownController.ClosingUp = true;

		Form theOwner = GetOwnerForm();
		DropDownForm2 pForm = theOwner as DropDownForm2;
		DropDownForm2 newFocusedPopup = null;

		// An ordinary owner form or a top-level owner popup is focused before hiding. An owner
		// popup that is not top-level is instead passed to DeactivatePopup, so the focus-change
		// marking wraps the hide.
		if (theOwner != null && theOwner.CanFocus && ((pForm == null) || pForm.IsTopLevel))
		{
			theOwner.Focus();
		}
		else if ((pForm != null) && !pForm.IsTopLevel)
		{
			newFocusedPopup = pForm;
		}

		DeactivatePopup(null, raiseEvents, newFocusedPopup);

		// An owner popup is reactivated, which reinstalls its message filter; otherwise the root
		// form is activated and focused.
		if (pForm != null)
		{
			pForm.m_prevPanelForm = null;
			pForm.ActivatePopup();
		}
		else
		{
			ActivateHostForm(true);
		}
		m_dropDownController.ClosingUp = false;
	}

	// Returns true if the window belongs to the popup chain.
	private bool CheckFocusWindow(IntPtr window)
	{
		bool handled = false;
		if (window != IntPtr.Zero)
		{
			// A window inside this form counts as handled. A window in another popup or in the
			// root form closes the popups above it, unless it is already the focusable form. A
			// handle with no WinForms control closes the whole chain. A zero handle returns false.
			Control cCntrl = FromChildHandle(window);
			if (cCntrl != null)
			{
				Form currentFind = cCntrl.FindForm();
				if (currentFind == this)
				{
					handled = true;
				}
				else if ((currentFind is DropDownForm2) || (currentFind == GetRootForm()))
				{
					if (currentFind != GetFocusableForm())
					{
						CloseUpTo(currentFind);
					}
					handled = true;
				}
			}
			else
			{
				CloseChain();
				handled = true;
			}
		}
		return handled;
	}

	/// <summary>
	/// Closes only this popup and its children, without moving focus.
	/// </summary>
	internal void CloseThis()
	{
		m_dropDownController.ClosingUp = true;
		DeactivatePopup(null, IsDismissing, null);
		m_dropDownController.ClosingUp = false;
	}

	internal void CloseChain()
	{
		// Walks from this popup out to the outermost one. Each is hidden with its own IsDismissing
		// deciding events, and each parent's child link is cleared.
		DropDownForm2 popup = this;
		while (true)
		{
			popup.DeactivatePopup(null, popup.IsDismissing, null);
			popup = popup.GetOwnerForm() as DropDownForm2;
			if (popup == null)
				break;
			popup.m_prevPanelForm = null;
		}
	}

	// Closes the popups up to the one that owns the given form.
	private void CloseUpTo(Form target)
	{
		Form rootForm = GetRootForm();
		if (rootForm != null && rootForm.CanFocus)
		{
			// Focus moves to the root form with the chain's IsVisited bits marked for the duration
			// of the move.
			BeginFocusChange();
			rootForm.Focus();
			EndFocusChange();
		}

		DropDownForm2 popup = this;
		bool found;
		do
		{
			found = false;
			popup.DeactivatePopup(null, popup.IsDismissing, null);
			popup = popup.GetOwnerForm() as DropDownForm2;
			if (popup != null)
			{
				popup.m_prevPanelForm = null;
				for (DropDownForm2 chain = target as DropDownForm2; chain != null; chain = chain.GetOwnerForm() as DropDownForm2)
				{
					if (popup == chain)
					{
						found = true;
						break;
					}
				}
			}
			else
			{
				found = true;
			}
		}
		while (!found);

		if (target != null)
		{
			if (popup == null)
			{
				ActivateHostForm(true);
				return;
			}
			popup.ActivatePopup();
		}
	}

	private void DeactivatePopup(C1.Framework.Element element, bool eventsDesired, DropDownForm2 newFocusedPopup)
	{
		// The IsClosing guard makes repeated or re-entrant calls do nothing while this popup is
		// already closing.
		if (IsClosing)
			return;

		IsClosing = true;

		// Close any child popups
		//
		if (m_prevPanelForm != null)
		{
			// Closes the child first, so closing always runs from the innermost popup outward.
			m_prevPanelForm.DeactivatePopup(null, m_prevPanelForm.IsDismissing, null);
			m_prevPanelForm = null;
		}

		if(this == s_focusedForm)
		{
			RemoveFocusMonitor();
		}

		if (newFocusedPopup == null)
		{
			// Hiding runs OnVisibleChanged, which raises NotifyCloseUp.
			Visible = false;
		}
		else
		{
			newFocusedPopup.BeginFocusChange();
			Visible = false;
			newFocusedPopup.EndFocusChange();
		}

		if(IsOwnerTopMost)
		{
			// Restores the owner's TopMost only if its handle still exists; the reference and flag
			// are cleared either way.
			if (m_ownerUseTopmost.IsHandleCreated)
			{
				m_ownerUseTopmost.TopMost = true;
			}
			m_ownerUseTopmost = null;
			IsOwnerTopMost = false;
		}

		if (eventsDesired)
		{
			HandleClosed(element);
		}
		else
		{
			HandleClosedNoElement();
		}

		IsClosing = false;
	}

	internal void CloseWithElement(C1.Framework.Element element)
	{
		// Events are raised when an element was chosen or when this popup is dismissing.
		DismissChain(element, element != null || IsDismissing, false);
	}

	internal void DismissChain(C1.Framework.Element element, bool eventsDesired, bool force)
	{
		// A pass-through popup ignores a dismissal unless force is set.
		if (!force && IsPassThrough)
			return;

		Form rootForm = GetRootForm();
		Control hostControl = element != null ? element.HostControl : null;
		if (rootForm != null && rootForm.CanFocus && hostControl != null && hostControl.Focused)
		{
			BeginFocusChange();
			rootForm.Focus();
			EndFocusChange();
		}

		// Only the first popup gets the element and the caller's eventsDesired; owners use their
		// own IsDismissing. The walk stops at a pass-through owner, which stays open and is
		// reactivated. Example: A (pass-through), B and C nested: C.DismissChain closes C and B,
		// then reactivates A.
		DropDownForm2 popup = this;
		do
		{
			popup.DeactivatePopup(element, eventsDesired, null);
			eventsDesired = popup.IsDismissing;
			element = null;
			popup = popup.GetOwnerForm() as DropDownForm2;
			if (popup == null)
				break;
			popup.m_prevPanelForm = null;
		}
		while (!popup.IsPassThrough);

		// Reaching the root activates the host form only if the element's host control had focus.
		if (popup == null)
		{
			if (hostControl != null && hostControl.Focused)
			{
				ActivateHostForm(true);
			}
		}
		else
		{
			popup.ActivatePopup();
		}
	}

	internal void UpdateRegion()
	{
		// The region is rebuilt only when the size differs from the last one recorded.
		UpdateBounds();

		if (UseRoundedRegion)
		{
			int width = this.Width;
			int height = this.Height;
			if (width != m_width || height != m_height)
			{
				m_width = width;
				m_height = height;
				this.Region = InputUtil.CreatePopupRegion(width, height);
			}
		}
	}

	private void BeginFocusChange()
	{
		// Sets IsVisited from this popup outward and records popups already marked, so a nested
		// Begin/End pair does not clear bits that an outer pair still needs.
		m_aryActivated = new ArrayList();
		DropDownForm2 focusForm = this;
		do 
		{
			if(focusForm.IsVisited)
				m_aryActivated.Add(focusForm);
			else
				focusForm.IsVisited = true;

			focusForm = focusForm.GetOwnerForm() as DropDownForm2;
		}
		while(focusForm != null);
	}

	/// <summary>
	/// Must follow BeginFocusChange on the same popup, since it reads and then discards
	/// m_aryActivated; disposed popups are left alone.
	/// </summary>
	private void EndFocusChange()
	{
		DropDownForm2 focusForm = this;
		do 
		{
			// Reset only the bits that were not already on
			//
			if(!m_aryActivated.Contains(focusForm) && !focusForm.IsDisposed)
				focusForm.IsVisited = false;

			focusForm = focusForm.GetOwnerForm() as DropDownForm2;
		}
		while(focusForm != null);

		m_aryActivated = null;
	}

	/// <summary>
	/// Installs this popup's message filter, raises the form, and keeps the root form's caption
	/// active. Only a top-level popup moves keyboard focus into its content view.
	/// </summary>
	private void ActivatePopup()
	{
		AddFocusMonitor();
		BringToFront();
		ActivateHostForm(false);

		if (IsTopLevel && m_popupContainer.CanFocus)
		{
			BeginFocusChange();
			m_popupContainer.Focus();
			EndFocusChange();
		}
	}

	private void ActivateHostForm(bool focus)
	{
		Form rootForm = GetRootForm();
		if (rootForm != null && rootForm.Visible)
		{
			if (Form.ActiveForm != rootForm)
			{
				// WM_NCACTIVATE with wParam 1 draws the root form's caption as active even when
				// the form does not hold activation.
				C1.Util.Win.Win32.SendMessage(rootForm.Handle, 0x0086 /* WM_NCACTIVATE */, (IntPtr)1, IntPtr.Zero);
			}

			if (focus && rootForm.CanFocus)
			{
				BeginFocusChange();
				rootForm.Focus();
				EndFocusChange();
			}

			// Forms that use transparency are repainted.
			if (rootForm.AllowTransparency)
			{
				rootForm.Invalidate();
			}
		}
	}

	/// <summary>
	/// Follows the owner links past every popup to the first ordinary form, or null.
	/// </summary>
	internal Form GetRootForm()
	{
		Form form = GetOwnerForm();
		while (form is DropDownForm2)
		{
			form = ((DropDownForm2)form).GetOwnerForm();
		}
		return form;
	}

	/// <summary>
	/// Returns the nearest form, from this one outward, that can hold focus: an ordinary form or a
	/// top-level popup. Returns null if the chain ends first.
	/// </summary>
	internal Form GetFocusableForm()
	{
		Form form = this;
		do
		{
			DropDownForm2 popup = form as DropDownForm2;
			if (popup == null || popup.IsTopLevel)
			{
				return form;
			}
			form = popup.GetOwnerForm();
		}
		while (form != null);
		return null;
	}

	internal Form GetOwnerForm()
	{
		// With no host control there is no owner, which ends every owner-chain walk.
		Control ownerCtrl = GetHostControl();

		if (ownerCtrl == null)
		{
			return null;
		}

		return ownerCtrl.FindForm();
	}

	private void AddFocusMonitor()
	{
		// The filter and the static reference are set together and cleared together in
		// RemoveFocusMonitor.
		Application.AddMessageFilter(this);
		s_focusedForm = this;
	}

	private void RemoveFocusMonitor()
	{
		Application.RemoveMessageFilter(this);
		s_focusedForm = null;
	}

	/// <summary>
	/// On WM_PAINT, checks whether focus has left the focusable form. On mouse presses, checks the
	/// clicked window. A result other than None then dismisses the chain, past pass-through, with
	/// events for OK or Yes. Returning false lets every message still reach its target.
	/// </summary>
	[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
	public bool PreFilterMessage(ref System.Windows.Forms.Message m)
	{
		bool handled = false;
		if (m.Msg == 0x000F) // WM_PAINT
		{
			Form owner = GetFocusableForm();
			IntPtr curFocus = C1.Util.Win.Win32.GetFocus();
			if ((owner == null) || 
				(C1.Util.Win.Win32.IsChild(owner.Handle, curFocus) == false))
			{
				CheckFocusWindow(curFocus);
			}
		}
		else if ((m.Msg == 0x0201) ||  // WM_LBUTTONDOWN
		         (m.Msg == 0x0203) ||  // WM_LBUTTONDBLCLK
		         (m.Msg == 0x0204) ||  // WM_RBUTTONDOWN
		         (m.Msg == 0x00A1) ||  // WM_NCLBUTTONDOWN
		         (m.Msg == 0x00A3))    // WM_NCLBUTTONDBLCLK
		{
			handled = CheckFocusWindow(m.HWnd);
			if (!handled)
			{
				// GA_ROOT, GWL_EXSTYLE
				int windowLong = C1.Util.Win.Win32.GetWindowLong(C1.Util.Win.Win32.GetAncestor(m.HWnd, 2u), -20);
				// WS_EX_TOPMOST, WS_EX_TOOLWINDOW
				if (((windowLong & 0x08) != 0x08) || 
					((windowLong & 0x80) != 0x80)) 
				{
					CloseChain();
					handled = true;
				}
			}
		}

		if (!handled && DialogResult != DialogResult.None)
		{
			DismissChain(null, (DialogResult == DialogResult.OK || DialogResult == DialogResult.Yes), true);
		}

		return false;
	}
}
