/*
 * Defines a chart style whose simple appearance settings live in a property bag and fall back to a
 * linked base style, or to fixed defaults when no base is linked. Each getter passes the fallback
 * value into GetProperty, so a local value wins and inheritance is resolved at read time rather
 * than by copying. Border and font are child objects that follow the base style's border and font
 * through SetBaseStyle and report their changes as changes to this style. A single static
 * PropsTable pairs each property name with a writer, which emits only locally set or non-default
 * values, and a reader, which assigns the value back.
 */
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Serialization;
using System.Drawing;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// Represents chart style. The style doesn't support inheritance
  /// though values retrieved from inherited objects.
  /// </summary>
  public class ChartStyle : ChartPropertyBagObject
  {
    #region Static members

    #region Constants

    /// <summary>
    /// These names are both the keys in the property bag and the names written by the serializer,
    /// so renaming one breaks reading of previously saved styles.
    /// </summary>
    private const string
      c_Autowrap = "Autowrap",
      c_BackColor = "BackColor",
      c_BackColor2 = "BackColor2",
      c_Border = "Border",
      c_Font = "Font",
      c_ForeColor = "ForeColor",
      c_GradientStyle = "GradientStyle",
      c_HatchStyle = "HatchStyle",
      c_HorizontalAlignment = "HorizontalAlignment",
      c_ImageAlignment = "ImageAlignment",
      c_Opaque = "Opaque",
      c_Rotation = "Rotation",
      c_VerticalAlignment = "VerticalAlignment",
      c_VerticalText = "VerticalText";

    private const bool
      c_DefAutowrap = true,
      c_DefOpaque = true,
      c_DefVerticalText = false;

    private const ChartGradientStyle
      c_DefGradientStyle = ChartGradientStyle.None;

    private const ChartHatchStyle
      c_DefHatchStyle = ChartHatchStyle.None;

    private const ChartAlignHorz
      c_DefHorizontalAlignment = ChartAlignHorz.Center;

    private const ChartAlignVert
      c_DefVerticalAlignment = ChartAlignVert.Center;

    private const ChartAlignImage
      c_DefImageAlignment = ChartAlignImage.Center;

    private const ChartRotation
      c_DefRotation = ChartRotation.Rotate0;

    /// <summary>
    /// Used as the BackColor fallback when no base style is linked; unlike the other color defaults
    /// it is an instance field rather than static.
    /// </summary>
    private readonly System.Drawing.Color
      c_DefBackColor = C1.Win.Interop.C1Colors.Transparent;

    #endregion

    #region Static fields

    private static readonly System.Drawing.Color
      c_DefBackColor2 = C1.Win.Interop.C1Colors.Transparent,
      c_DefForeColor = C1.Win.Interop.C1Colors.Black;

    /// <summary>
    /// Created once when the type is initialized and shared by every ChartStyle, because
    /// GetPropsTable hands out this same instance.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    #endregion

    #region Nested classes

    /// <summary>
    /// Maps each serialized property name to a writer lambda (w, o) and a reader lambda (r, o),
    /// where o is the ChartStyle being saved or loaded.
    /// </summary>
    private class PropsTable : C1PropsTable<ChartStyle>
    {
      #region Constructors

      public PropsTable()
      {
        // Each writer checks the matching ShouldSerialize method first, so values that are only
        // inherited or defaulted are not written, and loading them back leaves the bag without
        // them.
        RegisterProp(
          c_Autowrap,
          (w, o) =>
          {
            if (o.ShouldSerializeAutowrap())
              w.WriteBool(c_Autowrap, o.Autowrap);
          },
          (r, o) =>
          {
            o.Autowrap = r.ReadBool();
          });

        RegisterProp(
          c_BackColor,
          (w, o) =>
          {
            if (o.ShouldSerializeBackColor())
              w.WriteColor(c_BackColor, o.BackColor);
          },
          (r, o) =>
          {
            o.BackColor = r.ReadColor();
          });

        RegisterProp(
          c_BackColor2,
          (w, o) =>
          {
            if (o.ShouldSerializeBackColor2())
              w.WriteColor(c_BackColor2, o.BackColor2);
          },
          (r, o) =>
          {
            o.BackColor2 = r.ReadColor();
          });

        RegisterProp(
          c_ForeColor,
          (w, o) =>
          {
            if (o.ShouldSerializeForeColor())
              w.WriteColor(c_ForeColor, o.ForeColor);
          },
          (r, o) =>
          {
            o.ForeColor = r.ReadColor();
          });

        RegisterProp(
          c_Opaque,
          (w, o) =>
          {
            if (o.ShouldSerializeOpaque())
              w.WriteBool(c_Opaque, o.Opaque);
          },
          (r, o) =>
          {
            o.Opaque = r.ReadBool();
          });

        RegisterProp(
          c_VerticalText,
          (w, o) =>
          {
            if (o.ShouldSerializeVerticalText())
              w.WriteBool(c_VerticalText, o.VerticalText);
          },
          (r, o) =>
          {
            o.VerticalText = r.ReadBool();
          });

        RegisterProp(
          c_GradientStyle,
          (w, o) =>
          {
            if (o.ShouldSerializeGradientStyle())
              w.WriteEnum(c_GradientStyle, o.GradientStyle);
          },
          (r, o) =>
          {
            o.GradientStyle = r.ReadEnum<ChartGradientStyle>();
          });

        RegisterProp(
          c_HatchStyle,
          (w, o) =>
          {
            if (o.ShouldSerializeHatchStyle())
              w.WriteEnum(c_HatchStyle, o.HatchStyle);
          },
          (r, o) =>
          {
            o.HatchStyle = r.ReadEnum<ChartHatchStyle>();
          });

        RegisterProp(
          c_HorizontalAlignment,
          (w, o) =>
          {
            if (o.ShouldSerializeHorizontalAlignment())
              w.WriteEnum(c_HorizontalAlignment, o.HorizontalAlignment);
          },
          (r, o) =>
          {
            o.HorizontalAlignment = r.ReadEnum<ChartAlignHorz>();
          });

        RegisterProp(
          c_VerticalAlignment,
          (w, o) =>
          {
            if (o.ShouldSerializeVerticalAlignment())
              w.WriteEnum(c_VerticalAlignment, o.VerticalAlignment);
          },
          (r, o) =>
          {
            o.VerticalAlignment = r.ReadEnum<ChartAlignVert>();
          });

        RegisterProp(
          c_ImageAlignment,
          (w, o) =>
          {
            if (o.ShouldSerializeImageAlignment())
              w.WriteEnum(c_ImageAlignment, o.ImageAlignment);
          },
          (r, o) =>
          {
            o.ImageAlignment = r.ReadEnum<ChartAlignImage>();
          });

        RegisterProp(
          c_Rotation,
          (w, o) =>
          {
            if (o.ShouldSerializeRotation())
              w.WriteEnum(c_Rotation, o.Rotation);
          },
          (r, o) =>
          {
            o.Rotation = r.ReadEnum<ChartRotation>();
          });

        RegisterProp(
          c_Font,
          (w, o) =>
          {
            // The font is written from the holder itself rather than from the Font property, so
            // the holder's own ShouldSerialize rules decide what is meaningful.
            if (o.ShouldSerializeFont())
              w.WriteFont(c_Font, o._font);
          },
          (r, o) =>
          {
            // The reader fills the existing _font holder in place instead of replacing it, which
            // keeps its Parent link and the PropertyChanged subscription made in Init.
            r.ReadFont(o._font);
          });

        RegisterProp(
          c_Border,
          (w, o) =>
          {
            // Border is serialized as a nested object and, like the font, read back into the same
            // _border instance so its base-border link and event handler survive loading.
            if (o.ShouldSerializeBorder())
              w.WriteObject(c_Border, o._border);
          },
          (r, o) =>
          {
            r.ReadObject(o._border);
          });
      }

      #endregion
    }

    #endregion

    #endregion

    #region Fields

    /// <summary>
    /// Null means no inheritance; every getter then falls back to the constant defaults declared
    /// above.
    /// </summary>
    private ChartStyle _baseStyle;
    /// <summary>
    /// Readonly so the instance wired to this style in Init is never swapped; it is changed only
    /// through its own members, AssignFrom and ResetProperties.
    /// </summary>
    private readonly ChartBorder _border = new ChartBorder();
    /// <summary>
    /// Starts with no parent; SetBaseStyle later points its Parent at the base style's font.
    /// </summary>
    private FontHolder _font = new FontHolder(null, null);

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ChartStyle"/> class
    /// </summary>
    public ChartStyle()
    {
      // Hooks the child objects so that any edit to the border or font raises this style's
      // PropertyChanged under the Border or Font name.
      Init();
    }

    private void Init()
    {
      // Forwarding child events lets listeners of the style react to nested edits such as a border
      // width change without subscribing to the border directly.
      _border.PropertyChanged +=
        (sender, e) => OnPropertyChanged(c_Border);

      _font.PropertyChanged +=
        (sender, e) => OnPropertyChanged(c_Font);
    }

#endregion

    #region Methods

    /// <summary>
    /// Relinks all three inheritance sources at once: property lookups, the border's base border
    /// and the font's parent. Passing null detaches them, so values that are not set locally revert
    /// to the constant defaults.
    /// </summary>
    internal void SetBaseStyle(ChartStyle style)
    {
      _baseStyle = style;
      _border.SetBaseBorder(style == null ? null : _baseStyle.Border);
      _font.Parent = _baseStyle == null ? null : _baseStyle.Font;
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Indicates whether text automatically wraps.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.Autowrap", "Indicates whether text automatically wraps.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public bool Autowrap
    {
      // The fallback is true when no base style exists, which matches the Autowrap default;
      // otherwise it is the base style's Autowrap, which may itself be inherited further up the
      // chain.
      get { return (bool)GetProperty(c_Autowrap, _baseStyle == null || _baseStyle.Autowrap); }
      set { SetProperty(c_Autowrap, value); }
    }

    /// <summary>
    /// Determines whether the <see cref="Autowrap"/> property should be persisted
    /// </summary>
    /// <returns>true if the property wasn't default, false otherwise</returns>
    public bool ShouldSerializeAutowrap()
    {
      // True when a value is stored locally, even if it equals the inherited value; in that case
      // it is still written on save.
      return HasProperty(c_Autowrap);
    }

    /// <summary>
    /// Sets the <see cref="Autowrap"/> to default value
    /// </summary>
    public void ResetAutowrap()
    {
      // Removing the local value makes the getter return the base style's value, or the default,
      // rather than storing the default explicitly.
      RemoveProperty(c_Autowrap);
    }

    /// <summary>
    /// The background color.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.BackColor", "The background color.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public Color BackColor
    {
      // Example: if base style A has BackColor set to Red and style B, linked to A, has none,
      // B.BackColor returns Red while B.ShouldSerializeBackColor is false; with no base linked it
      // returns Transparent.
      get { return (Color)GetProperty(c_BackColor, _baseStyle == null ? c_DefBackColor : _baseStyle.BackColor); }
      set { SetProperty(c_BackColor, value); }
    }
    public bool ShouldSerializeBackColor()
    {
      return HasProperty(c_BackColor);
    }

    public void ResetBackColor()
    {
      RemoveProperty(c_BackColor);
    }

    /// <summary>
    /// The second background color for gradient or hatch background.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.BackColor2", "The second background color for gradient or hatch background.")]
    [System.ComponentModel.NotifyParentProperty(true)]
    public Color BackColor2
    {
      get { return (Color)GetProperty(c_BackColor2, _baseStyle == null ? c_DefBackColor2 : _baseStyle.BackColor2); }
      set { SetProperty(c_BackColor2, value); }
    }
    public bool ShouldSerializeBackColor2()
    {
      return HasProperty(c_BackColor2);
    }

    public void ResetBackColor2()
    {
      RemoveProperty(c_BackColor2);
    }

    /// <summary>
    /// The chart border.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.Border", "The chart border.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public ChartBorder Border
    {
      // Get-only: callers edit the returned border in place, and its changes reach this style
      // through the handler attached in Init.
      get { return _border; }
    }
    public bool ShouldSerializeBorder()
    {
      // Unlike the bag-backed properties, the border decides for itself whether it holds anything
      // worth saving.
      return !_border.IsDefault;
    }

    public void ResetBorder()
    {
      // The change is raised here explicitly, so listeners are notified of the reset under the
      // Border name.
      _border.ResetProperties();
      OnPropertyChanged(c_Border);
    }

    /// <summary>
    /// The chart font.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.Font", "The chart font.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public FontHolder Font
    {
      get { return _font; }
      set
      {
        // Copies only the font value into the existing holder, keeping the holder's parent and
        // event wiring. The assigned holder must not be null, because its Font is read.
        _font.Font = value.Font;
        OnPropertyChanged(c_Font);
      }
    }
    public bool ShouldSerializeFont()
    {
      // Delegates to the holder, which also drives IsDefault and the Font writer in PropsTable.
      return _font.ShouldSerialize();
    }

    public void ResetFont()
    {
      // Reset clears the holder's own font so it can defer to its parent again, then the change is
      // announced under the Font name.
      _font.Reset();
      OnPropertyChanged(c_Font);
    }

    /// <summary>
    /// The foreground color.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.ForeColor", "The foreground color.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public Color ForeColor
    {
      // The fallback is Black when no base style is linked, otherwise the base style's ForeColor.
      get { return (Color)GetProperty(c_ForeColor, _baseStyle == null ? c_DefForeColor : _baseStyle.ForeColor); }
      set { SetProperty(c_ForeColor, value); }
    }
    public bool ShouldSerializeForeColor()
    {
      return HasProperty(c_ForeColor);
    }

    public void ResetForeColor()
    {
      RemoveProperty(c_ForeColor);
    }

    /// <summary>
    /// The style of gradient background filling.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.GradientStyle", "The style of gradient background filling.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public ChartGradientStyle GradientStyle
    {
      // Same lookup pattern as the colors: local value first, then the base style's value, then
      // the None default.
      get { return (ChartGradientStyle)GetProperty(c_GradientStyle, _baseStyle == null ? c_DefGradientStyle : _baseStyle.GradientStyle); }
      set { SetProperty(c_GradientStyle, value); }
    }
    public bool ShouldSerializeGradientStyle()
    {
      return HasProperty(c_GradientStyle);
    }

    public void ResetGradientStyle()
    {
      RemoveProperty(c_GradientStyle);
    }

    /// <summary>
    /// The style of gradient background filling.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.HatchStyle", "The style of gradient background filling.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public ChartHatchStyle HatchStyle
    {
      get { return (ChartHatchStyle)GetProperty(c_HatchStyle, _baseStyle == null ? c_DefHatchStyle : _baseStyle.HatchStyle); }
      set { SetProperty(c_HatchStyle, value); }
    }
    public bool ShouldSerializeHatchStyle()
    {
      return HasProperty(c_HatchStyle);
    }

    public void ResetHatchStyle()
    {
      RemoveProperty(c_HatchStyle);
    }

    /// <summary>
    /// The text horizontal alignment.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.HorizontalAlignment", "The text horizontal alignment.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public ChartAlignHorz HorizontalAlignment
    {
      get { return (ChartAlignHorz)GetProperty(c_HorizontalAlignment, _baseStyle == null ? c_DefHorizontalAlignment : _baseStyle.HorizontalAlignment); }
      set { SetProperty(c_HorizontalAlignment, value); }
    }
    public bool ShouldSerializeHorizontalAlignment()
    {
      return HasProperty(c_HorizontalAlignment);
    }

    public void ResetHorizontalAlignment()
    {
      RemoveProperty(c_HorizontalAlignment);
    }

    /// <summary>
    /// The image alignment.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.ImageAlignment", "The image alignment.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public ChartAlignImage ImageAlignment
    {
      get { return (ChartAlignImage)GetProperty(c_ImageAlignment, _baseStyle == null ? c_DefImageAlignment : _baseStyle.ImageAlignment); }
      set { SetProperty(c_ImageAlignment, value); }
    }
    public bool ShouldSerializeImageAlignment()
    {
      return HasProperty(c_ImageAlignment);
    }

    public void ResetImageAlignment()
    {
      RemoveProperty(c_ImageAlignment);
    }

    /// <summary>
    /// Indicates whether the background is opaque.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.Opaque", "Indicates whether the background is opaque.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public bool Opaque
    {
      // Like Autowrap, the expression yields true when no base is linked, matching the Opaque
      // default.
      get { return (bool)GetProperty(c_Opaque, _baseStyle == null || _baseStyle.Opaque); }
      set { SetProperty(c_Opaque, value); }
    }
    public bool ShouldSerializeOpaque()
    {
      return HasProperty(c_Opaque);
    }

    public void ResetOpaque()
    {
      RemoveProperty(c_Opaque);
    }

    /// <summary>
    /// The text rotation.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.Rotation", "The text rotation.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public ChartRotation Rotation
    {
      get { return (ChartRotation)GetProperty(c_Rotation, _baseStyle == null ? c_DefRotation : _baseStyle.Rotation); }
      set { SetProperty(c_Rotation, value); }
    }
    public bool ShouldSerializeRotation()
    {
      return HasProperty(c_Rotation);
    }

    public void ResetRotation()
    {
      RemoveProperty(c_Rotation);
    }

    /// <summary>
    /// The text vertical alignment.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.VerticalAlignment", "The text vertical alignment.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public ChartAlignVert VerticalAlignment
    {
      get { return (ChartAlignVert)GetProperty(c_VerticalAlignment, _baseStyle == null ? c_DefVerticalAlignment : _baseStyle.VerticalAlignment); }
      set { SetProperty(c_VerticalAlignment, value); }
    }
    public bool ShouldSerializeVerticalAlignment()
    {
      return HasProperty(c_VerticalAlignment);
    }

    public void ResetVerticalAlignment()
    {
      RemoveProperty(c_VerticalAlignment);
    }

    /// <summary>
    /// Indicates whether text is displayed vertically.
    /// </summary>
    [C1.Win.Localization.C1Category(typeof(AttrStrings), "Appearance")]
    [C1.Win.Localization.C1Description(typeof(AttrStrings), "ChartStyle.VerticalText", "Indicates whether text is displayed vertically.")]
    [System.ComponentModel.NotifyParentProperty(true)]
  public bool VerticalText
    {
      // With no base style the fallback is false, so text is horizontal unless set locally or
      // inherited.
      get { return (bool)GetProperty(c_VerticalText, _baseStyle == null ? c_DefVerticalText : _baseStyle.VerticalText); }
      set { SetProperty(c_VerticalText, value); }
    }
    public bool ShouldSerializeVerticalText()
    {
      return HasProperty(c_VerticalText);
    }

    public void ResetVerticalText()
    {
      RemoveProperty(c_VerticalText);
    }

    #endregion

    #region Overrides

    /// <summary>
    /// This method is for internal use and shouldn't be called.
    /// </summary>
    /// <param name="source"></param>
    public override void AssignFrom(ChartObject source)
    {
      // The base call handles the shared part; the border and font are copied only when the source
      // is also a ChartStyle, and any other source leaves them as they were.
      base.AssignFrom(source);
      ChartStyle style = source as ChartStyle;
      if (style == null)
        return;

      // The children copy each other's state rather than sharing instances, so this style keeps
      // its own border and font objects and the links set by SetBaseStyle. _baseStyle itself is
      // not copied.
      _border.AssignFrom(style._border);
      _font.AssignFrom(style._font);
    }

    internal override bool IsDefault
    {
      // A style counts as default only when all three parts agree: nothing reported by the base
      // check, no font to serialize and a default border.
      get { return base.IsDefault && !_font.ShouldSerialize() && _border.IsDefault; }
    }

    internal override void ResetProperties()
    {
      // Clears the child objects as well as the bag-backed values, so a reset style inherits
      // everything from its base style or the defaults.
      base.ResetProperties();
      _border.ResetProperties();
      _font.Reset();
    }

    #endregion

    #region IC1PropsTable methods

    internal override IC1PropsTable GetPropsTable()
    {
      // Returns the shared static table rather than building one for each instance; the table
      // holds no per-object state, only lambdas that take the object as a parameter.
      return s_PropsTable;
    }

    #endregion
  }
}
