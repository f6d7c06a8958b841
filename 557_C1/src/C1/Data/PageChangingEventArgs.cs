using System;
using System.ComponentModel;

namespace C1.Data
{
  // Provides data for the event raised before the current page changes.
  public sealed class PageChangingEventArgs : CancelEventArgs
  {
    public PageChangingEventArgs(Int32 newPageIndex)
    {
      // Handlers may set Cancel to stop the switch to this page.
      NewPageIndex = newPageIndex;
    }

    // Index of the page that is about to become current.
    public Int32 NewPageIndex
    {
      get;
      private set;
    }
  }
}
