using System;
using System.ComponentModel;
using System.Collections.Generic;
using C1.Web.Mvc.Serialization;
using JsonNet = C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The <see cref="MultiSelect{T}"/> control displays a drop-down containing a list of items with check boxes, allowing users to select 'multiple' items.
    /// </summary>
    /// <typeparam name="T">Type to bind.</typeparam>
    public class MultiSelect<T> : ComboBoxBase<T>, ISupportUpdater
    {
        /// <summary>
        /// Checked state is held as indexes and values. Both collections are lazily created so the
        /// getters never return null.
        /// </summary>
        IList<int> _checkedIndexes;
        IEnumerable<object> _checkedValues;

        /// <summary>
        /// Creates new instance of <see cref="MultiSelect{T}" /> class
        /// </summary>
        public MultiSelect() : base()
        {
            // Runs after the ComboBoxBase constructor, so these defaults override the base values.
            Initialize();
        }
        private void Initialize()
        {
            // 2 matches DefaultValue(2) on MaxHeaderItems.
            this.MaxHeaderItems = 2;
            this.ShowFilterInput = false;
            // ShowFilterInput false and CheckOnFilter true match their DefaultValue attributes.
            this.CheckOnFilter = true;
        }
        #region ** options

        /// <summary>
        /// Gets an <see cref="IList"/> containing the checked items.
        /// </summary>
        [C1Ignore]
        public IList<int> CheckedIndexes
        {
            // Despite the "Gets" summary, this also has a setter. Setting it replaces the stored
            // list.
            get { return this._GetCheckedIndexes(); }
            set { this._SetCheckedIndexes(value); }
        }

        /// <summary>
        /// Gets or sets a property path or index to use when assigning the checked value of each item.
        /// </summary>
        public string CheckedMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the format string used to create the header content.
        /// </summary>
        public string HeaderFormat { get; set; }

        /// <summary>
        /// Gets or sets a function used to create the header content.
        /// </summary>
        [C1Ignore]
        public string HeaderFormatter { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of template items to show in the header.
        /// </summary>
        [DefaultValue(2)]
        public int MaxHeaderItems { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'checkedItemsChanged' event occurs. (C# code equivalent: 'CheckedItemsChanged'.)
        /// </summary>
        [C1Ignore]
        public string OnClientCheckedItemsChanged { get; set; }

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
        /// Ignored property. Gets or sets a value that indicates whether pressing the TAB key while entering text causes the control to automatically expand its matching list and select the first suggestion.
        /// </summary>
        /// <remarks>Note that <c>AutoExpandSelection</c> makes it very difficult to enter arbitrary text because matching entries are expanded and selected automatically as you type.</remarks>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoExpandSelection { get; set; }

        /// <summary>
        /// Ignored property. Gets or sets a property path of the objects in the <c>itemsSource</c> array used to create header content.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override string HeaderPath { get; set; }

        /// <summary>
        /// Ignored property. Gets or sets a value indicating whether the user must select an item in the control.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsRequired { get; set; }

        /// <summary>
        /// Ignored property. Gets or sets a value that determines whether the user can enter values that are not in the <c>itemsSource</c> collection.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsEditable { get; set; }
        
        /// <summary>
        /// Ignored property. Gets or sets the index of the selected item in the control.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override int SelectedIndex { get; set; }

        /// <summary>
        /// Ignored property. Gets or sets the selected item in a flat list.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override T SelectedItem { get; set; }

        /// <summary>
        /// Ignored property. Gets or sets the value of the selected item, obtained using the <c>selectedValuePath</c> property.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override object SelectedValue { get; set; }

        /// <summary>
        /// Ignored property. Gets or sets the name of the function to execute when the 'textChanged' event occurs. (C# code equivalent: 'TextChanged'.)
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override string OnClientTextChanged { get; set; }

        /// <summary>
        /// Ignored property. Gets or sets the text shown in the control.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the label of the 'Select All' checkbox.
        /// </summary>
        public string SelectAllLabel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a 'Select All' checkbox at the top of the drop-down.
        /// </summary>
        public bool ShowSelectAllCheckbox { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show an input element for the user to type into in order to filter the items in the control.
        /// </summary>
        [C1Ignore, DefaultValue(false)]
        public bool ShowFilterInput { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to check items that are manually selected while filtering.
        /// </summary>
        [C1Ignore, DefaultValue(true)]
        public bool CheckOnFilter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the placeholder of the input element.
        /// </summary>
        [C1Ignore]
        public string FilterInputPlaceholder { get; set; }

        /// <summary>
        /// Gets or sets the name of a hidden input element through
        /// which the value of this element is submitted as part of a form.
        /// </summary>
        [JsonNet.Ignore]
        public string Name
        {
            // Stored as the "wj-name" HTML attribute, so it lives in HtmlAttributes rather than in
            // a serialized option.
            get { return HtmlAttributes["wj-name"]; }
            set { HtmlAttributes["wj-name"] = value; }
        }
        #endregion //** options

        private IList<int> _GetCheckedIndexes()
        {
            // Creates the list on first read. An explicit null assignment is replaced with a fresh
            // empty list on the next read.
            if (this._checkedIndexes == null)
            {
                this._checkedIndexes = new List<int>();
            }

            return this._checkedIndexes;
        }

        private void _SetCheckedIndexes(IList<int> value)
        {
            this._checkedIndexes = value;
        }

        private IEnumerable<object> _GetCheckedValues()
        {
            // Same lazy creation as for the indexes. A caller's sequence is kept as given.
            if (this._checkedValues == null)
            {
                this._checkedValues = new List<object>();
            }

            return this._checkedValues;
        }

        private void _SetCheckedValues(IEnumerable<object> value)
        {
            this._checkedValues = value;
        }

        /// <summary>
        /// Parsed component control which is familiar with <see cref="C1.Web.Mvc.Master"/>
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
