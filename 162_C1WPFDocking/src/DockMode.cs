namespace C1.WPF.Docking
{
	/// <summary>
	/// Where a pane lives: docked at an edge, sliding in from an edge, in a floating window, or not
	/// shown.
	/// </summary>
	public enum DockMode
	{
		Docked,
		Sliding,
		Floating,
		Hidden
	}
}
