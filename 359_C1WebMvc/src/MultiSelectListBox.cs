using System.Collections.Generic;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a control that presents a list of items that allows users to select multiple items
    /// with the mouse while holding the Control key.
    /// </summary>
    [Scripts(typeof(Input))]
    public partial class MultiSelectListBox<T> : ItemsBoundControl<T>
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiSelectListBox{T}"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        /// <param name="selector">The jQuery expression for the element to contain the control.</param>
        public MultiSelectListBox(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // MultiSelectListBox has checked-item storage in its fields and partial file, but no
            // public properties expose it in this file.
            Initialize();
        }
        #endregion ctor

        #region fields
        private IList<int> _checkedIndexes;
        private IEnumerable<object> _checkedValues;
        #endregion fields

        #region object model

        /// <summary>
        /// Gets or sets the binding path for the property to display.
        /// </summary>
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the binding path for the property that is set to true or false when an item is checked or unchecked, respectively.
        /// </summary>
        public string CheckedMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to render items as HTML.
        /// </summary>
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show groups.
        /// </summary>
        public bool ShowGroups { get; set; }

        /// <summary>
        /// Gets or sets label to select all items.
        /// </summary>
        public string SelectAllLabel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show the select all checkbox.
        /// </summary>
        public bool ShowSelectAllCheckbox { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show an input element to filter the values.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowFilterInput { get; set; }

        /// <summary>
        /// Gets or sets the placeholder for the filter input element.
        /// </summary>
        public string FilterInputPlaceholder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to select items that match the filter.
        /// </summary>
        [DefaultValue(true)]
        public bool CheckOnFilter { get; set; }

        /// <summary>
        /// Gets or sets the index of the selected item.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the function to call when the <see cref="MultiSelectListBox{T}"/> is checked or unchecked.
        /// </summary>
        public string OnClientCheckedItemsChanged { get; set; }

        /// <summary>
        /// Gets or sets the time in ms to wait before filtering items.
        /// </summary>
        [DefaultValue(500)]
        public int Delay { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the search in the list is case sensitive.
        /// </summary>
        /// <remarks>
        /// The default value is false.
        /// </remarks>
        [DefaultValue(false)]
        public bool CaseSensitiveSearch { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the minimum number of items required to enable virtualization.
        /// </summary>
        /// <remarks>
        /// When the itemsSource is a CollectionViewService, defaults to -1 (virtualize only if items are loaded from the server).
        /// </remarks>
        [DefaultValue(int.MaxValue)]
        public int VirtualizationThreshold { get; set; }
        #endregion object model

        #region override
        internal override string ClientSubModule
        {
            get
            {
                return "input.";
            }
        }

        /// <summary>
        /// Each assignment matches the DefaultValue attribute on its property. Delay is in
        /// milliseconds.
        /// </summary>
        private void Initialize()
        {
            ShowFilterInput = false;
            CheckOnFilter = true;
            SelectedIndex = -1;
            Delay = 500;
            CaseSensitiveSearch = false;
            // int.MaxValue keeps virtualization off unless it is lowered.
            VirtualizationThreshold = int.MaxValue;
            // Server reads are disabled, as for the other list controls.
            CustomInitialize();
        }

        #endregion override
    }
}
