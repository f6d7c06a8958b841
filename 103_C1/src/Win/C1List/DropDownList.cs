using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


namespace C1.Win.C1List
{
	/// <summary>
	/// DropDownList is used in the C1Combo control
	/// to render the drop box.
	/// </summary>
	[ToolboxItem(false)]
	public class DropDownList : C1List
	{
		// Data
		private C1Combo	_owner;

		// ItemChanged
		internal EventHandler	ItemChanged;
		// Clicking
		internal bool			_clicking = false;

		/// <summary>
		/// Marks the list as living inside a combo; design mode, services and dirty state are then
		/// all taken from the owner.
		/// </summary>
		public DropDownList(C1Combo owner) : base(owner)
		{
			_owner = owner;
			m_isFromCombo = true;
		}

		internal override bool IsDesignMode()
		{ 
			if (_owner != null)
			{
				return _owner.IsDesignMode;
			}
			else
			{
				return base.IsDesignMode();
			}
		}

		protected override object GetService(Type service)
		{
			if (_owner != null)
			{
				return _owner.GetService(service);
			}
			else
			{
				return base.GetService(service);
			}
		}

		internal override void setControlDirty()
		{
			if (_owner != null)
			{
				_owner.setControlDirty();
			}
			else
			{
				base.setControlDirty();
			}
		}

		/// <summary>
		/// Returns the horizontal width of the scrollable area of the DropDownList.
		/// </summary>
		internal int GetViewWidth()
		{
			return m_views.GetViewWidth();
		}


		/// <summary>
		/// These let the combo pass on wheel and key input it receives while the list has no focus.
		/// </summary>
		internal void ReflectMouseWheel(MouseEventArgs e)
		{
			OnMouseWheel(e);
		}

		internal void ReflectKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		internal void ReflectKeyPress(KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}

		/// <summary>
		/// Fires when ListCount changes
		/// </summary>
		protected override void OnListCountChanged()
		{
			base.OnListCountChanged();

			// A change in row count resets the height to the owner's DropDownHeight.
			Height = _owner.DropDownHeight;
		}

		/// <summary>
		/// Fires when the selection changes
		/// </summary>
		protected override void OnChange(EventArgs e)
		{	
			if (ItemChanged != null)
				ItemChanged(this, e);
		}

		/// <summary>
		/// Used to support the scroll bars
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A press on a visible scroll bar is sent on as a native button-down in that bar's own
			// client coordinates, because the list holds mouse capture and the bar would not get
			// the press itself.
			if (e.Button == MouseButtons.Left)
			{
				Point p = new Point(e.X, e.Y);
				p = PointToScreen(p);

				foreach(Split split in m_views.m_splits)
				{
					if (split != null)
					{
						// Click on vertical scroll bar
						if (split.m_vertSB.Visible)
						{
							Point ptClientVertSB = split.m_vertSB.Control.PointToClient(p);
							Rectangle r = split.m_vertSB.Control.ClientRectangle;
							if (r.Contains(ptClientVertSB))
							{
								IntPtr val;
								val = C1.Util.Win32.IntPtrFromPoint(ptClientVertSB);
								C1.Util.Win32.SendMessage(split.m_vertSB.Control.Handle, (int)C1.Util.Win32.WM.WM_LBUTTONDOWN, IntPtr.Zero, val);
								// Capture is taken again after the send so presses outside the
								// list can still close the drop-down.
								this.Capture=true;
								return;
							}
						}

						// Click on horizontal scroll bar
						if (split.m_horzSB.Visible)
						{
							Point pt = split.m_horzSB.Control.PointToClient(p);
							if (split.m_horzSB.Control.ClientRectangle.Contains(pt))
							{
								IntPtr val;
								val = C1.Util.Win32.IntPtrFromPoint(pt);
								C1.Util.Win32.SendMessage(split.m_horzSB.Control.Handle, (int)C1.Util.Win32.WM.WM_LBUTTONDOWN, IntPtr.Zero, val);
								this.Capture=true;
								return;
							}
						}
					}
				}

			}
			
			// _clicking is true only while the base handler runs, so selection code can tell a
			// mouse click from a key or code change.
			_clicking = true;
			base.OnMouseDown(e);
			_clicking = false;
		}
	}
}
