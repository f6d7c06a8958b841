/*
 * Fluent configuration for a ListBox bound to items of type T. Each setter writes one control
 * property and returns the builder, so a later call to the same setter overwrites an earlier one.
 * Checked indexes and checked values each have two overloads, a params array and a collection,
 * which write the same property.
 */
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    public class ListBoxBuilder<T> : ItemsBoundControlBuilder<T, ListBox<T>, ListBoxBuilder<T>>
    {
        /// <summary>
        /// Calling CheckedIndexes() with no arguments passes an empty array, which replaces any
        /// indexes set earlier.
        /// </summary>
        public ListBoxBuilder<T> CheckedIndexes(params int[] value)
        {
            Object.CheckedIndexes = value;
            return this;
        }

        /// <summary>
        /// Writes the same CheckedValues property as the IEnumerable overload below, so whichever
        /// is called last wins.
        /// </summary>
        public ListBoxBuilder<T> CheckedValues(params object[] value)
        {
            Object.CheckedValues = value;
            return this;
        }

        public ListBoxBuilder(ListBox<T> component) : base(component) { }

        /// <summary>
        /// DisplayMemberPath, SelectedValuePath and CheckedMemberPath are stored as plain strings;
        /// they are not checked against T here.
        /// </summary>
        public ListBoxBuilder<T> DisplayMemberPath(string value)
        {
            Object.DisplayMemberPath = value;
            return this;
        }

        public ListBoxBuilder<T> SelectedValuePath(string value)
        {
            Object.SelectedValuePath = value;
            return this;
        }

        public ListBoxBuilder<T> IsContentHtml(bool value)
        {
            Object.IsContentHtml = value;
            return this;
        }

        public ListBoxBuilder<T> ItemFormatter(string value)
        {
            Object.ItemFormatter = value;
            return this;
        }

        /// <summary>
        /// SelectedIndex, SelectedItem and SelectedValue write three separate properties, and this
        /// builder does not make them agree with each other.
        /// </summary>
        public ListBoxBuilder<T> SelectedIndex(int value)
        {
            Object.SelectedIndex = value;
            return this;
        }

        public ListBoxBuilder<T> SelectedItem(T value)
        {
            Object.SelectedItem = value;
            return this;
        }

        public ListBoxBuilder<T> SelectedValue(object value)
        {
            Object.SelectedValue = value;
            return this;
        }

        /// <summary>
        /// The value is stored as given, with no range check.
        /// </summary>
        public ListBoxBuilder<T> MaxHeight(double value)
        {
            Object.MaxHeight = value;
            return this;
        }

        /// <summary>
        /// ItemTemplateId and ItemTemplateContent are separate properties, and setting one leaves
        /// the other as it was.
        /// </summary>
        public ListBoxBuilder<T> ItemTemplateId(string value)
        {
            Object.ItemTemplateId = value;
            return this;
        }

        public ListBoxBuilder<T> OnClientSelectedIndexChanged(string value)
        {
            Object.OnClientSelectedIndexChanged = value;
            return this;
        }

        public ListBoxBuilder<T> OnClientItemsChanged(string value)
        {
            Object.OnClientItemsChanged = value;
            return this;
        }

        public ListBoxBuilder<T> CheckedMemberPath(string value)
        {
            Object.CheckedMemberPath = value;
            return this;
        }

        public ListBoxBuilder<T> OnClientItemChecked(string value)
        {
            Object.OnClientItemChecked = value;
            return this;
        }

        public ListBoxBuilder<T> ItemTemplateContent(string value)
        {
            Object.ItemTemplateContent = value;
            return this;
        }

        public ListBoxBuilder<T> OnClientCheckedItemsChanged(string value)
        {
            Object.OnClientCheckedItemsChanged = value;
            return this;
        }

        public ListBoxBuilder<T> OnClientFormatItem(string value)
        {
            Object.OnClientFormatItem = value;
            return this;
        }

        public ListBoxBuilder<T> OnClientLoadedItems(string value)
        {
            Object.OnClientLoadedItems = value;
            return this;
        }

        public ListBoxBuilder<T> OnClientLoadingItems(string value)
        {
            Object.OnClientLoadingItems = value;
            return this;
        }

        /// <summary>
        /// Writes the same CheckedIndexes property as the params overload above.
        /// </summary>
        public ListBoxBuilder<T> CheckedIndexes(IList<int> value)
        {
            Object.CheckedIndexes = value;
            return this;
        }

        /// <summary>
        /// Writes the same CheckedValues property as the params overload above.
        /// </summary>
        public ListBoxBuilder<T> CheckedValues(IEnumerable<object> value)
        {
            Object.CheckedValues = value;
            return this;
        }

        public ListBoxBuilder<T> ItemRole(string value)
        {
            Object.ItemRole = value;
            return this;
        }

        public ListBoxBuilder<T> ShowGroups(bool value)
        {
            Object.ShowGroups = value;
            return this;
        }

        public ListBoxBuilder<T> CaseSensitiveSearch(bool value)
        {
            Object.CaseSensitiveSearch = value;
            return this;
        }

        /// <summary>
        /// The threshold is stored as given; no range check is made here.
        /// </summary>
        public ListBoxBuilder<T> VirtualizationThreshold(int value)
        {
            Object.VirtualizationThreshold = value;
            return this;
        }
    }
}
