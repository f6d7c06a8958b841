/*
 * Holds the map's view state (center point, zoom level, allowed zoom range, the level-0 size of
 * the coordinate space and optional coordinate limits) and keeps it consistent as properties
 * change. Public setters validate their input, skip unchanged values, call NotifyChanges and, for
 * center and zoom, call back into the owning C1Map. InternalSetZoomCenter is a separate path that
 * writes zoom and center without range checks or NotifyChanges. The ShouldSerialize and Reset
 * methods compare against the Def* constants so that only values differing from the defaults are
 * persisted. MapViewportLimits stores four coordinate bounds where NaN means the bound is not set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using C1.Win.Map.Rendering;
using Point = C1.Win.Interop.Point;

namespace C1.Win.Map
{
  /// <summary>
  /// Defines the viewport of the C1Map.
  /// </summary>
  [DesignerSerializer("C1.Win.Map.Design.MapViewportCodeDomSerializer, C1.Win.Map.4.Design",
    typeof(CodeDomSerializer))]
  public class MapViewport : MapVisualItem
  {
    #region Fields & Constructor

    /// <summary>
    /// DefMaxZoom is also the hard upper bound that the MinZoom and MaxZoom setters enforce, so
    /// neither limit can ever exceed 20.
    /// </summary>
    private const double DefMinZoom = 0d;
    private const double DefMaxZoom = 20d;
    private const double DefZoom = 0d;
    private static readonly Size DefZoomSize = new Size(512, 512);

    private readonly C1Map _parentMap;
    private Point _center = Point.Empty;
    /// <summary>
    /// Created lazily by the Tracker getter, so a viewport that is never tracked never allocates
    /// one.
    /// </summary>
    private ViewportTracker _tracker = null;
    private double _zoom = DefZoom;
    private double _minZoom = DefMinZoom;
    private double _maxZoom = DefMaxZoom;
    private Size _zoomSize = DefZoomSize;
    private readonly MapViewportLimits _limits = new MapViewportLimits();

    internal MapViewport(C1Map map)
    {
      _parentMap = map;
      // Links the limits object to this viewport through SetNotify, the same way other sub-objects
      // here are attached to their owner.
      _limits.SetNotify(this);
    }
    #endregion

    #region Internal Properties

    internal C1Map ParentMap
    {
      get { return _parentMap; }
    }

    internal ViewportTracker Tracker
    {
      get
      {
        if (_tracker == null)
        {
          _tracker = new ViewportTracker(_parentMap);
        }
        return _tracker;
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the center point of the C1Map.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapViewport.Center", "Gets or sets the center point of the C1Map.")]
    [NotifyParentProperty(true)]
    [TypeConverter("C1.Win.Map.Design.PointConverter, C1.Win.Map.4.Design")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Point Center
    {
      get { return _center; }
      set
      {
        // The equality check keeps an unchanged assignment from notifying or calling
        // OnCenterChanged.
        if (_center == value) return;
        _center = value;
        NotifyChanges();
        _parentMap.OnCenterChanged();
      }
    }
    /// <summary>
    /// Used by the viewport-wide ShouldSerialize, since the property itself is hidden from designer
    /// serialization.
    /// </summary>
    private bool ShouldSerializeCenter()
    {
      return !_center.IsEmpty;
    }

    private void ResetCenter()
    {
      this.Center = Point.Empty;
    }
    /// <summary>
    /// Gets or sets the size for the whole coordinate system limit bounds when zoom level is 0.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("MapViewport.ZoomSize", "Gets or sets the size for the whole coordinate system limit bounds when zoom level is 0.")]
    [NotifyParentProperty(true)]
    public Size ZoomSize
    {
      get { return _zoomSize; }
      set
      {
        if (_zoomSize == value) return;
        // The equality check comes first, so assigning the current size never throws; any other
        // size needs both width and height greater than zero.
        if (value.Width <= 0 || value.Height <= 0) throw new ArgumentException(Strings.MapViewport.ValidZoomSize);
        _zoomSize = value;
        NotifyChanges();
      }
    }
    private bool ShouldSerializeZoomSize()
    {
      return _zoomSize != DefZoomSize;
    }
    private void ResetZoomSize()
    {
      this.ZoomSize = DefZoomSize;
    }

    /// <summary>
    /// Gets or sets the zoom level of the C1Map.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapViewport.Zoom", "Gets or sets the zoom level of the C1Map.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefZoom)]
    public double Zoom
    {
      get { return _zoom; }
      set
      {
        // double.Epsilon is the smallest positive double, so this returns early only when the two
        // values are exactly equal.
        if (Math.Abs(_zoom - value) < double.Epsilon) return;
        // The range is inclusive: with MinZoom 2 and MaxZoom 10, 10 is accepted and 1 throws.
        if (value < _minZoom || value > _maxZoom) throw new ArgumentOutOfRangeException("value", string.Format(Strings.MapViewport.ValidZoomRange, _minZoom, _maxZoom));
        _zoom = value;
        NotifyChanges();
        _parentMap.OnZoomChanged();
      }
    }

    /// <summary>
    /// Gets or sets the limit maximum zoom level.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("MapViewport.MaxZoom", "Gets or sets the limit maximum zoom level.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(DefMaxZoom)]
    public double MaxZoom
    {
      get { return _maxZoom; }
      set
      {
        if (_maxZoom == value) return;
        // MaxZoom must lie within 0 to 20 and must not be below the current MinZoom.
        if (value < 0 || value > DefMaxZoom) throw new ArgumentOutOfRangeException("value", string.Format(Strings.MapViewport.ValidZoomRange, DefMinZoom, DefMaxZoom));
        if (value < _minZoom) throw new ArgumentOutOfRangeException("value", Strings.MapViewport.MaxZoomSmallerThanMinZoom);
        _maxZoom = value;
        // The current zoom is clamped directly, bypassing the Zoom setter: lowering MaxZoom to 5
        // while Zoom is 8 leaves Zoom at 5, and OnZoomChanged is not called here.
        if (_zoom > _maxZoom) _zoom = _maxZoom;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the limit minimum zoom level.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("MapViewport.MinZoom", "Gets or sets the limit minimum zoom level.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(DefMinZoom)]
    public double MinZoom
    {
      get { return _minZoom; }
      set
      {
        if (_minZoom == value) return;
        if (value < 0 || value > DefMaxZoom) throw new ArgumentOutOfRangeException("value", string.Format(Strings.MapViewport.ValidZoomRange, DefMinZoom, DefMaxZoom));
        if (value > _maxZoom) throw new ArgumentOutOfRangeException("value", Strings.MapViewport.MinZoomGreaterThanMaxZoom);
        _minZoom = value;
        // The same direct clamp applies: raising MinZoom to 3 while Zoom is 1 sets Zoom to 3
        // without calling OnZoomChanged.
        if (_zoom < _minZoom) _zoom = _minZoom;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets the viewport limit bounds.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("MapViewport.Limits", "Gets the viewport limit bounds.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MapViewportLimits Limits
    {
      get { return _limits; }
    }
    private bool ShouldSerializeLimits()
    {
      return _limits.ShouldSerialize();
    }

    private void ResetLimits()
    {
      // MapViewportLimits.Reset clears its fields without notifying, so the notification is raised
      // here.
      _limits.Reset();
      NotifyChanges();
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Applies zoom and center together without range validation or NotifyChanges and returns true
    /// if either one changed. Zoom is written and reported before center, so OnZoomChanged runs
    /// while the old center is still stored. For example, changing only the center from (0,0) to
    /// (5,0) calls only OnCenterChanged and returns true.
    /// </summary>
    internal bool InternalSetZoomCenter(double zoom, Point center)
    {
      bool changed = false;
      if (Math.Abs(_zoom - zoom) > double.Epsilon)
      {
        changed = true;
        _zoom = zoom;
        _parentMap.OnZoomChanged();
      }
      // Each coordinate is compared separately, so a change in either X or Y alone counts as a
      // center change.
      if (Math.Abs(_center.X - center.X) > double.Epsilon || Math.Abs(_center.Y - center.Y) > double.Epsilon)
      {
        changed = true;
        _center = center;
        _parentMap.OnCenterChanged();        
      }
      return changed;
    }
    #endregion

    internal override bool ShouldSerialize()
    {
      // True as soon as any inherited or viewport value differs from its default.
      return
        base.ShouldSerialize() || ShouldSerializeCenter() || 
        _minZoom != DefMinZoom || _maxZoom != DefMaxZoom || _zoom != DefZoom || ShouldSerializeZoomSize() ||
        ShouldSerializeLimits();
    }

    internal override void Reset()
    {
      base.Reset();
      // The zoom fields are written directly, so resetting them skips range checks and
      // OnZoomChanged. Center and ZoomSize go through their property setters, so a non-empty
      // center still triggers OnCenterChanged.
      _minZoom = DefMinZoom;
      _maxZoom = DefMaxZoom;
      _zoom = DefZoom;
      ResetCenter();
      ResetZoomSize();
      ResetLimits();
    }
  }
  #region MapViewportLocations
  /// <summary>
  /// Defines viewport location bounds.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class MapViewportLimits : NotifyObject
  {
    /// <summary>
    /// NaN marks a bound as not set; ShouldSerialize and Reset rely on this.
    /// </summary>
    private double _minLong = double.NaN;
    private double _maxLong = double.NaN;
    private double _minLat = double.NaN;
    private double _maxLat = double.NaN;
    /// <summary>
    /// Gets or sets the limit maximum X coordinate in coordinate system unit.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("MapViewportLimits.MaxLong", "Gets or sets the limit maximum X coordinate in coordinate system unit.")]
    [DefaultValue(double.NaN)]
    [NotifyParentProperty(true)]
    [TypeConverter ("C1.Win.Map.Design.AutoDoubleConverter, C1.Win.Map.4.Design")]
    public double MaxLong
    {
      get { return _maxLong; }
      set
      {
        // NaN never equals NaN, so assigning NaN to a bound that is already NaN still passes this
        // check and notifies.
        if (_maxLong == value) return;
        _maxLong = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the limit maximum Y coordinate in coordinate system unit.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("MapViewportLimits.MaxLat", "Gets or sets the limit maximum Y coordinate in coordinate system unit.")]
    [DefaultValue(double.NaN)]
    [NotifyParentProperty(true)]
    [TypeConverter("C1.Win.Map.Design.AutoDoubleConverter, C1.Win.Map.4.Design")]
    public double MaxLat
    {
      get { return _maxLat; }
      set
      {
        if (_maxLat == value) return;
        _maxLat = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the limit minimum X coordinate in coordinate system unit.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("MapViewportLimits.MinLong", "Gets or sets the limit minimum X coordinate in coordinate system unit.")]
    [DefaultValue(double.NaN)]
    [NotifyParentProperty(true)]
    [TypeConverter("C1.Win.Map.Design.AutoDoubleConverter, C1.Win.Map.4.Design")]
    public double MinLong
    {
      get { return _minLong; }
      set
      {
        if (_minLong == value) return;
        _minLong = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the limit minimum Y coordinate in coordinate system unit.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("MapViewportLimits.MinLat", "Gets or sets the limit minimum Y coordinate in coordinate system unit.")]
    [DefaultValue(double.NaN)]
    [NotifyParentProperty(true)]
    [TypeConverter("C1.Win.Map.Design.AutoDoubleConverter, C1.Win.Map.4.Design")]
    public double MinLat
    {
      get { return _minLat; }
      set
      {
        if (_minLat == value) return;
        _minLat = value;
        NotifyChanges();
      }
    }

    #region Internal methods
    internal bool ShouldSerialize()
    {
      // Limits are serialized only if at least one of the four bounds has been set.
      return !double.IsNaN(_maxLong) || !double.IsNaN(_minLong) || !double.IsNaN(_maxLat) || !double.IsNaN(_minLat);
    }

    /// <summary>
    /// Writes the fields directly without notifying; ResetLimits in MapViewport raises the
    /// notification afterwards.
    /// </summary>
    internal void Reset()
    {
      _maxLong = double.NaN;
      _minLong = double.NaN;
      _maxLat = double.NaN;
      _minLat = double.NaN;
    }
    #endregion
  }
  #endregion
}
