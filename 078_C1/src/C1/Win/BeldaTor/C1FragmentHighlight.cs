using C1.Win.BeldaTor.Serialization;
using System;
using System.Drawing;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Describes formatting attributes of a highlighted text fragment.
	/// </summary>
	public struct C1HighlightAttrs
	{ 
		/// <summary>
		/// Gets or sets the color of highlight.
		/// </summary>
		public Color BackColor { get; set; }
		/// <summary>
		/// Gets or sets the color of highlighted text.
		/// </summary>
		public Color ForeColor { get; set; }
	}

	/// <summary>
	/// Represents a highlighted range in a <see cref="BeldaTorSource"/> or <see cref="BeldaTorContent"/>.
	/// </summary>
	public class C1FragmentHighlight
	{
		/// <summary>
		/// Creates a new C1FragmentHighlight instance.
		/// </summary>
		/// <param name="range"></param>
		/// <param name="attrs"></param>
		public C1FragmentHighlight(object range, C1HighlightAttrs attrs) 
		{
			// The range is kept as given with no null check; its type is whatever the document
			// source uses.
			Range = range;
			Attrs = attrs;
		}
		/// <summary>
		/// Gets the range object.
		/// </summary>
		public object Range { get; }
		/// <summary>
		/// Gets the highlight attributes.
		/// </summary>
		public C1HighlightAttrs Attrs { get; }
	}
}
