namespace C1.Web.Wijmo.Controls.C1TileList
{
	/// <summary>
	/// A delegate type that handles the Filtering event.
	/// </summary>
	/// <param name="sender">The control that raised the event.</param>
	/// <param name="e">A C1TileListFilterEventArgs that contains the event data.</param>
	internal delegate void C1TileListFilterEventHandler(object sender, C1TileListFilterEventArgs e);
	/// <summary>
	/// A delegate type that handles the ItemCreated event.
	/// </summary>
	/// <param name="sender">The control that raised the event.</param>
	/// <param name="e">A C1TileListItemCreatedEventArgs that contains the event data.</param>
	internal delegate void C1TileListItemCreatedEventHandler(object sender, C1TileListItemCreatedEventArgs e);
	/// <summary>
	/// A delegate type that handles the PageIndexChanging event.
	/// </summary>
	/// <param name="sender">The control that raised the event.</param>
	/// <param name="e">A C1TileListPageEventArgs that contains the event data.</param>
	internal delegate void C1TileListPageEventHandler(object sender, C1TileListPageEventArgs e);

	/// <summary>
	/// Event args used by the Filtering event.
	/// </summary>
	internal class C1TileListFilterEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1TileListFilterEventArgs"/> class.
		/// </summary>
		/// <param name="newFilterText">The new filter text</param>
		public C1TileListFilterEventArgs(string newFilterText)
			: base(false)
		{
			// Handlers can read the new text and cancel; with no handler, the exception depends on
			// Cancel still being false.
			NewFilterText = newFilterText;
		}

		/// <summary>
		/// Gets or sets the filter text value.
		/// </summary>
		public string NewFilterText
		{
			get;
			set;
		}

	}

	/// <summary>
	/// Event args used in ItemCreated event.
	/// </summary>
	internal class C1TileListItemCreatedEventArgs
	{
		/// <summary>
		/// Holds the tile being built and its source data item for the duration of the ItemCreated
		/// event.
		/// </summary>
		C1Tile _item;
		object _dataItem;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TileListItemCreatedEventArgs" /> class.
		/// </summary>
		/// <param name="item">The C1Tile object.</param>
		/// <param name="dataItem">The data item being bound to the item.</param>
		public C1TileListItemCreatedEventArgs(C1Tile item, object dataItem)
		{
			_item = item;
			_dataItem = dataItem;
		}

		/// <summary>
		/// Gets the C1Tile object created for the data item.
		/// </summary>
		public C1Tile Item
		{
			get
			{
				return _item;
			}
		}

		/// <summary>
		/// Gets the data item being bound to the item.
		/// </summary>
		public object DataItem
		{
			get
			{
				return _dataItem;
			}
		}
	}

	/// <summary>
	/// Event args used in the PageIndexChanging event.
	/// </summary>
	internal class C1TileListPageEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// Initializes a new instance of C1TileListPageEventArgs using the given
		/// next page index.
		/// </summary>
		/// <param name="newPageIndex">
		/// The new page index.
		/// </param>
		public C1TileListPageEventArgs(int newPageIndex) : base(false)
		{
			// Handlers may overwrite NewPageIndex; the PageIndex setter stores this value instead
			// of the one it was given.
			NewPageIndex = newPageIndex;
		}

		/// <summary>
		/// Gets or sets the new page index.
		/// </summary>
		public int NewPageIndex
		{
			get;
			set;
		}
	}
}
