/*
 * Models a chart's 3D area as one style, three axes (X, Y, Z) and one view. All five are created
 * once per area and exposed as read-only properties. Each child's PropertyChanged is raised again
 * as a change of the matching area property. Default checks, copying and serialization all cover
 * the same five children. Copying and reading fill the existing child instances rather than
 * replacing them, so the change subscriptions stay attached.
 */
using System;
using System.ComponentModel;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.VeldeRix;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// Represents the 3D area of the chart.
  /// </summary>
  public class Chart3DArea : ChartRect
  {
    /// <summary>
    /// These names are used twice: as the property names raised in change notifications, and as the
    /// keys under which the props table writes and reads each child. Renaming one changes the
    /// stored format.
    /// </summary>
    const string c_Style = "Style";
    const string c_AxisX = "AxisX";
    const string c_AxisY = "AxisY";
    const string c_AxisZ = "AxisZ";
    const string c_View = "View";

    ChartStyle _style;
    Chart3DAxis _axisX;
    Chart3DAxis _axisY;
    Chart3DAxis _axisZ;
    Chart3DView _view;
    ChartField _chart;

    internal Chart3DArea(ChartField chart) 
    {
      // This is assigned before Init because Init reads _chart.DefaultStyle and each Chart3DAxis
      // constructor reads Chart. Swapping these two lines would dereference null.
      _chart = chart;
      Init();
    }

    void Init()
    {
      _style = new ChartStyle();
      // The area style takes the chart's default style as its base.
      _style.SetBaseStyle(_chart.DefaultStyle);

      _axisX = new Chart3DAxis(this, ChartAxisId.X);
      _axisY = new Chart3DAxis(this, ChartAxisId.Y);
      _axisZ = new Chart3DAxis(this, ChartAxisId.Z);
      _view = new Chart3DView(this);

      // These handlers drop the child's own event arguments and report only which area property
      // changed. They are attached once and never detached, which is why the children are never
      // replaced.
      _style.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
      _axisX.PropertyChanged += (s, e) => OnPropertyChanged(c_AxisX);
      _axisY.PropertyChanged += (s, e) => OnPropertyChanged(c_AxisY);
      _axisZ.PropertyChanged += (s, e) => OnPropertyChanged(c_AxisZ);
      _view.PropertyChanged += (s, e) => OnPropertyChanged(c_View);
    }

    internal ChartField Chart
    {
      get { return _chart; }
    }

    /// <summary>
    /// Gets the style of the chart area.
    /// </summary>
    [C1Description(typeof(AttrStrings), "Chart3DArea.Style", "The chart area style.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartStyle Style
    {
      get { return _style; }
    }

    /// <summary>
    /// Follows the ComponentModel ShouldSerialize naming pattern. The props table writer below also
    /// uses it to skip a style that has not been changed.
    /// </summary>
    bool ShouldSerializeStyle()
    {
      return !_style.IsDefault;
    }

    /// <summary>
    /// Gets the X-axis object.
    /// </summary>
    [C1Description(typeof(AttrStrings), "Chart3DArea.AxisX", "The X-axis object.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DAxis AxisX 
    {
      get { return _axisX; }
    }

    bool ShouldSerializeAxisX()
    {
      return !_axisX.IsDefault;
    }

    /// <summary>
    /// Gets the Y-axis object.
    /// </summary>
    [C1Description(typeof(AttrStrings), "Chart3DArea.AxisY", "The Y-axis object.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DAxis AxisY 
    {
      get { return _axisY; }
    }

    bool ShouldSerializeAxisY()
    {
      return !_axisY.IsDefault;
    }

    /// <summary>
    /// Gets the Z-axis object.
    /// </summary>
    [C1Description(typeof(AttrStrings), "Chart3DArea.AxisZ", "The Z-axis object.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DAxis AxisZ
    {
      get { return _axisZ; }
    }

    bool ShouldSerializeAxisZ()
    {
      return !_axisZ.IsDefault;
    }

    /// <summary>
    /// Gets the object controlling the appearance of plot cube in 3D-space.
    /// </summary>
    [C1Description(typeof(AttrStrings), "Chart3DArea.View", "Object controlling the appearance of plot cube in 3D-space.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DView View 
    {
      get { return _view; }
    }

    bool ShouldSerializeView()
    {
      return !_view.IsDefault;
    }

    internal override bool IsDefault
    {
      get
      {
        // This is true only when the base settings and all five children are at their defaults.
        // One changed axis makes the whole area non-default.
        return base.IsDefault &&
          _style.IsDefault &&
          _axisX.IsDefault &&
          _axisY.IsDefault &&
          _axisZ.IsDefault &&
          _view.IsDefault;
      }
    }

    public override void AssignFrom(ChartObject source)
    {
      // The base part is copied for any ChartObject. When the source is not a Chart3DArea, the
      // method stops here and leaves the style, axes and view untouched.
      base.AssignFrom(source);
      var a = source as Chart3DArea;
      if (a == null) return;

      // Values are copied into the existing children rather than sharing the source's instances,
      // so the two areas stay independent and the Init subscriptions remain attached.
      _style.AssignFrom(a._style);
      _axisX.AssignFrom(a._axisX);
      _axisY.AssignFrom(a._axisY);
      _axisZ.AssignFrom(a._axisZ);
      _view.AssignFrom(a._view);
    }

    #region Serialization

    /// <summary>
    /// Maps each key to a writer and a reader. A writer emits a child only when its ShouldSerialize
    /// method reports a difference from the defaults. A reader fills the child instance the area
    /// already holds.
    /// </summary>
    sealed class PropsTable : ChartRect.PropsTable<Chart3DArea>
    {
      public PropsTable()
      {
        RegisterProp(Chart3DArea.c_Style,
          (w, o) =>
          {
            if (o.ShouldSerializeStyle())
              w.WriteObject(Chart3DArea.c_Style, o._style, false, false);
          },
          (r, o) => r.ReadObject(o._style, null));

        RegisterProp(Chart3DArea.c_AxisX,
          (w, o) =>
          {
            if (o.ShouldSerializeAxisX())
              w.WriteObject(Chart3DArea.c_AxisX, o._axisX, false, false);
          },
          (r, o) => r.ReadObject(o._axisX, null));

        RegisterProp(Chart3DArea.c_AxisY,
          (w, o) =>
          {
            if (o.ShouldSerializeAxisY())
              w.WriteObject(Chart3DArea.c_AxisY, o._axisY, false, false);
          },
          (r, o) => r.ReadObject(o._axisY, null));

        RegisterProp(Chart3DArea.c_AxisZ,
          (w, o) =>
          {
            if (o.ShouldSerializeAxisZ())
              w.WriteObject(Chart3DArea.c_AxisZ, o._axisZ, false, false);
          },
          (r, o) => r.ReadObject(o._axisZ, null));

        RegisterProp(Chart3DArea.c_View,
          (w, o) =>
          {
            if (o.ShouldSerializeView())
              w.WriteObject(Chart3DArea.c_View, o._view, false, false);
          },
          (r, o) => r.ReadObject(o._view, null));
      }
    }

    /// <summary>
    /// One table is shared by every area, since its delegates receive the target object as a
    /// parameter.
    /// </summary>
    static readonly PropsTable s_PropsTable = new PropsTable();

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }
    #endregion
  }
}
