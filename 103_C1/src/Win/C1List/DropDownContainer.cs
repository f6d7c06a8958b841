namespace C1.Win.C1List
{
	using System;

	using System.Windows.Forms;
	using System.Security.Permissions;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;

	using C1.Win.C1List.Util;
	using Win32 = C1.Util.Win32;

	/// <summary>
	///  Popup container for C1Combo DropDown and editable common controls
	/// </summary>
	internal class DropDownContainer : Form, 
				 C1.Win.C1List.Util.IMsgHandler
	{
		// data...
	#region Data
		private ComboBoxContainer _owner = null;
		private Control _dropDownCtrl = null;
		private C1.Win.C1List.Util.Subclasser _subclasser = null;
		/// <summary>
		/// FixedSize is the only option ever set here, so the popup is never focusable and never
		/// resizable unless this default changes.
		/// </summary>
		private DropDownFormOptionsFlags _dropDownFormOptions = DropDownFormOptionsFlags.FixedSize;
	#endregion Data

		/// <summary>
		/// Raw Win32 style, class-style, message and command values used by CreateParams and
		/// WndProc below.
		/// </summary>
		private const int WS_CLIPSIBLINGS = 0x04000000;
		private const int WS_CHILD = 0x40000000;
		private const int WS_CLIPCHILDREN = 0x02000000;
		private const int CS_SAVEBITS = 0x00000800;
		private const int WM_SYSCOMMAND = 0x0112;
		private const int SC_CLOSE = 0xF060;
		private const int SC_KEYMENU = 0xF100;
		/// <summary>
		/// Returned from WM_MOUSEACTIVATE so a click on the popup does not take activation from the
		/// form that owns the combo.
		/// </summary>
		private const int MA_NOACTIVATE = 3;

		/// <summary>
		/// Builds a borderless, topmost popup that stays out of the taskbar; it stays hidden until
		/// ShowDropDown is called.
		/// </summary>
		public DropDownContainer(ComboBoxContainer comboContainer)
		{
			_subclasser = new C1.Win.C1List.Util.Subclasser();

			_owner = comboContainer;
			
			Visible = false;
			FormBorderStyle = FormBorderStyle.None;
			AutoScaleMode = AutoScaleMode.None;
			ShowInTaskbar	= false;

			// Lets the form see keys first so OnKeyDown can hand them to the owner combo.
			KeyPreview		= true; 
		
			TopMost = true;

			// The popup takes its size from the drop-down control, so the minimum is kept at one
			// pixel rather than the default form minimum.
			MinimumSize = new System.Drawing.Size(1, 1);

			// set default (unique) name to avoid runtime error
			// in case somebody uses same style for editor and drop down:
			Text = "DropDownContainer";
		}

		public DropDownContainer(
			ComboBoxContainer comboContainer, 
			Control dropDownCtrl) : this(comboContainer)
		{
			 DropDownControl = dropDownCtrl;
		}
		
		/// <summary>
		/// Release the native resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)	
			{
				_dropDownCtrl = null;
				_owner = null;
			}
			base.Dispose (disposing);
		}


		internal bool CheckOption(DropDownFormOptionsFlags option)
		{
			// True only when every bit of option is set, so a combined mask needs all of its
			// flags.
			return ((_dropDownFormOptions & option) == option);
		}

		protected override CreateParams CreateParams 
		{
			[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
			get 
			{
				CreateParams cp = base.CreateParams;

				// The popup window styles are applied only at run time; the designer gets the
				// plain form styles.
				if (!DesignMode)
				{ 
					cp.Style |= WS_CLIPSIBLINGS;
					if (!CheckOption(DropDownFormOptionsFlags.Focusable))
					{
						// Unless Focusable is set, the window is created as a child window, which
						// cannot be activated like a normal top-level form.
						cp.Style |= WS_CHILD | WS_CLIPCHILDREN;
					}
					if (!CheckOption(DropDownFormOptionsFlags.FixedSize))
					{
						cp.Style |= (int)Win32.WS_THICKFRAME;
					}
					// Tool window style keeps the popup out of the taskbar and the Alt+Tab list.
					cp.ExStyle |= (int)Win32.WS_EX_TOOLWINDOW;
					if (TopMost)
						cp.ExStyle |= (int)Win32.WS_EX_TOPMOST;
					
					// CS_SAVEBITS asks the system to keep the pixels under the popup, so hiding it
					// does not force a repaint of the windows beneath.
					cp.ClassStyle |= CS_SAVEBITS;
				}
				return cp;
			}
		}

	

		public Control DropDownControl
		{
			get { return _dropDownCtrl; }
			set
			{
				// The old control must be fully detached (subclass, events, child list) before the
				// new one is attached, or messages would still reach this popup from a control it
				// no longer shows.
				if (_dropDownCtrl!=null)
				{
					// If we were previously subclassing, remove it (exactly once)
					if (_dropDownCtrl.IsHandleCreated)
					{
						// Releases the subclass now, because HandleDestroyed will no longer be
						// heard once the handler is removed below.
						DropDownCtrl_OnHandleDestroyed(_dropDownCtrl, EventArgs.Empty);
					}
					_dropDownCtrl.HandleCreated -= new EventHandler(DropDownCtrl_OnHandleCreated);
					_dropDownCtrl.HandleDestroyed -= new EventHandler(DropDownCtrl_OnHandleDestroyed);

					_dropDownCtrl.SizeChanged -= new EventHandler(DropDownCtrl_OnSizeChanged);
					Controls.Remove(_dropDownCtrl);
				}

				_dropDownCtrl = value;

				if (_dropDownCtrl!=null)
				{
					// If the handle already exists, subclass it now
					if (_dropDownCtrl.IsHandleCreated)
					{
						// A handle that already exists will never raise HandleCreated, so
						// subclassing is done by hand here.
						DropDownCtrl_OnHandleCreated(_dropDownCtrl, EventArgs.Empty);
					}
					_dropDownCtrl.HandleCreated += new EventHandler(DropDownCtrl_OnHandleCreated);
					_dropDownCtrl.HandleDestroyed += new EventHandler(DropDownCtrl_OnHandleDestroyed);

					_dropDownCtrl.SizeChanged += new EventHandler(DropDownCtrl_OnSizeChanged);
					// Adding the control makes it a child of this form; the SizeChanged handler
					// keeps the form sized to match it.
					Controls.Add(_dropDownCtrl);
				}
			}
		}

		public override BindingContext BindingContext
		{
			get 
			{
				// The popup shares the combo's binding context, so the list binds to the same
				// currency managers as its owner.
				if (_owner != null)
				{
					return _owner.BindingContext;
				}
				else
				{
					return base.BindingContext;
				}
			}
		}
		
		internal bool IsDesignMode
		{
			get 
			{
				if (_owner != null)
				{
					return _owner.IsDesignMode;
				}
				else
				{
					return DesignMode; 
				}
			}
		}

		private void DropDownCtrl_OnHandleCreated(object sender, EventArgs e)
		{
			Control ctrl = (Control)sender;
			// Only one window is subclassed at a time; a newly created handle replaces the one
			// watched before.
			_subclasser.Subclass(ctrl.Handle, this);
		}

		private void DropDownCtrl_OnHandleDestroyed(object sender, EventArgs e)
		{
			_subclasser.UnSubclass();
		}

		private void DropDownCtrl_OnSizeChanged(object sender, EventArgs e)
		{
			Size = _dropDownCtrl.Size;
		}

		private void OnDropDownCtrlLButtonDown(ref Message m)
		{
			// The coordinates are client coordinates of the drop-down control, taken from the low
			// and high words of LParam.
			int x = Win32.LOWORD(m.LParam);
			int y = Win32.HIWORD(m.LParam);
	

			Point pt = new Point(x, y);
			// A press inside the list is left to the list; a press outside (seen while the list
			// holds capture) closes the drop-down.
			if (_dropDownCtrl.ClientRectangle.Contains(pt))
			{
				return;
			}

			// not in C1Combo drop down, close it:
			Application.DoEvents();  
			// WARNING: We need this to allow other app windows to be
			//          updated after DropDown is closed.
			_owner.DroppedDown = false;		
		}

		private void OnDropDownCtrlLButtonUp(ref Message m)
		{
			int x = Win32.LOWORD(m.LParam);
			int y = Win32.HIWORD(m.LParam);
			
			// HACK #1
			// Button flags are invalid when in MOUSELEAVE, call OnMouseMove handler for this case
			if ((y) > 6000) 
			{
				OnDropDownCtrlMouseMove(ref m);
				return;
			}
		
	
			Point pt = new Point(x, y);
			if (_dropDownCtrl.ClientRectangle.Contains(pt))
			{
				return;
			}

			// not in C1Combo drop down, close it:
			_owner.DroppedDown = false;		
		}

		private void OnDropDownCtrlMouseMove(ref Message m)
		{
			if (_owner.ComboStyle != ComboStyleEnum.SimpleCombo)
			{
				// Capture is held while the list is dropped so presses outside the list still
				// reach it and can close it; a SimpleCombo list is always shown and never takes
				// capture.
				_dropDownCtrl.Capture = true;
			}
		}

		
		// Key handling has to be forwarded to the owner C1Combo
		private void OnDropDownCtrlKeyDown(ref Message m)
		{
			// The virtual key code in WParam is merged with the current modifier state so the
			// owner sees combinations like Shift+Down.
			Keys key = (Keys)((int)m.WParam | (int)ModifierKeys);

			_owner._OnKeyDown(new KeyEventArgs(key));
		}


		//------------------------------------------------------------------
	
		/// <summary>
		/// Called to filter out a message
		/// </summary>
		/// <param name="m">A Message, passed by reference, that represents the window message to process.</param>
		/// <returns>true if the message should be filtered; otherwise, false.</returns>
		public virtual bool PrefilterMsg(ref Message m)
		{
			// No message is ever filtered, so the subclassed control always runs its own handling
			// before HandleMsg.
			return false;
		}

		public void HandleMsg(ref Message m)
		{
			switch(m.Msg)
			{
 			case (int) Win32.WM.WM_LBUTTONDOWN:
				OnDropDownCtrlLButtonDown(ref m);
				return;
			case (int) Win32.WM.WM_LBUTTONUP:
				OnDropDownCtrlLButtonUp(ref m);
				return;
			case (int) Win32.WM.WM_MOUSEMOVE:
				OnDropDownCtrlMouseMove(ref m);
				return;
			case (int) Win32.WM.WM_KEYDOWN:
				OnDropDownCtrlKeyDown(ref m);
				return;
			}
		}

		public void ShowDropDown(Point location)
		{
			if (_dropDownCtrl != null)
			{
				// The control fills the popup from its top-left corner; the popup itself is placed
				// at the given screen location.
				_dropDownCtrl.Location = Point.Empty;
				_dropDownCtrl.Visible = true;
			
				StartPosition = FormStartPosition.Manual;
				Location = location;
				Show();
			}
		}

		public void CloseDropDown()
		{
			if (_dropDownCtrl != null)
			{
				// Capture is released before hiding so mouse input goes back to other windows.
				_dropDownCtrl.Capture = false;
				this.Hide();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (_owner != null)
			{
				_owner._OnKeyDown(e);
			}			
		}

		[SecurityPermission( SecurityAction.InheritanceDemand, Unrestricted=true)]
		private void ActivateParentForm()
		{
			Form f = _owner.FindForm();
			if (f != null)
			{
				// navigate through our container hierarchy to get the real parent form:
				while (f is DropDownContainer)
				{
					DropDownContainer ddc = (DropDownContainer)f;
					if (ddc._owner == null)
						break;
					f = ddc._owner.FindForm();
				}
				// WM_NCACTIVATE with WParam 1 draws the parent's caption as active while the popup
				// really has focus.
				Win32.SendMessage(f.Handle, (int)Win32.WM.WM_NCACTIVATE, new IntPtr(1), IntPtr.Zero);
			}
		}

		[SecurityPermission( SecurityAction.InheritanceDemand, Unrestricted=true)]
		protected override void CreateHandle()
		{
			base.CreateHandle ();

			if (!DesignMode)
			{
				// Make sure that we don't have a parent
				Win32.SetParent(Handle, IntPtr.Zero);

				// pass a WM_ENABLE notification to the default window procedure:
				if (CheckOption(DropDownFormOptionsFlags.Focusable))
				{
					Message msg = Message.Create(Handle, (int)Win32.WM.WM_ENABLE, IntPtr.Zero, IntPtr.Zero);
					DefWndProc(ref msg);
				}
				else
				{
					Parent = null;
				}
			}
		}


		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated (e);

		  if (CheckOption(DropDownFormOptionsFlags.Focusable) && (_owner != null))
			{
				// Hack 3: reactivate parent form, if our owner is in a window's sub parent hierarchy:
				ActivateParentForm();
				// End Hack 3
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			// Losing activation closes the list, except while the combo is still dropping it down,
			// when the popup's own activation change would close it again at once.
			if ((_owner!=null) && !_owner._droppingDown)
			{
				_owner.DroppedDown = false;
			}

			base.OnDeactivate (e);
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			if (DesignMode)
			{
				base.WndProc (ref m);
				return;
			}

			switch(m.Msg)
			{
				// WM_CANCELMODE is sent when the system cancels mouse modes, for example when a
				// dialog appears, so the list is closed and capture released.
				case (int)Win32.WM.WM_CANCELMODE:
					CloseDropDown();
					break;

				case WM_SYSCOMMAND:
					int command = m.WParam.ToInt32();
					if (command == SC_CLOSE || command == SC_KEYMENU)
					{
						// A close command is sent on to the combo's form so Alt+F4 closes that
						// form instead of just the popup.
						if (command == SC_CLOSE)
						{
							Form parentForm = (_owner != null) ? _owner.FindForm() : null; 
							if (parentForm != null)
							{
								Win32.SendMessage(parentForm.Handle, m.Msg, m.WParam, IntPtr.Zero);
							}
						}
						m.Result = IntPtr.Zero; // the command is not processed by this form
						return;
					}
					break;
			}
			base.WndProc (ref m);

			// Never activate myself:
			switch(m.Msg)
			{
				// This runs after base processing so the base result for WM_MOUSEACTIVATE is
				// overwritten with MA_NOACTIVATE.
				case (int)Win32.WM.WM_MOUSEACTIVATE:
					m.Result = (IntPtr)MA_NOACTIVATE;
					break;
			}
		}
	}
}
