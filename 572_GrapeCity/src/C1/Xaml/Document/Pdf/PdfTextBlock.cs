using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;

namespace C1.Xaml.Document.Pdf
{
  internal class PdfTextPageRange : List<PdfTextBlockRange>
  {
    public PdfTextPageRange()
    {
    }

    public PdfTextPageRange(PdfTextBlockRange br)
    {
      Add(br);
    }

  }

  internal abstract class PdfCharBase
  {
    public int Index;
    public int Length;
    public int NextIndex{ get { return Index + Length; }}
    /// <summary>
    /// string is empty, but has size, that can be used for coordinates
    /// </summary>
    public bool Empty;
  }


  internal abstract class PdfTextBlock<T> : List<T>, IPdfTextBlock
    where T : PdfCharBase
  {
    /// <summary>
    /// whole text in block
    /// </summary>
    public string Text;

    /// <summary>
    /// get text copy
    /// </summary>
    public string GetText(int startIndex, int length)
    {
      var beg = this[startIndex].Index;
      var len = this[startIndex].Length;
      // A length of -1 means up to the last char; the text span runs from the first char's Index
      // over the summed char lengths.
      var endIdx = length == -1 ? this.Count - 1 :  startIndex + length - 1;
      for(var i = startIndex + 1; i <= endIdx; i++)
      {
        len += this[i].Length;
      }


      return this.Text.Substring(beg, len);
    }


    /// <summary>
    /// Returns the first char whose start offset is at or past textIndex, or -1 if textIndex is
    /// past every char start.
    /// </summary>
    public int GetCharIndexByTextIndex(int textIndex)
    {
      var charCount = Count;
      var currIdx = 0;
      for(var i = 0; i < charCount; i++)
      {
        if (textIndex <= currIdx)
          return i;
        currIdx += this[i].Length;
      }

      return -1;
    }

    public void FindText(int blockIndex, C1FindTextParams tp, PdfFindTextCallback callback)
    {
      var insts = Utils.FindTextInstances(tp.Text, Text, 0, Text.Length, Int32.MaxValue, true, tp.MatchCase, tp.WholeWord);
      if (insts == null || insts.Count <= 0)
        return;
      for (int i = 0; i < insts.Count; i++)
      {
        var start = insts[i];
        var firstCharIdx = GetCharIndexByTextIndex(start);
        // The last char of the match is the one before the first char that starts at or past the
        // text position just after the match (Count when none does), so a last char spanning
        // several text positions is covered whole.
        var lastCharIdx = GetCharIndexByTextIndex(start + tp.Text.Length);
        lastCharIdx = (lastCharIdx == -1 ? Count : lastCharIdx) - 1;
        var c = GetCoords(firstCharIdx, lastCharIdx - firstCharIdx + 1);

        var found = new PdfFoundPosition();
        found.Before = c.GetCaretBefore();
        found.After = c.GetCaretAfter();
        found.BlockRange = new PdfTextBlockRange() { BlockIndex = blockIndex, StartIndex = firstCharIdx, Length = lastCharIdx - firstCharIdx + 1 };
        Utils.GetNearText(Text, start, tp.Text.Length, out found.NearText, out found.PositionInNearText);
        callback(found);
      }
    }



    /// <summary>
    /// combine blocks to one
    /// </summary>
    public abstract bool Combine(IPdfTextBlock tb);

    /// <summary>
    /// Gets rectangle coordinates in text block area
    /// </summary>
    public abstract C1TextBlockCoords GetCoords(int startIndex, int length);

    public abstract C1TextBlockCoords GetCoords();



    public abstract void GetCharAt(Point pt, out int charIndex, out bool isTraling, out C1CaretCoords before, out C1CaretCoords after);

    /// <summary>
    /// determines if point belongs to some text block
    /// </summary>
    /// <param name="blockIndex">index of text block on page</param>
    /// <param name="fntbi">optional info about nearest block</param>
    public abstract bool HitTest(int blockIndex, Point pt, ref PdfPageTextMap.FindNearestTextBlockInfo fntbi);


    string IPdfTextBlock.Text { get { return Text; } set { Text = value; } }

    void IPdfTextBlock.Add(PdfCharBase c)
    {
      // The cast throws if the char is not the block's own char type.
      Add((T)c);
    }

    public abstract PdfTextBlockType Type { get; }

  }


  internal class PdfRectChar : PdfCharBase
  {
    public double Size;

    public override string ToString()
    {
      return $"{Index}; {Length}; {Size}; {Empty}";
    }
  }
}
