/*
 * Holds a 2D placement as public, writable float fields: an offset, a per-axis scale and an angle.
 * Identity has zero offset and angle with unit scale, and BeginAt sends it with every Begin event.
 */
namespace Win.Touch
{
	internal class AffineTransform
	{
		// Fields 
		public float OffsetX;
		public float OffsetY;
		public float ScaleX;
		public float ScaleY;
		public float Angle;

		// Methods 
		internal AffineTransform(float offsetX, float offsetY, float scaleX, float scaleY, float angle)
		{
			this.OffsetX = offsetX;
			this.OffsetY = offsetY;
			this.ScaleX = scaleX;
			this.ScaleY = scaleY;
			this.Angle = angle;
		}

		/// <summary>
		/// ScaleX and ScaleY are one here.
		/// </summary>
		internal static readonly AffineTransform Identity = new AffineTransform(0f, 0f, 1f, 1f, 0f);
	}
}
