using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace C1.WPF.Toolbar
{
  /// <summary>Base class of the <see cref="C1Toolbar"/> control.
  /// </summary>
  [Browsable(false)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class C1ToolbarBase : ItemsControl
  {
    /// <summary>
    /// Gets the items of the underlying ItemsControl.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use ToolbarItems instead.")]
    [Browsable(false)]
    public new ItemCollection Items
    {
      // Hides ItemsControl.Items from public use. It still returns the underlying collection,
      // which C1Toolbar fills from ToolbarItems.
      get { return base.Items; }
    }
  }
}
