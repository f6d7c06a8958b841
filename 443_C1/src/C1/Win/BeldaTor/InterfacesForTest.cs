using System.ComponentModel;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Edit access to Border properties.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IBorders
	{
		/// <summary>
		/// Gets or sets left border style.
		/// </summary>
		LineDef Left { get; set; }
		/// <summary>
		/// Gets or sets top border style.
		/// </summary>
		LineDef Top { get; set; }
		/// <summary>
		/// Gets or sets right border style.
		/// </summary>
		LineDef Right { get; set; }
		/// <summary>
		/// Gets or sets bottom border style.
		/// </summary>
		LineDef Bottom { get; set; }
		/// <summary>
		/// Sets border style for all edges.
		/// </summary>
		LineDef All { set; }
		/// <summary>
		/// Gets or sets horizontal border radius.
		/// </summary>
		Unit RadiusX{ get;set; }
		/// <summary>
		/// Gets or sets vertical border radius.
		/// </summary>
		Unit RadiusY{ get;set; }
	}

	/// <summary>
	/// Edit access to offset properties.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IOffsets
	{
		/// <summary>
		/// Gets or sets left offset.
		/// </summary>
		Unit Left { get; set; }
		/// <summary>
		/// Gets or sets top offset.
		/// </summary>
		Unit Top { get; set; }
		/// <summary>
		/// Gets or sets right offset.
		/// </summary>
		Unit Right { get; set; }
		/// <summary>
		/// Gets or sets bottom offset.
		/// </summary>
		Unit Bottom { get; set; }
		/// <summary>
		/// Sets offset for all edges.
		/// </summary>
		Unit All { set; }
	}


	/// <summary>
	/// Abstracts the context used for text measurement.
	/// </summary>
	public interface IC1TextMeasurementContext
	{
		/// <summary>
		/// Gets text measurement context.
		/// </summary>
		object Handle { get; }

		/// <summary>
		/// Converts value to pixels.
		/// </summary>
		/// <param name="value">Value in twips.</param>
		/// <returns>Value in pixels</returns>
		double ToPixels(double value);

		/// <summary>
		/// Converts value from pixels.
		/// </summary>
		/// <param name="value">Value in pixels.</param>
		/// <returns>Value in twips</returns>
		double FromPixels(double value);
	}

	/// <summary>
	/// Abstracts the support required for text selection.
	/// </summary>
	public interface IC1TextSelectionContext
	{

		/// <summary>
		/// Gets text measurement context
		/// </summary>
		IC1TextMeasurementContext TextMeasurementContext { get; }

		/// <summary>
		/// Gets paragraph size in pixels.
		/// </summary>
		Size ParagraphSizePx { get; }

		/// <summary>
		/// Checks if there are text chars in the given rectangle.
		/// </summary>
		/// <param name="rectPx">The rectangle to check.</param>
		/// <returns>True if chars are found in the rect.</returns>
		bool ContainsChar(Rect rectPx);

		/// <summary>
		/// <para>Checks if the rectangle overlaps with the text.
		/// Does <b>not</b> account for line space and paragraph indents and margin.</para>
		/// </summary>
		/// <param name="rectPx">The rectangle to check.</param>
		bool ContainsTextBlock(Rect rectPx);

		/// <summary>
		/// <para>Checks if the rectangle overlaps with the text area together
		/// with indents and margins.</para>
		/// </summary>
		/// <param name="rectPx">The rectangle to check.</param>
		bool IntersectsWithTextBlock(Rect rectPx);

		/// <summary>
		/// Adds a paragraph to the selection.
		/// </summary>
		/// <param name="range">The range adding.</param>
		void AddParagraphRange(C1ParagraphRange range);

		/// <summary>
		/// <para>Adds a range of text to the selection.</para>
		/// </summary>
		/// <param name="range">Character range.</param>
		/// <param name="rangeBounds">Rectangle that encloses the text.</param>
		void AddTextRange(C1TextRange range, Rect rangeBounds);
	}

	/// <summary>
	/// IFloater interface allows to access Floater properties.
	/// </summary>
	public interface IFloater
	{
		/// <summary>
		/// Gets or sets x coordinate of a Floater.
		/// </summary>
		Unit X { get; set; }
		/// <summary>
		/// Gets or sets y coordinate of a floater.
		/// </summary>
		Unit Y { get; set; }
		/// <summary>
		/// Gets or sets width of floater.
		/// </summary>
		Unit Width { get; set; }
		/// <summary>
		/// Gets or sets height of a floater.
		/// </summary>
		Unit Height { get; set; }
	}

	/// <summary>
	/// Edit access to shadow properties.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IShadow
	{
		/// <summary>
		/// Gets or sets transparency of shadow.
		/// </summary>
		float Transparency { get; set; }
		/// <summary>
		/// Gets or sets shadow extent scale.
		/// </summary>
		float Size { get; set; }
		/// <summary>
		/// Gets or sets shadow distance from object.
		/// </summary>
		Unit Distance { get; set; }
		/// <summary>
		/// Gets or sets shadow angle.
		/// </summary>
		float Angle { get; set; }
		/// <summary>
		/// Gets or sets shadow color.
		/// </summary>
		System.Drawing.Color Color { get; set; }
	}

}
