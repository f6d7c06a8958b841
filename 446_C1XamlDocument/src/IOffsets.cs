/*
 * Describes four per-side Unit offsets plus a set-only All, hidden from editor browsing.
 */
using System.ComponentModel;

namespace C1.Xaml.Document
{
#pragma warning disable 612
	[EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning restore 612
	public interface IOffsets
	{
		Unit Left { get; set; }
		Unit Top { get; set; }
		Unit Right { get; set; }
		Unit Bottom { get; set; }

		Unit All { set; }
	}
}
