using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using C1.Android.Core;

namespace C1.Android.Grid
{
	/// <summary>
	/// Define the <see cref="FlexGrid"/> <see cref="FlexGridDetailProvider.DetailCellCreating"/> event data.
	/// </summary>
    public class GridDetailCellCreatingEventArgs : EventArgs
	{
		/// <summary>
		/// Content starts as the provider's default view; handlers may swap it for any view.
		/// </summary>
		internal GridDetailCellCreatingEventArgs(GridRow row, global::Android.Views.View view)
		{
			Row = row;
			Content = view;
		}

		/// <summary>
		/// Gets the <see cref="GridRow"/> corresponding to the cell.
		/// </summary>
		public GridRow Row { get; private set; }

		/// <summary>
		/// Gets or sets the content of the cell. Could be a <see cref="FlexGrid"/>.
		/// </summary>
		public global::Android.Views.View Content { get; set; }
	}
}
