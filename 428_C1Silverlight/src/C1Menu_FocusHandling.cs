using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;

#if WINDOWS_PHONE
using C1.Phone.Menu;
#else
#if NETFX_CORE
using C1.Silverlight.TreeView;
#else
using System.Windows.Threading;
using System.Collections;
#endif
#endif

namespace C1.Silverlight
{
	public partial class C1Menu
	{
		private void OnLostFocusTimerTick(object sender, EventArgs e)
		{
			CloseMenu();
			_lastFocus = null;
			_isLostFocusTimerTriggerred = true;
			_lostFocusTimer.Stop();
		}

		internal virtual void OnGotFocus(object sender, RoutedEventArgs e)
		{
			if (e != null && e.OriginalSource != this)
			{
				return;
			}

			if (!_isLostFocusTimerTriggerred)
			{
				_lostFocusTimer.Stop();
			}

			if (MenuItems.Count > 0 && HighlightedItem == null)
			{
				if (_lastFocus == null)
				{
					((C1MenuItem)MenuItems[0]).IsHighlighted = true;
				}
				else
				{
					_lastFocus.IsHighlighted = true;
				}
			}
		}

		internal virtual void OnLostFocus(object sender, RoutedEventArgs e)
		{
			if (e != null && e.OriginalSource != this)
			{
				return;
			}

			FrameworkElement target = FocusManager.GetFocusedElement() as FrameworkElement;

			if (AutoClose)
			{
				if (target == null || !BelongsToMenu(target))
				{
					_lostFocusTimer.Start();
					_isLostFocusTimerTriggerred = false;
					return;
				}
			}

			_lastFocus = HighlightedItem;
		}

		internal bool BelongsToMenu(FrameworkElement target)
		{
			bool result = false;

			if (target != null)
			{
				if (target == this)
				{
					result = true;
				}
				else
				{
					IList<FrameworkElement> parents = GetAllParents(target);

					if (parents.Contains(this))
					{
						result = true;
					}
					else
					{
						C1MenuItem parentMenuItem = parents.FirstOrDefault(fe => typeof(C1MenuItem).IsAssignableFrom(fe.GetType())) as C1MenuItem;
						if (parentMenuItem != null && parentMenuItem.Menu == this)
						{
							result = true;
						}
					}
				}
			}

			return result;
		}

		private IList<FrameworkElement> GetAllParents(FrameworkElement elem)
		{
			List<FrameworkElement> parents = new List<FrameworkElement>();
			if (elem == null)
			{
				return parents;
			}

			FrameworkElement dependencyObject = elem;

			bool parentFound = false;

			while (!parentFound)
			{
				FrameworkElement parent = VisualTreeHelper.GetParent(dependencyObject) as FrameworkElement;
				parent = parent ?? dependencyObject.Parent as Popup;

				if (parent != null)
				{
					dependencyObject = parent;
					parents.Add(dependencyObject);
				}

				parentFound = parent == null;
			}

			return parents;
		}
	}
}
