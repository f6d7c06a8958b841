#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    internal struct RtfPolyPath
	{
		public readonly float X;
		public readonly float Y;
		/// <summary>
		/// Marks the point as part of a curve rather than a straight segment.
		/// </summary>
		public readonly bool Curve;

		/// <summary>
		/// A point made this way is never a curve point.
		/// </summary>
		public RtfPolyPath(float x, float y)
		{
			X = x;
			Y = y;
			Curve = false;
		}

		public RtfPolyPath(float x, float y, bool curve)
		{
			X = x;
			Y = y;
			Curve = curve;
		}
	}
}
