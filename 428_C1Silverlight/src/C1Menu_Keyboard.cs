using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

#if NETFX_CORE
using CoreCommands = VelteNor.Core.Commands;
using C1.Silverlight.TreeView;
#else
using System.Windows.Threading;
#endif

namespace C1.Silverlight
{
	public partial class C1Menu
	{
		internal virtual void OnKeyUp(C1KeyEventArgs e)
		{
			// If there is an item highlighted, perform 
			// the corresponding action (OnMouseClick)
			if ((HighlightedItem != null) && (e.Key == Key.Enter))
			{
				HighlightedItem.OnMouseClick(null, null);
			}
		}

		internal virtual void OnKeyDown(C1KeyEventArgs e)
		{
			// If the item pressed is Escape, close the menu and leave.
			if (e.Key == Key.Escape)
			{
				CloseMenu();
			}

			// There is an item highlighted
			else if ((HighlightedItem != null) && (e.Key != Key.Enter))
			{
				C1MenuItem newHighlighted = HighlightedItem.HandleKey(e.Key);

				if (HighlightedItem.ParentItem == newHighlighted)
				{
					newHighlighted.OnSubmenuClosing(new CancelSourceEventArgs() { Source = newHighlighted, Cancel = false });
				}

				// To highlight an item in sub-menu, it must be visible. Open the parent.
				EnsureVisible(newHighlighted);

				newHighlighted.IsHighlighted = true;
			}
		}

		private void EnsureVisible(C1MenuItem menuItem)
		{
			OpenHierarchy(menuItem);
		}

		private void OpenHierarchy(C1MenuItem menuItem)
		{
			if (!menuItem.IsFirstLevel && !menuItem.ParentItem.IsSubmenuOpen)
			{
				OpenHierarchy(menuItem.ParentItem);
				menuItem.ParentItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = menuItem.ParentItem, Cancel = false });
			}
		}
	}
}
