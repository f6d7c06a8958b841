namespace C1.WPF.Grid
{
	/// <summary>
	/// Enumerable for <see cref="GridCellFactoryNotifyChangeAction"/>
	/// </summary>
	public enum GridCellFactoryNotifyChangeAction
    {
		/// <summary>
		/// <see cref="GridColumnCollection"/>  or <see cref="GridRowCollection"/> or <see cref="GridGroup"/> add new items.
		/// </summary>
		Add,
		/// <summary>
		/// <see cref="GridColumnCollection"/>  or <see cref="GridRowCollection"/> or <see cref="GridGroup"/> remove  items.
		/// </summary>
		Remove,
		/// <summary>
		/// <see cref="GridColumnCollection"/>  or <see cref="GridRowCollection"/> or <see cref="GridGroup"/> swap items.
		/// </summary>
		Replace,
		/// <summary>
		/// <see cref="GridColumnCollection"/>  or <see cref="GridRowCollection"/> or <see cref="GridGroup"/> move items.
		/// </summary>
		Move,

		/// <summary>
		/// <see cref="FlexGrid"/> have any change in its collections.
		/// </summary>
        Reset,
		/// <summary>
		/// <see cref="GridColumnCollection.Visible"/> or <see cref="GridRowCollection.Visible"/> have changed
		/// </summary>
		Visibility,
		/// <summary>
		/// <see cref="GridColumnCollection.Width"/> or <see cref="GridRowCollection.Height"/> have changed
		/// </summary>
		Dimension
    }
}
