using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	// Animation for ZoomPanel.
	// Encapsulate a animation for initiaize and boundback. 
	internal class AnimationHelper : IDisposable
	{
		/// <summary>
		/// The upper limit of any bounce-back duration in milliseconds. Durations computed by
		/// InitialTimeLong are capped here.
		/// </summary>
		internal const int MaxBoundBackTime = 200;
		internal const int MaxInertialFeedBackTime = 150;

		// The timer for controling the animation.
		private Timer _timer = new Timer();

		//start movement time record
		private int _startTime;

		// The X offset for this animation.
		private int _xOffset;

		// The Y offset for this animation.
		private int _yOffset;

		// The zoomFactor offset for this animation.
		private float _zoomFactorOffset;

		// The time long for this bound back which is specify by _xOffset and _yOffset.
		private int _timeLong;

		// The top left corner of rectangle tobe animatied.
		private Point _startLocation;

		// The zoom center of current animation.
		// This variable is necessary when the host form is zoomed and not relocated when animation started.
		private Nullable<Point> _center;

		// The start zoom factor of current animation
		private float _startZoomFactor;

		// The end zoom factor of current animation
		private float _targetZoomFactor;

		// The zoompanel used on scroll animation.
		private ZoomPanel _zoomPanel;

		// The previewPanel used on zoom animation.
		private PreviewPanel _previewPanel;

		// The bound back mode for this bound back.
		private BoundBackMode _boundBackMode;

		// The pinch zoom processor associated with the the previewPanel.
		private PinchZoomProcessor _processor;

		// The formal location of form.
		private Point _oldFormLocation = Point.Empty;

		//The last zoom factor offset change.
		private Point _lastOffset = Point.Empty;

		/// <summary>
		/// Create animation.
		/// </summary>
		public AnimationHelper()
		{
			// A tick every 20 ms. Progress is measured by elapsed TickCount rather than by
			// counting ticks, so late ticks do not slow the animation.
			_timer.Interval = 20;
			_timer.Tick += new EventHandler(Feedback_Tick);
		}

		/// <summary>
		/// Scroll animation end at the specified location.
		/// </summary>
		/// <param name="zoomPanel">The target panel to be animated.</param>
		/// <param name="targetLocation">The location zoom panel to be moved.</param>
		public bool ScrollAnimation(ZoomPanel zoomPanel, Point targetLocation)
		{
			_boundBackMode = BoundBackMode.ScrollBoundBack;

			_zoomPanel = zoomPanel;
			_startLocation = zoomPanel.Location;
			_xOffset = targetLocation.X - zoomPanel.Location.X;
			_yOffset = targetLocation.Y - zoomPanel.Location.Y;

			InitialTimeLong();
			AnimationStartingEventArgs e = new AnimationStartingEventArgs(
				zoomPanel.CurrentZoomFactor, zoomPanel.CurrentZoomFactor, _startLocation, targetLocation, _timeLong);
			// Zero distance means there is nothing to animate. The starting event is not raised in
			// that case.
			if (_timeLong <= 0)
			{
				_boundBackMode = BoundBackMode.None;
				return true;
			}

			OnAnimationStarting(e);

			// A handler may change Duration, but a value of zero or less is rejected before the
			// timer starts.
			if (e.Duration <= 0)
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<int>(
						"Duration", e.Duration, NumberCondition.GreaterThan, 0);
			_timeLong = e.Duration;
					

			if (!e.Cancel)
			{
				_startTime = Environment.TickCount;
				_timer.Start();
			}
			else
			{
				_boundBackMode = BoundBackMode.None;
			}

			return e.Cancel;
		}

		/// <summary>
		/// Zoom picture of the specified preview panel at specified center from the current zoom factor to the specified zoom factor.
		/// </summary>
		/// <param name="previewPanel">The preview panel to be animated.</param>
		/// <param name="offset">The picture offset</param>
		/// <param name="targetFactor">The zoom factor when animation end.</param>
		/// <param name="center">The center of the zoomming.</param>
		/// <param name="processor">The pinch zoom processor associated with the zoom panel.</param>
		public bool ZoomAnimation(PreviewPanel previewPanel,Point offset, float targetFactor, Nullable<Point> center, PinchZoomProcessor processor)
		{
			_boundBackMode = BoundBackMode.ZoomBoundBack;

			_xOffset = offset.X;
			_yOffset = offset.Y;

			_startZoomFactor = previewPanel.CurrentFactor;
			_zoomFactorOffset = targetFactor - previewPanel.CurrentFactor;
			_targetZoomFactor = targetFactor;

			InitialTimeLong();
			_lastOffset = Point.Empty;
			_processor = processor;
			_previewPanel = previewPanel;
			// Records the container position so AdjustZoomCenter can correct the center if the
			// form moves during the animation.
			_oldFormLocation = processor.ContainerLocation;
			_center = center;

			AnimationStartingEventArgs e = new AnimationStartingEventArgs(_startZoomFactor, targetFactor, _previewPanel.ImageBounds.Location,
				new Point(_previewPanel.ImageBounds.X + _xOffset, _previewPanel.ImageBounds.Y + _yOffset), _timeLong);
			if (_timeLong <= 0)
			{
				_boundBackMode = BoundBackMode.None;
				return true;

			}

			OnAnimationStarting(e);

			if (e.Duration <= 0)
				throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<int>(
					"Duration", e.Duration, NumberCondition.GreaterThan, 0);
			_timeLong = e.Duration;

			if (!e.Cancel)
			{
				_startTime = Environment.TickCount;
				_timer.Start();
			}
			else
			{
				_boundBackMode = BoundBackMode.None;
			}
			return e.Cancel;
		}

		/// <summary>
		/// Feedback tick function for feedback animation.
		/// </summary>
		private void Feedback_Tick(object sender, EventArgs e)
		{
			// The fraction of the duration that has elapsed. At 1 or more the final state is
			// applied exactly, which avoids rounding leftovers.
			float rate = ((float)(Environment.TickCount - _startTime)) / _timeLong;
			if (rate >= 1)
			{
				FeedBackComplete();
				return;
			}
			AnimationProcessing(rate);
		}

		// Process animation from origin to middle.
		private void AnimationProcessing(float processingRate)
		{
			if (_boundBackMode == BoundBackMode.ScrollBoundBack)
			{
				_zoomPanel.Location = new Point(
					_startLocation.X + (int)(_xOffset * processingRate),
					_startLocation.Y + (int)(_yOffset* processingRate));
			}
			else
			{
				AdjustZoomCenter();
				float processingFactor = _startZoomFactor + _zoomFactorOffset * processingRate;
				// The cumulative offset for this rate. Only the difference from the previous tick
				// is passed to Zoom, because Zoom takes a relative shift.
				Point offset = new Point((int)(_xOffset * processingRate), (int)(_yOffset * processingRate));

				_previewPanel.Zoom(processingFactor,
					_center,
					new Point(offset.X - _lastOffset.X, offset.Y - _lastOffset.Y),
					float.MaxValue,
					false
					);

				// Remembers the offset already applied, so that completion applies only the
				// remainder.
				_lastOffset = offset;
			}
		}

		// Display the animation in appropriate place.
		private void FeedBackComplete()
		{
			switch (_boundBackMode)
			{
				case BoundBackMode.ScrollBoundBack: ScrollBoundBackComplete(); break;
				case BoundBackMode.ZoomBoundBack: ZoomBoundBackComplete(); break;
			}
		}

		// Location must be adjusted to exact value.
		private void ScrollBoundBackComplete()
		{
			_timer.Stop();
			_boundBackMode = BoundBackMode.None;
			// Sets the exact target, since the per-tick integer truncation can leave the panel
			// short by a pixel.
			_zoomPanel.Location = new Point(
				_startLocation.X + _xOffset,
				_startLocation.Y + _yOffset);
			DropDownAndGripperHelper.RestoreDropDownAndGripper();
			OnAnimationCompleted(EventArgs.Empty);
		}
		// Display the ZoomBoundBack completed.
		// Must rezoom the picture for accurance.
		private void ZoomBoundBackComplete()
		{
			_timer.Stop();
			AdjustZoomCenter();
			_previewPanel.Zoom(_targetZoomFactor,
				_center,
				new Point(_xOffset - _lastOffset.X, _yOffset - _lastOffset.Y),
				float.MaxValue,
				false
				);

			_boundBackMode = BoundBackMode.None;
			OnAnimationCompleted(EventArgs.Empty);

			// Ends the bitmap preview only after the final zoom and the completed event.
			_processor.EndBitmapPreview(_targetZoomFactor, _previewPanel.ImageBounds, false, true);
		}

		/// <summary>
		/// Stop current aniamtion and complete it immediatelly.
		/// </summary>
		public void Stop()
		{
			if (_timer.Enabled)
			{
				// Jumps straight to the final state and raises AnimationCompleted.
				FeedBackComplete();
			}
		}

		/// <summary>
		/// Cancel current animation immediatelly.
		/// </summary>
		public void Cancel()
		{
			if (_timer.Enabled)
			{
				// Stops the timer without restoring the final state or raising any event, and
				// leaves the mode unchanged.
				_timer.Stop();
				// No clean Bitmap.
			}
		}

		/// <summary>
		/// Pause current animation .
		/// </summary>
		public void Pause()
		{
			if (_timer.Enabled)
			{
				_timer.Stop();
				// Unlike Cancel, this clears the mode and raises AnimationCompleted, but does not
				// move to the final state.
				_boundBackMode = BoundBackMode.None;
				
				OnAnimationCompleted(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Release all resource took this animation and cancel current animation.
		/// </summary>
		public void Dispose()
		{
			Cancel();
			_timer.Dispose();
		}

		// To initial time long.
		private void InitialTimeLong()
		{
			// A temp time long is corresponded to the offset.
			int tempxLong = Math.Max(Math.Abs(_xOffset), Math.Abs(_yOffset)) * 2;

			int tempzLong = 0; // 0 represent not bound back.
			if (_boundBackMode == BoundBackMode.ZoomBoundBack)
			{
				// 100 ms per unit of zoom change. Example: going from 1.0 to 2.5 gives 150 ms.
				tempzLong = (int)(Math.Abs(_zoomFactorOffset) * 100);
			}

			int tempLong = Math.Max(tempxLong, tempzLong);
			// The max time long value cannot large than the Animation.MaxBoundBackTime.
			_timeLong = Math.Min(tempLong, MaxBoundBackTime);
		}

		/// <summary>
		/// The bound bcak mode for current animation.
		/// </summary>
		public BoundBackMode BoundBackMode
		{
			get
			{
				return _boundBackMode;
			}
		}

		public bool HasAnimation
		{
			get
			{
				return _timer.Enabled;
			}
		}

		/// <summary>
		/// If the container has moved since the last check, shifts the stored zoom center by the
		/// opposite amount so the zoom stays anchored to the same point. Example: the form moving
		/// 10 px right shifts the center 10 px left.
		/// </summary>
		private void AdjustZoomCenter()
		{
			Point relocatedFormLocation = _processor.ContainerLocation;
			if (_previewPanel.ZoomCenter.HasValue && _oldFormLocation != relocatedFormLocation)
			{
				Point oldCenter = _previewPanel.ZoomCenter.Value;
				_previewPanel.ZoomCenter = new Point(
						oldCenter.X + _oldFormLocation.X - relocatedFormLocation.X,
						oldCenter.Y + _oldFormLocation.Y - relocatedFormLocation.Y);
				_oldFormLocation = relocatedFormLocation;
			}
		}

		/// <summary>
		/// Occurs when bound back animation is starting.
		/// </summary>
		public event EventHandler<AnimationStartingEventArgs> AnimationStarting;

		/// <summary>
		/// Raises the <see cref="AnimationStarting"/> event.
		/// </summary>
		/// <param name="e">Contains event arguments.</param>
		protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
		{
			if (AnimationStarting != null)
			{
				AnimationStarting.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when bound back animation is completed.
		/// </summary>
		public event EventHandler AnimationCompleted;

		/// <summary>
		/// Raises the <see cref="AnimationCompleted"/> event.
		/// </summary>
		/// <param name="e">Contains the event arguments.</param>
		protected virtual void OnAnimationCompleted(EventArgs e)
		{
			if (AnimationCompleted != null)
			{
				AnimationCompleted.Invoke(this, e);
			}
		}

	}

	/// <summary>
	/// Represents the arguments used by <see cref="AnimationHelper.AnimationStarting"/> event.
	/// </summary>
	public class AnimationStartingEventArgs : EventArgs
	{
		/// <summary>
		/// Create a new instance of <see cref="AnimationStartingEventArgs"/>.
		/// </summary>
		/// <param name="currentZoomFactor">Current zoom factor of zoom panel.</param>
		/// <param name="targetZoomFactor">Target zoom factor of zoom panel.</param>
		/// <param name="currentScrollLocation">Current scroll location of zoom panel.</param>
		/// <param name="targetScrollLocation">Target scroll location of zoom panel.</param>
		/// <param name="duration">Duration of animation.</param>
		internal AnimationStartingEventArgs(
			float currentZoomFactor, 
			float targetZoomFactor,
			Point currentScrollLocation,
			Point targetScrollLocation,
			int duration
			)
        {
			CurrentZoomFactor = currentZoomFactor;
			TargetZoomFactor = targetZoomFactor;
			CurrentScrollLocation = currentScrollLocation;
			TargetScrollLocation = targetScrollLocation;
			Duration = duration;
			Cancel = false;
        }

		/// <summary>
		/// Current zoom factor of zoom panel.
		/// </summary>
		public float CurrentZoomFactor { get; internal set; }
		/// <summary>
		/// Target zoom factor of zoom panel.
		/// </summary>
		public float TargetZoomFactor { get; internal set; }
		/// <summary>
		/// Current scroll location of zoom panel.
		/// </summary>
		public Point CurrentScrollLocation { get; internal set; }
		/// <summary>
		/// Target scroll location of zoom panel.
		/// </summary>
		public Point TargetScrollLocation { get; internal set; }
		/// <summary>
		/// Duration of animation.
		/// </summary>
		public int Duration { get; set; }
		/// <summary>
		/// Cancels current event.
		/// </summary>
		public bool Cancel { get; set; }
	}
}
