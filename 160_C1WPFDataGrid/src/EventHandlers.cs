namespace C1.WPF.DataGrid
{
    /// <summary>
    /// Represents the method that handles the System.Windows.Controls.DataGrid.CancellingCellEdit event.
    /// </summary>
    /// <param name="editingElement">
    /// Represents the element-based editing style in the row that initiates a valid edit operation.
    /// </param>
    /// <param name="uneditedValue">
    /// Represents the value before initiates a valid edit operation.
    /// </param>
    public delegate void CancellingCellEditEventHandler(System.Windows.FrameworkElement editingElement,
        object uneditedValue);

    /// <summary>
    /// Represents the method that handles the System.Windows.Controls.DataGrid.EndingCellEdit event.
    /// </summary>
    /// <param name="editingElement">
    /// Represents the element-based editing style in the row that initiates a valid edit operation.
    /// </param>
    public delegate void EndingCellEditEventHandler(System.Windows.FrameworkElement editingElement);

    /// <summary>
    /// Represents the method that handles the System.Windows.Controls.DataGrid.PreparingCellForEdit event.
    /// </summary>
    /// <param name="editingElement">
    /// The element-based editing style in the row that initiates an edit operation.
    /// </param>
    /// <returns></returns>
    public delegate object PreparingCellEditEventHandler(System.Windows.FrameworkElement editingElement);

    /// <summary>
    /// Represents the method that handles a collection changed event.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Specifies details of the change.</param>
    public delegate void C1CollectionChangedEventHandler(object sender, C1CollectionChangedEventArgs e);

    /// <summary>
    /// Represents the method that handles the obsolete LoadingFilter event.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">The event data.</param>
    /// <returns>The filter to use.</returns>
    [System.Obsolete("The event LoadingFilter is obsolete, please use FilterLoading event instead.", true)]
    public delegate IDataGridFilter LoadingFilterEventHandler(object sender, System.EventArgs e);
}
