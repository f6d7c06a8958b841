namespace C1.Win.C1List
{
	/// <summary>
	/// None is 0, so a default value means no new layout is created.
	/// </summary>
	internal enum LayoutEnum
	{
		/// <summary>
		/// Don't create new layout.
		/// </summary>
		None = 0,
		/// <summary>
		/// No layout has been created or the grid's layout has been 
		/// modified and the layout needs to be recreated.
		/// </summary>
		Modified = 1
	};
}
