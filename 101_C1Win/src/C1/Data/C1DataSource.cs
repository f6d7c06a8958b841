using System;
using System.ComponentModel;
using C1.Win.C1List;

namespace C1.Data
{
	/// <summary>
	/// Defines the methods a bound control exposes so that a data source can
	/// query and change the rows it displays.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1ComplexBoundControl
	{
		/// <summary>
		/// Returns the index of the first visible row.
		/// </summary>
		int GetFirstVisibleRow();

		/// <summary>
		/// Returns the number of visible rows.
		/// </summary>
		int GetVisibleRowCount();

		/// <summary>
		/// Scrolls the bound control to the given row.
		/// </summary>
		/// <param name="firstVisibleRow">Index of the row to show first.</param>
		/// <param name="rowCount">Number of rows.</param>
		void ScrollToRow(int firstVisibleRow, int rowCount);
	}

	/// <summary>
	/// Defines the methods, properties, and events for a data source when bound
	/// to an unbound C1TrueDBGrid or an unbound C1TrueDBDropdown.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1DataSource
	{
		/// <summary>
		/// Registers the C1List as a data source's bound control.
		/// </summary>
		/// <param name="boundControl">C1List instance is required.</param>
		/// <param name="name">Typically the property name in the C1List.  Often you will
		/// want to store this in a local variable for later use.</param>
		
		void SetBoundControl(object boundControl, string name);

        /// <summary>
        /// Returns the desired virtual memory segment size for the U/I.
        /// </summary>
        int GetVirtualSegmentSize();

        /// <summary>
        /// Allows the DataSource to know how many rows are displayed overall and how many rows are displayed in the Data Area
        /// </summary>
        /// <param name="value">Data Area row count</param>
        /// <param name="name">property name controling the row count</param>

        void SetVisibleRowCount(int value, string name);
        /// <summary>
        /// Notifies the data source that the bound control has scrolled; it has no parameters, so
        /// the source has to query the control for its position.
        /// </summary>
        void BoundControlScrolled();

	}

	/// <summary>
	/// Defines the methods, properties, and events for a data view when bound
    /// to an unbound C1TrueDBGrid or an unbound C1TrueDBDropdown.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1DataView
	{
		/// <summary>
		/// Sets the data view's RowFilter property.
		/// </summary>
		void SetRowFilter(string value);

		/// <summary>
		/// Sets the data view's Sort property.
		/// </summary>
		void SetSort(string value);

		/// <summary>
		/// Applies the current filter and sort to a data view.
		/// </summary>
		void Refresh();

	}

	/// <summary>
	/// Defines the methods, properties, and events for an editable entity when bound
    /// to an unbound C1TrueDBGrid or an unbound C1TrueDBDropdown.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1EditableObject
	{
		/// <summary>
		/// Requests a validation to be performed the next time an event
		/// is fired that requires a data source synch of current control values.
		/// </summary>
		void RequestModification();
	}

	/// <summary>
	/// Allows the data source to be shared across multiple C1TrueDBGrids and/or C1TrueDBDropdown objects.
	/// It may be too expensive to share a data source for many users of a data source.  Therefore there 
	/// is no requirement to implement IC1GetDataSource for a class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1GetDataSource
	{
		/// <summary>
		/// Returns the shared data source implementation.
		/// </summary>
		IC1DataSource GetDataSource();

		/// <summary>
		/// Returns the shared data view implementation.
		/// </summary>
		IC1DataView   GetDataView();
	}
}
