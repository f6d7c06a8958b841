using System;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
  /// <summary>
  /// This is the base class for shapes based on only part of an ellipse: pie and arc.
  /// </summary>
  public abstract class EllipsePartShape : EllipseShape
  {
    private const float c_DefStartAngle = 0;
    private const float c_DefSweepAngle = 360;

    // Angle measured clockwise from 3 o'clock to the starting point of the arc.
    internal float _startAngle;
    // Property <see cref="StartAngle"/>.
    [DefaultValue(c_DefStartAngle)]
    public float StartAngle
    {
      get { return _startAngle; }
      set
      {
        if (_startAngle == value) return;
        _startAngle = value;
        OnPropertyChanged("StartAngle");
      }
    }

    // Represents the width of the arc.
    internal float _sweepAngle = c_DefSweepAngle;
    // Property <see cref="SweepAngle"/>.
    [DefaultValue(c_DefSweepAngle)]
    public float SweepAngle
    {
      get { return _sweepAngle; }
      set
      {
        if (_sweepAngle == value) return;
        _sweepAngle = value;
        OnPropertyChanged("SweepAngle");
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EllipsePartShape"/> class.
    /// </summary>
    protected EllipsePartShape() : base() { }

    internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }
    static readonly PropsTable<EllipsePartShape> s_PropsTable = new PropsTable<EllipsePartShape>();
    internal class PropsTable<T> : ShapeBase.PropsTable<T> where T : EllipsePartShape
    {
      const string c_StartAngle = "StartAngle";
      const string c_SweepAngle = "SweepAngle";

      // StartAngle property
      static void OnWriteStartAngleProperty(C1WriterBase w, T o)
      {
        w.WriteFloat(c_StartAngle, o._startAngle, c_DefStartAngle);
      }
      static void OnReadStartAngleProperty(C1ReaderBase r, T o)
      {
        o._startAngle = r.ReadFloat();
      }

      // SweepAngle property
      static void OnWriteSweepAngleProperty(C1WriterBase w, T o)
      {
        w.WriteFloat(c_SweepAngle, o._sweepAngle, c_DefSweepAngle);
      }
      static void OnReadSweepAngleProperty(C1ReaderBase r, T o)
      {
        o._sweepAngle = r.ReadFloat();
      }
    }

    internal static ArcSegment GetArcSegment(Rect bounds, float startAngle, float sweepAngle)
    {
      var toAngle = startAngle + sweepAngle;
      ArcSegment v = new ArcSegment();
      v.Point = GetPointsByAngle(bounds, toAngle);
      v.Size = new Size(bounds.Width / 2, bounds.Height / 2);
      v.SweepDirection = sweepAngle > 0 ? SweepDirection.Clockwise : SweepDirection.CounterClockwise;
      v.RotationAngle = 0;
      v.ArcSize = Math.Abs(sweepAngle) >= 180 ? ArcSize.Large : ArcSize.Small;
      return v;
    }
    internal static Point GetPointsByAngle(Rect bounds, float angle)
    {
      double x, y;
      if (angle < 0)
      {
        angle = angle % c_DefSweepAngle + c_DefSweepAngle;
      }
      else
      {
        angle = angle % c_DefSweepAngle;
      }
      if (Math.Abs(angle - 90) < 1e-05f)
      {
        x = bounds.X + bounds.Width / 2;
        y = bounds.Y + bounds.Height;
        return new Point(x, y);
      }
      else if (Math.Abs(angle - 270) < 1e-05f)
      {
        x = bounds.X + bounds.Width / 2;
        y = bounds.Y;
        return new Point(x, y);
      }

      double a, b;
      a = bounds.Width / 2;
      b = bounds.Height / 2;
      var a2 = Math.Pow(a, 2);
      var b2 = Math.Pow(b, 2);
      var angleInR = angle * Math.PI / 180;
      var k = Math.Tan(angleInR);
      x = Math.Sqrt(a2 * b2 / (b2 + a2 * Math.Pow(k, 2)));
      if (angle > 90 && angle < 270)
      {
        x = -x;
      }
      y = x * k;
      x = x + (bounds.X + bounds.Width / 2);
      y = y + (bounds.Y + bounds.Height / 2);
      return new Point(x, y);
    }

    /// <summary>
    /// Copies from the <paramref name="source"/> object the properties that should be copied.
    /// </summary>
    /// <param name="source">The object from which the properties should be copied.</param>
    /// <seealso cref="CloneObject"/>
    public override void AssignFrom(ShapeBase source)
    {
      base.AssignFrom(source);
      var s = source as EllipsePartShape;
      if (s != null)
      {
        _startAngle = s._startAngle;
        _sweepAngle = s._sweepAngle;
      }
    }
  }
}
