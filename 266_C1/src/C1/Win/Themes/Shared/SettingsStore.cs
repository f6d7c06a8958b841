using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Themes.Shared
{
    /// <summary>
    /// Implemented by controls that take a theme: the theme object is handed in by the theme library.
    /// </summary>
    public interface IC1ThemeControl
    {
        void ThemeChanged(object newTheme);
    }

    /// <summary>
    /// Reads the values of a theme object (handed in by the theme library, its type unknown here) by
    /// calling its getters (HasValue, GetBool, GetInt, GetColor, ...) through reflection.
    /// Written from the callers in C1ScrollBar and ThemeScrollBars.
    /// </summary>
    internal class SettingsStore
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly object _theme;

        public SettingsStore(object theme)
        {
            _theme = theme;
        }

        private object Call(string method, string key)
        {
            MethodInfo mi = _theme.GetType().GetMethod(method, Flags, null, new Type[] { typeof(string) }, null);
            return mi == null ? null : mi.Invoke(_theme, new object[] { key });
        }

        public bool HasValue(string key)
        {
            object v = Call("HasValue", key);
            return v is bool && (bool)v;
        }

        public bool GetBool(string key)
        {
            return Convert.ToBoolean(Call("GetBool", key));
        }

        public bool GetBool(string key, bool defaultValue)
        {
            return HasValue(key) ? Convert.ToBoolean(Call("GetBool", key)) : defaultValue;
        }

        public int GetInt(string key)
        {
            return Convert.ToInt32(Call("GetInt", key));
        }

        public int GetInt(string key, int defaultValue)
        {
            return HasValue(key) ? GetInt(key) : defaultValue;
        }

        public Color GetColor(string key)
        {
            object v = Call("GetColor", key);
            return v is Color ? (Color)v : Color.Empty;
        }

        public Color GetColor(string key, Color defaultValue)
        {
            return HasValue(key) ? GetColor(key) : defaultValue;
        }

        public Image GetImage(string key)
        {
            return Call("GetImage", key) as Image;
        }

        public double GetDouble(string key)
        {
            return Convert.ToDouble(Call("GetDouble", key));
        }

        public double GetDouble(string key, double defaultValue)
        {
            return HasValue(key) ? GetDouble(key) : defaultValue;
        }

        public string GetString(string key, string defaultValue)
        {
            return HasValue(key) ? Convert.ToString(Call("GetString", key)) : defaultValue;
        }

        public Font GetFont(string key)
        {
            return Call("GetFont", key) as Font;
        }

        public Font GetFont(string key, Font defaultValue)
        {
            return HasValue(key) ? GetFont(key) ?? defaultValue : defaultValue;
        }

        /// <summary>
        /// The text of the enum value stored under the key.
        /// </summary>
        public string GetEnumText(string key)
        {
            return Convert.ToString(Call("GetEnumStr", key) ?? Call("GetString", key));
        }

        /// <summary>
        /// Whether neither the key nor any key below it holds a value.
        /// </summary>
        public bool IsTreeEmpty(string key)
        {
            object v = Call("IsTreeEmpty", key);
            return v is bool ? (bool)v : !HasValue(key);
        }

        public Padding GetThickness(string key)
        {
            object v = Call("GetThickness", key);
            if (v is Padding)
                return (Padding)v;
            if (v is C1.Framework.Thickness)
            {
                C1.Framework.Thickness t = (C1.Framework.Thickness)v;
                return new Padding(t.Left, t.Top, t.Right, t.Bottom);
            }
            return Padding.Empty;
        }

        public Padding GetThickness(string key, Padding defaultValue)
        {
            return HasValue(key) ? GetThickness(key) : defaultValue;
        }

        public T GetEnum<T>(string key, T defaultValue) where T : struct
        {
            if (!HasValue(key))
                return defaultValue;
            object v = Call("GetEnumStr", key) ?? Call("GetString", key);
            T result;
            return v != null && Enum.TryParse(v.ToString(), true, out result) ? result : defaultValue;
        }

        /// <summary>
        /// A background given by the theme as a color is a solid background; a missing key gives defaultValue.
        /// </summary>
        public BackgroundValue GetBackground(string key, BackgroundValue defaultValue)
        {
            if (!HasValue(key))
                return defaultValue;
            object v = Call("GetBackground", key);
            if (v is BackgroundValue)
                return (BackgroundValue)v;
            Color c = GetColor(key);
            return c.IsEmpty ? defaultValue : new SolidBackground(c);
        }
    }

    /// <summary>
    /// Parses the brush value stored under a theme key.
    /// </summary>
    internal static class BrushLoader
    {
        public static BackgroundValue ParseValueFromString(SettingsStore store, string key)
        {
            return store.GetBackground(key, null);
        }
    }

    /// <summary>
    /// A background a theme gives to a part: it makes the brush that fills a rectangle.
    /// </summary>
    public abstract class BackgroundValue
    {
        /// <summary>
        /// Whether the brush is built for the rectangle it fills (gradients) rather than once.
        /// </summary>
        public virtual bool RectangleAligned
        {
            get { return false; }
        }

        public abstract Brush CreateBrush(Rectangle rect);

        public static bool Equals(BackgroundValue a, BackgroundValue b)
        {
            return ReferenceEquals(a, b) || (a != null && a.Equals(b));
        }
    }

    /// <summary>
    /// A background of one color.
    /// </summary>
    public class SolidBackground : BackgroundValue
    {
        public SolidBackground(Color color)
        {
            Color = color;
        }

        public Color Color { get; }

        public override Brush CreateBrush(Rectangle rect)
        {
            return new SolidBrush(Color);
        }

        public override bool Equals(object obj)
        {
            return obj is SolidBackground && ((SolidBackground)obj).Color == Color;
        }

        public override int GetHashCode()
        {
            return Color.GetHashCode();
        }
    }

    /// <summary>
    /// A linear gradient between two colors along an angle (PolygonRotation, degrees).
    /// </summary>
    public class GradientBackgroundBase : BackgroundValue
    {
        public GradientBackgroundBase(Color color1, Color color2, float rotation)
        {
            Color1 = color1;
            Color2 = color2;
            PolygonRotation = rotation;
        }

        public Color Color1 { get; set; }

        public Color Color2 { get; set; }

        public float PolygonRotation { get; set; }

        public bool GammaCorrection { get; set; } = true;

        public Blend Blend { get; set; }

        public override bool RectangleAligned
        {
            get { return true; }
        }

        public override Brush CreateBrush(Rectangle rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return new SolidBrush(Color1);
            LinearGradientBrush brush = new LinearGradientBrush(rect, Color1, Color2, PolygonRotation);
            brush.GammaCorrection = GammaCorrection;
            if (Blend != null)
                brush.Blend = Blend;
            return brush;
        }
    }

    /// <summary>
    /// A linear gradient through several colors (InterpolationColors) along an angle.
    /// </summary>
    public class InterpolatedBrushDescriptor : GradientBackgroundBase
    {
        public InterpolatedBrushDescriptor(ColorBlend interpolationColors, float rotation)
            : base(interpolationColors.Colors[0], interpolationColors.Colors[interpolationColors.Colors.Length - 1], rotation)
        {
            InterpolationColors = interpolationColors;
        }

        public ColorBlend InterpolationColors { get; set; }

        public override Brush CreateBrush(Rectangle rect)
        {
            Brush brush = base.CreateBrush(rect);
            LinearGradientBrush linear = brush as LinearGradientBrush;
            if (linear != null)
                linear.InterpolationColors = InterpolationColors;
            return brush;
        }
    }

    /// <summary>
    /// A radial gradient from the center (Center, percent of the rectangle) to the rectangle's edge.
    /// </summary>
    public abstract class CenteredBackground : BackgroundValue
    {
        public Point Center { get; set; } = new Point(50, 50);

        public override bool RectangleAligned
        {
            get { return true; }
        }

        public override Brush CreateBrush(Rectangle rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return new SolidBrush(Color.Empty);
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(rect);
            PathGradientBrush brush = new PathGradientBrush(path);
            brush.CenterPoint = new PointF(rect.X + rect.Width * Center.X / 100f, rect.Y + rect.Height * Center.Y / 100f);
            Fill(brush);
            return brush;
        }

        protected abstract void Fill(PathGradientBrush brush);
    }

    /// <summary>
    /// A radial gradient between two colors.
    /// </summary>
    public class RadialGradientBackground : CenteredBackground
    {
        public Color CenterColor { get; set; }

        public Color SurroundColor { get; set; }

        public Blend Blend { get; set; }

        protected override void Fill(PathGradientBrush brush)
        {
            brush.CenterColor = CenterColor;
            brush.SurroundColors = new Color[] { SurroundColor };
            if (Blend != null)
                brush.Blend = Blend;
        }
    }

    /// <summary>
    /// A radial gradient through several colors.
    /// </summary>
    public class RadialInterpolatedBackground : CenteredBackground
    {
        public ColorBlend InterpolationColors { get; set; }

        protected override void Fill(PathGradientBrush brush)
        {
            brush.InterpolationColors = InterpolationColors;
        }
    }

    /// <summary>
    /// Maps a gradient's angle to the nearest C1.Framework.GradientMode.
    /// </summary>
    internal static class GradientModeMapper
    {
        public static byte AngleToGradientMode(float angle)
        {
            float a = angle % 180f;
            if (a < 0)
                a += 180f;
            switch ((int)Math.Round(a / 45f) % 4)
            {
                case 1: return 3;
                case 2: return 2;
                case 3: return 4;
                default: return 1;
            }
        }
    }

    /// <summary>
    /// A mark drawn on the vertical scroll bar's track at a position (percent of the track).
    /// </summary>
    public class ScrollBarAnnotation
    {
        public double Position { get; set; }

        public BackgroundValue Background { get; set; }

        public Color BackColor { get; set; } = Color.Gray;

        public Color BorderColor { get; set; }

        public int BorderWidth { get; set; }

        public int RoundedCorners { get; set; }

        public HorizontalAlignment Alignment { get; set; } = HorizontalAlignment.Center;

        public int Width { get; set; } = 100;

        public int Height { get; set; } = -1;

        public int DrawingOrder { get; set; }

        public Rectangle ClientBounds { get; internal set; }
    }
}
