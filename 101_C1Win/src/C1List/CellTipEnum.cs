namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the method by which cell tips are presented to the user.
	/// </summary>
	public enum CellTipEnum
	{
		///<summary>
		///C1.Win.C1List.CellTipEnum.NoCellTips Specifies that the control is not to show cell tips.
		///C1.Win.C1List.C1TrueDBGrid.CellTips property.
		///</summary>
		NoCellTips = 0,
		/// <summary>
		/// C1.Win.C1List.CellTipEnum.Anchored Specifies that the control is to show anchored cell tips.
		/// C1.Win.C1List.C1TrueDBGrid.CellTips property.
		/// </summary>
		Anchored = 1,
		/// <summary>
		///C1.Win.C1List.CellTipEnum.Floating Specifies that the control is to show floating cell tips.
		///C1.Win.C1List.C1TrueDBGrid.CellTips property.
		/// </summary>
		Floating = 2,
	};
}
