/*
 * Connects a Xamarin.Forms pie chart to the iOS native pie control. It creates the native control
 * and binds the pie-specific properties from the Forms element onto it. Shared chart wiring is
 * handed to a FlexChartBaseRenderer instance, whose data-label view caches this class also reads.
 * Initialization binds properties, runs the base setup, converts the data label and subscribes to
 * its changes, installs the hit-test delegate, and creates template-based labels when a template
 * exists. Finalization removes those bindings and subscriptions. Data-label style edits are pushed
 * to the native label and force a redraw.
 */
using C1.Xamarin.Forms.Core.Platform.iOS;
using C1.iOS.Chart;
using C1.iOS.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Point = Xamarin.Forms.Point;
using Size = Xamarin.Forms.Size;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Chart.FlexPie), typeof(C1.Xamarin.Forms.Chart.Platform.iOS.FlexPieRenderer))]
namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
    /// <summary>Renderer for <see cref="FlexPie"/> control.</summary>
    public class FlexPieRenderer : C1ViewRenderer<FlexPie, C1.iOS.Chart.FlexPie>
    {
        /// <summary>
        /// Stored by InitializeBaseElement so that event handlers and FinalizeNativeElement can
        /// reach the Forms element without parameters.
        /// </summary>
        FlexPie xFlexPie;
        C1.iOS.Chart.FlexPie nFlexPie;
        /// <summary>
        /// One base renderer per pie renderer; it does the wiring common to all charts and owns the
        /// label caches.
        /// </summary>
        FlexChartBaseRenderer baseRenderer = new FlexChartBaseRenderer();
        /// <summary>
        /// Refers to the base renderer's dictionary taken in CreateNativeElement, so entries the
        /// base renderer adds are visible here.
        /// </summary>
        Dictionary<string, View> _XFlabelViewCache;
        Dictionary<string, UIKit.UIView> _labelViewCache;
        /// <summary>
        /// Overwritten on every label-loading event; it only holds the key of the most recent data
        /// point.
        /// </summary>
        string labelKey;
        #region Static Constructors

        /// <summary>Method to intialize the <see cref="FlexPie"/> control. </summary>
        public static void Init()
        {
            C1CoreRenderer.Init();
        }
        #endregion Static Constructors

        #region Overrides

        /// <summary>Method to create C1 platform implementation FlexPie control.</summary>
        /// <returns>C1.iOS.Chart.FlexPie</returns>
        protected override C1.iOS.Chart.FlexPie CreateNativeElement()
        {
            // Both caches are taken before the native control is built, so they are set before any
            // label-loading event can read them.
            _XFlabelViewCache = baseRenderer._XFlabelViewCache;
            _labelViewCache = baseRenderer._labelViewCache;
            return new C1.iOS.Chart.FlexPie();
        }

        /// <summary>Method to intialize C1 platform implementation FlexPie control.</summary>
        protected override void InitializeNativeElement()
        {
            InitializeBaseElement(NElement, XElement);
        }

        /// <summary>
        /// Takes both elements explicitly instead of reading NElement and XElement.
        /// </summary>
        internal void InitializeBaseElement(C1.iOS.Chart.FlexPie NElement, FlexPie XElement)
        {
            xFlexPie = XElement;
            nFlexPie = NElement;

            NElement.SetBinding(C1.iOS.Chart.FlexPie.BindingNameProperty, XElement, x => x.BindingName);

            // The base setup runs before the data label is converted and before the pie-only
            // properties are bound below.
            baseRenderer.InitializeBaseElement(NElement, XElement);

            InitFlexPieDataLabel(NElement, XElement);

            NElement.SetBinding(C1.iOS.Chart.FlexPie.ReversedProperty, XElement, x=>x.Reversed);
            NElement.SetBinding(C1.iOS.Chart.FlexPie.OffsetProperty, XElement, x=>x.Offset);
            NElement.SetBinding(C1.iOS.Chart.FlexPie.InnerRadiusProperty, XElement, x=>x.InnerRadius);
            NElement.SetBinding(C1.iOS.Chart.FlexPie.StartAngleProperty, XElement, x=>x.StartAngle);
            NElement.SetBinding(C1.iOS.Chart.FlexPie.SliceBorderWidthProperty, XElement, x=>x.SliceBorderWidth);
            NElement.SetBinding(C1.iOS.Chart.FlexPie.SelectedItemOffsetProperty, XElement, x=>x.SelectedItemOffset);
            // The Forms ChartPositionType is converted to the native enum on each transfer,
            // because the two types differ.
            NElement.SetBinding(C1.iOS.Chart.FlexPie.SelectedItemPositionProperty, XElement, x=>x.SelectedItemPosition, new DelegateConverter(value => XFlexChart.ToNative((ChartPositionType)value)));
            // These three bindings are two-way, so pan and zoom done on the native chart are
            // written back to the Forms element.
            NElement.SetBinding(C1.iOS.Chart.FlexPie.TranslationXProperty, XElement, x=>x.TranslationX, null, true, C1.iOS.Core.BindingMode.TwoWay);
            NElement.SetBinding(C1.iOS.Chart.FlexPie.TranslationYProperty, XElement, x=>x.TranslationY, null, true, C1.iOS.Core.BindingMode.TwoWay);
            NElement.SetBinding(C1.iOS.Chart.FlexPie.ScaleProperty, XElement, x=>x.Scale , null, true, C1.iOS.Core.BindingMode.TwoWay);


            // one way converter =>  xamarin.forms typed delegate

            XElement.HitTestAction = (point) =>
            {
                // The Forms point is converted to native coordinates, hit-tested by the native
                // chart, and the result is wrapped back into a Forms hit-test object.
                return XHitTestInfo.FromNative(NElement.HitTest(XFlexChart.ToNative(point)), XElement);
            };

            NElement.SelectionChanged += OnSelectionChanged;
            // Runs last, so the data label has already been converted to native by
            // InitFlexPieDataLabel.
            CreateXFPieCustomDataLabels(NElement, XElement);
        }

        void CreateXFPieCustomDataLabels(C1.iOS.Chart.FlexPie NElement, FlexPie XElement)
        {
            // Without both a data label and a content template, nothing is subscribed and native
            // labels are left as they are.
            if (XElement.DataLabel != null && XElement.DataLabel.ContentTemplate != null)
            {
                NElement.DataLabelsLoading += OnPieDataLabelsLoading;
                // The as-cast yields null when the native ItemsSource is not enumerable.
                var source = NElement.ItemsSource as IEnumerable;
                baseRenderer.CreateXFCustomDataLabels(XElement, XElement.DataLabel.ContentTemplate, source, 0);
            }
        }

        void OnPieDataLabelsLoading(object sender, C1.iOS.Chart.DataLabelLoadingEventArgs e)
        {
            // The key is built from the point index; for example, PointIndex 3 gives
            // "pieDataLabel3".
            labelKey = "pieDataLabel" + e.DataPoint.PointIndex;
            View view = null;
            // Only points with a cached view under that exact key are customized; other points are
            // not handled here.
            if (_XFlabelViewCache.ContainsKey(labelKey))
            {
                view = _XFlabelViewCache[labelKey];
                // The anonymous object exposes YValue, so template bindings to YValue receive this
                // slice's value.
                view.BindingContext = new { YValue = e.DataPoint.ValueY };
                baseRenderer.OnDataLabelsLoading(XElement, NElement, e, view, labelKey);
            }
        }

        /// <summary>Method to call when the C1 platform implementation control needs to be disposed.</summary>
        protected override void FinalizeNativeElement()
        {
            // Uses the fields stored during initialization, so InitializeBaseElement must have run
            // first.
            FinalizeBaseElement(nFlexPie, xFlexPie);
        }

        internal void FinalizeBaseElement(C1.iOS.Chart.FlexPie NElement, FlexPie XElement)
        {
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.BindingNameProperty, XElement, x => x.BindingName);
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.ReversedProperty, XElement, x => x.Reversed);
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.OffsetProperty, XElement, x => x.Offset);
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.InnerRadiusProperty, XElement, x => x.InnerRadius);
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.StartAngleProperty, XElement, x => x.StartAngle);
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.SliceBorderWidthProperty, XElement, x => x.SliceBorderWidth);
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.SelectedItemOffsetProperty, XElement, x => x.SelectedItemOffset);
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.SelectedItemPositionProperty, XElement, x => x.SelectedItemPosition, new DelegateConverter(value => XFlexChart.ToNative((ChartPositionType)value)));
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.TranslationXProperty, XElement, x => x.TranslationX, null, true, C1.iOS.Core.BindingMode.TwoWay);
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.TranslationYProperty, XElement, x => x.TranslationY, null, true, C1.iOS.Core.BindingMode.TwoWay);
            NElement.RemoveBinding(C1.iOS.Chart.FlexPie.ScaleProperty, XElement, x => x.Scale, null, true, C1.iOS.Core.BindingMode.TwoWay);
            baseRenderer.FinalizeBaseElement(NElement,XElement);
            // These three unsubscriptions match the subscriptions made in InitFlexPieDataLabel.
            XElement.DataLabel.PropertyChanged -= OnDataLabelPropertyChanged;
            XElement.DataLabel.Style.PropertyChanged -= DataLabel_Style_PropertyChanged;
            XElement.DataLabel.BorderStyle.PropertyChanged -= DataLabel_BorderStyle_PropertyChanged;
            NElement.SelectionChanged -= OnSelectionChanged;
        }

        void OnSelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Method to convert XamarinDataLabel to NativeDataLabel.
        /// </summary>
        /// <param name="NPie">Platform implementation of pie chart control.</param>
        /// <param name="XPie">Xamarin.Forms implementation of pie chart control.</param>
        void InitFlexPieDataLabel(C1.iOS.Chart.FlexPie NPie, FlexPie XPie)
        {

            // If either chart is null, the method returns without converting the label or
            // subscribing.
            if (NPie == null || XPie == null)
            {
                return;
            }

            // The native data label is built from the Forms one and attached to the native chart
            // before any change handlers are hooked up.
            NPie.DataLabel = XPie.DataLabel.ToNative(NPie);
            XPie.DataLabel.PropertyChanged += OnDataLabelPropertyChanged;
            XPie.DataLabel.Style.PropertyChanged += DataLabel_Style_PropertyChanged;
            XPie.DataLabel.BorderStyle.PropertyChanged += DataLabel_BorderStyle_PropertyChanged;
        }

        void OnDataLabelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The as-cast gives null if the sender is not a PieDataLabel.
            var dataLabel = sender as PieDataLabel;

            // Only the property named in the event is copied to the native data label.
            XDataLabel.PieDataLabelPropertyChanged(nFlexPie.DataLabel, dataLabel, e.PropertyName);
        }
        #region DataLabel Style Property Changed handlers

        void DataLabel_Style_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copies only the changed style property to the native style.
            XChartStyle.ChartStylePropertyChanged(xFlexPie.DataLabel.Style, nFlexPie.DataLabel.Style, e.PropertyName);
            // Invalidate redraws the chart so that the style change shows.
            nFlexPie.Invalidate();
        }

        void DataLabel_BorderStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            XChartStyle.ChartStylePropertyChanged(xFlexPie.DataLabel.BorderStyle, nFlexPie.DataLabel.BorderStyle, e.PropertyName);
            nFlexPie.Invalidate();
        }

        #endregion

        #endregion Overrides
    }

}
