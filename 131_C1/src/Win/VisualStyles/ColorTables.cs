/*
 * Holds visual-style colors as plain data: each class groups public Color or
 * LinearGradientColorTable fields for one control part, and most of these start as Color.Empty for
 * callers to fill in. HexColorConverter turns six-digit RGB hex strings into opaque colors, and
 * two constructors use it to seed fixed defaults. LinearGradientColorTable pairs a start and end
 * color with an angle and reports whether it is empty or a single solid color.
 */
using System;
using System.Drawing;

namespace C1.Win.VisualStyles
{
  // Hex to Color converter
  internal class HexColorConverter
  {
    /// <summary>
    /// Parses the first six characters as red, green and blue hex pairs with alpha fixed at 255, so
    /// "FF8000" gives (255, 128, 0). Null or empty input returns Color.Empty, fewer than six
    /// characters throw from Substring, and non-hex digits throw FormatException.
    /// </summary>
    public static Color FromString(string rgbHex)
    {
      if (string.IsNullOrEmpty(rgbHex))
        return Color.Empty;
      return Color.FromArgb(
        Convert.ToInt32(rgbHex.Substring(0, 2), 16),
        Convert.ToInt32(rgbHex.Substring(2, 2), 16),
        Convert.ToInt32(rgbHex.Substring(4, 2), 16));
    }
  }

  // Gradient
  internal class LinearGradientColorTable
  {
    public Color Start;
    public Color End;
    public int  GradientAngle;

    /// <summary>
    /// Through chaining, every table starts at angle 90: no argument gives two empty colors, and
    /// one color gives a solid fill.
    /// </summary>
    public LinearGradientColorTable() : this(Color.Empty, Color.Empty) { }
    public LinearGradientColorTable(Color color) : this(color, color) { }
    public LinearGradientColorTable(Color start, Color end) : this(start, end, 90) { }
    public LinearGradientColorTable(Color start, Color end, int gradientAngle)
    {
      this.Start = start;
      this.End   = end;
      this.GradientAngle = gradientAngle;
    }
    public bool IsEmpty
    {
      // A default-constructed table is both empty and solid.
      get { return this.Start.IsEmpty && this.End.IsEmpty; }
    }
    public bool IsSolid
    {
      // Color equality also compares named and known-color state, so a named color and FromArgb
      // with the same ARGB values do not count as solid.
      get { return this.Start == this.End; }
    }
  }

  internal class Office2007ColorItemColorTable
  {
    public Color Border;
    public Color MouseOverInnerBorder;
    public Color MouseOverOuterBorder;
    
    public Office2007ColorItemColorTable()
    {
      ColorConverter cvt = new ColorConverter();
      // These defaults are fixed; no constructor argument changes them.
      this.Border                 = HexColorConverter.FromString("ECE9D8");
      this.MouseOverInnerBorder   = HexColorConverter.FromString("FFE294");
      this.MouseOverOuterBorder   = HexColorConverter.FromString("F29436");   
    }
  }
  
  // TextBox
  internal class Office2007TextBoxColorTable
  {
    /// <summary>
    /// All three stay Color.Empty until a caller assigns them.
    /// </summary>
    public Color BackColor = Color.Empty;
    public Color ForeColor = Color.Empty;
    public Color BorderColor = Color.Empty;
    
    public Office2007TextBoxColorTable()
    {}
  }

  // Button
  internal class Office2007ButtonColorTable
  {
    /// <summary>
    /// Each gradient table starts empty with angle 90 and must be filled in by a caller.
    /// </summary>
    public LinearGradientColorTable TopBackground = new LinearGradientColorTable();
    public LinearGradientColorTable TopBackgroundHighlight = new LinearGradientColorTable();

    public LinearGradientColorTable BottomBackground = new LinearGradientColorTable();
    public LinearGradientColorTable BottomBackgroundHighlight = new LinearGradientColorTable();

    public LinearGradientColorTable InnerBorder = new LinearGradientColorTable();
    public LinearGradientColorTable OuterBorder = new LinearGradientColorTable();

    public LinearGradientColorTable SplitBorder = new LinearGradientColorTable();
    public LinearGradientColorTable SplitBorderLight = new LinearGradientColorTable();

    public Color ForeColor = Color.Empty;
    public Color Arrow = Color.Empty;
    public Color ArrowShadow = Color.Empty;
    
    public Office2007ButtonColorTable()
    {
      // Field initializers run before this body, so these values replace the Color.Empty set
      // above.
      this.Arrow = HexColorConverter.FromString("b7b7b7");
      this.ArrowShadow = HexColorConverter.FromString("ededed");
    }
  }
  
  // Form
  internal class Office2007FormStateColorTable
  {
    public Color CaptionText = Color.Empty;
    /// <summary>
    /// Unlike the Color fields, the two gradient tables have no initializer and stay null until
    /// assigned, so users must set or check them.
    /// </summary>
    public LinearGradientColorTable CaptionBottomBackground;
    public LinearGradientColorTable CaptionTopBackground;
    public Color InnerBorder = Color.Empty;
    public Color OuterBorder = Color.Empty;
    
    public Office2007FormStateColorTable()
    {
    }
  }
  
  internal class Office2007FormColorTable
  {
    /// <summary>
    /// Active and Inactive are separate instances, so changing one state's colors leaves the other
    /// untouched.
    /// </summary>
    public Office2007FormStateColorTable Active = new Office2007FormStateColorTable();
    public Office2007FormStateColorTable Inactive = new Office2007FormStateColorTable();

    public Color BackColor = Color.Empty;

    public Office2007FormColorTable()
    {
    }
  }

  // Dialog Launcher
  internal class Office2007DialogLauncherColorTable
  {
    /// <summary>
    /// Each table gets three independent instances, one per state.
    /// </summary>
    public Office2007DialogLauncherStateColorTable Default = new Office2007DialogLauncherStateColorTable();
    public Office2007DialogLauncherStateColorTable Hover = new Office2007DialogLauncherStateColorTable();
    public Office2007DialogLauncherStateColorTable Pressed = new Office2007DialogLauncherStateColorTable();
   
    public Office2007DialogLauncherColorTable()
    {
    }
  }
}
