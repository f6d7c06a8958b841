/*
 * Exposes manipulation settings to gesture consumers. Mode, the active flag, X and Y are read and
 * written straight through to the GestureTracker, so changes reach it at once. StartX and StartY
 * are stored here.
 */
namespace Win.Touch
{
	internal class ManipulationState
	{
		// Fields 
		private GestureTracker tracker;
		/// <summary>
		/// NaN means not set. BeginDrag treats a NaN start value like a missing axis lock or zoom
		/// when it decides whether the gesture ends.
		/// </summary>
		private float startX = float.NaN;
		private float startY = float.NaN;

		// Methods 
		internal ManipulationState(GestureTracker tracker)
		{
			this.tracker = tracker;
		}

		public TouchFlags Mode()
		{
			return (TouchFlags) this.tracker.GetMode();
		}

		public void SetMode(TouchFlags mode)
		{
			this.tracker.SetMode((int) mode);
		}

		public bool IsActive()
		{
			return this.tracker.IsPinned();
		}

		public void SetActive(bool value)
		{
			this.tracker.SetPinned(value);
		}

		public float X()
		{
			return this.tracker.PinX;
		}

		public void SetX(float value)
		{
			this.tracker.PinX = value;
		}

		public float Y()
		{
			return this.tracker.PinY;
		}

		public void SetY(float value)
		{
			this.tracker.PinY = value;
		}

		public float StartX()
		{
			return this.startX;
		}

		public void SetStartX(float value)
		{
			this.startX = value;
		}

		public float StartY()
		{
			return this.startY;
		}

		public void SetStartY(float value)
		{
			this.startY = value;
		}
	}
}
