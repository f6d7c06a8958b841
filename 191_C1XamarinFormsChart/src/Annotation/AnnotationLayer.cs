using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    /// Represents an annotation layer containing all the annotations.
    /// </summary>
    public class AnnotationLayer : View, IDependencyObject, IAnnotationLayer, IChartLayer
    {
        /// <summary>
        /// Identifies the <see cref="Chart"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ChartProperty =
            BindablePropertyEx.Register<AnnotationLayer, FlexChart>(
                "Chart",
                null,
                (s, o, n) =>
                {
                    // Only the new chart is passed on. The old chart is received but not used.
                    s.OnChartPropertyChanged(o);
                });
        private ChartTooltip _toolTip;
        private Point _toolTipLastPoint;
        private ObservableCollection<IAnnotationBase> _annotations;
        /// <summary>
        /// This is raised when the collection is cleared while a chart is present, so the renderer
        /// can tell a reset from an ordinary change.
        /// </summary>
        internal bool IsReset;
        internal readonly int Index;
        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationLayer"/> class.
        /// </summary>
        public AnnotationLayer()
        {
            this._annotations = new ObservableCollection<IAnnotationBase>();
            _annotations.CollectionChanged += HandleCollectionChanged;
            _toolTip = new ChartTooltip();
            // The Chart property still holds its null default while the constructor runs, so Index
            // is 0 here.
            Index = Chart == null ? 0 : Chart.Layers.Count() + 1;
        }
        /// <summary>
        /// Gets the list of annotations present in this <see cref="AnnotationLayer"/>.
        /// </summary>
        public ObservableCollection<IAnnotationBase> Annotations
        {
            get { return this._annotations; }
        }

        /// <summary>
        /// Gets or sets a reference to the <see cref="FlexChart"/> for this <see cref="AnnotationLayer"/>.
        /// </summary>
        public FlexChart Chart
        {
            get { return (FlexChart)GetValue(ChartProperty); }
            set { SetValue(ChartProperty, value); }
        }

        IChart IChartLayer.Chart
        {
            get { return Chart; }
            set { Chart = value as FlexChart; }
        }
        /// <summary>
        /// Annotations added before the chart was known get their Chart assigned here. Their
        /// AnnotationLayer is not set on this path. A null new chart leaves existing annotations
        /// pointing at the previous chart.
        /// </summary>
        private void OnChartPropertyChanged(FlexChart oldChart)
        {
           
            if (Chart != null)
            {
                if (Annotations != null)
                {
                    foreach (var annotation in Annotations)
                    {
                        if (annotation is AnnotationBase na)
                        {
                            na.Chart = Chart;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Nothing is wired or redrawn while the layer has no chart. Those items are picked up
        /// later by OnChartPropertyChanged. Removed items keep their Chart and AnnotationLayer
        /// references.
        /// </summary>
        private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Chart != null)
            {
                // Add and Replace assign chart and layer to the new items. Move still invalidates;
                // its items are already wired.
                if (NotifyCollectionChangedAction.Add == e.Action || NotifyCollectionChangedAction.Replace == e.Action)
                {
                    foreach (var item in e.NewItems)
                    {
                        if (item is AnnotationBase na)
                        {
                            na.Chart = Chart;
                            na.AnnotationLayer = this;
                        }
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    IsReset = true;
                }
                // The chart is redrawn after every change once a chart is present, including
                // removals.
                Chart.Invalidate();
            }
        }      
    }
}
