/*
 * Shows a borderless, topmost tool-window form that hosts one control as a drop-down anchored to
 * an owner's host control, placing it on the screen's working area and closing it on outside
 * clicks, app switches, Escape or Enter. Drop-downs can nest: a form's parent is the form holding
 * its owner's host control, and a parent records its open child in _childForm, so closing runs
 * down to the child and then up the chain. While shown, a form registers itself as an application
 * message filter, with the static _filteringForm naming the current one, and uses it to watch
 * mouse and paint messages sent to any window. The nested SizingBorder draws an optional plain
 * border in the non-client area and resizes the form by dragging a grip whose rectangles come from
 * SizeGrip and GripPainter. Around focus changes the form makes itself, InternalFocusMovement is
 * raised on every drop-down in the parent chain and restored afterwards.
 */
using C1.Win.Accessibility;
using C1.Win.Themes;
using C1.Win.Util;
using C1.Util.Win;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Provides base class for UI elements such as drop-down controls and context menus that are visible until they lose focus.
	/// </summary>
	public abstract class DropDownFormBase : Form, IDropDownForm, IMessageFilter, ISupportUia, ISupportUiaContainer
	{
#pragma warning disable 1591

		/// <summary>
		/// Win32 message, system-command, hit-test and window-style values read by WndProc,
		/// PreFilterMessage and SizingBorder.
		/// </summary>
		private const int WM_SETFOCUS = 0x0007;
		private const int WM_PAINT = 0x000F;
		private const int WM_ACTIVATEAPP = 0x001C;
		private const int WM_CANCELMODE = 0x001F;
		private const int WM_MOUSEACTIVATE = 0x0021;
		private const int WM_NCCALCSIZE = 0x0083;
		private const int WM_NCHITTEST = 0x0084;
		private const int WM_NCPAINT = 0x0085;
		private const int WM_NCACTIVATE = 0x0086;
		private const int WM_NCMOUSEMOVE = 0x00A0;
		private const int WM_NCLBUTTONDOWN = 0x00A1;
		private const int WM_NCLBUTTONUP = 0x00A2;
		private const int WM_NCLBUTTONDBLCLK = 0x00A3;
		private const int WM_SYSCOMMAND = 0x0112;
		private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;
		private const int WM_LBUTTONDBLCLK = 0x0203;
		private const int WM_RBUTTONDOWN = 0x0204;
		private const int SC_MINIMIZE = 0xF020;
		private const int SC_MAXIMIZE = 0xF030;
		private const int SC_KEYMENU = 0xF100;
		private const int SC_MENU = 0xF200;
		private const int MA_NOACTIVATE = 3;
		private const int HTTRANSPARENT = -1;
		private const int HTCLIENT = 1;
		private const int MK_LBUTTON = 1;
		private const int GWL_EXSTYLE = -20;
		private const uint GA_ROOT = 2;
		private const int WS_EX_TOPMOST = 0x8;
		private const int WS_EX_TOOLWINDOW = 0x80;

		/// <summary>
		/// The SizingBorder is created before anything else because PlainBorders, BorderColor and
		/// FormSizingMode forward to it. KeyPreview lets OnKeyPress see Enter and Escape before the
		/// hosted control does. Manual start position leaves placement to RefreshBounds.
		/// </summary>
		protected DropDownFormBase(IDropDownOwner owner)
		{
			_borderDrawer = new SizingBorder(this);

			this.DropDownOwner = owner;

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			KeyPreview = true;
			StartPosition = FormStartPosition.Manual;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			ShowIcon = false;
		}

		/// <summary>
		/// Shared by all instances: the one form whose filter SetMessageFilter last installed;
		/// ClearMessageFilter resets it to null.
		/// </summary>
		private static DropDownFormBase _filteringForm;
		/// <summary>
		/// The drop-down opened from this form. OpenForm sets it on the parent, and it is cleared
		/// whenever that child closes, so CloseForms can close the child before this form.
		/// </summary>
		private DropDownFormBase _childForm;
		/// <summary>
		/// Forms in the parent chain whose InternalFocusMovement was already true when tracking
		/// started; EndTrackingInternalFocusMovement leaves those set.
		/// </summary>
		private List<Form> _cachedInternalFocusMovementParents;
		private Control _control;
		private Corners _corners;
		/// <summary>
		/// Corners actually used for the window region: Corners itself, or its top/bottom swap when
		/// the form opens above its host.
		/// </summary>
		private Corners _corners2;
		private readonly SizingBorder _borderDrawer;
		/// <summary>
		/// Content size measured in RefreshBounds; restored to the control when the form hides, so
		/// a drag-resize does not carry over to the next opening.
		/// </summary>
		private Rectangle _controlInitialBounds;

		#region Abstract Method

		/// <summary>
		/// Applies the specified style to the form.
		/// </summary>
		/// <param name="style">Control style</param>
		/// <param name="dpi">DPI used when applying the style.</param>
		public abstract void ApplyStyle(BaseStyle style, int dpi);

		/// <summary>
		/// Gets the size of the content.
		/// </summary>
		/// <returns>The size of the content.</returns>
		protected abstract Size GetContentSize();

		#endregion

		#region Event
		/// <summary>
		/// Occurs when the bounds of the form have been changed.
		/// </summary>
		internal event EventHandler<C1.Win.Util.BoundsChangedEventArgs> BoundsChangedInternal;
		#endregion

		#region Public Method
		/// <summary>
		/// Disposes the form and releases all resources used by it.
		/// </summary>
		/// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Repeated Dispose calls do nothing.
			if (IsDisposed)
				return;
			Region?.Dispose();
			// A form that is still the active filter is taken out of Application's filter list and
			// out of _filteringForm before disposal.
			if (_filteringForm == this)
				ClearMessageFilter();

			base.Dispose(disposing);
		}
		/// <summary>
		/// Opens the drop-down form.
		/// After closing the parent drop-down form, calls this method to open the child drop-down form.
		/// </summary>
		public void OpenForm()
		{
			// the previously opened form of this
			Form parent = GetParentForm();

			// Snapshot, because closing forms below resets _filteringForm.
			var oldFilterForm = _filteringForm;
			// When the open chain belongs to another UI thread, it is closed there through Invoke
			// and then treated as gone, so nothing below touches it from this thread.
			if (oldFilterForm != null && oldFilterForm.InvokeRequired)
			{
				oldFilterForm.Invoke(new Action(() =>
				{
					oldFilterForm.CloseForms();
				}));
				oldFilterForm = null;
			}

			if (parent != null)
			{
				// set owner like the parent form to maintain legacy theme
				if (parent.GetType().FullName == "System.Windows.Forms.PropertyGridInternal.PropertyGridView+DropDownHolder")
					Owner = parent;

				// In a remote session the parent form always becomes the owner.
				if (SystemInformation.TerminalServerSession)
				{
					Owner = parent;
				}
				// An open chain other than the parent is closed from its bottom up, stopping at
				// the parent, which CloseForms(Form) keeps open together with its ancestors.
				if (oldFilterForm != null && oldFilterForm != parent)
				{
					oldFilterForm.CloseForms(parent);
				}

				// inner ddf detach parent ddf from filtering
				var parentForm = parent as DropDownFormBase;
				// Registering as child lets the parent close this form first; the parent stops
				// filtering because ShowFormEx installs this form's filter instead.
				if (parentForm != null)
				{
					parentForm._childForm = this;
					if (parentForm == _filteringForm)
						parentForm.ClearMessageFilter();
				}
			}
			else
			if (oldFilterForm != null)
			{
				// With no parent form, any chain still open is closed completely.
				oldFilterForm.CloseForms();
			}

			// PreFilterMessage reads any DialogResult other than None as a request to close, so a
			// stale result from the last opening is cleared.
			DialogResult = DialogResult.None;

			// The finally block restores the chain's InternalFocusMovement flags even if showing
			// throws.
			try
			{
				// #67196: DDF with Focusable = false won't care internalFocusMovement => No tracking.
				if (Focusable)
					StartTrackingInternalFocusMovement();

				// Making the form visible runs OnVisibleChanged, which computes the bounds and
				// tells the owner the drop-down opened.
				Visible = true;
				// Showing can close or dispose the form, so the filter and focus work is skipped
				// in that case.
				if (!IsDisposed)
					ShowFormEx(false);
			}
			finally
			{
				if (Focusable)
				{
					EndTrackingInternalFocusMovement();
				}
			}
		}

		/// <summary>
		/// Closes this form and its open child through CloseDropDown, posting changes only when
		/// AlwaysPostChanges is set.
		/// </summary>
		public void CloseForm()
		{
			CloseDropDown(AlwaysPostChanges);
		}
		#endregion

		#region Protected Property
		/// <summary>
		/// Determines whether <see cref="IDropDownOwner.PostChanges"/> is always called in the <see cref="DropDownFormBase"/> class.
		/// </summary>
		protected bool AlwaysPostChanges
		{
			get;
			set;
		}

		/// <summary>
		/// Determines whether the form is closing.
		/// </summary>
		protected bool ClosingUp
		{
			// Raised while CloseForms runs; it blocks re-entrant closing and makes OnDeactivate do
			// nothing.
			get;
			set;
		}
		/// <summary>
		/// Determines whether the <see cref="DropDownFormBase"/> can hold the input focus.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Focusable
		{
			// Read by CreateParams when the handle is created, and by OpenForm, ShowFormEx and
			// CloseDropDown to decide on focus moves and tracking.
			get;
			set;
		}
		/// <summary>
		/// Determines whether the form has the drop-down shadow effect.
		/// </summary>
		protected bool HasShadow
		{
			get;
			set;
		}
		/// <summary>
		/// Determines whether the next call to the OnDeactivate method is ignored.
		/// </summary>
		protected bool IgnoreNextDeactivate
		{
			// One-shot: WndProc swallows the next deactivating WM_NCACTIVATE and then clears this
			// flag.
			get;
			set;
		}

		/// <summary>
		/// Determines whether the focus is being moved between the drop-down forms.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool InternalFocusMovement
		{
			// Set across the parent chain by StartTrackingInternalFocusMovement and cleared by
			// EndTrackingInternalFocusMovement.
			get;
			set;
		}

		/// <summary>
		/// Determines whether the form ignores the ESC key.
		/// </summary>
		protected bool NoCancelOnEscape
		{
			get;
			set;
		}
		/// <summary>
		/// Determines whether the form closes when an item is clicked.
		/// </summary>
		protected bool NoHideOnItemClick
		{
			get;
			set;
		}
		/// <summary>
		/// Determines whether the form ignores the ENTER key.
		/// </summary>
		protected bool NoPostOnEnter
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the rounded corners of the form.
		/// </summary>
		protected Corners Corners
		{
			get => _corners;
			set
			{
				// Disposing the old region makes UpdateFormRegion build a new one from the new
				// corners on the next RefreshBounds or drag-resize.
				if (_corners != value)
				{
					_corners = value;
					if (Region != null)
					{
						Region.Dispose();
						Region = null;
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the form draws a plain border.
		/// </summary>
		protected bool PlainBorders
		{
			get => _borderDrawer.PlainBorders2;
			set => _borderDrawer.PlainBorders2 = value;
		}

		protected Color BorderColor
		{
			get => _borderDrawer.BorderColor2;
			set => _borderDrawer.BorderColor2 = value;
		}

		protected FormSizingMode FormSizingMode
		{
			get => _borderDrawer.Grip.SizingMode;
			set => _borderDrawer.Grip.SizingMode = value;
		}
		/// <summary>
		/// Gets or sets the control that the drop-down form show.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control Control
		{
			get => _control;
			set
			{
				if (_control == value)
					return;

				// Clear removes the previous control from the form without disposing it.
				Controls.Clear();

				_control = value;
				if (_control != null)
				{
					// Docking and anchoring are set so they do not size the control; RefreshBounds
					// and ResizeByDrag size it to the area inside the border and grip.
					_control.Location = Point.Empty;
					_control.Visible = true;
					_control.Dock = DockStyle.None;
					_control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    // The font is taken from the host control only when the owner has one.
                    if (DropDownOwner.HostControl != null)
					    _control.Font = DropDownOwner.HostControl.Font;
					Controls.Add(_control);
				}
			}
		}
		/// <summary>
		/// Gets the <see cref="IDropDownOwner"/> object.
		/// </summary>
		public IDropDownOwner DropDownOwner
		{
			get;
		}
		#endregion

		#region Protected Method

		/// <summary>
		/// Occurs when the drop-down form is opened.
		/// </summary>
		protected virtual void OnOwnerDropDownOpened()
		{
			DropDownOwner.HandleDropDownOpened();
		}

		/// <summary>
		/// Occurs when the drop-down form is closed.
		/// </summary>
		protected virtual void OnOwnerDropDownClosed()
		{
			DropDownOwner.HandleDropDownClosed();
		}

		/// <summary>
		/// Determines whether the <see cref="DropDownFormBase.DropDownOwner"/> property has to be prepapred to a position for the drop-down form.
		/// Preapres a position for the drop-down form.
		/// </summary>
		protected virtual bool PrepareDropDownLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			// Returning false makes RefreshBounds compute the placement. An override that returns
			// true supplies x, y, width and height itself and skips the grip, screen fitting and
			// alignment.
			return false;
		}
		/// <summary>
		/// Gets the bounds of the host control.
		/// </summary>
		/// <returns></returns>
		protected virtual Rectangle GetOwnerBounds()
		{
			// HostControl must implement IView here. An extended owner can name a content element
			// other than the view's root element.
			var ownerControl = DropDownOwner.HostControl;
			var owner = ownerControl as IView;
			var contentElement = owner.Element;
			var content = DropDownOwner as IDropDownOwnerExtended;
			if (content != null)
				contentElement = content.ContentElement;

			// A dirty element is laid out first so the bounds read below are current; the layout
			// runs on the view's root element.
			if (contentElement.IsDirty)
			{
				using (var g = ownerControl.CreateGraphics())
					(owner.Element as Element)?.Layout(g);
			}

			// These bounds are in host-control client coordinates; RefreshBounds converts them to
			// screen coordinates.
			var rect = owner.GetBounds(contentElement);

			// C1TFSC #126593: If we change DPI and host is Line, then LineStyle.Margins has not been applied.
			if (contentElement.Style != null)
				rect = contentElement.Style.MarginsRtl.Deflate(rect);

			return rect;
		}
		/// <summary>
		/// Refreshes the bounds of the form.
		/// </summary>
		protected virtual void RefreshBounds()
		{
			// Starts from the unswapped corners; the placement below may swap them when the form
			// opens above the host.
			_corners2 = Corners;

			Rectangle r = DropDownOwner.HostControl.RectangleToScreen(GetOwnerBounds());

			SetBounds(r.X, r.Y, Width, Height);

			int x = 0;
			int y = 0;
			int width = 0;
			int height = 0;
			// Default path example: content 200x150 with a Height grip scaled to 10 gives a
			// 200x160 form. AdjustDropDownFormBounds places it, and unless the owner sticks
			// drop-downs to a side border, ApplyDropDownAlign then replaces x and y using the
			// owner's alignment and gap.
			if (!PrepareDropDownLocation(ref x, ref y, ref width, ref height, r))
			{
				Size size = GetContentSize();
				width = size.Width;
				height = size.Height;
				_controlInitialBounds = new Rectangle(0, 0, width, height);

				height = _borderDrawer.Grip.AddGripSize(height);
				AdjustDropDownFormBounds(ref x, ref y, ref width, ref height, r);
				if (!DropDownOwner.StickDropDownToSideBorder)
				{
					ApplyDropDownAlign(ref x, ref y, ref width, ref height, r);
					// A form placed above the host gets its grip at the top and mirrored corners,
					// so the rounded edge faces away from the host.
					bool above = y < r.Top;
					_borderDrawer.Grip.GripAtBottom = !above;
					_corners2 = above ? Corners.SwapTopBottom() : Corners;
				}
			}

			// The control gets the new size minus the border thickness and grip height.
			var newBounds = new Rectangle(0, 0, width, height);

			SetBounds(x, y, width, height);

			Win32.FrameChanged(this.Handle);

			newBounds = _borderDrawer.DeflateForBorder(newBounds);

			Control?.SetBounds(0, 0, newBounds.Width, newBounds.Height);

			// The region is built last, once the window has its final size.
			UpdateFormRegion();
		}


		/// <summary>
		/// Gets the size of borders.
		/// </summary>
		protected Size GetBorderSize()
		{
			return _borderDrawer.GetBorderThickness();
		}

		/// <summary>
		/// Determines whether the mouse pointer is on the drop-down form or the host control.
		/// </summary>
		protected virtual void CheckHover()
		{
		}

		/// <summary>
		/// Closes the drop-down form and the parent forms in this order.
		/// </summary>
		/// <param name="doPost"><see langword="true" />  to send the <see cref="IDropDownOwner.PostChanges"/> method; Otherwise, false.</param>
		protected void CloseDropDown(bool doPost)
		{
			// IsClosing stays set on the owner for the whole close.
			DropDownOwner.IsClosing = true;
			var focusedForm = GetParentForm();
			var parentForm = focusedForm as DropDownFormBase;

			DropDownFormBase onlyFocusAbleFilter = null;
			// Focus goes back to the parent form before hiding when it can take it. A parent
			// drop-down that is not focusable is passed along instead, so its chain counts as
			// internal focus movement while this form hides.
			if (focusedForm != null && focusedForm.CanFocus && (parentForm == null || parentForm.Focusable))
				focusedForm.Focus();
			else if (parentForm != null && !parentForm.Focusable)
				onlyFocusAbleFilter = parentForm;

			CloseForms(null, doPost, onlyFocusAbleFilter);

			// The parent forgets its child and is shown again, which reinstalls its message filter
			// and draws the top-level form active.
			if (parentForm != null)
			{
				parentForm._childForm = null;
				parentForm.ShowFormEx(true);
			}

			DropDownOwner.IsClosing = false;
		}

		/// <summary>
		/// Closes this form and every drop-down above it, marshalling to the form's own UI thread
		/// when called from another one.
		/// </summary>
		protected void CloseAllForms()
		{
			if (InvokeRequired)
			{
				Invoke(new Action(() =>
				{
					CloseForms();
				}));
			}
			else
			{
				CloseForms();
			}
		}
		/// <summary>
		/// Closes this form and then its ancestors until one with NoHideOnItemClick. Example: chain
		/// A (NoHideOnItemClick) &gt; B &gt; C, clicked in C: C closes posting clickedElement, B
		/// closes with its own AlwaysPostChanges, the loop stops at A, and A is shown again.
		/// </summary>
		protected void ItemClicked(Element clickedElement, bool doPost, bool forceToCloseThis)
		{
			// NoHideOnItemClick = true => never close => no need to filtering form.
			if (!forceToCloseThis && NoHideOnItemClick)
				return;

			// The top-level form that is not a drop-down takes focus first, wrapped in tracking so
			// the chain sees the move as internal.
			Form en = GetFormToRedirectMessageFilter();
			if (en != null && en.CanFocus)
			{
				StartTrackingInternalFocusMovement();
				en.Focus();
				EndTrackingInternalFocusMovement();
			}
			DropDownFormBase current = this;
			do
			{
				current.CloseForms(clickedElement, doPost);
				// Only the form that was clicked receives the clicked element when changes are
				// posted.
				clickedElement = null;
				current = current.GetParentForm() as DropDownFormBase;
				if (current == null)
					break;
				current._childForm = null;
				doPost = current.AlwaysPostChanges;
			}
			while (!current.NoHideOnItemClick);

			// When the walk passed the topmost drop-down, the top-level form is activated and
			// focused instead.
			if (current == null)
				ActivateFormEx(true);
			else
				current.ShowFormEx(activateParentImm: true);
		}
		/// <summary>
		/// Gets the parent form of this form.
		/// </summary>
		/// <returns>A Form that represents the parent form.</returns>
		protected Form GetParentForm()
		{
			// Null when the owner has no host control or the host is not on a form.
			return DropDownOwner.HostControl?.FindForm();
		}

		/// <summary>
		/// Example, Default alignment, left to right: host X=100, width 300. A 200-wide form gives
		/// 200&lt;300, so x = 400-200 = 200 (right edges aligned); a 400-wide form gives x = 100.
		/// </summary>
		protected void ApplyDropDownAlign(ref int x, ref int y, ref int width, ref int height, Rectangle rect)
		{
			// Adjust for Screen working area.
			var screenBounds = Screen.FromRectangle(rect).WorkingArea;

			bool isRightToLeft = DropDownOwner.IsRightToLeft;
			switch (DropDownOwner.DropDownAlign)
			{
				case DropDownAlignment.Default:
					if (width < rect.Width)
						x = isRightToLeft ? rect.X : rect.Right - width;
					else
						x = isRightToLeft ? rect.Right - width : rect.X;
					break;

				case DropDownAlignment.Left:
					x = isRightToLeft ? rect.Right - width : rect.X;
					break;

				case DropDownAlignment.Center:
					x = rect.X + (rect.Width - width) / 2;
					break;

				case DropDownAlignment.Right:
					x = isRightToLeft ? rect.X : rect.Right - width;
					break;
			}

			// The right-edge clamp runs before the left-edge clamp, so the left edge wins when the
			// form is wider than the screen.
			if (x + width > screenBounds.Right)
				x = screenBounds.Right - width;

			// Below the host plus the owner's gap is tried first. If it overflows the bottom,
			// above the host (without the gap) is tried. If that overflows the top as well, the
			// form stays directly below the host and its height shrinks to the space left.
			y = rect.Bottom + DropDownOwner.GapHeight;

			// show below control
			if (y + height > screenBounds.Bottom)
			{
				// show above control
				y = rect.Top - height;
				if (y < screenBounds.Top)
				{
					y = rect.Bottom;
					height = screenBounds.Bottom - y;
				}
			}

			if (x < screenBounds.Left)
				x = screenBounds.Left;
		}
		#endregion

#region Protected Property
		/// <summary>
		/// Gets or sets the background color for the form.
		/// </summary>
		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				// transparency seems to cause problems without AllowTransparent set..
				if (!value.Equals(Color.Empty) && !GetStyle(ControlStyles.SupportsTransparentBackColor))
				{
					// A partly transparent color is ignored without error and the previous color
					// stays; Color.Empty always passes.
					if (value.A < 255)
						return;
				}
				base.BackColor = value;
			}
		}
		/// <summary>
		/// Gets the Win32 initilization properties.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				// Read when the handle is created. It keeps screen bits under the popup, adds an
				// optional drop shadow, removes the sizing frame and min/max boxes, and makes the
				// window topmost.
				CreateParams createParams = base.CreateParams;
				createParams.ClassStyle |= (int)WindowClassStyle.SaveBits;

				if (HasShadow)
					createParams.ClassStyle |= (int)WindowClassStyle.DropShadow;

				createParams.Style |= (int)WindowStyle.ClipSiblings;
				createParams.Style &= ~(int)(WindowStyle.ThickFrame | WindowStyle.MinimizeBox | WindowStyle.MaximizeBox);

				createParams.ExStyle |= (int)WindowExtendedStyle.TopMost;

				// A non-focusable form is created as a no-activate child window so clicks on it
				// never take activation; CreateHandle then detaches it from any parent.
				if (!Focusable)
				{
					createParams.Style |= (int)(WindowStyle.Child | WindowStyle.ClipChildren);
					createParams.ExStyle |= (int)WindowExtendedStyle.NoActivate;
				}

				// A tool window stays out of the taskbar and the Alt+Tab list.
				createParams.ExStyle |= (int)WindowExtendedStyle.ToolWindow;
				return createParams;
			}
		}
		/// <summary>
		/// Creates a form to use with the type DropDownBase.
		/// </summary>
		protected override void CreateHandle()
		{
			if (IsDisposed)
				return;

			base.CreateHandle();

			// Detaching the handle from any parent window makes the form a top-level window on the
			// desktop (off Win32 a form without a parent is one already).
			if (Win32.IsWin32)
				Win32.SetParent(Handle, IntPtr.Zero);

			// A focusable form gets WM_SETFOCUS straight from default processing; a non-focusable
			// one has its WinForms parent cleared.
			if (Focusable && !IsDisposed)
			{
				// call direct to the base prevent from show the DDF
				Message m = Message.Create(this.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
				DefWndProc(ref m);
			}
			else
				Parent = null;
		}

		/// <summary>
		/// Corresponds the <see cref="Form.Visible"/> property before changes.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (IsDisposed)
				return;

			// On hide the owner is told the drop-down closed and the control gets back its
			// measured content bounds.
			if (!Visible)
			{
				OnOwnerDropDownClosed();
				Control?.SetBounds(_controlInitialBounds.X, _controlInitialBounds.Y, _controlInitialBounds.Width, _controlInitialBounds.Height);
				return;
			}

			if (Control != null)
			{
				Control.RightToLeft = DropDownOwner.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
			}
			// Bounds are computed before the owner is notified, so the owner sees the final
			// placement.
			RefreshBounds();
			CheckHover();

			OnOwnerDropDownOpened();
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows Message to process.</param>
		protected override void WndProc(ref Message m)
		{
			int msg = m.Msg;
			switch (msg)
			{
				// A WM_NCACTIVATE with wParam 0 deactivates; IgnoreNextDeactivate swallows exactly
				// one of them.
				case WM_NCACTIVATE:
					if (m.WParam.ToInt32() == 0 && IgnoreNextDeactivate)
					{
						IgnoreNextDeactivate = false;
						m.Result = IntPtr.Zero;
						return;
					}
					break;

				case WM_SYSCOMMAND:
					var wparam = m.WParam.ToInt32();
					// Alt-menu commands never reach this form; the keyboard menu is passed to the
					// top-level form so its shortcuts still work.
					if (wparam is SC_KEYMENU or SC_MENU)
					{
						if (wparam == SC_KEYMENU)
						{
							// toplevel shortcut needs to be handled by the top level form
							Form parent = GetFormToRedirectMessageFilter();
							if (parent != null)
								Win32.SendMessage(parent.Handle, m.Msg, m.WParam, IntPtr.Zero);
						}

						m.Result = IntPtr.Zero;
						return;
					}
					// Block Form Size Command
					else if (wparam is SC_MINIMIZE or SC_MAXIMIZE)
					{
						m.Result = IntPtr.Zero;
						return;
					}
					break;

				// wParam 0 means another application is being activated, so the whole chain
				// closes.
				case WM_ACTIVATEAPP:
					if (m.WParam == IntPtr.Zero)
						CloseForms();
					break;

				case WM_CANCELMODE:
					CloseForms();
					break;

				// A hit on the grip glyph answers HTCLIENT and returns; every other hit goes on to
				// the base handler.
				case WM_NCHITTEST:
					if (_borderDrawer.HandleNcHitTest(ref m))
						return;

					break;

				// Non-client painting and the client-area calculation are done only by
				// SizingBorder; the base handler never sees them.
				case WM_NCPAINT:
					_borderDrawer.PaintBorder();
					return;

				case WM_NCCALCSIZE:
					_borderDrawer.AdjustNonClientRect(ref m);
					return;

				// A left press on the grip starts a resize and is not passed on.
				case WM_LBUTTONDOWN:
					if (_borderDrawer.TryStartResize(ref m))
						return;
					break;
			}

			base.WndProc(ref m);

			// After default handling, mouse activation is refused, and any hit test not claimed by
			// the grip becomes HTTRANSPARENT.
			msg = m.Msg;
			switch (msg)
			{
				case WM_MOUSEACTIVATE:
					m.Result = new IntPtr(MA_NOACTIVATE);
					return;

				case WM_NCHITTEST:
					m.Result = new IntPtr(HTTRANSPARENT);
					return;
			}
		}

		/// <summary>
		/// Occurs when a form loses focus and is not the active form.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);

			if (ClosingUp)
				return;

			// The chain closes when activation moved to a form that is neither a drop-down nor
			// this chain's top-level form. With no top-level form, nothing happens.
			Form currentActiveForm = GetFormToRedirectMessageFilter();
			if (currentActiveForm != null)
			{
				Form active = Form.ActiveForm;
				if (active is not DropDownFormBase && active != currentActiveForm)
				{
					CloseForms();
				}
			}
		}

		/// <summary>
		/// Processes keystrokes that the user sends to the form.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (e.Handled)
				return;

			// Enter goes through ItemClicked without forcing, so NoHideOnItemClick still keeps the
			// form open. Escape closes without posting changes.
			if (e.KeyChar == '\r' && !NoPostOnEnter)
			{
				e.Handled = true;
				ItemClicked(null, true, false);
			}

			if (e.KeyChar == (char)Keys.Escape && !NoCancelOnEscape)
			{
				e.Handled = true;
				CloseDropDown(false);
			}
		}

		/// <summary>
		/// Every bounds change raises BoundsChangedInternal with the old and new bounds; the UIA
		/// BoundsChanged event is wired to it.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			var oldBounds = Bounds;
			base.SetBoundsCore(x, y, width, height, specified);
			BoundsChangedInternal?.Invoke(this, new C1.Win.Util.BoundsChangedEventArgs(oldBounds, Bounds));
		}

		#endregion

		#region Private Method

		private void UpdateFormRegion()
		{
			// Managed bounds are synced with the window before the region is rebuilt.
			UpdateBounds();
			if (Region != null)
			{
				Region.Dispose();
				Region = null;
			}

			// Without rounded corners the window stays rectangular with no region.
			if (Corners.IsEmpty)
				return;

			// Obtain real window size (treat PaintClient and NcPaint separated)
			var rectWindow = new Win32.RECT(0, 0, 0, 0);
			// The region follows the whole window rectangle, border included, not just the client
			// area; if the rectangle cannot be read, no region is set.
			if (!Win32.GetWindowRect(Handle, ref rectWindow))
				return;

			var realBounds = new Rectangle(0, 0, rectWindow.right - rectWindow.left, rectWindow.bottom - rectWindow.top);
			using (GraphicsPath path = DrawUtil.CreatePath(_corners2, DropDownOwner.IsRightToLeft, realBounds))
			{
				Region = new Region(path);
			}
		}

		/// <summary>
		/// Adjusts the size and position of the form.
		/// </summary>
		private void AdjustDropDownFormBounds(ref int x, ref int y, ref int width, ref int height, Rectangle relativeRect)
		{
			// The grip starts at the bottom; the code below moves it to the top when the form ends
			// up above its host.
			_borderDrawer.Grip.GripAtBottom = true;

			// Adjust for Screen working area.
			var screenBounds = Screen.FromRectangle(relativeRect).WorkingArea;

			bool stickDropDownToSideBorder = DropDownOwner.StickDropDownToSideBorder;

			if (!DropDownOwner.IsRightToLeft)
			{
				// Side mode example, left to right: host right edge 500, width 200, screen right
				// 600. x = 501 overflows (701 > 600), so x = host left - 201; if that is off the
				// left edge, x = 600 - 200 = 400.
				if (stickDropDownToSideBorder)
				{
					x = relativeRect.Right + 1;
					if (x + width > screenBounds.Right)
					{
						// no space on right, try to place on left
						x = relativeRect.Left - width - 1;

						if (x < screenBounds.Left)
							x = screenBounds.Right - width; // not enough space, use as big as possible
					}
				}
				else
				{
					if (width < relativeRect.Width)
						x = relativeRect.Right - width;
					else
						x = relativeRect.X;
				}
			}
			else
			{ // is RTL
				if (stickDropDownToSideBorder)
				{
					x = relativeRect.Left - width - 1;
					if (x < screenBounds.Left)
					{
						x = relativeRect.Right + 1;
						if (x + width > screenBounds.Right)
						{
							x = screenBounds.Left; // not enough space, use as big as possible
						}
					}
				}
				else
				{
					if (width < relativeRect.Width)
						x = relativeRect.X;
					else
						x = relativeRect.Right - width;
				}
			}

			// In side mode the top aligns with the host's top and is pushed up when it overflows
			// the bottom; that also swaps the corners and moves the grip to the top.
			if (stickDropDownToSideBorder)
			{
				y = relativeRect.Top;
				if (y + height > screenBounds.Bottom)
				{
					this._corners2 = Corners.SwapTopBottom();
					_borderDrawer.Grip.GripAtBottom = false;

					y = screenBounds.Bottom - height;
				}
				if (y < screenBounds.Top)
					y = screenBounds.Top;
			}
			else
			{
				if (x + width > screenBounds.Right)
					x = screenBounds.Right - width;
				if (x < screenBounds.Left)
					x = screenBounds.Left;

				// Below the host is tried first, then above. If above overflows the top, the form
				// is pinned to the screen bottom and may cover the host.
				y = relativeRect.Bottom;
				if (y + height > screenBounds.Bottom)
				{
					// show above control
                    _borderDrawer.Grip.GripAtBottom = false;
					this._corners2 = Corners.SwapTopBottom();
					y = relativeRect.Top - height;
					if (y < screenBounds.Top)
					{
						y = screenBounds.Bottom - height;
					}
				}
			}
		}
		#endregion

#region Filtering
		/// <summary>
		/// The filter is installed first so this form becomes _filteringForm. Then the form comes
		/// to the front, the top-level form is drawn active, and a focusable control takes focus.
		/// </summary>
		private void ShowFormEx(bool activateParentImm)
		{
			SetMessageFilter();
			this.BringToFront();
			ActivateFormEx(false);
			
			if (Focusable && Control is { CanFocus: true })
			{
				if (activateParentImm)
					StartTrackingInternalFocusMovement();
				Control.Focus();
				if (activateParentImm)
					EndTrackingInternalFocusMovement();
			}
		}
		
		private void ActivateFormEx(bool toFront)
		{
			// WM_NCACTIVATE with wParam 1 keeps the top-level form's caption drawn active while
			// the drop-down holds focus.
			if (GetFormToRedirectMessageFilter() is { } parentForm)
			{
				if (parentForm != null && (parentForm != Form.ActiveForm))
					Win32.SendMessage(parentForm.Handle, WM_NCACTIVATE, new IntPtr(1), IntPtr.Zero);
				if (toFront && parentForm.CanFocus)
				{
					StartTrackingInternalFocusMovement();
					parentForm.Focus();
					EndTrackingInternalFocusMovement();
				}

				// A form with AllowTransparency is repainted after the activation change.
				if (parentForm is { AllowTransparency: true })
					parentForm.Invalidate();
			}
		}


		/// <summary>
		/// Walks up past every drop-down form and returns the first form that is not one, or null.
		/// Example: A (plain form) &gt; B &gt; C gives A, whichever of B or C asks.
		/// </summary>
		private Form GetFormToRedirectMessageFilter()
		{
			Form thisParent = GetParentForm();
			DropDownFormBase currentForm = thisParent as DropDownFormBase;

			while (currentForm != null)
			{
				thisParent = currentForm.GetParentForm();
				currentForm = thisParent as DropDownFormBase;
			}
			return thisParent;
		}

		/// <summary>
		/// Gets the form to redirect user input that comes to the application queue. Contrary to GetFormToRedirectMessageFilter, can find the first focusable parent dropdown. 
		/// </summary>
		/// <returns>A <see cref="Form"/> that should receive the input focus.</returns>
		private Form GetFormToRedirectUserInput()
		{
			// Starts with this form and returns the first focusable drop-down or the first form
			// that is not a drop-down.
			Form form = this;

			do
			{
				var ddfForm = form as DropDownFormBase;
				if (ddfForm == null || ddfForm.Focusable)
					return form;

				form = ddfForm.GetParentForm();
			}
			while (form != null);

			return null;
		}
		#endregion

		/// <summary>
		/// Scales a pixel value to the form's current DeviceDpi.
		/// </summary>
		private int ToDPI(int value)
		{
			return DpiHelper.ScaleToDPI(value, DeviceDpi);
		}

		private Size ToDPI(Size value)
		{
			return DpiHelper.ScaleToDPI(value, DeviceDpi);
		}

		#region PreFilterMessage, IDropDownMembers
		/// <summary>
		/// Only the static reference is replaced; any other form's registration stays in
		/// Application's list until that form calls ClearMessageFilter.
		/// </summary>
		private void SetMessageFilter()
		{
			Application.AddMessageFilter(this);
			_filteringForm = this;
		}

		private void ClearMessageFilter()
		{
			Application.RemoveMessageFilter(this);
			_filteringForm = null;
		}

		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			// Every path returns false, so messages always reach their windows; the filter only
			// watches them.
			if (IsDisposed)
				return false;

			bool fromParentMenu = false;

			switch (m.Msg)
			{
				// Mouse moves on any window drive an active drag-resize; a button release ends it.
				case WM_MOUSEMOVE:
					_borderDrawer.ResizeByDrag(m);
					break;
				case WM_NCMOUSEMOVE:
					_borderDrawer.ResizeByDrag(m);
					break;
				case WM_NCLBUTTONUP:
				case WM_LBUTTONUP:
					_borderDrawer.TryEndResize(ref m);
					break;
				case WM_PAINT:
					// When focus has left the form that should hold user input, the focused window
					// is handled as if it had been clicked.
					Form focusForm = GetFormToRedirectUserInput();
					nint focusedHandle = Win32.GetFocus();
					if (focusForm != null && !Win32.IsChild(focusForm.Handle, focusedHandle))
						HandleMouseDownMessage(focusedHandle);
					break;
				case WM_NCLBUTTONDOWN:
				case WM_NCLBUTTONDBLCLK:
				case WM_LBUTTONDOWN:
				case WM_LBUTTONDBLCLK:
				case WM_RBUTTONDOWN:
					fromParentMenu = HandleMouseDownMessage(m.HWnd);
					// A click outside the chain closes it unless the clicked window's root is both
					// topmost and a tool window.
					if (!fromParentMenu)
					{
						// a click on a window that is not a topmost tool window closes the forms
						int exStyle = Win32.GetWindowLong(Win32.GetAncestor(m.HWnd, GA_ROOT), GWL_EXSTYLE);
						if ((exStyle & WS_EX_TOPMOST) != WS_EX_TOPMOST || (exStyle & WS_EX_TOOLWINDOW) != WS_EX_TOOLWINDOW)
						{
							CloseForms();
							fromParentMenu = true;
						}
					}
					break;
			}

			// A DialogResult set on the form closes it, forced past NoHideOnItemClick, unless the
			// message was a click inside the chain. Changes post only for OK or Yes.
			if (!fromParentMenu && DialogResult != DialogResult.None)
				ItemClicked(null, DialogResult == DialogResult.OK || DialogResult == DialogResult.Yes, forceToCloseThis: true);

			return false;
		}

		/// <summary>
		/// Returns true for clicks that belong to the chain: on this form, on any drop-down form,
		/// or on the top-level form. Clicks on those last two close forms down to the clicked one,
		/// except a click on the owner's focusable control inside the form that holds user input.
		/// </summary>
		private bool HandleMouseDownMessage(nint maChildHandle)
		{
			bool from_parent_menu = false;
			if (maChildHandle != IntPtr.Zero)
			{
				Control c = Control.FromChildHandle(maChildHandle);

				if (c != null)
				{
					Form cthis = c.FindForm();
					if (cthis == null)
					{
						// A ToolStripDropDown has no form, so the form of its owner item is used.
						ToolStripDropDown cm = c as ToolStripDropDown;
						if (cm != null)
						{
							cthis = cm.OwnerItem?.Owner?.FindForm();
						}
					}
					if (cthis == this) // Only this form is clicked
					{
						from_parent_menu = true;
					}
					else if (/* Is DDF */cthis is DropDownFormBase
						|| /* is FocusableParent */ cthis == GetFormToRedirectMessageFilter())
					{
						bool touchedTopForm = cthis == GetFormToRedirectUserInput();
						bool touchedFocusableTargetControl = c == DropDownOwner.GetFocusableControl(); // the last clicked

						if (!touchedTopForm || !touchedFocusableTargetControl)
						{
							if (!from_parent_menu)
								CloseForms(cthis);
						}
						from_parent_menu = true;
					}
				}
			}

			return from_parent_menu;
		}

		/// <summary>
		/// Closes this form and every drop-down above it, each posting according to its own
		/// AlwaysPostChanges; children are closed first inside CloseForms.
		/// </summary>
		private void CloseForms()
		{
			var current = this;
			while (current != null)
			{
				current.CloseForms(null, current.AlwaysPostChanges);
				if (current.GetParentForm() is DropDownFormBase parent)
				{
					parent._childForm = null;
					current = parent;
				}
				else
				{
					break;
				}
			}
		}

		/// <summary>
		/// Closes from this form upward, keeping the given form and its ancestors open. Example:
		/// chain A &gt; B &gt; C &gt; D with B kept: B is shown again, which makes it the filtering
		/// form, then D and C close and the loop stops at B.
		/// </summary>
		private void CloseForms(Form untouchable)
		{
			if (_filteringForm == this)
				ClearMessageFilter();

			var untouchableForm = untouchable as DropDownFormBase;
			if (untouchable != null && untouchableForm != null)
			{
				untouchableForm.ShowFormEx(activateParentImm: true);
			}

			DropDownFormBase current = this;
			while (true)
			{
				var parent = current.GetParentForm() as DropDownFormBase;
				current.CloseForms(null, current.AlwaysPostChanges);
				if (parent == null)
					break;
				parent._childForm = null;
				for (var existingUntouchable = untouchableForm; existingUntouchable != null; existingUntouchable = existingUntouchable.GetParentForm() as DropDownFormBase)
				{
					if (parent == existingUntouchable)
						return;
				}
				current = parent;
			}
		}

		private void CloseForms(Element clickedElement, bool doPost, DropDownFormBase onlyFocusAbleFilter = null)
		{
			// The guard stops re-entry from handlers that run while hiding, such as
			// OnVisibleChanged and OnDeactivate.
			if (ClosingUp)
				return;
			ClosingUp = true;

			// Children close depth-first, each before its parent.
			if (_childForm != null)
			{
				_childForm.CloseForms(null, _childForm.AlwaysPostChanges);
				_childForm = null;
			}

			if (_filteringForm == this)
				ClearMessageFilter();

			// Hiding runs OnVisibleChanged, which tells the owner the drop-down closed before any
			// changes are posted.
			if (onlyFocusAbleFilter == null)
				Visible = false;
			else
			{
				onlyFocusAbleFilter.StartTrackingInternalFocusMovement();
				Visible = false;
				onlyFocusAbleFilter.EndTrackingInternalFocusMovement();
			}

			if (doPost)
				DropDownOwner.OnPostChanges(clickedElement);

			ClosingUp = false;
		}

		/// <summary>
		/// Raises the flag on this form and every drop-down ancestor, remembering those already
		/// raised so a nested tracking pass does not clear them when it ends.
		/// </summary>
		private void StartTrackingInternalFocusMovement()
		{
			_cachedInternalFocusMovementParents = new List<Form>();

			var form = this;
			do
			{
				if (form.InternalFocusMovement)
					_cachedInternalFocusMovementParents.Add(form);
				else
					form.InternalFocusMovement = true;
				form = form.GetParentForm() as DropDownFormBase;
			}
			while (form != null);
		}
		/// <summary>
		/// Clears only the flags this pass raised and skips disposed forms; it does nothing without
		/// a matching start.
		/// </summary>
		private void EndTrackingInternalFocusMovement()
		{
			if (_cachedInternalFocusMovementParents == null)
				return;
			var form = this;
			do
			{
				if (!_cachedInternalFocusMovementParents.Contains(form) && !form.IsDisposed)
					form.InternalFocusMovement = false;
				form = form.GetParentForm() as DropDownFormBase;
			}
			while (form != null);
			_cachedInternalFocusMovementParents = null;
		}

		#endregion

		#region ISupportUia, IDropDownForm

		/// <summary>
		/// Exposes the form to UI Automation, with the owner as its parent and the owner's name.
		/// </summary>
		string ISupportUia.UiaName => (DropDownOwner as ISupportUia)?.UiaName;

		bool ISupportUia.IsOffscreen => false;

		bool ISupportUia.Visible => Visible;

		bool ISupportUia.Enabled => Enabled;

		ISupportUia ISupportUia.Parent => DropDownOwner as ISupportUia;

		Point ISupportUia.Location => Location;

		Size ISupportUia.Size => Size;

		event EventHandler ISupportUia.VisibleChanged
		{
			add => VisibleChanged += value;
			remove => VisibleChanged -= value;
		}

		event EventHandler ISupportUia.EnabledChanged
		{
			add => EnabledChanged += value;
			remove => EnabledChanged -= value;
		}

		event EventHandler<C1.Win.Util.BoundsChangedEventArgs> ISupportUia.BoundsChanged
		{
			add => BoundsChangedInternal += value;
			remove => BoundsChangedInternal -= value;
		}

		event EventHandler ISupportUia.GotFocus
		{
			add => GotFocus += value;
			remove => GotFocus -= value;
		}

		event EventHandler ISupportUia.LostFocus
		{
			add => LostFocus += value;
			remove => LostFocus -= value;
		}

		void ISupportUia.SetFocus()
		{
			Focus();
		}

		/// <summary>
		/// Copies the virtual GetInnerItems result into a new list.
		/// </summary>
		IEnumerable<UiaItem> ISupportUiaContainer.GetInnerItems(UiaItem uiaObject)
		{
			var items = new List<UiaItem>();
			items.AddRange(GetInnerItems(uiaObject));
			return items;
		}

		/// <summary>
		/// Gets the accessibility items contained in the form.
		/// </summary>
		protected virtual IEnumerable<UiaItem> GetInnerItems(UiaItem uiaObject)
		{
			// The base form reports no inner items.
			return new UiaItem[0];
		}

		bool IDropDownForm.Visible
		{
			get => Visible;
			set => Visible = value;
		}

		bool IDropDownForm.IsDisposed => IsDisposed;

		void IDropDownForm.Close()
		{
			Close();
		}

		#endregion

		/// <summary>
		/// Reserves the non-client border and grip space, paints them, and resizes the form while
		/// the grip is dragged. The press point and bounds are kept in screen coordinates for
		/// ResizeByDrag.
		/// </summary>
		private class SizingBorder
		{
			private readonly DropDownFormBase _owner;
			private const int NcBorder = 1;
			private bool _resizing;
			private Point _mouseDownPoint;
			private Rectangle _mouseDownBounds;
			private readonly SizeGrip _grip;
			private Color _borderColor; // BorderColor in DropDownBase class
			private bool _plainBorders; // PlainBorders in DropDownBase class

			public SizingBorder(DropDownFormBase owner)
			{
				_owner = owner;
				this._grip = new SizeGrip(owner, this);
			}

			internal SizeGrip Grip
			{
				get
				{
					return this._grip;
				}
			}

			public Color BorderColor2
			{
				get
				{
					return _borderColor;
				}
				set
				{
					_borderColor = value;
				}
			}

			public bool PlainBorders2
			{
				get
				{
					return _plainBorders;
				}
				set
				{
					_plainBorders = value;
				}
			}
			/// <summary>
			/// Rounded plain border: 2 scaled pixels. Square plain border: NcBorder scaled. No
			/// plain border: zero, and DeflateForBorder then leaves bounds unchanged.
			/// </summary>
			public Size GetBorderThickness()
			{
				if (!_owner.Corners.IsEmpty && PlainBorders2)
					return _owner.ToDPI(new Size(2, 2));
				else if (PlainBorders2)
					return _owner.ToDPI(new Size(NcBorder, NcBorder));
				else
					return new Size(0, 0);
			}

			/// <summary>
			/// Paints through the window DC with the client area clipped out, so only the border
			/// ring and grip are drawn: background first, then grip, then border. Paint errors are
			/// swallowed, and the DC is always released.
			/// </summary>
			public void PaintBorder()
			{
				if (!PlainBorders2)
					return;

				var existingCorners = _owner.Corners;
				var handle = _owner.Handle;
				var hdc = Win32.GetWindowDC(handle);
				Graphics graphics = null;

				try
				{
					graphics = Graphics.FromHdc(hdc);
					Region existingRegion = graphics.Clip;
					var windowBound = new Win32.RECT(0, 0, 0, 0);
					if (Win32.GetWindowRect(handle, ref windowBound))
					{
						var bounds = new Rectangle(0, 0, windowBound.right - windowBound.left, windowBound.bottom - windowBound.top);
						// exclude client area
						graphics.SetClip(bounds);
						graphics.ExcludeClip(this.DeflateForBorder(bounds));

						var borderWidth = _owner.ToDPI(NcBorder); // shorter margin since 1 px is difficult to handle with dpi
						using (var background = new SolidBrush(_owner.BackColor))
						{
							graphics.FillRectangle(background, bounds);
						}

						this.Grip.PaintGrip(graphics);

						if (_owner.Corners.IsEmpty) // sole Line, Combo.PlainBorders case
						{
							using (var p = new Pen(BorderColor2, borderWidth))
							{
								// The rectangle is inset by the pen width so the whole stroke
								// stays inside the window.
								graphics.DrawRectangle(p, 0, 0, bounds.Width - borderWidth, bounds.Height - borderWidth);
							}
						}
						else // rounded corner avaiable cases
						{
							using (var brush = new SolidBrush(BorderColor2))
							using (var path = DrawUtil.CreateBorderPath(existingCorners, false, bounds, (Thickness)borderWidth))
							{
								graphics.FillPath(brush, path);
							}
						}
					}
					graphics.Clip = existingRegion;
				}
				catch
				{
				}
				finally
				{
					if (graphics != null)
						graphics.Dispose();
					Win32.ReleaseDC(handle, hdc);
				}
			}

			/// <summary>
			/// Replaces the WM_NCCALCSIZE rectangle with the deflated one. Example with a square
			/// border of scaled 1 and a Height grip of scaled 10: a 200x160 window gives a 198x148
			/// client area.
			/// </summary>
			public void AdjustNonClientRect(ref Message m)
			{
				var windowRect = (Win32.RECT)(m.GetLParam(typeof(Win32.RECT)));
				var paintRect = windowRect.ToRectangle();
				windowRect.CopyFrom(DeflateForBorder(paintRect));
				Marshal.StructureToPtr(windowRect, m.LParam, true);
			}

			public bool TryStartResize(ref Message m)
			{
				int xLParam = Win32.GET_X_LPARAM(m.LParam);
				int yLParam = Win32.GET_Y_LPARAM(m.LParam);

				var lParamPoint = new Point(xLParam, yLParam);
				// In right-to-left layout x is mirrored so it can be compared with the glyph
				// rectangle.
				int realX = _owner.DropDownOwner.IsRightToLeft ? _owner.Width - lParamPoint.X : lParamPoint.X; // compare same coordinate
				var unsizable = Grip.Painter.GetGlyphRect(true);
				if (unsizable.Contains(realX, lParamPoint.Y))
				{
					// The screen press point and starting bounds are the base that ResizeByDrag
					// measures from.
					_resizing = true;
					_mouseDownPoint = _owner.PointToScreen(new Point(lParamPoint.X, lParamPoint.Y));
					_mouseDownBounds = _owner.Bounds;

					UpdateCursor();
					m.Result = IntPtr.Zero;

					return true;
				}
				return false;
			}

			public bool TryEndResize(ref Message m)
			{
				if (_resizing && Grip.SizingMode != FormSizingMode.None)
				{
					_resizing = false;
					UpdateCursor();
					m.Result = IntPtr.Zero;
					return true;
				}
				return false;
			}

			/// <summary>
			/// In Both mode the diagonal cursor depends on the grip's side and on right-to-left
			/// layout.
			/// </summary>
			public void UpdateCursor()
			{
				if (!_resizing)
					_owner.Cursor = null;
				else
				{
					switch (Grip.SizingMode)
					{
						case FormSizingMode.Height:
							_owner.Cursor = Cursors.SizeNS;
							break;

						case FormSizingMode.Both:
	                        bool isRtl = _owner.DropDownOwner.IsRightToLeft;
							if (Grip.GripAtBottom)
								_owner.Cursor = (isRtl) ? Cursors.SizeNESW : Cursors.SizeNWSE;
							else
								_owner.Cursor = (isRtl) ?  Cursors.SizeNWSE : Cursors.SizeNESW;
							break;

						case FormSizingMode.None:
							_owner.Cursor = null;
							break;
					}
				}
			}

			public bool HandleNcHitTest(ref Message m)
			{
				if (!PlainBorders2)
				{
					m.Result = new IntPtr(HTTRANSPARENT);
					return false;
				}
				// lParam holds screen coordinates, so the glyph rectangle is moved by the form
				// location before the test. Returning HTCLIENT lets the press arrive as
				// WM_LBUTTONDOWN for TryStartResize.
				int x = Win32.GET_X_LPARAM(m.LParam);
				int y = Win32.GET_Y_LPARAM(m.LParam);
				var unsizable = Grip.Painter.GetGlyphRect(false);
				unsizable.Offset(_owner.Location);
				if (unsizable.Contains(x, y))
				{
					m.Result = new IntPtr(HTCLIENT);
					return true;
				}

				m.Result = new IntPtr(HTTRANSPARENT);
				UpdateCursor();
				return false;
			}

			public void ResizeByDrag(Message m)
			{
				if (!_resizing)
					return;

				// Any button state other than the left button alone ends the resize.
				if (m.WParam.ToInt32() != MK_LBUTTON)
				{
					UpdateCursor();
					_resizing = false;
					return;
				}

				int x = Win32.GET_X_LPARAM(m.LParam);
				int y = Win32.GET_Y_LPARAM(m.LParam);

				// Messages come from any window through the filter, so the point is converted with
				// that window's control, or the cursor position is used.
				var cc = Control.FromHandle(m.HWnd);
				var p = cc != null ? cc.PointToScreen(new Point(x, y)) : Control.MousePosition;

				int dy = p.Y - this._mouseDownPoint.Y;
				int dx = p.X - this._mouseDownPoint.X;

				var f = this._mouseDownBounds;

				int candidate;
				var maxHeight = _owner.MaximumSize.Height;
				var minHeight = _owner.MinimumSize.Height;

				var maxWidth = _owner.MaximumSize.Width;
				var minWidth = _owner.MinimumSize.Width;

				var isRtl = _owner.DropDownOwner.IsRightToLeft;

				// With the grip on top, dragging up grows the form; in right-to-left layout,
				// dragging left grows it.
				if (!Grip.GripAtBottom)
					dy *= -1;

				if (isRtl)
					dx *= -1;

				switch (Grip.SizingMode)
				{
					case FormSizingMode.Height:
						// Maximum sizes apply only when positive; minimum sizes always apply.
						// Example: height 160, grip at bottom, drag down 30, MaximumSize.Height
						// 180: 190 > 180, so dy = 20 and the height becomes 180.
						candidate = maxHeight;
						if (candidate > 0 && (f.Height + dy) > candidate)
							dy = candidate - f.Height;

						candidate = minHeight;
						if ((f.Height + dy) < candidate)
							dy = candidate - f.Height;

						f.Height += dy;

						// With the grip on top the top edge moves and the bottom edge stays fixed.
						if (!Grip.GripAtBottom)
							f.Y -= dy;
						break;

					case FormSizingMode.Both:

						candidate = maxHeight;
						if (candidate > 0 && (f.Height + dy) > candidate)
							dy = candidate - f.Height;

						candidate = minHeight;
						if ((f.Height + dy) < candidate)
							dy = candidate - f.Height;

						f.Height += dy;
						if (!Grip.GripAtBottom)
							f.Y -= dy;

						candidate = maxWidth;
						if (candidate > 0 && (f.Width + dx) > candidate)
							dx = candidate - f.Width;

						candidate = minWidth;
						if ((f.Width + dx) < candidate)
							dx = candidate - f.Width;

						// In right-to-left layout the left edge moves and the right edge stays
						// fixed.
						if (isRtl)
							f.X -= dx;

						f.Width += dx;
						break;
				}
				// The new bounds are applied, then the control is resized inside the border, the
				// region is rebuilt and the form repainted.
				_owner.SetBounds(f.X, f.Y, f.Width, f.Height);
				Win32.FrameChanged(_owner.Handle);

				var newSize = new Rectangle(0, 0, f.Width, f.Height);

				newSize = this.DeflateForBorder(newSize);
				_owner.Control?.SetBounds(0, 0, newSize.Width, newSize.Height);

				_owner.UpdateFormRegion();

				_owner.Invalidate();
			}

			/// <summary>
			/// Without a plain border the grip is not subtracted either.
			/// </summary>
			public Rectangle DeflateForBorder(Rectangle bounds)
			{
				if (!PlainBorders2)
					return bounds;

				var paddingSize = this.GetBorderThickness();
				bounds.Inflate(-paddingSize.Width, -paddingSize.Height);
				return this.Grip.ShrinkForGrip(bounds);
			}

			/// <summary>
			/// a nested class that has FormSizing logic (paintings/ functionilites)
			/// </summary>
			internal class SizeGrip
			{
				/// <summary>
				/// Grip height in unscaled pixels; every use scales it with ToDPI.
				/// </summary>
				private const int GripHeight = 10;
				private readonly DropDownFormBase _dropDownForm;
				private readonly SizingBorder _border;
				private readonly GripPainter _painter;
				private FormSizingMode _sizingMode;
				private bool _gripAtBottom = true;

				public SizeGrip(DropDownFormBase dropDownForm, SizingBorder border)
				{
					_dropDownForm = dropDownForm; _border = border; _painter = new GripPainter(this);
				}

				private DropDownFormBase DropDownForm
				{
					get
					{
						return _dropDownForm;
					}
				}

				private SizingBorder Border
				{
					get
					{
						return _border;
					}
				}

				internal GripPainter Painter
				{
					get
					{
						return _painter;
					}
				}
				public bool GripAtBottom
				{
					get
					{
						return _gripAtBottom;
					}
					set
					{
						_gripAtBottom = value;
					}
				}

				public FormSizingMode SizingMode
				{
					get
					{
						return _sizingMode;
					}
					set
					{
						_sizingMode = value;
					}
				}
				/// <summary>
				/// A full-width strip of grip plus border height, at the bottom or the top of the
				/// window; empty when there is no plain border.
				/// </summary>
				public Rectangle GetGripRect(bool hitTest = false)
				{
					if (!Border.PlainBorders2)
						return Rectangle.Empty;

					int gripHeight = DropDownForm.ToDPI(GripHeight);
					var border = Border.GetBorderThickness();
					int y = GripAtBottom ? DropDownForm.Height - gripHeight - border.Height : 0;
					// Client coordinates start below the top border and grip, so a top grip lies
					// at negative y in the coordinates that TryStartResize tests.
					if (hitTest && !GripAtBottom)
						y -= gripHeight + border.Height;

					return new Rectangle(0, y, DropDownForm.Width, gripHeight + border.Height);
				}

				public void PaintGrip(Graphics graphics)
				{
					if (SizingMode == FormSizingMode.None)
						return;
					using (var brush = new SolidBrush(DropDownForm.BackColor))
					{
						graphics.FillRectangle(brush, GetGripRect());
					}
					this._painter.PaintGlyph(graphics);
				}

				/// <summary>
				/// Example: scaled grip 10 and bounds 0,0,198,158 give 0,0,198,148 with the grip at
				/// the bottom and 0,10,198,148 with it at the top.
				/// </summary>
				public Rectangle ShrinkForGrip(Rectangle bounds)
				{
					if (SizingMode == FormSizingMode.None)
						return bounds;
					int gripHeight = DropDownForm.ToDPI(GripHeight);
					bounds.Height -= gripHeight;
					if (!GripAtBottom)
						bounds.Y += gripHeight;
					return bounds;
				}

				public int AddGripSize(int height)
				{
					if (SizingMode == FormSizingMode.None)
						return height;
					return DropDownForm.ToDPI(GripHeight) + height;
				}

				/// <summary>
				/// Computes the grip's hit rectangle and paints its three-dot glyph in the form's
				/// ForeColor.
				/// </summary>
				internal class GripPainter
				{
					private SizeGrip _grip;

					public GripPainter(SizeGrip grip)
					{
						_grip = grip;
					}

					public Rectangle GetGlyphRect(bool hitTest = false)
					{
						int gripHeight = _grip.DropDownForm.ToDPI(GripHeight);
						var borderBounds = _grip.Border.GetBorderThickness();
						var bounds = _grip.GetGripRect(hitTest);

						// In Both mode the glyph is a square as tall as the strip, in the right
						// corner, or the left corner in right-to-left layout; other modes use the
						// whole strip.
						if (_grip.SizingMode == FormSizingMode.Both)
						{
							var ddf = _grip.DropDownForm;
							var width = ddf.DropDownOwner.IsRightToLeft ? borderBounds.Width : ddf.Width - gripHeight - borderBounds.Width;
							return new Rectangle(width, bounds.Y, bounds.Height, bounds.Height);
						}
						return bounds;
					}

					public void PaintGlyph(Graphics graphics)
					{
						var existingForeColor = _grip.DropDownForm.ForeColor;
						var bounds = GetGlyphRect();
						var gap = _grip.DropDownForm.ToDPI(1);
						var size = _grip.DropDownForm.ToDPI(2);
						var total = size * 2;
						Rectangle middleRect, leftRect, rightRect;

						switch (_grip.SizingMode)
						{
							case FormSizingMode.Both:
								bounds.X += total + gap;
								bounds.Height -= total + gap;

								var lastTop = _grip.GripAtBottom ? bounds.Bottom : bounds.Bottom - total;
								var lastBottom = _grip.GripAtBottom ? bounds.Bottom - total : bounds.Bottom;

								var isRtl = _grip.DropDownForm.DropDownOwner.IsRightToLeft;
								var leftX = (isRtl) ? bounds.X - total : bounds.X;

								middleRect = new Rectangle(bounds.X, lastTop, size, size);
								leftRect = new Rectangle(leftX, lastBottom, size, size);
								rightRect = new Rectangle(bounds.X - total, lastTop, size, size);
								break;

							// Other modes draw three dots in a row around the strip's horizontal
							// middle; with scaled size 2 and total 4 they sit 6 pixels apart.
							default:
								bounds.Width /= 2;
								bounds.Height -= gap + total + size;

								middleRect = new Rectangle(bounds.Width, bounds.Bottom, size, size);
								leftRect = new Rectangle(bounds.Width + total + size, bounds.Bottom, size, size);
								rightRect = new Rectangle(bounds.Width - size - total, bounds.Bottom, size, size);
								break;
						}

						using (var brush = new SolidBrush(existingForeColor))
						{
							graphics.FillRectangle(brush, middleRect);
							graphics.FillRectangle(brush, leftRect);
							graphics.FillRectangle(brush, rightRect);
						}
					}
				}
			}
		}
    }
}
