using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Map.Rendering
{
	/// <summary>
	/// Use to track a map item.
	/// </summary>
	internal class MapItemTracker
	{
        private bool _tracking;
        private Point _trackPoint;

		/// <summary>
		/// Gets or sets whether the tracker is enabled.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// Gets or sets the bounds of map item's border.
		/// </summary>
		public RectangleF BorderBounds { get; set; }

		/// <summary>
		/// Gets or sets the bounds of map item's content.
		/// </summary>
		public RectangleF ContentBounds { get; set; }

		/// <summary>
		/// Gets the point when track began.
		/// </summary>
		public Point TrackPoint
		{
			get { return _trackPoint; }
			internal set { _trackPoint = value; }
		}

		/// <summary>
		/// Gets whether the tracker is processing data.
		/// </summary>
		public bool IsTracking { get { return _tracking; } }

		/// <summary>
		/// Tests the specified point whether the tracker is in the bounds.
		/// </summary>
		/// <param name="pt">the specified point for hit test.</param>
		/// <returns>Return true if this hit is processed by the tracker; otherwise, a false value is returned.</returns>
		public virtual bool TryHitTest(Point pt)
		{
			// Empty bounds never hit.
			return !BorderBounds.IsEmpty && BorderBounds.Contains(pt);
		}

		/// <summary>
		/// Processes MouseDown.
		/// </summary>
		/// <param name="eArgs">Specifies the given MouseEventArgs.</param>
		public virtual void DoMouseDown(MapMouseEventArgs eArgs)
		{
			// Every handler returns early on Handled, so once one tracker claims an event, the
			// others leave it alone.
			if (eArgs.Handled)
				return;

			// Only a left press inside the border bounds starts tracking.
			if (!eArgs.EventArgs.Button.HasFlag(MouseButtons.Left))
				return;

			RectangleF bounds = BorderBounds;
			if (bounds.IsEmpty || !bounds.Contains(eArgs.EventArgs.Location))
				return;

			eArgs.Handled = true;
			EnterTracking(eArgs.EventArgs.Location);
		}

		/// <summary>
		/// Processes MouseMove.
		/// </summary>
		/// <param name="eArgs">Specifies the given MouseEventArgs.</param>
		public virtual void DoMouseMove(MapMouseEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			// While tracking, moves and clicks are claimed even outside the bounds, so nothing
			// else reacts mid-drag.
			if (_tracking)
			{
				eArgs.Handled = true;
			}
        }

		/// <summary>
		/// Processes MouseUp.
		/// </summary>
		/// <param name="eArgs">Specifies the given MouseEventArgs.</param>
        public virtual void DoMouseUp(MapMouseEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			if (_tracking)
			{
				eArgs.Handled = true;
				LeaveTracking();
			}
		}

		/// <summary>
		/// Processes MouseClick.
		/// </summary>
		/// <param name="eArgs">Specifies the given MouseEventArgs.</param>
		public virtual void DoMouseClick(MapEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			if (_tracking)
			{
				eArgs.Handled = true;
			}
		}

		/// <summary>
		/// Processes LostFocus.
		/// </summary>
		/// <param name="eArgs">Specifies the given EventArgs.</param>
		public virtual void DoLostFocus(MapEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			// Losing focus ends tracking like a release would, since the button-up may never
			// arrive.
			if (_tracking)
			{
				eArgs.Handled = true;
				LeaveTracking();
			}
		}

		/// <summary>
		/// TrackPoint starts at the press location; derived trackers move it afterwards.
		/// </summary>
		internal virtual void EnterTracking(Point pt)
		{
			_tracking = true;
			_trackPoint = pt;
		}

		internal virtual void LeaveTracking()
		{
			_tracking = false;
		}
    }
}
