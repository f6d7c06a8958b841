/*
 * Implements the list shown in a C1Combo's dropdown as a C1List that defers design mode, services
 * and dirty marking to the owning combo. The combo can pass it keyboard and mouse wheel input
 * through the Reflect methods. Item changes surface through the ItemChanged delegate instead of
 * the base change handling. Its height is reset to the combo's dropdown height whenever the item
 * count changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using C1.Util.Localization;
using System.Runtime.CompilerServices;

namespace C1.Win.C1List { 
	[ToolboxItem(false)]
	public class DropDownList : C1List
	{
		#region fields
		internal EventHandler ItemChanged;
		/// <summary>
		/// Set only for the span of the base mouse-down handling in OnMouseDown.
		/// </summary>
		internal bool _clicking;
		private C1Combo _owner;
		#endregion
		public DropDownList(C1Combo owner) : base(owner)
		{
			_owner = owner;
			m_isFromCombo = true;
		}

		#region overrides
		#region service
		/// <summary>
		/// Uses the list's own check only when constructed without an owner.
		/// </summary>
		internal override bool IsDesignMode()
		{
			if (_owner != null)
				return _owner.IsDesignMode;
			else
				return base.IsDesignMode();
		}

		protected override object GetService(Type service)
		{
			if (_owner != null)
				return _owner.GetService(service);
			else
				return base.GetService (service);
		}
		#endregion
		#region internal methods
		internal override void setControlDirty()
		{
			if (_owner != null)
				_owner.setControlDirty();
			else
				base.setControlDirty();
		}

		internal int GetViewWidth()
		{
			return m_views.GetViewWidth();
		}
		internal void ReflectMouseWheel(MouseEventArgs e)
		{
			OnMouseWheel (e);
		}
		internal void ReflectKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);
		}
		internal void ReflectKeyPress(KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}
		#endregion
		protected override void OnListCountChanged()
		{
			base.OnListCountChanged();
			// Height follows the combo's DropDownHeight setting, not the number of rows.
			Height = _owner.DropDownHeight;
		}

		protected override void OnChange(EventArgs e)
		{
			// Replaces the base change handling entirely; with no subscriber, nothing is raised.
			if (ItemChanged!=null)
				ItemChanged(this, e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point pt = new Point(e.X, e.Y);
				pt = PointToScreen(pt);
				// we don't fire the C1List OnMouseDown to cancel popup in case scrollbar is pressed.
				foreach(Split split in m_views.m_splits)
					if (split != null)
					{
						if (split.m_vertSB.Visible)
						{
							Point pt1 = ((Control) split.m_vertSB.Control).PointToClient(pt);
							Rectangle r = split.m_vertSB.Control.ClientRectangle;
							if (r.Contains(pt1))
							{
								IntPtr iForced = C1.Util.Win32.IntPtrFromPoint(pt1);
								C1.Util.Win32.SendMessage(split.m_vertSB.Control.Handle, C1.Util.Win32.WM.LBUTTONDOWN, IntPtr.Zero, iForced);
								Capture = true;
								return;
							}
						}
						if (split.m_horzSB.Visible)
						{
							Point pt1 = ((Control) split.m_horzSB.Control).PointToClient(pt);
							if (split.m_horzSB.Control.ClientRectangle.Contains(pt1))
							{
								IntPtr iHorzForced = C1.Util.Win32.IntPtrFromPoint(pt1);
								C1.Util.Win32.SendMessage(split.m_horzSB.Control.Handle, C1.Util.Win32.WM.LBUTTONDOWN, IntPtr.Zero, iHorzForced);
								Capture = true;
								return;
							}
						}
					}
			}
			// Reached for non-left buttons and for presses outside every visible scrollbar.
			_clicking = true;
			base.OnMouseDown(e);
			_clicking = false;
		}
		#endregion
	}
}
