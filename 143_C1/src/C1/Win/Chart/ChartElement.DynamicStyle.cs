using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using DorviRo;


namespace C1.Win.Chart
{
  /// <summary>
  /// The ChartStyle class defines the appearance of the chart elements.
  /// </summary>
  [TypeConverter(typeof(ChartStyleConverter))]
  public class ChartStyle : INotifyPropertyChanged, IDynamicConverter
  {
    #region ** fields
    private Brush _stroke;
    private Brush _fill;
    private Font _font;
    private float _strokeWidth = 1;
    private float[] _strokeDashPattern;
    /// <summary>
    /// Names of properties to hide from the designer. FromStyle also skips Font when "Font" is
    /// listed here.
    /// </summary>
    private string[] _hiddenProperties;
    #endregion

    #region ** ctor
    /// <summary>
    /// Initializes a new instance of <see cref="T:C1.Win.Chart.ChartStyle"></see> class.
    /// </summary>
    public ChartStyle()
    {
    }
    
    internal ChartStyle(params string[] hiddenProperties)
    {
      _hiddenProperties = hiddenProperties;
    }
    #endregion

    #region ** public properties

    /// <summary>
    /// Gets or sets the <see cref="T:System.Drawing.Brush"></see> of the stroke.
    /// <para>The default is <c lang="CS" langword="null"/><c lang="VB">Nothing</c>, meaning the stroke is not visible.</para>
    /// </summary>
    [Browsable(false)]
    [DefaultValue(null)]
    public Brush Stroke
    {
      get { return _stroke;}
      set 
      {
        // Brushes are compared by reference. A new brush of the same color still raises
        // PropertyChanged.
        if (!ReferenceEquals(_stroke, value))
        {
          _stroke = value;
          OnPropertyChanged("Stroke");
        }
      }
    }

    /// <summary>
    /// Gets or sets the stroke color.
    /// </summary>
    public Color StrokeColor
    {
      get
      {
        var brush = Stroke as SolidBrush;
        if (brush != null)
          return brush.Color;
        else
          return Color.Empty;
      }
      // Always wraps the color in a new SolidBrush. Only FillColor maps Color.Empty back to null.
      set { Stroke = new SolidBrush(value); }
    }

    private bool ShouldSerializeStrokeColor()
    {
      return !IsEmpty(this.StrokeColor);
    }

    /// <summary>
    /// True for any color whose A, R, G and B are all zero. Color.Empty and transparent black are
    /// both treated as unset and not serialized.
    /// </summary>
    private bool IsEmpty(Color c)
    {
      return c.A == 0 && c.B == 0 && c.G == 0 && c.R == 0;
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Drawing.Brush"></see> of the fill.    
    /// <para>The default is <c lang="CS" langword="null"/><c lang="VB">Nothing</c>, meaning the fill is not visible.</para>
    /// </summary>
    [Browsable(false)]
    [DefaultValue(null)]
    public Brush Fill
    {
      get { return _fill; }
      set
      {
        if (!ReferenceEquals(_fill, value))
        {
          _fill = value;
          OnPropertyChanged("Fill");
        }
      }
    }

    /// <summary>
    /// Gets or sets the fill color.
    /// </summary>
    public Color FillColor
    {
      get 
      {
        var brush = Fill as SolidBrush;
        if (brush != null)
          return brush.Color;
        else
          return Color.Empty;
      }
      set
      {
        // An empty color clears the fill back to its null default instead of storing an empty
        // brush.
        if (value.IsEmpty)
          Fill = null;
        else
          Fill = new SolidBrush(value);
      }
    }

    private bool ShouldSerializeFillColor()
    {
      return !IsEmpty(this.FillColor);
    }

    /// <summary>
    /// Gets or sets the stroke width.
    /// </summary>
    [DefaultValue(1f)]
    public float StrokeWidth
    {
      get { return _strokeWidth; }
      set
      {
        if (_strokeWidth != value)
        {
          _strokeWidth = value;
          OnPropertyChanged("StrokeWidth");
        }
      }
    }

    /// <summary>
    /// Gets or sets the stroke dash pattern.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(null)]
    public float[] StrokeDashPattern
    {
      get { return _strokeDashPattern; }
      set
      {
        // Arrays are compared by reference. Editing the existing array in place raises no change
        // notification.
        if (_strokeDashPattern != value)
        {
          _strokeDashPattern = value;
          OnPropertyChanged("StrokeDashPattern");
        }
      }
    }

    /// <summary>
    /// Gets or sets the font.
    /// </summary>
    [DefaultValue(null)]
    public Font Font
    {
      get { return _font; }
      set
      {
        if (!ReferenceEquals(_font, value))
        {
          _font = value;
          OnPropertyChanged("Font");
        }
      }
    }
    #endregion

    #region ** INotifyPropertyChanged
    /// <summary>
    /// PropertyChanged event handler.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    #region ** internal implementation
    /// <summary>
    /// Brush and font objects are shared with the returned style, not copied. A null dash pattern
    /// leaves StrokePattern unset.
    /// </summary>
    internal _Style ToStyle()
    {
      var style = new _Style()
      {
        Fill = Fill,
        Font = Font,
        Stroke = Stroke,
        StrokeThickness = StrokeWidth,
      };

      if (StrokeDashPattern != null)
        style.StrokePattern = StrokeDashPattern.Select(i => (double)i).ToArray();

      return style;
    }

    internal void FromStyle(_Style style)
    {
      // Only integer ARGB values become solid brushes. Any other stroke or fill value results in
      // null.
      this.Stroke = style.Stroke is int ? new SolidBrush(Color.FromArgb((int)style.Stroke)) : null;
      this.Fill = style.Fill is int ? new SolidBrush(Color.FromArgb((int)style.Fill)) : null;
      // The cast to int truncates the thickness, so 1.5 becomes 1.
      this.StrokeWidth = (int)style.StrokeThickness;
      if (_hiddenProperties == null || _hiddenProperties.Length == 0 || _hiddenProperties.FirstOrDefault(p => p == "Font") == null)
        this.Font = style.Font as Font;
    }

    private void OnPropertyChanged(string name)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// A property is browsable unless its name is in the hidden list.
    /// </summary>
    bool IDynamicConverter.IsBrowsable(string name)
    {
      return _hiddenProperties == null || !_hiddenProperties.Contains(name);
    }
    #endregion
  }
}
