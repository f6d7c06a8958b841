using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;

using C1.Framework;

namespace C1.Win.MisaVia.UI
{
	/// <summary>
	/// Provides display of single time slot in Day mode.
	/// </summary>
	internal class TimeSlot : CoveredElement
	{
		private Style _style;		// Normal style
		private Style _stStyle;		// Selected style
		private Style _sStyle;		// With status background

		/// <summary>
		/// Clones the style only when a custom background is given, so the shared style is never
		/// modified.
		/// </summary>
		internal static TimeSlot CreateTimeSlot( Color background, Style style, Style selected, 
			DateTime start, TimeSpan duration )
		{
			if( background != Color.Empty )
			{
				style = style.Clone();
				style.BackColor = background;
			}
			return new TimeSlot( style, selected, start, duration );
		}
		// initializes new instance of TimeSlot class 
		private TimeSlot( Style style, Style selected, 
			DateTime start, TimeSpan duration ) : base( start, duration )
		{
			// With no status, the status style is the normal style itself.
			_sStyle = _style = this.Style = style;
			_stStyle = selected;
		}

		#region Appointments managing
		internal override bool Selected
		{
			get { return this.Style == _stStyle; }
			set
			{
				if( value )
					this.Style = _stStyle;
				else
					this.Style = _sStyle;
			}
		}
		internal void SetStatus( Status status )
		{
			_status = status;
			if( status == null )
				_sStyle = _style;
			else
			{
				Style newStyle = _style.Clone();
				ScheduleTheme.CombineBackground( newStyle, status, true );
				_sStyle = newStyle;
			}
			// apply state due to status change
			this.Selected = this.Selected;
		}
		/// <summary>
		/// A lane marked busy counts as busy for app only if another appointment in that lane
		/// really overlaps it in time; an app not in this slot is never blocked.
		/// </summary>
		internal override bool IsBusyLane( int laneNumber, Appointment app )
		{
			if( base.IsBusyLane( laneNumber, app ) )
			{
				// find app in Appointments
				AppElement ae = null;
				foreach( AppElement a in Appointments )
				{
					if( a.Appointment == app )
					{
						ae = a;
						break;
					}
				}

				// check for real overlap
				if( ae != null )
				{
					foreach( AppElement a in Appointments )
					{
						// Strict comparisons: appointments that only touch, one ending where the
						// other starts, do not overlap.
						if( a != ae && a.LineNumber == laneNumber && a.End > ae.Start && a.Start < ae.End )
							return true;
					}
				}
			}
			return false;
		}
		#endregion
	}

	/// <summary>
	/// Provides base implementation for elements that represents ranges of time: 
	/// TimeSlot, DayColumnHeader, AllDayCell, AllDayHeader.
	/// </summary>
	internal abstract class CoveredElement : BasePanel
	{
		protected Status _status;
		private DateTime _startTime;
		private TimeSpan _duration;
		private List<AppElement> _controls;
		internal abstract bool Selected
		{
			get;
			set;
		}

		#region Lanes managing
		private SortedList<int, int> _lanes = new SortedList<int, int>();
		#endregion
		#region Appointments managing
		private DateTime _endDate = DateTime.MinValue;
		#endregion

		// initializes new instance of CoveredElement class
		internal CoveredElement( DateTime start, TimeSpan duration ) 
		{
			_startTime = start;
			_duration = duration;
			_controls = new List<AppElement>();
			HitTestable = true;
			Focusable = true;
			ShowFocusRectangle = false;
		}

		#region Properties
		internal DateTime Start
		{
			get { return _startTime; }
		}
		internal TimeSpan Duration
		{
			get { return _duration; }
		}
		internal DateTime End
		{
			get
			{
				// Computed once and cached; MinValue marks not yet computed.
				if( _endDate == DateTime.MinValue )
					_endDate = _startTime.Add( _duration );
				return _endDate;
			}
		}
		internal List<AppElement> Appointments
		{
			get { return _controls; }
		}
		#endregion
		#region Appointments managing
		// tries to add passed app to element
		internal virtual bool AddAppointment( AppElement app )
		{
			// Duplicates are rejected and return false.
			if( _controls.Contains( app ) )
				return false;

			// the appointment must not end exactly at he element's start, but access
			// to those appointments are allowed - they'll be used to build up the
			// weekly box appointments
			if( app.Start != app.End && app.End <= _startTime ||
				app.End < _startTime || app.Start >= End )
				return false;

			// clear previously setted lanes
			ClearLanes();

			// insert passed line and return 
			int _count = _controls.Count;
			// Keeps the list sorted by AppElement.Compare; an equal item goes before existing
			// equal ones.
			for( int i = 0; i < _count; i++ )
				if( AppElement.Compare( app, _controls[ i ] ) <= 0 )
				{
					_controls.Insert( i, app );
					return true;
				}

			// insert at the end and return
			_controls.Add( app );
			return true;
		}
		internal virtual void RemoveAppointment( AppElement app )
		{
			if( _controls.Contains( app ) )
			{
				ClearLanes();
				_controls.Remove( app );
			}
		}
		internal virtual void ClearAppointments()
		{
			_controls.Clear();
			ClearLanes();
		}
		internal bool Contains( AppElement app )
		{
			return _controls.Contains( app );
		}

		public Status Status
		{
			get { return _status; }
		}
		#endregion

		#region Lanes managing
		internal void ClearLanes()
		{
			_lanes.Clear();
		}
		internal virtual bool IsBusyLane( int laneNumber, Appointment app )
		{
			// Asking about a lane grows the table up to that number, so TotalLanes can increase as
			// a side effect.
			if( !_lanes.ContainsKey(laneNumber) )
				AddLane( laneNumber );
			return _lanes[ laneNumber ] == 1;
		}
		internal void SetBusyLane( int number )
		{
			if( !_lanes.ContainsKey(number) )
				AddLane( number );
			_lanes[ number ] = 1;
		}
		internal void AddLane()
		{
			_lanes.Add( _lanes.Count, 0 );
		}
		/// <summary>
		/// Adds free lanes from the current count up to number inclusive; for a count of 2 and
		/// number 4 it adds lanes 2, 3 and 4.
		/// </summary>
		internal void AddLane( int number )
		{
			for( int i = _lanes.Count; i <= number; i++ )
				_lanes.Add( i, 0 );
		}
		internal int TotalLanes
		{
			get { return _lanes.Count; }
		}
		#endregion

		#region Event handling procedures
		public override void OnDoubleClick(EventArgs e)
		{
			// show full edit dialog
			if( _duration.TotalDays == 1 && this._startTime.TimeOfDay == TimeSpan.Zero )
				((ScheduleView)this.HostControl).Schedule.CreateAllDayEvent();
			else
				((ScheduleView)this.HostControl).Schedule.CreateAppointment();
			base.OnDoubleClick (e);
		}
		public override void OnKeyDown(KeyEventArgs e)
		{
			// handle Enter pressed event
			if( e.KeyCode == Keys.Return )
			{
				// create appointment with default settings
				// if any settings were saved
				// needed to fasten enter pressed event.
				((ScheduleView)this.HostControl).Schedule.CreateDefaultAppointment( 
					_duration.TotalDays == 1 && _startTime.TimeOfDay == TimeSpan.Zero );

				// mark event as handled
				e.Handled = true;
			}
			else
			{
				this.GetParentOfType( typeof( BaseGrid ) ).OnKeyDown(e);
			}
			base.OnKeyDown (e);
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			// needed to cancel drag resizes
			BaseGrid grid = this.GetParentOfType( typeof( BaseGrid ) ) as BaseGrid;
			grid.OnMouseDown (e);
			base.OnMouseDown (e);
		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			// needed to cancel drag resizes
			if( e.Button == MouseButtons.Left )
			{
				BaseGrid grid =	this.GetParentOfType( typeof( BaseGrid ) ) as BaseGrid;
				grid.OnMouseUp (e);
			}
			base.OnMouseUp (e);
		}
		public override void OnMouseMove(MouseEventArgs e)
		{
			// needed to keep drag resizes active
			if( e.Button == MouseButtons.Left )
			{
				BaseGrid grid = this.GetParentOfType( typeof( BaseGrid ) ) as BaseGrid;
				// The grid's mouse-up handler is called for a left-button move.
				grid.OnMouseUp(e);
			}
			base.OnMouseMove (e);
		}
		#endregion
	}
}
