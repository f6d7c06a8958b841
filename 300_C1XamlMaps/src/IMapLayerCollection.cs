using System.Collections.ObjectModel;
namespace C1.Xaml.Maps
{
  /// <summary>
  /// Represents the collection of <see cref="IMapLayer">IMapLayers</see>.
  /// </summary>
  public sealed class IMapLayerCollection : ObservableCollection<IMapLayer>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IMapLayerCollection"/> class.
    /// </summary>
    public IMapLayerCollection()
    {
    }
  }
}
