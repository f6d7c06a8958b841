using System.Data;
using System.Windows.Forms;

namespace C1.Data
{
	/// <summary>
	/// Defines an interface that should be implemented by editable objects for two-way data binding.
	/// </summary>
	[
		System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never),
	]
	public interface IC1ComplexBoundControl
	{
		/// <summary>
		/// GetFirstVisibleRow method should return the zero-based index of the first visible row.
		/// </summary>
		int GetFirstVisibleRow();

		/// <summary>
		/// GetVisibleRowCount method should return number of visible rows.
		/// </summary>
		int GetVisibleRowCount();

		/// <summary>
		/// ScrollToRow method should allow data layer to scroll the grid to set first visible
		/// row and visible row count.
		/// </summary>
		void ScrollToRow(int firstVisibleRow, int rowCount);
	}

	/// <summary>
	/// Implemented by a data source that works with a bound control in virtual mode.
	/// </summary>
	[
		System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never),
	]
	public interface IC1DataSource
	{
		/// <summary>
		/// SetBoundControl method is called by DataView to allow DataSource to keep track of
		/// bound control.
		/// </summary>
		void SetBoundControl(object boundControl, string name);

		/// <summary>
		/// GetVirtualSegmentSize method should return the length of the data chunk specified
		/// by the virtual mode. DataView scrolls the virtual mode buffer once it reaches
		/// the end of the buffer defined by this number.
		/// </summary>
		int GetVirtualSegmentSize();

		/// <summary>
		/// SetVisibleRowCount method is called by DataView to provide DataSource with information
		/// about length of the range that should be managed by the provider.
		/// Internally provider may use number provided to build larger cache.
		/// </summary>
		void SetVisibleRowCount(int value, string name);

		/// <summary>
		/// BoundControlScrolled method is called by DataView when bound control is scrolled to
		/// update virtual mode cache.
		/// </summary>
		void BoundControlScrolled();
	}

	/// <summary>
	/// Implemented by a view whose filter and sort are assigned by its data source.
	/// </summary>
	[
		System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never),
	]
	public interface IC1DataView
	{
		/// <summary>
		/// SetRowFilter method is called by DataSource when a new filter is assigned.
		/// </summary>
		void SetRowFilter(string value);

		/// <summary>
		/// SetSort method is called by DataSource when a new sort is assigned.
		/// </summary>
		void SetSort(string value);

		/// <summary>
		/// Refresh method is called when a new editor is assigned or a property of the existing
		/// editor changes. For example Refresh is called when RowFilter, Sort, etc is assigned.
		/// </summary>
		void Refresh();
	}

	/// <summary>
	/// Defines an interface that should be implemented by editable objects for two-way data binding.
	/// </summary>
	[
		System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never),
	]
	public interface IC1EditableObject
	{
		/// <summary>
		/// RequestModification method should tell the owner to release edit lock when modification
		/// is requested. This allows grid to commit EditLock changes made to the cell that is 
		/// about to be modified. Additionally grid's AfterColUpdate event will be raised.
		/// </summary>
		void RequestModification();
	}

	/// <summary>
	/// Defines an interface that should be implemented by editable objects for two-way data binding.
	/// </summary>
	[
		System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never),
	]
	public interface IC1GetDataSource
	{
		/// <summary>
		/// GetDataSource method returns IC1DataSource object.
		/// </summary>
		IC1DataSource GetDataSource();

		/// <summary>
		/// GetDataView method returns IC1DataView object.
		/// </summary>
		IC1DataView GetDataView();
	}
}
