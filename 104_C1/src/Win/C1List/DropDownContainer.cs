/*
 * Hosts a single drop-down control for a ComboBoxContainer in a borderless, topmost tool-window
 * form. Assigning DropDownControl adds it as a child, keeps the form the same size as the control,
 * and subclasses the control's window handle so its mouse and key messages reach HandleMsg. The
 * drop-down closes by setting DroppedDown to false on the combo container. That happens on a
 * button release outside both the control and the combo, a button press outside the control,
 * deactivation, WM_CANCELMODE or CloseDropDown. The form also refuses mouse activation, forwards a
 * system close to the combo's form, and passes key presses to the combo container.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.C1List.Util;
using C1.Util.Win;
using C1.Win.C1List.ListBase;


namespace C1.Win.C1List
{
	internal class DropDownContainer : System.Windows.Forms.Form, IMsgHandler
	{
		#region Fields
		private ComboBoxContainer _comboContainer;
		private System.Windows.Forms.Control _dropDownControl;
		private Subclasser _subclasser;
		/// <summary>
		/// Only FixedSize is set and nothing here changes it, so the window is created without
		/// Focusable, as a child-style window without a sizing frame.
		/// </summary>
		private DropDownFormOptionsFlags _formOptions = DropDownFormOptionsFlags.FixedSize;
		#endregion

		#region Constructors
		public DropDownContainer(ComboBoxContainer comboContainer)
		{
			_subclasser = new Subclasser();
			_comboContainer = comboContainer;

			// Force non visible on load
			this.Visible = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ShowInTaskbar = false;
			this.KeyPreview = true;
			this.TopMost = true;
			// A minimum of 1x1 lets the form shrink to any size the hosted control takes.
			this.MinimumSize = new Size(1, 1);
			this.Text = "DropDownContainer";
		}

		public DropDownContainer(ComboBoxContainer comboContainer, System.Windows.Forms.Control dropDownCtrl) : this(comboContainer)
		{
			this.DropDownControl = dropDownCtrl;
		}
		#endregion

		#region Interface Overloads
		protected override void Dispose(bool disposing) 
		{
			if (disposing)
			{
				// Once the combo reference is cleared, HandleMsg, OnKeyDown and OnDeactivate do
				// nothing.
				_comboContainer = null;
			}
			base.Dispose (disposing);
		}

		protected override void OnClosed(System.EventArgs e)
		{
			// The hosted control is detached before base closing runs, so it is no longer among
			// this form's Controls after the form closes.
			if (this.Controls.Contains(_dropDownControl))
				this.Controls.Remove(_dropDownControl);
			base.OnClosed(e);
		}

		internal bool CheckOption(DropDownFormOptionsFlags option)
		{
			return (_formOptions & option) == option;
		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
			get 
			{
				CreateParams param = base.CreateParams;
				if (!this.DesignMode) 
				{
					param.Style |= (int)WindowStyles.WS_CLIPSIBLINGS;
					// Without Focusable, WS_CHILD and WS_CLIPCHILDREN are added. Without
					// FixedSize, WS_THICKFRAME makes the window resizable.
					if (!CheckOption(DropDownFormOptionsFlags.Focusable))
						param.Style |= (int)(WindowStyles.WS_CHILD|WindowStyles.WS_CLIPCHILDREN);
					if (!CheckOption(DropDownFormOptionsFlags.FixedSize))
						param.Style |= (int)WindowStyles.WS_THICKFRAME;
					param.ExStyle  |= (int)WindowExStyles.WS_EX_TOOLWINDOW;
					if (this.TopMost)
						param.ExStyle |= (int)WindowExStyles.WS_EX_TOPMOST;
					// CS_SAVEBITS has Windows save the screen under the window so hiding it can
					// restore that area without repainting the windows below.
					param.ClassStyle  |= (int)(ClassStyles.CS_SAVEBITS);
				}
				return param;
			}
		}


		public System.Windows.Forms.Control DropDownControl
		{
			get{return _dropDownControl;}
			set
			{
				// The old control is unsubclassed first, if it has a handle, and then its handlers
				// are detached and it is removed. This way no hook is left on a control this form
				// no longer owns.
				if (_dropDownControl != null)
				{
					if (_dropDownControl.IsHandleCreated)
						_handleDestroyed(_dropDownControl, EventArgs.Empty);
					_dropDownControl.HandleCreated -= new EventHandler(_handleCreated);
					_dropDownControl.HandleDestroyed -= new EventHandler(_handleDestroyed);
					_dropDownControl.SizeChanged -= new EventHandler(_controlSizeChanged);
					this.Controls.Remove(_dropDownControl);
				}

				_dropDownControl = value;
				
				if (_dropDownControl != null)
				{
					// A control that already has a handle will not raise HandleCreated again, so
					// it is subclassed straight away.
					if (_dropDownControl.IsHandleCreated)
						_handleCreated(_dropDownControl, EventArgs.Empty);
					_dropDownControl.HandleCreated += new EventHandler(_handleCreated);
					_dropDownControl.HandleDestroyed += new EventHandler(_handleDestroyed);
					_dropDownControl.SizeChanged += new EventHandler(_controlSizeChanged);
					this.Controls.Add(_dropDownControl);
				}
			}
		}

		/// <summary>
		/// Returns the combo container's binding context, so the hosted list shares the combo's
		/// binding managers.
		/// </summary>
		public override System.Windows.Forms.BindingContext BindingContext
		{
			get
			{
				if (_comboContainer != null)
					return _comboContainer.BindingContext;

				return base.BindingContext;
			}
		}

		internal bool IsDesignMode
		{
			get
			{
				if (_comboContainer != null)
					return _comboContainer.IsDesignMode;
				return base.DesignMode;
			}
		}
		#endregion Interface Overloads

		#region Controls Subclass Handling
		private void _handleCreated(object sender, System.EventArgs e)
		{
			// There is a single Subclasser, and UnSubclass takes no handle, so only one control
			// window is hooked at a time.
			_subclasser.Subclass(((System.Windows.Forms.Control)sender).Handle, this);
		}

		private void _handleDestroyed(object sender, System.EventArgs e)
		{
			_subclasser.UnSubclass();
		}

		private void _controlSizeChanged(object sender, System.EventArgs e)
		{
			// The hosted control sits at 0,0, so copying its size makes the form fit it exactly.
			this.Size = _dropDownControl.Size;
		}
		#endregion

		#region Internal Subclass Handlers
		private void _OnWM_LBUTTONDOWN(ref Message m)
		{
			// The coordinates are the low and high words of lParam, taken relative to the
			// subclassed control, which is why they are tested against its ClientRectangle.
			int x = Win32.GET_X_LPARAM(m.LParam);
			int y = Win32.GET_Y_LPARAM(m.LParam);
			Point ptn = new System.Drawing.Point(x,y);
			if (_dropDownControl.ClientRectangle.Contains(ptn))
				return;
			// Pending messages are pumped before DroppedDown is cleared.
			Application.DoEvents();
			_comboContainer.DroppedDown = false;
		}
		/// <summary>
		/// Runs for WM_LBUTTONUP. Over the combo it recaptures the mouse, over the drop-down it
		/// does nothing, and anywhere else it closes the drop-down.
		/// </summary>
		private void _OnWM_MOUSEMOVE(ref Message m)
		{
			int x = Win32.GET_X_LPARAM(m.LParam);
			int y = Win32.GET_Y_LPARAM(m.LParam);
			Point ptn = new System.Drawing.Point(x,y);
			// The form has no border and the control is at its origin, so control coordinates go
			// through screen coordinates into combo coordinates.
			Point pto = _comboContainer.PointToClient(this.PointToScreen(ptn));
			if (_comboContainer.ClientRectangle.Contains(pto))
			{
				_OnWM_MOUSEOVER(ref m);
				return;
			}

			// Point in Dropdown
			if (_dropDownControl.ClientRectangle.Contains(ptn))
				return;

			// Close DropDown
			_comboContainer.DroppedDown = false;
		}

		private void _OnWM_MOUSEOVER(ref Message m)
		{
			// For every style except SimpleCombo, the hosted control captures the mouse, so
			// releases outside it still reach the subclass and can close the drop-down.
			if (_comboContainer.ComboStyle != ComboStyleEnum.SimpleCombo)
				_dropDownControl.Capture = true;
		}

		private void _OnWM_KEYDOWN(ref Message m)
		{
			// Combines the virtual key in wParam with the modifiers held now; for example, Down
			// with Shift held gives Keys.Down | Keys.Shift.
			System.Windows.Forms.Keys keyData = (System.Windows.Forms.Keys)((int)m.WParam | (int)System.Windows.Forms.Control.ModifierKeys);
			_comboContainer._OnKeyDown(new KeyEventArgs(keyData));
		}
		#endregion Internal Subclass Handlers

		#region IMsgHandler Members

		public virtual bool PrefilterMsg(ref Message m)
		{
			// Returns false for every message.
			return false;
		}

		public void HandleMsg(ref Message m)
		{
			if (_comboContainer == null)
				return;
			switch(m.Msg) 
			{
				case (int)WindowsMessages.WM_LBUTTONDOWN:
					_OnWM_LBUTTONDOWN(ref m);
					break;
				case (int)WindowsMessages.WM_LBUTTONUP:
					_OnWM_MOUSEMOVE(ref m);
					break;
				case (int)WindowsMessages.WM_MOUSEMOVE:
					// WM_MOUSEMOVE only renews the capture; only WM_LBUTTONUP and WM_LBUTTONDOWN
					// can close the drop-down from here.
					_OnWM_MOUSEOVER(ref m);
					break;
				case (int)WindowsMessages.WM_KEYDOWN:
					_OnWM_KEYDOWN(ref m);
					break;
			}
		}
		#endregion

		public void ShowDropDown(Point location)
		{
			if (_dropDownControl != null)
			{
				_dropDownControl.Location = new Point(0, 0);
				_dropDownControl.Visible = true;
				this.StartPosition = FormStartPosition.Manual;
				// CreateHandle detaches the window from any parent, so location is taken as a
				// screen point.
				this.Location = location;
				this.TopMost = true;
				this.Show();
			}
		}

		public void CloseDropDown()
		{
			if (_dropDownControl != null)
			{
				// Mouse capture is released before hiding, so later mouse input is not held by the
				// hidden control.
				_dropDownControl.Capture = false;
				this.Hide();
			}
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			if (_comboContainer != null)
				_comboContainer._OnKeyDown(e);
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
		private void _repaintApplication()
		{
			// Find Root:
			Form frm = _comboContainer.FindForm();
			if (frm != null) 
			{
				while(frm is DropDownContainer) 
				{
					DropDownContainer dropForm = (DropDownContainer)frm;
					if (dropForm._comboContainer == null) 
						break;
					frm = dropForm._comboContainer.FindForm();
				}
				Win32.SendMessage(frm.Handle, (uint)WindowsMessages.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
			}
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
		protected override void CreateHandle()
		{
			// CreateHandle does a window Parent Resetting Activity
			base.CreateHandle ();
			if (!this.DesignMode)
			{
				// No Parent To Start Off With
				Win32.SetParent(this.Handle, IntPtr.Zero);

				if (CheckOption(DropDownFormOptionsFlags.Focusable))
				{
					// When Focusable is set, WM_SETFOCUS goes straight to the default window
					// procedure.
					Message msg = Message.Create(this.Handle, (int)WindowsMessages.WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
					this.DefWndProc(ref msg);
				}
				else
				{
					this.Parent = null;
				}
			}
		}

		protected override void OnActivated(System.EventArgs e)
		{
			base.OnActivated(e);
			if (CheckOption(DropDownFormOptionsFlags.Focusable) && _comboContainer != null)
				_repaintApplication();
		}

		protected override void OnDeactivate(System.EventArgs e)
		{
			// Losing activation closes the drop-down, except while the combo has _droppingDown
			// set, so the drop-down is not closed during opening.
			if (_comboContainer != null && !_comboContainer._droppingDown)
			{
				_comboContainer.DroppedDown = false;
			}
			base.OnDeactivate (e);
		}

		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged (e);
			// When a hosted Frame is hidden, its cell tips are hidden too.
			if (!this.Visible && _dropDownControl is C1.Win.C1List.ListBase.Frame)
				((_dropDownControl as C1.Win.C1List.ListBase.Frame)).HideCellTips();
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m) 
		{
			if (this.DesignMode)
			{
				base.WndProc (ref m);
				return;
			}

			switch (m.Msg)
			{
				// WM_CANCELMODE closes the drop-down and then still goes to base processing.
				case (int)WindowsMessages.WM_CANCELMODE:
					CloseDropDown();
					break;

				case (int)WindowsMessages.WM_SYSCOMMAND:
					int command = m.WParam.ToInt32();
					// SC_CLOSE is passed on to the combo's form, and SC_KEYMENU is dropped. Both
					// skip base processing, so this form never closes itself and never opens a
					// system menu.
					if (command == (int)SystemCommands.SC_CLOSE || command == (int)SystemCommands.SC_KEYMENU)
					{
						if (command == (int)SystemCommands.SC_CLOSE )
						{
							Form frm = _comboContainer != null? _comboContainer.FindForm(): null;
							if (frm!=null)
								Win32.SendMessage(frm.Handle, m.Msg, m.WParam, IntPtr.Zero);
						}
						m.Result	= IntPtr.Zero;
						return;
					}
					break;
			}
			

			

			base.WndProc (ref m);

			switch (m.Msg)
			{
				// Prevent this form from processing activation message
				case (int)WindowsMessages.WM_MOUSEACTIVATE:
					// The result is overwritten after default processing, so a click never
					// activates this form.
					m.Result = (IntPtr)WindowMouseActivate.MA_NOACTIVATE;
					break;
			}
		}
	}
}
