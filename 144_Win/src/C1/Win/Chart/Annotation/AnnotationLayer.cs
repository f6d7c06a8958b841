/*
 * Attaches a collection of annotations to a FlexChart and draws them with a DorviRo
 * AnnotationRenderer during the chart's Rendering event when DrawOnTop is false, or during
 * Rendered when it is true. Adding items subscribes to their PropertyChanged and sets their
 * OwnerChart, and removing them unsubscribes. Any item or collection change asks the chart to
 * redraw. Mouse moves hit-test the annotations and show a tooltip above the cursor, turning off
 * the chart's own tooltips while it shows.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// Represents an annotation layer.
    /// </summary>
    public class AnnotationLayer : DorviRo.Annotation.IAnnotationLayer
    {
        private FlexChart chart;
        private DorviRo.Annotation.AnnotationRenderer renderer;
        private ChartToolTip toolTip;
        private Point lastTooltipLocation;

        /// <summary>
        /// When true, annotations are painted in the Rendered handler.
        /// </summary>
        private bool drawOnTop = true;

        private ObservableCollection<DorviRo.Annotation.IAnnotationBase> annotations;

        /// <summary>
        /// Gets the collection of annotation elements in the AnnotationLayer.
        /// </summary>
        [C1Description("Annotation.AnnotationLayer.Annotations", "Gets the collection of annotation elements in the AnnotationLayer.")]
        public ObservableCollection<DorviRo.Annotation.IAnnotationBase> Annotations
        {
            get { return annotations; }
        }

        /// <summary>
        /// Gets or sets a value which indicates whether to draw annotaions on the top of the chart.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("Annotation.AnnotationLayer.DrawOnTop", "Gets or sets a value which indicates whether to draw annotaions on the top of the chart.")]
        public bool DrawOnTop
        {
            get
            {
                return drawOnTop;
            }
            // This redraws even if the value is unchanged.
            set
            {
                drawOnTop = value;
                RequestRedraw();
            }
        }

        /// <summary>
        /// A null chart throws ArgumentNullException.
        /// </summary>
        public AnnotationLayer(FlexChart chart)
        {
            if (chart == null)
            {
                throw new ArgumentNullException();
            }

            this.chart = chart;
            renderer = new DorviRo.Annotation.AnnotationRenderer(chart);
            this.chart.Rendering += Host_Rendering;
            this.chart.Rendered += Host_Rendered;
            annotations = new ObservableCollection<DorviRo.Annotation.IAnnotationBase>();
            // Subscribing before any items exist means every added item passes through the handler
            // and gets its owner and listener.
            Annotations.CollectionChanged += Annotations_CollectionChanged;
            toolTip = new ChartToolTip(chart);
            this.chart.MouseMove += Host_MouseMouse;
        }

        /// <summary>
        /// This detaches the chart event handlers, clears OwnerChart on every item and repaints.
        /// Items stay in the collection.
        /// </summary>
        public void Remove()
        {
            chart.Rendering -= Host_Rendering;
            chart.Rendered -= Host_Rendered;
            chart.MouseMove -= Host_MouseMouse;

            foreach (DorviRo.Annotation.IAnnotationBase annotation in Annotations)
            {
                ((AnnotationBase)annotation).OwnerChart = null;
            }

            chart.Invalidate();
        }

        #region event handlers

        private void Host_MouseMouse(object sender, MouseEventArgs e)
        {
            var annoBase = renderer.HitTest(new DorviRo._Point(e.X, e.Y), 0);

            if (annoBase != null && !string.IsNullOrEmpty(annoBase.TooltipText))
            {
                // The tooltip is shown again only when the pointer has moved to a new point.
                if (lastTooltipLocation != e.Location)
                {
                    var size = TextRenderer.MeasureText(annoBase.TooltipText, SystemFonts.DefaultFont);
                    // The tooltip is raised by the measured text height plus 11 pixels, e.g. text
                    // 13 high is shown 24 pixels above the cursor.
                    int extraHeight = size.Height + 11;
                    toolTip.Show(annoBase.TooltipText, chart, e.X, e.Y - extraHeight);
                    lastTooltipLocation = e.Location;
                    // The chart's own tooltips stay off while an annotation tooltip is shown, and
                    // the else branch turns them back on.
                    chart.TooltipsAllowed = false;
                }
            }
            else
            {
                toolTip.Hide(chart);
                lastTooltipLocation = Point.Empty;
                chart.TooltipsAllowed = true;
            }
            
        }

        void Annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // Items must be AnnotationBase instances, or the foreach cast throws
                // InvalidCastException.
                foreach (AnnotationBase item in e.NewItems)
                {
                    item.PropertyChanged += Annotation_PropertyChanged;
                    item.OwnerChart = chart;
                }
            }

            if (e.OldItems != null)
            {
                foreach (object it in e.OldItems)
                {
                    AnnotationBase item = (AnnotationBase)it;
                    item.PropertyChanged -= Annotation_PropertyChanged;
                }
            }

            RequestRedraw();
        }

        private void RequestRedraw()
        {
            if (chart != null) chart.Redraw();
        }

        private void Annotation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RequestRedraw();
        }

        /// <summary>
        /// Exactly one of this handler and Host_Rendered paints, chosen by DrawOnTop.
        /// </summary>
        void Host_Rendering(object sender, RenderEventArgs e)
        {
            if (!DrawOnTop)
            {
                renderer.Render(this, e.Engine);
            }
        }

        void Host_Rendered(object sender, RenderEventArgs e)
        {
            if (DrawOnTop)
            {
                renderer.Render(this, e.Engine);
            }
        }

        #endregion end of event handlers
    }
}
