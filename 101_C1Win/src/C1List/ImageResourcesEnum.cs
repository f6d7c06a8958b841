namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the image type to assign to bitmap properties in C1List controls.
	/// </summary>
	internal enum ImageResourcesEnum
	{
		/// <summary>Indicates that image should be assigned to the ModRow bitmap property.</summary>
		ModRow,
		/// <summary>Indicates that image should be assigned to the AddNewRow bitmap property.</summary>
		AddNewRow,
		/// <summary>Indicates that image should be assigned to the CurrentRow bitmap property.</summary>
		CurrentRow,
		/// <summary>Indicates that image should be assigned to the StandardRow bitmap property.</summary>
		StandardRow,
		/// <summary>Indicates that image should be assigned to the HeaderRow bitmap property.</summary>
		HeaderRow,
		/// <summary>Indicates that image should be assigned to the FooterRow bitmap property.</summary>
		FooterRow,
		/// <summary>Indicates that image should be assigned to the FilterBar bitmap property.</summary>
		FilterBar,
		/// <summary>Indicates that image should be assigned to the ColMovingCursor bitmap property.</summary>
		ColMovingCursor,
		/// <summary>Indicates that image should be assigned to the ColSelectCursor bitmap property.</summary>
		ColSelectCursor,
		/// <summary>Indicates that image should be assigned to the ColSize bitmap property.</summary>
		ColSize,
		/// <summary>Indicates that image should be assigned to the ColSizeDown bitmap property.</summary>
		ColSizeDown,
		/// <summary>Indicates that image should be assigned to the RowSelectCursor bitmap property.</summary>
		RowSelectCursor,
		/// <summary>Indicates that image should be assigned to the Open bitmap property.</summary>
		Open,
		/// <summary>Indicates that image should be assigned to the Close bitmap property.</summary>
		Close,
		/// <summary>Indicates that image should be assigned to the ColInsertUp bitmap property.</summary>
		ColInsertUp,
		/// <summary>Indicates that image should be assigned to the ColInsertLeft bitmap property.</summary>
		ColInsertLeft,
		/// <summary>Indicates that image should be assigned to the SortUp bitmap property.</summary>
		SortUp,
		/// <summary>Indicates that image should be assigned to the SortDn bitmap property.</summary>
		SortDn
	}
}
