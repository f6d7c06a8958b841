using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using JsonNet = C1.JsonNet;
using System.Collections.Generic;


namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a control that allows the user to make selections from a list.
    /// </summary>
    /// <typeparam name="T">Type to bind.</typeparam>
    public class ListBox<T> : ItemsBoundControl<T>
    {
        /// <summary>
        /// ItemTemplateId and ItemTemplateContent exclude each other, and setting either one clears
        /// the other.
        /// </summary>
        private string _itemTemplateId;
        private string _itemTemplateContent;
        /// <summary>
        /// Both checked collections are created lazily on first read, so the getters never return
        /// null unless null was assigned.
        /// </summary>
        private IList<int> _checkedIndexes;
        private IEnumerable<object> _checkedValues;

         /// <summary>
        /// Creates new instance of <see cref="ListBox{T}" /> class
        /// </summary>
        public ListBox() : base()
        {
            // Runs after the ItemsBoundControl constructor, so these defaults win.
            Initialize();
        }
        private void Initialize()
        {
            // set default values.
            this.SelectedIndex = -1;

            // Defaults for SelectedIndex, ItemRole and CaseSensitiveSearch match their
            // DefaultValue attributes, so untouched values are recognised as defaults.
            this.ItemRole = "option";

            this.CaseSensitiveSearch = false;

            // Runs last, after the simple defaults have been set.
            CustomInitialize();
        }
        #region ** options
        /// <summary>
        /// Gets or sets a property path or index to use when returning the "displayed" value of each item.
        /// </summary>
        [C1Ignore]
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a property path or index to use when returning the selected value of each item.
        /// </summary>
        [C1Ignore]
        public string SelectedValuePath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether content is HTML (rather than plain text).
        /// </summary>
        /// <remarks>Be careful when setting this property to <c>true</c> in cases where content is generated based on user input.</remarks>
        [C1Ignore]
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets a function used to generate content for items.
        /// </summary>
        [C1Ignore]
        public string ItemFormatter { get; set; }

        /// <summary>
        /// Gets or sets the index of the selected item in the control.
        /// </summary>
        [C1Ignore, DefaultValue(-1)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the selected item in a flat list.
        /// </summary>
        [C1Ignore]
        public T SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the value of the selected item, obtained using the <see cref="SelectedValuePath" /> property.
        /// </summary>
        [C1Ignore]
        public object SelectedValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum height for the list in pixels.
        /// </summary>
        /// <remarks>Note that this option is deprecated and will be removed in future releases. In the meantime, try using CSS instead.</remarks>
        [C1Ignore]
        public double MaxHeight { get; set; }

        /// <summary>
        /// Gets or sets the ID of a <c>script</c> element containing
        /// a template used to create list items.
        /// </summary>
        [C1Ignore]
        public string ItemTemplateId
        {
            // The template is held either as an element id or as inline content, never both at
            // once.
            get { return this._GetItemTemplateId(); }
            set { this._SetItemTemplateId(value); }
        }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'selectedIndexChanged' event occurs. (C# code equivalent: 'SelectedIndexChanged'.)
        /// </summary>
        [C1Ignore, JsonNet.Json(true, 1, "selectedIndexChanged")]
        public string OnClientSelectedIndexChanged { get; set; }

        /// <summary> 
        /// Gets or sets the name of the function to execute when the 'itemsChanged' event occurs. (C# code equivalent: 'ItemsChanged'.)
        /// </summary>
        [C1Ignore]
        public string OnClientItemsChanged { get; set; }

        /// <summary>
        /// Gets or sets a property path or index to use when determining the "checked" state of each item.
        /// </summary>
        [C1Ignore]
        public string CheckedMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'itemChecked' event occurs. (C# code equivalent: 'ItemChecked'.)
        /// </summary>
        [C1Ignore]
        public string OnClientItemChecked { get; set; }

        /// <summary>
        /// Gets or sets a template used to generate content for items.
        /// </summary>
        [C1Ignore]
        public string ItemTemplateContent
        {
            get { return this._GetItemTemplateContent(); }
            set { this._SetItemTemplateContent(value); }
        }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'checkedItemsChanged' event occurs. (C# code equivalent: 'CheckedItemsChanged'.)
        /// </summary>
        [C1Ignore]
        public string OnClientCheckedItemsChanged { get; set; }

        /// <summary>
        /// Gets or sets a function used to customize individual items in the list.
        /// </summary>
        /// <remarks>Note: Use only CSS classes for customizing. Do not use HTML IDs if there are multiple elements.</remarks>
        [C1Ignore]
        public string OnClientFormatItem { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'loadedItems' event occurs. (C# code equivalent: 'LoadedItems'.)
        /// </summary>
        [C1Ignore]
        public string OnClientLoadedItems { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'loadingItems' event occurs. (C# code equivalent: 'LoadingItems'.)
        /// </summary>
        [C1Ignore]
        public string OnClientLoadingItems { get; set; }

        /// <summary>
        /// Gets or sets an <see cref="IList"/> containing the checked items.
        /// </summary>
        [C1Ignore]
        public IList<int> CheckedIndexes
        {
            // Reading this creates and keeps an empty list when none is set, so callers can add to
            // it directly.
            get { return this._GetCheckedIndexes(); }
            set { this._SetCheckedIndexes(value); }
        }

        /// <summary>
        /// Gets or sets an <see cref="IEnumerable"/> containing the values of the checked items.
        /// </summary>
        [C1Ignore]
        public IEnumerable<object> CheckedValues
        {
            get { return this._GetCheckedValues(); }
            set { this._SetCheckedValues(value); }
        }

        /// <summary>
        /// Gets or sets the value of 'role' attribute set to all items in the control.
        /// </summary>
        [C1Ignore, DefaultValue("option")]
        public string ItemRole { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether the records are grouped by the <c>groups</c> property.
        /// </summary>
        /// <remarks>This property only has effect when the <c>itemsSource</c> object contains a <c>groups</c> property that defines grouping. For details, see the <see cref="ListBox{T}" /> topic.</remarks>
        [C1Ignore]
        public bool ShowGroups { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether incremental searches match any part or the beginning of list item's text.
        /// </summary>
        [C1Ignore, DefaultValue(false)]
        public bool CaseSensitiveSearch { get; set; }
        #endregion //** options

        private string _GetItemTemplateId()
        {
            return this._itemTemplateId;
        }

        /// <summary>
        /// Clears any inline template first, so the id becomes the only template source. Assigning
        /// null clears both.
        /// </summary>
        private void _SetItemTemplateId(string id)
        {
            this._itemTemplateContent = null;
            this._itemTemplateId = id;
        }

        private string _GetItemTemplateContent()
        {
            return this._itemTemplateContent;
        }

        /// <summary>
        /// Mirror of _SetItemTemplateId. The last template form assigned wins.
        /// </summary>
        private void _SetItemTemplateContent(string content)
        {
            this._itemTemplateId = null;
            this._itemTemplateContent = content;
        }

        private void CustomInitialize()
        {
            // Server reading is turned off for this list control.
            DisableServerRead();
        }

        private IList<int> _GetCheckedIndexes()
        {
            // Creates the list on first read. If null is assigned later, the next read recreates
            // an empty list.
            return this._checkedIndexes ?? (this._checkedIndexes = new List<int>());
        }

        private void _SetCheckedIndexes(IList<int> value)
        {
            this._checkedIndexes = value;
        }

        private IEnumerable<object> _GetCheckedValues()
        {
            // Lazily supplies an empty List<object>. A caller-supplied sequence is kept as given.
            return this._checkedValues ?? (this._checkedValues = new List<object>());
        }

        private void _SetCheckedValues(IEnumerable<object> value)
        {
            this._checkedValues = value;
        }
    }
}
