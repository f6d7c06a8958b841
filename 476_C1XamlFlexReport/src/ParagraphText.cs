#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.Serialization;
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
// the library's paragraph runs
using RenderParagraphObject = C1.Win.BeldaTor.ParagraphObject;
namespace C1.Win.FlexReport
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml.FlexReport.ScriptEngine;
using C1.Xaml.FlexReport.Serialization;
using Windows.UI;
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// A text that can be added to an <see cref="Section"/> or a <see cref="ParagraphField"/>.
    /// </summary>
    public class ParagraphText : ParagraphItem
    {
        private const string c_DefForeColorStr = "Black";
        private static readonly Color c_DefForeColor = C1Colors.Black;
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private static readonly DataPropsTable s_DataPropsTable = new DataPropsTable();
        private Color _foreColor;
        private FontHolder _font;

        private ScriptObjectValue _text;
        private string _format;

        /// <summary>
        /// Creates a text.
        /// </summary>
        public ParagraphText()
        {
            _text = new ScriptObjectValue { Owner = this };
            InitFontProps();
            _text = new ScriptObjectValue { Owner = this };

            // This must match c_DefForeColor and the DefaultValue attribute, so a default colour
            // is treated as unchanged.
            _foreColor = c_DefForeColor;
        }

        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        /// <summary>
        /// Resets the value of the Font property to its default value.
        /// </summary>
        public void ResetFont()
        {
            _font.Reset();
        }

        private void InitFontProps()
        {
            // The parent stays null until Owner is set.
            _font = new FontHolder(null);
            _font.PropertyChanged += FontChanged;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal override IC1PropsTable GetDataPropsTable()
        {
            return s_DataPropsTable;
        }

        private void FontChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
            // The cached style holds the old font, so it is dropped and rebuilt on the next
            // render.
            ResetStyle();
        }

        private void GetText(out string text, out object value)
        {
            value = _text.Value;
            // Formatting uses the report's culture, so ParentReport must be set before the text is
            // read.
            text = Utils.FormatValueTalleRen(Format, ParentReport.ActualCulture, value);
        }

        internal void SetForeColor(Color value)
        {
            _foreColor = value;
            ResetStyle();
        }

        internal override void ResetState()
        {
            base.ResetState();

            // Clears the evaluated value so the next render evaluates the expression again.
            _text.ResetValue();
        }

        internal override void AfterRender()
        {
            base.AfterRender();

            _text.Deinit();
        }

        internal override string GetText()
        {
            string t;
            object v;
            GetText(out t, out v);
            return t;
        }

        internal override C1TextFormat? GetTextFormat()
        {
#if WINFORMS
            // 371's FieldBase names the direction; a paragraph run takes the report's
            return FieldBase.GetMeasurementTextFormat(ParentReport, Font, null);
#else
            return FieldBase.GetMeasurementTextFormat(ParentReport, Font);
#endif
        }

        private void InitStyle()
        {
            var key = new TextStyleKey();
            BuildStyleKey(key);
            key.ForeColor = ForeColor;
            key.Font = Font.Font;
            m_StyleCache.BuildStyle(key);
        }

        internal override RenderParagraphObject InternalBuildParagraphObject(RenderParagraphFragment rpf)
        {
            var value = new RenderParagraphValue();
            // The style is built on first use and shared through the cache until a font, colour or
            // format change clears it.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
            }
            value.Style.Parents = m_StyleCache.Style;

            object o;
            string s;
            GetText(out s, out o);
            value.SetValue(o, s, Format);

            string tagsString;
            // PrepareForSecondPass runs only when the expression depends on two-pass identifiers,
            // because the && operator stops on a false first operand.
            if (_text.DependOnTwoPassIdentifiers &&
                ParentReport.ScriptContext.PrepareForSecondPass(_text.CompiledExpression,
                                                                new ReportFirstPassPosition(rpf, ParentReport.CurrentGroupPageInfo),
                                                                ParentReport.MasterReport.ScriptEngine, out tagsString))
            {
                // The expression needs values known only after all pages exist, such as page
                // totals. The same value object is queued so the second pass can overwrite the
                // first-pass text in place.
                ParentReport.MasterReport.AddSecondPassRenderer(
                    new SecondPassRenderer
                    {
                        Expression = _text.CompiledExpression,
                        RenderFragment = rpf,
                        ParagraphValue = value,
                        TagsString = tagsString
                    });
            }

            return value;
        }

        internal override void RefreshParagraphObject(RenderParagraphObject po)
        {
            var value = (RenderParagraphValue)po;
            // The style is rebuilt lazily after ResetStyle. Style.Parents is set again only then,
            // because otherwise the object already points to the current cached style.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                value.Style.Parents = m_StyleCache.Style;
            }
            object o;
            string s;
            GetText(out s, out o);
            value.SetValue(o, s, Format);
        }

        /// <summary>
        /// Gets or sets the paragraph field that owns this text.
        /// </summary>
        public override ParagraphField Owner
        {
            get
            {
                return base.Owner;
            }
            set
            {
                base.Owner = value;
                // The font is linked to the owner's font, so settings left unset here fall back to
                // the paragraph field. With no owner it has no parent.
                _font.Parent = value == null ? null : value.Font;
            }
        }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), c_DefForeColorStr)]
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                if (_foreColor == value)
                {
                    return;
                }
                // SetForeColor clears the cached style. The notification follows only when the
                // colour really changed.
                SetForeColor(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the font of the text.
        /// </summary>
        public FontHolder Font
        {
            get
            {
                return _font;
            }
            set
            {
                if (!_font.AssignFrom(value))
                {
                    return;
                }
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the value of the text.
        /// </summary>
        public ScriptObjectValue Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (ReferenceEquals(_text, value))
                {
                    return;
                }
                // The _text object is kept and updated from value, so its Owner link stays.
                // Notifications are raised only when SetProp reports a change.
                if (_text.SetProp(value))
                {
                    OnPropertyChanged();
                    OnDataPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the format string used to format the value.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                if (_format == value)
                {
                    return;
                }
                _format = value;
                ResetStyle();
                OnPropertyChanged();
                // Format is registered in both the property table and the data property table, so
                // both notifications are raised.
                OnDataPropertyChanged();
            }
        }

        /// <summary>
        /// Copies the properties of another object to this one.
        /// </summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            var other = source as ParagraphText;
            if (other != null)
            {
                // These fields are assigned directly, so this copy raises no change notifications.
                _foreColor = other._foreColor;
                _font.AssignFrom(other._font);
                _text.AssignFrom(other._text);
                _format = other._format;
            }
        }

        /// <summary>
        /// This table holds only Text and Format, which are also registered in PropsTable.
        /// </summary>
        internal class DataPropsTable : DataPropsTable<ParagraphText>
        {



            private const string c_Text = "Text";

            private const string c_Format = "Format";

            public DataPropsTable()
            {


                RegisterProp(c_Text, (w, o) =>
                {
                    if (o._text.ShouldSerialize(null))
                    {
                        w.WriteObject(c_Text, o._text);
                    }
                }, (r, o) =>
                {
                    r.ReadObject(o._text);
                });

                RegisterProp(c_Format, (w, o) =>
                {
                    // A null or empty format is not written. When loading, the field then stays
                    // null, so an empty format comes back as null.
                    w.WriteIfNotNullOrEmpty(c_Format, o._format);
                }, (r, o) =>
                {
                    o._format = r.ReadString();
                });
            }
        }

        internal class PropsTable : PropsTable<ParagraphText>
        {
            private const string c_ForeColor = "ForeColor";
            private const string c_Font = "Font";


            private const string c_Text = "Text";

            private const string c_Format = "Format";

            public PropsTable()
            {
                RegisterProp(c_ForeColor, (w, o) =>
                {
                    w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
                }, (r, o) =>
                {
                    o._foreColor = r.ReadColor();
                });

                RegisterProp(c_Font, (w, o) =>
                {
                    if (o.ShouldSerializeFont())
                    {
                        w.WriteFont(c_Font, o._font);
                    }
                }, (r, o) =>
                {
                    r.ReadFont(o._font);
                });


                RegisterProp(c_Text, (w, o) =>
                {
                    if (o._text.ShouldSerialize(null))
                    {
                        w.WriteObject(c_Text, o._text);
                    }
                }, (r, o) =>
                {
                    r.ReadObject(o._text);
                });

                RegisterProp(c_Format, (w, o) =>
                {
                    w.WriteIfNotNullOrEmpty(c_Format, o._format);
                }, (r, o) =>
                {
                    o._format = r.ReadString();
                });
            }
        }

        private class TextStyleKey : StyleKey
        {

            public Color ForeColor;
#if WINFORMS
            public C1.Win.BeldaTor.Util.Font Font;
#else
            public C1.Xaml.Document.Util.Font Font;
#endif

#if WINFORMS
            public override void BuildStyle(C1.Win.BeldaTor.Style style)
#else
            public override void BuildStyle(C1.Xaml.Document.Style style)
#endif
            {
                base.BuildStyle(style);
                style.ForeColor = ForeColor;
                StyleKeyBase.ApplyFont(Font, style);
            }

            /// <summary>
            /// Keys that are equal let the style cache reuse one style. Colour and font must both
            /// match, as well as the base key.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as TextStyleKey;
                return other != null
                     && base.Equals(obj)
                     && C1Colors.AreColorsEqual(ForeColor, other.ForeColor)
                     && Font.Equals(other.Font);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode() ^ C1Colors.ToArgb(ForeColor) ^ Font.GetHashCode();
            }
        }

        private class SecondPassRenderer : ISecondPassRenderer
        {
            public Expression Expression;
            public RenderParagraphFragment RenderFragment;
            public RenderParagraphValue ParagraphValue;
            public string TagsString;

            public void Render(BraneLia masterReport)
            {
                object value;
                // If evaluation fails, the value keeps the text it got in the first pass.
                if (!masterReport.ScriptContext.Evaluate(Expression, null, out value))
                {
                    return;
                }

                // The format stored on the value when it was built is reused, so both passes
                // format the same way.
                string text = Utils.FormatValueTalleRen(ParagraphValue.Format, masterReport.ActualCulture, value);
                ParagraphValue.SetValue(value, text, ParagraphValue.Format);
                // Page numbering info is attached only when the first pass returned non-empty
                // tags.
                if (!string.IsNullOrEmpty(TagsString))
                {
                    ParagraphValue.SpecialInfo = new PageNumberingInfo { FormatString = TagsString };
                }
            }
        }
    }
}
