namespace C1.Win.C1List.Styles {
	// Implements Styles::AlignImage enumaration
	internal enum AlignImageEnum {
		/// <summary>
		/// Hide is 0, so a style whose alignment is unset draws no image.
		/// </summary>
		Hide    = 0,                // Hide image.
		Left    = 1,                // Align image on left side.
		Right   = 2,                // Align image on right side.
		Top     = 3,                // Align image on top.
		Bottom  = 4,                // Align image on bottom.
		Center  = 5,                // Align image in center.
		Scale   = 6,                // Scale image.
		Stretch = 7,                // Stretch image.
		Tile    = 8,                // Tile image.
	} // AlignImageEnum
} // C1.Win.C1List.Styles
