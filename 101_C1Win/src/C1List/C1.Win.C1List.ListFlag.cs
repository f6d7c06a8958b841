namespace C1.Win.C1List {
	/// <summary>
	/// Off is 0, so a default-initialized value is Off.
	/// </summary>
	internal enum ListFlag:int {
		Off = 0,
		On = 1,
	}
} // namespace C1.Win.C1List
