/*
 * Provides an 8-pixel strip beside an appointment that shows a move cursor when dragging is
 * allowed. Click, double-click, key and mouse events are forwarded unchanged to the owning
 * AppElement, so that element handles the actual selection or dragging.
 */
using System;
using System.Windows.Forms;

using C1.MisaVia;
using C1.Framework;
using C1.Win.MisaVia;

namespace C1.Win.MisaVia.UI
{
	/// <summary>
	/// Represents the status strip of an appointment element.
	/// </summary>
	internal class AppointmentStatus : TextElement
	{
		private AppElement _owner;

		internal AppointmentStatus( AppElement owner )
		{
			_owner = owner;
			this.Style = new Style();

			if( owner.Owner.Owner.AllowDrag )
				this.Style.Cursor = Cursors.SizeAll;

			this.Text = " ";
			this.Width = 8;

			this.ShowFocusRectangle = false;

			this.Focusable = true;
			this.HitTestable = true;
		}

		public override void OnLostFocus(EventArgs e)
		{
			// The appointment is deselected only when the view exists, still has focus and the
			// right button is not held.
			BaseView view = _owner.Owner;
			if( view != null && view.Focused && Control.MouseButtons != MouseButtons.Right )
				view.SelectAppointment( _owner, false );
		}
		public override void OnClick(EventArgs e)
		{
			_owner.OnClick( e );
		}
		public override void OnDoubleClick(EventArgs e)
		{
			_owner.OnDoubleClick( e );
		}
		public override void OnKeyDown(KeyEventArgs e)
		{
			_owner.OnKeyDown( e );
		}
		public override void OnMouseDown(MouseEventArgs e)
		{
			_owner.OnMouseDown( e );
		}
		public override void OnMouseMove(MouseEventArgs e)
		{
			_owner.OnMouseMove( e );
		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			_owner.OnMouseUp( e );
		}
		public override void OnKeyPress(KeyPressEventArgs e)
		{
			_owner.OnKeyPress( e );
		}
	}
}
