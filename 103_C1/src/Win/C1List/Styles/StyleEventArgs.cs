/*
 * Carries the AttributeFlags value that an event reports.
 */
using System;

namespace C1.Win.C1List.Styles
{
  internal class StyleEventArgs : EventArgs
  {
    internal AttributeFlags prop;

    internal StyleEventArgs(AttributeFlags e): base()
    {
      this.prop = e;
    }
  }
}
