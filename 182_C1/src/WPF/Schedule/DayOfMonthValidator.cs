/*
 * Supplies a Month attached property for TextBoxes whose Text is bound, and makes sure that
 * binding carries a DayOfMonthValidationRule set up for that month. Each change of the property
 * runs Validate at once and again on the box's next text change. Validate finds or adds the rule,
 * gives it a fresh DayOfMonthChecker holding the month and, for a loaded box, reassigns the text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Schedule
{
    public static class DayOfMonthValidator
    {
        /// <summary>
        /// The default is 1, and the change callback runs only when the effective value changes, so
        /// setting 1 on a fresh box adds no rule.
        /// </summary>
        public static readonly DependencyProperty MonthProperty = DependencyProperty.RegisterAttached("Month", typeof(int), typeof(DayOfMonthValidator), new UIPropertyMetadata(1, OnAttachedPropertyChanged));

        public static int GetMonth(DependencyObject obj)
        {
            return (int)obj.GetValue(MonthProperty);
        }

        public static void SetMonth(DependencyObject obj, int value)
        {
            obj.SetValue(MonthProperty, value);
        }

        /// <summary>
        /// Only TextBoxes are handled; any other object is ignored. The one-shot handler removes
        /// itself before validating, so it runs once per property change and the text reassignment
        /// inside Validate does not trigger it again.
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
            // Without a binding on Text there is no rule collection to update, so the method does
            // nothing.
            var be = tb.GetBindingExpression(TextBox.TextProperty);
            if (be != null && be.ParentBinding != null)
            {
                DayOfMonthValidationRule rule = null;
                // Takes the first DayOfMonthValidationRule in the list and adds a new one only
                // when none exists, so repeated calls keep a single rule.
                foreach (ValidationRule r in be.ParentBinding.ValidationRules)
                {
                    if (r != null)
                    {
                        rule = r as DayOfMonthValidationRule;
                        if (rule != null) break;
                    }
                }
                if (rule == null)
                {
                    rule = new DayOfMonthValidationRule();
                    be.ParentBinding.ValidationRules.Add(rule);
                }
                rule.Month = new DayOfMonthChecker();
                Binding binding = new Binding();
                binding.Source = tb;
                binding.Path = new PropertyPath(DayOfMonthValidator.MonthProperty);
                rule.Month.Month = (int)tb.GetValue(DayOfMonthValidator.MonthProperty);

                // The caret position is saved and restored because assigning Text moves the caret.
                // The reassignment is skipped until the box is loaded.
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
