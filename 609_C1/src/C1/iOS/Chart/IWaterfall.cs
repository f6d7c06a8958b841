using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents a series type in which the cumulative effect of values change is shown instead of values themselves.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IWaterfall : IStyleProvider, IChartSeries
	{
		bool ConnectorLines { get; set; }
		object IntermediateTotalLabels { get; set; }
		/// <summary>
		/// Indexes of the intermediate-total bars. IsIntermediateTotal answers the same question
		/// for a single index.
		/// </summary>
		IList<int> IntermediateTotalPositions { get; set; }
		bool RelativeData { get; set; }
		bool ShowIntermediateTotal { get; set; }
		bool ShowTotal { get; set; }
		
		/// <summary>
		/// The Start property should only be set if the Waterfall is produced by X property and Y is empty.
		/// 
		/// In this case we just set the Start property and dont care about the X property.
		/// Waterfall.Start != null means "label from start property, and the values from Y property"
		/// </summary>
		double? Start { get; set; }

		/// <summary>
		/// The label used for the Start value when Start is not null.
		/// </summary>
		string StartLabel { get; set; }
		
		string TotalLabel { get; set; }

		double[] GetYValues();

		bool IsIntermediateTotal(int index);

		void UpdateXItems(List<object> items);

		/// <summary>
		/// Legend items are indexed from 0 to GetLegendItemsCount() - 1. GetLegendItemName and
		/// GetLegendStyles use the same index.
		/// </summary>
		int GetLegendItemsCount();

		string GetLegendItemName(int index);

		_Style GetLegendStyles(int index);
	}

}
