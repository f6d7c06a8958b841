/*
 * Searches the WPF visual tree through VisualTreeHelper for elements assignable to a given type.
 * Child searches go downward from a start element. Parent searches walk up from it and can stop at
 * an end element or step to a FrameworkElement's logical Parent where the visual chain ends. Each
 * of the three shorter GetParentOfType overloads forwards to the four-argument form.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Collections.Generic;

namespace C1.WPF
{
    internal static class VTreeHelper
	{
        #region Child finding

		/// <summary>
		/// Follows only the first child at each level and returns the first match on that chain, or
		/// null when the chain ends; the start element itself is never tested.
		/// </summary>
		public static DependencyObject GetChildOfType(
			DependencyObject reference, Type type)
		{
			DependencyObject result = null;
			int childCount = VisualTreeHelper.GetChildrenCount(reference);
			if (childCount > 0)
			{
				result = VisualTreeHelper.GetChild(reference, 0);
				while (result != null)
				{
					if (type.IsAssignableFrom(result.GetType()))
						return result;
					if (VisualTreeHelper.GetChildrenCount(result) > 0)
						result = VisualTreeHelper.GetChild(result, 0);
					else
						break;
				}
			}
			return null;
		}

		/// <summary>
		/// Depth-first over all children, adding matches to list in visual order; the descendants
		/// of a matching element are not searched. list must not be null.
		/// </summary>
		public static void GetChildrenOfType(DependencyObject reference, Type type, ref IList<DependencyObject> list)
		{
			DependencyObject result = null;
			int childCount = VisualTreeHelper.GetChildrenCount(reference);
			for (int x = 0; x < childCount; x++)
			{
				result = VisualTreeHelper.GetChild(reference, x);
				if (result != null)
				{
					if (type.IsAssignableFrom(result.GetType()))
					{
						list.Add(result);						
					}
					else
					{
						if (VisualTreeHelper.GetChildrenCount(result) > 0)
							GetChildrenOfType(result, type, ref list);
					}
				}
			}
		}		
		#endregion

		#region Parent finding

		public static DependencyObject GetParentOfType(
			DependencyObject reference, Type type)
		{
			return GetParentOfType(reference, type, null, false);
		}

		public static DependencyObject GetParentOfType(
			DependencyObject reference, Type type, DependencyObject endObject)
		{
			return GetParentOfType(reference, type, endObject, false);
		}		

		public static DependencyObject GetParentOfType(
			DependencyObject reference, Type type, bool lookOutsideVisualTree)
		{
			return GetParentOfType(reference, type, null, lookOutsideVisualTree);
		}

		/// <summary>
		/// The start element is not tested, and the first ancestor assignable to type is returned.
		/// Reaching endObject returns null, so endObject itself is never a match.
		/// </summary>
		public static DependencyObject GetParentOfType(
			DependencyObject reference, Type type, DependencyObject endObject, bool lookOutsideVisualTree)
		{
			if (reference == null)
				return null;			

			while (true)
			{
				DependencyObject parent = VisualTreeHelper.GetParent(reference);
				if (parent == null)
				{
					// When the visual chain ends, a FrameworkElement's logical Parent lets the
					// walk continue.
					if (lookOutsideVisualTree)
					{
						FrameworkElement fwRef = reference as FrameworkElement;                        
                        if (fwRef != null)
                            parent = fwRef.Parent;                        
					}
				}

				if (parent == null)
					return null;

				if (parent == endObject)
					return null;

				if (type.IsAssignableFrom(parent.GetType()))
				{
					return parent;
				}

				reference = parent;
			}
		}

		/// <summary>
		/// Returns the first ancestor assignable to any of the given types, checking them in list
		/// order at each level. Only visual parents are followed, and reaching endObject returns
		/// null.
		/// </summary>
		public static DependencyObject GetFirstParent(
			DependencyObject reference, IList<Type> types, DependencyObject endObject)
		{
			if (reference == null)
				return null;

			while (true)
			{
				var parent = VisualTreeHelper.GetParent(reference);
				if (parent == null)
					return null;

				if (parent == endObject)
					return null;

				var type = parent.GetType();
				foreach (var t in types)
				{
					if (t.IsAssignableFrom(type))
					{
						return parent;
					}
				}

				reference = parent;
			}
		}
		#endregion
	}
}
