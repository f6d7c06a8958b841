/*
 * Holds one laid-out line of flowed content: an ordered list of fragments with running widths, a
 * lazily computed height, baseline and trailing punctuation width, and links to the neighbouring
 * lines. Layout code appends fragments with Add, may call Break repeatedly to cut the line back to
 * a break opportunity, and may call Justify to stretch whitespace toward AvailableWidth. Add and
 * Remove mark height and punctuation width dirty, so the getters recompute them on the next read.
 * Hit testing maps a point to an element or a text position by walking the fragments left to
 * right, or right to left when the flow direction and the first character's script disagree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
  public class C1Line
  {
    /// <summary>
    /// Generation that the fragment positions were last synced to. UpdateFragments uses its
    /// Transform to move the fragments and then advances it.
    /// </summary>
    private C1.WPF.RichTextBox.Documents.TextGeneration _fragmentsGeneration;
    private List<C1LineFragment> _fragments = new List<C1LineFragment>();
    private double _height;
    private double _baseline;
    private double _punctuationWidth;
    /// <summary>
    /// Height and Baseline share this flag, so whichever getter reads first recomputes both values.
    /// </summary>
    private bool _dirtyHeight;
    private bool _dirtyPunctuationWidth;
    private C1Line _next;
    private C1Line _previous;
    /// <summary>
    /// Target width that Justify spreads across the stretchable whitespace fragments.
    /// </summary>
    internal double AvailableWidth;
    internal bool ValidLayout = true;
    internal bool ValidPaint;
    internal bool ForceBreak;
    internal bool ForcePageBreak;
    internal System.Windows.Controls.Canvas Canvas;
    /// <summary>
    /// Base x offset that RelativeLeft returns for every alignment; Center and Right add their
    /// shift on top of it.
    /// </summary>
    internal double NegativeIndent;
    public double RelativeTop { get; internal set; }
    internal List<List<C1LineFragment>> DeferredText = new List<List<C1LineFragment>>();
    internal bool CanSpanPresenters;
    internal bool SpansPresenters;
    /// <summary>
    /// Null means not yet computed. After the first read, Add and Remove leave the cached value
    /// unchanged and only the setter changes it.
    /// </summary>
    private bool? _hasWhitespace;

    internal C1Line(C1FlowView parent)
    {
      Parent = parent;
      _fragmentsGeneration = parent.Element.LastGeneration;
    }

    public IEnumerable<C1LineFragment> Fragments
    {
      get { return _fragments; }
    }

    public C1FlowView Parent { get; private set; }

    public double Width { get; internal set; }
    public double TotalWidth { get; internal set; }

    /// <summary>
    /// A line whose only fragment is a block expands to the full container width at its Top. Other
    /// lines report TotalWidth, which includes trailing whitespace.
    /// </summary>
    internal double FinalWidth
    {
      get
      {
        if (!Expands)
        {
          return TotalWidth;
        }

        return Parent.GetContainerSize(Top).Width;
      }
    }

    internal double PunctuationWidth
    {
      get
      {
        if (_dirtyPunctuationWidth)
        {
          _dirtyPunctuationWidth = false;
          UpdatePunctuationWidth();
        }
        return _punctuationWidth;
      }
    }

    internal bool Expands
    {
      get { return _fragments.Count == 1 && _fragments[0].Element is C1Block; }
    }

    public C1Line Next
    {
      get { return _next; }
      // Setting Next also sets the other line's Previous, and that setter sets Next back. The !=
      // this checks end the mutual calls once both links agree. Assigning null does not clear the
      // old neighbour's back link.
      internal set
      {
        _next = value;
        if (_next != null && _next.Previous != this)
        {
          _next.Previous = this;
        }
      }
    }

    public C1Line Previous
    {
      get { return _previous; }
      internal set
      {
        _previous = value;
        if (_previous != null && _previous.Next != this)
        {
          _previous.Next = this;
        }
      }
    }

    public double Top { get { return Parent.Origin.Y + RelativeTop; } }

    public double Left { get { return Parent.Origin.X + RelativeLeft; } }

    /// <summary>
    /// Example: container width 500, Width 300 and NegativeIndent 10 give 110 for Center and 210
    /// for Right. Math.Max with 0 keeps an overlong line from moving left of the indent. Left,
    /// Distribute, any other value and every expanding line use NegativeIndent alone.
    /// </summary>
    public double RelativeLeft
    {
      get
      {
        if (!Expands)
        {
          var align = Parent.Element.GetValue<C1TextAlignment>(C1Block.TextAlignmentProperty);
          switch (align)
          {
            case C1TextAlignment.Left:
              break;
            case C1TextAlignment.Center:
              return NegativeIndent + Math.Max((Parent.GetContainerSize(Top).Width - Width) / 2, 0);
            case C1TextAlignment.Right:
              return NegativeIndent + Math.Max(Parent.GetContainerSize(Top).Width - Width, 0);
            case C1TextAlignment.Distribute:
              break;
            default:
              break;
          }
        }

        return NegativeIndent;
      }
    }

    /// <summary>
    /// Spacing comes from the block at the first caret position, either that element itself or its
    /// direct parent; otherwise it is 1.
    /// </summary>
    internal double LineSpacing
    {
      get
      {
        var fragmentElement = FirstCaretPosition.Element;
        
        if(fragmentElement is C1Block)
        {
          return ((C1Block)fragmentElement).LineSpacing;
        }
        else if(fragmentElement.Parent is C1Block)
        {
          return ((C1Block)fragmentElement.Parent).LineSpacing;
        }

        return 1;
      }
    }

    public double Height
    {
      get
      {
        if (_dirtyHeight)
        {
          _dirtyHeight = false;
          UpdateHeightAndBaseline();
        }
        return _height;
      }
    }

    /// <summary>
    /// A line whose only fragment has empty text but a nonzero TotalWidth keeps its plain Height.
    /// Any other line is scaled, so Height 20 with spacing 1.5 gives 30.
    /// </summary>
    internal double CalculateHeightWithLineHeight()
    {
      if(Fragments.Count() == 1 && Fragments.First().Text == "" && TotalWidth > 0)
      {
        return Height;
      }
      return Height * LineSpacing;
    }

    /// <summary>
    /// The parent element's font size times its font family's x-height ratio; Middle and Super
    /// alignment use it.
    /// </summary>
    public double XHeight
    {
      get
      {
        var elem = Parent.Element;
        return elem.FontSize * TextHelper.GetFontFamilyInfo(elem.FontFamilyCode).XHeight;
      }
    }

    public double Baseline
    {
      get
      {
        if (_dirtyHeight)
        {
          _dirtyHeight = false;
          UpdateHeightAndBaseline();
        }
        return _baseline;
      }
    }

    internal C1TextPointer Start { get; set; }
    internal C1TextPointer End { get; set; }

    /// <summary>
    /// Looks at the first BeldaTor found among the start element's parents plus the element itself.
    /// Returns true when that document's RichTextBox FlowDirection differs from its
    /// LastFlowDirection.
    /// </summary>
    internal bool NeedsRefreshLayout
    {
      get
      {
        var parents = Start.Element.GetParents();
        parents.Add(Start.Element);
        var document = parents.FirstOrDefault(p => p is BeldaTor) as BeldaTor;

        if (document != null && document.RichTextBox != null && document.RichTextBox.FlowDirection != document.RichTextBox.LastFlowDirection)
        {
          return true;
        }

        return false;
      }
    }

    internal bool HasWhitespace
    {
      get
      {
        if (_hasWhitespace != null)
        {
          return (bool)_hasWhitespace;
        }

        _hasWhitespace = Fragments.Where(frag => frag.Whitespace).Any();
        return (bool)_hasWhitespace;
      }

      set
      {
        _hasWhitespace = value;
      }
    }


    internal bool HasJapaneseCharacter { get; set; }

    /// <summary>
    /// When the stored generation has no Transform, the method returns without moving fragments or
    /// changing the stored generation. Otherwise each fragment is repositioned by that generation,
    /// and the line then records the document's latest generation.
    /// </summary>
    internal void UpdateFragments()
    {
      if (_fragmentsGeneration.Transform == null)
      {
        return;
      }
      foreach (var fragment in _fragments)
      {
        fragment.UpdatePosition(_fragmentsGeneration);
      }
      _fragmentsGeneration = Parent.ViewManager.Document.LastGeneration;
    }

    /// <summary>
    /// When the line ends just after a '\n', the caret position is one symbol back, before the
    /// newline. This needs at least one fragment, because Last throws on an empty list.
    /// </summary>
    internal C1TextPointer LastCaretPosition
    {
      get
      {
        var end = Fragments.Last().End;
        if (object.Equals(end.PreviousSymbol, '\n'))
        {
          return end.GetPositionAtOffset(-1);
        }

        return end;
      }
    }

    /// <summary>
    /// A line that starts on a '\n' puts its first caret position one symbol forward. This also
    /// needs at least one fragment.
    /// </summary>
    internal C1TextPointer FirstCaretPosition
    {
      get
      {
        var start = Fragments.First().Start;
        if (object.Equals(start.Symbol, '\n'))
        {
          return start.GetPositionAtOffset(1);
        }
        return start;
      }
    }

    /// <summary>
    /// TotalWidth counts every fragment, but Width moves up to TotalWidth only for a non-whitespace
    /// or tab fragment, so trailing spaces are excluded. Example: "ab"(20) then a space(5) gives
    /// TotalWidth 25 and Width 20; adding "c"(10) makes both 35.
    /// </summary>
    internal void Add(C1LineFragment fragment)
    {
      _fragments.Add(fragment);
      fragment.Parent = this;
      TotalWidth += fragment.Width;
      if (!fragment.Whitespace || fragment.Tab)
      {
        Width = TotalWidth;
      }
      _dirtyHeight = true;
      _dirtyPunctuationWidth = true;
    }

    /// <summary>
    /// Drops every fragment from start onward and undoes their views' relative origin. It then
    /// rebuilds Width by subtracting the trailing whitespace fragments that remain.
    /// </summary>
    private void Remove(int start)
    {
      for (var i = start; i < _fragments.Count; i++)
      {
        TotalWidth -= _fragments[i].Width;
        _fragments[i].View.UndoRelativeOrigin();
      }
      Width = TotalWidth;
      _fragments.RemoveRange(start, _fragments.Count - start);
      for (var i = _fragments.Count - 1; i >= 0; i--)
      {
        if (!_fragments[i].Whitespace)
        {
          break;
        }
        Width -= _fragments[i].Width;
      }
      _dirtyHeight = true;
      _dirtyPunctuationWidth = true;
    }

    /// <summary>
    /// Truncates the fragment at index and subtracts the width lost from TotalWidth, and also from
    /// Width unless the fragment is whitespace. Example: 50 shrinking to 30 removes 20. Height is
    /// not marked dirty here.
    /// </summary>
    private void BreakFragment(C1LineFragment fragment, int index)
    {
      double width = fragment.Width;
      fragment.Remove(index);
      this.TotalWidth -= width - fragment.Width;
      if(!fragment.Whitespace)
      {
        Width -= width - fragment.Width;
      }
      _dirtyPunctuationWidth = true;
    }

    /// <summary>
    /// Shortens the line by one break step and returns whether anything was removed. Without
    /// Japanese characters, it scans from the last fragment backward, first inside each run and
    /// then at the boundary with the previous fragment. If that finds nothing, or the line has
    /// Japanese characters, it falls back to removing the last symbol or the last one-symbol
    /// fragment.
    /// </summary>
    internal bool Break()
    {
      if(!HasJapaneseCharacter)
      {
        for (var i = _fragments.Count - 1; i >= 0; i--)
        {
          var fragment = _fragments[i];
          if (fragment.Element is C1Run)
          {
            var element = fragment.Element as C1Run;
            // j runs from End-1 down to Start+1, so boundaries at a fragment's edges are left to
            // the fragment-pair check below. The pair tested is Text[j-1] and Text[j]. Later
            // fragments are removed first, then this fragment is cut at j.
            for (var j = fragment.End.Offset - 1; j > fragment.Start.Offset; j--)
            {
              if (IsLineBreakOpportunity(element.Text[j - 1], element.Text[j]))
              {
                Remove(i + 1);
                BreakFragment(fragment, j);
                return true;
              }
            }
          }

          var previous = i - 1;
          // Zero-length, zero-width fragments are skipped so they do not hide the boundary with
          // real content.
          while (previous >= 0 && _fragments[previous].Length == 0 && _fragments[previous].Width == 0)
          {
            previous--;
          }
          if (previous >= 0 && IsLineBreakOpportunity(_fragments[previous], fragment))
          {
            Remove(i);
            return true;
          }
        }
      }

      {
        var lastFragment = _fragments[_fragments.Count - 1];
        // The fallback needs more than one fragment or a last fragment longer than one symbol. It
        // also needs the last fragment not to be NoBreakBefore and the fragment before it not to
        // be NoBreakAfter; otherwise Break returns false.
        if ((_fragments.Count > 1 || (lastFragment.End.Offset - lastFragment.Start.Offset) > 1) && !lastFragment.NoBreakBefore
          && (_fragments.Count <= 1 || !_fragments[_fragments.Count - 2].NoBreakAfter))
        {
          // A last fragment of one symbol is dropped whole; a longer one loses only its final
          // symbol.
          if (lastFragment.End.Offset <= lastFragment.Start.Offset + 1)
          {
            Remove(_fragments.Count - 1);
            return true;
          }

          BreakFragment(lastFragment, lastFragment.End.Offset - 1);

          if (lastFragment.End.Symbol is char && (char)lastFragment.End.Symbol == '\u0E33')
          {
            BreakFragment(lastFragment, C1RichTextBox.GetSpecialLanguageStartPoint(lastFragment.End, LogicalDirection.Backward).Offset);
          }

          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Skips trailing whitespace, then sums the width of everything to its left. Stretchable
    /// whitespace (non-fixed, positive width) is collected only to the right of the rightmost tab.
    /// Example: AvailableWidth 300, summed width 270 and three spaces give each space +10. Marking
    /// them FixedWidth makes a repeat call leave them alone.
    /// </summary>
    internal void Justify()
    {
      var i = _fragments.Count - 1;
      while (i >= 0 && _fragments[i].Whitespace)
      {
        i--;
      }
      var whitespaces = new List<C1LineFragment>();
      var totalWidth = 0d;
      var tabEncountered = false;
      for (; i >= 0; i--)
      {
        var fragment = _fragments[i];
        totalWidth += fragment.Width;
        if (!tabEncountered && fragment.Whitespace && !fragment.FixedWidth && fragment.Width > 0)
        {
          tabEncountered = tabEncountered || fragment.Tab;
          if (!tabEncountered)
          {
            whitespaces.Add(fragment);
          }
        }
      }
      if (whitespaces.Count == 0)
      {
        return;
      }

      var additionalWidth = (AvailableWidth - totalWidth) / whitespaces.Count;
      foreach (var frag in whitespaces)
      {
        frag.Width += additionalWidth;
        frag.FixedWidth = true;
      }
    }

    internal void CleanPaint()
    {
      DeferredText.Clear();
    }

    /// <summary>
    /// Finds the fragment whose Left to Left+FinalWidth range holds the x value. For right-to-left
    /// lines, x is first mirrored as TotalWidth - x - PunctuationWidth. An index out of range, or a
    /// y outside the fragment, falls back to the parent element. A table resolves through its first
    /// child view.
    /// </summary>
    internal C1TextElement GetElementFromPoint(Point point)
    {
      if (_fragments.Count == 0)
      {
        return Parent.Element;
      }

      var fragmentIndex = Algorithms.FindValue(_fragments, f => f.Left, f => f.Left + f.FinalWidth, IsRTL ? (TotalWidth - point.X - PunctuationWidth) : point.X);
      if (fragmentIndex < 0 || fragmentIndex >= _fragments.Count)
      {
        return Parent.Element;
      }
      var fragment = _fragments[fragmentIndex];
      if (point.Y >= fragment.Top && point.Y <= fragment.Top + fragment.Height)
      {
        var view = Parent.ViewManager.GetView(fragment.Element);
        if (view != null && fragment.Element is C1Table)
        {
          view = view.Children.FirstOrDefault();
        }
        if (view == null)
        {
          return fragment.Element;
        }
        return view.GetElementFromPoint(point);
      }

      return Parent.Element;
    }

    /// <summary>
    /// rtl is true when the first run starts with an Arabic or Hebrew character. When exactly one
    /// of rtl and IsRTL holds, fragments are walked from the right edge Left+Width. Otherwise they
    /// are walked from Left: with widths 40 and 60 and x 70, the second fragment matches and
    /// FindClosest gets 30.
    /// </summary>
    internal C1TextPointer GetPositionFromPoint(Point point)
    {
      var rtl = false;
      if (Fragments.Any())
      {
        var firstAlemment = Fragments.ElementAt(0).Element;
        var textFirstAlemment = firstAlemment as C1Run;

        if (textFirstAlemment != null)
        {
          var strText = textFirstAlemment.Text;
          if (strText.Length > 0)
          {
            rtl |= TextHelper.IsArabicCharacter(strText[0]);
            rtl |= TextHelper.IsHebrewCharacter(strText[0]);
          }
        }
      }

      if (rtl ^ IsRTL)
      {
        var fragmentRight = Left + Width;
        foreach (var fragment in Fragments)
        {
          if (fragmentRight - fragment.Width <= point.X || fragment == Fragments.Last())
          {
            if (fragment.Element is C1Run)
            {
              if (fragmentRight - fragment.Width > point.X)
              {
                return FirstCaretPosition;
              }

              var rightPoint = FindClosest((C1Run)fragment.Element, fragmentRight - point.X, fragment.Start.Offset, fragment.End.Offset);
              // Clamped so a point beyond the line start never returns a position before
              // FirstCaretPosition.
              return rightPoint < FirstCaretPosition ? FirstCaretPosition : rightPoint;
            }

            return Parent.ViewManager.GetView(fragment.Element).GetPositionFromPoint(point);
          }
          fragmentRight -= fragment.Width;
        }

        return FirstCaretPosition;
      }

      var fragmentLeft = Left;
      C1LineFragment prevFragment = null;
      foreach (var fragment in Fragments)
      {
        if (fragment.Width + fragmentLeft >= point.X || fragment == Fragments.Last())
        {
          var run = fragment.Element as C1Run;
          if (run != null)
          {
            if (fragment.Width + fragmentLeft < point.X)
            {
              return LastCaretPosition;
            }

            // Inside a hyperlink, a point in the left half of the fragment's first character
            // returns the previous fragment's End instead of a position in this run.
            if (run.GetClosestParent(p => p is C1Hyperlink) != null && prevFragment != null && point.X < fragmentLeft + TextHelper.Measure(run, fragment, 0, 1) / 2)
            {
              return prevFragment.End;
            }

            var leftPoint = FindClosest(run, point.X - fragmentLeft, fragment.Start.Offset, fragment.End.Offset);
            return leftPoint > LastCaretPosition ? LastCaretPosition : leftPoint;
          }

          return Parent.ViewManager.GetView(fragment.Element).GetPositionFromPoint(point);
        }
        fragmentLeft += fragment.Width;
        prevFragment = fragment;
      }

      return LastCaretPosition;
    }

    /// <summary>
    /// Returns the first fragment whose End is at or after the position; a position past every
    /// fragment maps to the last one.
    /// </summary>
    internal C1LineFragment FindFragment(C1TextPointer position)
    {
      return Fragments.FirstOrDefault(f => position <= f.End) ?? Fragments.Last();
    }

    /// <summary>
    /// The ascent is kept in _baseline and the descent in _height - _baseline, and each fragment
    /// can enlarge either. Example with Baseline alignment: A (height 20, baseline 15) then B (30,
    /// 24) gives baseline 24, descent max(5,6)=6 and height 30. A positive offset lowers a fragment
    /// (Sub, by its own descent) and a negative one raises it (Super, by XHeight).
    /// </summary>
    private void UpdateHeightAndBaseline()
    {
      _height = _baseline = 0;
      Action<C1LineFragment, double> updateWithBaseline = (fragment, offset) =>
      {
        var oldBaseline = Math.Max(_baseline, fragment.Baseline - offset);
        _height = oldBaseline + Math.Max(_height - _baseline, fragment.Height - fragment.Baseline + offset);
        _baseline = oldBaseline;
      };
      foreach (var fragment in Fragments)
      {
        if (fragment.Element.VerticalAlignment == C1VerticalAlignment.Baseline)
        {
          updateWithBaseline(fragment, 0);
          continue;
        }
        if (fragment.Element.VerticalAlignment == C1VerticalAlignment.Bottom)
        {
          // Bottom-aligned fragments push both baseline and height down by however much they
          // exceed the current height. Top-aligned ones only raise the height.
          var diff = Math.Max(fragment.Height - _height, 0);
          _baseline += diff;
          _height += diff;
          continue;
        }
        if (fragment.Element.VerticalAlignment == C1VerticalAlignment.Top)
        {
          _height = Math.Max(_height, fragment.Height);
          continue;
        }

        if (fragment.Element.VerticalAlignment == C1VerticalAlignment.Middle)
        {
          var xHeight = XHeight;
          // Middle centers the fragment on a point half an XHeight above the baseline.
          var oldBaseline = Math.Max(_baseline, fragment.Height / 2 + xHeight / 2);
          _height = oldBaseline + Math.Max(_height - _baseline, fragment.Height / 2 - xHeight / 2);
          _baseline = oldBaseline;
          continue;
        }

        if (fragment.Element.VerticalAlignment == C1VerticalAlignment.Sub)
        {
          updateWithBaseline(fragment, fragment.Height - fragment.Baseline);
          continue;
        }

        if (fragment.Element.VerticalAlignment == C1VerticalAlignment.Super)
        {
          updateWithBaseline(fragment, - XHeight);
          continue;
        }
      }

      _height = Math.Ceiling(_height);
    }

    /// <summary>
    /// Measures the trailing non-alphanumeric text at the line's end. Fragments with no letter or
    /// digit add their whole width and the scan continues leftward. The first fragment that has one
    /// adds only the measured text after its last letter or digit, so "end.)" measures ".)".
    /// LastOrDefault returning char.MinValue marks "none found".
    /// </summary>
    private void UpdatePunctuationWidth()
    {
      _punctuationWidth = 0;

      C1LineFragment fragment = null;
      string text = null;

      for (int ii = _fragments.Count - 1; ii > -1; ii--)
      {
        fragment = _fragments[ii];
        text = fragment.Text;

        char lastLetterChar = text.LastOrDefault((char c) => { return Char.IsLetter(c) || Char.IsNumber(c); });

        if (lastLetterChar == char.MinValue)
        {
          _punctuationWidth += fragment.Width;
          continue;
        }

        int punctCount = text.LastIndexOf(lastLetterChar);

        if (punctCount == text.Length - 1)
        {
          break;
        }

        _punctuationWidth += TextHelper.Measure(text.Substring(punctCount + 1), fragment.FontFamily, fragment.FontWeight, fragment.FontStyle, fragment.FontSize).Width;
        break;
      }

      return;
    }

    private static bool IsLineBreakOpportunity(char a, char b)
    {
      var unicodeCategoryA = char.GetUnicodeCategory(a);
      var unicodeCategoryB = char.GetUnicodeCategory(b);

      // break after space or dash (unless followed by such or CJKV), after close punctuation, before open punctuation
      return (unicodeCategoryA == UnicodeCategory.SpaceSeparator && unicodeCategoryB != UnicodeCategory.SpaceSeparator
        && unicodeCategoryB != UnicodeCategory.ClosePunctuation && !TextHelper.IsCJKV(b))
        || (unicodeCategoryA == UnicodeCategory.DashPunctuation && unicodeCategoryB != UnicodeCategory.DashPunctuation
        && !TextHelper.IsCJKV(b))
        || unicodeCategoryA == UnicodeCategory.ClosePunctuation
        || unicodeCategoryB == UnicodeCategory.OpenPunctuation
        ;
    }

    /// <summary>
    /// Returns false when either side forbids a break, and true when either fragment is not a run
    /// or is empty. Otherwise it tests the last character of the first fragment against the first
    /// character of the second.
    /// </summary>
    internal static bool IsLineBreakOpportunity(C1LineFragment fragment1, C1LineFragment fragment2)
    {
      if (fragment1.NoBreakAfter || fragment2.NoBreakBefore)
      {
        return false;
      }

      var run1 = fragment1.Element as C1Run;
      var run2 = fragment2.Element as C1Run;
      return run1 == null || run2 == null || fragment1.Length == 0 || fragment2.Length == 0 || IsLineBreakOpportunity(run1.Text[fragment1.StartOffset + fragment1.Length - 1], run2.Text[fragment2.StartOffset]);
    }

    /// <summary>
    /// Walks the characters, subtracting half widths, to find the nearest character boundary; each
    /// character is measured with its neighbours in the run's single font. Example with 10-wide
    /// characters and point 14: 14-5=9, then 9-10=-1 stops the loop. This returns start+1 with
    /// direction Forward, because the overshoot of 1 is within the last half width of 5.
    /// </summary>
    private static C1TextPointer FindClosest(C1Run run, double point, int start, int end)
    {
      if (end == start || point <= 0)
      {
        return new C1TextPointer(run, start);
      }


      uint firstFont = TextHelper.PackFont(run.FontFamilyCode, run.FontWeightCode, run.FontStyleCode);
      double firstFontSize = run.FontSize;

      double lastWidth = TextHelper.Measure(run.Text[start], start - 1 >= 0 ? run.Text[start - 1] : '\0', start + 1 < run.Text.Length ? run.Text[start + 1] : '\0', firstFont, firstFontSize) / 2;
      point -= lastWidth;

      var i = start + 1;

      while (i < end && point >= 0)
      {
        var charWidth = TextHelper.Measure(run.Text[i], i - 1 >= 0 ? run.Text[i - 1] : '\0', i + 1 < run.Text.Length ? run.Text[i + 1] : '\0', firstFont, firstFontSize) / 2;
        point -= charWidth + lastWidth;

        lastWidth = charWidth;
        i++;
      }

      return new C1TextPointer(run, point >= 0 ? i : i - 1, point < 0 && -point <= lastWidth ? LogicalDirection.Forward : LogicalDirection.Backward);
    }

    /// <summary>
    /// Uses the same document lookup as NeedsRefreshLayout. True only when that RichTextBox's
    /// FlowDirection is RightToLeft.
    /// </summary>
    internal bool IsRTL
    {
      get
      {
        var parents = Start.Element.GetParents();
        parents.Add(Start.Element);
        var document = parents.FirstOrDefault(p => p is BeldaTor) as BeldaTor;

        if (document != null && document.RichTextBox != null && document.RichTextBox.FlowDirection == System.Windows.FlowDirection.RightToLeft)
        {
          return true;
        }

        return false;
      }
    }
  }
}
