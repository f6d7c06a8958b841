/*
 * Renders the Xamarin.Forms C1TreeMap with a native Android C1TreeMap. Initialization runs the
 * shared chart setup, copies the data label to native and subscribes to its changes, and binds the
 * tree-map properties from Forms to native. It also hands the native DrillDown and DrillUp methods
 * to the Forms element as actions, so Forms code can drill the native map. Native selection
 * changes are relayed back to the Forms element. Finalization runs the shared teardown and then
 * detaches the label and selection handlers.
 */
using System;
using System.ComponentModel;
using Android.Content;
using C1.Android.Chart;
using C1.Android.Core;
using Xamarin.Forms.Platform.Android;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Chart.C1TreeMap), typeof(C1.Xamarin.Forms.Chart.Platform.Android.TreeMapRenderer))]

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    /// <summary>
    /// Renderer class for rendering TreeMap chart.
    /// </summary>
    public class TreeMapRenderer : ChartBaseRenderer<C1TreeMap, C1.Android.Chart.C1TreeMap>
    {
        /// <summary>
        /// Hides the base Init with new and only runs the core renderer initialization.
        /// </summary>
        public new static void Init()
        {
            C1.Xamarin.Forms.Core.Platform.Android.C1CoreRenderer.Init();
        }

        public TreeMapRenderer(Context context) : base(context)
        {
        }

        protected override C1.Android.Chart.C1TreeMap CreateNativeElement()
        {
            return new C1.Android.Chart.C1TreeMap(Context);
        }

        protected override void InitializeNativeElement()
        {
            base.InitializeNativeElement();
            InitTreeMapDataLabel(NElement, XElement);
            NElement.SetBinding(C1.Android.Chart.C1TreeMap.BindingNameProperty, XElement, x => x.BindingName,
                default(IValueConverter), true, BindingMode.OneWay
            );
            // ChartType is nullable on the Forms side, so the converter casts to TreeMapType?
            // before mapping it to the native type.
            NElement.SetBinding(C1.Android.Chart.C1TreeMap.ChartTypeProperty, XElement, x => x.ChartType,
                new DelegateConverter(value => XFlexChart.ToNative((TreeMapType?)value))
            );
            NElement.SetBinding(C1.Android.Chart.C1TreeMap.ChildItemsPathProperty, XElement, x => x.ChildItemsPath,
                default(IValueConverter), true, BindingMode.OneWay
            );
            NElement.SetBinding(C1.Android.Chart.C1TreeMap.MaxDepthProperty, XElement, x => x.MaxDepth,
                default(IValueConverter), true, BindingMode.OneWay
            );
            NElement.SetBinding(C1.Android.Chart.C1TreeMap.SelectedItemProperty, XElement, x => x.SelectedItem,
                default(IValueConverter), true, BindingMode.OneWay
            );
            // These actions are bound to this particular native instance. Calling them on the
            // Forms element drills that map.
            XElement.DrillDownAction = new Action(NElement.DrillDown);
            XElement.DrillUpAction = new Action(NElement.DrillUp);
            NElement.SelectionChanged += OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            XElement.OnSelectionChanged();
        }

        protected override void FinalizeNativeElement()
        {
            // Passes the current NElement and XElement, then detaches the two handlers that this
            // renderer attached.
            this.FinalizeBaseElement(NElement, XElement);
            XElement.DataLabel.PropertyChanged -= OnDataLabelPropertyChanged;
            NElement.SelectionChanged -= OnSelectionChanged;
        }

        /// <summary>
        /// With either element null, no native label is created and no change handler is attached.
        /// </summary>
        private void InitTreeMapDataLabel(C1.Android.Chart.C1TreeMap NTreeMap, C1TreeMap XTreeMap)
        {
            if (NTreeMap == null || XTreeMap == null)
            {
                return;
            }
            NTreeMap.DataLabel = XDataLabel.ToNative(XTreeMap.DataLabel, NTreeMap);
            XTreeMap.DataLabel.PropertyChanged += OnDataLabelPropertyChanged;
        }

        /// <summary>
        /// Forwards only the changed property name, using the general data-label updater rather
        /// than the pie-specific one.
        /// </summary>
        private void OnDataLabelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ChartDataLabel xDataLabel = sender as ChartDataLabel;
            XDataLabel.DataLabelPropertyChanged(this.NElement.DataLabel, xDataLabel, e.PropertyName);
        }
    }
}
