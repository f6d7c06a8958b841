/*
 * Converts Thickness values to and from a "left, top, right, bottom" string, and edits them in a
 * control with four per-side text boxes plus one box for all sides. The control keeps two
 * dependency properties in step: changing Value rewrites every text box and StringValue, and
 * changing StringValue parses it back into Value, so a host can bind either one. Typing a number
 * in a box builds a new Thickness and assigns Value, which starts the same round again. A flag
 * stops the text-box handlers from reacting to text the control writes itself.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;

namespace C1.LightSwitch.PropertyEditors
{
    public class ThicknessConverter : IValueConverter
    {
        /// <summary>
        /// Returned for empty or unparseable input, so a bad string never throws and reads as zero
        /// on all sides.
        /// </summary>
        private static readonly Thickness s_DefThickness = new Thickness(0, 0, 0, 0);
        public static readonly ThicknessConverter Instance = new ThicknessConverter();

        public static string ThicknessToString(Thickness value)
        {
            // Uses the invariant culture so the decimal separator is always '.', which cannot
            // clash with the commas between fields. For example, a Thickness of 1.5,2,0,0 becomes
            // "1.5, 2, 0, 0".
            return string.Format("{0}, {1}, {2}, {3}",
                value.Left.ToString(CultureInfo.InvariantCulture),
                value.Top.ToString(CultureInfo.InvariantCulture),
                value.Right.ToString(CultureInfo.InvariantCulture),
                value.Bottom.ToString(CultureInfo.InvariantCulture));
        }

        public static Thickness ThicknessFromString(string value)
        {
            if (string.IsNullOrEmpty(value)) return s_DefThickness;
            // Exactly four comma-separated numbers are required. Input such as "1, 2, 3", or any
            // field that fails to parse, falls back to zero on every side rather than giving a
            // partial value.
            var parts = value.Split(',');
            double left, top, right, bottom;
            if (parts.Length != 4 ||
                !double.TryParse(parts[0].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out left) ||
                !double.TryParse(parts[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out top) ||
                !double.TryParse(parts[2].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out right) ||
                !double.TryParse(parts[3].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out bottom)
                )
                return s_DefThickness;
            return new Thickness(left, top, right, bottom);
        }

        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string source becomes null through 'as' and so yields the zero thickness.
            return ThicknessFromString(value as string);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxes without checking, so a source that is not a Thickness throws
            // InvalidCastException.
            return ThicknessToString((Thickness)value);
        }

        #endregion
    }

    public partial class ThicknessEditControl : UserControl
    {
        /// <summary>
        /// True only while OnValuePropertyChanged is writing the text boxes. The TextChanged
        /// handlers return at once when it is set, so those writes are not parsed back into Value.
        /// </summary>
        private bool _valueChanged;
        public ThicknessEditControl()
        {
            // Required to initialize variables
            InitializeComponent();
            // block text input
            tbLeft.KeyDown += OnKeyDown;
            tbRight.KeyDown += OnKeyDown;
            tbTop.KeyDown += OnKeyDown;
            tbBottom.KeyDown += OnKeyDown;
            tbAll.KeyDown += OnKeyDown;
        }
        bool ToDouble(string s, out double v)
        {
            // Tries the invariant format first, then the current culture with any style. So "2.5"
            // is accepted everywhere, and "2,5" is also accepted where the current culture uses a
            // comma as the decimal separator.
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ||
                   double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out v);
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(Thickness), typeof(ThicknessEditControl),
            new PropertyMetadata(default(Thickness), OnValuePropertyChanged)
        );
        /// <summary>
        /// After the text boxes are updated, the new value is mirrored into StringValue. That
        /// triggers OnStringValuePropertyChanged, which parses the string and assigns Value again.
        /// Because the invariant text parses back to an equal Thickness, the property system sees
        /// no change and the round stops. For example, Value 1,2,3,4 gives StringValue "1, 2, 3,
        /// 4", which parses back to 1,2,3,4.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ThicknessEditControl)d).OnValuePropertyChanged((Thickness)e.OldValue, (Thickness)e.NewValue);
            ((ThicknessEditControl)d).SetValue(StringValueProperty, ThicknessConverter.ThicknessToString((Thickness)e.NewValue));
        }
        private void OnValuePropertyChanged(Thickness oldValue, Thickness newValue)
        {
            _valueChanged = true;
            tbLeft.Text = newValue.Left.ToString(CultureInfo.InvariantCulture);
            tbTop.Text = newValue.Top.ToString(CultureInfo.InvariantCulture);
            tbRight.Text = newValue.Right.ToString(CultureInfo.InvariantCulture);
            tbBottom.Text = newValue.Bottom.ToString(CultureInfo.InvariantCulture);
            // tbAll shows a number only when all four sides match. For example, 5,5,5,5 shows 5,
            // while 5,5,5,0 leaves it empty.
            if (newValue.Left == newValue.Top && newValue.Left == newValue.Right && newValue.Left == newValue.Bottom)
            {
                tbAll.Text = tbLeft.Text;
            }
            else
            {
                tbAll.Text = "";
            }
            _valueChanged = false;
        }

        public Thickness Value
        {
            get { return (Thickness)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty StringValueProperty = DependencyProperty.Register(
                "StringValue", typeof(string), typeof(ThicknessEditControl),
                new PropertyMetadata(string.Empty, OnStringValuePropertyChanged)
            );
        private static void OnStringValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A rejected string becomes zero thickness. If that differs from the current Value,
            // the Value callback rewrites StringValue in the "l, t, r, b" form; if Value was
            // already zero, StringValue keeps the rejected text.
            var value = ThicknessConverter.ThicknessFromString(e.NewValue as string);
            ((ThicknessEditControl)d).SetValue(ValueProperty, value);
        }

        public string StringValue
        {
            get { return (string)GetValue(StringValueProperty); }
            set { SetValue(StringValueProperty, value); }
        }

        private void tbAll_TextChanged(object sender, TextChangedEventArgs e)
        {
            double v;
            // Returns while the control is writing the boxes itself. Otherwise, text that parses
            // sets all four sides to that number, and text that does not parse, such as an empty
            // box, leaves Value unchanged.
            if (_valueChanged) return;
            if (ToDouble(tbAll.Text, out v))
            {
                Value = new Thickness(v);
            }
        }

        private void tbLeft_TextChanged(object sender, TextChangedEventArgs e)
        {
            double v;
            if (_valueChanged) return;
            if (ToDouble(tbLeft.Text, out v))
            {
                // Reads the current Value and replaces only the left side, keeping the other
                // three. The top, right and bottom handlers follow the same pattern for their own
                // side.
                var val = Value;
                Value = new Thickness(v, val.Top, val.Right, val.Bottom);
            }
        }

        private void tbTop_TextChanged(object sender, TextChangedEventArgs e)
        {
            double v;
            if (_valueChanged) return;
            if (ToDouble(tbTop.Text, out v))
            {
                var val = Value;
                Value = new Thickness(val.Left, v, val.Right, val.Bottom);
            }
        }

        private void tbRight_TextChanged(object sender, TextChangedEventArgs e)
        {
            double v;
            if (_valueChanged) return;
            if (ToDouble(tbRight.Text, out v))
            {
                var val = Value;
                Value = new Thickness(val.Left, val.Top, v, val.Bottom);
            }
        }

        private void tbBottom_TextChanged(object sender, TextChangedEventArgs e)
        {
            double v;
            if (_valueChanged) return;
            if (ToDouble(tbBottom.Text, out v))
            {
                var val = Value;
                Value = new Thickness(val.Left, val.Top, val.Right, v);
            }
        }
        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keys on the digit row pass unless Shift is held, which blocks the symbols on those
            // keys. Number-pad digits, Decimal and Key.Unknown also pass, and every other key is
            // marked handled.
            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {
                e.Handled = (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.None;
                return;
            }
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                return;
            if (e.Key == Key.Decimal)
                return;
            if (e.Key == Key.Unknown)
                return;
            e.Handled = true;
        }
    }
}
