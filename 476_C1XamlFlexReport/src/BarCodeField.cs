using System;
using System.ComponentModel;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using Color = System.Drawing.Color;
using BarcodeOptions = C1.Win.BeldaTor.BarcodeOptions;
using BarCodeEnum = C1.Win.BeldaTor.BarCodeEnum;
#else
using Windows.UI;
using C1.Xaml.Document;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml.FlexReport.Serialization;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;
using Windows.Foundation;
using BarcodeOptions = C1.Xaml.Document.BarcodeOptions;
using BarCodeEnum = C1.Xaml.Document.BarCodeEnum;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Reprents a field with barcode.
    /// </summary>
    public class BarCodeField : FieldBase, C1.BarCode.INotify
    {
#if WINFORMS
        // the document library's Code 39 (no BarCodeEnum names Barcode39)
        private const BarCodeEnum c_DefBarCode = BarCodeEnum.Code39;
#else
        private const BarCodeEnum c_DefBarCode = BarCodeEnum.Barcode39;
#endif
        private const PictureAlignEnum c_DefAlign = PictureAlignEnum.LeftTop;
        private static readonly Color c_DefForeColor = C1Colors.Black;
        /// <summary>
        /// Matches the string given in ForeColor's DefaultValue attribute.
        /// </summary>
        private const string c_DefForeColorStr = "Black";
        private BarCodeEnum _barCode = c_DefBarCode;
        private BarcodeOptions _barcodeOptions;
        private ScriptStringValue _text;
        private PictureAlignEnum _align;
        private FontHolder _font;
        private Color _foreColor;

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>Initializes a new instance of the <see cref="BarCodeField" /> class.</summary>
        public BarCodeField()
        {
            _barcodeOptions = new BarcodeOptions();
            // Changes made inside the options call back through INotify.ChangeValue, which raises
            // this field's property change.
            _barcodeOptions.Notify = this;
            _text = new ScriptStringValue { Owner = this };
            _foreColor = c_DefForeColor;
            _font = new FontHolder((FontHolder)null);
            // Edits made directly on the FontHolder, not only through the Font setter, still
            // notify and rebuild the style.
            _font.PropertyChanged += new PropertyChangedEventHandler(FontChanged);
        }

        /// <summary>
        /// The ParentReport property for the BarCodeField is hidden because a field 
        /// cannot exist on its own without a report.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override BraneLia ParentReport
        {
            get { return base.ParentReport; }
            internal set
            {
                base.ParentReport = value;

                // Chains the field font to the report font so unset font values fall back to it.
                // The chain is cleared when the field is detached from a report.
                _font.Parent = value == null ? null : value.Font;
            }
        }

        /// <summary>The barcode type.
        /// </summary>
        [DefaultValue(default(BarCodeEnum))]
        public BarCodeEnum BarCode
        {
            get { return _barCode; }
            set
            {
                if (_barCode == value)
                    return;
                _barCode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ShouldSerializeX and ResetX follow the System.ComponentModel naming pattern, which is
        /// found by reflection.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        private void ResetFont()
        {
            _font.Reset();
        }

        /// <summary>
        /// Gets additional barcode options.
        /// </summary>
        public BarcodeOptions BarcodeOptions
        {
            get { return _barcodeOptions; }
        }

        private bool ShouldSerializeBarcodeOptions()
        {
            return _barcodeOptions.ShouldSerialize();
        }

        private void ResetBarcodeOptions()
        {
            _barcodeOptions.Reset();
        }

        /// <summary>
        /// Gets or sets barcode text.
        /// </summary>
        public ScriptStringValue Text
        {
            get { return _text; }
            set
            {
                if (_text == value)
                    return;
                // SetProp reports whether anything changed, and only then is a change raised.
                if (_text.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets barcode align in field.
        /// </summary>
        [DefaultValue(c_DefAlign)]
        public PictureAlignEnum Align
        {
            get { return _align; }
            set
            {
                if (_align == value)
                    return;
                _align = value;
                // Align, font and colour are part of BarCodeStyleKey, so changing any of them must
                // drop the cached style. BarCode is not in the key and does not reset it.
                ResetStyle();
                OnPropertyChanged();
            }
        }

        public FontHolder Font
        {
            get { return _font; }
            set
            {
                // AssignFrom returns false when the incoming font matches, which skips the style
                // reset and notification.
                if (!_font.AssignFrom(value))
                    return;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        private void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
            ResetStyle();
        }

        /// <summary>
        /// Gets or sets barcode color.
        /// </summary>
        [DefaultValue(typeof(Color), "Black")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor == value)
                    return;
                _foreColor = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Maps stored property names to writer and reader delegates. The stored name "BarCodeType"
        /// differs from the BarCode property, and renaming any of these strings changes the saved
        /// format.
        /// </summary>
        private class PropsTable : PropsTable<BarCodeField>
        {
            private const string c_Text = "Text";
            private const string c_BarCodeType = "BarCodeType";
            private const string c_BarcodeOptions = "BarcodeOptions";
            private const string c_Align = "Align";
            private const string c_Font = "Font";
            private const string c_ForeColor = "ForeColor";

            public PropsTable()
            {
                RegisterProp(c_Text,
                    (w, o) =>
                    {
                        // Text is written only when ShouldSerialize reports it is needed;
                        // otherwise the element is left out.
                        if (o._text.ShouldSerialize(null))
                            w.WriteObject(c_Text, o._text);
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._text);
                    });

                RegisterProp(c_BarCodeType,
                    (w, o) => w.WriteEnum(c_BarCodeType, o._barCode, c_DefBarCode),
                    (r, o) => o._barCode = r.ReadEnum<BarCodeEnum>());

                RegisterProp(c_BarcodeOptions,
                    (w, o) =>
                    {
                        if (o._barcodeOptions.ShouldSerialize())
                            w.WriteObject(c_BarcodeOptions, o._barcodeOptions);
                    },
                    (r, o) => r.ReadObject(o._barcodeOptions));

                RegisterProp(c_Align,
                    (w, o) => w.WriteEnum(c_Align, o._align, c_DefAlign),
                    (r, o) => o._align = r.ReadEnum<PictureAlignEnum>());

                RegisterProp(c_Font,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeFont())
                            w.WriteFont(c_Font, o._font);
                    },
                    (r, o) => r.ReadFont(o._font));

                RegisterProp(c_ForeColor, (w, o) => w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor),
                    (r, o) => o._foreColor = r.ReadColor());
            }
        }

        /// <summary>
        /// One table is shared by every BarCodeField and is returned from GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            var brick = new BarCodeBrick(this);
            brick.RenderObject = new RenderBarCode();
            brick.RenderFragment = new RenderBarCodeFragment(brick.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            //never split the object
            //horizontal
            brick.SplitHorzBehavior = SplitBehavior.Never;
            //vertical
            brick.SplitVertBehavior = SplitBehavior.Never;

            brick.RenderObject.Text = _text.Value;
            // The style is built lazily on first use and then shared through m_StyleCache.
            if (m_StyleCache.Style == null)
                InitStyle();
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            brick.Bounds = m_RenderBounds;
            return brick;
        }

        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            // A null style means ResetStyle ran since the brick was built. The rebuilt style must
            // then be re-linked as the render object's style parent, or the brick keeps the old
            // one.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }

            // Assumes the brick came from InternalBuildBrick, which always creates a
            // RenderBarCode.
            var result = (RenderBarCode)brick.RenderObject;

            result.Text = _text.Value;
            result.BarCodeType = BarCode;
            result.Options.AssignFrom(BarcodeOptions);
        }

        private void InitStyle()
        {
            var key = new BarCodeStyleKey();
            BuildStyleKey(key);

            key.Align = Align;
            key.Font = Font.Font;
            key.ForeColor = ForeColor;

            m_StyleCache.BuildStyle(key);
        }

        internal class BarCodeStyleKey : StyleKey
        {
            public PictureAlignEnum Align;
#if WINFORMS
            public C1.Win.BeldaTor.Util.Font Font;
#else
            public C1.Xaml.Document.Util.Font Font;
#endif
            public Color ForeColor;

            public override void BuildStyle(Style style)
            {
                base.BuildStyle(style);

                ImageAlignHorzEnum horz;
                ImageAlignVertEnum vert;
                Utils.PictureAlignToDocAlign(Align, out horz, out vert);
#if WINFORMS
                // the document library's image alignment takes its stretch, aspect and tile flags too (all off)
                style.ImageAlign = new ImageAlign(horz, vert, false, false, false, false, false);
#else
                style.ImageAlign = new ImageAlign(horz, vert);
#endif
                style.ForeColor = ForeColor;

                StyleKeyBase.ApplyFont(Font, style);
            }

            public override bool Equals(object obj)
            {
                var other = obj as BarCodeStyleKey;
                if (other == null)
                    return false;
                // Two keys are equal only if the base key, alignment, font and colour all match.
                // Any field added to the key must go into both Equals and GetHashCode, or the
                // style cache can hand back a style with the wrong look.
                return base.Equals(obj) && Align == other.Align && Font.Equals(other.Font) && C1Colors.AreColorsEqual(ForeColor, other.ForeColor);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode() ^ Font.GetHashCode() ^ (int)Align ^ C1Colors.ToArgb(ForeColor);
            }
        }

        internal override void BeforeRender()
        {
            base.BeforeRender();
        }

        internal override void ResetState()
        {
            base.ResetState();
            // Clears the evaluated text so the next render computes it again.
            _text.ResetValue();
        }

        internal override void AfterRender()
        {
            base.AfterRender();

            _text.Deinit();
        }

        internal override double GetContentAutoHeight(double width)
        {
            double autoWidth;
            double autoHeight;
            // The width is fixed and the height is left null, so only the height is free to be
            // measured.
            GetContentAutoSize(width, null, out autoWidth, out autoHeight);

            return autoHeight;
        }

        internal override double GetContentAutoWidth(double height)
        {
            double autoWidth;
            double autoHeight;
            // The height is fixed and the width is left null, so only the width is free to be
            // measured.
            GetContentAutoSize(null, height, out autoWidth, out autoHeight);

            return autoWidth;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            // With both dimensions null, neither size is constrained.
            GetContentAutoSize(null, null, out autoWidth, out autoHeight);
        }

        private void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
            GetBarcodeAutoSize(Text.Value, BarCode, GetMeasurementTextFormat(Font), BarcodeOptions, width, height, out autoWidth, out autoHeight);
        }

        void C1.BarCode.INotify.ChangeValue(object sender)
        {
            OnPropertyChanged();
        }

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            var foundSource = source as BarCodeField;
            if (foundSource == null)
                return;

            // These fields are written directly, so the setters' change notification and
            // ResetStyle do not run during assignment.
            _barCode = foundSource._barCode;
            _foreColor = foundSource._foreColor;
            _align = foundSource._align;
            _font.AssignFrom(foundSource._font);
            _barcodeOptions.AssignFrom(foundSource._barcodeOptions);
            _text.SetProp(foundSource._text);
        }


    }
}
