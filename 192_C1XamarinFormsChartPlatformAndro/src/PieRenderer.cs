/*
 * Maps Xamarin.Forms FlexPie charts onto native Android FlexPie views. PieRenderer is a generic
 * base that only passes the context through. FlexPieRenderer is registered for FlexPie by the
 * assembly ExportRenderer attribute. On initialization it binds Forms properties to native ones,
 * converting the selected-item position and the dip/pixel translations, copies the data label to
 * the native chart, and wires the selection and data-label events. Finalization removes those
 * bindings and most of the handlers. InitializeBaseElement and FinalizeBaseElement take the
 * element pair as arguments and cache it in fields that the data-label handlers and
 * FinalizeNativeElement read later.
 */
using System;
using System.ComponentModel;
using Android.Content;
using C1.Android.Chart;
using C1.Android.Core;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Chart.FlexPie), typeof(C1.Xamarin.Forms.Chart.Platform.Android.FlexPieRenderer))]

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    /// <summary>
    /// Base PieRenderer class for custom rendering of pie charts
    /// </summary>
    public abstract class PieRenderer<X, N> : ChartBaseRenderer<X, N>
        where X : FlexPie
        where N : C1.Android.Chart.FlexPie
    {
        /// <summary>
        /// Only forwards the context. All setup lives in ChartBaseRenderer and in derived
        /// renderers.
        /// </summary>
        public PieRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Renderer class for rendering FlexPie chart.
    /// </summary>
    public class FlexPieRenderer : PieRenderer<FlexPie, C1.Android.Chart.FlexPie>
    {
        /// <summary>
        /// Set by InitializeBaseElement and null until it runs. FinalizeNativeElement and the style
        /// handlers depend on these fields.
        /// </summary>
        private FlexPie xFlexPie;
        private C1.Android.Chart.FlexPie nFlexPie;

        public FlexPieRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// SunburstRenderer overrides this to create a native sunburst, and the rest of the pie
        /// setup then runs on that object.
        /// </summary>
        protected override C1.Android.Chart.FlexPie CreateNativeElement()
        {
            return new C1.Android.Chart.FlexPie(Context);
        }

        protected override void InitializeNativeElement()
        {
            var NElement = this.NElement;
            var XElement = this.XElement;
            InitializeBaseElement(NElement, XElement);
        }

        internal void InitializeBaseElement(C1.Android.Chart.FlexPie NElement, FlexPie XElement)
        {
            this.xFlexPie = XElement;
            this.nFlexPie = NElement;
            // BindingName is bound before the base initialization. The data label and the
            // pie-specific bindings follow it, so keep that order when adding bindings.
            NElement.SetBinding(C1.Android.Chart.FlexPie.BindingNameProperty, XElement, x => x.BindingName, default(IValueConverter), true, BindingMode.OneWay);
            base.InitializeNativeElement();
            InitFlexPieDataLabel(NElement, XElement);
            NElement.SetBinding(C1.Android.Chart.FlexPie.ReversedProperty, XElement, x => x.Reversed, default(IValueConverter), true, BindingMode.OneWay);
            NElement.SetBinding(C1.Android.Chart.FlexPie.OffsetProperty, XElement, x => x.Offset, default(IValueConverter), true, BindingMode.OneWay);
            NElement.SetBinding(C1.Android.Chart.FlexPie.InnerRadiusProperty, XElement, x => x.InnerRadius, default(IValueConverter), true, BindingMode.OneWay);
            NElement.SetBinding(C1.Android.Chart.FlexPie.StartAngleProperty, XElement, x => x.StartAngle, default(IValueConverter), true, BindingMode.OneWay);
            NElement.SetBinding(C1.Android.Chart.FlexPie.SliceBorderWidthProperty, XElement, x => x.SliceBorderWidth, default(IValueConverter), true, BindingMode.OneWay);
            NElement.SetBinding(C1.Android.Chart.FlexPie.SelectedItemOffsetProperty, XElement, x => x.SelectedItemOffset, default(IValueConverter), true, BindingMode.OneWay);
            // The converter maps the Forms ChartPositionType enum to the native position type, one
            // way.
            NElement.SetBinding(
                C1.Android.Chart.FlexPie.SelectedItemPositionProperty,
                XElement,
                x => x.SelectedItemPosition,
                new DelegateConverter(value => XFlexChart.ToNative((ChartPositionType)value)),
                true,
                BindingMode.OneWay
                );
            // Translation is two-way. Forms dips become native pixels, and native pixel changes
            // flow back as dips: at density 2.0, 10 dips become 20 pixels, and 20 pixels return as
            // 10 dips.
            NElement.SetBinding(
                C1.Android.Chart.FlexPie.TranslationXProperty,
                XElement,
                x => x.TranslationX,
                new DelegateConverter(
                    value => Context.ConvertDipsToPixels((double)value),
                    value => Context.ConvertPixelsToDips((double)value)
                ),
                true,
                BindingMode.TwoWay
            );
            NElement.SetBinding(
                C1.Android.Chart.FlexPie.TranslationYProperty,
                XElement,
                x => x.TranslationY,
                new DelegateConverter(
                    value => Context.ConvertDipsToPixels((double)value),
                    value => Context.ConvertPixelsToDips((double)value)
                ),
                true,
                BindingMode.TwoWay
            );
            // Scale is two-way and unconverted, because a ratio has no unit to convert between
            // dips and pixels.
            NElement.SetBinding(C1.Android.Chart.FlexPie.ScaleProperty, XElement, x => x.Scale, default(IValueConverter), true, BindingMode.TwoWay);
            NElement.SelectionChanged += this.OnSelectionChanged;
            // A content template marks the data label as custom before the custom-label check
            // below reads it.
            if (XElement.DataLabel.ContentTemplate != null)
            {
                XElement.IsCustomDatalabel = true;
            }
            // The loading callback is attached only for custom labels. Plain labels are drawn
            // natively without it.
            if (XElement.DataLabel != null && XElement.HasCustomDataLabel())
            {
                NElement.DataLabelsLoading += OnPieDataLabelsLoading;
            }
        }

        /// <summary>
        /// Relays native selection changes to the Forms element so its own selection logic runs.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            XElement.OnSelectionChanged();
        }

        /// <summary>
        /// Passes the pie's data label to the shared base handler, which builds the custom label
        /// content.
        /// </summary>
        private void OnPieDataLabelsLoading(object sender, C1.Android.Chart.DataLabelLoadingEventArgs e)
        {
            OnChartDataLabelsLoading(sender, e, XElement.DataLabel);
        }

        protected override void FinalizeNativeElement()
        {
            // Uses the fields cached at initialization rather than the current NElement and
            // XElement properties.
            this.FinalizeBaseElement(this.nFlexPie, this.xFlexPie);
        }

        internal void FinalizeBaseElement(C1.Android.Chart.FlexPie NElement, FlexPie XElement)
        {
            // Each removal mirrors a binding made in InitializeBaseElement.
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.BindingNameProperty, XElement, x => x.BindingName);
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.ReversedProperty, XElement, x => x.Reversed);
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.OffsetProperty, XElement, x => x.Offset);
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.InnerRadiusProperty, XElement, x => x.InnerRadius);
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.StartAngleProperty, XElement, x => x.StartAngle);
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.SliceBorderWidthProperty, XElement, x => x.SliceBorderWidth);
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.SelectedItemOffsetProperty, XElement, x => x.SelectedItemOffset);
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.SelectedItemPositionProperty, XElement, x => x.SelectedItemPosition);
            // The two-way bindings are removed with BindingMode.TwoWay, matching the mode they
            // were created with.
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.TranslationXProperty, XElement, x => x.TranslationX, BindingMode.TwoWay);
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.TranslationYProperty, XElement, x => x.TranslationY, BindingMode.TwoWay);
            NElement.RemoveBinding(C1.Android.Chart.FlexPie.ScaleProperty, XElement, x => x.Scale, BindingMode.TwoWay);
            base.FinalizeBaseElement(NElement, XElement);
            NElement.SelectionChanged -= this.OnSelectionChanged;
            // The DataLabel, Style and BorderStyle handlers are detached here. The
            // DataLabelsLoading handler stays attached.
            XElement.DataLabel.PropertyChanged -= OnDataLabelPropertyChanged;
            XElement.DataLabel.Style.PropertyChanged -= DataLabel_Style_PropertyChanged;
            XElement.DataLabel.BorderStyle.PropertyChanged -= DataLabel_BorderStyle_PropertyChanged;
        }

        /// <summary>
        /// With either element null, nothing is copied or subscribed, so the handlers below never
        /// fire.
        /// </summary>
        private void InitFlexPieDataLabel(C1.Android.Chart.FlexPie NPie, FlexPie XPie)
        {
            if (NPie == null || XPie == null)
            {
                return;
            }
            // Replaces the native chart's data label with a fresh native copy of the Forms label.
            NPie.DataLabel = XDataLabel.ToNative(XPie.DataLabel, NPie);
            XPie.DataLabel.PropertyChanged += OnDataLabelPropertyChanged;
            XPie.DataLabel.Style.PropertyChanged += DataLabel_Style_PropertyChanged;
            XPie.DataLabel.BorderStyle.PropertyChanged += DataLabel_BorderStyle_PropertyChanged;
        }

        /// <summary>
        /// Forwards only the changed property's name, so just that setting is copied onto the
        /// native label.
        /// </summary>
        private void OnDataLabelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PieDataLabel xDataLabel = sender as PieDataLabel;
            XDataLabel.PieDataLabelPropertyChanged(this.nFlexPie.DataLabel, xDataLabel, e.PropertyName);
        }

        /// <summary>
        /// Reads the style through the cached xFlexPie rather than the sender. The copied property
        /// then needs Invalidate before it shows on screen.
        /// </summary>
        private void DataLabel_Style_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ChartStyle xDataLabelStyle = sender as ChartStyle;
            XChartStyle.ChartStylePropertyChanged(xFlexPie.DataLabel.Style, nFlexPie.DataLabel.Style, e.PropertyName);
            nFlexPie.Invalidate();
        }

        /// <summary>
        /// Same flow as the style handler, applied to the label's border style.
        /// </summary>
        private void DataLabel_BorderStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ChartStyle xDataLabelStyle = sender as ChartStyle;
            XChartStyle.ChartStylePropertyChanged(xFlexPie.DataLabel.BorderStyle, nFlexPie.DataLabel.BorderStyle, e.PropertyName);
            nFlexPie.Invalidate();
        }
    }
}
