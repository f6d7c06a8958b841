/*
 * Event data holding a pair of X and Y offsets, fixed at construction and read through accessor
 * methods.
 */
namespace Win.Touch
{
	internal class PointerOffsetEventArgs : System.EventArgs
	{
		// Fields 
		private float offsetX;
		private float offsetY;

		// Methods 
		public PointerOffsetEventArgs(float offsetX, float offsetY)
		{
			this.offsetX = offsetX;
			this.offsetY = offsetY;
		}

		public float OffsetX()
		{
			return this.offsetX;
		}

		public float OffsetY()
		{
			return this.offsetY;
		}
	}
}
