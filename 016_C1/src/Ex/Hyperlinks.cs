// The print document's hyperlink and its text attributes (C1.C1PrintDocument.C1Hyperlink, C1HyperlinkTextAttrs). No
// part declares them: written from their callers that are built, the HTML exporter's styles (Export/HtmlWriter.cs,
// HtmlStyle.cs), which write a link's visited and highlighted colours and underline as CSS classes.
using System.Drawing;

namespace C1.C1PrintDocument
{
	/// <summary>The text attributes of a hyperlink in one of its states.</summary>
	public class C1HyperlinkTextAttrs : C1HyperlinkAttrs
	{
		private Color foreColor = Color.Empty;
		private Color backColor = Color.Empty;
		private bool underline = false;

		public Color ForeColor { get { return foreColor; } set { foreColor = value; } }
		public Color BackColor { get { return backColor; } set { backColor = value; } }
		public bool Underline { get { return underline; } set { underline = value; } }

		/// <summary>True when no attribute is set.</summary>
		public override bool IsDefault()
		{
			return foreColor.IsEmpty && backColor.IsEmpty && !underline;
		}
	}

	/// <summary>A hyperlink of a drawel, with the attributes of its text once visited and while highlighted.</summary>
	public class C1Hyperlink
	{
		private C1HyperlinkAttrs visitedAttrs;
		private C1HyperlinkAttrs highlightedAttrs;

		public C1HyperlinkAttrs VisitedAttrs { get { return visitedAttrs; } set { visitedAttrs = value; } }
		public C1HyperlinkAttrs HighlightedAttrs { get { return highlightedAttrs; } set { highlightedAttrs = value; } }
	}
}
