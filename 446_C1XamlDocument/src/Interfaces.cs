/*
 * Declares contracts for text measurement, which exposes a handle and converts values to and from
 * pixels, and for text selection, which tests pixel rectangles against text and collects matched
 * paragraph and text ranges.
 */
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI;


namespace C1.Xaml.Document
{
	public interface IC1TextMeasurementContext
	{
		object Handle { get; }
		double ToPixels(double value);
		double FromPixels(double value);
	}

	public interface IC1TextSelectionContext
	{
		IC1TextMeasurementContext TextMeasurementContext { get; }
		Size ParagraphSizePx { get; }
		bool ContainsChar(Rect rectPx);
		bool ContainsTextBlock(Rect rectPx);
		bool IntersectsWithTextBlock(Rect rectPx);
		void AddParagraphRange(C1ParagraphRange range);
		void AddTextRange(C1TextRange range, Rect rangeBounds);
	}
}
