using System;

namespace C1.WPF.Docking
{
	/// <summary>
	/// Represents the event data for the 
	/// <see cref="C1DockControl.SlidingOpened"/>,
	/// <see cref="C1DockControl.SlidingClosed"/>,
	/// <see cref="C1DockControl.SlidingOpening"/> and
	/// <see cref="C1DockControl.SlidingClosing"/> events.
	/// </summary>
	public class SlidingEventArgs : EventArgs
	{
		internal SlidingEventArgs() { }

		/// <summary>
		/// The selected item of the sliding tab control; null if that item is not a C1DockTabItem.
		/// </summary>
		public C1DockTabItem TabItem { get; internal set; }
	}
}
