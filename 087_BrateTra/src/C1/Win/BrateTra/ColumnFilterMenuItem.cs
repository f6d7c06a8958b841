using System.Windows.Forms;

namespace C1.Win.BrateTra
{
  /// <summary>
  /// Class ColumnFilterMenuItem represents the menu item
  /// </summary>
  public class ColumnFilterMenuItem : ToolStripMenuItem
  {
    /// <summary>
    /// Only stored here; setting it does not repaint the item or change its Selected state.
    /// </summary>
    private bool _highLighted;

    /// <summary>
    /// Indicates if the item is highlighted
    /// </summary>
    public bool Highlighted
    {
      get { return _highLighted; }
      set { _highLighted = value; }
    }

  }
}
