/*
 * Declares a waterfall series: connector lines, intermediate and final totals with their positions
 * and labels, whether data is relative, a start value and label, and the Y values, X items and
 * legend entries it supplies.
 */
using System.Collections.Generic;
using System.ComponentModel;
using C1.UWP.Core;
using C1.UWP;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IWaterfall : IStyleProvider ,IChartSeries
    {
        bool ConnectorLines { get; set; }
        object IntermediateTotalLabels { get; set; }
        IList<int> IntermediateTotalPositions { get; set; }
        bool RelativeData { get; set; }
        bool ShowIntermediateTotal { get; set; }
        bool ShowTotal { get; set; }
        /// <summary>
        /// Nullable, so a waterfall can leave its start value unset.
        /// </summary>
        double? Start { get; set; }
        string StartLabel { get; set; }
        string TotalLabel { get; set; }

        double[] GetYValues();
        bool IsIntermediateTotal(int index);
        void UpdateXItems(List<object> items);
        /// <summary>
        /// The item count pairs with the two index-based legend methods below it.
        /// </summary>
        int GetLegendItemsCount();
        string GetLegendItemName(int index);
        _Style GetLegendStyles(int index);
    }
}
