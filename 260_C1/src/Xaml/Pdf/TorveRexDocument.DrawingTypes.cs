using System;
using System.Collections.Generic;
using System.Resources;
using Windows.UI;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// The <see cref="PdfViewerPreferences"/> class allows you to specify additional viewer displayed 
    /// attributes when the document is displayed in a viewer.
    /// </summary>
    public class PdfViewerPreferences
    {
        private PageLayout _pageLayout;
        private PageMode _pageMode;
        private bool _hideToolbar;
        private bool _hideMenubar;
        private bool _fitWindow;
        private bool _centerWindow;
        private int _objID = -1;

        internal PdfViewerPreferences()
        {
            // These are the defaults when nothing is set. They write no PageLayout entry, and
            // write PageMode only if there are bookmarks.
            _pageLayout = PageLayout.ViewerDefault;
            _pageMode = PageMode.Automatic;
        }

        /// <summary>
        /// Gets or sets a value specifies the page mode displayed by the viewer.
        /// </summary>
        public PageMode PageMode
        {
            get { return _pageMode; }
            set { _pageMode = value; }
        }

        /// <summary>
        /// Gets or sets a value specifies the page layout to be used when the document is opened.
        /// </summary>
        public PageLayout PageLayout
        {
            get { return _pageLayout; }
            set { _pageLayout = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to hide the toolbar of the viewer's window.
        /// </summary>
        public bool HideToolBar
        {
            get { return _hideToolbar; }
            set { _hideToolbar = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to hide the menubar of the viewer's window.
        /// </summary>
        public bool HideMenuBar
        {
            get { return _hideMenubar; }
            set { _hideMenubar = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to fit the window's size to the size of the first page of the document.
        /// </summary>
        public bool FitWindow
        {
            get { return _fitWindow; }
            set { _fitWindow = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to position the document's window in the center of the screen.
        /// </summary>
        public bool CenterWindow
        {
            get { return _centerWindow; }
            set { _centerWindow = value; }
        }

        internal void WriteDictionary(TorveRexDocumentBase doc)
        {
            // A ViewerPreferences dictionary is written only when at least one flag is set.
            // Resetting _objID to -1 here matters because WriteRootEntries uses it to decide
            // whether to add the reference, so a stale ID from an earlier write must not survive.
            if (!HideToolBar && !HideMenuBar && !FitWindow && !CenterWindow)
            {
                _objID = -1;
                return;
            }

            // This returns the object number that WriteRootEntries later writes as an indirect
            // reference from the catalog.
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
            // ViewerDefault and any unlisted values produce no PageLayout entry, which leaves the
            // choice to the viewer.
            string layout = string.Empty;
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

            string mode = string.Empty;
            switch (this.PageMode)
            {
                case PageMode.Automatic:
                    // Automatic opens the outline panel only when the document has at least one
                    // valid bookmark. With no bookmarks no PageMode entry is written, so the
                    // viewer uses its own default.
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

            // This relies on WriteDictionary having run first in the same save. Otherwise _objID
            // may still be -1 or left over from a previous save.
            if (_objID > -1)
            {
                doc.AddDictEntry("ViewerPreferences", doc.FmtReference(_objID));
            }
        }
    }

    /// <summary>
    /// The <see cref="Font"/> class defines a particular format for text, including font face, size, and style attributes.
    /// </summary>
    public class Font
    {
        private string _name;
        private double _size;
        private PdfFontStyle _style;

        /// <summary>
        /// Initializes a new instance of the <see cref="Font"/> class with the specified name and size.
        /// </summary>
        /// <param name="name">A string representation of the font family name.</param>
        /// <param name="sizeInPoints">A single value that represents the font size measured in point units.</param>
        /// <param name="style">Value of type PdfFontStyle that describes the style of text, for example, Bold and Italic.</param>
        public Font(string name, double sizeInPoints, PdfFontStyle style)
        {
            _name = name;
            _size = sizeInPoints;
            _style = style;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Font"/> class with the specified name and size.
        /// </summary>
        /// <param name="name">A string representation of the font family name.</param>
        /// <param name="sizeInPoints">A single value that represents the font size measured in point units.</param>
        public Font(string name, double sizeInPoints) : this(name, sizeInPoints, PdfFontStyle.Regular) { }

        internal Font(TextBlock tb, Inline inline)
        {
            Point pt = PdfElementRenderer.GetScaleTransform(tb);
            // Converts the inline's device-independent pixel size (96 per inch) to points (72 per
            // inch), scaled by the TextBlock's vertical scale. For example, FontSize 16 at scale 1
            // gives 16 / 96 * 72 = 12 points.
            _size = inline.FontSize / 96 * 72 * pt.Y;
            // A null FontFamily yields an empty name, not null.
            _name = inline.FontFamily == null ? string.Empty : inline.FontFamily.Source;
            // A weight of 600 (SemiBold) or more is treated as bold. Lighter weights stay regular.
            if (inline.FontWeight.Weight >= 600)
            {
                _style |= PdfFontStyle.Bold;
            }
            // PDF styles have no separate oblique, so Oblique is mapped to Italic just like
            // Italic.
            if (inline.FontStyle == Windows.UI.Text.FontStyle.Oblique || inline.FontStyle == Windows.UI.Text.FontStyle.Italic)
            {
                _style |= PdfFontStyle.Italic;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Font"/> class with specified font data.
        /// Use this constructor for unicode font data embedding. 
        /// </summary>
        /// <param name="style">Value of type PdfFontStyle that describes the style of text, for example, Bold and Italic.</param>
        /// <param name="sizeInPoints">A single value that represents the font size measured in point units.</param>
        /// <param name="fontData">The truetype font (extension must be .ttf) data to embedding. </param>
        public Font(PdfFontStyle style, double sizeInPoints, Byte[] fontData) : this(string.Empty, sizeInPoints, style)
        {
            // The font name comes from the embedded font data. The empty name passed to the
            // chained constructor is replaced in Init.
            Init(C1.Util.RawFontSubSet.GetFontSubSet(fontData));
        }

        private void Init(C1.Util.FontSubSet fss)
        {
            _name = fss.FontName;
            // Init must run after _style is set, because the key is built from the Bold and Italic
            // flags.
            fss._fontKey = new C1.Util.FontKey(_name, this.Bold, this.Italic);
            // This registers the subset under its name and style key so that later lookups with
            // the same key find this embedded data.
            C1.Util.FontSubSet.SetFontSubSet(fss);
        }

        /// <summary>
        /// Gets a value to indicate the name of the font family.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets a value to indicate the size of the font.
        /// </summary>
        public double Size
        {
            get { return _size; }
        }

        /// <summary>
        /// Gets a value to indicate font style.
        /// </summary>
        public PdfFontStyle Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Gets a value to indicate whether the font is bold.
        /// </summary>
        public bool Bold
        {
            get { return (_style & PdfFontStyle.Bold) != 0; }
        }

        /// <summary>
        /// Gets a value to indicate whether the font is italic.
        /// </summary>
        public bool Italic
        {
            get { return (_style & PdfFontStyle.Italic) != 0; }
        }

        /// <summary>
        /// Gets a value to indicate whether the font is underlined.
        /// </summary>
        public bool Underline
        {
            get { return (_style & PdfFontStyle.Underline) != 0; }
        }

        /// <summary>
        /// Gets a value to indicate whether the font has a line through it.
        /// </summary>
        public bool Strikeout
        {
            get { return (_style & PdfFontStyle.Strikeout) != 0; }
        }

        public bool GdiVerticalFont 
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Defines an object used to draw graphics.
    /// </summary>
    public class Pen
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pen"/> class with the specified color.
        /// </summary>
        /// <param name="color">A <b>Color</b> structure that indicates the color of pen.</param>
        public Pen(Windows.UI.Color color)
        {
            Color = color;
            // A width of 0 is the default here.
            Width = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pen"/> class with the specified color and width.
        /// </summary>
        /// <param name="color">A <b>Color</b> structure that indicates the color of pen.</param>
        /// <param name="width">Value of type double that indicates the width of pen.</param>
        public Pen(Windows.UI.Color color, double width)
        {
            Color = color;
            Width = width;
        }

        /// <summary>
        /// Gets or sets a <b>Color</b> structure that indicates the color of pen.
        /// </summary>
        public Windows.UI.Color Color
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicates the width of this <see cref="Pen"/>.
        /// </summary>
        public double Width
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value of type <see cref="PenLineCap"/> that indicates the cap style used at the start of lines drawn with this <see cref="Pen"/> object.
        /// </summary>
        public PenLineCap StartCap
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value of type <see cref="PenLineJoin"/> that indicates the cap style used at the broken of lines drawn with this <see cref="Pen"/> object.
        /// </summary>
        public PenLineJoin LineJoin
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or set a value indicating the DashStyle for this pen.
        /// </summary>
        public DashStyle DashStyle
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a custom dash pattern for this pen.
        /// </summary>
        public double[] DashPattern
        {
            get;set;
        }
        /// <summary>
        /// Gets or sets the distance from the start of a line to the beginning of a dash pattern.
        /// </summary>
        public double DashOffset
        {
            get;set;
        }

        /// <summary>
        /// Creates a pen with the specified color.
        /// </summary>
        /// <param name="color">The <b>Color</b> structure that represents the color of the new <see cref="Pen"/>.</param>
        /// <returns>A <see cref="Pen"/> that draws with the specified color.</returns>
        public static implicit operator Pen(Windows.UI.Color color)
        {
            // Implicit conversions from a Color share one cached Pen per color. A change to the
            // returned pen's Width, dash or cap therefore affects every later conversion from the
            // same color.
            Pen pen;
            if (!_pens.TryGetValue(color, out pen))
            {
                pen = new Pen(color);
                _pens[color] = pen;
            }
            return pen;
        }

        /// <summary>
        /// This is a static cache shared across all documents. It is a plain Dictionary with no
        /// locking, and its entries are never removed.
        /// </summary>
        private static Dictionary<Color, Pen> _pens = new Dictionary<Color, Pen>();
    }

    /// <summary>
    /// Encapsulates text layout information (such as alignment, orientation and tab stops) and display manipulations (such as ellipsis insertion and national digit substitution).
    /// </summary>
    public class StringFormat
    {
        private static StringFormat _default = new StringFormat();

        /// <summary>
        /// Initializes a new instance of the <see cref="StringFormat"/> class.
        /// </summary>
        public StringFormat()
        {
            // New formats default to NoClip.
            this.FormatFlags = StringFormatFlags.NoClip;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringFormat"/> class with the layout information in the specified <see cref="TextBlock"/>.
        /// </summary>
        /// <param name="tb">
        /// The layout information.
        /// </param>
        public StringFormat(TextBlock tb)
        {
            // Unlike the parameterless constructor, this one leaves FormatFlags at its zero value,
            // so NoClip is not set.
            this.Alignment = tb.HorizontalAlignment;
            this.LineAlignment = tb.VerticalAlignment;
            // TextBlock.LineHeight is 0 when it is not set, and GetLineSpacing treats 0 as the 1.1
            // × height default.
            this.LineSpacing = tb.LineHeight;
        }

        /// <summary>
        /// Gets a copy of the generic StringFormat object of type <see cref="StringFormat"/>.
        /// </summary>
        public static StringFormat GenericDefault
        {
            get
            {
                // Every caller gets this same shared instance, not a fresh copy. Changing its
                // properties changes the default for all later users.
                return _default;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment setting of the StringFormat object.
        /// </summary>
        public HorizontalAlignment Alignment
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the vertical alignment setting of the StringFormat object.
        /// </summary>
        public VerticalAlignment LineAlignment
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value of the <see cref="StringFormatFlags"/>.
        /// </summary>
        public StringFormatFlags FormatFlags
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies the distance between lines of multiline text.
        /// </summary>
        /// <remarks>
        /// The LineSpacing value must not be negative. If the LineSpacing value is 0 (zero), the default value is used: (linheight * 1.1f)
        /// </remarks>
        public double LineSpacing
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value of rotate angle.
        /// </summary>
        public double Angle
        {
            get;
            set;
        }

        internal double GetLineSpacing(double height)
        {
            // Zero means the default spacing, which is 110% of the line height. For example, a
            // height of 10 gives 11.
            if (LineSpacing == 0)
            {
                return height * 1.1;
            }

            if (LineSpacing < 0)
            {
                // A negative LineSpacing is taken as a multiple of the line height. For example,
                // -1.5 with a height of 10 gives 15.
                return (-height) * (LineSpacing);
            }

            return LineSpacing;
        }

        internal double GetAngle()
        {
            // An explicit nonzero Angle overrides the direction flags. The flag-derived angle
            // applies only when Angle is exactly 0.
            if (Angle != 0)
                return Angle;

            bool vert = (FormatFlags & StringFormatFlags.DirectionVertical) != 0;
            bool rtl = (FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0;

            // The direction flags map to an angle: none gives 0, right-to-left alone gives 180,
            // vertical alone gives 90, and vertical with right-to-left gives -90.
            if (!vert && !rtl)
                return 0;

            if (!vert && rtl)
                return 180;

            if (vert && !rtl)
                return 90;

            return -90;
        }
    }

    internal class SLRect
    {
        public static Rect Union(Rect rc1, Rect rc2) 
        {
            // This returns the smallest rectangle containing both. For example, (0,0,10,10) and
            // (5,5,10,10) give (0,0,15,15).
            double x = Math.Min(rc1.X, rc2.X);
            double y = Math.Min(rc1.Y, rc2.Y);
            return new Rect(x, y, Math.Max(rc1.Right, rc2.Right) - x, Math.Max(rc1.Bottom, rc2.Bottom) - y);
        }

        public static Rect Inflate(Rect rc, double cx, double cy)
        { 
            // The size grows by cx and cy in total, split evenly on each side. This differs from a
            // per-side inflate: for example, (10,10,20,20) with cx=4 and cy=2 gives (8,9,24,22).
            return new Rect(rc.X - cx / 2, rc.Y - cy /2, rc.Width + cx, rc.Height + cy); 
        }
    }
}
