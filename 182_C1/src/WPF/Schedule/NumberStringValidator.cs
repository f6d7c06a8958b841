/*
 * Validates that a bound string parses as an integer within Min and Max. Also offers a Culture
 * attached property that installs such a rule on a TextBox's Text binding. The instance Validate
 * produces the pass or fail result with localized messages. The static path matches
 * DayOfMonthValidator: a change of Culture validates at once and again on the next text change,
 * finding or adding a rule and copying the culture into its ValidationCulture.
 */
using System;
using System.Globalization;
using C1.WPF.Localization;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Schedule
{
    public class NumberStringValidator : ValidationRule
    {
        public static readonly DependencyProperty CultureProperty = DependencyProperty.RegisterAttached("Culture", typeof(CultureInfo), typeof(NumberStringValidator), new UIPropertyMetadata(null, OnAttachedPropertyChanged));

        public static CultureInfo GetCulture(DependencyObject obj)
        {
            return (CultureInfo)obj.GetValue(CultureProperty);
        }

        public static void SetCulture(DependencyObject obj, CultureInfo value)
        {
            obj.SetValue(CultureProperty, value);
        }

        public string Format
        {
            get;
            set;
        }
        /// <summary>
        /// Min and Max both default to 0 and are inclusive bounds, checked after parsing.
        /// </summary>
        public int Min
        {
            get;
            set;
        }

        public int Max
        {
            get;
            set;
        }

        public CultureInfo ValidationCulture
        {
            get;
            set;
        }

        /// <summary>
        /// A null or non-string value throws inside the try and is reported as an invalid number
        /// with the exception's message, as is an overflowing entry such as "99999999999". An empty
        /// string is never parsed and is checked as 0, which passes only if the range includes 0.
        /// Example: with Min 1 and Max 31, "32" yields the range message with "1 - 31".
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int toValidate = 0;
            if (ValidationCulture != null)
            {
                cultureInfo = ValidationCulture;
            }
            try
            {
                string stringValue = (string)value;
                if (stringValue.Length > 0)
                    toValidate = int.Parse(stringValue);
            }
            catch (System.Exception ex)
            {
                return new ValidationResult(false, string.Format(C1Localizer.GetString("ValidationErrors", "InvalidNumber", "Illegal characters or {0}"), ex.Message));
            }

            if (toValidate < Min || toValidate > Max)
            {
                return new ValidationResult(false, string.Format(C1Localizer.GetString("ValidationErrors", "NumberIsOutOfRange", "Please enter value in the range: {0}."), Min + " - " + Max));
            }

            return new ValidationResult(true, null);
        }

        /// <summary>
        /// Only TextBoxes are handled. The handler detaches itself before validating, so it runs
        /// once per property change.
        /// </summary>
        static void OnAttachedPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            TextBox tb = obj as TextBox;
            if (tb != null)
            {
                Validate(tb);
                TextChangedEventHandler handler = null;
                handler = (s, e1) =>
                {
                    tb.TextChanged -= handler;
                    Validate(tb);
                };
                tb.TextChanged += handler;
            }
        }

        private static void Validate(TextBox tb)
        {
            var be = tb.GetBindingExpression(TextBox.TextProperty);
            if (be != null && be.ParentBinding != null)
            {
                NumberStringValidator rule = null;
                // Matching by type also finds a DayOfMonthValidationRule, which derives from this
                // class. On a box carrying both attached properties, the first such rule gets the
                // culture and no second rule is added.
                foreach (ValidationRule r in be.ParentBinding.ValidationRules)
                {
                    if (r != null)
                    {
                        rule = r as NumberStringValidator;
                        if (rule != null) break;
                    }
                }
                if (rule == null)
                {
                    rule = new NumberStringValidator();
                    be.ParentBinding.ValidationRules.Add(rule);
                }
                rule.ValidationCulture = (CultureInfo)tb.GetValue(CultureProperty);
                // The caret is kept across the text reassignment, and boxes that are not yet
                // loaded skip it.
                if (tb.IsLoaded)
                {
                    // NOTE: This is a hack forcing target validation
                    int caretIndex = tb.CaretIndex;
                    string text = tb.Text;
                    tb.Text = "";
                    tb.Text = text;
                    tb.CaretIndex = caretIndex;
                }
            }
        }
    }
}
