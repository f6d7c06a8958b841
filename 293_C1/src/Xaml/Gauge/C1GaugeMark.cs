using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Gauge
{
    /// <summary>
    /// Represents a mark of the gauge that is used to display parts of the axis.
    /// </summary>
    public class C1GaugeMark : C1GaugeDecorator
    {
        #region Initializing
        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeMark"/> class.
        /// </summary>
        public C1GaugeMark()
        {
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Custom set default return values for properties defined by C1Xaml coding.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // Marks repeat along the axis at each Interval step.
            this.IsRepeater = true;
        }
        #endregion

        #region Internal, Private Methods
        private void OnTemplateChanged(DataTemplate oldValue)
        {
            // The flag stays raised while the update runs, so ShowVisual reloads the template even
            // into presenters that already hold content.
            this.IsResetting = true;
            this.UpdateLayout(UpdateLayoutReason.TemplateChanged);
            this.IsResetting = false;
        }

        private void OnAlignmentChanged(C1GaugeAlignment oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnAlignmentOffsetChanged(double oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnIntervalChanged(double oldValue)
        {
            // A negative interval is clamped to 0. Setting it re-enters this handler, so the
            // layout updates once for the corrected value and once more here.
            if (this.Interval < 0)
            {
                this.Interval = 0;
            }

            this.UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnStrokeChanged(Brush oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnStrokeThicknessChanged(double oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnFillChanged(Brush oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Initiates layout of the decorator.
        /// </summary>
        /// <param name="reason">Reason of the change of layout.</param>
        protected internal override void UpdateLayout(UpdateLayoutReason reason)
        {
            base.UpdateLayout(reason);
        }

        /// <summary>
        /// Acquires the values of decorator for repeating.
        /// </summary>
        protected internal override IList<double> RepeaterValues => DecoratorUtils.GenerateValues(this.CalculatedFrom, this.CalculatedTo, this.Interval);

        /// <summary>
        /// Determines whether current value is visible.
        /// </summary>
        /// <param name="value">The value to verify.</param>
        /// <returns>If true decorator is visible, in false - not.</returns>
        protected internal override bool IsVisible(double value)
        {
            if (this.Context == null)
            {
                return false;
            }

            return DecoratorUtils.IsInRange(value, Context.Gauge.Minimum, this.Context.Gauge.Maximum);
        }

        /// <summary>
        /// Calculates the ShowVisual method.
        /// </summary>
        /// <param name="context"><see cref="GaugeDrawingContext"/> property.</param>
        /// <param name="value">Number of the value to show.</param>
        protected internal override void ShowVisual(GaugeDrawingContext context, double value)
        {
            base.ShowVisual(context, value);

            var presenter = GetPresenter(context, value);

            // Content is built only the first time or during a template reset; otherwise the
            // existing element is reused.
            if (IsResetting || presenter.Content == null)
            {
                // Templates are not loaded while the gauge has zero width or height, so the
                // presenter stays empty until it has been sized.
                if (context.ActualSize.Width != 0 && context.ActualSize.Height != 0)
                {
                    DataTemplate defaultTemplate = null;
                    if (context.Gauge.AutoDetectMarkTemplates)
                    {
                        defaultTemplate = OnDetectMarkTemplate();
                    }
                    // The user Template is passed together with the size-detected default.
                    presenter.Content = DecoratorUtils.LoadTemplate(this.Template, defaultTemplate);
                }
            }

            presenter.Opacity = this.Opacity;
            presenter.Visibility = this.Visibility;

            var tb = presenter.Content as FrameworkElement;
            if (tb != null)
            {
                // Template bindings resolve against the axis value of this mark.
                tb.DataContext = value;

                // The transform group is expected to hold at least two children; index 1 is
                // replaced with the position transform below.
                var tg = DecoratorUtils.TransformGroup(presenter, 2);

                var presentSize = new Size();
                if (tb is Shape)
                {
                    // The shape is taken out of the presenter first, because an element can have
                    // only one parent while it is measured inside the border.
                    presenter.Content = null;

                    _measureBorder.Child = tb;
                    // Measured without size limits so DesiredSize is the natural size of the
                    // shape.
                    _measureBorder.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    presentSize = tb.DesiredSize;
                    _measureBorder.Child = null;

                    // Put back into the presenter once measuring is done.
                    presenter.Content = tb;
                }
                else
                {
                    tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    presentSize = tb.DesiredSize;
                }

                // The height of the mark is used for alignment because it lies along the radius.
                double offsetDelta = Context.Gauge.GetAlignedOffset(this.CalculatedLocation, presentSize.Height, this.Alignment, this.AlignmentOffset);
                tg.Children[1] = context.Gauge.GetTransform(value, offsetDelta, true);
                // Negative left and top margins of half the size, with matching positive right and
                // bottom ones, centre the element on its anchor point. For a 4x12 mark the margin
                // is (-2,-6,2,6).
                tb.Margin = new Thickness(-presentSize.Width / 2, -presentSize.Height / 2, presentSize.Width / 2, presentSize.Height / 2);
            }
        }
        #endregion

        /// <summary>
        /// One border is reused for measuring shapes; it is kept off-screen and emptied after each
        /// use.
        /// </summary>
        private Border _measureBorder = new Border();


        /// <summary>
        /// Picks a default by the order of this mark among marks that have no Template: the first
        /// gets the big template, the second the middle one, and every later one the small one. If
        /// this mark has its own Template, null is returned.
        /// </summary>
        protected virtual DataTemplate OnDetectMarkTemplate()
        {
            DataTemplate res = null;

            // Context must be set here; ShowVisual only calls this method when the gauge is
            // reachable.
            var marks = this.Context.Gauge.Decorators.OfType<C1GaugeMark>().Where(m => m.Template == null).ToList();
            if (marks.Contains(this))
            {
                // The Count check is redundant, because the list holds this mark.
                if (marks.Count > 0 && marks[0] == this)
                {
                    res = this.Context.Gauge.DefaultBigMarkTemplate;
                }
                else if (marks.Count > 1 && marks[1] == this)
                {
                    res = this.Context.Gauge.DefaultMiddleMarkTemplate;
                }
                else
                {
                    res = this.Context.Gauge.DefaultSmallMarkTemplate;
                }
            }

            return res;
        }

        #region Dependency properties
        /// <summary>
        /// Identifies the <see cref="Template"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TemplateProperty =
            DependencyProperty.Register("Template", typeof(DataTemplate), typeof(C1GaugeMark), new PropertyMetadata(null, OnTemplatePropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="DataTemplate"/> that defines the appearance of the decorator.
        /// </summary>
        public DataTemplate Template
        {
            get { return (DataTemplate)GetValue(TemplateProperty); }
            set { SetValue(TemplateProperty, value); }
        }

        private static void OnTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeMark ctl = d as C1GaugeMark;

            DataTemplate oldValue = (DataTemplate)e.OldValue;

            ctl.OnTemplateChanged(oldValue);
        }



        /// <summary>
        /// Identifies the <see cref="Interval"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty =
            DependencyProperty.Register("Interval", typeof(double), typeof(C1GaugeMark), new PropertyMetadata(0.0, OnIntervalPropertyChanged));

        /// <summary>
        /// Specifies the distance between displayed marks.
        /// </summary>
        public double Interval
        {
            get { return (double)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        private static void OnIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeMark ctl = d as C1GaugeMark;

            double oldValue = (double)e.OldValue;

            ctl.OnIntervalChanged(oldValue);
        }



        /// <summary>
        /// Identifies the <see cref="Alignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlignmentProperty =
            DependencyProperty.Register("Alignment", typeof(C1GaugeAlignment), typeof(C1GaugeMark), new PropertyMetadata(C1GaugeAlignment.Center, OnAlignmentPropertyChanged));

        /// <summary>
        /// Gets or sets a value that determines the position of the decorator on the parent <see cref="C1GaugeDecoratorPanel" />.  See <see cref="C1GaugeAlignment" />.
        /// </summary>
        public C1GaugeAlignment Alignment
        {
            get { return (C1GaugeAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        private static void OnAlignmentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeMark ctl = d as C1GaugeMark;

            C1GaugeAlignment oldValue = (C1GaugeAlignment)e.OldValue;

            ctl.OnAlignmentChanged(oldValue);
        }



        /// <summary>
        /// Identifies the <see cref="AlignmentOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlignmentOffsetProperty =
            DependencyProperty.Register("AlignmentOffset", typeof(double), typeof(C1GaugeMark), new PropertyMetadata(0.0, OnAlignmentOffsetPropertyChanged));

        /// <summary>
        /// Gets or sets a value that determines the offset distance of the decorator from the containing<see cref="C1GaugeDecoratorPanel" />.
        /// </summary>
        public double AlignmentOffset
        {
            get { return (double)GetValue(AlignmentOffsetProperty); }
            set { SetValue(AlignmentOffsetProperty, value); }
        }

        private static void OnAlignmentOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeMark ctl = d as C1GaugeMark;

            double oldValue = (double)e.OldValue;

            ctl.OnAlignmentOffsetChanged(oldValue);
        }
        #endregion
    }
}
