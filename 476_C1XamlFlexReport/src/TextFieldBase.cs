#if WINFORMS
using Clr = System.Drawing;
using C1.Win.BeldaTor;
using C1.Win.FlexReport.Serialization;
#else
using Clr = Windows.UI;
using C1.Xaml.Document;
using C1.Xaml.FlexReport.Serialization;
#endif
using System.ComponentModel;

#if Flexy
using C1.Silverlight;
using Document = C1.TalleRen.C1PageTable;
#elif Flexi
using C1.WinForms;
using Document = C1.FenleVel.Document;
#elif WPF
using C1.WPF;
using Clr2 = System.Windows.Media;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    public  abstract class TextFieldBase : FieldBase
    {
        #region PropsTable

        internal class PropsTable<T> : FieldBase.PropsTable<T>where T : TextFieldBase
        {
            private const string c_Align = "Align";
            private const string c_ForeColor = "ForeColor";
            private const string c_TextAngle = "TextAngle";
            private const string c_WordWrap = "WordWrap";
            private const string c_Font = "Font";
            private const string c_LineSpacing = "LineSpacing";
            private const string c_WritingMode = "WritingMode";
            private const string c_TextFitMode = "TextFitMode";

            public PropsTable()
            {
                RegisterProp(c_Align, (w, o) => w.WriteEnum<FieldAlignEnum>(c_Align, o._align, FieldAlignEnum.General),
                    (r, o) => { o._align = r.ReadEnum<FieldAlignEnum>(); });
                RegisterProp(c_ForeColor, (w, o) => w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor), (r, o) => { o._foreColor = r.ReadColor(); });
                RegisterProp(c_TextAngle, (w, o) => w.WriteFloat(c_TextAngle, o._textAngle, 0), (r, o) => { o._textAngle = r.ReadFloat(); });
                RegisterProp(c_WordWrap, (w, o) => w.WriteFlag(c_WordWrap, o._flags, c_flgWordWrap, true),
                    (r, o) => { r.ReadFlag(ref o._flags, c_flgWordWrap); });
                RegisterProp(c_Font, (w, o) => { if (o.ShouldSerializeFont()) w.WriteFont(c_Font, o._font); }, (r, o) => { r.ReadFont(o._font); });
                RegisterProp(c_LineSpacing, (w, o) => w.WriteDouble(c_LineSpacing, o._lineSpacing, c_DefLineSpacing), (r, o) => { o._lineSpacing = r.ReadDouble(); });
                RegisterProp(c_WritingMode, (w, o) => w.WriteEnum<WritingMode>(c_WritingMode, o._writingMode, c_DefWritingMode),
                    (r, o) => o._writingMode = r.ReadEnum<WritingMode>());
                RegisterProp(c_TextFitMode, (w, o) => w.WriteEnum<TextFitMode>(c_TextFitMode, o._textFitMode, c_DefTextFitMode),
                    (r, o) => o._textFitMode = r.ReadEnum<TextFitMode>());
            }
        }
        #endregion PropsTable

        // Consts
        private const int c_flgWordWrap = 1 << 1;
        private const int c_flgMax = c_flgWordWrap << 1;

        // Defaults
        internal const FieldAlignEnum c_DefAlign = FieldAlignEnum.General;
        private const string c_DefForeColorStr = "Black";
        private const float c_DefTextAngle = 0;
        private const bool c_DefWordWrap = true;
        private const double c_DefLineSpacing = 100;
        private const WritingMode c_DefWritingMode = WritingMode.Horizontal;
        private const TextFitMode c_DefTextFitMode = TextFitMode.None;
        internal static readonly Clr.Color c_DefForeColor = C1Colors.Black;

        // Ctor
        public TextFieldBase()
        {
            SetFlag(c_flgWordWrap, true);
            _foreColor = c_DefForeColor;
            _font = new FontHolder((FontHolder)null);
            _font.PropertyChanged += FontChanged;
        }

        // Fields
        internal FieldAlignEnum _align = c_DefAlign;

        //style
        internal Clr.Color _foreColor;
        private float _textAngle;
        private FontHolder _font;
        private double _lineSpacing = c_DefLineSpacing;
        private WritingMode _writingMode;
        private TextFitMode _textFitMode;

        #region Props/Methods

        // Methods
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }
        public void ResetFont() { _font.Reset(); }

        // Actions
        internal virtual void SetForeColor(Clr.Color value)
        {
            _foreColor = value;
            ResetStyle();
            OnPropertyChanged();
        }

        internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }


        internal override void AfterRender()
        {
            base.AfterRender();
        }

        internal override void ResetState()
        {
            base.ResetState();
        }

        internal override void BuildStyleKey(StyleKey sk)
        {
            base.BuildStyleKey(sk);
            var tsk = (TextStyleKeyBase)sk;
            tsk.TextAngle = TextAngle;
            tsk.LineSpacing = LineSpacing;
            tsk.WordWrap = WordWrap;
            tsk.WritingMode = _writingMode;
            tsk.TextFitMode = _textFitMode;           
        }

        public override BraneLia ParentReport
        {
            get { return base.ParentReport; }
            internal set
            {
                base.ParentReport = value;
                _font.Parent = value == null ? null : value.Font;
            }
        }

        [DefaultValue(WritingMode.Horizontal)]
        public WritingMode WritingMode
        {
            get { return _writingMode; }
            set
            {
                if (_writingMode == value) return;
                _writingMode = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        [DefaultValue(FieldAlignEnum.General)]
        public FieldAlignEnum Align
        {
            get { return _align; }
            set
            {
                if (_align == value) return;
                _align = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        [DefaultValue(typeof(Clr.Color), c_DefForeColorStr)]
        public Clr.Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor == value) return;
                SetForeColor(value);
            }
        }

        [DefaultValue(c_DefTextAngle)]
        public float TextAngle
        {
            get { return _textAngle; }
            set
            {
                if (_textAngle == value) return;
                _textAngle = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefWordWrap)]
        public bool WordWrap
        {
            get { return GetFlag(c_flgWordWrap); }
            set
            {
                if (WordWrap == value) return;
                SetFlag(c_flgWordWrap, value);
                ResetStyle();
                OnPropertyChanged();
            }
        }

        public FontHolder Font
        {
            get { return _font; }
            set
            {
                if (!_font.AssignFrom(value)) return;
                FontChanged(_font, new PropertyChangedEventArgs("Font"));
            }
        }

        [DefaultValue(c_DefLineSpacing)]
        public double LineSpacing
        {
            get { return _lineSpacing; }
            set
            {
                if (_lineSpacing == value) return;
                _lineSpacing = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefTextFitMode)]
        public TextFitMode TextFitMode
        {
            get { return _textFitMode; }
            set
            {
                if (_textFitMode == value) return;
                _textFitMode = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }
        #endregion Props/Methods

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            var textFieldBase = source as TextFieldBase;
            if (textFieldBase != null)
            {
                _align = textFieldBase._align;
                _foreColor = textFieldBase._foreColor;
                _textAngle = textFieldBase._textAngle;
                _lineSpacing = textFieldBase._lineSpacing;
                _writingMode = textFieldBase._writingMode;
                _textFitMode = textFieldBase._textFitMode;
                _font.AssignFrom(textFieldBase._font);
            }
        }

        #region TextStyleKey
        internal class TextStyleKeyBase : StyleKey
        {
#if WINFORMS
            public C1.Win.BeldaTor.AlignHorzEnum HorzAlign;
#else
            public Document.AlignHorzEnum HorzAlign;
#endif
#if WINFORMS
            public C1.Win.BeldaTor.AlignVertEnum VertAlign;
#else
            public Document.AlignVertEnum VertAlign;
#endif
            public float TextAngle;
            public double LineSpacing;
            public bool WordWrap;
            public WritingMode WritingMode;
            public TextFitMode TextFitMode;

#if WINFORMS
            public override void BuildStyle(C1.Win.BeldaTor.Style style)
#else
            public override void BuildStyle(Document.Style style)
#endif
            {
                base.BuildStyle(style);
                style.TextAlignHorz = HorzAlign;
                style.TextAlignVert = VertAlign;
                style.WritingMode = WritingMode;
                style.WordWrap = WordWrap;
                style.LineSpacing = (float)LineSpacing;
                style.Rotation = TextAngle; // the document library's text angle
#if TEXTFITMODE // the document library's style has no text fit mode (the report's only mode is None: no fitting)
                style.TextFitMode = TextFitMode;
#endif
            }

            public override bool Equals(object obj)
            {
                var tKey = obj as TextStyleKeyBase;
                if (tKey == null) return false;
                return base.Equals(obj)
                   && HorzAlign == tKey.HorzAlign
                   && VertAlign == tKey.VertAlign
                   && TextAngle == tKey.TextAngle
                   && LineSpacing == tKey.LineSpacing
                   && WordWrap == tKey.WordWrap
                   && WritingMode == tKey.WritingMode
                   && TextFitMode == tKey.TextFitMode;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode()
                    ^ (int)HorzAlign
                    ^ (int)VertAlign
                    ^ (int)TextAngle
                    ^ (int)LineSpacing
                    ^ (WordWrap ? 1 : 0 )
                    ^ (int)WritingMode
                    ^ (int)TextFitMode
                    ;
            }
        }
        #endregion TextStyleKey

    }
}
