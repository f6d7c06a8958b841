using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
  /// <summary>
  /// Represents a backgroung brush provider that creates brushes from colors, one-color or two-color gradient.
  /// </summary>
  public class BackgroundBrushProvider : IBrushProvider
  {
    /// <summary>
    /// Only the linear brush reads this flag. The radial PathGradientBrush is built without it, yet
    /// changing the flag still drops a cached radial brush.
    /// </summary>
    private bool _gammaCorrection = true;

    /// <summary>
    /// Cached brush, reused by GetBrush until a property change or a different rectangle releases
    /// it. Each setter below releases it only when the value really changes, so assigning the
    /// current value keeps the cache.
    /// </summary>
    private Brush _brush;
    private Color _backColor = Color.Transparent;
    private Color _gradientColor = Color.Transparent;
    private GradientMode _gradientMode;
    private Blend _blend;
    private ColorBlend _interpolationColors;
    private Point _center = new Point(50, 50);
    /// <summary>
    /// True only for brushes GetBrush created. ReleaseBrush disposes only those, so a brush
    /// assigned through the Brush property is never disposed here.
    /// </summary>
    private bool _ownsBrush;

    /// <summary>
    /// Gets or sets how a background color gradient is filled.
    /// </summary>
    public GradientMode GradientMode
    {
      get { return this._gradientMode; }
      set
      {
        if (this._gradientMode != value)
        {
          this._gradientMode = value;
          ReleaseBrush();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value that specifies whether gamma correction is used for gradients.
    /// </summary>
    public bool GammaCorrection
    {
      get { return this._gammaCorrection; }
      set
      {
        if (this._gammaCorrection != value)
        {
          this._gammaCorrection = value;
          ReleaseBrush();
        }
      }
    }

    /// <summary>
    /// Gets or sets the primary color of this BackgroundBrushProvider object.
    /// </summary>
    public Color BackColor
    {
      get { return this._backColor; }
      set
      {
        // Empty is folded into Transparent because GetBrush tests only for Transparent when
        // deciding to return null.
        if (value.IsEmpty) value = Color.Transparent;
        if (this._backColor != value)
        {
          this._backColor = value;
          ReleaseBrush();
        }
      }
    }

    /// <summary>
    /// Gets or sets the secondary color of this BackgroundBrushProvider object.
    /// </summary>
    public Color GradientColor
    {
      get { return this._gradientColor; }
      set
      {
        if (value.IsEmpty) value = Color.Transparent;
        if (this._gradientColor != value)
        {
          this._gradientColor = value;
          ReleaseBrush();
        }
      }
    }

    /// <include file='CodeDoc/BackgroundBrushProvider.xml' path="doc/Blend/*"/>
    public Blend Blend
    {
      get { return this._blend; }
      set
      {
        // Compared by reference: editing Positions or Factors of the instance already assigned
        // does not release the cached brush.
        if (this._blend != value)
        {
          this._blend = value;
          ReleaseBrush();
        }
      }
    }

    /// <summary>
    /// Gets the color/position pairs for a multicolor gradient.
    /// </summary>
    public ColorBlend InterpolationColors
    {
      get { return this._interpolationColors; }
      set
      {
        if (this._interpolationColors != value)
        {
          this._interpolationColors = value;
          ReleaseBrush();
        }
      }
    }

    /// <summary>
    /// Gets or sets the center of gradient for a PathGradientBrush object (GradientMode.Radial). Default value is Point(50,50).
    /// </summary>
    public Point Center
    {
      get { return this._center; }
      set
      {
        if (this._center != value)
        {
          this._center = value;
          // Only the radial brush uses the center, so a cached linear or solid brush stays valid.
          if (this.GradientMode == GradientMode.Radial) ReleaseBrush();
        }
      }
    }


    /// <summary>
    /// Gets or sets the brush used to paint the background.
    /// </summary>
    public Brush Brush
    {
      get 
      {
        return this._brush;
      }
      set 
      {
        // The old brush is released even when value is null, so assigning null just clears the
        // cache.
        ReleaseBrush();
        if (value != null)
        {
          // assign new brush:
          this._brush = value;
          // Not owned, so GetBrush returns it for any rectangle and ReleaseBrush never disposes
          // it.
          this._ownsBrush = false;

          // reset background color:
          this._gradientMode = GradientMode.None;
          // Fields are written directly because the GradientMode and BackColor setters would
          // release the brush just assigned. A non-solid brush leaves BackColor Transparent.
          SolidBrush s = value as SolidBrush;
          this._backColor = s != null ? s.Color : Color.Transparent;
          this._gradientColor = Color.Transparent;
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the Brush objects created by this provider must be disposed.
    /// </summary>
    public virtual bool DisposeBrushAfterUse
    {
      // Always false: the provider keeps and disposes its own brushes, so callers must not dispose
      // what GetBrush returns.
      get { return false; }
    }

    /// <include file='CodeDoc/BackgroundBrushProvider.xml' path="doc/GetBrush/*"/>
    public Brush GetBrush(Rectangle rc)
    {
      // bound check:
      if (rc.Width < 1 || rc.Height < 1) return null;

      // guard against fuzzy rect issue:
      rc.Inflate(1, 1);

      // reuse current brush?
      if (this._brush != null)
      {
        // Cached gradients are matched against the rectangle after the 1-pixel inflation. A call
        // with (0,0,10,5) compares against (-1,-1,12,7). A preset brush is returned for any
        // rectangle and never rebuilt.
        if (!this._ownsBrush) return this._brush; // preset brush assigned
        // A solid color does not depend on the rectangle, so any size reuses it.
        if (this._brush is SolidBrush) return this._brush; // no rects

        // solid gradients:
        LinearGradientBrush l = this._brush as LinearGradientBrush;
        // rc converts implicitly to the brush's RectangleF, so only an exact match reuses the
        // brush.
        if (l != null && l.Rectangle == rc) return this._brush; // LBG rect OK
        PathGradientBrush p = this._brush as PathGradientBrush;
        if (p != null && p.Rectangle == rc) return this._brush; // PBG rect OK

        // wrong rect - create new:
        ReleaseBrush();
      }

      // no background set:
      if (this.GradientMode == GradientMode.None)
      {
        // Callers must handle a null brush. It comes back for an empty rectangle, a transparent
        // solid color, or a gradient with both colors transparent and no interpolation colors.
        if (this._backColor == Color.Transparent) return null;
        this._brush = new SolidBrush(this._backColor);
        this._ownsBrush = true;
        return this._brush;
      }

      // need gradient:
      if (this._backColor == Color.Transparent && 
        this._gradientColor == Color.Transparent &&
        this._interpolationColors == null)
        return null;

      if (this.GradientMode == GradientMode.Radial)
      {
        // radial gradient:
        GraphicsPath path = new GraphicsPath();
        // The ellipse grows by a quarter of the size on each side so the rectangle's corners fall
        // inside it. A 100x40 rectangle gives a 150x60 ellipse, and a corner then sits at x²/a² +
        // y²/b² = 2·(2/3)² ≈ 0.89 < 1.
        Rectangle rcRad = rc;
        rcRad.Inflate(rc.Width/4, rc.Height/4);
        path.AddEllipse(rcRad);
        PathGradientBrush brush = new PathGradientBrush(path);
        path.Dispose();
        // GradientColor is at the center and BackColor at the rim, whereas the linear brush starts
        // with BackColor.
        brush.CenterColor = this._gradientColor;
        brush.SurroundColors = new Color[] { this._backColor };
        // Center is a percentage of rc: X = 50 on a 102-pixel-wide rc at Left -1 gives -1 + 51 =
        // 50. X * Width is an integer product before the float division. Values are not clamped,
        // so outside 0..100 the center lies outside the rectangle.
        brush.CenterPoint = new Point(
          rc.Left + (int)(this._center.X * rc.Width / 100f),
          rc.Top + (int)(this._center.Y * rc.Height / 100f));
        if (this._blend != null)
          brush.Blend = this._blend;
        // Applied after Blend, so when both are set InterpolationColors is the last assignment on
        // the brush.
        if (this._interpolationColors != null)
          brush.InterpolationColors = this._interpolationColors;
        this._brush = brush;
      }
      else
      {
        // linear gradient:
        float angle = 0;
        // GDI+ angles run clockwise from the x-axis. 90 runs top to bottom, 45 top-left to
        // bottom-right, and 135 top-right to bottom-left. Any other mode keeps 0.
        switch (this._gradientMode)
        {
          case GradientMode.Horizontal: angle = 0; break;
          case GradientMode.Vertical: angle = 90; break;
          case GradientMode.DiagonalUp: angle = 135; break;
          case GradientMode.DiagonalDown: angle = 45; break;
        }
        LinearGradientBrush brush = new LinearGradientBrush(rc, this._backColor, this._gradientColor, angle);
        brush.GammaCorrection = this._gammaCorrection;
        if (this._blend != null)
          brush.Blend = this._blend;
        if (this._interpolationColors != null)
          brush.InterpolationColors = this._interpolationColors;
        this._brush = brush;
      }

      // and done:
      this._ownsBrush = true;
      return this._brush;
    }

    /// <include file='CodeDoc/BackgroundBrushProvider.xml' path="doc/GetBackgroundColor/*"/>
    public virtual Color GetBrushColor()
    {
      // Returns BackColor whatever the gradient mode; after a non-solid brush is assigned this is
      // Transparent.
      return this._backColor;
    }

    /// <summary>
    /// Creates a deep copy of this BackgroundBrushProvider object.
    /// </summary>
    /// <returns></returns>
    public BackgroundBrushProvider Clone()
    {
      // MemberwiseClone shares the Blend, the ColorBlend and any assigned brush with the original.
      BackgroundBrushProvider clone = (BackgroundBrushProvider)this.MemberwiseClone();
      if (this._ownsBrush)
      {
        // An owned brush is dropped from the clone so only the original ever disposes it. The
        // clone builds its own on its next GetBrush.
        clone._ownsBrush = false;
        clone._brush = null;
      }
      return clone;
    }

    // clear cached brush and release references:
    private void ReleaseBrush()
    {
      if (this._brush != null && this._ownsBrush) this._brush.Dispose();
      this._brush = null;
      this._ownsBrush = false;
    }
  }

  /// <summary> A type converter that allows design time editing of blends as a string: the format is positions and factors separated by semicolons (e.g. "0,1;0.5,0.5;1,0"). For more information see <see cref="Blend"/>.</summary>
  public class BlendConverter : System.ComponentModel.TypeConverter
  {
    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/CanConvertFrom/*"/>
    public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
    {
      return sourceType == typeof(string);
    }

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/CanConvertTo/*"/>
    public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
    {
      return destinationType == typeof(string);
    }

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/ConvertTo/*"/>
    public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
      Blend blend = value as Blend;
      if (blend != null && destinationType == typeof(string))
      {
        var sb = new System.Text.StringBuilder();
        // Pairs are written as "position,factor" joined by ';' with InvariantCulture, so ',' is
        // never a decimal separator. "0.##" keeps two decimals: 0.333 becomes "0.33", so
        // converting back may not give identical values.
        for (int i = 0; i < blend.Factors.Length; i++)
        {
          sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, 
            "{0}{1:0.##},{2:0.##}", i == 0 ? string.Empty : ";",
            blend.Positions[i], blend.Factors[i]);
        }

        return sb.ToString();
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/ConvertFrom/*"/>
    public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
      Blend result = null;
      string str = value as string;
      // Null, empty or blank text gives a null Blend rather than an exception.
      if (str != null) str = str.Trim();
      if (!string.IsNullOrEmpty(str))
      {
        // parse format "p1,f1;p2,f2;..."
        string[] data = str.Split(';');
        // Split always returns at least one element, so count is at least 1 here.
        int count = data.Length;
        if (count > 0)
        {
          // decode values:
          var nums = System.Globalization.NumberStyles.Any;
          var ci = System.Globalization.CultureInfo.InvariantCulture;
          float[] positions = new float[count];
          float[] factors = new float[count];
          for (int i = 0; i < count; i++)
          {
            // get two values:
            string[] info = data[i].Split(',');
            if (info.Length != 2)
            {
              throw new ArgumentException("Invalid Blend string: format is 'p1,f1;p2,f2;...' where p are positions and f are factors between 0 and 1.");
            }
            float p, f;
            // NumberStyles.Any also accepts forms such as "5e-1".
            if (!float.TryParse(info[0], nums, ci, out p) ||
              !float.TryParse(info[1], nums, ci, out f))
            {
              throw new ArgumentException("Invalid Blend string: can't parse float values.");
            }
            positions[i] = p;
            factors[i] = f;
          }

          // sanity checks:
          if (positions[0] != 0f || positions[count - 1] != 1f)
          {
            // The bounds are compared exactly, so "1.0" passes but "0.999" does not. A single pair
            // can never pass, since it would have to be both 0 and 1.
            throw new ArgumentException("Invalid Blend string: first position must be 0, last must be 1.");
          }

          // validate items:
          for (int i = 0; i < count; i++)
          {
            if (positions[i] < 0 || positions[i] > 1 || factors[i] < 0 || factors[i] > 1)
            {
              throw new ArgumentException("Invalid Blend string: positions and factors must be between 0 and 1.");
            }
            if (i > 0)
            {
              // Only a decrease throws; equal neighbouring positions are accepted.
              if (positions[i] < positions[i - 1])
              {
                throw new ArgumentException("Invalid Blend string: positions are not strictly ascending.");
              }
            }
          }

          // setup new blend:
          result = new Blend(count);
          result.Positions = positions;
          result.Factors = factors;
        }
      }

      return result;
    }

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/GetCreateInstanceSupported/*"/>
    public override bool GetCreateInstanceSupported(System.ComponentModel.ITypeDescriptorContext context)
    {
      return false;
    }
  }

  /// <summary> A type converter that allows design time editing of blends as a string: the format is positions and colors separated by semicolons (e.g. "0,#FF0000;0.5,#00FF00;1,#0000FF"). For more information see <see cref="ColorBlend"/>.</summary>
  public class ColorBlendConverter : System.ComponentModel.TypeConverter
  {
    static private System.ComponentModel.TypeConverter s_colorTc;

    static ColorBlendConverter()
    {
      // The Color converter is fetched once and shared by every instance.
      s_colorTc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Color));
    }

    private static string ColorToString(Color color)
    {
      return s_colorTc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, color);
    }
    private static Color StringToColor(string str)
    {
        return (Color)s_colorTc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, str);
    }

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/CanConvertFrom/*"/>
    public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
    {
      return sourceType == typeof(string);
    }

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/CanConvertTo/*"/>
    public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
    {
      return destinationType == typeof(string);
    }

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/ConvertTo/*"/>
    public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
      ColorBlend blend = value as ColorBlend;
      if (blend != null && destinationType == typeof(string))
      {
        var sb = new System.Text.StringBuilder();
        for (int i = 0; i < blend.Positions.Length; i++)
        {
          // Pairs are written as "position|color" because invariant color text for a non-named
          // color separates its components with commas, as in "255, 0, 0". ';' joins the pairs.
          sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
            "{0}{1:0.##}|{2}", i == 0 ? string.Empty : ";",
            blend.Positions[i], ColorToString(blend.Colors[i]));
        }

        return sb.ToString();
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/ConvertFrom/*"/>
    public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
      ColorBlend result = null;
      string str = value as string;
      // Null, empty or blank text gives a null ColorBlend rather than an exception.
      if (str != null) str = str.Trim();
      if (!string.IsNullOrEmpty(str))
      {
        // parse format "p1|c1;p2|c2;..."
        string[] data = str.Split(';');
        int count = data.Length;
        if (count > 0)
        {
          // decode values:
          var nums = System.Globalization.NumberStyles.Any;
          var ci = System.Globalization.CultureInfo.InvariantCulture;
          float[] positions = new float[count];
          Color[] colors = new Color[count];
          for (int i = 0; i < count; i++)
          {
            // get two values:
            string[] info = data[i].Split('|');
            if (info.Length != 2)
            {
              throw new ArgumentException("Invalid ColorBlend string: format is 'p1|c1;p2|c2;...' where p are positions between 0 and 1 and c are colors.");
            }
            float p;
            if (!float.TryParse(info[0], nums, ci, out p))
            {
              throw new ArgumentException("Invalid ColorBlend string: can't parse float position value.");
            }
            positions[i] = p;
            // A color that converts to Color.Empty is rejected by the check below.
            colors[i] = StringToColor(info[1]);
          }

          // sanity checks:
          if (positions[0] != 0f || positions[count - 1] != 1f)
          {
            // The bounds are compared exactly, and a single pair can never pass.
            throw new ArgumentException("Invalid ColorBlend string: first position must be 0, last must be 1.");
          }

          // validate items:
          for (int i = 0; i < count; i++)
          {
            if (positions[i] < 0 || positions[i] > 1)
            {
              throw new ArgumentException("Invalid ColorBlend string: positions must be between 0 and 1.");
            }
            if (i > 0)
            {
              // Only a decrease throws; equal neighbouring positions are accepted.
              if (positions[i] < positions[i - 1])
              {
                throw new ArgumentException("Invalid ColorBlend string: positions are not strictly ascending.");
              }
            }
            if (colors[i].IsEmpty)
            {
              throw new ArgumentException("Invalid ColorBlend string: empty colors are not allowed.");
            }
          }

          // setup new blend:
          result = new ColorBlend(count);
          result.Positions = positions;
          result.Colors = colors;
        }
      }

      return result;
    }

    /// <include file='CodeDoc/CommonTypeConverters.xml' path="doc/GetCreateInstanceSupported/*"/>
    public override bool GetCreateInstanceSupported(System.ComponentModel.ITypeDescriptorContext context)
    {
      return false;
    }
  }
}
