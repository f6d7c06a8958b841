/*
 * Keeps a static registry of toggle buttons keyed by group name, held through weak references so
 * the registry does not keep buttons alive, and unchecks group siblings to give radio-button
 * behavior. OnGroupNameChanged moves a button by unregistering it from the old name and then
 * registering it under the new one, and both paths drop dead references. UpdateRadioButtonGroup
 * reads the group through the dictionary indexer, so Register must have added that name first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace C1.WPF.Ribbon
{
	static class C1ToggleHostHelper
	{
		/// <summary>
		/// Created by the first Register call and null until then, which Unregister allows for.
		/// </summary>
		static Dictionary<string, List<WeakReference>> _groupNameToElements;
		internal static void OnGroupNameChanged(ToggleButton toggleButton, string oldGroupName, string newGroupName)
		{
			Unregister(oldGroupName, toggleButton);
			Register(newGroupName, toggleButton);
		}

		internal static void Register(string groupName, ToggleButton toggleButton)
		{
			if (_groupNameToElements == null)
			{
				_groupNameToElements = new Dictionary<string, List<WeakReference>>(1);
			}

			// Null or empty names register nothing, so such buttons never join a group.
			if (String.IsNullOrEmpty(groupName))
			{
				return;
			}

			List<WeakReference> elements = null;
			if ((!_groupNameToElements.TryGetValue(groupName, out elements)) || (elements == null))
			{
				elements = new List<WeakReference>(1);
				_groupNameToElements[groupName] = elements;
			}
			else
			{
				// Purge expired references and ensure list is in a good state.
				PurgeExpiredReferences(elements, null);
			}

			elements.Add(new WeakReference(toggleButton));
		}

		internal static void Unregister(string groupName, ToggleButton toggleButton)
		{
			// Null becomes the empty key, which Register never stores, so the lookup then finds
			// nothing.
			if (groupName == null)
			{
				groupName = "";
			}

			List<WeakReference> elements = null;
			if (_groupNameToElements != null)
			{
				if (_groupNameToElements.TryGetValue(groupName, out elements))
				{
					if (elements != null)
					{
						// Purge expired references and the element to unregister while ensuring list is in a good state.
						PurgeExpiredReferences(elements, toggleButton);

						// remove empty lists
						if (elements.Count == 0)
						{
							_groupNameToElements.Remove(groupName);
						}
					}
				}
			}
		}

		/// <summary>
		/// After a removal the index does not advance, so the item shifted into slot i is checked
		/// next; for [dead, A, B] with A to remove, the result is [B].
		/// </summary>
		internal static void PurgeExpiredReferences(List<WeakReference> elements, object elementToRemove)
		{
			int i = 0;
			while (i < elements.Count)
			{
				object target = elements[i].Target;

				if ((target == null) || (target == elementToRemove))
				{
					elements.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>
		/// Returns the topmost logical ancestor, or null when obj has no parent or is not a
		/// FrameworkElement.
		/// </summary>
		internal static DependencyObject GetParent(DependencyObject obj)
		{
			DependencyObject parent = null;
			FrameworkElement frameworkObj;
			while ((frameworkObj = obj as FrameworkElement) != null)
			{
				if (frameworkObj.Parent == null) break;
				parent = frameworkObj.Parent;
				obj = parent;
			}
			return parent;
		}

		internal static void UpdateRadioButtonGroup(string groupName, ToggleButton toggleButton)
		{
			if (!String.IsNullOrEmpty(groupName))
			{
				DependencyObject parent = GetParent(toggleButton);

				List<WeakReference> siblingMembers = _groupNameToElements[groupName];
				int j = 0;
				while (j < siblingMembers.Count)
				{
					ToggleButton sibling = siblingMembers[j].Target as ToggleButton;
					if (sibling == null)
					{
						// Remove the reference.
						// This occurs when the target ToggleButton has died.
						siblingMembers.RemoveAt(j);
						continue;
					}
					else if (sibling != toggleButton)
					{
						bool? siblingIsChecked = sibling.IsChecked;
						// A checked sibling under a different root stays checked, so the same
						// group name in separate trees does not interfere.
						if (siblingIsChecked == true && parent == GetParent(sibling))
						{
							sibling.IsChecked = false;
						}
					}
					j++;
				}
			}
		}
	}
}
