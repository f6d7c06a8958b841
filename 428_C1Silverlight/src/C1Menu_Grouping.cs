/*
 * Keeps radio-style check groups for the menu: a map from group name to member items.
 * MoveToGroupName files an item under its group, and UpdateGroupChecks unchecks the other checked
 * members when an item is checked; OnItemsChanged calls both for each added item and its children.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;


namespace C1.Silverlight
{
    public partial class C1Menu
    {
        /// <summary>
        /// Holds only non-empty lists, since emptied groups are removed.
        /// </summary>
        private Dictionary<string, List<C1MenuItem>> _checkGRoups;

        internal void UpdateGroupChecks(C1MenuItem checkedItem)
        {
            // An item with no group, or one that is not checked, leaves the others untouched.
            if (!string.IsNullOrEmpty(checkedItem.GroupName) && checkedItem.IsChecked)
            {
                List<C1MenuItem> groupRadios = null;
                if (_checkGRoups.TryGetValue(checkedItem.GroupName, out groupRadios))
                {
                    foreach (var radioItem in groupRadios)
                    {
                        if (radioItem.IsChecked && radioItem != checkedItem)
                        {
                            radioItem.IsChecked = false;
                        }
                    }
                }
            }
        }


        internal void MoveToGroupName(string oldGroup, string newGroup, C1MenuItem item)
        {
            List<C1MenuItem> groupCheckItems;
            // OnItemsChanged passes the same name as old and new, so the item is removed before
            // being added back, which keeps it from appearing twice.
            if (!string.IsNullOrEmpty(oldGroup) && _checkGRoups.TryGetValue(oldGroup, out groupCheckItems))
            {
                groupCheckItems.Remove(item);
                if (groupCheckItems.Count == 0)
                {
                    _checkGRoups.Remove(oldGroup);
                }
            }

            if (!string.IsNullOrEmpty(newGroup))
            {
                if (!_checkGRoups.ContainsKey(newGroup))
                {
                    _checkGRoups.Add(newGroup, new List<C1MenuItem>());
                }

                _checkGRoups[newGroup].Add(item);
            }
        }
    }
}
