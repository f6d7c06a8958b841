using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a <see cref="ListBox{T}"/> control using a fluent interface.
    /// </summary>
    /// <typeparam name="T">Type of items in the ListBox control.</typeparam>
    public class ListBoxBuilder<T> : ItemsBoundControlBuilder<T, ListBox<T>, ListBoxBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListBoxBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        public ListBoxBuilder(ListBox<T> component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.DisplayMemberPath"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the name of the property that provides the Display text in this control.</para>
        /// </param>
        public ListBoxBuilder<T> DisplayMemberPath(string value)
        {
            // DisplayMemberPath and SelectedValuePath are property-name strings; nothing here
            // checks them against T.
            Object.DisplayMemberPath = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.SelectedValuePath"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>  A value that specifies the name of the property that provides the Display text that is bound to the value in this control.</para>
        /// </param>
        public ListBoxBuilder<T> SelectedValuePath(string value)
        {
            Object.SelectedValuePath = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.IsContentHtml"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value indicating whether this ListBox loads and shows the items' content as HTML instead of as plain text.</para>
        /// </param>
        public ListBoxBuilder<T> IsContentHtml(bool value)
        {
            // Only stores the flag; this builder does no encoding of item text.
            Object.IsContentHtml = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.ItemFormatter"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the name of a JavaScript function that's used to apply custom formatting to the
        /// items in the control, overriding the default formatting.</para>
        /// </param>
        public ListBoxBuilder<T> ItemFormatter(string value)
        {
            Object.ItemFormatter = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.SelectedIndex"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the index of the selected item in the ListBox control.</para>
        /// </param>
        public ListBoxBuilder<T> SelectedIndex(int value)
        {
            // SelectedIndex, SelectedItem and SelectedValue are three separate properties; setting
            // one does not clear or update the others here.
            Object.SelectedIndex = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.SelectedItem"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>An value that specifies the selected item in the ListBox control.</para>
        /// </param>
        public ListBoxBuilder<T> SelectedItem(T value)
        {
            Object.SelectedItem = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.SelectedValue"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the value in the ListBox control.</para>
        /// </param>
        public ListBoxBuilder<T> SelectedValue(object value)
        {
            Object.SelectedValue = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.MaxHeight"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the maximum height of the ListBox control.</para>
        /// </param>
        public ListBoxBuilder<T> MaxHeight(double value)
        {
            // Stored without a range check; zero or negative heights pass through.
            Object.MaxHeight = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.ItemTemplateId"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the 'id' (or '#id') of an element containing a template used to build dynamic items.</para>
        /// </param>
        public ListBoxBuilder<T> ItemTemplateId(string value)
        {
            // ItemTemplateId and ItemTemplateContent are separate properties; setting one does not
            // clear the other.
            Object.ItemTemplateId = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ListBox{T}.OnClientSelectedIndexChanged"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        public ListBoxBuilder<T> OnClientSelectedIndexChanged(string value)
        {
            Object.OnClientSelectedIndexChanged = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.OnClientItemsChanged"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the name of a JavaScript function that the control calls when items are changed.</para>
        /// </param>
        public ListBoxBuilder<T> OnClientItemsChanged(string value)
        {
            Object.OnClientItemsChanged = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.CheckedMemberPath"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A Value specifying path to the value property that provides the checked state indicator.
        ///   This property allows enabling checkboxes before list items.</para>
        /// </param>
        public ListBoxBuilder<T> CheckedMemberPath(string value)
        {
            Object.CheckedMemberPath = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.OnClientItemChecked"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the name of a JavaScript function that the control calls when the 'checked' property
        ///   of an item is changed.</para>
        /// </param>
        public ListBoxBuilder<T> OnClientItemChecked(string value)
        {
            Object.OnClientItemChecked = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.ItemTemplateContent"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the template string (inline template) of the items in the ListBox.</para>
        /// </param>
        public ListBoxBuilder<T> ItemTemplateContent(string value)
        {
            Object.ItemTemplateContent = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.OnClientCheckedItemsChanged"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the name of a JavaScript function that's called when the index of the 'checked' items
        ///   changes and the '.CheckedIndexes' property is set.</para>
        /// </param>
        public ListBoxBuilder<T> OnClientCheckedItemsChanged(string value)
        {
            Object.OnClientCheckedItemsChanged = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.OnClientFormatItem"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the name of a JavaScript function that the control calls when an item is added to or
        ///   removed from the ListBox control.</para>
        /// </param>
        public ListBoxBuilder<T> OnClientFormatItem(string value)
        {
            Object.OnClientFormatItem = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.OnClientLoadedItems"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the name of a JavaScript function that the control calls after loading items.</para>
        /// </param>
        public ListBoxBuilder<T> OnClientLoadedItems(string value)
        {
            // OnClientLoadedItems and OnClientLoadingItems hold separate handler names; setting
            // one leaves the other unchanged.
            Object.OnClientLoadedItems = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.OnClientLoadingItems"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the name of a JavaScript function that the control calls before loading items.</para>
        /// </param>
        public ListBoxBuilder<T> OnClientLoadingItems(string value)
        {
            Object.OnClientLoadingItems = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.CheckedIndexes"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A collection containing the bound values of the checked items.</para>
        /// </param>
        public ListBoxBuilder<T> CheckedIndexes(IList<int> value)
        {
            // A List<int> binds to this overload. An int[] argument binds to the params overload
            // below in its normal form, because the array is an identity match there.
            Object.CheckedIndexes = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.CheckedValues"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A collection containing the bound values of the checked items.</para>
        /// </param>
        public ListBoxBuilder<T> CheckedValues(IEnumerable<object> value)
        {
            // A List<string> binds here through IEnumerable covariance. A List<int> does not, so
            // it falls to the params overload as a single element.
            Object.CheckedValues = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ListBox{T}.ItemRole"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        public ListBoxBuilder<T> ItemRole(string value)
        {
            // ItemRole is stored as given; no check against role names happens here.
            Object.ItemRole = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.ShowGroups"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public ListBoxBuilder<T> ShowGroups(bool value)
        {
            // ShowGroups and CaseSensitiveSearch are plain flags stored as given.
            Object.ShowGroups = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.CaseSensitiveSearch"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> Whether to perform case-sensitive searches </para>
        /// </param>
        public ListBoxBuilder<T> CaseSensitiveSearch(bool value)
        {
            Object.CaseSensitiveSearch = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.CheckedIndexes"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A list of indexes of checked items.</para>
        /// </param>
        public ListBoxBuilder<T> CheckedIndexes(params int[] value)
        {
            // CheckedIndexes() with no arguments passes an empty array, not null.
            // CheckedIndexes(1, 3) passes a two-element array.
            Object.CheckedIndexes = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="ListBox{T}.CheckedValues"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A list of bound values to check for.</para>
        /// </param>
        public ListBoxBuilder<T> CheckedValues(params object[] value)
        {
            // A string[] passes through as the array itself by array covariance. An int[] becomes
            // one element: CheckedValues(new[] {1, 2}) yields a length-1 array holding the int[].
            // CheckedValues(null) binds here with a null array.
            Object.CheckedValues = value;
            return this;
        }
    }
}
