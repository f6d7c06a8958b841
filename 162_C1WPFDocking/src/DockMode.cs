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
		Hidden,
		/// <summary>
		/// The name the newer layout (161's C1DockControlPanel and C1DockSlidingPanel) reads for a docked item, where
		/// this version read Docked: the same mode.
		/// </summary>
		Auto = Docked
	}
}
