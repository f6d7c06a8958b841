using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;

using DorviRo;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
	/// <summary>
	/// A collection of FlexPieSlice objects.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class FlexPieSliceCollection : ObservableCollection<FlexPieSlice>
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPieSliceCollection"/> class.
        /// </summary>
		public FlexPieSliceCollection()
		{
		}
	}
}
