/*
 * Holds the settings of a page watermark or overlay for a report and turns them into one render
 * fragment per page. The settings are a visibility rule, an optional picture, or text with its
 * alignment, color, angle, font, spacing, writing mode, fit mode and opacity. Most property
 * setters store the new value, clear the shared style cache through ResetStyle and tell the parent
 * report that its definition changed. Rendering must be bracketed: BeforeRender creates the style
 * cache and clears the cached image, Render is then called once per page and builds the style
 * once, and AfterRender drops both. A nested table of named writers and readers drives saving and
 * loading through the IC1Serializable members.
 */
using System;
using SmartAssembly.Attributes;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Win.Localization;
using System.Linq;
using System.Drawing;
using C1.Win.Interop;
using System.Drawing.Drawing2D;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Specifies the visibility of a <see cref="Watermark"/> object.
    /// </summary>
    public enum WatermarkVisibility
    {
        /// <summary>
        /// The <see cref="Watermark"/> is hidden.
        /// </summary>
        Hide,

        /// <summary>
        /// The <see cref="Watermark"/> is visible on all pages.
        /// </summary>
        AllPages,

        /// <summary>
        /// The <see cref="Watermark"/> is visible on all pages, except the first one.
        /// </summary>
        AllButFirstPage,

        /// <summary>
        /// The <see cref="Watermark"/> is visible only on the first page.
        /// </summary>
        FirstPage
    }

    /// <summary>
    /// Represents a watermark.
    /// </summary>
	public class Watermark : IC1Serializable
	{
        /// <summary>
        /// Maps each serialized property name to a writer lambda and a reader lambda, and one
        /// static instance serves every Watermark. Readers assign fields directly, so loading skips
        /// the setters' change notifications, style resets and the Opacity range check.
        /// </summary>
        private class PropsTable : C1PropsTable<Watermark>
        {
            public const string c_Visibility = "Visibility";
            public const string c_Picture = "Picture";
            public const string c_PictureScale = "PictureScale";
            public const string c_PictureAlign = "PictureAlign";
            public const string c_Text = "Text";
            public const string c_Align = "Align";
            public const string c_ForeColor = "ForeColor";
            public const string c_TextAngle = "TextAngle";
            public const string c_Font = "Font";
            public const string c_LineSpacing = "LineSpacing";
            public const string c_WritingMode = "WritingMode";
            public const string c_TextFitMode = "TextFitMode";
            public const string c_WordWrap = "WordWrap";
            public const string c_Opacity = "Opacity";

            public PropsTable()
            {
                // The enum, color, float, bool and double writers are given the matching default
                // next to the current value.
                RegisterProp(c_Visibility, (w, o) =>
                    w.WriteEnum(c_Visibility, o._visibility, WatermarkVisibility.AllPages), (r, o) =>
                    o._visibility = r.ReadEnum<WatermarkVisibility>());

                // The picture is written only when one exists. On reading, a new holder is created
                // first and then filled from the reader, so it replaces any previous picture.
                RegisterProp(c_Picture, (w, o) =>
                {
                    if (o._picture != null)
                    {
                        w.WriteObject(c_Picture, o._picture);
                    }
                }, (r, o) =>
                {
                    o._picture = new PictureHolder();
                    r.ReadObject(o._picture);
                });

                RegisterProp(c_PictureAlign, (w, o) =>
                    w.WriteEnum(c_PictureAlign, o._pictureAlign, PictureAlignEnum.CenterMiddle), (r, o) =>
                    o._pictureAlign = r.ReadEnum<PictureAlignEnum>());

                RegisterProp(c_PictureScale, (w, o) =>
                    w.WriteEnum(c_PictureScale, o._pictureScale, PictureScaleEnum.Clip), (r, o) =>
                    o._pictureScale = r.ReadEnum<PictureScaleEnum>());

                RegisterProp(c_Text, (w, o) =>
                    w.WriteIfNotNullOrEmpty(c_Text, o._text), (r, o) =>
                    o._text = r.ReadString());

                RegisterProp(c_Align, (w, o) =>
                    w.WriteEnum(c_Align, o._align, FieldAlignEnum.CenterMiddle), (r, o) =>
                    o._align = r.ReadEnum<FieldAlignEnum>());

                RegisterProp(c_ForeColor, (w, o) =>
                    w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor), (r, o) =>
                    o._foreColor = r.ReadColor());

                RegisterProp(c_TextAngle, (w, o) =>
                    w.WriteFloat(c_TextAngle, o._textAngle, c_DefTextAngle), (r, o) =>
                    o._textAngle = r.ReadFloat());

                RegisterProp(c_WordWrap, (w, o) =>
                    w.WriteBool(c_WordWrap, o._wordWrap, c_DefWordWrap), (r, o) =>
                    o._wordWrap = r.ReadBool());

                // The font is read into the existing holder rather than a new one, so the
                // PropertyChanged handler attached in the constructor stays connected.
                RegisterProp(c_Font, (w, o) =>
                    w.WriteFont(c_Font, o._font), (r, o) =>
                    r.ReadFont(o._font));

                RegisterProp(c_LineSpacing, (w, o) =>
                    w.WriteDouble(c_LineSpacing, o._lineSpacing, c_DefLineSpacing), (r, o) =>
                    o._lineSpacing = r.ReadDouble());

                RegisterProp(c_WritingMode, (w, o) =>
                    w.WriteEnum(c_WritingMode, o._writingMode, c_DefWritingMode), (r, o) =>
                    o._writingMode = r.ReadEnum<WritingMode>());

                RegisterProp(c_TextFitMode, (w, o) =>
                    w.WriteEnum(c_TextFitMode, o._textFitMode, c_DefTextFitMode), (r, o) =>
                    o._textFitMode = r.ReadEnum<TextFitMode>());

                RegisterProp(c_Opacity, (w, o) =>
                    w.WriteDouble(c_Opacity, o._opacity, c_DefOpacity), (r, o) =>
                    o._opacity = r.ReadDouble());
            }
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Defaults shared by Reset, ShouldSerialize and the property table. c_DefForeColorStr
        /// exists because the ForeColor DefaultValue attribute needs a constant argument, which a
        /// Color value cannot be.
        /// </summary>
        private const WatermarkVisibility c_DefVisibility = WatermarkVisibility.AllPages;
        private const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;
        private const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.CenterMiddle;
        private const FieldAlignEnum c_DefAlign = FieldAlignEnum.CenterMiddle;
        private const string c_DefForeColorStr = "Black";
        private static readonly Color c_DefForeColor = C1Colors.Black;
        private const float c_DefTextAngle = 0f;
        private const bool c_DefWordWrap = true;
        private const double c_DefLineSpacing = 100.0;
        private const WritingMode c_DefWritingMode = WritingMode.Horizontal;
        private const TextFitMode c_DefTextFitMode = TextFitMode.None;
        private const double c_DefOpacity = 1.0;

        /// <summary>
        /// Owning report: it receives change notifications and supplies the render document,
        /// dictionary images and the base path for pictures.
        /// </summary>
        private BraneLia _parentReport;
        internal WatermarkVisibility _visibility = c_DefVisibility;
        internal PictureHolder _picture;
        internal PictureAlignEnum _pictureAlign = c_DefPictureAlign;
        internal PictureScaleEnum _pictureScale;
        private string _text;
        internal FieldAlignEnum _align = c_DefAlign;
        internal Color _foreColor;
        private float _textAngle;
        private FontHolder _font;
        private double _lineSpacing = c_DefLineSpacing;
        private WritingMode _writingMode;
        private TextFitMode _textFitMode;
        private bool _wordWrap = c_DefWordWrap;
        private double _opacity = 1.0;
        /// <summary>
        /// Dictionary image created on the first picture render of a pass and reused for later
        /// pages. BeforeRender, AfterRender and the Picture setter clear it.
        /// </summary>
        internal DictionaryImage _cachedImage;
        /// <summary>
        /// Non-null only between BeforeRender and AfterRender. Render reads it without a null
        /// check, so Render requires BeforeRender to have run first.
        /// </summary>
        internal Rendering.StyleCache m_StyleCache;

        /// <summary>
        /// Only the fore color and the font holder are set here; every other field takes its
        /// initializer. Subscribing to the font's PropertyChanged makes in-place font edits reset
        /// the style and mark the report changed, just as the setters do.
        /// </summary>
        internal Watermark(BraneLia parentReport)
		{
			_parentReport = parentReport;
            _foreColor = c_DefForeColor;
            
            _font = new FontHolder();
            _font.PropertyChanged += FontChanged;
        }

        internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }

        private void OnPropertyChanged()
        {
            _parentReport.OnReportDefinitionChanged();
        }

        /// <summary>
        /// Scales only the alpha channel by Opacity and keeps red, green and blue. Example: alpha
        /// 255 with Opacity 0.5 gives 127.5, which Math.Round rounds to the even value 128. Opacity
        /// 0 gives alpha 0, a fully transparent color.
        /// </summary>
        private Color GetOpacityColor(Color color)
        {
            // If opacity is 1 - nothing to change; just return the same color.
            if (Opacity == 1) return color;

            return C1Colors.FromArgb((byte)Math.Round(color.A * Opacity), color.R, color.G, color.B);
        }

        /// <summary>
        /// Starts a render pass. The style cache is built over the children of the render
        /// document's style. Clearing the cached image makes the first picture render fetch a fresh
        /// dictionary image from the report.
        /// </summary>
        internal virtual void BeforeRender()
        {
            m_StyleCache = new Rendering.StyleCache(_parentReport.RenderDocument.Style.Children);
            _cachedImage = null;
        }

        /// <summary>
        /// Ends the pass. After this, ResetStyle does nothing until the next BeforeRender.
        /// </summary>
        internal virtual void AfterRender()
        {
            m_StyleCache = null;
            _cachedImage = null;
        }

        /// <summary>
        /// Does nothing outside a render pass, because the cache is null then. During a pass, the
        /// next Render call rebuilds the style from the current property values.
        /// </summary>
        internal virtual void ResetStyle()
        {
            if (m_StyleCache != null)
                m_StyleCache.ResetStyle();
        }

        /// <summary>
        /// Cache key for picture styles. Equals and GetHashCode take only the alignment and the
        /// scale into account, and neither calls the base class.
        /// </summary>
        private class ImageStyleKey : Rendering.StyleKeyBase
        {
            public PictureAlignEnum PictureAlign;
            public PictureScaleEnum PictureScale;

            public override void BuildStyle(Style style)
            {
                // The scale and alignment pair becomes a single image alignment on the style.
                var imageAlign = Utils.PicturePropsToImageAlign(PictureScale, PictureAlign);
                style.ImageAlign = imageAlign;
            }

            public override bool Equals(object obj)
            {
                var o = obj as ImageStyleKey;
                if (o == null)
                    return false;
                return 
                    PictureAlign == o.PictureAlign &&
                    PictureScale == o.PictureScale;
            }

            public override int GetHashCode()
            {
                return
                    (int)PictureAlign ^
                    (int)PictureScale;
            }
        }

        /// <summary>
        /// Cache key for text styles. Equals checks the base class, then every field, using
        /// C1Colors.AreColorsEqual for the color; GetHashCode XORs the same fields together.
        /// </summary>
        private class TextStyleKey : Rendering.StyleKeyBase
        {
            public AlignHorzEnum HorzAlign;
            public AlignVertEnum VertAlign;
            public Color ForeColor;
            public float TextAngle;
            public Font Font;
            public double LineSpacing;
            public bool WordWrap;
            public WritingMode WritingMode;
            public TextFitMode TextFitMode;

            public override void BuildStyle(Style style)
            {
                style.TextAlignHorz = HorzAlign;
                style.TextAlignVert = VertAlign;
                style.WritingMode = WritingMode;
                style.WordWrap = WordWrap;
                // Line spacing is kept as a double on the watermark but is narrowed to float for
                // the style.
                style.LineSpacing = (float)LineSpacing;
                style.TextAngle = TextAngle;
                style.TextFitMode = TextFitMode;
                style.ForeColor = ForeColor;
                ApplyFont(Font, style);
            }

            public override bool Equals(object obj)
            {
                var o = obj as TextStyleKey;
                if (o == null)
                    return false;
                return
                    base.Equals(obj) &&
                    HorzAlign == o.HorzAlign &&
                    VertAlign == o.VertAlign &&
                    TextAngle == o.TextAngle &&
                    LineSpacing == o.LineSpacing &&
                    WordWrap == o.WordWrap &&
                    WritingMode == o.WritingMode &&
                    TextFitMode == o.TextFitMode &&
                    C1Colors.AreColorsEqual(ForeColor, o.ForeColor) &&
                    Font.Equals(o.Font);
            }

            public override int GetHashCode()
            {
                // Casting TextAngle and LineSpacing to int truncates them, so angles of 45.2 and
                // 45.7 add the same bits to the hash. Equals still tells them apart.
                return
                    base.GetHashCode() ^
                    (int)HorzAlign ^
                    (int)VertAlign ^
                    (int)TextAngle ^
                    (int)LineSpacing ^
                    (WordWrap ? 1 : 0) ^
                    (int)WritingMode ^
                    (int)TextFitMode ^
                    ForeColor.ToArgb() ^
                    Font.GetHashCode();
            }
        }

        /// <summary>
        /// Returns the watermark fragment for one page, or null when nothing is drawn there.
        /// Example: with AllButFirstPage, page index 0 returns null and index 1 goes on to build a
        /// fragment; with FirstPage it is the other way round.
        /// </summary>
        internal RenderFragment Render(C1Page page, string prefix)
        {
            if (_visibility == WatermarkVisibility.Hide) return null;
            if (_visibility == WatermarkVisibility.AllButFirstPage && page.PageIndex == 0) return null;
            if (_visibility == WatermarkVisibility.FirstPage && page.PageIndex > 0) return null;

            RenderObject val = null;
            RenderFragment frag = null;
            // A picture takes precedence over text. When a picture image is present, the text
            // branch is skipped. If PictureScale is Hide in that case, the method returns null
            // even when Text is set.
            if (_picture != null && _picture.Image != null)
            {
                if (_pictureScale != PictureScaleEnum.Hide)
                {
                    // The dictionary image is fetched from the report under the given prefix only
                    // once per render pass. Every page of the pass then refers to the same image
                    // by name.
                    if (_cachedImage == null)
                    {
                        _cachedImage = _parentReport.GetDictionaryImage(prefix);
                        _cachedImage.Image = new C1Image(_picture.Image);
                    }
                    val = new RenderImage();
                    frag = new RenderImageFragment((RenderImage)val);
                    ((RenderImage)val).ImageName = _cachedImage.Name;

                    // The style is built on the first picture render of a pass, or after a setter
                    // has reset it. Later pages reuse m_StyleCache.Style unchanged.
                    if (m_StyleCache.Style == null)
                    {
                        var key = new ImageStyleKey();

                        key.PictureAlign = PictureAlign;
                        key.PictureScale = PictureScale;

                        m_StyleCache.BuildStyle(key);
                    }
                }
            }
            else if (!string.IsNullOrEmpty(_text))
            {
                val = new RenderValue();
                frag = new RenderValueFragment((RenderValue)val);
                ((RenderValue)val).Value = _text;

                // Same build-once rule as for pictures. Text is rendered only when it is neither
                // null nor empty.
                if (m_StyleCache.Style == null)
                {
                    var key = new TextStyleKey();

                    // The field alignment is split into separate horizontal and vertical document
                    // alignments. Opacity is folded into the color's alpha channel, which is why
                    // it affects only text watermarks.
                    Utils.FieldAlignEnumToDocAlign(_align, null, out key.HorzAlign, out key.VertAlign);
                    key.ForeColor = GetOpacityColor(ForeColor);
                    key.Font = Font.Font;
                    key.TextAngle = TextAngle;
                    key.LineSpacing = LineSpacing;
                    key.WordWrap = WordWrap;
                    key.WritingMode = WritingMode;
                    key.TextFitMode = _textFitMode;

                    m_StyleCache.BuildStyle(key);
                }
            }
            if (frag != null)
            {
                // Both fragment kinds take the cached style as their parent and cover the page
                // area inside its margins. Example: a full width of 8.5 with left and right
                // margins of 1 gives a fragment 6.5 wide, starting at x = 1.
                val.Style.Parents = m_StyleCache.Style;
                frag.Bounds = new Rect(page.Margins.Left, page.Margins.Top, page.FullWidth - page.Margins.Left - page.Margins.Right, page.FullHeight - page.Margins.Top - page.Margins.Bottom);
            }
            return frag;
        }

        /// <summary>
        /// Follows the ShouldSerialize and Reset naming pattern that System.ComponentModel finds by
        /// reflection. That pattern decides whether Picture is persisted and lets a property grid
        /// reset it, which is why the method can stay private.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializePicture()
        {
            return _picture != null && _picture.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetPicture()
        {
            _picture = null;
        }

        /// <summary>
        /// Font counterparts of the picture pair: persistence depends on the holder's own
        /// ShouldSerialize, and reset is delegated to the holder's Reset.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetFont()
        {
            _font.Reset();
        }

        /// <summary>
        /// Returns true when the picture reports changes, or when any of the listed fields differs
        /// from its default. Text counts as default when it is null or empty. Example: a watermark
        /// whose only change is a TextAngle of 45 returns true.
        /// </summary>
        internal bool ShouldSerialize()
        {
            bool pictureModifed = (_picture != null && _picture.ShouldSerialize());
            return pictureModifed ||
                !(
                _visibility == c_DefVisibility && 
                _pictureScale == c_DefPictureScale && 
                _pictureAlign == c_DefPictureAlign &&
                string.IsNullOrEmpty(_text) &&
                _align == c_DefAlign && 
                _foreColor == c_DefForeColor && 
                _textAngle == c_DefTextAngle &&
                !ShouldSerializeFont() &&
                _lineSpacing == c_DefLineSpacing &&
                _writingMode == c_DefWritingMode &&
                _textFitMode == c_DefTextFitMode &&
                _opacity == c_DefOpacity );
        }

        /// <summary>
        /// Saving and loading both go through the shared property table.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        /// <summary>
        /// This member has an empty body. Properties are loaded through Deserialize and the table.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        /// <summary>
        /// Returns a string that represents this instance of the <see cref="Watermark"/> class.
        /// </summary>
        /// <returns>A string that represents this instance of the <see cref="Watermark"/> class.</returns>
        public override string ToString()
        {
            // Describes the watermark by its content: a picture that reports changes comes first,
            // then non-empty text, then the localized none-in-brackets string.
            if (_picture != null && _picture.ShouldSerialize())
            {
                return _picture.ToString();
            }
            else if (!string.IsNullOrEmpty(_text))
            {
                return _text;
            }
            return C1.Win.FlexReport.Strings.GetNoneInBrackets();
        }

        /// <summary>
        /// Assigns another <see cref="Watermark"/> to this instance.
        /// </summary>
        /// <param name="source">The source <see cref="Watermark"/> to assign from.</param>
        public void AssignFrom(Watermark source)
        {
            // Copies fields directly, bypassing the setters. No change notification is raised, the
            // style is not reset and the cached image is kept.
            _visibility = source._visibility;
            // The picture goes through PictureHolder.Assign on the field reference. The font is
            // copied into the existing holder, which keeps its PropertyChanged subscription.
            PictureHolder.Assign(ref _picture, source._picture);
            _pictureAlign = source._pictureAlign;
            _pictureScale = source._pictureScale;
            _text = source._text;
            _align = source._align;
            _foreColor = source._foreColor;
            _textAngle = source._textAngle;
            _font.AssignFrom(source._font);
            _lineSpacing = source._lineSpacing;
            _writingMode = source._writingMode;
            _textFitMode = source._textFitMode;
            _wordWrap = source._wordWrap;
            _opacity = source._opacity;
        }

        /// <summary>
        /// Resets all the properties of this instance to their default value.
        /// </summary>
        public void Reset()
        {
            // Like AssignFrom, this writes fields directly without notifying the report or
            // resetting the style. The font holder is reset in place rather than replaced.
            _visibility = c_DefVisibility;
            _picture = null;
            _pictureAlign = c_DefPictureAlign;
            _pictureScale = c_DefPictureScale;
            _text = null;
            _align = c_DefAlign;
            _foreColor = c_DefForeColor;
            _textAngle = c_DefTextAngle;
            _font.Reset();
            _lineSpacing = c_DefLineSpacing;
            _writingMode = c_DefWritingMode;
            _textFitMode = c_DefTextFitMode;
            _wordWrap = c_DefWordWrap;
            _opacity = c_DefOpacity;
        }

        /// <summary>
        /// Gets or sets the visibility for this <see cref="Watermark"/>.
        /// </summary>
        [DefaultValue(WatermarkVisibility.AllPages)]
        [C1Description(typeof(AttrStrings), "Watermark.Visibility", "Specifies on which pages this watermark or overlay is visible.")]
        [C1Category(typeof(AttrStrings), "Behavior")]
        public WatermarkVisibility Visibility
        {
            get { return _visibility; }
            // Setting the current value does nothing. Unlike the other setters, Visibility does
            // not reset the style, because visibility is not part of any style key and is checked
            // at the start of Render.
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the picture to draw on each page for this watermark object. If not empty, <see cref="Text"/> is ignored.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Watermark.Picture", "The picture shown by this watermark or overlay. If not empty, Text is ignored.")]
        [C1Category(typeof(AttrStrings), "Image")]
        public object Picture
        {
            get { return _picture; }
            set
            {
                // Returns early when the holder treats the value as the current picture, so no
                // notification is raised.
                if (PictureHolder.IsSameAs(_picture, value))
                {
                    return;
                }
                // The value is wrapped together with the report's actual base path. Clearing the
                // cached image makes the next Render create a new dictionary image from the new
                // picture.
                _picture = PictureHolder.FromObject(value, BraneLia.GetActualBasePath(_parentReport));
                _cachedImage = null;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the alignment for Picture.
        /// </summary>
        [DefaultValue(PictureAlignEnum.CenterMiddle)]
        [C1Description(typeof(AttrStrings), "Watermark.PictureAlign", "The alignment of Picture within a page.")]
        [C1Category(typeof(AttrStrings), "Image")]
        public PictureAlignEnum PictureAlign
        {
            get { return _pictureAlign; }
            set
            {
                if (_pictureAlign != value)
                {
                    _pictureAlign = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the scaling mode for Picture.
        /// </summary>
        [DefaultValue(PictureScaleEnum.Clip)]
        [C1Description(typeof(AttrStrings), "Watermark.PictureScale", "Specifies how Picture is scaled within a page.")]
        [C1Category(typeof(AttrStrings), "Image")]
        public PictureScaleEnum PictureScale
        {
            get { return _pictureScale; }
            set
            {
                if (_pictureScale != value)
                {
                    _pictureScale = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the string displayed by the watermark.
        /// </summary>
        [DefaultValue(null)]
        [C1Description(typeof(AttrStrings), "Watermark.Text", "The text shown by this watermark or overlay. Ignored if Picture is specified.")]
        [C1Category(typeof(AttrStrings), "Text")]
        public string Text
        {
            get { return _text; }
            set
            {
                // Text is not part of TextStyleKey, but the style is reset here too. The next
                // Render therefore rebuilds it, which also covers a switch between the picture and
                // text branches.
                if (_text != value)
                {
                    _text = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the writing mode for Text.
        /// </summary>
        [DefaultValue(WritingMode.Horizontal)]
        [C1Description(typeof(AttrStrings), "Watermark.WritingMode", "Specifies the text writing mode.")]
        [C1Category(typeof(AttrStrings), "Text")]
        public WritingMode WritingMode
        {
            get { return _writingMode; }
            set
            {
                if (_writingMode != value)
                {
                    _writingMode = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment for Text.
        /// </summary>
        [DefaultValue(FieldAlignEnum.CenterMiddle)]
        [C1Description(typeof(AttrStrings), "Watermark.Align", "The alignment of Text within a page.")]
        [C1Category(typeof(AttrStrings), "Text")]
        public FieldAlignEnum Align
        {
            get { return _align; }
            set
            {
                if (_align != value)
                {
                    _align = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        [DefaultValue(typeof(Color), c_DefForeColorStr)]
        [C1Description(typeof(AttrStrings), "Watermark.ForeColor", "The text color.")]
        [C1Category(typeof(AttrStrings), "Text")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text rotation angle for Text, in degrees counterclockwise.
        /// </summary>
        [DefaultValue(c_DefTextAngle)]
        [C1Description(typeof(AttrStrings), "Watermark.TextAngle", "The text rotation angle, in degrees counterclockwise.")]
        [C1Category(typeof(AttrStrings), "Text")]
        public float TextAngle
        {
            get { return _textAngle; }
            set
            {
                if (_textAngle != value)
                {
                    _textAngle = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether automatic word wrapping is on.
        /// </summary>
        [DefaultValue(c_DefWordWrap)]
        [C1Description(typeof(AttrStrings), "Watermark.WordWrap", "Indicates whether automatic word wrapping is on.")]
        [C1Category(typeof(AttrStrings), "Text")]
        public bool WordWrap
        {
            get { return _wordWrap; }
            set
            {
                if (_wordWrap != value)
                {
                    _wordWrap = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font for Text.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Watermark.Font", "The text font.")]
        [C1Category(typeof(AttrStrings), "Text")]
        public FontHolder Font
        {
            get { return _font; }
            set 
            {
                // AssignFrom copies the value into the existing holder, and its result decides
                // whether to notify. FontChanged is then called directly to reset the style and
                // mark the report changed, since the holder is never replaced.
                if (_font.AssignFrom(value))
                {
                    FontChanged(_font, new PropertyChangedEventArgs(nameof(Font)));
                }
            }
        }

        /// <summary>
        /// Gets or sets the text line spacing for Text, in percent. The default is 100, corresponds to normal line spacing.
        /// </summary>
        [DefaultValue(c_DefLineSpacing)]
        [C1Description(typeof(AttrStrings), "Watermark.LineSpacing", "The text line spacing, in percent. The default (100) corresponds to normal line spacing.")]
        [C1Category(typeof(AttrStrings), "Text")]
        public double LineSpacing
        {
            get { return _lineSpacing; }
            set
            {
                if (_lineSpacing != value)
                {
                    _lineSpacing = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text fit mode. If not None, WordWrap is ignored.
        /// </summary>
        [DefaultValue(c_DefTextFitMode)]
        [C1Description(typeof(AttrStrings), "Watermark.TextFitMode", "Specifies how text fits in page bounds. If this is not None, WordWrap is ignored.")]
        [C1Category(typeof(AttrStrings), "Text")]
        public TextFitMode TextFitMode
        {
            get { return _textFitMode; }
            set
            {
                if (_textFitMode != value)
                {
                    _textFitMode = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the opacity, from 0 to 1. Works only for text overlays and watermarks.
        /// </summary>
        [DefaultValue(c_DefOpacity)]
        [C1Description(typeof(AttrStrings), "Watermark.Opacity", "Specifies the opacity of this watermark or overlay, from 0 (transparent) to 1 (opaque). This property works only for text watermaks or overlays.")]
        [C1Category(typeof(AttrStrings), "Behavior")]
        public double Opacity
        {
            get { return _opacity; }
            set
            {
                // Setting the current value returns before the range check. Any other value
                // outside 0 to 1 inclusive throws ArgumentException and leaves the field
                // unchanged.
                if (_opacity != value)
                {
                    if (value < 0 || value > 1)
                        throw new ArgumentException();
                    _opacity = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }
    }
}
