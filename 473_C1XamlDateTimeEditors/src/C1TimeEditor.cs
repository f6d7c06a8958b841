// The time editor, written from its callers (no part holds it; the XAML type info of 473/578 only lists it): 619's
// TimeEditor and 566's edit-appointment dialog set and read its nullable Value and follow ValueChanged; the date picker
// (578's C1DatePicker) formats, parses and shows its watermark with GetCurrentDateTimeFormat, and C1DateTimePicker
// takes it as its time part. Its template holds a text box ("TextBox"): the value is shown there in the element's
// long time pattern (a value of a day or more as a TimeSpan), and typed text is read back with the same patterns when
// the box loses focus or Enter is pressed; text that reads as no time is put back.
using System;
using System.Globalization;
#if WINDOWS_UWP
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.DateTimeEditors
#else
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyRoutedEventArgs = System.Windows.Input.KeyEventArgs;
using VirtualKey = System.Windows.Input.Key;

namespace C1.WPF.DateTimeEditors
#endif
{
    /// <summary>
    /// A text entry for a nullable TimeSpan.
    /// </summary>
    [TemplatePart(Name = TextBoxElementName, Type = typeof(TextBox))]
    public partial class C1TimeEditor : Control
    {
        internal const string TextBoxElementName = "TextBox";
        private TextBox _elementTextBox;

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(TimeSpan?), typeof(C1TimeEditor),
            new PropertyMetadata(null, (d, e) => ((C1TimeEditor)d).OnValueChanged((TimeSpan?)e.OldValue, (TimeSpan?)e.NewValue)));

        public C1TimeEditor()
        {
            DefaultStyleKey = typeof(C1TimeEditor);
        }

        public TimeSpan? Value
        {
            get { return (TimeSpan?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Occurs when Value changes.
        /// </summary>
        public event EventHandler<NullablePropertyChangedEventArgs<TimeSpan>> ValueChanged;

        private void OnValueChanged(TimeSpan? oldValue, TimeSpan? newValue)
        {
            UpdateText();
            ValueChanged?.Invoke(this, new NullablePropertyChangedEventArgs<TimeSpan> { OldValue = oldValue, NewValue = newValue });
        }

#if WINDOWS_UWP
        protected override void OnApplyTemplate()
#else
        public override void OnApplyTemplate()
#endif
        {
            if (_elementTextBox != null)
            {
                _elementTextBox.LostFocus -= TextBox_LostFocus;
                _elementTextBox.KeyDown -= TextBox_KeyDown;
            }
            base.OnApplyTemplate();
            _elementTextBox = GetTemplateChild(TextBoxElementName) as TextBox;
            if (_elementTextBox != null)
            {
                _elementTextBox.LostFocus += TextBox_LostFocus;
                _elementTextBox.KeyDown += TextBox_KeyDown;
                UpdateText();
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CommitText();
        }

        private void TextBox_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Enter)
                CommitText();
        }

        // reads the typed text; the value changes only when the text was edited, and text that reads as no time is put back
        private void CommitText()
        {
            var format = GetCurrentDateTimeFormat(this);
            TimeSpan value;
            if (_elementTextBox.Text != FormatTime(Value, format) && TryParseTime(_elementTextBox.Text, format, out value))
                Value = value;
            UpdateText();
        }

        private void UpdateText()
        {
            if (_elementTextBox != null)
                _elementTextBox.Text = FormatTime(Value, GetCurrentDateTimeFormat(this));
        }

        /// <summary>
        /// The text of a value: a time of day in the long time pattern, a value outside one day as a TimeSpan.
        /// </summary>
        internal static string FormatTime(TimeSpan? value, DateTimeFormatInfo format)
        {
            if (value == null)
                return string.Empty;
            if (value.Value < TimeSpan.Zero || value.Value.Days > 0)
                return value.Value.ToString("c", format);
            return new DateTime(value.Value.Ticks).ToString(format.LongTimePattern, format);
        }

        /// <summary>
        /// Reads a time of day in the patterns given, else a TimeSpan ("[-][d.]hh:mm:ss", with the time separator).
        /// </summary>
        internal static bool TryParseTime(string text, DateTimeFormatInfo format, out TimeSpan value)
        {
            DateTime time;
            if (DateTime.TryParse(text, format, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out time))
            {
                value = time.TimeOfDay;
                return true;
            }
            value = TimeSpan.Zero;
            return text != null && text.Contains(format.TimeSeparator) && TimeSpan.TryParseExact(text.Trim(), "c", format, out value);
        }

        /// <summary>
        /// The date and time patterns for the element: those of its Language (a BCP-47 tag) when it names a known
        /// culture, else the current culture's.
        /// </summary>
        internal static DateTimeFormatInfo GetCurrentDateTimeFormat(FrameworkElement element)
        {
#if WINDOWS_UWP
            return GetCulture(element == null ? null : element.Language).DateTimeFormat;
#else
            return GetCulture(element == null || element.Language == null ? null : element.Language.IetfLanguageTag).DateTimeFormat;
#endif
        }

        internal static CultureInfo GetCulture(string language)
        {
            if (!string.IsNullOrEmpty(language))
            {
                try
                {
                    return new CultureInfo(language);
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return CultureInfo.CurrentCulture;
        }
    }
}
