/*
 * Describes the zoom tool of a C1Map: its orientation and three styles, one each for the buttons,
 * the track and the thumb. Each style is attached to the tool through SetNotify, both at
 * construction and whenever a replacement is assigned. Zoom changes are published to listeners
 * through the internal ZoomChanged event by calling OnZoomChanged. CreateTracker builds the
 * ZoomToolTracker for this tool, and ShouldSerialize and Reset cover the orientation and all three
 * styles on top of the inherited state.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
  /// <summary>
  /// Defines the zoom tool for C1Map.
  /// </summary>
  public class MapZoomTool : MapSubItem
  {
    #region Fields & Constructors
    internal const float BestButtonWidth = 20;
    internal const float MinButtonWidth = 12;
    internal const float BestBarHeight = 100f;
    internal const float BarShift = 4.0f;
    internal const float ThumbWidth = 12f;

    private const Orientation DefOrientation = Orientation.Vertical;

    private readonly C1Map _parentMap;
    private Orientation _orientation = DefOrientation;
    /// <summary>
    /// Each style starts as a fresh Style, so none is shared with another tool until a caller
    /// assigns one.
    /// </summary>
    private Style _buttonStyle = new Style();
    private Style _trackStyle = new Style();
    private Style _thumbStyle = new Style();

    /// <summary>
    /// Attaches all three initial styles so that their changes are reported through this tool.
    /// </summary>
    internal MapZoomTool(C1Map map)
    {
      _parentMap = map;      
      _buttonStyle.SetNotify(this);
      _trackStyle.SetNotify(this);
      _thumbStyle.SetNotify(this);
    }
    #endregion
    #region Public methods

    /// <summary>
    /// Gets or sets the orientation of the zoom tool.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapZoomTool.Orientation", "Gets or sets the orientation of the zoom tool.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefOrientation)]
    public Orientation Orientation
    {
      get { return _orientation; }
      set
      {
        if (_orientation == value) return;
        _orientation = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the style of the increase and decrease buttons.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapZoomTool.ButtonStyle", "Gets or sets the style of the increase and decrease buttons.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style ButtonStyle
    {
      get { return _buttonStyle; }
      set
      {
        // A null style is rejected outright, so the later null checks never see null from the
        // caller.
        if (value == null) throw new ArgumentNullException();
        if (_buttonStyle == value) return;
        // Detaches the old style with SetNotify(null) before attaching the new one, so only the
        // current style stays linked to this tool.
        if (_buttonStyle != null) _buttonStyle.SetNotify(null);
        _buttonStyle = value;
        if (_buttonStyle != null) _buttonStyle.SetNotify(this);
        NotifyChanges();
      }
    }

    private bool ShouldSerializeButtonStyle()
    {
      return _buttonStyle.ShouldSerialize();
    }
    /// <summary>
    /// Resets the existing style in place instead of replacing it, so references already held
    /// elsewhere stay valid.
    /// </summary>
    private void ResetButtonStyle()
    {
      _buttonStyle.Reset();
      NotifyChanges();
    }

    /// <summary>
    /// Gets or sets the style of the track bar.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapZoomTool.TrackStyle", "Gets or sets the style of the track bar.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style TrackStyle
    {
      get { return _trackStyle; }
      set
      {
        // Follows the same replace-and-relink steps as ButtonStyle.
        if (value == null) throw new ArgumentNullException();
        if (_trackStyle == value) return;
        if (_trackStyle != null) _trackStyle.SetNotify(null);
        _trackStyle = value;
        if (_trackStyle != null) _trackStyle.SetNotify(this);
        NotifyChanges();
      }
    }

    private bool ShouldSerializeTrackStyle()
    {
      return _trackStyle.ShouldSerialize();
    }
    private void ResetTrackStyle()
    {
      _trackStyle.Reset();
      NotifyChanges();
    }

    /// <summary>
    /// Gets or sets the style of the thumb button.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapZoomTool.ThumbStyle", "Gets or sets the style of the thumb button.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style ThumbStyle
    {
      get { return _thumbStyle; }
      set
      {
        // Follows the same replace-and-relink steps as ButtonStyle.
        if (value == null) throw new ArgumentNullException();
        if (_thumbStyle == value) return;
        if (_thumbStyle != null) _thumbStyle.SetNotify(null);
        _thumbStyle = value;
        if (_thumbStyle != null) _thumbStyle.SetNotify(this);
        NotifyChanges();
      }
    }

    private bool ShouldSerializeThumbStyle()
    {
      return _thumbStyle.ShouldSerialize();
    }
    private void ResetThumbStyle()
    {
      _thumbStyle.Reset();
      NotifyChanges();
    }
    #endregion
    #region Internal event & methods

    internal event EventHandler<ZoomEventArgs> ZoomChanged;

    /// <summary>
    /// Does nothing when the event has no subscribers; otherwise it passes the given zoom to
    /// subscribers in a new ZoomEventArgs.
    /// </summary>
    internal void OnZoomChanged(double zoom)
    {
      if (ZoomChanged != null) ZoomChanged(this, new ZoomEventArgs(zoom));
    }
    /// <summary>
    /// Returns a new tracker on every call, bound to the parent map and this tool.
    /// </summary>
    internal override MapItemTracker CreateTracker()
    {
      ZoomToolTracker tracker = new ZoomToolTracker(_parentMap, this);
      return tracker;
    }
    #endregion

    internal override bool ShouldSerialize()
    {
      // True if any inherited value, the orientation or any of the three styles differs from its
      // default.
      return
        base.ShouldSerialize() || _orientation != DefOrientation ||
        ShouldSerializeButtonStyle() || ShouldSerializeTrackStyle() || ShouldSerializeThumbStyle();      
    }

    internal override void Reset()
    {
      base.Reset();
      // Orientation is written directly, so no change notification is raised for it; the style
      // resets that follow each call NotifyChanges.
      _orientation = DefOrientation;
      ResetButtonStyle();
      ResetTrackStyle();
      ResetThumbStyle();
    }
  }

  #region ZoomEventArgs

  /// <summary>
  /// Carries the new zoom level to ZoomChanged handlers; the value can be set only through the
  /// constructor.
  /// </summary>
  internal class ZoomEventArgs : EventArgs
  {
    public ZoomEventArgs (double zoom)
    {
      this.Zoom = zoom;
    }

    public double Zoom { get; private set; }
  }
  #endregion
}
