using System;
using System.Windows;
using C1.WPF.DataGrid.Data;

namespace C1.WPF.DataGrid
{
    /// <summary>
    /// Defines the interface for a custom C1DataGridFilter.
    /// </summary>
    public interface IDataGridFilter
    {
        /// <summary>
        /// This method is called when the The control need to create when user clicks a
        /// filter icon within DataGridCell.
        /// </summary>
        void Create();
        /// <summary>
        /// This method is called when control need to show up based on DataGridFilterState.
        /// </summary>
        /// <param name="filterState"></param>
        void Load(DataGridFilterState filterState);
        /// <summary>
        /// Use this to clear the filter. Normally called when user clear(or reset) filter.
        /// </summary>
        void Clear();

        /// <summary>
        /// This event should be fired when user changed filter.
        /// </summary>
        event EventHandler<PropertyChangedEventArgs<DataGridFilterState>> FilterChanged;
    }

    /// <summary>
    /// Defines the interface for a custom C1DataGridFilter.
    /// </summary>
    public interface IDataGridFilterUnity : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the DataGridFilterState which is in used for <see cref="IDataGridFilterUnity"/>
        /// </summary>
        DataGridFilterState Filter { get; set; }
    }
}
