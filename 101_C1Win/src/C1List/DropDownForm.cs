/*
 * Hosts one dropdown control in a borderless, top-most popup window and passes its mouse and key
 * input to the owning ComboBoxContainer. Setting DropDownControl adds the control, hooks its
 * handle and size events, hands its handle to a HandleRegistry along with this form, and keeps the
 * form sized to the control. Messages given to HandleMsg close the dropdown on clicks outside the
 * control, take mouse capture on movement, and forward key presses. Losing activation also closes
 * it, and ShowDropDown and HideDropDown toggle visibility.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Util;
using C1.Win.C1List.Util;

namespace C1.Win.C1List
{
	/// <summary>
	/// Borderless top-most form that hosts the dropdown portion of the combo.
	/// </summary>
	internal class DropDownForm : Form, IMessageHandler
	{
		#region Members & Constructors

		private const int WM_KEYDOWN		= 0x100;
		private const int WM_MOUSEMOVE		= 0x200;
		private const int WM_LBUTTONDOWN	= 0x201;
		private const int WM_LBUTTONUP		= 0x202;

		private ComboBoxContainer	_comboContainer		= null;
		private Control				_dropDownControl	= null;
		private HandleRegistry		_handleRegistry = null;

		public DropDownForm(ComboBoxContainer comboContainer) 
		{
			_handleRegistry = new HandleRegistry();

			_comboContainer		= comboContainer;

			//Set some initial properties
			Visible				= false;
			FormBorderStyle		= FormBorderStyle.None;
			AutoScale			= false;
			ShowInTaskbar		= false;
			KeyPreview			= true;
			TopMost				= true;
			MinimumSize			= new Size(1, 1);
			Text				= "DropDownContainer";
		}

		public DropDownForm(ComboBoxContainer comboContainer, Control dropDownCtrl)
			: this(comboContainer)
		{
			DropDownControl	= dropDownCtrl;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_dropDownControl = null;
				_comboContainer = null;
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Overrides

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp	= base.CreateParams;
				// WS_EX_TOOLWINDOW keeps the popup out of the taskbar and the Alt+Tab list.
				cp.Style		= cp.Style | unchecked((int)0x80000000); // WS_POPUP
				cp.ExStyle		= cp.ExStyle | 0x80; // WS_EX_TOOLWINDOW
				return cp;
			}
		}
	
		#endregion

		#region Public Properties

		public Control DropDownControl
		{
			get { return _dropDownControl; }
			set
			{
				// If the outgoing control already has a handle, its destroyed handler runs by hand
				// so the registry is updated, because HandleDestroyed can no longer reach this
				// form once the events are unhooked.
				if(_dropDownControl != null)
				{
					if (_dropDownControl.IsHandleCreated)
						_DropDownControl_OnHandleDestroyed(_dropDownControl, EventArgs.Empty);

					_dropDownControl.HandleCreated	-= new EventHandler(_DropDownControl_OnHandleCreated);
					_dropDownControl.HandleDestroyed -= new EventHandler(_DropDownControl_OnHandleDestroyed);
					_dropDownControl.SizeChanged		-= new EventHandler(_DropDownControl_OnContainerSizeChanged);

					Controls.Remove(_dropDownControl);
				}

				_dropDownControl = value;

				if(_dropDownControl != null)
				{
					// A control whose handle already exists will not raise HandleCreated again, so
					// the created handler is called directly to register it.
					if (_dropDownControl.IsHandleCreated)
						_DropDownControl_OnHandleCreated(_dropDownControl, EventArgs.Empty);
	
					_dropDownControl.HandleCreated += new EventHandler(_DropDownControl_OnHandleCreated);
					_dropDownControl.HandleDestroyed += new EventHandler(_DropDownControl_OnHandleDestroyed);
					_dropDownControl.SizeChanged += new EventHandler(_DropDownControl_OnContainerSizeChanged);

					Controls.Add(_dropDownControl);
				}
			}
		}

		public override BindingContext BindingContext
		{
			get 
			{
				return
					(_comboContainer != null) ?
					_comboContainer.BindingContext : base.BindingContext;
			}
		}

		internal bool InDesignMode
		{
			get 
			{
				return
					(_comboContainer != null) ? 
					_comboContainer.IsDesignTime : base.DesignMode;
			}
		}

		#endregion

		#region Event Handlers

		private void _DropDownControl_OnHandleCreated(object sender, EventArgs e)
		{
			_handleRegistry.MS(((Control)sender).Handle, this);
		}

		private void _DropDownControl_OnHandleDestroyed(object sender, EventArgs e)
		{
			_handleRegistry.MT();
		}

		private void _DropDownControl_OnContainerSizeChanged(object sender, EventArgs e)
		{
			// Keeps the form exactly the size of the hosted control, so no margin shows around it.
			Size = _dropDownControl.Size;
		}

		private void _OnDropSrollMessageReceived(ref Message message)
		{
			// The low and high words of LParam hold the mouse x and y. A press inside the dropdown
			// control's client area is ignored; any other press closes the dropdown after pending
			// messages are processed.
			int x = NativeMethods.LoWordFromIntPtr(message.LParam);
			int y = NativeMethods.HiWordFromIntPtr(message.LParam);
			Point	clientPoint = new Point(x, y);

			if(_dropDownControl.ClientRectangle.Contains(clientPoint))
				return;
	
			System.Windows.Forms.Application.DoEvents();

			_comboContainer.DroppedDown = false;
		}

		private void _OnDropUpMessageReceived(ref Message message)
		{
			int x = NativeMethods.LoWordFromIntPtr(message.LParam);
			int y = NativeMethods.HiWordFromIntPtr(message.LParam);
			Point clientPoint = new Point(x, y);

			if(_dropDownControl.ClientRectangle.Contains(clientPoint))
				return;

			_comboContainer.DroppedDown = false;
		}

		private void _OnDropUpCaptureMessageReceived(ref Message message)
		{
			// Capturing the mouse sends pointer messages to the dropdown control even when the
			// pointer is outside it, so a later press elsewhere still reaches it and closes the
			// list. The SimpleCombo style skips this.
			if(_comboContainer.ComboStyle != ComboStyleEnum.SimpleCombo)
				_dropDownControl.Capture = true;
		}


		private void _OnDropKeyMessageReceived(ref Message message)
		{
			// Builds a Keys value from the virtual-key code and the current modifiers, e.g. Down
			// pressed with Shift held gives Keys.Down | Keys.Shift.
			Keys	Key		= (Keys)((int)message.WParam |
										(int)ModifierKeys);
			_comboContainer.HandleDropDownKey(new KeyEventArgs(Key));
		}

		#endregion

		#region Callable Methods

		#region Mfc Message Handlers

		public virtual bool PrefilterMsg(ref Message m)
		{
			return false;
		}
   
		public void HandleMsg(ref Message m)
		{
			switch(m.Msg)
			{
				case WM_LBUTTONDOWN:
					_OnDropSrollMessageReceived(ref m);
					break;
				case WM_LBUTTONUP:
					_OnDropUpMessageReceived(ref m);
					break;
				case WM_MOUSEMOVE:
					_OnDropUpCaptureMessageReceived(ref m);
					break;
				case WM_KEYDOWN:
					_OnDropKeyMessageReceived(ref m);
					break;
			}
		}

		#endregion

		public void ShowDropDown(Point location)
		{
			if(_dropDownControl != null)
			{
				// The hosted control sits at the form's origin, and the Manual start position
				// makes the form keep the given screen location.
				_dropDownControl.Location = Point.Empty;
				_dropDownControl.Visible = true;
				
				StartPosition = FormStartPosition.Manual;
				Location = location;
				Show();
			}
		}

		public void HideDropDown()
		{
			if(_dropDownControl != null)
			{
				// Releases any mouse capture taken on mouse move before the form is hidden.
				DropDownControl.Capture = false;
				Hide();
			}
		}
		#endregion

		#region Protected Methods & Properties

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(_comboContainer != null)
				_comboContainer.HandleDropDownKey(e);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			// Losing activation closes the dropdown, except while the container's isOpening flag
			// is set.
			if(_comboContainer != null && !_comboContainer.isOpening)
				_comboContainer.DroppedDown = false;
			
			base.OnDeactivate(e);
		}

		#endregion
	}
}
