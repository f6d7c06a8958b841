/*
 * Draws a band on the gauge between two values as one Path and raises ValueEnter and ValueLeave as
 * the gauge value crosses into or out of that band. Each property change calls UpdateLayout with a
 * reason. UpdateCalculatedValues turns the NaN defaults into concrete widths and locations, and
 * can replace one end with the gauge value. UpdateLayout then clamps the value span to the gauge's
 * Minimum and Maximum and asks the gauge for the geometry. OnContextChanged moves the ValueChanged
 * subscription and the Path from the old drawing context to the new one.
 */
using System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Gauge
{
    public class C1GaugeRange : C1GaugeDecorator
    {
        /// <summary>
        /// Defaults to None, which keeps both ends as the base class calculates them. From or To
        /// makes that end follow the gauge's current Value, and the range is then redrawn on every
        /// gauge value change.
        /// </summary>
        public static readonly DependencyProperty ValueBindingProperty =
            DependencyProperty.Register("ValueBinding", typeof(RangeValueBinding), typeof(C1GaugeRange),
                                        new PropertyMetadata(RangeValueBinding.None,
                                                             OnValueBindingPropertyChanged));

        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(C1GaugeRange), new PropertyMetadata(0.1, OnWidthPropertyChanged));

        /// <summary>
        /// NaN means "use Width" for the start width. A NaN EndWidth copies the resolved start
        /// width, so the band has a constant width unless EndWidth is set.
        /// </summary>
        public static readonly DependencyProperty StartWidthProperty =
            DependencyProperty.Register("StartWidth", typeof(double), typeof(C1GaugeRange), new PropertyMetadata(double.NaN, OnStartWidthPropertyChanged));

        public static readonly DependencyProperty EndWidthProperty =
        DependencyProperty.Register("EndWidth", typeof(double), typeof(C1GaugeRange), new PropertyMetadata(double.NaN, OnEndWidthPropertyChanged));
        
        /// <summary>
        /// Both brushes default to transparent, so a range with neither Fill nor Stroke set is
        /// still laid out but shows nothing.
        /// </summary>
        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register("Fill", typeof(Brush), typeof(C1GaugeRange), new PropertyMetadata(new SolidColorBrush(Colors.Transparent), OnFillPropertyChanged));

        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register("Stroke", typeof(Brush), typeof(C1GaugeRange), new PropertyMetadata(new SolidColorBrush(Colors.Transparent), OnStrokePropertyChanged));

        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register("StrokeThickness", typeof(double), typeof(C1GaugeRange), new PropertyMetadata(0.0, OnStrokeThicknessPropertyChanged));

        /// <summary>
        /// A NaN StartLocation falls back to the base class's CalculatedLocation. A NaN EndLocation
        /// copies the resolved start location.
        /// </summary>
        public static readonly DependencyProperty StartLocationProperty =
            DependencyProperty.Register("StartLocation", typeof(double), typeof(C1GaugeRange), new PropertyMetadata(double.NaN, OnStartLocationPropertyChanged));

        public static readonly DependencyProperty EndLocationProperty =
DependencyProperty.Register("EndLocation", typeof(double), typeof(C1GaugeRange), new PropertyMetadata(double.NaN, OnEndLocationPropertyChanged));
        /// <summary>
        /// Created on the first UpdateLayout that has a Context, and added to that context. It is
        /// removed and set to null when the context changes, so the next layout creates a fresh
        /// Path in the new context.
        /// </summary>
        private Path _drawing;
        /// <summary>
        /// Whether the gauge value was inside the range at the last value change. It starts false,
        /// so the first value change that lands inside the range raises ValueEnter.
        /// </summary>
        private bool _in;

        public event EventHandler ValueEnter;
        public event EventHandler ValueLeave;

        /// <summary>
        /// Start and end width, both locations and ValueBinding report DefinitionChanged. Width,
        /// Fill, Stroke and StrokeThickness report AppearanceChanged. Either way UpdateLayout
        /// rebuilds the whole Path, and only the reason passed to the base class differs.
        /// </summary>
        private void OnStartWidthChanged(double oldValue)
        {
            UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnEndWidthChanged(double oldValue)
        {
            UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnWidthChanged(double oldValue)
        {
            UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnStrokeChanged(Brush oldValue)
        {
            UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnStrokeThicknessChanged(double oldValue)
        {
            UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnFillChanged(Brush oldValue)
        {
            UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnValueBindingChanged(RangeValueBinding oldValue)
        {
            UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnEndLocationChanged(double oldValue)
        {
            UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnStartLocationChanged(double oldValue)
        {
            UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        /// <summary>
        /// These are the resolved values that UpdateLayout hands to GetGeometry. Only
        /// UpdateCalculatedValues writes them.
        /// </summary>
        protected double CalculatedStartWidth { get; set; }
        protected double CalculatedEndWidth { get; set; }
        protected double CalculatedStartLocation { get; set; }
        protected double CalculatedEndLocation { get; set; }

        /// <summary>
        /// Runs the base calculation first, because its CalculatedFrom, CalculatedTo and
        /// CalculatedLocation are read or overwritten here.
        /// </summary>
        protected override void UpdateCalculatedValues()
        {
            base.UpdateCalculatedValues();

            // Under a From or To binding, a NaN gauge value becomes 0.0. For example, with To
            // bound and Value = NaN, the band runs from CalculatedFrom to 0.
            if (ValueBinding == RangeValueBinding.From)
                CalculatedFrom = double.IsNaN(Context.Gauge.Value) ? 0.0 : Context.Gauge.Value;

            if (ValueBinding == RangeValueBinding.To)
                CalculatedTo = double.IsNaN(Context.Gauge.Value) ? 0.0 : Context.Gauge.Value;

            // Negative widths clamp to 0. Example: StartWidth NaN, Width 0.1 and EndWidth 0.3 give
            // 0.1 and 0.3. With StartWidth -0.2 and EndWidth NaN, both widths become 0.
            CalculatedStartWidth = double.IsNaN(StartWidth)
                                       ? double.IsNaN(Width) ? 0.0 : Math.Max(Width, 0.0)
                                       : Math.Max(StartWidth, 0.0);
            CalculatedEndWidth = double.IsNaN(EndWidth)
                                       ? CalculatedStartWidth
                                       : Math.Max(EndWidth, 0.0);
            // Only explicit locations go through ToSafeLocation. An inherited CalculatedLocation
            // is used as it is.
            CalculatedStartLocation = double.IsNaN(StartLocation)
                                          ? CalculatedLocation
                                          : ToSafeLocation(StartLocation);
            CalculatedEndLocation = double.IsNaN(EndLocation)
                                        ? CalculatedStartLocation
                                        : ToSafeLocation(EndLocation);
        }

        /// <summary>
        /// Does nothing while IsInternalSetting is set or when there is no Context. Data is cleared
        /// before the shape is rebuilt, so a range whose ends are equal shows no shape while
        /// keeping its brushes.
        /// </summary>
        protected internal override void UpdateLayout(UpdateLayoutReason reason)
        {
            if (IsInternalSetting) return;

            base.UpdateLayout(reason);

            if (Context == null) return;

            if (_drawing == null)
            {
                _drawing = new Path { Tag = this };

                Context.AddElement(_drawing);
            }

            _drawing.Opacity = Opacity;
            _drawing.Visibility = Visibility;
            _drawing.Fill = Fill;
            _drawing.Stroke = Stroke;
            _drawing.StrokeThickness = StrokeThickness;
            _drawing.Data = null;

            // Puts the lower value first, then clamps to the gauge scale. Example: Minimum 0,
            // Maximum 100, CalculatedFrom 120 and CalculatedTo 40 give from 40 and to 100.
            if (CalculatedFrom != CalculatedTo)
            {
                double to;
                double from;
                if (CalculatedTo > CalculatedFrom)
                {
                    from = Math.Max(Context.Gauge.Minimum, CalculatedFrom);
                    to = Math.Min(Context.Gauge.Maximum, CalculatedTo);
                }
                else
                {
                    from = Math.Max(Context.Gauge.Minimum, CalculatedTo);
                    to = Math.Min(Context.Gauge.Maximum, CalculatedFrom);
                }
                _drawing.Data = Context.Gauge.GetGeometry(from, to, CalculatedStartLocation,
                                                          CalculatedEndLocation,
                                                          CalculatedStartWidth, CalculatedEndWidth);
            }
        }

        /// <summary>
        /// Unsubscribes from the old gauge first, so a range moved between gauges reacts only to
        /// the current one.
        /// </summary>
        protected override void OnContextChanged(GaugeDrawingContext oldValue)
        {
            base.OnContextChanged(oldValue);
            if (oldValue != null)
            {
                oldValue.Gauge.ValueChanged -= Gauge_ValueChanged;

                if (_drawing != null)
                {
                    oldValue.RemoveElement(_drawing);
                    _drawing = null;
                }
            }

            if (Context != null)
            {
                Context.Gauge.ValueChanged += Gauge_ValueChanged;
            }
        }

        /// <summary>
        /// Re-evaluates membership on each gauge value change, whichever order the ends are in.
        /// Inside means from ≤ Value ≤ to, ends included. Events fire only on a transition.
        /// </summary>
        private void Gauge_ValueChanged(object sender, PropertyChangedEventArgs<double> e)
        {
            if (ValueBinding != RangeValueBinding.None)
            {
                UpdateLayout(UpdateLayoutReason.AppearanceChanged);
            }

            // Example: from 20, to 80 and _in false. A value of 50 sets _in and raises ValueEnter.
            // A later value of 90 exceeds 80, so ValueLeave is raised. When from equals to,
            // neither branch matches, so no event fires.
            var to = CalculatedTo;
            var from = CalculatedFrom;

            if (_in)
            {
                if (to > from && (Context.Gauge.Value < @from || to < Context.Gauge.Value) ||
                    @from > to && ((Context.Gauge.Value > @from || to > Context.Gauge.Value)))
                {
                    _in = false;
                    if (ValueLeave != null) ValueLeave(this, new EventArgs());
                    return;
                }
            }
            else
            {
                if (to > from && @from <= Context.Gauge.Value && Context.Gauge.Value <= to ||
                    @from > to && @from >= Context.Gauge.Value && Context.Gauge.Value >= to)
                {
                    _in = true;
                    if (ValueEnter != null) ValueEnter(this, new EventArgs());
                }
            }


        }

        public RangeValueBinding ValueBinding
        {
            get { return (RangeValueBinding)GetValue(ValueBindingProperty); }
            set { SetValue(ValueBindingProperty, value); }
        }

        /// <summary>
        /// Each static callback casts the owner to C1GaugeRange and forwards the old value to the
        /// matching instance handler. Every handler ignores that value and only triggers a layout.
        /// </summary>
        private static void OnValueBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugeRange;
            var t1 = (RangeValueBinding)e.OldValue;
            target.OnValueBindingChanged(t1);
        }

        /// <summary>
        /// The fallback start width when StartWidth is NaN. Through that, it is also the end width
        /// when EndWidth is NaN as well.
        /// </summary>
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        private static void OnWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugeRange;
            var t1 = (double) e.OldValue;
            target.OnWidthChanged(t1);
        }

        public double StartWidth
        {
            get { return (double) GetValue(StartWidthProperty); }
            set { SetValue(StartWidthProperty, value); }
        }

        private static void OnStartWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugeRange;
            var t1 = (double) e.OldValue;
            target.OnStartWidthChanged(t1);
        }

        public double EndWidth
        {
            get { return (double)GetValue(EndWidthProperty); }
            set { SetValue(EndWidthProperty, value); }
        }

        private static void OnEndWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugeRange;
            var t1 = (double)e.OldValue;
            target.OnEndWidthChanged(t1);
        }

        public Brush Fill
        {
            get { return (Brush) GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        private static void OnFillPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugeRange;
            var t1 = (Brush) e.OldValue;
            target.OnFillChanged(t1);
        }

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        private static void OnStrokePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugeRange;
            var t1 = (Brush)e.OldValue;
            target.OnStrokeChanged(t1);
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        private static void OnStrokeThicknessPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugeRange;
            var t1 = (double)e.OldValue;
            target.OnStrokeThicknessChanged(t1);
        }

        public double StartLocation
        {
            get { return (double) GetValue(StartLocationProperty); }
            set { SetValue(StartLocationProperty, value); }
        }

        private static void OnStartLocationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugeRange;
            var t1 = (double)e.OldValue;
            target.OnStartLocationChanged(t1);
        }

        public double EndLocation
        {
            get { return (double)GetValue(EndLocationProperty); }
            set { SetValue(EndLocationProperty, value); }
        }

        private static void OnEndLocationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugeRange;
            var t1 = (double)e.OldValue;
            target.OnEndLocationChanged(t1);
        }
    }
}
