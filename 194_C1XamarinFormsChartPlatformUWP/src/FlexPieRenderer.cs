/*
 * Creates a native UWP FlexPie for a Xamarin.Forms FlexPie and keeps the two in step.
 * InitializeBaseElement binds the pie's own properties to the native control and hands the shared
 * chart setup to a FlexChartBaseRenderer. It then converts the data label and subscribes to
 * changes on the label, its Style and its BorderStyle, so each later edit is copied across. When
 * the label has a ContentTemplate, Xamarin.Forms views prepared by the base renderer are matched
 * to points by index as the native labels load. FinalizeBaseElement removes the same handlers,
 * using the elements saved during initialization.
 */
using Xamarin.Forms.Platform.UWP;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.UWP.Chart;
using C1.UWP.Chart.Finance;
using Xamarin.Forms;
using C1.UWP.Core;
using Color = Xamarin.Forms.Color;
using Windows.UI;
using Windows.UI.Xaml.Media;
using C1.Xamarin.Forms.Core.Platform.UWP;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    /// <summary>
    /// Renders <see cref="FlexPie"/> imlementation in UWP.
    /// </summary>
    public class FlexPieRenderer : C1ViewRenderer<FlexPie, C1.UWP.Chart.FlexPie>
    {
        /// <summary>
        /// Shared chart logic is delegated here; its label caches are also read by this renderer.
        /// </summary>
        FlexChartBaseRenderer baseRenderer = new FlexChartBaseRenderer();
        private FlexPie xFlexPie;
        private C1.UWP.Chart.FlexPie nFlexPie;

        /// <summary>
        /// Xamarin.Forms label views keyed by "pieDataLabel" plus point index; filled by the base
        /// renderer, read in OnPieDataLabelsLoading.
        /// </summary>
        private Dictionary<string, global::Xamarin.Forms.View> _XFlabelViewCache;
        private Dictionary<string, Windows.UI.Xaml.FrameworkElement> _labelViewCache;
        /// <summary>
        /// Key of the most recently loaded label, rebuilt for each point as it loads.
        /// </summary>
        private string labelKey;

        /// <summary>
        /// Initializes renderer.
        /// </summary>
        public static new void Init()
        {
            C1.Xamarin.Forms.Core.Platform.UWP.C1CoreRenderer.Init();
        }

        /// <summary>
        /// Creates native <see cref="C1.UWP.Chart.FlexPie"/> chart.
        /// </summary>
        /// <returns>An instance of <see cref="C1.UWP.Chart.FlexPie"/>.</returns>
        protected override C1.UWP.Chart.FlexPie CreateNativeElement()
        {
            // These fields take the base renderer's dictionary references at this moment. Entries
            // it adds later are visible here. OnPieDataLabelsLoading depends on this step having
            // run first.
            _XFlabelViewCache = baseRenderer._XFlabelViewCache;
            _labelViewCache = baseRenderer._labelViewCache;

            return new C1.UWP.Chart.FlexPie();
        }

        /// <summary>
        /// Initializes chart.
        /// </summary>
        protected override void InitializeNativeElement()
        {
            InitializeBaseElement(NElement, XElement);
        }

        /// <summary>
        /// Takes the elements as arguments so that SunburstRenderer can reuse this setup with its
        /// own native and Xamarin.Forms controls.
        /// </summary>
        internal void InitializeBaseElement(C1.UWP.Chart.FlexPie NElement, FlexPie XElement)
        {
            // Saved so that FinalizeNativeElement and the label change handlers can reach both
            // controls later.
            xFlexPie = XElement;
            nFlexPie = NElement;

            // Binding name
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.BindingNameProperty, XElement, x => x.BindingName);

            // The base renderer sets up the shared chart properties before the pie-specific data
            // label and bindings are applied.
            baseRenderer.InitializeBaseElement(NElement, XElement);

            // Initializing FlexPieDataLabel
            InitFlexPieDataLabel(NElement, XElement);

            // Binding properties
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.ReversedProperty, XElement, x => x.Reversed);
            // These pie geometry values pass through unchanged. SelectedItemPosition below is the
            // only one here that needs a converter to the native enum.
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.OffsetProperty, XElement, x => x.Offset);
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.InnerRadiusProperty, XElement, x => x.InnerRadius);
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.StartAngleProperty, XElement, x => x.StartAngle);
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.SliceBorderWidthProperty, XElement, x => x.SliceBorderWidth);
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.SelectedItemOffsetProperty, XElement, x => x.SelectedItemOffset);
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.SelectedItemPositionProperty, XElement, x => x.SelectedItemPosition, new
                DelegateConverter(value => XFlexChart.ToNative((ChartPositionType)value)));

            // For animation
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.TranslationXProperty, XElement, x => x.TranslationX, mode: Windows.UI.Xaml.Data.BindingMode.TwoWay);
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.TranslationYProperty, XElement, x => x.TranslationY, mode: Windows.UI.Xaml.Data.BindingMode.TwoWay);
            NElement.SetBinding<FlexPie>(C1.UWP.Chart.FlexPie.ScaleProperty, XElement, x => x.Scale, mode: Windows.UI.Xaml.Data.BindingMode.TwoWay);

            // Hit tests convert the Xamarin.Forms point to native, run the native HitTest, and
            // wrap the result for the Xamarin.Forms element.
            XElement.HitTestAction = point => XHitTestInfo.FromNative(NElement.HitTest(XFlexChart.ToNative(point)), XElement);

            NElement.SelectionChanged += OnSelectionChanged;
            // Runs after InitFlexPieDataLabel, so the native data label already exists when custom
            // views are attached.
            CreateXFPieCustomDataLabels(NElement, XElement);
        }

        private void CreateXFPieCustomDataLabels(C1.UWP.Chart.FlexPie NElement, FlexPie XElement)
        {
            // Custom label views are used only when both a DataLabel and its ContentTemplate are
            // set. Otherwise the native labels are left alone.
            if (XElement.DataLabel != null && XElement.DataLabel.ContentTemplate != null)
            {
                NElement.DataLabelsLoading += OnPieDataLabelsLoading;

                // A null ItemsSource, or one that is not IEnumerable, reaches the base renderer as
                // null.
                var itemsSource = NElement.ItemsSource as System.Collections.IEnumerable;
                baseRenderer.CreateXFCustomDataLabels(
                   XElement,
                   XElement.DataLabel.ContentTemplate, itemsSource, 0);
            }
        }

        private void OnPieDataLabelsLoading(object sender, C1.UWP.Chart.DataLabelLoadingEventArgs e)
        {
            // Keys match by point index, e.g. the point at index 3 looks up "pieDataLabel3".
            labelKey = "pieDataLabel" + e.DataPoint.PointIndex;

            global::Xamarin.Forms.View element = null;
            // A point with no cached view gets no custom content and keeps its native label.
            if (_XFlabelViewCache.ContainsKey(labelKey))
            {
                element = _XFlabelViewCache[labelKey];
                // The template sees an anonymous object, so its bindings must use the path "Value"
                // to show the point's Y value.
                element.BindingContext = new { Value = e.DataPoint.ValueY };
                baseRenderer.OnDataLabelsLoading(XElement, NElement, e, element, labelKey);
            }
        }

        /// <summary>
        /// Called when finalizing chart with <see cref="C1.UWP.Chart.FlexPie"/>.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            // Uses the elements saved by InitializeBaseElement, so it must not run before
            // initialization.
            FinalizeBaseElement(nFlexPie, xFlexPie);
        }

        internal void FinalizeBaseElement(C1.UWP.Chart.FlexPie NElement, FlexPie XElement)
        {
            baseRenderer.FinalizeBaseElement(NElement, XElement);
            // Removes the three handlers added in InitFlexPieDataLabel, so the Xamarin.Forms label
            // no longer updates this renderer after finalization.
            XElement.DataLabel.PropertyChanged -= OnDataLabelPropertyChanged;
            XElement.DataLabel.Style.PropertyChanged -= DataLabel_Style_PropertyChanged;
            (XElement.DataLabel as DataLabelBase).BorderStyle.PropertyChanged -= DataLabel_BorderStyle_PropertyChanged;
            NElement.SelectionChanged -= OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, System.EventArgs e)
        {
            
        }

        private void InitFlexPieDataLabel(C1.UWP.Chart.FlexPie NPie, FlexPie XPie)
        {
            // With either pie missing, no native label is created and no handlers are attached.
            if (NPie == null || XPie == null) { return; }
            // The native label is built once from the current Xamarin.Forms label. After that,
            // only the subscribed change events keep it current.
            NPie.DataLabel = XDataLabel.ToNative(XPie.DataLabel, NPie);
            XPie.DataLabel.PropertyChanged += OnDataLabelPropertyChanged;
            XPie.DataLabel.Style.PropertyChanged += DataLabel_Style_PropertyChanged;
            (XPie.DataLabel as DataLabelBase).BorderStyle.PropertyChanged += DataLabel_BorderStyle_PropertyChanged;
        }

        private void OnDataLabelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is passed on even if it is not a PieDataLabel, in which case the value is
            // null.
            PieDataLabel xPieDataLabel = sender as PieDataLabel;
            // Only the property named in the event is copied to the native label.
            XDataLabel.PieDataLabelPropertyChanged(nFlexPie.DataLabel, xPieDataLabel, e.PropertyName);
        }

        private void DataLabel_Style_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copies the single changed style property, then invalidates the chart so the label
            // redraws with it.
            XChartStyle.ChartStylePropertyChanged(xFlexPie.DataLabel.Style, nFlexPie.DataLabel.Style, e.PropertyName);
            nFlexPie.Invalidate();
        }

        private void DataLabel_BorderStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Handled the same way as the Style, but for the label's border style.
            XChartStyle.ChartStylePropertyChanged(xFlexPie.DataLabel.BorderStyle, nFlexPie.DataLabel.BorderStyle, e.PropertyName);
            nFlexPie.Invalidate();
        }
    }
}
