using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Docking
{
	/// <summary>
	/// Extension helpers for removing elements from the dock tree.
	/// </summary>
	internal static class Extensions
	{
		/// <summary>
		/// Removes this element from its parent's Items collection until
		/// you reach a parent that's not just carrying one item.
		/// </summary>
		public static void Orphan(this FrameworkElement element)
		{
			while (true)
			{
				// Throws if the parent is not an ItemsControl.
				ItemsControl parent = (ItemsControl)element.Parent;
				if (parent == null)
				{
					return;
				}
				parent.Items.Remove(element);
				// The dock control root is never removed itself, even when it becomes empty.
				if (parent is WPF.Docking.C1DockControl)
				{
					break;
				}
				// Stops at the first ancestor that still has items; emptied ancestors are removed
				// one by one as it climbs.
				if (parent.Items.Count > 0)
				{
					return;
				}
				element = parent;
			}
		}
	}
}
