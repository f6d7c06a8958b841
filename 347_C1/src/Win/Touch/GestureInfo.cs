/*
 * Carries one gesture event: the shared ManipulationState, a transform, a point and flags that can
 * combine, plus a scale and rotation set after construction. Both setters ignore events flagged
 * End. A nonzero value marks the event changed, and NotifyHost needs that before panning can
 * begin.
 */
namespace Win.Touch
{
	internal class GestureInfo
	{
		// Fields 
		private ManipulationState state;
		private AffineTransform transform;
		private GestureHandler.GestureFlags flags;
		private float x;
		private float y;
		private float scale;
		private float rotation;
		private bool isChanged;

		// Methods 
		internal GestureInfo(ManipulationState state, AffineTransform transform, GestureHandler.GestureFlags flags, float x, float y)
		{
			this.state = state;
			this.transform = transform;
			this.flags = flags;
			this.x = x;
			this.y = y;
		}

		public ManipulationState State()
		{
			return this.state;
		}

		public AffineTransform Transform()
		{
			return this.transform;
		}

		public float X()
		{
			return this.x;
		}

		public float Y()
		{
			return this.y;
		}

		public bool IsBegin()
		{
			return (this.flags & GestureHandler.GestureFlags.Begin) != GestureHandler.GestureFlags.None;
		}

		public bool IsUpdate()
		{
			return (this.flags & GestureHandler.GestureFlags.Update) != GestureHandler.GestureFlags.None;
		}

		/// <summary>
		/// EndDrag sends End combined with Update, so both IsEnd and IsUpdate are true for that
		/// event.
		/// </summary>
		public bool IsEnd()
		{
			return (this.flags & GestureHandler.GestureFlags.End) != GestureHandler.GestureFlags.None;
		}

		public bool IsChanged()
		{
			return this.isChanged;
		}

		public float Scale()
		{
			return this.scale;
		}

		public void SetScale(float value)
		{
			if (!this.IsEnd())
			{
				this.scale = value;
				// A later zero value does not clear isChanged; once it is set, it stays true for
				// this event.
				if (value != 0f)
				{
					this.isChanged = true;
				}
			}
		}

		public float Rotation()
		{
			return this.rotation;
		}

		public void SetRotation(float value)
		{
			if (!this.IsEnd())
			{
				this.rotation = value;
				if (value != 0f)
				{
					this.isChanged = true;
				}
			}
		}
	}
}
