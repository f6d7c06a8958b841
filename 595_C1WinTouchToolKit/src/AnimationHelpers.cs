using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Provides scroll and zoom animation functionality for zoom panels.
	/// </summary>
	internal class AnimationHelper : IDisposable
	{
		/// <summary>
		/// Upper bound in milliseconds for any bounce-back animation computed by
		/// GetAnimationDuration.
		/// </summary>
		internal const int MaxBoundBackTime = 200;
		internal const int MaxInertialFeedBackTime = 150; 
		private Timer _timer = new Timer();
		private int _beginTick = 0;
		private int _xOffset, _yOffset;
		private Point _beginLocation, _endLocation;
		private Point _tempTargetOffset;
		private int _duration;
		private ZoomPanel _zoomPanel;
		private PreviewPanel _previewPanel;
		private BoundBackMode _boundBackMode;
		private PinchZoomProcessor _gestureProcessor;
		private Point? _zoomCenter;
		private float _beginZoomFactor, _endZoomFactor, _offsetZoomFactor;
		private Point _currentContainerLocation;

		/// <summary>
		/// Initializes a new instance of the <see cref="AnimationHelper"/> class.
		/// </summary>
		public AnimationHelper()
		{
			// A 20 ms tick gives roughly 50 frames per second.
			_timer.Interval = 20;
			_timer.Tick += new EventHandler(timer_Tick);
		}

		/// <summary>
		/// Scrolls the panel from current location to specified target location.
		/// </summary>
		/// <param name="zoomPanel">target zoom panel</param>
		/// <param name="targetLocation">target location</param>
		/// <returns>whether cancel the animation</returns>
		public bool ScrollAnimation(ZoomPanel zoomPanel, Point targetLocation)
		{
			// The mode must be set before GetAnimationDuration, which reads it to decide whether
			// zoom distance counts.
			_boundBackMode = BoundBackMode.ScrollBoundBack;
			_zoomPanel = zoomPanel;
			_beginLocation = zoomPanel.Location;
			_xOffset = targetLocation.X - zoomPanel.Location.X;
			_yOffset = targetLocation.Y - zoomPanel.Location.Y;
			GetAnimationDuration();

			AnimationStartingEventArgs e = new AnimationStartingEventArgs(zoomPanel.CurrentZoomFactor, zoomPanel.CurrentZoomFactor,
				_beginLocation, targetLocation, _duration);

			// Zero distance means nothing to animate. The method returns true, as if cancelled,
			// and the starting event is not raised.
			if (_duration <= 0)
			{
				_boundBackMode = BoundBackMode.None;
				return true;
			}

			this.OnAnimationStarting(e);

			// A handler may change Duration. A non-positive value throws, even when the handler
			// also set Cancel.
			if(e.Duration <= 0)
			{
				throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("Duration", e.Duration, 
					NumberCondition.GreaterThan, 0); 
			}
			this._duration = e.Duration;

			if (!e.Cancel)
			{
				this._beginTick = Environment.TickCount;
				this._timer.Start();
			}
			else
			{
				_boundBackMode = BoundBackMode.None;
			}

			return e.Cancel;
		}
		
		/// <summary>
		/// Zooms the image with animation.
		/// </summary>
		/// <param name="previewPanel">target preview panel</param>
		/// <param name="offset">offsetLocation</param>
		/// <param name="targetFactor">target zoom factor</param>
		/// <param name="center">the zoom center</param>
		/// <param name="processor">target PinchZoomProcessor</param>
		/// <returns>whether cancel the animation</returns>
		public bool ZoomAnimation(PreviewPanel previewPanel, Point offset, float targetFactor, Point? center, PinchZoomProcessor processor)
		{
			_boundBackMode = BoundBackMode.ZoomBoundBack;
			_xOffset = offset.X;
			_yOffset = offset.Y;
			_beginZoomFactor = previewPanel.CurrentFactor;
			// Must be assigned before GetAnimationDuration, which uses it for the zoom part of the
			// duration.
			_offsetZoomFactor = targetFactor - previewPanel.CurrentFactor;
			_endZoomFactor = targetFactor;
			GetAnimationDuration();
			// Zoom receives offsets as increments since the last frame, so the running total
			// starts at zero for each animation.
			_tempTargetOffset = Point.Empty;
			_gestureProcessor = processor;
			_previewPanel = previewPanel;
			// A snapshot used by UpdateZoomCenter to detect container movement during the
			// animation.
			_currentContainerLocation = processor.ContainerLocation;
			_zoomCenter = center;

			AnimationStartingEventArgs e = new AnimationStartingEventArgs(_beginZoomFactor, targetFactor,
				_previewPanel.ImageBounds.Location, 
				new Point(_previewPanel.ImageBounds.X + (int)_xOffset, _previewPanel.ImageBounds.Y + (int)_yOffset), _duration);

			if (_duration <= 0)
			{
				_boundBackMode = BoundBackMode.None;
				return true;
			}

			this.OnAnimationStarting(e);

			if (e.Duration <= 0)
			{
				throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("Duration", e.Duration,
					NumberCondition.GreaterThan, 0);
			}
			this._duration = e.Duration;

			if (!e.Cancel)
			{
				this._beginTick = Environment.TickCount;
				this._timer.Start();
			}
			else
			{
				_boundBackMode = BoundBackMode.None;
			}

			return e.Cancel;
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// Progress comes from elapsed time, not tick count, so slow ticks skip frames instead
			// of slowing the animation. Once 1 is reached, the final state is applied in
			// StopAnimation.
			float percent = (Environment.TickCount - _beginTick) * 1.0F / _duration;

			if (percent >= 1F)
			{
				StopAnimation();
				return;
			}

			DoAnimation(percent);
		}

		private void DoAnimation(float percent)
		{
			if (_boundBackMode == BoundBackMode.ScrollBoundBack)
			{
				this._zoomPanel.Location = 
					new Point(_beginLocation.X + (int)(_xOffset * percent), _beginLocation.Y + (int)(_yOffset * percent));
			}
			else
			{
				this.UpdateZoomCenter();
				float zoomFactor = _beginZoomFactor + (_offsetZoomFactor * percent);
				// This is the cumulative offset at this point. Only the difference from the
				// previous frame is passed on, and integer truncation errors are made up by the
				// final step in InteranlStopZoomAnimation.
				Point tempOffset = new Point((int)(_xOffset * percent), (int)(_yOffset * percent));
				this._previewPanel.Zoom(zoomFactor, this._zoomCenter, new Point(tempOffset.X - _tempTargetOffset.X, tempOffset.Y - _tempTargetOffset.Y),
					float.MaxValue, false);
				this._tempTargetOffset = tempOffset;
			}
		}
		
		private void StopAnimation()
		{
			if (_boundBackMode == BoundBackMode.ScrollBoundBack)
			{
				InteranlStopScrollAnimation();
			}
			else if (_boundBackMode == BoundBackMode.ZoomBoundBack)
			{
				InteranlStopZoomAnimation();
			}
		}

		private void InteranlStopScrollAnimation()
		{
			_timer.Stop();
			_boundBackMode = BoundBackMode.None;
			// Snaps to the exact target, since the last tick may have stopped short of percent 1.
			_zoomPanel.Location = new Point(_beginLocation.X + (int)_xOffset, _beginLocation.Y + (int)_yOffset);

			DropDownAndGripperHelper.RestoreDropDownAndGripper();
			OnAnimationCompleted(EventArgs.Empty);
		}
		
		private void InteranlStopZoomAnimation()
		{
			_timer.Stop();
			this.UpdateZoomCenter();
			// Passes the remaining offset so the total applied equals the requested offset
			// exactly.
			this._previewPanel.Zoom(_endZoomFactor, this._zoomCenter, 
				new Point((int)_xOffset - _tempTargetOffset.X, (int)_yOffset - _tempTargetOffset.Y),
				float.MaxValue, false);
			_boundBackMode = BoundBackMode.None;
			OnAnimationCompleted(EventArgs.Empty);
			// Runs after AnimationCompleted has been raised and the mode reset to None.
			_gestureProcessor.EndBitmapPreview(_endZoomFactor, this._previewPanel.ImageBounds, false, true);
		}
 		
		/// <summary>
		/// Stop the Animation.
		/// </summary>
		public void Stop()
		{
			if (_timer.Enabled)
			{
				StopAnimation();
			}
		}
		
		/// <summary>
		/// Cancel the animation.
		/// </summary>
		public void Cancel()
		{
			// Only stops the timer: no end state is applied, AnimationCompleted is not raised, and
			// BoundBackMode keeps its value.
			if (_timer.Enabled)
			{
				_timer.Stop();
			}
		}
		
		/// <summary>
		/// Pauses the animation.
		/// </summary>
		public void Pause()
		{
			// Leaves the panel where the last frame put it, but still raises AnimationCompleted.
			if (_timer.Enabled)
			{
				_timer.Stop();
				_boundBackMode = BoundBackMode.None;
				OnAnimationCompleted(EventArgs.Empty);
			}
		}
		
		
		#region IDisposable Members
		/// <summary>
		/// Releases all resources used by this <see cref="AnimationHelper"/>
		/// </summary>
		public void Dispose()
		{
			this.Cancel();
			this._timer.Dispose();
		}
		#endregion

		/// <summary>
		/// Allows 2 ms per pixel of the larger offset and 100 ms per unit of zoom change, capped at
		/// MaxBoundBackTime. An offset of (60, 30) gives 120 ms; a zoom change from 1 to 3 gives
		/// 200 ms; an offset of 150 gives 300, which is capped to 200.
		/// </summary>
		private void GetAnimationDuration()
		{
			//The max time is 0.2s
			int temp = (int)Math.Max(Math.Abs(_xOffset), Math.Abs(_yOffset)) * 2;
			int zoomTemp = 0;
			if (this.BoundBackMode == BoundBackMode.ZoomBoundBack)
			{
				zoomTemp = (int)(Math.Abs(_offsetZoomFactor) * 100);
			}
			int result = Math.Max(temp, zoomTemp);
			this._duration = Math.Min(result, MaxBoundBackTime);
		}

		/// <summary>
		/// Gets the mode of the animation.
		/// </summary>
		public BoundBackMode BoundBackMode
		{
			get { return _boundBackMode; }
		}

		/// <summary>
		/// Gets a value indicating whether the animation works.
		/// </summary>
		/// <value>true if the animation works.</value>
		public bool HasAnimation
		{
			get
			{
				return _timer.Enabled;
			}
		}
		
		/// <summary>
		/// If the container moved during the animation, the zoom center is shifted the opposite way
		/// so it stays on the same content point. A container moving from (0,0) to (10,5) moves a
		/// center of (100,100) to (90,95).
		/// </summary>
		private void UpdateZoomCenter()
		{
			Point newLocation = _gestureProcessor.ContainerLocation;
			if (_previewPanel.ZoomCenter.HasValue && _currentContainerLocation != newLocation)
			{
				Point oldZoomCenter = _previewPanel.ZoomCenter.Value;
				_previewPanel.ZoomCenter = new Point(oldZoomCenter.X + _currentContainerLocation.X - newLocation.X,
					oldZoomCenter.Y + _currentContainerLocation.Y - newLocation.Y);
				_currentContainerLocation = newLocation;
			}
		}

		/// <summary>
		/// Occurs when the <see cref="AnimationHelper"/> is started.
		/// </summary>
		public event EventHandler<AnimationStartingEventArgs> AnimationStarting;

		/// <summary>
		/// Raises the <see cref="AnimationStarting"/> event.
		/// </summary>
		/// <param name="e">The <see cref="AnimationStartingEventArgs"/> instance containing the event data.</param>
		protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
		{
			if (this.AnimationStarting != null)
			{
				this.AnimationStarting(this, e);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="AnimationHelper"/> is completed.
		/// </summary>
		public event EventHandler AnimationCompleted;

		/// <summary>
		/// Raises the <see cref="AnimationCompleted"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected virtual void OnAnimationCompleted(EventArgs e)
		{
			if (this.AnimationCompleted != null)
			{
				this.AnimationCompleted(this, e);
			}
		}
	}

	/// <summary>
	/// Provides data for the AnimationStarting event.
	/// </summary>
	public class AnimationStartingEventArgs : EventArgs
	{
		private float _currentZoomFactor;
		private float _targetZoomFactor;
		private Point _currentScrollLocation;
		private Point _targetScrollLocation;
		private int _duration;
		private bool _cancel;

		internal AnimationStartingEventArgs(float currentZoomFactor, float targetZoomFactor,
			Point currentScrollLocation, Point targetScrollLocation, int duration)
		{
			this.CurrentZoomFactor = currentZoomFactor;
			this.TargetZoomFactor = targetZoomFactor;
			this.CurrentScrollLocation = currentScrollLocation;
			this.TargetScrollLocation = targetScrollLocation;
			this.Duration = duration;
			this.Cancel = false;
		}
		
		/// <summary>
		/// Gets the current zoom factor.
		/// </summary>
		public float CurrentZoomFactor
		{
			get
			{
				return _currentZoomFactor;
			}
			internal set
			{
				_currentZoomFactor = value;
			}
		}
		
		/// <summary>
		/// Gets the target zoom factor.
		/// </summary>
		public float TargetZoomFactor
		{
			get
			{
				return _targetZoomFactor;
			}
			internal set
			{
				_targetZoomFactor = value;
			}
		}
		
		/// <summary>
		/// Gets the current scroll location.
		/// </summary>
		public Point CurrentScrollLocation
		{
			get
			{
				return _currentScrollLocation;
			}
			internal set
			{
				_currentScrollLocation = value;
			}
		}
		/// <summary>
		/// Gets the target scroll location.
		/// </summary>
		public Point TargetScrollLocation
		{
			get
			{
				return _targetScrollLocation;
			}
			internal set
			{
				_targetScrollLocation = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the duration(ms) of the animation.
		/// </summary>
		/// <value>The duration of the animation.</value>
		public int Duration
		{
			get
			{
				return _duration;
			}
			set
			{
				_duration = value;
			}
		}
		
		/// <summary>
		/// Gets or sets whether cancel the animation.
		/// </summary>
		/// <value>true to cancel the animation.</value>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}
	}
}
