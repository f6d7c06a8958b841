using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.Content;
using Android.Views;

namespace C1.Android.Chart.Annotation
{
    /// <summary>
    /// The layer of a FlexChart (FlexChart.Layers) that holds annotations. No Android file holds it: written from
    /// its callers (FlexChart removes it from the layers canvas, IAnnotationBase2 names it) as the Xamarin.Forms
    /// chart (191) has it: a view with the annotations, handing each added one the layer and redrawing the chart on
    /// every change. The Android annotation shapes stand in no part, so the layer draws nothing itself.
    /// </summary>
    public class AnnotationLayer : View, IAnnotationLayer, IChartLayer
    {
        private readonly ObservableCollection<IAnnotationBase> _annotations = new ObservableCollection<IAnnotationBase>();
        private FlexChart _chart;
        internal bool IsReset;

        public AnnotationLayer(Context context) : base(context)
        {
            _annotations.CollectionChanged += HandleCollectionChanged;
        }

        public ObservableCollection<IAnnotationBase> Annotations
        {
            get { return _annotations; }
        }

        public FlexChart Chart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        IChart IChartLayer.Chart
        {
            get { return Chart; }
            set { Chart = value as FlexChart; }
        }

        /// <summary>Drops a pending redraw of the annotations (the chart is leaving or the layer is removed).</summary>
        internal void CancelRenderAnnotations()
        {
            IsReset = false;
        }

        private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Chart == null)
                return;
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is IAnnotationBase2 na)
                        na.AnnotationLayer = this;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                IsReset = true;
            }
            Chart.Invalidate();
        }
    }
}
