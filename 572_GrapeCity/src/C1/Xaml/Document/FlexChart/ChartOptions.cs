/*
 * Holds chart settings for null interpolation, cluster width, bubble size bounds and histogram
 * rendering as plain fields behind get/set properties, each starting at a default that matches a
 * c_Def constant.
 */
using System.ComponentModel;
using DorviRo;

namespace C1.Xaml.Document.FlexChart
{
    /// <summary>
    /// EditorBrowsable(Never) hides the class from IntelliSense completion, but it stays public and
    /// usable.
    /// </summary>
    [EditorBrowsable((EditorBrowsableState.Never))]
    public class ChartOptions
    {
        /// <summary>
        /// These three flags have no initializer, so they start false, the same value as their
        /// c_Def constants.
        /// </summary>
        private bool _interpolateNulls, _histogramNormalCurve, _histogramCumulativeMode;
        /// <summary>
        /// The cluster width defaults to 70, measured as a percentage.
        /// </summary>
        private ElementSize _clusterSize = new ElementSize(){ SizeType = c_DefClusterSizeType, Value = c_DefClusterSizeValue };
        private double _bubbleMinSize = c_DefBubbleMinSize, _bubbleMaxSize = c_DefBubbleMaxSize;
        private double _histogramBinWidth = c_DefHistogramBinWidth;
        private HistogramAppearance _histogramAppearance = c_DefHistogramAppearance;

        const bool c_DefInterpolateNulls = false;
        const ElementSizeType c_DefClusterSizeType = ElementSizeType.Percentage;
        const double c_DefClusterSizeValue = 70;
        const double c_DefBubbleMinSize = 5, c_DefBubbleMaxSize = 30;
        const bool c_DefHistogramNormalCurve = false;
        /// <summary>
        /// NaN never equals itself, so code testing for this default must use double.IsNaN rather
        /// than ==.
        /// </summary>
        const double c_DefHistogramBinWidth = double.NaN;
        const HistogramAppearance c_DefHistogramAppearance = HistogramAppearance.Rectangle;
        const bool c_DefHistogramCumulativeMode = false;

        /// <summary>
        /// Every setter stores the value as given, with no range check and no change notification.
        /// </summary>
        public bool InterpolateNulls { get => _interpolateNulls; set => _interpolateNulls = value; }
        public ElementSize ClusterSize { get => _clusterSize; set => _clusterSize = value; }
        public double BubbleMinSize { get => _bubbleMinSize; set => _bubbleMinSize = value; }
        public double BubbleMaxSize { get => _bubbleMaxSize; set => _bubbleMaxSize = value; }

        public bool HistogramNormalCurve { get => _histogramNormalCurve; set => _histogramNormalCurve = value; }
        public double HistogramBinWidth { get => _histogramBinWidth; set => _histogramBinWidth = value; }
        public HistogramAppearance HistogramAppearance { get => _histogramAppearance; set => _histogramAppearance = value; }
        public bool HistogramCumulativeMode { get => _histogramCumulativeMode; set => _histogramCumulativeMode = value; }
    }
}
