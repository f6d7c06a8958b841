using System;
using C1.Android.Core;

namespace C1.Android.Grid
{
	/// <summary>
	/// Define the <see cref="FlexGridDetailProvider.RowHeaderLoading"/> event data.
	/// </summary>
	public class GridRowHeaderLoadingEventArgs : EventArgs
	{
		/// <summary>
		/// Raised only through the provider's obsolete RowHeaderLoading event.
		/// </summary>
		internal GridRowHeaderLoadingEventArgs(GridRow row, C1ToggleButton expandButton)
		{
			Row = row;
			ExpandButton = expandButton;
		}

		/// <summary>
		/// Gets the <see cref="GridRow"/> corresponding to the row header.
		/// </summary>
		public GridRow Row { get; private set; }

		/// <summary>
		/// Gets the button used to expand or collapse the details.
		/// </summary>
		public C1ToggleButton ExpandButton { get; private set; }
	}
}
