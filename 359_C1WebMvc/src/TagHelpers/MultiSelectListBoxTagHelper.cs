using Microsoft.AspNetCore.Razor.TagHelpers;
using System;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents the &lt;c1-multi-select-list-box&gt; tag helper.
    /// </summary>
    [HtmlTargetElement("c1-multi-select-list-box")]
    public class MultiSelectListBoxTagHelper : ItemsBoundControlTagHelper<object, MultiSelectListBox<object>>
    {
        /// <summary>
        /// Gets or sets the name or index of the property that is displayed in the control.
        /// </summary>
        public string DisplayMemberPath
        {
            get
            {
                // All properties here pass straight to the control with no state in the tag
                // helper.
                return TObject.DisplayMemberPath;
            }
            set
            {
                TObject.DisplayMemberPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that determines whether an item is checked.
        /// </summary>
        public string CheckedMemberPath
        {
            get
            {
                return TObject.CheckedMemberPath;
            }
            set
            {
                TObject.CheckedMemberPath = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to interpret displayed values as HTML content.
        /// </summary>
        public bool IsContentHtml
        {
            get
            {
                return TObject.IsContentHtml;
            }
            set
            {
                TObject.IsContentHtml = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show group headers.
        /// </summary>
        public bool ShowGroups
        {
            get
            {
                return TObject.ShowGroups;
            }
            set
            {
                TObject.ShowGroups = value;
            }
        }

        /// <summary>
        /// Gets or sets the text label of 'Select all' item.
        /// </summary>
        public string SelectAllLabel
        {
            get
            {
                return TObject.SelectAllLabel;
            }
            set
            {
                TObject.SelectAllLabel = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show 'Select all' next to filter box.
        /// </summary>
        public bool ShowSelectAllCheckbox
        {
            get
            {
                return TObject.ShowSelectAllCheckbox;
            }
            set
            {
                TObject.ShowSelectAllCheckbox = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show filter input box. If this is true, 
        /// no natural text box will be shown, only check marks, you can input item text 
        /// to filter the items and check items by press Space/Enter key.
        /// </summary>
        public bool ShowFilterInput
        {
            get
            {
                // Per the summary, when true the filter box replaces the plain text box, and Space
                // or Enter checks the filtered items.
                return TObject.ShowFilterInput;
            }
            set
            {
                TObject.ShowFilterInput = value;
            }
        }

        /// <summary>
        /// Gets or sets the text place holder of the filter box, shows the filter box only if this property is set.
        /// </summary>
        public string FilterInputPlaceholder
        {
            get
            {
                return TObject.FilterInputPlaceholder;
            }
            set
            {
                TObject.FilterInputPlaceholder = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the checked property will reflect a user's 
        /// selection by type filter text and press Enter/Space key. In this case, the filtered
        /// item will be checked. You can use this with MaxHeaderItems and other properties 
        /// can customize the header to display the selected texts.
        /// </summary>
        public bool CheckOnFilter
        {
            get
            {
                return TObject.CheckOnFilter;
            }
            set
            {
                TObject.CheckOnFilter = value;
            }
        }

        /// <summary>
        /// Gets or sets the zero-based index of the currently selected item in the list box.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return TObject.SelectedIndex;
            }
            set
            {
                TObject.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:CheckedItemsChanged" />. This is the
        /// c1-checked-items-changed attribute on the control element.
        /// </summary>
        public string CheckedItemsChanged
        {
            get
            {
                return TObject.OnClientCheckedItemsChanged;
            }
            set
            {
                TObject.OnClientCheckedItemsChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets the delay, in ms, between when a keystroke occurs and when the search is
        /// performed.
        /// </summary>
        public Int32 Delay
        {
            get
            {
                // The delay is in milliseconds and is forwarded without any range check.
                return TObject.Delay;
            }
            set
            {
                TObject.Delay = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ListBox should use case sensitive search when
        /// matching items.
        /// </summary>
        public Boolean CaseSensitiveSearch
        {
            get
            {
                return TObject.CaseSensitiveSearch;
            }
            set
            {
                TObject.CaseSensitiveSearch = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the threshold of items list triggering the UI virtualization.
        /// </summary>
        public int VirtualizationThreshold
        {
            get
            {
                return TObject.VirtualizationThreshold;
            }
            set
            {
                TObject.VirtualizationThreshold = value;
            }
        }
    }
}
