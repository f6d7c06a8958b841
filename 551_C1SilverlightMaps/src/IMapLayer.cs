using System;

namespace C1.Silverlight.Maps
{
  /// <summary>
  /// Maps layer interface.
  /// </summary>
  public interface IMapLayer : IDisposable
  {
    /// <summary>
    /// The maps control that this layer is attached to.
    /// </summary>
    C1Maps ParentMaps { get; set; }
  }
}
