// The RTF writer's object model (C1.C1Rtf, C1.C1Rtf.Objects): the bases, cursor interfaces and enumerations that its
// files name and no part declares, written from their callers in src/C1Rtf.
using System;

namespace C1.C1Rtf
{
	/// <summary>Paragraph alignment of the writer's text and images (\ql, \qc, \qr, \qj).</summary>
	internal enum ParagraphAlignment
	{
		Left,
		Center,
		Right,
		Justify,
		Justified = Justify,
	}

	/// <summary>The document information (\info group) that the exporter fills.</summary>
	internal interface IDocumentInfo
	{
		string Title { get; set; }
		string Author { get; set; }
		string Operator { get; set; }
		DateTime CreationTime { get; set; }
		DateTime RevisionTime { get; set; }
		string Subject { get; set; }
		string[] Keywords { get; set; }
		string Company { get; set; }
		string Manager { get; set; }
		string Comment { get; set; }
	}
}

namespace C1.C1Rtf.Objects
{
	/// <summary>The \info group of a document.</summary>
	internal interface RtfDocumentInfo : IDocumentInfo
	{
	}

	/// <summary>A group whose reading position (the element being read) can be asked for.</summary>
	internal interface RtfContainer2
	{
		RtfElement Current { get; }
		int Add(RtfElement obj);
	}

	/// <summary>A cursor over the element being read.</summary>
	internal interface IRtfCursor
	{
		RtfElement Current { get; }
	}

	/// <summary>Border kinds of paragraphs (\brdrs, \brdrdb, ...).</summary>
	internal enum RtfBorderType
	{
		None,
		Single,
		Double,
		Thick,
		Shadow,
		Dotted,
		Dashed,
		Hairline,
		DashDot,
		DashDotDot,
		Triple,
		ThinThickSmallGap,
		ThickThinSmallGap,
		ThinThickThinSmallGap,
		ThinThickMediumGap,
		ThickThinMediumGap,
		ThinThickThinMediumGap,
		ThinThickLargeGap,
		ThickThinLargeGap,
		ThinThickThinLargeGap,
		Wavy,
		DoubleWavy,
		DashDotStroked,
		Emboss,
		Engrave,
	}

	/// <summary>How a cell is merged with its neighbours.</summary>
	internal enum RtfCellMerge
	{
		none,
		first,
		firstMerged,
		merged,
		last,
		lastMerged,
	}

	/// <summary>Shape kinds (the \shptxt shape type numbers).</summary>
	internal enum RtfOption
	{
		NotPrimitive = 0,
		Rectangle = 1,
		RoundRectangle = 2,
		ROUNDRECTANGLE = RoundRectangle,
		Ellipse = 3,
		Arc = 19,
		Line = 20,
		PictureFrame = 75,
		PICTUREFRAME = PictureFrame,
		TextBox = 202,
		TEXTBOX = TextBox,
	}

	/// <summary>Text flow of a text box shape (txflTextFlow).</summary>
	internal enum TextFlowType
	{
		Horizontal = 0,
		Vertical = 1,
	}
}

namespace C1.C1Rtf.Objects
{
	// The element's name, value and owner under the names that the files of another version use.
	internal abstract partial class RtfElement
	{
		internal string tagName
		{
			get { return this.keywordName; }
			set { this.keywordName = value; }
		}

		internal object tagValue
		{
			get { return this.objectValue; }
			set { this.objectValue = value; }
		}

		internal RtfElement parentGroup
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		internal RtfElement Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}
	}
}

namespace C1.C1Rtf.Objects
{
	/// <summary>How a text box's height and text flow follow its text (the metafile renderer sets it for rotated text).</summary>
	internal enum AlignmentMode
	{
		Auto,
		Exact,
		ExactBottom,
	}

	// A text box shape's sizing, as the metafile renderer sets it on the shape it draws text into.
	internal partial class RtfShape
	{
		/// <summary>The shape grows to fit its text: the shape's fFitShapeToText property.</summary>
		internal bool AutoSize
		{
			get { return this.FitShapeToText; }
			set { this.FitShapeToText = value; }
		}

		/// <summary>The shape's height, its bottom moving.</summary>
		internal float Height
		{
			get { return this.RelBottom - this.RelTop; }
			set { this.RelBottom = this.RelTop + value; }
		}

		/// <summary>Whether the page part left empty below a text that does not fit may be split off.</summary>
		internal bool SplitEmptyPartOfPage { get; set; }

		/// <summary>How the height follows the text (exact for text rotated by 90 or 270 degrees).</summary>
		internal AlignmentMode HeightType { get; set; }
	}
}
