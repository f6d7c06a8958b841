using System;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
#endif
using System.ComponentModel;

#if System_Windows
#elif System_Drawing
using System.Drawing;
#elif WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#elif Windows_UWP
#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using Windows.Foundation;
using Windows.UI.Text;
#endif
#else
#endif

#if System_Windows
using Clr = System.Windows;
#elif System_Drawing
using Clr = System.Drawing;
using ClrXaml = System.Windows;
#elif WINFORMS
using Clr = System.Drawing;
#elif Windows_UWP
#if WINFORMS
using Clr = System.Drawing;
#else
using Clr = Windows.UI;
using Clr2 = Windows.Foundation;
#endif
#else
using Clr = System.Windows;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    public class TextField : TextFieldBase
    {
        // Props
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private ScriptObjectValue _text;
        private string _format;

        // Fields Alignment cache
        private AlignHorzEnum _lastHorzAlign;
        private AlignVertEnum _lastVertAlign;

        public TextField()
        {
            _text = new ScriptObjectValue() { Owner = this };
        }

        #region ctor

        public TextField(string text)
            : this()
        {
            _text.Value = text;
        }

        public TextField(string name, string text)
            : this()
        {
            Name = name;
            _text.Value = text;
        }

        public TextField(string name, string text, double left, double top, double width, double height)
            : this(name, text)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
        #endregion ctor

        #region PropsTable

        private class PropsTable : PropsTable<TextField>
        {
            private const string c_Text = "Text";
            private const string c_Format = "Format";

            public PropsTable()
            {
                RegisterProp(c_Text, (w, o) =>
                    {
                        if (o._text.ShouldSerialize())
                            w.WriteObject(c_Text, o._text);
                    }, (r, o) =>
                    {
                        r.ReadObject(o._text);
                    });
                RegisterProp(c_Format, (w, o) => w.WriteIfNotNullOrEmpty(c_Format, o._format),
                    (r, o) => { o._format = r.ReadString(); });
            }
        }

#if WINFORMS
        internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
#else
        internal override Document.Serialization.IC1PropsTable GetPropsTable()
#endif
        {
            return s_PropsTable;
        }

        #endregion PropsTable

        // Actions
        internal override void AfterRender()
        {
            base.AfterRender();

            _text.Deinit();
        }

        internal override void ResetState()
        {
            base.ResetState();

            _text.ResetValue();
        }

        internal override void PrecalculateValues()
        {
            if (_text.IsExpression)
            {
                _text.Calculate();
            }
        }

        protected internal override ReportObject CreateSame()
        {
            return new TextField();
        }

        // Brick Creating

        internal void GetText(out string text, out object value)
        {
            value = _text.Value;
#if WINFORMS
            text = C1.Win.FlexReport.Utils.FormatValueTalleRen(Format, ParentReport.ActualCulture, value);
#else
            text = C1.Xaml.FlexReport.Utils.FormatValueTalleRen(Format, ParentReport.ActualCulture, value);
#endif
        }

        private void InitStyle(Rendering.TextBrick brick, object value, bool buildBrick)
        {
            AlignHorzEnum docHorz;
            AlignVertEnum docVert;
            Utils.FieldAlignEnumToDocAlign(Align, value, out docHorz, out docVert);

            if ((docHorz != _lastHorzAlign) || (docVert != _lastVertAlign))
            {
                _lastHorzAlign = docHorz;
                _lastVertAlign = docVert;
                m_StyleCache.ResetStyle(); //refresh style
            }

            if (m_StyleCache.Style == null)
            {
                var key = new TextStyleKey();
                BuildStyleKey(key);
                key.HorzAlign = docHorz;
                key.VertAlign = docVert;
                key.ForeColor = ForeColor;
                key.Font = Font.Font;

                // Add default font fallback.
                try
                {
                    var name = key.Font.Name;
                }
                catch
                {
                    if (Font.Parent != null)
                        key.Font = Font.Parent.Font;
                    else
#if WINFORMS
                        key.Font = new C1.Win.BeldaTor.Util.Font("Arial", Font.Size);
#else
                        key.Font = new Document.Util.Font("Arial", Font.Size);
#endif
                }
                m_StyleCache.BuildStyle(key);
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
            else if (buildBrick)
            {
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }

        }

        internal override Rendering.FieldBrickBase InternalBuildBrick(Rendering.SubSectionBrick subSectionBrick)
        {
            //create TextBrick
            var txt = new Rendering.TextBrick(this);
            txt.RenderObject = new RenderValue();
            txt.RenderFragment = new RenderValueFragment((RenderValue)txt.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(txt.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(txt.RenderFragment);
            txt.SplitHorzBehavior = SplitHorzBehavior;
            txt.SplitVertBehavior = SplitVertBehavior;
            txt.SetHSplitAsImage(Align, m_WidthAutoCalculated, WritingMode);
            txt.SetVSplitAsImage(Align, m_HeightAutoCalculated, WritingMode);

            object value;
            string text;
            GetText(out text, out value);
            ((RenderValue)txt.RenderObject).SetValue(value, text, Format);

            InitStyle(txt, value, true);
            txt.Bounds = m_RenderBounds;

            // Check for 2nd pass
            string tagStrings;
            if (_text.DependOnTwoPassIdentifiers && ParentReport.ScriptContext.PrepareForSecondPass(_text.CompiledExpression,
                new ScriptEngine.ReportFirstPassPosition(txt.RenderFragment, ParentReport.CurrentGroupPageInfo),
                ParentReport.MasterReport.ScriptEngine, out tagStrings))
            {
                ParentReport.MasterReport.AddSecondPassRenderer(new SecondPassRenderer()
                {
                    Expression = _text.CompiledExpression,
                    RenderFragment = (RenderValueFragment)txt.RenderFragment,
                    TagsString = tagStrings
                });
            }

            return txt;
        }

        internal override void InternalRefreshBrick(Rendering.FieldBrickBase brick)
        {
            //text
            object value;
            string text;
            GetText(out text, out value);
            ((RenderValue)brick.RenderObject).SetValue(value, text, Format);

            InitStyle((Rendering.TextBrick)brick, value, false);
        }

        //Methods for auto size.
        private void GetAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
            string text;
            object value;
            GetText(out text, out value);
            if (string.IsNullOrEmpty(text))
            {
                autoWidth = width.HasValue ? width.Value : 0;
                autoHeight = height.HasValue ? height.Value : 0;
                return;
            }

            var context = ParentReport.MeasureContext;
            var layout = context.TextLayout;
            layout.Clear();

            layout.MaxWidth = width.HasValue ? context.ToPixelsX(width.Value, BraneLia.MeasurementUnits) : (double?)null;
            layout.MaxHeight = height.HasValue ? context.ToPixelsY(height.Value, BraneLia.MeasurementUnits) : (double?)null;

            layout.GdiCompatible = false;
            layout.WordWrap = WordWrap;
            layout.RightToLeft = ActualRightToLeft;
            layout.NewParagraph = true;
            layout.JustifyLastLine = false;
            layout.LinesAlign = AlignVertEnum.Top;
            layout.LineSpacing = LineSpacing / 100;
            layout.TextAlign = AlignHorzEnum.Near;
            layout.TextAngle = TextAngle;
            layout.TextIndent = 0;
            layout.WritingMode = WritingMode;

            layout.AddText(text, GetMeasurementTextFormat(Font));

            layout.MeasureAutoSize();

            autoWidth = width.HasValue ? width.Value : context.FromPixelsX(layout.Width, BraneLia.MeasurementUnits);
            autoHeight = height.HasValue ? height.Value : context.FromPixelsY(layout.Height, BraneLia.MeasurementUnits);
        }

        internal override double GetContentAutoHeight(double width)
        {
            double autoWidth, autoHeight;
            GetAutoSize(width, null, out autoWidth, out autoHeight);
            return autoHeight;
        }

        internal override double GetContentAutoWidth(double height)
        {
            double autoWidth, autoHeight;
            GetAutoSize(null, height, out autoWidth, out autoHeight);
            return autoWidth;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            GetAutoSize(null, null, out autoWidth, out autoHeight);
        }

        #region Properties
        public ScriptObjectValue Text
        {
            get { return _text; }
            set
            {
                if (ReferenceEquals(_text, value)) return;
                if (_text.SetProp(value))
                {
                    OnPropertyChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Value
        {
            get { return _text.Value; }
            set { _text.Value = value; }
        }

        [DefaultValue((string)null)]
        public string Format
        {
            get { return _format; }
            set
            {
                if (_format == value) return;
                _format = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }
        #endregion Properties

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            var textField = source as TextField;
            if (textField != null)
            {
                _text.SetProp(textField.Text);
                _format = textField._format;
            }
        }

        #region TextStyleKey

        internal class TextStyleKey : TextStyleKeyBase
        {
            public Clr.Color ForeColor;
#if WINFORMS
            public C1.Win.BeldaTor.Util.Font Font;
#else
            public Document.Util.Font Font;
#endif

#if WINFORMS
            public override void BuildStyle(C1.Win.BeldaTor.Style style)
#else
            public override void BuildStyle(Document.Style style)
#endif
            {
                base.BuildStyle(style);
                style.ForeColor = ForeColor;
                ApplyFont(Font, style);
            }

            public override bool Equals(object obj)
            {
                var tKey = obj as TextStyleKey;
                if (tKey == null) return false;
                return base.Equals(obj)
                   && C1Colors.AreColorsEqual(ForeColor, tKey.ForeColor)
                   && Font.Equals(tKey.Font);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode()
                    ^ C1Colors.ToArgb(ForeColor)
                    ^ Font.GetHashCode();
            }
        }

        #endregion TextStyleKey

        private class SecondPassRenderer : ISecondPassRenderer
        {
            public ScriptEngine.Expression Expression;
            public RenderValueFragment RenderFragment;
            public string TagsString;

            public void Render(BraneLia masterReport)
            {
                object result;
                if (!masterReport.ScriptContext.Evaluate(Expression, null, out result))
                    return;
#if WINFORMS
                string text = C1.Win.FlexReport.Utils.FormatValueTalleRen(RenderFragment.RenderObject.Format, masterReport.ActualCulture, result);
#else
                string text = C1.Xaml.FlexReport.Utils.FormatValueTalleRen(RenderFragment.RenderObject.Format, masterReport.ActualCulture, result);
#endif
                RenderFragment.RenderObject.SetValue(result, text, RenderFragment.RenderObject.Format);
                if (!string.IsNullOrEmpty(TagsString))
                {
                    RenderFragment.RenderObject.SpecialInfo = new PageNumberingInfo() { FormatString = TagsString };
                }
            }
        }
    }
}
