/*
 * Turns tracked pointer input into gesture events for one listener and runs inertia after a drag
 * is released. UpdateTime passes elapsed time and the current pointers to the GestureTracker.
 * Every event is a GestureInfo built on one shared ManipulationState; it goes to the listener
 * first and then to NotifyHost, which keeps a panning state with the host. BeginDrag either ends
 * the gesture or starts an InertiaTracker and registers for host feedback, which UpdateInertia
 * drives until EndDrag unregisters it. BeginDrag must run before Manipulate or EndDrag, because
 * they read the transform and start point it saves.
 */
using System.Collections.Generic;

namespace Win.Touch
{
	internal class GestureHandler
	{
		// Fields 
		private long startTime;
		internal TouchProcessor Host;
		internal ITouchWindow Listener;
		private GestureTracker tracker;
		private ManipulationState state;
		private InertiaTracker inertia;
		private AffineTransform transform;
		private float startX;
		private float startY;
		private bool isPanning;

		/// <summary>
		/// Capacity three is only an initial size, and the lists grow as needed. Reset clears the
		/// ids, and EndDrag removes the listener as a target only when this list is empty.
		/// </summary>
		internal List<int> pointerIds = new System.Collections.Generic.List<int>(3);
		internal List<TouchContact> pointers = new System.Collections.Generic.List<TouchContact>(3);

		// Methods 
		internal GestureHandler(TouchProcessor host, ITouchWindow listener)
		{
			this.Host = host;
			this.Listener = listener;

			this.tracker = new GestureTracker(this);
			this.state = new ManipulationState(this.tracker);
			// Baseline for UpdateTime, which measures elapsed time from the host's last input time
			// when this handler was created.
			this.startTime = host.LastInputTime;
		}

		internal void UpdateTime(long time)
		{
			// Integer division truncates, so a difference of 25000 gives 2. A negative difference,
			// meaning a time before the baseline, is ignored.
			long num = (time - this.startTime) / ((long)0x2710L);
			if (num < 0L)
			{
				return;
			}
			// The tracker takes an int, so an elapsed count above int.MaxValue resets the handler
			// instead of overflowing the cast.
			if (num > 0x7fffffffL)
			{
				this.Reset(time);
			}
			else
			{
				this.tracker.Process((int) num, this.pointers);
			}
		}

		internal void Reset(long time)
		{
			this.pointerIds.Clear();
			if (this.tracker.IsRecording())
			{
				this.tracker.EndGesture();
			}
			// Reset and BeginAt both call Update with true on running inertia, while UpdateInertia
			// passes false.
			if ((this.inertia != null) && this.inertia.IsRunning())
			{
				this.inertia.Update(time, true);
			}
		}

		internal void BeginAt(float x, float y)
		{
			if ((this.inertia != null) && this.inertia.IsRunning())
			{
				this.inertia.Update(this.Host.LastInputTime, true);
			}
			if (this.Listener != null)
			{
				GestureInfo ev = new GestureInfo(this.state, AffineTransform.Identity, GestureFlags.Begin, x, y);
				this.Listener.RegisterTouch(ev);
				this.NotifyHost(ev);
			}
		}

		internal void Hover(float x, float y, AffineTransform transform)
		{
			if (this.Listener != null)
			{
				GestureInfo ev = new GestureInfo(this.state, transform, GestureFlags.None, x, y);
				this.Listener.UnregisterTouch(ev);
				this.NotifyHost(ev);
			}
		}

		internal void BeginDrag(float x, float y, AffineTransform transform)
		{
			if (this.Listener != null)
			{
				// flag is true when there is no axis lock or StartX is NaN, and flag2 is true when
				// there is no zooming or StartY is NaN. Only when both are true is the event
				// marked End and the listener removed; otherwise inertia starts.
				bool flag = !this.tracker.HasAxisLock() || float.IsNaN(this.state.StartX());
				bool flag2 = !this.tracker.IsZooming() || float.IsNaN(this.state.StartY());
				GestureInfo ev = new GestureInfo(this.state, transform, (!flag || !flag2) ? GestureFlags.None : GestureFlags.End, x, y);
				this.Listener.UnregisterTouch(ev);
				this.NotifyHost(ev);
				if (flag && flag2)
				{
					this.Host.RemoveTarget(this.Listener);
				}
				else if (this.Listener != null)
				{
					float num3;
					float num4;
					this.startX = x;
					this.startY = y;
					this.transform = transform;
					if (this.inertia == null)
					{
						this.inertia = new InertiaTracker(this);
					}
					this.inertia.Start(this.Host.LastInputTime);
					// One of StartX or StartY may still be NaN here. Only a part whose check
					// failed gets a velocity or an angle below.
					this.inertia.DecelerationRate = this.state.StartX();
					this.inertia.AngularVelocity = this.state.StartY();
					if (!flag)
					{
						this.tracker.GetAverageVelocity(out num3, out num4);
						this.inertia.VelocityX = num3;
						this.inertia.VelocityY = num4;
					}
					if (!flag2)
					{
						this.inertia.Angle = this.tracker.GetAngularVelocity();
					}
					this.Host.RegisterFeedbackGesture(this);
				}
			}
		}

		internal void UpdateInertia(long time)
		{
			if (this.Listener != null)
			{
				this.inertia.Update(time, false);
			}
			else
			{
				this.Host.UnregisterFeedbackGesture(this);
			}
		}

		internal void Manipulate(float dx, float dy, float angle)
		{
			if (this.Listener != null)
			{
				AffineTransform transform = this.transform;
				// The deltas are added to the transform saved by BeginDrag in a new instance, so
				// each call is measured from the drag start. Two calls with dx 5 both give an
				// offset of +5, not +10. Scale is carried over unchanged.
				transform = new AffineTransform(transform.OffsetX + dx, transform.OffsetY + dy, transform.ScaleX, transform.ScaleY, transform.Angle + angle);
				GestureInfo ev = new GestureInfo(this.state, transform, GestureFlags.Update, this.startX + dx, this.startY + dy);
				this.Listener.UnregisterTouch(ev);
				this.NotifyHost(ev);
			}
		}

		internal void EndDrag(float dx, float dy, float angle)
		{
			this.Host.UnregisterFeedbackGesture(this);
			if (this.Listener != null)
			{
				AffineTransform transform = this.transform;
				transform = new AffineTransform(transform.OffsetX + dx, transform.OffsetY + dy, transform.ScaleX, transform.ScaleY, transform.Angle + angle);
				GestureInfo ev = new GestureInfo(this.state, transform, GestureFlags.End | GestureFlags.Update, this.startX + dx, this.startY + dy);
				this.Listener.UnregisterTouch(ev);
				this.NotifyHost(ev);
				if (this.pointerIds.Count == 0)
				{
					this.Host.RemoveTarget(this.Listener);
				}
			}
		}

		private void NotifyHost(GestureInfo gesture)
		{
			// Panning starts only on a changed event that the host accepts. It stops on an End
			// event or when the host declines to continue.
			if (this.isPanning)
			{
				// 如果 A_0中，所有内容均表示手指被释放,则通知panle。 
				if (gesture.IsEnd())
				{
					this.Host.EndPanning();
					this.isPanning = false;
				}
				else if (!this.Host.ContinuePanning(gesture))
				{
					// 如果不正常，则转变状态
					this.isPanning = false;
				}
			}
			else if (gesture.IsChanged() && this.Host.BeginPanning(gesture))
			{
				this.isPanning = true;
			}
		}


		// Nested Types 
		[System.Flags]
		internal enum GestureFlags
		{
			None = 0,
			Begin = 1,
			End = 2,
			Update = 4
		}
	}
}
