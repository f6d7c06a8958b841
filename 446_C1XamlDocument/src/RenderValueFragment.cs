using System;
using System.Collections.Generic;

using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
	/// <summary>
	/// A part of calculated field content that fits on one page.
	/// </summary>
	/// <remarks>
	/// This class is supplementary and is not very useful by itself.
	/// Normally you don't use this class directly.
	/// </remarks>
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public class RenderValueFragment : RenderTextFragment
	{
		/// <summary>
		/// Creates a fragment that corresponds to the specified <see cref="RenderValue"/>.
		/// </summary>
		/// <param name="renderObject">The <see cref="RenderValue"/> corresponding to the fragment.</param>
		public
			RenderValueFragment(RenderValue renderObject)
			: base(renderObject)
			{
			}
		/// <summary>
		/// Gets the <see cref="RenderValue"/> that corresponds to the fragment.
		/// </summary>
		public new
			RenderValue RenderObject { get { return (RenderValue)base.RenderObject; } }

		/// <summary>
		/// Prepare data for <see cref="IC1Viewer.FindString"/> methods. Used internally.
		/// </summary>
		protected override void
			CalcHitTest(HitTestInfo hti, C1TextLayout.HitTestInfo tlht)
		{
		}
		/// <summary>
		/// Returns null when the fragment holds no text, so callers must handle a missing layout.
		/// </summary>
		internal protected override C1TextLayout
			CreateTextLayout(IC1TextMeasurementContext context, double widthPx, double heightPx, IC1HighlightingManager hm, bool measureOnly, bool gdiCompatible)
		{
			if (!HasText())
			{
				return null;
			}

			string text = GetText();
			C1TextLayout tl = context.CreateTextLayout(text, RenderObject.Style, widthPx, heightPx, gdiCompatible);

			IList<C1FragmentHighlight> fh = null;
			// Highlights are applied only for real drawing with a highlighting manager; measuring
			// needs no formatting.
			if (!measureOnly && hm != null)
			{
				fh = hm.GetFragmentHighlight(this);
				if (fh != null && fh.Count > 0)
				{
					// The highlight format covers the fragment's own text from index 0, not
					// positions in the full RenderValue text.
					tl.SetFormat(0, text.Length, RenderObject.Style, fh);
				}
			}

			return tl;
		}
		/// <summary>
		/// Determines whether the fragment contains any text
		/// of the <see cref="RenderValue"/>.
		/// </summary>
		/// <returns>True if the fragment contains any text.</returns>
		public override bool
			HasText()
		{
			// A start index at or past the end of the current value text counts as no text, so a
			// value that has shrunk since layout cannot make Substring throw.
			return Length != 0 && !String.IsNullOrEmpty(RenderObject.Text) && FirstCharIndex < RenderObject.Text.Length;
		}
		/// <summary>
		/// Get a copy of the fragment. Used internally.
		/// </summary>
		public override RenderFragment
			CreateSame()
		{
			return new RenderValueFragment(RenderObject);
		}
		/// <summary>
		/// Gets the text portion that should appear on this page.
		/// </summary>
		/// <returns>Portion of text to appear on this page.</returns>
		public override string
			GetText()
		{
			if (!HasText())
			{
				return String.Empty;
			}

			// A negative Length means the fragment runs to the end of the value text.
			if (Length < 0)
			{
				return RenderObject.Text.Substring(FirstCharIndex);
			}
			else
			{
				// Length is limited to the text that remains after FirstCharIndex.
				return RenderObject.Text.Substring(FirstCharIndex, Math.Min(Length, RenderObject.Text.Length - FirstCharIndex));
			}
		}
	}
}
