using System;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Defines text highlight region in the paragraph.
	/// </summary>
  public class C1ParagraphHighlight
  {
    /// <summary>
    /// Both values are stored as given, with no null check, so a highlight may carry a null range
    /// or null attributes.
    /// </summary>
    private C1ParagraphRange _range;
    private C1HighlightAttrs _attrs;

    /// <summary>
    /// Creates new C1ParagraphHighlight instance.
    /// </summary>
    public C1ParagraphHighlight(C1ParagraphRange range, C1HighlightAttrs attrs)
    {
      _range = range;
      _attrs = attrs;
    }

    /// <summary>
    /// Gets the text range to highlight.
    /// </summary>
    public C1ParagraphRange Range
    {
      get { return _range; }
    }

    /// <summary>
    /// Gets the attributes of highlight.
    /// </summary>
    public C1HighlightAttrs Attrs
    {
      get { return _attrs; }
    }
  }
}
