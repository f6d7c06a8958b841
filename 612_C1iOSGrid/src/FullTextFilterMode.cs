namespace C1.iOS.Grid
{
	/// <summary>
	/// Picks when the full-text filter applies: on each keystroke or once input is finished.
	/// </summary>
	public enum FullTextFilterMode
	{
		WhileTyping = 0,
		WhenCompleted = 1
	}
}
