using System.ComponentModel;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Represents a text range in the document (a fragment of a text flow).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class BeldaTorRange
	{
		public abstract object GetFragmentRange(RenderFragment fragment);
		public abstract string GetText();
		public abstract void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end);
	}
}
