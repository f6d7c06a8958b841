/*
 * Lays out and paints one text run inside a rich text line. During layout, LayoutInline hands the
 * line to FitText. FitText walks the run's characters, measures them with a packed font code and
 * cuts them into line fragments at whitespace changes, tabs, newlines, style-override boundaries
 * and wrap points. During painting, PaintInlineOverride queues consecutive fragments with matching
 * formatting in line.DeferredText, and PaintDefferedText turns those queues into one TextBlock of
 * Runs plus decoration lines. The three thread-static whitespace fields are shared by all
 * instances on a thread, and let a fixed-width fragment be drawn as a single space whose font size
 * is scaled to the wanted width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.Foundation;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Text;
using C1.Xaml.RichTextBox.Documents;
using Extensions = C1.Xaml.Extensions;

namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Represents a contiguous region of content with the same formatting properties.
  /// </summary>
  public class C1RunView : C1SpanView
  {
    [ThreadStatic]
    static FontFamily whitespaceFont;
    [ThreadStatic]
    static uint whitespaceFontPack;
    [ThreadStatic]
    static double whitespaceRatio;
    /// <summary>
    /// Initializes a new instance of the <see cref="C1RunView"/> class.
    /// </summary>
    /// <param name="viewManager"><see cref="C1RichTextViewManager"/> object managing this instance.</param>
    /// <param name="element"><see cref="C1.Xaml.RichTextBox.Documents.C1TextElement"/> associated with this instance.</param>
    public C1RunView(C1RichTextViewManager viewManager, C1TextElement element) : base(viewManager, element)
    {
      // ThreadStatic fields start null on every thread, so this set-up runs once per thread that
      // constructs a view, not once per process.
      if (whitespaceFont == null)
      {
        whitespaceFont = new FontFamily("Segoe UI");
        whitespaceFontPack = TextHelper.PackFont(TextHelper.EncodeFamily(whitespaceFont), TextHelper.EncodeWeight(FontWeights.Normal), TextHelper.EncodeStyle(FontStyle.Normal));
        // Font size per unit of space width: if a space at size 10 measures 2.5, the ratio is 4,
        // so a space drawn at size 4 × w comes out w wide.
        whitespaceRatio = 10 / TextHelper.Measure(' ', default(char), default(char), whitespaceFontPack, 10);
      }
    }

    /// <summary>
    /// Returns where layout of the following content should resume, after adding this run's
    /// fragments to the line.
    /// </summary>
    internal override C1TextPointer LayoutInline(C1Line line, C1TextPointer position, LayoutContext context)
    {
      C1Run run = position.Element as C1Run;

      // The position lies in another element, so this view adds nothing and layout resumes at this
      // run's end.
      if (run != Element)
        return Element.ContentEnd;

      base.LayoutInline(line, position, context);

      if (Element.IsCollapsed)
        return Element.ContentEnd.GetPositionAtOffset(1);

      // FitText stops either when the line is full or at the end of the text, and returns the
      // pointer where it stopped.
      position = FitText(line, run, position.Offset, context);
      base.LayoutInline(line, position, context);

      if (position == Element.ContentEnd)
        return Element.ContentEnd.GetPositionAtOffset(1);

      return position;
    }

    /// <summary>
    /// Each pass of the outer loop builds one fragment, starting at offset. It keeps going while
    /// the line has room or the previous fragment forbids a break, and stops on a forced break or
    /// at the end of the text.
    /// </summary>
    private C1TextPointer FitText(C1Line line, C1Run run, int offset, LayoutContext context)
    {
      uint pack = TextHelper.PackFont(run.FontFamilyCode, run.FontWeightCode, run.FontStyleCode);
      double fontSize = run.FontSize;
      double spaceWidth = TextHelper.Measure(' ', default(char), default(char), pack, fontSize);

      C1TextElementStyle override_ = null;

      // Without a presenter both flags are false, and an overflowing fragment is then cut right
      // after the character that overflowed.
      var presenter = context.ViewManager.Presenters.LastOrDefault()?.Instance;
      bool wrapWord = presenter?.contentTextWrapping == TextWrapping.WrapWholeWords;
      bool wrapCharacter = presenter?.contentTextWrapping == TextWrapping.Wrap;

      var lastFragment = line.Fragments.LastOrDefault();
      // A fragment marked NoBreakAfter forces at least one more pass even when the line is already
      // full.
      bool noBreakAfter = lastFragment != null && lastFragment.NoBreakAfter;

      while ((line.Width < line.AvailableWidth || noBreakAfter) && !line.ForceBreak)
      {
        noBreakAfter = false;

        C1TextPointer position;
        C1TextElementStyle styleOverride;
        // position receives the next point where the style override changes. It bounds this
        // fragment so that one fragment never mixes two overrides.
        context.NextStyleOverride(new C1TextPointer(run, offset), out position, out styleOverride);

        // Computed once per fragment, so the overflow test below compares only this fragment's
        // growing width against it.
        double remainingWidth = line.AvailableWidth - line.TotalWidth;
        C1LineFragment fragment = new C1LineFragment(this)
        {
          StartOffset = offset,
          Whitespace = offset >= run.Text.Length || Char.IsWhiteSpace(run.Text[offset]),
          StyleOverride = styleOverride
        };

        int breakPosition = -1;

        // a different style override changes the font used for measuring
        if (styleOverride != override_)
        {
          override_ = styleOverride;
          pack = TextHelper.PackFont(fragment.FontFamilyCode, fragment.FontWeightCode, fragment.FontStyleCode);
          fontSize = fragment.FontSize;
          spaceWidth = TextHelper.Measure(' ', default(char), default(char), pack, fontSize);
        }

        // If the next override change is inside this run, the fragment stops there; otherwise it
        // may run to the end of the text.
        int limit = position.Element == run ? position.Offset : run.Text.Length;

        while (offset < limit)
        {
          char c = run.Text[offset];
          bool isJc = c.IsJapaneseCharacter();

          if (c == '\n')
          {
            // A newline that is not first ends the current fragment, so it always starts a
            // fragment of its own in the next pass.
            if (offset != fragment.StartOffset)
              break;

            offset++;
            // The newline is counted as one space wide, is fixed-width and forces the line to end
            // after it.
            fragment.Width += spaceWidth;
            line.ForceBreak = true;
            fragment.Whitespace = fragment.FixedWidth = true;

            break;
          }

          if (c == '\t')
          {
            if (offset != fragment.StartOffset)
              break;

            // Tab width is a multiple of the current space width, e.g. spaceWidth 4 and TabSize 4
            // give 16.
            double width = spaceWidth * ViewManager.TabSize;

            fragment.Width = width;
            fragment.Tab = true;
            fragment.Whitespace = true;
            fragment.FixedWidth = true;
            offset++;

            break;
          }

          // unwanted whitespace run(whitespace followed by non-whitespace) is not supposed to appear.
          if (Char.IsWhiteSpace(c) != fragment.Whitespace)
            break;

          // A low surrogate is consumed without being measured and closes the fragment.
          if (Extensions.IsLowSurrogate(c))
          {
            offset++;
            break;
          }

          if (isJc)
          {
            // A Japanese character allows a break right after it, so the fragment can later be cut
            // back to this point.
            breakPosition = offset + 1;
            line.HasJapaneseCharacter = true;
            // break preceded by Japanese char if any
          }

          // Measure extends the running width with the character at offset, starting from the
          // width accumulated so far.
          fragment.Width = TextHelper.Measure(run.Text, pack, fontSize, offset, fragment.Width);

          // Overflow is handled only while room remained when the fragment began. With whole-word
          // wrapping, a cut also needs whitespace already on the line, a Japanese character, or an
          // earlier Japanese break point.
          if (remainingWidth > 0 && fragment.Width > remainingWidth)
            if ((!wrapWord || line.HasWhitespace) || isJc || (breakPosition != -1 && breakPosition < offset))
            {
              if (wrapCharacter || wrapWord)
              {
                if (isJc == false && breakPosition != -1 && breakPosition < offset)
                {
                  // Rewinds to just after the last Japanese character, so the Latin text after it
                  // moves to the next line.
                  offset = breakPosition;
                }
                // if Japanese punctuation (yet not a Japanese char) and preceded by Japanese char,
                // deducmentint offset to move the break position right before the Japanese char.
                if (offset > 0 && c.IsJapanesePunctuation() && run.Text[offset - 1].IsJapaneseCharacter())
                {
                  // Example: punctuation at offset 5 after a Japanese character at 4. The
                  // decrement to 4 and the increment below make the fragment end at 5 instead of
                  // 6. This is skipped when the character at offset 3 is itself punctuation.
                  if (offset > 1)
                  {
                    if (run.Text[offset - 2].IsJapanesePunctuation() == false)
                    {
                      offset--;
                    }
                  }
                  else
                  {
                    offset--;
                  }
                }

                if (line.HasWhitespace && breakPosition == -1)
                {
                  offset = fragment.StartOffset;
                }
              }

              // Takes the overflowing character into this fragment and does not split a high/low
              // surrogate pair.
              offset++;
              if (offset < limit && Char.IsHighSurrogate(run.Text[offset - 1]) && Char.IsLowSurrogate(run.Text[offset]))
                offset++;
              break;
            }

          offset++;
        }

        line.Add(fragment);

        if (fragment.Whitespace)
          line.HasWhitespace = true;

        // Length is set after the fragment is added to the line, because offset is final only
        // here.
        fragment.Length = offset - fragment.StartOffset;

        // For this font the summed per-character widths are replaced by one measurement of the
        // whole substring. Fixed-width fragments (tabs, newlines) keep their set width.
        if (run.FontFamily.Source == "Yu Gothic UI")
        {
          // workaround
          if (fragment.Width > 0 && !fragment.FixedWidth)
          {
            fragment.Width = TextHelper.Measure(run.Text.Substring(fragment.StartOffset, fragment.Length), run.FontFamily, run.FontWeight, run.FontStyle, run.FontSize).Width;
          }
        }

        if (offset >= run.Text.Length)
          break;
      }

      return new C1TextPointer(run, offset);
    }

    internal override void PaintInlineOverride(C1PaintingContext context, C1Line line, int start)
    {
      // Nothing to do when the line's painting is still valid and no relayout is pending.
      if (line.ValidPaint && !line.NeedsRefreshLayout)
        return;

      base.PaintInlineOverride(context, line, start);

      int i = start;
      // Walks fragments from start until one belongs to a different element, so i ends at the
      // first fragment outside this run.
      for (; i < line.Fragments.Count(); i++)
      {
        C1LineFragment fragment = line.Fragments.ElementAt(i);

        if (fragment.Text.Length > 0 && fragment.Whitespace)
          fragment.FixedWidth = true;

        if ((fragment.Element as C1Run) != Element)
          break;

        List<C1LineFragment> last = line.DeferredText.LastOrDefault();
        C1LineFragment first = last?.Last();

        // A fragment joins the last deferred group only when both are baseline-aligned and share
        // font, size, weight, style and foreground, and neither is fixed-width. Otherwise it opens
        // a new group.
        if (first != null && first.VerticalAlignment == C1VerticalAlignment.Baseline && fragment.VerticalAlignment == C1VerticalAlignment.Baseline)
          if (first.FontSize == fragment.FontSize && first.FontWeightCode == fragment.FontWeightCode && first.FontFamilyCode == fragment.FontFamilyCode && first.FontStyleCode == fragment.FontStyleCode
              && first.Foreground == fragment.Foreground && first.FixedWidth == false && fragment.FixedWidth == false)
          {
            last.Add(fragment);
          }
          else
          {
            line.DeferredText.Add(new List<C1LineFragment>() { fragment });
          }

        else
        {
          // A non-baseline fragment cannot share a TextBlock with the pending groups, so those are
          // painted first.
          PaintDefferedText(context, line);
          line.DeferredText.Add(new List<C1LineFragment>() { fragment });
        }
      }

      // On relayout, old decoration lines are removed and redrawn from the queued groups, split
      // into runs of equal TextDecorations.
      if (line.NeedsRefreshLayout && line.Canvas.Children.Count > 0)
      {
        foreach (Windows.UI.Xaml.Shapes.Line decorations in line.Canvas.Children.OfType<Windows.UI.Xaml.Shapes.Line>().ToList())
        {
          line.Canvas.Children.Remove(decorations);
        }

        foreach (var set in line.DeferredText)
        {
          foreach (var sequence in set.GroupSequences((c1, c2) => { return c1.TextDecorations == c2.TextDecorations; }).ToList())
          {
            DrawTextDecorations(context, line, sequence);
          }
        }
      }
      else
      {
        // Flushes only when no run follows, so a following run view can add to the same queued
        // groups.
        if (i >= line.Fragments.Count() || !(line.Fragments.ElementAt(i).Element is C1Run))
          PaintDefferedText(context, line);
      }
    }

    /// <summary>
    /// Paints all queued groups as one TextBlock at the first fragment's position, then empties the
    /// queue.
    /// </summary>
    private void PaintDefferedText(C1PaintingContext context, C1Line line)
    {
      if (line.DeferredText.Count == 0)
        return;

      C1LineFragment fragment = line.DeferredText.First().First();

      TextBlock textBlock = new TextBlock();
      // The throwaway TextBlock only supplies the default FontFamily. The line height is the first
      // fragment's height, rounded down.
      textBlock = TextHelper.CreateTextBlock(null, textBlock.FontFamily, FontWeights.Normal, FontStyle.Normal,
                                                     null, LineStackingStrategy.BlockLineHeight, (Math.Floor(fragment.Height)));
      Typography.SetKerning(textBlock, false);

      foreach (var fragments in line.DeferredText)
      {
        C1LineFragment first = fragments.First();
        if (!first.FixedWidth)
          textBlock.Inlines.Add(new Run()
          {
            FontSize = first.FontSize,
            FontWeight = first.FontWeight,
            FontFamily = first.FontFamily,
            FontStyle = first.FontStyle,
            Foreground = first.Foreground,
            Text = Aggregate(fragments)
          });

        else if (first.Width > 0)
          textBlock.Inlines.Add(new Run()
          {
            FontFamily = whitespaceFont,
            FontWeight = FontWeights.Normal,
            FontStyle = FontStyle.Normal,
            FontSize = first.Width * whitespaceRatio,
            Text = " "
          });

        foreach (var sequence in fragments.GroupSequences((c1, c2) => { return c1.TextDecorations == c2.TextDecorations; }).ToList())
        {
          DrawTextDecorations(context, line, sequence);
        }
      }

      context.PaintInline(line, fragment.RelativeLeft, fragment.RelativeTop, C1PaintLayer.Text, textBlock);

      line.DeferredText.Clear();
    }

    private static string Aggregate(IEnumerable<C1LineFragment> fragments)
    {
      StringBuilder builder = new StringBuilder();

      foreach (C1LineFragment c in fragments)
      {
        string text = c.Text;
        builder.Append(text);
      }

      return builder.ToString();
    }

    /// <summary>
    /// Draws one Line shape per decoration, across the summed width of fragmentRun, using the first
    /// fragment's font, foreground and position.
    /// </summary>
    private static void DrawTextDecorations(C1PaintingContext context, C1Line line, IEnumerable<C1LineFragment> fragmentRun)
    {
      C1LineFragment fragment = fragmentRun.First();
      C1TextDecorationCollection ds = fragment.TextDecorations;

      if (ds == null)
        return;

      double left = fragment.RelativeLeft;
      // width of all this fragments
      double width = fragmentRun.Aggregate(0.0, (acc, f) => { return acc + f.Width; });
      double UnderlineThicknessMultiplier = 0.15;

      // Turns a length into pixels: Font units scale by font size, Line units by the parent's
      // height, others pass through. E.g. 0.1 Font at size 20 is 2.
      Func<double, C1TextDecorationUnit, double> relative = (length, unit) =>
      {
        switch (unit)
        {
          case C1TextDecorationUnit.Font:
            return length * fragment.FontSize;
          case C1TextDecorationUnit.Line:
            return length * fragment.Parent.Height;
          default:
            return length;
        }
      };

      foreach (C1TextDecoration d in ds)
      {
        double top = 0.0;

        switch (d.Location)
        {
          // A Line location starts at 0 and relies only on LocationOffset.
          case C1TextDecorationLocation.Line:
            top = 0.0;
            break;
          case C1TextDecorationLocation.Baseline:
            top = fragment.RelativeTop + fragment.Baseline;
            break;
          case C1TextDecorationLocation.OverLine:
            top = fragment.RelativeTop;
            break;
          case C1TextDecorationLocation.Strikethrough:
            top = fragment.RelativeTop + fragment.Baseline - (fragment.XHeight / 2.0d);
            break;
          case C1TextDecorationLocation.Underline:
            // Places the underline below the baseline by 0.15 × font size, e.g. 3 pixels at size
            // 20.
            top = fragment.RelativeTop + fragment.Baseline + (fragment.FontSize * UnderlineThicknessMultiplier);
            break;
        }

        top += relative(d.LocationOffset, d.LocationOffsetUnit);

        // Snaps to a half pixel: 10.3 gives Math.Round(9.8) + 0.5 = 10.5, so a 1-pixel stroke
        // covers one whole pixel row.
        top = Math.Round(top - 0.5) + 0.5;

        Windows.UI.Xaml.Shapes.Line all = new Windows.UI.Xaml.Shapes.Line()
        {
          Stroke = fragment.Foreground,
          StrokeThickness = Math.Ceiling(relative(d.Thickness, d.ThicknessUnit)),
          X1 = line.IsRTL ? line.TotalWidth - left - line.PunctuationWidth : left,
          X2 = line.IsRTL ? line.TotalWidth - left - line.PunctuationWidth - width : left + width,
          Y1 = top,
          Y2 = top
        };

        if (d.Style != null)
          all.ApplyStyle(d.Style);

        context.PaintInline(line, 0.0d, 0.0d, C1PaintLayer.Text, all);
      }
    }
  }
}
