using System;

namespace C1.WPF.Docking
{
	/// <summary>
	/// Provides data for the <see cref="C1DockControl.ItemDockModeChanged" /> event.
	/// </summary>
	public class ItemDockModeChangedEventArgs : EventArgs
	{
		internal ItemDockModeChangedEventArgs() { }

		/// <summary>
		/// The tab control whose mode changed.
		/// </summary>
		public C1DockTabControl TabControl { get; internal set; }

		/// <summary>
		/// Mode before the change; compare with NewValue to see the transition.
		/// </summary>
		public DockMode OldValue { get; internal set; }

		public DockMode NewValue { get; internal set; }
	}
}
