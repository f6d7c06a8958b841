/*
 * Public enumerations for gauge appearance: alignment, border dash style, brush kind, clip
 * combining, flipping, gradient direction and falloff, image layout, mark shape, orientation,
 * range anti-aliasing and value color falloff. Every member has an explicit value starting at
 * zero, so each enum's first member is its default.
 */
namespace C1.Win.C1Gauge
{
  public enum C1GaugeAlignment
  {
    In = 0,
    Out = 1,
    Center = 2,
  }

  public enum C1GaugeBorderStyle
  {
    None = 0,
    Solid = 1,
    Dash = 2,
    Dot = 3,
    DashDot = 4,
    DashDotDot = 5,
  }

  public enum C1GaugeBrushType
  {
    None = 0,
    SolidColor = 1,
    Gradient = 2,
    Hatch = 3,
    Texture = 4,
  }

  public enum C1GaugeClipOperation
  {
    None = 0,
    Replace = 1,
    Intersect = 2,
    Union = 3,
    Xor = 4,
    Exclude = 5,
    Complement = 6,
  }

  public enum C1GaugeFlipType
  {
    FlipNone = 0,
    FlipX = 1,
    FlipY = 2,
    /// <summary>
    /// The value 3 equals FlipX | FlipY.
    /// </summary>
    FlipXY = 3,
  }

  public enum C1GaugeGradientDirection
  {
    Horizontal = 0,
    Vertical = 1,
    ForwardDiagonal = 2,
    BackwardDiagonal = 3,
    RadialInner = 4,
    RadialOuter = 5,
    CornerRay = 6,
  }

  public enum C1GaugeGradientFalloff
  {
    Plain = 0,
    Triangular = 1,
    SigmaBell = 2,
  }

  public enum C1GaugeImageLayout
  {
    None = 0,
    Tile = 1,
    Center = 2,
    Stretch = 3,
    Zoom = 4,
  }

  public enum C1GaugeMarkShape
  {
    Custom = 0,
    Rectangle = 1,
    Round = 2,
    Triangle = 3,
  }

  public enum C1GaugeOrientation
  {
    Horizontal = 0,
    Vertical = 1,
  }

  public enum C1GaugeRangeAntiAliasing
  {
    None = 0,
    LowQuality = 1,
    HighQuality = 2,
  }

  public enum C1GaugeValueColorFalloff
  {
    None = 0,
    Linear = 1,
    Smooth = 2,
    Sharp = 3,
  }
}
