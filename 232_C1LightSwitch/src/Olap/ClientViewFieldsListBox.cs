/*
 * A list box that keeps a semicolon-separated list of excluded field names in the string value of
 * the IPropertyEntry held in its Tag. OnApplyTemplate loads that list, and ExcludeField and
 * IncludeField change it and write it back through UpdateValue. ClientViewFieldsCheckBox calls
 * these from its Loaded, Checked and Unchecked handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.LightSwitch.Designers.PropertyPages;
using System.Linq;

namespace C1.LightSwitch.Olap
{
    public class ClientViewFieldsListBox : ListBox
    {
        private string value = string.Empty;
        private List<string> names = new List<string>();

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Without ItemsSource, Tag is not read and the list starts empty.
            if (this.ItemsSource != null)
            {
                IPropertyEntry entry = (IPropertyEntry)Tag;
                value = (string)entry.PropertyValue.Value ?? string.Empty;
                // Empty entries are dropped, so "a;;b" loads as ["a","b"] and is written back as
                // "a;b".
                names = value.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            else
            {
                value = string.Empty;
                names = new List<string>();
            }

        }

        #region Methods

        internal void ExcludeField(string name)
        {
            // The guard stops duplicates from being added. Any duplicates already present in the
            // loaded value stay, and Remove deletes only the first one.
            if (!ContainsField(name))
            {
                names.Add(name);
                UpdateValue();
            }
        }

        internal void IncludeField(string name)
        {
            if (ContainsField(name))
            {
                names.Remove(name);
                UpdateValue();
            }
        }

        internal bool ContainsField(string name)
        {
            return names.Contains(name);
        }

        internal void UpdateValue()
        {
            value = string.Join(";", names);
            IPropertyEntry entry = (IPropertyEntry)Tag;
            entry.PropertyValue.Value = value;
        }
        #endregion
    }
}
