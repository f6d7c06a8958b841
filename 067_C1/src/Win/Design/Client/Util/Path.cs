using System.Windows.Forms;

namespace C1.Win.Design.Client.Util
{
using SW = System.Windows;
  /// <summary>
  /// Represents the path to an icon image resource.
  /// </summary>
  public class Path
  {
    /// <summary>
    /// the path.
    /// </summary>
    public string Value { get; set; }
    /// <summary>
    /// the name of the path.
    /// </summary>
    public string Name { get; set; }
  }
}
