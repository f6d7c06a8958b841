using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.UWP.Chart
{
	/// <summary>
	/// Represents a collection of pie slices to use as data source for a <see cref="C1.UWP.Chart.FlexPie"/>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class PieSliceCollection : ObservableCollection<PieSlice>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PieSliceCollection"/> class.
		/// </summary>
		public PieSliceCollection()
		 {
		 }
	}
}
