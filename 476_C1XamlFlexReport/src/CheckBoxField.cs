#region Using directives
using System;
using System.ComponentModel;

#if WINFORMS
using C1.Win.FlexReport.Rendering;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using C1.Win.BeldaTor;
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
// a picture is a GDI+ image on Windows Forms
using C1ImageHelper = System.Drawing.Image;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
#else
using C1.Xaml.FlexReport.Rendering;
using Windows.Foundation;
using C1.Xaml.Document;
using Windows.UI;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;
#endif
#endregion

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// The field that represents a check box.
    /// </summary>
    public class CheckBoxField : TextFieldBase
    {
        #region Nested Data Types
        private class PropsTable : PropsTable<CheckBoxField>
        {
            #region Private const
            private const string c_Value = "Value";
            private const string c_ThreeState = "ThreeState";
            private const string c_Text = "Text";
            private const string c_CheckMark = "CheckMark";
            private const string c_CheckAlign = "CheckAlign";
            #endregion Private const

            public PropsTable()
            {
                // Readers load into the existing objects instead of replacing them, so the Owner
                // links set in the constructor are kept.
                RegisterProp(c_Value, (w, o) => { if (o.ShouldSerializeValue()) w.WriteObject(c_Value, o._value); }, (r, o) => r.ReadObject(o._value));
                RegisterProp(c_Text, (w, o) => { if (o.ShouldSerializeText()) w.WriteObject(c_Text, o._text); }, (r, o) => r.ReadObject(o._text));
                // ThreeState is always written. Value, Text and CheckMark are written only when
                // their ShouldSerialize check passes.
                RegisterProp(c_ThreeState, (w, o) => w.WriteBool(c_ThreeState, o._threeState), (r, o) => o._threeState = r.ReadBool());
                RegisterProp(c_CheckMark, (w, o) => { if (o._checkMark.ShouldSerialize()) w.WriteObject(c_CheckMark, o._checkMark); }, (r, o) => r.ReadObject(o._checkMark));
                RegisterProp(c_CheckAlign, (w, o) => w.WriteEnum(c_CheckAlign, o._checkAlign, c_DefCheckAlign), (r, o) => o._checkAlign = r.ReadEnum<PictureAlignEnum>());
            }
        }
        private class CheckBoxTextStyleKey : StyleKeyBase
        {
            public FieldAlignEnum Align;
            public float TextAngle;
            public double LineSpacing;
            public bool WordWrap;
            public WritingMode WritingMode;
            public TextFitMode TextFitMode;
            public Color ForeColor;
            public Font Font;

            public override void BuildStyle(Style style)
            {
                AlignHorzEnum textAlignHorz;
                AlignVertEnum textAlignVert;
                Utils.FieldAlignEnumToDocAlign(Align, null, out textAlignHorz, out textAlignVert);
                style.TextAlignHorz = textAlignHorz;
                style.TextAlignVert = textAlignVert;
                style.Rotation = TextAngle; // the document library's text angle
                style.LineSpacing = (float)LineSpacing;
                style.WordWrap = WordWrap;
                style.WritingMode = WritingMode;
#if TEXTFITMODE // the document library's style has no text fit mode (the report's only mode is None: no fitting)
                style.TextFitMode = TextFitMode;
#endif
                style.ForeColor = ForeColor;
                StyleKeyBase.ApplyFont(Font, style);
            }

            public override bool Equals(object obj)
            {
                CheckBoxTextStyleKey v = obj as CheckBoxTextStyleKey;
                if (v == null)
                    return false;
                // Every field compared here must also feed GetHashCode, so that keys which are
                // equal also hash equal.
                return base.Equals(obj) && Align == v.Align && TextAngle == v.TextAngle && LineSpacing == v.LineSpacing &&
                    WordWrap == v.WordWrap && WritingMode == v.WritingMode && TextFitMode == v.TextFitMode &&
                    C1Colors.AreColorsEqual(ForeColor, v.ForeColor) && Font.Equals(v.Font);
            }

            public override int GetHashCode()
            {
                // The angle and line spacing are truncated to int, so keys that differ only by a
                // fraction hash the same, while Equals still tells them apart. Font must not be
                // null.
                return (int)Align ^ (int)TextAngle ^ (int)LineSpacing ^ (WordWrap ? 1 : 0) ^ (int)WritingMode ^ (int)TextFitMode ^ C1Colors.ToArgb(ForeColor) ^ Font.GetHashCode();
            }
        }
        private class CheckBoxCheckMarkTextStyleKey : StyleKeyBase
        {
            public PictureAlignEnum CheckMarkAlign;
            public Color ForeColor;
            public Font Font;

            public override void BuildStyle(Style style)
            {
                AlignHorzEnum textAlignHorz = AlignHorzEnum.Near;
                AlignVertEnum textAlignVert = AlignVertEnum.Top;

                // Any alignment outside these nine cases keeps the left and top defaults.
                switch (CheckMarkAlign)
                {
                    case PictureAlignEnum.CenterBottom:
                        textAlignHorz = AlignHorzEnum.Center;
                        textAlignVert = AlignVertEnum.Bottom;
                        break;
                    case PictureAlignEnum.CenterMiddle:
                        textAlignHorz = AlignHorzEnum.Center;
                        textAlignVert = AlignVertEnum.Center;
                        break;
                    case PictureAlignEnum.CenterTop:
                        textAlignHorz = AlignHorzEnum.Center;
                        textAlignVert = AlignVertEnum.Top;
                        break;
                    case PictureAlignEnum.LeftBottom:
                        textAlignHorz = AlignHorzEnum.Near;
                        textAlignVert = AlignVertEnum.Bottom;
                        break;
                    case PictureAlignEnum.LeftMiddle:
                        textAlignHorz = AlignHorzEnum.Near;
                        textAlignVert = AlignVertEnum.Center;
                        break;
                    case PictureAlignEnum.LeftTop:
                        textAlignHorz = AlignHorzEnum.Near;
                        textAlignVert = AlignVertEnum.Top;
                        break;
                    case PictureAlignEnum.RightBottom:
                        textAlignHorz = AlignHorzEnum.Far;
                        textAlignVert = AlignVertEnum.Bottom;
                        break;
                    case PictureAlignEnum.RightMiddle:
                        textAlignHorz = AlignHorzEnum.Far;
                        textAlignVert = AlignVertEnum.Center;
                        break;
                    case PictureAlignEnum.RightTop:
                        textAlignHorz = AlignHorzEnum.Far;
                        textAlignVert = AlignVertEnum.Top;
                        break;
                }

                style.TextAlignHorz = textAlignHorz;
                style.TextAlignVert = textAlignVert;
                style.ForeColor = ForeColor;
                StyleKeyBase.ApplyFont(Font, style);
            }

            public override bool Equals(object obj)
            {
                CheckBoxCheckMarkTextStyleKey v = obj as CheckBoxCheckMarkTextStyleKey;
                if (v == null)
                    return false;
                // Font must be non-null here, because its Equals is called directly.
                return base.Equals(obj) && CheckMarkAlign == v.CheckMarkAlign && C1Colors.AreColorsEqual(ForeColor, v.ForeColor) && Font.Equals(v.Font);
            }

            public override int GetHashCode()
            {
                return (int)CheckMarkAlign ^ C1Colors.ToArgb(ForeColor) ^ Font.GetHashCode();
            }
        }
        private class CheckBoxCheckMarkImageStyleKey : StyleKeyBase
        {
            public PictureAlignEnum PictureAlign;

            public override void BuildStyle(Style style)
            {
                // Clip keeps the check mark image at its natural size, placed within its bounds by
                // the alignment.
                ImageAlign imageAlign = Utils.PicturePropsToImageAlign(PictureScaleEnum.Clip, PictureAlign);
                style.ImageAlign = imageAlign;
            }

            public override bool Equals(object obj)
            {
                CheckBoxCheckMarkImageStyleKey v = obj as CheckBoxCheckMarkImageStyleKey;
                if (v == null)
                    return false;
                return base.Equals(obj) && PictureAlign == v.PictureAlign;
            }

            public override int GetHashCode()
            {
                return (int)PictureAlign;
            }
        }
        internal class ResImage
        {
            /// <summary>
            /// Natural image size, used as the measured check mark size.
            /// </summary>
            public Size Size
            {
                get;
                set;
            }
            public string ImageName
            {
                get;
                set;
            }
#if WINFORMS
            public C1.Win.BeldaTor.C1Image Image
#else
            public C1.Xaml.Document.C1Image Image
#endif
            {
                get;
                set;
            }
        }
        #endregion

        #region Fields
        private static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// This spacing, in document units, separates the check mark from the text both in
        /// measurement and in layout.
        /// </summary>
        internal const double c_Spacing = 36;

        // check marks
        const string CHKSTR_CHECKED = "\uF0FE";
        const string CHKSTR_CROSSED = "\uF0FD";
        const string CHKSTR_UNCHECKED = "\uF0A8";
        const string CHKSTR_RADIOON = "\uF0A4";
        const string CHKSTR_RADIOOFF = "\uF0A1";

        /// <summary>
        /// Indeterminate uses -1 so that it lies outside the 0 and 1 of unchecked and checked.
        /// </summary>
        internal const int CHECKSTATE_INDETERMINATE = -1;
        internal const int CHECKSTATE_UNCHECKED = 0;
        internal const int CHECKSTATE_CHECKED = 1;

        const string c_DefForeColorStr = "Black";
        const bool c_DefThreeState = false;
        const PictureAlignEnum c_DefCheckAlign = PictureAlignEnum.LeftMiddle;

        ScriptObjectValue _value;
        bool _threeState;

        ScriptStringValue _text;

        CheckMark _checkMark;
        PictureAlignEnum _checkAlign;

#if WINFORMS
        C1.Win.FlexReport.Rendering.StyleCache m_StyleCacheCheckMark;
#else
        C1.Xaml.FlexReport.Rendering.StyleCache m_StyleCacheCheckMark;
#endif
#if WINFORMS
        C1.Win.FlexReport.Rendering.StyleCache m_StyleCacheText;
#else
        C1.Xaml.FlexReport.Rendering.StyleCache m_StyleCacheText;
#endif

        ResImage _checkedImage;
        ResImage _uncheckedImage;
        ResImage _indeterminateImage;

        static ResImage s_CheckedStandardPicture = GetStandardCheckMarkImage("CheckBoxChecked.png");
        static ResImage s_UncheckedStandardPicture = GetStandardCheckMarkImage("CheckBoxUnchecked.png");
        static ResImage s_IndeterminateStandardPicture = GetStandardCheckMarkImage("CheckBoxIndeterminate.png");

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxField"/> class.
        /// </summary>
        public CheckBoxField()
        {
            _value = new ScriptObjectValue() { Owner = this };
            _threeState = c_DefThreeState;
            _text = new ScriptStringValue() { Owner = this };
            _checkMark = new CheckMark(this);
            _checkAlign = c_DefCheckAlign;
        }
        
        #region Static

        private static ResImage GetStandardCheckMarkImage(string resourceName)
        {
            // The image and its size are taken from the helper before the using block disposes it.
            // These three pictures are loaded once per type, when the type is first used.
            using (C1ImageHelper checkMarkImage = Utils.GetImageEmbeddedResource(resourceName))
            {
                return new ResImage() { Image = new C1Image(checkMarkImage), Size = Utils.GetImageSize(checkMarkImage), ImageName = resourceName};
            }
        }
        #endregion Static

        #region Private virtual
#if WINFORMS
        internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
#else
        internal override C1.Xaml.Document.Serialization.IC1PropsTable GetPropsTable()
#endif
        {
            return s_PropsTable;
        }
        #endregion Private virtual

        #region Public Props
        /// <summary>
        /// Gets or sets a value, that specifies, whether this instance of <see cref="C1.Xaml.FlexReport.CheckBoxField"/> class is checked.
        /// </summary>
        /// <remarks>
        /// If <b>Value</b> is interpreted as a true value then this instance will be checked. Otherwise it will be considered as unchecked.
        /// One exception is that when this property refers to the empty string "" and <b>ThreeState</b> is true, in that case CheckBoxField will be displayed as 
        /// indeterminate. The empty string value of Value property means that it hasn't been set.
        /// </remarks>
        public ScriptObjectValue Value
        {
            get { return _value; }
            set
            {
                // SetProp reports whether anything changed, so the event is raised only on a real
                // change.
                if (_value.SetProp(value))
                    OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets a value, that specifies, whether this instance of <see cref="C1.Xaml.FlexReport.CheckBoxField"/> class has three states: checked, unchecked and indeterminate.
        /// </summary>
        [DefaultValue(c_DefThreeState)]
        public bool ThreeState
        {
            get { return _threeState; }
            set
            {
                if (_threeState == value)
                    return;
                _threeState = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value, that specifies the text expression that is evaluated at runtime.
        /// </summary>
        [DefaultValue(null)]
        public ScriptStringValue Text 
        {
            get { return _text; }
            set
            {
                if (_text.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the object that represents the check mark of <see cref="C1.Xaml.FlexReport.CheckBoxField"/> class.
        /// </summary>
        public CheckMark CheckMark 
        {
            get { return _checkMark; }
        }

        /// <summary>
        /// Gets or sets a value, that specifies how to align an image and text.
        /// </summary>
        [DefaultValue(c_DefCheckAlign)]
        public PictureAlignEnum CheckAlign 
        {
            get { return _checkAlign; }
            // The alignment is part of both cached styles, so they are reset before the change is
            // announced.
            set { if (_checkAlign == value) return; _checkAlign = value; ResetStyle(); OnPropertyChanged(); }
        }
        /// <summary>
        /// Gets a value indicating whether the <see cref="P:C1.Xaml.FlexReport.CheckBoxField.Value" /> should be serialized.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="P:C1.Xaml.FlexReport.CheckBoxField.Value" /> property value has be serialize; otherwise, <c>false</c>.
        /// </value>
        private bool ShouldSerializeValue() 
        {
            return _value.ShouldSerialize(null);
        }
        /// <summary>
        /// Resets the value of the <see cref="P:C1.Xaml.FlexReport.CheckBoxField.Value"/> property to its default value.
        /// </summary>
        private void ResetValue()
        {
            _value.Clear();
        }
        /// <summary>
        /// Gets a value indicating whether the <see cref="P:C1.Xaml.FlexReport.CheckBoxField.Text" /> should be serialized.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="P:C1.Xaml.FlexReport.CheckBoxField.Text" /> property value has be serialize; otherwise, <c>false</c>.
        /// </value>
        private bool ShouldSerializeText() 
        {
            return _text.ShouldSerialize(string.Empty);
        }
        /// <summary>
        /// Resets the value of the <see cref="P:C1.Xaml.FlexReport.CheckBoxField.Text"/> property to its default value.
        /// </summary>
        public void ResetText()
        {
            _text.Clear();
        }
        /// <summary>
        /// Gets a value indicating whether the <see cref="P:C1.Xaml.FlexReport.CheckBoxField.CheckMark" /> should be serialized.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="P:C1.Xaml.FlexReport.CheckBoxField.CheckMark" /> property value has be serialize; otherwise, <c>false</c>.
        /// </value>
        private bool ShouldSerializeCheckMark()
        {
            return _checkMark.ShouldSerialize();
        }
        /// <summary>
        /// Resets the value of the <see cref="P:C1.Xaml.FlexReport.CheckBoxField.CheckMark"/> property to its default value.
        /// </summary>
        public void ResetCheckMark()
        {
            _checkMark.Reset();
        }
        #endregion Public Props

        #region Private props
        internal int CheckState
        {
            get
            {
                int checkState = CHECKSTATE_UNCHECKED;
                double val;

                // A value that can't be converted to a number counts as indeterminate only when
                // ThreeState is set, and as unchecked otherwise. Any number other than zero is
                // checked, so 0 gives unchecked while 1, -1 and 2.5 all give checked. ParentReport
                // and its ScriptContext must be set before this is read.
                if (!ParentReport.ScriptContext.TryToDbl(Value.Value, false, out val))
                    checkState = _threeState ? CHECKSTATE_INDETERMINATE : CHECKSTATE_UNCHECKED;
                else
                    checkState = ((double)val == 0) ? CHECKSTATE_UNCHECKED : CHECKSTATE_CHECKED;

                return checkState;
            }
        }
        #endregion Private props

        #region Methods

        private void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
#if WINFORMS
            Size checkMarkSize = C1.Win.FlexReport.Utils.ZeroSize;
#else
            Size checkMarkSize = C1.Xaml.FlexReport.Utils.ZeroSize;
#endif
#if WINFORMS
            Size textSize = C1.Win.FlexReport.Utils.ZeroSize;
#else
            Size textSize = C1.Xaml.FlexReport.Utils.ZeroSize;
#endif

            var measurementContext = ParentReport.MeasureContext;
            // The check mark is measured at its natural width, and when it sits beside the text,
            // the text is measured in the width left after the mark and the spacing. Each of them
            // returns a given dimension as it is.
            GetCheckMarkSize(measurementContext, CheckState, null, height, ParentReport.RenderDocument.Dictionary, ref checkMarkSize);
            double? textWidth = width;
            if (width.HasValue && (_checkAlign == PictureAlignEnum.LeftTop || _checkAlign == PictureAlignEnum.RightTop ||
                _checkAlign == PictureAlignEnum.LeftBottom || _checkAlign == PictureAlignEnum.RightBottom ||
                _checkAlign == PictureAlignEnum.LeftMiddle || _checkAlign == PictureAlignEnum.RightMiddle))
                textWidth = Math.Max(0, width.Value - Math.Min(checkMarkSize.Width, width.Value) - c_Spacing);
            GetTextSize(measurementContext, textWidth, height, ref textSize, TextAngle, LineSpacing);

#if WINFORMS
            Size retSize = C1.Win.FlexReport.Utils.ZeroSize;
#else
            Size retSize = C1.Xaml.FlexReport.Utils.ZeroSize;
#endif

            switch (_checkAlign)
            {
                case PictureAlignEnum.LeftTop:
                case PictureAlignEnum.RightTop:
                case PictureAlignEnum.LeftBottom:
                case PictureAlignEnum.RightBottom:
                case PictureAlignEnum.LeftMiddle:
                case PictureAlignEnum.RightMiddle:
                    // Side by side, the widths add up along with the spacing, and the taller part
                    // sets the height. For example, a mark of 200x200 and text of 1000x300 give
                    // 1236x300.
                    retSize.Width = checkMarkSize.Width + textSize.Width + c_Spacing;
                    retSize.Height = Math.Max(checkMarkSize.Height, textSize.Height);
                    break;
                case PictureAlignEnum.CenterTop:
                case PictureAlignEnum.CenterBottom:
                    retSize.Width = Math.Max(checkMarkSize.Width, textSize.Width);
                    // Stacked, the wider part sets the width, and the heights add up along with
                    // the spacing.
                    retSize.Height = checkMarkSize.Height + textSize.Height + c_Spacing;
                    break;
                case PictureAlignEnum.CenterMiddle:
                    // When centered on the middle the two parts overlap, so no spacing is added.
                    retSize.Width = Math.Max(checkMarkSize.Width, textSize.Width);
                    retSize.Height = Math.Max(checkMarkSize.Height, textSize.Height);
                    break;
            }

            // A given dimension is returned unchanged, and only the missing one comes from the
            // measurement.
            autoWidth = width.HasValue ? width.Value : retSize.Width;
            autoHeight = height.HasValue ? height.Value : retSize.Height;
        }
#if WINFORMS
        private void GetTextSize(C1.Win.BeldaTor.Util.IC1TextMeasurementContext textMeasurementContext, string text, FontHolder font, double? width, double? height, ref Size size, float textAngle, double lineSpacing)
#else
        private void GetTextSize(C1.Xaml.Document.Util.IC1TextMeasurementContext textMeasurementContext, string text, FontHolder font, double? width, double? height, ref Size size, float textAngle, double lineSpacing)
#endif
        {
            C1TextLayout layout = textMeasurementContext.TextLayout;
            layout.Clear();
            // The limits come in document units and are converted to pixels for the layout. The
            // measured size is converted back to document units below.
            layout.MaxWidth = width.HasValue ? textMeasurementContext.ToPixelsX(width.Value, UnitTypeEnum.Document) : default(double?);
            layout.MaxHeight = height.HasValue ? textMeasurementContext.ToPixelsY(height.Value, UnitTypeEnum.Document) : default(double?);
            layout.GdiCompatible = false;
            layout.WordWrap = WordWrap;
            layout.RightToLeft = ActualRightToLeft;
            layout.NewParagraph = true;
            layout.JustifyLastLine = false;
            layout.LinesAlign = AlignVertEnum.Top;
            // Line spacing is a percentage, so 100 means single spacing (1.0) and 150 means 1.5.
            layout.LineSpacing = lineSpacing / 100;
            // Alignment is fixed to left and top here because it does not change the measured
            // size.
            layout.TextAlign = AlignHorzEnum.Near;
            layout.TextAngle = textAngle;
            layout.TextIndent = 0;
            layout.WritingMode = WritingMode;

            layout.AddText(text, GetMeasurementTextFormat(font));
            layout.MeasureAutoSize();

            size.Width = width.HasValue ? width.Value : textMeasurementContext.FromPixelsX(layout.Width, UnitTypeEnum.Document);
            size.Height = height.HasValue ? height.Value : textMeasurementContext.FromPixelsY(layout.Height, UnitTypeEnum.Document);
        }
#if WINFORMS
        private void GetTextSize(C1.Win.BeldaTor.Util.IC1TextMeasurementContext textMeasurementContext, double? width, double? height, ref Size size, float textAngle, double lineSpacing)
#else
        private void GetTextSize(C1.Xaml.Document.Util.IC1TextMeasurementContext textMeasurementContext, double? width, double? height, ref Size size, float textAngle, double lineSpacing)
#endif
        {
            GetTextSize(textMeasurementContext, Text.Value, this.Font, width, height, ref size, textAngle, lineSpacing);
        }

#if WINFORMS
        private void GetCheckMarkSymbolSize(C1.Win.BeldaTor.Util.IC1TextMeasurementContext measurementContext, int checkState, double? width, double? height, ref Size size)
#else
        private void GetCheckMarkSymbolSize(C1.Xaml.Document.Util.IC1TextMeasurementContext measurementContext, int checkState, double? width, double? height, ref Size size)
#endif
        {
            string text = GetCheckMarkSymbol(checkState);
            // Symbols are measured unrotated and at single spacing (100), whatever the field's own
            // angle and line spacing are.
            GetTextSize(measurementContext, text, CheckMark.Font, width, height, ref size, 0, 100);
        }
#if WINFORMS
        private void GetCheckMarkImageSize(int checkState, double? width, double? height, C1.Win.BeldaTor.Dictionary dictionary, ref Size size)
#else
        private void GetCheckMarkImageSize(int checkState, double? width, double? height, C1.Xaml.Document.Dictionary dictionary, ref Size size)
#endif
        {
            ResImage image = GetCheckMarkImage(checkState, dictionary);
#if WINFORMS
            Size imageSize = C1.Win.FlexReport.Utils.ZeroSize;
#else
            Size imageSize = C1.Xaml.FlexReport.Utils.ZeroSize;
#endif
            if (image != null)
                imageSize = image.Size;

            // When a width or height is given, it replaces the image's own size for that
            // dimension. An unresolved image measures as zero.
            size.Width = width.HasValue ? width.Value : imageSize.Width;
            size.Height = height.HasValue ? height.Value : imageSize.Height;
        }

#if WINFORMS
        private C1.Win.FlexReport.Rendering.ImageBrick BuildImageCheckMarkBrick(CheckBoxBrick ownerBrick)
#else
        private C1.Xaml.FlexReport.Rendering.ImageBrick BuildImageCheckMarkBrick(CheckBoxBrick ownerBrick)
#endif
        {
            ImageBrick brick;
            brick = new ImageBrick(this);
            brick.RenderObject = new RenderImage();
            brick.RenderFragment = new RenderImageFragment(brick.RenderObject);

            ownerBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            ownerBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            brick.SplitHorzBehavior = SplitBehavior.Never;
            brick.SplitVertBehavior = SplitBehavior.Never;

            // The style is built from the current settings only while the cache is empty. A
            // changed setting takes effect only after ResetStyle or ResetCheckMarkStyleCache
            // empties the cache. The image and symbol bricks share this cache.
            if (m_StyleCacheCheckMark.Style == null)
            {
                CheckBoxCheckMarkImageStyleKey si;
                si = new CheckBoxCheckMarkImageStyleKey();
                si.PictureAlign = CheckAlign;
                m_StyleCacheCheckMark.BuildStyle(si);
            }
            brick.RenderObject.Style.Parents = m_StyleCacheCheckMark.Style;

            ResImage renderImage = GetCheckMarkImage(CheckState, ParentReport.RenderDocument.Dictionary);
            if (renderImage != null)
            {
                // Custom images reach this point without a dictionary entry, so the entry is added
                // here before the brick refers to it by name.
                if (ParentReport.RenderDocument.Dictionary[renderImage.ImageName] == null)
                    ParentReport.RenderDocument.Dictionary.Add(new DictionaryImage(renderImage.ImageName, renderImage.Image));
                brick.RenderObject.ImageName = renderImage.ImageName;
            }

            // The caller replaces these bounds with the check mark's own area after this method
            // returns.
            brick.Bounds = m_RenderBounds;

            return brick;
        }
#if WINFORMS
        private ResImage GetCheckMarkImage(ResImage standardImage, PictureHolder customImagePictureHolder, C1.Win.BeldaTor.Dictionary dictionary, ref ResImage image)
#else
        private ResImage GetCheckMarkImage(ResImage standardImage, PictureHolder customImagePictureHolder, C1.Xaml.Document.Dictionary dictionary, ref ResImage image)
#endif
        {
            // Each state's image is resolved once and then kept in its field until AfterRender or
            // the matching Reset*Image clears it. For symbol styles no image is made, so the field
            // stays null and later calls return null.
            if (image == null)
            {
                if (CheckMark.Style == CheckMarkStyle.Standard)
                {
                    // Standard pictures are registered in the document dictionary under their
                    // resource name only if that name is missing, so a name is never added twice.
                    image = standardImage;
                    if (dictionary != null && dictionary[standardImage.ImageName] == null)
                        dictionary.Add(new DictionaryImage(standardImage.ImageName, standardImage.Image));
                }
                else if (CheckMark.Style == CheckMarkStyle.CustomImage && customImagePictureHolder != null)
                {
                    // A custom image is evaluated against the report before it is read, so its
                    // picture can depend on the current data. Unlike a standard picture, it is not
                    // added to the dictionary here; the brick builder adds it.
                    customImagePictureHolder.CalculateValue(this.ParentReport, dictionary);
#if WINFORMS
                    image = new ResImage() {ImageName = customImagePictureHolder.ImageName, Image = new C1.Win.BeldaTor.C1Image(customImagePictureHolder.Image), Size = Utils.GetImageSize(customImagePictureHolder.Image)};
#else
                    image = new ResImage() {ImageName = customImagePictureHolder.ImageName, Image = new C1.Xaml.Document.C1Image(customImagePictureHolder.Image), Size = Utils.GetImageSize(customImagePictureHolder.Image)};
#endif
                }
            }

            return image;
        }

#if WINFORMS
        private C1.Win.FlexReport.Rendering.TextBrick BuildTextCheckMarkBrick(CheckBoxBrick ownerBrick)
#else
        private C1.Xaml.FlexReport.Rendering.TextBrick BuildTextCheckMarkBrick(CheckBoxBrick ownerBrick)
#endif
        {
            TextBrick brick;
            brick = new TextBrick(this);
            brick.RenderObject = new RenderValue();
            brick.RenderFragment = new RenderValueFragment((RenderValue)brick.RenderObject);

            ownerBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            ownerBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            if (m_StyleCacheCheckMark.Style == null)
            {
                CheckBoxCheckMarkTextStyleKey si;
                si = new CheckBoxCheckMarkTextStyleKey();
                si.CheckMarkAlign = CheckAlign;
                si.ForeColor = ForeColor;
                si.Font = this.CheckMark.Font.Font;
                m_StyleCacheCheckMark.BuildStyle(si);
            }
            brick.RenderObject.Style.Parents = m_StyleCacheCheckMark.Style;

            brick.SplitHorzBehavior = SplitBehavior.Never;
            brick.SplitVertBehavior = SplitBehavior.Never;

            string symbol = GetCheckMarkSymbol(CheckState);
            ((RenderValue)brick.RenderObject).SetValue(null, symbol, string.Empty);

            return brick;
        }

        private BrickBase BuildCheckMarkBrick(CheckBoxBrick ownerBrick)
        {
            switch (CheckMark.Style)
            {
                case CheckMarkStyle.Standard:
                case CheckMarkStyle.CustomImage:
                    return BuildImageCheckMarkBrick(ownerBrick);
                case CheckMarkStyle.CheckBox:
                case CheckMarkStyle.CrossBox:
                case CheckMarkStyle.RadioButton:
                case CheckMarkStyle.CustomSymbol:
                    return BuildTextCheckMarkBrick(ownerBrick);
            }

            // Styles outside these cases give no check mark brick.
            return null;
        }

#if WINFORMS
        private C1.Win.FlexReport.Rendering.TextBrick BuildTextBrick(CheckBoxBrick ownerBrick)
#else
        private C1.Xaml.FlexReport.Rendering.TextBrick BuildTextBrick(CheckBoxBrick ownerBrick)
#endif
        {
            TextBrick brick;
            brick = new TextBrick(this);
            brick.RenderObject = new RenderValue();
            brick.RenderFragment = new RenderValueFragment((RenderValue)brick.RenderObject);

            ownerBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            ownerBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            if (m_StyleCacheText.Style == null)
            {
                CheckBoxTextStyleKey si;
                si = new CheckBoxTextStyleKey();
                si.Align = Align;
                si.ForeColor = ForeColor;
                si.Font = this.Font.Font;
                si.TextAngle = TextAngle;
                si.LineSpacing = LineSpacing;
                si.WordWrap = WordWrap;
                si.WritingMode = WritingMode;
                si.TextFitMode = TextFitMode;
                m_StyleCacheText.BuildStyle(si);
            }
            brick.RenderObject.Style.Parents = m_StyleCacheText.Style;

            brick.SplitHorzBehavior = SplitBehavior.Never;
            brick.SplitVertBehavior = SplitBehavior.Never;

            ((RenderValue)brick.RenderObject).SetValue(null, Text.Value, string.Empty);

            return brick;
        }

        internal string GetCheckMarkSymbol(int checkState)
        {
            string retSymbol = string.Empty;

            switch (CheckMark.Style)
            {
                case CheckMarkStyle.CheckBox:
                    // Only the checked state gets its own symbol. The indeterminate state draws
                    // the same symbol as unchecked for the CheckBox, CrossBox and RadioButton
                    // styles.
                    retSymbol = (checkState == CHECKSTATE_CHECKED) ? CHKSTR_CHECKED : CHKSTR_UNCHECKED;
                    break;
                case CheckMarkStyle.CrossBox:
                    retSymbol = (checkState == CHECKSTATE_CHECKED) ? CHKSTR_CROSSED : CHKSTR_UNCHECKED;
                    break;
                case CheckMarkStyle.RadioButton:
                    retSymbol = (checkState == CHECKSTATE_CHECKED) ? CHKSTR_RADIOON : CHKSTR_RADIOOFF;
                    break;
                case CheckMarkStyle.CustomSymbol:
                    char customSymbol = default(char);
                    if (checkState == CHECKSTATE_INDETERMINATE)
                        customSymbol = CheckMark.IndeterminateSymbol;
                    else if (checkState == CHECKSTATE_UNCHECKED)
                        customSymbol = CheckMark.UncheckedSymbol;
                    else if (checkState == CHECKSTATE_CHECKED)
                        customSymbol = CheckMark.CheckedSymbol;
                    // A custom symbol left at its default char yields an empty string. Nothing is
                    // drawn for that state, and it measures as empty text.
                    if (customSymbol != default(char))
                        retSymbol = customSymbol.ToString();
                    break;
            }

            return retSymbol;
        }
#if WINFORMS
        internal void GetCheckMarkSize(C1.Win.BeldaTor.Util.IC1TextMeasurementContext measurementContext, int checkState, double? width, double? height, C1.Win.BeldaTor.Dictionary dictionary, ref Size size)
#else
        internal void GetCheckMarkSize(C1.Xaml.Document.Util.IC1TextMeasurementContext measurementContext, int checkState, double? width, double? height, C1.Xaml.Document.Dictionary dictionary, ref Size size)
#endif
        {
#if WINFORMS
            size = C1.Win.FlexReport.Utils.ZeroSize;
#else
            size = C1.Xaml.FlexReport.Utils.ZeroSize;
#endif
            switch (CheckMark.Style)
            {
                case CheckMarkStyle.CheckBox:
                case CheckMarkStyle.CrossBox:
                case CheckMarkStyle.RadioButton:
                case CheckMarkStyle.CustomSymbol:
                    GetCheckMarkSymbolSize(measurementContext, checkState, width, height, ref size);
                    break;
                case CheckMarkStyle.Standard:
                case CheckMarkStyle.CustomImage:
                    GetCheckMarkImageSize(checkState, width, height, dictionary, ref size);
                    break;
            }
        }
#if WINFORMS
        internal ResImage GetCheckMarkImage(int checkState, C1.Win.BeldaTor.Dictionary dictionary)
#else
        internal ResImage GetCheckMarkImage(int checkState, C1.Xaml.Document.Dictionary dictionary)
#endif
        {
            switch (checkState)
            {
                case CHECKSTATE_CHECKED:
                    return GetCheckMarkImage(s_CheckedStandardPicture, CheckMark.CheckedImage as PictureHolder, dictionary, ref _checkedImage);
                case CHECKSTATE_UNCHECKED:
                    return GetCheckMarkImage(s_UncheckedStandardPicture, CheckMark.UncheckedImage as PictureHolder, dictionary, ref _uncheckedImage);
                case CHECKSTATE_INDETERMINATE:
                    return GetCheckMarkImage(s_IndeterminateStandardPicture, CheckMark.IndeterminateImage as PictureHolder, dictionary, ref _indeterminateImage);
            }

            // A state other than the three known ones has no image.
            return null;
        }

        internal override void BeforeRender()
        {
            base.BeforeRender();

            // Both caches exist only between BeforeRender and AfterRender. Code that uses them
            // outside that span must check for null, as ResetStyle does.
#if WINFORMS
            m_StyleCacheCheckMark = new C1.Win.FlexReport.Rendering.StyleCache(ParentReport.RenderDocument.Style.Children);
#else
            m_StyleCacheCheckMark = new C1.Xaml.FlexReport.Rendering.StyleCache(ParentReport.RenderDocument.Style.Children);
#endif
#if WINFORMS
            m_StyleCacheText = new C1.Win.FlexReport.Rendering.StyleCache(ParentReport.RenderDocument.Style.Children);
#else
            m_StyleCacheText = new C1.Xaml.FlexReport.Rendering.StyleCache(ParentReport.RenderDocument.Style.Children);
#endif
        }
        internal override void AfterRender()
        {
            base.AfterRender();
            m_StyleCacheCheckMark = null;
            m_StyleCacheText = null;
            CheckMark.AfterRender();

            // Resolved images are dropped after each render, so the next render evaluates custom
            // images again.
            _checkedImage = null;
            _uncheckedImage = null;
            _indeterminateImage = null;

            _text.Deinit();
            _value.Deinit();
        }
        /// <summary>
        /// Resets the whole style in the field object.
        /// </summary>
        internal override void ResetStyle()
        {
            base.ResetStyle();
            ResetCheckMarkStyleCache();

            // Outside a render pass, this cache is null.
            if (m_StyleCacheText != null)
                m_StyleCacheText.ResetStyle();
        }
        internal void ResetCheckedImage()
        {
            _checkedImage = null;
        }
        internal void ResetUncheckedImage()
        {
            _uncheckedImage = null;
        }
        internal void ResetIndeterminateImage()
        {
            _indeterminateImage = null;
        }
        internal void ResetCheckMarkStyleCache()
        {
            if (m_StyleCacheCheckMark != null)
                m_StyleCacheCheckMark.ResetStyle();
        }
        internal override SplitBehavior GetDefSplitHorzBehavior()
        {
            return SplitBehavior.Never;
        }
        internal override SplitBehavior GetDefSplitVertBehavior()
        {
            return SplitBehavior.Never;
        }

        private void InitStyle()
        {
            StyleKey si;
            si = new StyleKey();
            si.Background = Background;
            si.Border = this.Border;
            si.MarginLeft = MarginLeft;
            si.MarginTop = MarginTop;
            si.MarginRight = MarginRight;
            si.MarginBottom = MarginBottom;
            si.RightToLeft = ActualRightToLeft;
            m_StyleCache.BuildStyle(si);
        }

        /// <summary>
        /// Creates <see cref="C1.Xaml.FlexReport.Rendering.FieldBrickBase"/> object which corresponds to this field and renders the field data.
        /// </summary>
        /// <param name="subSectionBrick">Current brick - <see cref="C1.Xaml.FlexReport.Rendering.SubSectionBrick"/> object.</param>
        /// <returns>A <see cref="C1.Xaml.FlexReport.Rendering.FieldBrickBase"/> object that contains field data.</returns>
        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            CheckBoxBrick brick;
            brick = new CheckBoxBrick(this);
            brick.RenderObject = new RenderArea();
            brick.RenderFragment = new RenderAreaFragment(brick.RenderObject);

            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            // A check box is never split across pages in either direction, which matches the
            // defaults returned below.
            brick.SplitHorzBehavior = SplitBehavior.Never;
            brick.SplitVertBehavior = SplitBehavior.Never;

            if (m_StyleCache.Style == null) 
            {
                InitStyle();
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            brick.Bounds = m_RenderBounds;

#if WINFORMS
            Size checkMarkSize = C1.Win.FlexReport.Utils.ZeroSize;
#else
            Size checkMarkSize = C1.Xaml.FlexReport.Utils.ZeroSize;
#endif
            // The check mark is measured with no width or height limit, which gives its natural
            // size. GetBounds then clamps that size to the inner area.
            GetCheckMarkSize(ParentReport.MeasureContext, CheckState, null, null, ParentReport.RenderDocument.Dictionary, ref checkMarkSize);

            Rect checkMarkBounds = new Rect();
            Rect textBounds = new Rect();

            Rect bounds = m_RenderBounds;
            // The negative insets shrink each side by half its border width plus its margin. For
            // example, a border of 2 with a margin of 10 moves that edge 11 inward. The remaining
            // inner size is then split starting at 0,0, so the child bounds start at the inner
            // area's origin.
            bounds.Inflate(-Border.Left.ActualWidth / 2 - MarginLeft, -Border.Top.ActualWidth / 2 - MarginTop, -Border.Right.ActualWidth / 2 - MarginRight, -Border.Bottom.ActualWidth / 2 - MarginBottom);
            GetBounds(checkMarkSize, new Rect(0, 0, bounds.Width, bounds.Height), c_Spacing, ref checkMarkBounds, ref textBounds);

            // The text brick is added to Children before the check mark brick.
            TextBrick textBrick = BuildTextBrick(brick);
            textBrick.Bounds = textBounds;
            brick.Children.Add(textBrick);

            BrickBase checkMarkBrick = BuildCheckMarkBrick(brick);
            checkMarkBrick.Bounds = checkMarkBounds;
            brick.Children.Add(checkMarkBrick);

            return brick;
        }

        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            // The outer style is rebuilt and reattached only when the cache has been reset since
            // the brick was built.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        /// <summary>
        /// Initializes all properties to their default values.
        /// </summary>
        internal override void ResetState()
        {
            base.ResetState();
            // Evaluated values are cleared while the expressions stay.
            _text.ResetValue();
            _value.ResetValue();
            _checkMark.ResetValue();
        }

        /// <summary>
        /// Gets the height of the scalable field, that should be displayed with the specified width.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <returns>The height.</returns>
        internal override double GetContentAutoHeight(double width)
        {
            double autoWidth, autoHeight;
            GetContentAutoSize(width, null, out autoWidth, out autoHeight);
            return autoHeight;
        }

        internal override double GetContentAutoWidth(double height)
        {
            double autoWidth, autoHeight;
            GetContentAutoSize(null, height, out autoWidth, out autoHeight);
            return autoWidth;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            GetContentAutoSize(null, null, out autoWidth, out autoHeight);
        }

        /// <summary>
        /// Divides <paramref name="bounds"/> to two areas. First area is used to draw the check mark.
        /// Second area is used to draw the text.
        /// </summary>
        /// <param name="checkMarkSize">The size of check mark.</param>
        /// <param name="bounds">The bounds, that's required to be divided.</param>
        /// <param name="spacing">The space between check mark and text.</param>
        /// <param name="checkMarkBounds">Bounds for check mark area.</param>
        /// <param name="textBounds">Bounds for text area.</param>
        internal void GetBounds(Size checkMarkSize, Rect bounds, double spacing, ref Rect checkMarkBounds, ref Rect textBounds)
        {
            // Check mark can't be greater than its bounds, if they are specified.
            checkMarkSize = new Size(Math.Min(checkMarkSize.Width, bounds.Width), Math.Min(checkMarkSize.Height, bounds.Height));
#if WINFORMS
            checkMarkBounds = C1.Win.FlexReport.Utils.ZeroRect;
#else
            checkMarkBounds = C1.Xaml.FlexReport.Utils.ZeroRect;
#endif
#if WINFORMS
            textBounds = C1.Win.FlexReport.Utils.ZeroRect;
#else
            textBounds = C1.Xaml.FlexReport.Utils.ZeroRect;
#endif

            PictureAlignEnum rtlAlign = CheckAlign;

            // In right-to-left layout only the left and right alignments swap sides. The center
            // alignments keep their position.
            if (ActualRightToLeft)
            {
                switch (CheckAlign)
                {
                    case PictureAlignEnum.LeftTop:
                        rtlAlign = PictureAlignEnum.RightTop;
                        break;
                    case PictureAlignEnum.LeftBottom:
                        rtlAlign = PictureAlignEnum.RightBottom;
                        break;
                    case PictureAlignEnum.LeftMiddle:
                        rtlAlign = PictureAlignEnum.RightMiddle;
                        break;
                    case PictureAlignEnum.RightTop:
                        rtlAlign = PictureAlignEnum.LeftTop;
                        break;
                    case PictureAlignEnum.RightBottom:
                        rtlAlign = PictureAlignEnum.LeftBottom;
                        break;
                    case PictureAlignEnum.RightMiddle:
                        rtlAlign = PictureAlignEnum.LeftMiddle;
                        break;
                }
            }

            switch (rtlAlign)
            {
                case PictureAlignEnum.LeftTop:
                case PictureAlignEnum.LeftBottom:
                case PictureAlignEnum.LeftMiddle:
                    // Side by side: the mark takes its own width and the full height, and the text
                    // takes what remains after the spacing. For example, with a width of 1000, a
                    // mark of 200 and spacing of 36, the text starts at 236 and is 764 wide.
                    checkMarkBounds.X = bounds.X;
                    checkMarkBounds.Y = bounds.Y;
                    checkMarkBounds.Width = checkMarkSize.Width;
                    checkMarkBounds.Height = bounds.Height;
                    textBounds.X = bounds.X + checkMarkSize.Width + spacing;
                    textBounds.Y = bounds.Y;
                    textBounds.Width = bounds.Width - checkMarkSize.Width - spacing;
                    textBounds.Height = bounds.Height;
                    break;
                case PictureAlignEnum.CenterTop:
                    checkMarkBounds.X = bounds.X;
                    checkMarkBounds.Y = bounds.Y;
                    checkMarkBounds.Width = bounds.Width;
                    checkMarkBounds.Height = checkMarkSize.Height;
                    textBounds.X = bounds.X;
                    textBounds.Y = bounds.Y + checkMarkSize.Height + spacing;
                    textBounds.Width = bounds.Width;
                    textBounds.Height = bounds.Height - checkMarkSize.Height - spacing;
                    break;
                case PictureAlignEnum.CenterMiddle:
                    // Both parts share the whole area, so the check mark and the text overlap with
                    // no spacing.
                    checkMarkBounds = textBounds = bounds;
                    break;
                case PictureAlignEnum.CenterBottom:
                    checkMarkBounds.X = bounds.X;
                    // The mark sits on the bottom edge, and the text takes the top part, less the
                    // mark height and the spacing.
                    checkMarkBounds.Y = bounds.Bottom - checkMarkSize.Height;
                    checkMarkBounds.Width = bounds.Width;
                    checkMarkBounds.Height = checkMarkSize.Height;
                    textBounds.X = bounds.X;
                    textBounds.Y = bounds.Y;
                    textBounds.Width = bounds.Width;
                    textBounds.Height = bounds.Height - checkMarkSize.Height - spacing;
                    break;
                case PictureAlignEnum.RightTop:
                case PictureAlignEnum.RightBottom:
                case PictureAlignEnum.RightMiddle:
                    // Mirror of the left case: for example, a width of 1000 with a mark of 200
                    // puts the mark at 800 and gives the text 0 to 764.
                    checkMarkBounds.X = bounds.Right - checkMarkSize.Width;
                    checkMarkBounds.Y = bounds.Y;
                    checkMarkBounds.Width = checkMarkSize.Width;
                    checkMarkBounds.Height = bounds.Height;
                    textBounds.X = bounds.X;
                    textBounds.Y = bounds.Y;
                    textBounds.Width = bounds.Width - checkMarkSize.Width - spacing;
                    textBounds.Height = bounds.Height;
                    break;
            }

            textBounds.Width = textBounds.Width < 0 ? 0 : textBounds.Width;
            textBounds.Height = textBounds.Height < 0 ? 0 : textBounds.Height;
        }

        #endregion Methods

        #region Public methods
        /// <summary>
        /// Copies the data from the specified <see cref="ReportObject"/> object.
        /// </summary>
        /// <param name="source">The <see cref="ReportObject"/> object to copy data from.</param>
        /// <param name="assignName">Indicates whether a name assigns to a copy.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            CheckBoxField cb = source as CheckBoxField;
            // A source of another field type contributes only the base properties.
            if (cb == null)
                return;

            _value.AssignFrom(cb._value);

            _threeState = cb._threeState;
            _text.AssignFrom(cb._text);
            _checkMark.AssignFrom(cb._checkMark);
            _checkAlign = cb._checkAlign;
        } 
        #endregion Public methods
    }
}
