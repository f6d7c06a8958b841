/*
 * Holds a foreground color, a background color and a style, and turns them into a XAML Brush the
 * first time Brush is read. The built brush is cached in _brush and reused on later reads. Each
 * property setter and DisposeBrush clear that cache, so the next read rebuilds the brush from the
 * current values. The hatched styles are repeating linear gradients whose coincident stops give
 * hard-edged thin lines.
 */
#region ** imports

using System;

using Windows.UI.Xaml.Media;
using Windows.UI.Xaml;
using Windows.UI;
using Windows.Foundation;

#endregion


namespace C1.MisaVia
{

  /// <summary>
  /// Represents the brush with diferent styles.
  /// </summary>
  public class C1Brush
  {
    #region ** fields

    /// <summary>
    /// The parameterless constructor leaves this at the enum's default value; the single-color
    /// constructor sets Solid.
    /// </summary>
    private C1BrushStyleEnum _style;

    private Color _backColor = PlatformIndependenceHelper.GetColor(0);
    private Color _foreColor = PlatformIndependenceHelper.GetColor(0);    

    /// <summary>
    /// Cached result of GetWPFBrush; null means the next Brush read must build a new instance.
    /// </summary>
    private Brush _brush;

    #endregion

    #region ** constructors

    /// <summary>
    /// Initializes a new instance of the C1Brush class.
    /// </summary>
    public C1Brush()
    {
    }

    /// <summary>
    /// Initializes a new instance of the C1Brush class with specified parameters.
    /// </summary>
    /// <param name="foreColor">Foreground Color.</param>
    /// <param name="backColor">Background Color.</param>
    /// <param name="style">Style of the brush.</param>
    public C1Brush(Color foreColor, Color backColor, C1BrushStyleEnum style)
    {
      _foreColor = foreColor;
      _backColor = backColor;
      _style = style;
    }

    /// <summary>
    /// Initializes a new instance of the C1Brush class with specified parameters.
    /// </summary>
    /// <param name="backColor">Background Color.</param>
    public C1Brush(Color backColor)
    {
      // ForeColor keeps its field initializer here; the Solid case in GetWPFBrush reads only
      // BackColor.
      _backColor = backColor;
      _style = C1BrushStyleEnum.Solid;
    }

    #endregion

    #region ** properties

    /// <summary>
    /// Gets or sets the foreground color.
    /// </summary>
    public Color ForeColor
    {
      get
      {
        return _foreColor;
      }

      set
      {
        _foreColor = value;
        // Drops the cached brush so the next Brush read reflects the new value.
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the background color.
    /// </summary>
    public Color BackColor
    {
      get
      {
        return _backColor;
      }

      set
      {
        _backColor = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the brush style.
    /// </summary>
    public C1BrushStyleEnum Style
    {
      get
      {
        return _style;
      }

      set
      {
        _style = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets the styled (hatched) brush, created for the specified displaying device.
    /// </summary>
    public Brush Brush
    {
      get
      {
        // Successive reads return the same object until a property changes. After that a new
        // object is built, and callers holding the old one keep the old colors.
        return GetWPFBrush();
      }
    }

    #endregion

    #region ** internal methods

    /// <summary>
    /// Only forgets the cached brush; the next Brush read builds a fresh one from the current
    /// properties.
    /// </summary>
    internal void DisposeBrush()
    {
      if (_brush != null)
      {
        _brush = null;
      }
    }
    #endregion

    #region ** private methods

    /// <summary>
    /// Gets the <see cref="Brush"/> for the given parameters <see cref="ForeColor"/>, <see cref="BackColor"/>, <see cref="Style"/>.
    /// </summary>
    private Brush GetWPFBrush()
    {
      if (_brush == null)
      {
        switch (Style)
        {
          // Transparent ignores both ForeColor and BackColor.
          case C1BrushStyleEnum.Transparent:
            _brush = new SolidColorBrush(Colors.Transparent);
            break;           

          case C1BrushStyleEnum.Solid:
            // Solid fills with BackColor, not ForeColor.
            _brush = new SolidColorBrush(BackColor);
            break;

          case C1BrushStyleEnum.BackwardDiagonal:
            // Absolute mapping makes these pixel coordinates. The pattern repeats every √98 ≈ 9.9
            // px along the (1,1) direction, with lines lying perpendicular to it.
            var brush = new Windows.UI.Xaml.Media.LinearGradientBrush();
            brush.StartPoint = new Windows.Foundation.Point(0, 0);
            brush.EndPoint = new Windows.Foundation.Point(7, 7);
            FillGradientBrush(ref brush);
            _brush = brush;
            break;

          case C1BrushStyleEnum.ForwardDiagonal:
            var brush1 = new Windows.UI.Xaml.Media.LinearGradientBrush();
            // Same period as BackwardDiagonal, but the vector runs along (1,−1), so the lines lie
            // across the other diagonal.
            brush1.StartPoint = new Windows.Foundation.Point(0, 7);
            brush1.EndPoint = new Windows.Foundation.Point(7, 0);
            FillGradientBrush(ref brush1);
            _brush = brush1;
            break;

          case C1BrushStyleEnum.Vertical:
            var brush2 = new Windows.UI.Xaml.Media.LinearGradientBrush();
            // The vector runs along x, so the stripes are vertical with a 10 px period. Foreground
            // bands sit at x 4–4.5 and 9–9.5 within each period.
            brush2.StartPoint = new Windows.Foundation.Point(0, 1);
            brush2.EndPoint = new Windows.Foundation.Point(10, 1);
            FillGradientBrush(ref brush2);
            _brush = brush2;
            break;

          case C1BrushStyleEnum.Horizontal:
            var brush3 = new Windows.UI.Xaml.Media.LinearGradientBrush();
            // The vector runs along y with a 12 px period. Foreground bands sit at y 4.8–5.4 and
            // 10.8–11.4.
            brush3.StartPoint = new Windows.Foundation.Point(1, 0);
            brush3.EndPoint = new Windows.Foundation.Point(1, 12);
            FillGradientBrush(ref brush3);
            _brush = brush3;
            break;
        }
        
      }
      // Any style not handled by the switch leaves _brush null, so Brush returns null and the
      // switch runs again on the next read.
      return _brush;
    }

    /// <summary>
    /// Builds BackColor with two thin ForeColor bands per period. The bands run from offset 0.4 to
    /// 0.45 and from 0.9 to 0.95. Pairs of stops at the same offset switch color abruptly instead
    /// of blending. Offsets 0 to 0.1 take the first stop's color, BackColor.
    /// </summary>
    private void FillGradientBrush(ref Windows.UI.Xaml.Media.LinearGradientBrush brush)
    {
      var gradientStopCollection = new GradientStopCollection();
      var stop1 = new Windows.UI.Xaml.Media.GradientStop();
      stop1.Offset = 0.1;
      stop1.Color = BackColor;
      gradientStopCollection.Add(stop1);
      var stop2 = new Windows.UI.Xaml.Media.GradientStop();
      stop2.Offset = 0.4;
      stop2.Color = BackColor;
      gradientStopCollection.Add(stop2);
      var stop3 = new Windows.UI.Xaml.Media.GradientStop();
      stop3.Offset = 0.4;
      stop3.Color = ForeColor;
      gradientStopCollection.Add(stop3);
      var stop4 = new Windows.UI.Xaml.Media.GradientStop();
      stop4.Offset = 0.45;
      stop4.Color = ForeColor;
      gradientStopCollection.Add(stop4);
      var stop5 = new Windows.UI.Xaml.Media.GradientStop();
      stop5.Offset = 0.45;
      stop5.Color = BackColor;
      gradientStopCollection.Add(stop5);
      var stop6 = new Windows.UI.Xaml.Media.GradientStop();
      stop6.Offset = 0.9;
      stop6.Color = BackColor;
      gradientStopCollection.Add(stop6);
      var stop7 = new Windows.UI.Xaml.Media.GradientStop();
      stop7.Offset = 0.9;
      stop7.Color = ForeColor;
      gradientStopCollection.Add(stop7);
      var stop8 = new Windows.UI.Xaml.Media.GradientStop();
      stop8.Offset = 0.95;
      stop8.Color = ForeColor;
      gradientStopCollection.Add(stop8);
      var stop9 = new Windows.UI.Xaml.Media.GradientStop();
      stop9.Offset = 0.95;
      stop9.Color = BackColor;
      gradientStopCollection.Add(stop9);
      var stop10 = new Windows.UI.Xaml.Media.GradientStop();
      stop10.Offset = 1.0;
      stop10.Color = BackColor;
      gradientStopCollection.Add(stop10);
      brush.GradientStops = gradientStopCollection;
      // Repeat tiles the band pattern beyond the end point, and Absolute keeps the period fixed in
      // pixels regardless of the painted element's size.
      brush.SpreadMethod = GradientSpreadMethod.Repeat;
      brush.MappingMode = BrushMappingMode.Absolute;
    }
    #endregion

    #region ** private fires
    private void OnPropertyChanged()
    {
      _brush = null;
    }
    #endregion

    /// <summary>
    /// Defers to object equality, so two C1Brush instances with identical colors and style are not
    /// equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      return base.Equals(obj);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Components are written in decimal in A, R, G, B order; opaque red gives "255, 255, 0, 0".
    /// </summary>
    public static string GetARGBstring(Color color)
    {
      return color.A.ToString() + ", " + color.R.ToString() + ", " + color.G.ToString() + ", " + color.B.ToString();
    }
  }
}
