namespace C1.Silverlight.RichTextBox
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using C1.Silverlight.RichTextBox.Resources;

    /// <summary>
    /// Provides slider-based zoom tool.
    /// </summary>
    public class C1ZoomSliderTool : Slider
    {
        /// <summary>
        /// Identifies the <see cref="RichTextBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = C1RichTextTool.RegisterProperty(typeof(C1ZoomSliderTool));

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ZoomSliderTool"/> class.
        /// </summary>
        public C1ZoomSliderTool()
            : base()
        {
            C1RichTextTool.Initialize(this, RichTextBoxProperty);

            Extensions.SetToolTip(this, C1_Silverlight_RichTextBox_Toolbar.View_Zoom);

            // These are the same 0.25 to 1.75 limits enforced by the combo box and the step
            // buttons.
            Minimum = 0.25;
            Maximum = 1.75;

            // The small step is 5 percent; the large step matches the 25 percent step of the zoom
            // buttons.
            SmallChange = 0.05;
            LargeChange = 0.25;

            Width = 100;
            // Two way binding lets dragging the slider set Zoom directly, and an external zoom
            // change moves the slider.
            this.SetBinding(ValueProperty, 
                new Binding() { Mode = BindingMode.TwoWay }
                    .From(this, _ => _.RichTextBox.Zoom));

            // ValueChanged also fires when Zoom changes from outside, and that too resets the page
            // view mode.
            ValueChanged += RichTextBoxProperty_Changed;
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

        private void RichTextBoxProperty_Changed(object s, RoutedPropertyChangedEventArgs<double> e)
        {
            // reset page view mode to normal if neccesary
            if (RichTextBox != null && RichTextBox.PageViewMode != PageViewMode.Normal)
                RichTextBox.PageViewMode = PageViewMode.Normal;
        }
    }
}
