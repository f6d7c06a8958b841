/*
 * Holds one splitter drag: the band being resized, its handle rectangle and its starting offset.
 */
using System.Drawing;

namespace C1.Win.C1Sizer
{
	internal partial class DragState
	{
		internal Band Target;
		internal Rectangle HandleArea;
		internal int StartPosition;
		/// <summary>
		/// Rows move the handle vertically, columns horizontally.
		/// </summary>
		internal int CurrentPosition
		{
			get {
				if (this.Target is Row)
					return HandleArea.Y;
				else
					return HandleArea.X;
			}
			set
			{
				if (this.Target is Row)
					HandleArea.Y = value;
				else
					HandleArea.X = value;
			}
		}
	}
}
