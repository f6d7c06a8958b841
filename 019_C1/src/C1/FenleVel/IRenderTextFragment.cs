/*
 * Interfaces for text layout. Plain and rich fragments cover a character range and split
 * horizontally or vertically, owning objects report their text and tab stops, and flag sets record
 * resolved text settings and split results.
 */
namespace C1.FenleVel
{
	using C1.FenleVel.Util;
	// IRenderTextFragment
	internal interface IRenderTextFragment
	{
		bool VerticalText { get; }
		int FirstCharIndex { get; set; }
		int Length { get; set; }
		bool IsNewParagraph { get; set; }
		bool IsLinesVertical { get; set; }
		double LeftIndent { get; set; }
		double[] TabPositions { get; set; }
		C1TextBase BuildC1Text(bool drawing);
		void BaseSplitHorzContent(RenderFragment rf, SplitParams p);
		void BaseSplitVertContent(RenderFragment rf, SplitParams p);
	}

	/// <summary>
	/// The object side of plain text, reporting whether it has text and its tab stops.
	/// </summary>
	internal interface IRenderTextObject
	{
		bool HasText { get; }
		TabPositionCollection TabPositions { get; }
	}

	/// <summary>
	/// The rich-text counterpart of IRenderTextFragment, which builds C1RichText instead of
	/// C1TextBase.
	/// </summary>
	internal interface IRichRenderTextFragment
	{
		int FirstCharIndex { get; set; }
		int Length { get; set; }
		void BaseSplitHorzContent(RenderFragment rf, SplitParams p);
		void BaseSplitVertContent(RenderFragment rf, SplitParams p);
		C1RichText CreateC1RichText();
	}

	internal interface IRichRenderTextObject
	{
		bool HasRtf { get; }
	}

	// ITextResolvedInfo
	internal interface ITextResolvedInfo
	{
		bool IsLinesDirectionResolved { get; set; }
		bool IsTabPositionsResolved { get; set; }
		bool IsTextIndentResolved { get; set; }
	}

	// ITextSplitParams
	internal interface ITextSplitParams
	{
		/// <summary>
		/// Split results: whether all characters fitted and how many did.
		/// </summary>
		bool AllCharsFitted { get; set; }
		bool IsNewParagraph { get; set; }
		int FittedCharCount { get; set; }
	}
}
