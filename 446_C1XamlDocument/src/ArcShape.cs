using System.ComponentModel;
using Windows.UI;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
  /// <summary>
  /// Represents an open or closed arc shape.
  /// </summary>
  /// <remarks>
  /// The origin of the arc is the point at the 0 degree position.
  /// The arc is drawn in a clock-wise direction from the origin.
  /// </remarks>
  public class ArcShape : EllipsePartShape
  {
    private const bool c_DefClosed = false;

    bool _closed;
    /// <summary>
    /// Gets or sets whether the arc is closed.
    /// </summary>
    /// <remarks>
    /// If the arc is closed, the background is drawn inside the arc.
    /// </remarks>
    [DefaultValue(c_DefClosed)]
    public bool Closed
    {
      get { return _closed; }
      set
      {
        if (_closed == value) return;
        _closed = value;
        OnPropertyChanged("Closed");
      }
    }

    /// <summary>
    /// Gets the type of this shape.
    /// </summary>
    public override ShapeType ShapeType
    {
      get { return ShapeType.Arc; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArcShape"/> class.
    /// </summary>
    public ArcShape() : base() { }

    internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }
    static readonly PropsTable s_PropsTable = new PropsTable();
    internal class PropsTable : EllipsePartShape.PropsTable<ArcShape>
    {
      const string c_Closed = "Closed";
      public PropsTable()
      {
        RegisterProp(c_Closed, OnWriteClosedProperty, OnReadClosedProperty);
      }
      static void OnWriteClosedProperty(C1WriterBase w, ArcShape o)
      {
        w.WriteBool(c_Closed, o._closed, c_DefClosed);
      }
      static void OnReadClosedProperty(C1ReaderBase r, ArcShape o)
      {
        o._closed = r.ReadBool();
      }
    }

    /// <summary>
    /// Copies from the <paramref name="source"/> object the properties that should be copied.
    /// </summary>
    /// <param name="source">The object from which the properties should be copied.</param>
    public override void AssignFrom(ShapeBase source)
    {
      base.AssignFrom(source);
      var s = source as ArcShape;
      if (s != null)
      {
        _closed = s._closed;
      }
    }

    internal override ShapeBase CreateSame() { return new ArcShape(); }
    internal override void Draw(C1Graphics g, Windows.Foundation.Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
    {
      if (SweepAngle >= 360 || SweepAngle <= -360)
      {
        g.FillEllipse(background, bounds);
        if (lineStyle != DashStyle.None)
          g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
        return;
      }

      using (var path = g.CreatePath())
      {
        var transparent = IsBackgroundTransparent(background);
        using (var sink = path.Open())
        {
          sink.BeginFigure(GetPointsByAngle(bounds, StartAngle), transparent ? FigureBegin.Hollow : FigureBegin.Filled);
          sink.AddArc(GetArcSegment(bounds, StartAngle, SweepAngle));
          sink.EndFigure(Closed ? FigureEnd.Closed : FigureEnd.Open);
          sink.Close();
        }
        if (lineStyle != DashStyle.None)
          g.DrawPath(path, lineColor, lineWidthPx, lineStyle);
        if (!transparent)
        {
          using (g.SetClip(g.CreateClipRegion(path)))
          {
            g.FillRectangle(background, bounds);
          }
        }
      }
    }
  }
}
