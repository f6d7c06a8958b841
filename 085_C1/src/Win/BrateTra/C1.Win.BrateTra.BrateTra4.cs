using System;

namespace C1.Win.BrateTra {
  /// <summary>
  /// Defines the contents to clear from the cells when the grid's <see cref="C1.Win.BrateTra.BrateTra.Clear"/>
  /// method is called.
  /// </summary>
  [Flags()]
  public enum ClearFlags {
    /// <summary>
    /// Clear the grid's content.
    /// </summary>
    Content = 0x01,
    /// <summary>
    /// Clear the grid's style.
    /// </summary>
    Style = 0x02,
    /// <summary>
    /// Clear custom user information.
    /// </summary>
    UserData = 0x04,
    /// <summary>
    /// Can also be used to clear all content, style and user data.
    /// </summary>
    All = 0xFFFF
  }

}
