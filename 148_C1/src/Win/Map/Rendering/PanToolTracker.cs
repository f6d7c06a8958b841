/*
 * Handles mouse input for a pan tool. A left press inside the border bounds starts tracking, and
 * if it lands inside the circular pan area of the content bounds, moving mode begins with a 100 ms
 * timer. Each tick calls DoPan, which pans the map by the distance from the content center to the
 * current track point, scaled by the pan speed. Mouse moves update that track point. Mouse up or
 * lost focus ends tracking, stops the timer and clears moving mode, and moving-mode transitions
 * request a repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Map.Rendering
{
	internal class PanToolTracker : MapItemTracker
	{
		private readonly C1Map _map;
		private readonly MapPanTool _pan;
		private Timer _timer;
		private bool _timerWorked;
		private bool _trackMoving;

		public PanToolTracker(C1Map map, MapPanTool pan)
		{
			_map = map;
			_pan = pan;
		}

		public bool TrackMoving
		{
			get
			{
				return _trackMoving;
			}
		}

		/// <summary>
		/// With an opaque background or a border, the whole border rectangle counts as a hit;
		/// otherwise only the circular pan area does.
		/// </summary>
		public override bool TryHitTest(Point pt)
		{
			if (!RenderingUtils.IsBackgroundTransparent(_pan.Style) || RenderingUtils.HasBorder(_pan.Style))
				return base.TryHitTest(pt);

			return IsInPan(pt);
		}

		public override void DoMouseDown(MapMouseEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			if (!_map.AllowTranslating)
				return;

			// TryTrack also sets _trackMoving, which decides whether a repaint is requested and
			// the timer starts.
			if (TryTrack(eArgs.EventArgs))
			{
				eArgs.Handled = true;
				EnterTracking(eArgs.EventArgs.Location);
				if (TrackMoving)
				{
					eArgs.ShouldRepaint = true;
					StartTimer();
				}
			}
		}

		public override void DoMouseMove(MapMouseEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			if (IsTracking)
			{
				eArgs.Handled = true;
				if (TrackMoving)
				{
					eArgs.ShouldRepaint = true;
					// The next DoPan measures from the content center to this point, so moving the
					// mouse changes the pan direction and speed.
					TrackPoint = eArgs.EventArgs.Location;
				}
			}
			else
			{
				base.DoMouseMove(eArgs);
			}
		}

		public override void DoMouseUp(MapMouseEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			if (IsTracking)
			{
				eArgs.Handled = true;
				if (TrackMoving)
				{
					eArgs.ShouldRepaint = true;
				}
				LeaveTracking();
			}
			else
			{
				base.DoMouseUp(eArgs);
			}
		}

		public override void DoMouseClick(MapEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			base.DoMouseClick(eArgs);

			// _timerWorked is cleared by StartTimer and set on the first tick, so this pans once
			// only if tracking is still in moving mode and no tick has panned yet.
			if (IsTracking && TrackMoving && !_timerWorked)
			{
				DoPan();
			}
		}

		public override void DoLostFocus(MapEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			if (IsTracking)
			{
				eArgs.Handled = true;
				if (TrackMoving)
				{
					eArgs.ShouldRepaint = true;
				}
				LeaveTracking();
			}
			else
			{
				base.DoLostFocus(eArgs);
			}
		}

		/// <summary>
		/// Stopping the timer here keeps Timer_Tick from panning after release, and clearing
		/// _trackMoving resets the moving state for the next press.
		/// </summary>
		internal override void LeaveTracking()
		{
			base.LeaveTracking();
			if (_timer != null)
				_timer.Stop();
			_trackMoving = false;
		}

		private bool TryTrack(MouseEventArgs eArgs)
		{
			if (!eArgs.Button.HasFlag(MouseButtons.Left))
				return false;

			RectangleF bounds = BorderBounds;
			Point pt = eArgs.Location;
			if (bounds.IsEmpty || !bounds.Contains(pt))
			{
				_trackMoving = false;
				return false;
			}

			// Records whether the press is in the pan circle before deciding what to return.
			_trackMoving = IsInPan(pt);
			// Here any press inside the border is tracked and consumed, even outside the circle;
			// it just doesn't start moving mode.
			if(!RenderingUtils.IsBackgroundTransparent(_pan.Style) || RenderingUtils.HasBorder(_pan.Style))
			{
				// Don't worry, tracker will make sure whether in border first.
				return true;
			}

			return _trackMoving;
		}

		/// <summary>
		/// Circle centered on the content bounds with radius half the smaller side minus 5.
		/// Example: content (0,0,60,40) gives center (30,20) and radius 15, so (40,20) at distance
		/// 10 is inside and (50,20) at distance 20 is not. A smaller side of 10 or less gives
		/// radius ≤ 0 and always false.
		/// </summary>
		private bool IsInPan(Point pt)
		{
			RectangleF bounds = ContentBounds;
			float centerX = bounds.X + bounds.Width / 2f;
			float centerY = bounds.Y + bounds.Height / 2f;
			float minSize = Math.Min(bounds.Width, bounds.Height) / 2f - 5f;
			if (minSize <= 0f)
				return false;

			float offsetX = pt.X - centerX;
			float offsetY = pt.Y - centerY;
			double distance = Math.Sqrt((offsetX * offsetX) + (offsetY * offsetY));
			return distance <= minSize;
		}

		private void StartTimer()
		{
			// The timer is created and wired once, then reused for every later press.
			if(_timer == null)
			{
				_timer = new Timer();
				_timer.Interval = 100;
				_timer.Tick += Timer_Tick;
			}
			_timerWorked = false;
			_timer.Start();
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			// A tick after tracking ended stops the timer instead of panning.
			if (!IsTracking)
			{
				_timer.Stop();
			}
			else
			{
				_timerWorked = true;
				DoPan();
			}
		}

		private void DoPan()
		{
			if (!TrackMoving)
				return;

			float centerX = ContentBounds.X + ContentBounds.Width / 2f;
			float centerY = ContentBounds.Y + ContentBounds.Height / 2f;
			// Example: center (30,20), TrackPoint (40,20), speed 0.5 gives OnPan(-5, 0); the
			// offset points from the track point toward the center.
			float offsetX = (centerX - TrackPoint.X) * _pan.Speed;
			float offsetY = (centerY - TrackPoint.Y) * _pan.Speed;
			_pan.OnPan(offsetX, offsetY);
		}
	}
}
