/*
 * Lets the user pick a zoom percentage for the attached rich text box. The combo's selected item
 * is bound two-way to the box's Zoom through a converter that maps fractions to percentages and
 * back, clamped to 25–175. Once the control has loaded, each selection change checks the value,
 * restores the box's actual zoom when the value can't be parsed or is out of range, and switches
 * the box to normal page view.
 */
namespace C1.Silverlight.RichTextBox
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using C1.Silverlight.RichTextBox.Resources;

    /// <summary>
    /// Provides combobox-based zoom tool.
    /// </summary>
    public class C1ZoomComboTool : C1ComboBox
    {
        /// <summary>
        /// Identifies the <see cref="RichTextBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = C1RichTextTool.RegisterProperty(typeof(C1ZoomComboTool));

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ZoomComboTool"/> class.
        /// </summary>
        public C1ZoomComboTool()
            : base()
        {
            C1RichTextTool.Initialize(this, RichTextBoxProperty);

            this.DefaultStyleKey = typeof(C1ZoomComboTool);
            Extensions.SetToolTip(this, C1_Silverlight_RichTextBox_Toolbar.View_Zoom);

            // Convert shows a Zoom of 1.25 as 125, and ConvertBack divides the chosen percentage
            // by 100 before it is written back to the box.
            this.SetBinding(C1ComboBox.SelectedItemProperty,
                new Binding() { Mode = BindingMode.TwoWay, Converter = new ZoomScaleConverter() }
                    .From(this, _ => _.RichTextBox.Zoom));

            // The items are percentages, matching the converter's 25–175 clamp and the range check
            // in OnSelectedItemChanged.
            this.ItemsSource = new double[] { 25, 50, 75, 100, 125, 150, 175 };

            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Selection changes made before the Loaded event, such as those from the binding set
            // up in the constructor, do not reach the handler.
            this.SelectedItemChanged += new EventHandler<PropertyChangedEventArgs<object>>(OnSelectedItemChanged);
        }

        private void OnSelectedItemChanged(object sender, PropertyChangedEventArgs<object> e)
        {
            if (this.SelectedItem != null)
            {
                double zoom = 0;
                // Parsing the ToString form accepts both the double items and any other object
                // whose text is a number.
                bool isParsed = double.TryParse(this.SelectedItem.ToString(), out zoom);

                if (!isParsed || zoom < 25 || zoom > 175)
                {
                    // The reset is queued on the dispatcher rather than made inside this change
                    // handler. It sets the item back to the box's current zoom as a rounded
                    // percentage, so a zoom of 0.5 shows 50.
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        if (this.RichTextBox != null)
                            this.SelectedItem = Math.Round(this.RichTextBox.Zoom * 100);
                    });
                }
            }
            
                // This check sits outside the null test, so clearing the selection still sets page
                // view mode back to normal.
                if (this.RichTextBox != null && this.RichTextBox.PageViewMode != PageViewMode.Normal)
                    this.RichTextBox.PageViewMode = PageViewMode.Normal;
        }

        /// <summary>
        /// Gets or sets the rich text box.
        /// </summary>
        /// <value>
        /// The rich text box.
        /// </value>
        public C1RichTextBox RichTextBox
        {
            get
            {
                return (C1RichTextBox)GetValue(RichTextBoxProperty);
            }
            set
            {
                SetValue(RichTextBoxProperty, value);
            }
        }

        #region Private classes
        private class ZoomScaleConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value is double)
                {
                    double zoom = (double)value;
                    return Math.Round(zoom * 100);
                }

                // Any value that is not a double displays as 100.
                return 100d;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                double d = 100;
                if (value is double)
                {
                    d = (double)value;
                }
                else if (value != null && double.TryParse(value.ToString(), out d))
                {
                }
                else
                {
                    d = 100;
                }

                // "300" gives 1.75, "10" gives 0.25, and null or unparsable text gives 1.
                return Math.Min(Math.Max(d, 25), 175) / 100;
            }
        }
        #endregion


    }
}
