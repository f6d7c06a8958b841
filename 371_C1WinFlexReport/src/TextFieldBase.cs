/*
 * Holds the text settings shared by text report fields: color, alignment, rotation, line spacing,
 * word wrap, writing mode, fit mode and font. Each property setter that changes a value calls
 * ResetStyle and then OnPropertyChanged, and an unchanged value returns early. During style
 * building, BuildStyleKey copies these settings into a TextStyleKeyBase, whose equality and hash
 * compare them as a key, and BuildStyle applies them to a Style. The nested PropsTable pairs each
 * setting's name with a writer and a reader for serialization.
 */
using System;
using System.Drawing;
using C1.Win.BeldaTor;
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Serialization;
using System.Reflection;
using C1.Win.Localization;
using C1.Win.Interop;

namespace C1.Win.FlexReport
{
    public abstract class TextFieldBase : FieldBase
    {
        /// <summary>
        /// In this file it is assigned directly only by the constructor, AssignFrom and the reader;
        /// other changes go through SetForeColor so the style is reset and listeners are told.
        /// </summary>
        internal Color _foreColor;
        internal FieldAlignEnum _align = c_DefAlign;
        private float _textAngle;
        private FontHolder _font;
        /// <summary>
        /// A percentage of normal line spacing, where 100 is normal.
        /// </summary>
        private double _lineSpacing = c_DefLineSpacing;
        private WritingMode _writingMode;
        private TextFitMode _textFitMode;

        /// <summary>
        /// Word wrap is stored as bit 2 of the flags inherited from FieldBase, and c_flgMax is the
        /// next bit above it (2 &lt;&lt; 1 = 4), so any further flag must use 4 or higher to avoid
        /// clashing.
        /// </summary>
        private const int c_flgWordWrap = 2;
        private const int c_flgMax = (c_flgWordWrap << 1);

        internal const FieldAlignEnum c_DefAlign = FieldAlignEnum.General;
        internal static readonly Color c_DefForeColor = C1Colors.Black;
        private const string c_DefForeColorStr = @"Black";
        private const float c_DefTextAngle = 0f;
        private const bool c_DefWordWrap = true;
        private const double c_DefLineSpacing = 100;
        private const WritingMode c_DefWritingMode = WritingMode.Horizontal;
        private const TextFitMode c_DefTextFitMode = TextFitMode.Squeeze;

        /// <summary>
        /// Word wrap starts on to match c_DefWordWrap. Hooking the holder's PropertyChanged means
        /// edits made directly on the font holder also reset the style and raise change
        /// notification, not only assignments through the Font setter.
        /// </summary>
        public TextFieldBase()
            : base()
        {
            SetFlag(c_flgWordWrap, true);
            _foreColor = c_DefForeColor;
            _font = new FontHolder(null);
            _font.PropertyChanged += FontChanged;
        }

        #region FontHolder handling

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        public void ResetFont()
        {
            _font.Reset();
        }
        /// <summary>
        /// Unlike the ForeColor setter, this does not skip an unchanged value, so callers wanting
        /// that early return must compare first.
        /// </summary>
        internal virtual void SetForeColor(Color value)
        {
            _foreColor = value;
            ResetStyle();
            OnPropertyChanged();
        }
        /// <summary>
        /// Runs both on the holder's own change events and when the Font setter calls it after a
        /// successful assignment.
        /// </summary>
        internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }
        #endregion

        internal override void AfterRender()
        {
            base.AfterRender();
        }

        internal override void ResetState()
        {
            base.ResetState();
        }

        /// <summary>
        /// sk must be a TextStyleKeyBase or a type derived from it, since any other key throws
        /// InvalidCastException at the cast.
        /// </summary>
        internal override void BuildStyleKey(FieldBase.StyleKey sk)
        {
            base.BuildStyleKey(sk);
            TextStyleKeyBase textSK = (TextStyleKeyBase)sk;
            textSK.TextAngle = TextAngle;
            textSK.LineSpacing = LineSpacing;
            textSK.WordWrap = WordWrap;
            textSK.WritingMode = WritingMode;
            textSK.TextFitMode = _textFitMode;
        }
        /// <summary>
        /// A value key for a text style: two keys are equal when their base parts and all seven
        /// text settings match.
        /// </summary>
        internal class TextStyleKeyBase : FieldBase.StyleKey
        {
            public AlignHorzEnum HorzAlign;
            public AlignVertEnum VertAlign;
            public float TextAngle;
            public double LineSpacing;
            public bool WordWrap;
            public WritingMode WritingMode;
            public TextFitMode TextFitMode;

            public override void BuildStyle(Style style)
            {
                base.BuildStyle(style);
                style.TextAlignHorz = HorzAlign;
                style.TextAlignVert = VertAlign;
                style.WritingMode = WritingMode;
                style.WordWrap = WordWrap;
                // Line spacing is narrowed from double to float because that is the type Style
                // takes.
                style.LineSpacing = (float)LineSpacing;
                style.TextAngle = TextAngle;
                style.TextFitMode = TextFitMode;
            }
            /// <summary>
            /// Only another TextStyleKeyBase can be equal, and base.Equals must pass first, so the
            /// base-class fields have to match as well.
            /// </summary>
            public override bool Equals(object obj)
            {
                TextStyleKeyBase tsk = obj as TextStyleKeyBase;
                if (tsk != null)
                {
                    if (!base.Equals(obj))
                        return false;
                    return HorzAlign == tsk.HorzAlign
                        && VertAlign == tsk.VertAlign
                        && TextAngle == tsk.TextAngle
                        && LineSpacing == tsk.LineSpacing
                        && WordWrap == tsk.WordWrap
                        && WritingMode == tsk.WritingMode
                        && TextFitMode == tsk.TextFitMode;
                }
                return false;
            }
            /// <summary>
            /// XORs the base hash with each field cast to int, so every field that Equals compares
            /// feeds the hash. TextAngle and LineSpacing are truncated: angles 45.2 and 45.7 both
            /// contribute 45. Such keys share a hash but Equals still tells them apart.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode() ^
                    (int)HorzAlign ^
                    (int)VertAlign ^
                    (int)TextAngle ^
                    (int)LineSpacing ^
                    (WordWrap ? 1 : 0) ^
                    (int)WritingMode ^
                    (int)TextFitMode;
            }
        }

        /// <summary>
        /// Readers mostly assign the read value straight to the backing field, bypassing the
        /// property setters, so loading triggers no ResetStyle or change notification for those
        /// settings. Writers that are handed a default value receive it alongside the current one.
        /// </summary>
        internal class PropsTable<T> : FieldBase.PropsTable<T>
            where T : TextFieldBase
        {
            const string c_Align = "Align";
            const string c_ForeColor = "ForeColor";
            const string c_TextAngle = "TextAngle";
            const string c_WordWrap = "WordWrap";
            const string c_Font = "Font";
            const string c_LineSpacing = "LineSpacing";
            const string c_WritingMode = "WritingMode";
            const string c_TextFitMode = "TextFitMode";

            public PropsTable()
            {
                RegisterProp(c_Align
                    , (w, o) => w.WriteEnum(c_Align, o._align, c_DefAlign)
                    , (r, o) => o._align = r.ReadEnum<FieldAlignEnum>()
                );

                RegisterProp(c_ForeColor
                    , (w, o) => w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor)
                    , (r, o) => o._foreColor = r.ReadColor()
                );

                RegisterProp(c_TextAngle
                    , (w, o) => w.WriteFloat(c_TextAngle, o._textAngle, c_DefTextAngle)
                    , (r, o) => o._textAngle = r.ReadFloat()
                );

                // Word wrap lives in the shared _flags bitmask, so it is written and read as bit
                // c_flgWordWrap rather than as a field of its own.
                RegisterProp(c_WordWrap
                    , (w, o) => w.WriteFlag(c_WordWrap, o._flags, c_flgWordWrap, c_DefWordWrap)
                    , (r, o) => r.ReadFlag(ref o._flags, c_flgWordWrap)
                );

                // The font has no default value to pass, so ShouldSerializeFont decides whether it
                // is written. The reader receives the existing holder by value and cannot replace
                // o._font, so the FontChanged subscription made in the constructor stays attached.
                RegisterProp(c_Font
                    , (w, o) =>
                    {
                        if (o.ShouldSerializeFont())
                            w.WriteFont(c_Font, o._font);
                    }
                    , (r, o) => r.ReadFont(o._font)
                );

                RegisterProp(c_LineSpacing
                    , (w, o) => w.WriteDouble(c_LineSpacing, o._lineSpacing, c_DefLineSpacing)
                    , (r, o) => o._lineSpacing = r.ReadDouble()
                );

                RegisterProp(c_WritingMode
                    , (w, o) => w.WriteEnum(c_WritingMode, o._writingMode, c_DefWritingMode)
                    , (r, o) => o._writingMode = r.ReadEnum<WritingMode>()
                );

                RegisterProp(c_TextFitMode
                    , (w, o) => w.WriteEnum(c_TextFitMode, o._textFitMode, c_DefTextFitMode)
                    , (r, o) => o._textFitMode = r.ReadEnum<TextFitMode>()
                );
            }
        }

        [C1Category(typeof(AttrStrings), "Layout")]
        [DefaultValue(c_DefWritingMode)]
        [C1Description(typeof(AttrStrings), "TextFieldBase.WritingMode", "The text writing mode.")]
        public WritingMode WritingMode
        {
            get
            {
                return _writingMode;
            }
            set
            {
                if (_writingMode == value)
                    return;
                _writingMode = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }
        [C1Category(typeof(AttrStrings), "Appearance")]
        [DefaultValue(c_DefAlign)]
        [C1Description(typeof(AttrStrings), "TextFieldBase.Align", "Determines how text is aligned within the field.")]
        public FieldAlignEnum Align
        {
            get
            {
                return _align;
            }
            set
            {
                if (_align == value)
                    return;
                _align = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The default is given as a type plus the string Black because attribute arguments must be
        /// compile-time constants and a Color value cannot be one.
        /// </summary>
        [C1Category(typeof(AttrStrings), "Appearance")]
        [DefaultValue(typeof(Color), c_DefForeColorStr)]
        [C1Description(typeof(AttrStrings), "TextFieldBase.ForeColor", "The text color.")]
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                if (_foreColor == value)
                    return;
                // SetForeColor assigns the value, resets the style and raises change notification;
                // the check above keeps an unchanged color from doing any of that.
                SetForeColor(value);
            }
        }

        [C1Category(typeof(AttrStrings), "Appearance")]
        [DefaultValue(c_DefTextAngle)]
        [C1Description(typeof(AttrStrings), "TextFieldBase.TextAngle", "The text rotation angle.")]
        public float TextAngle
        {
            get
            {
                return _textAngle;
            }
            set
            {
                if (_textAngle == value)
                    return;
                _textAngle = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        [C1Category(typeof(AttrStrings), "Appearance")]
        [DefaultValue(c_DefWordWrap)]
        [C1Description(typeof(AttrStrings), "TextFieldBase.WordWrap", "Indicates whether automatic word wrapping is on.")]
        public bool WordWrap
        {
            get
            {
                // The value comes from the c_flgWordWrap bit of the inherited flags, not from a
                // field of its own.
                return GetFlag(c_flgWordWrap);
            }
            set
            {
                if (WordWrap == value)
                    return;
                SetFlag(c_flgWordWrap, value);
                ResetStyle();
                OnPropertyChanged();
            }
        }

        [C1Category(typeof(AttrStrings), "Appearance")]
        [C1Description(typeof(AttrStrings), "TextFieldBase.Font", "The text font.")]
        public FontHolder Font
        {
            get
            {
                return _font;
            }
            set
            {
                // FontChanged fires only when AssignFrom returns true. _font itself is never
                // reassigned here, so Font keeps returning the same holder object and its
                // subscription from the constructor survives.
                if (!_font.AssignFrom(value))
                    return;
                FontChanged(_font, new PropertyChangedEventArgs(@"Font"));
            }
        }

        [C1Category(typeof(AttrStrings), "Appearance")]
        [C1Description(typeof(AttrStrings), "TextFieldBase.LineSpacing", "The line spacing, in percent. The default (100) corresponds to normal line spacing.")]
        [DefaultValue(c_DefLineSpacing)]
        public double LineSpacing
        {
            get
            {
                return _lineSpacing;
            }
            set
            {
                if (_lineSpacing == value)
                    return;
                _lineSpacing = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        [C1Category(typeof(AttrStrings), "Layout")]
        [DefaultValue(c_DefTextFitMode)]
        [C1Description(typeof(AttrStrings), "TextFieldBase.TextFitMode", "Specifies how text is adjusted to fit in the field's bounds.")]
        public TextFitMode TextFitMode
        {
            get
            {
                return _textFitMode;
            }
            set
            {
                if (_textFitMode == value)
                    return;
                _textFitMode = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // The base call copies the inherited state before the text settings are copied.
            base.AssignFrom(source, assignName);

            // When source is not a TextFieldBase, only the base part is copied. Otherwise the
            // settings go straight into the backing fields, so no ResetStyle or OnPropertyChanged
            // runs for them here.
            TextFieldBase src = source as TextFieldBase;
            if (src != null)
            {
                _align = src._align;
                _foreColor = src._foreColor;
                _textAngle = src._textAngle;
                _lineSpacing = src._lineSpacing;
                _writingMode = src._writingMode;
                _textFitMode = src._textFitMode;
                // The font is copied into this field's own holder rather than taking the source's
                // holder, so the two fields never share one FontHolder.
                _font.AssignFrom(src._font);
            }
        }

        public override BraneLia ParentReport
        {
            get
            {
                return base.ParentReport;
            }
            internal set
            {
                base.ParentReport = value;
                // Attaching to a report makes the report's Font the parent of this field's font
                // holder, and setting null detaches the holder by clearing that parent.
                _font.Parent = (value == null ? null : value.Font);
            }
        }
    }
}
