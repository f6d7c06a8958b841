// Written from their callers (the layer's constructor, IDisposable, its Unloaded handler), which no UWP part holds;
// as the WPF tiles layer (495_C1WPFMaps) does: the layer follows its size and loading, and on disposal lets go of
// its map, source and tile image.
using Windows.UI.Xaml;

namespace C1.Xaml.Maps
{
  public partial class C1MapTilesLayer
  {
    void SetCustomDefaultValues()
    {
      SizeChanged += OnDefaultSizeChanged;
      Unloaded += OnUnloaded;
      Loaded += OnLoaded;
    }

    /// <summary>
    /// Detaches the layer from its map and source and drops its tile image.
    /// </summary>
    public void Dispose()
    {
      var source = Source as C1MultiScaleTileSource;
      if (source != null)
        source.InitializeCompleted -= source_InitializeCompleted;
      if (_maps != null)
      {
        _maps.CenterChanged -= OnCenterChanged;
        _maps.ZoomChanged -= OnZoomChanged;
      }
      if (_c1msi != null)
        _c1msi.TilesLoadProgress -= OnTilesLoadProgress;
      SizeChanged -= OnDefaultSizeChanged;
      SizeChanged -= OnSizeChanged;
      CleanImages();
      if (_elementRoot != null)
        _elementRoot.Children.Clear();
    }
  }
}
