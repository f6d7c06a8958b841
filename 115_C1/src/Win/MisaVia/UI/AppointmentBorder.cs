/*
 * Provides a thin transparent strip at one end of an appointment that resizes it by dragging. A
 * mouse-down records a point; a later move with a button held, the host focused and a Manhattan
 * distance over 5 pixels starts a drag. Starting a drag calls BeginEdit on the appointment and
 * StartResizeAppointment on the view. Each valid move applies MoveStart or MoveEnd and refreshes
 * the appointment. Mouse-up or release of the left button finishes through
 * BeforeAppointmentResize, which can cancel back to the old times, and Escape always cancels. The
 * vertical subclass uses the same flow with a 3-pixel-wide, horizontally sized strip.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using C1.MisaVia;
using C1.Framework;
using C1.Win.MisaVia;

namespace C1.Win.MisaVia.UI
{
	/// <summary>
	/// Represents a draggable border used to resize an appointment.
	/// </summary>
	internal class AppointmentBorder : TextElement, IDisposable
	{
		/// <summary>
		/// Selected reports true only while Style is this very object, so it must not be swapped
		/// for a copy.
		/// </summary>
		private Style _styleSelected = new Style();
		private Point _point;
		
		protected C1.Framework.Style _hiddenStyle = new Style();
		/// <summary>
		/// True for the start border, which moves the appointment's start; false for the end
		/// border.
		/// </summary>
		protected bool _first;
		/// <summary>
		/// True while a drag is in progress; mouse moves and mouse-up are ignored otherwise.
		/// </summary>
		protected bool _changing;
		protected AppElement _owner;
		protected BaseView _view;
		protected ScheduleView _host;
		protected System.Windows.Forms.Timer _timer;
		private Cursor _dragCursor;

		internal AppointmentBorder( AppElement owner, bool first )
			: this( owner, first, Cursors.SizeNS )
		{
		}

		protected AppointmentBorder( AppElement owner, bool first, Cursor dragCursor )
		{
			this.Text = " ";

			_changing = false;
			_owner = owner;
			_view = owner.Owner;
			_host = _view.Owner;
			_first = first;

			this.Style = _hiddenStyle;
			_styleSelected = new Style();

			_hiddenStyle.BackColor = _styleSelected.BackColor = Color.Transparent;
			this.Height = 2;

			// The resize cursor is assigned only when the host allows dragging; otherwise both
			// styles keep their default cursor.
			if( _view.Owner.AllowDrag )
			{
				_hiddenStyle.Cursor = _styleSelected.Cursor = _dragCursor = dragCursor;
			}
			this.ShowFocusRectangle = false;

			this.Focusable = true;
			this.HitTestable = true;
		}
		internal bool Selected
		{
			get { return object.Equals( this.Style, _styleSelected ); }
			set
			{
				if( value )
					this.Style = _styleSelected;
				else
					this.Style = _hiddenStyle;
			}
		}
		internal Style StyleSelected
		{
			get { return _styleSelected; }
		}
		public override void OnGotFocus(EventArgs e)
		{
			_owner.OnGotFocus( e );
		}
		public override void OnClick(EventArgs e)
		{
			_owner.OnClick( e );
		}
		public override void OnDoubleClick(EventArgs e)
		{
			_owner.OnDoubleClick( e );
		}
		public override void OnLostFocus(EventArgs e)
		{
			// The appointment is deselected only if the view still has focus, the focus did not
			// move within this appointment, and the right button is not held.
			if( _view.Focused && !_view.IsInFocus( _owner ) && Control.MouseButtons != MouseButtons.Right )
				_view.SelectAppointment( _owner, false );
		}
		public override void OnKeyDown(KeyEventArgs e)
		{
			_owner.OnKeyDown( e );
		}
		public override void OnMouseDown(MouseEventArgs e)
		{
			_point = new Point( e.X, e.Y );
		}
		public override void OnMouseMove(MouseEventArgs e)
		{
			if( _changing )
			{
				// A move without the left button means the button was released elsewhere, so the
				// drag ends.
				if( e.Button != MouseButtons.Left )
				{
					FinishDragging();
				} 
				else 
				{
					Point point = _view.GetLocation( e.Location );
					if( _view.IsResizePointValid( point, _owner ) )
					{
						AdjustOnBorders( e );
						ApplyDrag( point );
						Focus();
					}
				}
			} 
			else if( this.HostControl != null && 
				this.HostControl.Focused && (int) Control.MouseButtons != 0 &&
				Math.Abs( e.X - _point.X ) + Math.Abs( e.Y - _point.Y ) > 5 )
			{
				StartDragging();
			}
		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			if( !_changing ) return;

			Point point = _view.GetLocation( e.Location );
			if( _view.IsResizePointValid( point, _owner ) )
				ApplyDrag( point );
			FinishDragging();
		}
		public override void OnKeyPress(KeyPressEventArgs e)
		{
			if( e.KeyChar == (char) Keys.Escape )
				CancelDragging();
		}

		private void AdjustOnBorders( MouseEventArgs e )
		{
			// Outside the scrollable area the cursor shows No, except in a day view's all-day area
			// when the point is still a valid resize point.
			Rectangle rect = _host.ScrollableRectangle;
			if( e.X > rect.Right || e.X < rect.X || e.Y > rect.Bottom || e.Y < rect.Y )
			{
				if( _view is DayView && _owner.Horizontal && _view.Schedule.ShowAllDayArea && _view.IsResizePointValid( _view.GetLocation( e.Location ), _owner ) )
					_host.Cursor = _styleSelected.Cursor;
				else
					_host.Cursor = Cursors.No;
			} 
			else
			{
				_host.Cursor = _styleSelected.Cursor;
				SlotsView slotsView = _view as SlotsView;
				// A scroll timer is created only when the view actually scrolled, and an existing
				// timer is reused.
				if( slotsView != null && slotsView.UpdateScrollPosition( e ) )
					_timer = _timer ?? new ScrollTimer( this );
			}
		}
		protected virtual void ApplyDrag( Point location )
		{
			Appointment app = _owner.Appointment;
			if( _first )
				_view.MoveStart( app, location );
			else
				_view.MoveEnd( app, new Point( location.X, location.Y + 3 ) );
			
			// Refresh is necessary to update element content (text and icons) only. Element rectangle will be updated in Layout procedure 
			_view.RefreshAppointment( app );
		}

		private void StartDragging()
		{
			if( !_host.AllowDrag ) return;

			_changing = true;
			_owner.Drag = true;
			_owner.Appointment.BeginEdit();
			_view.StartResizeAppointment( _owner.Appointment, _first );
		}

		protected void FinishDragging()
		{
			// Drag state is cleared and the scroll timer is disposed before the handler runs, so
			// the handler sees a finished drag.
			ClearDragging();
			CancelAppointmentEventArgs e = new CancelAppointmentEventArgs( _owner.Appointment );
			_owner.Owner.Schedule.OnBeforeAppointmentResize( this, e );
			_changing = false;

			if( e.Cancel )
			{
				_owner.Appointment.CancelEdit();
				_view.RefreshAppointment( _owner.Appointment );
			}
			else
				_owner.Appointment.EndEdit();
			_view.FinishResizeAppointment();
		}
		internal void ClearDragging()
		{
			_changing = false;
			_owner.Drag = false;
			_host.Cursor = null;
			DisposeTimer();
		}
		protected void DisposeTimer()
		{
			if( _timer != null )
			{
				_timer.Dispose();
				_timer = null;
			}
		}
		protected void CancelDragging()
		{
			ClearDragging();
			_owner.Appointment.CancelEdit();
			_view.RefreshAppointment( _owner.Appointment );
			_view.FinishResizeAppointment();
		}
		/// <summary>
		/// Resumes a drag only while the left button is down and dragging is allowed, and restores
		/// the cursor and scroll timer.
		/// </summary>
		internal void ContinueDragging()
		{
			if( !_host.AllowDrag || ( Control.MouseButtons != MouseButtons.Left ) )
				return;

			_changing = true;
			_host.Cursor = _dragCursor;
			_owner.Drag = true;
			Focus();

			_timer = _timer ?? new ScrollTimer( this );
		}

		public void Dispose()
		{
			DisposeTimer();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Provides vertical position handling in ColumnBlock.
	/// </summary>
	/// <remarks>Appearance and event handling.</remarks>
	internal class AppointmentBorderVertical : AppointmentBorder
	{
		internal AppointmentBorderVertical( AppElement owner, bool first ) : 
			base( owner, first, Cursors.SizeWE )
		{
			// A height of -1, in contrast to the base 2-pixel height, is set together with the
			// 3-pixel width.
			base.Width = 3;
			base.Height = -1;
		}
		protected override void ApplyDrag( Point location )
		{
			Appointment app = _owner.Appointment;
			if( _first )
				_view.MoveStart( app, location );
			else
				_view.MoveEnd( app, location );

			// Refresh is necessary to update element content (text and icons) only. Element rectangle will be updated in Layout procedure 
			_view.RefreshAppointment( app );
		}
	}
}
