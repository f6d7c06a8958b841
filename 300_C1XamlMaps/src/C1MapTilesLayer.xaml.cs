/*
 * Displays map tiles by hosting a multiscale tile image inside the template's root panel and
 * keeping its viewport in step with a parent map. Setting Source, or the template root becoming
 * available, rebuilds the image through CreateImage. The source is handed to the image only after
 * its initialization completes. Setting ParentMaps subscribes to the map's zoom and center events
 * and to the layer's size event, so each change recomputes the viewport width and origin.
 */
using System;
using System.Collections.Generic;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Foundation;

namespace C1.Xaml.Maps
{
  /// <summary>
  /// Control allows you to display map tiles.
  /// </summary>
  [TemplatePart(Name = RootElementName, Type = typeof(Panel))]
  public partial class C1MapTilesLayer : Control, IRotatableMapLayer
  {
    /// <summary>
    /// Map whose zoom, center and long-lat range drive the tile image; it is assigned through
    /// ParentMaps so that event subscriptions stay paired.
    /// </summary>
    C1Maps _maps;
    /// <summary>
    /// Current tile image; it is disposed and replaced on each rebuild and stays null until both a
    /// Source and the root panel exist.
    /// </summary>
    C1MultiScaleImage _c1msi;
    internal bool _isLoaded;
    internal Panel _elementRoot;
    internal const string RootElementName = "Root";

    /// <summary>
    /// Identifies the <see cref="Source"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
      "Source",
      typeof(MultiScaleTileSource),
      typeof(C1MapTilesLayer),
      new PropertyMetadata(null, OnSourcePropertyChanged));

    private void InitializeRootPart()
    {
      CreateImage();
    }

    /// <summary>
    /// Occurs when one or more tiles loaded (or failed to load).
    /// </summary>
    public event EventHandler<TilesLoadProgressEventArgs> TilesLoadProgress;
    C1Maps IMapLayer.ParentMaps
    {
      get
      {
        return ParentMaps;
      }
      set
      {
        ParentMaps = value;
      }
    }
    internal C1Maps ParentMaps
    {
      get
      {
        return _maps;
      }
      set
      {
        // Detaches from the previous map first, so a layer moved between maps follows only the new one.
        if (_maps != null)
        {
          _maps.ZoomChanged -= OnZoomChanged;
          _maps.CenterChanged -= OnCenterChanged;
          SizeChanged -= OnSizeChanged;
        }
        _maps = value;
        if (_maps != null)
        {
          _maps.ZoomChanged += OnZoomChanged;
          _maps.CenterChanged += OnCenterChanged;
          SizeChanged += OnSizeChanged;
          // The viewport follows the new map at once when the tile image stands; else CreateImage applies it.
          if (_c1msi != null)
            OnZoomChanged();
        }
      }
    }

    /// <summary>
    /// BeginUpdate and EndUpdate bracket viewport changes on the image so that width and origin are
    /// applied as one update; both do nothing while no image exists.
    /// </summary>
    internal void BeginUpdate()
    {
      if (_c1msi != null)
      {
        _c1msi.BeginUpdate();
      }
    }
    internal void EndUpdate()
    {
      if (_c1msi != null)
      {
        _c1msi.EndUpdate();
      }
    }

    #region event handlers
    private void OnCenterChanged(object sender, PropertyChangedEventArgs<Point> e)
    {
      OnCenterChanged();
    }
    private void OnZoomChanged(object sender, PropertyChangedEventArgs<double> e)
    {
      OnZoomChanged();
    }
    /// <summary>
    /// Re-raises the image's progress with this layer as sender, so listeners subscribe to the
    /// layer rather than to the replaceable image.
    /// </summary>
    private void OnTilesLoadProgress(object sender, TilesLoadProgressEventArgs e)
    {
      if (TilesLoadProgress != null)
      {
        TilesLoadProgress(this, e);
      }
    }
    private void OnSourceChanged(MultiScaleTileSource oldValue)
    {
      CreateImage();
    }
    #endregion

    // create tile engine from source. 
    private void CreateImage()
    {
      // With no template root there is nowhere to place the image; InitializeRootPart calls this
      // again once OnApplyTemplate finds the root.
      if (_elementRoot == null)
        return;

      // A null Source empties the panel, so no tiles are shown.
      if (Source == null)
      {
        _elementRoot.Children.Clear();
        return;
      }

      // The previous image is disposed and detached from its source before the new one is built.
      CleanImages();
      C1MultiScaleTileSource eSource = Source as C1MultiScaleTileSource;
      // Any MultiScaleTileSource that is not a C1MultiScaleTileSource throws here.
      if (eSource == null)
      {
        throw new InvalidOperationException("Native tiles mode requires C1MultiScateTileSource as source.");
      }
      _c1msi = new C1MultiScaleImage();
      _c1msi.GetLongLatRange = _maps.GetLongLatRange;
      _c1msi.TilesLoadProgress += OnTilesLoadProgress;
      _elementRoot.Children.Clear();
      _elementRoot.Children.Add(_c1msi);
      if (eSource != null)
      {
        // The image receives the source only in source_InitializeCompleted, after initialization
        // finishes.
        eSource.InitializeCompleted += source_InitializeCompleted;
        eSource.Initialize();
      }
      // Applies the map's current viewport to the new image at once.
      OnZoomChanged();
    }
    private void source_InitializeCompleted(object sender, EventArgs e)
    {
      if (_c1msi != null)
      {
        _c1msi.Source = Source as C1MultiScaleTileSource;
      }
    }

    private void CleanImages()
    {
      if (_c1msi != null)
      {
        _c1msi.Dispose();
        _c1msi.Source = null;
        _c1msi = null;
      }
    }

    // applies the current zoom of the map.
    private void OnZoomChanged()
    {
      // Without a template root, a parent map or a Source there is no image to position.
      if (_elementRoot == null || _maps == null || Source == null)
        return;
      BeginUpdate();
      ViewportWidth = _maps.ViewportWidth;
      OnCenterChanged();
      EndUpdate();
    }

    // sets new image position.
    private void OnCenterChanged()
    {
      if (_elementRoot == null || _maps == null || Source == null)
        return;

      Point pos = _maps.Projection.Project(_maps.Center);
      // The projected center is shifted back by half the viewport to give the top-left origin. For
      // example, with the center projecting to (0.5, 0.5), ViewportWidth 0.5 and an 800 by 400
      // control, the viewport height is 0.5 × 400/800 = 0.25, so the origin is (0.25, 0.375).
      pos.X -= ViewportWidth / 2;
      // A zero ActualWidth, as before layout, would divide by zero, so Y then stays at the
      // projected center.
      if (ActualWidth != 0)
      {
        pos.Y -= ViewportWidth * (ActualHeight / ActualWidth) / 2;
      }
      ViewportOrigin = pos;
    }

    void OnLoaded(object sender, RoutedEventArgs e)
    {
      if (PlatformIndependent.IsInDesignMode(this))
      {
        return;
      }
      if (_c1msi == null)
        CreateImage();

      _maps.Rotate(0.0, _maps.Angle);
    }

    void OnUnloaded(object sender, RoutedEventArgs e)
    {
      Dispose();
    }

    void OnDefaultSizeChanged(object sender, SizeChangedEventArgs e)
    {
      OnCenterChanged();
    }

    void OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
      OnZoomChanged();
    }

    Point ViewportOrigin
    {
      set
      {
        // Both viewport accessors pass straight through to the image and require it to exist.
        _c1msi.ViewportOrigin = value;
      }
    }

    double ViewportWidth
    {
      get
      {
        return _c1msi.ViewportWidth;
      }
      set
      {
        _c1msi.ViewportWidth = value;
      }
    }

    /// <summary>
    /// Returns collection of UI elements that are possible to rotate.
    /// </summary>
    /// <returns>Enumerable collection of UIElements that are possible to rotate.</returns>
    public IEnumerable<UIElement> GetRotatableElements()
    {
      // Each root child is cast to the tile image that CreateImage adds, and that image's inner
      // root element is yielded for rotation; an empty panel yields nothing.
      foreach (UIElement elem in _elementRoot.Children)
      {
        yield return ((C1MultiScaleImage)elem)._elementRoot;
      }
      yield break;
    }

    /// <summary>
    /// Gets or sets the source of the map tiles.
    /// </summary>
    public MultiScaleTileSource Source
    {
      get
      {
        return (MultiScaleTileSource)GetValue(SourceProperty);
      }
      set
      {
        SetValue(SourceProperty, value);
      }
    }

    private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      C1MapTilesLayer layer = d as C1MapTilesLayer;
      MultiScaleTileSource oldValue = (MultiScaleTileSource)e.OldValue;
      layer.OnSourceChanged(oldValue);
    }
  }
}
