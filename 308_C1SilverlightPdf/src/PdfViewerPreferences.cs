using System;
using System.Collections.Generic;

namespace C1.Silverlight.Pdf
{
  /// <summary>
  /// Defines general preferences that affect the behavior of a PDF viewer.
  /// </summary>
  public class PdfViewerPreferences
  {
    PageLayout _pageLayout;
    PageMode   _pageMode;

    bool _hideToolbar;
    bool _hideMenubar;
    bool _fitWindow;
    bool _centerWindow;

    /// <summary>
    /// -1 means no ViewerPreferences object has been written. WriteRootEntries checks this before
    /// adding a reference.
    /// </summary>
    int _objID = -1;

    internal PdfViewerPreferences()
    {
      _pageLayout = PageLayout.ViewerDefault;
      _pageMode = PageMode.Automatic;
    }

    /// <summary>
    /// Gets or sets the way the documents should be displayed when first open.
    /// </summary>
    public PageMode PageMode 
    {
      get { return _pageMode; }
      set { _pageMode = value; }
    }
    /// <summary>
    /// Gets or sets the page layout to be used when the document is opened.
    /// </summary>
    public PageLayout PageLayout
    { 
      get { return _pageLayout; }
      set { _pageLayout = value; }
    }
    /// <summary>
    /// Gets or sets a value that determines whether the viewer application should hide its tool bars.
    /// </summary>
    public bool HideToolBar 
    { 
      get { return _hideToolbar; }
      set { _hideToolbar = value; }
    }
    /// <summary>
    /// Gets or sets a value that determines whether the viewer application should hide its menu bars.
    /// </summary>
    public bool HideMenuBar 
    { 
      get { return _hideMenubar; }
      set { _hideMenubar = value; }
    }
    /// <summary>
    /// Gets or sets a value that determines whether the viewer application should resize its window to 
    /// fit the size of the first displayed page.
    /// </summary>
    public bool FitWindow 
    { 
      get { return _fitWindow; }
      set { _fitWindow = value; }
    }
    /// <summary>
    /// Gets or sets a value that determines whether the viewer application should position its window 
    /// in the center of the screen.
    /// </summary>
    public bool CenterWindow 
    { 
      get { return _centerWindow; }
      set { _centerWindow = value; }
    }

    /// <summary>
    /// Must run before WriteRootEntries, because the root catalog can only reference the object
    /// number stored here.
    /// </summary>
    internal void WriteDictionary(TorveRexDocumentBase doc)
    {
      if (!HideToolBar && !HideMenuBar && !FitWindow && !CenterWindow)
      { // default preferences nothing to write
        // Reset on every call, so a second write after the flags are cleared does not reference a
        // stale object number.
        _objID = -1;
        return;
      }
      _objID = doc.BeginObj("ViewerPreferences");
      doc.BeginDict();
      doc.AddDictEntry("Type", "/ViewerPreferences");
      if (HideToolBar)
      {
        doc.AddDictEntry("HideToolbar", "true");
      }

      if (HideMenuBar)
      {
        doc.AddDictEntry("HideMenubar", "true");
      }

      if (FitWindow)
      {
        doc.AddDictEntry("FitWindow", "true");
      }

      if (CenterWindow)
      {
        doc.AddDictEntry("CenterWindow", "true");
      }

      doc.EndDict();
      doc.EndObj();
    }

    internal void WriteRootEntries(TorveRexDocumentBase doc)
    {
      // write page layout
      string layout = string.Empty;
      // ViewerDefault and any unlisted value leave layout empty, and then no PageLayout entry is
      // written.
      switch (this.PageLayout)
      {
        case PageLayout.SinglePage:
          layout = "/SinglePage";
          break;
        case PageLayout.OneColumn:
          layout = "/OneColumn";
          break;
        case PageLayout.TwoColumnLeft:
          layout = "/TwoColumnLeft";
          break;
        case PageLayout.TwoColumnRight:
          layout = "/TwoColumnRight";
          break;
      }

      if (layout.Length > 0)
      {
        doc.AddDictEntry("PageLayout", layout);
      }

      // write page mode
      string mode = string.Empty;
      switch (this.PageMode)
      {
        case PageMode.Automatic:
          // Automatic opens the outline pane only when the document has valid bookmarks. With
          // none, no PageMode entry is written.
          if (doc.Bookmarks._valid.Count > 0)
          {
            mode = "/UseOutlines";
          }
          break;
        case PageMode.FullScreen:
          mode = "/FullScreen";
          break;
        case PageMode.UseOutlines:
          mode = "/UseOutlines";
          break;
        case PageMode.UseThumbs:
          mode = "/UseThumbs";
          break;
      }

      if (mode.Length > 0)
      {
        doc.AddDictEntry("PageMode", mode);
      }

      // reference preferences object
      if (_objID > -1)
      {
        // Only set when WriteDictionary found at least one flag set and wrote the object.
        doc.AddDictEntry("ViewerPreferences", doc.FmtReference(_objID));
      }
    }
  }
  /// <summary>
  ///  Defines a Font.
  /// </summary>
  public class Font
  {
    private string _name;
    private double _size;
    private PdfFontStyle _style;

    /// <summary>
    /// Initializes a new instance of the <see cref="Font"/> class with the parameters.
    /// </summary>
    /// <param name="name">Name of the font.</param>
    /// <param name="sizeInPoints">Font size.</param>
    /// <param name="style">Font style info.</param>
    public Font(string name, double sizeInPoints, PdfFontStyle style)
    {
      _name = name;
      _size = sizeInPoints;
      _style = style;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="Font"/> class with the parameters.
    /// </summary>
    /// <param name="name">Name of the font.</param>
    /// <param name="sizeInPoints">Font size</param>
    public Font(string name, double sizeInPoints) : this(name, sizeInPoints, PdfFontStyle.Regular)
    {

    }

    /// <summary>
    /// Builds a font from a Silverlight text run. The size converts device-independent pixels (96
    /// per inch) to points (72 per inch) and applies the block's vertical scale.
    /// </summary>
    internal Font(System.Windows.Controls.TextBlock tb, System.Windows.Documents.Inline inline)
    {
      System.Windows.Point pt = PdfElementRenderer.GetScaleTransform(tb);
      // Example: FontSize 16 at scale Y 1.5 gives 16 / 96 * 72 * 1.5 = 18 points.
      _size = inline.FontSize  / 96.0 * 72* pt.Y;
      _name = inline.FontFamily == null ? string.Empty : inline.FontFamily.Source;
      // SemiBold and other weights heavier than normal but not listed here stay regular.
      if (inline.FontWeight == System.Windows.FontWeights.Bold || inline.FontWeight == System.Windows.FontWeights.ExtraBold)
        _style |= PdfFontStyle.Bold;
      if (inline.FontStyle == System.Windows.FontStyles.Italic)
        _style |= PdfFontStyle.Italic;
      // Any non-null TextDecorations value, including strikethrough, is mapped to underline.
      if (inline.TextDecorations != null)
        _style |= PdfFontStyle.Underline;
    }

    /// <summary>
    /// Initializes a new instance for font embed with data on file.
    /// </summary>
    /// <param name="style">Font style info.</param>
    /// <param name="sizeInPoints">Font size</param>
    /// <param name="path">Path to the file containing the font data.</param>
    public Font(PdfFontStyle style, double sizeInPoints, string path)
      : this(string.Empty, sizeInPoints, style)
    {
      // The name comes from the font data, which replaces the empty name passed to the chained
      // constructor.
      Init(C1.Util.RawFontSubSet.GetFontSubSet(path));
    }

    /// <summary>
    /// Initializes a new instance for font embed with binary data font.
    /// </summary>
    /// <param name="style">Font style info.</param>
    /// <param name="sizeInPoints">Font size.</param>
    /// <param name="fontData">Binary data for font.</param>
    public Font(PdfFontStyle style, double sizeInPoints, byte[] fontData)
      : this(string.Empty, sizeInPoints, style)
    {
      Init(C1.Util.RawFontSubSet.GetFontSubSet(fontData));
    }

    /// <summary>
    /// Bold and Italic read _style, which the chained constructor has already set, so the key
    /// carries the requested style.
    /// </summary>
    private void Init(C1.Util.FontSubSet fss)
    {
      _name = fss.FontName;
      // The key combines the name from the font data with the style bits. The subset is then
      // stored under that key by SetFontSubSet.
      fss._fontKey = new C1.Util.FontKey(_name, Bold, Italic);
      C1.Util.FontSubSet.SetFontSubSet(fss);
    }

    /// <summary>Gets the Font name.</summary>
    public string Name { get {return _name;} }
    /// <summary>Gets the Font size.</summary>
    public double Size { get {return _size;} }
    /// <summary>Gets the style information for this <see cref="Font"></see>.</summary>
    public PdfFontStyle Style { get { return _style; } }
    /// <summary>Gets a value that indicates whether this <see cref="Font"></see> is bold.</summary>
    public bool Bold			{ get { return ((_style & PdfFontStyle.Bold) != 0); } }
    /// <summary>Gets a value that indicates whether this <see cref="Font"></see> is italic.</summary>
    public bool Italic			{ get { return ((_style & PdfFontStyle.Italic) != 0); } }
    /// <summary>Gets a value that indicates whether this <see cref="Font"></see> is underlined.</summary>
    public bool Underline		{ get { return ((_style & PdfFontStyle.Underline) != 0); } }
    /// <summary>Gets a value that indicates whether this <see cref="Font"></see> is Strikeout.</summary>
    public bool Strikeout		{ get { return ((_style & PdfFontStyle.Strikeout) != 0); } }

    /// <summary>Gets or sets GDI font vertical style.</summary>
    public bool GdiVerticalFont { get; set; }
  }

  /// <summary>
  /// A drawing pen with colour, width, cap, join and dash settings.
  /// </summary>
  public class Pen
  {
    /// <summary>
    /// Cache for the implicit Color conversion. It is static and never cleared, so it grows by one
    /// entry per distinct colour converted.
    /// </summary>
    private static Dictionary<System.Windows.Media.Color, Pen> _pens = new Dictionary<System.Windows.Media.Color, Pen>();

    /// <summary>
    /// Initializes a new instance of the <see cref="Pen" /> class with the specified <see cref="Color" />.
    /// </summary>
    /// <param name="color">A <see cref="T:System.Windows.Media.Color" /> structure that indicates the color of this
    /// <see cref="Pen" />.</param>
    public Pen(System.Windows.Media.Color color)
    {
      this.Color = color;
      // Width 0 is the default for pens built from a colour alone.
      this.Width = 0;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Pen" /> class with the specified 
    /// <see cref="Color" /> and <see cref="Width" /> properties.
    /// </summary>
    /// <param name="color">A <see cref="T:System.Windows.Media.Color" /> structure that indicates the color of this
    /// <see cref="Pen" />.</param>
    /// <param name="width">A value indicating the width of this <see cref="Pen" />.</param>
    public Pen(System.Windows.Media.Color color, double width)
    {
      this.Color = color;
      this.Width = width;
    }
    /// <summary>
    /// Gets or sets the <see cref="P:C1.Silverlight.Pdf.Pen.Color" /> of this <see cref="T:C1.Silverlight.Pdf.Pen" />.
    /// </summary>
    public System.Windows.Media.Color Color { get; set;}
    /// <summary>
    /// Gets or sets the width of this <see cref="T:C1.Silverlight.Pdf.Pen" />, in units of the Page.
    /// </summary>
    public double Width { get; set; }
    /// <summary>
    /// Gets or sets the cap style used at the beginning of lines drawn with this
    /// <see cref="T:C1.Silverlight.Pdf.Pen" />. The corresponding property in SL4
    /// is named as StrokeStartLineCap.
    /// </summary>
    public System.Windows.Media.PenLineCap StartCap { get; set;}
    /// <summary>
    /// Gets or sets line join for this <see cref="T:C1.Silverlight.Pdf.Pen" />.
    /// </summary>
    public System.Windows.Media.PenLineJoin LineJoin { get; set;}
    public DashStyle DashStyle { get; set; }
    public double[] DashPattern { get; set; }
    public double DashOffset { get; set; }

    /// <summary>
    /// Returns the same cached instance for equal colours. Changing Width or any other property on
    /// a converted pen changes it for every later conversion of that colour.
    /// </summary>
    public static implicit operator Pen(System.Windows.Media.Color color)
    {
      Pen p;
      if (!_pens.TryGetValue(color, out p))
      {
        p = new Pen(color);
        _pens[color] = p;
      }

      return p;
    }
  }

  /// <summary>
  /// Contains text layout information.
  /// </summary>
  public class StringFormat
  {
    /// <summary>
    /// Shared instance returned by GenericDefault. Changing its properties affects every caller
    /// that uses it.
    /// </summary>
    static StringFormat _default = new StringFormat();
    /// <summary>
    /// Initializes a new instance of the <see cref="StringFormat"/> class.
    /// </summary>
    public StringFormat()
    {
      // Only this constructor sets NoClip. The TextBlock constructor leaves FormatFlags at 0.
      FormatFlags = StringFormatFlags.NoClip;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringFormat"/> class from the layout of a <see cref="System.Windows.Controls.TextBlock"/>.
    /// </summary>
    /// <param name="tb">The text block to take alignment and line height from.</param>
    public StringFormat(System.Windows.Controls.TextBlock tb)
    {
      Alignment = tb.HorizontalAlignment;
      LineAlignment = tb.VerticalAlignment;
      // TextBlock.LineHeight is positive when set, so it is used directly as the pitch, and an
      // unset value of 0 selects the 1.1 times default.
      LineSpacing = tb.LineHeight;
    }

    /// <summary>
    /// Gets a shared default <see cref="StringFormat"/>.
    /// </summary>
    public static StringFormat GenericDefault { get{ return _default; } }
    /// <summary>
    /// Gets or sets text alignment information on the horizontal plane.
    /// </summary>
    public System.Windows.HorizontalAlignment Alignment { get; set; }
    /// <summary>
    /// Gets or sets character alignment information on the vertical plane.
    /// </summary>
    public System.Windows.VerticalAlignment LineAlignment{ get; set; }
    /// <summary>
    /// Gets or sets the formatting flags.
    /// </summary>
    public StringFormatFlags FormatFlags { get; set; }
    /// <summary>
    /// The spacing between lines of text. If multiple lines are present in the text,
    /// this value controls the vertical pitch.
    /// 0 sets the pitch to 1.1 times the font height.
    /// A negative value sets the pitch to the font height multiplied by the absolute value.
    /// A positive value sets the pitch directly.
    /// </summary>
    public double LineSpacing { get; set; }
    /// <summary>
    /// Gets or sets the text rotation angle, in degrees.
    /// </summary>
    public double Angle { get; set; }

    internal double GetLineSpacing(double height)
    {
      // Example for a 10 point height: 0 gives 11, -1.5 gives 15, and 14 gives 14.
      if (LineSpacing == 0)
        return height * 1.1;
      if (LineSpacing < 0)
        return -height * LineSpacing;
      return LineSpacing;
    }

    /// <summary>
    /// An explicit Angle takes precedence, and the direction flags are only consulted when it is
    /// exactly 0.
    /// </summary>
    internal double GetAngle()
    {
      if (Angle != 0d)
        return Angle;

      bool vertical = (FormatFlags & StringFormatFlags.DirectionVertical) != 0;
      bool rtl = (FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0;
      if (!vertical && !rtl)
        return 0d;
      if (!vertical && rtl)
        return 180d;
      if (vertical && !rtl)
        return 90d;
      // Reached only when both DirectionVertical and DirectionRightToLeft are set.
      return -90d;
    }
  }
}
