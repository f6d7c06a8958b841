/*
 * Represents text selections and search hits inside one rendered paragraph fragment, and sets of
 * character ranges within a paragraph. C1ParagraphDocumentRange holds a start and length in one
 * fragment's text and can turn them into a C1ParagraphRange or into two
 * C1ParagraphFragmentTextPosition values. Those positions store bounds relative to the fragment
 * and add the fragment's page bounds when asked for a visual position. C1FoundParagraphPosition
 * pairs two such positions with the surrounding text of a hit. C1ParagraphRange keeps an ordered
 * list of C1TextRange values that can be searched by position or joined into text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace C1.Win.BeldaTor
{
  internal class C1ParagraphDocumentRange : BeldaTorRange
  {
    private RenderParagraphFragment _paragraph;
    private int _startPosition;
    private int _length;

    /// <summary>
    /// Arguments may come in either order: (10, 4) gives start 4 and length 6.
    /// </summary>
    public C1ParagraphDocumentRange(RenderParagraphFragment paragraph, int startPosition, int endPosition)
    {
      _paragraph = paragraph;

      if(startPosition < endPosition)
      {
        _startPosition = startPosition;
        _length = endPosition - startPosition;
      }
      else
      {
        _startPosition = endPosition;
        _length = startPosition - endPosition;
      }
    }

    /// <summary>
    /// Only the fragment this range was built for yields a result; any other fragment gives null.
    /// </summary>
    public override C1ParagraphRange GetParagraphRange(RenderParagraphFragment fragment)
    {
      if(fragment != _paragraph)
        return null;

      return new C1ParagraphRange(new C1TextRange(_startPosition, _length));
    }

    public override string GetText()
    {
      return _paragraph.GetText().Substring(_startPosition, _length);
    }

    /// <summary>
    /// The start and end bounds are both measured with one layout context, which is disposed before
    /// returning.
    /// </summary>
    public override void GetPositions(out BeldaTorTextPosition start, out BeldaTorTextPosition end)
    {
      using(C1DXTextLayoutContext engine = new C1DXTextLayoutContext())
      {
        C1.Win.Interop.Rect startPosition = _paragraph.GetTextPositionBounds(engine, _startPosition, false);
        C1.Win.Interop.Rect endPosition = _paragraph.GetTextPositionBounds(engine, _startPosition + _length, false);

        start = new C1ParagraphFragmentTextPosition(_paragraph, _startPosition, startPosition);
        end = new C1ParagraphFragmentTextPosition(_paragraph, _startPosition + _length, endPosition);
      }
    }
  }

  internal class C1ParagraphFragmentTextPosition : BeldaTorTextPosition
  {
    private RenderParagraphFragment _paragraph;
    private int _index;
    private C1.Win.Interop.Rect _visualPosition;

    public C1ParagraphFragmentTextPosition(RenderParagraphFragment paragraph, int index, C1.Win.Interop.Rect visualPosition)
    {
      _paragraph = paragraph;
      _index = index;
      _visualPosition = visualPosition;
    }

    /// <summary>
    /// Two positions match on paragraph reference and index alone; the stored visual rectangle is
    /// ignored, which keeps this consistent with GetHashCode.
    /// </summary>
    public override bool Equals(object obj)
    {
      C1ParagraphFragmentTextPosition other = obj as C1ParagraphFragmentTextPosition;
      if(other == null)
        return false;
      return _paragraph == other._paragraph && _index == other._index;
    }

    public override int GetHashCode()
    {
      return _paragraph.GetHashCode() ^ _index;
    }

    /// <summary>
    /// The stored rectangle is relative to the fragment; page bounds plus the children offset move
    /// it onto the page, e.g. bounds X 100, offset X 5, stored X 20 give X 125.
    /// </summary>
    public override C1.Win.Interop.Rect GetVisualPosition()
    {
      C1.Win.Interop.Rect bounds = _paragraph.GetPageBounds();
      C1.Win.Interop.Point topLeftChildrenOffset = _paragraph.GetTopLeftChildrenOffset();

      return new C1.Win.Interop.Rect(bounds.X + topLeftChildrenOffset.X + _visualPosition.X, bounds.Y + topLeftChildrenOffset.Y + _visualPosition.Y, _visualPosition.Width, _visualPosition.Height);
    }

    public RenderParagraphFragment Paragraph
    {
      get { return _paragraph; }
    }

    public int Index
    {
      get { return _index; }
    }
  }

  internal class C1FoundParagraphPosition : C1FoundPosition
  {
    private C1ParagraphFragmentTextPosition _start;
    private C1ParagraphFragmentTextPosition _end;
    private string _nearText;
    private int _positionInNearText;

    public C1FoundParagraphPosition(C1ParagraphFragmentTextPosition start, C1ParagraphFragmentTextPosition end, string nearText, int positionInNearText)
    {
      _start = start;
      _end = end;
      _nearText = nearText;
      _positionInNearText = positionInNearText;
    }

    /// <summary>
    /// The page is taken from the start position's paragraph.
    /// </summary>
    public override C1Page GetPage()
    {
      return _start.Paragraph.Page;
    }

    public override BeldaTorTextPosition GetStart()
    {
      return _start;
    }

    public override BeldaTorTextPosition GetEnd()
    {
      return _end;
    }

    public override string NearText
    {
      get { return _nearText; }
    }

    public override int PositionInNearText
    {
      get { return _positionInNearText; }
    }
  }

  /// <summary>
  /// Represents a collection of text ranges.
  /// </summary>
  /// <remarks>
  /// The <see cref="C1ParagraphRange"/> type may
  /// be used to specify the parts of the paragraph to highlight using
  /// <see cref="BeldaTorViewer.HighlightOnPage(C1.Win.BeldaTor.C1Page,C1.Win.BeldaTor.C1ParagraphRange,int,C1.Win.BeldaTor.C1HighlightAttrs)"/>
  /// method.
  /// </remarks>
  public class C1ParagraphRange : IEnumerable<C1TextRange>
  {
    /// <summary>
    /// The list passed to a constructor is kept by reference, so Add writes into the caller's list.
    /// </summary>
    private IList<C1TextRange> _textRanges;

    /// <summary>
    /// Gets an instance of C1ParagraphRange with one TextRange representing the whole paragraph.
    /// </summary>
    public static readonly C1ParagraphRange Full = new C1ParagraphRange(C1TextRange.Full); 

    /// <summary>
    /// Initializes a new instance of C1ParagraphRange type.
    /// </summary>
    public C1ParagraphRange()
    {
      _textRanges = new List<C1TextRange>();
    }
   
    /// <summary>
    /// Initializes a new instance of C1ParagraphRange type.
    /// </summary>
    /// <param name="textRanges">Collection of textranges the new object is initialized with</param>
    public C1ParagraphRange(IList<C1TextRange> textRanges)
    {
      _textRanges = textRanges;
    }

    /// <summary>
    /// Initializes a new instance of C1ParagraphRange type.
    /// </summary>
    /// <param name="textRanges">Collection of textranges the new object is initialized with</param>
    public C1ParagraphRange(params C1TextRange[] textRanges)
    {
      _textRanges = textRanges;
    }

    /// <summary>
    /// Binary search that relies on ranges sorted by StartPosition without overlap. On a miss it
    /// returns false with rangeIndex set to where position would fit: ranges starting at 0 (length
    /// 3) and 10, position 5, move min to 1, then max to 0, leaving rangeIndex 1. An empty list
    /// returns false with index 0.
    /// </summary>
    internal bool FindTextRange(int position, out int rangeIndex)
    {
      if(_textRanges.Count <= 0)
      {
        rangeIndex = 0;
        return false;
      }

      int min = 0, max = _textRanges.Count - 1;

      do
      {
        rangeIndex = (max - min) / 2 + min;

        C1TextRange tr = _textRanges[rangeIndex];
        if(tr.Contains(position))
          return true;

        // A position after this range's start can only lie in a later range.
        if(position > _textRanges[rangeIndex].StartPosition)
          min = rangeIndex + 1;
        else
          max = rangeIndex - 1;
      }
      while(min <= max);

      rangeIndex = min;

      return false;
    }

    internal void Add(C1TextRange tr)
    {
      _textRanges.Add(tr);
    }

    /// <summary>
    /// Extracts the text from collection of textranges
    /// </summary>
    /// <param name="s">Original string</param>
    /// <returns>Destination string</returns>
    public string GetText(string s)
    {
      StringBuilder sb = new StringBuilder();

      // Each range is cut from the string s by StartPosition and Length.
      for(int i = 0; i < _textRanges.Count; i++)
			{
        sb.Append(s.Substring(_textRanges[i].StartPosition, _textRanges[i].Length));

        if(i < _textRanges.Count - 1)
        {
          C1TextRange tr = _textRanges[i];
          // A space separates ranges unless the next one starts exactly one past this range's
          // EndPosition, e.g. EndPosition 4 and next start 5 join directly.
          if(tr.EndPosition != _textRanges[i + 1].StartPosition - 1)
            sb.Append(" ");
        }
			}

      return sb.ToString();
    }

    /// <summary>
    /// Gets the number of ranges in the collection.
    /// </summary>
    public int Count
    {
      get { return _textRanges.Count; }
    }

    /// <summary>
    /// Gets a specific range in the collection.
    /// </summary>
    public C1TextRange this[int index]
    {
      get { return _textRanges[index]; }
    }

    #region IEnumerable<C1TextRange>

    IEnumerator<C1TextRange> IEnumerable<C1TextRange>.GetEnumerator()
    {
      return _textRanges.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _textRanges.GetEnumerator();
    }
    #endregion
  }
}
