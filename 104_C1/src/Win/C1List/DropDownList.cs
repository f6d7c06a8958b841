/*
 * Serves as the list part of a C1Combo. It hands design-mode checks, service lookups and dirty
 * marking to the owning combo whenever one is set, and sets its height from the combo's
 * DropDownHeight after EndInit and on every list-count change. It raises ItemChanged instead of
 * the base change handling. The Reflect methods let the combo feed mouse-wheel and key events into
 * the list's own handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1List.ListBase;

namespace C1.Win.C1List
{
	[ToolboxItem(false)]
	public class DropDownList : C1List
	{
		internal EventHandler ItemChanged;

		#region Constructor
		public DropDownList(C1Combo owner): base(owner)
		{
			_c1Combo = owner;
			// The combo's font is copied once here; later font changes on the combo are not
			// followed.
			this.Font = _c1Combo.Font;
			this.m_isFromCombo = true;
		}
		#endregion

		#region Combo Delegators
		internal override bool IsDesignMode()
		{
			if (_c1Combo != null)
				return (_c1Combo.IsDesignMode);
			return base.IsDesignMode();
		}

		internal override Control MainControl
		{
			get
			{
				return _c1Combo;
			}
		}

		protected override object GetService(Type service)
		{
			if (_c1Combo != null)
				return _c1Combo.GetService(service);
			return base.GetService (service);
		}
		
		internal override void setControlDirty()
		{
			if (_c1Combo != null)
				_c1Combo.setControlDirty();
			else
				base.setControlDirty();
		}
		#endregion

		#region Internal
		internal int GetViewWidth()
		{
			return this.m_views.GetViewWidth();
		}

		internal void ReflectMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseWheel(e);
		}

		internal void ReflectKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		internal void ReflectKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}
		#endregion

		#region Overloads
		protected override void OnListCountChanged()
		{
			base.OnListCountChanged ();
			// Each list-count change resets the height to the combo's DropDownHeight, undoing any
			// other height set in between.
			this.Height = _c1Combo.DropDownHeight;
		}

		protected override void OnChange(System.EventArgs e)
		{
			// The base OnChange is not called; change notification goes only through ItemChanged.
			if (ItemChanged != null)
				ItemChanged(this, e);
		}
		
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point ptn = new Point(e.X, e.Y);
				ptn = this.PointToScreen(ptn);
				// A left press on any visible scroll bar of a split is resent to that scroll bar
				// as WM_LBUTTONDOWN (0x0201) at the point in its own coordinates. The list then
				// takes capture and skips base handling.
				foreach (Split split in m_views.m_splits)
				{
					if (split == null)
						continue;
					if (split.m_vertSB.Visible)
					{
						Point pto = split.m_vertSB.Control.PointToClient(ptn);
						if (split.m_vertSB.Control.ClientRectangle.Contains(pto))
						{
							IntPtr pLoc = C1.Util.Win.Win32.IntPtrFromPoint(pto);
							C1.Util.Win.Win32.SendMessage(split.m_vertSB.Control.Handle, 0x0201, IntPtr.Zero, pLoc);
							this.Capture = true;
							return;
						}
					}

					if (split.m_horzSB.Visible)
					{
						Point pto = split.m_horzSB.Control.PointToClient(ptn);
						if (split.m_horzSB.Control.ClientRectangle.Contains(pto))
						{
							IntPtr pLoc = C1.Util.Win.Win32.IntPtrFromPoint(pto);
							C1.Util.Win.Win32.SendMessage(split.m_horzSB.Control.Handle, 0x0201, IntPtr.Zero, pLoc);
							this.Capture = true;
							return;
						}
					}
				}
			}
			// _clicking is true only while base mouse-down handling runs, so code reached from it
			// can tell the change came from a click.
			_clicking = true;
			base.OnMouseDown (e);
			_clicking = false;
		}

		public override void EndInit()
		{
			base.EndInit();
			this.Height = _c1Combo.DropDownHeight;
		}
		#endregion

		internal bool _clicking;
		private C1Combo _c1Combo;
	}
}
