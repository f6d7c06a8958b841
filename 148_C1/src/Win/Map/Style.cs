using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.FlexMap;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
  /// <summary>
  /// Defines all visual style attributes that are used by visual elements.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Style : StyleObject , IMapStyle 
  {
    #region Constructors
    private readonly Border _border;
    private readonly Line _stroke;

    /// <summary>
    /// This holds the default values. It is built with no base and no parent, so every chain of
    /// styles ends here.
    /// </summary>
    private static readonly Style _baseStyle;
    static Style()
    {
      // The defaults must be assigned before _baseStyle is filled, because static readonly fields
      // declared later in the class are not yet set at this point.
      DefBackColor = Color.Empty;
      DefBackColor2 = Color.Empty;
      DefForeColor = Color.Black;
      DefFont = Control.DefaultFont;
      // Border and Stroke get no defaults here, so they inherit nothing from this style.
      _baseStyle = new Style(null, null);
      _baseStyle.SetAttribute("Alignment", DefAlignment);
      _baseStyle.SetAttribute("BackColor", DefBackColor);
      _baseStyle.SetAttribute("BackColor2", DefBackColor2);
      _baseStyle.SetAttribute("Font", DefFont);
      _baseStyle.SetAttribute("ForeColor", DefForeColor);
      _baseStyle.SetAttribute("GradientStyle", DefGradientStyle);
    }

    /// <summary>
    /// A style made this way falls back to the default style only.
    /// </summary>
    internal Style() : this(_baseStyle, null)
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="Style"/> class.
    /// </summary>
    /// <param name="parentStyle">The parent style.</param>
    public Style(Style parentStyle) : this (_baseStyle, parentStyle)
    {
    }

    internal Style(Style baseStyle, Style parentStyle) : base(baseStyle, parentStyle)
    {
      // Border and Stroke follow the same base and parent chain as the style that owns them. Their
      // changes are reported through this style.
      _border = new Border(baseStyle == null ? null : baseStyle.Border, parentStyle == null ? null : parentStyle.Border);
      _stroke = new Line(baseStyle == null ? null : baseStyle.Stroke, parentStyle == null ? null : parentStyle.Stroke);
      _border.SetNotify(this);
      _stroke.SetNotify(this);
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets the alignment of the content.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Style.Alignment", "Gets or sets the alignment of the content.")]
    [NotifyParentProperty(true)]
    public ContentAlignment Alignment
    {
      // The cast relies on the default style supplying Alignment. The same holds for the other
      // casting getters.
      get { return (ContentAlignment)GetAttribute("Alignment"); }
      set { SetAttribute("Alignment", value); }
    }
    /// <summary>
    /// Determines if the <see cref="Alignment"/> propery should be serialized.
    /// </summary>
    public bool ShouldSerializeAlignment()
    {
      return HasAttribute("Alignment");
    }
    /// <summary>
    /// Resets the <see cref="Alignment"/> propery to its default value.
    /// </summary>
    public void ResetAlignment()
    {
      RemoveAttribute("Alignment");
    }

    /// <summary>
    /// Gets or sets the background color.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Style.BackColor", "Gets or sets the background color.")]
    [NotifyParentProperty(true)]
    public Color BackColor
    {
      get { return (Color)GetAttribute("BackColor"); }
      set { SetAttribute("BackColor", value); }
    }
    /// <summary>
    /// Determines if the <see cref="BackColor"/> propery should be serialized.
    /// </summary>
    public bool ShouldSerializeBackColor()
    {
      return HasAttribute("BackColor");
    }
    /// <summary>
    /// Resets the <see cref="BackColor"/> propery to its default value.
    /// </summary>
    public void ResetBackColor()
    {
      RemoveAttribute("BackColor");
    }

    /// <summary>
    /// Gets or sets the second gradient background color.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Style.BackColor2", "Gets or sets the second gradient background color.")]
    [NotifyParentProperty(true)]
    public Color BackColor2
    {
      get { return (Color)GetAttribute("BackColor2"); }
      set { SetAttribute("BackColor2", value); }
    }
    /// <summary>
    /// Determines if the <see cref="BackColor2"/> propery should be serialized.
    /// </summary>
    public bool ShouldSerializeBackColor2()
    {
      return HasAttribute("BackColor2");
    }
    /// <summary>
    /// Resets the <see cref="BackColor2"/> propery to its default value.
    /// </summary>
    public void ResetBackColor2()
    {
      RemoveAttribute("BackColor2");
    }

    /// <summary>
    /// Gets or sets the type of gradient background filling.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Style.GradientStyle", "Gets or sets the type of gradient background filling.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefGradientStyle)]
    public GradientStyle GradientStyle
    {
      get { return (GradientStyle)GetAttribute("GradientStyle"); }
      set { SetAttribute("GradientStyle", value); }
    }
    /// <summary>
    /// Determines if the <see cref="GradientStyle"/> propery should be serialized.
    /// </summary>
    public bool ShouldSerializeGradientStyle()
    {
      return HasAttribute("GradientStyle");
    }
    /// <summary>
    /// Resets the <see cref="GradientStyle"/> propery to its default value.
    /// </summary>
    public void ResetGradientStyle()
    {
      RemoveAttribute("GradientStyle");
    }

    /// <summary>
    /// Gets or sets the font object.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Style.Font", "Gets or sets the font object.")]
    [NotifyParentProperty(true)]
    public Font Font
    {
      get { return (Font)GetAttribute("Font"); }
      set
      {
        // Null is rejected so that an explicit Font never overrides the chain with null.
        if (value == null) throw new ArgumentNullException();
        SetAttribute("Font", value);
      }
    }
    /// <summary>
    /// Determines if the <see cref="Font"/> propery should be serialized.
    /// </summary>
    public bool ShouldSerializeFont()
    {
      return HasAttribute("Font");
    }
    /// <summary>
    /// Resets the <see cref="Font"/> propery to its default value.
    /// </summary>
    public void ResetFont()
    {
      RemoveAttribute("Font");
    }

    /// <summary>
    /// Gets or sets the foreground color.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Style.ForeColor", "Gets or sets the foreground color.")]
    [NotifyParentProperty(true)]
    public Color ForeColor
    {
      get { return (Color)GetAttribute("ForeColor"); }
      set { SetAttribute("ForeColor", value); }
    }
    /// <summary>
    /// Determines if the <see cref="ForeColor"/> propery should be serialized.
    /// </summary>
    public bool ShouldSerializeForeColor()
    {
      return HasAttribute("ForeColor");
    }
    /// <summary>
    /// Resets the <see cref="ForeColor"/> propery to its default value.
    /// </summary>
    public void ResetForeColor()
    {
      RemoveAttribute("ForeColor");
    }

    /// <summary>
    /// Gets the border object.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Style.Border", "Gets the border object.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Border Border
    {
      get { return _border; }
    }
    /// <summary>
    /// Determines if the <see cref="Border"/> propery should be serialized.
    /// </summary>
    public bool ShouldSerializeBorder()
    {
      return _border.ShouldSerialize();
    }
    /// <summary>
    /// Resets the <see cref="Border"/> propery to its default value.
    /// </summary>
    public void ResetBorder()
    {
      _border.Reset();
      NotifyChanges();
    }

    /// <summary>
    /// Gets the line object for stroke line.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Style.Stroke", "Gets the line object for stroke line.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Line Stroke
    {
      get { return _stroke; }
    }
    /// <summary>
    /// Determines if the <see cref="Stroke"/> propery should be serialized.
    /// </summary>
    public bool ShouldSerializeStroke()
    {
      return _stroke.ShouldSerialize();
    }
    /// <summary>
    /// Resets the <see cref="Stroke"/> propery to its default value.
    /// </summary>
    public void ResetStroke()
    {
      _stroke.Reset();
      NotifyChanges();
    }
    #endregion

    #region implementation
    internal override void SetParent(StyleObject parent)
    {
      // A parent that is not a Style is treated as no parent, and Border and Stroke are
      // re-parented to match.
      Style pstyle = parent as Style;
      base.SetParent(pstyle);
      _border.SetParent(pstyle == null ? null : pstyle._border);
      _stroke.SetParent(pstyle == null ? null : pstyle._stroke);
    }
    #endregion

    /// <summary>
    /// Gets a value indicating whether part or all content should be serialized.
    /// </summary>
    /// <returns>
    /// true if part or all of the content should be persisted; otherwise, false.
    /// </returns>
    internal override bool ShouldSerialize()
    {
      // Border and Stroke are checked separately because they are not kept in the attribute
      // dictionary.
      return base.ShouldSerialize() || ShouldSerializeBorder() || ShouldSerializeStroke();
    }

    /// <summary>
    /// Resets the <see cref="StyleObject"/> to its default value.
    /// </summary>
    internal override void Reset()
    {
      // base.Reset clears attributes silently; ResetBorder and ResetStroke each raise a
      // notification.
      base.Reset();
      ResetBorder();
      ResetStroke();
    }
    private static readonly Color DefBackColor;
    private static readonly Color DefBackColor2;
    private const GradientStyle DefGradientStyle = GradientStyle.None;
    private static readonly Color DefForeColor;
    private const ContentAlignment DefAlignment = ContentAlignment.TopLeft;
    private static readonly Font DefFont;
  }
}
