namespace C1.Win.C1List.ListBase {
	/// <summary>
	/// None is 0, so a default-initialized value means no scrolling.
	/// </summary>
	internal enum ListBaseScrollMode:int {
		None = 0,
		Line = 1,
		Page = 2,
	}
} // C1.Win.C1List.ListBase
