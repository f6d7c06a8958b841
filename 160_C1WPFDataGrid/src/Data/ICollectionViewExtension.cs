namespace C1.WPF.DataGrid.Data
{
    /// <summary>
    /// Defines functionality for a collection view that supports client-side shorting.
    /// </summary>
    public interface ICollectionViewSortExtension
    {
        /// <summary>
        /// Gets or sets the c1 sort description.
        /// </summary>
        DataGridColumnValue<DataGridSortDirection>[] C1SortDescriptions { get; set; }
    }

    /// <summary>
    /// Defines functionality for a collection view that supports client-side filtering.
    /// </summary>
    public interface ICollectionViewFilterExtension
    {
        /// <summary>
        /// Gets or sets the c1 filter description.
        /// </summary>
        DataGridColumnValue<DataGridFilterState>[] C1FilterDescriptions { get; set; }
    }

    /// <summary>
    /// Defines functionality for a collection view that supports client-side grouping.
    /// </summary>
    public interface ICollectionViewGroupExtension
    {
        /// <summary>
        /// Gets or sets the c1 group description.
        /// </summary>
        DataGridColumnValue<DataGridSortDirection>[] C1GroupDescriptions { get; set; }
    }
}
