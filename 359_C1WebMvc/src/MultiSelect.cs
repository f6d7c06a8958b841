using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// C1MultiSelect is an extended dropdown list control allowing multiple value selections.
    /// </summary>
    public class MultiSelect<T> : ComboBoxBase<T>
    {
        /// <summary>
        /// This stays null until first access. A null value means no items are checked.
        /// </summary>
        private IList<int> _checkedIndexes;
        private IEnumerable<object> _checkedValues;
        /// <summary>
        /// Gets or sets a list containing the indexes of all the items that are checked.
        /// </summary>
        public IList<int> CheckedIndexes
        {
            // Never returns null, because the list is created on first read.
            get { return _GetCheckedIndexes(); }
            set { _SetCheckedIndexes(value); }
        }

        /// <summary>
        /// Gets or sets wijmo's checked item data property.
        /// </summary>
        public string CheckedMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a string that contains wijmo's header bar content, 
        /// indicating what checked value of multi-select list.
        /// </summary>
        public string HeaderFormat { get; set; }

        /// <summary>
        /// Gets or sets a string that function to format header text, while checked value changed.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string HeaderFormatter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the maximum number of items display in header.
        /// </summary>
        [DefaultValue(2)]
        public int MaxHeaderItems { get; set; }

        /// <summary>
        /// Gets or sets a function to be called when the property CheckedItems (and the CheckedIndexes and CheckedValues properties) is changed.
        /// </summary>
        public string OnClientCheckedItemsChanged { get; set; }

        /// <summary>
        /// Gets or sets a list containing the values of all items that are currently checked.
        /// </summary>
        public IEnumerable<object> CheckedValues
        {
            // Never returns null. A null value set here becomes an empty list on the next read.
            get { return _GetCheckedValues(); }
            set { _SetCheckedValues(value); }
        }


        #region Inherited properties

        /// <summary>
        /// Gets or sets a value indicating whether the DropDownList should expand to show a matching item when a key is pressed.
        ///Should always be false.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoExpandSelection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a value is required.
        ///Should always be false.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to edit the content of the control (editable combo box).
        /// Should always be false.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets the index of the selected item in the list.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override T SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the value of the selected item in the list or sets the item with the given value to be selected.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override object SelectedValue { get; set; }

        /// <summary>
        /// Gets or sets the function to invoke when the value of the text property has changed.
        /// </summary>	
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override string OnClientTextChanged { get; set; }

        /// <summary>
        /// Gets or sets the current text contained in the control.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text { get; set; }

        #endregion Inherited properties

        #region SelectAll item properties

        /// <summary>
        /// Gets or sets the Select-All option label.
        /// </summary>
        public string SelectAllLabel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a special 'Select All' option at the top of the list.
        /// </summary>
        public bool ShowSelectAllCheckbox { get; set; }
        #endregion

        #region FilterInput properties

        /// <summary>
        /// Gets or sets a value indicating whether to show an input element used to filter items in the drop-down list.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowFilterInput { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to automatically show (and check) or hide (uncheck) items in the list based on
        /// whether their text contains the search string.
        /// </summary>
        [DefaultValue(true)]
        public bool CheckOnFilter { get; set; }

        /// <summary>
        /// Gets or sets the string to show as placeholder in the filter input element when it is empty.
        /// </summary>
        public string FilterInputPlaceholder { get; set; }

        /// <summary>
        /// Gets or sets the delay in ms between user typing text in the filter input and the search being executed.
        /// </summary>
        [DefaultValue(500)]
        public int Delay { get; set; }
        #endregion


        /// <summary>
        /// Hides the inherited Name and keeps it only in the "wj-name" HTML attribute.
        /// </summary>
        [Ignore]
        public new string Name
        {
            get { return HtmlAttributes["wj-name"]; }
            set { HtmlAttributes["wj-name"] = value; }
        }

        private IList<int> _GetCheckedIndexes()
        {
            // Creates the list lazily. After it is set to null, the next read starts a fresh empty
            // list.
            if (_checkedIndexes == null)
            {
                _checkedIndexes = new List<int>();

            }
            return _checkedIndexes;
        }

        private void _SetCheckedIndexes(IList<int> value)
        {
            _checkedIndexes = value;
        }

        /// <summary>
        /// Same lazy rule as the checked indexes. A non-null sequence that was set is returned as
        /// the same object.
        /// </summary>
        private IEnumerable<object> _GetCheckedValues()
        {
            if (_checkedValues == null)
            {
                _checkedValues = new List<object>();

            }
            return _checkedValues;
        }

        private void _SetCheckedValues(IEnumerable<object> value)
        {
            _checkedValues = value;
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiSelect{T}"/> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">jQuery selector string, DOM element, or jQuery object to be used as the host element.</param>
        public MultiSelect(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// AutoExpandSelection, IsRequired and IsEditable are not set here. They start false only
        /// because their overrides are separate auto-properties.
        /// </summary>
        private void Initialize()
        {
            // These must match the DefaultValue attributes: 2 header items, no filter input, check
            // on filter, and a 500 ms delay.
            MaxHeaderItems = 2;
            ShowFilterInput = false;
            CheckOnFilter = true;
            Delay = 500;
        }
        #endregion
    }
}
