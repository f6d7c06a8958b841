/*
 * Declares the library's option enumerations: most are public, ScrollingDirection is internal, and
 * each holds only named values with no logic. Apart from SelectedItemOptions, each lists mutually
 * exclusive choices numbered from zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Windows.Browser;

namespace C1.Silverlight
{
  public enum MaskFormat
  {
    IncludePrompt,
    IncludeLiterals,
    IncludePromptAndLiterals,
    ExcludePromptAndLiterals
  }

  public enum PinMode
  {
    Unpinned,
    Pinned
  }

  public enum RangeValidationMode
  {
    Always,
    AlwaysTruncate,
    OnLostFocus
  }

  internal enum ScrollingDirection
  {
    None,
    Up,
    Down
  }

  public enum SelectOnFocusCondition
  {
    Never,
    Always,
    OnDefaultSelection
  }

  /// <summary>
  /// Flags lets these values be combined bitwise: None is 0, Header is 1, Icon is 2, and All is
  /// Header | Icon, which is 3.
  /// </summary>
  [Flags]
  public enum SelectedItemOptions
  {
    None    = 0x00000000,
    Header  = 0x00000001,
    Icon    = 0x00000002,
    All     = Header | Icon
  }

  public enum UnselectedContentMode
  {
    OutsideVisualTree, Collapsed
  }

  public enum ValidationState
  {
    Valid, InvalidFocused, InvalidUnfocused
  }

  public enum ZoomMode
  {
    Disabled, Enabled
  }
}
