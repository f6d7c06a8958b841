#nullable enable
using System.Linq;

namespace C1.WPF.Accordion
{
  /// <summary>
  /// Specifies the direction in which the ExpandableItem will expand.
  /// </summary>
  public enum ExpandDirection
  {
    /// <summary>
    /// The content is expanded downwards.
    /// </summary>
    Down,

    /// <summary>
    /// The content is expanded upwards.
    /// </summary>
    Up,

    /// <summary>
    /// The content is expanded towards the left.
    /// </summary>
    Left,

    /// <summary>
    /// The content is expanded towards the right.
    /// </summary>
    Right
  }

  /// <summary>
  /// Specifies the alignment of the expand icon in relation to the header.
  /// </summary>
  public enum ExpanderIconAlignment
  {
    /// <summary>
    /// The icon sits before the header and selects the IconLeft visual state.
    /// </summary>
    Left,
    /// <summary>
    /// The icon sits after the header. This is the default, and the IconRight state is used for any
    /// value other than Left.
    /// </summary>
    Right
  }

  /// <summary>
  /// Specifies the expandMode for the ExpandableItem.
  /// </summary>
  public enum ExpandMode
  {
    /// <summary>
    /// If a group is expanded and another is clicked, the clicked group is expanded and the current group is collapsed to keep to prevent multiple groupes from expanding
    /// </summary>
    One,

    /// <summary>
    /// A clicked group won't collapse if it is clicked while it's already expanded or other groups are expanded
    /// </summary>
    Any,

    /// <summary>
    /// Clicked groups are expanded or collapsed like a CollapsibleGroup for its default template
    /// </summary>
    Collapsible
  }
}
