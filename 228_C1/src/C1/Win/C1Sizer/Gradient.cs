using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.C1Sizer.Localization;

namespace C1.Win.C1Sizer
{
  /// <summary>
  /// Represents the style used to render a gradient background.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Gradient : ElementBase
  {
    /// <summary>
    /// The gradient holds no state of its own; every property reads and writes the owning sizer's
    /// Style, so this reference must be set before any property is used.
    /// </summary>
    private C1Sizer _sizer; 

    internal Gradient(C1Sizer sizer) {
      _sizer = sizer; 
    }

    /// <summary>
    /// Gets or sets the secondary color used to build the background gradient.
    /// </summary>
    [C1Category("Gradient")]
    [DefaultValue(typeof(Color), "Transparent")]
    [C1Description("Gradient.BackColor2", "Gets or sets the secondary color used to build the background gradient.")]
    public Color BackColor2 {
      get { return _style.BackColor2; }
      set { _style.BackColor2 = value; Changed(); }
    }

    /// <summary>
    /// Gets or sets the type of gradient used to paint the background.
    /// </summary>
    [C1Category("Gradient")]
    [DefaultValue(GradientMode.None)]
    [C1Description("Gradient.Mode", "Gets or sets the type of gradient used to paint the background.")]
    public GradientMode Mode {
      get { return _style.GradientMode; }
      set { _style.GradientMode = value; Changed(); }
    }

    /// <summary>
    /// Gets or sets whether to apply gamma correction to the background gradient.
    /// </summary>
    [C1Category("Gradient")]
    [DefaultValue(true)]
    [C1Description("Gradient.GammaCorrection", "Gets or sets whether to apply gamma correction to the background gradient.")]
    public bool GammaCorrection {
      get { return _style.GammaCorrection; }
      set { _style.GammaCorrection = value; Changed(); }
    }

    /// <summary>
    /// Gets or sets the Blend object used to paint the background gradient.
    /// </summary>
    [C1Category("Gradient")]
    [DefaultValue(null)]
    [C1Description("Gradient.Blend", "Gets or sets the Blend object used to paint the background gradient.")]
    [TypeConverter(typeof(BlendConverter))]
    public Blend Blend {
      get { return _style.GradientBlend; }
      set { _style.GradientBlend = value; Changed(); }
    }

    /// <summary>
    /// Gets or sets the Point that represents the center of a radial gradient background in percentage units.
    /// </summary>
    [C1Category("Gradient")]
    [DefaultValue(typeof(Point), "50,50")]
    [C1Description("Gradient.Center", "Gets or sets the Point that represents the center of a radial gradient background in percentage units.")]
    [TypeConverter(typeof(PointConverter))]
    public Point Center {
      get { return _style.GradientCenter; }
      set { _style.GradientCenter = value; Changed(); }
    }

    /// <summary>
    /// Resolved on each access, so replacing the sizer's Style object is picked up without
    /// rebinding this wrapper.
    /// </summary>
    Style _style => _sizer.Style; 
    /// <summary>
    /// Every setter repaints the whole sizer, since the gradient covers its background.
    /// </summary>
    void Changed() {
      _sizer.Invalidate(); 
    }
  }
}
