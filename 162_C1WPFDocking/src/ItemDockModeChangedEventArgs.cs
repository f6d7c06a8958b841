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
		/// The tab control or group whose mode changed (the newer version raises the event for groups too).
		/// </summary>
		public System.Windows.Controls.ItemsControl Control { get; internal set; }

		/// <summary>
		/// The tab control whose mode changed; null when it is a group.
		/// </summary>
		public C1DockTabControl TabControl { get { return Control as C1DockTabControl; } }

		/// <summary>
		/// Mode before the change; compare with NewValue to see the transition.
		/// </summary>
		public DockMode OldValue { get; internal set; }

		public DockMode NewValue { get; internal set; }
	}
}
