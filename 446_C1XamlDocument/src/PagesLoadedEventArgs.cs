/*
 * Reports a run of loaded pages by start index and count; the one-argument constructor stands for
 * a single page.
 */
using System;

namespace C1.Xaml.Document
{
  public partial class PagesLoadedEventArgs : EventArgs
  {
    private int _startIndex;
    private int _count;

    public PagesLoadedEventArgs(int startIndex)
      : this(startIndex, 1)
    {
    }

    public PagesLoadedEventArgs(int startIndex, int count)
    {
      _startIndex = startIndex;
      _count = count;
    }

    public int StartIndex
    {
      get { return _startIndex; }
    }

    public int Count
    {
      get { return _count; }
    }
  }
}
