using System;
using System.Windows.Forms;
using System.ComponentModel;

using System.Security.Permissions;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// This class works with <see cref="C1DropDownControl"/> to provide a means to display an arbitrary control in its drop-down list.
	/// </summary>
	public class DropDownForm : System.Windows.Forms.Form, IMessageFilter, IFlagsUpdateValidatorHost
	{
		#region fields

		#region private fields

		private const int WM_LBUTTONDBLCLK = 0x0203;
		private const int WM_NCLBUTTONDBLCLK = 0x00A3;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_SETFOCUS = 0x0007;
		private const int WM_SHOWWINDOW = 0x0018;
		private const int WM_CANCELMODE = 0x001F;
		private const int WM_NCPAINT = 0x0085;
		private const int SC_KEYMENU_EXTRA = 0xF200;
		private const uint GA_ROOT = 2;
		private const int CS_SAVEBITS = 0x0800;
		private const int HTLEFT = 10;
		private const int HTRIGHT = 11;

		private static readonly object EventVisualStyleChanged = new object();
		private static readonly object EventPostChanges = new object();
		private static readonly object EventCancelChanges = new object();
		private static readonly object EventOpen = new object();
		private static readonly object EventOwnerControlTextChanged = new object();
		private static readonly object EventOwnerControlValueChanged = new object();
		private System.ComponentModel.Container components = null;
		private IFlagsUpdateValidator _flagsValidator;
		private DropDownFormOptionsFlags _dropDownOptions = DropDownFormOptionsFlags.Focusable |
			DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight;
		private BorderStyle _borderStyle = BorderStyle.FixedSingle;
		private Control _focusControl;
		private C1DropDownControl _dropDownControl;
		private bool _dropDownControlExpandedUpward = false;
		internal C1DropDownControl _subformOwnerControl = null;
		internal DropDownForm _parentDropDownForm = null;
		private Form _ownerForm = null;
		private DropDownFormAlignmentEnum _dropDownAlign = DropDownFormAlignmentEnum.Default;

		// Indicates that focus must not be switched to parent form in OnDeactivate. Currently used in CloseDropDown.
		internal bool _freeze;
		#endregion

		#endregion

		#region Ctor
		/// <summary>
		/// Creates new instance of <b>DropDownForm</b> object.
		/// </summary>
		public DropDownForm()
		{
			this._flagsValidator = FlagsConverter.NewUpdateValidator(this, "Options");

			this.KeyPreview = true;
			this.StartPosition = FormStartPosition.Manual;
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"></see> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Misc

		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string propertyName)
		{
			return _flagsValidator;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object IC1GetAmbientValue(string propertyName)
		{
			if (propertyName == "VisualStyle")
			{
				return _dropDownControl != null ? _dropDownControl.VisualStyleBaseStyle : VisualStyle.System;
			}
			return null;
		}
		#endregion
		
		#region VisualStyleChanged

		/// <summary>
		/// Occurs when the <see cref="VisualStyle"/> property has changed.
		/// </summary>
		[
		Localization.C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed."),
		Localization.C1Category("Property Changed"),
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		public new event EventHandler VisualStyleChanged
		{
			add { Events.AddHandler(EventVisualStyleChanged, value); }
			remove { Events.RemoveHandler(EventVisualStyleChanged, value); }
		}

		/// <summary>
		/// Raises the <see cref="VisualStyleChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventVisualStyleChanged];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#endregion

		#region PreFilterMessage

		/// <summary>
		/// Checks if the window rectangles of <paramref name="hWnd1"/> and <paramref name="hWnd2"/> intersect.
		/// </summary>
		private bool HwndSameWindow(IntPtr hWnd1, IntPtr hWnd2)
		{
			Win32.RECT r1 = new Win32.RECT();
			Win32.RECT r2 = new Win32.RECT();

			if (Win32.GetWindowRect(hWnd1, ref r1) && Win32.GetWindowRect(hWnd2, ref r2))
			{
				Rectangle rect = r1.ToRectangle();
				Rectangle rect2 = r2.ToRectangle();
				return rect.IntersectsWith(rect2);
			}
			return false;
		}

		/// <summary>
		/// Filter that determines when focuses leaves drop-down area.
		/// </summary>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		public bool PreFilterMessage(ref Message m)
		{
			bool passFurther = false;
			bool doClose = false;

			if (m.Msg == Win32.WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK ||
				m.Msg == Win32.WM_NCLBUTTONDOWN || m.Msg == WM_NCLBUTTONDBLCLK)
			{
				if (m.HWnd != this.Handle && !Win32.IsChild(this.Handle, m.HWnd))
				{
					// A click outside this form and its children closes the drop-down unless it
					// lands on a window that overlaps this one, outside the owner's top-level
					// window.
					if (!HwndSameWindow(this.Handle, m.HWnd) || _dropDownControl == null ||
						Win32.IsChild(Win32.GetAncestor(_dropDownControl.Handle, GA_ROOT), m.HWnd))
					{
						IntPtr rootWnd = Win32.GetAncestor(m.HWnd, GA_ROOT);
						int exStyle = Win32.GetWindowLong(rootWnd, Win32.GWL_EXSTYLE);

						// Clicks inside a nested child drop-down of this form do not close it.
						if (!(rootWnd == this.Handle || Win32.IsChild(this.Handle, rootWnd)))
						{
							// A topmost tool window, such as another popup, does not close the
							// drop-down. A click on the parent drop-down form does close it.
							if ((exStyle & Win32.WS_EX_TOPMOST) != Win32.WS_EX_TOPMOST ||
								(exStyle & Win32.WS_EX_TOOLWINDOW) != Win32.WS_EX_TOOLWINDOW ||
								(_parentDropDownForm != null && _parentDropDownForm.Handle == rootWnd))
							{
								doClose = true;
								// With MouseClickPassThrough the closing click still reaches its
								// target. Otherwise the filter returns true and swallows the
								// click.
								passFurther = _dropDownControl == null || !_dropDownControl.MouseClickPassThrough;
							}
						}
					}
				}
			}

			if (m.Msg == WM_SYSKEYDOWN)
			{
				// Alt+Enter is swallowed. Alt+Space closes the drop-down instead of opening the
				// system menu.
				if ((int)m.WParam == (int)Keys.Enter)
				{
					passFurther = true;
				}
				else if ((int)m.WParam == (int)Keys.Space)
				{
					//close drop-down
					passFurther = false;
					doClose = true;
				}
			}

			if (doClose)
			{
				CloseDropDown();
			}
			else if ((int)this.DialogResult != 0)
			{
				if (this.DialogResult == DialogResult.Cancel || this.DialogResult == DialogResult.No)
				{
					CloseDropDown(false);
				}
				else
				{
					CloseDropDown(true);
				}
			}

			return passFurther;
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the value of <see cref="C1DropDownControl.Value"/> is changed.
		/// </summary>
		/// <remarks>
		/// The event is raised only when user actively changes value of the attached control.
		/// <para>Use the <see cref="C1DropDownControl.ValueChanged"/> event to know when control's value is changed.</para>
		/// </remarks>
		[
		Localization.C1Description("DropDownForm.PostChanges", "Occurs when Value property of the OwnerControl is updated."),
		Localization.C1Category("Behavior")
		]
		public event EventHandler PostChanges
		{
			add { Events.AddHandler(EventPostChanges, value); }
			remove { Events.RemoveHandler(EventPostChanges, value); }
		}

		/// <summary>
		/// Raises the <see cref="PostChanges"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnPostChanges(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventPostChanges];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Occurs when changes made by dropdown form are canceled.
		/// </summary>
		[
		Localization.C1Description("DropDownForm.CancelChanges", "Occurs when changes made by dropdown form are cancelled."),
		Localization.C1Category("Behavior")
		]
		public event EventHandler CancelChanges
		{
			add { Events.AddHandler(EventCancelChanges, value); }
			remove { Events.RemoveHandler(EventCancelChanges, value); }
		}

		/// <summary>
		/// Raises the <see cref="CancelChanges"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnCancelChanges(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventCancelChanges];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Occurs when dropdown form is opened.
		/// </summary>
		/// <remarks>
		/// <para>This event may be usefull to adjust content of dropdown form depending on current value of the attached control.</para>
		/// </remarks>
		[
		Localization.C1Description("DropDownForm.Open", "Occurs when dropdown form is opened."),
		Localization.C1Category("Behavior")
		]
		public event EventHandler Open
		{
			add { Events.AddHandler(EventOpen, value); }
			remove { Events.RemoveHandler(EventOpen, value); }
		}

		/// <summary>
		/// Raises the <see cref="Open"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnOpen(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventOpen];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="C1TextBoxBase.Text"/> property of the <b>OwnerControl</b> is changed.
		/// </summary>
		[
		Localization.C1Description("DropDownForm.OwnerControlTextChanged", "Occurs when OwnerControl.Text property is changed."),
		Localization.C1Category("Property Changed")
		]
		public event EventHandler OwnerControlTextChanged
		{
			add { Events.AddHandler(EventOwnerControlTextChanged, value); }
			remove { Events.RemoveHandler(EventOwnerControlTextChanged, value); }
		}

		/// <summary>
		/// Raises the <see cref="OwnerControlTextChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnOwnerControlTextChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventOwnerControlTextChanged];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="C1TextBoxBase.Value"/> property of the <b>OwnerControl</b> is changed.
		/// </summary>
		[
		Localization.C1Category("Property Changed"),
		Localization.C1Description("DropDownForm.OwnerControlValueChanged", "Occurs when OwnerControl.Value property is changed.")
		]
		public event EventHandler OwnerControlValueChanged
		{
			add { Events.AddHandler(EventOwnerControlValueChanged, value); }
			remove { Events.RemoveHandler(EventOwnerControlValueChanged, value); }
		}

		/// <summary>
		/// Raises the <see cref="OwnerControlValueChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnOwnerControlValueChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventOwnerControlValueChanged];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Handles Form.Activated event.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);

			// Keeps the owner's window caption drawn as active while the drop-down has focus.
			if (CheckOption(DropDownFormOptionsFlags.Focusable) && _dropDownControl != null)
			{
				FocusOwnerForm();
			}
		}

		/// <summary>
		/// Handles Form.Deactivate event.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);

			// _freeze suppresses this while CloseDropDown moves focus to a parent drop-down.
			// Otherwise that focus change would re-enter the close.
			if (!_freeze && CheckOption(DropDownFormOptionsFlags.Focusable) &&
				_dropDownControl != null && !_dropDownControl.MouseClickPassThrough)
			{
				// A drop-down just opened by mouse with AutoOpen does not close on its first
				// deactivation.
				if (!_dropDownControl.AutoOpen || !_dropDownControl.JustMouseActivated)
				{
					// Losing focus to a non-focusable child drop-down keeps this one open.
					if ((_subformOwnerControl == null) || (_subformOwnerControl.DropDownForm == null) || (_subformOwnerControl.DropDownForm.CheckOption(DropDownFormOptionsFlags.Focusable)))
						CloseDropDown();
				}
			}
		}


		/// <summary>
		/// Handles Form.Shown event.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			AssignOwnerForm();
			AttachOwnerFormEvents();
		}

		/// <summary>
		/// Handles Form.Closed event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			DetachOwnerFormEvents();

			_ownerForm = null;
		}

		/// <summary>
		/// Useful to handle drop-down behavior with respect of parent forms.
		/// </summary>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		protected override void CreateHandle()
		{
			base.CreateHandle();

			if (!this.DesignMode)
			{
				// Detaches from any parent window so the form is a top-level popup.
				Win32.SetParent(this.Handle, IntPtr.Zero);

				if (CheckOption(DropDownFormOptionsFlags.Focusable))
				{
					// The focus message goes straight to the default procedure so the native
					// window gets focus without running the WinForms focus handling.
					Message m2 = Message.Create(this.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
					this.DefWndProc(ref m2);
				}
				else
				{
					// A non-focusable form is created with WS_CHILD (see CreateParams), so the
					// WinForms Parent is cleared here as well.
					Parent = null;
				}
			}
		}

		/// <summary>
		/// Handles Form.VisibleChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (_dropDownControl != null && this.Visible && !this.DesignMode)
			{
				if (CheckOption(DropDownFormOptionsFlags.AutoResize))
				{
					this.Width = _dropDownControl.Width;
				}

				this.UpdateBounds();
				UpdateDropDownLocation();
			}
		}

		/// <summary>
		/// Processes window messages to implement drop-down behavior.
		/// </summary>
		/// <param name="m"></param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			int num2 = 0;
			if (this.DesignMode)
				base.WndProc(ref m);
			else
			{
				switch (m.Msg)
				{
					// Any show or hide of this window while the owner is still dropped down closes
					// it through the owner, keeping both states in step.
					case WM_SHOWWINDOW:
						if (this._dropDownControl != null && this._dropDownControl.DroppedDown)
							this.CloseDropDown();
						break;
					case Win32.WM_SYSCOMMAND: 
						num2 = m.WParam.ToInt32();
						// Keyboard menu commands are not handled by this popup. A plain SC_KEYMENU
						// is forwarded to the owner's form so Alt shortcuts reach its menu.
						if (num2 == Win32.SC_KEYMENU || num2 == SC_KEYMENU_EXTRA)
						{
							if (num2 == Win32.SC_KEYMENU)
							{
								Form ownerForm = this._dropDownControl != null ? this._dropDownControl.FindForm() : null;
								if (ownerForm != null)
									Win32.SendMessage(ownerForm.Handle, m.Msg, m.WParam, System.IntPtr.Zero);
							}
							m.Result = System.IntPtr.Zero;
							return;
						}
						break;
					// The border is painted and sized here, not by the default handler, so that it
					// matches NonClientBorderSize.
					case WM_NCPAINT: 
						this.WmNCPaint(); 
						return;
					case Win32.WM_NCCALCSIZE: 
						this.WmNCCalcSize(ref m);
						return;
					case WM_CANCELMODE:
						this.CloseDropDown(false);
						break;
				}

				// The default handler must run first so the hit-test result exists before
				// WmNCHitTest adjusts it.
				base.WndProc(ref m); //Native

				switch (m.Msg)
				{
					case Win32.WM_MOUSEACTIVATE:
						// A click does not activate the drop-down, so the owner form stays active.
						m.Result = (IntPtr)Win32.MA_NOACTIVATE;
						break;
					case Win32.WM_NCHITTEST:
						WmNCHitTest(ref m);
						break;
				}
			}

		}

		/// <summary>
		/// Closes the drop-down on Alt+Up, Alt+Down or F4.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (!e.Handled)
			{
				if ((e.Modifiers == Keys.Alt && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)) ||
					(e.Modifiers == Keys.None && e.KeyCode == Keys.F4))
				{
					// Marked handled before closing so the key does not reach hosted controls or
					// the owner.
					e.Handled = true;
					CloseDropDown(true);
				}
			}
		}

		/// <summary>
		/// Closes the drop-down on Enter (posting changes) or Escape (canceling changes).
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (e.Handled)
			{
				return;
			}

			// With AutoOpen, Enter first commits the typed text to the owner's value before the
			// close below posts it.
			if (e.KeyChar == '\r' && !CheckOption(DropDownFormOptionsFlags.NoPostOnEnter) &&
				OwnerControl.AutoOpen && OwnerControl.DroppedDown)
			{
				OwnerControl.UpdateValueWithCurrentText();
			}

			if ((e.KeyChar == '\r' && !CheckOption(DropDownFormOptionsFlags.NoPostOnEnter)) ||
				(e.KeyChar == (char)27 && !CheckOption(DropDownFormOptionsFlags.NoCancelOnEscape)))
			{
				e.Handled = true;
				// Enter posts the changes and Escape cancels them. Each can be turned off by its
				// option flag.
				CloseDropDown(e.KeyChar == '\r');
			}
		}

		/// <summary>
		/// Keeps the drop-down positioned relative to the owner control when resized.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			if (this.Visible && _dropDownControl != null)
			{
				UpdateDropDownLocation(true);
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// For internal use only.
		/// </summary>
		[
		Browsable(false)
		]
		public virtual bool ShouldApplyTheme
		{
			get { return true; }
		}

		/// <summary>
		/// Determines the style of the control's border.
		/// </summary>
		[
		Localization.C1Description("DropDownForm.BorderStyle", "Determines the style of the control's border."),
		Localization.C1Category("Behavior"),
		DefaultValue(BorderStyle.FixedSingle),
		Localizable(true)
		]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				if (_borderStyle != value)
				{
					_borderStyle = value;

					// Save the client size to restore it after the handle is recreated.
					Size clientSize = base.ClientSize;
					// Recreating the handle changes the non-client frame. Re-applying the saved
					// client size keeps the content area unchanged.
					this.RecreateHandle();
					ClientSize = clientSize;
				}
			}
		}

		/// <summary>
		/// Gets or sets <see cref="Size"/> with regard to client area - border style, padding etc.
		/// </summary>
		public new Size ClientSize
		{
			get
			{
				return base.ClientSize;
			}
			set
			{
				Size clientSize = base.ClientSize;
				Size nonclientSize = Size;

				// In design mode the base implementation is used whenever the size differs, so
				// designer sizing bypasses the custom border math.
				if (this.DesignMode)
				{
					if (value.Width != clientSize.Width || value.Height != clientSize.Height)
					{
						base.ClientSize = value;
						return;
					}
				}

				Size nonclientBorderSize = NonClientBorderSize;
				// The border is added on both sides. Example: a 198x98 client with a 1,1 border
				// gives a 200x100 window.
				Size border = new Size(value.Width + nonclientBorderSize.Width * 2, value.Height + nonclientBorderSize.Height * 2);							

				if (border.Width != nonclientSize.Width || border.Height != nonclientSize.Height)
				{
					Size = border;
				}
			}
		}

		/// <summary>
		/// Determines various behavioral options of the dropdown form.
		/// </summary>
		[
		Localization.C1Description("DropDownForm.Options", "Determine various behavioral options of the dropdown form."),
		Localization.C1Category("Behavior"),
		DefaultValue(DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight),
		Localizable(true)
		]
		public DropDownFormOptionsFlags Options
		{
			get
			{
				return _dropDownOptions;
			}
			set
			{
				// The flags validator can reject or short-circuit the update. Nothing changes when
				// it reports no update is needed.
				if (!_flagsValidator.NeedsUpdate(_dropDownOptions, value))
				{
					return;
				}

				// Mask 6 selects option bits that affect the non-client size. When none of those
				// bits change, the handle is recreated without restoring the client size.
				// Otherwise the client size is saved first and re-applied after the border
				// changes.
				int optionsMask = 6;

				if (((((int)_dropDownOptions) ^ ((int)value)) & optionsMask) == 0)
				{
					_dropDownOptions = value;
					this.RecreateHandle();
					return;
				}
				// Save the client size to restore it after the handle is recreated.
				Size clientSize = base.ClientSize;
				_dropDownOptions = value;
				this.RecreateHandle();
				ClientSize = clientSize;
			}
		}

		/// <summary>
		/// Determines the control on the form which receives input focus when the form is shown.
		/// </summary>
		[
		DefaultValue(null),
		TypeConverter(typeof(C1.Win.GaldaZo.Design.FocusControlConverter)),
		Localization.C1Description("DropDownForm.FocusControl", "Determines the control on the form that gets input focus when the form is shown."),
		Localization.C1Category("Behavior")
		]
		public Control FocusControl
		{
			get { return _focusControl; }
			set 
			{ 
				if (!object.ReferenceEquals(_focusControl, value))
				{
					// Only a control inside this form may receive the initial focus.
					if (value != null && !Util.HasAsParent(this, value))
					{
						throw new Exception(GaldaZoStrings.errInvalidFocusControl);
					}
					_focusControl = value; 
				}
			}
		}

		/// <summary>
		/// Alignment of the dropdown form relative to the owner control.
		/// </summary>
		[
		DefaultValue(DropDownFormAlignmentEnum.Default),
		Localizable(true),
		Localization.C1Description("DropDownForm.DropDownAlign", "Alignment of the dropdown form relative to the owner control."),
		Localization.C1Category("Appearance")
		]
		public DropDownFormAlignmentEnum DropDownAlign
		{
			get { return _dropDownAlign; }
			set
			{
				if (this._dropDownAlign != value)
				{
					this._dropDownAlign = value;
					if (!this.DesignMode && this._dropDownControl != null)
						this._dropDownControl.DropDownFormAlign = value;
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="C1DropDownControl"/> that owns this drop-down form.
		/// </summary>
		/// <remarks>
		/// Each drop down form may be owned by a <see cref="C1DropDownControl"/> control, that shows a drop-down list on user.
		/// </remarks>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public C1DropDownControl OwnerControl
		{
			get { return _dropDownControl; }
		}

		#endregion

		#region Misc properties

		#region CreateParams
		/// <summary>
		/// See .Net documentation for ICreateParam.
		/// </summary>
		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand,Flags=SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				CreateParams param = base.CreateParams;

				if (!this.DesignMode)
				{
					param.Style |= 0x04000000;//WS_CLIPSIBLINGS

					if (!CheckOption(DropDownFormOptionsFlags.Focusable))
					{
						param.Style |= 0x02000000;//WS_CLIPCHILDREN
						// Translucent forms cannot be child windows, so WS_CHILD is set only when
						// Opacity is exactly 1.
						if (this.Opacity == 1.0)
							param.Style |= 0x40000000;//WS_CHILD
					}

					if (!CheckOption(DropDownFormOptionsFlags.FixedSize))
						param.Style |= Win32.WS_THICKFRAME; // allow size grip. Still will have single-pixel border.

					param.ExStyle |= Win32.WS_EX_TOOLWINDOW;//WS_EX_TOOLWINDOW - prevents clicking dropdown form from 
					// closing of parent form

					if (TopMost)
						param.ExStyle |= Win32.WS_EX_TOPMOST;

					// CS_SAVEBITS
					param.ClassStyle |= CS_SAVEBITS;
				}

				return param;
			}
		}
		#endregion

		#region Base properties

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new FormStartPosition StartPosition
		{
			get { return base.StartPosition; }
			set { base.StartPosition = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new FormBorderStyle FormBorderStyle
		{
			get { return base.FormBorderStyle; }
			set { base.FormBorderStyle = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new Point Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new FormWindowState WindowState
		{
			get { return base.WindowState; }
			set { base.WindowState = value; }
		}


		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public new bool KeyPreview
		{
			get { return base.KeyPreview; }
			set { base.KeyPreview = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new bool ControlBox
		{
			get { return base.ControlBox; }
			set { base.ControlBox = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new bool HelpButton
		{
			get { return base.HelpButton; }
			set { base.HelpButton = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new Icon Icon
		{
			get { return base.Icon; }
			set { base.Icon = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new bool IsMdiContainer
		{
			get { return base.IsMdiContainer; }
			set { base.IsMdiContainer = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new bool MaximizeBox
		{
			get { return base.MaximizeBox; }
			set { base.MaximizeBox = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new bool MinimizeBox
		{
			get { return base.MinimizeBox; }
			set { base.MinimizeBox = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new bool ShowInTaskbar
		{
			get { return base.ShowInTaskbar; }
			set { base.ShowInTaskbar = value; }
		}

		/// <summary>
		/// Has no effect (kept for compatibility).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new SizeGripStyle SizeGripStyle
		{
			get { return base.SizeGripStyle; }
			set { base.SizeGripStyle = value; }
		}
		#endregion

		#endregion

		#region Public methods

		/// <summary>
		/// Checks whether the specified option flags are set.
		/// </summary>
		internal bool CheckOption(DropDownFormOptionsFlags option)
		{
			// All of the given bits must be set. Combined flags such as FixedSize need every part
			// present.
			return (_dropDownOptions & option) == option;
		}

		/// <summary>
		/// Closes this drop-down form.
		/// </summary>
		/// <remarks>
		/// Updates (posts) value of the owner control only if the <see cref="DropDownFormOptionsFlags.AlwaysPostChanges"/> flag is set.
		/// </remarks>
		public void CloseDropDown()
		{
			// A close without an explicit choice posts only when AlwaysPostChanges is set.
			// Otherwise it cancels.
			CloseDropDown(CheckOption(DropDownFormOptionsFlags.AlwaysPostChanges));
		}

		/// <summary>
		/// Closes this drop-down form and optionally updates the <see cref="C1DropDownControl"/> owner control.
		/// </summary>
		/// <param name="doPost">True to update value of the owner control.</param>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		public void CloseDropDown(bool doPost)
		{
			if (_dropDownControl == null)
				return;

			// Stops the message filter before closing so filtered messages cannot trigger a second
			// close.
			DetachMessageFilter();

			#region restore focus to parent dropdown
			// For a nested drop-down that is active, focus goes back to the parent drop-down
			// before closing. _freeze stops that parent from closing itself on the resulting
			// deactivation.
			if (System.Windows.Forms.Form.ActiveForm == this && _parentDropDownForm != null)
			{
				_freeze = true;
				try
				{
					if (_parentDropDownForm.CanFocus)
						_parentDropDownForm.Focus();
				}
				finally { _freeze = false; }
				_dropDownControl.CloseDropDown(doPost);
			}
			#endregion
			else
			{
				#region determine main dropdown
				// Finds the outermost drop-down in the chain so the window hosting its owner
				// control can be redrawn.
				var firstdpdf = this;
				while (firstdpdf._parentDropDownForm != null)
					firstdpdf = firstdpdf._parentDropDownForm;
				Control firstDpdfParent = null;
				if (firstdpdf._dropDownControl != null)
					firstDpdfParent = firstdpdf._dropDownControl.Parent;
				#endregion
				
				//Post first, clear focus then
				_dropDownControl.CloseDropDown(doPost);

				// If closing leaves no active form, the host window is told to redraw its caption
				// as inactive.
				if (System.Windows.Forms.Form.ActiveForm == null && firstDpdfParent != null && firstDpdfParent.Visible)
				{
					Win32.PostMessage(firstDpdfParent.Handle, Win32.WM_NCACTIVATE, IntPtr.Zero, IntPtr.Zero);
				}
			}
		}

		internal void AttachMessageFilter()
		{
			if (this._dropDownControl != null && this._dropDownControl.Parent!=null)
				this._dropDownControl.Parent.MouseDown += _OnParentMouseDown;
			// The form becomes a process-wide message filter until DetachMessageFilter removes it.
			// Every close path removes it.
			Application.AddMessageFilter(this);
		}

		private void _OnParentMouseDown(object sender, MouseEventArgs e)
		{
			// A click on the owner control's parent cancels the drop-down.
			this._dropDownControl.CloseDropDown(false);
		}

		internal void DetachMessageFilter()
		{
			if (this._dropDownControl != null && this._dropDownControl.Parent != null)
				this._dropDownControl.Parent.MouseDown -= _OnParentMouseDown;
			Application.RemoveMessageFilter(this);
		}

		#region OwnerForm
		/// <summary>
		/// Saves owner form.
		/// </summary>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		private void AssignOwnerForm()
		{
			if (_dropDownControl == null)
				return;

			Form owningForm = _dropDownControl.FindForm();

			// Walk up through nested drop-down forms to the form that hosts the first owner control.
			if (owningForm != null)
			{
				// Climbs through nested drop-down forms to the real form hosting the first owner
				// control. It stops at a drop-down form with no owner.
				while (owningForm is DropDownForm)
				{
					DropDownForm dropForm = (DropDownForm)owningForm;

					if (dropForm._dropDownControl == null)
						break;

					owningForm = dropForm._dropDownControl.FindForm();
				}
			}

			_ownerForm = owningForm;
		}

		/// <summary>
		/// Adds event handlers to owner form to close drop-down when owner form moves or resizes.
		/// </summary>
		private void AttachOwnerFormEvents()
		{
			if (_ownerForm != null)
			{
				_ownerForm.Move += _OnOwnerFormMove;
				_ownerForm.Resize += _OnOwnerFormResize;
			}
		}

		/// <summary>
		/// Detaches owner form event handlers.
		/// </summary>
		private void DetachOwnerFormEvents()
		{
			if (_ownerForm != null)
			{
				_ownerForm.Move -= _OnOwnerFormMove;
				_ownerForm.Resize -= _OnOwnerFormResize;
			}
		}

		/// <summary>
		/// Any move or resize of the owner form closes the drop-down, since its screen position
		/// would then be stale.
		/// </summary>
		private void _OnOwnerFormMove(object sender, EventArgs e)
		{
			this.CloseDropDown();
		}

		private void _OnOwnerFormResize(object sender, EventArgs e)
		{
			this.CloseDropDown();
		}

		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		private void FocusOwnerForm()
		{
			// The owner form is resolved again on each call because the owner control can move
			// between forms.
			this.AssignOwnerForm();

			Form owningForm = _ownerForm;

			if (owningForm != null && owningForm.Visible)
			{
				// Keep the owner form (or its MDI parent) drawn as active.
				if (owningForm.IsMdiChild && owningForm.MdiParent != null)
				{
					Win32.SendMessage(owningForm.MdiParent.Handle, Win32.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
				}
				else
				{
					Win32.SendMessage(owningForm.Handle, Win32.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
				}
			}
		}
		#endregion

		#region Helpers: visual styles, ParentFinder, MessageFilter, OwningComboBox
		internal void SetOwnerControl(C1DropDownControl ownerControl)
		{
			this._dropDownControl = ownerControl;
			OnOwnerControlChanged();
		}

		internal virtual void OnOwnerControlChanged()
		{
		}

		internal void ShowPopup(Control parent = null, bool parentTopMost = false)
		{
			if (!this.Visible && _dropDownControl != null)
			{
				// Reset dialog result
				this.DialogResult = DialogResult.None;

				AttachMessageFilter();

				// Positions the form before Open handlers run and before it becomes visible, so it
				// never shows at a stale location.
				UpdateDropDownLocation(false);

				OnOpen(EventArgs.Empty);

				// Raised both before and after showing, because some styling depends on the window
				// state.
				OnVisualStyleChanged(EventArgs.Empty);

				this.Visible = true;
				this.BringToFront();

				FocusOwnerForm();

				if (CheckOption(DropDownFormOptionsFlags.Focusable))
				{
					FocusCurrentForm();
				}

				OnVisualStyleChanged(EventArgs.Empty);

				// Only a Form parent can be raised to topmost. This form is made topmost with it
				// so it stays above.
				if (parent != null && parentTopMost && parent is Form)
				{
					((Form)parent).TopMost = true;
					this.TopMost = true;
				}
			}
		}

		internal void ClosePopup(bool doPost)
		{
			// The post or cancel event is raised before hiding, while hosted controls still hold
			// the edited state.
			if (doPost)
			{
				OnPostChanges(EventArgs.Empty);
			}
			else
			{
				OnCancelChanges(EventArgs.Empty);
			}

			InternalClosePopup(doPost);
		}

		private void InternalClosePopup(bool doPost)
		{
			if (this.Visible)
			{
				// Nested child drop-downs close first, with the same post decision.
				if (_subformOwnerControl != null)
				{
					_subformOwnerControl.CloseDropDown(doPost);
				}

				DetachMessageFilter();

				this.Visible = false;
			}
		}

		private void FocusCurrentForm()
		{
			if (_focusControl != null && _focusControl.CanFocus)
			{
				_focusControl.Focus();
			}
			else if (this.CanFocus)
			{
				this.Focus();
				// With no usable focus control the form itself takes focus, and ActiveControl is
				// cleared so no hosted control is selected.
				ActiveControl = null;
			}
		}

		private void WmNCCalcSize(ref Message m)
		{
			Win32.RECT rect = (Win32.RECT)	m.GetLParam(typeof(Win32.RECT));
			Size nonclientBorderSize = NonClientBorderSize;										
			// Shrinks the proposed client rectangle by the border on every side. Example: a 1,1
			// border on a 200x100 window leaves a 198x98 client area.
			rect.Deflate(nonclientBorderSize.Width, nonclientBorderSize.Height);

			// Have to call Marshal.StructureToPtr in instead of simply setting m.LParam,
			// otherwise it may remain null.
			Marshal.StructureToPtr(rect, m.LParam, true);
		}

		private Size NonClientBorderSize
		{
			get
			{
				// This must agree with WmNCCalcSize and ClientSize, which both deflate or inflate
				// by this size on each side.
				if (_borderStyle == BorderStyle.Fixed3D)
				{
					return new Size(2, 2);
				}

				// A resizable form with no border still keeps a 1-pixel frame so it can be
				// grabbed. WmNCPaint draws that frame in the back color.
				if (_borderStyle == BorderStyle.FixedSingle || !CheckOption(DropDownFormOptionsFlags.FixedSize))
				{
					return new Size(1, 1);
				}
				return new Size(0, 0);
			}
		}

		private void WmNCPaint()
		{
			IntPtr hdc = Win32.GetWindowDC(this.Handle);
			Graphics g = null;
			try
			{
				g = Graphics.FromHdc(hdc);
				Win32.RECT bounds = new Win32.RECT();
				bounds.top = 0;
				bounds.left = 0;
				bounds.right = 0;
				bounds.bottom = 0;

				if (Win32.GetWindowRect(this.Handle, ref bounds))
				{
					Rectangle rect = new Rectangle(0, 0, bounds.right - bounds.left, bounds.bottom - bounds.top);

					switch (this.BorderStyle)
					{
						case BorderStyle.None:
							// Without a border the non-client area has no size and the dropdown cannot be resized.
							// In order to avoid this we draw border invisible to user.
							if (!CheckOption(DropDownFormOptionsFlags.FixedSize))
							{
								// Drawing in BackColor makes the 1-pixel resize frame invisible
								// while keeping its hit area.
								ControlPaint.DrawBorder(g, rect, this.BackColor, ButtonBorderStyle.Solid);
							}

							break;
						case BorderStyle.FixedSingle:
							// Always draw flat border
							ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Flat);
							break;
						case BorderStyle.Fixed3D:
							ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Raised);
							break;
					}
				}
			}
			finally
			{
				if (g != null)
				{
					g.Dispose();
				}
				// The window DC must be released even if drawing throws, or it leaks.
				Win32.ReleaseDC(this.Handle, hdc);
			}
		}


		private void WmNCHitTest(ref Message m)
		{
			// The adjustments are applied in sequence, and each one sees the result of the
			// previous step. With FixedHeight, corners become plain side edges. With FixedWidth,
			// those side edges then become client. Finally, the edge next to the owner control
			// (the bottom when opened upward, otherwise the top) is never a resize edge, so the
			// form only grows away from the control.
			if (CheckOption(DropDownFormOptionsFlags.FixedHeight))
			{
				switch ((int)m.Result)
				{
					case Win32.HTTOP:
					case Win32.HTBOTTOM:
						m.Result = (IntPtr)Win32.HTCLIENT;
						break;

					case Win32.HTTOPLEFT:
					case Win32.HTBOTTOMLEFT:
						m.Result = (IntPtr)HTLEFT;
						break;

					case Win32.HTTOPRIGHT:
					case Win32.HTBOTTOMRIGHT:
						m.Result = (IntPtr)HTRIGHT;
						break;
				}
			}
			if (CheckOption(DropDownFormOptionsFlags.FixedWidth))
			{
				switch ((int)m.Result)
				{
					case HTLEFT:
					case HTRIGHT:
						m.Result = (IntPtr)Win32.HTCLIENT;
						break;

					case Win32.HTTOPLEFT:
					case Win32.HTTOPRIGHT:
						m.Result = (IntPtr)Win32.HTTOP;
						break;

					case Win32.HTBOTTOMLEFT:
					case Win32.HTBOTTOMRIGHT:
						m.Result = (IntPtr)Win32.HTBOTTOM;
						break;
				}
			}
			if (_dropDownControlExpandedUpward)
			{
				switch ((int)m.Result)
				{
					case Win32.HTBOTTOM:
						m.Result = (IntPtr)Win32.HTCLIENT;
						break;
					case Win32.HTBOTTOMLEFT:
						m.Result = (IntPtr)HTLEFT;
						break;
					case Win32.HTBOTTOMRIGHT:
						m.Result = (IntPtr)HTRIGHT;
						break;
				}
			}
			else
			{
				switch ((int)m.Result)
				{
					case Win32.HTTOP:
						m.Result = (IntPtr)Win32.HTCLIENT;
						break;
					case Win32.HTTOPLEFT:
						m.Result = (IntPtr)HTLEFT;
						break;
					case Win32.HTTOPRIGHT:
						m.Result = (IntPtr)HTRIGHT;
						break;
				}
			}
		}



		#endregion

		#region UpdateDropDownLocation
		/// <summary>
		/// Updates form location depending on owner control location and size.
		/// </summary>
		internal void UpdateDropDownLocation(bool keepOpposite = false)
		{
			DropDownFormAlignmentEnum dropper = _dropDownControl.DropDownFormAlign;
			// The owner control's alignment takes priority, then this form's DropDownAlign, then
			// Left.
			if (dropper == DropDownFormAlignmentEnum.Default)
			{
				dropper = _dropDownAlign;
				if (dropper == DropDownFormAlignmentEnum.Default)
					dropper = DropDownFormAlignmentEnum.Left;
			}
			// In right-to-left layout, Left and Right swap so the form lines up with the control's
			// leading edge. Center is left as it is.
			if (_dropDownControl.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
			{
				if (dropper == DropDownFormAlignmentEnum.Left)
					dropper = DropDownFormAlignmentEnum.Right;
				else if (dropper == DropDownFormAlignmentEnum.Right)
					dropper = DropDownFormAlignmentEnum.Left;
			}

			Rectangle rectWorkingArea = Screen.GetWorkingArea(_dropDownControl);
			Control owningControl = _dropDownControl.Parent;
			// The control has no parent to measure screen bounds from, so the popup is cancelled
			// instead of placed.
			if (owningControl == null)
			{
				ClosePopup(false);
				return;
			}
			Rectangle rectOwningControl = owningControl.RectangleToScreen(_dropDownControl.Bounds);
			Point formLocation = Point.Empty;

			switch (dropper)
			{
				case DropDownFormAlignmentEnum.Center:
					// Centers the form under the control. Example: control at X=100 and 80 wide
					// with a form 120 wide gives X = 100 + (80-120)/2 = 80.
					formLocation.X = rectOwningControl.Left + (rectOwningControl.Width - Width)/2;
					break;
				case DropDownFormAlignmentEnum.Right:
					formLocation.X = rectOwningControl.Right - this.Width;
					break;
				default:
					formLocation.X = rectOwningControl.Left;
					break;
			}

			// Clamps the horizontal position to the working area. The left edge wins over the
			// right edge, so a form wider than the screen is aligned to the left edge.
			if (formLocation.X < rectWorkingArea.Left)
			{
				formLocation.X = rectWorkingArea.Left;
			}
			else if (formLocation.X + this.Width > rectWorkingArea.Right)
			{
				formLocation.X = rectWorkingArea.Right - this.Width;
			}

			// Opens upward when there is no room below the owner control in the working area, or
			// when a resize asks to keep the current side and the form already opened upward. With
			// keepOpposite, resizing an upward form keeps it above the control and does not make
			// it jump below. Example: control bottom 700, gap 2, form height 200, working area
			// bottom 800 gives 902 > 800, so Y = control top - 200 - 2.
			if (keepOpposite && _dropDownControlExpandedUpward || rectOwningControl.Bottom + _dropDownControl.GapHeight + this.Height > rectWorkingArea.Bottom)
			{
				_dropDownControlExpandedUpward = true;
				formLocation.Y = rectOwningControl.Top - this.Height - _dropDownControl.GapHeight;
			}
			else
			{
				_dropDownControlExpandedUpward = false;
				formLocation.Y = rectOwningControl.Bottom + _dropDownControl.GapHeight;
			}

			if (!this.Location.Equals(formLocation))
			{
				this.Location = formLocation;
			}

		}
		#endregion

		#region Event fireres

		internal void FireKeyPress(KeyPressEventArgs e)
		{
			OnKeyPress (e);
		}

		internal void FireKeyDown(KeyEventArgs e)
		{
			OnKeyDown (e);
		}

		internal void FireKeyUp (KeyEventArgs e)
		{
			OnKeyUp (e);
		}

		internal void FireOwnerControlTextChanged(EventArgs e)
		{
			OnOwnerControlTextChanged(e);
		}

		internal void FireOwnerControlValueChanged(EventArgs e)
		{
			OnOwnerControlValueChanged(e);
		}

		#endregion

		#endregion
	}
}
