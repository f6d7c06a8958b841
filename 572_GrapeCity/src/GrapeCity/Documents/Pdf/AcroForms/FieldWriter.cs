namespace GrapeCity.Documents.Pdf.AcroForms
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using C1.Xaml.Document.Util;
    using GrapeCity.Documents.Pdf.Annotations;
    using GrapeCity.Documents.Pdf.Graphics;
    using GrapeCity.Documents.Pdf.Parser;
    using GrapeCity.Documents.Pdf.Spec;
    using GrapeCity.Documents.Pdf.Writer;
    using Color = System.Drawing.Color;
    using Font = GrapeCity.Documents.Text.Font;
    using BorderStyle = GrapeCity.Documents.Pdf.Annotations.BorderStyle;

    /// <summary>
    /// Base writer: it returns the widget's normal default appearance stream and draws nothing
    /// itself, so each field kind overrides DrawAnnotation.
    /// </summary>
    internal class FieldWriter
    {
        /// <summary>
        /// Each c_Pdf* constant is a caption code stored in the button appearance, and the
        /// c_Unicode* constant next to it is the glyph drawn in its place.
        /// </summary>
        public const string c_PdfCheckCircle = "l";
        public const string c_UnicodeCheckCircle = "●";
        public const string c_PdfCheckCheck = "4";
        public const string c_UnicodeCheckCheck = "✓";
        public const string c_PdfCheckCross = "8";
        public const string c_UnicodeCheckCross = "✕";
        public const string c_PdfCheckDiamond = "u";
        public const string c_UnicodeCheckDiamond = "◆";
        public const string c_PdfCheckSquare = "n";
        public const string c_UnicodeCheckSquare = "■";
        public const string c_PdfCheckStar = "H";
        public const string c_UnicodeCheckStar = "★";

        /// <summary>
        /// Looked up by GetCheck; its keys must match those of s_StringToCheckStyle so that any
        /// caption code known to one table is known to the other.
        /// </summary>
        public static Dictionary<string, string> s_PdfCheckToTextCheck = new Dictionary<string, string>
        {
            { c_PdfCheckCircle, c_UnicodeCheckCircle },
            { c_PdfCheckCheck, c_UnicodeCheckCheck },
            { c_PdfCheckCross, c_UnicodeCheckCross },
            { c_PdfCheckDiamond, c_UnicodeCheckDiamond },
            { c_PdfCheckSquare, c_UnicodeCheckSquare },
            { c_PdfCheckStar, c_UnicodeCheckStar },
        };

        public static Dictionary<string, CheckStyle> s_StringToCheckStyle = new Dictionary<string, CheckStyle>
        {
            { c_PdfCheckCircle, CheckStyle.Circle },
            { c_PdfCheckCheck, CheckStyle.Check },
            { c_PdfCheckCross, CheckStyle.Cross },
            { c_PdfCheckDiamond, CheckStyle.Diamond },
            { c_PdfCheckSquare, CheckStyle.Square },
            { c_PdfCheckStar, CheckStyle.Star },
        };

        public static Dictionary<CheckStyle, string> s_CheckStyleToString = new Dictionary<CheckStyle, string>
        {
            { CheckStyle.Circle, c_PdfCheckCircle },
            { CheckStyle.Check, c_PdfCheckCheck },
            { CheckStyle.Cross, c_PdfCheckCross },
            { CheckStyle.Diamond, c_PdfCheckDiamond },
            { CheckStyle.Square, c_PdfCheckSquare },
            { CheckStyle.Star, c_PdfCheckStar },
        };

        /// <summary>
        /// Writers hold no state, so one shared object serves every field; each subclass hides this
        /// with its own Instance, and FieldWriter.Instance stays the base writer.
        /// </summary>
        public static readonly FieldWriter Instance = new FieldWriter();
        /// <summary>
        /// Helvetica is the fallback text font that the push button, signature and text field
        /// defaults point to; ZapfDingbats is used for radio glyphs.
        /// </summary>
        public static readonly Font c_DefFont = StandardFonts.Helvetica;
        public static readonly Font c_DefSymbolFont = StandardFonts.ZapfDingbats;
        /// <summary>
        /// Used only by TextBoxWriter, when a multiline field has a non-positive font size.
        /// </summary>
        public const float c_DefFontSize = 12f;

        public virtual FormXObject GetAnnotationRenderFromXObject(Field field, WidgetAnnotation wa)
        {
            // The null-conditional chain yields null when the widget has no appearance streams or
            // no normal entry.
            return wa.mi_AppearanceStreams?.Normal?.Default;
        }

        public virtual void DrawAnnotation(C1Graphics graphics, Field field, WidgetAnnotation wa)
        {
        }

        public static string GetCheck(string pdfCheck, string defCheck)
        {
            string check;
            // For example GetCheck("4", "●") returns "✓", while a null, empty or unlisted code
            // returns defCheck unchanged.
            if (string.IsNullOrEmpty(pdfCheck) || !s_PdfCheckToTextCheck.TryGetValue(pdfCheck, out check))
                return defCheck;
            return check;
        }
    }

    internal class ListBoxWriter : ChoiceWriter
    {
        public static new readonly ListBoxWriter Instance = new ListBoxWriter();

        public override void DrawAnnotation(C1Graphics graphics, Field field, WidgetAnnotation wa)
        {
            Font font;
            float fontSize;
            Color foreColor;
            // Missing default-appearance values fall back to the choice font, size 9 and black.
            wa.DefaultAppearance.GetValues(out font, out fontSize, out foreColor, ChoiceField.c_DefFont, 9f, Color.Black, true);
            IList<ChoiceFieldItem> items = ChoiceWriter.GetItems(field);
            // Only a ListBoxField carries a scroll position; any other choice field is drawn from
            // row 0.
            int topIndex = field is ListBoxField listBox ? listBox.TopIndex : 0;
            // The selected rows come from ChoiceField.GetIndexes applied to the current value.
            GcGraphicsExt.DrawListBox(graphics, wa.Rect, items, ChoiceField.GetIndexes(field.Value), topIndex,
                font, fontSize, foreColor, wa.BackColor, wa.Border, field.Required);
        }
    }

    internal class PushButtonWriter : FieldWriter
    {
        public static new readonly PushButtonWriter Instance = new PushButtonWriter();

        public override void DrawAnnotation(C1Graphics graphics, Field field, WidgetAnnotation wa)
        {
            Font font;
            float fontSize;
            Color foreColor;
            // Falls back to the push-button font, size 9 and black; the caption, the image and
            // their layout all come from the widget's ButtonAppearance.
            wa.DefaultAppearance.GetValues(out font, out fontSize, out foreColor, PushButtonField.c_DefFont, 9f, Color.Black, true);
            ButtonAppearance appearance = wa.ButtonAppearance;
            GcGraphicsExt.DrawPushButton(graphics, wa.Rect, appearance.Caption, appearance.Image, font, fontSize, foreColor,
                wa.BackColor, appearance.ImageScale, appearance.CaptionImageRelation, wa.Border);
        }
    }

    internal class RadioButtonWriter : FieldWriter
    {
        public static new readonly RadioButtonWriter Instance = new RadioButtonWriter();

        /// <summary>
        /// Normalizes the field value to a string for drawing: an in-range index becomes that
        /// widget's export name, a listed name is kept, and every other value becomes "Off".
        /// Without export names, null or a negative int gives "Off" and anything else gives its
        /// ToString. With values ["A","B"], 1 gives "B", 5 gives "Off" and "C" gives "Off". A
        /// non-int value is cast to string.
        /// </summary>
        private object GetValue(Field field, string[] values, object value)
        {
            RadioButtonField radio = field as RadioButtonField;
            if (values == null || radio == null || value == null)
            {
                string text = value == null || (value is int intValue && intValue < 0)
                    ? string.Empty
                    : value.ToString();
                if (!string.IsNullOrEmpty(text))
                    return text;
                return "Off";
            }

            if (value is int index)
            {
                if (index >= 0 && index < values.Length)
                    return values[index];
            }
            else
            {
                string text = (string)value;
                if (Array.IndexOf(values, text) >= 0)
                    return text;
            }
            return "Off";
        }

        /// <summary>
        /// Builds one export name per widget, trying the on-state name, then the widget name, then
        /// its position. It returns null for a non-radio field or one with no widgets.
        /// </summary>
        internal string[] GetValues(Field field)
        {
            RadioButtonField radio = field as RadioButtonField;
            if (radio == null || radio.Widgets.Count <= 0)
                return null;

            string[] values = new string[radio.Widgets.Count];
            for (int i = 0; i < values.Length; i++)
            {
                WidgetAnnotation widget = radio.Widgets[i];
                string value = widget.GetOnState();
                if (string.IsNullOrEmpty(value))
                    value = widget.Name;
                if (string.IsNullOrEmpty(value))
                    value = i.ToString();
                values[i] = value;
            }

            // Without RadiosInUnison, every name that repeats is replaced by its position so that
            // each widget stays distinct: ["Yes","Yes","No"] becomes ["0","1","No"]. With the flag
            // set, repeats are kept so that same-named widgets toggle together.
            if ((field.Flags & FieldFlags.RadiosInUnison) == FieldFlags.None)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    bool duplicated = false;
                    for (int j = i + 1; j < values.Length; j++)
                    {
                        if (values[i] == values[j])
                        {
                            values[j] = j.ToString();
                            duplicated = true;
                        }
                    }
                    if (duplicated)
                        values[i] = i.ToString();
                }
            }
            return values;
        }

        public override void DrawAnnotation(C1Graphics graphics, Field field, WidgetAnnotation wa)
        {
            Font font;
            float fontSize;
            Color foreColor;
            // The font read from the default appearance is replaced by ZapfDingbats, so only its
            // size (default 0) and its colour take effect.
            wa.DefaultAppearance.GetValues(out font, out fontSize, out foreColor, RadioButtonField.c_DefFont, 0f, Color.Black, false);
            font = c_DefSymbolFont;

            string[] values = GetValues(field);
            object value = GetValue(field, values, field.Value);
            string textValue = value as string;

            bool isChecked;
            // In unison mode a widget counts as checked when its own state equals the value. The
            // state is found with the same fallback order GetValues uses, so every widget that
            // shares the selected name shows as checked.
            if (field.GetFlag(FieldFlags.RadiosInUnison) && textValue != null)
            {
                string state = wa.GetOnState();
                if (string.IsNullOrEmpty(state))
                    state = wa.Name;
                if (string.IsNullOrEmpty(state))
                    state = field.Widgets.IndexOf(wa).ToString();
                isChecked = state == textValue;
            }
            else
            {
                // Otherwise only the widget at the value's position in values is checked. For
                // values ["0","1","No"] and value "1", the index is 1; a value that is not found
                // gives -1, and then no widget matches.
                int index = -1;
                if (value is int intValue)
                    index = intValue;
                else if (textValue != null)
                    index = Array.IndexOf(values, textValue);
                isChecked = field.Widgets.IndexOf(wa) == index;
            }

            // The background is always transparent, and the glyph comes from the caption code,
            // defaulting to a filled circle.
            GcGraphicsExt.DrawCheckBox(graphics, wa.Rect, isChecked, font, fontSize, foreColor, Color.Transparent, wa.Border,
                GetCheck(wa.ButtonAppearance.Caption, c_UnicodeCheckCircle));
        }

        /// <summary>
        /// Radio widgets store one normal stream per state, so the stream is chosen by the widget's
        /// current AppearanceState rather than by Default.
        /// </summary>
        public override FormXObject GetAnnotationRenderFromXObject(Field field, WidgetAnnotation wa)
        {
            if (wa.mi_AppearanceStreams == null || wa.mi_AppearanceStreams.Normal == null)
                return base.GetAnnotationRenderFromXObject(field, wa);
            return wa.mi_AppearanceStreams.Normal[wa.AppearanceState];
        }
    }

    internal class SignatureWriter : FieldWriter
    {
        public static new readonly SignatureWriter Instance = new SignatureWriter();

        public override void DrawAnnotation(C1Graphics graphics, Field field, WidgetAnnotation wa)
        {
            Font font;
            float fontSize;
            Color foreColor;
            // A signature widget only shows an unsigned placeholder, using the signature font,
            // size 0 and black as fallbacks.
            wa.DefaultAppearance.GetValues(out font, out fontSize, out foreColor, SignatureField.c_DefFont, 0f, Color.Black, true);
            GcGraphicsExt.DrawUnsignedSignature(graphics, wa.Rect, font, fontSize, foreColor, wa.BackColor, wa.Border);
        }
    }

    internal class TextBoxWriter : FieldWriter
    {
        public static new readonly TextBoxWriter Instance = new TextBoxWriter();

        /// <summary>
        /// A null or non-string value draws as empty. A password field masks every character with
        /// '*', and a positive MaxLen cuts the text, so "secret" with MaxLen 4 in a password field
        /// draws as "****". Masking keeps the length, so the order of the two steps does not change
        /// the result.
        /// </summary>
        protected string GetTextToDraw(Field field)
        {
            string text = field.Value as string;
            if (text == null)
                text = string.Empty;
            if (text.Length > 0)
            {
                if (field.GetFlag(FieldFlags.Password))
                    text = new string('*', text.Length);
                if (field.MaxLen > 0 && text.Length > field.MaxLen)
                    text = text.Substring(0, field.MaxLen);
            }
            return text;
        }

        public override void DrawAnnotation(C1Graphics graphics, Field field, WidgetAnnotation wa)
        {
            Font font;
            float fontSize;
            Color foreColor;
            wa.DefaultAppearance.GetValues(out font, out fontSize, out foreColor, TextField.c_DefFont, 9f, Color.Black, true);
            // Only multiline boxes get the 12-point fallback for a non-positive size; a
            // single-line box passes its size to the drawing helper unchanged.
            if (field.GetFlag(FieldFlags.Multiline) && fontSize <= 0f)
                fontSize = c_DefFontSize;
            string text = GetTextToDraw(field);
            GcGraphicsExt.DrawTextBox(graphics, wa.Rect, text, field.GetFlag(FieldFlags.Multiline), font, fontSize, foreColor,
                wa.BackColor, wa.Border, wa.ActualJustification, field.Required);
        }
    }

    internal class ListBoxField : ChoiceField
    {
        private int _topIndex;

        public ListBoxField()
        {
            Flags = FieldFlags.None;
        }

        internal override bool Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            // TI is stored before base.Read runs, so TopIndex holds the read value even when the
            // base read returns false.
            _topIndex = pdh.GetInt("TI", 0);
            return base.Read(doc, pdh);
        }

        public int TopIndex
        {
            get { return _topIndex; }
            set
            {
                if (_topIndex == value)
                    return;
                _topIndex = value;
            }
        }

        /// <summary>
        /// The getter converts the stored value with GetIndexes; the setter stores the int array
        /// itself as Value.
        /// </summary>
        public int[] SelectedIndexes
        {
            get { return GetIndexes(Value); }
            set { Value = value; }
        }

        public int[] DefaultSelectedIndexes
        {
            get { return GetIndexes(DefaultValue); }
            set { DefaultValue = value; }
        }

        public bool MultiSelect
        {
            get { return GetFlag(FieldFlags.MultiSelect); }
            set { SetFlag(FieldFlags.MultiSelect, value); }
        }
    }

    internal class PushButtonField : Field
    {
        internal const float c_DefFontSize = 9f;
        internal static readonly Font c_DefFont = FieldWriter.c_DefFont;

        public PushButtonField()
        {
            Type = FieldType.Btn;
            Flags = FieldFlags.Pushbutton;
        }

        /// <summary>
        /// Reading this property creates a light-gray widget with a solid border when none exist,
        /// then always returns the first widget, so a first access changes Widgets.
        /// </summary>
        public WidgetAnnotation Widget
        {
            get
            {
                if (Widgets.Count <= 0)
                {
                    WidgetAnnotation widget = new WidgetAnnotation();
                    widget.BackColor = Color.LightGray;
                    widget.Border.Style = BorderStyle.Solid;
                    Widgets.Add(widget);
                }
                return Widgets[0];
            }
        }
    }

    internal class RadioButtonField : Field
    {
        internal const float c_DefFontSize = 0f;
        internal static readonly Font c_DefFont = FieldWriter.c_DefSymbolFont;

        private string[] _opt;

        public RadioButtonField()
        {
            Type = FieldType.Btn;
            Flags = FieldFlags.Radio;
        }

        internal override bool Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            if (!base.Read(doc, pdh))
                return false;
            // Opt is read only after the base read succeeds.
            pdh.TryGetStringArray("Opt", out _opt, false);
            return true;
        }

        /// <summary>
        /// -1 means no button is selected; ParseValue maps "Off" to it, and the writer treats a
        /// negative index as "Off".
        /// </summary>
        internal override object GetDefValue()
        {
            return -1;
        }

        /// <summary>
        /// Maps a state name to a value. "Off" gives -1, a name held by exactly one widget gives
        /// that widget's index, and a name held by several gives the name itself, because an index
        /// would select only one of them. For on-states ["A","B","A"], "B" gives 1 and "A" gives
        /// "A"; an empty or unknown name goes to the base parser.
        /// </summary>
        internal override object ParseValue(object value)
        {
            string text = value as string;
            if (string.IsNullOrEmpty(text))
                return base.ParseValue(value);
            if (text == "Off")
                return -1;

            string[] states = Widgets.Select(wa_ => wa_.GetOnState()).ToArray();
            int index = Array.IndexOf(states, text);
            if (index >= 0)
            {
                if (Array.IndexOf(states, text, index + 1) > index)
                    return text;
                return index;
            }
            return base.ParseValue(value);
        }

        /// <summary>
        /// An import must carry exactly one string; any other count fails with a null value.
        /// </summary>
        internal override bool ConvertImportedValue(IList<string> importedValue, out object value)
        {
            if (importedValue.Count != 1)
            {
                value = null;
                return false;
            }
            value = ParseValue(importedValue[0]);
            return true;
        }

        internal override void SetValueProp(object value)
        {
            SetValue(value);
        }

        public string[] Opt
        {
            get { return _opt; }
            set
            {
                if (_opt == value)
                    return;
                _opt = value;
            }
        }

        /// <summary>
        /// Typed as object because the value is either an int index or a state-name string.
        /// </summary>
        public new object Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public new object DefaultValue
        {
            get { return base.DefaultValue; }
            set { base.DefaultValue = value; }
        }

        public bool RadiosInUnison
        {
            get { return GetFlag(FieldFlags.RadiosInUnison); }
            set { SetFlag(FieldFlags.RadiosInUnison, value); }
        }
    }

    /// <summary>
    /// Holds a signature's lock settings: a type taken from the Action entry and the list of field
    /// names taken from Fields.
    /// </summary>
    internal class SignatureLockedFields : PdfIndirectSerializableObject
    {
        private SignatureLockedFieldsType _type;
        private ObservableCollection<string> _fieldNames;

        public SignatureLockedFields()
        {
            _fieldNames = new ObservableCollection<string>();
            _fieldNames.CollectionChanged += OnFieldNamesChanged;
        }

        /// <summary>
        /// The names are copied before the change handler is attached, so the initial fill raises
        /// no change event.
        /// </summary>
        public SignatureLockedFields(SignatureLockedFieldsType type, IEnumerable<string> fieldNames)
        {
            _type = type;
            _fieldNames = new ObservableCollection<string>();
            if (fieldNames != null)
            {
                foreach (string name in fieldNames)
                    _fieldNames.Add(name);
            }
            _fieldNames.CollectionChanged += OnFieldNamesChanged;
        }

        private void OnFieldNamesChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A missing or unrecognized Action leaves All, "Exclude" gives AllButSpecified and
        /// "Include" gives SpecifiedOnly. The names are appended after the handler is attached.
        /// </summary>
        private void Read(IPdfDictHolder pdh)
        {
            string action = pdh.GetName("Action", null);
            _type = SignatureLockedFieldsType.All;
            if (action == "Exclude")
                _type = SignatureLockedFieldsType.AllButSpecified;
            else if (action == "Include")
                _type = SignatureLockedFieldsType.SpecifiedOnly;

            string[] names;
            if (pdh.TryGetStringArray("Fields", out names, false))
            {
                foreach (string name in names)
                    _fieldNames.Add(name);
            }
        }

        public SignatureLockedFieldsType Type
        {
            get { return _type; }
            set
            {
                if (_type == value)
                    return;
                _type = value;
            }
        }

        public ObservableCollection<string> FieldNames
        {
            get { return _fieldNames; }
        }

        internal class Parser : PdfObjParser<SignatureLockedFields, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            /// <summary>
            /// Parsing never fails here: it builds an empty instance and fills it from the
            /// dictionary.
            /// </summary>
            protected override bool TryParse(PdfParser parser, IPdfDictHolder pdh, out SignatureLockedFields obj)
            {
                obj = new SignatureLockedFields();
                obj.Read(pdh);
                return true;
            }
        }

        internal delegate void EnumerateFieldDelegate(Field field);
    }

    internal class SignatureField : Field
    {
        internal const float c_DefFontSize = 0f;
        internal static readonly Font c_DefFont = FieldWriter.c_DefFont;

        private SignatureLockedFields _lockedFields;

        public SignatureField()
        {
            Type = FieldType.Sig;
            Flags = FieldFlags.None;
        }

        internal override bool Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            if (!base.Read(doc, pdh))
                return false;
            // The Lock entry is parsed through SignatureLockedFields.Parser, and only after the
            // base read succeeds.
            _lockedFields = pdh.GetObject<SignatureLockedFields, SignatureLockedFields, IPdfDictHolder>(doc, "Lock", SignatureLockedFields.Parser.Instance);
            return true;
        }

        internal override void ParseValues(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            // Signature fields keep no parsed value: both Value and DefaultValue are cleared on
            // every read.
            m_Value = null;
            m_DefaultValue = null;
        }

        /// <summary>
        /// Creates the same light-gray, solid-bordered widget on first access as PushButtonField
        /// does.
        /// </summary>
        public WidgetAnnotation Widget
        {
            get
            {
                if (Widgets.Count <= 0)
                {
                    WidgetAnnotation widget = new WidgetAnnotation();
                    widget.BackColor = Color.LightGray;
                    widget.Border.Style = BorderStyle.Solid;
                    Widgets.Add(widget);
                }
                return Widgets[0];
            }
        }

        public SignatureLockedFields LockedFields
        {
            get { return _lockedFields; }
            set
            {
                if (_lockedFields == value)
                    return;
                _lockedFields = value;
            }
        }
    }

    internal class TextField : Field
    {
        internal const float c_DefFontSize = 9f;
        internal static readonly Font c_DefFont = FieldWriter.c_DefFont;

        private string _defaultStyleString;
        private string _richTextValue;

        public TextField()
        {
            Type = FieldType.Tx;
            Flags = FieldFlags.None;
        }

        internal override bool Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            if (!base.Read(doc, pdh))
                return false;
            // RV and DS are kept as raw strings; an absent entry leaves null.
            _richTextValue = pdh.GetString("RV", null);
            _defaultStyleString = pdh.GetString("DS", null);
            return true;
        }

        /// <summary>
        /// Only a PdfString becomes a .NET string; any other object, including null, becomes null.
        /// </summary>
        internal override object ParseValue(object value)
        {
            PdfString str = value as PdfString;
            if (str != null)
                return str.AsString();
            return null;
        }

        internal override bool ConvertImportedValue(IList<string> importedValue, out object value)
        {
            if (importedValue.Count != 1)
            {
                value = null;
                return false;
            }
            // The imported text is wrapped in a PdfString so that it goes through the same
            // conversion as values read from the file.
            value = ParseValue(new PdfString(importedValue[0]));
            return true;
        }

        public string RichTextValue
        {
            get { return _richTextValue; }
            // Only a real change calls FireWidgetAppearancePropertyChanged; assigning the same
            // string does nothing.
            set
            {
                if (_richTextValue == value)
                    return;
                _richTextValue = value;
                FireWidgetAppearancePropertyChanged();
            }
        }

        public string DefaultStyleString
        {
            get { return _defaultStyleString; }
            set
            {
                if (_defaultStyleString == value)
                    return;
                _defaultStyleString = value;
                FireWidgetAppearancePropertyChanged();
            }
        }

        public WidgetAnnotation Widget
        {
            get
            {
                // Unlike the button and signature fields, the lazily created text widget gets no
                // background color, only a solid border.
                if (Widgets.Count <= 0)
                {
                    WidgetAnnotation widget = new WidgetAnnotation();
                    widget.Border.Style = BorderStyle.Solid;
                    Widgets.Add(widget);
                }
                return Widgets[0];
            }
        }

        public new string Value
        {
            get { return base.Value as string; }
            set { base.Value = value; }
        }

        public new string DefaultValue
        {
            get { return base.DefaultValue as string; }
            set { base.DefaultValue = value; }
        }

        public new int MaxLen
        {
            get { return base.MaxLen; }
            set { base.MaxLen = value; }
        }

        public bool Multiline
        {
            get { return GetFlag(FieldFlags.Multiline); }
            set { SetFlag(FieldFlags.Multiline, value); }
        }

        public bool Password
        {
            get { return GetFlag(FieldFlags.Password); }
            set { SetFlag(FieldFlags.Password, value); }
        }

        /// <summary>
        /// SpellCheck and Scrollable invert their flags: setting SpellCheck to false sets
        /// DoNotSpellCheck, and setting Scrollable to false sets DoNotScroll.
        /// </summary>
        public bool SpellCheck
        {
            get { return !GetFlag(FieldFlags.DoNotSpellCheck); }
            set { SetFlag(FieldFlags.DoNotSpellCheck, !value); }
        }

        public bool Scrollable
        {
            get { return !GetFlag(FieldFlags.DoNotScroll); }
            set { SetFlag(FieldFlags.DoNotScroll, !value); }
        }

        public bool RichText
        {
            get { return GetFlag(FieldFlags.RadiosInUnison); }
            set { SetFlag(FieldFlags.RadiosInUnison, value); }
        }
    }
}
